using UnityEngine;
using States;

namespace Common.Managers {
    /// <summary>
    /// Sits on the managers' object in the initial scene. The object is kept across scene loads, every
    /// manager on it is initialised, and the state machine starts with InitialState.
    /// </summary>
    public class ManagersInitializer : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Start runs after every manager's Awake, so all of them are registered by now.
        /// </summary>
        void Start()
        {
            foreach (var manager in GetComponents<Manager>())
            {
                manager.Init();
            }
            Manager.Get<StateMachineManager>().SetState<InitialState>();
        }
    }
}
