/*
 * Records placed buildings (type, position, rotation) in PlayerPrefs and builds them again from the
 * ItemsSetup prefabs when the scene starts.
 */
using UnityEngine;
using System;
using System.Globalization;

public class BuildSaver : MonoBehaviour
{
	void Start()
	{
		int count = PlayerPrefs.GetInt("BuildCount", 0);
		for(int i = 0; i < count; i++)
		{
			float[] v = Array.ConvertAll(PlayerPrefs.GetString("Build" + i).Split(';'), s => float.Parse(s, CultureInfo.InvariantCulture));
			GameObject prefab = ItemsSetup.Instance.itemsDictionary[(ItemType)(int)v[0]].prefab;
			Instantiate(prefab, new Vector3(v[1], v[2], v[3]), Quaternion.Euler(v[4], v[5], v[6]));
		}
	}

	public void AddBuild(ItemType type, Transform tr)
	{
		int i = PlayerPrefs.GetInt("BuildCount", 0);
		Vector3 p = tr.position;
		Vector3 r = tr.eulerAngles;
		PlayerPrefs.SetString("Build" + i, string.Format(CultureInfo.InvariantCulture, "{0};{1};{2};{3};{4};{5};{6}", (int)type, p.x, p.y, p.z, r.x, r.y, r.z));
		PlayerPrefs.SetInt("BuildCount", i + 1);
	}
}
