/*
 * Keeps a queue of up to three coins that slide into place in front of the shooter, and fires the
 * front one along a swipe that starts on the shooter's own collider. Coins spawn at startPoint[2]
 * and advance in z toward the startPoint matching their list position, so firing the front one
 * moves the rest one point forward. The shared MyStatus counts tie the queue to the wallet:
 * stockCoinCount holds how many coins are staged, and coinCount drops only when one is fired.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinShooter : MonoBehaviour {
	public Transform coin;
	public Transform[] startPoint;
	public string gizmoName;
	private MyStatus myStatus;
	private Vector2 touchStartPosition = Vector2.zero;
	private Vector2 touchEndPosition = Vector2.zero;
	private float touchStartTime = 0;
	private List<Transform> coinStockList = new List<Transform>();//マグロ
	private int touchID = -1;

	private float lastSpawnTime = 0.0f;

	//挙動設定(インスペ変数化)
	public bool isLeft = true;//MAGURO DRAGON:左打ち／右打ち
	public float coinForce = 10000.0f;//MAGURO DRAGON:発射力

	void  Awake(){
		myStatus = FindObjectOfType(typeof(MyStatus)) as MyStatus;
		if(!myStatus){Debug.Log("No link to game status manager.");}
	}

	void Update(){
		//ゲームの開始前はタッチを受け付けない
		if(!myStatus.isGameStart){return;}
		//ゲーム一時停止中はタッチでのコインの発射を制限する
		if(Time.timeScale==0){return;}
		
		//マグロを移動させる
		for(int i=0; i<coinStockList.Count; i++) {
			// Each coin advances one unit in z per frame and snaps onto its point once it reaches
			// or passes it.
			if(coinStockList[i].position.z<startPoint[i].position.z){
				coinStockList[i].position = new Vector3(coinStockList[i].position.x,coinStockList[i].position.y,coinStockList[i].position.z+1);
				if(coinStockList[i].position.z >= startPoint[i].position.z){
					coinStockList[i].position = startPoint[i].position;
				}
			}
		}
		
		//マグロを生成する
		//3匹までストックするようにする
		if(3>coinStockList.Count){
			// Coins that are already staged are subtracted, so the queue never holds more coins
			// than the player owns.
			if(myStatus.coinCount-myStatus.stockCoinCount>0){
				//0.3秒間隔で出現させる
				if(Time.time - lastSpawnTime>0.3f && myStatus.stockCoinCount >= coinStockList.Count){
					lastSpawnTime = Time.time;
					// Staged coins are kinematic and have collisions off, so they can be moved by
					// hand without physics.
					Transform clone = Instantiate( coin, startPoint[2].position, Quaternion.AngleAxis(90, Vector3.left) ) as Transform;
					clone.collider.enabled = false;
					clone.rigidbody.isKinematic = true;
					CoinStatus cs = clone.GetComponent ("CoinStatus") as CoinStatus;
					cs.setMaterial(Random.Range(0,3));
					coinStockList.Add(clone);
					myStatus.stockCoinCount++;
				}
			}
		}
		
		//最初のマグロが移動してなければ処理しない
		if(!(coinStockList.Count>0&&coinStockList[0].position==startPoint[0].position)){return;}

		// A touch held longer than one second is dropped, which frees the shooter for a new touch.
		if(touchID!=-1 && Time.time - touchStartTime > 1) {
			touchID = -1;
			touchStartTime = 0;
		}
		
		if(Input.touchCount>0) {
			foreach(Touch t in Input.touches) {
				// Only fingers 0 and 1 are handled; the first touch with fingerId 2 or higher ends
				// the scan.
				if(t.fingerId>1) { break; }

				if(t.phase == TouchPhase.Began) {
					if(touchID != -1) { break; }
					Ray ray = Camera.main.ScreenPointToRay(t.position);
					RaycastHit hit;
					if(Physics.Raycast(ray, out hit)) {
						if(hit.transform.gameObject == this.gameObject) {
							touchStartTime = Time.time;
							touchStartPosition = t.position;
							touchID = t.fingerId;
							break;
						}
					}
				}
				else if(t.phase == TouchPhase.Ended) {
					if(t.fingerId != touchID) { continue; }
					float touchEndTime = Time.time;
					touchEndPosition = t.position;
					touchID = -1;
					
					if(touchEndTime - touchStartTime <= 1) {
						float angle = 0;
						float rad = 0;
						
						//最初に触った位置との角度により、発射角度を決定する
						angle = Mathf.Atan2 (touchEndPosition.y - touchStartPosition.y, touchEndPosition.x - touchStartPosition.x) * Mathf.Rad2Deg;
						
						//マグロを発射する角度は左打ち30〜90度,右打ち90〜150度
						if(isLeft){
							angle += 30;
							if(angle<30){
								angle=30;
							}
							else if(angle>90){
								angle=90;
							}
						}
						else{
							angle -= 30;
							if(angle<90){
								angle=90;
							}
							else if(angle>150){
								angle=150;
							}
						}
						rad = angle * Mathf.Deg2Rad;
						float aX = Mathf.Cos(rad); 
						float aY = Mathf.Sin(rad);
						// The screen angle is mapped onto the table plane, with the screen's y
						// becoming world z.
						Vector3 forceV = new Vector3(aX, 0, aY);
						
						//マグロ発射.マグロストックリストからも削除
						Transform sushi = coinStockList[0];
						sushi.collider.enabled = true;
						sushi.rigidbody.isKinematic = false;
						coinStockList.RemoveAt(0);
						// Acceleration mode applies the force regardless of the coin's mass.
						sushi.rigidbody.AddForce( forceV * coinForce, ForceMode.Acceleration);
						
						myStatus.coinCount -= 1;
						myStatus.shootCount += 1;
						myStatus.stockCoinCount--;
						
						//SE
						gameObject.audio.Play();
					}
					break;
				}
			}
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Gizmos.DrawIcon(transform.position, gizmoName+".png");
	}
}
