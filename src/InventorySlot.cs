/*
 * Single-item drop slot: an empty slot adopts the object InventoryDragHandler is dragging, and an
 * occupied slot passes its first child and the dragged object to JoinItems, which only logs them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour, IDropHandler
{
	public GameObject item
	{
		get
		{
			if(transform.childCount > 0)
			{
				return transform.GetChild(0).gameObject;
			}
			return null;
		}
	}
	public void OnDrop(PointerEventData eventData)
    {
		if(item == null)
		{
			Debug.Log("itemBeingDragged - " + InventoryDragHandler.itemBeingDragged.name);
			
			InventoryDragHandler.itemBeingDragged.transform.SetParent(transform);
		}
		else
		{
			JoinItems(item, InventoryDragHandler.itemBeingDragged);
		}
	}

	private void JoinItems(GameObject go1, GameObject go2)
	{
		Debug.Log("Do join of " + go1 + " + " + go2);
	}
}
