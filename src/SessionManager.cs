/*
 * Runs one game session as a scene-wide singleton. Awake registers the instance, applies the
 * starting state and purchased bonuses, and Start stamps the session start time. Each frame,
 * Update moves from warm-up to play after a countdown, watches the player's lives to choose a win
 * or a loss, shows the matching end screen through a coroutine, and decays the hit-score combo.
 * Score enters through AddHitScore and AddScore, which feed the multiplier, life-box and
 * multiplier-box accumulators that the CanGive checks test through Rules and then reset. After
 * play, CheckStars grades each mission star against the recorded flags, shield ratios, elapsed
 * time and score.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SessionManager : MonoBehaviour
{
    /// <summary>
    /// Handlers receive the colony list by reference, so a subscriber may replace the list itself
    /// and not only change its contents.
    /// </summary>
    public delegate void OnCheckColonysHealth(ref List<Colony> colonyList);
    
    public event OnCheckColonysHealth CheckColonyEvent;

    /// <summary>
    /// Each value is a distinct power of two, but the code compares states one at a time with ==,
    /// never as combined flags.
    /// </summary>
    public enum GameState
    {
        PreWarmUp = 1,
        WarmUp = 1 << 6,
        GameEnd_Win = 1 << 1,
        GameEnd_Lose = 1 << 2,
        GameStarted = 1 << 3,
        GameSessionEnded = 1 << 4,
        Game_MainMenu = 1 << 5
    }

    public Planet currentSessionPlanet;
    public WaveManager waveManager;
    public Transform playerSpawnPosition;
    public int levelIndex;
    public GameObject victoryElements;
    public ulong currentSessionBucks;
    public Ship decoyShip;

    public float preWarmupTime = 3f;
    public GameState startingState = GameState.PreWarmUp;

    public List<DestroyableObject> playerDefences = new List<DestroyableObject>();
    /// <summary>
    /// Awake and the rest of the code write this through CurrentSessionState, so the time scale
    /// follows every state change.
    /// </summary>
    GameState currentGameState = GameState.PreWarmUp;

    List<Colony> colonyList = new List<Colony>();
    List<AI> enemyList = new List<AI>();
    List<AI> removeEnemyList = new List<AI>();

    private SessionManager()
    {
    }

    public bool IsStarted
    {
        get { return isStarted; }
    }

    public float SessionTime
    {
        get { 
            return Time.time - timeSessionStarted;
        }
    }

    public GameState SessionEndState
    {
        get { return gameEndState; }
    }

    /// <summary>
    /// Combo accumulator: AddHitScore fills it, Update drains it, and it raises or lowers
    /// hitScoreMultiplier, which ranges from 1 to maxHitScoreMultiplier.
    /// </summary>
    float hitScoreDelta = 0f;
    float hitScoreMax = 5000f;
    int hitScoreMultiplier = 1;
    float maxHitScoreMultiplier = 5;

    float startSessionTime = 3f;

    /// <summary>
    /// AddScore applies this multiplier to every score. ResetSessionMultiplier sets it back to
    /// minMultiplier, which is 2 once the double-multiplier purchase is owned.
    /// </summary>
    ulong currentScoreMultiplier = 1;
    float scoreMultiplierDelta = 0f;
    ulong nextMultiplierAt = 10000;
    public int nextMultiplayerThreshold = 10000;
    float lastMultiplierDeltaAdd = 0f;
    float multiplierVelocity;

    public int giveLifeBoxThreshold = 1000000;

    GameState gameEndState = GameState.WarmUp;
    bool isStarted = false;

    public bool didPlayerUsedSpecial;
    bool didPlayerUsedTower;
    float timeSessionStarted;
    float preWarmupTimer;
    ulong lifeBoxDelta;
    ulong healthBoxDelta;
    ulong currentSessionScore;
    ulong canGiveMultiplayer;

    public void DidUseDefendable(bool used)
    {
        didPlayerUsedTower = used;
    }

    public bool DidPlayerUsedDefeces
    {
        get { return didPlayerUsedTower; }
    }

    private static SessionManager m_Instance = null;

    public static SessionManager Instance
    {
        get { return m_Instance; }
    }

    List<DestroyableObject> buildableWeaponList = new List<DestroyableObject>();

    int minMultiplier = 1;

    int moneyFactor = 1;

    private ulong lastMultiplierBoxMultiplier = 1;

    public string ThumbnailPath
    {
        get { return everyplayThumbnailPath; }
    }
    public int GetCurrentKillCount()
    {
        return currentKillCount;
    }

    /// <summary>
    /// PreWarmUp freezes game time by setting timeScale to 0. Any other state sets it back to 1,
    /// replacing whatever scale was in effect, including a slow-motion scale.
    /// </summary>
    public GameState CurrentSessionState
    {
        get { return currentGameState; }
        set
        {
            currentGameState = value;
            if (currentGameState == GameState.PreWarmUp)
            {
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
            }
        }
    }

    /// <summary>
    /// Unsubscribes so the ship no longer calls back into this manager after it is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        if (PlayerShip)
        {
            PlayerShip.OnShipExplosion -= CheckPlayerExplosion;
        }
    }

    private PlayerShip m_PlayerShip;

    private Camera m_MainCamera;

    private SphereCollider m_CurrentPlanetShield;

    private Planet m_CurrentPlanet;

    public Planet CurrentPlanet
    {
        get { return m_CurrentPlanet; }
        set
        {
            m_CurrentPlanet = value;
        }
    }

    public PlayerShip PlayerShip
    {
        get { return m_PlayerShip; }
        // The value must be non-null because the setter subscribes to its explosion event. Each
        // assignment adds another subscription, so a ship assigned twice reports its explosion
        // twice.
        set
        {
            m_PlayerShip = value;
            m_PlayerShip.OnShipExplosion += CheckPlayerExplosion;
        }
    }

    public Camera MainCamera
    {
        get { return m_MainCamera; }
        set
        {
            m_MainCamera = value;
        }
    }

    public SphereCollider CurrentPlanetShield
    {
        get { return m_CurrentPlanetShield; }
        set { m_CurrentPlanetShield = value; }
    }

    int currentEnemyCount = 0;
    int currentKillCount = 0;

    bool isSlowMoStarted = false;

    public List<DestroyableObject> PlayerDefencesOnScene()
    {
        return playerDefences;
    }

    /// <summary>
    /// Accepts only objects whose stats mark them as player-owned and whose exact runtime type is
    /// not PlayerShip. An object already in the list is ignored.
    /// </summary>
    public void AddPlayerDefence(DestroyableObject obj)
    {
        if (obj.GetStats().isPlayer && obj.GetType() != typeof(PlayerShip))
        {
            if (!playerDefences.Contains(obj))
            {
                playerDefences.Add(obj);
            }
        }
    }

    public void AddMaxEnemys(int enemysToAdd)
    {
    }

    /// <summary>
    /// Hides the enemy's GameObject instead of destroying it and counts the kill in
    /// killedEnemyCount. currentEnemyCount stays the same.
    /// </summary>
    public void DecreaseCurrentEnemys(AI ai)
    {
        ai.CachedGameObject.SetActive(false);
        killedEnemyCount++;
    }

    public int GetCurrentEnemyCount()
    {
        return currentEnemyCount;
    }

    public void AddCurrentKillCount()
    {
        ++currentKillCount;
    }

    /// <summary>
    /// Example: with hitScoreMultiplier 2, a 100-point hit adds 200 to the combo and passes 200 to
    /// AddScore, which applies the score multiplier on top. When the combo exceeds 5000 times the
    /// current level (10000 at level 2), it restarts at 0 and the level rises, stopping at 5.
    /// </summary>
    public void AddHitScore(ulong score)
    {
        hitScoreDelta += (score * (ulong)hitScoreMultiplier);

        if (hitScoreDelta > (hitScoreMax * hitScoreMultiplier))
        {
            hitScoreDelta = 0f;
            if (hitScoreMultiplier < maxHitScoreMultiplier)
            {
                hitScoreMultiplier++;
            }
        }

        AddScore(score * (ulong)hitScoreMultiplier);
    }

    public void AddBucks(ulong bucks)
    {
        // moneyFactor becomes 2 with the double-money purchase, so adding 50 then credits 100.
        currentSessionBucks += (bucks) * (ulong)moneyFactor;
    }

    public void ResetCurrentSessionBucks()
    {
        currentSessionBucks = 0;
    }

    /// <summary>
    /// Rules decides from the multiplied score gathered since the last box and the multiplier at
    /// that box. On success the accumulator clears and the current multiplier becomes the new
    /// baseline, so a true result should always be acted on.
    /// </summary>
    public bool CanGiveMultiplayer()
    {
        bool _ok = Rules.Instance.CanGiveMultiplier(multiplayerBoxDelta, lastMultiplierBoxMultiplier);
        if (_ok)
        {
            multiplayerBoxDelta = 0;
            this.lastMultiplierBoxMultiplier = currentScoreMultiplier;
        }
        return _ok;
    }

    /// <summary>
    /// Same pattern as the multiplier box: a true result has already cleared the life-box
    /// accumulator.
    /// </summary>
    public bool CanGiveLife()
    {
        bool _ok = Rules.Instance.CanGiveLifeBox(lifeBoxDelta);
        if (_ok)
        {
            lifeBoxDelta = 0;
        }
        return _ok;
    }

    /// <summary>
    /// The decision rests only on the player's current and maximum shield, so PlayerShip must be
    /// set before this is called.
    /// </summary>
    public bool GiveHealthBox()
    {
        bool _ok = Rules.Instance.CanGiveHealthBox(PlayerShip.GetStats().shield, PlayerShip.GetStats().GetMaxShieldValue());
            
        if (_ok)
        {
            healthBoxDelta = 0;
        }

        return _ok;
    }

    public void ResetCanGiveLife()
    {
        lifeBoxDelta = 0;
    }

    /// <summary>
    /// Every accumulator grows by the same multiplied amount. With a multiplierDelta of 5000 and a
    /// multiplier of 2, a score of 300 adds 600 to each.
    /// </summary>
    public void AddScore(ulong score)
    {
        currentSessionScore += score * currentScoreMultiplier;
        scoreMultiplierDelta += (score * currentScoreMultiplier);
        multiplayerBoxDelta += score * currentScoreMultiplier;
        lifeBoxDelta += score * currentScoreMultiplier;
        
        // The threshold grows with the multiplier, so each level needs more score. Once it is
        // crossed, the progress restarts at 0 and any excess is dropped; the multiplier rises only
        // while it is below Rules.maxMultiplier.
        if (scoreMultiplierDelta > (ulong)(Rules.Instance.multiplierDelta * (long)currentScoreMultiplier))
        {
            scoreMultiplierDelta = 0f;
            if (currentScoreMultiplier < (ulong)Rules.Instance.maxMultiplier)
            {
                currentScoreMultiplier++;
            }
        }
    }

    public void AddScoreNoMultipliers(ulong score)
    {
        currentSessionScore += score;
    }

    /// <summary>
    /// Uses the same threshold that AddScore compares against, so a UI can show progress as
    /// GetMultiplayerScoreDelta over this value.
    /// </summary>
    public float GetScoreToNextMultiplayer()
    {
        return (ulong)(Rules.Instance.multiplierDelta * (long)currentScoreMultiplier);
    }

    public float GetMultiplayerScoreDelta()
    {
        return scoreMultiplierDelta;
    }

    public ulong GetCurrentScore()
    {
        return currentSessionScore;
    }

    public ulong GetCurrentBucks()
    {
        return currentSessionBucks;
    }

    public ulong GetScoreMultiplier()
    {
        return currentScoreMultiplier;
    }

    /// <summary>
    /// This manual raise is capped at 10 on its own, apart from Rules.maxMultiplier, and it clears
    /// progress toward the next automatic raise.
    /// </summary>
    public void AddMultiplier()
    {
        if (currentScoreMultiplier < 10)
        {
            scoreMultiplierDelta = 0;
            ++currentScoreMultiplier;
            CalculateNextMultiplayerAt();
        }
    }

    /// <summary>
    /// Returns to minMultiplier rather than a fixed 1, and also clears the hit combo.
    /// </summary>
    public void ResetSessionMultiplier()
    {
        scoreMultiplierDelta = 0;
        currentScoreMultiplier = (ulong)minMultiplier;
        hitScoreDelta = 0;
        hitScoreMultiplier = 1;
    }

    /// <summary>
    /// Callers must not remove more than the current score: the subtraction is unsigned and, under
    /// C#'s default unchecked arithmetic, would wrap to a huge value.
    /// </summary>
    public void RemoveScore(ulong score)
    {
        currentSessionScore -= score;
    }

    public void AddColony(Colony colony)
    {
        colonyList.Add(colony);
    }

    /// <summary>
    /// An index past the end returns null, but a negative index reaches the list indexer and
    /// throws.
    /// </summary>
    public Colony GetColony(int index)
    {
        if (index < colonyList.Count)
        {
            return colonyList[index];
        }
        else
        {
            return null;
        }
    }

    public List<AI> GetCurrentEnemyList()
    {
        return enemyList;
    }

    /// <summary>
    /// Eases the time scale toward 0.5 over 2 seconds. The flag blocks a second start, and the
    /// coroutine gets the flag's value so it can notice when it has been superseded.
    /// </summary>
    public void AppySlowMotion()
    {
        if (isSlowMoStarted == false)
        {
            isSlowMoStarted = true;

            this.StartCoroutine(DoSlowMo(2f, .5f, isSlowMoStarted));
        }
    }

    /// <summary>
    /// Eases back to 1 over 1 second. Flipping the flag makes any running slow-motion coroutine
    /// exit on its next frame.
    /// </summary>
    public void CancelSlowMo()
    {
        if (isSlowMoStarted)
        {
            isSlowMoStarted = false;

            this.StartCoroutine(DoSlowMo(1f, 1f, isSlowMoStarted));
        }
    }

    int totalEnemyCount = 0;
    int killedEnemyCount = 0;

    private string everyplayThumbnailPath;

    private TimedObjectRemover timedObjectRemover;

    /// <summary>
    /// The instance is registered first so other objects' Awake or Start calls can reach it. The
    /// state goes through the property so the time scale applies, and the default PreWarmUp freezes
    /// time. Purchases set minMultiplier before ResetSessionMultiplier applies it.
    /// </summary>
    private void Awake()
    {
        m_Instance = this;
        CurrentSessionState = startingState;

        if (currentSessionPlanet)
        {
            currentSessionPlanet.Init();
            m_CurrentPlanet = currentSessionPlanet;
        }

        SoundManager.singleton.PoolSound("Victory");
        SoundManager.singleton.PoolSound("Fail");

        if (StoreManager.instance != null)
        {
            if (StoreManager.instance.IsProductPurchased(StoreManager.SKU(GoogleFu.INAPPS.rowIds.DOUBLE_MULTIPLIER)))
            {
                minMultiplier = 2;
                this.lastMultiplierBoxMultiplier = 2;
            }

            if (StoreManager.instance.IsProductPurchased(StoreManager.SKU(GoogleFu.INAPPS.rowIds.DOUBLE_MONEY)))
            {
                moneyFactor = 2;
            }
        }

        ResetSessionMultiplier();
    }

    void Start()
    {
        timeSessionStarted = Time.time;

        if (victoryElements == null)
            victoryElements = GameObject.Find("VictoryElements");

        if (victoryElements != null)
            victoryElements.gameObject.SetActive(false);

        nextMultiplierAt = (ulong)nextMultiplayerThreshold;

        lifeBoxDelta = 0;
        isStarted = true;
    }

    void ThumbnailReadyAtFilePath(string path)
    {
        everyplayThumbnailPath = path;
    }

    float sessionTime = 0;
    bool sessionTimerStarted = false;
    float startSessionTimer = 0;
    ulong multiplayerBoxDelta;

    // Update is called once per frame
    void Update()
    {
        // Nothing runs without a wave manager, after the session has ended, or while pre-warm-up
        // keeps time frozen.
        if (waveManager == null || CurrentSessionState == GameState.GameSessionEnded || CurrentSessionState == GameState.PreWarmUp)
            return;

        // The first WarmUp frame arms a countdown of startSessionTime (3 s) and returns. Later
        // frames subtract deltaTime, and the state becomes GameStarted when the countdown reaches
        // zero, after about 180 frames at 60 fps.
        if (CurrentSessionState == GameState.WarmUp && sessionTimerStarted == false)
        {
            startSessionTimer = startSessionTime;
            sessionTimerStarted = true;
            return;
        }
        else
        {
            if (startSessionTimer > 0 )
            {
                startSessionTimer -= Time.deltaTime;

                if (startSessionTimer <= 0)
                {
                    CurrentSessionState = GameState.GameStarted;
                }
            }
        }


        // Adds up scaled frame time only while the timer flag is set. This is separate from the
        // SessionTime property, which measures from Start.
        if (sessionTimerStarted)
        {
            sessionTime += Time.deltaTime;
        }

        // Lives at -1 or below mean the player is out. In finite mode that is a loss, and in
        // infinite mode it counts as a win.
        if (m_PlayerShip && m_PlayerShip.GetStats().CurrentLifes <= -1)
        {
            waveManager.StopWaves();
            if (waveManager.infiniteMode.enabled == false)
            {
                CurrentSessionState = GameState.GameEnd_Lose;
            }
            else
            {
                CurrentSessionState = GameState.GameEnd_Win;
            }

            sessionTimerStarted = false;
        }

        // gameEndState is recorded before the state moves to GameSessionEnded, which makes Update
        // return early from the next frame on.
        if (CurrentSessionState == GameState.GameEnd_Lose)
        {
            gameEndState = CurrentSessionState;
            SoundManager.singleton.StopMusic();
            NGUIManager.singleton.ShowWindow("HUD", false);
            StartCoroutine(ShowMissionEndScreen(false));
            CurrentSessionState = GameState.GameSessionEnded;            
        }

        // The finite-mode win needs at least one life left and keeps the HUD visible, which
        // ShowMissionEndScreen hides after its delay. The infinite-mode branch handles the win
        // assigned when lives ran out.
        if (CurrentSessionState == GameState.GameEnd_Win && m_PlayerShip.GetStats().CurrentLifes > 0 && waveManager.infiniteMode.enabled == false)
        {
            gameEndState = CurrentSessionState;

            // Play victory animation
            if(victoryElements && waveManager.infiniteMode.enabled == false)
                victoryElements.SetActive(true);            

            SoundManager.singleton.StopMusic();

            StartCoroutine(ShowMissionEndScreen(true));

            CurrentSessionState = GameState.GameSessionEnded;
        }
        else if (waveManager.infiniteMode.enabled && CurrentSessionState == GameState.GameEnd_Win && m_PlayerShip.GetStats().CurrentLifes <= -1)
        {
            gameEndState = CurrentSessionState;

            // Play victory animation
            if (victoryElements && waveManager.infiniteMode.enabled == false)
                victoryElements.SetActive(true);

            SoundManager.singleton.StopMusic();

            NGUIManager.singleton.ShowWindow("HUD", false);
            StartCoroutine(ShowMissionEndScreen(true));

            CurrentSessionState = GameState.GameSessionEnded;
        }

        // The combo drains 150 per second times the score multiplier, so 300 per second at
        // multiplier 2. Near zero it drops one level and restarts at 0.
        if (hitScoreDelta > 0)
        {
            hitScoreDelta -= Time.deltaTime * currentScoreMultiplier * 150;
            if (hitScoreDelta <= .1f)
            {
                if (hitScoreMultiplier > 1)
                {
                    hitScoreMultiplier--;
                    hitScoreDelta = 0;
                }
            }
        }
    }

    bool isPlayerDied = false;

    /// <summary>
    /// WaitForSeconds counts scaled time, so the 10-second victory delay and the 3-second failure
    /// delay stretch while time runs slow.
    /// </summary>
    IEnumerator ShowMissionEndScreen(bool victory)
    {
        if (victory)
        {
            SoundManager.singleton.PlayPool("Victory", Vector3.zero);

            yield return new WaitForSeconds(10);

            NGUIManager.singleton.ShowWindow("HUD", false);
            NGUIManager.singleton.ShowWindow("MissionEndScreen", true);

        }
        else
        {
            SoundManager.singleton.PlayPool("Fail", Vector3.zero);

            yield return new WaitForSeconds(3);

            NGUIManager.singleton.ShowWindow("MissionFailScreen", true);
        }
    }

    /// <summary>
    /// Results are written into each star's isPassed field, and IsStarPassed's return value is
    /// ignored. The mission is then marked passed whatever the stars gave.
    /// </summary>
    public void CheckStars()
    {

        foreach (ProgressManager.MissionStar star in ProgressManager.singleton.selectedMission.stars)
        {
            IsStarPassed(star);
        }

        ProgressManager.singleton.UpdateSelectedMissionPassedStatus(true);
    }


    bool isCheckingStars;

    /// <summary>
    /// Each case only sets isPassed on success and never clears it. Ratio stars need the shield
    /// percentage to strictly exceed starPassValue: a shield of 80 out of 100 gives 80, which
    /// passes a value of 75. The shield and colony cases need CurrentPlanet to be set.
    /// </summary>
    bool IsStarPassed(ProgressManager.MissionStar star)
    {
        switch (star.starType)
        {
            case ProgressManager.StarType.PASS_LEVEL:

                if (gameEndState == GameState.GameEnd_Win)
                {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.NO_DAMAGE_TO_SHIELD:

                Stats generatorStats = CurrentPlanet.shieldGenerator.GetStats();
                if (generatorStats != null)
                {
                    if (generatorStats.shield / generatorStats.GetMaxShieldValue() * 100 > Convert.ToSingle(star.starPassValue))
                    {
                        star.isPassed = true;
                        return true;
                    }
                }

                break;
            case ProgressManager.StarType.DONT_DIE:
                if (isPlayerDied == false)
                {
                    star.isPassed = true;
                    return true;
                }

                break;
            case ProgressManager.StarType.DONT_USE_SPECIALS:
                if (!didPlayerUsedSpecial)
                {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.NO_DAMAGE_TO_COLONY:
                DestroyableObject colony = CurrentPlanet.colony;

                if (colony != null)
                {
                    float _colonyPasVal = Convert.ToSingle(star.starPassValue);
                    if (colony.GetStats().shield / colony.GetStats().GetMaxShieldValue() * 100 > _colonyPasVal)
                    {
                        star.isPassed = true;
                        return true;
                    }
                }
                break;
            case ProgressManager.StarType.NO_TOWERS:
                if (!didPlayerUsedTower)
                {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.PASS_LEVEL_X_TIME:

                float sessionTime = Time.time - timeSessionStarted;
                float timeToPass = Convert.ToSingle(star.starPassValue);
                if (sessionTime < timeToPass)
                {
                    star.isPassed = true;
                    return true;
                }
                break;
            case ProgressManager.StarType.SCORE_AT_LEAST:

                float myscore = Convert.ToSingle(star.starPassValue);
                if (currentSessionScore > myscore)
                {
                    star.isPassed = true;
                    return true;
                }
                break;

        }
        return false;
    }

    /// <summary>
    /// Multipliers reset only while the session is live, but the death flag used by the DONT_DIE
    /// star is always set.
    /// </summary>
    void CheckPlayerExplosion()
    {
        if (CurrentSessionState != GameState.GameSessionEnded)
        {
            ResetSessionMultiplier();
            CalculateNextMultiplayerAt();
        }

        isPlayerDied = true;
    }

    public bool DidPlayerDied
    {
        get { return isPlayerDied; }
    }

    void ResetSessionMultiplayerDelta()
    {
    }

    void ResetLifeDelta()
    {
    }

    /// <summary>
    /// Example: a threshold of 10000 at multiplier 3 gives 30000.
    /// </summary>
    void CalculateNextMultiplayerAt()
    {
        nextMultiplierAt = (ulong)nextMultiplayerThreshold * currentScoreMultiplier;
    }

    /// <summary>
    /// t goes from 0 to 1 over `time` seconds of Time.time, which is scaled, so the ease takes
    /// longer in real time as the scale drops. Each frame lerps from the current scale, which gives
    /// an eased approach, and the loop exits early once the flag no longer matches slowmoState.
    /// </summary>
    IEnumerator DoSlowMo(float time, float timeScale, bool slowmoState)
    {
        float timer = Time.time;

        float t = 0f;

        while (t < 1f)
        {
            if (slowmoState != isSlowMoStarted)
            {
                break;
            }

            t = (Time.time - timer) / time;

            Time.timeScale = Mathf.Lerp(Time.timeScale, timeScale, t);

            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Subscribing lets a weapon remove itself from the list when it dies.
    /// </summary>
    public void AddBuildable(BuildableWeapon buildableWeapon)
    {
        buildableWeapon.OnDieEvent += RemoveBuildable;
        buildableWeaponList.Add(buildableWeapon);
    }

    /// <summary>
    /// Defence targets are added without a death subscription, so RemoveBuildable is not triggered
    /// for them. Null is ignored.
    /// </summary>
    public void AddDefenceTarget(DestroyableObject obj)
    {
        if (obj != null)
        {
            buildableWeaponList.Add(obj);
        }
    }
            
    /// <summary>
    /// Unsubscribes before removing, and handles only the first matching entry.
    /// </summary>
    void RemoveBuildable(DestroyableObject obj)
    {
        int buildIndex = buildableWeaponList.IndexOf(obj);
        if(buildIndex > -1)
        {
            buildableWeaponList[buildIndex].OnDieEvent -= RemoveBuildable;
            buildableWeaponList.RemoveAt(buildIndex);
        }
    }

    public List<DestroyableObject> BuildablesList
    {
        get { return buildableWeaponList; }
    }

    public void SaveSessionProgress()
    {
    }

    /// <summary>
    /// Clears the score gathered toward the next multiplier box without checking Rules.
    /// </summary>
    public void ResetMultiplayerboxDelta()
    {
        multiplayerBoxDelta = 0;
    }
}
