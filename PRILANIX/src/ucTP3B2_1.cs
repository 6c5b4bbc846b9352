/*
 * Shows a worksheet panel whose grid holds one row per land-use conversion. The user enters
 * biomass gain and loss, and the grid computes the net change for each row with a formula and adds
 * footer sums. The host sets Data4UC and then calls OnUCActivate, which loads conversion data when
 * it is missing, raises the fixed gas and asks Data4UC.FillData to fill the grid. The grid's
 * InitializeLayout event then builds the grouped header, and InitializeRow marks each bound row.
 * Language and colour-scheme events from the event distributor retranslate captions and restyle
 * the grid until OnUCDeactivate unsubscribes. Every visible text comes through Data4UC.getText, so
 * Data4UC must be set before the panel loads or activates.
 */
namespace PRILANIX
{
    using Infragistics.Win.UltraWinGrid;
    using static PRILANIX.Managers;
    using MimeVex.Common.Comparers;
    using MimeVex.Common.Events;
    using MimeVex.Common.Events.Args;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Worksheet panel for biomass carbon change on land converted to cropland. Each row is one
    /// land-use conversion; only the gain and loss columns take input, and the grid derives the net
    /// change from them.
    /// </summary>
    public class ucTP3B2_1 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Backing field for Data4UC; it stays null until the host assigns the property, and every
        /// text lookup and fill goes through it.
        /// </summary>
        private IData4WorksheetUC _Data4UC;
        /// <summary>
        /// Backing field for the Initialization property; OnUCActivate raises it around a fill.
        /// </summary>
        private bool _Initialization;
        /// <summary>
        /// Raised only by raiseSelectedGasChanged, which OnUCActivate calls before each fill; with
        /// no subscribers nothing is raised.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private IContainer components;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnUncertainties;
        /// <summary>
        /// The one grid of the panel, exposed through Grid; its columns and header tree are built
        /// in grid_InitializeLayout once data is bound.
        /// </summary>
        private UltraGrid grid3B2_1;
        private Button btnLandTypeManager;
        private Button btnResetData;
        private Button btnTSEntry;
        private Label lblFootNote;

        /// <summary>
        /// InitializeComponent must run first, because the handlers wired later and the shared
        /// items both assume the controls already exist.
        /// </summary>
        public ucTP3B2_1(IEventDistributor eventDistributor)
        {
            this.InitializeComponent();
            // ShrItems points at the shared singleton, so Worksheet, CurrentInventory and
            // IpccCategory read here are the same state other panels see.
            this.ShrItems = SharedItems.Instance;
            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            // Handlers are added once here and removed in OnUCDeactivate.
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// The panel does not refill itself after the manager closes; changed land types show up on
        /// the next OnUCActivate.
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// The reset button starts hidden and at a tiny width in InitializeComponent, so this
        /// handler runs only if the button is shown.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Reset is offered only when the current worksheet implements IDataResetable;
            // otherwise the click does nothing.
            IDataResetable worksheet = this.Data4UC.GetWorksheet(this.ShrItems.Worksheet) as IDataResetable;
            if (worksheet != null)
            {
                // Data is cleared only after the user confirms, and the grid is then refilled from
                // the reset worksheet.
                if (MessageBox.Show(this.getText(677), this.getText(0x7a), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    worksheet.ResetData(this.ShrItems.CurrentInventory);
                    this.Data4UC.FillData(this);
                }
            }
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal and owned by this panel, and it is passed the worksheet id from
            // the shared items.
            new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet).ShowDialog(this);
            // The modal dialog may have changed values, so the panel reactivates to refill the
            // grid once the dialog closes.
            this.OnUCActivate();
        }

        /// <summary>
        /// Refreshes the text that lives inside the grid layout rather than on controls: group
        /// captions, row data and the footer caption. Each step checks for its own part of the
        /// layout, so a grid with no rows still gets its captions.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                // These guards let a language change arrive before the layout exists, with no
                // bands or groups yet, without throwing.
                if ((((this.Grid.DisplayLayout != null) && (this.Grid.DisplayLayout.Bands != null)) && (this.Grid.DisplayLayout.Bands.Count > 0)) && ((this.Grid.DisplayLayout.Bands[0].Groups != null) && (this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)))
                {
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if ((this.Grid.Rows != null) && (this.Grid.Rows.Count > 0))
                {
                    // Reloading row data refreshes values built per row so they follow the new
                    // language.
                    this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
                if (((this.Grid.DisplayLayout != null) && (this.Grid.DisplayLayout.Bands != null)) && (this.Grid.DisplayLayout.Bands.Count > 0))
                {
                    // The footer caption is looked up by control, with the grid itself as the key.
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
        }

        /// <summary>
        /// Translates the captions of the group boxes, legend labels and buttons; it runs on Load
        /// and on each language change.
        /// </summary>
        private void changeStaticTexts()
        {
            // lblSector, lblCategory, lblSheet and lblSubCategory are not touched here, so their
            // values come from the designer or the public setters.
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            // Legend labels get ": " appended after translation, so translated texts should not
            // end with a colon.
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            // These three buttons are looked up by numeric text id instead of by control.
            this.btnLandTypeManager.Text = this.getText(0x29f);
            this.btnResetData.Text = this.getText(678);
            this.btnTSEntry.Text = this.getText(0x4da);
        }

        /// <summary>
        /// Standard designer disposal: components is disposed only on an explicit Dispose, then the
        /// base class releases the controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell activeCell = this.Grid.ActiveCell;
        }

        /// <summary>
        /// Runs when the grid builds its layout for the bound data. The bound table must hold the
        /// columns record_id, LandTypeInit, CustomLandTypeInit, LandTypeFinal, CustomLandTypeFinal,
        /// area, growth_rate and cs_removed, since each is looked up by key below.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Rows can be added from the grid but never deleted there.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // Group layout turns the groups into the visible header; column headers are off, so
            // each leaf column is labelled only by the level-3 group above it.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // The header is a three-level tree under the top groups. Every leaf column sits in a
            // level-3 group, so groups with empty captions act as spacers that keep the levels
            // aligned. Group keys must stay identical to the ones in setGridHeaderTexts.
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.7 (1)");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Example of one branch: grpB holds grpArea1 with the Area caption, then the blank
            // grpArea2, then grpArea3 with "A", under which the area column sits.
            e.Layout.Bands[0].Groups.Add("grpArea1", this.Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate1", this.GrowthRate);
            e.Layout.Bands[0].Groups["grpGrowthRate1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved1", this.CarbonStockRemoved);
            e.Layout.Bands[0].Groups["grpCsRemoved1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange1", this.CarbonChange);
            e.Layout.Bands[0].Groups["grpCarbonChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];
            // Area has no table reference at level 2, so its level-2 group is a blank spacer. This
            // keeps grpArea3 on the same row as the other symbol groups.
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            // Gain and loss share the same level-2 caption, Table1.
            e.Layout.Bands[0].Groups.Add("grpGrowthRate2", this.Table1);
            e.Layout.Bands[0].Groups["grpGrowthRate2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate1"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved2", this.Table1);
            e.Layout.Bands[0].Groups["grpCsRemoved2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved1"];
            // The formula caption and the symbol captions are fixed text and are never
            // re-translated.
            e.Layout.Bands[0].Groups.Add("grpCarbonChange2", "∆Cb = ΔCg - ΔCl");
            e.Layout.Bands[0].Groups["grpCarbonChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpArea3", "A");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpGrowthRate3", "ΔCg");
            e.Layout.Bands[0].Groups["grpGrowthRate3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate2"];
            e.Layout.Bands[0].Groups.Add("grpCsRemoved3", "ΔCl");
            e.Layout.Bands[0].Groups["grpCsRemoved3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved2"];
            e.Layout.Bands[0].Groups.Add("grpCarbonChange3", "∆Cb");
            e.Layout.Bands[0].Groups["grpCarbonChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange2"];
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];
            // The record id stays in the bound row but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // Both the standard and the custom initial land type sit under the same level-3 group,
            // so they appear side by side.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            // Land types and area are grey and read-only, so only growth_rate and cs_removed can
            // be edited.
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            // The final land type shows only through its custom column; this raw column is hidden.
            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            // Area is display-only here and right-aligned like the other numeric columns.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Gain column: editable, right-aligned and tagged with the same column tag as
            // cs_removed.
            e.Layout.Bands[0].Columns["growth_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGrowthRate3"];
            e.Layout.Bands[0].Columns["growth_rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["growth_rate"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // A minimum of 0 makes the grid reject negative entries for the gain.
            e.Layout.Bands[0].Columns["growth_rate"].MinValue = 0;
            e.Layout.Bands[0].Columns["cs_removed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCsRemoved3"];
            e.Layout.Bands[0].Columns["cs_removed"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["cs_removed"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // Same zero floor for the loss.
            e.Layout.Bands[0].Columns["cs_removed"].MinValue = 0;
            // This column is added to the grid, not to the bound table, so its values exist only
            // in the grid and come from the formula below.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("carbon_change");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonChange3"];
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Net change per row is gain minus loss, e.g. 5.2 - 1.7 = 3.5. Both inputs have a
            // floor of 0 but no ceiling, so the result goes negative whenever loss exceeds gain,
            // e.g. 1.0 - 2.5 = -1.5.
            column.Formula = "[growth_rate] - [cs_removed]";
            // The documentation action buttons are placed under grpDoc3, and the documentation
            // column itself is then hidden.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            // Footer sums cover area and net change only; the gain and loss columns get no total.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumCarbonChange", SummaryType.Sum, e.Layout.Bands[0].Columns["carbon_change"], SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is set here for the first layout and again in changeDynamicTexts
            // on a language switch.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            // Null arguments apply the default style; OnColorSchemeChanged calls the same routine
            // with the new preferences.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            // Fixed label heights for the land-use header groups.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
            // Rows sort ascending by final land type, using the custom comparer rather than plain
            // text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        /// <summary>
        /// Runs for each row the grid initializes. It hands the cells and the underlying DataRow to
        /// UltraUtilities.SetNKAndErrorToRow together with two string arguments.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The row source must be a DataRowView, so the grid has to be bound to a DataTable or
            // DataView; any other source makes this cast throw.
            DataRowView listObject = (DataRowView) e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, listObject.Row, "", "");
        }

        /// <summary>
        /// Designer-built control tree. The grid events and the Load handler are wired here. The
        /// reset and row-save buttons start hidden, row-save also disabled until SetControls, and
        /// the English texts are placeholders that changeStaticTexts replaces on load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(ucTP3B2_1));
            Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new System.Windows.Forms.GroupBox();
            this.lblLegendSector = new System.Windows.Forms.Label();
            this.lblSector = new System.Windows.Forms.Label();
            this.lblLegendSubcategory = new System.Windows.Forms.Label();
            this.gbxData = new System.Windows.Forms.GroupBox();
            this.lblFootNote = new System.Windows.Forms.Label();
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnResetData = new System.Windows.Forms.Button();
            this.btnLandTypeManager = new System.Windows.Forms.Button();
            this.grid3B2_1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) this.grid3B2_1).BeginInit();
            base.SuspendLayout();
            this.gbxWorksheet.Controls.Add(this.lblLegendSector);
            this.gbxWorksheet.Controls.Add(this.lblSector);
            this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
            this.gbxWorksheet.Controls.Add(this.gbxData);
            this.gbxWorksheet.Controls.Add(this.lblSubCategory);
            this.gbxWorksheet.Controls.Add(this.lblCategory);
            this.gbxWorksheet.Controls.Add(this.lblSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
            this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
            this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new System.Drawing.Size(0x311, 0x1bc);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblLegendSector.Location = new System.Drawing.Point(8, 0x10);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new System.Drawing.Size(0x30, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblSector.Location = new System.Drawing.Point(0x67, 0x10);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new System.Drawing.Size(0xc7, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 0x30);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new System.Drawing.Size(0x52, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            this.gbxData.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbxData.Controls.Add(this.lblFootNote);
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnResetData);
            this.gbxData.Controls.Add(this.btnLandTypeManager);
            this.gbxData.Controls.Add(this.grid3B2_1);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new System.Drawing.Point(6, 0x51);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(0x305, 0x165);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            this.lblFootNote.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblFootNote.ForeColor = Color.Red;
            this.lblFootNote.Location = new System.Drawing.Point(6, 0xf2);
            this.lblFootNote.Name = "lblFootNote";
            this.lblFootNote.Size = new System.Drawing.Size(760, 0x54);
            this.lblFootNote.TabIndex = 0x37;
            this.lblFootNote.Text = manager.GetString("lblFootNote.Text");
            this.btnTSEntry.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnTSEntry.Location = new System.Drawing.Point(0x26f, 0x149);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(0x90, 0x17);
            this.btnTSEntry.TabIndex = 0x36;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            this.btnResetData.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnResetData.Location = new System.Drawing.Point(0x4a, 0x149);
            this.btnResetData.Name = "btnResetData";
            this.btnResetData.Size = new System.Drawing.Size(0x19, 0x17);
            this.btnResetData.TabIndex = 0x1c;
            this.btnResetData.Text = "Reset Data";
            this.btnResetData.UseVisualStyleBackColor = true;
            this.btnResetData.Visible = false;
            this.btnResetData.Click += new System.EventHandler(this.btnResetData_Click);
            this.btnLandTypeManager.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnLandTypeManager.Location = new System.Drawing.Point(0x161, 0x149);
            this.btnLandTypeManager.Name = "btnLandTypeManager";
            this.btnLandTypeManager.Size = new System.Drawing.Size(0x81, 0x17);
            this.btnLandTypeManager.TabIndex = 0x1b;
            this.btnLandTypeManager.Text = "Land Type Manager";
            this.btnLandTypeManager.UseVisualStyleBackColor = true;
            this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
            this.grid3B2_1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            appearance.BackColor = Color.White;
            this.grid3B2_1.DisplayLayout.Appearance = appearance;
            this.grid3B2_1.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = SystemColors.InactiveCaption;
            appearance2.BackColor2 = SystemColors.InactiveCaptionText;
            this.grid3B2_1.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = Color.Transparent;
            this.grid3B2_1.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = Color.FromArgb(0xa8, 0xa7, 0xbf);
            appearance4.BackColor2 = Color.FromArgb(0x70, 0x6f, 0x91);
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10f;
            appearance4.ForeColor = Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid3B2_1.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = Color.FromArgb(0xa8, 0xa7, 0xbf);
            appearance5.BackColor2 = Color.FromArgb(0x70, 0x6f, 0x91);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid3B2_1.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = Color.Black;
            this.grid3B2_1.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3B2_1.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid3B2_1.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            this.grid3B2_1.Location = new System.Drawing.Point(6, 15);
            this.grid3B2_1.Name = "grid3B2_1";
            this.grid3B2_1.Size = new System.Drawing.Size(0x2f9, 0xe0);
            this.grid3B2_1.TabIndex = 0x1a;
            this.grid3B2_1.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3B2_1.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3B2_1.AfterExitEditMode += new EventHandler(this.grid_AfterExitEditMode);
            this.btnUncertainties.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnUncertainties.Location = new System.Drawing.Point(0x1e8, 0x149);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(0x81, 0x17);
            this.btnUncertainties.TabIndex = 0x19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            this.btnRowSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(0x33, 0x149);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(0x11, 0x17);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblSubCategory.Location = new System.Drawing.Point(0x67, 0x30);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(0x41, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblCategory.Location = new System.Drawing.Point(0x67, 0x20);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(0x31, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Cropland";
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblSheet.Location = new System.Drawing.Point(0x67, 0x40);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(0xd4, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Annual change in carbon stocks in biomass";
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblLegendSheet.Location = new System.Drawing.Point(8, 0x40);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new System.Drawing.Size(0x2c, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xee);
            this.lblLegendCategory.Location = new System.Drawing.Point(8, 0x20);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new System.Drawing.Size(0x3d, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.gbxWorksheet);
            base.Name = "ucTP3B2_1";
            base.Size = new System.Drawing.Size(0x311, 0x1bc);
            base.Load += new EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) this.grid3B2_1).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Called by the host and again after the time-series dialog closes, so each call does a
        /// full refill of the grid from Data4UC.
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization stays true while data is loaded, so code reading this flag can tell a
            // fill apart from user edits.
            this.Initialization = true;
            // Conversion data is loaded only when empty, so activating the panel again does not
            // reload it, and FillData always runs after it exists.
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }
            // Listeners learn the gas before the grid is filled.
            this.raiseSelectedGasChanged(this.SelectedGas);
            this.Data4UC.FillData(this);
            this.Initialization = false;
        }

        /// <summary>
        /// Removing with a new delegate instance works because delegates with the same target and
        /// method compare equal.
        /// </summary>
        public void OnUCDeactivate()
        {
            // The constructor is the only place these handlers are added. After deactivation the
            // panel stops following language and colour changes for the rest of its life.
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// The grid receives the event arguments, so its styling follows the new preferences;
        /// before the grid exists nothing is done.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        /// <summary>
        /// Control texts are set first and the grid texts second; the two steps do not depend on
        /// each other's output.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Builds a fresh GasArgs for each raise. A null check guards against an event with no
        /// handlers.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Affects only the row-save button.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Looks each group up by key, so a key missing from grid_InitializeLayout would fail here.
        /// The symbol captions and blank spacer groups are left as they are.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = this.LandUseCategory;
            // These captions must mirror the ones in grid_InitializeLayout; only groups with
            // translatable captions are refreshed here.
            gc["grpB"].Header.Caption = this.Equation + " 2.7 (1)";
            gc["grpArea1"].Header.Caption = this.Area;
            gc["grpGrowthRate1"].Header.Caption = this.GrowthRate;
            gc["grpCsRemoved1"].Header.Caption = this.CarbonStockRemoved;
            gc["grpCarbonChange1"].Header.Caption = this.CarbonChange;
            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
            gc["grpGrowthRate2"].Header.Caption = this.Table1;
            gc["grpCsRemoved2"].Header.Caption = this.Table1;
        }

        /// <summary>
        /// Lookup by numeric text id; both overloads forward to Data4UC, so it must be set before
        /// any text is read.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        /// <summary>
        /// Lookup keyed by the control instance, used for control captions and the grid footer.
        /// </summary>
        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        private void uc_Load(object sender, EventArgs e)
        {
            // Static texts are translated on load; grid captions are set when the layout
            // initializes.
            this.changeStaticTexts();
        }

        /// <summary>
        /// Plain property with no side effects; assigning it does not refill the grid, and the next
        /// OnUCActivate does that.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get
            {
                return this._Data4UC;
            }
            set
            {
                this._Data4UC = value;
            }
        }

        /// <summary>
        /// Like the other caption properties below, it calls getText on every read, so the value
        /// follows the current language; nothing is cached.
        /// </summary>
        private string InitLandUse
        {
            get
            {
                return this.getText(0x298);
            }
        }

        private string MissingValue
        {
            get
            {
                return this.getText(0xa6);
            }
        }

        private string NK
        {
            get
            {
                return this.getText(0xca);
            }
        }

        private string NotEstimated
        {
            get
            {
                return this.getText(0xd6);
            }
        }

        private string Remark
        {
            get
            {
                return this.getText(0x90);
            }
        }

        private string Uncertainties
        {
            get
            {
                return this.getText(0xae);
            }
        }

        private string Area
        {
            get
            {
                // Gives the translated text, a line break, then the unit, e.g. "Area" + newline +
                // "(ha)".
                return string.Format("{1}{0}(ha)", Environment.NewLine, this.getText(0x2e3));
            }
        }

        private string LandUseCategory
        {
            get
            {
                return this.getText(0x28d);
            }
        }

        private string CarbonStockRemoved
        {
            get
            {
                // Translated name, a line break, the second translated text, then the literal
                // marker " (3)". The gain and net change captions follow the same pattern with "
                // (2)" and " (4)".
                return string.Format("{1}{0}{2} (3)", Environment.NewLine, this.getText(0x2e5), this.getText(0x297));
            }
        }

        /// <summary>
        /// Net-change caption, built like CarbonStockRemoved but ending in " (4)".
        /// </summary>
        private string CarbonChange
        {
            get
            {
                return string.Format("{1}{0}{2} (4)", Environment.NewLine, this.getText(0x2e6), this.getText(0x297));
            }
        }

        private string Confidential
        {
            get
            {
                return this.getText(0xee);
            }
        }

        /// <summary>
        /// Combined in grid_InitializeLayout and setGridHeaderTexts with the literal " 2.7 (1)" to
        /// form the grpB caption.
        /// </summary>
        private string Equation
        {
            get
            {
                return this.getText(0x28c);
            }
        }

        private string FinalLandUse
        {
            get
            {
                return this.getText(0x299);
            }
        }

        /// <summary>
        /// Gain caption, built like CarbonStockRemoved but ending in " (2)".
        /// </summary>
        private string GrowthRate
        {
            get
            {
                return string.Format("{1}{0}{2} (2)", Environment.NewLine, this.getText(0x2e4), this.getText(0x297));
            }
        }

        private string IncludedElsewhere
        {
            get
            {
                return this.getText(0xed);
            }
        }

        private string NotOccuring
        {
            get
            {
                return this.getText(0xef);
            }
        }

        private string SubcategoriesForReportingYear
        {
            get
            {
                return this.getText(0x29a);
            }
        }

        /// <summary>
        /// Read twice per header build, once for the gain group and once for the loss group.
        /// </summary>
        private string Table1
        {
            get
            {
                return this.getText(0x2e7);
            }
        }

        /// <summary>
        /// Returns the field itself, so callers such as FillData work on the live grid.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                return this.grid3B2_1;
            }
        }

        /// <summary>
        /// Exposes the row-save button, which starts hidden and is enabled only through
        /// SetControls.
        /// </summary>
        public System.Windows.Forms.Button BtnRowSave
        {
            get
            {
                return this.btnRowSave;
            }
        }

        /// <summary>
        /// Returns null, so callers get no delete button for this panel; this matches AllowDelete
        /// being off in the grid layout.
        /// </summary>
        public System.Windows.Forms.Button BtnDelRows
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Exposes the uncertainties button; no click handler is wired to it in
        /// InitializeComponent.
        /// </summary>
        public System.Windows.Forms.Button BtnUncertainties
        {
            get
            {
                return this.btnUncertainties;
            }
        }

        /// <summary>
        /// Assigned once in the constructor and never changed afterwards.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Source of the colour-scheme and language events; the same instance is used to add and to
        /// remove the handlers.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Set true by OnUCActivate for the length of a fill and false again afterwards; it stays
        /// false outside activation.
        /// </summary>
        public bool Initialization
        {
            get
            {
                return this._Initialization;
            }
            set
            {
                this._Initialization = value;
            }
        }

        /// <summary>
        /// Returns the label text as it stands; changeStaticTexts does not retranslate it.
        /// </summary>
        public string Sector
        {
            get
            {
                return this.lblSector.Text;
            }
        }

        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            set
            {
                // Trims the assigned text; a null value throws.
                this.lblCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// Read-only here; changeStaticTexts does not retranslate it, so the value is the designer
        /// text.
        /// </summary>
        public string Sheet
        {
            get
            {
                return this.lblSheet.Text;
            }
        }

        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                // Same trimming rule, and null throws here too.
                this.lblSubCategory.Text = value.Trim();
            }
        }

        public Gas SelectedGas
        {
            get
            {
                // Always returns gas item 1, whatever the grid holds.
                return MngGas.GetItem(1);
            }
        }
    }
}
