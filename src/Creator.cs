/*
 * Places a new building: while placing, obj stays in front of the player; Create() puts it there,
 * uses one objtype and records it with BuildSaver; CancelCreate() discards it.
 */
using UnityEngine;

public class Creator : MonoBehaviour
{
	public GameObject obj;
	public ItemType objtype;
	public float distance = 3f;

	public void UpdateObj2(GameObject go, buildMode buildMode)
	{
		if(obj != null)
		{
			Destroy(obj);
		}
		obj = go;
	}

	void Update()
	{
		if(obj != null)
		{
			Transform player = GameController.Instance.playerTransform;
			obj.transform.position = player.position + player.forward * distance;
		}
	}

	public void Create()
	{
		if(obj != null)
		{
			GameController.Instance.ConsumeItem(objtype);
			GameController.Instance.buildsaver.AddBuild(objtype, obj.transform);
			obj = null;
		}
		HideButtons();
	}

	public void CancelCreate()
	{
		if(obj != null)
		{
			Destroy(obj);
			obj = null;
		}
		HideButtons();
	}

	void HideButtons()
	{
		GameController.Instance.btnCreator.transform.localScale = Vector3.zero;
		GameController.Instance.btnCreatorCancel.transform.localScale = Vector3.zero;
		GameController.Instance.Slider.transform.localScale = Vector3.zero;
	}
}
