// Stand-in for Unity's UI controls (UnityEngine.UI): they keep their state for the host and tests to read.
// There is no event system: the host calls the handlers a scene's controls would call.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
    }

    public struct ColorBlock
    {
        public Color normalColor, disabledColor;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Dropdown : Selectable
    {
        public int value;
        public List<OptionData> options = new List<OptionData>();
        public string shownText;

        public void ClearOptions() { options.Clear(); }

        // Shows the chosen option's text, as the dropdown's caption would.
        public void RefreshShownValue() { shownText = value < options.Count ? options[value].text : ""; }

        public class OptionData
        {
            public string text;
        }
    }
}

namespace UnityEngine.EventSystems
{
    // Only imported by Selector; no event system runs here.
    public class EventSystem : MonoBehaviour
    {
    }
}
