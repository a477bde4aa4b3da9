/// <summary>
/// Kinds of mission faction; the only value, 0, is also the default.
/// </summary>
public enum MissionFaction
{
	PLANETARY_GUARD = 0
}
