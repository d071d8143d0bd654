/*
 * Tests the tk2d components: camera anchors and the single main camera, the FPS text, material
 * clipping, path building and interpolation, text outlines, UI colour items, tabs, and viewport
 * positioning. The engine is cleared for each test. Helpers build components inactive through
 * Scene.Wake so their fields are set before startup.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class Tk2dTests
{
	public Tk2dTests()
	{
		Engine.Clear();
	}

	[Fact]
	public void FirstCameraStaysAnchorsPointAtIt()
	{
		var anchor = Scene.Inactive("Anchor").AddComponent<tk2dCameraAnchor>();
		var first = Scene.Cam();
		var second = Scene.Cam();
		Engine.Frame();
		// The second camera is destroyed in the first frame, the first stays as
		// DalrilinCamera.main, and the anchor points at it.
		Assert.True(second == null && first.GetComponent<DalrilinCamera>() == DalrilinCamera.main);
		Assert.Same(first, anchor.AnchorCamera);
	}

	[Fact]
	public void FpsShowsPreviousSecond()
	{
		var go = new GameObject("FPS");
		var text = go.AddComponent<tk2dTextMesh>();
		go.AddComponent<tk2dFPS>();
		ExampleScene.Frames(125);
		// 125 frames are 2.5 s at 0.02 s each. The text shows the 50 frames of the last full
		// second.
		Assert.Equal("50", text.text);
	}

	static MeshRenderer Renderer(Texture texture)
	{
		var r = new GameObject("R").AddComponent<MeshRenderer>();
		r.sharedMaterial = new Material(Shader.Find("tk2d/BlendVertexColor")) { mainTexture = texture };
		return r;
	}

	static tk2dClipping Clipping(params MeshRenderer[] renderers)
	{
		var go = Scene.Inactive("Clip");
		go.transform.position = new Vector3(1, 2, 0);
		return Scene.Wake(go.AddComponent<tk2dClipping>(), "rect", new Rect(-1, -1, 4, 2), "falloff", 0.5f, "renderers", renderers.ToList());
	}

	/// <summary>
	/// The first two values are the rect's centre in world space: -1 + 4 / 2 + 1 = 2 and -1 + 2 / 2
	/// + 2 = 2.
	/// </summary>
	const string Clip = "(2.00, 2.00, 1.50, 0.50)";

	[Fact]
	public void ClippingSwapsFollowsAndRestores()
	{
		Texture a = new Texture(), b = new Texture();
		MeshRenderer r1 = Renderer(a), r2 = Renderer(a), r3 = Renderer(b);
		var original = r1.sharedMaterial;
		var clip = Clipping(r1, r2, r3);
		var m = r1.sharedMaterial;
		// Renderers sharing texture a share one clip material, while texture b gets its own. The
		// clip shader's name ends in "*".
		Assert.True(m == r2.sharedMaterial && m != r3.sharedMaterial && m.mainTexture == a && m.shader.name == "tk2d/ClipBlendVertexColor*");
		Assert.Equal(0.5f, m.GetFloat("_Falloff"));
		Assert.Equal(Clip, m.GetVector("_Clip").ToString());
		clip.transform.position = new Vector3(3, 2, 0);
		Engine.Frame();
		// Moving the clip 2 to the right shifts the centre from x 2 to 4 on the next frame.
		Assert.Equal("(4.00, 2.00, 1.50, 0.50)", r3.sharedMaterial.GetVector("_Clip").ToString());
		clip.enabled = false;
		// Disabling the clip puts back the renderer's original material.
		Assert.Same(original, r1.sharedMaterial);
	}

	[Fact]
	public void ClippingAddAndRemove()
	{
		var r1 = Renderer(new Texture());
		var original = r1.sharedMaterial;
		var clip = Clipping(r1);
		var added = Renderer(new Texture());
		clip.Add(added);
		Engine.Frame();
		Assert.Equal(Clip, added.sharedMaterial.GetVector("_Clip").ToString());
		clip.Remove(r1);
		// A removed renderer gets its original material back. A material assigned after removal is
		// left alone on later frames.
		Assert.Same(original, r1.sharedMaterial);
		var plain = r1.sharedMaterial = new Material(Shader.Find("Plain"));
		Engine.Frame();
		Assert.Same(plain, r1.sharedMaterial);
	}

	static tk2dPath Path(params Vector3[] waypoints)
	{
		return Scene.Wake(Scene.Inactive("Path").AddComponent<tk2dPath>(), "waypoints", waypoints.ToList());
	}

	static readonly Vector3[] Corner = { new Vector3(1, 1), new Vector3(3, 1), new Vector3(3, 3) };

	[Fact]
	public void PathThroughWaypointsWithRibbon()
	{
		var path = Path(Corner);
		var p = path.Path;
		foreach (var w in Corner)
			Assert.True(p.Min(q => (q - w).magnitude) < 0.2f, "missed " + w);
		var mesh = path.GetComponent<MeshFilter>().mesh;
		Assert.NotEmpty(mesh.triangles);
		foreach (var v in mesh.triangles.Select(i => mesh.vertices[i]).Distinct())
			Assert.True(p.Min(q => (q - v).magnitude) < path.Wide + 0.1f, "off path " + v);
	}

	[Fact]
	public void PathClampsAndThrowsIfImpossible()
	{
		// Waypoints 2000 apart must throw.
		Assert.Throws<Exception>(() => Path(Vector3.zero, new Vector3(2000, 0)));
		var path = Path(Corner);
		var p = path.Path;
		// Positions past either end clamp to the end points.
		Assert.Equal(p[p.Count - 1], path.GetInterpolatedPosition(p.Count + 2.5f));
		Assert.Equal(p[0], path.GetInterpolatedPosition(-10));
	}

	static void AssertOutline(GameObject go, int vertices, Color color, float radius)
	{
		// Expects eight outline copies at 45° steps around the label, each offset by the given
		// radius at z 0.01.
		Assert.Equal(8, go.transform.childCount);
		for (int i = 0; i < 8; i++)
		{
			var copy = go.FindChild("Label (Outline #" + i + ")");
			var mesh = copy.GetComponent<MeshFilter>().mesh;
			Assert.Equal(vertices, mesh.vertices.Length);
			Assert.All(mesh.colors, c => Assert.Equal(color, c));
			float a = i * Mathf.PI / 4;
			Assert.Equal(new Vector3(Mathf.Cos(a) * radius, Mathf.Sin(a) * radius, 0.01f), copy.transform.localPosition);
		}
	}

	[Fact]
	public void OutlineSurroundsAndFollowsText()
	{
		new GameObject("Camera").AddComponent<tk2dCamera>();
		var go = new GameObject("Label");
		var text = go.AddComponent<tk2dTextMesh>();
		text.text = "Hi";
		var outline = go.AddComponent<tk2dTextMeshOutline>();
		Engine.Frame();
		// "Hi" gives 8 vertices per copy and "Hello" gives 20, which is four per letter.
		AssertOutline(go, 8, outline.Color, 0.02f);
		var mesh = go.FindChild("Label (Outline #0)").GetComponent<MeshFilter>().mesh;
		text.text = "Hello";
		Engine.Frame();
		AssertOutline(go, 20, outline.Color, 0.02f);
		// The copy's mesh object is reused rather than replaced.
		Assert.Same(mesh, go.FindChild("Label (Outline #0)").GetComponent<MeshFilter>().mesh);
		outline.Color = Color.red;
		outline.Thickness = 5;
		// Colour and thickness apply at once, without a frame; thickness 5 gives a radius of 0.05.
		AssertOutline(go, 20, Color.red, 0.05f);
		UnityEngine.Object.Destroy(outline);
		Engine.Frame();
		// Destroying the outline removes all eight copies.
		Assert.Equal(0, go.transform.childCount);
	}

	static tk2dSprite Button(float x, bool held, bool onRelease)
	{
		var go = Scene.Inactive("Button");
		go.transform.position = new Vector3(x, 0);
		go.AddComponent<SphereCollider>();
		var sprite = go.AddComponent<tk2dSprite>();
		Scene.Wake(go.AddComponent<tk2dUIColorItem>(), "uiItem", go.AddComponent<tk2dUIItem>(), "canButtonBeHeldDown", held, "useOnReleaseInsteadOfOnUp", onRelease);
		return sprite;
	}

	[Fact]
	public void ColorItemFades()
	{
		Scene.Cam();
		var bounce = Button(-2, false, false);
		// Buttons that can be held keep onDownColor while pressed and return to white after
		// release.
		foreach (var sprite in new[] { Button(0, true, false), Button(2, true, true) })
		{
			Scene.Mouse(sprite.transform.position, true, 20);
			Assert.Equal(sprite.GetComponent<tk2dUIColorItem>().onDownColor, sprite.color);
			Scene.Mouse(sprite.transform.position, false, 10);
			Assert.Equal(Color.white, sprite.color);
		}
		Scene.Mouse(bounce.transform.position, true, 3);
		Assert.NotEqual(Color.white, bounce.color);
		Scene.Mouse(bounce.transform.position, true, 20);
		// The button that can't be held fades back to white on its own, even while the press
		// continues.
		Assert.Equal(Color.white, bounce.color);
	}

	[Fact]
	public void TabContentFollowsToggle()
	{
		Scene.Cam();
		var go = Scene.Inactive("Tab");
		go.AddComponent<SphereCollider>();
		var toggle = Scene.Wake(go.AddComponent<tk2dUIToggleButton>(), "uiItem", go.AddComponent<tk2dUIItem>());
		var content = new GameObject("Content").AddComponent<tk2dUITabContent>();
		content.toggleButton = toggle;
		for (int i = 0; i < 3; i++)
		{
			Engine.Frame();
			// The content is active only after an odd number of clicks, so here it is active only
			// at i = 1.
			Assert.Equal(i == 1, content.gameObject.activeSelf);
			Scene.Mouse(Vector3.zero, true, 1);
			Scene.Mouse(Vector3.zero, false);
		}
	}

	[Fact]
	public void ViewportPositionFollowsCamera()
	{
		var camera = Scene.Cam();
		var go = Scene.Inactive("Hud");
		var type = typeof(DalrilinCamera).Assembly.GetType("tk2dViewportPosition");
		// The type is fetched by name from the DalrilinCamera assembly and added through the
		// generic AddComponent by reflection.
		var place = (Component)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
		Scene.Wake(place, "positionViewport", new Vector3(1, 1, 0), "positionOffset", new Vector3(-1, -0.5f, 10));
		camera.transform.position = new Vector3(2, 0, -10);
		Engine.Frame();
		Assert.Equal(new Vector3(8.5f, 4.5f, 0), go.transform.position);
		ExampleScene.Set(place, "UpdateEachFrame", false);
		camera.transform.position = Vector3.zero;
		Engine.Frame();
		// With UpdateEachFrame false, moving the camera no longer moves the object.
		Assert.Equal(new Vector3(8.5f, 4.5f, 0), go.transform.position);
	}
}
