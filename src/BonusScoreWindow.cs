/*
 * Fills the end-of-level bonus panel when it is enabled, then slides the panel in and back out
 * with a TweenPosition. OnEnable writes title, multiplier and total labels for the player's
 * remaining lives and for each defended object's remaining shield. StartAnimation plays the tween
 * forward. ChangeDirection, while the tween runs forward, starts a coroutine that waits showTime
 * seconds or until a click sets cancel, then toggles the tween back. The cancel flag is shared by
 * the click handler, the wait loop and IsCanceled, and is reset on enable and on every
 * StartAnimation.
 */
using UnityEngine;
using System.Collections;

public class BonusScoreWindow : MonoBehaviour {

    [System.Serializable]
    public class BonusObject
    {
        public GameObject bonusObject;
        public UILabel titleLabel;
        public UILabel valueLabel;
        public UILabel totalValueLabel;
    }

    public BonusObject lifeBonus;
    public BonusObject[] defenceBonus;

    public BonusObject firstDefenceObject;
    public BonusObject secondDefenceObject;

    SessionManager sessionManager;

    TweenPosition tweenComp;

    /// <summary>
    /// Set by a click or when the wait ends; IsCanceled exposes it so callers can tell the panel
    /// has been dismissed or has timed out.
    /// </summary>
    bool cancel = false;
    float showTimer = 0f;

    /// <summary>
    /// Seconds the panel stays shown before WaitAndToggle reverses the tween.
    /// </summary>
    float showTime = 3f;

    void Awake()
    {
        // Awake runs before OnEnable, so tweenComp is already assigned when OnEnable disables it.
        tweenComp = GetComponent<TweenPosition>();
    }

    public void ChangeDirection()
    {
        // Only a forward-playing tween starts the wait, so calling this while the tween runs in
        // reverse does nothing.
        if(tweenComp.direction == AnimationOrTween.Direction.Forward)
            StartCoroutine(WaitAndToggle());
    }

    IEnumerator WaitAndToggle()
    {
        // Adds frame time until showTime is reached; at 60 fps with showTime 3 this is about 180
        // frames, unless a click sets cancel sooner.
        while (!cancel && showTimer < showTime)
        {
            showTimer += Time.deltaTime;
            yield return null;
        }

        // Marks the panel as done whether it timed out or was clicked, so IsCanceled reports true
        // after the toggle.
        cancel = true;

        tweenComp.Toggle();
    }

    public void StartAnimation()
    {
        if (tweenComp != null)
        {
            // Resetting both values lets the panel replay; a leftover cancel of true would end the
            // next wait immediately.
            showTimer = 0f;
            cancel = false;
            tweenComp.enabled = true;
            tweenComp.PlayForward();
        }
    }

    public bool IsCanceled()
    {
        return cancel;
    }

    void OnClick()
    {
        cancel = true;
    }

    void OnEnable()
    {
        // Keeps the tween idle until StartAnimation enables it.
        tweenComp.enabled = false;

        showTimer = 0f;
        cancel = false;

        sessionManager = SessionManager.Instance;

        lifeBonus.titleLabel.text = Localization.Get("ID_AMOUNT_LIVES_LEFT");
        // Negative life counts are clamped to 0, so the bonus never goes below zero; e.g.
        // lifeBonusScore 500 with 3 lives shows "500 X 3" and a total of 1500.
        lifeBonus.valueLabel.text = Rules.Instance.lifeBonusScore.ToString()+" X "+Mathf.Max(0,sessionManager.PlayerShip.GetStats().CurrentLifes).ToString();
        lifeBonus.totalValueLabel.text = (Mathf.Max(0, sessionManager.PlayerShip.GetStats().CurrentLifes) * Rules.Instance.lifeBonusScore).ToString();

        for (int i = 0; i < defenceBonus.Length; i++)
        {
            // Hides every defence row first; only rows whose index matches a defended object are
            // shown again, so defenceBonus needs at least as many entries as objectToDefend.
            defenceBonus[i].bonusObject.SetActive(false);
        }

        if (WaveManager.Instance.winLoseConfig.objectToDefend.Count > 0)
        {
            var defendableObjs = WaveManager.Instance.winLoseConfig.objectToDefend;

            for (int i = 0; i < defendableObjs.Count; i++)
            {
                // Bonus scales with remaining shield; e.g. 50 of 200 shield at 1000 gives 0.25 *
                // 1000 = 250, truncated by the ulong cast.
                var finalScore = (ulong)((defendableObjs[i].GetStats().shield / defendableObjs[i].GetStats().GetMaxShieldValue()) * Rules.Instance.defendableBonusScore);
                defenceBonus[i].bonusObject.SetActive(true);

                defenceBonus[i].titleLabel.text = Localization.Get("ID_DEFENCE_BONUS");
                // Shows the shield fraction as a percentage with one decimal, e.g. 25.0.
                defenceBonus[i].valueLabel.text = Rules.Instance.defendableBonusScore.ToString() + " X " + ((defendableObjs[i].GetStats().shield / defendableObjs[i].GetStats().GetMaxShieldValue()) * 100f).ToString("0.0");
                defenceBonus[i].totalValueLabel.text = finalScore.ToString();
            }
        }
    }
}
