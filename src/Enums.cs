// The game's enums; save keys use (int)ItemType, so its order stays as written.
public enum ItemType
{
    /// <summary>
    /// None is 0, the default of any ItemType field or array slot, so an item never set reads as
    /// None.
    /// </summary>
    None, Fists, Wood, Stone, Iron, Flower, Bottle, PickAxe, Knife, Axe, Flint, Stick, Campfire, Charcoal,
    AnimalSkin, Fiber, Hardware, Fish, Meat, FriedMeat, HealthPack, Bullet, Bag,
    BFloor, BRoof, BWall, BWallWD, BWallWW, BTable, BTableM, BTableS, BStair, BBed, BBox,
    BTableA, BTableW, BTableB, BTorch, BMetalTrap
}

public enum Slot { head, body, hand, lags, steps, bag }

public enum itemsGrade { Map, Low, Normal, Rare }

/// <summary>
/// NotSet is 0, so an ItemUsingType field that is never assigned reads as NotSet.
/// </summary>
public enum ItemUsingType { NotSet, Eat, Use, Equip, PlayPhrase, Loot, Poot, Wear }

public enum BotType { Animal, Bird, Fish }

public enum BotState { Idle, Walk, Run, Attack, Death }

public enum BotAggressiveness { Aggressive, Calm, Weak, Flee }

public enum ItemClass { }

public enum buildMode { }

public enum RecipeList { Craft, Cook }

/// <summary>
/// Play is 0, so a GameState that is left unset means Play.
/// </summary>
public enum GameState { Play, Pause }
