/*
 * The backpack's side of an open box: copies of the backpack's entries that, clicked, go into the
 * box (Poot). Items taken from the box come into the backpack through UpdateItemCount.
 */
using UnityEngine;

public class InventoryBackpackBox : InventoryPanel
{
	private static InventoryBackpackBox _instance;
	public static InventoryBackpackBox Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<InventoryBackpackBox>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Mirrors each backpack entry; box entries for types the backpack no longer holds are left as
	/// they are.
	/// </summary>
	public void GatherAllitem()
	{
		foreach(InventoryItem item in InventoryBackpack.Instance.itemsDictionary.Values)
		{
			ShowItem(item);
		}
	}

	private void ShowItem(InventoryItem backpackItem)
	{
		if(!itemsDictionary.ContainsKey(backpackItem.type))
		{
			// A clone of the backpack entry's object, then switched to Poot so that clicking it
			// moves the item into the box.
			InventoryItem copy = Instantiate(backpackItem);
			copy.usingType = ItemUsingType.Poot;
			AddItemButton(copy);
		}
		// This runs for new and existing entries alike, so a repeat call only syncs the count.
		itemsDictionary[backpackItem.type].count = backpackItem.count;
	}

	public void UpdateItemCount(ItemType type, int count)
	{
		GameController.Instance.LootTheItem(type, count);
		// canloot is read after LootTheItem returns, so it reflects that call; by then the
		// backpack must hold the type, because the indexer throws otherwise.
		if(GameController.Instance.canloot)
		{
			ShowItem(InventoryBackpack.Instance.itemsDictionary[type]);
		}
	}

	public override bool HaveItem(ItemType type)
	{
		return itemsDictionary.ContainsKey(type);
	}

	public override void AddItem(InventoryItem incomingItem)
	{
	}

	public override void RemoveItem(InventoryItem item)
	{
		RemoveItem(item.type, true);
	}

	public override void RemoveItem(ItemType type)
	{
		RemoveItem(type, true);
	}

	/// <summary>
	/// Drops the entry whatever its count, unlike the backpack's RemoveItem(ItemType), which takes
	/// one at a time.
	/// </summary>
	public void RemoveItem(ItemType type, bool whole)
	{
		if(itemsDictionary.ContainsKey(type))
		{
			InventoryItem item = itemsDictionary[type];
			itemsDictionary.Remove(type);
			Destroy(item.gameObject);
		}
	}
}
