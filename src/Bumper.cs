/*
 * Controls a rotating obstacle that flashes yellow and pulses in size whenever a ball strikes it,
 * and raises its OnHit event for listeners. On Die it leaves its particle effect behind while the
 * obstacle itself is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Bumper : MonoBehaviour
{
    public System.Action OnHit = () => { };

    public float speed;

    Rigidbody2D body2D;
    SpriteRenderer spriteRenderer;
    private ParticleSystem deathParticle;
    float originalScale;
    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        deathParticle = GetComponentInChildren<ParticleSystem>();
        body2D = GetComponent<Rigidbody2D>();
        // Sets the pivot for MoveRotation at the transform position; centerOfMass is local.
        body2D.centerOfMass = Vector2.zero;

        originalScale = spriteRenderer.transform.localScale.x;
    }

    private void FixedUpdate()
    {
        // Adds speed degrees every physics step, so speed 2 at a 50 Hz step turns 100 degrees per
        // second; zero leaves the rotation untouched.
        if (speed != 0)
            body2D.MoveRotation(body2D.rotation + speed);
    }
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ball"))
        {
            OnHit();
            StartCoroutine(HitRoutine());
        }
    }

    public IEnumerator HitRoutine()
    {
        spriteRenderer.color = Color.yellow;
        spriteRenderer.transform.DOScale(originalScale * 1.2f, 0.1f).OnComplete(() =>
        {
            spriteRenderer.transform.DOScale(originalScale, 0.3f);
        });
        
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.green;
    }

    internal void Die()
    {
        // Unparented first so the particle keeps playing after this object is destroyed.
        deathParticle.transform.SetParent(null);
        deathParticle.Play();
        Destroy(gameObject);
    }
}
