/*
 * Shows one worksheet page as a grid whose rows carry a final land type, a custom subcategory and
 * an area, let the user pick an emission factor per row, and derive N2O-N and N2O emissions by
 * formula. Data, translated texts and the gas list all come through Data4UC, which must be set
 * before the control loads or is activated. OnUCActivate rebinds the emission factor dropdown and
 * the gas combobox, then runs the gas selection handler, which raises SelectedGasChanged and asks
 * Data4UC to fill the grid; the grid's layout and row events then build groups, formulas and NK
 * buttons. Language and color events retranslate or restyle both grids until OnUCDeactivate
 * unsubscribes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using MimeVex.Common.Comparers;

namespace PRILANIX
{
    public partial class ucTP3C4_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Supplied from outside through Data4UC; every getText call and every data load goes
        /// through it, so it must be assigned before uc_Load runs.
        /// </summary>
        private IData4WorksheetUC data4UC;

        private SharedItems ShrItems { get; set; }
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Held true while OnUCActivate reloads the EF table, gas list and rows, and exposed
        /// through the public Initialization property.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Dropdown used as the value list of the grid's ef_value column; it is created once here
        /// and only its data source changes on each activation.
        /// </summary>
        private UltraDropDown emissionFactors;

        /// <summary>
        /// Event subscriptions are made only here, so once OnUCDeactivate removes them the instance
        /// no longer follows language or color changes.
        /// </summary>
        public ucTP3C4_2(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

            ShrItems = SharedItems.Instance;
            Initialization = false;
            EventDistributor = eventDistributor;

            EmissionFactors = new UltraDropDown();
            // The handler is attached before any data source is set, so it is in place for the
            // first binding made in OnUCActivate.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // listen to events
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Runs when a table is bound to the dropdown; the table must contain ef_abbr, ef_value,
        /// uncertainty and remark columns, since each is looked up by name.
        /// </summary>
        void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Display and value member are the same column, so picking an entry writes the numeric
            // factor itself into the grid cell rather than a key.
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["ef_abbr"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ef_abbr"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["uncertainty"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            // Null arguments apply the default style; OnColorSchemeChanged later passes the actual
            // change arguments.
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static captions go first, then grid headers, row values and footers that depend on
            // the loaded layout.
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // source grid: color scheme may be changed

            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        #region IWorksheetUC Members

        public void OnUCActivate()
        {
            // Stays true until every binding and the grid reload below have finished.
            Initialization = true;

            // Clearing the source first makes the dropdown bind to the freshly fetched table even
            // if the new object matches the old one.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            //
            // set datasource for combobox to select gas
            //

            BindingSource bs = new BindingSource();
            // Collects through the "IpccCodeWS" index only the gases registered for the current
            // IPCC category code and worksheet, in the order the loop returns them.
            Data4UC.MngGas.LoopAndExecute
                ("IpccCodeWS", delegate (Gas gas)
                                    {
                                        bs.Add(gas);
                                    },
                new IpccWsIndex
                    (ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet) );

            // No ValueMember is set, so the combobox's SelectedValue is the Gas object itself,
            // which the selection handler relies on when it casts it.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";

            // refresh ef for all rows in data source

            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());

            Initialization = false;
        }

        public void OnUCDeactivate()
        {
            // Undoes the two subscriptions made in the constructor.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        public bool Initialization { get { return initialization; } set { initialization = value; } }

        public Infragistics.Win.UltraWinGrid.UltraGrid Grid { get { return grid3C4_2; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        /// <summary>
        /// Returns null because this worksheet has no delete button; the grid layout also forbids
        /// deleting rows.
        /// </summary>
        public Button BtnDelRows { get { return null; } }

        public Button BtnUncertainties { get { return btnUncertainties; } }

        public IData4WorksheetUC Data4UC { get { return this.data4UC; } set { this.data4UC = value; } }

        public string Sector { get { return lblSector.Text; } }

        /// <summary>
        /// Input is trimmed before display; a null value would throw when Trim is called.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }

        public string Sheet { get { return lblSheet.Text; } }

        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        public UltraDropDown EmissionFactors { get { return emissionFactors; } set { emissionFactors = value; } }

        /// <summary>
        /// Each caption below is fetched again on every read, so it follows the current language
        /// without being cached.
        /// </summary>
        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }
        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }
        private string Equation { get { return getText(652); } }
        /// <summary>
        /// The translated label comes first, then a line break, then the unit; for a label text
        /// "Area" the header reads "Area" above "(ha)".
        /// </summary>
        private string Area { get { return String.Format("{1}{0}(ha)", Environment.NewLine, getText(849)); } }
        private string EmissionFactor { get { return String.Format("{1}{0}(kg N2O-N/(ha * yr))", Environment.NewLine, getText(850)); } }
        private string Emissions { get { return String.Format("{1}{0}(kg N2O-N/yr)", Environment.NewLine, getText(851)); } }
        private string N2OEmissions { get { return String.Format("N2O {1}{0}(kg N2O/yr)", Environment.NewLine, getText(311)); } }

        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        private string Table111 { get { return String.Format("{0} 11.1", getText(762)); } }

        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell cell = Grid.ActiveCell;
        }

        /// <summary>
        /// Builds a tree of header groups with column headers hidden: three top groups, each with a
        /// chain of three nested levels, and the data columns sit only in the innermost level.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grp1", "");
            // Under this group the first level names the quantity, the second gives its source or
            // formula and the third its symbol.
            e.Layout.Bands[0].Groups.Add("grpA", Equation + " 11.1");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

			e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
			e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grp1"];

			e.Layout.Bands[0].Groups.Add("grpSubcategories1", "");
			e.Layout.Bands[0].Groups["grpSubcategories1"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpEF1", EmissionFactor);
            e.Layout.Bands[0].Groups["grpEF1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpEmissions1", Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsN2O1", N2OEmissions);
            e.Layout.Bands[0].Groups["grpEmissionsN2O1"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpA"];

			e.Layout.Bands[0].Groups.Add("grpDoc1", "");
			e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpDoc"];

			e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
			e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpFinalLandUse1"];

			e.Layout.Bands[0].Groups.Add("grpSubcategories2", SubcategoriesForReportingYear);
			e.Layout.Bands[0].Groups["grpSubcategories2"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpSubcategories1"];

			e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpEF2", Table111);
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEF1"];

            e.Layout.Bands[0].Groups.Add("grpEmissions2", "N2O-Nos = Fos * EF2");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsN2O2", "N2O = N2O-Nos * (44/28)");
            e.Layout.Bands[0].Groups["grpEmissionsN2O2"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEmissionsN2O1"];

			e.Layout.Bands[0].Groups.Add("grpDoc2", "");
			e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpDoc1"];

			e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
			e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpFinalLandUse2"];

			e.Layout.Bands[0].Groups.Add("grpSubcategories3", "");
			e.Layout.Bands[0].Groups["grpSubcategories3"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpSubcategories2"];

			e.Layout.Bands[0].Groups.Add("grpArea3", "Fos");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpArea2"];

            e.Layout.Bands[0].Groups.Add("grpEF3", "EF2");
            e.Layout.Bands[0].Groups["grpEF3"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEF2"];

            e.Layout.Bands[0].Groups.Add("grpEmissions3", "N2O-Nos");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEmissions2"];

            e.Layout.Bands[0].Groups.Add("grpEmissionsN2O3", "N2O");
            e.Layout.Bands[0].Groups["grpEmissionsN2O3"].RowLayoutGroupInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEmissionsN2O2"];

			e.Layout.Bands[0].Groups.Add("grpDoc3", "");
			e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpDoc2"];

			// Record key and the two NK flags stay in the row data for SetNKAndErrorToRow and
			// OnChangeCell but are not shown.
			e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // FINAL LAND TYPES
			e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpFinalLandUse3"];
			e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
			// Adjacent rows with the same final land type are shown as one merged cell.
			e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;

            // CUSTOM LAND TYPES
			e.Layout.Bands[0].Columns["CustomLandType"].RowLayoutColumnInfo.ParentGroup =
				e.Layout.Bands[0].Groups["grpSubcategories3"];
			e.Layout.Bands[0].Columns["CustomLandType"].CellAppearance.BackColor = Color.LightGray;
			e.Layout.Bands[0].Columns["CustomLandType"].CellActivation = Activation.Disabled;

			e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            // Area is read-only in this grid; the column tag identifies it as activity data for
            // the shared utilities.
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
			e.Layout.Bands[0].Columns["area"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEF3"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            // Binding the dropdown as value list lets the user pick a factor from the EF table
            // fetched in OnUCActivate.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
			e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
			// Negative emission factors are refused by the column.
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Unbound column created here, so it exists only after this point; the N2O formula and
            // the summaries below refer to it by name and must stay after it.
            UltraGridColumn col_emissions = e.Layout.Bands[0].Columns.Add("emissions");
            col_emissions.RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEmissions3"];
            col_emissions.CellAppearance.TextHAlign = HAlign.Right;
			col_emissions.Tag = UltraUtilities.ColumnTag.total; // Reports COL_TOTAL
            // For example an area of 100 with a factor of 8 gives 800, and the N2O column then
            // gives 800 * 44 / 28, about 1257.1.
            col_emissions.Formula = "[area] * [ef_value]";

			// The NK button on the emissions cells toggles the e_nk flag through
			// grid_Emissions_NK_Click.
			UltraUtilities.AddNKButtonControl2Column(col_emissions, new EditorButtonEventHandler(grid_Emissions_NK_Click));

            UltraGridColumn col_emissions_n2o = e.Layout.Bands[0].Columns.Add("emissions_n2o");
            col_emissions_n2o.RowLayoutColumnInfo.ParentGroup =
                e.Layout.Bands[0].Groups["grpEmissionsN2O3"];
            col_emissions_n2o.CellAppearance.TextHAlign = HAlign.Right;
			col_emissions_n2o.Tag = UltraUtilities.ColumnTag.total_gg; // Reports COL_TOTAL
            col_emissions_n2o.Formula = "[emissions] * (44/28)";

            // Adds the action buttons into the innermost documentation group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            
            // DEFINE SUMMARY VALUES

            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum,
                e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);

            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum,
                e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);

            e.Layout.Bands[0].Summaries.Add("sumEmissionsN2O", SummaryType.Sum,
                e.Layout.Bands[0].Columns["emissions_n2o"], SummaryPosition.UseSummaryPositionColumn);
            
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

			// Fixes label heights of the land use group chain so the multi-level header lines up
			// with the other groups.
			e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);
			e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);

			// Both columns start sorted ascending with custom comparers, land type first, then
			// custom land type.
			e.Layout.Bands[0].Columns["LandTypeFinal"].SortComparer = new LandType4UltraGridCellsComparer();
			e.Layout.Bands[0].Columns["LandTypeFinal"].SortIndicator = SortIndicator.Ascending;

			e.Layout.Bands[0].Columns["CustomLandType"].SortComparer = new CustomLandType4UltraGridCellComparer();
			e.Layout.Bands[0].Columns["CustomLandType"].SortIndicator = SortIndicator.Ascending;
		}

		// AFTER INITIALIZING THE ROW, NK BUTTONS MAY BE CUSTOMISED AND CALCULATION AND DATA ERROR API
		//  MAY BE SET ACCORDING TO CURRENT NK SITUATION

		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
			// The grid must be bound to a DataTable or DataView, since each row's ListObject is
			// cast to DataRowView. The NK values are read as strings; any other value, such as a
			// database null, is passed on as null.
			DataRowView drv = (DataRowView)e.Row.ListObject;
			UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value as String, e.Row.Cells["e_nk"].Value as String);
		}

		// EMISSIONS_NK BUTTON CLICKED

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
			// Set/Reset not ocurring option
			UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            // DEACTIVATE ACTIVATED CELL TO REMOVE DROPDOWN
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Runs each time a cell is about to lose activation; Grid.ActiveRow is read without a
        /// check, so it relies on a cell being deactivated only while it belongs to a row.
        /// </summary>
        private void grid3C4_2_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Check whether activity_data/ef is filled by not occurring 
            //  in which case others columns are set to not occurring
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value as String, Grid.ActiveRow.Cells["e_nk"].Value as String);
		}

        /// <summary>
        /// Both overloads forward to Data4UC, by text number or by control.
        /// </summary>
        private string getText(int id) { return Data4UC.getText(id); }
        private string getText(Control ctrl) { return Data4UC.getText(ctrl); }

        /// <summary>
        /// Toggles only the row save button, which the designer keeps hidden.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #region ML

        private void changeStaticTexts()
        {
            //
            // gbxWorksheet
            //
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels get a colon and a space after the translated text.
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            //
            // gbxData
            //
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            lblGas.Text = getText(247);
			btnTSEntry.Text = getText(1242);
        }

        private void changeDynamicTexts()
        {
            // A language change can arrive before any data has been bound, when the grid has no
            // bands or groups yet, so each step checks that its layout part exists.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                // Reloads row values from the data source so cell texts are drawn again after the
                // language switch.
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.ReloadData);

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }

            }

            // The dropdown has no columns until a table is bound in OnUCActivate, so its captions
            // are only set once columns exist.
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null &&
                EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns != null &&
                EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }

        }

        /// <summary>
        /// Re-applies the translated captions of these groups; captions set as fixed formula or
        /// symbol strings in the layout stay unchanged.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpA"].Header.Caption = Equation + " 11.1";
            gc["grpArea1"].Header.Caption = Area;
            gc["grpEF1"].Header.Caption = EmissionFactor;
            gc["grpEmissions1"].Header.Caption = Emissions;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpSubcategories2"].Header.Caption = SubcategoriesForReportingYear;
            gc["grpEF2"].Header.Caption = Table111;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ef_abbr"].Header.Caption = getText(541);
            cc["ef_value"].Header.Caption = EmissionFactor;
            cc["uncertainty"].Header.Caption = getText(485);
            cc["remark"].Header.Caption = Remark;
        }

        #endregion ML

        /// <summary>
        /// Language events only fire on a change, so the texts for the current language are set
        /// once here when the control loads.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// Cast of the selected item; null when the combobox is empty or nothing is selected.
        /// </summary>
        public Gas SelectedGas { get { return (Gas)cbxGas.SelectedItem; } }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // The delegate is copied first so a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler<GasArgs> handler = SelectedGasChanged;
            if (handler != null)
                handler(this, new GasArgs { SelectedGas = gas });
        }

        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas;

            // An empty gas list leaves nothing selected; the method then returns without raising
            // the event or refilling the grid.
            if ((gas=(Gas)this.cbxGas.SelectedValue) == null)
                return;

            // Listeners learn of the new gas before Data4UC refills the grid for it.
            raiseSelectedGasChanged(gas);

            // ggf. neue EFs holen

            Data4UC.FillData(this);
        }

        #endregion

		/// <summary>
		/// Opens the time series dialog modally for the current worksheet, then reruns OnUCActivate
		/// so the EF table, gas list and grid rows reflect what the dialog changed.
		/// </summary>
		private void btnTSEntry_Click(object sender, EventArgs e)
		{
			FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, ShrItems.Worksheet);
			frm.ShowDialog(this);
			this.OnUCActivate();
		}
	}
}
