/*
 * Base for objects placed on a planet. While PLACING_IN, Update moves the object to the world
 * point under the dragging touch. LateUpdate then pulls it onto the current planet's shield sphere
 * and tilts it to stand on that surface. Subclasses hook in through OnStart, OnUpdate and
 * OnStateChange. SetState keeps a PlayerPrefs deployment counter that drives the achievement
 * progress reported to Game Center.
 */
using UnityEngine;

public class Buildable : DestroyableObject
{
	public enum STATE : int
	{
		PLACING_IN = 1,
		ACTIVATING = 2,
		ACTIVATED = 4,
		DEACTIVATED = 8
	}

	protected STATE currentState = STATE.ACTIVATED; //Default
	protected const string DEFENCEDEBLOYID = "DEBLOYID";
	
	// StationaryWarfare achievement variables
	protected int draggingFinger;
	private GoogleFu.AchievementIDRow fieldEngineerID;
	private GoogleFu.AchievementIDRow fortificationID;
	private GoogleFu.AchievementIDRow stationaryWarfare;
	
	public virtual void UpdateStats()
	{
		
	}
	
	void Start ()
	{	
		transform.right = Vector3.right;
		transform.up = Vector3.up;
		OnStart();	
		//Initialize PlayerPrefs for StationaryWarfare achievement
		if(!PlayerPrefs.HasKey(DEFENCEDEBLOYID))
		{
			// Seeding the key with 0 makes the counter read in SetState start from a stored zero.
			PlayerPrefs.SetInt(DEFENCEDEBLOYID, 0);
		}
	}
	protected virtual void Update ()
	{
		OnUpdate ();
		//Placing in Planet
		
		if (currentState == STATE.PLACING_IN)
		{
			
			Camera cam = SessionManager.Instance.MainCamera;
			// The depth passed to ScreenToWorldPoint is the ship-to-camera distance, so the
			// dragged object sits about as far from the camera as the player ship.
			float sphereDist = Vector3.Distance (SessionManager.Instance.PlayerShip.transform.position,cam.transform.position);
			
			// draggingFinger is a touch index and must be set through SetFingerID before placement
			// begins.
			Touch touch = Input.GetTouch(draggingFinger);
			Vector3 worldPos = SessionManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, sphereDist));
			transform.position = worldPos;
		}
	}

	protected virtual void LateUpdate ()
	{
		// This runs after Update, so the raw touch position set there is projected onto the dome
		// in the same frame.
		CalculatePosition ();
	}

	/// <summary>
	/// OnStateChange runs only on a real change; the counter and achievement progress below run on
	/// every call that activates the object, so each deployment counts once.
	/// </summary>
	public void SetState (STATE state)
	{
		if (currentState != state)
		{
			OnStateChange (state);
		}
		currentState = state;
		
		if(!GetType().IsSubclassOf(typeof(SpecialWeapon)) && state == STATE.ACTIVATED)
		{
			if(m_stats != null && state == STATE.ACTIVATED && m_stats.isPlayer)
			{
				SessionManager.Instance.DidUseDefendable(true);
			}
			//Increment PlayerPrefs each time a defense is deployed for achievement tracking.
			int buildCounter = PlayerPrefs.GetInt(DEFENCEDEBLOYID);
			buildCounter++;
			PlayerPrefs.SetInt(DEFENCEDEBLOYID, buildCounter);
			
			//Set reference fields for reporting achievement progress.
			fieldEngineerID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.FieldEngineer);
			fortificationID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Fortifications);
			stationaryWarfare = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.StationaryWarfare);
				
			//Check if player has signed in/ linked to Gamecenter and report achievement progress.
			if(GameCenter.Instance.IsUserAuthenticated())
			{
				// Progress is a percentage of each achievement's maximum: a counter of 3 against a
				// maximum of 10 reports 30.
				GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.FieldEngineer), (((float)buildCounter / fieldEngineerID._MAXVALUE) * 100));
				GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.StationaryWarfare), (((float)buildCounter / stationaryWarfare._MAXVALUE) * 100));
				GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Fortifications), (((float)buildCounter / fortificationID._MAXVALUE) * 100));
			}
		}
	}

	public STATE CurrentState {get{return currentState;}}

	protected virtual void OnStateChange (STATE state)
	{
	
	}

	private void CalculatePosition ()
	{
		if (SessionManager.Instance == null)
			return;

		if ((SessionManager.Instance.CurrentPlanetShield == null))
			return;
	
		SphereCollider domeCollider = SessionManager.Instance.CurrentPlanetShield;
		Planet targetPlanet = SessionManager.Instance.CurrentPlanet;
		// Scaling the collider radius by the planet's x scale gives the world radius; a radius of
		// 0.5 on a planet scaled by 20 puts the object 10 units from the center.
		float radiusWithEffects = domeCollider.radius * targetPlanet._cachedTransform.localScale.x;
		
		Vector3 planetCenter = targetPlanet._cachedTransform.position + domeCollider.center;
		Vector3 pos = _cachedTransform.position;
		
		pos = planetCenter + ((pos - planetCenter).normalized * radiusWithEffects);
		_cachedTransform.position = pos;
		// Rotates just enough to bring the up axis onto the outward normal at the new position,
		// keeping the existing spin around that normal.
		_cachedTransform.rotation = Quaternion.FromToRotation (transform.up, (pos - planetCenter).normalized) * _cachedTransform.rotation;
		
	}
	
	public void SetFingerID(int id)
	{
		draggingFinger = id;
	}

	protected virtual void OnUpdate ()
	{
	
	}
	
	
}
