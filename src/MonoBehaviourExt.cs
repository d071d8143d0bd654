/*
 * Lets a MonoBehaviour call AddComponent and the GameObject UseComponent extension directly,
 * forwarding both to its gameObject.
 */
using UnityEngine;

public static class MonoBehaviourExt
{
	public static T AddComponent<T>(this MonoBehaviour self) where T : Component
	{
		return self.gameObject.AddComponent<T>();
	}
	
	public static T UseComponent<T>(this MonoBehaviour self) where T : Component
	{
		return self.gameObject.UseComponent<T>();
	}
}
