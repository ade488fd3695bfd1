/*
 * Re-tints the map icons on every enable: translucent grey for sites without a saved rope, white
 * for sites with one.
 */
using UnityEngine;
using UnityEngine.UI;

public class TravelRockMap : MonoBehaviour {

    public GameObject[] icons;

    void OnEnable() {

        for (int i = 0; i < icons.Length; i++) {
            // The key matches TravelRock's only when the icon has the same name as its rock
            // object.
            if (PlayerPrefs.GetInt("travel" + icons[i].name, 0) == 0) {
                icons[i].GetComponent<Image>().color = new Color(0.3f, 0.3f, 0.3f, 0.6f);
            }
            else {
                icons[i].GetComponent<Image>().color = Color.white;
            }
        }

    }
}
