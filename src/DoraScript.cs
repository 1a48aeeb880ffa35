/*
 * A gong that, when a coin enters its trigger while idle, plays a sound, starts a slot lottery and
 * shakes sideways for interval seconds.
 */
using UnityEngine;

public class DoraScript : MonoBehaviour {
	public AudioClip doraSound;
	public Transform slotObject;
	private float timer;
	public float interval = 2.0f;
	//Vibration
	private bool isVibration;
	public float freq = 3.0f;
	public float amp = 1.0f;
	private Vector3 initPos;
	
	void  Awake (){
	    // Starting at interval keeps the gong from reacting until the first countdown has ended.
	    timer = interval;
	    initPos = rigidbody.position;
	}
	
	// Update is called once per frame
	void  Update (){
	
	    if(isVibration){
	        // Multiplying by timer makes the swing shrink toward zero as the countdown runs out.
	        Vector3 v = new Vector3(amp * Mathf.Cos(Time.time*freq)*timer,0f,0f);
	        rigidbody.MovePosition(initPos + v);
	    }
	
	    timer -= Time.deltaTime;
	    if(timer <= 0){
	        //終了処理
	        timer = 0.0f;
	        isVibration = false;
	        rigidbody.MovePosition(initPos);
	    }
	}
	
	void OnTriggerEnter (Collider c){
		if(c.gameObject.tag=="Coin"&&timer==0){
			AudioSource.PlayClipAtPoint(doraSound, transform.position);
			timer = interval;
			isVibration = true;
			initPos = rigidbody.position;
			SlotTest st = slotObject.GetComponent("SlotTest") as SlotTest;
			st.lotStart();
		}
	}
}
