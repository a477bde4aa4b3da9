/*
 * Marks its object to survive scene loads as soon as it wakes.
 */
using System;
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	private void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}
}
