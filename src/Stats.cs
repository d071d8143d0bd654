using UnityEngine;

/// <summary>
/// Counters kept in PlayerPrefs.
/// </summary>
public static class Stats
{
	public static void Match(int count)
	{
		PlayerPrefs.SetInt("StatsMatch", PlayerPrefs.GetInt("StatsMatch", 0) + count);
	}
}
