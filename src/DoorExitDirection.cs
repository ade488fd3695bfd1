/*
 * Marker whose transform FPS_nearDoor uses as the anchor for new modules.
 */
using UnityEngine;

public class DoorExitDirection : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
}
