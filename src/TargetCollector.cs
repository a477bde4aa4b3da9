/*
 * Keeps crosshair objects paired by index with target transforms. Each LateUpdate moves each
 * crosshair to its target's screen position and drops any pair whose target is gone. Start
 * stretches the collider to the screen size, and ClearTargets empties both lists and destroys the
 * crosshairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetCollector : WindowBehaviour
{
	List<Transform> targets = new List<Transform>();

	List<GameObject> crosshairs = new List<GameObject>();
    public GameObject crosshairTemplate;
	public TargetCollector()
	{
		
	}
	
	void Start()
	{
		BoxCollider box = (BoxCollider)this.gameObject.collider ;
		if(box != null)
			box.size = new Vector3(Screen.width, Screen.height, 1);
	}
	
	void OnPress(bool isPressed)
	{
		
	}

	void LateUpdate()
	{
		for(int index = 0; index < targets.Count; index++)
		{
			if(targets[index] == null)
			{
				// The index is not stepped back, so the element that shifts into this slot is
				// handled on the next frame.
				targets.RemoveAt(index);
				// Both lists lose the same index so crosshairs stay paired with targets; the
				// crosshair of the lost target goes with it.
				Destroy(crosshairs[index]);
				crosshairs.RemoveAt(index);
			}
			else
			{
				Vector3 worldPos = targets[index].position;
				Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
				
				if(crosshairs[index] != null)
				{
					// Subtracting the screen height moves y to a top-left origin. For example, on
					// a 1080-high screen, y 1000 becomes -80.
					screenPos.y = screenPos.y - Screen.height;
					crosshairs[index].transform.localPosition = screenPos;
				}
			}
		}


	}
	
	public void ClearTargets()
	{
		// Targets are only forgotten, while each crosshair object is destroyed.
		targets.RemoveRange(0, targets.Count);
		
		foreach(GameObject go in crosshairs)
		{
			Destroy(go);
		}
		crosshairs.RemoveRange(0 , crosshairs.Count);
	}

}
