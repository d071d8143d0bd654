/*
 * Tests power-ups cast through PowerUp.GetByID on the built scene, with ranks stored in
 * PlayerPrefs under "PowerUpRank" plus the id. The tests check how stop and reverse move the
 * chain, the cooldowns per rank, the special shots placed as inactive children of the GameShoot
 * object, and the water hose flow from cast to release.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayPowerUpTests
{
	[Fact]
	public void StopHaltsTheChainForTheRanksDurationNotCountingPause()
	{
		var p = Gameplay.Build();
		PlayerPrefs.SetInt("PowerUpRank0", 1);
		// The 150 frames let the wave roll in before the cast.
		ExampleScene.Frames(150);
		PowerUp.GetByID(0).Cast();
		float w = p.Bubbles[0].W;
		Game.IsPaused = true;
		ExampleScene.Frames(50);
		Game.IsPaused = false;
		// At rank 1, stop lasts 4 s, or 200 frames. The 50 paused frames don't count, so after 195
		// live frames the chain is still halted, and 10 more frames let it move.
		ExampleScene.Frames(195);
		Assert.Equal(w, p.Bubbles[0].W);
		ExampleScene.Frames(10);
		Assert.True(p.Bubbles[0].W > w);
	}

	[Fact]
	public void ReverseRunsTheChainBackward()
	{
		var p = Gameplay.Build();
		ExampleScene.Frames(150);
		float w = p.Bubbles[19].W;
		PowerUp.GetByID(1).Cast();
		ExampleScene.Frames(50);
		// The 50 frames are one second, so the tail should have moved back about 6 units.
		Assert.InRange(p.Bubbles[19].W, w - 6.2f, w - 5.8f);
	}

	[Fact]
	public void RankIndexesCooldownsAndSpecialShotCounts()
	{
		Gameplay.Build();
		for (int id = 0; id < 7; id++)
			PlayerPrefs.SetInt("PowerUpRank" + id, id % 3);
		float[] cooldowns = { 20, 22, 11, 15, 18, 24, 30 };
		for (int id = 0; id < 7; id++)
		{
			Assert.Equal(cooldowns[id], PowerUp.GetByID(id).Cooldown);
			// Only ids 2 and above start their cooldown after the shot.
			Assert.Equal(id >= 2, PowerUp.GetByID(id).CooldownAfterShot);
		}
		var held = GameShoot.Instance.transform;
		string[] names = { "ColorPowder", "PaintBucket", "Rainbow", "ColorWipe" };
		int[] counts = { 3, 1, 2, 2 };
		for (int k = 0; k < 4; k++)
		{
			int before = held.childCount;
			PowerUp.GetByID(k + 2).Cast();
			Assert.Equal(before + counts[k], held.childCount);
			for (int c = before; c < held.childCount; c++)
				Assert.True(held.GetChild(c).name == names[k] && !held.GetChild(c).gameObject.activeSelf);
		}
	}

	[Fact]
	public void WaterhoseWaitsForTheShotSpraysAndBlocksUntilRelease()
	{
		Gameplay.Build();
		ExampleScene.Frames(1);
		var power = PowerUp.GetByID(6);
		power.Cast();
		ExampleScene.Frames(1);
		var hose = Game.Character.Grip.GetComponentsInChildren<Waterhose>().Single();
		Assert.False(hose.enabled);
		// The first cast parks a disabled hose in the grip and blocks normal shooting.
		Assert.True(GameShoot.Blocked);
		power.Cast();
		ExampleScene.Frames(1);
		Assert.Equal(6, hose.Duration, 3);

		var field = ExampleScene.Playfield.transform.position;
		ExampleScene.Mouse(field, true);
		ExampleScene.Frames(5);
		Assert.True(hose.enabled);
		Assert.NotEmpty(Water.all);
		// 310 frames are 6.2 s, past the 6 s duration, so the hose is destroyed. Shooting stays
		// blocked until the mouse is released.
		ExampleScene.Frames(310);
		Assert.True(hose == null);
		Assert.True(GameShoot.Blocked);
		ExampleScene.Mouse(field, false);
		ExampleScene.Frames(3);
		Assert.False(GameShoot.Blocked);
	}
}
