// Stand-in for the Infragistics.Win.UltraWinGrid enums, event arguments and delegates,
// written from this project's callers only: the values and members they use.
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    #region Enums

    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public enum AllowAddNew { Default, No, Yes, TemplateOnTop, TemplateOnBottom, FixedAddRowOnTop, FixedAddRowOnBottom }

    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }

    public enum AllowColSizing { Default, None, Free, Synchronized }

    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }

    public enum AllowGroupMoving { Default, NotAllowed, WithinBand }

    public enum AllowGroupSwapping { Default, NotAllowed, WithinBand }

    public enum AllowMultiCellOperation { Default, None, All }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    /// <summary>When cell buttons show; the code spells OnCellActivate two ways.</summary>
    public enum ButtonDisplayStyle { Default, Always, OnCellActivate, OnCellActivation = OnCellActivate, OnMouseEnter, OnRowActivate }

    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }

    public enum ColumnAutoSizeMode { Default, None, VisibleRows, AllRowsInBand, Fill, SmartSkip }

    public enum ColumnStyle { Default, Edit, EditButton, Button, DropDown, DropDownList, DropDownValidate, CheckBox }

    public enum DataErrorSource { Unspecified, CellUpdate, RowUpdate, RowAdd, RowDelete }

    public enum ErrorType { Generic, Data, MultiCellOperation }

    public enum FilterComparisionOperator { Equals, NotEquals, Contains, StartsWith, Like }

    public enum FilterLogicalOperator { And, Or }

    public enum FixedRowSortOrder { Default, Sorted, DisplayOrder }

    public enum FixedRowStyle { Default, Top, Bottom }

    public enum GridRowType { DataRow, GroupByRow }

    public enum GroupBySummaryDisplayStyle { Default, Text, SummaryCells }

    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }

    public enum MergedCellStyle { Default, Never, Always, OnlyWhenSorted }

    public enum MultiCellOperation { Copy, Cut, Paste, Delete }

    public enum PerformAutoSizeType { None, VisibleRows, AllRowsInBand }

    public enum RefreshRow { RefreshDisplay, FireInitializeRow, ReloadData, RefreshDataAndSynchronize }

    public enum RowLayoutStyle { None, ColumnLayout, GroupLayout }

    /// <summary>Row sizing; the code spells Synchronized two ways.</summary>
    public enum RowSizing { Default, Fixed, Free, Sychronized, Synchronized = Sychronized, AutoFixed, AutoFree, AutoFreeForm }

    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }

    public enum ScrollStyle { Default, Immediate, Deferred }

    [Flags]
    public enum Scrollbars { None = 0, Horizontal = 1, Vertical = 2, Both = 3, Automatic = 4 }

    public enum SelectType { Default, None, Single, Extended, ExtendedAutoDrag }

    public enum SortIndicator { None, Ascending, Descending, Disabled }

    [Flags]
    public enum SummaryDisplayAreas { None = 0, Bottom = 1, BottomFixed = 2, GroupByRowsFooter = 4, InGroupByRows = 8, HideDataRowFooters = 16 }

    public enum SummaryPosition { UseSummaryPositionColumn, Left, Center, Right }

    public enum SummaryType { Sum, Average, Count, Minimum, Maximum, Formula, Custom }

    /// <summary>Data error display; the code spells RowsAndCells two ways.</summary>
    public enum SupportDataErrorInfo { None, RowsOnly, CellsOnly, RowsAndCells, CellsAndRows = RowsAndCells }

    public enum UltraComboStyle { DropDown, DropDownList }

    public enum UltraGridAction { NextRow, PrevRow, ExitEditMode, EnterEditMode }

    /// <summary>State flags of the grid; kept in the low bits.</summary>
    [Flags]
    public enum UltraGridState
    {
        None = 0,
        Row = 1,
        Cell = 2,
        InEdit = 4,
        RowDirty = 8,
        AddRow = 16,
        InAddNew = 32,
        CellChanged = 64,
        CellDataChanged = 128,
        ActiveCellHasDataChanges = 256
    }

    public enum UpdateMode { OnRowChangeOrLostFocus, OnCellChangeOrLostFocus, OnUpdate, OnRowChange, OnCellChange }

    public enum ViewStyle { SingleBand, MultiBand }

    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }

    #endregion

    #region Event arguments and delegates

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout)
        {
            Layout = layout;
        }

        public UltraGridLayout Layout { get; private set; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize)
        {
            Row = row;
            ReInitialize = reInitialize;
        }

        public UltraGridRow Row { get; private set; }
        public bool ReInitialize { get; private set; }
    }

    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);

    public class InitializeTemplateAddRowEventArgs : EventArgs
    {
        public InitializeTemplateAddRowEventArgs(UltraGridRow templateAddRow)
        {
            TemplateAddRow = templateAddRow;
        }

        public UltraGridRow TemplateAddRow { get; private set; }
    }

    public delegate void InitializeTemplateAddRowEventHandler(object sender, InitializeTemplateAddRowEventArgs e);

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);

    public class ClickCellEventArgs : EventArgs
    {
        public ClickCellEventArgs(UltraGridCell cell)
        {
            Cell = cell;
        }

        public UltraGridCell Cell { get; private set; }
    }

    public delegate void ClickCellEventHandler(object sender, ClickCellEventArgs e);

    public class BeforeCellUpdateEventArgs : CancelEventArgs
    {
        public BeforeCellUpdateEventArgs(UltraGridCell cell, object newValue)
        {
            Cell = cell;
            NewValue = newValue;
        }

        public UltraGridCell Cell { get; private set; }
        public object NewValue { get; private set; }
    }

    public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

    public class BeforeExitEditModeEventArgs : CancelEventArgs
    {
        public BeforeExitEditModeEventArgs(bool forceExit, bool cancellingEditOperation)
        {
            ForceExit = forceExit;
            CancellingEditOperation = cancellingEditOperation;
        }

        public bool ForceExit { get; private set; }
        public bool CancellingEditOperation { get; private set; }
    }

    public delegate void BeforeExitEditModeEventHandler(object sender, BeforeExitEditModeEventArgs e);

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class CancelableRowEventArgs : CancelEventArgs
    {
        public CancelableRowEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public delegate void CancelableRowEventHandler(object sender, CancelableRowEventArgs e);

    public class RowSelectedEventArgs : EventArgs
    {
        public RowSelectedEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public delegate void RowSelectedEventHandler(object sender, RowSelectedEventArgs e);

    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg)
        {
            Rows = rows;
            DisplayPromptMsg = displayPromptMsg;
        }

        public UltraGridRow[] Rows { get; private set; }
        public bool DisplayPromptMsg { get; set; }
    }

    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);

    public class AfterSelectChangeEventArgs : EventArgs
    {
        public AfterSelectChangeEventArgs(Type type)
        {
            Type = type;
        }

        /// <summary>The type of item whose selection changed (e.g. UltraGridRow).</summary>
        public Type Type { get; private set; }
    }

    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);

    public class CellDataErrorEventArgs : EventArgs
    {
        public CellDataErrorEventArgs(bool forceExit)
        {
            ForceExit = forceExit;
            RaiseErrorEvent = true;
            StayInEditMode = true;
        }

        public bool ForceExit { get; private set; }
        public bool RaiseErrorEvent { get; set; }
        public bool StayInEditMode { get; set; }
    }

    public delegate void CellDataErrorEventHandler(object sender, CellDataErrorEventArgs e);

    public class DataErrorInfo
    {
        public DataErrorInfo(Exception exception, object invalidValue, UltraGridRow row, UltraGridCell cell, DataErrorSource source)
        {
            Exception = exception;
            InvalidValue = invalidValue;
            Row = row;
            Cell = cell;
            Source = source;
        }

        public Exception Exception { get; private set; }
        public object InvalidValue { get; private set; }
        public UltraGridRow Row { get; private set; }
        public UltraGridCell Cell { get; private set; }
        public DataErrorSource Source { get; private set; }
    }

    public class MultiCellOperationErrorInfo
    {
        public enum ErrorAction { Continue, Stop, Revert, ClearCellAndContinue }

        public MultiCellOperationErrorInfo(MultiCellOperation operation, UltraGridCell errorCell)
        {
            Operation = operation;
            ErrorCell = errorCell;
            Action = ErrorAction.Stop;
        }

        public MultiCellOperation Operation { get; private set; }
        public UltraGridCell ErrorCell { get; private set; }
        public ErrorAction Action { get; set; }
    }

    public class ErrorEventArgs : CancelEventArgs
    {
        public ErrorEventArgs(DataErrorInfo dataErrorInfo, string errorText)
        {
            ErrorType = ErrorType.Data;
            DataErrorInfo = dataErrorInfo;
            ErrorText = errorText;
        }

        public ErrorEventArgs(MultiCellOperationErrorInfo multiCellOperationErrorInfo, string errorText)
        {
            ErrorType = ErrorType.MultiCellOperation;
            MultiCellOperationErrorInfo = multiCellOperationErrorInfo;
            ErrorText = errorText;
        }

        public ErrorType ErrorType { get; private set; }
        public DataErrorInfo DataErrorInfo { get; private set; }
        public MultiCellOperationErrorInfo MultiCellOperationErrorInfo { get; private set; }
        public string ErrorText { get; set; }
    }

    public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);

    #endregion
}
