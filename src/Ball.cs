/*
 * Drives a ball from arrival to removal. It appears invisible and physics-frozen, then fades and
 * shrinks into view. It then moves as a dynamic body that sparks, sounds and shakes the camera on
 * ordinary hits, and it destroys itself with a pooled effect when it touches the Core.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// Static, shared by all balls and raised from Die; the empty default lets it be invoked with
    /// no subscribers.
    /// </summary>
    public static System.Action OnBallDestroy = () => { };

    private Rigidbody2D body2D;
    [SerializeField] private float speed;
    private SpriteRenderer sprite;
    [SerializeField] private ParticleSystem hitParticle;

    [SerializeField] private AudioClip[] bumpClips;
    private void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
        body2D = GetComponent<Rigidbody2D>();
        body2D.isKinematic = true;
    }

    private void Start()
    {
       Spawn();
    }

    public void Spawn()
    {
        var originalScale = sprite.transform.localScale.x;
        sprite.DOFade(0, 0);
        // Shrinks from five times the start scale over the same 2 seconds as the fade; a start
        // scale of 0.5 begins at 2.5.
        sprite.transform.DOScale(originalScale, 2f).From(originalScale * 5, true);
        sprite.DOFade(1f, 2f).OnComplete(() => { 
            body2D.isKinematic = false;
        });
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.CompareTag("Core")) 
        {
            Die();
            return;
        }

        // Aims the particle's x axis from the other collider's centre toward the ball.
        hitParticle.transform.right = transform.position - collision.collider.transform.position;
        hitParticle.Play();

        SfxPlayer.PlayClip(bumpClips[Random.Range(0, bumpClips.Length)]);
        CameraController.Shake(0.1f, 0.02f);
    }

    public void Die()
    {
        var particle = ParticleManager.Get_BallDeathParticle();
        particle.transform.position = transform.position;
        particle.gameObject.SetActive(true);
        particle.Play();
        OnBallDestroy();

        Destroy(gameObject);
    }
}
