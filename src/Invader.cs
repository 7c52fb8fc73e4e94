/*
 * Runs one invader's attack: it fades in on a ring around the origin, closes in, drills toward the
 * centre, then drops as a dynamic body steered by physics. A hit from a ball or bullet, or
 * entering a bullet's blast trigger, destroys it and raises the static kill event. Touching the
 * Core or a Paddle destroys it without raising that event.
 */
using DG.Tweening;
using UnityEngine;

public class Invader : MonoBehaviour
{
    public static System.Action OnInvaderKill = () => { };
    ParticleSystem drillParticle;
    SpriteRenderer sprite;
    Rigidbody2D body2D;
    private TrailRenderer trail;

    [SerializeField] private AudioClip spawnClip;
    [SerializeField] private AudioClip drillingClip;
    [SerializeField] private AudioClip fallClip;
    [SerializeField] private AudioClip deathClip;
    private void Awake()
    {
        body2D = GetComponent<Rigidbody2D>();
        // Stays kinematic through the spawn tweens; FixedUpdate and the fall stage both key off
        // this flag.
        body2D.isKinematic = true;
        
        sprite = GetComponentInChildren<SpriteRenderer>();
        drillParticle = GetComponentInChildren<ParticleSystem>();
        trail = GetComponentInChildren<TrailRenderer>();
        sprite.DOFade(0, 0);
    }

    public void Spawn()
    {
        SfxPlayer.PlayClip(spawnClip);
        
        // Picks a random direction at radius 5.5, overriding wherever the instance was created,
        // and turns the invader to face outward.
        transform.position = Random.insideUnitCircle.normalized * 5.5f;
        transform.right = transform.position;
        sprite.DOFade(1f, 2f);
        // The radius shrinks from 5.5 to 4.65 in one second after a one-second delay, then to 4.5
        // over five seconds of drilling.
        transform.DOMove(transform.position.normalized * 4.65f, 1f).SetDelay(1).SetEase(Ease.InCirc).OnComplete(() =>
        {
            drillParticle.Play();
            SfxPlayer.PlayClip(drillingClip);
            transform.DOMove(transform.position.normalized * 4.5f, 5).SetEase(Ease.Linear).OnComplete(() =>
            {
                SfxPlayer.PlayClip(fallClip);
                drillParticle.Stop();
                this.trail.emitting = true;
                body2D.isKinematic = false;
            });
        });
    }

    private void FixedUpdate()
    {
        if (!body2D.isKinematic)
        {
            // Turns the sprite's up axis along the direction of travel while falling.
            sprite.transform.up = body2D.velocity.normalized;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Ball") || collision.collider.CompareTag("Bullet"))
        {
            Die();
            OnInvaderKill();
            CameraController.Shake(0.1f, 0.02f);
        }
        else if (collision.collider.CompareTag("Core"))
        {
            Die();
        }
        else if (collision.collider.CompareTag("Paddle"))
        {
            Die();
            CameraController.Shake(0.1f, 0.02f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Bullet"))
        {
            Die();
            OnInvaderKill();
        }
    }

    public void Die()
    {
        SfxPlayer.PlayClip(deathClip);
        var particle = ParticleManager.Get_InvaderDeathParticle();
        particle.transform.position = transform.position;
        particle.gameObject.SetActive(true);
        particle.Play();

        Destroy(gameObject);
    }
}
