/*
 * Loads the background music and sound effect clips from Resources and plays the music on the
 * GameObject's AudioSource as an endless playlist. Start loads everything and, three seconds
 * later, begins with a random track. PlayBGM starts a track together with a watcher coroutine that
 * moves to the next index once the source stops playing, wrapping from 2 back to 0. StopBGM stops
 * both the source and that watcher. The volume helpers change a stored volume that later tracks
 * reuse.
 */
using UnityEngine;
using System.Collections;

public class DMSoundManager : MonoBehaviour
{
    private AudioSource _audioSource;
    private AudioClip[] _arrBGMAudioClip;
    private int _playingBGMIndex;
    private float bgmVolume = 1f;
    private float MaxBGMVolume = 1f;

    public AudioClip uiClickNormalAudioClip { get; private set; }
    public AudioClip uiClickWarningAudioClip { get; private set; }
    public AudioClip tapSuccessAudioClip { get; private set; }
    public AudioClip tapFailAudioClip { get; private set; }

    public AudioClip[] arrFallingObjAllCollisionAudioClip { get; private set; }
    public AudioClip[] arrFallingObjBigCollisionAudioClip { get; private set; }

    public AudioClip playFallingObjBouncyCollisionAudioClip { get; private set; }
    public AudioClip fallingObjBlockedAudioClip { get; private set; }


    private static DMSoundManager instance = null;
    public static DMSoundManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Keeps the first instance. Later copies destroy their GameObject.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void OnApplicationQuit()
    {
        instance = null;
    }

    void Start ()
    {
        _audioSource = GetComponent<AudioSource>();

        _arrBGMAudioClip = new AudioClip[3];
        // Resources.Load returns null for a missing path, and PlayBGM then logs and skips that
        // clip.
        _arrBGMAudioClip[0] = Resources.Load("Audio/BGM/Perspectives") as AudioClip;
        _arrBGMAudioClip[1] = Resources.Load("Audio/BGM/Avec Soin") as AudioClip;
        _arrBGMAudioClip[2] = Resources.Load("Audio/BGM/Peace of Mind") as AudioClip;

        uiClickNormalAudioClip = Resources.Load("Audio/FX/8BIT RETRO Beep Smooth Sine (mono)") as AudioClip;
        uiClickWarningAudioClip = Resources.Load("Audio/FX/Buttons_04") as AudioClip;
        tapSuccessAudioClip = Resources.Load("Audio/FX/UI SCI-FI Confirm Wet (stereo)") as AudioClip;
        tapFailAudioClip = Resources.Load("Audio/FX/PUZZLE Success Xylophone 2 One Note Delay (stereo)") as AudioClip;

        arrFallingObjAllCollisionAudioClip = new AudioClip[2];
        arrFallingObjAllCollisionAudioClip[0] = Resources.Load("Audio/FX/steps_horse_slow03") as AudioClip;
        arrFallingObjAllCollisionAudioClip[1] = Resources.Load("Audio/FX/ConcretePieceFall_02") as AudioClip;

        arrFallingObjBigCollisionAudioClip = new AudioClip[2];
        arrFallingObjBigCollisionAudioClip[0] = Resources.Load("Audio/FX/THUD Bright 02 (mono)") as AudioClip;
        arrFallingObjBigCollisionAudioClip[1] = Resources.Load("Audio/FX/Knock Door 3") as AudioClip;

        playFallingObjBouncyCollisionAudioClip = Resources.Load("Audio/FX/8BIT RETRO Jump Bounce Glide Up (mono)") as AudioClip;

        fallingObjBlockedAudioClip = Resources.Load("Audio/FX/Magic_SpellHeal01") as AudioClip;

        StartCoroutine(EnuStart());
    }

    IEnumerator EnuStart()
    {
        yield return new WaitForSeconds(3);
        PlayRandomBGM();
    }    

    void PlayBGM(AudioClip nextAudioClip, float delay = 0)
    {
        // A null clip ends the playlist chain, because the watcher coroutine is not started.
        if (nextAudioClip == null)
        {
            Debug.Log("Error!!! BGM clip is empty.");
            return;
        }

        // Reapplying the stored volume keeps a reduced volume across track changes.
        _audioSource.volume = bgmVolume;
        _audioSource.clip = nextAudioClip;
        _audioSource.time = 0;


        if (delay <= 0)
        {
            _audioSource.Play();
        }
        else
        {
            _audioSource.PlayDelayed(delay);
        }


        // Started by name so that StopBGM can stop it with StopCoroutine using the same name.
        StartCoroutine("EnumFinishBGM");
    }

    IEnumerator EnumFinishBGM()
    {
        // Polls every 2 seconds, so the next track starts up to 2 seconds after the previous one
        // ends.
        while (_audioSource.isPlaying)
        {
            yield return new WaitForSeconds(2);
        }

        _playingBGMIndex++;
        // Plays in order, so after index 2 comes index 0.
        if (_playingBGMIndex >= _arrBGMAudioClip.Length)
        {
            _playingBGMIndex = 0;
        }

        PlayBGM(_arrBGMAudioClip[_playingBGMIndex]);
    }

    public void PlayRandomBGM(float delay = 0)
    {
        // The integer overload of Random.Range excludes the maximum, so the index is 0 to 2.
        _playingBGMIndex = UnityEngine.Random.Range(0, _arrBGMAudioClip.Length);

        PlayBGM(_arrBGMAudioClip[_playingBGMIndex], delay);
    }


    public void StopBGM()
    {
        // Stopping the watcher as well keeps it from seeing isPlaying as false and starting the
        // next track.
        _audioSource.Stop();

        StopCoroutine("EnumFinishBGM");        
    }

    public void ReduceBGMVolume()
    {
        // Stays at 0.1 for the following tracks until ResetMaxBGMVolume is called.
        bgmVolume = 0.1f;
        _audioSource.volume = bgmVolume;
    }

    public void ResetMaxBGMVolume()
    {
        bgmVolume = MaxBGMVolume;
        _audioSource.volume = bgmVolume;
    }
}
