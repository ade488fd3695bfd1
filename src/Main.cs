/*
 * Scene singleton holder: Instance returns the Main already in the scene or, if there is none,
 * creates a "Main" object with this component, logging which case occurred.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
    private static Main instance;

    /// <summary>
    /// A Main created by Instance has no button assigned.
    /// </summary>
    [Header("Кнопки")]
    public GameObject ButtonExitFromVehicle;

    public static Main Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<Main>();
                if (instance == null)
                {
                    GameObject main = new GameObject("Main");
                    instance = main.AddComponent<Main>();
                    Debug.Log("<color=blue>Объект Main создан</color>");
                }
                else
                {
                    Debug.Log("<color=blue>Объект Main уже существует</color>");
                }
            }
            return instance;
        }
    }
}
