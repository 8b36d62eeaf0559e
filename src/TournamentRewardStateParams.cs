/*
 * Start parameter for the tournament reward screen, carrying the finished championship's stats;
 * FromStartParameter yields null for other types.
 */
using Racer.Level;
using Common.Managers.States;

public class TournamentRewardStateParams: StartParameter {
    public ChampionshipStats championship;

    public TournamentRewardStateParams(ChampionshipStats stats){
        championship = stats;
    }

    public static TournamentRewardStateParams FromStartParameter(StartParameter parameter){
        return parameter as TournamentRewardStateParams;
    }
}
