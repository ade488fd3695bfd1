// The inventory and loot jobs and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test loads the game scene and works the inventory panels through their own click, drag,
/// drop and trigger handlers. Count reads the backpack's itemsDictionary.
/// </summary>
public class InventoryJobsTests : GameTest
{
    /// <summary>
    /// This one pointer event object is passed to every drag and drop handler call in this class.
    /// </summary>
    static readonly PointerEventData pointer = new PointerEventData();
    static InventoryItem Item(InventoryPanel panel, ItemType type) => panel.itemsDictionary[type];
    static InventoryItem Backpack(ItemType type) => Item(InventoryBackpack.Instance, type);

    // A drag of a backpack entry onto the hot panel, as the event system delivers it.
    static void DragToHotPanel(ItemType type)
    {
        // Begin and drag happen in one frame, the drop on the hot panel in the next, and the end
        // of the drag after the drop. A final step lets end-of-frame work run before the asserts.
        InventoryItem item = Backpack(type);
        item.OnBeginDrag(pointer);
        item.OnDrag(pointer);
        Host.Step();
        InventoryHotPanel.Instance.OnDrop(pointer);
        item.OnEndDrag(pointer);
        Host.Step();
    }

    // A box (or, made to go, a loot object) as a prefab makes it; handed to the player's trigger.
    static LootItem Box(GameController gc, params (ItemType type, int count)[] what)
    {
        LootItem loot = new GameObject("Box").AddComponent<LootItem>();
        loot.gameObject.AddComponent<BoxCollider>();
        // Clearing doDestroyObject and isFinite keeps the box in place so it can be looted again.
        // MaxSize 3 caps how many types it holds, which is why the trade counter reads out of 3.
        loot.doDestroyObject = loot.isFinite = false;
        loot.own = true;
        loot.MaxSize = 3;
        loot.whatToLoot = what.Select(w => new CraftingIngredient { type = w.type, count = w.count }).ToList();
        // startCount and P get one entry for each item, matching the length of whatToLoot.
        loot.startCount = new int[what.Length];
        loot.P = new float[what.Length];
        // A step runs the new component's Start before the player enters its trigger.
        Host.Step();
        Host.EnterTrigger(gc.playerController.gameObject, loot.GetComponent<Collider>());
        return loot;
    }

    [Fact]
    public void LootingAddsToBackpackHotPanelJournalAndScores()
    {
        GameController gc = Load();
        // A dragged entry follows the backpack count, so the second Meat shows 2 on both panels.
        // Meat adds no scores, and the one Bullet adds 1.
        gc.LootTheItem(ItemType.Meat);
        DragToHotPanel(ItemType.Meat);
        gc.LootTheItem(ItemType.Meat);
        gc.LootTheItem(ItemType.Bullet);
        Assert.Equal(2, Count(ItemType.Meat));
        Assert.Equal(2, Item(InventoryHotPanel.Instance, ItemType.Meat).count);
        Assert.Equal(1, gc.scores);
        Assert.Contains("You picked up a Bullet", gc.lootJournal.text.text);
    }

    [Fact]
    public void JournalMessagesGoAfterTheirTime()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Wood);
        // At baseTime - 2 s the message is still shown, and 2 s later the journal has hidden
        // itself.
        Host.RunFor(gc.lootJournal.baseTime - 2);
        Assert.Contains("You picked up a Wood", gc.lootJournal.text.text);
        Assert.True(gc.lootJournal.gameObject.activeSelf);
        Host.RunFor(2);
        Assert.False(gc.lootJournal.gameObject.activeSelf);
        gc.LootTheItem(ItemType.Stone);
        // Hide empties the message list and deactivates the journal at once, without waiting for
        // the timer.
        gc.lootJournal.Hide();
        Assert.Empty(gc.lootJournal.messages);
        Assert.False(gc.lootJournal.gameObject.activeSelf);
    }

    [Fact]
    public void ClickedItemsAreEatenEquippedWornAndUsed()
    {
        GameController gc = Load();
        PlayerData pd = gc.playerData;
        foreach (ItemType t in new[] { ItemType.Meat, ItemType.Meat, ItemType.Axe, ItemType.AnimalSkin, ItemType.Campfire }) gc.LootTheItem(t);
        pd.fulnessCurrent = 50;
        // Eating one of two Meat at fulness 50 leaves one Meat and raises fulness by 20, to 70.
        Backpack(ItemType.Meat).ItemClick();
        Assert.Equal(1, Count(ItemType.Meat));
        Assert.Equal(70, pd.fulnessCurrent, 0);

        // Clicking a weapon equips it, selects it and puts its ItemsSetup sprite on the tool
        // image.
        Backpack(ItemType.Axe).ItemClick();
        Assert.Equal(ItemType.Axe, gc.weaponController.currentWeaponType);
        Assert.Same(ItemsSetup.Instance.GetItemSprite(ItemType.Axe), WeaponsStrenght.Instance.screenItem.ToolImage.sprite);
        Assert.True(InventoryEquipped.Instance.HaveItem(ItemType.Axe));

        // Clicking clothing wears it, so it leaves the backpack. warmmax goes from 100 to 130 and
        // health max to 120, and both bars follow.
        Backpack(ItemType.AnimalSkin).ItemClick();
        Assert.Equal(0, Count(ItemType.AnimalSkin));
        Assert.Equal(ItemType.AnimalSkin, gc.Body.Type);
        Assert.Equal(130, pd.warmmax);
        Assert.Equal((120, 130), (pd.barHealth.max, pd.barWarm.max));

        // A buildable item goes to the creator and shows its button at scale one.
        Backpack(ItemType.Campfire).ItemClick();
        Assert.Equal(ItemType.Campfire, gc.creator.objtype);
        Assert.Equal(Vector3.one, gc.btnCreator.transform.localScale);
    }

    [Fact]
    public void ClothesTakenOffReturnAndLoseTheirBonuses()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.AnimalSkin);
        // The empty body sprite is kept so the test can check that taking the clothing off
        // restores it.
        Sprite empty = gc.Body.SlotImage.sprite;
        Backpack(ItemType.AnimalSkin).ItemClick();
        // Taking the skin off returns it to the backpack, drops the body slot, sets warmmax back
        // to 100 and sets resistanceCurrent to 0.
        gc.Body.Onclick();
        Assert.Equal(1, Count(ItemType.AnimalSkin));
        Assert.Same(empty, gc.Body.SlotImage.sprite);
        Assert.False(gc.Slots.ContainsKey(Slot.body));
        Assert.Equal(100, gc.playerData.warmmax);
        Assert.Equal(0, gc.playerData.resistanceCurrent, 3);
    }

    [Fact]
    public void CookingNearACampfireFriesMeat()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Meat);
        // With no campfire in range, Cook leaves the Meat as it is.
        gc.Cook();
        Assert.Equal(1, Count(ItemType.Meat));
        // A campfire made from its ItemsSetup prefab, once its trigger is entered, shows the cook
        // button.
        Collider campfire = Object.Instantiate(ItemsSetup.Instance.itemsDictionary[ItemType.Campfire].prefab).GetComponent<Collider>();
        Host.EnterTrigger(gc.playerTransform.gameObject, campfire);
        Assert.True(gc.CookButton.activeSelf);
        ItemType[] others = ItemsSetup.Instance.itemsDictionary.Keys.Where(t => t != ItemType.Fists && t != ItemType.Meat && t != ItemType.FriedMeat).ToArray();
        // One each of other types is looted until InventorySize reaches InventoryMaxSize.
        // FriedMeat is excluded, so frying would need a new place.
        for (int i = 0; gc.playerData.InventorySize < gc.playerData.InventoryMaxSize; i++) gc.LootTheItem(others[i]);
        gc.Cook();                                  // a full backpack keeps the meat
        Assert.Equal((1, 0), (Count(ItemType.Meat), Count(ItemType.FriedMeat)));
        // Freeing one place lets Cook turn the one Meat into one FriedMeat.
        gc.ConsumeItem(others[0]);
        gc.Cook();
        Assert.Equal(0, Count(ItemType.Meat));
        Assert.Equal(1, Count(ItemType.FriedMeat));
    }

    [Fact]
    public void DraggedItemsStayOnTheHotPanelAndFollowTheBackpack()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Meat);
        gc.LootTheItem(ItemType.Meat);
        InventoryHotPanel.Instance.UpdateItemsCount();
        DragToHotPanel(ItemType.Meat);
        InventoryItem hot = Item(InventoryHotPanel.Instance, ItemType.Meat);
        // The drop leaves a copy parented to the hot panel, counting 2 like the backpack.
        Assert.Same(InventoryHotPanel.Instance.transform, hot.transform.parent);
        Assert.Equal(2, hot.count);
        // Eating from the backpack takes the hot copy to 1 after UpdateItemsCount and a step.
        // Eating the last one from the hot panel empties the backpack, and the copy is then
        // destroyed.
        Backpack(ItemType.Meat).ItemClick();
        InventoryHotPanel.Instance.UpdateItemsCount();
        Host.Step();
        // A destroyed UnityEngine.Object converts to false, so this checks that the copy still
        // exists.
        Assert.True(hot);
        Assert.Equal(1, hot.count);
        hot.ItemClick();
        Assert.Equal(0, Count(ItemType.Meat));
        InventoryHotPanel.Instance.UpdateItemsCount();
        Host.Step();
        Assert.False(hot);
        // A drag that ends off the panel leaves nothing behind.
        InventoryItem fists = Backpack(ItemType.Fists);
        fists.OnBeginDrag(pointer);
        Host.Step();
        fists.OnEndDrag(pointer);
        Host.Step();
        // floatingParent must have no children left after a drag that ends without any drop.
        Assert.Equal(0, InventoryItem.floatingParent.childCount);
    }

    [Fact]
    public void ItemsDropIntoEmptySlots()
    {
        Load();
        // A bare slot and a bare drag handler are used. The first item dropped fills the empty
        // slot. A second drop on the filled slot keeps the first item and logs a join message.
        InventorySlot slot = new GameObject("Slot").AddComponent<InventorySlot>();
        GameObject item = new GameObject("SlotItem");
        InventoryDragHandler drag = item.AddComponent<InventoryDragHandler>();
        drag.OnBeginDrag(pointer);
        slot.OnDrop(pointer);
        drag.OnEndDrag(pointer);
        Assert.Same(item, slot.item);
        new GameObject("Other").AddComponent<InventoryDragHandler>().OnBeginDrag(pointer);
        slot.OnDrop(pointer);
        Assert.Same(item, slot.item);
        Assert.True(Logged("Do join of"));
    }

    [Fact]
    public void GroundLootGivesItsItemsAndGoes()
    {
        GameController gc = Load();
        // The scene's WoodPile gives 2 to 4 Wood and 1 to 3 Stick, then destroys itself and hides
        // the loot button.
        LootItem wood = GameObject.Find("WoodPile").GetComponent<LootItem>();
        Host.EnterTrigger(gc.playerController.gameObject, wood.GetComponent<Collider>());
        Assert.True(gc.btnLoot.activeSelf);
        gc.LootTheItem();
        Host.Step();
        Assert.InRange(Count(ItemType.Wood), 2, 4);
        Assert.InRange(Count(ItemType.Stick), 1, 3);
        Assert.False(wood);
        Assert.False(gc.btnLoot.activeSelf);

        // The fixed seed makes the 100 tries repeatable. Each loots a fresh box typed Fish that is
        // destroyed after looting, and about 20 fish are expected, allowed as 10 to 30.
        Random.InitState(7);
        for (int i = 0; i < 100; i++)               // a fish comes one time in five
        {
            LootItem fish = Box(gc);
            fish.type = ItemType.Fish;
            fish.doDestroyObject = true;
            gc.LootTheItem();
        }
        Assert.InRange(Count(ItemType.Fish), 10, 30);
        LootItem treasure = Box(gc);
        // A money treasure adds its 50 straight to scores.
        treasure.IsMoneyTresure = true;
        treasure.money = 50;
        gc.LootTheItem();
        Assert.Equal(50, gc.scores);
    }

    [Fact]
    public void BoxesTradeWithTheBackpackUntilFullAndKeepWhatIsLeft()
    {
        GameController gc = Load();
        gc.LootTheItem(ItemType.Meat);
        gc.LootTheItem(ItemType.Flint);
        gc.LootTheItem(ItemType.Stone);
        // The backpack holds Fists, Meat, Flint and Stone. The box holds 3 Wood and 2 Stone.
        LootItem box = Box(gc, (ItemType.Wood, 3), (ItemType.Stone, 2));
        // Looting a box opens the trade view: time stops and the playing panel hides. ShopPack
        // lists the box and InventoryBackpackBox lists the backpack.
        gc.LootTheItem();
        Assert.Equal(0, Time.timeScale);
        Assert.False(gc.plaingpanel.activeSelf);
        ShopPack pack = ShopPack.Instance;
        InventoryBackpackBox side = InventoryBackpackBox.Instance;
        Text counter = Object.FindObjectOfType<BoxCounter>().GetComponent<Text>();
        Assert.Equal(3, Item(pack, ItemType.Wood).count);

        // Clicking the box entry moves all 3 Wood to the backpack, leaving only Stone in the box.
        Item(pack, ItemType.Wood).ItemClick();
        Assert.Equal(3, Count(ItemType.Wood));
        // Giving Meat makes the box hold 2 of its 3 types, shown in white. Giving Flint makes 3 /
        // 3 in red, so the Wood offered next stays in the backpack.
        Item(side, ItemType.Meat).ItemClick();
        Host.Step();
        Assert.Equal(0, Count(ItemType.Meat));
        Assert.Equal("2 / 3", counter.text);
        Assert.Equal(Color.white, counter.color);
        Item(side, ItemType.Flint).ItemClick();
        Item(side, ItemType.Wood).ItemClick();
        Host.Step();
        Assert.Equal("3 / 3", counter.text);
        Assert.Equal(Color.red, counter.color);
        Assert.Equal(3, Count(ItemType.Wood));
        Item(side, ItemType.Stone).ItemClick(); // a full box still takes a type it holds
        Assert.Equal(0, Count(ItemType.Stone));
        gc.Loot2backpack(new[] { ItemType.Flint }, new[] { 0 });  // an entry set to none frees its place
        Item(side, ItemType.Wood).ItemClick();
        Assert.Equal(0, Count(ItemType.Wood));

        // poot2backpack and CloseInventory end the trade and restart time. The box keeps 3
        // entries: Stone, Meat and Wood.
        gc.poot2backpack();
        gc.weaponController.CloseInventory();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, box.whatToLoot.Count);
        Host.Step();
        // Looting the box again shows what was left: 3 Stone (2 of its own and 1 given), 1 Meat
        // and 3 Wood.
        gc.LootTheItem();
        Assert.Equal(3, Item(ShopPack.Instance, ItemType.Stone).count);
        Assert.Equal(1, Item(ShopPack.Instance, ItemType.Meat).count);
        Assert.Equal(3, Item(ShopPack.Instance, ItemType.Wood).count);
    }

    [Fact]
    public void BoxesFillByGradeAndSpentLootGoes()
    {
        Load();
        // The scene's Chest fills its first two entries with Low grade items, 2 to 7 of each, and
        // fills the rest with other grades.
        LootItem chest = GameObject.Find("Chest").GetComponent<LootItem>();
        itemsGrade[] grades = chest.whatToLoot.Select(ci => ItemsSetup.Instance.itemsDictionary[ci.type].Grade).ToArray();
        Assert.Equal(new[] { itemsGrade.Low, itemsGrade.Low }, grades.Take(2));
        Assert.All(grades.Skip(2), g => Assert.NotEqual(itemsGrade.Low, g));
        Assert.All(chest.whatToLoot.Take(2), ci => Assert.InRange(ci.count, 2, 7));

        // Two bare loot objects have 2 loots each, and only one is finite. A spent one gets
        // canLoot back after refreshingPeriod. At 0 loots left, only the finite one is destroyed.
        LootItem spent = new GameObject("Spent").AddComponent<LootItem>();
        LootItem endless = new GameObject("Endless").AddComponent<LootItem>();
        spent.lootsCount = endless.lootsCount = 2;
        endless.isFinite = false;
        Host.Step();
        spent.canLoot = false;
        Host.RunFor(spent.refreshingPeriod + 0.5f);
        Assert.True(spent.canLoot);
        spent.lootsCount = endless.lootsCount = 0;
        Host.RunFor(1);
        Assert.True(!spent && endless);
    }

    [Fact]
    public void BackpackHoldsAtMostItsSizeOfTypes()
    {
        GameController gc = Load();
        PlayerData pd = gc.playerData;
        // This takes InventoryMaxSize types other than Fists. Fists already holds one place, so
        // looting all but the last fills the backpack.
        ItemType[] types = ItemsSetup.Instance.itemsDictionary.Keys.Where(t => t != ItemType.Fists).Take(pd.InventoryMaxSize).ToArray();
        foreach (ItemType t in types.Take(pd.InventoryMaxSize - 1)) gc.LootTheItem(t);
        Assert.Equal(pd.InventoryMaxSize, pd.InventorySize);
        // A full backpack refuses a new type, sets canloot false and shows a Can`t loot message,
        // but a type it already holds still stacks, here to 2.
        gc.LootTheItem(types.Last());
        Assert.False(gc.canloot);
        Assert.Equal(0, Count(types.Last()));
        Assert.Contains("Can`t loot", gc.lootJournal.text.text);
        gc.LootTheItem(types[0]);
        Assert.Equal(2, Count(types[0]));
        // Consuming one held type frees a place, and the refused type then fits.
        gc.ConsumeItem(types[1]);
        gc.LootTheItem(types.Last());
        Assert.Equal(1, Count(types.Last()));
    }

    [Fact]
    public void HotPanelTakesUsableBackpackItemsUpToItsSize()
    {
        GameController gc = Load();
        // The panel must end with Meat, Campfire, Axe and Knife in drag order. Wood is left out
        // and the second Meat adds no entry. Neither the dragged Fish nor the stray copy whose
        // parentInventory is InventoryEquipped gets in.
        ItemType[] types = { ItemType.Wood, ItemType.Meat, ItemType.Meat, ItemType.Campfire, ItemType.Axe, ItemType.Knife, ItemType.Fish };
        foreach (ItemType t in types) gc.LootTheItem(t);
        InventoryItem stray = Object.Instantiate(Backpack(ItemType.Fish));
        stray.parentInventory = InventoryEquipped.Instance;
        InventoryHotPanel.Instance.AddItem(stray);
        foreach (ItemType t in types) DragToHotPanel(t);
        Assert.Equal(new[] { ItemType.Meat, ItemType.Campfire, ItemType.Axe, ItemType.Knife }, InventoryHotPanel.Instance.itemsDictionary.Keys);
    }
}
