/*
 * A leaderboard row that copies a tournament entry's name, position and score into its three text
 * fields.
 */
using Code.Racer.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Racer.UI
{
    public class RankingRow : MonoBehaviour
    {
        public Text name;
        public Text position;
        public Text score;


        /// <summary>
        /// Each of the three fields must be assigned, or setting its text throws.
        /// </summary>
        public void Display(TournamentResultEntry entry)
        {
            name.text = entry.name;
            position.text = entry.position.ToString();
            score.text = entry.score.ToString();
        }
    }
}
