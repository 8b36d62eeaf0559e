/*
 * Registers default star requirements for tournaments and cars, and default car prices, in the
 * model description under formatted keys. The getters read the same keys back through the module's
 * settings.
 */
using UnityEngine;
using Common.Managers;
using Common.Model;

namespace Racer.Model
{
	public class RequirementsSettings : ModelModule
	{
		const int tournamentAmounts = 4;
		const string tournamentRequirementKeyTemplate = "requirements.star.tournament{0}";
		const string carRequirementKeyTemplate = "requirements.star.car{0}";
		const string carPriceKeyTemplate = "price.car{0}";
		const int numberOfCars = 8;

		public override void FillModelDescription(ModelDescription descriptions)
		{
			FillTournamentRequirements(descriptions);
			FillCarRequirements(descriptions);
			FillCarPrices(descriptions);
		}

		private void FillCarPrices(ModelDescription descriptions)
		{
			// Price is i squared times 100: car 0 costs 0, car 3 costs 900, car 7 costs 4900.
			for(int i = 0; i < numberOfCars; i++)
			{
				int price = (int)Mathf.Pow(i, 2) * 100;
				string key = FormatCarPriceKey(i);
				descriptions.AddDescription(key, price);
			}
		}

		private string FormatCarPriceKey(int car)
		{
			return string.Format(carPriceKeyTemplate, car);
		}

		private void FillCarRequirements(ModelDescription descriptions)
		{
			// Starts at 1, so car 0 has no star key. Car 1 needs 3 stars; each later car needs 6 *
			// (i - 1), so car 2 needs 6 and car 7 needs 36.
			for(int i = 1; i < numberOfCars; i++)
			{
				int stars = (i == 1) ? 3 : 6 * (i - 1);
				string key = FormatCarKey(i);
				descriptions.AddDescription(key, stars);
			}
		}

		private string FormatCarKey(int car)
		{
			return string.Format(carRequirementKeyTemplate, car);
		}

		private void FillTournamentRequirements(ModelDescription descriptions)
		{
			// Needs (i + 2) squared stars, which gives 4, 9, 16 and 25 for tournaments 0 to 3.
			for(int i = 0; i < tournamentAmounts; i++)
			{
				int stars = (int)Mathf.Pow(i + 2, 2);
				descriptions.AddDescription(FormatTournamentKey(i), stars);
			}
		}

		private static string FormatTournamentKey(int tier)
		{
			return string.Format(tournamentRequirementKeyTemplate, tier);
		}

		public int GetTournamentRequirement(int tournament)
		{
			string key = FormatTournamentKey(tournament);
			return settings.GetInt(key);
		}

		public int GetCarRequirement(int car)
		{
			string key = FormatCarKey(car);
			return settings.GetInt(key);
		}

		public int GetCarPrice(int car)
		{
			string key = FormatCarPriceKey(car);
			return settings.GetInt(key);
		}

		public override void OnModelDownloaded()
		{}
	}
}
