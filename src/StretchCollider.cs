/*
 * Resizes the object's BoxCollider, or its BoxCollider2D when there is none, every frame to vSize
 * times the current resolution. For example, vSize (0.5,1) at 1920x1080 gives 960x1080. With
 * runOnlyOnce, the component destroys itself after five seconds and the resizing stops.
 */
using UnityEngine;

public class StretchCollider : MonoBehaviour
{
	private BoxCollider boxCollider;
    private BoxCollider2D boxCollider2D;
	public Vector2 vSize;
	private Vector2 vStretchedSize;
	public bool runOnlyOnce;
	
    #region Unity events

	void Start()
	{
	    boxCollider = GetComponent<BoxCollider>();
        if (boxCollider == null)
            boxCollider2D = GetComponent<BoxCollider2D>();

	    if (runOnlyOnce)
	    {
	        Destroy(this, 5f);
	    }
	}

	void Update()
	{
		vStretchedSize.x = Screen.currentResolution.width * vSize.x;
		vStretchedSize.y = Screen.currentResolution.height * vSize.y;
		
		if (boxCollider != null)
		{
			boxCollider.size = vStretchedSize;
		}
        else if (boxCollider2D != null)
	    {
            boxCollider2D.size = vStretchedSize;
	    }
	}

    #endregion
}
