// Small builders that every scene setup uses.
using UnityEngine;

namespace Host.Scenes
{
	/// <summary>
	/// Holds the small object builders that the scene setups share.
	/// </summary>
	public static class Ui
	{
		public static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			// With no parent, the object stays at the scene's root.
			if (parent != null)
			{
				// Setting the parent keeps the world position, so the local position is reset next
				// to put the child on its parent's origin.
				go.transform.parent = parent;
				go.transform.localPosition = Vector3.zero;
			}
			return go;
		}

		public static T Add<T>(Transform parent, string name) where T : Component
		{
			return Child(parent, name).AddComponent<T>();
		}

		public static UILabel Label(Transform parent, string name, string text = "")
		{
			UILabel label = Add<UILabel>(parent, name);
			label.text = text;
			return label;
		}

		public static UISprite Sprite(Transform parent, string name, string sprite = "")
		{
			UISprite s = Add<UISprite>(parent, name);
			s.spriteName = sprite;
			return s;
		}

		public static UIButton Button(Transform parent, string name, string caption = null)
		{
			GameObject go = Child(parent, name);
			// NGUI finds clicks by hitting colliders, so the button gets a box collider.
			go.AddComponent<BoxCollider>();
			UIButton button = go.AddComponent<UIButton>();
			// A null caption adds no label, while an empty one adds an empty label.
			if (caption != null)
			{
				Label(go.transform, "Label", caption);
			}
			return button;
		}

		public static T Window<T>(Transform uiRoot, string name, bool active = false) where T : Component
		{
			GameObject go = Child(uiRoot, name);
			T window = go.AddComponent<T>();
			// The component is added while the object is still active, so its Awake has already
			// run when the window is hidden unless active is true.
			go.SetActive(active);
			return window;
		}
	}
}
