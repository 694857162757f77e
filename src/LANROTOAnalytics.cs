/*
 * The game's analytics entry point. The analytics service itself is not part of this build, so an
 * event and its parameters are written to the log.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class LANROTOAnalytics
{
	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		StringBuilder line = new StringBuilder("Analytics event ").Append(eventName);
		foreach (KeyValuePair<string, string> parameter in parameters)
		{
			line.Append(' ').Append(parameter.Key).Append('=').Append(parameter.Value);
		}
		Debug.Log(line.ToString());
	}
}
