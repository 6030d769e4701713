// Stand-in of the Unity engine's GameObject: components, active state, names and paths, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Live;          // awake/enabled callbacks have been delivered for the current active state
        internal bool m_Hold;          // being built (scene load, Instantiate): no callbacks until released
        internal bool m_IsAsset;       // prefab asset, kept out of the scene
        internal bool m_Blank;         // made by the stand-in in place of scene/prefab data
        internal int m_BlankDepth;
        internal bool m_Rows;          // scene table: finding a child it lacks finds none (its children come from code)
        internal Type[] m_BlankChain = Type.EmptyTypes;
        internal string[] m_WiredAs;   // scene table: the serialized fields (by name) of the scene that hold this object
        string m_Tag = "Untagged";

        /// <summary>
        /// Any int is kept as the layer in this stub, unlike Unity, which logs an error for a layer
        /// outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as the tag here, and null becomes "Untagged"; Unity throws for a tag
        /// that is not defined in its tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            m_Transform = new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!asset) Engine.Register(this);
            m_Live = Engine.IsLive(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_Transform;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        public bool active
        {
            get => activeInHierarchy;
            set => SetActive(value);
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Engine.Refresh(this);
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (Transform t in m_Transform.m_Children.ToArray()) t.gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        /// <summary>
        /// This only compares strings, so a tag that is not defined gives false without any
        /// message, unlike Unity, which logs an error for it.
        /// </summary>
        public bool CompareTag(string tag) => m_Tag == tag;

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType, true);

        public Component AddComponent(string className)
        {
            Type t = Engine.FindComponentType(className);
            if (t == null)
            {
                Debug.LogError("AddComponent asking for \"" + className + "\" which is not a Unity engine type.");
                return null;
            }
            return AddComponent(t);
        }

        public T GetComponent<T>() => (T)(object)Engine.GetComponent(this, typeof(T), true);
        public Component GetComponent(Type type) => Engine.GetComponent(this, type, true);
        public Component GetComponent(string type) => Engine.GetComponentByName(this, type);
        public T GetComponentInChildren<T>() => (T)(object)Engine.GetComponentInChildren(this, typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)Engine.GetComponentInChildren(this, typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => Engine.GetComponentInChildren(this, type, false);
        public T GetComponentInParent<T>() => (T)(object)Engine.GetComponentInParent(this, typeof(T));
        public Component GetComponentInParent(Type type) => Engine.GetComponentInParent(this, type);
        public T[] GetComponents<T>() => Engine.Cast<T>(Engine.GetComponents(this, typeof(T)));
        public Component[] GetComponents(Type type) => Engine.GetComponents(this, type).ToArray();
        public T[] GetComponentsInChildren<T>() => Engine.Cast<T>(Engine.GetComponentsInChildren(this, typeof(T), false));
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Engine.Cast<T>(Engine.GetComponentsInChildren(this, typeof(T), includeInactive));
        public Component[] GetComponentsInChildren(Type type) => Engine.GetComponentsInChildren(this, type, false).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => Engine.GetComponentsInChildren(this, type, includeInactive).ToArray();
        public T[] GetComponentsInParent<T>() => Engine.Cast<T>(Engine.GetComponentsInParent(this, typeof(T)));

        // ---- messages ----
        public void SendMessage(string methodName) => Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => Engine.SendMessage(this, methodName, null, false, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => Engine.SendMessage(this, methodName, value, true, options);
        public void BroadcastMessage(string methodName) => Engine.BroadcastMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => Engine.BroadcastMessage(this, methodName, parameter, true, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.BroadcastMessage(this, methodName, null, false, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => Engine.BroadcastMessage(this, methodName, parameter, true, options);
        public void SendMessageUpwards(string methodName) => Engine.SendMessageUpwards(this, methodName, null, false, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => Engine.SendMessageUpwards(this, methodName, value, true, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => Engine.SendMessageUpwards(this, methodName, null, false, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => Engine.SendMessageUpwards(this, methodName, value, true, options);

        // ---- shortcuts of Unity 4 ----
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();

        // ---- lookup ----
        public static GameObject Find(string name) => Engine.FindGameObject(name);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws; here only
        /// the first active scene object with that tag is returned.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
    }
}
