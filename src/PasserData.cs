/*
 * Library entry for one character: its prefab, its item IDs by slot, and pools of replies for
 * correct and incorrect items.
 */
using UnityEngine;

[System.Serializable]
public class PasserData
{
    public string name;
    public Sprite baseSprite;
    public int[] equippableItemID;
    public GameObject basePrefab;
    public string[] trueResponse;
    public string[] falseResponse;
}
