using System.Collections.Generic;
using UnityEngine;

public class TestingScript_Melbetec : MonoBehaviour
{
    [SerializeField] private ManagerInventory mi;
    [SerializeField] List<int> ListHilang = new List<int>();
    [SerializeField] List<int> ListEquip = new List<int>();
    // Start is called before the first frame update
    void Start()
    {
        // Spawns once at scene start using the lists set in the inspector.
        mi.MunculBarang(ListHilang,ListEquip);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
