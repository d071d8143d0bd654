using UnityEngine;

public static class GameObjectExt
{
	/// <summary>
	/// Searches every descendant, depth first; null when none has that name.
	/// </summary>
	public static GameObject FindChild(this GameObject self, string name)
	{
		for (int i = 0; i < self.transform.childCount; i++)
		{
			var child = self.transform.GetChild(i).gameObject;
			if (child.name == name)
				return child;
			
			child = child.FindChild(name);
			if (child != null)
				return child;
		}
		
		return null;
	}
	
	public static T UseComponent<T>(this GameObject self) where T : Component
	{
		var component = self.GetComponent<T>();
		if (component == null)
			component = self.AddComponent<T>();
		
		return component;
	}
}
