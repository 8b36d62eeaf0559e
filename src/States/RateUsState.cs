/*
 * Rate-us prompt state and its connector; starting it only runs the base UI start, and the
 * connector has no fields.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;

namespace States {

    public class RateUsState : BaseUIState<RateUsStateConnector> {
        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
        }
    }

    public class RateUsStateConnector : UIConnector {
        void Awake() {
        }
    }
}
