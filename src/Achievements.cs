/*
 * Adds to PlayerPrefs counters, one per cleared colour (ClearedBall2 for colour 2) and
 * MadeMatches; absent keys count from 0.
 */
using UnityEngine;

/// <summary>
/// Counters kept in PlayerPrefs.
/// </summary>
public static class Achievements
{
	public static void ClearedBall(int colour)
	{
		Add("ClearedBall" + colour, 1);
	}

	public static void MadeMatches(int count)
	{
		Add("MadeMatches", count);
	}

	private static void Add(string key, int count)
	{
		PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + count);
	}
}
