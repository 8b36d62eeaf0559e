/*
 * Wires a child Button at Awake so that clicking it pops the current state, which closes the
 * options menu.
 */
namespace Code.Racer.UI
{
    using Common.Managers;
    using UnityEngine;
    using UnityEngine.UI;

    public class OptionsBackButton : MonoBehaviour
    {
        private void Awake()
        {
            // The first Button found on this object or its children is used.
            var backButton = this.GetComponentInChildren<Button>();
            backButton.onClick.AddListener(this.HideOptionsMenu);
        }

        public void HideOptionsMenu()
        {
            Manager.Get<StateMachineManager>().PopState();
        }
    }
}
