/*
 * Drives the in-game heads-up display. Start, which OnShow reruns while isStarted is false, loads
 * localized strings and waits for the UI camera and the player ship. It then moves the session
 * from PreWarmUp to WarmUp with the intro animations, wires the pause button and caches each
 * medal's icon and numeric target. Once the ship is known, Update refreshes the medal fills
 * through CheckStarPassValue, along with score, bucks, lives, multiplier, wave meter and label,
 * and the respawn timer. OnDisable clears isStarted and hides the transient widgets, so the next
 * show runs setup again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class HUD : WindowBehaviour 
{
	public GameObject respawnTimer;
	public UISprite respawnFill;
	public UILabel scoreLabel;
	public UILabel bucksLabel;
	public UILabel lifesLabel;
	public MultiplierElement multiplierLabel;

	public UILabel survivalTimerLabel;

	public MissionBeginText missionBeginText;
	public UIPanel missionNumberAnimation;

	public UISprite multiplierSlider;

	public UISlider waveMeter;
	public UILabel waveLabel;

	public GameObject waveStartingInfo;

	public UIGrid lifesGrid;
	public GameObject pause_btn;

	public UISprite pickupAnimationSprite;
	public UISprite firstObjectiveIcon;
	public UISprite secondObjectiveIcon;
	public UISprite thirdObjectiveIcon;
	public UISprite firstObjectiveIconBG;
	public UISprite secondObjectiveIconBG;
	public UISprite thirdObjectiveIconBG;
    
	private UISprite pickupAnimationInstance;
    
	private List<GameObject> lifes = new List<GameObject>();

	/// <summary>
	/// Fetched from the player ship on the first Update that gets past the early return.
	/// </summary>
	private Stats playerStats;
    private PlayerShip playerShip;

    public bool enableKeysInEditor = true;

    /// <summary>
    /// Set by Start before it waits for the ship and cleared in OnDisable. OnShow and Start both
    /// check it, so setup runs once per enable.
    /// </summary>
    private bool isStarted;

	private GameObject specialPickupObject;
	/// <summary>
	/// The last integer multiplier seen. Update compares against it so the label tween plays only
	/// when the multiplier changes.
	/// </summary>
	private int currentMultiplier = 1;

	/// <summary>
	/// Numeric targets for the three medals. Start sets them from starPassValue only for the four
	/// measured star types; any other type leaves its target at 0.
	/// </summary>
	private float firstObjective;
	private float secondObjective;
	private float thirdObjective;

	/// <summary>
	/// Localized strings loaded in Start. wavesIncoming uses # as the placeholder for the wave
	/// number.
	/// </summary>
	private string wavesString;
	private string wavesIncoming;
	private string finalWaveIncoming;
	private string waveString;
	private string timeLeftString;

    IEnumerator Start()
    {
        // Setup is skipped when an earlier run already set isStarted, but the medal block after
        // this if still runs either way.
        if (isStarted == false)
        {
            finalWaveIncoming = Localization.Get("ID_FINAL_WAVE_INCOMING");
            wavesIncoming = Localization.Get("ID_WAVE_INCOMING");
            waveString = Localization.Get("ID_WAVE");
            wavesString = Localization.Get("ID_WAVES");
            timeLeftString = Localization.Get("ID_TIME_LEFT");

            // Waits for NGUI to report a current camera before turning on multi-touch.
            while (UICamera.current == null)
            {
                yield return null;
            }

            UICamera.current.allowMultiTouch = true;

            // The int cast drops any fraction, for example 2.5 becomes 2. Update uses the same
            // cast, so the two comparisons agree.
            if (SessionManager.Instance != null)
                currentMultiplier = (int)SessionManager.Instance.GetScoreMultiplier();

            if (waveStartingInfo)
            {
                waveStartingInfo.SetActive(false);
            }
            // Set before the ship wait, so an OnShow during that wait does not start a second copy
            // of this coroutine.
            isStarted = true;

            // Waits in end-of-frame steps until no level is loading and the session has a player
            // ship.
            while (Application.isLoadingLevel || SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null)
            {
                yield return new WaitForEndOfFrame();
            }

            playerShip = SessionManager.Instance.PlayerShip;

            if (playerShip != null)
            {
                // Zeroes the ship's move direction when the HUD starts.
                playerShip.SetMoveDir(Vector3.zero);
            }

            if (SessionManager.Instance.CurrentSessionState != SessionManager.GameState.Game_MainMenu)
            {
                // Only the PreWarmUp case moves the session to WarmUp and plays the intro from the
                // beginning. In any other state, a hidden intro is resumed with ContinuePlay
                // instead.
                bool isPreWarmUp = SessionManager.Instance.CurrentSessionState == SessionManager.GameState.PreWarmUp;
                if (isPreWarmUp)
                {
                    SessionManager.Instance.CurrentSessionState = SessionManager.GameState.WarmUp;
                    if (missionBeginText)
                    {
                        missionBeginText.gameObject.SetActive(true);
                        missionBeginText.PlayAnimation();
                    }
                }
                else if (missionBeginText && missionBeginText.gameObject.activeSelf == false)
                {
                    missionBeginText.gameObject.SetActive(true);
                    missionBeginText.ContinuePlay();
                }

                if (pause_btn != null)
                {
                    // Paired with the unsubscribe in OnDestroy.
                    UIEventListener.Get(pause_btn).onClick += ShowPauseMenu;
                }

                if (respawnTimer)
                {
                    respawnTimer.gameObject.SetActive(false);
                }

                // The state read before the change to WarmUp above decides whether the mission
                // number animation is shown.
                if (missionNumberAnimation && isPreWarmUp && missionNumberAnimation.gameObject.activeSelf == false)
                {
                    missionNumberAnimation.gameObject.SetActive(true);
                }
            }
        }
        // Runs whenever the session did not start in the main menu, including reruns where setup
        // was skipped. The icon lines index stars 0 to 2 of the selected mission.
        if (SessionManager.Instance != null && SessionManager.Instance.startingState != SessionManager.GameState.Game_MainMenu)
        {
            ProgressManager.MissionConfig.Mission selectedMission = ProgressManager.singleton.selectedMission;

            if (firstObjectiveIcon != null && firstObjectiveIconBG)
            {
                firstObjectiveIcon.spriteName = GetStarIcon(selectedMission.stars[0].starType);
                // The background takes the same sprite as the icon. Update changes only the icon's
                // fillAmount, so the background stays whole.
                firstObjectiveIconBG.spriteName = firstObjectiveIcon.spriteName;
            }
            if (secondObjectiveIcon != null && secondObjectiveIconBG)
            {
                secondObjectiveIcon.spriteName = GetStarIcon(selectedMission.stars[1].starType);
                secondObjectiveIconBG.spriteName = secondObjectiveIcon.spriteName;
            }
            if (thirdObjectiveIcon != null && thirdObjectiveIconBG)
            {
                thirdObjectiveIcon.spriteName = GetStarIcon(selectedMission.stars[2].starType);
                thirdObjectiveIconBG.spriteName = thirdObjectiveIcon.spriteName;
            }

            for (int i = 0; i < selectedMission.stars.Length; i++)
            {
                // Only these four types get a numeric target. DONT_DIE and NO_TOWERS are checked
                // as session flags in CheckStarPassValue and need none.
                if (selectedMission.stars[i].starType == ProgressManager.StarType.NO_DAMAGE_TO_COLONY ||
                    selectedMission.stars[i].starType == ProgressManager.StarType.NO_DAMAGE_TO_SHIELD ||
                    selectedMission.stars[i].starType == ProgressManager.StarType.PASS_LEVEL_X_TIME ||
                    selectedMission.stars[i].starType == ProgressManager.StarType.SCORE_AT_LEAST)
                {
                    if (i == 0)
                    {
                        // Convert.ToSingle throws if the stored pass value cannot be converted to
                        // a number.
                        firstObjective = Convert.ToSingle(selectedMission.stars[0].starPassValue);
                    }
                    else if (i == 1)
                    {
                        secondObjective = Convert.ToSingle(selectedMission.stars[1].starPassValue);
                    }
                    else if (i == 2)
                    {
                        thirdObjective = Convert.ToSingle(selectedMission.stars[2].starPassValue);
                    }
                }
            }
        }
    }

	// Get star icon sprite name.
	string GetStarIcon(ProgressManager.StarType starType)
	{
		return "Icon_Medal_" + starType.ToString();
	}
	
	/// <summary>
	/// Sets one medal sprite's fillAmount to the progress for its star type. Flag-based stars are
	/// emptied once broken, while measured stars get a ratio built from objective.
	/// </summary>
	void CheckStarPassValue(UISprite ObjectiveMedal, ProgressManager.StarType starType, float objective)
	{
		if(starType == ProgressManager.StarType.DONT_DIE)
		{
			// Nothing in this branch raises the fill again, so once DidPlayerDied is true the
			// medal stays empty.
			if(SessionManager.Instance.DidPlayerDied == true)
			{
				DisableObjective(ObjectiveMedal);
			}
		}
		else if(starType == ProgressManager.StarType.NO_TOWERS && SessionManager.Instance.DidPlayerUsedDefeces == true)
		{
			DisableObjective(ObjectiveMedal);
		}
		else if(starType == ProgressManager.StarType.SCORE_AT_LEAST)
		{
			// Example: a score of 750 against a target of 1000 gives 0.75. Scores past the target
			// give a ratio above 1.
			ObjectiveMedal.fillAmount = (float)SessionManager.Instance.GetCurrentScore() / objective;
		}
		else if(starType == ProgressManager.StarType.NO_DAMAGE_TO_COLONY)
		{
			DestroyableObject colony = SessionManager.Instance.CurrentPlanet.colony;
			if(colony != null)
			{
				// The target is a percentage of the max shield. Example: max 200, target 50 gives a
				// threshold of 100, and shield 150 gives (150-100)/100 = 0.5. At or below the
				// threshold the fill is 0 or less.
				ObjectiveMedal.fillAmount = (colony.GetStats().shield - colony.GetStats().GetMaxShieldValue() * (objective / 100f)) / (colony.GetStats().GetMaxShieldValue() * (objective / 100f));
			}
		}
		else if(starType == ProgressManager.StarType.NO_DAMAGE_TO_SHIELD)
		{
			DestroyableObject shieldGenerator = SessionManager.Instance.CurrentPlanet.shieldGenerator;
			if(shieldGenerator != null)
			{
				// Same percentage-threshold formula as the colony branch, applied to the shield
				// generator's shield.
				ObjectiveMedal.fillAmount = (shieldGenerator.GetStats().shield - shieldGenerator.GetStats().GetMaxShieldValue() * (objective / 100f)) / (shieldGenerator.GetStats().GetMaxShieldValue() * (objective / 100f));
			}
		}
		else if(starType == ProgressManager.StarType.PASS_LEVEL_X_TIME)
		{
			// Example: a target of 120 s with 30 s elapsed gives (120-30)/120 = 0.75. The fill
			// reaches 0 at the target time and goes below 0 after it.
			ObjectiveMedal.fillAmount = ((objective - SessionManager.Instance.SessionTime) / objective);
		}
	}
	void DisableObjective(UISprite objective)
	{
		objective.fillAmount = 0;
	}

	/// <summary>
	/// Shows the incoming-wave banner with a text chosen by mode and index, then replays its
	/// animation.
	/// </summary>
	public void ShowNextWaveAnimation(int index)
	{
		if(waveStartingInfo)
		{
			if(waveStartingInfo.activeSelf == false)
			{
				waveStartingInfo.SetActive(true);
			}
			
			if(WaveManager.Instance.infiniteMode.enabled == false)
			{
				// Example with 5 waves: index 4 replaces # with 4, while index 5 or more shows the
				// final-wave string.
				if(index < WaveManager.Instance.waves.Count)
				{
					UILabel label = waveStartingInfo.GetComponent<UILabel>();
					if(label)
					{
						label.text = wavesIncoming.Replace("#", index.ToString());
					}
				}
				else
				{
					UILabel label = waveStartingInfo.GetComponent<UILabel>();
					if(label)
					{
						label.text = finalWaveIncoming;
					}
				}
			}
			else
			{
				UILabel label = waveStartingInfo.GetComponent<UILabel>();
				label.text = wavesString + " " + WaveManager.Instance.TotalWaves;
			}
			// Rewinding before Play restarts the banner, even when it is still playing from a
			// previous call.
			waveStartingInfo.animation.Rewind();
			waveStartingInfo.animation.Play();
		}
	}
	
	public override void OnShow ()
	{
		// Reruns the setup coroutine when the HUD is shown again after OnDisable cleared
		// isStarted.
		if(isStarted == false)
			StartCoroutine( Start ());
	}

	void ShowPauseMenu(GameObject go)
	{
		// Ignored in the main menu state. Otherwise it opens HUDPause and hides this HUD, which
		// HUDPause.ResumeGame shows again.
		if(SessionManager.Instance.CurrentSessionState != SessionManager.GameState.Game_MainMenu)
		{
			NGUIManager.singleton.ShowWindow("HUDPause");
			Show(false);
		}
	}

	void OnDestroy()
	{
		if(pause_btn != null)
		{
			// Removes the handler added in Start so the button stops calling into a destroyed HUD.
			UIEventListener.Get(pause_btn).onClick -= ShowPauseMenu;
		}
	}

	void OnDisable()
	{
		// Clearing isStarted lets the next OnShow run Start again. Hiding these widgets lets Start
		// reactivate and replay them.
		isStarted = false;
		if(respawnTimer)
		{
			respawnTimer.gameObject.SetActive(false);
		}
		if(missionBeginText)
		{
			missionBeginText.gameObject.SetActive(false);
		}
		if(missionNumberAnimation)
		{
			missionNumberAnimation.gameObject.SetActive(false);
		}
	}

	void Update () 
	{
        // Nothing updates until Start has cached the ship, and nothing updates in the main menu
        // state.
        if (SessionManager.Instance == null || playerShip == null
            || SessionManager.Instance.CurrentSessionState == SessionManager.GameState.Game_MainMenu )
        {
            return;
        }

        // Each medal slot is shown and updated while its star is not yet earned, and an earned
        // star hides both icon and background. All six objective sprites must be assigned, because
        // they are used here without null checks.
        if (!ProgressManager.singleton.selectedMission.stars[0].isAlreadyEarned)
        {
            if (!firstObjectiveIcon.cachedGameObject.activeSelf)
            {
                firstObjectiveIcon.cachedGameObject.SetActive(true);
                firstObjectiveIconBG.cachedGameObject.SetActive(true);
            }
            CheckStarPassValue(firstObjectiveIcon, ProgressManager.singleton.selectedMission.stars[0].starType, firstObjective);
        }
        else
        {
            firstObjectiveIcon.cachedGameObject.SetActive(false);
            firstObjectiveIconBG.cachedGameObject.SetActive(false);
        }

        if (!ProgressManager.singleton.selectedMission.stars[1].isAlreadyEarned)
        {
            if (!secondObjectiveIcon.cachedGameObject.activeSelf)
            {
                secondObjectiveIcon.cachedGameObject.SetActive(true);
                secondObjectiveIconBG.cachedGameObject.SetActive(true);
            }
            CheckStarPassValue(secondObjectiveIcon, ProgressManager.singleton.selectedMission.stars[1].starType, secondObjective);
        }
        else
        {
            secondObjectiveIcon.cachedGameObject.SetActive(false);
            secondObjectiveIconBG.cachedGameObject.SetActive(false);
        }

        if (!ProgressManager.singleton.selectedMission.stars[2].isAlreadyEarned)
        {
            if (!thirdObjectiveIcon.cachedGameObject.activeSelf)
            {
                thirdObjectiveIcon.cachedGameObject.SetActive(true);
                thirdObjectiveIconBG.cachedGameObject.SetActive(true);
            }
            CheckStarPassValue(thirdObjectiveIcon, ProgressManager.singleton.selectedMission.stars[2].starType, thirdObjective);
        }
        else
        {
            thirdObjectiveIcon.cachedGameObject.SetActive(false);
            thirdObjectiveIconBG.cachedGameObject.SetActive(false);
        }

		if(playerStats == null)
		{
			playerStats = playerShip.GetComponent<Stats>();
		}

        // Plays the multiplier tween only when the integer multiplier changes, not every frame.
        if(currentMultiplier != (int)SessionManager.Instance.GetScoreMultiplier())
        {
        	currentMultiplier = (int)SessionManager.Instance.GetScoreMultiplier();
        	multiplierLabel.StartTween();
        }

		if(lifesLabel)
		{
			lifesLabel.text = "X " + playerShip.GetStats().CurrentLifes.ToString();
		}

     	if(WaveManager.Instance != null)
		{
			if(waveMeter)
			{
				int waveIndex = WaveManager.Instance.CurrentWave();
				// CurrentWave is used as 1-based: wave n reads waves[n-1], and 0 leaves the meter
				// as it is. Example: 6 kills out of 12 gives 0.5, and the Lerp with deltaTime*2
				// eases the meter toward it instead of jumping.
				if (waveIndex > 0)
				{
					float killRatio = Convert.ToSingle(WaveManager.Instance.waves[waveIndex - 1].CurrentKillCount) / Convert.ToSingle(WaveManager.Instance.waves[waveIndex - 1].maxEnemys);
					waveMeter.value = Mathf.Lerp(waveMeter.value, killRatio, Time.deltaTime * 2);
				}
			}
			if(waveLabel)
			{
				// A timer-based win condition takes precedence over the wave count, even in
				// infinite mode.
				if(WaveManager.Instance.winLoseConfig.timerCondition == WaveManager.WinLoseConfig.TimeBased.WIN_BY_TIMER)
				{
					float timeLeft = Mathf.Max(0, WaveManager.Instance.winLoseConfig.survivalTimer - WaveManager.Instance.winLoseConfig.survivalTimerTick);
					
					// Example: 125 s left shows "02:05". timeLeft is clamped at 0 so the timer never
					// shows a negative value.
					waveLabel.text = timeLeftString + Mathf.Floor(timeLeft / 60).ToString("00")  + ":" + Mathf.RoundToInt(timeLeft % 60).ToString("00");
				}
				else if(WaveManager.Instance.infiniteMode.enabled == false)
				{
					waveLabel.text = waveString + " " + WaveManager.Instance.CurrentWave() + "/" + WaveManager.Instance.waves.Count;
				}
				else
				{
					waveLabel.text = wavesString + " " + WaveManager.Instance.TotalWaves;
				}
			}
		}
		
		if(scoreLabel != null)
		{
			scoreLabel.text = SessionManager.Instance.GetCurrentScore().ToString();
		}

		if(bucksLabel != null)
		{
			bucksLabel.text = SessionManager.Instance.GetCurrentBucks().ToString();
		}

		if(multiplierLabel != null)
		{
            multiplierLabel.label.text = SessionManager.Instance.GetScoreMultiplier().ToString();
			// Shows the fraction of the score needed for the next multiplier that has already been
			// gained.
			multiplierLabel.progressSlider.fillAmount = SessionManager.Instance.GetMultiplayerScoreDelta() / SessionManager.Instance.GetScoreToNextMultiplayer();
		}
		if(respawnTimer)
		{
			// The timer is shown while the ship is dead and hidden once it is alive. While shown,
			// its fill follows RegenerateValue.
			if(!playerShip.IsAlive() && respawnTimer.gameObject.activeSelf == false)
			{
				respawnTimer.gameObject.SetActive(true);
			}
			else if(playerShip.IsAlive() && respawnTimer.gameObject.activeSelf == true)
			{
				respawnTimer.gameObject.SetActive(false);
			}
			if(respawnTimer.gameObject.activeSelf)
			{
				respawnFill.fillAmount = playerShip.RegenerateValue();
			}
		}
	}
}
