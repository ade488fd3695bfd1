/*
 * The on-screen picture of the equipped tool.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsStrenght : MonoBehaviour
{
	private static WeaponsStrenght _instance;
	/// <summary>
	/// Found by FindObjectOfType on first use and cached; while none exists it returns null and
	/// searches again on each call.
	/// </summary>
	public static WeaponsStrenght Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = FindObjectOfType<WeaponsStrenght>();
			}
			return _instance;
		}
	}

	public ScreenItem screenItem;

	[System.Serializable]
	public class ScreenItem
	{
		public Image ToolImage;
	}
}
