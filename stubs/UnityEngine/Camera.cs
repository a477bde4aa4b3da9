// Stand-in for UnityEngine.Camera (Unity 4): the projection between world and a 960 x 640 screen.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		// Host-facing: NGUI's interface camera is orthographic (half the screen height = orthographicSize world units).
		public bool orthographic;
		public float orthographicSize = 1f;
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;

		// The first enabled camera on an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in EngineHost.cameras)
					if (!c.destroyed && c.enabledValue && c.go.tag == "MainCamera" && c.go.Live)
						return c;
				return null;
			}
		}

		// Half the view's height at distance z.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		static float Aspect { get { return (float)Screen.width / Screen.height; } }

		// x, y in pixels from the bottom left; z the distance along the camera's forward.
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Transform t = transform;
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * h * Aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
			return t.position + t.rotation * local;
		}
	}
}
