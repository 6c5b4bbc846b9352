// Stand-in for the Infragistics progress bar, written from this project's callers only.
using System;

namespace Infragistics.Win.UltraWinProgressBar
{
    public enum ProgressBarStyle
    {
        Default,
        Continuous,
        Segmented,
        SegmentedPartial
    }

    /// <summary>A progress bar that can be moved on by a number of steps.</summary>
    public class UltraProgressBar : System.Windows.Forms.ProgressBar
    {
        private ProgressBarStyle style;

        public new ProgressBarStyle Style
        {
            get { return style; }
            set
            {
                style = value;
                base.Style = value == ProgressBarStyle.Continuous ? System.Windows.Forms.ProgressBarStyle.Continuous : System.Windows.Forms.ProgressBarStyle.Blocks;
            }
        }

        /// <summary>Adds to Value, never beyond Maximum.</summary>
        public void IncrementValue(int increment)
        {
            Value = Math.Max(Minimum, Math.Min(Maximum, Value + increment));
        }
    }
}
