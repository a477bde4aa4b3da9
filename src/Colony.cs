/*
 * Waits frame by frame until the session exists, then registers the colony with it. It gives the
 * colony a shield equal to its health. When health or shield goes negative, the colony removes
 * itself from the session's colony list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//20130723 v2

[RequireComponent(typeof(Stats))]
public class Colony : DestroyableObject{

	protected Stats m_Stats;
	
	// Use this for initialization
	IEnumerator Start ()
	{
		while ( SessionManager.Instance == null ) {
			yield return new WaitForEndOfFrame ();
		}
		SessionManager.Instance.CheckColonyEvent += PingColony;
		SessionManager.Instance.AddColony(this);
	
		m_Stats = GetComponent<Stats>();
		m_Stats.shield = m_Stats.health;
		m_Stats.Init();
	}

	/// <summary>
	/// Zero does not count as destroyed; only values below zero trigger removal and unsubscribing.
	/// </summary>
	protected void PingColony(ref List<Colony> colonyList)
	{
		if (m_Stats != null) {
			if (m_Stats.health<0 || m_Stats.shield <0) {
				int iCurrentPos = colonyList.IndexOf(this);
				colonyList.RemoveAt(iCurrentPos);
				SessionManager.Instance.CheckColonyEvent -= PingColony;
			}
		}
	}

	public float GetHealth()
	{
		if (m_Stats != null) {
			return m_Stats.shield;
		}
		return 0.0f;
	}
}
