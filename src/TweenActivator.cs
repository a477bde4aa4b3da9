/*
 * Moves the target's TweenPosition back and forth between the from and to values it had at Awake,
 * each time the activate button is released; if drag is enabled, it also follows drags. Awake
 * subscribes StartTween to the button's press events and Drag to its drag events, then disables
 * the tween. Drag aims the tween at a shifted position and sets hasDragged. On the next release
 * StartTween uses that flag to decide whether to keep the tween's current start. The TweenStarted
 * and TweenFinished events let other scripts track each run.
 */
using UnityEngine;

/// <summary>
/// Simple script that activates a Tween Script on Mouse Press
/// </summary>
public class TweenActivator : MonoBehaviour
{
    public delegate void OnTweenFinished();
    public event OnTweenFinished TweenFinished;
    
    public delegate void TweenStarted();
    public event TweenStarted OnTweenStarted;
    // THE BUTTON THAT HAS TO BE PRESSED TO START THE TWEEN

    public UIButton activateButton;

    public bool enableDrag;

    /// <summary>
    /// Filled from the tween's from and to in Awake, and used afterwards as the two ends that
    /// StartTween toggles between.
    /// </summary>
    private Vector3 vOriginalStart = Vector3.zero;
    private Vector3 vOriginalEnd = Vector3.zero;

    private Vector3 vCurrentStart = Vector3.zero;

    /// <summary>
    /// The Axis that will be affected directly by the drag amount.
    /// </summary>
    public Vector2 followAxis = Vector2.one;

    // THE TWEEEN SCRIPT


    public GameObject target;
    private TweenPosition tweenPosition;

    private bool isTweenFinished = true;

    /// <summary>
    /// Starts false, so the first release flips it to true and sends the tween toward vOriginalEnd.
    /// </summary>
    private bool bForward = false;


    /// <summary>
    /// Set by Drag and cleared by StartTween, so only the first release after a drag skips
    /// resetting the tween's start.
    /// </summary>
    private bool hasDragged = false;

    private float dragDirection;

    

    // PRIVATE METHODS
    private UIEventListener eventListener;
    private void Awake()
    {
        if (activateButton)
        {
            eventListener = UIEventListener.Get(activateButton.gameObject);
        }

        if (eventListener)
        {
            eventListener.onPress += new UIEventListener.BoolDelegate(StartTween);
            if (enableDrag) {
                eventListener.onDrag += new UIEventListener.VectorDelegate(Drag);
            }
        }

        // Reads the target unconditionally; every later step checks tweenPosition, so without a
        // TweenPosition on the target the script does nothing.
        tweenPosition = target.GetComponent<TweenPosition>();

        if (tweenPosition)
        {
            vOriginalStart = tweenPosition.from;
            vOriginalEnd = tweenPosition.to;

            // Disabled so the tween stays idle until StartTween or Drag enables and plays it.
            tweenPosition.enabled = false;
        }
    }

    void OnDestroy()
    {
        if (eventListener)
        {
            // A new delegate instance still removes the earlier subscription, because delegate
            // equality compares the target object and the method.
            eventListener.onPress -= new UIEventListener.BoolDelegate(StartTween);
        }

        if (enableDrag && eventListener) {
            eventListener.onDrag -= new UIEventListener.VectorDelegate(Drag);
        }
    }

    void OnEnable()
    {
        isTweenFinished = true;
    }

    // Starts the tween on release

    public void StartTween(GameObject go, bool state)
    {

        // state is false on release, so the tween starts when the button is let go, not when it is
        // pressed.
        if (!state && tweenPosition)
        {
            if (OnTweenStarted != null)
            {
                OnTweenStarted();
            }

            tweenPosition.enabled = true;

            bForward = !bForward;

            // After a drag, Drag already set from to the current position, so only the destination
            // is replaced.
            if (hasDragged)
            {
                if (bForward)
                {
                    tweenPosition.to = vOriginalEnd;
                }
                else
                {
                    tweenPosition.to = vOriginalStart;
                }
            }
            else
            {
                // Starting from this object's current local position lets a reversal partway
                // through continue from where the object is.
                tweenPosition.from = gameObject.transform.localPosition;

                if (bForward)
                {
                    tweenPosition.to = vOriginalEnd;
                }
                else
                {
                    tweenPosition.to = vOriginalStart;
                }
            }

            tweenPosition.Play(true);

            isTweenFinished = false;

            // Cleared so a later release without a drag resets the start position again.
            hasDragged = false;
        }
    }

    private void TweenHasFinished(UITweener tween)
    {
        isTweenFinished = true;

		if (TweenFinished != null)
		{
			TweenFinished();
		}
    }

    /// <summary>
    /// Stays true until a release starts a tween, and OnEnable sets it back to true.
    /// </summary>
    public bool IsTweenFinished
    {
        get { return isTweenFinished; }
    }

    void Drag(GameObject go, Vector2 delta)
    {
        if (tweenPosition)
        {
            // Each drag axis is scaled by followAxis. For example, followAxis (1,0) with delta
            // (5,3) gives a shift of (5,0,0), so only horizontal drags move it.
            Vector3 shift = gameObject.transform.localPosition + new Vector3(delta.x * followAxis.x, delta.y * followAxis.y, 0);
            tweenPosition.from = gameObject.transform.localPosition;
            tweenPosition.to = shift;
            tweenPosition.enabled = true;

            tweenPosition.Play(true);
            hasDragged = true;
        }
    }

}
