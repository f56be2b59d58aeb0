/*
 * Moves its RectTransform up by 50 units per second of scaled time until local y reaches 1000;
 * from y 0 that takes 20 seconds.
 */
using UnityEngine;

public class Creditscroll : MonoBehaviour
{
    RectTransform rectTransform;
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }
    void Update()
    {
        Vector2 autoMove = rectTransform.localPosition;
        if (autoMove.y < 1000f)
        {
            autoMove.y += Time.deltaTime * 50f;
            rectTransform.localPosition = autoMove;
        }
    }
}
