/*
 * Lists a module's side, top and bottom doors for attaching modules.
 */
using UnityEngine;

public class MyDoors : MonoBehaviour {

    public GameObject[] Doors;
    public GameObject[] TopDoors;
    public GameObject[] BotDoors;
	// Use this for initialization
	void Start () {
	
	}
	
}
