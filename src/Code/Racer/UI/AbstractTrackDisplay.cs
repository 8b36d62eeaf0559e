/*
 * Base for a clickable entry in the track list. On Awake it fetches the shared player data and
 * routes its Button's clicks to the subclass's OnNewTrackSelected. Subclasses report lock state,
 * race info and whether the entry is a championship. Selection is shown by swapping the background
 * sprite.
 */
using Racer.Level;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace Code.Racer.UI {
    public abstract class AbstractTrackDisplay : MonoBehaviour {
        public Sprite selectedBackground;
        public Sprite notSelecterBackground;

        public Image lockedOverlay;
        public Image trackPreview;
        public Text trackName;

        Button button;
        public Image currentBackground;

        protected PlayerData data;

        void Awake() {
            this.data = Manager.Get<PlayerData>();
            AddNewTrackSelectedListener();
        }

        protected void SetLockedOverlayVisibility(bool locked) {
            this.lockedOverlay.gameObject.SetActive(locked);
        }

        private void AddNewTrackSelectedListener() {
            // Needs a Button on the same GameObject; the listener is added once per Awake.
            this.button = GetComponent<Button>();
            button.onClick.AddListener(OnNewTrackSelected);
        }

        public abstract void OnNewTrackSelected();

        public abstract bool IsLocked();

        public abstract RaceInfo GetLevelInfo();

        public abstract bool IsChampionship();

        public void DisplaySelectionBorder() {
            currentBackground.sprite = selectedBackground;
        }

        public void HideSelectionBorder() {
            currentBackground.sprite = notSelecterBackground;
        }
    }
}
