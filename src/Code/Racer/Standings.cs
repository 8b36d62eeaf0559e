/*
 * Builds a championship leaderboard for the player plus three opponents, where tied scores share a
 * position. The constructor loads the entries, sorts them by descending score, walks them to
 * assign positions, then sorts again by position. GetPosition then looks names up in the result.
 */
using System.Collections.Generic;
using Code.Racer.UI;
using Common.Managers;
using Common.Utils;
using Racer.Level;
using UnityEngine;

namespace Code.Racer
{
    public class Standings
    {
        public List<TournamentResultEntry> data = new List<TournamentResultEntry>();
        /// <summary>
        /// currentPosition, currentScore and equalsFound carry the walk's state from entry to
        /// entry. equalsFound is the size of the current tie group, so the next lower score skips
        /// past all of its members.
        /// </summary>
        int currentPosition = 0;
        int currentScore = 0;

        int equalsFound = 1;

        public Standings(ChampionshipStats stats)
        {
            LoadData(stats);
            CalculateStandings();
        }

        private void CalculateStandings()
        {
            SortByScore();
            AssignPositions();
            SortByPosition();
        }

        private void AssignPositions()
        {
            // Starting at int.MaxValue sends the first entry to AssignNextPosition. Example:
            // scores 50, 50, 30 get positions 1, 1 and 3, because after the tie equalsFound is 2
            // and 1 + 2 = 3.
            currentScore = int.MaxValue;
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].score == currentScore) // same score
                {
                    AssignSamePosition(i);
                }
                else if (data[i].score < currentScore)// lower score (<)
                {
                    AssignNextPosition(i);
                }
                else
                {
                    Debug.Log("SORTING FAILED: should never come here");
                }
            }
        }

        /// <summary>
        /// The first entry with a matching name wins. When no entry matches, it logs an error and
        /// returns -1.
        /// </summary>
        public int GetPosition(string name)
        {
            foreach (var entry in data)
            {
                if (entry.name == name)
                {
                    return entry.position;
                }
            }

            Debug.LogError($"Name {name} not found");
            return -1;
        }

        private void AssignSamePosition(int i)
        {
            equalsFound++;
            UpdatePosition(currentPosition, i);
        }

        private void AssignNextPosition(int i)
        {
            currentPosition += equalsFound;
            equalsFound = 1;

            currentScore = data[i].score;
            UpdatePosition(currentPosition, i);
        }

        private void UpdatePosition(int position, int index)
        {
            var entry = data[index];
            entry.position = position;
            // The entry is written back, since it is a struct and changing a copy would not stick.
            data[index] = entry;
        }

        public void SortByScore()
        {
            // Descending by score. List.Sort is not stable, so the order among tied entries is not
            // fixed.
            data.Sort((a, b) => { return b.score.CompareTo(a.score); });
        }

        public void SortByPosition()
        {
            data.Sort((a, b) => { return a.position.CompareTo(b.position); });
        }

        private void LoadData(ChampionshipStats stats)
        {
            data.Add(GetPlayerResult(stats.championshipIndex));

            // This requires stats.opponents to hold at least three entries.
            for (int i = 0; i < 3; i++)
            {
                data.Add(stats.opponents[i].GetResult());
            }
        }

        public TournamentResultEntry GetPlayerResult(int championshipIndex)
        {
            PlayerData data = Manager.Get<PlayerData>();

            // The position is left at its default here and filled in by AssignPositions.
            return new TournamentResultEntry
            {
                name = data.playerInfo.name,
                score = data.CalculatePlayerPoints(championshipIndex)
            };
        }
    }
}
