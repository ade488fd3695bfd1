/// <summary>
/// A recipe: the result, ingredient types with counts, required tool items, level and list.
/// </summary>
[System.Serializable]
public class CraftingRecipe
{
	public ItemType result;
	public CraftingIngredient[] ingredients;
	public ItemType[] needItems;
	public int count = 1;
	public int LvlNeed;
	public RecipeList recList;
}

[System.Serializable]
public class CraftingIngredient
{
	public ItemType type;
	public int count;
}
