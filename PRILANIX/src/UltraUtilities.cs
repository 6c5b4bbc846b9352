/*
 * Extension and helper methods for Infragistics grids that work with notation keys, the short
 * codes IE, C, NO and NE. They filter bands, style and format grids from saved preferences, and
 * add action button columns. They also build translated tooltips and error texts, and read values
 * out of Excel cells. The key dialog handlers write a key into a row's key column and set to
 * DBNull the data cells whose ColumnTag conflicts with that key. SetNKAndErrorToRow then rebuilds
 * the row: it locks cells, sets icons and tooltips, and records empty required cells as DataRow
 * column errors. A cell's role is the ColumnTag in its own Tag or, when that is null, in its
 * column's Tag. Visible text comes from getText, which asks Program.Translator by numeric id or by
 * a control's dotted name path.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinCalcManager;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;
using Excel = Infragistics.Excel;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    /// <summary>
    /// Holds no state of its own. Everything it reads or writes lives on the grid objects passed
    /// in, on Properties.Settings.Default or on Program.Translator, so its methods can be called in
    /// any order.
    /// </summary>
    internal static class UltraUtilities
    {
        #region Methods

        #region Additional Methods

        // row filtering (on category)
        public static void ApplyGenericFilter(this UltraGridBand ugb, string columnName, object filterValue, bool removePreviousFilters = true)
        {
            // Shortcut for an equality filter. The fuller overloads combine conditions on the
            // column with And.
            ApplyGenericFilter(ugb, columnName, filterValue, FilterComparisionOperator.Equals, removePreviousFilters);
        }

        public static void ApplyGenericFilter(this UltraGridBand ugb, string columnName, object filterValue, FilterComparisionOperator filterComparisionOperator, bool removePreviousFilters)
        {
            // With removePreviousFilters false, the And operator means a row must meet every
            // condition now on the column.
            ApplyGenericFilter(ugb, columnName, filterValue, filterComparisionOperator, FilterLogicalOperator.And, removePreviousFilters);
        }

        public static void ApplyGenericFilter(this UltraGridBand ugb, string columnName, object filterValue, FilterComparisionOperator filterComparisionOperator, FilterLogicalOperator filterLogicalOperator, bool removePreviousFilters)
        {
            // Nothing is done on a band that has no columns.
            if (ugb.Columns.Count > 0)
            {
                FilterCondition condition = null;


                if (removePreviousFilters)
                {
                    // With removePreviousFilters true, the column ends up with only the new
                    // condition. With false, the new condition is appended to the ones already
                    // there.
                    ugb.ColumnFilters[columnName].FilterConditions.Clear();
                }

                condition = new FilterCondition(filterComparisionOperator, filterValue);

                // The logical operator belongs to the column filter as a whole, so it also decides
                // how any retained earlier conditions combine with the new one. For example, two
                // Equals conditions joined by Or keep rows that match either value.
                ugb.ColumnFilters[columnName].LogicalOperator = filterLogicalOperator;
                ugb.ColumnFilters[columnName].FilterConditions.Add(condition);
            }
        }

        public static void RemoveFromGenericFilter(UltraGridBand ugb, string columnName, object filterValue)
        {
            if (ugb.Columns.Count > 0)
            {
                // Searches the condition collection for filterValue itself. An index of -1 means
                // nothing matched, and the filter stays as it was.
                int indexOfCondition = ugb.ColumnFilters[columnName].FilterConditions.IndexOf(filterValue);

                if (indexOfCondition > -1)
                {
                    ugb.ColumnFilters[columnName].FilterConditions.RemoveAt(indexOfCondition);
                }
            }
        }

        public static void OnActivityNKClick(UltraGridRow row, string actvtNKCol, string emNKCol)
        {
            // The activity key dialog offers only IE, C and NO.
            FormNotationKey frm = new FormNotationKey();
            frm.NkList.Add("IE");
            frm.NkList.Add("C");
            frm.NkList.Add("NO");

            frm.ShowDialog();

            // Any result other than OK leaves the row exactly as it was.
            if (frm.DialogResult != DialogResult.OK)
            {
                return;
            }

            ColumnTag tag = ColumnTag.skip;
            NotationKey notationKey = frm.SelectedNotationKey;
            // The key column is written before the null check. Choosing no key therefore clears
            // the column to an empty string and returns without touching the data cells.
            row.Cells[actvtNKCol].Value = notationKey == null ? string.Empty : notationKey.NotationKeyAbbreviation;

            if (notationKey == null)
            {
                return;
            }

            // IE and NO rule out an emission key, so the emission key column is emptied when the
            // row has one.
            if (notationKey.NotationKeyAbbreviation == "IE" || notationKey.NotationKeyAbbreviation == "NO")
            {
                if (row.Cells.Exists(emNKCol))
                    row.Cells[emNKCol].Value = string.Empty;
            }

            if (notationKey.NotationKeyAbbreviation == "IE" || notationKey.NotationKeyAbbreviation == "NO")
            {
                // Activity data, assumed activity data and emission factor cells are set to
                // DBNull. While the key is IE or NO, SetNKAndErrorToRow does not report these
                // cells as missing.
                foreach (UltraGridCell cell in row.Cells)
                {
                    if (cell.Column.Tag is ColumnTag)
                    {
                        // A cell's own Tag overrides its column's Tag, so a single cell can take a
                        // different role from the rest of its column.
                        tag = (ColumnTag)(cell.Tag != null ? cell.Tag : cell.Column.Tag);

                        if (tag == ColumnTag.actvt_data || tag == ColumnTag.actvt_data_ass || tag == ColumnTag.ef_value)
                        {
                            cell.Value = DBNull.Value;

                            // When the cleared cell is the one being edited, CancelUpdate drops
                            // its pending edit.
                            if (cell.Activated)
                            {
                                cell.CancelUpdate();
                            }
                        }
                    }
                }
            }
        }

        public static void OnEmissionNKClick(UltraGridRow row, string emNKCol)
        {
            // Default overload: no row update and no confirm message.
            OnEmissionNKClick(row, emNKCol, false, null);
        }

        public static void OnEmissionNKClick(UltraGridRow row, string emNKCol, bool updateData)
        {
            // Passes no confirm message to the dialog.
            OnEmissionNKClick(row, emNKCol, updateData, null);
        }

        public static void OnEmissionNKClick(UltraGridRow row, string emNKCol, bool updateData, string confirmMessage)
        {
            FormNotationKey frm = new FormNotationKey();
            frm.ConfirmMessage = confirmMessage;
            // The emission key dialog offers only NE.
            frm.NkList.Add("NE");
            frm.ShowDialog();

            if (frm.DialogResult != DialogResult.OK)
            {
                return;
            }

            // No selection clears the emission key and leaves every data cell as it is.
            if (frm.SelectedNotationKey == null)
            {
                row.Cells[emNKCol].Value = "";
            }
            else if (frm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                ColumnTag tag = ColumnTag.skip;
                object tagValue = null;

                row.Cells[emNKCol].Value = "NE";

                // Only emission factor cells are set to DBNull. Unlike in OnActivityNKClick, any
                // active cell that has a ColumnTag gets its pending edit cancelled, not only the
                // cells that were cleared.
                foreach (UltraGridCell cell in row.Cells)
                {
                    tagValue = (cell.Tag != null ? cell.Tag : cell.Column.Tag);

                    if (tagValue is ColumnTag)
                    {
                        tag = (ColumnTag)tagValue;

                        if (tag == ColumnTag.ef_value)
                        {
                            cell.Value = DBNull.Value;
                        }

                        if (cell.Activated)
                        {
                            cell.CancelUpdate();
                        }
                    }
                }
            }

            // The row is committed only when it has changes and updateData is true. Otherwise the
            // changes stay pending in the grid. A cancelled dialog has already returned above and
            // never reaches this point.
            if (row.DataChanged)
            {
                if (updateData)
                {
                    row.Update();
                }
            }
        }

        public static void OnChangeCell(UltraGridCell activeCell, string a_nk, string e_nk)
        {
            // A null cell, meaning no cell is active, is ignored.
            if (activeCell == null)
            {
                return;
            }

            ColumnTag tag = ColumnTag.skip;
            object tagValue = (activeCell.Tag != null ? activeCell.Tag : activeCell.Column.Tag);

            // osetreni chyby "Specified cast is not valid." pri zmene radku v gridu
            if (!(tagValue is ColumnTag))
            {
                return;
            }

            tag = (ColumnTag)tagValue;

            // Clears the value when the key makes the cell's role void: an activity data cell
            // under IE or NO, or an emission factor cell under NE. For example, tag actvt_data
            // with a_nk "IE" turns 12.5 into DBNull, while a_nk "C" keeps it. Cells with any other
            // tag are left alone.
            if ((tag == ColumnTag.actvt_data && (a_nk == "IE" || a_nk == "NO"))
                || (tag == ColumnTag.ef_value && e_nk == "NE"))
            {
                if (activeCell.Value != DBNull.Value)
                {
                    activeCell.Value = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Rebuilds a row's edit state and validation errors from its activity key a_nk and
        /// emission key e_nk. It starts from a clean slate each time, so it can be called again
        /// after any change to a key or a value.
        /// </summary>
        public static void SetNKAndErrorToRow(CellsCollection cells, DataRow dr, string a_nk = "", string e_nk = "")
        {
            ColumnTag tag = ColumnTag.skip;
            // A key cell that holds DBNull comes here as null: no key.
            a_nk = a_nk ?? string.Empty;
            e_nk = e_nk ?? string.Empty;

            // Clearing all errors first means the row ends with exactly the errors found in this
            // pass. A column fixed since the last call loses its error.
            dr.ClearErrors();

            foreach (UltraGridCell cell in cells)
            {
                // Reset for each cell, so a cell without a ColumnTag is not handled with the
                // previous cell's tag.
                tag = ColumnTag.skip;

                // Cells in hidden columns keep whatever state they already had.
                if (!(cell.Column.Hidden))
                {
                    object cellTag = cell.Tag != null ? cell.Tag : cell.Column.Tag;

                    if (cellTag is ColumnTag)
                    {
                        tag = (ColumnTag)cellTag;
                    }

                    // obnoveni editace bunky
                    if (tag != ColumnTag.skip)
                    {
                        // Every tagged cell is first made editable, with no icon and no tooltip.
                        // The cases below only add restrictions, so switching a key back to none
                        // fully unlocks the cell.
                        cell.Activation = Activation.AllowEdit;
                        cell.Appearance.Image = null;
                        cell.ToolTipText = "";
                    }

                    switch (tag)
                    {
                        case ColumnTag.ef_value:
                            // An emission factor cell is locked when either key says the value
                            // does not apply. Otherwise it is required: with a_nk "C", e_nk "" and
                            // an empty cell, it gets the MissingValue error.
                            if ((a_nk == "IE" || a_nk == "NO") || e_nk == "NE")
                            {
                                cell.Activation = Activation.NoEdit;
                            }
                            else if (cell.Value == DBNull.Value)
                            {
                                dr.SetColumnError(cell.Column.Key, MissingValue);
                            }
                            break;
                        case ColumnTag.total:
                            // Totals lock under NO or IE. Every other key leaves them editable, as
                            // set at the top of the loop.
                            if ((a_nk == "NO" || a_nk == "IE"))
                            {
                                cell.Activation = Activation.NoEdit;
                            }
                            break;
                            // Bunka je readonly v pripade, ze je uveden NK, jinak se zkontoluje, zda v bunce je hodnota.
                            // pokud ne, zobrazi se upozorneni o tom, ze bunka nesmi zustat prazdna
                        case ColumnTag.actvt_data:
                            // An empty key or C both require a value, and C also shows the
                            // confidential icon. IE and NO show an icon and tooltip but the cell
                            // stays editable and is never flagged. Any other key locks the cell.
                            if (a_nk == string.Empty || a_nk == "C")
                            {
                                if (a_nk == "C")
                                {
                                    cell.Appearance.Image = PRILANIX.Properties.Resources.c;
                                    cell.ToolTipText = Confidential;
                                }

                                if (cell.Value == DBNull.Value)
                                {
                                    dr.SetColumnError(cell.Column.Key, UltraUtilities.MissingValue);
                                }
                            }
                            else if (a_nk == "IE")
                            {
                                cell.Appearance.Image = PRILANIX.Properties.Resources.ie;
                                cell.ToolTipText = UltraUtilities.IncludedElsewhere;
                            }
                            else if (a_nk == "NO")
                            {
                                cell.Appearance.Image = PRILANIX.Properties.Resources.no;
                                cell.ToolTipText = UltraUtilities.NotOccuring;
                            }
                            else
                            {
                                cell.Activation = Activation.NoEdit;
                            }
                            break;
                        case ColumnTag.total_gg:
                            // IE or NO takes precedence over NE: the cell is locked and no NE icon
                            // is shown.
                            if (a_nk == "IE" || a_nk == "NO")
                            {
                                cell.Activation = Activation.NoEdit;
                            }
                            else if (e_nk == "NE")
                            {
                                cell.Appearance.Image = PRILANIX.Properties.Resources.ne;
                                cell.ToolTipText = UltraUtilities.NotEstimated;
                            }
                            break;
                        case ColumnTag.actvt_data_ass:
                            // Assumed activity data follows the same empty-or-C requirement, but
                            // it locks under every other key, IE and NO included, and shows no
                            // icons.
                            if (a_nk == string.Empty || a_nk == "C")
                            {
                                if (cell.Value == DBNull.Value)
                                {
                                    dr.SetColumnError(cell.Column.Key, MissingValue);
                                }
                            }
                            else
                            {
                                cell.Activation = Activation.NoEdit;
                            }
                            break;
                    }
                }
            }
        }
        #endregion Additional methods

        #region ApplyStyle2Grid

        /// <summary>
        /// Styles a grid or dropdown from preferences, using the saved settings when args is null.
        /// The object sender and args parameters match an event handler signature. The preset XML
        /// is applied first and the overrides after it, so the settings win over the preset, and
        /// then number formats and computed-cell colors are set per column.
        /// </summary>
        public static void ApplyStyle2Grid(this object sender, AppPreferencesChangedEventArgs args = null)
        {
            // Any sender that is not an UltraGridBase is ignored.
            if (!(sender is UltraGridBase))
            {
                return;
            }

            UltraGridBase grid = sender as UltraGridBase;

            if (args == null)
            {
                args = createDefaultArgs();
            }

            applyStyle2Grid(grid, args);

            // set appropriate format & style to cells
            foreach (UltraGridBand ugb in grid.DisplayLayout.Bands)
            {
                foreach (UltraGridColumn column in ugb.Columns)
                {

                    // Number formats go only on numeric columns of real grids that have no value
                    // list. Dropdowns and value list columns keep their own display.
                    if (!(sender is UltraDropDown) && column.ValueList == null && IsGridColumnNumeric(column))
                    {
                        column.Format = GetNumberFormatString(column);
                    }

                    // Columns with a formula or the total tag are styled as computed cells and
                    // always get a number format, even without the numeric check above. These
                    // colors come from Settings, not from args.
                    if (!(string.IsNullOrEmpty(column.Formula)) || (column.Tag is ColumnTag && (ColumnTag)column.Tag == ColumnTag.total))
                    {
                        column.CellAppearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        column.CellAppearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        column.CellAppearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        column.CellAppearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                        column.Format = GetNumberFormatString(column);
                    }
                }
                // Every band gets the translated footer caption with id 520.
                ugb.SummaryFooterCaption = UltraUtilities.getText(520);
                foreach (SummarySettings ss in ugb.Summaries)
                {
                    // Summaries use the column-independent format. For example, with 2 maximum
                    // decimals, no zero padding and no separator, the format is {0:0.##}.
                    ss.DisplayFormat = "{0:" + GetNumberFormatString() + "}";
                }
            }

            // Only the grid named grid1C gets extra per-row coloring. In the row whose ipcc_code
            // is 1.C.1, the transported and fugitive cells look computed; in 1.C.2, only fugitive
            // does.
            if (grid.Name == "grid1C" && grid.DataSource != null)
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    if ((string)row.Cells["ipcc_code"].Value == "1.C.1")
                    {
                        row.Cells["transported"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["transported"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["transported"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["transported"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;

                        row.Cells["fugitive"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["fugitive"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["fugitive"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["fugitive"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    }
                    if ((string)row.Cells["ipcc_code"].Value == "1.C.2")
                    {
                        row.Cells["fugitive"].Appearance.ForeColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor;
                        row.Cells["fugitive"].Appearance.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
                        row.Cells["fugitive"].Appearance.BackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2;
                        row.Cells["fugitive"].Appearance.BackGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Each SetColumnFormat overload takes whatever it is not given from the column's current
        /// MinWidth, MaxWidth, TextHAlign, CellMultiLine or BackColor, so only the passed values
        /// change.
        /// </summary>
        public static void SetColumnFormat(this UltraGridColumn column, Color color)
        {
            SetColumnFormat(column, color, column.MinWidth, column.MaxWidth, column.CellAppearance.TextHAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, int minWidth)
        {
            SetColumnFormat(column, color, minWidth, column.MaxWidth, column.CellAppearance.TextHAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, HAlign horizontalAlign)
        {
            SetColumnFormat(column, color, column.MinWidth, column.MaxWidth, horizontalAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, HAlign horizontalAlign, DefaultableBoolean cellMultiLine)
        {
            SetColumnFormat(column, color, column.MinWidth, column.MaxWidth, horizontalAlign, cellMultiLine);
        }

        /// <summary>
        /// With no color argument, the column's current back color is written back unchanged.
        /// </summary>
        public static void SetColumnFormat(this UltraGridColumn column, HAlign horizontalAlign)
        {
            SetColumnFormat(column, column.CellAppearance.BackColor, column.MinWidth, column.MaxWidth, horizontalAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, int minWidth, HAlign horizontalAlign)
        {
            SetColumnFormat(column, color, minWidth, column.MaxWidth, horizontalAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, int minWidth, HAlign horizontalAlign, DefaultableBoolean cellMultiLine)
        {
            SetColumnFormat(column, color, minWidth, column.MaxWidth, horizontalAlign, cellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, int minWidth, int maxWidth)
        {
            SetColumnFormat(column, color, minWidth, maxWidth, column.CellAppearance.TextHAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, int minWidth, HAlign horizontalAlign)
        {
            SetColumnFormat(column, column.CellAppearance.BackColor, minWidth, column.MaxWidth, horizontalAlign, column.CellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, int minWidth, HAlign horizontalAlign, DefaultableBoolean cellMultiLine)
        {
            SetColumnFormat(column, column.CellAppearance.BackColor, minWidth, column.MaxWidth, horizontalAlign, cellMultiLine);
        }

        public static void SetColumnFormat(this UltraGridColumn column, Color color, int minWidth, int maxWidth, HAlign horizontalAlign)
        {
            SetColumnFormat(column, color, minWidth, maxWidth, horizontalAlign, column.CellMultiLine);
        }

        /// <summary>
        /// Nastaveni formatu sloupce
        /// </summary>
        /// <param name="column">Instance sloupce v Gridu.</param>
        /// <param name="color">Barva pozadi bunky.</param>
        /// <param name="horizontalAlign">Horizontalni zarovnani textu v bunce.</param>
        public static void SetColumnFormat(this UltraGridColumn column, Color color, int minWidth, int maxWidth, HAlign horizontalAlign, DefaultableBoolean cellMultiLine)
        {
            // Every overload ends here, so each call also makes the column read-only with NoEdit
            // and sets Header.Fixed, whatever arguments were passed.
            column.CellAppearance.BackColor = color;
            column.CellActivation = Activation.NoEdit;
            column.MinWidth = minWidth;
            column.MaxWidth = maxWidth;
            column.CellAppearance.TextHAlign = horizontalAlign;
            column.CellMultiLine = cellMultiLine;
            column.Header.Fixed = true;
        }

        #endregion ApplyStyle2Grid

        /// <summary>
        /// Builds a dotted name path from the top parent down. For example, a form FormMain holding
        /// panel1 holding btnOk gives FormMain.panel1.btnOk. getText(Control) uses this path as its
        /// translation key.
        /// </summary>
        public static string getFullPath(this System.Windows.Forms.Control uc)
        {
            if (uc.Parent != null)
            {
                return formatRetValue(getFullPath(uc.Parent), uc.Name);
            }

            return uc.Name;
        }

        public static string getFullPath(this System.Windows.Forms.ToolStripItem tsi)
        {
            // A nested menu item climbs through its owning item first, then through the strip that
            // hosts it. An item with neither returns just its name.
            if (tsi.OwnerItem != null)
                return formatRetValue(getFullPath(tsi.OwnerItem), tsi.Name);

            // Owner is a ToolStrip, so the climb continues in the ToolStrip overload and then up
            // through its Control parents.
            if (tsi.Owner != null)
                return formatRetValue(getFullPath(tsi.Owner), tsi.Name);

            return tsi.Name;
        }

        /// <summary>
        /// A strip's parent is a plain Control, so the path continues in the Control overload. The
        /// MenuStrip version below works the same way.
        /// </summary>
        public static string getFullPath(this System.Windows.Forms.ToolStrip ts)
        {
            if (ts.Parent != null)
            {
                return formatRetValue(getFullPath(ts.Parent), ts.Name);
            }

            return ts.Name;
        }

        public static string getFullPath(this System.Windows.Forms.MenuStrip ms)
        {
            if (ms.Parent != null)
            {
                return formatRetValue(getFullPath(ms.Parent), ms.Name);
            }

            return ms.Name;
        }

        /// <summary>
        /// Joins the two parts with a dot and drops an empty side. ("", "btnOk") gives btnOk and
        /// ("FormMain", "") gives FormMain, so an unnamed control adds no empty segment.
        /// </summary>
        public static string formatRetValue(string parent, string child)
        {
            if (String.IsNullOrEmpty(parent))
            {
                return child;
            }

            if (String.IsNullOrEmpty(child))
            {
                return parent;
            }

            return parent + '.' + child;
        }

        /// <summary>
        /// Formats an Excel export cell: centered both ways, a solid fill in backColor, text in
        /// foreColor, thin borders on all four sides and wrapped text. With a solid pattern, the
        /// pattern foreground color is the fill that shows.
        /// </summary>
        public static void SetCellFormat(Excel.IWorksheetCellFormat cellFormat, Color backColor, Color foreColor)
        {
            cellFormat.Alignment = Excel.HorizontalCellAlignment.Center;
            cellFormat.VerticalAlignment = Excel.VerticalCellAlignment.Center;
            cellFormat.FillPattern = Excel.FillPatternStyle.Solid;
            cellFormat.FillPatternForegroundColor = backColor;
            cellFormat.Font.Color = foreColor;
            cellFormat.TopBorderStyle = Excel.CellBorderLineStyle.Thin;
            cellFormat.RightBorderStyle = Excel.CellBorderLineStyle.Thin;
            cellFormat.BottomBorderStyle = Excel.CellBorderLineStyle.Thin;
            cellFormat.LeftBorderStyle = Excel.CellBorderLineStyle.Thin;
            cellFormat.WrapText = Excel.ExcelDefaultableBoolean.True;
        }

        /// <summary>
        /// Replaces the column's editor with a text editor that has a notation key button on its
        /// right. The handler runs on the button's click, and the button shows only in the active
        /// cell.
        /// </summary>
        public static void AddNKButtonControl2Column(UltraGridColumn column, EditorButtonEventHandler editorBtnEventHandler)
        {
            EditorWithText embeddableEditorBase = new EditorWithText();
            EditorButton ultraDropDownButton = new EditorButton();
            ultraDropDownButton.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            ultraDropDownButton.Click += new EditorButtonEventHandler(editorBtnEventHandler);
            embeddableEditorBase.ButtonsRight.Add(ultraDropDownButton);
            column.Editor = embeddableEditorBase;
            column.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
        }

        public static void AddApplyToAllButtonControlAndValueList2Cell(UltraGridCell cell, EditorButtonEventHandler clickEventHandler, IValueList valueList)
        {
            // A null cell is skipped. The display style is taken from the column itself, so the
            // column's current setting is kept.
            if (cell != null)
                AddApplyToAllButtonControlAndValueList2Cell(cell, clickEventHandler, valueList, cell.Column.ButtonDisplayStyle);
        }

        public static void AddApplyToAllButtonControlAndValueList2Cell(UltraGridCell cell, EditorButtonEventHandler clickEventHandler, IValueList valueList, ButtonDisplayStyle buttonDisplayStyle)
        {
            // The editor and value list are set on this one cell, but the button display style is
            // written to the column, so it affects every cell in that column.
            EditorWithCombo embeddableEditorBase = new EditorWithCombo();
            EditorButton ultraDropDownButton = new EditorButton();
            ultraDropDownButton.Appearance.Image = PRILANIX.Properties.Resources.BlueArrowDown;
            ultraDropDownButton.Click += clickEventHandler;
            embeddableEditorBase.ButtonsRight.Add(ultraDropDownButton);

            cell.Editor = embeddableEditorBase;
            cell.ValueList = valueList;
            cell.Column.ButtonDisplayStyle = buttonDisplayStyle;
        }

        public static void AddApplyToAllButtonControl2Cell(UltraGridCell cell, EditorButtonEventHandler clickEventHandler)
        {
            if (cell != null)
                AddApplyToAllButtonControl2Cell(cell, clickEventHandler, cell.Column.ButtonDisplayStyle);
        }

        /// <summary>
        /// Text-editor counterpart of the combo method above, with no value list. This overload
        /// uses cell directly, so it needs a non-null cell.
        /// </summary>
        public static void AddApplyToAllButtonControl2Cell(UltraGridCell cell, EditorButtonEventHandler clickEventHandler, ButtonDisplayStyle buttonDisplayStyle)
        {
            EditorWithText embeddableEditorBase = new EditorWithText();
            EditorButton ultraDropDownButton = new EditorButton();
            ultraDropDownButton.Appearance.Image = PRILANIX.Properties.Resources.BlueArrowDown;
            ultraDropDownButton.Click += clickEventHandler;
            embeddableEditorBase.ButtonsRight.Add(ultraDropDownButton);
            cell.Editor = embeddableEditorBase;
            cell.Column.ButtonDisplayStyle = buttonDisplayStyle;
        }
        #endregion Methods


        #region Properties

        /// <summary>
        /// Each of these properties asks the translator on every read rather than caching the text.
        /// </summary>
        private static string MissingValue
        {
            get { return getText(166); }
        }

        private static string Confidential
        {
            get { return getText(238); }
        }

        private static string NotOccuring
        {
            get { return getText(239); }
        }

        private static string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private static string NotEstimated
        {
            get { return getText(214); }
        }

        /// <summary>
        /// A translation failure returns the exception's message instead of throwing, so a missing
        /// text appears on screen and the caller carries on.
        /// </summary>
        private static string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (Spirit.TranslationManager.TranslationException exc)
            {
                return exc.Message;
            }
        }

        /// <summary>
        /// Looks up text by the control's dotted path from getFullPath.
        /// </summary>
        private static string getText(System.Windows.Forms.Control ctrl)
        {
            try
            {
                return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (Spirit.TranslationManager.TranslationException exc)
            {
                return exc.Message;
            }
        }

        #region applyStyle2Grid

        /// <summary>
        /// Builds args from the saved settings. The preset file is the presets folder under the
        /// startup path plus GridLookPreset and .xml; for example, the preset Blue gives
        /// presets\Blue.xml.
        /// </summary>
        private static AppPreferencesChangedEventArgs createDefaultArgs()
        {
            return new AppPreferencesChangedEventArgs()
            {
                GridPresetFileName = System.Windows.Forms.Application.StartupPath + "\\presets\\" + PRILANIX.Properties.Settings.Default.GridLookPreset + ".xml",
                GridHeaderTextColor = PRILANIX.Properties.Settings.Default.GridHeaderTextColor,
                GridHeaderBackColor1 = PRILANIX.Properties.Settings.Default.GridHeaderBackColor1,
                GridHeaderBackColor2 = PRILANIX.Properties.Settings.Default.GridHeaderBackColor2,
                GridHeaderGradientStyle = PRILANIX.Properties.Settings.Default.GridHeaderGradientStyle,
                GridHeaderTextFont = PRILANIX.Properties.Settings.Default.GridHeaderTextFont,
                GridSelectedRowTextColor = PRILANIX.Properties.Settings.Default.GridSelectedRowTextColor,
                GridSelectedRowBackColor1 = PRILANIX.Properties.Settings.Default.GridSelectedRowBackColor1,
                GridSelectedRowBackColor2 = PRILANIX.Properties.Settings.Default.GridSelectedRowBackColor2,
                GridSelectedRowGradientStyle = PRILANIX.Properties.Settings.Default.GridSelectedRowGradientStyle,
                GridComputedCellTextColor = PRILANIX.Properties.Settings.Default.GridComputedCellTextColor,
                GridComputedCellBackColor1 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1,
                GridComputedCellBackColor2 = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor2,
                GridComputedCellGradientStyle = PRILANIX.Properties.Settings.Default.GridComputedCellGradientStyle,
            };
        }

        private static void applyStyle2Grid(UltraGridBase grid, AppPreferencesChangedEventArgs args)
        {
            // The preset is loaded before the assignments below, so the header, row selector,
            // selected row and summary settings from args replace the preset's values.
            grid.ApplyPresetFromXml(args.GridPresetFileName, true);

            grid.DisplayLayout.Override.HeaderAppearance.ForeColor = args.GridHeaderTextColor;
            grid.DisplayLayout.Override.HeaderAppearance.BackColor = args.GridHeaderBackColor1;
            grid.DisplayLayout.Override.HeaderAppearance.BackColor2 = args.GridHeaderBackColor2;
            // Row selectors reuse the header back colors and gradient.
            grid.DisplayLayout.Override.RowSelectorAppearance.BackColor = args.GridHeaderBackColor1;
            grid.DisplayLayout.Override.RowSelectorAppearance.BackColor2 = args.GridHeaderBackColor2;
            grid.DisplayLayout.Override.HeaderAppearance.BackGradientStyle = args.GridHeaderGradientStyle;
            grid.DisplayLayout.Override.RowSelectorAppearance.BackGradientStyle = args.GridHeaderGradientStyle;
            // Font properties are copied one by one from the Font into the header's FontData.
            grid.DisplayLayout.Override.HeaderAppearance.FontData.Bold = args.GridHeaderTextFont.Bold;
            grid.DisplayLayout.Override.HeaderAppearance.FontData.Italic = args.GridHeaderTextFont.Italic;
            grid.DisplayLayout.Override.HeaderAppearance.FontData.Name = args.GridHeaderTextFont.Name;
            grid.DisplayLayout.Override.HeaderAppearance.FontData.SizeInPoints = args.GridHeaderTextFont.SizeInPoints;
            grid.DisplayLayout.Override.HeaderAppearance.FontData.Strikeout = args.GridHeaderTextFont.Strikeout;
            grid.DisplayLayout.Override.HeaderAppearance.FontData.Underline = args.GridHeaderTextFont.Underline;
            grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor = args.GridSelectedRowTextColor;
            grid.DisplayLayout.Override.SelectedRowAppearance.BackColor = args.GridSelectedRowBackColor1;
            grid.DisplayLayout.Override.SelectedRowAppearance.BackColor2 = args.GridSelectedRowBackColor2;
            grid.DisplayLayout.Override.SelectedRowAppearance.BackGradientStyle = args.GridSelectedRowGradientStyle;
            // Summary values use the computed-cell colors and are right-aligned.
            grid.DisplayLayout.Override.SummaryValueAppearance.ForeColor = args.GridComputedCellTextColor;
            grid.DisplayLayout.Override.SummaryValueAppearance.BackColor = args.GridComputedCellBackColor1;
            grid.DisplayLayout.Override.SummaryValueAppearance.BackColor2 = args.GridComputedCellBackColor2;
            grid.DisplayLayout.Override.SummaryValueAppearance.BackGradientStyle = args.GridComputedCellGradientStyle;
            grid.DisplayLayout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            // Cell text that does not fit is cut off with an ellipsis.
            grid.DisplayLayout.Override.CellAppearance.TextTrimming = TextTrimming.EllipsisCharacter;
        }
        #endregion applyStyle2Grid

        public static bool GridInEditOrRowDirty(this UltraGrid grid)
        {
            // CurrentState is a set of flags, and each flag is tested by masking. A grid that is
            // both in edit mode and has a dirty row returns true from all three of these methods.
            return (grid.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit || (grid.CurrentState & UltraGridState.RowDirty) == UltraGridState.RowDirty;
        }

        public static bool GridRowDirty(this UltraGrid grid)
        {
            return (grid.CurrentState & UltraGridState.RowDirty) == UltraGridState.RowDirty;
        }

        public static bool GridInEdit(this UltraGrid grid)
        {
            return (grid.CurrentState & UltraGridState.InEdit) == UltraGridState.InEdit;
        }

        // UltraToolTipManager utilities

        public static void HideCellToolTip(Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager, UIElement element)
        {
            // Acts only when the element is a cell element backed by a cell. For any other
            // element, the tooltip is left as it is.
            CellUIElement cellElement = element as CellUIElement;
            if (cellElement == null)
                return;
            UltraGridCell cell = cellElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell == null)
                return;
            // After hiding, the manager is disabled until DisplayCellToolTip enables it again.
            toolTipManager.HideToolTip();
            toolTipManager.Enabled = false;
        }

        /// <summary>
        /// Shows a tooltip for the cell under element. The remark column shows the row's
        /// documentation text under title 144. The save, undo and delete button columns show their
        /// texts only on the active row. Any other cell returns early and leaves the manager
        /// untouched.
        /// </summary>
        public static void DisplayCellToolTip(Infragistics.Win.UltraWinToolTip.UltraToolTipManager toolTipManager, UltraGrid grid, UIElement element)
        {
            // Find the CellUIElement:
            CellUIElement cellElement = element as CellUIElement;
            if (cellElement == null)
                return;

            // Get the cell from it's context
            UltraGridCell cell = cellElement.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell == null)
                return;

            //Set the ultratooltipinfo;
            Infragistics.Win.UltraWinToolTip.UltraToolTipInfo tipInfo = new Infragistics.Win.UltraWinToolTip.UltraToolTipInfo();

            if (cell.Column.Key == "remark")
            {
                // The documentation text is used only when the row has that column and its value
                // is not DBNull. Otherwise the tip has a title but no text.
                if (cell.Row.Cells.Exists("documentation") && cell.Row.Cells["documentation"].Value != DBNull.Value)
                    tipInfo.ToolTipText = (string)cell.Row.Cells["documentation"].Value;
                tipInfo.ToolTipTitle = getText(144);
            }
            else if (cell.Column.Key == constClm_NameBtnSave && cell.Row == grid.ActiveRow)
            {
                tipInfo.ToolTipText = getText(1572);
            }
            else if (cell.Column.Key == constClm_NameBtnUndo && cell.Row == grid.ActiveRow)
            {
                tipInfo.ToolTipText = getText(1566);
            }
            else if (cell.Column.Key == constClm_NameBtnDelete && cell.Row == grid.ActiveRow)
            {
                tipInfo.ToolTipText = getText(1552);
            }
            else
            {
                return;
            }

            tipInfo.Enabled = DefaultableBoolean.True;

            // The tip is attached to the grid as a whole, not to the cell, and shown at once.
            toolTipManager.SetUltraToolTip(grid, tipInfo);
            toolTipManager.ShowToolTip(grid);

            // AutoPopDelay is in milliseconds, so the tip stays up for up to 30 seconds.
            toolTipManager.AutoPopDelay = 30000;
            toolTipManager.Enabled = true;

        }

        public static void EditRemark(UltraGrid grid, UltraGridCell cell, string valueColumnKey)
        {
            // Requires an active row bound to a DataRowView. The editor opens with that row's
            // documentation column.
            DataRowView dataRowView = (DataRowView)grid.ActiveRow.ListObject;
            FormTextEditor frmTextEditor = new FormTextEditor();
            frmTextEditor.Text = getText(145);
            frmTextEditor.Value = dataRowView.Row["documentation"].ToString();

            frmTextEditor.ShowDialog();

            if (frmTextEditor.DialogResult != DialogResult.OK)
            {
                return;
            }

            // A row being added is written without asking. An existing row asks for confirmation
            // only when the edited text differs from the current value of valueColumnKey.
            if ((grid.CurrentState & UltraGridState.InAddNew) == UltraGridState.InAddNew)
            {
                // Apostrophes are replaced with backticks, so it's becomes it`s.
                grid.ActiveRow.Cells[valueColumnKey].Value = frmTextEditor.Value.Replace("'", "`");
            }
            else
            {
                if (frmTextEditor.Value != dataRowView.Row[valueColumnKey].ToString())
                {
                    DialogResult dr = MessageBox.Show(getText(146),
                        getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dr == DialogResult.Yes)
                    {
                        grid.ActiveRow.Cells[valueColumnKey].Value = frmTextEditor.Value.Replace("'", "`");
                    }
                }

            }
        }
        #region Error messages for grids

        /// <summary>
        /// Errors that are not data errors keep the grid's own text. Data errors get a translated
        /// multi-line message: a heading, the operation that failed, then the column caption, row
        /// number, exception message and invalid value, each only when present.
        /// </summary>
        public static string GetGridErrorMessage(ErrorEventArgs errorArgs)
        {
            string ret = errorArgs.ErrorText;
            if (errorArgs.ErrorType == ErrorType.Data)
            {
                ret = getText(1548);
                ret += string.Format("{0}{1}: ", Environment.NewLine, getText(1549));

                switch (errorArgs.DataErrorInfo.Source)
                {
                    case DataErrorSource.CellUpdate:
                        ret += getText(1550);
                        break;
                    case DataErrorSource.RowAdd:
                        ret += getText(1551);
                        break;
                    case DataErrorSource.RowDelete:
                        ret += getText(1552);
                        break;
                    case DataErrorSource.RowUpdate:
                        ret += getText(1553);
                        break;
                    case DataErrorSource.Unspecified:
                        ret += getText(1554);
                        break;
                }

                if (errorArgs.DataErrorInfo.Cell != null)
                {
                    // Multi-line column captions are flattened to a single line.
                    ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(1555),
                        errorArgs.DataErrorInfo.Cell.Column.Header.Caption.Replace(System.Environment.NewLine, " "));
                }
                if (errorArgs.DataErrorInfo.Row != null)
                {
                    // Index is zero-based, so the first row is reported as 1.
                    ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(1556),
                        (errorArgs.DataErrorInfo.Row.Index + 1).ToString());
                }
                if (errorArgs.DataErrorInfo.Exception != null)
                {
                    ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(619),
                        errorArgs.DataErrorInfo.Exception.Message);
                }
                if (errorArgs.DataErrorInfo.InvalidValue != null)
                {
                    ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(1558),
                        errorArgs.DataErrorInfo.InvalidValue.ToString());
                }
            }
            return ret;
        }

        /// <summary>
        /// Describes what a cell accepts: its caption, then the expected kind of value by data type
        /// (floating point, signed integer, unsigned integer or text), then MinValue and MaxValue
        /// when they are set. A type such as decimal matches no branch and adds no kind text after
        /// the label.
        /// </summary>
        public static string GetCellErrorMessage(UltraGridCell cell)
        {
            string ret = getText(1559);
            ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(1555),
                cell.Column.Header.Caption.Replace(System.Environment.NewLine, " "));
            ret += string.Format("{0}{1}: ", Environment.NewLine, getText(541));
            if (cell.Column.DataType == typeof(double) || cell.Column.DataType == typeof(Single))
            {
                ret += getText(1560);
            }
            else if (cell.Column.DataType == typeof(short) || cell.Column.DataType == typeof(Int32)
                || cell.Column.DataType == typeof(Int64))
            {
                ret += getText(1561);
            }
            else if (cell.Column.DataType == typeof(ushort) || cell.Column.DataType == typeof(UInt32)
                || cell.Column.DataType == typeof(UInt64))
            {
                ret += getText(1562);
            }
            else if (cell.Column.DataType == typeof(string) || cell.Column.DataType == typeof(string))
            {
                ret += getText(1563);
            }
            if (cell.Column.MinValue != null)
            {
                ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(1564),
                    cell.Column.MinValue.ToString());
            }
            if (cell.Column.MaxValue != null)
            {
                ret += string.Format("{0}{1}: {2}", Environment.NewLine, getText(1565),
                    cell.Column.MaxValue.ToString());
            }
            return ret;
        }
        #endregion Error messages for grids

        /// <summary>
        /// It checks relation of activeCell value to dependencyCell value by condition
        /// </summary>
        /// <param name="activeCell"></param>
        /// <param name="dependencyCell"></param>
        /// <param name="restriction"></param>
        /// <returns>True - Condition is met</returns>
        public static bool ValidateDependentCellValue<T>(object activeCell, object dependencyCell, CellValueContidion restriction) where T : struct
        {
            // Both values are converted to T before comparing, so with T as int the values 5 and
            // "3" compare as numbers. A null or unconvertible value makes Convert.ChangeType
            // throw.
            T convActiveCell = (T)Convert.ChangeType(activeCell, typeof(T));
            T convDependencyCell = (T)Convert.ChangeType(dependencyCell, typeof(T));
            Comparer<T> comp = Comparer<T>.Default;
            Int32 cmpResult = comp.Compare(convActiveCell, convDependencyCell);
            // Returns false only when the comparison breaks the condition. For example, 5 against
            // 3 gives a positive cmpResult, which is true for Greater and false for LowerOrEqual.
            switch (restriction)
            {
                case CellValueContidion.Equal:
                    if (cmpResult != 0) { return false; }
                    break;
                case CellValueContidion.Greater:
                    if (cmpResult <= 0) { return false; }
                    break;
                case CellValueContidion.GreaterOrEqual:
                    if (cmpResult < 0) { return false; }
                    break;
                case CellValueContidion.Lower:
                    if (cmpResult >= 0) { return false; }
                    break;
                case CellValueContidion.LowerOrEqual:
                    if (cmpResult > 0) { return false; }
                    break;
            }

            return true;
        }

        public static void CreateUndoButton(ColumnsCollection columnCollection, UltraGridGroup group)
        {
            // In GroupLayout, the group is set through RowLayoutColumnInfo.ParentGroup; otherwise
            // it goes to the column's Group. Width, MinWidth and MaxWidth are all the same
            // constant and locked. ActivateOnly lets the button be clicked without the cell
            // entering edit.
            UltraGridColumn undo = columnCollection.Add(constClm_NameBtnUndo, "");
            if (columnCollection.Band.RowLayoutStyle == RowLayoutStyle.GroupLayout)
                undo.RowLayoutColumnInfo.ParentGroup = group;
            else
                undo.Group = group;
            undo.Style = ColumnStyle.Button;
            undo.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            undo.CellButtonAppearance.Image = PRILANIX.Properties.Resources.undo;
            undo.CellButtonAppearance.ImageHAlign = HAlign.Center;
            undo.CellButtonAppearance.ImageVAlign = VAlign.Middle;
            undo.LockedWidth = true;
            undo.Width = constClm_WithBtnSUD;
            undo.MinWidth = constClm_WithBtnSUD;
            undo.MaxWidth = constClm_WithBtnSUD;
            undo.CellActivation = Activation.ActivateOnly;
        }

        public static void CreateSaveButton(ColumnsCollection columnCollection, UltraGridGroup group)
        {
            // Laid out like the undo column. The key _btnSave is the one DisplayCellToolTip
            // matches.
            UltraGridColumn save = columnCollection.Add(constClm_NameBtnSave, "");
            if (columnCollection.Band.RowLayoutStyle == RowLayoutStyle.GroupLayout)
                save.RowLayoutColumnInfo.ParentGroup = group;
            else
                save.Group = group;
            save.Style = ColumnStyle.Button;
            save.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            save.CellButtonAppearance.Image = PRILANIX.Properties.Resources.save;
            save.CellButtonAppearance.ImageHAlign = HAlign.Center;
            save.CellButtonAppearance.ImageVAlign = VAlign.Middle;
            save.LockedWidth = true;
            save.Width = constClm_WithBtnSUD;
            save.MinWidth = constClm_WithBtnSUD;
            save.MaxWidth = constClm_WithBtnSUD;
            save.CellActivation = Activation.ActivateOnly;
        }

        public static void CreateDeleteButton(ColumnsCollection columnCollection, UltraGridGroup group)
        {
            // Laid out like the undo column, under the key _btnDelete.
            UltraGridColumn delete = columnCollection.Add(constClm_NameBtnDelete, "");
            if (columnCollection.Band.RowLayoutStyle == RowLayoutStyle.GroupLayout)
                delete.RowLayoutColumnInfo.ParentGroup = group;
            else
                delete.Group = group;
            delete.Style = ColumnStyle.Button;
            delete.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            delete.CellButtonAppearance.Image = PRILANIX.Properties.Resources.delete;
            delete.CellButtonAppearance.ImageHAlign = HAlign.Center;
            delete.CellButtonAppearance.ImageVAlign = VAlign.Middle;
            delete.LockedWidth = true;
            delete.Width = constClm_WithBtnSUD;
            delete.MinWidth = constClm_WithBtnSUD;
            delete.MaxWidth = constClm_WithBtnSUD;
            delete.CellActivation = Activation.ActivateOnly;
        }

        /// <summary>
        /// It creates remark button on grid, which is created by grid
        /// NOTE: Code in grid has to be written separate
        /// </summary>
        /// <param name="columnCollection"></param>
        /// <param name="group"></param>
        public static void CreateRemarkButton(ColumnsCollection columnCollection, UltraGridGroup group)
        {
            // Keyed remark, which DisplayCellToolTip matches. Unlike the other buttons, this one
            // shows only in the active cell.
            UltraGridColumn remark = columnCollection.Add("remark", "");
            if (columnCollection.Band.RowLayoutStyle == RowLayoutStyle.GroupLayout)
                remark.RowLayoutColumnInfo.ParentGroup = group;
            else
                remark.Group = group;
            remark.Style = ColumnStyle.Button;
            remark.ButtonDisplayStyle = ButtonDisplayStyle.OnCellActivate;
            remark.CellButtonAppearance.Image = PRILANIX.Properties.Resources.edit;
            remark.CellButtonAppearance.ImageHAlign = HAlign.Center;
            remark.CellButtonAppearance.ImageVAlign = VAlign.Middle;
            remark.LockedWidth = true;
            remark.Width = constClm_WithBtnSUD;
            remark.MinWidth = constClm_WithBtnSUD;
            remark.MaxWidth = constClm_WithBtnSUD;
            remark.CellActivation = Activation.ActivateOnly;
        }

        public static void CreateActionButtons(ColumnsCollection columnCollection, UltraGridGroup group = null)
        {
            // The default overload includes the remark column. With group null, Group or
            // ParentGroup is simply set to null.
            CreateActionButtons(columnCollection, group, true);
        }

        public static void CreateActionButtons(ColumnsCollection columnCollection, UltraGridGroup group, bool includeRemark)
        {
            // Columns are added in the order remark, save, undo, delete. Delete is skipped when
            // AllowDelete is False at either the layout or the band level.
            if (includeRemark)
            {
                CreateRemarkButton(columnCollection, group);
            }
            CreateSaveButton(columnCollection, group);
            CreateUndoButton(columnCollection, group);
            if (columnCollection.Band.Layout.Override.AllowDelete != DefaultableBoolean.False && columnCollection.Band.Override.AllowDelete != DefaultableBoolean.False)
                CreateDeleteButton(columnCollection, group);
        }

        public static void CheckDuplicityBeforeExitEditMode(BeforeExitEditModeEventArgs e, UltraGridCell cell, Func<Boolean, UltraGridCell> checkDuplicityFunction = null, string message = null)
        {
            if (message == null)
            {
                // The default message starts with the cell text followed by text 1577, e.g. "ABC"
                // and then that text. Texts 1570 and 1571 are appended on new lines in both cases.
                message = string.Format("{0} {1}", cell.Text, getText(1577));
            }
            message += string.Format("{0}{1}", Environment.NewLine, getText(1570));
            message += string.Format("{0}{1}", Environment.NewLine, getText(1571));
            if (checkDuplicityFunction == null)
            {
                checkDuplicityFunction = DefaultExists;
            }
            if (checkDuplicityFunction.Invoke(cell))
            {
                // On a duplicate, Cancel restores the value the cell had before editing. Retry
                // sets e.Cancel, which keeps the cell in edit mode so it can be corrected.
                DialogResult result = System.Windows.Forms.MessageBox.Show(message, getText(122), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);
                if (result == DialogResult.Cancel)
                {
                    cell.CancelUpdate();
                    return;
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }

        public static Boolean DefaultExists(UltraGridCell cell)
        {
            // Compares the cell's text with the same column in every other data row of its band,
            // ignoring case, so abc and ABC count as duplicates. The edited row itself is left out
            // by comparing Index.
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                if (row.Index != cell.Row.Index && row.Cells[cell.Column.Key].Text.ToLower() == cell.Text.ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        public static Boolean IsGridColumnNumeric(UltraGridColumn col)
        {
            // Decides only from the column's data type, not from the values the column holds.
            return Utilities.IsNumeric(col.DataType);
        }

        #region Number formats
        public static string GetNumberFormatString()
        {
            // With no column, the value counts as decimal, so zero padding can apply.
            return GetNumberFormatString(null);
        }

        public static string GetNumberFormatString(UltraGridColumn col)
        {
            // Builds a .NET custom numeric format. For 3 maximum decimals with padding on a
            // decimal column it gives 0.000; with padding off, 0.###; with the thousand separator
            // on, ###,###,###,##0.000. A non-decimal column always uses #, so 5 shows as 5. With 0
            // decimals, the format ends with the bare point.
            string format = "0.";
            bool isDecColumn = col == null || Utilities.IsDecimal(col.DataType);
            string zeroString = (PRILANIX.Properties.Settings.Default.WorksheetDecimalPlacesZeroPadding && isDecColumn) ? "0" : "#";

            if (PRILANIX.Properties.Settings.Default.GridUseThousandSeparator)
            {
                format = "###,###,###,##0.";
            }

            for (short i = 0; i < PRILANIX.Properties.Settings.Default.WorksheetMaxDecimalPlaces; i++)
            {
                format += zeroString;
            }

            return format;
        }

        #endregion

        /// <summary>
        /// Conditions for ValidateDependentCellValue, read as the active cell's value compared with
        /// the dependency cell's value.
        /// </summary>
        public enum CellValueContidion
        {
            Lower,
            Greater,
            Equal,
            LowerOrEqual,
            GreaterOrEqual
        }

        /// <summary>
        /// Cell roles stored in a cell's or column's Tag. skip marks cells that the notation key
        /// logic leaves alone, and total also marks columns ApplyStyle2Grid colors as computed.
        /// </summary>
        public enum ColumnTag
        {
            skip,
            ef_value,
            total,
            total_gg,
            actvt_data,
            actvt_data_ass
        }

        #region Excel operations
        /// <summary>
        /// Gets the value of cell formula if the passed cell contains any.
        /// </summary>
        /// <param name="cell">Cell</param>
        /// <returns>Value of cell formula or null.</returns>
        public static object GetExcelCellFormulaValue(Excel.WorksheetCell cell)
        {
            // A null cell gives null, which also ends the chain of references followed below.
            if (cell == null)
            {
                return null;
            }

            // A cell without a formula returns its own value.
            if (cell.Formula == null)
            {
                return cell.Value;
            }

            try
            {
                // The formula text after its first character, the leading =, is treated as an A1
                // address and followed recursively. For example, =B3 reads B3, and if B3 holds =C1
                // the value of C1 is returned. A formula that makes GetCell throw
                // ArgumentException yields null.
                Excel.WorksheetCell refCell = cell.Worksheet.GetCell(cell.Formula.ToString().Substring(1), Excel.CellReferenceMode.A1);
                return GetExcelCellFormulaValue(refCell);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the value of region formula if the passed cell contains any.
        /// </summary>
        /// <param name="region">Region</param>
        /// <returns>Value of region formula or null.</returns>
        public static object GetExcelRegionFormulaValue(Excel.WorksheetMergedCellsRegion region)
        {
            if (region == null)
            {
                return null;
            }

            // A region without a formula returns its own value.
            if (region.Formula == null)
            {
                return region.Value;
            }

            try
            {
                // Follows the region's formula the same way as for a single cell, and the
                // referenced cell continues through GetExcelCellFormulaValue.
                Excel.WorksheetCell refCell = region.Worksheet.GetCell(region.Formula.ToString()
                                                                                      .Substring(1),
                                                                                       Excel.CellReferenceMode.A1);
                return GetExcelCellFormulaValue(refCell);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
        #endregion Excel operations
        #endregion Properties

        #region Constants

        /// <summary>
        /// Keys of the action button columns. DisplayCellToolTip matches on these same keys.
        /// </summary>
        private const string constClm_NameBtnSave = "_btnSave";
        private const string constClm_NameBtnUndo = "_btnUndo";
        private const string constClm_NameBtnDelete = "_btnDelete";
        /// <summary>
        /// Used as the width, minimum width and maximum width of every button column that these
        /// methods create.
        /// </summary>
        private const int constClm_WithBtnSUD = 20;

        /// <summary>
        /// Column names of the data tables that the grids bind to.
        /// </summary>
        public static class DataTableAdapter
        {
            /// <summary>
            /// Table of the 2.B.4 tier 2 worksheet (worksheet_2B4_t2).
            /// </summary>
            public static class TIpcc59
            {
                public static class Columns
                {
                    /// <summary>
                    /// Each constant's value equals its name, so code can name a column without
                    /// repeating a string literal.
                    /// </summary>
                    public const string record_id = "record_id";
                    public const string technology = "technology";
                    public const string chemical = "chemical";
                    public const string produced = "produced";
                    public const string ef_value = "ef_value";
                    public const string destruction = "destruction";
                    public const string utilisation = "utilisation";
                    public const string em_gg = "em_gg";
                    public const string a_nk = "a_nk";
                    public const string e_nk = "e_nk";
                    public const string documentation = "documentation";
                }
            }

            /// <summary>
            /// Default emission factors of 2.B.4 (default_ef_2B4).
            /// </summary>
            public static class TEF
            {
                public static class Columns
                {
                    /// <summary>
                    /// Column names of the default emission factor table, kept the same way as the
                    /// worksheet table's names above.
                    /// </summary>
                    public const string chemical = "chemical";
                    public const string prod_process = "prod_process";
                    public const string value = "value";
                    public const string remark = "remark";
                }
            }
        }

        #endregion Constants
    }
}
