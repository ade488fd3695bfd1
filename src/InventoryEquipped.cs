/*
 * Shows the equipped item: each new one takes the place of the last.
 */
using UnityEngine;
using System.Linq;

public class InventoryEquipped : InventoryPanel
{
	private static InventoryEquipped _instance;
	public static InventoryEquipped Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<InventoryEquipped>();
			}
			return _instance;
		}
	}

	public override bool HaveItem(ItemType type)
	{
		return itemsDictionary.ContainsKey(type);
	}

	// The item keeps the parentInventory it was given (GameController.Equip sets the backpack).
	public override void AddItem(InventoryItem incomingItem)
	{
		foreach(ItemType type in itemsDictionary.Keys.ToList())
		{
			RemoveItem(type);
		}
		incomingItem.transform.SetParent(transform, false);
		itemsDictionary.Add(incomingItem.type, incomingItem);
	}

	public override void RemoveItem(InventoryItem item)
	{
		RemoveItem(item.type);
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
}
