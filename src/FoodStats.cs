/// <summary>
/// An ItemStats that is [Serializable] and adds five float amounts: healing, energy, fulness,
/// oxygen and water.
/// </summary>
[System.Serializable]
public class FoodStats : ItemStats
{
	public float healingAmount;
	public float energyAmount;
	public float fulnessAmount;
	public float oxygenAmount;
	public float waterAmount;
}
