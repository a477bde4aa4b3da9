// Stands in for NGUI's UIButtonColor, UIButton and UIButtonOffset. A button is enabled while the component
// is and its collider is on (as in NGUI); a disabled button receives no touch (see UICamera).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public Color defaultColor = Color.white;

	private GameObject target;
	private bool on = true;

	// The object whose widget shows the button's state; the button's own object unless set.
	public GameObject tweenTarget
	{
		get { return target != null ? target : gameObject; }
		set { target = value; }
	}

	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider c = collider;
			return c != null ? c.enabled : on;
		}
		set
		{
			on = value;
			Collider c = collider;
			if (c != null)
			{
				c.enabled = value;
			}
		}
	}
}

public class UIButton : UIButtonColor
{
	public Color disabledColor = Color.gray;
}

public class UIButtonOffset : MonoBehaviour
{
}
