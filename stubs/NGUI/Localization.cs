// Stands in for NGUI's Localization. The project ships no string table, so a key reads as itself.
public static class Localization
{
	public static string language = "English";

	public static string Get(string key)
	{
		return key;
	}
}
