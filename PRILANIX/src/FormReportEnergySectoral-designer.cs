/*
 * Holds the state the energy sectoral report form's handlers share: two report tables bound lazily
 * to two tabbed grids, docking panes for the legend and the note, decimal-format controls, and
 * values that link note saving, sheet export and reload on reactivation.
 */
namespace PRILANIX
{
    using System.Windows.Forms;

    using Infragistics.Win.FormattedLinkLabel;
    using Infragistics.Win.UltraWinDock;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinGrid.ExcelExport;

    using Spirit.TranslationManager;

    public partial class FormReportEnergySectoral : Form, ITranslatable
    {
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Feeds grid on the "est" tab; estMemoTable feeds gridMemo on the "estMemo" tab.
        /// </summary>
        private EnergySectoralTable estTable;
        private EnergySectoralTable estMemoTable;

        private UltraDockManager ultraDockManager1;

        private UltraTabControl tab;
        private UltraGrid grid;
        private UltraGrid gridMemo;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraFormattedLinkLabel legend;

        private WindowDockingArea windowDockingArea1; // Infragistics NetAdvantage
        private DockableWindow dockableWindow1; // Infragistics NetAdvantage
        private DockableWindow dockableWindow2; // Infragistics NetAdvantage
        private WindowDockingArea windowDockingArea3; // Infragistics NetAdvantage

        private AutoHideControl _FormReportEnergySectoralAutoHideControl;    // Infragistics NetAdvantage
        private UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaTop;    // Infragistics NetAdvantage
        private UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaBottom; // Infragistics NetAdvantage
        private UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaLeft;   // Infragistics NetAdvantage
        private UnpinnedTabArea _FormReportEnergySectoralUnpinnedTabAreaRight;  // Infragistics NetAdvantage

        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Panel panel1;
        private UltraFormattedTextEditor txtDocBox;
        private Button btnSaveDoc;
        private Button btnExcel;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraGridExcelExporter excelExporter;

        private CheckBox chkDecimalStrict;
        private Label lblNumDecimal1;
        private NumericUpDown numDecimal;
        private Button btnGridColors;

        /// <summary>
        /// Note text as last read or saved, with apostrophes already made backticks; the box text
        /// is compared with it to find unsaved edits.
        /// </summary>
        private string documentation;
        /// <summary>
        /// Last sheet row the exporter reached, set in its EndExport handler.
        /// </summary>
        private int lastExportedRowNumber;
        /// <summary>
        /// Set on each deactivation; the next activation clears it and reloads once.
        /// </summary>
        private bool mustRecalculate;
    }
}
