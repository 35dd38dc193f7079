using UnityEngine;

/// <summary>
/// Plays the music on its own source, not while music is muted, and keeps the mute switches.
/// source2clips holds the truck's engine clips: 0 idle, 1 accelerating.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager obj;
    public static bool ismutemusic;
    public static bool ismutesound;

    public AudioClip PlayMusicLoop;
    public AudioClip[] source2clips;
    AudioSource music;
    float fadeTime;

    void Awake()
    {
        obj = this;
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
    }

    /// <summary>
    /// Starts clip looping after delay seconds, its volume rising from 0 to full over fadeTime
    /// seconds. A clip that already plays goes on.
    /// </summary>
    public void PlayBgM(AudioClip clip, float delay = 0, float fadeTime = 0)
    {
        if (music.clip == clip && music.isPlaying)
            return;
        music.Stop();
        music.clip = clip;
        this.fadeTime = fadeTime;
        Invoke("StartMusic", delay);
    }

    void StartMusic()
    {
        if (ismutemusic)
            return;
        music.volume = fadeTime > 0 ? 0 : 1;
        music.Play();
    }

    void Update()
    {
        if (music.volume < 1)
        {
            music.volume = Mathf.Min(1, music.volume + Time.deltaTime / fadeTime);
        }
    }

    public void EnableMusic()
    {
        ismutemusic = false;
        fadeTime = 0;
        StartMusic();
    }

    public void DisableMusic()
    {
        ismutemusic = true;
        music.Stop();
    }

    public void EnableSounds()
    {
        ismutesound = false;
    }

    public void DisableSounds()
    {
        ismutesound = true;
    }
}
