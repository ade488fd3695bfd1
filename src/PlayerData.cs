/*
 * Holds the player's survival stats (health, energy, fulness, oxygen, water, warmth and
 * resistance) and keeps their UI bars in step. Each UpdateStats call first checks health, then,
 * while gameState is Play, adds one fixed step of drift to each enabled stat, and any stat below
 * zero costs health. After that every stat is clamped to its range and its bar redrawn. The Change
 * methods apply one-off amounts and clamp at once. All health changes pass through ChangeHealth
 * and UpdateHealth, which calls PlayerController.Death when health reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerData : MonoBehaviour
{
  public int travelLevel;

  public bool useEnergy = true;
  public float energyRegenPerSecond = 2f;
  private float energyRegenStore;
  /// <summary>
  /// Cached on first read as rate times fixed step: 2 per second at a 0.02 s step adds 0.04 per
  /// call; later changes to the rate are not picked up.
  /// </summary>
  private float energyRegenModifier
  {
    get
    {
      if (energyRegenStore == 0f)
      {
        energyRegenStore = energyRegenPerSecond * Time.fixedDeltaTime;
      }
      return energyRegenStore;
    }
  }

  public bool useFulness = true;
  public float fulnessRegenPerSecond = -0.2f;
  private float fulnessRegenStore;
  /// <summary>
  /// Same caching: -0.2 per second at a 0.02 s step removes 0.004 per call.
  /// </summary>
  private float fulnessRegenModifier
  {
    get
    {
      if (fulnessRegenStore == 0f)
      {
        fulnessRegenStore = fulnessRegenPerSecond * Time.fixedDeltaTime;
      }
      return fulnessRegenStore;
    }
  }
  /// <summary>
  /// Fraction of fulnessMax below which the hungry message is shown: with 100 max, anything under
  /// 30.
  /// </summary>
  public float hungryModifier = 0.3f;
  public string hungryText = "I am hungry";
  /// <summary>
  /// Counts down by the fixed step while hungry; it starts at 0, so the first message comes at once
  /// and then every hungryTime seconds.
  /// </summary>
  public float hungryTimer = 0f;
  public float hungryTime = 20f;

  public bool useOxygen = true;
  public float oxygenUnderRegenPerSecond = -3f;
  private float oxygenUnderRegenStore;
  /// <summary>
  /// Applied while the underwater camera reports under: -3 per second gives -0.06 per 0.02 s call.
  /// </summary>
  private float oxygenUnderRegenModifier
  {
    get
    {
      if (oxygenUnderRegenStore == 0f)
      {
        oxygenUnderRegenStore = oxygenUnderRegenPerSecond * Time.fixedDeltaTime;
      }
      return oxygenUnderRegenStore;
    }
  }
  public float oxygenOverRegenPerSecond = 11f;
  private float oxygenOverRegenStore;
  /// <summary>
  /// Applied above water: 11 per second gives 0.22 per 0.02 s call, so refilling is faster than
  /// draining.
  /// </summary>
  private float oxygenOverRegenModifier
  {
    get
    {
      if (oxygenOverRegenStore == 0f)
      {
        oxygenOverRegenStore = oxygenOverRegenPerSecond * Time.fixedDeltaTime;
      }
      return oxygenOverRegenStore;
    }
  }

  public bool useWater = true;
  public float waterRegenPerSecond = -0.2f;
  private float waterRegenStore;
  /// <summary>
  /// Same cached per-step pattern as the other drift rates.
  /// </summary>
  private float waterRegenModifier
  {
    get
    {
      if (waterRegenStore == 0f)
      {
        waterRegenStore = waterRegenPerSecond * Time.fixedDeltaTime;
      }
      return waterRegenStore;
    }
  }

  public float lastHealth;
  public bool isAttack = false;
  /// <summary>
  /// Builds up unscaled time, so it keeps counting while the game is frozen.
  /// </summary>
  private float adsTimer = 0;
  public float lastAttack = 0;
  private float attacktimer;
  public UnderwaterCamera underwaterCamera;
  public Animator redEffectAnimator;
  public WeaponController wc;
  public int numberofweapon;
  public ItemType typeofitem;
  public int InventorySize;
  public int InventoryMaxSize = 15;

  public int Score;
  public float warmmax;
  public float warmcurrent;
  public bool useWarm = true;
  public float _WarmRegenPerSecond;
  public float WarmResistance = 3f;
  /// <summary>
  /// Recomputed on every read so changes to WarmResistance apply at once: resistance 3 gives -30 /
  /// 180, about -0.167 per second; higher resistance slows the loss.
  /// </summary>
  public float WarmRegenPerSecond
  {
    get
    {
      _WarmRegenPerSecond = -30f / (WarmResistance * 60f);
      return _WarmRegenPerSecond;
    }
  }

  private float WarmRegenStore;
  /// <summary>
  /// Not cached, unlike the other modifiers: about -0.167 × 0.02 ≈ -0.0033 per call at resistance
  /// 3.
  /// </summary>
  private float WarmRegenModifier
  {
    get
    {
      WarmRegenStore = WarmRegenPerSecond * Time.fixedDeltaTime;
      return WarmRegenStore;
    }
  }
  public float warmModifier = 0.2f;
  public string warmText = "I am ...";
  public float warmTime = 20f;
  public float warmTimer = 0f;
  public GameState gameState;
  public RecipeList recList;


  public float healthMax;
  public float healthCurrent;
  public float energyMax;
  public float energyCurrent;
  public float fulnessMax;
  public float fulnessCurrent;
  public float oxygenMax;
  public float oxygenCurrent;
  public float waterMax;
  public float waterCurrent;
  public float resistanceMax;
  public float resistanceRaw;
  public float resistanceCurrent;

  public StatBar barHealth;
  public StatBar barEnergy;
  public StatBar barFulness;
  public StatBar barOxygen;
  public StatBar barWater;

  public StatBar barWarm;
  public Text WeaponStats;
  public bool useResistance = true;

  public GameObject goBarOxygen;
  public List<int> counterKilled;
  public List<int> counterGathered;
  private PlayerController playerController;

  /// <summary>
  /// Starts every stat full and sizes each bar; bars take ints, so fractional values are truncated.
  /// The warmth bar is only set when useWarm is on, and the water bar only when it is assigned.
  /// </summary>
  void Awake()
  {
    healthCurrent = healthMax;
    lastHealth = healthCurrent;
    energyCurrent = energyMax;
    fulnessCurrent = fulnessMax;
    oxygenCurrent = oxygenMax;
    waterCurrent = waterMax;
    warmcurrent = warmmax;

    barHealth.SetMax((int)healthMax);
    barHealth.SetCurrent((int)healthCurrent);
    barEnergy.SetMax((int)energyMax);
    barEnergy.SetCurrent((int)energyCurrent);
    barFulness.SetMax((int)fulnessMax);
    barFulness.SetCurrent((int)fulnessCurrent);
    barOxygen.SetMax((int)oxygenMax);
    barOxygen.SetCurrent((int)oxygenCurrent);
    if (useWarm)
    {
      barWarm.SetMax((int)warmmax);
      barWarm.SetCurrent((int)warmcurrent);
    }
    if (barWater != null)
    {
      barWater.SetMax((int)waterMax);
      barWater.SetCurrent((int)waterCurrent);
    }
    // UpdateHealth needs this reference before any health change, so it is found in Awake.
    playerController = FindObjectOfType<PlayerController>();
  }

  /// <summary>
  /// Every 180 s of unscaled time, if no damage came in the last 10 s and no attack is flagged,
  /// resets the timer and calls Show on a scene singleton.
  /// </summary>
  public void UpdateAds()
  {
    adsTimer += Time.unscaledDeltaTime;
    lastAttack += Time.unscaledDeltaTime;
    if (adsTimer >= 180f && lastAttack > 10f && !this.isAttack)
    {
      adsTimer = 0;
      CUqenVz94334153FpaK7405rCioNsULanBYS.Instance.Show();
    }
    if (isAttack)
    {
      // Uses scaled time, so this countdown stops while the game is frozen; when it runs out the
      // flag clears and the countdown restarts at 10.
      attacktimer -= Time.deltaTime;
      if (attacktimer < 0)
      {
        attacktimer = 10f;
        isAttack = false;
      }
    }
  }

  /// <summary>
  /// Drift runs only in the Play state, but clamping and bar refresh happen on every call.
  /// </summary>
  public void UpdateStats()
  {
    UpdateHealth();
    if (gameState == GameState.Play)
    {
      if (useEnergy)
      {
        energyCurrent += energyRegenModifier;
      }
      if (useFulness)
      {
        fulnessCurrent += fulnessRegenModifier;
        if (fulnessCurrent < 0)
        {
          // Starving costs a flat 0.04 health per call, whatever the drift.
          ChangeHealth(-0.04000f);
        }
      }
      if (useWarm)
      {
        warmcurrent += WarmRegenModifier;
        if (warmcurrent < 0)
        {
          // Warmth is clamped back to 0 each call, so the damage equals one step of drift, about
          // 0.0033 at resistance 3.
          ChangeHealth(warmcurrent);
        }
      }
      if (useOxygen)
      {
        if (underwaterCamera.isUnder)
        {
          oxygenCurrent += oxygenUnderRegenModifier;
        }
        else
        {
          oxygenCurrent += oxygenOverRegenModifier;
        }
        if (oxygenCurrent < 0)
        {
          // With oxygen empty under water each call goes 0 → -0.06, so 0.06 health per call, about
          // 3 per second at a 0.02 s step.
          ChangeHealth(oxygenCurrent);
        }
      }
      if (useWater)
      {
        waterCurrent += waterRegenModifier;
        if (waterCurrent < 0)
        {
          ChangeHealth(waterCurrent);
        }
      }
    }
    UpdateEnergy();
    UpdateFulness();
    UpdateOxygen();
    UpdateWater();
    if (useWarm)
    {
      UpdateWarm();
    }
    // The ammo label is refreshed on every stats update as well.
    UpdateWeaponBullet();
  }

  public void UpdateHealth()
  {
    healthCurrent = Mathf.Clamp(healthCurrent, 0f, healthMax);
    barHealth.SetCurrent((int)healthCurrent);
    // The time scale and isActive checks keep Death from firing again after the round ends or
    // while the game is frozen.
    if (healthCurrent <= 0 && Time.timeScale > 0 && playerController.isActive)
    {
      playerController.Death();
    }
  }

  public void UpdateEnergy()
  {
    energyCurrent = Mathf.Clamp(energyCurrent, 0f, energyMax);
    barEnergy.SetCurrent((int)energyCurrent);
  }

  public void UpdateFulness()
  {
    fulnessCurrent = Mathf.Clamp(fulnessCurrent, 0f, fulnessMax);
    // Below the threshold the timer counts down; it is not reset when fulness recovers, so it
    // keeps its leftover value.
    if (fulnessCurrent < hungryModifier * fulnessMax)
    {
      hungryTimer -= Time.fixedDeltaTime;
      if (hungryTimer <= 0)
      {
        GameController.Instance.lootJournal.AddText(hungryText, true);
        GameController.Instance.lootJournal.ImageRes.enabled = false;
        // Hides both the journal icon and its parent frame image, leaving only the text line.
        GameController.Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = false;
        hungryTimer = hungryTime;
      }
    }
    barFulness.SetCurrent((int)fulnessCurrent);
  }

  public void UpdateWarm()
  {
    warmcurrent = Mathf.Clamp(warmcurrent, 0f, warmmax);
    // Same warning scheme as hunger, with the threshold at warmModifier × warmmax, for example
    // under 20 of 100.
    if (warmcurrent < warmModifier * warmmax)
    {
      warmTimer -= Time.fixedDeltaTime;
      if (warmTimer <= 0)
      {
        GameController.Instance.lootJournal.AddText(warmText, true);
        GameController.Instance.lootJournal.ImageRes.enabled = false;
        GameController.Instance.lootJournal.ImageRes.gameObject.transform.parent.GetComponent<Image>().enabled = false;
        warmTimer = warmTime;
      }
    }
    barWarm.SetCurrent((int)warmcurrent);
  }

  public void UpdateOxygen()
  {
    oxygenCurrent = Mathf.Clamp(oxygenCurrent, 0f, oxygenMax);
    barOxygen.SetCurrent((int)oxygenCurrent);
  }

  public void UpdateWater()
  {
    waterCurrent = Mathf.Clamp(waterCurrent, 0f, waterMax);
    if (barWater != null)
    {
      barWater.SetCurrent((int)waterCurrent);
    }
  }

  /// <summary>
  /// The sign of the amount picks a red or green flash, and zero triggers neither; UpdateHealth
  /// then clamps health and checks for death.
  /// </summary>
  public void ChangeHealth(float amount)
  {
    Debug.Log("ChangeHealth " + amount);
    print("upd " + amount + "  " + healthCurrent);
    if (amount < 0f)
    {
      redEffectAnimator.SetTrigger("AnimateRed");
    }
    else if (amount > 0f)
    {
      redEffectAnimator.SetTrigger("AnimateGreen");
    }
    healthCurrent += amount;
    UpdateHealth();
  }

  /// <summary>
  /// Resets lastAttack so the ad check waits another 10 s. With resistance 0.25 an amount of -20
  /// becomes -15; the value goes straight to ChangeHealth, so a negative amount lowers health.
  /// </summary>
  public void ApplyDamage(float amount)
  {
    this.lastAttack = 0f;
    Debug.Log("DAMAGE");
    float damage = amount;
    if (useResistance)
    {
      damage *= (1f - resistanceCurrent);
    }

    ChangeHealth(damage);
  }

  /// <summary>
  /// Ignored while useEnergy is off.
  /// </summary>
  public void ChangeEnergy(float amount)
  {
    if (useEnergy)
    {
      energyCurrent += amount;
      UpdateEnergy();
    }
  }

  public void UpdateWeaponBullet()
  {
    // Uses numberofweapon, not the weapon controller's current id, to pick the weapon shown.
    int loadedCount = wc.weapons[numberofweapon].bulletsInMag;
    int spareCount = wc.weapons[numberofweapon].bulletsMag * wc.weapons[numberofweapon].bulletsMagSize;
    WeaponStats.text = loadedCount.ToString() + " / " + spareCount.ToString();
  }

  /// <summary>
  /// Costs the whole amount in health when the result drops below zero: fulness 2 with -5 goes to
  /// -3, so health loses 5, then fulness is clamped to 0.
  /// </summary>
  public void ChangeFulness(float amount)
  {
    if (useFulness)
    {
      fulnessCurrent += amount;
      if (fulnessCurrent < 0 && amount < 0)
      {
        ChangeHealth(amount);
      }
      UpdateFulness();
    }
  }

  public void ChangeWarm(float amount)
  {
    if (useWarm)
    {
      warmcurrent += amount;
      if (warmcurrent < 0 && amount < 0)
      {
        ChangeHealth(amount);
      }
      UpdateWarm();
    }
  }

  public void ChangeOxygen(float amount)
  {
    if (useOxygen)
    {
      oxygenCurrent += amount;
      if (oxygenCurrent < 0 && amount < 0)
      {
        ChangeHealth(amount);
      }
      UpdateOxygen();
    }
  }

  public void ChangeWater(float amount)
  {
    if (useWater)
    {
      waterCurrent += amount;
      if (waterCurrent < 0 && amount < 0)
      {
        ChangeHealth(amount);
      }
      UpdateWater();
    }
  }

  /// <summary>
  /// Health is always applied; each of the others is skipped when its use flag is off.
  /// </summary>
  public void ChangeStats(float health, float energy, float fulness, float oxygen, float water)
  {
    ChangeHealth(health);
    ChangeEnergy(energy);
    ChangeFulness(fulness);
    ChangeOxygen(oxygen);
    ChangeWater(water);
  }

  /// <summary>
  /// Raises the maxima without refilling or re-clamping current values; those are clamped on their
  /// next update.
  /// </summary>
  public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, int AddSlot)
  {
    healthMax += health;
    energyMax += energy;
    warmmax += warm;
    WarmResistance += warmCoaf;
    InventoryMaxSize += AddSlot;
    barHealth.SetMax((int)healthMax);
    barEnergy.SetMax((int)energyMax);
    if (useWarm)
    {
      barWarm.SetMax((int)warmmax);
    }
  }

  public void ChangeMaxStats(float health, float energy, float warm, float warmCoaf, float resistance, int AddSlot)
  {
    healthMax += health;
    energyMax += energy;
    warmmax += warm;
    WarmResistance += warmCoaf;
    InventoryMaxSize += AddSlot;
    barHealth.SetMax((int)healthMax);
    barEnergy.SetMax((int)energyMax);
    if (useWarm)
    {
      barWarm.SetMax((int)warmmax);
    }
    // The raw total builds up without limits and only the effective value is clamped: with max
    // 0.8, raw 1.0 gives 0.8, and a later -0.3 gives 0.7.
    resistanceRaw += resistance;
    resistanceCurrent = Mathf.Clamp(resistanceRaw, 0f, resistanceMax);
  }
}
