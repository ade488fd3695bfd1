/*
 * Inspector-edited description of one item kind. ItemsSetup indexes these by type, and
 * InventoryItem reads usingType from them; countOnStart defaults to 1 and showCount to true.
 */
using UnityEngine;

[System.Serializable]
public class ItemStats
{
	public string itemName;
	public ItemClass itemClass;
	public ItemType type;
	public itemsGrade Grade;
	public ItemUsingType usingType;
	public bool hasMessageAfterLoot;
	public bool oneTimeMessageAfterLoot;
	public string messageAfterLoot;
	public bool hasMessageAfterUse;
	public bool oneTimeMessageAfterUse;
	public string messageAfterUse;
	public ItemType bullettype;
	public GameObject prefab;
	public buildMode buildMode;
	public Sprite inventoryItemSprite;
	public int countOnStart = 1;
	public bool showCount = true;
}
