using UnityEngine;

public class Main : MonoBehaviour
{
	/// <summary>
	/// The world rectangle that the main camera shows, taken when it wakes.
	/// </summary>
	public static Rect Bounds { get; private set; }

	private void Awake()
	{
		var min = Camera.main.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
		var max = Camera.main.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
		Bounds = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
	}
}
