/*
 * Tracks whether the player is still in play, loads saved money, passes hits on to PlayerData and
 * ends the round with the win or lose screen. The isActive flag is cleared by Death, Win and Lose,
 * and PlayerData.UpdateHealth only calls Death while it is set, so death is handled once. Trigger
 * enter and exit handlers write matching state into the GameController singleton for water, loot,
 * campfire, rope and rock zones, so the on-screen buttons follow where the player stands. Ending a
 * round sets Time.timeScale to 0, which also stops PlayerData from raising Death again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerController : MonoBehaviour {
    public AudioSource getHitSound;
    public bool isActive;
    public int money;
    public Text[] wtxt;
    private WeaponController weaponController;
    public PlayerData playerData;
    private bool inWater;
    public float weight;
    public FirstPersonController fps;
    public bool inboat;

    // Use this for initialization
    void Start () {
        // Read by PlayerData.UpdateHealth before it calls Death; set back to false when the round
        // ends.
        isActive = true;

        weaponController = GetComponent<WeaponController>();

        // A first run with no saved "money" key starts with 300.
        money = PlayerPrefs.HasKey("money") == false ? 300 : PlayerPrefs.GetInt("money");
        UpdateScore ();
    }

    /// <summary>
    /// Goes straight to ChangeHealth, so player resistance is not applied here, unlike
    /// PlayerData.ApplyDamage.
    /// </summary>
    public void GetHit (float damage) {
        getHitSound.Play();
        playerData.ChangeHealth(-damage);
    }

    public void UpdMissionGUI () {}
    public void UpdateScore () {
    }

    IEnumerator UpdateWGUIALL () {
        yield return new WaitForSeconds (0.25f);
        // Each label shows loaded rounds over spare rounds, for example 12 loaded and 5 mags of 30
        // gives "12/150"; wtxt and weapons need at least seven entries.
        for (int i = 0; i < 7; i++) {
            wtxt[i].text = weaponController.weapons[i].bulletsInMag.ToString() + "/" + (weaponController.weapons[i].bulletsMag * weaponController.weapons[i].bulletsMagSize).ToString();
        }
    }
    public void UpdateWGUI () {
        // Refreshes only the label of the currently selected weapon, in the same "loaded/spare"
        // format.
        wtxt[weaponController.currentWeaponId].text = weaponController.weapons[weaponController.currentWeaponId].bulletsInMag.ToString() + "/" + (weaponController.weapons[weaponController.currentWeaponId].bulletsMag * weaponController.weapons[weaponController.currentWeaponId].bulletsMagSize).ToString();
    }
    void Update () {
        // Runs on every 20th frame, so about three times a second at 60 frames per second.
        if (Time.frameCount % 20 == 0) {
            UpdateMissionGUI ();
            WaterSlowUpd ();
        }
    }

    public void UpdateMissionGUI () {}

    public void Death () {
        isActive = false;
        // The threshold is the score rounded down to a multiple of 200, plus 500: scores 450 gives
        // (int)2.25 = 2, so 500 + 400 = 900.
        GameController.Instance.scoresToNewLife = 500 + 200 * (int) (GameController.Instance.scores / 200f);
        GameController.Instance.textToNewLife.text = GameController.Instance.scoresToNewLife.ToString ();
        Debug.LogWarning("YOU DIE!");
        // Needs an active object named "sndDie" with an AudioSource in the scene.
        GameObject.Find("sndDie").GetComponent<AudioSource>().Play();
        Analytics.Flurry.Instance.EndLogEvent ("timed-event");
        ZaXAPISDXt6285cL4009wZxMhgQ9168bRx.Instance.pSetEventStr("Death");
        // Death finishes through Lose, so both paths show the same lose screen.
        Lose ();
    }

    public void HideGameGUI () {
        GameObject.Find("Game").SetActive(false);
    }

    public void Win () {
        isActive = false;
        Debug.LogWarning("YOU WIN!");
        GameController.Instance.ScreenWin.SetActive(true);
        // Whether the totem panel shows is taken from a static flag on another class.
        GameController.Instance.panelTotem.SetActive(vMJv7596wiEut41972783TlrMNSyujAgoU.Ads);
        GameController.Instance.HideJOY ();
        // Freezing time also pauses everything driven by scaled time until timeScale is raised
        // again.
        Time.timeScale = 0;
    }

    public void Lose () {
        isActive = false;
        Debug.LogWarning("YOU LOSE!");
        GameController.Instance.ScreenLose.SetActive(true);
        GameController.Instance.panelTotem.SetActive(vMJv7596wiEut41972783TlrMNSyujAgoU.Ads);
        GameController.Instance.HideJOY ();
        Time.timeScale = 0;
    }

    public void StopAll () {}
    public void StartAll () {}


    public void WaterSlowUpd () {
    }
    public void OnTriggerEnter (Collider Coll) {
        if (Coll.gameObject.layer == LayerMask.NameToLayer ("Water")) {
            inWater = true;
        }
        if (Coll.CompareTag ("Loot")) {
            GameController.Instance.ProcessLoot (Coll, true);
        }
        if (Coll.CompareTag ("Campfire")) {
            GameController.Instance.canCook = true;
            GameController.Instance.CookButton.SetActive (true);
        }
        if (Coll.CompareTag ("TravelRope")) {
            TravelRope rope = Coll.GetComponent<TravelRope> ();
            // True when the player is nearer the upper anchor: distances 2 to the top and 8 to the
            // bottom give true, so only the down button shows.
            bool atTop = Vector3.Distance (transform.position, rope.upperPosition.transform.position) < Vector3.Distance (transform.position, rope.lowerPosition.transform.position);
            // Kept so the GameController knows which rope the up and down buttons act on.
            GameController.Instance.travelRopeInRange = Coll;
            GameController.Instance.btnRopeDown.SetActive (atTop);
            GameController.Instance.btnRopeUp.SetActive (!atTop);
        }
        if (Coll.CompareTag ("TravelRock")) {
            GameController.Instance.travelRockInRange = Coll;
            // The rope button shows only while the rock has no rope attached.
            GameController.Instance.btnRope.SetActive (!Coll.GetComponent<TravelRock> ().HaveRope ());
        }
    }

    /// <summary>
    /// Mirrors OnTriggerEnter, clearing the stored references and hiding the buttons each zone
    /// turned on.
    /// </summary>
    public void OnTriggerExit (Collider Coll) {
        if (Coll.gameObject.layer == LayerMask.NameToLayer ("Water")) {
            inWater = false;
        }
        if (Coll.CompareTag ("Loot")) {
            GameController.Instance.ProcessLoot (Coll, false);
        }
        if (Coll.CompareTag ("Campfire")) {
            GameController.Instance.canCook = false;
            GameController.Instance.CookButton.SetActive (false);
        }
        if (Coll.CompareTag ("TravelRope")) {
            GameController.Instance.travelRopeInRange = null;
            GameController.Instance.btnRopeDown.SetActive (false);
            GameController.Instance.btnRopeUp.SetActive (false);
        }
        if (Coll.CompareTag ("TravelRock")) {
            GameController.Instance.travelRockInRange = null;
            GameController.Instance.btnRope.SetActive (false);
        }
    }

    public void StartGame () {
        // Clears every position and rotation lock on the body, letting physics move the player
        // freely.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
    }
}
