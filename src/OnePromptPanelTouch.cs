/*
 * Hides its prompt panel when the panel is clicked or tapped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnePromptPanelTouch : MonoBehaviour, IPointerClickHandler
{
	
	public void OnPointerClick(PointerEventData eventData)

	{

		gameObject.SetActive(false);

	}
	
}
