/*
 * Tags a rope site and keeps whether its rope is built in PlayerPrefs, under "travel" plus the
 * object name; on load the Rope child is shown when the flag is set.
 */
using UnityEngine;

public class TravelRock : MonoBehaviour {

    void Start() {
        gameObject.tag = "TravelRock";
        if (PlayerPrefs.GetInt("travel" + gameObject.name, 0) == 1) {
            transform.Find("Rope").gameObject.SetActive(true);
        }
    }

    public bool HaveRope() {

        if (PlayerPrefs.GetInt("travel" + gameObject.name, 0) == 1) {
            return true;
        }

        return false;
    }

    public void SetupRope() {
        // Only saves the flag; the Rope child becomes visible at the next Start.
        PlayerPrefs.SetInt("travel" + gameObject.name, 1);
    }
}
