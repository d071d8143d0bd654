/*
 * Builds a smooth ribbon mesh from waypoints. RefreshPath steers a point toward each waypoint in
 * turn with a limited turn rate and samples its track. RefreshMesh walks a cubic interpolation of
 * those samples and lays two vertices per step, wide to each side of the heading. The class runs
 * in edit mode, so Awake builds the mesh in the editor too; the setters only store values, so
 * Refresh is needed after changes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[ExecuteInEditMode]
public class tk2dPath : MonoBehaviour {
	[SerializeField] float softness = 5;
	[SerializeField] float precision = 0.01f;
	[SerializeField] float wide = 0.25f;
	[SerializeField] int rate = 15;
	[SerializeField] List<Vector3> waypoints = new List<Vector3>();
	List<Vector3> path = new List<Vector3>();
	Mesh mesh;
	
	public float Softness {
		get {
			return softness;
		}
		set {
			softness = value;
		}
	}
	public float Precision {
		get {
			return precision;
		}
		set {
			precision = value;
		}
	}
	public float Wide {
		get {
			return wide;
		}
		set {
			wide = value;
		}
	}
	public int Rate {
		get {
			return rate;
		}
		set {
			rate = value;
		}
	}
	public List<Vector3> Waypoints {
		get {
			return waypoints;
		}
	}
	public List<Vector3> Path {
		get {
			return path;
		}
	}
	public void Refresh() {
		RefreshPath();
		RefreshMesh();
	}
	public Vector3 GetInterpolatedPosition(float w) {
        // With w = 2.3 this uses samples 2 to 5 at fraction 0.3; indices past either end are
        // clamped, so the end samples repeat.
        int i = (int)w;
        float f = w % 1;
        int n = path.Count - 1;
        Vector3 p0 = path[Mathf.Clamp(i, 0, n)];
        Vector3 p1 = path[Mathf.Clamp(i + 1, 0, n)];
        Vector3 p2 = path[Mathf.Clamp(i + 2, 0, n)];
        Vector3 p3 = path[Mathf.Clamp(i + 3, 0, n)];
        return MathExt.CubicInterpolate(p0, p1, p2, p3, f);
	}
	void Awake() {
		Refresh();
	}
	void RefreshPath() {
		if (waypoints.Count <= 0) {
			return;
		}
		path.Clear();
		int w = 0;
		Vector3 d = new Vector3(0, 0, 0);
		Vector3 p = waypoints[0];
		uint c = 0;
		// Capping the path at 10000 samples turns a point that keeps circling a waypoint it can't
		// reach into an exception instead of an endless loop.
		while (path.Count < 10000) {
			if (w == waypoints.Count) {
				return;
			}
			Vector3 v = waypoints[w] - p;
			float m = v.magnitude;
			v.Normalize();
			// The heading is nudged toward the waypoint by precision²·softness and then rescaled
			// to a step of length precision; with the defaults the nudge is 0.0005 against a unit
			// heading, so turns are wide.
			d += v * precision * precision * softness;
			d.Normalize();
			d *= precision;
			p += d;
			// Only every rate-th step is kept; with the defaults that is one sample per 15 steps
			// of 0.01, about 0.15 units apart.
			if (c % rate == 0) {
				path.Add(p);
			}
			// A waypoint counts as reached within 0.1 units, and steering moves on to the next
			// one.
			if (m < 0.1f) {
				w ++;
			}
			c ++;
		}
		throw new Exception("The marked path is either too long or the path generator wasn't able to make a rapid turn somewhere.");
	}
	void RefreshMesh() {
		if (path.Count <= 0) {
			return;
		}
		if (mesh == null) {
			mesh = new Mesh();
		}
		mesh.Clear();
		// Each sample spans about ten mesh steps of 0.1, at two vertices each, so 20 per sample
		// bounds the buffer.
		Vector3[] vertices = new Vector3[path.Count * 20];
		Vector2[] uv = new Vector2[vertices.Length];
		Vector3[] normals = new Vector3[vertices.Length];
		Vector3 v1 = GetInterpolatedPosition(0);
		float w = 1;
		float l = 0;
		float m1 = 0;
		float m2 = 0;
		int c = 0;
		while (w < path.Count) {
			Vector3 v = GetInterpolatedPosition(w);
			Vector3 d = v - v1;
			d.Normalize();
			// Both offsets are perpendicular to the heading in the XY plane, giving a strip 2·wide
			// across.
			vertices[c] = v + new Vector3(d.y, -d.x, 0) * wide;
			vertices[c + 1] = v + new Vector3(-d.y, d.x, 0) * wide;
			if (c >= 2) {
				m1 = (vertices[c] - vertices[c - 2]).magnitude;
				m2 = (vertices[c + 1] - vertices[c - 1]).magnitude;
			}
			// U grows with the length travelled along each edge, so the texture repeats along the
			// path.
			uv[c] = new Vector2(l + m1, 0);
			uv[c + 1] = new Vector2(l + m2, 1);
			l += Mathf.Max(m1, m2);
			normals[c] = Vector3.up;
			normals[c + 1] = Vector3.up;
			v1 = v;
			w += 0.1f;
			c += 2;
		}
		// Only the vertices written are kept, so no quad reaches the unused end of the buffer.
		Array.Resize(ref vertices, c);
		Array.Resize(ref uv, c);
		Array.Resize(ref normals, c);
		int[] triangles = new int[(c - 2) * 3];
		int b = 0;
		// Each quad joins one vertex pair to the next with two triangles; (c - 2)·3 indices give
		// c/2 - 1 quads of six.
		for (int a = 0; a < triangles.Length; a += 6) {
			triangles[a] = b;
			triangles[a + 1] = b + 2;
			triangles[a + 2] = b + 1;
			triangles[a + 3] = b + 1;
			triangles[a + 4] = b + 2;
			triangles[a + 5] = b + 3;
			b += 2;
		}
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
		gameObject.UseComponent<MeshFilter>().mesh = mesh;
		gameObject.UseComponent<MeshRenderer>();
	}
}
