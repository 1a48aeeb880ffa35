/*
 * A falling boss piece that pays a level-scaled coin bonus when it lands on a plate, and is
 * destroyed with a failure effect when it hits the table or shooter or drops below y -7.
 */
using UnityEngine;

public class BossPieceStatus : MonoBehaviour {

	private MyStatus myStatus;

	public Transform successParticle;
	public Transform failureParticle;
	private int bonus;
	// Use this for initialization
	void  Start ()
	{
		myStatus = FindObjectOfType(typeof(MyStatus)) as MyStatus;
		// Integer division makes the bonus rise every ten levels: at level 25 it is 1+2 = 3 coins.
		bonus = 1+(myStatus.myLv/10);
	}
	
	// Update is called once per frame
	void  Update (){
		//失敗時はデストロイ
		if(transform.position.y<-7.0f){
			Instantiate(failureParticle, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision c) {
		if(c.gameObject.tag == "Table" || c.gameObject.tag == "Shooter"){
			Instantiate(failureParticle, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
		else if(c.gameObject.tag == "Plate"){
			Instantiate(successParticle, transform.position, Quaternion.identity);
			myStatus.addCoin(bonus);
			Destroy(gameObject);
		}
	}
}
