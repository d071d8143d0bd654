/*
 * Tests how bubbles on a pathway spawn, link, close gaps, roll back toward their colour and get
 * cleared. Each test builds its chain through Gameplay.Chain. It then edits positions (W), link
 * flags or the level config before stepping frames. The expected W values come from per-frame
 * speeds, with one frame being 0.02 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayChainTests
{
	[Fact]
	public void SpawnLinksBehindHeadStartsNewGroupAndKeepsColourByChance()
	{
		var p = Gameplay.Chain("0");
		Game.config.levels[0].bubbles = new[] { 9, 1 };
		p.Bubbles[0].W = 10;
		ExampleScene.Frames(1);
		// A bubble is inserted at index 0 at W 0. The head, still far ahead at W 10, is left
		// unlinked and starts a new group.
		Assert.Equal(0, p.Bubbles[0].W);
		Assert.False(p.Bubbles[1].Linked);
		ExampleScene.Frames(1);
		// The next inserted bubble sits one spacing (4) behind at -4, and the bubble at W 0 behind
		// the head is now linked.
		Assert.Equal(-4, p.Bubbles[0].W);
		Assert.True(p.Bubbles[1].Linked);
		ExampleScene.Frames(1);
		Assert.Equal(3, p.Bubbles.Count);

		Game.config.levels[0].chancesSame[0] = 100;
		for (int i = 0; i < 8; i++)
			p.SpawnBubble(true);
		// With chancesSame at 100, every spawned bubble keeps its neighbour's name, which carries
		// the colour. At 0 the first eight must differ somewhere.
		Assert.Single(p.Bubbles.Take(8).Select(b => b.name).Distinct());
		Game.config.levels[0].chancesSame[0] = 0;
		for (int i = 0; i < 8; i++)
			p.SpawnBubble(true);
		Assert.True(p.Bubbles.Take(8).Select(b => b.name).Distinct().Count() > 1);
	}

	[Fact]
	public void LinkedBubbleFollowsAndOverlapClosesAtJoinInSpeed()
	{
		var p = Gameplay.Chain("012");
		p.Bubbles[1].W = 5;
		p.Bubbles[2].Linked = false;
		p.Bubbles[2].W = 7;
		ExampleScene.Frames(1);
		// The linked bubble snaps to 4, one spacing behind bubble 0.
		Assert.Equal(4, p.Bubbles[1].W);
		// The unlinked bubble closes in at the join-in speed: 12 × 0.02 = 0.24, so 7 becomes 7.24.
		Assert.Equal(7.24f, p.Bubbles[2].W, 4);
		Assert.False(p.Bubbles[2].Linked);
		ExampleScene.Frames(4);
		Assert.True(p.Bubbles[2].Linked);
		// Four more steps would give 7.24 + 0.96 = 8.2. The bubble stops at 8, one spacing behind,
		// and links instead of overshooting.
		Assert.Equal(8, p.Bubbles[2].W);
	}

	[Fact]
	public void DetachedBubbleRollsBackOnlyTowardItsOwnColour()
	{
		var p = Gameplay.Chain("0110");
		p.Bubbles[2].Linked = p.Bubbles[3].Linked = false;
		p.Bubbles[2].W = 20;
		p.Bubbles[3].W = 30;
		ExampleScene.Frames(1);
		Assert.True(p.IsPulling);
		// Bubble 2 (colour 1) rolls back toward bubble 1, which has the same colour. Bubble 3
		// (colour 0) has a colour-1 neighbour, so it stays at 30.
		Assert.Equal(19.988f, p.Bubbles[2].W, 4);
		Assert.Equal(0.57f, p.Bubbles[2].Pull, 4);
		Assert.Equal(30, p.Bubbles[3].W);
	}

	[Fact]
	public void RolledBackBubbleKnocksTheChainAndMakesAComboThatIsCleared()
	{
		var p = Gameplay.Chain("2111122");
		p.Bubbles[3].Linked = false;
		for (int i = 3; i < 7; i++)
			p.Bubbles[i].W += 1;
		Game.Chain = 1;
		for (int i = 0; i < 100 && Game.Score == 0; i++)
			ExampleScene.Frames(1);
		// Four matched bubbles at 10 each give 40, plus 50 for the one combo.
		Assert.Equal(40 + 50, Game.Score);
		Assert.Equal(1, Game.Combo);
		Assert.Equal(1, Game.Chain);
		Assert.Equal("0111100", string.Concat(p.Bubbles.Select(b => b.IsMatched ? 1 : 0)));
		Assert.True(p.Bubbles[3].Linked && p.Bubbles[3].Pull == 0);
		Assert.True(p.Bubbles[0].Pull > 0);

		ExampleScene.Frames(1);
		// One frame later the four matched bubbles are removed, leaving the three colour-2
		// bubbles.
		Assert.Equal("#2 #2 #2", string.Join(" ", p.Bubbles.Select(b => b.name)));
		Assert.True(p.Bubbles[0].W < 0);
		Assert.Equal(4, PlayerPrefs.GetInt("MadeMatches"));
		Assert.Equal(4, PlayerPrefs.GetInt("ClearedBall1"));
		Assert.Equal(4, PlayerPrefs.GetInt("StatsMatch"));
		Assert.Contains(Resources.FindObjectsOfTypeAll<tk2dSprite>(), s => s.name == "Poof" && s.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TailPushedBehindTheStartIsShiftedBackAndTheIntroRuns()
	{
		var p = Gameplay.Chain("012");
		Game.config.levels[0].bubbles = new[] { 9, 1 };
		foreach (var b in p.Bubbles)
			b.W -= 20;
		ExampleScene.Frames(1);
		// The chain is shifted as a whole so the 4-unit spacing holds: the tail sits at 0.01 and
		// the head at 0.01 - 8 = -7.99.
		Assert.Equal(0.01f, p.Bubbles[2].W, 4);
		Assert.Equal(-7.99f, p.Bubbles[0].W, 4);
		Assert.True(GameIntro.Instance.enabled);
		ExampleScene.Frames(1);
		// While the intro runs, the head advances 0.8 in a frame.
		Assert.Equal(-7.99f + 0.8f, p.Bubbles[0].W, 4);
	}

	[Fact]
	public void ClearedWaveAdvancesWithOnNextWaveAndTheNextWaveSpawns()
	{
		var p = Gameplay.Chain("0");
		Game.config.levels[0].bubbles = new[] { 1, 2 };
		int waves = 0;
		System.Action next = () => waves++;
		Game.OnNextWave += next;
		// Matching the only bubble clears the wave. OnNextWave then fires once, and the next wave
		// spawns two bubbles.
		p.Bubbles[0].Match();
		ExampleScene.Frames(3);
		Game.OnNextWave -= next;
		Assert.Equal(1, waves);
		Assert.Equal(1, Game.CurrentWave);
		Assert.Equal(2, p.Bubbles.Count);
		Assert.Equal(0, p.BubblesRemaining);
	}
}
