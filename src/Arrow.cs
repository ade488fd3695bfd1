/*
 * Fires an arrow toward what the camera centre points at, damages animals it strikes, then sticks
 * to what it hit and is removed after a delay. Shoot aims, detaches and turns on physics;
 * OnCollisionEnter applies damage and freezes the arrow; Update runs the removal timers.
 */
using UnityEngine;
using System.Linq;

public class Arrow : MonoBehaviour {
    public int damage = 20;
    public Collider coll;
    public Rigidbody rbody;
    public ConstantForce force;
    public GameObject parentObject;
    public float destroyTimer = 10f;
    public bool hasHit;
    public Vector3 targetPosition;
    /// <summary>
    /// Starts at -1 and only decreases, so it stays negative; once it drops below -100, about 99
    /// seconds later, Update destroys parentObject: the holder before the shot, the arrow after it.
    /// </summary>
    float lifeTimer;

    void Awake() {
        lifeTimer = -1;
        coll = GetComponent<Collider>();
        rbody = GetComponent<Rigidbody>();
        force = GetComponent<ConstantForce>();
        parentObject = transform.parent.gameObject;
    }
    void Update() {
        lifeTimer -= Time.deltaTime;
        if (hasHit) {
            destroyTimer -= Time.deltaTime;
            if (destroyTimer <= 0f)
                Destroy(parentObject);
        }
        if (lifeTimer < -100) {
            Destroy(parentObject);
        }
    }
    public void Shoot() {
        Transform center = Camera.main.transform;
        RaycastHit[] hits = Physics.RaycastAll(center.position, center.forward, 500f);

        // Takes the nearest hit whose rigidbody is not the player's. If there is none, the arrow
        // keeps its current facing.
        RaycastHit hit = hits.OrderBy(h => h.distance).FirstOrDefault(h =>
                                                h.rigidbody == null ||
                                                h.rigidbody.CompareTag("Player") == false
                                            );
        if (hit.collider != null) {
            transform.parent.LookAt(hit.point);
            Debug.DrawLine(center.position, hit.point, Color.red, 2);
        }

        transform.parent = null;
        Destroy(parentObject);
        parentObject = gameObject;
        // Collider, constant force and dynamic physics are switched on only at release, so the
        // held arrow stays inert.
        coll.enabled = true;
        force.enabled = true;
        rbody.isKinematic = false;
        rbody.interpolation = RigidbodyInterpolation.Interpolate;
    }

    public void OnCollisionEnter(Collision other) {
        if (lifeTimer < 0) {
            if (other.gameObject.tag == "Animal") {
                BotController bot = other.gameObject.GetComponent<BotController>();
                if (bot != null) {
                    // The upper bound is exclusive for integers: a damage of 20 gives 10 to 19.
                    int realdamage = Random.Range(damage / 2, damage);
                    bot.GetHit(realdamage);
                    BotController hitBot = other.gameObject.GetComponent<BotController>();
                    if (hitBot != null && hitBot.gameObject != null)
                        transform.parent = hitBot.gameObject.transform;
                    else
                        transform.parent = other.transform;
                }
            } else {
                transform.parent = other.transform;
            }
            hasHit = true;
            // Zero velocity and a kinematic body keep the arrow fixed in place, so it moves with
            // its new parent.
            coll.enabled = false;
            force.enabled = false;
            rbody.velocity = Vector3.zero;
            rbody.isKinematic = true;
        }

    }
}
