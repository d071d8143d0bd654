using UnityEngine;

public static class Store
{
	/// <summary>
	/// The saved rank of a power-up, 0 when none was bought.
	/// </summary>
	public static int GetRank(int id)
	{
		return PlayerPrefs.GetInt("PowerUpRank" + id, 0);
	}
}
