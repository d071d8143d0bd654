using UnityEngine;

/// <summary>
/// The level being played: its config, waves, score and pause state, and the scene's prototypes.
/// It sits on the object that also carries the seven power-ups.
/// </summary>
public class Game : DalrilinSingleton<Game>
{
	[System.Serializable]
	public class Config
	{
		public Level[] levels;
		public int scorePerBubble;
		public int scorePerCombo;
	}

	/// <summary>
	/// bubbles and chancesSame hold one entry per wave. colors are indexes into Prototypes.Bubbles.
	/// </summary>
	[System.Serializable]
	public class Level
	{
		public float speed;
		public int[] bubbles;
		public float[] chancesSame;
		public int[] colors;
	}

	[System.Serializable]
	public class ConfigFile
	{
		public Config game;
		public Pathway.Config pathway;
		public PathwayBubble.Config pathwayBubble;
		public PowerUpStop.Config stop;
		public PowerUpReverse.Config reverse;
		public PowerUpColorPowder.Config colorPowder;
		public PowerUpPaintBucket.Config paintBucket;
		public PowerUpRainbow.Config rainbow;
		public PowerUpColorWipe.Config colorWipe;
		public PowerUpWaterhose.Config waterhose;
	}

	[System.Serializable]
	public class PrototypeSet
	{
		public GameObject[] Bubbles;
		public PowerUpBubbleSet PowerUpBubbles;
		public ParticleSet Particles;
		public GameObject Waterhose;
		public FloatingTextSet FloatingTexts;
	}

	[System.Serializable]
	public class PowerUpBubbleSet
	{
		public GameObject ColorPowder;
		public GameObject PaintBucket;
		public GameObject Rainbow;
		public GameObject ColorWipe;
	}

	[System.Serializable]
	public class ParticleSet
	{
		public GameObject Water;
		public GameObject Poof;
		public GameObject Splash;
		public GameObject Rainbow;
	}

	[System.Serializable]
	public class FloatingTextSet
	{
		public FloatingText Score;
	}

	public static Config config = new Config();

	public static event System.Action OnPause;
	public static event System.Action OnResume;
	public static event System.Action OnNextWave;

	public static int CurrentLevel { get; set; }
	public static int CurrentWave { get; set; }
	public static int Score { get; set; }
	public static int Combo { get; set; }
	public static int Chain { get; set; }
	public static int[] Matched { get; private set; }
	public static Vector3 LastComboPosition { get; set; }

	public static bool HasMoreWaves
	{
		get { return CurrentWave < config.levels[CurrentLevel].bubbles.Length; }
	}

	/// <summary>
	/// True once every pathway has spawned this wave's bubbles, that is when what it still has to
	/// spawn is no more than the later waves hold.
	/// </summary>
	public static bool IsWaveSpawned
	{
		get
		{
			var bubbles = config.levels[CurrentLevel].bubbles;
			int later = 0;
			for (int i = CurrentWave + 1; i < bubbles.Length; i++)
				later += bubbles[i];

			for (int i = 0; i < Pathway.all.Count; i++)
				if (Pathway.all[i].BubblesRemaining > later)
					return false;
			return true;
		}
	}

	/// <summary>
	/// Setting it raises OnPause or OnResume, only when the value changes.
	/// </summary>
	public static bool IsPaused
	{
		get { return isPaused; }
		set
		{
			if (value == isPaused)
				return;

			isPaused = value;
			var handler = value ? OnPause : OnResume;
			if (handler != null)
				handler();
		}
	}

	public static PrototypeSet Prototypes
	{
		get { return Instance.prototypes; }
	}

	public static Character Character
	{
		get { return Instance.character; }
	}

	private static bool isPaused;

	[SerializeField]
	private TextAsset configFile;
	[SerializeField]
	private PrototypeSet prototypes;
	[SerializeField]
	private Character character;

	private void Awake()
	{
		var file = JsonUtility.FromJson<ConfigFile>(configFile.text);
		config = file.game;
		Pathway.config = file.pathway;
		PathwayBubble.config = file.pathwayBubble;
		PowerUpStop.config = file.stop;
		PowerUpReverse.config = file.reverse;
		PowerUpColorPowder.config = file.colorPowder;
		PowerUpPaintBucket.config = file.paintBucket;
		PowerUpRainbow.config = file.rainbow;
		PowerUpColorWipe.config = file.colorWipe;
		PowerUpWaterhose.config = file.waterhose;

		CurrentWave = 0;
		Score = 0;
		Combo = 0;
		Chain = 0;
		Matched = new int[prototypes.Bubbles.Length];
		isPaused = false;
	}

	/// <summary>
	/// The wave moves on once every pathway has spawned it and has no bubble left on its track.
	/// </summary>
	private void FixedUpdate()
	{
		if (!HasMoreWaves || Pathway.all.Count == 0 || !IsWaveSpawned)
			return;

		for (int i = 0; i < Pathway.all.Count; i++)
			if (Pathway.all[i].Bubbles.Count > 0)
				return;

		CurrentWave++;
		if (OnNextWave != null)
			OnNextWave();
	}
}
