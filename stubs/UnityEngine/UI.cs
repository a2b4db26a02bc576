// A plain stand-in for Unity's UI and event system (Unity is not rebuilt here): nothing is drawn;
// each UI component keeps what scripts set, and the host reads it. A shown Text prints each new
// text it gets once its scene is built, as the screen would show it.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        [SerializeField] string value = "";
        public Color color = new Color(0, 0, 0, 1);

        public string text
        {
            get { return value; }
            set
            {
                if (value != this.value && enabled && !Host.building && gameObject.activeInHierarchy)
                {
                    Console.WriteLine("[" + name + "] " + value);
                }
                this.value = value;
            }
        }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Behaviour
    {
        [SerializeField] float current;
        public SliderEvent onValueChanged = new SliderEvent();

        // As in Unity, a new value calls the listeners, also when a script sets it.
        public float value
        {
            get { return current; }
            set
            {
                if (value != current)
                {
                    current = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }

    public class Outline : Behaviour
    {
        public Color effectColor;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
