// Stand-in for the Infragistics.Win core types (appearance, enums, value lists, editors, UI elements),
// written from this project's callers only: the members they use, nothing more.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win
{
    #region Enums

    /// <summary>
    /// Core Infragistics.Win types that keep what callers set and nothing more: appearances,
    /// editors and value lists store values and draw nothing, and ValueList.GetText turns a data
    /// value into the text of the first item whose value or text form matches.
    /// </summary>
    public enum DefaultableBoolean { Default, True, False }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum GradientStyle { Default, None, Vertical, Horizontal, VerticalBump, Elliptical }

    public enum GradientAlignment { Default, Element }

    public enum Alpha { Default, Transparent, Opaque, UseAlphaLevel }

    public enum UIElementBorderStyle { Default, None, Solid, Dotted, Dashed, Etched, Rounded1 }

    public enum TextTrimming { Default, None, EllipsisCharacter, EllipsisWord, EllipsisWithWord }

    public enum HeaderStyle { Default, Standard, WindowsXPCommand }

    public enum ValueListDisplayStyle { Default, DisplayText, DisplayTextAndPicture }

    public enum ButtonDisplayStyle { Always, OnFocus, OnMouseEnter, OnRight }

    public enum ConversionDirection { EditorToOwner, OwnerToEditor }

    public enum ButtonAlignment { Left, Right }

    public enum RelativePosition { AfterTarget, BeforeTarget }

    #endregion

    #region Appearance

    /// <summary>Font settings of an appearance; stored only.</summary>
    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public DefaultableBoolean Underline { get; set; }
        public DefaultableBoolean Strikeout { get; set; }
        public string Name { get; set; }
        public float SizeInPoints { get; set; }

        public string BoldAsString { get { return Bold.ToString(); } set { Bold = Parse(value); } }
        public string ItalicAsString { get { return Italic.ToString(); } set { Italic = Parse(value); } }
        public string UnderlineAsString { get { return Underline.ToString(); } set { Underline = Parse(value); } }
        public string StrikeoutAsString { get { return Strikeout.ToString(); } set { Strikeout = Parse(value); } }

        private static DefaultableBoolean Parse(string value)
        {
            DefaultableBoolean result;
            return Enum.TryParse(value, true, out result) ? result : DefaultableBoolean.Default;
        }
    }

    /// <summary>Colours, font, alignment and image of an element; stored, applied where WinForms can.</summary>
    public class Appearance
    {
        private FontData fontData;

        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public FontData FontData { get { return fontData ?? (fontData = new FontData()); } }
        public HAlign TextHAlign { get; set; }
        public VAlign TextVAlign { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public object Image { get; set; }
        public Image ImageBackground { get; set; }
        public HAlign ImageHAlign { get; set; }
        public VAlign ImageVAlign { get; set; }
        public Alpha ThemedElementAlpha { get; set; }

        public string TextHAlignAsString
        {
            get { return TextHAlign.ToString(); }
            set { HAlign h; TextHAlign = Enum.TryParse(value, true, out h) ? h : HAlign.Default; }
        }

        public string TextVAlignAsString
        {
            get { return TextVAlign.ToString(); }
            set { VAlign v; TextVAlign = Enum.TryParse(value, true, out v) ? v : VAlign.Default; }
        }

        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }
    }

    #endregion

    #region Value lists

    /// <summary>A list the grid can show in a cell's drop down.</summary>
    public interface IValueList
    {
        int SelectedItemIndex { get; set; }

        object GetValue(int index);
    }

    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }
        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText ?? (DataValue == null ? string.Empty : DataValue.ToString());
        }
    }

    public class ValueListItemsCollection : IEnumerable
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();

        public int Count { get { return items.Count; } }

        public ValueListItem this[int index] { get { return items[index]; } }

        public ValueListItem Add(object dataValue)
        {
            return Add(dataValue, dataValue == null ? string.Empty : dataValue.ToString());
        }

        public ValueListItem Add(object dataValue, string displayText)
        {
            var item = new ValueListItem(dataValue, displayText);
            items.Add(item);
            return item;
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public class ValueList : IValueList
    {
        private readonly ValueListItemsCollection valueListItems = new ValueListItemsCollection();

        public ValueList()
        {
            SelectedItemIndex = -1;
        }

        public ValueList(string key) : this()
        {
            Key = key;
        }

        public string Key { get; set; }
        public ValueListDisplayStyle DisplayStyle { get; set; }
        public ValueListItemsCollection ValueListItems { get { return valueListItems; } }
        public int SelectedItemIndex { get; set; }

        public object GetValue(int index)
        {
            return index >= 0 && index < valueListItems.Count ? valueListItems[index].DataValue : null;
        }

        /// <summary>Display text for a data value (the value itself when no item matches).</summary>
        internal string GetText(object dataValue)
        {
            foreach (ValueListItem item in valueListItems)
            {
                if (Equals(item.DataValue, dataValue) || (item.DataValue != null && dataValue != null && item.DataValue.ToString() == dataValue.ToString()))
                    return item.ToString();
            }
            return dataValue == null || dataValue is DBNull ? string.Empty : dataValue.ToString();
        }
    }

    public class ValueListsCollection : IEnumerable
    {
        private readonly List<ValueList> lists = new List<ValueList>();

        public int Count { get { return lists.Count; } }

        public ValueList this[int index] { get { return lists[index]; } }

        public ValueList this[string key] { get { return lists.Find(l => l.Key == key); } }

        public ValueList Add(string key)
        {
            var list = new ValueList(key);
            lists.Add(list);
            return list;
        }

        public bool Exists(string key)
        {
            return lists.Exists(l => l.Key == key);
        }

        public void Remove(string key)
        {
            lists.RemoveAll(l => l.Key == key);
        }

        public void Remove(ValueList list)
        {
            lists.Remove(list);
        }

        public IEnumerator GetEnumerator()
        {
            return lists.GetEnumerator();
        }
    }

    #endregion

    #region Editors

    /// <summary>Base of the editors a grid cell or editor control embeds.</summary>
    public class EmbeddableEditorBase
    {
        private object value;

        public virtual object Value { get { return value; } set { this.value = value; } }
        public virtual bool IsValid { get { return !Invalid; } }
        internal bool Invalid { get; set; }
        public bool IsInEditMode { get; internal set; }
        public IEditorDataFilter DataFilter { get; set; }
    }

    public class EditorButtonsCollection : IEnumerable
    {
        private readonly List<EditorButton> buttons = new List<EditorButton>();

        public int Count { get { return buttons.Count; } }

        public EditorButton this[int index] { get { return buttons[index]; } }

        public void Add(EditorButton button)
        {
            buttons.Add(button);
        }

        public void Clear()
        {
            buttons.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return buttons.GetEnumerator();
        }
    }

    public class EditorWithText : EmbeddableEditorBase
    {
        private readonly EditorButtonsCollection buttonsRight = new EditorButtonsCollection();

        public EditorButtonsCollection ButtonsRight { get { return buttonsRight; } }
    }

    public class EditorWithCombo : EditorWithText
    {
        public ButtonDisplayStyle ButtonDisplayStyle { get; set; }
        public ButtonAlignment ButtonAlignment { get; set; }
    }

    /// <summary>Converts values between a cell's owner (the data) and its editor.</summary>
    public interface IEditorDataFilter
    {
        object Convert(EditorDataFilterConvertArgs conversionArgs);
    }

    public class EditorDataFilterConvertArgs
    {
        public EditorDataFilterConvertArgs(ConversionDirection direction, object context, object value)
        {
            Direction = direction;
            Context = context;
            Value = value;
            IsValid = true;
        }

        public ConversionDirection Direction { get; private set; }
        public object Context { get; private set; }
        public object Value { get; set; }
        public bool Handled { get; set; }
        public bool IsValid { get; set; }
    }

    #endregion

    #region UI elements

    /// <summary>A piece of a control's surface (the grid hands cell elements to mouse events).</summary>
    public class UIElement
    {
        /// <summary>
        /// This stub always gives null, whereas Infragistics returns the object of the requested
        /// type from this element or one of its parents, such as the row or cell under the mouse,
        /// so callers that read a context from a grid element find none here.
        /// </summary>
        public virtual object GetContext(Type type)
        {
            return null;
        }
    }

    public class UIElementEventArgs : EventArgs
    {
        public UIElementEventArgs(UIElement element)
        {
            Element = element;
        }

        public UIElement Element { get; private set; }
    }

    public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);

    #endregion
}
