using UnityEngine;
using UnityEngine.EventSystems;

public class DropO : MonoBehaviour, IDropHandler
{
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
            // Only fetches the component; nothing is done with it, so dropping here has no effect
            // on the item.
            DragObjek dragObjek = eventData.pointerDrag.GetComponent<DragObjek>();
        }
    }
}
