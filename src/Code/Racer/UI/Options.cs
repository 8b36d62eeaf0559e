/*
 * Backs the options menu. On Start it reads the controls type, camera view and sound setting from
 * SettingsArchivist and mirrors them in the toggles and sound icon, reached through the
 * OptionsStateConnector fetched in Awake. Toggle and button handlers update the matching field and
 * save it at once; the sound switch also pauses or resumes the AudioListener. The menu can also
 * rename the player through a dialog and return to car selection.
 */
namespace Code.Racer.UI
{
    using System.Collections.Generic;
    using States;
    using UnityEngine;
    using UnityEngine.UI;
    using Settings = global::Racer.Settings;

    public class Options : MonoBehaviour
    {
        private OptionsStateConnector connector;
        public Settings.CameraView currentCameraMode;
        public Settings.ControlsType currentControlsType;
        public bool soundEnabled;

        public Sprite soundOnSprite;
        public Sprite soundOffSprite;

        private void Awake()
        {
            this.connector = this.GetComponent<OptionsStateConnector>();
        }

        private void Start()
        {
            // All three reads use the connector, so they depend on Awake having run first.
            this.ReadControlSettings();
            this.ReadCameraSettings();
            this.ReadSoundSettings();
        }

        private void ReadSoundSettings()
        {
            this.soundEnabled = Settings.SettingsArchivist.ReadSound();
            this.SetSoundSprite();
        }

        private void ReadCameraSettings()
        {
            this.currentCameraMode = Settings.SettingsArchivist.ReadCamera();
            this.SetCameraToggle();
        }

        private void ReadControlSettings()
        {
            this.currentControlsType = Settings.SettingsArchivist.ReadControls();
            this.SetControlsToggle();
        }

        private void SetCameraToggle()
        {
            // The group is cleared first so that only the stored mode's toggle ends up on.
            this.DeselectToggleGroup(this.connector.cameraGroup);
            var cameraToggleReference = new Dictionary<Settings.CameraView, Toggle>()
            {
                { Settings.CameraView.BehindFar, this.connector.behindFar },
                { Settings.CameraView.BehindNear, this.connector.behindNear },
                { Settings.CameraView.Front, this.connector.front },
            };
            // Only three views are mapped; a stored value without an entry makes the dictionary
            // lookup throw KeyNotFoundException.
            var toggleToEnable = cameraToggleReference[this.currentCameraMode];
            // Setting isOn raises the toggle's value-changed event, just as a click would.
            toggleToEnable.isOn = true;
        }

        private void SetControlsToggle()
        {
            this.DeselectToggleGroup(this.connector.controlsGroup);
            var controlsReference = new Dictionary<Settings.ControlsType, Toggle>()
            {
                { Settings.ControlsType.Tilt, this.connector.tilt },
                { Settings.ControlsType.Buttons, this.connector.buttons },
            };
            // Like the camera lookup, a stored controls type without an entry throws here.
            var toggleToEnable = controlsReference[this.currentControlsType];
            toggleToEnable.isOn = true;
        }

        private void DeselectToggleGroup(ToggleGroup group)
        {
            group.SetAllTogglesOff();
        }

        public void OnTiltSelected(bool selected)
        {
            // Toggles report being switched off as well as on; only the on event is acted on, so a
            // deselected toggle saves nothing.
            if (selected)
            {
                this.SetNewControls(Settings.ControlsType.Tilt);
            }
        }

        public void OnButtonsSelected(bool selected)
        {
            if (selected)
            {
                this.SetNewControls(Settings.ControlsType.Buttons);
            }
        }

        public void SetNewControls(Settings.ControlsType newControlType)
        {
            this.currentControlsType = newControlType;
            // The choice is saved at once, with no separate confirm step.
            Settings.SettingsArchivist.SaveControls(this.currentControlsType);
        }

        public void OnCameraViewFar(bool selected)
        {
            if (selected)
            {
                this.SetNewCamera(Settings.CameraView.BehindFar);
            }
        }

        public void OnCameraViewNear(bool selected)
        {
            if (selected)
            {
                this.SetNewCamera(Settings.CameraView.BehindNear);
            }
        }

        public void OnCameraViewFront(bool selected)
        {
            if (selected)
            {
                this.SetNewCamera(Settings.CameraView.Front);
            }
        }

        private void SetNewCamera(Settings.CameraView newCameraView)
        {
            this.currentCameraMode = newCameraView;
            Settings.SettingsArchivist.SaveCamera(this.currentCameraMode);
        }

        private void SetSoundSprite()
        {
            // The icon is the first Image found on switchSound or its children.
            var switchSound = this.connector.switchSound.GetComponentInChildren<Image>();
            switchSound.sprite = this.soundEnabled ? this.soundOnSprite : this.soundOffSprite;
        }

        public void OnSoundSwitch()
        {
            // Flip, save, then update the icon and the audio, so the field, the stored value and
            // the output agree.
            this.soundEnabled = !this.soundEnabled;
            Settings.SettingsArchivist.SaveSound(this.soundEnabled);
            this.SetSoundSprite();
            this.SetSoundLevel();
        }

        private void SetSoundLevel()
        {
            // Pausing the listener silences audio without changing any volume.
            AudioListener.pause = !this.soundEnabled;
        }

        public void OnChangeName()
        {
            this.DisplayEnterNameDialog();
        }

        private void DisplayEnterNameDialog()
        {
            this.connector.enterNameDialog.gameObject.SetActive(true);
        }

        public void OnNameEntered(string player)
        {
            var playerData = Common.Managers.Manager.Get<PlayerData>();
            // The new name is written to player data and saved at once, and then the dialog is
            // hidden.
            playerData.playerInfo.name = player;
            playerData.Save();
            this.connector.enterNameDialog.gameObject.SetActive(false);
        }

        public void OnMainMenuButton()
        {
            var state = Common.Managers.Manager.Get<Common.Managers.StateMachineManager>();
            // The options state is popped before the car selection scene is loaded.
            state.PopState();
            var sceneManager = Common.Managers.Manager.Get<Common.Managers.SceneLoader>();
            sceneManager.LoadCarSelectionScene();
        }
    }
}
