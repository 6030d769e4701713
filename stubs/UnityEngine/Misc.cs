// Stand-in of the Unity engine's Camera, Physics (no colliders are hit), LayerMask, GUI, Android interop (a device that does nothing
// but for the app activity's methods that plugin stand-ins carry) and exceptions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    public class MissingComponentException : Exception
    {
        public MissingComponentException(string message) : base(message) { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float aspect => pixelHeight > 0f ? pixelWidth / pixelHeight : 1f;
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float pixelWidth => rect.width * Screen.width;
        public float pixelHeight => rect.height * Screen.height;

        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Always null in this stub. In Unity it gives the camera that is rendering during render
        /// callbacks and is null otherwise.
        /// </summary>
        public static Camera current => null;

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in Engine.FindObjects(typeof(Camera)))
                    if (((Camera)o).enabled) list.Add((Camera)o);
                return list.ToArray();
            }
        }

        public static int allCamerasCount => allCameras.Length;

        // Screen (pixels, z = distance from the camera) to camera space.
        Vector3 ScreenToCamera(Vector3 p)
        {
            Rect pr = pixelRect;
            float nx = pr.width > 0f ? (p.x - pr.x) / pr.width * 2f - 1f : 0f;
            float ny = pr.height > 0f ? (p.y - pr.y) / pr.height * 2f - 1f : 0f;
            float halfH = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            return new Vector3(nx * halfH * aspect, ny * halfH, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.TransformPoint(Unscaled(ScreenToCamera(position)));

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : c.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            Rect pr = pixelRect;
            float nx = halfH != 0f ? c.x / (halfH * aspect) : 0f, ny = halfH != 0f ? c.y / halfH : 0f;
            return new Vector3(pr.x + (nx + 1f) * 0.5f * pr.width, pr.y + (ny + 1f) * 0.5f * pr.height, c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3((position.x - pr.x) / pr.width, (position.y - pr.y) / pr.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) => ScreenToWorldPoint(ViewportToScreenPoint(position));
        public Vector3 WorldToViewportPoint(Vector3 position) => ScreenToViewportPoint(WorldToScreenPoint(position));

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
                return new Ray(origin, transform.forward);
            }
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(transform.position, near - transform.position);
        }

        // The camera's own scale does not scale its view.
        Vector3 Unscaled(Vector3 local)
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(s.x != 0f ? local.x / s.x : local.x, s.y != 0f ? local.y / s.y : local.y, s.z != 0f ? local.z / s.z : local.z);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.GetComponent<Rigidbody>() : null;
    }

    /// No physics scene: rays hit nothing.
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
    }

    public struct LayerMask
    {
        /// <summary>
        /// Only the built-in layer names 0 to 5 are known here. Layers a project names in its
        /// settings give -1 from NameToLayer and an empty string from LayerToName, where Unity
        /// returns their numbers and names.
        /// </summary>
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName) => Array.IndexOf(s_Names, layerName) is int i && i >= 0 && layerName.Length > 0 ? i : -1;
        public static string LayerToName(int layer) => layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
    }

    /// No immediate-mode GUI is drawn: buttons are never pressed.
    public static class GUI
    {
        public static bool Button(Rect position, string text) => false;
        public static void Label(Rect position, string text) { }
    }

    public delegate void AndroidJavaRunnable();

    /// No Java VM: a device that does nothing, but for the app activity's methods (UnityPlayer.currentActivity) that
    /// plugin stand-ins carry. A runnable handed to the UI thread is run at once.
    public class AndroidJavaObject : IDisposable
    {
        /// The activity's methods that plugin stand-ins carry (the store's), by name.
        public static readonly Dictionary<string, Action<object[]>> ActivityMethods = new Dictionary<string, Action<object[]>>();

        readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread" && args != null)
                foreach (object a in args)
                    if (a is AndroidJavaRunnable r) r();
            if (m_ClassName == "currentActivity" && ActivityMethods.TryGetValue(methodName, out Action<object[]> method)) method(args);
        }

        public T Call<T>(string methodName, params object[] args) => Default<T>();
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) => Default<T>();
        public T Get<T>(string fieldName) => Default<T>();
        public void Set<T>(string fieldName, T val) { }
        /// <summary>
        /// Unity reads the Java static field. This stub instead returns a new object whose class
        /// name is the field name, so GetStatic&lt;AndroidJavaObject&gt;("currentActivity") gives
        /// the object whose Call dispatches to ActivityMethods. Any other type argument gets its
        /// default.
        /// </summary>
        public T GetStatic<T>(string fieldName) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        public void SetStatic<T>(string fieldName, T val) { }

        static T Default<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default;

        public void Dispose() { }

        public override string ToString() => m_ClassName;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
