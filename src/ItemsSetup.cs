/*
 * Scene-wide catalogue of item stats. The arrays are set in the inspector and merged on first use
 * into one dictionary keyed by type, which the lookup methods and other scripts read. String
 * lookups match enum names exactly.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsSetup : MonoBehaviour 
{
	private static ItemsSetup _instance;
	
	public static ItemsSetup Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<ItemsSetup>();
			}			
			return _instance;
		}
	}

	public ItemStats[] weapons;
	public FoodStats[] foods;
	public ClothesStats[] clothes;
	public ItemStats[] others;
	public ItemStats[] underwaterBuildings;
	public CraftingRecipe[] recipes;
	private Dictionary<ItemType, ItemStats> _itemsDictionary;
	public Dictionary<ItemType, ItemStats> itemsDictionary
	{
		get
		{
			if(_itemsDictionary == null)
			{
				// Weapons, foods, others, clothes and underwater buildings are merged, but recipes
				// are not; each type may appear only once across these arrays, or Add throws.
				_itemsDictionary = new Dictionary<ItemType, ItemStats>();
				foreach(ItemStats item in weapons)
				{
					_itemsDictionary.Add(item.type, item);
				}
				foreach(FoodStats item in foods)
				{
					_itemsDictionary.Add(item.type, item);
				}
				foreach(ItemStats item in others)
				{
					_itemsDictionary.Add(item.type, item);
				}
				foreach(ClothesStats item in clothes)
				{
					_itemsDictionary.Add(item.type, item);
				}
				foreach(ItemStats item in underwaterBuildings)
				{
					_itemsDictionary.Add(item.type, item);
				}
			}
			return _itemsDictionary;
		}
	}

	public string GetName(ItemType type)
	{
		return itemsDictionary[type].itemName;
	}

	public ItemType GetType(string type)
	{
		// A name that matches no ItemType, including one that differs only in letter case, falls
		// back to Fists.
		ItemType tmpItemType = ItemType.Fists;
		foreach(ItemType itemType in System.Enum.GetValues(typeof(ItemType)))
		{
			if(itemType.ToString() == type)
			{
				tmpItemType = itemType;
				break;
			}
		}
		return tmpItemType;
	}
	public Slot GetSlot(string type)
	{
		// Unmatched names fall back to Slot.body.
		Slot tmpSlot = Slot.body;
		foreach(Slot slotType in System.Enum.GetValues(typeof(Slot)))
		{
			if(slotType.ToString() == type)
			{
				tmpSlot = slotType;
				break;
			}
		}
		return tmpSlot;
	}
	public GameObject GetPrefab(string type)
	{
		ItemType tmpItemType = ItemType.Fists;
		foreach(ItemType itemType in System.Enum.GetValues(typeof(ItemType)))
		{
			if(itemType.ToString() == type)
			{
				tmpItemType = itemType;
				break;
			}
		}
		// An unknown name therefore returns the Fists prefab, and the indexer throws if Fists has
		// no entry.
		return itemsDictionary[tmpItemType].prefab;
	}
	public Sprite GetItemSprite(ItemType type)
	{
		return itemsDictionary[type].inventoryItemSprite;
	}
}
