/*
 * Sets a static flag while the pointer is pressed on this element and clears it on release;
 * because it is static, all instances share one flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class rightMovementBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public static bool isrightBtnDown;
    public void OnPointerDown(PointerEventData eventData)
    {
        isrightBtnDown = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isrightBtnDown = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
