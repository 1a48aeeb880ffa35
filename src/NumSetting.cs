/*
 * Shows one cell of a digit sprite sheet on this renderer, through a private copy of the material,
 * so that instances do not share one offset.
 */
using UnityEngine;

public class NumSetting : MonoBehaviour
{
	public Material originalMaterial;

	public int rowNumber;
	public int colNumber;

	Vector2 uvOffset;

	private Material copyMaterial;
	public int colCount =4;  
	public int rowCount =4;   
	public int totalCells = 11;

	
	void Awake()
	{
		copyMaterial = new Material (originalMaterial);

	}
	
	void Start ()
	{
		
	}
	void Update ()
	{
	}

	public void SetNum(int index)
	{
		index = index%totalCells;
		Vector2 size =  new Vector2(1.0f / colCount,1.0f / rowCount); 
		int u = index % colCount; 
		int v = index / colCount;
		
		// Index 5 on a 4×4 sheet, with a zero base row and column, gives u=1, v=1 and offset
		// (0.25, 0.5), because V counts rows down from the top.
		uvOffset = new Vector2((u+colNumber)*size.x,1.0f - size.y -(v+rowNumber)*size.y); 
		
		if(copyMaterial != null)
		{
			copyMaterial.mainTextureOffset = uvOffset;
			copyMaterial.mainTextureScale = size;
			renderer.material = copyMaterial;   
		}
	}
}
