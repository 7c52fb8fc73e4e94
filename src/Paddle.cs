/*
 * Rotates a paddle through its Rigidbody2D while a direction is set. When shootCooldown is
 * positive, it fires a pooled bullet each time it has stayed still that long. The charger sprite
 * slides inward to show progress towards the next shot, and ball hits pulse the sprite scale and
 * play a sound.
 */
using UnityEngine;
using DG.Tweening;

public class Paddle : MonoBehaviour
{
    public float speed;
    public float shootCooldown;

    private float lastTimeMoved;
    private Rigidbody2D body2D;
    private ControllerDirection direction;

    [SerializeField] private Transform spritesRoot;
    [SerializeField] private SpriteRenderer bulletCharger;
    [SerializeField] private AudioClip bumpClip;
    [SerializeField] private AudioClip shootClip;

    private void Awake()
    {
        body2D = GetComponent<Rigidbody2D>();
        body2D.centerOfMass = Vector2.zero;
        bulletCharger.transform.localPosition = Vector2.up * 1.2f;
        // Putting the timer 2 s ahead delays the first shot to 2 s plus the cooldown.
        lastTimeMoved = Time.time + 2f; // dont shoot on first frame
    }

    private void Update()
    {
        if (direction != ControllerDirection.None)
        {
            // Turns (int)direction * speed degrees a second, whatever the frame rate.
            body2D.MoveRotation(body2D.transform.rotation.eulerAngles.z + (int)direction * speed * Time.deltaTime);
            // Any rotation resets the timer, so moving holds fire.
            lastTimeMoved = Time.time;
        }
        if (shootCooldown > 0)
        {
            if(Time.time - lastTimeMoved > shootCooldown)
            {
                Shoot();
                lastTimeMoved = Time.time;
            }
            else
            {
                // Example: with a cooldown of 2, after 1 s still t is 0.5 and the offset is 1.115.
                // During the initial 2 s head start t is negative, and Lerp clamps the offset to
                // 1.2.
                bulletCharger.transform.localPosition = Vector2.up * Mathf.Lerp(1.2f, 1.03f, (Time.time - lastTimeMoved) / shootCooldown);
            }
            // slowly charge the "next bullet"
        }
    }

    public void SetDirection(ControllerDirection dir)
    {
        direction = dir;
    }

    public void Shoot()
    {
        Bullet bullet = ParticleManager.Get_Bullet();
        // Uses the unit direction from the world origin to spritesRoot, so the bullet starts 1.33
        // units out along it and is shot that way.
        Vector3 pos = spritesRoot.transform.position.normalized;
        bullet.transform.position = pos * 1.33f;
        bullet.gameObject.SetActive(true);
        bullet.Shoot(pos);
        SfxPlayer.PlayShootSourceClip(shootClip);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.CompareTag("Ball"))
        {
            spritesRoot.DOScale(1.2f, .1f).OnComplete(() => spritesRoot.DOScale(1, .2f));

            SfxPlayer.PlayClip(bumpClip);
        }
    }
}
