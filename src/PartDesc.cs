/*
 * An empty component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class PartDesc : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
