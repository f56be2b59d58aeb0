/*
 * Asset storing item definitions (name, sprite, icon size); an item's array index serves as its
 * ID.
 */
using UnityEngine;
[System.Serializable]
[CreateAssetMenu]
public class ItemInventoryScriptable : ScriptableObject
{
    [SerializeField] public ItemObj[] ItemLibrary;
}

[System.Serializable]
public class ItemObj
{
    [SerializeField] public string itemName;
    [SerializeField] public Sprite itemSprite;
    [SerializeField] public float iconSize;
}
