/*
 * Keeps pools of particle systems and bullets, created in Awake as inactive children, and hands
 * them out through static getters that read the instance set by the last Awake. A pooled object
 * counts as free while its GameObject is inactive in the hierarchy. Callers activate what they
 * take, and it stays taken until something deactivates it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ParticleManager : MonoBehaviour
{
    [SerializeField] ParticleSystem ballDeathParticlePrefab;
    [SerializeField] ParticleSystem invaderDeathParticlePrefab;
    [SerializeField] ParticleSystem bulletExplosionParticlePrefab;
    [SerializeField] Bullet bulletPrefab;

    /// <summary>
    /// Set in Awake. A later ParticleManager replaces it, and the getters then use only that one's
    /// pools.
    /// </summary>
    static ParticleManager instance;

    List<ParticleSystem> invaderDeathParticles = new List<ParticleSystem>();
    List<ParticleSystem> ballDeathParticles = new List<ParticleSystem>();
    List<ParticleSystem> bulletExplosionParticles = new List<ParticleSystem>();
    List<Bullet> bullets = new List<Bullet>();

    private void Awake()
    {
        instance = this;
        // Pool sizes are fixed: 5 invader and 5 ball death effects, 10 bullet explosions and 10
        // bullets. Nothing grows on demand.
        for (int i = 0; i < 5; i++)
        {
            var p = Instantiate(invaderDeathParticlePrefab, transform);
            // Deactivated at once so each pooled object starts out free.
            p.gameObject.SetActive(false);
            invaderDeathParticles.Add(p);
        }
        for (int i = 0; i < 5; i++)
        {
            var p = Instantiate(ballDeathParticlePrefab, transform);
            p.gameObject.SetActive(false);
            ballDeathParticles.Add(p);
        }
        for (int i = 0; i < 10; i++)
        {
            var p = Instantiate(bulletExplosionParticlePrefab, transform);
            p.gameObject.SetActive(false);
            bulletExplosionParticles.Add(p);
        }
        for (int i = 0; i < 10; i++)
        {
            var p = Instantiate(bulletPrefab, transform);
            p.gameObject.SetActive(false);
            bullets.Add(p);
        }
    }

    public static ParticleSystem Get_BallDeathParticle()
    {
        // FirstOrDefault yields null once every pooled object is active.
        return instance.ballDeathParticles.FirstOrDefault(p => !p.gameObject.activeInHierarchy);
    }
    public static ParticleSystem Get_InvaderDeathParticle()
    {
        return instance.invaderDeathParticles.FirstOrDefault(p => !p.gameObject.activeInHierarchy);
    }
    public static Bullet Get_Bullet()
    {
        return instance.bullets.FirstOrDefault(p => !p.gameObject.activeInHierarchy);
    }
    public static ParticleSystem Get_BulletExplosion()
    {
        return instance.bulletExplosionParticles.FirstOrDefault(p => !p.gameObject.activeInHierarchy);
    }
}
