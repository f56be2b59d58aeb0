/*
 * Steps through a configured list of waves. Each wave clears the previous characters, passes its
 * random-generation settings to PasserManager, spawns its fixed characters and then random ones,
 * and starts the view phase. EndWave scores missed items and moves to the next wave after a
 * second. Once the list runs past its last entry, the next-week scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class WaveManager : MonoBehaviour
{
    [SerializeField] private WaveEntry[] waveEntryQueue;
    [SerializeField] private List<int> banList;
    private int currWaveNum;
    [SerializeField] private PasserManager passerManager;
    [SerializeField] private string nextWeekScene;
    [SerializeField] private GameObject nextWaveButton;

    // Start is called before the first frame update
    void Start()
    {
        currWaveNum = 0;
    }

    public void StartWave(int newWaveNum)
    {
        passerManager.ClearGeneratedPassers();

#region Randomized pass and settings
        // The wave data comes from currWaveNum, which NextWave advances before calling this
        // method.
        passerManager.SetRandGenerationParameters(waveEntryQueue[currWaveNum].randomPasserQty, 
                                                waveEntryQueue[currWaveNum].missingMin, 
                                                waveEntryQueue[currWaveNum].missingMax, 
                                                waveEntryQueue[currWaveNum].equipMin, 
                                                waveEntryQueue[currWaveNum].equipMax,
                                                banList);
        // Fixed characters must be spawned before random ones, because spawning removes their
        // indices from the random pool.
        foreach(WavePasserEntry passerEntry in waveEntryQueue[currWaveNum].setPasserList)
        {
            passerManager.GenerateCharactersID(passerEntry.passerID, passerEntry.equippedItemIndex);
            Debug.Log("custom character spawned");
        }
        passerManager.GenerateRandomCharacters(waveEntryQueue[currWaveNum].randomPasserQty);
#endregion

        passerManager.StartViewPhase();
    }

    public void NextWave()
    {
        currWaveNum++;
        // With three entries, the call that reaches index 3 loads the next scene.
        if(currWaveNum >= waveEntryQueue.Length)
        {
            LoadNextWeek();
            return;
        }
        StartWave(currWaveNum);
    }

    private void LoadNextWeek()
    {
        SceneManager.LoadScene(nextWeekScene);
    }

    public void EndWave()
    {
        nextWaveButton.SetActive(false);
        passerManager.CheckMissingAtEnd();
        StartCoroutine(delayedNextWave());
    }

    private IEnumerator delayedNextWave()
    {
        // The one-second delay runs in scaled time, so a dialog that sets the time scale to 0
        // holds it.
        yield return new WaitForSeconds(1f);
        NextWave();
    }
}
