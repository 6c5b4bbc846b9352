using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using Spirit.TranslationManager;
using System.Drawing;
using System.Drawing.Drawing2D;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Win.Printing;
using System.Drawing.Printing;
using Infragistics.Excel;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinDock;
using System.Xml;

namespace PRILANIX
{
    /* ************************** UC INTERFACES *********************************/

    /// <summary>
    /// Common operations for all worksheet user controls. Implemented by IWorksheetUC and IHWPWorksheetUC.
    /// There is no implementation to this interface; just to unify the approach in several classes.
    /// </summary>
    public interface IFormWorksheetUC
    {
        /// <summary>
        /// Name of the sector to which this UC belongs
        /// </summary>
        string Sector { get; }
        /// <summary>
        /// IPCC code of the category whose details represent this UC
        /// </summary>
        string Category { get; set; }
        /// <summary>
        /// IPCC code of the subcategory whose details represent this UC
        /// </summary>
        string SubCategory { get; set; }
        /// <summary>
        /// Name of the worksheet to which this UC belongs
        /// </summary>
        string Sheet { get; }
        /// <summary>
        /// When this property is true, the UC does not have to react to widgets like combos whose SelectionChanged event
        /// is fired. Maybe there are more use cases where this property can be used.
        /// </summary>
        bool Initialization { get; set; }
        /// <summary>
        /// This method is called by the window manager when the user moves to this UC.
        /// </summary>
        void OnUCActivate();
        /// <summary>
        /// This method is called by the window manager when the user moves from this UC to another one
        /// </summary>
        void OnUCDeactivate();
        /// <summary>
        /// Controls that can change the data displayed in this UC need to be disabled when there is no inventory 
        /// selected. This method does the disabling by a manager that knows which controls must be disabled.
        /// </summary>
        /// <param name="enabled"></param>
        void SetControls(bool enabled);
    }

    /// <summary>
    /// Interface for a user control within the Worksheets login that has certain presentation attributes:
    /// at least one datagrid, one fuel type combo and one "Save Changes" button.
    /// A basic implementation for this interface is the SingleGridBase class, and a more extended one 
    /// is the following: WorksheetFuel and implementors like EFuel1Data3a1bi, Waste SWDS MCF.
    /// </summary>
    public interface IWorksheetUC : IFormWorksheetUC
    {
        /// <summary>
        /// Data wherein this UC rests
        /// </summary>
        IData4WorksheetUC Data4UC { get; set; }
        /// <summary>
        /// The inner datagrid
        /// </summary>
        UltraGrid Grid { get; }
        /// <summary>
        /// The button to save changes when there is no fuel type selected
        /// </summary>
        Button BtnRowSave { get; }
        /// <summary>
        /// The button to delete rows in the datagrid, where the data entry is disabled, but
        /// the rows may be deleted
        /// </summary>
        Button BtnDelRows { get; }
        /// <summary>
        /// Button resulting from deriving from IUC3GasAnalysis, to enable users to click
        /// on it and open a window showing uncertainties related to this worksheet
        /// </summary>
        Button BtnUncertainties { get; }
    }

    /// <summary>
    /// Interface for a user control within HWP Worksheet worksheet
    /// </summary>
    public interface IHWPWorksheetUC : IFormWorksheetUC
    {
        /// <summary>
        /// Business data behind a harvested wood products user control.
        /// </summary>
        IData4HWPUC Data4HWPUC { get; set; }
    }

    /// <summary>
    /// Interface for a user control within a Waste worksheet
    /// </summary>
    public interface IWasteWorksheetUC : IFormWorksheetUC
    {
        /// <summary>
        /// Business data behind a waste user control.
        /// </summary>
        IData4WasteUC Data4WasteUC { get; set; }
        Button BtnUncertainties { get; }
    }

    /// <summary>
    /// Interface for user controls that are bound to a business data object
    /// </summary>
    /// <typeparam name="T">Type of business data object</typeparam>
    internal interface IBusinessData<T>
    {
        /// <summary>
        /// Business data object bound to the user control.
        /// </summary>
        T Data { get; set; }
    }

    /// <summary>
    /// Interface for user controls showing time series charts
    /// </summary>
    public interface IChartUC : IFormWorksheetUC
    {
        IData4ChartUC Data4Chart { get; set; }
        UltraChart Chart { get; }
    }

    /// <summary>
    /// Interface for user controls showing 3B matrices
    /// </summary>
    public interface I3BMatrixUC : IFormWorksheetUC
    {
        IData43BMatrixUC Data4Matrix { get; set; }
        UltraGrid Grid { get; }
    }

    /// <summary>
    /// Interface for key category analysis user controls
    /// </summary>
    public interface IUCKeyCategoryAnalysis
    {
        string Caption { get; }
        IDataKeyCategoryAnalysis Data { get; }
        UltraGrid Grid { get; }
        ITranslator Translator { get; }
        bool DataLoaded { get; }
        void OnUCActivate();
        void OnUCDeactivate();
        void LoadData();
    }

    /// <summary>
    /// Interface for reference approach user controls
    /// </summary>
    public interface IUCReferenceApproach
    {
        string Caption { get; }
        IDataReferenceApproach Data { get; }
        UltraGrid Grid { get; }
        Button ButtonSaveRow { get; }
        ITranslator Translator { get; }
        void OnUCActivate();
        void OnUCDeactivate();
    }

    /// <summary>
    /// Interface for time series data entry user controls
    /// </summary>
    public interface IUCTimeseriesDataEntry
    {
        string Caption { get; }
        IDataTimeseries Data { get; }
        IWorksheetUC ParentUC { get; }
        UltraGrid Grid { get; }
        Button ButtonSaveRow { get; }
        ITranslator Translator { get; }
        void OnUCActivate();
        void OnUCDeactivate();
    }

    /// <summary>
    /// Interface for custom land type user controls
    /// </summary>
    public interface IUCLandTypeCustom
    {
        void OnActivate();
        void OnDeactivate();
    }

    /// <summary>
    /// Raised when the user picks another category inside a control that covers several categories.
    /// </summary>
    public interface IMultiCategoryUC
    {
        event EventHandler<MultiCategoryUCArgs> SelectedCategoryChanged;
    }

    /// <summary>
    /// Exposes the gas chosen in the control and notifies when that choice changes.
    /// </summary>
    public interface IGasControl
    {
        event EventHandler<GasArgs> SelectedGasChanged;
        Gas SelectedGas { get; }
    }

    public interface IFuelTypeControl
    {
        BindingSource BSFuelTypes { get; }
    }

    public interface INotationKey
    {
        /// <summary>
        /// The list control from which a notation key is chosen.
        /// </summary>
        ListControl NotationKeys { get; }
        void OnSetNotationKey(NotationKey nk);
    }

    public interface ITranslatable
    {
        void OnChangeLanguage(Language toLng);
    }

    /* ************************** DATA POINTING OBJECT (BUSINESS) INTERFACE *********************************/

    /// <summary>
    /// Facade for business layer objects
    /// </summary>
    public interface IData4UC
    {

        IpccCategory SelectedIPCCCategory { get; }
        /// <summary>
        /// Server-side data accessor for Gas objects.
        /// </summary>
        ICodeListManager<Gas, short> MngGas { get; }

        /// <summary>
        /// The translated text of a control specified by numeric ID
        /// </summary>
        /// <param name="id">control ID</param>
        /// <returns>translated text</returns>
        string getText(int id);

        /// <summary>
        /// The translated text of a control
        /// </summary>
        /// <param name="ctrl">control</param>
        /// <returns>translated text</returns>
        string getText(Control ctrl);
        /// <summary>
        /// The text that will be shown in the container of a user control
        /// </summary>
        /// <param name="sender">container</param>
        /// <param name="text">window title</param>
        void SetActiveTabText(Control sender, string text);
    }

    /// <summary>
    /// Facade for business layer objects for worksheet user controls
    /// </summary>
    public interface IData4WorksheetUC : IData4UC
    {
        /// <summary>
        /// Conversion factor type: energy, carbon, etc.
        /// </summary>
        string ConversionFactorType { get; }

        /// <summary>
        /// Signature matches an application preferences changed handler so it can be subscribed
        /// directly to restyle the grid.
        /// </summary>
        void ApplyStyle2Grid(object sender, AppPreferencesChangedEventArgs args);

        /// <summary>
        /// The gas currently selected
        /// </summary>
        Gas SelectedGas { get; }

        /// <summary>
        /// Inventory object currently selected
        /// </summary>
        Inventory CurrentInventory { get; }

        /// <summary>
        /// It fills a BindingSource with fuel types. It calls the method to fill the 
        /// ultragrid columns.
        /// </summary>
        /// <param name="bsFuelTypes">BindingSource to fill</param>
        void FillFuelTypes2BS(BindingSource bsFuelTypes);

        /// <summary>
        /// It fills the column values for fuel types to the grids corresponding
        /// to the methods of calculations 1, 2 and 3
        /// </summary>
        /// <param name="fuelType">fuel type row</param>
        /// <param name="uGrid">grid to fill</param>
        void FillGridFuelList_MCa(FuelType fuelType, UltraGrid uGrid);

        /// <param name="fuelType">fuel type to assign</param>
        void SetFuelType(FuelType fuelType);

        /// <summary>
        /// Data is loaded into the main grid used in this worksheet
        /// </summary>
        /// <param name="uc">worksheet user control</param>
        void FillData(IWorksheetUC uc);

        /// <summary>
        /// Loads data for a worksheet given as an IWorksheet rather than its user control.
        /// </summary>
        void FillData(IWorksheet iWS);

        void FillClosureIntervalList(UltraGrid uGrid);

        IpccEfTable GetEFTable(CrateEFParams param);

        IpccSubcategoryTable GetSubcategoryTable(string ipccCode);

        void setGasWTS(Gas gas);
        EfLimits GetEmissionFactorLimits(object emissionFactor);
        void ConversionTypeChange(string conversionType);

        /// <summary>
        /// Looks up a worksheet object by its name.
        /// </summary>
        IWorksheet GetWorksheet(string worksheetName);
    }

    /// <summary>
    /// Facade for business layer objects for HWP user controls
    /// </summary>
    public interface IData4HWPUC : IData4UC
    {
        IHWPDefaultParameterProvider HWPDefaultParameterProvider { get; }
        IHWPParameterProvider HWPParameterProvider { get; }
        ICodeListManager<HWPApproach, int> MngHwpApproach { get; }
    }

    /// <summary>
    /// Facade for business layer objects for Waste user controls
    /// </summary>
    public interface IData4WasteUC : IData4UC
    {
        IWasteDefaultParameterProvider WasteDefaultParameterProvider { get; }
        IWasteParameterProvider WasteParameterProvider { get; }
        ICodeListManager<SWDSType, int> SWDSTypes { get; }
        ICodeListManager<WasteCompositionType, int> WasteCompositionTypes { get; }
    }

    /// <summary>
    /// Facade for 3B matrix user controls.
    /// </summary>
    public interface IData43BMatrixUC : IData4UC
    {
        ICodeListManager<LandType, int> MngLandType { get; }
        /// <summary>
        /// Switches the matrix between annual and non-annual land conversion data.
        /// </summary>
        bool Annual { get; set; }
        void ApplyStyle2Grid(object sender, AppPreferencesChangedEventArgs args);
        void FillData(I3BMatrixUC uc);
        void InitializeLandTypeConversionData();
    }

    /// <summary>
    /// Facade for user controls that show time series line charts.
    /// </summary>
    public interface IData4ChartUC : IData4UC
    {
        /// <summary>
        /// Prepares the chart control before any time series table is supplied to it.
        /// </summary>
        void initChart(UltraChart uChart);
        /// <summary>
        /// Gets a TSTable which is used in UninitializedData event of the chart
        /// </summary>
        /// <returns>Chart Time Series table with columns: Year, Gg CH4, CO2 eq</returns>
        TimeSeriesDataTable getTSTable();
        /// <summary>
        /// Gets a TSTable which is used in UninitializedData event of the chart
        /// </summary>
        /// <param name="gas">Gas whose gwp will be used</param>
        /// <returns>Chart Time Series table with columns: Year, Gg CH4, CO2 eq</returns>
        TimeSeriesDataTable getTSTable(Gas gas);
    }

    /// <summary>
    /// Data behind the key category analysis user controls
    /// </summary>
    public interface IDataKeyCategoryAnalysis
    {
        DataTable DataTable { get; }
        Inventory BaseInventory { get; }
        Inventory Inventory { get; }
        Country Country { get; }
        List<Inventory> GetAvailableYears();
        void FillData(Inventory inventory, Country country);
        /// <summary>
        /// The overload with a base inventory fills data comparing that inventory with the current
        /// one.
        /// </summary>
        void FillData(Inventory baseInventory, Inventory inventory, Country country);
    }

    /// <summary>
    /// Data behind the reference approach user controls
    /// </summary>
    public interface IDataReferenceApproach
    {
        /// <summary>
        /// Delegate property rather than an event, so assigning it replaces any handler set before.
        /// </summary>
        EventHandler<EventArgs> DataUpdated { get; set; }
        DataTable DataTable { get; }
        Inventory Inventory { get; }
        Country Country { get; }
        void FillData(Inventory inventory, Country country);
        void SaveData();
        void ExportToExcelWorksheet(Infragistics.Excel.Worksheet sheet);
        /// <summary>
        /// Returns whether the sheet passed validation; problems are reported through the handler
        /// given.
        /// </summary>
        bool ValidateExcelWorksheet(Infragistics.Excel.Worksheet sheet, EventHandler<ExcelWorkbookValidateEventArgs> validationHandler);
        void ImportFromExcelWorksheet(Infragistics.Excel.Worksheet sheet);
    }

    public interface IReferenceApproachTimeSeries
    {
        DataTable TimeSeriesDataTable { get; }
        Country Country { get; }
        short YearFrom { get; }
        short YearTo { get; }
        /// <summary>
        /// Fills the table for the years from yearFrom to yearTo for the given country.
        /// </summary>
        void FillTimeSeriesDataTable(short yearFrom, short yearTo, Country country);
    }

    public interface IDataResetable
    {
        /// <summary>
        /// Resets stored data for the given inventory.
        /// </summary>
        void ResetData(Inventory inventory);
    }

    /// <summary>
    /// Data behind the time series data entry user controls
    /// </summary>
    public interface IDataTimeseries
    {
        /// <summary>
        /// Delegate property rather than an event, so assigning it replaces any handler set before.
        /// </summary>
        EventHandler<EventArgs> DataUpdated { get; set; }
        IUCTimeseriesDataEntry Container { get; set; }
        DataTable DataTable { get; }
        IList<ITimeseriesParameter> Parameters { get; set; }
        TimeseriesRowIdentifier RowIdentifier { get; set; }
        ITimeseriesParameter SelectedParameter { get; set; }
        void FillTimeseriesData();
        void SaveTimeseriesData();
        /// <summary>
        /// Builds chart data for the time series row the view points at.
        /// </summary>
        TimeseriesChartData GetChartData(DataRowView dataRowView);
    }

    /* ************************ Generic DATA POINTING OBJECT INTERFACES ***********************************/

    /// <summary>
    /// Bound data: data with stored state to restore when is necessary. Value Unit is an example of Bound Data implementor.
    /// Instances of Bound Data can be created and stored in an idle state and then, when a client needs bounded Data it is restored.
    /// Then the client that has restored the bounded Data can use it.
    /// </summary>
    public interface IVersionControl<T> where T : IReproduceable<T>, IContentComparator<T>
    {
        /// <summary>
        /// State captured by the last CreateSnapshot; Reset restores it and IsDirty compares
        /// against it.
        /// </summary>
        StateCrate<T> OriginalValue { get; }
        bool IsDirty { get; }
        void Reset();
        void CreateSnapshot();
    }

    /// <summary>
    /// One thing, two values.
    /// Two identical things, different values.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IValueUnit<T>
    {
        T Value { get; set; }
        Unit Unit { get; set; }
    }
    /// <summary>
    /// Compares equality between this object and its parameter (other object of the same type)
    /// </summary>
    /// <typeparam name="T">Type of the parameter</typeparam>
    public interface IContentComparator<T>
    {
        /// <summary>
        /// Compares if the members values of this object are the same of its parameter.
        /// </summary>
        /// <param name="item2Compare">Item whose members has to be compared with the members of this object</param>
        /// <returns><value>true</value> if everithing is equal, else <value>false</value></returns>
        bool EqualContent(T item2Compare);
    }
    /// <summary>
    /// The class that implements this interface can restore its attributes using a external source. It can reproduce and 
    /// restore itself.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IReproduceable<T>
    {
        /// <summary>
        /// When it is called, the method creates a new object and attributes himself to the new one.
        /// </summary>
        /// <returns></returns>
        T Reproduce();
        /// <summary>
        /// Copies the public attributes of the object passed per parameter
        /// </summary>
        /// <param name="source"></param>
        void RestoreValues(T source);
    }


    /// <summary>
    /// Valid: it is true while there is an error in an entry
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Per the summary, true while an entry holds an error.
        /// </summary>
        bool Valid { get; }
    }

    /// <summary>
    /// Interface to be implemented by objects that create other objects of type T
    /// </summary>
    /// <typeparam name="T">Type of the created objec</typeparam>
    /// <param name="key">String identifying the type of object created</param>
    /// <returns>New object of type T</returns>
    public delegate T CreateInstance<T>(string key);

    /// <summary>
    /// Item that can be stored in a code list manager, indexed by a primary index and by secondary indexes
    /// </summary>
    /// <typeparam name="PI_T">Type of the primary index</typeparam>
    public interface IIndexedItem<PI_T>
    {
        /// <summary>
        /// Key under which the item is stored in a code list manager.
        /// </summary>
        PI_T PrimaryIndex { get; }
        /// <summary>
        /// Returns the value of the item that forms its key in the named secondary index.
        /// </summary>
        object getSecondaryIndexIdentifier(string secondaryIndexName);
    }

    /// <summary>
    /// Holds a list of indexed items accessible by primary and secondary indexes
    /// </summary>
    public interface ICodeListManager<T, PI_T> where T : class, IIndexedItem<PI_T>
    {
        /// <summary>
        /// With allowDuplicates false, several items may not share one key combination in that
        /// index.
        /// </summary>
        void CreateSecondaryIndex(string secondaryIndexName, bool allowDuplicates, params string[] secondaryIndexKeys);
        void CreateSecondaryIndex(string secondaryIndexName, bool allowDuplicates, dlgSecondaryIndexKeyResolver resolver, params string[] secondaryIndexKeys);
        void RemoveSecondaryIndex(string secondaryIndexName);
        /// <summary>
        /// Adds the item with the given primary key to a secondary index using explicit key names
        /// and values.
        /// </summary>
        void AttachValueToSecondaryIndex(string secondaryIndexName, PI_T pi_item, bool allowMultipleValues, string[] secondaryIndexKeyNames, params object[] secondaryIndexKeyValues);
        void AddCodeListItem(PI_T pi_key, T item);
        void RefreshSecondaryIndex(string secondaryIndexName);
        T GetItem(PI_T primaryIndex);
        /// <summary>
        /// Values are given in the order of the keys declared when the secondary index was created.
        /// </summary>
        T GetItem(string secondaryIndexName, params object[] secondaryIndexValues);
        IEnumerable<T> GetItems();
        IEnumerable<T> GetItems(string secondaryIndexName, object secondaryIndexValue);
        void LoopAndExecute(Action<T> action);
        /// <summary>
        /// The comparer sets the order in which the action visits the items.
        /// </summary>
        void LoopAndExecute(Action<T> action, IComparer<T> comparer);
        void LoopAndExecute(string secondaryIndexName, Action<T> action, params object[] secondaryIndexKeyValues);
        void LoopAndExecute(string secondaryIndexName, Action<T> action, IComparer<T> comparer, params object[] secondaryIndexKeyValues);
        /// <summary>
        /// Each inner array is one key combination, so the action runs for the items of several
        /// combinations.
        /// </summary>
        void LoopAndExecute(string secondaryIndexName, Action<T> action, params object[][] secondaryIndexKeyValues);
        void LoopAndExecute(string secondaryIndexName, Action<T> action, IComparer<T> comparer, params object[][] secondaryIndexKeyValues);
        /// <summary>
        /// Calls the action once per key combination present in the named secondary index.
        /// </summary>
        void LoopSecondaryIndexKeys(string secondaryIndexName, Action<object[]> action);
        /// <summary>
        /// Tells whether a secondary index with this name exists.
        /// </summary>
        bool Exist(string secondaryIndexName);
    }

    public interface IVisitor
    {
        /// <summary>
        /// Called for each IPCC category that accepts the visitor.
        /// </summary>
        void Visit(IpccCategory ipccCategory);
    }

    public interface IVisitorElement
    {
        void Accept(IVisitor visitor);
    }


    /* *************************** WINDOW OPERATION INTERFACE ************************* */

    /// <summary>
    /// Defines common operations for windows that can hold UC and change between them. Currently only implemented by MainForm
    /// </summary>
    public interface IWindowOperation
    {
        /// <summary>
        /// Gets/Sets the UCWindowManager that will give orders to this instance for making the operations.
        /// </summary>
        IUCWindowManager UCWindowMng { get; set; }
    }
    /// <summary>
    /// It declares operations on the UCs that can be inside the MainForm. It abstracts  the behaviors of all 
    /// windows that has to be shown inside the object that implements IWindowOperation.
    /// <seealso cref="PRILANIX.IWindowOperation"/>
    /// </summary>
    public interface IUCWindowManager
    {
        /// <summary>
        /// It makes the operations needed by the window that implements IWindowOperation to change from the current window to the one specified by the category and the worksheet.
        /// </summary>
        /// <param name="ipccCode">IPCC code</param>
        /// <param name="worksheet">Worksheet name</param>
        void SwitchToUCWindow(string ipccCode, string worksheet);
    }


    /* ******************************* DYNAMIC WORKSHEETS *************************************/

    public enum ParameterType { ActivityData, EmissionFactor, RowIdentifier, Other }

    /// <summary>
    /// Wastes components. Apply for  4a /4Ba2/ 4Bb/ 4D/ 4E
    /// </summary>
    public enum WasteComponents { Unknown, Paper, Textiles, FoodWaste, Wood, GardenWaste, Nappies, RubberAndLeather, Plastic, Metal, Glass, Other, IndustrialWaste, SewageSludge, BulkMSW = 17 }

    /// <summary>
    /// An IWorksheet object is a visitor that 
    /// encapsulates all the worksheets default operations: Initialize, Save data, Load data
    /// </summary>
    public partial interface IWorksheet
    {
        /// <summary>
        /// Free text remark for the worksheet; SaveWorksheetRemark stores it.
        /// </summary>
        string WorksheetRemark { get; set; }
        string WorksheetName { get; }
        /// <summary>
        /// Element name used for this worksheet in XML import and export.
        /// </summary>
        string WorksheetXmlElementName { get; }
        string UncertaintiesWorksheetName { get; }
        void InitializeInventoryData(Inventory inventory);
        /// <summary>
        /// Copies this worksheet's data from one inventory to another.
        /// </summary>
        void CopyInventoryData(Inventory sourceInventory, Inventory targetInventory);
        void InitializeIpccDataTable(IpccDataTable ipccDataTable);
        void FillIpccDataTable(IpccDataTable ipccDataTable);
        void SaveIpccDataTable(IpccDataTable ipccDataTable);
        /// <summary>
        /// Number of data rows held by this worksheet.
        /// </summary>
        int GetRowCount();
        void SaveWorksheetRemark();
        void InitializeEFTable(IpccEfTable efTable);
        /// <summary>
        /// Fills the emission factor table for the parameters given.
        /// </summary>
        void fillEFTable(IpccEfTable efTable, CrateEFParams param);
        Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId);
        /// <summary>
        /// With includeRelated true, emissions reported in related categories are included as well.
        /// </summary>
        Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, bool includeRelated);
        void AddEmissions(DataRow row, short year, IpccAggList ipccAggList);
        /// <summary>
        /// With includeRelated true, related emissions are added to the row as well.
        /// </summary>
        void AddEmissions(DataRow row, short year, IpccAggList ipccAggList, bool includeRelated);

        /// <summary>
        /// Gets a collection of Activity objects related to a supposed inventory year and ipccCode
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCode"></param>
        /// <returns></returns>
        IList<Activity> GetActivityList(short inventoryYear, string ipccCode);
        /// <summary>
        /// Fills uncertainty analysis rows for the base year and year T.
        /// </summary>
        void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT);

        /// <summary>
        /// Loads activity data uncertainty limits for the given parameters.
        /// </summary>
        void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param);
        void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param);
        /// <summary>
        /// Stores activity data uncertainty limits for the given parameters.
        /// </summary>
        void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param);
        void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param);

        /// <summary>
        /// Important: all that must be saved in an XML Element DATA must be done elsewhere.
        /// This method is implemented in order to save MCF parameters 
        /// used in Waste sheets that implement the IWorksheetMCF interface.
        /// </summary>
        /// <param name="xmlRootElement"></param>
        /// <param name="ipccCode"></param>
        void FillXmlRootElement(XmlElement xmlRootElement, string ipccCode);
        /// <summary>
        /// The handleIpccCode action is passed each IPCC code met while saving the record.
        /// </summary>
        void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode);
        /// <summary>
        /// Deletes this worksheet's stored rows for one inventory and IPCC code.
        /// </summary>
        void ClearDatabaseTables(int inventoryId, string ipccCode);
        /// <summary>
        /// Each time a tier is changed, an event is fired by the UC calling to this method, so that
        /// when there is a tier that can not be changed because there are rows related to non default 
        /// emission factors then the computation result turns to be inconsistent.
        /// In such a case, the method returns false, which implies the right actions taken.
        /// Otherwise the method returns true, and the caller may apply the changes
        /// </summary>
        /// <param name="ipccCode">ipcc code</param>
        /// <param name="oldTierId">tier that is going to be left</param>
        /// <param name="newTierId">tier that will be current</param>
        /// <returns>true if there are no pending saves</returns>
        bool OnBeforeTierChanged(string ipccCode, int oldTierId, int newTierId);
    }

    /// <summary>
    /// Worksheets whose emissions are also reported in other categories
    /// </summary>
    public interface IWorksheetRelated
    {
        /// <summary>
        /// IPCC codes of the other categories in which these emissions are also reported.
        /// </summary>
        IList<string> IpccCodeTargetList { get; }
        /// <summary>
        /// Rebuilds the target code list for the given inventory and country.
        /// </summary>
        void UpdateIpccCodeTargetList(Inventory inventory, Country country);
        Emission ComputeRelatedEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId);
        void AddRelatedEmissions(DataRow row, short year, IpccAggList ipccAggList);
    }

    public interface ILandTypeActivities
    {
        /// <summary>
        /// Activities of the category restricted to one land type.
        /// </summary>
        IList<Activity> GetActivityList4LandType(short inventoryYear, string ipccCode, int landTypeId);
    }

    public interface ILandTypeEmissions
    {
        /// <summary>
        /// Emissions of the category restricted to one land type.
        /// </summary>
        Emission ComputeEmissions4LandType(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, int landTypeId);
    }

    public interface IReport37Activities
    {
        /// <summary>
        /// Activities narrowed by emission type and fertilizer.
        /// </summary>
        IList<Activity> GetActivityListExtended(short inventoryYear, string ipccCode, int emissionTypeId, int fertilizerId);
    }

    public interface IReport37Emissions
    {
        /// <summary>
        /// Emissions narrowed by emission type and fertilizer.
        /// </summary>
        Emission ComputeEmissionsExtended(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, int emissionTypeId, int fertilizerId);
    }

    public interface IDynamicLabel
    {
        /// <summary>
        /// Label text that depends on the IPCC category shown.
        /// </summary>
        string GetLabel(IpccCategory ipccCategory);
    }

    /// <summary>
    /// A parameter shown as a row of the time series data entry
    /// </summary>
    public interface ITimeseriesParameter
    {
        /// <summary>
        /// Table and column from which the parameter value is read and stored.
        /// </summary>
        string DbTableName { get; set; }
        string DbColumnName { get; set; }
        /// <summary>
        /// Column holding the notation key for this parameter.
        /// </summary>
        string NkColumnName { get; set; }
        string Caption { get; set; }
        ParameterType ParameterType { get; set; }
        /// <summary>
        /// Key columns that identify one value of this parameter in its table.
        /// </summary>
        PrimaryKeyDefinitionList PrimaryKeyDefinitionList { get; set; }
        Type ValueType { get; }
        ITimeseriesParameter ParentParameter { get; set; }
        /// <summary>
        /// Tells whether the parameter is passive.
        /// </summary>
        bool IsPassive { get; }
        string Expression { get; set; }
        /// <summary>
        /// Tells whether the parameter is given by Expression.
        /// </summary>
        bool IsExpression { get; }
        bool AllowCellMerging { get; set; }
        bool AllowCellWrapping { get; set; }
        /// <summary>
        /// Builds one cell from the current row of the data record.
        /// </summary>
        ITimeseriesCell NewCell(IDataRecord rd);
    }

    /// <summary>
    /// A single value of a time series parameter
    /// </summary>
    public interface ITimeseriesCell
    {
        ITimeseriesParameter Parameter { get; set; }
        object Value { get; set; }
        object DisplayValue { get; }
        Type ValueType { get; }
        PrimaryKeyValueList PrimaryKeys { get; set; }
        NotationKey NotationKey { get; set; }
        bool IsEditable { get; set; }
        /// <summary>
        /// Builds the SQL where clause selecting this cell by its primary keys.
        /// </summary>
        string GetQueryWhereClause();
        ITimeseriesCell CreateCopy();
        /// <summary>
        /// Value as written to Excel; FromExcelValue reads the same form back.
        /// </summary>
        object ToExcelValue();
        void FromExcelValue(object excelValue);
    }

    public interface IPrimaryKeyDefinition
    {
        string DbColumnName { get; set; }
        Type ValueType { get; }
        /// <summary>
        /// Value to which this key column is restricted.
        /// </summary>
        object RestrictionValue { get; set; }
        string Expression { get; set; }
        bool IsExpression { get; }
        /// <summary>
        /// Builds a key value from the current row of the data record.
        /// </summary>
        IPrimaryKeyValue NewPrimaryKeyValue(IDataRecord rd);
        IPrimaryKeyValue NewPrimaryKeyValue(object value);
    }

    public interface IPrimaryKeyValue
    {
        object Value { get; set; }
        Type ValueType { get; }
    }

    /// <summary>
    /// Implementors handle the access to waste industrial defaults
    /// </summary>
    public interface IWasteIndustrialDefaultsProvider
    {
        /// <summary>
        /// Tells whether defaults already exist for the country, so AddDefaults can be skipped.
        /// </summary>
        bool ExistsDefaultData(Country country);
        void AddDefaults(Country country);
        void SaveChanges(DataRow row);
        void FillWasteIndustrialDefaults(string countryCode, DataRow row);
    }

    /* ***************************** DB POINTING OBJECTS ********************************/


    /// <summary>
    /// Provides access to XML import and export
    /// </summary>
    public interface IXmlExportImport
    {
        void FillXmlDataElement(XmlElement xmlRootElement, Inventory inventory, Country country);
        /// <summary>
        /// The import mode decides how imported data is combined with the existing data.
        /// </summary>
        void SaveXmlDataReader(XmlReader xmlReader, Inventory inventory, Country country, XmlImportMode xmlImportMode);
    }

    public interface ICommandFactory
    {
        /// <summary>
        /// Supplies a new database command object.
        /// </summary>
        System.Data.Common.DbCommand getDbCommand();
    }

    public interface IDbUpgradeScript
    {
        string Description { get; }
        /// <summary>
        /// OperationCount and CurrentOperation together give the progress of Execute.
        /// </summary>
        int OperationCount { get; }
        int CurrentOperation { get; }
        void Execute();
    }

    public interface IDbUpgradeListener
    {
        /// <summary>
        /// Called before the script runs, during it and after it ends.
        /// </summary>
        void OnUpgradeBegin(IDbUpgradeScript script);
        void OnUpgradeProgress(IDbUpgradeScript script);
        void OnUpgradeFinished(IDbUpgradeScript script);
    }

    internal interface IInventoryDataManager
    {
        /// <summary>
        /// Tells whether data for the inventory and country was already initialized.
        /// </summary>
        bool InventoryDataInitialized(Inventory inventory, Country country);
        void InitializeInventoryData(Inventory inventory, Country country);
        /// <summary>
        /// Copies data from one inventory to another for the country.
        /// </summary>
        void CopyInventoryData(Inventory sourceInventory, Inventory targetInventory, Country country);
    }

    public interface ICalculationTypeMng
    {
        void FillCalculationType(BindingSource bs, string ipccCode, string worksheet);
        void FillCalculationType(Action<CalculationType> action, string ipccCode, string worksheet);
        /// <summary>
        /// Calculation type stored for the inventory, IPCC code and worksheet.
        /// </summary>
        CalculationType getStoredCalculationType(int inventoryID, string ipccCode, string worksheet);
        /// <summary>
        /// Stores the selected calculation type and returns an int result.
        /// </summary>
        int UpdateSelectedCalculationType(int inventoryID, string ipccCode, string worksheet, CalculationType ct);
    }

    public interface IExtendedCalculationTypeMng
    {
        /// <summary>
        /// Same as ICalculationTypeMng but also keyed by gas.
        /// </summary>
        void FillCalculationType(Action<CalculationType> action, string ipccCode, string worksheet, int gasId);
        CalculationType getStoredCalculationType(int inventoryID, string ipccCode, string worksheet, int gasId);
        /// <summary>
        /// This overload looks up the stored type by inventory year instead of inventory id.
        /// </summary>
        CalculationType getStoredCalculationType(short year, string ipccCode, string worksheet, int gasId);
        int UpdateSelectedCalculationType(int inventoryID, string ipccCode, string worksheet, int gasId, CalculationType ct);
    }

    public interface IGasMng
    {
        void FillGases(BindingSource bs);
        /// <summary>
        /// These overloads limit the gases to the given formulae or gas groups.
        /// </summary>
        void FillGases(BindingSource bs, IList<string> listFormulae);
        void FillGases(BindingSource bs, IList<short> listGasGroup);
        /// <summary>
        /// Calls the action for each gas of the IPCC code.
        /// </summary>
        void FillGases(string ipccCode, Action<Gas> DlgAddGas);
        Gas getGas(string formulae);
        Gas getGas(short gasId);
    }

    public interface IGas2FData
    {
        Country Country { get; set; }
        IpccCategory IpccCategory { get; set; }
        Gas Gas { get; set; }
        /// <summary>
        /// Year of introduction; null when none is set.
        /// </summary>
        short? IntroYear { get; set; }
        void Load();
        void Save();
        /// <summary>
        /// Builds the XML element for this record in the given document.
        /// </summary>
        XmlElement ToXmlElement(XmlDocument xmlDoc);
    }

    public interface IGasFlaredRecovered
    {
        /// <summary>
        /// CH4 flared or recovered for the year and IPCC code.
        /// </summary>
        IList<GasConsumed> GetCH4FlaredRecovered(short inventoryYear, string ipccCode);
    }

    public interface IEmissionReduction
    {
        IList<EmissionReduction> GetEmissionReductionList(Inventory inventory, Country country, IpccCategory ipccCategory);
        /// <summary>
        /// Emission reduction for one gas of the category.
        /// </summary>
        EmissionReduction GetEmissionReduction(Inventory inventory, Country country, IpccCategory ipccCategory, Gas gas);
    }

    public interface IEnergyBackgroundTable2DataProvider
    {
        void FillEnergyBackgroundTable2RowActivityData(Inventory inventory, IpccCategory ipcc, DataRow row);
        void FillEnergyBackgroundTable2RowEmissions(Inventory inventory, IpccCategory ipcc, DataRow row);
    }

    internal interface ILandUseArea
    {
        /// <summary>
        /// Area converted from the initial land type to the final one.
        /// </summary>
        LandUseArea GetLandUseArea(int inventoryId, string countryCode, int landTypeIdInitial, int landTypeIdFinal);
    }

    internal interface IListUsedGases
    {
        /// <summary>
        /// Gases used by the category in the inventory.
        /// </summary>
        IList<Gas> GetUsedGasesList(Inventory inventory, IpccCategory ipccCategory);
    }

    /// <summary>
    /// A land type defined by the user
    /// </summary>
    public partial interface ICustomLandType : IReproduceable<ICustomLandType>, IContentComparator<ICustomLandType>
    {
        int Id { get; set; }
        LandTypeCommonData LandTypeCommonData { get; set; }
        /// <summary>
        /// Reference carbon stock of the custom land type.
        /// </summary>
        double ReferenceCarbonStock { get; set; }
        /// <summary>
        /// Relative stock change factors for input, land use and tillage.
        /// </summary>
        double RelativeStockChangeFactorInput { get; set; }
        double RelativeStockChangeFactorLandUse { get; set; }
        double RelativeStockChangeFactorTillage { get; set; }
        /// <summary>
        /// Creates a copy of this land type.
        /// </summary>
        ICustomLandType CreateCopy();
        void Save();
        void XmlExport(XmlElement xmlRootElement);
        /// <summary>
        /// Deletes the land type for the country.
        /// </summary>
        void Delete(string countryCode);
        /// <summary>
        /// Tells whether another land type already uses this name.
        /// </summary>
        bool NameExists();
    }

    /// <summary>
    /// Encapsulates the ways of access to a defaults db
    /// </summary>
    public interface IWasteParameterReader
    {
        /// <summary>
        /// Waste parameters of the country.
        /// </summary>
        WasteParameters GetWasteParameters(string countryCode);
    }

    public interface IWasteParameterProvider : IWasteParameterReader
    {
        /// <summary>
        /// Stores changed waste parameters.
        /// </summary>
        void SaveChanges(WasteParameters wasteParams);
    }

    public interface IWasteDefaultParameterProvider
    {
        IEnumerable<Subregion> GetSubregions();
        IEnumerable<ClimateZone> GetClimateZones();
        IEnumerable<Doc> GetDocs();
        IEnumerable<Mgr> GetMgrs();
        /// <summary>
        /// Default waste parameters.
        /// </summary>
        WasteDefaults GetDefaultWasteParameters();
        IEnumerable<OxidationFactor> GetOxidationFactors();
    }

    internal interface IWasteMSWDefaultsProvider
    {
        void SaveChanges(WasteMSWDefaults wasteDefaults);
        /// <summary>
        /// MSW defaults of the country; SaveChanges stores them.
        /// </summary>
        WasteMSWDefaults GetWasteMSWDefaults(string countryCode);
    }

    public interface IHWPParameterReader
    {
        /// <summary>
        /// HWP parameters of the country.
        /// </summary>
        HWPParameters GetHWPParameters(string countryCode);
    }

    public interface IHWPParameterProvider : IHWPParameterReader
    {
        void SaveChanges(HWPParameters hwpParams);
    }

    public interface IHWPDefaultParameterProvider
    {
        IEnumerable<HWPGrowthRate> GetHwpGrowthRates();
        /// <summary>
        /// Default HWP parameters; GetHwpGrowthRates lists growth rates.
        /// </summary>
        HWPDefaults GetDefaultHWPParameters();
    }

    /* ***************************** REPORTS AND EXCEL ********************************/

    /// <summary>
    /// Handles the data and the grid layout of a single report
    /// </summary>
    public interface ICrateReportHandler
    {
        /// <summary>
        /// Key of the tab showing this report.
        /// </summary>
        string TabKey { get; set; }
        string TabText { get; }
        DataTable DataSource { get; }
        /// <summary>
        /// Number of header rows in the report table.
        /// </summary>
        int HeaderRowsCount { get; }
        void InitializeDataSource();
        void Reload();
        void SaveChanges();
        /// <summary>
        /// The initialization type string selects the layout to apply.
        /// </summary>
        void InitializeLayout(Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e, string initializationType);
        void InitializeRow(Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e);
        void SetColumnFormat(Infragistics.Win.UltraWinGrid.ColumnsCollection columnsCollection, string format);
        void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args);
        /// <summary>
        /// Writes the report header to the Excel sheet in the given colours.
        /// </summary>
        void CreateHeader(Infragistics.Excel.Worksheet ws, Color headerBackColor, Color headerForeColor);
        void FillLegends(Infragistics.Win.FormattedLinkLabel.UltraFormattedLinkLabel legend);
        /// <summary>
        /// Documentation text of the report; SaveDocumentation stores it.
        /// </summary>
        string LoadDocumentation();
        void SaveDocumentation(string documentation);
        /// <summary>
        /// Binds report controls by key; a control missing from the dictionary is not bound.
        /// </summary>
        void BindControls(IDictionary<string, Control> controls);
    }

    public interface IReportManager
    {
        /// <summary>
        /// Reports keyed by tab key.
        /// </summary>
        Dictionary<string, ICrateReportHandler> Reports { get; set; }
        string Caption { get; }
        void BindControls(IDictionary<string, Control> controls);
    }

    public interface IExcelWorkbookExporter
    {
        /// <summary>
        /// Export progress, errors, cancel and finish are reported through the events below.
        /// </summary>
        Workbook ExportExcelWorkbook();
        event EventHandler<ExcelWorkbookExportErrorEventArgs> ExportError;
        event EventHandler<ExcelWorkbookExportProgressEventArgs> ExportProgressUpdate;
        event EventHandler<ExcelWorkbookExportBeginEventArgs> ExportBegin;
        event EventHandler<ExcelWorkbookExportBeforeBeginEventArgs> ExportBeforeBegin;
        event EventHandler<ExcelWorkbookExportFinishEventArgs> ExportFinish;
        event EventHandler<ExcelWorkbookExportCancelEventArgs> ExportCancel;
    }

    public interface IExcelWorkbookImporter
    {
        void ImportExcelWorkbook(Workbook workbook);
        /// <summary>
        /// Validation results are reported through WorkbookValidate.
        /// </summary>
        void ValidateExcelWorkbook(Workbook workbook);
        event EventHandler<ExcelWorkbookImportErrorEventArgs> ImportError;
        event EventHandler<ExcelWorkbookImportProgressEventArgs> ImportProgressUpdate;
        event EventHandler<ExcelWorkbookImportBeginEventArgs> ImportBegin;
        event EventHandler<ExcelWorkbookImportBeforeBeginEventArgs> ImportBeforeBegin;
        event EventHandler<ExcelWorkbookImportFinishEventArgs> ImportFinish;
        event EventHandler<ExcelWorkbookImportCancelEventArgs> ImportCancel;
        event EventHandler<ExcelWorkbookValidateEventArgs> WorkbookValidate;
    }

    public interface IExportCommon
    {
        /// <summary>
        /// Builds the export tree for the year under the root node.
        /// </summary>
        void CreateTreeForExport(UltraTreeNode rootNode, short year);
    }
}
