/*
 * Upgrade screen state. On Awake, its connector hands the shared UpgradeCenter to four
 * UpgradeCotroller entries (engine, suspension, wheels and gearbox). Each entry manages a preview
 * button and a confirm button for one upgrade. Clicking preview tells the center which controller
 * was clicked and then swaps the preview button for the confirm button.
 */
using Code.Racer.UI;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.Settings;
using Racer.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States {
    public class UpgradeState : BaseUIState<UpgradeStateConnector> {
        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
        }
    }

    public class UpgradeStateConnector : UIConnector {
        public CarStatsDisplay statsDisplay;
        public UpgradeCenter upgradeCenter;
        public CashDisplay cash;

        public UpgradeCotroller engineUpgrade;
        public UpgradeCotroller suspensionUpgrade;
        public UpgradeCotroller wheelsUpgrade;
        public UpgradeCotroller gearBoxUpgrade;

        void Awake() {
            engineUpgrade.Init(upgradeCenter);
            suspensionUpgrade.Init(upgradeCenter);
            wheelsUpgrade.Init(upgradeCenter);
            gearBoxUpgrade.Init(upgradeCenter);
        }
    }

    /// <summary>
    /// Serializable, so each controller's buttons and texts are set inline in the inspector on the
    /// connector.
    /// </summary>
    [System.Serializable]
    public class UpgradeCotroller {
        public Button previewButton;
        public Button confirmButton;
        public Text costText;
        public Text upgradeTier;

        UpgradeCenter center;

        public void Init(UpgradeCenter upgradeCenter){
            center = upgradeCenter;
            // Only the preview button is wired here; the confirm button's click is left to other
            // code.
            this.previewButton.onClick.AddListener(this.ConfirmButtonVisible);
        }

        public void NoButtonVisible(){
            HidePreviewButton();
            HideConfirmButton();
        }

        public void ConfirmButtonVisible(){
            // The center is notified before the buttons change.
            center.OnPreviewClicked(this);
            HidePreviewButton();
            DisplayConfirmButton();
        }

        public void PreviewButtonVisible(){
            HideConfirmButton();
            DisplayPreviewButton();
        }

        public void DisplayPreviewButton(){
            this.previewButton.gameObject.SetActive(true);
        }

        public void HideConfirmButton(){
            this.confirmButton.gameObject.SetActive(false);
        }

        public void DisplayConfirmButton(){
            this.confirmButton.gameObject.SetActive(true);
        }

        public void HidePreviewButton(){
            this.previewButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns to preview-only when either button is showing; a controller with both buttons
        /// hidden stays hidden.
        /// </summary>
        public void Reset(){
            if(previewButton.gameObject.IsActive() || confirmButton.gameObject.IsActive()){
                this.PreviewButtonVisible();
            }
        }
    }
}
