/*
 * Drives a worksheet grid in which each row pairs a category and subcategory with activity data
 * and CO2, CH4 and N2O emission factors, and the grid computes each gas's emissions as activity
 * times factor. The constructor subscribes to language and colour-scheme events, and OnUCActivate
 * loads the subcategory list and then hands the control to Data4UC.FillData. Data4UC must be
 * assigned before the control loads or activates, because every caption comes through getText,
 * which calls it. grid_InitializeLayout builds the group headers and computed columns, and
 * grid_InitializeRow recomputes editability, icons and column errors for each row. The edit-mode
 * handlers fill emission factors from a drop-down loaded per gas, and the notation-key buttons
 * write codes into hidden columns that grid_InitializeRow reads to lock cells.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using System.Drawing;
using Spirit.TranslationManager;
using System.Collections.Generic;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using System.ComponentModel;
using MimeVex.Common.Events;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;
namespace PRILANIX
{
    public partial class ucTP1B2 : UserControl, IWorksheetUC, IFormWorksheetUC
    {
        /// <summary>
        /// Source of the ColorSchemeChanged and LanguageChanged events; the control subscribes in
        /// the constructor and unsubscribes in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The event distributor must not be null, because its events are subscribed right away.
        /// InitializeComponent runs first so that the designer controls exist before any handler
        /// can touch them.
        /// </summary>
        public ucTP1B2(IEventDistributor eventDistributor)
        {
            InitializeComponent();

            EventDistributor = eventDistributor;

            // This drop-down is created in code and never added to Controls. It serves as the
            // shared value list for all three emission-factor columns, and
            // grid_BeforeEnterEditMode replaces its data source each time one of those cells
            // enters edit mode.
            EmissionFactors = new UltraDropDown();


            // Hooked before any data source is set, so the column captions and alignment are
            // applied the first time a factor table is bound.
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            // Subscriptions happen only here. OnUCDeactivate removes them, and a later
            // OnUCActivate does not add them back, so after deactivation the control stops
            // following language and colour changes.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;

            Initialization = false;
        }

        /// <summary>
        /// Re-reads every translated caption: fixed labels and buttons first, then the grid and
        /// drop-down headers, which exist only after their layouts have been initialized.
        /// </summary>
        private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// The null check lets the handler run even if the grid is not available; the new style
        /// comes from the event arguments.
        /// </summary>
        void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        /// <summary>
        /// Initialization is true only while the subcategory list is being loaded, and it is reset
        /// before FillData runs. A load failure is shown in a message box instead of being thrown,
        /// and the method still goes on to FillData with whatever data source the drop-down had
        /// before.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            try
            {
                // The subcategory table is looked up by the IPCC code of the selected category, so
                // SelectedIPCCCategory must be set before activation.
                uddSubcategories.DataSource =
                    Data4UC.GetSubcategoryTable(Data4UC.SelectedIPCCCategory.IpccCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(getText(140) + " " + getText(90) + " " + ex.Message, getText(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            Initialization = false;
            // Runs after the flag is cleared, so any code that checks Initialization during the
            // fill sees false.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Only removes the event subscriptions; the grid and its data are left as they are.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// A public flag for other code; this class sets it only inside OnUCActivate.
        /// </summary>
        public bool Initialization { get; set; }
        /// <summary>
        /// Shared by the b_co2_ef, d_ch4_ef and f_n2o_ef columns, so it holds factors for only one
        /// gas at a time: the gas of the cell that last entered edit mode.
        /// </summary>
        public UltraDropDown EmissionFactors { get; set; }
        public UltraGrid Grid { get { return grid1B2; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }

        /// <summary>
        /// Supplies the data tables, translations, gas manager and limit lookups used throughout
        /// the control.
        /// </summary>
        public IData4WorksheetUC Data4UC { get; set; }

        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// Category and SubCategory trim the value before it is shown; a null value would throw
        /// when Trim is called.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }


        /// <summary>
        /// Each caption is re-read from the translation source on every access, so a language
        /// change takes effect the next time the headers are set.
        /// </summary>
        private string Grp_Category { get { return getText(271); } }
        private string Grp_Subcategory { get { return getText(169); } }
        private string Grp_Activity { get { return getText(270); } }
        private string Grp_Unit { get { return getText(1608); } }
        private string Grp_CO2 { get { return "CO2"; } }
        private string Grp_CH4 { get { return "CH4"; } }
        private string Grp_N2O { get { return "N2O"; } }
        /// <summary>
        /// Builds a two-line header: the translated text on the first line, then the unit in
        /// brackets. For example, if id 220 gave "EF" and id 1608 gave "t", the result would be
        /// "EF", a newline, then "(Gg CO2/t)".
        /// </summary>
        private string EmissionFactorCO2 { get { return string.Format("{1}{0}(Gg CO2/{2})", Environment.NewLine, getText(220), getText(1608)); } }
        private string EmissionFactorCH4 { get { return string.Format("{1}{0}(Gg CH4/{2})", Environment.NewLine, getText(220), getText(1608)); } }
        private string EmissionFactorN2O { get { return string.Format("{1}{0}(Gg N2O/{2})", Environment.NewLine, getText(220), getText(1608)); } }
        private string Remark { get { return getText(144); } }
        private string Uncertainties { get { return string.Format("{0}", getText(174)); } }
        /// <summary>
        /// Same two-line pattern, with the translated emissions label above a fixed "(Gg CO2)" unit
        /// line.
        /// </summary>
        private string C_EmissionsCO2Gg { get { return string.Format("{1}{0}(Gg CO2)", Environment.NewLine, getText(163)); } }
        /// <summary>
        /// These formula captions are the third header row above the computed columns. They name
        /// the header letters: A is activity, B, D and F are the factors, and C, E and G are the
        /// emissions, matching the Formula strings set in grid_InitializeLayout.
        /// </summary>
        private string C_Formula { get { return "C=A*B"; } }
        private string E_EmissionsCH4Gg { get { return string.Format("{1}{0}(Gg CH4)", Environment.NewLine, getText(203)); } }
        private string E_Formula { get { return "E=A*D"; } }
        private string G_EmissionsN2OGg { get { return string.Format("{1}{0}(Gg N2O)", Environment.NewLine, getText(205)); } }
        private string G_Formula { get { return "G=A*F"; } }
        private string NK { get { return getText(202); } }
        private string EFCountry { get { return getText(403); } }
        private string EFValue { get { return getText(347); } }
        private string EFUnit { get { return getText(543); } }
        private string EFLowerLimit { get { return getText(210); } }
        private string EFUpperLimit { get { return getText(211); } }
        private string EFEmissionSource { get { return getText(547); } }



        /// <summary>
        /// Tooltip texts for notation-key icons; grid_InitializeRow reads them on every pass, so a
        /// row refresh after a language change picks up the new wording.
        /// </summary>
        private string Confidential { get { return getText(238); } }
        private string NotEstimated { get { return getText(214); } }
        private string NotOccuring { get { return getText(239); } }
        private string IncludedElsewhere { get { return getText(237); } }
        private string MissingValue { get { return getText(166); } }


        /// <summary>
        /// Moves focus off the category cell onto the subcategory cell of the same row. The
        /// category is never edited directly; grid_CellListSelect fills it from the subcategory
        /// drop-down.
        /// </summary>
        private void grid_AfterCellActivate(object sender, EventArgs e)
        {
            if (Grid.ActiveCell.Column.Key == "category")
            {
                Grid.ActiveRow.Cells["subcategory"].Activate();
            }
        }

        /// <summary>
        /// If a subcategory edit is cancelled, the category that grid_CellListSelect may already
        /// have written is put back to its original value, so the pair stays consistent.
        /// </summary>
        private void grid_BeforeCellCancelUpdate(object sender, CancelableCellEventArgs e)
        {
            if (e.Cell.Column.Key == "subcategory")
            {
                Grid.ActiveRow.Cells["category"].Value = Grid.ActiveRow.Cells["category"].OriginalValue;
            }
        }


        /// <summary>
        /// For the three factor columns, loads the matching factors into the shared EmissionFactors
        /// drop-down just before editing starts. If the cell is empty and factors are found, the
        /// first factor's value is filled in.
        /// </summary>
        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (Grid.ActiveCell.Column.Key == "b_co2_ef" ||
                Grid.ActiveCell.Column.Key == "d_ch4_ef" ||
                Grid.ActiveCell.Column.Key == "f_n2o_ef")
            {
                // Without both category and subcategory there is nothing to look the factors up
                // by. The drop-down then keeps whatever rows it held from the previous lookup.
                if (Grid.ActiveRow.Cells["subcategory"].Value == DBNull.Value ||
                    Grid.ActiveRow.Cells["category"].Value == DBNull.Value)
                    return;

                // The factor lookup uses the category's EmissionFactorSource rather than its
                // IpccCode.
                string ipccCode = Data4UC.SelectedIPCCCategory.EmissionFactorSource;
                string category = grid1B2.ActiveRow.Cells["category"].Value.ToString();
                string subcategory = grid1B2.ActiveRow.Cells["subcategory"].Value.ToString();
                // The outer condition guarantees that the switch matches one of its three cases,
                // so NoGas is always replaced before gas.Id is read.
                Gas gas = Gas.NoGas;

                switch (Grid.ActiveCell.Column.Key)
                {
                    case "b_co2_ef": gas = Data4UC.MngGas.GetItem("Formulae", "CO2"); break;
                    case "d_ch4_ef": gas = Data4UC.MngGas.GetItem("Formulae", "CH4"); break;
                    case "f_n2o_ef": gas = Data4UC.MngGas.GetItem("Formulae", "N2O"); break;
                }

                try
                {
                    // If the lookup throws, the error is shown and the drop-down keeps its
                    // previous data source, so the check below can still prefill from older rows.
                    EmissionFactors.DataSource = Data4UC.GetEFTable(
                        new CrateEFParams{ IpccCode = ipccCode, GasId = gas.Id, Category = category, SubCategory = subcategory });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("{0} {1}: {2}", getText(139), getText(90), ex.Message), getText(122),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Prefills only empty cells, so an existing factor is never overwritten. For
                // example, if the table's first row has value 0.5 and the cell is DBNull, the cell
                // becomes 0.5 before the user sees the editor.
                if (EmissionFactors.Rows.Count > 0 && Grid.ActiveCell.Value == DBNull.Value)
                {
                    Grid.ActiveCell.Value = EmissionFactors.Rows[0].Cells["value"].Value;
                }
            }
        }

        /// <summary>
        /// Checks only the subcategory column, and only when the edit is being committed rather
        /// than cancelled.
        /// </summary>
        private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
        {
            if (e.CancellingEditOperation)
                return;

            if (Grid.ActiveCell.Column.Key == "subcategory")
            {
                // UltraUtilities applies the outcome of the duplicate check through the event
                // arguments, using SubcategoryExists as the test.
                UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, SubcategoryExists, null);
            }
        }

        /// <summary>
        /// Copies the category from the chosen subcategory row into the grid row. This is how the
        /// read-only category column gets its value. It is skipped when no drop-down row is
        /// selected.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "subcategory" && uddSubcategories.SelectedRow != null)
            {
                Grid.ActiveRow.Cells["category"].Value = uddSubcategories.SelectedRow.Cells["category"].Value;
            }
        }

        
        /// <summary>
        /// Compares the category and subcategory of the given cell with all other combinations
        /// </summary>
        /// <param name="cell">The UltraGridCell that is being validated.</param>
        /// <returns>True if a duplicite exist.</returns>
        private bool SubcategoryExists(UltraGridCell cell)
        {
            foreach (UltraGridRow row in cell.Band.GetRowEnumerator(GridRowType.DataRow))
            {
                // The cell's own row is excluded by index, so a row never counts as a duplicate of
                // itself. The match uses display text, not underlying values. For example, two
                // rows with category "X" and subcategory "Y" collide, while "X"/"Y" and "Z"/"Y" do
                // not.
                if (row.Index != cell.Row.Index &&
                    row.Cells["subcategory"].Text == cell.Text &&
                    row.Cells["category"].Text == cell.Row.Cells["category"].Text)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs when the grid's layout is initialized. It builds a four-level header tree, places
        /// the bound columns under its lowest level, adds three formula columns and their sums, and
        /// applies the style.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Multi-line header text lets the two-line captions from the factor and emissions
            // properties show on two rows.
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.AllowColSizing = AllowColSizing.Synchronized;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.Override.CellMultiLine = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.HeaderAppearance.TextVAlign = VAlign.Top;
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;

            // New rows are entered through a template row at the top of the grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnTop;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            

            // Group layout places each column under a chain of nested groups. With column headers
            // turned off, the group headers are the only headers shown.
            e.Layout.Bands[0].RowLayoutStyle = Infragistics.Win.UltraWinGrid.RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Top level: activity, one group per gas, and an untitled remark group. A gas can be
            // hidden by hiding its group, as done below for N2O.
            e.Layout.Bands[0].Groups.Add("grpActivity", Grp_Activity);
            e.Layout.Bands[0].Groups.Add("grpCO2", Grp_CO2);
            e.Layout.Bands[0].Groups.Add("grpCH4", Grp_CH4);
            e.Layout.Bands[0].Groups.Add("grpN2O", Grp_N2O);
            e.Layout.Bands[0].Groups.Add("grpRemark", "");

            // The second level carries the column letters A to G under their parent groups.
            // Category, subcategory, unit and remark have blank captions here.
            e.Layout.Bands[0].Groups.Add("grpHR1Category", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpActivity"];
            e.Layout.Bands[0].Groups.Add("grpHR1SubCategory", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpActivity"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColA", "A").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpActivity"];
            e.Layout.Bands[0].Groups.Add("grpHR1Unit", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpActivity"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColB", "B").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColC", "C").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCO2"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColD", "D").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColE", "E").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCH4"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColF", "F").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            e.Layout.Bands[0].Groups.Add("grpHR1ColG", "G").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpN2O"];
            e.Layout.Bands[0].Groups.Add("grpHR1Remark", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRemark"];

            // The third level holds the translated captions. setGridHeaderTexts looks these groups
            // up by key, so the keys must match there.
            e.Layout.Bands[0].Groups.Add("grpHR2Category", Grp_Category).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1Category"];
            e.Layout.Bands[0].Groups.Add("grpHR2SubCategory", Grp_Subcategory).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1SubCategory"];
            e.Layout.Bands[0].Groups.Add("grpHR2Activity", Grp_Activity).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColA"];
            e.Layout.Bands[0].Groups.Add("grpHR2Unit", Grp_Unit).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1Unit"];
            e.Layout.Bands[0].Groups.Add("grpHR2CO2EF", EmissionFactorCO2).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColB"];
            e.Layout.Bands[0].Groups.Add("grpHR2CO2E", C_EmissionsCO2Gg).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColC"];
            e.Layout.Bands[0].Groups.Add("grpHR2CH4EF", EmissionFactorCH4).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColD"];
            e.Layout.Bands[0].Groups.Add("grpHR2CH4E", E_EmissionsCH4Gg).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColE"];
            e.Layout.Bands[0].Groups.Add("grpHR2N2OEF", EmissionFactorN2O).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColF"];
            e.Layout.Bands[0].Groups.Add("grpHR2N2OE", G_EmissionsN2OGg).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1ColG"];
            e.Layout.Bands[0].Groups.Add("grpHR2Remark", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR1Remark"];

            // The lowest level shows the formula text over the computed columns, and every bound
            // or added column is parented to one of these groups.
            e.Layout.Bands[0].Groups.Add("grpHR3Category", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2Category"];
            e.Layout.Bands[0].Groups.Add("grpHR3SubCategory", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2SubCategory"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColA", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2Activity"];
            e.Layout.Bands[0].Groups.Add("grpHR3Unit", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2Unit"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColB", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2CO2EF"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColC", C_Formula).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2CO2E"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColD", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2CH4EF"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColE", E_Formula).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2CH4E"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColF", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2N2OEF"];
            e.Layout.Bands[0].Groups.Add("grpHR3ColG", G_Formula).RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2N2OE"];
            e.Layout.Bands[0].Groups.Add("grpHR3Remark", "").RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR2Remark"];

            // The record id stays in the data but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Gray marks category and subcategory as lookup cells. The category is filled from the
            // drop-down selection, and grid_AfterCellActivate keeps focus off it.
            e.Layout.Bands[0].Columns["category"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3Category"];
            e.Layout.Bands[0].Columns["category"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Never;


            e.Layout.Bands[0].Columns["subcategory"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3SubCategory"];
            // Using the subcategory drop-down as the value list is what makes
            // grid_CellListSelect's SelectedRow available.
            e.Layout.Bands[0].Columns["subcategory"].ValueList = uddSubcategories;
            e.Layout.Bands[0].Columns["subcategory"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["subcategory"].Width = 120;

            e.Layout.Bands[0].Columns["a_activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColA"];
            e.Layout.Bands[0].Columns["a_activity"].CellAppearance.TextHAlign = HAlign.Right;
            // MinValue 0 keeps negative activity out of the cell. The same limit is set on each
            // factor column.
            e.Layout.Bands[0].Columns["a_activity"].MinValue = 0;
            e.Layout.Bands[0].Columns["a_activity"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Adds the notation-key button to the activity cells; its handler is
            // grid_Activity_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["a_activity"], grid_Activity_NK_Click);

            e.Layout.Bands[0].Columns["unit_ad"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3Unit"];
            e.Layout.Bands[0].Columns["unit_ad"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;

            e.Layout.Bands[0].Columns["b_co2_ef"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColB"];
            e.Layout.Bands[0].Columns["b_co2_ef"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["b_co2_ef"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["b_co2_ef"].MinValue = 0;

            // Unbound column computed from the row. Its key, like those of the other two computed
            // columns, is used by the summaries and by grid_InitializeRow, so the names must stay
            // in step.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("c_co2_emissions", C_EmissionsCO2Gg);
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColC"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.CellAppearance.BackColor = Color.LightGreen;
            // For example, activity 200 and factor 0.01 give 2 in this column; if either operand
            // is empty, the result is not a plain product.
            column.Formula = "[a_activity] * [b_co2_ef]";

            // Each emissions column gets its own editor with a notation-key button on the right,
            // always visible. The button sets that gas's NE key in its hidden column.
            var editorWithText = new EditorWithText();
            var button = new EditorButton();
            button.Appearance.Image = Properties.Resources.NotationKey;
            button.Click += grid_CO2_NK_Click;
            editorWithText.ButtonsRight.Add(button);
            column.Editor = editorWithText;
            column.ButtonDisplayStyle = ButtonDisplayStyle.Always;


            // The CH4 and N2O factor columns use the same setup as CO2: the shared drop-down,
            // right alignment and a zero minimum.
            e.Layout.Bands[0].Columns["d_ch4_ef"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColD"];
            e.Layout.Bands[0].Columns["d_ch4_ef"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["d_ch4_ef"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["d_ch4_ef"].MinValue = 0;

            column = e.Layout.Bands[0].Columns.Add("e_ch4_emissions", E_EmissionsCH4Gg);
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColE"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.CellAppearance.BackColor = Color.LightGreen;
            column.Formula = "[a_activity] * [d_ch4_ef]";

            editorWithText = new EditorWithText();
            button = new EditorButton();
            button.Appearance.Image = Properties.Resources.NotationKey;
            button.Click += grid_CH4_NK_Click;
            editorWithText.ButtonsRight.Add(button);
            column.Editor = editorWithText;
            column.ButtonDisplayStyle = ButtonDisplayStyle.Always;


            e.Layout.Bands[0].Columns["f_n2o_ef"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColF"];
            e.Layout.Bands[0].Columns["f_n2o_ef"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["f_n2o_ef"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["f_n2o_ef"].MinValue = 0;


            column = e.Layout.Bands[0].Columns.Add("g_n2o_emissions", G_EmissionsN2OGg);
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpHR3ColG"];
            column.CellAppearance.TextHAlign = HAlign.Right;
            column.CellAppearance.BackColor = Color.LightGreen;
            column.Formula = "[a_activity] * [f_n2o_ef]";

            editorWithText = new EditorWithText();
            button = new EditorButton();
            button.Appearance.Image = Properties.Resources.NotationKey;
            button.Click += grid_N2O_NK_Click;
            editorWithText.ButtonsRight.Add(button);
            column.Editor = editorWithText;
            column.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // Collects the gases used for this IPCC category on worksheet_1B2. This lookup goes
            // through Managers and SharedItems rather than Data4UC.
            var usedGases = new List<Gas>(Managers.MngGas.GetItems("IpccCodeWS", new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode,
                    "worksheet_1B2")));
            // If gas id 3 is not in that list, the whole N2O group is hidden, which hides columns
            // F and G with it. This is the same id that grid_InitializeRow uses for the f_n2o_ef
            // limit lookup.
            if (!usedGases.Contains(Managers.MngGas.GetItem((short)3)))
            {
                e.Layout.Bands[0].Groups["grpN2O"].Hidden = true;
            }

            // Action buttons are placed under the lowest remark group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpHR3Remark"]);

            // These columns hold the documentation text and the notation-key codes. They stay in
            // the data because grid_InitializeRow and the notation-key handlers read and write
            // them, but they are not shown.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["nk_co2"].Hidden = true;
            e.Layout.Bands[0].Columns["nk_ch4"].Hidden = true;
            e.Layout.Bands[0].Columns["nk_n2o"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            

            // Footer totals for each gas's computed emissions column; the "{0}" format shows the
            // raw sum.
            e.Layout.Bands[0].Summaries.Add("co2_total", SummaryType.Sum, e.Layout.Bands[0].Columns["c_co2_emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["co2_total"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("ch4_total", SummaryType.Sum, e.Layout.Bands[0].Columns["e_ch4_emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["ch4_total"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("n2o_total", SummaryType.Sum, e.Layout.Bands[0].Columns["g_n2o_emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["n2o_total"].DisplayFormat = "{0}";


            // Must run after all groups above exist, because it sets captions by group key.
            setGridHeaderTexts(e.Layout.Bands[0].Groups);
            // Only the category header's label height is set, to 100.
            var headerSize = e.Layout.Bands[0].Groups["grpHR2Category"].RowLayoutGroupInfo.ActualLabelSize;
            headerSize.Height = 100;
            e.Layout.Bands[0].Groups["grpHR2Category"].RowLayoutGroupInfo.ActualLabelSize = headerSize;
            // The footer caption is translated using the grid control as the key, and
            // changeDynamicTexts repeats this after a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);


            UltraUtilities.ApplyStyle2Grid(Grid, null);
        }

        /// <summary>
        /// Runs for each row whenever the grid initializes or refreshes it, including the refresh
        /// in changeDynamicTexts. It therefore first resets every cell's editability, icon, tooltip
        /// and column error, then rebuilds them from the row's current values.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView dataViewRow = (DataRowView)e.Row.ListObject;

            e.Row.Cells["a_activity"].Activation = Activation.AllowEdit;
            e.Row.Cells["a_activity"].Appearance.Image = null;
            e.Row.Cells["a_activity"].ToolTipText = "";
            e.Row.Cells["unit_ad"].Activation = Activation.AllowEdit;
            e.Row.Cells["b_co2_ef"].Activation = Activation.AllowEdit;
            e.Row.Cells["c_co2_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["c_co2_emissions"].Appearance.Image = null;
            e.Row.Cells["c_co2_emissions"].ToolTipText = "";
            e.Row.Cells["d_ch4_ef"].Activation = Activation.AllowEdit;
            e.Row.Cells["e_ch4_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["e_ch4_emissions"].Appearance.Image = null;
            e.Row.Cells["e_ch4_emissions"].ToolTipText = "";
            e.Row.Cells["f_n2o_ef"].Activation = Activation.AllowEdit;
            e.Row.Cells["g_n2o_emissions"].Activation = Activation.AllowEdit;
            e.Row.Cells["g_n2o_emissions"].Appearance.Image = null;
            e.Row.Cells["g_n2o_emissions"].ToolTipText = "";

            // Clearing these errors first matters: without it, an error from an earlier pass would
            // stay after the value was fixed.
            dataViewRow.Row.SetColumnError("a_activity", "");
            dataViewRow.Row.SetColumnError("unit_ad", "");
            dataViewRow.Row.SetColumnError("b_co2_ef", "");
            dataViewRow.Row.SetColumnError("d_ch4_ef", "");
            dataViewRow.Row.SetColumnError("f_n2o_ef", "");

            string error;

            // The factor limits are looked up only when both category and subcategory are set,
            // because they form part of the lookup key.
            if (e.Row.Cells["category"].Value != DBNull.Value &&
                e.Row.Cells["subcategory"].Value != DBNull.Value)
            {
                EfLimits efl = null;

                // One parameter object is reused for all three gases; only GasId changes between
                // the checks.
                var ef = new DefaultEf1B2()
                {
                    IpccCode = Data4UC.SelectedIPCCCategory.IpccCode,
                    Category = (string) e.Row.Cells["category"].Value,
                    Subcategory = (string) e.Row.Cells["subcategory"].Value
                };

                // The limit checks run only for non-null factors and cast the value to double, so
                // the column must hold doubles. A limit of -1 means no bound on that side. For
                // example, with lower limit 0.1, a factor of 0.05 gets the lower-limit message.
                if (e.Row.Cells["b_co2_ef"].Value != DBNull.Value)
                {
                    ef.GasId = 1;
                    efl = Data4UC.GetEmissionFactorLimits(ef);
                    if (efl.LowerLimit != -1 && (double) e.Row.Cells["b_co2_ef"].Value < efl.LowerLimit)
                    {
                        error = "Value is below the default lower limit.\n\r";
                        error += "Lower limit: " + efl.LowerLimit;
                        dataViewRow.Row.SetColumnError("b_co2_ef", error);
                    }
                    if (efl.UpperLimit != -1 && (double) e.Row.Cells["b_co2_ef"].Value > efl.UpperLimit)
                    {
                        error = "Value is above the default upper limit.\n\r";
                        error += "Upper limit: " + efl.UpperLimit;
                        dataViewRow.Row.SetColumnError("b_co2_ef", error);
                    }
                }
                if (e.Row.Cells["d_ch4_ef"].Value != DBNull.Value)
                {
                    ef.GasId = 2;
                    efl = Data4UC.GetEmissionFactorLimits(ef);
                    if (efl.LowerLimit != -1 && (double) e.Row.Cells["d_ch4_ef"].Value < efl.LowerLimit)
                    {
                        error = "Value is below the default lower limit.\n\r";
                        error += "Lower limit: " + efl.LowerLimit;
                        dataViewRow.Row.SetColumnError("d_ch4_ef", error);
                    }
                    if (efl.UpperLimit != -1 && (double) e.Row.Cells["d_ch4_ef"].Value > efl.UpperLimit)
                    {
                        error = "Value is above the default upper limit.\n\r";
                        error += "Upper limit: " + efl.UpperLimit;
                        dataViewRow.Row.SetColumnError("d_ch4_ef", error);
                    }
                }
                if (e.Row.Cells["f_n2o_ef"].Value != DBNull.Value)
                {
                    ef.GasId = 3;
                    efl = Data4UC.GetEmissionFactorLimits(ef);
                    if (efl.LowerLimit != -1 && (double) e.Row.Cells["f_n2o_ef"].Value < efl.LowerLimit)
                    {
                        error = "Value is below the default lower limit.\n\r";
                        error += "Lower limit: " + efl.LowerLimit;
                        dataViewRow.Row.SetColumnError("f_n2o_ef", error);
                    }
                    if (efl.UpperLimit != -1 && (double) e.Row.Cells["f_n2o_ef"].Value > efl.UpperLimit)
                    {
                        error = "Value is above the default upper limit.\n\r";
                        error += "Upper limit: " + efl.UpperLimit;
                        dataViewRow.Row.SetColumnError("f_n2o_ef", error);
                    }
                }
            }

            // The code requires a_nk, nk_co2, nk_ch4 and nk_n2o to hold strings; a DBNull in any
            // of them would make these casts throw. An empty string matches no case and shows no
            // icon.
            switch ((string)e.Row.Cells["a_nk"].Value)
            {
                case "C": e.Row.Cells["a_activity"].Appearance.Image = Properties.Resources.c;
                    e.Row.Cells["a_activity"].ToolTipText = Confidential;
                    break;
                case "IE": e.Row.Cells["a_activity"].Appearance.Image = Properties.Resources.ie;
                    e.Row.Cells["a_activity"].ToolTipText = IncludedElsewhere;
                    break;
                case "NO": e.Row.Cells["a_activity"].Appearance.Image = Properties.Resources.no;
                    e.Row.Cells["a_activity"].ToolTipText = NotOccuring;
                    break;
            }

            // IE and NO lock every dependent cell and skip the missing-value checks. An empty a_nk
            // or C falls through to normal validation, so confidential rows still need their data.
            if ((string)e.Row.Cells["a_nk"].Value != "" && (string)e.Row.Cells["a_nk"].Value != "C")
            {
                e.Row.Cells["unit_ad"].Activation = Activation.NoEdit;
                e.Row.Cells["b_co2_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["c_co2_emissions"].Activation = Activation.NoEdit;
                e.Row.Cells["d_ch4_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["e_ch4_emissions"].Activation = Activation.NoEdit;
                e.Row.Cells["f_n2o_ef"].Activation = Activation.NoEdit;
                e.Row.Cells["g_n2o_emissions"].Activation = Activation.NoEdit;
            }
            else
            {
                // Missing-value errors never replace a limit error, because the limit checks above
                // ran only for non-null values.
                if (e.Row.Cells["a_activity"].Value == DBNull.Value)
                {
                    dataViewRow.Row.SetColumnError("a_activity", MissingValue);
                }

                if (e.Row.Cells["unit_ad"].Value == DBNull.Value)
                {
                    dataViewRow.Row.SetColumnError("unit_ad", MissingValue);
                }

                // For each gas, NE locks the factor and shows an icon on the emissions cell in
                // place of a missing-value error. Otherwise an empty factor is flagged.
                if ((string)e.Row.Cells["nk_co2"].Value == "NE")
                {
                    e.Row.Cells["b_co2_ef"].Activation = Activation.NoEdit;
                    e.Row.Cells["c_co2_emissions"].Appearance.Image = Properties.Resources.ne;
                    e.Row.Cells["c_co2_emissions"].ToolTipText = NotEstimated;
                }
                else
                {
                    if (e.Row.Cells["b_co2_ef"].Value == DBNull.Value)
                    {
                        dataViewRow.Row.SetColumnError("b_co2_ef", MissingValue);
                    }
                }

                if ((string)e.Row.Cells["nk_ch4"].Value == "NE")
                {
                    e.Row.Cells["d_ch4_ef"].Activation = Activation.NoEdit;
                    e.Row.Cells["e_ch4_emissions"].Appearance.Image = Properties.Resources.ne;
                    e.Row.Cells["e_ch4_emissions"].ToolTipText = NotEstimated;
                }
                else
                {
                    if (e.Row.Cells["d_ch4_ef"].Value == DBNull.Value)
                    {
                        dataViewRow.Row.SetColumnError("d_ch4_ef", MissingValue);
                    }
                }

                if ((string)e.Row.Cells["nk_n2o"].Value == "NE")
                {
                    e.Row.Cells["f_n2o_ef"].Activation = Activation.NoEdit;
                    e.Row.Cells["g_n2o_emissions"].Appearance.Image = Properties.Resources.ne;
                    e.Row.Cells["g_n2o_emissions"].ToolTipText = NotEstimated;
                }
                else
                {
                    if (e.Row.Cells["f_n2o_ef"].Value == DBNull.Value)
                    {
                        dataViewRow.Row.SetColumnError("f_n2o_ef", MissingValue);
                    }
                }
            }
        }

        /// <summary>
        /// Setting both members to "value" means choosing a drop-down row writes the numeric factor
        /// into the grid cell. The factor table must contain the country, value, unit, lower_limit,
        /// upper_limit and emission_source columns named here and in setEFColumnTexts.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "value";
            EmissionFactors.ValueMember = "value";


            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            // Auto-fit is turned off so the fixed 200-pixel country width is kept.
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;

            e.Layout.Bands[0].Columns["country"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["country"].Width = 200;
            e.Layout.Bands[0].Columns["value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["lower_limit"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["upper_limit"].CellAppearance.TextHAlign = HAlign.Right;

            setEFColumnTexts(e.Layout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        /// <summary>
        /// Both members are "subcategory", so the grid cell stores the subcategory text. The table
        /// must also have a category column, which grid_CellListSelect copies into the row.
        /// </summary>
        private void uddSubcategories_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddSubcategories.DisplayMember = "subcategory";
            uddSubcategories.ValueMember = "subcategory";


            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.Bands[0].Columns["category"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["category"].Width = 200;
            e.Layout.Bands[0].Columns["subcategory"].Width = 300;


            UltraUtilities.ApplyStyle2Grid(uddSubcategories, null);
        }

        /// <summary>
        /// Both overloads pass straight to Data4UC, so any caption read before Data4UC is set would
        /// fail.
        /// </summary>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }

        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }


        /// <summary>
        /// Only the row-save button reacts to this; it starts disabled and hidden in the designer.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }


        
        private void setEnabledOnNK(bool enabled)
        {
            Grid.Enabled = enabled;
            btnUncertainties.Enabled = enabled;
        }

        /// <summary>
        /// Called on load and on language change. Legend labels get ": " appended, and the delete
        /// button gets "..." appended.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = String.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = String.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = String.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = String.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);

            btnUncertainties.Text = Uncertainties;
            btnDelSelRows.Text = String.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Layout members are checked before use because a language change can arrive before the
        /// grid or the factor drop-down has been bound and laid out.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && 
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Re-firing InitializeRow rebuilds the tooltips and missing-value errors with
                    // the new language's texts.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }

            // EmissionFactors has columns only after it has been given a data source in
            // grid_BeforeEnterEditMode.
            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && 
                EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null &&
                EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Sets the top-level and third-level captions from the translated properties. The column
        /// letters, formula captions and blank remark captions are fixed and are not touched here.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpActivity"].Header.Caption = Grp_Activity;
            gc["grpCO2"].Header.Caption = Grp_CO2;
            gc["grpCH4"].Header.Caption = Grp_CH4;
            gc["grpN2O"].Header.Caption = Grp_N2O;

            gc["grpHR2Category"].Header.Caption = Grp_Category;
            gc["grpHR2SubCategory"].Header.Caption = Grp_Subcategory;
            gc["grpHR2Activity"].Header.Caption = Grp_Activity;
            gc["grpHR2Unit"].Header.Caption = Grp_Unit;
            gc["grpHR2CO2EF"].Header.Caption = EmissionFactorCO2;
            gc["grpHR2CO2E"].Header.Caption = C_EmissionsCO2Gg;
            gc["grpHR2CH4EF"].Header.Caption = EmissionFactorCH4;
            gc["grpHR2CH4E"].Header.Caption = E_EmissionsCH4Gg;
            gc["grpHR2N2OEF"].Header.Caption = EmissionFactorN2O;
            gc["grpHR2N2OE"].Header.Caption = G_EmissionsN2OGg;
        }

        /// <summary>
        /// Requires every listed column to exist in the current factor table.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["country"].Header.Caption = EFCountry;
            cc["value"].Header.Caption = EFValue;
            cc["unit"].Header.Caption = EFUnit;
            cc["lower_limit"].Header.Caption = EFLowerLimit;
            cc["upper_limit"].Header.Caption = EFUpperLimit;
            cc["emission_source"].Header.Caption = EFEmissionSource;
        }

        /// <summary>
        /// The N2O notation-key dialog offers only NE. Cancel leaves the row unchanged, and OK with
        /// no selection clears the key.
        /// </summary>
        private void grid_N2O_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey formNotationKey = new FormNotationKey();
            formNotationKey.NkList.Add("NE");
            formNotationKey.ShowDialog(this);

            if (formNotationKey.DialogResult != DialogResult.OK)
                return;

            // Clearing nk_n2o lets grid_InitializeRow unlock the factor again and flag it if
            // empty.
            if (formNotationKey.SelectedNotationKey == null)
            {
                Grid.ActiveRow.Cells["nk_n2o"].Value = "";
                return;
            }

            // The factor is emptied before NE is stored, so the row never holds both a factor and
            // NE.
            Grid.ActiveRow.Cells["f_n2o_ef"].Value = DBNull.Value;
            Grid.ActiveRow.Cells["nk_n2o"].Value = "NE";
        }

        /// <summary>
        /// Same flow as the N2O handler, applied to d_ch4_ef and nk_ch4.
        /// </summary>
        private void grid_CH4_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey formNotationKey = new FormNotationKey();
            formNotationKey.NkList.Add("NE");
            formNotationKey.ShowDialog(this);

            if (formNotationKey.DialogResult != DialogResult.OK)
                return;

            if (formNotationKey.SelectedNotationKey == null)
            {
                Grid.ActiveRow.Cells["nk_ch4"].Value = "";
                return;
            }

            Grid.ActiveRow.Cells["d_ch4_ef"].Value = DBNull.Value;
            Grid.ActiveRow.Cells["nk_ch4"].Value = "NE";
        }

        /// <summary>
        /// Same flow as the N2O handler, applied to b_co2_ef and nk_co2.
        /// </summary>
        private void grid_CO2_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey formNotationKey = new FormNotationKey();
            formNotationKey.NkList.Add("NE");
            formNotationKey.ShowDialog(this);

            if (formNotationKey.DialogResult != DialogResult.OK)
                return;

            if (formNotationKey.SelectedNotationKey == null)
            {
                Grid.ActiveRow.Cells["nk_co2"].Value = "";
                return;
            }

            Grid.ActiveRow.Cells["b_co2_ef"].Value = DBNull.Value;
            Grid.ActiveRow.Cells["nk_co2"].Value = "NE";
        }

        /// <summary>
        /// The activity notation-key dialog offers C, IE and NO. Cancel does nothing, and OK with
        /// no selection clears a_nk.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey formNotationKey = new FormNotationKey();
            formNotationKey.NkList.Add("C");
            formNotationKey.NkList.Add("IE");
            formNotationKey.NkList.Add("NO");
            formNotationKey.ShowDialog(this);

            if (formNotationKey.DialogResult != DialogResult.OK)
                return;

            if (formNotationKey.SelectedNotationKey == null)
            {
                Grid.ActiveRow.Cells["a_nk"].Value = "";
                return;
            }

            // Any key other than C wipes the row's activity, unit, all three factors and the
            // per-gas NE keys, to match the cells that grid_InitializeRow will lock. C keeps all
            // the data.
            if (formNotationKey.SelectedNotationKey.NotationKeyAbbreviation != "C")
            {
                // Discards the pending edit in the active cell before the values are cleared, so
                // that edit cannot write a value back afterward.
                Grid.ActiveCell.CancelUpdate();
                Grid.ActiveRow.Cells["a_activity"].Value = DBNull.Value;
                Grid.ActiveRow.Cells["unit_ad"].Value = DBNull.Value;
                Grid.ActiveRow.Cells["b_co2_ef"].Value = DBNull.Value;
                Grid.ActiveRow.Cells["d_ch4_ef"].Value = DBNull.Value;
                Grid.ActiveRow.Cells["f_n2o_ef"].Value = DBNull.Value;
                Grid.ActiveRow.Cells["nk_co2"].Value = "";
                Grid.ActiveRow.Cells["nk_ch4"].Value = "";
                Grid.ActiveRow.Cells["nk_n2o"].Value = "";
            }

            // Stored last, after any clearing. For example, choosing NO empties the row and then
            // sets a_nk to "NO", which grid_InitializeRow shows with the matching icon and
            // tooltip.
            Grid.ActiveRow.Cells["a_nk"].Value = formNotationKey.SelectedNotationKey.NotationKeyAbbreviation;
        }

        /// <summary>
        /// Captions are applied at load, so Data4UC must already be assigned by this point.
        /// </summary>
        private void ucTP1B2_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens a modal time-series editor for this control and the shared current worksheet.
            // OnUCActivate then reloads the subcategories and runs FillData again once the dialog
            // closes.
            FormTimeseriesDataEntry timeseriesEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            timeseriesEntry.ShowDialog(this);
            // Reload data as newly entered may be available.
            OnUCActivate();
        }
    }
}
