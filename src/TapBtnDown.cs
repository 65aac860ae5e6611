/*
 * Static flag that is true from pointer down to pointer up; SwitchController also clears it once a
 * switch is accepted.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class TapBtnDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static bool istapBtnDown;
    public void OnPointerDown(PointerEventData eventData)
    {
        istapBtnDown = true;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        istapBtnDown = false;
    }
}
