/*
 * Race state: StartState reads the car and race info from RaceStateParams and loads the race's
 * scene behind a loading screen. Freezing stops game time, and unfreezing restores it and then
 * raises onRaceStateUnfreeze for subscribers.
 */
using Racer.Settings;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.Level;
using UnityEngine;

namespace States {
    public class RaceState : BaseUIState<RaceStateConnector> {
        public Code.Racer.Car.CarInfo chosenCar;
        public RaceInfo raceInfo;

        public override void StartState(StartParameter parameter) {
            base.StartState(parameter);
            ReadInfomation(parameter);

            var loader = Manager.Get<SceneLoader>();
            loader.LoadSceneWithLoadingScreen(raceInfo.sceneId);
        }

        public delegate void OnStateUnfreeze();
        public event OnStateUnfreeze onRaceStateUnfreeze;

        public override void FreezeState() {
            base.FreezeState();
            // A timeScale of 0 halts physics and scaled time while another state is on top;
            // UnfreezeState sets it back to 1.
            Time.timeScale = 0;
        }

        public override void UnfreezeState(){
            base.UnfreezeState();
            Time.timeScale = 1;
            Debug.Log("Race state unfreeze");
            // Null when nobody has subscribed.
            if(onRaceStateUnfreeze != null){
                onRaceStateUnfreeze();
            }
        }

        private void ReadInfomation(StartParameter parameter){
            var param = RaceStateParams.FromStartParameter(parameter);
            chosenCar = param.selectedCar;
            raceInfo = param.levelInfo;
        }
    }

    public class RaceStateConnector : UIConnector{
        public GameObject hudPrefab;
    }
}
