/*
 * Waits until a thrown sushi falls below y = -3, then spawns the success effect if it is inside
 * the hit area, or the failure effect otherwise, and destroys the sushi.
 */
using UnityEngine;

/// <summary>
/// 投擲寿司オブジェクトの移動状態管理クラス
/// </summary>
public class SushiStatus : MonoBehaviour
{
	/// <summary>
	/// 成功時のエフェクト
	/// </summary>
	public Transform addCountParticle;
	/// <summary>
	/// 失敗時のエフェクト
	/// </summary>
	public Transform subCountParticle;
	
	/// <summary>
	/// ゲーム内タイショウのコインヒット用矩形
	/// </summary>
	public Rect hitRect = new Rect(6.4f,-10,0,0) ;
	
	/// <summary>
	/// With the default hitRect, a hit needs z below -10 and x strictly between -6.4 and 6.4.
	/// </summary>
	void Update()
	{
		//投擲寿司オブジェクトが一定の高さより下に落ちれば
		if(transform.position.y <-3)
		{
			
			//投擲寿司オブジェクトが落ちた位置がヒット領域内なら成功エフェクト、でなければ失敗エフェクト
			if(transform.position.z < hitRect.y && -hitRect.x < transform.position.x && transform.position.x < hitRect.x)
			{
				Instantiate(addCountParticle , transform.position, Quaternion.identity);
			}else
			{
				Instantiate(subCountParticle , transform.position, Quaternion.identity);
			}
			
			Destroy(this.gameObject);
		}
	}
}
