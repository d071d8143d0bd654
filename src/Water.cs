/*
 * Drives one water particle that moves by its velocity each frame, grows, drifts toward a pale
 * blue tint, and is destroyed on leaving Main.Bounds. Unless it is over a shelter, it hits at most
 * one PathwayBubble within 0.3 units in the XY plane. A hit takes one hit point, matches the
 * bubble at zero, splashes and destroys the particle. Pausing disables Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class Water : MonoBehaviour
{
    public static List<Water> all = new List<Water>();

	public Vector3 Velocity
	{
		get { return velocity; }
		set { velocity = value; }
	}

	/// <summary>
	/// Cached Transform that hides the inherited property.
	/// </summary>
	private new Transform transform;
    private tk2dSprite sprite;
    private Vector3 velocity;

    private void Awake()
    {
        Game.OnPause += Game_OnPause;
        Game.OnResume += Game_OnResume;

        all.Add(this);

        transform = GetComponent<Transform>();
        sprite = GetComponent<tk2dSprite>();
    }

    private void Start()
    {
        sprite.scale = new Vector2(0.5f, 0.5f);
        
        sprite.color += new Color(Random.Range(0.1f, 0.3f), Random.Range(0.1f, 0.3f), Random.Range(0.1f, 0.2f));
    }

    private void OnDestroy()
    {
        Game.OnPause -= Game_OnPause;
        Game.OnResume -= Game_OnResume;

        all.Remove(this);
    }

    private void Update()
    {
        transform.position += velocity * Time.deltaTime;

        if(!Main.Bounds.Contains(transform.position, true))
        {
            Destroy(gameObject);
            return;
        }

        sprite.scale += new Vector3(1.0f, 1.0f) * Time.deltaTime;
        // Each frame closes 5% of the gap to the target colour, so a red of 0.3 becomes 0.31 on
        // its way to 0.5.
        var colorDelta = (new Color(0.5f, 0.5f, 0.9f, 0.1f) - sprite.color);
        sprite.color += colorDelta * 0.05f;

        if (Shelter.IsOverShelter(this))
            return;

        for (int i = 0; i < PathwayBubble.all.Count; i++)
        {
            var pBubble = PathwayBubble.all[i];

            var delta = (Vector2)transform.position - (Vector2)pBubble.transform.position;
            if (delta.sqrMagnitude < 0.3f * 0.3f)
            {
                pBubble.HitPoints--;
                if (pBubble.HitPoints <= 0)
                    pBubble.Match(true);

                GameFX.WaterSplash(transform.position);
                
                Destroy(gameObject);

                return;
            }
        }
    }

    private void Game_OnPause()
    {
        enabled = false;
    }

    private void Game_OnResume()
    {
        enabled = true;
    }
}
