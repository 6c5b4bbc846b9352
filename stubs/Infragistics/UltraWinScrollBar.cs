// Stand-in for the Infragistics scroll bar namespace, written from this project's callers only.
namespace Infragistics.Win.UltraWinScrollBar
{
    public enum ScrollBarDisplayStyle
    {
        Default,
        Always,
        Automatic,
        Never
    }
}
