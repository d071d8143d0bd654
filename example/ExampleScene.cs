/*
 * Assembles the demo scene by hand: a camera, audio clips, two language files, inactive prototypes
 * for the game to copy, two platforms with the character on the first, the Game object with its
 * power-ups and helpers, a two-piece pathway, a shelter, a playfield and three localized labels.
 * Fields that a scene file would fill are set through Set before Root is activated. The static
 * fields keep handles for Program, which then drives play through Mouse and Frames.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the scene that Unity would load: every object is made under an inactive root, its
/// fields are set as the scene file would set them, then the root wakes them in order.
/// </summary>
public static class ExampleScene
{
	/// <summary>
	/// Static so that Program can aim the mouse at the platforms and playfield after Build returns;
	/// each Build replaces them.
	/// </summary>
	public static GameObject Root, PlatformA, PlatformB, Playfield;
	/// <summary>
	/// Filled in the order Play, Level, Score, and cleared first so a second Build does not keep
	/// the old meshes.
	/// </summary>
	public static List<tk2dTextMesh> Labels = new List<tk2dTextMesh>();

	public static void Build()
	{
		Engine.Clear();
		Root = new GameObject("Scene");
		// Inactive while children are added and fields are set, so no component wakes with empty
		// serialized fields; Game.Awake, for one, reads configFile and prototypes.
		Root.SetActive(false);

		var camera = Make("Camera", Root);
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<tk2dCamera>();
		camera.AddComponent<DalrilinCamera>();
		// Main.Awake takes its Bounds from Camera.main, which is why the camera is made first.
		Make("Main", Root).AddComponent<Main>();

		var audio = Make("DalrilinAudio", Root).AddComponent<DalrilinAudio>();
		var sounds = new List<string> { "Impact0", "Impact1", "StopCast", "ReverseCast", "WaterhoseLoop" };
		// Adds Match1 to Match11, so listSound gets 5 + 11 = 16 clips.
		for (int i = 1; i <= 11; i++)
			sounds.Add("Match" + i);
		audio.listSound.AddRange(sounds.Select(Clip));
		// Distinct keeps one clip per name when Voice.voices repeats a name.
		audio.listVoice.AddRange(Voice.voices.Distinct().Select(Clip));

		var locale = Make("DalrilinLocale", Root).AddComponent<DalrilinLocale>();
		Set(locale, "languageFiles", new[] { Text("Languages", "English.json"), Text("Languages", "French.json") });

		var prototypes = Make("Prototypes", Root);
		// Inactive, so the templates take no part in play; GameFX and FloatingText work with
		// copies of them.
		prototypes.SetActive(false);
		var set = new Game.PrototypeSet();
		// One sprite per entry of PathwayBubble.colors, named #0 to #5 for its six colours and
		// tinted alike, so the same index picks a prototype and its colour.
		set.Bubbles = Enumerable.Range(0, PathwayBubble.colors.Length).Select(i => Sprite("#" + i, prototypes, PathwayBubble.colors[i])).ToArray();
		set.PowerUpBubbles = new Game.PowerUpBubbleSet();
		set.PowerUpBubbles.ColorPowder = Sprite("ColorPowder", prototypes, Color.white);
		set.PowerUpBubbles.PaintBucket = Sprite("PaintBucket", prototypes, Color.white);
		set.PowerUpBubbles.Rainbow = Sprite("Rainbow", prototypes, Color.white);
		set.PowerUpBubbles.ColorWipe = Sprite("ColorWipe", prototypes, Color.white);
		set.Particles = new Game.ParticleSet();
		set.Particles.Water = Sprite("Water", prototypes, new Color(0.3f, 0.5f, 1f));
		set.Particles.Poof = Sprite("Poof", prototypes, Color.white);
		set.Particles.Splash = Sprite("Splash", prototypes, Color.white);
		set.Particles.Rainbow = Sprite("RainbowRay", prototypes, Color.white);
		set.Waterhose = Make("Waterhose", prototypes);
		set.Waterhose.AddComponent<Waterhose>();
		Make("Muzzle", set.Waterhose).transform.localPosition = new Vector3(0.5f, 0, 0);
		var score = Make("Score", prototypes);
		// FloatingText.Clone reads the tk2dTextMesh on the copy, so the text mesh must sit beside
		// FloatingText.
		score.AddComponent<tk2dTextMesh>();
		set.FloatingTexts = new Game.FloatingTextSet();
		set.FloatingTexts.Score = score.AddComponent<FloatingText>();

		PlatformA = MakePlatform("PlatformA", new Vector3(-3, -3.5f, 0));
		PlatformB = MakePlatform("PlatformB", new Vector3(3, -3.5f, 0));
		var character = Make("Character", PlatformA).AddComponent<Character>();
		// facing is a private serialized field with only a getter, so reflection is the way to
		// give the character 90 degrees.
		Set(character, "facing", 90f);
		// Character.Awake looks this child up by the exact name Grip.
		Make("Grip", character.gameObject).transform.localPosition = new Vector3(0, 0.3f, 0);

		var game = Make("Game", Root);
		game.AddComponent<Game>();
		Set(game.GetComponent<Game>(), "configFile", Text("config.json"));
		Set(game.GetComponent<Game>(), "prototypes", set);
		Set(game.GetComponent<Game>(), "character", character);
		game.AddComponent<PowerUpStop>();
		game.AddComponent<PowerUpReverse>();
		game.AddComponent<PowerUpColorPowder>();
		game.AddComponent<PowerUpPaintBucket>();
		game.AddComponent<PowerUpRainbow>();
		game.AddComponent<PowerUpColorWipe>();
		game.AddComponent<PowerUpWaterhose>();
		// These three are singletons; adding them here lets Instance find them instead of making
		// new GameObjects.
		game.AddComponent<GamePathways>();
		game.AddComponent<GameIntro>();
		game.AddComponent<GameShoot>();

		var pathway = Make("Pathway", Root);
		Piece(pathway, 0, new Vector3(-7, 4, 0), new Vector3(6, 4, 0), new Vector3(6, 1, 0));
		// Piece 1 starts at (6, 1), where piece 0 ends, so the two paths meet.
		Piece(pathway, 1, new Vector3(6, 1, 0), new Vector3(-5, 1, 0), new Vector3(-5, -1, 0));
		pathway.AddComponent<Pathway>();

		var shelter = Make("Shelter", Root);
		shelter.transform.position = new Vector3(0, 2.5f, 0);
		shelter.AddComponent<SphereCollider>().radius = 0.8f;
		shelter.AddComponent<Shelter>();

		Playfield = Make("Playfield", Root);
		// It has no collider, while the platforms and shelter have sphere colliders; Program
		// presses here to shoot and on PlatformB to move.
		Playfield.transform.position = new Vector3(0, -1.5f, 0);
		Labels.Clear();
		foreach (var key in new[] { "Play", "Level", "Score" })
		{
			var label = Make("Label" + key, Root);
			Labels.Add(label.AddComponent<tk2dTextMesh>());
			Set(label.AddComponent<tk2dTextMeshLocalizer>(), "key", key);
		}

		// Activating the root wakes every component under it, except those under the still
		// inactive Prototypes.
		Root.SetActive(true);
	}

	/// <summary>Presses, or releases, the stand-in mouse over a world position.</summary>
	public static void Mouse(Vector3 world, bool pressed)
	{
		Input.SetMouse(Camera.main.WorldToScreenPoint(world), pressed);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	/// <summary>Sets a field, private and base-class ones too, as a scene load would.</summary>
	public static void Set(object target, string field, object value)
	{
		// Walks up the base types because GetField on a derived type does not return a private
		// field declared in a base class; the field must exist somewhere in the chain, or t runs
		// out to null and the next GetField throws.
		const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		var t = target.GetType();
		while (t.GetField(field, flags) == null)
			t = t.BaseType;
		t.GetField(field, flags).SetValue(target, value);
	}

	static GameObject Make(string name, GameObject parent)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Sprite(string name, GameObject parent, Color color)
	{
		var go = Make(name, parent);
		go.AddComponent<tk2dSprite>().color = color;
		return go;
	}

	static GameObject MakePlatform(string name, Vector3 position)
	{
		var platform = Make(name, Root);
		platform.transform.position = position;
		platform.AddComponent<SphereCollider>().radius = 0.7f;
		platform.AddComponent<tk2dUIItem>();
		Sprite("Next", platform, Color.white).transform.localPosition = new Vector3(0.5f, -0.3f, 0);
		Sprite("Nexter", platform, Color.white).transform.localPosition = new Vector3(0.8f, -0.3f, 0);
		platform.AddComponent<Platform>();
		return platform;
	}

	static void Piece(GameObject pathway, int index, params Vector3[] waypoints)
	{
		var path = Make("#" + index, pathway).AddComponent<tk2dPath>();
		path.Waypoints.AddRange(waypoints);
	}

	static AudioClip Clip(string name)
	{
		// 22050 samples at 44100 Hz on one channel make a half-second clip; no sample data is
		// written.
		return AudioClip.Create(name, 22050, 1, 44100, false);
	}

	static TextAsset Text(params string[] path)
	{
		// Text("Languages", "English.json") reads Resources/Languages/English.json beside the
		// program; a missing file throws from File.ReadAllText.
		var file = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.Combine(path));
		return new TextAsset(File.ReadAllText(file));
	}
}
