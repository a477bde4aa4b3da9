/*
 * Lets HUD elements be dragged to a new spot while config mode is on and remembers that spot
 * between runs. Configurable loads a saved local position from PlayerPrefs in Awake, keyed by the
 * GameObject name plus an axis suffix, and writes the current position back in OnDisable. While
 * isConfigOn is set, OnDrag moves the object under the touch and clamps it so its collider stays
 * on screen. ConfigurableGrid does the same for a UIGrid of buttons: it forwards each child
 * button's drag to its own OnDrag and sizes the clamp from the combined button colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class Configurable : MonoBehaviour
{
    public bool isConfigOn;
    
    protected Transform _transform;
    BoxCollider boxCollider;

    protected virtual void Awake()
    {
        _transform = transform;

        if(collider)
		    boxCollider = (BoxCollider)collider;

        Vector3 pos = _transform.localPosition;
        // Each axis loads separately, so a missing key leaves that axis at its scene value;
        // objects with the same name share one saved position.
        if(PlayerPrefs.HasKey(gameObject.name + "Config_Position_x"))
            pos.x = PlayerPrefs.GetFloat(gameObject.name + "Config_Position_x");
        if(PlayerPrefs.HasKey(gameObject.name + "Config_Position_y"))
            pos.y = PlayerPrefs.GetFloat(gameObject.name + "Config_Position_y");
        if(PlayerPrefs.HasKey(gameObject.name + "Config_Position_z"))
            pos.z = PlayerPrefs.GetFloat(gameObject.name + "Config_Position_z");
        _transform.localPosition = pos;
	}

	protected virtual void OnClick()
	{
		if(!isConfigOn)
			return;
        
	}
	
	void OnDestroy()
	{
	}

	protected virtual void OnDisable()
	{
		// Saved on every disable, so whatever position the object has then persists.
		PlayerPrefs.SetFloat(gameObject.name + "Config_Position_x", _transform.localPosition.x);
        PlayerPrefs.SetFloat(gameObject.name + "Config_Position_y", _transform.localPosition.y);
        PlayerPrefs.SetFloat(gameObject.name + "Config_Position_z", _transform.localPosition.z);
	}
	
    protected virtual void OnDrag(Vector2 vDelta)
	{
		if(!isConfigOn)
			return;

        Vector3 v3Pos = UICamera.currentTouch.pos;
        v3Pos = UICamera.currentCamera.ScreenToWorldPoint(v3Pos);
        // Keeps the object's own depth so only x and y follow the finger.
        v3Pos.z = _transform.position.z;
        _transform.position = v3Pos;
        Vector3 v3Size = Vector3.zero;
        if(boxCollider)
            v3Size = boxCollider.size;
        v3Pos = UICamera.currentCamera.WorldToScreenPoint(_transform.position);
        // The collider size is treated as a pixel size centred on the object's screen point; e.g.
        // a 100-wide collider at x 1900 on a 1920 screen overruns and is pulled back to x 1870.
        Vector3 maxPos = v3Pos + (v3Size) /2;
        Vector3 minPos = v3Pos -(v3Size)/2;

        if(maxPos.x > Screen.width)
        {
            v3Pos.x = Screen.width - v3Size.x/2;
        }
        else if (minPos.x < 0)
        {
            v3Pos.x = v3Size.x/2;
        }
        if(maxPos.y > Screen.height)
        {
            v3Pos.y = Screen.height - v3Size.y/2;
        }
        else if(minPos.y < 0)
        {
            v3Pos.y = v3Size.y /2;
        }
        _transform.position = UICamera.currentCamera.ScreenToWorldPoint(v3Pos);
	}

}

public class ConfigurableGrid : Configurable
{
    private UIGrid uiGrid;
    private List<BoxCollider2D> boxColliders = new List<BoxCollider2D>();

    protected override void Awake()
    {
        base.Awake();

        UIButton[] buttons = GetComponentsInChildren<UIButton>();

        uiGrid = GetComponentInChildren<UIGrid>();

        foreach (UIButton uiButton in buttons)
        {
            boxColliders.Add(uiButton.GetComponent<BoxCollider2D>());
            // Child buttons receive the touch, so their drags are forwarded to move the whole
            // grid.
            UIEventListener.Get(uiButton.gameObject).onDrag += Draggables;
        }

        _transform = transform;
	}

    private void Draggables(GameObject go, Vector2 delta)
    {
        OnDrag(delta);
    }

    protected override void OnDrag(Vector2 vDelta)
    {
        if (!isConfigOn)
            return;
        Vector3 v3Pos = UICamera.currentTouch.pos;
        v3Pos = UICamera.currentCamera.ScreenToWorldPoint(v3Pos);
        v3Pos.z = _transform.position.z;
        _transform.position = v3Pos;
        Vector3 v3Size = Vector3.zero;
        if (boxColliders.Count > 0 && uiGrid)
        {
            foreach (BoxCollider2D boxCol in boxColliders)
            {
                // total height
                if (uiGrid.arrangement == UIGrid.Arrangement.Vertical)
                {
                    v3Size.y += boxCol.size.y;
                    v3Size.x = (boxCol.size.x);
                }
                // total width
                else if(uiGrid.arrangement == UIGrid.Arrangement.Horizontal)
                {
                    v3Size.y = (boxCol.size.y);
                    v3Size.x += boxCol.size.x;
                }
            }
        }

        v3Pos = UICamera.currentCamera.WorldToScreenPoint(_transform.position);
        Vector3 maxPos = Vector3.zero; 
        Vector3 minPos = Vector3.zero;
        if (uiGrid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            maxPos.x = v3Pos.x + v3Size.x; // right
            maxPos.y = v3Size.y / 2;
            minPos.x = v3Pos.x; // left
            minPos.y = v3Pos.y - (v3Size.y / 2); // bottom
        }
        else if (uiGrid.arrangement == UIGrid.Arrangement.Vertical)
        {
            maxPos.x = v3Pos.x + v3Size.x / 2; // right
            // Treats the pivot as the centre of the first button: e.g. three 60-high buttons give
            // v3Size.y 180, a top half a button above the pivot (+30) and a bottom 120 below it.
            maxPos.y = v3Pos.y + (v3Size.y / boxColliders.Count) /2; // top
            minPos.x = v3Pos.x - v3Size.x / 2; // left
            minPos.y = v3Pos.y - (v3Size.y - (v3Size.y / boxColliders.Count)); // bottom
        }

        if (maxPos.x > Screen.width)
        {
            v3Pos.x = Screen.width - v3Size.x / 2;
        }
        else if (minPos.x < 0)
        {
            v3Pos.x = v3Size.x / 2;
        }
        // Bottom is checked before top; with that 180-high column the pivot moves to 120, so the
        // last button ends at screen y 0.
        if (minPos.y < 0)
        {
            v3Pos.y = v3Size.y - (v3Size.y / boxColliders.Count);
        }
        else if (maxPos.y > Screen.height)
        {
            v3Pos.y = Screen.height - (v3Size.y /boxColliders.Count) / 2;
        }

        _transform.position = UICamera.currentCamera.ScreenToWorldPoint(v3Pos);
	}

}
