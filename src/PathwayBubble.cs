using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A bubble on a Pathway, standing at distance W along its track.
/// </summary>
public class PathwayBubble : MonoBehaviour
{
	[System.Serializable]
	public class Config
	{
		public int hitpoints;
	}
	public static Config config = new Config();

	public static List<PathwayBubble> all = new List<PathwayBubble>();

	/// <summary>
	/// One colour per bubble prototype, indexed like Game.Prototypes.Bubbles.
	/// </summary>
	public static Color[] colors =
	{
		new Color(0.9f, 0.2f, 0.2f),
		new Color(0.2f, 0.8f, 0.2f),
		new Color(0.2f, 0.4f, 1.0f),
		new Color(1.0f, 0.85f, 0.1f),
		new Color(0.7f, 0.3f, 0.9f),
		new Color(1.0f, 0.55f, 0.1f)
	};

	public Pathway Pathway { get; set; }
	public float W { get; set; }
	public float Pull { get; set; }
	public bool Linked { get; set; }
	public int HitPoints { get; set; }
	public bool IsMatched { get; private set; }

	/// <summary>
	/// Marks it for the pathway to clear. With fade it also fades out as a matched run does.
	/// </summary>
	public void Match(bool fade = false)
	{
		IsMatched = true;
		if (fade)
			FadeCoroutine.Fade(gameObject, 1.0f, 0.0f, 0.5f);
	}

	private void Awake()
	{
		all.Add(this);
	}

	private void OnDestroy()
	{
		all.Remove(this);
	}

	private void Update()
	{
		transform.position = Pathway.GetInterpolatedPosition(W);
	}
}
