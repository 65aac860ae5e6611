/*
 * Mirrors the jump button's press state into a static flag that the ball script polls each frame
 * and clears itself after a jump.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JumpBtnDwon : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,IPointerEnterHandler,IPointerExitHandler

{

	public static bool isjumpBtnDown;

	public void OnPointerDown(PointerEventData eventData)

	{

		isjumpBtnDown = true;

	}


	public void OnPointerUp(PointerEventData eventData)

	{

		isjumpBtnDown = false;

	}

	public void OnPointerEnter(PointerEventData eventData)
	{
	}

	public void OnPointerExit(PointerEventData eventData)
	{
	}


}
