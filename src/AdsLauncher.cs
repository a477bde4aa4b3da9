using UnityEngine;
using System.Collections;

public class AdsLauncher : MonoBehaviour 
{
	public enum AdType
	{
		BANNER,
		INTERSTATIAL,
	};

	public enum ShowAt
	{
		OnStart,
		OnEnable,
		OnAdLoaded,
	};

	public enum CloseAt
	{
		OnDestroy,
		OnDisable,
		OnTimerEnd,
	};

	public AdType adType;
	public ShowAt showAt;
	public CloseAt closeAt;

	public string adUnitID = "Add Unit ID";
	public float timeWhenClose = 10.0f;



	float closingTimer = 0.0f;

	// Use this for initialization
	void Start () 
	{
		if(showAt == ShowAt.OnStart)
			ShowAd();
	}

	void OnEnable()
	{
		int canShow = PlayerPrefs.GetInt("CanShowAds");
		if(canShow == 0)
			return;

		if(adType == AdType.BANNER)
		{
		}
		else if(adType == AdType.INTERSTATIAL)
		{
		}

		if(showAt == ShowAt.OnEnable)
			ShowAd();
	}

	void OnDisable()
	{
		CloseAd();
	}

	void CloseAd()
	{
	
	}


	void Awake()
	{
		int canShow = PlayerPrefs.GetInt("CanShowAds");
		if(canShow == 0)
			return;


		if(adType == AdType.BANNER)
		{

		}
		else if(adType == AdType.INTERSTATIAL)
		{
		}

	}


	void HandleAdLoaded (object sender, System.EventArgs e)
	{
		if(showAt == ShowAt.OnAdLoaded)
		{
			ShowAd();
		}
	}

	void ShowAd()
	{
		int canShow = PlayerPrefs.GetInt("CanShowAds");
		#if !UNITY_EDITOR
		if(canShow == 1)
		{
			if(adType == AdType.BANNER)
			{

			}
		}
		#endif
	}

	IEnumerator WaitAndCloseAd()
	{
		while(closingTimer < timeWhenClose)
		{
			closingTimer += Time.deltaTime;
			yield return null;
		}
		
		CloseAd();
	}

	void OnDestroy()
	{
		CloseAd();
	}

}
