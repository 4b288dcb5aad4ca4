// Stand-in for the Unity engine's UI and event system: only the members FiBOT's scripts and its scene use.
using System;

namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        string value = "";
        public Action<string> onValueChanged;

        public string text
        {
            get => value;
            set
            {
                if ((value ?? "") == this.value) return;
                this.value = value ?? "";
                onValueChanged?.Invoke(this.value);
            }
        }
    }

    public class Toggle : MonoBehaviour
    {
        bool on;
        public Action<bool> onValueChanged;

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged?.Invoke(on);
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Text : MonoBehaviour
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// A plain field, unlike Unity, which clamps the value to the slider's range and calls its
        /// onValueChanged.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}
