// Stand-in for the game engine's player loop: the scene's objects, the script lifecycle (Awake,
// OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke,
// SendMessage, Instantiate, Destroy, Find and scene loading. The host drives it through
// UnityEngine.StandIn.Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float ResumeAt;
        internal int YieldFrame;
        internal bool Done;
    }

    internal interface IAsyncWait { bool IsDone { get; } }

    internal static class World
    {
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private class InvokeEntry { public MonoBehaviour Owner; public string Name; public float Due; public float Rate; }
        private class Timer { public Object Owner; public float Due; public Action Action; }

        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> SceneOrder = new List<string>();
        internal static readonly List<Exception> Errors = new List<Exception>();
        private static object pendingLevel;
        private static int deferDepth;
        private static int assetDepth;

        internal static bool BuildingAssets { get { return assetDepth > 0; } }

        internal static void Reset()
        {
            // An OnDestroy may create objects (a singleton asked for again): those go too.
            for (int pass = 0; pass < 10 && Roots.Count > 0; pass++)
                foreach (var go in Roots.ToArray()) DestroyNow(go);
            Roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); timers.Clear();
            pendingDestroys.Clear(); pendingAwake.Clear(); Scenes.Clear(); SceneOrder.Clear(); Errors.Clear();
            pendingLevel = null; deferDepth = 0; assetDepth = 0;
        }

        internal static void AddRoot(GameObject go) { if (!go.isAsset && !Roots.Contains(go)) Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { Roots.Remove(go); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return Roots.ToArray().SelectMany(r => r.transform.Walk(true)).Select(t => t.gameObject);
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ---- lifecycle ----

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                var ms = t.GetMethods(All).Where(m => m.Name == name).ToArray();
                var m1 = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
                var m0 = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
                if (m1 != null || m0 != null) return arg != null ? m1 ?? m0 : m0 ?? m1;
            }
            return null;
        }

        private static MethodInfo Lifecycle(Type type, string name)
        {
            MethodInfo m;
            string key = type.FullName + "::" + name;
            if (!methodCache.TryGetValue(key, out m))
            {
                m = null;
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(All).FirstOrDefault(x => x.Name == name);
                    if (m != null) break;
                }
                methodCache[key] = m;
            }
            return m;
        }

        internal static bool HasMethod(MonoBehaviour mb, string name) { return Lifecycle(mb.GetType(), name) != null; }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Lifecycle(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                var routine = result as IEnumerator;
                if (routine != null) StartCoroutine(mb, routine, name);
            }
            catch (Exception e) { Report(e); }
        }

        private static void AwakeNow(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabledField && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isAsset) return;
            behaviours.Add(mb);
            if (deferDepth > 0) pendingAwake.Add(mb);
            else if (c.gameObject.activeInHierarchy) AwakeNow(mb);
        }

        internal static void Defer() { deferDepth++; }

        internal static void Flush()
        {
            if (--deferDepth > 0) return;
            var list = pendingAwake.ToArray();
            pendingAwake.Clear();
            foreach (var mb in list) Serializer.Normalize(mb);
            foreach (var mb in list)
                if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) AwakeNow(mb);
        }

        internal static GameObject BuildAsset(Func<GameObject> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var t in go.transform.Walk(false).ToArray())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed || !t.gameObject.activeInHierarchy) continue;
                    if (!mb.awoken) { if (deferDepth == 0) AwakeNow(mb); }
                    else if (mb.enabledField) Call(mb, "OnEnable");
                }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var t in go.transform.Walk(false).ToArray())
                foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    StopCoroutines(mb, c => true);
                    if (mb.awoken && mb.enabledField && !mb.destroyed) Call(mb, "OnDisable");
                }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { if (deferDepth == 0 && !mb.gameObject.isAsset) AwakeNow(mb); return; }
            Call(mb, mb.enabledField ? "OnEnable" : "OnDisable");
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    var m = FindMethod(mb.GetType(), name, value);
                    if (m == null) continue;
                    received = true;
                    try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value }); }
                    catch (Exception e) { Report(e); }
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- frame loop ----

        private static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.ToArray().Where(mb => !mb.destroyed && mb.awoken && mb.enabledField && mb.gameObject.activeInHierarchy);
        }

        internal static void Frame(float unscaledDelta)
        {
            Time.Advance(unscaledDelta);
            foreach (var mb in Running())
                if (!mb.started && !mb.destroyed && mb.enabledField) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs exactly once per frame here, just before Update, while Unity runs
            // it zero or more times per frame at its fixed timestep.
            foreach (var mb in Running()) if (mb.started && HasMethod(mb, "FixedUpdate")) Call(mb, "FixedUpdate");
            foreach (var mb in Running()) if (mb.started && HasMethod(mb, "Update")) Call(mb, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (var t in timers.ToArray())
                if (Time.time >= t.Due)
                {
                    timers.Remove(t);
                    if (t.Owner) { try { t.Action(); } catch (Exception e) { Report(e); } }
                }
            foreach (var mb in Running()) if (mb.started && HasMethod(mb, "LateUpdate")) Call(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in pendingDestroys.ToArray())
                if (Time.time >= d.Value) { pendingDestroys.Remove(d); if (d.Key) DestroyNow(d.Key); }
            Input.EndFrame();
            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                LoadLevelNow(level);
            }
        }

        internal static void AddTimer(Object owner, float delay, Action action)
        {
            timers.Add(new Timer { Owner = owner, Due = Time.time + delay, Action = action });
        }

        internal static void CancelTimers(Object owner) { timers.RemoveAll(t => ReferenceEquals(t.Owner, owner)); }

        // ---- invoke ----

        internal static void Invoke(MonoBehaviour mb, string name, float time, float rate)
        {
            invokes.Add(new InvokeEntry { Owner = mb, Name = name, Due = Time.time + time, Rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb) { invokes.RemoveAll(i => i.Owner == mb); }

        private static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i)) continue;
                if (!i.Owner) { invokes.Remove(i); continue; }
                if (Time.time < i.Due) continue;
                if (i.Rate > 0) i.Due += i.Rate; else invokes.Remove(i);
                var m = FindMethod(i.Owner.GetType(), i.Name, null);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + i.Name + " couldn't be called."); continue; }
                try { m.Invoke(i.Owner, m.GetParameters().Length == 0 ? null : new object[] { null }); }
                catch (Exception e) { Report(e); }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName = null)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Owner = mb, Root = routine, MethodName = methodName };
            co.Stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
        {
            foreach (var c in coroutines.Where(c => c.Owner == mb && match(c)).ToArray())
            {
                c.Done = true;
                coroutines.Remove(c);
            }
        }

        private static void Step(Coroutine co)
        {
            while (co.Stack.Count > 0 && !co.Done)
            {
                var top = co.Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Report(e); co.Stack.Clear(); break; }
                if (co.Done) return;
                if (!moved) { co.Stack.Pop(); continue; }
                var current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null) { co.Stack.Push(nested); continue; }
                co.Waiting = current;
                co.YieldFrame = Time.frameCount;
                var wait = current as WaitForSeconds;
                if (wait != null) co.ResumeAt = Time.time + wait.seconds;
                return;
            }
            co.Done = true;
            coroutines.Remove(co);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.Done) continue;
                if (!co.Owner || !co.Owner.gameObject.activeInHierarchy) { co.Done = true; coroutines.Remove(co); continue; }
                bool ready;
                var w = co.Waiting;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time >= co.ResumeAt;
                else if (w is Coroutine) ready = ((Coroutine)w).Done;
                else if (w is IAsyncWait) ready = ((IAsyncWait)w).IsDone;
                else ready = co.YieldFrame < Time.frameCount;
                if (ready) Step(co);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                var all = go.transform.Walk(true).ToArray();
                foreach (var t in all)
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToArray())
                        if (mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
                Roots.Remove(go);
                foreach (var t in all)
                {
                    foreach (var c in t.gameObject.components) Forget(c);
                    t.gameObject.destroyed = true;
                }
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
                var mb = comp as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    if (mb.enabledField && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                comp.gameObject.components.Remove(comp);
                Forget(comp);
                return;
            }
            obj.destroyed = true;
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            behaviours.Remove(mb);
            StopCoroutines(mb, x => true);
            CancelInvokes(mb);
        }

        // ---- find ----

        internal static GameObject Find(string name)
        {
            if (!name.Contains('/'))
                return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            bool rooted = name.StartsWith("/");
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            var starts = rooted ? Roots.ToArray() : SceneObjects();
            foreach (var s in starts.Where(g => g.name == parts[0]))
            {
                var t = parts.Length > 1 ? s.transform.Find(parts[1]) : s.transform;
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetType(name, false);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                var t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }

        // ---- instantiate ----

        internal static Object Instantiate(Object original, Action<Transform> place)
        {
            var go = original as GameObject;
            var comp = original as Component;
            if (go == null && comp == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var source = go ?? comp.gameObject;
            var map = new Dictionary<Object, Object>();
            Defer();
            GameObject clone;
            try
            {
                clone = CloneTree(source, null, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        Serializer.CopyFields((Component)pair.Key, (Component)pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (place != null) place(clone.transform);
            }
            finally { Flush(); }
            return go != null ? clone : map[comp];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            bool rect = src.transform is RectTransform;
            var dst = rect ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeField = src.activeField;
            if (parent != null) dst.transform.SetParent(parent, false);
            var st = src.transform;
            dst.transform.localPosition = st.localPosition;
            dst.transform.localRotation = st.localRotation;
            dst.transform.localScale = st.localScale;
            // Only sizeDelta and pivot of a RectTransform are copied here (position, rotation and
            // scale are set above), so anchors are not carried over; Unity's Instantiate clones
            // every RectTransform property.
            if (rect)
            {
                ((RectTransform)dst.transform).sizeDelta = ((RectTransform)st).sizeDelta;
                ((RectTransform)dst.transform).pivot = ((RectTransform)st).pivot;
            }
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectField = dst;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.children.ToArray())
                CloneTree(child.gameObject, dst.transform, map);
            foreach (var c in src.components)
                if (!(c is Transform)) ComponentAdded((Component)map[c]);
            return dst;
        }

        // ---- scenes ----

        internal static void LoadLevel(object level) { pendingLevel = level; }

        internal static void LoadLevelNow(object level)
        {
            // An int index outside SceneOrder throws here, while Unity logs an error and loads
            // nothing.
            string name = level is int ? SceneOrder[(int)level] : (string)level;
            Action build;
            if (!Scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var root in Roots.ToArray())
                if (!root.keepOnLoad) DestroyNow(root);
            pendingDestroys.RemoveAll(d => !d.Key);
            Application.loadedLevelName = name;
            Application.loadedLevel = SceneOrder.IndexOf(name);
            Defer();
            try { build(); }
            finally { Flush(); }
        }
    }
}
