// The building jobs and the rules of the doors and the base constructor.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The fields are filled by LoadWithDoor and used by BuildingMode and the door tests.
/// UsingABuildableItemPlacesIt uses only gc.
/// </summary>
public class BuildingJobsTests : GameTest, IDisposable
{
    GameController gc;
    FPS_nearDoor near;
    Collider player;
    FPS_DoorTrigger inside, outside;
    Transform exitDirection;

    // Loads "game" and takes the scene's base module door: its inside and outside triggers and the anchor.
    void LoadWithDoor()
    {
        gc = Load();
        // Takes the scene's DoorExitDirection as the anchor. Its parent is the base module that
        // holds both door triggers.
        exitDirection = UnityEngine.Object.FindObjectOfType<DoorExitDirection>().transform;
        FPS_DoorTrigger[] triggers = exitDirection.parent.GetComponentsInChildren<FPS_DoorTrigger>();
        // The code assumes GetComponentsInChildren returns the inside trigger first and the
        // outside trigger second.
        inside = triggers[0];
        outside = triggers[1];
        near = FPS_nearDoor.Instance;
        player = gc.playerTransform.GetComponent<Collider>();
    }

    // The player leaves the door before the scene goes: a trigger that goes with the player in it
    // logs an exception and leaves a bare FPS_nearDoor behind as the next test's Instance.
    void IDisposable.Dispose()
    {
        // Skipped when LoadWithDoor never ran. An extra exit after a test already left the door
        // does no harm: DoorCounterNeverGoesBelowZero shows the counter stays at 0.
        if (inside != null) Host.ExitTrigger(inside.gameObject, player);
        // Inside the class this resolves to the public Dispose inherited from GameTest, not to
        // this explicit implementation, so it does not recurse.
        Dispose();
    }

    // From inside the door: Build, then the BFloor recipe in the recipes window.
    void BuildingMode()
    {
        // The Build button only works from inside the door. The window is activated and stepped
        // once so recipeItems is filled before index 3, BFloor, is clicked.
        Host.EnterTrigger(inside.gameObject, player);
        near.BTN_BuildingMode();
        gc.recipesWindow.gameObject.SetActive(true);
        Host.Step();
        gc.recipesWindow.recipeItems[3].ItemClick();
    }

    /// <summary>
    /// A pressed key counts only during the next frame, so one step follows. The result is null
    /// when no BFloor clone exists yet.
    /// </summary>
    static GameObject Press(KeyCode key)
    {
        Host.PressKey(key);
        Host.Step();
        return GameObject.Find("BFloor(Clone)");
    }

    [Fact]
    public void UsingABuildableItemPlacesIt()
    {
        gc = Load();
        // Two campfires are looted, so after one is placed one stays in the backpack.
        gc.LootTheItem(ItemType.Campfire, 2);
        gc.UseItem((int)ItemType.Campfire);
        GameObject campfire = gc.creator.obj;
        // The creator button is shown at scale one while an item awaits placement, and hidden at
        // scale zero after Create.
        Assert.True(gc.btnCreator.transform.localScale == Vector3.one);
        Host.Step();
        Assert.True(campfire.transform.position == new Vector3(0, 2, 3));

        gc.creator.Create();
        Host.Step();
        Assert.True(campfire != null);
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Equal(1, PlayerPrefs.GetInt("BuildCount"));
        Assert.True(gc.btnCreator.transform.localScale == Vector3.zero);

        gc.UseItem((int)ItemType.Campfire);
        GameObject dropped = gc.creator.obj;
        // A cancelled placement consumes nothing. The object is gone after the step, while the
        // campfire count and BuildCount both stay at 1.
        gc.creator.CancelCreate();
        Host.Step();
        Assert.True(dropped == null);
        Assert.Equal(1, Count(ItemType.Campfire));
        Assert.Equal(1, PlayerPrefs.GetInt("BuildCount"));
        Assert.True(gc.Slider.transform.localScale == Vector3.zero);
    }

    [Fact]
    public void DoorTriggersShowTheButtonsThatMoveThePlayer()
    {
        LoadWithDoor();
        // Set beforehand so that BTN_EnterStation can be seen to clear it and BTN_ExitStation to
        // set it again.
        SwimmingController.Instance.inWater = true;
        Host.EnterTrigger(outside.gameObject, player);
        Assert.True(near.button_EnterBase.activeSelf);
        Assert.False(near.button_ExitBase.activeSelf || near.button_Build.activeSelf);

        near.BTN_EnterStation();
        Assert.False(SwimmingController.Instance.inWater);
        Assert.True(gc.playerTransform.position == inside.transform.position);
        // The move is mirrored in the triggers: the player leaves the outside one and enters the
        // inside one.
        Host.ExitTrigger(outside.gameObject, player);
        Host.EnterTrigger(inside.gameObject, player);
        Assert.True(near.button_ExitBase.activeSelf && near.button_Build.activeSelf);
        Assert.False(near.button_EnterBase.activeSelf);

        near.BTN_BuildingMode();
        Assert.True(near.ConstructingCamera.activeSelf && near.BaseConstructionPanel.activeSelf);
        Assert.False(near.FPSCamera.activeSelf);
        Assert.Same(exitDirection, near.UBC.Source);
        near.BTN_ExitBuildingMode();
        Assert.True(near.FPSCamera.activeSelf);
        Assert.False(near.ConstructingCamera.activeSelf);

        near.BTN_ExitStation();
        Assert.True(SwimmingController.Instance.inWater);
        Assert.True(gc.playerTransform.position == outside.transform.position);
        Host.ExitTrigger(inside.gameObject, player);
        Assert.False(near.button_ExitBase.activeSelf || near.button_Build.activeSelf);
    }

    [Fact]
    public void DoorCounterNeverGoesBelowZero()
    {
        LoadWithDoor();
        // Leaving the inside trigger before any entry must keep DoorsAround at 0, so the single
        // entry that follows is enough to show the Enter button.
        Host.ExitTrigger(inside.gameObject, player);
        Assert.Equal(0, near.DoorsAround);
        Host.EnterTrigger(outside.gameObject, player);
        Assert.True(near.button_EnterBase.activeSelf);

        // Deactivating the trigger with the player in it counts as leaving: the counter is back to
        // 0 and the button is hidden.
        outside.gameObject.SetActive(false);
        Assert.Equal(0, near.DoorsAround);
        Assert.False(near.button_EnterBase.activeSelf);
    }

    [Fact]
    public void BuiltModuleIsRecorded()
    {
        LoadWithDoor();
        BuildingMode();
        Press(KeyCode.B);
        // B and then T, each held for one frame. The clone found after T is the built module,
        // recorded as entry Build0.
        GameObject built = Press(KeyCode.T);
        Assert.Equal(1, PlayerPrefs.GetInt("BuildCount"));
        // The record starts with the item type number and a semicolon, here that of BFloor.
        Assert.StartsWith((int)ItemType.BFloor + ";", PlayerPrefs.GetString("Build0"));

        // Pressing B again afterwards leaves the built module in place.
        Press(KeyCode.B);
        Assert.True(built != null);
    }

    [Fact]
    public void ModuleDoorLandsOnTheSourceOutsideTheBaseAndTheDoorsWrap()
    {
        LoadWithDoor();
        BuildingMode();
        // B places the module on door 0. A then puts door 3 on the anchor, and D goes back to door
        // 0, so the door index wraps past both ends of Doors.
        OnTheDoorOutside(Press(KeyCode.B), 0);
        OnTheDoorOutside(Press(KeyCode.A), 3);
        OnTheDoorOutside(Press(KeyCode.D), 0);
    }

    // The module's door sits on the anchor, and the module's centre lies farther from the base's than the door.
    void OnTheDoorOutside(GameObject module, int door)
    {
        // The base module's centre is the anchor's parent.
        Vector3 centre = exitDirection.parent.position;
        Assert.True(module.GetComponent<MyDoors>().Doors[door].transform.position == exitDirection.position);
        // Strictly farther, so the module lies outside the base rather than overlapping it.
        Assert.True(Vector3.Distance(module.transform.position, centre) > Vector3.Distance(exitDirection.position, centre));
    }

    [Fact]
    public void RecordedBuildingsComeBackWhenTheGameLoads()
    {
        LoadWithDoor();
        BuildingMode();
        Press(KeyCode.B);
        Transform built = Press(KeyCode.T).transform;
        // World values are read before reloading, so the rebuilt module can be compared exactly.
        Vector3 position = built.position, angles = built.eulerAngles;
        Host.ExitTrigger(inside.gameObject, player); // out of the door first, see Dispose

        // A second Load rebuilds the module from the recorded Build entries. Exact equality shows
        // position and rotation survive the record without drift.
        Load();
        Transform back = GameObject.Find("BFloor(Clone)").transform;
        Assert.True(back.position == position);
        Assert.True(back.eulerAngles == angles);
    }
}
