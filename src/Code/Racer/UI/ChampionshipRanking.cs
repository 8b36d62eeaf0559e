/*
 * Builds the visible standings for a championship: it turns ChampionshipStats into Standings and
 * instantiates one RankingRow per entry under content. Refresh destroys the existing rows before
 * rebuilding, so the list is replaced rather than appended to.
 */
namespace Code.Racer.UI
{
    using System.Collections.Generic;
    using global::Racer.Level;
    using UnityEngine;

    public class ChampionshipRanking : MonoBehaviour
    {
        public RankingRow rowPrefab;
        public GameObject content;

        internal void Init(ChampionshipStats stats)
        {
            var finalStandings = new Standings(stats);
            this.DisplayStandings(finalStandings);
        }

        internal void Refresh(ChampionshipStats stats)
        {
            // Without clearing first, each refresh would add a second full set of rows below the
            // old ones.
            this.DestroyContent();
            this.Init(stats);
        }

        private void DestroyContent()
        {
            var rows = this.content.GetChildrenComponent<RankingRow>();
            foreach (var row in rows)
            {
                Destroy(row.gameObject);
            }
        }

        private void DisplayStandings(Standings finalStandings)
        {
            // Rows are created in the order of the Standings data, so display order follows that
            // order.
            foreach (var entry in finalStandings.data)
            {
                var display = Instantiate(this.rowPrefab, this.content.transform);
                var rankingRow = display.GetComponent<RankingRow>();
                rankingRow.Display(entry);
            }
        }

        /// <summary>
        /// The player is added after the opponents and places follow list order without sorting,
        /// e.g. with three opponents the player gets position 4.
        /// </summary>
        private List<TournamentResultEntry> CalculateStandings(TournamentResultEntry playerResult, TournamentResultEntry[] oppoentResults)
        {
            var raceResults = new List<TournamentResultEntry>(oppoentResults);
            raceResults.Add(playerResult);
            this.AssignPlaces(ref raceResults);
            return raceResults;
        }

        /// <summary>
        /// TournamentResultEntry is a struct, so each entry is written back after being changed;
        /// changing the local copy alone would not update the list.
        /// </summary>
        private void AssignPlaces(ref List<TournamentResultEntry> standings)
        {
            // Positions are one-based: the first entry gets 1.
            for (int i = 0; i < standings.Count; i++)
            {
                var entry = standings[i];
                entry.position = i + 1;
                standings[i] = entry;
            }
        }
    }
}
