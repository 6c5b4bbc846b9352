/*
 * Backs an emissions worksheet in which each grid row pairs an initial and a final land use with
 * an area and an emission factor, and a computed column turns them into N2O emissions. The owner
 * must assign Data4UC before the control loads, because every text lookup and the fill itself go
 * through it. OnUCActivate raises the gas event and asks Data4UC to fill the grid, which fires
 * grid_InitializeLayout and grid_InitializeRow. Edits to the area are checked in
 * grid_BeforeCellUpdate. Language and color events from the shared distributor re-label and
 * re-style the grid without reloading its data.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MimeVex.Common.Events;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    /// <summary>
    /// 
    /// Worksheet for N2O emissions from land converted for peat extraction (equation 7.7)
    /// 
    /// </summary> 
    public partial class ucTP3B4_5 : UserControl
                                           , IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Felder

        /// <summary>
        /// Id of the gas handled by this worksheet.
        /// </summary>
        private const short SelectedGasId = 3;

        /// <summary>
        /// Helper object providing all required worksheet data.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Short hand to access currently selected country wide settings and worksheet selection
        /// </summary>
        private SharedItems ShrItems { get; set;}

        /// <summary>
        /// Flag is true if uc activation
        /// </summary>
        private bool initialization;
                
        /// <summary>
        /// Global event distributor
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        #endregion

        #region Konstruktor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ucTP3B4_5(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            // Data4UC is not assigned here, so the owner must set it before the Load event fires;
            // uc_Load and the text properties dereference it.
            this.InitializeComponent();
            this.ShrItems = SharedItems.Instance;
            this.Initialization = false; //Reset flag. Filling of grid with saved data should have highest priority.
            this.EventDistributor = eventDistributor;
            // Subscribes on construction; OnUCDeactivate removes both handlers.
            this.EventDistributor.ColorSchemeChanged += new EventHandler <AppPreferencesChangedEventArgs >(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// Relabels the static controls first and then the grid headers and rows, so translated
        /// texts appear without refilling the data and without losing unsaved edits.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            this.changeStaticTexts();
            this.changeDynamicTexts();    
        }

        /// <summary>
        /// Passes the event arguments to the style helper, whereas grid_InitializeLayout passes
        /// null for the same call when the layout is first built.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                //Change appearance of numeric cells (blue color)
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        #endregion

        #region IWorksheetUC Members

        /// <summary>
        /// This method is called when user control is loaded.
        /// </summary>
         public void OnUCActivate()
        {
             this.Initialization = true; //Set flag. Avoid setting documentation.HasChanged to true

            // if the categories LandTypeConversionData was not already filled (first time) we add it here
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty == true)
            {
                // Runs before FillData, so the category's conversion data is in place by the time
                // the grid is filled.
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }

             // raise selected gas
             raiseSelectedGasChanged(this.SelectedGas);

            // Filling the grid fires grid_InitializeLayout and grid_InitializeRow while
            // Initialization is still true.
            this.Data4UC.FillData(this);
            
            this.Initialization = false; //Reset flag.
        }

        /// <summary>
        /// This method is called when user control is hided.
        /// </summary>
        public void OnUCDeactivate()
        {
            //Remove event handler, so that this user control won't get popped up when changing to another page
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            // Removal works with a new delegate instance because delegate equality compares target
            // and method, so it matches the handler added in the constructor.
            this.EventDistributor.LanguageChanged -= new EventHandler<MimeVex.Common.Events.Args.LanguageArgs>(this.OnLanguageChanged);
        }

        /// <summary>
        /// Set to true by OnUCActivate for the duration of FillData and reset afterwards; it is
        /// exposed so code outside this class can read it during the fill.
        /// </summary>
        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }
     
        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get { return this.grid3B4_5; }
        }

        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        /// <summary>
        /// This control has no delete-rows button, so callers get null; the grid layout also sets
        /// AllowDelete to False.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }
        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

         /// <summary>
         /// Supplies the texts, the gas list, the worksheet lookup and the fill routine; nearly
         /// every member of this class depends on it.
         /// </summary>
         public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC;}
            set { this.data4UC = value;}
        }

        public string Sector
        {
            get { return this.lblSector.Text; }
        }
        public string Category
        {
            get { return this.lblCategory.Text; }
            // The value is trimmed before display, so leading or trailing blanks from the caller
            // never reach the label.
            set { this.lblCategory.Text = value.Trim(); }
        }
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }
       
        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// These text properties are read fresh on every access, so after a language change they
        /// return the new texts without caching.
        /// </summary>
        private string Remark
        {
            get { return this.getText(144); }
        }   
        private string NK
        {
            get { return this.getText(202); }
        }  
        private string MissingValue
        {
            get { return this.getText(166); }
        }
        private string NotEstimated
        {
            get { return this.getText(214); }
        } 
        private string Uncertainties
        {
            get { return this.getText(174); }
        } 
        private string IncludedElsewhere
        {
            get { return this.getText(237); }
        } 
        private string Confidential
        {
            get { return this.getText(238); }
        } 
        private string NotOccuring
        {
            get { return this.getText(239); }
        }
        private string Equation
        {
            get { return this.getText(652); }
        }
        private string LandUseCategory
        {
            get { return this.getText(653); }
        }
        /// <summary>
        /// Format puts the looked-up text first, then a line break, then the unit, so a looked-up
        /// text of "Area" yields "Area", a new line and "(ha)"; the grid wraps header text, so this
        /// shows on two lines.
        /// </summary>
        private string AreaRich
        {
            get { return string.Format("{1}{0}(ha)", System.Environment.NewLine, this.getText(807)); }
        }
        private string EmissionFactorRich
        {
            get { return string.Format("{1}{0}(kg N2O / (ha yr))", System.Environment.NewLine, this.getText(808)); }
        }
        private string Emissions
        {
            get { return string.Format("{1}{0}(Gg N2O / yr)", System.Environment.NewLine, this.getText(809)); }
        }
        private string InitLandUse
        {
            get { return this.getText(664); }
        }
        private string FinalLandUse
        {
            get { return this.getText(665); }
        }
        private string SubcategoriesForReportingYear
        {
            get { return this.getText(666); }
        }
        private string Table76
        {
            get { return string.Format("{0} 7.6", this.getText(762)); }
        }
        private string AvailableArea
        {
            get { return string.Format("{1}{0}(ha)", System.Environment.NewLine, this.getText(816)); }
        }
      
        /// <summary>
        /// This method is called to initialize the appearance of the grids.
        /// </summary>
        void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Rows can be added but not deleted, and data errors can be shown on both rows and
            // cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Column headers are hidden and replaced by a three-level tree of groups under the top
            // groups grp1, grpB and grpDoc; each level-1 group gets a level-2 child and that gets
            // a level-3 child, and columns attach only to level-3 groups. Any group added here
            // that carries a translated caption must also be updated in setGridHeaderTexts.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false; // versteckt den ColHeader
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 7.7");
            e.Layout.Bands[0].Groups.Add("grpDoc", ""); // documentation
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpAA1", this.AvailableArea);
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich1", this.AreaRich);
            e.Layout.Bands[0].Groups["grpAreaRich1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEFRich1", this.EmissionFactorRich);
            e.Layout.Bands[0].Groups["grpEFRich1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEmissions1", this.Emissions);
             e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
             e.Layout.Bands[0].Groups.Add("grpDoc1", ""); // documentation
             e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

           e.Layout.Bands[0].Groups.Add("grpAA2", "");
           e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich2", "");
            e.Layout.Bands[0].Groups["grpAreaRich2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich1"];
            e.Layout.Bands[0].Groups.Add("grpEFRich2", this.Table76);
            e.Layout.Bands[0].Groups["grpEFRich2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich1"];
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "N2O = (Arich * EFrich) * 44/28 * 10^-6");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];
            e.Layout.Bands[0].Groups.Add("grpDoc2", ""); // documentation
             e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpAA3", "");
            e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];
            e.Layout.Bands[0].Groups.Add("grpAreaRich3", "Arich");
            e.Layout.Bands[0].Groups["grpAreaRich3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich2"];
            e.Layout.Bands[0].Groups.Add("grpEFRich3", "EFrich");
            e.Layout.Bands[0].Groups["grpEFRich3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich2"];
            e.Layout.Bands[0].Groups.Add("grpEmissions3", "N2O");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];
            e.Layout.Bands[0].Groups.Add("grpDoc3", ""); // documentation
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // The layout addresses columns by key, so the bound table must supply record_id, e_nk,
            // a_nk, LandTypeInit, CustomLandTypeInit, LandTypeFinal, CustomLandTypeFinal,
            // area_max, area_rich, ef_value_rich and documentation.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // The land type and available-area columns are grey and disabled, so they can only be
            // changed through the data source, not typed into.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = Infragistics.Win.UltraWinGrid.MergedCellStyle.Never;

            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.Disabled;

            e.Layout.Bands[0].Columns["area_rich"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAreaRich3"];
            e.Layout.Bands[0].Columns["area_rich"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area_rich"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // The zero minimum works together with the explicit negative check in
            // grid_BeforeCellUpdate, which also caps the value at area_max.
            e.Layout.Bands[0].Columns["area_rich"].MinValue = 0;
            
            e.Layout.Bands[0].Columns["ef_value_rich"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFRich3"];
            e.Layout.Bands[0].Columns["ef_value_rich"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value_rich"].Tag = UltraUtilities.ColumnTag.skip;
            // The emission factor is disabled for editing and tagged skip, unlike area_rich, which
            // is tagged as activity data.
            e.Layout.Bands[0].Columns["ef_value_rich"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value_rich"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ef_value_rich"].CellAppearance.BackColor = Color.LightGray;
            
            
            // add emissions_gg column 
            UltraGridColumn ugc0 = e.Layout.Bands[0].Columns.Add("emissions_gg");
            ugc0.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            ugc0.CellAppearance.TextHAlign = HAlign.Right;
            ugc0.Tag = UltraUtilities.ColumnTag.total_gg;
            // Unbound column computed by the grid: 1.571428571 is the 44/28 factor from the
            // header, and dividing by 1000000 applies the 10^-6. For example, area_rich 100 and
            // ef_value_rich 2 give 200 × 1.571428571 ≈ 314.29, divided by 1000000 ≈ 0.000314.
            ugc0.Formula = "(([area_rich] * [ef_value_rich]) * 1.571428571) / 1000000";

            // Adds the action-button columns under the innermost documentation group; the raw
            // documentation column is hidden after this call.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

 
            /* SummaryRow */
            e.Layout.Bands[0].Summaries.Add("sumAreaRich", SummaryType.Sum, e.Layout.Bands[0].Columns["area_rich"], SummaryPosition.UseSummaryPositionColumn);
            // Two footer sums: the total area_rich and the total of the computed emissions_gg
            // column, each shown under its own column.
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
  
            /* Footer */
            //footer row tag name
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            
            // Style is applied with null arguments at build time; OnColorSchemeChanged reapplies
            // it with real arguments later.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);
            // Fixed label heights of 110 and 60 for the initial land use header groups; with text
            // wrapping on, these set how tall those header rows are drawn.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 110);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
        }

        void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The cast assumes the grid is bound to a DataView or DataTable, so each list object
            // is a DataRowView.
            DataRowView drv = (DataRowView)e.Row.ListObject;

            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, "", "");
        }

        private string getText(int id)
        {
            // Both overloads delegate to Data4UC, so any text read before it is assigned fails.
            return this.Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        #endregion

        #region Helper Methods

        public void SetControls(bool enabled)
        {
            // Only affects btnRowSave, which the designer creates hidden and disabled.
            this.btnRowSave.Enabled = enabled;
        }
      
        /// <summary>
        /// To update static texts without re-opening the control and without losing potential changes.
        /// Typically shown in labels instead a textbox.
        /// </summary>
        private void changeStaticTexts()
        {
            // Group box texts are used as returned, while legend labels get ": " appended, so a
            // returned "Sector" shows as "Sector: ".
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));
            this.gbxData.Text = this.getText(this.gbxData);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.btnLandTypeManager.Text = this.getText(671);  //Land type manager
            this.btnResetData.Text = this.getText(678); // Reset Worksheet
            this.btnTSEntry.Text = this.getText(1242); //Time series data entry
        }

        /// <summary>
         /// To update that texts that are generated dynamically.
         /// </summary>
         private void changeDynamicTexts()
        {
            if(this.Grid != null)
            {
                // Each step is guarded, so a language change before the grid has a layout, groups
                // or rows does nothing to that part.
                if(this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0 && this.Grid.DisplayLayout.Bands[0].Groups != null && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                // Re-firing InitializeRow makes grid_InitializeRow rerun for every row, refreshing
                // the per-row texts in the new language.
                if(this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                //Update footer tag name; otherwise only code appears in footer
                //footer row tag name
                if(this.Grid.DisplayLayout != null && this.Grid.DisplayLayout.Bands != null && this.Grid.DisplayLayout.Bands.Count > 0)
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
            }
        }

        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Mirrors the translated captions set in grid_InitializeLayout; fixed captions such as
            // "Arich", "EFrich", "N2O" and the formula text are left as they are.
            gc["grp1"].Header.Caption = this.LandUseCategory;

            gc["grpB"].Header.Caption = this.Equation + " 7.7";

            gc["grpAA1"].Header.Caption = this.AvailableArea;
            gc["grpAreaRich1"].Header.Caption = this.AreaRich;
            gc["grpEFRich1"].Header.Caption = this.EmissionFactorRich;
            gc["grpEmissions1"].Header.Caption = this.Emissions;

            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;

            // Table 7.6
            gc["grpEFRich2"].Header.Caption = this.Table76;
        }
        private void uc_Load(object sender, EventArgs e)
        {
            // Only the static labels are set here; grid captions are set when the layout is
            // initialized during FillData.
            this.changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager through the main form; this worksheet is not refreshed
            // afterwards by this handler.
            Program.MainForm.OpenLandTypeManager();
        }
        #endregion

        #region Events
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // get current worksheet
            IDataResetable resetableWS =this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable ;
            if(resetableWS == null) return;//should not be possible
            // last chance to cancel
            DialogResult result = MessageBox.Show(this.getText(677)
                                                 , this.getText(122)
                                                 , MessageBoxButtons.YesNo
                                                 , MessageBoxIcon.Question);
            // Any answer other than Yes, including closing the dialog, leaves the data untouched.
            if(result != DialogResult.Yes) return;
            // call ResetData
            resetableWS.ResetData(ShrItems.CurrentInventory);
            // refill grid
            this.Data4UC.FillData(this);
        }

        private void grid_BeforeCellUpdate(object sender, Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventArgs e)
        {
            // test for negative value
            if (e.Cell.Column.Key == "area_rich")
            {
                // A cleared cell arrives as DBNull and is accepted; otherwise the value must lie
                // between 0 and area_max inclusive.
                if (e.NewValue == DBNull.Value) return;
                else  if ((double)e.NewValue < 0)
                {
                    MessageBox.Show(this.getText(719), this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true; // reject new value
                }
                else if ((double)e.NewValue > (double)e.Cell.Row.Cells["area_max"].Value) 
                {
                    // The rejection message quotes the row's available area, so with area_max 50
                    // an entry of 60 is refused and the limit is shown, while 50 itself is
                    // accepted because the test is strictly greater.
                    string mes = this.getText(788) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
                    MessageBox.Show(mes, this.getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true; // reject new value
                }
            }
        }
        #endregion
        # region 'member of IGasControl'
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// selected gas is set by subform no change is allowed
        /// </summary>
        public Gas SelectedGas
        {
            // The gas is fixed by the constant id and looked up through Data4UC on each read;
            // there is no setter.
            get { return this.Data4UC.MngGas.GetItem(SelectedGasId); }
        }

        
        /// <summary>
        /// event method for raising SelectedGasChanged event
        /// </summary>
        /// <param name="gas"></param>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // Raising only when someone has subscribed avoids invoking a null delegate.
            if (this.SelectedGasChanged != null) 
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas});
            }
        }

        #endregion
        /// <summary>
        /// Opens TS data entry form
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry ftded = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            // The dialog is modal; once it closes, OnUCActivate runs again, which re-raises the
            // gas event and refills the grid from the data source.
            ftded.ShowDialog(this);
            //After closing pivot form, update values in main grid
            this.OnUCActivate();
        }
    }
}
