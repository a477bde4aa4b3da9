/*
 * Counts down from time every time the component is enabled, raises OnTimerEndEvent once when the
 * count reaches zero, and shows the remaining fraction as the foreground sprite's fill. For
 * example, with time 10, after 2.5 seconds the fill is 0.75.
 */
using UnityEngine;

public class UITimer : MonoBehaviour
{
    private float timer;   
    private bool timerIsOn;
    public UISprite foreground;
    public float time = 10;
    
    public delegate void OnTimerEnd(UITimer uiTimer);
    public event OnTimerEnd OnTimerEndEvent;

    public bool IsTimerOn
    {
        set { timerIsOn = value;}
        get{return timerIsOn;}    
    }

    void OnEnable()
    {
        timer = time;
        timerIsOn = true;

    }

    void Update()
    {
        // Stops the countdown after it ends or after IsTimerOn is set to false; setting it back to
        // true resumes from the remaining time.
        if (!timerIsOn || timer <= 0)
            return;

        if (timer > 0)
            timer -= Time.deltaTime;

        if (timer <= 0)
        {
            timerIsOn = false;
            if (OnTimerEndEvent != null)
                OnTimerEndEvent(this);
        }


        if (foreground != null)
            foreground.fillAmount = timer / time;

    }

}
