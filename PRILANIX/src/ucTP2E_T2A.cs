using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.SupportDialogs;


namespace PRILANIX
{
    public partial class ucTP2E_T2A : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        ITranslator trans;        
        private IData4WorksheetUC data4UC;
        private Infragistics.Win.UltraWinGrid.UltraDropDown emissionFactors;

        /// <summary>
        /// common class which distributes worksheet events (language changed, color scheme, warning/error)
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }


        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="eventDistributor"></param>
        public ucTP2E_T2A(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;

            // emission factors dropdown - layout
            EmissionFactors = new UltraDropDown();
            // Attached before any DataSource is set, so the layout handler also runs on the first
            // binding in OnUCActivate.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
            cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
        }
                
        /// <summary>
        /// translates the static ui texts to the selected language when <see cref="EventDistributor"/> raises the language changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Labels are translated first, then the grid headers.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Implements event from <see cref="IDocContainer.ColorSchemeChanged"/> and applies the new appearance to all grids of the tab.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (grid != null) UltraUtilities.ApplyStyle2Grid(grid, e);
            if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);            
        }

        /// <summary>
        /// Implements IWorksheetUC interface method - called when the user control will be activated.
        /// </summary>
        public void OnUCActivate()
        {
            // controller events subscribe again (removed first so they are never attached twice)
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
            // Stays true only around the data source swap below.
            Initialization = true; // turn off some event handling during initialization
            // grid 
            EmissionFactors.DataSource = null; // force dropdown to read columns again (because of dynamically changing of columns between IPCC categories and fuels)
            // The EF table is read for the IPCC category selected at activation time, so it is
            // re-read on every activation.
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode });
            Initialization = false;

            // SelectionChangeCommitted is raised only by a user choice, not when the list is
            // bound, so the handler is called directly. This applies the gas filter to the new
            // dropdown source and reloads the grid data. Initialization is already false again, so
            // its handlers run normally.
            cbxGas_SelectionChangeCommitted(cbxGas, new System.EventArgs());            
        }

        /// <summary>
        /// Implements IWorksheetUC interface method - called when the user control will be deactivated.
        /// </summary>
        public void OnUCDeactivate()
        {
            // controller events unsubscribe
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // These handlers are attached in the constructor and again in OnUCActivate.
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        
        /// <summary>
        /// When true, filters and other event handlers are disabled.
        /// </summary>
        public bool Initialization { get; set; }
        /// <summary>
        /// data accessory class for IPCCCategoryTable
        /// </summary>
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        /// <summary>
        /// Multilanguage translator
        /// </summary>
        public ITranslator Translator { get { return trans; } set { trans = value; } }
        /// <summary>
        /// dropdown object used in grid
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraDropDown EmissionFactors { get { return emissionFactors; } set { emissionFactors = value; } }
        /// <summary>
        /// The only one grid.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid { get { return this.grid; } }
        
        #region UC 2.B.2 properties

        /// <summary>
        /// This worksheet has no fuel type or WTS gas combo, so these members always return null.
        /// </summary>
        public ComboBox FuelTypes { get { return null; } }
        public ComboBox GasWTS { get { return null; } }
        public Button BtnRowSave { get { return this.btnRowSave; } }
        public Button BtnDelRows { get { return this.btnDelSelRows; } }
        public Button BtnUncertainties { get { return this.btnUncertainties;} }        
        /// <summary>
        /// Sector name from Sectors.cs
        /// On 1.S1.BL1 tabs it's related to underlying IPCC category
        /// </summary>
        public string Sector  { get { return lblSector.Text; } }
        /// <summary>
        /// selected category label text
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { this.lblCategory.Text = value.Trim(); } }
        /// <summary>
        /// subcategory code
        /// </summary>
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }

        /// <summary>
        /// "Plant"
        /// </summary>
        string LegendPlant { get { return getText(1764); } }
        /// <summary>
        /// "Consumption (kg)"
        /// </summary>
        string LegendConsumption { get { return String.Format("{1}{0}(kg)", Environment.NewLine, getText(1820)); } }
        /// <summary>
        /// "Use Rate, Ui (ratio)"
        /// </summary>
        string LegendUseRate { get { return String.Format("{1}, Ui{0}({2})", Environment.NewLine, getText(1827), getText(162)); } }
        /// <summary>
        /// "Heel, hi (ratio)"
        /// </summary>
        string LegendHeel { get { return String.Format("{1}, hi{0}({2})", Environment.NewLine, getText(1818), getText(162)); } }
        /// <summary>
        /// "Emission Control, ai (ratio)"
        /// </summary>
        string LegendEmissionControl { get { return String.Format("{1}, ai{0}({2})", Environment.NewLine, getText(1823), getText(162)); } }
        /// <summary>
        /// "Destroyed, di (ratio)"
        /// </summary>
        string LegendDestroyed { get { return String.Format("{1}, di{0}({2})", Environment.NewLine, getText(1824), getText(162)); } }
        /// <summary>
        /// Emissions (Gg)
        /// </summary>
        string LegendEmissionsGg { get { return String.Format("{1}{0}(Gg)", Environment.NewLine, getText(311)); } }
#endregion

        /* =================================================
           GRID 
           ================================================= */
        /// <summary>
        /// Initializes layout for the grid (grid is DS and grid column are banded)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // data errors
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // row operations: adding allowed, deleting forbidden
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            // Rows can be added but not deleted. btnDelSelRows is also hidden and disabled in the
            // designer.
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            // summary appearance
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // BEFORE setting any bands, set RowLayoutStyle
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are switched off. All header text comes from three nested group
            // levels: the letter groups (grp*), the translated caption groups (col*) and the
            // note/formula groups (f*). Each data column sits under an f* group.
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region grid - create and initialize row layout groups
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("col1", LegendPlant);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            // Only col1 is given a label size, a height of 100 for the caption row. This leaves
            // room for the two-line captions built by the Legend properties.
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
            e.Layout.Bands[0].Groups.Add("colA", LegendConsumption);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", LegendUseRate);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", LegendHeel);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", LegendEmissionControl);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", LegendDestroyed);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colF", LegendEmissionsGg);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            // A fixed, untranslated note telling the user that the formula uses 1 - Ui.
            e.Layout.Bands[0].Groups.Add("fB", "1- Ui, not Ui");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fF", "F=A*(1-B)*(1-C)*(1-D*E)/10^6");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
            #endregion
            #region grid - set column layout and format
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // plant
            e.Layout.Bands[0].Columns["plant"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // Plant, consumption, heel, ec and dec are read-only here. Among the inputs, only
            // use_rate can be edited in this grid.
            e.Layout.Bands[0].Columns["plant"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["plant"].CellAppearance.BackColor = Color.LightGray;

            // consumption 
            e.Layout.Bands[0].Columns["consumption"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["consumption"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["consumption"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["consumption"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["consumption"].CellAppearance.BackColor = Color.LightGray;

            // useRate
            e.Layout.Bands[0].Columns["use_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["use_rate"].CellAppearance.TextHAlign = HAlign.Right;
            // Limits use_rate to the range 0 to 1, because it enters the formula as 1 - Ui.
            e.Layout.Bands[0].Columns["use_rate"].MinValue = 0;
            e.Layout.Bands[0].Columns["use_rate"].MaxValue = 1;
            // Values are offered from the EF dropdown, which is filtered per gas in
            // cbxGas_SelectionChangeCommitted.
            e.Layout.Bands[0].Columns["use_rate"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["use_rate"].Tag = UltraUtilities.ColumnTag.ef_value;            

            // heel
            e.Layout.Bands[0].Columns["heel"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["heel"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["heel"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["heel"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["heel"].CellAppearance.BackColor = Color.LightGray;

            // emission contrls
            e.Layout.Bands[0].Columns["ec"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["ec"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ec"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ec"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ec"].CellAppearance.BackColor = Color.LightGray;

            // destroyed
            e.Layout.Bands[0].Columns["dec"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["dec"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["dec"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["dec"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["dec"].CellAppearance.BackColor = Color.LightGray;

            // emission Gg
            UltraGridColumn gridColumn = e.Layout.Bands[0].Columns.Add("em_gg");
            gridColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            gridColumn.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            gridColumn.CellAppearance.TextHAlign = HAlign.Right;
            // Works in kilograms and divides by 10^6 to give gigagrams. Example: consumption 1000,
            // use_rate 0.8, heel 0.1, ec 0.5, dec 0.9 gives 1000 * 0.2 * 0.9 * (1 - 0.45) = 99 kg,
            // so em_gg = 0.000099. The caption of group fF spells out the same formula, so change
            // both together.
            gridColumn.Formula = "([consumption] * (1-[use_rate]) * (1-[heel]) * (1-[ec]*[dec])) / 1000000";
            gridColumn.Tag = UltraUtilities.ColumnTag.total_gg;

            // add buttons with NK <-> value behavior to some of columns
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], new EditorButtonEventHandler(grid_Emissions_NK_Click));

            // columns for buttons -> document, edited by user
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // Hidden after CreateActionButtons has set up the documentation column.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            
            // it's just string which represents "NK editable by user" - is globaly created, hidden column
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            #endregion

            #region grid - add summaries
            // Totals of consumption and emissions in the summary row. The "{0}" format shows the
            // bare sum with no label.
            e.Layout.Bands[0].Summaries.Add("sum_cons", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["consumption"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_cons"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            #endregion grid setting
            // Null arguments apply the default style. Later scheme changes arrive through
            // OnColorSchemeChanged.
            UltraUtilities.ApplyStyle2Grid(this.grid, null);
        }

        private void grid_InitializeRow(object sender, Infragistics.Win.UltraWinGrid.InitializeRowEventArgs e)
        {
            // Requires the grid to be bound to a DataView, because ListObject is cast to
            // DataRowView. e_nk must hold a string or null; a DBNull value fails the cast.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, "", (string)e.Row.Cells["e_nk"].Value);            
        }
        
        private void grid_Emissions_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            // After the NK toggle, the active cell leaves its activated state.
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        private void grid2B2_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // ActiveRow must not be null here, because e_nk is read from it.
            UltraUtilities.OnChangeCell(Grid.ActiveCell, "", Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }
        /*=================================================
         * EMISSION FACTORS DROPDOWN
         =================================================*/
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value member are the same column, so a chosen entry stores the factor
            // value itself in use_rate.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";
            e.Layout.Bands[0].ColHeadersVisible = false;
            // Hidden, but still needed as the filter key for the gas filter.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        /* POPULATE THE LISTBOX (EF LIST), dropdown for EFs and "EF NK" ripple have to be switched off during population,
         * because of an automatic value insert - "DefaultValue"
         * This could be make up by setting a DataTable as a DataSource for a grid - when the EF listbox loses the value as
         * a descendant of a grid and it's switched off/on, the data are obtained from the source
         */
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas = default(Gas);
            // cbxGas has no ValueMember, so SelectedValue is the bound Gas object itself. When
            // nothing is selected, the method returns without raising the event or reloading data.
            if ((gas = (Gas)cbxGas.SelectedValue) == null)
                return;
            
            // Listeners are told about the new gas before the EF filter changes and before
            // FillData reloads the rows.
            raiseSelectedGasChanged(gas);
            // The filter keys on the hidden gas_id column of the dropdown, so use_rate offers only
            // the factors of this gas.
            UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "gas_id", gas.Id, true);
            // FillData receives the whole control and reads the gas from it.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Enables / disables buttons for row manipulation.
        /// </summary>
        /// <param name="enabled"></param>
        public void SetControls(bool enabled)
        {
            // Only btnRowSave is switched. btnDelSelRows keeps its designer state.
            btnRowSave.Enabled = enabled;
        }
        ///
        /// <summary>
        /// translates texts using a translator and language id from a selected row / datagrid combobox.
        /// </summary>
        /// <param name="id">Text related to the id</param>
        /// <returns>Text in language selected via language combo box.</returns>
        private string getText(int id) { return Data4UC.getText(id); }
        private string getText(Control ctrl) { return Data4UC.getText(ctrl); }

        /// <summary>
        /// Changes texts of static elements - labels
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // The translated text gets ": " appended, matching the designer text "Sector:".
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            btnUncertainties.Text = getText(btnUncertainties);
            btnTSEntry.Text = getText(1242); // Time Series data entry...            
            lblGas.Text = getText(247);
        }

        /// <summary>
        /// when fuel type and / or gas has changed
        /// </summary>
        private void changeDynamicTexts()
        {
            // grid - heders and rows            
            if (Grid != null)
            {
                // ask for band 0 of grid over LayoutGroups and there are group list, retranslate headers
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                // request grid on refresh - it will call retranslation
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Skipped when the grid has no rows.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }
            }
        }

        /// <summary>
        /// every time sets up new named grid headers dedicated for 2.B.2 substance
        /// </summary>
        /// <param name="gc"></param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Only the caption groups are retranslated. The letter groups and the note and formula
            // captions of the f* groups keep their fixed text.
            gc["col1"].Header.Caption = LegendPlant;
            gc["colA"].Header.Caption = LegendConsumption;
            gc["colB"].Header.Caption = LegendUseRate;
            gc["colC"].Header.Caption = LegendHeel;
            gc["colD"].Header.Caption = LegendEmissionControl;
            gc["colE"].Header.Caption = LegendDestroyed;
            gc["colF"].Header.Caption = LegendEmissionsGg;
        }

        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raised only when someone has subscribed.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
        }

        /// <summary>
        /// Returns the same Gas object as cbxGas.SelectedValue, or null when nothing is selected.
        /// </summary>
        public Gas SelectedGas { get { return (Gas)this.cbxGas.SelectedItem; } }

        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
           

            BindingSource bs = new BindingSource();
            // Only gases indexed under the current IPCC code and worksheet are listed.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { bs.Add(gas); }, new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            this.cbxGas.DataSource = bs;
            // Setting the DataSource does not raise SelectionChangeCommitted, so no data is loaded
            // here. Loading happens in OnUCActivate.
            this.cbxGas.DisplayMember = "FullName";
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);            
            // Modal. The grid is reloaded only after the dialog closes.
            f.ShowDialog(this);
            // for display filtered data
            OnUCActivate();
        }
    }
}
