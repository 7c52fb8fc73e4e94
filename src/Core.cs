/*
 * Reacts to a ball or invader striking the core by raising OnHit and playing a hit sound. It also
 * runs a flash-and-shrink routine that sets an invulnerability flag, which later collisions check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Core : MonoBehaviour
{
    public System.Action OnHit = () => { };
    private SpriteRenderer spriteRenderer;
    private bool isInvulnerable;
    private ParticleSystem deathParticle;
    [SerializeField] private AudioClip hitClip;
    private void Awake()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        deathParticle = GetComponentInChildren<ParticleSystem>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ball") || (collision.collider.CompareTag("Invader")) && !isInvulnerable)
        {
            OnHit();
            SfxPlayer.PlayClip(hitClip);
            // Starting a coroutine on an inactive object fails, so the visual routine is skipped
            // while the object is deactivated.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(HitRoutine());
            }
        }
    }

    public IEnumerator HitRoutine()
    {
        isInvulnerable = true;
        spriteRenderer.color = Color.red;
        transform.DOScale(0.2f, 0.15f);
        yield return new WaitForSeconds(0.5f);
        spriteRenderer.color = Color.white;

        // Scale returns after a two-second delay plus 0.3 s, so the flag stays set for about 2.8 s
        // after the hit.
        transform.DOScale(1f, 0.3f).SetDelay(2).OnComplete(() => { isInvulnerable = false; });
    }
}
