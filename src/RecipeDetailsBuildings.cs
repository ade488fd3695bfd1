/*
 * Shows one building recipe with its icon, name and ingredient slots, and crafts it by consuming
 * ingredients through GameController. Set fills the panel. Update keeps the craft button enabled
 * only while every ingredient is enough, and Craft checks again before consuming anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeDetailsBuildings : MonoBehaviour
{
    private static RecipeDetailsBuildings _instance;
    public static RecipeDetailsBuildings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<RecipeDetailsBuildings>();
            }
            return _instance;
        }
    }

    public Image icon;
    public Text Recname;

    private IngredientItem[] _ingredients;
    /// <summary>
    /// The slots are collected from the children on first access and cached, so slots added later
    /// are not seen.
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
    public Button ButtonCraft;

    /// <summary>
    /// Ingredients take the first slots and needed items follow, but only the first needed item
    /// stays visible. With 4 slots, 2 ingredients and 2 needed items, slots 0 and 1 show
    /// ingredients, slot 2 shows the first needed item and slot 3 is hidden. UpdateCount and
    /// CheckCanCraft index slots by ingredient, so the ingredients must fit in the slots.
    /// </summary>
    public void Set(CraftingRecipe rcp)
    {
        recipe = rcp;
        icon.sprite = ItemsSetup.Instance.GetItemSprite(rcp.result);
        Recname.text = ItemsSetup.Instance.GetName(rcp.result);
        for (int i = 0; i < ingredients.Length; i++)
        {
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


        int count = 0;
        for (int i = rcp.ingredients.Length; i < ingredients.Length; i++)
        {
            if (count < rcp.needItems.Length)
            {
                ingredients[i].gameObject.SetActive(true);
                ingredients[i].Set(rcp.needItems[count]);
            }
            else
            {
                ingredients[i].gameObject.SetActive(false);
            }
            if(count > 0)
            {
                ingredients[i].gameObject.SetActive(false);
            }
            count++;
        }
    }
    
    public void UpdateCount()
    {
        for (int i = 0; i < recipe.ingredients.Length; i++)
        {
            ingredients[i].UpdateCount();
        }
    }

    void Update()
    {
        ButtonCraft.interactable = CheckCanCraft();
    }

    /// <summary>
    /// Consumes one unit per call, count times for each ingredient, then refreshes the shown counts
    /// and sends an analytics event named after the result.
    /// </summary>
    public void Craft()
    {
        if (CheckCanCraft())
        {
            foreach (CraftingIngredient ingredient in recipe.ingredients)
            {
                for (int i = 0; i < ingredient.count; i++)
                {
                    GameController.Instance.ConsumeItem(ingredient.type);
                }
            }
            UpdateCount();
            GameObject.Find("ZaXAPISDXt6285cL4009wZxMhgQ9168bRx").GetComponent<AnalyticsManager>().pSetEventKeyVal("Craft Item", recipe.result.ToString());

        }
    }

    
    /// <summary>
    /// Checks only ingredients, not needed items; the recipe must be assigned before Update runs.
    /// </summary>
    public bool CheckCanCraft()
    {
        bool isEnough = true;
        for (int i = 0; i < recipe.ingredients.Length; i++)
        {
            if (!ingredients[i].isEnough)
            {
                isEnough = false;
                break;
            }
        }
        return isEnough;
    }
}
