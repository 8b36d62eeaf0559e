/*
 * Persists player settings and progress in PlayerPrefs and forwards economy lookups to the
 * RacerModelManager settings. Controls and camera are stored as enum names and parsed back with
 * Enum.Parse. Sound is stored as a bool string, and player, track and championship data as JSON.
 * The Load methods return null when their key has never been saved, so callers must handle a first
 * run.
 */
using Code.Racer;
using System;
using Code.Racer.UI;
using Common.Managers;
using Common.Utils;
using Racer.Level;
using UnityEngine;
using Code.Racer.Car.Upgrades;
using Code.Racer.Car;

namespace Racer.Settings {
    public static class SettingsArchivist
    {
        /// <summary>
        /// Saved values are looked up by these key strings, so a changed key no longer finds data
        /// saved under the old one.
        /// </summary>
        private const string controlsKey = "controlsType";
        private const string cameraKey = "cameraType";
        private const string soundKey = "soundEnabled";

        //Player data
        private const string playerInfoKey = "playerInfo";
        private const string tracksInfoKey = "trackInfo";
        private const string championshipInfoKey = "championshipInfo";

        public static void SaveControls(ControlsType controls)
        {
            PlayerPrefs.SetString(controlsKey, controls.ToString());
        }

        internal static int GetAdReward()
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            return rm.rewardsSettings.GetAdReward();
        }

        public static ControlsType ReadControls()
        {
            // Buttons is used when nothing has been saved. A stored name that is no longer in
            // ControlsType makes Enum.Parse throw ArgumentException.
            var stringValue = PlayerPrefs.GetString(controlsKey, ControlsType.Buttons.ToString());
            return (ControlsType)Enum.Parse(typeof(ControlsType), stringValue);
        }

        public static void SaveCamera(CameraView camera)
        {
            PlayerPrefs.SetString(cameraKey, camera.ToString());
        }

        public static CameraView ReadCamera()
        {
            // BehindNear is used when nothing has been saved, with the same parse rule as the
            // controls.
            var stringValue = PlayerPrefs.GetString(cameraKey, CameraView.BehindNear.ToString());
            return (CameraView)Enum.Parse(typeof(CameraView), stringValue);
        }

        public static void SaveSound(bool soundEnabled)
        {
            PlayerPrefs.SetString(soundKey, soundEnabled.ToString());
        }

        public static bool ReadSound()
        {
            // bool.ToString writes "True" or "False". Sound defaults to on, and any stored value
            // other than exactly "True" reads as off.
            var boolValue = PlayerPrefs.GetString(soundKey, true.ToString());
            return (boolValue == "True");
        }

        internal static int GetTournamentRquirement(int index)
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            return rm.requirementsSettings.GetTournamentRequirement(index);
        }

        public static void SavePlayerInfo()
        {
            //Save player info
            PlayerInfo info = Manager.Get<PlayerData>().playerInfo;
            // JsonUtility writes only the fields it can serialize, and PlayerInfoFromPlayerPrefs
            // reads them back with the same utility.
            string json = JsonUtility.ToJson(info);
            PlayerPrefs.SetString(playerInfoKey, json);
        }

        public static void SaveTrackInfo()
        {
            //Save track data
            PlayerData data = Manager.Get<PlayerData>();
            // The tracks array is saved with JSONHelper.ToJson and read back with
            // JSONHelper.FromJson under the same key.
            string trackData = JSONHelper.ToJson<TrackInfo>(data.tracks);
            PlayerPrefs.SetString(tracksInfoKey, trackData);
        }

        public static void SaveChampionshipInfo()
        {
            //Save championship data
            PlayerData data = Manager.Get<PlayerData>();
            string championshipData = JSONHelper.ToJson<ChampionshipStats>(data.championships);
            PlayerPrefs.SetString(championshipInfoKey, championshipData);
        }

        internal static int GetCarRequirement(CarModel.ModelId id)
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            return rm.requirementsSettings.GetCarRequirement((int)id);
        }

        internal static int GetCarPrice(CarModel.ModelId id)
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            return rm.requirementsSettings.GetCarPrice((int)id);
        }

        public static PlayerInfo LoadPlayerInfo()
        {
            if (PlayerPrefs.HasKey(playerInfoKey))
            {
                return PlayerInfoFromPlayerPrefs();
            }
            // Null means no player info has ever been saved.
            return null;
        }

        public static TrackInfo[] LoadTracksInfo()
        {
            if (PlayerPrefs.HasKey(tracksInfoKey))
            {
                return TrackInfoFromPlayerPrefs();
            }
            return null;
        }

        public static ChampionshipStats[] LoadChampionshipData()
        {
            if (PlayerPrefs.HasKey(championshipInfoKey))
            {
                return ChampionshipInfoFromPlayerPrefs();
            }
            return null;
        }

        private static TrackInfo[] TrackInfoFromPlayerPrefs()
        {
            string trackData = PlayerPrefs.GetString(tracksInfoKey);
            return JSONHelper.FromJson<TrackInfo>(trackData);
        }

        private static ChampionshipStats[] ChampionshipInfoFromPlayerPrefs()
        {
            string championshipData = PlayerPrefs.GetString(championshipInfoKey);
            return JSONHelper.FromJson<ChampionshipStats>(championshipData);
        }

        private static PlayerInfo PlayerInfoFromPlayerPrefs()
        {
            string playerInfoAsJson = PlayerPrefs.GetString(playerInfoKey);
            return JsonUtility.FromJson<PlayerInfo>(playerInfoAsJson);
        }

        public static int GetPartUpgradeCost(Parts part, UpgradeTier tier)
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            return rm.upgradesSettings.GetUpgradeCost(part,tier);
        }

        public static int GetRaceReward(int track, int pos)
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            // Uses the same three-tracks-per-tier rule as Race.CreateRandomOponent. Example: a
            // base of 1000 with a multiplier of 0.333 gives (int)333.0, which is 333, because the
            // cast truncates.
            int tier = track / 3;
            int baseRaceReward = rm.rewardsSettings.GetRaceReward(tier);
            float multiplier = rm.rewardsSettings.GetPlaceRewardMultiplier(pos);
            int totalReward = (int) (baseRaceReward * multiplier);
            return totalReward;
        }

        public static int GetTournamentReward(int tournament, int position)
        {
            RacerModelManager rm = Manager.Get<RacerModelManager>();
            // The tournament index goes straight to the reward table, with no tier division. The
            // place multiplier and truncation work as in GetRaceReward.
            int baseTournamentRreward = rm.rewardsSettings.GetTournamentReward(tournament);
            float multiplier = rm.rewardsSettings.GetPlaceRewardMultiplier(position);
            int totalReward = (int) (baseTournamentRreward * multiplier);
            return totalReward;
        }
    }
}
