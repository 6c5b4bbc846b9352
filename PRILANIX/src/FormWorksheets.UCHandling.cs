/*
 * Creates the worksheet user controls (UCs) that appear as tabs of this form, connects them to the
 * form, and handles the events of their grids. UCSimpleFactory maps a worksheet key to a UC class
 * and connects the UC through each interface it implements. It then adds the UC as a hidden tab
 * whose key is the worksheet key; activating a tree node later shows the tabs of the chosen
 * category. Grid handlers save committed rows through util.DataTable, refresh the time series, and
 * keep row buttons, pictures and tooltips up to date. They find the owning UC through the grid's
 * data table, whose Worksheet name must equal the tab key. The category tree, filtered by the
 * user's edit rights, is also built here.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;

namespace PRILANIX
{
    public partial class FormWorksheets : System.Windows.Forms.Form, ITranslatable, IData4WorksheetUC, IData4ChartUC, IData43BMatrixUC, IData4UC, IUCWindowManager
    {
        /// <summary>
        /// Grid state flag checked while a new row is being edited
        /// </summary>
        private const UltraGridState AddRowModifiedState = (UltraGridState)0x400000;

        #region UC handling

        /// <summary>
        /// Handler for grid events
        /// </summary>
        private void grid_AfterRowUpdate_new(object sender, RowEventArgs e)
        {
            // Once a row is committed to its data source, SaveChanges writes the shared
            // util.DataTable to the database and refreshes the time series. UpdateRowState then
            // runs on the now clean row, so the UC can reset its save and undo controls. This
            // handler is not attached for ucTP3A2 (see setCommonGridHandlers).
            SaveChanges();
            UpdateRowState(sender, e.Row);
        }

        /// <summary>
        /// Deleted rows are written to the database at once through SaveChanges. This handler is
        /// not attached for ucTP3A2 or ucTP1B1_2, so their deletions are not saved here.
        /// </summary>
        private void grid_AfterRowsDeleted_new(object sender, EventArgs e)
        {
            SaveChanges();
        }

        /// <summary>
        /// Each cell change checks again whether the grid is in edit mode or holds a dirty row.
        /// This lets the UC's save and undo controls switch on as soon as the user types, before
        /// the row is committed.
        /// </summary>
        private void grid_CellChange(object sender, CellEventArgs e)
        {
            UpdateRowState(sender, e.Cell.Row);
        }

        /// <summary>
        /// Runs whenever the grid initializes a row, both on loading and when
        /// grid_AfterRowCancelUpdate asks for it. This way the remark button picture matches the
        /// row's documentation value from the first display.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            UpdateRowState(sender, e.Row);
        }

        /// <summary>
        /// The delete-rows button of the UC that owns this grid is enabled only while at least one
        /// row is selected. Nothing changes when the grid cannot be mapped to a UC, or when the UC
        /// has no grid or no button.
        /// </summary>
        private void grid_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            IWorksheetUC ucWorksheet = getUCBySender(sender) as IWorksheetUC;
            if (ucWorksheet == null || ucWorksheet.Grid == null || ucWorksheet.BtnDelRows == null) return;

            ucWorksheet.BtnDelRows.Enabled = ucWorksheet.Grid.Selected.Rows.Count > 0;
        }

        /// <summary>
        /// The sender here is the button, not a grid, so the UC is taken from the selected tab.
        /// DeleteSelectedRows(true) lets the grid show its delete prompt. Afterwards the button
        /// state is worked out again from whatever selection remains. Where AfterRowsDeleted is
        /// attached, a confirmed delete reaches SaveChanges.
        /// </summary>
        private void grid_btnDelRows_Click_new(object sender, EventArgs e)
        {
            IWorksheetUC ucWorksheet = getSelectedUC() as IWorksheetUC;
            if (ucWorksheet == null || ucWorksheet.Grid == null) return;

            UltraGrid grid = ucWorksheet.Grid;
            grid.DeleteSelectedRows(true);
            if (ucWorksheet.BtnDelRows != null) ucWorksheet.BtnDelRows.Enabled = grid.Selected.Rows.Count > 0;
        }

        /// <summary>
        /// Dispatches a cell-button click by column key. remark opens the text editor and
        /// uncertainty opens the uncertainty form for the row. _btnUndo, _btnSave and _btnDelete
        /// act on the clicked row. Clicks in any other column do nothing.
        /// </summary>
        private void grid_ClickCellButton_new(object sender, CellEventArgs e)
        {
            UltraGrid grid = sender as UltraGrid;
            if (grid == null) return;
            // was some cell button pressed?
            if (e.Cell.Column.Key == "remark")
            {
                EditRemark(grid, e.Cell);
            }
            else if (e.Cell.Column.Key == "uncertainty")
            {
                // The category comes from the row's own ipcc_code cell and the record from its
                // record_id cell. The row must therefore have both columns, holding a string and
                // an int, for the direct casts to succeed. The worksheet is the selected tab's
                // key.
                IpccCategory cat = Managers.MngIpccCategory.GetItem((string)e.Cell.Row.Cells["ipcc_code"].Value);
                FormUncertainty uncertainty = new FormUncertainty();
                uncertainty.Worksheet = tab.SelectedTab.Key;
                uncertainty.IpccCategory = cat;
                uncertainty.RecordId = (int)e.Cell.Row.Cells["record_id"].Value;
                uncertainty.MngGas = MngGas;
                // Shown modally with this form as owner; nothing in the grid is refreshed here
                // after it closes.
                uncertainty.ShowDialog(this);

            }
            else if (e.Cell.Column.Key == "_btnUndo")
            {
                // Undo cancels a pending cell edit first, then deals with the row itself. A new
                // row was never stored, so it is removed without a prompt. An existing row gets
                // back its original values, and UpdateRowState resets the remark picture and the
                // UC's controls.
                if (UltraUtilities.GridInEdit(grid))
                    grid.ActiveCell.CancelUpdate();

                if (e.Cell.Row.IsAddRow)
                    e.Cell.Row.Delete(false);
                else
                {
                    e.Cell.Row.CancelUpdate();
                    UpdateRowState(sender, e.Cell.Row);
                }
            }
            else if (e.Cell.Column.Key == "_btnSave")
            {
                // Save commits the row only when no cell is in edit mode. Row.Update raises
                // AfterRowUpdate, which saves to the database through grid_AfterRowUpdate_new
                // where that handler is attached. While a cell is still being edited, the click
                // does nothing.
                if (!UltraUtilities.GridInEdit(grid))
                    e.Cell.Row.Update();
            }
            else if (e.Cell.Column.Key == "_btnDelete")
            {
                // An uncommitted new row is deleted without a prompt. An existing row is deleted
                // with the grid's prompt, and a confirmed delete raises AfterRowsDeleted.
                if (e.Cell.Row.IsAddRow)
                    e.Cell.Row.Delete(false);
                else
                    e.Cell.Row.Delete(true);
            }
        }

        /// <summary>
        /// The grid is first mapped back to its UC; hovering over a grid that cannot be mapped
        /// shows nothing.
        /// </summary>
        private void grid_MouseEnterElement_new(object sender, UIElementEventArgs e)
        {
            IWorksheetUC ucWorksheet = getUCBySender(sender) as IWorksheetUC;
            if (ucWorksheet == null || ucWorksheet.Grid == null) return;
            DisplayToolTip(ucWorksheet.Grid, e.Element);
        }

        private void grid_MouseLeaveElement_new(object sender, UIElementEventArgs e)
        {
            // Hiding is limited to the same columns that DisplayToolTip handles.
            HideToolTip(e.Element);
        }

        /// <summary>
        /// Commits the active row of the selected tab's UC. InitializeComponent also attaches this
        /// handler to the tab control's Click, so clicking the tab control commits the current row
        /// too. With no active row, UpdateRowState returns at once.
        /// </summary>
        private void btnRowSave_Click_new(object sender, EventArgs e)
        {
            IWorksheetUC ucWorksheet = getSelectedUC() as IWorksheetUC;
            if (ucWorksheet == null || ucWorksheet.Grid == null) return;
            if (ucWorksheet.Grid.ActiveRow != null)
                ucWorksheet.Grid.ActiveRow.Update();

            UpdateRowState(ucWorksheet.Grid, ucWorksheet.Grid.ActiveRow);
        }

        /// <summary>
        /// The tooltip is bound to the whole grid, not to one cell, and its text is chosen from the
        /// hovered cell. For remark it is the row's documentation text, or a generic label when
        /// that is null, DBNull or empty. For _btnSave, _btnUndo and _btnDelete it appears only
        /// when the cell is in the active row. Any other cell returns before the tooltip manager is
        /// touched.
        /// </summary>
        private void DisplayToolTip(UltraGrid grid, UIElement element)
        {
            Infragistics.Win.UltraWinGrid.CellUIElement cellElement = element as Infragistics.Win.UltraWinGrid.CellUIElement;
            if (cellElement == null) return;

            UltraGridCell cell = cellElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell == null) return;

            UltraToolTipInfo info = new UltraToolTipInfo();
            // if is execution button available, show it's disc.
            if (cell.Column.Key == "remark")
            {
                // Null, DBNull and empty are all tested before the string cast, because a DBNull
                // value cannot be cast to string.
                if (cell.Row.Cells["documentation"].Value != null && cell.Row.Cells["documentation"].Value != DBNull.Value && (string)cell.Row.Cells["documentation"].Value != "")
                    info.ToolTipText = (string)cell.Row.Cells["documentation"].Value;
                else
                    info.ToolTipText = getText(145);
            }
            else if (cell.Column.Key == "_btnSave" && cell.Row == grid.ActiveRow)
                info.ToolTipText = getText(1572);
            else if (cell.Column.Key == "_btnUndo" && cell.Row == grid.ActiveRow)
                info.ToolTipText = getText(1566);
            else if (cell.Column.Key == "_btnDelete" && cell.Row == grid.ActiveRow)
                info.ToolTipText = getText(1552);
            else return;
            // The info is set on the grid control as a whole, so the manager is enabled and shown
            // at once here and disabled again in HideToolTip. An AutoPopDelay of 30000 ms keeps
            // the text up for 30 seconds.
            info.Enabled = DefaultableBoolean.True;
            toolTip.SetUltraToolTip(grid, info);
            toolTip.ShowToolTip(grid);
            toolTip.AutoPopDelay = 30000;       // in miliseconds
            toolTip.Enabled = true;
        }

        /// <summary>
        /// Mirrors DisplayToolTip. Elements that are not cells, and cells outside the four handled
        /// columns, leave the tooltip alone. For the others the tooltip is hidden and the manager
        /// disabled, so the grid-wide info does not pop up over other cells.
        /// </summary>
        private void HideToolTip(UIElement element)
        {
            Infragistics.Win.UltraWinGrid.CellUIElement cellElement = element as Infragistics.Win.UltraWinGrid.CellUIElement;
            if (cellElement == null) return;
            UltraGridCell cell = cellElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell == null) return;
            if (cell.Column.Key != "remark" && cell.Column.Key != "_btnUndo" && cell.Column.Key != "_btnSave" && cell.Column.Key != "_btnDelete") return;
            toolTip.HideToolTip();
            toolTip.Enabled = false;
        }

        /// <summary>
        /// Keeps a row's pictures and the UC's controls up to date with the row. Null and deleted
        /// rows are skipped. A row with both documentation and remark cells gets the edit2 picture
        /// when documentation holds text, and the edit picture otherwise; grids without these
        /// columns skip that step.
        /// </summary>
        private void UpdateRowState(object sender, UltraGridRow row)
        {
            // adjust pencil button image in remark column of the data grid
            if (row == null || row.IsDeleted) return;

            // validate nulldb exceptional cases
            if (row != null && row.Cells != null && row.Cells.Exists("documentation") && row.Cells.Exists("remark"))
            {
                if (row.Cells["documentation"].Value != null && row.Cells["documentation"].Value != DBNull.Value && (string)row.Cells["documentation"].Value != "")
                    row.Cells["remark"].ButtonAppearance.Image = Properties.Resources.edit2;
                else
                    row.Cells["remark"].ButtonAppearance.Image = Properties.Resources.edit;
            }

            // The UC is found from the sender's data table, so callers must pass the grid itself
            // as sender. SetControls receives true while the grid is in edit mode or has a dirty
            // row.
            IWorksheetUC ucWorksheet = getUCBySender(sender) as IWorksheetUC;
            if (ucWorksheet != null && ucWorksheet.Grid != null)
                ucWorksheet.SetControls(UltraUtilities.GridInEditOrRowDirty(ucWorksheet.Grid));
        }

        /// <summary>
        /// Hosts a UC on a new tab page keyed by the worksheet key. The tab starts hidden;
        /// treeCategories_AfterActivate shows and orders the tabs of the active category. The
        /// caption comes from UCSimpleFactory and can later be replaced through IDynamicLabel or
        /// SetActiveTabText.
        /// </summary>
        private void setAndAdd2Tab(Control ctrl, string ultraTabKey, string ultraTabText)
        {
            ctrl.Dock = DockStyle.Fill;
            UltraTabPageControl tabPage = new UltraTabPageControl();
            tabPage.Controls.Add(ctrl);
            tabPage.Location = new System.Drawing.Point(-10000, -10000);
            tabPage.Size = new System.Drawing.Size(767, 392);

            UltraTab tab = new UltraTab();
            tab.Key = ultraTabKey;
            tab.TabPage = tabPage;
            tab.Text = ultraTabText;
            tab.Visible = false;

            // add that panel to the main tab panel
            this.tab.Controls.Add(tabPage);
            // The tab key is the worksheet key. getUCByTabKey, getSelectedUC and SwitchToUCWindow
            // use it to find this tab and its UC.
            this.tab.Tabs.Add(tab);

            // the year of inventory cannot be changed when form is opened, but it is a quite good practice to refresh the label anyway
            GroupBox gbx = ctrl.Controls["gbxWorksheet"] as GroupBox;
            // A UC whose direct children include a GroupBox named gbxWorksheet gets a blue
            // 15-point label showing the inventory year at its top right. The indexer searches
            // only direct children, so a group box nested deeper gets no label. For a group box
            // 700 pixels wide, the label starts at x = 630 and, being anchored right, follows the
            // box on resize. refreshInventoryYearLabel finds it again by the name lblYear.
            if (gbx != null)
            {
                Label lblYear = new Label();
                lblYear.Name = "lblYear";
                lblYear.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
                lblYear.AutoSize = true;
                lblYear.Top = 10;
                lblYear.Left = gbx.Width - 70;
                Font origFont = lblYear.Font;
                lblYear.Font = new Font(origFont.FontFamily, 15.00f, origFont.Style, origFont.Unit, origFont.GdiCharSet, origFont.GdiVerticalFont);
                lblYear.ForeColor = System.Drawing.Color.Blue;
                lblYear.Text = ShrItems.CurrentInventory.Year.ToString();
                gbx.Controls.Add(lblYear);
            }
        }

        /// <summary>
        /// Attaches the shared grid handlers. A null grid is ignored, so the call for an optional
        /// second grid can pass through. Saving on row update is left out for ucTP3A2, and saving
        /// on delete for ucTP3A2 and ucTP1B1_2. Every call subscribes again, so each grid must go
        /// through here only once or its handlers run more than once.
        /// </summary>
        private void setCommonGridHandlers(UltraGrid uGrid, IWorksheetUC uc)
        {
            if (uGrid == null) return;

            // no automatic updates necessary in this form
            // it confuses user
            if (!(uc is ucTP3A2))
            {
                uGrid.AfterRowUpdate += grid_AfterRowUpdate_new;
                if (!(uc is ucTP1B1_2))
                    uGrid.AfterRowsDeleted += grid_AfterRowsDeleted_new;
            }
            uGrid.CellChange += grid_CellChange;
            uGrid.AfterSelectChange += grid_AfterSelectChange;
            uGrid.ClickCellButton += grid_ClickCellButton_new;
            uGrid.MouseEnterElement += grid_MouseEnterElement_new;
            uGrid.MouseLeaveElement += grid_MouseLeaveElement_new;
            uGrid.CellDataError += grid_CellDataError;
            uGrid.Error += grid_Error;//catch addRow error
            uGrid.InitializeRow += grid_InitializeRow;
            uGrid.AfterRowCancelUpdate += grid_AfterRowCancelUpdate;
        }

        /// <summary>
        /// After a row's changes are cancelled, InitializeRow is raised again for rows that are not
        /// deleted. grid_InitializeRow then refreshes the remark picture and the UC's controls.
        /// This step is skipped while the grid's state includes AddRowModifiedState.
        /// </summary>
        private void grid_AfterRowCancelUpdate(object sender, RowEventArgs e)
        {
            UltraGrid grid = sender as UltraGrid;
            if (grid == null) return;

            if ((grid.CurrentState & AddRowModifiedState) != AddRowModifiedState
               && !e.Row.IsDeleted)
            {
                e.Row.Refresh(RefreshRow.FireInitializeRow);
            }
        }

        /// <summary>
        /// Avoids cancel AddRow (i.e. new not empty row with invalid data)
        /// </summary>
        private void grid_Error(object sender, ErrorEventArgs e)
        {
            // Paste errors are handled apart from all others. If the failing cell cannot take
            // input, the paste is stopped and the grid's own message suppressed. That is the case
            // when the cell's activation or its column's activation is not AllowEdit, or when it
            // cannot enter edit mode. Other paste errors keep the grid's default handling. For
            // every non-paste error, the default dialog is cancelled and a warning built by
            // UltraUtilities is shown instead.
            if (e.ErrorType == ErrorType.MultiCellOperation &&
               e.MultiCellOperationErrorInfo.Operation == MultiCellOperation.Paste
                )
            {
                // Called if data is entered into a new row and re-entered into some editable cell
                if (e.MultiCellOperationErrorInfo.ErrorCell != null)
                {
                    if (e.MultiCellOperationErrorInfo.ErrorCell.Activation != Activation.AllowEdit ||
                        e.MultiCellOperationErrorInfo.ErrorCell.Column.CellActivation != Activation.AllowEdit ||
                        !e.MultiCellOperationErrorInfo.ErrorCell.CanEnterEditMode)
                    {
                        e.MultiCellOperationErrorInfo.Action = MultiCellOperationErrorInfo.ErrorAction.Stop;
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                // resolve exception
                e.Cancel = true;
                string message = UltraUtilities.GetGridErrorMessage(e);
                MessageBox.Show(message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Turning off RaiseErrorEvent keeps grid_Error from reporting the same bad value a second
        /// time. When the grid forces the cell to exit, no prompt is shown. Otherwise the user sees
        /// the cell's error message plus two translated lines and chooses. Retry leaves
        /// StayInEditMode as the grid set it; Cancel sets it to false, so the cell leaves edit
        /// mode.
        /// </summary>
        private void grid_CellDataError(object sender, CellDataErrorEventArgs e)
        {
            var grid = sender as UltraGrid;
            if (grid == null || grid.ActiveCell == null) return;

            e.RaiseErrorEvent = false;

            if (e.ForceExit) return;

            string msg = UltraUtilities.GetCellErrorMessage(grid.ActiveCell);
            msg += string.Format("{0}{1}", Environment.NewLine, getText(1570));
            msg += string.Format("{0}{1}", Environment.NewLine, getText(1571));
            DialogResult dr = MessageBox.Show(msg, getText(122), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
            if (dr == System.Windows.Forms.DialogResult.Cancel)
                e.StayInEditMode = false;
        }



        /// <summary>
        /// Chart UCs read their data through this form, which implements IData4ChartUC in its
        /// time-series part.
        /// </summary>
        private void setIChartUC(IChartUC uc)
        {
            if (uc == null) return;
            uc.Data4Chart = this;
        }

        /// <summary>
        /// Gives the UC this form as its window manager, reached through the IUCWindowManager
        /// members.
        /// </summary>
        private void setIWindowOperation(IWindowOperation uc)
        {
            if (uc == null) return;
            uc.UCWindowMng = this;
        }

        /// <summary>
        /// Wires a grid-based UC. This form becomes its data source, and its delete and row-save
        /// buttons get the shared handlers, except on ucTP3A2. Any uncertainties button opens the
        /// uncertainty form.
        /// </summary>
        private void setIWorksheetUC(IWorksheetUC uc)
        {
            if (uc == null) return;
            uc.Data4UC = this;

            if (!(uc is ucTP3A2))
            {
                if (uc.BtnDelRows != null)
                    uc.BtnDelRows.Click += new EventHandler(grid_btnDelRows_Click_new);
                if (uc.BtnRowSave != null)
                    uc.BtnRowSave.Click += new EventHandler(btnRowSave_Click_new);
            }
            if (uc.BtnUncertainties != null)
                uc.BtnUncertainties.Click += new EventHandler(btnUncertainties_Click);

            ((UltraGridBase)uc.Grid).CalcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager();

            // Each main grid gets its own new UltraCalcManager before the common handlers are
            // attached. ucTP2A1 has a second grid, GridCem, which gets the same handlers.
            setCommonGridHandlers(uc.Grid, uc);
            if (uc is ucTP2A1) setCommonGridHandlers(((ucTP2A1)uc).GridCem, uc);
        }

        /// <summary>
        /// All waste UCs share one Data4WasteUC, created together with the first of them. Its text
        /// callbacks, gas manager and category are assigned only at that moment, from the category
        /// selected then. Every waste UC with an uncertainties button gets the shared handler.
        /// </summary>
        private void setIWasteWorksheetUC(IWasteWorksheetUC uc)
        {
            if (uc == null) return;
            if (CtrlData4WasteUC == null)
            {
                CtrlData4WasteUC = new Data4WasteUC();
                CtrlData4WasteUC.HandlerGetTextByCtrl = getText;
                CtrlData4WasteUC.HandlerGetTextById = getText;
                CtrlData4WasteUC.HandlerSetText4ActiveTab = SetActiveTabText;
                CtrlData4WasteUC.MngGas = MngGas;
                CtrlData4WasteUC.SelectedIPCCCategory = SelectedIPCCCategory;
            }

            if (uc.BtnUncertainties != null)
                uc.BtnUncertainties.Click += new EventHandler(btnUncertainties_Click);

            uc.Data4WasteUC = CtrlData4WasteUC;

        }

        /// <summary>
        /// Same pattern as for waste UCs, with one shared Data4HWPUC. No uncertainties button
        /// handler is attached for HWP UCs here.
        /// </summary>
        private void setIHWPWorksheetUC(IHWPWorksheetUC uc)
        {
            if (uc == null) return;
            if (CtrlData4HWPUC == null)
            {
                CtrlData4HWPUC = new Data4HWPUC();
                CtrlData4HWPUC.HandlerGetTextByCtrl = getText;
                CtrlData4HWPUC.HandlerGetTextById = getText;
                CtrlData4HWPUC.HandlerSetText4ActiveTab = SetActiveTabText;
                CtrlData4HWPUC.MngGas = MngGas;
                CtrlData4HWPUC.SelectedIPCCCategory = SelectedIPCCCategory;
            }
            uc.Data4HWPUC = CtrlData4HWPUC;

        }

        /// <summary>
        /// A UC with its own gas selector reports changes to uc_SelectedGasChanged, which updates
        /// the shared gas and the time-series gas list.
        /// </summary>
        private void setIGasControl(IGasControl uc)
        {
            if (uc == null) return;
            uc.SelectedGasChanged += new EventHandler<GasArgs>(uc_SelectedGasChanged);
        }

        /// <summary>
        /// A UC covering several categories reports the category it shows.
        /// uc_SelectedCategoryChanged then renames the time-series pane and refills the series for
        /// that code.
        /// </summary>
        private void setIMultiCategoryUC(IMultiCategoryUC uc)
        {
            if (uc == null) return;
            uc.SelectedCategoryChanged += new EventHandler<MultiCategoryUCArgs>(uc_SelectedCategoryChanged);
        }

        /// <summary>
        /// The land-use matrix UC reads its data through this form as IData43BMatrixUC.
        /// </summary>
        private void setI3BMatrixUC(I3BMatrixUC uc)
        {
            if (uc == null) return;
            uc.Data4Matrix = this;
        }

        /// <summary>
        /// Simple factory for IFormWorksheetUC
        /// </summary>
        /// <param name="worksheetName"></param>
        /// <returns></returns>
        private IFormWorksheetUC UCSimpleFactory(string worksheetName)
        {
            // Maps a worksheet key to a new UC and its English tab caption. Every UC receives the
            // form's EventDistributor, which passes on preference and language changes. Several
            // keys share a caption, such as the many biomass and soil tables, so captions do not
            // identify tabs; only the key does. A key with no case leaves instance null and leads
            // to the exception after the switch.
            IFormWorksheetUC instance = null;
            string ultraTabText = string.Empty;
            switch (worksheetName)
            {
                // These keys must match the names in IpccCategory.Worksheets.
                // treeCategories_AfterActivate requests UCs and shows tabs by exactly those names.
                case "worksheet_1A":
                    instance = new ucTP1A(EventDistributor);
                    ultraTabText = "Fuel Combustion Activities";
                    break;
                case "worksheet_1A3a_t2":
                    instance = new ucTP1A3a_T2(EventDistributor);
                    ultraTabText = "LTO Fuel consumption and LTO emissions - Tier 2";
                    break;
                case "worksheet_1A3a_2_t2":
                    instance = new ucTP1A3a_2_T2(EventDistributor);
                    ultraTabText = "Cruise emissions - Tier 2";
                    break;

                case "worksheet_1A3bvi":
                    instance = new ucTP1A3bvi(EventDistributor);
                    ultraTabText = "Urea-based Catalysts";
                    break;

                case "worksheet_1B1_1":
                    instance = new ucTP1B1_1(EventDistributor);
                    ultraTabText = "CH4 and CO2 Emissions";
                    break;

                case "worksheet_1B1_2":
                    instance = new ucTP1B1_2(EventDistributor);
                    ultraTabText = "CO2 emissions and unburnt CH4 emissions from drained methane flared or catalytically oxidised";
                    break;

                case "worksheet_1B1_3":
                    instance = new ucTP1B1_3(EventDistributor);
                    ultraTabText = "CH4 Emissions From Abandoned Coal Mines";
                    break;

                case "worksheet_1B2":
                    instance = new ucTP1B2(EventDistributor);
                    ultraTabText = "Oil and Natural Gas";
                    break;

                case "worksheet_1C":
                    instance = new ucTP1C(EventDistributor);
                    ultraTabText = "CO2 Transport, Injection and Storage";
                    break;

                case "worksheet_2A1":
                    instance = new ucTP2A1(EventDistributor);
                    ultraTabText = "Cement Production - Tier 1";
                    break;

                case "worksheet_2A1_t2":
                    instance = new ucTP2A1_T2(EventDistributor);
                    ultraTabText = "Clinker production - Tier 2";
                    break;

                case "worksheet_2A2":
                    instance = new ucTP2A2(EventDistributor);
                    ultraTabText = "Lime Production - Tier 1";
                    break;

                case "worksheet_2A2_t2":
                    instance = new ucTP2A2_T2(EventDistributor);
                    ultraTabText = "Lime production - Tier 2";
                    break;

                case "worksheet_2A3":
                    instance = new ucTP2A3(EventDistributor);
                    ultraTabText = "Glass Production";
                    break;

                case "worksheet_2A4":
                    instance = new ucTP2A4(EventDistributor);
                    ultraTabText = "Other Process Uses of Carbonates";
                    break;

                case "worksheet_2A4_related":
                    instance = new ucTP2A4Related(EventDistributor);
                    ultraTabText = "CO2 emissions from use of carbonates to be reported in the categories other than 2.A";
                    break;

                case "worksheet_2B1":
                    instance = new ucTP2B1(EventDistributor);
                    ultraTabText = "Ammonia Production";
                    break;

                case "worksheet_2B2":
                    instance = new ucTP2B2(EventDistributor);
                    ultraTabText = "Nitric Acid Production - Tier 1";
                    break;

                case "worksheet_2B2_t2":
                    instance = new ucTP2B2_T2(EventDistributor);
                    ultraTabText = "Nitric Acid Production - Tier 2";
                    break;

                case "worksheet_2B3":
                    instance = new ucTP2B3(EventDistributor);
                    ultraTabText = "Adipic Acid Production - Tier 1";
                    break;

                case "worksheet_2B3_t2":
                    instance = new ucTP2B3_T2(EventDistributor);
                    ultraTabText = "Adipic Acid Production - Tier 2";
                    break;

                case "worksheet_2B4":
                    instance = new ucTP2B4(EventDistributor);
                    ultraTabText = "Caprolactam, Glyoxal and Glyoxylic Acid Production - Tier 1";
                    break;

                case "worksheet_2B4_t2":
                    instance = new ucTP2B4_T2(EventDistributor);
                    ultraTabText = "Caprolactam, Glyoxal and Glyoxylic Acid Production - Tier 2";
                    break;

                case "worksheet_2B5a":
                    instance = new ucTP2B5a(EventDistributor);
                    ultraTabText = "Carbide Production";
                    break;

                case "worksheet_2B5b":
                    instance = new ucTP2B5b(EventDistributor);
                    ultraTabText = "Carbide Use";
                    break;

                case "worksheet_2B5c":
                    instance = new ucTP2B5c(EventDistributor);
                    ultraTabText = "Totals";
                    break;

                case "worksheet_2B6":
                    instance = new ucTP2B6(EventDistributor);
                    ultraTabText = "Titanium Dioxide Production - Tier 1";
                    break;

                case "worksheet_2B6_t2":
                    instance = new ucTP2B6_T2(EventDistributor);
                    ultraTabText = "Titanium Dioxide Production - Tier 2";
                    break;

                case "worksheet_2B7":
                    instance = new ucTP2B7(EventDistributor);
                    ultraTabText = "Soda Ash Production";
                    break;

                case "worksheet_2B8a":
                    instance = new ucTP2B8a(EventDistributor);
                    ultraTabText = "CH4 and CO2 Emissions from Methanol Production";
                    break;

                case "worksheet_2B8b":
                    instance = new ucTP2B8b(EventDistributor);
                    ultraTabText = "CH4 and CO2 Emissions from Ethylene Production";
                    break;

                case "worksheet_2B8c":
                    instance = new ucTP2B8c(EventDistributor);
                    ultraTabText = "CO2 and CH4 Emissions from Ethylene Dichloride/Vinyl Chloride Monomer Production";
                    break;

                case "worksheet_2B8d":
                    instance = new ucTP2B8d(EventDistributor);
                    ultraTabText = "CO2 and CH4 Emissions from Ethylene Oxide Production";
                    break;

                case "worksheet_2B8e":
                    instance = new ucTP2B8e(EventDistributor);
                    ultraTabText = "CO2 and CH4 Emissions from Acrylonitrile Production";
                    break;

                case "worksheet_2B8f":
                    instance = new ucTP2B8f(EventDistributor);
                    ultraTabText = "CO2 and CH4 Emissions from Carbon Black Production";
                    break;

                case "worksheet_2B9":
                    instance = new ucTP2B9(EventDistributor);
                    ultraTabText = "HFC-23 Emissions from HCFC-22 Production - Tier 1";
                    break;

                case "worksheet_2B9a_t2":
                    instance = new ucTP2B9a_T2(EventDistributor);
                    ultraTabText = "HFC-23 Emissions from HCFC-22 Production - Tier 2";
                    break;

                case "worksheet_2B9ab":
                    instance = new ucTP2B9ab(EventDistributor);
                    ultraTabText = "Emissions from Production of Other Fluorinated Compounds";
                    break;

                case "worksheet_2C":
                    instance = new ucTP2C(EventDistributor);
                    ultraTabText = "Emissions from Metal Industry";
                    break;

                case "worksheet_2C3_t2":
                    instance = new ucTP2C3_T2(EventDistributor);
                    ultraTabText = "PFC Emissions from Aluminium production - Tier 2";
                    break;

                case "worksheet_2C4_t2":
                    instance = new ucTP2C4_T2(EventDistributor);
                    ultraTabText = "Emissions from Magnesium production - Tier 2";
                    break;

                case "worksheet_2D":
                    instance = new ucTP2D(EventDistributor);
                    ultraTabText = "Non-Energy Products from Fuels and Solvent Use";
                    break;

                case "worksheet_2E":
                    instance = new ucTP2E(EventDistributor);
                    ultraTabText = "Emissions from Electronics Industry";
                    break;

                case "worksheet_2E_manager":
                    instance = new ucTP2E_Manager(EventDistributor);
                    ultraTabText = "F-Gas Manager";
                    break;

                case "worksheet_2E_manager_bp":
                    instance = new ucTP2E_Manager_BP(EventDistributor);
                    ultraTabText = "By-product Manager";
                    break;

                case "worksheet_2E_t2a":
                    instance = new ucTP2E_T2A(EventDistributor);
                    ultraTabText = "Emissions from F-Gases used in production processes - Tier 2a";
                    break;

                case "worksheet_2E_t2a_bpg":
                    instance = new ucTP2E_T2A_BPG(EventDistributor);
                    ultraTabText = "By-product emissions from F-Gases used in the production process - Tier 2a";
                    break;

                case "worksheet_2E_t2b":
                    instance = new ucTP2E_T2B(EventDistributor);
                    ultraTabText = "Emissions from F-Gases used in production processes - Tier 2b";
                    break;

                case "worksheet_2E_t2b_bpg":
                    instance = new ucTP2E_T2B_BPG(EventDistributor);
                    ultraTabText = "By-product emissions from F-Gases used in the production process - Tier 2b";
                    break;

                case "worksheet_2E4_t2":
                    instance = new ucTP2E4_T2(EventDistributor);
                    ultraTabText = "Emissions from Heat Transfer Fluid - Tier 2";
                    break;

                case "worksheet_2F456":
                    instance = new ucTP2F456(EventDistributor);
                    ultraTabText = "Product Uses as Substitutes for Ozone Depleting Substances";
                    break;

                case "worksheet_2F6_2":
                    instance = new ucTP2F6_2(EventDistributor);
                    ultraTabText = "Contained Application";
                    break;

                case "worksheet_2F1":
                    instance = new ucTP2F1(EventDistributor);
                    ultraTabText = "Emissions from Refrigeration and Air Conditioning";
                    break;

                case "worksheet_2F2":
                    instance = new ucTP2F2(EventDistributor);
                    ultraTabText = "Emissions from Foam Blowing Agents";
                    break;

                case "worksheet_2G1":
                    instance = new ucTP2G1(EventDistributor);
                    ultraTabText = "Emissions from Electrical Equipment";
                    break;

                case "worksheet_2G1c_t2":
                    instance = new ucTP2G1c_T2(EventDistributor);
                    ultraTabText = "Disposal of Electrical Equipment - Tier 2";
                    break;

                case "worksheet_2G2a":
                    instance = new ucTP2G2a(EventDistributor);
                    ultraTabText = "SF6 Emissions from Military Applications (AWACS)";
                    break;

                case "worksheet_2G2a_t2":
                    instance = new ucTP2G2a_T2(EventDistributor);
                    ultraTabText = "SF6 Emissions from Military Applications (AWACS) - Tier 2";
                    break;

                case "worksheet_2G2b":
                    instance = new ucTP2G2b(EventDistributor);
                    ultraTabText = "SF6 and PFC Emissions from Particle Accelerators";
                    break;

                case "worksheet_2G2b_t2":
                    instance = new ucTP2G2b_T2(EventDistributor);
                    ultraTabText = "SF6 Emissions from Particle Accelerators - Tier 2";
                    break;

                case "worksheet_2G2c1":
                    instance = new ucTP2G2c1(EventDistributor);
                    ultraTabText = "Emissions from Adiabatic Uses";
                    break;

                case "worksheet_2G2c2":
                    instance = new ucTP2G2c2(EventDistributor);
                    ultraTabText = "Emissions from Sound-Proof Glazing";
                    break;

                case "worksheet_2G2c3":
                    instance = new ucTP2G2c3(EventDistributor);
                    ultraTabText = "Emissions from Other Prompt Emissive Applications";
                    break;

                case "worksheet_2G3":
                    instance = new ucTP2G3(EventDistributor);
                    ultraTabText = "N2O Emissions from Product Uses";
                    break;

                case "worksheet_2F3":
                    instance = new ucTP2F3(EventDistributor);
                    ultraTabText = "Emissions from Fire Protection";
                    break;

                case "worksheet_3A1":
                    instance = new ucTP3A1(EventDistributor);
                    ultraTabText = "CH4 Emissions from Enteric fermentation";
                    break;

                case "worksheet_3A2_CH4":
                    instance = new ucTP3A2CH4(EventDistributor);
                    ultraTabText = "CH4 Emissions from Manure Management";
                    break;

                case "worksheet_3A2":
                    instance = new ucTP3A2(EventDistributor);
                    ultraTabText = "Direct N2O Emissions from Manure Management Systems";
                    break;

                case "worksheet_3A_calculations":
                    instance = new ucTP3ACalculations(EventDistributor);
                    ultraTabText = "Region, Livestock, MMS Associations";
                    break;

                case "worksheet_3A_napplied":
                    instance = new ucTP3ANApplied(EventDistributor);
                    ultraTabText = "Organic N applied to Managed Soils";
                    break;

                // This key has no worksheet_ prefix. Like the others, it must match the name used
                // to request the UC.
                case "3B_matrix":
                    instance = new ucTP3BMatrix(EventDistributor);
                    ultraTabText = "Land-Use Conversion Matrix";
                    break;

                case "worksheet_3B_AET":
                    instance = new ucTP3BAET(EventDistributor);
                    ultraTabText = "Area Entry Table";
                    break;

                case "worksheet_3B_AAT":
                    instance = new ucTP3BAAT(EventDistributor);
                    ultraTabText = "Annual Area Table";
                    break;

                case "worksheet_3B1_1":
                    instance = new ucTP3B1_1(EventDistributor);
                    ultraTabText = "Annual increase in carbon stocks in biomass";
                    break;

                case "worksheet_3B1_2":
                    instance = new ucTP3B1_2(EventDistributor);
                    ultraTabText = "Loss of carbon from wood removals";
                    break;

                case "worksheet_3B1_3":
                    instance = new ucTP3B1_3(EventDistributor);
                    ultraTabText = "Loss of carbon from fuelwood removals";
                    break;

                case "worksheet_3B1_4":
                    instance = new ucTP3B1_4(EventDistributor);
                    ultraTabText = "Loss of carbon from disturbance";
                    break;

                case "worksheet_3B1_5":
                    instance = new ucTP3B1_5(EventDistributor);
                    ultraTabText = "Annual carbon loss from drained organic soils";
                    break;

                case "worksheet_3B1_6":
                    instance = new ucTP3B1_6(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in dead organic matter due to land conversion";
                    break;

                case "worksheet_3B1_7":
                    instance = new ucTP3B1_7(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B2_1":
                    instance = new ucTP3B2_1(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B2_2":
                    instance = new ucTP3B2_2(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B2_3":
                    instance = new ucTP3B2_3(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in organic soils";
                    break;

                case "worksheet_3B2_4":
                    instance = new ucTP3B2_4(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B2_4_GL":
                    instance = new ucTP3B2_4_GL(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B2_5":
                    instance = new ucTP3B2_5(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in dead organic matter due to land conversion";
                    break;

                case "worksheet_3B2_6":
                    instance = new ucTP3B2_6(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B3_1":
                    instance = new ucTP3B3_1(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B3_2":
                    instance = new ucTP3B3_2(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in organic soils";
                    break;

                case "worksheet_3B3_3":
                    instance = new ucTP3B3_3(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B3_4":
                    instance = new ucTP3B3_4(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in dead organic matter due to land conversion";
                    break;

                case "worksheet_3B3_5":
                    instance = new ucTP3B3_5(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B4_1":
                    instance = new ucTP3B4_1(EventDistributor);
                    ultraTabText = "1 of 3 CO2-C emissions from managed peatlands";
                    break;

                case "worksheet_3B4_2":
                    instance = new ucTP3B4_2(EventDistributor);
                    ultraTabText = "2 of 3 CO2-C emissions from managed peatlands";
                    break;

                case "worksheet_3B4_3":
                    instance = new ucTP3B4_3(EventDistributor);
                    ultraTabText = "3 of 3 CO2-C emissions from managed peatlands";
                    break;

                case "worksheet_3B4_4":
                    instance = new ucTP3B4_4(EventDistributor);
                    ultraTabText = "N2O Emissions from peatlands during peat extraction";
                    break;

                case "worksheet_3B4_5":
                    instance = new ucTP3B4_5(EventDistributor);
                    ultraTabText = "N2O Emissions from land converted for peat extraction";
                    break;

                case "worksheet_3B4_6":
                    instance = new ucTP3B4_6(EventDistributor);
                    ultraTabText = "CO2 Emissions from Land Converted to Flooded land";
                    break;

                case "worksheet_3B5_1":
                    instance = new ucTP3B5_1(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in organic soils";
                    break;

                case "worksheet_3B5_2":
                    instance = new ucTP3B5_2(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B5_2_GL":
                    instance = new ucTP3B5_2_GL(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B5_3":
                    instance = new ucTP3B5_3(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in dead organic matter due to land conversion";
                    break;

                case "worksheet_3B5_4":
                    instance = new ucTP3B5_4(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B6_1":
                    instance = new ucTP3B6_1(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B6_1_GL":
                    instance = new ucTP3B6_1_GL(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in biomass";
                    break;

                case "worksheet_3B6_2":
                    instance = new ucTP3B6_2(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in mineral soils";
                    break;

                case "worksheet_3B6_3":
                    instance = new ucTP3B6_3(EventDistributor);
                    ultraTabText = "Annual change in carbon stocks in organic soils";
                    break;

                case "worksheet_3C1_1":
                    instance = new ucTP3C1_1(EventDistributor);
                    ultraTabText = "1 of 3 Emissions from Biomass Burning";
                    break;

                case "worksheet_3C1_2":
                    instance = new ucTP3C1_2(EventDistributor);
                    ultraTabText = "2 of 3 Emissions from Biomass Burning";
                    break;

                case "worksheet_3C1_3":
                    instance = new ucTP3C1_3(EventDistributor);
                    ultraTabText = "3 of 3 Emissions from Biomass Burning";
                    break;

                case "worksheet_3C2":
                    instance = new ucTP3C2(EventDistributor);
                    ultraTabText = "Annual CO2-C emissions from Liming";
                    break;

                case "worksheet_3C3":
                    instance = new ucTP3C3(EventDistributor);
                    ultraTabText = "Annual CO2 emissions from Urea Fertilization";
                    break;

                case "worksheet_3C4_1":
                    instance = new ucTP3C4_1(EventDistributor);
                    ultraTabText = "1 of 3 Direct N2O Emissions from Managed Soils";
                    break;

                case "worksheet_3C4_2":
                    instance = new ucTP3C4_2(EventDistributor);
                    ultraTabText = "2 of 3 Direct N2O Emissions from Managed Organic Soils";
                    break;

                case "worksheet_3C4_3":
                    instance = new ucTP3C4_3(EventDistributor);
                    ultraTabText = "3 of 3 Direct N2O Emissions from Managed Soils - Urine and dung inputs to grazed soils";
                    break;

                case "worksheet_3C5_1":
                    instance = new ucTP3C5_1(EventDistributor);
                    ultraTabText = "1 of 2 N2O from Atmospheric Deposition of N Volatilised from Managed Soils";
                    break;

                case "worksheet_3C5_2":
                    instance = new ucTP3C5_2(EventDistributor);
                    ultraTabText = "2 of 2 N2O from N leaching/runoff from Managed Soils";
                    break;

                case "worksheet_3C6_1":
                    instance = new ucTP3C6_1(EventDistributor);
                    ultraTabText = "1 of 2 Indirect N2O Emissions from Manure Management";
                    break;

                case "worksheet_3C6_2":
                    instance = new ucTP3C6_2(EventDistributor);
                    ultraTabText = "2 of 2 Indirect N2O Emissions from Manure Management";
                    break;

                case "worksheet_3C7":
                    instance = new ucTP3C7(EventDistributor);
                    ultraTabText = "Annual CH4 emission from rice";
                    break;

                // hwp_parameters and waste_parameters both get the caption Parameters, and two
                // keys get Results. Tabs built from them are told apart only by their keys.
                case "hwp_parameters":
                    instance = new ucTPHWP_Params(EventDistributor);
                    ultraTabText = "Parameters";
                    break;
                case "worksheet_3D1_data":
                    instance = new ucTPHWP_Data(EventDistributor);
                    ultraTabText = "Data";
                    break;
                case "worksheet_3D1_v1a":
                    instance = new ucTPHWP_V1A(EventDistributor);
                    ultraTabText = "Variable 1A";
                    break;
                case "worksheet_3D1_v1b":
                    instance = new ucTPHWP_V1B(EventDistributor);
                    ultraTabText = "Variable 1B";
                    break;
                case "worksheet_3D1_sca":
                    instance = new ucTPHWP_SCA(EventDistributor);
                    ultraTabText = "SCA: 1A+1B";
                    break;
                case "worksheet_3D1_v2a":
                    instance = new ucTPHWP_V2A(EventDistributor);
                    ultraTabText = "Variable 2A";
                    break;
                case "worksheet_3D1_v2b":
                    instance = new ucTPHWP_V2B(EventDistributor);
                    ultraTabText = "Variable 2B";
                    break;
                case "worksheet_3D1_pa":
                    instance = new ucTPHWP_PA(EventDistributor);
                    ultraTabText = "PA: 2A+2B";
                    break;
                case "worksheet_3D1_v3":
                    instance = new ucTPHWP_V3(EventDistributor);
                    ultraTabText = "Variable 3";
                    break;
                case "worksheet_3D1_v4":
                    instance = new ucTPHWP_V4(EventDistributor);
                    ultraTabText = "Variable 4";
                    break;
                case "worksheet_3D1_v5":
                    instance = new ucTPHWP_V5(EventDistributor);
                    ultraTabText = "Variable 5";
                    break;
                case "worksheet_3D1_afa":
                    instance = new ucTPHWP_AFA(EventDistributor);
                    ultraTabText = "AFA";
                    break;
                case "worksheet_3D1_results":
                    instance = new ucTPHWP_Results(EventDistributor);
                    ultraTabText = "Results";
                    break;

                case "waste_parameters":
                    instance = new ucTP4A1(EventDistributor);
                    ultraTabText = "Parameters";
                    break;

                case "worksheet_4A_MCF":
                    instance = new ucTP4A_MCF(EventDistributor);
                    ultraTabText = "Methane Correction Factor";
                    break;

                case "worksheet_4A_MSW":
                    instance = new ucTP4A_MSW(EventDistributor);
                    ultraTabText = "Activity Data";
                    break;

                case "worksheet_4A_deposit":
                    instance = new ucTP4A_Deposit(EventDistributor);
                    ultraTabText = "Amount Deposited";
                    break;
                case "worksheet_4A_calc":
                    instance = new ucTP4A_Calc(EventDistributor);
                    ultraTabText = "Methane Calculations";
                    break;
                case "worksheet_4A_recovery":
                    instance = new ucTP4A_Recovery(EventDistributor);
                    ultraTabText = "Methane Recovery";
                    break;
                case "worksheet_4A_results":
                    instance = new ucTP4A_Results(EventDistributor);
                    ultraTabText = "Results";
                    break;
                case "worksheet_4A_storedC":
                    instance = new ucTP4A_StoredC(EventDistributor);
                    ultraTabText = "Long Term stored C in SWDS";
                    break;
                case "worksheet_4A_hwp":
                    instance = new ucTP4A_HWP(EventDistributor);
                    ultraTabText = "Harvested Wood Products";
                    break;
                case "worksheet_4B":
                    instance = new ucTP4B(EventDistributor);
                    ultraTabText = "Biological Treatment of Solid Waste";
                    break;

                case "worksheet_4C1_1":
                    instance = new ucTP4C1_1(EventDistributor);
                    ultraTabText = "Waste incineration";
                    break;
                case "worksheet_4C1_2":
                    instance = new ucTP4C1_2(EventDistributor);
                    ultraTabText = "Fossil liquid incineration";
                    break;

                case "worksheet_4C2_1":
                    instance = new ucTP4C2_1(EventDistributor);
                    ultraTabText = "Amount of Waste Openburned";
                    break;

                case "worksheet_4C2_2":
                    instance = new ucTP4C2_2(EventDistributor);
                    ultraTabText = "Open Burning of Waste";
                    break;

                case "worksheet_4D1_Tow":
                    instance = new ucTP4D1_Tow(EventDistributor);
                    ultraTabText = "Regions and TOWs";
                    break;

                case "worksheet_4D1_EF":
                    instance = new ucTP4D1_EF(EventDistributor);
                    ultraTabText = "Emission Factors";
                    break;

                case "worksheet_4D1_Emissions":
                    instance = new ucTP4D1_Emissions(EventDistributor);
                    ultraTabText = "Methane Emissions";
                    break;

                case "worksheet_4D1_t2":
                    instance = new ucTP4D1_T2(EventDistributor);
                    ultraTabText = "Methane Emissions - Tier 2";
                    break;

                case "worksheet_4D1_eff1":
                    instance = new ucTP4D1_eff1(EventDistributor);
                    ultraTabText = "N Effluent";
                    break;
                case "worksheet_4D1_eff2":
                    instance = new ucTP4D1_eff2(EventDistributor);
                    ultraTabText = "Indirect N2O";
                    break;

                case "worksheet_4D2_1":
                    instance = new ucTP4D2_1(EventDistributor);
                    ultraTabText = "Industry Sectors and TOWs";
                    break;

                case "worksheet_4D2_2":
                    instance = new ucTP4D2_2(EventDistributor);
                    ultraTabText = "Emission Factors";
                    break;

                case "worksheet_4D2_3":
                    instance = new ucTP4D2_3(EventDistributor);
                    ultraTabText = "Methane Emissions";
                    break;

                case "worksheet_4D2_t2":
                    instance = new ucTP4D2_T2(EventDistributor);
                    ultraTabText = "Methane Emissions - Tier 2";
                    break;

                case "worksheet_other":
                    instance = new ucTPOther(EventDistributor);
                    ultraTabText = "Other";
                    break;

                case "worksheet_reduction":
                    instance = new ucTPReduction(EventDistributor);
                    ultraTabText = "Capture and storage or other reduction";
                    break;

                // time_series builds the chart UC. treeCategories_AfterActivate shows it for a
                // category that is not final when that category has data at a lower level or no
                // worksheets. The same string is also the key of the docked time-series pane,
                // which is a separate control.
                case "time_series":
                    instance = new ucTPChart(EventDistributor);
                    ultraTabText = "Time Series";
                    break;
            }
            // common behavior
            if (instance == null)
                throw new ArgumentNullException(string.Format("Unable to create UC for IPCC category: {0}", worksheetName));

            // A UC can implement several of these interfaces. Each test is independent, so the UC
            // is wired for every interface it implements, in this order, before it goes onto its
            // tab.
            if (instance is IWorksheetUC) setIWorksheetUC((IWorksheetUC)instance);
            if (instance is IWasteWorksheetUC) setIWasteWorksheetUC((IWasteWorksheetUC)instance);
            if (instance is IHWPWorksheetUC) setIHWPWorksheetUC((IHWPWorksheetUC)instance);
            if (instance is IChartUC) setIChartUC((IChartUC)instance);
            if (instance is IGasControl) setIGasControl((IGasControl)instance);
            if (instance is IMultiCategoryUC) setIMultiCategoryUC((IMultiCategoryUC)instance);
            if (instance is I3BMatrixUC) setI3BMatrixUC((I3BMatrixUC)instance);
            if (instance is IWindowOperation) setIWindowOperation((IWindowOperation)instance);

            // The cast assumes that every UC the switch creates is a UserControl.
            setAndAdd2Tab((UserControl)instance, worksheetName, ultraTabText);
            return instance;
        }

        /// <summary>
        /// Returns the first direct child implementing IFormWorksheetUC, or null.
        /// FormWorksheets_FormClosed uses it to reach the UC on each tab page.
        /// </summary>
        private IFormWorksheetUC findIFormWorksheetUC(Control.ControlCollection ctrlColl)
        {
            foreach (Control ctrl in ctrlColl)
                if (ctrl is IFormWorksheetUC)
                    return (IFormWorksheetUC)ctrl;

            return null;
        }
        /// <summary>
        /// Resolves a tab key to its UC through ucManager. Any exception from the lookups, such as
        /// for an unknown key, is swallowed and gives null. Callers therefore treat a missing UC
        /// and a failed lookup alike.
        /// </summary>
        private IFormWorksheetUC getUCByTabKey(string tabKey)
        {
            if (tab == null || tab.Tabs == null) return null;
            try
            {
                var ult = tab.Tabs[tabKey];
                if (ult == null) return null;
                return ucManager.findUCByKey(ult.Key);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Maps a grid back to its UC through the data it shows. For a DataSet, the first table
        /// that is an IpccDataTable is used; otherwise the data source itself must be an
        /// IpccDataTable. Senders that are not grids, and grids bound to anything else, give null,
        /// so handlers using this quietly do nothing.
        /// </summary>
        private IFormWorksheetUC getUCBySender(object sender)
        {
            if (sender is UltraGrid)
            {
                // Find active table
                IpccDataTable dt = null;
                if (((UltraGrid)sender).DataSource is DataSet)
                {
                    DataSet ds = ((UltraGrid)sender).DataSource as DataSet;
                    foreach (System.Data.DataTable dtaTable in ds.Tables)
                    {
                        if (dtaTable is IpccDataTable)
                        {
                            dt = (IpccDataTable)dtaTable;
                            break;
                        }
                    }
                }
                else dt = ((UltraGrid)sender).DataSource as IpccDataTable;

                if (dt == null) return null;

                // dt.Worksheet serves as the tab key. tab_SelectedTabChanged creates the table
                // from e.Tab.Key, so the two agree for tables built there.
                return getUCByTabKey(dt.Worksheet);
            }
            return null;
        }

        /// <summary>
        /// Returns the UC of the currently selected tab, or null when no tab is selected.
        /// </summary>
        private IFormWorksheetUC getSelectedUC()
        {
            if (tab == null || tab.SelectedTab == null) return null;
            return ucManager.findUCByKey(tab.SelectedTab.Key);
        }

        /// <summary>
        /// Returns the first direct child that supplies its own tab caption through IDynamicLabel,
        /// or null.
        /// </summary>
        private IDynamicLabel findDynamicLabelUC(Control.ControlCollection ctrlColl)
        {
            foreach (Control ctrl in ctrlColl)
                if (ctrl is IDynamicLabel)
                    return (IDynamicLabel)ctrl;

            return null;
        }

        /// <summary>
        /// Reloads the selected worksheet after a change to inventory, country or GWP type. It does
        /// nothing while InventoryId is -1 or no category is chosen. If the category's current tier
        /// is listed in cbxTier but not selected, selecting it raises cbxTier_SelectedIndexChanged,
        /// which rebuilds the category view. Otherwise the UC reloads through OnUCActivate. In both
        /// cases the year label and the time series are then refreshed.
        /// </summary>
        public void RefreshActualWorksheet()
        {
            if (ShrItems.CurrentInventory.InventoryId == -1 || ShrItems.IpccCategory == null) return;

            IFormWorksheetUC ifws = getSelectedUC();
            if (ifws != null)
            {
                if (cbxTier.Items.Contains(ShrItems.IpccCategory.CurrentTier) && cbxTier.SelectedItem != ShrItems.IpccCategory.CurrentTier)
                {
                    cbxTier.SelectedItem = ShrItems.IpccCategory.CurrentTier;
                }
                else ifws.OnUCActivate();
                refreshInventoryYearLabel(ifws as Control);
            }
            // the preparations are created in each UC
            // so there is no problem to update worksheet simply by calling event FillData method
            util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, ShrItems.Gas);
        }

        /// <summary>
        /// Replaces the shared util.DataTable with a fresh, initialized table for the worksheet.
        /// SaveChanges, FillData and the remark handlers all work on whatever table this leaves, so
        /// it must run before the UC is activated.
        /// </summary>
        private void InitializeDataTable_New(string worksheet)
        {
            util.DataTable = new IpccDataTable(worksheet);
            util.DataTable.Initialize();
        }

        /// <summary>
        /// Replaces util.EFTable for the worksheet; GetEFTable fills it on request.
        /// </summary>
        private void InitializeEfTable(string worksheet)
        {
            util.EFTable = new IpccEfTable(worksheet);
        }

        ///
        /// This function adds nodes to the category tree. It recursively adds
        /// each category's sub-categories to the tree of categories.  A node
        /// is added only if the user can edit the category or one of its
        /// sub-categories.
        ///

        private bool addNodeRecursive(UltraTreeNode parentNode, string parentIpccCode)
        {

            // Adds to parentNode one node for each child of parentIpccCode, using the Parent index
            // built by CreateCategoryTree, and recurses into each child. A child is kept if the
            // user may edit it or if any node survived below it. Editable children that own
            // worksheets are drawn in blue. The return value tells the caller whether this level
            // kept anything. Example: 1.A is not editable but its child 1.A.1 is. The call for
            // 1.A.1's children returns false, but 1.A.1 is kept as editable, so the call for 1.A
            // returns true and 1.A is kept.
            UltraTreeNode childNode = null;
            bool hasChild = false;
            bool hasAnyChild = false;
            bool canEdit = false;
            bool canAnyEdit = false;
            // for each child category in its own ipcc category node ...
            Managers.MngIpccCategory.LoopAndExecute("Parent", (IpccCategory childCategory) =>
            {
                canEdit = false;
                // Node keys are IPCC codes; GetNodeByKey in FormWorksheets_Load and
                // findNodeByIpccCode depend on that.
                childNode = new UltraTreeNode(childCategory.IpccCode, childCategory.FullName);
                if (Program.currentUser.CanEdit(childCategory))
                {
                    canEdit = true;
                    if (childCategory.Worksheets.Count > 0)
                        childNode.Override.NodeAppearance.ForeColor = Color.Blue;
                }
                hasChild = addNodeRecursive(childNode, childCategory.IpccCode);
                // These flags are shared by all runs of the lambda. canEdit is reset for each
                // child and hasChild is overwritten, while the two any-flags only accumulate.
                canAnyEdit = canAnyEdit || canEdit;
                hasAnyChild = hasAnyChild || hasChild;
                if ((hasChild || canEdit)) parentNode.Nodes.Add(childNode);
            }, parentIpccCode);

            return hasAnyChild || canAnyEdit;
        }

        /// <summary>
        /// Builds the tree under a temporary root and then moves that root's children into
        /// treeCategories. The Parent secondary index exists only while the tree is built and is
        /// removed afterwards.
        /// </summary>
        private void CreateCategoryTree()
        {
            treeCategories.Nodes.Clear();
            Managers.MngIpccCategory.CreateSecondaryIndex("Parent", true, "Parent");
            // for each main category ...
            UltraTreeNode rootNode = new UltraTreeNode();
            addNodeRecursive(rootNode, string.Empty);
            foreach (UltraTreeNode node in rootNode.Nodes)
            {
                treeCategories.Nodes.Add(node);
            }
            Managers.MngIpccCategory.RemoveSecondaryIndex("Parent");
        }

        /// <summary>
        /// Commits and/or clears changes to dataset
        /// </summary>
        /// 

        private void SaveChanges()
        {
            // take no action unless categories have been selected
            if (treeCategories.ActiveNode == null) return;
            // Runs after committed row updates and deletes. Nothing happens while no tree node is
            // active. After the data table is saved, gas and category are read through SelectedGas
            // and SelectedIPCCCategory, which return ShrItems values. With no gas, the method
            // stops after saving. Any failure, including one in the save, is shown as an error and
            // not rethrown.
            try
            {
                util.DataTable.SaveChanges();
                Gas gas = SelectedGas == null ? ShrItems.Gas : SelectedGas;
                IpccCategory ipccCat = SelectedIPCCCategory == null ? ShrItems.IpccCategory : SelectedIPCCCategory;
                if (gas == null) return;
                // The comparison is by reference, since SelectedItem is typed object. Selecting a
                // different gas raises comGasWTS_SelectedIndexChanged, which refills the series;
                // otherwise it is refilled directly. Either way the series is filled once.
                if (comGasWTS.SelectedItem == null || comGasWTS.SelectedItem != gas)
                    // this fires a selectedIndexChanged event, dont remove if
                    comGasWTS.SelectedItem = gas;
                else
                {
                    // the gas selection has not changed, so the time series
                    // is not refilled by the selectedIndexChanged event
                    util.TimeSeriesTable.FillData(ipccCat.IpccCode, gas);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(getText(142) + " " + getText(90) + " " + ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        #region comEmissionFactors grid events

        /// <summary>
        /// Applies autosizing layout to the emission-factor drop-down only while the selected tab
        /// holds a grid-based UC; otherwise the layout stays as it is.
        /// </summary>
        private void comEmissionFactors_InitializeLayout_new(object sender, InitializeLayoutEventArgs e)
        {
            IWorksheetUC ucWorksheet = getSelectedUC() as IWorksheetUC;
            if (ucWorksheet == null) return;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Bottom;
        }

        /// <summary>
        /// Opens window to edit 'remark' grid cell
        /// </summary>
        private void EditRemark(UltraGrid grid, UltraGridCell cell)
        {
            // remark in this grid is in "documentation" column
            if (cell.Column.Key != "remark")
                return;

            // Works on the grid's active row, which must be bound to a DataRowView. The editor
            // opens on the stored documentation text, and nothing changes unless it closes with
            // OK. Apostrophes become backticks before the text is written, while the comparison
            // with the stored text uses the text as typed. Writing the cell makes the row dirty;
            // the text reaches the database when the row is committed.
            DataRowView drv = (DataRowView)grid.ActiveRow.ListObject;
            FormTextEditor fte = new FormTextEditor();
            fte.Text = getText(145);
            fte.Value = drv.Row["documentation"].ToString();
            fte.ShowDialog(this);

            if (fte.DialogResult != System.Windows.Forms.DialogResult.OK) return;

            // In a new row with unsaved input, the text is written without asking. In any other
            // row the user is asked first, and only when the text differs.
            if ((grid.CurrentState & AddRowModifiedState) == AddRowModifiedState)
            {
                grid.ActiveRow.Cells["documentation"].Value = fte.Value.Replace("'", "`");
            }
            else if (fte.Value != drv.Row["documentation"].ToString())
            {
                DialogResult dr = MessageBox.Show(getText(146), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == System.Windows.Forms.DialogResult.Yes)
                    grid.ActiveRow.Cells["documentation"].Value = fte.Value.Replace("'", "`");
            }
            // Adjust the pencil button on the remark column if we need to
            if (grid.ActiveRow.Cells["documentation"].Value != DBNull.Value && (string)grid.ActiveRow.Cells["documentation"].Value != "")
                grid.ActiveRow.Cells["remark"].ButtonAppearance.Image = Properties.Resources.edit2;
            else
                grid.ActiveRow.Cells["remark"].ButtonAppearance.Image = Properties.Resources.edit;
        }

        #endregion comEmissionFactors grid events

        #endregion UC handling
    }
}
