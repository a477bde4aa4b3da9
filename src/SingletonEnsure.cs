/// <summary>
/// Calls SingletonMonoBehaviour.Ensure once, when this component wakes.
/// </summary>
public class SingletonEnsure : UnityEngine.MonoBehaviour
{
	private void Awake()
	{
		SingletonMonoBehaviour.Ensure();
	}
}
