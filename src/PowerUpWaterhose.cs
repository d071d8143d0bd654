/*
 * Runs a timed water hose in place of normal shots. Casting while a hose exists only adds
 * duration[rank] to it. Otherwise CoroutineCast blocks GameShoot, attaches a new Waterhose to the
 * character's grip, and holds it disabled until GameShoot raises OnShoot. It then loops a sound
 * until the hose destroys itself, waits for the mouse button to be released, and unblocks
 * shooting.
 */
using UnityEngine;
using System.Collections;

public class PowerUpWaterhose : PowerUp
{
    [System.Serializable]
    public class Config
    {
        public float[] cooldown;
        public float[] duration;
        public float[] velocity;
        public float[] spread;
    }
    public static Config config = new Config();

    public override int ID
    {
        get { return 6; }
    }

    public override float Cooldown
    {
        get { return config.cooldown[Store.GetRank(ID)]; }
    }

    public override bool CooldownAfterShot
    {
        get { return true; }
    }

	/// <summary>
	/// Looping sound, paused and resumed with the game and destroyed when the cast ends.
	/// </summary>
	private AudioSource audioSourceLoop;
	private Waterhose waterhose;
	bool waitingForShot;
    
    public override void Cast()
    {
		Coroutine.Create(this, CoroutineCast());
    }

    private void OnEnable()
    {
        GameShoot.OnShoot += GameShoot_OnShoot;
        Game.OnPause += Game_OnPause;
        Game.OnResume += Game_OnResume;
    }

    private void OnDisable()
    {
        GameShoot.OnShoot -= GameShoot_OnShoot;
        Game.OnPause -= Game_OnPause;
        Game.OnResume -= Game_OnResume;
    }

    private void GameShoot_OnShoot()
    {
		waitingForShot = false;
    }

    private void Game_OnPause()
    {
        if(audioSourceLoop != null)
            audioSourceLoop.Pause();
    }

    private void Game_OnResume()
    {
        if (audioSourceLoop != null)
            audioSourceLoop.Play();
    }

    private IEnumerator CoroutineCast()
    {
		var rank = Store.GetRank(ID);

        if(waterhose != null)
        {
            waterhose.Duration += config.duration[rank];
            yield break;
        }

		GameShoot.Blocked = true;

        waterhose = Game.Prototypes.Waterhose.Clone().GetComponent<Waterhose>();
        waterhose.Duration = config.duration[rank];
        waterhose.Spread = config.spread[rank];
        waterhose.MuzzleVelocity = config.velocity[rank];

        waterhose.transform.parent = Game.Character.Grip.transform;
		waterhose.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        waterhose.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -Game.Character.Facing);

		waterhose.enabled = false;
		// OnShoot clears this flag, so the hose starts spraying, and counting down Duration, only
		// after the next shot.
		waitingForShot = true;
        while (waitingForShot)
            yield return null;
		waterhose.enabled = true;

        audioSourceLoop = DalrilinAudio.Play(gameObject, "WaterhoseLoop", true);

		// A destroyed Unity object compares equal to null, so this ends once the Waterhose removes
		// itself.
		while (waterhose != null)
			yield return null;

		// Waiting for release plus one frame keeps a still-held button from firing a normal shot
		// once Blocked is lifted.
		while (Input.GetMouseButton(0))
			yield return null;
		yield return null;

		GameShoot.Blocked = false;
		Destroy(audioSourceLoop);
    }
}
