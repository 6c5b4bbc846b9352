/*
 * A worksheet control for 2.A.3 glass production. It lays out a grid where each row takes glass
 * produced (A), an emission factor (B) and a cullet ratio (C), and computes CO2 in tonnes (D) and
 * in Gg (E). Data4UC supplies every translated text, the emission factor table and the row data,
 * so it must be assigned before Load or OnUCActivate run. On each OnUCActivate the control
 * announces its gas, rebinds the factor drop-down that feeds column B, and then hands itself to
 * Data4UC.FillData. Language and colour scheme events from the EventDistributor reapply texts and
 * styles until OnUCDeactivate unsubscribes them.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;

namespace PRILANIX
{
    public partial class ucTP2A3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        private ITranslator trans = null;
        /// <summary>
        /// Created in the constructor and used as the ValueList of the ef_value column; its data
        /// source is replaced on every OnUCActivate.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Every getText call dereferences this, so any text lookup before it is set throws a
        /// NullReferenceException.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True only while OnUCActivate announces the gas and rebinds the factor table; it is reset
        /// before FillData runs.
        /// </summary>
        private bool initialization;

        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// InitializeComponent must run first so the grid and labels exist. The drop-down is
        /// created before the event subscriptions, so OnColorSchemeChanged always finds it. Only
        /// this constructor subscribes, so after OnUCDeactivate the control stays unsubscribed.
        /// </summary>
        public ucTP2A3(IEventDistributor eventDistributor)
        {
            this.InitializeComponent();
            this.Initialization = false;
            this.EventDistributor = eventDistributor;
            this.EmissionFactors = new UltraDropDown();
            // This layout handler runs once the drop-down is bound, which happens in OnUCActivate,
            // not here.
            this.EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(this.EmmisionFactors_InitializeLayout);
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// Static labels are done first, then grid headers, the footer and the factor captions;
        /// each part is skipped if its layout does not exist yet.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// The same style helper is applied to both the main grid and the factor drop-down so that
        /// they match.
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

        public bool Initialization
        {
            get
            {
                return this.initialization;
            }
            set
            {
                this.initialization = value;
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

        public ITranslator Translator
        {
            get
            {
                return this.trans;
            }
            set
            {
                this.trans = value;
            }
        }

        public UltraDropDown EmissionFactors
        {
          get
          {
            return emissionFactors;
          }
          set
          {
            emissionFactors = value;
          }
        }

        #region Properties for the called Forms

        public UltraGrid Grid
        {
            get { return this.grid2A3; }
        }

        /// <summary>
        /// This worksheet has no fuel type selector, so callers get null and must handle it.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// Likewise, there is no gas combo box here; the gas comes from SelectedGas instead.
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        public string Sector
        {
            get { return this.lblSector.Text; }
        }

        public string Category
        {
            get { return this.lblCategory.Text; }
            // A null value throws on Trim; surrounding blanks are dropped before display.
            set { this.lblCategory.Text = value.Trim(); }
        }

        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                lblSubCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }

        /// <summary>
        /// Builds a two-line header caption: with texts X for 157 and Y for 158 it yields X, a line
        /// break, then (Y).
        /// </summary>
        private string GlassProduction
        {
            get { return string.Format("{0}\n\r({1})", getText(157), getText(158)); }
        }

        /// <summary>
        /// The unit part joins two text ids with a slash; id 160 is also the unit used by
        /// CO2Emissions, so the factor unit and the tonne result stay consistent.
        /// </summary>
        private string EmissionFactor
        {
            get { return string.Format("{0}\n\r({1}/{2})", getText(159), getText(160), getText(164)); }
        }

        private string AvgCulletRatio
        {
            get { return string.Format("{0}\n\r({1})", getText(161), getText(162)); }
        }

        private string CO2Emissions
        {
            get { return string.Format("{0}\n\r({1})", getText(163), getText(160)); }
        }
        /// <summary>
        /// This differs from CO2Emissions only in its unit text, 165 instead of 160, for the column
        /// divided by 1000.
        /// </summary>
        private string CO2EmissionsGg
        {
            get { return string.Format("{0}\n\r({1})", getText(163), getText(165)); }
        }

        private string Remark
        {
            get { return this.getText(144); }
        }

        private string GlassType
        {
            get { return this.getText(500); }
        }
        private string EFValue
        {
          get { return this.getText(220); }
        }
        private string EFAvgCulletRatio
        {
            get { return this.getText(501); }
        }

        #endregion

        #region Event handling
        
        /// <summary>
        /// Builds a three-level header: letter groups A to E on top, translated caption groups
        /// below them, and formula groups at the bottom that hold the actual columns. The band's
        /// own column headers are hidden, so only these groups show. The keys created here are
        /// looked up again by setGridHeaderTexts.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Specify the band's column layout style as 'InGroupLayout'.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // hide original band header
            e.Layout.Bands[0].ColHeadersVisible = false;

            // create column groups objects
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            // This empty-captioned group chain ends in fDoc, which receives the action button
            // column.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            //Assigns the column groups to the RowLayout using the "ParentGroup" column layout property.
            e.Layout.Bands[0].Groups.Add("colA", GlassProduction);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,50);
            e.Layout.Bands[0].Groups.Add("colB", EmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC",AvgCulletRatio);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", CO2Emissions);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", CO2EmissionsGg);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            // This caption must match the Formula given to em_tonne below; change both together.
            e.Layout.Bands[0].Groups.Add("fD", "D = A * B * (1-C)");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "E = D/10^3");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            //hide record_id Column
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            //configure glass_produced Column            
            e.Layout.Bands[0].Columns["glass_produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["glass_produced"].CellAppearance.TextHAlign = HAlign.Right;            
            // This tag and the ones below let UltraUtilities distinguish activity, factor and
            // total columns.
            e.Layout.Bands[0].Columns["glass_produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["glass_produced"].MinValue = 0;
            // The NK button in the activity cell routes its clicks to grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["glass_produced"], new EditorButtonEventHandler(this.grid_Activity_NK_Click));
            //configure ef_value Column
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            // The drop-down's DisplayMember and ValueMember are both ef_value, so picking a factor
            // row writes that factor into the cell.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            //configure cullet_ratio Column            
            e.Layout.Bands[0].Columns["cullet_ratio"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["cullet_ratio"].CellAppearance.TextHAlign = HAlign.Right;            
            // This column carries the same ef_value tag as the factor column.
            e.Layout.Bands[0].Columns["cullet_ratio"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["cullet_ratio"].MinValue = 0;
            // The ratio is a fraction, so 1 - C stays between 0 and 1; a ratio of 1 makes the
            // emissions zero.
            e.Layout.Bands[0].Columns["cullet_ratio"].MaxValue = 1;
            //define em_tonne Column            
            UltraGridColumn gc = e.Layout.Bands[0].Columns.Add("em_tonne");
            gc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            gc.CellAppearance.TextHAlign = HAlign.Right;
            gc.CellAppearance.BackColor = Color.LightGreen;
            // Built from column keys so it follows the bound names. For example, A = 1000, B = 0.2
            // and C = 0.25 give 1000 * 0.2 * 0.75 = 150 tonnes.
            gc.Formula = "[" + e.Layout.Bands[0].Columns["glass_produced"].Key + "] * [" + e.Layout.Bands[0].Columns["ef_value"].Key + "] * (1 - [" + e.Layout.Bands[0].Columns["cullet_ratio"].Key + "])";
            gc.Tag = UltraUtilities.ColumnTag.total;
            //define em_gg Column
            gc = e.Layout.Bands[0].Columns.Add("em_gg");
            gc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            gc.CellAppearance.TextHAlign = HAlign.Right;
            gc.CellAppearance.BackColor = Color.LightGreen;
            // This must follow the em_tonne column, which it looks up by key. Continuing the
            // example, 150 / 1000 = 0.15 Gg.
            gc.Formula = "[" + e.Layout.Bands[0].Columns["em_tonne"].Key + "] / 1000";
            gc.Tag = UltraUtilities.ColumnTag.total_gg;
            // The NK button on the Gg total routes to grid_Emissions_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(gc,new EditorButtonEventHandler(this.grid_Emissions_NK_Click));
            //Create Column and Group for Action Buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            //hide documentation and NK column
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            //add SummaryRow
            e.Layout.Bands[0].Summaries.Add("sum_glass_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["glass_produced"], SummaryPosition.UseSummaryPositionColumn);
            // With the format "{0}", only the summed number is shown.
            e.Layout.Bands[0].Summaries["sum_glass_produced"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_tonne", SummaryType.Sum, e.Layout.Bands[0].Columns["em_tonne"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_tonne"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";
            // The footer caption is translated here and again in changeDynamicTexts.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(this.grid2A3, null);
        }

        /// <summary>
        /// The cast requires that each row be bound to a DataRowView. The row's current NK codes
        /// are passed as strings, and a DBNull value becomes an empty string.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView row = (DataRowView)e.Row.ListObject;
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, row.Row, e.Row.Cells["a_nk"].Value.ToString(), e.Row.Cells["e_nk"].Value.ToString());
        }

        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            // The "..." suffix is appended in code, so translated texts must not contain it.
            this.btnDelSelRows.Text = string.Format("{0}...",getText(this.btnDelSelRows));
            this.btnRowSave.Text = getText(this.btnRowSave);
            // This button is translated by a fixed text id, not by control lookup.
            this.btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// The guards let this run safely before the grid or drop-down has been laid out, for
        /// example on a language change before the first activation.
        /// </summary>
        private void changeDynamicTexts()
        {
            // Dynamic texts for grid 
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null &&
                    this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // set header texts
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }
                // Refreshing with FireInitializeRow runs grid_InitializeRow again for each row.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    // refresh all rows to avoid  errors when calculating totals
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }

            // Dynamic texts for EF - grid
            if (this.EmissionFactors.DisplayLayout != null &&
                this.EmissionFactors.DisplayLayout.Bands != null &&
                this.EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                this.EmissionFactors.DisplayLayout.Bands[0].Columns != null &&
                this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                // set col headers
                setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// The keys here must match the groups created in grid_InitializeLayout; the letter and
        /// formula groups keep their fixed captions.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = this.GlassProduction;
            gc["colB"].Header.Caption = this.EmissionFactor;
            gc["colC"].Header.Caption = this.AvgCulletRatio;
            gc["colD"].Header.Caption = this.CO2Emissions;
            gc["colE"].Header.Caption = this.CO2EmissionsGg;
        }

        /// <summary>
        /// The factor table returned by GetEFTable must contain all four of these columns.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["glass_type"].Header.Caption = this.GlassType;
            cc["ef_value"].Header.Caption = this.EFValue;
            cc["cullet_ratio"].Header.Caption = this.EFAvgCulletRatio;
            cc["remark"].Header.Caption = this.Remark;
        }
        #endregion

        #region Method from IWorksheetUC

        /// <summary>
        /// The steps run in order: announce the gas, rebind the factor table for that gas, clear
        /// the Initialization flag, then let Data4UC fill the grid. This is also called after the
        /// time series dialog closes.
        /// </summary>
        public void OnUCActivate()
        {
            this.Initialization = true;
            raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });

            // The old binding is cleared before the new table is assigned.
            this.EmissionFactors.DataSource = null;
            // The factor table is filtered by the IPCC code of the selected category and by the id
            // of SelectedGas.
            this.EmissionFactors.DataSource = this.Data4UC.GetEFTable(
                new CrateEFParams()
                {
                    IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                    GasId = SelectedGas.Id
                });

            this.Initialization = false;
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// Removing a new delegate works because delegate equality compares target and method, so
        /// these calls detach the handlers added in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }
        #endregion

        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText( Control ctrl )
        {
           return Data4UC.getText( ctrl );
        }

        /// <summary>
        /// Only the hidden row save button is toggled; the other buttons are unaffected.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Displaying and storing ef_value means the grid cell holds the numeric factor, not the
        /// glass type.
        /// </summary>
        private void EmmisionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            this.EmissionFactors.DisplayMember = "ef_value";
            this.EmissionFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Fixed widths for the text columns, while the other columns size to their contents
            // through ColumnAutoSizeMode.
            e.Layout.Bands[0].Columns["glass_type"].Width = 150;
            e.Layout.Bands[0].Columns["glass_type"].CellAppearance.TextHAlign = HAlign.Left;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["cullet_ratio"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // Captions are set at bind time; changeDynamicTexts sets them again on language
            // changes.
            this.setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, null);
        }

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The event is raised only when there are subscribers; otherwise this call does nothing.
        /// </summary>
        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

        /// <summary>
        /// This always returns GetItem(1) from the gas manager; it does not depend on any selection
        /// in this control.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return this.Data4UC.MngGas.GetItem(1);
            }

        }
        
        #region Click on NK Button

        /// <summary>
        /// Both NK column names are passed because the activity button may change a_nk and e_nk,
        /// while the emission button below passes only e_nk.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(this.Grid.ActiveRow
                , "a_nk"
                , "e_nk");
            // if the current cell is activated, 
            // the row values in grid are changed to selected NK values
            // but are not displayed as selected treatment 
            if (this.Grid.ActiveCell != null
                && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false; // avoid this behavior          
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(this.Grid.ActiveRow
                , "e_nk");
            // if the current cell is activated, 
            // the row values in grid are changed to selected NK values
            // but are not displayed as selected treatment 
            if (this.Grid.ActiveCell != null
                && this.Grid.ActiveCell.Activated)
                this.Grid.ActiveCell.Activated = false; // avoid this behavior          
        }
        #endregion

        /// <summary>
        /// Before the active cell loses focus, this passes the cell and the row's current NK codes
        /// to OnChangeCell. It reads ActiveRow cells directly, so an active row is expected.
        /// </summary>
        private void grid2A3_BeforeCellDeactivate(object sender, System.ComponentModel.CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, this.Grid.ActiveRow.Cells["a_nk"].Value.ToString(), this.Grid.ActiveRow.Cells["e_nk"].Value.ToString());
        }

        /// <summary>
        /// Only static texts are set on load; the grid and drop-down captions are set by their
        /// layout handlers.
        /// </summary>
        private void ucTP2A3_Load(object sender, EventArgs e)
        {
            this.changeStaticTexts();
        }

        /// <summary>
        /// Opens the time series dialog modally for this control and the shared worksheet.
        /// Afterwards OnUCActivate reloads the factor table and refills the grid so the dialog's
        /// edits show.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry f = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            f.ShowDialog(this);
            this.OnUCActivate();
        }
    }
}
