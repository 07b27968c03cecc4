// Stand-in for the Unity engine's UI (UnityEngine.UI.dll) and UnityEvent: plain components holding the values the
// game reads and writes. A button's onClick calls the listeners the host wired, as the inspector would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public object argument;
    }

    [Serializable]
    public class UnityEvent
    {
        public List<PersistentCall> m_Calls = new List<PersistentCall>();

        /// <summary>
        /// Only calls added through UnityHost.Wire run here; this stub has no AddListener, unlike
        /// Unity's UnityEvent.
        /// </summary>
        public void Invoke()
        {
            foreach (var c in m_Calls.ToArray())
            {
                if (c.target == null) continue;
                int args = c.argument == null ? 0 : 1;
                var mi = c.target.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == c.method && m.GetParameters().Length == args);
                if (mi == null) UnityHost.Error($"UnityEvent: {c.target.GetType().Name}.{c.method} not found");
                else UnityHost.Invoke(c.target, mi, args == 0 ? null : new[] { c.argument });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set => m_IsOn = value; }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Dropdown : Selectable
    {
        [SerializeField] int m_Value;
        public int value { get => m_Value; set => m_Value = value; }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;
        /// <summary>
        /// The value is not clamped here, unlike Unity's Slider, which keeps it between minValue
        /// and maxValue.
        /// </summary>
        public float value { get => m_Value; set => m_Value = value; }
    }
}
