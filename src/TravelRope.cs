/*
 * Carries the player along a rope between two anchors and adjusts warmth and the saved level
 * count. Travel picks the direction and updates warmth, then starts a coroutine that turns off
 * gravity and raises progress from 0 to 1. Update places the player along the line from that
 * shared progress each frame, and the coroutine finally snaps the player to the target and clears
 * the climb flag.
 */
using UnityEngine;
using System.Collections;

public class TravelRope : MonoBehaviour {

    public bool upper;

    public int upperLevel;

    public GameObject upperPosition;

    public GameObject lowerPosition;

    GameObject from;

    GameObject target;

    /// <summary>
    /// The coroutine writes this value and Update reads it; it is reset to 0 after each trip so the
    /// next trip starts at the beginning.
    /// </summary>
    float progress;

    float startedTime;



    void Start() {
        gameObject.tag = "TravelRope";
        progress = 0f;
    }

    public void Travel(bool toDown) {
        startedTime = Time.time;
        if (toDown) {

            from = upperPosition;
            target = lowerPosition;

            // At level 4 the warmth bar turns off going down and back on going up. Lower ropes
            // multiply resistance by 1.2 going down and divide it going up, so a round trip
            // restores it.
            if (upperLevel == 4) {
                GameController.Instance.playerData.useWarm = false;
                GameController.Instance.playerData.barWarm.gameObject.SetActive(false);
            }
            else if (upperLevel < 4) {
                GameController.Instance.playerData.WarmResistance *= 1.2f;
            }

            // The new level is saved before the increment, so the stored count and the in-memory
            // count agree.
            PlayerPrefs.SetInt("TravelLevel", GameController.Instance.playerData.travelLevel + 1);
            GameController.Instance.playerData.travelLevel++;
        }
        else {
            from = lowerPosition;
            target = upperPosition;

            if (upperLevel == 4) {
                GameController.Instance.playerData.useWarm = true;
                GameController.Instance.playerData.barWarm.gameObject.SetActive(true);
            }
            else if (upperLevel < 4) {
                GameController.Instance.playerData.WarmResistance *= (1f / 1.2f);
            }

            PlayerPrefs.SetInt("TravelLevel", GameController.Instance.playerData.travelLevel - 1);
            GameController.Instance.playerData.travelLevel--;
        }

        StartCoroutine(TravelOnRope());
    }

    IEnumerator TravelOnRope() {
        GameObject.Find("FPSController").GetComponent<Rigidbody>().useGravity = false;
        GameObject.Find("FPSController").transform.position = from.transform.position;

        while (progress < 1) {
            // The sine term keeps each step between 0.0025 and 0.0075, about 0.005 on average, so
            // a trip takes roughly 200 steps of at least 0.01 s each.
            progress += (Mathf.Sin(Time.time - startedTime) + 2) * 0.0025f;
            yield return new WaitForSeconds(0.01f);
        }

        GameObject.Find("FPSController").GetComponent<Rigidbody>().useGravity = true;
        GameObject.Find("FPSController").transform.position = target.transform.position;
        GameController.Instance.isClimb = false;
        progress = 0;
    }

    void Update() {

        if (progress > 0 && progress < 1) {
            Vector3 dir = target.transform.position - from.transform.position;
            GameObject.Find("FPSController").transform.position = from.transform.position + dir * progress;
        }

    }

}
