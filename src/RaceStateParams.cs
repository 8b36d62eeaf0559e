/*
 * Start parameter for a race, carrying the chosen car and, once a track is picked, the race info.
 */
using Racer.Level;
using Common.Managers.States;

public class RaceStateParams : StartParameter {
    public Code.Racer.Car.CarInfo selectedCar;
    public RaceInfo levelInfo;
    
    public RaceStateParams(Code.Racer.Car.CarInfo car, RaceInfo level = null){
        selectedCar = car;
        levelInfo = level;
    }

    public static RaceStateParams FromStartParameter(StartParameter parameter){
        // Returns null, not an exception, for any other parameter type.
        return parameter as RaceStateParams;
    }
}
