/*
 * Shows one championship as an entry in a track chooser: its number, name, the player's current
 * place, race progress, and either earned medals or a star requirement when it is locked. Init has
 * to run first, because it caches the parent TrackChooser and, through FillData, stores the
 * description that the other members use as an index into data.championships. An entry is locked
 * when its stored flag is set or when acquired stars fall short of the requirement from
 * SettingsArchivist. GetLevelInfo builds the RaceInfo for the championship's current track and
 * takes the scene from the chooser's track list.
 */
namespace Code.Racer.UI
{
    using global::Racer.Level;
    using global::Racer.Settings;
    using UnityEngine;
    using UnityEngine.UI;

    public class ChampionshipDisplay : AbstractTrackDisplay
    {
        public Text championshipNumber;
        public MedalPanel medalPanel;
        public GameObject starsPanel;
        public Text requiredStarsText;

        public Text position;
        public Text race;
        public ChampionshipDescription championshipDescription;
        private TrackChooser trackChooser;

        public void Init(ChampionshipDescription description)
        {
            // The chooser is cached here because GetSceneId reads its track list; until Init runs
            // the field is null.
            this.trackChooser = this.GetComponentInParent<TrackChooser>();
            // FillData must come before IsLocked, since IsLocked reads the championshipDescription
            // that FillData stores.
            this.FillData(description);
            if (this.IsLocked())
            {
                this.SetLockedOverlayVisibility(true);
                this.DisplayStarsPanel();
            }
            else
            {
                this.SetLockedOverlayVisibility(false);
                this.DisplayMedalsPanel();
            }
        }

        private void DisplayStarsPanel()
        {
            this.starsPanel.SetActive(true);
            this.medalPanel.SetVisibility(false);
            this.DisplayRequiredStars();
        }

        private void DisplayRequiredStars()
        {
            // Shows acquired against required stars, e.g. 7 acquired with 10 required gives
            // "7/10".
            var starsNumber = Common.Managers.Manager.Get<PlayerData>().AquiredStars();
            var starsRequired = SettingsArchivist.GetTournamentRquirement(this.championshipDescription.index);
            var textFormatted = string.Format("{0}/{1}", starsNumber, starsRequired);
            this.requiredStarsText.text = textFormatted;
        }

        private void DisplayMedalsPanel()
        {
            this.starsPanel.SetActive(false);
            this.medalPanel.SetVisibility(true);
            this.medalPanel.DisplayMedals(this.GetGainedMedals());
        }

        private int GetGainedMedals()
        {
            // The stored medal count goes to MedalPanel.DisplayMedals, which acts on values 1 to
            // 3.
            return this.data.championships[this.championshipDescription.index].medals;
        }

        public void FillData(ChampionshipDescription description)
        {
            this.championshipDescription = description;
            this.trackName.text = description.name;
            // The index is zero-based, so index 0 is shown as "Championship 1".
            this.championshipNumber.text = string.Format("Championship {0}", description.index + 1);
            var championshipStats = this.data.championships[description.index];
            DisplayPosition(championshipStats);
            this.DisplayRaceNumber(championshipStats);
        }

        private void DisplayRaceNumber(ChampionshipStats info)
        {
            var raceNumber = info.currentRaceIndex + 1;
            // Index 1 shows "2/3".
            var textFormatted = string.Format("{0}/{1}", raceNumber, ChampionshipStats.racesInChampionship);
            this.race.text = textFormatted;
        }

        private void DisplayPosition(ChampionshipStats info)
        {
            var standings = new Standings(info);
            // The player is looked up in the standings by the name in player data.
            var playerPosition = standings.GetPosition(this.data.playerInfo.name);
            // The number is followed by the suffix from RaceSummary.Ordinal, with no space between
            // them.
            this.position.text = string.Format("{0}{1}", playerPosition, RaceSummary.Ordinal(playerPosition));
        }

        public override void OnNewTrackSelected()
        {
            // A locked entry returns here, so this method never hands it to the chooser.
            if (this.IsLocked())
            {
                return;
            }
            var chooser = this.GetComponentInParent<TrackChooser>();
            chooser.SelectNewTrack(this);
        }

        public override bool IsLocked()
        {
            var championshipLocked = this.data.championships[this.championshipDescription.index].locked;
            // Either condition alone locks the entry, e.g. 5 acquired stars against 8 required
            // keeps it locked even when the stored flag is false.
            return championshipLocked || !this.StarRequirementsMet();
        }

        private bool StarRequirementsMet()
        {
            var starsRequired = SettingsArchivist.GetTournamentRquirement(this.championshipDescription.index);
            var acquiredStars = this.data.AquiredStars();
            // Equal counts meet the requirement.
            return acquiredStars >= starsRequired;
        }

        public override RaceInfo GetLevelInfo()
        {
            var raceInfo = new RaceInfo();
            raceInfo.championshipIndex = this.championshipDescription.index;
            // The track comes from the championship's own progress, so the RaceInfo points at the
            // race the championship is currently on.
            raceInfo.trackIndex = this.data.championships[this.championshipDescription.index].GetCurrentTrackIndex();
            raceInfo.sceneId = this.GetSceneId(raceInfo);
            // The opponents are taken from the stored championship stats rather than built here.
            raceInfo.opponents = this.data.championships[this.championshipDescription.index].opponents;
            return raceInfo;
        }

        public override bool IsChampionship()
        {
            return true;
        }

        private Common.Managers.SceneLoader.SceneId GetSceneId(RaceInfo raceInfo)
        {
            // trackIndex is used directly as an index into the chooser's tracks, so it must be
            // within that list.
            return this.trackChooser.tracks[raceInfo.trackIndex].sceneId;
        }
    }
}
