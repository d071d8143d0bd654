/*
 * When cast, a coroutine sets the chain speed modifier to 0 for duration[rank] and, each frame,
 * adds speed times frame time to every PathwayBubble's W. speed is the base chain speed times the
 * level speed times speed[rank].
 */
using System.Collections;
using UnityEngine;

public class PowerUpReverse : PowerUp
{
	[System.Serializable]
	public class Config
	{
		public float[] cooldown;
		public float[] duration;
		public float[] speed;
	}
	public static Config config = new Config();
	
	public override int ID
	{
		get { return 1; }
	}

	public override float Cooldown
	{
		get { return config.cooldown[Store.GetRank(ID)]; }
	}
	
    public override bool CooldownAfterShot
	{
		get { return false; }
	}

    public override void Cast()
    {
        Coroutine.Create(this, CoroutineCast());
    }
    
    private IEnumerator CoroutineCast()
    {
        var rank = Store.GetRank(ID);

        var duration = config.duration[rank];

        var speed = Pathway.config.speed * Game.config.levels[Game.CurrentLevel].speed * config.speed[rank];
        GamePathways.ChainSpeedModifier(0, duration);

        DalrilinAudio.Play("ReverseCast");

        float t = 0f;
        while (t < duration)
        {
            for (int i = 0; i < PathwayBubble.all.Count; i++)
                PathwayBubble.all[i].W += speed * Time.deltaTime;

            // Time is counted after the yield, so the first move happens before any time has
            // passed.
            yield return null;

            t += Time.deltaTime;
        }
    }
}
