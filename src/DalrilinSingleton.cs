using UnityEngine;

/// <summary>
/// Instance is the scene's object of T; when there is none, a new GameObject carrying T.
/// </summary>
public class DalrilinSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;
	
	public static T Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<T>();
			
			if (instance == null)
				instance = new GameObject(typeof(T).Name).AddComponent<T>();
			
			return instance;
		}
	}
}
