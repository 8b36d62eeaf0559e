using System.IO;
using Code.Racer;
using Common.Managers;
using Common.Managers.States;
using Xunit;

/// <summary>Starts the game on a fresh save and drives it as a player would.</summary>
static class Play
{
    public static string NewSave() => Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public static Host Start(string save = null)
    {
        var host = new Host(save ?? NewSave());
        host.Start();
        return host;
    }

    public static PlayerData Data => Manager.Get<PlayerData>();

    public static IState State => Manager.Get<StateMachineManager>().currentState;

    /// <summary>Runs the commands; none may fail. Gives what the last one prints.</summary>
    public static string Do(this Host host, params string[] lines)
    {
        var output = "";
        foreach (var line in lines)
        {
            output = host.Execute(line);
            Assert.DoesNotContain("error:", output);
        }
        return output;
    }

    public static string Show(this Host host) => host.Do("show");

    public static void CarSelection(this Host host) => host.Do("click Play", "wait 1");

    public static void Tracks(this Host host) => host.Do("click Play", "wait 1", "click trackSelectionButton");

    /// <summary>From the main menu to a single race on the track, past the countdown.</summary>
    public static void RaceOn(this Host host, string track) =>
        host.Do("click Play", "wait 1", "click trackSelectionButton", "click " + track, "call TrackChooser.OnGoToRace", "wait 6");

    public static string FinishRace(this Host host, int place, int time = 95, int lap = 31) =>
        host.Do($"call IRDSStatistics.FinishRace {place} {time} {lap}", "wait 1", "show");

    /// <summary>Opens championship 0 (Rookie Cup), unlocked with the 4 stars it needs.</summary>
    public static void RookieCup(this Host host)
    {
        Data.championships[0].locked = false;
        Data.tracks[0].starsGained = 3;
        Data.tracks[1].starsGained = 1;
        host.Do("click Play", "wait 1", "click trackSelectionButton", "click Rookie Cup", "call TrackChooser.OnGoToRace");
    }
}
