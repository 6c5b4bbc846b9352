// Stand-in for the Infragistics.Win.UltraWinGrid grid controls (UltraGridBase, UltraGrid, UltraDropDown,
// UltraCombo): binding to DataTable/DataView/DataSet/IList, active row and cell, cell updates and the
// events around them. Written from this project's callers only: the members they use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.CalcEngine;
using Infragistics.Win.UltraWinCalcManager;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>What the grid, drop down and combo share: the layout, the binding and the rows.</summary>
    public class UltraGridBase : Control, ISupportInitialize
    {
        private readonly UltraGridLayout displayLayout;
        private readonly SelectedItems selected;
        private readonly List<RowsCollection> tracked = new List<RowsCollection>();
        private readonly HashSet<UltraGridRow> initializingRows = new HashSet<UltraGridRow>();
        private readonly HashSet<KeyValuePair<UltraGridRow, UltraGridColumn>> evaluating = new HashSet<KeyValuePair<UltraGridRow, UltraGridColumn>>();
        private object dataSource;
        private string dataMember = string.Empty;
        private IBindingList boundList;
        private RowsCollection rows;
        private UltraGridRow activeRow;
        private UltraGridCell activeCell;
        private UltraGridCell updatingCell;
        private bool updateCancelled;
        private bool initializing;
        private int updateDepth;

        public UltraGridBase()
        {
            displayLayout = new UltraGridLayout(this);
            selected = new SelectedItems(this);
        }

        #region Properties

        public UltraGridLayout DisplayLayout { get { return displayLayout; } }

        public RowsCollection Rows
        {
            get { return rows ?? (rows = new RowsCollection(new UltraGridBand(displayLayout, string.Empty, null, 0), null, null)); }
        }

        public SelectedItems Selected { get { return selected; } }

        private UltraCalcManager calcManager;

        /// <summary>Column formulas are computed only while the grid has a calc manager.</summary>
        public UltraCalcManager CalcManager
        {
            get { return calcManager; }
            set
            {
                calcManager = value;
                RecalculateFormulas();
                OnLayoutChanged();
            }
        }

        public UpdateMode UpdateMode { get; set; }

        /// <summary>
        /// This is only stored here, whereas the Infragistics grid uses it to decide whether its
        /// elements are drawn with the operating system's themes.
        /// </summary>
        public DefaultableBoolean UseOsThemes { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Bind();
            }
        }

        public string DataMember
        {
            get { return dataMember; }
            set
            {
                // The same member again (as an InitializeLayout handler may set it) does not rebind.
                if ((value ?? string.Empty) == dataMember)
                    return;
                dataMember = value ?? string.Empty;
                Bind();
            }
        }

        public UltraGridRow ActiveRow
        {
            get { return activeRow; }
            set { SetActiveRow(value); }
        }

        public UltraGridCell ActiveCell
        {
            get { return activeCell; }
            set { SetActiveCell(value); }
        }

        public UltraGridState CurrentState
        {
            get
            {
                UltraGridState state = UltraGridState.None;
                if (activeRow != null)
                {
                    state |= UltraGridState.Row;
                    if (activeRow.DataChanged && !IsUntouchedAddRow(activeRow))
                        state |= UltraGridState.RowDirty;
                    if (activeRow.IsAddRow)
                        state |= UltraGridState.AddRow | UltraGridState.InAddNew;
                }
                if (activeCell != null)
                    state |= UltraGridState.Cell;
                // An edit is that of the active cell: none is left once its row is gone.
                if (InEditMode && activeCell != null)
                    state |= UltraGridState.InEdit;
                if (ActiveCellChanged && activeCell != null)
                    state |= UltraGridState.CellChanged | UltraGridState.CellDataChanged | UltraGridState.ActiveCellHasDataChanges;
                return state;
            }
        }

        /// <summary>Set by the view while a cell is being edited.</summary>
        internal bool InEditMode { get; set; }

        /// <summary>The text in the active cell's editor while InEditMode.</summary>
        internal string EditText { get; set; }

        /// <summary>Set when a handler called CancelUpdate on the cell being edited.</summary>
        internal bool EditCancelled { get; set; }

        /// <summary>Set by the view when the edited text differs from the cell value.</summary>
        internal bool ActiveCellChanged { get; set; }

        /// <summary>True once InitializeLayout has run for the current data source.</summary>
        internal bool Initialized { get; private set; }

        /// <summary>While above zero, list change notifications caused by the grid itself are ignored.</summary>
        internal int SuspendListEvents { get; set; }

        #endregion

        #region Events

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event BeforeCellUpdateEventHandler BeforeCellUpdate;
        public event CellEventHandler AfterCellUpdate;
        public event CancelableCellEventHandler BeforeCellCancelUpdate;
        public event CellEventHandler AfterCellCancelUpdate;
        public event CancelableRowEventHandler BeforeRowUpdate;
        public event RowEventHandler AfterRowUpdate;
        public event CancelableRowEventHandler BeforeRowCancelUpdate;
        public event RowEventHandler AfterRowCancelUpdate;
        public event RowEventHandler AfterRowInsert;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        public event EventHandler AfterRowsDeleted;
        public event RowEventHandler BeforeRowActivate;
        public event EventHandler AfterRowActivate;
        public event CancelEventHandler BeforeCellDeactivate;
        public event CancelableCellEventHandler BeforeCellActivate;
        public event EventHandler AfterCellActivate;
        public event AfterSelectChangeEventHandler AfterSelectChange;
        public event ErrorEventHandler Error;

        #endregion

        #region Binding

        public void BeginInit()
        {
            initializing = true;
        }

        public void EndInit()
        {
            initializing = false;
            if (dataSource != null)
                Bind();
        }

        public void BeginUpdate()
        {
            updateDepth++;
        }

        public void EndUpdate()
        {
            if (updateDepth > 0 && --updateDepth == 0)
                OnLayoutChanged();
        }

        internal bool IsUpdating { get { return updateDepth > 0; } }

        /// <summary>
        /// Reads a look preset: the elements under DisplayLayout name its properties, a leaf's text is set
        /// through the property type's converter (invariant culture). Without the file (a host other than
        /// the program's folder) the layout stays as it is.
        /// </summary>
        public void ApplyPresetFromXml(string fileName, bool loadAsPreset)
        {
            if (!System.IO.File.Exists(fileName))
                return;
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(fileName);
            ApplyPresetElement(displayLayout, document.DocumentElement);
            OnLayoutChanged();
        }

        private static void ApplyPresetElement(object target, System.Xml.XmlElement element)
        {
            foreach (System.Xml.XmlElement child in element.SelectNodes("*"))
            {
                PropertyDescriptor property = TypeDescriptor.GetProperties(target)[child.Name];
                if (property == null)
                    continue;
                if (child.SelectSingleNode("*") != null)
                    ApplyPresetElement(property.GetValue(target), child);
                else
                    property.SetValue(target, property.Converter.ConvertFromInvariantString(child.InnerText));
            }
        }

        public void ApplyPresetFromXml(string fileName)
        {
            ApplyPresetFromXml(fileName, true);
        }

        private void Bind()
        {
            if (initializing)
                return;
            boundList = null;
            foreach (RowsCollection collection in tracked)
                collection.Detach();
            tracked.Clear();
            activeCell = null;
            activeRow = null;
            Selected.Rows.Clear();
            Initialized = false;
            displayLayout.Bands.Clear();

            IList list = ResolveList(dataSource, dataMember);
            if (list == null)
            {
                rows = null;
                OnColumnsChanged();
                return;
            }
            UltraGridBand band0 = displayLayout.Bands.Add(ListName(list), null);
            AddColumns(band0, list);
            DataTable table = TableOf(list);
            if (table != null)
                AddChildBands(band0, table);

            rows = new RowsCollection(band0, null, list);
            // The rows are there while the layout is initialized (a view may activate one of them); like the rows of
            // a bound grid they get their InitializeRow when first shown or read after the binding.
            Binding = true;
            try
            {
                rows.Load(false, true);
                if (InitializeLayout != null)
                    InitializeLayout(this, new InitializeLayoutEventArgs(displayLayout));
                Initialized = true;
                boundList = list as IBindingList;
                RecalculateFormulas();
            }
            finally
            {
                Binding = false;
            }
            OnColumnsChanged();
        }

        /// <summary>True while the grid binds its list.</summary>
        internal bool Binding { get; private set; }

        private static IList ResolveList(object source, string member)
        {
            if (source == null)
                return null;
            var ds = source as DataSet;
            if (ds != null)
            {
                if (string.IsNullOrEmpty(member))
                    return ds.Tables.Count > 0 ? ds.Tables[0].DefaultView : null;
                return ds.Tables.Contains(member) ? ds.Tables[member].DefaultView : ListBindingHelper.GetList(source, member) as IList;
            }
            var table = source as DataTable;
            if (table != null)
                return table.DefaultView;
            if (!string.IsNullOrEmpty(member))
                return ListBindingHelper.GetList(source, member) as IList;
            var listSource = source as IListSource;
            if (listSource != null)
                return listSource.GetList();
            var list = source as IList;
            if (list != null)
                return list;
            var enumerable = source as IEnumerable;
            return enumerable != null ? new ArrayList(new List<object>(Cast(enumerable))) : new ArrayList { source };
        }

        private static IEnumerable<object> Cast(IEnumerable items)
        {
            foreach (object item in items)
                yield return item;
        }

        private static DataTable TableOf(IList list)
        {
            var view = list as DataView;
            return view != null ? view.Table : null;
        }

        private static string ListName(IList list)
        {
            DataTable table = TableOf(list);
            return table != null ? table.TableName : ListBindingHelper.GetListName(list, null);
        }

        private static void AddColumns(UltraGridBand band, IList list)
        {
            foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(list))
            {
                // A list property is a child band, except a column of a table that holds lists as values.
                if (typeof(IList).IsAssignableFrom(property.PropertyType) && property.PropertyType != typeof(byte[])
                    && !(TableOf(list) != null && TableOf(list).Columns.Contains(property.Name)))
                    continue;
                band.Columns.AddBound(property);
                // A table's column shows its caption, as the grid shows it.
                if (TableOf(list) != null && TableOf(list).Columns.Contains(property.Name))
                    band.Columns[property.Name].Header.Caption = TableOf(list).Columns[property.Name].Caption;
            }
        }

        private void AddChildBands(UltraGridBand parent, DataTable table)
        {
            foreach (DataRelation relation in table.ChildRelations)
            {
                if (displayLayout.Bands.Exists(relation.RelationName))
                    continue;
                UltraGridBand band = displayLayout.Bands.Add(relation.RelationName, parent);
                band.Relation = relation;
                AddColumns(band, relation.ChildTable.DefaultView);
                AddChildBands(band, relation.ChildTable);
            }
        }

        internal IList GetChildList(UltraGridRow parentRow, UltraGridBand band)
        {
            var drv = parentRow.ListObject as DataRowView;
            return drv != null && band.Relation != null ? drv.CreateChildView(band.Relation) : null;
        }

        /// <summary>A bound list (top or child) changed outside the grid: re-initialize or rebuild its rows.</summary>
        internal void OnListChanged(RowsCollection collection, ListChangedEventArgs e)
        {
            if (SuspendListEvents > 0 || rows == null || !IsCurrent(collection.Band))
                return;
            IList list = collection.List;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemChanged:
                    if (e.NewIndex >= 0 && e.NewIndex < list.Count)
                    {
                        UltraGridRow row = collection.FindByItem(list[e.NewIndex]);
                        if (row == null)
                            break;
                        row.AfterListItemChanged();
                        RecalculateFormulas(row);
                        FireInitializeRow(row, true);
                        OnLayoutChanged();
                    }
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    break;
                default:
                    OnListReset(collection);
                    break;
            }
        }

        internal void Track(RowsCollection collection)
        {
            tracked.Add(collection);
        }

        private bool IsCurrent(UltraGridBand band)
        {
            foreach (UltraGridBand b in displayLayout.Bands)
            {
                if (b == band)
                    return true;
            }
            return false;
        }

        /// <summary>Rebuilds the rows after the list changed (new rows get InitializeRow).</summary>
        internal void OnListReset(RowsCollection collection)
        {
            if (rows == null)
                return;
            collection.Load(false);
            if (activeRow != null && activeRow.ParentCollection.IndexOf(activeRow) < 0)
            {
                activeRow = null;
                activeCell = null;
            }
            Selected.Rows.Purge();
            RecalculateFormulas();
            OnLayoutChanged();
        }

        #endregion

        #region Hooks for the view

        /// <summary>Columns were added or removed, or the data source changed.</summary>
        internal virtual void OnColumnsChanged()
        {
            OnLayoutChanged();
        }

        /// <summary>Ends the edit of the active cell, its text becoming the cell's value (the view's).</summary>
        internal virtual void EndEdit()
        {
        }

        /// <summary>Anything shown changed.</summary>
        internal virtual void OnLayoutChanged()
        {
        }

        internal void OnFilterChanged()
        {
            if (rows != null)
                rows.Sort();
            OnLayoutChanged();
        }

        internal virtual void OnSelectionChanged()
        {
            if (AfterSelectChange != null)
                AfterSelectChange(this, new AfterSelectChangeEventArgs(typeof(UltraGridRow)));
            OnLayoutChanged();
        }

        #endregion

        #region Rows, cells and their events

        internal void FireInitializeRow(UltraGridRow row, bool reInitialize)
        {
            if (InitializeRow == null || !initializingRows.Add(row))
                return;
            try
            {
                InitializeRow(this, new InitializeRowEventArgs(row, reInitialize));
            }
            finally
            {
                initializingRows.Remove(row);
            }
        }

        internal bool ResolveAllowUpdate(UltraGridBand band)
        {
            UltraGridOverride own = band.OwnOverride;
            if (own != null && own.AllowUpdate != DefaultableBoolean.Default)
                return own.AllowUpdate == DefaultableBoolean.True;
            return displayLayout.Override.AllowUpdate != DefaultableBoolean.False;
        }

        /// <summary>Sets a cell value: BeforeCellUpdate, write to the row, AfterCellUpdate, formulas, InitializeRow.</summary>
        internal void SetCellValue(UltraGridCell cell, object value, bool fromUser)
        {
            UltraGridColumn column = cell.Column;
            UltraGridRow row = cell.Row;
            if (value is DBNull || (value is string && ((string)value).Length == 0 && column.DataType != typeof(string)))
                value = null;
            if (value != null && column.IsBound)
                value = ConvertTo(value, column.DataType);
            object old = cell.Value;
            if (SameValue(old, value))
                return;

            var before = new BeforeCellUpdateEventArgs(cell, value ?? DBNull.Value);
            UltraGridCell outerCell = updatingCell;
            bool outerCancelled = updateCancelled;
            updatingCell = cell;
            updateCancelled = false;
            try
            {
                if (BeforeCellUpdate != null)
                    BeforeCellUpdate(this, before);
                if (before.Cancel || updateCancelled)
                    return;
            }
            finally
            {
                updatingCell = outerCell;
                updateCancelled = outerCancelled;
            }

            try
            {
                SuspendListEvents++;
                row.StoreValue(column, value, row == activeRow);
            }
            catch (Exception ex) when (fromUser)
            {
                OnDataError(ex, value, row, cell, DataErrorSource.CellUpdate);
                return;
            }
            finally
            {
                SuspendListEvents--;
            }

            if (AfterCellUpdate != null)
                AfterCellUpdate(this, new CellEventArgs(cell));
            RecalculateFormulas(row);
            if (!row.IsDeleted)
                FireInitializeRow(row, true);
            if (row.DataChanged && (UpdateMode == UpdateMode.OnCellChange || UpdateMode == UpdateMode.OnCellChangeOrLostFocus))
                row.Update();
            OnLayoutChanged();
        }

        internal void CancelCellUpdate(UltraGridCell cell)
        {
            if (cell == updatingCell)
            {
                updateCancelled = true;
                return;
            }
            if (cell == activeCell && InEditMode)
            {
                EditCancelled = true;
                return;
            }
            var before = new CancelableCellEventArgs(cell);
            if (BeforeCellCancelUpdate != null)
                BeforeCellCancelUpdate(this, before);
            if (before.Cancel)
                return;
            object original = cell.OriginalValue;
            if (!SameValue(original, cell.Value))
            {
                SuspendListEvents++;
                try
                {
                    cell.Row.StoreValue(cell.Column, original, false, false);
                }
                finally
                {
                    SuspendListEvents--;
                }
                RecalculateFormulas(cell.Row);
            }
            ActiveCellChanged = false;
            if (AfterCellCancelUpdate != null)
                AfterCellCancelUpdate(this, new CellEventArgs(cell));
            OnLayoutChanged();
        }

        private static object ConvertTo(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target == typeof(object) || target.IsInstanceOfType(value))
                return value;
            if (target.IsEnum)
                return value is string ? Enum.Parse(target, (string)value) : Enum.ToObject(target, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                return Convert.ChangeType(value, target, System.Globalization.CultureInfo.CurrentCulture);
            return value;
        }

        internal static bool SameValue(object a, object b)
        {
            if (a is DBNull)
                a = null;
            if (b is DBNull)
                b = null;
            if (a == null || b == null)
                return a == null && b == null;
            if (a.Equals(b))
                return true;
            double? x = FormulaExpression.ToNumber(a), y = FormulaExpression.ToNumber(b);
            return !(a is string) && !(b is string) && x.HasValue && y.HasValue && x.Value == y.Value;
        }

        /// <summary>Raises Error for a data error; false when a handler cancelled it.</summary>
        internal bool OnDataError(Exception exception, object invalidValue, UltraGridRow row, UltraGridCell cell, DataErrorSource source)
        {
            var args = new ErrorEventArgs(new DataErrorInfo(exception, invalidValue, row, cell, source), exception.Message);
            if (Error != null)
                Error(this, args);
            if (!args.Cancel && IsHandleCreated && Visible)
                MessageBox.Show(FindForm(), args.ErrorText, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return !args.Cancel;
        }

        internal void OnBeforeRowUpdate(CancelableRowEventArgs e)
        {
            if (BeforeRowUpdate != null)
                BeforeRowUpdate(this, e);
        }

        internal void OnAfterRowUpdate(RowEventArgs e)
        {
            if (AfterRowUpdate != null)
                AfterRowUpdate(this, e);
        }

        internal void OnBeforeRowCancelUpdate(CancelableRowEventArgs e)
        {
            if (BeforeRowCancelUpdate != null)
                BeforeRowCancelUpdate(this, e);
        }

        internal void OnAfterRowCancelUpdate(RowEventArgs e)
        {
            if (AfterRowCancelUpdate != null)
                AfterRowCancelUpdate(this, e);
        }

        /// <summary>Adds a new item to the bound list (or to a child band's rows) through the grid (the add row); raises AfterRowInsert.</summary>
        internal UltraGridRow AddNewRow(RowsCollection target = null)
        {
            var list = target == null ? boundList : target.List as IBindingList;
            if (list == null || !list.AllowNew)
                return null;
            object item;
            SuspendListEvents++;
            try
            {
                item = list.AddNew();
            }
            finally
            {
                SuspendListEvents--;
            }
            (target ?? rows).Load(false);
            UltraGridRow row = (target ?? rows).FindByItem(item);
            if (row == null)
                return null;
            row.MarkEditing();
            SetActiveRow(row);
            if (AfterRowInsert != null)
                AfterRowInsert(this, new RowEventArgs(row));
            return row;
        }

        internal bool DeleteRows(UltraGridRow[] toDelete, bool displayPrompt)
        {
            if (toDelete.Length == 0)
                return false;
            var args = new BeforeRowsDeletedEventArgs(toDelete, displayPrompt);
            if (BeforeRowsDeleted != null)
                BeforeRowsDeleted(this, args);
            if (args.Cancel)
                return false;
            if (displayPrompt && args.DisplayPromptMsg && IsHandleCreated
                && MessageBox.Show(FindForm(), "Delete " + toDelete.Length + " row(s)?", "Delete Rows", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            SuspendListEvents++;
            try
            {
                foreach (UltraGridRow row in toDelete)
                {
                    if (row == activeRow)
                    {
                        activeRow = null;
                        activeCell = null;
                    }
                    row.RemoveFromList();
                }
            }
            catch (Exception ex)
            {
                OnDataError(ex, null, toDelete[0], null, DataErrorSource.RowDelete);
                return false;
            }
            finally
            {
                SuspendListEvents--;
            }
            Selected.Rows.Purge();
            if (AfterRowsDeleted != null)
                AfterRowsDeleted(this, EventArgs.Empty);
            OnLayoutChanged();
            return true;
        }

        private void SetActiveRow(UltraGridRow row)
        {
            if (row == activeRow)
                return;
            if (BeforeRowActivate != null && row != null)
                BeforeRowActivate(this, new RowEventArgs(row));
            UltraGridRow previous = activeRow;
            if (activeCell != null && activeCell.Row != row)
                activeCell = null;
            activeRow = row;
            if (previous != null && previous.DataChanged && !previous.IsDeleted)
                CommitLeftRow(previous);
            if (AfterRowActivate != null)
                AfterRowActivate(this, EventArgs.Empty);
            OnLayoutChanged();
        }

        private void SetActiveCell(UltraGridCell cell)
        {
            if (cell == activeCell)
                return;
            if (activeCell != null && BeforeCellDeactivate != null)
            {
                var deactivate = new CancelEventArgs();
                BeforeCellDeactivate(this, deactivate);
                if (deactivate.Cancel)
                    return;
            }
            if (cell != null && BeforeCellActivate != null)
            {
                var activate = new CancelableCellEventArgs(cell);
                BeforeCellActivate(this, activate);
                if (activate.Cancel)
                    return;
            }
            if (cell != null)
                SetActiveRow(cell.Row);
            activeCell = cell;
            ActiveCellChanged = false;
            if (cell != null && AfterCellActivate != null)
                AfterCellActivate(this, EventArgs.Empty);
            OnLayoutChanged();
        }

        /// <summary>Commits the active row when the grid loses focus.</summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // The focus going to the grid's own drop-down list leaves nothing.
            if (activeRow != null && activeRow.DataChanged && !activeRow.IsDeleted && !ListShown)
                CommitLeftRow(activeRow);
        }

        /// <summary>A row being left is committed; an add row nothing was typed into is dropped.</summary>
        private void CommitLeftRow(UltraGridRow row)
        {
            if (IsUntouchedAddRow(row))
                row.CancelUpdate();
            else
                row.Update();
        }

        internal bool ListShown { get; set; }

        internal virtual bool IsUntouchedAddRow(UltraGridRow row)
        {
            return false;
        }

        #endregion

        #region Formulas

        /// <summary>The value of a formula cell; formulas run only while the grid has a calc manager.</summary>
        internal object EvaluateFormula(UltraGridRow row, UltraGridColumn column)
        {
            if (CalcManager == null)
                return column.IsBound ? column.Property.GetValue(row.ListObject) : null;
            var key = new KeyValuePair<UltraGridRow, UltraGridColumn>(row, column);
            UltraCalcValue result;
            if (!evaluating.Add(key))
            {
                result = UltraCalcValue.Error;
            }
            else
            {
                try
                {
                    if (column.CompiledFormula == null)
                        column.CompiledFormula = FormulaExpression.Parse(column.Formula);
                    result = new UltraCalcValue(column.CompiledFormula.Evaluate(name => Operand(row, name)));
                }
                catch (FormatException)
                {
                    result = UltraCalcValue.Error;
                }
                finally
                {
                    evaluating.Remove(key);
                }
            }
            if (column.FormulaValueConverter != null)
                return column.FormulaValueConverter.ConvertFromUltraCalcValue(result, column);
            if (result.IsError)
                return DBNull.Value;
            Type type = column.DataType;
            return type == typeof(decimal) ? (object)result.ToDecimal() : type == typeof(float) ? (object)(float)result.ToDouble() : result.ToDouble();
        }

        private UltraCalcValue Operand(UltraGridRow row, string name)
        {
            UltraGridColumn column = row.Band.Columns.Find(name);
            if (column == null)
                return UltraCalcValue.Error;
            object value = row.GetCellValue(column);
            if (column.FormulaValueConverter != null)
            {
                try
                {
                    return column.FormulaValueConverter.ConvertToUltraCalcValue(value, column);
                }
                catch (FormatException)
                {
                    return UltraCalcValue.Error;
                }
            }
            if (value is UltraCalcValue)
                return (UltraCalcValue)value;
            // An empty cell counts as 0, as in a spreadsheet.
            if (value == null || value is DBNull)
                return new UltraCalcValue(0d);
            double? d = FormulaExpression.ToNumber(value);
            return d.HasValue ? new UltraCalcValue(d.Value) : UltraCalcValue.Error;
        }

        /// <summary>Writes the results of formulas on bound columns into the rows' items.</summary>
        internal void RecalculateFormulas()
        {
            if (rows == null || CalcManager == null)
                return;
            foreach (UltraGridRow row in rows)
                RecalculateFormulas(row);
        }

        internal void RecalculateFormulas(UltraGridRow row)
        {
            if (CalcManager == null || row.IsDeleted)
                return;
            foreach (UltraGridColumn column in row.Band.Columns)
            {
                if (!column.IsBound || !column.HasFormula)
                    continue;
                object value = EvaluateFormula(row, column);
                object stored = column.Property.GetValue(row.ListObject);
                if (SameValue(stored, value))
                    continue;
                SuspendListEvents++;
                try
                {
                    row.StoreValue(column, value is DBNull ? null : ConvertTo(value, column.DataType), false, false);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException)
                {
                }
                finally
                {
                    SuspendListEvents--;
                }
            }
        }

        #endregion
    }

    /// <summary>The grid control.</summary>
    public partial class UltraGrid : UltraGridBase
    {
        public event CancelEventHandler BeforeEnterEditMode;
        public event EventHandler AfterEnterEditMode;
        public event BeforeExitEditModeEventHandler BeforeExitEditMode;
        public event EventHandler AfterExitEditMode;
        public event CellEventHandler CellChange;
        public event CellEventHandler CellListSelect;
        public event CellEventHandler AfterCellListCloseUp;
        public event CancelableCellEventHandler BeforeCellListDropDown;
        public event CellEventHandler ClickCellButton;
        public event ClickCellEventHandler ClickCell;
        public event CellDataErrorEventHandler CellDataError;
        public event InitializeTemplateAddRowEventHandler InitializeTemplateAddRow;
        public event UIElementEventHandler MouseEnterElement;
        public event UIElementEventHandler MouseLeaveElement;

        public void DeleteSelectedRows()
        {
            DeleteSelectedRows(true);
        }

        public void DeleteSelectedRows(bool displayPrompt)
        {
            var toDelete = new List<UltraGridRow>();
            foreach (UltraGridRow row in Selected.Rows)
                toDelete.Add(row);
            DeleteRows(toDelete.ToArray(), displayPrompt);
        }

        public bool PerformAction(UltraGridAction action)
        {
            RowsCollection list = ActiveRow != null ? ActiveRow.ParentCollection : Rows;
            int index = ActiveRow != null ? list.IndexOf(ActiveRow) : -1;
            switch (action)
            {
                case UltraGridAction.NextRow:
                    if (index + 1 >= list.Count)
                        return false;
                    ActivateKeepingColumn(list[index + 1]);
                    return true;
                case UltraGridAction.PrevRow:
                    if (index <= 0)
                        return false;
                    ActivateKeepingColumn(list[index - 1]);
                    return true;
                // Only NextRow and PrevRow move anything in this stub, and every other action
                // returns false without doing anything. The Infragistics grid also carries out its
                // other actions, such as entering or leaving edit mode and going to the first or
                // last row.
                default:
                    return false;
            }
        }

        private void ActivateKeepingColumn(UltraGridRow row)
        {
            if (ActiveCell != null)
                ActiveCell = row.Cells[ActiveCell.Column];
            else
                ActiveRow = row;
        }

        internal bool RaiseBeforeEnterEditMode()
        {
            var e = new CancelEventArgs();
            if (BeforeEnterEditMode != null)
                BeforeEnterEditMode(this, e);
            return !e.Cancel;
        }

        internal void RaiseAfterEnterEditMode()
        {
            if (AfterEnterEditMode != null)
                AfterEnterEditMode(this, EventArgs.Empty);
        }

        internal bool RaiseBeforeExitEditMode(bool forceExit, bool cancelling)
        {
            var e = new BeforeExitEditModeEventArgs(forceExit, cancelling);
            if (BeforeExitEditMode != null)
                BeforeExitEditMode(this, e);
            return !e.Cancel || forceExit;
        }

        internal void RaiseAfterExitEditMode()
        {
            if (AfterExitEditMode != null)
                AfterExitEditMode(this, EventArgs.Empty);
        }

        internal void RaiseCellEvent(string name, UltraGridCell cell)
        {
            CellEventHandler handler = name == "CellChange" ? CellChange : name == "CellListSelect" ? CellListSelect
                : name == "AfterCellListCloseUp" ? AfterCellListCloseUp : ClickCellButton;
            if (handler != null)
                handler(this, new CellEventArgs(cell));
        }

        internal bool RaiseBeforeCellListDropDown(UltraGridCell cell)
        {
            var e = new CancelableCellEventArgs(cell);
            if (BeforeCellListDropDown != null)
                BeforeCellListDropDown(this, e);
            return !e.Cancel;
        }

        internal void RaiseClickCell(UltraGridCell cell)
        {
            if (ClickCell != null)
                ClickCell(this, new ClickCellEventArgs(cell));
        }

        /// <summary>Raises CellDataError for text the cell cannot take; true when edit mode is to stay.</summary>
        internal bool RaiseCellDataError(bool forceExit, UltraGridCell cell, object text, Exception ex)
        {
            var e = new CellDataErrorEventArgs(forceExit);
            if (CellDataError != null)
                CellDataError(this, e);
            if (e.RaiseErrorEvent)
                OnDataError(ex, text, cell.Row, cell, DataErrorSource.CellUpdate);
            return e.StayInEditMode && !forceExit;
        }

        internal void RaiseInitializeTemplateAddRow(UltraGridRow row)
        {
            if (InitializeTemplateAddRow != null)
                InitializeTemplateAddRow(this, new InitializeTemplateAddRowEventArgs(row));
        }

        internal void RaiseMouseElement(bool enter, UIElement element)
        {
            UIElementEventHandler handler = enter ? MouseEnterElement : MouseLeaveElement;
            if (handler != null)
                handler(this, new UIElementEventArgs(element));
        }
    }

    /// <summary>A grid used as the drop-down list of a cell (or a combo): display and value members.</summary>
    public class UltraDropDownBase : UltraGridBase, IValueList
    {
        private UltraGridRow selectedRow;

        private string displayMember;

        public string DisplayMember { get { return displayMember; } set { displayMember = value; OnLayoutChanged(); } }
        public string ValueMember { get; set; }
        public Size PreferredDropDownSize { get; set; }

        public event CancelEventHandler BeforeDropDown;
        public event RowSelectedEventHandler RowSelected;

        public UltraGridRow SelectedRow
        {
            get { return selectedRow; }
            set
            {
                if (selectedRow == value)
                    return;
                selectedRow = value;
                OnRowSelected(value);
            }
        }

        public int SelectedItemIndex
        {
            get { return selectedRow == null ? -1 : Rows.IndexOf(selectedRow); }
            set { SelectedRow = value >= 0 && value < Rows.Count ? Rows[value] : null; }
        }

        /// <summary>The ValueMember value of the row at the index.</summary>
        public object GetValue(int index)
        {
            return index >= 0 && index < Rows.Count ? MemberValue(Rows[index], ValueMember) : null;
        }

        protected virtual void OnRowSelected(UltraGridRow row)
        {
            if (RowSelected != null)
                RowSelected(this, new RowSelectedEventArgs(row));
        }

        internal bool RaiseBeforeDropDown()
        {
            var e = new CancelEventArgs();
            if (BeforeDropDown != null)
                BeforeDropDown(this, e);
            return !e.Cancel;
        }

        internal object MemberValue(UltraGridRow row, string member)
        {
            if (string.IsNullOrEmpty(member) || !row.Band.Columns.Exists(member))
                return row.ListObject;
            return row.GetCellValue(row.Band.Columns[member]);
        }

        /// <summary>The row whose ValueMember value equals the value, or null.</summary>
        internal UltraGridRow FindRow(object value)
        {
            // An equal value first; the text of the value only when no row holds an equal one.
            foreach (UltraGridRow row in Rows)
            {
                if (SameValue(MemberValue(row, ValueMember), value))
                    return row;
            }
            foreach (UltraGridRow row in Rows)
            {
                if (Equals(Convert.ToString(MemberValue(row, ValueMember)), Convert.ToString(value)))
                    return row;
            }
            return null;
        }

        /// <summary>The DisplayMember text for a value (the value itself when no row matches).</summary>
        internal string GetText(object value)
        {
            if (value == null || value is DBNull)
                return string.Empty;
            UltraGridRow row = FindRow(value);
            object display = row != null ? MemberValue(row, DisplayMember) : value;
            return display == null || display is DBNull ? string.Empty : Convert.ToString(display);
        }
    }

    /// <summary>A hidden grid shown as the drop-down list of grid cells.</summary>
    public class UltraDropDown : UltraDropDownBase
    {
        public UltraDropDown()
        {
            Visible = false;
        }
    }

    public class UltraComboCheckedListSettings
    {
        public string CheckStateMember { get; set; }
    }

    /// <summary>A combo box over a bound list (shown in UltraWinGrid.View.cs).</summary>
    public partial class UltraCombo : UltraDropDownBase
    {
        private readonly UltraComboCheckedListSettings checkedListSettings = new UltraComboCheckedListSettings();

        public UltraComboStyle DropDownStyle { get; set; }
        public UltraComboCheckedListSettings CheckedListSettings { get { return checkedListSettings; } }

        public event EventHandler ValueChanged;

        public object Value
        {
            get { return SelectedRow == null ? null : MemberValue(SelectedRow, ValueMember); }
            set { SelectedRow = FindRow(value); }
        }

        protected override void OnRowSelected(UltraGridRow row)
        {
            base.OnRowSelected(row);
            Text = row == null ? string.Empty : GetText(Value);
            ShowSelection();
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
        }
    }
}
