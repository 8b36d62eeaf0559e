/*
 * Options state variant that reuses the options connector and adds nothing to the base start.
 */
using Common.Managers;
using Common.Managers.States;

namespace States {
public class GameplayOptionsState : BaseUIState<OptionsStateConnector> {

    public override void StartState(StartParameter parameter) {
        base.StartState(parameter);
    }
}
}
