/*
 * Runs the core of a survival game as a single scene-wide controller: it saves and restores
 * progress through PlayerPrefs, adds and removes inventory items, handles looting, crafting,
 * cooking, clothing, XP levels, pausing and many UI toggles. Awake caches scene objects. Start
 * first loads saved state and then grants the starting fists. FixedUpdate and Update then keep
 * player stats, the day indicator, bullet counts and any pending scene reload current. Most item
 * gains pass through LootTheItem(ItemType), which sets the shared canloot flag that Cook,
 * CraftItem and the loot-button handler read right after adding. When bulletsAsMoney is on, scores
 * is the one source of truth for the current weapon's ammunition and is pushed into its magazines
 * whenever they disagree.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Analytics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Awake reads PlayerData with GetComponent, so Unity is made to keep that component on the same
/// GameObject.
/// </summary>
[RequireComponent(typeof (PlayerData))]
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Signature for the static OnClicked event: no arguments, no return value.
    /// </summary>
    public delegate void ClickAction();

    public GameObject ropeInfo;
    /// <summary>
    /// Starts at 1, and LoadAllItems restores it from the "Day" key. DayNightIndicatorControl shows
    /// it as "DAY n".
    /// </summary>
    public int Day = 1;
    /// <summary>
    /// Worn clothing, one item type per slot. Wear refuses a slot that is already taken, and
    /// LoadAllItems fills this with Add, so a duplicate slot would throw. SaveAllItems stores each
    /// entry under the slot's enum name.
    /// </summary>
    public Dictionary<Slot, ItemType> Slots = new Dictionary<Slot, ItemType>();

    /// <summary>
    /// Backing field for Instance, filled lazily on first access.
    /// </summary>
    private static GameController _instance;

    [Header("Звуки")] public AudioSource soundEat;

    public AudioSource soundFry;
    public AudioSource soundWoodCut;

    public AudioSource soundStoneCut;

    [Header("Список ботов")]
    //Боты, которые в радиусе
    public List<Collider> botsInRange;

    [Header("Список объектов")]
    //Объекты, которые в радиусе агро
    public List<Collider> lootsInRange;

    /// <summary>
    /// Set while a rock is in range. BtnRope reads its TravelRock component and needs this to be
    /// non-null.
    /// </summary>
    public Collider travelRockInRange;
    /// <summary>
    /// BtnRopeTravel reads a TravelRope from this collider and needs it to be non-null when
    /// pressed.
    /// </summary>
    public Collider travelRopeInRange;

    /// <summary>
    /// isClimb works as a lock: BtnRopeTravel starts a trip only while it is false and sets it true
    /// before travelling.
    /// </summary>
    [Header("Параметры игрока")]
    //Лазит ли
    public bool isClimb;

    //Колличество очков, тугриков игрока
    public int scores;

    //Колличество очков, XP игрока
    public int playerXP;

    /// <summary>
    /// Current level. It defaults to 1 when no save exists, and PlayerXPAdd raises it each time the
    /// accumulated XP passes playerXPtogetLVL.
    /// </summary>
    public int playerLVL;
    /// <summary>
    /// Total XP needed to leave the current level L: (int)(L·√L)·15. L=1 gives 15, L=2 gives
    /// (int)2.83=2 → 30, and L=4 gives 8 → 120. XP is cumulative and never reset on level-up.
    /// </summary>
    public int playerXPtogetLVL;
    /// <summary>
    /// Same formula for level L-1, so the bar for the current level runs from this value up to
    /// playerXPtogetLVL. For L=1 it is 0.
    /// </summary>
    public int playerXPtogetLVLprev;
    /// <summary>
    /// Price that NewLife subtracts from scores. Revival does nothing while scores is below it.
    /// </summary>
    public int scoresToNewLife;

    public PlayerController playerController;
    public WeaponController weaponController;

    public PlayerData playerData;
    /// <summary>
    /// When true, scores is also the bullet count: UpdateBulletsAsMoney writes it into the Bullet
    /// item count and the current weapon's magazines.
    /// </summary>
    public bool bulletsAsMoney;

    /// <summary>
    /// Filled in Awake from the object named FPSController.
    /// </summary>
    [HideInInspector] public Transform playerTransform;

    public float fbGridSize = 10f;

    private Dictionary<Slot, bool> _Slots;

    [Header("Параметры ботов")]
    //Сколько ботов на карте может быть
    public int botMax;

    //Сколько ботов есть на карте
    public int botNum;

    /// <summary>
    /// Cycles through 0, 1, 2, 3 and back to 0 via AddBotCounter.
    /// </summary>
    public int botCounter;

    [Header("GUI")]
    //Панел с надписью "win"
    public GameObject ScreenWin;

    //Панель с надписью "lose"
    public GameObject ScreenLose;

    //Панель с игровым окном
    public GameObject ScreenGameGUI;
    /// <summary>
    /// Tutorial panel that OpenTutor shows only on the first run.
    /// </summary>
    public GameObject tutor;
    /// <summary>
    /// Intro panel toggled by SwitchIntro.
    /// </summary>
    public GameObject intro;

    //Панель джойстика
    public GameObject joy;
    public Image joystickImage;

    public GameObject btnCreator;
    public GameObject btnCreatorCancel;
    public GameObject Slider;

    public GameObject btnLoot;
    public GameObject btnRope;
    public GameObject btnRopeUp;
    public GameObject btnRopeDown;

    /// <summary>
    /// Mirrors whether the "tutor" PlayerPrefs key exists, as read by OpenTutor.
    /// </summary>
    private bool tutorOpened;

    public GameObject CookButton;

    /// <summary>
    /// Cook does nothing unless this is true as well as Meat being present.
    /// </summary>
    public bool canCook;

    public Text textToNewLife;

    /// <summary>
    /// Map pieces. Element i is hidden at load when the key "Mapa" + (i+1) exists, so index 0 pairs
    /// with "Mapa1".
    /// </summary>
    public GameObject[] PMapa;

    /// <summary>
    /// {0} is replaced with the item's itemName each time LootTheItem adds one unit.
    /// </summary>
    public string lootPhraseFormat = "You picked up a {0}";
    public GameObject inventorypanel;
    public GameObject boxpanel;
    public GameObject plaingpanel;
    public SimpleFader simpleFader;
    public GameObject buttonExitFromVehicle;

    [Header("Крафт объектов")]
    public Creator creator;

    public BuildSaver buildsaver;
    public HealthBarResources healthBarForResources;
    /// <summary>
    /// Cached in Awake from the object named Creator.
    /// </summary>
    private Transform creatorTr;

    public RecipesWindow recipesWindow;

    [Header("Сообщения")]
    public LootJournal lootJournal;

    public StatBar savebar;
    public Text save;
    /// <summary>
    /// Result of the latest LootTheItem(ItemType): true if the unit was added, false if the
    /// backpack had no room for a new type. Callers check it immediately after adding to decide
    /// whether to consume inputs or drop a loot source.
    /// </summary>
    public bool canloot;

    [Header("Сон День Ночь")]
    public DayNightSurvival daynight;

    /// <summary>
    /// Text shown during sleep; bbed does the sleeping itself.
    /// </summary>
    public GameObject textSleeping;

    public Image faderBlack1;

    public Image faderBlack2;
    public GameObject btnSleep;
    public Sleeping bbed;

    /// <summary>
    /// Rotated every physics step from daynight.stime in DayNightIndicatorControl.
    /// </summary>
    public RectTransform dayNightIndicator;
    public Text dayCounter;

    [Header("Одежда")]
    public ArmoryItemSprite Head;

    public ArmoryItemSprite Body;
    public ArmoryItemSprite Lags;
    public ArmoryItemSprite Hands;
    public ArmoryItemSprite Steps;
    public ArmoryItemSprite Bag;

    public GameObject panelTotem;

    public static event ClickAction OnClicked;

    /// <summary>
    /// Lazy singleton: the first access searches the scene. If no controller exists, it creates a
    /// GameObject named "GameController" with one attached. Later accesses return the cached one.
    /// </summary>
    public static GameController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType (typeof (GameController)) as GameController;
                if (_instance == null)
                {
                    GameObject container = new GameObject ("GameController");
                    _instance = container.AddComponent (typeof (GameController)) as GameController;
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Wraps after passing 3, so four calls from 0 give 1, 2, 3, 0.
    /// </summary>
    public void AddBotCounter()
    {
        botCounter++;
        if (botCounter > 3)
        {
            botCounter = 0;
        }
    }

    /// <summary>
    /// Sleep itself is delegated to the bed component.
    /// </summary>
    public void BtnSleep()
    {
        bbed.Sleeeep();
    }

    /// <summary>
    /// Builds the rope on the rock in range, then hides the button so it can't be pressed twice for
    /// the same rock.
    /// </summary>
    public void BtnRope()
    {
        travelRockInRange.GetComponent<TravelRock> ().SetupRope ();
        btnRope.SetActive (false);
    }

    //Кнопки вверх (false) и вниз (true) по верёвке
    public void BtnRopeTravel(bool toDown)
    {
        // A press during a climb is ignored; only the first press starts travel.
        if (!isClimb)
        {
            isClimb = true;
            travelRopeInRange.GetComponent<TravelRope> ().Travel (toDown);
        }
    }

    /// <summary>
    /// The while loop lets one award cross several levels. From L=1, XP 0, adding 40 gives 40 ≥ 15
    /// → L=2 with threshold 30. Then 40 ≥ 30 → L=3 with threshold (int)5.196·15 = 75. Then 40 &lt;
    /// 75, so the loop stops at level 3.
    /// </summary>
    public void PlayerXPAdd(int x)
    {
        playerXP += x;
        while (playerXP >= playerXPtogetLVL)
        {
            playerLVL++;
            AnalyticsManager.Instance.pSetEventKeyVal ("Reach Xp", playerLVL.ToString ());
            // The int cast truncates L·√L before the multiply by 15, so thresholds are always
            // multiples of 15.
            playerXPtogetLVL = (int) (playerLVL * Mathf.Sqrt (playerLVL)) * 15;
            playerXPtogetLVLprev = (int) ((playerLVL - 1) * Mathf.Sqrt (playerLVL - 1)) * 15;
            // Ends the timed events named for levels 1 to 19, then opens the one for the new
            // level, so only the current level's event is left running.
            for (int i = 1; i < 20; i++)
            {
                Flurry.Instance.EndLogEvent ("Timed-Event Level " + i);
            }
            Flurry.Instance.BeginLogEvent ("Timed-Event Level " + playerLVL);
        }
    }

    /// <summary>
    /// Adds one unit each of four materials. Each unit passes the normal capacity check, so a full
    /// backpack can refuse new types.
    /// </summary>
    public void AddItems()
    {
        LootTheItem(ItemType.Iron);
        LootTheItem (ItemType.Fiber);
        LootTheItem (ItemType.Stone);
        LootTheItem(ItemType.Hardware);
    }

    /// <summary>
    /// Raises only the level. playerXPtogetLVL keeps its old value until PlayerXPAdd or
    /// LoadAllItems computes it again.
    /// </summary>
    public void LevelUp()
    {
        playerLVL++;
    }

    /// <summary>
    /// The order of restores matters. Slots are filled before LoadWear applies their bonuses.
    /// InventorySize is recounted before items are re-added, so the capacity check sees existing
    /// entries. Items are re-added before scores is read, because re-added bullets raise scores and
    /// are then overwritten. The bullet sync runs last.
    /// </summary>
    public void LoadAllItems()
    {
        playerXP = PlayerPrefs.GetInt ("playerXP", 0);
        // With no save, the game starts at day 1.
        Day = !PlayerPrefs.HasKey ("Day") ? 1 : PlayerPrefs.GetInt ("Day");
        playerLVL = PlayerPrefs.GetInt ("playerLVL", 1);
        for (int i = 1; i < 20; i++)
        {
            Flurry.Instance.EndLogEvent ("Timed-Event Level " + i);
        }
        Flurry.Instance.BeginLogEvent ("Timed-Event Level " + playerLVL);
        // Same threshold formulas as in PlayerXPAdd, so a loaded level has the bar it would have
        // had if reached in play.
        playerXPtogetLVL = (int) (playerLVL * Mathf.Sqrt (playerLVL)) * 15;
        playerXPtogetLVLprev = (int) ((playerLVL - 1) * Mathf.Sqrt (playerLVL - 1)) * 15;

        // With no saved time, the day-night component's own offsetDayInGrad is used. Both lines
        // need a scene object named DayNightSurvival.
        float dayTime = !PlayerPrefs.HasKey ("daytime")
            ? GameObject.Find ("DayNightSurvival").GetComponent<DayNightSurvival> ().offsetDayInGrad
            : PlayerPrefs.GetFloat ("daytime");
        GameObject.Find ("DayNightSurvival").GetComponent<DayNightSurvival> ().stime = dayTime;

        // Each slot is looked up by its enum name. The stored string is turned back into an
        // ItemType by ItemsSetup.GetType.
        foreach (Slot s in Enum.GetValues (typeof (Slot)))
        {
            if (PlayerPrefs.HasKey (s.ToString ()))
            {
                Slots.Add (s, ItemsSetup.Instance.GetType (PlayerPrefs.GetString (s.ToString ())));
            }
        }

        foreach (ItemType t in Slots.Values)
        {
            LoadWear (t);
        }

        // Capacity counts distinct entries in the backpack dictionary, not units, so a stack of 40
        // stone counts as 1.
        playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;

        // LoadItem calls LootTheItem once per saved unit, so a saved count of 50 means 50 separate
        // adds, each updating the panels and journal.
        foreach (ItemType t in Enum.GetValues (typeof (ItemType)))
        {
            LoadItem (t);
        }

        //Очки после предметов: сохранённые патроны уже в них посчитаны
        scores = PlayerPrefs.GetInt ("scores", 0);

        UpdateBulletsAsMoney ();

        // Durability is keyed by weapon index. A weapon with no saved value starts at its
        // DurabilityMax.
        for (int i = 0; i < weaponController.weapons.Length; i++)
        {
            weaponController.weapons[i].Durability = PlayerPrefs.GetFloat ("WeaponDurability" + i,
                weaponController.weapons[i].DurabilityMax);
        }

        // Each stat falls back to 100. lastHealth is set equal to the loaded health so both start
        // the same.
        playerData.healthCurrent = PlayerPrefs.GetInt ("Health", 100);
        playerData.lastHealth = playerData.healthCurrent;
        playerData.energyCurrent = PlayerPrefs.GetInt ("Energy", 100);
        playerData.fulnessCurrent = PlayerPrefs.GetInt ("Fullnes", 100);
        playerData.warmcurrent = PlayerPrefs.GetInt ("Warm", 100);

        playerData.travelLevel = PlayerPrefs.GetInt ("TravelLevel", 1);

        // WarmResistance is multiplied by 1.2 once per travel level above 1, starting from
        // whatever value it already has. Level 3 gives ×1.44.
        for (int i = 0; i < playerData.travelLevel - 1; i++)
        {
            playerData.WarmResistance *= 1.2f;
        }

        // The saved pose is applied only if all six keys exist. Values were stored as truncated
        // ints, and y gets +1 here and +0.1 below. A saved height of 12.8 becomes 12 and is
        // restored as 13.1.
        if (PlayerPrefs.HasKey ("PPX"))
        {
            if (PlayerPrefs.HasKey ("PPY"))
            {
                if (PlayerPrefs.HasKey ("PPZ"))
                {
                    if (PlayerPrefs.HasKey ("PRX"))
                    {
                        if (PlayerPrefs.HasKey ("PRY"))
                        {
                            if (PlayerPrefs.HasKey ("PRZ"))
                            {
                                Vector3 position = new Vector3 (PlayerPrefs.GetInt ("PPX"), PlayerPrefs.GetInt ("PPY") + 1, PlayerPrefs.GetInt ("PPZ"));
                                Vector3 rotation = new Vector3 (PlayerPrefs.GetInt ("PRX"), PlayerPrefs.GetInt ("PRY"), PlayerPrefs.GetInt ("PRZ"));
                                GameObject.Find ("FPSController").transform.position = position + new Vector3 (0, 0.1f, 0);
                                GameObject.Find ("FPSController").transform.rotation = Quaternion.Euler (rotation);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Splits scores into full clips and a remainder. With a clip size of 30: scores 75 gives 15 in
    /// the magazine and 2 spare clips; scores 60 gives remainder 0, so one clip is moved in,
    /// leaving 30 loaded and 1 spare; scores 0 gives 0 and 0.
    /// </summary>
    public void UpdateBulletsAsMoney(Weapon weapon)
    {
        if (bulletsAsMoney)
        {
            int bullets = scores % weapon.bulletsMagSize;
            int clips = scores / weapon.bulletsMagSize;

            // The Bullet item count is set to the full scores total, not to a delta.
            InventoryBackpack.Instance.UpdateItemCount(ItemType.Bullet, scores);

            if ((bullets == 0) && (clips > 0))
            {
                bullets = weapon.bulletsMagSize;
                clips--;
            }

            weapon.bulletsMag = clips;
            weapon.bulletsInMag = bullets;
        }
    }

    /// <summary>
    /// Applies the split to whichever weapon currentWeaponId selects. The other weapons are left as
    /// they are.
    /// </summary>
    public void UpdateBulletsAsMoney()
    {
        if (bulletsAsMoney)
        {
            var weapon = weaponController.weapons[weaponController.currentWeaponId];
            UpdateBulletsAsMoney (weapon);
        }
    }

    /// <summary>
    /// Position and rotation are stored as truncated ints, so the player reloads up to one unit
    /// off, and angles lose their fractions.
    /// </summary>
    public void SaveAllItems()
    {
        Vector3 position = GameObject.Find ("FPSController").transform.position;
        Vector3 rotation = GameObject.Find("FPSController").transform.rotation.eulerAngles;

        PlayerPrefs.SetInt ("PPX", (int) position.x);
        PlayerPrefs.SetInt ("PPY", (int) position.y);
        PlayerPrefs.SetInt ("PPZ", (int) position.z);

        PlayerPrefs.SetInt ("PRX", (int) rotation.x);
        PlayerPrefs.SetInt ("PRY", (int) rotation.y);
        PlayerPrefs.SetInt ("PRZ", (int) rotation.z);

		// Needs a SwimmingController in the scene. The flag is stored as 1 or 0.
		var inWater = FindObjectOfType<SwimmingController>().inWater;
		 if(inWater) {

			 PlayerPrefs.SetInt ("inWater", 1);
		 	 }
		else {
          	PlayerPrefs.SetInt ("inWater", 0);
		      }

        PlayerPrefs.SetInt ("Day", Day);
        PlayerPrefs.SetInt ("scores", scores);
        PlayerPrefs.SetInt ("playerXP", playerXP);
        PlayerPrefs.SetInt ("playerLVL", playerLVL);
        PlayerPrefs.SetFloat ("daytime", GameObject.Find ("DayNightSurvival").GetComponent<DayNightSurvival> ().stime);
        PlayerPrefs.SetInt ("TravelLevel", playerData.travelLevel);

        PlayerPrefs.SetInt ("Health", (int) playerData.healthCurrent);
        PlayerPrefs.SetInt ("Energy", (int) playerData.energyCurrent);
        PlayerPrefs.SetInt ("Fullnes", (int) playerData.fulnessCurrent);
        PlayerPrefs.SetInt ("Warm", (int) playerData.warmcurrent);

        for (int i = 0; i < weaponController.weapons.Length; i++)
        {
            PlayerPrefs.SetFloat ("WeaponDurability" + i, weaponController.weapons[i].Durability);
        }

        // Every ItemType gets a key, with 0 written for absent or empty types, so stale counts
        // from an earlier save are overwritten.
        foreach (ItemType t in Enum.GetValues (typeof (ItemType)))
        {
            SaveItem (t);
        }

        // All slot keys are removed before the current Slots are written, so a slot emptied since
        // the last save does not come back on load.
        foreach (Slot s in Enum.GetValues (typeof (Slot)))
        {
            PlayerPrefs.DeleteKey (s.ToString ());
        }

        foreach (Slot s in Slots.Keys)
        {
            PlayerPrefs.SetString (s.ToString (), Slots[s].ToString ());
        }
    }

    public IEnumerator offsave()
    {
        yield return new WaitForSeconds (4.0f);
    }

    /// <summary>
    /// The key is "item" plus the enum's int value. Renumbering ItemType would shift saved counts
    /// onto other items.
    /// </summary>
    private void SaveItem(ItemType it)
    {
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey (it)
            && InventoryBackpack.Instance.itemsDictionary[it].count > 0)
        {
            PlayerPrefs.SetInt ("item" + ((int) it), InventoryBackpack.Instance.itemsDictionary[it].count);
        }
        else
        {
            PlayerPrefs.SetInt ("item" + ((int) it), 0);
        }
    }

    /// <summary>
    /// A missing key means zero, so nothing is added.
    /// </summary>
    private void LoadItem(ItemType it)
    {
        int count = !PlayerPrefs.HasKey ("item" + ((int) it)) ? 0 : PlayerPrefs.GetInt ("item" + ((int) it));

        for (int i = 0; i < count; i++)
        {
            LootTheItem(it);
        }
    }

    /// <summary>
    /// Does nothing unless scores covers scoresToNewLife. Otherwise it pays the price, restores
    /// health to its maximum, unfreezes time, re-enables control and hides the lose screen.
    /// </summary>
    public void NewLife()
    {
        Debug.Log("QWE");
        if (scores >= scoresToNewLife)
        {
            scores -= scoresToNewLife;
            UpdateBulletsAsMoney ();
            playerController.playerData.healthCurrent = playerController.playerData.healthMax;
            playerController.playerData.lastHealth = playerController.playerData.healthMax;

            ShowJOY();

            Time.timeScale = 1;
            playerController.isActive = true;
            ScreenLose.SetActive (false);
            Debug.Log ("RELOAD");
            AnalyticsManager.Instance.pSetEventStr ("Use Ressurection");
            AnalyticsManager.Instance.pSetEventStr ("Replay GO");
        }
    }

    public void AddEnergy(int x)
    {
        playerData.energyCurrent += x;
    }

    /// <summary>
    /// Only the Meat key is checked here. Fried meat is added first, and the meat is used up only
    /// if that add succeeded. So a full backpack that refuses a new FriedMeat entry leaves the meat
    /// in place.
    /// </summary>
    public void Cook()
    {
        bool haveItem = InventoryBackpack.Instance.itemsDictionary.ContainsKey(ItemType.Meat);
        if (haveItem && canCook)
        {
            LootTheItem(ItemType.FriedMeat);
            if (canloot)
            {
                ConsumeItem (ItemType.Meat);
            }
            weaponController.CloseInventory ();
            soundFry.Play ();
        }
    }

    /// <summary>
    /// The result is added first, and ingredients are removed one unit at a time only if the add
    /// succeeded. A unit that is not there makes ConsumeItem return false and the loop simply
    /// continues.
    /// </summary>
    public void CraftItem(CraftingRecipe craftingRecipe)
    {
        LootTheItem (craftingRecipe.result);
        if (canloot)
        {
            foreach (CraftingIngredient ci in craftingRecipe.ingredients)
            {
                for (int i = 0; i < ci.count; i++)
                {
                    ConsumeItem(ci.type);
                }
            }
        }
    }

    /// <summary>
    /// Casts the int to ItemType and forwards it to CreateItem.
    /// </summary>
    public void UseItem (int type)
    {
        CreateItem ((ItemType) type);
    }

    /// <summary>
    /// Shared raycast result: CreateItem fills it and CreateObject reads hitInfo.point, so
    /// CreateObject relies on that raycast having run just before.
    /// </summary>
    RaycastHit hitInfo;

    /// <summary>
    /// With a prefab, spawns a copy one unit ahead of the player at the ground hit point and hands
    /// it to the creator with the item's build mode. It then applies rotation q, parks the copy out
    /// of sight, and, when type ≥ 0, makes it the creator's current object and shows the build
    /// controls. The item stays in the backpack on this path.
    /// </summary>
    private GameObject CreateObject(ItemType it, GameObject go, Quaternion q, Vector3 voffset, bool isBuild = false, int type = -1)
    {
        if (go != null)
        {
            isBuild = true;
            //Создаем объект go
            go = Instantiate(go,
				(hitInfo.point + playerController.transform.forward),
                go.transform.rotation);
            creator.UpdateObj2(go, ItemsSetup.Instance.itemsDictionary[it].buildMode);
        }
        else
        {
            isBuild = false;
        }

        go.transform.rotation = q;
        if (isBuild)
        {
            // Moved to y = -1000 right after spawning, so it stays out of view until something
            // else places it.
            go.transform.position = new Vector3(0, -1000, 0);

            if (type >= 0)
            {
                creator.obj = go;
                // The build and cancel buttons and the slider are shown by restoring their scale
                // to one.
                btnCreator.transform.localScale = Vector3.one;
                btnCreatorCancel.transform.localScale = Vector3.one;
                Slider.transform.localScale = Vector3.one;
                creator.objtype = it;
            }
        }
        else
        {
            ConsumeItem(it);
        }

        weaponController.CloseInventory();

        return go;
    }

    /// <summary>
    /// Nothing happens in water or when the downward ray from the player hits nothing. Otherwise it
    /// always passes type 1, so the build controls always appear.
    /// </summary>
    public void CreateItem (ItemType type)
    {
        if (!SwimmingController.Instance.inWater)
        {
            ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
            if (Physics.Raycast(playerController.transform.position, Vector3.down, out hitInfo))
            {
                CreateObject (item.type, item.prefab, item.prefab.transform.rotation, Vector3.zero, true, 1);
            }
        }
    }

    /// <summary>
    /// Called with the entering or leaving collider. Entry adds it once, with no duplicates. Exit
    /// removes it and keeps the loot button on while any other collider remains in range.
    /// </summary>
    public void ProcessLoot(Collider other, bool isEnter)
    {
        btnLoot.SetActive(isEnter);
        if (isEnter)
        {
            if(!lootsInRange.Contains(other)) lootsInRange.Add(other);
        }
        else
        {
            if(lootsInRange.Contains(other)) lootsInRange.Remove(other);
            btnLoot.SetActive(lootsInRange.Count > 0);
        }
    }

    /// <summary>
    /// Uses the first entry that is not null; destroyed Unity objects compare equal to null, so
    /// dead ones are skipped. Money treasures add their money to scores. doDestroyObject sources
    /// are harvested at once. Any other source is opened as a container with the game paused.
    /// </summary>
    public void LootTheItem()
    {
        if (lootsInRange.Count(l => l != null) > 0)
        {
            Collider lootCollider = lootsInRange.FirstOrDefault(l => l != null);
            LootItem loot = lootCollider.GetComponent<LootItem> ();
            if (loot != null)
            {
                if (!loot.IsMoneyTresure)
                {
                    if (loot.doDestroyObject)
                    {
                        weaponController.playingPanel.SetActive(true);

                        if (loot.type == ItemType.Fish)
                        {
                            // Random.Range with ints excludes the top value, so 0–19 out of 0–99
                            // gives one fish 20% of the time.
                            if (Random.Range(0, 100) < 20)
                            {
                                LootTheItem (loot);
                            }
                        }
                        else
                        {
                            // For entry j, startCount[j] units are guaranteed, and each further
                            // unit up to count has a P[j]% chance. With startCount 2, count 5 and
                            // P 50, the result is 2 plus three 50% rolls, so 2 to 5.
                            for (int j = 0; j < loot.whatToLoot.Count; j++)
                            {
                                int amount = loot.startCount[j];
                                for (int i = loot.startCount [j]; i < loot.whatToLoot [j].count; i++)
                                {
                                    if (Random.Range (0, 100) < loot.P[j])
                                    {
                                        amount++;
                                    }
                                }
                                LootTheItem (loot.whatToLoot [j].type, amount);
                            }
                        }
                        SetPause(false);
                        // Water sources are kept after harvesting; every other harvested source is
                        // destroyed.
                        if (!loot.IsWater) {
                           Destroy(loot.gameObject);
                        }
                        btnLoot.SetActive (false);
                    }
                    else
                    {
                        SetPause(true);
                        weaponController.BoxPanel.SetActive(true);
                        weaponController.playingPanel.SetActive(false);
                        Loot2backpack(loot);
                        btnLoot.SetActive (false);
                    }
                }
                else
                {
                    scores += loot.money;
                    UpdateBulletsAsMoney ();
                }
            }

            // canloot holds whatever the latest item add left. In the money and container paths it
            // is not set by this call. A finite or missing source is dropped from range only when
            // that flag is true.
            if (canloot)
            {
                if ((loot == null) || (loot.isFinite))
                {
                    if (lootsInRange.Contains(lootCollider))
                    {
                        lootsInRange.Remove(lootCollider);
                    }
                }
                if (lootsInRange.Count <= 0)
                {
                    btnLoot.SetActive(false);
                }
            }
        }
        else
        {
            // Every remaining entry is null, so the list is emptied and the button hidden.
            btnLoot.SetActive(false);
            lootsInRange.Clear();
        }
    }
    /// <summary>
    /// Adds one unit of the loot's own type.
    /// </summary>
    public void LootTheItem(LootItem item)
    {
        LootTheItem(item.type);
    }

    /// <summary>
    /// Opens a container in ShopPack. It stores the loot and its size limits, refreshes the box
    /// inventory, then copies the contents into two parallel arrays of types and counts for
    /// display.
    /// </summary>
    public void Loot2backpack(LootItem item)
    {
        ShopPack.Instance.loot = item;
        ShopPack.Instance.MaxSize = item.MaxSize;
        ShopPack.Instance.CurrentSize = item.CurrenSize;
        InventoryBackpackBox.Instance.GatherAllitem();
        ItemType[] types = new ItemType[item.whatToLoot.Count];
        int[] counts = new int[item.whatToLoot.Count];
        for (int i = 0; i < item.whatToLoot.Count; i++)
        {
            print(item.whatToLoot[i].type);
            types[i] = item.whatToLoot[i].type;
            counts[i] = item.whatToLoot[i].count;
        }
        Loot2backpack(types, counts);
    }
    /// <summary>
    /// Turns the grid layout on before the counts update so the new slots are laid out.
    /// </summary>
    public void Loot2backpack(ItemType[] type, int[] count)
    {
        ShopPack.Instance.gridLayoutGroup.enabled = true;
        ShopPack.Instance.UpdateItemCount(type, count);
    }
    /// <summary>
    /// Writes the container's current ShopPack contents back into ShopPack.loot, in enum order. It
    /// then removes every known item type from both ShopPack and the box inventory, so the next
    /// container starts empty. It needs ShopPack.loot to have been set by Loot2backpack.
    /// </summary>
    public void poot2backpack()
    {
        List<ItemType> type = new List<ItemType>();
        List<int> count = new List<int>();
        foreach (ItemType it in System.Enum.GetValues(typeof(ItemType)))
        {
           
            if (ShopPack.Instance.itemsDictionary.ContainsKey(it)) {
                type.Add(it);
                count.Add(ShopPack.Instance.itemsDictionary[it].count);
            }
        }
        poot2backpack(type, count);
        foreach (ItemType it in ItemsSetup.Instance.itemsDictionary.Keys)
        {
            ShopPack.Instance.RemoveItem(it, true);
        }
        foreach (ItemType it in ItemsSetup.Instance.itemsDictionary.Keys)
        {
            InventoryBackpackBox.Instance.RemoveItem(it, true);
        }

    }
    /// <summary>
    /// Replaces the loot's whole list. type and count are parallel lists and are read by the same
    /// index.
    /// </summary>
    public void poot2backpack(List<ItemType> type, List<int> count)
    {
        ShopPack.Instance.loot.whatToLoot = new List<CraftingIngredient>();
        for (int i = 0; i < type.Count; i++)
        {
            ShopPack.Instance.loot.whatToLoot.Add(new CraftingIngredient());
            ShopPack.Instance.loot.whatToLoot[i].type = type[i];
            ShopPack.Instance.loot.whatToLoot[i].count = count[i];
        }
    }

    /// <summary>
    /// A count of zero or less adds nothing. Each unit is checked on its own, but only the first
    /// unit of a new type can be refused, because later ones find the key and stack.
    /// </summary>
    public void LootTheItem(ItemType itemType, int count)
    {
        for (int i = 0; i < count; i++)
        {
            LootTheItem (itemType);
        }
    }

    //Подбираем предмет
    public void LootTheItem(ItemType type)
    {
        // Capacity limits distinct types only: a type already present always stacks, while a new
        // type needs InventorySize below InventoryMaxSize. The count passed to the panels is the
        // new total, not one. The journal then shows the item's sprite and name.
        InventoryBackpack.Instance.gridLayoutGroup.enabled = true;
        //Считаем предмет
        int count = 0;
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type))
        {
            count = InventoryBackpack.Instance.itemsDictionary[type].count + 1;
            canloot = true;
        }
        else
        {
            if (playerData.InventorySize < playerData.InventoryMaxSize)
            {
                Instance.playerData.InventorySize++;
                Instance.canloot = true;
                count = 1;
            }
            else
            {
                lootJournal.AddText ("Can`t loot", true);
                Instance.canloot = false;
                count = 0;
            }
        }
        if (canloot)
        {
            if (type == ItemType.Bullet)
            {
                // Each picked bullet raises scores by one. When bulletsAsMoney is on,
                // CheckBulletsAsMoney spreads it into the magazines next frame.
                scores++;
            }

            InventoryBackpack.Instance.UpdateItemCount (type, count);
            InventoryHotPanel.Instance.UpdateItemCount (type, count);
            RecipeDetails.Instance.UpdateCount ();
            recipesWindow.UpdateAvailability ();
            Instance.lootJournal.ImageRes.enabled = true;
            Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = true;
            lootJournal.ImageRes.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
            lootJournal.AddText (string.Format (lootPhraseFormat, ItemsSetup.Instance.itemsDictionary[type].itemName), true);
        }
    }

    public void UpdateItems()
    {
    }

    //Используем предмет
    public bool ConsumeItem(ItemType type)
    {
        //Если у инвентаря есть указанный предмет
        if (InventoryBackpack.Instance.itemsDictionary.ContainsKey(type) &&
            InventoryBackpack.Instance.itemsDictionary[type].count > 0)
        {
            //Получем количество данного предмета
            int count = InventoryBackpack.Instance.itemsDictionary[type].count;
            //Уменьшаем количество данного предмета
            count--;
            //Вызываем соответствующий метод у инвентаря
           InventoryBackpack.Instance.RemoveItem(type);
            // The local count was lowered so the hot panel gets the new total; the backpack's
            // RemoveItem does its own decrement. A missing or zero entry returns false with no
            // changes made.
            InventoryHotPanel.Instance.UpdateItemCount(type, count);
            //Обновляем состояние панели с наборами
            RecipeDetails.Instance.UpdateCount();
            recipesWindow.UpdateAvailability();
            return true;
        }
        return false;
    }

    //Используем предмет
    public bool ConsumeItem(LootItem item)
    {
        //Если у инвентаря есть указанный предмет
        if (playerData.counterGathered[(int)item.type] > 0)
        {
            // Lowers only the per-type gathered counter, indexed by the enum's int value. The
            // backpack is not touched.
            playerData.counterGathered[(int)item.type]--;
            return true;
        }
        return false;
    }

    //Экипируем оружие
    public void Equip(ItemType type)
    {
        // Needs the type in both ItemsSetup and the backpack; a missing key makes the dictionary
        // indexer throw. The backpack entry is cloned with Instantiate, and the clone is added to
        // the equipped inventory with its parentInventory pointing back at the backpack.
        WeaponsStrenght.Instance.screenItem.ToolImage.sprite = ItemsSetup.Instance.itemsDictionary[type].inventoryItemSprite;
        InventoryItem item = InventoryBackpack.Instance.itemsDictionary[type];
        InventoryItem copy = Instantiate(item);
        copy.parentInventory = InventoryBackpack.Instance;
        InventoryEquipped.Instance.AddItem(copy);
        weaponController.ChangeWeaponTo(type);
    }

    //Едим предмет
    public void Eat(ItemType type)
    {
        // Non-food items are ignored. Stats change only if a unit was actually removed from the
        // backpack.
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (item is FoodStats)
        {
            FoodStats food = item as FoodStats;
            if (ConsumeItem (type))
            {
                playerData.ChangeStats(food.healingAmount,
                    food.energyAmount, food.fulnessAmount, food.oxygenAmount, food.waterAmount);
                soundEat.Play();
            }
        }
    }

    public void UpdateWear(ClothesStats clothes)
    {
        // Shows the clothing sprite and type in the holder for its slot. A slot outside these six
        // changes nothing.
        switch (clothes.slot)
        {
            case Slot.head:
                Head.SlotImage.sprite = clothes.inventoryItemSprite;
                Head.Type = clothes.type;
                break;
            case Slot.body:
                Body.SlotImage.sprite = clothes.inventoryItemSprite;
                Body.Type = clothes.type;
                break;
            case Slot.hand:
                Hands.SlotImage.sprite = clothes.inventoryItemSprite;
                Hands.Type = clothes.type;
                break;
            case Slot.lags:
                Lags.SlotImage.sprite = clothes.inventoryItemSprite;
                Lags.Type = clothes.type;
                break;
            case Slot.steps:
                Steps.SlotImage.sprite = clothes.inventoryItemSprite;
                Steps.Type = clothes.type;
                break;
            case Slot.bag:
                Bag.SlotImage.sprite = clothes.inventoryItemSprite;
                Bag.Type = clothes.type;
                break;
            default:
                break;
        }
    }

    //Надеваем предмет
    public void Wear(ItemType type)
    {
        // Only clothing goes into an empty slot. The unit is taken from the backpack first, then
        // recorded in Slots, shown, and its stat bonuses applied.
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (item is ClothesStats)
        {
            ClothesStats clothes = item as ClothesStats;
            if (!Slots.ContainsKey(clothes.slot))
            {
                if (ConsumeItem (type))
                {
                    Slots.Add (clothes.slot, type);
                    UpdateWear (clothes);
                    playerData.ChangeMaxStats (clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.DamageResistance,
                        clothes.BagSlotAdd);
                }
            }
        }
    }

    public void LoadWear(ItemType type)
    {
        // Shows a restored garment and applies its bonuses, without taking anything from the
        // backpack. It acts only if the garment's slot is already in Slots, as LoadAllItems makes
        // sure.
        ItemStats item = ItemsSetup.Instance.itemsDictionary[type];
        if (item is ClothesStats)
        {
            ClothesStats clothes = item as ClothesStats;
            if (Slots.ContainsKey(clothes.slot))
            {
                UpdateWear(clothes);
                playerData.ChangeMaxStats(clothes.AddHealth, clothes.AddEnergy, clothes.AddWarm, clothes.WarmCoaf, clothes.DamageResistance,
                    clothes.BagSlotAdd);
            }
        }
    }

    //Отображает или скрывает панель-вступление
    public void SwitchIntro (bool on)
    {
        // Intro on pauses the game, hides the game GUI and makes the joystick's first child image
        // fully transparent. Intro off reverses all three with opaque white.
        SetPause (!on);
        ScreenGameGUI.SetActive (!on);
        intro.SetActive (on);
        Color joystickColor = Color.white;
        if (on)
        {
            joystickColor.a = 0;
        }
        joy.transform.GetChild(0).GetComponent<Image>().color = joystickColor;
    }

    public void OpenTutor()
    {
        // The "tutor" key marks the tutorial as seen. The first call shows it, pauses and writes
        // the key; every later call only unpauses.
        tutorOpened = PlayerPrefs.HasKey("tutor");
        if(tutorOpened)
        {
            SetPause(false);
        }
        else
        {
            tutor.SetActive(true);
            SetPause(true);
            tutorOpened = true;

            PlayerPrefs.SetString("tutor", "true");
        }
    }
    //Отображает или скрывает джойстик
    public void HideJOY()
    {
        // Needs a Canvas on joy. Both the canvas and the image are turned off.
        joy.GetComponent<Canvas>().enabled = false;
        joystickImage.enabled = false;

    }
    public void ShowJOY()
    {
        Debug.Log("ShowJOY");
        joy.GetComponent<Canvas>().enabled = true;
        joystickImage.enabled = true;
    }

    //Загрузка миссий
    public void LoadMission() {
        // Sets "tutor_", which Start reads, so the intro opens only while that key is 0 or absent.
        SwitchIntro (true);

        PlayerPrefs.SetInt ("tutor_", 1);
    }

	//Загрузка меню
	public void LoadMenu() {
        // Time.timeScale is global and survives scene loads, so it is reset to 1 to keep the menu
        // from opening frozen.
        PlayerPrefs.SetInt("money", playerController.money);
        Time.timeScale = 1f;
        Application.LoadLevel ("menu");
	}

    public void Replay(bool isAds)
    {
        // DeleteAll removes every key. tutor is then written back so the tutorial stays skipped,
        // but "tutor_" is not, so Start shows the intro again. The scene itself is reloaded later
        // by Update.
        PlayerPrefs.DeleteAll ();

        PlayerPrefs.DeleteKey ("PPX");
        PlayerPrefs.DeleteKey ("PPY");
        PlayerPrefs.DeleteKey ("PPZ");
        PlayerPrefs.DeleteKey ("PRX");
        PlayerPrefs.DeleteKey ("PRY");
        PlayerPrefs.DeleteKey ("PRZ");

        PlayerPrefs.DeleteKey ("L1PX");
        PlayerPrefs.DeleteKey ("L1PY");
        PlayerPrefs.DeleteKey ("L1PZ");
        PlayerPrefs.DeleteKey ("L1RX");
        PlayerPrefs.DeleteKey ("L1RY");
        PlayerPrefs.DeleteKey ("L1RZ");

        PlayerPrefs.DeleteKey ("L2PX");
        PlayerPrefs.DeleteKey ("L2PY");
        PlayerPrefs.DeleteKey ("L2PZ");
        PlayerPrefs.DeleteKey ("L2RX");
        PlayerPrefs.DeleteKey ("L2RY");
        PlayerPrefs.DeleteKey ("L2RZ");

        PlayerPrefs.DeleteKey ("L3PX");
        PlayerPrefs.DeleteKey ("L3PY");
        PlayerPrefs.DeleteKey ("L3PZ");
        PlayerPrefs.DeleteKey ("L3RX");
        PlayerPrefs.DeleteKey ("L3RY");
        PlayerPrefs.DeleteKey ("L3RZ");

        PlayerPrefs.DeleteKey ("L4PX");
        PlayerPrefs.DeleteKey ("L4PY");
        PlayerPrefs.DeleteKey ("L4PZ");
        PlayerPrefs.DeleteKey ("L4RX");
        PlayerPrefs.DeleteKey ("L4RY");
        PlayerPrefs.DeleteKey ("L4RZ");

        PlayerPrefs.DeleteKey ("L5PX");
        PlayerPrefs.DeleteKey ("L5PY");
        PlayerPrefs.DeleteKey ("L5PZ");
        PlayerPrefs.DeleteKey ("L5RX");
        PlayerPrefs.DeleteKey ("L5RY");
        PlayerPrefs.DeleteKey ("L5RZ");

        PlayerPrefs.DeleteKey ("Day");
        PlayerPrefs.DeleteKey ("scores");
        PlayerPrefs.DeleteKey ("playerXP");
        PlayerPrefs.DeleteKey ("playerLVL");

        PlayerPrefs.DeleteKey ("Health");
        PlayerPrefs.DeleteKey ("Energy");
        PlayerPrefs.DeleteKey ("Fullnes");
        PlayerPrefs.DeleteKey ("Warm");

        foreach (ItemType t in Enum.GetValues (typeof (ItemType)))
        {
            ClearItem (t);
        }

        foreach (Slot s in Slots.Keys)
        {
            PlayerPrefs.DeleteKey (s.ToString ());
        }

        PlayerPrefs.SetString ("tutor", "true");
        PlayerPrefs.SetInt ("t", 1);

        // Update reloads the "game" scene 0.7 unscaled seconds later.
        reloadPending = true;

        if (isAds)
        {
            AdsManager.Instance.Show("lose");
        }
    }

    /// <summary>
    /// Uses the same "item" + int key as SaveItem and LoadItem.
    /// </summary>
    private void ClearItem(ItemType it)
    {
        PlayerPrefs.DeleteKey ("item" + ((int) it));
    }

    /// <summary>
    /// A time scale of 0 also stops FixedUpdate, so playerData.UpdateStats and the day indicator
    /// freeze while paused. SetPause also hides or shows the joystick.
    /// </summary>
    public void SetPause(bool on)
    {
        if (on)
        {
            Time.timeScale = 0;
            playerData.gameState = GameState.Pause;
            HideJOY();
        }
        else
        {
            Time.timeScale = 1;
            playerData.gameState = GameState.Play;
            ShowJOY();
        }
    }

    /// <summary>
    /// Counts only calls with true, logging the value before it is increased.
    /// </summary>
    public void ADSCounter(bool on)
    {
        if (on)
        {
            print(pauseCounter);
            pauseCounter++;
        }
    }

    /// <summary>
    /// This overload takes no argument and only shows the "pause" ad; it changes neither the time
    /// scale nor the game state.
    /// </summary>
    public void SetPause()
    {
        AdsManager.Instance.Show("pause");
    }

    private int pauseCounter;
    private bool doMakeBots;
    /// <summary>
    /// Seconds of unscaled time since Replay set reloadPending.
    /// </summary>
    private float reloadTimer;
    private bool reloadPending;
    private GameObject go;
    private float ktk;
    private float ktk2;

    /// <summary>
    /// True only when bot creation is enabled and fewer than botMax bots exist.
    /// </summary>
    public bool CanMakeBot()
    {
      return doMakeBots && (botNum < botMax);
    }

    private void LoadTravelRocks()
    {
        List<GameObject> forTotwMenuPoints = new List<GameObject>();
    }

    /// <summary>
    /// Hides the map pieces whose "Mapa" keys exist.
    /// </summary>
    private void LoadPartsOfMap()
    {
        for (int i = 0; i < PMapa.Length; i++)
        {
            if (PlayerPrefs.HasKey("Mapa"+(i+1)))
            {
                PMapa[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// If UpdateItemCount with 0 creates the Fists entry, the recount includes it and the following
    /// add takes the stacking branch, which can't be refused. The count is then forced to exactly 1
    /// before equipping.
    /// </summary>
    private void LoadStartingLoots()
    {
        InventoryBackpack.Instance.UpdateItemCount(ItemType.Fists, 0);
        playerData.InventorySize = InventoryBackpack.Instance.itemsDictionary.Count;
        LootTheItem(ItemType.Fists);
        InventoryBackpack.Instance.itemsDictionary[ItemType.Fists].count = 1;
        Equip(ItemType.Fists);
    }

    //Инициализация компонентов
    void Awake() {
    // Needs playerController set in the Inspector and scene objects named FPSController and
    // Creator. Awake runs before Start, so these are ready when loading begins.
    playerData = GetComponent<PlayerData> ();
    playerController.playerData = playerData;
    playerTransform = GameObject.Find("FPSController").GetComponent<Transform>();
    creator = GameObject.Find("Creator").GetComponent<Creator> ();
    creatorTr = GameObject.Find ("Creator").GetComponent <Transform> ();
    }

    //Настройка сцены
    void Start () {
        // The cheat events are static, so OnDisable unsubscribes. Otherwise a reloaded scene would
        // leave handlers pointing at the old controller.
        CheatConsole.OnAddMoney += OnCheatMoney;
        CheatConsole.OnClearPrefs += OnCheatDelete;
        CheatConsole.OnWinLevel += OnCheatLevel;

        //Отображаем окно с миссией только если ещё не загружалась игра
		if(PlayerPrefs.GetInt("tutor_",0)==0)
        {
            // On a first run the joystick stays hidden and the intro opens.
            HideJOY();
            LoadMission();

        }
        else {
            // On later runs hiding and then showing leaves the joystick visible.
            HideJOY();
            ShowJOY();
        }

        LoadAllItems ();
        //Стартовые предметы после сохранённых, чтобы кулаков был один
        LoadStartingLoots ();
        LoadPartsOfMap ();
        LoadTravelRocks ();
    }

    private void OnDisable()
    {
        CheatConsole.OnAddMoney -= OnCheatMoney;
        CheatConsole.OnClearPrefs -= OnCheatDelete;
        CheatConsole.OnWinLevel -= OnCheatLevel;
    }

    void DayNightIndicatorControl()
    {
        // Turns the indicator 180 − stime degrees about z: stime 0 gives 180, and 90 gives 90.
        dayNightIndicator.rotation = Quaternion.Euler (0f, 0f, 180f - daynight.stime);

        dayCounter.text = "DAY " + Day;
    }

    void FixedUpdate()
    {
        // Stats advance at the physics rate and stop whenever the time scale is 0. Pressing P here
        // grants a million scores.
        playerData.UpdateStats ();
        if (Input.GetKeyDown(KeyCode.P))
        {
            GiveMeSomeMoney();
        }
        DayNightIndicatorControl ();
    }

    public void GiveMeSomeMoney()
    {
        // Adds 1,000,000 to scores and pushes the new total into the bullets.
        scores += 1000000;
        UpdateBulletsAsMoney();
    }

	void Update ()
	{
	    // Runs every frame, even when paused, because Update is not stopped by a time scale of 0.
	    playerData.UpdateAds ();
		CheckBulletsAsMoney ();
        if (reloadPending)
        {
            // Unscaled time is used because Replay can run while the game is paused at a time
            // scale of 0, when scaled time would never advance.
            reloadTimer += Time.unscaledDeltaTime;
            if (reloadTimer > 0.7f)
            {
                Application.LoadLevel ("game");
                // The time scale is restored so the reloaded scene is not frozen.
                Time.timeScale = 1f;
                reloadPending = false;
            }
        }
    }

	/// <summary>
	/// Total bullets = spare clips × clip size + loaded. Any mismatch with scores is settled by
	/// rebuilding from scores. With clip size 30, 1 spare clip and 12 loaded, the total is 42; if
	/// scores is 45, this becomes 15 loaded and 1 spare.
	/// </summary>
	private void CheckBulletsAsMoney()
	{
		if (bulletsAsMoney)
		{
			var weapon = weaponController.weapons [weaponController.currentWeaponId];
			int allBullets = weapon.bulletsMag * weapon.bulletsMagSize + weapon.bulletsInMag;
            if (allBullets != scores)
			{
				UpdateBulletsAsMoney ();
			}
		}
	}

    public void GetReward()
    {
        // Adds the int-cast value returned by AdsConfig.GetDelayBetweenLastAd for "reward1" to
        // scores. The three reward methods differ only in the analytics event they send.
        scores += (int)AdsConfig.GetDelayBetweenLastAd("reward1", false);
         UpdateBulletsAsMoney();
        AnalyticsManager.Instance.pSetEventStr("Earned Reward FreeMoney Shop");
    }
    public void GetRewardNM()
    {
        scores += (int)AdsConfig.GetDelayBetweenLastAd("reward1", false);
        UpdateBulletsAsMoney();
        AnalyticsManager.Instance.pSetEventStr("Earned Reward NoMoney Shop");
    }
    public void GetRewardRest()
    {
        scores += (int)AdsConfig.GetDelayBetweenLastAd("reward1", false);
        UpdateBulletsAsMoney();
        AnalyticsManager.Instance.pSetEventStr("Earn Gold Ressurection");
    }

    //Обработчики действий-читов
    public void OnCheatMoney(int amount)
    {
        // Adds the cheat amount to scores and resyncs the bullets.
        scores += amount;
        UpdateBulletsAsMoney ();
    }

	public void OnCheatDelete()
	{
		// Wipes all saved data, writes it to disk right away, and returns to the menu scene.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
		SceneManager.LoadScene ("menu");
	}

	public void OnCheatLevel()
	{
		// Raises the level through LevelUp.
		LevelUp ();
	}

    public void OpenShop()
    {
        // The ads manager's game-scene flag is false while the shop is open and set back to true
        // by CloseShop.
        AdsManager.Instance.SetGameSceneFlag(false);
    }
    public void CloseShop()
    {
        AdsManager.Instance.SetGameSceneFlag(true);
    }
}
