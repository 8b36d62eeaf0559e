/*
 * Shows the player's cash as a plain number in a child Text; the text only changes when UpdateCash
 * is called.
 */
namespace Racer.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CashDisplay : MonoBehaviour
    {
        private Text cash;
        private Code.Racer.PlayerData player;

        public void Awake()
        {
            // Both references are cached here, so UpdateCash depends on Awake having run.
            this.player = Common.Managers.Manager.Get<Code.Racer.PlayerData>();
            this.cash = this.GetComponentInChildren<Text>();
        }

        public void UpdateCash()
        {
            this.cash.text = this.player.playerInfo.cash.ToString();
        }
    }
}
