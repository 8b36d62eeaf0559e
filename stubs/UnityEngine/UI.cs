// Stand-in for the Unity engine (UnityEngine.UI): Text, Image, Button, Toggle, ToggleGroup and InputField.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }

    public class Image : Behaviour
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                spriteSetByScript = true;
            }
        }

        // Clamped to 0..1.
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                m_FillAmount = Math.Clamp(value, 0f, 1f);
                fillSetByScript = true;
            }
        }

        // For the host: true once a script has assigned the property. Properties, so Instantiate does not copy them.
        public bool spriteSetByScript { get; private set; }

        public bool fillSetByScript { get; private set; }
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Behaviour
    {
        [SerializeField] private bool m_IsOn;

        public ToggleGroup group;

        public bool isOn
        {
            get { return m_IsOn; }
            set { m_IsOn = value; }
        }
    }

    public class ToggleGroup : Behaviour
    {
        // Every live Toggle whose group is this one is turned off.
        public void SetAllTogglesOff()
        {
            foreach (Toggle toggle in Engine.LiveComponents<Toggle>())
            {
                if (ReferenceEquals(toggle.group, this))
                {
                    toggle.isOn = false;
                }
            }
        }
    }

    public class InputField : Behaviour
    {
        [SerializeField] private string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}
