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
			case "money": OnAddMoney?.Invoke(int.Parse(words[1])); break;
			case "clear": OnClearPrefs?.Invoke(); break;
			case "win": OnWinLevel?.Invoke(); break;
		}
	}
}
