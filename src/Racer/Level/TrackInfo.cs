/*
 * Serializable track and championship data: static descriptions plus mutable progress records. A
 * championship owns three consecutive tracks, so its global track index is championshipIndex * 3 +
 * currentRaceIndex.
 */
using System;
using UnityEngine;
using Code.Racer;
using Code.Racer.UI;
using Common.Managers;

namespace Racer.Level
{
	[Serializable]
	public class TrackDescription
	{
		public int index;
		public Sprite preview;
		public string levelName;
		public SceneLoader.SceneId sceneId;
	}

	[Serializable]
	public class TrackInfo
	{
		public int trackIndex;
		public RaceTime bestTimeSeconds;
		public RaceTime bestLapSeconds;
		public int starsGained;
		public bool locked;
	}

	[Serializable]
	public class ChampionshipDescription
	{
		public int index;
		public int firstRaceIndex;
		public string name;
		public Sprite icon;
	}

	[Serializable]
	public class ChampionshipStats
	{
		/// <summary>
		/// These sizes set the length of the per-race arrays and of each opponent's positions.
		/// </summary>
		public const int racesInChampionship = 3;
		public const int numberOfChampionships = 4;

		public int championshipIndex;
		public int currentRaceIndex;
		public RaceTime personalBest;
		public RaceTime highscore;
		public RaceTime[] raceTimes = new RaceTime[racesInChampionship];
		public int[] racePositions = new int[racesInChampionship];
		public OpponentInfo[] opponents = new OpponentInfo[racesInChampionship];
		public bool locked;
		public bool finished;
		public bool rewardCollected;
		public int medals;

		/// <summary>
		/// For example, championship 2 at race 1 gives track 7.
		/// </summary>
		public int GetCurrentTrackIndex()
		{
			return championshipIndex * racesInChampionship + currentRaceIndex;
		}

		/// <summary>
		/// Records the result in the current race slot, then either advances to the next race or
		/// finishes the tournament after the third race.
		/// </summary>
		public void AddRaceResult(RaceTime time, int position)
		{
			raceTimes[currentRaceIndex] = time;
			racePositions[currentRaceIndex] = position;

			FinishRace();
		}

		private void FinishRace()
		{
			if(currentRaceIndex < racesInChampionship - 1)
				++currentRaceIndex;
			else
				FinishTournament();
		}

		public void FinishTournament()
		{
			finished = true;
			UnlockNextTrack();
		}

		/// <summary>
		/// At finish currentRaceIndex is 2, so newIndex is the first track of the next
		/// championship; championship 1 unlocks track 6. Past the last track, nothing is unlocked.
		/// </summary>
		private void UnlockNextTrack()
		{
			int newIndex = GetCurrentTrackIndex() + 1;
			PlayerData data = Manager.Get<PlayerData>(); 
			if(data.tracks.Length > newIndex)
				data.UnlockTrack(newIndex);
		}

		/// <summary>
		/// Zeroes times and positions for all three races, and also each opponent's positions, so
		/// the championship starts over from race 0.
		/// </summary>
		public void ResetChampionship()
		{
			currentRaceIndex = 0;
			finished = false;
			rewardCollected = false;
			for(int i = 0; i < racesInChampionship; i++)
			{
				raceTimes[i] = new RaceTime(0);
				racePositions[i] = 0;
			}
			ResetOpponents();
		}

		private void ResetOpponents()
		{
			foreach(var opponent in opponents)
				opponent.OnRetry();
		}

		/// <summary>
		/// The track index is mapped to a race slot, so track 7 writes slot 1. Only the first
		/// opponent with a matching name is updated, and an error is logged if none matches.
		/// </summary>
		internal void AddOpponentRaceResult(int trackIndex, string name, int position)
		{
			int raceNumber = trackIndex % racesInChampionship;
			foreach(var opponent in opponents)
			{
				if(opponent.name == name)
				{
					opponent.positions[raceNumber] = position;
					return;
				}
			}
			Debug.LogError("driver " + name + " not saved!");
		}
	}
	
	[Serializable]
	public class RaceInfo
	{
		public int trackIndex;
		public int championshipIndex;
		public SceneLoader.SceneId sceneId;
		public OpponentInfo[] opponents;

		/// <summary>
		/// A negative championshipIndex marks a standalone race.
		/// </summary>
		public bool IsChampionship()
		{
			return championshipIndex >= 0;
		}
	}

	[Serializable]
	public class OpponentInfo
	{
		private const int positionCount = ChampionshipStats.racesInChampionship;

		public string name;
		public Code.Racer.Car.CarInfo car;
		public int[] positions = new int[positionCount];

		public void OnRetry()
		{
			for(int i = 0; i < positionCount; i++)
				positions[i] = 0;
		}

		/// <summary>
		/// The opponent's score uses the same points-per-place table as the player's.
		/// </summary>
		public TournamentResultEntry GetResult()
		{
			return new TournamentResultEntry()
			{
				name = name,
				score = PlayerData.CalculateScore(positions)
			};
		}
	}
}
