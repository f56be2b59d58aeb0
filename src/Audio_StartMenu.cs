/*
 * Starts the main theme on music track 0 through MasterAudio when the menu loads, and plays a
 * start sound as a one-shot effect on request.
 */
using UnityEngine;

public class Audio_StartMenu : MonoBehaviour
{
    [SerializeField] private AudioClip mainTheme;
    [SerializeField] private AudioClip startTheme;

    void Start()
    {
        MasterAudio.singleton.PlayMusicOverride(mainTheme, 0);
    }

    public void PlayStartSound()
    {
        MasterAudio.singleton.PlaySFX(startTheme);
    }
}
