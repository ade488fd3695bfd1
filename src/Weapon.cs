/// <summary>
/// A [Serializable] record of one weapon: its item type, bullet counts and durability, so that a
/// Weapon[] field serializes.
/// </summary>
[System.Serializable]
public class Weapon
{
	public ItemType itemType;
	public int bulletsMagSize;
	public int bulletsMag;
	public int bulletsInMag;
	public float Durability;
	public float DurabilityMax;
}
