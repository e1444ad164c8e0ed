// A plain stand-in for Playtomic (an outside analytics service): it logs each metric.
using UnityEngine;

public class Playtomic
{
	public static void Initialize(int id, string guid, string apiKey) { Debug.Log("Playtomic init " + id); }

	/// <summary>
	/// These only log and ignore unique, where Playtomic sends each metric to its servers.
	/// </summary>
	public static class Log
	{
		public static void CustomMetric(string name, string group = null, bool unique = false) { Debug.Log("Metric " + name + " / " + group); }
		public static void LevelCounterMetric(string name, string level, bool unique = false) { Debug.Log("Metric " + name + " / " + level); }
		public static void LevelRangedMetric(string name, string level, int value, bool unique = false) { Debug.Log("Metric " + name + " / " + level + " = " + value); }
		public static void LevelAverageMetric(string name, string level, double value, bool unique = false) { Debug.Log("Metric " + name + " / " + level + " = " + value); }
	}
}
