/*
 * Starts a race when the child button is clicked, using the player's currently selected car.
 */
using Code.Racer.UI;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Racer.UI
{
	public class RaceButton : MonoBehaviour
	{
		private void Awake()
		{
			var button = GetComponentInChildren<Button>();
			button.onClick.AddListener(PushRaceState);
		}
		
		
		private void PushRaceState()
		{
			var stateMachine = Manager.Get<StateMachineManager>();
			var car = Manager.Get<PlayerData>().CurrentlySelectedCar;
			// Race info is null here, while RetryRace in RaceSummary passes the finished race's
			// info.
			var raceStateParams = new RaceStateParams(car, null);
			stateMachine.SetState<States.RaceState>(raceStateParams);
		}
	}
}
