/*
 * Shows and edits a single-sheet CO2 worksheet for IPCC categories 2.D.1 and 2.D.2. Each grid row
 * holds activity, carbon content and odu_factor, and the grid computes emissions and emissions in
 * Gg from them with column formulas. OnUCActivate does the loading: it raises the gas event, binds
 * the emission-factor dropdown and the carbon-content dropdown, then lets Data4UC.FillData fill
 * the grid, which fires the layout and row handlers. The hidden a_nk and e_nk columns hold
 * notation keys set through editor buttons, and grid_InitializeRow turns them into disabled cells,
 * icons and column errors. Language and colour changes arrive from the event distributor and
 * re-run the text and style setters.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using System.Data;
using Infragistics.Win;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win.UltraWinEditors;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    public partial class ucTP2D : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        #region Properties & Feilds
        /// <summary>
        /// Subscribed to in the constructor and unsubscribed in OnUCDeactivate.
        /// </summary>
        private IEventDistributor EventDistributor { get; set; }
        /// <summary>
        /// True only while OnUCActivate reloads the dropdowns and the rows; false after
        /// construction and after each reload.
        /// </summary>
        public bool Initialization { get; set; }
        /// <summary>
        /// Built in code rather than by the designer and never added to Controls. It serves only as
        /// the value list of the odu_factor grid column, and its DataSource is replaced on every
        /// activation.
        /// </summary>
        public UltraDropDown EmissionFactors { get; set; }
        /// <summary>
        /// Exposes the designer grid so that Data4UC.FillData(this) can bind rows to it.
        /// </summary>
        public UltraGrid Grid { get { return grid2D; } }

        /// <summary>
        /// These three buttons are exposed so outside code can enable or wire them. This control
        /// itself only toggles btnRowSave, through SetControls.
        /// </summary>
        public Button BtnRowSave { get { return btnRowSave; } }
        public Button BtnDelRows { get { return btnDelSelRows; } }
        public Button BtnUncertainties { get { return btnUncertainties; } }

        /// <summary>
        /// Must be set before OnUCActivate or any layout event. The header properties, the text
        /// lookups and validateCCValue all dereference it.
        /// </summary>
        public IData4WorksheetUC Data4UC { get; set; }

        public string Sector { get { return lblSector.Text; } }
        /// <summary>
        /// The setter trims its value, so assigning null throws a NullReferenceException.
        /// </summary>
        public string Category { get { return lblCategory.Text; } set { lblCategory.Text = value.Trim(); } }
        public string Sheet { get { return lblSheet.Text; } }
        public string SubCategory { get { return lblSubCategory.Text; } set { lblSubCategory.Text = value.Trim(); } }

        /// <summary>
        /// Every text property below looks up its text again on each read, so a language change
        /// shows up the next time a caption is set.
        /// </summary>
        private string Remark { get { return getText(144); } }
        private string NK { get { return getText(202); } }
        private string MissingValue { get { return getText(166); } }
        private string NotEstimated { get { return getText(214); } }
        private string Uncertainties { get { return getText(174); } }

        /// <summary>
        /// The activity caption exists only for codes 2.D.1 and 2.D.2; any other code yields an
        /// empty header. The result is the looked-up label, a line break, then "(TJ)".
        /// </summary>
        private string Activity
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.D.1":
                        return string.Format("{0}{1} (TJ)", getText(336), Environment.NewLine);
                    case "2.D.2":
                        return string.Format("{0}{1} (TJ)", getText(337), Environment.NewLine);
                    default: return "";
                }
                }
            }

        /// <summary>
        /// The format indices are reordered: {1} is the label, {0} the line break, and {2} a
        /// looked-up unit prefix placed before "-C/TJ". For example, label "X" and prefix "Y" give
        /// "X", a new line, then "(Y-C/TJ)".
        /// </summary>
        private string CarbonContent
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.D.1":
                        return string.Format("{1}{0}({2}-C/TJ)", Environment.NewLine, getText(338), getText(158));
                    case "2.D.2":
                        return string.Format("{1}{0}({2}-C/TJ)", Environment.NewLine, getText(339), getText(158));
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Same two-line layout as CarbonContent, but the second line is only a looked-up unit in
        /// brackets. Each category code selects its own label text.
        /// </summary>
        private string OduFactor
        {
            get
            {
                switch (Data4UC.SelectedIPCCCategory.IpccCode)
                {
                    case "2.D.1":
                        return string.Format("{1}{0}({2})", Environment.NewLine, getText(340), getText(162));
                    case "2.D.2":
                        return string.Format("{1}{0}({2})", Environment.NewLine, getText(1817), getText(162));
                    default: return "";
                }
            }
        }

        /// <summary>
        /// Unlike the three headers above, these two do not depend on the category code.
        /// </summary>
        private string Emissions { get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(163), getText(160)); } }
        private string EmissionsGg { get { return string.Format("{1}{0}(Gg)", Environment.NewLine, getText(163)); } }

        private string IncludedElsewhere { get { return getText(237); } }
        private string Confidential { get { return getText(238); } }
        private string NotOccuring { get { return getText(239); } }

        private string EFLubricant{get { return getText(544);}}
        private string EFFraction { get { return getText(545);}}
        private string EFOduFactor { get { return getText(546);}}


        #endregion

        #region Events
        /// <summary>
        /// Raised from OnUCActivate with the CO2 gas from SelectedGas.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first so the designer controls exist. The dropdown's layout
        /// handler is attached before any DataSource is set, so it runs on the first binding. A
        /// null eventDistributor throws at the subscriptions below.
        /// </summary>
        public ucTP2D(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            Initialization = false;

            EventDistributor = eventDistributor;

            EmissionFactors = new UltraDropDown();
            EmissionFactors.InitializeLayout += new InitializeLayoutEventHandler(EmissionFactors_InitializeLayout);

            

            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }


        /// <summary>
        /// Static captions are set first, then grid headers, row texts and dropdown captions.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        /// <summary>
        /// Only the grid and the emission-factor dropdown are restyled here; uddCC keeps its
        /// current style until its layout is initialized again.
        /// </summary>
        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            if (Grid != null)
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);

            if (EmissionFactors != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.EmissionFactors, e);
            }
        }
        #endregion

        #region Emissionfactors DDGrid

        /// <summary>
        /// Runs when the dropdown is bound to the table from Data4UC.GetEFTable. That table must
        /// have lubricant, fraction, odu_factor and remark columns. Display and value member are
        /// both odu_factor, so picking a row writes that row's odu_factor into the grid cell.
        /// </summary>
        private void EmissionFactors_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            EmissionFactors.DisplayMember = "odu_factor";
            EmissionFactors.ValueMember = "odu_factor";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.None;
            e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["lubricant"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["lubricant"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
            e.Layout.Bands[0].Columns["lubricant"].CellAppearance.FontData.Bold = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["fraction"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["odu_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["remark"].Width = 300;

            // For 2.D.2, only the odu_factor column stays visible in the dropdown.
            if (Data4UC.SelectedIPCCCategory.IpccCode == "2.D.2")
            {
                e.Layout.Bands[0].Columns["lubricant"].Hidden = true;
                e.Layout.Bands[0].Columns["fraction"].Hidden = true;
                e.Layout.Bands[0].Columns["remark"].Hidden = true;
            }

            setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(this.EmissionFactors);
        }

        /// <summary>
        /// Picking a row writes its "default" column into c_content. The lower and upper columns
        /// are shown for reference only.
        /// </summary>
        private void uddCC_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            uddCC.DisplayMember = "default";
            uddCC.ValueMember = "default";

            e.Layout.Override.RowSizing = RowSizing.AutoFree;

            e.Layout.Bands[0].Columns["default"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["lower"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["upper"].CellAppearance.TextHAlign = HAlign.Right;
            
            setCCColumnTexts(uddCC.DisplayLayout.Bands[0].Columns);
            UltraUtilities.ApplyStyle2Grid(this.uddCC);
        }
        #endregion

        #region IWorksheetUC Members
        /// <summary>
        /// The gas event goes out before any data is bound. Clearing DataSource before assigning
        /// the new table means the dropdown always drops the previous category's factors.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            raiseSelectedGasChanged(SelectedGas);

            EmissionFactors.DataSource = null;
            EmissionFactors.DataSource = Data4UC.GetEFTable(new CrateEFParams() { IpccCode = Data4UC.SelectedIPCCCategory.IpccCode});

            // If the current worksheet is not a ws2D, uddCC keeps whatever table it was given
            // earlier.
            ws2D wks2D = Data4UC.GetWorksheet(SharedItems.Instance.Worksheet) as ws2D;

            if (wks2D != null)
                uddCC.DataSource = wks2D.GetCarbonContentDataTable(Data4UC.SelectedIPCCCategory.IpccCode);

            // Grid rows are bound here, so grid_InitializeLayout and grid_InitializeRow run while
            // Initialization is still true.
            Data4UC.FillData(this);

            Initialization = false;

        }

        /// <summary>
        /// Only the constructor subscribes, so once deactivated, this instance gets no further
        /// language or colour events, even if it is activated again.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            this.EventDistributor.LanguageChanged -= OnLanguageChanged;
        }
        #endregion

        #region Grid
        /// <summary>
        /// Once a row's a_nk is IE or NO, any change to its activity cell is cancelled, so activity
        /// stays empty for such rows.
        /// </summary>
        private void grid2D_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            string a_nk = (string)e.Cell.Row.Cells["a_nk"].Value;

            if (e.Cell.Column.Key == "activity")
            {
                if (a_nk == "IE" || a_nk == "NO")
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Builds a three-level header from group layout groups: letter groups A–E, caption groups
        /// under them, and formula groups under those, with the data columns at the bottom. Column
        /// headers are hidden, so the group headers are the only headers shown.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.CellsOnly;
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;

            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // grpDoc and its children have empty captions; they only hold the action-button
            // columns placed by CreateActionButtons.
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            //Column Group Headers
            e.Layout.Bands[0].Groups.Add("colA", Activity);
            // Each caption group is nested under its letter group. setGridHeaderTexts relies on
            // the keys colA to colE.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", CarbonContent);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", OduFactor);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", Emissions);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", EmissionsGg);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            //Column Headers with Formulae
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            // The fD and fE captions are display text only; the real calculation is in the Formula
            // properties of the emissions columns below. These captions are not translated on
            // language change.
            e.Layout.Bands[0].Groups.Add("fD", "D = A * B * C * 44/12");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "E = D / 10^3");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            //Invisible Columns
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            //Columns
            e.Layout.Bands[0].Columns["activity"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            // activity sits under fA, and its editor gets a notation-key button that opens
            // grid_Activity_NK_Click. Because ButtonDisplayStyle is Always, the button shows even
            // when the cell is not being edited.
            e.Layout.Bands[0].Columns["activity"].CellAppearance.TextHAlign = HAlign.Right;
            EditorWithText activityEditor = new EditorWithText();
            EditorButton btnANK = new EditorButton();
            btnANK.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            btnANK.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);
            activityEditor.ButtonsRight.Add(btnANK);
            e.Layout.Bands[0].Columns["activity"].Editor = activityEditor;
            e.Layout.Bands[0].Columns["activity"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            // Negative values are refused for activity, c_content and odu_factor; odu_factor is
            // further capped at 1.
            e.Layout.Bands[0].Columns["activity"].MinValue = 0;

            e.Layout.Bands[0].Columns["c_content"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["c_content"].CellAppearance.TextHAlign = HAlign.Right;
            // Cell values come from the uddCC carbon-content table.
            e.Layout.Bands[0].Columns["c_content"].ValueList = this.uddCC;
            e.Layout.Bands[0].Columns["c_content"].MinValue = 0;

            e.Layout.Bands[0].Columns["odu_factor"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["odu_factor"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["odu_factor"].Tag = "ef_value";
            e.Layout.Bands[0].Columns["odu_factor"].ValueList = this.EmissionFactors;
            e.Layout.Bands[0].Columns["odu_factor"].MinValue = 0;
            e.Layout.Bands[0].Columns["odu_factor"].MaxValue = 1;

            // emissions is an unbound computed column. For example, activity 100, c_content 20 and
            // odu_factor 0.5 give 100 * 20 * 0.5 * 44/12 ≈ 3666.67.
            UltraGridColumn colD = e.Layout.Bands[0].Columns.Add("emissions");
            colD.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            colD.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colD.CellAppearance.TextHAlign = HAlign.Right;
            colD.Formula = "[activity] * [c_content] * [odu_factor] * 44/12";

            // emissions_gg divides emissions by 1000, so the 3666.67 above becomes about 3.667.
            UltraGridColumn colE = e.Layout.Bands[0].Columns.Add("emissions_gg");
            colE.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            colE.CellAppearance.BackColor = System.Drawing.Color.LightGreen;
            colE.CellAppearance.TextHAlign = HAlign.Right;
            colE.Formula = "[emissions] / 1000";

            // The NE notation-key button is attached to emissions_gg, not to emissions.
            EditorWithText emissionsEditor = new EditorWithText();
            EditorButton btnENK = new EditorButton();
            btnENK.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
            btnENK.Click += new EditorButtonEventHandler(grid_Emissions_NK_Click);
            emissionsEditor.ButtonsRight.Add(btnENK);
            colE.Editor = emissionsEditor;
            colE.ButtonDisplayStyle = ButtonDisplayStyle.Always;

            // The documentation, a_nk and e_nk columns stay in the data but are hidden. a_nk and
            // e_nk drive grid_InitializeRow and grid2D_BeforeCellUpdate.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            //Summaries
            e.Layout.Bands[0].Summaries.Add("sum_activity", SummaryType.Sum, e.Layout.Bands[0].Columns["activity"], SummaryPosition.UseSummaryPositionColumn);
            // Totals are kept for activity and both emission columns, each shown with a plain
            // "{0}" format.
            e.Layout.Bands[0].Summaries["sum_activity"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions"].DisplayFormat = "{0}";
            e.Layout.Bands[0].Summaries.Add("sum_emissions_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["emissions_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_emissions_gg"].DisplayFormat = "{0}";

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid);

            // Sets a label height of 100 on the colA caption group.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 100); 
        }

        /// <summary>
        /// Every cell state is reset first because this handler runs again on each refresh, such as
        /// after a language change. Stale icons, tooltips, disabled cells or errors would otherwise
        /// remain after a notation key is removed.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells["activity"].Activation = Activation.AllowEdit;
            e.Row.Cells["activity"].Appearance.Image = null;
            e.Row.Cells["activity"].ToolTipText = "";
            e.Row.Cells["c_content"].Activation = Activation.AllowEdit;
            e.Row.Cells["odu_factor"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Activation = Activation.AllowEdit;
            e.Row.Cells["emissions_gg"].Appearance.Image = null;
            e.Row.Cells["emissions_gg"].ToolTipText = "";

            // Errors are stored on the underlying DataRow, and the grid shows them on cells
            // because SupportDataErrorInfo is CellsOnly. They are cleared here so that only the
            // current checks remain.
            DataRowView drv = (DataRowView)e.Row.ListObject;
            drv.Row.SetColumnError("activity", "");
            drv.Row.SetColumnError("c_content", "");
            drv.Row.SetColumnError("odu_factor", "");

            string a_nk = (string)e.Row.Cells["a_nk"].Value;
            string e_nk = (string)e.Row.Cells["e_nk"].Value;

            // An empty a_nk or the confidential key C means values are still expected, so missing
            // inputs are flagged.
            if (a_nk == "" || a_nk == "C")
            {
                if (e.Row.Cells["activity"].Value == DBNull.Value)
                {
                    drv.Row.SetColumnError("activity", MissingValue);
                }

                // Also flags a missing c_content and checks it against the fuel's allowed range.
                validateCCValue(e.Row.Cells["c_content"]);

                // A missing odu_factor is flagged only when emissions carry no notation key.
                if (e.Row.Cells["odu_factor"].Value == DBNull.Value && e_nk == "")
                {
                    drv.Row.SetColumnError("odu_factor", MissingValue);
                }

                if (a_nk == "C")
                {
                    e.Row.Cells["activity"].Appearance.Image = PRILANIX.Properties.Resources.c;
                    e.Row.Cells["activity"].ToolTipText = Confidential;
                }
            }
            else
            {
                // Any other a_nk lands here. Only IE and NO get an icon and tooltip, but every
                // such row has its input and emission cells disabled.
                if (a_nk == "IE")
                {
                    e.Row.Cells["activity"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                    e.Row.Cells["activity"].ToolTipText = IncludedElsewhere;
                }
                else if (a_nk == "NO")
                {
                    e.Row.Cells["activity"].Appearance.Image = PRILANIX.Properties.Resources.no;
                    e.Row.Cells["activity"].ToolTipText = NotOccuring;
                }

                // The activity cell itself stays editable, but grid2D_BeforeCellUpdate cancels
                // changes for IE and NO.
                e.Row.Cells["c_content"].Activation = Activation.Disabled;
                e.Row.Cells["odu_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Activation = Activation.Disabled;
            }

            // Checked independently of a_nk. NE disables c_content and odu_factor and marks
            // emissions_gg, which stays editable so the key can be changed again.
            if (e_nk == "NE")
            {
                e.Row.Cells["c_content"].Activation = Activation.Disabled;
                e.Row.Cells["odu_factor"].Activation = Activation.Disabled;
                e.Row.Cells["emissions_gg"].Appearance.Image = PRILANIX.Properties.Resources.ne;
                e.Row.Cells["emissions_gg"].ToolTipText = NotEstimated;
            }
        }


        #endregion

        #region Public Functions

        /// <summary>
        /// Only affects btnRowSave, which the designer leaves hidden.
        /// </summary>
        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// Both text lookups cast Data4UC to IData4UC, so the assigned object must implement that
        /// interface as well.
        /// </summary>
        private string getText(int id) { return ((IData4UC)Data4UC).getText(id); }
        private string getText(Control ctrl) { return ((IData4UC)Data4UC).getText(ctrl); }

        #endregion

        #region Miscellaneous

        /// <summary>
        /// The dialog offers IE, C and NO. If it is cancelled, nothing changes. OK with no
        /// selection clears a_nk but keeps the entered values. IE and NO wipe the values. C only
        /// sets the key.
        /// </summary>
        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey notationKeys = new FormNotationKey();
            notationKeys.NkList.Add("IE");
            notationKeys.NkList.Add("C");
            notationKeys.NkList.Add("NO");
            notationKeys.ShowDialog(this);

            if (notationKeys.DialogResult != DialogResult.OK)
                return;

            if (notationKeys.SelectedNotationKey == null)
            {
                grid2D.ActiveRow.Cells["a_nk"].Value = "";
                return;
            }

            if (notationKeys.SelectedNotationKey.NotationKeyAbbreviation == "IE" ||
                notationKeys.SelectedNotationKey.NotationKeyAbbreviation == "NO")
            {
                // Discarding pending edits first stops an uncommitted entry from being written
                // back over the cleared values. Activity is cleared before a_nk becomes IE or NO
                // because grid2D_BeforeCellUpdate cancels activity updates once a_nk holds either
                // key.
                grid2D.ActiveCell.CancelUpdate();
                grid2D.ActiveRow.Cells["activity"].CancelUpdate();
                grid2D.ActiveRow.Cells["activity"].Value = DBNull.Value;
                grid2D.ActiveRow.Cells["c_content"].Value = DBNull.Value;
                grid2D.ActiveRow.Cells["odu_factor"].Value = DBNull.Value;

                grid2D.ActiveRow.Cells["a_nk"].Value = notationKeys.SelectedNotationKey.NotationKeyAbbreviation;
                // An activity key of IE or NO also drops any NE emissions key.
                grid2D.ActiveRow.Cells["e_nk"].Value = "";
            }

            // Values stay in place, and the row is still validated as in the empty-key case, but
            // with the confidential icon.
            if (notationKeys.SelectedNotationKey.NotationKeyAbbreviation == "C")
            {
                grid2D.ActiveRow.Cells["a_nk"].Value = "C";
            }
        }

        /// <summary>
        /// The dialog offers only NE. OK with no selection clears e_nk, and cancel leaves the row
        /// unchanged.
        /// </summary>
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey notationKeys = new FormNotationKey();
            notationKeys.NkList.Add("NE");
            notationKeys.ShowDialog(this);

            if (notationKeys.DialogResult != DialogResult.OK)
                return;

            if (notationKeys.SelectedNotationKey == null)
            {
                grid2D.ActiveRow.Cells["e_nk"].Value = "";
                return;
            }

            if (notationKeys.SelectedNotationKey.NotationKeyAbbreviation == "NE")
            {
                // Activity is kept, so only the factor inputs are cleared when emissions are
                // marked NE.
                grid2D.ActiveRow.Cells["c_content"].Value = DBNull.Value;
                grid2D.ActiveRow.Cells["odu_factor"].Value = DBNull.Value;
                grid2D.ActiveRow.Cells["e_nk"].Value = "NE";
            }
        }

        /// <summary>
        /// The legend labels get a trailing ": " and the delete button a trailing "...". btnTSEntry
        /// is looked up by numeric id rather than by control.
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
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);

            btnTSEntry.Text = getText(1242);
        }

        /// <summary>
        /// Each part is guarded because a language change can arrive before the grid or the
        /// dropdowns have been bound.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 &&
                    Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Refiring InitializeRow rebuilds tooltips and error texts in the new
                    // language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }

                if (Grid.DisplayLayout != null &&
                    Grid.DisplayLayout.Bands != null && 
                    Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }

            }
            // EmissionFactors itself is not null-checked; the constructor always creates it.
            if (EmissionFactors.DisplayLayout != null &&
                EmissionFactors.DisplayLayout.Bands != null && EmissionFactors.DisplayLayout.Bands.Count > 0 &&
                EmissionFactors.DisplayLayout.Bands[0].Columns != null && EmissionFactors.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setEFColumnTexts(EmissionFactors.DisplayLayout.Bands[0].Columns);
            }

            if (uddCC.DisplayLayout != null &&
                uddCC.DisplayLayout.Bands != null && uddCC.DisplayLayout.Bands.Count > 0 &&
                uddCC.DisplayLayout.Bands[0].Columns != null && uddCC.DisplayLayout.Bands[0].Columns.Count > 0)
            {
                setCCColumnTexts(uddCC.DisplayLayout.Bands[0].Columns);
            }
        }

        /// <summary>
        /// Expects the colA–colE groups created by grid_InitializeLayout. The captions follow the
        /// current category code.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = Activity;
            gc["colB"].Header.Caption = CarbonContent;
            gc["colC"].Header.Caption = OduFactor;
            gc["colD"].Header.Caption = Emissions;
            gc["colE"].Header.Caption = EmissionsGg;
        }

        /// <summary>
        /// Sets the captions even for the columns that are hidden for 2.D.2.
        /// </summary>
        private void setEFColumnTexts(ColumnsCollection cc)
        {
            cc["lubricant"].Header.Caption = EFLubricant;
            cc["fraction"].Header.Caption = EFFraction;
            cc["odu_factor"].Header.Caption = EFOduFactor;
            cc["remark"].Header.Caption = Remark;
        }

        private void setCCColumnTexts(ColumnsCollection cc)
        {
            cc["default"].Header.Caption = getText(1884);
            cc["lower"].Header.Caption = getText(210);
            cc["upper"].Header.Caption = getText(211);
        }

        /// <summary>
        /// The fuel is chosen by category code, and for other codes no range check is made. A null
        /// cell is ignored, and an empty value is flagged as missing. Bounds are inclusive: with
        /// lower 10 and upper 20, a value of 9.9 gets an error but 20 does not.
        /// </summary>
        private void validateCCValue(UltraGridCell cell)
        {
            if (cell == null)
                return;

            Fuel fuel = null;

            switch (Data4UC.SelectedIPCCCategory.IpccCode)
            {
                case "2.D.1": fuel = Managers.MngFuel.GetItem((short)16); break;
                case "2.D.2": fuel = Managers.MngFuel.GetItem((short)20); break;
            }

            DataRowView drv = (DataRowView)cell.Row.ListObject;

            if (cell.Value == DBNull.Value)
            {
                drv.Row.SetColumnError("c_content", MissingValue);
                return;
            }

            if (fuel != null)
            {
                // The cell value is cast to double, so c_content must be bound as a double column.
                if ((double)cell.Value < fuel.CCLower || (double)cell.Value > fuel.CCUpper)
                {
                    // The error text is a looked-up heading, then the default, lower and upper
                    // values, each on its own line.
                    string errorText = string.Format("{1}{0}{2}: {3}{0}{4}: {5}{0}{6}: {7}", 
                        Environment.NewLine, getText(1594), getText(618), fuel.CCDefault.ToString(), 
                        getText(210), fuel.CCLower.ToString(), getText(211), fuel.CCUpper.ToString());
                    drv.Row.SetColumnError("c_content", errorText);
                }
            }
        }

        /// <summary>
        /// Does nothing if no handler is attached.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (this.SelectedGasChanged != null)
            {
                this.SelectedGasChanged(this, new GasArgs() {SelectedGas = gas});
            }
        }
        #endregion

        #region IGasControl Members

        /// <summary>
        /// Looks up the gas each time, by its "Formulae" field, with the value "CO2".
        /// </summary>
        public Gas SelectedGas
        {
            get
            {
                return Data4UC.MngGas.GetItem("Formulae", new object[] { "CO2" });
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Only static captions are set on load; the grid and dropdown texts are set during layout.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        /// <summary>
        /// The dialog is modal. Afterwards OnUCActivate reloads the dropdowns and rows, so edits
        /// made in the dialog show in the grid, and the gas event is raised again.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry dataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            dataEntry.ShowDialog(this);
            this.OnUCActivate();
        }
        #endregion



    }
}
