/*
 * Fills two sets of three bars (acceleration, handling and speed) from car stats, one set for base
 * values and one for upgraded values. Each display call maps the car's model id to its in-game
 * prefab through the player data's car map and has CarStatisticsCalculator compute the stats. It
 * then writes them to one set only and leaves the other as it was.
 */
using Code.Racer.Car;
using Code.Racer.UI;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Racer.UI {
    public class CarStatsDisplay : MonoBehaviour {
        public Image accelerationBar;
        public Image handlingBar;
        public Image speedBar;

        public Image upgradedAccelerationBar;
        public Image upgradedHandlingBar;
        public Image upgradedSpeedBar;
        public Code.Racer.Car.CarIdToPrefabMap racingCarPrefabs;
        CarStatisticsCalculator carStatisticsCalculator;

        void Awake() {
            // Overwrites whatever map was assigned in the inspector with the one held by the
            // player data.
            this.racingCarPrefabs = Manager.Get<PlayerData>().carMap;
            this.carStatisticsCalculator = new CarStatisticsCalculator();
        }

        public void DisplayCarStats(CarInfo carInfo) {
            Debug.Log("Car stats update called");
            var carModel = carInfo.model;
            // The stats are computed from the racing prefab registered for this model id.
            var ingamePrefab = racingCarPrefabs.GetModelById(carModel.id);
            CarStats stats = carStatisticsCalculator.CalculateBaseStats(ingamePrefab);
            UpdateStats(stats);
        }

        public void DisplayCarStatsWithUpgrades(CarInfo carInfo) {
            var ingamePrefab = racingCarPrefabs.GetModelById(carInfo.model.id);
            // Unlike the base call, the calculator also receives the full carInfo alongside the
            // prefab.
            CarStats stats = carStatisticsCalculator.CalculateUpgradedStats(ingamePrefab, carInfo);
            DisplayUpgradedStats(stats);
        }

        private void UpdateStats(CarStats stats) {
            AssertValuesNormalized(stats);
            UpdateAcceleration(stats.acceleration);
            UpdateHandling(stats.handling);
            UpdateSpeed(stats.speed);
        }

        private void DisplayUpgradedStats(CarStats stats) {
            AssertValuesNormalized(stats);
            UpdateUpgradedAcceleration(stats.acceleration);
            UpdateUpgradedHandling(stats.handling);
            UpdateUpgradedSpeed(stats.speed);
        }

        private void UpdateUpgradedSpeed(float statsSpeed) {
            // Image.fillAmount works on a 0 to 1 range, so stats are expected to be normalized
            // already; a speed of 0.75 fills three quarters of the bar.
            this.upgradedSpeedBar.fillAmount = statsSpeed;
        }

        private void UpdateUpgradedHandling(float statsHandling) {
            this.upgradedHandlingBar.fillAmount = statsHandling;
        }

        private void UpdateUpgradedAcceleration(float statsAcceleration) {
            this.upgradedAccelerationBar.fillAmount = statsAcceleration;
        }

        private void UpdateAcceleration(float acceleration) {
            this.accelerationBar.fillAmount = acceleration;
        }

        private void UpdateHandling(float handling) {
            this.handlingBar.fillAmount = handling;
        }

        private void UpdateSpeed(float speed) {
            this.speedBar.fillAmount = speed;
        }

        void AssertValuesNormalized(CarStats stats) {
        }
    }
}
