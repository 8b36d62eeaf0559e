// Stand-in for the iRDS racing asset: the race scene's objects. IRDSPlaceCars adds cars by
// instantiating their prefabs, IRDSStatistics knows every driver and ends the race when the host
// calls FinishRace.
using System.Collections.Generic;
using UnityEngine;

public class IRDSManager : MonoBehaviour
{
    public static IRDSManager instance;

    void Awake()
    {
        instance = this;
    }
}

public class IRDSCarCamera : MonoBehaviour
{
    public IRDSCarControllerAI target;
    public string currentView;

    public void ChangeToPlayerCar()
    {
        target = IRDSStatistics.currentCar;
    }

    public void changeView(string view)
    {
        currentView = view;
    }
}

public class IRDSLevelLoadVariables : MonoBehaviour
{
    public float unstuckTime = 3;
}

public class IRDSPlaceCars : MonoBehaviour
{
    public static IRDSPlaceCars instance;

    void Awake()
    {
        instance = this;
    }

    public IRDSCarControllerAI AddNewCar(GameObject prefab, bool isAI)
    {
        var car = Instantiate(prefab).GetComponent<IRDSCarControllerAI>();
        IRDSStatistics.instance.drivers.Add(car);
        return car;
    }

    public IRDSCarControllerAI AddNewAICar(GameObject prefab, Color color, string name, Object driverModel)
    {
        var car = AddNewCar(prefab, true);
        car.driverName = name;
        return car;
    }
}

public class IRDSStatistics : MonoBehaviour
{
    public static IRDSStatistics instance;
    public static IRDSCarControllerAI currentCar;
    private static bool canRace;

    public float startCounterTime = 3;
    public readonly List<IRDSCarControllerAI> drivers = new List<IRDSCarControllerAI>();

    void Awake()
    {
        instance = this;
        canRace = false;
    }

    public static void SetCurrentCar(IRDSCarControllerAI car)
    {
        currentCar = car;
    }

    public static bool GetCanRace()
    {
        return canRace;
    }

    public List<IRDSCarControllerAI> GetAllDrivers()
    {
        return drivers;
    }

    public void StartTheRace()
    {
        canRace = true;
        foreach (var driver in drivers.ToArray())
        {
            driver.RaceStarted();
        }
    }

    /// <summary>
    /// The current (player's) car takes playerPosition and the times; the other cars take the
    /// remaining places in the order they were added. Then every car's onRaceEnd fires.
    /// </summary>
    public void FinishRace(int playerPosition, float totalTime, float fastestLap)
    {
        currentCar.racePosition = playerPosition;
        currentCar.totalTime = totalTime;
        currentCar.fastestLapTime = fastestLap;
        int place = 1;
        foreach (var driver in drivers)
        {
            if (driver == currentCar) continue;
            if (place == playerPosition) place++;
            driver.racePosition = place++;
        }
        canRace = false;
        foreach (var driver in drivers.ToArray())
        {
            driver.RaceEnded();
        }
    }
}
