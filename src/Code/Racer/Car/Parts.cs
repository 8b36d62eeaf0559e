/*
 * Names the four upgradeable parts; each value indexes CarInfo.partTiers.
 */
namespace Code.Racer.Car
{
    public enum Parts
    {
        Engine,
        Suspension,
        Wheels,
        GearBox
    }
}
