/*
 * Registers default money rewards in the model description under formatted keys: for races and
 * tournaments by tier, place multipliers, and an ad reward. The getters read those keys back
 * through the module's settings.
 */
using UnityEngine;
using Common.Managers;
using Common.Model;

namespace Racer.Model
{
	public class RewardsSettings : ModelModule
	{
		const string raceRewardKey = "rewards.race.tier{0}";
		const string tournamentRewardKey = "rewards.tournament.tier{0}";
		const string placeRewardMultiplierKey = "rewards.place.multiplier.{0}";
		const string adRewardKey = "rewards.ad";

		const int tiers = 4;
		const int maxPlace = 4;

		//base for calculating rewards
		const int baseRaceReward = 200;
		
		const int baseTorunamentReward = 1500;
		const int baseTournamentPerTierReward = 1000;

		public override void FillModelDescription(ModelDescription descriptions)
		{			
			FillRaceRewards(descriptions);
			FillTournamentsRewards(descriptions);
			FillRewardPlaceMultiplier(descriptions);
			FillAdReward(descriptions);
		}

		/// <summary>
		/// The race reward is (tier + 1) * 200: tier 0 gives 200 and tier 3 gives 800.
		/// </summary>
		private void FillRaceRewards(ModelDescription descriptions)
		{
			for(int i = 0; i < tiers; i++)
			{
				FillRaceReward(i, descriptions);
			}
		}

		private void FillRaceReward(int tier, ModelDescription descriptions)
		{
			string key = string.Format(raceRewardKey, tier);
			int reward = (tier + 1) * baseRaceReward;
			descriptions.AddDescription(key, reward);
		}

		private void FillTournamentsRewards(ModelDescription descriptions)
		{
			for(int i = 0; i < tiers; i++)
			{
				FillTorunamentReward(i, descriptions);
			}
		}

		/// <summary>
		/// 1500 plus 1000 per tier: tiers 0 to 3 give 1500, 2500, 3500 and 4500.
		/// </summary>
		private void FillTorunamentReward(int tier, ModelDescription descriptions)
		{
			string key = string.Format(tournamentRewardKey, tier);
			int reward = tier * baseTournamentPerTierReward + baseTorunamentReward;		
			descriptions.AddDescription(key, reward);
		}

		/// <summary>
		/// Places are 1-based, and the multiplier is (5 - place) / 4: 1st gets 1.0, 2nd 0.75, 3rd
		/// 0.5, 4th 0.25. The key template has a dot before the number, unlike the tier keys.
		/// </summary>
		private void FillRewardPlaceMultiplier(ModelDescription descriptions)
		{
			for(int i = 1; i <= maxPlace; i++)
			{
				string key = string.Format(placeRewardMultiplierKey, i);
				float multiplier = (5 - i) / 4f;
				descriptions.AddDescription(key, multiplier);
			}
		}

		private void FillAdReward(ModelDescription descriptions)
		{
			// The ad reward reuses the per-tier tournament step, so it defaults to 1000.
			int reward = baseTournamentPerTierReward;
			descriptions.AddDescription(adRewardKey, reward);
		}
		
		public override void OnModelDownloaded()
		{}

		public int GetRaceReward(int trackTier)
		{
			string key = string.Format(raceRewardKey, trackTier);
			return settings.GetInt(key);
		}

		public int GetTournamentReward(int tier)
		{
			string key = string.Format(tournamentRewardKey, tier);
			return settings.GetInt(key);
		}

		/// <summary>
		/// Expects the same 1-based place used when the keys were filled.
		/// </summary>
		public float GetPlaceRewardMultiplier(int place)
		{
			string key = string.Format(placeRewardMultiplierKey, place);
			return settings.GetFloat(key);
		}

		public int GetAdReward()
		{
			return settings.GetInt(adRewardKey);
		}


	}
}
