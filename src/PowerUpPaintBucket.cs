/*
 * Queues paint-bucket special shots through GameShoot.LoadSpecialShot when cast, one fresh clone
 * per count at the current rank.
 */
using UnityEngine;

public class PowerUpPaintBucket : PowerUp
{
    [System.Serializable]
    public class Config
    {
        public float[] cooldown;
        public float[] range;
        public int[] count;
    }
    public static Config config = new Config();

    public override int ID
    {
        get { return 3; }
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
    /// Store.GetRank(ID) picks the entry read from each config array.
    /// </summary>
    public override void Cast()
    {
        var rank = Store.GetRank(ID);
        for(int i = 0; i < config.count[rank]; i++)
            GameShoot.LoadSpecialShot(Game.Prototypes.PowerUpBubbles.PaintBucket.Clone());
    }
}
