// Stands in for NGUI's UICamera: the interface camera, the touch being handled, and the host-facing
// touch calls (Tap, Press, Drag, Release) through which the start's typed commands reach the game. One
// finger (touch 0): the pressed object gets OnPress(true), OnDrag(delta) and OnPress(false), then OnClick
// if the touch ended within 10 pixels of where it began. Objects whose collider or UIButton is off get nothing.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public bool allowMultiTouch = true;

	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;

	private const float ClickDistance = 10f;
	private static bool held;
	private static GameObject pressed;
	private static Vector2 pressPos;

	void Awake()
	{
		MakeCurrent(this);
	}

	void Update()
	{
		MakeCurrent(this);
	}

	private static void MakeCurrent(UICamera cam)
	{
		current = cam;
		currentCamera = cam != null ? cam.camera : null;
	}

	// Finds the nearest collider under the screen point, along the UI camera's ray through it.
	public static bool Raycast(Vector3 inPos)
	{
		Camera cam = currentCamera;
		if (cam == null)
		{
			lastHit = default(RaycastHit);
			return false;
		}
		Vector3 origin = cam.transform.position;
		Vector3 dir = cam.ScreenToWorldPoint(new Vector3(inPos.x, inPos.y, 1f)) - origin;
		return Physics.Raycast(origin, dir.normalized, out lastHit, float.PositiveInfinity, -1);
	}

	public static void Tap(GameObject go)
	{
		if (Down(go))
		{
			Release();
		}
	}

	public static void Press(GameObject go)
	{
		Down(go);
	}

	public static void Drag(Vector2 delta)
	{
		if (!held)
		{
			return;
		}
		BeginEvent();
		currentTouch.pos = new Vector2(currentTouch.pos.x + delta.x, currentTouch.pos.y + delta.y);
		EngineHost.SetTouch(0, currentTouch.pos, true);
		if (pressed != null)
		{
			pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static void Release()
	{
		if (!held)
		{
			return;
		}
		GameObject go = pressed;
		held = false;
		pressed = null;
		BeginEvent();
		EngineHost.SetTouch(0, currentTouch.pos, false);
		if (go == null)
		{
			return;
		}
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		float dx = currentTouch.pos.x - pressPos.x;
		float dy = currentTouch.pos.y - pressPos.y;
		if (go != null && dx * dx + dy * dy < ClickDistance * ClickDistance)
		{
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	private static bool Down(GameObject go)
	{
		if (go == null || !Touchable(go))
		{
			return false;
		}
		Release();
		BeginEvent();
		Vector3 p = currentCamera != null ? currentCamera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		currentTouch.pos = new Vector2(p.x, p.y);
		pressPos = currentTouch.pos;
		pressed = go;
		held = true;
		EngineHost.SetTouch(0, currentTouch.pos, true);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	private static bool Touchable(GameObject go)
	{
		Collider c = go.collider;
		if (c != null && !c.enabled)
		{
			return false;
		}
		UIButton button = go.GetComponent<UIButton>();
		return button == null || button.isEnabled;
	}

	private static void BeginEvent()
	{
		if (current == null)
		{
			current = FindObjectOfType<UICamera>();
		}
		MakeCurrent(current);
		currentTouchID = 0;
	}
}
