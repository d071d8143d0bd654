using UnityEngine;

public static class MathExt
{
	/// <summary>
	/// Wraps an angle in radians into -PI..PI.
	/// </summary>
	public static float WrapPI(float angle)
	{
		while (angle > Mathf.PI)
			angle -= Mathf.PI * 2;
		while (angle < -Mathf.PI)
			angle += Mathf.PI * 2;
		
		return angle;
	}
	
	/// <summary>
	/// Tests in XY; a point on an edge counts as inside. Either winding works.
	/// </summary>
	public static bool IsPointInsideTriangle(Vector3 p, Vector3 a, Vector3 b, Vector3 c)
	{
		float d1 = Cross(p, a, b);
		float d2 = Cross(p, b, c);
		float d3 = Cross(p, c, a);
		
		bool negative = d1 < 0 || d2 < 0 || d3 < 0;
		bool positive = d1 > 0 || d2 > 0 || d3 > 0;
		
		return !(negative && positive);
	}
	
	static float Cross(Vector3 p, Vector3 a, Vector3 b)
	{
		return (p.x - b.x) * (a.y - b.y) - (a.x - b.x) * (p.y - b.y);
	}
	
	/// <summary>
	/// Cubic through four points; t from 0 to 1 runs from p1 to p2.
	/// </summary>
	public static Vector3 CubicInterpolate(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		Vector3 a0 = p3 - p2 - p0 + p1;
		Vector3 a1 = p0 - p1 - a0;
		Vector3 a2 = p2 - p0;
		
		return a0 * t * t * t + a1 * t * t + a2 * t + p1;
	}
	
	/// <summary>
	/// Never negative: -1 mod 3 gives 2.
	/// </summary>
	public static int Mod(this int self, int n)
	{
		return (self % n + n) % n;
	}
}
