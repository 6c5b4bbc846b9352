/*
 * A WinForms user control for an N2O worksheet in which each grid row holds a technology, a
 * chemical, a quantity produced, an emission factor, and destruction and utilisation fractions,
 * and the grid computes emissions in Gg from them. Data4UC supplies all texts, the grid data
 * through FillData, the emission factor table through GetEFTable and the gas through MngGas, so it
 * must be assigned before Load, activation or any legend is read. grid_InitializeLayout builds a
 * three-level header of letter, caption and formula groups and adds the computed emissions column.
 * The EmissionFactors dropdown acts as the value list of the ef_value column and is filtered by
 * the active row's chemical. OnUCActivate rebinds that dropdown before FillData is called, and the
 * language and colour scheme events from EventDistributor are subscribed in the constructor and
 * removed in OnUCDeactivate.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;

using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    public partial class ucTP2B4_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private variables

        private ITranslator trans;

        /// <summary>
        /// Backing field for Data4UC; every text lookup, data fill, EF table and gas lookup in this
        /// control goes through it, so a null value makes Load, the legends and OnUCActivate throw
        /// NullReferenceException.
        /// </summary>
        private IData4WorksheetUC data4UC;

        //dropdowns
        private UltraDropDown emissionFactors;

        //others
        private bool initialization;

        #endregion Private variables

        /// <summary>
        /// Source of the application-wide language and colour scheme events; it must be non-null
        /// when passed to the constructor, because the constructor subscribes to it at once.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        public ucTP2B4_T2(IEventDistributor eventDistributor)
        {
            // Creates the designer controls, so grid and the labels exist before anything below
            // touches them.
            InitializeComponent();
            // The flag starts false; OnUCActivate sets it true only for the span of raising the
            // gas event and reloading the EF table.
            Initialization = false;

            EventDistributor = eventDistributor;

            //DropDown initializitation
            EmissionFactors = new UltraDropDown();
            // The handler is attached to this exact dropdown instance before any DataSource is
            // assigned, so the layout code runs when OnUCActivate binds the EF table; assigning
            // another UltraDropDown to EmissionFactors later would not carry this handler over.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // These subscriptions are removed in OnUCDeactivate; OnUCActivate does not add them
            // again.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// InitializeLayout of EmissionFactors - only visible columns
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            //display and value members
            EmissionFactors.DisplayMember = UltraUtilities.DataTableAdapter.TEF.Columns.value;
            // Display and value members are the same value column, so choosing an entry stores the
            // numeric factor itself in the grid's ef_value cell, not a row key.
            EmissionFactors.ValueMember = UltraUtilities.DataTableAdapter.TEF.Columns.value;

            //grid layout settings
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            // Columns are sized to fit the content of all rows in the band; with AutoFitStyle.None
            // below they are not stretched to the dropdown width.
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Two header lines leave room for the wrapped captions set by setEFColumnTexts.
            e.Layout.Bands[0].ColHeaderLines = 2;

            //set font and color to columns
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TEF.Columns.chemical].CellAppearance.BackColor = Color.LightGray;
            // Chemical and production process columns share the grey bold look so they read as
            // labels next to the selectable value.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TEF.Columns.chemical].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TEF.Columns.prod_process].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TEF.Columns.prod_process].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            // Numbers are right aligned, matching the numeric columns of the main grid.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TEF.Columns.value].CellAppearance.TextHAlign = HAlign.Right;

            //Column texts - multilanguage
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            //style
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        #region EventHandlers

        /// <summary>
        /// Static texts are the labels and buttons; dynamic texts are the grid group captions and
        /// the EF dropdown headers, which are re-read from the legend properties.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Reapplies the grid style to both grids with the new scheme; the null checks guard the
        /// case where either grid has not been created yet.
        /// </summary>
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

        #endregion EventHandlers

        #region IWorksheetUC

        /// <summary>
        /// Order matters here: the gas event is raised and the EF table reloaded while
        /// Initialization is true, then the flag is cleared before FillData binds the worksheet
        /// rows.
        /// </summary>
        public void OnUCActivate()
        {
            // The flag is public and stays true until the EF table has been reassigned below.
            Initialization = true;

            //Raise event for changing GAS title - N2O ALWASY!!!

            //Raising event for change Menu in Main Form 
            raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });

            //Refresh EF table
            EmissionFactors.DataSource = null;
            // The EF list depends on the selected IPCC category and on N2O, so it is loaded
            // again on each activation.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = SelectedGas.Id });

            // Cleared before FillData, so grid events fired during the data fill run with
            // Initialization false.
            Initialization = false;

            //Fill data
            Data4UC.FillData(this as IWorksheetUC);
        }

        /// <summary>
        /// Only removes the event subscriptions; grid data and the EF table stay bound.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion IWorksheetUC

        /// <summary>
        /// Initialization variable - used when you want to run some code but not event handlers
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// For manipulation with data tables
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        /// <summary>
        /// Translator for form labels
        /// </summary>
        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value;}
        }

        #region Form's elementsEvents...

        #region Combos

        /// <summary>
        /// Also used by grid_InitializeLayout as the ValueList of the ef_value column, so the grid
        /// shows whatever table is bound here.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        #endregion Combos

        #region Grid

        /// <summary>
        /// Read-only access to the designer grid; this is the grid that OnColorSchemeChanged and
        /// changeDynamicTexts refer to.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return grid; }
        }

        #endregion Grid

        #region Controls

        /// <summary>
        /// This worksheet has no fuel type or gas combo, so both members of the interface return
        /// null and callers have to handle that.
        /// </summary>
        public ComboBox FuelTypes { get { return null; } }
        public ComboBox GasWTS { get { return null; } }

        /// <summary>
        /// The designer creates this button hidden and disabled; SetControls is the only shown code
        /// that changes its Enabled state.
        /// </summary>
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }

        public Button BtnUncertainties { get { return btnUncertainties; } }

        #region attributes

        /// <summary>
        /// Sector and Sheet expose the label text as it is; there is no setter, so they only change
        /// through the designer text or a language update of the label.
        /// </summary>
        public string Sector { get { return lblSector.Text; } }
        public string Category
        {
            get { return lblCategory.Text; }
            // The value is trimmed before display; a null value throws NullReferenceException from
            // Trim.
            set { lblCategory.Text = value.Trim(); }
        }

        public string SubCategory 
        {
            get { return lblSubCategory.Text; }
            // Same trimming rule as Category, including the exception on null.
            set { lblSubCategory.Text = value.Trim(); }
        }
        
        public string Sheet { get { return lblSheet.Text; } }

        #endregion attributes
        #endregion Controls

        #endregion Form's elementsEvents...

        #region Help functions

        #region Legends - for grid layout initializing

        private String LegendTechnology
        {
            // Each legend calls getText on every read, so captions always follow the current
            // language of Data4UC.
            get { return getText(319); }//Technology
        }

        private String LegendChemical
        {
             get { return getText(245); }//Chemical
        }

        private String LegendProduced
        {
            // Format "{1}{0}({2})" places the first text, a line break, then the second text in
            // parentheses; for texts "X" and "Y" the caption is X on one line and (Y) on the next.
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1779), getText(261)); }//Quantity of product produced, Quantity
        }

        private String LegendEmissionFactor
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1773), getText(1219)); }//Generic Emission Factor, Default
        }

        private String LegendDestruction
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1774), getText(162)); }//Destruction of N2O in a catalytic abatement system, Fraction
        }

        private String LegendUtilisation
        {
            get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(1775), getText(162)); }//Utilisation Factor for N20 Emissions, Fraction
        }

        private String LegendN2OEmissionsGg
        {
            // Only the first part is translated; the unit "(Gg)" is a fixed literal.
            get { return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(205)); }//N2O Emissions, N2O
        }

        private String LegendProductionProcess
        {
            get { return getText(487); }
        }
        
        private String LegendUncertainty
        {
            get { return getText(485); }
        }

        private String LegendN2OEmissionFactor
        {
            // The "N2O " prefix is fixed text placed before the translated caption, followed by a
            // line break and the second text in parentheses.
            get { return String.Format("N2O {1}{0}({2})", Environment.NewLine, getText(220), getText(529)); }
        }

        #endregion Legends - for grid layout initializing

        #region EventHandlers - grids

        #region grid

        /// <summary>
        /// Runs when the grid binds its data source; it builds the group header hierarchy,
        /// configures each data column and adds the computed emissions column and the sums.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            #region Layout Override

            //validation of data in grid cells
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            //Creation of new rows - template row on bottom
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;

            //Allow deleting of rows
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;

            //Cells adjustments
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            //Summary for Emissions - color and text align
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            //Header text wrap - for cells where is long text
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;            

            #endregion Layout Override

            #region Create columns

            //row layout -> group header + column headers
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Plain column headers are hidden because every column's caption comes from the group
            // hierarchy built below.
            e.Layout.Bands[0].ColHeadersVisible = false;

            //row layout groups
            e.Layout.Bands[0].Groups.Add("grp1", "");   //key can't be numeric, so there is "grp1" and not "1"
            // The letters A to F are the top header row; the formula caption on group fF refers to
            // the columns by these letters.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            //row layout column groups
            e.Layout.Bands[0].Groups.Add("col1", LegendTechnology);
            // Each column sits in a chain grpX → colX → fX → column, giving three header rows:
            // letter, translated caption, formula.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // A label height of 100 pixels leaves room for the tall Technology caption.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);  //vertical labels

            e.Layout.Bands[0].Groups.Add("colA", LegendChemical);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", LegendProduced);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", LegendDestruction);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colE", LegendUtilisation);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            e.Layout.Bands[0].Groups.Add("colF", LegendN2OEmissionsGg);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Formula displayed in the column group header caption provides visual feedback 
            // on how the column values contained in the grouping column group are derived.
            e.Layout.Bands[0].Groups.Add("f1", "");
            // All formula groups except fF have an empty caption; only the emissions column is
            // computed.
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            // This caption mirrors the formula assigned to colEmissions further down, so changing
            // one without the other makes the header disagree with the values.
            e.Layout.Bands[0].Groups.Add("fF", "F = B*C*(1-D*E)/10^6");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            // Hide the record id column
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.record_id].Hidden = true;

            //ValueList for Chemicals

            //control if valuelist for chemicals exists - due to onactivate repeat event
            if (!e.Layout.ValueLists.Exists("chemicals"))
            {
                //Valuelist for Chemicals
                e.Layout.ValueLists.Add("chemicals");

                //add items
                e.Layout.ValueLists["chemicals"].ValueListItems.Add("Caprolactam");
                // The value list is created only once per layout, so repeated InitializeLayout
                // calls neither add it twice nor duplicate its three items.
                e.Layout.ValueLists["chemicals"].ValueListItems.Add("Glyoxal");
                e.Layout.ValueLists["chemicals"].ValueListItems.Add("Glyoxylic Acid");
            }

            // Make sure the column is below the group in the correct relative position in the Group's column collection. 
            // These column are important when rows are collapsed.

            #region Technology

            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.technology].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // Adjacent rows with the same technology are shown as one merged cell; combined with
            // the technology sort below, each technology appears as one block.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.technology].MergedCellStyle = MergedCellStyle.Always;

            #endregion Technology

            #region Chemical

            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            // DropDownValidate accepts only entries of the chemicals value list, so a chemical
            // cell can hold only the three listed names.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownValidate;
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical].ValueList = e.Layout.ValueLists["chemicals"];

            #endregion Chemical

            #region Produced

            // Quantity produced is column B of the formula and is also summed in sum_produced.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.produced].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.produced].CellAppearance.TextHAlign = HAlign.Right;

            //tag for Calculation Manager and GridExports
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.produced].Tag = UltraUtilities.ColumnTag.actvt_data;
                        
            //editor and logic for production interval
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.produced].MinValue = 0;    //domain support
            // The NK button on this column calls grid_Activity_NK_Click, which records the NK
            // state in the a_nk and e_nk columns through UltraUtilities.
            UltraUtilities.AddNKButtonControl2Column((UltraGridColumn)e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.produced], new EditorButtonEventHandler(grid_Activity_NK_Click));

            #endregion Produced

            #region CombinedProduceEmissionFactor

            // Emission factor is column C of the formula; values are chosen from the
            // EmissionFactors dropdown.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.ef_value].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.ef_value].CellAppearance.TextHAlign = HAlign.Right;

            //validation and domain
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.ef_value].MinValue = 0;
            // The dropdown is filtered in grid_AfterCellActivate to the active row's chemical
            // before the user picks a value.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.ef_value].ValueList = EmissionFactors;
            //tag for GridExports
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.ef_value].Tag = UltraUtilities.ColumnTag.ef_value;

            #endregion CombinedProduceEmissionFactor

            #region Destruction

            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.destruction].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.destruction].CellAppearance.TextHAlign = HAlign.Right;

            // D is limited to the range 0 to 1, and so is E below, so the product D*E is at most 1
            // and (1 - D*E) cannot go negative.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.destruction].MinValue = 0;
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.destruction].MaxValue = 1;
            //tag for GridExports
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.destruction].Tag = UltraUtilities.ColumnTag.ef_value;

            #endregion Destruction

            #region Utilisation

            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.utilisation].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.utilisation].CellAppearance.TextHAlign = HAlign.Right;

            // Same 0 to 1 range as destruction; with D = 0 or E = 0 the abatement term is 1 and
            // the emissions are simply B*C/10^6.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.utilisation].MinValue = 0;
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.utilisation].MaxValue = 1;
            //tag for GridExports
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.utilisation].Tag = UltraUtilities.ColumnTag.ef_value;

            #endregion Utilisation

            #region Emissions

            // Add new column for Emissions
            UltraGridColumn colEmissions = e.Layout.Bands[0].Columns.Add(UltraUtilities.DataTableAdapter.TIpcc59.Columns.em_gg);
            // The emissions column is added to the grid layout here and placed under the fF
            // formula group.
            colEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            colEmissions.CellAppearance.BackColor = Color.LightGreen;
            colEmissions.CellAppearance.TextHAlign = HAlign.Right;
            // Worked example: B = 1000, C = 9, D = 0.5, E = 0.8 gives 1000 * 9 * (1 - 0.4) = 5400,
            // divided by 1000000 = 0.0054 Gg.
            colEmissions.Formula = "([produced] * [ef_value] * (1 - [destruction] * [utilisation])) / 1000000";

            //tag for GridExports
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.em_gg].Tag = UltraUtilities.ColumnTag.total_gg;

            //editor and logic for emission NK
            UltraUtilities.AddNKButtonControl2Column((UltraGridColumn)e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.em_gg],
                  new EditorButtonEventHandler(grid_Emissions_NK_Click));

            #endregion Emissions

            #region Documentations

            // Add Documentantion buttons and columns
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // And then hide the original column
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.documentation].Hidden = true;

            // Hide the a_nk and e_nk original columns
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.a_nk].Hidden = true;
            // The NK columns are only hidden; grid_InitializeRow and the cell handlers still read
            // their values.
            e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.e_nk].Hidden = true;

            #endregion Documentations

            #endregion Create columns

            #region Summaries

            // Add sum summaries
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.produced], SummaryPosition.UseSummaryPositionColumn);
            // "{0}" shows the plain sum without a label text in the summary cell.
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns[UltraUtilities.DataTableAdapter.TIpcc59.Columns.em_gg], SummaryPosition.UseSummaryPositionColumn);
            // The emissions sum totals the formula column, so it updates whenever any B to E value
            // changes.
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            #endregion Summaries

            //style
            UltraUtilities.ApplyStyle2Grid(grid, null);

            //sorting Technology asc, Chemical asc
            e.Layout.Bands[0].SortedColumns.Add(UltraUtilities.DataTableAdapter.TIpcc59.Columns.technology, false);
            // Sort is technology ascending and then chemical ascending; grid_AfterRowUpdate moves
            // edited rows back into this order.
            e.Layout.Bands[0].SortedColumns.Add(UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical, false);
        }

        /// <summary>
        /// Expects the bound list object to be a DataRowView and the a_nk and e_nk values to cast
        /// to string; it recolours NK and error cells each time a row is initialised or refreshed.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //NK - to color NK and error cells
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, (string)e.Row.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.a_nk].Value,
                (string)e.Row.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.e_nk].Value);
        }

        /// <summary>
        /// After the NK state is recorded in the active row, the active cell is deactivated so its
        /// editor closes and the row shows the new state.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            //NK - for more info see function header
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, UltraUtilities.DataTableAdapter.TIpcc59.Columns.a_nk,
                    UltraUtilities.DataTableAdapter.TIpcc59.Columns.e_nk);

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Works like the activity handler but only sets the emissions NK code in e_nk.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            //NK - for more info see function header
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, UltraUtilities.DataTableAdapter.TIpcc59.Columns.e_nk);

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        #endregion grid

        /// <summary>
        /// Filters the EF dropdown to rows whose chemical matches the active grid row, e.g. a row
        /// with Glyoxal shows only Glyoxal factors; the grid cell is looked up with the TEF
        /// chemical key, so that key must also name a grid column.
        /// </summary>
        private void grid_AfterCellActivate(object sender, EventArgs e)
        {
            //filter for EF when combined
            if (grid.ActiveCell.Column.Key == UltraUtilities.DataTableAdapter.TIpcc59.Columns.ef_value)
            {
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], UltraUtilities.DataTableAdapter.TEF.Columns.chemical, grid.ActiveCell.Row.Cells[UltraUtilities.DataTableAdapter.TEF.Columns.chemical].Value, true);
            }
        }

        /// <summary>
        /// Passes the active cell and its row's current NK codes to UltraUtilities before the cell
        /// loses focus.
        /// </summary>
        private void grid2B2_BeforeCellDeactivate(Object sender, CancelEventArgs e)
        {
            //NK
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.a_nk].Value.ToString(),
                                                                       Grid.ActiveRow.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.e_nk].Value.ToString());
        }

        /// <summary>
        /// Duplicates matter only for the two key columns, technology and chemical; edits to other
        /// columns are never checked.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            //control of duplicity
            if (e.CancellingEditOperation) return;  //it is not needed to check duplicities if not conform validation
            
            if (Grid.ActiveCell.Column.Key == UltraUtilities.DataTableAdapter.TIpcc59.Columns.technology ||
                Grid.ActiveCell.Column.Key == UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical)
            {
                // hasDuplicateRow is handed over as the check to run, and text 1780 is the message
                // passed along with it.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, hasDuplicateRow, getText(1780));
            }
        }

        /// <summary>
        /// Validation of row - for duplicity
        /// </summary>
        /// <returns>true if another row has the same Technology and Chemical, false if not</returns>
        private bool hasDuplicateRow(UltraGridCell cell)
        {
            //control of combination Technology + Chemical

            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                // Compares the displayed texts in lower case and skips the edited row by index, so
                // "Glyoxal" and "glyoxal" with the same technology count as a duplicate.
                if (row.Index != cell.Row.Index && cell.Row.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.technology].Text.ToLower() == row.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.technology].Text.ToLower()
                    && cell.Row.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical].Text.ToLower() == row.Cells[UltraUtilities.DataTableAdapter.TIpcc59.Columns.chemical].Text.ToLower())
                {
                    return true;
                }
            }
            // Also returned when the band has no other data rows.
            return false;
        }

        private void grid_AfterRowUpdate(object sender, RowEventArgs e)
        {
            // Moves the saved row to its place in the technology and chemical sort.
            e.Row.RefreshSortPosition();
        }

        #endregion EventHandlers - grids

        /// <summary>
        /// Only the hidden save button is affected; the delete button keeps its own state.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #region Language...

        private String getText(int id)
        {
            // Both overloads delegate to Data4UC, one by numeric text id and one by control.
            return Data4UC.getText(id);
        }

        private String getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Called on Load and on each language change; legend labels get a ": " suffix and the
        /// delete button a "..." suffix.
        /// </summary>
        private void changeStaticTexts()
        {
            //GroupBoxes
            gbxWorksheet.Text = getText(gbxWorksheet);

            //Sector, category         
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            //buttons
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            // The time series button is translated by numeric id instead of by control.
            btnTSEntry.Text = getText(1242); //Time Series data entry
        }

        /// <summary>
        /// Each check guards against a layout that has not been built yet, so a language change
        /// before the grid or dropdown is bound is harmless.
        /// </summary>
        private void changeDynamicTexts()
        {
            //dynamic texts in grid Main and child
            //due to refresh grid bands and columns       
            if (Grid != null)
            {
                //=group headers
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Only the translated caption groups col1 to colF are updated; letter and
                    // formula groups keep their fixed captions.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                //=grid record
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Firing InitializeRow again runs grid_InitializeRow for every row, reapplying
                    // the NK and error colouring.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow); //refreshing of header rows with chemicals formulas
                }
            }

            //dynamic texts in dropdowns
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null &&
                EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null &&
                EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                //=EmissionFactors
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Group header refreshing
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Group keys must match those added in grid_InitializeLayout; indexing a missing key
            // fails.
            gc["col1"].Header.Caption = LegendTechnology;
            gc["colA"].Header.Caption = LegendChemical;
            gc["colB"].Header.Caption = LegendProduced;
            gc["colC"].Header.Caption = LegendEmissionFactor;
            gc["colD"].Header.Caption = LegendDestruction;
            gc["colE"].Header.Caption = LegendUtilisation;
            gc["colF"].Header.Caption = LegendN2OEmissionsGg;
        }

        /// <summary>
        /// EF dropdown texts
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // Keys come from the EF table, not the worksheet table; the remark column is captioned
            // with the uncertainty legend.
            cc[UltraUtilities.DataTableAdapter.TEF.Columns.chemical].Header.Caption = LegendChemical;
            cc[UltraUtilities.DataTableAdapter.TEF.Columns.prod_process].Header.Caption = LegendProductionProcess;
            cc[UltraUtilities.DataTableAdapter.TEF.Columns.value].Header.Caption = LegendN2OEmissionFactor;
            cc[UltraUtilities.DataTableAdapter.TEF.Columns.remark].Header.Caption = LegendUncertainty;
        }

        #endregion Language...

        #endregion Help functions

        #region IGasControl
        
        /// <summary>
        /// Occurs when data have been changed
        /// for imformation about change of menu and text in title gas 
        /// in the parent form
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Helper method to raise event
        /// </summary>        
        private void raiseSelectedGasChanged(GasArgs e)
        {
            //control whether there are listeners to the event
            if (SelectedGasChanged != null) SelectedGasChanged(this, e);
        }

        /// <summary>
        /// Used gas
        /// </summary>
        public Gas SelectedGas
        {
            // Looked up on every read through Data4UC, by formula, always N2O; this control never
            // offers another gas.
            get { return Data4UC.MngGas.GetItem("Formulae", "N2O"); }
        }
        
        #endregion IGasControl

        /// <summary>
        /// language
        /// </summary>
        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // Only static texts are set here; grid captions come from the legend properties when
            // the grid layout is built.
            changeStaticTexts();
        }

        /// <summary>
        /// Time Series data entry
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal and receives this control and the shared worksheet.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);

            // Rerunning activation after the dialog closes reloads the EF table and refills the
            // grid with any data entered there, and raises SelectedGasChanged again.
            OnUCActivate();
        }
    }
}
