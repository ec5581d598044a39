// Stand-in for Unity's UI and event system (part of the engine, a host that cannot be had here):
// texts, images and buttons as plain data, and the click event that the player invokes.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in m_listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public enum Type
        {
            Simple
        }

        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
    }

    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public bool interactable = true;
        public Graphic targetGraphic;
        public ColorBlock colors;
        readonly ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        // Each button has its own listeners; a clone does not share them.
        public ButtonClickedEvent onClick { get { return m_onClick; } }
    }
}
