/*
 * Runs one scripted session with Random seeded to 1: builds the scene, counts shots through
 * GameShoot.OnShoot, lets 150 frames pass and prints the wave, then clicks PlatformB and the
 * playfield, each as a one-frame press and release, and prints the platform, the shot count and
 * the label texts before and after LanguageID is raised by one.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs frames with a scripted mouse and prints what happened.
/// </summary>
public static class Program
{
	public static void Main()
	{
		UnityEngine.Random.InitState(1);
		ExampleScene.Build();
		int shots = 0;
		GameShoot.OnShoot += () => shots++;

		ExampleScene.Frames(150);
		Print("After 3 s");

		ExampleScene.Mouse(ExampleScene.PlatformB.transform.position, true);
		// One frame of press is enough, since GameShoot reads GetMouseButtonDown, which is true
		// only on the frame the press starts.
		ExampleScene.Frames(1);
		ExampleScene.Mouse(ExampleScene.PlatformB.transform.position, false);
		ExampleScene.Frames(40);
		Console.WriteLine("Platform: " + Platform.Current.name + ", character at " + Game.Character.transform.position);

		ExampleScene.Mouse(ExampleScene.Playfield.transform.position, true);
		ExampleScene.Frames(1);
		ExampleScene.Mouse(ExampleScene.Playfield.transform.position, false);
		ExampleScene.Frames(1);
		Console.WriteLine("Shots: " + shots);

		Console.WriteLine("Texts: " + string.Join(", ", ExampleScene.Labels.Select(l => l.text)));
		DalrilinLocale.LanguageID++;
		Console.WriteLine("Texts in language " + DalrilinLocale.LanguageID + ": " + string.Join(", ", ExampleScene.Labels.Select(l => l.text)));
	}

	static void Print(string when)
	{
		var pathway = Pathway.all[0];
		Console.WriteLine(when + ": wave " + Game.CurrentWave + ", " + pathway.Bubbles.Count + " bubbles on the track, "
			+ pathway.BubblesRemaining + " still to come, intro " + (GameIntro.Instance.enabled ? "on" : "off"));
		foreach (var bubble in pathway.Bubbles.Take(5))
			Console.WriteLine("  " + bubble.name + " W " + bubble.W.ToString("F2") + " at " + bubble.transform.position);
	}
}
