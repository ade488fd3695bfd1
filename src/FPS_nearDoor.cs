/*
 * Sits on the player and tracks how many door triggers the player stands in, plus the side and
 * identity of the latest one. From these it shows the enter, exit and build buttons. When those
 * buttons are pressed it teleports the player to the opposite trigger, or switches to the building
 * camera aimed at the door's anchor for UnderwaterBaseConstructor.
 */
using UnityEngine;

public class FPS_nearDoor : MonoBehaviour
{
    private static FPS_nearDoor _instance;
    /// <summary>
    /// With no instance in the scene, it logs a red message and falls back to a new bare object.
    /// </summary>
    public static FPS_nearDoor Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<FPS_nearDoor>();
                if (_instance == null)
                {
                    Debug.Log("<color=red>THIS IS WRONG AND SHOULD NOT NEVER HAPPENED!!!</color>");
                    GameObject _go = new GameObject("FPS_nearDoor");
                    _instance = _go.AddComponent<FPS_nearDoor>();
                }
            }
            return _instance;
        }
    }

    public bool insideBase;
    public GameObject button_ExitBase;
    public GameObject button_EnterBase;
    public GameObject button_Build;
    public GameObject BaseConstructionPanel;
    public int DoorsAround;
    SwimmingController swimmingController;
    public FPS_DoorTrigger CurrentDoorTrigger;
    public GameObject FPSCamera;
    public GameObject ConstructingCamera;
    public Transform FPSCameraNormalPosition;
    public Transform FPSCameraBuildingMode;
    public UnderwaterBaseConstructor UBC;

    void Awake()
    {
        swimmingController = GetComponent<SwimmingController>();
    }

	void Update () {
	
	}

    /// <summary>
    /// Needs CurrentDoorTrigger, because the anchor is the DoorExitDirection under that trigger's
    /// grandparent, which is passed to UBC as Source.
    /// </summary>
    public void SetBuildingMode()
    {
        FPSCamera.SetActive(false);
        ConstructingCamera.SetActive(true);
        UBC.Source = CurrentDoorTrigger.transform.parent.parent.GetComponentInChildren<DoorExitDirection>().transform;
        ConstructingCamera.transform.LookAt(UBC.Source);
    }

    /// <summary>
    /// The side comes from the latest report: entering an inside trigger takes the counter from 0
    /// to 1, sets insideBase and shows Exit and Build. The reporting trigger becomes current even
    /// on exit, so it stays the teleport origin.
    /// </summary>
    public void ChangeDoorsCounter(int amount, bool external, FPS_DoorTrigger fps_doorTrigger)
    {
        DoorsAround += amount;
        insideBase = !external;
        ActivateButtons();
        CurrentDoorTrigger = fps_doorTrigger;
    }

    void ActivateButtons()
    {
        if (DoorsAround > 0)
        {
            if (insideBase)
            {
                button_ExitBase.SetActive(true);
                button_EnterBase.SetActive(false);
            }
            else
            {
                button_ExitBase.SetActive(false);
                button_EnterBase.SetActive(true);
            }
        }
        else
        {
            button_EnterBase.SetActive(false);
            button_ExitBase.SetActive(false);
            // Resetting to zero stops extra exits from pushing the counter negative.
            DoorsAround = 0;
        }

        // Build is shown only together with Exit, that is, from inside the base.
        button_Build.SetActive(button_ExitBase.activeSelf);
    }


    public void BTN_ExitBuildingMode()
    {
        FPSCamera.SetActive(true);
        ConstructingCamera.SetActive(false);
    }
    public void BTN_BuildingMode()
    {
        BaseConstructionPanel.SetActive(true);
        SetBuildingMode();
    }
    /// <summary>
    /// Moves the player to the trigger across the door and cancels any creation in progress, which
    /// needs a Creator in the scene.
    /// </summary>
    public void BTN_ExitStation()
    {
        swimmingController.inWater = true;
        transform.position = CurrentDoorTrigger.oppositeSide.transform.position;
        FindObjectOfType<Creator>().CancelCreate();
    }

    public void BTN_EnterStation()
    {
        swimmingController.inWater = false;
        transform.position = CurrentDoorTrigger.oppositeSide.transform.position;

    }

}
