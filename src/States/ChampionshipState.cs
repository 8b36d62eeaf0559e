/*
 * UI state for a championship screen. StartState keeps the championship parameters, which hold the
 * chosen car, the championship's current track and its description. Unfreezing refreshes the
 * ChampionshipScreen on the connector before the base unfreeze runs.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.Level;
using Racer.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States {
public class ChampionshipState : BaseUIState<ChampionshipStateConnector> {
    public ChampionshipStateParams data;

    public override void StartState(StartParameter parameter) {
        base.StartState(parameter);
        // Null if the state was started with any other parameter type.
        this.data = ChampionshipStateParams.FromStartParameter(parameter);
    }

    public override void UnfreezeState() {
        // Refresh runs first, so the screen already holds current data when the base unfreeze
        // runs.
        var view = connector.GetComponent<Code.Racer.UI.ChampionshipScreen>();
        view.Refresh();
        base.UnfreezeState();
    }
}

public class ChampionshipStateConnector : UIConnector {
    public Code.Racer.UI.TrackDisplay display;
    public Button backButton;
    public Button resetChampionshipButton;
    public Button optionsButton;
    public Button playButton;
    public Button finishButton;
    public Text starsAmountText;
    public Text personalBestText;
    public Code.Racer.UI.ChampionshipRanking summary;
}

/// <summary>
/// Bundles the car, the track to race next and the championship it belongs to.
/// </summary>
public class ChampionshipStateParams : StartParameter {
    public Code.Racer.Car.CarInfo chosenCar;
    public TrackDescription trackDescription;
    public ChampionshipDescription championshipDescription;

    public ChampionshipStateParams(Code.Racer.Car.CarInfo carInfo, TrackDescription track, ChampionshipDescription championship) {
        this.chosenCar = carInfo;
        this.trackDescription = track;
        this.championshipDescription = championship;
    }

    public static ChampionshipStateParams FromStartParameter(StartParameter parameter) {
        return parameter as ChampionshipStateParams;
    }
}
}
