/*
 * Pre-creates inactive particle players for each prefab and hands them out in turn by prefab name,
 * through a static Instance set in Awake. particlePrefabs and bufferSize are parallel lists, so
 * bufferSize[i] copies of prefab i are made. GetParticle returns a pooled object without
 * activating or reserving it, so a caller asking more often than the pool size can get one that is
 * still in use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParticlePool : MonoBehaviour
{
	public static ParticlePool Instance;

	private Transform _cachedTransform;

	public List<ParticlePlayer> particlePrefabs = new List<ParticlePlayer>();

	public List<int> bufferSize = new List<int>();

	private Dictionary<string, BetterList<ParticlePlayer>> particlePool = new Dictionary<string, BetterList<ParticlePlayer>>();

	private Dictionary<string, int> currentTakenIndex = new Dictionary<string, int>();

	private void Awake()
	{
		ParticlePool.Instance = this;
		this._cachedTransform = base.transform;
		for (int i = 0; i < this.particlePrefabs.Count; i++)
		{
			ParticlePlayer prefab = this.particlePrefabs[i];
			// bufferSize needs at least as many entries as particlePrefabs. A size of zero creates
			// no pool for that prefab, so GetParticle returns null for it.
			for (int j = 0; j < this.bufferSize[i]; j++)
			{
				ParticlePlayer particle = this.CreateParticle(prefab);
				if (this.particlePool.ContainsKey(prefab.name))
				{
					this.particlePool[prefab.name].Add(particle);
				}
				else
				{
					BetterList<ParticlePlayer> list = new BetterList<ParticlePlayer>();
					list.Add(particle);
					this.particlePool.Add(prefab.name, list);
					this.currentTakenIndex.Add(prefab.name, 0);
				}
			}
		}
	}

	private ParticlePlayer CreateParticle(ParticlePlayer prefab)
	{
		ParticlePlayer particle = UnityEngine.Object.Instantiate(prefab) as ParticlePlayer;
		particle.name = prefab.name;
		particle.CachedGameObject.SetActive(false);
		particle.CachedTransform.parent = this._cachedTransform;
		return particle;
	}

	public ParticlePlayer GetParticle(string name)
	{
		if (this.particlePool.ContainsKey(name))
		{
			// The index advances before the read, so a new pool of 3 returns index 1, then 2, then
			// 0.
			this.currentTakenIndex[name]++;
			if (this.currentTakenIndex[name] > this.particlePool[name].size - 1)
			{
				this.currentTakenIndex[name] = 0;
			}
			return this.particlePool[name][this.currentTakenIndex[name]];
		}
		return null;
	}

	/// <summary>
	/// Adds one object per call to an existing pool until it reaches maxCount, or creates a
	/// one-object pool keyed by prefab.name. The existing-pool branch adds under prefab.name, so
	/// name and prefab.name are expected to match.
	/// </summary>
	public void AddParticlePlayer(string name, ParticlePlayer prefab, int maxCount)
	{
		if (this.particlePool.ContainsKey(name))
		{
			if (this.particlePool[name].size < maxCount)
			{
				ParticlePlayer particle = this.CreateParticle(prefab);
				this.particlePool[prefab.name].Add(particle);
			}
		}
		else if (prefab != null)
		{
			ParticlePlayer particle = this.CreateParticle(prefab);
			BetterList<ParticlePlayer> list = new BetterList<ParticlePlayer>();
			list.Add(particle);
			this.particlePool.Add(prefab.name, list);
			this.currentTakenIndex.Add(prefab.name, 0);
		}
	}
}
