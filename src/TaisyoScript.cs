/*
 * When a Coin-tagged object collides with this object while the TaisyoMove animation runs at speed
 * 1, adds a hit to MyStatus, freezes the animation, shakes the object, destroys the coin and
 * launches a maguroObj toward the point (0, 40, 0). The shake's completion callback sets the speed
 * back to 1, which re-arms the check, so coins that arrive during the 0.5-second shake are
 * ignored.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// タイショウ制御クラス
/// </summary>
public class TaisyoScript : MonoBehaviour {
	
	/// <summary>
	/// おまけの景品玉
	/// </summary>
	public GameObject maguroObj;
	private MyStatus myStatus;

	Hashtable taisyoTable = new Hashtable();
	
	void Awake () {
		myStatus = (MyStatus) FindObjectOfType(typeof(MyStatus));
		taisyoTable.Add("amount",Vector3.one);taisyoTable.Add("time",0.5f);taisyoTable.Add("oncomplete","CompleteHandler");
	}
	
	void Start () {
	}
	void Update () {
	}
	
	/// <summary>
	/// まぐろコイン獲得
	/// </summary>
	/// <param name='c'>
	/// C.
	/// </param>
	void OnCollisionEnter(Collision c)
	{

		//コインのタグを持ったオブジェクトが接触しててさらに動いてなければタイショウ動く
		if(c.gameObject.tag == "Coin" && gameObject.animation["TaisyoMove"].speed == 1.0f)
		{
			myStatus.hitCount ++;
			gameObject.animation["TaisyoMove"].speed = 0.0f;
			
			iTween.ShakePosition(gameObject,taisyoTable);
			
			Destroy(c.gameObject);
			GameObject createObject =  Instantiate(maguroObj,transform.position,transform.rotation) as GameObject;
			Vector3 vec = Vector3.Normalize(new Vector3(0,40,0) - transform.position);
			
			//移動に支障をきたしそうだったので、外に出しておきました。
			createObject.transform.position += vec*10;
			
			// Acceleration mode ignores the rigidbody's mass.
			createObject.rigidbody.AddForce(vec * 1000,ForceMode.Acceleration);
			
			gameObject.audio.Play();
		}

	}

	/// <summary>
	/// タイショウの移動アニメ再開
	/// </summary>
	void CompleteHandler()
	{
		gameObject.animation["TaisyoMove"].speed = 1.0f;
	}
	
}
