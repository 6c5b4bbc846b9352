/*
 * A WinForms user control that shows a read-only grid of CO2 totals in four value columns,
 * Silicon, Calcium, Acetylen and Total, under a three-level group header. All visible texts come
 * from Data4UC, either by numeric id or by control, so Data4UC must be assigned before Load,
 * layout or activation. The event distributor drives the updates: a language change re-translates
 * labels, group captions, rows and footer, and a colour scheme change restyles the grid.
 * Activation raises SelectedGasChanged with CO2 while Initialization is true, then asks Data4UC to
 * fill the data. Deactivation detaches the distributor handlers.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PRILANIX
{
  public class ucTP2B5c : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
  {
    /// <summary>
    /// Supplies texts, the gas manager and data filling; the owner assigns it through Data4UC.
    /// </summary>
    private IData4WorksheetUC data4UC;
		private bool initialization;
		/// <summary>
		/// Backing delegate of SelectedGasChanged, null while nobody is subscribed; the accessors
		/// replace it only through Interlocked.CompareExchange.
		/// </summary>
		private System.EventHandler<GasArgs> bar;

		#region controls
		private System.ComponentModel.IContainer components;
    private System.Windows.Forms.GroupBox gbxWorksheet;
    private System.Windows.Forms.Label lblLegendSector;
    private System.Windows.Forms.Label lblSector;
    private System.Windows.Forms.Label lblLegendSubcategory;
    private System.Windows.Forms.GroupBox gbxData;
    private System.Windows.Forms.Label lblSubCategory;
    private System.Windows.Forms.Label lblCategory;
    private System.Windows.Forms.Label lblSheet;
    private System.Windows.Forms.Label lblLegendSheet;
    private System.Windows.Forms.Label lblLegendCategory;
    private Infragistics.Win.UltraWinGrid.UltraGrid grid2B5c;
		#endregion

		#region Eigenschaften

		/// <summary>
		/// Set once in the constructor; OnUCDeactivate unsubscribes from this same instance.
		/// </summary>
		private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

		#endregion

		/// <summary>
		/// Konstuktor für das UserControl
		/// </summary>
		/// <param name="eventDistributor"></param>
		public ucTP2B5c(MimeVex.Common.Events.IEventDistributor eventDistributor)
    {
			// Controls are built before subscribing, so a distributor event can only reach
			// handlers once the labels and grid exist.
			InitializeComponent();
			EventDistributor = eventDistributor;
			// eventDistributor must not be null, or this line throws NullReferenceException.
			EventDistributor.ColorSchemeChanged += new System.EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			EventDistributor.LanguageChanged += new System.EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);

			Initialization = false;
		}

		private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
		{
			// Fixed labels are translated first, then grid captions, rows and footer.
			changeStaticTexts();
			changeDynamicTexts();
		}

		/// <summary>
		/// The event args are passed on to ApplyStyle2Grid; the first layout passes null instead.
		/// </summary>
		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			if (Grid != null)
				UltraUtilities.ApplyStyle2Grid(Grid, e);
		}

		public void OnUCActivate()
		{
			// Initialization stays true only while the gas event is raised, so receivers can tell
			// this change comes from activation. Data is filled after the flag is reset.
			Initialization = true;
			raiseSelectedGasChanged(SelectedGas);
			Initialization = false;

			// FillData runs only after the gas event, so receivers have seen CO2 selected before
			// data arrives.
			Data4UC.FillData(this);
		}

    public void OnUCDeactivate()
    {
			// A new delegate instance removes the one added in the constructor, because delegate
			// equality compares target and method.
			EventDistributor.ColorSchemeChanged -= new System.EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
			EventDistributor.LanguageChanged -= new System.EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(OnLanguageChanged);
		}

		/// <summary>
		/// Public so event receivers can read it while raiseSelectedGasChanged runs.
		/// </summary>
		public bool Initialization { get { return initialization; } set { initialization = value; } }

    public Infragistics.Win.UltraWinGrid.UltraGrid Grid { get { return this.grid2B5c; } }

    /// <summary>
    /// This sheet has no save, delete or uncertainty buttons, so callers receive null.
    /// </summary>
    public Button BtnRowSave { get { return null; } }

    public Button BtnDelRows { get { return null; } }

    public Button BtnUncertainties { get { return null; } }

    public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }

		/// <summary>
		/// lblSector keeps its designer text; changeStaticTexts translates only the legend labels
		/// and group boxes.
		/// </summary>
		public string Sector { get { return lblSector.Text; } }

    public string Category
    {
      get { return lblCategory.Text; }
      // value must not be null, because Trim is called on it.
      set { lblCategory.Text = value.Trim(); }
    }

    public string Sheet { get { return lblSheet.Text; } }

    public string SubCategory
    {
      get { return lblSubCategory.Text; }
      // Same rule as Category: a null value throws on Trim.
      set { lblSubCategory.Text = value.Trim(); }
    }

    #region Properties der GridColumns
    /// <summary>
    /// Each of these reads a translated text by id through Data4UC, so reading one before Data4UC
    /// is set throws.
    /// </summary>
    private string Remark { get { return this.getText(144); } }
		private string NK { get { return this.getText(202); } }
		private string MissingValue { get { return this.getText(166); } }
		private string NotEstimated { get { return this.getText(214); } }
		private string Uncertainties { get { return this.getText(174); } }
		private string IncludedElsewhere { get { return this.getText(237); } }
		private string Confidential { get { return this.getText(238); } }
		private string NotOccuring { get { return this.getText(239); } }


		private string CarbideType { get { return this.getText(312); } }
    private string MaterialConsumption { get { return this.getText(313); } }
    private string CarbideProduced { get { return this.getText(314); } }

    /// <summary>
    /// With label X the header reads "X", a line break, then "(Gg CO2)". WrapHeaderText lets both
    /// lines show.
    /// </summary>
    private string FromSilicon { get { return string.Format("{1}{0}(Gg CO2)", System.Environment.NewLine, this.getText(341)); } }
    private string FromCalcium { get { return string.Format("{1}{0}(Gg CO2)", System.Environment.NewLine, this.getText(342)); } }
    private string FromAcetylen { get { return string.Format("{1}{0}(Gg CO2)", System.Environment.NewLine, this.getText(343)); } }
    private string Total { get { return string.Format("{1}{0}(Gg CO2)", System.Environment.NewLine, this.getText(344)); } }

		#endregion

    /// <summary>
    /// Fixed labels are translated once on Load; grid captions are set later in
    /// grid_InitializeLayout from the same text source.
    /// </summary>
    private void ucTP2B5c_Load(object sender, EventArgs e)
    {
      this.changeStaticTexts();
    }

    /// <summary>
    /// Builds the header tree each time the grid lays out its band. For example, the Silicon column
    /// hangs under fA, fA under grpSiC, and grpSiC under grpA. If a named column is missing from
    /// the bound data, the Columns indexer throws.
    /// </summary>
    private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
    {
      // Errors reported through IDataErrorInfo show on both rows and cells.
      e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
      // Rows come only from the bound data, so users can neither add nor delete them.
      e.Layout.Override.AllowAddNew = AllowAddNew.No;
      e.Layout.Override.AllowDelete = DefaultableBoolean.False;
      e.Layout.Override.RowSizing = RowSizing.AutoFixed;
      e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

      // The group tree is letter group (A to D), then caption group, then formula group, then
      // column. Column headers are hidden, so these groups act as the headers.
      e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
      e.Layout.Bands[0].ColHeadersVisible = false;
      // Groups are cleared first so that running InitializeLayout again does not add duplicate
      // group keys.
      e.Layout.Bands[0].Groups.Clear();

      e.Layout.Bands[0].Groups.Add("grpA", "A");
      e.Layout.Bands[0].Groups.Add("grpB", "B");
      e.Layout.Bands[0].Groups.Add("grpC", "C");
      e.Layout.Bands[0].Groups.Add("grpD", "D");

      e.Layout.Bands[0].Groups.Add("grpSiC", this.FromSilicon);
      e.Layout.Bands[0].Groups["grpSiC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

      e.Layout.Bands[0].Groups.Add("grpCaC2", this.FromCalcium);
      e.Layout.Bands[0].Groups["grpCaC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

      e.Layout.Bands[0].Groups.Add("grpAcetylen", this.FromAcetylen);
      e.Layout.Bands[0].Groups["grpAcetylen"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

      e.Layout.Bands[0].Groups.Add("grpTotal", this.Total);
      e.Layout.Bands[0].Groups["grpTotal"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];


      // A single space gives fA, fB and fC a blank caption on the formula level; only fD shows
      // text there.
      e.Layout.Bands[0].Groups.Add("fA", " ");
      e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSiC"];

      e.Layout.Bands[0].Groups.Add("fB", " ");
      e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCaC2"];

      e.Layout.Bands[0].Groups.Add("fC", " ");
      e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAcetylen"];

      // The formula only labels the relationship. The Total value comes from the bound data and is
      // not summed here.
      e.Layout.Bands[0].Groups.Add("fD", "D = A + B + C");
      e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTotal"];


      // "Silicon", "Calcium", "Acetylen" and "Total" must match column names in the bound data
      // source.
      e.Layout.Bands[0].Columns["Silicon"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
      // Every value column is read-only, and its tag marks it as a total for UltraUtilities.
      e.Layout.Bands[0].Columns["Silicon"].CellActivation = Activation.NoEdit;
      e.Layout.Bands[0].Columns["Silicon"].Tag = UltraUtilities.ColumnTag.total;

      e.Layout.Bands[0].Columns["Calcium"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
      e.Layout.Bands[0].Columns["Calcium"].CellActivation = Activation.NoEdit;
      e.Layout.Bands[0].Columns["Calcium"].Tag = UltraUtilities.ColumnTag.total;

      e.Layout.Bands[0].Columns["Acetylen"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
      e.Layout.Bands[0].Columns["Acetylen"].CellActivation = Activation.NoEdit;
      e.Layout.Bands[0].Columns["Acetylen"].Tag = UltraUtilities.ColumnTag.total;

      e.Layout.Bands[0].Columns["Total"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
      e.Layout.Bands[0].Columns["Total"].CellActivation = Activation.NoEdit;
      e.Layout.Bands[0].Columns["Total"].Tag = UltraUtilities.ColumnTag.total;

      // The same footer assignment runs again in changeDynamicTexts after a language change.
      Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

      // A null argument applies the style without colour scheme change data; later changes arrive
      // through OnColorSchemeChanged.
      UltraUtilities.ApplyStyle2Grid(Grid, null);

      e.Layout.Bands[0].Groups["grpSiC"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 100);
      
    }

		/// <summary>
		/// Throws NullReferenceException if Data4UC has not been assigned yet.
		/// </summary>
		private string getText(int id)
    {
      return Data4UC.getText(id);
    }

		/// <summary>
		/// Looks up the text for a given control, used for group boxes, legend labels and the grid
		/// footer.
		/// </summary>
		private string getText(System.Windows.Forms.Control ctrl)
    {
      return Data4UC.getText(ctrl);
    }

		public void SetControls(Boolean enabled)
		{

		}

		/// <summary>
		/// Legend labels get ": " appended; for example, a text "Sector" becomes "Sector: ". Group
		/// box texts get no colon, and the value labels are left as set.
		/// </summary>
		private void changeStaticTexts()
    {
      this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
      this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
      this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
      this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
      this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));
      this.gbxData.Text = this.getText(this.gbxData);
    }

    /// <summary>
    /// The three steps are guarded separately, so one can run even when the others are skipped.
    /// </summary>
    private void changeDynamicTexts()
    {
      if (this.Grid != null)
      {
        // A language change can arrive before the grid has bound data or built its groups, so each
        // part is guarded.
        if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null
          && this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
        {
          setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
        }

        if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
        {
          // Refiring InitializeRow lets row handlers recompute any text that depends on the
          // language.
          this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
        }

        // Needs only band 0, not its groups, so the footer is updated even before the header
        // groups exist.
        if (this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
        {
          this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
        }
      }
    }

    /// <summary>
    /// Only the four caption groups are translated. The letter and formula captions do not depend
    /// on language. The caller must make sure all four keys exist.
    /// </summary>
    private void setGridHeaderTexts(GroupsCollection gc)
    {
      gc["grpSiC"].Header.Caption = this.FromSilicon;
      gc["grpCaC2"].Header.Caption = this.FromCalcium;
      gc["grpAcetylen"].Header.Caption = this.FromAcetylen;
      gc["grpTotal"].Header.Caption = this.Total;
    }

    /// <summary>
    /// Event, das im SpreadSheetForm auf optisch aktiven Unterblätter zwischen Stoffen umschaltet
		/// </summary>
    public event System.EventHandler<GasArgs> SelectedGasChanged
    {
      // The compare-and-swap loop adds a handler without a lock. If another thread replaces bar
      // between the read and the swap, CompareExchange returns the newer delegate and the combine
      // is retried on it.
      add
      {
        System.EventHandler<GasArgs> previousHandler;
        System.EventHandler<GasArgs> currentHandler = bar;
        do
        {
          previousHandler = currentHandler;
          System.EventHandler<GasArgs> newValue = (System.EventHandler<GasArgs>)System.Delegate.Combine(previousHandler, value);
          // CompareExchange stores newValue only if bar still equals previousHandler, and it
          // returns bar's earlier value in either case; equality with previousHandler therefore
          // means the store happened.
          currentHandler = System.Threading.Interlocked.CompareExchange(ref bar, newValue, previousHandler);
        } while (currentHandler != previousHandler);
      }
      // This mirrors add. Removing a handler that was never added leaves bar unchanged, and the
      // loop ends after one pass.
      remove
      {
        System.EventHandler<GasArgs> previousHandler;
        System.EventHandler<GasArgs> currentHandler = bar;
        do
        {
          previousHandler = currentHandler;
          // Delegate.Remove drops the last occurrence of value, and it returns null once the list
          // is empty, so bar returns to null when the last handler leaves.
          System.EventHandler<GasArgs> newValue = (System.EventHandler<GasArgs>)System.Delegate.Remove(previousHandler, value);
          currentHandler = System.Threading.Interlocked.CompareExchange(ref bar, newValue, previousHandler);
        } while (currentHandler != previousHandler);
      }
    }


    /// <summary>
    /// Event auslösen, damit die registrierten Empfänger den gewählten Stoff erhalten
    /// </summary>
    /// <param name="gas"></param>
    private void raiseSelectedGasChanged(Gas gas)
    {
      // The delegate is copied to a local first, so a concurrent unsubscribe between the null
      // check and the call cannot null it.
      System.EventHandler<GasArgs> handler = bar;
			if (handler != null)
			{
				GasArgs gasArgs = new GasArgs();
				gasArgs.SelectedGas = gas;

				// Handlers run synchronously on the calling thread; when called from OnUCActivate,
				// Initialization is true for the whole call.
				handler(this, gasArgs);
			}
    }

    /// <summary>
    /// Wegen Interface (Absturz wenn nicht umgesetzt)
    /// liefert Carbon Dioxid CO2
    /// </summary>
    public Gas SelectedGas { get { return this.Data4UC.MngGas.GetItem("Formulae", new object[] { "CO2" }); } }

    private void grid_AfterEnterEditMode(object sender, EventArgs e)
    {
			this.SetControls(true);
    }

    /// <summary>
    /// components holds designer-created components; the base Dispose handles the child controls.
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
    /// Creates the labels, group boxes and grid with English default texts, which changeStaticTexts
    /// replaces on Load. The grid's InitializeLayout and AfterEnterEditMode handlers are wired
    /// here. BeginInit and EndInit bracket the grid setup so its properties are applied together.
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
      this.grid2B5c = new Infragistics.Win.UltraWinGrid.UltraGrid();
      this.lblSubCategory = new System.Windows.Forms.Label();
      this.lblCategory = new System.Windows.Forms.Label();
      this.lblSheet = new System.Windows.Forms.Label();
      this.lblLegendSheet = new System.Windows.Forms.Label();
      this.lblLegendCategory = new System.Windows.Forms.Label();
      this.gbxWorksheet.SuspendLayout();
      this.gbxData.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.grid2B5c)).BeginInit();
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
      this.gbxData.Controls.Add(this.grid2B5c);
      this.gbxData.Location = new System.Drawing.Point(6, 81);
      this.gbxData.Name = "gbxData";
      this.gbxData.Size = new System.Drawing.Size(755, 305);
      this.gbxData.TabIndex = 8;
      this.gbxData.TabStop = false;
      this.gbxData.Text = "Data";
      // 
      // grid2B5c
      // 
      this.grid2B5c.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      appearance1.BackColor = System.Drawing.Color.White;
      this.grid2B5c.DisplayLayout.Appearance = appearance1;
      this.grid2B5c.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
      appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
      appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      this.grid2B5c.DisplayLayout.CaptionAppearance = appearance2;
      appearance3.BackColor = System.Drawing.Color.Transparent;
      this.grid2B5c.DisplayLayout.Override.CardAreaAppearance = appearance3;
      appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      appearance4.FontData.BoldAsString = "True";
      appearance4.FontData.Name = "Arial";
      appearance4.FontData.SizeInPoints = 10F;
      appearance4.ForeColor = System.Drawing.Color.White;
      appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
      this.grid2B5c.DisplayLayout.Override.HeaderAppearance = appearance4;
      appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
      appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
      appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
      this.grid2B5c.DisplayLayout.Override.RowSelectorAppearance = appearance5;
      appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
      appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
      appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
      appearance6.ForeColor = System.Drawing.Color.Black;
      this.grid2B5c.DisplayLayout.Override.SelectedRowAppearance = appearance6;
      this.grid2B5c.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
      this.grid2B5c.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
      this.grid2B5c.Location = new System.Drawing.Point(6, 19);
      this.grid2B5c.Name = "grid2B5c";
      this.grid2B5c.Size = new System.Drawing.Size(743, 280);
      this.grid2B5c.TabIndex = 26;
      this.grid2B5c.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
      this.grid2B5c.AfterEnterEditMode += new System.EventHandler(this.grid_AfterEnterEditMode);
      // 
      // lblSubCategory
      // 
      this.lblSubCategory.AutoSize = true;
      this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
      this.lblSubCategory.Name = "lblSubCategory";
      this.lblSubCategory.Size = new System.Drawing.Size(32, 13);
      this.lblSubCategory.TabIndex = 5;
      this.lblSubCategory.Text = "2.B.5";
      // 
      // lblCategory
      // 
      this.lblCategory.AutoSize = true;
      this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblCategory.Location = new System.Drawing.Point(103, 32);
      this.lblCategory.Name = "lblCategory";
      this.lblCategory.Size = new System.Drawing.Size(36, 13);
      this.lblCategory.TabIndex = 3;
      this.lblCategory.Text = "Totals";
      // 
      // lblSheet
      // 
      this.lblSheet.AutoSize = true;
      this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.lblSheet.Location = new System.Drawing.Point(103, 64);
      this.lblSheet.Name = "lblSheet";
      this.lblSheet.Size = new System.Drawing.Size(115, 13);
      this.lblSheet.TabIndex = 7;
      this.lblSheet.Text = "CO2 Emissions (Totals)";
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
      // ucTP2B5c
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.gbxWorksheet);
      this.Name = "ucTP2B5c";
      this.Size = new System.Drawing.Size(767, 392);
      this.Load += new System.EventHandler(this.ucTP2B5c_Load);
      this.gbxWorksheet.ResumeLayout(false);
      this.gbxWorksheet.PerformLayout();
      this.gbxData.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.grid2B5c)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
