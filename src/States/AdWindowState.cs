/*
 * Shows a dialog that offers a rewarded ad. Cancel pops the state. Watch Ad requests the ad and
 * pops the state right away. The cash reward is added and saved inside the ad's completion
 * callback.
 */
using System;
using Code.Racer;
using Common.Managers;
using Common.Utils;
using Bought;
using Common.Managers.States;
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Racer.Settings;

namespace States
{
    public class AdWindowState : BaseUIState<AdWindowStateConnector>
    {
        public override void StartState(StartParameter parameter)
        {
            base.StartState(parameter);
            WireButtons();
        }

        private void WireButtons()
        {
            // Each StartState adds these listeners to the connector's buttons.
            connector.CancelButton.onClick.AddListener(OnCancelButton);
            connector.WatchAdButton.onClick.AddListener(OnShowAd);
        }

        public void OnCancelButton()
        {
            StateMachineManager sm = Manager.Get<StateMachineManager>();
            
            sm.PopState();
        }

        public void OnShowAd()
        {
            // The reward is paid only once the ad has been watched to its end.
            IntegrationsManager.Instance.ShowRewardedAd(() =>
            {
                PlayerData playerData = Manager.Get<PlayerData>();
                // The reward amount comes from the rewards settings. The cash is saved right away,
                // so it persists even if the game closes afterwards.
                playerData.playerInfo.cash += SettingsArchivist.GetAdReward();
                playerData.Save();
            });

            // The state is popped without waiting for the ad. The callback uses only managers and
            // static settings, not this state, so it can still pay out afterwards.
            StateMachineManager sm = Manager.Get<StateMachineManager>();
            sm.PopState();
        }
    }


    public class AdWindowStateConnector : UIConnector
    {
        /// <summary>
        /// Wired in WireButtons: WatchAdButton to OnShowAd and CancelButton to OnCancelButton.
        /// </summary>
        public Button WatchAdButton;
        public Button CancelButton;


        void Awake()
        {

        }
    }
}
