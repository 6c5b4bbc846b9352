/*
 * A WinForms user control that shows one worksheet's header labels and an editable land area grid
 * bound to a DataTable. The host sets Data4UC and then calls OnUCActivate, which fills the sector
 * and category labels and hands the control to Data4UC.FillData. That binding raises the grid's
 * InitializeLayout and InitializeRow handlers, which arrange the column groups and flag rows with
 * no value for the current inventory year. Every translated text comes from Data4UC, and the
 * language and colour events come from the event distributor. The constructor subscribes to those
 * events and OnUCDeactivate removes them, so the two calls must be paired.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
	/// <summary>
	/// Land area grid for one worksheet, with initial and final land type, one area column per
	/// year, and action buttons. It tracks language and colour scheme changes from the event
	/// distributor.
	/// </summary>
	public class ucTP3BAET : UserControl, IWorksheetUC, IFormWorksheetUC
	{
		#region Fields (1)

		/// <summary>
		/// Source of both the worksheet data and the translated texts; it stays null until the host
		/// sets Data4UC, and every getText call casts it to IData4UC.
		/// </summary>
		private IData4WorksheetUC data4UC;

		//flag for data initialization 
		private bool initialization;

		private System.ComponentModel.IContainer components = null;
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
		private Infragistics.Win.UltraWinGrid.UltraGrid grid3BAET;
		private System.Windows.Forms.Button btnLandTypeManager;

		#endregion Fields

		#region Constructors (1)

		/// <summary>
		/// Subscribes to the colour and language events right away; OnUCDeactivate removes both.
		/// </summary>
		public ucTP3BAET(MimeVex.Common.Events.IEventDistributor eventDistributor)
		{
			InitializeComponent();

            // The shared singleton supplies the current inventory year and the IPCC category that
            // the grid handlers read.
            ShrItems = SharedItems.Instance;
			Initialization = false;
			// Must not be null, because the next lines subscribe to its events at once.
			EventDistributor = eventDistributor;

            //subscribe to events
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
		}

		#endregion Constructors


        #region Events Handling (3)

        /// <summary>
        /// Static labels are set first and then the grid texts; both read through getText, so
        /// Data4UC must already be set when the event fires.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// The event args go to ApplyStyle2Grid so the new scheme is applied; at layout time the
        /// same call gets null instead.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        public void OnUCActivate()
        {
            // Stays true only while FillData runs, so other code can tell a data fill from user
            // edits. FillData has no try/finally here, so if it throws, the flag stays true.
            Initialization = true;

            // Both labels come from the selected category before FillData runs, so they are
            // already current when the grid is built.
            lblSector.Text = Data4UC.SelectedIPCCCategory.GetSectorName();
            lblCategory.Text = Data4UC.SelectedIPCCCategory.GetCategoryName();

            Data4UC.FillData((IWorksheetUC)this);

            Initialization = false;
        }

        /// <summary>
        /// Removing with a new delegate works because delegates compare equal by target and method;
        /// a second call is a no-op.
        /// </summary>
        public void OnUCDeactivate()
        {
            //unsubscribe our events from delegates
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion Events Handling


		#region Properties (12)

        private SharedItems ShrItems { get; set; }

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Exposed so that FillData and other callers can bind and read the grid.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3BAET; }
        }

		public System.Windows.Forms.Button BtnRowSave
		{
			get { return btnRowSave; }
		}

        public System.Windows.Forms.Button BtnDelRows
        {
            // This panel has no delete button, and row deletion is turned off in the layout, so
            // callers must handle null.
            get { return null; }
        }

		public System.Windows.Forms.Button BtnUncertainties
		{
			get { return btnUncertainties; }
		}

		/// <summary>
		/// Must be set before the control loads, because uc_Load already looks up texts through it.
		/// </summary>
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
            // Trims the value; a null value throws.
            set { lblCategory.Text = value.Trim(); }
		}

		public string Sheet
		{
			get { return lblSheet.Text; }
		}

		public string SubCategory
		{
			get { return lblSubCategory.Text; }
            // Trims like Category; a null value throws.
            set { lblSubCategory.Text = value.Trim(); }
		}        

        /// <summary>
        /// These text properties call getText on every read, so each read returns the current
        /// language's text.
        /// </summary>
        private string LandTypeInitial
        {
            get { return getText(664); }
        }

        private string LandTypeFinal
        {
            get { return getText(1622); }
        }

        private string Year
        {
            get { return getText(259); }
        }

        /// <summary>
        /// Used as the column error text for rows that have no value for the current year.
        /// </summary>
        private string MissingValue
        {
            get { return getText(166); }
        }

        private string Area
        {
            // Label, line break, then the unit, e.g. "Area" becomes "Area" + newline + "(ha)".
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(895)); }
        }

		#endregion Properties


		#region Grid Handling (3)
        //UltraWinGrid events and associated methods
       
        //Event handling for grid initialize layout
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Makes the DataRow column errors set in grid_InitializeRow show on the cells
            // themselves.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;

            // Rows come only from the bound table: the user can't add or delete them in the grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            // Each row's height is computed automatically and the user can't resize it.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

			e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
			e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.UseFixedHeaders = false;

            //no column titles
            e.Layout.Bands[0].ColHeadersVisible = false;

            //group header lines count
            e.Layout.Bands[0].GroupHeaderLines = 3;

            //group addition (only bands can´t be grouped and they are grouped by definition)
            e.Layout.Bands[0].Groups.Add("grpInit", LandTypeInitial);
            // The groups are added in a fixed order (initial, final, one per year, action), which
            // is also their display order.
            e.Layout.Bands[0].Groups.Add("grpFinal", LandTypeFinal);

            //find years
            foreach (UltraGridColumn ugc in e.Layout.Bands[0].Columns)
            {
                // The grid's DataSource must be a DataTable, and every band column must have a
                // DataColumn with the same key; otherwise the cast fails or dc is null on the next
                // line.
                DataColumn dc = ((DataTable)((UltraGrid)sender).DataSource).Columns[ugc.Key];

                // Columns without a "year" extended property join no year group here; the land
                // type columns are grouped below.
                if (dc.ExtendedProperties.ContainsKey("year"))
                {
                    // Each year-tagged column gets its own group, e.g. year 2015 gives key
                    // "grp2015", captioned with the Area text.
                    string year = string.Format("grp{0}", dc.ExtendedProperties["year"].ToString());
                    
                    //add year
                    e.Layout.Bands[0].Groups.Add(year, Area);

                    //group column
                    ugc.Group = e.Layout.Bands[0].Groups[year];
                }
            }

            //add action group
            e.Layout.Bands[0].Groups.Add("grpAction", "");
            // Fixed on the right, so the action buttons stay visible while the user scrolls across
            // many year columns.
            e.Layout.Bands[0].Groups["grpAction"].Header.FixOnRight = DefaultableBoolean.True;
            e.Layout.Bands[0].Groups["grpAction"].Header.Fixed = true;

            //group key columns
            e.Layout.Bands[0].Columns["LandTypeInit"].Group = e.Layout.Bands[0].Groups["grpInit"];
            // The custom comparer decides the row order when this column is sorted by the
            // SortIndicator set at the end.
            e.Layout.Bands[0].Columns["LandTypeInit"].SortComparer = new LandType4UltraGridCellsComparer();
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            // Each land type column keeps at least 100 pixels so its names stay readable.
            e.Layout.Bands[0].Columns["LandTypeInit"].MinWidth = 100;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].Group = e.Layout.Bands[0].Groups["grpInit"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
            // Merging is turned off for this column only when the category has an initial land
            // type id other than -1; with -1 the grid's default merge style applies.
            if (ShrItems.IpccCategory.LandTypeIdInitial != -1)
            {
                e.Layout.Bands[0].Columns["CustomLandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            }
            // The custom land type columns get the same minimum width as the standard ones.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 100;

            // The final land type column is grouped and disabled like the others, with no custom
            // comparer, so it sorts by the grid's default.
            e.Layout.Bands[0].Columns["LandTypeFinal"].Group = e.Layout.Bands[0].Groups["grpFinal"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
            // Each row keeps its own final land type cell, even where neighbouring rows have the
            // same value.
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MinWidth = 100;

            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].Group = e.Layout.Bands[0].Groups["grpFinal"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 100;

            //group value columns
            if (e.Layout.Bands[0].Columns.Exists(ShrItems.CurrentInventory.Year.ToString()))
            {
                // Only the current inventory year's column, keyed by the year as text (e.g. 2015
                // gives "2015"), is right-aligned and limited; other year columns keep the
                // defaults.
                e.Layout.Bands[0].Columns[ShrItems.CurrentInventory.Year.ToString()].CellAppearance.TextHAlign = HAlign.Right;
                // Areas can't be negative.
                e.Layout.Bands[0].Columns[ShrItems.CurrentInventory.Year.ToString()].MinValue = 0;
            }

            //action buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpAction"], false);

            //style
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            //sorting
            e.Layout.Bands[0].Columns["LandTypeInit"].SortIndicator = SortIndicator.Ascending;
            // The sort indicators are set after the comparers are in place, so the rows are sorted
            // ascending by these columns with those comparers.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].SortIndicator = SortIndicator.Ascending;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;
        }

        //Event handling for grid initialize row
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            //row must contain some value in selected year column
            DataRowView dataRowView = (DataRowView)e.Row.ListObject;
            // Clear the error first: this handler runs again on every refresh, so an error set
            // earlier would otherwise stay after the cell gets a value.
            dataRowView.Row.SetColumnError(ShrItems.CurrentInventory.Year.ToString(), "");

            // DBNull.Value is a single instance, so the reference comparison finds empty cells; a
            // missing column key would throw.
            if (e.Row.Cells[ShrItems.CurrentInventory.Year.ToString()].Value == DBNull.Value)
            {
                dataRowView.Row.SetColumnError(ShrItems.CurrentInventory.Year.ToString(), MissingValue);
            }
        }

        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
        }


		#endregion Grid Handling


        #region Design Handling (3)
        
        private string getText(int id)
        {
            // Data4UC must be set and implement IData4UC before any text lookup, including the one
            // in uc_Load.
            return ((IData4UC)Data4UC).getText(id);
        }

        /// <summary>
        /// Looks the text up by control rather than by number, so each control brings its own
        /// entry.
        /// </summary>
        private string getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Only the save button follows the enabled state, and the designer hides that button.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        private void changeStaticTexts()
        {
            // Group boxes take the translated text as is, with no colon added.
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Appends a colon and a space to the translated legend, e.g. "Sector" becomes "Sector:
            // ".
            this.lblLegendSector.Text = getText(lblLegendSector) + ":" + " ";
            this.lblLegendCategory.Text = getText(lblLegendCategory) + ":" + " ";
            this.lblLegendSubcategory.Text = getText(lblLegendSubcategory) + ":" + " ";
            this.lblLegendSheet.Text = getText(lblLegendSheet) + ":" + " ";
            this.gbxData.Text = getText(gbxData);

            // The land type manager button's text is looked up by number rather than by control.
            btnLandTypeManager.Text = getText(671);
        }

        private void changeDynamicTexts()
        {
            // Each step checks that its part of the grid exists, so a language change is handled
            // before the layout or rows exist.
            if (Grid != null)
            {
                //group headers
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null &&
                    Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null &&
                    Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                //force cell refresh of static cells
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Re-runs grid_InitializeRow for every row so the missing-value error text is
                    // rebuilt in the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                //summary footer
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // The footer caption is looked up by the grid control itself.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // The captions are read again from the language-dependent properties, so only the text
            // changes, not the group keys.
            gc["grpInit"].Header.Caption = LandTypeInitial;
            gc["grpFinal"].Header.Caption = LandTypeFinal;

            if (gc.Exists(ShrItems.CurrentInventory.Year.ToString()))
            {
                gc[ShrItems.CurrentInventory.Year.ToString()].Header.Caption = Area;
            }
        }

		#endregion Design Handling


		#region Misc (6)

        /// <summary>
        /// Runs once when the control is first shown; getText needs Data4UC by then.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Only the static texts are set here. The grid texts follow a language change through
            // changeDynamicTexts.
            changeStaticTexts();
        }

        /// <summary>
        /// Opens the land type manager on the main form; this control takes no further action
        /// afterwards.
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLandTypeManager();
        }

		#endregion Misc


		#region Component Designer generated code

		/// <summary>
		/// The components container is null unless the designer added components to it, hence the
		/// check.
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
		/// Besides building the controls, this wires up three grid events, the Load event and the
		/// land type button click; the save and uncertainties buttons start hidden.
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
			this.btnLandTypeManager = new System.Windows.Forms.Button();
			this.grid3BAET = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.btnUncertainties = new System.Windows.Forms.Button();
			this.btnRowSave = new System.Windows.Forms.Button();
			this.lblSubCategory = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.lblSheet = new System.Windows.Forms.Label();
			this.lblLegendSheet = new System.Windows.Forms.Label();
			this.lblLegendCategory = new System.Windows.Forms.Label();
			this.gbxWorksheet.SuspendLayout();
			this.gbxData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.grid3BAET)).BeginInit();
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
			this.gbxData.Controls.Add(this.grid3BAET);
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
			// grid3BAET
			// 
			this.grid3BAET.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.Color.White;
			this.grid3BAET.DisplayLayout.Appearance = appearance1;
			appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			this.grid3BAET.DisplayLayout.CaptionAppearance = appearance2;
			appearance3.BackColor = System.Drawing.Color.Transparent;
			this.grid3BAET.DisplayLayout.Override.CardAreaAppearance = appearance3;
			appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.FontData.BoldAsString = "True";
			appearance4.FontData.Name = "Arial";
			appearance4.FontData.SizeInPoints = 10F;
			appearance4.ForeColor = System.Drawing.Color.White;
			appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
			this.grid3BAET.DisplayLayout.Override.HeaderAppearance = appearance4;
			appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
			appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			this.grid3BAET.DisplayLayout.Override.RowSelectorAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
			appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
			appearance6.ForeColor = System.Drawing.Color.Black;
			this.grid3BAET.DisplayLayout.Override.SelectedRowAppearance = appearance6;
			this.grid3BAET.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
			this.grid3BAET.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.grid3BAET.Location = new System.Drawing.Point(6, 15);
			this.grid3BAET.Name = "grid3BAET";
			this.grid3BAET.Size = new System.Drawing.Size(743, 261);
			this.grid3BAET.TabIndex = 26;
			this.grid3BAET.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
			this.grid3BAET.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
			this.grid3BAET.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.grid_BeforeCellUpdate);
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
			this.lblSheet.Size = new System.Drawing.Size(86, 13);
			this.lblSheet.TabIndex = 7;
			this.lblSheet.Text = "Area Entry Table";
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
			// ucTP3BAET
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbxWorksheet);
			this.Name = "ucTP3BAET";
			this.Size = new System.Drawing.Size(767, 392);
			this.Load += new System.EventHandler(this.uc_Load);
			this.gbxWorksheet.ResumeLayout(false);
			this.gbxWorksheet.PerformLayout();
			this.gbxData.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.grid3BAET)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

    }
}
