using UnityEngine;

/// <summary>
/// Moves an object to a position specified via viewport space coordinates.
/// </summary>
[ExecuteInEditMode]
class tk2dViewportPosition : MonoBehaviour
{
	public Vector3 positionViewport = new Vector3(0f, 0f, 0f);
	public Vector3 positionOffset = new Vector3(0f, 0f, 0f);

	public bool UpdateEachFrame = true;

	public void Commit()
	{
		// Viewport (0,0) is the bottom-left of Camera.main and (1,1) the top-right; the offset is
		// in world units.
		transform.position = Camera.main.ViewportToWorldPoint(positionViewport) + positionOffset;
	}

	void Start()
	{
		Commit();
	}

	void Update()
	{
		if (UpdateEachFrame == false)
			return;

		Commit();
	}
}
