/*
 * Read-only lookups by character index into the ScriptableObject library: item IDs, prefab,
 * character count, and replies picked by index or at random.
 */
using UnityEngine;

public class PasserLibManager : MonoBehaviour
{
    [SerializeField] public PasserScriptableLibrary PasserLibrary;
    public int[] GetEquippables(int passerID)
    {
        return PasserLibrary.PasserLibrary[passerID].equippableItemID;
    }

    public int GetPasserCount()
    {
        return PasserLibrary.PasserLibrary.Length;
    }

    public GameObject GetPrefab(int passerID)
    {
        return PasserLibrary.PasserLibrary[passerID].basePrefab;
    }

    // Response management : id dialog dari array

    public string GetCorrectResponse(int passerID, int responseID)
    {
        return PasserLibrary.PasserLibrary[passerID].trueResponse[responseID];
    }

    public string GetCorrectResponse(int passerID)
    {
        // Picks uniformly across the pool; an empty pool fails, since Random.Range(0, 0) returns 0
        // and index 0 is then out of range.
        return PasserLibrary.PasserLibrary[passerID].trueResponse[Random.Range(0, PasserLibrary.PasserLibrary[passerID].trueResponse.Length)];
    }

    public string GetIncorrectResponse(int passerID, int responseID)
    {
        return PasserLibrary.PasserLibrary[passerID].falseResponse[responseID];
    }

    public string GetIncorrectResponse(int passerID)
    {
        // Same selection as GetCorrectResponse, applied to the incorrect replies.
        return PasserLibrary.PasserLibrary[passerID].falseResponse[Random.Range(0, PasserLibrary.PasserLibrary[passerID].falseResponse.Length)];
    }
}
