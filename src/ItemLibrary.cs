/*
 * Scene-side access to the item asset: looks up an item by its array index and reports how many
 * exist.
 */
using UnityEngine;

public class ItemLibrary : MonoBehaviour
{
    [SerializeField] private ItemInventoryScriptable itemScriptableLibrary;
    
    public ItemObj GetItem(int itemID){
        return itemScriptableLibrary.ItemLibrary[itemID];
    }

    public int GetCount(){
        return itemScriptableLibrary.ItemLibrary.Length;
    }

}
