/*
 * Runs a start countdown as soon as the object starts, lets the race begin, shows "GO!" for half a
 * second and then destroys its own object.
 */
namespace Code.Racer.UI
{
    using System.Collections;

    using UnityEngine;
    using UnityEngine.UI;

    [RequireComponent(typeof(Text))]
    public class Countdown : MonoBehaviour
    {
        private const int raceStartDelay = 5;
        public Text coundownText;

        private void Start()
        {
            StartCoroutine(this.StartCountdown());
        }

        private IEnumerator StartCountdown()
        {
            // Counts down 5 to 1, with each number shown for one second. GO therefore appears about
            // 5 seconds after Start.
            for (var i = raceStartDelay; i > 0; i--)
            {
                this.UpdateText(i);
                yield return new WaitForSeconds(1f);
            }
            // Racing is allowed in the same frame that "GO!" appears, after the last number has
            // been shown for its full second.
            this.StartRace();
            this.DisplayGo();
            // "GO!" stays visible for half a second before the countdown object is removed.
            yield return new WaitForSeconds(0.5f);
            Destroy(this.gameObject);
        }

        private void StartRace()
        {
            // The first Race found in the scene is used; if there is none, race is null and
            // AllowRacing throws.
            var race = FindObjectOfType<Race>();
            race.AllowRacing();
        }

        private void DisplayGo()
        {
            this.coundownText.text = "GO!";
        }

        private void UpdateText(int timeRemaining)
        {
            // A value of 3 shows "3 !".
            this.coundownText.text = string.Format("{0} !", timeRemaining);
        }
    }
}
