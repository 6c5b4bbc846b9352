/*
 * Shows a one-band grid of CO2 transport, injection and storage rows, lets the user edit only the
 * row whose ipcc_code matches the shared selected category, and keeps the totals of rows 1.C.1 and
 * 1.C.2 equal to the sums of their child rows. Data4UC fills the grid, supplies every translated
 * text by numeric id and resolves the gas, so it must be assigned before the control loads or
 * binds. The grid's InitializeLayout and InitializeRow handlers set groups, captions, editability
 * and missing-value errors, while AfterCellUpdate and AfterRowCancelUpdate trigger the re-summing.
 * Colour and language changes arrive as events from the distributor, subscribed in the constructor
 * and removed in OnUCDeactivate.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events.Args;
using PRILANIX.Properties;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;


namespace PRILANIX
{
    public partial class ucTP1C : UserControl, IWorksheetUC, IFormWorksheetUC, IMultiCategoryUC, IGasControl
    {
        /// <summary>
        /// Backing field for Data4UC; getText and SelectedGas dereference it, so it must be
        /// assigned before ucTP1C_Load or grid layout runs.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set to true only while OnUCActivate raises SelectedGasChanged, so listeners can tell
        /// that this raise is part of activation and not a user change.
        /// </summary>
        private bool initialization;

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }
        private SharedItems ShrItems { get; set; }

        #region Constructor and event handler methods
        /// <summary>
        /// Wires the designer controls, then subscribes to colour and language events; those
        /// subscriptions stay active until OnUCDeactivate removes them.
        /// </summary>
        public ucTP1C(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

            //
            // Adding an event handlers
            //
            EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);

            this.Initialization = false;

            // Caches the shared singleton; its IpccCategory.IpccCode decides which grid row is
            // activated and editable.
            ShrItems = SharedItems.Instance;
        }

        /// <summary>
        /// Static labels and grid headers are both re-read, because captions set in
        /// InitializeLayout would otherwise keep the old language.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// The style is applied only when the grid exists; the event args carry the new scheme,
        /// unlike the null passed during layout.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            //
            // Coloring the grid
            //
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        /// <summary>
        /// Raises the gas change with Initialization true, resets the flag, and only then asks
        /// Data4UC to refill the grid, so the refill is not treated as activation.
        /// </summary>
        public void OnUCActivate()
        {
            //
            // To avoid the handling on a changed event at the news initializing
            //
            this.Initialization = true;

            // SelectedGas always resolves CO2, so every activation reports the same gas.
            raiseSelectedGasChanged(new GasArgs() { SelectedGas = this.SelectedGas });

            this.Initialization = false;

            // 
            // Refreshing on possibly changes in Data4UC
            // 
            this.Data4UC.FillData(this);
        }

        /// <summary>
        /// Removal works because a new delegate to the same instance method compares equal to the
        /// one added in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            //
            // Removing event handlers
            //
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }
        #endregion

        #region Public props
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        public UltraGrid Grid
        {
            get { return grid1C; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Always null: this worksheet has no delete button, so callers get null.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        /// <summary>
        /// Always null: uncertainties are edited through the grid's button column, not a separate
        /// button.
        /// </summary>
        public Button BtnUncertainties
        {
            get { return null; }
        }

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
            // Trims surrounding whitespace before display; a null value makes Trim throw
            // NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Single-category sheet: the getter always returns empty and the setter discards the
        /// value.
        /// </summary>
        public string SubCategory
        {
            get { return string.Empty; }
            set { }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        /// <summary>
        /// Appends the unit to translated text 270, for example "Activity" becomes "Activity (Gg)".
        /// </summary>
        private string GrpActivityGg
        {
            get { return string.Format("{0} (Gg)", getText(270)); }
        }

        private string GrpCategory
        {
            get { return getText(168); }
        }

        private string AnnualMassOfCO2Transported
        {
            get { return getText(276); }
        }

        private string AnnualMassOfCO2Injected
        {
            get { return getText(277); }
        }

        private string AnnualMassOfFugitiveCO2
        {
            get { return getText(278); }
        }

        private string TextInBracket
        {
            get { return getText(279); }
        }

        private string Remark
        {
            get { return getText(144); }
        }

        private string NK
        {
            get { return getText(202); }
        }

        private string MissingValue
        {
            get { return getText(166); }
        }

        private string NotEstimated
        {
            get { return getText(214); }
        }

        private string Uncertainties
        {
            get { return getText(174); }
        }

        /// <summary>
        /// Builds a three-line header: the column letter, the translated text and the unit,
        /// separated by Environment.NewLine.
        /// </summary>
        private string A_MethanCombusted
        {
            get { return string.Format("A{0}{1}{0}(m3)", Environment.NewLine, getText(249)); }
        }

        private string B_ConversionFactor
        {
            get { return string.Format("B{0}{1}{0}(Gg CH4/m3)", Environment.NewLine, getText(218)); }
        }

        private string C_MassFactor
        {
            get { return string.Format("C{0}{1}", Environment.NewLine, getText(250)); }
        }

        /// <summary>
        /// Adds a fourth header line with the formula, so the text reads D, the translation, (Gg
        /// CO2) and D=A*B*C on separate lines.
        /// </summary>
        private string D_Emissions_CO2
        {
            get { return string.Format("D{0}{1}{0}(Gg CO2){0}D=A*B*C", Environment.NewLine, getText(163)); }
        }

        private string IncludedElsewhere
        {
            get { return getText(237); }
        }

        private string Confidential
        {
            get { return getText(238); }
        }

        private string NotOccuring
        {
            get { return getText(239); }
        }
        #endregion

        #region Grid event handlers
        /// <summary>
        /// The hidden documentation column holds no summed quantity, so edits to it skip
        /// recalculation.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "documentation")
            {
                return; 
            }

            recalculateValues(e.Cell);
        }
        
        /// <summary>
        /// After a cancelled edit the restored child values must be re-summed; only transported and
        /// fugitive are handled because injected is never aggregated.
        /// </summary>
        private void grid1C_AfterRowCancelUpdate(object sender, RowEventArgs e)
        {
            recalculateValues(e.Row.Cells["transported"]);
            recalculateValues(e.Row.Cells["fugitive"]);
        }

        /// <summary>
        /// Finds the aggregate row for the edited cell, sums the same column over every
        /// non-aggregated row whose ipcc_code starts with the aggregate's code, and stores the sum
        /// in the aggregate's DataRow. Example: editing fugitive on 1.C.1.b to 3 with 1.C.1.a at 2
        /// and 1.C.1.c empty gives 1.C.1 a total of 5, while 1.C.2.a is excluded because its prefix
        /// "1.C.2" differs.
        /// </summary>
        private void recalculateValues(UltraGridCell cell)
        {
            DataRowView cellDrv = null;

            UltraGridRow ugr = getAggregatedRow(cell);

            if (ugr == null)
            {
                return;
            }

            cellDrv = (DataRowView)ugr.ListObject;

            double totSum = 0;

            foreach (UltraGridRow ugrChild in this.Grid.Rows)
            {
                // Rows flagged as aggregates contribute nothing, so one total is never added into
                // another.
                if ((string)ugrChild.Cells["aggregated"].Value == "Y")
                {
                    continue;
                }

                // Compares the child's code cut to the aggregate code's length; a non-aggregated
                // code shorter than the aggregate code makes Substring throw
                // ArgumentOutOfRangeException.
                if (((string)ugrChild.Cells["ipcc_code"].Value).Substring(0, ((string)ugr.Cells["ipcc_code"].Value).Length) == (string)ugr.Cells["ipcc_code"].Value)
                {
                    // Empty or unconvertible cells count as 0 through the default argument, so a
                    // missing child value still yields a total.
                    totSum += Utilities.Convert2DoubleOrDefault(ugrChild.Cells[cell.Column.Key].Value, 0);
                }
            }

            // The total overwrites the previous value, so repeated recalculation gives the same
            // result.
            cellDrv.Row[cell.Column.Key] = totSum;
        }

        /// <summary>
        /// Maps the edited cell's row code to its parent row: 1.C.1.a–c go to 1.C.1, and 1.C.2.a–b
        /// go to 1.C.2 except for transported. Null means there is nothing to re-sum.
        /// </summary>
        private UltraGridRow getAggregatedRow(UltraGridCell cell)
        {
            if (cell.Column.Key == "injected")
            {
                // Injected values are never totalled, whichever row they are in.
                return null; 
            }

            string aggCode = "";

            switch ((string)cell.Row.Cells["ipcc_code"].Value)
            {
                case "1.C.1.a":
                case "1.C.1.b":
                case "1.C.1.c":
                    aggCode = "1.C.1";
                    break;

                case "1.C.2.a":
                case "1.C.2.b":
                    aggCode = "1.C.2";
                    // Transported is not summed into 1.C.2, since its child rows keep that cell
                    // disabled.
                    if (cell.Column.Key == "transported")
                    {
                        return null;
                    }
                    break;
            }
            
            // For any other code aggCode stays empty, so the loop matches only a row whose
            // ipcc_code is empty; if none exists the result is null.
            foreach (UltraGridRow ugrChild in this.Grid.Rows)
            {
                if ((string)ugrChild.Cells["ipcc_code"].Value == aggCode)
                {
                    return ugrChild;
                }
            }

            return null;
        }
        #endregion

        #region Grid initializing
        /// <summary>
        /// Runs when the grid binds: it sets general behaviour, builds three column groups, hides
        /// key and bookkeeping columns, adds the uncertainty button column and action buttons, sets
        /// captions and style, and finally activates the row of the shared category.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.HeaderAppearance.TextVAlign = VAlign.Top;
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

            // Rows come only from the bound data; the user can neither add nor delete them.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;

            //
            //  Defining Groups
            //
            e.Layout.Bands[0].Groups.Add("grpCategory", "");
            // Only the activity group gets a caption; the category and dummy groups keep empty
            // headers.
            e.Layout.Bands[0].Groups.Add("grpActivity", this.GrpActivityGg);
            e.Layout.Bands[0].Groups.Add("grpDummy", "");

            //
            //  Settings for columns
            //
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["aggregated"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            e.Layout.Bands[0].Columns["ipcc_level"].Hidden = true;

            e.Layout.Bands[0].Columns["category"].Group = e.Layout.Bands[0].Groups["grpCategory"];
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["category"].Width = 170;

            e.Layout.Bands[0].Columns["transported"].Group = e.Layout.Bands[0].Groups["grpActivity"];
            e.Layout.Bands[0].Columns["transported"].CellAppearance.TextHAlign = HAlign.Right;
            // Sets a lower bound of zero on the entered mass, and likewise on injected and
            // fugitive.
            e.Layout.Bands[0].Columns["transported"].MinValue = 0;

            e.Layout.Bands[0].Columns["injected"].Group = e.Layout.Bands[0].Groups["grpActivity"];
            e.Layout.Bands[0].Columns["injected"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["injected"].MinValue = 0;

            e.Layout.Bands[0].Columns["fugitive"].Group = e.Layout.Bands[0].Groups["grpDummy"];
            e.Layout.Bands[0].Columns["fugitive"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["fugitive"].MinValue = 0;

            // Adds an unbound button column; grid_InitializeRow and setGridColumnsText both read
            // "uncertainty", so they rely on this column existing.
            UltraGridColumn ugcUncertainty = e.Layout.Bands[0].Columns.Add("uncertainty", this.Uncertainties);
            ugcUncertainty.Group = e.Layout.Bands[0].Groups["grpDummy"];
            ugcUncertainty.Style = ColumnStyle.Button;
            ugcUncertainty.ButtonDisplayStyle = ButtonDisplayStyle.Always;
            ugcUncertainty.CellButtonAppearance.Image = Resources.edit;
            ugcUncertainty.CellButtonAppearance.ImageHAlign = HAlign.Center;
            ugcUncertainty.CellButtonAppearance.ImageVAlign = VAlign.Middle;

            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDummy"]);

            // Must follow the column additions above, since the caption setter indexes the
            // uncertainty column.
            setGridColumnsText(e.Layout.Bands[0].Columns);

            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Stops at the first matching row; if no row matches the shared category, nothing is
            // activated or selected.
            foreach (UltraGridRow ugrData in this.Grid.Rows)
            {
                if ((string)ugrData.Cells["ipcc_code"].Value == ShrItems.IpccCategory.IpccCode)
                {
                    ugrData.Activate();
                    ugrData.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// For each row, clears old column errors, bolds level-2 categories, greys out every row
        /// except the shared category's, then per ipcc_code leaves only the meaningful cells
        /// editable and flags empty editable cells as missing.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView cellDrv = (DataRowView)e.Row.ListObject;

            // An empty string clears the DataRow column error, so an error left from an earlier
            // empty value disappears once the value is set.
            cellDrv.Row.SetColumnError("transported", "");
            cellDrv.Row.SetColumnError("injected", "");
            cellDrv.Row.SetColumnError("fugitive", "");

            // The unboxing cast requires ipcc_level to be stored as Int16; another type throws
            // InvalidCastException.
            if ((short)e.Row.Cells["ipcc_level"].Value == 2)
            {
                e.Row.Cells["category"].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // Every row other than the shared category's row becomes read-only and grey, and the
            // method returns before any missing-value check.
            if ((string)e.Row.Cells["ipcc_code"].Value != ShrItems.IpccCategory.IpccCode)
            {
                e.Row.Cells["transported"].Activation = Activation.Disabled;
                e.Row.Cells["transported"].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells["injected"].Activation = Activation.Disabled;
                e.Row.Cells["injected"].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells["fugitive"].Activation = Activation.Disabled;
                e.Row.Cells["fugitive"].Appearance.BackColor = System.Drawing.Color.LightGray;
                e.Row.Cells["uncertainty"].Activation = Activation.NoEdit;
                e.Row.Cells["uncertainty"].Appearance.BackColor = System.Drawing.Color.LightGray;

                return;
            }

            // Codes not listed keep their default activation and get no missing-value errors.
            switch ((string)e.Row.Cells["ipcc_code"].Value)
            {
                default:
                    return;

                // Aggregate row: all three values are computed, so they are disabled, although
                // only injected is greyed here.
                case "1.C.1":
                    e.Row.Cells["transported"].Activation = Activation.Disabled;
                    e.Row.Cells["injected"].Activation = Activation.Disabled;
                    e.Row.Cells["injected"].Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Row.Cells["fugitive"].Activation = Activation.Disabled;

                    e.Row.Cells["uncertainty"].Activation = Activation.NoEdit;
                    break;

                // Aggregate row: transported and injected are greyed, and fugitive is disabled but
                // keeps its background.
                case "1.C.2":
                    e.Row.Cells["transported"].Activation = Activation.Disabled;
                    e.Row.Cells["transported"].Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Row.Cells["injected"].Activation = Activation.Disabled;
                    e.Row.Cells["injected"].Appearance.BackColor = System.Drawing.Color.LightGray;
                    e.Row.Cells["fugitive"].Activation = Activation.Disabled;

                    e.Row.Cells["uncertainty"].Activation = Activation.NoEdit;
                    break;

                // Transport categories: transported and fugitive are entered, injected does not
                // apply.
                case "1.C.1.a":
                case "1.C.1.b":
                case "1.C.1.c":
                    e.Row.Cells["injected"].Activation = Activation.Disabled;
                    e.Row.Cells["injected"].Appearance.BackColor = System.Drawing.Color.LightGray;

                    if (e.Row.Cells["transported"].Value == DBNull.Value)
                    {
                        // This literal error text is shown in place of the translated MissingValue
                        // string.
                        cellDrv.Row.SetColumnError("transported", "Missing value");
                    }

                    if (e.Row.Cells["fugitive"].Value == DBNull.Value)
                    {
                        cellDrv.Row.SetColumnError("fugitive", "Missing value");
                    }
                    break;

                // Injection, storage and 1.C.3 rows: injected and fugitive are entered,
                // transported does not apply.
                case "1.C.2.a":
                case "1.C.2.b":
                case "1.C.3":
                    e.Row.Cells["transported"].Activation = Activation.Disabled;
                    e.Row.Cells["transported"].Appearance.BackColor = System.Drawing.Color.LightGray;

                    if (e.Row.Cells["injected"].Value == DBNull.Value)
                    {
                        cellDrv.Row.SetColumnError("injected", "Missing value");
                    }

                    if (e.Row.Cells["fugitive"].Value == DBNull.Value)
                    {
                        cellDrv.Row.SetColumnError("fugitive", "Missing value");
                    }
                    break;
            }
        }
        #endregion

        #region Language feature
        /// <summary>
        /// Both overloads delegate to Data4UC, so any text lookup throws NullReferenceException
        /// while Data4UC is unassigned.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        #endregion

        #region Uncertainties
        /// <summary>
        /// Toggles only the save button, which the designer layout keeps hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        #endregion

        #region MultiCategory
        #region UCs controls

        /// <summary>
        /// Enables or disables the whole grid at once, not individual cells.
        /// </summary>
        private void setEnabledOnNK(bool enabled)
        {
            Grid.Enabled = enabled;
        }

        /// <summary>
        /// Legend labels get ": " appended to the translation, and the time-series button uses id
        /// 1242.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnRowSave.Text = getText(btnRowSave);
            lblInBrackets.Text = this.TextInBracket;

            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each step checks that bands, groups, columns or rows exist, because a language change
        /// can arrive before the grid is bound and its layout built.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Columns != null && Grid.DisplayLayout.Bands[0].Columns.Count > 0)
                {
                    setGridColumnsText(Grid.DisplayLayout.Bands[0].Columns);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Redraws rows only, so cell texts pick up the new language without reloading
                    // data.
                    Grid.Rows.Refresh(RefreshRow.RefreshDisplay);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
        }

        /// <summary>
        /// Only grpActivity carries a caption; the other groups are left blank.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpActivity"].Header.Caption = GrpActivityGg;
        }

        /// <summary>
        /// Uses the same properties as InitializeLayout, so captions match after a language switch.
        /// </summary>
        private void setGridColumnsText(ColumnsCollection cc)
        {
            cc["category"].Header.Caption = GrpCategory;
            cc["transported"].Header.Caption = AnnualMassOfCO2Transported;
            cc["injected"].Header.Caption = AnnualMassOfCO2Injected;
            cc["fugitive"].Header.Caption = AnnualMassOfFugitiveCO2;

            cc["uncertainty"].Header.Caption = this.Uncertainties;
        }
        #endregion

        #region Event definitions and raise
        public event EventHandler<MultiCategoryUCArgs> SelectedCategoryChanged;
        /// <summary>
        /// Invokes the event only when it has subscribers, avoiding a null delegate call.
        /// </summary>
        private void raiseSelectedCategoryChanged(string ipccCode)
        {
            if (SelectedCategoryChanged != null)
            {
                SelectedCategoryChanged(this, new MultiCategoryUCArgs() { IpccCode = ipccCode });
            }
        }
        #endregion
        #endregion MultiCategory

        #region ucTP1C.Events
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Same null-subscriber check as the category event; raised from OnUCActivate.
        /// </summary>
        private void raiseSelectedGasChanged(GasArgs e)
        {
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

        /// <summary>
        /// Looks up the gas by its "Formulae" value, so the result depends on MngGas holding a CO2
        /// entry.
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return Data4UC.MngGas.GetItem("Formulae", "CO2");
            }
        }
        #endregion

        /// <summary>
        /// Only static texts are set here; grid captions follow later in grid_InitializeLayout.
        /// </summary>
        private void ucTP1C_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// Opens the time-series editor modally with this control and the shared worksheet, then
        /// reactivates so the grid is refilled with any values changed in the dialog.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry ftsde = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            ftsde.ShowDialog(this);

            OnUCActivate();
        }
    }
}
