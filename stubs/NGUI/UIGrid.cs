// Stands in for NGUI's UIGrid: lays its active children out in a row (Horizontal, along +x) or a column
// (Vertical, along -y), one cell apart, in hierarchy order.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Lays the grid out again on the next Update.
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		Transform t = transform;
		int cell = 0;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * cell, 0f, z) : new Vector3(0f, -cellHeight * cell, z);
			cell++;
		}
	}
}
