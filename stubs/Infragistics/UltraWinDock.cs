// Stand-in for the Infragistics docking manager, written from this project's callers only.
// The panes stay where the form's designer code puts them (docking areas along the form's
// edges, one captioned window per pane); the manager keeps the pane settings and captions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
    #region Enums

    public enum DockedLocation
    {
        DockedLeft,
        DockedTop,
        DockedBottom,
        Floating
    }

    public enum ChildPaneStyle
    {
        Default,
        HorizontalSplit,
        VerticalSplit,
        TabGroup
    }

    public enum CaptionStyle
    {
        Default,
        Smart,
        Medium,
        Large,
        BoldCenter,
        LightweightSmooth,
        Office2007,
        VisualStudio2005,
        VisualStudio2008,
        WindowsVista
    }

    public enum WindowStyle
    {
        Default,
        Flat,
        SingleFloatingWindow,
        FloatingPinboard,
        DockableWindowWithoutExternalBorder,
        Office2007,
        VisualStudio2005,
        VisualStudio2008,
        WindowsVista
    }

    public enum DragWindowStyle
    {
        Default,
        LayeredWindowWithIndicators,
        DockableWindowWithoutPreview,
        SolidRectangle,
        SolidRectangleOnly,
        LightweightFloating,
        ExactOutline,
        TranslucentThinFrame,
        TabGroupPreview
    }

    #endregion

    #region Panes

    /// <summary>Settings every pane takes unless it has its own; stored only.</summary>
    public class DockablePaneSettings
    {
        public Appearance ActiveCaptionAppearance { get; set; }
        public Appearance CaptionAppearance { get; set; }
        public Appearance TabAppearance { get; set; }
        public DefaultableBoolean AllowClose { get; set; }
        public UIElementBorderStyle BorderStyleCaption { get; set; }
    }

    public abstract class DockablePaneBase
    {
        private string text = string.Empty;

        protected DockablePaneBase(Guid id)
        {
            Id = id;
        }

        public Guid Id { get; private set; }

        public string Key { get; set; }

        /// <summary>
        /// Only stored in this stub, where the window bounds set by the form's designer code decide
        /// the size; Infragistics sizes the pane from it.
        /// </summary>
        public Size Size { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                OnTextChanged();
            }
        }

        protected virtual void OnTextChanged()
        {
        }
    }

    /// <summary>A pane that shows one control.</summary>
    public class DockableControlPane : DockablePaneBase
    {
        public DockableControlPane()
            : base(Guid.NewGuid())
        {
        }

        /// <summary>
        /// floatingIndex and dockedIndex are ignored in this stub, while Infragistics uses them to
        /// place the pane at that position within its floating and docked parents.
        /// </summary>
        public DockableControlPane(Guid id, Guid floatingParentId, int floatingIndex, Guid dockedParentId, int dockedIndex)
            : base(id)
        {
            FloatingParentId = floatingParentId;
            DockedParentId = dockedParentId;
        }

        internal Guid FloatingParentId { get; private set; }

        internal Guid DockedParentId { get; private set; }

        public Control Control { get; set; }

        public Rectangle OriginalControlBounds { get; set; }

        public Size FlyoutSize { get; set; }

        protected override void OnTextChanged()
        {
            DockableWindow window = Control == null ? null : Control.Parent as DockableWindow;
            if (window != null) window.Invalidate();
        }
    }

    /// <summary>The group of panes along one edge of the host (or floating).</summary>
    public class DockAreaPane : DockablePaneBase
    {
        private readonly DockablePanesCollection panes = new DockablePanesCollection();

        public DockAreaPane(DockedLocation location)
            : this(location, Guid.NewGuid())
        {
        }

        public DockAreaPane(DockedLocation location, Guid id)
            : base(id)
        {
            DockedLocation = location;
        }

        public DockedLocation DockedLocation { get; private set; }

        public DockablePanesCollection Panes
        {
            get { return panes; }
        }

        /// <summary>
        /// ChildPaneStyle, DockedBefore, FloatingLocation and SelectedTabIndex are only stored
        /// here; in Infragistics they decide whether the area splits or tabs its panes and where it
        /// docks or floats.
        /// </summary>
        public ChildPaneStyle ChildPaneStyle { get; set; }

        public Guid DockedBefore { get; set; }

        public Point FloatingLocation { get; set; }

        public int SelectedTabIndex { get; set; }
    }

    public class DockablePanesCollection : IEnumerable
    {
        private readonly List<DockablePaneBase> panes = new List<DockablePaneBase>();

        public int Count
        {
            get { return panes.Count; }
        }

        public DockablePaneBase this[int index]
        {
            get { return panes[index]; }
        }

        public void AddRange(DockablePaneBase[] panes)
        {
            this.panes.AddRange(panes);
        }

        public IEnumerator GetEnumerator()
        {
            return panes.GetEnumerator();
        }
    }

    public class DockAreasCollection : IEnumerable
    {
        private readonly List<DockAreaPane> areas = new List<DockAreaPane>();

        public int Count
        {
            get { return areas.Count; }
        }

        public DockAreaPane this[int index]
        {
            get { return areas[index]; }
        }

        public void AddRange(DockAreaPane[] areas)
        {
            this.areas.AddRange(areas);
        }

        public IEnumerator GetEnumerator()
        {
            return areas.GetEnumerator();
        }
    }

    /// <summary>Every control pane of the manager, by index or key.</summary>
    public class DockControlPanesCollection : IEnumerable
    {
        private readonly UltraDockManager manager;

        internal DockControlPanesCollection(UltraDockManager manager)
        {
            this.manager = manager;
        }

        private List<DockableControlPane> All
        {
            get
            {
                List<DockableControlPane> result = new List<DockableControlPane>();
                foreach (DockAreaPane area in manager.DockAreas) Collect(area, result);
                return result;
            }
        }

        private static void Collect(DockAreaPane area, List<DockableControlPane> result)
        {
            foreach (DockablePaneBase pane in area.Panes)
            {
                DockableControlPane cp = pane as DockableControlPane;
                if (cp != null) result.Add(cp);
                else if (pane is DockAreaPane) Collect((DockAreaPane)pane, result);
            }
        }

        public int Count
        {
            get { return All.Count; }
        }

        public DockableControlPane this[int index]
        {
            get { return All[index]; }
        }

        public DockableControlPane this[string key]
        {
            get
            {
                DockableControlPane pane = All.Find(p => p.Key == key);
                if (pane == null) throw new ArgumentException("No pane with key " + key, "key");
                return pane;
            }
        }

        public DockableControlPane this[Control control]
        {
            get { return All.Find(p => p.Control == control); }
        }

        public IEnumerator GetEnumerator()
        {
            return All.GetEnumerator();
        }
    }

    #endregion

    #region Controls

    /// <summary>An area docked at an edge of the host; its windows keep their designed share of it when it is resized.</summary>
    public class WindowDockingArea : Panel
    {
        private readonly Dictionary<Control, Rectangle> designBounds = new Dictionary<Control, Rectangle>();
        private bool laying;

        public UltraDockManager Owner { get; set; }

        /// <summary>The designer code may set a window's bounds before or after adding it; bounds set by this area's own layout do not count.</summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            designBounds[e.Control] = e.Control.Bounds;
            e.Control.LocationChanged += Window_BoundsChanged;
            e.Control.SizeChanged += Window_BoundsChanged;
        }

        private void Window_BoundsChanged(object sender, EventArgs e)
        {
            if (!laying) designBounds[(Control)sender] = ((Control)sender).Bounds;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            List<Control> windows = new List<Control>();
            int designWidth = 0, designHeight = 0;
            foreach (Control c in Controls)
            {
                Rectangle d;
                if (!(c is DockableWindow) || !designBounds.TryGetValue(c, out d)) continue;
                windows.Add(c);
                designWidth = Math.Max(designWidth, d.Right);
                designHeight = Math.Max(designHeight, d.Bottom);
            }
            if (laying || Width <= 0 || Height <= 0 || designWidth <= 0 || designHeight <= 0) return;
            laying = true;
            try
            {
                foreach (Control c in windows)
                {
                    Rectangle d = designBounds[c];
                    int left = d.Left * Width / designWidth, right = d.Right * Width / designWidth;
                    int top = d.Top * Height / designHeight, bottom = d.Bottom * Height / designHeight;
                    c.Bounds = new Rectangle(left, top, right - left, bottom - top);
                }
            }
            finally
            {
                laying = false;
            }
        }
    }

    /// <summary>The captioned window that holds one pane's control.</summary>
    public class DockableWindow : Panel
    {
        private const int CaptionHeight = 20;

        public DockableWindow()
        {
            Padding = new Padding(0, CaptionHeight, 0, 0);
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public UltraDockManager Owner { get; set; }

        private DockableControlPane Pane
        {
            get
            {
                if (Owner == null) return null;
                foreach (Control c in Controls)
                {
                    DockableControlPane pane = Owner.ControlPanes[c];
                    if (pane != null) return pane;
                }
                return null;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
            using (Brush b = new SolidBrush(SystemColors.InactiveCaption))
                e.Graphics.FillRectangle(b, caption);
            DockableControlPane pane = Pane;
            if (pane != null)
                TextRenderer.DrawText(e.Graphics, pane.Text, Font, new Rectangle(4, 0, Width - 4, CaptionHeight), SystemColors.InactiveCaptionText,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>The strip where unpinned panes would show their tabs; empty, as panes stay pinned.</summary>
    public class UnpinnedTabArea : Panel
    {
        public UltraDockManager Owner { get; set; }
    }

    /// <summary>The fly-out of an unpinned pane; hidden, as panes stay pinned.</summary>
    public class AutoHideControl : Panel
    {
        public AutoHideControl()
        {
            Visible = false;
        }

        public UltraDockManager Owner { get; set; }

        /// <summary>
        /// The fly-out can never become visible in this stub, whereas Infragistics shows it when an
        /// unpinned pane is brought out.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(false);
        }
    }

    #endregion

    #region UltraDockManager

    /// <summary>
    /// Keeps the dock areas, panes and their settings of a host form.
    /// </summary>
    public class UltraDockManager : Component, ISupportInitialize, IPersistComponentSettings
    {
        private readonly DockAreasCollection dockAreas;
        private readonly DockControlPanesCollection controlPanes;
        private readonly DockablePaneSettings defaultPaneSettings = new DockablePaneSettings();

        public UltraDockManager()
        {
            dockAreas = new DockAreasCollection();
            controlPanes = new DockControlPanesCollection(this);
        }

        public UltraDockManager(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public DockAreasCollection DockAreas
        {
            get { return dockAreas; }
        }

        public DockControlPanesCollection ControlPanes
        {
            get { return controlPanes; }
        }

        public DockablePaneSettings DefaultPaneSettings
        {
            get { return defaultPaneSettings; }
        }

        public ContainerControl HostControl { get; set; }

        /// <summary>
        /// These style and button options are only stored; Infragistics draws captions, windows,
        /// splitter bars and drag outlines by them and shows the close and menu buttons
        /// accordingly.
        /// </summary>
        public UIElementBorderStyle BorderStyleSplitterBars { get; set; }

        public UIElementBorderStyle BorderStyleUnpinnedTabArea { get; set; }

        public CaptionStyle CaptionStyle { get; set; }

        public WindowStyle WindowStyle { get; set; }

        public DragWindowStyle DragWindowStyle { get; set; }

        public bool ShowCloseButton { get; set; }

        public DefaultableBoolean ShowMenuButton { get; set; }

        /// <summary>
        /// SaveSettings and SettingsKey are only stored; Infragistics saves and restores the pane
        /// layout under SettingsKey when SaveSettings is true, which this stub never does.
        /// </summary>
        public bool SaveSettings { get; set; }

        public string SettingsKey { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>The layout is the designer's, so no settings are read.</summary>
        public void LoadComponentSettings()
        {
        }

        /// <summary>The layout is the designer's, so no settings are written.</summary>
        public void SaveComponentSettings()
        {
        }

        public void ResetComponentSettings()
        {
        }
    }

    #endregion
}
