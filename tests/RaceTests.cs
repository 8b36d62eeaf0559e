/*
 * Each race is driven from the menu with host commands. FinishRace ends it through IRDSStatistics
 * with a place, a race time and a lap time in seconds, and then the tests read the result screens,
 * PlayerData and the saved "playerInfo" JSON. The last two tests call AddRaceResult on PlayerData
 * and on a championship directly, without running a race. Tests that change
 * IntegrationsManager.Instance flags set them back in a finally block.
 */
using System.Linq;
using Bought;
using Code.Racer;
using Code.Racer.Car;
using Racer.Level;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Gives null when no countdown label is on screen.
    /// </summary>
    static string Countdown(string screen) => screen.Split('\n').FirstOrDefault(l => l.StartsWith("Countdown: "));

    [Fact]
    public void ASingleRaceCountsDownToGoAndItsEndShowsPlaceTimesAndRewardThenTheAdWindow()
    {
        var host = Play.Start();
        host.Tracks();
        host.Do("call TrackChooser.OnGoToRace");
        // 400 steps of 0.02 s cover eight seconds of game time, read after every step. Select is
        // lazy, so the steps run when Assert.Equal enumerates. Distinct keeps the first appearance
        // of each label in order, and the nulls from before and after the countdown are dropped.
        var shown = Enumerable.Range(0, 400).Select(_ => Countdown(host.Do("wait 0.02", "show"))).Where(l => l != null).Distinct();
        Assert.Equal(new[] { "Countdown: 5 !", "Countdown: 4 !", "Countdown: 3 !", "Countdown: 2 !", "Countdown: 1 !", "Countdown: GO!" }, shown);
        // Defaults give a 95 s race and a 31 s lap, shown as 01:35.000 and 00:31.000. First place
        // pays 200 on top of the 100 the fresh save holds, so the cash is 300.
        var screen = host.FinishRace(1);
        Assert.StartsWith("AdWindowState", screen);
        Assert.Contains("placeLabel: 1st place", screen);
        Assert.Contains("time: 01:35.000", screen);
        Assert.Contains("lap: 00:31.000", screen);
        Assert.Contains("CashPanel/cashLabel: 200", screen);
        var data = Play.Data;
        Assert.Equal(300, data.playerInfo.cash);
        Assert.Equal(3, data.tracks[0].starsGained);
        Assert.False(data.tracks[1].locked);
        Assert.Equal(95, data.GetBestTime(0).seconds);
        Assert.Equal(31, data.GetBestLapTime(0).seconds);
        Assert.Contains("\"cash\":300", PlayerPrefs.GetString("playerInfo"));
    }

    [Fact]
    public void AfterARaceTheAdPaysAThousandGetMoreCashPaysTheRewardAgainAndMenuShowsTheNewCash()
    {
        var host = Play.Start();
        host.RaceOn("Docks");
        // Third place pays 100, so the cash is 200 before the ad. The ad adds 1000, making 1200.
        host.FinishRace(3);
        host.Do("click WatchAdButton");
        Assert.IsType<RaceOverState>(Play.State);
        Assert.Equal(1200, Play.Data.playerInfo.cash);
        Assert.Contains("\"cash\":1200", PlayerPrefs.GetString("playerInfo"));
        // Asking for more cash pays the 100 reward again, for 1300. The label then reads 200,
        // twice the reward, and the button is hidden.
        Assert.Contains("cashLabel: 200", host.Do("call RaceSummary.GetMoreCash", "show"));
        Assert.Equal(1300, Play.Data.playerInfo.cash);
        Assert.False(Object.FindObjectOfType<RaceOverStateConnector>().getMoreButton.gameObject.activeSelf);
        host.Do("call RaceSummary.OnMenuButton", "wait 1");
        Assert.Contains("cash/amount: 1300", host.Show());
        Assert.IsType<CarSelectionState>(Play.State);
    }

    [Fact]
    public void AnAdClosedBeforeItsEndPaysNothingAndLeavesGetMoreCashToTryAgain()
    {
        var host = Play.Start();
        host.RaceOn("Docks");
        host.FinishRace(3);
        // Makes the rewarded ad count as closed early. The finally block sets the flag back to
        // true even if an assert fails.
        IntegrationsManager.Instance.rewardedAdWatched = false;
        try
        {
            host.Do("click WatchAdButton");
            Assert.IsType<RaceOverState>(Play.State);
            Assert.Equal(200, Play.Data.playerInfo.cash);
            Assert.Contains("\"cash\":200", PlayerPrefs.GetString("playerInfo"));
            // With no ad paid, asking for more cash shows the plain 100 reward but leaves the cash
            // at 200, and the button stays active.
            Assert.Contains("cashLabel: 100", host.Do("call RaceSummary.GetMoreCash", "show"));
            Assert.Equal(200, Play.Data.playerInfo.cash);
            Assert.True(Object.FindObjectOfType<RaceOverStateConnector>().getMoreButton.gameObject.activeSelf);
        }
        finally
        {
            IntegrationsManager.Instance.rewardedAdWatched = true;
        }
    }

    [Fact]
    public void RetryRunsTheSameTrackAgain()
    {
        var host = Play.Start();
        // The Desert is track 1 and must be unlocked before it can be raced.
        Play.Data.tracks[1].locked = false;
        host.RaceOn("Desert");
        host.FinishRace(4);
        // CancelButton dismisses the ad window, and two seconds after the retry the scene has
        // loaded again. With the five-second countdown only partly run, it shows a number from 5
        // down to 2.
        host.Do("click CancelButton", "call RaceSummary.RetryRace", "wait 2");
        var race = Assert.IsType<RaceState>(Play.State);
        Assert.Equal(1, race.raceInfo.trackIndex);
        Assert.Equal("Race02Desert", SceneManager.GetActiveScene().name);
        Assert.Matches("Countdown: [2-5] !", host.Show());
    }

    [Fact]
    public void RateUsOpensInsteadOfTheAdWhenTheServiceAsksForIt()
    {
        var host = Play.Start();
        host.RaceOn("Docks");
        // Set after the race starts and before it ends, so the rate-us screen takes the place of
        // the ad window at the finish.
        IntegrationsManager.Instance.showRateUs = true;
        try
        {
            host.FinishRace(1);
            Assert.IsType<RateUsState>(Play.State);
            host.Do("click backButton");
            Assert.IsType<RaceOverState>(Play.State);
        }
        finally
        {
            IntegrationsManager.Instance.showRateUs = false;
        }
    }

    [Fact]
    public void AChampionshipRaceIsAgainstItsOpponentsSavesTheirPlacesAndShowsPointsWithoutRetry()
    {
        var host = Play.Start();
        // A fixed seed makes the opponents' grid and places repeatable.
        Random.InitState(3);
        var cup = Play.Data.championships[0];
        // Starts the cup at its second race, index 1, which is on track 1, as the best-time check
        // below shows.
        cup.currentRaceIndex = 1;
        host.RookieCup();
        host.Do("call ChampionshipScreen.OnRaceStart", "wait 6");
        // The player's slot is second and has no driver name.
        Assert.Equal(new[] { "M. Rossi", null, "J. Carter", "A. Novak" }, IRDSStatistics.instance.GetAllDrivers().Select(d => d.driverName));
        var screen = host.FinishRace(2);
        // With the player second, the opponents take places 1, 3 and 4 in race 1. Only that race's
        // entry in racePositions is filled.
        Assert.Equal(new[] { 1, 3, 4 }, cup.opponents.Select(o => o.positions[1]));
        Assert.Equal(new[] { 0, 2, 0 }, cup.racePositions);
        Assert.Equal(95, cup.raceTimes[1].seconds);
        Assert.Equal(2, cup.currentRaceIndex);
        Assert.Equal(95, Play.Data.GetBestTime(1).seconds);
        // The cash is still the 100 of a fresh save: a championship race pays no cash reward,
        // shows no cash label and offers no retry. Its screen shows a score of 8 for second place
        // instead.
        Assert.Equal(100, Play.Data.playerInfo.cash);
        Assert.Contains("ScorePanel/score: 8", screen);
        Assert.DoesNotContain("cashLabel", screen);
        Assert.False(Object.FindObjectOfType<RaceOverStateConnector>().retryButton.gameObject.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndBackResumesWithTheControlsAndCameraChosenMeanwhile()
    {
        var host = Play.Start();
        host.RaceOn("Docks");
        var camera = Object.FindObjectOfType<IRDSCarCamera>();
        Assert.Equal("ExteriorViewN", camera.currentView);
        var screen = host.Do("call HudController.OnOptionsClicked", "show");
        Assert.IsType<GameplayOptionsState>(Play.State);
        // The options screen pauses the game by setting timeScale to 0. The control and camera
        // choices made there show only after back resumes the race.
        Assert.Equal(0, Time.timeScale);
        Assert.DoesNotContain("Steering buttons", screen);
        host.Do("call Options.OnTiltSelected true", "call Options.OnCameraViewFar true");
        screen = host.Do("click backButton", "show");
        Assert.IsType<RaceState>(Play.State);
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("tiltHud/label: Tilt to steer", screen);
        Assert.DoesNotContain("Steering buttons", screen);
        Assert.Equal("ExteriorViewF", camera.currentView);
        host.Do("call HudController.OnOptionsClicked", "call Options.OnButtonsSelected true", "call Options.OnCameraViewFront true", "click backButton");
        screen = host.Show();
        Assert.Contains("buttonsHud/label: Steering buttons", screen);
        Assert.DoesNotContain("Tilt to steer", screen);
        Assert.Equal("Hood", camera.currentView);
    }

    [Fact]
    public void TheDriftCounterShowsTheDriftTimeOnceTheCarDriftsPastTenDegreesForATenthOfASecond()
    {
        var host = Play.Start();
        host.RaceOn("Docks");
        var car = IRDSStatistics.currentCar;
        // A drift angle of -15 counts as past ten degrees. At 0.06 s it is still under the tenth
        // of a second, so no counter shows yet. By 0.16 s the counter is shown.
        car.driftAngle = -15;
        Assert.DoesNotContain("Drift Time", host.Do("wait 0.06", "show"));
        Assert.Contains("DriftCounter/driftDurationText: Drift Time: 0.", host.Do("wait 0.1", "show"));
        // An angle of exactly 10 is not past the limit, so the counter is gone within one 0.02 s
        // step.
        car.driftAngle = 10;
        Assert.DoesNotContain("Drift Time", host.Do("wait 0.02", "show"));
        car.driftAngle = 20;
        // About 1.0 s is shown after one second at 20 degrees, so the earlier drift time did not
        // carry over.
        Assert.Contains("Drift Time: 1.0", host.Do("wait 1", "show"));
    }

    [Fact]
    public void ARaceResultGivesStarsForTheFirstThreeUnlocksTheNextAndKeepsTheBestTimes()
    {
        Play.Start();
        var data = Play.Data;
        void Result(int track, int place, int time, int lap) =>
            data.AddRaceResult(new RaceInfo { trackIndex = track }, place, new RaceTime(time), new RaceTime(lap));
        // Places give stars as 1st 3, 2nd 2, 3rd 1 and 4th 0. A second place here also unlocks
        // track 1.
        Result(0, 2, 100, 40);
        Assert.Equal(2, data.tracks[0].starsGained);
        Assert.False(data.tracks[1].locked);
        // A slower 110 s race and 45 s lap leave the best times at 100 and 40. The third place
        // next keeps the 3 stars already earned while improving the race time to 90.
        Result(0, 1, 110, 45);
        Assert.Equal(3, data.tracks[0].starsGained);
        Assert.Equal(100, data.GetBestTime(0).seconds);
        Assert.Equal(40, data.GetBestLapTime(0).seconds);
        Result(0, 3, 90, 50);
        Assert.Equal(3, data.tracks[0].starsGained);
        Assert.Equal(90, data.GetBestTime(0).seconds);
        Assert.Equal(40, data.GetBestLapTime(0).seconds);
        // A fourth place earns no star and leaves the next track locked.
        Result(3, 4, 100, 40);
        Assert.Equal(0, data.tracks[3].starsGained);
        Assert.True(data.tracks[4].locked);
        // A third place on track 5 gives one star. It leaves track 6 locked but unlocks
        // championship 1.
        Result(5, 3, 100, 40);
        Assert.Equal(1, data.tracks[5].starsGained);
        Assert.True(data.tracks[6].locked);
        Assert.False(data.championships[1].locked);
    }

    [Fact]
    public void AChampionshipFinishesAfterThreeRacesUnlockingTheNextBlockAndResetClearsItsProgress()
    {
        Play.Start();
        var data = Play.Data;
        // Cups 0 and 3 each finish only on their third result, with the places kept in race order.
        foreach (var cup in new[] { data.championships[0], data.championships[3] })
        {
            cup.AddRaceResult(new RaceTime(90), 1);
            cup.AddRaceResult(new RaceTime(91), 2);
            Assert.False(cup.finished);
            cup.AddRaceResult(new RaceTime(92), 3);
            Assert.True(cup.finished);
            Assert.Equal(new[] { 1, 2, 3 }, cup.racePositions);
        }
        // Finishing these cups unlocks track 3 but none of the tracks after it.
        Assert.False(data.tracks[3].locked);
        Assert.All(data.tracks.Skip(4), t => Assert.True(t.locked));
        var first = data.championships[0];
        // Dirties one opponent place and the reward flag so the reset has something to clear.
        first.opponents[1].positions[2] = 4;
        first.rewardCollected = true;
        first.ResetChampionship();
        Assert.False(first.finished || first.rewardCollected);
        Assert.Equal(0, first.currentRaceIndex);
        Assert.Equal(new[] { 0, 0, 0 }, first.racePositions);
        Assert.All(first.raceTimes, t => Assert.Equal(0, t.seconds));
        Assert.All(first.opponents, o => Assert.Equal(new[] { 0, 0, 0 }, o.positions));
    }
}
