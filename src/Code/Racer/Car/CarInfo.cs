using System;

namespace Code.Racer.Car
{
    /// <summary>
    /// One of the player's cars: its model, whether the player owns it, and each part's tier, indexed
    /// by Parts.
    /// </summary>
    [Serializable]
    public class CarInfo
    {
        public CarModel model;
        public bool owned;
        public UpgradeTier[] partTiers = new UpgradeTier[4];

        public CarInfo()
        {
        }

        public CarInfo(CarInfo other)
        {
            model = other.model;
            owned = other.owned;
            partTiers = (UpgradeTier[])other.partTiers.Clone();
        }
    }
}
