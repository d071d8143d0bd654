/*
 * Tests TryMatch and TryMatchRainbow on fixed colour strings. Matched renders each bubble as 1 if
 * matched and 0 otherwise, so the results read against the input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayMatchTests
{
	static string Matched(Pathway p)
	{
		return string.Concat(p.Bubbles.Select(b => b.IsMatched ? 1 : 0));
	}

	[Fact]
	public void TryMatchClearsThreeOrMoreScoresWithChainAndFewerResetChain()
	{
		var p = Gameplay.Chain("01112220");
		// At index 2 of "01112220", the run of three colour-1 bubbles at indices 1 to 3 is
		// matched, scoring 3 × 10. Bubble 4, behind the gap, is unlinked.
		p.TryMatch(2);
		Assert.Equal("01110000", Matched(p));
		Assert.False(p.Bubbles[4].Linked);
		Assert.Equal(30, Game.Score);
		p.TryMatch(5);
		Assert.Equal("01111110", Matched(p));
		// The second run of three scores 30 × chain 2 = 60. It is shown as "+30 x2" in colour 2.
		Assert.Equal(30 + 60, Game.Score);
		Assert.Equal(2, Game.Chain);
		Assert.Equal(3, Game.Matched[1]);
		Assert.Equal(3, Game.Matched[2]);
		Assert.Equal(PathwayBubble.colors[2], Resources.FindObjectsOfTypeAll<tk2dTextMesh>().Single(t => t.text == "+30 x2").color);
		Assert.Contains(DalrilinAudio.Instance.gameObject.GetComponentsInChildren<AudioSource>(), s => s.clip.name == "Match2");

		// Index 0 is a run of one, so nothing matches, the chain resets to 0 and the score is
		// unchanged.
		p.TryMatch(0);
		Assert.Equal(0, Game.Chain);
		Assert.Equal(90, Game.Score);
		Assert.Equal("01111110", Matched(p));
	}

	[Fact]
	public void TryMatchRainbowJoinsTheRunsOnBothSidesWhateverColours()
	{
		var p = Gameplay.Chain("0112203");
		// A rainbow at index 3 joins the colour-1 run at indices 1 to 2 with the colour-2 run at 3
		// to 4. All four are counted under colour 2.
		p.TryMatchRainbow(Vector3.zero, 3);
		Assert.Equal("0111100", Matched(p));
		Assert.Equal(40, Game.Score);
		Assert.Equal(4, Game.Matched[2]);
		Assert.Equal(1, Game.Chain);
	}
}
