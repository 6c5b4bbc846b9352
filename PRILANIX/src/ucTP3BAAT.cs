/*
 * A WinForms user control for one worksheet: a grid of yearly area changes between an initial and
 * a final land type, plus a summary calculator that divides a column total by a fixed count. The
 * constructor subscribes to language and colour-scheme events. OnUCActivate fills the header
 * labels and then hands the control to Data4UC.FillData. When the grid is bound, its layout event
 * builds the column groups, comparers and highlights. For each row, InitializeRow marks a missing
 * area_change, and BeforeCellUpdate rejects an area_change above the annual area table value for
 * the current inventory year. All visible texts are looked up through Data4UC cast to IData4UC, so
 * Data4UC must be set before activation or any text refresh.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX {
	/// <summary>
	/// Sums a column over the summarised rows and divides by a fixed count instead of the row
	/// count. With values 10, 20 and 30 and a divider of 4, the result is 60 / 4 = 15.
	/// </summary>
	internal class DivideCustomSummaryCalculator : ICustomSummaryCalculator {
		/// <summary>
		/// Running sum for one summary pass. It is zeroed in BeginCustomSummary, increased once per
		/// row in AggregateCustomSummary, and read in EndCustomSummary.
		/// </summary>
		private double Total;
		/// <summary>
		/// Fixed for the life of the instance. The result does not depend on how many rows were
		/// aggregated.
		/// </summary>
		private int Divider;
		public DivideCustomSummaryCalculator(int divider) { 
			Divider = divider;
		}
	  #region ICustomSummaryCalculator Members
		/// <summary>
		/// The grid calls this between BeginCustomSummary and EndCustomSummary, once for each row
		/// being summarised.
		/// </summary>
		public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row) {
			// Null or non-numeric cells add 0 but still count toward the divider.
			Total += Utilities.Convert2DoubleOrDefault(row.GetCellValue(summarySettings.SourceColumn.Key), 0.0);
		}
		public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows) {
			// Reset here so an instance reused for another summary does not carry the previous
			// total.
			Total = 0.0;
		}
		public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows) {
			// The division is done in double, so a divider of 0 gives Infinity, or NaN when the
			// total is also 0, rather than an exception.
			return Total / Divider;
		}
	  #endregion
	}

	/// <summary>
	/// Uclektika in urejanje tabele.
	/// </summary>
	public partial class ucTP3BAAT : UserControl, IWorksheetUC, IFormWorksheetUC {
		/// <summary>
		/// Backing field for Data4UC. It stays null until a caller assigns it, and every text
		/// lookup and OnUCActivate dereferences it.
		/// </summary>
		private IData4WorksheetUC data4UC;
		private bool initialization;

    /// <summary>
    /// Singleton that supplies IpccCategory for the merge decision and CurrentInventory.Year for
    /// highlighting and edit validation.
    /// </summary>
    private SharedItems ShrItems { get; set; }

    #region Constructor and OnLanguageChanged
		/// <summary>
		/// Konstruktor.
		/// </summary>
    /// <param name="eventDistributor">Event distributor</param>
		public ucTP3BAAT(IEventDistributor eventDistributor) {
			// Must come first: it creates the labels and the grid and wires the grid and Load
			// handlers that the rest of the class relies on.
			InitializeComponent();
      ShrItems = SharedItems.Instance;
			Initialization = false;
			// Property lastnosti
			EventDistributor = eventDistributor;

			// Dogodka
      EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
      // A language change raised before Data4UC is assigned would fail in getText, because both
      // text refreshes go through Data4UC.
      EventDistributor.LanguageChanged += OnLanguageChanged;
		}
    private IEventDistributor EventDistributor { get; set; }

		/// <summary>
		/// Metoda, ki se izvede ob dogodku spremembe izbranega jezika <code>LanguageChanged</code>.
		/// </summary>
		/// <param name="sender">Objekt, ki je sprozil dogodek</param>
		/// <param name="e">Argumenti dogodka</param>
		private void OnLanguageChanged(object sender, LanguageArgs e) {
      // Static labels are refreshed before the grid, because changeDynamicTexts also re-runs row
      // initialisation and renames the group headers.
      changeStaticTexts();
      changeDynamicTexts();
		}
    private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
      // The grid may not exist yet when the colour scheme changes.
      if (Grid != null)
        UltraUtilities.ApplyStyle2Grid(Grid, e);
    }
		#endregion

		/// <summary>
		/// Metoda, ki se izvede ob aktivaciji uporabnikskega kontrola.
		/// </summary>
		public void OnUCActivate() {
			// While FillData runs, the Initialization property reports true, so readers of it can
			// tell loading apart from user edits.
			Initialization = true;

			// Reads the selected category from Data4UC, so Data4UC must already be assigned when
			// the control is activated.
			lblSector.Text = Data4UC.SelectedIPCCCategory.GetSectorName();
			lblCategory.Text = Data4UC.SelectedIPCCCategory.GetCategoryName();
			
			// Podatki
			Data4UC.FillData(this);

			// Only reached if FillData returns normally. If FillData throws, the flag stays true.
			Initialization = false;
    }
		/// <summary>
		/// Metoda, ki se izvede ob deaktivaciji uporabnikskega kontrola.
		/// </summary>
		public void OnUCDeactivate() {
			// Dogodki
			EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
			// Subscriptions are made only in the constructor, so after this the control stops
			// following language and colour changes, even if it is activated again.
			EventDistributor.LanguageChanged -= OnLanguageChanged;
		}

    #region IFormWorksheetUC Members
		/// <summary>
		/// Public view of the loading flag. OnUCActivate sets it around FillData, and the
		/// constructor clears it.
		/// </summary>
		public bool Initialization {
			get { return initialization; }
			set { initialization = value; }
		}

    /// <summary>
    /// Exposes the designer grid so the data side can bind and read it.
    /// </summary>
    public UltraGrid Grid { get { return grid3BAAT; } }
    /// <summary>
    /// The designer creates this button hidden and disabled. SetControls changes only its Enabled
    /// state.
    /// </summary>
    public Button BtnRowSave { get { return btnRowSave; } }
    /// <summary>
    /// Returning null means there is no delete button for this worksheet, which matches AllowDelete
    /// being off in the layout.
    /// </summary>
    public Button BtnDelRows { get { return null; } }
    /// <summary>
    /// Created hidden by the designer.
    /// </summary>
    public Button BtnUncertainties { get { return btnUncertainties; } }

		public IData4WorksheetUC Data4UC {
			get { return data4UC; }
			set { data4UC = value; }
		}

		/// <summary>
		/// Read-only. The value is whatever lblSector shows, which OnUCActivate sets from the
		/// selected category.
		/// </summary>
		public string Sector {
			get { return lblSector.Text; }
		}
		public string Category {
			get { return lblCategory.Text; }
			// Null is not accepted, because Trim is called on the value.
			set { lblCategory.Text = value.Trim(); }
		}
		/// <summary>
		/// No setter, so this returns the label's current text, initially the designer text.
		/// </summary>
		public string Sheet {
			get { return lblSheet.Text; }
		}
		/// <summary>
		/// Like Category, the setter trims its value, so null is not accepted.
		/// </summary>
		public string SubCategory {
			get { return lblSubCategory.Text; }
			set { lblSubCategory.Text = value.Trim(); }
    }
    #endregion

    #region Texts
    /// <summary>
    /// Each access fetches the text again, so captions built from these follow the current
    /// language.
    /// </summary>
    private string LandTypeInitial { get { return getText(664); } }
    private string LandTypeFinal { get { return getText(1622); } }
    private string Year { get { return getText(259); } }
    /// <summary>
    /// This produces a two-line caption, the text and then "(ha)". GroupHeaderLines must stay large
    /// enough to show it.
    /// </summary>
    private string AnnualAreaChange { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(1623)); } } // {0} - new line
    /// <summary>
    /// Used as the column error text on rows whose area_change is empty.
    /// </summary>
    private string MissingValue { get { return getText(166); } }
    #endregion

    #region Grid Events
		/// <summary>
		/// Runs when the grid builds its layout for the bound data. The column keys used here must
		/// exist in the bound table.
		/// </summary>
		private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
      e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
      e.Layout.Override.AllowAddNew = AllowAddNew.No;
      e.Layout.Override.AllowDelete = DefaultableBoolean.False;
      e.Layout.Override.RowSizing = RowSizing.AutoFixed;
      e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
      e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
      e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

      // Column headers are hidden because the groups added below act as the headers.
      e.Layout.Bands[0].ColHeadersVisible = false;
      e.Layout.Bands[0].GroupHeaderLines = 3; // If this value is smaller than the wrapped MultiLine header caption, the header will be cut off.
      e.Layout.Bands[0].Groups.Add("grpInit", LandTypeInitial);
      e.Layout.Bands[0].Groups.Add("grpFinal", LandTypeFinal);
      e.Layout.Bands[0].Groups.Add("grpChange", AnnualAreaChange);
      // Empty caption. This group holds the action button columns created below.
      e.Layout.Bands[0].Groups.Add("grpAction", "");

      e.Layout.Bands[0].Columns["LandTypeInit"].Group = e.Layout.Bands[0].Groups["grpInit"];
      // The initial land type column uses the land-type comparer, while both custom columns use
      // the custom land-type comparer.
      e.Layout.Bands[0].Columns["LandTypeInit"].SortComparer = new LandType4UltraGridCellsComparer();
      e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
      e.Layout.Bands[0].Columns["LandTypeInit"].MinWidth = 100;

      // The custom columns sit under the same group as their land type, so the group header spans
      // both.
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].Group = e.Layout.Bands[0].Groups["grpInit"];
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].SortComparer = new CustomLandType4UltraGridCellComparer();
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
      // When LandTypeIdInitial is -1, the grid's default merge style is left on this column.
      if (ShrItems.IpccCategory.LandTypeIdInitial != -1)
        e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 100;

      // Unlike the other three land-type columns, no sort comparer is set here, so default cell
      // comparison applies.
      e.Layout.Bands[0].Columns["LandTypeFinal"].Group = e.Layout.Bands[0].Groups["grpFinal"];
      e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
      e.Layout.Bands[0].Columns["LandTypeFinal"].MinWidth = 100;

      // No MergedCellStyle is set here, so the grid default applies whatever LandTypeIdInitial is.
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].Group = e.Layout.Bands[0].Groups["grpFinal"];
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 100;

      // The only column in the four groups that stays editable. The land-type columns above are
      // all disabled.
      e.Layout.Bands[0].Columns["area_change"].Group = e.Layout.Bands[0].Groups["grpChange"];
      e.Layout.Bands[0].Columns["area_change"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
      // Negative area changes are refused by the grid before BeforeCellUpdate is reached.
      e.Layout.Bands[0].Columns["area_change"].MinValue = 0;

      UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpAction"], false);

      UltraUtilities.ApplyStyle2Grid(Grid, null);

      // The column for the current year is highlighted only if the data source contains it.
      if (e.Layout.Bands[0].Columns.Exists(ShrItems.CurrentInventory.Year.ToString()))
        e.Layout.Bands[0].Columns[ShrItems.CurrentInventory.Year.ToString()].CellAppearance.BackColor = Color.LightSalmon; // for current year

      // on init - custom type is well sorted, because of "ordering" db-table values
      e.Layout.Bands[0].Columns["LandTypeInit"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
      // The indicators only mark the columns as sorted ascending. They rely on the comparers set
      // earlier for the actual ordering.
      e.Layout.Bands[0].Columns["CustomLandTypeInit"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
      e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
    }
    /// <summary>
    /// Flags empty area changes through the data row's column error, which shows in the cell
    /// because SupportDataErrorInfo is CellsOnly.
    /// </summary>
    private void grid_InitializeRow(object sender, InitializeRowEventArgs e) {
      var drv = (DataRowView)e.Row.ListObject;
      // Rows are initialised again whenever the grid refreshes them, so the old error is cleared
      // first. Otherwise it would stay after a value is entered.
      drv.Row.SetColumnError("area_change", "");
      // Only DBNull counts as missing, so an area change of 0 is valid and gets no error.
      if (e.Row.Cells["area_change"].Value == DBNull.Value)
        drv.Row.SetColumnError("area_change", MissingValue);
    }
    /// <summary>
    /// Edits to other columns are accepted without any check.
    /// </summary>
    private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e) {
      if (e.Cell.Column.Key == "area_change") {
        // Value inserted must be smaller than the AAT table for this custom class and year.
        double newValue = 0.0;
        // Text that does not parse as a double skips this check and leaves validation to the
        // grid's own handling.
        if (!Double.TryParse(e.NewValue.ToString(), out newValue))
          return;
        // The as cast yields null for any cell value that is not a custom land type, and the null
        // check below then skips validation.
        ICustomLandType customInit = e.Cell.Row.Cells["CustomLandTypeInit"].Value as ICustomLandType;
        ICustomLandType customFinal = e.Cell.Row.Cells["CustomLandTypeFinal"].Value as ICustomLandType;
        // A row without both custom land types cannot be looked up, so no limit is applied to it.
        if (customInit == null || customFinal == null)
          return;

        // If the worksheet is not found under this key, or is not the expected type, the edit goes
        // through unchecked.
        ws3BAAT worksheetValues = Data4UC.GetWorksheet("worksheet_3B_AAT") as ws3BAAT;
        if (worksheetValues == null)
          return;

        // The limit always comes from the current inventory year, whichever year column is being
        // edited.
        double aatAreaValue = worksheetValues.GetAATArea(ShrItems.CurrentInventory.Year, customInit, customFinal);
        // Strictly greater is rejected, so a change equal to the annual-area-table value is
        // accepted. Cancelling keeps the cell's previous value.
        if (aatAreaValue < newValue) {
					// Example: if the table value is 50 and 60 is entered, the warning ends with
					// "(50 ha)" and the cell keeps its old value. Entering 50 is accepted.
					MessageBox.Show(string.Format("{0} ({1} ha)", getText(1686), aatAreaValue), getText(122),
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
          e.Cancel = true;
        }
      }
    }
		#endregion

    #region Texts Methods
    private string getText(int id) {
      // Data4UC must also implement IData4UC, or this cast throws.
      return ((IData4UC)Data4UC).getText(id);
    }
    /// <summary>
    /// Looks up a control's text by the control itself. The same IData4UC cast requirement applies.
    /// </summary>
    private string getText(Control ctrl) {
      return ((IData4UC)Data4UC).getText(ctrl);
    }

    /// <summary>
    /// Only the save button is affected, and the designer also keeps that button hidden.
    /// </summary>
    public void SetControls(bool enabled) {
      btnRowSave.Enabled = enabled;
    }

    /// <summary>
    /// Each legend label gets ": " appended to its looked-up text. This runs on Load and on every
    /// language change.
    /// </summary>
    private void changeStaticTexts() {
      gbxWorksheet.Text = getText(gbxWorksheet);
      lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
      lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
      lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
      lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));
      gbxData.Text = getText(gbxData);
      btnLandTypeManager.Text = getText(671);
    }
    private void changeDynamicTexts() {
      if (Grid != null) {
        // These guards let a language change arrive before the layout and its groups exist.
        if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
          && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
          setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
        // Re-running InitializeRow rebuilds the missing-value errors, so they take the new
        // language text.
        if (Grid.Rows != null && Grid.Rows.Count > 0)
          Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
        // The footer caption comes from the text looked up for the grid control itself.
        if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
          Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
      }
    }
    /// <summary>
    /// The action group is left with its empty caption. The three groups named here are created in
    /// grid_InitializeLayout.
    /// </summary>
    private void setGridHeaderTexts(GroupsCollection gc) {
      gc["grpInit"].Header.Caption = LandTypeInitial;
      gc["grpFinal"].Header.Caption = LandTypeFinal;
      gc["grpChange"].Header.Caption = AnnualAreaChange;
    }
    #endregion

    #region Control Events
    /// <summary>
    /// Only static texts are set on Load. The group captions are already built in the current
    /// language when the layout is initialised.
    /// </summary>
    private void uc_Load(object sender, EventArgs e) {
      changeStaticTexts();
    }
    private void btnLandTypeManager_Click(object sender, EventArgs e) {
      Program.MainForm.OpenLandTypeManager();
    }
    #endregion
	}
	#region Form Components
	partial class ucTP3BAAT {
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			// Releases only the designer components container before the base class disposes the
			// child controls.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
      Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
      this.gbxWorksheet = new System.Windows.Forms.GroupBox();
      this.lblLegendSector = new System.Windows.Forms.Label();
      this.lblSector = new System.Windows.Forms.Label();
      this.lblLegendSubcategory = new System.Windows.Forms.Label();
      this.gbxData = new System.Windows.Forms.GroupBox();
      this.btnLandTypeManager = new System.Windows.Forms.Button();
      this.grid3BAAT = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.btnUncertainties = new System.Windows.Forms.Button();
      this.btnRowSave = new System.Windows.Forms.Button();
      this.lblSubCategory = new System.Windows.Forms.Label();
      this.lblCategory = new System.Windows.Forms.Label();
      this.lblSheet = new System.Windows.Forms.Label();
      this.lblLegendSheet = new System.Windows.Forms.Label();
      this.lblLegendCategory = new System.Windows.Forms.Label();
      this.gbxWorksheet.SuspendLayout();
      this.gbxData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid3BAAT)).BeginInit();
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
      this.lblSector.Size = new System.Drawing.Size(199, 13);
      this.lblSector.TabIndex = 1;
      this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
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
      this.gbxData.Controls.Add(this.btnLandTypeManager);
      this.gbxData.Controls.Add(this.grid3BAAT);
      this.gbxData.Controls.Add(this.btnUncertainties);
      this.gbxData.Controls.Add(this.btnRowSave);
      this.gbxData.Location = new System.Drawing.Point(6, 81);
      this.gbxData.Name = "gbxData";
      this.gbxData.Size = new System.Drawing.Size(755, 305);
      this.gbxData.TabIndex = 8;
      this.gbxData.TabStop = false;
      this.gbxData.Text = "Data";
      // 
      // btnLandTypeManager
      // 
      this.btnLandTypeManager.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnLandTypeManager.Location = new System.Drawing.Point(620, 276);
      this.btnLandTypeManager.Name = "btnLandTypeManager";
      this.btnLandTypeManager.Size = new System.Drawing.Size(129, 23);
      this.btnLandTypeManager.TabIndex = 27;
      this.btnLandTypeManager.Text = "Land Type Manager";
      this.btnLandTypeManager.UseVisualStyleBackColor = true;
      this.btnLandTypeManager.Click += new System.EventHandler(this.btnLandTypeManager_Click);
      // 
      // grid3BAAT
      // 
      this.grid3BAAT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      appearance1.BackColor = System.Drawing.Color.White;
      this.grid3BAAT.DisplayLayout.Appearance = appearance1;
      appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      this.grid3BAAT.DisplayLayout.CaptionAppearance = appearance2;
      appearance3.BackColor = System.Drawing.Color.Transparent;
      this.grid3BAAT.DisplayLayout.Override.CardAreaAppearance = appearance3;
      appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance5.FontData.BoldAsString = "True";
      appearance5.FontData.Name = "Arial";
      appearance5.FontData.SizeInPoints = 10F;
      appearance5.ForeColor = System.Drawing.Color.White;
      appearance5.ThemedElementAlpha = Infragistics.Win.Alpha.Opaque;
      this.grid3BAAT.DisplayLayout.Override.HeaderAppearance = appearance5;
      appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance6.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      this.grid3BAAT.DisplayLayout.Override.RowSelectorAppearance = appearance6;
      appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.None;
      appearance10.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
      appearance10.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      appearance10.ForeColor = System.Drawing.Color.Black;
      this.grid3BAAT.DisplayLayout.Override.SelectedRowAppearance = appearance10;
      this.grid3BAAT.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
      this.grid3BAAT.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.grid3BAAT.Location = new System.Drawing.Point(6, 15);
      this.grid3BAAT.Name = "grid3BAAT";
      this.grid3BAAT.Size = new System.Drawing.Size(743, 261);
      this.grid3BAAT.TabIndex = 26;
      this.grid3BAAT.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
      this.grid3BAAT.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
      this.grid3BAAT.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid_BeforeCellUpdate);
      // 
      // btnUncertainties
      // 
      this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUncertainties.Location = new System.Drawing.Point(52, 276);
      this.btnUncertainties.Name = "btnUncertainties";
      this.btnUncertainties.Size = new System.Drawing.Size(25, 23);
      this.btnUncertainties.TabIndex = 25;
      this.btnUncertainties.Text = "Uncertainties";
      this.btnUncertainties.UseVisualStyleBackColor = true;
      this.btnUncertainties.Visible = false;
      // 
      // btnRowSave
      // 
      this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnRowSave.Enabled = false;
      this.btnRowSave.Location = new System.Drawing.Point(22, 276);
      this.btnRowSave.Name = "btnRowSave";
      this.btnRowSave.Size = new System.Drawing.Size(24, 23);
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
      this.lblSubCategory.Size = new System.Drawing.Size(65, 13);
      this.lblSubCategory.TabIndex = 5;
      this.lblSubCategory.Text = "subcategory";
      // 
      // lblCategory
      // 
      this.lblCategory.AutoSize = true;
      this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblCategory.Location = new System.Drawing.Point(103, 32);
      this.lblCategory.Name = "lblCategory";
      this.lblCategory.Size = new System.Drawing.Size(63, 13);
      this.lblCategory.TabIndex = 3;
      this.lblCategory.Text = "Forest Land";
      // 
      // lblSheet
      // 
      this.lblSheet.AutoSize = true;
      this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblSheet.Location = new System.Drawing.Point(103, 64);
      this.lblSheet.Name = "lblSheet";
      this.lblSheet.Size = new System.Drawing.Size(95, 13);
      this.lblSheet.TabIndex = 7;
      this.lblSheet.Text = "Annual Area Table";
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
      // ucTP3BAAT
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbxWorksheet);
      this.Name = "ucTP3BAAT";
      this.Size = new System.Drawing.Size(767, 392);
      this.Load += new System.EventHandler(this.uc_Load);
      this.gbxWorksheet.ResumeLayout(false);
      this.gbxWorksheet.PerformLayout();
      this.gbxData.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grid3BAAT)).EndInit();
      this.ResumeLayout(false);

		}
		#endregion

		#region Component Controls
    private System.Windows.Forms.GroupBox gbxWorksheet;
    private System.Windows.Forms.Label lblLegendSector;
    private System.Windows.Forms.Label lblSector;
    private System.Windows.Forms.Label lblLegendSubcategory;
    private System.Windows.Forms.GroupBox gbxData;
    private System.Windows.Forms.Button btnRowSave;
    private System.Windows.Forms.Label lblSubCategory;
    private System.Windows.Forms.Label lblCategory;
    private System.Windows.Forms.Label lblSheet;
    private System.Windows.Forms.Label lblLegendSheet;
    private System.Windows.Forms.Label lblLegendCategory;
    private System.Windows.Forms.Button btnUncertainties;
    /// <summary>
    /// Created in InitializeComponent with the InitializeLayout, InitializeRow and BeforeCellUpdate
    /// handlers attached.
    /// </summary>
    private UltraGrid grid3BAAT;
    private System.Windows.Forms.Button btnLandTypeManager;
    #endregion

	}
	#endregion
}
