/*
 * Casts a ray from Camera.main through the mouse position, with its origin moved 0.1 units toward
 * negative world z, and returns the first hit object or hit point, or null when nothing is hit.
 */
using UnityEngine;

public static class PhysicsExt
{
	public static GameObject Raycast()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		ray.origin -= new Vector3(0f, 0f, 0.1f);
		
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit))
			return null;
		
		return hit.transform.gameObject;
	}
	
	public static Vector3? RaycastPoint()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		ray.origin -= new Vector3(0f, 0f, 0.1f);
		
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit))
			return null;
		
		return hit.point;
	}
}
