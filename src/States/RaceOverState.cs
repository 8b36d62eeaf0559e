/*
 * Post-race results state. StartState keeps the RaceOverStateParams it was given: the selected
 * car, a car controller and the race info. The connector exposes labels for place, cash, lap,
 * time, new best lap, new best time and score, plus the get-more, menu and retry buttons and the
 * score and cash panels.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.Level;
using UnityEngine;
using UnityEngine.UI;

namespace States {
public class RaceOverState : BaseUIState<RaceOverStateConnector>{
    public RaceOverStateParams raceOverStateParams;

    public override void StartState(StartParameter parameter) {
        base.StartState(parameter);
        SaveParams(parameter);
    }

    private void SaveParams(StartParameter parameter){
        // Holds null when the parameter is of another type.
        this.raceOverStateParams = RaceOverStateParams.FromStartParameter(parameter);
    }
}

public class RaceOverStateConnector : UIConnector {
    public Text placeLabel;
    public Text cashLabel;
    public Button getMoreButton;
    public Button menuButton;
    public Button retryButton;

    public Text lap;
    public Text newBestLap;
    public Text time;
    public Text newBestTime;
    public Text score;

    public GameObject ScorePanel;
    public GameObject CashPanel;
}
}

/// <summary>
/// Declared outside the namespace, so it is referenced without the States prefix.
/// </summary>
public class RaceOverStateParams: StartParameter {
    public Code.Racer.Car.CarInfo selectedCar;
    public IRDSCarControllerAI carController;
    public RaceInfo raceInfo;

    public RaceOverStateParams(Code.Racer.Car.CarInfo info, IRDSCarControllerAI controller, RaceInfo race){
        selectedCar = info;
        carController = controller;
        raceInfo = race;
    }

    public static RaceOverStateParams FromStartParameter(StartParameter parameter){
        return parameter as RaceOverStateParams;
    }
}
