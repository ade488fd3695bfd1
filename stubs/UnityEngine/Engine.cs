// Stand-in for the Unity engine (UnityEngine): the player loop (scene list, lifecycle messages by
// reflection, frames, coroutines, invokes, Destroy, Instantiate, scene loading) and the Host API that a
// console program or a test uses to drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Host
{
    /// <summary>
    /// Each frame advances unscaled time by exactly this amount, which is 50 frames per game second
    /// at timeScale 1; Unity's frame time follows real time instead.
    /// </summary>
    internal const float FrameTime = 0.02f;
    public static List<string> Log { get; } = new();
    public static List<string> OpenedUrls { get; } = new();
    public static bool EchoToConsole { get; set; } = true;
    public static string ActiveScene => Engine.activeScene;

    public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
    public static void LoadScene(string name) { Engine.RequestScene(name); Engine.EndOfFrame(); }
    public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Engine.Frame(); }

    // Steps frames until that much scaled game time passed (unscaled time while timeScale is 0).
    public static void RunFor(float seconds)
    {
        for (double passed = 0; passed + 1e-6 < seconds;)
        {
            double t0 = Time.now, u0 = Time.unscaledNow;
            Engine.Frame();
            passed += Time.now > t0 ? Time.now - t0 : Time.unscaledNow - u0;
        }
    }

    public static void PressKey(KeyCode key) => Input.pending.Add(key);

    // An asset: never in the scene, so never found, updated, awakened or triggered; only copied by
    // Instantiate. With a parent (a prefab) it is created as that prefab's child. A GameObject parented
    // under a prefab becomes part of the asset too.
    public static GameObject NewPrefab(string name, Transform parent = null)
    {
        var g = new GameObject(name);
        Engine.SetAsset(g, true);
        if (parent != null) g.tr.SetParent(parent, false);
        return g;
    }

    // What the physics engine would deliver: the message goes to the receiver's enabled behaviours.
    public static void EnterTrigger(GameObject receiver, Collider other) => Engine.Deliver(receiver, "OnTriggerEnter", other);
    public static void ExitTrigger(GameObject receiver, Collider other) => Engine.Deliver(receiver, "OnTriggerExit", other);
    public static void Collide(GameObject receiver, Collision collision) => Engine.Deliver(receiver, "OnCollisionEnter", collision);

    // Destroys every scene object at once (OnDisable/OnDestroy run), drops pending work, input and the
    // log, and resets Time. Registered scenes, prefabs and PlayerPrefs stay.
    public static void Reset()
    {
        Engine.loading = false; Engine.suppress = 0;
        Engine.DestroyScene();
        Engine.scene.Clear(); Engine.coroutines.Clear(); Engine.invokes.Clear();
        Engine.pendingScene = null; Engine.activeScene = "";
        Time.now = Time.unscaledNow = Engine.fixedAcc = 0;
        Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
        Input.pending.Clear(); Input.down.Clear(); Log.Clear(); OpenedUrls.Clear();
    }

    internal static void Write(string line) { Log.Add(line); if (EchoToConsole) Console.WriteLine(line); }
}

internal sealed class InvokeCall { public MonoBehaviour owner; public string method; public double time; public float rate; }

internal static class Engine
{
    internal static readonly List<GameObject> scene = new();
    internal static readonly Dictionary<string, Action> scenes = new();
    internal static readonly List<Coroutine> coroutines = new();
    internal static readonly List<InvokeCall> invokes = new();
    static readonly List<(Object obj, double time)> pendingDestroy = new();
    static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
    internal static string activeScene = "", pendingScene;
    internal static bool loading;
    internal static int suppress;
    internal static double fixedAcc;
    static long seqCounter;
    const double Eps = 1e-4;

    // ---- components and lifecycle ----

    internal static void Attach(GameObject g, Component c) { c.go = g; c.seq = ++seqCounter; g.components.Add(c); }

    internal static Component AddComponent(GameObject g, Type t)
    {
        if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
        { Debug.LogError("AddComponent: '" + t + "' is not a component type that can be added"); return null; }
        if (typeof(Transform).IsAssignableFrom(t)) return ReplaceTransform(g, t);
        foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (r != null && g.GetComponent(r) == null) AddComponent(g, r);
        var c = (Component)Activator.CreateInstance(t, true);
        Attach(g, c);
        Serializer.FillDefaults(c, 0);
        if (c is MonoBehaviour mb) Refresh(mb);
        return c;
    }

    // Adding a RectTransform replaces the plain Transform in its place in the hierarchy.
    static Transform ReplaceTransform(GameObject g, Type t)
    {
        var old = g.tr;
        if (t.IsInstanceOfType(old)) return old;
        var n = (Transform)Activator.CreateInstance(t, true);
        n.go = g; n.seq = old.seq; n.lp = old.lp; n.lr = old.lr; n.ls = old.ls; n.par = old.par;
        n.children.AddRange(old.children);
        foreach (var ch in n.children) ch.par = n;
        if (n.par != null) n.par.children[n.par.children.IndexOf(old)] = n;
        g.components[g.components.IndexOf(old)] = n;
        g.tr = n;
        old.destroyed = true;
        return n;
    }

    // Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state; nothing runs
    // for assets, while a scene is being built or while Instantiate copies.
    internal static void Refresh(MonoBehaviour b)
    {
        if (loading || suppress > 0 || !b.Alive || b.go.isAsset) return;
        bool active = b.go.activeInHierarchy;
        if (!active) StopCoroutines(b);
        if (!b.awoken)
        {
            if (!active) return;
            b.awoken = true;
            Message(b, "Awake");
            if (!b.Alive) return;
        }
        bool want = b.isEnabled && b.go.activeInHierarchy;
        if (want == b.onEnabled) return;
        b.onEnabled = want;
        Message(b, want ? "OnEnable" : "OnDisable");
    }

    internal static void RefreshTree(GameObject g)
    {
        foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
        foreach (var ch in g.tr.children.ToArray()) RefreshTree(ch.go);
    }

    internal static void SetAsset(GameObject g, bool asset)
    {
        g.isAsset = asset;
        if (asset) scene.Remove(g); else if (!scene.Contains(g)) scene.Add(g);
        foreach (var ch in g.tr.children) SetAsset(ch.go, asset);
    }

    internal static void SetParent(Transform child, Transform p, bool worldStays)
    {
        for (var a = p; a != null; a = a.par)
            if (a == child) { Debug.LogError("SetParent: a transform cannot be parented under itself or a child"); return; }
        var wp = child.position; var wr = child.rotation; var ws = child.lossyScale;
        child.par?.children.Remove(child);
        child.par = p;
        p?.children.Add(child);
        if (worldStays)
        {
            child.position = wp; child.rotation = wr;
            var ps = p == null ? Vector3.one : p.lossyScale;
            child.ls = new Vector3(Transform.Div(ws.x, ps.x), Transform.Div(ws.y, ps.y), Transform.Div(ws.z, ps.z));
        }
        if ((p != null && p.go.isAsset) != child.go.isAsset) SetAsset(child.go, !child.go.isAsset);
        RefreshTree(child.go);
    }

    // ---- messages (found by name, public or private, cached per type) ----

    internal static MethodInfo FindMethod(Type t, string name, int argCount)
    {
        if (methods.TryGetValue((t, name, argCount), out var m)) return m;
        for (var k = t; m == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
            m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition);
        return methods[(t, name, argCount)] = m;
    }

    internal static MethodInfo Lookup(Type t, string name, bool withArg) =>
        FindMethod(t, name, withArg ? 1 : 0) ?? FindMethod(t, name, withArg ? 0 : 1);

    // An exception thrown by the method is logged, as Unity does, and null returned.
    internal static object Call(MonoBehaviour b, string name, object arg = null)
    {
        var m = Lookup(b.GetType(), name, arg != null);
        try { return m?.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        catch (ArgumentException e) { Debug.LogException(e); }
        return null;
    }

    // A message that returns an IEnumerator runs as a coroutine (e.g. IEnumerator Start).
    internal static void Message(MonoBehaviour b, string name, object arg = null)
    {
        if (Call(b, name, arg) is IEnumerator e) StartCoroutine(b, e);
    }

    internal static void Deliver(GameObject receiver, string name, object arg)
    {
        if (receiver == null || receiver.isAsset || !receiver.activeInHierarchy) return;
        // Only enabled behaviours get the message here, whereas Unity also sends trigger and
        // collision messages to disabled MonoBehaviours.
        foreach (var c in receiver.components.ToArray())
            if (c is MonoBehaviour mb && mb.onEnabled && mb.Alive) Message(mb, name, arg);
    }

    static List<MonoBehaviour> Behaviours() => scene.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

    static bool Runnable(MonoBehaviour b) => b.onEnabled && b.Alive && !b.go.isAsset;

    // Start runs once, before the first FixedUpdate/Update/LateUpdate of an enabled behaviour.
    static void Pass(string message)
    {
        // Behaviours run in scene-list order, then in component order; unlike Unity, script
        // execution order settings and [DefaultExecutionOrder] are not applied.
        foreach (var b in Behaviours())
        {
            if (!Runnable(b)) continue;
            if (!b.started) { b.started = true; Message(b, "Start"); if (!Runnable(b)) continue; }
            if (message != null) Message(b, message);
        }
    }

    // ---- frames ----

    internal static void Frame()
    {
        Time.frameCount++;
        Time.unscaledNow += Host.FrameTime;
        double dt = Host.FrameTime * Time.timeScale;
        Time.now += dt;
        Input.down.Clear(); Input.down.UnionWith(Input.pending); Input.pending.Clear();
        Pass(null);
        if (Time.timeScale > 0f && Time.fixedDeltaTime > 0f)
            for (fixedAcc += dt; fixedAcc + 1e-6 >= Time.fixedDeltaTime; fixedAcc -= Time.fixedDeltaTime)
            {
                Time.inFixed = true;
                try { Pass("FixedUpdate"); } finally { Time.inFixed = false; }
            }
        Pass("Update");
        ResumeCoroutines(false);
        RunInvokes();
        Pass("LateUpdate");
        ResumeCoroutines(true);
        EndOfFrame();
        Input.down.Clear();
    }

    // Pending destroys that are due (delays in game time), then a pending scene load.
    internal static void EndOfFrame()
    {
        for (int guard = 0; guard < 100; guard++)
        {
            var due = pendingDestroy.Where(p => p.time <= Time.now + Eps).ToList();
            if (due.Count == 0) break;
            pendingDestroy.RemoveAll(p => p.time <= Time.now + Eps);
            foreach (var p in due) DestroyNow(p.obj);
        }
        if (pendingScene == null) return;
        var name = pendingScene;
        pendingScene = null;
        DestroyScene();
        activeScene = name;
        loading = true;
        try { scenes[name](); }
        catch (Exception e) { Debug.LogException(e); }
        finally { loading = false; }
        foreach (var b in Behaviours().OrderBy(b => b.seq).ToList()) Refresh(b);
    }

    internal static void RequestScene(string name)
    {
        if (name != null && scenes.ContainsKey(name)) pendingScene = name;
        else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with Host.RegisterScene");
    }

    // Objects that OnDisable/OnDestroy create while the scene closes are cleaned up with it.
    internal static void DestroyScene()
    {
        for (int guard = 0; guard < 10 && scene.Count > 0; guard++)
            foreach (var g in scene.Where(g => g.tr.par == null).ToList()) DestroyNow(g);
        pendingDestroy.Clear();
    }

    // ---- destroy ----

    internal static void Destroy(Object obj, float t)
    {
        if (obj == null) return;
        if (obj is GameObject g ? g.isAsset : obj is Component c && c.go.isAsset)
            Debug.LogError("Destroying assets is not permitted to avoid data loss.");
        else if (obj is Transform)
            Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
        else pendingDestroy.Add((obj, Time.now + t));
    }

    // OnDisable for every enabled behaviour, then OnDestroy for every awoken one, then the objects are
    // marked destroyed (== null from then on) and leave the scene.
    internal static void DestroyNow(Object obj)
    {
        if (obj is null || !obj.Alive || obj.dying || obj is Transform) return;
        obj.dying = true;
        var all = new List<GameObject>();
        if (obj is GameObject g) CollectTree(g, all);
        var bs = obj is GameObject ? all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList()
            : obj is MonoBehaviour mb ? new List<MonoBehaviour> { mb } : new List<MonoBehaviour>();
        foreach (var b in bs) if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable"); }
        foreach (var b in bs) if (b.awoken) Message(b, "OnDestroy");
        foreach (var b in bs) { StopCoroutines(b); invokes.RemoveAll(i => i.owner == (object)b); }
        if (obj is Component c) c.go.components.Remove(c);
        else if (all.Count > 0) { all[0].tr.par?.children.Remove(all[0].tr); all[0].tr.par = null; }
        obj.destroyed = true;
        foreach (var x in all) { x.destroyed = true; scene.Remove(x); x.components.ForEach(xc => xc.destroyed = true); }
    }

    static void CollectTree(GameObject g, List<GameObject> all)
    {
        all.Add(g);
        foreach (var ch in g.tr.children) CollectTree(ch.go, all);
    }

    // ---- instantiate: a deep copy put in the scene and awakened before it is returned ----

    internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
    {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        var src = original as GameObject ?? (original as Component)?.go;
        if (src == null) return original.CloneShallow();
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject root;
        suppress++;
        try
        {
            root = CopyTree(src, map);
            var pairs = map.Where(kv => kv.Key is Component && !(kv.Key is Transform)).ToList();
            foreach (var kv in pairs) Serializer.CopyFields(kv.Key, kv.Value, map, 0);
            foreach (var kv in pairs) Serializer.FillDefaults(kv.Value, 0);
            root.name = src.name + "(Clone)";
            if (parent == null || worldStays) { root.tr.lp = src.tr.position; root.tr.lr = src.tr.rotation; }
            if (parent != null) SetParent(root.tr, parent, worldStays);
            if (pos.HasValue) { root.tr.position = pos.Value; root.tr.rotation = rot.Value; }
        }
        finally { suppress--; }
        RefreshTree(root);
        return original is GameObject ? root : map[original];
    }

    // Components are made with Activator (field initializers run); their serialized fields are copied later.
    static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
    {
        var g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
        if (src.tr.GetType() != typeof(Transform)) ReplaceTransform(g, src.tr.GetType());
        map[src] = g;
        map[src.tr] = g.tr;
        g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
        foreach (var c in src.components.Where(c => !(c is Transform)))
        {
            var cc = (Component)Activator.CreateInstance(c.GetType(), true);
            Attach(g, cc);
            if (c is Behaviour b) ((Behaviour)cc).isEnabled = b.isEnabled;
            map[c] = cc;
        }
        foreach (var ch in src.tr.children) { var cg = CopyTree(ch.go, map); cg.tr.par = g.tr; g.tr.children.Add(cg.tr); }
        return g;
    }

    // ---- coroutines ----

    internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
    {
        if (routine == null) throw new ArgumentNullException(nameof(routine));
        if (!b.Alive || b.go.isAsset || !b.go.activeInHierarchy)
        { Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!"); return null; }
        var c = new Coroutine { owner = b, routine = routine };
        coroutines.Add(c);
        Advance(c);
        return c;
    }

    static void Advance(Coroutine c)
    {
        c.child = null; c.endOfFrame = false; c.resumeAt = 0; c.frame = Time.frameCount;
        bool more;
        try { more = c.routine.MoveNext(); }
        catch (Exception e) { Debug.LogException(e); more = false; }
        if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
        switch (c.routine.Current)
        {
            case WaitForSeconds w: c.resumeAt = Time.now + w.seconds; break;
            case WaitForEndOfFrame: c.endOfFrame = true; break;
            case Coroutine other: c.child = other; break;
            case IEnumerator nested: c.child = StartCoroutine(c.owner, nested) ?? new Coroutine { done = true }; break;
        }
    }

    // Any yield waits at least until the next frame; WaitForSeconds in scaled time.
    static void ResumeCoroutines(bool endOfFrame)
    {
        foreach (var c in coroutines.Where(x => x.endOfFrame == endOfFrame).ToList())
        {
            if (c.done) continue;
            if (!c.owner.Alive || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); }
            else if (endOfFrame || (c.child != null ? c.child.done : Time.frameCount > c.frame && Time.now + Eps >= c.resumeAt)) Advance(c);
        }
    }

    internal static void StopCoroutines(MonoBehaviour b)
    {
        foreach (var c in coroutines.Where(c => c.owner == (object)b).ToList()) { c.done = true; coroutines.Remove(c); }
    }

    // ---- Invoke / InvokeRepeating, in scaled time ----

    internal static void AddInvoke(MonoBehaviour b, string method, float delay, float rate)
    {
        if (FindMethod(b.GetType(), method, 0) == null)
            Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + method + " couldn't be called.");
        else invokes.Add(new InvokeCall { owner = b, method = method, time = Time.now + delay, rate = rate });
    }

    static void RunInvokes()
    {
        foreach (var i in invokes.ToList())
        {
            if (!invokes.Contains(i) || Time.now + Eps < i.time) continue;
            if (i.rate > 0f) i.time += i.rate; else invokes.Remove(i);
            if (i.owner.Alive) Call(i.owner, i.method); else invokes.Remove(i);
        }
    }
}

// Unity-like serialization: which fields are serialized (public or [SerializeField], not static,
// readonly or [NonSerialized], of a serializable type), defaults for a new component's null fields, and
// copies for Instantiate with references into the copied hierarchy remapped.
#pragma warning disable SYSLIB0050 // the serializable / not-serialized flags are what Unity's serializer reads
internal static class Serializer
{
    static readonly Dictionary<Type, FieldInfo[]> cache = new();

    static FieldInfo[] Fields(Type t)
    {
        if (cache.TryGetValue(t, out var r)) return r;
        var list = new List<FieldInfo>();
        for (var k = t; k != null && k != typeof(object) && k != typeof(Object); k = k.BaseType)
            list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
        return cache[t] = list.ToArray();
    }

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

    static bool IsSerializable(Type t)
    {
        if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
        if (t.IsArray || IsList(t))
        {
            var e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
            return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
        }
        return t.IsValueType && t.Namespace != null && t.Namespace.StartsWith("UnityEngine") || IsCustom(t);
    }

    // A [Serializable] class or struct of the game's own (not System's).
    static bool IsCustom(Type t) => (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum
        && !t.ContainsGenericParameters && (t.Namespace == null || !t.Namespace.StartsWith("System"));

    static bool IsCustomClass(Type t) => !t.IsValueType && !typeof(Object).IsAssignableFrom(t) && IsCustom(t);

    // Null fields get "", an empty array or List, or a new [Serializable] instance filled the same way
    // (to a depth of 7, which also stops cycles); fields of UnityEngine.Object types stay null.
    internal static void FillDefaults(object o, int depth)
    {
        foreach (var f in Fields(o.GetType()))
        {
            var t = f.FieldType;
            var v = f.GetValue(o);
            if (v == null)
            {
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (IsList(t)) v = Activator.CreateInstance(t);
                else if (IsCustomClass(t) && depth < 7) v = Activator.CreateInstance(t, true);
                else continue;
                f.SetValue(o, v);
            }
            if (IsCustomClass(t) && depth < 7) FillDefaults(v, depth + 1);
        }
    }

    internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in Fields(dst.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
    }

    static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
    {
        switch (v)
        {
            case null: return null;
            case Object o: return map.TryGetValue(o, out var c) ? c : o;
            case Array a:
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            case IList l when IsList(v.GetType()):
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(CopyValue(e, map, depth));
                return nl;
        }
        if (v.GetType().IsValueType || !IsCustom(v.GetType())) return v;
        if (depth >= 10) return null;
        var n = Activator.CreateInstance(v.GetType(), true);
        CopyFields(v, n, map, depth + 1);
        return n;
    }
}
