/*
 * Loads colour-powder special shots into GameShoot when cast, reading every value from config
 * arrays indexed by this power-up's store rank.
 */
using UnityEngine;

public class PowerUpColorPowder : PowerUp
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
        get { return 2; }
    }

    public override float Cooldown
    {
        get { return config.cooldown[Store.GetRank(ID)]; }
    }

    public override bool CooldownAfterShot
    {
        get { return true; }
    }

    public override void Cast()
    {
        var rank = Store.GetRank(ID);
        // Each array needs an entry for every rank the store can return.
        for (int i = 0; i < config.count[rank]; i++)
            GameShoot.LoadSpecialShot(Game.Prototypes.PowerUpBubbles.ColorPowder.Clone());
    }
}
