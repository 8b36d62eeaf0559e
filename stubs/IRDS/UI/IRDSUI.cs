// Stand-in for the iRDS racing asset: the speedometer and turbo gauge, which only keep their car.
using UnityEngine;

namespace IRDS.UI
{
    public class IRDSUISpeedo : MonoBehaviour
    {
        public IRDSCarControllInput targetCar;
    }

    public class IRDSUITurbo : MonoBehaviour
    {
        public IRDSDrivetrain targetCar;
    }
}
