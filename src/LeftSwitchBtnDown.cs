/*
 * Exposes whether the left switch button is held as a static flag, true from press until release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeftSwitchBtnDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public static bool isleftSwitchBtnDown;

    public void OnPointerDown(PointerEventData eventData)
    {

        isleftSwitchBtnDown = true;

    }


    public void OnPointerUp(PointerEventData eventData)
    {

        isleftSwitchBtnDown = false;

    }
}
