using UnityEngine;

public class FloatingText : MonoBehaviour
{
	private const float rise = 1.0f;
	private const float lifetime = 1.0f;

	/// <summary>
	/// A copy showing text in color at position, which rises, fades and is destroyed.
	/// </summary>
	public FloatingText Clone(string text, Color color, Vector3 position)
	{
		var copy = gameObject.Clone();

		var textMesh = copy.GetComponent<tk2dTextMesh>();
		textMesh.text = text;
		textMesh.color = color;

		copy.transform.position = position;
		MoveCoroutine.Move(copy, position + new Vector3(0.0f, rise, 0.0f), lifetime);
		FadeCoroutine.Fade(copy, 1.0f, 0.0f, lifetime);
		Destroy(copy, lifetime);

		return copy.GetComponent<FloatingText>();
	}
}
