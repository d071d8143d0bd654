/*
 * Sprays water particles from its Muzzle child while enabled, counting Duration down each fixed
 * step and destroying itself once it runs out. One particle spawns every third step, aimed at the
 * muzzle angle plus up to Spread degrees either way, at MuzzleVelocity give or take 10%.
 */
using UnityEngine;

public class Waterhose : MonoBehaviour
{
	public float Duration { get; set; }
	public float Spread { get; set; }
	public float MuzzleVelocity { get; set; }

	private int skip;
	private GameObject muzzle;

    private void Awake()
    {
		muzzle = gameObject.FindChild("Muzzle");
    }

    private void FixedUpdate()
    {
        if (Game.IsPaused)
            return;

		Duration -= Time.fixedDeltaTime;
		if(Duration <= 0)
			Destroy(gameObject);

		if (skip <= 0)
        {
            var zangle0 = muzzle.transform.rotation.eulerAngles.z;

            var water = Game.Prototypes.Particles.Water.Clone().AddComponent<Water>();
            zangle0 += Random.Range(-Spread, Spread);
            water.transform.rotation = Quaternion.Euler(0, 0, zangle0);
            
            zangle0 *= Mathf.Deg2Rad;

            var cosAngle = Mathf.Cos(zangle0);
			var sinAngle = Mathf.Sin(zangle0);

            var velocity = MuzzleVelocity * Random.Range(0.9f, 1.1f);
            water.Velocity = new Vector3(cosAngle * velocity, sinAngle * velocity);

            water.transform.position = muzzle.transform.position;
            // The start offset along the aim is 0.5 to 1.5 times 0.75% of the speed; a speed of 10
            // gives 0.0375 to 0.1125 units.
            velocity *= Random.Range(0.5f, 1.5f) * 0.0075f;
            water.transform.position += new Vector3(cosAngle * velocity, sinAngle * velocity);

            skip = 2;
        }
        else
            skip--;
    }
}
