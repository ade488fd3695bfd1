// Stand-in for the Unity engine (UnityEngine): built-in components and assets as plain data holders
// (no physics simulation, rendering or audio); they keep what is set on them so it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
    public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>(true);
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;
}

public class Collision
{
    public Collision(Collider collider) { this.collider = collider; }
    public Collider collider { get; }
    public GameObject gameObject => collider != null ? collider.gameObject : null;
    public Transform transform => collider != null ? collider.transform : null;
    public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
}

[Flags]
public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic, useGravity = true;
    public RigidbodyConstraints constraints;
    public RigidbodyInterpolation interpolation;
    // Sums of the forces and torques added so far (nothing moves the body).
    [NonSerialized] public Vector3 addedForce, addedTorque;
    public void AddForce(Vector3 force) => addedForce += force;
    public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    public void AddTorque(Vector3 torque) => addedTorque += torque;
    public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
}

public class ConstantForce : Behaviour { }

public class Camera : Behaviour
{
    // The first enabled camera on an active scene object tagged "MainCamera".
    public static Camera main
    {
        get
        {
            foreach (var g in Engine.scene)
                if (g.tag == "MainCamera" && g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is Camera cam && cam.isEnabled) return cam;
            return null;
        }
    }
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1f;
    [NonSerialized] public int playCount;
    [NonSerialized] public AudioClip lastPlayedClip;
    public bool isPlaying { get; private set; }
    public void Play() { isPlaying = true; playCount++; lastPlayedClip = clip; }
    public void Stop() => isPlaying = false;
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { playCount++; lastPlayedClip = clip; }
}

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, object> parameters = new();
    [NonSerialized] public string lastTrigger;
    public void SetTrigger(string name) { parameters[name] = true; lastTrigger = name; }
    public void ResetTrigger(string name) => parameters[name] = false;
    public void SetBool(string name, bool value) => parameters[name] = value;
    public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
    public void SetInteger(string name, int value) => parameters[name] = value;
    public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
    public void SetFloat(string name, float value) => parameters[name] = value;
    public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
}

public class Animation : Behaviour
{
    [NonSerialized] string playing;
    public bool isPlaying => playing != null;
    public bool IsPlaying(string name) => playing == name;
    public bool Play(string animation) { playing = animation; return true; }
    public void CrossFade(string animation, float fadeLength = 0.3f) => playing = animation;
    public void Stop() => playing = null;
}

public class ParticleSystem : Component
{
    public bool enableEmission = true;
    public bool isPlaying { get; private set; }
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material;
    // Nothing is drawn: a renderer counts as visible while it is enabled on an active object.
    public bool isVisible => enabled && gameObject.activeInHierarchy;
}
public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer { }
public class MeshFilter : Component { }
public class Material : Object { }
public class Sprite : Object { }
public class Canvas : Behaviour { }
