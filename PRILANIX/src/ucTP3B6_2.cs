using System;
using System.Windows.Forms;
using System.ComponentModel;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using MimeVex.Common.Comparers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    /// <summary>
    /// This UserControl represents the 'Worksheet for Direct Mineral soil'
    /// </summary>
    /// 
    public partial class ucTP3B6_2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Fields

        private IData4WorksheetUC data4UC;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Contains all data used by this user-control
        /// </summary>
        public IData4WorksheetUC Data4UC { get => data4UC; set => data4UC = value; }
        /// <summary>
        /// Determines if this user-control is initializing the Worksheet
        /// </summary>
        public bool Initialization { get; set; }
        /// <summary>
        /// Access to the grid of this user-control for a Worksheet
        /// </summary>
        public UltraGrid Grid => grid3B6_2;
        /// <summary>
        /// Access to the 'save row' button belonging to this user-control
        /// </summary>
        public Button BtnRowSave => btnRowSave;
        /// <summary>
        /// Access to the 'delete rows' button belonging to this user-control
        /// </summary>
        public Button BtnDelRows => null;
        /// <summary>
        /// Access to the 'uncertainty' button belonging to this user-control
        /// </summary>
        public Button BtnUncertainties => btnUncertainties;
        public string Sector => lblSector.Text;
        public string Category
        {
            get => lblCategory.Text;
            // The value is trimmed before display. A null value throws a NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }
        public string Sheet => lblSheet.Text;
        public string SubCategory
        {
            get => lblSubCategory.Text;
            // The value is trimmed before display. A null value throws a NullReferenceException.
            set { lblSubCategory.Text = value.Trim(); }
        }

        private SharedItems ShrItems { get; set; }

        #endregion Properties

        #region Text Properties

        /// <summary>
        /// Property for accessing the text with remarks
        /// </summary>
        private string Remark => getText(144);
        /// <summary>
        /// Property for accessing the text 'Not Key Source'
        /// </summary>
        private string NK => getText(202);
        /// <summary>
        /// Property for accessing the text 'missing value'
        /// </summary>
        private string MissingValue => getText(166);
        /// <summary>
        /// Property for accessing the text 'Not Estimated'
        /// </summary>
        private string NotEstimated => getText(214);
        /// <summary>
        /// Property for accessing the text 'Uncertainties'
        /// </summary>
        private string Uncertainties => getText(174);
        /// <summary>
        /// Property for accessing the text 'Included Elsewhere'
        /// </summary>
        private string IncludedElsewhere => getText(237);
        /// <summary>
        /// Property for accessing the text 'Confidential'
        /// </summary>
        private string Confidential => getText(238);
        /// <summary>
        /// Property for accessing the text 'Not Occuring'
        /// </summary>
        private string NotOccuring => getText(239);
        /// <summary>
        /// Property for accessing the text 'Equation'
        /// The used term in ForestLand is Equation. And not "Formula"
        /// </summary>
        private string Equation => getText(652);
        /// <summary>
        /// Property for accessing the text 'Land Use Category'
        /// </summary>
        private string LandUseCategory => getText(653);
        /// <summary>
        /// Property for accessing the text 'Area'
        /// </summary>
        private string Area => $"{getText(722)}{Environment.NewLine}(ha)";
        /// <summary>
        /// Property for accessing the text 'SOC'
        /// </summary>
        private string SOCRef => $"{getText(723)}{Environment.NewLine}{getText(711)}";
        /// <summary>
        /// Property for accessing the text 'Time Period'
        /// </summary>
        private string TimePeriod => $"{getText(724)}{Environment.NewLine}(yr)";
        /// <summary>
        /// Property for accessing the text 'Land use factor'
        /// </summary>
        private string FactorLUCur => $"{getText(725)}{Environment.NewLine}(-)";
        /// <summary>
        /// Property for accessing the text 'Land use factor'
        /// </summary>
        private string FactorMRCur => $"{getText(726)}{Environment.NewLine}(-)";
        /// <summary>
        /// Property for accessing the text 'Land use factor'
        /// </summary>
        private string FactorICur => $"{getText(727)}{Environment.NewLine}(-)";
        /// <summary>
        /// Property for accessing the text 'Land use factor'
        /// </summary>
        private string FactorLUPrev => $"{getText(728)}{Environment.NewLine}(-)";
        /// <summary>
        /// Property for accessing the text 'Land use factor'
        /// </summary>
        private string FactorMRPrev => $"{getText(729)}{Environment.NewLine}(-)";
        /// <summary>
        /// Property for accessing the text 'Land use factor'
        /// </summary>
        private string FactorIPrev => $"{getText(730)}{Environment.NewLine}(-)";
        /// <summary>
        /// Property for accessing the text 'Annual Carbon Stock Change'
        /// A shorter form compared with the Description
        /// </summary>
        private string AnnualCarbonStockChange => $"{getText(731)}{Environment.NewLine}{getText(663)}";
        /// <summary>
        /// Property for accessing the text 'Initial land use'
        /// </summary>
        private string InitLandUse => getText(664);
        /// <summary>
        /// Property for accessing the text 'Final land use'
        /// </summary>
        private string FinalLandUse => getText(665);
        /// <summary>
        /// Property for accessing the text 'SUBCATEGORIES FOR REPORTING YEAR'
        /// </summary>
        private string SubcategoriesForReportingYear => getText(732);
        /// <summary>
        /// Property for accessing the text 'Table 2.3'
        /// </summary>
        private string Table3 => $"{getText(762)} 2.3; {getText(764)} 2.3.3.1";
        /// <summary>
        /// Property for accessing the text 'Default Value'
        /// </summary>
        private string DefaultValue20 => getText(717);

        /// <summary>
        /// Property for accessing the text 'Section 9.3.3'
        /// </summary>
        private string Section933=>$"{getText(764)} 9.3.3";
        /// <summary>
        /// Property for accessing the text 'Equation 2.25'
        /// </summary>
        private string Equation25=> getText(735);

        #endregion Text Properties

        #region Events

        /// <summary>
        /// Handling the 'ExitEditMode' event of the grid in this user control
        /// </summary>
        /// <param name="sender">The object that has fired this event</param>
        /// <param name="e">Event arguments send with the event</param>
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell cell = Grid.ActiveCell;

            // It is not necessary to recalculate because the user cannot change other cell values
        }
        /// <summary>
        /// Handling the 'InitializeLayout' event of the grid in this user control
        /// </summary>
        /// <param name="sender">The object that has fired this event</param>
        /// <param name="e">Event arguments send with the event</param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // RowsAndCells lets error information from the bound data rows show on both rows and
            // cells.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // New rows may be added but never deleted, which matches BtnDelRows returning null.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Header levels
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden, so each column is labelled only by its level-3 group
            // above it, such as "A(0)", "SOCref" or "D". Each column therefore needs its own
            // group.
            e.Layout.Bands[0].ColHeadersVisible = false;
            // Create group 
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory); // Land Use Category
            e.Layout.Bands[0].Groups.Add("grpB", Equation25); // Equation 2.25
            // grpDoc and its children have empty captions and head the documentation action
            // buttons.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", ""); // Initial land use
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", ""); // Final land use
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpArea1", Area); // Area
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpSOC1", SOCRef); // SOC 
            e.Layout.Bands[0].Groups["grpSOC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod); // Time Period
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur1", FactorLUCur); //Land use factor
            e.Layout.Bands[0].Groups["grpFLUCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur1", FactorMRCur); //Land use factor
            e.Layout.Bands[0].Groups["grpFMRCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFICur1", FactorICur); // Land use factor
            e.Layout.Bands[0].Groups["grpFICur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFLUPrev1", FactorLUPrev); //Land use factor
            e.Layout.Bands[0].Groups["grpFLUPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev1", FactorMRPrev); // Land use factor
            e.Layout.Bands[0].Groups["grpFMRPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev1", FactorIPrev); // Land use factor
            e.Layout.Bands[0].Groups["grpFIPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange); //  Annual Change In Carbon Stocks  ΔCmineral
            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse); // Initial land use
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse); // Final land use
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpArea2", ""); // Area
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            e.Layout.Bands[0].Groups.Add("grpSOC2", Table3); // SOC Table 2.3
            e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20); // Time Period
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur2", Section933); // Land use factor  9.3.3
            e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur2", Section933); // Land use factor  9.3.3
            e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];
            e.Layout.Bands[0].Groups.Add("grpFICur2", Section933); // Land use factor
            e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];
            e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Section933); // Land use factor
            e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Section933); // Land use factor
            e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev2", Section933); // Land use factor
            e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];
            // This caption is a literal and is not refreshed on a language change.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25"); //  Annual Change In Carbon Stocks  ΔCmineral 
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];

            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];
            // Group 3, start
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", ""); // Initial land use
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", ""); // Final land use
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            // Level-3 captions are the equation symbols and are not translated.
            e.Layout.Bands[0].Groups.Add("grpArea3", "A(0)"); // Area
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];

            e.Layout.Bands[0].Groups.Add("grpSOC3", "SOCref"); // SOC 
            e.Layout.Bands[0].Groups["grpSOC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC2"];
            e.Layout.Bands[0].Groups.Add("grpTimePeriod3", "D"); // Time Period
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];
            e.Layout.Bands[0].Groups.Add("grpFLUCur3", "Flu(0)"); //Land use factor
            e.Layout.Bands[0].Groups["grpFLUCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur2"];
            e.Layout.Bands[0].Groups.Add("grpFMRCur3", "Fmr(0)"); //Land use factor
            e.Layout.Bands[0].Groups["grpFMRCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur2"];
            e.Layout.Bands[0].Groups.Add("grpFICur3", "Fi(0)"); // Land use factor
            e.Layout.Bands[0].Groups["grpFICur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur2"];

            e.Layout.Bands[0].Groups.Add("grpFLUPrev3", "Flu(0-T)"); //Land use factor
            e.Layout.Bands[0].Groups["grpFLUPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev2"];
            e.Layout.Bands[0].Groups.Add("grpFMRPrev3", "Fmr(0-T)"); // Land use factor
            e.Layout.Bands[0].Groups["grpFMRPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev2"];
            e.Layout.Bands[0].Groups.Add("grpFIPrev3", "Fi(0-T)"); // Land use factor
            e.Layout.Bands[0].Groups["grpFIPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev2"];
            e.Layout.Bands[0].Groups.Add("grpChange3", "ΔCmineral"); //  Annual Change In Carbon Stocks  ΔCmineral
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];

            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];


            // record_id stays bound but is never shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;


            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray; ;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled; ;
            // Merging is turned off so that adjacent rows with the same land type keep separate
            // cells, one per conversion row.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = System.Drawing.Color.LightGray; ;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;
            // The custom land-type columns keep at least 120 pixels so the names stay readable.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;

            e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray; ;
            e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Never;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = System.Drawing.Color.LightGray; ;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;

            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = HAlign.Center;

            e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = HAlign.Center;
            // The tag values are read by UltraUtilities. time_period carries a different tag from
            // the disabled factor columns.
            e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
            // Factors and soc_ref reject negative values. Because MinValue is 0, a value of 0 is
            // still accepted.
            e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0;
            e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // time_period is the only data column left enabled. Every other column is disabled and
            // grey, which is why grid_AfterExitEditMode has nothing to recalculate beyond what the
            // formula already covers.
            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

            e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

            // The "cs_change" calculated concentrated in the last group (group level 3)
            UltraGridColumn bc1 = e.Layout.Bands[0].Columns.Add("cs_change");
            bc1.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            bc1.CellAppearance.TextHAlign = HAlign.Center;
            // Eq. 2.25 is computed per row as ((SOCref·Flu·Fmr·Fi) −
            // (SOCref·Flu(0-T)·Fmr(0-T)·Fi(0-T))) / D · A. For example, soc_ref 60 with current
            // factors 1.0, 1.1 and 1.0 gives 66. Previous factors 0.8, 1.0 and 1.0 give 48. The
            // difference is 18, divided by D = 20 gives 0.9, and times 100 ha gives 90. The
            // bracketed names must match the bound column keys exactly, so renaming a column
            // breaks this formula silently. time_period is divided by here, and its MinValue of 0
            // still lets 0 through.
            bc1.Formula = "((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";

            // Create cell docs for the difference columns
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);
            // The documentation column is hidden after CreateActionButtons has placed the action
            // buttons under grpDoc3.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Both summaries use UseSummaryPositionColumn, so each total appears under its own
            // column: area under "A(0)" and cs_change under "ΔCmineral".
            e.Layout.Bands[0].Summaries.Add("sumArea", SummaryType.Sum, e.Layout.Bands[0].Columns["area"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries.Add("sumChange", SummaryType.Sum, e.Layout.Bands[0].Columns["cs_change"], SummaryPosition.UseSummaryPositionColumn);

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            // ApplyStyle2Grid is passed null here and the event arguments in OnColorSchemeChanged,
            // so both paths must go through the same styling call.
            UltraUtilities.ApplyStyle2Grid(Grid, null);
           

            // The label sizes fix the header heights of the two land-use group levels at 120 and
            // 80. A width of 0 leaves the width to the layout.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 120);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 80);

            // Rows are sorted by the final custom land type using the custom comparer. The
            // ascending indicator applies that sort when the layout is built.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;

        }   // grid_InitializeLayout(...)

        /// <summary>
        /// Handling the 'InitializeRow' event of the grid in this user control
        /// </summary>
        /// <param name="sender">The object that has fired this event</param>
        /// <param name="e">Event arguments send with the event</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // The direct cast assumes the grid is bound to DataView rows. Any other list object
            // throws an InvalidCastException.
            System.Data.DataRowView dv = (System.Data.DataRowView)e.Row.ListObject;
            // This runs for each row on binding and again whenever changeDynamicTexts refreshes
            // the rows.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, dv.Row);
        }   // grid_InitializeRow(...)

        /// <summary>
        /// Load the text
        /// </summary>
        /// <param name="id">indicates which text should be read</param>
        /// <returns>The text</returns>
        private string getText(int id)
        {
            return Data4UC.getText(id);
        }   // getText(int)

        /// <summary>
        /// Load the text
        /// </summary>
        /// <param name="ctrl">indicates for which control the associated text should be read</param>
        /// <returns>The text</returns>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }   // getText(Control)

        /// <summary>
        /// Sets controls to visible/invisible and/or enable/disable
        /// </summary>
        /// <param name="enabled"></param>
        public void SetControls(bool enabled)
        {
            // Only the row-save button is toggled here. The designer keeps it hidden.
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Change all the static texts on this form
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            // The legend labels get ": " appended after the translated text.
            lblLegendSector.Text = $"{getText(lblLegendSector)}: ";
            lblLegendCategory.Text = $"{getText(lblLegendCategory)}: ";
            lblLegendSubcategory.Text = $"{getText(lblLegendSubcategory)}: ";
            lblLegendSheet.Text = $"{getText(lblLegendSheet)}: ";
            gbxData.Text = getText(gbxData);
            btnUncertainties.Text = getText(btnUncertainties);
            btnRowSave.Text = getText(btnRowSave);
            // These buttons use fixed text ids rather than a lookup by control.
            btnLandTypeManager.Text = getText(671);
            btnResetData.Text = getText(678);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Change all the dynamic, i.e. language dependent, texts on this form
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                // The groups are indexed by key, so captions are set only once InitializeLayout
                // has created them. Before that, Bands or Groups can be empty.
                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) && (Grid.DisplayLayout.Bands.Count > 0) && (Grid.DisplayLayout.Bands[0].Groups != null) && (Grid.DisplayLayout.Bands[0].Groups.Count > 0))
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if ((Grid.Rows != null) && (Grid.Rows.Count > 0))
                {
                    // Re-firing InitializeRow runs SetNKAndErrorToRow again for every row, so
                    // row-level texts follow the new language as well.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if ((Grid.DisplayLayout != null) && (Grid.DisplayLayout.Bands != null) && (Grid.DisplayLayout.Bands.Count > 0))
                {
                    // The footer caption is also set in grid_InitializeLayout. It is repeated here
                    // because a language change does not re-run the layout.
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }

        /// <summary>
        /// This must stay in step with the group keys created in grid_InitializeLayout. Only groups
        /// whose captions come from getText are refreshed here. The empty captions, the symbol
        /// captions of level 3 and the literal "ΔCmineral = Eq. 2.25" never change with language.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Header levels
            gc["grp1"].Header.Caption = LandUseCategory;
            gc["grpB"].Header.Caption = Equation25;
            gc["grpArea1"].Header.Caption = Area;
            gc["grpSOC1"].Header.Caption = SOCRef;
            gc["grpTimePeriod1"].Header.Caption = TimePeriod;
            gc["grpFLUCur1"].Header.Caption = FactorLUCur;
            gc["grpFMRCur1"].Header.Caption = FactorMRCur;
            gc["grpFICur1"].Header.Caption = FactorICur;
            gc["grpFLUPrev1"].Header.Caption = FactorLUPrev;
            gc["grpFMRPrev1"].Header.Caption = FactorMRPrev;
            gc["grpFIPrev1"].Header.Caption = FactorIPrev;
            gc["grpChange1"].Header.Caption = AnnualCarbonStockChange;
            // Group 2
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            gc["grpSOC2"].Header.Caption = Table3;
            gc["grpTimePeriod2"].Header.Caption = DefaultValue20;
            gc["grpFLUCur2"].Header.Caption = Section933;
            gc["grpFMRCur2"].Header.Caption = Section933;
            gc["grpFICur2"].Header.Caption = Section933;
            gc["grpFLUPrev2"].Header.Caption = Section933;
            gc["grpFMRPrev2"].Header.Caption = Section933;
            gc["grpFIPrev2"].Header.Caption = Section933;
        }
        #endregion Events 

        #region UC_Methods 

        /// <summary>
        /// Constructor with parameters
        /// </summary>
        /// <param name="eventDistributor"></param>
        public ucTP3B6_2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Initialization = false;
            // Handlers are attached here once, and OnUCDeactivate detaches them.
            this.EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }   // Constructor

        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Event that is raised when the user changes the Language
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Event that is raised when the user changes the ColorScheme
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                // The grid styling follows the new colour scheme from the event arguments.
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
        }

        /// <summary>
        /// Is called when the Worksheet is activated
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization stays true while the land-type data and the grid are being filled,
            // and is set back to false after FillData returns.
            Initialization = true;

            // The land-type conversion data is loaded only when it is empty, and before FillData
            // reads the worksheet data.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // Listeners are told the gas before the data is filled. SelectedGas is always item 1.
            raiseSelectedGasChanged(SelectedGas);
            Data4UC.FillData(this);

            Initialization = false;
        }   // OnUCActivate()

        /// <summary>
        /// Is called when the Worksheet is deactivated
        /// </summary>
        public void OnUCDeactivate()
        {
            // This pairs with the subscriptions made in the constructor, so a deactivated control
            // no longer reacts to colour or language changes.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }   // OnUCDeactivate()

        /// <summary>
        /// Event to be triggered when this uc load 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uc_Load(object sender, EventArgs e)
        {
            // Only static texts are set on load. Grid captions are set when the layout
            // initializes.
            changeStaticTexts();
        }

        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // The land-type manager is opened by the main form rather than by this control.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// This method is run when we are operating as a plugin and the user clicks on the "Reset Data" button the toolstrip.
        /// Resets all data to default (empty) values for the currently open worksheet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // Worksheets that do not implement IDataResetable are left unchanged without a prompt.
            IDataResetable ws = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            if (ws == null) return;
            // Only an explicit Yes resets. Any other answer returns with the data untouched.
            DialogResult dr = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes) return;

            // The reset applies to the current inventory only. FillData then reloads the grid from
            // the reset worksheet.
            ws.ResetData(ShrItems.CurrentInventory);
            // refetch data from worksheet
            Data4UC.FillData(this);
        }

        /// <summary>
        /// This method is run when we are operating as a plugin and the user clicks on the "Time Series Data Entry" button the toolstrip.
        /// Shows the ForestLand and Cropland time series data entry dialog and refreshes data from worksheets after it's closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dlg = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dlg.ShowDialog(this);
            // The control re-activates after the modal dialog closes, whatever its result, so the
            // grid reloads the data as the dialog left it.
            OnUCActivate();
        }

        #region IGasControl Members
        
        public event EventHandler<GasArgs> SelectedGasChanged;
        public Gas SelectedGas
        {
            get
            {
                // The gas is fixed to item 1 and cannot be selected on this worksheet.
                return Managers.MngGas.GetItem(1);
            }
        }
        private void raiseSelectedGasChanged(Gas gas)
        {
            // The raise is skipped when no handler is attached.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        
        #endregion
        #endregion UC_Methods 

    }   // class ucTP3B6_2
}   // namespace PRILANIX
