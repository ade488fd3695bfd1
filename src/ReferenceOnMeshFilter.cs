/*
 * Holds a MeshFilter together with position, rotation and scale offset vectors.
 */
using UnityEngine;

public class ReferenceOnMeshFilter : MonoBehaviour
{
  public MeshFilter Mesh;
  public Vector3 offsetPosition;
  public Vector3 offsetRotation;
  public Vector3 offsetScale;
}
