/*
 * Scores a fired coin once. Landing on a plate counts a success for its type and gives 1
 * experience. Touching the table or shooter, or falling below y -1.5, counts a failure and gives
 * 0.5. Each outcome records the coin's distance from the world origin, spawns a particle and
 * destroys the coin.
 */
using UnityEngine;

public class CoinStatus : MonoBehaviour {

	public Transform successParticle;
	public Transform failureParticle;
	private MyStatus myStatus;
	public int coinType;
	public Rect getArea = new Rect(-5.0f,-10.0f,10.0f,0.0f);
	public Material[] materials = new Material[3];
	private GameObject[] sushiObjects = new GameObject[3];
	// Use this for initialization
	void  Awake ()
	{
		myStatus = FindObjectOfType(typeof(MyStatus)) as MyStatus;
		if(!myStatus){Debug.Log("No link to game status manager.");}
	}
	
	// Update is called once per frame
	void  Update (){
		//失敗時は消滅する
		if(transform.position.y<-1.5f){
			myStatus.setDistance(Vector3.Distance(transform.position, Vector3.zero));
			Instantiate(failureParticle, transform.position, Quaternion.identity);
			myStatus.myExp += 0.5f;
			// coinType comes from setMaterial, which both shooters call with 0, 1 or 2.
			myStatus.coinFailureList[coinType]+=1;
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision c) {
		if(c.gameObject.tag == "Plate"){
			myStatus.setDistance(Vector3.Distance(transform.position, Vector3.zero));
			Instantiate(successParticle, transform.position, Quaternion.identity);
			myStatus.myExp++;	
			myStatus.coinSuccessList[coinType]+=1;
			Destroy(gameObject);
		}
		else if(c.gameObject.tag == "Table" || c.gameObject.tag == "Shooter"){
			myStatus.setDistance(Vector3.Distance(transform.position, Vector3.zero));
			Instantiate(failureParticle, transform.position, Quaternion.identity);
			myStatus.myExp += 0.5f;
			myStatus.coinFailureList[coinType]+=1;
			Destroy(gameObject);
		}
	}

	public void setMaterial(int matNo){
		// The material and the scored type share one index, so a coin's look shows which tally it
		// adds to.
		gameObject.renderer.material = materials[matNo];
		coinType = matNo;
		sushiObjects[coinType] = gameObject;
	}
	
	public int getCoinType(){
		return coinType;
	}
}
