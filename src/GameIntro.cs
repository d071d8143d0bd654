using UnityEngine;

/// <summary>
/// While enabled the chains run at intro speed. It turns itself off once every pathway has spawned
/// this wave's bubbles.
/// </summary>
public class GameIntro : DalrilinSingleton<GameIntro>
{
	private void Update()
	{
		if (Game.IsWaveSpawned)
			enabled = false;
	}
}
