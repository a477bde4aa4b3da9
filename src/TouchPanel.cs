/*
 * Sets its BoxCollider to half the screen width and the full height, finds the HUD on hudObject,
 * turns on multi-touch and clears both button slots. OnEnable repeats all of this. The drag and
 * LateUpdate handlers are empty.
 */
using UnityEngine;

public class TouchPanel : MonoBehaviour
{
    public UISprite fingerIdicator;
    public UISprite fingerIndicatorBase;
    public enum ACTION_BUTTON
    {
        LEFT_SIDE_SCREEN,
        RIGHT_SIDE_SCREEN
    };

    public ACTION_BUTTON action;
    public GameObject hudObject;

    private HUD hud;

    #region Members

    Vector3 vMoveDir;
    private class ActionButton
    {
        public Vector2 vControlCenterPoint;
        public float maxDelta = 1f;
        public int buttonID = -1;
    }

    /// <summary>
    /// Two slots, both reset to null in Start and again on every enable.
    /// </summary>
    ActionButton[] button = new ActionButton[2];
    LineRenderer directionLine;
    #endregion

    #region Unity events

    void Start()
    {
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        // For example, a 1920x1080 screen gives a 960x1080 collider with zero depth.
        boxCollider.size = new Vector3(Screen.width / 2, Screen.height, 0);

        if (hudObject != null)
        {
            hud = hudObject.GetComponent<HUD>();
        }
        Input.multiTouchEnabled = true;
        button[0] = null;
        button[1] = null;

    }

    void OnEnable()
    {
        Start();
    }

    #endregion

    void LateUpdate()
	{

	}


	void OnDrag(Vector2 delta)
	{

	}


}
