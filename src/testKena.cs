/*
 * Drop target for dragged items: reads the dropped DragObjek's ID, asks _passer whether it is
 * accepted, and passes that result back to the dragged object. Accepted items are destroyed here;
 * rejected ones are not.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class testKena : MonoBehaviour, IDropHandler
{
    [SerializeField] private int _nilaiMuncul;
    [SerializeField] private Passer _passer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (eventData.pointerDrag != null)
        {
            DragObjek dragObjek = eventData.pointerDrag.GetComponent<DragObjek>();
            // Drops from objects without a DragObjek are ignored.
            if(dragObjek != null){
                _nilaiMuncul = dragObjek.IdBarangHilang;
                Debug.Log(_nilaiMuncul);

                bool masuk = _passer.CheckItem(_nilaiMuncul);
                dragObjek.MencapaiTargetBenarAtauSalah(masuk);
                if(masuk){
                    Destroy(dragObjek.gameObject);
                }
            }
        }
    }
}
