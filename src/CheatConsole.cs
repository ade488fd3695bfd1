/*
 * The cheat console: "money N" adds money, "clear" clears the saved data, "win" wins the level.
 */
using System;
using UnityEngine;

public class CheatConsole : MonoBehaviour
{
	public static event Action<int> OnAddMoney;
	public static event Action OnClearPrefs;
	public static event Action OnWinLevel;

	public void Execute(string input)
	{
		string[] words = input.Split(' ');
		switch(words[0])
		{
			case "money": if (words.Length > 1 && int.TryParse(words[1], out int money) && OnAddMoney != null) OnAddMoney(money); break;
			case "clear": if (OnClearPrefs != null) OnClearPrefs(); break;
			case "win": if (OnWinLevel != null) OnWinLevel(); break;
		}
	}
}
