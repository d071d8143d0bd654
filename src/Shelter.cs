/*
 * Marks circular areas where water and shot bubbles count as sheltered. Each enabled shelter sits
 * in all, and the static checks return true if any shelter's circle, measured in the XY plane,
 * holds the object. Awake reads the radius from the SphereCollider once and then destroys the
 * collider, so only this distance test remains.
 */
using System.Collections.Generic;
using UnityEngine;

public class Shelter : MonoBehaviour
{
    public static List<Shelter> all = new List<Shelter>();
    
    public static bool IsOverShelter(Water water)
    {
        for (int i = 0; i < all.Count; i++)
            if (all[i].CollidesWith(water))
                return true;
        return false;
    }

    public static bool IsOverShelter(ShotBubble shotBubble)
    {
        for (int i = 0; i < all.Count; i++)
            if (all[i].CollidesWith(shotBubble))
                return true;
        return false;
    }

	private float radius;

    public bool CollidesWith(Water water)
    {
        return Vector2.Distance(water.transform.position, transform.position) < radius;
    }

    public bool CollidesWith(ShotBubble shotBubble)
    {
        return Vector2.Distance(shotBubble.transform.position, transform.position) < radius + 0.3f;
    }

    private void Awake()
    {
        var component = GetComponent<SphereCollider>();
        radius = component.radius;

        Destroy(component);
    }

    private void OnEnable()
    {
        all.Add(this);
    }

    private void OnDisable()
    {
        all.Remove(this);
    }
}
