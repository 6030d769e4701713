// Host API of the Unity engine stand-in: what the real engine's player would do (scene table, frame loop, input, settings).
using System;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// Folder that Resources.Load reads text assets from.
        public static string ResourcesRoot { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// Folder of the PlayerPrefs file and the device id (Application.persistentDataPath).
        public static string PersistentFolder { get; set; } = AppContext.BaseDirectory;

        /// Seconds of game time per frame.
        public static float FrameStep { get; set; } = 1f / 30f;

        /// When true, each frame lasts FrameStep seconds of wall-clock time too (Step waits out the rest), so that
        /// game-time timeouts keep pace with real network answers. When false, frames run back to back.
        public static bool RealTime { get; set; }

        /// Where Debug.Log* write.
        public static Action<string> Log { get; set; } = Console.WriteLine;

        /// Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        public static int ScreenWidth { get; set; } = 960;
        public static int ScreenHeight { get; set; } = 640;

        /// Input.mousePosition.
        public static Vector3 MousePosition { get; set; }

        /// Scene table: loading sceneName makes one root GameObject per type, named after the type, holding that component.
        public static void RegisterScene(string sceneName, params Type[] rootComponentTypes)
        {
            Type[] types = (Type[])(rootComponentTypes ?? Type.EmptyTypes).Clone();
            Engine.RegisterScene(sceneName, () => Engine.BuildRoots(types));
        }

        /// Scene table: loading sceneName runs build, which makes the scene's objects by code.
        public static void RegisterScene(string sceneName, Action build) => Engine.RegisterScene(sceneName, build);

        /// Scene table: loading sceneName makes a blank object at each path ("A/B/C", parents made on the way)
        /// holding the components of the same index. A name may carry "|field" parts ("A/Panel|manager"): the
        /// serialized fields of that name in the scene are wired to that object; "!Name" is inactive, "^Name" a
        /// prefab asset, "~Name" holds only the children the code adds. A path may end in "{field=value,...}":
        /// the serialized values of its components (see Engine.SetValues).
        public static void RegisterScene(string sceneName, string[] objectPaths, Type[][] components)
        {
            string[] paths = (string[])objectPaths.Clone();
            Type[][] types = (Type[][])components.Clone();
            Engine.RegisterScene(sceneName, () => Engine.BuildObjects(paths, types));
        }

        /// Prefab table: Resources.Load(path) gives a blank prefab whose root holds these components; "path/child/..."
        /// an object inside it, its parts and values written as the scene table's ("Name|field", "!Name", "{field=value}").
        public static void RegisterPrefab(string path, params Type[] components) => Resources.s_Prefabs[path] = (Type[])components.Clone();

        /// Same as Application.LoadLevel (at once between frames, after what Destroy marked; at the end of the frame inside one).
        public static void LoadScene(string name) => Application.LoadLevel(name);

        /// Runs one frame (none once Application.Quit was called).
        public static void Step() => Engine.Step();

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        /// Runs frames until cond() holds (checked before each frame); false if maxFrames ran out first.
        public static bool RunUntil(Func<bool> cond, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (cond()) return true;
                Step();
            }
            return cond();
        }

        /// Key held down for the next frame only (Input.GetKey/GetKeyDown).
        public static void PressKey(KeyCode key) => Input.Press(key);

        /// Mouse button pressed for the next frame only (Input.GetMouseButton/GetMouseButtonDown).
        public static void PressMouseButton(int button) => Input.PressButton(button);

        /// Destroys everything, clears the scene table, time and frame count go back to 0.
        public static void Reset()
        {
            Engine.Reset();
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Application.s_LogCallback = null;
            Application.s_LogCallbackThreaded = false;
            QuitRequested = false;
        }
    }
}
