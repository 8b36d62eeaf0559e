/*
 * Options screen state: StartState records the connector's GameObject, and FinishState destroys it
 * before the base finish runs. The connector exposes the sound button, the control and camera
 * toggles with their groups, and a name input field.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States {
    public class OptionsState : BaseUIState<OptionsStateConnector> {
        GameObject ui;

        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
            DisplayOptionsMenu();
        }

        private void DisplayOptionsMenu(){
            ui = connector.gameObject;
        }

        public override void FinishState() {
            HideOptionsMenu();
            base.FinishState();
        }

        private void HideOptionsMenu() {
            // ui is only set by StartState, so finishing without starting destroys nothing.
            if(ui != null){
                GameObject.Destroy(ui);
            }
        }
    }

public class OptionsStateConnector : UIConnector {
    public Button switchSound;
    public Toggle tilt;
    public Toggle buttons;
    public Toggle behindFar;
    public Toggle behindNear;
    public Toggle front;
    public ToggleGroup controlsGroup;
    public ToggleGroup cameraGroup;
    public InputField enterNameDialog;
}
}
