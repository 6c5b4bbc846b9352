/*
 * A Windows Forms user control that shows one worksheet grid for N2O emissions from peatlands
 * during peat extraction and lets the user edit the area rows. Rows come from Data4UC.FillData.
 * grid_InitializeLayout builds a four-level header, adds a calculated emissions column with
 * totals, and grid_BeforeCellUpdate keeps the entered area between zero and the available area.
 * Every caption is read from Data4UC by numeric text id, so the host must assign Data4UC before
 * the control loads. Language and color events from the event distributor re-run the text and
 * style steps until OnUCDeactivate unhooks them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Linq;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

using PRILANIX.Properties;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using System.Resources;

namespace PRILANIX
{
    public partial class ucTP3B4_4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {

        #region Private Members

        /// <summary>
        /// Process-wide SharedItems singleton, assigned in the constructor; it supplies the current
        /// worksheet, inventory and IPCC category used on activation, reset and time-series entry.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Backing store for Data4UC; nothing in this class assigns it, so the host must set it
        /// before uc_Load, layout or activation, all of which read texts or data through it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        private bool initialization;

        private IEventDistributor EventDistributor { get; set; }

        #endregion Private Members

        /// <summary>
        /// Subscribes to the color-scheme and language events straight away; OnUCDeactivate is the
        /// only place that removes these two handlers.
        /// </summary>
        public ucTP3B4_4(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;

            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Static control texts are redone first, then the grid group captions, row state and
        /// footer caption, which exist only once the grid has been laid out.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles the grid with the new preferences; grid_InitializeLayout calls the same helper
        /// with null preferences for the first styling.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        #region IWorksheetUC Members

        /// <summary>
        /// Runs each time the worksheet is shown and again after time-series entry. Land-type
        /// conversion data is loaded only when the category reports it empty. The selected gas is
        /// announced to subscribers before the rows are refilled, and Initialization stays true
        /// until FillData returns.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty) ShrItems.IpccCategory.FillLandTypeConversionData();
            raiseSelectedGasChanged(SelectedGas);

            //refill data
            Data4UC.FillData(this);
            Initialization = false;
        }

        /// <summary>
        /// Only unhooks the two distributor handlers added in the constructor; grid data and
        /// Data4UC are left as they are.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Plain flag with no side effects; within this class it is set only by OnUCActivate and
        /// the constructor, and other code can read or set it through the interface.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraGrid Grid
        {
            get { return grid3B4_4; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// This worksheet has no delete-rows button, which matches AllowDelete being False in the
        /// grid layout.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }

            // Trims the assigned text, so a null value throws from Trim.
            set { lblCategory.Text = value.Trim(); }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        #endregion IWorksheetUC Members

        #region Localized Texts

        /// <summary>
        /// Each localized caption below is fetched from Data4UC by text id on every read, with no
        /// caching, so it follows the current language.
        /// </summary>
        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string NotEstimated
        {
            get { return getText(214); }
        }

        private string Uncertainties
        {
            get { return getText(174); }
        }

        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }

        private string Equation
        {
            get { return getText(652); }
        }

        private string LandUseCategory
        {
            get { return getText(653); }
        }

        private string AreaRich
        {
            // Builds a two-line header: the localized label, a newline, then the fixed unit
            // "(ha)"; the other unit-bearing headers use the same {1}{0} order.
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(807)); }
        }

        private string EmissionFactorRich
        {
            get { return string.Format("{1}{0}(kg N2O / (ha yr))", Environment.NewLine, getText(808)); }
        }

        private string Emissions
        {
            get { return string.Format("{1}{0}(Gg N2O / yr)", Environment.NewLine, getText(809)); }
        }

        private string InitLandUse
        {
            get { return getText(664); }
        }

        private string FinalLandUse
        {
            get { return getText(665); }
        }

        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        private string Table76
        {
            get { return string.Format("{0} 7.6", getText(762)); }
        }

        private string AvailableArea
        {
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(816)); }
        }


        #endregion Localized Texts

        #region Worksheet management

        #region Grid Events

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell cell = Grid.ActiveCell;
        }


        /// <summary>
        /// Runs when the grid binds its data. It builds a header tree of groups in layers 0 to 3
        /// with column headers hidden, places each visible column under a layer-3 group, adds a
        /// calculated emissions column and sums, then applies styling. Every column key looked up
        /// here must exist in the bound table, or the indexer lookup fails.
        /// </summary>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {

            //format the columns
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // New rows may be added, but no row can be deleted.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Column headers are off, so the layer-3 group captions such as Arich and EFrich act
            // as the column titles.
            e.Layout.Bands[0].ColHeadersVisible = false;

            //layer 0
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // Layer 1 splits grp1 into initial and final land use and grpB into four equation
            // parts. Layers 2 and 3 each add one child beneath each of those groups, so every
            // column sits under a chain of four groups.
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 7.7");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            //layer 1
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpAA1", AvailableArea);
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich1", AreaRich);
            e.Layout.Bands[0].Groups["grpAreaRich1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEFRich1", EmissionFactorRich);
            e.Layout.Bands[0].Groups["grpEFRich1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEmissions1", Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            //layer 2
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpAA2", "");
            e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich2", "");
            e.Layout.Bands[0].Groups["grpAreaRich2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich1"];
            e.Layout.Bands[0].Groups.Add("grpEFRich2", Table76);
            e.Layout.Bands[0].Groups["grpEFRich2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich1"];
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "N2O = (Arich * EFrich) * 44/28 * 10^-6");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            //layer 3
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpAA3", "");
            e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich3", "Arich");
            e.Layout.Bands[0].Groups["grpAreaRich3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich2"];
            e.Layout.Bands[0].Groups.Add("grpEFRich3", "EFrich");
            e.Layout.Bands[0].Groups["grpEFRich3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich2"];
            e.Layout.Bands[0].Groups.Add("grpEmissions3", "N2O");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];


            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];


            //columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // These bound columns stay in the data but are not shown.
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // Initial land use shows both the fixed and the custom land type, read-only and grey;
            // final land use shows only its custom column.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;

            // Available area is read-only here and is the upper bound checked in
            // grid_BeforeCellUpdate.
            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.NoEdit;

            // The only editable data column; both MinValue 0 and grid_BeforeCellUpdate reject
            // negative values.
            e.Layout.Bands[0].Columns["area_rich"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich3"];
            e.Layout.Bands[0].Columns["area_rich"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["area_rich"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["area_rich"].MinValue = 0;

            e.Layout.Bands[0].Columns["ef_value_rich"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich3"];
            e.Layout.Bands[0].Columns["ef_value_rich"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value_rich"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ef_value_rich"].MinValue = 0;
            // The emission factor is shown but cannot be edited in this grid.
            e.Layout.Bands[0].Columns["ef_value_rich"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["ef_value_rich"].CellAppearance.BackColor = Color.LightGray;

            // Unbound calculated column, not part of the data source. Example: area_rich 1000 and
            // ef_value_rich 2 give (1000 * 2) * (44/28) / 1000000, about 0.00314, so the divisor
            // turns kg into Gg as the headers state.
            UltraGridColumn gridcol_emissions_gg = e.Layout.Bands[0].Columns.Add("emissions_gg");
            gridcol_emissions_gg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            gridcol_emissions_gg.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            gridcol_emissions_gg.Tag = UltraUtilities.ColumnTag.total_gg;
            gridcol_emissions_gg.Formula = "([area_rich] * [ef_value_rich]) * (44/28) / 1000000";

            // Action button columns go under grpDoc3; the documentation column is hidden after
            // that call.
            UltraUtilities.CreateActionButtons(
                e.Layout.Bands[0].Columns,
                e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;


            // Footer sums appear only for area and emissions; the emissions total adds the formula
            // results row by row.
            e.Layout.Bands[0].Summaries.Add("sumAreaRich", SummaryType.Sum, e.Layout.Bands[0].Columns["area_rich"], SummaryPosition.Right);
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.Right);
            grid3B4_4.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(grid3B4_4, null);

            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

        }

        /// <summary>
        /// Called for each row on binding and again through changeDynamicTexts. The row's list
        /// object is cast to DataRowView, so the grid must be bound to a DataTable or DataView.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //set cell NK property
            DataRowView drv = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }

        /// <summary>
        /// Both overloads forward to Data4UC, so calling either one before Data4UC is assigned
        /// throws.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        #endregion Grid Events

        #endregion Worksheet management

        #region Translation and Language Handling

        /// <summary>
        /// Only btnRowSave follows this switch; the designer creates it disabled and hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Legend labels get ": " appended to the localized text. The land-type, reset and
        /// time-series buttons use fixed text ids instead of a lookup by control.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            btnLandTypeManager.Text = getText(671);

            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each step is guarded so it is skipped while the grid has no bands, groups or rows, as
        /// when the language changes before data binding.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Fires grid_InitializeRow again for every row, so per-row state is rebuilt
                    // after the language change.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Only these ten groups get new captions; the other groups keep their fixed or empty
        /// captions. grpDoc3, created with an empty caption, receives the Remark text only here.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation + " 2.26";
            gc["grpAA1"].Header.Caption = AvailableArea;
            gc["grpAreaRich1"].Header.Caption = AreaRich;
            gc["grpEFRich1"].Header.Caption = EmissionFactorRich;
            gc["grpEmissions1"].Header.Caption = Emissions;
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpEFRich2"].Header.Caption = Table76;
            gc["grpDoc3"].Header.Caption = Remark;
        }
        #endregion Translation and Language Handling

        #region Control Events

        private void uc_Load(object sender, EventArgs e)
        {
            // Runs when the control first loads and needs Data4UC to be set already.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, System.EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Acts only when the current worksheet implements IDataResetable and the user answers
            // Yes to the question. It then resets that data for the current inventory and refills
            // the grid. The designer creates this button hidden.
            IDataResetable iDr = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (iDr == null) return;
            DialogResult response = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (response != DialogResult.Yes) return;
            iDr.ResetData(ShrItems.CurrentInventory);
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Checks edits to area_rich before they commit; setting Cancel keeps the old value. A
        /// cleared cell (DBNull) passes without checks. Example: with area_max 500, entering 600
        /// shows text 788 followed by " (500)" and is cancelled, while 500 itself is accepted
        /// because the test is strictly greater.
        /// </summary>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key == "area_rich")
            {
                if (e.NewValue == System.DBNull.Value) return;

                // NewValue and area_max are cast straight to Double, so both columns must hold
                // doubles when this runs.
                if ((Double)e.NewValue < 0)
                {
                    MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }

                if ((Double)e.NewValue > (Double)e.Cell.Row.Cells["area_max"].Value)
                {
                    string msg = getText(788) +
                        " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
                    MessageBox.Show(msg, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                    return;
                }
            }
        }
        #endregion Control Events

        #region IGasControl Members

        /// <summary>
        /// Raised from OnUCActivate with the gas from SelectedGas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            get
            {
                // Returns the gas with id 3 from Data4UC's gas manager, looked up again on each
                // read; this control offers no way to choose another gas.
                return this.Data4UC.MngGas.GetItem((short)3);
            }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {

            // Does nothing when no handler is attached.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }
        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens the time-series editor modally for the current worksheet, then reruns the full
            // activation so the grid shows whatever the dialog changed.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, ShrItems.Worksheet);
            form.ShowDialog(this);
            //refill the worksheet data
            this.OnUCActivate();
        }
    }
}
