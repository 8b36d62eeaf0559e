/*
 * Checks the track list, the championship screen and the tournament reward flow. Helpers read the
 * cards, the selected card and the ranking rows from the TrackChooser and the "show" text. Tests
 * edit Play.Data after Play.Start but before opening a screen, so the screen is built from the
 * edited unlocks and positions. Championship tests use championships[0], the Rookie Cup, and some
 * follow it into RaceState to check the scene that loads.
 */
using System.Linq;
using Bought;
using Code.Racer;
using Code.Racer.UI;
using Racer.Level;
using States;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TrackTests
{
    static AbstractTrackDisplay[] Cards() =>
        Object.FindObjectOfType<TrackChooser>().content.GetChildrenComponent<AbstractTrackDisplay>().ToArray();

    /// <summary>
    /// A card counts as selected when its background sprite is selectedBackground. Single throws if
    /// no card or more than one card matches, so every call also checks that exactly one card is
    /// selected.
    /// </summary>
    static string Selected() => Cards().Single(c => c.currentBackground.sprite == c.selectedBackground).trackName.text;

    /// <summary>
    /// Keeps only lines starting with "RankingRow" and takes the piece after the first ": ". Any
    /// later ": " in a line would cut the value off there.
    /// </summary>
    static string Rows(string screen) =>
        string.Join(",", screen.Split('\n').Where(l => l.StartsWith("RankingRow")).Select(l => l.Split(": ")[1]));

    [Fact]
    public void TheListHoldsTwelveTracksWithAChampionshipEveryFourthAndStartsOnTheLastUnlocked()
    {
        var host = Play.Start();
        Play.Data.tracks[1].locked = false;
        Play.Data.tracks[2].locked = false;
        host.Tracks();
        // The 16 cards are 12 tracks plus a championship after every three tracks, at indices 3,
        // 7, 11 and 15.
        Assert.Equal(new[] { "Docks", "Desert", "Mountain Night", "Rookie Cup", "Summer", "Summer Night", "Summer Coast",
            "Summer Series", "Autumn Reversed", "Autumn Forest Reversed", "Autumn Night Reversed", "Autumn Trophy",
            "Winter Night", "Winter Pass Reversed", "Mountain", "Winter Masters" }, Cards().Select(c => c.trackName.text));
        Assert.Equal(Enumerable.Range(0, 16).Select(i => i % 4 == 3), Cards().Select(c => c.IsChampionship()));
        // With tracks 0 to 2 unlocked, the list opens on Mountain Night, the last unlocked track,
        // rather than on Docks.
        Assert.Equal("Mountain Night", Selected());
    }

    [Fact]
    public void ClickingAnUnlockedCardSelectsItAndALockedCardDoesNothing()
    {
        var host = Play.Start();
        Play.Data.tracks[1].locked = false;
        Play.Data.championships[0].locked = false;
        host.Tracks();
        host.Do("click Docks");
        Assert.Equal("Docks", Selected());
        // Neither click moves the selection away from Docks, even though championships[0] was
        // unlocked above.
        host.Do("click Summer", "click Rookie Cup");
        Assert.Equal("Docks", Selected());
        host.Do("click Desert");
        Assert.Equal("Desert", Selected());
    }

    [Fact]
    public void TrackSelectionGoesBackToCarSelectionOrStartsTheRaceOfTheClickedTrack()
    {
        var host = Play.Start();
        Play.Data.tracks[1].locked = false;
        host.Tracks();
        host.Do("call TrackChooser.OnBackToCarSelection");
        Assert.StartsWith("CarSelectionState", host.Show());
        host.Do("click trackSelectionButton", "click Docks", "call TrackChooser.OnGoToRace", "wait 1");
        var race = Assert.IsType<RaceState>(Play.State);
        // Docks is track index 0 and loads the scene Race01Docks.
        Assert.Equal(0, race.raceInfo.trackIndex);
        Assert.False(race.raceInfo.IsChampionship());
        Assert.Equal("Race01Docks", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheChampionshipScreenShowsStandingsAndItsCurrentRaceStartsWithItsOpponents()
    {
        var host = Play.Start();
        var cup = Play.Data.championships[0];
        cup.currentRaceIndex = 1;
        cup.racePositions[0] = 2;
        cup.opponents[0].positions[0] = 1;
        cup.opponents[1].positions[0] = 3;
        // Trace: race index 1 makes Desert the current race. Race 0 gave Rossi (opponents[0]) 1st
        // for 10 points, the player 2nd for 8 and Carter (opponents[1]) 3rd for 6. Novak has no
        // place, so he gets 0 and is listed last.
        host.RookieCup();
        var screen = host.Show();
        Assert.StartsWith("ChampionshipState", screen);
        Assert.Contains("display/trackName: Desert", screen);
        Assert.Equal("M. Rossi,1,10,Player,2,8,J. Carter,3,6,A. Novak,4,0", Rows(screen));
        host.Do("call ChampionshipScreen.OnRaceStart", "wait 1");
        var race = Assert.IsType<RaceState>(Play.State);
        // The race gets the championship's own opponents array, not a copy, so results written
        // during the race reach the cup.
        Assert.Same(cup.opponents, race.raceInfo.opponents);
        Assert.Equal(0, race.raceInfo.championshipIndex);
        Assert.Equal("Race02Desert", SceneManager.GetActiveScene().name);
        // The race's non-player drivers are exactly the three cup opponents, compared in name
        // order.
        Assert.Equal(new[] { "A. Novak", "J. Carter", "M. Rossi" },
            IRDSStatistics.instance.GetAllDrivers().Where(d => !d.IsPlayer).Select(d => d.driverName).OrderBy(n => n));
    }

    [Fact]
    public void ChampionshipBackKeepsProgressRetryResetsItAndAFinishedOneOnlyOffersFinish()
    {
        var host = Play.Start();
        var cup = Play.Data.championships[0];
        cup.currentRaceIndex = 1;
        cup.racePositions[0] = 1;
        cup.opponents[0].positions[0] = 2;
        host.RookieCup();
        host.Do("call ChampionshipScreen.OnBackButton");
        Assert.IsType<TrackSelectionState>(Play.State);
        // Going back keeps the cup at its second race.
        Assert.Equal(1, cup.currentRaceIndex);

        // Retry sets the race index and every recorded position back to 0 and returns to track
        // selection.
        host.Do("call TrackChooser.OnGoToRace", "call ChampionshipScreen.OnRetryChampionshipButton");
        Assert.IsType<TrackSelectionState>(Play.State);
        Assert.Equal(0, cup.currentRaceIndex);
        Assert.Equal(0, cup.racePositions[0]);
        Assert.Equal(0, cup.opponents[0].positions[0]);

        cup.currentRaceIndex = 2;
        cup.finished = true;
        cup.racePositions = new[] { 1, 1, 1 };
        host.Do("call TrackChooser.OnGoToRace");
        var connector = Object.FindObjectOfType<ChampionshipStateConnector>();
        // A finished cup hides Play and shows only Finish, which clears the finished flag and the
        // positions.
        Assert.False(connector.playButton.gameObject.activeSelf);
        Assert.True(connector.finishButton.gameObject.activeSelf);
        host.Do("call ChampionshipScreen.OnFinishedChampionship");
        Assert.IsType<TrackSelectionState>(Play.State);
        Assert.False(cup.finished);
        Assert.Equal(new[] { 0, 0, 0 }, cup.racePositions);
    }

    [Fact]
    public void AfterTheLastChampionshipRaceCarSelectionOpensTheRewardWhichPaysOnceAndAgainForAWatchedAd()
    {
        var host = Play.Start();
        var cup = Play.Data.championships[0];
        cup.currentRaceIndex = 2;
        cup.racePositions = new[] { 1, 1, 0 };
        host.RookieCup();
        // Race index 2 is the cup's last race. With two wins already recorded, finishing 1st
        // completes the cup.
        host.Do("call ChampionshipScreen.OnRaceStart", "wait 6");
        host.FinishRace(1);
        // After the last race, the menu opens TournamentRewardsState instead of going straight to
        // car selection.
        host.Do("click CancelButton", "call RaceSummary.OnMenuButton", "wait 1");
        var screen = host.Show();
        Assert.StartsWith("TournamentRewardsState", screen);
        Assert.Contains("REWARD: 1500$", screen);
        Assert.Contains("at 1st place", screen);
        Assert.Equal(1600, Play.Data.playerInfo.cash);
        // Three 1st places give 3 medals and a 1500 reward that is paid once.
        Assert.Equal(3, cup.medals);
        Assert.True(cup.finished && cup.rewardCollected);
        // With no watched ad, "get more" pays nothing. The finally block restores the flag even if
        // an assert fails, so later tests still see true.
        IntegrationsManager.Instance.rewardedAdWatched = false;
        try
        {
            Assert.Contains("REWARD: 1500$", host.Do("click getMoreButton", "show"));
            Assert.Equal(1600, Play.Data.playerInfo.cash);
        }
        finally
        {
            IntegrationsManager.Instance.rewardedAdWatched = true;
        }
        // A watched ad adds another 1500, shown as a 3000 total, and the button hides so it cannot
        // pay a third time.
        Assert.Contains("REWARD: 3000$", host.Do("click getMoreButton", "show"));
        Assert.Equal(3100, Play.Data.playerInfo.cash);
        Assert.False(Object.FindObjectOfType<TournamentRewardsStateConnector>().getMoreButton.gameObject.activeSelf);
        host.Do("click okButton");
        Assert.Contains("cash/amount: 3100", host.Show());
        Assert.IsType<CarSelectionState>(Play.State);
    }

    [Fact]
    public void StandingsShareAPlaceOnEqualScoresAndAnUnknownNameHasNone()
    {
        Play.Start();
        var cup = Play.Data.championships[0];
        cup.racePositions[0] = 1;
        cup.opponents[0].positions[0] = 1;
        cup.opponents[1].positions[0] = 2;
        var standings = new Standings(cup);
        // The player and Rossi tie on 10 points and share 1st. Carter is ranked 3rd, not 2nd, and
        // Novak, with no points, is 4th.
        Assert.Equal(new[] { 1, 1, 3, 4 }, new[] { "Player", "M. Rossi", "J. Carter", "A. Novak" }.Select(standings.GetPosition));
        // A name not in the standings returns -1.
        Assert.Equal(-1, standings.GetPosition("Nobody"));
    }
}
