// Stand-in for the Infragistics.Win.Misc controls (label, button, group box, panel, validator),
// written from this project's callers only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    #region Enums, event args and delegates

    public enum ValidationTrigger
    {
        Default,
        Programmatic,
        OnPropertyValueChanged,
        OnExit,
        OnValidating
    }

    /// <summary>What counts as an empty value; both spellings the callers use are accepted.</summary>
    public enum EmptyValueCriteria
    {
        Default,
        NotConsideredAsEmpty,
        NullOrEmpty,
        NullOrDBNull,
        NullOrEmptyString,
        NullOrDBNullOrEmptyString,
        NullDBNullOrEmptyString = NullOrDBNullOrEmptyString,
        AllEmptyStrings
    }

    public class ValidationErrorEventArgs : EventArgs
    {
        public ValidationErrorEventArgs(Control control)
        {
            Control = control;
        }

        public Control Control { get; private set; }
    }

    public delegate void ValidationErrorHandler(object sender, ValidationErrorEventArgs e);

    #endregion

    #region Controls

    /// <summary>A label whose appearance sets its colours and text alignment.</summary>
    public class UltraLabel : Label
    {
        private Appearance appearance;

        public UltraLabel()
        {
            WrapText = true;
        }

        /// <summary>
        /// The colours and alignment are copied onto the label only when an appearance is assigned,
        /// so later changes to that Appearance object, or to the one the getter creates, do not
        /// reach the label in this stub, unlike the library's UltraLabel, which follows changes to
        /// its appearance.
        /// </summary>
        public Appearance Appearance
        {
            get { return appearance ?? (appearance = new Appearance()); }
            set
            {
                appearance = value;
                AppearanceHelper.Apply(this, value);
            }
        }

        /// <summary>
        /// Stored only: the label wraps as a Windows Forms label does whatever this holds, unlike
        /// the library's UltraLabel, where false keeps the text on one line.
        /// </summary>
        public bool WrapText { get; set; }
    }

    public class UltraButton : Button
    {
    }

    /// <summary>A panel with a frame and a caption.</summary>
    public class UltraGroupBox : Panel, ISupportInitialize
    {
        public UltraGroupBox()
        {
            Padding = new Padding(3, 16, 3, 3);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                Invalidate();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            GroupBoxRenderer.DrawGroupBox(e.Graphics, new Rectangle(0, 0, Width, Height), Text, Font,
                Enabled ? System.Windows.Forms.VisualStyles.GroupBoxState.Normal : System.Windows.Forms.VisualStyles.GroupBoxState.Disabled);
        }
    }

    /// <summary>A panel whose child controls go into <see cref="ClientArea"/>.</summary>
    public class UltraPanel : Panel
    {
        private readonly Panel clientArea = new Panel();

        public UltraPanel()
        {
            clientArea.Dock = DockStyle.Fill;
            Controls.Add(clientArea);
        }

        public Panel ClientArea
        {
            get { return clientArea; }
        }

        /// <summary>The client area takes the panel's size at once, also while layout is suspended, so that the
        /// anchors of the controls added to it count from the panel's designed size.</summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            clientArea.Size = ClientSize;
        }
    }

    internal static class AppearanceHelper
    {
        /// <summary>Sets the colours and the text alignment the appearance gives; unset values keep the label's own.</summary>
        internal static void Apply(Label label, Appearance appearance)
        {
            if (appearance == null) return;
            if (!appearance.ForeColor.IsEmpty) label.ForeColor = appearance.ForeColor;
            if (!appearance.BackColor.IsEmpty) label.BackColor = appearance.BackColor;
            label.TextAlign = Align(appearance.TextHAlign, appearance.TextVAlign, label.TextAlign);
        }

        private static ContentAlignment Align(HAlign h, VAlign v, ContentAlignment current)
        {
            int col = h == HAlign.Left ? 0 : h == HAlign.Center ? 1 : h == HAlign.Right ? 2 : -1;
            int row = v == VAlign.Top ? 0 : v == VAlign.Middle ? 1 : v == VAlign.Bottom ? 2 : -1;
            ContentAlignment[] all =
            {
                ContentAlignment.TopLeft, ContentAlignment.TopCenter, ContentAlignment.TopRight,
                ContentAlignment.MiddleLeft, ContentAlignment.MiddleCenter, ContentAlignment.MiddleRight,
                ContentAlignment.BottomLeft, ContentAlignment.BottomCenter, ContentAlignment.BottomRight
            };
            int index = Array.IndexOf(all, current);
            if (col < 0) col = index % 3;
            if (row < 0) row = index / 3;
            return all[row * 3 + col];
        }
    }

    #endregion

    #region Validator

    public class ValidationGroup
    {
        public ValidationGroup(string key)
        {
            Key = key;
        }

        public string Key { get; set; }
    }

    /// <summary>
    /// Groups are only stored here and no code reads them, so Validate() checks every control
    /// whatever its group key, unlike the library's validator, where a group lets its controls be
    /// validated apart from the rest.
    /// </summary>
    public class ValidationGroupsCollection : IEnumerable
    {
        private readonly List<ValidationGroup> groups = new List<ValidationGroup>();

        public void Add(ValidationGroup group)
        {
            groups.Add(group);
        }

        public IEnumerator GetEnumerator()
        {
            return groups.GetEnumerator();
        }
    }

    /// <summary>How one control is validated.</summary>
    public class ValidationSettings
    {
        public bool IsRequired { get; set; }
        public string ValidationGroupKey { get; set; }
        public ValidationTrigger ValidationTrigger { get; set; }
        public EmptyValueCriteria EmptyValueCriteria { get; set; }
    }

    /// <summary>
    /// Checks that required controls have a value; an empty one raises ValidationError and gets an error mark.
    /// </summary>
    public class UltraValidator : Component, ISupportInitialize
    {
        private readonly Dictionary<Control, ValidationSettings> settings = new Dictionary<Control, ValidationSettings>();
        private readonly ValidationGroupsCollection validationGroups = new ValidationGroupsCollection();
        private readonly ErrorProvider errorProvider = new ErrorProvider();

        public UltraValidator()
        {
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public UltraValidator(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public event ValidationErrorHandler ValidationError;

        public ValidationGroupsCollection ValidationGroups
        {
            get { return validationGroups; }
        }

        /// <summary>
        /// Stored only, like the per-control trigger: this stub validates only when Validate is
        /// called, unlike the library's validator, which checks a control by itself when its
        /// trigger, such as the control's Validating event, fires.
        /// </summary>
        public ValidationTrigger ValidationTrigger { get; set; }

        /// <summary>
        /// Stored only: the error mark is the ErrorProvider icon at its own size, unlike the
        /// library, which draws the error image at this size.
        /// </summary>
        public Size ErrorImageSize { get; set; }

        public int ErrorImagePadding
        {
            get { return padding; }
            set { padding = value; }
        }

        private int padding;

        public ValidationSettings GetValidationSettings(Control control)
        {
            ValidationSettings s;
            if (!settings.TryGetValue(control, out s))
            {
                s = new ValidationSettings();
                settings.Add(control, s);
            }
            return s;
        }

        /// <summary>Validates every control that has settings.</summary>
        public bool Validate()
        {
            bool valid = true;
            foreach (Control control in new List<Control>(settings.Keys))
                valid &= Validate(control);
            return valid;
        }

        public bool Validate(Control control)
        {
            ValidationSettings s;
            if (control == null || !settings.TryGetValue(control, out s) || !s.IsRequired) return true;
            if (!IsEmpty(ValueOf(control), s.EmptyValueCriteria))
            {
                errorProvider.SetError(control, string.Empty);
                return true;
            }
            errorProvider.SetIconPadding(control, padding);
            errorProvider.SetError(control, "A value is required.");
            if (ValidationError != null) ValidationError(this, new ValidationErrorEventArgs(control));
            return false;
        }

        public void ResetErrorAppearance()
        {
            errorProvider.Clear();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>The control's Value property if it has one (editors, combos), else its Text.</summary>
        private static object ValueOf(Control control)
        {
            foreach (PropertyInfo property in control.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.Name != "Value" || property.GetIndexParameters().Length != 0 || !property.CanRead) continue;
                try
                {
                    return property.GetValue(control, null);
                }
                catch (TargetInvocationException)
                {
                    break;
                }
            }
            return control.Text;
        }

        private static bool IsEmpty(object value, EmptyValueCriteria criteria)
        {
            switch (criteria)
            {
                case EmptyValueCriteria.NotConsideredAsEmpty:
                    return false;
                case EmptyValueCriteria.NullOrDBNull:
                    return value == null || value is DBNull;
                case EmptyValueCriteria.NullOrEmpty:
                case EmptyValueCriteria.NullOrEmptyString:
                    return value == null || value as string == string.Empty;
                case EmptyValueCriteria.AllEmptyStrings:
                    return value == null || value is DBNull || (value is string && ((string)value).Trim().Length == 0);
                default:
                    return value == null || value is DBNull || value as string == string.Empty;
            }
        }
    }

    #endregion
}
