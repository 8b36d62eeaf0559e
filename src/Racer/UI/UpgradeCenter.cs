/*
 * Awake pairs each of the four upgrade controllers with a part and wires each confirm button to
 * buy that part's next tier for the selected car. Refresh runs at Start and after every purchase,
 * redrawing cash, the car's stats and each controller's tier and next cost. A preview adds one
 * tier to the clicked part on the object from CarInfoCopy, shows those stats and resets the other
 * controllers. A purchase takes the cash, raises the tier and saves.
 */
namespace Racer.UI
{
    using System.Collections.Generic;
    using Code.Racer;
    using Code.Racer.Car;
    using Common.Managers;
    using global::States;
    using UnityEngine;

    /// <summary>
    /// The upgrade screen, beside UpgradeStateConnector. Each part's controller offers the part's next
    /// tier for the selected car: preview shows the stats with it, confirm buys it.
    /// </summary>
    public class UpgradeCenter : MonoBehaviour
    {
        private UpgradeStateConnector connector;
        private PlayerData data;
        /// <summary>
        /// Serves both ways: it finds the part of a clicked controller, and it is walked to visit
        /// every controller with its part.
        /// </summary>
        private Dictionary<UpgradeCotroller, Parts> controllers;

        private void Awake()
        {
            this.connector = this.GetComponent<UpgradeStateConnector>();
            this.data = Manager.Get<PlayerData>();
            this.controllers = new Dictionary<UpgradeCotroller, Parts>()
            {
                { this.connector.engineUpgrade, Parts.Engine },
                { this.connector.suspensionUpgrade, Parts.Suspension },
                { this.connector.wheelsUpgrade, Parts.Wheels },
                { this.connector.gearBoxUpgrade, Parts.GearBox },
            };
            foreach (var controller in this.controllers)
            {
                var part = controller.Value;
                // The lambda captures the per-iteration local part, so each confirm button buys
                // the part of its own controller.
                controller.Key.confirmButton.onClick.AddListener(() => this.OnConfirmClicked(part));
            }
        }

        private void Start()
        {
            this.Refresh();
        }

        public void OnPreviewClicked(UpgradeCotroller clicked)
        {
            var preview = this.data.CarInfoCopy();
            // A Parts value doubles as the index into partTiers, and ++ moves the UpgradeTier on
            // by one.
            preview.partTiers[(int)this.controllers[clicked]]++;
            this.connector.statsDisplay.DisplayCarStatsWithUpgrades(preview);
            foreach (var controller in this.controllers.Keys)
            {
                if (controller != clicked)
                {
                    controller.Reset();
                }
            }
        }

        /// <summary>
        /// With too little cash nothing is paid and the tier stays.
        /// </summary>
        private void OnConfirmClicked(Parts part)
        {
            var car = this.data.CurrentlySelectedCar;
            var tier = car.partTiers[(int)part];
            // The cost is keyed by the current tier, which is the same figure DisplayNextTier puts
            // on screen, so the player pays the price that was shown.
            var cost = Settings.SettingsArchivist.GetPartUpgradeCost(part, tier);
            if (this.data.playerInfo.cash < cost)
            {
                return;
            }
            this.data.playerInfo.cash -= cost;
            car.partTiers[(int)part] = tier + 1;
            // Cash and tier are saved together before the screen is redrawn from the new values.
            this.data.Save();
            this.Refresh();
        }

        private void Refresh()
        {
            var car = this.data.CurrentlySelectedCar;
            this.connector.cash.UpdateCash();
            this.connector.statsDisplay.DisplayCarStats(car);
            // Both displays get the unchanged car, so the upgraded-stats view matches the current
            // stats until a preview is clicked.
            this.connector.statsDisplay.DisplayCarStatsWithUpgrades(car);
            foreach (var controller in this.controllers)
            {
                this.DisplayNextTier(controller.Key, controller.Value, car.partTiers[(int)controller.Value]);
            }
        }

        /// <summary>
        /// A part at its last tier shows neither button.
        /// </summary>
        private void DisplayNextTier(UpgradeCotroller controller, Parts part, UpgradeTier tier)
        {
            controller.upgradeTier.text = tier.ToString();
            if (tier == UpgradeTier.Maxed)
            {
                controller.costText.text = "";
                controller.NoButtonVisible();
                return;
            }
            // For any tier below Maxed the controller shows the price of moving up from that tier.
            controller.costText.text = Settings.SettingsArchivist.GetPartUpgradeCost(part, tier).ToString();
            controller.PreviewButtonVisible();
        }
    }
}
