/*
 * Loads count[rank] colour-wipe special shots into GameShoot when cast, with rank taken from the
 * store and also choosing the cooldown.
 */
using UnityEngine;

public class PowerUpColorWipe : PowerUp
{
    [System.Serializable]
    public class Config
    {
        public float[] cooldown;
        public int[] count;
    }
    public static Config config = new Config();

    public override int ID
    {
        get { return 5; }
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
        // The prototype is cloned once per shot, so each loaded shot is its own object.
        for (int i = 0; i < config.count[rank]; i++)
            GameShoot.LoadSpecialShot(Game.Prototypes.PowerUpBubbles.ColorWipe.Clone());
    }
}
