using Code.Racer.Car.Upgrades;
using UnityEngine;

namespace Code.Racer.Car
{
    /// <summary>
    /// Turns the values that a car prefab carries, as they are or raised by the car's upgrades, into
    /// stats from 0 to 1.
    /// The limits are above what the best car reaches fully upgraded.
    /// </summary>
    public class CarStatisticsCalculator
    {
        private const float maxPower = 600f;
        private const float maxSpeed = 400f;
        private const float maxHandling = 2f;

        public CarStats CalculateBaseStats(GameObject prefab)
        {
            return CalculateUpgradedStats(prefab, new CarInfo());
        }

        public CarStats CalculateUpgradedStats(GameObject prefab, CarInfo carInfo)
        {
            var drivetrain = prefab.GetComponent<IRDSDrivetrain>();
            var wheel = prefab.GetComponent<IRDSWheel>();
            var stats = new CarStats();
            stats.acceleration = drivetrain.maxPower * Upgrader.Multiplier(carInfo, Parts.Engine) / maxPower;
            stats.speed = drivetrain.maxSpeed * Upgrader.Multiplier(carInfo, Parts.GearBox) / maxSpeed;
            // Handling comes from the wheels' grip and the suspension together.
            stats.handling = (wheel.grip * Upgrader.Multiplier(carInfo, Parts.Wheels)
                + wheel.suspensionStiffness * Upgrader.Multiplier(carInfo, Parts.Suspension)) / maxHandling;
            return stats;
        }
    }
}
