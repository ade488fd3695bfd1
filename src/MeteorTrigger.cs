/*
 * Shows the meteor at most once: each player entry rolls 0 to 99 and passes on 71 or more, about
 * 29 percent, and a PlayerPrefs flag blocks later rolls.
 */
using UnityEngine;

public class MeteorTrigger : MonoBehaviour {

    public GameObject meteor;

    void OnTriggerEnter(Collider other) {

        if (other.CompareTag("Player") && PlayerPrefs.GetInt("Meteor", 0) == 0 && Random.Range(0, 100) > 70) {
            meteor.SetActive(true);
            PlayerPrefs.SetInt("Meteor", 1);
        }

    }
}
