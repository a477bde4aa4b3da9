/*
 * Pause window for a level. Showing it sets Time.timeScale to 0. Its buttons resume the HUD, load
 * the Menu scene and open the hangar, or reload the current scene behind a loading screen. Resume
 * and restart set timeScale back to 1.
 */
using UnityEngine;
using System.Collections;

public class HUDPause : WindowBehaviour 
{
	public GameObject restartLevel_btn;
	public GameObject backToMenuButton;
    public GameObject resumeGameButton;

	public override void OnShow ()
	{
		Time.timeScale = 0.0f;
	}
	
	void Start()
	{
		if(restartLevel_btn!=null)
		{
			UIEventListener.Get(restartLevel_btn).onClick += RestartLevel;
		}

		UIBehaviour backToMenu = FindElement("MainMenu_btn");
		UIBehaviour resumeGame = FindElement("Resume_btn");
		
		if(backToMenu != null)
		{
			backToMenu.OnClickEvent += ToMainMenu;
		}
		if(resumeGame != null)
		{
			resumeGame.OnClickEvent += ResumeGame;
		}
	}
	void ToMainMenu(UIBehaviour element)
	{
		NGUIManager.singleton.CloseAllActiveWindows();
		// With a Pro license the scene loads asynchronously; otherwise LoadLevel loads it
		// synchronously.
		if(Application.HasProLicense())
		{
			Application.LoadLevelAsync("Menu");
		}
		else
		{
			Application.LoadLevel("Menu");
		}
		NGUIManager.singleton.ShowWindow("HangarMenu");
	}
	public void ResumeGame(UIBehaviour element)
	{
		// Hides the pause window, shows the HUD again and restores normal time.
		Show(false);
		NGUIManager.singleton.ShowWindow("HUD");
		Time.timeScale = 1.0f;
	}
	void RestartLevel(GameObject go)
	{
		StartCoroutine(StartLevelRestart());
		// timeScale is restored right after the coroutine starts. WaitForSeconds runs on scaled
		// time and would never finish at a scale of 0.
		Time.timeScale = 1.0f;
	}

	IEnumerator StartLevelRestart()
	{
		var loaderWindow = NGUIManager.singleton.ShowWindow("LoadingScreen") as LoadingScreen;
		
		if(loaderWindow)
		{
			loaderWindow.LevelLoaded(false);
			var animTween = loaderWindow.GetComponent<TweenPosition>();
			animTween.Play (true);
		}

		// Gives the loading screen tween a second to play before the reload.
		yield return new WaitForSeconds(1);
		
		if(Application.HasProLicense())
		{
			AsyncOperation asyncOP = Application.LoadLevelAsync(Application.loadedLevel);
			// Yields each frame until the asynchronous reload has finished, before telling the
			// loader the level is loaded.
			while(asyncOP.isDone == false)
			{
				yield return null;
			}
		}
		else
		{
			Application.LoadLevel(Application.loadedLevel);
		}
		loaderWindow.LevelLoaded();

		Show(false);
	}
}
