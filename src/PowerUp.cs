/*
 * Base for the seven power-ups, each a component on Game.Instance that reports its ID, its
 * cooldown and whether that cooldown waits for a shot, and acts in Cast. Both icon arrays are in
 * ID order, so an ID indexes them directly.
 */
using UnityEngine;

public abstract class PowerUp : MonoBehaviour
{
    public static readonly string[] SmallIcons = { "IconStop", "IconReverse", "IconColorPowder", "IconPaintBucket", "IconRainbow", "IconColorWipe", "IconWaterhose" };

    public static readonly string[] Icons = { "PowerUpStop", "PowerUpReverse", "PowerUpColorPowder", "PowerUpPaintBucket", "PowerUpRainbow", "PowerUpColorWipe", "PowerUpWaterhose" };

    /// <summary>
    /// IDs 0 to 6 map to the matching component; any other ID returns null.
    /// </summary>
    public static PowerUp GetByID(int id)
    {
        switch (id)
        {
            case 0: return Game.Instance.GetComponent<PowerUpStop>();
            case 1: return Game.Instance.GetComponent<PowerUpReverse>();
            case 2: return Game.Instance.GetComponent<PowerUpColorPowder>();
            case 3: return Game.Instance.GetComponent<PowerUpPaintBucket>();
            case 4: return Game.Instance.GetComponent<PowerUpRainbow>();
            case 5: return Game.Instance.GetComponent<PowerUpColorWipe>();
            case 6: return Game.Instance.GetComponent<PowerUpWaterhose>();

            default: return null;
        }
    }

    public abstract int ID { get; }
    public abstract float Cooldown { get; }
    public abstract bool CooldownAfterShot { get; }

    public abstract void Cast();
}
