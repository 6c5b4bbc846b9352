/*
 * Shows one worksheet grid for fluorinated-compound emissions in the 2.E categories and works out
 * an emissions value for each row. OnUCActivate first loads the emission-factor dropdown for the
 * selected IPCC code, then asks Data4UC to fill the grid. grid_InitializeLayout then builds a
 * header tree and column layout whose shape and emissions formula depend on that code, and
 * grid_InitializeRow re-checks each row's notation keys and missing inputs. Choosing a gas copies
 * its emission factor and CO2-equivalent factor into the row and raises SelectedGasChanged. The
 * notation-key buttons write a_nk and e_nk, which lock or clear inputs.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    public partial class ucTP2E : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Taken from SharedItems.Instance in the constructor; CellListSelect reads GwpType from it
        /// to fill co2_equivalent.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Kept so OnUCDeactivate can unsubscribe the same two handlers the constructor subscribed.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Dropdown used as the gas_id column's value list; its rows hold gas_id, gas_name,
        /// ef_value, unit and remark, and they feed values into the grid row when a gas is chosen.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Supplies the selected IPCC category, the localized texts, the gas manager and the
        /// emission-factor table, so nearly every method depends on it being set before the control
        /// is activated or laid out.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Set to true only while OnUCActivate reloads the dropdown and the grid data, and false
        /// otherwise.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// InitializeComponent must run first, because the handlers wired here and in the designer
        /// code refer to the controls it creates.
        /// </summary>
        public ucTP2E(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            this.InitializeComponent();
            this.ShrItems = SharedItems.Instance;
            this.EventDistributor = eventDistributor;
            // The dropdown is created once here and its layout handler attached before any data is
            // bound, so each later DataSource assignment in FillGases reaches
            // EmissionFactors_InitializeLayout.
            this.Initialization = false;
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            //Register all events relative to applications user options change
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            // These subscriptions last until OnUCDeactivate removes them.
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// Changes all static and dynamic texts to the currently set language.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event's argument.</param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static captions come from control lookups; dynamic texts rebuild grid headers, row
            // tooltips and dropdown captions.
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both grids, skipping either one that is null.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
            if (this.EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
            }
        }

        /// <summary>
        /// Runs each time the dropdown gets a new data source, so the display and value members and
        /// column looks are applied again after every FillGases. It expects the bound table to have
        /// the columns gas_id, gas_name, ef_value, remark and unit.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // The cell shows gas_name while gas_id is the value stored in the grid's gas_id
            // column.
            this.EmissionFactors.DisplayMember = "gas_name";
            this.EmissionFactors.ValueMember = "gas_id";

            // AutoFixed row sizing together with a multiline remark column lets long remarks wrap
            // inside rows of one shared height.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            //hide gas_id column
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            //change backcolor and font
            e.Layout.Bands[0].Columns["gas_name"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["gas_name"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            //change alignment
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            //change width and multiline
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // Captions are set here so that a table rebound after a language change still shows
            // texts in the current language.
            setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            //apply styles from style library and user style
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        /// <summary>
        /// Reloads the control: the dropdown is filled first so the gas_id value list has rows when
        /// the grid data arrives.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;

            // FillGases reports its own errors, so FillData still runs even when the dropdown
            // could not be loaded.
            this.FillGases();
            this.Data4UC.FillData(this);

            this.Initialization = false;
        }

        /// <summary>
        /// Removes the handlers added in the constructor; calling OnUCActivate again does not add
        /// them back.
        /// </summary>
        public void OnUCDeactivate()
        {
            //Unregister the class from events
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        #region IWorksheetUC Members

        /// <summary>
        /// Plain flag backing the interface member; nothing here reads it apart from OnUCActivate
        /// setting it.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get
            {
                return this.emissionFactors;
            }
            set
            {
                this.emissionFactors = value;
            }
        }

        /// <summary>
        /// Exposes the designer's grid under the interface name used by the styling and
        /// text-refresh code.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                return grid2E;
            }
        }

        public Button BtnRowSave
        {
            get
            {
                return this.btnRowSave;
            }
        }

        public Button BtnDelRows
        {
            get
            {
                return this.btnDelSelRows;
            }
        }

        public Button BtnUncertainties
        {
            get
            {
                return this.btnUncertainties;
            }
        }

        public IData4WorksheetUC Data4UC
        {
            get
            {
                return this.data4UC;
            }
            set
            {
                this.data4UC = value;
            }
        }

        public string Sector
        {
            get
            {
                return this.lblSector.Text;
            }
        }

        /// <summary>
        /// The setter trims the text; a null value would throw in Trim.
        /// </summary>
        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            set
            {
                this.lblCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get
            {
                return this.lblSheet.Text;
            }
        }

        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                this.lblSubCategory.Text = value.Trim();
            }
        }

        #endregion

        #region Grids texts

        //grid columns captions
        private string Remark { get { return getText(144); } }
        /// <summary>
        /// Each text property asks Data4UC for a localized string by numeric id each time it is
        /// read, so a language change is seen without any caching.
        /// </summary>
        private string NK { get { return getText(202); } }

        //some texts for messages
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }

        //IPCC Code 2.E general labels
        private string FluorinatedCompounds { get { return String.Format("{0}", getText(348)); } }
        /// <summary>
        /// The format puts the second argument, then a line break, then the third in parentheses;
        /// with texts "Name" and "unit" the caption reads "Name", newline, "(unit)".
        /// </summary>
        private string APPCUFraction { get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(349), getText(162)); } }
        /// <summary>
        /// Picks the unit text by category; all four codes share the same name text and differ only
        /// in the unit id.
        /// </summary>
        private string ManCapacity 
        { 
            get 
            {
                switch (this.Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.E.1":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(350), getText(351));
                    case "2.E.2":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(350), getText(352));
                    case "2.E.3":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(350), getText(353));
                    case "2.E.4":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(350), getText(354));
                }
                // Any code outside 2.E.1 to 2.E.4 gets an empty caption.
                return "";
            }
        }
        /// <summary>
        /// Works like ManCapacity, with a separate set of unit ids for each category.
        /// </summary>
        private string EmissionFactor 
        { 
            get 
            {
                switch (this.Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.E.1":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(355), getText(356));
                    case "2.E.2":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(355), getText(357));
                    case "2.E.3":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(355), getText(358));
                    case "2.E.4":
                        return String.Format("{1}{0}({2})", Environment.NewLine, getText(355), getText(359));
                }
                return "";
            }
        }
        private string PVFraction { get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(360), getText(162)); } }
        /// <summary>
        /// Shows two unit texts separated by a slash inside the parentheses.
        /// </summary>
        private string CO2Equivalent { get { return String.Format("{1}{0}({2}/{3})", Environment.NewLine, getText(361), getText(160), getText(362)); } }
        private string Emissions { get { return String.Format("{1}{0}({2})", Environment.NewLine, getText(363), getText(364)); } }

        //Notation key tooltips captions
        private string IncludedElsewhere { get { return getText(237); } }
        /// <summary>
        /// Tooltip texts for the notation-key images that grid_InitializeRow places on the
        /// man_capacity and emissions cells.
        /// </summary>
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        //grid messages
        private string MissingCO2EquivalentConversionFactor { get { return getText(454); } }

        //EF grid texts
        private string EFGasName { get { return getText(247); } }
        private string EFValue { get { return getText(220); } }
        private string EFUnit { get { return getText(543); } }

        #endregion

        /// <summary>
        /// Blocks manual changes to man_capacity while the row's activity key is IE or NO, which is
        /// why grid_Activity_NK_Click clears the inputs before it writes a_nk.
        /// </summary>
        private void grid2E_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // The cast assumes a_nk holds a string.
            String a_nk = (String)e.Cell.Row.Cells["a_nk"].Value;

            if (e.Cell.Column.Key == "man_capacity")
            {
                if (a_nk == "IE" || a_nk == "NO")
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handles the Grid's InitializeLayout event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event's argument.</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // CellsOnly lets the column errors set on the DataRow in grid_InitializeRow show up as
            // cell error icons.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            // The add row stays pinned above the data rows.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            //summary look
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            //set header word wrap
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            //set vertical layout structure style for main band
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            //hide all column captions
            e.Layout.Bands[0].ColHeadersVisible = false;

            //2.E groups and subgroups captions
            e.Layout.Bands[0].Groups.Add("grp1", "");
            // The band's headers form three levels: the grp groups carry the letters A to F, the
            // col groups beneath them carry the localized captions, and the f groups at the bottom
            // carry the formula text and hold the columns. Column headers are hidden, so these
            // groups are the only headings.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Nesting is set through ParentGroup, so each child group must be added after its
            // parent exists.
            e.Layout.Bands[0].Groups.Add("col1", FluorinatedCompounds);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("colA", APPCUFraction);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", ManCapacity);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Only 2.E.3 has the pv_fraction input, so it gets six lettered columns; in the other
            // categories the emission factor moves to C and emissions to E.
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.3")
            {
                e.Layout.Bands[0].Groups.Add("colC", PVFraction);
                e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

                e.Layout.Bands[0].Groups.Add("colD", EmissionFactor);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

                e.Layout.Bands[0].Groups.Add("colE", CO2Equivalent);
                e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

                e.Layout.Bands[0].Groups.Add("colF", Emissions);
                e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            }
            else
            {
                e.Layout.Bands[0].Groups.Add("colC", EmissionFactor);
                e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

                e.Layout.Bands[0].Groups.Add("colD", CO2Equivalent);
                e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

                e.Layout.Bands[0].Groups.Add("colE", Emissions);
                e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
                // In categories without pv_fraction there is no colF or fF, so the F heading is
                // hidden instead of being filled.
                e.Layout.Bands[0].Groups["grpF"].Hidden = true;
            }
            // The documentation heading has empty captions at every level; the action buttons go
            // under fDoc.
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            // The bottom group above the emissions column shows its formula; for 2.E.3 that group
            // is fF, otherwise fE.
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.3")
            {
                e.Layout.Bands[0].Groups.Add("fE", "");
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

                //2E3
                e.Layout.Bands[0].Groups.Add("fF", "F = A * B * C * D * E / 10^3");
                e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            }
            else
            {
                // The 10^3 factor here matches the "* 1000" in the 2.E.1 and 2.E.4 formulas set
                // later.
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.1" || Data4UC.SelectedIPCCCategory.IpccCode == "2.E.4")
                {
                    e.Layout.Bands[0].Groups.Add("fE", "E = A * B * C * D * 10^3");
                }
                else if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.2")
                {
                    e.Layout.Bands[0].Groups.Add("fE", "E = A * B * C * D");
                }
                // This needs fE to have been added in one of the branches above, so it relies on
                // the code being one of 2.E.1, 2.E.2 or 2.E.4.
                e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            }
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            //hide IDs
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            //set field properties
            //gas_id
            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            e.Layout.Bands[0].Columns["gas_id"].Tag = "ef_value";
            // Ties the gas_id cell to the EmissionFactors dropdown; DropDownList style limits
            // entries to its rows.
            e.Layout.Bands[0].Columns["gas_id"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["gas_id"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["gas_id"].CellAppearance.BackColor = Color.LightGray;

            //appcu_fraction
            e.Layout.Bands[0].Columns["appcu_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["appcu_fraction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Fractions are limited to the range 0 to 1 by the grid's column limits.
            e.Layout.Bands[0].Columns["appcu_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["appcu_fraction"].MaxValue = 1;

            //man_capacity
            e.Layout.Bands[0].Columns["man_capacity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["man_capacity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Adds a button to man_capacity that opens the activity notation-key dialog;
            // ButtonDisplayStyle.Always shows it even when the cell is not being edited.
            EditorWithText activityEditor = new EditorWithText();
            EditorButton activityButton = new EditorButton();
            activityButton.Appearance.Image = Properties.Resources.NotationKey;
            activityButton.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.grid_Activity_NK_Click);
            activityEditor.ButtonsRight.Add(activityButton);
            e.Layout.Bands[0].Columns["man_capacity"].Editor = activityEditor;
            e.Layout.Bands[0].Columns["man_capacity"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["man_capacity"].MinValue = 0;

            //pv_fraction
            e.Layout.Bands[0].Columns["pv_fraction"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["pv_fraction"].MinValue = 0;
            e.Layout.Bands[0].Columns["pv_fraction"].MaxValue = 1;

            //ef_value
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            //co2_equivalent
            e.Layout.Bands[0].Columns["co2_equivalent"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // co2_equivalent is filled only by CellListSelect from the GWP lookup, so users cannot
            // edit it.
            e.Layout.Bands[0].Columns["co2_equivalent"].CellActivation = Activation.NoEdit;

            //emissions
            UltraGridColumn band0EmissionColumn = e.Layout.Bands[0].Columns.Add("emissions");
            //look options
            band0EmissionColumn.CellAppearance.BackColor = Color.LightGreen;
            band0EmissionColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            // The formula multiplies all five columns, including pv_fraction, and only the scale
            // factor changes by category. For 2.E.3 with appcu_fraction 0.5, man_capacity 200,
            // pv_fraction 0.1, ef_value 2 and co2_equivalent 100: 0.5*200 = 100, *0.1 = 10, *2 =
            // 20, *100 = 2000, and /1000 gives 2.
            switch (Data4UC.SelectedIPCCCategory.IpccCode)
            {
                case "2.E.1":
                case "2.E.4":
                    band0EmissionColumn.Formula = "[appcu_fraction] * [man_capacity] * [pv_fraction] * [ef_value] * [co2_equivalent] * 1000";
                    break;
                case "2.E.2":
                    band0EmissionColumn.Formula = "[appcu_fraction] * [man_capacity] * [pv_fraction] * [ef_value] * [co2_equivalent]";
                    break;
                case "2.E.3":
                    band0EmissionColumn.Formula = "[appcu_fraction] * [man_capacity] * [pv_fraction] * [ef_value] * [co2_equivalent] / 1000";
                    break;
            }

            // The emissions column gets its own button, which opens the emissions notation-key
            // dialog.
            EditorWithText emissionsEditor = new EditorWithText();
            EditorButton emissionsButton = new EditorButton();
            emissionsButton.Appearance.Image = Properties.Resources.NotationKey;
            emissionsButton.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.grid_Emissions_NK_Click);
            emissionsEditor.ButtonsRight.Add(emissionsButton);
            band0EmissionColumn.Editor = emissionsEditor;
            band0EmissionColumn.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // Columns are placed into the bottom groups that match the headings built earlier;
            // outside 2.E.3, pv_fraction is hidden and every later column shifts up one letter.
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.3")
            {
                e.Layout.Bands[0].Columns["pv_fraction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
                e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
                e.Layout.Bands[0].Columns["co2_equivalent"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
                band0EmissionColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            }
            else
            {
                e.Layout.Bands[0].Columns["pv_fraction"].Hidden = true;
                e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
                e.Layout.Bands[0].Columns["co2_equivalent"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
                band0EmissionColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            }

            //Documentation
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // The raw documentation and notation-key columns stay in the data but are hidden; the
            // keys appear only as cell images and tooltips.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            //create summary
            e.Layout.Bands[0].Summaries.Add(
                "sum_emissions",
                Infragistics.Win.UltraWinGrid.SummaryType.Sum,
                e.Layout.Bands[0].Columns["emissions"],
                Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn
                );

            // The sum is shown with a plain {0} format, so no rounding is applied to it.
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            // The footer caption is looked up by the grid control, the same lookup
            // changeDynamicTexts repeats after a language change.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            //apply styles from style library and user style
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            // The label size of the colA header group is set after the styles have been applied.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
        }

        /// <summary>
        /// Handles the Grid's InitializeRow event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event's argument.</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Every cell state is reset first, so a row whose notation key was removed does not
            // keep the old lock, image, tooltip or error.
            e.Row.Cells["appcu_fraction"].Activation = Activation.AllowEdit;
            e.Row.Cells["man_capacity"].Activation = Activation.AllowEdit;
            e.Row.Cells["man_capacity"].Appearance.Image = null;
            e.Row.Cells["man_capacity"].ToolTipText = "";
            e.Row.Cells["pv_fraction"].Activation = Activation.AllowEdit;
            e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions"].Appearance.Image = null;
            e.Row.Cells["emissions"].ToolTipText = "";

            // Errors are set on the underlying DataRow, which SupportDataErrorInfo.CellsOnly then
            // shows per cell.
            DataRowView dataRowView = (DataRowView)e.Row.ListObject;
            dataRowView.Row.SetColumnError("appcu_fraction", "");
            dataRowView.Row.SetColumnError("man_capacity", "");
            dataRowView.Row.SetColumnError("pv_fraction", "");
            dataRowView.Row.SetColumnError("ef_value", "");

            // Both casts assume the key cells hold strings.
            String a_nk = (String)e.Row.Cells["a_nk"].Value;
            String e_nk = (String)e.Row.Cells["e_nk"].Value;

            // With no key or key C, inputs are required. man_capacity, pv_fraction and ef_value
            // are flagged missing only while e_nk is empty, but appcu_fraction is flagged
            // regardless: with a_nk "" and e_nk "NE", an empty appcu_fraction gets an error while
            // an empty ef_value does not.
            if (a_nk == "" || a_nk == "C")
            {
                if (e.Row.Cells["appcu_fraction"].Value == DBNull.Value)
                {
                    dataRowView.Row.SetColumnError("appcu_fraction", MissingValue);
                }
                if (e.Row.Cells["man_capacity"].Value == DBNull.Value && e_nk == "")
                {
                    dataRowView.Row.SetColumnError("man_capacity", MissingValue);
                }
                if (e.Row.Cells["pv_fraction"].Value == DBNull.Value && e_nk == "")
                {
                    dataRowView.Row.SetColumnError("pv_fraction", MissingValue);
                }
                if (e.Row.Cells["ef_value"].Value == DBNull.Value && e_nk == "")
                {
                    dataRowView.Row.SetColumnError("ef_value", MissingValue);
                }
                // C keeps the row editable and validated, and only marks man_capacity with an
                // image and tooltip.
                if (a_nk == "C")
                {
                    e.Row.Cells["man_capacity"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["man_capacity"].ToolTipText = Confidential;
                }
            }
            else
            {
                // Any other a_nk value, including a null one, takes this branch. For IE or NO the
                // inputs and emissions are locked; man_capacity remains AllowEdit here, but
                // grid2E_BeforeCellUpdate rejects its changes.
                if (a_nk == "IE")
                {
                    e.Row.Cells["man_capacity"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["man_capacity"].ToolTipText = IncludedElsewhere;
                }
                else if (a_nk == "NO")
                {
                    e.Row.Cells["man_capacity"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["man_capacity"].ToolTipText = NotOccuring;
                }

                e.Row.Cells["appcu_fraction"].Activation = Activation.NoEdit;
                e.Row.Cells["pv_fraction"].Activation = Activation.NoEdit;
                e.Row.Cells["ef_value"].Activation = Activation.NoEdit;
                e.Row.Cells["emissions"].Activation = Activation.NoEdit;
            }
            // NE on emissions locks only ef_value, which grid_Emissions_NK_Click has just cleared,
            // and marks the emissions cell.
            if (e_nk == "NE")
            {
                e.Row.Cells["ef_value"].Activation = Activation.NoEdit;

                e.Row.Cells["emissions"].Appearance.Image = Properties.Resources.ne;
                e.Row.Cells["emissions"].ToolTipText = NotEstimated;
            }
        }

        /// <summary>
        /// Both overloads forward to Data4UC, so they throw if Data4UC is not yet set.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }

        private string getText(System.Windows.Forms.Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Toggles only btnRowSave; the other buttons are left as they are.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Opens a modal dialog offering IE, C and NO for the activity value and writes the result
        /// to a_nk. Each cell write triggers grid_InitializeRow again, which reapplies images,
        /// locks and errors for the new keys.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey frmNK = new FormNotationKey();
            frmNK.NkList.Add("IE");
            frmNK.NkList.Add("C");
            frmNK.NkList.Add("NO");
            frmNK.ShowDialog(this);

            // Anything other than OK leaves the row unchanged; OK with no key selected clears a_nk
            // and unlocks the row.
            if (frmNK.DialogResult != DialogResult.OK)
            {
                return;
            }
            else if (frmNK.SelectedNotationKey == null)
            {
                this.grid2E.ActiveRow.Cells["a_nk"].Value = "";
                return;
            }
            else if (frmNK.SelectedNotationKey.NotationKeyAbbreviation == "IE" || frmNK.SelectedNotationKey.NotationKeyAbbreviation == "NO")
            {
                // Inputs are cleared before a_nk is set because grid2E_BeforeCellUpdate rejects
                // man_capacity changes once a_nk is IE or NO. Setting a_nk first could leave the
                // old capacity in place.
                // Discards the edit pending in the active cell first, so leaving edit mode does
                // not write the typed text back over the values cleared below.
                this.grid2E.ActiveCell.CancelUpdate();
                this.grid2E.ActiveRow.Cells["man_capacity"].CancelUpdate();
                this.grid2E.ActiveRow.Cells["appcu_fraction"].Value = DBNull.Value;
                this.grid2E.ActiveRow.Cells["man_capacity"].Value = DBNull.Value;
                // pv_fraction is cleared only in 2.E.3, the only category where that column is
                // shown.
                if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.3")
                {
                    this.grid2E.ActiveRow.Cells["pv_fraction"].Value = DBNull.Value;
                }
                this.grid2E.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
                // e_nk is cleared together with setting IE or NO, so an earlier NE mark on
                // emissions does not remain on the locked row.
                this.grid2E.ActiveRow.Cells["a_nk"].Value = frmNK.SelectedNotationKey.NotationKeyAbbreviation;
                this.grid2E.ActiveRow.Cells["e_nk"].Value = "";
            }
            else if (frmNK.SelectedNotationKey.NotationKeyAbbreviation == "C")
            {
                // C keeps all entered values and only sets the key.
                this.grid2E.ActiveRow.Cells["a_nk"].Value = "C";
            }
        }

        /// <summary>
        /// Offers only NE; choosing it clears ef_value so no stale factor remains, then sets e_nk,
        /// which locks ef_value through grid_InitializeRow.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey frmNK = new FormNotationKey();
            frmNK.NkList.Add("NE");
            frmNK.ShowDialog(this);

            if (frmNK.DialogResult != DialogResult.OK)
            {
                return;
            }
            else if (frmNK.SelectedNotationKey == null)
            {
                // OK with no selection removes the emissions key and leaves ef_value empty until a
                // value is entered or a gas is chosen again.
                this.grid2E.ActiveRow.Cells["e_nk"].Value = "";
                return;
            }
            else if (frmNK.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                this.grid2E.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
                this.grid2E.ActiveRow.Cells["e_nk"].Value = "NE";
            }
        }

        /// <summary>
        /// Changes all static texts of the form to the currently set language.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels get ": " appended and the delete button gets "...", matching the
            // designer texts.
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            // This button's text is looked up by numeric id, not by control.
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Changes all dynamic texts of the form to the currently set language (GUI failure handling is built in).
        /// </summary>
        private void changeDynamicTexts()
        {
            // Each step checks for null and empty collections so this can run before the grid has
            // a layout or any rows.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    if (Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    {
                        this.setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                    }
                }
                // Reloading the rows runs grid_InitializeRow again, which rebuilds the tooltips
                // and error texts in the new language.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
            // Dropdown captions are set only once its band has columns, that is after data has
            // been bound.
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0)
            {
                if (EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
                }
            }
        }

        /// <summary>
        /// Uses the same group keys and the same 2.E.3 split as grid_InitializeLayout; a key added
        /// or renamed there must change here too, or the lookup fails.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["col1"].Header.Caption = FluorinatedCompounds;
            gc["colA"].Header.Caption = APPCUFraction;
            gc["colB"].Header.Caption = ManCapacity;
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.E.3")
            {
                gc["colC"].Header.Caption = PVFraction;
                gc["colD"].Header.Caption = EmissionFactor;
                gc["colE"].Header.Caption = CO2Equivalent;
                gc["colF"].Header.Caption = Emissions;
            }
            else
            {
                gc["colC"].Header.Caption = EmissionFactor;
                gc["colD"].Header.Caption = CO2Equivalent;
                gc["colE"].Header.Caption = Emissions;
            }
        }

        /// <summary>
        /// Expects the emission-factor table to contain gas_name, ef_value, unit and remark.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["gas_name"].Header.Caption = EFGasName;
            cc["ef_value"].Header.Caption = EFValue;
            cc["unit"].Header.Caption = EFUnit;
            cc["remark"].Header.Caption = Remark;
        }

        #region gas event handling

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Raises the event only when it has subscribers.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        /// <summary>
        /// Returns null when no row is active or the active row has no gas; otherwise it looks the
        /// gas up by id through Data4UC.MngGas.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                // The cast to short means gas_id must be stored as Int16; a boxed value of any
                // other type fails the unboxing.
                if (this.grid2E.ActiveRow != null && this.grid2E.ActiveRow.Cells["gas_id"].Value != DBNull.Value)
                {
                    return this.Data4UC.MngGas.GetItem((short)grid2E.ActiveRow.Cells["gas_id"].Value);
                }
                return null;
            }
        }

        #endregion

        #region event handling

        /// <summary>
        /// Applies localized static texts when the control is first loaded.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }

        /// <summary>
        /// Reports the gas of each newly activated row; rows with no gas yet, such as the empty add
        /// row, raise nothing.
        /// </summary>
        private void grid2E_AfterRowActivate(object sender, EventArgs e)
        {
            if (this.grid2E.ActiveRow.Cells["gas_id"].Value == DBNull.Value)
            {
                return;
            }

            Gas gas = this.Data4UC.MngGas.GetItem((short)grid2E.ActiveRow.Cells["gas_id"].Value);
            raiseSelectedGasChanged(gas);
        }

        /// <summary>
        /// Reacts only to a choice in the gas_id dropdown and fills the dependent cells of the same
        /// row.
        /// </summary>
        private void grid2E_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key != "gas_id")
            {
                return;
            }

            // ValueListResolved is the EmissionFactors dropdown attached to gas_id, and its active
            // row is the gas just chosen.
            UltraDropDown ultraDropDown = (UltraDropDown)e.Cell.ValueListResolved;

            // When UltraUtilities.DefaultExists reports true, a warning is shown and no values are
            // copied and no event is raised.
            if (UltraUtilities.DefaultExists(e.Cell))
            {
                MessageBox.Show(String.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The default emission factor is copied only when emissions carry no notation key, so
            // an NE row keeps ef_value empty.
            if ((String)e.Cell.Row.Cells["e_nk"].Value == "")
            {
                e.Cell.Row.Cells["ef_value"].Value = ultraDropDown.ActiveRow.Cells["ef_value"].Value;
            }
            // co2_equivalent comes from the current GWP type; when that has no value for the gas,
            // the cell is cleared and a column error explains why, so the emissions formula has no
            // factor.
            if (this.ShrItems.GwpType.HasGwpValue((short)ultraDropDown.ActiveRow.Cells["gas_id"].Value))
            {
                e.Cell.Row.Cells["co2_equivalent"].Value = this.ShrItems.GwpType.GetGwpValue((short)ultraDropDown.ActiveRow.Cells["gas_id"].Value);
            }
            else
            {
                DataRowView dataRowView = (DataRowView)e.Cell.Row.ListObject;
                dataRowView.Row.SetColumnError("co2_equivalent", MissingCO2EquivalentConversionFactor);
                e.Cell.Row.Cells["co2_equivalent"].Value = DBNull.Value;
            }
            //raise event to for opening appropriate uncertainty
            raiseSelectedGasChanged(this.Data4UC.MngGas.GetItem((short)ultraDropDown.ActiveRow.Cells["gas_id"].Value));
        }

        /// <summary>
        /// Skips the check when the edit is being cancelled, and checks for duplicates only when
        /// leaving a gas_id cell.
        /// </summary>
        private void grid2E_BeforeExitEditMode(Object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation == true)
            {
                return;
            }

            if (this.Grid.ActiveCell.Column.Key == "gas_id")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
            }
        }

        /// <summary>
        /// Loads the emission-factor table for the selected IPCC category into the dropdown.
        /// </summary>
        private void FillGases()
        {
            try
            {
                // Clearing the data source first means a failed load leaves an empty dropdown, not
                // the previous category's factors.
                this.EmissionFactors.DataSource = null;
                CrateEFParams _params = new CrateEFParams();
                _params.IpccCode = Data4UC.SelectedIPCCCategory.IpccCode;
                this.EmissionFactors.DataSource = Data4UC.GetEFTable(_params);
            }
            catch (Exception ex)
            {
                // Errors are shown to the user, not rethrown, so OnUCActivate goes on to fill the
                // grid.
                MessageBox.Show(this.getText(139) + " " + this.getText(90) + " " + ex.Message, this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens the time-series entry dialog for this control and the shared worksheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frmDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmDataEntry.ShowDialog(this);
            // After the modal dialog closes, the dropdown and grid data are reloaded so changes
            // made in it appear here.
            this.OnUCActivate();
        }

        #endregion
    }
}
