/*
 * Shows one editable grid in which each row pairs an initial and a final land type with fuelwood
 * removal inputs, and the grid itself computes an annual carbon loss per row and sums three
 * columns in a footer. The host must set Data4UC before Load fires or any caption property is
 * read, because every visible text is fetched through it by numeric id or by control. OnUCActivate
 * fills land-type conversion data when it is empty, announces the gas through SelectedGasChanged
 * and then asks Data4UC to bind the rows, which triggers grid_InitializeLayout and
 * grid_InitializeRow. The event distributor pushes language and color changes; the handlers
 * subscribed in the constructor re-fetch every text or restyle the grid until OnUCDeactivate
 * removes them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;


using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using MimeVex.Common.Comparers;

using static PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>main work pool of a worksheet user control</summary>
    /// <remarks>this class provides the main work pool for 3B1a Land Representation
    /// </remarks>
    public partial class ucTP3B1_3 : UserControl, IWorksheetUC
    {
        /// <summary>
        /// interface to shared items
        /// </summary>
        private SharedItems ShrItems
        { get; set; }

        /// <summary>
        /// Backing store for Data4UC; it stays null until the host assigns it, and every text
        /// lookup and data fill goes through it.
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Backing store for Initialization; OnUCActivate holds it true only while it is loading
        /// data.
        /// </summary>
        private bool initialization;

        /// <summary>
        /// interface to event distributor
        /// </summary>
        private IEventDistributor EventDistributor
        { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="eventDistributor">event distributor</param>
        public ucTP3B1_3(IEventDistributor eventDistributor)
        {
            // Creates the controls first and wires the grid's InitializeLayout and InitializeRow
            // handlers and the Load handler, so the subscriptions below attach to a fully built
            // control.
            this.InitializeComponent();

            // Shared process-wide object; it supplies the current IPCC category, the worksheet and
            // the inventory used below.
            this.ShrItems = SharedItems.Instance;
            this.Initialization = false;

            // Kept so OnUCDeactivate can remove the same two handlers later.
            this.EventDistributor = eventDistributor;

            //subscribe on color scheme changed
            this.EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;

            //subscribe on language changed
            this.EventDistributor.LanguageChanged += this.OnLanguageChanged;
        }

        /// <summary>
        /// updates texts after language has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">culture information</param>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Static texts (group boxes, legends, buttons) are refreshed first, then the grid
            // headers and footer, which need the layout to exist.
            this.changeStaticTexts();
            this.changeDynamicTexts();
        }

        /// <summary>
        /// updates colors of unit after color scheme has changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">information about the selected color preferences</param>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // The color scheme can change before the grid has been created or laid out, so styling
            // is applied only when the grid exists.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        #region interface IWorksheetUC

        /// <summary>
        /// performs initialization of controls
        /// </summary>
        public void OnUCActivate()
        {
            // Raised for the whole activation, so any code that reads Initialization can tell
            // loading from user edits; it is reset only after FillData returns.
            this.Initialization = true;

            // Conversion data is filled only on the first activation for an empty category; later
            // activations reuse what is already loaded.
            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Listeners learn the gas before the rows are bound; SelectedGas always returns gas id
            // 1 here.
            this.raiseSelectedGasChanged(this.SelectedGas);

            // Binding the data causes the grid to run grid_InitializeLayout and then
            // grid_InitializeRow for every row.
            this.Data4UC.FillData(this);
            this.Initialization = false;
        }

        /// <summary>
        /// frees event subscriptions of controls
        /// </summary>
        public void OnUCDeactivate()
        {
            //free subscriptions
            this.EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;

            // After both removals the control no longer follows language or color changes, and the
            // constructor is the only place that subscribes them.
            this.EventDistributor.LanguageChanged -= this.OnLanguageChanged;
        }
        #endregion /interface IWorksheetUC

        /// <summary>
        /// indicates whether the instance is initialized
        /// </summary>
        public bool Initialization
        {
            get
            {
                // Plain flag with no side effects; OnUCActivate is the only code in this class
                // that sets it.
                return this.initialization;
            }
            set
            {
                this.initialization = value;
            }
        }

        /// <summary>
        /// gets the grid of the UserControl
        /// </summary>
        public UltraGrid Grid
        {
            get
            {
                // Exposes the designer grid so shared helpers and Data4UC can bind and style it.
                return this.grid3B1a_3;
            }
        }

        /// <summary>
        /// gets the button for saving a row
        /// </summary>
        public Button BtnRowSave
        {
            get
            {
                // Hidden and disabled in the designer; SetControls is the only code here that
                // changes its Enabled state.
                return this.btnRowSave;
            }
        }

        /// <summary>
        /// gets the button for deleting rows
        /// </summary>
        public Button BtnDelRows
        {
            get
            {
                // Always null for this control, which has no delete button; the layout also sets
                // AllowDelete to False, so rows cannot be removed.
                return null;
            }
        }

        /// <summary>
        /// gets the button for uncertainties
        /// </summary>
        public Button BtnUncertainties
        {
            get
            {
                // No click handler is attached to this button in this control, so callers that
                // want it to act must attach their own.
                return this.btnUncertainties;
            }
        }

        /// <summary>
        /// interface to data4UC UC
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            get
            {
                // Must also implement IData4UC, because both getText overloads cast it to that
                // interface.
                return this.data4UC;
            }
            set
            {
                this.data4UC = value;
            }
        }

        /// <summary>
        /// gets the Sector
        /// </summary>
        public string Sector
        {
            get
            {
                // Read straight from the label, so it returns whatever text the designer or a
                // language update last set.
                return this.lblSector.Text;
            }
        }

        /// <summary>
        /// gets or sets the Category
        /// </summary>
        public string Category
        {
            get
            {
                return this.lblCategory.Text;
            }
            set
            {
                // Trimmed before display; a null value throws a NullReferenceException from Trim.
                this.lblCategory.Text = value.Trim();
            }
        }

        /// <summary>
        /// gets the sheet
        /// </summary>
        public string Sheet
        {
            get
            {
                return this.lblSheet.Text;
            }
        }

        /// <summary>
        /// gets or sets the subcategory
        /// </summary>
        public string SubCategory
        {
            get
            {
                return this.lblSubCategory.Text;
            }
            set
            {
                // Same trimming rule as Category; passing null throws.
                this.lblSubCategory.Text = value.Trim();
            }
        }

        #region internal variables

        /// <summary>
        /// Remark
        /// </summary>
        private string Remark
        {
            get
            {
                // Each caption property in this region calls getText on every read, so its value
                // follows the current language without caching.
                return this.getText(144);
            }
        }

        /// <summary>
        /// NK
        /// </summary>
        private string NK
        {
            get
            {
                return this.getText(202);
            }
        }

        /// <summary>
        /// missing value
        /// </summary>
        private string MissingValue
        {
            get
            {
                return this.getText(166);
            }
        }

        /// <summary>
        /// initial disturbance type is NE
        /// </summary>
        private string NotEstimated
        {
            get
            {
                // Uses the same id-based lookup as the other captions even though the call has no
                // explicit this prefix.
                return getText(214);
            }
        }

        /// <summary>
        /// Uncertainties
        /// </summary>
        private string Uncertainties
        {
            get
            {
                return this.getText(174);
            }
        }

        /// <summary>
        /// Included Elsewhere
        /// </summary>
        private string IncludedElsewhere
        {
            get
            {
                return this.getText(237);
            }
        }

        /// <summary>
        /// Confidential
        /// </summary>
        private string Confidential
        {
            get
            {
                return this.getText(238);
            }
        }

        /// <summary>
        /// Not Occurring
        /// </summary>
        private string NotOccuring
        {
            get
            {
                return this.getText(239);
            }
        }

        /// <summary>
        /// Equation
        /// </summary>
        private string Equation
        {
            get
            {
                return this.getText(652);
            }
        }

        /// <summary>
        /// Land-use category
        /// </summary>
        private string LandUseCategory
        {
            get
            {
                return this.getText(653);
            }
        }

        /// <summary>
        /// Annual removal of wood, total or partly to estimate from FAO data (m3/yr)
        /// </summary>
        private string FwRemovalWhole
        {
            get
            {
                // Argument {1} comes first, so the header shows the looked-up text on one line and
                // the unit on the next, for example "Text" + newline + "(m3/yr)".
                return string.Format("{1}{0}(m3/yr)",
                    Environment.NewLine, this.getText(679));
            }
        }

        /// <summary>
        /// (tonnes dm/m3)
        /// </summary>
        private string BCEF
        {
            get
            {
                // Joins two looked-up texts with a line break to make a two-line group header; the
                // trailing extra semicolon is an empty statement.
                return string.Format("{1}{0}{2}",
                    Environment.NewLine, this.getText(673), this.getText(674)); ;
            }
        }

        /// <summary>
        /// (dimensionless)
        /// </summary>
        private string RatioBG2AG
        {
            get
            {
                return string.Format("{1}{0}{2}",
                    Environment.NewLine, this.getText(657), this.getText(658));
            }
        }

        /// <summary>
        /// Annual removal parts of trees (m3/yr)
        /// </summary>
        private string FwRemovalParts
        {
            get
            {
                return string.Format("{1}{0}(m3/yr)",
                    Environment.NewLine, this.getText(680));
            }
        }

        /// <summary>
        /// (tonnes dm/m3)
        /// </summary>
        private string Density
        {
            get
            {
                return string.Format("{1}{0}{2}",
                    Environment.NewLine, this.getText(681), this.getText(682));
            }
        }

        /// <summary>
        /// (%C)
        /// </summary>
        private string CarbonFraction
        {
            get
            {
                return string.Format("{1}{0}{2}",
                    Environment.NewLine, this.getText(660), this.getText(661));
            }
        }

        /// <summary>
        /// Annual loss of Cfw  (t C/a)
        /// </summary>
        private string CarbonLoss
        {
            get
            {
                return string.Format("{1}{0}{2}",
                    Environment.NewLine, this.getText(683), this.getText(663));
            }
        }

        /// <summary>
        /// Initial
        /// </summary>
        private string InitLandUse
        {
            get
            {
                return this.getText(664);
            }
        }

        /// <summary>
        /// Final
        /// </summary>
        private string FinalLandUse
        {
            get
            {
                return this.getText(665);
            }
        }

        /// <summary>
        /// Subcategories for reporting year
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return this.getText(666);
            }
        }

        /// <summary>
        /// FAO Statistics
        /// </summary>
        private string FAOStatistics
        {
            get
            {
                return this.getText(684);
            }
        }


        /// <summary>
        /// Table 5
        /// </summary>
        private string Table5
        {
            get
            {
                // Appends a fixed table number to the looked-up word, giving "<word> 4.5".
                return string.Format("{0} 4.5", this.getText(762));
            }
        }

        /// <summary>
        /// Zero or Table 4
        /// </summary>
        private string ZeroOrTable4
        {
            get
            {
                return this.getText(669);
            }
        }

        /// <summary>
        /// Tables 4.13,4.14
        /// </summary>
        private string Tables13_14
        {
            get
            {
                // Same pattern as Table5, appending the fixed list "4.13,4.14".
                return string.Format("{0} 4.13,4.14", this.getText(763));
            }
        }

        /// <summary>
        /// 0.5 or Table 3
        /// </summary>
        private string ZeroPointFiveOrTable3
        {
            get
            {
                return this.getText(670);
            }
        }
        #endregion


        /// <summary>
        /// reacts on leaving the edit mode of a cell
        /// </summary>
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            if (this.Grid.ActiveCell != null)
            {
            }
        }

        /// <summary>
        /// sets the layout of the grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Error info is shown on cells only, not on whole rows.
            e.Layout.Override.SupportDataErrorInfo =
                SupportDataErrorInfo.CellsOnly;
            // Rows come only from Data4UC: the user can neither add nor delete them in the grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            // Group layout lets columns sit under nested header groups; column headers are hidden
            // because the deepest group captions act as the headers.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Set up the row layout by adding Groups and then assigning Columns
            // to the Groups

            // Add the top Groups to the Band
            e.Layout.Bands[0].Groups.Add("grp1", this.LandUseCategory);
            // Three top-level groups are created: land-use category, the equation block and an
            // empty documentation group; every other group nests under one of them.
            e.Layout.Bands[0].Groups.Add("grpB", this.Equation + " 2.13");
            // create user group, to be filled later in code
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // First nesting level: initial and final land use sit under grp1 and each equation
            // term sits under grpB, with captions set now and again in setGridHeaderTexts.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            e.Layout.Bands[0].Groups.Add("grpFwRemovalWhole1", this.FwRemovalWhole);
            e.Layout.Bands[0].Groups["grpFwRemovalWhole1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpBCEF1", this.BCEF);
            e.Layout.Bands[0].Groups["grpBCEF1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG1", this.RatioBG2AG);
            e.Layout.Bands[0].Groups["grpRatioBG2AG1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpFwRemovalParts1", this.FwRemovalParts);
            e.Layout.Bands[0].Groups["grpFwRemovalParts1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpDensity1", this.Density);
            e.Layout.Bands[0].Groups["grpDensity1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCarbonFraction1", this.CarbonFraction);
            e.Layout.Bands[0].Groups["grpCarbonFraction1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            e.Layout.Bands[0].Groups.Add("grpCarbonLoss1", this.CarbonLoss);
            e.Layout.Bands[0].Groups["grpCarbonLoss1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            // create user group, to be filled later in code
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Second nesting level holds the data source of each term, for example FAO statistics
            // for both removal columns.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", this.InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", this.FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];

            e.Layout.Bands[0].Groups.Add("grpFwRemovalWhole2", this.FAOStatistics);
            e.Layout.Bands[0].Groups["grpFwRemovalWhole2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFwRemovalWhole1"];

            e.Layout.Bands[0].Groups.Add("grpBCEF2", this.Table5);
            e.Layout.Bands[0].Groups["grpBCEF2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpBCEF1"];

            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG2", this.ZeroOrTable4);
            e.Layout.Bands[0].Groups["grpRatioBG2AG2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG1"];


            e.Layout.Bands[0].Groups.Add("grpFwRemovalParts2", this.FAOStatistics);
            e.Layout.Bands[0].Groups["grpFwRemovalParts2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFwRemovalParts1"];

            e.Layout.Bands[0].Groups.Add("grpDensity2", this.Tables13_14);
            e.Layout.Bands[0].Groups["grpDensity2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpDensity1"];

            e.Layout.Bands[0].Groups.Add("grpCarbonFraction2", this.ZeroPointFiveOrTable3);
            e.Layout.Bands[0].Groups["grpCarbonFraction2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction1"];

            // This formula caption is a literal and is not refreshed on a language change; it
            // matches the Formula set on annual_loss below.
            e.Layout.Bands[0].Groups.Add("grpCarbonLoss2", "Lfw = [FGtrees * BCEFr * (1+R) + FGpart * D] * CF");
            e.Layout.Bands[0].Groups["grpCarbonLoss2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss1"];
            // create user group, to be filled later in code
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


            // Third and deepest level holds the symbols (FGtrees, BCEFr, R, FGpart, D, CF, Lfw)
            // and receives the data columns; these symbol captions are literals.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];

            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            // Column placement below refers to these group keys, so renaming a group here must be
            // matched where columns are assigned.
            e.Layout.Bands[0].Groups.Add("grpFwRemovalWhole3", "FGtrees");
            e.Layout.Bands[0].Groups["grpFwRemovalWhole3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFwRemovalWhole2"];

            e.Layout.Bands[0].Groups.Add("grpBCEF3", "BCEFr");
            e.Layout.Bands[0].Groups["grpBCEF3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpBCEF2"];

            e.Layout.Bands[0].Groups.Add("grpRatioBG2AG3", "R");
            e.Layout.Bands[0].Groups["grpRatioBG2AG3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG2"];

            e.Layout.Bands[0].Groups.Add("grpFwRemovalParts3", "FGpart");
            e.Layout.Bands[0].Groups["grpFwRemovalParts3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFwRemovalParts2"];

            e.Layout.Bands[0].Groups.Add("grpDensity3", "D");
            e.Layout.Bands[0].Groups["grpDensity3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpDensity2"];

            e.Layout.Bands[0].Groups.Add("grpCarbonFraction3", "CF");
            e.Layout.Bands[0].Groups["grpCarbonFraction3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction2"];

            e.Layout.Bands[0].Groups.Add("grpCarbonLoss3", "Lfw");
            e.Layout.Bands[0].Groups["grpCarbonLoss3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss2"];
            // create user group, to be filled later in code
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];

            // hide the record_id
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // Place the Columns in the Groups
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            // Land type columns are read-only: gray and disabled, because the rows' land types
            // come from the data, not from typing.
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.Disabled;
            // Merging joins consecutive cells with the same initial land type into one visual
            // cell, so repeated values show once.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            // Custom land types share the initial-land-use group with the standard type, giving
            // two side-by-side columns under one header.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.Disabled;



            // When the category's initial and final land type ids are equal, for example a land
            // type that remains the same, the final standard type would repeat the initial one, so
            // that column is hidden.
            if (this.ShrItems.IpccCategory.LandTypeIdInitial ==
                this.ShrItems.IpccCategory.LandTypeIdFinal)
            {
                // Only the standard final column is hidden; CustomLandTypeFinal below is placed in
                // both cases.
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            }
            else
            {
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.
                    ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.Disabled;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            }

            // Always placed, and later given a custom sort comparer, so final custom land types
            // drive the row order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.Disabled;

            // One of three user-editable inputs, with fw_removal_parts and density; the others in
            // the formula are disabled.
            e.Layout.Bands[0].Columns["fw_removal_whole"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFwRemovalWhole3"];
            e.Layout.Bands[0].Columns["fw_removal_whole"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["fw_removal_whole"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // Negative removals are rejected at the cell; there is no upper limit.
            e.Layout.Bands[0].Columns["fw_removal_whole"].MinValue = 0;

            e.Layout.Bands[0].Columns["bcef"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpBCEF3"];
            e.Layout.Bands[0].Columns["bcef"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["bcef"].MinWidth = 130;
            // Disabled factor columns carry the skip tag while the editable inputs carry
            // actvt_data_ass, so helpers that read tags treat the two kinds differently.
            e.Layout.Bands[0].Columns["bcef"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["bcef"].MinValue = 0;

            // The BCEF value is shown but cannot be typed; it must come from the bound data.
            e.Layout.Bands[0].Columns["bcef"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["bcef"].CellAppearance.BackColor = Color.LightGray;


            e.Layout.Bands[0].Columns["ratio"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpRatioBG2AG3"];
            e.Layout.Bands[0].Columns["ratio"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ratio"].MinWidth = 130;
            e.Layout.Bands[0].Columns["ratio"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["ratio"].MinValue = 0;

            // The ratio is also read-only, same as bcef.
            e.Layout.Bands[0].Columns["ratio"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["ratio"].CellAppearance.BackColor = Color.LightGray;


            e.Layout.Bands[0].Columns["fw_removal_parts"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpFwRemovalParts3"];
            e.Layout.Bands[0].Columns["fw_removal_parts"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["fw_removal_parts"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // Parts removal is editable, non-negative and tagged like the whole-tree removal, and
            // it is summed in the footer.
            e.Layout.Bands[0].Columns["fw_removal_parts"].MinValue = 0;
            
            e.Layout.Bands[0].Columns["density"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpDensity3"];
            e.Layout.Bands[0].Columns["density"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["density"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            // Density is editable, so the parts term FGpart * D can be changed directly in the
            // grid.
            e.Layout.Bands[0].Columns["density"].MinValue = 0;
            
            e.Layout.Bands[0].Columns["carbon_fraction"].RowLayoutColumnInfo.
                ParentGroup = e.Layout.Bands[0].Groups["grpCarbonFraction3"];
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["carbon_fraction"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["carbon_fraction"].MinValue = 0;
            // Carbon fraction is bounded to the range 0 to 1 but disabled, so the bound data
            // supplies it.
            e.Layout.Bands[0].Columns["carbon_fraction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellActivation = Activation.Disabled;
            e.Layout.Bands[0].Columns["carbon_fraction"].CellAppearance.BackColor = Color.LightGray;

            // Unbound column: it has no field in the data source and exists only to hold the grid
            // formula result.
            UltraGridColumn column = e.Layout.Bands[0].Columns.Add("annual_loss");
            column.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpCarbonLoss3"];
            column.CellAppearance.TextHAlign = HAlign.Center;
            // Example: whole 100, bcef 0.5, ratio 0.2, parts 10, density 0.6 and fraction 0.5 give
            // (100*0.5*1.2 + 10*0.6)*0.5 = (60+6)*0.5 = 33; the grid recalculates it whenever any
            // referenced cell changes.
            column.Formula = "([fw_removal_whole] * [bcef] * (1 + [ratio]) + [fw_removal_parts] * [density]) * [carbon_fraction]";

            // Buttons are added to the deepest documentation group; the raw documentation column
            // is hidden right after so only the buttons show.
            UltraUtilities.CreateActionButtons(
                e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            // Must run after CreateActionButtons, which receives the same column collection.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;


            // Add summaries
            e.Layout.Bands[0].Summaries.Add("sumFwRemovalWhole", SummaryType.Sum,
                e.Layout.Bands[0].Columns["fw_removal_whole"], SummaryPosition.UseSummaryPositionColumn);

            // Footer totals cover the two removal inputs and the computed loss; the factor columns
            // are not summed because adding them across rows has no use.
            e.Layout.Bands[0].Summaries.Add("sumFwRemovalParts", SummaryType.Sum,
                e.Layout.Bands[0].Columns["fw_removal_parts"], SummaryPosition.UseSummaryPositionColumn);

            e.Layout.Bands[0].Summaries.Add("sumAnnualLoss", SummaryType.Sum,
                e.Layout.Bands[0].Columns["annual_loss"], SummaryPosition.UseSummaryPositionColumn);

            // The footer caption is looked up for the grid control itself and set again in
            // changeDynamicTexts after language changes.
            this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);

            // Same styling helper as OnColorSchemeChanged, called here with null instead of color
            // preferences so a freshly laid out grid is styled.
            UltraUtilities.ApplyStyle2Grid(this.Grid, null);

            // Set the label sizes of these Groups to compress the
            // area between the edges of the grid and the data area, so
            // we can display more static text in these comparatively
            // narrow Groups.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.
                ActualLabelSize = new Size(0, 140);
            // Label heights of 140 and 70 give the stacked land-use header rows fixed heights,
            // which leaves room for the longer wrapped texts in the narrow groups.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.
                ActualLabelSize = new Size(0, 70);

            // Rows are ordered ascending by the final custom land type through a custom comparer
            // rather than plain text order.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = Infragistics.Win.UltraWinGrid.SortIndicator.Ascending;
        }

        /// <summary>
        /// calculates the data of current row
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">initializes row event args</param>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Assumes the grid is bound to a DataView or DataTable; any other list object makes
            // this cast throw.
            System.Data.DataRowView rvDataToCalc = (System.Data.DataRowView)e.Row.ListObject;
            // Called for every row the grid initializes, including rows reloaded in
            // changeDynamicTexts, so the cell markings follow the current data row.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells,
                                              rvDataToCalc.Row,
                                              "",
                                              "");
        }

        /// <summary>
        /// gets the text which is corresponding to the id
        /// </summary>
        /// <param name="id">the id</param>
        /// <returns>a string</returns>
        private string getText(int id)
        {
            // Throws if Data4UC is null or its object does not implement IData4UC; every caption
            // property depends on this.
            return ((IData4UC)this.Data4UC).getText(id);
        }

        /// <summary>
        /// gets the text for the control
        /// </summary>
        /// <param name="ctrl">the instance of the control</param>
        /// <returns>a string</returns>
        private string getText(Control ctrl)
        {
            // Looks up by control instead of id, so each control's own identity selects its
            // translated text.
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }

        /// <summary>
        /// manipulates the availability of the controls
        /// </summary>
        /// <param name="enabled">true to enable all controls</param>
        public void SetControls(bool enabled)
        {
            // Only the save button is affected; other buttons keep their state.
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// updates labels after user has switched language
        /// </summary>
        private void changeStaticTexts()
        {
            //form elements
            this.gbxWorksheet.Text = this.getText(this.gbxWorksheet);
            // Legend labels get ": " appended so each looked-up word reads as a field label.
            this.lblLegendSector.Text = String.Format("{0}: ", this.getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", this.getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", this.getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", this.getText(this.lblLegendSheet));

            this.gbxData.Text = this.getText(this.gbxData);

            this.btnUncertainties.Text = this.getText(this.btnUncertainties);
            this.btnRowSave.Text = this.getText(this.btnRowSave);

            // These three buttons are translated by numeric id rather than by control, unlike the
            // ones above.
            btnLandTypeManager.Text = this.getText(671);
            btnResetData.Text = this.getText(678);
            this.btnTSEntry.Text = this.getText(1242);
        }

        /// <summary>
        /// updates texts after user has switched language
        /// </summary>
        private void changeDynamicTexts()
        {
            #region update grid's header fields and dynamic texts
            // The language can change before the grid is laid out, so every collection is checked
            // before use.
            if (this.Grid != null)
            {
                // Groups only exist after grid_InitializeLayout, so header texts are updated only
                // when band 0 already has groups.
                if (this.Grid.DisplayLayout != null 
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0
                    && this.Grid.DisplayLayout.Bands[0].Groups != null
                    && this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                            setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                // Reloading makes the rows pick up values again from the data source after the
                // language change.
                if (this.Grid.Rows != null && this.Grid.Rows.Count > 0)
                {
                    this.Grid.Rows.Refresh(RefreshRow.ReloadData);
                }

                //summary footer
                if (this.Grid.DisplayLayout != null 
                    && this.Grid.DisplayLayout.Bands != null
                    && this.Grid.DisplayLayout.Bands.Count > 0)
                {
                    // Summary footer is relabelled separately because setGridHeaderTexts covers
                    // group captions only.
                    this.Grid.DisplayLayout.Bands[0].SummaryFooterCaption = this.getText(this.Grid);
                }
            }
            #endregion
        }

        /// <summary>
        /// change header texts to current language
        /// </summary>
        /// <param name="gc">the groups collection</param>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            // Renames the top and first-level groups by their keys; a missing key would throw, so
            // keys must match those added in grid_InitializeLayout.
            gc["grp1"].Header.Caption = this.LandUseCategory;
            gc["grpB"].Header.Caption = this.Equation + " 2.12";
            gc["grpFwRemovalWhole1"].Header.Caption = this.FwRemovalWhole;
            gc["grpBCEF1"].Header.Caption = this.BCEF;
            gc["grpRatioBG2AG1"].Header.Caption = this.RatioBG2AG;
            gc["grpFwRemovalParts1"].Header.Caption = this.FwRemovalParts;
            gc["grpDensity1"].Header.Caption = this.Density;
            gc["grpCarbonFraction1"].Header.Caption = this.CarbonFraction;
            gc["grpCarbonLoss1"].Header.Caption = this.CarbonLoss;

            // Second-level captions; the symbol captions of the third level and the formula
            // caption are literals and are not changed.
            gc["grpInitLandUse2"].Header.Caption = this.InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = this.FinalLandUse;
            gc["grpFwRemovalWhole2"].Header.Caption = this.FAOStatistics;
            gc["grpBCEF2"].Header.Caption = this.Table5;
            gc["grpRatioBG2AG2"].Header.Caption = this.ZeroOrTable4;
            gc["grpFwRemovalParts2"].Header.Caption = this.FAOStatistics;
            gc["grpDensity2"].Header.Caption = this.Tables13_14;
            gc["grpCarbonFraction2"].Header.Caption = this.ZeroPointFiveOrTable3;
        }

        /// <summary>
        /// update blanks of this control
        /// </summary>
        /// <remarks>Note: This code possibly never changes. It serves the purpose to avoid blank labels or texts
        /// after first loading of the Worksheet.
        /// It executes the code of function changeStaticTexts() which also is executed after every language change</remarks>
        private void uc_Load(object sender, EventArgs e)
        {
            // Runs once when the control loads, so the static labels show translated text even
            // before any language change.
            this.changeStaticTexts();
        }

        /// <summary>
        /// loads the form FormLandType
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager via the main form; the grid is not refilled here.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// resets data from wks if wks is IDataResetable.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // check if worksheet is IDataResetable (thus means can be reset)
            var wks = this.Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;
            // Worksheets that do not implement IDataResetable are left untouched with no message.
            if (wks == null) return;

            // Asks for confirmation; any answer other than Yes leaves the data as it is.
            DialogResult dr = MessageBox.Show(this.getText(677),
                this.getText(122),
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes) return;

            // Resets the data for the current inventory, then FillData rebinds the grid so it
            // shows the reset values.
            wks.ResetData(ShrItems.CurrentInventory);
            // Refreshes grid data.
            this.Data4UC.FillData(this);
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens a modal time-series entry dialog for the current worksheet; after it closes
            // OnUCActivate refills the grid and raises the gas event again.
            var form = new FormTimeseriesDataEntry(this,
                SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            // Refreshes grid data.
            this.OnUCActivate();
        }



        #region interface IGasControl

        /// <summary>
        /// fires on change of selected gas
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// gets the selected gas
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                // No gas selector exists on this control, so every read looks up gas id 1 through
                // MngGas.
                short defaultGasId = 1; //CO2
                return MngGas.GetItem(defaultGasId);
            }
        }

        /// <summary>
        /// fires an event on each gas change to inform ...
        /// </summary>
        /// <param name="gas">the selected gas</param>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // Checked first because invoking a delegate with no subscribers would throw.
            if (this.SelectedGasChanged != null)
            {
                // The event carries the gas from SelectedGas, which OnUCActivate passes in.
                this.SelectedGasChanged(this, new GasArgs() { SelectedGas = gas });
            }
        }
        #endregion /interface IGasControl
    }
}
