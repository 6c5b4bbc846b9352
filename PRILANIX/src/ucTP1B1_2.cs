/*
 * Shows and edits a single-band worksheet grid in which each row's emissions are the product of a
 * methane amount and three fixed factors, and in which a notation key can stand in for the amount.
 * Data4UC supplies the rows through FillData, every localized text and the gas manager, so it must
 * be assigned before the control loads or the grid lays out. The grid handlers share the hidden
 * notation_key cell: the notation key dialog writes it to every row, BeforeCellUpdate blocks
 * amount edits while it holds IE, NO or NE, and InitializeRow turns it into an icon, a tooltip or
 * a missing-value error. An amount entered in one row is copied to all other rows, and gas changes
 * are published through SelectedGasChanged.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using System.Linq;
using System.Linq.Expressions;
using MimeVex.Common.Events;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager;
using MimeVex.Common.Events.Args;
using System.ComponentModel;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
	public partial class ucTP1B1_2 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{	
        #region Member variable declarations

		/// <summary>
		/// Source of the rows, the localized texts and the gas manager; every getText call
		/// dereferences it, so it has to be set before Load, InitializeLayout or a language change.
		/// </summary>
		IData4WorksheetUC	data4UC;

		/// <summary>
		/// Backing field for Initialization, which is true only while OnUCActivate raises
		/// SelectedGasChanged.
		/// </summary>
		bool initialization;

        /// <summary>
        /// Raised with CO2 on activation and with the row's own gas each time a grid row becomes
        /// active.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;


		#endregion

        #region Properties

        private IEventDistributor EventDistributor
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribes to colour-scheme and language changes, which stay attached until
        /// OnUCDeactivate removes them; eventDistributor is dereferenced at once, so it cannot be
        /// null.
        /// </summary>
        public ucTP1B1_2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            EventDistributor = eventDistributor;

            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);

            Initialization = false;
        }

        /// <summary>
        /// Re-reads the fixed labels first, then the grid headers, row display and footer caption,
        /// in the new language.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {      
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        #endregion
                
        #region IWorksheetUC members

        /// <summary>
        /// Order matters: the gas event is raised before FillData, and Initialization is true only
        /// during that raise, so listeners see CO2 selected before the rows are loaded.
        /// </summary>
        public void OnUCActivate()
		{
			// raise EventHandler manually, because currently selected gas defaults to CO2
			Initialization = true;
			raiseSelectedGasChanged(new GasArgs { SelectedGas = SelectedGas });
			Initialization = false;

			Data4UC.FillData(this);
		}

		/// <summary>
		/// Detaches both handlers added in the constructor; new delegates over the same instance
		/// methods compare equal, so the removal matches the earlier subscription.
		/// </summary>
		public void OnUCDeactivate()
		{
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
		}
	        
        public Boolean Initialization
		{
			get { return initialization;  }
			set { initialization=value ;  }
		}
		
        public UltraGrid Grid
		{
			get { return this.grid1B1_2; }
		}
		
        public Button BtnRowSave
		{
			get { return btnRowSave; }
		}

        /// <summary>
        /// This worksheet has no delete button, so null is returned; the grid layout also sets
        /// AllowDelete to False.
        /// </summary>
        public Button BtnDelRows
		{
			get { return null; }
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
			get { return this.lblSector.Text; }
		}

		public string Category
		{
			get { return this.lblCategory.Text; }
			// The setter trims the text, so the value must not be null.
			set { this.lblCategory.Text = value.Trim(); }
		}

		public string SubCategory
		{
			get { return lblSubCategory.Text; }
			set { lblSubCategory.Text = value.Trim(); }
		}

		public string Sheet
		{
			get { return this.lblSheet.Text; }
		}

		#endregion

        #region IData4WorksheetUC Member variable declarations

        /// <summary>
        /// Localized texts are fetched on every read, so they follow the current language without
        /// any caching.
        /// </summary>
        private string Remark
        {
            get { return getText((int)ResourcesIds.Remark); }
        }

        private string NK
        {
            get { return getText((int)ResourcesIds.NK); }
        }

        private string MissingValue
        {
            get { return getText((int)ResourcesIds.MissingValue); }
        }

        private string NotEstimated
        {
            get { return getText((int)ResourcesIds.NotEstimated); }
        }

        private string Uncertainties
        {
            get { return getText((int)ResourcesIds.Uncertainties); }
        }

        #endregion
        
        #region UltraGrid Columns

        private string A_MethanCombusted
        {
            // Builds a three-line header: the letter A, the localized name and the unit (m3).
            get { return string.Format("A{0}{1}{0}(m3)", Environment.NewLine, getText((int)ResourcesIds.MethanCombusted)); }
        }

        private string B_ConversionFactor
        {
            get { return string.Format("B{0}{1}{0}(Gg CH4/m3)", Environment.NewLine, getText((int)ResourcesIds.ConversionFactor)); }
        }

        private string C_CombEffFactor
        {
            get { return string.Format("C{0}{1}", Environment.NewLine, getText((int)ResourcesIds.CombustionEfficiencyFactor)); }
        }

        private string D_MassFactor
        {
            get { return string.Format("D{0}{1}", Environment.NewLine, getText((int)ResourcesIds.MassFactorCH4ToCO2)); }
        }

        /// <summary>
        /// Header letters map to column keys as A a_methane_combusted, B b_conversion_factor, C
        /// comb_eff_factor, D c_mass_factor and E d_emissions, so for C, D and E the letter in the
        /// key differs from the header; E=A*B*C*D describes the formula set on d_emissions.
        /// </summary>
        private string E_Emissions_CO2
        {
            get { return string.Format("E{0}{1}{0}(Gg){0}E=A*B*C*D", Environment.NewLine, getText((int)ResourcesIds.Emission_CO2)); }
        }

        #endregion

        #region NK texts
        private string IncludedElsewhere
        {
            get { return getText((int)ResourcesIds.NK_IncludedElsewhere); }
        }

        private string Confidential
        {
            get { return getText((int)ResourcesIds.NK_Confidential); }
        }

        private string NotOccuring
        {
            get { return getText((int)ResourcesIds.NK_NotOccuring); }
        }
        #endregion

        #region UltraGrid events		

		/// <summary>
		/// Applies one notation key to every row, not only to the clicked one; a cancelled dialog
		/// changes nothing, and a null selection resets each row's key to an empty string, which
		/// reopens the amount for editing.
		/// </summary>
		private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
		{
            FormNotationKey notationKeyForm = new FormNotationKey();
            notationKeyForm.ConfirmMessage = getText((int)ResourcesIds.NK_BelongingEmissions);
            notationKeyForm.NkList.Add("IE");
            notationKeyForm.NkList.Add("C");
            notationKeyForm.NkList.Add("NE");
            notationKeyForm.NkList.Add("NO");		
			notationKeyForm.ShowDialog(this);

			if (notationKeyForm.DialogResult != DialogResult.OK) return;

			foreach (UltraGridRow row in Grid.Rows)
			{
                if (notationKeyForm.SelectedNotationKey == null)
                {
                    row.Cells["notation_key"].Value = "";
                }
                else if (notationKeyForm.SelectedNotationKey.NotationKeyAbbreviation == "IE"
                    || notationKeyForm.SelectedNotationKey.NotationKeyAbbreviation == "NO"
                    || notationKeyForm.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                {
                    // A pending edit of the activity is dropped first, so that it cannot bring the
                    // cleared value back. Activity is cleared while notation_key still holds the
                    // previous key. The new key is written only afterwards, in the row's last step.
                    row.Cells["a_methane_combusted"].CancelUpdate();
                    row.Cells["a_methane_combusted"].Value = System.DBNull.Value;
                    row.Cells["d_emissions"].Value = System.DBNull.Value;
                    row.Cells["notation_key"].Value = notationKeyForm.SelectedNotationKey.NotationKeyAbbreviation;
                }
                else if (notationKeyForm.SelectedNotationKey.NotationKeyAbbreviation == "C")
                {
                    // C only marks the value as confidential; the amount and the emissions are
                    // kept.
                    row.Cells["notation_key"].Value = "C";
                }
				// Commits the row's cell changes to its bound data row before the next row is
				// changed.
				row.Update();
			}
		}

        /// <summary>
        /// Rejects any change to the amount while the row's key is something other than empty or C;
        /// for example, with NO set, typing 250 is cancelled and the cell keeps its old value.
        /// </summary>
        private void grid1B1_2_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key == "a_methane_combusted")
            {
                if ((string)e.Cell.Row.Cells["notation_key"].Value != "" && (string)e.Cell.Row.Cells["notation_key"].Value != "C")
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Publishes the gas stored in the active row's data so that gas listeners follow the row
        /// selection; nothing is raised when no row is active.
        /// </summary>
        private void grid_AfterRowActivate(object sender, EventArgs e)
		{
            if (Grid.ActiveRow == null) return;

            DataRowView drv = (DataRowView)Grid.ActiveRow.ListObject;
            if (drv.Row == null) return;

            Gas gas = (Gas)drv.Row["gas"];
            raiseSelectedGasChanged(new GasArgs { SelectedGas = gas });
        }

		/// <summary>
		/// Runs when the grid lays out its bound data: hides the technical columns, greys and
		/// disables the three factor columns so that only the amount can be edited, adds the
		/// computed d_emissions column and its total, then applies localized headers and styling.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.Override.WrapHeaderText         = DefaultableBoolean.True;
			e.Layout.Override.HeaderAppearance.TextVAlign  = VAlign.Top;
			e.Layout.Override.SupportDataErrorInfo   = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

			e.Layout.Bands[0].Columns["record_id"].Hidden = true;			
			e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;

            e.Layout.Bands[0].Columns["gas"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["gas"].Width = 150;

            e.Layout.Bands[0].Columns["a_methane_combusted"].CellAppearance.TextHAlign = HAlign.Right;
			// The amount uses a text editor with a notation key button on its right;
			// ButtonDisplayStyle.Always shows that button in every row, not only in the cell being
			// edited.
			EditorWithText activityNumericEditor = new EditorWithText();
			EditorButton buttonNKActivity  = new EditorButton();
			buttonNKActivity.Appearance.Image = Properties.Resources.NotationKey;
			buttonNKActivity.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
			activityNumericEditor.ButtonsRight.Add(buttonNKActivity);
			e.Layout.Bands[0].Columns["a_methane_combusted"].Editor = activityNumericEditor;
			e.Layout.Bands[0].Columns["a_methane_combusted"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // Negative methane amounts are out of range.
            e.Layout.Bands[0].Columns["a_methane_combusted"].MinValue = 0;

            e.Layout.Bands[0].Columns["b_conversion_factor"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["b_conversion_factor"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["b_conversion_factor"].CellActivation = Activation.Disabled;
			
            e.Layout.Bands[0].Columns["comb_eff_factor"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["comb_eff_factor"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["comb_eff_factor"].CellActivation = Activation.Disabled;
			
            e.Layout.Bands[0].Columns["c_mass_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["c_mass_factor"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["c_mass_factor"].CellActivation = Activation.Disabled;

            // Unbound column computed per row; for example, A=1000, B=0.00000067, C=0.98 and
            // D=2.75 give 1000*0.00000067=0.00067, then times 0.98 = 0.0006566, then times 2.75 =
            // 0.00180565.
            UltraGridColumn d_ch4 = e.Layout.Bands[0].Columns.Add("d_emissions");
            d_ch4.Header.Caption = E_Emissions_CO2;
            d_ch4.CellAppearance.BackColor = Color.LightGreen;
            d_ch4.CellAppearance.TextHAlign = HAlign.Right;
            d_ch4.Formula = "[a_methane_combusted] * [b_conversion_factor] * [c_mass_factor] * [comb_eff_factor]";

			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, null);
			e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Sums d_emissions over all rows into the footer; the {0} format shows the raw sum.
            e.Layout.Bands[0].Summaries.Add("ch4_total", SummaryType.Sum , e.Layout.Bands[0].Columns["d_emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["ch4_total"].DisplayFormat = "{0}";
						
			e.Layout.Bands[0].Columns["notation_key"].Hidden = true;
									
			// Headers are set only after d_emissions exists, because setGridHeaderTexts writes its
			// caption too.
			setGridHeaderTexts(e.Layout.Bands[0].Columns);
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);
            // Scientific format keeps small factors readable; for example, 0.00067 is shown as
            // 6.7E-4.
            e.Layout.Bands[0].Columns["b_conversion_factor"].Format = "#.###E-0";            
        }
			
		/// <summary>
		/// Resets the row's icon, tooltip and error first, because the same row can be initialized
		/// more than once, then rebuilds them from notation_key: an empty or C key with no amount
		/// flags a missing value, C also adds its icon, and IE, NO or NE show their icon and
		/// tooltip instead of an error.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
            e.Row.Cells["a_methane_combusted"].Appearance.Image = null;
			e.Row.Cells["a_methane_combusted"].ToolTipText = "";
			DataRowView dr = (DataRowView) e.Row.ListObject;

            // An empty string clears the column error on the bound DataRow; the grid shows these
            // errors because SupportDataErrorInfo is CellsOnly.
            dr.Row.SetColumnError("a_methane_combusted", "");

			string notation_key = (string) e.Row.Cells["notation_key"].Value;
			if (notation_key == "" || notation_key == "C")
			{
				if (e.Row.Cells["a_methane_combusted"].Value == System.DBNull.Value)
				{
                    dr.Row.SetColumnError("a_methane_combusted", MissingValue);                   
				}

                if (notation_key == "C")
                {
                    e.Row.Cells["a_methane_combusted"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["a_methane_combusted"].ToolTipText = Confidential;			
                }

				return;
			}
			
			if (notation_key == "IE")
			{
				e.Row.Cells["a_methane_combusted"].Appearance.Image = Properties.Resources.ie;
				e.Row.Cells["a_methane_combusted"].ToolTipText = IncludedElsewhere;
			}

			if (notation_key == "NO")
			{
				e.Row.Cells["a_methane_combusted"].Appearance.Image = Properties.Resources.no;
				e.Row.Cells["a_methane_combusted"].ToolTipText = NotOccuring;			
			}

			if (notation_key == "NE")
			{
				e.Row.Cells["a_methane_combusted"].Appearance.Image = Properties.Resources.ne;
				e.Row.Cells["a_methane_combusted"].ToolTipText = NotEstimated;				
			}

		}

        /// <summary>
        /// Keeps the amount identical across rows: after one row's amount changes, the same value
        /// is written into every other row's bound DataRow. For example, entering 5000 in the first
        /// of three rows sets 5000 in rows two and three, whose d_emissions then follow from their
        /// own factors.
        /// </summary>
        private void grid1B1_2_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "a_methane_combusted")
            {
                foreach (UltraGridRow row in Grid.Rows)
                {
                    if (row.Index != e.Cell.Row.Index)
                    {
                        DataRowView drv = (DataRowView)row.ListObject;
                        drv.Row["a_methane_combusted"] = e.Cell.Value;
                    }
                }
            }
        }

		#endregion

        #region IData4WorksheetUC Member functions

        /// <summary>
        /// Both overloads forward to data4UC, which must already be assigned.
        /// </summary>
        private string getText(int id)
        {
            return data4UC.getText(id);
        }
		
        private string getText(Control ctrl)
        {
            return data4UC.getText(ctrl);
        }

        /// <summary>
        /// Only toggles the save button, which the designer keeps hidden.
        /// </summary>
        public void SetControls(Boolean enabled)
		{
			btnRowSave.Enabled = enabled;
		}

		private void setEnabledOnNK(Boolean enabled)
		{	
			Grid.Enabled = enabled;
		}
		
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = Uncertainties;
            btnRowSave.Text = getText(btnRowSave);
            btnTSEntry.Text = getText((int)ResourcesIds.TimeSeriesDataEntry);
        }

        /// <summary>
        /// Each step is guarded so that a language change before the grid is bound leaves the grid
        /// alone: the headers need the band's columns, the repaint needs rows and the footer
        /// caption needs a band.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Columns != null
                    && Grid.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Columns);
                }

                if (Grid.Rows != null
                    && Grid.Rows.Count > 0)
                {
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }

                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }            
        }

        /// <summary>
        /// Expects all six keys, including d_emissions, which exists only after
        /// grid_InitializeLayout has added it.
        /// </summary>
        private void setGridHeaderTexts(ColumnsCollection cc)
        {
            cc["gas"].Header.Caption = getText((int)ResourcesIds._Gas);
            cc["a_methane_combusted"].Header.Caption = A_MethanCombusted;
            cc["b_conversion_factor"].Header.Caption = B_ConversionFactor;
            cc["comb_eff_factor"].Header.Caption = C_CombEffFactor;
            cc["c_mass_factor"].Header.Caption = D_MassFactor;
            cc["d_emissions"].Header.Caption = E_Emissions_CO2;
        }
        #endregion

        #region IGasControl members

		/// <summary>
		/// Raises only when there is at least one subscriber; the null check avoids invoking an
		/// empty delegate.
		/// </summary>
		private void raiseSelectedGasChanged(GasArgs e)
		{
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

		/// <summary>
		/// Always CO2, looked up in the gas manager, whichever row is active.
		/// </summary>
		public Gas SelectedGas
        {
            get { return this.Data4UC.MngGas.GetItem((short)AllGasEnum.CO2); }
        }		
		#endregion

        #region Events
        /// <summary>
        /// Only the static labels are translated on load; the grid headers are set when the grid
        /// lays out.
        /// </summary>
        private void ucTP1B1_2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// The dialog is modal; once it closes, OnUCActivate raises the gas event again and calls
        /// FillData again.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry tsDataEntryForm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsDataEntryForm.ShowDialog(this);
            OnUCActivate();            
        }
        #endregion
    }
}
