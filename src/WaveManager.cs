/*
 * Runs a sequence of enemy waves and decides when the session is won or lost. Start waits until
 * the session and its planet exist. It then registers with the session, totals enemy counts, sets
 * up the win/lose rules and the defend beam, and starts WarmUp, which lets LateUpdate run once the
 * game has started. Each LateUpdate waits either for a share of the previous wave's kills or for
 * elapsed time, counts down the next wave's delay, starts that wave and raises OnStartNextWave; in
 * infinite mode it loops back to an earlier wave at a higher AI level. The same pass sets the win
 * and lose flags reached on WinLoseConfig and ends the session when any configured one is met.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class WaveManager : MonoBehaviour {
    /// <summary>
    /// Placed on the first defended object and moved on when one dies, with its up axis along the
    /// planet's outward direction at that point.
    /// </summary>
    public Transform defendBeam;

    //Wait until xx of previous set kill to move on to next wave
    public bool startNextWaveByKillCount;

    //Win/Lost condition
    public WinLoseConfig winLoseConfig;
    public InfiniteMode infiniteMode;
    //current wave (looking from array index => count from 0)
    [HideInInspector]
    public int     currentWave      = 0;

    //List of wave sets
    public  List<Wave> waves;
    public SessionManager sessionManager = null;

    /// <summary>
    /// Time.time when Start ran or when waves were last reset; elapsed time in timer mode is
    /// measured from here.
    /// </summary>
    private float   timer           = 0.0f;     //record progress of time to next wave
    /// <summary>
    /// Used two ways: in timer mode it is compared with the elapsed time since timer, and once a
    /// wave is due it becomes a countdown reduced by frame time in LateUpdate.
    /// </summary>
    private float    timeToNextWave = 0.0f;

    /// <summary>
    /// Starts at -1 because Start adds one after summing, so the result is the plain sum; with no
    /// waves it ends at 0.
    /// </summary>
    private int enemyCount = -1;
    /// <summary>
    /// Counts every wave started, including repeats in infinite mode, unlike currentWave.
    /// </summary>
    public int TotalWaves{get;set;}
    /// <summary>
    /// True at first, so LateUpdate does nothing until WarmUp sees the game start; set again on
    /// win, lose or StopWaves.
    /// </summary>
    private bool stopped = true;

    /// <summary>
    /// Latch set when the next wave's condition is met; it stays set while the countdown runs and
    /// is cleared only when a wave slot is used.
    /// </summary>
    private bool startNextWave;
    /// <summary>
    /// Claimed by the first WaveManager whose Start gets past the wait; null before that.
    /// </summary>
    private static WaveManager instance = null;

    /// <summary>
    /// Handlers get currentWave after its increment, so the first wave arrives as 1.
    /// </summary>
    public delegate void StartNextWave(int index);
    public event StartNextWave OnStartNextWave;
	
    // Use this for initialization
    IEnumerator Start () {
        // The session link and the planet's GetDirectionFromCenter are both needed below, so this
        // polls at each frame end until they exist.
        while (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
        {
            yield return new WaitForEndOfFrame();
        }
        sessionManager = SessionManager.Instance;
        sessionManager.waveManager = this;
        if (waves.Count > 0)
        {
            // In both modes the first wave's startSpawningAt is its initial delay.
            timeToNextWave = waves[0].startSpawningAt;    
        }
        if (instance == null)
        {
            instance = this;
        }
        foreach (Wave w in waves)
        {
            enemyCount += w.GetWaveEnemyCount();
        }
        enemyCount++;
        timer = Time.time;
        // Init hooks its own death handlers on the defended objects before SwitchDefendBeam is
        // added in the loop below.
        winLoseConfig.Init(infiniteMode.enabled);
        HUD hud = (HUD)SingletonMonoBehaviour<NGUIManager>.singleton.GetWindow("HUD");
        if(hud)
        {
            OnStartNextWave += hud.ShowNextWaveAnimation;
        }
        for (int i = 0; i < winLoseConfig.objectToDefend.Count; i++)
        {
            if(i == 0)
            {
                defendBeam.position = winLoseConfig.objectToDefend[0].transform.position;
                // Turns the beam so its up axis matches the outward direction while keeping the
                // rest of its orientation relative to that turn.
                defendBeam.rotation = Quaternion.FromToRotation(defendBeam.up, sessionManager.CurrentPlanet.GetDirectionFromCenter(winLoseConfig.objectToDefend[0].transform.position)) * defendBeam.rotation;
            }
            winLoseConfig.objectToDefend[i].OnDieEvent += SwitchDefendBeam;
        }

        StartCoroutine(WarmUp());
	}

    /// <summary>
    /// Moves the beam to the entry after the dead object, to entry 0 if the object is no longer
    /// listed, and clamps to the last entry; with three objects, a death at index 1 moves it to 2,
    /// while a death at index 2 gives 3, clamped back to 2.
    /// </summary>
    void SwitchDefendBeam(DestroyableObject obj)
    {
        // Guards against indexing once every defended object has been removed.
        if (winLoseConfig.objectToDefend.Count == 0)
        {
            return;
        }
        int index = winLoseConfig.objectToDefend.IndexOf(obj);
        if (index > -1)
        {
            index++;
        }
        else
        {
            index = 0;
        }
        if (index > winLoseConfig.objectToDefend.Count - 1)
        {
            index = winLoseConfig.objectToDefend.Count - 1;
        }
        defendBeam.position = winLoseConfig.objectToDefend[index].transform.position;
        defendBeam.up = sessionManager.CurrentPlanet.GetDirectionFromCenter(winLoseConfig.objectToDefend[index].transform.position);
    }

    IEnumerator WarmUp()
    {
        while (SessionManager.Instance.CurrentSessionState != SessionManager.GameState.GameStarted)
        {
            yield return null;
        }
        stopped = false;
        yield break;
    }

    public int CurrentWave()
    {
        return currentWave;
    }

    public int WaveCount()
    {
        return waves.Count;
    }

    public int GetEnemysCount()
    {
        return enemyCount;
    }

    public static WaveManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Zeroes the delay, restarts timer, and for every wave raises aiLevel by one up to aiMaxLevel
    /// (a level above the max is set back to it) before resetting it, handling one wave per frame.
    /// </summary>
    IEnumerator ResetAllWaves()
    {
        timeToNextWave = 0.0f;
        timer = Time.time;
        for (int i = 0; i < waves.Count; i++)
        {
            if (waves[i].aiLevel < waves[i].aiMaxLevel)
            {
                waves[i].aiLevel = waves[i].aiLevel + 1;
            }
            else
            {
                waves[i].aiLevel = waves[i].aiMaxLevel;
            }
            waves[i].ResetWave();  
            yield return null;    
        }
        yield break;
    }

    /// <summary>
    /// Same as ResetAllWaves but starts at index, with a negative index treated as 0.
    /// </summary>
    IEnumerator ResetWavesFrom(int index)
    {
        timeToNextWave = 0.0f;
        timer = Time.time;
        for (int i = Mathf.Max(index, 0); i < waves.Count; i++)
        {
            if (waves[i].aiLevel < waves[i].aiMaxLevel)
            {
                waves[i].aiLevel = waves[i].aiLevel + 1;
            }
            else
            {
                waves[i].aiLevel = waves[i].aiMaxLevel;
            }
            waves[i].ResetWave();  
            yield return null;    
        }
        yield break;
    }
    
	// Update is called once per frame
    void LateUpdate ()
    {
        if(stopped) return;
        // Conditions are only checked while no wave is pending.
        if (!startNextWave)
        {
            if (startNextWaveByKillCount)
            {
                if (currentWave == 0)
                {
                    // The first wave needs no kills; it only waits out its startSpawningAt
                    // countdown from Start.
                    startNextWave = true;
                }
                else if (waves[currentWave - 1].CurrentKillCount >= waves[currentWave - 1].maxEnemys * (waves[currentWave - 1].startNextWaveKillPercent / 100.0f) && currentWave < waves.Count)
                {
                    // The previous wave's kills met its share, for example maxEnemys 20 and
                    // startNextWaveKillPercent 75 need 15 kills; the new wave's startSpawningAt
                    // then counts down as a delay.
                    startNextWave = true;
                    timeToNextWave = waves[currentWave].startSpawningAt;
                }
            }
            else if (timeToNextWave < Time.time - timer && currentWave < waves.Count)
            {
                // Due once the time since timer passes timeToNextWave, so here each
                // startSpawningAt is an offset from timer, not from the previous wave; with timer
                // 5 and startSpawningAt 30 the wave starts after Time.time 35, and zeroing the
                // delay starts it this frame.
                startNextWave = true;
                timeToNextWave = 0;
            }
            if(infiniteMode.enabled)
            {
                // currentWave is checked first, so currentWave - 1 is the last wave here; the loop
                // restarts once that wave's kills reach its share.
                if(currentWave >= waves.Count &&
                   waves[waves.Count - 1].CurrentKillCount >= waves[waves.Count - 1].maxEnemys * (waves[currentWave - 1].startNextWaveKillPercent / 100.0f))
                {
                    // A negative reset index means 0, matching the clamp in ResetWavesFrom.
                    currentWave = (infiniteMode.resetWavesToIndex < 0) ? 0:infiniteMode.resetWavesToIndex;
                    startNextWave = true;
                    StartCoroutine(ResetWavesFrom(infiniteMode.resetWavesToIndex));
                    // StartCoroutine runs ResetWavesFrom up to its first yield at once, which
                    // zeroes timeToNextWave; setting the delay after the call keeps it from being
                    // overwritten.
                    timeToNextWave = waves[currentWave].startSpawningAt;
                }               
            }
        }

        // A pending wave counts down by frame time and starts when the delay reaches zero.
        if (startNextWave && currentWave < waves.Count)
        {
            if (timeToNextWave <= 0.0f)
            {
                if (waves[currentWave] != null)
                {
                    waves[currentWave].StartWave();
                    currentWave++;
                    TotalWaves++;
                    if (OnStartNextWave != null) OnStartNextWave(currentWave);
                    if (currentWave < waves.Count && waves[currentWave] != null)
                    {
                        // Loads the next wave's delay; in timer mode it is compared with elapsed
                        // time rather than counted down.
                        timeToNextWave = waves[currentWave].startSpawningAt;
                    }   
                }
                else
                {
                    // A null slot is skipped without raising the event or counting TotalWaves.
                    currentWave++;
                }
                startNextWave          = false;             
            }
            else
            {
                timeToNextWave -= Time.deltaTime;
            }
        }

        // Killing all is checked only outside infinite mode and needs the last wave's full
        // maxEnemys kills.
        if (!infiniteMode.enabled && ((winLoseConfig.winStates & WinLoseConfig.WinLoseStates.WIN_BY_KILLING_ALL) == WinLoseConfig.WinLoseStates.WIN_BY_KILLING_ALL))
        {
            if (waves[waves.Count - 1].CurrentKillCount >= waves[waves.Count - 1].maxEnemys && 
                (winLoseConfig.currentWinStates & WinLoseConfig.WinLoseStates.WIN_BY_KILLING_ALL) != WinLoseConfig.WinLoseStates.WIN_BY_KILLING_ALL)
            {
                winLoseConfig.currentWinStates |= WinLoseConfig.WinLoseStates.WIN_BY_KILLING_ALL;
            }
        }

        if ((winLoseConfig.loseStates & WinLoseConfig.WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS) == WinLoseConfig.WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS)
        {
            // The list is emptied by OnDefendableDie as defended objects die.
            if (winLoseConfig.objectToDefend.Count <= 0 &&
                (winLoseConfig.currentLoseStates & WinLoseConfig.WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS) != WinLoseConfig.WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS)
            {
                winLoseConfig.currentLoseStates |= WinLoseConfig.WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS;
            }
        }

        if ((winLoseConfig.winStates & WinLoseConfig.WinLoseStates.WIN_BY_KILLING_TARGETS) == WinLoseConfig.WinLoseStates.WIN_BY_KILLING_TARGETS)
        {
            // The list is emptied by OnKillTargetDie.
            if (winLoseConfig.killingTargets.Count <= 0 &&
                (winLoseConfig.currentWinStates & WinLoseConfig.WinLoseStates.WIN_BY_KILLING_TARGETS) != WinLoseConfig.WinLoseStates.WIN_BY_KILLING_TARGETS)
            {
                winLoseConfig.currentWinStates |= WinLoseConfig.WinLoseStates.WIN_BY_KILLING_TARGETS;
            }
        }

        if ((winLoseConfig.winStates & WinLoseConfig.WinLoseStates.WIN_BY_TIMER) == WinLoseConfig.WinLoseStates.WIN_BY_TIMER)
        {
            // survivalTimerTick is shared by both timer rules.
            winLoseConfig.survivalTimerTick += Time.deltaTime;
            if (winLoseConfig.survivalTimerTick > winLoseConfig.survivalTimer &&
                (winLoseConfig.currentWinStates & WinLoseConfig.WinLoseStates.WIN_BY_TIMER) != WinLoseConfig.WinLoseStates.WIN_BY_TIMER)
            {
                winLoseConfig.currentWinStates |= WinLoseConfig.WinLoseStates.WIN_BY_TIMER;
            }
        }

        if ((winLoseConfig.loseStates & WinLoseConfig.WinLoseStates.LOSE_BY_TIMER) == WinLoseConfig.WinLoseStates.LOSE_BY_TIMER)
        {
            winLoseConfig.survivalTimerTick += Time.deltaTime;
            if (winLoseConfig.survivalTimerTick > winLoseConfig.survivalTimer &&
                (winLoseConfig.currentLoseStates & WinLoseConfig.WinLoseStates.LOSE_BY_TIMER) != WinLoseConfig.WinLoseStates.LOSE_BY_TIMER)
            {
                winLoseConfig.currentLoseStates |= WinLoseConfig.WinLoseStates.LOSE_BY_TIMER;
            }
        }

        // Wins when every reached flag is configured, so any single reached rule wins; winStates 6
        // (killing all and timer) with currentWinStates 4 gives 6 & 4 = 4, non-zero and equal.
        if ((winLoseConfig.winStates & winLoseConfig.currentWinStates) != 0)
        {
            if ((winLoseConfig.winStates & winLoseConfig.currentWinStates) == winLoseConfig.currentWinStates)
            {
                stopped = true;
                if (sessionManager)
                {
                    sessionManager.CurrentSessionState = SessionManager.GameState.GameEnd_Win;
                }
            }
        }

        // Checked after the win test, so if both match in one frame the state is left at
        // GameEnd_Lose.
        if ((winLoseConfig.loseStates & winLoseConfig.currentLoseStates) != 0)
        {
            if ((winLoseConfig.loseStates & winLoseConfig.currentLoseStates) == winLoseConfig.currentLoseStates)
            {
                stopped = true;
                if (sessionManager)
                {
                    sessionManager.CurrentSessionState = SessionManager.GameState.GameEnd_Lose;
                }
            }
        }
	}

    /// <summary>
    /// Stops every wave and halts LateUpdate until stopped is cleared again.
    /// </summary>
    public void StopWaves()
    {
        foreach (Wave w in waves)
        {
            w.StopWave();
        }
        stopped = true;
    }

    public float TimeToNextWave()
    {
        return timeToNextWave;
    }

    /// <summary>
    /// Time left in timer mode; with timeToNextWave 30, timer 5 and Time.time 20 this returns 15,
    /// and it goes negative once the wave is due.
    /// </summary>
    public float TimeDeltaToNextWave()
    {
        return timeToNextWave - (Time.time - timer);
    }

    [System.Serializable]
    public class WinLoseConfig
    {
        /// <summary>
        /// Chooses at most one timer rule for Init to add.
        /// </summary>
        public enum TimeBased
        {
            NONE = 0,
            WIN_BY_TIMER,
            LOSE_BY_TIMER
        }

        /// <summary>
        /// Bit flags; NONE takes bit value 1 rather than 0, so it can be combined with the others
        /// and has to be stripped explicitly.
        /// </summary>
        public enum WinLoseStates
        {
            NONE = 1,
            WIN_BY_KILLING_ALL = 2,
            WIN_BY_TIMER = 4,
            WIN_BY_KILLING_TARGETS = 8,
            LOSE_BY_LOSING_DEFENDABLE_OBJECTS = 16,
            LOSE_BY_TIMER = 32,
            LOSE_BY_LOSING_SHIELD = 64
        }

        public bool winByKillinTarget;
        public bool winByKillingAll = true;
        public bool loseByLosingShield;
        public bool loseByLosingDefendableObjects = true;
        public TimeBased timerCondition;
        public float survivalTimer;
        /// <summary>
        /// Configured rules; currentWinStates and currentLoseStates hold those reached so far.
        /// </summary>
        public WinLoseStates winStates;
        public WinLoseStates loseStates;
        [HideInInspector]
        public float survivalTimerTick;
        public WinLoseStates currentWinStates;
        public WinLoseStates currentLoseStates;
        public List<DestroyableObject> objectToDefend = new List<DestroyableObject>();            // For lose
        public List<GameObject> killingTargets = new List<GameObject>();            // For win

        Sound alarmSoundInstance;

        /// <summary>
        /// Builds winStates and loseStates from the bool and timer options and hooks death and hit
        /// events; in infinite mode the kill-all and kill-target rules are skipped. It also pools
        /// the alarm sound for PlayAlarm.
        /// </summary>
        public void Init(bool isInfinite = false)
        {
            if (!isInfinite)
            {
                if (winByKillingAll)
                {
                    AddWinState(WinLoseStates.WIN_BY_KILLING_ALL);
                }
                if (winByKillinTarget && killingTargets.Count > 0)
                {
                    AddWinState(WinLoseStates.WIN_BY_KILLING_TARGETS);
                    for (int i = 0; i < killingTargets.Count; i++)
                    {
                        DestroyableObject obj = killingTargets[i].GetComponent<DestroyableObject>();
                        obj.OnDieEvent += OnKillTargetDie;
                    }
                }
               
            }
            if (timerCondition == TimeBased.WIN_BY_TIMER)
            {
                AddWinState(WinLoseStates.WIN_BY_TIMER);
            }
            if (timerCondition == TimeBased.LOSE_BY_TIMER)
            {
               AddLoseState(WinLoseStates.LOSE_BY_TIMER);
            }
            if (loseByLosingDefendableObjects && objectToDefend.Count > 0)
            {
                AddLoseState(WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS);
                foreach (DestroyableObject obj in objectToDefend)
                {
                    if (obj == null) continue;
                    obj.OnDieEvent += OnDefendableDie;
                    obj.OnHitEvent += PlayAlarm;
                }             
            }
            if (loseByLosingShield)
            {
                AddLoseState(WinLoseStates.LOSE_BY_LOSING_SHIELD);
            }
            //If all else fails, lose when defendable objects are all gone
            if ((loseStates & WinLoseStates.NONE) == WinLoseStates.NONE)
            {
                // NONE survives only if it was already set and nothing was added, because each
                // AddLoseState strips it; adding the defendable rule here clears it too.
                AddLoseState(WinLoseStates.LOSE_BY_LOSING_DEFENDABLE_OBJECTS);
            }
            SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Alarm_Short");


        }

        /// <summary>
        /// The first hit takes a pooled instance and keeps it; later hits replay it only once it
        /// has stopped, so rapid hits do not stack alarms.
        /// </summary>
        void PlayAlarm(Transform _t, bool isImmortal)
        {
            if (alarmSoundInstance == null)
            {
                alarmSoundInstance = SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Alarm_Short", Vector3.zero);
            }
            else
            {
                if (!alarmSoundInstance.IsPlaying())
                {
                    alarmSoundInstance.Play();
                }
            }
        }

        /// <summary>
        /// ORs the flag into winStates, ignoring NONE as input and stripping any NONE bit already
        /// there.
        /// </summary>
        void AddWinState(WinLoseStates state)
        {
            if (state == WinLoseStates.NONE)
            {
                //Exclude NONE win/lose state because it can interfere with others
                return;
            }
            winStates |= state;
            if ((winStates & WinLoseStates.NONE) == WinLoseStates.NONE)
            {
                //Always remove the NONE state because it's not possible to acheive any after being added
                winStates &= ~WinLoseStates.NONE;
            }
        }

        /// <summary>
        /// Same rule as AddWinState, applied to loseStates.
        /// </summary>
        void AddLoseState(WinLoseStates state)
        {
            if (state == WinLoseStates.NONE)
            {
                //Exclude NONE win/lose state because it can interfere with others
                return;
            }
            loseStates |= state;
            if ((loseStates & WinLoseStates.NONE) == WinLoseStates.NONE)
            {
                //Always remove the NONE state because it's not possible to acheive any after being added
                loseStates &= ~WinLoseStates.NONE;
            }
        }

        //Remove target from list
        void OnKillTargetDie(DestroyableObject obj)
        {
            // The list holds GameObjects, so the match is by GameObject, and removal only happens
            // when it has a DestroyableObject; an empty list meets WIN_BY_KILLING_TARGETS in
            // LateUpdate.
            int index = killingTargets.IndexOf(obj.gameObject);
            if (index > -1)
            {
                DestroyableObject target = killingTargets[index].GetComponent<DestroyableObject>();
                if (target != null)
                {
                    target.OnDieEvent -= OnDefendableDie;
                    killingTargets.RemoveAt(index);
                }
            }
        }

        //Remove defendable from list
        void OnDefendableDie(DestroyableObject obj)
        {
            // Unhooks and removes the dead object; an empty list meets
            // LOSE_BY_LOSING_DEFENDABLE_OBJECTS in LateUpdate.
            int index = objectToDefend.IndexOf(obj);
            if (index > -1)
            {
                objectToDefend[index].OnDieEvent -= OnDefendableDie;
                objectToDefend.RemoveAt(index);
            }
        }
    }

    [System.Serializable]
    public class InfiniteMode
    {
        public bool enabled;
        public int totalWaves;
        /// <summary>
        /// Wave index LateUpdate jumps back to after the last wave; a negative value is treated as
        /// 0.
        /// </summary>
        public int resetWavesToIndex;
        public int aiMaxLevel;
    }

}
