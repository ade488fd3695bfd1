/*
 * The bed: sleeping passes the night behind the faders, to the next morning, and restores energy.
 */
using UnityEngine;
using System.Collections;

public class Sleeping : MonoBehaviour
{
	public float sleepTime = 3f;

	public void Sleeeep()
	{
		StartCoroutine(Sleep());
	}

	IEnumerator Sleep()
	{
		GameController gc = GameController.Instance;
		gc.textSleeping.SetActive(true);
		gc.faderBlack1.enabled = true;
		gc.faderBlack2.enabled = true;
		yield return new WaitForSeconds(sleepTime);
		DayNightSurvival dayNight = DayNightSurvival.Instance;
		if(dayNight.stime > dayNight.offsetDayInGrad)
		{
			gc.Day++;
		}
		dayNight.stime = dayNight.offsetDayInGrad;
		gc.playerData.energyCurrent = gc.playerData.energyMax;
		gc.textSleeping.SetActive(false);
		gc.faderBlack1.enabled = false;
		gc.faderBlack2.enabled = false;
	}
}
