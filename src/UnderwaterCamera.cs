/*
 * Tells whether the camera is below the water surface.
 */
using UnityEngine;

public class UnderwaterCamera : MonoBehaviour
{
	public Transform water;
	public bool isUnder;

	void Update()
	{
		isUnder = transform.position.y < water.position.y;
	}
}
