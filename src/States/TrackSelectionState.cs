/*
 * Track selection state: it keeps the RaceStateParams from car selection. Once a race is chosen,
 * it fills in that object's race info and switches to RaceState with the same object, so the
 * selected car carries over.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.Level;
using Racer.UI;
using UnityEngine;
using UnityEngine.UI;


namespace States {
    public class TrackSelectionState : BaseUIState<TrackSelectionStateConnector> {
        public RaceStateParams raceStateParams;

        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
            SaveRaceData(parameter);
        }

        private void SaveRaceData(StartParameter parameter){
            this.raceStateParams = RaceStateParams.FromStartParameter(parameter);
        }

        public void GoToRaceState(RaceInfo race) {
            // Mutates the stored object rather than building a new one.
            raceStateParams.levelInfo = race;
            var manager = Manager.Get<StateMachineManager>();
            manager.SetState<RaceState>(raceStateParams);
        }
    }

    public class TrackSelectionStateConnector : UIConnector {
        public GameObject trackSelection;
        public Button toRaceButton;
        public Button backToCarSelectionButton;
    }
}
