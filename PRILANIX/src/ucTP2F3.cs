/*
 * A worksheet control that shows per-year production, export and import of the gas chosen in a
 * drop-down, and derives agent totals, destruction, release and emissions through UltraGrid column
 * formulas. OnUCActivate fills the gas list and then runs the gas-change handler. That handler
 * shows the gas parameters from Gas2F3Data, raises SelectedGasChanged, has Data4UC fill the grid
 * and selects the current inventory year's row. Grid events build the grouped header layout, mark
 * notation keys and salmon rows, and reject edits that break the row rules. Data4UC must be
 * assigned before Load, because every translated text and every data path goes through it.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using ButtonDisplayStyle = Infragistics.Win.UltraWinGrid.ButtonDisplayStyle;

namespace PRILANIX
{
   [System.ComponentModel.DesignerCategory("UserControl")]
   public partial class ucTP2F3 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
   {
      /// <summary>
      /// Supplies texts, gas lists, worksheet lookups and grid data through the Data4UC property.
      /// This class never checks it for null, so it must be set before Load fires or any handler
      /// runs.
      /// </summary>
      private IData4WorksheetUC data4UC;
      /// <summary>
      /// Backing field for Initialization. No code in this class branches on it; it is only
      /// assigned, in the constructor and in OnUCActivate.
      /// </summary>
      private bool initialization;

      /// <summary>
      /// Builds the controls and subscribes to the distributor's color and language events.
      /// SelectionChangeCommitted is hooked up here rather than in the designer. That event fires
      /// only when the user picks a gas, so OnUCActivate calls the handler directly after it sets
      /// the selection in code.
      /// </summary>
      public ucTP2F3(IEventDistributor eventDistributor)
      {
         InitializeComponent();
         EventDistributor = eventDistributor;
         Initialization = false;

         // Both subscriptions are removed in OnUCDeactivate, and until then the distributor holds
         // a reference to this control.
         EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
         EventDistributor.LanguageChanged += OnLanguageChanged;

         this.cbxGas.SelectionChangeCommitted += new EventHandler(cbxGas_SelectionChangeCommitted);
      }

      /// <summary>
      /// A language change from the distributor refreshes the fixed labels and also the grid's
      /// group captions, row tooltips and footer caption.
      /// </summary>
      private void OnLanguageChanged(object sender, LanguageArgs e)
      {
         changeStaticTexts();
         changeDynamicTexts();
      }

      /// <summary>
      /// Restyles the grid with the new preferences. grid_InitializeLayout calls the same helper
      /// with null to give the grid its first style.
      /// </summary>
      private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
      {
         if (Grid != null)
         {
            UltraUtilities.ApplyStyle2Grid(Grid, e);
         }
      }

      /// <summary>
      /// This path re-initializes only the active row and leaves the group captions alone, unlike
      /// OnLanguageChanged. Calling grid_InitializeRow directly re-reads the notation-key tooltip
      /// in the current language.
      /// </summary>
      public void OnLanguageChange(Spirit.TranslationManager.Language lng)
      {
         changeStaticTexts();

         if (grid2F3.ActiveRow != null)
         {
            grid_InitializeRow(this, new InitializeRowEventArgs(grid2F3.ActiveRow, true));
         }
      }

      /// <summary>
      /// Rebuilds the gas list from scratch and then forces the gas-change path. The dialogs and
      /// the import therefore call this to reload the whole control.
      /// </summary>
      public void OnUCActivate()
      {
         Initialization = true;
         Initialization = false;

         // LoopAndExecute runs over the "IpccCodeWS" index for the current IPCC category code and
         // worksheet, and adds each gas it finds to a new BindingSource.
         BindingSource bs = new BindingSource();
         Data4UC.MngGas.LoopAndExecute("IpccCodeWS", new Action<Gas>(gas => bs.Add(gas)),
                                       new object[]
                                          {
                                             new IpccWsIndex(SharedItems.Instance.IpccCategory.IpccCode,
                                                             SharedItems.Instance.Worksheet)});

         // Once DataSource is set, the list selects its first gas unless a different item is set
         // below. DisplayMember names the property shown as each gas's text.
         cbxGas.DataSource = bs;
         cbxGas.DisplayMember = "FullName";

         // Re-selects the gas held in SharedItems, so the worksheet reopens on that gas.
         if (SharedItems.Instance.Gas != null)
         {
            cbxGas.SelectedItem = SharedItems.Instance.Gas;
         }

         // Without this call nothing would refresh, because the event does not fire for a
         // selection made in code. It loads the parameters and the grid for whatever gas is now
         // selected.
         cbxGas_SelectionChangeCommitted(cbxGas, new EventArgs());
      }

      /// <summary>
      /// Detaches the color and language handlers that the constructor attached.
      /// </summary>
      public void OnUCDeactivate()
      {
         EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
         EventDistributor.LanguageChanged -= OnLanguageChanged;
      }

      private IEventDistributor EventDistributor { get; set; }

      public bool Initialization
      {
         get { return initialization; }
         set { initialization = value; }
      }

      public UltraGrid Grid
      {
         get { return grid2F3; }
      }

      public Button BtnRowSave
      {
         get { return btnRowSave; }
      }

      /// <summary>
      /// This worksheet has no delete-rows button, so callers of the interface get null here and
      /// must handle it.
      /// </summary>
      public Button BtnDelRows
      {
         get { return null; }
      }

      public Button BtnUncertainties
      {
         get { return btnUncertainties; }
      }

      public IData4WorksheetUC Data4UC
      {
         get { return data4UC; }
         set { data4UC = value; }
      }

      /// <summary>
      /// Returns the text set in the designer; no code in this class changes lblSector.
      /// </summary>
      public string Sector
      {
         get { return lblSector.Text; }
      }

      /// <summary>
      /// The setter trims its value, so a null value would throw.
      /// </summary>
      public string Category
      {
         get { return lblCategory.Text; }
         set { lblCategory.Text = value.Trim(); }
      }

      /// <summary>
      /// Always returns this fixed string, whatever lblSheet shows. cbxGas_SelectionChangeCommitted
      /// puts the gas formula in front of lblSheet's text.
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
      /// The private text properties from here on fetch a translated string by numeric id through
      /// Data4UC on every read, so they always follow the current language.
      /// </summary>
      private string Remark
      {
         get { return getText(144); }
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
      /// Header captions are built as the name text, a line break, then text 261 in parentheses.
      /// For example, texts "X" and "Y" give "X", a new line, then "(Y)".
      /// </summary>
      private string Production
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(377), getText(261)); }
      }

      private string Imports
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(378), getText(261)); }
      }

      private string Exports
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(379), getText(261)); }
      }

      private string TotalAgent
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(380), getText(261)); }
      }

      private string RetiredAgent
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(381), getText(261)); }
      }

      private string Destruction
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(382), getText(261)); }
      }

      private string Release
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(383), getText(261)); }
      }

      private string Bank
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(384), getText(261)); }
      }

      /// <summary>
      /// Uses the same two-line form, but the second line is the literal "(%)".
      /// </summary>
      private string EmissionFactor
      {
         get { return string.Format("{1}{0}(%)", Environment.NewLine, getText(385)); }
      }

      private string Emissions
      {
         get { return string.Format("{1}{0}({2})", Environment.NewLine, getText(311), getText(261)); }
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
      /// Runs before a cell value is committed. Setting e.Cancel keeps the old value.
      /// </summary>
      private void grid2F3_BeforeCellUpdate(object sender, BeforeCellUpdateEventArgs e)
      {
         // a_nk is the hidden column that holds the notation key chosen with the production cell's
         // button.
         string nk = (string)e.Cell.Row.Cells["a_nk"].Value;

         // While IE or NO is set, production must stay empty, so any edit to it is rejected. A row
         // marked C still accepts a value.
         if (e.Cell.Column.Key == "production")
         {
            if (nk == "IE" || nk == "NO")
            {
               e.Cancel = true;
            }
         }

         // Export may not be more than production plus import. With production 10 and import 5,
         // export can be up to 15, and 16 is refused with a warning. Cells that fail to convert
         // count as 0, so when those are empty any positive export is rejected.
         if (e.Cell.Column.Key == "export")
         {
            double production = Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["production"].Value, 0);
            double import = Utilities.Convert2DoubleOrDefault(e.Cell.Row.Cells["import"].Value, 0);
            double export = Utilities.Convert2DoubleOrDefault(e.NewValue, 0);
            if (export > (production + import))
            {
               MessageBox.Show(getText(1663), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
               e.Cancel = true;
            }
         }
      }

      /// <summary>
      /// grid IPPU
      /// </summary>
      private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
      {
         // f3 is built from the country, the IPCC category and the selected gas. Its IntroYear,
         // Destroyed and EmissionFactor shape the layout and the formulas below. The values are
         // read once per layout, so the formulas keep the parameters in force when the layout was
         // built.
         var f3 = new Gas2F3Data(SharedItems.Instance.Country, Data4UC.SelectedIPCCCategory, SelectedGas);

         e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;

         // Rows can be added, through an add-row fixed on top, and deleted only when the gas has
         // an intro year. Otherwise only the existing rows can be edited.
         if (f3.IntroYear != null)
         {
            e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
         }
         else
         {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
         }

         e.Layout.Override.RowSizing = RowSizing.AutoFree;

         e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
         e.Layout.Override.SummaryValueAppearance.BackColor = System.Drawing.Color.LightGreen;
         e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

         // With GroupLayout and the column headers hidden, every caption comes from the group tree
         // built next. Each column sits under a formula group, which sits under a caption group,
         // which sits under a letter group.
         e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;

         e.Layout.Bands[0].ColHeadersVisible = false;

         // Begin - Definition of grouped layout

         e.Layout.Bands[0].Groups.Add("grpYear", "");
         e.Layout.Bands[0].Groups.Add("grpA", "A");
         e.Layout.Bands[0].Groups.Add("grpB", "B");
         e.Layout.Bands[0].Groups.Add("grpC", "C");
         e.Layout.Bands[0].Groups.Add("grpD", "D");
         e.Layout.Bands[0].Groups.Add("grpE", "E");
         e.Layout.Bands[0].Groups.Add("grpF", "F");
         e.Layout.Bands[0].Groups.Add("grpG", "G");
         e.Layout.Bands[0].Groups.Add("grpH", "H");
         e.Layout.Bands[0].Groups.Add("grpI", "I");
         e.Layout.Bands[0].Groups.Add("grpDoc", "");

         // Each caption group is placed under its letter group, and setGridHeaderTexts looks these
         // "col" keys up to retranslate the captions. colB holds exports and colC holds imports,
         // which matches D = A - B + C.
         e.Layout.Bands[0].Groups.Add("colYear", Year);
         e.Layout.Bands[0].Groups["colYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpYear"];
         e.Layout.Bands[0].Groups.Add("colA", Production);
         e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];
         e.Layout.Bands[0].Groups.Add("colB", Exports);
         e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];
         e.Layout.Bands[0].Groups.Add("colC", Imports);
         e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];
         e.Layout.Bands[0].Groups.Add("colD", TotalAgent);
         e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];
         e.Layout.Bands[0].Groups.Add("colE", RetiredAgent);
         e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];
         e.Layout.Bands[0].Groups.Add("colF", Destruction);
         e.Layout.Bands[0].Groups["colF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpF"];
         e.Layout.Bands[0].Groups.Add("colG", Release);
         e.Layout.Bands[0].Groups["colG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpG"];
         e.Layout.Bands[0].Groups.Add("colH", Bank);
         e.Layout.Bands[0].Groups["colH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpH"];
         e.Layout.Bands[0].Groups.Add("colI", Emissions);
         e.Layout.Bands[0].Groups["colI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpI"];
         e.Layout.Bands[0].Groups.Add("colDoc", "");
         e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];
            
         // The third level shows the formula text under each caption. The columns below are placed
         // into these "f" groups.
         e.Layout.Bands[0].Groups.Add("fYear", "");
         e.Layout.Bands[0].Groups["fYear"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colYear"];
         e.Layout.Bands[0].Groups.Add("fA", "");
         e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];
         e.Layout.Bands[0].Groups.Add("fB", "");
         e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];
         e.Layout.Bands[0].Groups.Add("fC", "");
         e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];
         e.Layout.Bands[0].Groups.Add("fD", "D = A - B + C");
         e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];
         e.Layout.Bands[0].Groups.Add("fE", "");
         e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];
         e.Layout.Bands[0].Groups.Add("fF", "F = E * Recovery");
         e.Layout.Bands[0].Groups["fF"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colF"];
         e.Layout.Bands[0].Groups.Add("fG", "G = E - F");
         e.Layout.Bands[0].Groups["fG"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colG"];
         e.Layout.Bands[0].Groups.Add("fH", "");
         e.Layout.Bands[0].Groups["fH"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colH"];
         e.Layout.Bands[0].Groups.Add("fI", "I = H * EF + G");
         e.Layout.Bands[0].Groups["fI"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colI"];
         e.Layout.Bands[0].Groups.Add("fDoc", "");
         e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

         // End  - Definition of grouped layout

         // Column Definition
         e.Layout.Bands[0].Columns["record_id"].Hidden = true;
         // year, production, export, import, retired_agent, bank, record_id, documentation, a_nk
         // and e_nk must exist in the bound data, or indexing them throws. total_agent,
         // destruction, release and emissions are added here as unbound formula columns.
         e.Layout.Bands[0].Columns["year"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fYear"];
         e.Layout.Bands[0].Columns["year"].CellAppearance.FontData.Bold = DefaultableBoolean.True;

         e.Layout.Bands[0].Columns["production"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
         e.Layout.Bands[0].Columns["production"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["production"].ButtonDisplayStyle = ButtonDisplayStyle.Always;
         // MinValue 0 blocks negative entries in A; B and C get the same limit below.
         e.Layout.Bands[0].Columns["production"].MinValue = 0;

         e.Layout.Bands[0].Columns["export"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
         e.Layout.Bands[0].Columns["export"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["export"].MinValue = 0;

         e.Layout.Bands[0].Columns["import"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
         e.Layout.Bands[0].Columns["import"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["import"].MinValue = 0;

         // D = A - B + C. For example, production 100, export 20 and import 5 give 85. The cell is
         // read-only and green, like emissions.
         e.Layout.Bands[0].Columns.Add("total_agent", "");
         e.Layout.Bands[0].Columns["total_agent"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
         e.Layout.Bands[0].Columns["total_agent"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
         e.Layout.Bands[0].Columns["total_agent"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["total_agent"].Formula = "[production] - [export] + [import]";
         e.Layout.Bands[0].Columns["total_agent"].CellActivation = Activation.NoEdit;

         // retired_agent and bank come from the data source. They are read-only here and tagged
         // with UltraUtilities.ColumnTag.total.
         e.Layout.Bands[0].Columns["retired_agent"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
         e.Layout.Bands[0].Columns["retired_agent"].Tag = UltraUtilities.ColumnTag.total;
         e.Layout.Bands[0].Columns["retired_agent"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["retired_agent"].CellActivation = Activation.NoEdit;


         // The destroyed share is written into the formula as an invariant-culture number, so the
         // decimal point stays a dot whatever the UI culture. With Destroyed 30 and retired_agent
         // 200 the cell shows 60. New gas parameters show up only when the layout is built again.
         e.Layout.Bands[0].Columns.Add("destruction", "");
         e.Layout.Bands[0].Columns["destruction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fF"];
         e.Layout.Bands[0].Columns["destruction"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["destruction"].Formula = "[retired_agent] * " + Convert.ToString(f3.Destroyed, System.Globalization.CultureInfo.InvariantCulture) + " / 100";
         e.Layout.Bands[0].Columns["destruction"].CellActivation = Activation.NoEdit;

         // G = E - F. With the numbers above, 200 - 60 gives 140.
         e.Layout.Bands[0].Columns.Add("release", "");
         e.Layout.Bands[0].Columns["release"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fG"];
         e.Layout.Bands[0].Columns["release"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["release"].Formula = "[retired_agent] - [destruction]";
         e.Layout.Bands[0].Columns["release"].CellActivation = Activation.NoEdit;

         e.Layout.Bands[0].Columns["bank"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fH"];
         e.Layout.Bands[0].Columns["bank"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["bank"].Tag = UltraUtilities.ColumnTag.total;
         e.Layout.Bands[0].Columns["bank"].CellActivation = Activation.NoEdit;

         // I = H * EF / 100 + G. Bank 1000, EF 2 and release 140 give 20 + 140 = 160, again with
         // the factor written in invariant culture.
         e.Layout.Bands[0].Columns.Add("emissions", "");
         e.Layout.Bands[0].Columns["emissions"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fI"];
         e.Layout.Bands[0].Columns["emissions"].CellAppearance.BackColor = System.Drawing.Color.LightGreen;
         e.Layout.Bands[0].Columns["emissions"].CellAppearance.TextHAlign = HAlign.Center;
         e.Layout.Bands[0].Columns["emissions"].Formula = "[bank] * " + Convert.ToString(f3.EmissionFactor, System.Globalization.CultureInfo.InvariantCulture) + " / 100" + " + [release]";
         e.Layout.Bands[0].Columns["emissions"].CellActivation = Activation.NoEdit;

      	// The action buttons go into the fDoc group. The raw documentation and notation-key
      	// columns are hidden because the key shows as an image on the production cell.
      	UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);
         // hidden
         e.Layout.Bands[0].Columns["documentation"].Hidden = true;
         e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
         e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

         // The footer caption is looked up by the grid control itself rather than by a numeric id.
         grid2F3.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);

      	// This first styling uses null preferences; OnColorSchemeChanged passes the real ones
      	// later.
      	UltraUtilities.ApplyStyle2Grid(this.Grid, null);

         // Sets the label height of the production caption group to 70, which leaves room for the
         // two-line captions.
         e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new System.Drawing.Size(0, 70);
         // Sorts the rows by year, ascending, since false means not descending.
         e.Layout.Bands[0].SortedColumns.Add("year", false);
      }

      /// <summary>
      /// Runs for each row as it is loaded and again on refreshes. It first resets production's
      /// activation, image and tooltip, so a row that lost its notation key does not keep an old
      /// icon.
      /// </summary>
      private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
      {
         e.Row.Cells["production"].Activation = Activation.AllowEdit;
         e.Row.Cells["production"].Appearance.Image = null;
         e.Row.Cells["production"].ToolTipText = "";
         // C, IE and NO each get an icon and a translated tooltip. Any other value, including
         // empty, leaves the cell plain.
         string nk = (string)e.Row.Cells["a_nk"].Value;
         if (nk == "C")
         {
            e.Row.Cells["production"].Appearance.Image = Properties.Resources.c;
            e.Row.Cells["production"].ToolTipText = Confidential;
         }
         else if (nk == "IE")
         {
            e.Row.Cells["production"].Appearance.Image = Properties.Resources.ie;
            e.Row.Cells["production"].ToolTipText = IncludedElsewhere;
         }
         else if (nk == "NO")
         {
            e.Row.Cells["production"].Appearance.Image = Properties.Resources.no;
            e.Row.Cells["production"].ToolTipText = NotOccuring;
         }

         // A record_id that converts to 0 gives year, production, import and export a salmon
         // background, the colored cells the legend under the grid describes. Those rows also lose
         // the notation-key button.
         int index = Utilities.Convert2Int32OrDefault(e.Row.Cells["record_id"].Value, 0);

         if (index == 0)
         {
            e.Row.Cells["year"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
            e.Row.Cells["production"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
            e.Row.Cells["import"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
            e.Row.Cells["export"].Appearance.BackColor = System.Drawing.Color.LightSalmon;
            ((EditorWithText)e.Row.Cells["production"].EditorResolved).ButtonsRight.Clear();
         }
         else
         {
            e.Row.Cells["year"].Appearance.ResetBackColor();
            e.Row.Cells["production"].Appearance.ResetBackColor();
            e.Row.Cells["import"].Appearance.ResetBackColor();
            e.Row.Cells["export"].Appearance.ResetBackColor();

            // Rows with a non-zero record_id get a new editor on production whose button opens
            // grid_Activity_NK_Click. This replaces the editor the cell had before.
            var myEditor = new Infragistics.Win.EditorWithText();
            var myButton = new Infragistics.Win.UltraWinEditors.EditorButton();
            myButton.Appearance.Image = global::PRILANIX.Properties.Resources.NotationKey;
            myButton.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click);
            myEditor.ButtonsRight.Add(myButton);
            e.Row.Cells["production"].Editor = myEditor;
         }
      }

      /// <summary>
      /// When the edit is being cancelled nothing is checked. For the year column the event goes to
      /// a duplicate check against the other rows' years.
      /// </summary>
      private void grid_BeforeExitEditMode(object sender, BeforeExitEditModeEventArgs e)
      {
         if (e.CancellingEditOperation)
         {
            return;
         }

         if (Grid.ActiveCell.Column.Key == "year")
         {
            UltraUtilities.CheckDuplicityBeforeExitEditMode(e, Grid.ActiveCell, null, null);
         }
      }

      /// <summary>
      /// Both overloads forward to Data4UC, one by numeric id and one by control.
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
      /// enable vs disable buttons
      /// </summary>
      public void SetControls(bool enabled)
      {
         // The flag toggles only the row-save button.
         btnRowSave.Enabled = enabled;
      }

      /// <summary>
      /// zmena Gasu
      /// </summary>
      private void cbxGas_SelectionChangeCommitted(object sender, EventArgs e)
      {
         // No ValueMember is set, so SelectedValue is the Gas object itself. A null selection, as
         // with an empty list, returns here and nothing is refreshed.
         Gas g = null;
         if ((g = (Gas)this.cbxGas.SelectedValue) == null)
         {
            return;
         }

         // The order matters: the parameters are shown, listeners are told the gas, and then
         // Data4UC refills the grid, so the layout reads the new gas.
         lblSheet.Text = g.Formulae + " Emissions";

         FillGasData();

         raiseSelectedGasChanged(g);

         // After the fill, each row whose year equals the current inventory year is activated and
         // selected. If several rows match, the last one stays active.
         Data4UC.FillData(this);
         foreach (UltraGridRow row in Grid.Rows)
         {
            if (Utilities.Convert2Int16OrDefault(row.Cells["year"].Value, 0) == SharedItems.Instance.CurrentInventory.Year)
            {
               row.Activate();
               row.Selected = true;
            }
         }
      }

      /// <summary>
      /// All five parameter boxes go back to "NA" first, so with no gas, or a gas without data, the
      /// previous gas's numbers are not left on screen.
      /// </summary>
      private void FillGasData()
      {
         txtIntroYear.Text = "NA";
         txtGrowthRate.Text = "NA";
         txtLifetime.Text = "NA";
         txtEF.Text = "NA";
         txtDestroyed.Text = "NA";

         if (SelectedGas == null)
         {
            return;
         }

         Gas2F3Data f3 = new Gas2F3Data(SharedItems.Instance.Country, Data4UC.SelectedIPCCCategory, SelectedGas);

         // A null IntroYear leaves the "NA" texts in place. The same condition blocks adding and
         // deleting rows in grid_InitializeLayout.
         if (f3.IntroYear == null)
         {
            return;
         }
         else
         {
            // These texts use current-culture ToString, unlike the invariant numbers written into
            // the formulas.
            txtIntroYear.Text = f3.IntroYear.ToString();
            txtGrowthRate.Text = f3.GrowthRate.ToString();
            txtLifetime.Text = f3.Lifetime.ToString();
            txtEF.Text = f3.EmissionFactor.ToString();
            txtDestroyed.Text = f3.Destroyed.ToString();
         }
      }

      /// <summary>
      /// Offers IE, C and NO in the notation-key dialog and changes the active row. Any result
      /// other than OK leaves the row as it is.
      /// </summary>
      private void grid_Activity_NK_Click(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
      {
         FormNotationKey frm = new FormNotationKey();
         frm.NkList.Add("IE");
         frm.NkList.Add("C");
         frm.NkList.Add("NO");
         frm.ShowDialog(this);
         if (frm.DialogResult != DialogResult.OK)
         {
            return;
         }

         if (frm.SelectedNotationKey == null)
         {
            // OK with no key clears a_nk, which lifts the production lock in
            // grid2F3_BeforeCellUpdate.
            grid2F3.ActiveRow.Cells["a_nk"].Value = "";
            return;
         }

         if (frm.SelectedNotationKey.NotationKeyAbbreviation == "IE" || frm.SelectedNotationKey.NotationKeyAbbreviation == "NO")
         {
            // The pending edit is dropped first, so that it cannot bring the cleared production
            // back. Production is cleared before a_nk is set. Once a_nk already holds IE or NO,
            // grid2F3_BeforeCellUpdate would cancel a change to production.
            grid2F3.ActiveRow.Cells["production"].CancelUpdate();
            grid2F3.ActiveCell.CancelUpdate();
            grid2F3.ActiveRow.Cells["production"].Value = DBNull.Value;
            grid2F3.ActiveRow.Cells["a_nk"].Value = frm.SelectedNotationKey.NotationKeyAbbreviation;
            return;
         }

         // C marks the row confidential but keeps its production value, and later edits to
         // production are still allowed.
         if (frm.SelectedNotationKey.NotationKeyAbbreviation == "C")
         {
            grid2F3.ActiveRow.Cells["a_nk"].Value = "C";
         }
      }

      /// <summary>
      /// Re-reads the fixed labels from Data4UC, by control for most and by id for the gas and
      /// parameter labels. The legend labels get ": " appended. Runs on Load and on each language
      /// change.
      /// </summary>
      private void changeStaticTexts()
      {
         // gbxWorksheet
         gbxWorksheet.Text = getText(this.gbxWorksheet);
         lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
         lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
         lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
         lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));

         // gbxData
         gbxData.Text = getText(this.gbxData);
         lblGas.Text = getText(247);
         btnUncertainties.Text = getText(this.btnUncertainties);
         btnRowSave.Text = getText(this.btnRowSave);
         lblIntroYear.Text = getText(386);
         lblGrowthRate.Text = getText(387);
         lblLifetime.Text = getText(388);
         lblDestroyed.Text = getText(389);
         btnFGasesData.Text = getText(391);
         btnTSEntry.Text = getText(1242);
         btnFGasesData.Text = getText(391);
         lblLegend.Text = getText(1733);
      }

      /// <summary>
      /// Each step first checks that there are bands, groups or rows, so this can run before any
      /// data is bound. Refreshing with FireInitializeRow re-runs grid_InitializeRow, so the
      /// tooltips pick up the new language.
      /// </summary>
      private void changeDynamicTexts()
      {
         if (Grid != null)
         {
            if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0 && Grid.DisplayLayout.Bands[0].Groups != null && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
            {
               setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
            }
            if (Grid.Rows != null && Grid.Rows.Count > 0)
            {
               Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
            }
            if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0)
            {
               Grid.DisplayLayout.Bands[0].SummaryFooterCaption = getText(this.Grid);
            }
         }
      }

      /// <summary>
      /// Relies on the "col" groups created in grid_InitializeLayout. The letter and formula
      /// captions are the same in every language and are left alone.
      /// </summary>
      private void setGridHeaderTexts(GroupsCollection gc)
      {
         gc["colYear"].Header.Caption = Year;

         gc["colA"].Header.Caption = Production;
         gc["colB"].Header.Caption = Exports;
         gc["colC"].Header.Caption = Imports;
         gc["colD"].Header.Caption = TotalAgent;
         gc["colE"].Header.Caption = RetiredAgent;
         gc["colF"].Header.Caption = Destruction;
         gc["colG"].Header.Caption = Release;
         gc["colH"].Header.Caption = Bank;
         gc["colI"].Header.Caption = Emissions;
      }

      /// <summary>
      /// Raised by the gas-change handler with the chosen gas, before the grid is refilled.
      /// </summary>
      public event EventHandler<GasArgs> SelectedGasChanged;

      private void raiseSelectedGasChanged(Gas gas)
      {
         if (SelectedGasChanged != null)
         {
            SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
         }
      }

      /// <summary>
      /// Reads SelectedItem, which is null when nothing is selected; FillGasData checks for that.
      /// </summary>
      public Gas SelectedGas
      {
         get {
            return (Gas)cbxGas.SelectedItem;
         }
      }

      /// <summary>
      /// Sets the texts on Load, which needs Data4UC to be assigned already.
      /// </summary>
      private void uc_Load(object sender, EventArgs e)
      {
         changeStaticTexts();
      }

      /// <summary>
      /// Opens the F-gas data dialog for Data4UC's category and gas, then reloads the whole control
      /// so edited parameters reach the text boxes and the grid formulas.
      /// </summary>
      private void btnFGasesData_Click(object sender, EventArgs e)
      {
         FormGas2FData frm = new FormGas2FData(Data4UC.SelectedIPCCCategory);
         frm.SelectedGas = Data4UC.SelectedGas;
         frm.ShowDialog(this);
         OnUCActivate();
      }

      /// <summary>
      /// Reloads the control after the time-series dialog closes, whatever the dialog returns.
      /// </summary>
      private void btnTSEntry_Click(object sender, EventArgs e)
      {
         FormTimeseriesDataEntry frm = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
         frm.ShowDialog(this);
         OnUCActivate();
      }

      /// <summary>
      /// Import works only when the current worksheet object also implements
      /// IExcelWorkbookImporter; otherwise the click does nothing. An information message is shown
      /// before the import dialog opens.
      /// </summary>
      private void btnImport_Click(object sender, EventArgs e)
      {
         IExcelWorkbookImporter iewi = Data4UC.GetWorksheet(SharedItems.Instance.Worksheet) as IExcelWorkbookImporter;
         if (iewi == null)
         {
            return;
         }
         MessageBox.Show(getText(1665), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);

         FormImportExcel frm = new FormImportExcel(iewi);
         // The handler is attached only while the modal dialog is open and is detached once it
         // returns, so the form keeps no reference to this control.
         frm.successfulExcelImport += frmImport_successfulHwpImport;
         frm.ShowDialog();
         frm.successfulExcelImport -= frmImport_successfulHwpImport;
      }

      /// <summary>
      /// Reloads the gas list and the grid after a successful import.
      /// </summary>
      private void frmImport_successfulHwpImport(object sender, EventArgs e)
      {
         OnUCActivate();
      }
   }
}
