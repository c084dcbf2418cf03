/*
 * Plays sound effects, voice-over and background music through the sources and clips held in a
 * SoundRefs component, and stores the music and sound on/off flags through DatabaseManager.
 * Initialize must run before any playback, because every play method reads refs, which Initialize
 * takes from the shared GameRefs instance. LoadState reads the saved flags and, through the
 * MusicState setter, saves them back and starts the up music. Effects rotate through the pool of
 * sfx sources, and scream clips are drawn at random without repeating the previous draw for the
 * same tier.
 */
using UnityEngine;
using DG.Tweening;
public class SoundController : Singleton<SoundController>
{
    SoundRefs refs;
    /// <summary>
    /// Position in refs.sfxAudioSource for the next PlaySfx; it stays between 0 and Length - 1.
    /// </summary>
    int audioSourceIndex = 0;

    /// <summary>
    /// Both flags start true until LoadState replaces them.
    /// </summary>
    bool musicState = true;
    bool soundState = true;


    public bool MusicState
    {
        get
        {
            return musicState;
        }
        // Every set restarts music. With true, the Up clip plays from its start. With false, the
        // background source is paused.
        set
        {
            musicState = value;
            SaveState();
            PlayMusic(Music.Up);
        }
    }

    public bool SoundState
    {
        get
        {
            return soundState;
        }
        // Only later calls are gated; clips already playing go on.
        set
        {
            soundState = value;
            SaveState();
        }

    }

    /// <summary>
    /// Play calls made before this dereference a null refs and throw.
    /// </summary>
    public void Initialize()
    {
        refs = Singleton<GameRefs>.Instance.soundRefs;
    }

    public void SaveState()
    {
        DatabaseManager.SetBool("MusicState", musicState);
        DatabaseManager.SetBool("SoundState", soundState);
    }

    public void LoadState()
    {
        // The sound flag goes straight to the field first, so the SaveState inside the MusicState
        // setter writes the loaded sound value, not the default. Both reads pass true as the
        // fallback.
        soundState = DatabaseManager.GetBool("SoundState", true);
        MusicState = DatabaseManager.GetBool("MusicState", true);
    }

    public void PlaySfx(Sfx type, float volume = 0.4f)
    {
        if (soundState)
        {
            // With three sources, successive calls use sources 0, 1, 2, 0 and so on.
            refs.sfxAudioSource[audioSourceIndex].volume = volume;
            refs.sfxAudioSource[audioSourceIndex].PlayOneShot(GetSfxAudioClip(type));
            if (audioSourceIndex < refs.sfxAudioSource.Length - 1)
            {
                audioSourceIndex++;
            }
            else
            {
                audioSourceIndex = 0;
            }
        }
    }

    /// <summary>
    /// Voice-over always uses its single source, outside the sfx rotation.
    /// </summary>
    public void PlayVoiceOver(Sfx type, float volume = 0.4f)
    {
        if (soundState)
        {
            refs.voiceOverSfxAudioSource.volume = volume;
            refs.voiceOverSfxAudioSource.PlayOneShot(GetSfxAudioClip(type));
        }
    }

    /// <summary>
    /// Types with no case fall back to the button click. The applause cases need applauseSounds to
    /// hold at least three clips.
    /// </summary>
    private AudioClip GetSfxAudioClip(Sfx type)
    {
        switch (type)
        {
            case Sfx.Upgrade:
                return refs.upgrade;
            case Sfx.GoalComplete:
                return refs.goalComplete;
            case Sfx.ButtonClick:
                return refs.buttonClick;
            case Sfx.NegativeClick:
                return refs.negativeClick;
            case Sfx.HookDrop:
                return refs.hookDropSound;
            case Sfx.GemPickup:
                return refs.gemPickup;
            case Sfx.Coin:
                return refs.coin;
            case Sfx.HurdleHit:
                return refs.hurdleHit;
            case Sfx.RewardCollection:
                return refs.collectionSound;
            case Sfx.MenuOpen:
                return refs.menuOpen;
            case Sfx.MenuClose:
                return refs.menuClose;
            case Sfx.Trampoline:
                return GetRandomTrampolineSound();
            case Sfx.Badge:
                return refs.badge;
            case Sfx.death:
                return refs.deathSound;
            case Sfx.GirlDeath:
                return refs.girlDeathSound;
            case Sfx.PerfectHit:
                return refs.perfectHit;
            case Sfx.Awesome:
                return refs.awesome;
            case Sfx.Applause_Low:
                return refs.applauseSounds[0];
            case Sfx.Applause_Med:
                return refs.applauseSounds[1];
            case Sfx.Applause_High:
                return refs.applauseSounds[2];
            case Sfx.Scream_Low:
                return GetScreamSound(0);
            case Sfx.Scream_Med:
                return GetScreamSound(1);
            case Sfx.Scream_High:
                return GetScreamSound(2);
            case Sfx.Girl_Scream_Low:
                return GetGirlsScreamSound(0);
            case Sfx.Girl_Scream_Med:
                return GetGirlsScreamSound(1);
            case Sfx.Girl_Scream_High:
                return GetGirlsScreamSound(2);
            case Sfx.RocketLaunch:
                return refs.rocketLaunch;
            case Sfx.SatelliteLaunch:
                return refs.satelliteLaunch;
            case Sfx.PlaneLaunch:
                return refs.planeLaunch;
            case Sfx.Confetti:
                return refs.confetti;
            default:
                return refs.buttonClick;
        }
    }

    private AudioClip GetRandomTrampolineSound()
    {
        // The integer overload of Random.Range excludes its upper bound, so any index from 0 to
        // Length - 1 can come back.
        return refs.trampoline[Random.Range(0, refs.trampoline.Length)];
    }

    /// <summary>
    /// Picks a tier by comparing the jump count with two thresholds, then steps through that tier
    /// in order. index1 is shared by all tiers, so after a tier change it carries on from the old
    /// position and wraps if too large.
    /// </summary>
    private AudioClip GetScreamSoundOnTapCount()
    {
        if (GamePlayController.Instance.GetJumpCount() <= GameConstants.ScreamThreshold01)
        {
            index1 = GetIncrementalIndex(index1, refs.scream_set_low.Length);
            return refs.scream_set_low[index1];
        }
        else if (GamePlayController.Instance.GetJumpCount() <= GameConstants.ScreamThreshold02)
        {
            index1 = GetIncrementalIndex(index1, refs.scream_set_medium.Length);
            return refs.scream_set_medium[index1];
        }
        else
        {
            index1 = GetIncrementalIndex(index1, refs.scream_set_high.Length);
            return refs.scream_set_high[index1];
        }
    }

    int index1;
    int index2;

    /// <summary>
    /// Last random pick per tier, shared by GetScreamSound and GetGirlsScreamSound, so each avoids
    /// the other's last index at the same tier.
    /// </summary>
    int lastRanLow = 0;
    int lastRanMed = 0;
    int lastRanHigh = 0;

    private AudioClip GetScreamSound(int i)
    {
        switch (i)
        {
            case 0:
                lastRanLow = GetUniqueRandomNumber(lastRanLow, refs.scream_set_low.Length);
                return refs.scream_set_low[lastRanLow];
            case 1:
                lastRanMed = GetUniqueRandomNumber(lastRanMed, refs.scream_set_medium.Length);
                return refs.scream_set_medium[lastRanMed];
            case 2:
                lastRanHigh = GetUniqueRandomNumber(lastRanHigh, refs.scream_set_high.Length);
                return refs.scream_set_high[lastRanHigh];
            default:
                return refs.scream_set_low[0];
        }
    }

    private AudioClip GetGirlsScreamSound(int i)
    {
        switch (i)
        {
            case 0:
                lastRanLow = GetUniqueRandomNumber(lastRanLow, refs.girl_scream_set_low.Length);
                return refs.girl_scream_set_low[lastRanLow];
            case 1:
                lastRanMed = GetUniqueRandomNumber(lastRanMed, refs.girl_scream_set_medium.Length);
                return refs.girl_scream_set_medium[lastRanMed];
            case 2:
                lastRanHigh = GetUniqueRandomNumber(lastRanHigh, refs.girl_scream_set_high.Length);
                return refs.girl_scream_set_high[lastRanHigh];
            default:
                return refs.girl_scream_set_low[0];
        }
    }


    /// <summary>
    /// Example: i = 3, size = 4 gives 4, which wraps to 0.
    /// </summary>
    private int GetIncrementalIndex(int i, int size)
    {
        i++;
        if (i >= size)
        {
            i = 0;
        }
        return i;
    }

    /// <summary>
    /// Redraws until the index differs from lastRan. For example, with lastRan 2 and size 3 it
    /// returns 0 or 1.
    /// </summary>
    private int GetUniqueRandomNumber(int lastRan, int size)
    {
        // With fewer than two clips no different index exists and the loop would never end, so 0
        // is returned at once.
        if (size <= 1)
        {
            return 0;
        }
        bool hasChanged = false;
        int currentRan = 0;
        while (!hasChanged)
        {
            currentRan = Random.Range(0, size);
            if (currentRan != lastRan)
            {
                hasChanged = true;
                lastRan = currentRan;
            }
        }
        return currentRan;
    }

    #region music and sfx controller
    /// <summary>
    /// Sets the volume immediately, with no tween.
    /// </summary>
    public void BGMusicFade(float volume)
    {
        refs.bgMusicAudioSource.volume = volume;
    }

    /// <summary>
    /// DOTween's DOFade animates the source volume to 1 or 0 over time seconds; any other Fade
    /// value does nothing.
    /// </summary>
    public void BGMusicFade(Fade fadeType, float time)
    {
        switch (fadeType)
        {
            case Fade.In:
                refs.bgMusicAudioSource.DOFade(1, time);
                break;
            case Fade.Out:
                refs.bgMusicAudioSource.DOFade(0, time);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With three sources and the index back at 0, (0 + 3 - 1) % 3 = 2 stops source 2. Adding
    /// Length keeps the value non-negative before the modulo.
    /// </summary>
    public void StopSfx()
    {
        // PlaySfx has already moved the index on, so the source played last is the one before it.
        refs.sfxAudioSource[(audioSourceIndex + refs.sfxAudioSource.Length - 1) % refs.sfxAudioSource.Length].Stop();
    }

    /// <summary>
    /// While music is off the source is only paused. Turning it back on reassigns the clip and
    /// plays from the start.
    /// </summary>
    public void PlayMusic(Music type)
    {
        if (musicState)
        {
            refs.bgMusicAudioSource.clip = GetMusicAudioClip(type);
            refs.bgMusicAudioSource.Play();
        }
        else
        {
            refs.bgMusicAudioSource.Pause();
        }
    }

    /// <summary>
    /// Any value other than Up gives the down clip.
    /// </summary>
    private AudioClip GetMusicAudioClip(Music type)
    {
        switch (type)
        {
            case Music.Up:
                return refs.up;
            case Music.Down:
                return refs.down;
            default:
                return refs.down;
        }
    }
    #endregion
}
