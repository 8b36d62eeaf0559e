/*
 * Spawns the four race cars on a level, with the player placed at a random position in the spawn
 * order, and sets up the player car's respawn, controls, camera and HUD. Start gathers the level
 * settings, the HUD and the race info from the current RaceState, then creates the cars;
 * CreatePlayerCar assigns carController, and most later steps rely on it. The player car stays
 * disabled until AllowRacing turns on its controller, controls and input. When the race ends, the
 * car is shut down, championship opponent results are saved, the HUD is hidden and a RaceOverState
 * is pushed with the player's car info, controller and race info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Code.Racer.UI;
using Common.Managers;
using States;
using Racer.Level;
using IRDS.UI;
using UnityEngine;
using UnityEngine.UI;
using Common.Utils;
using Code.Racer.Car;
using Code.Racer.Car.Upgrades;
using Racer.Settings;

namespace Code.Racer
{
    /**
     * This class is used to initialize the IRDS racer on a level.
     */
    public class Race : MonoBehaviour
    {
        #region fields
        
        public GameObject playerCar;

        /// <summary>
        /// Found in Start and read by ConfigureRespawn for the unstuck time, so it must be set
        /// before CreateCars runs.
        /// </summary>
        private IRDSLevelLoadVariables levelSettings;
        /// <summary>
        /// Taken from the current RaceState. It decides whether opponents are predefined or random,
        /// the tier for random cars, and whether opponent results are saved.
        /// </summary>
        private RaceInfo raceInfo;

        private IRDSPlayerControls controls;
        /// <summary>
        /// The player's car controller, assigned in CreatePlayerCar. Any method that runs before
        /// that point would dereference null.
        /// </summary>
        private IRDSCarControllerAI carController;
        private RaceStateConnector connector;
        private Text countdown;

        /// <summary>
        /// Disabled during setup and enabled only by AllowRacing, so the player cannot drive before
        /// the race is allowed.
        /// </summary>
        private IRDSCarControllInput carInput;
        private DriftCounter driftCounter;

        private CarInfo playerCarInfo;

        private HudController hud;


        /// <summary>
        /// Total cars including the player. It is also the exclusive upper bound for the player's
        /// random slot, so predefined opponent lists need at least allCarsCount - 1 entries.
        /// </summary>
        private const int allCarsCount = 4;
        #endregion

        #region unity callbacks

        void Start()
        {
            // The order matters: hud and levelSettings are used inside CreateCars by
            // UseSelectedSteeringLayout and ConfigureRespawn, and raceInfo is used by
            // CreateOponent.
            levelSettings = FindObjectOfType<IRDSLevelLoadVariables>();
            hud = FindObjectOfType<HudController>();
            raceInfo = LoadRaceInfo();

            CreateCars();

            // Subscribing is only possible after CreateCars, because carController is null until
            // the player car exists.
            carController.onRaceStart += OnRaceStart;
            carController.onRaceEnd += OnRaceOver;
            UpdateSettingsOnUnfreeze();
        }

        void LateUpdate()
        {
        }


        private void UpdateSettingsOnUnfreeze()
        {
            // This requires the current state to be a RaceState. Otherwise the `as` cast gives
            // null and the subscription throws. DisableHud removes the handler again.
            StateMachineManager sm = Manager.Get<StateMachineManager>();
            var raceState = sm.currentState as RaceState;

            raceState.onRaceStateUnfreeze += OnUnfreeze;
        }

        /// <summary>
        /// Re-applies the saved controls layout and camera view each time the race state unfreezes,
        /// so settings stored while it was frozen take effect.
        /// </summary>
        public void OnUnfreeze()
        {
            SetControlsLayout();
            SetCameraView();
        }

        private void SetCameraView()
        {
            CameraView camera = SettingsArchivist.ReadCamera();
            // Maps each stored CameraView to the IRDS camera view name. With the default
            // BehindNear it passes "ExteriorViewN". A view missing from this map makes the lookup
            // throw KeyNotFoundException.
            Dictionary<CameraView, string> mappings = new Dictionary<CameraView, string>()
                {
                    { CameraView.BehindFar, "ExteriorViewF" },
                    { CameraView.BehindNear, "ExteriorViewN" },
                    { CameraView.Front,"Hood" },
                };
            IRDSCarCamera cameras = IRDSManager.instance.GetComponentInChildren<IRDSCarCamera>();
            // The camera is switched to the player car first, so that the view change applies to
            // that car.
            cameras.ChangeToPlayerCar();
            cameras.changeView(mappings[camera]);
        }

        private void SetControlsLayout()
        {
            Debug.Log("RefreshControlLayout called");
            // The current mobile input is cleared before the new layout index is set and the
            // inputs are re-initialised. UseSelectedSteeringLayout skips both of these steps.
            controls.ClearCurrentMobileInput();
            Debug.Log("Setting controls");

            ControlsType controlsType = SettingsArchivist.ReadControls();

            // The layout index is the enum's numeric value, so the ControlsType order picks the
            // IRDS mobile layout.
            controls.mobileControlSelected = (int)controlsType;
            controls.InitializeInputs();

            hud.DisplaySelectedControlsLayout(controlsType);
        }



        private void OnRaceStart()
        {
            // The handler unsubscribes itself, so the camera and controls setup runs on the first
            // race start only.
            carController.onRaceStart -= OnRaceStart;

            SetCameraView();
            SetControlsLayout();
        }

        private void OnRaceOver()
        {
            carController.onRaceEnd -= OnRaceOver;
            // Disabling this component and clearing both respawn flags happen before the
            // drivetrain is turned off, so the stopped car is not brought back by respawn.
            enabled = false;
            carController.respawn = false;
            carController.alwaysRespawn = false;

            DisableCar();
            SaveOpponentsResults();

            StateMachineManager sm = Manager.Get<StateMachineManager>();
            // DisableHud must run before PushState, because it looks up the current state as a
            // RaceState to unsubscribe OnUnfreeze.
            DisableHud();

            sm.PushState<RaceOverState>(new RaceOverStateParams(playerCarInfo, carController, raceInfo));

        }

        private void DisableHud()
        {
            Debug.Log("Disabling HUD");

            StateMachineManager sm = Manager.Get<StateMachineManager>();
            var raceState = sm.currentState as RaceState;

            raceState.onRaceStateUnfreeze -= OnUnfreeze;

            hud.HideHud();
        }

        private void SaveOpponentsResults()
        {
            // Results are stored only for championship races. Every non-player driver's race
            // position is saved under the championship and track indices.
            if (raceInfo.IsChampionship())
            {
                var allDrivers = IRDSStatistics.instance.GetAllDrivers();

                foreach (var driver in allDrivers)
                {
                    if (!driver.IsPlayer)
                    {
                        string name = driver.driverName;
                        int position = driver.racePosition;
                        var data = Manager.Get<PlayerData>();

                        data.SaveOpponentChampionshipRaceResult(raceInfo.championshipIndex, raceInfo.trackIndex, name, position);
                    }
                }
            }
        }

        private void DisableCar()
        {
            // driftCounter is null when the scene has no DriftCounter, so the check is needed.
            if (driftCounter)
            {
                driftCounter.Deactivate();
            }

            IRDSDrivetrain drivetrain = carController.GetComponent<IRDSDrivetrain>();
            drivetrain.TurnOff();
        }


        IEnumerator LogDataPeriodically()
        {
            while (true)
            {
                LogThrottleData();

                yield return new WaitForSeconds(1f);
            }
        }

        #endregion


        #region cars
        /* The number of cars participating in a race i 4.
         * This method loads the player car and spawns the remaining 
         */
        private void CreateCars()
        {
            // carNumber counts opponents only, so opponents get indices 0 to 2 whatever the
            // player's slot is. For example, with playerSlot 2, opponents 0 and 1 are added, then
            // the player, then opponent 2.
            playerCarInfo = GetPlayerCarData();

            int carNumber = 0;
            // The int overload of Random.Range excludes the maximum, so playerSlot is 0 to 3.
            int playerSlot = UnityEngine.Random.Range(0, allCarsCount);           

            for (int i = 0; i < playerSlot; i++)
            {
                CreateOponent(carNumber++);
            }

            CreatePlayerCar(playerCarInfo);

            for (int i = playerSlot + 1; i < allCarsCount; i++)
            {
                CreateOponent(carNumber++);
            }

            SetPlayersCarAsActive();
        }

        private void SetPlayersCarAsActive()
        {
            // This marks the player's controller as the current car in IRDS statistics once all
            // cars exist.
            IRDSStatistics.SetCurrentCar(carController);

            IRDSCarCamera cameras = IRDSManager.instance.GetComponentInChildren<IRDSCarCamera>();
            cameras.ChangeToPlayerCar();
        }

        private void CreatePlayerCar(CarInfo carInfo)
        {
            GameObject prefab = GetPlayerCarPrefab(carInfo);
            // The player car is configured before its upgrades are applied. Its controller is left
            // disabled until AllowRacing.
            carController = IRDSPlaceCars.instance.AddNewCar(prefab,false);
            InitIrds();

            Upgrader.UpgradeCar(carController.gameObject,carInfo);
        }

        private void InitIrds()
        {
            IRDSCarSize carSize = carController.GetCarSize();
            ConfigureRespawn();
            SetControls();
            ConfigureHud();


            carController.autoSteering = false;
            carController.IsPlayer = true;
            carController.enabled = false;
        }

        /// <summary>
        /// Resets the start counter, starts the race, then enables the three components left off or
        /// set up during CreatePlayerCar.
        /// </summary>
        public void AllowRacing()
        {
            IRDSStatistics.instance.startCounterTime = 0;
            IRDSStatistics.instance.StartTheRace();

            carController.enabled = true;
            controls.enabled = true;
            carInput.enabled = true;
        }

        private void ConfigureHud()
        {
            InitSpeedometer();
            InitTurbometer();
            InitDriftMonitor();
        }

        /// <summary>
        /// Each HUD widget is optional. When the scene lacks it, that binding is skipped.
        /// </summary>
        private void InitSpeedometer()
        {
            IRDSUISpeedo speedo = FindObjectOfType<IRDSUISpeedo>();
            if (speedo != null)
            {
                IRDSCarControllInput controllInput = carController.GetComponent<IRDSCarControllInput>();
                speedo.targetCar = controllInput;
            }
        }

        private void InitTurbometer()
        {
            IRDSUITurbo turbometer = FindObjectOfType<IRDSUITurbo>();
            if (turbometer)
            {
                IRDSDrivetrain drivetrain = carController.GetComponent<IRDSDrivetrain>();
                turbometer.targetCar = drivetrain;
            }
        }

        private void InitDriftMonitor()
        {
            driftCounter = FindObjectOfType<DriftCounter>();
            if (driftCounter)
            {
                driftCounter.Init(ref carController);
            }
        }

        private void ConfigureRespawn()
        {
            // The car respawns at a waypoint, using the level's unstuck time and an out-of-limit
            // distance of 15. Waypoint navigation is enabled for the player car too.
            carController.SetUnstuckTime(levelSettings.unstuckTime);
            carController.respawn = true;
            carController.respawnAtWP = true;

            // The handler only logs the respawn.
            carController.onRespawn += OnRespawn;
            carController.respawnOutOfLimitMaxDistance = 15;
            IRDSNavigateTWaypoints nav = carController.GetComponent<IRDSNavigateTWaypoints>();
            nav.enabled = true;
        }


        private void LogThrottleData()
        {
            IRDSCarControllInput drive = carController.GetComponent<IRDSCarControllInput>();
            float throttle = drive.GetThrottleInput();
        }

        private void LogRespawnData()
        {
            Debug.Log("Player enabled: " + carController.enabled);
            Debug.Log("Always respawn: " + carController.alwaysRespawn);
            Debug.Log("Can race: " + IRDSStatistics.GetCanRace());
            Debug.Log("Respawn speed: " + carController.respawnSpeed);
            Debug.Log("Respawn:" + carController.respawn);
            Debug.Log("Respawn at WP: " + carController.respawnAtWP);
            Debug.Log("Max distance from track: " + carController.respawnOutOfLimitMaxDistance);
        }

        void OnRespawn()
        {
            Debug.Log("Respawn called on player");
        }


        private void SetControls()
        {
            controls = carController.GetComponent<IRDSPlayerControls>();

            // Mobile controls are always chosen here. The input component is turned off until
            // AllowRacing.
            UseMobileControls();

            controls.enabled = true;

            carInput = carController.GetComponent<IRDSCarControllInput>();
            carInput.enabled = false;
        }

        private void UsePcControls()
        {
            carController.autoThrottle = true;
            Debug.Log("Using keyboard controls");
            controls.controlType = IRDSPlayerControls.ControlType.Keyboard;
        }


        private void UseMobileControls()
        {
            carController.autoThrottle = true;
            // alwaysRespawn set here is cleared again in OnRaceOver.
            carController.alwaysRespawn = true;
            controls.controlType = IRDSPlayerControls.ControlType.Mobile;

            UseSelectedSteeringLayout();
        }

        /// <summary>
        /// Public layout setter used during car setup. It only sets the index and updates the HUD,
        /// without clearing or re-initialising inputs.
        /// </summary>
        public void UseSelectedSteeringLayout()
        {
            Debug.Log("Setting controls");

            ControlsType controlsType = SettingsArchivist.ReadControls();

            controls.mobileControlSelected = (int)controlsType;

            hud.DisplaySelectedControlsLayout(controlsType);
        }

        private void CreateOponent(int oppponentNumber)
        {
            // A non-null opponents list means every opponent comes from it. Otherwise each one is
            // a random car.
            if (raceInfo.opponents!=null)
            {
                CreatePredefinedOpponent(oppponentNumber);
            }
            else
            {
                Debug.Log("Creating random oponent number: " + oppponentNumber);
                CreateRandomOponent();
            }

        }

        private void CreatePredefinedOpponent(int oppponentNumber)
        {
            // opponentNumber runs from 0 to 2, so the list needs at least three entries or this
            // throws.
            OpponentInfo opponent = raceInfo.opponents[oppponentNumber];
            GameObject carPrefab = PickAiCarPrefab(opponent.car);
            EnableAI(carPrefab,opponent);
        }

        private void EnableAI(GameObject carPrefab, OpponentInfo opponent)
        {
            Debug.Log("Creating dirver: " + opponent.name);
            // Every AI car is added with a blue color and a null last argument, then enabled
            // together with its waypoint navigation.
            IRDSCarControllerAI driver = IRDSPlaceCars.instance.AddNewAICar(carPrefab, Color.blue, opponent.name, null);
            Debug.Log("Created player:" + driver.driverName);

            driver.enabled = true;

            IRDSNavigateTWaypoints nav = driver.GetComponent<IRDSNavigateTWaypoints>();
            nav.enabled = true;
        }

        private void CreateRandomOponent()
        {
            // Three tracks share a tier: tracks 0 to 2 give tier 0, and tracks 9 to 11 give tier
            // 3. Track 12 or higher gives tier 4, which GetCarBoundsPerRaceTier does not contain.
            int tier = raceInfo.trackIndex / 3;
            Pair<int, int> bounds = GetCarBoundsPerRaceTier(tier);
            // Example: tier 2 gives bounds (2, 5). Random.Range(2, 6) then picks a model id from 2
            // to 5.
            GameObject carPrefab = PickRandomAiCarPrefabFrpmPool(bounds.First, bounds.Second + 1); // +1 for max exclusive

            EnableAI(carPrefab);
        }

        private void EnableAI(GameObject carPrefab)
        {
            // Random opponents all share one fixed driver name.
            IRDSCarControllerAI driver = IRDSPlaceCars.instance.AddNewAICar(carPrefab, Color.blue, "R. Lopez", null);

            driver.enabled = true;

            IRDSNavigateTWaypoints nav = driver.GetComponent<IRDSNavigateTWaypoints>();
            nav.enabled = true;
        }

        private GameObject PickAiCarPrefab(CarInfo car)
        {
            PlayerData data = Manager.Get<PlayerData>();
            return data.carMap.GetModelById(car.model.id);
        }

        private GameObject PickRandomAiCarPrefabFrpmPool(int min, int max)
        {
            PlayerData data = Manager.Get<PlayerData>();
            // The random index is cast straight to a ModelId, so the range must only cover ids
            // that exist in carMap.
            int randomCarIndex = UnityEngine.Random.Range(min, max);
            return data.carMap.GetModelById((CarModel.ModelId)randomCarIndex);
        }

        /// <summary>
        /// Gives the inclusive minimum and maximum car model ids per tier. A tier outside 0 to 3
        /// throws KeyNotFoundException.
        /// </summary>
        private Pair<int, int> GetCarBoundsPerRaceTier(int tier)
        {
            Dictionary<int, Pair<int, int>> bounds = new Dictionary<int, Pair<int, int>>()
                {
                    {0, new Pair<int, int>(0, 1) },
                    {1, new Pair<int, int>(1, 3) },
                    {2, new Pair<int, int>(2, 5) },
                    {3, new Pair<int, int>(3, 7) }
                };
            return bounds[tier];
        }
        #endregion

        #region helper methods

        private GameObject GetPlayerCarPrefab(CarInfo playerCarInfo)
        {
            PlayerData data = Manager.Get<PlayerData>();
            return data.carMap.GetModelById(playerCarInfo.model.id);
        }

        private CarInfo GetPlayerCarData()
        {
            var data = Manager.Get<PlayerData>();
            return data.CurrentlySelectedCar;
        }

        /// <summary>
        /// Like UpdateSettingsOnUnfreeze, this needs the current state to be a RaceState.
        /// </summary>
        private RaceInfo LoadRaceInfo()
        {
            var sm = Manager.Get<StateMachineManager>();
            var raceState = (sm.currentState as RaceState);
            return raceState.raceInfo;
        }


        #endregion
    }
}
