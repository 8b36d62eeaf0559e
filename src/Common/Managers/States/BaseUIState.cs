using Bought;
using Common.Managers.States.UI;
using UnityEngine;

namespace Common.Managers.States {
    /// <summary>
    /// A state with a screen: its UI prefab, found in Resources under UI/ by the connector's class name,
    /// is instantiated when the state starts and hidden when it finishes.
    /// </summary>
    public abstract class BaseUIState<TConnector> : IState where TConnector : UIConnector {
        protected TConnector connector;

        protected virtual bool canShowBanner {
            get { return false; }
        }

        public virtual void StartState(StartParameter parameter) {
            var prefab = Resources.Load<GameObject>("UI/" + typeof(TConnector).Name);
            connector = Object.Instantiate(prefab).GetComponent<TConnector>();
            if (canShowBanner) {
                IntegrationsManager.Instance.ShowBanner();
            } else {
                IntegrationsManager.Instance.HideBanner();
            }
        }

        public virtual void FreezeState() {
        }

        public virtual void UnfreezeState() {
        }

        /// <summary>
        /// The screen may already be gone with the scene it was shown in.
        /// </summary>
        public virtual void FinishState() {
            if (connector) {
                connector.gameObject.SetActive(false);
            }
        }
    }
}
