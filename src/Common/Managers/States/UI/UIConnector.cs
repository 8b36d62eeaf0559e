using UnityEngine;

namespace Common.Managers.States.UI {
    /// <summary>
    /// Base of a screen's root component, which holds the screen's widgets for its state.
    /// </summary>
    public class UIConnector : MonoBehaviour {
    }
}
