/*
 * Hides the assigned Door when a collider tagged door enters this trigger; nothing here shows it
 * again.
 */
using UnityEngine;

public class DoorActivator : MonoBehaviour {

    public GameObject Door;
    public bool DebugMe = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider other)
    {
        if (DebugMe) Debug.Log(other.name);
        if (other.CompareTag("door"))
        {
            Door.SetActive(false);
            
        }
    }
}
