/*
 * Plays background music from a list of AudioSources and a separate darkest track. Start runs
 * ChangeBGM, which picks a random track, or the darkest one while Mng.IsGameDarkest is true, waits
 * until music is enabled, plays it, and in normal mode starts itself again when the track ends.
 * The static BGM field holds the current source and is shared by every coroutine, so fades act on
 * whatever track is current. Toggling music off fades to 0, saves the position in time and pauses;
 * toggling on seeks to time and fades back up.
 */
using PuzzleGame2DLibrary.Misc;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PuzzleGame2DLibrary;

public class SoundMng : MonoBehaviour
{
    static SoundMng instance = null;
    public static SoundMng Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(SoundMng)) as SoundMng;
            }
            return instance;
        }
    }

    /// <summary>
    /// Static and set to true in Awake; ChangeBGM waits on it, and the toggle fades stop early when
    /// it flips mid-fade.
    /// </summary>
    public static bool BGM_Enable { get; private set; }

    public static bool SFX_Enable { get; private set; }

    [SerializeField]
    private List<AudioSource> BGM_List = null;
    [SerializeField]
    private AudioSource DarkestBGM;

    static AudioSource BGM = null;
    private SoundMng()
    {
    }

    private void Awake()
    {
        BGM_Enable = true;
        SFX_Enable = true;
    }

    /// <summary>
    /// Music starts on its own once the manager starts; nothing else calls PlayBGM first.
    /// </summary>
    private void Start()
    {
        PlayBGM();
    }

    private bool isPausing;

    private float time;
    private IEnumerator ChangeBGM()
    {
        yield return new WaitForFixedUpdate();
        // Integer Random.Range excludes the upper bound, so index runs from 0 to Count-1; BGM_List
        // must be non-empty outside darkest mode.
        int index = UnityEngine.Random.Range(0, BGM_List.Count);
        BGM = Mng.Instance.IsGameDarkest ? DarkestBGM : BGM_List[index];
        BGM.time = 0;
        time = 0;
        BGM.volume = 1f;
        // A track picked while music is off starts only once music is enabled again.
        yield return new WaitUntil(()=> BGM_Enable);
        BGM.Play();

        if (!Mng.Instance.IsGameDarkest)
        {
            // isPausing keeps a track paused by the toggle from counting as finished; in darkest
            // mode no next track is scheduled.
            yield return new WaitWhile(() => BGM.isPlaying || isPausing);
            StartCoroutine(ChangeBGM());
        }
    }

    public void InvokeDarkestBGM()
    {
        // Cancels the pending ChangeBGM chain and any volume fade so neither overrides the switch.
        StopAllCoroutines();
        StartCoroutine(TurnOffMainBGMandStartDarkest());
    }

    public void ResetDarkestBGM()
    {
        StartCoroutine(TurnOffDarkestBGMandStartMain());
    }

    private IEnumerator TurnOffMainBGMandStartDarkest()
    {
        float t = BGM.volume;

        while (t>0)
        {
            // Fades at 0.67 per second, so from full volume the fade takes about 1.5 seconds.
            t -= 0.67f * Time.deltaTime;
            BGM.volume = t;
            yield return null;
        }
        BGM.volume = 0;
        BGM = DarkestBGM;
        time = 0;
        BGM.volume = 1f;
        if (BGM_Enable)
        {
            BGM.Play();
        }
    }

    private IEnumerator TurnOffDarkestBGMandStartMain()
    {
        float t = BGM.volume;

        while (t>0)
        {
            t -= 0.67f * Time.deltaTime;
            BGM.volume = t;
            yield return null;
        }
        BGM.volume = 0;
        // ChangeBGM then picks the darkest track again if Mng.IsGameDarkest is still true; other
        // running coroutines are not stopped here.
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ChangeBGM());
    }

    public void PlayBGM()
    {
        StartCoroutine(ChangeBGM());
    }

    /// <summary>
    /// BGM on/off
    /// </summary>
    public void SetBGM_Enable()
    {
        // Flipped before the fade starts so an opposite fade still running sees the new value and
        // exits.
        BGM_Enable = !BGM_Enable;
        if (BGM_Enable)
        {
            StartCoroutine(InterpolateVolumeTo_1());
        }
        else
        {
            StartCoroutine(InterpolateVolumeTo_0());
        }
    }

    //재생
    private IEnumerator InterpolateVolumeTo_1()
    {
        isPausing = false;
        // Resumes from the position saved by InterpolateVolumeTo_0, or from the start of a track
        // chosen since.
        BGM.time = time;
        if(!BGM.isPlaying)
        BGM.Play();
        float t = BGM.volume;
        // Rises at 5 per second, about 0.2 seconds from silence; if music is disabled mid-fade the
        // partial volume is left.
        while (t <= 1f)
        {
            t += 5f * Time.deltaTime;
            BGM.volume = t;
            if (!BGM_Enable)
            {
                yield break;
            }
            yield return null;
        }
        BGM.volume = 1f;
    }
    //중지
    private IEnumerator InterpolateVolumeTo_0()
    {
        float t = BGM.volume;
        while (t > 0)
        {
            t -= 5f * Time.deltaTime;
            BGM.volume = t;
            if (BGM_Enable)
            {
                yield break;
            }
            yield return null;
        }
        BGM.volume = 0;
        // The position is saved only after a full fade-out, so an interrupted fade leaves time and
        // isPausing unchanged.
        time = BGM.time;
        isPausing = true;
        BGM.Pause();
    }

    /// <summary>
    /// SFX on/off
    /// </summary>
    public void SetSFX_Enable()
    {
        SFX_Enable = !SFX_Enable;
    }
}
