/*
 * Abstract base for inventory UI containers. Dropping an item on a panel hands
 * InventoryItem.itemBeingDragged to the subclass's AddItem. AddItem decides whether to keep it
 * and, if so, calls AddItemButton to reparent and register it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;
using LitJson;

public abstract class InventoryPanel : MonoBehaviour, IDropHandler
{
	private static InventoryPanel _instance;
	public static InventoryPanel Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<InventoryPanel>();
			}
			return _instance;
		}
	}
	private Dictionary<ItemType, InventoryItem> _itemsDictionary;
	public Dictionary<ItemType, InventoryItem> itemsDictionary
	{
		get
		{
			// Built once from the children present at first access and keyed by type; two children
			// of the same type make Add throw.
			if(_itemsDictionary == null)
			{
				InventoryItem[] itemsArray = GetComponentsInChildren<InventoryItem>();
				_itemsDictionary = new Dictionary<ItemType, InventoryItem>();
				foreach(InventoryItem item in itemsArray)
				{
					_itemsDictionary.Add(item.type, item);
				}
			}
			return _itemsDictionary;
		}
	}
	private List<InventoryItem> _items;
	public List<InventoryItem> items
	{
		get
		{
			if(_items == null)
			{
				// Also a one-time snapshot; AddItemButton updates only itemsDictionary, not this
				// list.
				_items = GetComponentsInChildren<InventoryItem>().ToList();
			}
			return _items;
		}
	}
	
	private GridLayoutGroup _gridLayoutGroup;
	public GridLayoutGroup gridLayoutGroup
	{
		get
		{
			if(_gridLayoutGroup == null)
			{
				_gridLayoutGroup = GetComponent<GridLayoutGroup>();
			}
			return _gridLayoutGroup;
		}
		set
		{
			_gridLayoutGroup = value;
		}
	}

    public virtual void OnDrop(PointerEventData eventData)
	{
		if(InventoryItem.itemBeingDragged != null)
		{			
			AddItem(InventoryItem.itemBeingDragged);
		}		
	}
	public virtual void AddItemButton(InventoryItem incomingItem)
	{
		incomingItem.transform.SetParent(this.transform, false);
		incomingItem.parentInventory = this;
		// Restores the raycast blocking that MakeItemFloating turned off, so the placed item
		// receives pointer events again.
		incomingItem.canvasGroup.blocksRaycasts = true;
		// Add throws if the type is already present, so subclasses check the key first, as the hot
		// panel does.
		itemsDictionary.Add(incomingItem.type, incomingItem);
	}
	public abstract void AddItem(InventoryItem incomingItem);
	public abstract void RemoveItem(InventoryItem item);
	public abstract bool HaveItem(ItemType type);
	public abstract void RemoveItem(ItemType type);
}
