/*
 * Keeps a static flag true while the left movement button is held; the ball script reads it each
 * frame to move left, and it takes priority over the right button.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LelfMovementBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerEnterHandler,IPointerExitHandler
{

    public static bool isleftBtnDown;

	public void OnPointerDown(PointerEventData eventData)

	{

		isleftBtnDown = true;

	}


	public void OnPointerUp(PointerEventData eventData)

	{

		isleftBtnDown = false;

	}

	public void OnPointerEnter(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}


}
