using UnityEngine;

public class Character : MonoBehaviour
{
	[SerializeField]
	private float facing;

	public GameObject Grip { get; private set; }

	/// <summary>
	/// Degrees, set in the scene.
	/// </summary>
	public float Facing
	{
		get { return facing; }
	}

	private void Awake()
	{
		Grip = gameObject.FindChild("Grip");
	}
}
