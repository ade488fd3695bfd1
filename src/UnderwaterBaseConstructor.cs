/*
 * Places new base modules at a door in building mode. SelectModule spawns a preview of the current
 * recipe's building at Source, the anchor set by FPS_nearDoor, then turns and shifts it so the
 * chosen door meets Source. RotateModule steps to another door and rebuilds the preview.
 * BuildModule hands the preview to BuildSaver as the placed module. The object disables itself at
 * start.
 */
using UnityEngine;

public class UnderwaterBaseConstructor : MonoBehaviour
{
    public GameObject CurrentBaseModule;
    GameObject CurrentBaseModuleModel;
    int ConnectedDoor;
    int MaxDoors;
    public bool isVerticalExitTop, isVerticalExitBot;
    public Transform Source;
    Transform CurrentDoor;
    public RecipeDetailsBuildings recipeDetailsBuildings; // указывваю билдинги которые нужно строить
    public FPS_nearDoor fps_nearDoor; // указыаю обьект камер для выхода из строит. режима
    public BuildSaver buildSaver; // сохранитель билдингов

	// Use this for initialization
	void Start ()
    {
        buildSaver = FindObjectOfType<BuildSaver>();
        gameObject.SetActive(false);
	}

    /// <summary>
    /// Keyboard shortcuts: B selects, D and A step the door, Q builds, and T steps then builds.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            SelectModule(0);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            RotateModule(1);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            RotateModule(-1);
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            BuildModule();
        }
        if(Input.GetKeyDown(KeyCode.T))
        {
            RotateModule(1);
            BuildModule();
        }
    }
    public void BuildModule()
    {
        int rand = UnityEngine.Random.Range(0, MaxDoors);
        // Builds nothing without a preview from SelectModule; clearing the reference afterwards
        // keeps the next SelectModule from destroying the placed module.
        if (CurrentBaseModuleModel == null)
        {
            return;
        }
        buildSaver.AddBuild(recipeDetailsBuildings.recipe.result, CurrentBaseModuleModel.transform);
        CurrentBaseModuleModel = null;
    }

    public void SelectModule(int index)
    {
        var type = recipeDetailsBuildings.recipe.result;
        GameObject building = ItemsSetup.Instance.itemsDictionary[type].prefab;
        CurrentBaseModule = building;
        Destroy(CurrentBaseModuleModel);
        CurrentBaseModuleModel = Instantiate(CurrentBaseModule, Source.position, Quaternion.identity);
        SetDoor();
        // Zeroing the rotation first makes the door's world angles equal its angles within the
        // module, and these are then added to Source's.
        CurrentBaseModuleModel.transform.eulerAngles = Vector3.zero;
        CurrentBaseModuleModel.transform.eulerAngles = CurrentDoor.transform.eulerAngles + Source.transform.eulerAngles; // для того чтоб все двери рассматривались как двери расположенные сзади. таким образом против часовой к нам поворачивается задняя дверь
        // offset is the module centre relative to the chosen door. A door at (0,0,2) from the centre
        // gives an offset of (0,0,-2), so the module ends 2 units back and the door sits on Source.
        Vector3 offset = CurrentBaseModuleModel.transform.position - CurrentDoor.position;
        CurrentBaseModuleModel.transform.position = Source.transform.position + offset;
    }

    public void DeleteModule()
    {
    }

    /// <summary>
    /// The exit flags choose the list: a top exit uses the module's bottom doors, a bottom exit its
    /// top doors, otherwise its side doors. ConnectedDoor wraps one step, so with 4 doors 4 becomes
    /// 0 and -1 becomes 3.
    /// </summary>
    void SetDoor()
    {

        if (isVerticalExitTop)
        {
            MaxDoors = CurrentBaseModuleModel.GetComponent<MyDoors>().BotDoors.Length;
        }
        else
            if (isVerticalExitBot)
            {
                MaxDoors = CurrentBaseModuleModel.GetComponent<MyDoors>().TopDoors.Length;
            }
            else
            {
                MaxDoors = CurrentBaseModuleModel.GetComponent<MyDoors>().Doors.Length;
            }

        if (ConnectedDoor > MaxDoors - 1)
        {
            ConnectedDoor = 0;
        }
        if (ConnectedDoor < 0)
        {
            ConnectedDoor = MaxDoors - 1;
        }

        if (isVerticalExitTop)
        {
            CurrentDoor = CurrentBaseModuleModel.GetComponent<MyDoors>().BotDoors[ConnectedDoor].transform;
        }
        else if (isVerticalExitBot)
        {
            CurrentDoor = CurrentBaseModuleModel.GetComponent<MyDoors>().TopDoors[ConnectedDoor].transform;
        }
        else
        {
            CurrentDoor = CurrentBaseModuleModel.GetComponent<MyDoors>().Doors[ConnectedDoor].transform;
        }

    }

    public void RotateModule(int step)
    {
        ConnectedDoor = ConnectedDoor + step;
        SelectModule(0);
    }

}
