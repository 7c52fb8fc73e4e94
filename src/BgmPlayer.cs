/*
 * Plays a randomly chosen looping background track, loaded by name from the Resources BGM folder,
 * on this object's AudioSource.
 */
using UnityEngine;

public class BgmPlayer : MonoBehaviour
{
    public bool autoStart = true;
    public string[] clips;

    private void Start()
    {
        if (autoStart)
            PlayMusic();
    }

    public void PlayMusic()
    {
        var source = GetComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("BGM/" + clips[Random.Range(0, clips.Length)]);
        source.loop = true;
        source.Play();
    }
}
