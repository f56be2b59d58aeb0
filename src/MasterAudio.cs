/*
 * Keeps one persistent audio instance that survives scene loads, while any later copy destroys
 * itself. A music request goes to one of two sources, where a coroutine fades the current clip
 * out, swaps in the new clip and fades back up to full volume. Sound effects play as one-shots on
 * a separate source.
 */
using UnityEngine;
using System.Collections;

public class MasterAudio : MonoBehaviour
{
    public static MasterAudio singleton;
    [SerializeField] AudioSource[] musicSource;
    [SerializeField] AudioSource sfxSource;
    [SerializeField] float volChangeSpeed;
    [Range(0.01f, 10)][SerializeField] float volChangeInterval;
    /// <summary>
    /// Holds one slot per music track, so trackNumber must be 0 or 1; a non-null slot means a fade
    /// is running on that track.
    /// </summary>
    Coroutine[] storedRoutine = new Coroutine[2];

    private void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void PlayMusicOverride(AudioClip newClip, int trackNumber)
    {
        Debug.Log("Music overriding start");
        // A request for a track whose fade is still running is dropped, not queued.
        if (storedRoutine[trackNumber] == null)
        {
            Debug.Log("Track found null start");
            storedRoutine[trackNumber] = StartCoroutine(FadeRoutine(newClip, trackNumber));
        }
    }


    public void PlaySFX(AudioClip newSFX)
    {
        sfxSource.PlayOneShot(newSFX);
    }

    private IEnumerator FadeRoutine(AudioClip newClip, int sourceID)
    {
        Debug.Log("Fade routine start");
        WaitForSeconds waitTime = new WaitForSeconds(volChangeInterval);
        int phaseID = 0;    // 0: Fade out, 1: Fade in, 2: Done
        // An empty or silent source has nothing to fade out, so it starts silent and goes
        // straight to fade-in.
        if (musicSource[sourceID].clip == null || musicSource[sourceID].volume <= 0)
        {
            musicSource[sourceID].volume = 0;
            phaseID = 1;
        }
        // With volChangeSpeed 0.25 and volChangeInterval 0.1, a source at volume 1 steps to 0.75,
        // 0.5, 0.25 and 0 over four waits, about 0.4 seconds, and the fade-in takes the same.
        while (musicSource[sourceID].volume > 0 && phaseID == 0)
        {
            musicSource[sourceID].volume -= volChangeSpeed;
            yield return waitTime;
            if (musicSource[sourceID].volume <= 0)
            {
                phaseID = 1;
            }
        }

        musicSource[sourceID].clip = newClip;
        musicSource[sourceID].Play();

        while (musicSource[sourceID].volume < 1 && phaseID == 1)
        {
            musicSource[sourceID].volume += volChangeSpeed;
            yield return waitTime;
            if (musicSource[sourceID].volume >= 1)
            {
                phaseID = 2;
            }
        }
        // Clearing the slot lets the next request for this track start a new fade.
        storedRoutine[sourceID] = null;
        Debug.Log("Fade routine end");
    }
}
