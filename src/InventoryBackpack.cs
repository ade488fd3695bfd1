/*
 * The player's backpack: one entry per item type, each a copy of itemPrefab showing its count.
 * Counts given to UpdateItemCount are totals; an entry that is dropped frees its place in
 * PlayerData.InventorySize.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class InventoryBackpack : InventoryPanel
{
	private static InventoryBackpack _instance;
	public static InventoryBackpack Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<InventoryBackpack>();
			}
			return _instance;
		}
	}

	public GameObject itemPrefab;

	public override bool HaveItem(ItemType type)
	{
		return itemsDictionary.ContainsKey(type);
	}

	public override void AddItem(InventoryItem incomingItem)
	{
	}

	public override void RemoveItem(InventoryItem item)
	{
		// An item that belongs to another panel is ignored here.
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
			// Each call takes one: a count of 3 becomes 2, and a count of 1 drops the whole entry.
			if(item.count > 1)
			{
				item.count--;
			}
			else
			{
				RemoveItemFull(type);
			}
		}
	}

	public void RemoveItemFull(ItemType type)
	{
		if(itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			// The entry leaves the dictionary first, because Destroy only takes effect at the end
			// of the frame.
			itemsDictionary.Remove(type);
			Destroy(item.gameObject);
			GameController.Instance.playerData.InventorySize--;
		}
	}

	public void UpdateItemCount(ItemType type, int count)
	{
		// The entry is created the first time a type is seen; a count of 0 keeps it at 0 rather
		// than removing it.
		if(!itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
			item.type = type;
			ItemStats its = ItemsSetup.Instance.itemsDictionary[type];
			item.showCount = its.showCount;
			item.gameObject.name = its.itemName + item.gameObject.name;
			// GetComponentsInChildren includes the root's own Image, so the filter picks the first
			// child Image; First throws if there is none.
			Image image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
			image.sprite = its.inventoryItemSprite;
			item.itemStats = its;
			AddItemButton(item);
		}
		// This sets the total and does not add to it: calling UpdateItemCount(Wood, 5) on a count
		// of 3 gives 5.
		itemsDictionary[type].count = count;
	}
}
