/*
 * Shows a key category analysis in a read-only Infragistics grid whose data source is the data
 * table of the supplied analysis data object. The table is filled on the first activation, inside
 * a grid update block, from the shared inventory and country. Translated header texts are applied
 * whenever data loads or the language changes, and colour scheme changes restyle the grid. During
 * row initialization, every cell of each row is bolded until the first row whose cumulative share
 * exceeds 0.95 has been styled. The shared isKC flag carries that cutoff from one row to the next,
 * and LoadData resets it before each fill.
 */
using System;
using System.Windows.Forms;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX.Forms.ReferenceApproach
{
    /// <summary>
    /// User control that implements the key category analysis tab contract: caption, data, grid,
    /// translator, load state, and activate and deactivate hooks.
    /// </summary>
    public class ucKCA1Level : UserControl, IUCKeyCategoryAnalysis
    {
        /// <summary>
        /// Designer container that owns the Excel exporter and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinGrid.UltraGrid gridKCA1Level;
        private Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter excelExporter;

        /// <summary>
        /// Singleton supplying the current inventory and country passed to FillData.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Bold state given to the next initialized row; it starts True and switches to False for
        /// good once a row's lxt_cum exceeds 0.95.
        /// </summary>
        private Infragistics.Win.DefaultableBoolean isKC = Infragistics.Win.DefaultableBoolean.True;

        #region Constructor========================================================================

        public ucKCA1Level(IDataKeyCategoryAnalysis data, IEventDistributor eventDistributor, ITranslator translator)
        {
            // Translator and Data are assigned before DataSource is bound, because binding can
            // raise InitializeLayout and InitializeRow, which read them.
            InitializeComponent();

            ShrItems = SharedItems.Instance;

            this.Translator = translator;
            Data = data;
            
            // A calculation manager is attached to the grid before its data source is bound.
            Grid.CalcManager = new Infragistics.Win.UltraWinCalcManager.UltraCalcManager();
            Grid.DataSource = this.Data.DataTable;

            EventDistributor = eventDistributor;
            // Both handlers stay subscribed until OnUCDeactivate removes them.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }
        #endregion


        #region Events=============================================================================

        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }
        //--------------------------------------------------------------------
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts are refreshed before the grid headers, which come from the current
            // translator.
            changeStaticTexts();
            changeDynamicTexts();
        }
        //--------------------------------------------------------------------
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // ApplyStyle2Grid receives the preferences arguments, while InitializeLayout passes
            // null for the initial styling.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }
        //--------------------------------------------------------------------
        #endregion
        #region Interface properties and methods===================================================

        public string Caption
        {
            get
            {
                // Joins two translated parts around the level number, giving a result shaped like
                // "<text 1609> 1: <text 1610>".
                return string.Format("{0} 1: {1}", getText(1609), getText(1610));
            }
        }
        //--------------------------------------------------------------------
        public IDataKeyCategoryAnalysis Data { get; private set; }
        //--------------------------------------------------------------------
        public UltraGrid Grid
        {
            get
            {
                return gridKCA1Level;
            }
        }
        //--------------------------------------------------------------------
        public ITranslator Translator { get; private set; }
        //--------------------------------------------------------------------
        public bool DataLoaded { get; private set; }
        //--------------------------------------------------------------------
        public void OnUCActivate()
        {
            // Loads only on the first activation; later activations keep the rows already filled.
            if (!DataLoaded)
            {
                LoadData();
            }
        }
        //--------------------------------------------------------------------
        public void OnUCDeactivate()
        {
            // After this call, language and colour scheme changes no longer reach this control.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        //--------------------------------------------------------------------
        public void LoadData()
        {
            // DataLoaded stays false while filling, so an activation during the fill would not
            // count the data as present.
            DataLoaded = false;

            Cursor.Current = Cursors.WaitCursor;

            // Resets the bold cutoff so the new rows are classified from the top again.
            isKC = Infragistics.Win.DefaultableBoolean.True;

            // Painting is suspended while FillData changes the bound table, so rows are not
            // redrawn one at a time.
            Grid.BeginUpdate();

            Data.FillData(ShrItems.CurrentInventory, ShrItems.Country);

            Grid.EndUpdate();

            Cursor.Current = Cursors.Default;

            DataLoaded = true;
            // Header captions are set after the fill, since the columns they address exist only
            // once the layout has bands.
            changeDynamicTexts();            
        }
        //--------------------------------------------------------------------
        #endregion
        #region Legend quantities ==================================================================

        private string LegendIpccCategoryCode
        {
            get { return string.Format("IPCC {0}", getText(1214)); }
        }
        //--------------------------------------------------------------------
        private string LegendIpccCategory
        {
            get { return string.Format("IPCC {0}", getText(168)); }
        }
        //--------------------------------------------------------------------
        private string LegendGreenhouseGas
        {
            get { return getText(1611); }
        }
        //--------------------------------------------------------------------
        private string LegendCumulative
        {
            // Appends the group letter F, matching the group that holds lxt_cum.
            get { return string.Format("{0} F", getText(1612)); }// Cumulative lxt
        }
        //--------------------------------------------------------------------

        #endregion
        #region Support methods ====================================================================

        private string getText(int id)
        {
            return Translator.getTextByID(id);
        }
        //--------------------------------------------------------------------
        private string getText(Control ctrl)
        {
            // Looks the text up by the control's full path rather than by a numeric text id.
            return Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
        }
        //--------------------------------------------------------------------
        private void changeStaticTexts()
        {

        }
        //--------------------------------------------------------------------
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // Guards against a layout with no bands or columns yet, for example a language
                // change before the grid is bound.
                if ( Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Columns != null && Grid.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Columns);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    // Text 453 captions the fixed summary footer that holds the column sums.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(453);
                }
            }
        }
        //--------------------------------------------------------------------
        private void setGridHeaderTexts(ColumnsCollection cc)
        {
         
            // Each column is addressed by its data table key, so these keys must match the column
            // names produced by FillData.
            cc["ipcc_code"].Header.Caption = LegendIpccCategoryCode;
            cc["ipcc_name"].Header.Caption = LegendIpccCategory;
            cc["gas"].Header.Caption = LegendGreenhouseGas;
            // The inventory year goes on the first of three header lines; with a year of 2010 the
            // caption reads 2010, then Ex,t, then (Gg CO2 Eq), on separate lines.
            cc["emission"].Header.Caption = String.Format("{1}{0}Ex,t{0}(Gg CO2 Eq)", System.Environment.NewLine, Data.Inventory.Year);
            // Shares the two-line unit layout of the emission caption.
            cc["emission_abs"].Header.Caption = String.Format("|Ex,t|{0}(Gg CO2 Eq)", System.Environment.NewLine);
            cc["lxt"].Header.Caption = "Lx,t";
            cc["lxt_cum"].Header.Caption = LegendCumulative;           

        }
        //--------------------------------------------------------------------
        #endregion

        #region UltraGrid events ===================================================================

        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Turns off data error display, then forbids adding or deleting rows.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.None;

            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Header clicks sort, and several columns can be combined into one sort.
            e.Layout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;

            // Three header lines make room for the three-line emission caption.
            e.Layout.Bands[0].ColHeaderLines = 3;

            #region Grid Colums and Groups creation ------------------------------------------------

            // Seven groups, A to G, each hold one column and label it with a letter over its
            // header.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups.Add("grpG", "G");
           
            // ipcc_code
            e.Layout.Bands[0].Columns["ipcc_code"].Group = e.Layout.Bands[0].Groups["grpA"];
            // Grey background and disabled activation mark the identifying columns as read-only;
            // every value column is disabled below as well.
            e.Layout.Bands[0].Columns["ipcc_code"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["ipcc_code"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            e.Layout.Bands[0].Columns["ipcc_code"].MergedCellStyle = MergedCellStyle.Never;
            
            // ipcc_name
            e.Layout.Bands[0].Columns["ipcc_name"].Group = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Columns["ipcc_name"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["ipcc_name"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;
            e.Layout.Bands[0].Columns["ipcc_name"].MinWidth = 200;
            e.Layout.Bands[0].Columns["ipcc_name"].MergedCellStyle = MergedCellStyle.Never;
            
            
            // gas
            e.Layout.Bands[0].Columns["gas"].Group = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Columns["gas"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["gas"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;


            //emission
            e.Layout.Bands[0].Columns["emission"].Group = e.Layout.Bands[0].Groups["grpD"];
            // Numeric columns are right-aligned to line up with the right-aligned summary values.
            e.Layout.Bands[0].Columns["emission"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["emission"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;


            // emission_abs
            e.Layout.Bands[0].Columns["emission_abs"].Group = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Columns["emission_abs"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["emission_abs"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;

            // lxt
            e.Layout.Bands[0].Columns["lxt"].Group = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Columns["lxt"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["lxt"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;

            // lxt_cum
            e.Layout.Bands[0].Columns["lxt_cum"].Group = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Columns["lxt_cum"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["lxt_cum"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.Disabled;

            #endregion

            #region Grid Summaries creation --------------------------------------------------------

            // Sums the emission column into a footer fixed at the bottom of the grid.
            e.Layout.Bands[0].Summaries.Add("sum_emission", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emission"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emission"].SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;
            
            e.Layout.Bands[0].Summaries.Add("sum_emission_abs", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["emission_abs"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            // The absolute emission sum also shows in group-by row footers and is hidden from data
            // row footers.
            e.Layout.Bands[0].Summaries["sum_emission_abs"].SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed | Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.GroupByRowsFooter | Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.HideDataRowFooters;
            
            // Sums the lxt column; lxt_cum gets no summary.
            e.Layout.Bands[0].Summaries.Add("sum_lxt", Infragistics.Win.UltraWinGrid.SummaryType.Sum, e.Layout.Bands[0].Columns["lxt"], Infragistics.Win.UltraWinGrid.SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_lxt"].SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.BottomFixed;

            #endregion

            // Passing null applies the grid style without colour scheme arguments, unlike
            // OnColorSchemeChanged.
            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }
        //--------------------------------------------------------------------
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Rows that are being re-initialized keep their existing bold state, so the cutoff is
            // applied only on a row's first initialization.
            if (e.ReInitialize)
            {
                return;
            }

            foreach (UltraGridCell c in e.Row.Cells)
            {
                // The flag is applied before this row's own check, so the row that crosses 0.95 is
                // still bold.
                c.Appearance.FontData.Bold = isKC;
            }

            // The cast requires lxt_cum to hold a boxed double. With cumulative values 0.60, 0.90,
            // 0.97 and 0.99 in row order, the first three rows are bold and the fourth is not.
            if ((double) e.Row.Cells["lxt_cum"].Value > 0.95)
            {
                isKC = Infragistics.Win.DefaultableBoolean.False;
            }

        }
        //--------------------------------------------------------------------
        #endregion

        #region Component Designer generated code ===================================================

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, and with it the Excel exporter, before the base
            // control releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //--------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gridKCA1Level = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.excelExporter = new Infragistics.Win.UltraWinGrid.ExcelExport.UltraGridExcelExporter(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridKCA1Level)).BeginInit();
            this.SuspendLayout();
            // 
            // gridKCA1Level
            // 
            this.gridKCA1Level.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.gridKCA1Level.DisplayLayout.Appearance = appearance1;
            this.gridKCA1Level.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.gridKCA1Level.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.gridKCA1Level.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.gridKCA1Level.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.gridKCA1Level.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.gridKCA1Level.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.gridKCA1Level.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.gridKCA1Level.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.gridKCA1Level.Location = new System.Drawing.Point(3, 3);
            this.gridKCA1Level.Name = "gridKCA1Level";
            this.gridKCA1Level.Size = new System.Drawing.Size(778, 432);
            this.gridKCA1Level.TabIndex = 27;
            this.gridKCA1Level.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.gridKCA1Level.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            // 
            // ucKCA1Level
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridKCA1Level);
            this.Name = "ucKCA1Level";
            this.Size = new System.Drawing.Size(784, 435);
            this.Load += new System.EventHandler(this.uc_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridKCA1Level)).EndInit();
            this.ResumeLayout(false);
        }
        //--------------------------------------------------------------------
        #endregion
    }
}
