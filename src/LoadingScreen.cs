using UnityEngine;

public class LoadingScreen : WindowBehaviour {
	

	public GameObject pushToPlayIndicator;		// We use this to see when the level is fully loaded

	private TweenActivator activator;
	private TweenPosition tweenPosition;
	private bool levelLoaded;					// We need this to start the tween when the player clicks the bar
	private EventDelegate tweenDelegate;
	private BoxCollider boxCollider;
	private bool isTweenFinished = true;

	void Start()
	{		
		activator = GetComponent<TweenActivator>();
		tweenPosition = GetComponent<TweenPosition>();
		// The Hide delegate is cached so the same instance can be removed from the tween later.
		tweenDelegate = new EventDelegate(this, "Hide");		// Use this to cache the Hide call
		
		boxCollider = GetComponent<BoxCollider>();

		//never show this loading screen by other screens
		levelLoaded = false;
	}
	
	void OnEnable()
	{
		if(boxCollider == null)
		{
			boxCollider = GetComponent<BoxCollider>();
		}
		// The collider stays off until LevelLoaded(true), so a tap before loading finishes does
		// nothing.
		boxCollider.enabled = false;	// Disable the collider if the window is reopened
		pushToPlayIndicator.SetActive(false);	// Disable push to play indicator
	}
	
	private void OnClick()
	{
		// Play the Tween if the level is fully loaded
		if (levelLoaded && SessionManager.Instance != null && isTweenFinished)
		{		
			isTweenFinished = false;
			tweenPosition.Play(false);
			
			NGUIManager.singleton.ShowWindow("HUD", true);
			
			SessionManager.Instance.CurrentSessionState = SessionManager.GameState.WarmUp;
			
			//create the first time the cache build defence button
			BuildDefenceButton.CreateCaches();//creates a simple thing for build defences
			
			tweenPosition.AddOnFinished(tweenDelegate);			
		}
	}

	public void Hide()
	{
		// Resets the flag so the screen can be used again, and removes the delegate so Hide is not
		// added twice.
		isTweenFinished = true;
		Show(false);
		tweenPosition.RemoveOnFinished(tweenDelegate);
	}
	
	public void LevelLoaded(bool loaded = true)
	{
		levelLoaded = loaded;
		// Enable push to play when the level is fully loaded
		if (loaded == true)
		{
			boxCollider.enabled = true;
			pushToPlayIndicator.SetActive(true);
		}
	}
}
