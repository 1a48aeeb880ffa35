/*
 * Tracks a boss's hit points, which fast coins chip away. For every subBonus points of damage, one
 * child piece is swapped for a loose meat object. The boss pays mainBonus coins when its HP
 * reaches zero or when it lands on a plate. Landing on the table or shooter instead shrinks it to
 * zero over two seconds through iTween, whose completion callback failureEnd destroys it.
 */
using UnityEngine;
using System.Collections;

public class BossStatus : MonoBehaviour {

	public Transform hitEffect;
	public Transform successParticle;
	public int maxHp;
	public int nowHp;
	public int mainBonus;
	public int subBonus;
	private MyStatus myStatus;
	private bool isLive = true;
	private int prevDamageCount;
	public GameObject[] meats = new GameObject[18];

	private Hashtable failureHash = new Hashtable();

	// Use this for initialization
	void  Start ()
	{
		myStatus = FindObjectOfType(typeof(MyStatus)) as MyStatus;
		
		// All values scale in steps of ten levels: at level 25, maxHp is 3*20 = 60, mainBonus is 6
		// and subBonus is 3, so one piece comes off every 3 hits.
		nowHp = maxHp = (1+(myStatus.myLv/10))*20;
		
		mainBonus = (1+(myStatus.myLv/10))*2;
		subBonus = mainBonus/2;
		
		failureHash.Add("x", 0);
		failureHash.Add("y", 0);
		failureHash.Add("z", 0);
		failureHash.Add("islocal", true);
		failureHash.Add("time", 2);
		failureHash.Add("oncomplete", "failureEnd");
		// These keys are iTween hash arguments, and the oncomplete name must match the failureEnd
		// method below.
		failureHash.Add("onCompleteTarget",this.gameObject);
	}
	
	// Update is called once per frame
	void  Update (){
		//失敗時はデストロイ
		if(transform.position.y<-1.5f){
			Destroy(gameObject);
		}

		//生存時
		if(isLive){
			//体力変更
			int i = (maxHp-nowHp)/subBonus;
			// i is the number of pieces broken off, one per subBonus damage; each one not yet
			// swapped is swapped, up to the number of meats.
			while(prevDamageCount != i && prevDamageCount<meats.Length){
				// Children are looked up by the names BossPiecePrefab1, BossPiecePrefab2 and so
				// on, so the child for meats[k] is number k+1.
				string s = "BossPiecePrefab" + (prevDamageCount+1);
				Transform child = transform.Find(s);
				GameObject childObject = child.gameObject;
				Vector3 pos = childObject.transform.position;
				Quaternion rot = childObject.transform.rotation;
				Destroy(childObject);
				Instantiate(meats[prevDamageCount], pos, rot);
				prevDamageCount++;
			}
			
			//体力0であれば、成功
			if(nowHp<=0){
				Instantiate(successParticle, transform.position, Quaternion.identity);
				
				isLive = false;
				myStatus.addCoin(mainBonus);
				Destroy(gameObject);
			}
		}
		else{
		}
	}
	
	void OnCollisionEnter(Collision c) {
		if(isLive){
			//通常時
			if(c.gameObject.tag == "Coin"){
				// Only coins moving faster than 10 units per second count as a hit.
				if(Vector3.Magnitude(c.gameObject.rigidbody.velocity) > 10){
					nowHp -= 1;
					myStatus.myExp += 1;
					Instantiate(hitEffect, c.transform.position, Quaternion.identity);
					iTween.ShakePosition(gameObject, Vector3.one*0.5f, 0.5f);
					Destroy(c.gameObject);
					//魚を殺すSE
					if(nowHp==0){
						myStatus.maguroKillSE();
					}
					else{
						gameObject.audio.Play();
					}
				}
			}
			//成功時
			else if(c.gameObject.tag == "Plate"){
				Instantiate(successParticle, transform.position, Quaternion.identity);
				myStatus.addCoin(mainBonus);
				// Reaching the plate early also grants experience worth half the remaining HP,
				// e.g. 60/2 = 30.
				myStatus.myExp += nowHp/2;
				Destroy(gameObject);
			}
			
			//失敗時
			else if(c.gameObject.tag == "Table" || c.gameObject.tag == "Shooter"){
				// The collider is turned off so the shrinking boss takes no further hits or
				// landings.
				gameObject.collider.enabled = false;
				iTween.ScaleTo(gameObject,failureHash);
			}
		}
	}
	
	void failureEnd(){
		Destroy(gameObject);
	}
}
