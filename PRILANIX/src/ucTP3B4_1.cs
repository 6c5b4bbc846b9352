/*
 * Shows one worksheet as a grid of peatland land-use rows and computes each row's CO2-C emissions
 * from rich and poor areas and their emission factors, with column totals in a footer. The
 * constructor stores the shared singleton and the event distributor and subscribes to language and
 * color changes. OnUCActivate ensures land type conversion data exists, announces CO2 as the
 * selected gas, then asks Data4UC to fill the grid; that fill fires grid_InitializeLayout, which
 * builds grouped headers and a formula column, and grid_InitializeRow for every row. All visible
 * text comes through Data4UC, so it must be assigned before the control loads or activates. Edits
 * to the two area columns are checked in grid_BeforeCellUpdate against zero and the row's
 * available area.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using System.Data.SqlClient;
using System.Xml.Xsl;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// TP3B4 Worksheet 1 - CO2-C emissions from managed peatlands
    /// </summary>
    public partial class ucTP3B4_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        /// <summary>
        /// Data provider for this control; it supplies texts, the gas manager, data filling and
        /// worksheet lookup. The constructor never sets it, so it is only assigned through the
        /// public Data4UC property.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set to true for the whole of OnUCActivate. This class never reads it itself; it is
        /// exposed through the public Initialization property.
        /// </summary>
        private bool initialization;

        #endregion
        
        #region Properties

        /// <summary>
        /// Set in the constructor to SharedItems.Instance; it gives access to the current
        /// worksheet, the inventory and the IPCC category data.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Distributor passed to the constructor; language and color-scheme notifications arrive
        /// through it.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="eventDistributor"></param>
        public ucTP3B4_1(IEventDistributor eventDistributor)
        {
            // Must run first, because it creates the grid and buttons and wires their handlers,
            // which everything below relies on.
            InitializeComponent();

            // shared data
            ShrItems = SharedItems.Instance;

            // init field
            Initialization = false;

            // save
            EventDistributor = eventDistributor;

            // connect event
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            // These are the only places the two handlers are added; OnUCDeactivate removes them
            // and nothing in this class adds them again.
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        #endregion  

        #region Eventlisters

        /// <summary>
        /// function to execute, if a change of the language was ordered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            // Static texts (labels, buttons, group boxes) are reset first, then grid captions, row
            // display and footer caption.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// function to execute, if the color scheme was changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The scheme is applied only when the grid exists.
            if (Grid != null)
            {
                // Passes the event args through so the grid takes the newly chosen scheme; at
                // layout time the same call is made with null.
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        #endregion

        #region IWorksheetUC - Members

        /// <summary>
        /// subfunctions to execute, if the UserControl gets activated
        /// </summary>
        public void OnUCActivate()
        {
            // avoid event triggering
            Initialization = true;

            // The conversion data is filled only while it is empty, so repeated activations do not
            // reload it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Listeners are told the gas before the data is loaded; SelectedGas always resolves to
            // the CO2 item.
            raiseSelectedGasChanged(SelectedGas);

            // load data
            Data4UC.FillData(this);

            // reset
            Initialization = false;
        }
        

        /// <summary>
        /// subfunctions to execute, if the UserControl gets deactivated
        /// </summary>
        public void OnUCDeactivate()
        {
            // event handling
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // Detaches both handlers, so after deactivation language and color changes no longer
            // reach this control.
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Plain accessor for the initialization field, with no side effects.
        /// </summary>
        public bool Initialization{ get { return initialization; } set { initialization = value; } }

        /// <summary>
        /// Exposes the designer-created grid; other members use this property instead of the field.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid { get { return grid3B4_1; } }

        public Button BtnRowSave { get { return this.btnRowSave; } }
        /// <summary>
        /// This worksheet has no delete button, so callers get null; the layout also forbids
        /// deleting rows.
        /// </summary>
        public Button BtnDelRows { get { return null; } }
        public Button BtnUncertainties { get { return this.btnUncertainties; } }

        /// <summary>
        /// Plain accessor for the data provider; getText and every text property depend on it being
        /// non-null.
        /// </summary>
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }

        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// The setter trims the value, so a null assignment throws a NullReferenceException from
        /// Trim.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        /// <summary>
        /// Same trimming rule as Category.
        /// </summary>
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        #endregion

        #region RichText Calls

        /// <summary>
        /// Each text property looks its text up by resource id on every access, so captions rebuilt
        /// after a language change show the new language.
        /// </summary>
        private String Remark { get { return getText(144); } }
        private String NK { get { return getText(202); } }
        private String MissingValue { get { return getText(166); } }
        private String NotEstimated { get { return getText(214); } }
        private String Uncertainties { get { return getText(174); } }
        private String IncludedElsewhere { get { return getText(237); } }
        private String Confidential { get { return getText(238); } }
        private String NotOccuring { get { return getText(239); } }
        private String Equation { get { return getText(652); } }
        private String LandUseCategory { get { return getText(653); } }
        /// <summary>
        /// The format puts the looked-up text, a line break, then "(ha)", so a text T becomes "T"
        /// over "(ha)" on two header lines.
        /// </summary>
        private String AreaRich { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(783)); } }
        /// <summary>
        /// Emission factor captions stack the looked-up name over a second looked-up unit text.
        /// </summary>
        private String EmissionFactorRich { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(784), getText(708)); } }
        private String AreaPoor { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(785)); } }
        private String EmissionFactorPoor { get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(786), getText(708)); } }
        /// <summary>
        /// Units line "(Gg C / yr)" matches the division by 1000 in the emissions formula.
        /// </summary>
        private String Emissions { get { return string.Format("{1}{0}(Gg C / yr)", Environment.NewLine, getText(787)); } }

        private String InitLandUse { get { return getText(664); } }
        private String FinalLandUse { get { return getText(665); } }
        private String SubcategoriesForReportingYear { get { return getText(666); } }
        /// <summary>
        /// Produces the looked-up word followed by " 7.4", used as the source caption above both
        /// emission factor columns.
        /// </summary>
        private String Table74 { get { return string.Format("{0} 7.4", getText(762)); } }
        private String AvailableArea { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(816)); } }
        #endregion

        #region Helper

        /// <summary>
        /// function to execute, if a row was left / edited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// function to execute at grid layout initialization
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // event handling for valid checks
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // no adding of rows
            e.Layout.Override.AllowAddNew = AllowAddNew.No;

            // no deletion of rows
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;

            // set summary look
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;

            // set summary look
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            // auto sized, resizable rows
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            // wrap header text
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Set the row layout style so the specified row layout information is used.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // show no headers
            e.Layout.Bands[0].ColHeadersVisible = false;

            // add custom headers
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            // The top of the header tree has three groups: land use, the equation block and an
            // unlabeled documentation block.
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 7.4");
            // Empty caption; its child chain ends at grpDoc3, which holds the action buttons.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // add custom Headers: land use
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            // Groups are nested three levels under the top groups, and columns go into the third
            // level, so each column sits under four header rows; column headers themselves are
            // hidden.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            // add custom Headers: estimation parameters
            e.Layout.Bands[0].Groups.Add("grpAA1", this.AvailableArea);
            // Every estimation group hangs under grpB, so the equation caption spans all of them.
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich1", this.AreaRich);
            e.Layout.Bands[0].Groups["grpAreaRich1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEFRich1", this.EmissionFactorRich);
            e.Layout.Bands[0].Groups["grpEFRich1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpAreaPoor1", this.AreaPoor);
            e.Layout.Bands[0].Groups["grpAreaPoor1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEFPoor1", this.EmissionFactorPoor);
            e.Layout.Bands[0].Groups["grpEFPoor1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // add custom Headers: emissions/removals
            e.Layout.Bands[0].Groups.Add("grpEmissions1", this.Emissions);
            // The emissions group also sits under grpB, beside the parameters it is computed from.
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // add custom Headers:  activity data
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            // Empty-caption chains keep the documentation column at the same header depth as the
            // data columns.
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // add custom Headers:  activity data
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            // Second level carries the initial and final land use captions.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            // add custom Headers:  estimation
            e.Layout.Bands[0].Groups.Add("grpAA2", "");
            // Available area has no caption at this level; its text sits one level higher.
            e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich2", "");
            e.Layout.Bands[0].Groups["grpAreaRich2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich1"];
            e.Layout.Bands[0].Groups.Add("grpEFRich2", this.Table74);
            // Both emission factor columns show the table source caption at this level.
            e.Layout.Bands[0].Groups["grpEFRich2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich1"];
            e.Layout.Bands[0].Groups.Add("grpAreaPoor2", "");
            e.Layout.Bands[0].Groups["grpAreaPoor2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaPoor1"];
            e.Layout.Bands[0].Groups.Add("grpEFPoor2", this.Table74);
            e.Layout.Bands[0].Groups["grpEFPoor2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFPoor1"];
            // This caption states the same formula that is assigned to the emissions_gg column
            // further down.
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "CO2-C = (Ar*EFr + Ap*EFp) / 1000");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            // add custom Headers:  activity data
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            // add custom Headers:  activity data
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            // add custom Headers:  estimation
            e.Layout.Bands[0].Groups.Add("grpAA3", "");
            e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];
            // Third level shows the short symbols used in the formula caption.
            e.Layout.Bands[0].Groups.Add("grpAreaRich3", "Ar");
            e.Layout.Bands[0].Groups["grpAreaRich3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich2"];
            e.Layout.Bands[0].Groups.Add("grpEFRich3", "EFr");
            e.Layout.Bands[0].Groups["grpEFRich3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich2"];
            e.Layout.Bands[0].Groups.Add("grpAreaPoor3", "Ap");
            e.Layout.Bands[0].Groups["grpAreaPoor3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaPoor2"];
            e.Layout.Bands[0].Groups.Add("grpEFPoor3", "EFp");
            e.Layout.Bands[0].Groups["grpEFPoor3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFPoor2"];
            e.Layout.Bands[0].Groups.Add("grpEmissions3", "CO2-C");
            // Leaf group for the computed emissions column.
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];

            // add custom Headers:  activity data
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            // Leaf group handed to CreateActionButtons.
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];
            #region create columns

            // define columns to display or hide
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Key columns from the data source are hidden from the user.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // put parent land use columns in their groups
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            // Land use columns are gray and disabled, so they are display only.
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            // Always-merge joins vertically adjacent cells with equal values, so consecutive rows
            // of the same initial land type show one cell.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            // Custom land type shares the initial land use group but is not merged.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
            
            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
            // Final land type merges the same way as the initial one.
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
            
            // put activity data in their groups
            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["area_rich"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich3"];
            e.Layout.Bands[0].Columns["area_rich"].CellAppearance.TextHAlign = HAlign.Center;
            // The tag marks the column's role for UltraUtilities; the rich area is editable,
            // centered and bounded below by 0.
            e.Layout.Bands[0].Columns["area_rich"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["area_rich"].MinValue = 0;

            e.Layout.Bands[0].Columns["ef_value_rich"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich3"];
            e.Layout.Bands[0].Columns["ef_value_rich"].CellAppearance.TextHAlign = HAlign.Center;
            // Emission factor columns are tagged skip, disabled and gray, so their values come
            // only from the data source.
            e.Layout.Bands[0].Columns["ef_value_rich"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ef_value_rich"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value_rich"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ef_value_rich"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["area_poor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaPoor3"];
            e.Layout.Bands[0].Columns["area_poor"].CellAppearance.TextHAlign = HAlign.Center;
            // Poor area mirrors the rich area settings.
            e.Layout.Bands[0].Columns["area_poor"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["area_poor"].MinValue = 0;

            e.Layout.Bands[0].Columns["ef_value_poor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFPoor3"];
            e.Layout.Bands[0].Columns["ef_value_poor"].CellAppearance.TextHAlign = HAlign.Center;
            // Same read-only setup as the rich emission factor.
            e.Layout.Bands[0].Columns["ef_value_poor"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ef_value_poor"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value_poor"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ef_value_poor"].CellAppearance.BackColor = Color.LightGray;

            // create new column for auto calculation of total emissions
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("emissions_gg");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            ugc.CellAppearance.TextHAlign = HAlign.Center;
            ugc.Tag = UltraUtilities.ColumnTag.total_gg;
            // Example: Ar 200, EFr 5, Ap 100, EFp 2 gives (1000 + 200) / 1000 = 1.2. For tropical
            // rows grid_InitializeRow sets the poor values to 0, leaving Ar*EFr/1000.
            ugc.Formula = "(" + "[area_rich] * [ef_value_rich]" + " + " + "[area_poor] * [ef_value_poor]" + ") / 1000";

            // add column for action buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            // hide documentation column
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            
            #endregion

            #region create summary rows

            // add summaries
            e.Layout.Bands[0].Summaries.Add("sumAreaRich", SummaryType.Sum, e.Layout.Bands[0].Columns["area_rich"], SummaryPosition.UseSummaryPositionColumn);
            // Footer sums cover both areas and the computed emissions; the emission factors are
            // not summed.
            e.Layout.Bands[0].Summaries.Add("sumAreaPoor", SummaryType.Sum, e.Layout.Bands[0].Columns["area_poor"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);

            // The footer caption is looked up by control; changeDynamicTexts sets it again on a
            // language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            #endregion 

            //  appearance
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            //set default row heights
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
            // Fixed label heights of 100 and 60 pixels for these land use groups set the header
            // row heights.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
        }

        /// <summary>
        /// function to execute, if a grid row gets initialized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // shortcut to access underlying data object
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // internal key column to set
            String nk_d = "";
            // item for which internal key should be build
            String nk_i = "";

            // generic functions for nk setting and displaying NK errors
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, nk_d, nk_i);

            // The as-cast yields null for any value that is not an ICustomLandType, and such rows
            // skip the tropical branch.
            ICustomLandType lt = e.Row.Cells["CustomLandTypeFinal"].Value as ICustomLandType;
            // Only rows whose final land type lies in the tropical climate region are changed.
            if (lt != null && (lt.LandTypeCommonData.ClimateRegion).DomainId == (int) EclimateRegion.tropical)
            {
                // Zeros are written to the data row, so the formula and the poor-area sum get
                // nothing from these rows; the cells are then hidden so they cannot be edited.
                drv.Row["area_poor"]           = 0;
                drv.Row["ef_value_poor"]       = 0;
                e.Row.Cells["area_poor"].Hidden      = true;
                e.Row.Cells["ef_value_poor"].Hidden  = true;
            }
        }

        /// <summary>
        /// getting the text for a control from the resx-data
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private string getText(Int32 id)
        {
            // Delegates to Data4UC, so it throws if the provider has not been assigned yet.
            return Data4UC.getText(id);
        }

        /// <summary>
        /// getting the text for a control from the resx-data
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private string getText(Control ctrl)
        {
            // Control-based lookup, used for texts tied to designer controls.
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// activate or deactivate needed controls
        /// </summary>
        /// <param name="enabled"></param>
        public void SetControls(bool enabled)
        {
            // Only the save button is toggled; the designer keeps it hidden.
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// changing static texts in code behind user control
        /// </summary>
        private void changeStaticTexts()
        {
            // Texts of designer controls come from the control lookup; legends get ": " appended.
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);

            // These three buttons take their text from numeric ids instead of the control lookup.
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// changing dynamic texts in code behind user control
        /// </summary>
        private void changeDynamicTexts()
        {
            // Guards let this run on a language change before the grid has data, when bands or
            // groups may not exist yet.
            if (Grid != null)
            {
                // grid headers
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Only the captions that depend on language are rewritten; symbol and empty
                    // captions stay as built.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                // refresh rows with lookups
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Redraws rows so cells showing looked-up values pick up the new language.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // Footer caption is re-read for the new language.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Group keys here must match those created in grid_InitializeLayout.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = this.LandUseCategory;
            gc["grpB"].Header.Caption = this.Equation + " 7.4";
            gc["grpAA1"].Header.Caption = this.AvailableArea;
            gc["grpAreaRich1"].Header.Caption = this.AreaRich;
            gc["grpEFRich1"].Header.Caption = this.EmissionFactorRich;
            gc["grpAreaPoor1"].Header.Caption = this.AreaPoor;
            gc["grpEFPoor1"].Header.Caption = this.EmissionFactorPoor;
            gc["grpEmissions1"].Header.Caption = this.Emissions;
            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
            gc["grpEFRich2"].Header.Caption = this.Table74;
            // Both emission factor groups share the same table caption.
            gc["grpEFPoor2"].Header.Caption = this.Table74;
        }
        #endregion

        #region Events

        /// <summary>
        /// function to execute, if the controls are loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_Load(object sender, EventArgs e)
        {
            // change control texts to active language
            changeStaticTexts();
        }

        /// <summary>
        /// show land type visual review pop up form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Delegates to the main form, which opens the land type manager.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// call enabled UC to reset its data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Looks up the current worksheet; if it does not implement IDataResetable the method
            // returns silently and nothing changes.
            object tmpWorksheet = Data4UC.GetWorksheet(ShrItems.Worksheet);
            IDataResetable resetWorksheet = tmpWorksheet as IDataResetable;
            if (resetWorksheet == null) return;

            // ask for confirmation
            if (System.Windows.Forms.MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // reset data if yes
            resetWorksheet.ResetData(ShrItems.CurrentInventory);

            // reload data in UC
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// do update-checks befor the data can updated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Only the two editable area columns are validated; every other cell update passes
            // unchecked.
            if (e.Cell.Column.Key == "area_rich" || e.Cell.Column.Key == "area_poor")
            {
                // Clearing the cell is accepted without any checks.
                if (e.NewValue == System.DBNull.Value)
                {
                    return;
                }
                else
                {
                    // Negative areas are refused with a message, and e.Cancel keeps the old value.
                    if ((double)e.NewValue < 0)
                    {
                        MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        e.Cancel = true;
                        return;
                    }
                }
                // Adds the row's other area, treating an empty or unconvertible value as 0.
                double tmpSum = (double)e.NewValue;
                if (e.Cell.Column.Key == "area_rich")
                {
                    tmpSum += Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["area_poor"].Value, 0);
                }
                else
                {
                    tmpSum += Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["area_rich"].Value, 0);
                }
                // Strictly greater fails: with area_max 500 and area_poor 200, a new area_rich of
                // 350 gives 550 and is refused, while 300 gives exactly 500 and is kept.
                if (tmpSum > (double)e.Cell.Row.Cells["area_max"].Value)
                {
                    // The message shows the row's available area so the user sees the limit.
                    string tmpMessage = getText(788) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
                    MessageBox.Show(tmpMessage, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                    return;
                }
            }
        }
        #endregion

        #region IGasControl Members

        /// <summary>
        /// Raised from OnUCActivate with the CO2 gas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Always the CO2 item from the gas manager, so this worksheet never offers another gas.
        /// </summary>
        public Gas SelectedGas { get { return Data4UC.MngGas.GetItem((short)eGasesInv.CO2); } }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raised only when at least one handler is attached.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens a modal time series entry form for the current worksheet.
            FormTimeseriesDataEntry formTSentry = new FormTimeseriesDataEntry(this, ShrItems.Worksheet);
            formTSentry.ShowDialog(this);
            // After the dialog closes the control is activated again, reloading data so entries
            // made there show in the grid.
            OnUCActivate();
        }
    }
}
