// The crafting jobs and the rules of CheckCanCraft and tool wear.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The recipe indices used below follow the listed order: 0 Axe, 1 Campfire, 2 PickAxe, 3 BFloor.
/// </summary>
public class CraftingJobsTests : GameTest
{
    // Opens the recipes window (it lists PlayerData.recList, the ordinary recipes).
    static RecipesWindow Open(GameController gc)
    {
        // The window fills recipeItems only after a frame, hence the step before returning it.
        gc.recipesWindow.gameObject.SetActive(true);
        Host.Step();
        return gc.recipesWindow;
    }

    // An axe and wood in the backpack, and the campfire recipe clicked in the window.
    static void ClickCampfire(GameController gc, int wood)
    {
        gc.LootTheItem(ItemType.Axe);
        gc.LootTheItem(ItemType.Wood, wood);
        // Index 1 is the campfire recipe.
        Open(gc).recipeItems[1].ItemClick();
    }

    static string[] Listed(RecipesWindow window)
    {
        // Reads the label of every RecipeItem under the grid, in child order.
        return window.recipesGridTrf.GetComponentsInChildren<RecipeItem>().Select(item => item.text.text).ToArray();
    }

    [Fact]
    public void RecipesWindowListsTheRecipesColouredByTheBackpack()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Stick, 2);
        // Two sticks and two stones are enough for the axe, which shows white, but not for the
        // campfire, which stays gray.
        gc.LootTheItem(ItemType.Stone, 2);
        RecipesWindow window = Open(gc);
        Assert.Equal(new[] { "Axe", "Campfire", "PickAxe", "BFloor" }, Listed(window));
        Assert.True(window.recipeItems[0].button.colors.normalColor == Color.white);
        Assert.True(window.recipeItems[1].button.colors.normalColor == Color.gray);
        gc.LootTheItem(ItemType.Wood, 3);
        // Three wood are still not enough: the campfire recipe also needs an axe in the backpack,
        // and only then turns white.
        Assert.True(window.recipeItems[1].button.colors.normalColor == Color.gray); // no axe yet
        gc.LootTheItem(ItemType.Axe);
        Assert.True(window.recipeItems[1].button.colors.normalColor == Color.white);

        // Switches to the cooking list. The grid is rebuilt on the next frame, so only Fried Meat
        // is listed.
        window.changeReclist("Cook");
        Host.Step();
        Assert.Equal(new[] { "Fried Meat" }, Listed(window));
    }

    [Fact]
    public void ClickedRecipeFillsBothDetailPanels()
    {
        GameController gc = Load();
        ClickCampfire(gc, 2);

        RecipeDetails details = RecipeDetails.Instance;
        Assert.Equal("Campfire", details.Recname.text);
        Assert.Same(ItemsSetup.Instance.GetItemSprite(ItemType.Campfire), details.icon.sprite);
        // Counts read have/need: 2 wood held of 3 required.
        Assert.Equal("2/3", details.ingredients[0].countText.text);
        Assert.Same(ItemsSetup.Instance.GetItemSprite(ItemType.Axe), details.ingredients[1].icon.sprite);
        // The looted axe is the second ingredient and counts as enough.
        Assert.True(details.ingredients[1].isEnough);
        // The campfire recipe has two ingredients, so the third slot is hidden.
        Assert.False(details.ingredients[2].gameObject.activeSelf);
        Assert.Equal("Craft", details.CraftButtonText.text);
        Assert.True(details.CraftButton.color == Color.red);
        RecipeDetailsBuildings buildings = RecipeDetailsBuildings.Instance;
        Assert.Equal("Campfire", buildings.Recname.text);
        Assert.Equal("2/3", buildings.ingredients[0].countText.text);
        Assert.True(buildings.ingredients[1].gameObject.activeSelf);

        gc.LootTheItem(ItemType.Wood);
        // The panel refreshes when the backpack changes, without another click.
        Assert.Equal("3/3", details.ingredients[0].countText.text);
    }

    [Fact]
    public void CraftTakesTheIngredientsGivesTheResultAndWearsTheTool()
    {
        GameController gc = Load();
        ClickCampfire(gc, 13);
        gc.Equip(ItemType.Axe);
        // With the recipe's count at 2, one Craft gives two campfires for twice the wood: 13 − 2 ×
        // 3 = 7 left.
        ItemsSetup.Instance.recipes[1].count = 2;
        RecipeDetails.Instance.Craft();
        Weapon axe = gc.weaponController.weapons[gc.weaponController.GetNumber(ItemType.Axe)];

        Assert.Equal(2, Count(ItemType.Campfire));
        Assert.Equal(7, Count(ItemType.Wood));
        Assert.Equal(5, axe.Durability);
        Assert.Equal(ItemType.Axe, gc.weaponController.currentWeaponType);
        Assert.True(Logged("Craft Item = Campfire"));

        // The next craft uses the axe up: it goes, and the fists are the tool again.
        RecipeDetails.Instance.Craft();
        Assert.Equal(0, Count(ItemType.Axe));
        // Once the axe is used up, the Weapon entry is reset to DurabilityMax for the next axe and
        // the fists are equipped.
        Assert.Equal(axe.DurabilityMax, axe.Durability);
        Assert.Equal(ItemType.Fists, gc.weaponController.currentWeaponType);
        Assert.True(InventoryEquipped.Instance.HaveItem(ItemType.Fists));
    }

    [Fact]
    public void CraftNeedsTheLevelACampfireAndRoomInTheBackpack()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Axe);
        gc.LootTheItem(ItemType.Wood, 3);
        gc.LootTheItem(ItemType.Stick, 2);
        gc.LootTheItem(ItemType.Stone, 2);
        gc.LootTheItem(ItemType.Iron, 2);
        gc.LootTheItem(ItemType.Meat);
        RecipesWindow window = Open(gc);
        RecipeDetails details = RecipeDetails.Instance;

        // A fresh game starts at level 1, as the Level 1 event logged at load shows, so two
        // LevelUp calls reach the required level 3.
        window.recipeItems[2].ItemClick(); // PickAxe, level 3
        Assert.False(details.CheckCanCraft());
        Assert.Equal("Need lvl 3", details.CraftButtonText.text);
        gc.LevelUp();
        gc.LevelUp();
        Assert.True(details.CheckCanCraft());
        Assert.Equal("Craft", details.CraftButtonText.text);

        window.changeReclist("Cook"); // Fried Meat
        Assert.False(details.CheckCanCraft());
        Assert.Equal("Need Campfire", details.CraftButtonText.text);
        // canCook is the flag behind "Need Campfire". Setting it is enough for Fried Meat to be
        // craftable.
        gc.canCook = true;
        Assert.True(details.CheckCanCraft());

        window.changeReclist("Craft");
        // The maximum is set to the current size, which fills the backpack.
        gc.playerData.InventoryMaxSize = gc.playerData.InventorySize;
        // A campfire needs a free slot, so crafting is refused and the warning text is enabled.
        window.recipeItems[1].ItemClick(); // a campfire needs a new place
        Assert.False(details.CheckCanCraft());
        Assert.True(details.AttText.enabled);
        // The axe stacks on the one already held, so no new slot is needed.
        window.recipeItems[0].ItemClick(); // an axe joins the one there
        Assert.True(details.CheckCanCraft());
    }

    [Fact]
    public void BuildingCraftTakesTheIngredientsAndNeedsThemAll()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Iron, 2);
        gc.LootTheItem(ItemType.Hardware);
        // BFloor needs two iron and a hardware, and exactly that much is looted. The step lets the
        // buildings panel update its button.
        Open(gc).recipeItems[3].ItemClick(); // BFloor
        Host.Step();
        RecipeDetailsBuildings buildings = RecipeDetailsBuildings.Instance;
        Assert.True(buildings.ButtonCraft.interactable);

        buildings.Craft();
        Host.Step();
        Assert.Equal(0, Count(ItemType.Iron));
        Assert.Equal(0, Count(ItemType.Hardware));
        // Both ingredients are used up, so the button goes non-interactive: the recipe needs them
        // all.
        Assert.False(buildings.ButtonCraft.interactable);
    }
}
