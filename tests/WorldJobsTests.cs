// The world jobs and the rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// These tests cover bots, spawn points, ropes, rocks, the map, rain and small scene components.
/// Bots come from the Bot helper, which uses the spawn point's first animal prefab.
/// </summary>
public class WorldJobsTests : GameTest
{
    /// <summary>
    /// The scene's SpawnPoint is looked up fresh on each use, because each Load makes a new scene.
    /// </summary>
    static BotSpawnPoint Spawn => GameObject.Find("SpawnPoint").GetComponent<BotSpawnPoint>();

    // A boar made as BotSpawnPoint.CreateBot makes one, z metres in front of the player.
    static BotController Bot(float z)
    {
        // The new boar is added to the spawn point's bots and to the static allBots list, and
        // parentpoint is set, so the counting and removal tests see it as a spawned bot.
        BotSpawnPoint spawn = Spawn;
        GameObject g = Object.Instantiate(spawn.botAnimals[0], GameController.Instance.playerTransform.position + new Vector3(0, 0, z), Quaternion.identity);
        g.transform.SetParent(spawn.transform);
        spawn.bots.Add(g);
        BotSpawnPoint.allBots.Add(g);
        BotController bot = g.GetComponent<BotController>();
        bot.parentpoint = spawn;
        return bot;
    }

    [Fact]
    public void SpawnPointKeepsItsDistancesAndCaps()
    {
        GameController gc = Load();
        BotSpawnPoint spawn = Spawn;
        // randomInstancePercent 100 and timer 0.1 make the point spawn within the few seconds each
        // step of this test runs.
        spawn.randomInstancePercent = 100;
        spawn.timer = 0.1f;
        spawn.botAnimals[0].GetComponent<BotController>().MoveSpeed = 0; // bots stay; WalkAway moves them off
        Vector3 point = spawn.transform.position, start = gc.playerTransform.position;
        // WalkAway moves every bot 20 m from the point and runs 50 s in half-second steps. The bot
        // within 8 m that would block the next spawn is never there, so the point keeps filling.
        void WalkAway()
        {
            for (int i = 0; i < 100; i++)
            {
                foreach (GameObject b in spawn.bots) b.transform.position = point + new Vector3(0, 0, 20);
                Host.RunFor(0.5f);
            }
        }
        // Nothing spawns with the player 30 m or 200 m from the point. At the player's start
        // position one boar appears, listed in both lists with this point as parent.
        foreach (float d in new[] { 30f, 200f })
        {
            gc.playerTransform.position = point + new Vector3(0, 0, d);
            Host.RunFor(4);
            Assert.Empty(spawn.bots);
        }
        gc.playerTransform.position = start;
        Host.RunFor(4);
        GameObject boar = Assert.Single(spawn.bots); // a bot within 8 m of the point blocks the next
        Assert.True(boar.GetComponent<BotController>().parentpoint == spawn && BotSpawnPoint.allBots.Contains(boar));
        WalkAway();
        // With its bots moved away, the point fills to maxBotsInSpawnPoint.
        Assert.Equal(spawn.maxBotsInSpawnPoint, spawn.bots.Count);
        GameObject far = spawn.bots[0];
        // A bot 300 m from the player is destroyed within one step and removed from both lists.
        far.transform.position = start + new Vector3(0, 0, 300);
        Host.Step();
        Assert.True(far == null && !spawn.bots.Contains(far) && !BotSpawnPoint.allBots.Contains(far));
        // With the per-point cap lifted, the scene-wide maxBotsInScene is what limits allBots.
        spawn.maxBotsInSpawnPoint = 100;
        WalkAway();
        Assert.Equal(BotSpawnPoint.maxBotsInScene, BotSpawnPoint.allBots.Count);
    }

    [Fact]
    public void AggressiveBotAttacksAndAWeakOneFlees()
    {
        GameController gc = Load();
        // The boar 1.5 m ahead attacks. The weak bot 3 m behind, hit once, turns to Flee and gets
        // more than 6 m away. Within 1.9 s the player must lose at least one boar Damage.
        BotController boar = Bot(1.5f);
        BotController weak = Bot(-3);
        weak.BehaviourType = BotAggressiveness.Weak;
        weak.GetHit(1);
        Host.RunFor(1.9f);
        Assert.True(gc.playerData.healthCurrent <= 100 - boar.Damage);
        Assert.Equal(BotAggressiveness.Flee, weak.BehaviourType);
        Assert.True(weak.CurrentDistance > 6);

        // Spawning is turned off so that only the shooter's attacks reach the log counted below.
        Spawn.randomInstancePercent = 0;
        Object.Destroy(boar.gameObject);
        BotController shooter = Bot(20);            // a shooter far beyond its attack distance mostly misses
        shooter.canShoot = true;
        shooter.MoveSpeed = 0;
        shooter.particleWhileAttack = new GameObject("Shot");
        // Seed 3 fixes the rolls. Over 30 s, "not raycasted" lines count as shots and "Attack 1"
        // lines as hits. At least 10 shots are expected, with fewer than half of them hitting.
        Random.InitState(3);
        int logged = Host.Log.Count;
        Host.RunFor(30);
        int shots = Host.Log.Skip(logged).Count(l => l == "not raycasted"), hits = Host.Log.Skip(logged).Count(l => l == "Attack 1");
        Assert.True(shots >= 10 && hits < shots / 2, shots + " shots, " + hits + " hits");
    }

    [Fact]
    public void BotSeesAtNightOnly()
    {
        Load();
        // The night vision object must be hidden at stime 90 and shown at stime 270. Two steps
        // give the bot time to read the new sun time.
        BotController boar = Bot(100);
        boar.NightVision = new GameObject("NightVision");
        DayNightSurvival.Instance.stime = 90;
        Host.Step(2);
        Assert.False(boar.NightVision.activeSelf);
        DayNightSurvival.Instance.stime = 270;
        Host.Step(2);
        Assert.True(boar.NightVision.activeSelf);
    }

    [Fact]
    public void HitLowersHealthAndAKillPays()
    {
        GameController gc = Load();
        // The boar starts at 10 health. A hit of 4 leaves 6, shown on the enemy HP bar too, and a
        // hit of 10 kills it.
        BotController boar = Bot(100);
        int scores = gc.scores, xp = gc.playerXP;
        boar.GetHit(4);
        Assert.Equal(6, boar.HealthCurrent);
        Assert.Equal(6, StatBarEnemyHP.Instance.current);
        boar.GetHit(10);
        Host.Step();
        // A kill adds the bot's Scores to both scores and XP and gives one Meat and one
        // AnimalSkin. The body is destroyed within 8 s.
        Assert.Equal((scores + boar.Scores, xp + boar.Scores), (gc.scores, gc.playerXP));
        Assert.Equal((1, 1), (Count(ItemType.Meat), Count(ItemType.AnimalSkin)));
        Host.RunFor(8);
        Assert.True(boar == null);
    }

    [Fact]
    public void ArrowHitsAnAnimal()
    {
        GameController gc = Load();
        BotController boar = Bot(10);
        // With 100 health, the arrow's hit is measured as a loss of 10 to 19.
        boar.HealthMax = 100;
        boar.HealthCurrent = 100;
        // The arrow is set up as before a shot: under a bow 1 m beside the player, with its
        // collider and force off and a kinematic body.
        GameObject bow = new GameObject("Bow");
        bow.transform.position = gc.playerTransform.position + new Vector3(1, 0, 0);
        GameObject a = new GameObject("Arrow");
        a.transform.SetParent(bow.transform, false);
        a.AddComponent<BoxCollider>().enabled = false;
        a.AddComponent<Rigidbody>().isKinematic = true;
        a.AddComponent<ConstantForce>().enabled = false;
        Arrow arrow = a.AddComponent<Arrow>();
        // Shoot turns on the collider and force, makes the body dynamic and aims within 5 degrees
        // of the boar 10 m ahead.
        arrow.Shoot();
        Host.Step();
        Assert.True(arrow.coll.enabled && arrow.force.enabled && !arrow.rbody.isKinematic);
        Assert.True(Vector3.Angle(a.transform.forward, boar.transform.position - a.transform.position) < 5);
        // On a hit the arrow sticks: it is parented to the boar, its collider is off, its body is
        // kinematic and hasHit is set. It is destroyed after destroyTimer while the boar lives on.
        Host.Collide(a, new Collision(boar.GetComponent<Collider>()));
        Assert.InRange(boar.HealthCurrent, 81, 90);
        Assert.Same(boar.transform, a.transform.parent);
        Assert.True(arrow.hasHit && !arrow.coll.enabled && arrow.rbody.isKinematic);
        Host.RunFor(arrow.destroyTimer + 0.1f);
        Assert.True(a == null && boar != null);
    }

    [Fact]
    public void RopeCarriesThePlayerDownAndUp()
    {
        GameController gc = Load();
        TravelRope rope = GameObject.Find("Rope1").GetComponent<TravelRope>();
        // This is the base resistance at the starting travel level. Travel level 2 multiplies it
        // by 1.2.
        float resistance = gc.playerData.WarmResistance;
        gc.playerTransform.position = rope.upperPosition.transform.position;
        Host.EnterTrigger(gc.playerTransform.gameObject, rope.GetComponent<Collider>());
        Assert.True(gc.btnRopeDown.activeSelf && !gc.btnRopeUp.activeSelf);
        // After 1 s the trip is under way, with y between -45 and 1. A later BtnRopeTravel(false)
        // call does not stop it, and by 6 s the player is exactly at lowerPosition.
        gc.BtnRopeTravel(true);
        Host.RunFor(1);
        Assert.InRange(gc.playerTransform.position.y, -45f, 1f);
        gc.BtnRopeTravel(false); // not while a trip is under way
        Host.RunFor(5);
        Assert.Equal(rope.lowerPosition.transform.position, gc.playerTransform.position);
        // Travel level 2 is saved under TravelLevel and survives a reload, together with the 1.2
        // resistance.
        Assert.Equal((2, 2), (gc.playerData.travelLevel, PlayerPrefs.GetInt("TravelLevel")));
        Assert.Equal(resistance * 1.2f, gc.playerData.WarmResistance, 4);
        gc.SaveAllItems();
        gc = Load();
        PlayerData pd = gc.playerData;
        rope = GameObject.Find("Rope1").GetComponent<TravelRope>();
        Assert.Equal((2, resistance * 1.2f), (pd.travelLevel, pd.WarmResistance));
        Host.EnterTrigger(gc.playerTransform.gameObject, rope.GetComponent<Collider>());
        Assert.True(gc.btnRopeUp.activeSelf && !gc.btnRopeDown.activeSelf);
        // Climbing up returns to level 1, saved, with the base resistance.
        gc.BtnRopeTravel(false);
        Host.RunFor(6);
        Assert.Equal(rope.upperPosition.transform.position, gc.playerTransform.position);
        Assert.Equal((1, 1), (pd.travelLevel, PlayerPrefs.GetInt("TravelLevel")));
        Assert.Equal(resistance, pd.WarmResistance, 4);
        // With upperLevel set to 4, starting a descent at once turns useWarm off and hides the
        // warmth bar.
        rope.upperLevel = 4;
        Host.EnterTrigger(gc.playerTransform.gameObject, rope.GetComponent<Collider>());
        Assert.True(gc.btnRopeDown.activeSelf && !gc.btnRopeUp.activeSelf);
        gc.BtnRopeTravel(true);
        Assert.False(pd.useWarm || pd.barWarm.gameObject.activeSelf);
    }

    [Fact]
    public void RockKeepsItsRopeAndTheMapTintsItsIcon()
    {
        GameController gc = Load();
        GameObject map = GameObject.Find("Canvas").transform.Find("Map").gameObject;
        Image icon = map.transform.Find("TravelRock1").GetComponent<Image>();
        map.SetActive(true);
        // The TravelRock1 map icon stays grey and 60 percent opaque until the rock's rope is
        // placed.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f, 0.6f), icon.color);
        TravelRock rock = Object.FindObjectOfType<TravelRock>();
        Assert.False(rock.transform.Find("Rope").gameObject.activeSelf);
        Host.EnterTrigger(gc.playerTransform.gameObject, rock.GetComponent<Collider>());
        Assert.True(gc.btnRope.activeSelf);
        // BtnRope places the rope and hides its button. The icon turns white once the map is shown
        // again.
        gc.BtnRope();
        map.SetActive(false);
        map.SetActive(true);
        Assert.Equal((false, Color.white), (gc.btnRope.activeSelf, icon.color));
        // After a reload the rope is already in place, and entering the rock no longer shows the
        // button.
        gc = Load();
        rock = Object.FindObjectOfType<TravelRock>();
        Host.EnterTrigger(gc.playerTransform.gameObject, rock.GetComponent<Collider>());
        Assert.True(rock.transform.Find("Rope").gameObject.activeSelf && !gc.btnRope.activeSelf);
    }

    [Fact]
    public void BotsShowTheirHealthSwimAndGoWhenFarOrDrowned()
    {
        Load();
        // The bot 100 m away with FarDistance 50 and the one with WaterHeight 10 must both be gone
        // within 4 s, while the plain boar stays.
        BotController far = Bot(100);
        far.FarDistance = 50;
        BotController drowned = Bot(120);
        drowned.WaterHeight = 10;
        BotController boar = Bot(140);
        // A health bar is built by hand on the boar. After a hit of 4 out of 10, the fill is
        // scaled to 0.6 and the back to 0.4.
        GameObject bar = new GameObject("Bar");
        bar.transform.SetParent(boar.transform);
        bar.AddComponent<MeshRenderer>();
        BotHealthBar healthBar = bar.AddComponent<BotHealthBar>();
        healthBar.barIndicatorTransform = new GameObject("Fill").transform;
        healthBar.barBackTransform = new GameObject("Back").transform;
        // The fish starts at the origin, is near x = 4 after 4 s, and is still within 9 m of the
        // origin 12 s later.
        BotSimpleFish fish = new GameObject("Fish").AddComponent<BotSimpleFish>();
        boar.GetHit(4);
        Host.RunFor(4);
        Assert.True(far == null && drowned == null && boar != null);
        Assert.Equal(0.6f, healthBar.barIndicatorTransform.localScale.x, 3);
        Assert.Equal(0.4f, healthBar.barBackTransform.localScale.x, 3);
        Assert.InRange(fish.transform.position.x, 3.9f, 4.1f);
        Host.RunFor(12);
        Assert.InRange(Vector3.Distance(fish.transform.position, Vector3.zero), 0f, 9f);
    }

    [Fact]
    public void PickedMapPartStaysPicked()
    {
        GameController gc = Load();
        PartOfMap part = GameObject.Find("PartOfMap1").GetComponent<PartOfMap>();
        // The map part's trigger is entered with the player's collider. After one step the part is
        // destroyed, the map is shown, its piece is hidden and the coin sound has played once.
        Host.EnterTrigger(part.gameObject, gc.playerTransform.GetComponent<Collider>());
        Host.Step();
        Assert.True(part == null && part.mapa.activeSelf && !part.partmapa.activeSelf && part.coin.playCount == 1);
        MapaPosition marker = part.mapa.GetComponentInChildren<MapaPosition>();
        // The marker's local position maps world x and z linearly, as x * kx + cx and z * ky + cy.
        Assert.Equal(new Vector3(gc.playerTransform.position.x * marker.kx + marker.cx, gc.playerTransform.position.z * marker.ky + marker.cy, 0), marker.transform.localPosition);
        // After a reload, MapPart1 on the map must stay hidden.
        Load();
        Assert.False(GameObject.Find("Canvas").transform.Find("Map/MapPart1").gameObject.activeSelf);
    }

    [Fact]
    public void RainStopsUnderWaterAndOnItsTimers()
    {
        GameController gc = Load();
        Rain rain = GameObject.Find("Rain").GetComponent<Rain>();
        // At y = -10 both rain effects are stopped, and back at y = 2 they run again.
        gc.playerTransform.position = new Vector3(0, -10, 0);
        Host.Step(2);
        Assert.False(rain.prain.gameObject.activeSelf || rain.prain2.isPlaying || rain.prain2.enableEmission);
        gc.playerTransform.position = new Vector3(0, 2, 0);
        Host.Step(2);
        Assert.True(rain.prain.gameObject.activeSelf && rain.prain2.isPlaying);
        // Rain's timer at 0 turns the rain off, stopping emission and setting volume to 0.
        // RandomRain's timer at 0 turns it on, and at 0 again turns it off.
        rain.timer = 0;
        Host.Step(2);
        Assert.False(rain.on || rain.prain.enableEmission || rain.aus.volume > 0);
        rain.GetComponent<RandomRain>().timer = 0;
        Host.Step();
        Assert.True(rain.on);
        rain.GetComponent<RandomRain>().timer = 0;
        Host.Step(2);
        Assert.False(rain.on || rain.prain.enableEmission || rain.prain2.enableEmission);
    }

    [Fact]
    public void AmbientTriggersDoWhatTheySay()
    {
        GameController gc = Load();
        Spawn.gameObject.SetActive(false);
        Collider player = gc.playerTransform.GetComponent<Collider>();
        MeteorTrigger meteorTrigger = new GameObject("MeteorTrigger").AddComponent<MeteorTrigger>();
        GameObject meteor = meteorTrigger.meteor = new GameObject("Meteor");
        meteor.SetActive(false);
        // Entry is tried up to 200 times because the meteor comes by chance. Once it has come,
        // Meteor is saved as 1, and 50 more entries do not show it again.
        for (int i = 0; i < 200 && !meteor.activeSelf; i++) Host.EnterTrigger(meteorTrigger.gameObject, player);
        Assert.True(meteor.activeSelf && PlayerPrefs.GetInt("Meteor") == 1);
        meteor.SetActive(false);
        for (int i = 0; i < 50; i++) Host.EnterTrigger(meteorTrigger.gameObject, player);
        Assert.False(meteor.activeSelf);

        // The door opens when the player enters and closes when an object tagged door enters.
        DoorActivator activator = new GameObject("DoorActivator").AddComponent<DoorActivator>();
        activator.Door = new GameObject("Door");
        Host.EnterTrigger(activator.gameObject, player);
        Assert.True(activator.Door.activeSelf);
        GameObject wing = new GameObject("Wing") { tag = "door" };
        Host.EnterTrigger(activator.gameObject, wing.AddComponent<BoxCollider>());
        Assert.False(activator.Door.activeSelf);

        GameObject source = new GameObject("ChaoticSound");
        AudioSource audio = source.AddComponent<AudioSource>();
        ChaoticSoundSource chaotic = source.AddComponent<ChaoticSoundSource>();
        chaotic.audioClip = new AudioClip();
        Host.Step();
        // After the player enters, the chaotic sound must not play within 9.9 s, and must have
        // played its clip exactly once by about 101 s.
        Host.EnterTrigger(source, player);
        Host.RunFor(9.9f);
        Assert.Equal(0, audio.playCount);
        Host.RunFor(91);
        Assert.True(audio.playCount == 1 && audio.lastPlayedClip == chaotic.audioClip);

        // The trees stand 7.07 m and 11.18 m from the origin, both under 100, but their squared
        // distances are 50 and 125, on either side of it. Only the near one stays active.
        Optimizer optimizer = new GameObject("Optimizer").AddComponent<Optimizer>();
        optimizer.tag = "Tree";
        optimizer.dist = 100;
        optimizer.steps = 2;
        GameObject near = new GameObject("Near") { tag = "Tree" }, far = new GameObject("Far") { tag = "Tree" };
        near.transform.position = new Vector3(5, 0, 5);
        far.transform.position = new Vector3(10, 0, 5);
        Host.Step(2);
        Assert.True(near.activeSelf && !far.activeSelf);
    }

    [Fact]
    public void SmallPartsDoTheirJobs()
    {
        GameController gc = Load();
        AttackButtonSprite button = GameObject.Find("AttackButton").GetComponent<AttackButtonSprite>();
        // SetHarpoon puts the Harpoon sprite on the attack button image.
        button.SetHarpoon();
        Assert.Same(button.Harpoon, button.img.sprite);

        gc.weaponController.SwitchMeleeTrigger(true);
        AnimationEventsHelper helper = gc.playerTransform.gameObject.AddComponent<AnimationEventsHelper>();
        helper.weaponController = gc.weaponController;
        // The animation event helper turns off the melee trigger that was just switched on.
        helper.MeleeTriggerOff();
        Assert.False(gc.weaponController.meleeTrigger.enabled);

        GameObject introCamera = new GameObject("IntroCamera");
        introCamera.AddComponent<BlurOptimized>();
        introCamera.AddComponent<Animator>();
        PlayIntro intro = introCamera.AddComponent<PlayIntro>();
        Host.Step();
        // FinishCamera removes PlayIntro, the Animator and the blur from the intro camera.
        intro.FinishCamera();
        Host.Step();
        Assert.True(intro == null && introCamera.GetComponent<Animator>() == null && introCamera.GetComponent<BlurOptimized>() == null);

        gc.LootTheItem(ItemType.Iron);
        GameObject label = new GameObject("Name");
        Text text = label.AddComponent<Text>();
        // The name label bound to the Iron entry reads Scrap.
        label.AddComponent<InventoryItemNameRes>().inv = InventoryBackpack.Instance.itemsDictionary[ItemType.Iron];
        Host.Step();
        Assert.Equal("Scrap", text.text);

        RandomMaterial random = new GameObject("Skin").AddComponent<RandomMaterial>();
        random.target = random.gameObject;
        SkinnedMeshRenderer skin = random.gameObject.AddComponent<SkinnedMeshRenderer>();
        // The material picked for the skinned mesh must be one of the two in mats.
        random.mats = new[] { new Material(), new Material() };
        Host.Step();
        Assert.Contains(skin.material, random.mats);

        InvTest invTest = new GameObject("InvTest").AddComponent<InvTest>();
        // InvTest with go set clears go after a step, and by then has found the backpack and
        // equipped panels.
        invTest.go = true;
        Host.Step();
        Assert.True(!invTest.go && invTest.ipBack == InventoryBackpack.Instance && invTest.ipEq == InventoryEquipped.Instance);
    }
}
