/*
 * One slot of a recipe's details: an ingredient with the count the backpack has of the count
 * needed, or a needed tool.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientItem : MonoBehaviour
{
	public Image icon;
	public Text countText;
	public bool isEnough;
	public ItemType type;
	public int need;

	public void Set(CraftingIngredient ingredient)
	{
		type = ingredient.type;
		need = ingredient.count;
		icon.sprite = ItemsSetup.Instance.GetItemSprite(type);
		UpdateCount();
	}

	public void Set(ItemType tool)
	{
		type = tool;
		need = 1;
		icon.sprite = ItemsSetup.Instance.GetItemSprite(type);
		countText.text = "";
		UpdateContains();
	}

	public void UpdateCount()
	{
		int have = InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) ? InventoryBackpack.Instance.itemsDictionary[type].count : 0;
		isEnough = have >= need;
		countText.text = have + "/" + need;
	}

	public void UpdateContains()
	{
		isEnough = InventoryBackpack.Instance.itemsDictionary.ContainsKey(type);
	}
}
