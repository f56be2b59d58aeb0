/*
 * Loops background music on MasterAudio track 0 and ambience on track 1. Each loop requests a
 * clip, waits for the clip's length and then moves to the next index, wrapping around at the end
 * of its list. The night ambience loop runs from Start until SwitchToMorning stops it and starts
 * the morning loop. The two ambience loops share ambienceID, so the morning loop restarts at the
 * first clip. Every list must be non-empty, since index 0 is read without a check.
 */
using UnityEngine;
using System.Collections;

public class Audio_GameScene : MonoBehaviour
{
    [SerializeField] private AudioClip[] MusicList;
    private int musicID;
    [SerializeField] private AudioClip[] morningAmbienceList;
    [SerializeField] private AudioClip[] nightAmbienceList;
    private int ambienceID;
    /// <summary>
    /// Kept so SwitchToMorning can stop whichever ambience loop is running.
    /// </summary>
    private Coroutine songRoutine;
    private Coroutine ambienceRoutine;

    void Start()
    {
        songRoutine = StartCoroutine(musicTrackerRoutine());
        ambienceRoutine = StartCoroutine(nightAmbTrackerRoutine());
    }

    private IEnumerator musicTrackerRoutine()
    {
        musicID = 0;
        while(true)
        {
            MasterAudio.singleton.PlayMusicOverride(MusicList[musicID], 0);
            // The wait starts at the request, but MasterAudio plays the clip only after fading out
            // the one already on the track, so the next request comes before this clip has fully
            // played.
            yield return new WaitForSeconds(MusicList[musicID].length);
            musicID++;
            if(musicID >= MusicList.Length) musicID = 0;
        }
    }

    private IEnumerator ambienceTrackerRoutine()
    {
        ambienceID = 0;
        while(true)
        {
            MasterAudio.singleton.PlayMusicOverride(morningAmbienceList[ambienceID], 1);
            yield return new WaitForSeconds(morningAmbienceList[ambienceID].length);
            ambienceID++;
            if(ambienceID >= morningAmbienceList.Length) ambienceID = 0;
        }
    }

    private IEnumerator nightAmbTrackerRoutine()
    {
        ambienceID = 0;
        while(true)
        {
            MasterAudio.singleton.PlayMusicOverride(nightAmbienceList[ambienceID], 1);
            yield return new WaitForSeconds(nightAmbienceList[ambienceID].length);
            ambienceID++;
            if(ambienceID >= nightAmbienceList.Length) ambienceID = 0;
        }
    }

    public void SwitchToMorning()
    {
        StopCoroutine(ambienceRoutine);
        ambienceRoutine = StartCoroutine(ambienceTrackerRoutine());
    }

    void StopTrackingRoutines()
    {
        StopCoroutine(songRoutine);
        StopCoroutine(ambienceRoutine);
    }
}
