/*
 * UI state for the controls screen: starting it runs the base UI start and then
 * DisplayControlScreen; its connector has no fields and an empty Awake.
 */
using Common.Managers.States;
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States {
    public class ControlsScreenState : BaseUIState<ControlsScreenStateConnector> {
        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
            DisplayControlScreen();
        }

        private void DisplayControlScreen() {
            Debug.Log("Control screen should be displayed now!, implement me!");
        }
    }

    public class ControlsScreenStateConnector : UIConnector {
        void Awake() { }
    }
}
