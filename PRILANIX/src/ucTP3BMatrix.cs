/*
 * Shows a land-use conversion matrix in an UltraGrid bound to a DataTable that the Data4Matrix
 * object supplies through FillData(this). OnUCActivate prepares the conversion data, sets the view
 * combo from Data4Matrix.Annual while the Initialization flag stops the combo handler from
 * reloading, then fills the grid once. The grid's InitializeLayout handler builds column groups:
 * an "initial" group, one group per land type keyed by its Id, and a pinned sum group.
 * InitializeRow colours and locks summary rows and the cells where a row's land type meets the
 * same column land type. Language and colour-scheme events from the event distributor are
 * subscribed in the constructor and removed in OnUCDeactivate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win;
using System.Drawing;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX {
    public partial class ucTP3BMatrix : UserControl, I3BMatrixUC, IFormWorksheetUC {
        /// <summary>
        /// Backing field for Data4Matrix; null until set from outside, and OnUCActivate, the grid
        /// handlers and getText all dereference it, so it must be assigned before activation or
        /// data binding.
        /// </summary>
        IData43BMatrixUC data4UC = null;
        /// <summary>
        /// While true, cbxView_SelectedIndexChanged only updates Data4Matrix.Annual and returns
        /// without calling FillData.
        /// </summary>
        bool initialization = false;

        #region Properties

        private IEventDistributor EventDistributor { get; set; }
        public bool Initialization { get { return initialization; } set { initialization = value; } }

        public string Sector { get { return lblSector.Text; } }

        public string Category { get; set; }

        public string Sheet { get { return lblSheet.Text; } }

        /// <summary>
        /// The setter trims the text before showing it, so a null value throws.
        /// </summary>
        public string SubCategory { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
                
        #endregion

        #region UC
        /// <summary>
        /// eventDistributor must not be null; both handlers are attached here and detached only in
        /// OnUCDeactivate.
        /// </summary>
        public ucTP3BMatrix(IEventDistributor eventDistributor) {
            InitializeComponent();
            Initialization = false;
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        /// <summary>
        /// Re-reads the static control texts, then the grid captions, which only exist once the
        /// grid layout has been initialized.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e) {
            changeTexts();
            changeDynamicTexts();
        }
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e) {
            if (Grid != null) {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }
        /// <summary>
        /// Order matters: the flag is raised before SelectedIndex is set, so the combo handler only
        /// syncs Annual (Annual true gives index 1, and the handler sets Annual back to true and
        /// returns); after the flag is cleared FillData runs exactly once here.
        /// </summary>
        public void OnUCActivate() {
            Initialization = true;
            Data4Matrix.InitializeLandTypeConversionData();
            SetControls(false);            
            if (Data4Matrix.Annual) {                
                cbxView.SelectedIndex = 1;
            } else {                
                cbxView.SelectedIndex = 0;
            }
            Initialization = false;
            Data4Matrix.FillData(this);            
        }
        /// <summary>
        /// Removing a freshly created delegate works because C# matches delegates by target and
        /// method.
        /// </summary>
        public void OnUCDeactivate() {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }
        public void SetControls(bool enabled) {
        }
        #endregion

        public IData43BMatrixUC Data4Matrix { get { return data4UC; } set { data4UC = value; } }
        public UltraGrid Grid {
            get { return gridMatrix; }
        }
        /// <summary>
        /// Captions come from numbered text ids; getText casts Data4Matrix to IData4UC, so an
        /// object lacking that interface throws InvalidCastException.
        /// </summary>
        private string Initial { get { return getText(817); } }
        private string Final { get { return getText(818); } }

        /// <summary>
        /// Requires the grid's DataSource to be a DataTable with a column for every grid column
        /// key, because each grid column is looked up in it by key and the result is dereferenced.
        /// </summary>
        private void gridMatrix_InitializeLayout(object sender, InitializeLayoutEventArgs e) {
            UltraUtilities.ApplyStyle2Grid(Grid, null);           

            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;            
            
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            // Allow wrapping of header captions
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.UseFixedHeaders = true;

            e.Layout.Override.ActiveRowAppearance = e.Layout.Override.SelectedRowAppearance;
            e.Layout.Override.ActiveCellColumnHeaderAppearance = e.Layout.Override.SelectedRowAppearance;
            
            e.Layout.Override.FixedRowStyle = FixedRowStyle.Bottom;
            e.Layout.Override.FixedRowSortOrder = FixedRowSortOrder.Sorted;

            // Add groups
            e.Layout.Bands[0].Groups.Add("grpIF", Initial); // i*f block
            e.Layout.Bands[0].Groups["grpIF"].Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Groups["grpIF"].Header.Fixed = true;
            // One group per land type in the manager's order, between grpIF and grpSum; the key is
            // the Id as text so columns can find it from their LandType extended property.
            Data4Matrix.MngLandType.LoopAndExecute(delegate(LandType lt) {
                e.Layout.Bands[0].Groups.Add("" + lt.Id, lt.Type);
            });
            e.Layout.Bands[0].Groups.Add("grpSum", ""); // sum block
            e.Layout.Bands[0].Groups["grpSum"].Header.Fixed = true;
                                  
            //set the background color of initial landtype headers
            foreach (UltraGridColumn c in e.Layout.Bands[0].Columns) {
                // Any column marked with a "LandType" extended property is a matrix cell column:
                // it goes into its land type's group and is read-only at this level, centred on
                // grey.
                DataColumn dc = ((DataTable)((UltraGrid)sender).DataSource).Columns[c.Key];
                if (dc.ExtendedProperties.ContainsKey("LandType")) {
                    c.Group = e.Layout.Bands[0].Groups["" + ((LandType)dc.ExtendedProperties["LandType"]).Id];
                    c.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
                    c.CellAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
                    c.CellActivation = Activation.NoEdit;
                    c.CellAppearance.BackColor = System.Drawing.Color.LightGray;
                } 
            }

            // Hide unused columns
            e.Layout.Bands[0].Columns["land_type_id"].Hidden = true;
            // These columns carry ids, the row tag and land type objects used by InitializeRow, so
            // they are hidden rather than removed.
            e.Layout.Bands[0].Columns["land_type_custom_id"].Hidden = true;
            e.Layout.Bands[0].Columns["tag"].Hidden = true;
            e.Layout.Bands[0].Columns["LandType"].Hidden = true;
            e.Layout.Bands[0].Columns["CustomLandType"].Hidden = true;
                        
            //set land types and custom land types header captions
            e.Layout.Bands[0].Columns["land_type"].Group = e.Layout.Bands[0].Groups["grpIF"];            
            // Consecutive equal initial land type values merge into one cell, and both label
            // columns reuse the header appearance so they read as row headers.
            e.Layout.Bands[0].Columns["land_type"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["land_type"].CellAppearance = e.Layout.Override.HeaderAppearance;
            e.Layout.Bands[0].Columns["land_type"].Header.Caption = "";
            e.Layout.Bands[0].Columns["land_type_custom"].Group = e.Layout.Bands[0].Groups["grpIF"];            
            e.Layout.Bands[0].Columns["land_type_custom"].CellAppearance = e.Layout.Override.HeaderAppearance;
            e.Layout.Bands[0].Columns["land_type_custom"].Header.Caption = "";
            e.Layout.Bands[0].Columns["land_type_custom"].CellMultiLine = DefaultableBoolean.True;
            // The caption set just above is overwritten here, so the column shows the Final text.
            e.Layout.Bands[0].Columns["land_type_custom"].Header.Caption = Final;            
            e.Layout.Bands[0].Columns["land_type_custom"].Header.Appearance.TextHAlign = Infragistics.Win.HAlign.Left;

            //set "sum" column header captions
            e.Layout.Bands[0].Columns["sum_final"].Group = e.Layout.Bands[0].Groups["grpSum"];
            e.Layout.Bands[0].Columns["sum_final"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["sum_final"].CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Bands[0].Columns["sum_final"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Bands[0].Columns["sum_final"].CellActivation = Activation.NoEdit;            
            // Keeps the sum group at the right edge while the land type groups scroll.
            e.Layout.Bands[0].Groups["grpSum"].Header.FixOnRight = DefaultableBoolean.True;
                        
            // With FixedRowStyle.Bottom set above, the last two rows stay visible at the bottom
            // while the rest scroll; with fewer than two rows nothing is pinned.
            if (Grid.Rows.Count >= 2) {
                Grid.Rows[Grid.Rows.Count - 1].Fixed = true;
                Grid.Rows[Grid.Rows.Count - 2].Fixed = true;                
            }
        }        
        private void gridMatrix_InitializeRow(object sender, InitializeRowEventArgs e) {
            DataRowView drv = (DataRowView)(e.Row.ListObject);

            // Rows tagged sumInitial or netChange become read-only except their two label columns,
            // green for sumInitial and orange for netChange.
            if ((string)e.Row.Cells["tag"].Value == "sumInitial" || (string)e.Row.Cells["tag"].Value == "netChange") {
                foreach (UltraGridCell cell in e.Row.Cells) {
                    if (!"land_type".Equals(cell.Column.Key) && !"land_type_custom".Equals(cell.Column.Key)) {                        
                        cell.Activation = Activation.NoEdit;
                        if ((string)e.Row.Cells["tag"].Value == "sumInitial") {
                            cell.Appearance.BackColor = Color.LightGreen;
                        } else if ((string)e.Row.Cells["tag"].Value == "netChange") {
                            cell.Appearance.BackColor = Color.Orange;
                        }
                    }                    
                }
            } else {
                DataColumn dc = null;
                foreach (UltraGridCell cell in e.Row.Cells) {
                    dc = ((DataTable)((UltraGrid)sender).DataSource).Columns[cell.Column.Key];
                    // Only cells whose column has both LandType and CustomLandType properties are
                    // matrix cells; label and hidden columns are skipped.
                    if (dc.ExtendedProperties.ContainsKey("LandType") && dc.ExtendedProperties.ContainsKey("CustomLandType")) {
                        //highlight current land type row                        
                        if (Data4Matrix.SelectedIPCCCategory.LandTypeIdFinal == (int)e.Row.Cells["land_type_id"].Value) {
                            // A cell turns white when its row is the selected category's final
                            // land type and its column is the initial land type; an initial id of
                            // -1 means any column, e.g. final 3 and initial -1 whitens every
                            // matrix cell of rows with land_type_id 3.
                            if (Data4Matrix.SelectedIPCCCategory.LandTypeIdInitial == ((LandType)dc.ExtendedProperties["LandType"]).Id || Data4Matrix.SelectedIPCCCategory.LandTypeIdInitial == -1) {
                                cell.Appearance.BackColor = Color.White; //highlight special category's row as white
                            }
                        }

                        // disable the cell where the row's land type meets the column's own land type
                        if ((int)e.Row.Cells["land_type_id"].Value == ((LandType)dc.ExtendedProperties["LandType"]).Id) {
                            // The cell is locked and orange only when both the land type and the
                            // custom land type match the column; a column with a null
                            // CustomLandType is never locked here. The cell's Tag keeps the
                            // column's extended properties.
                            if (dc.ExtendedProperties["CustomLandType"] != null && (int)e.Row.Cells["land_type_custom_id"].Value == ((ICustomLandType)dc.ExtendedProperties["CustomLandType"]).Id) { 
                                cell.Activation = Activation.NoEdit;                            
                                cell.Appearance.BackColor = Color.Orange;                                
                                cell.Tag = dc.ExtendedProperties;
                            } 
                        }
                    }
                }
            }
        }

        #region Util
        private string getText(int id) {
            return ((IData4UC)Data4Matrix).getText(id);
        }
        private string getText(System.Windows.Forms.Control ctrl) {
            return ((IData4UC)Data4Matrix).getText(ctrl);
        }
        private void changeTexts() {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend labels get a trailing colon and space, e.g. "Sector: ".
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnLandTypeManager.Text = getText(671);
        }
        private void changeDynamicTexts() {
            // Groups only exist after InitializeLayout has run, so before data is bound a language
            // change updates only the static texts.
            if (Grid != null && Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0) {
                setGridHeaderTexts();
            }
        }        
        private void setGridHeaderTexts() {
            Grid.DisplayLayout.Bands[0].Groups["grpIF"].Header.Caption = Initial;            
            Grid.DisplayLayout.Bands[0].Columns["land_type_custom"].Header.Caption = Final;
        }        
        #endregion

        private void ucTP3BMatrix_Load(object sender, EventArgs e) {
            // Each load attaches a new UltraCalcManager to the grid.
            Grid.CalcManager = new UltraCalcManager();
        }
        private void btnLandTypeManager_Click(object sender, EventArgs e) {
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Index 0 means the area entry view (Annual false) and any other index the annual view;
        /// outside initialization the grid is refilled at once.
        /// </summary>
        private void cbxView_SelectedIndexChanged(object sender, EventArgs e) {
            if (cbxView.SelectedIndex == 0) {
                Data4Matrix.Annual = false;
            } else {
                Data4Matrix.Annual = true;
            }
            if (Initialization) {
                return;
            }
            Data4Matrix.FillData(this);
        }
    }
}
