// Stand-in for the on-screen part of the Infragistics.Win.UltraWinGrid grid, written from this project's
// callers only: the rows are shown in a hosted DataGridView (virtual mode; child-band rows below their parent
// in a multi-band view) with the summaries of band 0 in a row below it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinGrid
{
    public partial class UltraGrid
    {
        private const int ButtonWidth = 16;
        private readonly DataGridView view;
        private readonly DataGridView summaryView;
        private readonly List<UltraGridColumn> shownColumns = new List<UltraGridColumn>();
        private List<UltraGridRow> shownRows = new List<UltraGridRow>();
        private Font boldFont;
        private bool syncPending;
        private bool columnsDirty;
        private bool syncing;
        private UltraGridRow untouchedAddRow;
        private string editStartText;

        public UltraGrid()
        {
            view = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                RowHeadersVisible = false,
                AutoGenerateColumns = false,
                BackgroundColor = SystemColors.Window,
                SelectionMode = DataGridViewSelectionMode.RowHeaderSelect,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing
            };
            view.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.True;
            view.EnableHeadersVisualStyles = false;
            summaryView = new DataGridView
            {
                Dock = DockStyle.Bottom,
                Height = 24,
                ReadOnly = true,
                AllowUserToAddRows = false,
                RowHeadersVisible = false,
                ColumnHeadersVisible = false,
                ScrollBars = ScrollBars.None,
                Visible = false,
                TabStop = false,
                BackgroundColor = SystemColors.Control
            };
            summaryView.DefaultCellStyle.SelectionBackColor = summaryView.DefaultCellStyle.BackColor;
            summaryView.DefaultCellStyle.SelectionForeColor = summaryView.DefaultCellStyle.ForeColor;
            Controls.Add(view);
            Controls.Add(summaryView);

            view.CellValueNeeded += View_CellValueNeeded;
            view.CellValuePushed += View_CellValuePushed;
            view.CellFormatting += View_CellFormatting;
            view.CellPainting += View_CellPainting;
            view.CellEnter += View_CellEnter;
            view.CellBeginEdit += View_CellBeginEdit;
            view.CellValidating += View_CellValidating;
            view.CellEndEdit += View_CellEndEdit;
            view.CellMouseClick += View_CellMouseClick;
            // Mono's view does not take the focus on a click by itself.
            view.MouseDown += (sender, e) =>
            {
                if (!view.ContainsFocus)
                    view.Focus();
            };
            view.CellContentClick += View_CellContentClick;
            // The text editor covers the cell: a click on its right end is a click on the cell's button.
            view.EditingControlShowing += (sender, e) =>
            {
                if (e.Control.Tag == this)
                    return;
                e.Control.Tag = this;
                e.Control.PreviewKeyDown += View_PreviewKeyDown;
                e.Control.TextChanged += View_EditorTextChanged;
                e.Control.MouseDown += (editor, me) =>
                {
                    if (view.CurrentCell == null || me.Button != MouseButtons.Left)
                        return;
                    Rectangle bounds = view.GetCellDisplayRectangle(view.CurrentCell.ColumnIndex, view.CurrentCell.RowIndex, false);
                    Point p = view.PointToClient(((Control)editor).PointToScreen(me.Location));
                    if (p.X - bounds.Left >= bounds.Width - ButtonWidth - 1)
                        View_CellMouseClick(view, new DataGridViewCellMouseEventArgs(view.CurrentCell.ColumnIndex, view.CurrentCell.RowIndex, p.X - bounds.Left, p.Y - bounds.Top, me));
                };
            };
            view.CurrentCellDirtyStateChanged += View_CurrentCellDirtyStateChanged;
            view.SelectionChanged += View_SelectionChanged;
            view.NewRowNeeded += View_NewRowNeeded;
            // Mono's view raises no NewRowNeeded; entering its template line adds a row and raises this.
            view.UserAddedRow += (sender, e) =>
            {
                // Only a user in the view adds, not the view moving its current cell after a reset.
                // Nor Mono's own move there when a click on another row ends an edit of the new row.
                Point click = view.PointToClient(MousePosition);
                if ((MouseButtons & MouseButtons.Left) != 0 && view.HitTest(click.X, click.Y).RowIndex != e.Row.Index)
                    return;
                // Nor its move there while Tab goes on to the next cell of the new row, or while the grid sets its row count.
                if (tabbing || syncing)
                    return;
                if (view.ContainsFocus)
                    View_NewRowNeeded(sender, null);
            };
            view.PreviewKeyDown += View_PreviewKeyDown;
            view.CancelRowEdit += View_CancelRowEdit;
            view.UserDeletingRow += View_UserDeletingRow;
            view.DataError += (sender, e) => e.ThrowException = false;
            view.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            view.CellErrorTextNeeded += View_CellErrorTextNeeded;
            view.RowErrorTextNeeded += View_RowErrorTextNeeded;
            view.CellToolTipTextNeeded += (sender, e) =>
            {
                UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
                if (cell != null)
                    e.ToolTipText = ErrorText(cell) is string error && error.Length > 0 ? error : cell.ToolTipText;
            };
            view.ColumnWidthChanged += (sender, e) => SyncSummaryWidths();
            view.ClientSizeChanged += (sender, e) => FitColumns();
            view.Scroll += (sender, e) => SyncSummaryWidths();
            view.CellMouseEnter += (sender, e) => RaiseElement(true, e.RowIndex, e.ColumnIndex);
            view.CellMouseLeave += (sender, e) => RaiseElement(false, e.RowIndex, e.ColumnIndex);
        }

        #region Building the view

        internal override void OnColumnsChanged()
        {
            columnsDirty = true;
            OnLayoutChanged();
        }

        private void RebuildColumns()
        {
            columnsDirty = false;
            view.CancelEdit();
            view.AllowUserToAddRows = false;
            view.RowCount = 0;
            view.Columns.Clear();
            // The columns take their own widths first; fitting them to the grid follows below.
            view.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            summaryView.Columns.Clear();
            shownColumns.Clear();
            foreach (UltraGridBand band in ShownBands())
            {
                foreach (UltraGridColumn column in band.ShownColumns())
                {
                    shownColumns.Add(column);
                    DataGridViewColumn c = column.Style == ColumnStyle.Button ? (DataGridViewColumn)new DataGridViewButtonColumn() : new DataGridViewTextBoxColumn();
                    c.HeaderText = HeaderText(band, column, shownColumns.Count > 1 ? shownColumns[shownColumns.Count - 2] : null);
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                    c.ValueType = typeof(string);
                    if (column.Width > 0)
                        c.Width = column.Width;
                    if (column.MinWidth > 0)
                        c.MinimumWidth = Math.Max(2, column.MinWidth);
                    view.Columns.Add(c);
                    // Fitting the grid's width keeps the columns' proportions and leaves locked widths alone.
                    c.FillWeight = Math.Max(1, c.Width);
                    if (column.LockedWidth)
                        c.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    summaryView.Columns.Add(new DataGridViewTextBoxColumn { Width = c.Width });
                }
            }
            int lines = 1;
            foreach (DataGridViewColumn c in view.Columns)
            {
                // Each caption line takes as many lines as it wraps to in the column's width.
                int wrapped = 0;
                foreach (string part in c.HeaderText.Split('\n'))
                    wrapped += Math.Max(1, (int)Math.Ceiling(TextRenderer.MeasureText(part.Trim(), view.Font).Width / (double)Math.Max(20, c.Width - 8)));
                lines = Math.Max(lines, wrapped);
            }
            view.ColumnHeadersHeight = Math.Max(22, lines * (view.Font.Height + 2) + 6);
            if (DisplayLayout.Bands.Count > 0)
            {
                view.RowHeadersVisible = DisplayLayout.Override.RowSelectors != DefaultableBoolean.False;
                view.SelectionMode = DisplayLayout.Override.CellClickAction == CellClickAction.RowSelect
                    ? DataGridViewSelectionMode.FullRowSelect : DataGridViewSelectionMode.RowHeaderSelect;
                FitColumns();
            }
        }

        /// <summary>
        /// AutoFitStyle.ResizeAllColumns: the columns share the grid's width by their own widths, locked widths staying.
        /// The room of the vertical scroll bar is kept, so that the columns stay put when it comes or goes.
        /// </summary>
        private void FitColumns()
        {
            if (DisplayLayout.AutoFitStyle != AutoFitStyle.ResizeAllColumns)
                return;
            int room = view.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 2 - (view.RowHeadersVisible ? view.RowHeadersWidth : 0);
            float weights = 0;
            foreach (DataGridViewColumn c in view.Columns)
            {
                if (c.AutoSizeMode == DataGridViewAutoSizeColumnMode.None)
                    room -= c.Width;
                else
                    weights += c.FillWeight;
            }
            foreach (DataGridViewColumn c in view.Columns)
            {
                if (c.AutoSizeMode != DataGridViewAutoSizeColumnMode.None)
                    c.Width = Math.Max(c.MinimumWidth, (int)(Math.Max(0, room) * c.FillWeight / weights));
            }
        }

        /// <summary>Band 0, and in a multi-band view its child bands (their rows follow their parent row).</summary>
        private IEnumerable<UltraGridBand> ShownBands()
        {
            foreach (UltraGridBand band in DisplayLayout.Bands)
            {
                if (band.Index == 0 || (DisplayLayout.ViewStyle == ViewStyle.MultiBand && band.Relation != null))
                    yield return band;
            }
        }

        private void AddShownRows(RowsCollection rows, UltraGridRow skip = null)
        {
            foreach (UltraGridRow row in rows.GetRowsWithGroupByRows())
            {
                if (row.Hidden || row == skip)
                    continue;
                shownRows.Add(row);
                if (DisplayLayout.ViewStyle != ViewStyle.MultiBand || !row.Expanded)
                    continue;
                foreach (UltraGridChildBand child in row.ChildBands)
                {
                    // A child band whose own override allows adding shows a line for a new row (its pending
                    // add row, else an empty line without a list object) on top of its rows or below them.
                    AllowAddNew allow = child.Band.OwnOverride != null ? child.Band.OwnOverride.AllowAddNew : AllowAddNew.Default;
                    UltraGridRow addRow = null;
                    if (ShowsAddRow(allow))
                    {
                        foreach (UltraGridRow r in child.Rows)
                            if (addRow == null && r.IsAddRow)
                                addRow = r;
                        addRow = addRow ?? new UltraGridRow(child.Rows, null);
                    }
                    bool onTop = allow == AllowAddNew.FixedAddRowOnTop || allow == AllowAddNew.TemplateOnTop;
                    if (addRow != null && onTop)
                        shownRows.Add(addRow);
                    AddShownRows(child.Rows, addRow);
                    if (addRow != null && !onTop)
                        shownRows.Add(addRow);
                }
            }
        }

        /// <summary>
        /// The captions of the column's groups (outermost first) and, when shown, the column's own; a group
        /// the previous column is in too shows its caption only there (a blank line here).
        /// </summary>
        private static string HeaderText(UltraGridBand band, UltraGridColumn column, UltraGridColumn previous)
        {
            var parts = new List<string>();
            if (band.ColHeadersVisible && !string.IsNullOrEmpty(column.Header.Caption))
                parts.Add(column.Header.Caption);
            var previousGroups = new List<UltraGridGroup>();
            for (UltraGridGroup g = previous == null ? null : previous.RowLayoutColumnInfo.ParentGroup ?? previous.Group; g != null && previousGroups.Count < 10; g = g.RowLayoutGroupInfo.ParentGroup == g ? null : g.RowLayoutGroupInfo.ParentGroup)
                previousGroups.Add(g);
            for (UltraGridGroup g = column.RowLayoutColumnInfo.ParentGroup ?? column.Group; g != null && parts.Count < 10; g = g.RowLayoutGroupInfo.ParentGroup)
            {
                if (!string.IsNullOrEmpty(g.Header.Caption))
                    parts.Insert(0, previousGroups.Contains(g) ? string.Empty : g.Header.Caption);
                if (g.RowLayoutGroupInfo.ParentGroup == g)
                    break;
            }
            if (parts.Count == 0 && !string.IsNullOrEmpty(column.Header.Caption))
                parts.Add(column.Header.Caption);
            return string.Join(Environment.NewLine, parts);
        }

        internal override void EndEdit()
        {
            if (view.IsCurrentCellInEditMode)
                view.EndEdit();
        }

        internal override void OnLayoutChanged()
        {
            if (IsUpdating || syncPending || !IsHandleCreated)
                return;
            syncPending = true;
            BeginInvoke(new MethodInvoker(SyncView));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            SyncView();
        }

        private void SyncView()
        {
            syncPending = false;
            if (syncing || view.IsDisposed)
                return;
            syncing = true;
            try
            {
                if (columnsDirty)
                    RebuildColumns();
                shownRows = new List<UltraGridRow>();
                AddShownRows(Rows);
                bool allowAdd = DisplayLayout.Bands.Count > 0 && AllowsAddNew();
                bool idle = !view.IsCurrentCellInEditMode && !view.IsCurrentRowDirty;
                if (idle && view.AllowUserToAddRows != allowAdd)
                    view.AllowUserToAddRows = allowAdd;
                int count = shownRows.Count + (view.AllowUserToAddRows ? 1 : 0);
                // While a row edits, lines are only added below it (a child row committed by the click into it, its add line).
                if (view.RowCount != count && view.ColumnCount > 0 && (idle || (count > view.RowCount && !view.CurrentRow.IsNewRow)))
                {
                    view.RowCount = count;
                    // Mono's view keeps the address of a current line removed from below it (the first Up then only mends it).
                    if (view.CurrentCell != null && view.CurrentCellAddress.Y >= view.RowCount)
                        view.CurrentCell = view.Rows[view.CurrentCell.RowIndex].Cells[view.CurrentCell.ColumnIndex];
                }
                // Nothing edits a group-by row (nor adds a row there).
                for (int i = 0; Rows.Band.SortedColumns.GroupByColumn != null && i < shownRows.Count && i < view.RowCount; i++)
                    view.Rows[i].ReadOnly = shownRows[i] is UltraGridGroupByRow;
                SyncCurrentCell();
                // The view shows as selected only the rows the grid holds selected (not its own current row after a rebind).
                foreach (DataGridViewRow r in view.SelectedRows)
                    r.Selected = r.Index < shownRows.Count && shownRows[r.Index].Selected;
                SyncSummaries();
                view.Invalidate();
            }
            finally
            {
                syncing = false;
            }
        }

        /// <summary>Moves the view's current cell to the ActiveCell (or ActiveRow) set by code.</summary>
        private void SyncCurrentCell()
        {
            if (view.IsCurrentCellInEditMode || ActiveRow == null)
                return;
            int row = shownRows.IndexOf(ActiveRow);
            int column = ActiveCell != null ? shownColumns.IndexOf(ActiveCell.Column) : (view.CurrentCell != null ? view.CurrentCell.ColumnIndex : 0);
            if (row < 0 || row >= view.RowCount || column < 0 || column >= view.ColumnCount)
                return;
            if (view.CurrentCell == null || view.CurrentCell.RowIndex != row || view.CurrentCell.ColumnIndex != column)
                view.CurrentCell = view.Rows[row].Cells[column];
        }

        private bool AllowsAddNew()
        {
            UltraGridOverride own = DisplayLayout.Bands[0].OwnOverride;
            AllowAddNew allow = own != null && own.AllowAddNew != AllowAddNew.Default ? own.AllowAddNew : DisplayLayout.Override.AllowAddNew;
            return ShowsAddRow(allow);
        }

        /// <summary>A template or fixed add row is shown; Yes lets only the code add rows.</summary>
        private static bool ShowsAddRow(AllowAddNew allow)
        {
            return allow != AllowAddNew.Default && allow != AllowAddNew.No && allow != AllowAddNew.Yes;
        }

        private void SyncSummaries()
        {
            UltraGridBand band = DisplayLayout.Bands.Count > 0 ? DisplayLayout.Bands[0] : null;
            // The view's Visible reads false while the grid is on a hidden page: the summaries are filled there too.
            bool shown = band != null && band.Summaries.Count > 0 && shownColumns.Count > 0;
            summaryView.Visible = shown;
            if (!shown)
                return;
            if (summaryView.RowCount != 1)
                summaryView.RowCount = 1;
            var texts = new Dictionary<UltraGridColumn, string>();
            foreach (SummarySettings summary in band.Summaries)
            {
                UltraGridColumn at = summary.SummaryPositionColumn ?? summary.SourceColumn;
                if (at == null)
                    continue;
                string text;
                try
                {
                    text = summary.GetText(Rows);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is NullReferenceException || ex is ArgumentException)
                {
                    text = string.Empty;
                }
                texts[at] = texts.ContainsKey(at) ? texts[at] + " " + text : text;
            }
            Appearance appearance = DisplayLayout.Override.SummaryValueAppearance;
            for (int i = 0; i < shownColumns.Count; i++)
            {
                string text;
                DataGridViewCell cell = summaryView.Rows[0].Cells[i];
                cell.Value = texts.TryGetValue(shownColumns[i], out text) ? text : (i == 0 ? band.SummaryFooterCaption : null);
                if (!appearance.BackColor.IsEmpty && text != null)
                    cell.Style.BackColor = appearance.BackColor;
                cell.Style.Alignment = appearance.TextHAlign == HAlign.Right ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
            }
            SyncSummaryWidths();
        }

        private void SyncSummaryWidths()
        {
            summaryView.RowHeadersVisible = view.RowHeadersVisible;
            summaryView.RowHeadersWidth = view.RowHeadersWidth;
            summaryView.ClearSelection();
            // Mono's view scrolls by whole columns (and one without scroll bars not at all): the summaries leave out the columns scrolled out of sight.
            for (int i = 0; i < view.Columns.Count && i < summaryView.Columns.Count; i++)
            {
                summaryView.Columns[i].Width = view.Columns[i].Width;
                summaryView.Columns[i].Visible = view.GetColumnDisplayRectangle(i, false).Width > 0;
            }
        }

        /// <summary>The size that shows the headers and every row, each column at its own width (a fitted column's is its weight, the room of the scroll bar kept).</summary>
        internal Size RowsSize()
        {
            if (syncPending)
                SyncView();
            bool fitted = DisplayLayout.AutoFitStyle == AutoFitStyle.ResizeAllColumns;
            int width = (view.RowHeadersVisible ? view.RowHeadersWidth : 0) + 2 + (fitted ? SystemInformation.VerticalScrollBarWidth + 2 : 0);
            foreach (DataGridViewColumn c in view.Columns)
                width += fitted ? (int)c.FillWeight : c.Width;
            return new Size(width, view.ColumnHeadersHeight + view.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + 2);
        }

        /// <summary>Selects the row of the view's current cell, as a click on it does (Enter in a drop-down grid).</summary>
        internal void SelectCurrentRow()
        {
            if (view.CurrentRow != null)
                view.CurrentRow.Selected = true;
        }

        /// <summary>Closes a drop-down as Escape does: Mono's drop-down closed by Close() keeps the keyboard.</summary>
        internal static void CloseDropDown(ToolStripDropDown dropDown)
        {
            Message escape = Message.Create(dropDown.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero);
            dropDown.PreProcessMessage(ref escape);
        }

        private UltraGridCell CellAt(int rowIndex, int columnIndex)
        {
            if (rowIndex < 0 || rowIndex >= shownRows.Count || columnIndex < 0 || columnIndex >= shownColumns.Count)
                return null;
            UltraGridRow row = shownRows[rowIndex];
            if (row.ListObject == null)
                return null;
            // A row removed by a list reset (e.g. a table refilled on save) until the deferred sync.
            var drv = row.ListObject as System.Data.DataRowView;
            if (drv != null && !drv.IsNew && drv.Row.RowState == System.Data.DataRowState.Detached)
                return null;
            return shownColumns[columnIndex].Band == row.Band ? row.Cells[shownColumns[columnIndex]] : null;
        }

        #endregion

        #region Showing cells

        private UltraGridGroupByRow GroupByRowAt(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < shownRows.Count ? shownRows[rowIndex] as UltraGridGroupByRow : null;
        }

        private void View_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null)
            {
                // A group-by row shows its description in the first column and its rows' summaries under their columns.
                UltraGridGroupByRow group = GroupByRowAt(e.RowIndex);
                SummarySettings summary = group == null ? null : group.Band.GroupBySummaryAt(shownColumns[e.ColumnIndex]);
                if (group != null)
                    e.Value = e.ColumnIndex == 0 ? group.Description : summary == null ? null : summary.GetText(group.ParentCollection, group.GroupedRows);
                return;
            }
            if (cell.Column.Style == ColumnStyle.Button)
            {
                e.Value = cell.Column.Header.Caption;
                return;
            }
            try
            {
                e.Value = cell.Text;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
            {
                e.Value = Convert.ToString(cell.Value);
            }
        }

        private void View_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null)
            {
                if (e.RowIndex >= 0 && e.RowIndex < shownRows.Count && (shownRows[e.RowIndex].ListObject != null || shownColumns[e.ColumnIndex].Band != shownRows[e.RowIndex].Band))
                    e.CellStyle.BackColor = SystemColors.Control;
                UltraGridGroupByRow group = GroupByRowAt(e.RowIndex);
                if (group == null)
                    return;
                Appearance appearance = group.Band.GroupBySummaryAt(shownColumns[e.ColumnIndex]) != null ? DisplayLayout.Override.GroupBySummaryValueAppearance : DisplayLayout.Override.GroupByRowAppearance;
                e.CellStyle.BackColor = appearance.BackColor.IsEmpty ? SystemColors.Control : appearance.BackColor;
                e.CellStyle.SelectionBackColor = e.CellStyle.BackColor;
                if (!appearance.ForeColor.IsEmpty)
                    e.CellStyle.ForeColor = appearance.ForeColor;
                e.CellStyle.SelectionForeColor = e.CellStyle.ForeColor;
                e.CellStyle.Alignment = e.ColumnIndex > 0 && DisplayLayout.Override.SummaryValueAppearance.TextHAlign == HAlign.Right ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
                return;
            }
            // The view draws a "&" of a text as a mnemonic prefix; the editor takes the text as it is.
            if (!cell.IsEditing && e.Value is string)
                e.Value = ((string)e.Value).Replace("&", "&&");
            Appearance[] layers =
            {
                DisplayLayout.Override.CellAppearance, DisplayLayout.Override.RowAppearance, cell.Column.CellAppearance,
                cell.Row.CellAppearance, cell.Row.Appearance, cell.HasAppearance ? cell.Appearance : null
            };
            foreach (Appearance a in layers)
            {
                if (a == null)
                    continue;
                if (!a.BackColor.IsEmpty)
                    e.CellStyle.BackColor = a.BackColor;
                if (!a.ForeColor.IsEmpty)
                    e.CellStyle.ForeColor = a.ForeColor;
                if (a.TextHAlign != HAlign.Default)
                    e.CellStyle.Alignment = a.TextHAlign == HAlign.Right ? DataGridViewContentAlignment.MiddleRight
                        : a.TextHAlign == HAlign.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
                if (a.FontData.Bold == DefaultableBoolean.True)
                    e.CellStyle.Font = boldFont ?? (boldFont = new Font(view.Font, FontStyle.Bold));
            }
            Appearance selected = DisplayLayout.Override.SelectedRowAppearance;
            if (!selected.BackColor.IsEmpty)
                e.CellStyle.SelectionBackColor = selected.BackColor;
            if (!selected.ForeColor.IsEmpty)
                e.CellStyle.SelectionForeColor = selected.ForeColor;
            if (cell.Activation == Activation.Disabled || cell.Column.CellActivation == Activation.Disabled)
                e.CellStyle.ForeColor = SystemColors.GrayText;
            e.CellStyle.WrapMode = cell.Column.CellMultiLine == DefaultableBoolean.True ? DataGridViewTriState.True : DataGridViewTriState.False;
            // The text keeps clear of the cell's button.
            if (ShowsButton(cell))
                e.CellStyle.Padding = new Padding(0, 0, ButtonWidth + 2, 0);
        }

        /// <summary>Draws the editor buttons (and a drop-down mark for value lists) at the right of a cell.</summary>
        private void View_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                // Headers and row selectors in the layout's colours (the preferences').
                Appearance header = e.RowIndex < 0 ? DisplayLayout.Override.HeaderAppearance : DisplayLayout.Override.RowSelectorAppearance;
                if (header.BackColor.IsEmpty || e.CellBounds.Width <= 0 || e.CellBounds.Height <= 0)
                    return;
                bool gradient = !header.BackColor2.IsEmpty && header.BackGradientStyle != GradientStyle.None;
                using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(e.CellBounds, header.BackColor, gradient ? header.BackColor2 : header.BackColor,
                    header.BackGradientStyle == GradientStyle.Horizontal ? System.Drawing.Drawing2D.LinearGradientMode.Horizontal : System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, e.CellBounds);
                if (!header.ForeColor.IsEmpty)
                    e.CellStyle.ForeColor = header.ForeColor;
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.Background);
                e.Handled = true;
                return;
            }
            UltraGridGroupByRow group = GroupByRowAt(e.RowIndex);
            if (group != null && group.Band.GroupBySummaryAt(shownColumns[e.ColumnIndex]) == null)
            {
                // A group-by row's description runs on over the cells beside it that show no summary.
                int left = e.CellBounds.Left;
                for (int i = 0; i < e.ColumnIndex; i++)
                    left -= view.Columns[i].Width;
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
                Region clip = e.Graphics.Clip;
                e.Graphics.IntersectClip(e.CellBounds);
                TextRenderer.DrawText(e.Graphics, group.Description, e.CellStyle.Font, new Rectangle(left + 2, e.CellBounds.Top, e.CellBounds.Right - left, e.CellBounds.Height),
                    e.CellStyle.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
                e.Graphics.Clip = clip;
                e.Handled = true;
                return;
            }
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null)
                return;
            // A hidden cell shows its background only (e.g. the delete button of a built-in row).
            if (cell.Hidden)
            {
                e.PaintBackground(e.ClipBounds, false);
                e.Handled = true;
                return;
            }
            if (cell.Column.Style == ColumnStyle.Button)
            {
                e.PaintBackground(e.ClipBounds, false);
                Rectangle face = Rectangle.Inflate(e.CellBounds, -2, -2);
                ButtonRenderer.DrawButton(e.Graphics, face, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                Image image = cell.ButtonImage;
                if (image != null)
                    e.Graphics.DrawImage(image, face.Left + (face.Width - image.Width) / 2, face.Top + (face.Height - image.Height) / 2, image.Width, image.Height);
                e.Handled = true;
                return;
            }
            // A bool column's cell is a check box (the suite's default editor of the type).
            if (cell.Column.DataType == typeof(bool))
            {
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All & ~DataGridViewPaintParts.ContentForeground);
                Size glyph = CheckBoxRenderer.GetGlyphSize(e.Graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.CellBounds.Left + (e.CellBounds.Width - glyph.Width) / 2, e.CellBounds.Top + (e.CellBounds.Height - glyph.Height) / 2),
                    true.Equals(cell.Value) ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                e.Handled = true;
                return;
            }
            if (!string.IsNullOrEmpty(ErrorText(cell)))
            {
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                e.Graphics.FillPolygon(Brushes.Red, new[] { new Point(e.CellBounds.Left, e.CellBounds.Top), new Point(e.CellBounds.Left + 7, e.CellBounds.Top), new Point(e.CellBounds.Left, e.CellBounds.Top + 7) });
                e.Handled = true;
            }
            Image icon = cell.HasAppearance ? cell.Appearance.Image as Image : null;
            if (icon != null)
            {
                if (!e.Handled)
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
                int size = Math.Min(icon.Height, e.CellBounds.Height - 2);
                e.Graphics.DrawImage(icon, e.CellBounds.Left + 2, e.CellBounds.Top + (e.CellBounds.Height - size) / 2, size, size);
                e.Handled = true;
            }
            if (!ShowsButton(cell))
                return;
            if (!e.Handled)
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            var box = new Rectangle(e.CellBounds.Right - ButtonWidth - 1, e.CellBounds.Top + 1, ButtonWidth, e.CellBounds.Height - 3);
            ButtonRenderer.DrawButton(e.Graphics, box, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
            var combo = (cell.Editor ?? cell.Column.Editor) as EditorWithCombo;
            if (combo != null && combo.ButtonsRight.Count > 0 && cell.ValueListResolved != null)
            {
                var own = new Rectangle(combo.ButtonAlignment == ButtonAlignment.Left ? e.CellBounds.Left + 1 : box.Left - ButtonWidth, box.Top, ButtonWidth, box.Height);
                ButtonRenderer.DrawButton(e.Graphics, own, System.Windows.Forms.VisualStyles.PushButtonState.Normal);
                var image = combo.ButtonsRight[0].Appearance.Image as Image;
                if (image != null)
                    e.Graphics.DrawImage(image, Rectangle.Inflate(own, -2, -2));
            }
            using (var brush = new SolidBrush(SystemColors.ControlText))
            {
                int x = box.Left + box.Width / 2, y = box.Top + box.Height / 2;
                e.Graphics.FillPolygon(brush, new[] { new Point(x - 3, y - 1), new Point(x + 4, y - 1), new Point(x, y + 3) });
            }
            e.Handled = true;
        }

        private bool ShowsButton(UltraGridCell cell)
        {
            if (cell.ValueListResolved != null)
                return cell.Column.ButtonDisplayStyle == ButtonDisplayStyle.Always || cell.Activated;
            if (cell.Column.Style == ColumnStyle.EditButton)
                return cell.Column.ButtonDisplayStyle == ButtonDisplayStyle.Always || cell.Activated;
            var editor = (cell.Editor ?? cell.Column.Editor) as EditorWithText;
            if (editor == null || editor.ButtonsRight.Count == 0)
                return false;
            return cell.Column.ButtonDisplayStyle == ButtonDisplayStyle.Always || cell.Activated;
        }

        /// <summary>IDataErrorInfo errors of the bound item, as SupportDataErrorInfo asks.</summary>
        private void View_CellErrorTextNeeded(object sender, DataGridViewCellErrorTextNeededEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null)
                e.ErrorText = ErrorText(cell);
        }

        private string ErrorText(UltraGridCell cell)
        {
            var info = cell.Row.ListObject as IDataErrorInfo;
            SupportDataErrorInfo support = DisplayLayout.Override.SupportDataErrorInfo;
            if (info != null && cell.Column.IsBound && (support == SupportDataErrorInfo.CellsOnly || support == SupportDataErrorInfo.RowsAndCells))
                return info[cell.Column.Key];
            return null;
        }

        private void View_RowErrorTextNeeded(object sender, DataGridViewRowErrorTextNeededEventArgs e)
        {
            var info = e.RowIndex >= 0 && e.RowIndex < shownRows.Count ? shownRows[e.RowIndex].ListObject as IDataErrorInfo : null;
            SupportDataErrorInfo support = DisplayLayout.Override.SupportDataErrorInfo;
            if (info != null && (support == SupportDataErrorInfo.RowsOnly || support == SupportDataErrorInfo.RowsAndCells))
                e.ErrorText = info.Error;
        }

        private void RaiseElement(bool enter, int rowIndex, int columnIndex)
        {
            UltraGridCell cell = CellAt(rowIndex, columnIndex);
            if (cell != null)
                RaiseMouseElement(enter, new CellUIElement(cell));
        }

        #endregion

        #region Editing

        private void View_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (syncing)
                return;
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null)
                ActiveCell = cell;
        }

        private bool tabbing;

        /// <summary>
        /// Notes a Tab until the view has handled it; ends the edit an Escape cancels (Mono's view raises no CellEndEdit then,
        /// nor gives the focus back from the editor it drops),
        /// outside an edit cancels the add row (nor CancelRowEdit); Delete deletes the selected rows (nor UserDeletingRow);
        /// Space sets or clears the active check box.
        /// </summary>
        private void View_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape && InEditMode)
                BeginInvoke((MethodInvoker)delegate { if (InEditMode && !view.IsCurrentCellInEditMode) { View_CellEndEdit(view, null); view.Focus(); } });
            else if (e.KeyCode == Keys.Escape)
                View_CancelRowEdit(view, null);
            else if (e.KeyCode == Keys.Delete && !InEditMode && view.SelectedRows.Count > 0)
                View_UserDeletingRow(view, new DataGridViewRowCancelEventArgs(view.SelectedRows[0]));
            else if (e.KeyCode == Keys.Space && !InEditMode && ActiveCell != null && ActiveCell.Column.DataType == typeof(bool) && ActiveCell.CanEnterEditMode)
                SetCellValue(ActiveCell, !true.Equals(ActiveCell.Value), true);
            if (e.KeyCode != Keys.Tab || tabbing)
                return;
            tabbing = true;
            BeginInvoke((MethodInvoker)delegate { tabbing = false; });
        }

        private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            editStartText = cell == null ? string.Empty : cell.Text;
            UltraGridRow line = e.RowIndex < shownRows.Count ? shownRows[e.RowIndex] : null;
            if (cell == null && line != null && line.ListObject == null && shownColumns[e.ColumnIndex].Band == line.Band)
            {
                // Editing the empty line of a child band adds its new row there; a parent row still being
                // added is committed first, so that the new row takes the parent's key.
                RowsCollection target = line.ParentCollection;
                if (line.ParentRow != null && line.ParentRow.IsAddRow && line.ParentRow.Update())
                    target = line.ParentRow.ChildBands[line.Band.Key].Rows;
                UltraGridRow added = AddNewRow(target);
                if (added != null)
                {
                    shownRows[e.RowIndex] = added;
                    untouchedAddRow = added;
                    cell = CellAt(e.RowIndex, e.ColumnIndex);
                    ActiveCell = cell;
                }
            }
            if (cell == null)
            {
                e.Cancel = e.RowIndex < shownRows.Count;
                return;
            }
            // Only the active cell edits: the view's own move to a cell (after a rebind) activates nothing. A check box takes clicks, not text.
            if (cell != ActiveCell || !cell.CanEnterEditMode || cell.Column.Style == ColumnStyle.Button || cell.Column.DataType == typeof(bool) || !RaiseBeforeEnterEditMode())
            {
                e.Cancel = true;
                return;
            }
            EditText = cell.Text;
            InEditMode = true;
            EditCancelled = false;
            RaiseAfterEnterEditMode();
        }

        /// <summary>Each change of the editor's text is a change of the cell (Mono's editor does not mark the cell dirty).</summary>
        private void View_EditorTextChanged(object sender, EventArgs e)
        {
            if (!InEditMode || view.EditingControl != sender || ((Control)sender).Text == EditText)
                return;
            view.NotifyCurrentCellDirty(true);
            NoteEditorChange();
        }

        private void View_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (view.IsCurrentCellDirty)
                NoteEditorChange();
        }

        /// <summary>The editor's text is the active cell's new text (CellChange).</summary>
        private void NoteEditorChange()
        {
            UltraGridCell cell = view.CurrentCell == null ? null : CellAt(view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex);
            string text = view.EditingControl != null ? view.EditingControl.Text : EditText;
            if (cell == null || (ActiveCellChanged && text == EditText))
                return;
            EditText = text;
            ActiveCellChanged = true;
            RaiseCellEvent("CellChange", cell);
        }

        /// <summary>The typed text must convert to the column's type and lie within MinValue/MaxValue.</summary>
        private void View_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null || !view.IsCurrentCellInEditMode)
                return;
            EditText = Convert.ToString(e.FormattedValue);
            object value;
            // A cell left with the text it showed keeps its value (see CellValuePushed): its text is not parsed.
            Exception error = EditText == editStartText ? null : Parse(cell, EditText, out value);
            EmbeddableEditorBase editor = cell.Editor ?? cell.Column.Editor;
            if (editor != null)
                editor.Invalid = error != null;
            bool stay = !RaiseBeforeExitEditMode(false, false);
            if (EditCancelled)
            {
                EditCancelled = false;
                view.CancelEdit();
                return;
            }
            if (stay)
            {
                e.Cancel = true;
                return;
            }
            if (error != null && RaiseCellDataError(false, cell, e.FormattedValue, error))
                e.Cancel = true;
            else if (error != null)
                view.CancelEdit();
        }

        private void View_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            // A cell left with the text it showed keeps its value (the shown text may be rounded).
            if (Convert.ToString(e.Value) == editStartText)
                return;
            if (e.RowIndex == shownRows.Count && view.AllowUserToAddRows)
                View_NewRowNeeded(sender, null);
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell == null)
                return;
            object value;
            if (Parse(cell, Convert.ToString(e.Value), out value) == null)
                SetCellValue(cell, value, true);
            // An add row left with nothing typed into it stays untouched (and is dropped).
            if (cell.Row == untouchedAddRow && !string.IsNullOrEmpty(Convert.ToString(e.Value)))
                untouchedAddRow = null;
        }

        internal override bool IsUntouchedAddRow(UltraGridRow row)
        {
            return row == untouchedAddRow;
        }

        private void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            InEditMode = false;
            ActiveCellChanged = false;
            RaiseAfterExitEditMode();
            OnLayoutChanged();
        }

        /// <summary>Text to a value for the cell: value-list text to its data value, numbers in the current culture.</summary>
        internal static Exception Parse(UltraGridCell cell, string text, out object value)
        {
            value = null;
            text = text ?? string.Empty;
            EmbeddableEditorBase editor = cell.Editor ?? cell.Column.Editor;
            if (editor != null && editor.DataFilter != null)
            {
                var args = new EditorDataFilterConvertArgs(ConversionDirection.EditorToOwner, cell, text);
                object converted = editor.DataFilter.Convert(args);
                if (args.Handled)
                {
                    value = converted;
                    return args.IsValid ? null : new FormatException(text);
                }
            }
            if (cell.ValueListResolved is ValueList)
            {
                foreach (ValueListItem item in ((ValueList)cell.ValueListResolved).ValueListItems)
                {
                    if (item.ToString() == text)
                    {
                        value = item.DataValue;
                        return null;
                    }
                }
            }
            else if (cell.ValueListResolved is UltraDropDownBase)
            {
                var dropDown = (UltraDropDownBase)cell.ValueListResolved;
                foreach (UltraGridRow row in dropDown.Rows)
                {
                    if (Convert.ToString(dropDown.MemberValue(row, dropDown.DisplayMember)) == text)
                    {
                        value = dropDown.MemberValue(row, dropDown.ValueMember);
                        return null;
                    }
                }
            }
            if (text.Trim().Length == 0)
                return null;
            ColumnStyle style = cell.Style != ColumnStyle.Default ? cell.Style : cell.Column.Style;
            if (cell.ValueListResolved != null && (style == ColumnStyle.DropDownList || style == ColumnStyle.DropDownValidate))
                return new FormatException(text);
            Type type = Nullable.GetUnderlyingType(cell.Column.DataType) ?? cell.Column.DataType;
            try
            {
                value = type == typeof(object) || type == typeof(string) ? text : Convert.ChangeType(text, type, CultureInfo.CurrentCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return ex;
            }
            double? number = FormulaExpression.ToNumber(value);
            if (number.HasValue && !(value is string))
            {
                double? min = FormulaExpression.ToNumber(cell.Column.MinValue), max = FormulaExpression.ToNumber(cell.Column.MaxValue);
                if ((min.HasValue && number.Value < min.Value) || (max.HasValue && number.Value > max.Value))
                    return new ArgumentOutOfRangeException(cell.Column.Key, text);
            }
            return null;
        }

        private void View_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            // A click into an empty add line of a child band starts its new row there.
            if (cell == null && e.Button == MouseButtons.Left && e.RowIndex >= 0 && e.RowIndex < shownRows.Count && shownRows[e.RowIndex].ListObject == null && view.BeginEdit(true))
                cell = CellAt(e.RowIndex, e.ColumnIndex);
            // So does a click into the template line the view's current cell was already in (moved there as rows were deleted).
            if (cell == null && e.Button == MouseButtons.Left && e.RowIndex == shownRows.Count && view.AllowUserToAddRows)
            {
                View_NewRowNeeded(view, null);
                cell = CellAt(e.RowIndex, e.ColumnIndex);
            }
            if (cell == null || e.Button != MouseButtons.Left)
                return;
            RaiseClickCell(cell);
            // An add row the click committed moves the lines below it: they are shown again before the clicked cell edits.
            if (syncPending)
                SyncView();
            // A click on an editable check box sets or clears it.
            if (cell.Column.DataType == typeof(bool) && cell.CanEnterEditMode)
            {
                SetCellValue(cell, !true.Equals(cell.Value), true);
                return;
            }
            // A click into a cell edits it, unless the grid selects rows or cells on a click.
            CellClickAction action = DisplayLayout.Override.CellClickAction;
            if (action != CellClickAction.RowSelect && action != CellClickAction.CellSelect && cell == ActiveCell && !view.IsCurrentCellInEditMode)
                view.BeginEdit(action == CellClickAction.EditAndSelectText);
            Rectangle bounds = view.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            // A combo editor's own button sits at the cell's left edge (ButtonAlignment.Left) or left of the list's arrow.
            var combo = (cell.Editor ?? cell.Column.Editor) as EditorWithCombo;
            if (combo != null && combo.ButtonsRight.Count > 0 && cell.ValueListResolved != null && ShowsButton(cell))
            {
                int right = bounds.Width - ButtonWidth - 1;
                if (combo.ButtonAlignment == ButtonAlignment.Left ? e.X < ButtonWidth : e.X >= right - ButtonWidth && e.X < right)
                {
                    combo.ButtonsRight[0].PerformClick(cell);
                    RaiseCellEvent("ClickCellButton", cell);
                }
                else if (e.X >= right && cell.CanEnterEditMode && RaiseBeforeCellListDropDown(cell))
                {
                    ShowList(cell, cell.ValueListResolved);
                }
                return;
            }
            // A list-only cell (DropDownList/DropDownValidate) drops its list on a click anywhere in it.
            ColumnStyle style = cell.Style != ColumnStyle.Default ? cell.Style : cell.Column.Style;
            bool listOnly = cell.ValueListResolved != null && (style == ColumnStyle.DropDownList || style == ColumnStyle.DropDownValidate);
            if (!listOnly && (!ShowsButton(cell) || e.X < bounds.Width - ButtonWidth - 1))
                return;
            var editor = (cell.Editor ?? cell.Column.Editor) as EditorWithText;
            if (editor != null && editor.ButtonsRight.Count > 0)
            {
                foreach (EditorButton button in editor.ButtonsRight)
                {
                    var dropDownButton = button as DropDownEditorButton;
                    if (dropDownButton != null && dropDownButton.Control is UltraDropDownBase)
                        ShowList(cell, (UltraDropDownBase)dropDownButton.Control);
                    else
                        button.PerformClick(cell);
                    break;
                }
                RaiseCellEvent("ClickCellButton", cell);
            }
            else if (cell.Column.Style == ColumnStyle.EditButton && cell.ValueListResolved == null)
            {
                // The handler sets the cell's value; an open editor would write its old text back.
                view.EndEdit();
                RaiseCellEvent("ClickCellButton", cell);
            }
            else if (cell.ValueListResolved != null && cell.CanEnterEditMode && RaiseBeforeCellListDropDown(cell))
            {
                ShowList(cell, cell.ValueListResolved);
            }
        }

        private void View_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            UltraGridCell cell = CellAt(e.RowIndex, e.ColumnIndex);
            if (cell != null && cell.Column.Style == ColumnStyle.Button && !cell.Hidden)
                RaiseCellEvent("ClickCellButton", cell);
        }

        /// <summary>Drops a list of the value list's items below the cell; a pick sets the cell value.</summary>
        private void ShowList(UltraGridCell cell, IValueList list)
        {
            var items = new List<KeyValuePair<object, string>>();
            var lines = new List<string>();
            var valueList = list as ValueList;
            var dropDown = list as UltraDropDownBase;
            if (valueList != null)
            {
                foreach (ValueListItem item in valueList.ValueListItems)
                    items.Add(new KeyValuePair<object, string>(item.DataValue, item.ToString()));
            }
            else if (dropDown != null)
            {
                if (!dropDown.RaiseBeforeDropDown())
                    return;
                foreach (UltraGridRow row in dropDown.Rows.GetFilteredInNonGroupByRows())
                {
                    if (row.Hidden)
                        continue;
                    string text = Convert.ToString(dropDown.MemberValue(row, dropDown.DisplayMember));
                    items.Add(new KeyValuePair<object, string>(dropDown.MemberValue(row, dropDown.ValueMember), text));
                    // The drop-down's other shown columns follow the text (e.g. the region of a factor).
                    var parts = new List<string> { text };
                    foreach (UltraGridColumn column in row.Band.Columns)
                    {
                        if (!column.Hidden && !string.Equals(column.Key, dropDown.DisplayMember, StringComparison.OrdinalIgnoreCase))
                            parts.Add(row.Cells[column].Text);
                    }
                    lines.Add(string.Join("   ", parts).TrimEnd());
                }
            }
            var box = new ListBox { IntegralHeight = false, Font = view.Font, Width = Math.Max(120, view.CurrentCell != null ? view.CurrentCell.Size.Width : 120) };
            for (int i = 0; i < items.Count; i++)
            {
                string line = i < lines.Count ? lines[i] : items[i].Value;
                box.Items.Add(line);
                box.Width = Math.Max(box.Width, Math.Min(600, TextRenderer.MeasureText(line, box.Font).Width + 24));
            }
            // Room for every item (up to 200 pixels), and for two at least: Mono's list fails on a click in a one-line list.
            box.Height = Math.Min(200, Math.Max(2, items.Count) * Math.Max(box.ItemHeight, view.Font.Height + 2) + 4);
            var host = new ToolStripDropDown { Padding = Padding.Empty };
            host.Items.Add(new ToolStripControlHost(box) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false, Size = box.Size });
            box.Click += (sender, e) =>
            {
                int index = box.SelectedIndex;
                CloseDropDown(host);
                if (index < 0)
                    return;
                if (valueList != null)
                    valueList.SelectedItemIndex = index;
                else if (dropDown != null)
                    dropDown.ActiveRow = dropDown.SelectedRow = dropDown.FindRow(items[index].Key);
                // An open text editor shows the pick, so that leaving the cell keeps it.
                if (view.EditingControl != null)
                    view.EditingControl.Text = EditText = items[index].Value;
                SetCellValue(cell, items[index].Key, true);
                if (cell.Row == untouchedAddRow)
                    untouchedAddRow = null;
                RaiseCellEvent("CellListSelect", cell);
                RaiseCellEvent("AfterCellListCloseUp", cell);
            };
            host.Closed += (sender, e) =>
            {
                ListShown = false;
                view.Focus();
            };
            Rectangle r = view.GetCellDisplayRectangle(view.CurrentCell != null ? view.CurrentCell.ColumnIndex : 0, view.CurrentCell != null ? view.CurrentCell.RowIndex : 0, false);
            ListShown = true;
            host.Show(view, new Point(r.Left, r.Bottom));
        }

        /// <summary>With HeaderClickAction SortSingle/SortMulti a header click sorts by the column (again: reversed).</summary>
        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.ColumnIndex >= shownColumns.Count || view.IsCurrentCellInEditMode)
                return;
            HeaderClickAction action = DisplayLayout.Override.HeaderClickAction;
            if (action != HeaderClickAction.SortSingle && action != HeaderClickAction.SortMulti)
                return;
            UltraGridColumn column = shownColumns[e.ColumnIndex];
            bool descending = column.SortIndicator == SortIndicator.Ascending;
            if (action == HeaderClickAction.SortSingle || (ModifierKeys & Keys.Control) == 0)
                column.Band.SortedColumns.Clear();
            column.Band.SortedColumns.Add(column, descending);
        }

        private void View_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
            if (ActiveRow != null && ActiveRow.IsAddRow && shownRows.Contains(ActiveRow))
            {
                // Moving from the add row to the template line commits the add row first.
                if (view.CurrentCell == null || shownRows.IndexOf(ActiveRow) == view.CurrentCell.RowIndex || !ActiveRow.Update())
                    return;
            }
            UltraGridRow row = AddNewRow();
            if (row != null)
            {
                shownRows.Add(row);
                RaiseInitializeTemplateAddRow(row);
                untouchedAddRow = row;
                // The cell entered on the template line is the new row's active cell.
                if (view.CurrentCell != null && view.CurrentCell.RowIndex == shownRows.Count - 1)
                    ActiveCell = CellAt(view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex);
            }
        }

        private void View_CancelRowEdit(object sender, QuestionEventArgs e)
        {
            if (ActiveRow != null && ActiveRow.IsAddRow)
                ActiveRow.CancelUpdate();
        }

        private void View_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            e.Cancel = true;
            if (e.Row.Index < shownRows.Count)
            {
                UltraGridOverride own = DisplayLayout.Bands[0].OwnOverride;
                DefaultableBoolean allow = own != null && own.AllowDelete != DefaultableBoolean.Default ? own.AllowDelete : DisplayLayout.Override.AllowDelete;
                if (allow != DefaultableBoolean.False)
                    DeleteSelectedRows(true);
            }
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            // Only the user selects: not the grid syncing the view, nor the view selecting its first row as it makes its window.
            if (syncing || !view.Created)
                return;
            // A row the user selects is active, also the one where the view had put its current cell by itself.
            if (ActiveRow == null && view.CurrentCell != null)
                ActiveCell = CellAt(view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex);
            var chosen = new HashSet<UltraGridRow>();
            foreach (DataGridViewRow r in view.SelectedRows)
            {
                if (r.Index >= 0 && r.Index < shownRows.Count && shownRows[r.Index].ListObject != null)
                    chosen.Add(shownRows[r.Index]);
            }
            foreach (UltraGridRow row in Selected.Rows)
            {
                if (!chosen.Contains(row))
                    row.Selected = false;
            }
            foreach (UltraGridRow row in chosen)
                row.Selected = true;
        }

        #endregion
    }

    public partial class UltraCombo
    {
        private readonly ComboBox box;
        private readonly List<UltraGridRow> listed = new List<UltraGridRow>();
        private bool filling;

        public UltraCombo()
        {
            box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            Controls.Add(box);
            Height = box.Height;
            box.DropDown += (sender, e) => RaiseBeforeDropDown();
            box.SelectedIndexChanged += (sender, e) =>
            {
                if (!filling)
                    SelectedRow = box.SelectedIndex >= 0 && box.SelectedIndex < listed.Count ? listed[box.SelectedIndex] : null;
            };
        }

        /// <summary>Lists the rows' DisplayMember texts again.</summary>
        internal override void OnLayoutChanged()
        {
            if (box == null || IsUpdating)
                return;
            filling = true;
            try
            {
                box.Items.Clear();
                listed.Clear();
                foreach (UltraGridRow row in Rows.GetFilteredInNonGroupByRows())
                {
                    if (row.Hidden)
                        continue;
                    listed.Add(row);
                    box.Items.Add(Convert.ToString(MemberValue(row, DisplayMember)));
                }
                box.SelectedIndex = listed.IndexOf(SelectedRow);
            }
            finally
            {
                filling = false;
            }
        }

        private void ShowSelection()
        {
            if (box == null || filling)
                return;
            filling = true;
            try
            {
                box.SelectedIndex = listed.IndexOf(SelectedRow);
            }
            finally
            {
                filling = false;
            }
        }
    }
}
