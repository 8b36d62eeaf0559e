/*
 * Loads Unity scenes by build index, either replacing the current scene or additively, through a
 * coroutine that polls the async load. SceneId values are used directly as build indices. Loading
 * the loading scene additively registers a sceneLoaded handler that unloads it once a scene with a
 * higher index has loaded. Loading car selection registers a one-shot handler that pops the
 * current state and sets CarSelectionState.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Common.Managers { 
    public class SceneLoader : Manager
    {
        public enum SceneId
        {
            InitialScene = 0,
            MainMenu = 1,
            CarSelectionScene = 2,
            LoadScene = 3,
            Race01Docks = 4,
            Race02Desert = 5,
            Race03MountainNight=6,
            Race04Summer4 = 7,
            Race05Summer5Night = 8,
            Race06Summer6 = 9,
            Race07Autumn4Reversed = 10,
            Race08Autumn5Reversed = 11,
            Race09Autumn6NightReversed = 12,
            Race10Winter4Night = 13,
            Race11Winter5NightReversed = 14,
            Race12Mountain=15,
            RaceScene = 16,
            Last = 17
        }


        public override void Init()
        {
        }

        public void LoadScene(SceneId scene)
        {
            Debug.Log(string.Format("Loading scene {0}", scene));

            // The enum value is passed as the build index.
            StartCoroutine(ActivateSceneWhenLoaded((int)scene));
        }

        public void LoadSceneAdditive(SceneId scene)
        {
            Debug.Log(string.Format("Loading scene {0} additively", scene));

            if (scene == SceneId.LoadScene)
            {
                // The handler is added before the load starts, so it also sees the loading scene's
                // own sceneLoaded event. It ignores that event through the index check.
                SceneManager.sceneLoaded += UnloadLoadingScene;
            }
            StartCoroutine(ActivateSceneWhenLoaded((int)scene, LoadSceneMode.Additive));
        }

        private void UnloadLoadingScene(Scene loadedScene, LoadSceneMode mode)
        {
            Debug.Log("Unloading load scene from scene: " + loadedScene.name + " index: " + loadedScene.buildIndex);
            // Scenes at or below the loading scene do not trigger the unload.
            int loadSceneIndex = (int)SceneId.LoadScene;
            if (loadedScene.buildIndex > loadSceneIndex)
            {
                SceneManager.sceneLoaded -= UnloadLoadingScene;
                // The loading scene is unloaded by its build index.
                SceneManager.UnloadSceneAsync(loadSceneIndex);
            }
        }

        public void UnloadCurrentRaceScene()
        {
            Debug.Log("Unloading current race scene");
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        }


        public void LoadSceneWithLoadingScreen(SceneId scene)
        {
            // Both loads start in Single mode one after the other, without waiting for the first
            // to finish.
            LoadScene(SceneId.LoadScene);
            LoadScene(scene);
        }

        public void LoadCarSelectionScene()
        {
            // The handler is subscribed before the load, and it removes itself on the first
            // sceneLoaded event it gets.
            SceneManager.sceneLoaded += SetCarSelectionState;
            LoadScene(SceneId.CarSelectionScene);
        }

        private void SetCarSelectionState(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= SetCarSelectionState;

            var sm=Manager.Get<StateMachineManager>();
            // The current state is popped before CarSelectionState is set.
            sm.PopState();
            sm.SetState<global::States.CarSelectionState>();
        }

        IEnumerator ActivateSceneWhenLoaded(int scene, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var sceneChange = SceneManager.LoadSceneAsync(scene, mode);
            // Checks whether the async load has finished every 0.1 seconds.
            while (!sceneChange.isDone)
            {
                yield return new WaitForSeconds(0.1f);
            }
            sceneChange.allowSceneActivation = true;
        }
    }
}
