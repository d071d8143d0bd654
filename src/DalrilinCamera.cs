/*
 * Keeps the first DalrilinCamera as static main, destroys duplicates' objects, then points every
 * tk2dCameraAnchor at main's camera.
 */
using UnityEngine;

public class DalrilinCamera : MonoBehaviour
{
	public static DalrilinCamera main = null;
	
	void Awake()
	{
		if (main == null)
		{
			main = this;
		}
		else
		{
			Destroy(gameObject);
		}
		var anchors = Resources.FindObjectsOfTypeAll<tk2dCameraAnchor>();
		foreach (var anc in anchors)
		{
			anc.AnchorCamera = main.camera;
		}
	}
}
