/*
 * Tests extension helpers: mesh triangulation, raycasts under the mouse, weighted random picks,
 * string conversions, cloning, and reusing components. Tests that touch the scene clear the engine
 * first, and the random test seeds Random so its counts repeat.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExtTests
{
	[Fact]
	public void TriangulatesConcaveOutline()
	{
		// The fourth point lies inside the other three, which makes the outline concave. The
		// second pass rotates the start by two vertices, so the result must not depend on where
		// the outline begins.
		Vector3[] dart = { new Vector3(0, 0), new Vector3(1, 4), new Vector3(2, 0), new Vector3(1, 1) };
		foreach (var v in new[] { dart, dart.Skip(2).Concat(dart.Take(2)).ToArray() })
		{
			var mesh = new Mesh();
			mesh.vertices = v;
			mesh.Triangulate();
			var t = mesh.triangles;
			Assert.Equal(6, t.Length);
			float sum = 0;
			for (int i = 0; i < t.Length; i += 3)
			{
				Vector3 a = v[t[i]], b = v[t[i + 1]], c = v[t[i + 2]];
				// This is the signed area from the 2D cross product; a negative value means
				// clockwise winding in x/y.
				float area = ((b.x - a.x) * (c.y - a.y) - (c.x - a.x) * (b.y - a.y)) / 2;
				Assert.True(area < 0);
				sum += area;
			}
			// The shoelace area of the dart is (0 - 8 + 2 + 0) / 2 = -3. The two triangles must
			// add up to exactly that, which rules out gaps and overlaps.
			Assert.Equal(-3, sum, 4);
		}
	}

	[Fact]
	public void RaycastUnderMouse()
	{
		Engine.Clear();
		Scene.Cam();
		var ball = new GameObject("Ball").AddComponent<SphereCollider>();
		ball.transform.position = new Vector3(2, 1, 0);
		Scene.Mouse(ball.transform.position, false);
		Assert.Same(ball.gameObject, PhysicsExt.Raycast());
		// With the camera at z -10, the ray hits the near face of the default sphere collider,
		// whose radius is 0.5, so the hit is at z -0.5.
		Assert.Equal(new Vector3(2, 1, -0.5f), PhysicsExt.RaycastPoint().Value);
		Scene.Mouse(new Vector3(-3, -3), false);
		Assert.Null(PhysicsExt.Raycast());
		Assert.Null(PhysicsExt.RaycastPoint());
	}

	[Fact]
	public void ChancesPicksByWeightOrMinusOne()
	{
		UnityEngine.Random.InitState(7);
		var counts = new int[3];
		for (int i = 0; i < 4000; i++)
			counts[RandomExt.Chances(new[] { 1f, 0f, 3f })]++;
		Assert.Equal(0, counts[1]);
		Assert.InRange(counts[2], 2800, 3200);
		// A zero total returns -1, and so does a set containing a negative weight.
		Assert.Equal(-1, RandomExt.Chances(new[] { 0f, 0f }));
		Assert.Equal(-1, RandomExt.Chances(new[] { -2f, 1f }));
	}

	[Fact]
	public void StringExtensions()
	{
		Assert.Equal("Bubble", "bubble".Capitalize());
		Assert.Equal("bubble_0007", "bubble".Variation(7));
		Assert.Equal("aGVsbG8=", "hello".ToBase64());
		Assert.Equal("héllo wörld", "héllo wörld".ToBase64().FromBase64());
		// The expected value is the lowercase hex SHA-1 digest of "abc".
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", "abc".ToSHA1());
		Assert.Throws<FormatException>(() => "not base64!".FromBase64());
	}

	[Fact]
	public void CloneAndUseComponent()
	{
		Engine.Clear();
		var go = new GameObject("Bubble");
		var copy = go.Clone();
		Assert.True(copy != go && copy.name == "Bubble");
		var owner = go.AddComponent<TestBehaviour>();
		var sprite = owner.UseComponent<tk2dSprite>();
		// UseComponent returns the component already present instead of adding a second one, while
		// AddComponent always adds.
		Assert.Same(sprite, owner.UseComponent<tk2dSprite>());
		Assert.NotSame(sprite, owner.AddComponent<tk2dSprite>());
	}
}
