/*
 * Presents a worksheet grid for lime production CO2 emissions, with rows holding a lime type, a
 * produced mass and an emission factor picked from a drop-down, plus two formula columns that give
 * tonnes (C = A * B) and gigagrams (D = C / 1000) and sum summaries. All texts, emission factor
 * tables and row data come through Data4UC, so it must be assigned before Load, which already
 * calls getText. OnUCActivate raises SelectedGasChanged, rebinds the emission factor drop-down for
 * the current IPCC category and gas, then lets Data4UC fill the grid. Language and color scheme
 * changes from the event distributor refresh texts and styles until OnUCDeactivate unsubscribes.
 * NK buttons, cell checks and styling are handed to UltraUtilities.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
	public class ucTP2A2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
	{
		/// <summary>
		/// Backing field for Translator; the texts in this class are fetched through
		/// Data4UC.getText, not through this field.
		/// </summary>
		private ITranslator trans;
		/// <summary>
		/// Drop-down attached as the ValueList of the ef_value column; it is created in the
		/// constructor and gets a new DataSource on every OnUCActivate.
		/// </summary>
		private UltraDropDown emissionFactors;
		private IData4WorksheetUC data4UC;			//communication with MDI form
		/// <summary>
		/// Within this class it is only written: true while OnUCActivate raises the gas event and
		/// rebinds factors, false again before FillData.
		/// </summary>
		private bool initialization;				//To be sure if currently is form loaded or some data in row changed
		/// <summary>
		/// Backing delegate for SelectedGasChanged, changed only through the lock-free add/remove
		/// accessors below.
		/// </summary>
		private EventHandler<GasArgs> bgg;					//Event SelectedGasChanged

		private IContainer components = null;

		private GroupBox gbxWorksheet;
		private Label lblLegendSector;
		private Label lblSector;
		private Label lblLegendSubcategory;
		private GroupBox gbxData;
		private Button btnUncertainties;
		private Button btnDelSelRows;
		private Infragistics.Win.UltraWinGrid.UltraGrid grid2A2;
		private Button btnRowSave;
		private Label lblSubCategory;
		private Label lblCategory;
		private Label lblSheet;
		private Label lblLegendSheet;
		private Label lblLegendCategory;
		private Button btnTSEntry;
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Both distributor subscriptions keep a reference to this control until OnUCDeactivate
        /// removes them.
        /// </summary>
        public ucTP2A2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;

            EventDistributor = eventDistributor;
            // Only the layout handler is attached here; the drop-down gets its data later in
            // OnUCActivate.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmmisionFactors_InitializeLayout);

            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Static texts come first, then grid and drop-down captions, which are guarded because the
        /// layouts may not exist yet.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Styles the grid and the emission factor drop-down with the new preferences; each is
        /// skipped when null.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null) UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null) UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
        }

        #region Properties

        public bool Initialization { get => initialization; set => initialization = value; }
		public IData4WorksheetUC Data4UC { get => data4UC; set => data4UC = value; }
		public ITranslator Translator { get => trans; set => trans = value; }
		public UltraDropDown EmissionFactors { get => emissionFactors; set => emissionFactors = value; }
		public UltraGrid Grid { get => grid2A2; }
		/// <summary>
		/// This property and GasWTS both return null, so callers get no combo box from this
		/// worksheet.
		/// </summary>
		public ComboBox FuelTypes { get => null; }
		public ComboBox GasWTS { get => null; }
		public Button BtnRowSave { get => btnRowSave; }
		public Button BtnDelRows { get => btnDelSelRows; }
		public Button BtnUncertainties { get => btnUncertainties; }
		public string Sector { get => lblSector.Text; }
		/// <summary>
		/// The setter trims the value, so a null value throws a NullReferenceException.
		/// </summary>
		public string Category { get => lblCategory.Text; set => lblCategory.Text = value.Trim(); }
		public string Sheet { get => lblSheet.Text; }
		public string SubCategory { get => lblSubCategory.Text; set => lblSubCategory.Text = value.Trim(); }

		/// <summary>
		/// Header captions are built from translation ids at each read, so reading them again after
		/// a language change gives the new language.
		/// </summary>
		private string TypeOfLime { get => getText(177); }
		/// <summary>
		/// The format puts the unit on its own line in parentheses, e.g. the mass caption followed
		/// by a new line and the unit text in brackets.
		/// </summary>
		private string MassOfLime { get => string.Format("{0}\n\r({1})", getText(178), getText(158)); }
		private string EmissionFactor { get => string.Format("{0}\n\r({1}/{2})", getText(179), getText(160), getText(180)); }
		private string CO2Emissions { get => string.Format("{0}\n\r({1})", getText(163),getText(160)); }
		private string CO2EmissionsGg { get => string.Format("{0}\n\r({1})", getText(163), getText(165)); }
		private string Remark { get => getText(144); }

		/// <summary>
		/// Captions for the emission factor drop-down columns, applied by setEFColumnTexts.
		/// </summary>
		private string LimeType { get => getText(502); }
		private string SRatio { get => getText(503); }
		private string CaORange { get => getText(504); }
		private string MgORange { get => getText(505); }
		private string DefaultValue { get => getText(506); }
		private string EFValue { get => getText(220); }

		#endregion

		#region Grid inicialization

		/// <summary>
		/// Builds a three-level group header, since column headers are hidden: letter groups A–D on
		/// top, translated captions in the middle and formula texts below, with each data column
		/// placed in a bottom group. It expects the bound table to have record_id, lime_type,
		/// lime_produced, ef_value, documentation, a_nk and e_nk, and adds em_tonne and em_gg as
		/// unbound formula columns.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			// this is a standard settings in use for all worksheets
			e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;                       // DataErrorCell/DataErrorRow
			e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
			e.Layout.Override.AllowDelete = DefaultableBoolean.True;
			e.Layout.Override.RowSizing = RowSizing.AutoFixed;                           // AutoFree ned AutoFixed
			e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

			e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
			e.Layout.Bands[0].ColHeadersVisible = false;

			e.Layout.Bands[0].Groups.Add("grp1", "");
			e.Layout.Bands[0].Groups.Add("grpA", "A");
			e.Layout.Bands[0].Groups.Add("grpB", "B");
			e.Layout.Bands[0].Groups.Add("grpC", "C");
			e.Layout.Bands[0].Groups.Add("grpD", "D");
			e.Layout.Bands[0].Groups.Add("grpDoc", "");

			// The col1, colA…colD keys must match setGridHeaderTexts, which reapplies these
			// captions after a language change.
			e.Layout.Bands[0].Groups.Add("col1", TypeOfLime);
			e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
			e.Layout.Bands[0].Groups["col1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);

			e.Layout.Bands[0].Groups.Add("colA", MassOfLime);
			e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
			e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
			e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
			e.Layout.Bands[0].Groups.Add("colC", CO2Emissions);
			e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
			e.Layout.Bands[0].Groups.Add("colD", CO2EmissionsGg);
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
			e.Layout.Bands[0].Groups.Add("fD", "D = C/10^3");
			e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
			e.Layout.Bands[0].Groups.Add("fDoc", "");
			e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];


			#region // record_id

			e.Layout.Bands[0].Columns["record_id"].Hidden = true;

			#endregion

			#region // lime_type

			e.Layout.Bands[0].Columns["lime_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];

			#endregion

			#region // lime_produced, tonne/yr

			e.Layout.Bands[0].Columns["lime_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
			e.Layout.Bands[0].Columns["lime_produced"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["lime_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
			e.Layout.Bands[0].Columns["lime_produced"].MinValue = 0;
			// Adds an NK button to the activity cell; its click marks the row through the a_nk and
			// e_nk helper columns.
			UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["lime_produced"], new EditorButtonEventHandler(grid_Activity_NK_Click));

			#endregion

			#region // ef_value

			e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
			// Cells of this column are edited through the drop-down, which stores its value column
			// (see EmmisionFactors_InitializeLayout).
			e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
			e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

			#endregion

			#region // em_tonne, tonne/yr

			UltraGridColumn newColumn;
			newColumn = e.Layout.Bands[0].Columns.Add("em_tonne");
			newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
			newColumn.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
			newColumn.CellAppearance.TextHAlign = HAlign.Right;
			// formula
			newColumn.Formula = "[lime_produced] * [ef_value]";
			newColumn.Tag = UltraUtilities.ColumnTag.total;

			#endregion

			#region // em_gg, Gg/yr

			newColumn = e.Layout.Bands[0].Columns.Add("em_gg");
			newColumn.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
			newColumn.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
			newColumn.CellAppearance.TextHAlign = HAlign.Right;
			// formula
			newColumn.Formula = "[em_tonne] / 1000";
			newColumn.Tag = UltraUtilities.ColumnTag.total_gg;

			UltraUtilities.AddNKButtonControl2Column(newColumn, new EditorButtonEventHandler(grid_Emissions_NK_Click));

			#endregion

			#region // documentation (action) columns

			// Documentation buttons are placed under the fDoc group, the rightmost part of the
			// layout.
			UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

			#endregion

			#region // additional (help) columns

			// Helper columns stay in the data for NK and documentation state but are not shown.
			e.Layout.Bands[0].Columns["documentation"].Hidden = true;
			e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
			e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

			#endregion

			#region // summary

			// The sums are shown in the footer under their own columns, for lime_produced,
			// em_tonne and em_gg.
			e.Layout.Bands[0].Summaries.Add("sum_lime_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["lime_produced"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_lime_produced"].DisplayFormat = "{0}";
			e.Layout.Bands[0].Summaries.Add("sum_em_tonne", SummaryType.Sum, e.Layout.Bands[0].Columns["em_tonne"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_em_tonne"].DisplayFormat = "{0}";
			e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
			e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
			// The footer caption is translated by the grid control's own entry, as
			// changeDynamicTexts does again on a language change.
			Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

			#endregion

			UltraUtilities.ApplyStyle2Grid(Grid, null);
		}

		/// <summary>
		/// Runs for each row when it is bound and again for every row when changeDynamicTexts
		/// refreshes them.
		/// </summary>
		private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
		{
			// set NK and error status to the grid cells
			// NK and error info are taken from the IData4UC object
			// in case of error is applied background colour too, NK has just symbol NK
			DataRowView drv = ((DataRowView)e.Row.ListObject);
			// The row's a_nk and e_nk values are passed as strings, together with the bound
			// DataRow that holds the error info.
			UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Also called after the time series dialog closes, so it reloads both factors and data.
		/// </summary>
		public void OnUCActivate()
		{
			// call also in case of change gas
			Initialization = true;
			raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });

			// Clears the old factor table before binding the one for the current IPCC category and
			// gas.
			EmissionFactors.DataSource = null;
			EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode, GasId = SelectedGas.Id });

			Initialization = false;
			// Rows are filled only after Initialization is false again.
			Data4UC.FillData(this);
		}

		/// <summary>
		/// Removes the distributor handlers the constructor added; until then the distributor keeps
		/// this control reachable.
		/// </summary>
		public void OnUCDeactivate()
		{
			EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
		}

		/// <summary>
		/// Only the save button follows the enabled state; the other buttons are left as they are.
		/// </summary>
		public void SetControls(bool enabled) => btnRowSave.Enabled = enabled;

		#endregion

		#region Private methods

		private string getText(int id) => Data4UC.getText(id);
		private string getText(Control ctrl) => Data4UC.getText(ctrl);

		/// <summary>
		/// With both DisplayMember and ValueMember set to "value", the grid cell shows and stores
		/// the same factor number.
		/// </summary>
		private void EmmisionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			EmissionFactors.DisplayMember = "value";
			EmissionFactors.ValueMember = "value";

			e.Layout.Override.RowSizing = RowSizing.AutoFixed;                           // AutoFree ned AutoFixed
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.AutoFitStyle = AutoFitStyle.None;
			e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			// These column keys must exist in the table from GetEFTable.
			e.Layout.Bands[0].Columns["lime_type"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["s_ratio"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["cao_content"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["mgo_content"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["def_content"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["remark"].Width = 300;

			// Captions come from the translated properties, so a language change reapplies them
			// through changeDynamicTexts.
			setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
			UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
		}

		private void changeStaticTexts()
		{
			gbxWorksheet.Text = getText(gbxWorksheet);
			lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
			lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
			lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
			lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
			gbxData.Text = getText(gbxData);
			btnUncertainties.Text = getText(btnUncertainties);
			btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
			btnRowSave.Text = getText(btnRowSave);
			// This button's text uses a fixed text id instead of the control-based lookup used
			// above.
			btnTSEntry.Text = getText(1242);
		}

		/// <summary>
		/// Every step is guarded so a language change before the grid or drop-down has a layout
		/// does nothing to them.
		/// </summary>
		private void changeDynamicTexts()
		{
			if (Grid != null)
			{
				if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
				{
					setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
				}

				if (Grid.Rows != null && Grid.Rows.Count > 0)
				{
					// Re-runs grid_InitializeRow for every row so NK and error marks are set
					// again.
					Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
				}

				if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
				{
					Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
				}
			}

			if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
			{
				setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
			}
		}

		/// <summary>
		/// Keys must match the groups created in grid_InitializeLayout; the formula groups have
		/// fixed text and are not changed.
		/// </summary>
		private void setGridHeaderTexts(GroupsCollection gc)
		{
			gc["col1"].Header.Caption = TypeOfLime;
			gc["colA"].Header.Caption = MassOfLime;
			gc["colB"].Header.Caption = EmissionFactor;
			gc["colC"].Header.Caption = CO2Emissions;
			gc["colD"].Header.Caption = CO2EmissionsGg;
		}

		private void setEFColumnTexts(ColumnsCollection cc)
		{
			cc["lime_type"].Header.Caption = LimeType;
			cc["s_ratio"].Header.Caption = SRatio;
			cc["cao_content"].Header.Caption = CaORange;
			cc["mgo_content"].Header.Caption = MgORange;
			cc["def_content"].Header.Caption = DefaultValue;
			cc["value"].Header.Caption = EFValue;
			cc["remark"].Header.Caption = Remark;
		}

		#endregion

		#region Event SelectedGasChanged

		/// <summary>
		/// Each accessor reads bgg, builds the combined or reduced delegate and stores it only if
		/// bgg is still the value read; if another thread changed it in between, the loop retries
		/// with the new value.
		/// </summary>
		public event EventHandler<GasArgs> SelectedGasChanged
		{
			add
			{
				EventHandler<GasArgs> prevHandler;
				EventHandler<GasArgs> curHandler = bgg;
				do
				{
					prevHandler = curHandler;
					EventHandler<GasArgs> newHandler = (EventHandler<GasArgs>)System.Delegate.Combine(prevHandler, value);
					curHandler = System.Threading.Interlocked.CompareExchange<EventHandler<GasArgs>>(ref bgg, newHandler, prevHandler);
				} while ((object)curHandler != (object)prevHandler);
			}
			remove
			{
				EventHandler<GasArgs> prevHandler;
				EventHandler<GasArgs> curHandler = bgg;
				do
				{
					prevHandler = curHandler;
					EventHandler<GasArgs> newHandler = (EventHandler<GasArgs>)System.Delegate.Remove(prevHandler, value);
					curHandler = System.Threading.Interlocked.CompareExchange<EventHandler<GasArgs>>(ref bgg, newHandler, prevHandler);
				} while ((object)curHandler != (object)prevHandler);
			}
		}
		/// <summary>
		/// Raises only when at least one handler is subscribed; OnUCActivate is the caller in this
		/// class.
		/// </summary>
		private void raiseSelectedGasChanged(GasArgs e)
		{
			if (bgg != null)
				bgg(this, e);
		}

		#endregion

		/// <summary>
		/// OnUCActivate passes this gas's Id to GetEFTable, so the drop-down lists factors for this
		/// gas only.
		/// </summary>
		public Gas SelectedGas => Data4UC.MngGas.GetItem(1);		// in thic case, selected gas is CO2 (id = 1)

		#region // Event btnNK_Click

		/// <summary>
		/// Acts on the active row; the NK state is kept in the a_nk and e_nk cells.
		/// </summary>
		private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
		{
			// set NK function for data (all measures) filled in to activity column
			UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");

			// to not start edit mode in the column with NK button, when button NK is clicked
			if (Grid.ActiveCell != null)
				if (Grid.ActiveCell.Activated) Grid.ActiveCell.Activated = false;
		}

		/// <summary>
		/// Only e_nk is passed, so only the emissions NK state of the active row changes.
		/// </summary>
		private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
		{
			// set NK function for data (all measures) filled in to emissions column
			UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

			// to not start edit mode in the column with NK button, when button NK is clicked
			if (Grid.ActiveCell != null)
				if (Grid.ActiveCell.Activated) Grid.ActiveCell.Activated = false;
		}

		#endregion

		#region // Event grid_BeforeCellDeactivate

        // check for error before deactivate cell
		private void grid2A2_BeforeCellDeactivate(object sender, CancelEventArgs e)
		{
			// Passes the active cell with its row's NK flags; the handler never sets e.Cancel, so
			// the cell always deactivates.
			UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());
		}

		#endregion

		#region // Event grid_BeforeExitEditMode

		/// <summary>
		/// Skipped when the edit is being cancelled, so values that are thrown away are not
		/// checked.
		/// </summary>
		private void grid2A2_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
		{
			if (e.CancellingEditOperation) return;

			// Only lime_type is checked for duplicates, with no further columns passed to the
			// check.
			if (Grid.ActiveCell.Column.Key == "lime_type")
			{
				UltraUtilities.CheckDuplicityBeforeExitEditMode(e, this.Grid.ActiveCell, null, null);
			}
		}

		#endregion

		/// <summary>
		/// Dynamic texts are not set here; the grid layout sets them itself when it is built.
		/// </summary>
		private void ucTP2A2_Load(object sender, EventArgs e) => changeStaticTexts();
		
		/// <summary>
		/// Opens the time series entry as a modal dialog, then OnUCActivate reloads factors and
		/// rows so changes made in the dialog appear.
		/// </summary>
		private void btnTSEntry_Click(object sender, EventArgs e)
		{
			FormTimeseriesDataEntry t = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
			t.ShowDialog(this);
			OnUCActivate();
		}

		#region // Component Designer generated code

		/// <summary>
		/// Nothing in this class assigns components, so the disposing branch runs only if something
		/// else sets it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the labels, buttons and grid; it wires the grid's InitializeLayout,
		/// InitializeRow, BeforeCellDeactivate and BeforeExitEditMode events, the time series
		/// button click and Load, while the other buttons get no handlers here and are reached
		/// through their properties.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.gbxWorksheet = new System.Windows.Forms.GroupBox();
			this.lblLegendSector = new System.Windows.Forms.Label();
			this.lblSector = new System.Windows.Forms.Label();
			this.lblLegendSubcategory = new System.Windows.Forms.Label();
			this.gbxData = new System.Windows.Forms.GroupBox();
			this.btnTSEntry = new System.Windows.Forms.Button();
			this.btnUncertainties = new System.Windows.Forms.Button();
			this.btnDelSelRows = new System.Windows.Forms.Button();
			this.grid2A2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.btnRowSave = new System.Windows.Forms.Button();
			this.lblSubCategory = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblSheet = new System.Windows.Forms.Label();
			this.lblLegendSheet = new System.Windows.Forms.Label();
			this.lblLegendCategory = new System.Windows.Forms.Label();
			this.gbxWorksheet.SuspendLayout();
			this.gbxData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid2A2)).BeginInit();
			this.SuspendLayout();
			// 
			// gbxWorksheet
			// 
			this.gbxWorksheet.Controls.Add(this.lblLegendSector);
			this.gbxWorksheet.Controls.Add(this.lblSector);
			this.gbxWorksheet.Controls.Add(this.lblLegendSubcategory);
			this.gbxWorksheet.Controls.Add(this.gbxData);
			this.gbxWorksheet.Controls.Add(this.lblSubCategory);
			this.gbxWorksheet.Controls.Add(this.lblCategory);
			this.gbxWorksheet.Controls.Add(this.lblSheet);
			this.gbxWorksheet.Controls.Add(this.lblLegendSheet);
			this.gbxWorksheet.Controls.Add(this.lblLegendCategory);
			this.gbxWorksheet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbxWorksheet.Location = new System.Drawing.Point(0, 0);
			this.gbxWorksheet.Name = "gbxWorksheet";
			this.gbxWorksheet.Size = new System.Drawing.Size(767, 392);
			this.gbxWorksheet.TabIndex = 14;
			this.gbxWorksheet.TabStop = false;
			this.gbxWorksheet.Text = "Worksheet";
			// 
			// lblLegendSector
			// 
			this.lblLegendSector.AutoSize = true;
			this.lblLegendSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendSector.Location = new System.Drawing.Point(8, 16);
			this.lblLegendSector.Name = "lblLegendSector";
			this.lblLegendSector.Size = new System.Drawing.Size(48, 13);
			this.lblLegendSector.TabIndex = 0;
			this.lblLegendSector.Text = "Sector:";
			// 
			// lblSector
			// 
			this.lblSector.AutoSize = true;
			this.lblSector.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSector.Location = new System.Drawing.Point(103, 16);
			this.lblSector.Name = "lblSector";
			this.lblSector.Size = new System.Drawing.Size(184, 13);
			this.lblSector.TabIndex = 1;
			this.lblSector.Text = "Industrial Processes and Product Use";
			// 
			// lblLegendSubcategory
			// 
			this.lblLegendSubcategory.AutoSize = true;
			this.lblLegendSubcategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendSubcategory.Location = new System.Drawing.Point(8, 48);
			this.lblLegendSubcategory.Name = "lblLegendSubcategory";
			this.lblLegendSubcategory.Size = new System.Drawing.Size(82, 13);
			this.lblLegendSubcategory.TabIndex = 4;
			this.lblLegendSubcategory.Text = "Subcategory:";
			// 
			// gbxData
			// 
			this.gbxData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbxData.Controls.Add(this.btnTSEntry);
			this.gbxData.Controls.Add(this.btnUncertainties);
			this.gbxData.Controls.Add(this.btnDelSelRows);
			this.gbxData.Controls.Add(this.grid2A2);
			this.gbxData.Controls.Add(this.btnRowSave);
			this.gbxData.Location = new System.Drawing.Point(6, 81);
			this.gbxData.Name = "gbxData";
			this.gbxData.Size = new System.Drawing.Size(755, 305);
			this.gbxData.TabIndex = 8;
			this.gbxData.TabStop = false;
			this.gbxData.Text = "Data";
			// 
			// btnTSEntry
			// 
			this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTSEntry.Location = new System.Drawing.Point(473, 277);
			this.btnTSEntry.Name = "btnTSEntry";
			this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
			this.btnTSEntry.TabIndex = 34;
			this.btnTSEntry.Text = "Time Series data entry...";
			this.btnTSEntry.UseVisualStyleBackColor = true;
			this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
			// 
			// btnUncertainties
			// 
			this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUncertainties.Location = new System.Drawing.Point(338, 277);
			this.btnUncertainties.Name = "btnUncertainties";
			this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
			this.btnUncertainties.TabIndex = 19;
			this.btnUncertainties.Text = "Uncertainties";
			this.btnUncertainties.UseVisualStyleBackColor = true;
			// 
			// btnDelSelRows
			// 
			this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelSelRows.Enabled = false;
			this.btnDelSelRows.Location = new System.Drawing.Point(623, 277);
			this.btnDelSelRows.Name = "btnDelSelRows";
			this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
			this.btnDelSelRows.TabIndex = 15;
			this.btnDelSelRows.Text = "Delete selected rows...";
			this.btnDelSelRows.UseVisualStyleBackColor = true;
			// 
			// grid2A2
			// 
			this.grid2A2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.White;
			this.grid2A2.DisplayLayout.Appearance = appearance1;
			this.grid2A2.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid2A2.DisplayLayout.CaptionAppearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.grid2A2.DisplayLayout.Override.CardAreaAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10F;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid2A2.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid2A2.DisplayLayout.Override.RowSelectorAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.grid2A2.DisplayLayout.Override.SelectedRowAppearance = appearance6;
			this.grid2A2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.grid2A2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid2A2.Location = new System.Drawing.Point(6, 19);
			this.grid2A2.Name = "grid2A2";
			this.grid2A2.Size = new System.Drawing.Size(743, 255);
			this.grid2A2.TabIndex = 9;
			this.grid2A2.Text = "CO2 Emissions from Lime Production";
			this.grid2A2.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid2A2.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid2A2.BeforeCellDeactivate += new System.ComponentModel.CancelEventHandler(this.grid2A2_BeforeCellDeactivate);
			this.grid2A2.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2A2_BeforeExitEditMode);
			// 
			// btnRowSave
			// 
			this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRowSave.Enabled = false;
			this.btnRowSave.Location = new System.Drawing.Point(158, 275);
			this.btnRowSave.Name = "btnRowSave";
			this.btnRowSave.Size = new System.Drawing.Size(20, 23);
			this.btnRowSave.TabIndex = 10;
			this.btnRowSave.Text = "Save current row";
			this.btnRowSave.UseVisualStyleBackColor = true;
			this.btnRowSave.Visible = false;
			// 
			// lblSubCategory
			// 
			this.lblSubCategory.AutoSize = true;
			this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
			this.lblSubCategory.Name = "lblSubCategory";
			this.lblSubCategory.Size = new System.Drawing.Size(117, 13);
			this.lblSubCategory.TabIndex = 5;
			this.lblSubCategory.Text = "2.A.2 - Lime Production";
			// 
			// lblCategory
			// 
			this.lblCategory.AutoSize = true;
			this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblCategory.Location = new System.Drawing.Point(103, 32);
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.Size = new System.Drawing.Size(81, 13);
			this.lblCategory.TabIndex = 3;
			this.lblCategory.Text = "Mineral Industry";
			// 
			// lblSheet
			// 
			this.lblSheet.AutoSize = true;
			this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblSheet.Location = new System.Drawing.Point(103, 64);
			this.lblSheet.Name = "lblSheet";
			this.lblSheet.Size = new System.Drawing.Size(34, 13);
			this.lblSheet.TabIndex = 7;
			this.lblSheet.Text = "1 of 1";
			// 
			// lblLegendSheet
			// 
			this.lblLegendSheet.AutoSize = true;
			this.lblLegendSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendSheet.Location = new System.Drawing.Point(8, 64);
			this.lblLegendSheet.Name = "lblLegendSheet";
			this.lblLegendSheet.Size = new System.Drawing.Size(44, 13);
			this.lblLegendSheet.TabIndex = 6;
			this.lblLegendSheet.Text = "Sheet:";
			// 
			// lblLegendCategory
			// 
			this.lblLegendCategory.AutoSize = true;
			this.lblLegendCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.lblLegendCategory.Location = new System.Drawing.Point(8, 32);
			this.lblLegendCategory.Name = "lblLegendCategory";
			this.lblLegendCategory.Size = new System.Drawing.Size(61, 13);
			this.lblLegendCategory.TabIndex = 2;
			this.lblLegendCategory.Text = "Category:";
			// 
			// ucTP2A2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbxWorksheet);
			this.Name = "ucTP2A2";
			this.Size = new System.Drawing.Size(767, 392);
			this.Load += new System.EventHandler(this.ucTP2A2_Load);
			this.gbxWorksheet.ResumeLayout(false);
			this.gbxWorksheet.PerformLayout();
			this.gbxData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid2A2)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
