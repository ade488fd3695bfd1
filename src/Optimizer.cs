using UnityEngine;

public class Optimizer : MonoBehaviour
{
	public float dist;
	public int steps;
	public string tag;
	private int x;
	
	private float d;
	private float dx;
	private float dy;
		
	private GameObject[] gos;

	void Start ()
	{
		gos = GameObject.FindGameObjectsWithTag(tag);
	}
	void Update () 
	{
		for(int i = 0; i < steps; i++)
		{			
			x++;
			if (x >= gos.Length) 
			{
				x = 0;
			}
			
			if(gos[x] != null)
			{
				dx = transform.position.x - gos [x].transform.position.x;
				dy = transform.position.z - gos [x].transform.position.z;
				d = dx * dx + dy * dy;
				if (d < dist) 
				{
					if (!gos [x].activeSelf)
					{
						gos [x].SetActive (true);
					}
				} 
				else
				{
					if (gos[x].activeSelf)
					{
						gos [x].SetActive (false);
					}
				}
			}
		}			
	}
}
