/*
 * A Windows Forms user control that shows one biomass-burning worksheet as an editable grid of
 * records, each with a description, an amount, a burning type, an emission factor and a computed
 * emissions value. OnUCActivate binds the emission-factor table, loads the burning-type table from
 * the "worksheet_3C1_1" worksheet and fills the gas combo with the gases indexed for the current
 * IPCC code and worksheet. It then calls the gas selection handler directly; that handler filters
 * the emission-factor dropdown, raises SelectedGasChanged and asks Data4UC to fill the grid. Grid
 * layout, captions and row states are set in the grid's InitializeLayout and InitializeRow
 * handlers, with texts looked up through Data4UC. Language and colour-scheme changes arrive
 * through the event distributor, which is subscribed in the constructor and unsubscribed in
 * OnUCDeactivate.
 */
using System.Windows.Forms;
using System.Data;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using System.Drawing;
using System;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

namespace PRILANIX
{
    /// <summary>
    /// class for 3C1.3
    /// </summary>
    public partial class ucTP3C1_3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        /// <summary>
        /// Supplies tables, worksheets, the gas manager, localized texts and grid filling; it must
        /// be assigned before Load, OnUCActivate or any getText call, because all of them
        /// dereference it.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// grid EF connection field
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Used as the value list of the grid's burning_type_id column; its rows come from the
        /// worksheet_3C1_1 worksheet during activation.
        /// </summary>
        private UltraDropDown uddBurningType;
        /// <summary>
        /// Set to true for the duration of OnUCActivate and back to false at its end.
        /// </summary>
        private bool initialization;
        #endregion

        #region Properties

        /// <summary>
        /// worksheet common items
        /// </summary>
        private SharedItems ShrItems
        {
            // Assigned the SharedItems singleton in the constructor; it provides the current IPCC
            // category and worksheet used to pick gases.
            get;
            set;
        }

        /// <summary>
        /// Source of the colour-scheme and language events this control listens to.
        /// </summary>
        private IEventDistributor EventDistributor
        {
            get;
            set;
        }


        /// <summary>
        /// Lets outside code tell whether the grid is being refilled by OnUCActivate rather than
        /// edited by the user.
        /// </summary>
        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// grid access
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3C1_3; }
        }
        
        /// <summary>
        /// Save button access
        /// </summary>
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Delete button access
        /// </summary>
        public Button BtnDelRows
        {
            get { return btnDelSelRows; }
        }

        /// <summary>
        /// uncertainties button access
        /// </summary>
        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Must also implement IData4UC, because both getText overloads cast it to that interface.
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
            // The value is trimmed, so it must not be null.
            set { this.lblCategory.Text = value.Trim(); }
        }
        

        public string Sheet
        {
            get { return lblSheet.Text; }
        }
        

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            // Trimmed like Category, so a null value is not accepted.
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// emission factors drop down
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return emissionFactors; }
            set { emissionFactors = value; }
        }


        public UltraDropDown UddBurningType
        {
            get { return uddBurningType; }
            set { uddBurningType = value; }
        }


        private string Remark
        {
            // Each of these text properties looks the text up again on every read, so captions
            // built from them follow the current language without any cache to refresh.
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

        private string Equation
        {
            get { return getText(652); }
        }

        private string LandUseCategory
        {
            get { return getText(653); }
        }

        private string Description
        {
            get { return getText(542); }
        }

        private string Amount
        {
            // Builds a two-line caption: the localized label ({1}), a line break ({0}), then the
            // unit "(kg dm)".
            get { return string.Format("{1}{0}(kg dm)", System.Environment.NewLine, getText(1715)); }
        }

        private string EmissionFactor
        {
            // Same two-line pattern as Amount, with the emission-factor unit in grams of gas per
            // kilogram of dry matter burnt.
            get { return string.Format("{1}{0}(g GHG / (kg dm burnt))", System.Environment.NewLine, getText(220)); }
        }

        private string Emissions
        {
            // Both the label and the unit prefix before " GHG" are localized, so the whole caption
            // changes with the language.
            get { return string.Format("{1}{0}({2} GHG)", System.Environment.NewLine, getText(838), getText(261)); }
        }

        private string BurningType
        {
            get { return getText(922); }
        }
        
        #endregion


        #region Constructors

        /// <summary>
        /// Only wires up shared state and listeners; the dropdowns get data later, in OnUCActivate.
        /// </summary>
        public ucTP3C1_3(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            
            //worksheet common-part access
            ShrItems = SharedItems.Instance;

            // Starts outside activation; OnUCActivate turns the flag on while it runs.
            initialization = false;

            this.EventDistributor = eventDistributor;

            // The emission-factor dropdown is created in code rather than in the designer; its
            // layout handler is empty, so its captions are set only by changeDynamicTexts.
            this.EmissionFactors = new UltraDropDown();
            this.EmissionFactors.InitializeLayout += EmissionFactors_InitializeLayout;

            // The layout handler below runs when a data source is bound to this dropdown in
            // OnUCActivate.
            this.UddBurningType = new UltraDropDown();
            this.UddBurningType.InitializeLayout += UddBurningType_InitializeLayout;

            //shared listeners
            this.EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            // These subscriptions are removed again by OnUCDeactivate.
            this.EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        #endregion
        
        #region Execution methods

        /// <summary>
        /// initializes band 0 (data band) of the burning type combo
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        void UddBurningType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Cells of the grid's burning_type_id column store the id and display the burning_type
            // text.
            this.UddBurningType.DisplayMember = "burning_type";
            this.UddBurningType.ValueMember = "burning_type_id";

            // Rows grow to fit wrapped text and columns size to their content instead of being
            // stretched to the dropdown width.
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            // Expects the bound table to contain burning_type_id and burning_type columns; the id
            // stays hidden and the name wraps within 120 pixels.
            e.Layout.Bands[0].Columns["burning_type_id"].Hidden = true;
            e.Layout.Bands[0].Columns["burning_type"].Width = 120;
            e.Layout.Bands[0].Columns["burning_type"].CellMultiLine = DefaultableBoolean.True;
            //text in column captions
            setBurningTypeColumnTexts(UddBurningType.DisplayLayout.Bands[0].Columns);

            // A null event argument makes the shared helper apply the style without a
            // scheme-change event.
            UltraUtilities.ApplyStyle2Grid(this.UddBurningType, null);
        }


        /// <summary>
        /// initializes band 0 (data band) of the EF combo
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
        }


        /// <summary>
        /// changes static texts in the current language...
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static control texts are updated before the grid and dropdown captions.
            changeStaticTexts();
            changeDynamicTexts();
        }


        /// <summary>
        /// Colour scheme changed event handler.
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Restyles the grid and then every column whose value list is itself a grid, such as
            // the burning-type dropdown bound to burning_type_id.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
                foreach (UltraGridColumn c in this.Grid.DisplayLayout.Bands[0].Columns)
                {
                    if (c.ValueList != null && c.ValueList is UltraGridBase)
                    {
                        UltraUtilities.ApplyStyle2Grid((UltraGridBase)c.ValueList, e);
                    }
                }
            }
        }


        /// <summary>
        /// Fills grid with saved data + eventually default data 
        /// is machted with worksheet and is performed for the UC (GasControl) behaviour
        /// </summary>
        public void OnUCActivate()
        {
            // Kept true until the end so other code can see that the grid is being refilled by
            // activation.
            initialization = true;

            // The land-type conversion data is filled only when it is empty, so repeated
            // activations do not refill it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Clears the previous binding before binding the fresh emission-factor table.
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            // If this worksheet is missing or of another type, the burning-type dropdown keeps
            // whatever data source it had before.
            ws3C1_1 ws = Data4UC.GetWorksheet("worksheet_3C1_1") as ws3C1_1;

            if (ws != null)
            {
                UddBurningType.DataSource = null;
                UddBurningType.DataSource = ws.GetBurningTypeTable();
            }


            // Collects every gas whose IpccCodeWS index matches the current IPCC code and
            // worksheet; the order of the combo is the order the manager visits them.
            BindingSource bs = new BindingSource();

            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas)
            {
                bs.Add(gas);

            }, new IpccWsIndex(ShrItems.IpccCategory.IpccCode, ShrItems.Worksheet));

            // Binding a new source selects its first gas, and the combo shows each gas by its
            // FullName.
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";

            // SelectionChangeCommitted fires only for user choices, so it is called directly to
            // apply the first gas: filter the dropdown, notify listeners and fill the grid.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());


            
            // Reached only if every step above returns normally.
            initialization = false;


        }


        /// <summary>
        /// UC Deactivation;
        /// </summary>
        public void OnUCDeactivate()
        {
            //UnAssign listeners
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // Mirrors the two subscriptions made in the constructor.
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }


        /// <summary>
        /// Loads grid columns - data columns have no fixed index
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            //when cell value is marked as invalid, X icon appears
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;

            // A fixed add-row at the top lets the user append records; deleting rows is also
            // allowed.
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Column headers are hidden, so the only visible captions are those of the two levels
            // of groups defined below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            //groups definition
            e.Layout.Bands[0].Groups.Add("grpDescription1", this.Description);
            // Each first-level group carries the localized caption with units; a second-level
            // child group below it carries the short symbol (A, BT, EF) or the formula.
            e.Layout.Bands[0].Groups.Add("grpAmount1", this.Amount);
            e.Layout.Bands[0].Groups.Add("grpBT1", this.BurningType);
            e.Layout.Bands[0].Groups.Add("grpEF1", this.EmissionFactor);
            e.Layout.Bands[0].Groups.Add("grpEmissions1", this.Emissions);
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");

            e.Layout.Bands[0].Groups.Add("grpDescription2", "");
            e.Layout.Bands[0].Groups["grpDescription2"].RowLayoutGroupInfo.ParentGroup 
                = e.Layout.Bands[0].Groups["grpDescription1"];

            e.Layout.Bands[0].Groups.Add("grpAmount2", "A");
            e.Layout.Bands[0].Groups["grpAmount2"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpAmount1"];

            e.Layout.Bands[0].Groups.Add("grpBT2", "BT");
            e.Layout.Bands[0].Groups["grpBT2"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpBT1"];

            e.Layout.Bands[0].Groups.Add("grpEF2", "EF");
            e.Layout.Bands[0].Groups["grpEF2"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpEF1"];

            // This label restates the formula set on the emissions column further down.
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "Lfire = A *  EF / 10^6");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpDoc1"];

            //grpDescription
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            // These columns stay in the data but are not shown; e_nk and a_nk are handled by the
            // NK and error helper called in grid_InitializeRow.
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            e.Layout.Bands[0].Columns["description"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpDescription2"];
            e.Layout.Bands[0].Columns["description"].CellAppearance.TextHAlign = HAlign.Left;
            // The Tag marks the column's role for the shared UltraUtilities helpers.
            e.Layout.Bands[0].Columns["description"].Tag = UltraUtilities.ColumnTag.skip;

            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpAmount2"];
            e.Layout.Bands[0].Columns["amount"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // A minimum of 0 keeps negative amounts out of the column, and ef_value below has the
            // same minimum.
            e.Layout.Bands[0].Columns["amount"].MinValue = 0;

            e.Layout.Bands[0].Columns["burning_type_id"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpBT2"];
            // The cell accepts only values from the burning-type dropdown, stored as
            // burning_type_id.
            e.Layout.Bands[0].Columns["burning_type_id"].Style = ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["burning_type_id"].ValueList = this.UddBurningType;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup
                = e.Layout.Bands[0].Groups["grpEF2"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Emissions is an unbound column added at layout time and is never written to the data
            // table; its values come only from the formula.
            UltraGridColumn col = e.Layout.Bands[0].Columns.Add("emissions");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Tag = UltraUtilities.ColumnTag.total;
            // Example: amount 2000 kg dm with ef_value 500 g/kg gives 2000 * 500 / 1000000 = 1.
            col.Formula = "([amount] * [ef_value]) / 1000000";

            //Action buttons
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc2"]);
            // CreateActionButtons places the action buttons in grpDoc2; the documentation column
            // itself stays hidden.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer totals are kept for the amount and emissions columns only, each shown under
            // its own column.
            e.Layout.Bands[0].Summaries.Add("sumAmount", SummaryType.Sum, e.Layout.Bands[0].Columns["amount"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            // The footer caption is the localized text looked up for the grid control.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);


            // Gives the top description group a 60-pixel label and its child a 30-pixel one; width
            // 0 leaves the width unchanged.
            e.Layout.Bands[0].Groups["grpDescription1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 60);
            e.Layout.Bands[0].Groups["grpDescription2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 30);
        }


        /// <summary>
        /// row initialization - sets NK and error state of the row
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Assumes the grid is bound to a DataView, so each list object is a DataRowView that
            // exposes its DataRow.
            DataRowView rw = (DataRowView)e.Row.ListObject;

            // Passes empty strings for the two text arguments of the shared helper.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, rw.Row, "", "");
        }


        /// <summary>
        /// checks the description for duplicity before leaving edit mode
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">event args</param>
        private void grid3C1_3_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit restores the old value, so there is nothing to check.
            if (e.CancellingEditOperation)
            {
                return;
            }

            // Only the description column is checked for duplicate values; other columns leave
            // edit mode freely.
            if (Grid.ActiveCell.Column.Key == "description")
            {
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
            }
        }




        /// <summary>
        /// Looks up localized text by numeric id; a Data4UC that does not implement IData4UC makes
        /// the cast throw.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }


        /// <summary>
        /// gets the text for specified control
        /// </summary>
        /// <param name="ctrl">the control to get the text for</param>
        /// <returns>the localized text</returns>
        private string getText(Control ctrl)
        {
            // Same lookup, keyed by the control itself instead of an id.
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        
        /// <summary>
        /// enables/disables the save button
        /// </summary>
        /// <param name="enabled">true to enable</param>
        public void SetControls(bool enabled)
        {
            // Only the save button is toggled; the delete button is left as it is.
            btnRowSave.Enabled = enabled;
        }


        /// <summary>
        /// Runs on Load and on every language change; legend labels get a trailing ": " after the
        /// looked-up text.
        /// </summary>
        private void changeStaticTexts()
        {
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));
            this.gbxData.Text = getText(this.gbxData);
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            this.btnDelSelRows.Text = getText(this.btnDelSelRows);
            this.btnRowSave.Text = getText(this.btnRowSave);
            this.btnLandTypeManager.Text = getText(671);
            this.lblGas.Text = getText(247);
            this.btnTSEntry.Text = getText(1242);

            // Builds the sheet caption from three looked-up texts around the fixed numbers "3" and
            // "3".
            this.lblSheet.Text = string.Format("{0} 3 {1} 3 - {2}", getText(170),  getText(1647), getText(1659));
        }

        
        /// <summary>
        /// Every step is guarded because the grid and dropdowns may not have a layout, bands or
        /// columns yet, for example before their first data binding.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                //headers - column groups
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null
                    && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Only the groups that carry localized captions are updated here.
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                //data
                if (this.Grid.Rows != null
                    && this.Grid.Rows.Count > 0)
                {
                    // Reloads row data so the displayed cell values are refreshed after a language
                    // change.
                    this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                //summaries
                if (this.Grid.DisplayLayout != null
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    // Rebuilds the footer caption in the new language.
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
                }
            }

            //EF combo
            if (this.EmissionFactors.DisplayLayout != null
                && this.EmissionFactors.DisplayLayout.Bands != null
                && this.EmissionFactors.DisplayLayout.Bands.Count > 0
                && this.EmissionFactors.DisplayLayout.Bands[0].Columns != null
                && this.EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                // Captions for the category, ef_value and remark columns can be set only after the
                // dropdown has been bound and has columns.
                setEFColumnTexts(this.EmissionFactors.DisplayLayout.Bands[0].Columns);
            }

            if (this.UddBurningType.DisplayLayout != null
                && this.UddBurningType.DisplayLayout.Bands != null
                && this.UddBurningType.DisplayLayout.Bands.Count > 0
                && this.UddBurningType.DisplayLayout.Bands[0].Columns != null
                && this.UddBurningType.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setBurningTypeColumnTexts(this.UddBurningType.DisplayLayout.Bands[0].Columns);
            }
        }


        /// <summary>
        /// Updates four of the first-level captions; grpDescription1 keeps the caption it got at
        /// layout time.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpAmount1"].Header.Caption = this.Amount;
            gc["grpBT1"].Header.Caption = this.BurningType;
            gc["grpEF1"].Header.Caption = this.EmissionFactor;
            gc["grpEmissions1"].Header.Caption = this.Emissions;
        }


        private void setEFColumnTexts(ColumnsCollection cc)
        {
            // The category caption is looked up by id; the other two reuse the control's text
            // properties.
            cc["category"].Header.Caption = getText(168);
            cc["ef_value"].Header.Caption = this.EmissionFactor;
            cc["remark"].Header.Caption = this.Remark;
        }


        private void setBurningTypeColumnTexts(ColumnsCollection cc)
        {
            // Called both from the dropdown's layout handler and after language changes.
            cc["burning_type"].Header.Caption = this.BurningType;
        }


        private void uc_Load(object sender, EventArgs e)
        {
            // Only the static texts are set here; the grid captions are set when its layout is
            // initialized.
            changeStaticTexts();
        }


        #endregion


        #region IGasControl Members

        /// <summary>
        /// Raised with the newly chosen gas before the grid is refilled for it.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            // Returns null when the combo has no selected item, for example when no gas matched.
            get { return (Gas)cbxGas.SelectedItem; }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Skips raising when no handler is attached.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }


        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas;

            // With no ValueMember set, SelectedValue is the selected Gas itself; a null value, as
            // with an empty gas list, stops the handler before any filtering or filling.
            if ((gas = (Gas)cbxGas.SelectedValue) == null)
            {
                return;
            }

            // The dropdown is filtered by gas_id only once it has a band, that is after its data
            // source has been bound.
            if (this.EmissionFactors != null
                && this.EmissionFactors.DisplayLayout != null
                && this.EmissionFactors.DisplayLayout.Bands.Count > 0)
            {
                UltraUtilities.ApplyGenericFilter(this.EmissionFactors.DisplayLayout.Bands[0], "gas_id", gas.Id, true);
            }

            // Listeners learn about the new gas before Data4UC refills the grid for it.
            raiseSelectedGasChanged(gas);
            Data4UC.FillData(this);

        }

        #endregion


        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opening the manager is handled by the main form.
            Program.MainForm.OpenLandTypeManager();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal and gets this control and the current worksheet.
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);

            // Activation runs again after the dialog closes, rebinding the dropdowns and gas list
            // and refilling the grid so entries made there become visible.
            this.OnUCActivate();
        }
    }
}
