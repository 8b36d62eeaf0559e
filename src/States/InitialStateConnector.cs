/*
 * Connector for the initial state; it holds no references.
 */
using Common.Managers.States;
using Common.Managers.States.UI;
using UnityEngine;
using UnityEngine.UI;

namespace States {
public class InitialStateConnector : UIConnector {
    void Awake() {

    }
}
}
