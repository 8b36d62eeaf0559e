/*
 * Main menu state that asks the SceneLoader for the main menu scene on start and again on each
 * unfreeze, so coming back to this state loads the menu scene again.
 */
using Racer.Settings;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using UnityEngine;

namespace States {
    public class MainMenuState : BaseUIState<MainMenuStateConnector> {
        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
            LoadMainMenuScene();
        }
        private static void LoadMainMenuScene() {
            var loader = Manager.Get<SceneLoader>();
            loader.LoadScene(SceneLoader.SceneId.MainMenu);
        }

        public override void UnfreezeState(){
            Debug.Log("Unfreeze called in MainMenuState");
            // The base unfreeze runs before the scene load.
            base.UnfreezeState();
            LoadMainMenuScene();
        }
    }
    public class MainMenuStateConnector : UIConnector {
        void Awake() {

        }
    }
}
