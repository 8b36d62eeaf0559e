namespace Code.Racer.UI
{
    using global::Racer.Level;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// A single track's card in the track list, or, made inactive, the current track on the
    /// championship screen.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class TrackDisplay : AbstractTrackDisplay
    {
        private TrackDescription trackDescription;
        private bool inactive;

        public void Init(TrackDescription description)
        {
            this.trackDescription = description;
            this.trackName.text = description.levelName;
            this.trackPreview.sprite = description.preview;
            this.SetLockedOverlayVisibility(this.IsLocked());
        }

        /// <summary>
        /// An inactive card ignores clicks; it has no TrackChooser above it to select it in.
        /// </summary>
        public void MakeInactive()
        {
            this.inactive = true;
        }

        public override void OnNewTrackSelected()
        {
            if (this.inactive || this.IsLocked())
            {
                return;
            }
            var chooser = this.GetComponentInParent<TrackChooser>();
            chooser.SelectNewTrack(this);
        }

        public override bool IsLocked()
        {
            return this.data.tracks[this.trackDescription.index].locked;
        }

        /// <summary>
        /// A single race: no championship, so the random opponents of the track's tier.
        /// </summary>
        public override RaceInfo GetLevelInfo()
        {
            var raceInfo = new RaceInfo();
            raceInfo.trackIndex = this.trackDescription.index;
            raceInfo.championshipIndex = -1;
            raceInfo.sceneId = this.trackDescription.sceneId;
            return raceInfo;
        }

        public override bool IsChampionship()
        {
            return false;
        }
    }
}
