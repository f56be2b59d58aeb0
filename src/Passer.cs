/*
 * A spawned character whose item slots are shown or hidden as child objects. It holds slot
 * indices, not item IDs, in two lists: equipped and missing. RunMissingItem moves random slots
 * from equipped to missing and hides them. CheckItem compares a given item ID with the library IDs
 * of the missing slots. A match restores the slot, adds score and plays the correct jingle, while
 * a miss costs score and plays the wrong jingle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Passer : MonoBehaviour
{
    /// <summary>
    /// Slot indices into both allEquippedItems and this character's equippableItemID array in the
    /// library.
    /// </summary>
    List<int> EquippedItems = new List<int>();
    List<int> MissingItems = new List<int>();
    [SerializeField] int passerID;
    [SerializeField] GameObject[] allEquippedItems;
    [SerializeField] PasserLibManager passerLibrary;

    // Response
    [SerializeField] Text speechText;
    [SerializeField] GameObject speechObject;
    [SerializeField] Animator speechAnim;

    [SerializeField] AudioClip correctJingle;
    [SerializeField] AudioClip wrongJingle;

    public List<int> GetEquippedItems()
    {
        return EquippedItems;
    }

    public int GetMissingQty()
    {
        return MissingItems.Count;
    }

    public int GetPasserID()
    {
        return passerID;
    }

    public void AssignItem(int itemID)
    {
        Debug.Log("Items assigned to " + passerID + ", of index " + itemID);
        EquippedItems.Add(itemID);
        // The slot index must be within allEquippedItems.
        allEquippedItems[itemID].SetActive(true);
    }

    public List<int> RunMissingItem(int minLost, int maxLost)
    {
        // The upper bound gets 1 added because the integer Random.Range excludes it, so minLost 1
        // and maxLost 2 give 1 or 2.
        int missingQty = Random.Range(minLost, maxLost + 1);
        Debug.Log("Missing qty: " + missingQty);
        for (int i = 0; i < missingQty; i++)
        {
            // Stops early once nothing is left to remove, so fewer than missingQty slots may go
            // missing.
            if (EquippedItems.Count <= 0) break;
            int missingID = Random.Range(0, EquippedItems.Count);
            MissingItems.Add(EquippedItems[missingID]);
            allEquippedItems[EquippedItems[missingID]].SetActive(false);
            EquippedItems.RemoveAt(missingID);
            Debug.Log("Report deactivated from " + passerID + " item index of " + missingID);
        }
        // Returns the character's whole missing list, including slots from earlier calls.
        return MissingItems;
    }

    public virtual List<int> RunMissingItemTutorial()
    {
        return MissingItems;
    }

    public bool CheckItem(int itemID)
    {
        Debug.Log("Flag: Check item enter");
        int[] passerEquippables = passerLibrary.GetEquippables(passerID);
        int currIndex = -1;
        for (int i = 0; i < MissingItems.Count; i++)
        {
            // The missing list holds slot indices, so each one is turned into its item ID before
            // comparing.
            if (itemID == passerEquippables[MissingItems[i]])
            {
                currIndex = i;
                // Only the first matching slot is restored per call.
                break;
            }
        }

        Debug.Log("Flag: Pre CurrIndex " + currIndex);

        if (currIndex > -1)
        {
            Debug.Log("Matching is true");
            TriggerCorrectResponse();
            allEquippedItems[MissingItems[currIndex]].SetActive(true);
            EquippedItems.Add(MissingItems[currIndex]);
            MissingItems.RemoveAt(currIndex);
            ScoreSystem.singleton.ReportScoreAdd(1);
            MasterAudio.singleton.PlaySFX(correctJingle);
            return true;
        }
        else
        {
            Debug.Log("Matching is false");
            TriggerIncorrectResponse();
            ScoreSystem.singleton.ReportScoreRemoveMistaken(1);
            MasterAudio.singleton.PlaySFX(wrongJingle);
            return false;
        }
    }

    public void TriggerResponse(string speechContent, int moodState)
    {
        speechObject.SetActive(true);
        Debug.Log("Blip style report " + moodState);
        // Any other mood value shows the text without restarting an animation.
        if (moodState == 1)
            speechAnim.Play("BubbleBlip", 0, 0);
        else if (moodState == 2)
            speechAnim.Play("BubbleSplatter", 0, 0);
        speechText.text = speechContent;
    }

    public void TriggerCorrectResponse()
    {
        TriggerResponse(passerLibrary.GetCorrectResponse(passerID), 1);
    }

    public void TriggerIncorrectResponse()
    {
        TriggerResponse(passerLibrary.GetIncorrectResponse(passerID), 2);
    }

    public void CheckItemDebug(bool checkState)
    {
        if (checkState == true && MissingItems.Count > 0)
        {
            Debug.Log("Debugged " + MissingItems.Count + " count with id at index 0: " + MissingItems[0]);
            // Passes the item ID of the first missing slot to take the correct path; the else
            // branch passes -1, which takes the incorrect path unless an equippable ID is -1.
            CheckItem(passerLibrary.GetEquippables(passerID)[MissingItems[0]]);
        }
        else
        {
            Debug.Log("Passed to false object");
            CheckItem(-1);
        }
    }
}
