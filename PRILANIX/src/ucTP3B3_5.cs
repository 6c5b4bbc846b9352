/*
 * Drives a worksheet control that shows land-use rows in a grid with grouped headers, in the
 * current language, and works out each row's annual change in mineral-soil carbon stock from its
 * reference stock, its current and previous factors, its time period and its area. The host is
 * expected to set Data4UC before the control loads or activates, because every caption, including
 * the texts set at Load, is fetched through it by numeric text id. OnUCActivate loads land-type
 * conversion data if needed, announces the fixed gas and asks Data4UC to fill the grid, which
 * leads grid_InitializeLayout to build the headers, the formula column and the sums. Language and
 * color-scheme events, subscribed in the constructor and removed in OnUCDeactivate, re-run the
 * caption and style code.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MimeVex.Common.Events;
using MimeVex.Common.Comparers;
using MimeVex.Common.Events.Args;

namespace PRILANIX
{
    /// <summary>
    /// UserControl, which displays 3.B.3. worksheet
    /// </summary>
    public partial class ucTP3B3_5 : System.Windows.Forms.UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// WorksheetUC is associated with Data4UC interface, which contains appropriate functions to work with data
        /// </summary>
        private IData4WorksheetUC data4UC;

        /// <summary>
        /// Indicator of status of initialization of UC. All code in OnUCActivate() executes only if initialization is finished, i.e. the value of the indicator is false
        /// </summary>
        private bool initialization;

        /// <summary>
        /// Shared items across all module.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Application-wide event distributor.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ucTP3B3_5(IEventDistributor eventDistributor)
        {
            // Must run first so that the designer fields, including the grid that the event
            // handlers touch, exist before any subscription can call back into this control.
            InitializeComponent();
            // Keeps the process-wide SharedItems instance, which supplies the land-type ids, the
            // current worksheet and the current inventory used by the layout and reset code.
            this.ShrItems = SharedItems.Instance;
            // Starts outside the activation phase; OnUCActivate is the only code here that sets
            // the flag to true, and it sets it back to false at the end.
            this.Initialization = false;

            // A null distributor is not guarded against, so the subscriptions below would throw
            // NullReferenceException.
            this.EventDistributor = eventDistributor;

            // These two subscriptions are the only ones in this class, so a control that has
            // passed through OnUCDeactivate no longer reacts to these events.
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            // Language changes re-run both the fixed texts on labels and buttons and the grid
            // texts through OnLanguageChanged.
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        /// <summary>
        /// Handles language change event.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            // Fixed control texts go first; they do not depend on the grid having a layout.
            this.changeStaticTexts();
            // Grid headers, row texts and the footer caption are refreshed here, and only the
            // parts that already exist are touched.
            this.changeDynamicTexts();
        }

        /// <summary>
        /// Handles style change event.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Passes the event arguments on, whereas grid_InitializeLayout applies the style with
            // null arguments when the layout is first built.
            if (this.Grid != null)
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
        }

        /// <summary>
        /// This function is executed when the form becomes active
        /// </summary>
        public void OnUCActivate()
        {
            // Initialization starts
            this.Initialization = true;

            // Loads the land-type conversion data only when it is still empty, so repeated
            // activations do not reload it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // Listeners are told which gas is in use before the grid is filled, and always with
            // the same fixed gas that SelectedGas returns.
            this.raiseSelectedGasChanged(SelectedGas);

            // fill the grid from database
            this.Data4UC.FillData(this);

            // Initialization ends
            this.Initialization = false;
        }

        /// <summary>
        /// This function is executed when the form becomes inactive
        /// </summary>
        public void OnUCDeactivate()
        {
            // Stop listening to application-wide events.
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            // After both removals, language and color-scheme changes no longer reach this control.
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        /// <summary>
        /// Gets/Sets initialization status
        /// </summary>
        public bool Initialization
        {
            // The flag is true only for the duration of OnUCActivate, so other code can read it to
            // tell whether a grid fill is in progress.
            get { return this.initialization; }
            // Plain setter with no side effects; callers outside the class can change the flag at
            // any time.
            set { this.initialization = value; }
        }

        /// <summary>
        /// Gets grid control
        /// </summary>
        public UltraGrid Grid
        {
            // Returns the designer grid itself, so it is non-null once InitializeComponent has
            // run.
            get { return this.grid3B3_5; }
        }

        /// <summary>
        /// Gets save button control
        /// </summary>
        public Button BtnRowSave
        {
            // The save button is hidden in the designer; SetControls still turns its Enabled state
            // on and off.
            get { return btnRowSave; }
        }

        /// <summary>
        /// Gets delete button control. In this sheet not defined
        /// </summary>
        public Button BtnDelRows
        {
            // This sheet has no delete button, so callers must accept null here.
            get { return null; }
        }

        /// <summary>
        /// Exposes the Uncertainties button; the designer attaches no Click handler to it, and
        /// changeStaticTexts sets its text.
        /// </summary>
        public Button BtnUncertainties
        {
            // Returns the designer field directly.
            get { return btnUncertainties; }
        }

        /// <summary>
        /// Gets the link to the interface for working with data
        /// </summary>
        public IData4WorksheetUC Data4UC
        {
            // Holds the data helper that getText casts to IData4UC; until it is set, every caption
            // lookup fails.
            get { return this.data4UC; }
            // Assigning a different helper affects the texts and fills only from the next call
            // onward; nothing is refreshed here.
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Gets the code for the label Sector
        /// </summary>
        public string Sector
        {
            // lblSector is written only by InitializeComponent in this class, so this returns the
            // designer text.
            get { return this.lblSector.Text; }
        }

        /// <summary>
        /// Gets/Sets the value of label Category
        /// </summary>
        public string Category
        {
            // Returns whatever the label currently shows, which is the designer text until the
            // setter is used.
            get { return this.lblCategory.Text; }
            // Trims before display, so "  Grassland " is shown as "Grassland"; a null value throws
            // NullReferenceException at Trim.
            set { this.lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Gets the value for label Sheet
        /// </summary>
        public string Sheet
        {
            // Like Sector, this reads a label that no code in this class rewrites after
            // InitializeComponent.
            get { return this.lblSheet.Text; }
        }

        /// <summary>
        /// Gets/Sets the value of label SubCategory
        /// </summary>
        public string SubCategory
        {
            // Returns the current label text; the designer default is replaced only through the
            // setter.
            get { return this.lblSubCategory.Text; }
            // Trims leading and trailing spaces and throws on null, in the same way as Category.
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        #region Text Properties (C00-9999)

        /// <summary>
        /// Returns the text for Remark
        /// </summary>
        private string Remark
        {
            // Every text property in this region looks up its text again on each read, so it
            // follows the current language without any caching.
            get { return getText(144); }
        }

        /// <summary>
        /// Returns the text for NK
        /// </summary>
        private string NK
        {
            // Looked up by id through Data4UC on each read, like the other text properties.
            get { return getText(202); }
        }

        /// <summary>
        /// Returns the text for MissingValue
        /// </summary>
        private string MissingValue
        {
            // Same per-read lookup; nothing in this class reads this property.
            get { return getText(166); }
        }

        /// <summary>
        /// Returns the text for NotEstimated
        /// </summary>
        private string NotEstimated
        {
            // Same per-read lookup as the other single-id texts.
            get { return getText(214); }
        }

        /// <summary>
        /// Returns the text for Uncertainties
        /// </summary>
        private string Uncertainties
        {
            // Same per-read lookup; the Uncertainties button gets its text through the control
            // overload of getText instead.
            get { return getText(174); }
        }

        /// <summary>
        /// Returns the text for IncludedElsewhere
        /// </summary>
        private string IncludedElsewhere
        {
            // Same per-read lookup of one text id.
            get { return getText(237); }
        }

        /// <summary>
        /// Returns the text for Confidential
        /// </summary>
        private string Confidential
        {
            // Same per-read lookup of one text id.
            get { return getText(238); }
        }

        /// <summary>
        /// Returns the text for NotOccuring
        /// </summary>
        private string NotOccuring
        {
            // Same per-read lookup of one text id.
            get { return getText(239); }
        }


        /// <summary>
        /// Returns the text for Equation
        /// </summary>
        private string Equation
        {
            // Same per-read lookup of one text id.
            get { return getText(652); }
        }

        /// <summary>
        /// Returns the text for LandUseCategory
        /// </summary>
        private string LandUseCategory
        {
            // Becomes the caption of the top-level group grp1 above the initial and final land-use
            // columns.
            get { return getText(653); }
        }

        /// <summary>
        /// Returns the text for Area
        /// </summary>
        private string Area
        {
            // The arguments are swapped in the format string: {1} is the looked-up text and {0}
            // the line break, so for a text T the caption is T, a new line, then (ha).
            get { return string.Format("{1}{0}(ha)", Environment.NewLine, getText(722)); }
        }

        /// <summary>
        /// Returns the text for SOCRef
        /// </summary>
        private string SOCRef
        {
            // Two looked-up texts separated by a line break, used as the level-one caption over
            // soc_ref.
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(723), getText(711)); }
        }

        /// <summary>
        /// Returns the text for TimePeriod
        /// </summary>
        private string TimePeriod
        {
            // For a text T the result is T, a new line, then (yr), shown over the time_period
            // column.
            get { return string.Format("{1}{0}(yr)", Environment.NewLine, getText(724)); }
        }

        /// <summary>
        /// Returns the text for FactorLUCur
        /// </summary>
        private string FactorLUCur
        {
            // The factor captions all use the pattern T, new line, (-), marking the factor as
            // having no unit.
            get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(725)); }
        }

        /// <summary>
        /// Returns the text for FactorMRCur
        /// </summary>
        private string FactorMRCur
        {
            // Same T, new line, (-) pattern, used for the current management factor group.
            get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(726)); }
        }

        /// <summary>
        /// Returns the text for FactorICur
        /// </summary>
        private string FactorICur
        {
            // Same pattern, used for the current input factor group.
            get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(727)); }
        }

        /// <summary>
        /// Returns the text for FactorLUPrev
        /// </summary>
        private string FactorLUPrev
        {
            // Same pattern, for the previous land-use factor group.
            get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(728)); }
        }

        /// <summary>
        /// Returns the text for FactorMRPrev
        /// </summary>
        private string FactorMRPrev
        {
            // Same pattern, for the previous management factor group.
            get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(729)); }
        }

        /// <summary>
        /// Returns the text for FactorIPrev
        /// </summary>
        private string FactorIPrev
        {
            // Same pattern, for the previous input factor group.
            get { return string.Format("{1}{0}(-)", Environment.NewLine, getText(730)); }
        }

        /// <summary>
        /// Returns the text for AnnualCarbonStockChange
        /// </summary>
        private string AnnualCarbonStockChange
        {
            // Two looked-up texts joined by a line break, used as the level-one caption over
            // cs_change.
            get { return string.Format("{1}{0}{2}", Environment.NewLine, getText(731), getText(663)); }
        }

        /// <summary>
        /// Returns the text for InitLandUse
        /// </summary>
        private string InitLandUse
        {
            // Level-two caption over the initial land-type columns.
            get { return getText(664); }
        }

        /// <summary>
        /// Returns the text for FinalLandUse
        /// </summary>
        private string FinalLandUse
        {
            // Level-two caption over the final land-type columns.
            get { return getText(665); }
        }

        /// <summary>
        /// Returns the text for SubcategoriesForReportingYear
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            // Nothing in this class reads this property.
            get { return getText(732); }
        }

        /// <summary>
        /// Returns the text for Table3
        /// </summary>
        private string Table3
        {
            // Combines two looked-up texts with fixed section numbers into one line, used as the
            // level-two caption over soc_ref.
            get { return string.Format("{0} 2.3; {1} 2.3.3.1", getText(762), getText(764)); }
        }

        /// <summary>
        /// Returns the text for DefaultValue20
        /// </summary>
        private string DefaultValue20
        {
            // Level-two caption over time_period.
            get { return getText(717); }
        }

        /// <summary>
        /// Returns the text for Table62
        /// </summary>
        private string Table62
        {
            // A looked-up text followed by a fixed number; shared by all three current-factor
            // groups.
            get { return string.Format("{0} 6.2", getText(762)); }
        }

        /// <summary>
        /// Returns the text for Table55
        /// </summary>
        private string Table55
        {
            // Here {1} is the looked-up text and {0} the line break, so the result is T 5.5
            // (Cropland); on one line and 1 for other uses on the next; it is shared by the three
            // previous-factor groups.
            get { return string.Format("{1} 5.5 (Cropland);{0}1 for other uses", Environment.NewLine, getText(762)); }
        }

        /// <summary>
        /// Returns the text for Equation25
        /// </summary>
        private string Equation25
        {
            // Caption of the top-level group grpB, which holds every value column of the equation.
            get { return getText(735); }
        }

        #endregion


        #region Form events

        /// <summary>
        /// Event handler for cell edit complete. (UltraGrid)
        /// </summary>
        private void grid_AfterExitEditMode(object sender, EventArgs e)
        {
            UltraGridCell _cell = this.Grid.ActiveCell;
        }

        /// <summary>
        /// Event handler for grid initialize layout. (UltraGrid)
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Rows cannot be added or deleted by the user, so the row set is whatever Data4UC
            // binds.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            // AutoFixed row sizing combined with wrapped headers lets the multi-line captions
            // built with line breaks show in full.
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // GroupLayout lets the nested groups below act as a header hierarchy above the
            // columns.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

            // Column headers are hidden, so the innermost group captions act as the visible column
            // headings.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // Fill Groups
            e.Layout.Bands[0].Groups.Add("grp1", LandUseCategory);
            // The three top-level groups are grp1 for land use, grpB for the equation values and
            // grpDoc for the action buttons; every later group hangs under one of them.
            e.Layout.Bands[0].Groups.Add("grpB", Equation25);
            // The keys added here are looked up again by setGridHeaderTexts, so a renamed key must
            // be changed in both places.
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Level one of the land-use branch has empty captions; the visible land-use labels sit
            // one level lower.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse1", "");
            // The parent must already exist, which is why each group is added only after its
            // parent.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];

            // Sibling of grpInitLandUse1 under grp1, so initial and final land use sit side by
            // side.
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse1", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];


            // From here to grpChange1, each equation value gets a level-one group under grpB that
            // carries its descriptive caption.
            e.Layout.Bands[0].Groups.Add("grpArea1", Area);
            e.Layout.Bands[0].Groups["grpArea1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Level-one group for the reference stock, captioned by SOCRef.
            e.Layout.Bands[0].Groups.Add("grpSOC1", SOCRef);
            e.Layout.Bands[0].Groups["grpSOC1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Level-one group for the time period, captioned by TimePeriod.
            e.Layout.Bands[0].Groups.Add("grpTimePeriod1", TimePeriod);
            e.Layout.Bands[0].Groups["grpTimePeriod1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Current land-use factor group; the three current factors come before the three
            // previous ones, in the same order as the formula terms.
            e.Layout.Bands[0].Groups.Add("grpFLUCur1", FactorLUCur);
            e.Layout.Bands[0].Groups["grpFLUCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Current management factor group.
            e.Layout.Bands[0].Groups.Add("grpFMRCur1", FactorMRCur);
            e.Layout.Bands[0].Groups["grpFMRCur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Current input factor group.
            e.Layout.Bands[0].Groups.Add("grpFICur1", FactorICur);
            e.Layout.Bands[0].Groups["grpFICur1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Previous land-use factor group.
            e.Layout.Bands[0].Groups.Add("grpFLUPrev1", FactorLUPrev);
            e.Layout.Bands[0].Groups["grpFLUPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Previous management factor group.
            e.Layout.Bands[0].Groups.Add("grpFMRPrev1", FactorMRPrev);
            e.Layout.Bands[0].Groups["grpFMRPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Previous input factor group.
            e.Layout.Bands[0].Groups.Add("grpFIPrev1", FactorIPrev);
            e.Layout.Bands[0].Groups["grpFIPrev1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // The result group is the last child of grpB, so cs_change is placed after all of its
            // inputs.
            e.Layout.Bands[0].Groups.Add("grpChange1", AnnualCarbonStockChange);
            e.Layout.Bands[0].Groups["grpChange1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];            

            // The documentation branch keeps empty captions at every level; it only holds the
            // action buttons.
            e.Layout.Bands[0].Groups.Add("grpDoc1", "");
            e.Layout.Bands[0].Groups["grpDoc1"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];


            // Level two carries the land-use captions and, for the equation columns, the source
            // references.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse2", InitLandUse);
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse1"];

            // Final land-use caption; it stays visible even when the LandTypeFinal column is
            // hidden, because CustomLandTypeFinal also sits under this branch.
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse2", FinalLandUse);
            e.Layout.Bands[0].Groups["grpFinalLandUse2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse1"];


            // Area has no reference caption at level two, so this group is empty.
            e.Layout.Bands[0].Groups.Add("grpArea2", "");
            e.Layout.Bands[0].Groups["grpArea2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea1"];

            // Reference-stock source caption built by Table3.
            e.Layout.Bands[0].Groups.Add("grpSOC2", Table3);
            e.Layout.Bands[0].Groups["grpSOC2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC1"];

            // Time-period caption built by DefaultValue20.
            e.Layout.Bands[0].Groups.Add("grpTimePeriod2", DefaultValue20);
            e.Layout.Bands[0].Groups["grpTimePeriod2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod1"];

            // The same Table62 text is used for all three current factors.
            e.Layout.Bands[0].Groups.Add("grpFLUCur2", Table62);
            e.Layout.Bands[0].Groups["grpFLUCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur1"];

            // Second of the three current factors that share the Table62 caption.
            e.Layout.Bands[0].Groups.Add("grpFMRCur2", Table62);
            e.Layout.Bands[0].Groups["grpFMRCur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur1"];

            // Third of the three current factors that share the Table62 caption.
            e.Layout.Bands[0].Groups.Add("grpFICur2", Table62);
            e.Layout.Bands[0].Groups["grpFICur2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur1"];

            // The same Table55 text is used for all three previous factors.
            e.Layout.Bands[0].Groups.Add("grpFLUPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFLUPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev1"];

            // Second of the three previous factors that share the Table55 caption.
            e.Layout.Bands[0].Groups.Add("grpFMRPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFMRPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev1"];

            // Third of the three previous factors that share the Table55 caption.
            e.Layout.Bands[0].Groups.Add("grpFIPrev2", Table55);
            e.Layout.Bands[0].Groups["grpFIPrev2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev1"];

            // A literal caption that is not localized, and setGridHeaderTexts does not change it.
            e.Layout.Bands[0].Groups.Add("grpChange2", "ΔCmineral = Eq. 2.25");
            e.Layout.Bands[0].Groups["grpChange2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange1"];

            // Empty level-two group that keeps the documentation branch as deep as the other
            // branches.
            e.Layout.Bands[0].Groups.Add("grpDoc2", "");
            e.Layout.Bands[0].Groups["grpDoc2"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc1"];


            // Level three holds the columns; these two land-use groups have empty captions, so
            // only the level-two labels show above the land types.
            e.Layout.Bands[0].Groups.Add("grpInitLandUse3", "");
            e.Layout.Bands[0].Groups["grpInitLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse2"];

            // Empty level-three group that holds the final land-type columns.
            e.Layout.Bands[0].Groups.Add("grpFinalLandUse3", "");
            e.Layout.Bands[0].Groups["grpFinalLandUse3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse2"];

            // Level-three captions are fixed symbols that match the terms of the cs_change formula
            // and are never localized.
            e.Layout.Bands[0].Groups.Add("grpArea3", "A(0)");
            e.Layout.Bands[0].Groups["grpArea3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea2"];

            // Symbol caption for the reference stock column.
            e.Layout.Bands[0].Groups.Add("grpSOC3", "SOCref");
            e.Layout.Bands[0].Groups["grpSOC3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC2"];

            // Symbol caption for the time-period column.
            e.Layout.Bands[0].Groups.Add("grpTimePeriod3", "D");
            e.Layout.Bands[0].Groups["grpTimePeriod3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod2"];

            // The (0) suffix marks current-year factors.
            e.Layout.Bands[0].Groups.Add("grpFLUCur3", "Flu(0)");
            e.Layout.Bands[0].Groups["grpFLUCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur2"];

            // Current management factor symbol.
            e.Layout.Bands[0].Groups.Add("grpFMRCur3", "Fmr(0)");
            e.Layout.Bands[0].Groups["grpFMRCur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur2"];

            // Current input factor symbol.
            e.Layout.Bands[0].Groups.Add("grpFICur3", "Fi(0)");
            e.Layout.Bands[0].Groups["grpFICur3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur2"];

            // The (0-T) suffix marks the previous-period factors used in the subtracted term of
            // the formula.
            e.Layout.Bands[0].Groups.Add("grpFLUPrev3", "Flu(0-T)");
            e.Layout.Bands[0].Groups["grpFLUPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev2"];

            // Previous management factor symbol.
            e.Layout.Bands[0].Groups.Add("grpFMRPrev3", "Fmr(0-T)");
            e.Layout.Bands[0].Groups["grpFMRPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev2"];

            // Previous input factor symbol.
            e.Layout.Bands[0].Groups.Add("grpFIPrev3", "Fi(0-T)");
            e.Layout.Bands[0].Groups["grpFIPrev3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev2"];

            // Symbol caption for the computed change column.
            e.Layout.Bands[0].Groups.Add("grpChange3", "ΔCmineral");
            e.Layout.Bands[0].Groups["grpChange3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange2"];

            // Innermost documentation group; CreateActionButtons places the action button columns
            // in it.
            e.Layout.Bands[0].Groups.Add("grpDoc3", "");
            e.Layout.Bands[0].Groups["grpDoc3"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc2"];


            // fill grid columns

            #region record_id and "CustomLandTypeInit" and "CustomLandTypeFinal" columns

            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            // All column keys used below must exist in the table bound by Data4UC, because each
            // one is read by name.
            e.Layout.Bands[0].Columns["LandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            // Gray background together with NoEdit marks columns that are shown but not typed
            // into.
            e.Layout.Bands[0].Columns["LandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LandTypeInit"].CellActivation = Activation.NoEdit;
            // Always merges vertically adjacent cells that hold the same land type, so a run of
            // rows shows it once.
            e.Layout.Bands[0].Columns["LandTypeInit"].MergedCellStyle = MergedCellStyle.Always;

            // The custom land type sits next to the built-in type in the same innermost group.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpInitLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].CellActivation = Activation.NoEdit;
            // A minimum width keeps the custom land-type names readable when the grid fills its
            // width.
            e.Layout.Bands[0].Columns["CustomLandTypeInit"].MinWidth = 120;

            // When the initial and final land types are the same, the final type column would
            // repeat the initial one, so it is hidden instead of placed.
            if (ShrItems.IpccCategory.LandTypeIdInitial == ShrItems.IpccCategory.LandTypeIdFinal)
                e.Layout.Bands[0].Columns["LandTypeFinal"].Hidden = true;
            else
            {
                // Otherwise the final type is placed, grayed, read-only and merged just like the
                // initial type.
                e.Layout.Bands[0].Columns["LandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
                e.Layout.Bands[0].Columns["LandTypeFinal"].CellActivation = Activation.NoEdit;
                e.Layout.Bands[0].Columns["LandTypeFinal"].MergedCellStyle = MergedCellStyle.Always;
            }

            // The custom final type is shown in both cases; it is also the sort column set at the
            // end of this method.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFinalLandUse3"];
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].MinWidth = 120;

            #endregion

            #region "area" column

            // Area is read-only here; its value comes from the bound data, and it feeds both the
            // formula and the area sum.
            e.Layout.Bands[0].Columns["area"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpArea3"];
            e.Layout.Bands[0].Columns["area"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["area"].CellActivation = Activation.NoEdit;
            // Numbers are right-aligned in every value column so that their digits line up.
            e.Layout.Bands[0].Columns["area"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;

            #endregion

            #region "soc_ref" column

            // The reference stock is shown read-only, with zero as its lowest allowed value.
            e.Layout.Bands[0].Columns["soc_ref"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpSOC3"];
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The tag is read by UltraUtilities code; all the read-only value columns get skip,
            // while time_period gets a different tag.
            e.Layout.Bands[0].Columns["soc_ref"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["soc_ref"].MinValue = 0;
            e.Layout.Bands[0].Columns["soc_ref"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["soc_ref"].CellAppearance.BackColor = Color.LightGray;


            #endregion

            #region "time_period" column

            // time_period is the one value column left editable: unlike its neighbours it sets no
            // NoEdit activation and no gray background.
            e.Layout.Bands[0].Columns["time_period"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTimePeriod3"];
            e.Layout.Bands[0].Columns["time_period"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // This tag sets time_period apart from the skip-tagged columns for the UltraUtilities
            // code that reads column tags.
            e.Layout.Bands[0].Columns["time_period"].Tag = UltraUtilities.ColumnTag.actvt_data_ass;
            e.Layout.Bands[0].Columns["time_period"].MinWidth = 120;
            // Negative periods are rejected by the column's minimum value.
            e.Layout.Bands[0].Columns["time_period"].MinValue = 0;

            #endregion

            #region FLU columns

            #region "factor_lu" column

            // The six factor columns share one setup: right-aligned, skip tag, minimum zero,
            // read-only and gray.
            e.Layout.Bands[0].Columns["factor_lu"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUCur3"];
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu"].CellAppearance.BackColor = Color.LightGray;
            #endregion

            #region "factor_mr" column

            // Current management factor, set up like factor_lu.
            e.Layout.Bands[0].Columns["factor_mr"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRCur3"];
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr"].CellAppearance.BackColor = Color.LightGray;
            #endregion

            #region "factor_i" column

            // Current input factor, set up like factor_lu.
            e.Layout.Bands[0].Columns["factor_i"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFICur3"];
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i"].CellAppearance.BackColor = Color.LightGray;
            #endregion

            #region "factor_lu_prev" column

            // Previous land-use factor; its setup matches the current factors and differs only in
            // its group.
            e.Layout.Bands[0].Columns["factor_lu_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFLUPrev3"];
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_lu_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_lu_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_lu_prev"].CellAppearance.BackColor = Color.LightGray;
            #endregion

            #region "factor_mr_prev" column

            // Previous management factor, set up like the others.
            e.Layout.Bands[0].Columns["factor_mr_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFMRPrev3"];
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_mr_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_mr_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_mr_prev"].CellAppearance.BackColor = Color.LightGray;
            #endregion

            #region "factor_i_prev" column

            // Previous input factor, set up like the others.
            e.Layout.Bands[0].Columns["factor_i_prev"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpFIPrev3"];
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["factor_i_prev"].Tag = UltraUtilities.ColumnTag.skip;
            e.Layout.Bands[0].Columns["factor_i_prev"].MinValue = 0;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["factor_i_prev"].CellAppearance.BackColor = Color.LightGray;

            #endregion


            #region "cs_change" column

            // cs_change is not in the bound data; it is added as an unbound column whose cells
            // take their value from the formula.
            UltraGridColumn _col = e.Layout.Bands[0].Columns.Add("cs_change");

            // Placed under grpChange3 so that the result shows last in the equation branch.
            _col.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grpChange3"];
            _col.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            // The current stock minus the previous stock, divided by the period and multiplied by
            // area; for example soc_ref 50, current factors 1, 1.1 and 1, previous factors all 1,
            // period 20 and area 100 give (55 - 50) / 20 * 100 = 25.
            _col.Formula = "((([soc_ref] * [factor_lu] * [factor_mr] * [factor_i]) - ([soc_ref] * [factor_lu_prev] * [factor_mr_prev] * [factor_i_prev])) / [time_period]) * [area]";

            #endregion


            #region Action Buttons

            // The helper receives the column collection and the target group, and it adds its
            // button columns there.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["grpDoc3"]);

            #endregion

            #endregion

            #region documentation column

            // documentation stays in the bound data but is not shown as a column.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;

            #endregion


            #region summaries

            // The area sum is placed by the column's own summary position, so it appears under the
            // area column.
            e.Layout.Bands[0].Summaries.Add
                            (
                            "sumArea",
                            SummaryType.Sum,
                            e.Layout.Bands[0].Columns["area"],
                            SummaryPosition.UseSummaryPositionColumn
                            );

            // The sum of the formula results over all rows; it needs the cs_change column added
            // above.
            e.Layout.Bands[0].Summaries.Add
                            (
                            "sumChange",
                            SummaryType.Sum,
                            e.Layout.Bands[0].Columns["cs_change"],
                            SummaryPosition.UseSummaryPositionColumn
                            );

            // The footer caption is looked up by control, and changeDynamicTexts sets it again
            // after a language change.
            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            #endregion

            #region Style

            // Null event arguments are passed when the grid is first built, whereas
            // OnColorSchemeChanged passes its own arguments.
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            #endregion


            #region Adjust some size

            // Fixed label heights for the two top land-use levels; width 0 leaves the width to the
            // layout.
            e.Layout.Bands[0].Groups["grpInitLandUse1"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 120);
            // The second-level land-use label gets a smaller height than the level above it.
            e.Layout.Bands[0].Groups["grpInitLandUse2"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 80);

            #endregion

            #region Sort by Custom Land Type

            // Rows are ordered by the custom final land type with the custom comparer rather than
            // by plain text comparison.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortComparer = new CustomLandType4UltraGridCellComparer();
            // Setting the indicator to Ascending is what applies that sort when the layout is
            // built.
            e.Layout.Bands[0].Columns["CustomLandTypeFinal"].SortIndicator = SortIndicator.Ascending;

            #endregion
        }

        /// <summary>
        /// Event handler for grid initialize row. (UltraGrid)
        /// All additional customization for the grid goes here.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Access the internal row object:
            DataRowView _drv = (DataRowView)e.Row.ListObject;

            // Mark empty cells with NK.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, _drv.Row, String.Empty, String.Empty);
        }

        #endregion


        #region Worksheet events

        /// <summary>
        /// This function returns the text for specified object
        /// </summary>
        private string getText(int id)
        {
            // Casts the data helper on every call; a helper that is not IData4UC throws
            // InvalidCastException, and a null helper throws NullReferenceException.
            return ((IData4UC)Data4UC).getText(id);
        }

        /// <summary>
        /// This function returns the text for specified control
        /// </summary>
        private string getText(Control ctrl)
        {
            // Same cast as the id overload, but the text is looked up for a control instance, as
            // for the group boxes, labels, buttons and grid footer.
            return ((IData4UC)Data4UC).getText(ctrl);
        }

        /// <summary>
        /// This function (en/dis)-ables the controls on form.
        /// There is no possibilities to add new rows in grid manually. The number of rows in grid is fixed during programm run.
        /// </summary>
        public void SetControls(bool enabled)
        {
            //buttons
            this.btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// This function forces all static texts of the user control to change language
        /// </summary>
        private void changeStaticTexts()
        {
            // labels on the form

            this.gbxWorksheet.Text = getText(this.gbxWorksheet);
            // Each legend gets its looked-up text plus a colon and a space, so a text T becomes
            // "T: ".
            this.lblLegendSector.Text = string.Format("{0}: ", getText(this.lblLegendSector));
            // Same "T: " pattern for the category legend.
            this.lblLegendCategory.Text = string.Format("{0}: ", getText(this.lblLegendCategory));
            // Same "T: " pattern for the subcategory legend.
            this.lblLegendSubcategory.Text = string.Format("{0}: ", getText(this.lblLegendSubcategory));
            // Same "T: " pattern for the sheet legend.
            this.lblLegendSheet.Text = string.Format("{0}: ", getText(this.lblLegendSheet));

            // Group boxes take their text straight from the control lookup, with no suffix.
            this.gbxData.Text = getText(this.gbxData);

            // buttons
            this.btnUncertainties.Text = getText(this.btnUncertainties);
            // Changes the text of the hidden save button too, so it is current if the button is
            // ever shown.
            this.btnRowSave.Text = getText(this.btnRowSave);

            // buttons not visible
            this.btnLandTypeManager.Text = getText(671); // Land type manager
            this.btnResetData.Text = getText(678); // Reset Data
            // These three buttons use numeric ids rather than the control overload.
            this.btnTSEntry.Text = getText(1242); // TS entry
        }

        /// <summary>
        /// This function forces all dynamic texts of the user control to change language
        /// </summary>
        private void changeDynamicTexts()
        {
            // grid GROUPS and SUM
            if (this.Grid != null)
            {
                // Headers are updated only once band 0 has groups, which is after
                // grid_InitializeLayout has run; a language change before the first fill skips
                // this step.
                if (Grid.DisplayLayout != null
                    && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);

                // Re-fires InitializeRow for every row so that the row texts set there follow the
                // new language; an empty grid skips it.
                if (this.Grid.Rows != null && Grid.Rows.Count > 0)
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);

                // The footer caption is set again here because it was fixed when the layout was
                // built.
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null
                    && Grid.DisplayLayout.Bands.Count > 0)
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
            }
        }

        /// <summary>
        /// This functions set the headers of the band groups using actual text
        /// </summary>
        private void setGridHeaderTexts(Infragistics.Win.UltraWinGrid.GroupsCollection gc)
        {
            #region Grid Group Headers

            // Only groups with localized captions are updated; the empty and symbol captions set
            // during layout stay as they were.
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

            // Level-two captions; grpArea2 and grpChange2 are left out because their captions are
            // empty or literal.
            gc["grpInitLandUse2"].Header.Caption = InitLandUse;
            gc["grpFinalLandUse2"].Header.Caption = FinalLandUse;
            // Same lookup as in grid_InitializeLayout, so the header reads the same after a
            // refresh.
            gc["grpSOC2"].Header.Caption = Table3;
            // Time-period reference caption, updated like the others.
            gc["grpTimePeriod2"].Header.Caption = DefaultValue20;
            // The three current-factor groups all receive the same Table62 text again.
            gc["grpFLUCur2"].Header.Caption = Table62;
            gc["grpFMRCur2"].Header.Caption = Table62;
            gc["grpFICur2"].Header.Caption = Table62;
            // The three previous-factor groups all receive the same Table55 text again.
            gc["grpFLUPrev2"].Header.Caption = Table55;
            gc["grpFMRPrev2"].Header.Caption = Table55;
            gc["grpFIPrev2"].Header.Caption = Table55;

            #endregion
        }

        /// <summary>
        /// This function is executed when the UserControl is loaded
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Only the fixed texts are set at Load; the grid texts are set when the layout is
            // built and on later language changes.
            changeStaticTexts();
        }

        /// <summary>
        /// This function opens land type manager
        /// </summary>
        private void btnLandTypeManager_Click(object sender, EventArgs e)
        {
            // Opens the land type manager through the application's main form.
            Program.MainForm.OpenLandTypeManager();
        }

        /// <summary>
        /// Resets the data of the current worksheet after the user confirms, then reloads the grid;
        /// the button is hidden in the designer.
        /// </summary>
        private void btnResetData_Click(object sender, EventArgs e)
        {
            // The as cast yields null when the current worksheet does not support reset.
            IDataResetable _resetableWorksheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as IDataResetable;

            // Such worksheets return quietly, with no message to the user.
            if (_resetableWorksheet == null) return;

            // Message and caption both come from text ids, so the prompt follows the current
            // language.
            DialogResult _dr = MessageBox.Show(getText(677), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Only an explicit Yes goes on; No or closing the box leaves the data as it was.
            if (_dr != DialogResult.Yes)
                return;

            // Resets data for the current inventory held in SharedItems.
            _resetableWorksheet.ResetData(ShrItems.CurrentInventory);
            // Fills the grid again so that it shows the reset values.
            Data4UC.FillData(this);
        }

        /// <summary>
        /// Opens time-series entry for the current worksheet, then reloads the sheet.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // The dialog gets this control and the shared current worksheet.
            var form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            // ShowDialog blocks until the dialog closes, so the reload below sees any data saved
            // in it.
            form.ShowDialog(this);
            // Runs the full activation sequence again, which raises the gas event and refills the
            // grid.
            this.OnUCActivate();
        }

        #endregion

        #region IGasControl

        /// <summary>
        /// Raised by OnUCActivate each time the control activates.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// No setter: this sheet always reports the same gas.
        /// </summary>
        public Gas SelectedGas
        {
            // Fetched by the fixed key 1 from the gas manager on every read.
            get { return Managers.MngGas.GetItem(1); }
        }

        /// <summary>
        /// Raises the event with the given gas wrapped in GasArgs.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            // With no subscribers the event is null and nothing is raised.
            if (SelectedGasChanged != null) SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
        }

        #endregion
    }
}
