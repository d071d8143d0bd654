/*
 * Tests Water drops, Shelter and Waterhose on the built scene. Drop clones the water particle
 * prototype, adds Water and sets its position and velocity. The tests step frames and check how
 * drops move, grow and fade, how they wear bubble hit points down to a match, how a hose emits
 * them, and how a shelter blocks water and shots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayWaterTests
{
	static Water Drop(Vector3 at, Vector3 velocity)
	{
		var water = Game.Prototypes.Particles.Water.Clone().AddComponent<Water>();
		water.transform.position = at;
		water.Velocity = velocity;
		return water;
	}

	[Fact]
	public void WaterFliesGrowsFadesPausesAndLeavesTheBounds()
	{
		Gameplay.Build();
		var water = Drop(new Vector3(6, -4, 0), new Vector3(10, 0, 0));
		var sprite = water.GetComponent<tk2dSprite>();
		ExampleScene.Frames(1);
		// A velocity of 10 × 0.02 gives 0.2 per frame, so x 6 becomes 6.2.
		Assert.Equal(6.2f, water.transform.position.x, 4);
		Assert.Equal(0.52f, sprite.scale.x, 4);
		float alpha = sprite.color.a;
		Game.IsPaused = true;
		ExampleScene.Frames(3);
		Game.IsPaused = false;
		ExampleScene.Frames(1);
		// The three paused frames add no movement, so two live frames reach 6.4.
		Assert.Equal(6.4f, water.transform.position.x, 4);
		Assert.True(sprite.color.a < alpha);
		ExampleScene.Frames(6);
		Assert.True(water == null);
	}

	[Fact]
	public void WaterPassesOverSheltersAndWearsABubbleDownToAMatch()
	{
		var p = Gameplay.Chain("111");
		foreach (var b in p.Bubbles)
			b.W += 26;
		ExampleScene.Frames(1);
		var bubble = p.Bubbles[1];
		var at = bubble.transform.position;
		Shelter.all[0].transform.position = at;
		var water = Drop(at, Vector3.zero);
		ExampleScene.Frames(1);
		// While the shelter sits over the bubble, the drop survives and the bubble keeps its 3 hit
		// points.
		Assert.True(water != null);
		Assert.Equal(3, bubble.HitPoints);
		Shelter.all[0].transform.position = Vector3.zero;
		for (int hp = 2; hp >= 0; hp--)
		{
			ExampleScene.Frames(1);
			Assert.True(water == null);
			Assert.Equal(hp, bubble.HitPoints);
			// Each drop costs one hit point and is used up; at 0 the bubble is matched.
			Assert.Equal(hp == 0, bubble.IsMatched);
			water = Drop(at, Vector3.zero);
		}
		ExampleScene.Frames(1);
		Assert.Equal(2, p.Bubbles.Count);
		// The matched bubble is removed, leaving two bubbles and unlinking the one behind the gap.
		Assert.False(p.Bubbles[1].Linked);
		Assert.Contains(Resources.FindObjectsOfTypeAll<tk2dSprite>(), s => s.name == "Splash" && s.gameObject.activeInHierarchy);
	}

	[Fact]
	public void HoseEmitsEveryThirdStepWithinSpreadUntilItsDuration()
	{
		Gameplay.Build();
		var hose = Game.Prototypes.Waterhose.Clone().GetComponent<Waterhose>();
		hose.transform.position = new Vector3(0, -3, 0);
		hose.transform.rotation = Quaternion.Euler(0, 0, 90);
		// 0.29 s is 14.5 frames. Emitting every third step (0, 3, 6, 9, 12) gives the 5 drops
		// asserted. The paused frames before that emit nothing.
		hose.Duration = 0.29f;
		hose.Spread = 10;
		hose.MuzzleVelocity = 8;
		Game.IsPaused = true;
		ExampleScene.Frames(10);
		Game.IsPaused = false;
		Assert.Empty(Water.all);
		ExampleScene.Frames(15);
		Assert.True(hose == null);
		Assert.Equal(5, Water.all.Count);
		foreach (var water in Water.all)
		{
			Assert.InRange(water.Velocity.magnitude, 7.2f, 8.8f);
			// The bounds allow ±10% of the muzzle velocity of 8 and ±10° around the 90° rotation,
			// matching the spread of 10.
			Assert.InRange(Mathf.Atan2(water.Velocity.y, water.Velocity.x) * Mathf.Rad2Deg, 80f, 100f);
		}
	}

	[Fact]
	public void ShelterWhileEnabledBlocksWaterInItsRadiusAndShotsWithinMore()
	{
		Gameplay.Build();
		var shelter = Shelter.all.Single();
		var c = shelter.transform.position;
		var water = Drop(c + new Vector3(0.75f, 0, 0), Vector3.zero);
		var shot = new GameObject("Shot").AddComponent<ShotBubble>();
		shot.transform.position = c + new Vector3(1.05f, 0, 0);
		// Water counts at 0.75 from the centre but not at 0.85, while shots still count at 1.05
		// and not at 1.15, so shots are checked over a wider radius.
		Assert.True(Shelter.IsOverShelter(water) && Shelter.IsOverShelter(shot));
		water.transform.position = c + new Vector3(0.85f, 0, 0);
		shot.transform.position = c + new Vector3(1.15f, 0, 0);
		Assert.False(Shelter.IsOverShelter(water) || Shelter.IsOverShelter(shot));
		water.transform.position = c;
		shelter.enabled = false;
		Assert.False(Shelter.IsOverShelter(water));
		shelter.enabled = true;
		Assert.True(Shelter.IsOverShelter(water));
	}
}
