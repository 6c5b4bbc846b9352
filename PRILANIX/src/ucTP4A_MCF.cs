using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using static PRILANIX.Managers;
using PRILANIX.Properties;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    /// <summary>
    /// This user control is used to display worksheet 4A_MCF -Methane emissions from SWDS.
    /// </summary>
    public partial class ucTP4A_MCF : UserControl, IWorksheetUC, IGasControl, IWasteWorksheetUC, IFormWorksheetUC, IWindowOperation
    {
        #region Private members

        private IData4WorksheetUC data4UC;

        private bool initialization;

        private UltraDropDown emissionFactors;

        #endregion

        #region Private properties

        /// <summary>
        /// Shared items object.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Events broker.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Waste Composition Type object representing the selected waste composition type.
        /// </summary>
        public WasteCompositionType SelectedWasteCompositionType { get; set; }

        #endregion  

        #region Private Constants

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

        /// <summary>
        /// Name of the main group. Equals to the selected waste composition type in the combobox or empty string
        /// where there is no selected waste composition type.
        /// </summary>
        private string MainGroupName
        {
            get
            {
                // With no selection the group caption is an empty string.
                if (SelectedWasteCompositionType != null)
                {
                    return SelectedWasteCompositionType.Name;
                }
                
                return "";
            }
        }

        /// <summary>
        /// Distribution check error message.
        /// </summary>
        private string DistributionCheck
        {
            get { return getText(963); }
        }

        /// <summary>
        /// MCF weighted column header text.
        /// </summary>
        private string MCFWeighted
        {
            get { return getText(968); }
        }

        #endregion

        /// <summary>
        /// CTOR.
        /// </summary>
        /// <param name="eventDistributor">Event broker.</param>
        public ucTP4A_MCF(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;

            // Creating the events broker object.
            EventDistributor = eventDistributor;

            // Creating the value list for emission factors for composition type methane correction factors.
            EmissionFactors = new UltraDropDown();
            // The handler is attached once, and runs on each new data source.
            EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;

            // Subscribing to the languge changed event.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Setting the row sizing behavior for all of the the value list for composition type methane correction factors.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Setting up the columns of the value list for composition type methane correction factors.
            e.Layout.Bands[0].Columns["id"].Hidden = true;

            e.Layout.Bands[0].Columns["swds_type"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["swds_type"].CellAppearance.FontData.Bold =
                DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["swds_type"].Width = 150;

            e.Layout.Bands[0].Columns["mcf"].CellAppearance.TextHAlign = HAlign.Center;

            e.Layout.Bands[0].Columns["distrib_msw"].CellAppearance.TextHAlign = HAlign.Center;

            e.Layout.Bands[0].Columns["distrib_industrial"].CellAppearance.TextHAlign = HAlign.Center;

            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 250;

            // Setting the texts of the window elements.
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // Applying a grid style to the drop down.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        /// <summary>
        /// Reacts to the LanguageChanged event. Changes the texts of the window elements.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event parameters.</param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Reacts to the ColorSchemeChanged event. Changes the backcolor of all grids in the control.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event parameters.</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }

            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        /// <summary>
        /// Checks whether everything is OK to load data or not.
        /// </summary>
        /// <returns>True where the control can continue processing. False when the processing has to be stopped.</returns>
        private bool AbleToContinue()
        {
            // Loading the waste parameters for the current country
            WasteParameters wasteParams = Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code);

            // Checking if current country has waste parameters
            if (!wasteParams.Loaded)
            {
                // No only informs the user. Yes switches to the waste parameters window when a
                // window manager is set. Either way loading stops.
                if (MessageBox.Show(getText(1017), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    MessageBox.Show(getText(1018), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (null != UCWindowMng)
                    {
                        UCWindowMng.SwitchToUCWindow(ShrItems.IpccCategory.IpccCode,"waste_parameters");
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Carries out actions that need to be done when the user control is activated.
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization suppresses the combobox handler while the selection is copied from
            // the MSW tab.
            Initialization = true;

            EmissionFactors.DataSource = null;
            // Assigning a data source raises InitializeLayout on the dropdown, which sets up its
            // columns and texts.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { DataObject = Data4WasteUC.SWDSTypes });

            // Getting the selected waste chompisotn type from the combobox in the methane emissions from SWDS worsheet
            var tp4A = ((UltraTabPageControl)Parent).TabControl.Tabs["worksheet_4A_MSW"];
            ucTP4A_MSW uc = null;
            // The composition type follows the one chosen on the worksheet_4A_MSW tab. Parent must
            // be an UltraTabPageControl, or the cast above throws.
            if (tp4A != null)
            {
                uc = tp4A.TabPage.Controls[0] as ucTP4A_MSW;
                if(uc != null && uc.SelectedWasteCompositionType != null)
                {
                    cbxWCT.SelectedItem = uc.SelectedWasteCompositionType;
                }
            }
            
            Initialization = false;
            // SelectedGas is always CH4 on this worksheet.
            raiseSelectedGasChanged(SelectedGas);

            // Without waste parameters for the country, FillData is not called.
            if (!AbleToContinue())
            {
                return;
            }

            Data4UC.FillData(this);
        }

        /// <summary>
        /// Carries out actions that need to be done when the user control is deactivated.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Subscriptions are made only in the constructor, so after deactivation this control
            // gets no further language or color scheme events.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;

            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #region IWorksheet Members

        /// <summary>
        /// Gets or sets a value specifying whether the user control is loading at the moment.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Ultragrid on the worksheet.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid4A_MCF; }
        }

        /// <summary>
        /// Save button.
        /// </summary>
        public System.Windows.Forms.Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Delete button.
        /// </summary>
        public System.Windows.Forms.Button BtnDelRows
        {
            // This worksheet has no delete button, and row deletion is disabled in the grid
            // layout.
            get { return null; }
        }

        /// <summary>
        /// Uncertainties button.
        /// </summary>
        public System.Windows.Forms.Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Link to the IData4WorksheetUC interface.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        #region IWorksheetGeneric (Header) properties

        /// <summary>
        /// Category code.
        /// </summary>
        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// Category code.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            // A null value throws on Trim.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Worksheet name.
        /// </summary>
        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// Subcategory name.
        /// </summary>
        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // A null value throws on Trim.
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Value list for composition type methane correction factors.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        #endregion

        #endregion

        #region Grid Events

        /// <summary>
        /// Handles grid's init layour event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event parameters.</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;


            // Allows multi cell operations.
            e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;

            // Setting the styles of the rows
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // The caption is empty when no composition type is selected. setGridHeaderTexts
            // refreshes it.
            e.Layout.Bands[0].Groups.Add("grpWCT", MainGroupName);

            // Hiding unnecessary columns.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["composition_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["row_type"].Hidden = true;

            // Setting the row label column
            e.Layout.Bands[0].Columns["row_label"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["row_label"].Header.Caption ="";
            e.Layout.Bands[0].Columns["row_label"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["row_label"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["row_label"].CellActivation = Activation.NoEdit;

            // Setting the SWDS 4 columns
            e.Layout.Bands[0].Columns["swds4"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            // Each caption is the SWDS type whose number matches the column suffix.
            e.Layout.Bands[0].Columns["swds4"].Header.Caption = Data4WasteUC.SWDSTypes.GetItem(4).Name; 
            e.Layout.Bands[0].Columns["swds4"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["swds4"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // Shares and factors are kept within 0 to 100.
            e.Layout.Bands[0].Columns["swds4"].MinValue = 0;
            e.Layout.Bands[0].Columns["swds4"].MaxValue = 100;

            // Setting the SWDS 3 columns
            e.Layout.Bands[0].Columns["swds3"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["swds3"].Header.Caption = Data4WasteUC.SWDSTypes.GetItem(3).Name;
            e.Layout.Bands[0].Columns["swds3"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["swds3"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["swds3"].MinValue = 0;
            e.Layout.Bands[0].Columns["swds3"].MaxValue = 100;

            // Setting the SWDS 1 columns
            e.Layout.Bands[0].Columns["swds1"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["swds1"].Header.Caption = Data4WasteUC.SWDSTypes.GetItem(1).Name;
            e.Layout.Bands[0].Columns["swds1"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["swds1"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["swds1"].MinValue = 0;
            e.Layout.Bands[0].Columns["swds1"].MaxValue = 100;

            // Setting the SWDS 2 columns
            e.Layout.Bands[0].Columns["swds2"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["swds2"].Header.Caption = Data4WasteUC.SWDSTypes.GetItem(2).Name;
            e.Layout.Bands[0].Columns["swds2"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["swds2"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["swds2"].MinValue = 0;
            e.Layout.Bands[0].Columns["swds2"].MaxValue = 100;

            // Setting the SWDS 5 columns
            e.Layout.Bands[0].Columns["swds5"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["swds5"].Header.Caption = Data4WasteUC.SWDSTypes.GetItem(5).Name;
            e.Layout.Bands[0].Columns["swds5"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["swds5"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["swds5"].MinValue = 0;
            e.Layout.Bands[0].Columns["swds5"].MaxValue = 100;

            // Setting the distribution total column
            e.Layout.Bands[0].Columns["swds_total"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["swds_total"].Header.Caption = DistributionCheck;
            e.Layout.Bands[0].Columns["swds_total"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["swds_total"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["swds_total"].CellActivation = Activation.NoEdit;

            // Setting the MCF weighted 
            e.Layout.Bands[0].Columns["mcf_weighted"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWCT"];
            e.Layout.Bands[0].Columns["mcf_weighted"].Header.Caption = MCFWeighted;
            e.Layout.Bands[0].Columns["mcf_weighted"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["mcf_weighted"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["mcf_weighted"].Tag = UltraUtilities.ColumnTag.total;

            // Adding the action buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpWCT"]);

            // Hiding the documentation column.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Summary footer.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // Applying the style
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Filtering the grid to the selected waste composition type.
            applyWCTFilter();
            
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            var dr = (DataRowView)e.Row.ListObject;
            // The error is cleared first so that a row whose total has become 100 loses its old
            // marker on reinitialization.
            dr.Row.SetColumnError("swds_total", "");

            // Editors, hidden cells and fixed rows are set up only the first time a row is
            // initialized. Later reinitializations only re-check the total.
            if (!e.ReInitialize)
            {
                rowFirstInit(e.Row);
            }

            // Checks the SWDS totals.
            if ((ws4A_MCF.RowType)e.Row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib ||
                 (ws4A_MCF.RowType)e.Row.Cells["row_type"].Value == ws4A_MCF.RowType.YearDistrib)
            {
                // Only base and year distribution rows are checked. An empty total, or any total
                // other than exactly 100, marks the cell with an error.
                if (e.Row.Cells["swds_total"].Value == DBNull.Value ||
                     (double)e.Row.Cells["swds_total"].Value != 100)
                {
                    dr.Row.SetColumnError("swds_total", getText(966));
                }
            }
        }

        /// <summary>
        /// Computed cell handling and styling issues.
        /// </summary>
        /// <param name="row"></param>
        private void rowFirstInit(UltraGridRow row)
        {
            // Hiding the MCF weighted column (only bringing it up in the year distribution rows).
            row.Cells["mcf_weighted"].Hidden = true;

            // CASES: base MCF & base distribution
            if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF ||
                (ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib)
            {
                // Base rows are fixed so they stay in place above the year rows.
                row.Fixed = true;

                // A base row without a total shows no total cell.
                if (row.Cells["swds_total"].Value == DBNull.Value)
                {
                    row.Cells["swds_total"].Hidden = true;
                }
                else
                {
                    row.Cells["swds_total"].Appearance.BackColor = Color.LightGray;
                    row.Cells["swds_total"].Appearance.TextHAlign = HAlign.Right;
                }

                // CASES: base MCF
                if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF)
                {
                    // Adding the value lists on the swds* tuple of cells.
                    foreach (var i in new List<int>() { 1, 2, 3, 4, 5 })
                    {
                        // Base MCF cells pick their value from the shared MCF dropdown.
                        addValueListToCell(row.Cells["swds" + i]);
                        row.Cells["swds" + i].Style = ColumnStyle.DropDownValidate;
                    }
                }
                else
                {
                    //case: base distribution
                    // Adding the "copy to all years" button on te swds* tuple of cells.

                    if ((ws4A_MCF.RowType) row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib)
                    {
                        foreach (var i in new List<int>() { 1, 2, 3, 4, 5 })
                        {
                            addApplyFixedDistribButtonToCell(row.Cells["swds" + i]);
                            row.Cells["swds" + i].Style = ColumnStyle.DropDownValidate;
                        }
                    }
                }
            }

            if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.Header)
            {
                row.Fixed = true;

                foreach (UltraGridCell cell in row.Cells)
                {
                    // In header rows, empty cells and the remark, save and undo cells are hidden.
                    if (cell.Value == DBNull.Value || cell.Column.Key == "remark" ||
                        cell.Column.Key == "_btnSave" || cell.Column.Key == "_btnUndo")
                    {
                        cell.Hidden = true;
                    }
                    else
                    {
                        cell.Appearance.BackColor = Color.LightGray;
                        // The header label stays left aligned while header values are right
                        // aligned.
                        if (cell.Column.Key != "row_label")
                        {
                            cell.Appearance.TextHAlign = HAlign.Right;
                        }
                    }
                }
            }

            //case year distribution -> showing MCF weighted column
            if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.YearDistrib)
            {
                // Year rows right-align their label and are the only rows that show the weighted
                // MCF.
                row.Cells["row_label"].Appearance.TextHAlign = HAlign.Right;
                row.Cells["mcf_weighted"].Hidden = false;
            }

            // Totals are computed once here. Later updates come from cell update and cancel
            // handlers.
            handleComputedCells(row);
        }

        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // Call cancel method first!
            // This event handler ignores the cancel because in case of error the cancel operation is automaticly called next.
            if (e.CancellingEditOperation || null == Grid.ActiveCell)
            {
                // Validation is skipped while an edit is being cancelled or when no cell is
                // active.
                return;
            }

            // validate data
            e.Cancel = !validateCell(Grid.ActiveCell);
        }

        /// <summary>
        /// Interaction right after the cell has been updated. Do recalculations to the data.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event parameters.</param>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // base MCF was changed, recalculate ratio
            if ((ws4A_MCF.RowType)e.Cell.Row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF)
            {
                // Every year distribution row takes its weighted MCF from the base MCF row, so a
                // change there recomputes all of them.
                recalculateRows();
            }

            if ((ws4A_MCF.RowType)e.Cell.Row.Cells["row_type"].Value == ws4A_MCF.RowType.YearDistrib ||
                (ws4A_MCF.RowType)e.Cell.Row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib)
            {
                // A base or year distribution change affects only its own total and weighted MCF.
                handleComputedCells(e.Cell.Row);
            }
        }

        /// <summary>
        /// Recalculates and retypes the user data when the changes are discarded.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event parameters.</param>
        private void grid_AfterRowCancelUpdate(object sender, RowEventArgs e)
        {
            // base MCF has been changed (the row was not recalculated)
            if ((ws4A_MCF.RowType)e.Row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF)
            {
                // Discarding a base MCF edit restores the old factors, so the year rows are
                // recomputed against them.
                recalculateRows();
            }

            if ((ws4A_MCF.RowType)e.Row.Cells["row_type"].Value == ws4A_MCF.RowType.YearDistrib ||
                (ws4A_MCF.RowType)e.Row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib)
            {
                handleComputedCells(e.Row);
            }
        }

        /// <summary>
        /// Adds a value list for composition type methane correction factors to the cell.
        /// </summary>
        /// <param name="cell">Cell for which to add the value list.</param>
        private void addValueListToCell(UltraGridCell cell)
        {
            // EmissionFactors is one dropdown shared by every base MCF and base distribution cell.
            // DisplayMember and ValueMember set here are overwritten by later calls, so
            // grid_BeforeEnterEditMode sets them again before each edit.
            EmissionFactors.DisplayMember = "mcf";
            EmissionFactors.ValueMember = "mcf";

            cell.Editor = new Infragistics.Win.EditorWithCombo();
            cell.ValueList = EmissionFactors;
        }

        /// <summary>
        /// Adds the apply fixed distribution button on the cell.
        /// </summary>
        /// <param name="cell">Cell for which to add the button.</param>
        private void addApplyFixedDistribButtonToCell(UltraGridCell cell)
        {
            // distribution column
            string key = SelectedWasteCompositionType.Id == 1 ? "distrib_msw" : "distrib_industrial";

            // setting the emission factors value list
            EmissionFactors.DisplayMember = key;
            // Same key rule as in grid_BeforeEnterEditMode: id 1 maps to distrib_msw, any other id
            // to distrib_industrial. A null SelectedWasteCompositionType throws.
            EmissionFactors.ValueMember = key;

            // Adding the apply to all years button
            var editor = new EditorWithText();
            var apply = new Infragistics.Win.UltraWinEditors.EditorButton();
            apply.Appearance.Image = Resources.BlueArrowDown;
            apply.Click += applyFixedDistribToAllYears;
            editor.ButtonsRight.Add(apply);
            // Base distribution cells get a text editor with the arrow button, not the combo
            // editor used on base MCF cells.
            cell.Editor = editor;
        }

        /// <summary>
        /// Applies the distribution value of the selected cell to all years.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event parameters.</param>
        private void applyFixedDistribToAllYears(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            var cell = e.Context as UltraGridCell;
            if (null == cell)
            {
                return;
            }

            // Updating the data if they have been edited.
            if ((Grid.CurrentState & UltraGridState.CellChanged) == UltraGridState.CellChanged &&
                (Grid.CurrentState & UltraGridState.ActiveCellHasDataChanges) == UltraGridState.ActiveCellHasDataChanges)
            {
                // validate data first
                if (!validateCell(cell))
                {
                    return;
                }

                // A pending edit is validated and committed before copying. The copy is abandoned
                // if validation or the row update fails.
                try
                {
                    cell.Row.Update();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            // Asking the user if he is sure about doing the update of all years
            DialogResult result = MessageBox.Show(getText(970), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Only an explicit Yes goes on to overwrite all years.
            if (result != DialogResult.Yes)
            {
                return;
            }

           
            try
            { 
                Cursor.Current = Cursors.WaitCursor;
               
                // Getting the worksheet to be saved
                var ws = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_MCF;
                // A missing worksheet, or one that is not ws4A_MCF, ends up in the error message
                // below.
                if(null == ws)
                {
                    throw new ArgumentNullException("GetWorksheet()", "Error creating ws4A_MCF object");
                }

                // Getting the distribution column by the cell key.
                ws.UpdateAllYears(ShrItems.Country, SelectedWasteCompositionType.Id, cell.Column.Key + "_dist", cell.Value);

                // The column key gets "_dist" appended, e.g. swds3 becomes swds3_dist. The control
                // is then refilled so the year rows show the copied value.
                Data4UC.FillData(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(getText(1119) + " " + ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is restored whether the update succeeded or failed.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Calculates the distribution total and the weighted MCF of the row.
        /// </summary>
        /// <param name="row">Row in the grid to handle.</param>
        private void handleComputedCells(UltraGridRow row)
        {
            // Apply only on base or year distribution rows
            if (((ws4A_MCF.RowType)row.Cells["row_type"].Value != ws4A_MCF.RowType.BaseDistrib) &&
                        ((ws4A_MCF.RowType)row.Cells["row_type"].Value != ws4A_MCF.RowType.YearDistrib))
            {
                // Other row types have no shares to sum.
                return;
            }

            var dr = (DataRowView)row.ListObject;

            double swds_total = 0, mcf_weighted = 0;

            // Getting the methane correction factors by year waste system 
            List<double> mcf = new List<double>();

            // Getting the base mcf row
            var mcfRow = getBaseMcfRow(row);

            foreach (var i in new List<int>() { 1, 2, 3, 4, 5 })
            {
                // An empty or missing base MCF counts as 0. The base MCF row for this composition
                // type must exist, or this line throws.
                var _mcf = Utilities.Convert2DoubleOrDefault(mcfRow.Cells["swds" + i].Value,0);
                mcf.Add(_mcf);
                swds_total += Utilities.Convert2DoubleOrDefault(row.Cells["swds" + i].Value,0);
                // Shares are percents, hence the division by 100. Example: MCF 1.0, 0.5, 0.8, 0.4,
                // 0.6 with shares 50, 20, 10, 10, 10 gives a total of 100 and a weighted MCF of
                // 0.5 + 0.1 + 0.08 + 0.04 + 0.06 = 0.78.
                mcf_weighted += mcf[i - 1] * Utilities.Convert2DoubleOrDefault(row.Cells["swds" + i].Value,0) / 100;
            }

            // Setting the sum total
            dr.Row["swds_total"] = swds_total;

            // Calculating the MCF weighted only when this is a year distribution row.
            if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.YearDistrib)
            {
                // Base distribution rows get only the total; the weighted MCF is written for year
                // distribution rows alone.
                dr.Row["mcf_weighted"] = mcf_weighted;
            }
        }

        private void recalculateRows()
        {
           
            // Only year distribution rows are recomputed, because base distribution totals do not
            // depend on the MCF values.
            foreach (UltraGridRow row in Grid.Rows)
            {
              
                if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.YearDistrib)
                {
                    handleComputedCells(row);
                }
            }
        }

        private UltraGridRow getBaseMcfRow(UltraGridRow refRow)
        {
            // Each composition type has its own base MCF row. The first match is returned, or null
            // if there is none.
            int refID = (int)refRow.Cells["composition_type_id"].Value;

            foreach (UltraGridRow row in Grid.Rows)
            {
                if ((ws4A_MCF.RowType)row.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF &&
                    (int)row.Cells["composition_type_id"].Value == refID)
                {
                    return row;
                }
            }

            return null;
        }

        private bool validateCell(UltraGridCell cell)
        {
            EmbeddableEditorBase editor = cell.EditorResolved;

            // A blank cell is accepted and stored as DBNull.
            if (cell.Text.Trim() == "")
            {
                editor.Value = DBNull.Value;
                return true;
            }

            double val;
            // The text is parsed with the current culture's number format.
            if (!Double.TryParse(Grid.ActiveCell.Text, out val))
            {
                // not a number
                MessageBox.Show(getText(967), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Zero is accepted and negatives are rejected. The 0–100 bounds are set on the columns
            // in grid_InitializeLayout.
            if (val < 0)
            {
                // negative value
                MessageBox.Show(getText(967), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // The parsed double replaces the typed text as the editor value.
            editor.Value = val;
            return true;
        }

        #endregion

        #region Utilities

        /// <summary>
        /// Gets a free text translated to the current UI language.
        /// </summary>
        /// <param name="id">Free text ID.</param>
        /// <returns>Translated free text.</returns>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Gets free text translated to the current UI language.
        /// </summary>
        /// <param name="ctrl">Control that represents the free text.</param>
        /// <returns>Translated free text.</returns>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Changes all texts in the control (Settext and Captions).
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
            lblWCT.Text = getText(994);
        }

        /// <summary>
        /// Changes all dynamic texts in the control (Settext and Captions). Dynamic texts are the column texts that are
        /// selected from the language files.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Handling the texts of the grid.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            // Handling the texts of the composition type methane correction factors
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null &&
                EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns != null &&
                EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Sets the texts of grid band headers.
        /// </summary>
        /// <param name="gc">Grid band groups.</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // main group headers
            gc["grpWCT"].Header.Caption = MainGroupName;

            // Setting the distribution total header text.
            Grid.DisplayLayout.Bands[0].Columns["swds_total"].Header.Caption = DistributionCheck;
            
            // Setting the MCF weighter header text
            Grid.DisplayLayout.Bands[0].Columns["mcf_weighted"].Header.Caption = MCFWeighted;
        }

        /// <summary>
        /// Sets the texts of the composition type methane correction factors columns.
        /// </summary>
        /// <param name="cc">ColumnsCollection where the texts should be set.</param>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
           cc["swds_type"].Header.Caption = getText(964);
           // This caption is not translated.
           cc["mcf"].Header.Caption = "MCF";
           // Both distribution columns share a caption; only one of them is shown at a time.
           cc["distrib_msw"].Header.Caption = getText(965);
           cc["distrib_industrial"].Header.Caption = getText(965);
           cc["remark"].Header.Caption = getText(144);
        }
        
        /// <summary>
        /// Filters the grid by the selected waste composition type
        /// </summary>
        private void applyWCTFilter()
        {
            if (SelectedWasteCompositionType == null)
            {
                return;
            }

            // The filter can only be set once the band has columns bound.
            if (Grid.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                FilterCondition cond = null;

                // Deleting old filter conditions.
                Grid.DisplayLayout.Bands[0].ColumnFilters["composition_type_id"].ClearFilterConditions();

                // Setting up the filters.
                cond = new FilterCondition(FilterComparisionOperator.Equals, SelectedWasteCompositionType.Id);
                Grid.DisplayLayout.Bands[0].ColumnFilters["composition_type_id"].FilterConditions.Add(cond);
            }
        }

        #endregion
        
        #region IGasProvider Event

        /// <summary>
        /// Event for fetching GHG selected by the user in the GasSelector combo box.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Gets the selected GHG from the GasSelector.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return MngGas.GetItem("Formulae", "CH4");
            }
        }

        /// <summary>
        /// Raises the SelectedGasChanged event.
        /// </summary>
        /// <param name="gas">Selected gas in the Gas selector.</param>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas});
            }
        }

        #endregion

        #region IWasteWorksheetUC Members

        /// <summary>
        /// Link to the data4waste UC interface.
        /// </summary>
        public IData4WasteUC Data4WasteUC
        {
            get;
            set;
        }

        /// <summary>
        /// Reacts to the SelectedIndexChanged of the waste composition type combobox.
        /// </summary>
        /// <param name="sender">Object that raised the event.</param>
        /// <param name="e">Event parameters.</param>
        private void cbxWCT_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedWasteCompositionType = cbxWCT.SelectedItem as WasteCompositionType;

            // While Initialization is set, only the selection is recorded. Header texts and the
            // filter are not refreshed.
            if (Initialization) return;
                
            // The group caption follows the selected type, so texts are refreshed before the grid
            // is filtered to that type.
            changeDynamicTexts();
            applyWCTFilter();
        }

        #endregion

        /// <summary>
        /// Event fired when the control is on "Editing mode", e.g. the fired event was called from the cell
        /// </summary>
        /// <param name="sender">Event owner</param>
        /// <param name="e">Event arguments</param>
        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if ((null == Grid.ActiveRow) || (null == Grid.ActiveCell))
            {
                return;
            }

            // don't apply filters on the header or computed rows
            if ((ws4A_MCF.RowType)Grid.ActiveRow.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF ||
                (ws4A_MCF.RowType)Grid.ActiveRow.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib)
            {
                // Limits the dropdown to the entry whose id matches the column suffix, e.g.
                // editing swds3 shows only id 3.
                applySWDSFilter(Grid.ActiveCell);
                // Before each edit on a base row, all value columns are hidden. Then only the
                // column that matches the row type is shown and bound.
                EmissionFactors.DisplayLayout.Bands[0].Columns["distrib_msw"].Hidden = true;
                EmissionFactors.DisplayLayout.Bands[0].Columns["distrib_industrial"].Hidden = true;
                EmissionFactors.DisplayLayout.Bands[0].Columns["mcf"].Hidden = true;

                if ((ws4A_MCF.RowType)Grid.ActiveRow.Cells["row_type"].Value == ws4A_MCF.RowType.BaseMCF)
                {
                    EmissionFactors.DisplayLayout.Bands[0].Columns["mcf"].Hidden = false;
                    EmissionFactors.DisplayMember = "mcf";
                    EmissionFactors.ValueMember = "mcf";

                }
                if ((ws4A_MCF.RowType)Grid.ActiveRow.Cells["row_type"].Value == ws4A_MCF.RowType.BaseDistrib)
                {  
                    // Showing only the waste composition type based distribution
                    string key = SelectedWasteCompositionType.Id == 1 ? "distrib_msw" : "distrib_industrial";
                    
                    // Showing only the waste cimp
                    EmissionFactors.DisplayLayout.Bands[0].Columns[key].Hidden = false;
                    // Id 1 uses distrib_msw and any other id uses distrib_industrial.
                    // SelectedWasteCompositionType must be non-null here.
                    EmissionFactors.DisplayMember = key;
                    EmissionFactors.ValueMember = key;
                }
            }
        }

        /// <summary>
        /// Filters the SWDS distribution value list on the current cell.
        /// </summary>
        /// <param name="cell">Cell where is the user currently in editing mode.</param>
        private void applySWDSFilter(UltraGridCell cell)
        {
            EmissionFactors.DisplayLayout.Bands[0].ColumnFilters["id"].ClearFilterConditions();

            FilterCondition cond = null;
            // Any other column leaves the dropdown unfiltered, since the filter was cleared above.
            switch (cell.Column.Key)
            {
                case "swds1":
                    cond = new FilterCondition(FilterComparisionOperator.Equals, 1);
                    break;
                case "swds2":
                    cond = new FilterCondition(FilterComparisionOperator.Equals, 2);
                    break;
                case "swds3":
                    cond = new FilterCondition(FilterComparisionOperator.Equals, 3);
                    break;
                case "swds4":
                    cond = new FilterCondition(FilterComparisionOperator.Equals, 4);
                    break;
                case "swds5":
                    cond = new FilterCondition(FilterComparisionOperator.Equals, 5);
                    break;
            }

            if (cond != null)
            {
                EmissionFactors.DisplayLayout.Bands[0].ColumnFilters["id"].FilterConditions.Add(cond);
            }
        }

        /// <summary>
        /// Reacts to the uc load event. Sets the buttons in the worksheet header.
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            // Populating the waste composition type combobox.
            cbxWCT.Items.Clear();
            // Only composition types 1 and 2 are offered.
            cbxWCT.Items.Add(Data4WasteUC.WasteCompositionTypes.GetItem(1));
            cbxWCT.Items.Add(Data4WasteUC.WasteCompositionTypes.GetItem(2));
            if(cbxWCT.Items.Count > 0)
            {
                // Selecting index 0 raises SelectedIndexChanged, which sets
                // SelectedWasteCompositionType. Code that builds the distribution editors relies
                // on it.
                cbxWCT.SelectedIndex = 0;
            }
        }

        public IUCWindowManager UCWindowMng
        {
            get;
            set;
        }
    }
}
