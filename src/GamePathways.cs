using UnityEngine;

public class GamePathways : DalrilinSingleton<GamePathways>
{
	/// <summary>
	/// Multiplies the chain speed. During the intro it is whatever makes the chain run at
	/// Pathway.config.speedIntro.
	/// </summary>
	public static float SpeedModifier
	{
		get
		{
			if (GameIntro.Instance.enabled)
				return Pathway.config.speedIntro / (Pathway.config.speed * Game.config.levels[Game.CurrentLevel].speed);
			return Instance.speedModifier;
		}
	}

	/// <summary>
	/// Sets the modifier for duration seconds of unpaused time, then back to 1. A later call
	/// replaces an earlier one.
	/// </summary>
	public static void ChainSpeedModifier(float value, float duration)
	{
		Instance.speedModifier = value;
		Instance.remaining = duration;
	}

	private float speedModifier = 1f;
	private float remaining;

	private void Update()
	{
		if (Game.IsPaused || remaining <= 0)
			return;

		remaining -= Time.deltaTime;
		if (remaining <= 0)
			speedModifier = 1f;
	}
}
