/*
 * Lets the player open the curtain by dragging its two cloth halves apart, which starts the game.
 * Touch drags on each half of the screen push the matching cloth. Once the right cloth is pushed
 * right and the left cloth left hard enough at the same time, the curtain slides away and the main
 * camera tweens into place. The camera tween's callbacks fade and hide the speed lines, grant the
 * logout bonus and set MyStatus.isGameStart, and the curtain object destroys itself when its own
 * move ends.
 */
using UnityEngine;
using System.Collections;


public class NorenScript : MonoBehaviour
{
	
	public GameObject speedLine;
	private InteractiveCloth cloth_r ;
	private InteractiveCloth cloth_l ;
	
	/// <summary> カーテン操作すると押される力。
	/// </summary>
	public Vector3 force = new Vector3( 1.0f, 1.0f, 0.0f );
	

	
	private bool isGameStart;
	private MyStatus myStatus;
	private GUIScript gui;
	
	
	
	/// <summary>
	/// Split point between the two cloths: touches with x above this drive the right cloth and the
	/// rest drive the left. It is read once, when the component is created.
	/// </summary>
	int centerX = Screen.width / 2;
	
	Hashtable norenHash = new Hashtable();
	Hashtable cameraMove = new Hashtable();
	Hashtable cameraRot = new Hashtable();
	Hashtable fadeout = new Hashtable();
	
	void awake()
	{
	}
	
	void Start()
	{
		myStatus = (MyStatus) FindObjectOfType(typeof(MyStatus));
		gui = (GUIScript) FindObjectOfType(typeof(GUIScript));
		
		cloth_r = transform.FindChild( "Cloth_R" ).GetComponent( "InteractiveCloth" ) as InteractiveCloth;
		cloth_l = transform.FindChild( "Cloth_L" ).GetComponent( "InteractiveCloth" ) as InteractiveCloth;        
		
		isGameStart = false;
		
		norenHash.Add("z",-5);norenHash.Add("time",5);
		norenHash.Add("oncomplete","norenMoveEnd");
		
		cameraMove.Add("y",31.67322f);cameraMove.Add("z",-37.44654f);
		cameraMove.Add("time",2.5);
		cameraMove.Add("onstart","cameraMoveStart");
		cameraMove.Add("onStartTarget",this.gameObject);
		cameraMove.Add("oncomplete","cameraMoveEnd");
		cameraMove.Add("onCompleteTarget",this.gameObject);
		
		cameraRot.Add("x",33.90417f);
		cameraRot.Add("time",1);
		cameraRot.Add("delay",2);
		
		fadeout.Add("alpha",0);
		fadeout.Add("time",1);
	}
	
	void Update ()
	{
		if(isGameStart)
			return;
		
		// While any GUI window is open, curtain input is ignored.
		if(gui.activeWindowID != 0)
			return;
		
		if( Input.touchCount > 0 )
		{
			foreach (Touch touch in Input.touches)
			{
				// Only finger ids 0 and 1 are handled, and the loop stops at the first touch with
				// a higher id.
				if(touch.fingerId >1)
					break;
				if( touch.phase == TouchPhase.Began)
				{
					continue;
				}
				
				if( touch.phase == TouchPhase.Moved)
				{
					// With the default force (1,1,0), a 10-pixel rightward drag gives an
					// acceleration x of 20, already past the start threshold of 10.
					Vector2 move = touch.deltaPosition*2;
					if(centerX < touch.position.x)
						cloth_r.externalAcceleration = new Vector3( force.x * move.x, force.y * move.y, 0.0f );
					else
						cloth_l.externalAcceleration = new Vector3( force.x * move.x, force.y * move.y, 0.0f );
					
				}
				// A cloth keeps its last acceleration until its touch ends here, which is what
				// lets both halves stay above the threshold together.
				if( touch.phase == TouchPhase.Ended)
				{
					if(centerX < touch.position.x)
						cloth_r.externalAcceleration = Vector3.zero;
					else
						cloth_l.externalAcceleration = Vector3.zero;
				}
			}
		}
		
		// The start needs opposite pulls at once: the right cloth's x above 10 and the left
		// cloth's x below -10. isGameStart then stops this check from running again.
		if(10.0f < cloth_r.externalAcceleration.x)
			if(cloth_l.externalAcceleration.x < -10.0f)
		{
			this.audio.Play();
			speedLine.active = true;
			isGameStart = true;
			gui.isInfoButton = false;
			iTween.MoveAdd(gameObject,norenHash);
			// The callbacks name this object as their target, because iTween otherwise calls them
			// on the tweened camera.
			iTween.MoveTo(Camera.mainCamera.gameObject, cameraMove);
			iTween.RotateTo(Camera.mainCamera.gameObject, cameraRot);
		}
	}
	
	/// <summary>
	/// 暖簾移動の終了通知
	/// </summary>
	void norenMoveEnd()
	{
		// Runs after the 5-second curtain move, later than cameraMoveEnd, which comes after 2.5
		// seconds.
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// カメラ移動開始時にフェードアウトを起動
	/// </summary>
	void cameraMoveStart()
	{
		iTween.FadeTo(speedLine,fadeout);
	}
	
	/// <summary>
	/// ゲーム設定
	/// </summary>
	void cameraMoveEnd()
	{
		speedLine.active = false;
		myStatus.logoutBonus();
		myStatus.isGameStart = true;
		Camera.mainCamera.audio.Play();
		
		// 広告初期化
		AdBannerObserver.Initialize( "YOUR_AD_PUBLISHER_ID", "YOUR_AD_UNIT_ID", 30 );
	}
}
