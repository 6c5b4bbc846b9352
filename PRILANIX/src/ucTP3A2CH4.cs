/*
 * Drives the worksheet where each livestock row's CH4 emission is computed as number of animals
 * times an emission factor divided by 10^6, with the factor picked from a drop-down table.
 * OnUCActivate builds that drop-down (EmissionFactors), fills its table from the
 * "worksheet_3A2_CH4" worksheet for the selected IPCC code, then clears Initialization and calls
 * Data4UC.FillData. Which drop-down layout and which factor column apply depends on the IPCC code
 * (four codes use per-degree columns, the rest use cool/temperate/warm columns) and on the row's
 * temperature. All visible texts come from Data4UC.getText and are re-applied on language changes.
 * Data4UC must be assigned before Load or activation, since both read it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Spirit.TranslationManager;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;

using Infragistics.Documents.Excel;
using Infragistics.Win;

namespace PRILANIX
{
    public partial class ucTP3A2CH4 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region member variables

        /// <summary>
        /// Held here and exposed through the Translator property; texts are actually fetched
        /// through Data4UC.
        /// </summary>
        private ITranslator trans;
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// While true, grid_InitializeRow does nothing and the SelectedGas setter raises its event
        /// even when the gas has not changed; OnUCActivate sets it for the length of the drop-down
        /// setup.
        /// </summary>
        private Boolean initialization;

        private Utilities util;

        /// <summary>
        /// Data source of the EmissionFactors drop-down; replaced by a new table on every
        /// OnUCActivate, named "ef_4_" plus the worksheet name.
        /// </summary>
        private IpccEfTable tblEF_ManureManagement;

        #endregion member variables

        #region transfer data functions

        /// <summary>
        /// The control cannot run without an event distributor: the constructor subscribes to its
        /// colour and language events right away.
        /// </summary>
        public ucTP3A2CH4(IEventDistributor eventDistributor)
        {
            // Must run first, because cbxGas and the grid used below are created here.
            InitializeComponent();

            //singletons
            util = Utilities.Instance;

            // Start outside the setup phase, so the first gas selection from uc_Load raises
            // SelectedGasChanged only if the gas differs from null.
            Initialization = false;

            //event distribution
            EventDistributor = eventDistributor;
            // These subscriptions are removed in OnUCDeactivate, which builds new delegates for
            // the same methods; delegate equality by target and method makes that removal work.
            EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
            // Wired here and not in the designer, so selecting the item in uc_Load already reaches
            // SelectedGas and changeDynamicTexts.
            cbxGas.SelectedIndexChanged += new EventHandler(cbxGas_SelectedIndexChanged);

            // The combo shows each Gas object's FullName property instead of its ToString text.
            cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// Static texts are the fixed labels and buttons; dynamic texts are the grid headers,
        /// footer and drop-down captions, which need the grid and drop-down to exist.
        /// </summary>
        private void OnLanguageChanged(Object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// EmissionFactors stays null until the first OnUCActivate, hence the separate check before
        /// styling it.
        /// </summary>
        private void OnColorSchemeChanged(Object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(Grid, e);
            }
            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
            }
        }

        /// <summary>
        /// Turns a drop-down column into read-only descriptive text: no editing, grey background,
        /// width fitted over all rows and wrapped lines, so long remarks stay readable.
        /// </summary>
        private void setEFRemarkColumnProperties(UltraGridColumn column)
        {
            column.CellActivation = Activation.NoEdit;
            column.CellAppearance.BackColor = Color.LightGray;
            column.AutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            column.CellMultiLine = Infragistics.Win.DefaultableBoolean.True;
        }

        /// <summary>
        /// True for the four IPCC codes whose factor table has one column per degree (LE10, 11 to
        /// 27, GE28); the same four codes are listed again in
        /// emissionFactorsManureManagement_InitializeLayout and changeDynamicTexts, and all three
        /// lists must agree, since grid_BeforeEnterEditMode uses this property to decide which
        /// column names to look up in the drop-down.
        /// </summary>
        private Boolean ManureManagement14
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "3.A.2.a.i":
                    case "3.A.2.a.ii":
                    case "3.A.2.b":
                    case "3.A.2.h":
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Handles InitializeLayout of every new EmissionFactors drop-down and picks one of two
        /// layouts to match the columns of the factor table loaded for the selected IPCC code.
        /// </summary>
        private void emissionFactorsManureManagement_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Without Data4UC there is no selected category, so the layout is left at its
            // defaults.
            if (Data4UC == null)
                return;

            switch (Data4UC.SelectedIPCCCategory.IpccCode)
            {
                case "3.A.2.a.i":
                case "3.A.2.a.ii":
                case "3.A.2.b":
                case "3.A.2.h":
                    emissionFactorsManureManagement14_InitializeLayout(sender, e);
                    break;

                default:
                    emissionFactorsManureManagement15_InitializeLayout(sender, e);
                    break;
            }
        }

        /// <summary>
        /// Builds a two-level header for the per-degree factor table: top groups for livestock
        /// type, cool, temperate, warm and documentation, each holding one child group per column;
        /// column headers are hidden so only group captions show.
        /// </summary>
        private void emissionFactorsManureManagement14_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            // GroupLayout is needed for columns to be placed under groups through
            // RowLayoutColumnInfo.ParentGroup below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].GroupHeaderLines = 2;

            // The id column links factor rows to livestock categories but is not shown to the
            // user.
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns["custom_livestock_type"]);
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns["remark"]);
            e.Layout.Bands[0].Columns["remark"].Width = 400;

            #region groups

            // Empty-caption top groups only act as parents, keeping the livestock and remark
            // columns aligned with the captioned temperature groups.
            e.Layout.Bands[0].Groups.Add("grpCustomLivestockType", "");

            e.Layout.Bands[0].Groups.Add("grpCool", LegendCool);
            e.Layout.Bands[0].Groups.Add("grpTemperate", LegendTemperate);
            e.Layout.Bands[0].Groups.Add("grpWarm", LegendWarm);

            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            #region col1

            e.Layout.Bands[0].Groups.Add("grpCol1", LegendLivestockSpieces);
            e.Layout.Bands[0].Groups["grpCol1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCustomLivestockType"];
            e.Layout.Bands[0].Columns["custom_livestock_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCol1"];

            #endregion col1

            #region col2 to 7

            // Group keys such as "grpColLE10", "grpCol15" and "grpColGE28" are looked up by these
            // exact names in grid_BeforeEnterEditMode, so renaming them here breaks that code.
            e.Layout.Bands[0].Groups.Add("grpColLE10", "≤10");
            e.Layout.Bands[0].Groups["grpColLE10"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCool"];
            e.Layout.Bands[0].Columns["LE10"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLE10"];

            // Each loop adds a group "grpCol{i}" captioned with the number i and moves the column
            // named i into it; for i = 15 this gives group "grpCol15" captioned "15" under
            // grpTemperate holding column "15".
            String key = string.Empty;
            // Columns 11 to 14 go under the cool group together with LE10.
            for (Int32 i = 11; i < 15; i++)
            {
                key = string.Format("grpCol{0}", i.ToString());
                e.Layout.Bands[0].Groups.Add(key, i.ToString());
                e.Layout.Bands[0].Groups[key].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCool"];
                e.Layout.Bands[0].Columns[i.ToString()].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups[key];
            }
            // Columns 15 to 25 go under the temperate group.
            for (Int32 i = 15; i < 26; i++)
            {
                key = string.Format("grpCol{0}", i.ToString());
                e.Layout.Bands[0].Groups.Add(key, i.ToString());
                e.Layout.Bands[0].Groups[key].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTemperate"];
                e.Layout.Bands[0].Columns[i.ToString()].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups[key];
            }
            // Columns 26 and 27 go under the warm group together with GE28.
            for (Int32 i = 26; i < 28; i++)
            {
                key = string.Format("grpCol{0}", i.ToString());
                e.Layout.Bands[0].Groups.Add(key, i.ToString());
                e.Layout.Bands[0].Groups[key].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWarm"];
                e.Layout.Bands[0].Columns[i.ToString()].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups[key];
            }
            e.Layout.Bands[0].Groups.Add("grpColGE28", "≥28");
            e.Layout.Bands[0].Groups["grpColGE28"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpWarm"];
            e.Layout.Bands[0].Columns["GE28"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColGE28"];

            #endregion col2 to 7

            #region col8

            e.Layout.Bands[0].Groups.Add("grpRemark", LegendRemark);
            e.Layout.Bands[0].Groups["grpRemark"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            e.Layout.Bands[0].Columns["remark"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRemark"];

            #endregion col8

            #endregion groups

            // Captions were already set when the groups were added; this call applies the same
            // legends through the shared method that changeDynamicTexts uses after a language
            // change.
            setEFManureManagement14GroupTexts(EmissionFactors.DisplayLayout.Bands[0].Groups);

            UltraUtilities.ApplyStyle2Grid(EmissionFactors);
        }

        /// <summary>
        /// Each group is checked with Exists first, so this can run on a drop-down whose layout was
        /// built by the other layout method without failing on absent groups.
        /// </summary>
        private void setEFManureManagement14GroupTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpCool"))
            {
                gc["grpCool"].Header.Caption = LegendCool;
            }
            if (gc.Exists("grpTemperate"))
            {
                gc["grpTemperate"].Header.Caption = LegendTemperate;
            }
            if (gc.Exists("grpWarm"))
            {
                gc["grpWarm"].Header.Caption = LegendWarm;
            }
            if (gc.Exists("grpCol1"))
            {
                gc["grpCol1"].Header.Caption = LegendLivestockSpieces;
            }
            if (gc.Exists("grpRemark"))
            {
                gc["grpRemark"].Header.Caption = LegendRemark;
            }
        }

        /// <summary>
        /// Layout for the table with one factor column per climate zone (value_cool,
        /// value_temperate, value_warm); it uses plain column headers instead of groups.
        /// </summary>
        private void emissionFactorsManureManagement15_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns["country_type"]);
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns["custom_livestock"]);
            setEFRemarkColumnProperties(e.Layout.Bands[0].Columns["remark"]);

            setEFMatureManagementColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);

            UltraUtilities.ApplyStyle2Grid(EmissionFactors);
        }

        /// <summary>
        /// The ranges written into the captions, below 15, 15 to 25 and above 25 ºC, are the same
        /// thresholds grid_BeforeEnterEditMode uses to pick the factor column; change both
        /// together.
        /// </summary>
        private void setEFMatureManagementColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists("country_type"))
            {
                cc["country_type"].Header.Caption = LegendCountryType;
            }
            if (cc.Exists("custom_livestock"))
            {
                cc["custom_livestock"].Header.Caption = LegendLivestockSpieces;
            }
            if (cc.Exists("value_cool"))
            {
                cc["value_cool"].Header.Caption = string.Format("{0} (<15 ºC)", LegendCool);
            }
            if (cc.Exists("value_temperate"))
            {
                cc["value_temperate"].Header.Caption = string.Format("{0} (15 - 25 ºC)", LegendTemperate);
            }
            if (cc.Exists("value_warm"))
            {
                cc["value_warm"].Header.Caption = string.Format("{0} (>25 ºC)", LegendWarm);
            }
            if (cc.Exists("remark"))
            {
                cc["remark"].Header.Caption = LegendRemark;
            }
        }

        /// <summary>
        /// Set to true by OnUCActivate during setup and false again before Data4UC.FillData; see
        /// the field for what it switches.
        /// </summary>
        public Boolean Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        /// <summary>
        /// Must be set before the control loads: uc_Load, getText, ManureManagement14 and
        /// OnUCActivate's final FillData call all dereference it.
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get
            {
                return data4UC;
            }
            set
            {
                data4UC = value;
            }
        }

        /// <summary>
        /// Recreated on every OnUCActivate and used by grid_InitializeLayout as the value list of
        /// the ef_value column.
        /// </summary>
        public Infragistics.Win.UltraWinGrid.UltraDropDown EmissionFactors { get; set; }

        #endregion transfer data functions

        #region ICheckControl implementation

        public ITranslator Translator
        {
            get
            {
                return trans;
            }

            set
            {
                trans = value;
            }
        }

        public Infragistics.Win.UltraWinGrid.UltraGrid Grid
        {
            get
            {
                return grid3A2CH4;
            }
        }

        /// <summary>
        /// This worksheet has no fuel type selector, so callers receive null.
        /// </summary>
        public ComboBox FuelTypes
        {
            get { return null; }
        }

        /// <summary>
        /// No separate gas combo for time series is present; callers receive null.
        /// </summary>
        public ComboBox GasWTS
        {
            get { return null; }
        }

        public Button BtnRowSave
        {
            get { return btnRowSave; }
        }

        /// <summary>
        /// Row deletion is also switched off in grid_InitializeLayout, and no delete button exists,
        /// so null is returned.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Read back from the label, so it returns whatever text the label currently shows.
        /// </summary>
        public String Sector
        {
            get { return lblSector.Text; }
        }

        public String Category
        {
            get { return lblCategory.Text; }
            // Trim is called on the value, so a null value throws NullReferenceException.
            set { lblCategory.Text = value.Trim(); }
        }

        public String Sheet
        {
            get { return lblSheet.Text; }
        }

        public String SubCategory
        {
            get { return lblSubCategory.Text; }
            // Same rule as Category: the value must not be null.
            set { lblSubCategory.Text = value.Trim(); }
        }

        private IEventDistributor EventDistributor { get; set; }

        private SharedItems ShrItems { get; set; }

        #region legend header texts
        /// <summary>
        /// Each legend calls getText on every read, so reading it again after a language change
        /// yields the new language; setGridHeaderTexts relies on this.
        /// </summary>
        private String LegendLivestockCategory
        {
            get { return string.Format("{0}/{1}", getText(446), getText(566)); }
        }
        private String LegendNumberOfAnimals
        {
            // Argument {0} is the newline, so the result is text 576 on one line and text 581 in
            // parentheses on the next.
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(576), getText(581)); }
        }
        private String LegendEmissionFactor
        {
            // Second header line reads "[kg CH4/(text 581 text 582)]", the unit of the factor
            // column.
            get { return string.Format("{1}{0}[kg CH4/({2} {3})]", Environment.NewLine, getText(220), getText(581), getText(582)); }
        }
        private String LegendEmission
        {
            // Shows "CH4 " plus text 311, then "(Gg CH4/text 582)" on the next line, the unit of
            // the computed emission column.
            get { return string.Format("CH4 {1}{0}(Gg CH4/{2})", Environment.NewLine, getText(311), getText(582)); }
        }

        /// Abfrage und Auswahlfelder des Dropdown 
        ///  Methan Gasbewirtschaftung 1.4
        private String LegendRemark
        {
            get { return getText(144); }
        }
        private String LegendLivestockSpieces
        {
            get { return getText(587); }
        }

        private String LegendCool
        {
            get { return getText(588); }
        }
        private String LegendTemperate
        {
            get { return getText(589); }
        }

        private String LegendWarm
        {
            get { return getText(590); }
        }

        private String LegendCountryType
        {
            get { return getText(591); }
        }

        private String LegendRegion
        {
            get { return getText(404); }
        }
        private String LegendTemperature
        {
            // Puts the translated temperature label on the first line and "[°C]" on the second.
            get { return string.Format("{1}{0}[°C]", Environment.NewLine, getText(1118)); }
        }
        #endregion legend header texts

        #region cell values

        /// <summary>
        /// Translated marker texts for cell states, looked up through getText on every read.
        /// </summary>
        private String NK
        {
            get { return getText(202); }
        }
        private String DefaultValue
        {
            get { return getText(452); }
        }
        private String MissingValue
        {
            get { return getText(166); }
        }
        private String Confidential
        {
            get { return getText(238); }
        }
        private String NotOccuring
        {
            get { return getText(239); }
        }
        private String IncludedElsewhere
        {
            get { return getText(237); }
        }
        private String NotEstimated
        {
            get { return getText(214); }
        }
        #endregion cell values

        #endregion ICheckControl implementation

        #region grid events

        /// <summary>
        /// Builds a three-level group header for the calculation grid: top groups show symbols (T,
        /// N(T), EF(T), CH4), middle groups show translated legends, and bottom groups hold the
        /// columns, with the formula shown over the emission column.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // New rows can be added but not deleted; BtnDelRows returns null to match.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Column headers are hidden, so every visible caption comes from the groups added
            // below.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;
            e.Layout.Bands[0].Groups.Add("grpRegion", "");
            e.Layout.Bands[0].Groups.Add("grpLegend", "T");
            e.Layout.Bands[0].Groups.Add("grpA", "N(T)");
            e.Layout.Bands[0].Groups.Add("grpB", "EF(T)");
            e.Layout.Bands[0].Groups.Add("grpC", "CH4");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            e.Layout.Bands[0].Groups.Add("grpColRegion", LegendRegion);
            e.Layout.Bands[0].Groups["grpColRegion"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpRegion"];
            e.Layout.Bands[0].Groups.Add("grpColLegend", LegendLivestockCategory);
            e.Layout.Bands[0].Groups["grpColLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpLegend"];
            e.Layout.Bands[0].Groups.Add("grpColA", LegendNumberOfAnimals);
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("grpColB", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["grpColB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("grpColC", LegendEmission);
            e.Layout.Bands[0].Groups["grpColC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("grpColDoc", "");
            e.Layout.Bands[0].Groups["grpColDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            e.Layout.Bands[0].Groups.Add("fRegion", "");
            e.Layout.Bands[0].Groups["fRegion"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColRegion"];
            e.Layout.Bands[0].Groups.Add("fLegend", "");
            e.Layout.Bands[0].Groups["fLegend"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColLegend"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColB"];
            e.Layout.Bands[0].Groups.Add("fC", "CH4 = N(T) * EF(T) * 10^-6");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColC"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpColDoc"];

            // These key and helper columns stay bound to the data but are not displayed;
            // temperature is still read from the row in grid_BeforeEnterEditMode.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[0].Columns["ipcc_code"].Hidden = true;
            e.Layout.Bands[0].Columns["temperature"].Hidden = true;
            e.Layout.Bands[0].Columns["animal_id"].Hidden = true;
            e.Layout.Bands[0].Columns["livestock_category_id"].Hidden = true;

            UltraGridColumn column = null;
            // column "region"
            e.Layout.Bands[0].Columns["region"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fRegion"];
            e.Layout.Bands[0].Columns["region"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["region"].CellAppearance.BackColor = Color.LightGray;
            // ActivateOnly lets the user select the cell without editing it; the same applies to
            // livestock_type and amount, so only ef_value is edited here.
            e.Layout.Bands[0].Columns["region"].CellActivation = Activation.ActivateOnly;
            e.Layout.Bands[0].Columns["region"].MergedCellStyle = MergedCellStyle.Never;

            // column "livestock_type"
            e.Layout.Bands[0].Columns["livestock_type"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fLegend"];
            e.Layout.Bands[0].Columns["livestock_type"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;
            e.Layout.Bands[0].Columns["livestock_type"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["livestock_type"].CellActivation = Activation.ActivateOnly;

            // column "amount"
            e.Layout.Bands[0].Columns["amount"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["amount"].CellActivation = Activation.ActivateOnly;
            e.Layout.Bands[0].Columns["amount"].CellAppearance.BackColor = Color.LightGray;
            // The tags mark the column role (activity data, factor, total) for UltraUtilities,
            // which works with columns by these tags.
            e.Layout.Bands[0].Columns["amount"].Tag = UltraUtilities.ColumnTag.actvt_data;

            // column "ef_value"
            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            // The drop-down built in OnUCActivate becomes the value list, so editing ef_value
            // offers its factor rows, and the value taken comes from the column set as ValueMember
            // in grid_BeforeEnterEditMode.
            e.Layout.Bands[0].Columns["ef_value"].ValueList = EmissionFactors;

            // column "emission"
            column = e.Layout.Bands[0].Columns.Add("emission");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            column.CellAppearance.BackColor = Color.LightGreen;
            column.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            column.Formula = "([amount] * [ef_value]) / 1000000";
            column.Tag = UltraUtilities.ColumnTag.total;

            //column "documentation"
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            e.Layout.Bands[0].Columns["q_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            // Totals the computed emission column in the footer; the footer caption is translated
            // again in changeDynamicTexts.
            e.Layout.Bands[0].Summaries.Add("sum_emissions",
                SummaryType.Sum,
                e.Layout.Bands[0].Columns["emission"],
                SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid);
            // Fixed label heights give the animal-number header room for its two-line legend and
            // keep the inner group short.
            e.Layout.Bands[0].Groups["grpColA"].RowLayoutGroupInfo.ActualLabelSize
                = new Size(0, 100);
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ActualLabelSize
                = new Size(0, 40);
        }

        /// <summary>
        /// Re-applies NK markers and error state for a row from its q_nk and e_nk values;
        /// changeDynamicTexts triggers it again for every row after a language change.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Skipped while OnUCActivate is rebuilding the drop-down.
            if (Initialization)
                return;

            #region DataRow not available

            // The row's ListObject is cast to DataRowView, so the grid must be bound to a
            // DataTable or DataView.
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Passes the visible cells together with the underlying DataRow, so the helper can
            // read data-row state as well as set cell state.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, drv.Row, e.Row.Cells["q_nk"].Value as String, e.Row.Cells["e_nk"].Value as String);

            #endregion DataRow not available
        }

        /// <summary>
        /// Every cell leave goes through OnChangeCell with the current row's NK flags; it reads
        /// Grid.ActiveRow, so it expects a row to be active whenever a cell is being left.
        /// </summary>
        private void grid_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            UltraUtilities.OnChangeCell(Grid.ActiveCell, Grid.ActiveRow.Cells["q_nk"].Value as String, Grid.ActiveRow.Cells["e_nk"].Value as String);
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
        }

        /// <summary>
        /// Updates the e_nk flag of the active row through the helper, then deactivates the active
        /// cell if it is still activated.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");
            if ((Grid.ActiveCell != null) && (Grid.ActiveCell.Activated))
            {
                Grid.ActiveCell.Activated = false;
            }
        }

        /// <summary>
        /// Prepares the EmissionFactors drop-down just before ef_value is edited: it hides every
        /// factor column, then shows only the one matching the row's temperature and makes it both
        /// DisplayMember and ValueMember, so the chosen value is taken from that column.
        /// </summary>
        private void grid_BeforeEnterEditMode(object sender, CancelEventArgs e)
        {
            if (Grid.ActiveCell == null)
                return;

            // Only the factor column uses the drop-down; other cells enter edit mode unchanged.
            if (Grid.ActiveCell.Column.Key == "ef_value")
            {
                #region EF VALUELIST

                Int32 indexColumn = 0;

                // The per-degree layout from emissionFactorsManureManagement14_InitializeLayout
                // has different column and group names from the climate-zone layout, so each
                // branch touches only its own names.
                if (ManureManagement14)
                {
                    #region datagrid - 1.4 category

                    //set all hidden
                    EmissionFactors.DisplayLayout.Bands[0].Groups["grpCool"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Groups["grpTemperate"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Groups["grpWarm"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Groups["grpColLE10"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Groups["grpColGE28"].Hidden = true;

                    // Hides columns "11" to "27" and their groups "grpCol11" to "grpCol27", the
                    // same range the layout created.
                    for (Int32 i = 11; i < 28; i++)
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns[i.ToString()].Hidden = true;
                        EmissionFactors.DisplayLayout.Bands[0].Groups["grpCol" + i.ToString()].Hidden = true;
                    }

                    EmissionFactors.DisplayLayout.Bands[0].Columns["LE10"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Columns["GE28"].Hidden = true;

                    #endregion datagrid
                    #region visible temperature column

                    // The temperature is cast to Int32, which truncates toward zero: 10.9 becomes
                    // 10 and uses LE10, 11.5 becomes 11 and uses column "11", 27.9 uses "27", 28
                    // and above use GE28. A value that cannot be read falls back to 0 and so to
                    // LE10.
                    indexColumn = (Int32)Utilities.Convert2DoubleOrDefault(Grid.ActiveCell.Row.Cells["temperature"].Value, 0d);
                    if (indexColumn < 11)
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns["LE10"].Hidden = false;
                        EmissionFactors.DisplayMember = "LE10";
                        EmissionFactors.ValueMember = "LE10";
                        EmissionFactors.DisplayLayout.Bands[0].Groups["grpCool"].Hidden = false;
                        EmissionFactors.DisplayLayout.Bands[0].Groups["grpColLE10"].Hidden = false;
                        // Returns straight away; the other two branches also end the method after
                        // their block.
                        return;
                    }
                    else if (indexColumn >= 11 && indexColumn <= 27)
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns[indexColumn.ToString()].Hidden = false;
                        EmissionFactors.DisplayMember = indexColumn.ToString();
                        EmissionFactors.ValueMember = indexColumn.ToString();
                        EmissionFactors.DisplayLayout.Bands[0].Groups["grpCol" + indexColumn.ToString()].Hidden = false;
                        // Shows the parent group matching the layout: 11 to 14 under cool, 15 to
                        // 25 under temperate, 26 and 27 under warm.
                        if (indexColumn < 15)
                        {
                            EmissionFactors.DisplayLayout.Bands[0].Groups["grpCool"].Hidden = false;
                        }
                        else if (indexColumn < 26)
                        {
                            EmissionFactors.DisplayLayout.Bands[0].Groups["grpTemperate"].Hidden = false;
                        }
                        else
                        {
                            EmissionFactors.DisplayLayout.Bands[0].Groups["grpWarm"].Hidden = false;
                        }
                    }
                    else
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns["GE28"].Hidden = false;
                        EmissionFactors.DisplayMember = "GE28";
                        EmissionFactors.ValueMember = "GE28";
                        EmissionFactors.DisplayLayout.Bands[0].Groups["grpWarm"].Hidden = false;
                        EmissionFactors.DisplayLayout.Bands[0].Groups["grpColGE28"].Hidden = false;
                    }
                    #endregion visible temperature column
                }
                else// other livestock categories
                {
                    #region hide columns value_cool to value_warm

                    EmissionFactors.DisplayLayout.Bands[0].Columns["value_cool"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Columns["value_temperate"].Hidden = true;
                    EmissionFactors.DisplayLayout.Bands[0].Columns["value_warm"].Hidden = true;

                    #endregion hide columns value_cool to value_warm
                    #region visible temperature column

                    // Same truncation as above; below 15 picks cool, 15 to 25 temperate, and 26 or
                    // more warm, so 25.7 still counts as temperate while 26.0 counts as warm.
                    indexColumn = (Int32)Utilities.Convert2DoubleOrDefault(Grid.ActiveCell.Row.Cells["temperature"].Value, 0d);
                    if (indexColumn < 15)
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns["value_cool"].Hidden = false;
                        EmissionFactors.DisplayMember = "value_cool";
                        EmissionFactors.ValueMember = "value_cool";
                    }
                    else if (indexColumn >= 15 && indexColumn <= 25)
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns["value_temperate"].Hidden = false;
                        EmissionFactors.DisplayMember = "value_temperate";
                        EmissionFactors.ValueMember = "value_temperate";
                    }
                    else
                    {
                        EmissionFactors.DisplayLayout.Bands[0].Columns["value_warm"].Hidden = false;
                        EmissionFactors.DisplayMember = "value_warm";
                        EmissionFactors.ValueMember = "value_warm";
                    }
                    #endregion visible temperature column
                }

                #endregion EF VALUELIST
            }
        }

        #endregion grid events

        #region control events

        /// <summary>
        /// Fills the gas combo with only the CH4 item and selects it, which runs
        /// cbxGas_SelectedIndexChanged and thus sets SelectedGas and the dynamic texts.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();

            cbxGas.Items.Clear();
            cbxGas.Items.Add(Data4UC.MngGas.GetItem("Formulae", "CH4"));

            if (cbxGas.Items.Count > 0)
            { 
                cbxGas.SelectedIndex = 0;
            }

            changeStaticTexts();
        }

        /// <summary>
        /// Rebuilds the factor drop-down and reloads data each time the worksheet is shown or the
        /// time series dialog closes; the order matters because the layout handler must be attached
        /// before the data source is set, and FillData runs last.
        /// </summary>
        public void OnUCActivate()
        {
            // Set first so InitializeRow is skipped and the gas event below is raised even if the
            // gas is unchanged.
            Initialization = true;

            // A new drop-down replaces the previous one; its InitializeLayout handler picks the
            // layout from the selected IPCC code.
            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += emissionFactorsManureManagement_InitializeLayout;


            // load emission factors from DB
            if (Data4UC != null)
            {
                ws3A2CH4 ws = Data4UC.GetWorksheet("worksheet_3A2_CH4") as ws3A2CH4;
                if (ws == null)
                    return;

                // The selected IPCC code is passed to both table calls, so the content of the
                // factor table follows the current category.
                CrateEFParams ceParams = new CrateEFParams
                {
                    IpccCode = Data4UC.SelectedIPCCCategory.IpccCode
                };

                tblEF_ManureManagement = new IpccEfTable(string.Format("ef_4_{0}",
                    ws.WorksheetName));

                ws.InitializeEFTableManureManagement(tblEF_ManureManagement, ceParams);

                ws.fillEFTableManureManagement(tblEF_ManureManagement, ceParams);

                // Setting the data source is what makes the drop-down build its layout, so the
                // InitializeLayout handler attached above runs here.
                EmissionFactors.DataSource = null;
                EmissionFactors.DataSource = tblEF_ManureManagement;

                // Replaces the category text from the designer with the manure management text and
                // renames the tab.
                lblCategory.Text = "Livestock/Manure Management";
                Data4UC.SetActiveTabText(this, "CH4 Emissions from Manure Management");
            }
            // Still inside the Initialization phase, so SelectedGasChanged is raised for the
            // current gas and the drop-down captions are refreshed for the new drop-down.
            cbxGas_SelectedIndexChanged(null, null);

            Initialization = false;

            // Runs after the flag is cleared, so any InitializeRow events caused by loading the
            // data are processed.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Undoes only the constructor's subscriptions to the event distributor.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #endregion control events

        #region SelectedGasChanged event

        public event EventHandler<GasArgs> SelectedGasChanged;
        /// <summary>
        /// Copies nothing; it checks the handler list for null and raises with this control as
        /// sender.
        /// </summary>
        private void RaiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        /// <summary>
        /// Also called directly by OnUCActivate with null arguments; neither argument is read.
        /// </summary>
        private void cbxGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedGas = cbxGas.SelectedItem as Gas;
            changeDynamicTexts();
        }

        private Gas selectedGas;
        /// <summary>
        /// The setter raises SelectedGasChanged only when the gas changes, or on every set while
        /// Initialization is true.
        /// </summary>
        public Gas SelectedGas
        {
            get { return selectedGas; }
            private set
            {
                if (selectedGas != value || Initialization)
                {
                    selectedGas = value;
                    RaiseSelectedGasChanged(selectedGas);
                }
            }
        }

        /// <summary>
        /// Only the row save button follows this switch; it is created hidden and disabled.
        /// </summary>
        public void SetControls(Boolean enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #endregion SelectedGasChanged event

        #region translate methods

        /// <summary>
        /// Data4UC must also implement IData4UC, otherwise this cast throws InvalidCastException.
        /// </summary>
        private String getText(int id)
        {
            return ((IData4UC)Data4UC).getText(id);
        }

        /// <summary>
        /// Returns the translation of the control's text.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <returns></returns>
        private String getText(Control ctrl)
        {
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// Legend labels get ": " appended after the translated text; button and label texts are
        /// looked up by control or by text id.
        /// </summary>
        private void changeStaticTexts()
        {
            //group boxes
            gbxWorksheet.Text = getText(gbxWorksheet);
            //group Worksheet
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            //group Data - Row 1
            gbxData.Text = getText(gbxData);
            //group Data - Row (n+1)
            btnUncertainties.Text = getText(btnUncertainties);
            //group Data - Row (last)
            btnRowSave.Text = getText(btnRowSave);
            btnLivestock.Text = getText(820);
            lblGas.Text = getText(lblGas);
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Refreshes everything whose text depends on the language: group captions, row states,
        /// footer caption and the drop-down captions; each step checks that its layout part exists,
        /// so it can run before the grid is bound.
        /// </summary>
        private void changeDynamicTexts()
        {
            //Row n+1
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null
                    && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Fires InitializeRow again for every row, so grid_InitializeRow reapplies the
                    // NK texts in the current language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
                // table for manure mangement basic method 1.4

                if (Grid.DisplayLayout.Bands[0].Columns.Exists("ef_value")
                    && EmissionFactors != null)
                {
                    // IPCC codes shorter than five characters, such as "3.A", end the method
                    // before the drop-down captions are touched.
                    if (Data4UC.SelectedIPCCCategory.IpccCode.Length < 5)
                        return;

                    switch (Data4UC.SelectedIPCCCategory.IpccCode)
                    {
                        case "3.A.2.a.i":
                        case "3.A.2.a.ii":
                        case "3.A.2.b":
                        case "3.A.2.h":
                            setEFManureManagement14GroupTexts(EmissionFactors.DisplayLayout.Bands[0].Groups);
                            break;

                        default:
                            setEFMatureManagementColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the group keys added in grid_InitializeLayout directly; only the four middle legend
        /// groups are retranslated.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpColLegend"].Header.Caption = this.LegendLivestockCategory;
            gc["grpColA"].Header.Caption = this.LegendNumberOfAnimals;
            gc["grpColB"].Header.Caption = this.LegendEmissionFactor;
            gc["grpColC"].Header.Caption = this.LegendEmission;
        }

        private void setEFColumnTexts(ColumnsCollection cc)
        {

        }

        #endregion translate methods

        /// <summary>
        /// Opens the livestock manager of the main form.
        /// </summary>
        private void btnLivestock_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLivestockManager();
        }

        /// <summary>
        /// ShowDialog blocks until the time series dialog closes; OnUCActivate then rebuilds the
        /// factor drop-down and reloads data so changes made in the dialog appear.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frmTS = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTS.ShowDialog(this);
            OnUCActivate();
        }
    }
}
