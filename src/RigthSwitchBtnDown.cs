/*
 * Exposes whether the right switch button is held as a static flag, set on press and cleared on
 * release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RigthSwitchBtnDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public static bool isrigthSwitchBtnDown;

    public void OnPointerDown(PointerEventData eventData)

    {

        isrigthSwitchBtnDown = true;

    }


    public void OnPointerUp(PointerEventData eventData)

    {

        isrigthSwitchBtnDown = false;

    }

}
