/*
 * Stand-in for the Unity engine: the part the engine itself runs. The host program registers
 * scene builders for Application.LoadLevel and calls Frame; this runs the lifecycle in Unity's
 * order (Awake and OnEnable per object when it becomes active, Start before the first Update,
 * FixedUpdate and physics at the fixed step, Update, coroutines and Invoke, LateUpdate,
 * end-of-frame coroutines, then Destroy and level loads), clones objects for Instantiate and
 * calls script methods by name as the engine does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
        /// <summary>
        /// Only the Default and UI layers are predefined here, while Unity also has TransparentFX
        /// at 1, Ignore Raycast at 2 and Water at 4; any other layer name is unknown unless
        /// DefineLayer adds it.
        /// </summary>
        internal static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "UI", 5 } };
        static List<GameObject> pendingAwake;
        static object pendingLevel;
        static float fixedAccumulator;
        public static float frameTime = 1f / 60f;

        /// <summary>Raised at the start of every frame, before any script runs (input managers hook here).</summary>
        public static event Action earlyUpdate;
        public static GameObject[] Objects() { return scene.ToArray(); }

        public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void DefineLayer(int index, string name) { layers[name] = index; }

        /// <summary>Takes an object out of the scene so that it only serves as an Instantiate source.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) scene.Remove(t.gameObject);
            return go;
        }

        /// <summary>Destroys every object and clears pending work, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.ToArray()) DestroyNow(go);
            scene.Clear(); destroyQueue.Clear(); levels.Clear(); pendingLevel = null; fixedAccumulator = 0;
            Time.timeScale = 1f; Time.time = 0f; Input.Clear();
        }

        internal static void Register(GameObject go) { scene.Add(go); }

        /// <summary>Runs a builder with the lifecycle held back, then wakes what it made in order.</summary>
        public static void Build(Action build)
        {
            List<GameObject> outer = pendingAwake;
            pendingAwake = new List<GameObject>();
            int first = scene.Count;
            try { build(); }
            finally
            {
                List<GameObject> made = scene.GetRange(first, scene.Count - first);
                pendingAwake = outer;
                foreach (GameObject go in made) if (!go.destroyed) wake(go);
            }
        }

        static void wake(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || c.destroyed) continue;
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
                if (b.enabled && !b.onEnabled && go.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable"); }
            }
        }
        static void sleep(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if (m != null) { m.StopAllCoroutines(); }
                Behaviour b = c as Behaviour;
                if (b != null && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (pendingAwake == null && !c.gameObject.isAsset && scene.Contains(c.gameObject)) wake(c.gameObject);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (pendingAwake != null || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if (!b.enabled && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (pendingAwake != null || go.isAsset || wasActive == go.activeInHierarchy) return;
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                if (wasActive) sleep(t.gameObject); else wake(t.gameObject);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                if (go.activeInHierarchy) sleep(go);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                scene.Remove(go);
                go.destroyed = true;
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                Behaviour b = comp as Behaviour;
                if (b != null && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (b != null && b.awoken) Call(b, "OnDestroy");
                (comp as MonoBehaviour)?.StopAllCoroutines();
                comp.gameObject.components.Remove(comp);
            }
            obj.destroyed = true;
        }

        internal static void LoadLevel(object level) { pendingLevel = level; }
        static void loadNow(object level)
        {
            int index = level is int i ? i : levels.FindIndex(l => l.Key == (string)level);
            if (index < 0 || index >= levels.Count) { Debug.LogError("Level '" + level + "' couldn't be loaded"); return; }
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = levels[index].Key;
            Build(levels[index].Value);
        }

        /// <summary>Runs one frame of frameTime real seconds; it lasts that long in real time while a WWW request is under way.</summary>
        public static void Frame()
        {
            if (WWW.pending > 0) System.Threading.Thread.Sleep((int)(frameTime * 1000f));
            if (pendingLevel != null) { object l = pendingLevel; pendingLevel = null; loadNow(l); }
            Time.unscaledDeltaTime = frameTime;
            Time.realtimeSinceStartup += frameTime;
            earlyUpdate?.Invoke();
            // Objects made by a Start get theirs in the same frame too.
            for (bool more = true; more;) { more = false; each(b => { if (!b.started) { more = b.started = true; Call(b, "Start"); } }); }

            fixedAccumulator += frameTime * Time.timeScale;
            int steps = 0;
            // At most ten fixed steps run per frame, and any time left over is then dropped; Unity
            // instead limits the catch-up by Time.maximumDeltaTime.
            while (fixedAccumulator >= Time.fixedDeltaTime && steps++ < 10)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                each(b => { if (b.started) Call(b, "FixedUpdate"); });
                Physics.Step(Time.fixedDeltaTime);
            }
            if (steps > 10) fixedAccumulator = 0;

            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            each(b => { if (b.started) Call(b, "Update"); });
            each(b =>
            {
                MonoBehaviour m = b as MonoBehaviour;
                if (m == null) return;
                foreach (Coroutine co in m.coroutines.ToArray()) if (!(co.waitFor is WaitForEndOfFrame)) Step(co);
                foreach (var inv in m.invokes.FindAll(v => v.Key <= Time.time))
                {
                    m.invokes.Remove(inv);
                    Call(m, inv.Value);
                }
            });
            each(b => { if (b.started) Call(b, "LateUpdate"); });
            each(b =>
            {
                MonoBehaviour m = b as MonoBehaviour;
                if (m != null) foreach (Coroutine co in m.coroutines.ToArray()) if (co.waitFor is WaitForEndOfFrame) { co.waitFor = null; Step(co); }
            });
            Time.frameCount++;

            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        static void each(Action<Behaviour> act)
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.enabled && b.awoken && !b.destroyed && go.activeInHierarchy) act(b);
                }
            }
        }

        /// <summary>Resumes a coroutine when what it waits for is over.</summary>
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                object w = co.waitFor;
                if (w is float until && Time.time < until) return;
                if (w is Coroutine inner && !inner.done) return;
                if (w is WWW www && !www.isDone) return;
                if (w is WaitForEndOfFrame) return;
                if (w is FrameWait fw && Time.frameCount <= fw.frame) return;
                co.waitFor = null;
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
                if (co.done) return;
                if (!more)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; co.owner.coroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) { co.waitFor = Time.time + ws.seconds; return; }
                if (y is Coroutine || y is WWW || y is WaitForEndOfFrame) { co.waitFor = y; continue; }
                co.waitFor = new FrameWait { frame = Time.frameCount };
                return;
            }
        }
        class FrameWait { internal int frame; }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static MethodInfo FindMethod(Type t, string name)
        {
            var key = new KeyValuePair<Type, string>(t, name);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type s = t; s != null && m == null; s = s.BaseType)
                    foreach (MethodInfo mi in s.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                methods[key] = m;
            }
            return m;
        }

        /// <summary>Calls a script method by name as the engine does, logging what it throws.</summary>
        public static bool Call(object target, string name, object arg = null, bool passArg = false)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { passArg || arg != null ? arg : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                object r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return true;
        }

        // ---------------- Instantiate ----------------
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            List<GameObject> outer = pendingAwake;
            pendingAwake = made;
            GameObject clone = cloneTree(src, null, map, made);
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, typeof(Component), map);
            clone.name = src.name + "(Clone)";
            if (pos.HasValue) clone.transform.position = pos.Value;
            if (rot.HasValue) clone.transform.rotation = rot.Value;
            pendingAwake = outer;
            if (outer == null) foreach (GameObject go in made) wake(go);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject cloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
        {
            GameObject go = new GameObject(src.name);
            made.Add(go);
            go.tag = src.tag; go.layer = src.layer; go.active = src.active;
            map[src] = go; map[src.transform] = go.transform;
            Transform t = go.transform, s = src.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            if (parent != null) t.SetParent(parent, false);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.attach(go);
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in s.children) cloneTree(child.gameObject, t, map, made);
            return go;
        }

        static bool serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }
        /// <summary>Gives null serialized arrays, lists and classes an empty value, as the engine's serializer does.</summary>
        internal static void InitSerialized(object o)
        {
            for (Type t = o.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!serialized(f) || f.GetValue(o) != null || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(string)) continue;
                    if (f.FieldType.IsArray) f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if ((f.FieldType.IsGenericType || f.FieldType.IsSerializable) && !f.FieldType.IsAbstract && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(o, Activator.CreateInstance(f.FieldType));
                }
        }

        static void copyFields(object src, object dst, Type stop, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (serialized(f)) f.SetValue(dst, copyValue(f.GetValue(src), map));
        }
        static object copyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(copyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(copyValue(e, map));
                return n;
            }
            if (v.GetType().IsSerializable && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                object n = Activator.CreateInstance(v.GetType());
                copyFields(v, n, null, map);
                return n;
            }
            return v;
        }
    }
}
