/*
 * Parses a string into enum T by member name, ignoring case; Enum.Parse throws on unknown names.
 */
using System;

namespace SolraTor
{
	public class Helpers
	{
		public static T ParseEnum<T>(string value)
		{
			return (T)Enum.Parse(typeof(T), value, true);
		}
	}
}
