/*
 * Holds the audio clips and sources that SoundController reads through its refs field.
 * SoundController indexes these arrays directly, with no length checks, so their sizes must match
 * what it expects.
 */
using UnityEngine;
public class SoundRefs : MonoBehaviour
{

    public AudioClip goalComplete;
    public AudioClip upgrade;
    public AudioClip coin;
    public AudioClip gemPickup;
    public AudioClip hurdleHit;
    public AudioClip up;
    public AudioClip down;
    public AudioClip buttonClick;
    public AudioClip negativeClick;
    public AudioClip collectionSound;
    public AudioClip menuOpen;
    public AudioClip menuClose;
    public AudioClip deathSound;
    public AudioClip girlDeathSound;
    public AudioClip perfectHit;
    public AudioClip awesome;
    /// <summary>
    /// Read at indices 0, 1 and 2 for low, medium and high applause.
    /// </summary>
    public AudioClip[] applauseSounds;
    public AudioClip badge;
    public AudioClip rocketLaunch;
    public AudioClip satelliteLaunch;
    public AudioClip planeLaunch;
    public AudioClip confetti;
    /// <summary>
    /// Scream sets are drawn from at random. A set with one clip always returns that clip.
    /// </summary>
    public AudioClip[] scream_set_low;
    public AudioClip[] scream_set_medium;
    public AudioClip[] scream_set_high;
    public AudioClip[] girl_scream_set_low;
    public AudioClip[] girl_scream_set_medium;
    public AudioClip[] girl_scream_set_high;
    public AudioClip[] trampoline;
    public AudioClip hookDropSound;

    #region Audio Source
    public AudioSource bgMusicAudioSource;
    /// <summary>
    /// Pool rotated by PlaySfx; it must hold at least one source, since index 0 is used first.
    /// </summary>
    public AudioSource[] sfxAudioSource;
    public AudioSource voiceOverSfxAudioSource;
    #endregion
}
