/*
 * Moves a chain of coloured bubbles along a track made of child tk2dPath pieces, placing each
 * bubble by W, a count of path points summed across the pieces. Each fixed step spawns bubbles,
 * clears matched ones, advances the rear bubble, then walks forward along the chain. Each later
 * bubble either follows its neighbour rigidly, is pushed forward out of an overlap until it joins,
 * or slides back toward a same-named neighbour. A join calls TryMatch in combo mode, and TryMatch
 * and TryMatchRainbow score runs through Game's shared Chain, Combo and Score.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathway : MonoBehaviour
{
    [System.Serializable]
    public class Config
    {
        public float distance;
        public float speed;
        public float speedJoinIn;
        public float speedIntro;
        public float speedDeath;
        public float timeDeath;
    	public float accelerationGravity;
    	public float friction;
    	public float knockback;
    }
    public static Config config = new Config();

    public static List<Pathway> all = new List<Pathway>();

    /// <summary>
    /// Sums the level's bubble counts from the current wave onward and subtracts this wave's
    /// spawns, since spawned resets on each new wave; counts {5, 4, 6} at wave 1 with 2 spawned
    /// give 4 + 6 - 2 = 8.
    /// </summary>
    public int BubblesRemaining
    {
        get
        {
            int total = 0;
            for (int i = Game.CurrentWave; i < Game.config.levels[Game.CurrentLevel].bubbles.Length; i++)
                total += Game.config.levels[Game.CurrentLevel].bubbles[i];
            return total - spawned;
        }
    }

    private List<tk2dPath> subpaths;

    private float speed;
    private float wMaximum;

	public bool IsPulling { get; private set; }

    /// <summary>
    /// Ordered from the rear of the chain (index 0, lowest W) to the front; the movement and match
    /// searches rely on this order.
    /// </summary>
    private List<PathwayBubble> bubbles = new List<PathwayBubble>();
    public List<PathwayBubble> Bubbles
    {
        get { return bubbles; }
    }

    public float WMaximum
    {
        get { return wMaximum; }
    }

    private GameObject bubblePrototype;
    private int spawned;

    /// <summary>
    /// Subtracts each piece's point count from w until w falls inside a piece, then maps that
    /// piece's local point to world space; the last piece takes any remainder. Example: pieces of
    /// 10 and 8 points with w 13 give piece 1 at local w 3.
    /// </summary>
    public Vector3 GetInterpolatedPosition(float w)
    {
        int i = 0;
        for (; i < subpaths.Count - 1; i++)
        {
            if (w < subpaths[i].Path.Count)
                break;
            w -= subpaths[i].Path.Count;
        }

        return subpaths[i].transform.localToWorldMatrix.MultiplyPoint(subpaths[i].GetInterpolatedPosition(w));
    }

    /// <summary>
    /// A linked bubble keeps the previous colour when a roll under chancesSame comes up, and
    /// otherwise picks a new random colour. The first bubble always picks one, since
    /// bubblePrototype starts null.
    /// </summary>
    public void SpawnBubble(bool linked)
    {
        if (!linked)
            RandomBubblePrototype();
        else
        {
            var chance = Random.Range(0, 100f);
            if (chance >= Game.config.levels[Game.CurrentLevel].chancesSame[Game.CurrentWave])
                RandomBubblePrototype();
        }

        var gameObject = bubblePrototype.Clone();
        var v = gameObject.AddComponent<PathwayBubble>();

        v.Pathway = this;
        v.HitPoints = PathwayBubble.config.hitpoints;

        // A linked bubble goes one spacing behind the current rear bubble, which is marked linked
        // so it now follows the new rear; this branch needs a non-empty list.
        if (linked)
        {
            v.W = bubbles[0].W - config.distance;
            bubbles[0].Linked = true;
        }
        else
            v.W = 0f;

        bubbles.Insert(0, v);

        spawned++;
    }

    /// <summary>
    /// Matches the run of same-named bubbles around ix when it holds three or more. A shot (combo
    /// false) resets Combo and raises Chain, multiplying points by Chain from the second in a row;
    /// a join adds Combo times scorePerCombo only while Chain is above zero. Example: four bubbles
    /// at scorePerBubble 10 with Chain rising to 3 show "+40 x3" and score 120. Matched bubbles
    /// stay listed until CleanMatchedBubbles.
    /// </summary>
    public void TryMatch(int ix, bool combo = false)
    {
        if (!combo)
            Game.Combo = 0;

        var bubble = bubbles[ix];

        var max = FindMatchMax(bubble, ix);
        var min = FindMatchMin(bubble, ix);

        var count = max - min;

        if (count < 3)
        {
            if (!combo)
                Game.Chain = 0;

            return;
        }

        for (int i = min; i < max; i++)
        {
            FadeCoroutine.Fade(bubbles[i].gameObject, 1.0f, 0.0f, 0.5f);
            bubbles[i].Match();
        }
        if (max < bubbles.Count)
            bubbles[max].Linked = false;

        // Names are "#" plus a colour index, which also indexes Game.Matched and
        // PathwayBubble.colors.
        var ix2 = int.Parse(bubbles[ix].name.TrimStart('#'));
        var points = count * Game.config.scorePerBubble;
        var text = "+" + points;

        if (combo)
        {
            if (Game.Chain > 0)
            {
                Game.Combo++;
                var ptsCombo = Game.Combo * Game.config.scorePerCombo;
                text += " +" + ptsCombo;
                points += ptsCombo;

                Game.LastComboPosition = (bubbles[ix - 1].transform.position + bubbles[ix].transform.position) / 2;
            }
        }
        else
        {
            Game.Chain++;
            if (Game.Chain > 1)
            {
                var mult = Game.Chain;
                text += " x" + mult;
                points *= mult;
            }
        }

        Game.Matched[ix2] += count;
        Game.Score += points;

        Game.Prototypes.FloatingTexts.Score.Clone(text, PathwayBubble.colors[ix2], bubbles[min + (max - min) / 2].transform.position);
        DalrilinAudio.Play("Match" + System.Math.Min(Game.Chain, 11));

        CheckForNextCombo(min, max);
    }

    /// <summary>
    /// ix is an insertion slot: i is the bubble before it and j the bubble at it, clamped to the
    /// ends, so ix 5 gives 4 and 5 and ix 0 gives 0 and 0. The runs back from i and forward from j
    /// are matched together with no minimum length, even in different colours, scored with j's
    /// colour and counted as a shot for Chain.
    /// </summary>
    public void TryMatchRainbow(Vector3 position, int ix)
    {
        int i = ix <= 0 ? 0 : ix - 1;
        int j = ix >= bubbles.Count ? bubbles.Count - 1 : ix;

        var max = FindMatchMax(bubbles[j], j);
        var min = FindMatchMin(bubbles[i], i);

        var count = max - min;

        for (int k = min; k < max; k++)
        {
            bubbles[k].Match(true);
        }
        if (max < bubbles.Count)
            bubbles[max].Linked = false;

        var ix2 = int.Parse(bubbles[j].name.TrimStart('#'));
        var points = count * Game.config.scorePerBubble;
        var text = "+" + points;

        Game.Chain++;
        if (Game.Chain > 1)
        {
            var mult = Game.Chain;
            text += " x" + mult;
            points *= mult;
        }

        Game.Matched[ix2] += count;
        Game.Score += points;

        Game.Prototypes.FloatingTexts.Score.Clone(text, PathwayBubble.colors[ix2], bubbles[min + (max - min) / 2].transform.position);

        if (i != j)
			GameFX.Rainbow(bubbles[i].transform.position, bubbles[j].transform.position);
        for (int m = i - 1; m >= min; m--)
			GameFX.Rainbow(bubbles[m].transform.position, bubbles[m + 1].transform.position);
        for (int n = j + 1; n < max; n++)
			GameFX.Rainbow(bubbles[n - 1].transform.position, bubbles[n].transform.position, true);

		CheckForNextCombo(min, max);
    }

    private void Awake()
    {
        // Collects children "#0", "#1" and so on until a number is missing; the numbers fix the
        // order of the pieces.
        subpaths = new List<tk2dPath>();

        int i = 0;
        while (true)
        {
            var subpath = gameObject.FindChild("#" + i);
            if (subpath == null)
                break;

            var subpathPath = subpath.GetComponent<tk2dPath>();
            subpaths.Add(subpathPath);

            i++;
        }

        Game.OnPause += Game_OnPause;
        Game.OnResume += Game_OnResume;
        Game.OnNextWave += Game_OnNextWave;

        all.Add(this);
    }

    private void Start()
    {
        wMaximum = 0;
        foreach (var subpath in subpaths)
            wMaximum += subpath.Path.Count;

        SpawnBubble(false);
    }

    private void OnDestroy()
    {
        Game.OnPause -= Game_OnPause;
        Game.OnResume -= Game_OnResume;
        Game.OnNextWave -= Game_OnNextWave;

        all.Remove(this);
    }

    private void FixedUpdate()
    {
		IsPulling = false;

        TrySpawnMoreBubbles();
        CleanMatchedBubbles();

        if (bubbles.Count == 0)
            return;

        speed = config.speed * Game.config.levels[Game.CurrentLevel].speed * GamePathways.SpeedModifier;

        // The rear bubble moves at chain speed minus its Pull, so a knockback larger than the
        // speed drives it backward until friction wears the Pull down.
        bubbles[0].W += (speed - bubbles[0].Pull) * Time.fixedDeltaTime;
        bubbles[0].Pull *= 1f - config.friction;

        for (int i = 1; i < bubbles.Count; i++)
        {
            if (bubbles[i].Linked)
                bubbles[i].W = bubbles[i - 1].W + config.distance;
            else
            {
                // Positive dw0 means this free bubble sits less than one spacing ahead of the
                // bubble behind it.
                var dw0 = bubbles[i - 1].W + config.distance - bubbles[i].W;
                if (dw0 > 0)
                {
					// An overlap smaller than one step of catch-up motion snaps and links; a
					// larger one is pushed forward. Example: speed 2, speedJoinIn 3 and a 0.02 s
					// step snap any overlap under 0.1.
					if (dw0 < (speed + config.speedJoinIn) * Time.fixedDeltaTime)
                    {
                        bubbles[i].W = bubbles[i - 1].W + config.distance;
                        bubbles[i].Linked = true;
                        // A bubble that was sliding back strikes the chain: its Pull, scaled by
                        // knockback, goes to the nearest free bubble behind, and the join is
                        // tested as a combo match.
                        if(bubbles[i].Pull > 0f)
                        {
                            for (int j = i - 1; j >= 0; j--)
                            {
                                if (!bubbles[j].Linked)
                                {
                                    bubbles[j].Pull = bubbles[i].Pull * config.knockback;
                                    break;
                                }
                            }

							bubbles[i].Pull = 0f;
                            TryMatch(i, true);

							DalrilinAudio.Play("Impact" + Random.Range(0, 2));
                        }
                    }
                    else
						bubbles[i].W += (speed + config.speedJoinIn) * Time.fixedDeltaTime;
				}
                else
                {
                    // A gap is open ahead; a same-named bubble behind makes Pull grow every step,
                    // drawing this bubble back until it comes within one spacing and joins.
                    if (bubbles[i-1].name == bubbles[i].name)
                    {
                        bubbles[i].Pull += config.accelerationGravity;
						IsPulling = true;
                    }

					bubbles[i].W -= bubbles[i].Pull * Time.fixedDeltaTime;
					bubbles[i].Pull *= 1f - config.friction;
				}
            }
		}

        EnsureAfterEdge();
    }

    private void Game_OnPause()
    {
        enabled = false;
    }

    private void Game_OnResume()
    {
        enabled = true;
    }

    private void Game_OnNextWave()
    {
        spawned = 0;
    }

    /// <summary>
    /// Returns one past the run's end, walking forward while names match and each W stays under the
    /// previous one plus distance plus 0.1; names A, A, B at W 0, 1, 2 with distance 1 give 2 from
    /// index 0.
    /// </summary>
    private int FindMatchMax(PathwayBubble origin, int ix)
    {
        int i;
        var w = origin.W;
        var name = origin.name;
        for (i = ix; i < bubbles.Count; i++)
        {
            var cmp = bubbles[i];
            if (cmp.name != name)
                break;

            if (cmp.W >= w + config.distance + 0.1f)
                break;

            w = cmp.W;
        }

        return i;
    }

    /// <summary>
    /// Walks backward the same way; the final increment turns the index past the run into the run's
    /// first index, so max minus min is the run length.
    /// </summary>
    private int FindMatchMin(PathwayBubble origin, int ix)
    {
        int i;
        var w = origin.W;
        var name = origin.name;
        for (i = ix; i >= 0; i--)
        {
            var cmp = bubbles[i];
            if (cmp.name != name)
                break;

            if (cmp.W <= w - config.distance - 0.1f)
                break;

            w = cmp.W;
        }
        i++;

        return i;
    }

    /// <summary>
    /// Stepping i back after each removal keeps the shifted next bubble from being skipped, and the
    /// bubble in front of each removed one is unlinked so it moves on its own.
    /// </summary>
    private void CleanMatchedBubbles()
    {
        int cleared = 0;
        for (int i = 0; i < bubbles.Count; i++)
        {
            if (bubbles[i].IsMatched)
            {
                cleared++;

                var ix = int.Parse(bubbles[i].name.TrimStart('#'));
                Achievements.ClearedBall(ix);

                GameFX.Poof(bubbles[i].transform.position, PathwayBubble.colors[ix]);

                Destroy(bubbles[i].gameObject);

                if (i < bubbles.Count - 1)
                    bubbles[i + 1].Linked = false;

                bubbles.RemoveAt(i);
                i--;
            }
        }

        if (cleared > 0)
        {
            Achievements.MadeMatches(cleared);
            Stats.Match(cleared);
        }
    }

    /// <summary>
    /// If even the front bubble is below W 0, the whole chain is shifted so the front sits at 0.01
    /// and GameIntro is enabled again; it is called only with a non-empty list.
    /// </summary>
    private void EnsureAfterEdge()
    {
        if (bubbles.Last().W < 0)
        {
            var delta = -bubbles.Last().W + 0.01f;
            for (int i = 0; i < bubbles.Count; i++)
                bubbles[i].W += delta;

            GameIntro.Instance.enabled = true;
        }
    }

    /// <summary>
    /// Combo survives only if both neighbours of the run [min, max) exist, share a name, and their
    /// runs together hold three or more. With min moved to the bubble behind, two behind and one
    /// ahead give 1 + 1 + 1 = 3.
    /// </summary>
    private void CheckForNextCombo(int min, int max)
    {
        if (min <= 0)
        {
            Game.Combo = 0;
            return;
        }

        if (max >= bubbles.Count)
        {
            Game.Combo = 0;
            return;
        }

        min--;
        if (bubbles[min].name != bubbles[max].name)
        {
            Game.Combo = 0;
            return;
        }

        var minmin = FindMatchMin(bubbles[min], min);
        var maxmax = FindMatchMax(bubbles[max], max);

        var newCount = min - minmin + (maxmax - max) + 1;
        if (newCount < 3)
        {
            Game.Combo = 0;
            return;
        }
    }

    /// <summary>
    /// Spawns at most one bubble per step until the wave quota is met. Rear W above distance leaves
    /// room for a free bubble at 0; within plus or minus distance a linked one goes behind it;
    /// otherwise spawning waits. Example: distance 1, rear W 0.5 gives a linked bubble at -0.5.
    /// </summary>
    private void TrySpawnMoreBubbles()
    {
        if (!Game.HasMoreWaves)
            return;

        if (spawned >= Game.config.levels[Game.CurrentLevel].bubbles[Game.CurrentWave])
            return;

        bool linked;

        if (bubbles.Count == 0)
            linked = false;
        else
        {
            var w0 = bubbles[0].W;
            if (w0 > config.distance)
                linked = false;
            else if (w0 > -config.distance)
                linked = true;
            else
                return;
        }

        SpawnBubble(linked);
    }

    /// <summary>
    /// The random entry of the level's colours list is itself the prototype index, so only that
    /// level's colours appear.
    /// </summary>
    private void RandomBubblePrototype()
    {
        var ix = Random.Range(0, Game.config.levels[Game.CurrentLevel].colors.Length);
        var colorIx = Game.config.levels[Game.CurrentLevel].colors[ix];

        bubblePrototype = Game.Prototypes.Bubbles[colorIx];
    }
}
