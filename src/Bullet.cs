/*
 * Fires a physics projectile that briefly turns into a large trigger on any collision, so nearby
 * objects register a blast. It then shows a pooled explosion and deactivates the object rather
 * than destroying it.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed;

    Rigidbody2D body2D;
    CircleCollider2D coll;
    private float originalRadius;

    private void Awake()
    {
        body2D = GetComponent<Rigidbody2D>();
        coll = GetComponent<CircleCollider2D>();
        // Saved so the blast can enlarge the collider and then restore it.
        originalRadius = coll.radius;
    }

    public void Shoot(Vector2 direction)
    {
        body2D.AddForce(direction * speed, ForceMode2D.Impulse);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        StartCoroutine(ExplosionRoutine());
        if (collision.collider.CompareTag("Wall"))
        {
            CameraController.Shake(0.1f, 0.02f);
        }
    }

    private IEnumerator ExplosionRoutine()
    {
        var particle = ParticleManager.Get_BulletExplosion();
        particle.transform.position = transform.position;
        particle.gameObject.SetActive(true);
        particle.Play();

        body2D.isKinematic = true;
        // Ten times the normal radius, as a trigger, for three physics steps; Invader treats
        // entering this trigger as a kill.
        coll.radius = originalRadius * 10;
        coll.isTrigger = true;
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        coll.radius = originalRadius;
        body2D.isKinematic = false;
        coll.isTrigger = false;
        gameObject.SetActive(false);
    }
}
