/*
 * Registers a default upgrade cost for every Parts value at each tier below UpgradeTier.Maxed.
 * Keys are built from the lowercased part name and the tier number. GetUpgradeCost reads a cost
 * back by the same key.
 */
using UnityEngine;
using Common.Managers;
using Common.Model;
using Code.Racer.Car;

public class UpgradesSettings : ModelModule
{
	const string upgradesPartTier = "upgrades.{0}.tier{1}";

	public override void FillModelDescription(ModelDescription descriptions)
	{
		foreach(Parts part in System.Enum.GetValues(typeof(Parts)))
			FillPartDescriptions(descriptions, part);
	}

	private static void FillPartDescriptions(ModelDescription descriptions, Parts part)
	{
		for(int i = 0; i < (int)UpgradeTier.Maxed; i++)
		{
			// Cost is (tier + 1) squared times 100: 100, 400, 900 and so on.
			int cost = (int)(Mathf.Pow(i + 1, 2) * 100);
			string key = PartKey(part, i);
			descriptions.AddDescription(key, cost);
		}
	}

	/// <summary>
	/// The enum and int overloads build the same key, so a lookup by UpgradeTier matches the keys
	/// filled by integer.
	/// </summary>
	private static string PartKey(Parts part, UpgradeTier tier)
	{
		return string.Format(upgradesPartTier, part.ToString().ToLower(), (int)tier);
	}

	private static string PartKey(Parts part, int tier)
	{
		return string.Format(upgradesPartTier, part.ToString().ToLower(), tier);
	}

	public int GetUpgradeCost(Parts part, UpgradeTier tier)
	{
		string key = PartKey(part, tier);
		return settings.GetInt(key);
	}

	public override void OnModelDownloaded()
	{}
}
