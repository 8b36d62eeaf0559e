// Stand-in for the Unity engine (UnityEngine): Engine, the stand-in's own driver that the host and tests use
// (frames, scenes, the object registry, lifecycle calls, coroutines and deferred destroys).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        // The host builds a scene's objects here; objects created with new GameObject during it belong to that scene.
        public static Action<Scene> sceneBuilder;
        public static List<string> sceneNames = new List<string>();
        public static float frameTime = 0.02f;   // unscaled seconds per frame

        // Scene handles (see Scene).
        internal const int DontDestroyOnLoadScene = 1;
        internal const int UntitledScene = 2;
        internal const int FirstBuildScene = 3;

        internal static int activeScene = UntitledScene;
        private static int s_BuildingScene;   // the scene whose builder is running, or 0
        private static readonly List<int> s_LoadedScenes = new List<int> { UntitledScene };

        // In creation order; prefab objects too.
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();

        private static readonly List<Object> s_PendingDestroys = new List<Object>();
        private static readonly List<AsyncOperation> s_SceneOperations = new List<AsyncOperation>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        // Deferred Awake lists, innermost last; a null entry means Awake is called at once.
        private static readonly List<List<MonoBehaviour>> s_AwakeScopes = new List<List<MonoBehaviour>>();
        private static int s_Frame;

        private const int AwakeMethod = 0;
        private const int StartMethod = 1;
        private const int FixedUpdateMethod = 2;
        private const int UpdateMethod = 3;
        private const int LateUpdateMethod = 4;
        private const int OnDestroyMethod = 5;
        private static readonly string[] s_MethodNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate", "OnDestroy" };
        private static readonly Dictionary<Type, MethodInfo[]> s_Methods = new Dictionary<Type, MethodInfo[]>();

        // Every live GameObject (not a prefab, not destroyed), in creation order, active or not.
        public static IEnumerable<GameObject> Objects
        {
            get { return s_Objects.Where(IsLive).ToArray(); }
        }

        public static void Reset()
        {
            while (s_Objects.Count > 0)
            {
                DestroyObject(s_Objects[0]);
            }
            s_Components.Clear();
            s_Behaviours.Clear();
            s_PendingDestroys.Clear();
            s_SceneOperations.Clear();
            s_Coroutines.Clear();
            s_AwakeScopes.Clear();
            SceneManager.ClearHandlers();
            Resources.Clear();
            Time.timeScale = 1f;
            Time.s_Time = 0;
            Time.deltaTime = 0f;
            AudioListener.pause = false;
            s_LoadedScenes.Clear();
            s_LoadedScenes.Add(UntitledScene);
            activeScene = UntitledScene;
            s_BuildingScene = 0;
            s_Frame = 0;
        }

        // Loads a scene synchronously, as Unity does at launch.
        public static void LoadFirstScene(int buildIndex)
        {
            LoadScene(buildIndex, LoadSceneMode.Single, null);
        }

        public static void Step()
        {
            s_Frame++;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.s_Time += Time.deltaTime;

            RunSceneOperations();
            RunStarts();
            if (Time.timeScale > 0f)
            {
                // FixedUpdate runs once per frame whenever time is not paused. Unity instead runs
                // it zero or more times per frame, to keep pace with Time.fixedDeltaTime against
                // scaled time.
                CallAll(FixedUpdateMethod);
            }
            CallAll(UpdateMethod);
            RunCoroutines();
            CallAll(LateUpdateMethod);
            RunDestroys();
        }

        // Steps until that much unscaled time has passed (at least one frame).
        public static void Run(float seconds)
        {
            double elapsed = 0;
            do
            {
                Step();
                elapsed += frameTime;
            }
            while (elapsed < seconds - 1e-6);
        }

        // A prefab root: in no scene, never found, never awakes, starts or updates.
        public static GameObject CreatePrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.prefabRoot = true;
            prefab.sceneHandle = 0;
            return prefab;
        }

        // ---- registry ----

        internal static void Register(GameObject gameObject)
        {
            gameObject.sceneHandle = s_BuildingScene != 0 ? s_BuildingScene : activeScene;
            s_Objects.Add(gameObject);
        }

        internal static void Attach(GameObject gameObject, Component component)
        {
            component.m_GameObject = gameObject;
            gameObject.components.Add(component);
            s_Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                s_Behaviours.Add(behaviour);
            }
        }

        internal static GameObject Root(GameObject gameObject)
        {
            Transform t = gameObject.transform;
            while (t.m_Parent != null)
            {
                t = t.m_Parent;
            }
            return t.gameObject;
        }

        internal static bool IsLive(GameObject gameObject)
        {
            return !gameObject.destroyed && !Root(gameObject).prefabRoot;
        }

        internal static T[] LiveComponents<T>() where T : Component
        {
            return s_Components.OfType<T>().Where(c => !c.destroyed && IsLive(c.gameObject)).ToArray();
        }

        internal static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in s_Components)
            {
                if (c is T found && !c.destroyed && IsLive(c.gameObject) && c.gameObject.activeInHierarchy
                    && (!(c is Behaviour behaviour) || behaviour.enabled))
                {
                    return found;
                }
            }
            return null;
        }

        internal static void SetParent(Transform child, Transform parent)
        {
            GameObject oldRoot = Root(child.gameObject);
            if (child.m_Parent != null)
            {
                child.m_Parent.children.Remove(child);
            }
            child.m_Parent = parent;
            if (parent != null)
            {
                parent.children.Add(child);
            }
            else if (oldRoot != child.gameObject)
            {
                // A new root stays in the scene (or prefab) it was in.
                child.gameObject.sceneHandle = oldRoot.sceneHandle;
                child.gameObject.prefabRoot = oldRoot.prefabRoot;
            }
            AwakeTree(child.gameObject);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
            if (gameObject is not null)
            {
                Root(gameObject).sceneHandle = DontDestroyOnLoadScene;
            }
        }

        // ---- lifecycle ----

        private static MethodInfo[] Methods(Type type)
        {
            if (!s_Methods.TryGetValue(type, out MethodInfo[] methods))
            {
                // The most derived declaration of each name wins, as in Unity.
                methods = new MethodInfo[s_MethodNames.Length];
                const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    for (int i = 0; i < methods.Length; i++)
                    {
                        methods[i] ??= t.GetMethod(s_MethodNames[i], flags, null, Type.EmptyTypes, null);
                    }
                }
                s_Methods[type] = methods;
            }
            return methods;
        }

        // Exceptions are logged and the caller goes on.
        private static void Invoke(MonoBehaviour behaviour, int which)
        {
            MethodInfo method = Methods(behaviour.GetType())[which];
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && IsLive(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy;
        }

        private static void CallAll(int which)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.started && IsRunning(behaviour))
                {
                    Invoke(behaviour, which);
                }
            }
        }

        // Repeated until none is left, so objects created during Start also start.
        private static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour[] pending = s_Behaviours.Where(b => !b.started && b.awoken && IsRunning(b)).ToArray();
                if (pending.Length == 0)
                {
                    return;
                }
                foreach (MonoBehaviour behaviour in pending)
                {
                    if (!behaviour.started && IsRunning(behaviour))
                    {
                        behaviour.started = true;
                        Invoke(behaviour, StartMethod);
                    }
                }
            }
        }

        internal static void AwakeIfReady(MonoBehaviour behaviour)
        {
            if (behaviour.awoken || behaviour.awakeQueued || !IsLive(behaviour.gameObject) || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            behaviour.awakeQueued = true;
            Schedule(new List<MonoBehaviour> { behaviour });
        }

        // After an object became active (or moved): awakes what is now ready in its tree.
        internal static void AwakeTree(GameObject gameObject)
        {
            var awakes = new List<MonoBehaviour>();
            CollectAwakes(gameObject, awakes);
            Schedule(awakes);
        }

        // Parents before children, component order per object.
        private static void CollectAwakes(GameObject gameObject, List<MonoBehaviour> awakes)
        {
            if (!IsLive(gameObject) || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in gameObject.components)
            {
                if (c is MonoBehaviour behaviour && !behaviour.awoken && !behaviour.awakeQueued)
                {
                    behaviour.awakeQueued = true;
                    awakes.Add(behaviour);
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                CollectAwakes(child.gameObject, awakes);
            }
        }

        // Into the innermost deferred list (scene build), or at once.
        private static void Schedule(List<MonoBehaviour> awakes)
        {
            List<MonoBehaviour> scope = s_AwakeScopes.Count > 0 ? s_AwakeScopes[s_AwakeScopes.Count - 1] : null;
            if (scope != null)
            {
                scope.AddRange(awakes);
            }
            else
            {
                RunAwakes(awakes);
            }
        }

        private static void RunAwakes(List<MonoBehaviour> awakes)
        {
            if (awakes.Count == 0)
            {
                return;
            }
            s_AwakeScopes.Add(null);   // what these Awakes add awakes at once
            try
            {
                foreach (MonoBehaviour behaviour in awakes)
                {
                    behaviour.awakeQueued = false;
                    if (!behaviour.awoken && !behaviour.destroyed && IsLive(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.awoken = true;
                        Invoke(behaviour, AwakeMethod);
                    }
                }
            }
            finally
            {
                s_AwakeScopes.RemoveAt(s_AwakeScopes.Count - 1);
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj is not null && !obj.destroyed && !s_PendingDestroys.Contains(obj))
            {
                s_PendingDestroys.Add(obj);
            }
        }

        private static void RunDestroys()
        {
            while (s_PendingDestroys.Count > 0)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                Transform parent = gameObject.transform.m_Parent;
                DestroyObject(gameObject);
                parent?.children.Remove(gameObject.transform);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Can't destroy a Transform; destroy its GameObject instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                {
                    Invoke(behaviour, OnDestroyMethod);
                }
                component.gameObject.components.Remove(component);
                Unregister(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // With its children; OnDestroy for the components that had awoken.
        private static void DestroyObject(GameObject gameObject)
        {
            if (!gameObject.destroyed)
            {
                foreach (Component c in gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour behaviour && behaviour.awoken && !behaviour.destroyed)
                    {
                        Invoke(behaviour, OnDestroyMethod);
                    }
                }
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    DestroyObject(child.gameObject);
                }
                foreach (Component c in gameObject.components)
                {
                    Unregister(c);
                }
                gameObject.destroyed = true;
            }
            s_Objects.Remove(gameObject);
        }

        private static void Unregister(Component component)
        {
            component.destroyed = true;
            s_Components.Remove(component);
            if (component is MonoBehaviour behaviour)
            {
                s_Behaviours.Remove(behaviour);
            }
        }

        // ---- scenes ----

        internal static void Queue(AsyncOperation operation)
        {
            s_SceneOperations.Add(operation);
        }

        // The operations asked before this frame, in order.
        private static void RunSceneOperations()
        {
            AsyncOperation[] operations = s_SceneOperations.ToArray();
            s_SceneOperations.Clear();
            foreach (AsyncOperation operation in operations)
            {
                if (operation.unload)
                {
                    UnloadScene(operation);
                }
                else
                {
                    LoadScene(operation.sceneBuildIndex, operation.mode, operation);
                }
            }
        }

        private static void LoadScene(int buildIndex, LoadSceneMode mode, AsyncOperation operation)
        {
            int handle = buildIndex + FirstBuildScene;
            if (mode == LoadSceneMode.Single)
            {
                DestroyRoots(go => go.sceneHandle != DontDestroyOnLoadScene);
                s_LoadedScenes.Clear();
                activeScene = handle;
            }
            if (!s_LoadedScenes.Contains(handle))
            {
                s_LoadedScenes.Add(handle);
            }
            var scene = new Scene(handle);
            int previous = s_BuildingScene;
            var awakes = new List<MonoBehaviour>();
            s_BuildingScene = handle;
            s_AwakeScopes.Add(awakes);
            try
            {
                sceneBuilder?.Invoke(scene);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_AwakeScopes.Remove(awakes);
                s_BuildingScene = previous;
            }
            RunAwakes(awakes);
            if (operation != null)
            {
                operation.isDone = true;
            }
            SceneManager.RaiseSceneLoaded(scene, mode);
        }

        private static void UnloadScene(AsyncOperation operation)
        {
            int handle = operation.sceneBuildIndex + FirstBuildScene;
            DestroyRoots(go => go.sceneHandle == handle);
            s_LoadedScenes.Remove(handle);
            if (activeScene == handle)
            {
                activeScene = s_LoadedScenes.Count > 0 ? s_LoadedScenes[0] : UntitledScene;
            }
            operation.isDone = true;
        }

        // Immediately, with OnDestroy: live root objects that match.
        private static void DestroyRoots(Func<GameObject, bool> match)
        {
            foreach (GameObject gameObject in s_Objects.ToArray())
            {
                if (!gameObject.destroyed && gameObject.transform.m_Parent == null && !gameObject.prefabRoot && match(gameObject))
                {
                    DestroyNow(gameObject);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            s_Coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.done = true;
            s_Coroutines.Remove(coroutine);
        }

        // Runs the routine up to its next yield.
        private static void Advance(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                Finish(coroutine);
                return;
            }
            coroutine.yieldFrame = s_Frame;
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Time.s_Time + wait.seconds : Time.s_Time;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.done)
                {
                    continue;
                }
                MonoBehaviour owner = coroutine.owner;
                if (owner.destroyed || !IsLive(owner.gameObject) || !owner.gameObject.activeInHierarchy)
                {
                    Finish(coroutine);
                }
                // A wait ends up to 1e-5 s early, for float rounding of the frame deltas; null waits one frame.
                else if (coroutine.yieldFrame < s_Frame && Time.s_Time >= coroutine.resumeTime - 1e-5)
                {
                    Advance(coroutine);
                }
            }
        }
    }
}
