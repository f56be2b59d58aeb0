/*
 * Spawns draggable item icons under a UI parent: every ID in the missing list, plus up to
 * jumlahBarangMuncul distinct random IDs drawn from the library IDs that are in neither the
 * missing nor the equipped list. Each spawn gets a random anchored position and a square size from
 * its library entry, and its DragObjek receives the drag limits, its ID and the canvas. Spawned
 * components are tracked so DestroyAllCurrentObjects can remove them; MunculBarang does not clear
 * earlier spawns itself.
 */
using System.Collections.Generic;
using UnityEngine;
public class ManagerInventory : MonoBehaviour
{
    [SerializeField] private int _IdBarang;
    [SerializeField] private int _IdOwner;
    [SerializeField] private GameObject _spawnBarang;
    [SerializeField] private GameObject _tempatSpawn;
    [SerializeField] private ItemLibrary _itemLibrary;
    [SerializeField] private Transform minLimit;
    [SerializeField] private Transform maxLimit;
    public Canvas CanvasYangDipake;
    public int jumlahBarangMuncul;
    private List<DragObjek> allSpawnedObject = new List<DragObjek>();
    private DragObjek _dragObjek;
    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void getIdBarang(int id_barang){
        _IdBarang = id_barang;
    }

    public void getIdOwner(int id_Owner){
        _IdOwner = id_Owner;
    }

    public void MunculBarang(List<int> _barangHilang,List<int> _barangEquip){
        List<int> semuaIdBarang = new List<int>();
        for (int i = 0; i < _itemLibrary.GetCount(); i++)
        {
            semuaIdBarang.Add(i);
        }

        // Missing IDs leave the random pool so they are not spawned a second time; Remove drops
        // only the first match, which is enough because the pool holds each ID once.
        for (int j = 0; j < _barangHilang.Count; j++)
        {
            if (semuaIdBarang.Contains(_barangHilang[j]))
            {
                semuaIdBarang.Remove(_barangHilang[j]);
            }
        }
    
        for (int j = 0; j < _barangEquip.Count; j++)
        {
            if (semuaIdBarang.Contains(_barangEquip[j]))
            {
                semuaIdBarang.Remove(_barangEquip[j]);
            }
        }

        foreach (int itemID in _barangHilang)
        {
            SpawnItem(itemID);
        }

        List<int> ListBarangJumlahdanMuncul = new List<int>();
        // Example: 10 library items, 2 missing and 1 equipped leave a pool of 7; with
        // jumlahBarangMuncul 5, five are drawn, and with 9 the loop stops after 7.
        for (int i = 0; i < jumlahBarangMuncul && semuaIdBarang.Count > 0; i++)
        {
            int randomIndex = Random.Range(0, semuaIdBarang.Count);
            ListBarangJumlahdanMuncul.Add(semuaIdBarang[randomIndex]);
            semuaIdBarang.RemoveAt(randomIndex);
        }

        foreach (int itemID in ListBarangJumlahdanMuncul)
        {
            SpawnItem(itemID);
        }

    }

    private void SpawnItem(int itemID){
        float posisiX = Random.Range(50f, 460f);
        float posisiY = Random.Range(40f, 80f);
        
        GameObject SpawnedItem = Instantiate(_spawnBarang,_tempatSpawn.transform);
        RectTransform spawnedItemRect = SpawnedItem.GetComponent<RectTransform>();
        spawnedItemRect.anchoredPosition = new Vector2(posisiX,posisiY);

        ItemObj item = _itemLibrary.GetItem(itemID);
        spawnedItemRect.sizeDelta = new Vector2(item.iconSize, item.iconSize);
        
        DragObjek dragObjek = SpawnedItem.GetComponent<DragObjek>();
        dragObjek.AssignLimits(minLimit,maxLimit);
        dragObjek.getIDBarang(itemID);
        dragObjek.AssignCanvas(CanvasYangDipake);
        allSpawnedObject.Add(dragObjek);
    }

    public void DestroyAllCurrentObjects(){
        foreach (var drag in allSpawnedObject)
        {
            if (drag != null)
            {
                // The null check skips objects already destroyed elsewhere, such as items a drop
                // target has accepted.
                Destroy(drag.gameObject);
            }
        }
        allSpawnedObject.Clear();
    }


}
