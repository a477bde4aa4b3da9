/*
 * Bootstraps the game from a first scene. Awake sets the localization language and, outside the
 * editor, initializes billing; Start keeps this object across loads, instantiates the rules and
 * initializes the UI manager. On the first Update it keeps the UI root, creates the player and
 * progress manager, and loads their saves or, in the editor when asked, clears them. It then loads
 * scene 1, and OnLevelWasLoaded destroys this object once that scene arrives.
 */
using System;
using UnityEngine;

public class InitializeGame : MonoBehaviour
{
	public bool restartProgressOnStart;

	public bool restartAchievementsOnStart;

	public GameObject player;

	public GameObject progressManger;

	public Rules rules;

	private bool bStartGame;

	private AsyncOperation loadOperation;

	private bool gameIsStarted;

	public int targetFramerate = 30;

	private void Awake()
	{
		Localization.language = "Chinese";
		if (!Application.isEditor)
		{
			MySDKCaller.Billing.Instance.InitializeApp();
		}
	}

	private void Start()
	{
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		UnityEngine.Object.Instantiate(this.rules);
		Debug.Log(Application.persistentDataPath);
		SingletonMonoBehaviour<NGUIManager>.singleton.Init();
		if (this.restartAchievementsOnStart)
		{
			GameCenter.Instance.ResetAchievements();
		}
		GA_Queue.ForceSubmit();
	}

	private void Update()
	{
		if (this.gameIsStarted)
		{
			return;
		}
		UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
		UnityEngine.Object.DontDestroyOnLoad(uiRoot.gameObject);
		SingletonMonoBehaviour<NGUIManager>.singleton.Init();
		GameObject playerObject = UnityEngine.Object.Instantiate(this.player) as GameObject;
		// Coroutines on the new player are stopped here and again below; its Start coroutine is
		// restarted only after its save data has been loaded or cleared.
		playerObject.GetComponent<PlayerShip>().StopAllCoroutines();
		GameObject progressManagerObject = UnityEngine.Object.Instantiate(this.progressManger) as GameObject;
		ProgressManager progressManager = progressManagerObject.GetComponent<ProgressManager>();
		progressManager.InitMissionConfigs();
		progressManager.InitMissionDatabase(false);
		// Saves are cleared only in the editor with restartProgressOnStart set; builds always
		// load.
		if (Application.isEditor && this.restartProgressOnStart)
		{
			progressManager.ClearSaves();
		}
		else
		{
			progressManager.Load();
		}
		PlayerShip playerShip = UnityEngine.Object.FindObjectOfType<PlayerShip>();
		if (playerShip != null)
		{
			playerShip.StopAllCoroutines();
			if (Application.isEditor && this.restartProgressOnStart)
			{
				playerShip.ClearSaves();
			}
			else
			{
				playerShip.Load();
			}
			playerShip.StartCoroutine("Start");
		}
		Application.LoadLevel(1);
		// The flag limits setup to one run while Update keeps firing until the new scene has
		// loaded.
		this.gameIsStarted = true;
	}

	private void OnLevelWasLoaded(int i)
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
