/*
 * Last gives a list's final element; an empty list throws.
 */
using System.Collections.Generic;

public static class ListExt
{
	public static T Last<T>(this List<T> self)
	{
		return self[self.Count - 1];
	}
}
