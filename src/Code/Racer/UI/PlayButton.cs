/*
 * Turns a button click into the move to car selection: it loads the car-selection scene, then
 * switches the state machine to the car-selection state.
 */
using Code.Racer.UI;
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using States;

namespace Code.Racer.UI
{
    public class PlayButton : MonoBehaviour
    {
        private void Awake()
        {
            var button = GetComponentInChildren<Button>();
            button.onClick.AddListener(LoadCarSelectionScene);
        }


        private void LoadCarSelectionScene()
        {
            var loader = Manager.Get<SceneLoader>();
            // Subscribed before the load starts so the handler is attached when sceneLoaded fires.
            SceneManager.sceneLoaded += PushCarSelectionState;
            loader.LoadScene(SceneLoader.SceneId.CarSelectionScene);
        }


        private void PushCarSelectionState(Scene scene, LoadSceneMode mode)
        {
            // Detaches itself first, so only the next scene load changes state rather than every
            // later one.
            SceneManager.sceneLoaded -= PushCarSelectionState;
            var stateMachine = Manager.Get<StateMachineManager>();
            stateMachine.SetState<CarSelectionState>();
        }
    }
}
