/*
 * Destroys its own object once the attached ParticleSystem stops playing. It polls every 5 seconds
 * after a 3-second delay and skips checks while the object is inactive.
 */
using System;
using UnityEngine;

public class DestroyParticleAfterPlay : MonoBehaviour
{
	private ParticleSystem m_particleSystem;

	private void Awake()
	{
		this.m_particleSystem = base.GetComponent<ParticleSystem>();
		base.InvokeRepeating("ShoudDestroy", 3f, 5f);
	}

	private void ShoudDestroy()
	{
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		if (!this.m_particleSystem.isPlaying)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
