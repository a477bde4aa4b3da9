/*
 * Manages windows and floating score labels through its singleton. Init pools inactive score
 * labels and keeps a single UIRoot alive across scene loads, destroying roots found on later calls
 * and binding windows to the kept root's WindowBehaviour children. Windows are addressed by object
 * name: ShowWindow toggles one at once, while RequestShowWindow stores a request that
 * OnLevelWasLoaded applies after the next scene load. ShowNextScoreLabel reuses the pooled labels
 * in turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NGUIManager : SingletonMonoBehaviour<NGUIManager>
{
	public WindowBehaviour[] windows;

	public ScoreLabel scoreLabelTemplate;

	private List<WindowBehaviour> activeWindows = new List<WindowBehaviour>();

	private List<ScoreLabel> scoreLabels = new List<ScoreLabel>();

	private string requestedWindow;

	private bool bRequestedShow;

	private UIRoot savedUIRoot;

	private int lastShowedScorelabel;

	public void Init()
	{
		if (this.scoreLabelTemplate)
		{
			// Each call adds ten more labels, so calling Init twice leaves twenty in the pool.
			for (int i = 0; i < 10; i++)
			{
				ScoreLabel scoreLabel = UnityEngine.Object.Instantiate(this.scoreLabelTemplate) as ScoreLabel;
				scoreLabel.transform.parent = base.transform;
				scoreLabel.gameObject.SetActive(false);
				this.scoreLabels.Add(scoreLabel);
			}
		}
		UIRoot[] roots = UnityEngine.Object.FindObjectsOfType(typeof(UIRoot)) as UIRoot[];
		if (roots != null && roots.Length > 0)
		{
			// The first root found is kept for the rest of the game; on later calls every other
			// root is destroyed, and windows are re-read from the kept one.
			if (this.savedUIRoot == null)
			{
				this.savedUIRoot = roots[0];
				this.windows = this.savedUIRoot.GetComponentsInChildren<WindowBehaviour>(true);
				UnityEngine.Object.DontDestroyOnLoad(this.savedUIRoot.transform.gameObject);
			}
			else
			{
				for (int j = 0; j < roots.Length; j++)
				{
					UIRoot uiRoot = roots[j];
					if (uiRoot == this.savedUIRoot)
					{
						UnityEngine.Object.DontDestroyOnLoad(uiRoot.transform.gameObject);
						this.windows = uiRoot.GetComponentsInChildren<WindowBehaviour>(true);
					}
					else
					{
						UnityEngine.Object.Destroy(uiRoot.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Labels are reused round-robin: with 10 labels the eleventh call wraps to index 0 and
	/// repositions the oldest one.
	/// </summary>
	public void ShowNextScoreLabel(Vector3 vPosition, string score)
	{
		if (this.lastShowedScorelabel >= this.scoreLabels.Count)
		{
			this.lastShowedScorelabel = 0;
		}
		if (this.scoreLabels[this.lastShowedScorelabel] != null)
		{
			this.scoreLabels[this.lastShowedScorelabel].gameObject.SetActive(true);
			this.scoreLabels[this.lastShowedScorelabel].Show(vPosition, score);
		}
		this.lastShowedScorelabel++;
	}

	public void CloseAllActiveWindows()
	{
		for (int i = 0; i < this.windows.Length; i++)
		{
			WindowBehaviour windowBehaviour = this.windows[i];
			windowBehaviour.Show(false);
		}
	}

	/// <summary>
	/// Finds the first window with a matching name and sets its active state, returning it. A null
	/// entry ends the search and yields null. Showing a window that is already active returns it
	/// untouched.
	/// </summary>
	public WindowBehaviour ShowWindow(string name, bool show = true)
	{
		for (int i = 0; i < this.windows.Length; i++)
		{
			WindowBehaviour windowBehaviour = this.windows[i];
			if (windowBehaviour == null)
			{
				break;
			}
			if (windowBehaviour.name.CompareTo(name) == 0)
			{
				if (show && windowBehaviour.gameObject.activeSelf)
				{
					return windowBehaviour;
				}
				NGUITools.SetActiveSelf(windowBehaviour.gameObject, show);
				return windowBehaviour;
			}
		}
		return null;
	}

	/// <summary>
	/// Only activeSelf is checked, so a window under an inactive parent still counts as active.
	/// </summary>
	public bool IsWindowActive(string name)
	{
		for (int i = 0; i < this.windows.Length; i++)
		{
			WindowBehaviour windowBehaviour = this.windows[i];
			if (windowBehaviour.name.CompareTo(name) == 0 && windowBehaviour.gameObject.activeSelf)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A pending request is applied once and then cleared to empty, which the check treats like
	/// null, so later loads do nothing.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		if (this.requestedWindow != null && this.requestedWindow.CompareTo(string.Empty) != 0)
		{
			this.ShowWindow(this.requestedWindow, this.bRequestedShow);
		}
		this.requestedWindow = string.Empty;
	}

	/// <summary>
	/// The request waits for the next scene load; a second call before then overwrites the first.
	/// </summary>
	public void RequestShowWindow(string name, bool show)
	{
		this.requestedWindow = name;
		this.bRequestedShow = show;
	}

	public void AddToActivePool(WindowBehaviour window)
	{
		if (this.activeWindows != null && window)
		{
			this.activeWindows.Add(window);
		}
	}

	/// <summary>
	/// Removes only the first occurrence; windows not in the pool are ignored.
	/// </summary>
	public void RemoveFromActivePool(WindowBehaviour window)
	{
		if (this.activeWindows == null)
		{
			return;
		}
		int index = this.activeWindows.IndexOf(window);
		if (index > -1 && index < this.activeWindows.Count && this.activeWindows[index] != null)
		{
			this.activeWindows.RemoveAt(index);
		}
	}

	public WindowBehaviour GetWindow(string name)
	{
		for (int i = 0; i < this.windows.Length; i++)
		{
			WindowBehaviour windowBehaviour = this.windows[i];
			if (windowBehaviour.name.CompareTo(name) == 0)
			{
				return windowBehaviour;
			}
		}
		return null;
	}
}
