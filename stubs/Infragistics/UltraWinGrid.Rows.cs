// Stand-in for the Infragistics.Win.UltraWinGrid rows and cells over the bound list,
// written from this project's callers only: the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    #region Rows

    /// <summary>The rows of one band under one parent row (or the top rows of the grid).</summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();
        private readonly Dictionary<object, UltraGridRow> byItem = new Dictionary<object, UltraGridRow>();
        private readonly HashSet<UltraGridRow> uninitialized = new HashSet<UltraGridRow>();

        internal RowsCollection(UltraGridBand band, UltraGridRow parentRow, IList list)
        {
            Band = band;
            ParentRow = parentRow;
            List = list;
            var bindingList = list as IBindingList;
            if (bindingList != null)
            {
                bindingList.ListChanged += OnListChanged;
                band.Layout.GridBase.Track(this);
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            Band.Layout.GridBase.OnListChanged(this, e);
        }

        /// <summary>Stops following the list (the grid was bound to another source).</summary>
        internal void Detach()
        {
            ((IBindingList)List).ListChanged -= OnListChanged;
        }

        public UltraGridBand Band { get; private set; }
        public UltraGridRow ParentRow { get; private set; }
        internal IList List { get; private set; }

        public int Count { get { return rows.Count; } }

        public UltraGridRow this[int index] { get { InitializePending(); return rows[index]; } }

        /// <summary>Rows built while the grid was bound or updating get their InitializeRow when they are first used after.</summary>
        private void InitializePending()
        {
            UltraGridBase grid = Band.Layout.GridBase;
            if (uninitialized.Count == 0 || grid.Binding || grid.IsUpdating)
                return;
            foreach (UltraGridRow row in rows.ToArray())
            {
                if (uninitialized.Remove(row))
                    grid.FireInitializeRow(row, false);
            }
        }

        public int IndexOf(UltraGridRow row)
        {
            return rows.IndexOf(row);
        }

        public int FilteredInRowCount { get { return GetFilteredInNonGroupByRows().Length; } }

        public UltraGridRow[] GetFilteredInNonGroupByRows()
        {
            InitializePending();
            return rows.FindAll(r => !r.IsFilteredOut).ToArray();
        }

        /// <summary>The filtered-in rows; with a group-by column, each run of one of its values under a group-by row.</summary>
        internal List<UltraGridRow> GetRowsWithGroupByRows()
        {
            var shown = new List<UltraGridRow>();
            UltraGridColumn column = Band.SortedColumns.GroupByColumn;
            UltraGridGroupByRow group = null;
            foreach (UltraGridRow row in GetFilteredInNonGroupByRows())
            {
                if (column != null && (group == null || !Equals(group.Value, row.GetCellValue(column))))
                    shown.Add(group = new UltraGridGroupByRow(this, row.GetCellValue(column)));
                if (group != null)
                    group.GroupedRows.Add(row);
                shown.Add(row);
            }
            return shown;
        }

        public void Refresh(RefreshRow action)
        {
            Refresh(action, false);
        }

        /// <summary>
        /// The recursive argument is ignored in this stub, and only ReloadData,
        /// RefreshDataAndSynchronize and FireInitializeRow touch the rows. In Infragistics, passing
        /// true for recursive also applies the refresh to the descendant rows.
        /// </summary>
        public void Refresh(RefreshRow action, bool recursive)
        {
            UltraGridBase grid = Band.Layout.GridBase;
            switch (action)
            {
                case RefreshRow.ReloadData:
                case RefreshRow.RefreshDataAndSynchronize:
                    Load(true);
                    break;
                case RefreshRow.FireInitializeRow:
                    foreach (UltraGridRow row in rows.ToArray())
                        grid.FireInitializeRow(row, true);
                    break;
            }
            grid.OnLayoutChanged();
        }

        /// <summary>
        /// Builds the rows from the list, keeping the row objects of items that stay. Rows built while the grid
        /// binds (binding) or is in BeginUpdate get their InitializeRow when first used.
        /// </summary>
        internal void Load(bool fireInitializeRow, bool binding = false)
        {
            var old = new Dictionary<object, UltraGridRow>(byItem);
            rows.Clear();
            byItem.Clear();
            var created = new HashSet<UltraGridRow>();
            if (List != null)
            {
                foreach (object item in List)
                {
                    object key = KeyOf(item);
                    UltraGridRow row;
                    if (old.TryGetValue(key, out row))
                    {
                        row.ListObject = item;
                        if (uninitialized.Remove(row))
                            created.Add(row);
                    }
                    else
                        created.Add(row = new UltraGridRow(this, item));
                    rows.Add(row);
                    byItem[key] = row;
                }
            }
            Sort();
            UltraGridBase grid = Band.Layout.GridBase;
            if (binding || grid.IsUpdating)
            {
                uninitialized.UnionWith(created);
                return;
            }
            foreach (UltraGridRow row in rows.ToArray())
            {
                if (fireInitializeRow || created.Contains(row))
                    grid.FireInitializeRow(row, !created.Contains(row));
            }
        }

        internal static object KeyOf(object item)
        {
            var drv = item as DataRowView;
            return drv != null ? drv.Row : item;
        }

        internal UltraGridRow FindByItem(object item)
        {
            UltraGridRow row;
            return item != null && byItem.TryGetValue(KeyOf(item), out row) ? row : null;
        }

        internal void Sort()
        {
            if (Band.SortedColumns.Count == 0)
                return;
            var order = new Dictionary<UltraGridRow, int>();
            for (int i = 0; i < rows.Count; i++)
                order[rows[i]] = i;
            // A row still being added is not sorted with the others; it stays last.
            List<UltraGridRow> adding = rows.FindAll(r => r.IsAddRow);
            rows.RemoveAll(r => r.IsAddRow);
            rows.Sort((x, y) =>
            {
                int c = Band.SortedColumns.Compare(x, y);
                return c != 0 ? c : order[x].CompareTo(order[y]);
            });
            rows.AddRange(adding);
        }

        internal void Remove(UltraGridRow row)
        {
            rows.Remove(row);
            byItem.Remove(KeyOf(row.ListObject));
        }

        public IEnumerator<UltraGridRow> GetEnumerator()
        {
            InitializePending();
            return ((IEnumerable<UltraGridRow>)rows.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraGridChildBand
    {
        private RowsCollection rows;

        internal UltraGridChildBand(UltraGridRow parentRow, UltraGridBand band)
        {
            ParentRow = parentRow;
            Band = band;
        }

        public UltraGridRow ParentRow { get; private set; }
        public UltraGridBand Band { get; private set; }
        public string Key { get { return Band.Key; } }

        public RowsCollection Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new RowsCollection(Band, ParentRow, Band.Layout.GridBase.GetChildList(ParentRow, Band));
                    rows.Load(false);
                }
                return rows;
            }
        }
    }

    public class ChildBandsCollection : IEnumerable
    {
        private readonly List<UltraGridChildBand> childBands = new List<UltraGridChildBand>();

        internal ChildBandsCollection(UltraGridRow row)
        {
            foreach (UltraGridBand band in row.Band.Layout.Bands)
            {
                if (band.ParentBand == row.Band)
                    childBands.Add(new UltraGridChildBand(row, band));
            }
        }

        public int Count { get { return childBands.Count; } }

        public UltraGridChildBand this[int index] { get { return childBands[index]; } }

        public UltraGridChildBand this[string key] { get { return childBands.Find(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase)); } }

        public IEnumerator GetEnumerator()
        {
            return childBands.GetEnumerator();
        }
    }

    public class GridItemBase
    {
        public virtual UltraGridBand Band { get { return null; } }
    }

    /// <summary>A row of the grid over one item of the bound list.</summary>
    public class UltraGridRow : GridItemBase
    {
        private readonly Dictionary<UltraGridColumn, object> unboundValues = new Dictionary<UltraGridColumn, object>();
        private readonly Dictionary<UltraGridColumn, object> originalValues = new Dictionary<UltraGridColumn, object>();
        private CellsCollection cells;
        private ChildBandsCollection childBands;
        private Appearance appearance, cellAppearance;
        private bool selected;
        private bool deleted;
        private bool editing;
        private bool changed;

        internal UltraGridRow(RowsCollection parentCollection, object listObject)
        {
            ParentCollection = parentCollection;
            ListObject = listObject;
            Expanded = true;
        }

        public override UltraGridBand Band { get { return ParentCollection.Band; } }
        public RowsCollection ParentCollection { get; private set; }
        public UltraGridRow ParentRow { get { return ParentCollection.ParentRow; } }
        public object ListObject { get; internal set; }
        public int Index { get { return ParentCollection.IndexOf(this); } }
        public CellsCollection Cells { get { return cells ?? (cells = new CellsCollection(this)); } }
        public ChildBandsCollection ChildBands { get { return childBands ?? (childBands = new ChildBandsCollection(this)); } }
        public bool Hidden { get; set; }
        public bool Fixed { get; set; }
        public bool Expanded { get; set; }
        public bool IsExpanded { get { return Expanded; } }
        public Activation Activation { get; set; }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
        public Appearance CellAppearance { get { return cellAppearance ?? (cellAppearance = new Appearance()); } set { cellAppearance = value; } }

        internal UltraGridBase Grid { get { return Band.Layout.GridBase; } }

        /// <summary>True while the row holds changes not yet committed by Update().</summary>
        public bool DataChanged { get { return changed; } }

        public bool IsAddRow
        {
            get
            {
                var drv = ListObject as DataRowView;
                return drv != null && drv.IsNew;
            }
        }

        public bool IsDeleted
        {
            get
            {
                var drv = ListObject as DataRowView;
                return deleted || (drv != null && (drv.Row.RowState == DataRowState.Deleted || (drv.Row.RowState == DataRowState.Detached && !drv.IsNew)));
            }
        }

        internal bool IsFilteredOut { get { return !Band.ColumnFilters.Matches(this); } }

        public bool Selected
        {
            get { return selected; }
            set
            {
                if (selected == value)
                    return;
                selected = value;
                Grid.Selected.Rows.SetSelected(this, value);
            }
        }

        public void Activate()
        {
            Grid.ActiveRow = this;
        }

        public bool HasChild()
        {
            foreach (UltraGridChildBand child in ChildBands)
            {
                if (child.Rows.Count > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// This stub ignores excludeHidden, so hidden child rows still count. In Infragistics,
        /// passing true leaves hidden rows out when deciding whether the row has children.
        /// </summary>
        public bool HasChild(bool excludeHidden)
        {
            return HasChild();
        }

        public void ExpandAll()
        {
            Expanded = true;
            foreach (UltraGridChildBand child in ChildBands)
            {
                foreach (UltraGridRow row in child.Rows)
                    row.ExpandAll();
            }
            Grid.OnLayoutChanged();
        }

        public void CollapseAll()
        {
            Expanded = false;
            foreach (UltraGridChildBand child in ChildBands)
            {
                foreach (UltraGridRow row in child.Rows)
                    row.CollapseAll();
            }
            Grid.OnLayoutChanged();
        }

        public void Refresh()
        {
            Refresh(RefreshRow.RefreshDisplay);
        }

        public void Refresh(RefreshRow action)
        {
            if (action == RefreshRow.FireInitializeRow || action == RefreshRow.ReloadData)
                Grid.FireInitializeRow(this, true);
            Grid.OnLayoutChanged();
        }

        public void RefreshSortPosition()
        {
            ParentCollection.Sort();
            Grid.OnLayoutChanged();
        }

        public object GetCellValue(UltraGridColumn column)
        {
            if (column.HasFormula)
                return Grid.EvaluateFormula(this, column);
            if (column.IsBound)
                return column.Property.GetValue(ListObject) ?? (ListObject is DataRowView ? DBNull.Value : null);
            object value;
            return unboundValues.TryGetValue(column, out value) ? value : column.DefaultCellValue;
        }

        public object GetCellValue(string key)
        {
            return GetCellValue(Band.Columns[key]);
        }

        internal object GetOriginalValue(UltraGridColumn column)
        {
            object value;
            return originalValues.TryGetValue(column, out value) ? value : GetCellValue(column);
        }

        /// <summary>
        /// Writes a value to the row without events. On the active row (edit) or while the item is already in
        /// edit, the list item is put in edit and committed by Update(); other rows take the value at once.
        /// Either way the row counts as changed (DataChanged) until Update() or CancelUpdate(), unless the
        /// write is the grid's own (a formula result, track false).
        /// </summary>
        internal void StoreValue(UltraGridColumn column, object value, bool edit, bool track = true)
        {
            if (!column.IsBound)
            {
                unboundValues[column] = value;
                return;
            }
            var drv = ListObject as DataRowView;
            if (value == null && drv != null)
                value = DBNull.Value;
            if (track && !originalValues.ContainsKey(column))
                originalValues[column] = GetCellValue(column);
            var editable = ListObject as IEditableObject;
            if (!editing && edit && editable != null)
            {
                editable.BeginEdit();
                editing = true;
            }
            if (editing)
                column.Property.SetValue(ListObject, value);
            else if (drv != null)
                drv.Row[column.Key] = value;
            else
                column.Property.SetValue(ListObject, value);
            if (track)
                changed = true;
        }

        /// <summary>A new item from the list's AddNew is in edit until Update().</summary>
        internal void MarkEditing()
        {
            editing = true;
            changed = true;
        }

        /// <summary>Commits the row's changes to the list (BeforeRowUpdate / AfterRowUpdate).</summary>
        public bool Update()
        {
            // The text being edited in the row's active cell is part of the row's changes.
            if (Grid.InEditMode && Grid.ActiveRow == this)
                Grid.EndEdit();
            if (!DataChanged)
                return true;
            var args = new CancelableRowEventArgs(this);
            Grid.OnBeforeRowUpdate(args);
            if (args.Cancel)
                return false;
            bool wasNew = IsAddRow;
            try
            {
                Grid.SuspendListEvents++;
                var editable = ListObject as IEditableObject;
                if (editing && editable != null)
                    editable.EndEdit();
            }
            catch (Exception ex)
            {
                if (!Grid.OnDataError(ex, null, this, null, wasNew ? DataErrorSource.RowAdd : DataErrorSource.RowUpdate))
                    return false;
                CancelUpdate();
                return false;
            }
            finally
            {
                Grid.SuspendListEvents--;
            }
            editing = false;
            changed = false;
            originalValues.Clear();
            if (wasNew)
            {
                // The child rows follow the committed row's key now, not the key it had while it was added.
                childBands = null;
                Grid.OnListReset(ParentCollection);
            }
            Grid.OnAfterRowUpdate(new RowEventArgs(this));
            return true;
        }

        /// <summary>Drops the row's uncommitted changes (BeforeRowCancelUpdate / AfterRowCancelUpdate).</summary>
        public void CancelUpdate()
        {
            if (!DataChanged)
                return;
            var args = new CancelableRowEventArgs(this);
            Grid.OnBeforeRowCancelUpdate(args);
            if (args.Cancel)
                return;
            bool isNew = IsAddRow;
            Grid.SuspendListEvents++;
            try
            {
                var editable = ListObject as IEditableObject;
                if (editing && editable != null)
                {
                    editable.CancelEdit();
                }
                else
                {
                    foreach (KeyValuePair<UltraGridColumn, object> original in originalValues)
                        StoreValue(original.Key, original.Value, false, false);
                }
            }
            finally
            {
                Grid.SuspendListEvents--;
            }
            editing = false;
            changed = false;
            originalValues.Clear();
            if (isNew)
                Grid.OnListReset(ParentCollection);
            else
                Grid.RecalculateFormulas(this);
            Grid.OnAfterRowCancelUpdate(new RowEventArgs(this));
        }

        public bool Delete()
        {
            return Delete(true);
        }

        public bool Delete(bool displayPrompt)
        {
            return Grid.DeleteRows(new[] { this }, displayPrompt);
        }

        /// <summary>Removes the list item; called by the grid after BeforeRowsDeleted.</summary>
        internal void RemoveFromList()
        {
            var editable = ListObject as IEditableObject;
            if (editing && editable != null)
                editable.CancelEdit();
            editing = false;
            changed = false;
            var drv = ListObject as DataRowView;
            if (drv != null)
                drv.Delete();
            else if (ParentCollection.List != null && !ParentCollection.List.IsReadOnly && !ParentCollection.List.IsFixedSize)
                ParentCollection.List.Remove(ListObject);
            deleted = true;
            ParentCollection.Remove(this);
        }

        internal void AfterListItemChanged()
        {
            if (!changed)
                originalValues.Clear();
        }
    }

    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(RowsCollection parentCollection, object value)
            : base(parentCollection, null)
        {
            Value = value;
        }

        public object Value { get; private set; }

        internal readonly List<UltraGridRow> GroupedRows = new List<UltraGridRow>();

        /// <summary>The layout's GroupByRowDescriptionMask with [value] and [count] filled in.</summary>
        internal string Description
        {
            get
            {
                string mask = Band.Layout.Override.GroupByRowDescriptionMask ?? "[value]";
                return mask.Replace("[value]", Convert.ToString(Value)).Replace("[count]", GroupedRows.Count.ToString(CultureInfo.CurrentCulture));
            }
        }
    }

    public class SelectedRowsCollection : IEnumerable
    {
        private readonly List<UltraGridRow> rows = new List<UltraGridRow>();
        private readonly UltraGridBase grid;

        internal SelectedRowsCollection(UltraGridBase grid)
        {
            this.grid = grid;
        }

        public int Count { get { return rows.Count; } }

        public UltraGridRow this[int index] { get { return rows[index]; } }

        public void Add(UltraGridRow row)
        {
            row.Selected = true;
        }

        public void Clear()
        {
            foreach (UltraGridRow row in rows.ToArray())
                row.Selected = false;
        }

        internal void SetSelected(UltraGridRow row, bool selected)
        {
            if (selected && !rows.Contains(row))
                rows.Add(row);
            else if (!selected)
                rows.Remove(row);
            grid.OnSelectionChanged();
        }

        internal void Purge()
        {
            rows.RemoveAll(r => r.IsDeleted);
        }

        public IEnumerator GetEnumerator()
        {
            return rows.ToArray().GetEnumerator();
        }
    }

    public class SelectedItems
    {
        private readonly SelectedRowsCollection rows;

        internal SelectedItems(UltraGridBase grid)
        {
            rows = new SelectedRowsCollection(grid);
        }

        public SelectedRowsCollection Rows { get { return rows; } }
    }

    #endregion

    #region Cells

    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();
        private readonly UltraGridRow row;

        internal CellsCollection(UltraGridRow row)
        {
            this.row = row;
        }

        public int Count { get { return row.Band.Columns.Count; } }

        public UltraGridCell this[int index] { get { return this[row.Band.Columns[index]]; } }

        public UltraGridCell this[string key] { get { return this[row.Band.Columns[key]]; } }

        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                UltraGridCell cell;
                if (!cells.TryGetValue(column, out cell))
                    cells[column] = cell = new UltraGridCell(row, column);
                return cell;
            }
        }

        public bool Exists(string key)
        {
            return row.Band.Columns.Exists(key);
        }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (UltraGridColumn column in row.Band.Columns)
                yield return this[column];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraGridCell : GridItemBase
    {
        private Appearance appearance, buttonAppearance;
        private Activation? activation;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }
        public override UltraGridBand Band { get { return Row.Band; } }

        /// <summary>The value; a set writes through to the bound item and raises Before/AfterCellUpdate.</summary>
        public object Value
        {
            get { return Row.GetCellValue(Column); }
            set { Row.Grid.SetCellValue(this, value, false); }
        }

        /// <summary>
        /// This stub ignores storeInUndo and keeps no undo history. In Infragistics, passing true
        /// records the change so it can be undone.
        /// </summary>
        public void SetValue(object value, bool storeInUndo)
        {
            Row.Grid.SetCellValue(this, value, false);
        }

        public object OriginalValue { get { return Row.GetOriginalValue(Column); } }

        /// <summary>The value as shown: the value-list text or the value in the column's Format.</summary>
        public string Text
        {
            get
            {
                if (IsEditing)
                    return Row.Grid.EditText ?? string.Empty;
                object value = Value;
                EmbeddableEditorBase editor = Editor ?? Column.Editor;
                if (editor != null && editor.DataFilter != null && value != null)
                {
                    var args = new EditorDataFilterConvertArgs(ConversionDirection.OwnerToEditor, this, value);
                    object shown = editor.DataFilter.Convert(args);
                    if (args.Handled)
                        return Convert.ToString(shown, CultureInfo.CurrentCulture);
                }
                IValueList list = ValueListResolved;
                if (list is ValueList)
                    return ((ValueList)list).GetText(value);
                if (list is UltraDropDownBase)
                    return ((UltraDropDownBase)list).GetText(value);
                if (value == null || value is DBNull)
                    return string.Empty;
                var formattable = value as IFormattable;
                if (formattable != null && !string.IsNullOrEmpty(Column.Format))
                    return formattable.ToString(Column.Format, CultureInfo.CurrentCulture);
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        public Activation Activation { get { return activation ?? Row.Activation; } set { activation = value; Row.Grid.OnLayoutChanged(); } }

        public bool Activated
        {
            get { return Row.Grid.ActiveCell == this; }
            set
            {
                if (value)
                    Activate();
                else if (Activated)
                    Row.Grid.ActiveCell = null;
            }
        }

        public void Activate()
        {
            Row.Grid.ActiveCell = this;
        }

        public bool CanEnterEditMode
        {
            get
            {
                return Activation == Activation.AllowEdit && Column.CellActivation == Activation.AllowEdit
                    && !Column.HasFormula && Row.Grid.ResolveAllowUpdate(Band);
            }
        }

        /// <summary>Undoes the pending change of this cell (also inside BeforeCellUpdate).</summary>
        public void CancelUpdate()
        {
            Row.Grid.CancelCellUpdate(this);
        }

        public IValueList ValueList { get; set; }
        public IValueList ValueListResolved { get { return ValueList ?? Column.ValueList; } }
        public EmbeddableEditorBase Editor { get; set; }

        public EmbeddableEditorBase EditorResolved
        {
            get
            {
                EmbeddableEditorBase editor = Editor ?? Column.Editor ?? (Column.Editor = new EditorWithText());
                editor.IsInEditMode = IsEditing;
                // While editing, the text's value (a list item's data value, a number) where the text has one.
                object parsed;
                editor.Value = !IsEditing ? Value : UltraGrid.Parse(this, Row.Grid.EditText, out parsed) == null ? parsed : Row.Grid.EditText;
                return editor;
            }
        }

        public bool Hidden { get; set; }
        public object Tag { get; set; }
        public int SelLength { get; set; }
        public ColumnStyle Style { get; set; }
        public string ToolTipText { get; set; }
        public Appearance Appearance { get { return appearance ?? (appearance = new Appearance()); } set { appearance = value; } }
        public Appearance ButtonAppearance { get { return buttonAppearance ?? (buttonAppearance = new Appearance()); } set { buttonAppearance = value; } }

        internal bool HasAppearance { get { return appearance != null; } }

        /// <summary>The image of the cell's button: its own ButtonAppearance, else the column's.</summary>
        internal Image ButtonImage
        {
            get { return (buttonAppearance != null ? buttonAppearance.Image as Image : null) ?? Column.CellButtonAppearance.Image as Image; }
        }

        /// <summary>True while this cell is the one being edited on screen.</summary>
        internal bool IsEditing { get { return Row.Grid.InEditMode && Row.Grid.ActiveCell == this; } }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>The surface element of a cell, handed to the mouse enter/leave element events.</summary>
    public class CellUIElement : UIElement
    {
        private readonly UltraGridCell cell;

        internal CellUIElement(UltraGridCell cell)
        {
            this.cell = cell;
        }

        public override object GetContext(Type type)
        {
            return type == null || type.IsInstanceOfType(cell) ? cell : null;
        }
    }

    #endregion
}
