/*
 * Shows the results screen after a race and records them. Start reads the car, race info and
 * player controller from the current RaceOverState. It then fills the labels and stores the
 * result, either as a single race (cash reward and leaderboard entry) or as a championship round
 * (points, with retry hidden). It saves the player data and pushes either a Rate Us window or an
 * ad. Buttons on the screen call the public methods to retry, leave, or double the cash reward
 * through a rewarded ad.
 */
using Bought;
using Code.Racer.Car;
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using UnityEngine.UI;
using States;

namespace Code.Racer.UI
{
    public class RaceSummary : MonoBehaviour
    {
        private CarInfo chosenCar;
        private IRDSCarControllerAI playerController;
        private RaceOverStateConnector connector;
        private global::Racer.Level.RaceInfo raceInfo;
        private PlayerData data;


        /// <summary>
        /// Init must run first because every later step reads the fields it sets. The save comes
        /// after the result has been recorded.
        /// </summary>
        private void Start()
        {
            Init();
            if (raceInfo.IsChampionship())
            {
                PerformChampionshipRaceSummary();
            }
            else
            {
                PerformRaceSummary();
            }
            data.Save();
            DisplayRateUsOrAd();
        }


        private void Init()
        {
            Debug.Log("RaceSummary Init()");
            connector = GetComponent<RaceOverStateConnector>();
            data = Manager.Get<PlayerData>();
            var stateMachine = Manager.Get<StateMachineManager>();
            // The current state must be a RaceOverState; otherwise the cast gives null and the
            // next line throws.
            var state = stateMachine.currentState as RaceOverState;

            chosenCar = state.raceOverStateParams.selectedCar;
            raceInfo = state.raceOverStateParams.raceInfo;
            playerController = state.raceOverStateParams.carController;
        }


        /// <summary>
        /// The labels are filled before AddRaceResult, so the new-best checks in FillTime and
        /// FillBestLap compare this race against the records stored before it.
        /// </summary>
        private void PerformRaceSummary()
        {
            FillRaceStats();
            var place = playerController.racePosition;
            var raceTime = new RaceTime(playerController.GetTotalTime());
            var social = Manager.Get<SocialPlatformManager>();
            var androidLeader = new AndroidLeaderboard();
            androidLeader.AddNewEntry(raceInfo.trackIndex, raceTime);

            var bestLap = new RaceTime(playerController.GetFastestLapTime());

            // The cash is granted here, and the amount matches what FillCash showed, since both
            // use the track index and finishing place.
            data.AwardCashForFinishedRace(raceInfo.trackIndex, place);
            data.AddRaceResult(raceInfo, place, raceTime, bestLap);
        }


        /// <summary>
        /// Runs in place of PerformRaceSummary for championship races. It shows points instead of
        /// cash, stores the result both as a normal race and as a championship round, and gives no
        /// cash here.
        /// </summary>
        private void PerformChampionshipRaceSummary()
        {
            var place = playerController.racePosition;
            var totalTime = new RaceTime(playerController.GetTotalTime());
            var fastestLap = new RaceTime(playerController.GetFastestLapTime());

            // As in the single-race path, the stats are filled before the results are saved, so
            // the new-best flags reflect the earlier records.
            FillChampionshipStats();

            SaveRaceResult();
            SaveChampionshipRaceResult(place, totalTime);

            // Retry is removed, so a championship round cannot be replayed from this screen.
            HideRetryButtton();
        }


        private void HideRetryButtton()
        {
            connector.retryButton.gameObject.SetActive(false);
        }


        private void SaveRaceResult()
        {
            var place = playerController.racePosition;
            var totalTime = new RaceTime(playerController.GetTotalTime());
            var fastestLap = new RaceTime(playerController.GetFastestLapTime());
            data.AddRaceResult(raceInfo, place, totalTime, fastestLap);
        }


        private void SaveChampionshipRaceResult(int position, RaceTime time)
        {
            data.AddChampionshipRaceResult(raceInfo, time, position);
        }


        private void FillRaceStats()
        {
            FillPlaceLabel();
            FillTime();
            FillBestLap();
            FillCash();
        }
        

        private void FillChampionshipStats()
        {
            FillPlaceLabel();
            FillTime();
            FillBestLap();
            FillScore();
        }


        /// <summary>
        /// Shows the points for the finishing place and switches the score panel on and the cash
        /// panel off. FillCash does the reverse.
        /// </summary>
        private void FillScore()
        {
            var place = playerController.racePosition;
            connector.score.text = PlayerData.GetPointsForPlace(place).ToString();

            connector.CashPanel.gameObject.SetActive(false);
            connector.ScorePanel.gameObject.SetActive(true);
        }
        
        
        private void FillCash()
        {
            var amount = GetRewardAmount();
            connector.cashLabel.text = amount.ToString();

            connector.CashPanel.gameObject.SetActive(true);
            connector.ScorePanel.gameObject.SetActive(false);
        }
        
        
        /// <summary>
        /// Looks up the reward from settings by track and place. GetMoreCash also uses it, so the
        /// ad bonus equals the race reward.
        /// </summary>
        private int GetRewardAmount()
        {
            var place = playerController.racePosition;
            return global::Racer.Settings.SettingsArchivist.GetRaceReward(raceInfo.trackIndex, place);
        }
        

        private void FillBestLap()
        {
            connector.lap.text = playerController.GetFastestLapTimeString();
            var fastestLap = new RaceTime(playerController.GetFastestLapTime());
            // Checked against the stored records for this track before the current result is
            // added.
            var showNewBestLap = data.IsFastestLap(raceInfo.trackIndex, fastestLap);
            connector.newBestLap.gameObject.SetActive(showNewBestLap);
        }


        private void FillTime()
        {
            connector.time.text = playerController.GetTotalTimeString();
            var totalTime = new RaceTime(playerController.GetTotalTime());
            var showNewBestTime = data.IsFastestTime(raceInfo.trackIndex, totalTime);
            connector.newBestTime.gameObject.SetActive(showNewBestTime);
        }


        private void FillPlaceLabel()
        {
            connector.placeLabel.text = FormatPlaceStr(playerController.racePosition);
        }


        /// <summary>
        /// For example, place 2 gives "2nd place".
        /// </summary>
        private string FormatPlaceStr(int place)
        {
            var label = place.ToString();
            label += Ordinal(place);
            label += " place";
            return label;
        }


        /// <summary>
        /// Only 1, 2 and 3 get their own suffix. Every other value, including 0, 11 and 22, gets
        /// "th".
        /// </summary>
        public static string Ordinal(int place)
        {
            switch (place)
            {
                case 1:
                    return "st";
                case 2:
                    return "nd";
                case 3:
                    return "rd";
                default:
                    return "th";
            }
        }
        

        public void LoadCarSelectionScene()
        {
            Manager.Get<SceneLoader>().LoadCarSelectionScene();
        }
        

        public void LoadPreviousScene()
        {
            Debug.Log("Implement me! LoadPreviousScene");
        }


        public void OnMenuButton()
        {
            LoadCarSelectionScene();
        }


        /// <summary>
        /// Exactly one overlay is pushed on top of the summary: the Rate Us window when the
        /// integrations say it is due, otherwise an ad window.
        /// </summary>
        private void DisplayRateUsOrAd()
        {
            if (IntegrationsManager.Instance.HasToShowRateUs())
            {
                DisplayRateUs();
            }
            else
            {
                DisplayAd();
            }
        }


        private void DisplayRateUs()
        {
            var stateMachine = Manager.Get<StateMachineManager>();
            stateMachine.PushState<RateUsState>();
        }

        private void DisplayAd()
        {
            var stateMachine = Manager.Get<StateMachineManager>();
            stateMachine.PushState<AdWindowState>();
        }


        /// <summary>
        /// Pops the top state before replacing the current one with a new race. The race uses the
        /// same car and race info, so the same track is replayed.
        /// </summary>
        public void RetryRace()
        {
            var stateMachine = Manager.Get<StateMachineManager>();
            stateMachine.PopState();
            stateMachine.SetState<States.RaceState>(new RaceStateParams(chosenCar, raceInfo));
        }


        /// <summary>
        /// The reward is computed once, before the ad plays, and the callback uses that value.
        /// </summary>
        public void GetMoreCash()
        {
            var amount = GetRewardAmount();

            // Paid only once the ad has been watched to its end.
            IntegrationsManager.Instance.ShowRewardedAd(() =>
            {
                // The race reward was already paid in PerformRaceSummary. Adding the same amount
                // again makes the total twice the reward, which the label then shows. The button
                // is hidden so the bonus can be claimed only once from this screen.
                data.playerInfo.cash += amount;

                connector.getMoreButton.gameObject.SetActive(false);
                connector.cashLabel.text = (amount * 2).ToString();
            });
        }
    }
}
