/*
 * Quick-use bar that mirrors items from the backpack. Drops arrive through the base OnDrop, and
 * AddItem places only Eat, Use or Equip items that come from an InventoryBackpack, one per type
 * and at most maxHotItemsCount of them. The count methods keep each entry's count equal to the
 * backpack's and remove the entry when it reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InventoryHotPanel : InventoryPanel 
{
	private static InventoryHotPanel _instance;
	public int maxHotItemsCount = 4;
	/// <summary>
	/// A separate static, so callers get the hot panel itself rather than whichever InventoryPanel
	/// the base Instance finds.
	/// </summary>
	public static InventoryHotPanel Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<InventoryHotPanel>();
			}
			return _instance;
		}
	}

	public override bool HaveItem(ItemType type)
	{
		return itemsDictionary.ContainsKey(type);
	}

	public override void AddItem(InventoryItem incomingItem)
	{
		if(incomingItem.usingType == ItemUsingType.Eat || incomingItem.usingType == ItemUsingType.Use || incomingItem.usingType == ItemUsingType.Equip)
		{
			// At the default limit of 4, a fifth drop is ignored; its clone stays under
			// floatingParent, so InventoryItem.OnEndDrag destroys it.
			if(incomingItem.parentInventory is InventoryBackpack && itemsDictionary.Count < maxHotItemsCount && !itemsDictionary.ContainsKey(incomingItem.type))
			{
				AddItemButton(incomingItem);
			}
		}				
	}

	public override void RemoveItem(InventoryItem item)
	{
		if(item.parentInventory == this)
		{
			RemoveItem(item.type);
		}
	}

	public override void RemoveItem(ItemType type)
	{
		if(itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			itemsDictionary.Remove(type);
			Destroy(item.gameObject);
		}
	}

	public void UpdateItemCount(ItemType type, int count)
	{
		if(itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			if(item != null)
			{
				if(count > 0)
				{
					item.count = count;
				}
				else
				{
					item.count = count;
					RemoveItem(type);
				}
			}
		}
	}

	public void UpdateItemsCount()
	{
		// ToList copies the values because removals change the dictionary during the loop; a type
		// the backpack no longer holds counts as 0.
		foreach(InventoryItem item in itemsDictionary.Values.ToList())
		{
			int count = InventoryBackpack.Instance.HaveItem(item.type) ? InventoryBackpack.Instance.itemsDictionary[item.type].count : 0;
			if(count > 0)
			{
				item.count = count;
			}
			else
			{
				RemoveItem(item);
				Destroy(item.gameObject);
			}
		}
	}
}
