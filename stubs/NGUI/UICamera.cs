// Stands in for NGUI's UICamera: the interface camera, the touches being handled, and the host-facing touch calls
// (Tap, Press, Drag, Release) through which the start's typed commands reach the game. They wait for the camera's
// next Update, where NGUI handles its touches. Each held touch is a finger of its own while allowMultiTouch is on;
// otherwise a new touch lets go of the held ones. The pressed object gets OnPress(true), OnDrag(delta) and
// OnPress(false), then OnClick if the touch ended within 10 pixels of where it began. Objects whose collider or
// UIButton is off get nothing.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		internal int id;
		internal GameObject pressed;
		internal Vector2 pressPos;
	}

	public bool allowMultiTouch = true;

	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;

	private const float ClickDistance = 10f;
	// The touches held, the last pressed last, and the touch events that wait for the next Update.
	private static readonly List<MouseOrTouch> held = new List<MouseOrTouch>();
	private static readonly List<System.Action> touchEvents = new List<System.Action>();

	void Awake()
	{
		MakeCurrent(this);
		held.Clear();
		touchEvents.Clear();
	}

	void Update()
	{
		MakeCurrent(this);
		System.Action[] events = touchEvents.ToArray();
		touchEvents.Clear();
		foreach (System.Action e in events)
		{
			e();
		}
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
		touchEvents.Add(delegate
		{
			MouseOrTouch touch = Down(go);
			if (touch != null)
			{
				Up(touch);
			}
		});
	}

	public static void Press(GameObject go)
	{
		touchEvents.Add(delegate { Down(go); });
	}

	// Moves the touch pressed last.
	public static void Drag(Vector2 delta)
	{
		touchEvents.Add(delegate
		{
			if (held.Count == 0)
			{
				return;
			}
			MouseOrTouch touch = held[held.Count - 1];
			Begin(touch);
			touch.pos = new Vector2(touch.pos.x + delta.x, touch.pos.y + delta.y);
			EngineHost.SetTouch(touch.id, touch.pos, true);
			if (touch.pressed != null)
			{
				touch.pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			}
		});
	}

	// Lets go of the touch on the object of that name, or of the touch pressed last when name is null.
	public static void Release(string name = null)
	{
		touchEvents.Add(delegate
		{
			MouseOrTouch touch = held.FindLast(t => name == null || (t.pressed != null && t.pressed.name == name));
			if (touch != null)
			{
				Up(touch);
			}
		});
	}

	private static void Up(MouseOrTouch touch)
	{
		GameObject go = touch.pressed;
		held.Remove(touch);
		Begin(touch);
		EngineHost.SetTouch(touch.id, touch.pos, false);
		if (go == null)
		{
			return;
		}
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		float dx = touch.pos.x - touch.pressPos.x;
		float dy = touch.pos.y - touch.pressPos.y;
		if (go != null && dx * dx + dy * dy < ClickDistance * ClickDistance)
		{
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	private static MouseOrTouch Down(GameObject go)
	{
		if (go == null || !Touchable(go))
		{
			return null;
		}
		if (current != null && !current.allowMultiTouch)
		{
			while (held.Count > 0)
			{
				Up(held[held.Count - 1]);
			}
		}
		MouseOrTouch touch = new MouseOrTouch();
		while (held.Exists(t => t.id == touch.id))
		{
			touch.id++;
		}
		Vector3 p = currentCamera != null ? currentCamera.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		touch.pos = touch.pressPos = new Vector2(p.x, p.y);
		touch.pressed = go;
		held.Add(touch);
		Begin(touch);
		EngineHost.SetTouch(touch.id, touch.pos, true);
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		return touch;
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

	// The touch that the events sent now are about.
	private static void Begin(MouseOrTouch touch)
	{
		currentTouch = touch;
		currentTouchID = touch.id;
	}
}
