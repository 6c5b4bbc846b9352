// Stand-in for the Infragistics namespaces that this project's code imports but takes no type
// from, written from this project's callers only. Each namespace holds one internal marker type
// so that its using directive compiles.

namespace Infragistics
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Shared
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Shared.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Documents.Excel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.Printing
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.SupportDialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.SupportDialogs.CalcManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinCalcManager.Excel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinGrid.CellDataExportTools
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinMaskedEdit
{
    internal static class NamespaceMarker
    {
    }
}

namespace Infragistics.Win.UltraWinTabs
{
    internal static class NamespaceMarker
    {
    }
}
