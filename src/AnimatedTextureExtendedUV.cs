using UnityEngine;

public class AnimatedTextureExtendedUV : MonoBehaviour {
	public int rowNumber;		
	public int colNumber;
	public int colCount = 4;
	public int rowCount = 4;
	public int totalCells = 4;
	public int fps = 10;
	private Vector2 offset;
	
	void Update ()
	{
		SetSpriteAnimation (colCount, rowCount, rowNumber, colNumber, totalCells, fps);
	}
	
	void SetSpriteAnimation (int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
	{
		// Frame number comes from global time. For example, at Time.time 2.35 and fps 10 the index
		// is 23, and with 4 cells it becomes 23 % 4 = 3.
		int index = (int)(Time.time * fps);
		index = index % totalCells;
		
		//Size of every cell
		float sizeX = 1.0f / colCount;
		float sizeY = 1.0f / rowCount;		
		Vector2 size =  new Vector2(sizeX, sizeY);
			
		//split into horizontal and vertical index
		int uIndex = index % colCount;
		int vIndex = index / colCount;
		
		//build offset
		//v coordinate is the bottom of the image in opengl so we need to invert.
		float offsetX = (uIndex + colNumber) * size.x;
		// For a 4x4 sheet, frame 5 gives uIndex 1 and vIndex 1, so the offset is (0.25, 0.5).
		// Counting rows from the top means flipping against the bottom-origin V.
		float offsetY = (1.0f - size.y) - (vIndex + rowNumber) * size.y;
		Vector2 offset = new Vector2 (offsetX, offsetY);
		
		// Material access creates a per-renderer material copy.
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
		GetComponent<Renderer>().material.SetTextureScale  ("_MainTex", size);

	}

}
