namespace Racer.UI
{
    using Code.Racer;
    using Code.Racer.Car;
    using Code.Racer.UI;
    using Common.Managers;
    using global::States;
    using UnityEngine;

    /// <summary>
    /// The car selection screen, beside CarSelectionStateConnector. The player walks through all cars;
    /// an owned car that is shown becomes the selected car, the one that races and gets upgrades.
    /// </summary>
    public class CarSelection : MonoBehaviour
    {
        public CarPreview carPreview;
        public CarStatsDisplay statsDisplay;

        private CarSelectionStateConnector connector;
        private PlayerData data;
        private int shownCar;

        private void Awake()
        {
            this.connector = this.GetComponent<CarSelectionStateConnector>();
            this.data = Manager.Get<PlayerData>();
            this.connector.trackSelectionButton.onClick.AddListener(this.OnTrackSelection);
            this.connector.upgradesButton.onClick.AddListener(this.OnUpgrades);
            this.connector.buyCarButton.onClick.AddListener(this.OnBuyCar);
        }

        private void Start()
        {
            this.shownCar = this.data.playerInfo.selectedCar;
            this.UpdateDisplayedData();
            this.ShowUncollectedTournamentReward();
        }

        private void ShowUncollectedTournamentReward()
        {
            var tournament = this.data.GetFinishedTournament();
            if (tournament != null)
            {
                var stateMachine = Manager.Get<StateMachineManager>();
                stateMachine.PushState<TournamentRewardsState>(new TournamentRewardStateParams(tournament));
            }
        }

        public void UpdateDisplayedData()
        {
            var car = this.ShownCar();
            this.connector.carNameText.text = car.model.id.ToString();
            this.carPreview.ChangeModel(this.data.carMap.GetModelById(car.model.id));
            this.statsDisplay.DisplayCarStats(car);
            this.connector.cash.UpdateCash();
            this.DisplayOwnership(car);
        }

        /// <summary>
        /// Only a car that the player does not own shows the overlay, its price and its star
        /// requirement as "stars held/stars required".
        /// </summary>
        private void DisplayOwnership(CarInfo car)
        {
            this.connector.overlay.gameObject.SetActive(!car.owned);
            this.connector.buyCarButton.gameObject.SetActive(!car.owned);
            this.connector.requiredStarsText.gameObject.SetActive(!car.owned);
            if (!car.owned)
            {
                this.connector.buyButtonText.text = Settings.SettingsArchivist.GetCarPrice(car.model.id).ToString();
                var required = Settings.SettingsArchivist.GetCarRequirement(car.model.id);
                this.connector.requiredStarsText.text = string.Format("{0}/{1}", this.data.AquiredStars(), required);
            }
        }

        public void OnNextCar()
        {
            this.ShowCar((this.shownCar + 1) % this.data.playerInfo.allCars.Length);
        }

        public void OnPreviousCar()
        {
            var count = this.data.playerInfo.allCars.Length;
            this.ShowCar((this.shownCar + count - 1) % count);
        }

        private void ShowCar(int index)
        {
            this.shownCar = index;
            if (this.ShownCar().owned)
            {
                this.data.SelectedCarNumber = index;
            }
            this.UpdateDisplayedData();
        }

        private CarInfo ShownCar()
        {
            return this.data.playerInfo.allCars[this.shownCar];
        }

        /// <summary>
        /// Races and upgrades are for the selected car, and only an owned car becomes selected.
        /// </summary>
        private void OnTrackSelection()
        {
            var stateMachine = Manager.Get<StateMachineManager>();
            stateMachine.PushState<TrackSelectionState>(new RaceStateParams(this.data.CurrentlySelectedCar));
        }

        private void OnUpgrades()
        {
            Manager.Get<StateMachineManager>().PushState<UpgradeState>();
        }

        /// <summary>
        /// The player needs both the star requirement and the price; otherwise nothing is bought or paid.
        /// </summary>
        private void OnBuyCar()
        {
            var car = this.ShownCar();
            var price = Settings.SettingsArchivist.GetCarPrice(car.model.id);
            var enoughStars = this.data.AquiredStars() >= Settings.SettingsArchivist.GetCarRequirement(car.model.id);
            if (car.owned || !enoughStars || this.data.playerInfo.cash < price)
            {
                return;
            }
            this.data.playerInfo.cash -= price;
            car.owned = true;
            this.data.SelectedCarNumber = this.shownCar;
            this.data.Save();
            this.UpdateDisplayedData();
        }
    }
}
