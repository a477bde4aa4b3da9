// Stands in for NGUI's UIRoot, UIToggle, UIScrollView and UIDragObject: components that keep the state
// the game sets and reads.
using UnityEngine;

// Marks the root of the interface.
public class UIRoot : MonoBehaviour
{
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum;
}

public class UIDragObject : MonoBehaviour
{
}
