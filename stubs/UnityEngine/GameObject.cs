// Stand-in for UnityEngine.GameObject (Unity 4).
namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		public Transform transform { get; internal set; }
		public GameObject(string name) { this.name = name; }
	}
}
