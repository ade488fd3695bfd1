// Stand-in for the Unity engine (UnityEngine): built-in components and assets as plain data holders
// (no physics simulation, rendering or audio); they keep what is set on them so it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
    internal Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>(true);
}

public class BoxCollider : Collider
{
    public Vector3 center, size = Vector3.one;
}

public class Collision
{
    readonly Collider collider;
    public Collision(Collider collider) { this.collider = collider; }
    public GameObject gameObject => collider != null ? collider.gameObject : null;
    public Transform transform => collider != null ? collider.transform : null;
}

public enum RigidbodyConstraints { None }
public enum RigidbodyInterpolation { None, Interpolate }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public bool isKinematic, useGravity = true;
    public RigidbodyConstraints constraints;
    public RigidbodyInterpolation interpolation;
    // Nothing moves the body: forces and torques are taken and dropped.
    public void AddForce(Vector3 force) { }
    public void AddForce(float x, float y, float z) { }
    public void AddTorque(Vector3 torque) { }
    public void AddTorque(float x, float y, float z) { }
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
    public void Play() { playCount++; lastPlayedClip = clip; }
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { playCount++; lastPlayedClip = clip; }
}

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, object> parameters = new();
    [NonSerialized] public string lastTrigger;
    public void SetTrigger(string name) { parameters[name] = true; lastTrigger = name; }
    public void SetInteger(string name, int value) => parameters[name] = value;
    public void SetFloat(string name, float value) => parameters[name] = value;
}

public class Animation : Behaviour
{
    [NonSerialized] string playing;
    public bool Play(string animation) { playing = animation; return true; }
    public void CrossFade(string animation, float fadeLength = 0.3f) => playing = animation;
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
    public Material material;
    // Nothing is drawn: a renderer counts as visible while its object is active.
    public bool isVisible => gameObject.activeInHierarchy;
}
public class MeshRenderer : Renderer { }
public class SkinnedMeshRenderer : Renderer { }
public class MeshFilter : Component { }
public class Material : Object { }
public class Sprite : Object { }
public class Canvas : Behaviour { }
