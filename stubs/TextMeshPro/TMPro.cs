// Stand-in for TextMeshPro (TMPro): text components that hold their text, and the dropdown.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get; set; } = 36f;
        public void SetText(string t) => text = t;
    }
    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData { public string text; public OptionData(string t) { text = t; } }
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// Unlike TMPro, setting it neither clamps to options nor fires onValueChanged.
        /// </summary>
        public int value { get; set; } = -1;
    }
}
