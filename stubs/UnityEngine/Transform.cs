// Stand-in for UnityEngine.Transform (Unity 4).
namespace UnityEngine
{
	public class Transform : Component
	{
	}
}
