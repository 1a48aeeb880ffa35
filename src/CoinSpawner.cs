/*
 * Fires coins straight from spawn points on each release. A mouse release with no touches gives a
 * fixed shot from the left point. A quick swipe by finger 0 or 1 gives an aimed shot from the left
 * or right point, chosen by which half of the screen the swipe began on. Every shot takes one coin
 * from MyStatus and adds to shootCount.
 */
using UnityEngine;

public class CoinSpawner : MonoBehaviour {
	public Camera mainCamera;
	public Transform coin;//マグロ
	public string gizmoName;
	public Vector3 initPosition;
	public Quaternion initRotate;
	private MyStatus myStatus;
	
	//挙動設定(インスペ変数化)
	public float coinForce = 10000.0f;//マグロ発射力
	public Vector3 coinStartPosL = new Vector3(-3, 3, -3);
	public Vector3 coinStartPosR = new Vector3(3, 3, -3);
	/// <summary>
	/// This is added to the normalized aim direction to give each touch shot upward lift.
	/// </summary>
	public Vector3 up = new Vector3(0, 1.1f, 0);
	private float[] touchStartTimes = new float[2];
	private Vector2[] touchStartPositions = new Vector2[2];
	private Vector2[] touchEndPositions = new Vector2[2];

	void  Awake(){
		myStatus = FindObjectOfType(typeof(MyStatus)) as MyStatus;
		if(!myStatus){Debug.Log("No link to game status manager.");}
	}

	// Update is called once per frame
	void  Update (){
		if(myStatus.coinCount<=0||Time.timeScale==0){return;}
		
		// A mouse release fires a fixed shot from the left; with touches, whose release the engine
		// also reports as a mouse release, the touch branch fires instead.
		if(Input.touchCount==0 && Input.GetMouseButtonUp(0)){
			myStatus.coinCount -= 1;
			Transform sushi = Instantiate( coin, coinStartPosL, Quaternion.AngleAxis(90, Vector3.left) ) as Transform;
			Vector3 forceV = new Vector3(0.2f, 0, 1);
			// This uses the default force mode, so unlike touch shots this one depends on the
			// coin's mass.
			sushi.rigidbody.AddForce( forceV * coinForce);
			CoinStatus cs = sushi.GetComponent ("CoinStatus") as CoinStatus;
			cs.setMaterial(Random.Range(0,3));
			myStatus.shootCount += 1;
		}
		else if(Input.touchCount>0) {
			foreach(Touch t in Input.touches) {
				if(t.fingerId>1) { break; }
				
				// This is rechecked for each touch so that two releases in one frame stop once the
				// coins run out.
				if(myStatus.coinCount<=0) {return;}
				
				if(t.phase == TouchPhase.Began) {
					touchStartPositions[t.fingerId] = t.position;
					touchStartTimes[t.fingerId] = Time.time;
				}
				else if(t.phase == TouchPhase.Ended) {
					float touchEndTime = Time.time;
					touchEndPositions[t.fingerId] = t.position;
					if(touchEndTime - touchStartTimes[t.fingerId] < 1) {
						Transform clone;
						bool hasLeftSpawn = true;
						float angle = 0;
						float rad = 0;
						
						myStatus.coinCount -= 1;
						
						angle = Mathf.Atan2 (touchEndPositions[t.fingerId].y - touchStartPositions[t.fingerId].y, touchEndPositions[t.fingerId].x - touchStartPositions[t.fingerId].x) * Mathf.Rad2Deg;
						print("Angle:" + angle);
						// On the left half, angles between 0 and 90 are clamped to 30..60 and any
						// other angle becomes 60; then 30 is added, giving 60..90. For example, a
						// 45-degree swipe fires at 75 degrees.
						if(touchStartPositions[t.fingerId].x <= Screen.width/2f){
							hasLeftSpawn = true;
							if(0<angle&&angle<90){
								if(angle<30){
									angle=30;
								}
								else if(angle>60){
									angle=60;
								}
							}
							else{
								angle=60;
							}
							angle+=30;
						}
						else{
							// The right half mirrors this: 120..150 minus 30 gives 90..120, and
							// any angle outside 90..180 fires at 90.
							hasLeftSpawn = false;
							if(90<angle&&angle <180){
								if(angle<120){
									angle=120;
								}
								else if(angle>150){
									angle=150;
								}
							}
							else{
								angle=120;
							}
							angle-=30;
						}
						rad = angle * Mathf.Deg2Rad;
						float aX = Mathf.Cos(rad); 
						float aY = Mathf.Sin(rad);
						
						Vector3 forceV = new Vector3(aX, 0, aY);
						forceV.Normalize();
						if(hasLeftSpawn){
							clone = Instantiate( coin, coinStartPosL, Quaternion.AngleAxis(90, Vector3.left) ) as Transform;	
						}
						else{
							clone = Instantiate( coin, coinStartPosR, Quaternion.AngleAxis(90, Vector3.left) ) as Transform;	
						}
						// With up at (0, 1.1, 0), a 75-degree shot pushes along (0.26, 1.1, 0.97)
						// times coinForce.
						clone.rigidbody.AddForce( (forceV + up)* coinForce, ForceMode.Acceleration);
						CoinStatus cs = clone.GetComponent ("CoinStatus") as CoinStatus;
						cs.setMaterial(Random.Range(0,3));
						myStatus.shootCount += 1;
					}
				}
			}
		}
		return;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Gizmos.DrawIcon(transform.position, gizmoName+".png");
	}
}
