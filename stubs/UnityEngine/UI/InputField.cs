// Stand-in for the Unity engine (UnityEngine.UI): an editable single- or multi-line text. Setting
// text passes each character through onValidateInput (when set) and the character limit, invokes
// onValueChanged when the text changed, and shows the text in textComponent. There is no keyboard
// here, so the text only changes through text.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum LineType
        {
            SingleLine = 0,
            MultiLineSubmit = 1,
            MultiLineNewline = 2
        }

        // Returns the character to insert at charIndex of text, or '\0' to drop it.
        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string m_Text = string.Empty;
        private int m_CharacterLimit;
        private LineType m_LineType = LineType.SingleLine;
        private Text m_TextComponent;
        private SubmitEvent m_OnEndEdit = new SubmitEvent();
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        private OnValidateInput m_OnValidateInput;

        public string text
        {
            get { return m_Text; }
            set { SetText(value); }
        }

        // 0 = no limit.
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                    SetText(m_Text.Substring(0, m_CharacterLimit));
            }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set { m_LineType = value; }
        }

        public bool multiLine
        {
            get { return m_LineType != LineType.SingleLine; }
        }

        // The Text that shows what was entered.
        public Text textComponent
        {
            get { return m_TextComponent; }
            set
            {
                m_TextComponent = value;
                UpdateLabel();
            }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public OnValidateInput onValidateInput
        {
            get { return m_OnValidateInput; }
            set { m_OnValidateInput = value; }
        }

        // The screen shows the text through textComponent; without one, the field shows it itself.
        internal override string ScreenText
        {
            get { return m_TextComponent == null ? m_Text : null; }
        }

        private void SetText(string value)
        {
            string v = value ?? string.Empty;
            if (m_Text == v)
                return;
            v = v.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine)
                v = v.Replace("\n", string.Empty).Replace("\t", string.Empty);

            string result;
            if (m_OnValidateInput != null)
            {
                // Each character is offered at the end of what has been accepted so far.
                int count = m_CharacterLimit > 0 ? Math.Min(m_CharacterLimit, v.Length) : v.Length;
                result = string.Empty;
                for (int i = 0; i < count; i++)
                {
                    char c = m_OnValidateInput(result, result.Length, v[i]);
                    if (c != '\0')
                        result += c;
                }
            }
            else
            {
                result = m_CharacterLimit > 0 && v.Length > m_CharacterLimit ? v.Substring(0, m_CharacterLimit) : v;
            }

            if (m_Text == result)
                return;
            m_Text = result;
            m_OnValueChanged.Invoke(m_Text);
            UpdateLabel();
        }

        private void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_Text;
        }
    }
}
