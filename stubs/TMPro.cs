// Stand-in for TextMesh Pro (TMPro): text, input field and dropdown components that hold their values.
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public void SetText(string text) => this.text = text;
    }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public TMP_Text captionText;
        int _value;
        /// <summary>
        /// Stores any number unclamped, unlike TMP_Dropdown, which clamps the value to the option
        /// range.
        /// </summary>
        public int value { get => _value; set { _value = value; if (captionText != null && value >= 0 && value < options.Count) captionText.text = options[value].text; } }
    }
}
