/*
 * Makes this object shake and show its Info child while active, and opens a GUI window when it is
 * tapped. StartShake begins the shake and enables taps, and each shake's completion callback
 * restarts it until StopShake clears isFudaEffect. A tap that ends on this object opens window 3
 * for the Lv type or window 2 otherwise, then sets the time scale to 0 and pauses all iTween
 * tweens.
 */
using UnityEngine;
using System.Collections;

public class UpAvailableEffect : MonoBehaviour
{
	
	public bool isFudaEffect;

	/// <summary>
	/// 回転したオブジェクトがタッチされてイベント起動したときの絵柄判定用
	/// </summary>
	public enum UPType
	{
		Lv,
		Stage,
	}

	public UPType type;
	
	GUIScript gui;
	GameObject infoObj;
	
	Hashtable fudaTable = new Hashtable();
	
	void Awake ()
	{
		fudaTable.Add("x", 1); fudaTable.Add("y", 1);fudaTable.Add("z", 1);
		fudaTable.Add("time", 2); fudaTable.Add("oncomplete", "CompleteHandler");
		
		infoObj = transform.FindChild("Info").gameObject;
	}
	
	void Start ()
	{	
		gui = FindObjectOfType (typeof(GUIScript)) as GUIScript;
	}
	
	void Update ()
	{
		//一時停止中または演出中でなければ無効
		if (Time.timeScale == 0 || !isFudaEffect)
						return;
		
		foreach (Touch touch in Input.touches) {
			
			//タッチ終了時のみ判定
			if (touch.phase == TouchPhase.Ended) {
				Ray ray = Camera.main.ScreenPointToRay (touch.position);
				RaycastHit hit;

				//Rayをタッチポイントでヒットすれば
				if (Physics.Raycast (ray, out hit))
				{
					//上がるオブジェクトにヒットすれば
					if(hit.transform.gameObject == gameObject)
					{
						//表示絵柄に応じて起動イベントを変更
						if(type == UPType.Lv)
							gui.SetWindowID(3);
						else
							gui.SetWindowID(2);
						
						
						Time.timeScale = 0;
						iTween.Pause();
						// Only the first matching touch in a frame is handled.
						break;
					}
				}
			}
		}
	}
	public void StartShake ()
	{
		iTween.ShakePosition (gameObject, fudaTable);
		
		isFudaEffect = true;
		infoObj.renderer.enabled = true;
	}
	
	public void StopShake ()
	{
		isFudaEffect = false;
		infoObj.renderer.enabled = false;
	}
	
	/// <summary>
	/// StopShake only clears the flag, so the round that is already running finishes its 2 seconds
	/// and is then not restarted.
	/// </summary>
	void CompleteHandler()
	{
		//演出が止められていれば再動作しない
		if(isFudaEffect)
		iTween.ShakePosition (gameObject, fudaTable);
	}
}
