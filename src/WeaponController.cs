/*
 * The player's weapons and tools: which one is current, the bullets shown for it, its melee trigger,
 * and closing the inventory back to play.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{
	public Weapon[] weapons;
	public int currentWeaponId;
	public ItemType currentWeaponType;
	public GameObject playingPanel;
	public GameObject BoxPanel;
	public Collider meleeTrigger;

	// The index of the weapon of that type; the first weapon (the fists) when none is.
	public int GetNumber(ItemType type)
	{
		for(int i = 0; i < weapons.Length; i++)
		{
			if(weapons[i].itemType == type)
			{
				return i;
			}
		}
		return 0;
	}

	public void ChangeWeaponTo(ItemType type)
	{
		currentWeaponId = GetNumber(type);
		currentWeaponType = type;
		GameController.Instance.playerData.numberofweapon = currentWeaponId;
		UpdateBullet();
	}

	public void CloseInventory()
	{
		GameController.Instance.inventorypanel.SetActive(false);
		BoxPanel.SetActive(false);
		playingPanel.SetActive(true);
		GameController.Instance.SetPause(false);
	}

	public void UpdateBullet()
	{
		GameController.Instance.playerData.UpdateWeaponBullet();
	}

	public void SwitchMeleeTrigger(bool on)
	{
		meleeTrigger.enabled = on;
	}
}
