/*
 * Worksheet control for CO2 and CH4 emissions from ethylene dichloride/vinyl chloride monomer
 * production, built from a main data grid and a drop-down of emission factors. ucTP2B8c_Load fills
 * the gas combo with the CO2 and CH4 gases and the calculation-type combo from the stored types;
 * Data4UC must be assigned before Load, since Load and most members read it. Committing a gas
 * relabels the sheet, raises SelectedGasChanged, rebinds the emission-factor table and asks
 * Data4UC.FillData to fill the grid. The Initialization flag stops bsCalcType_CurrentChanged from
 * saving a calculation type while Load or OnUCActivate set one programmatically.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;


namespace PRILANIX
{
    public partial class ucTP2B8c : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Drop-down used as the value list of the grid's proc_type column; its rows carry process,
        /// non_comb, comb and total columns, and total is copied into a row's emission_factor when
        /// a process is picked.
        /// </summary>
        private UltraDropDown emissionFactors;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// While true, bsCalcType_CurrentChanged returns at once, so programmatic changes of the
        /// calculation type are not written back to storage.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// Created only in ucTP2B8c_Load, so Produced, EmissionFactor and
        /// EmissionFactors_InitializeLayout, which read its Current item, need Load to have run
        /// first.
        /// </summary>
        private BindingSource bsCalcType;

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The drop-down's layout handler is attached before any DataSource is set, so it runs each
        /// time cbxGas_SelectionChangeCommitted or bsCalcType_CurrentChanged rebinds the drop-down.
        /// </summary>
        public ucTP2B8c(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

			Initialization = false;

            EventDistributor = eventDistributor;

            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            // SelectionChangeCommitted fires only on a user choice, not when DataSource or
            // SelectedItem is set in code; that is why OnUCActivate calls this handler directly.
            cbxGas.SelectionChangeCommitted += cbxGas_SelectionChangeCommitted;
        }

        /// <summary>
        /// Static captions first, then the grid and drop-down headers, which also depend on the
        /// selected gas and calculation type.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Restyles both the main grid and the emission-factor drop-down with the new preferences;
        /// either may be null.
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

        /// <summary>
        /// Builds a two-group header over the emission-factor table: grp1 above the process column,
        /// titled with the current calculation type's abbreviation (empty if none is selected), and
        /// grp2 above the factor columns.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "process";
            EmissionFactors.ValueMember = "process";
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].GroupHeaderLines = 2;
			// bsCalcType is read here, so this handler relies on ucTP2B8c_Load having created it.
			string abbr = string.Empty; CalculationType ct = bsCalcType.Current as CalculationType;
			if (ct != null) abbr = ct.Abbreviation;
            e.Layout.Bands[0].Groups.Add("grp1", abbr);
            // The gas decides grp2's unit line; the caption added here is replaced by
            // setEFHeaderTexts a few lines below.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                e.Layout.Bands[0].Groups.Add("grp2", "Emission Factors\n\rtonne CO2/tonne produced");
            }
            else if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                e.Layout.Bands[0].Groups.Add("grp2", "Emission Factors\n\rkg CH4/tonne produced");
            }
            // Same routine changeDynamicTexts calls on a language change, so grp2 shows the
            // localized caption for CO2 or CH4.
            setEFHeaderTexts(e.Layout.Bands[0].Groups);
            
            e.Layout.Bands[0].Columns["process"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["process"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["process"].Width = 250;
            e.Layout.Bands[0].Columns["process"].Group = e.Layout.Bands[0].Groups["grp1"];
            
            e.Layout.Bands[0].Columns["non_comb"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["non_comb"].Group = e.Layout.Bands[0].Groups["grp2"];
            e.Layout.Bands[0].Columns["comb"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["comb"].Group = e.Layout.Bands[0].Groups["grp2"];
			
			// For CH4 only the process and total columns stay visible, and grp1 gets the fixed
			// caption "EDC/VCM" instead of the abbreviation.
			if (Data4UC.SelectedGas.Formulae == "CH4") 
			{
				e.Layout.Bands[0].Columns["non_comb"].Hidden = true;
            	e.Layout.Bands[0].Columns["comb"].Hidden = true;
            	e.Layout.Bands[0].Groups["grp1"].Header.Caption = "EDC/VCM";
			}
			
            e.Layout.Bands[0].Columns["total"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["total"].Group = e.Layout.Bands[0].Groups["grp2"];

            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }
        /// <summary>
        /// Restores the calculation type stored for this inventory and IPCC category;
        /// Initialization is set so the resulting CurrentChanged event does not save it back. The
        /// gas handler is then replayed to rebind the factor table and reload the grid.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
			CalculationType ct = Managers.MngCalcType.getStoredCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B8c");
			cbxCalcType.SelectedItem = ct;
            Initialization = false;
            
            // Works only once cbxGas has a selected item; with none the handler returns without
            // loading data.
            cbxGas_SelectionChangeCommitted(cbxGas, new System.EventArgs());
        }
        /// <summary>
        /// Detaches from the distributor events; only the constructor subscribes, so a deactivated
        /// control no longer follows colour or language changes even if OnUCActivate runs again.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }

        public UltraGrid Grid
        {
            get { return grid2B8c; }
        }
        
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Fixed combined CO2/CH4 title, independent of lblSheet, whose text switches per gas in
        /// cbxGas_SelectionChangeCommitted.
        /// </summary>
        public string Sheet
        {
            get { return "CO2 and CH4 Emissions from Ethylene Dichloride/Vinyl Chloride Monomer Production"; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }
        /// <summary>
        /// This and the following text properties return localized strings looked up by numeric id
        /// through Data4UC.
        /// </summary>
        private string Remark
        {
            get { return getText(144); }
        }
        private string NK
        {
            get { return getText(202); }
        }
        private string MissingValue
        {
            get { return getText(166); }
        }
        private string NotEstimated
        {
            get { return getText(214); }
        }
        private string Uncertainties
        {
            get { return getText(174); }
        }
        private string ProcessType
        {
            get { return string.Format("{0}", getText(273)); }
        }
        /// <summary>
        /// Two-line header for column A: product name, a line break, then the unit in brackets.
        /// E.g. with abbreviation "VCM" it is getText(286) + NewLine + "(" + getText(158) + ")";
        /// with no calculation type or any other abbreviation the product line is "?".
        /// </summary>
        private string Produced
        {
            get
            {
				CalculationType ct = bsCalcType.Current as CalculationType;
				if (ct == null) return string.Format("?{0}({1})", System.Environment.NewLine, getText(158));
				if (ct.Abbreviation == "EDC") return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(285), getText(158));
				if (ct.Abbreviation == "VCM") return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(286), getText(158));
				return string.Format("?{0}({1})", System.Environment.NewLine, getText(158));
            }
        }
        /// <summary>
        /// Two-line header for column B whose unit depends on gas and product. For CO2 the unit is
        /// getText(160) over the product text (287 for EDC, 288 for VCM, "?" otherwise); for CH4 it
        /// is the literal "kg CH4/" plus the same product text; any other gas gets the bare label.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
				CalculationType ct = bsCalcType.Current as CalculationType;
                if (Data4UC.SelectedGas.Formulae == "CO2") 
	            {
					if (ct == null) return string.Format("{1}{0}({2}/{3})", System.Environment.NewLine, getText(220), getText(160), "?");
					if (ct.Abbreviation == "EDC") return string.Format("{1}{0}({2}/{3})", System.Environment.NewLine, getText(220), getText(160), getText(287));
					if (ct.Abbreviation == "VCM") return string.Format("{1}{0}({2}/{3})", System.Environment.NewLine, getText(220), getText(160), getText(288));
					return string.Format("{1}{0}({2}/{3})", System.Environment.NewLine, getText(220), getText(160), "?");
				}
				else
				{
					if (Data4UC.SelectedGas.Formulae == "CH4") 
					{
						if (ct == null) return string.Format("{1}{0}(kg CH4/{2})", System.Environment.NewLine, getText(220), "?");
						if (ct.Abbreviation == "EDC") return string.Format("{1}{0}(kg CH4/{2})", System.Environment.NewLine, getText(220), getText(287));
						if (ct.Abbreviation == "VCM") return string.Format("{1}{0}(kg CH4/{2})", System.Environment.NewLine, getText(220), getText(288));
						return string.Format("{1}{0}(kg CH4/{2})", System.Environment.NewLine, getText(220), "?");
					}
					else
					{
						return getText(220);
					}
				}
			}
        }
        /// <summary>
        /// Column C header: CO2 uses the localized unit getText(160), CH4 a fixed "(kg)"; any other
        /// gas gives an empty caption.
        /// </summary>
        private string Emissions
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2")
                {
                    return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(163), getText(160));
                }
                else if (Data4UC.SelectedGas.Formulae == "CH4")
                {
                    return string.Format("{1}{0}(kg)", System.Environment.NewLine, getText(203));
                }
                return "";
            }
        }
        /// <summary>
        /// Column D header in gigagrams, matching the divisor used in the emissions_gg formula.
        /// </summary>
        private string EmissionsGg
        {
            get
            {
                if (Data4UC.SelectedGas.Formulae == "CO2") 
	            {
		            return string.Format("{1}{0}(Gg CO2)", System.Environment.NewLine, getText(163)); 
	            }
	            else
	            {
					if (Data4UC.SelectedGas.Formulae == "CH4")
	                {
		                return string.Format("{1}{0}(Gg CH4)", System.Environment.NewLine, getText(203));
	                }
	            }
			    return "";
            }
        }
        private string IncludedElsewhere
        {
            get { return getText(237); }
        }
        private string Confidential
        {
            get { return getText(238); }
        }
        private string NotOccuring
        {
            get { return getText(239); }
        }
        private string ProcessConfiguration
        {
            get { return getText(510); }
        }
        private string NoncombustionProcessVent
        {
            get { return getText(518); }
        }
        private string CombustionProcessVent
        {
            get { return getText(519); }
        }
        private string Total
        {
            get { return getText(520); }
        }
        private string EFValueCO2
        {
            get { return getText(521); }
        }
        private string EFValueCH4
        {
            get { return getText(522); }
        }
        /// <summary>
        /// Clears the produced amount after an edit when the row's activity notation key is IE or
        /// NO, so such rows carry no activity value.
        /// </summary>
        private void grid_AfterExitEditMode(object sender, System.EventArgs e)
        {
            if (Grid.ActiveCell == null) return;
            string a_nk = (string)Grid.ActiveRow.Cells["a_nk"].Value;

            if (grid2B8c.ActiveCell.Column.Key == "produced")
            {
                if (a_nk == "IE" || a_nk == "NO")
                {
                    grid2B8c.ActiveCell.Value = System.DBNull.Value;
                }
            }

        }

        /// <summary>
        /// Lays out the grid as three levels of groups because column headers are hidden: letter
        /// groups A to D at the top, localized captions (col1, colA to colD) below them, and
        /// formula captions (fC, fD) at the bottom, with each bound column placed in a bottom
        /// group.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // With column headers off, the group captions are the only headings the user sees.
            e.Layout.Bands[0].ColHeadersVisible = false;

            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // ProcessType, Produced, EmissionFactor, Emissions and EmissionsGg are evaluated here
            // once; setGridHeaderTexts and bsCalcType_CurrentChanged reassign them later.
            e.Layout.Bands[0].Groups.Add("col1", ProcessType);
            e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("colA", Produced);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("colC", Emissions);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            e.Layout.Bands[0].Groups.Add("colD", EmissionsGg);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("f1", "");
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["col1"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            // fD is added only for CO2 or CH4; the gas combo is filled with just these two, and
            // the parent assignment below needs fD to exist.
            if (Data4UC.SelectedGas.Formulae == "CO2")
            {
                e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            }
            else if (Data4UC.SelectedGas.Formulae == "CH4")
            {
                e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^6");
            }
            
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["proc_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            // The process column's value list is the emission-factor drop-down, so picking a
            // process triggers grid_CellListSelect.
            e.Layout.Bands[0].Columns["proc_type"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["proc_type"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["proc_type"].Width = 300;

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["produced"], new EditorButtonEventHandler(grid_Activity_NK_Click));
            // Activity and emission factor reject negative entries.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;

            e.Layout.Bands[0].Columns["emission_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["emission_factor"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["emission_factor"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["emission_factor"].MinValue = 0;

            UltraGridColumn c;
            c = e.Layout.Bands[0].Columns.Add("emissions");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Center;
            // Unbound computed column C = A * B. Example: 2000 tonnes produced at 0.5 tonne CO2
            // per tonne gives 1000 tonnes.
            c.Formula = "[produced] * [emission_factor]";
            c.Tag = UltraUtilities.ColumnTag.total;

            c = e.Layout.Bands[0].Columns.Add("emissions_gg");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Center;
            
            // Column D converts column C to gigagrams: CO2 is in tonnes, so 1000 t / 1000 = 1 Gg;
            // any other gas is taken as kilograms, so 1000 kg / 1000000 = 0.001 Gg.
            if (Data4UC.SelectedGas.Formulae == "CO2") 
	        {
                c.Formula = "[emissions] / 1000";
	        }
	        else
	        {
                c.Formula = "[emissions] / 1000000";
	        }
            c.Tag = UltraUtilities.ColumnTag.total_gg;
            UltraUtilities.AddNKButtonControl2Column(c, new EditorButtonEventHandler(grid_Emissions_NK_Click));

            // Row action buttons go into the documentation group, whose captions are empty.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            // documentation, a_nk and e_nk stay in the data but are hidden; the handlers read a_nk
            // and e_nk to apply notation keys.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            // Footer sums of activity, emissions and gigagram emissions, each shown under its own
            // column and printed with a plain "{0}" format.
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Sets the colA group label to a height of 100 pixels; the two-line captions from
            // Produced and the other header properties are placed in these group labels.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);

        }

        /// <summary>
        /// Each row is bound to a DataRowView; the underlying DataRow and the row's two notation
        /// keys are passed to UltraUtilities.SetNKAndErrorToRow for that row.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {

            DataRowView drw = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drw.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Text lookups go through Data4UC, so it must be set before any caption is built.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
		
		
		/// <summary>
		/// Affects only the save button, which the designer makes invisible.
		/// </summary>
		public void SetControls(bool enabled)
		{
			btnRowSave.Enabled = enabled;
		}
		
		/// <summary>
		/// Runs on a user gas choice and from OnUCActivate. The sheet label changes first, then
		/// SelectedGasChanged is raised before the factor table is rebound and the grid refilled,
		/// so subscribers learn of the new gas before GetEFTable and FillData run.
		/// </summary>
		private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas;
	        if ((gas = (Gas)cbxGas.SelectedValue) == null) return;
            
	        switch (gas.Formulae) 
	        {
		        case "CO2":
		            this.lblSheet.Text = "CO2 Emissions from Ethylene Dichloride/Vinyl Chloride Monomer Production";
		            break;
				case "CH4":
		            this.lblSheet.Text = "CH4 Emissions from Ethylene Dichloride/Vinyl Chloride Monomer Production";
		            break;
	        }

            this.raiseSelectedGasChanged(gas);

            // The data source is cleared before the new table is assigned, so the drop-down binds
            // again and EmissionFactors_InitializeLayout rebuilds its groups for the new gas.
            this.EmissionFactors.DataSource = null;
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(new CrateEFParams { IpccCode = this.Data4UC.SelectedIPCCCategory.IpccCode, GasId = this.SelectedGas.Id });
            this.Data4UC.FillData(this);
        }
		
		/// <summary>
		/// Hands the activity notation-key click to UltraUtilities with both key column names, then
		/// ends activation of the active cell if it is still active.
		/// </summary>
		private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }
        /// <summary>
        /// Same as the activity handler, but only the emission notation key column is passed.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Applies only to cells whose value list is an UltraDropDown, which here is the proc_type
        /// column.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (!(e.Cell.ValueListResolved is UltraDropDown)) return;

            UltraDropDown uddl = (UltraDropDown)e.Cell.ValueListResolved;

            // If UltraUtilities.DefaultExists reports the picked process, a warning is shown and
            // the emission factor is left unchanged.
            if (UltraUtilities.DefaultExists(e.Cell))
            {
                MessageBox.Show(string.Format("{0} {1}", e.Cell.Text, getText(1577)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Copies the chosen process's total factor into emission_factor unless the emission
            // key is NE or the activity key is IE or NO.
            if (Grid.ActiveRow.Cells["e_nk"].Value.ToString() != "NE"
                && Grid.ActiveRow.Cells["a_nk"].Value.ToString() != "IE"
                && Grid.ActiveRow.Cells["a_nk"].Value.ToString() != "NO")
                e.Cell.Row.Cells["emission_factor"].Value = uddl.ActiveRow.Cells["total"].Value;
        }

        /// <summary>
        /// Skipped when the edit is being cancelled; for proc_type the duplicate check receives e,
        /// through which it can cancel leaving edit mode.
        /// </summary>
        private void grid2B8c_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation) return;
            if (this.Grid.ActiveCell.Column.Key == "proc_type") UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
        }

        /// <summary>
        /// Relabels the designer controls from the localized texts; legend labels get a trailing ":
        /// " and the delete button "...". lblSheet is not touched here and keeps its gas-specific
        /// text.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            this.gbxData.Text = getText(this.gbxData);
            this.lblGas.Text = getText(247);
            this.lblProduct.Text = getText(this.lblProduct);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnDelSelRows.Text = string.Format("{0}...", getText(this.btnDelSelRows));
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.btnTSEntry.Text = getText(1242);
        }
        /// <summary>
        /// Each step checks that the layout, its bands and its groups or columns exist, because a
        /// language change can come before the grid or drop-down has been bound.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if ((this.Grid.DisplayLayout != null) && (this.Grid.DisplayLayout.Bands != null) && (this.Grid.DisplayLayout.Bands.Count > 0) && (this.Grid.DisplayLayout.Bands[0].Groups != null) && (this.Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                {
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                if ((this.Grid.Rows != null) && (this.Grid.Rows.Count > 0))
                {
                    // Rows are refreshed with ReloadData only when there are rows to refresh.
                    this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
                if ((this.Grid.DisplayLayout != null) && (this.Grid.DisplayLayout.Bands != null) && (this.Grid.DisplayLayout.Bands.Count > 0))
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

                }
            }
            if ((this.EmissionFactors.DisplayLayout != null) && (this.EmissionFactors.DisplayLayout.Bands != null) && (this.EmissionFactors.DisplayLayout.Bands.Count > 0) && (this.EmissionFactors.DisplayLayout.Bands[0].Groups != null) && (this.EmissionFactors.DisplayLayout.Bands[0].Groups.Count > 0))
            {
                setEFHeaderTexts(this.EmissionFactors.DisplayLayout.Bands[0].Groups);
            }
            if ((this.EmissionFactors.DisplayLayout != null) && (this.EmissionFactors.DisplayLayout.Bands != null) && (this.EmissionFactors.DisplayLayout.Bands.Count > 0) && (this.EmissionFactors.DisplayLayout.Bands[0].Columns != null) && (this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0))
            {
                setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Only col1 is checked for presence; colA to colD are expected to exist once
        /// grid_InitializeLayout has run.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            if (gc["col1"] != null) gc["col1"].Header.Caption = this.ProcessType;
            gc["colA"].Header.Caption = this.Produced;
            gc["colB"].Header.Caption = this.EmissionFactor;
            gc["colC"].Header.Caption = this.Emissions;
            gc["colD"].Header.Caption = this.EmissionsGg;
        }
        /// <summary>
        /// Sets grp2's caption only for CO2 or CH4; for any other gas it is left as it is.
        /// </summary>
        private void setEFHeaderTexts(GroupsCollection gc)
        {
            if (Data4UC.SelectedGas.Formulae == "CO2")
                gc["grp2"].Header.Caption = this.EFValueCO2;
            else if (Data4UC.SelectedGas.Formulae == "CH4")
                gc["grp2"].Header.Caption = this.EFValueCH4;
        }
        /// <summary>
        /// Column captions of the emission-factor drop-down, used both at layout time and on a
        /// language change.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["process"].Header.Caption = this.ProcessConfiguration;
            cc["non_comb"].Header.Caption = this.NoncombustionProcessVent;
            cc["comb"].Header.Caption = this.CombustionProcessVent;
            cc["total"].Header.Caption = this.Total;
        }

        /// <summary>
        /// Raised from cbxGas_SelectionChangeCommitted with the committed gas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
                this.SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }
        /// <summary>
        /// Null until the gas combo is bound and has a selection.
        /// </summary>
        public Gas SelectedGas
        {
            get { return (Gas)this.cbxGas.SelectedItem; }
        }

        /// <summary>
        /// Initialization is true while the combos are filled, so the CurrentChanged events raised
        /// as FillCalculationType adds items do not save a calculation type.
        /// </summary>
        private void ucTP2B8c_Load(object sender, EventArgs e)
        {
            this.Initialization = true;
            changeStaticTexts();
            BindingSource bs = new BindingSource();
            // Only gases whose Formulae is CO2 or CH4 are added, in that order, which is why the
            // rest of the control handles just these two.
            this.Data4UC.MngGas.LoopAndExecute("Formulae",
            (Gas gas) =>
            {
                bs.Add(gas);
            }, new object[][] { new object[] { "CO2" }, new object[] { "CH4" } });
            this.cbxGas.DataSource = bs;
            this.cbxGas.DisplayMember = "FullName";

			bsCalcType = new BindingSource();
			// Subscribed before FillCalculationType so the same handler later reacts to user
			// changes in cbxCalcType, which is bound to this binding source.
			bsCalcType.CurrentChanged += new System.EventHandler(this.bsCalcType_CurrentChanged);
			Managers.MngCalcType.FillCalculationType(bsCalcType, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B8c");
			this.cbxCalcType.DataSource = bsCalcType;
			this.cbxCalcType.DisplayMember = "Value";

            initialization = false;
        }		
		/// <summary>
		/// On a user change of calculation type: saves the choice for this inventory and IPCC
		/// category, rebinds the factor drop-down (its grp1 caption shows the new abbreviation),
		/// and updates the two grid headers that depend on the product.
		/// </summary>
		private void bsCalcType_CurrentChanged(object sender, System.EventArgs e)
		{
			if (Initialization == true) return;
			CalculationType ct = bsCalcType.Current as CalculationType;
			if (ct == null) return;
			Managers.MngCalcType.UpdateSelectedCalculationType(Data4UC.CurrentInventory.InventoryId, Data4UC.SelectedIPCCCategory.IpccCode, "worksheet_2B8c", ct);
			
            this.EmissionFactors.DataSource = null;
            // Reads SelectedGas.Id, so a gas must already be selected.
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(new CrateEFParams { IpccCode = this.Data4UC.SelectedIPCCCategory.IpccCode, GasId = this.SelectedGas.Id });
	        // Headers are changed only once the grid has a data source, since until then
	        // grid_InitializeLayout has not created colA and colB.
	        if ( this.Grid.DataSource != null )
	        {
		        	this.Grid.DisplayLayout.Bands[0].Groups["colA"].Header.Caption = this.Produced;
		        	this.Grid.DisplayLayout.Bands[0].Groups["colB"].Header.Caption = this.EmissionFactor;
	        }
		}

        /// <summary>
        /// Before leaving a cell, the cell and the row's activity and emission notation keys are
        /// passed to UltraUtilities.OnChangeCell.
        /// </summary>
        private void grid2B8c_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

		/// <summary>
		/// Opens the time-series entry form as a modal dialog, then reruns OnUCActivate so the
		/// stored calculation type and the grid data are reloaded after it closes.
		/// </summary>
		private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);
            this.OnUCActivate();
        }
    }
}
