/*
 * Plays one-shot sounds through the required AudioSource. The named Play methods pass their
 * inspector clip to static Play, which does nothing without an instance, with a null clip or while
 * muted. PlayIfNotPlaying also skips while the source is playing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SFX : MonoBehaviour
{
    public static SFX instance;

    public AudioClip clickSFX;
    public AudioClip startGameSFX;
    public AudioClip stopGameSFX;
    public AudioClip nextLevelSFX;
    public AudioClip exitToMenuSFX;

    private AudioSource audioSource;

    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayClickSFX()
    {
        Play(clickSFX);
    }

    public void PlayStartGameSFX()
    {
        Play(startGameSFX);
    }

    public void PlayStopGameSFX()
    {
        Play(stopGameSFX);
    }

    public void PlayNextLevelSFX()
    {
        Play(nextLevelSFX);
    }

    public void PlayExitToMenuSFX()
    {
        Play(exitToMenuSFX);
    }

    public static void Play(AudioClip clip)
    {
        if (!CanPlay(clip))
            return;

        // PlayOneShot lets clips overlap instead of replacing the one already playing.
        instance.audioSource.PlayOneShot(clip);
    }

    public static void PlayIfNotPlaying(AudioClip clip)
    {
        if (IsPlaying())
            return;

        Play(clip);
    }

    private static bool CanPlay(AudioClip clip)
    {
        return instance != null && clip != null && !AudioSettings.isMute;
    }

    private static bool IsPlaying()
    {
        // With no instance this gives false, and Play then stops at CanPlay.
        return instance != null && instance.audioSource.isPlaying;
    }
}
