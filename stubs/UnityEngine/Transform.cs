// Stand-in for the Unity engine (UnityEngine): Transform hierarchy (local values, world values derived
// through the parent chain) and RectTransform.
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;
    internal Transform par;
    internal readonly List<Transform> children = new();

    internal Transform() { }

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

    public Vector3 position
    {
        get => par == null ? lp : par.TransformPoint(lp);
        set => lp = par == null ? value : par.InverseTransformPoint(value);
    }
    public Quaternion rotation
    {
        get => par == null ? lr : par.rotation * lr;
        set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value;
    }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    internal Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
    public Vector3 forward => rotation * Vector3.forward;

    public Transform parent { get => par; set => SetParent(value, true); }
    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays) => Engine.SetParent(this, p, worldPositionStays);
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    // Direct children by name; a path "a/b" descends (inactive children included).
    public Transform Find(string n)
    {
        var t = this;
        foreach (var part in n.Split('/'))
        {
            Transform next = null;
            foreach (var c in t.children) if (c.name == part) { next = c; break; }
            if (next == null) return null;
            t = next;
        }
        return t;
    }

    public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
    public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
        var d = worldPosition - position;
        if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
    }

    public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
    public void Translate(Vector3 translation) => position += rotation * translation;

    /// <summary>
    /// Internal in this stub, as are InverseTransformPoint and lossyScale, whereas Unity exposes
    /// all three publicly.
    /// </summary>
    internal Vector3 TransformPoint(Vector3 p)
    {
        var q = lr * Vector3.Scale(ls, p) + lp;
        return par == null ? q : par.TransformPoint(q);
    }
    internal Vector3 InverseTransformPoint(Vector3 p)
    {
        var q = Quaternion.Inverse(lr) * ((par == null ? p : par.InverseTransformPoint(p)) - lp);
        return new(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
    }
    internal static float Div(float a, float b) => b == 0f ? 0f : a / b;
}

/// <summary>
/// Adds nothing to Transform in this stub, while Unity's RectTransform carries anchors, pivot,
/// sizeDelta and rect.
/// </summary>
public class RectTransform : Transform { }
