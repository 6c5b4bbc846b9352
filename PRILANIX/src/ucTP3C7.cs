/*
 * Shows a rice-cultivation methane worksheet as an editable grid. Each row pairs a rice ecosystem
 * and a land subcategory with its available area. The row's area, cultivation period, baseline
 * factor and scaling factors feed grid formulas that derive SFo, the daily factor EFi and the
 * emissions. OnUCActivate binds five drop-downs and the gas combo, then runs the gas-selection
 * handler, which raises SelectedGasChanged and asks Data4UC to fill the grid.
 * grid_InitializeLayout builds the header-group tree, and grid_InitializeRow and
 * grid_BeforeCellUpdate keep the per-row rules. Every caption is fetched from Data4UC by numeric
 * id, so Data4UC must be assigned before the control loads.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using MimeVex.Common.Comparers;
using ColumnStyle = Infragistics.Win.UltraWinGrid.ColumnStyle;

#endregion

namespace PRILANIX
{
    public class ucTP3C7 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Members
        /// <summary>
        /// Source of captions, factor tables, worksheets and grid data. uc_Load already calls
        /// getText through it, so it has to be set before the control is shown.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Backs Initialization, which this class sets to true only while OnUCActivate rebinds its
        /// data sources.
        /// </summary>
        private bool initialization;
        /// <summary>
        /// Value list for the sfw column; grid_BeforeEnterEditMode filters it down to the active
        /// row's ecosystem before editing starts.
        /// </summary>
        private UltraDropDown emissionFactors;
        /// <summary>
        /// Value list for the sfp column, bound to the worksheet's pre-season factor table.
        /// </summary>
        private UltraDropDown sfpFactors;
        /// <summary>
        /// Value list for the cfoa column, bound to the worksheet's organic-amendment carbon table.
        /// </summary>
        private UltraDropDown oaFactors;
        /// <summary>
        /// Value list for the CustomLandType column; picking a row here also copies its area_max
        /// into the grid row through grid_CellListSelect.
        /// </summary>
        private UltraDropDown uddLandType;
        /// <summary>
        /// Value list for rice_ecosys_id, which stores the ecosystem Id and shows its name.
        /// </summary>
        private UltraDropDown uddRiceEcosys;
        #endregion

        #region IWorksheetUC Members
        #region Properties
        /// <summary>
        /// Set to SharedItems.Instance in the constructor, though the methods below reach the
        /// singleton directly.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }
        /// <summary>
        /// Rebuilt on every activation from the rice-ecosystem manager, then bound to
        /// uddRiceEcosys.
        /// </summary>
        private BindingList<RiceEcosystem> blRiceEcosys { get; set; }

        public bool Initialization { get { return initialization; } set { initialization = value; } }
        public UltraGrid Grid { get { return grid3C7; } }
        public Button BtnRowSave { get { return btnRowSave; } }
        /// <summary>
        /// No delete button is exposed; rows are deleted through the grid itself, whose layout sets
        /// AllowDelete.
        /// </summary>
        public Button BtnDelRows { get { return null; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }
        public IData4WorksheetUC Data4UC { get { return data4UC; } set { data4UC = value; } }
        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// Stored trimmed, so the getter returns the label text without surrounding spaces.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }
        public UltraDropDown EmissionFactors { get { return emissionFactors; } set { emissionFactors = value; } }
        public UltraDropDown SfpFactors { get { return sfpFactors; } set { sfpFactors = value; } }
        public UltraDropDown OAFactors { get { return oaFactors; } set { oaFactors = value; } }

        /// <summary>
        /// These captions are looked up by id on every read rather than cached, so a language
        /// change is picked up the next time a header is built.
        /// </summary>
        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }
        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        private string Equation { get { return getText(652); } }
        private string RiceEcosystem { get { return getText(873); } }// = "Rice ecosystem"
        /// <summary>
        /// The translated label comes first and the unit line follows a line break, letting the
        /// wrapped group header show the unit on its own line.
        /// </summary>
        private string Area { get { return string.Format("{1}{0}(ha/yr)", Environment.NewLine, getText(878)); ; } } // = "Area{0}(ha/yr)"
        private string AvailableArea { get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(816)); ; } } // = "Available area{0}(ha)"
        /// <summary>
        /// Two ids are combined: the first gives the label, the second gives the day unit placed
        /// inside the parentheses.
        /// </summary>
        private string CultivationPeriod { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(879), getText(695)); ; } } // = "Cultivation{0}period{0}(d)"
        /// <summary>
        /// Reuses the day-unit text from CultivationPeriod, so both headers change together when
        /// that text changes.
        /// </summary>
        private string EmissionFactor { get { return string.Format("{1}{0}(kg CH4 /(ha {2}))", Environment.NewLine, getText(880), getText(695)); ; } } // = "Emission factor{0}(kg CH4 /(ha d))"
        private string Sfw { get { return getText(881); } } // = "Water{0}regime"
        private string Sfp { get { return getText(882); } } // = "Pre-season{0}water{0}regime"
        /// <summary>
        /// The amendment unit inside the parentheses is itself a translated text, inserted before
        /// "/ ha".
        /// </summary>
        private string ROA { get { return string.Format("{1}{0}({2} / ha)", Environment.NewLine, getText(883), getText(261)); } } // = "Rate of{0}application{0}(t dm amendment/ ha)"
        private string CFOA { get { return getText(884); } } // = "Carbon content{0}of organic{0}amendments applied"
        private string Sfo { get { return getText(885); } } // = "Organic{0}amendments"
        private string Sfsr { get { return getText(886); } } // = "Soil{0}type"
        private string EFi { get { return string.Format("{1}{0}(kg CH4 /(ha {2}))", Environment.NewLine, getText(887), getText(695)); } } // = "Daily emissions{0}(kg CH4 /ha{0}{0}/d)"
        private string Emissions { get { return string.Format("{1}{0}(Gg CH4/yr)", Environment.NewLine, getText(888)); } } // = "Emissions{0}(Gg CH4{0}/yr)"
        private string SubcategoriesForReportingYear { get { return getText(666); } } // = "Subcategories for reporting year"
        /// <summary>
        /// Only the word before the number is translated; the table numbers stay fixed.
        /// </summary>
        private string Table511 { get { return string.Format("{0} 5.11", getText(762)); } } // = "Table 5.11"
        private string Table512 { get { return string.Format("{0} 5.12", getText(762)); } } // = "Table 5.12"
        private string Table513 { get { return string.Format("{0} 5.13", getText(762)); } } // = "Table 5.13"
        private string Table514 { get { return string.Format("{0} 5.14", getText(762)); } } // = "Table 5.14"
        #endregion

        #region Methods
        //---DisplayLayout--------------------------------------------------

        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Row and cell error info is switched on so the SetColumnError messages set in
            // grid_InitializeRow and elsewhere appear as error icons.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Switches off the designer's ResizeAllColumns, so the grouped columns keep their own
            // widths instead of being squeezed to the grid width.
            e.Layout.AutoFitStyle = AutoFitStyle.None;

            // Column headers are hidden and group layout is used, so every caption a user sees
            // comes from the group tree built below. The top level holds grp1, the six equation
            // groups and grpDoc; each column then sits under a chain of three nested groups.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            // Blank top-level group above the ecosystem column, which belongs to no equation.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpA", Equation + " 2.2"); // = Equation
            e.Layout.Bands[0].Groups.Add("grpB", Equation + " 5.1"); // = Equation
            e.Layout.Bands[0].Groups.Add("grpC", Equation + " 5.2"); // = Equation
            e.Layout.Bands[0].Groups.Add("grpD", Equation + " 5.3"); // = Equation
            e.Layout.Bands[0].Groups.Add("grpE", Equation + " 5.2"); // = Equation
            e.Layout.Bands[0].Groups.Add("grpF", Equation + " 5.1"); // = Equation

            // Top-level group that will hold the action buttons created at the end of this method.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // First nested level: one group per quantity, carrying its translated name and unit
            // and attached to the equation that uses it.
            e.Layout.Bands[0].Groups.Add("grpRE1", "");
            e.Layout.Bands[0].Groups["grpRE1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories1", "");
            e.Layout.Bands[0].Groups["grpSubcategories1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("grpAA1", AvailableArea);
            e.Layout.Bands[0].Groups["grpAA1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpCP1", CultivationPeriod);
            e.Layout.Bands[0].Groups["grpCP1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpEFc1", EmissionFactor);
            e.Layout.Bands[0].Groups["grpEFc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpSfw1", Sfw);
            e.Layout.Bands[0].Groups["grpSfw1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpSfp1", Sfp);
            e.Layout.Bands[0].Groups["grpSfp1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpRoa1", ROA);
            e.Layout.Bands[0].Groups["grpRoa1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpCfoa1", CFOA);
            e.Layout.Bands[0].Groups["grpCfoa1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpSfo1", Sfo);
            e.Layout.Bands[0].Groups["grpSfo1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("grpSfsr1", Sfsr);
            e.Layout.Bands[0].Groups["grpSfsr1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("grpEFi1", EFi);
            e.Layout.Bands[0].Groups["grpEFi1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("grpEmissions1", Emissions);
            e.Layout.Bands[0].Groups["grpEmissions1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Second nested level: table references or the formula text that applies to each
            // quantity; empty captions keep the three levels aligned across all columns.
            e.Layout.Bands[0].Groups.Add("grpRE2", RiceEcosystem);
            e.Layout.Bands[0].Groups["grpRE2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRE1"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories2", SubcategoriesForReportingYear);
            e.Layout.Bands[0].Groups["grpSubcategories2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories1"];
            e.Layout.Bands[0].Groups.Add("grpAA2", "");
            e.Layout.Bands[0].Groups["grpAA2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA1"];
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];
            e.Layout.Bands[0].Groups.Add("grpCP2", "");
            e.Layout.Bands[0].Groups["grpCP2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCP1"];
            e.Layout.Bands[0].Groups.Add("grpEFc2", Table511);
            e.Layout.Bands[0].Groups["grpEFc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFc1"];
            e.Layout.Bands[0].Groups.Add("grpSfw2", Table512);
            e.Layout.Bands[0].Groups["grpSfw2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfw1"];
            e.Layout.Bands[0].Groups.Add("grpSfp2", Table513);
            e.Layout.Bands[0].Groups["grpSfp2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfp1"];
            e.Layout.Bands[0].Groups.Add("grpRoa2", "");
            e.Layout.Bands[0].Groups["grpRoa2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRoa1"];
            e.Layout.Bands[0].Groups.Add("grpCfoa2", Table514);
            e.Layout.Bands[0].Groups["grpCfoa2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCfoa1"];
            // The SFo caption shows the same expression that the computed sfo column evaluates
            // further down.
            e.Layout.Bands[0].Groups.Add("grpSfo2", "SFo=(1+ROAi*CFOAi)^0.59");
            e.Layout.Bands[0].Groups["grpSfo2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfo1"];
            e.Layout.Bands[0].Groups.Add("grpSfsr2", "");
            e.Layout.Bands[0].Groups["grpSfsr2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfsr1"];
            e.Layout.Bands[0].Groups.Add("grpEFi2", "EFi = EFc * SFw * SFp * SFo * SFs,r");
            e.Layout.Bands[0].Groups["grpEFi2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFi1"];
            e.Layout.Bands[0].Groups.Add("grpEmissions2", "CH4 = A * t * EFi * 10^-6");
            e.Layout.Bands[0].Groups["grpEmissions2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];

            // Third nested level: the symbol for each quantity, the innermost group that each data
            // column is placed under.
            e.Layout.Bands[0].Groups.Add("grpRE3", "");
            e.Layout.Bands[0].Groups["grpRE3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRE2"];
            e.Layout.Bands[0].Groups.Add("grpSubcategories3", "");
            e.Layout.Bands[0].Groups["grpSubcategories3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories2"];
            e.Layout.Bands[0].Groups.Add("grpAA3", "");
            e.Layout.Bands[0].Groups["grpAA3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA2"];
            e.Layout.Bands[0].Groups.Add("grpArea3", "A");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];
            e.Layout.Bands[0].Groups.Add("grpCP3", "t");
            e.Layout.Bands[0].Groups["grpCP3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCP2"];
            e.Layout.Bands[0].Groups.Add("grpEFc3", "EFc");
            e.Layout.Bands[0].Groups["grpEFc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFc2"];
            e.Layout.Bands[0].Groups.Add("grpSfw3", "SFw");
            e.Layout.Bands[0].Groups["grpSfw3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfw2"];
            e.Layout.Bands[0].Groups.Add("grpSfp3", "SFp");
            e.Layout.Bands[0].Groups["grpSfp3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfp2"];
            e.Layout.Bands[0].Groups.Add("grpRoa3", "ROAi");
            e.Layout.Bands[0].Groups["grpRoa3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRoa2"];
            e.Layout.Bands[0].Groups.Add("grpCfoa3", "CFOAi");
            e.Layout.Bands[0].Groups["grpCfoa3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCfoa2"];
            e.Layout.Bands[0].Groups.Add("grpSfo3", "SFo");
            e.Layout.Bands[0].Groups["grpSfo3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfo2"];
            e.Layout.Bands[0].Groups.Add("grpSfsr3", "SFs,r");
            e.Layout.Bands[0].Groups["grpSfsr3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfsr2"];
            e.Layout.Bands[0].Groups.Add("grpEFi3", "EFi");
            e.Layout.Bands[0].Groups["grpEFi3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFi2"];
            e.Layout.Bands[0].Groups.Add("grpEmissions3", "CH4");
            e.Layout.Bands[0].Groups["grpEmissions3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // These columns stay in the data but are hidden; a_nk and e_nk are still read as the
            // row's NK flags by grid_InitializeRow and grid_BeforeCellDeactivate.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;

            // Shows ecosystem names but stores the Id; grid_InitializeRow tests this value to lock
            // the factor cells.
            e.Layout.Bands[0].Columns["rice_ecosys_id"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRE3"];
            e.Layout.Bands[0].Columns["rice_ecosys_id"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["rice_ecosys_id"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["rice_ecosys_id"].ValueList = uddRiceEcosys;
            e.Layout.Bands[0].Columns["rice_ecosys_id"].Style = ColumnStyle.DropDownList;

            // The land-type drop-down uses the name as both value and display, so the cell stores
            // the subcategory name itself.
            e.Layout.Bands[0].Columns["CustomLandType"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSubcategories3"];
            e.Layout.Bands[0].Columns["CustomLandType"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandType"].ValueList = uddLandType;
            e.Layout.Bands[0].Columns["CustomLandType"].Style = ColumnStyle.DropDownList;

            // Read-only; it changes only when a subcategory is picked, and it is the lower bound
            // enforced on area.
            e.Layout.Bands[0].Columns["area_max"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpAA3"];
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            // Activity-data column with a floor of 0 and an NK editor button that toggles the
            // activity NK flag through grid_Activity_NK_Click.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area"].Tag = UltraUtilities.ColumnTag.actvt_data;
            e.Layout.Bands[0].Columns["area"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["area"], new EditorButtonEventHandler(grid_Activity_NK_Click));
            e.Layout.Bands[0].Columns["cult_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCP3"];
            e.Layout.Bands[0].Columns["cult_period"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cult_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cult_period"].MinValue = 0;
            // The baseline factor is typed in directly; unlike sfw, sfp and cfoa it has no value
            // list.
            e.Layout.Bands[0].Columns["ef_c"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFc3"];
            e.Layout.Bands[0].Columns["ef_c"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["ef_c"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_c"].MinValue = 0;
            // Offers the ef_value of each EmissionFactors row, so the cell stores the chosen
            // number, not a key.
            e.Layout.Bands[0].Columns["sfw"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfw3"];
            e.Layout.Bands[0].Columns["sfw"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["sfw"].ValueList = EmissionFactors;
            e.Layout.Bands[0].Columns["sfw"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["sfw"].MinValue = 0;
            e.Layout.Bands[0].Columns["sfp"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfp3"];
            e.Layout.Bands[0].Columns["sfp"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["sfp"].ValueList = SfpFactors;
            e.Layout.Bands[0].Columns["sfp"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["sfp"].MinValue = 0;
            e.Layout.Bands[0].Columns["roa"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRoa3"];
            e.Layout.Bands[0].Columns["roa"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["roa"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["roa"].MinValue = 0;
            e.Layout.Bands[0].Columns["cfoa"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCfoa3"];
            e.Layout.Bands[0].Columns["cfoa"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["cfoa"].ValueList = OAFactors;
            e.Layout.Bands[0].Columns["cfoa"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["cfoa"].MinValue = 0;
            // Three unbound columns computed by formula follow, chained by column key: sfo feeds
            // ef_i, and ef_i feeds emissions.
            UltraGridColumn col;
            col = e.Layout.Bands[0].Columns.Add("sfo");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfo3"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            // Example: roa 2 and cfoa 0.4 give (1 + 0.8)^0.59 = 1.8^0.59, about 1.41.
            col.Formula = "(1 + [roa] * [cfoa]) ^ 0.59";
            e.Layout.Bands[0].Columns["sfsr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSfsr3"];
            e.Layout.Bands[0].Columns["sfsr"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["sfsr"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["sfsr"].MinValue = 0;
            col = e.Layout.Bands[0].Columns.Add("ef_i");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEFi3"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            // Example: ef_c 1.3, sfw 0.6, sfp 1, sfo 1.41 and sfsr 1 give 1.3 × 0.6 × 1.41 ≈ 1.10
            // kg CH4 per ha per day.
            col.Formula = "[ef_c] * [sfw] * [sfp] * [sfo] * [sfsr]";
            col = e.Layout.Bands[0].Columns.Add("emissions");
            col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpEmissions3"];
            col.CellAppearance.TextHAlign = HAlign.Right;
            col.Tag = UltraUtilities.ColumnTag.total_gg;
            // Dividing by 1,000,000 turns kg into Gg. Example: 1000 ha × 120 days × 1.10 = 132,000
            // kg, which gives 0.132 Gg.
            col.Formula = "([area] * [cult_period] * [ef_i]) / 1000000";
            // An NK button on the computed column toggles the emission NK flag through
            // grid_Emissions_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(col, new EditorButtonEventHandler(grid_Emissions_NK_Click));

            // Action buttons go into the documentation group; the raw documentation column is then
            // hidden behind them.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Footer totals for area and emissions; the footer caption comes from the text
            // assigned to the grid control.
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumEmissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);//"Emissions";
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Fixes the label heights of the ecosystem column's upper groups, which carry no
            // equation caption, so its header lines up with the neighbouring equation headers.
            e.Layout.Bands[0].Groups["grpRE1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            e.Layout.Bands[0].Groups["grpRE2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);

            // A custom comparer sorts rows by subcategory, with an ascending indicator set on this
            // column.
            e.Layout.Bands[0].Columns["CustomLandType"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandType"].SortIndicator = SortIndicator.Ascending;
        }
        /// <summary>
        /// Runs for each row as it is initialised, and again for all rows when changeDynamicTexts
        /// refreshes them. The five factor cells are reset to editable with default colour first;
        /// otherwise a row whose ecosystem changes away from 2 would keep its locked cells. The NK
        /// helper then applies the flags, and the ecosystem branch comes after it, so its locking
        /// is the last word. Finally the area error is recomputed.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;
            e.Row.Cells["sfw"].Activation = Activation.AllowEdit;
            e.Row.Cells["sfw"].Appearance.ResetBackColor();
            e.Row.Cells["sfp"].Activation = Activation.AllowEdit;
            e.Row.Cells["sfp"].Appearance.ResetBackColor();
            e.Row.Cells["roa"].Activation = Activation.AllowEdit;
            e.Row.Cells["roa"].Appearance.ResetBackColor();
            e.Row.Cells["cfoa"].Activation = Activation.AllowEdit;
            e.Row.Cells["cfoa"].Appearance.ResetBackColor();
            e.Row.Cells["sfsr"].Activation = Activation.AllowEdit;
            e.Row.Cells["sfsr"].Appearance.ResetBackColor();
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["a_nk"].Value as string, e.Row.Cells["e_nk"].Value as string);

            // An unreadable or empty ecosystem id becomes -1, so only a stored value of 2 locks
            // the factor cells.
            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["rice_ecosys_id"].Value, -1) == 2)
            {
                // For that ecosystem each scaling factor loses its error text and its value and is
                // disabled and greyed, so nothing left in those cells can carry into the formulas
                // or show stale errors.
                drv.Row.SetColumnError("sfw", "");
                drv.Row["sfw"] = DBNull.Value;
                e.Row.Cells["sfw"].Activation = Activation.Disabled;
                e.Row.Cells["sfw"].Appearance.BackColor = Color.LightGray;
                drv.Row.SetColumnError("sfp", "");
                drv.Row["sfp"] = DBNull.Value;
                e.Row.Cells["sfp"].Activation = Activation.Disabled;
                e.Row.Cells["sfp"].Appearance.BackColor = Color.LightGray;
                drv.Row.SetColumnError("roa", "");
                drv.Row["roa"] = DBNull.Value;
                e.Row.Cells["roa"].Activation = Activation.Disabled;
                e.Row.Cells["roa"].Appearance.BackColor = Color.LightGray;
                drv.Row.SetColumnError("cfoa", "");
                drv.Row["cfoa"] = DBNull.Value;
                e.Row.Cells["cfoa"].Activation = Activation.Disabled;
                e.Row.Cells["cfoa"].Appearance.BackColor = Color.LightGray;
                drv.Row.SetColumnError("sfsr", "");
                drv.Row["sfsr"] = DBNull.Value;
                e.Row.Cells["sfsr"].Activation = Activation.Disabled;
                e.Row.Cells["sfsr"].Appearance.BackColor = Color.LightGray;
            }

            // The error is cleared before the test so a row brought back into range loses it.
            // Empty values count as 0: for example, area_max 500 with area 400 sets the error,
            // while an empty area with no area_max does not.
            drv.Row.SetColumnError("area", "");
            if (Utilities.Convert2DoubleOrDefault(e.Row.Cells["area"].Value, 0) < Utilities.Convert2DoubleOrDefault(e.Row.Cells["area_max"].Value, 0))
                drv.Row.SetColumnError("area", getText(1696));
        }
        /// <summary>
        /// Hands the emission NK toggle for the active row to the shared helper, then deactivates
        /// the active cell so the grid leaves the cell whose button was pressed.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }
        /// <summary>
        /// The activity helper gets both flag keys, so it can update the emission flag along with
        /// the activity flag.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
                Grid.ActiveCell.Activated = false;
        }
        /// <summary>
        /// Each time a cell is left, the shared helper receives that cell and the row's current NK
        /// flags; this reads the active row, so it expects one to exist whenever a cell
        /// deactivates.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value as string, Grid.ActiveRow.Cells["e_nk"].Value as string);
        }
        /// <summary>
        /// Only the area column is checked. Clearing it to DBNull is allowed. A negative value is
        /// rejected with a warning, and so is a value below the row's available area: with area_max
        /// 500, entering 450 is cancelled and the message ends in "(500)". This is the same bound
        /// that grid_InitializeRow flags as a row error.
        /// </summary>
        private void grid_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            if (e.Cell.Column.Key == "area")
            {
                if (e.NewValue == DBNull.Value)
                    return;
                // The cast expects the area column to hold doubles.
                if ((double)e.NewValue < 0)
                {
                    MessageBox.Show(getText(719), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);// = "Negative values can not be entered", = "Warning"
                    e.Cancel = true;
                    return;
                }
                if ((double)e.NewValue < Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["area_max"].Value, 0))
                {
                    string msg = getText(1696) + " (" + e.Cell.Row.Cells["area_max"].Value.ToString() + ")";
                    MessageBox.Show(msg, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// When a subcategory is picked from the list, the chosen drop-down row's available area is
        /// copied into area_max; nothing is copied if no list or no selected row is found.
        /// </summary>
        private void grid_CellListSelect(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "CustomLandType")
            {
                UltraDropDown uddl = e.Cell.ValueListResolved as UltraDropDown;
                if (uddl == null || uddl.SelectedRow == null)
                    return;
                e.Cell.Row.Cells["area_max"].Value = uddl.SelectedRow.Cells["area_max"].Value;
            }
        }
        /// <summary>
        /// Before an sfw cell enters edit mode, the water-regime factor list is filtered on
        /// ecosystem_id equal to the row's rice_ecosys_id, so only that ecosystem's factors are
        /// offered.
        /// </summary>
        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (Grid.ActiveCell == null) return;
            if (Grid.ActiveCell.Column.Key == "sfw")
            {
                UltraUtilities.ApplyGenericFilter(EmissionFactors.DisplayLayout.Bands[0], "ecosystem_id", Grid.ActiveRow.Cells["rice_ecosys_id"].Value, true);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// InitializeComponent must run first so the labels, combo and grid exist. The five
        /// drop-downs are created in code with their InitializeLayout handlers attached before
        /// OnUCActivate assigns their data, so each one is laid out when first bound. The event
        /// subscriptions are made only here; OnUCDeactivate removes them, and OnUCActivate does not
        /// add them back.
        /// </summary>
        public ucTP3C7(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;

            EventDistributor = eventDistributor;

            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);
            SfpFactors = new UltraDropDown();
            SfpFactors.InitializeLayout += new InitializeLayoutEventHandler(SfpFactors_InitializeLayout);
            OAFactors = new UltraDropDown();
            OAFactors.InitializeLayout += new InitializeLayoutEventHandler(OAFactors_InitializeLayout);
            uddLandType = new UltraDropDown();
            uddLandType.InitializeLayout += new InitializeLayoutEventHandler(uddLandType_InitializeLayout);
            uddRiceEcosys = new UltraDropDown();
            uddRiceEcosys.InitializeLayout += new InitializeLayoutEventHandler(uddRiceEcosys_InitializeLayout);

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Every column is hidden except Ecosystem; the Id column still serves as the value that
        /// the grid cell stores.
        /// </summary>
        private void uddRiceEcosys_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddRiceEcosys.ValueMember = "Id";
            uddRiceEcosys.DisplayMember = "Ecosystem";
            foreach (UltraGridColumn col in e.Layout.Bands[0].Columns)
            {
                col.Hidden = true;
            }
            e.Layout.Bands[0].Columns["Ecosystem"].Hidden = false;
            setUddRiceEcosysColumnTexts(e.Layout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(uddRiceEcosys, null);
        }
        /// <summary>
        /// Display and value are the same name column, matching the grid column that stores the
        /// subcategory name.
        /// </summary>
        private void uddLandType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddLandType.DisplayMember = "CustomLandType";
            uddLandType.ValueMember = "CustomLandType";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["CustomLandType"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["area_max"].CellAppearance.BackColor = Color.LightGray;
            setUddLandTypeColumnTexts(uddLandType.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(uddLandType, null);
        }
        /// <summary>
        /// Display and value are both ef_value, so choosing a row writes the carbon content number
        /// straight into the cfoa cell.
        /// </summary>
        private void OAFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            OAFactors.DisplayMember = "ef_value";
            OAFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["organic_amendment"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["organic_amendment"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["organic_amendment"].Width = 300;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["uncertainty"].CellAppearance.TextHAlign = HAlign.Right;
            setOAColumnTexts(OAFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(OAFactors, null);
        }
        /// <summary>
        /// Display and value are both ef_value, so the sfp cell holds the factor itself.
        /// </summary>
        private void SfpFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            SfpFactors.DisplayMember = "ef_value";
            SfpFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["water_regime"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["water_regime"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["water_regime"].Width = 250;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["uncertainty"].CellAppearance.TextHAlign = HAlign.Right;
            setSfpColumnTexts(SfpFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(SfpFactors, null);
        }
        /// <summary>
        /// ecosystem_id is hidden here but stays in the table, because grid_BeforeEnterEditMode
        /// filters on it.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "ef_value";
            EmissionFactors.ValueMember = "ef_value";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["ecosystem_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ecosystem"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ecosystem"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["ecosystem"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["ecosystem"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["water_regime"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["water_regime"].Width = 230;
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["uncertainty"].CellAppearance.TextHAlign = HAlign.Right;
            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(EmissionFactors, null);
        }

        /// <summary>
        /// Static labels are relabelled first, then the grid and drop-down captions, which need
        /// their layouts to exist.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }
        /// <summary>
        /// The grid and the three factor drop-downs are restyled; the land-type and ecosystem
        /// drop-downs are styled only in their own InitializeLayout handlers.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            if (EmissionFactors != null)
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            if (SfpFactors != null)
                UltraUtilities.ApplyStyle2Grid(SfpFactors, e);
            if (OAFactors != null)
                UltraUtilities.ApplyStyle2Grid(OAFactors, e);
        }

        /// <summary>
        /// Initialization stays true while every source is rebound and the grid is refilled. Each
        /// factor source is cleared before reassignment, so the drop-down detaches from its
        /// previous table before binding the new one.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            //Emission factor
            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(null);

            //Rice ecosystems
            blRiceEcosys = new BindingList<RiceEcosystem>(new List<RiceEcosystem>(ManagersAfolu.MngRiceEcosystem.GetItems()));
            uddRiceEcosys.DataSource = blRiceEcosys;

            // If the current worksheet is not a ws3C7, the pre-season, amendment and land-type
            // drop-downs keep whatever they were bound to before.
            ws3C7 ws = Data4UC.GetWorksheet(SharedItems.Instance.Worksheet) as ws3C7;
            if (ws != null)
            {
                SfpFactors.DataSource = null;
                SfpFactors.DataSource = ws.GetSfpFactorTable();
                OAFactors.DataSource = null;
                OAFactors.DataSource = ws.GetCFOATable();
                uddLandType.DataSource = null;
                uddLandType.DataSource = ws.GetLandTypeTable();
            }

            // The gas list holds every gas that the manager's IpccCodeWS index returns for the
            // current IPCC code and worksheet, added in the order the loop visits them.
            BindingSource bs = new BindingSource();
            Data4UC.MngGas.LoopAndExecute("IpccCodeWS", delegate(Gas gas) { bs.Add(gas); },
                new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            cbxGas.DataSource = bs;
            cbxGas.DisplayMember = "FullName";
            // Binding the combo does not raise SelectionChangeCommitted, which fires only on user
            // action, so the handler is called directly to announce the gas and fill the grid for
            // the first item.
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());

            Initialization = false;
        }
        /// <summary>
        /// Only detaches the language and colour-scheme handlers; bound data and grid contents are
        /// left as they are.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Only the row-save button follows the enabled flag; the other controls are not affected.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        //---Texts----------------------------------------------------
        private string getText(int id) { return Data4UC.getText(id); }
        /// <summary>
        /// Looks up a caption keyed by the control itself rather than by a numeric id.
        /// </summary>
        private string getText(Control ctrl) { return Data4UC.getText(ctrl); }

        /// <summary>
        /// Runs on Load and on every language change; each legend label gets ": " appended after
        /// its translated text.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);

            lblGas.Text = getText(247); //247 = Gas
            btnTSEntry.Text = getText(1242); // = "Time series data entry..."
        }
        /// <summary>
        /// Every step is guarded because a language change can arrive before the grid or a
        /// drop-down has been bound and laid out. Refreshing rows with FireInitializeRow re-runs
        /// grid_InitializeRow, so the area error message is rebuilt in the new language.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }

            if (EmissionFactors.DisplayLayout != null && EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 && EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            if (SfpFactors.DisplayLayout != null && SfpFactors.DisplayLayout.Bands != null && SfpFactors.DisplayLayout.Bands.Count > 0 && SfpFactors.DisplayLayout.Bands[0].Columns != null && SfpFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                setSfpColumnTexts(SfpFactors.DisplayLayout.Bands[0].Columns);
            if (OAFactors.DisplayLayout != null && OAFactors.DisplayLayout.Bands != null && OAFactors.DisplayLayout.Bands.Count > 0 && OAFactors.DisplayLayout.Bands[0].Columns != null && OAFactors.DisplayLayout.Bands[0].Columns.Count > 0)
                setOAColumnTexts(OAFactors.DisplayLayout.Bands[0].Columns);
            if (uddLandType.DisplayLayout != null && uddLandType.DisplayLayout.Bands != null && uddLandType.DisplayLayout.Bands.Count > 0 && uddLandType.DisplayLayout.Bands[0].Columns != null && uddLandType.DisplayLayout.Bands[0].Columns.Count > 0)
                setUddLandTypeColumnTexts(uddLandType.DisplayLayout.Bands[0].Columns);
            if (uddRiceEcosys.DisplayLayout != null && uddRiceEcosys.DisplayLayout.Bands != null && uddRiceEcosys.DisplayLayout.Bands.Count > 0 && uddRiceEcosys.DisplayLayout.Bands[0].Columns != null && uddRiceEcosys.DisplayLayout.Bands[0].Columns.Count > 0)
                setUddRiceEcosysColumnTexts(uddRiceEcosys.DisplayLayout.Bands[0].Columns);
        }

        /// <summary>
        /// Repeats the translatable captions set in grid_InitializeLayout by the same group keys,
        /// so a renamed group has to be changed in both places. Fixed formula and symbol captions
        /// are not touched.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpA"].Header.Caption = Equation + " 2.2"; // = equation
            gc["grpB"].Header.Caption = Equation + " 5.1"; // = equation
            gc["grpC"].Header.Caption = Equation + " 5.2"; // = equation
            gc["grpD"].Header.Caption = Equation + " 5.3"; // = equation
            gc["grpE"].Header.Caption = Equation + " 5.2"; // = equation
            gc["grpF"].Header.Caption = Equation + " 5.1"; // = equation
            gc["grpAA1"].Header.Caption = AvailableArea;
            gc["grpArea1"].Header.Caption = Area;
            gc["grpCP1"].Header.Caption = CultivationPeriod;
            gc["grpEFc1"].Header.Caption = EmissionFactor;
            gc["grpSfw1"].Header.Caption = Sfw;
            gc["grpSfp1"].Header.Caption = Sfp;
            gc["grpRoa1"].Header.Caption = ROA;
            gc["grpCfoa1"].Header.Caption = CFOA;
            gc["grpSfo1"].Header.Caption = Sfo;
            gc["grpSfsr1"].Header.Caption = Sfsr;
            gc["grpEFi1"].Header.Caption = EFi;
            gc["grpEmissions1"].Header.Caption = Emissions;
            gc["grpRE2"].Header.Caption = RiceEcosystem;
            gc["grpSubcategories2"].Header.Caption = SubcategoriesForReportingYear;
            gc["grpEFc2"].Header.Caption = Table511;
            gc["grpSfw2"].Header.Caption = Table512;
            gc["grpSfp2"].Header.Caption = Table513;
            gc["grpCfoa2"].Header.Caption = Table514;
        }
        /// <summary>
        /// Relabels the EmissionFactors columns; the hidden ecosystem_id column gets no caption.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["ecosystem"].Header.Caption = getText(873)/*"Rice ecosystem"*/;
            cc["water_regime"].Header.Caption = getText(889)/*"Water regime"*/;
            cc["ef_value"].Header.Caption = getText(890)/*"Emission factor"*/;
            cc["uncertainty"].Header.Caption = getText(485)/*"Uncertainty"*/;
        }
        private void setSfpColumnTexts(ColumnsCollection cc)
        {
            cc["water_regime"].Header.Caption = getText(889)/*"Water regime"*/;
            // The same factor caption serves here as in the EmissionFactors list.
            cc["ef_value"].Header.Caption = getText(890);
            cc["uncertainty"].Header.Caption = getText(485)/*"Uncertainty"*/;
        }
        private void setOAColumnTexts(ColumnsCollection cc)
        {
            cc["organic_amendment"].Header.Caption = getText(891)/*"Organic amendments"*/;
            // The OA list's ef_value column holds carbon content, so it gets that caption instead
            // of the factor one.
            cc["ef_value"].Header.Caption = getText(218)/*"Carbon content"*/;
            cc["uncertainty"].Header.Caption = getText(485)/*"Uncertainty"*/;
        }
        private void setUddLandTypeColumnTexts(ColumnsCollection cc)
        {
            cc["CustomLandType"].Header.Caption = getText(794)/*"Subcategories"*/;
            // Shares the AvailableArea caption with the grid's area_max group.
            cc["area_max"].Header.Caption = AvailableArea;
        }
        private void setUddRiceEcosysColumnTexts(ColumnsCollection cc)
        {
            cc["Ecosystem"].Header.Caption = RiceEcosystem;
        }

        /// <summary>
        /// Only static texts are set here; the grid and drop-down captions are set when their
        /// layouts are built.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        #region IGasControl Members

        /// <summary>
        /// Raised whenever a gas is committed in the combo, including the automatic call made at
        /// the end of OnUCActivate.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        public Gas SelectedGas
        {
            // Returns the combo's current item cast to Gas, or null when nothing is selected.
            get { return (Gas)cbxGas.SelectedItem; }
        }

        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }
        /// <summary>
        /// Returns without filling when no gas is selected, for example when the gas list is empty.
        /// Listeners hear about the new gas before Data4UC refills the grid, so they can react
        /// before the new rows arrive.
        /// </summary>
        private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Gas gas;
            if ((gas = (Gas)cbxGas.SelectedValue) == null) return;
            raiseSelectedGasChanged(gas);
            Data4UC.FillData((IWorksheetUC)this);
        }
        /// <summary>
        /// The time-series form is modal; after it closes, OnUCActivate reloads every list and
        /// refills the grid, picking up changes made in the dialog.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frm.ShowDialog(this);
            OnUCActivate();
        }

        #endregion

        #region Designer

        /// <summary>
        /// Designer-managed container; the code-created drop-downs are not added to it.
        /// </summary>
        private IContainer components = null;
        private GroupBox gbxWorksheet;
        private Label lblLegendSector;
        private Label lblSector;
        private Label lblLegendSubcategory;
        private GroupBox gbxData;
        private Button btnRowSave;
        private Label lblSubCategory;
        private Label lblCategory;
        private Label lblSheet;
        private Label lblLegendSheet;
        private Label lblLegendCategory;
        private Button btnUncertainties;
        private UltraGrid grid3C7;
        private ComboBox cbxGas;
        private Label lblGas;
        private Button btnTSEntry;

        /// <summary>
        /// Disposes only the designer container's components before the base control cleans up its
        /// children.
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
        /// Designer layout. The grid's ResizeAllColumns setting here is later replaced in
        /// grid_InitializeLayout, and the grid's six event handlers are attached here. The row-save
        /// button starts hidden and disabled until SetControls changes it.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.gbxWorksheet = new GroupBox();
            this.lblLegendSector = new Label();
            this.lblSector = new Label();
            this.lblLegendSubcategory = new Label();
            this.gbxData = new GroupBox();
            this.btnTSEntry = new Button();
            this.cbxGas = new ComboBox();
            this.lblGas = new Label();
            this.grid3C7 = new UltraGrid();
            this.btnUncertainties = new Button();
            this.btnRowSave = new Button();
            this.lblSubCategory = new Label();
            this.lblCategory = new Label();
            this.lblSheet = new Label();
            this.lblLegendSheet = new Label();
            this.lblLegendCategory = new Label();
            this.gbxWorksheet.SuspendLayout();
            this.gbxData.SuspendLayout();
            ((ISupportInitialize)(this.grid3C7)).BeginInit();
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
            this.gbxWorksheet.Dock = DockStyle.Fill;
            this.gbxWorksheet.Location = new Point(0, 0);
            this.gbxWorksheet.Name = "gbxWorksheet";
            this.gbxWorksheet.Size = new Size(767, 392);
            this.gbxWorksheet.TabIndex = 14;
            this.gbxWorksheet.TabStop = false;
            this.gbxWorksheet.Text = "Worksheet";
            // 
            // lblLegendSector
            // 
            this.lblLegendSector.AutoSize = true;
            this.lblLegendSector.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSector.Location = new Point(8, 16);
            this.lblLegendSector.Name = "lblLegendSector";
            this.lblLegendSector.Size = new Size(48, 13);
            this.lblLegendSector.TabIndex = 0;
            this.lblLegendSector.Text = "Sector:";
            // 
            // lblSector
            // 
            this.lblSector.AutoSize = true;
            this.lblSector.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblSector.Location = new Point(103, 16);
            this.lblSector.Name = "lblSector";
            this.lblSector.Size = new Size(199, 13);
            this.lblSector.TabIndex = 1;
            this.lblSector.Text = "Agriculture, Forestry and Other Land Use";
            // 
            // lblLegendSubcategory
            // 
            this.lblLegendSubcategory.AutoSize = true;
            this.lblLegendSubcategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSubcategory.Location = new Point(8, 48);
            this.lblLegendSubcategory.Name = "lblLegendSubcategory";
            this.lblLegendSubcategory.Size = new Size(82, 13);
            this.lblLegendSubcategory.TabIndex = 4;
            this.lblLegendSubcategory.Text = "Subcategory:";
            // 
            // gbxData
            // 
            this.gbxData.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.gbxData.Controls.Add(this.btnTSEntry);
            this.gbxData.Controls.Add(this.cbxGas);
            this.gbxData.Controls.Add(this.lblGas);
            this.gbxData.Controls.Add(this.grid3C7);
            this.gbxData.Controls.Add(this.btnUncertainties);
            this.gbxData.Controls.Add(this.btnRowSave);
            this.gbxData.Location = new Point(6, 81);
            this.gbxData.Name = "gbxData";
            this.gbxData.Size = new Size(755, 305);
            this.gbxData.TabIndex = 8;
            this.gbxData.TabStop = false;
            this.gbxData.Text = "Data";
            // 
            // btnTSEntry
            // 
            this.btnTSEntry.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnTSEntry.Location = new Point(605, 277);
            this.btnTSEntry.Name = "btnTSEntry";
            this.btnTSEntry.Size = new Size(144, 23);
            this.btnTSEntry.TabIndex = 77;
            this.btnTSEntry.Text = "Time Series data entry...";
            this.btnTSEntry.UseVisualStyleBackColor = true;
            this.btnTSEntry.Click += new EventHandler(this.btnTSEntry_Click);
            // 
            // cbxGas
            // 
            this.cbxGas.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxGas.FormattingEnabled = true;
            this.cbxGas.Location = new Point(40, 11);
            this.cbxGas.Name = "cbxGas";
            this.cbxGas.Size = new Size(170, 21);
            this.cbxGas.TabIndex = 32;
            this.cbxGas.SelectionChangeCommitted += new EventHandler(this.cbxGas_SelectionChangeCommitted);
            // 
            // lblGas
            // 
            this.lblGas.AutoSize = true;
            this.lblGas.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblGas.Location = new Point(5, 15);
            this.lblGas.Name = "lblGas";
            this.lblGas.Size = new Size(29, 13);
            this.lblGas.TabIndex = 31;
            this.lblGas.Text = "Gas";
            // 
            // grid3C7
            // 
            this.grid3C7.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            appearance1.BackColor = Color.White;
            this.grid3C7.DisplayLayout.Appearance = appearance1;
            this.grid3C7.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = SystemColors.InactiveCaption;
            appearance2.BackColor2 = SystemColors.InactiveCaptionText;
            this.grid3C7.DisplayLayout.CaptionAppearance = appearance2;
            appearance3.BackColor = Color.Transparent;
            this.grid3C7.DisplayLayout.Override.CardAreaAppearance = appearance3;
            appearance4.BackColor = Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = Color.White;
            appearance4.ThemedElementAlpha = Alpha.Transparent;
            this.grid3C7.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance5.BackColor2 = Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance5.BackGradientStyle = GradientStyle.Vertical;
            this.grid3C7.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = GradientStyle.None;
            appearance6.ForeColor = Color.Black;
            this.grid3C7.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.grid3C7.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.grid3C7.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
            this.grid3C7.Location = new Point(6, 34);
            this.grid3C7.Name = "grid3C7";
            this.grid3C7.Size = new Size(743, 242);
            this.grid3C7.TabIndex = 26;
            this.grid3C7.InitializeLayout += new InitializeLayoutEventHandler(this.grid_InitializeLayout);
            this.grid3C7.InitializeRow += new InitializeRowEventHandler(this.grid_InitializeRow);
            this.grid3C7.CellListSelect += new CellEventHandler(this.grid_CellListSelect);
            this.grid3C7.BeforeCellDeactivate += new CancelEventHandler(this.grid_BeforeCellDeactivate);
            this.grid3C7.BeforeEnterEditMode += new CancelEventHandler(this.grid_BeforeEnterEditMode);
            this.grid3C7.BeforeCellUpdate += new BeforeCellUpdateEventHandler(this.grid_BeforeCellUpdate);
            // 
            // btnUncertainties
            // 
            this.btnUncertainties.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnUncertainties.Location = new Point(470, 277);
            this.btnUncertainties.Name = "btnUncertainties";
            this.btnUncertainties.Size = new Size(129, 23);
            this.btnUncertainties.TabIndex = 25;
            this.btnUncertainties.Text = "Uncertainties";
            this.btnUncertainties.UseVisualStyleBackColor = true;
            // 
            // btnRowSave
            // 
            this.btnRowSave.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnRowSave.Enabled = false;
            this.btnRowSave.Location = new Point(308, 277);
            this.btnRowSave.Name = "btnRowSave";
            this.btnRowSave.Size = new Size(24, 23);
            this.btnRowSave.TabIndex = 10;
            this.btnRowSave.Text = "Save current row";
            this.btnRowSave.UseVisualStyleBackColor = true;
            this.btnRowSave.Visible = false;
            // 
            // lblSubCategory
            // 
            this.lblSubCategory.AutoSize = true;
            this.lblSubCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblSubCategory.Location = new Point(103, 48);
            this.lblSubCategory.Name = "lblSubCategory";
            this.lblSubCategory.Size = new Size(65, 13);
            this.lblSubCategory.TabIndex = 5;
            this.lblSubCategory.Text = "subcategory";
            // 
            // lblCategory
            // 
            this.lblCategory.AutoSize = true;
            this.lblCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblCategory.Location = new Point(103, 32);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new Size(86, 13);
            this.lblCategory.TabIndex = 3;
            this.lblCategory.Text = "Rice Cultivations";
            // 
            // lblSheet
            // 
            this.lblSheet.AutoSize = true;
            this.lblSheet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblSheet.Location = new Point(103, 64);
            this.lblSheet.Name = "lblSheet";
            this.lblSheet.Size = new Size(180, 13);
            this.lblSheet.TabIndex = 7;
            this.lblSheet.Text = "1 of 1 Annual CH4 emission from rice";
            // 
            // lblLegendSheet
            // 
            this.lblLegendSheet.AutoSize = true;
            this.lblLegendSheet.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendSheet.Location = new Point(8, 64);
            this.lblLegendSheet.Name = "lblLegendSheet";
            this.lblLegendSheet.Size = new Size(44, 13);
            this.lblLegendSheet.TabIndex = 6;
            this.lblLegendSheet.Text = "Sheet:";
            // 
            // lblLegendCategory
            // 
            this.lblLegendCategory.AutoSize = true;
            this.lblLegendCategory.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(238)));
            this.lblLegendCategory.Location = new Point(8, 32);
            this.lblLegendCategory.Name = "lblLegendCategory";
            this.lblLegendCategory.Size = new Size(61, 13);
            this.lblLegendCategory.TabIndex = 2;
            this.lblLegendCategory.Text = "Category:";
            // 
            // ucTP3C7
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gbxWorksheet);
            this.Name = "ucTP3C7";
            this.Size = new Size(767, 392);
            this.Load += new EventHandler(this.uc_Load);
            this.gbxWorksheet.ResumeLayout(false);
            this.gbxWorksheet.PerformLayout();
            this.gbxData.ResumeLayout(false);
            this.gbxData.PerformLayout();
            ((ISupportInitialize)(this.grid3C7)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
