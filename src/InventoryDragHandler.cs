/*
 * Drags the item of an inventory slot; itemBeingDragged is that item from the start of a drag to
 * its end, for InventorySlot.OnDrop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public static GameObject itemBeingDragged;

	public void OnBeginDrag(PointerEventData eventData)
	{
		itemBeingDragged = gameObject;
	}

	public void OnDrag(PointerEventData eventData)
	{
		transform.position = eventData.position;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		itemBeingDragged = null;
	}
}
