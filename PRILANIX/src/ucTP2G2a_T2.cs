/*
 * A Windows Forms worksheet control that holds one Infragistics grid, in which each row is a
 * system with stock and flow amounts of one gas, and computed columns turn those amounts into
 * emissions in Gg. The host builds it with an event distributor, then sets Data4UC, because every
 * caption and header text is looked up through Data4UC.getText. Binding data fires
 * grid_InitializeLayout, which builds a four-level group header, adds the five formula columns and
 * a total summary. OnUCActivate announces the gas and asks Data4UC to fill the grid while
 * Initialization is true. Row, cell and edit events pass the NK columns and the active cell to
 * UltraUtilities, and language or colour changes redo texts and styling.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Xml.Serialization;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2G2a_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Translator backing field; only the Translator property reads or writes it, and text
        /// lookups here go through Data4UC instead.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Data source and text provider for this control; getText and OnUCActivate dereference it,
        /// so it must be set before Load, layout initialisation or activation.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backing field of Initialization; true only while OnUCActivate is loading data.
        /// </summary>
        private Boolean initialization;

        #region Properties

        /// <summary>
        /// Source of application-wide colour and language events; set once in the constructor and
        /// used again to unsubscribe.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The distributor must not be null, since its events are subscribed right away.
        /// </summary>
        public ucTP2G2a_T2(IEventDistributor eventDistributor)
        {
            // INICIALIZATION OF COMPONENTS 
            InitializeComponent();
            // Starts outside a data load; OnUCActivate is the only code here that sets it to true.
            Initialization = false;
            // Set reference on EventDistributor
            EventDistributor = eventDistributor;
            // These handlers stay attached until OnUCDeactivate removes them.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }
        /// <summary>
        /// Redoes the fixed label texts first, then the grid headers and row texts that depend on
        /// the language.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }
        /// <summary>
        /// Restyles each grid this control exposes; EmissionFactors is always null here, so only
        /// the main grid is styled.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null) { UltraUtilities.ApplyStyle2Grid(Grid, e); }
            if (EmissionFactors != null) { UltraUtilities.ApplyStyle2Grid(EmissionFactors, e); }
        }
        #endregion

        /// <summary>
        /// Initialization is true for the whole load, so code that reads it can tell filled values
        /// from user edits. Listeners of SelectedGasChanged are told about the gas before FillData
        /// runs, so they can react before the rows arrive.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            raiseSelectedGasChanged();
            Data4UC.FillData(this);
            Initialization = false;
        }


        
        /// <summary>
        /// Only detaches the event handlers; after this, colour and language changes no longer
        /// reach the control.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Read by the host and shared code to know whether values are being loaded by OnUCActivate
        /// rather than typed.
        /// </summary>
        public Boolean Initialization { get { return initialization; } set { initialization = value; } }
        /// <summary>
        /// Must be assigned by the host before the control loads, since all text lookups forward to
        /// it.
        /// </summary>
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        public ITranslator Translator { get { return trans; } set { trans = value; } }

        #region IUC interface implementation

        /// <summary>
        /// This sheet has no emission factor drop-down, so callers get null and must check for it.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Exposes the designer grid so shared helpers and this class work on the same instance.
        /// </summary>
        public UltraGrid Grid
        {
            get
            {
                return grid;
            }
        }

        /// <summary>
        /// No fuel type list on this sheet; always null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// No gas selector on this sheet; always null, since the gas is fixed by SelectedGas.
        /// </summary>
        public ComboBox GasWTS
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The save button is hidden by the designer; SetControls is the only code here that
        /// changes it.
        /// </summary>
        public Button BtnRowSave
        {
            get
            {
                return btnRowSave;
            }
        }

        /// <summary>
        /// The delete button starts disabled; this class never enables it, so that is left to the
        /// code that receives it.
        /// </summary>
        public Button BtnDelRows
        {
            get
            {
                return btnDelSelRows;
            }
        }

        public Button BtnUncertainties
        {
            get
            {
                return btnUncertainties;
            }
        }

        /// <summary>
        /// Read-only; the text comes from the designer label or a language change.
        /// </summary>
        public String Sector
        {
            get
            {
                return lblSector.Text;
            }
        }

        /// <summary>
        /// The setter trims surrounding white space before display; a null value throws on Trim.
        /// </summary>
        public String Category
        {
            get
            {
                return lblCategory.Text;
            }
            set
            {
                lblCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Same trimming rule as Category; a null value throws.
        /// </summary>
        public String SubCategory
        {
            get
            {
                return lblSubCategory.Text;
            }
            set
            {
                lblSubCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Read-only; the sheet title is fixed in the designer.
        /// </summary>
        public String Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// Caption of a top header group; the numbers passed to getText are text ids resolved by
        /// Data4UC.
        /// </summary>
        private string LegendDecrease
        {
            get { return getText(1859); }
        }
        /// <summary>
        /// The pattern puts the legend on the first line and the unit in parentheses on the second,
        /// e.g. legend "X" and unit "t" give "X", a new line, then "(t)".
        /// </summary>
        private string LegendDecreaseWithUnit
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, LegendDecrease, getText(261)); }
        }
        private string LegendAcquisition
        {
            get { return getText(1860); }
        }
        private string LegendAcquisitionWithUnit
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, LegendAcquisition, getText(261)); }
        }
        private string LegendDisbursements
        {
            get { return getText(1861); }
        }
        private string LegendDisbursementsWithUnit
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, LegendDisbursements, getText(261)); }
        }
        private string LegendIncrease
        {
            get { return getText(1862); }
        }
        private string LegendIncreaseWithUnit
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, LegendIncrease, getText(261)); }
        }
        /// <summary>
        /// Caption for the system name column; it has no unit line because the column holds text.
        /// </summary>
        private string LegendSystem
        {
            get { return getText(1846); }
        }
        /// <summary>
        /// The column captions below follow the same two-line pattern of legend, then unit in
        /// parentheses.
        /// </summary>
        private string LegendStoredStart
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1847), getText(261)); }
        }
        private string LegendStoredEnd
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1848), getText(261)); }
        }
        private string LegendPurchasedProd
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1849), getText(261)); }
        }
        private string LegendPurchasedAwacs
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1850), getText(261)); }
        }
        private string LegendReturnedSite
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1851), getText(261)); }
        }
        private string LegendTransferred
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1852), getText(261)); }
        }
        private string LegendReturnedSuppl
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1853), getText(261)); }
        }
        private string LegendRecycled
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1854), getText(261)); }
        }
        private string LegendDestroyed
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1855), getText(261)); }
        }
        private string LegendChargeSystem
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1856), getText(261)); }
        }
        /// <summary>
        /// Uses a different unit text id than the other amount columns.
        /// </summary>
        private string LegendChargeNew
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1857), getText(1887)); }
        }
        private string LegendChargeRetiring
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(1858), getText(1887)); }
        }
        /// <summary>
        /// The unit is the literal "Gg" rather than a translated id, matching the division by 1000
        /// in the em_gg formula.
        /// </summary>
        private string LegendEmissionsGg
        {
            get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(311)); }
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Runs when the grid gets its data source and builds the whole band layout; the bound
        /// table must already have every column key used here, or the Columns indexer fails.
        /// </summary>
        private void grid_InitializeLayout(object sender,
                                           InitializeLayoutEventArgs e)
        {
            // Lets the grid show the error info that bound rows report, on both rows and cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // A new-row template is pinned at the top of the grid, and rows can be deleted.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            // Styles the total shown under the em_gg column.
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            // for row layout
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Group layout lets groups nest inside groups; column headers are hidden because every
            // caption is carried by a group.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // First level: six top headers; the first and last stay blank, the middle four name
            // the decrease, acquisition, disbursement and increase sections.
            e.Layout.Bands[0].Groups.Add("grpH1", "");
            e.Layout.Bands[0].Groups.Add("grpH2", LegendDecrease);
            e.Layout.Bands[0].Groups.Add("grpH3", LegendAcquisition);
            e.Layout.Bands[0].Groups.Add("grpH4", LegendDisbursements);
            e.Layout.Bands[0].Groups.Add("grpH5", LegendIncrease);
            e.Layout.Bands[0].Groups.Add("grpH6", "");

            // Second level: one group per letter, A to Q, placed under its section, so A-C sit
            // under decrease, D-G under acquisition, H-L under disbursements, M-P under increase
            // and Q under the last header.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups["grp1"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH1"];
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH2"];
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups["grpB"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH2"];
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups["grpC"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH2"];
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups["grpD"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH3"];
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups["grpE"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH3"];
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups["grpF"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH3"];
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups["grpG"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH3"];
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups["grpH"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH4"];
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups["grpI"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH4"];
            e.Layout.Bands[0].Groups.Add("grpJ", "J");
            e.Layout.Bands[0].Groups["grpJ"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH4"];
            e.Layout.Bands[0].Groups.Add("grpK", "K");
            e.Layout.Bands[0].Groups["grpK"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH4"];
            e.Layout.Bands[0].Groups.Add("grpL", "L");
            e.Layout.Bands[0].Groups["grpL"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH4"];
            e.Layout.Bands[0].Groups.Add("grpM", "M");
            e.Layout.Bands[0].Groups["grpM"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH5"];
            e.Layout.Bands[0].Groups.Add("grpN", "N");
            e.Layout.Bands[0].Groups["grpN"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH5"];
            e.Layout.Bands[0].Groups.Add("grpO", "O");
            e.Layout.Bands[0].Groups["grpO"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH5"];
            e.Layout.Bands[0].Groups.Add("grpP", "P");
            e.Layout.Bands[0].Groups["grpP"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH5"];
            e.Layout.Bands[0].Groups.Add("grpQ", "Q");
            e.Layout.Bands[0].Groups["grpQ"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH6"];
            // The documentation buttons get their own untitled slot under the last header.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups["grpDoc"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH6"];

            // Third level: one caption group per letter holding the translated legend with its
            // unit.
            e.Layout.Bands[0].Groups.Add("col1", LegendSystem);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grp1"];
            // Gives the system caption a fixed height of 120 so the taller wrapped captions of the
            // other columns line up with it.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize
                = new Size(0, 120);
            e.Layout.Bands[0].Groups.Add("colA", LegendStoredStart);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendStoredEnd);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendDecreaseWithUnit);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", LegendPurchasedProd);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendPurchasedAwacs);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colF", LegendReturnedSite);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("colG", LegendAcquisitionWithUnit);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Groups.Add("colH", LegendTransferred);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Groups.Add("colI", LegendReturnedSuppl);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpI"];
            e.Layout.Bands[0].Groups.Add("colJ", LegendRecycled);
            e.Layout.Bands[0].Groups["colJ"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpJ"];
            e.Layout.Bands[0].Groups.Add("colK", LegendDestroyed);
            e.Layout.Bands[0].Groups["colK"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpK"];
            e.Layout.Bands[0].Groups.Add("colL", LegendDisbursementsWithUnit);
            e.Layout.Bands[0].Groups["colL"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpL"];
            e.Layout.Bands[0].Groups.Add("colM", LegendChargeSystem);
            e.Layout.Bands[0].Groups["colM"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpM"];
            e.Layout.Bands[0].Groups.Add("colN", LegendChargeNew);
            e.Layout.Bands[0].Groups["colN"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpN"];
            e.Layout.Bands[0].Groups.Add("colO", LegendChargeRetiring);
            e.Layout.Bands[0].Groups["colO"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpO"];
            e.Layout.Bands[0].Groups.Add("colP", LegendIncreaseWithUnit);
            e.Layout.Bands[0].Groups["colP"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpP"];
            e.Layout.Bands[0].Groups.Add("colQ", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colQ"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpQ"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpDoc"];

            // Fourth level: one group per column that shows the formula in the header for computed
            // columns and stays blank for entered ones.
            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["col1"];
            // Fixed height of 40 for the formula row, matching the 120 used one level up.
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 40);
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C=A-B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fF", "");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colF"];
            e.Layout.Bands[0].Groups.Add("fG", "G=D+E+F");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colG"];
            e.Layout.Bands[0].Groups.Add("fH", "");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colH"];
            e.Layout.Bands[0].Groups.Add("fI", "");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colI"];
            e.Layout.Bands[0].Groups.Add("fJ", "");
            e.Layout.Bands[0].Groups["fJ"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colJ"];
            e.Layout.Bands[0].Groups.Add("fK", "");
            e.Layout.Bands[0].Groups["fK"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colK"];
            e.Layout.Bands[0].Groups.Add("fL", "L=H+I+J+K");
            e.Layout.Bands[0].Groups["fL"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colL"];
            e.Layout.Bands[0].Groups.Add("fM", "");
            e.Layout.Bands[0].Groups["fM"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colM"];
            e.Layout.Bands[0].Groups.Add("fN", "");
            e.Layout.Bands[0].Groups["fN"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colN"];
            e.Layout.Bands[0].Groups.Add("fO", "");
            e.Layout.Bands[0].Groups["fO"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colO"];
            e.Layout.Bands[0].Groups.Add("fP", "P=M*(N-O)");
            e.Layout.Bands[0].Groups["fP"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colP"];
            e.Layout.Bands[0].Groups.Add("fQ", "Q=(C+G-L-P)/10^3");
            e.Layout.Bands[0].Groups["fQ"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colQ"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["colDoc"];

            // The record key stays in the data but is hidden from the user.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // column key = system
            e.Layout.Bands[0].Columns["system"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["f1"];
            // column key = stored_start
            e.Layout.Bands[0].Columns["stored_start"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fA"];
            // Entered amounts are right-aligned and limited to zero or more by MinValue; the same
            // settings repeat for each input column below.
            e.Layout.Bands[0].Columns["stored_start"].CellAppearance.TextHAlign = HAlign.Right;
            // Only stored_start carries this tag; the other inputs get the second tag, and the
            // shared helpers read the tags to tell the columns apart.
            e.Layout.Bands[0].Columns["stored_start"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["stored_start"].MinValue = 0;
            // Adds an NK button to this cell; clicking it runs grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["stored_start"],
                grid_Activity_NK_Click);
            // column key = stored_end
            e.Layout.Bands[0].Columns["stored_end"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["stored_end"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["stored_end"].MinValue = 0;
            // Input columns with this tag are handled as a group by the shared helpers.
            e.Layout.Bands[0].Columns["stored_end"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = decrease
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("decrease");
            // Computed columns are unbound, shaded light green and filled by the grid's formula
            // engine; e.g. A = 10 and B = 4 give decrease 6.
            ugc.RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fC"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            ugc.Formula = "[stored_start]-[stored_end]";
            // column key = purchased_prod
            e.Layout.Bands[0].Columns["purchased_prod"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["purchased_prod"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["purchased_prod"].MinValue = 0;
            e.Layout.Bands[0].Columns["purchased_prod"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = purchased_awacs
            e.Layout.Bands[0].Columns["purchased_awacs"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["purchased_awacs"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["purchased_awacs"].MinValue = 0;
            e.Layout.Bands[0].Columns["purchased_awacs"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = returned_site
            e.Layout.Bands[0].Columns["returned_site"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["returned_site"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["returned_site"].MinValue = 0;
            e.Layout.Bands[0].Columns["returned_site"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = acquisition
            ugc = e.Layout.Bands[0].Columns.Add("acquisition");
            // E.g. D = 2, E = 1, F = 0 give acquisition 3.
            ugc.RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fG"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            ugc.Formula = "[purchased_prod]+[purchased_awacs]+[returned_site]";
            // column key = transferred
            e.Layout.Bands[0].Columns["transferred"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fH"];
            e.Layout.Bands[0].Columns["transferred"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["transferred"].MinValue = 0;
            e.Layout.Bands[0].Columns["transferred"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = returned_suppl
            e.Layout.Bands[0].Columns["returned_suppl"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fI"];
            e.Layout.Bands[0].Columns["returned_suppl"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["returned_suppl"].MinValue = 0;
            e.Layout.Bands[0].Columns["returned_suppl"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = recycled
            e.Layout.Bands[0].Columns["recycled"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fJ"];
            e.Layout.Bands[0].Columns["recycled"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["recycled"].MinValue = 0;
            e.Layout.Bands[0].Columns["recycled"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = destroyed
            e.Layout.Bands[0].Columns["destroyed"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fK"];
            e.Layout.Bands[0].Columns["destroyed"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["destroyed"].MinValue = 0;
            e.Layout.Bands[0].Columns["destroyed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = disbursement
            ugc = e.Layout.Bands[0].Columns.Add("disbursement");
            // E.g. H = 1, I = 0, J = 1, K = 0 give disbursement 2.
            ugc.RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fL"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            ugc.Formula = "[transferred]+[returned_suppl]+[recycled]+[destroyed]";
            // column key = charge_system
            if (!e.Layout.ValueLists.Exists("charge_system")) // to avoid multiple adding of ValueList
            {
                e.Layout.ValueLists.Add("charge_system");
                // The drop-down offers one preset value, and the column can still hold other
                // values.
                e.Layout.ValueLists["charge_system"].ValueListItems.Add(0.013);
            }
            e.Layout.Bands[0].Columns["charge_system"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fM"];
            e.Layout.Bands[0].Columns["charge_system"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["charge_system"].MinValue = 0;
            e.Layout.Bands[0].Columns["charge_system"].ValueList =
                e.Layout.ValueLists["charge_system"];
            e.Layout.Bands[0].Columns["charge_system"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = charge_new
            e.Layout.Bands[0].Columns["charge_new"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fN"];
            e.Layout.Bands[0].Columns["charge_new"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["charge_new"].MinValue = 0;
            e.Layout.Bands[0].Columns["charge_new"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = charge_retiring
            e.Layout.Bands[0].Columns["charge_retiring"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fO"];
            e.Layout.Bands[0].Columns["charge_retiring"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["charge_retiring"].MinValue = 0;
            e.Layout.Bands[0].Columns["charge_retiring"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // column key = increase
            ugc = e.Layout.Bands[0].Columns.Add("increase");
            ugc.RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fP"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            // E.g. M = 2, N = 5, O = 3 give increase 2 × (5 − 3) = 4.
            ugc.Formula = "[charge_system]*([charge_new]-[charge_retiring])";
            // column key = em_gg
            ugc = e.Layout.Bands[0].Columns.Add("em_gg");
            ugc.RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["fQ"];
            ugc.CellAppearance.BackColor = Color.LightGreen;
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            // Uses the results of the other formula columns, so it depends on all four; with the
            // examples above (6 + 3 − 2 − 4) / 1000 = 0.003 Gg.
            ugc.Formula = "([decrease]+[acquisition]-[disbursement]-[increase])/1000";
            // The total tag marks this column as the emission result for the shared helpers.
            ugc.Tag = UltraUtilities.ColumnTag.total_gg;
            // Emissions get their own NK button, handled by grid_Emissions_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"],
                grid_Emissions_NK_Click);
            // documentation
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns,
                e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            // activity NK
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            // emission NK
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Sums em_gg over all rows under that column; the format shows the raw value
            // unrounded.
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum,
                e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            // Apply style
            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        /// <summary>
        /// Runs for each row as it is created and again when changeDynamicTexts refreshes the rows.
        /// The helper gets the cells, the underlying DataRow and both NK strings; a DBNull or
        /// non-string value becomes null through the as cast.
        /// </summary>
        private void grid_InitializeRow(object sender,
                                       InitializeRowEventArgs e)
        {
            // The grid must be bound to a DataView-backed source for the DataRowView cast to work.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells,
                                              ((DataRowView)e.Row.ListObject).Row,
                                              e.Row.Cells["a_nk"].Value as String,
                                              e.Row.Cells["e_nk"].Value as String);
        }

        /// <summary>
        /// The helper updates both NK columns of the active row, then the active cell is
        /// deactivated so the grid leaves that cell with the new values.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");

            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated)) Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Same as the activity handler but only the emission NK column changes.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated)) Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Passes the cell being left together with the row's NK values as text; ToString turns
        /// DBNull into an empty string. Grid.ActiveRow is dereferenced without a check.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // Retrieve values to active row with activated cell
            UltraUtilities.OnChangeCell(Grid.ActiveCell,
                                        Grid.ActiveRow.Cells["a_nk"].Value.ToString(),
                                        Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Cancelled edits skip all checks, so the old value is kept without validation.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation)
                return; // no checking when cancelling operation

            // Only the system name is checked, so two rows cannot share a system; every other
            // column leaves edit mode without a check here, and MinValue still limits the numbers.
            switch (Grid.ActiveCell.Column.Key)
            {
                case "system":
                    UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only the hidden save button follows this flag; the other buttons are left as they are.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            btnRowSave.Enabled = enabled;
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Both overloads forward to Data4UC, which throws if it has not been set yet.
        /// </summary>
        private String getText(int id)
        {
            return Data4UC.getText(id);
        }
        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        /// <summary>
        /// Each legend label gets ": " after the looked-up text, and the delete button gets "...",
        /// so the translations hold only the bare words.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnTSEntry.Text = getText(1242);// "Time Series data entry..."
        }
        /// <summary>
        /// Each guard checks that the layout and at least one group exist, so a language change
        /// before the grid has a data source does nothing.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null)
                    && (Grid.DisplayLayout.Bands.Count > 0)
                    && (Grid.DisplayLayout.Bands[0].Groups != null)
                    && (Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if ((Grid.Rows != null) && (Grid.Rows.Count > 0))
                {
                    // Fires grid_InitializeRow again for every row, so row-level text set by the
                    // helper is rebuilt in the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }
        /// <summary>
        /// Only the translated captions are reset; the letter groups A to Q and the formula
        /// captions are language-neutral and stay as set in grid_InitializeLayout. Each key must
        /// exist or the indexer fails.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpH2"].Header.Caption = LegendDecrease;
            gc["grpH3"].Header.Caption = LegendAcquisition;
            gc["grpH4"].Header.Caption = LegendDisbursements;
            gc["grpH5"].Header.Caption = LegendIncrease;
            
            gc["col1"].Header.Caption = LegendSystem;
            gc["colA"].Header.Caption = LegendStoredStart;
            gc["colB"].Header.Caption = LegendStoredEnd;
            gc["colC"].Header.Caption = LegendDecreaseWithUnit;
            gc["colD"].Header.Caption = LegendPurchasedProd;
            gc["colE"].Header.Caption = LegendPurchasedAwacs;
            gc["colF"].Header.Caption = LegendReturnedSite;
            gc["colG"].Header.Caption = LegendAcquisitionWithUnit;
            gc["colH"].Header.Caption = LegendTransferred;
            gc["colI"].Header.Caption = LegendReturnedSuppl;
            gc["colJ"].Header.Caption = LegendRecycled;
            gc["colK"].Header.Caption = LegendDestroyed;
            gc["colL"].Header.Caption = LegendDisbursementsWithUnit;
            gc["colM"].Header.Caption = LegendChargeSystem;
            gc["colN"].Header.Caption = LegendChargeNew;
            gc["colO"].Header.Caption = LegendChargeRetiring;
            gc["colP"].Header.Caption = LegendIncreaseWithUnit;
            gc["colQ"].Header.Caption = LegendEmissionsGg;
        }
        #endregion

        #region IGasControl Members

        /// <summary>
        /// Raised only from OnUCActivate, before the data is filled.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Checks for subscribers first, so raising with none attached does nothing.
        /// </summary>
        private void raiseSelectedGasChanged()
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs() { SelectedGas = SelectedGas });
        }
        /// <summary>
        /// Looked up again on every read, so it returns whatever the gas manager holds for that id.
        /// </summary>
        public Gas SelectedGas { get { return Managers.MngGas.GetItem(72); } } // Chemical = SF6

        #endregion

        /// <summary>
        /// Sets the fixed texts once the control loads; Data4UC must already be set.
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }
        /// <summary>
        /// The dialog is modal and gets this control with the shared current worksheet. Calling
        /// OnUCActivate after it closes reloads the grid through Data4UC, so changes made in the
        /// dialog show up, and raises SelectedGasChanged again.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dlgTsEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlgTsEntry.ShowDialog(this);
            OnUCActivate();
        }
    }
}
