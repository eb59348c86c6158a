/*
 * Forwards touches from a wider area to its AnalogController: an enter starts the stick if it is
 * idle, and any drag is sent to the stick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AnalogField : MonoBehaviour, IPointerEnterHandler, IDragHandler, IEventSystemHandler
{
	public AnalogController analogController;

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (!analogController.analogData.isActive)
		{
			eventData.pointerEnter = analogController.gameObject;
			analogController.OnPointerEnter(eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		eventData.pointerDrag = analogController.gameObject;
	}
}
