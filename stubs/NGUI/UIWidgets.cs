// Stands in for NGUI's drawing classes (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIAtlas):
// nothing is drawn; each keeps the state the game sets and reads.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public GameObject cachedGameObject
	{
		get { return gameObject; }
	}

	public Transform cachedTransform
	{
		get { return transform; }
	}
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	// Size in screen pixels, set by the scene setups.
	public Vector2 localSize = new Vector2(100f, 100f);
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	float fill = 1f;

	// NGUI keeps the fill between 0 and 1.
	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public float alpha = 1f;
}

public class UIAtlas : MonoBehaviour
{
	// The sprites this atlas holds, by name (set by the scene setups).
	public List<string> spriteNames = new List<string>();

	public UISpriteData GetSprite(string name)
	{
		return spriteNames.Contains(name) ? new UISpriteData() : null;
	}
}

public class UISpriteData
{
}
