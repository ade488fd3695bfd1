/*
 * A bar showing current of max: the fill of its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
	public Image fill;
	public int max;
	public int current;

	public void SetMax(int value)
	{
		max = value;
		Show();
	}

	public void SetCurrent(int value)
	{
		current = value;
		Show();
	}

	void Show()
	{
		fill.fillAmount = max > 0 ? (float)current / max : 0f;
	}
}
