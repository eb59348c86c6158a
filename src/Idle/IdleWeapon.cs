/*
 * Base for idle weapons that caches the required SpriteRenderer and CircleCollider2D in Awake for
 * subclasses to use.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer), typeof(CircleCollider2D))]
public class IdleWeapon : MonoBehaviour
{
    protected SpriteRenderer renderer;
    protected CircleCollider2D collider;

    void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();
        collider = GetComponent<CircleCollider2D>();
    }
}
