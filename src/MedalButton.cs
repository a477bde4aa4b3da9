using UnityEngine;

/// <summary>
/// One medal slot of the mission end screen: its icon, the animation played when it is gained, and
/// the mission star it shows.
/// </summary>
public class MedalButton : MonoBehaviour
{
	public UISprite medalIcon;
	public Animation medalAnimation;
	public ProgressManager.MissionStar missionStar;
}
