// Stand-in for the Infragistics tool tip manager, written from this project's callers only.
// It hands the tips to System.Windows.Forms.ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>
    /// Keeps one tip per control and shows it through a single WinForms ToolTip beside the pointer
    /// only when ShowToolTip is called for that control; HideToolTip hides the tip last shown.
    /// </summary>
    public class UltraToolTipInfo
    {
        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }

        public DefaultableBoolean Enabled { get; set; }
    }

    /// <summary>Shows a tip per control, on demand, next to the mouse pointer.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
        private Control shownOn;

        public UltraToolTipManager()
        {
            Enabled = true;
            AutoPopDelay = 5000;
        }

        public UltraToolTipManager(IContainer container)
            : this()
        {
            if (container != null) container.Add(this);
        }

        public ContainerControl ContainingControl { get; set; }

        public bool Enabled { get; set; }

        public int AutoPopDelay { get; set; }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
        }

        public void ShowToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (!Enabled || control == null || !infos.TryGetValue(control, out info) || info.Enabled == DefaultableBoolean.False) return;
            if (!control.IsHandleCreated) return;
            toolTip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
            Point p = control.PointToClient(Cursor.Position);
            toolTip.Show(info.ToolTipText ?? string.Empty, control, p.X + 12, p.Y + 18, AutoPopDelay > 0 ? AutoPopDelay : 5000);
            shownOn = control;
        }

        public void HideToolTip()
        {
            if (shownOn != null) toolTip.Hide(shownOn);
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}
