/*
 * Sets the chain speed modifier to 0 for duration[rank] and plays the cast sound, with cooldown
 * read from the same rank.
 */
using UnityEngine;

public class PowerUpStop : PowerUp
{
	[System.Serializable]
	public class Config
	{
		public float[] cooldown;
		public float[] duration;
	}
	public static Config config = new Config();
	
	public override int ID
	{
		get { return 0; }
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
        var rank = Store.GetRank(ID);

        var duration = config.duration[rank];

        GamePathways.ChainSpeedModifier(0, duration);

        DalrilinAudio.Play(this.gameObject, "StopCast");
    }
}
