/*
 * Draws the game's immediate-mode GUI and handles the Escape key: a title screen with an info
 * button and a downloaded app-link icon before play, and a column of stat boxes with a pause-style
 * option window during play. Start letterboxes the main camera to a 16:10 viewport, derives one
 * uniform GUI scale so an 800×500 layout fills that viewport, spawns a random field prefab and
 * starts the coroutine that fetches the link and icon. Each frame Update rebuilds the stat strings
 * from the shared MyStatus, and OnGUI picks skin and layout from MyStatus.isGameStart and
 * activeWindowID. Toggles in the option window set the flags OnGUI reads to choose which stat
 * boxes appear.
 */
using UnityEngine;
using System.Collections;

public class GUIScript : MonoBehaviour {

	public GUISkin gameSkin;
	public GUISkin infoSkin;
	public GUISkin titleSkin;

	public GameObject[] fieldSusi;

	public Texture2D start_Txt;

	public Texture2D info_other;
	public Texture2D info_recruit;
	public Texture2D info_HP;

	/// <summary>
	/// Found once in Awake and read every frame by Update, OnGUI and buildText, so a MyStatus must
	/// exist in the scene before this object wakes.
	/// </summary>
	private MyStatus myStatus;

	/// <summary>
	/// Both window rects are in unscaled 800×500 GUI units; only their centers are set, in Start,
	/// after the display scale is known.
	/// </summary>
	private Rect optionWindowRect = new Rect( 0, 0, 300, 400 );
	private Rect infoWindowRect = new Rect( 0, 0, 800, 500 );

	private enum WindowID {
		Main=0, Option = 1, Info = 2
	};
	/// <summary>
	/// Holds a WindowID as an int: 0 main, 1 options (reached only in game), 2 info (reached only
	/// on the title screen). Any other value makes OnGUI's switches draw no window.
	/// </summary>
	public int activeWindowID = 0;


	private Vector2 startPos = Vector2.zero;
	public Vector2 posOffset = new Vector2( 0, 0 );

	private Vector3 displayScale = Vector3.one;
	private float defaultDisplayWidth = 800;
	private float defaultDisplayHeight = 500;

	private string strTime = string.Empty;
	
	private bool isCoin = true;
	private string strCoinLeftAndMax = string.Empty;

	private bool isLv = true;
	private string strLv = string.Empty;

	private bool isSuccess = false;
	private bool isFailure = false;
	private bool isDistance = false;
	private bool isShootCount = false;
	private bool isHitCount = false;
	
	private string strSuccess = string.Empty;
	private string strFailure = string.Empty;
	private string strDistance = string.Empty;
	private string strShootCount = string.Empty;
	private string strHitCount = string.Empty;

	public bool isInfoButton = true;

	
	//アプリリンク
	public Texture2D logoTex;
	private Texture2D icon;
	string url = "http://apps.studio.example/sushi/app_link.php?mode=getapplink";
	string iconUrl = "http://apps.studio.example/sushi/app_link.php?mode=geticon&name=";
	private string otherLink = "https://play.google.com/store/apps/developer?id=Example+Studio";
	private string recruitLink = "http://www.studio.example/recruit.html";
	private string hpLink = "http://www.studio.example/";
	
	/// <summary>
	/// appLink and icon are filled by getAppLink; isCompIcon turns true only after both are set,
	/// and it is the gate OnGUI checks before drawing the icon button.
	/// </summary>
	private string appLink;
	private bool isCompIcon = false; 

	void Awake()
	{
		myStatus = (MyStatus)FindObjectOfType( typeof(MyStatus) );
	}

	void Start()
	{
		//アスペクト比を設定する
		float targetaspect = 1.6f;
			
		//ウィンドウのアスペクト比を計算
		float windowaspect = (float)Screen.width / Screen.height;
		
		//現在のアスペクト比と、ターゲットのアスペクト比の係数を出す
		float scaleheight = windowaspect / targetaspect;

		Camera camera = Camera.mainCamera;
		
		// A screen narrower than 1.6 gets bars above and below: 800×600 gives 1.333/1.6 = 0.833,
		// so the viewport is 0.833 high and starts at y = 0.083.
		if (scaleheight < 1.0f)
		{
			Rect rect = camera.rect;
			
			rect.width = 1.0f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1.0f - scaleheight) / 2.0f;
			
			camera.rect = rect;
		}
		else // 横にレターボックス (sideways letter box)
   		{
       		// A wider screen gets bars at the sides: 1280×720 gives scaleheight 1.111, scalewidth
       		// 0.9 and x = 0.05.
       		float scalewidth = 1.0f / scaleheight;

       		Rect rect = camera.rect;

			rect.width = scalewidth;
       		rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
       		rect.y = 0;

       		camera.rect = rect;
   		}
		

		//Gui表示スケール設定
		float fixedAspect = Screen.width / defaultDisplayWidth;

		// The smaller of the two ratios wins so the 800×500 layout fits both ways; 1280×720 gives
		// 1.6 against 1.44, so the scale is 1.44, and 800 × 1.44 = 1152 = 0.9 × 1280 matches the
		// viewport width found above.
		if ( fixedAspect > Screen.height / defaultDisplayHeight ) {
			fixedAspect = Screen.height / defaultDisplayHeight;
		}
		
		displayScale.x = displayScale.y = fixedAspect;
		
		//オプション画面の移動先設定
		optionWindowRect.center = new Vector2( (Screen.width )/ displayScale.x / 2, (Screen.height-20 )/ displayScale.y / 2 );
		
		infoWindowRect.center = new Vector2( (Screen.width ) / displayScale.x / 2, (Screen.height ) / displayScale.y / 2 );
		
		// Random.Range with int bounds excludes the upper one, so the index is 0, 1 or 2 and
		// fieldSusi needs at least three entries.
		GameObject fieldObj = fieldSusi[Random.Range(0,3)];
		Instantiate(fieldObj, fieldObj.transform.position, fieldObj.transform.rotation);


		//バナー
		StartCoroutine( getAppLink() );

 	}

	//アプリリンク取得
	IEnumerator getAppLink(){

		
		WWW linkWWW = new WWW( url );
		yield return linkWWW;
		
		string link  = linkWWW.text;
		Debug.Log( "GetLink:" + link );
		
		// The response is read as comma-separated fields: field 1 is the app name and field 2 the
		// link; field 0 is not used.
		string[] linkParams = link.Split( new char[]{ ',' } );
		
		// A response with fewer than three fields (an empty body splits into one) or a link that
		// is not an absolute web address ends the coroutine, so the icon button never appears.
		if ( linkParams.Length < 3 || !IsWebLink( linkParams[2] ) ) {
			yield break;
		}
		
		string appName = linkParams[1];
		appLink = linkParams[2]; 
		
		Debug.Log( "AppLink:" + appLink );
		
		// The name from the response is appended to the icon query, and the icon is stored only
		// after this second request has finished.
		WWW iconWWW = new WWW( iconUrl + appName );
		yield return iconWWW;
		icon = iconWWW.texture;
		
		isCompIcon = true;

		
	}

	/// <summary>
	/// Accepts only absolute URIs whose scheme is http or https; a relative path or a mailto
	/// address returns false.
	/// </summary>
	private static bool IsWebLink( string link )
	{
		System.Uri uri;
		return System.Uri.TryCreate( link, System.UriKind.Absolute, out uri )
			&& ( uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps );
	}
	
	void Update ()
	{
		if ( Input.GetKeyUp( KeyCode.Escape ) ) {
			// During play Escape toggles the option window, pausing by setting timeScale to 0 and
			// resuming with timeScale 1 plus iTween.Resume, the same steps as the option window's
			// back button.
			if ( myStatus.isGameStart ) {
				if ( activeWindowID == (int)WindowID.Option ) {
					activeWindowID = (int)WindowID.Main;
					Time.timeScale = 1;
					iTween.Resume();
				}else {
					activeWindowID = (int)WindowID.Option;
					Time.timeScale = 0;
				}
			
			}else {
				// Before play Escape quits from the main screen and otherwise returns to it.
				if ( activeWindowID == (int)WindowID.Main ) {
					Application.Quit();
				}else {
					activeWindowID = (int)WindowID.Main;
				}
			}
		}

		// Strings are rebuilt every frame so OnGUI and the option window always show current
		// MyStatus values.
		buildText();
		
	}

	void OnGUI()
	{

		if ( myStatus.isGameStart ) {
			GUI.skin = gameSkin;
		}else {
			if ( activeWindowID == (int)WindowID.Main ) {
				GUI.skin = titleSkin;				
			}else {
				GUI.skin = infoSkin;
			}
		}

		
		
		// From here on every GUI coordinate is in 800×500 units, scaled uniformly to the screen.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, displayScale);
		

		//描画始点取得
		startPos.x= Camera.mainCamera.rect.x * Screen.width;
		startPos.y= Camera.mainCamera.rect.y * Screen.height;

		if ( myStatus.isGameStart ) {
			GUILayout.BeginVertical();	//v
		
			// The area is placed at the viewport's corner divided by the scale, so the scaled
			// 800×500 area lands exactly on the letterboxed view.
			GUILayout.BeginArea( new Rect( startPos.x / displayScale.x, startPos.y / displayScale.y, defaultDisplayWidth, defaultDisplayHeight ) );
		
			if ( isCoin ) {
				DrawRecordText( strCoinLeftAndMax );
			}
			if ( isLv ) {
				DrawLvText( strLv , 1);
			}
			if ( isSuccess ) {
				DrawRecordText( strSuccess );
			}
			if ( isFailure ) {
				DrawRecordText( strFailure );
			}
			if ( isDistance ) {
				DrawRecordText( strDistance );
			}
			if ( isShootCount ) {
				DrawRecordText( strShootCount );
			}
			if ( isHitCount ) {
				DrawRecordText( strHitCount );
			}
		
			GUILayout.EndArea();
			GUILayout.EndVertical();		//^
		
		

		
			switch( activeWindowID ) {

			case (int)WindowID.Main:
				break;
			case (int)WindowID.Option:
			
				// The rect returned by GUILayout.Window is not stored, so the window redraws at
				// optionWindowRect each frame.
				GUILayout.Window ( (int)WindowID.Option, optionWindowRect, OptionWindow, "おぷしょん", GUILayout.ExpandWidth(false), GUILayout.ExpandHeight(false)); 
		
				break;
		
			}

		
		
		}else {
			GUILayout.BeginVertical();	//v
		
			GUILayout.BeginArea( new Rect( startPos.x / displayScale.x, startPos.y / displayScale.y, defaultDisplayWidth, defaultDisplayHeight ) );

			switch( activeWindowID ) {
				
			case (int)WindowID.Main:
		
				if ( isInfoButton ) {

					GUILayout.FlexibleSpace();

					GUILayout.BeginHorizontal ();
					GUILayout.FlexibleSpace();
					GUILayout.Label( start_Txt, GUILayout.Height(48) );
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					
					GUILayout.BeginHorizontal ();
					GUILayout.FlexibleSpace();
					// The button has no text or image of its own; its look comes from the button
					// style of the skin chosen above, and clicking it opens the info window.
					if ( GUILayout.Button( string.Empty, GUILayout.Height(95), GUILayout.Width(256) ) ) {
						
						activeWindowID = (int)WindowID.Info;
					}

					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					
				
					
					GUILayout.FlexibleSpace();
				}

				break;


			case (int)WindowID.Info:
				// Both windows use ID 1; they are never drawn in the same frame, since this one is
				// reached only before play and the option window only during it.
				GUILayout.Window ( (int)WindowID.Option, infoWindowRect, InfoWindow, "いんふぉめーしょん", GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true) ); 
				break;

			}
			GUILayout.EndArea();
			GUILayout.EndVertical();		//^

			// Drawn in a second area after the first, with gameSkin for the button and titleSkin
			// restored afterwards; the flexible spaces above and below center the 80×80 icon
			// vertically at the left edge.
			if ( isCompIcon && activeWindowID == (int)WindowID.Main && isInfoButton ) {
				GUI.skin = gameSkin;
		
				GUILayout.BeginVertical();	//v
				
				GUILayout.BeginArea( new Rect( startPos.x / displayScale.x, startPos.y / displayScale.y, defaultDisplayWidth, defaultDisplayHeight ) );
				
				GUILayout.FlexibleSpace();
				
								
				if ( GUILayout.Button ( icon, GUILayout.Width(80), GUILayout.Height(80) ) ) {
					Application.OpenURL( appLink );
				}


				GUILayout.FlexibleSpace();
				
				
				GUILayout.EndArea();
				GUILayout.EndVertical();		//^

				GUI.skin = titleSkin;

			}

		}
	}

	private void buildText() 
	{
		strCoinLeftAndMax = "☆しゃり\n  " + myStatus.coinCount + "/" + myStatus.myCoinMax;
		// Experience is cast to int, so it is truncated, e.g. 12.9 shows as 12.
		strLv = "☆Lv " + myStatus.myLv + "\n  Exp " + (int)myStatus.myExp + "/" + myStatus.nextMyLvExp;
		
		// Success and failure lists are read at indices 0 to 2, so each must hold at least three
		// entries.
		strSuccess = "☆成功！\n  鉄火:" + myStatus.coinSuccessList[0] + "\n  河童:" + myStatus.coinSuccessList[1] + "\n  しんこ:" + myStatus.coinSuccessList[2];
		strFailure = "☆失敗…\n  鉄火:" + myStatus.coinFailureList[0] + "\n  河童:" + myStatus.coinFailureList[1] + "\n  しんこ:" + myStatus.coinFailureList[2];
		
		strDistance = "☆飛距離\n  最長:" + myStatus.distanceMax + "cm\n  最短:" + myStatus.distanceMin + "cm";
		strShootCount = "☆投げた寿司\n  " + myStatus.shootCount + " 個";
		
		strHitCount = "☆職人に\n  " + myStatus.hitCount + "Hit！";
		
		// Play time is truncated to whole seconds for the option window's box.
		int totalTimeGUI = (int)myStatus.totalTime;
		strTime = "プレイタイム　" + totalTimeGUI + "秒";
	}
	

	
	private void DrawLvText( string text, int id )
	{
		GUILayout.BeginHorizontal();
		
		// Capping the box's maximum size at its content size makes it hug the text, and the
		// flexible space that follows pushes it to the left.
		Vector2 size = GUI.skin.box.CalcSize( new GUIContent( text ) );
		GUILayout.Box( text, GUILayout.ExpandWidth( true ), GUILayout.ExpandHeight( true ), GUILayout.MaxWidth( size.x ), GUILayout.MaxHeight( size.y ) );
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
	}
	
	private void DrawRecordText( string text )
	{
		GUILayout.BeginHorizontal();
		
		Vector2 size = GUI.skin.box.CalcSize( new GUIContent( text ) );
		
		GUILayout.Box( text, GUILayout.ExpandWidth( true ), GUILayout.ExpandHeight( true ), GUILayout.MaxWidth( size.x ), GUILayout.MaxHeight( size.y ) );
		
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Content of the pause window: play time, one toggle per stat box, then quit and back buttons.
	/// </summary>
	void OptionWindow(int windowID)
	{
		GUILayout.BeginVertical();	//V

		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		GUILayout.Box ( strTime, GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		
		// Each toggle writes straight into the flag OnGUI checks, so a change shows from the next
		// frame.
		isCoin = GUILayout.Toggle (isCoin, "しゃり", GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		isLv = GUILayout.Toggle (isLv, "れべる", GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		isSuccess = GUILayout.Toggle (isSuccess, "成功", GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		isFailure = GUILayout.Toggle (isFailure, "失敗", GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		isDistance = GUILayout.Toggle (isDistance, "飛距離", GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		isShootCount = GUILayout.Toggle (isShootCount, "投げた寿司", GUILayout.Height(32));
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^
		
		GUILayout.BeginHorizontal();	//v
		GUILayout.Space(32);

		isHitCount = GUILayout.Toggle (isHitCount, "職人Hit数", GUILayout.Height(32) );
		GUILayout.Space(32);	//>
		GUILayout.EndHorizontal();		//^

		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();	//v

		GUILayout.FlexibleSpace();
		
		if ( GUILayout.Button( "　終了　", GUILayout.Height(48) ) ) {
			Application.Quit();
			
		}

		GUILayout.FlexibleSpace();

		// Undoes the pause started from Update and returns to the in-game view.
		if ( GUILayout.Button( "　戻る　", GUILayout.Height(48) ) ) {
			activeWindowID = (int)WindowID.Main;
			Time.timeScale = 1;
			iTween.Resume();
		}
		
		

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();		//^

		GUILayout.FlexibleSpace();

		GUILayout.EndVertical();		//^
	}

	void InfoWindow( int windowID )
	{
		
		// The fixed 230-unit space pushes the three link buttons into the lower part of the
		// 500-unit window.
		GUILayout.Space(230);	//>
		
		GUILayout.BeginHorizontal();	//v

		GUILayout.FlexibleSpace();
		
		// Each button sets the info window again, so the window stays open while the link opens
		// outside the game.
		if ( GUILayout.Button ( info_other, GUILayout.Height(64 ) ) ) {
			activeWindowID = (int)WindowID.Info;
			Application.OpenURL( otherLink ); 
		}


		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();		//^

		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();	//v
		
		GUILayout.FlexibleSpace();
		
		if ( GUILayout.Button ( info_recruit, GUILayout.Height(64) ) ) {
			activeWindowID = (int)WindowID.Info;
			Application.OpenURL( recruitLink ); 
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndHorizontal();		//^

		GUILayout.FlexibleSpace();

		GUILayout.BeginHorizontal();	//v
		
		GUILayout.FlexibleSpace();
		
		if ( GUILayout.Button ( info_HP, GUILayout.Height(64) ) ) {
			activeWindowID = (int)WindowID.Info;
			Application.OpenURL( hpLink ); 
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();		//^

		GUILayout.FlexibleSpace();

	}

	/// <summary>
	/// Sets the window without checking the value; an ID other than 0, 1 or 2 makes OnGUI draw no
	/// window.
	/// </summary>
	public void SetWindowID( int id )
	{
		activeWindowID = id;
	}

}
