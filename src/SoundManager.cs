/*
 * Keeps one persistent audio player that other scripts reach through the static instance. Awake
 * registers the first copy and keeps it across scene loads, while any later copy destroys its own
 * GameObject and returns before DontDestroyOnLoad. Each PlaySound variant hands its clip to its
 * own AudioSource through Play, so sounds on different channels can overlap.
 */
using UnityEngine;

/// <summary>
/// Plays the game's clips: five sound channels and a looping music channel. One instance lives
/// across scene loads; a second one destroys itself.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    public AudioSource asSound;
    public AudioSource asSound2;
    public AudioSource asSound3;
    public AudioSource asSound4;
    public AudioSource asSound5;
    public AudioSource asMusic;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlaySound(AudioClip aClip)
    {
        Play(asSound, aClip);
    }

    public void PlaySound2(AudioClip aClip)
    {
        Play(asSound2, aClip);
    }

    public void PlaySound3(AudioClip aClip)
    {
        Play(asSound3, aClip);
    }

    public void PlaySound4(AudioClip aClip)
    {
        Play(asSound4, aClip);
    }

    public void PlaySound5(AudioClip aClip)
    {
        Play(asSound5, aClip);
    }

    public void PlayMusic(AudioClip aClip)
    {
        // Looping is switched on at each call, so the music repeats until another clip replaces
        // it.
        asMusic.loop = true;
        Play(asMusic, aClip);
    }

    void Play(AudioSource asSource, AudioClip aClip)
    {
        asSource.clip = aClip;
        asSource.Play();
    }
}
