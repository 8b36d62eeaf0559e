/*
 * Keeps the player's profile, per-track records and championship stats. Init loads each from
 * SettingsArchivist and falls back to defaults or the inspector-assigned arrays. Race results
 * enter through AddRaceResult: a top-three finish awards stars and unlocks the next track or
 * championship, and faster times replace the stored records. Championship results are forwarded to
 * the matching ChampionshipStats. Save hands persistence back to SettingsArchivist.
 */
using UnityEngine;
using Common.Managers;
using Racer.Settings;
using Racer.Level;
using Code.Racer;

namespace Code.Racer
{	
	public class PlayerData : Manager
	{
		public PlayerInfo playerInfo;
		public global::Racer.Level.TrackInfo[] tracks;
		public ChampionshipStats[] championships;
		public Car.CarIdToPrefabMap carMap;

		/// <summary>
		/// The player data is loaded before the tracks. If no championship data is saved, the
		/// existing array is kept.
		/// </summary>
		public override void Init()
		{
			InitPlayerData();
			InitTrackData();
			championships = SettingsArchivist.LoadChampionshipData() ?? championships;
			carMap = GetComponent<Car.CarIdToPrefabMap>();
		}

		private void InitTrackData()
		{
			var trackData = SettingsArchivist.LoadTracksInfo();
			if(trackData != null)
				tracks = trackData;
			else
				InitTracks();
		}

		private void InitPlayerData()
		{
			PlayerInfo savedData = SettingsArchivist.LoadPlayerInfo();
			
			if(savedData != null)
				playerInfo = savedData;
			else
				SetDefaultValues();
		}

		/// <summary>
		/// Writes into the existing playerInfo object rather than creating one, so that object must
		/// already be assigned.
		/// </summary>
		private void SetDefaultValues()
		{
			playerInfo.cash = 100;
			playerInfo.name = "Player";
		}

		/// <summary>
		/// Used when nothing is saved. It keeps the existing tracks array and resets only each
		/// track's best times.
		/// </summary>
		private void InitTracks()
		{
			foreach(var track in tracks)	
			{
				track.bestLapSeconds = new RaceTime();
				track.bestTimeSeconds = new RaceTime();
			}
		}

		public void Save()
		{
			SettingsArchivist.SavePlayerInfo();
			SettingsArchivist.SaveTrackInfo();
			SettingsArchivist.SaveChampionshipInfo();
		}	

		/// <summary>
		/// Indexes allCars with selectedCar, so selectedCar must be a valid index into that array.
		/// </summary>
		public Car.CarInfo CurrentlySelectedCar
		{
			get { return playerInfo.allCars[playerInfo.selectedCar]; }
			set { playerInfo.allCars[playerInfo.selectedCar] = value; }
		}

		public Car.CarInfo CarInfoCopy()
		{
			return new Car.CarInfo(CurrentlySelectedCar);
		}		

		public int SelectedCarNumber
		{
			set { playerInfo.selectedCar = value; }
		}

		/// <summary>
		/// Uses the same 4 - position formula as stars. Medals are overwritten, not kept at a
		/// maximum, so a later worse result lowers them.
		/// </summary>
		internal void AwardMedals(int championshipIndex, int position)
		{
			championships[championshipIndex].medals = 4 - position;
		}

		public void AddChampionshipRaceResult(RaceInfo race, RaceTime time, int position)
		{
			championships[race.championshipIndex].AddRaceResult(time, position);
		}

		/// <summary>
		/// The star check and unlock run only for positions 1 to 3. The time records are checked on
		/// every call.
		/// </summary>
		public void AddRaceResult(RaceInfo raceInfo, int position, RaceTime time, RaceTime lapTime)
		{
     		CheckifRaceAcomplished(raceInfo.trackIndex, position);        	
		    CheckForBestTime(raceInfo.trackIndex, time);
		    CheckForBestLapTime(raceInfo.trackIndex, lapTime);
		}

		internal int AquiredStars()
		{
			int stars = 0;
			foreach(var track in tracks)
				stars += track.starsGained;
			return stars;
		}

		private void CheckifRaceAcomplished(int trackIndex, int position)
		{
			if(position <= 3)
			{
				AwardStars(trackIndex, position);
				OnTrackAccomplished(trackIndex);
			}
		}

		/// <summary>
		/// 1st gives 3 stars, 2nd gives 2 and 3rd gives 1. A lower count never replaces a higher
		/// one already earned.
		/// </summary>
		private void AwardStars(int trackIndex, int position)
		{
			int stars = 4 - position;
			Debug.Log("StarsGained: " + stars);
			if(tracks[trackIndex].starsGained < stars) tracks[trackIndex].starsGained = stars;
		}

		public RaceTime GetBestTime(int track)
		{
			return tracks[track].bestTimeSeconds;
		}

		public RaceTime GetBestLapTime(int track)
		{
			return tracks[track].bestLapSeconds;
		}

		private void CheckForBestPosition(int trackIndex, int position)
		{			
			if(tracks[trackIndex].starsGained > position)
				tracks[trackIndex].starsGained = position;
		}	

		private void CheckForBestTime(int trackIndex, RaceTime time)
		{
			if(IsFastestTime(trackIndex, time))
				tracks[trackIndex].bestTimeSeconds = time;
		}

		internal void SaveOpponentChampionshipRaceResult(int championshipIndex, int trackIndex, string name, int position)
		{
			championships[championshipIndex].AddOpponentRaceResult(trackIndex, name, position);
		}

		private void CheckForBestLapTime(int trackIndex, RaceTime lapTime)
		{			
			if(IsFastestLap(trackIndex, lapTime))
				tracks[trackIndex].bestLapSeconds = lapTime;
		}

		/// <summary>
		/// Tracks come in groups of three, and the last track of a group has track % 3 == 2. Track
		/// 1 unlocks track 2. Track 5 unlocks championship 5 / 3 = 1.
		/// </summary>
		private void OnTrackAccomplished(int track)
		{
			if(NextLevelIsTrack(track))
				UnlockTrack(track + 1);
			else
			{
				int index = track / 3;
				UnlockChampionship(index);
			}
		}
		
		/// <summary>
		/// Uses &lt;=, so equalling the stored record also counts as fastest.
		/// </summary>
		internal bool IsFastestLap(int trackIndex, RaceTime lap)
		{
			return lap <= tracks[trackIndex].bestLapSeconds;
		}

		internal bool IsFastestTime(int trackIndex, RaceTime time)
		{
			return time <= tracks[trackIndex].bestTimeSeconds;
		}
		
		public int CalculatePlayerPoints(int championshipIndex)
		{
			return CalculateScore(championships[championshipIndex].racePositions);
		}

		public static int CalculateScore(int[] positions)
		{
			int sum = 0;
			foreach(var position in positions)
				sum += GetPointsForPlace(position);
			return sum;
		}

		/// <summary>
		/// Place 0 means no result and scores 0. Otherwise the score is 10 - 2 * (place - 1): 1st
		/// gets 10, 2nd 8, 3rd 6, 4th 4.
		/// </summary>
		public static int GetPointsForPlace(int position)
		{
			if(position == 0) return 0;
			return 10 - (position - 1) * 2;
		}

		/// <summary>
		/// The reward amount comes from SettingsArchivist for this race and place, and it is added
		/// to the current cash.
		/// </summary>
		public void AwardCashForFinishedRace(int race, int place)
		{
			int reward = SettingsArchivist.GetRaceReward(race, place);
			playerInfo.cash += reward;
		}
			
		public void UnlockTrack(int track)
		{			
			tracks[track].locked = false;
		}

		private void UnlockChampionship(int index)
		{
			championships[index].locked = false;
		}		

		private bool NextLevelIsTrack(int track)
		{
			return !((track % 3) == 2);
		}

		/// <summary>
		/// Returns the first championship that is finished but not yet rewarded, or null if there
		/// is none.
		/// </summary>
		public ChampionshipStats GetFinishedTournament()
		{
			foreach(var championship in championships)
				if(championship.finished && !championship.rewardCollected) 
					return championship;
			return null;
		}
	}
}
