// Stand-in for the Infragistics tab control, written from this project's callers only.
// The control draws its own tab strip and shows the page of the selected tab below it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    #region Event args and delegates

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab, UltraTab previousSelectedTab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }

    public class SelectedTabChangingEventArgs : CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);

    #endregion

    #region Pages

    /// <summary>The page that holds the controls of one tab.</summary>
    public class UltraTabPageControl : Panel
    {
        private bool layoutHeld;

        /// <summary>
        /// The designer code adds the page's controls while the page still has a panel's default size and sizes
        /// it after: its layout waits for its tab control, so that anchored controls keep their designer distances.
        /// </summary>
        public UltraTabPageControl()
        {
            SuspendLayout();
            layoutHeld = true;
        }

        internal UltraTab OwnerTab { get; set; }

        public UltraTab Tab
        {
            get { return OwnerTab; }
        }

        public UltraTabControl TabControl
        {
            get { return Parent as UltraTabControl; }
        }

        /// <summary>Lays the controls out from now on, anchored at their present distances from the page's edges.</summary>
        internal void ReleaseLayout()
        {
            if (!layoutHeld) return;
            layoutHeld = false;
            ResumeLayout(false);
            PerformLayout();
        }
    }

    /// <summary>The page that keeps the shared controls while no tab shows them.</summary>
    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
    }

    #endregion

    #region Tabs

    public class UltraTab
    {
        private string text = string.Empty;
        private bool visible = true;
        private bool enabled = true;
        private UltraTabPageControl tabPage;

        internal UltraTabControl Control { get; set; }

        public string Key { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                if (Control != null) Control.Invalidate();
            }
        }

        public UltraTabPageControl TabPage
        {
            get { return tabPage; }
            set
            {
                tabPage = value;
                if (value != null) value.OwnerTab = this;
            }
        }

        /// <summary>Hiding the selected tab selects the next visible one; showing a tab selects it when none is selected.</summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                if (Control != null) Control.TabVisibilityChanged(this);
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (Control != null) Control.Invalidate();
            }
        }

        public bool Selected
        {
            get { return Control != null && Control.SelectedTab == this; }
            set
            {
                if (value && Control != null) Control.SelectedTab = this;
            }
        }

        /// <summary>Moves the tab next to another; with no target it becomes the first tab.</summary>
        public void Reposition(UltraTab target, RelativePosition position)
        {
            if (Control == null) return;
            Control.Tabs.Move(this, target, position);
        }
    }

    public class UltraTabsCollection : IEnumerable
    {
        private readonly UltraTabControl owner;
        private readonly List<UltraTab> tabs = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return tabs.Count; }
        }

        public UltraTab this[int index]
        {
            get { return tabs[index]; }
        }

        public UltraTab this[string key]
        {
            get
            {
                UltraTab tab = tabs.Find(t => t.Key == key);
                if (tab == null) throw new ArgumentException("No tab with key " + key, "key");
                return tab;
            }
        }

        public bool Exists(string key)
        {
            return tabs.Exists(t => t.Key == key);
        }

        internal int IndexOf(UltraTab tab)
        {
            return tabs.IndexOf(tab);
        }

        public UltraTab Add(UltraTab tab)
        {
            tabs.Add(tab);
            tab.Control = owner;
            owner.TabAdded(tab);
            return tab;
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs) Add(tab);
        }

        internal void Remove(UltraTab tab)
        {
            if (!tabs.Contains(tab)) return;
            tab.Visible = false;
            tabs.Remove(tab);
            tab.Control = null;
            owner.Invalidate();
        }

        public void Clear()
        {
            foreach (UltraTab tab in tabs.ToArray()) Remove(tab);
        }

        internal void Move(UltraTab tab, UltraTab target, RelativePosition position)
        {
            tabs.Remove(tab);
            int index = target == null ? 0 : tabs.IndexOf(target);
            if (index < 0) index = tabs.Count;
            else if (target != null && position == RelativePosition.AfterTarget) index++;
            tabs.Insert(index, tab);
            owner.Invalidate();
        }

        public IEnumerator GetEnumerator()
        {
            return tabs.ToArray().GetEnumerator();
        }
    }

    /// <summary>Controls shown on the page of whichever tab is selected.</summary>
    public class SharedControlsCollection : IEnumerable
    {
        private readonly List<Control> controls = new List<Control>();
        private readonly UltraTabControl owner;

        internal SharedControlsCollection(UltraTabControl owner)
        {
            this.owner = owner;
        }

        public void Add(Control control)
        {
            if (!controls.Contains(control)) controls.Add(control);
            owner.PlaceSharedControls();
        }

        public void AddRange(Control[] controls)
        {
            foreach (Control c in controls) Add(c);
        }

        public IEnumerator GetEnumerator()
        {
            return controls.GetEnumerator();
        }
    }

    #endregion

    #region UltraTabControl

    /// <summary>
    /// Tabs in a strip at the top; the page of the selected tab fills the rest.
    /// </summary>
    public class UltraTabControl : Control, ISupportInitialize
    {
        private const int StripHeight = 22;
        private readonly UltraTabsCollection tabs;
        private readonly SharedControlsCollection sharedControls;
        private readonly List<KeyValuePair<UltraTab, Rectangle>> tabBounds = new List<KeyValuePair<UltraTab, Rectangle>>();
        private UltraTab selectedTab;
        private UltraTabSharedControlsPage sharedControlsPage;
        private bool initializing;

        public UltraTabControl()
        {
            tabs = new UltraTabsCollection(this);
            sharedControls = new SharedControlsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event SelectedTabChangingEventHandler SelectedTabChanging;

        public UltraTabsCollection Tabs
        {
            get { return tabs; }
        }

        public SharedControlsCollection SharedControls
        {
            get { return sharedControls; }
        }

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return sharedControlsPage; }
            set
            {
                sharedControlsPage = value;
                if (value != null) value.Visible = false;
            }
        }

        /// <summary>
        /// The selected tab; setting it raises SelectedTabChanging (which can cancel) and SelectedTabChanged.
        /// </summary>
        public UltraTab SelectedTab
        {
            get { return selectedTab; }
            set { Select(value); }
        }

        public UltraTab ActiveTab
        {
            get { return selectedTab; }
            set { Select(value); }
        }

        public void BeginInit()
        {
            initializing = true;
        }

        /// <summary>The pages the designer code filled and sized lay out their controls from here on.</summary>
        public void EndInit()
        {
            initializing = false;
            foreach (Control c in Controls)
                if (c is UltraTabPageControl) ((UltraTabPageControl)c).ReleaseLayout();
            PerformLayout();
        }

        internal void TabAdded(UltraTab tab)
        {
            if (tab.TabPage != null && tab.TabPage.Parent != this) Controls.Add(tab.TabPage);
            // The first tab is selected silently and announced once the code adding it has finished: by
            // OnCreateControl before the control is created, by a posted call after.
            if (selectedTab == null && tab.Visible && (!Created || IsHandleCreated))
            {
                selectedTab = tab;
                if (Created) BeginInvoke((MethodInvoker)delegate
                {
                    if (selectedTab == tab && SelectedTabChanged != null) SelectedTabChanged(this, new SelectedTabChangedEventArgs(tab, null));
                });
            }
            if (selectedTab == null && tab.Visible) Select(tab);
            else ShowPages();
        }

        internal void TabVisibilityChanged(UltraTab tab)
        {
            if (!tab.Visible && tab == selectedTab)
            {
                UltraTab next = null;
                int index = tabs.IndexOf(tab);
                for (int i = index + 1; i < tabs.Count && next == null; i++)
                    if (tabs[i].Visible) next = tabs[i];
                for (int i = index - 1; i >= 0 && next == null; i--)
                    if (tabs[i].Visible) next = tabs[i];
                if (!Select(next)) tab.Visible = true;
            }
            else if (tab.Visible && selectedTab == null && Visible)
            {
                // A hidden tab control selects nothing by itself: the code selects the tab once it shows the control.
                Select(tab);
            }
            ShowPages();
        }

        private bool Select(UltraTab tab)
        {
            if (tab == selectedTab) return true;
            if (tab != null && (tab.Control != this || !tab.Visible)) return false;
            if (SelectedTabChanging != null)
            {
                SelectedTabChangingEventArgs e = new SelectedTabChangingEventArgs(tab);
                SelectedTabChanging(this, e);
                if (e.Cancel) return false;
            }
            UltraTab previous = selectedTab;
            selectedTab = tab;
            // The page takes the control's size first, so that the shared controls keep their distances from its edges.
            ShowPages();
            PlaceSharedControls();
            CreatePage(tab);
            if (SelectedTabChanged != null) SelectedTabChanged(this, new SelectedTabChangedEventArgs(tab, previous));
            return true;
        }

        private bool creatingPage;

        /// <summary>
        /// Creates the page (so its controls' Load runs) before the change is announced, as a click on the tab does.
        /// </summary>
        private void CreatePage(UltraTab tab)
        {
            if (tab == null || tab.TabPage == null || tab.TabPage.Created || FindForm() == null || !FindForm().Created) return;
            var uncreated = new Stack<Control>();
            for (Control c = tab.TabPage; c != null && !c.Created; c = c.Parent) uncreated.Push(c);
            creatingPage = true;
            try
            {
                while (uncreated.Count > 0) uncreated.Pop().CreateControl();
            }
            finally
            {
                creatingPage = false;
            }
        }

        /// <summary>Moves the shared controls onto the selected tab's page (or back to the shared page when none is selected).</summary>
        internal void PlaceSharedControls()
        {
            if (placing) return;
            Control target = selectedTab != null && selectedTab.TabPage != null ? selectedTab.TabPage : sharedControlsPage;
            if (target == null) return;
            placing = true;
            try
            {
                foreach (Control c in sharedControls)
                    if (c.Parent != target) target.Controls.Add(c);
            }
            finally
            {
                placing = false;
            }
        }

        private bool placing;

        private void ShowPages()
        {
            foreach (Control c in Controls)
            {
                UltraTabPageControl page = c as UltraTabPageControl;
                if (page != null)
                {
                    bool show = selectedTab != null && selectedTab.TabPage == page;
                    if (show)
                    {
                        page.Bounds = PageBounds;
                        page.BringToFront();
                    }
                    page.Visible = show;
                }
            }
            Invalidate();
        }

        private Rectangle PageBounds
        {
            get { return new Rectangle(1, StripHeight + 1, Math.Max(0, Width - 2), Math.Max(0, Height - StripHeight - 2)); }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is UltraTabPageControl)
            {
                e.Control.Visible = selectedTab != null && selectedTab.TabPage == e.Control;
                // A page that code adds after the designer code is filled and sized by then.
                if (!initializing) ((UltraTabPageControl)e.Control).ReleaseLayout();
            }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            PlaceSharedControls();
            // The tab selected while the designer code ran is announced once the control is created.
            if (selectedTab != null && SelectedTabChanged != null && !creatingPage) SelectedTabChanged(this, new SelectedTabChangedEventArgs(selectedTab, null));
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (selectedTab != null && selectedTab.TabPage != null) selectedTab.TabPage.Bounds = PageBounds;
            // The designer code may put shared controls back on the shared page after the first tab is selected.
            PlaceSharedControls();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            tabBounds.Clear();
            List<UltraTab> shown = new List<UltraTab>();
            List<int> widths = new List<int>();
            int total = 0;
            foreach (UltraTab tab in tabs)
            {
                if (!tab.Visible) continue;
                int w = TextRenderer.MeasureText(g, tab.Text, Font).Width + 16;
                shown.Add(tab);
                widths.Add(w);
                total += w + 1;
            }
            // Tabs that do not fit share the width, their texts cut with an ellipsis.
            int room = Math.Max(1, Width - 4);
            int x = 2;
            for (int i = 0; i < shown.Count; i++)
            {
                UltraTab tab = shown[i];
                int w = total > room ? Math.Max(12, widths[i] * room / total) : widths[i];
                Rectangle r = new Rectangle(x, 2, w, StripHeight - 2);
                bool selected = tab == selectedTab;
                if (selected) r = new Rectangle(r.X, 0, r.Width, StripHeight + 1);
                using (Brush b = new SolidBrush(selected ? SystemColors.Window : SystemColors.Control))
                    g.FillRectangle(b, r);
                g.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width, r.Height - 1);
                TextRenderer.DrawText(g, tab.Text, Font, r, tab.Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                tabBounds.Add(new KeyValuePair<UltraTab, Rectangle>(tab, r));
                x += w + 1;
            }
            g.DrawRectangle(SystemPens.ControlDark, 0, StripHeight, Width - 1, Height - StripHeight - 1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (KeyValuePair<UltraTab, Rectangle> pair in tabBounds)
            {
                if (pair.Value.Contains(e.Location) && pair.Key.Enabled)
                {
                    Select(pair.Key);
                    break;
                }
            }
        }
    }

    #endregion
}
