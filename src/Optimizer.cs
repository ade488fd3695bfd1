/*
 * Activates tagged objects near this object and deactivates distant ones, ignoring height. It
 * checks steps objects per frame in round-robin order over the list gathered at Start.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour
{
	public float dist;
	public int steps;
	public string tag;
	private int index;
	
	private float sqrDistance;
	private float dx;
	private float dz;
		
	private GameObject[] objects;

	void Start ()
	{
		objects = GameObject.FindGameObjectsWithTag(tag);
	}
	void Update () 
	{
		for(int i = 0; i < steps; i++)
		{			
			index++;
			if (index >= objects.Length) 
			{
				index = 0;
			}
			
			if(objects[index] != null)
			{
				dx = transform.position.x - objects [index].transform.position.x;
				dz = transform.position.z - objects [index].transform.position.z;
				sqrDistance = dx * dx + dz * dz;
				// dist is compared with a squared distance, so dist 2500 keeps objects within 50
				// units active.
				if (sqrDistance < dist) 
				{
					if (!objects [index].activeSelf)
					{
						objects [index].SetActive (true);
					}
				} 
				else
				{
					if (objects[index].activeSelf)
					{
						objects [index].SetActive (false);
					}
				}
			}
		}			
	}
}
