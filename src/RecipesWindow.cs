/*
 * Builds the clickable recipe list and tints each entry by whether the backpack can cover it.
 * OnEnable lists recipes from the player's current recipe list, and changeReclist lists those
 * whose list name matches a string. Each rebuild destroys the existing entries, creates one per
 * matching recipe from ItemsSetup, selects the first entry to fill the detail panels, and
 * recolours every entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class RecipesWindow : MonoBehaviour
{
  public GameObject recipeItemPrefab;
  public Transform recipesGridTrf;
  public List<RecipeItem> recipeItems;

  public Color activeColor = Color.white;
  public Color inactiveColor = Color.gray;
  bool isInitialized;

  /// <summary>
  /// Starts true, so an OnEnable that runs before Start still builds the list.
  /// </summary>
  private bool isStarted = true;
  public Sprite ActiveSprite;
  public Sprite inActiveSprite;

  public PlayerData pdata;

  void Start()
  {
    isStarted = true;
  }

  public void DeleteChildrens(Transform tr)
  {
    RecipeItem[] items = tr.GetComponentsInChildren<RecipeItem>();
    foreach (RecipeItem child in items)
    {
      // Unity defers Destroy to the end of the frame; the old entries are dropped from the rebuilt
      // list at once.
      Destroy(child.gameObject);
    }
  }

  public void OnEnable()
  {
    DeleteChildrens(recipesGridTrf);
    // initialize catalog
    if (!isInitialized && isStarted)
    {
      recipeItems = new List<RecipeItem>();
      foreach (CraftingRecipe rcp in ItemsSetup.Instance.recipes)
      {
        // Keeps only recipes from the list currently set on the player's data.
        if (rcp.recList == GameController.Instance.playerData.recList)
        {
          RecipeItem item = GameObject.Instantiate(recipeItemPrefab).GetComponent<RecipeItem>();
          item.craftingRecipe = rcp;
          item.transform.SetParent(recipesGridTrf, false);
          // The dictionary indexer throws if a recipe's result has no item entry.
          item.text.text = ItemsSetup.Instance.itemsDictionary[rcp.result].itemName;
          // Prefixes the object name with the item name, for example "Axe" before the "(Clone)"
          // name Instantiate gives.
          item.name = item.text.text + item.name;
          recipeItems.Add(item);
        }
      }
    }

    if (recipeItems != null && recipeItems.Count > 0)
    {
      // Selecting the first entry fills both detail panels right away.
      recipeItems.First().ItemClick();
    }

    UpdateAvailability();
  }

  public void changeReclist(string recipetype)
  {
    DeleteChildrens(recipesGridTrf);
    // initialize catalog
    if (!isInitialized && isStarted)
    {
      recipeItems = new List<RecipeItem>();
      foreach (CraftingRecipe rcp in ItemsSetup.Instance.recipes)
      {
        // Matches by enum name, so the string "Cook" selects RecipeList.Cook recipes.
        if (rcp.recList.ToString() == recipetype)
        {
          RecipeItem item = GameObject.Instantiate(recipeItemPrefab).GetComponent<RecipeItem>();
          item.craftingRecipe = rcp;
          item.transform.SetParent(recipesGridTrf, false);
          item.text.text = ItemsSetup.Instance.itemsDictionary[rcp.result].itemName;
          item.name = item.text.text + item.name;
          recipeItems.Add(item);
        }
      }
    }

    if (recipeItems != null && recipeItems.Count > 0)
    {
      recipeItems.First().ItemClick();
    }

    UpdateAvailability();
  }

  /// <summary>
  /// An entry is active only when every ingredient is in the backpack in at least the needed count
  /// and every listed tool is present: needing 3 wood while holding 2 makes it inactive.
  /// </summary>
  public void UpdateAvailability()
  {
    foreach (RecipeItem item in recipeItems)
    {
      bool flag = true;
      foreach (CraftingIngredient ingredient in item.craftingRecipe.ingredients)
      {
        if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(ingredient.type) || ingredient.count > InventoryBackpack.Instance.itemsDictionary[ingredient.type].count )
        {
          flag = false;
          break;
        }
      }
      if (flag)
      {
        foreach (ItemType tool in item.craftingRecipe.needItems)
        {
          if (!InventoryBackpack.Instance.itemsDictionary.ContainsKey(tool))
          {
            flag = false;
            break;
          }
        }
      }
      var colors = item.button.colors;
      {
        colors.normalColor = (!flag) ? inactiveColor : activeColor;
        // The highlighted colour copies the normal one, so hovering does not change the tint.
        colors.highlightedColor = colors.normalColor;
        item.button.colors = colors;
      }
    }
  }
}
