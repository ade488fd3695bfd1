/*
 * Loot source placed in the world. At Start it picks chance settings from Grade and, for objects
 * that are neither destroyed nor marked own, fills whatToLoot with random ingredients; it then
 * tags itself "Loot". A repeating SlowUpdate, started only when lootsCount exceeds 1 and
 * refreshing is on, restores canLoot after refreshingPeriod. The same SlowUpdate removes or
 * disables the object once lootsCount reaches zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootItem : MonoBehaviour {
	public bool isEventTrigger;
	
	public itemsGrade Grade;
	/// <summary>
	/// Seconds left before canLoot comes back; it counts down by slowRepeatRate on each tick.
	/// </summary>
	private float refreshingTimer;


	public ItemType type = ItemType.HealthPack;
	public List<CraftingIngredient> whatToLoot = new List<CraftingIngredient>();
	public bool isFinite = true;
	public int RandomK = 60;
	public int lootsCount = 1;
	public bool canLoot = true;
	public bool doDestroyObject = true;
	public bool hasRefreshingPeriod = true;
	public bool own = false;
	public float refreshingPeriod = 5f;
	public float slowRepeatRate = 1f;

	private struct Chance
	{
		public float LowK;
		public int countLSlot;
		public int countLObjmin;
		public int countLObjmax;
		
		public float NormalK;
		public int countNSlot;
		public int countNObjmin;
		public int countNObjmax;
		
		public float Rare;
		public int countRSlot;
		public int countRObjmin;
		public int countRObjmax;
	}
	
	private Chance chance;
	public int CurrenSize;
	public int MaxSize = 5;
	public int[] startCount;
	public float[] P;
	public bool IsWater = false;
	
	public bool IsMoneyTresure=false;
	public bool IsMimic=false;
	public int money=0;
	
	public void SetGradeK () {
		chance = new Chance();
		// For each of the Low, Normal and Rare pools, a grade sets a percent chance, a number of
		// rolls and a count range; a Grade not listed leaves everything at zero, so no rolls
		// happen.
		switch (Grade) {
		case itemsGrade.Map:
			chance.LowK = 50f;
			chance.countLSlot=1;
			chance.countLObjmin=2;
			chance.countLObjmax=8;
			
			chance.NormalK = 15f;
			chance.countNSlot=1;
			chance.countNObjmin=1;
			chance.countNObjmax=2;
			
			chance.Rare = 5f;
			chance.countRSlot=1;
			chance.countRObjmin=1;
			chance.countRObjmax=2;
			
			break;
		case itemsGrade.Low:
			chance.LowK = 100f;
			chance.countLSlot=2;
			chance.countLObjmin=2;
			chance.countLObjmax=8;
			
			chance.NormalK = 25f;
			chance.countNSlot=1;
			chance.countNObjmin=1;
			chance.countNObjmax=2;
			
			// The Low grade turns the rare pool off twice over: it gets zero rolls, and a -1
			// chance that no roll can meet.
			chance.Rare = -1;
			chance.countRSlot=0;
			chance.countRObjmin=0;
			chance.countRObjmax=0;
			
			break;
		case itemsGrade.Normal:
			chance.LowK = 100f;
			chance.countLSlot=2;
			chance.countLObjmin=2;
			chance.countLObjmax=8;
			
			chance.NormalK = 75f;
			chance.countNSlot=1;
			chance.countNObjmin=1;
			chance.countNObjmax=2;
			
			chance.Rare = 10f;
			chance.countRSlot=1;
			chance.countRObjmin=1;
			chance.countRObjmax=2;
			
			break;
		case itemsGrade.Rare:
			
			chance.LowK = 100f;
			chance.countLSlot=2;
			chance.countLObjmin=2;
			chance.countLObjmax=8;
			
			chance.NormalK = 75f;
			chance.countNSlot=2;
			chance.countNObjmin=1;
			chance.countNObjmax=2;
			
			chance.Rare = 50f;
			chance.countRSlot=1;
			chance.countRObjmin=1;
			chance.countRObjmax=2;
			
			break;
		}
		
	}

	public void GenLoot(float percent, int min, int max, itemsGrade grade, int countSlot) {
		for (int i=0; i<countSlot; i++) {
			// Random.Range on ints gives 0 to 99, so a roll passes for percent+1 values: LowK 50
			// means 51% and NormalK 15 means 16%.
			if (Random.Range (0, 100) <= percent) {
				CraftingIngredient ingredient = new CraftingIngredient ();
				List <ItemType> types = new List <ItemType> ();
				if(ItemsSetup.Instance != null)
				{
					foreach (ItemType key in ItemsSetup.Instance.itemsDictionary.Keys) {
						ItemStats stats = ItemsSetup.Instance.itemsDictionary [key];
						if (stats.Grade == grade) { 
							types.Add (key);
						}
					}
					// The pick also overwrites the type field, which ends up holding the last type
					// rolled.
					type = types [Random.Range (0, types.Count)];
					ingredient.type = type;
					// The int upper bound is exclusive: min 2 and max 8 give 2 to 7 items.
					ingredient.count = Random.Range (min,max);

					whatToLoot.Add (ingredient);
				}
			}
		}
		
	}
	
	public void GenAllLoot () {
		GenLoot(chance.LowK, chance.countLObjmin, chance.countLObjmax, itemsGrade.Low, chance.countLSlot);
		
		GenLoot(chance.NormalK, chance.countNObjmin, chance.countNObjmax, itemsGrade.Normal, chance.countNSlot);
		GenLoot(chance.Rare, chance.countRObjmin, chance.countRObjmax, itemsGrade.Rare, chance.countRSlot);
		
	}
	void Start () {
		SetGradeK ();
		if ((doDestroyObject == false) && (own == false))
			GenAllLoot();

		refreshingTimer = refreshingPeriod;

		if (lootsCount > 1 && hasRefreshingPeriod) {
			InvokeRepeating ("SlowUpdate", slowRepeatRate, slowRepeatRate);
		}

		gameObject.tag = "Loot";
	}


	void SlowUpdate () {
		if (lootsCount <= 0) {
			if (doDestroyObject) {
				if (isFinite) {
					Destroy (gameObject);
				}
			} else {
				enabled = false;
			}
		}

		if (!canLoot) {
			refreshingTimer -= slowRepeatRate;
			// With refreshingPeriod 5 and slowRepeatRate 1, the timer reaches 0 on the fifth tick
			// after canLoot was found false.
			if (refreshingTimer <= 0) {
				canLoot = true;
				refreshingTimer = refreshingPeriod;
			}
		}

	}
}
