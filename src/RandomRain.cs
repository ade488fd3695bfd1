/*
 * Flips the sibling Rain component's on flag after each random interval. On spells last 20 to 60
 * s; off spells last 60 to 240 s and stop the particle emission at once.
 */
using UnityEngine;

public class RandomRain : MonoBehaviour
{
  public float timer = 60f;
  private float elapsed;

  private Rain rain;

  void Awake()
  {
    rain = GetComponent<Rain>();
  }

  void Update()
  {
    elapsed += Time.deltaTime;
    if (elapsed > timer)
    {
      elapsed = 0;
      rain.on = !rain.on;
      if(rain.on)
      {
       timer = UnityEngine.Random.Range(20f, 60f);
      }
      else
      {
       timer = UnityEngine.Random.Range(60f, 240f);
       rain.prain.enableEmission = false;
       rain.prain2.enableEmission = false;
      }
    }
  }
}
