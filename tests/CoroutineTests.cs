/*
 * Tests the engine's Coroutine scheduler. Each test starts a small iterator routine on a
 * TestBehaviour owner, steps frames, and checks the log the routine wrote. The helper iterators
 * record either Time.time or names, so the tests can tell in which frame each step ran. The tests
 * cover per-frame stepping, waiting on a float, on a nested routine, on another Coroutine and on a
 * WWW, pausing and dropping with the owner, and rejection of unsupported yield values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class CoroutineTests
{
	readonly TestBehaviour owner;

	public CoroutineTests()
	{
		// The engine is cleared before the owner is created, so every test starts its frames from
		// a fresh engine state.
		Engine.Clear();
		owner = new GameObject("Owner").AddComponent<TestBehaviour>();
	}

	static IEnumerator Steps(List<float> log)
	{
		while (true)
		{
			log.Add(Time.time);
			yield return null;
		}
	}

	static IEnumerator Frames(List<string> log, string name, int n)
	{
		for (int i = 0; i < n; i++)
			yield return null;
		log.Add(name);
	}

	static IEnumerator Chain(List<string> log, Coroutine other)
	{
		float start = Time.time;
		yield return 0.1f;
		// Only a bool is logged, so a failed wait shows up as "waited False". The window accepts
		// 0.1 s, allowing for float error, up to eight 0.02 s frames.
		log.Add("waited " + (Time.time - start >= 0.0999f && Time.time - start < 0.161f));
		yield return Frames(log, "inner", 2);
		log.Add("after inner");
		yield return other;
		log.Add("after other");
	}

	static IEnumerator Load(string url, Action<string> done)
	{
		var www = new WWW(url);
		yield return www;
		done(www.isDone ? www.text : "early");
	}

	static IEnumerator Yield(object value)
	{
		yield return value;
	}

	[Fact]
	public void SteppedOncePerFrame()
	{
		var log = new List<float>();
		Coroutine.Create(owner, Steps(log));
		ExampleScene.Frames(3);
		// The assertion expects the first step at time 0 and Time.time to advance 0.02 per frame.
		Assert.Equal(new[] { 0f, 0.02f, 0.04f }, log);
	}

	[Fact]
	public void WaitsForFloatRoutineAndCoroutine()
	{
		var log = new List<string>();
		var other = Coroutine.Create(owner, Frames(log, "other", 15));
		Coroutine.Create(owner, Chain(log, other));
		ExampleScene.Frames(25);
		// Trace: Chain waits 0.1 s and then two frames for the inner routine, which is well inside
		// the 15 frames "other" needs. So "inner" and "after inner" come before "other", and
		// "after other" only follows it.
		Assert.Equal(new[] { "waited True", "inner", "after inner", "other", "after other" }, log);
	}

	[Fact]
	public void WwwIsWaitedFor()
	{
		var path = Path.GetTempFileName();
		File.WriteAllText(path, "hello");
		string text = null;
		Coroutine.Create(owner, Load(new Uri(path).AbsoluteUri, s => text = s));
		// The file is loaded through a file URI. The loop polls up to 5000 frames with a 1 ms
		// sleep each, giving the load real time to complete between frames.
		for (int i = 0; i < 5000 && text == null; i++)
		{
			Engine.Frame();
			Thread.Sleep(1);
		}
		File.Delete(path);
		Assert.Equal("hello", text);
	}

	[Fact]
	public void PausedWhileOwnerOffDroppedIfDestroyed()
	{
		var log = new List<float>();
		Coroutine.Create(owner, Steps(log));
		Engine.Frame();
		owner.enabled = false;
		ExampleScene.Frames(2);
		owner.enabled = true;
		owner.gameObject.SetActive(false);
		ExampleScene.Frames(2);
		// Disabling the component and deactivating its GameObject both pause the routine. It logs
		// once in the first frame and not at all in the next four.
		Assert.Single(log);
		owner.gameObject.SetActive(true);
		Engine.Frame();
		Assert.Equal(2, log.Count);
		// After DestroyImmediate the routine is dropped, so the count stays at two.
		UnityEngine.Object.DestroyImmediate(owner.gameObject);
		ExampleScene.Frames(2);
		Assert.Equal(2, log.Count);
	}

	[Fact]
	public void OtherYieldedTypeThrows()
	{
		Coroutine.Create(owner, Yield("text"));
		Assert.Throws<NotSupportedException>(() => Engine.Frame());
	}
}
