/*
 * Exposes a MeshFilter reference for other components to read.
 */
using UnityEngine;

public class PrefabMesh : MonoBehaviour
{
  public MeshFilter mesh;
}
