// The game and player jobs and the rules they rest on.
using AdvertisingPack;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the game scene through GameTest.Load and then drives GameController and its
/// singletons directly. It checks their fields, PlayerPrefs and the host log. GameTest.Dispose also
/// fails any test whose log has a line that starts with Exception.
/// </summary>
public class GameJobsTests : GameTest
{
    [Fact]
    public void FirstStartShowsTheMissionAndGivesFists()
    {
        // With tutorSeen false, Load does not write tutor_, so this run is a first start. The
        // asserts show that the game then sets tutor_ to 1 itself.
        GameController gc = Load(tutorSeen: false);
        Assert.True(gc.intro.activeSelf);
        Assert.False(gc.ScreenGameGUI.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("tutor_"));
        // A first start leaves exactly one Fists in the backpack, and that Fists is also equipped
        // and selected as the weapon.
        Assert.Equal(1, Count(ItemType.Fists));
        Assert.True(InventoryEquipped.Instance.HaveItem(ItemType.Fists));
        Assert.Equal(ItemType.Fists, gc.weaponController.currentWeaponType);
    }

    [Fact]
    public void SavedProgressComesBackOnTheNextStart()
    {
        GameController gc = Load();
        gc.PlayerXPAdd(20);
        gc.LootTheItem(ItemType.Bullet);            // counted into scores once, when looted
        // Scores is set after the Bullet is looted, so the saved value is 77 whatever the loot
        // added.
        gc.scores = 77;
        gc.Day = 3;
        gc.LootTheItem(ItemType.Wood, 3);
        gc.LootTheItem(ItemType.AnimalSkin);
        gc.Wear(ItemType.AnimalSkin);
        gc.weaponController.weapons[1].Durability = 4;
        // These stats are saved mid-range so the reload can show whether each one comes back near
        // its value.
        gc.playerData.healthCurrent = 60;
        gc.playerData.energyCurrent = 50;
        gc.playerData.fulnessCurrent = 40;
        gc.playerData.warmcurrent = 30;
        gc.playerData.travelLevel = 2;
        gc.playerTransform.position = new Vector3(10, 5, -7);
        SwimmingController.Instance.inWater = true;
        // SaveAllItems writes to PlayerPrefs, whose file belongs to this test alone, so the Load
        // below reads exactly this save back.
        gc.SaveAllItems();

        gc = Load();
        // 20 XP gives level 2 because the first threshold is 15; the experience test traces those
        // thresholds.
        Assert.Equal((20, 2, 3, 77), (gc.playerXP, gc.playerLVL, gc.Day, gc.scores));
        // AnimalSkin counts 0 here because it is worn in the body slot and not kept in the
        // backpack.
        Assert.Equal((3, 1, 0, 1), (Count(ItemType.Wood), Count(ItemType.Fists), Count(ItemType.AnimalSkin), Count(ItemType.Bullet)));
        Assert.Equal(ItemType.AnimalSkin, gc.Slots[Slot.body]);
        Assert.Equal(ItemType.AnimalSkin, gc.Body.Type);
        // The worn skin raises healthMax from 100 to 120. After it is taken off below, the reload
        // expects 100 again.
        Assert.Equal(120, gc.playerData.healthMax);
        Assert.Equal(4, gc.weaponController.weapons[1].Durability);
        PlayerData pd = gc.playerData;
        Assert.Equal(2, pd.travelLevel);
        // WarmResistance is not set by the test but rebuilt on load from the saved state, and it
        // must come to about 4.8.
        Assert.InRange(pd.WarmResistance, 4.79f, 4.81f);
        // The narrow ranges allow for the frame that Load runs. In that frame health, fulness and
        // warmth may slip a little under their saved values, and energy may rise a little above.
        Assert.InRange(pd.healthCurrent, 59.9f, 60f);
        Assert.InRange(pd.energyCurrent, 50f, 50.1f);
        Assert.InRange(pd.fulnessCurrent, 39.9f, 40f);
        Assert.InRange(pd.warmcurrent, 29.9f, 30f);
        // The restored position is 1.1 higher on y, so 5 becomes 6.1, while x and z come back
        // exactly.
        Assert.True(Vector3.Distance(new Vector3(10, 6.1f, -7), gc.playerTransform.position) < 0.001f);
        Assert.True(SwimmingController.Instance.inWater);

        gc.Body.Onclick();                          // taken off, and a full backpack without Fists
        gc.ConsumeItem(ItemType.Fists);
        // Every type from BFloor to BMetalTrap is looted in enum order, so the backpack is full
        // while it has no Fists.
        for (ItemType t = ItemType.BFloor; t <= ItemType.BMetalTrap; t++) gc.LootTheItem(t);
        gc.SaveAllItems();
        gc = Load();
        Assert.Equal((false, 100f, 1), (gc.Slots.ContainsKey(Slot.body), gc.playerData.healthMax, Count(ItemType.AnimalSkin)));
        // After the reload, Fists is back and the backpack holds 16 types, with InventorySize
        // equal to that count.
        Assert.Equal((1, 16, 16), (Count(ItemType.Fists), gc.playerData.InventorySize, InventoryBackpack.Instance.itemsDictionary.Count));
        Assert.Equal(ItemType.Fists, gc.weaponController.currentWeaponType);
    }

    [Fact]
    public void ReplayClearsTheProgressAndReloads()
    {
        // Each ad key is set before Load so that AdsManager starts with a controller whose
        // interstitial is ready.
        foreach (string id in AdsJobsTests.FyberKeys) System.Environment.SetEnvironmentVariable(id, "test");
        GameController gc = Load();
        foreach (string id in AdsJobsTests.FyberKeys) System.Environment.SetEnvironmentVariable(id, null);   // read at the start only
        BaseAdController ads = AdsManager.adController;
        gc.scores = 500;
        gc.LootTheItem(ItemType.Wood);
        gc.SaveAllItems();
        // Replay(false) leaves the interstitial ready, and only Replay(true) uses it up.
        gc.Replay(false);
        Assert.True(ads.IsInterstitialReady());
        gc.Replay(true);
        Assert.False(ads.IsInterstitialReady());    // the "lose" ad is invoked
        // The reload is delayed. After 0.5 s the old controller is still the instance, and after
        // 0.8 s in all a new one is.
        Host.RunFor(0.5f);
        Assert.Same(gc, GameController.Instance);
        Host.RunFor(0.3f);
        Assert.NotSame(gc, GameController.Instance);
        // The replayed game starts from nothing, although scores 500 and one Wood were saved. The
        // tutor string key is left set to "true".
        Assert.Equal((0, 0), (GameController.Instance.scores, Count(ItemType.Wood)));
        Assert.Equal("true", PlayerPrefs.GetString("tutor"));
    }

    [Fact]
    public void MenuKeepsTheMoneyAndLoadsTheGameAgain()
    {
        GameController gc = Load();
        gc.playerController.money = 450;
        // LoadMenu stores the money under the money key, and one step later the menu scene is
        // active.
        gc.LoadMenu();
        Host.Step();
        Assert.Equal("menu", Host.ActiveScene);
        Assert.Equal(450, PlayerPrefs.GetInt("money"));
        MenuManager menu = Object.FindObjectOfType<MenuManager>();
        menu.OpenGameURL("https://example.org/game");
        Assert.Contains("https://example.org/game", Host.OpenedUrls);
        // Loading game from the menu takes two steps and reads the stored 450 back into the player
        // controller.
        menu.LoadLevel("game");
        Host.Step(2);
        Assert.Equal(450, GameController.Instance.playerController.money);
    }

    [Fact]
    public void PauseIntroAndTutorial()
    {
        GameController gc = Load();
        // Pausing sets timeScale to 0, sets the state to Pause and disables the joystick image.
        // SetPause() with its default argument runs in between, and the next SetPause(false) must
        // still bring back play at timeScale 1.
        gc.SetPause(true);
        Assert.Equal((0f, GameState.Pause, false), (Time.timeScale, gc.playerData.gameState, gc.joystickImage.enabled));
        gc.SetPause();
        gc.SetPause(false);
        Assert.Equal((1f, GameState.Play, true), (Time.timeScale, gc.playerData.gameState, gc.joystickImage.enabled));
        // SwitchIntro(true) shows the intro, hides the game GUI and makes the image of the
        // joystick's first child fully transparent.
        gc.SwitchIntro(true);
        Assert.Equal((true, false, 0f), (gc.intro.activeSelf, gc.ScreenGameGUI.activeSelf, gc.joy.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.a));
        gc.SwitchIntro(false);
        Assert.True(gc.ScreenGameGUI.activeSelf);
        // OpenTutor follows its own state rather than the tutor object's. After the tutor is
        // hidden by hand, the second call leaves it hidden and sets timeScale back to 1.
        gc.OpenTutor();
        Assert.Equal((true, 0f), (gc.tutor.activeSelf, Time.timeScale));
        gc.tutor.SetActive(false);
        gc.OpenTutor();
        Assert.Equal((false, 1f), (gc.tutor.activeSelf, Time.timeScale));
    }

    [Fact]
    public void VitalStatsChangeEachFixedStep()
    {
        GameController gc = Load();
        PlayerData pd = gc.playerData;
        // All five stats start at 50, so one second of fixed steps shows each rate above ground.
        // Energy rises about 2, fulness and water fall about 0.2, warmth falls about 0.16 and
        // oxygen rises about 11.
        pd.energyCurrent = pd.fulnessCurrent = pd.waterCurrent = pd.warmcurrent = pd.oxygenCurrent = 50;
        Host.RunFor(1f);
        Assert.InRange(pd.energyCurrent, 51.9f, 52.1f);
        Assert.InRange(pd.fulnessCurrent, 49.79f, 49.81f);
        Assert.InRange(pd.waterCurrent, 49.79f, 49.81f);
        Assert.InRange(pd.warmcurrent, 49.82f, 49.85f);
        Assert.InRange(pd.oxygenCurrent, 60.7f, 61.3f);
        Assert.InRange(pd.barEnergy.current, 51, 52);
        // With Fists as the weapon, the weapon stats text reads 0 / 0.
        Assert.Equal("0 / 0", pd.WeaponStats.text);

        // At y = -10 the player is under water, and one second takes oxygen from about 61 down to
        // about 58, roughly 3 per second.
        gc.playerTransform.position = new Vector3(0, -10, 0);
        Host.RunFor(1f);
        Assert.InRange(pd.oxygenCurrent, 57.5f, 58.5f);
        pd.barWater = null;                         // a player without a water bar
        Host.Step();
        // The fixed step must skip the missing water bar without logging an exception.
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void EmptyStatsHurtAndTheMessagesCome()
    {
        GameController gc = Load();
        PlayerData pd = gc.playerData;
        // Empty fulness and warmth cost health, about 0.8 to 1.5 in 0.5 s. Fulness stays clamped
        // at 0, and energy set to 500 is clamped to 100.
        pd.fulnessCurrent = 0;
        pd.warmcurrent = 0;
        pd.energyCurrent = 500;
        Host.RunFor(0.5f);
        Assert.Equal(100, pd.energyCurrent);
        Assert.InRange(pd.healthCurrent, 98.5f, 99.2f);
        Assert.Equal(0, pd.fulnessCurrent);
        // Each empty stat writes its own message to the loot journal, and the red damage effect
        // gets the AnimateRed trigger.
        Assert.Contains(pd.hungryText, gc.lootJournal.text.text);
        Assert.Contains(pd.warmText, gc.lootJournal.text.text);
        Assert.Equal("AnimateRed", pd.redEffectAnimator.lastTrigger);
    }

    [Fact]
    public void DeathOpensTheLoseScreenAndANewLifeCostsScores()
    {
        GameController gc = Load();
        gc.scores = 450;
        gc.playerData.healthCurrent = 0;
        // One step after health reaches 0, the lose screen is open, time is frozen and the die
        // sound has played once.
        Host.Step();
        Assert.True(gc.ScreenLose.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // A new life costs 900. With 450 scores NewLife does nothing. With 1000 it takes 900,
        // leaving 100, restores health to 100, closes the lose screen and unpauses.
        Assert.Equal("900", gc.textToNewLife.text);
        Assert.Equal(1, GameObject.Find("sndDie").GetComponent<AudioSource>().playCount);

        gc.NewLife();
        Assert.True(gc.ScreenLose.activeSelf);
        gc.scores = 1000;
        gc.NewLife();
        Assert.Equal((100, 100f, false, 1f), (gc.scores, gc.playerData.healthCurrent, gc.ScreenLose.activeSelf, Time.timeScale));

        // Win opens the win screen, closes the lose screen and deactivates the player controller.
        gc.playerController.Win();
        Assert.Equal((true, false, false), (gc.ScreenWin.activeSelf, gc.ScreenLose.activeSelf, gc.playerController.isActive));
    }

    [Fact]
    public void ExperienceRaisesTheLevelPastEachThreshold()
    {
        GameController gc = Load();
        // Each threshold doubles. 15 XP reaches level 2 with the next target at 30. 100 more, 115
        // in all, passes 30 and 60 to reach level 4 with a target of 120, and this is logged.
        gc.PlayerXPAdd(14);
        Assert.Equal((1, 15), (gc.playerLVL, gc.playerXPtogetLVL));
        gc.PlayerXPAdd(1);
        Assert.Equal((2, 30, 15), (gc.playerLVL, gc.playerXPtogetLVL, gc.playerXPtogetLVLprev));
        gc.PlayerXPAdd(100);
        Assert.Equal((4, 120), (gc.playerLVL, gc.playerXPtogetLVL));
        Assert.True(Logged("Reach Xp = 4"));
        // LevelUp raises the level by one without any XP.
        gc.LevelUp();
        Assert.Equal(5, gc.playerLVL);
    }

    [Fact]
    public void CheatsAddMoneyWinALevelAndClearTheSave()
    {
        GameController gc = Load();
        CheatConsole console = Object.FindObjectOfType<CheatConsole>();
        // money with no amount and money with a word change nothing, so only money 250 counts. win
        // raises the level from 1 to 2.
        console.Execute("money");
        console.Execute("money ten");
        console.Execute("money 250");
        console.Execute("win");
        Assert.Equal((250, 2), (gc.scores, gc.playerLVL));
        // The P key adds 1000000 scores, and GiveMeSomeMoney adds the same amount again.
        Host.PressKey(KeyCode.P);
        Host.Step();
        Assert.Equal(1000250, gc.scores);
        gc.GiveMeSomeMoney();
        Assert.Equal(2000250, gc.scores);
        gc.AddItems();
        // AddItems gives four items in all across Iron, Fiber, Stone and Hardware.
        Assert.Equal(4, Count(ItemType.Iron) + Count(ItemType.Fiber) + Count(ItemType.Stone) + Count(ItemType.Hardware));
        gc.SaveAllItems();
        // clear deletes the save, so the scores key is gone, and it returns to the menu scene.
        console.Execute("clear");
        Host.Step();
        Assert.Equal("menu", Host.ActiveScene);
        Assert.False(PlayerPrefs.HasKey("scores"));
    }

    [Fact]
    public void TheSunTurnsADayAndSleepPassesTheNight()
    {
        GameController gc = Load();
        DayNightSurvival sun = DayNightSurvival.Instance;
        // A 36 s day moves stime 10 per second (360 / 36). So 1.05 s takes 350 to 360.5, which
        // wraps to about 0.5 and counts day 2 on the day counter.
        sun.stime = 350;
        sun.dayLength = 36;
        Host.RunFor(1.05f);
        Assert.Equal(2, gc.Day);
        Assert.InRange(sun.stime, 0f, 1f);
        Assert.InRange(sun.time, 0.5f, 0.51f);
        Assert.Equal("DAY 2", gc.dayCounter.text);
        Assert.InRange(gc.dayNightIndicator.rotation.eulerAngles.z, 179f, 180f);

        // At stime 200 of a 600 s day with energy 10, sleeping shows its text. About 3 s later the
        // day is 3, stime is about 30, energy is near 100 and the text is hidden again.
        sun.stime = 200;
        sun.dayLength = 600;
        gc.playerData.energyCurrent = 10;
        gc.BtnSleep();
        Assert.True(gc.textSleeping.activeSelf);
        Host.RunFor(3.1f);
        Assert.Equal(3, gc.Day);
        Assert.InRange(sun.stime, 30f, 31f);
        Assert.False(gc.textSleeping.activeSelf);
        Assert.InRange(gc.playerData.energyCurrent, 99f, 100f);
    }
}
