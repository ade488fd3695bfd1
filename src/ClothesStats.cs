/// <summary>
/// Clothing's item figures: its slot and what wearing it adds.
/// </summary>
[System.Serializable]
public class ClothesStats : ItemStats
{
	public Slot slot;
	public float AddHealth;
	public float AddEnergy;
	public float AddWarm;
	public float WarmCoaf;
	public float DamageResistance;
	public int BagSlotAdd;
}
