/*
 * Shows up to three medals as a cumulative row: a count of n switches bronze, then silver, then
 * gold to their active sprites.
 */
namespace Code.Racer.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class MedalPanel : MonoBehaviour
    {
        public Sprite bronzeInactive;
        public Sprite bronzeActive;

        public Sprite silerInactive;
        public Sprite silverActive;

        public Sprite goldInactive;
        public Sprite goldActive;

        public Image bronzeMedal;
        public Image silverMedal;
        public Image goldMedal;

        public void SetVisibility(bool visibility)
        {
            this.gameObject.SetActive(visibility);
        }

        public void DisplayMedals(int medals)
        {
            // Counts outside 1 to 3 change nothing; e.g. 2 activates bronze and silver. Only
            // active sprites are assigned, so an image not reached keeps the sprite it already
            // had.
            if (medals == 1)
            {
                this.DisplayBronzeMedal();
            }
            else if (medals == 2)
            {
                this.DisplayBronzeMedal();
                this.DisplaySilverMedal();
            }
            else if (medals == 3)
            {
                this.DisplayBronzeMedal();
                this.DisplaySilverMedal();
                this.DisplayGoldMedal();
            }
        }

        private void DisplayGoldMedal()
        {
            this.goldMedal.sprite = this.goldActive;
        }

        private void DisplaySilverMedal()
        {
            this.silverMedal.sprite = this.silverActive;
        }

        private void DisplayBronzeMedal()
        {
            this.bronzeMedal.sprite = this.bronzeActive;
        }
    }
}
