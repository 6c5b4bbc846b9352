/*
 * Builds a worksheet frame in code: legend labels, a gas selector, action buttons and a grid,
 * driven through the IWorksheetUC calls. OnUCActivate refills the gas list, announces the selected
 * gas and calls LoadData, which fills the grid through Data4UC. When the grid lays out its band,
 * the bookkeeping columns are hidden before the view's LayoutBand captions its own. Data4UC must
 * be set before activation or any text lookup. Language changes reset the frame texts and reload a
 * bound grid, and colour scheme changes restyle the grid.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    /// <summary>
    /// Common frame of the worksheet views written without a designer: the legend labels, the gas
    /// list, the grid bound to the worksheet's table and the row save, delete and uncertainty
    /// buttons, as in ucTP4D1_T2. A view sets its sector and sheet texts and lays out its columns
    /// in LayoutBand; views whose rows come from elsewhere override LoadData.
    /// </summary>
    public class ucTPWorksheetBase : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        /// <summary>
        /// Null until assigned from outside; the text methods and LoadData read through it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set to the shared singleton by the event constructor; the parameterless constructor
        /// leaves it null.
        /// </summary>
        protected SharedItems ShrItems { get; set; }
        /// <summary>
        /// Kept so that OnUCDeactivate unsubscribes from the same distributor the constructor
        /// subscribed to.
        /// </summary>
        protected IEventDistributor EventDistributor { get; set; }

        protected GroupBox gbxWorksheet;
        protected GroupBox gbxData;
        protected Label lblLegendSector, lblSector, lblLegendCategory, lblCategory;
        protected Label lblLegendSubcategory, lblSubCategory, lblLegendSheet, lblSheet, lblGas;
        protected ComboBox cbxGas;
        protected UltraGrid grid;
        protected Button btnRowSave, btnDelSelRows, btnUncertainties;

        #endregion

        #region Constructors

        /// <summary>
        /// Designer support.
        /// </summary>
        public ucTPWorksheetBase()
        {
            // Builds the controls only. No language or colour events are subscribed, and ShrItems
            // stays null.
            InitializeComponent();
        }

        /// <param name="eventDistributor">Colour scheme and language changes.</param>
        /// <param name="sector">Sector text of the legend.</param>
        /// <param name="sheet">Sheet text of the legend.</param>
        public ucTPWorksheetBase(IEventDistributor eventDistributor, string sector, string sheet)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;
            lblSector.Text = sector;
            lblSheet.Text = sheet;

            EventDistributor = eventDistributor;
            // These are the only subscriptions. OnUCDeactivate removes both, and OnUCActivate does
            // not add them again.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Legend rows sit at y 16, 32, 48 and 64, with their values at x 100. Inside the data box,
        /// the gas row is at the top and the grid at y 46. Views add their own controls to gbxData
        /// to the right of the buttons. Name takes the derived class name, for example "ucTPOther".
        /// </summary>
        private void InitializeComponent()
        {
            // Sized and framed first, so that the anchored boxes below keep their designed margins.
            Size = new Size(846, 392);
            gbxWorksheet = new GroupBox { Name = "gbxWorksheet", Text = "Worksheet", Dock = DockStyle.Fill };
            Controls.Add(gbxWorksheet);
            gbxData = new GroupBox { Name = "gbxData", Text = "Data",
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(6, 80), Size = new Size(834, 306) };
            Font bold = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            lblLegendSector = new Label { Name = "lblLegendSector", Text = "Sector", AutoSize = true, Font = bold, Location = new Point(8, 16) };
            lblSector = new Label { Name = "lblSector", AutoSize = true, Location = new Point(100, 16) };
            lblLegendCategory = new Label { Name = "lblLegendCategory", Text = "Category", AutoSize = true, Font = bold, Location = new Point(8, 32) };
            lblCategory = new Label { Name = "lblCategory", AutoSize = true, Location = new Point(100, 32) };
            lblLegendSubcategory = new Label { Name = "lblLegendSubcategory", Text = "Subcategory", AutoSize = true, Font = bold, Location = new Point(8, 48) };
            lblSubCategory = new Label { Name = "lblSubCategory", AutoSize = true, Location = new Point(100, 48) };
            lblLegendSheet = new Label { Name = "lblLegendSheet", Text = "Sheet", AutoSize = true, Font = bold, Location = new Point(8, 64) };
            lblSheet = new Label { Name = "lblSheet", AutoSize = true, Location = new Point(100, 64) };

            lblGas = new Label { Name = "lblGas", Text = "Gas", AutoSize = true, Location = new Point(6, 22) };
            cbxGas = new ComboBox { Name = "cbxGas", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(40, 18), Size = new Size(160, 21) };
            btnUncertainties = new Button { Name = "btnUncertainties", Text = "Uncertainties", Location = new Point(210, 17), Size = new Size(110, 23) };
            btnDelSelRows = new Button { Name = "btnDelSelRows", Text = "Delete selected rows", Location = new Point(326, 17), Size = new Size(130, 23) };
            btnRowSave = new Button { Name = "btnRowSave", Text = "Save", Location = new Point(462, 17), Size = new Size(75, 23), Visible = false };
            grid = new UltraGrid { Name = "grid",
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                Location = new Point(6, 46), Size = new Size(822, 254) };
            grid.InitializeLayout += grid_InitializeLayout;
            grid.InitializeRow += grid_InitializeRow;
            cbxGas.SelectionChangeCommitted += cbxGas_SelectionChangeCommitted;

            gbxData.Controls.AddRange(new Control[] { lblGas, cbxGas, btnUncertainties, btnDelSelRows, btnRowSave, grid });
            gbxWorksheet.Controls.AddRange(new Control[] { lblLegendSector, lblSector, lblLegendCategory, lblCategory,
                lblLegendSubcategory, lblSubCategory, lblLegendSheet, lblSheet, gbxData });
            Name = GetType().Name;
            Load += uc_Load;
        }

        #endregion

        #region IWorksheetUC

        /// <summary>
        /// True from the start of OnUCActivate until its LoadData has returned; the event
        /// constructor starts it as false.
        /// </summary>
        public bool Initialization { get; set; }

        public UltraGrid Grid { get { return grid; } }

        public Button BtnRowSave { get { return btnRowSave; } }

        public Button BtnDelRows { get { return btnDelSelRows; } }

        public Button BtnUncertainties { get { return btnUncertainties; } }

        /// <summary>
        /// getText reads through this without a null check, so it must be assigned before any text
        /// is fetched or OnUCActivate runs; only changeStaticTexts tolerates null.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector { get { return lblSector.Text; } }

        public string Category
        {
            get { return lblCategory.Text; }
            // The setter trims, so "  A  " is shown as "A"; a null value throws on Trim.
            set { lblCategory.Text = value.Trim(); }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        public string Sheet { get { return lblSheet.Text; } }

        /// <summary>
        /// Shows the category's name (as ucTP3BAET does), fills the gas list of the category,
        /// announces the selected gas and loads the rows.
        /// </summary>
        public virtual void OnUCActivate()
        {
            Initialization = true;
            Category = ShrItems.IpccCategory.GetCategoryName();
            cbxGas.Items.Clear();
            if (Data4UC.MngGas != null)
            {
                Data4UC.MngGas.LoopAndExecute("IpccCodeWS", new Action<Gas>((Gas gas) => { cbxGas.Items.Add(gas); }),
                    new IpccWsIndex(ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet));
            }
            cbxGas.DisplayMember = "FullName";
            if (cbxGas.Items.Count > 0)
                cbxGas.SelectedItem = cbxGas.Items[0];
            raiseSelectedGasChanged(SelectedGas);

            LoadData();
            Initialization = false;
        }

        public virtual void OnUCDeactivate()
        {
            // After this the view no longer follows colour or language changes, even if it is
            // activated again.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        #region IGasControl

        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas { get { return (Gas)cbxGas.SelectedItem; } }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Copying the delegate to a local means the null check and the call use the same
            // instance, even if a handler is removed in between.
            EventHandler<GasArgs> handler = SelectedGasChanged;
            if (handler != null)
                handler.Invoke(this, new GasArgs() { SelectedGas = gas });
        }

        /// <summary>
        /// Fires only for user choices, not for the SelectedItem set in OnUCActivate. The gas is
        /// announced before LoadData, so listeners see it before the rows reload.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas = cbxGas.SelectedItem as Gas;
            if (gas == null) return;
            raiseSelectedGasChanged(gas);
            LoadData();
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Binds the grid to the worksheet's table.
        /// </summary>
        protected virtual void LoadData()
        {
            // When a calculation type box exists, its items are rebuilt for the selected gas and
            // the type stored for the current inventory, category, sheet and gas is preselected;
            // with no gas selected, CO2 is used.
            if (cbxCalcType != null)
            {
                int gasId = SelectedGas == null ? GasId.CO2 : SelectedGas.Id;
                cbxCalcType.Items.Clear();
                Managers.MngExtendedCalcType.FillCalculationType(type => cbxCalcType.Items.Add(type), ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet, gasId);
                cbxCalcType.SelectedItem = Managers.MngExtendedCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet, gasId);
            }
            Data4UC.FillData(this);
        }

        private ComboBox cbxCalcType;

        /// <summary>
        /// Adds the box of the calculation type of the chosen gas (e.g. amount of waste as a whole or by its
        /// components), which the worksheet keeps per inventory; a sheet that has one calls it in its constructor.
        /// </summary>
        protected void AddCalculationTypeBox()
        {
            cbxCalcType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(560, 18), Size = new Size(250, 21) };
            gbxData.Controls.Add(cbxCalcType);
            // A user choice is stored for the inventory first. LoadData then refills the list and
            // reselects the stored type.
            cbxCalcType.SelectionChangeCommitted += (sender, e) =>
            {
                Managers.MngExtendedCalcType.UpdateSelectedCalculationType(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode,
                    ShrItems.Worksheet, SelectedGas == null ? GasId.CO2 : SelectedGas.Id, (CalculationType)cbxCalcType.SelectedItem);
                LoadData();
            };
        }

        /// <summary>
        /// Whether the user adds and deletes rows; false for sheets whose rows follow other sheets.
        /// </summary>
        protected virtual bool AllowRowEdit { get { return true; } }

        /// <summary>
        /// Lays out the columns of the first band.
        /// </summary>
        protected virtual void LayoutBand(UltraGridBand band)
        {
        }

        #endregion

        #region Grid

        /// <summary>
        /// Row editing follows AllowRowEdit: true gives a fixed add row on top and allows deletion,
        /// false allows neither.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            UltraGridLayout layout = e.Layout;
            layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            layout.Override.AllowAddNew = AllowRowEdit ? AllowAddNew.FixedAddRowOnTop : AllowAddNew.No;
            layout.Override.AllowDelete = AllowRowEdit ? DefaultableBoolean.True : DefaultableBoolean.False;
            layout.Override.RowSizing = RowSizing.AutoFree;
            layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            layout.Override.WrapHeaderText = DefaultableBoolean.True;
            layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            UltraGridBand band = layout.Bands[0];
            // Each listed column is hidden only if the table has it, so tables that lack some of
            // these keys are unaffected.
            foreach (string key in new string[] { "record_id", "inventory_id", "country_code", "ipcc_code", "gas_id", "a_nk", "e_nk", "q_nk", "documentation" })
                if (band.Columns.Exists(key))
                    band.Columns[key].Hidden = true;

            // The view's layout runs after the hiding and before the action buttons and style are
            // applied.
            LayoutBand(band);
            if (band.Columns.Exists("documentation"))
                UltraUtilities.CreateActionButtons(band.Columns);
            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = e.Row.ListObject as DataRowView;
            // Only rows bound to a DataRowView that have both a_nk and e_nk cells are marked. A
            // DBNull or non-string value reaches SetNKAndErrorToRow as null through the as cast.
            if (drv != null && e.Row.Cells.Exists("a_nk") && e.Row.Cells.Exists("e_nk"))
                UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);
        }

        /// <summary>
        /// Shows a data column with a caption; a read-only column is grey.
        /// </summary>
        protected static UltraGridColumn ShowColumn(UltraGridBand band, string key, string caption, bool editable)
        {
            UltraGridColumn column = band.Columns[key];
            column.Header.Caption = caption;
            // Numeric columns are right aligned and others left aligned. Only editable numeric
            // columns get a minimum of 0; read-only columns get NoEdit instead and no lower bound.
            column.CellAppearance.TextHAlign = Utilities.IsNumeric(column.DataType) ? HAlign.Right : HAlign.Left;
            if (!editable)
            {
                column.CellActivation = Activation.NoEdit;
                column.CellAppearance.BackColor = Color.LightGray;
            }
            else if (Utilities.IsNumeric(column.DataType))
            {
                column.MinValue = 0;
            }
            return column;
        }

        /// <summary>
        /// Adds a computed (green) column with a same-row formula and, if asked, its total.
        /// </summary>
        protected static UltraGridColumn AddFormulaColumn(UltraGridBand band, string key, string caption, string formula, bool summary)
        {
            // An existing column with this key is reused, otherwise an unbound one is added, so a
            // repeated layout does not duplicate it. The sum_ summary is likewise added only when
            // missing. For example, "[captured] + [reduced]" gives 4.5 for 3 and 1.5.
            UltraGridColumn column = band.Columns.Exists(key) ? band.Columns[key] : band.Columns.Add(key);
            column.Header.Caption = caption;
            column.DataType = typeof(double);
            column.Formula = formula;
            column.CellActivation = Activation.NoEdit;
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.Tag = UltraUtilities.ColumnTag.total;
            if (summary && !band.Summaries.Exists("sum_" + key))
                band.Summaries.Add("sum_" + key, SummaryType.Sum, column, SummaryPosition.UseSummaryPositionColumn);
            return column;
        }

        #endregion

        #region Texts

        protected string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>
        /// Sets the texts of the frame in the current language.
        /// </summary>
        protected virtual void changeStaticTexts()
        {
            if (Data4UC == null) return;
            gbxWorksheet.Text = getText(gbxWorksheet);
            // Legend captions get a colon and a space, so a fetched "Sector" shows as "Sector: ".
            // lblSector and lblSheet keep their constructor texts.
            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = getText(btnDelSelRows);
            lblGas.Text = getText(NeutralTextId.Gas);
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            // Only a grid that is already bound is reloaded, so a view never activated does no
            // data work on a language change.
            if (grid.DataSource != null)
                LoadData();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            UltraUtilities.ApplyStyle2Grid(grid, e);
        }

        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        #endregion

        /// <summary>
        /// Manipulate UC controls according to user management rights.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
            btnDelSelRows.Enabled = enabled;
        }
    }
}
