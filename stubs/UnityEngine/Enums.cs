// Stand-in for Unity 4's enums that the game uses: KeyCode, SendMessageOptions, RuntimePlatform, NetworkReachability, Rigidbody settings.
using System;

namespace UnityEngine
{
	public enum KeyCode { Escape = 27, Space = 32 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum RuntimePlatform { Android = 11 }

	public enum NetworkReachability { NotReachable }

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationZ = 64,
		FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public enum RigidbodyInterpolation { Interpolate = 1 }

	public enum CollisionDetectionMode { Discrete }
}
