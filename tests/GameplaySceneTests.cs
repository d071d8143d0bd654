/*
 * Gameplay rebuilds the example scene for each test. It clears PlayerPrefs and seeds Random with
 * 7, so spawns repeat, and returns the scene's pathway; Chain and Click build on it.
 * GameplaySceneTests checks that the pathway runs and pauses, that platform clicks move the
 * character, when a press shoots, the config values loaded from file, and the pause events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The example scene, built fresh for each gameplay test.</summary>
public static class Gameplay
{
	public static Pathway Build()
	{
		// Clearing prefs keeps ranks and stats from earlier tests out of this one.
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		ExampleScene.Build();
		// Single throws unless the scene holds exactly one pathway.
		return Pathway.all.Single();
	}

	/// <summary>A halted chain, one bubble a colour digit, 4 apart from W 0; the wave is spawned.</summary>
	public static Pathway Chain(string colours)
	{
		var p = Build();
		Game.config.levels[0].bubbles = new[] { 1, 1 };
		ExampleScene.Frames(1);
		for (int i = 1; i < colours.Length; i++)
			p.SpawnBubble(true);
		for (int i = 0; i < colours.Length; i++)
		{
			p.Bubbles[i].name = "#" + colours[i];
			// Bubble i is placed at W 4 × i, so "012" gives 0, 4 and 8.
			p.Bubbles[i].W = 4 * i;
		}
		GamePathways.ChainSpeedModifier(0, 100);
		return p;
	}

	/// <summary>
	/// Holds the press for the given number of frames, then releases and steps one more frame so
	/// the release is handled.
	/// </summary>
	public static void Click(Vector3 world, int held = 1)
	{
		ExampleScene.Mouse(world, true);
		ExampleScene.Frames(held);
		ExampleScene.Mouse(world, false);
		ExampleScene.Frames(1);
	}
}

public class GameplaySceneTests
{
	[Fact]
	public void PathwaySpawnsTheWaveRunsAtLevelSpeedAcrossPiecesAndPauses()
	{
		var p = Gameplay.Build();
		ExampleScene.Frames(150);
		Assert.Equal(20, p.Bubbles.Count);
		Assert.Equal(55, p.BubblesRemaining);
		Assert.False(GameIntro.Instance.enabled);
		for (int i = 1; i < 20; i++)
			Assert.Equal(p.Bubbles[i - 1].W + 4, p.Bubbles[i].W, 3);
		var tail = p.Bubbles[19];
		Assert.True((p.GetInterpolatedPosition(tail.W) - tail.transform.position).magnitude < 1e-4f);
		var piece0 = p.gameObject.FindChild("#0").GetComponent<tk2dPath>();
		var piece1 = p.gameObject.FindChild("#1").GetComponent<tk2dPath>();
		// W continues across pieces: a W of 10 past piece #0's point count lands 10 into piece #1.
		Assert.True((p.GetInterpolatedPosition(piece0.Path.Count + 10) - piece1.GetInterpolatedPosition(10)).magnitude < 1e-4f);

		Game.config.levels[0].speed = 1.5f;
		float w = p.Bubbles[0].W;
		ExampleScene.Frames(1);
		// A level speed of 1.5 moves the head 0.06 in one frame.
		Assert.Equal(w + 0.06f, p.Bubbles[0].W, 4);
		Game.IsPaused = true;
		ExampleScene.Frames(5);
		Game.IsPaused = false;
		GamePathways.ChainSpeedModifier(0.5f, 1);
		ExampleScene.Frames(1);
		// The paused frames add nothing, and the 0.5 modifier halves the step to 0.03, for a total
		// of 0.09.
		Assert.Equal(w + 0.09f, p.Bubbles[0].W, 4);
	}

	[Fact]
	public void ClickOnAnotherPlatformMovesCharacterAndPreviewsAndHoldsShooting()
	{
		Gameplay.Build();
		var a = ExampleScene.PlatformA.GetComponent<Platform>();
		var b = ExampleScene.PlatformB.GetComponent<Platform>();
		Gameplay.Click(a.transform.position);
		Assert.Same(a, Platform.Current);
		Assert.True(GameShoot.Instance.enabled);

		a.Next.spriteId = 5;
		Gameplay.Click(b.transform.position);
		Assert.Same(b, Platform.Current);
		Assert.False(GameShoot.Instance.enabled);
		Assert.Equal(5, b.Next.spriteId);
		Assert.True(b.Next.gameObject.activeSelf && b.Nexter.gameObject.activeSelf);
		// The next-bubble preview moves from platform a to platform b, keeping its sprite.
		Assert.False(a.Next.gameObject.activeSelf || a.Nexter.gameObject.activeSelf);
		ExampleScene.Frames(40);
		// After 40 frames the character has reached b and shooting is enabled again.
		Assert.True(GameShoot.Instance.enabled);
		Assert.Same(b.transform, Game.Character.transform.parent);
		Assert.True((Game.Character.transform.position - b.transform.position).magnitude < 1e-3f);
	}

	[Fact]
	public void PressOnPlayfieldShootsUnlessOverItemDisabledOrPaused()
	{
		Gameplay.Build();
		int shots = 0;
		System.Action count = () => shots++;
		GameShoot.OnShoot += count;
		var field = ExampleScene.Playfield.transform.position;
		Gameplay.Click(field, 3);
		Gameplay.Click(ExampleScene.PlatformA.transform.position);
		GameShoot.Blocked = true;
		Gameplay.Click(field);
		GameShoot.Blocked = false;
		GameShoot.Instance.enabled = false;
		Gameplay.Click(field);
		GameShoot.Instance.enabled = true;
		Game.IsPaused = true;
		Gameplay.Click(field);
		Game.IsPaused = false;
		GameShoot.OnShoot -= count;
		Assert.Equal(2, shots);
	}

	[Fact]
	public void ConfigsLoadFromFileAndPauseRaisesEvents()
	{
		Gameplay.Build();
		Assert.Equal(1.2f, Game.config.levels[1].speed);
		Assert.Equal(50, Game.config.scorePerCombo);
		Assert.Equal(12, Pathway.config.speedJoinIn);
		Assert.Equal(3, PathwayBubble.config.hitpoints);
		Assert.Equal(4, PowerUpStop.config.duration[1]);
		Assert.Equal(-4, PowerUpReverse.config.speed[2]);
		Assert.Equal(1.25f, PowerUpColorPowder.config.range[1]);
		Assert.Equal(3, PowerUpPaintBucket.config.count[2]);
		Assert.Equal(18, PowerUpRainbow.config.cooldown[1]);
		Assert.Equal(2, PowerUpColorWipe.config.count[2]);
		Assert.Equal(6, PowerUpWaterhose.config.spread[2]);

		string log = "";
		System.Action pause = () => log += "P", resume = () => log += "R";
		Game.OnPause += pause;
		Game.OnResume += resume;
		Game.IsPaused = true;
		Game.IsPaused = true;
		Game.IsPaused = false;
		Game.OnPause -= pause;
		Game.OnResume -= resume;
		// Setting IsPaused to true a second time raises no second OnPause, so the events fire only
		// on a change.
		Assert.Equal("PR", log);
	}
}
