using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using PRILANIX.Properties;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid.ExcelExport;

using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// User control for Waste CH4 from Solid Waste Disposal Sites - Deposit.
    /// </summary>
    public partial class ucTP4A_Deposit : UserControl, IWorksheetUC, IGasControl, IWasteWorksheetUC, IFormWorksheetUC, IWindowOperation
    {
        /// <summary>
        /// Indicates whether initialization has been performed.
        /// </summary>
        private bool initialization = false;
        /// <summary>
        /// Provides access to the worksheet's data.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Provides access to the worksheet's data.
        /// </summary>
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        /// <summary>
        /// Provides access to frequently used items in the application.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// The event handler to distribute and capture events.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        /// <summary>
        /// Waste's parameters.
        /// </summary>
        private WasteParameters wasteParams { get; set; }
       /// <summary>
        /// Provides a list of total MSW disposed to SWDS for all years.
        /// </summary>
        private IDictionary<Int16, double> mswToSwdsList { get; set; }
 
        /// <summary>
        /// Class constructor
        /// </summary>
        public ucTP4A_Deposit(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // The handlers subscribed here are removed in OnUCDeactivate, not in Dispose.
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            this.Initialization = false;
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(this.OnLanguageChanged);
         }

        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Color scheme change event.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Colour changes may arrive when the grid is not available.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        /// <summary>
        /// Verifies if the current worksheet is able to work.
        /// If not, ask the user if he wants to fix the problem.
        /// If yes, switch to the UC Waste Parameters.
        /// </summary>
        /// <returns>True if current worksheet has no problems; otherwise false.</returns>
        private bool AbleToContinue()
        {
            // Check if waste parameters are defined
            if (!wasteParams.Loaded)
            {
                // Both answers return false: No only informs the user, Yes switches to the
                // waste_parameters window when a window manager is set.
                if (MessageBox.Show(getText(1017), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.No)
                {
                    MessageBox.Show(getText(1018), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    if (UCWindowMng != null)
                        UCWindowMng.SwitchToUCWindow(ShrItems.IpccCategory.IpccCode, "waste_parameters");
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Executes actions when the UC is activate.
        /// </summary>
        public void OnUCActivate()
        {
            // The flag is true only while the parameters are fetched and is cleared before the gas
            // event, so listeners see it false.
            this.Initialization = true;
            // retrieve the worksheet's params
            wasteParams = this.Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code);
            this.Initialization = false;
            // Because of its dependence on the year field values, it is necessary to fill the data at each activation of the UC
            raiseSelectedGasChanged(this.SelectedGas);

            // check if worksheet can continue to work
            if (!AbleToContinue())
                return;

            // Data to rule Deposited MSW column conditions
            ws4A_MSW ws = WSManager.CreateWSByName("worksheet_4A_MSW") as ws4A_MSW;
            // If the MSW worksheet cannot be created, mswToSwdsList keeps what an earlier
            // activation left in it, or null on the first one; InitializeRow then leaves
            // deposited_msw as stored.
            if (ws != null)
                mswToSwdsList = ws.GetTotalMSWDisposedToSWDSList(ShrItems.Country);

            // Fill last. The grid's InitializeLayout and InitializeRow handlers read wasteParams
            // and mswToSwdsList, so both must be set before the grid is bound to data.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Executes actions when the UC is deactivate.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Removal with a new delegate works because delegates with the same target and method
            // compare equal; after this, colour and language changes no longer reach this control.
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(this.OnLanguageChanged);

        }

        /// <summary>
        /// Indicates whether initialization has been performed.
        /// </summary>
        public bool Initialization
        { get { return initialization; } set { initialization = value; } }

        /// <summary>
        /// Grid with form data.
        /// </summary>
        public UltraGrid Grid
        { get { return this.grid4A_Deposit; } }

        /// <summary>
        /// Save current row button.
        /// </summary>
        public System.Windows.Forms.Button BtnRowSave
        { get { return this.btnRowSave; } }

        /// <summary>
        /// Delete the selected rows.
        /// </summary>
        public System.Windows.Forms.Button BtnDelRows
        { get { return null; } }

        /// <summary>
        /// Uncertainties button.
        /// </summary>
        public System.Windows.Forms.Button BtnUncertainties
        { get { return this.btnUncertainties; } }

        /// <summary>
        /// The sector to which this worksheet belongs to.
        /// </summary>
        public string Sector
        { get { return lblSector.Text; } }

        /// <summary>
        /// The category to which this worksheet belongs to.
        /// </summary>
        public string Category
        { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }

        /// <summary>
        /// The form's name.
        /// </summary>
        public string Sheet
        { get { return lblSheet.Text; } }

        /// <summary>
        /// The sub-category meaning.
        /// </summary>
        public string SubCategory
        { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); ; } }


        #region Texts for localization

        /// <summary>
        /// Text for column definitions.
        /// </summary>
        private string Remark
        { get { return getText(144); } }

        /// <summary>
        /// Text for column notation key definitions.
        /// </summary>
        private string NK
        { get { return getText(202); } }

        /// <summary>
        /// Text for column missing value.
        /// </summary>
        private string MissingValue
        { get { return getText(166); } }

        /// <summary>
        /// Text for column not estimated.
        /// </summary>
        private string NotEstimated
        { get { return getText(214); } }

        /// <summary>
        /// Text for column uncertainties assessment.
        /// </summary>
        private string Uncertainties
        { get { return getText(174); } }

        /// <summary>
        /// Text for column included elsewhere.
        /// </summary>
        private string IncludedElsewhere
        { get { return getText(237); } }

        /// <summary>
        /// Text for column confidential
        /// </summary>
        private string Confidential
        { get { return getText(238); } }

        /// <summary>
        /// Text for column not occuring
        /// </summary>
        private string NotOccuring
        { get { return getText(239); } }

        /// <summary>
        /// Text for grid main group name.
        /// </summary>
        private string MainGroupName
        { get { return string.Format("{0} (Gg)", getText(982)); } }

        /// <summary>
        /// Text for column year.
        /// </summary>
        private string Year
        { get { return getText(259); } }

        /// <summary>
        /// Text for column food.
        /// </summary>
        private string Food
        { get { return getText(976); } }

        /// <summary>
        /// Text for column garden.
        /// </summary>
        private string Garden
        { get { return getText(952); } }

        /// <summary>
        /// Text for column paper.
        /// </summary>
        private string Paper
        { get { return getText(948); } }

        /// <summary>
        /// Text for column wood.
        /// </summary>
        private string Wood
        { get { return getText(977); } }

        /// <summary>
        /// Text for column textile.
        /// </summary>
        private string Textile
        { get { return getText(978); } }

        /// <summary>
        /// Text for column nappies.
        /// </summary>
        private string Nappies
        { get { return getText(979); } }

        /// <summary>
        /// Text for column sludge.
        /// </summary>
        private string Sludge
        { get { return getText(983); } }

        /// <summary>
        /// Text for column deposited msw.
        /// </summary>
        private string DepositedMSW
        { get { return getText(984); } }

        /// <summary>
        /// Text for column inert.
        /// </summary>
        private string Inert
        { get { return getText(985); } }

        /// <summary>
        /// Text for column industrial.
        /// </summary>
        private string Industrial
        { get { return getText(986); } }

        #endregion

        /// <summary>
        /// Initializes grid's layout.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Rows are fixed per year: no new rows and no deletes. Multi-cell operations back the
            // Ctrl+C/Ctrl+V copy and paste described on the form, which only writes into editable
            // cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;

            // Group layout is required for the ParentGroup assignments below to take effect.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Every column hangs under this single group, and setGridHeaderTexts looks it up by
            // the key "grpMain".
            e.Layout.Bands[0].Groups.Add("grpMain", MainGroupName);

            // record_id is hidden.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["year"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["year"].Header.Caption = Year;
            e.Layout.Bands[0].Columns["year"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["year"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            // Years are keys for the rows and cannot be edited.
            e.Layout.Bands[0].Columns["year"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["food"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["food"].Header.Caption = Food;
            e.Layout.Bands[0].Columns["food"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // With ActivityData 0 the composition amounts are read-only and shown grey; the same
            // rule is repeated for each composition column.
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["food"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["food"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["food"].Format = "0.00";

            e.Layout.Bands[0].Columns["garden"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["garden"].Header.Caption = Garden;
            e.Layout.Bands[0].Columns["garden"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["garden"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["garden"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["garden"].Format = "0.00";

            e.Layout.Bands[0].Columns["paper"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["paper"].Header.Caption = Paper;
            e.Layout.Bands[0].Columns["paper"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["paper"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["paper"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["paper"].Format = "0.00";

            e.Layout.Bands[0].Columns["wood"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["wood"].Header.Caption = Wood;
            e.Layout.Bands[0].Columns["wood"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["wood"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["wood"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["wood"].Format = "0.00";

            e.Layout.Bands[0].Columns["textile"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["textile"].Header.Caption = Textile;
            e.Layout.Bands[0].Columns["textile"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["textile"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["textile"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["textile"].Format = "0.00";

            e.Layout.Bands[0].Columns["nappies"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["nappies"].Header.Caption = Nappies;
            e.Layout.Bands[0].Columns["nappies"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["nappies"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["nappies"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["nappies"].Format = "0.00";

            e.Layout.Bands[0].Columns["deposited_msw"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["deposited_msw"].Header.Caption = DepositedMSW;
            e.Layout.Bands[0].Columns["deposited_msw"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // deposited_msw is never editable. With BulkMSW 0 it is tagged as a total column; with
            // bulk data it is only greyed.
            e.Layout.Bands[0].Columns["deposited_msw"].CellActivation = Activation.NoEdit;
            if (wasteParams.BulkMSW == 0)
            {
                e.Layout.Bands[0].Columns["deposited_msw"].Tag = UltraUtilities.ColumnTag.total;
            }
            else
            {
                e.Layout.Bands[0].Columns["deposited_msw"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            }
            e.Layout.Bands[0].Columns["deposited_msw"].Format = "0.00";

            e.Layout.Bands[0].Columns["sludge"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["sludge"].Header.Caption = Sludge;
            e.Layout.Bands[0].Columns["sludge"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Sludge stays editable whatever ActivityData holds, and its minimum is 0. It gets no
            // "0.00" format.
            e.Layout.Bands[0].Columns["sludge"].MinValue = 0;

            e.Layout.Bands[0].Columns["inert"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["inert"].Header.Caption = Inert;
            e.Layout.Bands[0].Columns["inert"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            if (wasteParams.ActivityData == 0)
            {
                e.Layout.Bands[0].Columns["inert"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
                e.Layout.Bands[0].Columns["inert"].CellActivation = Activation.NoEdit;
            }
            e.Layout.Bands[0].Columns["inert"].Format = "0.00";

            e.Layout.Bands[0].Columns["industrial"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpMain"];
            e.Layout.Bands[0].Columns["industrial"].Header.Caption = Industrial;
            e.Layout.Bands[0].Columns["industrial"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Industrial is always read-only.
            e.Layout.Bands[0].Columns["industrial"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["industrial"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["industrial"].Format = "0.00";

            // Action buttons are created after every column is placed in grpMain.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpMain"]);

            // Hide composition columns if bulk MSW data is used
            if (wasteParams.BulkMSW == 1)
            {   // bulk MSW selected
                // Only the composition columns are hidden; sludge, deposited_msw and industrial
                // stay visible with bulk data.
                e.Layout.Bands[0].Columns["food"].Hidden = true;
                e.Layout.Bands[0].Columns["garden"].Hidden = true;
                e.Layout.Bands[0].Columns["paper"].Hidden = true;
                e.Layout.Bands[0].Columns["wood"].Hidden = true;
                e.Layout.Bands[0].Columns["textile"].Hidden = true;
                e.Layout.Bands[0].Columns["nappies"].Hidden = true;
                e.Layout.Bands[0].Columns["inert"].Hidden = true;
            }

            // always hide documentation column
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Set summary footer text
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // A null argument applies the style without a colour change event.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
        }

        /// <summary>
        /// Initializes grid's row.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The grid must be bound to a DataTable or DataView, or this cast throws.
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Clear row error
            drv.Row.SetColumnError("deposited_msw", "");

            // Add Refresh button
            if (e.Row.Index == 0)
            {
                // Only ActivityData 1 gets refresh and apply-to-all buttons on the composition
                // cells; with 0 these columns are read-only. The sludge button is added whatever
                // ActivityData holds.
                if (wasteParams.ActivityData == 1)
                {
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["food"]);
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["garden"]);
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["paper"]);
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["wood"]);
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["textile"]);
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["nappies"]);
                    AddRefreshAndApplyToAllButtons(e.Row.Cells["inert"]);
                }

                UltraUtilities.AddApplyToAllButtonControl2Cell(e.Row.Cells["sludge"],
               new EditorButtonEventHandler(this.applyToAllRows), Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always);
            }

            // Provide default deposited msw from the Solid Waste Disposal Sites
            if (mswToSwdsList != null && mswToSwdsList.ContainsKey(Utilities.Convert2Int16OrDefault(e.Row.Cells["year"].Value, 0)))
                drv.Row["deposited_msw"] = mswToSwdsList[(Int16)e.Row.Cells["year"].Value];
        }

        /// <summary>
        /// Adds refresh and apply to all buttons to the cell.
        /// </summary>
        /// <param name="cell">cell.</param>
        private void AddRefreshAndApplyToAllButtons(UltraGridCell cell)
        {
            EditorWithText ec = new EditorWithText();
            EditorButton btn = new EditorButton();

            // Arrow button is added first, then refresh, so they appear on the right in that
            // order.
            btn.Appearance.Image = Resources.BlueArrowDown;
            btn.Click += new EditorButtonEventHandler(this.applyToAllRows);
            ec.ButtonsRight.Add(btn);

            btn = new EditorButton();
            btn.Appearance.Image = Resources.refresh;
            btn.Click += new EditorButtonEventHandler(this.refreshFromActivityData);
            ec.ButtonsRight.Add(btn);

            cell.Editor = ec;
            // The display style is set on the whole column, but only cells given this editor show
            // the buttons.
            cell.Column.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
        }

        /// <summary>
        /// Refresh data from activity data.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        private void refreshFromActivityData(object sender, EditorButtonEventArgs e)
        {
            if (!(e.Context is UltraGridCell))
                return;

            UltraGridCell cell = (UltraGridCell)e.Context;
            // The column key tells the worksheet which waste type to update. Any pending edit is
            // validated and committed before the prompt so the worksheet sees the typed value.
            string key = ((UltraGridColumn)cell.Column).Key;

            // Validate the grid. Add or Edit mode.
            if (((int)Grid.CurrentState & (int)UltraGridState.InEdit) == (int)UltraGridState.InEdit &&
                    ((int)Grid.CurrentState & (int)UltraGridState.CellDataChanged) == (int)UltraGridState.CellDataChanged)
            {
                // validate the typed data
                if (!validateCell(cell))
                    return;
                // update the data in the holding buffer.
                try { cell.Row.Update(); }
                catch (Exception ex) { MessageBox.Show(ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            }

            // Prompt for continue
            if (MessageBox.Show(getText(1640), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // set cursor and start processing
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            ws4A_Deposit ws = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_Deposit;
            if (ws == null) return;

            ws.UpdateFromActivityData(key);

            // Reactivating reloads the parameters, re-raises the gas event and refills the grid,
            // which is how the values written by the worksheet become visible.
            this.OnUCActivate();

            // set cursor back to default
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Apply data to all rows.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event data.</param>
        private void applyToAllRows(object sender, EditorButtonEventArgs e)
        {
            if (!(e.Context is UltraGridCell))
                return;

            UltraGridCell cell = (UltraGridCell)e.Context;
            // A pending edit is committed first, so cell.Value is the typed number, or DBNull when
            // the cell was cleared.
            string key = ((UltraGridColumn)cell.Column).Key;

            // Validate the grid. Add or Edit mode.
            if (((int)Grid.CurrentState & (int)UltraGridState.InEdit) == (int)UltraGridState.InEdit &&
                    ((int)Grid.CurrentState & (int)UltraGridState.CellDataChanged) == (int)UltraGridState.CellDataChanged)
            {
                // validate the typed data
                if (!validateCell(cell))
                    return;
                // update the data in the holding buffer.
                try { cell.Row.Update(); }
                catch (Exception ex) { MessageBox.Show(ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            }

            // Prompt for continue
            if (MessageBox.Show(getText(970), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // set cursor and start processing
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            ws4A_Deposit ws = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_Deposit;
            if (ws == null) return;

            // cell.Value is taken from the first row, since only that row has the button; it may
            // be DBNull for an empty cell.
            ws.UpdateAllYears(ShrItems.Country, key, cell.Value);

            this.OnUCActivate();

            // set cursor back to default
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Ensures that user enters/edits non negative data.
        /// </summary>
        /// <param name="cell">Active cell.</param>
        private bool validateCell(UltraGridCell cell)
        {
            EmbeddableEditorBase editor = cell.EditorResolved;
            // Blank or whitespace text is accepted and stored as DBNull, not as zero.
            if (cell.Text.Trim()=="")
            {
                editor.Value = DBNull.Value;
                return true;
            }

            double number = 0;
            // Parsing follows the current culture, so the decimal separator depends on regional
            // settings.
            if (!Double.TryParse(Grid.ActiveCell.Text, out number))
            {
                MessageBox.Show(getText(967), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Zero is accepted; for example "0" passes, "-0.5" is rejected with the same message
            // as "abc".
            if (number < 0)
            {
                MessageBox.Show(getText(967), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // all ok => set value
            editor.Value = number;
            return true;
        }

        /// <summary>
        /// Gets the text associated with the specified identifier.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <returns>The requested text.</returns>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Gets the text associated with the specified object.
        /// </summary>
        /// <param name="ctrl">Object requiring text.</param>
        /// <returns>The requested text.</returns>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Sets controls (enabled/disabled).
        /// </summary>
        public void SetControls(bool enabled)
        {
            // Only the save button follows the enabled state.
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Changes all texts of the static controls according with the selected language.
        /// </summary>
        private void changeStaticTexts()
        {
            // worksheet
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels get a trailing ": " after the translated word.
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
        }

        /// <summary>
        /// Changes all texts of the dynamic controls according with the selected language.
        /// </summary>
        private void changeDynamicTexts()
        {
            // worksheet
            if (Grid != null)
            {
                // A language change can arrive before InitializeLayout has added grpMain, so
                // headers are set only once the group exists.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Refresh the rows to take effect the settings
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// Sets new texts for the grid groups.
        /// </summary>
        /// <param name="gc">Groups collection.</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Columns and the group are indexed by key, so the layout must already be built, which
            // the caller checks.
            gc["grpMain"].Header.Caption = MainGroupName;
            Grid.DisplayLayout.Bands[0].Columns["year"].Header.Caption = Year;
            Grid.DisplayLayout.Bands[0].Columns["food"].Header.Caption = Food;
            Grid.DisplayLayout.Bands[0].Columns["garden"].Header.Caption = Garden;
            Grid.DisplayLayout.Bands[0].Columns["paper"].Header.Caption = Paper;
            Grid.DisplayLayout.Bands[0].Columns["wood"].Header.Caption = Wood;
            Grid.DisplayLayout.Bands[0].Columns["textile"].Header.Caption = Textile;
            Grid.DisplayLayout.Bands[0].Columns["nappies"].Header.Caption = Nappies;
            Grid.DisplayLayout.Bands[0].Columns["sludge"].Header.Caption = Sludge;
            Grid.DisplayLayout.Bands[0].Columns["deposited_msw"].Header.Caption = DepositedMSW;
            Grid.DisplayLayout.Bands[0].Columns["inert"].Header.Caption = Inert;
            Grid.DisplayLayout.Bands[0].Columns["industrial"].Header.Caption = Industrial;
        }

        private void uc_Load(object sender, EventArgs e)
        {
            // Only static texts are set on load; grid captions are set when the layout is
            // initialized.
            changeStaticTexts();
        }

        /// <summary>
        /// Event raised when the selected gas has changed.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Gets the selected gas.
        /// </summary>
        public Gas SelectedGas
        {
            // This worksheet always reports CH4; the gas is looked up on every read.
            get { return MngGas.GetItem("Formulae", "CH4"); }
        }

        /// <summary>
        /// Raises an event to inform the selected gas is changed.
        /// </summary>
        /// <param name="gas">New selected gas.</param>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // No subscribers means no event is raised.
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        #region IWasteWorksheetUC Membros

        /// <summary>
        /// Provides access to the worksheet's data
        /// </summary>
        public IData4WasteUC Data4WasteUC { get; set; }

        /// <summary>
        /// Window manager for waste user controls.
        /// </summary>
        public IUCWindowManager UCWindowMng { get; set; }

        #endregion



    }
}
