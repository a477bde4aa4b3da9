// Stands in for NGUI's NGUITools: activation and destruction helpers.
using UnityEngine;

public static class NGUITools
{
	// Activates go. A subtree that was switched off as a whole (no child active) comes back whole;
	// a child hidden on its own beside active siblings stays hidden. Children are set before go, so
	// go's own OnEnable has the last word over them.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	private static void Activate(Transform t)
	{
		bool anyChildOn = false;
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				anyChildOn = true;
				break;
			}
		}
		if (!anyChildOn)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Activate(t.GetChild(i));
			}
		}
		t.gameObject.SetActive(true);
	}

	public static void SetActiveSelf(GameObject go, bool state)
	{
		if (go != null && go.activeSelf != state)
		{
			go.SetActive(state);
		}
	}

	// Unparents a GameObject first, so a grid laid out in the same frame no longer counts it.
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}
}
