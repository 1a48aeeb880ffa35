/*
 * Plays a sprite-sheet animation by stepping the texture offset to the next cell fps times a
 * second, cycling through totalCells cells from the base row and column.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour
{
	
	public int rowNumber;   //   行
	public int colNumber;//　列

	public int colCount =4;  
	public int rowCount =4;   
	public int totalCells = 4;    
	public int fps = 10;
	Vector2 offset; 
	
	void Update()
	{ SetSpriteAnimation();     
	} 
	/// <summary> /// 平面オブジェクトのスプライトアニメーション
	/// </summary> 
	void SetSpriteAnimation() 
	{ 
		
		// At fps 10, Time.time 2.35 gives index 23, which wraps to 3 of 4 cells. On a 4×4 sheet
		// that is u=3, v=0 and offset (0.75, 0.75).
		int index = (int)(Time.time * fps);     
		// index 値の循環 
		index = index % totalCells; 
		// サイズの計算 
		Vector2 size = new Vector2(1.0f / colCount,1.0f / rowCount); 
		int u = index % colCount; 
		int v = index / colCount;
	
		offset = new Vector2((u+colNumber) * size.x,1.0f - size.y - (v+rowNumber) * size.y); 
		renderer.material.SetTextureOffset ("_MainTex", offset);     
		renderer.material.SetTextureScale ("_MainTex", size); 
	}
}
