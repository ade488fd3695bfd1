/*
 * The health bar of the bot that was hit last.
 */
using UnityEngine;

public class StatBarEnemyHP : StatBar
{
	private static StatBarEnemyHP _instance;
	public static StatBarEnemyHP Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<StatBarEnemyHP>();
			}
			return _instance;
		}
	}

	public void ShowHP(float current, float max)
	{
		SetMax((int)max);
		SetCurrent((int)current);
	}
}
