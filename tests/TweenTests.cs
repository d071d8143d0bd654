/*
 * Tests the tween coroutines for move, rotate, scale, 2D scale, fade and text count. Each test
 * starts tweens on fresh objects and steps enough frames for them to finish. The tests check the
 * end values, whether the z position is kept, replacement of a running move, and zero-time writes.
 */
using UnityEngine;
using Xunit;

public class TweenTests
{
	public TweenTests()
	{
		Engine.Clear();
	}

	[Fact]
	public void MoveKeepsZAndReplacesOld()
	{
		var go = new GameObject("Ball");
		go.transform.localPosition = new Vector3(0, 0, 5);
		// The second Move replaces this one before it ends, and the z of 5 is kept even though the
		// target z is 9.
		MoveCoroutine.Move(go, new Vector3(10, 10, 9), 1);
		ExampleScene.Frames(5);
		MoveCoroutine.Move(go, new Vector3(1, 2, 9), 0.2f);
		ExampleScene.Frames(60);
		Assert.Equal(new Vector3(1, 2, 5), go.transform.localPosition);
	}

	[Fact]
	public void EachTweenLandsOnItsEnd()
	{
		GameObject acc = new GameObject(), dec = new GameObject(), swift = new GameObject();
		GameObject rot = new GameObject(), scale = new GameObject(), fade = new GameObject();
		var sprite = new GameObject().AddComponent<tk2dSprite>();
		var child = new GameObject().AddComponent<tk2dTextMesh>();
		child.transform.parent = fade.transform;
		var to = new Vector3(4, 0, 0);
		MoveCoroutine.Accelerate(acc, to, 0.5f);
		MoveCoroutine.Decelerate(dec, to, 0.5f);
		MoveCoroutine.Swift(swift, to, 0.5f);
		RotateCoroutine.Rotate(rot, new Vector3(0, 0, 90), 0.5f);
		ScaleCoroutine.Scale(scale, Vector3.one, new Vector3(2, 3, 1), 0.5f);
		Scale2DCoroutine.Scale(sprite, new Vector2(1, 1), new Vector2(2, 3), 0.5f);
		FadeCoroutine.Fade(fade, 1, 0.25f, 0.5f);
		// 30 frames are 0.6 s, longer than every 0.5 s tween, so each must end exactly on its
		// target.
		ExampleScene.Frames(30);
		Assert.Equal(to, acc.transform.localPosition);
		Assert.Equal(to, dec.transform.localPosition);
		Assert.Equal(to, swift.transform.localPosition);
		Assert.Equal(90, rot.transform.localEulerAngles.z, 3);
		Assert.Equal(new Vector3(2, 3, 1), scale.transform.localScale);
		Assert.Equal(new Vector2(2, 3), (Vector2)sprite.scale);
		// The fade reaches the text mesh under the faded object.
		Assert.Equal(0.25f, child.color.a);
	}

	[Fact]
	public void CountFormatsAndZeroTimeWritesAtOnce()
	{
		var text = new GameObject("Score").AddComponent<tk2dTextMesh>();
		TextCoroutine.Count(text, "Score {0}", 0, 100, 0.5f);
		ExampleScene.Frames(30);
		Assert.Equal("Score 100", text.text);
		TextCoroutine.Count(text, "Score {0}", 100, 5, 0);
		// With time 0, the value is written in the same call, with no frame stepped.
		Assert.Equal("5", text.text);
	}
}
