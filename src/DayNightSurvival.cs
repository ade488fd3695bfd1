/*
 * Turns the sun with game time: stime is its angle in degrees (0 sunrise, 90 noon, 270 midnight),
 * time the daylight from 0 to 1. Each full turn is a new day.
 */
using UnityEngine;

public class DayNightSurvival : MonoBehaviour
{
	private static DayNightSurvival _instance;
	public static DayNightSurvival Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<DayNightSurvival>();
			}
			return _instance;
		}
	}

	public float stime;
	public float offsetDayInGrad = 30f;
	public float dayLength = 600f;
	public float time;

	void Update()
	{
		stime += 360f * Time.deltaTime / dayLength;
		if(stime >= 360f)
		{
			stime -= 360f;
			GameController.Instance.Day++;
		}
		time = (Mathf.Sin(stime * Mathf.Deg2Rad) + 1f) / 2f;
		transform.rotation = Quaternion.Euler(stime, 0f, 0f);
	}
}
