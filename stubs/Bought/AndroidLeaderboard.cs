// Stand-in for the bought leaderboard service: an entry is only logged.
using Code.Racer;
using UnityEngine;

namespace Bought
{
    public class AndroidLeaderboard
    {
        public void AddNewEntry(int track, RaceTime time)
        {
            Debug.Log("Leaderboard stand-in: track " + track + ", time " + time);
        }
    }
}
