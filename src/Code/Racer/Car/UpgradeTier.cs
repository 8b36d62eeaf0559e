namespace Code.Racer.Car
{
    /// <summary>
    /// The next tier a part can be upgraded to. Its value is also the number of tiers already bought,
    /// and only Tier1 to Tier3 have a cost; a part at Maxed can go no further.
    /// </summary>
    public enum UpgradeTier
    {
        Tier1,
        Tier2,
        Tier3,
        Maxed
    }
}
