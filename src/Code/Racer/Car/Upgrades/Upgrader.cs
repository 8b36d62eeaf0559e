using UnityEngine;

namespace Code.Racer.Car.Upgrades
{
    /// <summary>
    /// Gives a car in a race the effect of its upgrades: each tier bought raises the part's value by a
    /// tenth of the base value.
    /// </summary>
    public static class Upgrader
    {
        private const float upgradeStep = 0.1f;

        public static void UpgradeCar(GameObject car, CarInfo carInfo)
        {
            var drivetrain = car.GetComponent<IRDSDrivetrain>();
            var wheel = car.GetComponent<IRDSWheel>();
            drivetrain.maxPower *= Multiplier(carInfo, Parts.Engine);
            drivetrain.maxSpeed *= Multiplier(carInfo, Parts.GearBox);
            wheel.grip *= Multiplier(carInfo, Parts.Wheels);
            wheel.suspensionStiffness *= Multiplier(carInfo, Parts.Suspension);
        }

        public static float Multiplier(CarInfo carInfo, Parts part)
        {
            return 1 + upgradeStep * (int)carInfo.partTiers[(int)part];
        }
    }
}
