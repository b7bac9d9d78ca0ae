// Small working replacement of TextMesh Pro (TMPro): TMP_Text, TextMeshProUGUI, TMP_InputField
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] private string m_text = "";
        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [SerializeField] private TMP_Text m_TextComponent;
        [SerializeField] private string m_Text = "";

        public TMP_Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }
        public string text
        {
            get { return m_Text; }
            set
            {
                // Raises no change event here, unlike TMPro's input field, which invokes
                // onValueChanged when its text changes.
                m_Text = value ?? "";
                if (m_TextComponent != null) m_TextComponent.text = m_Text;
            }
        }
    }
}
