/*
 * Builds and runs each wave of characters. Characters spawn from library prefabs out of a pool of
 * unused character indices: fixed ones first through GenerateCharactersID, then random ones. Each
 * spawned index is removed from the pool, so no character repeats within a wave. StartViewPhase
 * then runs a timed sequence: the hourglass countdown, the switch to morning, hiding random items
 * on every character and handing their item IDs to the inventory, and a dialog. CheckMissingAtEnd
 * scores whatever is still missing and refills the pool, and ClearGeneratedPassers destroys the
 * characters before the next wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PasserManager : MonoBehaviour
{
    // Wave Data
    [Header("Wave Parameters")]
    [SerializeField] private int passerTotal;
    /// <summary>
    /// Assigned by reference from WaveManager, so it is the same list object that WaveManager
    /// holds.
    /// </summary>
    [SerializeField] List<int> passerBanList = new List<int>();
    [SerializeField] private int missingMin;
    [SerializeField] private int missingMax;
    [SerializeField] private int equippedMin;
    [SerializeField] private int equippedMax;
    [SerializeField] private int dayStart;

    // Gameplay parameters
    [Header("References")]
    [SerializeField] private Transform characterSpawnParent;
    [SerializeField] PasserLibManager passerLibrary;
    [SerializeField] float equippedWaitTimer;
    List<Passer> generatedPassers = new List<Passer>();
    /// <summary>
    /// Character indices still free to spawn; filled with every library index at Start and in
    /// CheckMissingAtEnd.
    /// </summary>
    List<int> unusedPassers = new List<int>();

    // Animation stuff
    [SerializeField] Audio_GameScene gameAudioLoader;
    [SerializeField] Animator passerCanvAnim;
    [SerializeField] HourglassTimer hourglass;
    [SerializeField] ManagerInventory inventoryManager;
    [SerializeField] ParticleSystem lightsParticle;
    [SerializeField] Animator maidAnim;
    [SerializeField] DialogSystem dialogSystem;
    [SerializeField] ScoreSystem scoreSystem;
    [SerializeField] GameObject nextWaveButton;
    [SerializeField] Text dayCounter;

    private int currDay;

    public void SetRandGenerationParameters(int newRandTotal, int newMissingMin, int newMissingMax, int newEquipMin, int newEquipMax, List<int> newBanList)
    {
        passerTotal = newRandTotal;
        missingMin = newMissingMin;
        missingMax = newMissingMax;
        equippedMin = newEquipMin;
        equippedMax = newEquipMax;
        passerBanList = newBanList;
    }

    // Start is called before the first frame update
    public virtual void Start()
    {
        passerCanvAnim.SetInteger("PositionPhase", 0);

        dayCounter.text = dayStart.ToString();
        currDay = dayStart;

        unusedPassers.Clear();
        for (int i = 0; i < passerLibrary.GetPasserCount(); i++)
        {
            unusedPassers.Add(i);
        }
    }

    private void OnDestroy()
    {
        // Stops the view sequence if this object is destroyed partway through a wave.
        if (equippedViewRoutine != null) StopCoroutine(equippedViewRoutine);
    }

    public virtual void GenerateRandomCharacters(int quantity)
    {
        foreach (int banID in passerBanList)
        {
            // Banned indices are removed on each call, because the pool is refilled after every
            // wave.
            unusedPassers.Remove(banID);
        }

        for (int i = 0; i < quantity; i++)
        {
            // Quantity must not exceed the pool size: with an empty pool the range gives 0, and
            // indexing the list then fails.
            int unusedPasserRNG = Random.Range(0, unusedPassers.Count);
            int currID = unusedPassers[unusedPasserRNG];
            unusedPassers.RemoveAt(unusedPasserRNG);

            // The integer Random.Range excludes its upper bound, and both limits are first capped
            // at the character's slot count; for example, equippedMin 2, equippedMax 4 and three
            // slots give Range(2, 3), which is always 2 items.
            GenerateCharactersID(currID, GetRandomEquipped(Random.Range(Mathf.Min(equippedMin, passerLibrary.GetEquippables(currID).Length), Mathf.Min(equippedMax, passerLibrary.GetEquippables(currID).Length)), currID));
        }
    }

    public void StartViewPhase()
    {
        passerCanvAnim.SetInteger("PositionPhase", 1);
        passerCanvAnim.SetBool("isBouncy", true);
        currDay++;
        // The sequence runs only for the first seven calls after dayStart: with dayStart 1 it runs
        // through day 8, and later calls only move the canvas and advance the counter.
        if (currDay <= dayStart + 7)
		    equippedViewRoutine = StartCoroutine(viewCoroutine(equippedWaitTimer, currDay));
    }

    private Coroutine equippedViewRoutine;

    private IEnumerator viewCoroutine(float waitTimer, int startDay)
    {
        hourglass.SetTimer(waitTimer);
        yield return new WaitForSeconds(1.1f);
        passerCanvAnim.SetBool("isBouncy", false);
        hourglass.StartTimer();
        // The same waitTimer drives both this wait and the hourglass countdown.
        yield return new WaitForSeconds(waitTimer);
        passerCanvAnim.SetInteger("PositionPhase", 2);
        passerCanvAnim.SetBool("isBouncy", true);
        yield return new WaitForSeconds(1.5f);
        passerCanvAnim.SetInteger("TimeID", 1);
        maidAnim.SetBool("PhaseID", true);
        lightsParticle.Stop();
        gameAudioLoader.SwitchToMorning();
        dayCounter.text = startDay.ToString();
        yield return new WaitForSeconds(0.5f);
        // Generate missing items
        GenerateLostItems();
        // Picks dialog entry 1, 2 or 3, since the integer upper bound is excluded.
        dialogSystem.NewDialog(Random.Range(1, 4));
        yield return new WaitForSeconds(1f);
        maidAnim.SetBool("PhaseID", false);

        yield return new WaitForSeconds(2f);
        passerCanvAnim.SetInteger("PositionPhase", 1);
        yield return new WaitForSeconds(1.1f);
        passerCanvAnim.SetBool("isBouncy", false);
        // WaveManager.EndWave hides this button again when it ends the wave.
        nextWaveButton.SetActive(true);
    }

    /// <summary>
    /// Draws eqQty distinct slot indices by removing each pick from a list of all slots, so eqQty
    /// must not exceed the slot count.
    /// </summary>
    private int[] GetRandomEquipped(int eqQty, int passerID)
    {
        List<int> returnList = new List<int>();
        List<int> tempList = new List<int>();
        for (int i = 0; i < passerLibrary.GetEquippables(passerID).Length; i++)
        {
            tempList.Add(i);
        }
        for (int i = 0; i < eqQty; i++)
        {
            int rngID = Random.Range(0, tempList.Count);
            returnList.Add(tempList[rngID]);
            tempList.RemoveAt(rngID);
        }
        return returnList.ToArray();
    }

    public void GenerateCharactersID(int basePasser, int[] equippedItems)
    {
        GameObject currObj = Instantiate(passerLibrary.GetPrefab(basePasser), characterSpawnParent);
        for (int i = 0; i < equippedItems.Length; i++)
        {
            currObj.GetComponent<Passer>().AssignItem(equippedItems[i]);
        }
        generatedPassers.Add(currObj.GetComponent<Passer>());
        // Removing the index here keeps fixed characters, which are spawned first, from being
        // drawn again by GenerateRandomCharacters.
        unusedPassers.Remove(basePasser);
    }

    public virtual void GenerateLostItems()
    {
        List<int> lostItems = new List<int>();
        List<int> equippedItems = new List<int>();
        for (int i = 0; i < generatedPassers.Count; i++)
        {
            // The missing limits are capped at the slot count, and RunMissingItem also stops once
            // a character has no equipped slots left.
            List<int> internalLostItems = generatedPassers[i].RunMissingItem(Mathf.Min(missingMin, passerLibrary.GetEquippables(generatedPassers[i].GetPasserID()).Length), Mathf.Min(missingMax, passerLibrary.GetEquippables(generatedPassers[i].GetPasserID()).Length));
            foreach (int internalLost in internalLostItems)
            {
                // Slot indices are turned into library item IDs before they go to the inventory.
                lostItems.Add(passerLibrary.GetEquippables(generatedPassers[i].GetPasserID())[internalLost]);
            }

            List<int> internalEquippedItems = generatedPassers[i].GetEquippedItems();
            foreach (int internalEquipped in internalEquippedItems)
            {
                equippedItems.Add(passerLibrary.GetEquippables(generatedPassers[i].GetPasserID())[internalEquipped]);

            }
        }

        inventoryManager.MunculBarang(lostItems, equippedItems);
    }

    public void ClearGeneratedPassers()
    {
        passerCanvAnim.SetInteger("PositionPhase", 0);
        passerCanvAnim.Play("Passer-LeftSide");
        passerCanvAnim.SetInteger("TimeID", 0);
        lightsParticle.Play();
        foreach (Passer g in generatedPassers)
        {
            Destroy(g.gameObject);
        }
        generatedPassers.Clear();
    }

    public void CheckMissingAtEnd()
    {
        int missingQty = 0;
        foreach (Passer passObj in generatedPassers)
        {
            missingQty += passObj.GetMissingQty();
        }
        // Each slot still missing at the end of the wave counts once toward the missed penalty.
        scoreSystem.ReportScoreRemoveMissed(missingQty);
        passerCanvAnim.SetInteger("PositionPhase", 0);
        inventoryManager.DestroyAllCurrentObjects();

        unusedPassers.Clear();
        for (int i = 0; i < passerLibrary.GetPasserCount(); i++)
        {
            unusedPassers.Add(i);
        }
    }

    public void DebugCorrect()
    {
        generatedPassers[0].CheckItemDebug(true);
    }
}
