// Stand-in for Unity's player loop. Not part of Unity's API: the host (Player/) and the tests call
// Engine.Tick to advance one frame, which runs pending Starts, Updates, coroutines, DOTween tweens,
// LateUpdates, queued Android plugin messages and the destroys of that frame, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly List<string[]> s_Messages = new List<string[]>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static bool s_EndOfFrame;

        /// <summary>Exceptions the game threw inside the loop; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Advances one frame of the given length.</summary>
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            SceneManagement.SceneManager.LoadPending();
            DeliverMessages();
            RunStarts();
            // Tick never sends FixedUpdate, whereas Unity calls FixedUpdate zero or more times per
            // frame on its fixed timestep before Update.
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Invoke(b, "Update", null);
            }
            RunCoroutines();
            DG.Tweening.DOTween.Update(deltaTime);
            foreach (var b in s_Behaviours.ToArray())
            {
                if (b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) Invoke(b, "LateUpdate", null);
            }
            s_EndOfFrame = true;
            RunCoroutines();
            s_EndOfFrame = false;
            ProcessDestroys();
        }

        /// <summary>Sends a message to every live behaviour (OnApplicationPause, Focus, Quit...).</summary>
        public static void Broadcast(string method, params object[] args)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (!b.m_Destroyed) Invoke(b, method, args);
            }
        }

        /// <summary>Queues a UnitySendMessage call from a native plugin, delivered on the next frame.</summary>
        public static void QueueMessage(string objectName, string method, string arg)
        {
            s_Messages.Add(new[] { objectName, method, arg });
        }

        static void DeliverMessages()
        {
            var due = s_Messages.ToArray();
            s_Messages.Clear();
            foreach (var m in due)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go == null) Debug.LogWarning("UnitySendMessage: no object " + m[0]);
                else go.SendMessage(m[1], m[2]);
            }
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return s_Objects.Where(o => !o.m_Destroyed).ToArray();
        }

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        #region Messages
        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls a Unity message by name, as Unity does; false when the object has none.</summary>
        internal static bool Invoke(Component c, string name, object[] args)
        {
            args = args ?? Array.Empty<object>();
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null && args.Length > 0) { m = FindMethod(c.GetType(), name, 0); args = Array.Empty<object>(); }
            if (m == null) return false;
            try
            {
                object r = m.Invoke(c, args);
                // Any message that returns IEnumerator is run as a coroutine here; Unity does that
                // for Start and some event messages, but does not run Awake or Update written as
                // coroutines.
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return true;
        }
        #endregion

        #region Lifecycle
        internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go)
        {
            var set = new HashSet<MonoBehaviour>();
            foreach (var mb in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.isActiveAndEnabled && mb.m_Awoken) set.Add(mb);
            }
            return set;
        }

        internal static void ActivationChanged(GameObject go, HashSet<MonoBehaviour> before)
        {
            if (go.m_IsAsset) return;
            foreach (var mb in go.transform.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (mb.m_Destroyed) continue;
                if (mb.gameObject.activeInHierarchy && !mb.m_Awoken)
                {
                    Awake(mb);
                    continue;
                }
                bool now = mb.isActiveAndEnabled;
                bool was = before.Contains(mb);
                if (now && !was) Invoke(mb, "OnEnable", null);
                if (!now && was)
                {
                    Invoke(mb, "OnDisable", null);
                    StopAllCoroutines(mb);
                }
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.m_Awoken = true;
            Invoke(mb, "Awake", null);
            if (mb.isActiveAndEnabled) Invoke(mb, "OnEnable", null);
        }

        internal static void EnabledChanged(Behaviour b, bool was)
        {
            var mb = b as MonoBehaviour;
            if (mb == null || !mb.m_Awoken) return;
            bool now = mb.isActiveAndEnabled;
            if (now && !was) Invoke(mb, "OnEnable", null);
            if (!now && was) Invoke(mb, "OnDisable", null);
        }

        internal static void ComponentAdded(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.m_IsAsset) return;
            s_Behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Awake(mb);
        }

        /// <summary>An asset copy (a clone, or a placeholder) joins the scene: its behaviours wake.</summary>
        internal static void MakeSceneObject(GameObject root)
        {
            var nodes = root.transform.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            foreach (var go in nodes)
            {
                if (!go.m_IsAsset) continue;
                go.m_IsAsset = false;
                Register(go);
                foreach (var mb in go.m_Components.OfType<MonoBehaviour>()) s_Behaviours.Add(mb);
            }
            ActivationChanged(root, new HashSet<MonoBehaviour>());
        }

        static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (var b in s_Behaviours.ToArray())
                {
                    if (b.m_Awoken && !b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled)
                    {
                        b.m_Started = true;
                        again = true;
                        Invoke(b, "Start", null);
                    }
                }
            }
        }
        #endregion

        #region Destroy
        internal static void QueueDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            var due = s_Destroys.Where(d => d.Value <= Time.time).ToArray();
            foreach (var d in due)
            {
                s_Destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_Components.ToArray()) DestroyComponent(c);
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
                return;
            }
            var comp = obj as Component;
            // Destroying a Transform here destroys its whole GameObject; Unity refuses that and
            // logs an error instead.
            if (comp is Transform)
            {
                DestroyNow(comp.gameObject);
                return;
            }
            if (comp != null)
            {
                DestroyComponent(comp);
                comp.gameObject.m_Components.Remove(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null && mb.m_Awoken)
            {
                if (mb.isActiveAndEnabled) Invoke(mb, "OnDisable", null);
                Invoke(mb, "OnDestroy", null);
            }
            if (mb != null)
            {
                StopAllCoroutines(mb);
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }
        #endregion

        #region Coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Coroutines.Where(c => c.m_Owner == owner && c.m_Stack.Contains(routine))) co.m_Stopped = true;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var co in s_Coroutines.Where(c => ReferenceEquals(c.m_Owner, owner))) co.m_Stopped = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Stopped || co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (!co.m_Done && IsReady(co)) Step(co);
            }
        }

        static bool IsReady(Coroutine co)
        {
            object w = co.m_Waiting;
            if (w is WaitForEndOfFrame) return s_EndOfFrame;
            if (s_EndOfFrame) return false;
            if (w == null) return Time.frameCount >= co.m_WaitUntil;
            if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    Finish(co);
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = y;
                if (y == null) { co.m_Waiting = null; co.m_WaitUntil = Time.frameCount + 1; }
                else if (y is WaitForSeconds ws) co.m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
            Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }
        #endregion

        #region Placeholders and cloning
        internal static Transform CreatePlaceholderChild(Transform parent, string name)
        {
            var go = new GameObject(name, true, parent.gameObject.m_IsAsset);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags)) if (IsSerialized(f)) yield return f;
            }
        }

        /// <summary>
        /// A component added to a placeholder gets its unset GameObject/Component fields filled with
        /// placeholder children named after the field, as the missing prefab would have wired them.
        /// </summary>
        internal static void FillPlaceholderFields(Component c)
        {
            if (c.GetType().Assembly == typeof(Engine).Assembly) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                bool isObject = f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType);
                if (!isObject || f.GetValue(c) as Object != null) continue;
                Transform child = c.transform.Find(f.Name);
                object value = f.FieldType == typeof(GameObject) ? child.gameObject : (object)child.gameObject.GetComponent(f.FieldType);
                f.SetValue(c, value);
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // Anything that is neither a GameObject nor a Component, such as a ScriptableObject,
            // comes back as the same object here, whereas Unity's Instantiate returns a new copy
            // of it.
            if (srcGo == null) return original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneNode(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, worldPositionStays);
                if (copy.m_IsAsset && !parent.gameObject.m_IsAsset) MakeSceneObject(copy);
            }
            else
            {
                MakeSceneObject(copy);
            }
            return map[original];
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.isPlaceholder, true);
            go.tag = src.tag;
            go.layer = src.layer;
            go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            if (st is RectTransform srt && !(dt is RectTransform))
            {
                go.m_Components.Remove(dt);
                dt = new RectTransform();
                dt.m_GameObject = go;
                go.m_Transform = dt;
                go.m_Components.Insert(0, dt);
            }
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (st is RectTransform a && dt is RectTransform b)
            {
                // Beyond position, rotation and scale, only size and pivot are copied; Unity's
                // clone keeps every RectTransform setting, anchors included.
                b.sizeDelta = a.sizeDelta; b.pivot = a.pivot;
            }
            map[st] = dt;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                if (c is Behaviour sb) ((Behaviour)nc).m_Enabled = sb.m_Enabled;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.m_Children)
            {
                GameObject cc = CloneNode(child.gameObject, map);
                cc.transform.m_Parent = dt;
                dt.m_Children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                object v = f.GetValue(src);
                if (v != null && !v.GetType().IsValueType && !(v is string) && !(v is Object) && !(v is IList)
                    && !(v is Events.UnityEventBase) && !v.GetType().IsSerializable) continue;
                f.SetValue(dst, CopyValue(v, f.FieldType, map));
            }
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || type.IsValueType && !(v is IList)) return v;
            if (v is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            // UnityEvent fields come out empty here, so listeners wired in the prefab are lost on
            // the clone; Unity serializes those persistent listeners, and its clone keeps them.
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), arr.GetType().GetElementType(), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                Type et = v.GetType().GetGenericArguments()[0];
                foreach (var item in list) copy.Add(CopyValue(item, et, map));
                return copy;
            }
            object clone = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, clone, map);
            return clone;
        }
        #endregion
    }
}
