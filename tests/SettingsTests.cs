/*
 * Checks the reward, price and upgrade-cost tables read through SettingsArchivist and the
 * RacerModelManager settings. It then checks that race progress and options survive a restart.
 * Each test starts the game with Play.Start before reading any settings. The restart tests keep
 * the save from Play.NewSave and pass it to both starts, so the second run reads what the first
 * one stored. Tests drive the game with host commands such as "call", "click", "wait" and "show",
 * and assert on the text that "show" returns.
 */
using System.Linq;
using Code.Racer.Car;
using Common.Managers;
using Racer.Settings;
using States;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void ARaceRewardIsItsTiersRewardTimesThePlaceMultiplierAndAPlaceWithoutOneGivesNothing()
    {
        Play.Start();
        // Tiers 0 and 2 at 1st place both pay 200 and tier 3 pays 400, so the base reward steps up
        // between tiers 2 and 3.
        Assert.Equal(200, SettingsArchivist.GetRaceReward(0, 1));
        Assert.Equal(200, SettingsArchivist.GetRaceReward(2, 1));
        Assert.Equal(400, SettingsArchivist.GetRaceReward(3, 1));
        // Tier 11 at 4th place still pays 200, but 5th place pays 0.
        Assert.Equal(200, SettingsArchivist.GetRaceReward(11, 4));
        Assert.Equal(0, SettingsArchivist.GetRaceReward(0, 5));
        // Tournament rewards come from a separate lookup: tier 0 at 1st place pays 1500 and tier 1
        // at 2nd place pays 1875.
        Assert.Equal(1500, SettingsArchivist.GetTournamentReward(0, 1));
        Assert.Equal(1875, SettingsArchivist.GetTournamentReward(1, 2));
        Assert.Equal(1000, Manager.Get<RacerModelManager>().rewardsSettings.GetAdReward());
    }

    [Fact]
    public void CarsAndTournamentsCostWhatTheRequirementsDescribeAndTheFirstCarNeedsNoStars()
    {
        Play.Start();
        var requirements = Manager.Get<RacerModelManager>().requirementsSettings;
        // Car prices follow 100 × index², so car 3 costs 100 × 9 = 900. Star requirements have no
        // single formula: they rise by 3 up to car 2 and by 6 after that.
        Assert.Equal(new[] { 0, 100, 400, 900, 1600, 2500, 3600, 4900 }, Enumerable.Range(0, 8).Select(requirements.GetCarPrice));
        Assert.Equal(new[] { 0, 3, 6, 12, 18, 24, 30, 36 }, Enumerable.Range(0, 8).Select(requirements.GetCarRequirement));
        // Tournament star requirements are (index + 2)², so tournament 0 needs 4 stars and
        // tournament 3 needs 25.
        Assert.Equal(new[] { 4, 9, 16, 25 }, Enumerable.Range(0, 4).Select(requirements.GetTournamentRequirement));
    }

    [Fact]
    public void EveryPartsUpgradesCostAHundredTimesTheTierSquaredAndAMaxedPartCostsNothing()
    {
        Play.Start();
        // The loop covers every Parts value, so a new part that prices differently fails here.
        // Tiers 1 to 3 cost 100, 400 and 900, which is 100 × tier², and Maxed costs 0.
        foreach (Parts part in System.Enum.GetValues(typeof(Parts)))
        {
            Assert.Equal(new[] { 100, 400, 900, 0 }, new[] { UpgradeTier.Tier1, UpgradeTier.Tier2, UpgradeTier.Tier3, UpgradeTier.Maxed }
                .Select(tier => SettingsArchivist.GetPartUpgradeCost(part, tier)));
        }
    }

    [Fact]
    public void ProgressFromARaceIsStillThereAfterARestart()
    {
        var save = Play.NewSave();
        var host = Play.Start(save);
        // The later asserts read Mountain Night's stars and times from tracks[2], so that index is
        // the track unlocked here.
        Play.Data.tracks[2].locked = false;
        host.RaceOn("Mountain Night");
        // The checks after the restart show that this race gives 2 stars, a 100-second best time
        // and a 40-second best lap. Cash ends at 250, against the 100 a new game shows in
        // StartTests.
        host.FinishRace(2, 100, 40);
        // A second start on the same save means every value checked below must have been written
        // to the save, not just held in memory.
        host = Play.Start(save);
        var data = Play.Data;
        Assert.Equal(250, data.playerInfo.cash);
        Assert.Equal(2, data.tracks[2].starsGained);
        Assert.False(data.championships[0].locked);
        Assert.Equal(100, data.tracks[2].bestTimeSeconds.seconds);
        Assert.Equal(40, data.tracks[2].bestLapSeconds.seconds);
        host.CarSelection();
        // Car selection must show the reloaded cash as well, not only Play.Data.
        Assert.Contains("cash/amount: 250", host.Show());
    }

    [Fact]
    public void OptionsChangedInOneRunAreSelectedWhenTheyOpenInTheNext()
    {
        var save = Play.NewSave();
        var host = Play.Start(save);
        host.RaceOn("Docks");
        // A fresh save selects on-screen buttons, the behind-near camera and the sound-on sprite.
        var options = host.Do("call HudController.OnOptionsClicked", "show");
        Assert.Contains("/buttons: on", options);
        Assert.Contains("/behindNear: on", options);
        Assert.Contains("switchSound: soundOnSprite", options);
        host.Do("call Options.OnTiltSelected true", "call Options.OnCameraViewFront true", "call Options.OnSoundSwitch");
        // Turning sound off takes effect at once through the global AudioListener.pause, not only
        // on the next start.
        Assert.True(AudioListener.pause);
        // The dialog is fetched before it opens, so the same object can be checked for being shown
        // and then hidden.
        var dialog = Object.FindObjectOfType<OptionsStateConnector>().enterNameDialog.gameObject;
        host.Do("call Options.OnChangeName");
        Assert.True(dialog.activeSelf);
        // Everything after the method name is passed as the name, so the space in "Ann Lee" is
        // kept.
        host.Do("call Options.OnNameEntered Ann Lee");
        Assert.False(dialog.activeSelf);

        host = Play.Start(save);
        Assert.Equal("Ann Lee", Play.Data.playerInfo.name);
        host.RaceOn("Docks");
        options = host.Do("call HudController.OnOptionsClicked", "show");
        Assert.Contains("/tilt: on", options);
        Assert.Contains("/front: on", options);
        Assert.Contains("switchSound: soundOffSprite", options);
        // The old defaults are no longer on, so tilt replaces buttons and front replaces
        // behind-near rather than adding to them.
        Assert.DoesNotContain("/buttons: on", options);
        Assert.DoesNotContain("/behindNear: on", options);
    }

    [Fact]
    public void TheChampionshipsOptionsAreDestroyedOnBackAndMainMenuReturnsToCarSelection()
    {
        var host = Play.Start();
        host.RookieCup();
        host.Do("call ChampionshipScreen.OnOptionsButton");
        // Options opened from the championship screen become their own OptionsState.
        Assert.IsType<OptionsState>(Play.State);
        var options = Object.FindObjectOfType<Code.Racer.UI.Options>().gameObject;
        host.Do("click Options(Clone)/backButton");
        Assert.IsType<ChampionshipState>(Play.State);
        // The check uses == rather than Assert.Null because a destroyed Unity object equals null
        // only through UnityEngine.Object's overloaded operator. The C# reference itself stays
        // non-null.
        Assert.True(options == null);
        // As after Play in StartTests, a "wait 1" comes before checking that car selection was
        // reached.
        host.Do("call ChampionshipScreen.OnOptionsButton", "call Options.OnMainMenuButton", "wait 1");
        Assert.IsType<CarSelectionState>(Play.State);
        Assert.Null(Object.FindObjectOfType<Code.Racer.UI.Options>());
        Assert.Contains("carNameText: Hatchback", host.Show());
    }
}
