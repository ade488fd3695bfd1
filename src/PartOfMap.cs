/*
 * Floating map-piece pickup that bobs 0.15 units around its start height. When the Player touches
 * it, it plays a sound, shows the map, saves "Mapa"+iPart as 1 in PlayerPrefs and removes itself.
 */
using UnityEngine;

public class PartOfMap : MonoBehaviour 
{
	public int iPart;
	public GameObject mapa;
	public GameObject partmapa;
	public AudioSource coin;
	
	private float elapsed=0;
	
	private float startY;
	
	void Awake () 
	{
		startY = transform.position.y;
	}
	
	void Update () 
	{
		elapsed += Time.deltaTime;
		transform.position = new Vector3 (transform.position.x, startY + Mathf.Sin (elapsed * 7) * 0.15f, transform.position.z);
		
	}
	
	void OnTriggerEnter (Collider col) 
	{
		if(col.CompareTag("Player"))
		{	
			coin.Play ();
			mapa.SetActive (true);
			PlayerPrefs.SetInt ("Mapa" + iPart, 1);
			partmapa.SetActive (false);
			
			Destroy (gameObject);
		}
	}
}
