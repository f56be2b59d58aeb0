using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A UI element the player drags. It spawns at a random spot between two limit transforms, and if
/// it is released above the upper limit with no target flag set, its height snaps back down to that
/// limit.
/// </summary>
public class DragObjek : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public Canvas canvas;
    private RectTransform rectTransform;
    #region objek
    public ItemLibrary itemInventory;
    [SerializeField]
    public int IdBarangHilang;
    #endregion
    #region Slot
    [SerializeField]
    private int angkaSlot;//angka slot disesuakan dengann angka barang
    #endregion
    private CanvasGroup _canvasGroup;

    #region batasan
    [SerializeField]
    private bool _kenaTargetBenarAtauSalah;
    [SerializeField]
    private bool _melewatiBatas_Y;
    private Transform minLimit;
    private Transform maxLimit;
    #endregion

    #region Ubah original tempat asal membantu ada batas
    private Vector2 _posisiOriginal;
    #endregion

    #region batasan barang
    public void AssignLimits(Transform newMin, Transform newMax)
    {
        minLimit = newMin;
        maxLimit = newMax;
    }
    #endregion

    /// <summary>
    /// AssignLimits must run before Start, because RandomizeLocation reads minLimit and maxLimit.
    /// </summary>
    private void Start()
    {
        RandomizeLocation();
        rectTransform = GetComponent<RectTransform>();
        _canvasGroup = GetComponent<CanvasGroup>();
        this.GetComponent<Image>().alphaHitTestMinimumThreshold = 0.1f;
    }
    private void RandomizeLocation()
    {
        // X and y are drawn between the two limits' local positions. The z read from minLimit is
        // dropped when the Vector3 becomes a Vector2, so the local z ends up as 0.
        Vector2 location = new Vector3(Random.Range(minLimit.localPosition.x, maxLimit.localPosition.x), Random.Range(minLimit.localPosition.y, maxLimit.localPosition.y), minLimit.localPosition.z);
        transform.localPosition = location;
    }

    private void Update()
    {
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // With raycast blocking off, drop targets under the item still receive pointer events
        // during the drag.
        _canvasGroup.blocksRaycasts = false;
        _canvasGroup.alpha = .6f;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Dividing by scaleFactor turns the screen-pixel delta into canvas units. For example, a
        // 20 px move at scale 2 moves the item 10 units.
        rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;

        CekJikaMelewatiBatasY();

    }


    public void OnEndDrag(PointerEventData eventData)
    {
        _canvasGroup.alpha = 1f;
        _canvasGroup.blocksRaycasts = true;

        // For example, with the upper limit at y 100 and the item released at y 140 with no target
        // hit, it moves to y 100 and keeps its x.
        if (transform.localPosition.y > maxLimit.localPosition.y && !_kenaTargetBenarAtauSalah)
        {
            Vector2 pointup = new Vector2(transform.localPosition.x, maxLimit.localPosition.y);
            transform.localPosition = pointup;
            _melewatiBatas_Y = false;
        }
    }

    #region CekIDBarang
    public void getIDBarang(int Baranghilang)
    {
        GetComponent<Image>().sprite = itemInventory.GetItem(Baranghilang).itemSprite;
        IdBarangHilang = Baranghilang;
    }
    #endregion

    #region Assign Canvas
    public void AssignCanvas(Canvas kanvas)
    {
        canvas = kanvas;
    }
    #endregion

    public void MencapaiTargetBenarAtauSalah(bool capaiTargetKondisi)
    {
        _kenaTargetBenarAtauSalah = capaiTargetKondisi;
    }
    private void CekJikaMelewatiBatasY()
    {

        // This checks world-space y, while the release check uses local space. The flag is set
        // only here and cleared in OnEndDrag.
        if (transform.position.y > 90)
        {
            _melewatiBatas_Y = true;
        }
    }
}
