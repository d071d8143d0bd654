using UnityEngine;

/// <summary>
/// Short effects: copies of the particle prototypes that fade out and are destroyed.
/// </summary>
public static class GameFX
{
	private const float fadeTime = 0.5f;

	public static void WaterSplash(Vector3 position)
	{
		Spawn(Game.Prototypes.Particles.Splash, position);
	}

	public static void Poof(Vector3 position, Color color)
	{
		Spawn(Game.Prototypes.Particles.Poof, position).GetComponent<tk2dSprite>().color = color;
	}

	/// <summary>
	/// Stretched from from to to, so the prototype should be one unit long along x. Reverse turns
	/// it round.
	/// </summary>
	public static void Rainbow(Vector3 from, Vector3 to, bool reverse = false)
	{
		var rainbow = Spawn(Game.Prototypes.Particles.Rainbow, (from + to) / 2);

		var angle = Mathf.Atan2(to.y - from.y, to.x - from.x) * Mathf.Rad2Deg;
		if (reverse)
			angle += 180.0f;
		rainbow.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle);

		var scale = rainbow.transform.localScale;
		scale.x = Vector2.Distance(from, to);
		rainbow.transform.localScale = scale;
	}

	private static GameObject Spawn(GameObject prototype, Vector3 position)
	{
		var copy = prototype.Clone();
		copy.transform.position = position;
		FadeCoroutine.Fade(copy, 1.0f, 0.0f, fadeTime);
		Object.Destroy(copy, fadeTime);
		return copy;
	}
}
