/*
 * Moves and turns this map marker each frame, and on enable, from the world x and z position and
 * the yaw of the "FPSController" object.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapaPosition : MonoBehaviour
{
	private Transform tr;
	private Transform playerTransform;
	private RectTransform rt;

	public float cx = -88f;
	public float cy = 43.5f;

	public float kx = -0.54473686f;
	public float ky = 0.54210526f;

	void Awake ()
	{
		tr = transform;
		playerTransform = GameObject.Find("FPSController").transform;
	}
	
	void Update () 
	{
		// Linear mapping: a player at x 100, z 0 gives local x 100*-0.5447-88 ≈ -142.5 and y 43.5;
		// the marker's z angle is the negated yaw.
		tr.localPosition = new Vector3(playerTransform.position.x*kx + cx, playerTransform.position.z*ky+cy, 0);
		tr.localEulerAngles = new Vector3(0,0, -playerTransform.localEulerAngles.y);
	}
	void OnEnable () 
	{
		tr.localPosition = new Vector3(playerTransform.position.x*kx + cx, playerTransform.position.z*ky+cy, 0);
		tr.localEulerAngles = new Vector3(0,0,-playerTransform.localEulerAngles.y);
	}
}
