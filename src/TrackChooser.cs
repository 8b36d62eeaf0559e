/*
 * Builds the track list and handles selection. Awake interleaves track and championship entries
 * from the two arrays, remembers the last unlocked one and selects it. The race button either asks
 * the current TrackSelectionState to start a single race, or pushes a ChampionshipState for the
 * selected championship's current track.
 */
using Code.Racer;
using Code.Racer.UI;
using Common.Managers;
using Racer.Level;
using UnityEngine;

public class TrackChooser : MonoBehaviour {
    public GameObject trackPrefab;
    public GameObject championshipPrefab;

    public GameObject content;
    public TrackDescription[] tracks;
    public ChampionshipDescription[] championships;

    Code.Racer.UI.AbstractTrackDisplay selectedTrackDisplay;
    Code.Racer.UI.AbstractTrackDisplay lastUnlockedLevel;
    const uint championshipFrequency = 4;
    const uint championshipIndicator = 3;

    void Awake() {
        int trackCount = 0;
        int championshipCount = 0;
        // Every fourth slot, at i = 3, 7, 11 and so on, takes the next championship, and the other
        // slots take the next track. With 6 tracks and 2 championships the order is T T T C T T T
        // C.
        for (uint i = 0; i < tracks.Length + championships.Length; i++) {
            if (IsChampionship(i)) {
                InstantiateChampionshipDisplay(championships[championshipCount]);
                championshipCount++;
            } else {
                InstantiateTrackDisplay(tracks[trackCount]);
                trackCount++;
            }
        }
        // Entries are created in order, so lastUnlockedLevel ends as the unlocked entry furthest
        // down the list.
        SelectNewTrack(lastUnlockedLevel);
    }

    static bool IsChampionship(uint i) {
        return i % championshipFrequency == championshipIndicator;
    }

    private void InstantiateChampionshipDisplay(ChampionshipDescription levelDisplayInfo) {
        var display = Instantiate(championshipPrefab, content.transform);
        ChampionshipDisplay newTrackDisplay = display.GetComponent<ChampionshipDisplay>();
        newTrackDisplay.Init(levelDisplayInfo);
        RememberIfLastUnlocked(newTrackDisplay);
    }

    private void InstantiateTrackDisplay(TrackDescription trackInfo) {
        var display = Instantiate(trackPrefab, content.transform);
        TrackDisplay newTrackDisplay = display.GetComponent<TrackDisplay>();
        newTrackDisplay.Init(trackInfo);
        RememberIfLastUnlocked(newTrackDisplay);
    }

    /// <summary>
    /// Called for each new entry; a later unlocked entry replaces an earlier one.
    /// </summary>
    public void RememberIfLastUnlocked(AbstractTrackDisplay display) {
        if (!display.IsLocked())
            lastUnlockedLevel = display;
    }

    public void SelectNewTrack(AbstractTrackDisplay newTrack) {
        // Unity's object test is false on the first call, when nothing is selected yet.
        if (selectedTrackDisplay)
            selectedTrackDisplay.HideSelectionBorder();

        selectedTrackDisplay = newTrack;
        selectedTrackDisplay.DisplaySelectionBorder();
    }

    public void OnBackToCarSelection() {
        Manager.Get<Common.Managers.StateMachineManager>().PopState();
    }

    public void OnGoToRace() {
        if (selectedTrackDisplay.IsChampionship()) {
            LoadChampionshipState();
        } else {
            Racer.Level.RaceInfo raceInfo = selectedTrackDisplay.GetLevelInfo();

            var stateMachine = Manager.Get<Common.Managers.StateMachineManager>();
            // The current state is expected to be the TrackSelectionState, whose GoToRaceState
            // switches to RaceState.
            var state = stateMachine.currentState as States.TrackSelectionState;
            state.GoToRaceState(raceInfo);
        }
    }

    private void LoadChampionshipState() {
        var stateMachine = Manager.Get<Common.Managers.StateMachineManager>();
        var state = stateMachine.currentState as States.TrackSelectionState;
        var display = selectedTrackDisplay as ChampionshipDisplay;
        var index = display.championshipDescription.index;
        var playerData = Manager.Get<PlayerData>();
        // The player's progress in this championship picks the track, indexed into this chooser's
        // own tracks array; e.g. a current index of 2 selects tracks[2].
        var currentTrackIndex = playerData.championships[index].GetCurrentTrackIndex();
        var newState = new States.ChampionshipStateParams(state.raceStateParams.selectedCar, tracks[currentTrackIndex], display.championshipDescription);
        // Uses PushState, where the single-race path uses SetState.
        stateMachine.PushState<States.ChampionshipState>(newState);
    }
}
