/*
 * Whether the player is in the water (outside the base); saved as "inWater".
 */
using UnityEngine;

public class SwimmingController : MonoBehaviour
{
	private static SwimmingController _instance;
	public static SwimmingController Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<SwimmingController>();
			}
			return _instance;
		}
	}

	public bool inWater;

	void Awake()
	{
		inWater = PlayerPrefs.GetInt("inWater", 0) == 1;
	}
}
