/*
 * Switches rain particles and sound between random on and off spells and keeps the emitter above
 * the camera. While rain is on, the particles stop whenever the underwater camera reports the view
 * is under water. Because the integer Random.Range excludes its top value, on spells last 30 to
 * 179 whole seconds.
 */
using UnityEngine;

public class Rain : MonoBehaviour
{
  public Transform trCamera;
  public ParticleSystem prain;
  public ParticleSystem prain2;
  public AudioSource aus;
  public UnderwaterCamera underwater;

  public bool on = true;
  private float elapsed;
  public float timer = 0.25f;

  void Awake()
  {
    underwater = FindObjectOfType<UnderwaterCamera>();
    // Replaces any value set in the inspector with 30 to 179 whole seconds.
    timer = UnityEngine.Random.Range(30, 180);
  }

  void Update()
  {
    elapsed += Time.deltaTime;
    if (on)
    {

      if (underwater.isUnder)
      {
        this.prain.Stop();
        this.prain2.Stop();
        this.prain.enableEmission = false;
        this.prain2.enableEmission = false;
        this.prain.gameObject.SetActive(false);
      }
      else
      {
        this.prain.gameObject.SetActive(true);
        this.prain.Play();
        this.prain2.Play();
        this.prain.enableEmission = true;
        this.prain2.enableEmission = true;
      }
      // Follows the camera on x and z at a fixed height of 195.
      this.prain.transform.position = new Vector3(this.trCamera.position.x, 195, this.trCamera.position.z);
      this.aus.volume = 1;
      if (elapsed >= timer)
      {
        elapsed = 0;
        timer = UnityEngine.Random.Range(30, 180);
        this.prain.enableEmission = false;
        this.prain2.enableEmission = false;
        on = false;
      }
    }
    else
    {
      if (elapsed >= timer)
      {
        elapsed = 0;
        // Dry spells last 30 to 59 whole seconds.
        timer = UnityEngine.Random.Range(30, 60);
        on = true;
        this.prain.enableEmission = true;
        this.prain2.enableEmission = true;
      }
      // The sound is muted while the rain is off and set back to full volume on the next frame it
      // is on.
      this.aus.volume = 0;
    }
  }
}
