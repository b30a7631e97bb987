// Stand-in for the Unity engine: scenes (build settings made in code by the host), Resources, UnityAction, UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Its listeners are what the inspector wires to a UI event.</summary>
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        /// <summary>
        /// Invoke is internal in this stub, so only engine code can raise the event; Unity's
        /// UnityEvent has a public Invoke.
        /// </summary>
        internal void Invoke(T0 arg0) { foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> buildSettings = new List<(string, Action)>();
        private static Scene active = new Scene { name = "", buildIndex = -1 };
        private static int pendingIndex = -1;
        private static AsyncOperation pendingOperation;

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host only: adds a scene to the build settings; its build index is the order of adding.</summary>
        public static void AddScene(string name, Action build) { buildSettings.Add((name, build)); }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(int sceneBuildIndex) { pendingIndex = sceneBuildIndex; }

        /// <summary>
        /// This stub matches scene names only, while Unity's LoadScene also accepts a scene path.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            int index = buildSettings.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else pendingIndex = index;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            // The operation only reports isDone, which is set when LoadPending runs at the end of
            // the frame; unlike Unity's, it has no progress or allowSceneActivation.
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>Runs at the end of the frame: replaces the scene with the pending one.</summary>
        internal static void LoadPending()
        {
            if (pendingIndex < 0) return;
            int index = pendingIndex;
            pendingIndex = -1;
            if (index >= buildSettings.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in GameObject.all.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad) EngineLoop.DestroyNow(go);
            active = new Scene { name = buildSettings[index].name, buildIndex = index };
            int first = GameObject.all.Count;
            EngineLoop.holdAwake++;
            try { buildSettings[index].build?.Invoke(); }
            finally { EngineLoop.holdAwake--; }
            foreach (GameObject go in GameObject.all.GetRange(first, GameObject.all.Count - first)) go.Refresh(false);
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void ResetState()
        {
            buildSettings.Clear();
            active = new Scene { name = "", buildIndex = -1 };
            pendingIndex = -1;
            pendingOperation = null;
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host only: what the project's Resources folders hold.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path) { return assets.TryGetValue(path, out Object a) ? a : null; }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        internal static void ResetState() { assets.Clear(); }
    }
}
