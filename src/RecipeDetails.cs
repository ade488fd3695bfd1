/*
 * Fills the recipe detail panel and crafts the shown recipe. Child IngredientItem rows are shared:
 * the first rows hold the recipe's ingredients and the rows after them hold needed tools, with
 * only one tool row visible at a time. Set fills the rows and UpdateCount refreshes them.
 * CheckCanCraft then sets the button text and decides whether crafting is allowed, and Craft calls
 * GameController.CraftItem recipe.count times and wears down the first tool found in the backpack.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeDetails : MonoBehaviour
{
  private static RecipeDetails _instance;

  /// <summary>
  /// Looked up once on first access and cached afterwards; it stays null while no such component
  /// exists.
  /// </summary>
  public static RecipeDetails Instance
  {
    get
    {
      if (_instance == null)
      {
        _instance = FindObjectOfType<RecipeDetails>();
      }
      return _instance;
    }
  }

  public Image icon;
  public Text Recname;
  public Image CraftButton;
  public Text CraftButtonText;
  public Text AttText;

  private IngredientItem[] _ingredients;

  /// <summary>
  /// Cached on first read, and inactive children are skipped by default, so the rows must be active
  /// the first time this is read.
  /// </summary>
  public IngredientItem[] ingredients
  {
    get
    {
      if (_ingredients == null)
      {
        _ingredients = GetComponentsInChildren<IngredientItem>();
      }
      return _ingredients;
    }
  }

  public CraftingRecipe recipe;

  public void Set(CraftingRecipe rcp)
  {
    recipe = rcp;
    icon.sprite = ItemsSetup.Instance.GetItemSprite(rcp.result);
    Recname.text = ItemsSetup.Instance.GetName(rcp.result);
    for (int i = 0; i < ingredients.Length; i++)
    {
      // Rows beyond the recipe's ingredient count are hidden; ingredients beyond the number of
      // rows are not shown.
      if (i < rcp.ingredients.Length)
      {
        ingredients[i].gameObject.SetActive(true);
        ingredients[i].Set(rcp.ingredients[i]);
      }
      else
      {
        ingredients[i].gameObject.SetActive(false);
      }
    }

    int j = 0;

    // Only the first tool stays visible: with 2 ingredients, 3 tools and 6 rows, row 2 shows tool
    // 0, rows 3 and 4 are filled but hidden, and row 5 is hidden.
    for (int i = rcp.ingredients.Length; i < ingredients.Length; i++)
    {
      if (j < rcp.needItems.Length)
      {
        ingredients[i].gameObject.SetActive(true);
        ingredients[i].Set(rcp.needItems[j]);
      }
      else
      {
        ingredients[i].gameObject.SetActive(false);
      }
      if (j > 0)
      {
        ingredients[i].gameObject.SetActive(false);
      }
      j++;
    }
    // The rows are refreshed before CheckCanCraft reads their isEnough flags.
    UpdateCount();

    if (CheckCanCraft())
    {
      CraftButton.color = Color.white;
      // The warning text is turned off only on success; otherwise it keeps whatever CheckCanCraft
      // set.
      AttText.enabled = false;
    }
    else
    {
      CraftButton.color = Color.red;
    }
  }

  public void UpdateCount()
  {
    for (int i = 0; i < recipe.ingredients.Length; i++)
    {
      ingredients[i].UpdateCount();
    }
    int ingredientCount = recipe.ingredients.Length;
    // The first tool whose row reports enough becomes the only visible tool row; if none does, the
    // visibility from Set is kept.
    for (int toolIndex = 0; toolIndex < recipe.needItems.Length; toolIndex++)
    {
      ingredients[toolIndex + ingredientCount].UpdateContains();
      if (ingredients[toolIndex + ingredientCount].isEnough)
      {
        for (int j = 0; j < recipe.needItems.Length; j++)
        {
          ingredients[j + ingredientCount].gameObject.SetActive(false);
        }
        ingredients[toolIndex + ingredientCount].gameObject.SetActive(true);
        break;
      }
    }
  }

  public void Craft()
  {
    if (CheckCanCraft())
    {
      // Crafts the recipe count times in a row.
      for (int i = 0; i < recipe.count; i++)
      {
        GameController.Instance.CraftItem(recipe);
      }

      if (GameController.Instance.canloot)
      {
        GameController.Instance.weaponController.UpdateBullet();
        for (int k = 0; k < recipe.needItems.Length; k++)
        {
          if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.needItems[k]))
          {
            int weaponIndex = GameController.Instance.weaponController.GetNumber(recipe.needItems[k]);
            Weapon weapon = GameController.Instance.weaponController.weapons[weaponIndex];
            // Only the first tool found in the backpack loses durability: at 7 it goes to 2, and
            // the next craft takes it to -3, so durability resets to max and one copy is used up.
            weapon.Durability = weapon.Durability - 5;
            if (weapon.Durability <= 0)
            {
              weapon.Durability = weapon.DurabilityMax;
              GameController.Instance.ConsumeItem(weapon.itemType);
              // If the worn-out tool was equipped and no copies are left, the player falls back to
              // fists.
              if (GameController.Instance.weaponController.currentWeaponType == weapon.itemType && !InventoryBackpack.Instance.itemsDictionary.ContainsKey(weapon.itemType))
              {
                GameController.Instance.Equip(ItemType.Fists);
              }
            }
            break;
          }
        }
        // Reports the crafted result to a scene object found by its name.
        GameObject.Find("ZaXAPISDXt6285cL4009wZxMhgQ9168bRx").GetComponent<ZaXAPISDXt6285cL4009wZxMhgQ9168bRx>().pSetEventKeyVal("Craft Item", recipe.result.ToString());
      }
    }
  }

  /// <summary>
  /// Checks run in order: player level, inventory space (a full inventory passes only if the result
  /// already sits in the backpack), at least one usable tool, every ingredient, and a campfire for
  /// Cook recipes. A later failure replaces the button text; a recipe with no tools passes the tool
  /// step because the loop does not run.
  /// </summary>
  public bool CheckCanCraft()
  {
    bool flag = true;
    if (GameController.Instance.playerLVL >= recipe.LvlNeed)
    {
      CraftButtonText.text = "Craft";
      if (GameController.Instance.playerData.InventorySize < GameController.Instance.playerData.InventoryMaxSize)
      {
        flag = true;
      }
      else
      {
        // For example, a size of 15 with a max of 15 blocks crafting here and shows the warning
        // text.
        flag = false;
        AttText.enabled = true;

        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(recipe.result))
        {
          flag = true;
        }
      }

      if (flag)
      {
        for (int i = recipe.ingredients.Length; i < recipe.needItems.Length + recipe.ingredients.Length; i++)
        {
          flag = false;
          if (ingredients[i].isEnough)
          {
            flag = true;
            break;
          }
        }
      }

      if (flag)
      {
        for (int i = 0; i < recipe.ingredients.Length; i++)
        {
          if (!ingredients[i].isEnough)
          {
            flag = false;
            break;
          }
        }
      }

      if (recipe.recList == RecipeList.Cook && !GameController.Instance.canCook)
      {
        flag = false;
        CraftButtonText.text = "Need Campfire";
      }
    }
    else
    {
      flag = false;
      CraftButtonText.text = "Need lvl " + recipe.LvlNeed;
    }

    return flag;
  }
}
