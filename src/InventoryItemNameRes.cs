/*
 * Fills the Text on this object once, at Start, with a fixed English label for the referenced
 * item's type, so a later change of inv.type is not shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItemNameRes : MonoBehaviour {
	public InventoryItem inv;
	private Text txt;
	void Start()
	{
		// Needs a Text on the same object and inv assigned before Start runs.
		txt = GetComponent<Text>();
		switch (inv.type)
		{
		case ItemType.Wood:
			txt.text = "Wood";
			break;
		case ItemType.Stone:
			txt.text = "Stone";
			break;
		// Some labels differ from the enum name: Iron shows "Scrap", Bottle shows "Water", BWallWD
		// shows "Door" and BWallWW shows "Window".
		case ItemType.Iron:
			txt.text = "Scrap";
			break;
		// Flower and Stick, like any type without a case, keep whatever text the label already
		// had, while Fists is set to empty.
		case ItemType.Flower:
			break;
		case ItemType.Bottle:
			txt.text = "Water";
			break;
		case ItemType.Fists:
			txt.text = "";
			break;
		case ItemType.PickAxe:
			txt.text = "Pick Axe";
			break;
		case ItemType.Knife:
			txt.text = "Knife";
			break;
		case ItemType.Axe:
			txt.text = "Axe";
			break;
		case ItemType.Flint:
			txt.text = "Flint";
			break;
		case ItemType.Stick:
			break;
		case ItemType.Campfire:
			txt.text = "Campfire";
			break;
		case ItemType.Charcoal:
			txt.text = "Charcoal";
			break;
		case ItemType.AnimalSkin:
			txt.text = "Animal Skin";
			break;
		case ItemType.Fiber:
			txt.text = "Fiber";
			break;
		case ItemType.Hardware:
			txt.text = "Hardware";
			break;
		case ItemType.Fish:
			txt.text = "Fish";
			break;
		case ItemType.Meat:
			txt.text = "Meat";
			break;
		case ItemType.FriedMeat:
			txt.text = "Fried Meat";
			break;
		case ItemType.BFloor:
			txt.text = "Floor";
			break;
		case ItemType.BRoof:
			txt.text = "Roof";
			break;
		case ItemType.BWall:
			txt.text = "Wall";
			break;
		case ItemType.BWallWD:
			txt.text = "Door";
			break;
		case ItemType.BWallWW:
			txt.text = "Window";
			break;
		case ItemType.BTable:
			txt.text = "Big Table";
			break;
		case ItemType.BTableM:
			txt.text = "Table";
			break;
		case ItemType.BTableS:
			txt.text = "Small Table";
			break;
		case ItemType.BStair:
			txt.text = "Stair";
			break;
		case ItemType.BBed:
			txt.text = "Bed";
			break;
		case ItemType.BBox:
			txt.text = "Box";
			break;
		// The three table variants get labels written as single words, unlike the other multi-word
		// names.
		case ItemType.BTableA:
			txt.text = "ChemistryTable";
			break;
		case ItemType.BTableW:
			txt.text = "WeaponTable";
			break;
		case ItemType.BTableB:
			txt.text = "WorkShop";
			break;
		case ItemType.BTorch:
			txt.text = "Torch";
			break;
		case ItemType.BMetalTrap:
			txt.text = "MetalTrap";
			break;
		default:
			break;
		}
	}
}
