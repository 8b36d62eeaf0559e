/*
 * Each test drives the game as a player would, with host commands that click, call, wait and show,
 * starting from a fresh save. It then checks both the printed screen, one "path: value" line per
 * element, and PlayerData read directly through Play.Data. Tests that call Play.Start again with
 * the same save reload that file, so their asserts prove what was persisted rather than what is
 * only in memory. The cars live in allCars in browsing order: index 0 Hatchback, 1 Coupe, 2
 * Roadster and so on up to 7 Hypercar.
 */
using System.Linq;
using Code.Racer.Car;
using Code.Racer.UI;
using States;
using UnityEngine;
using Xunit;

public class CarTests
{
    /// <summary>
    /// Reads the engine part's controller from the live UpgradeStateConnector on every access, so
    /// it only works while the upgrade screen is loaded. It is used to see which of that part's
    /// preview and confirm buttons are active.
    /// </summary>
    static UpgradeCotroller Engine => Object.FindObjectOfType<UpgradeStateConnector>().engineUpgrade;

    [Fact]
    public void CarSelectionWalksAllEightCarsAndAnUnownedOneShowsPriceStarsAndOverlay()
    {
        var host = Play.Start();
        host.CarSelection();
        // Select is lazy, so the eight OnNextCar calls run only when Assert.Equal enumerates
        // names. Split(": ")[1] keeps the value after the element path. Eight steps from
        // Hatchback, index 0, list every other car and wrap back to Hatchback, which is owned, so
        // no "Not owned" appears at the next line.
        var names = Enumerable.Range(0, 8).Select(_ => host.Do("call CarSelection.OnNextCar", "show")
            .Split('\n').Single(l => l.Contains("carNameText")).Split(": ")[1]);
        Assert.Equal(new[] { "Coupe", "Roadster", "Rally", "Muscle", "Tourer", "Prototype", "Hypercar", "Hatchback" }, names);
        Assert.DoesNotContain("Not owned", host.Show());
        var coupe = host.Do("call CarSelection.OnNextCar", "show");
        Assert.Contains("overlay/label: Not owned", coupe);
        Assert.Contains("buyCarButton/buyButtonText: 100", coupe);
        Assert.Contains("requiredStarsText: 0/3", coupe);
        // Two steps back from Coupe go through Hatchback and then wrap from index 0 to 7, the
        // Hypercar.
        var hypercar = host.Do("call CarSelection.OnPreviousCar", "call CarSelection.OnPreviousCar", "show");
        Assert.Contains("carNameText: Hypercar", hypercar);
        Assert.Contains("buyCarButton/buyButtonText: 4900", hypercar);
        Assert.Contains("requiredStarsText: 0/36", hypercar);
        // Only browsing happened, so the selected car is still index 0.
        Assert.Equal(0, Play.Data.playerInfo.selectedCar);
    }

    [Fact]
    public void RaceAndUpgradeButtonsOpenTheirScreensForTheSelectedCarAndBackShowsWhatChanged()
    {
        var host = Play.Start();
        Play.Data.playerInfo.allCars[2].owned = true;
        host.CarSelection();
        // Two steps from Hatchback reach the Roadster, which was made owned above.
        host.Do("call CarSelection.OnNextCar", "call CarSelection.OnNextCar", "click trackSelectionButton");
        var tracks = Assert.IsType<TrackSelectionState>(Play.State);
        Assert.Equal(CarModel.ModelId.Roadster, tracks.raceStateParams.selectedCar.model.id);
        // Coming back from track selection the view is on the Roadster again, so one step forward
        // shows the Rally.
        host.Do("call TrackChooser.OnBackToCarSelection", "call CarSelection.OnNextCar");
        Assert.Contains("carNameText: Rally", host.Show());
        host.Do("click upgradesButton");
        Assert.IsType<UpgradeState>(Play.State);
        Play.Data.playerInfo.cash = 500;
        host.Do("click engineUpgrade/previewButton", "click engineUpgrade/confirmButton");
        // The tier raised is the one in allCars[2], the Roadster, even though the Rally was on
        // view when the upgrades button was clicked.
        Assert.Equal(UpgradeTier.Tier2, Play.Data.playerInfo.allCars[2].partTiers[(int)Parts.Engine]);
        host.Do("click backButton");
        var screen = host.Show();
        Assert.StartsWith("CarSelectionState", screen);
        // 400 is 500 minus the 100 for the engine's first upgrade, the same cost the loop below
        // pays.
        Assert.Contains("cash/amount: 400", screen);
    }

    [Fact]
    public void BuyingACarWithTheStarsAndCashPaysForItOwnsSelectsAndSavesIt()
    {
        var save = Play.NewSave();
        var host = Play.Start(save);
        // Three stars on the first track meet the Coupe's 0/3 requirement, and 250 covers its
        // price of 100, leaving 150.
        Play.Data.tracks[0].starsGained = 3;
        Play.Data.playerInfo.cash = 250;
        host.CarSelection();
        var screen = host.Do("call CarSelection.OnNextCar", "click buyCarButton", "show");
        Assert.Contains("cash/amount: 150", screen);
        Assert.DoesNotContain("Not owned", screen);
        // Reloads the same save, so the cash, ownership and selection below must have been written
        // to the file.
        Play.Start(save);
        Assert.Equal(150, Play.Data.playerInfo.cash);
        Assert.True(Play.Data.playerInfo.allCars[1].owned);
        Assert.Equal(1, Play.Data.playerInfo.selectedCar);
    }

    [Fact]
    public void ACarIsNotSoldWithoutItsStarsNorWithTheStarsButTooLittleCash()
    {
        var host = Play.Start();
        var player = Play.Data.playerInfo;
        Play.Data.tracks[0].starsGained = 3;
        player.cash = 1000;
        host.CarSelection();
        // The Roadster stays unsold with 1000 cash because only the stars are lacking, so neither
        // cash nor ownership changes.
        var roadster = host.Do("call CarSelection.OnNextCar", "call CarSelection.OnNextCar", "click buyCarButton", "show");
        Assert.Contains("Not owned", roadster);
        Assert.False(player.allCars[2].owned);
        Assert.Equal(1000, player.cash);
        player.cash = 50;
        // One step back reaches the Coupe, whose stars are met, but 50 is below its price of 100.
        var coupe = host.Do("call CarSelection.OnPreviousCar", "click buyCarButton", "show");
        Assert.Contains("Not owned", coupe);
        Assert.False(player.allCars[1].owned);
        Assert.Equal(50, player.cash);
        Assert.Equal(0, player.selectedCar);
    }

    [Fact]
    public void PreviewShowsTheUpgradedBarsAndConfirmButtonAndResetsTheOtherParts()
    {
        var host = Play.Start();
        host.CarSelection();
        host.Do("click upgradesButton", "click engineUpgrade/previewButton");
        Assert.True(Engine.confirmButton.gameObject.activeSelf);
        Assert.False(Engine.previewButton.gameObject.activeSelf);
        // Previewing the gearbox raises only speed, 0.40 times 1.1 is 0.44. It also cancels the
        // engine preview, which is why the engine's buttons flip back below.
        var screen = host.Do("click gearBoxUpgrade/previewButton", "show");
        Assert.Contains("statsDisplay/speedBar: 0.40", screen);
        Assert.Contains("statsDisplay/upgradedSpeedBar: 0.44", screen);
        Assert.Contains("statsDisplay/upgradedAccelerationBar: 0.25", screen);
        Assert.False(Engine.confirmButton.gameObject.activeSelf);
        Assert.True(Engine.previewButton.gameObject.activeSelf);
        // A preview alone never changes the stored tier.
        Assert.Equal(UpgradeTier.Tier1, Play.Data.CurrentlySelectedCar.partTiers[(int)Parts.GearBox]);
    }

    [Fact]
    public void ConfirmPaysEachTierRaisesAndSavesItUntilTheMaxedPartShowsNoButton()
    {
        var save = Play.NewSave();
        var host = Play.Start(save);
        Play.Data.playerInfo.cash = 1500;
        host.CarSelection();
        host.Do("click upgradesButton");
        // Each step pays the next tier's price: 1500 - 100 = 1400, 1400 - 400 = 1000, 1000 - 900 =
        // 100. After Maxed, both of the engine's buttons are hidden.
        foreach (var (cash, tier) in new[] { (1400, "Tier2"), (1000, "Tier3"), (100, "Maxed") })
        {
            var screen = host.Do("click engineUpgrade/previewButton", "click engineUpgrade/confirmButton", "show");
            Assert.Contains("cash/amount: " + cash, screen);
            Assert.Contains("engineUpgrade/upgradeTier: " + tier, screen);
        }
        Assert.False(Engine.previewButton.gameObject.activeSelf);
        Assert.False(Engine.confirmButton.gameObject.activeSelf);
        Play.Start(save);
        Assert.Equal(100, Play.Data.playerInfo.cash);
        Assert.Equal(UpgradeTier.Maxed, Play.Data.CurrentlySelectedCar.partTiers[(int)Parts.Engine]);
    }

    [Fact]
    public void ConfirmWithTooLittleCashPaysAndRaisesNothing()
    {
        var host = Play.Start();
        Play.Data.playerInfo.cash = 99;
        host.CarSelection();
        // With 99 cash the confirm changes nothing: the cash stays 99 and the wheels stay at
        // Tier1.
        var screen = host.Do("click upgradesButton", "click wheelsUpgrade/previewButton", "click wheelsUpgrade/confirmButton", "show");
        Assert.Contains("cash/amount: 99", screen);
        Assert.Contains("wheelsUpgrade/upgradeTier: Tier1", screen);
        Assert.Equal(UpgradeTier.Tier1, Play.Data.CurrentlySelectedCar.partTiers[(int)Parts.Wheels]);
    }

    [Fact]
    public void StatBarsArePowerSpeedAndHandlingAndTheUpgradedBarsRaiseThemATenthPerTier()
    {
        var host = Play.Start();
        var hypercar = Play.Data.playerInfo.allCars[7];
        hypercar.owned = true;
        // Each tier above Tier1 adds a tenth: Tier2 gives 1.1, Tier3 1.2 and Maxed 1.3. The
        // asserts below show acceleration taking the Tier3 factor and speed taking Tier2, while
        // handling averages 0.78 times the Maxed factor with 0.71 times Tier2.
        hypercar.partTiers = new[] { UpgradeTier.Tier3, UpgradeTier.Tier2, UpgradeTier.Maxed, UpgradeTier.Tier2 };
        host.CarSelection();
        host.Do("call CarSelection.OnPreviousCar", "click upgradesButton");
        var bars = Object.FindObjectOfType<CarStatsDisplay>();
        // Power and speed are scaled by 600 and 400: 430/600 is about 0.7167 and 300/400 is 0.75.
        // Handling is the mean of two values, (0.78 + 0.71) / 2 = 0.745. The comparisons use four
        // decimal places.
        Assert.Equal(430f / 600, bars.accelerationBar.fillAmount, 4);
        Assert.Equal(300f / 400, bars.speedBar.fillAmount, 4);
        Assert.Equal((0.78f + 0.71f) / 2, bars.handlingBar.fillAmount, 4);
        // Worked example: 430 × 1.2 / 600 = 0.86, and 300 × 1.1 / 400 = 0.825.
        Assert.Equal(430 * 1.2f / 600, bars.upgradedAccelerationBar.fillAmount, 4);
        Assert.Equal(300 * 1.1f / 400, bars.upgradedSpeedBar.fillAmount, 4);
        Assert.Equal((0.78f * 1.3f + 0.71f * 1.1f) / 2, bars.upgradedHandlingBar.fillAmount, 4);
    }

    [Fact]
    public void ThePlayersRacingCarGetsItsUpgradesAndThePrefabKeepsItsValues()
    {
        var host = Play.Start();
        Play.Data.CurrentlySelectedCar.partTiers = new[] { UpgradeTier.Tier2, UpgradeTier.Tier3, UpgradeTier.Maxed, UpgradeTier.Tier1 };
        host.RaceOn("Docks");
        var drivetrain = IRDSStatistics.currentCar.GetComponent<IRDSDrivetrain>();
        var wheel = IRDSStatistics.currentCar.GetComponent<IRDSWheel>();
        // The Hatchback prefab has 150 power, and Tier2 on the first part gives 150 × 1.1 = 165 on
        // the racing car.
        Assert.Equal(165f, drivetrain.maxPower, 3);
        Assert.Equal(160f, drivetrain.maxSpeed, 3);
        Assert.Equal(0.65f, wheel.grip, 3);
        Assert.Equal(0.6f, wheel.suspensionStiffness, 3);
        // The prefab from carMap still has 150, so the upgrades went to the spawned car only.
        Assert.Equal(150f, Play.Data.carMap.GetModelById(CarModel.ModelId.Hatchback).GetComponent<IRDSDrivetrain>().maxPower);
    }
}
