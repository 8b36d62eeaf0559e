/*
 * End-of-tournament reward screen. StartState wires the buttons, takes the finished championship
 * from the parameters and ranks it with Standings. It then finds the player's place by name,
 * awards medals, and looks up the cash reward for that championship index and place. Finally it
 * writes the labels and adds the reward to the player's cash. The ok button pops this state, and
 * the get-more button offers a rewarded ad.
 */
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Racer.Level;
using Racer.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace States {
	public class TournamentRewardsState : BaseUIState<TournamentRewardsStateConnector> {
        ChampionshipStats tournament;
        Code.Racer.Standings standings;

		public override void StartState(StartParameter parameter) {
			base.StartState(parameter);
            WireButtons();
            tournament = TournamentRewardStateParams.FromStartParameter(parameter).championship;
            standings = new Code.Racer.Standings(tournament);
            var playerName = Manager.Get<Code.Racer.PlayerData>().playerInfo.name;
			// The place is looked up by player name, so it depends on the name in player info
			// matching an entry in the standings.
			var position = standings.GetPosition(playerName);
			AwardMedals(position, tournament.championshipIndex);    
            var reward = SettingsArchivist.GetTournamentReward(tournament.championshipIndex, position);
            FillData(playerName, position, reward);
            CollectReward(reward);
		}

        private void AwardMedals(int position, int championshipIndex){
			var playerData = Manager.Get<Code.Racer.PlayerData>();
			playerData.AwardMedals(championshipIndex, position);
        }

        private void WireButtons() {
            this.connector.getMoreButton.onClick.AddListener(OnGetMoreButton);
            this.connector.okButton.onClick.AddListener(OnOkButton);
        }

        private void CollectReward(int reward) {
            var playerData = Manager.Get<Code.Racer.PlayerData>();
            playerData.playerInfo.cash += reward;
            // Marks the championship stats object from the parameters as paid out.
            this.tournament.rewardCollected = true;
        }

        private void FillData(string playerName, int position, int reward) {
            FillCongratulations(position);
            FillReward(reward);
        }

		private void FillReward(int reward) {
			// Shows the amount with a trailing dollar sign, e.g. 500 becomes "REWARD: 500$".
			this.connector.rewardLabel.text = $"REWARD: {reward}$";
		}

		private void FillCongratulations(int place) {
			// The suffix comes from RaceSummary.Ordinal and is appended directly after the number.
			var order = Code.Racer.UI.RaceSummary.Ordinal(place);
			var text = $"Congratulations!\nYou have finished tournament at {place}{order} place!";
			this.connector.congratulationText.text = text;
		}

        /// <summary>
        /// Pays the same reward a second time once the ad has been watched to its end. Hiding the
        /// button keeps this to one bonus per screen.
        /// </summary>
        public void OnGetMoreButton() {
            var playerData = Manager.Get<Code.Racer.PlayerData>();
            var position = standings.GetPosition(playerData.playerInfo.name);
            var rewardValue = SettingsArchivist.GetTournamentReward(tournament.championshipIndex, position);

            // Place and reward are computed the same way as in StartState, so for unchanged
            // standings the bonus equals the first payment. The label then shows the doubled
            // total, e.g. 500 paid plus 500 is shown as 1000.
            Bought.IntegrationsManager.Instance.ShowRewardedAd(() => {
                playerData.playerInfo.cash += rewardValue;
                this.connector.getMoreButton.gameObject.SetActive(false);
                this.FillReward(2*rewardValue);
            });
        }

        public void OnOkButton() {
            Manager.Get<StateMachineManager>().PopState();
        }
    }

	public class TournamentRewardsStateConnector: UIConnector {
		public Button getMoreButton;
        public Button okButton;
        public Text rewardLabel;
        public Text congratulationText;
	}
}
