/*
 * Entry state: as soon as it starts, it hands control to the main menu state through the state
 * machine.
 */
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using UnityEngine.UI;

namespace States {
public class InitialState : BaseUIState<InitialStateConnector> {
    public override void StartState(StartParameter parameter){
        base.StartState(parameter);
        Manager.Get<StateMachineManager>().SetState<MainMenuState>();
    }
}
}
