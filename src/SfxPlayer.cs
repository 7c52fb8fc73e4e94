/*
 * Plays sound effects through a static instance set in Awake. General clips go to a fixed pool of
 * one-shot sources. The paddle clip goes to a looping source that is replaced on each call, and
 * the shoot source ignores new clips while one is still playing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SfxPlayer : MonoBehaviour
{
    private static SfxPlayer instance;

    public int sourceCount = 10;
    private List<AudioSource> sources = new List<AudioSource>();
    AudioSource paddleSource;
    AudioSource shootSource;

    private void Awake()
    {
        instance = this;
        // sourceCount is read only here, so changing it after Awake has no effect on the pool
        // size.
        for (int i = 0; i < sourceCount; i++)
        {
            var source = gameObject.AddComponent<AudioSource>();
            source.loop = false;
            source.playOnAwake = false;
            sources.Add(source);
        }

        this.paddleSource = gameObject.AddComponent<AudioSource>();
        this.paddleSource.loop = true;
        this.paddleSource.playOnAwake = false;

        this.shootSource = gameObject.AddComponent<AudioSource>();
        this.shootSource.loop = false;
        this.shootSource.playOnAwake = false;
    }

    public static void PlayClip(AudioClip clip)
    {
        var source = instance.sources.FirstOrDefault(s => !s.isPlaying);
        if (source != null)
        {
            source.clip = clip;
            source.Play();
        }
        else
        {
            // With every pooled source busy, the clip is dropped, not queued.
            Debug.Log("Not enough sources");
        }
    }

    public static void PlayPaddleSourceClip(AudioClip clip)
    {
       instance.paddleSource.clip = clip;
       instance.paddleSource.Play();
    }

    public static void PlayShootSourceClip(AudioClip clip)
    {
        if (!instance.shootSource.isPlaying)
        {
            instance.shootSource.clip = clip;
            instance.shootSource.Play();
        }
    }
}
