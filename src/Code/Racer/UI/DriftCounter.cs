/*
 * Measures how long the car keeps drifting, counting time in FixedUpdate while the drift angle is
 * more than 10 either way, and shows it from Update once it exceeds 0.1 seconds. Init has to
 * supply the controller before the first FixedUpdate, since IsDrifting reads it.
 */
namespace Code.Racer.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class DriftCounter : MonoBehaviour
    {
        private const float minDriftDuration = 0.1f;
        private const float minDriftAngle = 10f;

        private IRDSCarControllerAI player;
        public Text driftDurationText;

        private float driftDuration = 0f;
        private string driftString = "Drift Time: {0:0.00}";

        private void Start()
        {
        }

        private void FixedUpdate()
        {
            if (this.IsDrifting())
            {
                // Time grows by one physics step while drifting and drops to zero as soon as the
                // angle is back within range, so the shown time covers the current drift only.
                this.driftDuration += Time.fixedDeltaTime;
            }
            else
            {
                this.driftDuration = 0;
            }
        }

        private bool IsDrifting()
        {
            float driftAngle = this.player.GetDriftAngle();
            // The magnitude must be strictly greater than 10; an angle of exactly 10 or -10 does
            // not count.
            return driftAngle > minDriftAngle || driftAngle < -minDriftAngle;
        }

        private void Update()
        {
            // Short drifts stay hidden; a duration of 1.234 is shown as "Drift Time: 1.23".
            if (this.driftDuration > minDriftDuration)
            {
                this.driftDurationText.enabled = true;
                this.driftDurationText.text = string.Format(this.driftString, this.driftDuration);
            }
            else
            {
                this.driftDurationText.enabled = false;
            }
        }

        public void Init(ref IRDSCarControllerAI irdsPlayer)
        {
            this.player = irdsPlayer;
        }

        public void Deactivate()
        {
            // Disabling the component stops both Update and FixedUpdate, and the object is hidden
            // too.
            this.enabled = false;
            this.gameObject.SetActive(false);
        }
    }
}
