// Stand-in for the Infragistics formatted text editor and link label, written from this
// project's callers only. The text is kept as the callers set it; the label shows it without markup.
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.FormattedLinkLabel
{
    #region Enums

    public enum FormattedLinkEditorAction
    {
        ExitEditMode,
        Undo,
        Cancel
    }

    /// <summary>State flags of the editor; the callers use three names for the edit flag.</summary>
    [Flags]
    public enum UltraFormattedTextEditorState
    {
        None = 0,
        Changed = 1,
        InEditMode = 2,
        EditMode = InEditMode,
        Editing = InEditMode
    }

    [Flags]
    public enum FormattedTextEditorState
    {
        None = 0,
        Changed = 1,
        Edit = 2
    }

    [Flags]
    public enum FormattedLinkLabelState
    {
        None = 0,
        Changed = 1,
        Edit = 2
    }

    public enum UnderlineLink
    {
        Default,
        Always,
        WhenHovered,
        Never
    }

    /// <summary>The editor's current state, which the callers mask with any of the three state enums.</summary>
    public struct FormattedTextEditorCurrentState
    {
        private readonly int bits;

        internal FormattedTextEditorCurrentState(int bits)
        {
            this.bits = bits;
        }

        public static UltraFormattedTextEditorState operator &(FormattedTextEditorCurrentState s, UltraFormattedTextEditorState mask)
        {
            return (UltraFormattedTextEditorState)(s.bits & (int)mask);
        }

        public static FormattedTextEditorState operator &(FormattedTextEditorCurrentState s, FormattedTextEditorState mask)
        {
            return (FormattedTextEditorState)(s.bits & (int)mask);
        }

        public static FormattedLinkLabelState operator &(FormattedTextEditorCurrentState s, FormattedLinkLabelState mask)
        {
            return (FormattedLinkLabelState)(s.bits & (int)mask);
        }
    }

    #endregion

    #region Controls

    /// <summary>
    /// A multi-line text editor; <see cref="Value"/> is its text, edits can be dropped with PerformAction.
    /// </summary>
    public class UltraFormattedTextEditor : TextBox
    {
        private string committed = string.Empty;
        private Appearance linkAppearance;

        public UltraFormattedTextEditor()
        {
            Multiline = true;
            ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        }

        /// <summary>A read-only editor shows formatted text as plain text.</summary>
        public string Value
        {
            get { return Text; }
            set { Text = ReadOnly && value != null ? UltraFormattedLinkLabel.ToPlain(value) : value; }
        }

        /// <summary>Text set by code is the text that Undo goes back to.</summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value ?? string.Empty;
                committed = base.Text;
            }
        }

        public Appearance LinkAppearance
        {
            get { return linkAppearance ?? (linkAppearance = new Appearance()); }
            set { linkAppearance = value; }
        }

        public UnderlineLink UnderlineLinks { get; set; }

        public FormattedTextEditorCurrentState CurrentState
        {
            get { return new FormattedTextEditorCurrentState((Text != committed ? 1 : 0) | (Focused ? 2 : 0)); }
        }

        /// <summary>
        /// ExitEditMode, Undo and Cancel all drop the edits since the text was last set by code, so that the
        /// callers' save-on-validating handlers find nothing to save.
        /// </summary>
        public bool PerformAction(FormattedLinkEditorAction action, bool shift, bool control)
        {
            Text = committed;
            return true;
        }
    }

    /// <summary>A panel that shows formatted text as plain text.</summary>
    public class UltraFormattedLinkLabel : Panel
    {
        private static readonly Regex tags = new Regex("<br\\s*/?>|<[^>]+>|&[a-z]+;|&#[0-9]+;", RegexOptions.IgnoreCase);
        private readonly Label label = new Label();
        private string value = string.Empty;
        private Appearance appearance;

        public UltraFormattedLinkLabel()
        {
            label.Dock = DockStyle.Fill;
            label.UseMnemonic = false;
            Controls.Add(label);
        }

        public string Value
        {
            get { return value; }
            set
            {
                this.value = value ?? string.Empty;
                label.Text = ToPlain(this.value);
            }
        }

        internal static string ToPlain(string formatted)
        {
            return tags.Replace(formatted, m => Plain(m.Value));
        }

        public override string Text
        {
            get { return Value; }
            set { Value = value; }
        }

        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set
            {
                appearance = value;
                if (value != null && !value.BackColor.IsEmpty) label.BackColor = value.BackColor;
                if (value != null && !value.ForeColor.IsEmpty) label.ForeColor = value.ForeColor;
            }
        }

        public ScrollBarDisplayStyle ScrollBarDisplayStyle { get; set; }

        private static string Plain(string markup)
        {
            string m = markup.ToLowerInvariant();
            if (m.StartsWith("<br") || m.StartsWith("</p")) return Environment.NewLine;
            if (m.StartsWith("<")) return string.Empty;
            switch (m)
            {
                case "&amp;": return "&";
                case "&lt;": return "<";
                case "&gt;": return ">";
                case "&quot;": return "\"";
                case "&apos;": return "'";
                case "&nbsp;":
                case "&edsp;": return " ";
            }
            if (m.StartsWith("&#")) return ((char)int.Parse(m.Substring(2, m.Length - 3))).ToString();
            return markup;
        }
    }

    #endregion
}
