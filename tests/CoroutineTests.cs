using System.Collections;
using UnityEngine;
using Xunit;

public class CoroutineTests
{
	[Fact]
	public void SteppedOncePerFrame()
	{
		Engine.Clear();
		var owner = new GameObject("Owner").AddComponent<TestBehaviour>();
		int steps = 0;
		Coroutine.Create(owner, Count(() => steps++));
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(2, steps);
	}

	static IEnumerator Count(System.Action step)
	{
		while (true)
		{
			step();
			yield return null;
		}
	}
}

public class TestBehaviour : MonoBehaviour { }
