// Stand-in for the iRDS racing asset: the components of a car prefab beside its controller. The
// values in IRDSDrivetrain and IRDSWheel are the ones that the car's upgrades raise.
using UnityEngine;

public class IRDSPlayerControls : MonoBehaviour
{
    public enum ControlType
    {
        Keyboard,
        Mobile
    }

    public ControlType controlType;
    public int mobileControlSelected;

    public void ClearCurrentMobileInput()
    {
    }

    public void InitializeInputs()
    {
    }
}

public class IRDSCarControllInput : MonoBehaviour
{
    public float throttle;

    public float GetThrottleInput()
    {
        return throttle;
    }
}

public class IRDSDrivetrain : MonoBehaviour
{
    public float maxPower;
    public float maxSpeed;
    public bool engineOn = true;

    public void TurnOff()
    {
        engineOn = false;
    }
}

public class IRDSWheel : MonoBehaviour
{
    public float grip;
    public float suspensionStiffness;
}

public class IRDSNavigateTWaypoints : MonoBehaviour
{
}
