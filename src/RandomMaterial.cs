/*
 * At start, gives the target's skinned mesh renderer one material picked at random from mats.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
  public Material[] mats;
  public GameObject target;

  void Start()
  {
    target.GetComponent<SkinnedMeshRenderer>().material = mats[Random.Range(0, mats.Length)];
  }
}
