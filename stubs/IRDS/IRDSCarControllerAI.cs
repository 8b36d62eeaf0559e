// Stand-in for the iRDS racing asset: a car's controller. No physics: the race result is given by
// IRDSStatistics.FinishRace, and the drift angle is a value that the host or a test sets.
using System;
using UnityEngine;

public class IRDSCarControllerAI : MonoBehaviour
{
    public event Action onRaceStart;
    public event Action onRaceEnd;
    public event Action onRespawn;

    public bool respawn;
    public bool alwaysRespawn;
    public bool respawnAtWP;
    public float respawnSpeed;
    public float respawnOutOfLimitMaxDistance;
    public bool autoSteering;
    public bool autoThrottle;
    public bool IsPlayer;
    public string driverName;
    public int racePosition;

    public float unstuckTime;
    public float totalTime;
    public float fastestLapTime;
    public float driftAngle;

    public IRDSCarSize GetCarSize()
    {
        return new IRDSCarSize();
    }

    public void SetUnstuckTime(float time)
    {
        unstuckTime = time;
    }

    public float GetTotalTime()
    {
        return totalTime;
    }

    public float GetFastestLapTime()
    {
        return fastestLapTime;
    }

    public string GetTotalTimeString()
    {
        return TimeString(totalTime);
    }

    public string GetFastestLapTimeString()
    {
        return TimeString(fastestLapTime);
    }

    public float GetDriftAngle()
    {
        return driftAngle;
    }

    internal void RaceStarted()
    {
        if (onRaceStart != null) onRaceStart();
    }

    internal void RaceEnded()
    {
        if (onRaceEnd != null) onRaceEnd();
    }

    private static string TimeString(float seconds)
    {
        return TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss\.fff");
    }
}

public class IRDSCarSize
{
}
