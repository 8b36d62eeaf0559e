// Stand-in for the Unity engine (UnityEngine.SceneManagement): Scene, LoadSceneMode, AsyncOperation and SceneManager.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        // 0: no scene, 1: the DontDestroyOnLoad scene, 2: the untitled scene before any load,
        // 3 and up: build index + 3.
        internal readonly int handle;

        internal Scene(int handle)
        {
            this.handle = handle;
        }

        public string name
        {
            get
            {
                if (handle == Engine.DontDestroyOnLoadScene)
                {
                    return "DontDestroyOnLoad";
                }
                int index = buildIndex;
                if (index < 0)
                {
                    return "";
                }
                return index < Engine.sceneNames.Count && Engine.sceneNames[index] != null
                    ? Engine.sceneNames[index]
                    : "Scene" + index;
            }
        }

        public int buildIndex
        {
            get { return handle >= Engine.FirstBuildScene ? handle - Engine.FirstBuildScene : -1; }
        }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public class AsyncOperation
    {
        internal int sceneBuildIndex;
        internal LoadSceneMode mode;
        internal bool unload;

        internal AsyncOperation()
        {
        }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Done at the start of the next frame.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var operation = new AsyncOperation { sceneBuildIndex = sceneBuildIndex, mode = mode };
            Engine.Queue(operation);
            return operation;
        }

        // Done at the start of the next frame.
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation { sceneBuildIndex = sceneBuildIndex, unload = true };
            Engine.Queue(operation);
            return operation;
        }

        public static Scene GetActiveScene()
        {
            return new Scene(Engine.activeScene);
        }

        internal static void RaiseSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (sceneLoaded == null)
            {
                return;
            }
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ClearHandlers()
        {
            sceneLoaded = null;
        }
    }
}
