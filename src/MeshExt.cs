/*
 * Ear-clips the mesh's vertices, taken in stored order as an outline in the x/y plane, and
 * replaces the mesh's triangles with the result.
 */
using UnityEngine;
using System.Collections.Generic;

public static class MeshExt
{
	public static void Triangulate(this Mesh self)
	{
		List<Vector3> vertices = new List<Vector3>(self.vertices);
		List<int> indices = new List<int>();
		List<int> triangles = new List<int>();
		
		for (int i = 0; i < vertices.Count; i++)
			indices.Add(i);
		
		// Caps total iterations at 10000; when the cap is hit, it logs and keeps only the
		// triangles found so far.
		int infiniteLoop = 0, a;
		for (a = 0; vertices.Count >= 3; a++)
		{
			if (++infiniteLoop > 10000)
			{
				Debug.LogError("Infinite loop detected.");
				break;
			}
			
			if (a >= vertices.Count)
				a = 0;
			
			// The candidate ear is the corner at b between a and c, wrapping around the remaining
			// vertices.
			int b = (a + 1) % vertices.Count;
			int c = (a + 2) % vertices.Count;
			
			float angAB = Mathf.Atan2(vertices[b].y - vertices[a].y, vertices[b].x - vertices[a].x);
			float angBC = Mathf.Atan2(vertices[c].y - vertices[b].y, vertices[c].x - vertices[b].x);
			
			// Only corners whose wrapped turn from AB to BC is zero or negative are clipped.
			if (MathExt.WrapPI(angBC - angAB) > 0)
				continue;
			
			bool abort = false;
			
			for (int d = 0; d < vertices.Count; d++)
			{
				// Any other remaining vertex inside the triangle means it is not an ear.
				if (d != a && d != b && d != c && MathExt.IsPointInsideTriangle(vertices[d], vertices[a], vertices[b], vertices[c]))
				{
					abort = true;
					break;
				}
			}
			
			if (abort)
				continue;
			
			// Original vertex numbers come from indices, which shrinks in step with vertices.
			triangles.Add(indices[a]);
			triangles.Add(indices[b]);
			triangles.Add(indices[c]);
			
			vertices.RemoveAt(b);
			indices.RemoveAt(b);
			// a-- cancels the loop's a++ so the same a is tried with its new neighbour; a 4-vertex
			// outline clipped fully gives two triangles, 6 indices.
			a--;
		}
		
		self.triangles = triangles.ToArray();
	}
}
