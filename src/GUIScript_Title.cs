/*
 * Sets up the title scene's display: Start letterboxes the main camera to a 16:10 viewport and
 * computes a uniform scale so an 800×500 GUI layout fits it, the same way the in-game GUI does.
 * OnGUI applies that scale and opens a layout area at the viewport's corner, which holds only
 * zero-size spaces. Releasing Escape quits the application.
 */
using UnityEngine;

/// <summary>
/// With this attribute Start, Update and OnGUI also run in the editor.
/// </summary>
[ExecuteInEditMode]
public class GUIScript_Title : MonoBehaviour {

	public GUISkin guiSkin;

	public Texture bgImage;

	private Vector3 displayScale = Vector3.one;
	private float defaultDisplayWidth = 800;
	private float defaultDisplayHeight = 500;
	

	void Start()
	{
		//アスペクト比を設定する
		float targetaspect = 1.6f;
			
		//ウィンドウのアスペクト比を計算
		float windowaspect = (float)Screen.width / Screen.height;
		
		//現在のアスペクト比と、ターゲットのアスペクト比の係数を出す
		float scaleheight = windowaspect / targetaspect;

		Camera camera = Camera.mainCamera;
		
		// A screen narrower than 1.6 gets bars above and below, a wider one bars at the sides;
		// e.g. 1280×720 gives a viewport 0.9 wide starting at x = 0.05.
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

		if ( fixedAspect > Screen.height / defaultDisplayHeight ) {
			fixedAspect = Screen.height / defaultDisplayHeight;
		}
		
		displayScale.x = displayScale.y = fixedAspect;
		
		
	}
	
	void Update ()
	{
		if ( Input.GetKeyUp( KeyCode.Escape ) ) {
			Application.Quit();
		}
	}

	void OnGUI()
	{
		GUI.skin = guiSkin;
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, displayScale);

		//描画始点取得
		float startX = Camera.mainCamera.rect.x * Screen.width;
		float startY = Camera.mainCamera.rect.y * Screen.height;
		
		GUILayout.BeginVertical();	//v
		
		GUILayout.BeginArea( new Rect( startX / displayScale.x, startY / displayScale.y, defaultDisplayWidth, defaultDisplayHeight ) );
		
		
		GUILayout.Space(0);
		
		GUILayout.BeginHorizontal();
		GUILayout.Space(0);

		

		GUILayout.Space(0);
		
		GUILayout.EndHorizontal();

		GUILayout.Space(0);

		
		GUILayout.EndArea();
		GUILayout.EndVertical();		//^
		
	}
}
