/*
 * Clones a Unity object and restores the source's name, which Instantiate would otherwise suffix
 * with "(Clone)".
 */
using UnityEngine;

public static class ObjectExt
{
	public static T Clone<T>(this T self) where T : Object
	{
		T clone = (T) Object.Instantiate(self);
		clone.name = self.name;
		return clone;
	}
}
