/*
 * Switches which control overlay is shown: the button HUD or the tilt HUD, with the other one
 * turned off. It hides both when the gameplay options are opened.
 */
namespace Code.Racer.UI
{
    using Common.Managers;
    using States;
    using UnityEngine;
    using Settings = global::Racer.Settings;

    public class HudController : MonoBehaviour
    {
        public GameObject buttonsHud;
        public GameObject tiltHud;

        public void DisplaySelectedControlsLayout(Settings.ControlsType controls)
        {
            // Any other ControlsType value leaves both HUDs unchanged.
            switch (controls)
            {
                case Settings.ControlsType.Buttons:
                    this.UseButtonControls();
                    break;
                case Settings.ControlsType.Tilt:
                    this.UseTiltControls();
                    break;
            }
        }

        public void UseButtonControls()
        {
            this.tiltHud.SetActive(false);
            this.buttonsHud.SetActive(true);
        }

        public void UseTiltControls()
        {
            this.buttonsHud.SetActive(false);
            this.tiltHud.SetActive(true);
        }

        public void HideHud()
        {
            this.buttonsHud.SetActive(false);
            this.tiltHud.SetActive(false);
        }

        public void OnOptionsClicked()
        {
            // Both overlays are hidden before options are pushed; showing one again needs
            // DisplaySelectedControlsLayout or one of the Use methods.
            this.HideHud();
            var state = Manager.Get<StateMachineManager>();
            state.PushState<States.GameplayOptionsState>(null);
        }
    }
}
