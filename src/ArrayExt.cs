/// <summary>
/// Fill makes an array holding value in each of count slots.
/// </summary>
public static class ArrayExt
{
	public static T[] Fill<T>(T value, int count)
	{
		var array = new T[count];
		for (int i = 0; i < count; i++)
			array[i] = value;
		
		return array;
	}
}
