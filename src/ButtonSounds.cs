/*
 * Forwards a clip chosen by the caller to MasterAudio as a one-shot sound effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSounds : MonoBehaviour
{
    public void PlayBlip(AudioClip soundClip)
    {
        MasterAudio.singleton.PlaySFX(soundClip);
    }
}
