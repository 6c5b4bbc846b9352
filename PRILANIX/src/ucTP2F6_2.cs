/*
 * A Windows Forms user control for one worksheet: a grouped Infragistics grid with a row per
 * application type and gas, with summed footers, above labels naming the sector, category,
 * subcategory and sheet. The constructor subscribes to the event distributor, so later language
 * changes re-translate the labels and grid captions and colour-scheme changes restyle the grid.
 * OnUCActivate asks Data4UC to fill the grid, which then runs grid_InitializeLayout to build the
 * nested caption groups, the gas drop-down, the emissions formula column and the sums, and
 * grid_InitializeRow on each row to apply notation keys and error markers. Leaving an edit in the
 * gas or application-type cell runs a duplicate check across all data rows. Activating a row that
 * has a gas raises SelectedGasChanged for listeners.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;

using Spirit.TranslationManager;
using MimeVex.Common.Events;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet page with one row per application type and gas. It holds sales, bank and disposal
    /// in tonnes with their factors, and a computed emission total in Gg. An application type and
    /// gas pair may appear only once.
    /// </summary>
    public class ucTP2F6_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Private attributes

        /// <summary>
        /// Backing field for Translator; the control's own texts are fetched through Data4UC, not
        /// through this field.
        /// </summary>
        private ITranslator trans;
        /// <summary>
        /// Supplies texts, the gas catalogue and data loading; getText, OnUCActivate, SelectedGas
        /// and grid_InitializeLayout dereference it without a null check, so it must be assigned
        /// before any of them runs.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Plain flag exposed through Initialization; nothing else in this class reads it.
        /// </summary>
        private bool initialization;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ucTP2F6_2(IEventDistributor eventDistributor)
        {
            // Must run first, because the event handlers subscribed next touch the grid and labels
            // that this call creates.
            InitializeComponent();
            // Kept so OnUCDeactivate can detach from the same distributor the handlers were
            // attached to.
            EventDistributor = eventDistributor;
            Initialization = false;
            // Subscribe to the event distributor
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            // Both handlers stay attached until OnUCDeactivate removes them.
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }
        #endregion
        #region Event Distribution
        /// <summary>
        /// Static labels are translated before the grid, so both parts show the new language once
        /// this returns.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The check covers a colour-scheme change that arrives while the grid is not
            // available; in that case styling waits for grid_InitializeLayout, which applies it
            // too.
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }
        /// <summary>
        /// Set once in the constructor and used again only to unsubscribe.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }
        #endregion
        #region Properties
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
            get { return trans; }
            set { trans = value; }
        }
        //
        public UltraGrid Grid
        {
            get { return grid2F6_2; }
        }
        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        public Button BtnDelRows
        {
            get { return this.btnDelSelRows; }
        }

        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        /// <summary>
        /// Read-only; the text is whatever the label holds, so it comes from the control's initial
        /// setup.
        /// </summary>
        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// Trim is called on the assigned value, so a null value throws.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        /// <summary>
        /// Trim is called on the assigned value, so a null value throws.
        /// </summary>
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        // Grid header texts
        private string TotalEmissions { get { return getText(418); } }
        /// <summary>
        /// Each getter looks its text up anew through Data4UC on every read, so setGridHeaderTexts
        /// picks up the current language without any cached copy.
        /// </summary>
        private string ApplicationType { get { return getText(1697); } }
        private string ProdManEmissions { get { return getText(1698); } }
        private string ProdLifeEmissions { get { return getText(1699); } }
        private string ProdDisposalEmissions { get { return getText(1700); } }
        private string Chemical { get { return getText(370); } }
        private string AnnualSales { get { return getText(1701); } }
        private string ManufacturingEF { get { return getText(1702); } }
        private string Bank { get { return getText(384); } }
        private string LeakageRate { get { return getText(1703); } }
        private string AnnualDisposal { get { return getText(1704); } }
        private string DiposalEF { get { return getText(1705); } }
        /// <summary>
        /// Unit word reused inside parentheses for both the tonne and the tonne-per-tonne captions.
        /// </summary>
        private string Tonne { get { return getText(158); } }
        #endregion

        #region Methods
        /// <summary>
        /// Builds the grouped header layout, the gas drop-down, the notation-key buttons, the
        /// emissions formula and the footer sums. Columns other than emissions must already exist
        /// in the bound data.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Enable row- and group-level error checking
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            
            // Configure behavior and selection
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.FixedAddRowOnTop;
            // Lets rows be deleted from the grid; no confirmation is set up here.
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
            // Rows can grow to fit wrapped text, which matters for the multi-line captions and
            // cells.
            e.Layout.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFree;

            // Config summaries
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Same green as the emissions cells, so the footer sums read as computed values.
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;

            // Config gui
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            //Band
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden because the nested group captions carry all header text,
            // including letters and units.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top-level groups come first, because the lettered groups below are attached to them
            // by key. The nesting is top group, then the lettered group, then the unit group, then
            // the column.
            e.Layout.Bands[0].Groups.Add("grpBlank1", "");
            // These three top groups hold the captions for the manufacturing, lifetime and
            // disposal pairs; the blank ones only reserve space above columns with no shared
            // heading.
            e.Layout.Bands[0].Groups.Add("grpPME", ProdManEmissions);
            e.Layout.Bands[0].Groups.Add("grpPLE", ProdLifeEmissions);
            e.Layout.Bands[0].Groups.Add("grpPDE", ProdDisposalEmissions);
            e.Layout.Bands[0].Groups.Add("grpBlank2", "");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            //grpBlank1
            e.Layout.Bands[0].Groups.Add("grpAppType", "");
            // The identifier columns sit under a blank top group so their captions line up one
            // level lower, beside the lettered groups.
            e.Layout.Bands[0].Groups["grpAppType"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBlank1"];
            e.Layout.Bands[0].Groups.Add("grpGas", "");
            e.Layout.Bands[0].Groups["grpGas"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBlank1"];

            //Group PME
            e.Layout.Bands[0].Groups.Add("grpColA", "A" + System.Environment.NewLine + AnnualSales);
            // Columns A and B, sales and their factor, share the manufacturing heading; the same
            // pairing follows for C–D under lifetime and E–F under disposal.
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPME"];
            e.Layout.Bands[0].Groups.Add("grpColB", "B" + System.Environment.NewLine + ManufacturingEF);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPME"];

            //Group PLE
            e.Layout.Bands[0].Groups.Add("grpColC", "C" + System.Environment.NewLine + Bank);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPLE"];
            e.Layout.Bands[0].Groups.Add("grpColD", "D" + System.Environment.NewLine + LeakageRate);
            e.Layout.Bands[0].Groups["grpColD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPLE"];

            //Group PDE
            e.Layout.Bands[0].Groups.Add("grpColE", "E" + System.Environment.NewLine + AnnualDisposal);
            e.Layout.Bands[0].Groups["grpColE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPDE"];
            e.Layout.Bands[0].Groups.Add("grpColF", "F" + System.Environment.NewLine + DiposalEF);
            e.Layout.Bands[0].Groups["grpColF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpPDE"];

            //Group gap
            e.Layout.Bands[0].Groups.Add("grpColG", "G" + System.Environment.NewLine + TotalEmissions);
            // The total has no shared heading, so it hangs under a blank top group to keep the row
            // of captions level.
            e.Layout.Bands[0].Groups["grpColG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpBlank2"];

            //Group documentation
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            // The documentation group chain ends at fDoc, where CreateActionButtons places its
            // columns.
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            //Formula
            e.Layout.Bands[0].Groups.Add("f1", ApplicationType);
            // The f-groups are the lowest level; every visible column is attached to one of them
            // below.
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAppType"];      
            e.Layout.Bands[0].Groups.Add("f2", Chemical);
            e.Layout.Bands[0].Groups["f2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpGas"]; 
            // Quantity columns show tonnes and factor columns show tonnes per tonne; the letter
            // and name sit in the parent group.
            e.Layout.Bands[0].Groups.Add("fA", "(" + Tonne + ")");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups.Add("fB", "(" + Tonne + "/" + Tonne + ")");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
            

            e.Layout.Bands[0].Groups.Add("fC", "(" + Tonne + ")");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
            e.Layout.Bands[0].Groups.Add("fD", "(" + Tonne + "/" + Tonne + ")");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColD"];

            e.Layout.Bands[0].Groups.Add("fE", "(" + Tonne + ")");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColE"];
            e.Layout.Bands[0].Groups.Add("fF", "(" + Tonne + "/" + Tonne + ")");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColF"];

            // Two-line caption: unit on top, then the formula in letter form, matching the letters
            // in the grpCol captions.
            e.Layout.Bands[0].Groups.Add("fG", "(Gg)" + System.Environment.NewLine + "G=(A*B+C*D+E*F)/1000");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColG"];
           
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            #region Columns  

            // The record key stays bound but out of view.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            //Columns - Sektion Contained application
            e.Layout.Bands[0].Columns["application_type"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            // Grey background marks the two identifying columns, application type and gas.
            e.Layout.Bands[0].Columns["application_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f1"];
            
            // The gas cell holds an id, shown as a name through the value list built next.
            e.Layout.Bands[0].Columns["gas_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["f2"];
            ValueList vl = new ValueList();
            vl.Key = "gases";
            vl.DisplayStyle = Infragistics.Win.ValueListDisplayStyle.DisplayTextAndPicture;
            // Only gases registered for the current IPCC category and worksheet are offered. The
            // cell stores gas.Id and shows FullName, and the drop-down style blocks typed values
            // outside this list.
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS",
                delegate(Gas gas)
                {
                    vl.ValueListItems.Add(gas.Id, gas.FullName);
                },
                new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            // The list is rebuilt each time the layout initializes, so it reflects the category
            // and worksheet current at that moment.
            e.Layout.Bands[0].Columns["gas_id"].ValueList = vl;
            e.Layout.Bands[0].Columns["gas_id"].Style = Infragistics.Win.UltraWinGrid.ColumnStyle.DropDownList;
            e.Layout.Bands[0].Columns["gas_id"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["gas_id"].Width = 150;


            e.Layout.Bands[0].Columns["sales"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["sales"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The column tag marks sales as activity data for code in UltraUtilities that acts by
            // tag.
            e.Layout.Bands[0].Columns["sales"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // ad NK button
            EditorWithText ch_grid_NK_activity = new EditorWithText();
            EditorButton ch_grid_Activity_NKbutton = new EditorButton();
            ch_grid_Activity_NKbutton.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            ch_grid_Activity_NKbutton.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            ch_grid_NK_activity.ButtonsRight.Add(ch_grid_Activity_NKbutton);
           
            e.Layout.Bands[0].Columns["sales"].Editor = ch_grid_NK_activity;
            // Always shows the button, not only while the cell is in edit mode.
            e.Layout.Bands[0].Columns["sales"].ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;
            // A minimum of zero rejects negative tonnages; the factor and rate columns below
            // follow the same rule.
            e.Layout.Bands[0].Columns["sales"].MinValue = 0;


            e.Layout.Bands[0].Columns["ef_manufacture"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_manufacture"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Manufacturing factor is tagged as an emission-factor value, as are the leakage rate
            // and the disposal factor below.
            e.Layout.Bands[0].Columns["ef_manufacture"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_manufacture"].MinValue = 0;
            

            e.Layout.Bands[0].Columns["bank"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["bank"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Bank and disposal share a tag distinct from sales, so tag-based code can treat them
            // apart from the primary activity column.
            e.Layout.Bands[0].Columns["bank"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["bank"].MinValue = 0;


            e.Layout.Bands[0].Columns["leakage_rate"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["leakage_rate"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["leakage_rate"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["leakage_rate"].MinValue = 0;


            e.Layout.Bands[0].Columns["disposal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["disposal"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["disposal"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["disposal"].MinValue = 0;


            e.Layout.Bands[0].Columns["ef_disposal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            e.Layout.Bands[0].Columns["ef_disposal"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_disposal"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_disposal"].MinValue = 0;
 
            //Calculated
            UltraGridColumn cl = e.Layout.Bands[0].Columns.Add("emissions");
            cl.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            cl.CellAppearance.BackColor = Color.LightGreen;
            cl.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // Tagged as a total in gigagrams for tag-based styling and handling in UltraUtilities.
            cl.Tag = UltraUtilities.ColumnTag.total_gg;
            // Emissions in gigagrams from three tonne products. For example, sales 200 t × 0.1 =
            // 20, bank 500 t × 0.02 = 10, and disposal 100 t × 0.7 = 70 give 100 t, and 100 / 1000
            // = 0.1 Gg. The caption built for "fG" states the same formula, so both must change
            // together.
            cl.Formula = "([sales]*[ef_manufacture] + [bank]*[leakage_rate] + [disposal]*[ef_disposal]) / 1000";

            // A separate editor and button are built for the emissions column so its click reaches
            // grid_Emissions_NK_Click, not the activity handler.
            ch_grid_NK_activity = new EditorWithText();
            ch_grid_Activity_NKbutton = new EditorButton();
            ch_grid_Activity_NKbutton.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            ch_grid_Activity_NKbutton.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            ch_grid_NK_activity.ButtonsRight.Add(ch_grid_Activity_NKbutton);
            cl.Editor = ch_grid_NK_activity;
            cl.ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle.Always;

            //Disablovane stl. pre dokument
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            // These columns stay in the band while hidden, because grid_InitializeRow and the
            // notation-key handlers read a_nk and e_nk from the row cells.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            //Summaries        
            e.Layout.Bands[0].Summaries.Add("sum_sales", SummaryType.Sum, e.Layout.Bands[0].Columns["sales"], SummaryPosition.UseSummaryPositionColumn);
            // Each sum shows its bare value with no label or number format.
            e.Layout.Bands[0].Summaries["sum_sales"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_bank", SummaryType.Sum, e.Layout.Bands[0].Columns["bank"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_bank"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_disposal", SummaryType.Sum, e.Layout.Bands[0].Columns["disposal"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_disposal"].DisplayFormat = "{0}";

            // This total adds the formula results, so it equals the formula applied to the whole
            // sheet only because the formula is a sum of per-row products.
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";

            // The footer caption is set again on language change in changeDynamicTexts.
            grid2F6_2.DisplayLayout.Bands[0].SummaryFooterCaption = getText(grid2F6_2);
            
            // A null argument is passed because no colour-scheme event is involved at layout time.
            UltraUtilities.ApplyStyle2Grid(Grid, null);
            #endregion
            #region label size
            //Static grop size
            e.Layout.Bands[0].Groups["grpAppType"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);
            e.Layout.Bands[0].Groups["f1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 40);

            #endregion
        }
        /// <summary>
        /// Runs for every row as it is created and again on each Refresh that fires InitializeRow.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The bound list object must be a DataRowView, so the grid is expected to be bound to
            // a DataTable or DataView.
            DataRowView drv2 = (DataRowView)e.Row.ListObject;
            // Notation keys and error markers are reapplied each time a row is initialised,
            // including after Refresh with FireInitializeRow.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv2.Row, (string)e.Row.Cells["a_nk"].Value, (string)e.Row.Cells["e_nk"].Value);
        }
        /// <summary>
        /// Called when the page becomes active and again after the time-series form closes.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            this.Initialization = false;
            // Loading goes through Data4UC, which fills this control's grid.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Detaches the handlers attached in the constructor, so the distributor no longer holds
        /// references to this control.
        /// </summary>
        public void OnUCDeactivate()
        {
            // Remember to stop listening to the event distributor
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // After this call, language and colour-scheme changes no longer reach this control;
            // nothing shown here subscribes again.
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Only the save button is switched; the delete and uncertainty buttons keep their state.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }
        /// <summary>
        /// Looks up a text by numeric id; the id is passed through to Data4UC unchanged.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        /// <summary>
        /// Looks up a text keyed by a control, used for labels, buttons, group boxes and the grid's
        /// footer caption.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }
        /// <summary>
        /// Each legend gets ": " appended, so the stored texts hold the bare words.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = getText(lblLegendSector) + ": ";
            lblLegendCategory.Text = getText(lblLegendCategory) + ": ";
            lblLegendSubcategory.Text = getText(lblLegendSubcategory) + ": ";
            lblLegendSheet.Text = getText(lblLegendSheet) + ": ";

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = getText(btnDelSelRows);
            btnRowSave.Text = getText(btnRowSave);
            // This button's text comes by numeric id rather than by control, unlike the other
            // buttons.
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each of the three updates checks on its own that the parts it touches exist, so a partly
        /// built grid gets only the updates it can take.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // A language change can arrive before InitializeLayout has built the band and its
                // groups, so caption updates are skipped until they exist.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Captions are replaced by key, so the group structure built in
                    // grid_InitializeLayout must already be in place.
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Re-runs grid_InitializeRow on every row so the per-row notation-key and
                    // error state is rebuilt with the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                // The footer caption needs only a band, not groups or rows.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(grid2F6_2);
                }
            }
        }
        /// <summary>
        /// The group keys here must match those created in grid_InitializeLayout, and the caption
        /// texts must stay identical to the ones built there.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // The blank top groups and fDoc keep empty captions, so they are not touched here.
            gc["grpPME"].Header.Caption = ProdManEmissions;
            gc["grpPLE"].Header.Caption = ProdLifeEmissions;
            gc["grpPDE"].Header.Caption = ProdDisposalEmissions;

            gc["f1"].Header.Caption = ApplicationType;
            gc["f2"].Header.Caption = Chemical;

            // Same letter, new line, name pattern as the captions built at layout time.
            gc["grpColA"].Header.Caption = "A" + System.Environment.NewLine + AnnualSales;
            gc["grpColB"].Header.Caption = "B" + System.Environment.NewLine + ManufacturingEF;
            gc["grpColC"].Header.Caption = "C" + System.Environment.NewLine + Bank;
            gc["grpColD"].Header.Caption = "D" + System.Environment.NewLine + LeakageRate;
            gc["grpColE"].Header.Caption = "E" + System.Environment.NewLine + AnnualDisposal;
            gc["grpColF"].Header.Caption = "F" + System.Environment.NewLine + DiposalEF;
            gc["grpColG"].Header.Caption = "G" + System.Environment.NewLine + TotalEmissions;

            // Unit captions depend only on the Tonne text, so they change together with it.
            gc["fA"].Header.Caption = "(" + Tonne + ")";
            gc["fB"].Header.Caption = "(" + Tonne + "/" + Tonne + ")";
            gc["fC"].Header.Caption = "(" + Tonne + ")";
            gc["fD"].Header.Caption = "(" + Tonne + "/" + Tonne + ")";
            gc["fE"].Header.Caption = "(" + Tonne + ")";
            gc["fF"].Header.Caption = "(" + Tonne + "/" + Tonne + ")";
            // The formula text has no translated parts; only the layout is restated.
            gc["fG"].Header.Caption = "(Gg)" + System.Environment.NewLine + "G=(A*B+C*D+E*F)/1000";
        }

        /// <summary>
        /// Acts on Grid.ActiveRow, not on anything in the event args, so the clicked cell's row is
        /// expected to be the active one.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // An activity notation key involves both a_nk and e_nk, while the emissions key below
            // touches only e_nk.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
        }
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Records the emissions notation key in the e_nk cell of the active row through
            // UltraUtilities.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            // hlavne ak by bola update nasledujucej bunky ovplyvnena iba zmenou hodnoty v aktualnej bunke,
            // nahlasi to po editacii aktualnej chybu a neda sa opustit editacny mod
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }

        /// <summary>
        /// Handles this control's Load event.
        /// </summary>
        private void ucTP2F456_Load(object sender, EventArgs e)
        {
            // Static labels are translated at load; grid captions come from InitializeLayout and
            // from language changes.
            changeStaticTexts();
        }

        /// <summary>
        /// Handles the grid's BeforeExitEditMode; getText(1706) supplies the message passed to the
        /// duplicate check.
        /// </summary>
        private void grid2F456_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            // A cancelled edit restores the old value, so there is nothing new to check for
            // duplicates.
            if (e.CancellingEditOperation)
                return;

            // The duplicate check runs only when leaving the gas_id or application_type cell,
            // since only those two columns make up the row key; other cells are never checked.
            if (Grid.ActiveCell.Column.Key == "gas_id" || Grid.ActiveCell.Column.Key == "application_type")  
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, 
                (_nextRow) => RowExists(_nextRow), getText(1706));
        }

        /// <summary>
        /// Receives a cell from CheckDuplicityBeforeExitEditMode; only its Row and Band are used,
        /// so which column it belongs to does not matter.
        /// </summary>
        private bool RowExists(UltraGridCell ugc)
        {
            // Two rows clash when their gas_id and application_type display texts match ignoring
            // case; the row being edited is skipped by its index. Two rows whose cells are both
            // empty also match, because their texts are equal.
            foreach (UltraGridRow ugr in ugc.Band.GetRowEnumerator(GridRowType.DataRow))   
                if (ugr.Index != ugc.Row.Index && ugr.Cells["gas_id"].Text.ToLower() == ugc.Row.Cells["gas_id"].Text.ToLower() && ugr.Cells["application_type"].Text.ToLower() == ugc.Row.Cells["application_type"].Text.ToLower())
                    return true;              
              
            // No other data row in the band shares the same gas and application-type pair.
            return false;
        }

        #endregion
        #region Public Members
        /// <summary>
        /// Allows to listen to selected gas changes
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Wraps the gas in a GasArgs with this control as sender.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers the event field is null, so nothing is raised.
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs
                {
                    SelectedGas = gas
                });
        }

        /// <summary>
        /// Current selected gas (may be null)
        /// </summary>
        public Gas SelectedGas
        {
            // Reads the gas from the active row each time; nothing is cached.
            get
            {
                UltraGridRow r = Grid.ActiveRow;
                // Covers a grid with no active row and a band that lacks the gas column.
                if ((r == null) || (!r.Cells.Exists("gas_id"))) return null;
                // A row with no gas chosen yet, including the add row, holds null or DBNull, and
                // both mean no selection.
                if ((r.Cells["gas_id"].Value == null) || (r.Cells["gas_id"].Value == DBNull.Value)) return null;
                // The unboxing cast needs the cell value to be a boxed short; any other numeric
                // type throws InvalidCastException.
                Gas gas = Data4UC.MngGas.GetItem((short)r.Cells["gas_id"].Value);
                return gas;
            }
        }


        #endregion

        /// <summary>
        /// SelectedGas is read twice here, and each read looks the gas up again for the same active
        /// row.
        /// </summary>
        private void grid_AfterRowActivate(object sender, EventArgs e)
        {
            // Listeners are told only when the newly active row has a gas; moving to a row without
            // one raises nothing.
            if (SelectedGas != null) RaiseSelectedGasChanged(SelectedGas);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The form gets this control and the current worksheet from SharedItems.
            FormTimeseriesDataEntry tsEntryForm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            tsEntryForm.ShowDialog(this);
            // ShowDialog blocks until the time-series form closes; reloading through OnUCActivate
            // then makes the grid show values changed in that form.
            this.OnUCActivate();
        }

        #region Component Designer generated code

        /// <summary>
        /// Container for components that need disposing; Dispose releases it when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes the component container only on explicit disposal, then lets the base class
        /// release the controls.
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
        /// Creates the labels, buttons and grid, sets their fixed layout and anchors, and wires the
        /// grid and Load handlers; texts set here are replaced by changeStaticTexts.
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
            this.btnTSEntry = new System.Windows.Forms.Button();
            this.btnUncertainties = new System.Windows.Forms.Button();
            this.btnDelSelRows = new System.Windows.Forms.Button();
            this.btnRowSave = new System.Windows.Forms.Button();
            this.grid2F6_2 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblSubCategory = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblSheet = new System.Windows.Forms.Label();
            this.lblLegendSheet = new System.Windows.Forms.Label();
            this.lblLegendCategory = new System.Windows.Forms.Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid2F6_2)).BeginInit();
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
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnDelSelRows);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Controls.Add(this.grid2F6_2);
            this.gbxData.Location = new System.Drawing.Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new System.Drawing.Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTSEntry.Location = new System.Drawing.Point(473, 276);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new System.Drawing.Size(144, 23);
            this.btnTSEntry.TabIndex = 56;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new System.EventHandler(this.btnTSEntry_Click);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUncertainties.Location = new System.Drawing.Point(338, 276);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new System.Drawing.Size(129, 23);
            this.btnUncertainties.TabIndex = 19;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnDelSelRows
            // 
            this.btnDelSelRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelSelRows.Enabled = false;
            this.btnDelSelRows.Location = new System.Drawing.Point(623, 276);
            this.btnDelSelRows.Name = "btnDelSelRows";
            this.btnDelSelRows.Size = new System.Drawing.Size(126, 23);
            this.btnDelSelRows.TabIndex = 15;
            this.btnDelSelRows.Text = "Delete selected rows...";
            this.btnDelSelRows.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new System.Drawing.Point(287, 276);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new System.Drawing.Size(23, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // grid2F6_2
            // 
            this.grid2F6_2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.BackColor = System.Drawing.Color.White;
            this.grid2F6_2.DisplayLayout.Appearance = appearance1;
            this.grid2F6_2.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.grid2F6_2.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.grid2F6_2.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.grid2F6_2.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.grid2F6_2.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.grid2F6_2.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid2F6_2.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grid2F6_2.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.grid2F6_2.Location = new System.Drawing.Point(6, 17);
            this.grid2F6_2.Name = "grid2F6_2";
            this.grid2F6_2.Size = new System.Drawing.Size(743, 256);
            this.grid2F6_2.TabIndex = 9;
            this.grid2F6_2.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid2F6_2.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid2F6_2.AfterRowActivate += new System.EventHandler(this.grid_AfterRowActivate);
            this.grid2F6_2.BeforeExitEditMode += new Infragistics.Win.UltraWinGrid.BeforeExitEditModeEventHandler(this.grid2F456_BeforeExitEditMode);
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new System.Drawing.Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new System.Drawing.Size(121, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "2.F.6 - Other Application";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new System.Drawing.Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(90, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Product Uses as Substitutes for Ozone Depleting Substances";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new System.Drawing.Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new System.Drawing.Size(110, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "Contained Application";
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
            // ucTP2F6_2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP2F6_2";
            this.Size = new System.Drawing.Size(767, 392);
            this.Load += new System.EventHandler(this.ucTP2F456_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid2F6_2)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbxWorksheet;
        private System.Windows.Forms.Label lblLegendSector;
        private System.Windows.Forms.Label lblSector;
        private System.Windows.Forms.Label lblLegendSubcategory;
        private System.Windows.Forms.GroupBox gbxData;
        /// <summary>
        /// Exposed through BtnUncertainties; no click handler is attached in this class.
        /// </summary>
        private System.Windows.Forms.Button btnUncertainties;
        /// <summary>
        /// Exposed through BtnDelRows; it starts disabled and this class never changes its Enabled
        /// state.
        /// </summary>
        private System.Windows.Forms.Button btnDelSelRows;
        /// <summary>
        /// The grid behind the Grid property; its InitializeLayout, InitializeRow, AfterRowActivate
        /// and BeforeExitEditMode events are handled here.
        /// </summary>
        private Infragistics.Win.UltraWinGrid.UltraGrid grid2F6_2;
        /// <summary>
        /// Starts hidden and disabled; SetControls changes only Enabled, so the button stays
        /// hidden.
        /// </summary>
        private System.Windows.Forms.Button btnRowSave;
        private System.Windows.Forms.Label lblSubCategory;
        private System.Windows.Forms.Label lblCategory;
        private System.Windows.Forms.Label lblSheet;
        private System.Windows.Forms.Label lblLegendSheet;
        private System.Windows.Forms.Label lblLegendCategory;
        /// <summary>
        /// Opens the time-series entry form and reloads the grid once the form closes.
        /// </summary>
        private System.Windows.Forms.Button btnTSEntry;

        #endregion
    }
}
