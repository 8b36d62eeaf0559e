/*
 * Drives the screen shown between races of a championship. Start reads the current
 * ChampionshipState's data (championship, track and chosen car) and the player's stats for that
 * championship. It then shows either the play or the finish button, depending on whether the
 * championship is finished, and initialises the track display and the summary. The button handlers
 * reset the stats and pop the state when leaving, push the options state, or hand a RaceState the
 * race built from the stored track and opponents. Every display call goes through the connector
 * fetched in Awake.
 */
namespace Code.Racer.UI
{
    using Code.Racer.Car;
    using States;
    using Common.Managers;
    using global::Racer.Level;
    using UnityEngine;

    public class ChampionshipScreen : MonoBehaviour
    {
        private ChampionshipStateConnector connector;
        private CarInfo car;
        private ChampionshipDescription champDescription;
        private TrackDescription trackDescription;
        private PlayerData player;
        private ChampionshipStats stats;

        public void Awake()
        {
            this.connector = this.gameObject.GetComponent<ChampionshipStateConnector>();
        }

        internal void Refresh()
        {
            // Stats are read again by index before the summary is refreshed, so the summary gets
            // the current entry; player and champDescription are only set once Start has run
            // LoadData.
            this.stats = this.player.championships[this.champDescription.index];
            this.connector.summary.Refresh(this.stats);
        }

        public void Start()
        {
            // LoadData must come first, because ChooseDisplayedButton reads stats and the display
            // needs trackDescription.
            this.LoadData();
            this.ChooseDisplayedButton();
            this.connector.display.Init(this.trackDescription);
            this.connector.display.MakeInactive();
            this.connector.summary.Init(this.stats);
        }

        private void ChooseDisplayedButton()
        {
            // Exactly one of the two buttons ends up active: the finish button when finished,
            // otherwise the play button.
            if (stats.finished)
            {
                this.HidePlayButton();
                this.DisplayFinishedButton();
            }
            else
            {
                this.HideFinishedButton();
                this.DisplayPlayButton();
            }
        }

        public void OnFinishedChampionship()
        {
            // The stats are reset before the state is popped, so the next visit starts the
            // championship over.
            this.stats.ResetChampionship();
            Manager.Get<StateMachineManager>().PopState();
        }

        private void HidePlayButton()
        {
            this.connector.playButton.gameObject.SetActive(false);
        }

        private void HideFinishedButton()
        {
            this.connector.finishButton.gameObject.SetActive(false);
        }

        private void DisplayFinishedButton()
        {
            this.connector.finishButton.gameObject.SetActive(true);
        }

        private void DisplayPlayButton()
        {
            this.connector.playButton.gameObject.SetActive(true);
        }

        public void OnBackButton()
        {
            // A finished championship is reset on the way out; an unfinished one is left as it is,
            // so its progress stays.
            if (this.stats.finished)
            {
                this.OnFinishedChampionship();
                return;
            }
            Manager.Get<StateMachineManager>().PopState();
        }

        public void OnOptionsButton()
        {
            Manager.Get<StateMachineManager>().PushState<OptionsState>(null);
        }

        /// <summary>
        /// Both branches reset the stats and pop the state, so retrying discards progress whether
        /// or not the championship is finished.
        /// </summary>
        public void OnRetryChampionshipButton()
        {
            if (this.stats.finished)
            {
                this.OnFinishedChampionship();
            }
            else
            {
                this.stats.ResetChampionship();
                Manager.Get<StateMachineManager>().PopState();
            }
        }

        public void OnRaceStart()
        {
            // The RaceInfo combines the track and championship indices, the track's scene and the
            // championship's opponents, and is passed together with the chosen car.
            var raceInfo = new RaceInfo();
            raceInfo.trackIndex = this.trackDescription.index;
            raceInfo.championshipIndex = this.champDescription.index;
            raceInfo.sceneId = this.trackDescription.sceneId;
            raceInfo.opponents = this.stats.opponents;
            var state = Manager.Get<StateMachineManager>();
            var raceStartParams = new RaceStateParams(this.car, raceInfo);
            state.SetState<RaceState>(raceStartParams);
        }

        private void LoadData()
        {
            var state = Manager.Get<StateMachineManager>();
            // The current state must be a ChampionshipState; otherwise the cast yields null and
            // the next line throws.
            var championshipState = state.currentState as ChampionshipState;
            this.champDescription = championshipState.data.championshipDescription;
            this.trackDescription = championshipState.data.trackDescription;
            this.car = championshipState.data.chosenCar;
            this.player = Manager.Get<PlayerData>();
            this.stats = this.player.championships[this.champDescription.index];
        }
    }
}
