// Stand-in for the Infragistics.Win.UltraWinEditors editor controls and buttons,
// written from this project's callers only: the members they use, over WinForms controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType { Integer, Double, Decimal }

    #region Buttons

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button, object context)
        {
            Button = button;
            Context = context;
        }

        public EditorButton Button { get; private set; }

        /// <summary>The owner of the editor, e.g. the grid cell.</summary>
        public object Context { get; private set; }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    /// <summary>A button shown beside an editor's text.</summary>
    public class EditorButton
    {
        private Appearance appearance;

        public EditorButton()
        {
        }

        public EditorButton(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// The appearance is kept but never used to draw the button here, unlike Infragistics,
        /// which paints the button with it.
        /// </summary>
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }

        public event EditorButtonEventHandler Click;

        /// <summary>Raises Click for the given owner (a grid cell or an editor control).</summary>
        internal void PerformClick(object context)
        {
            if (Click != null)
                Click(this, new EditorButtonEventArgs(this, context));
        }
    }

    /// <summary>A button that drops down a control (an UltraDropDown) below the editor.</summary>
    public class DropDownEditorButton : EditorButton
    {
        public UltraGridBase Control { get; set; }
        public Size PreferredDropDownSize { get; set; }
    }

    #endregion

    #region Numeric editor

    public class ValidationErrorEventArgs : EventArgs
    {
        public ValidationErrorEventArgs(string invalidText)
        {
            InvalidText = invalidText;
        }

        public string InvalidText { get; private set; }
    }

    /// <summary>A text box that holds a number (or nothing, when Nullable).</summary>
    public class UltraNumericEditorBase : TextBox, ISupportInitialize
    {
        public delegate void ValidationErrorEventHandler(object sender, ValidationErrorEventArgs e);

        private readonly NumericEditor editor;
        private readonly EditorButtonsCollection buttonsRight = new EditorButtonsCollection();
        private object value;
        private bool settingText;

        public UltraNumericEditorBase()
        {
            editor = new NumericEditor(this);
            NumericType = NumericType.Integer;
            TextAlign = HorizontalAlignment.Right;
        }

        public NumericType NumericType { get; set; }
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        /// <summary>
        /// The mask is not enforced as the user types, unlike in Infragistics; here only the
        /// decimal count of a double mask shapes the displayed text, and PromptChar is only stored.
        /// </summary>
        public string MaskInput { get; set; }
        public string FormatString { get; set; }
        public char PromptChar { get; set; }
        /// <summary>
        /// No spin buttons are shown in this stub, whereas Infragistics shows them according to
        /// SpinButtonDisplayStyle and steps the value by SpinIncrement.
        /// </summary>
        public double SpinIncrement { get; set; }
        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
        public bool Nullable { get; set; }
        public EditorButtonsCollection ButtonsRight { get { return buttonsRight; } }
        public EmbeddableEditorBase Editor { get { return editor; } }

        public object Value
        {
            get { return value ?? (Nullable ? null : ToNumber(0)); }
            set
            {
                if (value is DBNull)
                    value = null;
                if (value != null)
                    value = ToNumber(Convert.ToDouble(value, CultureInfo.CurrentCulture));
                bool changed = !Equals(this.value, value);
                this.value = value;
                settingText = true;
                Text = value == null ? string.Empty : ((IFormattable)value).ToString(DisplayFormat(), CultureInfo.CurrentCulture);
                settingText = false;
                if (changed)
                    OnValueChanged(EventArgs.Empty);
            }
        }

        public event EventHandler ValueChanged;

        public event CancelEventHandler BeforeEnterEditMode;

        public event ValidationErrorEventHandler ValidationError;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// Shows the right-hand buttons inside the editor. Mono's one-line text box leaves no room beside its text,
        /// so an editor with buttons is a multiline box of one line whose vertical scroll bar, under the buttons,
        /// keeps the text clear of them.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (buttonsRight.Count == 0)
                return;
            Multiline = true;
            WordWrap = false;
            ScrollBars = ScrollBars.Vertical;
            foreach (EditorButton button in buttonsRight)
            {
                EditorButton editorButton = button;
                var shown = new Button { Dock = DockStyle.Right, Width = SystemInformation.VerticalScrollBarWidth, TabStop = false, Cursor = Cursors.Default };
                shown.Click += (sender, e) => ClickButton(editorButton);
                shown.Paint += (sender, e) =>
                {
                    int x = shown.Width / 2, y = shown.Height / 2;
                    e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) });
                };
                Controls.Add(shown);
                shown.BringToFront();
            }
        }

        /// <summary>
        /// A drop-down button drops its list's rows below the editor (a pick selects the row), or its grid at the size of
        /// its rows (the form takes the row a click or Enter selects, which closes it); another button raises Click.
        /// </summary>
        private void ClickButton(EditorButton button)
        {
            var dropDownButton = button as DropDownEditorButton;
            var dropDown = dropDownButton == null ? null : dropDownButton.Control as UltraDropDownBase;
            var grid = dropDownButton == null ? null : dropDownButton.Control as UltraGrid;
            if (grid != null)
            {
                grid.Visible = true;
                // The host leaves the grid where the form had placed it.
                grid.Location = Point.Empty;
                Size size = grid.RowsSize();
                var popup = new ToolStripDropDown { Padding = Padding.Empty, Font = Font };
                var item = new ToolStripControlHost(grid) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = new Size(Math.Max(Width, size.Width), size.Height) };
                AfterSelectChangeEventHandler picked = (sender, e) => UltraGrid.CloseDropDown(popup);
                grid.AfterSelectChange += picked;
                popup.Closed += (sender, e) => grid.AfterSelectChange -= picked;
                // Enter goes to the drop-down's selected item: it closes the drop-down and clicks the item.
                item.Click += (sender, e) => grid.SelectCurrentRow();
                popup.Items.Add(item);
                popup.Show(this, new Point(0, Height));
                item.Select();
                return;
            }
            if (dropDown == null)
            {
                button.PerformClick(this);
                return;
            }
            if (!dropDown.RaiseBeforeDropDown())
                return;
            var rows = new List<UltraGridRow>();
            // The drop-down's rows show as lines of a plain list box, each line holding a row's
            // visible cells joined by spaces, where Infragistics shows the UltraDropDown itself as
            // a grid with columns and headers.
            var box = new ListBox { IntegralHeight = false, Font = Font, Width = Width };
            foreach (UltraGridRow row in dropDown.Rows.GetFilteredInNonGroupByRows())
            {
                if (row.Hidden)
                    continue;
                var parts = new List<string>();
                foreach (UltraGridColumn column in row.Band.Columns)
                {
                    if (!column.Hidden)
                        parts.Add(row.Cells[column].Text);
                }
                string line = string.Join("   ", parts).TrimEnd();
                rows.Add(row);
                box.Items.Add(line);
                box.Width = Math.Max(box.Width, Math.Min(600, TextRenderer.MeasureText(line, box.Font).Width + 24));
            }
            // Room for every row (up to 200 pixels), and for two at least: Mono's list fails on a click in a one-line list.
            box.Height = Math.Min(200, Math.Max(2, rows.Count) * Math.Max(box.ItemHeight, Font.Height + 2) + 4);
            var host = new ToolStripDropDown { Padding = Padding.Empty };
            host.Items.Add(new ToolStripControlHost(box) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = box.Size });
            box.Click += (sender, e) =>
            {
                int index = box.SelectedIndex;
                host.Close();
                if (index >= 0)
                    dropDown.SelectedRow = rows[index];
            };
            host.Show(this, new Point(0, Height));
        }

        protected override void OnEnter(EventArgs e)
        {
            var args = new CancelEventArgs();
            if (BeforeEnterEditMode != null)
                BeforeEnterEditMode(this, args);
            editor.InEdit = !args.Cancel;
            base.OnEnter(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!editor.InEdit)
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (settingText)
                return;
            double d;
            if (Text.Trim().Length == 0 && Nullable)
                SetValueFromText(null);
            else if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) && InRange(d))
                SetValueFromText(ToNumber(d));
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            double d;
            string text = Text.Trim();
            bool valid = (text.Length == 0 && Nullable) || (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) && InRange(d));
            if (!valid)
            {
                if (ValidationError != null)
                    ValidationError(this, new ValidationErrorEventArgs(Text));
                Value = value;
            }
            editor.InEdit = false;
            base.OnValidating(e);
        }

        private void SetValueFromText(object newValue)
        {
            if (Equals(value, newValue))
                return;
            value = newValue;
            OnValueChanged(EventArgs.Empty);
        }

        /// <summary>FormatString, else the decimals of a mask such as "{double:6.3}".</summary>
        private string DisplayFormat()
        {
            if (!string.IsNullOrEmpty(FormatString))
                return FormatString;
            var match = System.Text.RegularExpressions.Regex.Match(MaskInput ?? string.Empty, @"\{double:-?\d+\.(\d+)\}");
            return match.Success ? "0." + new string('#', int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture)) : null;
        }

        private bool InRange(double d)
        {
            return (MinValue == null || d >= Convert.ToDouble(MinValue, CultureInfo.InvariantCulture))
                && (MaxValue == null || d <= Convert.ToDouble(MaxValue, CultureInfo.InvariantCulture));
        }

        private object ToNumber(double d)
        {
            switch (NumericType)
            {
                case NumericType.Integer:
                    return (int)Math.Round(d);
                case NumericType.Decimal:
                    return (decimal)d;
                default:
                    return d;
            }
        }

        private class NumericEditor : EmbeddableEditorBase
        {
            private readonly UltraNumericEditorBase owner;

            public NumericEditor(UltraNumericEditorBase owner)
            {
                this.owner = owner;
            }

            internal bool InEdit { get { return IsInEditMode; } set { IsInEditMode = value; } }

            public override object Value { get { return owner.Value; } set { owner.Value = value; } }
        }
    }

    public class UltraNumericEditor : UltraNumericEditorBase
    {
    }

    #endregion

    #region Text editor and colour picker

    public class UltraTextEditor : TextBox, ISupportInitialize
    {
        private Appearance appearance;

        /// <summary>
        /// The appearance is only kept and not applied to the text box, unlike Infragistics, which
        /// draws the editor with its colours and font.
        /// </summary>
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }

        public object Value { get { return Text; } set { Text = value == null ? string.Empty : value.ToString(); } }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Shows a colour; a click opens the colour dialog.</summary>
    public class UltraColorPicker : Control, ISupportInitialize
    {
        private Color color = Color.Empty;

        /// <summary>
        /// Only stored; the colour dialog here offers no way to pick an empty colour, which
        /// AllowEmpty permits in Infragistics.
        /// </summary>
        public bool AllowEmpty { get; set; }

        public Color Color
        {
            get { return color; }
            set
            {
                if (color == value)
                    return;
                color = value;
                Invalidate();
                if (ColorChanged != null)
                    ColorChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler ColorChanged;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var box = new Rectangle(2, 2, Math.Max(1, Width - 5), Math.Max(1, Height - 5));
            using (var brush = new SolidBrush(color.IsEmpty ? BackColor : color))
                e.Graphics.FillRectangle(brush, box);
            e.Graphics.DrawRectangle(SystemPens.ControlDark, box);
        }

        /// <summary>
        /// A click opens the standard ColorDialog in this stub; the Infragistics picker instead
        /// drops down its own palette of colours.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (var dialog = new ColorDialog { Color = color.IsEmpty ? Color.White : color, FullOpen = true })
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    Color = dialog.Color;
            }
        }
    }

    #endregion
}
