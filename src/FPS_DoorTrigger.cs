/*
 * One of a door's two triggers, inside and outside. It reports the player's entries and exits to
 * FPS_nearDoor and names the trigger on the other side as the teleport target.
 */
using UnityEngine;

public class FPS_DoorTrigger : MonoBehaviour {
    public bool isExternal = false;

    FPS_nearDoor fps_nearDoor;

    public FPS_DoorTrigger oppositeSide;
    bool PlayerInside = false;
	// Use this for initialization
	void Start () {

        // Needs both triggers under one parent. If the first one found is on the other side, it is
        // the partner; otherwise the second is. For example, [self inside, outside] picks the
        // outside one.
        FPS_DoorTrigger[] doorTriggers = transform.parent.GetComponentsInChildren<FPS_DoorTrigger>();

        if (doorTriggers[0].isExternal != isExternal)
        {
            oppositeSide = doorTriggers[0];
        }
        else
        {
            oppositeSide = doorTriggers[1];
        }
    }

    void Awake()
    {
        fps_nearDoor = FindObjectOfType<FPS_nearDoor>();
    }

    /// <summary>
    /// Reports an exit when disabled with the player inside, so the door counter does not stay
    /// raised.
    /// </summary>
    void OnDisable()
    {
        if (PlayerInside)
        {
            FPS_nearDoor.Instance.ChangeDoorsCounter(-1, isExternal, this);
            PlayerInside = false;
        }
    }

	void OnTriggerEnter (Collider other)
    {
        if (other.CompareTag("Player"))
        {
            FPS_nearDoor.Instance.ChangeDoorsCounter(+1, isExternal, this);
            PlayerInside = true;
        }
        if(isExternal)
        {
        }
	}

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            FPS_nearDoor.Instance.ChangeDoorsCounter(-1, isExternal, this);
            PlayerInside = false;
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
