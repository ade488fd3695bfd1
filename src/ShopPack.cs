/*
 * Keeps a panel of loot or shop entries keyed by item type, each one a slot object built from
 * itemPrefab with a count. Drops and AddItem do nothing, so entries appear only through the two
 * UpdateItemCount overloads. Removal takes either one unit or the whole stack. CurrentSize counts
 * slot objects, and only the single-type update compares it with MaxSize and reports in CanPoot
 * whether the items went in (an existing type always does, a new type only while it gets a slot).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;


public class ShopPack : InventoryPanel
{
    private static ShopPack _instance;
    /// <summary>
    /// Finds the panel in the scene on first use and caches it; with none in the scene it returns
    /// null.
    /// </summary>
    public static ShopPack Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<ShopPack>();
            }
            return _instance;
        }
    }

    public int MaxSize;
    public int CurrentSize;
    public bool CanPoot;
    public GameObject itemPrefab;

    public LootItem loot;

    public override void OnDrop(PointerEventData eventData)
    {

    }

    public override void AddItem(InventoryItem incomingItem)
    {
    }

    /// <summary>
    /// Acts only on an item owned by this panel, so an item of the same type from another inventory
    /// never removes an entry here.
    /// </summary>
    public override void RemoveItem(InventoryItem item)
    {
        if (item.parentInventory == this)
        {
            RemoveItem(item.type);
        }
    }

    /// <summary>
    /// Takes one unit: a stack of 3 becomes 2, while a stack of 1 loses its slot object and frees a
    /// place in CurrentSize.
    /// </summary>
    public override void RemoveItem(ItemType type)
    {
        if (itemsDictionary.ContainsKey(type))
        {
            InventoryItem item = itemsDictionary[type];
            if (item.count > 1)
            {
                item.count--;
            }
            else
            {
                itemsDictionary.Remove(type);
                Destroy(item.gameObject);
                CurrentSize--;
            }
        }
    }

    public override bool HaveItem(ItemType type)
    {
        if (itemsDictionary.ContainsKey(type))
            return true;
        else
            return false;
    }

    /// <summary>
    /// Removes the whole entry whatever its count, so a stack of 5 goes at once.
    /// </summary>
    public void RemoveItem(ItemType type, bool whole)
    {

        if (itemsDictionary.ContainsKey(type))
        {
            InventoryItem item = itemsDictionary[type];
            itemsDictionary.Remove(type);
            Destroy(item.gameObject);
            CurrentSize--;
        }
    }

    /// <summary>
    /// Builds a slot with its type and sprite, but neither registers it in itemsDictionary nor
    /// counts it in CurrentSize; the caller must do both.
    /// </summary>
    public InventoryItem InstantiateItem(ItemType type)
    {
        InventoryItem item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
        item.type = type;

        ItemStats its = ItemsSetup.Instance.itemsDictionary[type];

        Image image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
        image.sprite = its.inventoryItemSprite;
        return item;
    }

    /// <summary>
    /// Reads parallel arrays, so count needs at least as many elements as type. Counts here are
    /// totals: an existing entry takes count[i] as its new value (at 0 or below it loses its slot),
    /// and a new type always gets a slot with no MaxSize check.
    /// </summary>
    public void UpdateItemCount(ItemType[] type, int[] count)
    {
        InventoryItem item;
        for (int i = 0; i < type.Length; i++)
        {
            if (type[i] != ItemType.None)
            {
                if (itemsDictionary.ContainsKey(type[i]))
                {
                    item = itemsDictionary[type[i]];
                    if (count[i] <= 0)
                    {
                        itemsDictionary.Remove(type[i]);
                        Destroy(item.gameObject);
                        CurrentSize--;
                    }
                    item.count = count[i];
                }
                else
                {
                    CurrentSize++;
                    item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
                    item.type = type[i];
                    ItemStats its = ItemsSetup.Instance.itemsDictionary[type[i]];

                    item.count = count[i];
                    item.showCount = its.showCount;

                    item.gameObject.name = its.itemName + item.gameObject.name;

                    // GetComponentsInChildren also returns an Image on the root, so the filter
                    // skips it to reach the icon; First throws if there is no child Image.
                    Image image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
                    image.sprite = its.inventoryItemSprite;
                    item.itemStats = its;
                    AddItemButton(item);
                }

                //для того чтоб выбросить вначале
                item.usingType = ItemUsingType.Loot;
            }
        }
    }

    /// <summary>
    /// Here count is a change, not a total: an entry of 4 given 2 becomes 6, and one brought to 0
    /// or below loses its slot. A new type gets a slot
    /// only while CurrentSize is below MaxSize, so with MaxSize 3 and CurrentSize 3 nothing is
    /// created and CanPoot turns false.
    /// </summary>
    public void UpdateItemCount(ItemType type, int count)
    {
        InventoryItem item = new InventoryItem();
        if (itemsDictionary.ContainsKey(type))
        {

            item = itemsDictionary[type];
            CanPoot = true;
            if (item.count + count <= 0)
            {
                itemsDictionary.Remove(type);
                Destroy(item.gameObject);
                CurrentSize--;
            }
            item.count += count;
        }
        else
        {
            if (CurrentSize < MaxSize)
            {
                CurrentSize++;
                CanPoot = true;
                item = Instantiate(itemPrefab).GetComponent<InventoryItem>();
                item.type = type;

                ItemStats its = ItemsSetup.Instance.itemsDictionary[type];


                item.count = count;
                item.showCount = its.showCount;

                item.gameObject.name = its.itemName + item.gameObject.name;


                Image image = item.GetComponentsInChildren<Image>().First(img => img.gameObject != item.gameObject);
                image.sprite = its.inventoryItemSprite;
                item.itemStats = its;
                AddItemButton(item);


            }
            else
            {
                CanPoot = false;
            }
        }
        //для того чтоб выбросить вначале
        item.usingType = ItemUsingType.Loot;
    }
}
