// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// coroutine yield instructions and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// <summary>
/// Unity-style null checks rest on Alive: the equality operators and the bool conversion treat
/// destroyed objects, and components with no GameObject, as null. Destroying, instantiating, adding
/// components and enabling hand off to Engine, while scene lookups scan Engine.scene and each
/// object's component list.
/// </summary>
public class Object
{
    static int nextId;
    internal int id = ++nextId;
    internal bool destroyed, dying;
    string objName = "";

    public string name { get => GetName(); set => SetName(value); }
    internal virtual string GetName() => objName;
    internal virtual void SetName(string v) => objName = v ?? "";
    internal virtual bool Alive => !destroyed;

    public override string ToString() => Alive ? name + " (" + GetType().FullName + ")" : "null";
    public override bool Equals(object o) => o is Object b ? this == b : o == null && !Alive;
    public override int GetHashCode() => id;

    // A destroyed object (or a component never added to a GameObject) compares equal to null.
    public static bool operator ==(Object a, Object b)
    {
        bool an = a is null || !a.Alive, bn = b is null || !b.Alive;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    internal Object CloneShallow()
    {
        var o = (Object)MemberwiseClone();
        o.id = ++nextId;
        o.objName = objName + "(Clone)";
        return o;
    }

    // Carried out at the end of the frame (after t seconds of game time).
    public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object =>
        (T)Engine.Instantiate(original, parent, false, position, rotation);

    // Active scene objects only; subclasses and interfaces match.
    public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    public static Object FindObjectOfType(Type type) =>
        Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
}

public class Component : Object
{
    internal GameObject go;
    internal long seq;

    internal override bool Alive => !destroyed && go != null;
    internal override string GetName() => go != null ? go.name : base.GetName();
    internal override void SetName(string v) { if (go != null) go.name = v; else base.SetName(v); }

    public GameObject gameObject => go;
    public Transform transform => go?.transform;
    public string tag { get => go.tag; set => go.tag = value; }
    public bool CompareTag(string tag) => go.CompareTag(tag);
    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
}

public class Behaviour : Component
{
    internal bool isEnabled = true;
    // Setting it on a MonoBehaviour calls OnEnable/OnDisable.
    public bool enabled
    {
        get => isEnabled;
        set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) Engine.Refresh(mb); }
    }
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started, onEnabled;

    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
    public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

    public static void print(object message) => Debug.Log(message);
}

public sealed class GameObject : Object
{
    internal readonly List<Component> components = new();
    internal Transform tr;
    internal bool activeFlag = true, isAsset;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        tr = new Transform();
        Engine.Attach(this, tr);
        Engine.scene.Add(this);
    }

    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public Transform transform => tr;
    public bool activeSelf => activeFlag;
    public bool activeInHierarchy => activeFlag && (tr.par == null || tr.par.go.activeInHierarchy);

    public void SetActive(bool value)
    {
        if (activeFlag == value) return;
        activeFlag = value;
        Engine.RefreshTree(this);
    }

    public bool CompareTag(string tag) => this.tag == tag;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
    // Inactive objects are skipped unless includeInactive.
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var list = new List<T>();
        Collect(this, list, includeInactive);
        return list.ToArray();
    }
    static void Collect<T>(GameObject g, List<T> list, bool includeInactive)
    {
        if (!includeInactive && !g.activeInHierarchy) return;
        list.AddRange(g.components.OfType<T>());
        foreach (var ch in g.tr.children) Collect(ch.go, list, includeInactive);
    }
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (var t = tr; t != null; t = t.par)
            if ((includeInactive || t.go.activeInHierarchy) && t.go.components.OfType<T>().Any()) return t.go.GetComponent<T>();
        return default;
    }

    // Active scene objects only.
    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    /// <summary>
    /// An unknown tag here just matches nothing, giving null or an empty array, whereas Unity
    /// throws when the tag is not defined in the project.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
}

public class YieldInstruction { }
public sealed class WaitForSeconds : YieldInstruction
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}
public sealed class WaitForEndOfFrame : YieldInstruction { }
public sealed class Coroutine : YieldInstruction
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal bool done, endOfFrame;
    internal int frame;
    internal double resumeAt;
    internal Coroutine child;
}

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class HeaderAttribute : Attribute
{
    public readonly string header;
    public HeaderAttribute(string header) { this.header = header; }
}
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0, m_Type1, m_Type2;
    public RequireComponent(Type requiredComponent, Type requiredComponent2 = null, Type requiredComponent3 = null)
    {
        m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3;
    }
}
