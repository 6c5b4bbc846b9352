/*
 * Shows and edits the yearly consumption and emission rows of one gas in a grid, with the gas
 * picked from a combo box. uc_Load binds the gases indexed under the current IPCC code and
 * worksheet to the combo box. OnUCActivate restores the shared gas and replays the commit handler,
 * which fills the intro year and EF boxes, notifies SelectedGasChanged listeners and asks Data4UC
 * to bind the grid. Binding fires grid_InitializeLayout, which builds a nested header of groups
 * over the columns, and grid_InitializeRow, which marks each row by notation key and by whether it
 * is stored or interpolated. Notation keys are set through a button in the closed-cell consumption
 * cell. grid2F2_BeforeCellUpdate then blocks consumption edits on rows keyed IE or NO.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
    public partial class ucTP2F2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Source of localized texts, the gas manager, the selected IPCC category and the grid
        /// data. It must be assigned before Load, because uc_Load and every getText call
        /// dereference it.
        /// </summary>
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// Set true only while OnUCActivate assigns the combo selection in code. Other code reads
        /// it through the public Initialization property.
        /// </summary>
        private bool initialization;

        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// The distributor must not be null, since both subscriptions dereference it. These
        /// handlers are attached only here; OnUCDeactivate removes them, and activation does not
        /// attach them again.
        /// </summary>
        public ucTP2F2(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            EventDistributor = eventDistributor;
            Initialization = false;
			EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
			EventDistributor.LanguageChanged += OnLanguageChanged;
            // SelectionChangeCommitted fires for user commits only, not when SelectedItem is set
            // in code. This is why OnUCActivate calls the handler itself.
            cbxGas.SelectionChangeCommitted += cbxGas_SelectionChangeCommitted;
        }

		/// <summary>
		/// Static labels are done first. The grid part then renames group captions and re-runs row
		/// initialization, so the notation key tooltips also switch language.
		/// </summary>
		private void OnLanguageChanged(object sender, LanguageArgs e)
		{
			changeStaticTexts();
			changeDynamicTexts();
		}

		private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
		{
			if (Grid != null)
				UltraUtilities.ApplyStyle2Grid(Grid, e);
		}

		/// <summary>
		/// Runs the whole load path again for the gas held in SharedItems. If no shared gas is set,
		/// the combo keeps its current item. If that item is null, the handler does nothing.
		/// </summary>
		public void OnUCActivate()
        {
            Initialization = true;
            if (SharedItems.Instance.Gas != null)
                cbxGas.SelectedItem = SharedItems.Instance.Gas;
            Initialization = false;
            cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());        //Fill data for editing selected gas
        }

        /// <summary>
        /// Only the event subscriptions are released here. The grid and its data stay bound.
        /// </summary>
        public void OnUCDeactivate()
        {
			EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
			EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        public bool Initialization
        {
            get { return this.initialization; }
            set { this.initialization = value; }
        }

        public UltraGrid Grid
        {
            get { return grid2F2; }
        }

        public Button BtnRowSave
        {
            get { return this.btnRowSave; }
        }

        /// <summary>
        /// This control has no delete-rows button, so callers of the interface get null and must
        /// allow for it.
        /// </summary>
        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return this.btnUncertainties; }
        }

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { data4UC = value; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        /// <summary>
        /// The setter trims the text. A null value throws NullReferenceException at Trim.
        /// </summary>
        public string Category
        {
            get { return lblCategory.Text; }
            set { lblCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Always returns the fixed word, even though the visible lblSheet text gets the gas
        /// formula put in front of it when a gas is chosen.
        /// </summary>
        public string Sheet
        {
            get { return "Emissions"; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set { lblSubCategory.Text = value.Trim(); }
        }

        /// <summary>
        /// Each of these text properties looks its id up through Data4UC on every read. Headers
        /// built from them therefore follow the current language whenever they are read again.
        /// </summary>
        private string Remark
        {
            get { return getText(144);}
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

        /// <summary>
        /// The format string puts text 414 first, then a line break, then text 261 in brackets,
        /// which gives a two-line header. The same property captions both the closed-cell column A
        /// and the open-cell column G.
        /// </summary>
        private string Consumption
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(414), getText(261)); }
        }
        private string InterpolatedConsumption
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(415), getText(261)); }
        }
        private string EmissionFirstYear
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(416), getText(261)); }
        }
        private string EmissionFromBank
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(417), getText(261)); }
        }
        private string Bank
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(384), getText(261)); }
        }
        private string Emissions
        {
            get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(418), getText(261)); }
        }
        private string EmissionsFromClosedCellFoams
        {
            get { return getText(419); }
        }

        private string EmissionsFromOpenCellFoams
        {
            get { return getText(420); }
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
        private string Year
        {
            get { return getText(259); }
        }

        /// <summary>
        /// Consumption cells cannot change while the row's a_nk key is IE or NO, so such rows keep
        /// their cleared values. Rows keyed C, or with an empty key, stay editable.
        /// </summary>
        private void grid2F2_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
        {
            string key = (string)e.Cell.Row.Cells["a_nk"].Value;
            if (e.Cell.Column.Key == "c_closed" || e.Cell.Column.Key == "c_open")
            {
                if (key == "IE" || key == "NO")
                {
                    e.Cancel = true;
                }
            }
        }

        void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            new Gas2F2Data(SharedItems.Instance.Country, this.Data4UC.SelectedIPCCCategory, this.SelectedGas);

            // Column headers are hidden. Group headers carry all captions, and they wrap so the
            // two-line texts fit.
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            e.Layout.Bands[0].ColHeadersVisible = false;

            // The header has four levels: top groups (year area, closed-cell, open-cell,
            // documentation), letter groups A–I, caption groups colX, and formula groups fX that
            // hold the actual columns. A child group is linked to its parent by ParentGroup after
            // the parent is added.
            e.Layout.Bands[0].Groups.Add("grp1", "");
            e.Layout.Bands[0].Groups.Add("grpClosed", EmissionsFromClosedCellFoams);
            e.Layout.Bands[0].Groups.Add("grpOpen", EmissionsFromOpenCellFoams);
            e.Layout.Bands[0].Groups.Add("grpTopDoc", "");
            e.Layout.Bands[0].Groups.Add("grpYear", "");
            e.Layout.Bands[0].Groups["grpYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1"];
            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups["grpA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpClosed"];
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups["grpB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpClosed"];
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups["grpC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpClosed"];
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups["grpD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpClosed"];
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups["grpE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpClosed"];
            e.Layout.Bands[0].Groups.Add("grpF", "F");
            e.Layout.Bands[0].Groups["grpF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpClosed"];
            e.Layout.Bands[0].Groups.Add("grpG", "G");
            e.Layout.Bands[0].Groups["grpG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpOpen"];
            e.Layout.Bands[0].Groups.Add("grpH", "H");
            e.Layout.Bands[0].Groups["grpH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpOpen"];
            e.Layout.Bands[0].Groups.Add("grpI", "I");
            e.Layout.Bands[0].Groups["grpI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpOpen"];
            e.Layout.Bands[0].Groups.Add("grpDoc", "");
            e.Layout.Bands[0].Groups["grpDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpTopDoc"];

            // These colX keys are the ones setGridHeaderTexts looks up on language change.
            // Renaming a key here without changing it there makes that lookup fail.
            e.Layout.Bands[0].Groups.Add("colYear", Year);
            e.Layout.Bands[0].Groups["colYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpYear"];
            e.Layout.Bands[0].Groups.Add("colA", Consumption);
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
            e.Layout.Bands[0].Groups.Add("colB", InterpolatedConsumption);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
            e.Layout.Bands[0].Groups.Add("colC", EmissionFirstYear);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
            e.Layout.Bands[0].Groups.Add("colD", EmissionFromBank);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
            e.Layout.Bands[0].Groups.Add("colE", Bank);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
            e.Layout.Bands[0].Groups.Add("colF", Emissions);
            e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
            e.Layout.Bands[0].Groups.Add("colG", Consumption);
            e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
            e.Layout.Bands[0].Groups.Add("colH", InterpolatedConsumption);
            e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];
            e.Layout.Bands[0].Groups.Add("colI", EmissionFirstYear);
            e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
           
            e.Layout.Bands[0].Groups.Add("fYear", "");
            e.Layout.Bands[0].Groups["fYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colYear"];
            e.Layout.Bands[0].Groups.Add("fA", "");
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
            e.Layout.Bands[0].Groups.Add("fC", "C=B*EFY1");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
            e.Layout.Bands[0].Groups.Add("fD", "D=sum(B)*EFO");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
            e.Layout.Bands[0].Groups.Add("fE", "E=B-C-D+Bnk(Y-1)");
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
            e.Layout.Bands[0].Groups.Add("fF", "F=C+D");
            e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
            e.Layout.Bands[0].Groups.Add("fG", "");
            e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
            e.Layout.Bands[0].Groups.Add("fH", "");
            e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];
            e.Layout.Bands[0].Groups.Add("fI", "I = H");
            e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];
           
            // record_id is hidden but still read in grid_InitializeRow to tell stored rows from
            // interpolated ones.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;

            e.Layout.Bands[0].Columns["year"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fYear"];
            e.Layout.Bands[0].Columns["year"].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            e.Layout.Bands[0].Columns["c_closed"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["c_closed"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["c_closed"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
            e.Layout.Bands[0].Columns["c_closed"].MinValue = 0;
            e.Layout.Bands[0].Columns["c_closed_ip"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["c_closed_ip"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["c_closed_ip"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["c_closed_ip"].CellActivation = Activation.NoEdit;
            e.Layout.Bands[0].Columns["em_closed_first_year"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["em_closed_first_year"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_closed_first_year"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["em_closed_first_year"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["em_closed_bank"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["em_closed_bank"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_closed_bank"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["em_closed_bank"].CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["closed_bank"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            e.Layout.Bands[0].Columns["closed_bank"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["closed_bank"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["closed_bank"].CellActivation = Activation.NoEdit;

            // Unbound column computed per row as F = C + D. For example, em_closed_first_year 2
            // and em_closed_bank 3 give 5.
            UltraGridColumn ugc = e.Layout.Bands[0].Columns.Add("emissions", "");
            ugc.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
            ugc.CellAppearance.TextHAlign = HAlign.Right;
            ugc.Formula = "[em_closed_bank] + [em_closed_first_year]";
            ugc.CellActivation = Activation.NoEdit;

            e.Layout.Bands[0].Columns["c_open"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
            e.Layout.Bands[0].Columns["c_open"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["c_open"].MinValue = 0;

            e.Layout.Bands[0].Columns["c_open_ip"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
            e.Layout.Bands[0].Columns["c_open_ip"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["c_open_ip"].Tag = UltraUtilities.ColumnTag.total;
            e.Layout.Bands[0].Columns["c_open_ip"].CellActivation = Activation.NoEdit;

            // Added as an unbound column and computed as a copy of c_open_ip (I = H). An
            // interpolated open-cell consumption of 4 therefore shows 4 as first-year emission.
            ugc = e.Layout.Bands[0].Columns.Add("em_open_first_year", "");
            e.Layout.Bands[0].Columns["em_open_first_year"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
            e.Layout.Bands[0].Columns["em_open_first_year"].CellAppearance.TextHAlign = HAlign.Right;
            e.Layout.Bands[0].Columns["em_open_first_year"].Formula = "[c_open_ip]";
            e.Layout.Bands[0].Columns["em_open_first_year"].CellActivation = Activation.NoEdit;

            // The action buttons go into the fDoc group. The raw documentation and notation key
            // columns are then hidden and must exist in the bound table, or these indexers fail.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);

            UltraUtilities.ApplyStyle2Grid(Grid, null);

            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 70);
            
            // The second argument of SortedColumns.Add is the descending flag, so the newest year
            // is listed first.
            e.Layout.Bands[0].SortedColumns.Add("year", true);
        }

        /// <summary>
        /// Runs for each row on binding and again on Refresh with FireInitializeRow. Everything is
        /// reset first, so a row whose key was cleared loses its old icon, tooltip and column
        /// errors.
        /// </summary>
        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            e.Row.Cells["c_closed"].Activation = Activation.AllowEdit;
            e.Row.Cells["c_closed"].Appearance.Image = null;
            e.Row.Cells["c_closed"].ToolTipText = "";

            e.Row.Cells["c_open"].Activation = Activation.AllowEdit;
            e.Row.Cells["c_open"].Appearance.Image = null;
            e.Row.Cells["c_open"].ToolTipText = "";

            // ListObject is cast to DataRowView, so the grid must be bound to DataTable or
            // DataView data.
            DataRowView drv = (DataRowView)(e.Row.ListObject);
            drv.Row.SetColumnError("c_closed", "");
            drv.Row.SetColumnError("c_open", "");


            // A key of C, IE or NO puts the same icon and tooltip on both consumption cells. Any
            // other value leaves the cleared state from above.
            string key = (string)e.Row.Cells["a_nk"].Value;
            if (key == "C")
            {
                e.Row.Cells["c_closed"].Appearance.Image = PRILANIX.Properties.Resources.c;
                e.Row.Cells["c_closed"].ToolTipText = Confidential;
                e.Row.Cells["c_open"].Appearance.Image = PRILANIX.Properties.Resources.c;
                e.Row.Cells["c_open"].ToolTipText = Confidential;
            }
            else if (key == "IE")
            {
                e.Row.Cells["c_closed"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                e.Row.Cells["c_closed"].ToolTipText = IncludedElsewhere;
                e.Row.Cells["c_open"].Appearance.Image = PRILANIX.Properties.Resources.ie;
                e.Row.Cells["c_open"].ToolTipText = IncludedElsewhere;
            }
            else if (key == "NO")
            {
                e.Row.Cells["c_closed"].Appearance.Image = PRILANIX.Properties.Resources.no;
                e.Row.Cells["c_closed"].ToolTipText = NotOccuring;
                e.Row.Cells["c_open"].Appearance.Image = PRILANIX.Properties.Resources.no;
                e.Row.Cells["c_open"].ToolTipText = NotOccuring;
            }

            // A record_id that converts to 0 (the default passed here) marks a row not stored in
            // the data. Such a row is shaded LightSalmon, in line with the legend, and loses its
            // notation key button. Any other id gets the default colour and a button.
            if (Utilities.Convert2Int32OrDefault(e.Row.Cells["record_id"].Value, 0) == 0)
            {
                e.Row.Cells["year"].Appearance.BackColor = Color.LightSalmon;
                e.Row.Cells["c_closed"].Appearance.BackColor = Color.LightSalmon;
                e.Row.Cells["c_open"].Appearance.BackColor = Color.LightSalmon;
                ((EditorWithText)e.Row.Cells["c_closed"].EditorResolved).ButtonsRight.Clear();
            }
            else
            {
                e.Row.Cells["year"].Appearance.ResetBackColor();
                e.Row.Cells["c_closed"].Appearance.ResetBackColor();
                e.Row.Cells["c_open"].Appearance.ResetBackColor();
                
                // A new editor and button are made for each row. The click handler works on the
                // grid's ActiveRow and ActiveCell, not on the row this editor was built for. Only
                // c_closed gets the button, but the key it sets applies to both consumption cells.
                EditorButton eb = new EditorButton();
                eb.Appearance.Image = PRILANIX.Properties.Resources.NotationKey;
                eb.Click += new EditorButtonEventHandler(grid_Activity_NK_Click);

                EditorWithText ew = new EditorWithText();
                ew.ButtonsRight.Add(eb);
                e.Row.Cells["c_closed"].Editor = ew;
            }
        }

        /// <summary>
        /// Both overloads delegate to Data4UC, so they fail before Data4UC is assigned.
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
        /// Only toggles the save button, which the designer hides.
        /// </summary>
        public void SetControls(bool enabled)
        {
            this.btnRowSave.Enabled = enabled;
        }

        /// <summary>
        /// The order matters. Labels and gas factors are set first, then listeners learn of the
        /// gas, and then FillData binds the grid, which runs the layout and row handlers. Only
        /// after that can rows be searched for the current inventory year.
        /// </summary>
        void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // ValueMember is never set, so SelectedValue returns the bound Gas object itself.
            Gas gas = (Gas)cbxGas.SelectedValue ;
            if (gas != null)
            {
                // For a gas whose formula is HFC-134a, the label reads "HFC-134a Emissions".
                lblSheet.Text = gas.Formulae + " Emissions";
                FillGasData();
                raiseSelectedGasChanged(gas);
                Data4UC.FillData(this);

                // Any row whose year equals the inventory year is selected and activated, so with
                // duplicates the last one stays active. A year that does not convert gives 0 and
                // never matches.
                foreach (UltraGridRow ugr in Grid.Rows)
                {
                    if (Utilities.Convert2Int16OrDefault(ugr.Cells["year"].Value, 0) == SharedItems.Instance.CurrentInventory.Year)
                    {
                        ugr.Activate();
                        ugr.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// All three boxes are reset to "NA" first. A null gas, or gas data without an intro year,
        /// therefore shows NA instead of the previous gas's values.
        /// </summary>
        private void FillGasData()
        {
            txtIntroYear.Text = "NA";
            txtEfFirstYear.Text = "NA";
            txtEfOtherYear.Text = "NA";
            if (SelectedGas == null)
                return;

            Gas2F2Data gas2F2Data = new Gas2F2Data(SharedItems.Instance.Country, Data4UC.SelectedIPCCCategory, SelectedGas);
            if (gas2F2Data.IntroYear == null)
                return;
            txtIntroYear.Text = gas2F2Data.IntroYear.ToString();
            txtEfFirstYear.Text = gas2F2Data.EmissionFactorFirstYear.ToString();
            txtEfOtherYear.Text = gas2F2Data.EmissionFactorOtherYear.ToString();
        }

        /// <summary>
        /// The dialog offers IE, C and NO. Cancelling leaves the row untouched, and choosing no key
        /// stores an empty string in a_nk.
        /// </summary>
        void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            FormNotationKey fNK = new FormNotationKey();
            fNK.NkList.Add("IE");
            fNK.NkList.Add("C");
            fNK.NkList.Add("NO");

            fNK.ShowDialog(this);
            if (fNK.DialogResult != DialogResult.OK)
                return;

            if (fNK.SelectedNotationKey == null)
                this.grid2F2.ActiveRow.Cells["a_nk"].Value = "";
            else if (fNK.SelectedNotationKey.NotationKeyAbbreviation == "IE"
                 || fNK.SelectedNotationKey.NotationKeyAbbreviation == "NO")
            {
                // For IE and NO, pending edits are cancelled and both consumption values are
                // cleared before a_nk is set. Once a_nk holds IE or NO, grid2F2_BeforeCellUpdate
                // would cancel these assignments.
                this.grid2F2.ActiveCell.CancelUpdate();
                this.grid2F2.ActiveRow.Cells["c_closed"].CancelUpdate();
                this.grid2F2.ActiveRow.Cells["c_closed"].Value = DBNull.Value;
                this.grid2F2.ActiveRow.Cells["c_open"].Value = DBNull.Value;

                this.grid2F2.ActiveRow.Cells["a_nk"].Value = fNK.SelectedNotationKey.NotationKeyAbbreviation;
            }
            else if (fNK.SelectedNotationKey.NotationKeyAbbreviation == "C")
                this.grid2F2.ActiveRow.Cells["a_nk"].Value = "C";
        }

        /// <summary>
        /// Legend labels get ": " added after the looked-up text. Other labels use the text as
        /// returned, looked up by control or by numeric id.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            lblGas.Text = getText(247);// "Gas";
            
            btnUncertainties.Text = getText(btnUncertainties); // "Uncertainties";
            btnRowSave.Text = getText(btnRowSave); // "Save row";

            lblIntroYear.Text = getText(386); // "Intro Year";
            lblEfFirstYear.Text = getText(412); // "EF in first year (%)";
            
            lblEfOtherYear.Text = getText(413); // "EF in subsequent years (%)";

            btnTSEntry.Text = getText(1242);// "Time Series data entry...";
            btnFGasesData.Text = getText(391); // "F-Gases Data";

            lblLegend.Text = getText(1733); // "Cells with red background contain interpolated values while cells with white background contain user-defined values";

        }
        /// <summary>
        /// Each step is guarded because language can change before the first FillData builds the
        /// layout. setGridHeaderTexts indexes groups by key and would fail on an empty collection.
        /// </summary>
        private void changeDynamicTexts()
        {
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }

                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Re-firing InitializeRow rebuilds the per-row tooltips in the new language.
                    Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
                {
                    Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(Grid);
                }
            }
        }
        
        /// <summary>
        /// Only the captioned groups are renamed. Letter captions and the formula captions stay as
        /// built.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["grpClosed"].Header.Caption = EmissionsFromClosedCellFoams;
            gc["grpOpen"].Header.Caption = EmissionsFromOpenCellFoams;

            gc["colYear"].Header.Caption = Year;
            gc["colA"].Header.Caption = Consumption;
            gc["colB"].Header.Caption = InterpolatedConsumption;
            gc["colC"].Header.Caption = EmissionFirstYear;
            gc["colD"].Header.Caption = EmissionFromBank;
            gc["colE"].Header.Caption = Bank;
            gc["colF"].Header.Caption = Emissions;
            gc["colG"].Header.Caption = Consumption;
            gc["colH"].Header.Caption = InterpolatedConsumption;
            gc["colI"].Header.Caption = EmissionFirstYear;
        }

        #region Events
        /// <summary>
        /// Raised for every committed selection, including the one OnUCActivate replays, so
        /// listeners may get the same gas more than once.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The null check lets the event be raised when nothing is subscribed.
        /// </summary>
        private void raiseSelectedGasChanged(Gas gas)
        {
            if (SelectedGasChanged != null)
                SelectedGasChanged(this,
                             new GasArgs { SelectedGas = gas });
        }
        #endregion

        #region GasControl members
        /// <summary>
        /// Reads SelectedItem, while the commit handler reads SelectedValue. With no ValueMember
        /// set, both return the same Gas.
        /// </summary>
        public Gas SelectedGas
        {
            get { return (Gas)cbxGas.SelectedItem; }
        }
        #endregion


        /// <summary>
        /// Only gases indexed under the current IPCC code and worksheet are listed. Binding the
        /// list does not load a gas; that happens in OnUCActivate.
        /// </summary>
        private void uc_Load(object sender, EventArgs e)
        {
            // Static texts are set before binding. Data4UC must already be assigned at this point,
            // because both steps use it.
            changeStaticTexts();
            
            BindingSource bindingSource = new BindingSource();
            // LoopAndExecute walks the "IpccCodeWS" index for the current code and worksheet pair
            // and adds each matching gas. If none match, the combo stays empty and activation
            // loads nothing.
            this.Data4UC.MngGas.LoopAndExecute("IpccCodeWS", 
                gas => bindingSource.Add(gas), 
                new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode, SharedItems.Instance.Worksheet));
            this.cbxGas.DataSource = bindingSource;
            this.cbxGas.DisplayMember = "FullName";
        }

        /// <summary>
        /// The dialog uses Data4UC's selected gas rather than the combo's. After the modal dialog
        /// closes, OnUCActivate reloads so changed intro year or EF values show.
        /// </summary>
        private void btnFGasesData_Click(object sender, EventArgs e)
        {
            FormGas2FData formGas2FData = new FormGas2FData(this.Data4UC.SelectedIPCCCategory);
            formGas2FData.SelectedGas = this.Data4UC.SelectedGas;
            formGas2FData.ShowDialog(this);

            this.OnUCActivate();
        }

        /// <summary>
        /// The designer hides this button. If the handler is reached, it still reloads after the
        /// modal dialog.
        /// </summary>
        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            FormTimeseriesDataEntry frmTimeseriesDataEntry = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            frmTimeseriesDataEntry.ShowDialog(this);

            this.OnUCActivate();
        }

        /// <summary>
        /// Only worksheets that implement IExcelWorkbookImporter can import; for others the click
        /// does nothing. An information box is shown before the import form.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            IExcelWorkbookImporter importer = this.Data4UC.GetWorksheet(SharedItems.Instance.Worksheet) as IExcelWorkbookImporter;
            if (importer == null) return;

            MessageBox.Show(getText(1664), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            FormImportExcel formImport = new FormImportExcel(importer);

            formImport.successfulExcelImport += new EventHandler(frmImport_successfulHwpImport);
            formImport.ShowDialog();

            // The handler is detached once the modal dialog returns, so the form does not keep a
            // reference to this control.
            formImport.successfulExcelImport -= new EventHandler(frmImport_successfulHwpImport);
        }

        /// <summary>
        /// Reloads only when the import form reports success, so a cancelled or failed import
        /// leaves the grid as it was.
        /// </summary>
        private void frmImport_successfulHwpImport(object sender, EventArgs e)
        {
            this.OnUCActivate();
        }
    }
}
