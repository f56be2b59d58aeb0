/*
 * Debug hooks that force a correct match on the first spawned character, or start the next wave
 * directly and skip EndWave's missed-item scoring.
 */
using UnityEngine;

public class Peldador_DebugScript : MonoBehaviour
{
    [SerializeField] private PasserManager passerManager;
    [SerializeField] private WaveManager waveManager;
    public void TriggerCorrect()
    {
        passerManager.DebugCorrect();
    }

    public void TriggerWaveEarly()
    {
        waveManager.NextWave();
    }
}
