/*
 * Extends the base model manager's module list with the upgrade, reward and requirement modules,
 * added after the base ones. Each new module is also kept in a public field so other code can
 * reach it directly.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Managers;
using Racer.Model;

public class RacerModelManager : Bought.ModelManager
{
	public UpgradesSettings upgradesSettings;
	public RewardsSettings rewardsSettings;
	public RequirementsSettings requirementsSettings;

	protected override List<ModelModule> ConstructModelModules()
	{
		var modules = base.ConstructModelModules();

		modules.Add(upgradesSettings = new UpgradesSettings());
		modules.Add(rewardsSettings = new RewardsSettings());
		modules.Add(requirementsSettings = new RequirementsSettings());

		return modules;
	}
}
