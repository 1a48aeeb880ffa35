/*
 * Fades this object in over 2 seconds, holds it for 2 seconds, fades it out over 2 seconds and
 * then loads the MainGame scene. Escape quits at any time.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
	void Start ()
	{
		iTween.FadeTo (gameObject, iTween.Hash (
			"alpha", 1,
			"time", 2,
			"oncomplete", "fadeIn",
			"onCompleteTarget", this.gameObject));	
	}
	
	void Update ()
	{
		if( Input.GetKeyUp("escape") ) Application.Quit();
	}
	
	/// <summary>
	/// スプラッシュ表示後のフェードアウト
	/// </summary>
	void fadeIn ()
	{
		iTween.FadeTo (gameObject, iTween.Hash (
			"alpha", 0,
			"time", 2,
			"delay", 2,
			"oncomplete", "fadeOut",
			"onCompleteTarget", gameObject));
	}
	
	/// <summary>
	/// メインゲームへ遷移
	/// </summary>
	void fadeOut ()
	{
		Application.LoadLevel ("MainGame");
	}
}
