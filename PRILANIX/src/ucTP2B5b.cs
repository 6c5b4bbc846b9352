/*
 * A WinForms user control that shows one worksheet in a single-band Infragistics grid, where
 * emissions are computed from an activity value and an emission factor, and notation keys can
 * replace or lock those values. The grid's layout handler builds nested header groups and adds two
 * formula columns. The row handler sets errors, images and cell activation for each row from the
 * hidden a_nk and e_nk codes. The before-update handler blocks activity edits while a blocking key
 * is set. Every text comes through Data4UC, so it must be assigned before Load, layout or
 * activation runs. OnUCActivate raises SelectedGasChanged with Initialization true, then has
 * Data4UC fill the control.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    public partial class ucTP2B5b : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private Member Declarations

        private ITranslator trans;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// True only while the gas-change notification in OnUCActivate runs; the constructor and
        /// the end of OnUCActivate set it back to false.
        /// </summary>
        private bool initialization;

        #endregion

        #region Properties

        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        #endregion Properties

        /// <summary>
        /// eventDistributor must not be null, or the subscriptions below throw. Both handlers stay
        /// attached until OnUCDeactivate removes them.
        /// </summary>
        public ucTP2B5b(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            this.InitializeComponent();
            this.EventDistributor = eventDistributor;
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(this.OnLanguageChanged);
            this.Initialization = false;
        }

        #region Private Event Handlers

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Labels are re-read first; then headers, per-row tooltips and the footer are
            // refreshed in the new language.
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (this.Grid != null)
            {
                // Here the style is applied with the change arguments, whereas
                // grid_InitializeLayout applies it with null.
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        #endregion Private Event Handlers

        //***********************************************
        #region IUserControl Member
        //***********************************************
        public void OnUCActivate()
        {
            this.Initialization = true;

            // Gas listeners run before the data is filled, while Initialization is still true.
            this.raiseSelectedGasChanged(this.SelectedGas);

            this.Initialization = false;

            // FillData receives this control, so it can reach Grid, the buttons and the label
            // properties through the worksheet interfaces.
            this.Data4UC.FillData(this);
        }
        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal on target and
        /// method. OnUCActivate does not subscribe again, so after this the control no longer
        /// reacts to color or language changes.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(this.OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(this.OnLanguageChanged);
        }
        #endregion
        //***********************************************


        //***********************************************
        #region Public Properties
        //***********************************************
        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }
        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }
        public ITranslator Translator
        {
            get { return this.trans; }
            set { this.trans = value; }
        }
        //***********************************************
        #region IWorksheetUC Member
        //***********************************************
        public UltraGrid Grid
        {
            get { return this.grid2B5b; }
        }
        public ComboBox FuelTypes
        {
            // This sheet has no fuel type or gas combo box, so both properties return null.
            get { return null; }
        }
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
            get { return null; }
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
            // Leading and trailing spaces are dropped before display; a null value throws, because
            // Trim is called on it.
            set { this.lblCategory.Text = value.Trim(); }
            get { return this.lblCategory.Text; }
        }
        public string Sheet
        {
            get { return this.lblSheet.Text; }
        }
        public string SubCategory
        {
            set { this.lblSubCategory.Text = value.Trim(); }
            get { return this.lblSubCategory.Text; }
        }
        //***********************************************
        #endregion
        //***********************************************
        #endregion
        //**********************************************
        #region Private Propertes
        //**********************************************
        private string Remark
        {
            get { return this.getText(144); }  // Remark
        }
        private string NK
        {
            get { return this.getText(202); }  // Notation Key
        }
        private string MissingValue
        {
            get { return this.getText(166); }  // Missing Value
        }
        private string NotEstimated
        {
            get { return this.getText(214); }  // Not Estimated
        }
        private string Uncertainties
        {
            get { return this.getText(174); }  // Uncertainties
        }
        private string EmissionFactor
        {
            // With texts X for id 220, Y for 160 and Z for 334, the caption is X, then a line
            // break, then "(Y/Z)". The line break makes the grid, which wraps header text, show
            // the unit on its own line.
            get { return string.Format("{1}{0}({2}/{3})", Environment.NewLine, this.getText(220), this.getText(160), this.getText(334))  ; }  // Emission Factor
        }
        private string Emissions
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(163), this.getText(160)); }  // Emissions
        }
        private string EmissionsGg
        {
            // Only the word Emissions is translated; the unit in brackets is fixed in code.
            get { return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, this.getText(163)); }  // Emissions <Gg Co2>
        }
        private string IncludedElsewhere
        {
            get { return this.getText(237); }  // Included Elsewhere
        }
        private string Confidential
        {
            get { return this.getText(238); }  // Confidential
        }
        private string NotOccuring
        {
            get { return this.getText(239); }  // Not Occuring
        }
        private string Activity
        {
            // The same two-line pattern as Emissions: the translated name, a line break, then the
            // bracketed text for id 158.
            get { return string.Format("{1}{0}({2})", Environment.NewLine, this.getText(335), this.getText(158)); }  // Process rates
        }
        //**********************************
        #endregion
        //**********************************

        //***********************************************
        #region Event-Controlling
        //***********************************************
        private void ucTP2B5b_Load(object sender, EventArgs e)
        {
            // Grid headers are not set here; they are set when the grid raises InitializeLayout.
            this.changeStaticTexts();
        }
        //******************************************************************************************

        private void grid2B5b_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            // Edits to activity are cancelled whenever a_nk holds anything other than "" or "C",
            // that is IE or NO. The string casts throw if a_nk holds DBNull, so the column must
            // always hold a string.
            if (e.Cell.Column.Key == "activity")
            {
                if (((string)e.Cell.Row.Cells["a_nk"].Value != "") && ((string)e.Cell.Row.Cells["a_nk"].Value != "C"))
                {
                    e.Cancel = true;
                }
            }
        }
        #endregion Event-Controlling

        //***********************************************
        #region Grid-Controlling
        //***********************************************
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // styling
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            // The sheet has its one seeded row: none is added or deleted (AddRow and DeleteRow of
            // the model do nothing), consistent with BtnDelRows returning null.
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;

            // Column headers are hidden; the visible header rows come only from the nested groups
            // built below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Headers are three rows deep. Each bottom group holds one column and sits inside a
            // caption group, which sits inside a letter group. For example, emissions goes under
            // fC ("C = A * B"), under grpColC (the Emissions caption), under grpC ("C").
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // The translated captions set here are also reset by setGridHeaderTexts on a language
            // change; the letter and formula captions are never translated.
            e.Layout.Bands[0].Groups.Add("grpColA", Activity);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("grpColB", EmissionFactor);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpColC", Emissions);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpColD", EmissionsGg);
            e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("fA", " ");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups.Add("fB", " ");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
            e.Layout.Bands[0].Groups.Add("fC", "C = A * B");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
            e.Layout.Bands[0].Groups.Add("fD", "D = C / 10^3");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // Key columns stay in the data source but are not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;

            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // The activity cell gets a right-hand notation key button that opens the IE, C or NO
            // dialog in grid_Activity_NK_Click.
            EditorWithText ewt = new EditorWithText();
            EditorButton nk = new EditorButton();
            nk.Appearance.Image = Properties.Resources.NotationKey;
            nk.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ewt.ButtonsRight.Add(nk);
            e.Layout.Bands[0].Columns["activity"].Editor = ewt;
            e.Layout.Bands[0].Columns["activity"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // MinValue 0 rejects negative activity values, and the same rule is set on the
            // emission factor below.
            e.Layout.Bands[0].Columns["activity"].MinValue = 0;

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;

            // Both result columns are added by the layout rather than taken from the data source,
            // so their values come only from the formulas.
            UltraGridColumn gcEmissions = e.Layout.Bands[0].Columns.Add("emissions");
            gcEmissions.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            gcEmissions.CellAppearance.BackColor = Color.LightGreen;
            gcEmissions.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            // Example: activity 200 and ef_value 1.1 give emissions 220, and emissions_gg 220 /
            // 1000 = 0.22, which matches the "D = C / 10^3" caption.
            gcEmissions.Formula = "[activity] * [ef_value]";
            
            UltraGridColumn gcEmissionsGg = e.Layout.Bands[0].Columns.Add("emissions_gg");
            gcEmissionsGg.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            gcEmissionsGg.CellAppearance.BackColor = Color.LightGreen;
            gcEmissionsGg.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Center;
            gcEmissionsGg.Formula = "[emissions] / 1000";
            // The notation key button for the emission side sits on the emissions_gg cell, not on
            // ef_value, and opens the NE dialog.
            ewt = new EditorWithText();
            nk = new EditorButton();
            nk.Appearance.Image = Properties.Resources.NotationKey;
            nk.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            ewt.ButtonsRight.Add(nk);
            gcEmissionsGg.Editor = ewt;
            gcEmissionsGg.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // hidden fields
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // This sets the label size of the activity caption group, with a height of 100 and a
            // width of 0.
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100);
        }
        /// <summary>
        /// Each row starts again from editable, with no image, tooltip or column error. This
        /// matters because the handler runs again when rows are refreshed (changeDynamicTexts fires
        /// it), and a key removed since then must not leave a disabled cell or a stale icon.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // reset cell styling
            e.Row.Cells["activity"].Activation = Activation.AllowEdit;
            e.Row.Cells["activity"].Appearance.Image = null;
            e.Row.Cells["activity"].ToolTipText = "";
            e.Row.Cells["ef_value"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            // The row must come from a DataView or DataTable binding, or this cast throws. Column
            // errors set on the DataRow are shown in the grid because SupportDataErrorInfo is
            // RowsAndCells.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            drv.Row.SetColumnError("activity", "");
            drv.Row.SetColumnError("ef_value", "");

            string a = (string)e.Row.Cells["a_nk"].Value;
            string e_nk = (string)e.Row.Cells["e_nk"].Value;

            #region Activity_Data, Emission_Factor

            // With no key or with C, values are still expected. Activity is flagged when empty;
            // ef_value is flagged when empty only if no emission key is set. Example: a = "C",
            // activity empty and e_nk = "NE" gives an activity error, no ef_value error, and the C
            // icon; the NE block below then disables ef_value.
            if ((a == "") || (a == "C"))
            {
                if (e.Row.Cells["activity"].Value == DBNull.Value)
                {
                    drv.Row.SetColumnError("activity", this.MissingValue);
                }
                if ((e.Row.Cells["ef_value"].Value == DBNull.Value) && (e_nk == ""))
                {
                    drv.Row.SetColumnError("ef_value", this.MissingValue);
                }
                if (a == "C")   // C = Confidential
                {
                    e.Row.Cells["activity"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["activity"].ToolTipText = this.Confidential;
                }
            }
            else
            {
                if (a == "IE")   // IE = Included Elsewhere
                {
                    e.Row.Cells["activity"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["activity"].ToolTipText = this.IncludedElsewhere;
                }
                else if (a == "NO")   // NO = Not Occuring
                {
                    e.Row.Cells["activity"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["activity"].ToolTipText = this.NotOccuring;
                }
                // Any other activity key disables the factor and the result cell, but only IE and
                // NO get an icon and tooltip.
                e.Row.Cells["ef_value"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            #endregion Activity_Data, Emission_Factor

            // This check does not depend on a_nk. Picking IE or NO clears e_nk, so IE or NO
            // together with NE can only come from stored data.
            if (e_nk == "NE")   // NE = Not Estimated
            {
                e.Row.Cells["ef_value"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Appearance.Image = Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = this.NotEstimated;
            }
        }

        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Only NE is offered. OK with nothing selected clears e_nk but keeps ef_value.
            // Choosing NE clears ef_value and sets the key. Cancel leaves the row unchanged.
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("NE");
            fnk.ShowDialog(this);
            if (fnk.DialogResult == DialogResult.OK)
            {
                if (fnk.SelectedNotationKey == null)
                {
                    this.Grid.ActiveRow.Cells["e_nk"].Value = "";
                }
                else
                {
                    if (fnk.SelectedNotationKey.NotationKeyAbbreviation == "NE")
                    {
                        this.Grid.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
                        this.Grid.ActiveRow.Cells["e_nk"].Value = "NE";
                    }
                }
                // Update commits the pending cell changes of the active row to its data source.
                this.Grid.ActiveRow.Update();
            }
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Only IE, C and NO are offered. OK with nothing selected clears a_nk and keeps the
            // values.
            FormNotationKey fnk = new FormNotationKey();
            fnk.NkList.Add("IE");
            fnk.NkList.Add("C");
            fnk.NkList.Add("NO");
            fnk.ShowDialog(this);
            if (fnk.DialogResult == DialogResult.OK)
            {
                if (fnk.SelectedNotationKey == null)
                {
                    this.Grid.ActiveRow.Cells["a_nk"].Value = "";
                }
                else
                {
                    if ((fnk.SelectedNotationKey.NotationKeyAbbreviation == "IE") || (fnk.SelectedNotationKey.NotationKeyAbbreviation == "NO"))
                    {
                        // The pending edit of activity is dropped first, so text still in the
                        // editor cannot replace the null set next.
                        this.Grid.ActiveRow.Cells["activity"].CancelUpdate();
                        this.Grid.ActiveRow.Cells["activity"].Value = DBNull.Value;
                        this.Grid.ActiveRow.Cells["ef_value"].Value = DBNull.Value;
                        // IE and NO clear activity, ef_value and any emission key, and store the
                        // key. C below keeps the entered values and only sets the key.
                        this.Grid.ActiveRow.Cells["a_nk"].Value = fnk.SelectedNotationKey.NotationKeyAbbreviation;
                        this.Grid.ActiveRow.Cells["e_nk"].Value = "";
                    }
                    else if (fnk.SelectedNotationKey.NotationKeyAbbreviation == "C")
                    {
                        this.Grid.ActiveRow.Cells["a_nk"].Value = "C";
                    }
                }
                this.Grid.ActiveRow.Update();
            }
        }
        // END Activity_Data,  Emission_Factor
        //*********************************************************************
        #endregion Grid-Controlling
        //***********************************************

        public void SetControls(bool enabled)
        {
            // Only the save button is affected, and the designer leaves that button hidden.
            this.btnRowSave.Enabled = enabled;
        }

        #region Language-Methods
        /// <summary>
        /// Both overloads go through Data4UC; they throw if it has not been assigned.
        /// </summary>
        private string getText(int id)
        {
            return this.Data4UC.getText(id);
        }
        private string getText(Control ctrl)
        {
            return this.Data4UC.getText(ctrl);
        }

        private void changeStaticTexts()
        {
            // GroupBoxes
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);

            // Labels
            this.lblLegendSector.Text = string.Format("{0}: ", this.getText(this.lblLegendSector));
            // Each legend gets ": " after its translated text, in place of the designer's colon.
            this.lblLegendCategory.Text = string.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = string.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = string.Format("{0}: ", this.getText(this.lblLegendSheet));

            // Buttons
            this.btnRowSave.Text = this.getText(this.btnRowSave);
            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            // This button's text is looked up by a numeric id, not by the control.
            this.btnTSEntry.Text = this.getText(1242);    // Time Series data entry...
        }
        private void changeDynamicTexts()
        {
            if (this.Grid != null)
            {
                // Each step is guarded, because a language change can arrive before the grid has a
                // layout, groups or rows.
                if ((this.Grid.DisplayLayout != null) && (this.Grid.DisplayLayout.Bands != null) && (this.Grid.DisplayLayout.Bands.Count > 0))
                {
                    if ((this.Grid.DisplayLayout.Bands[0].Groups != null) && (this.Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                    {
                        this.setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                    }
                }
                if ((this.Grid.Rows != null) && (this.Grid.Rows.Count > 0))
                {
                    // Rerunning grid_InitializeRow reloads the row tooltips, such as Confidential,
                    // in the new language.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if ((this.Grid.DisplayLayout != null) && (this.Grid.DisplayLayout.Bands != null) && (this.Grid.DisplayLayout.Bands.Count > 0))
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
        }
        /// <summary>
        /// Only the four caption groups are retitled; the letter and formula groups keep their
        /// fixed text.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColA"].Header.Caption = this.Activity;
            gc["grpColB"].Header.Caption = this.EmissionFactor;
            gc["grpColC"].Header.Caption = this.Emissions;
            gc["grpColD"].Header.Caption = this.EmissionsGg;
        }
        #endregion Language-Methods


        #region IGasControl Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(Gas gas)
        {
            // Nothing is raised when no handler is attached.
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }

        public Gas SelectedGas
        {
            // This sheet has no gas choice; it always returns the item with key 1 from MngGas.
            get { return this.Data4UC.MngGas.GetItem((short)1); }
        }
        #endregion

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog is modal; after it closes, OnUCActivate raises the gas event again and
            // refills the grid so that changes made in the dialog are shown.
            FormTimeseriesDataEntry fm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            fm.ShowDialog(this);
            this.OnUCActivate();
        }

    }
}
