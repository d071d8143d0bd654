using UnityEngine;

/// <summary>
/// Turns a press of the mouse button over the playfield into the player's shot. It is disabled
/// while the character changes platform.
/// </summary>
public class GameShoot : DalrilinSingleton<GameShoot>
{
	public static event System.Action OnShoot;

	/// <summary>
	/// Set by the water hose. OnShoot is still raised while blocked, since the hose waits for it.
	/// </summary>
	public static bool Blocked { get; set; }

	/// <summary>
	/// Holds a special shot, inactive, under GameShoot.
	/// </summary>
	public static void LoadSpecialShot(GameObject shot)
	{
		shot.SetActive(false);
		shot.transform.parent = Instance.transform;
	}

	private void Update()
	{
		if (Game.IsPaused || !Input.GetMouseButtonDown(0))
			return;

		// A press on anything the raycast hits, such as a platform or a button, is not a shot.
		if (PhysicsExt.Raycast() != null)
			return;

		if (OnShoot != null)
			OnShoot();
	}
}
