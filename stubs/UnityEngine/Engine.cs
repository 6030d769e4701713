// Stand-in of the Unity engine's player loop and object bookkeeping (internal): lifecycle callbacks, lookup,
// messages, coroutines, invokes, destruction, Instantiate, scene loading and the blank wiring that plays the
// part of the scene and prefab data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal const int MaxBlankDepth = 5;
        internal const int BlankArrayLength = 5;
        // Serialized value arrays and lists (prefab data: labels' string ids, offsets, colours) are indexed further.
        internal const int BlankValueLength = 16;

        static readonly List<GameObject> s_Scene = new List<GameObject>();
        static readonly HashSet<GameObject> s_Registered = new HashSet<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> s_DelayedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly HashSet<Object> s_Destroying = new HashSet<Object>();
        static readonly List<PendingLoad> s_PendingLoads = new List<PendingLoad>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        static readonly List<string> s_SceneOrder = new List<string>();

        internal static bool s_InFrame;
        static int s_MainThreadId;

        /// True on the thread that runs the frames (or on any thread before the first frame).
        internal static bool OnMainThread => s_MainThreadId == 0 || s_MainThreadId == Environment.CurrentManagedThreadId;
        internal static int s_FrameCount;
        internal static double s_Time, s_RealTime, s_LevelLoadTime, s_FixedTime;
        internal static float s_DeltaTime, s_TimeScale = 1f;
        internal static string s_LoadedLevelName = "";
        internal static int s_LoadedLevel = -1;

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public double time;
            public float repeat;
            public bool cancelled;
        }

        sealed class PendingLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation op;
        }

        // ================= registration and state =================

        internal static void Register(GameObject go)
        {
            if (s_Registered.Add(go)) s_Scene.Add(go);
        }

        internal static void SetAsset(GameObject go, bool asset)
        {
            go.m_IsAsset = asset;
            if (!asset) Register(go);
            foreach (Transform c in go.m_Transform.m_Children) SetAsset(c.m_GameObject, asset);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Scene.Count; i++)
            {
                GameObject go = s_Scene[i];
                if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
            }
        }

        internal static bool IsLive(GameObject go)
        {
            if (go.m_Destroyed || go.m_IsAsset) return false;
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                GameObject g = t.m_GameObject;
                if (!g.m_ActiveSelf || g.m_Hold) return false;
            }
            return true;
        }

        /// Delivers Awake/OnEnable/OnDisable for every object of the subtree whose live state changed.
        internal static void Refresh(GameObject go)
        {
            if (go == null || go.m_Destroyed) return;
            bool live = IsLive(go);
            if (live != go.m_Live)
            {
                go.m_Live = live;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (go.m_Live != live) break;
                    if (live) Activate(c); else Deactivate(c);
                }
            }
            foreach (Transform t in go.m_Transform.m_Children.ToArray())
                if (ReferenceEquals(t.m_Parent, go.m_Transform)) Refresh(t.m_GameObject);
        }

        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallHook(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.m_Live)
            {
                mb.m_OnEnabled = true;
                CallHook(mb, "OnEnable");
            }
        }

        static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                CallHook(mb, "OnDisable");
            }
            StopCoroutines(mb, co => true);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.m_Live || !mb.m_Awoken) return;
            if (mb.m_Enabled && !mb.m_OnEnabled)
            {
                mb.m_OnEnabled = true;
                CallHook(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_OnEnabled)
            {
                mb.m_OnEnabled = false;
                CallHook(mb, "OnDisable");
            }
        }

        // ================= methods by name =================

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!s_Methods.TryGetValue(type, out var byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
            if (byName.TryGetValue(name, out var found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(InstanceAll))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return byName[name] = list.ToArray();
        }

        static MethodInfo Hook(Type type, string name)
        {
            foreach (MethodInfo m in Methods(type, name))
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        // The component types whose hooks (Awake, Start...) are running, innermost last.
        static readonly List<Type> s_Running = new List<Type>();

        internal static void CallHook(MonoBehaviour mb, string name)
        {
            MethodInfo m = Hook(mb.GetType(), name);
            if (m == null) return;
            s_Running.Add(mb.GetType());
            object result;
            try { result = Invoke(mb, m, null); }
            finally { s_Running.RemoveAt(s_Running.Count - 1); }
            if (result is IEnumerator e && name == "Start" && !mb.m_Destroyed) StartCoroutine(mb, e, null);
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        static bool TryConvert(string word, Type type, out object value)
        {
            try { value = Convert.ChangeType(word, type, System.Globalization.CultureInfo.InvariantCulture); return true; }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException) { value = null; return false; }
        }

        /// Calls a method by name with no argument or one, as SendMessage/Invoke/StartCoroutine(string) do.
        /// Returns false when the target has no method of that name.
        internal static bool TryCallByName(object target, string name, object value, bool hasValue, out object result)
        {
            result = null;
            MethodInfo[] ms = Methods(target.GetType(), name ?? "");
            if (ms.Length == 0) return false;
            MethodInfo pick = null;
            if (hasValue)
            {
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(p[0].ParameterType) != null
                                                        : p[0].ParameterType.IsInstanceOfType(value)))
                    { pick = m; break; }
                    // An int sent to an enum parameter (a button's int field naming its kind) arrives as that enum.
                    if (p.Length == 1 && value != null && p[0].ParameterType.IsEnum && value.GetType() == Enum.GetUnderlyingType(p[0].ParameterType))
                    { pick = m; value = Enum.ToObject(p[0].ParameterType, value); break; }
                    // A typed word (the example's "send OBJECT METHOD WORD") sent to an enum, bool or number parameter arrives as that.
                    if (p.Length == 1 && value is string text && p[0].ParameterType.IsEnum && Enum.IsDefined(p[0].ParameterType, text))
                    { pick = m; value = Enum.Parse(p[0].ParameterType, text); break; }
                    // Unity's SendMessage converts no string, so there a string sent to a method
                    // whose only parameter is an enum, bool or number ends in the
                    // wrong-argument-type error below instead of a call.
                    if (p.Length == 1 && value is string word && p[0].ParameterType.IsPrimitive && TryConvert(word, p[0].ParameterType, out object converted))
                    { pick = m; value = converted; break; }
                }
                if (pick == null)
                    foreach (MethodInfo m in ms)
                        if (m.GetParameters().Length == 0) { pick = m; break; }
                if (pick == null)
                {
                    Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with the wrong argument type.");
                    return true;
                }
                result = Invoke(target, pick, pick.GetParameters().Length == 1 ? new[] { value } : null);
                return true;
            }
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 0) { pick = m; break; }
            if (pick == null)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
                return true;
            }
            result = Invoke(target, pick, null);
            return true;
        }

        internal static void SendMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (!go.m_Destroyed && go.activeInHierarchy)
                received = SendTo(go, method, value, hasValue);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        static bool SendTo(GameObject go, string method, object value, bool hasValue)
        {
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed && TryCallByName(c, method, value, hasValue, out _)) received = true;
            return received;
        }

        internal static void BroadcastMessage(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            List<GameObject> all = new List<GameObject>();
            CollectActive(go, all);
            foreach (GameObject g in all)
                if (!g.m_Destroyed && SendTo(g, method, value, hasValue)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + method + " has no receiver!");
        }

        static void CollectActive(GameObject go, List<GameObject> into)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            into.Add(go);
            foreach (Transform t in go.m_Transform.m_Children) CollectActive(t.m_GameObject, into);
        }

        internal static void SendMessageUpwards(GameObject go, string method, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
                    if (SendTo(t.m_GameObject, method, value, hasValue)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        // ================= components =================

        static readonly Dictionary<string, Type> s_TypeByName = new Dictionary<string, Type>();

        internal static Type FindComponentType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_TypeByName.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                if (found != null) break;
            }
            if (found != null) s_TypeByName[name] = found;
            return found;
        }

        internal static bool CanSupply(Type t) =>
            t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
            && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform)
            && t != typeof(Collider) && t != typeof(Renderer);

        internal static Component AddComponent(GameObject go, Type type, bool wire)
        {
            if (Object.IsNull(go)) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type");
                return null;
            }
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("Cannot add component of type '" + type.Name + "' because it is abstract.");
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponentRaw(go, req) == null)
                        AddComponent(go, req == typeof(Collider) ? typeof(BoxCollider) : req, wire);
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            Attach(go, c);
            if (wire) Wire(c);
            if (go.m_Live && !c.m_Destroyed) Activate(c);
            return c;
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
        }

        internal static Component GetComponentRaw(GameObject go, Type type)
        {
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal static Component GetComponent(GameObject go, Type type, bool supply)
        {
            if (go == null || go.m_Destroyed || type == null) return null;
            Component c = GetComponentRaw(go, type);
            // On a blank object a missing component of a type that CanSupply allows is added and
            // wired here, so the lookup does not come back null; Unity's GetComponent returns null
            // when the object carries no such component.
            if (c == null && supply && go.m_Blank && CanSupply(type)) c = AddComponent(go, type, true);
            return c;
        }

        internal static Component GetComponentByName(GameObject go, string typeName)
        {
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == typeName || c.GetType().FullName == typeName)) return c;
            if (go.m_Blank)
            {
                Type t = FindComponentType(typeName);
                // A type named by string is supplied the same way on a blank object, where Unity's
                // GetComponent(string) returns null.
                if (CanSupply(t)) return AddComponent(go, t, true);
            }
            return null;
        }

        internal static Component GetComponentInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (go == null || go.m_Destroyed) return null;
            Component c = FindInChildren(go, type, includeInactive);
            // A blank object with no match anywhere in its subtree gets the component added to
            // itself, not to a child; Unity returns null there.
            if (c == null && go.m_Blank && CanSupply(type)) c = AddComponent(go, type, true);
            return c;
        }

        static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            Component c = GetComponentRaw(go, type);
            if (c != null) return c;
            foreach (Transform t in go.m_Transform.m_Children)
            {
                c = FindInChildren(t.m_GameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        internal static Component GetComponentInParent(GameObject go, Type type, bool supply = true)
        {
            if (go == null || go.m_Destroyed) return null;
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
            {
                Component c = GetComponentRaw(t.m_GameObject, type);
                if (c != null) return c;
            }
            // Parents are searched whether active or not, and a blank object with no match gets
            // the component added to itself; Unity's GetComponentInParent skips inactive objects
            // and returns null when none matches.
            return supply && go.m_Blank && CanSupply(type) ? AddComponent(go, type, true) : null;
        }

        internal static List<Component> GetComponents(GameObject go, Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list;
        }

        internal static List<Component> GetComponentsInChildren(GameObject go, Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            CollectInChildren(go, type, includeInactive, list);
            return list;
        }

        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform t in go.m_Transform.m_Children) CollectInChildren(t.m_GameObject, type, includeInactive, list);
        }

        /// <summary>
        /// Inactive parents are included; Unity's GetComponentsInParent&lt;T&gt;() leaves them out
        /// unless includeInactive is true.
        /// </summary>
        internal static List<Component> GetComponentsInParent(GameObject go, Type type)
        {
            List<Component> list = new List<Component>();
            for (Transform t = go.m_Transform; t != null; t = t.m_Parent)
                list.AddRange(GetComponents(t.m_GameObject, type));
            return list;
        }

        internal static T[] Cast<T>(List<Component> list)
        {
            T[] a = new T[list.Count];
            for (int i = 0; i < a.Length; i++) a[i] = (T)(object)list[i];
            return a;
        }

        // ================= lookup =================

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (type == null) yield break;
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                foreach (GameObject go in SceneObjects())
                    if (go.activeInHierarchy) yield return go;
                if (type == typeof(GameObject)) yield break;
            }
            if (!typeof(Component).IsAssignableFrom(type) && !type.IsInterface && type != typeof(Object)) yield break;
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                for (int i = 0; i < go.m_Components.Count; i++)
                {
                    Component c = go.m_Components[i];
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in SceneObjects())
                    if (go.name == name && go.activeInHierarchy) return go;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            string rest = slash < 0 ? "" : path.Substring(slash + 1);
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != first || (rooted && go.m_Transform.m_Parent != null)) continue;
                Transform t = rest.Length == 0 ? go.m_Transform : FindChildRaw(go.m_Transform, rest);
                if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
            }
            return null;
        }

        static Transform FindChildRaw(Transform from, string path) => FindChild(from, path, false);

        internal static Transform FindChild(Transform from, string path) =>
            FindChild(from, path ?? throw new ArgumentNullException("name"), true);

        /// The child at path; with grow, a blank object missing a named child gets a blank one (the scene would have held it).
        static Transform FindChild(Transform from, string path, bool grow)
        {
            Transform cur = from;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_Children)
                    if (c.m_GameObject.name == part) { next = c; break; }
                // Where Unity's Transform.Find returns null for a missing child, a blank object
                // that is not a row holder grows a blank child named part, one blank level deeper
                // with the same type chain, and the walk goes on through it; FindChildRaw passes
                // grow as false and gets null instead.
                if (next == null)
                {
                    GameObject g = cur.m_GameObject;
                    if (!grow || !g.m_Blank || g.m_Destroyed || g.m_Rows) return null;
                    next = NewBlankChild(g, part, g.m_BlankDepth + 1, g.m_BlankChain).m_Transform;
                }
                cur = next;
            }
            return cur;
        }

        // ================= blank wiring (the part of scene and prefab data) =================

        internal static GameObject NewBlankChild(GameObject parent, string name, int depth, Type[] chain)
        {
            GameObject go = new GameObject(name, parent.m_IsAsset);
            go.m_Blank = true;
            go.m_BlankDepth = depth;
            go.m_BlankChain = chain;
            go.layer = parent.layer;
            go.m_Transform.m_Parent = parent.m_Transform;
            parent.m_Transform.m_Children.Add(go.m_Transform);
            Refresh(go);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();

        /// Fields Unity would serialize: public or [SerializeField]; not static, readonly, const or [NonSerialized].
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Serialized.TryGetValue(type, out var fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            // The engine's own components serialize only what they mark (the data an Animation plays).
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(InstanceAll))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic && t.Assembly != typeof(Engine).Assembly || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            return s_Serialized[type] = list.ToArray();
        }

        // A field of type Collider holds the BoxCollider an NGUI widget's object carries.
        static bool IsWireable(Type t) => t == typeof(GameObject) || t == typeof(Transform) || t == typeof(Collider) || CanSupply(t);

        static bool IsNullValue(object v) => v == null || (v is Object o && o.m_Destroyed);

        internal static void Wire(Component c)
        {
            GameObject go = c.m_GameObject;
            int depth = go.m_Blank ? go.m_BlankDepth : 0;
            Type ct = c.GetType();
            if (depth >= MaxBlankDepth || ct.Assembly == typeof(Engine).Assembly) return;
            Type[] chain = new Type[go.m_BlankChain.Length + 1];
            go.m_BlankChain.CopyTo(chain, 0);
            chain[chain.Length - 1] = ct;
            WireFields(c, go, depth, chain);
        }

        /// A serialized field of a [Serializable] class (or an array of them) is never null in Unity: its
        /// instance is made and wired too, its objects under a blank child named after the field.
        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
            && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);

        static void WireFields(object c, GameObject go, int depth, Type[] chain)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (c is Component cc && cc.m_Destroyed) return;
                Type ft = f.FieldType;
                if (depth + 1 < MaxBlankDepth && (IsSerializableClass(ft) || ft.IsArray && ft.GetArrayRank() == 1 && IsSerializableClass(ft.GetElementType())))
                {
                    object v = f.GetValue(c);
                    Type et = ft.IsArray ? ft.GetElementType() : ft;
                    // An array is as long as the items the table made for it ("field_0".."field_N"), else blank.
                    int n = 0;
                    while (FindChildRaw(go.m_Transform, f.Name + "_" + n) != null) n++;
                    // An empty or null array gets as many items as the table made, or
                    // BlankArrayLength when it made none; in Unity an array the serialized data
                    // leaves empty has length zero.
                    if (v == null || v is Array e && e.Length == 0)
                        v = ft.IsArray ? Array.CreateInstance(et, n > 0 ? n : BlankArrayLength) : Activator.CreateInstance(ft, true);
                    f.SetValue(c, v);
                    Array items = ft.IsArray ? (Array)v : new[] { v };
                    for (int i = 0; i < items.Length; i++)
                    {
                        if (items.GetValue(i) == null) items.SetValue(Activator.CreateInstance(et, true), i);
                        string name = ft.IsArray ? f.Name + "_" + i : f.Name;
                        Transform group = FindChildRaw(go.m_Transform, name);
                        WireFields(items.GetValue(i), group != null ? group.m_GameObject : NewBlankChild(go, name, depth + 1, chain), depth + 1, chain);
                    }
                    continue;
                }
                // A serialized string is never null in Unity: "" until the scene data sets it.
                if (ft == typeof(string))
                {
                    if (f.GetValue(c) == null) f.SetValue(c, "");
                    continue;
                }
                // A field of an abstract type holds the scene table's object for it, whose component derives from it.
                if (IsWireable(ft) || ft.IsAbstract && typeof(Component).IsAssignableFrom(ft) && TableMade(go, f.Name) is Transform held
                    && GetComponentRaw(held.m_GameObject, ft) != null)
                {
                    if (!IsNullValue(f.GetValue(c))) continue;
                    // A field of a type already in the chain links back to its owner up the hierarchy (a popup's
                    // manager): the nearest parent that holds it, never a new blank one.
                    if (Array.IndexOf(chain, ft) >= 0)
                    {
                        Transform p = go.m_Transform.m_Parent;
                        Component owner = p == null || !typeof(Component).IsAssignableFrom(ft) ? null : GetComponentInParent(p.m_GameObject, ft, false);
                        if (owner != null) f.SetValue(c, owner);
                        continue;
                    }
                    // A serialized reference left null is filled with what the scene table made
                    // for the field or a new blank child carrying that component; in Unity a
                    // reference the scene data left unassigned stays null.
                    f.SetValue(c, MakeBlank(go, f.Name, ft, depth + 1, chain));
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1 && IsWireable(ft.GetElementType()))
                {
                    Type et = ft.GetElementType();
                    if (Array.IndexOf(chain, et) >= 0) continue;
                    Array a = f.GetValue(c) as Array;
                    // The scene's array is as long as the elements the table made for it ("field_0".."field_N"), at
                    // least BlankArrayLength when it made none below it (or only ones that sit elsewhere, "|field_N").
                    int n = 0;
                    while (FindChildRaw(go.m_Transform, f.Name + "_" + n) != null) n++;
                    if (n == 0)
                        for (n = BlankArrayLength; TableMade(go, f.Name + "_" + n) != null; ) n++;
                    if (a == null || a.Length == 0) a = Array.CreateInstance(et, n);
                    for (int i = 0; i < a.Length; i++)
                        if (IsNullValue(a.GetValue(i))) a.SetValue(MakeBlank(go, f.Name + "_" + i, et, depth + 1, chain), i);
                    f.SetValue(c, a);
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1 && typeof(Component).IsAssignableFrom(ft.GetElementType())
                         && !(f.GetValue(c) is Array given && given.Length > 0) && TableMade(go, f.Name + "_0") != null)
                {
                    // An array of an abstract component type holds the components of the elements the table made.
                    Type et = ft.GetElementType();
                    List<Component> elements = new List<Component>();
                    for (Transform t; (t = TableMade(go, f.Name + "_" + elements.Count)) != null;)
                        elements.Add(GetComponentRaw(t.m_GameObject, et));
                    Array a = Array.CreateInstance(et, elements.Count);
                    for (int i = 0; i < a.Length; i++) a.SetValue(elements[i], i);
                    f.SetValue(c, a);
                }
                else if (ft.IsArray && ft.GetArrayRank() == 1 && f.GetValue(c) == null
                         && (IsPlainValue(ft.GetElementType()) || typeof(Object).IsAssignableFrom(ft.GetElementType()) && !IsWireable(ft.GetElementType())))
                {
                    // A serialized array of plain values (float[], Color[], string[]) or art (Texture[]) holds the prefab's: blank ones here.
                    Type et = ft.GetElementType();
                    // BlankValueLength blank items stand in for what the prefab held; an array the
                    // serialized data leaves empty has length zero in Unity.
                    Array a = Array.CreateInstance(et, BlankValueLength);
                    for (int i = 0; i < a.Length; i++)
                        if (et == typeof(string)) a.SetValue("", i);
                        else if (typeof(Object).IsAssignableFrom(et)) a.SetValue(Resources.Load(f.Name + "_" + i, et), i);
                    f.SetValue(c, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(c) == null && depth + 1 < MaxBlankDepth
                    && (IsPlainValue(ft.GetGenericArguments()[0]) || IsSerializableClass(ft.GetGenericArguments()[0])))
                {
                    // A serialized list likewise: blank items (a [Serializable] class item made and wired under "field_i").
                    Type et = ft.GetGenericArguments()[0];
                    var list = (System.Collections.IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < BlankValueLength; i++)
                    {
                        object item = et == typeof(string) ? "" : et.IsValueType || !IsSerializableClass(et) ? (et.IsValueType ? Activator.CreateInstance(et) : null) : Activator.CreateInstance(et, true);
                        if (IsSerializableClass(et)) WireFields(item, NewBlankChild(go, f.Name + "_" + i, depth + 1, chain), depth + 1, chain);
                        list.Add(item);
                    }
                    f.SetValue(c, list);
                }
                else if (c is Component && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsWireable(ft.GetGenericArguments()[0])
                    && !(f.GetValue(c) is System.Collections.IList givenList && givenList.Count > 0) && Array.IndexOf(chain, ft.GetGenericArguments()[0]) < 0)
                {
                    // A component's serialized list of objects or components, like an array of them ("field_0".."field_N");
                    // one inside a [Serializable] class (a popup stack) holds what the code puts in it.
                    Type et = ft.GetGenericArguments()[0];
                    var list = (System.Collections.IList)Activator.CreateInstance(ft);
                    int n = BlankArrayLength;
                    while (FindChildRaw(go.m_Transform, f.Name + "_" + n) != null) n++;
                    for (int i = 0; i < n; i++) list.Add(MakeBlank(go, f.Name + "_" + i, et, depth + 1, chain));
                    f.SetValue(c, list);
                }
            }
        }

        static bool IsPlainValue(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Engine).Assembly && t.IsValueType;

        static object MakeBlank(GameObject parent, string name, Type type, int depth, Type[] chain)
        {
            Transform made = TableMade(parent, name);
            if (made != null && made.m_GameObject.m_Blank && !made.m_GameObject.m_Destroyed)
            {
                if (type == typeof(GameObject)) return made.m_GameObject;
                if (type == typeof(Transform)) return made;
                if (type == typeof(Collider)) return GetComponentRaw(made.m_GameObject, type) ?? AddComponent(made.m_GameObject, typeof(BoxCollider), true);
                return GetComponent(made.m_GameObject, type, true);
            }
            GameObject child = NewBlankChild(parent, name, depth, chain);
            if (type == typeof(GameObject)) return child;
            if (type == typeof(Transform)) return child.m_Transform;
            return AddComponent(child, type == typeof(Collider) ? typeof(BoxCollider) : type, true);
        }

        /// The object the scene table made for the field "name" of an object, or null.
        static Transform TableMade(GameObject parent, string name)
        {
            // A child the scene table already made under that name is the one the scene wired.
            Transform made = FindChildRaw(parent.m_Transform, name);
            // "|Holder.field" is the field of that one holder (pages whose tabs sit in a tab bar); of several, the
            // one the holder sits under (a row prefab's button and its row).
            if (made == null)
                foreach (GameObject w in s_Wired)
                    if (!w.m_Destroyed && Array.IndexOf(w.m_WiredAs, parent.name + "." + name) >= 0 && (made == null || !parent.m_Transform.IsChildOf(made))) made = w.m_Transform;
            if (made == null)
                foreach (GameObject w in s_Wired)
                    // Of several objects wired under that name, the one the field's object sits under is the one.
                    if (!w.m_Destroyed && Array.IndexOf(w.m_WiredAs, name) >= 0 && (made == null || parent.m_Transform.IsChildOf(w.m_Transform))) made = w.m_Transform;
            return made;
        }

        // ================= Instantiate =================

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneGameObject(g, position, rotation, out _);
            if (original is Component c)
            {
                CloneGameObject(c.m_GameObject, position, rotation, out var map);
                return map[c];
            }
            return original.CloneAsset();
        }

        static GameObject CloneGameObject(GameObject src, Vector3? position, Quaternion? rotation, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneStructure(src, null, map, pairs);
            // An instance is wired as its own prefab data: blank depth counts again from its root. One that a
            // component's hook makes links back to that component (its fields of that type hold the nearest
            // parent with it), as a prefab holds no new one of it.
            foreach (Object o in map.Values)
                if (o is GameObject cg)
                {
                    cg.m_BlankDepth = Math.Max(0, cg.m_BlankDepth - src.m_BlankDepth);
                    if (src.m_Blank) cg.m_BlankChain = cg.m_BlankChain.Concat(s_Running).ToArray();
                }
            root.name = src.name + "(Clone)";
            root.m_Transform.localPosition = position ?? src.m_Transform.position;
            root.m_Transform.localRotation = rotation ?? src.m_Transform.rotation;
            foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
            if (src.m_Blank)
                foreach (var p in pairs)
                    if (!p.Value.m_Destroyed) Wire(p.Value);
            root.m_Hold = false;
            Refresh(root);
            return root;
        }

        static GameObject CloneStructure(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, false);
            if (parent == null) go.m_Hold = true;
            else
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            go.m_Live = false;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.m_Blank = src.m_Blank;
            go.m_BlankDepth = src.m_BlankDepth;
            go.m_BlankChain = src.m_BlankChain;
            go.m_Rows = src.m_Rows;
            go.m_Transform.localPosition = src.m_Transform.localPosition;
            go.m_Transform.localRotation = src.m_Transform.localRotation;
            go.m_Transform.localScale = src.m_Transform.localScale;
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy;
                try { copy = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); continue; }
                Attach(go, copy);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform t in src.m_Transform.m_Children) CloneStructure(t.m_GameObject, go.m_Transform, map, pairs);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_Copyable = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] CopyableFields(Type type)
        {
            if (s_Copyable.TryGetValue(type, out var fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t.Assembly == typeof(Engine).Assembly)
                {
                    foreach (FieldInfo f in t.GetFields(InstanceAll))
                        if (!f.IsInitOnly && !f.IsLiteral) list.Add(f);
                }
                else
                {
                    foreach (FieldInfo f in t.GetFields(InstanceAll))
                        if (!f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                            && IsSerializableType(f.FieldType))
                            list.Add(f);
                }
            }
            return s_Copyable[type] = list.ToArray();
        }

        static bool IsSerializableType(Type ft)
        {
            if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(ft)) return true;
            if (ft.Assembly == typeof(Engine).Assembly && ft.IsValueType) return true;
            if (ft.IsArray) return ft.GetArrayRank() == 1 && !ft.GetElementType().IsArray && IsSerializableType(ft.GetElementType());
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = ft.GetGenericArguments()[0];
                return !et.IsArray && !(et.IsGenericType && et.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(et);
            }
            if (ft.IsAbstract || ft.IsInterface || ft.IsGenericType || typeof(Delegate).IsAssignableFrom(ft)) return false;
            if (ft.Namespace != null && ft.Namespace.StartsWith("System")) return false;
            return ft.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopyableFields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 7) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CloneValue(e, map, depth + 1));
                return list;
            }
            if (!IsSerializableType(t)) return v;
            object obj;
            try { obj = Activator.CreateInstance(t, true); }
            catch (Exception) { obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
            foreach (FieldInfo f in SerializedFields(t))
                if (IsSerializableType(f.FieldType)) f.SetValue(obj, CloneValue(f.GetValue(v), map, depth + 1));
            return obj;
        }

        // ================= destruction =================

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            if (t > 0f) s_DelayedDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + t));
            else s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj) || s_Destroying.Contains(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            CollectAll(go, all);
            foreach (GameObject g in all) s_Destroying.Add(g);
            try
            {
                foreach (GameObject g in all)
                {
                    if (!g.m_Live) continue;
                    g.m_Live = false;
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_OnEnabled)
                        {
                            mb.m_OnEnabled = false;
                            CallHook(mb, "OnDisable");
                        }
                }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            StopCoroutines(mb, co => true);
                            CancelInvoke(mb, null);
                            if (mb.m_Awoken && !mb.m_Destroyed) CallHook(mb, "OnDestroy");
                        }
                Transform t = go.m_Transform;
                t.m_Parent?.m_Children.Remove(t);
                t.m_Parent = null;
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components) c.m_Destroyed = true;
                    g.m_Destroyed = true;
                }
            }
            finally
            {
                foreach (GameObject g in all) s_Destroying.Remove(g);
            }
        }

        static void CollectAll(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform t in go.m_Transform.m_Children) CollectAll(t.m_GameObject, into);
        }

        static void DestroyComponent(Component c)
        {
            s_Destroying.Add(c);
            try
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_OnEnabled)
                    {
                        mb.m_OnEnabled = false;
                        CallHook(mb, "OnDisable");
                    }
                    StopCoroutines(mb, co => true);
                    CancelInvoke(mb, null);
                    if (mb.m_Awoken) CallHook(mb, "OnDestroy");
                }
                c.m_Destroyed = true;
                c.m_GameObject?.m_Components.Remove(c);
            }
            finally
            {
                s_Destroying.Remove(c);
            }
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < s_DelayedDestroy.Count; i++)
                if (s_DelayedDestroy[i].Value <= s_Time)
                {
                    s_DestroyQueue.Add(s_DelayedDestroy[i].Key);
                    s_DelayedDestroy.RemoveAt(i--);
                }
            for (int pass = 0; pass < 16 && s_DestroyQueue.Count > 0; pass++)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // ================= coroutines =================

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.m_Destroyed || mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy || mb.m_GameObject.m_IsAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = mb, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Wait = y;
                co.m_ResumeFrame = s_FrameCount + 1;
                co.m_EndOfFrame = false;
                if (y is WaitForSeconds w) co.m_ResumeTime = (float)(s_Time + w.m_Seconds);
                else if (y is WaitForEndOfFrame)
                {
                    co.m_EndOfFrame = true;
                    co.m_ResumeFrame = s_InFrame ? s_FrameCount : s_FrameCount + 1;
                }
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_EndOfFrame || s_FrameCount < co.m_ResumeFrame) return false;
            switch (co.m_Wait)
            {
                case WaitForSeconds _: return s_Time >= co.m_ResumeTime;
                case WWW w: return w.isDone;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.m_Done;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            for (int i = 0; i < s_Coroutines.Count; i++)
            {
                Coroutine co = s_Coroutines[i];
                if (co.m_Done || co.m_Owner.m_Destroyed) continue;
                if (endOfFrame ? co.m_EndOfFrame && s_FrameCount >= co.m_ResumeFrame : Ready(co)) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)mb && !co.m_Done && which(co)) co.m_Done = true;
        }

        // ================= invokes =================

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            if (mb.m_Destroyed) return;
            s_Invokes.Add(new InvokeEntry { owner = mb, method = method, time = s_Time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.owner == (object)mb && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.cancelled && e.owner == (object)mb && (method == null || e.method == method)) return true;
            return false;
        }

        static void RunInvokes()
        {
            InvokeEntry[] due = s_Invokes.ToArray();
            foreach (InvokeEntry e in due)
            {
                if (e.cancelled || e.time > s_Time) continue;
                if (e.owner.m_Destroyed) { e.cancelled = true; continue; }
                if (e.repeat > 0f) e.time += e.repeat;
                else e.cancelled = true;
                if (!TryCallByName(e.owner, e.method, null, false, out _))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // ================= scenes =================

        internal static void RegisterScene(string name, Action build)
        {
            if (!s_Scenes.ContainsKey(name)) s_SceneOrder.Add(name);
            s_Scenes[name] = build;
        }

        internal static void BuildRoots(Type[] types)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (Type t in types)
            {
                GameObject go = new GameObject(t.Name);
                go.m_Hold = true;
                go.m_Live = false;
                go.m_Blank = true;
                roots.Add(go);
                AddComponent(go, t, true);
            }
            foreach (GameObject go in roots) go.m_Hold = false;
            foreach (GameObject go in roots) Refresh(go);
        }

        // Scene objects that serialized fields elsewhere in the scene hold ("A/Name|field|field").
        static readonly List<GameObject> s_Wired = new List<GameObject>();

        internal static void WireAs(GameObject go, string[] fields)
        {
            go.m_WiredAs = fields;
            s_Wired.Add(go);
        }

        /// Scene objects by path ("A/B/C"): blank objects as the scene data would have held them, each
        /// with its components; objects named on the way are made, or reused when an earlier path made them.
        /// A name may carry "|field" parts, on any path that names it: the serialized fields of that name in the scene hold this object.
        /// Returns the object the first path starts with (a prefab's root).
        internal static GameObject BuildObjects(string[] paths, Type[][] types)
        {
            s_Wired.RemoveAll(w => w.m_Destroyed);
            Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
            List<GameObject> roots = new List<GameObject>();
            List<KeyValuePair<GameObject, Type[]>> pending = new List<KeyValuePair<GameObject, Type[]>>();
            List<KeyValuePair<GameObject, string>> values = new List<KeyValuePair<GameObject, string>>();
            for (int i = 0; i < paths.Length; i++)
            {
                // "path{field=value,...}": the serialized values of the object's components.
                int brace = paths[i].IndexOf('{');
                string[] parts = (brace < 0 ? paths[i] : paths[i].Substring(0, brace)).Split('/');
                GameObject parent = null;
                for (int j = 0; j < parts.Length; j++)
                {
                    string key = string.Join("/", Array.ConvertAll(parts[..(j + 1)], x => x.Split('|')[0].TrimStart('!', '^', '~')));
                    if (!made.TryGetValue(key, out GameObject go))
                    {
                        string[] names = parts[j].Split('|');
                        // "^Name" (a root): a prefab asset that a field of the scene holds, copied by Instantiate.
                        go = names[0].StartsWith("^") ? new GameObject(names[0].TrimStart('^'), true) : new GameObject(names[0].TrimStart('!'));
                        go.m_Blank = true;
                        // "!Name": the scene holds the object inactive (a popup until it is shown).
                        if (names[0].StartsWith("!")) go.m_ActiveSelf = false;
                        // "~Name": the scene held none of its children; the code adds them (a list's rows).
                        if (names[0].StartsWith("~")) { go.m_Rows = true; go.name = names[0].TrimStart('~'); }
                        if (names.Length > 1) WireAs(go, names[1..]);
                        if (parent == null && !go.m_IsAsset)
                        {
                            go.m_Hold = true;
                            go.m_Live = false;
                            roots.Add(go);
                        }
                        else if (parent != null) go.m_Transform.parent = parent.m_Transform;
                        made[key] = go;
                    }
                    // A later path's "|field" parts join the earlier path's.
                    else if (parts[j].Contains('|'))
                    {
                        string[] more = parts[j].Split('|')[1..];
                        if (go.m_WiredAs == null) WireAs(go, more); else go.m_WiredAs = go.m_WiredAs.Union(more).ToArray();
                    }
                    parent = go;
                }
                pending.Add(new KeyValuePair<GameObject, Type[]>(parent, types[i]));
                if (brace >= 0) values.Add(new KeyValuePair<GameObject, string>(parent, paths[i][(brace + 1)..^1]));
            }
            foreach (var p in pending)
                foreach (Type t in p.Value)
                    if (GetComponentRaw(p.Key, t) == null) AddComponent(p.Key, t, true);
            foreach (var v in values) SetValues(v.Key, v.Value);
            foreach (GameObject go in roots) go.m_Hold = false;
            foreach (GameObject go in roots) Refresh(go);
            return paths.Length == 0 ? null : made[paths[0].Split('/', '{')[0].Split('|')[0].TrimStart('!', '^', '~')];
        }

        /// A prefab's objects as BuildObjects takes them, the first row its root ("^Name"): an asset whose "|field"
        /// names serve only its own fields, as a prefab's data refers only to itself.
        internal static GameObject BuildPrefab(string[] paths, Type[][] types)
        {
            List<GameObject> scene = new List<GameObject>(s_Wired);
            s_Wired.Clear();
            try { return BuildObjects(paths, types); }
            finally { s_Wired.Clear(); s_Wired.AddRange(scene); }
        }

        /// "field=value,...": each value goes to every component of the object with that serialized field
        /// ("a.b" a field of the [Serializable] class in field a, "a.2.b" of its item 2, "a.Count" the length of
        /// its list or array), before the scene wakes.
        internal static void SetValues(GameObject go, string values)
        {
            foreach (string pair in values.Split(','))
            {
                int eq = pair.IndexOf('=');
                string[] names = pair.Substring(0, eq).Trim().Split('.');
                bool set = false;
                foreach (Component c in go.m_Components)
                    set |= SetValue(c, names, 0, pair.Substring(eq + 1).Trim());
                if (!set) Debug.LogError("Scene value " + pair + ": no component of " + go.name + " holds it");
            }
        }

        static bool SetValue(object target, string[] names, int i, string word)
        {
            FieldInfo f = Array.Find(SerializedFields(target.GetType()), x => x.Name == names[i]);
            if (f == null) return false;
            object inner = f.GetValue(target);
            // "a.Count=N": the scene's list or array in field a holds N items (the blank ones, as many as there are).
            if (i + 2 == names.Length && names[i + 1] == "Count" && inner is System.Collections.IList list)
            {
                Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                Array resized = Array.CreateInstance(et, int.Parse(word));
                for (int n = 0; n < resized.Length; n++)
                    resized.SetValue(n < list.Count ? list[n] : et == typeof(string) ? "" : et.IsValueType || IsSerializableClass(et) ? Activator.CreateInstance(et, true) : null, n);
                if (f.FieldType.IsArray) f.SetValue(target, resized);
                else { list.Clear(); foreach (object o in resized) list.Add(o); }
                return true;
            }
            if (i + 1 < names.Length && int.TryParse(names[i + 1], out int k) && inner is System.Collections.IList items)
            {
                Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                if (i + 2 == names.Length) { items[k] = ParseValue(word, et); return true; }
                return SetValue(items[k], names, i + 2, word);
            }
            if (i + 1 < names.Length) return inner != null && SetValue(inner, names, i + 1, word);
            f.SetValue(target, ParseValue(word, f.FieldType));
            return true;
        }

        static object ParseValue(string word, Type type)
        {
            if (type == typeof(string)) return word;
            // "null": a field of an object that the scene left empty.
            if (word == "null" && typeof(Object).IsAssignableFrom(type)) return null;
            if (type.IsEnum) return Enum.Parse(type, word);
            if (TryConvert(word, type, out object value)) return value;
            throw new FormatException("Scene value " + word + " is no " + type.Name);
        }

        internal static bool HasScene(string name) => name != null && s_Scenes.ContainsKey(name);

        internal static int SceneIndex(string name) => s_SceneOrder.IndexOf(name);

        internal static AsyncOperation LoadLevel(string name, bool additive, bool async)
        {
            AsyncOperation op = async ? new AsyncOperation() : null;
            if (!HasScene(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                if (op != null) op.m_IsDone = true;
                return op;
            }
            if (s_InFrame || async || s_Loading) s_PendingLoads.Add(new PendingLoad { name = name, additive = additive, op = op });
            else DoLoad(name, additive);
            return op;
        }

        static bool s_Loading;

        static void DoLoad(string name, bool additive)
        {
            bool outer = !s_Loading;
            s_Loading = true;
            try
            {
                // What Destroy marked goes before the level loads, as the engine destroys at the end of the frame.
                ProcessDestroys();
                Build(name, additive);
            }
            finally
            {
                if (outer) s_Loading = false;
            }
        }

        static void Build(string name, bool additive)
        {
            if (!additive)
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in SceneObjects())
                    if (go.m_Transform.m_Parent == null && !go.m_DontDestroyOnLoad) roots.Add(go);
                foreach (GameObject go in roots) DestroyNow(go);
                s_LoadedLevelName = name;
                s_LoadedLevel = SceneIndex(name);
                s_LevelLoadTime = s_Time;
            }
            try
            {
                s_Scenes[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!additive) SendToAll("OnLevelWasLoaded", s_LoadedLevel, true);
        }

        /// Calls a method by name on every active MonoBehaviour that has one (OnLevelWasLoaded, OnApplicationQuit).
        static void SendToAll(string method, object value, bool hasValue)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_GameObject.m_Live && Methods(mb.GetType(), method).Length > 0)
                    TryCallByName(mb, method, value, hasValue, out _);
        }

        internal static bool s_QuitPending;

        internal static void Quit()
        {
            if (s_InFrame) s_QuitPending = true;
            else SendToAll("OnApplicationQuit", null, false);
        }

        static void ProcessLoads()
        {
            for (int pass = 0; pass < 16 && s_PendingLoads.Count > 0; pass++)
            {
                PendingLoad[] loads = s_PendingLoads.ToArray();
                s_PendingLoads.Clear();
                foreach (PendingLoad l in loads)
                {
                    DoLoad(l.name, l.additive);
                    if (l.op != null) l.op.m_IsDone = true;
                }
            }
        }

        // ================= the frame =================

        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        static double s_NextFrameAt;

        internal static void Step()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineHost.Step called from inside a frame.");
            // The player has quit: no further frame runs.
            if (EngineHost.QuitRequested) return;
            s_MainThreadId = Environment.CurrentManagedThreadId;
            if (EngineHost.RealTime)
            {
                double now = s_Clock.Elapsed.TotalSeconds;
                if (s_NextFrameAt > now) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(s_NextFrameAt - now));
                s_NextFrameAt = Math.Max(s_NextFrameAt, now) + EngineHost.FrameStep;
            }
            s_InFrame = true;
            try
            {
                s_FrameCount++;
                s_DeltaTime = EngineHost.FrameStep * s_TimeScale;
                s_Time += s_DeltaTime;
                s_RealTime += EngineHost.FrameStep;
                Input.BeginFrame();

                MonoBehaviour[] all = s_Behaviours.ToArray();
                foreach (MonoBehaviour mb in all)
                    if (!mb.m_Destroyed && mb.m_OnEnabled && !mb.m_Started)
                    {
                        mb.m_Started = true;
                        CallHook(mb, "Start");
                    }
                // Every due fixed step runs with no cap, so a large FrameStep or timeScale gives
                // many FixedUpdate calls in one frame; Unity limits this catch-up by
                // Time.maximumDeltaTime.
                while (s_FixedTime + Time.fixedDeltaTime <= s_Time && Time.fixedDeltaTime > 0f)
                {
                    s_FixedTime += Time.fixedDeltaTime;
                    foreach (MonoBehaviour mb in all)
                        if (!mb.m_Destroyed && mb.m_OnEnabled && mb.m_Started) CallHook(mb, "FixedUpdate");
                }
                foreach (MonoBehaviour mb in all)
                    if (!mb.m_Destroyed && mb.m_OnEnabled && mb.m_Started) CallHook(mb, "Update");
                RunInvokes();
                RunCoroutines(false);
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.m_OnEnabled && mb.m_Started) CallHook(mb, "LateUpdate");
                RunCoroutines(true);
                ProcessDestroys();
                ProcessLoads();
                if (s_QuitPending)
                {
                    s_QuitPending = false;
                    SendToAll("OnApplicationQuit", null, false);
                }
                Compact();
            }
            finally
            {
                Input.EndFrame();
                s_InFrame = false;
            }
        }

        static void Compact()
        {
            s_Coroutines.RemoveAll(c => c.m_Done || c.m_Owner.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            if (s_Scene.RemoveAll(g => g.m_Destroyed) > 0)
                s_Registered.RemoveWhere(g => g.m_Destroyed);
        }

        internal static void Reset()
        {
            foreach (GameObject go in new List<GameObject>(SceneObjects()))
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            foreach (GameObject go in s_Scene) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            s_Scene.Clear();
            s_Registered.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DelayedDestroy.Clear();
            s_DestroyQueue.Clear();
            s_PendingLoads.Clear();
            s_Scenes.Clear();
            s_Wired.Clear();
            s_SceneOrder.Clear();
            s_FrameCount = 0;
            s_Time = s_RealTime = s_LevelLoadTime = s_FixedTime = 0;
            s_QuitPending = false;
            s_DeltaTime = 0f;
            s_TimeScale = 1f;
            s_LoadedLevelName = "";
            s_LoadedLevel = -1;
            s_InFrame = false;
            s_Loading = false;
            s_NextFrameAt = 0;
            s_MainThreadId = 0;
        }
    }
}
