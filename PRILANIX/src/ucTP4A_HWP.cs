/*
 * A user control that shows one read-only worksheet grid of yearly carbon amounts, accumulated
 * carbon, CH4 generated and CH4 emitted, each split into garden, paper and wood columns. The host
 * must assign Data4UC, Data4WasteUC and UCWindowMng before use, because every text lookup and data
 * call goes through them. OnUCActivate checks that waste parameters are loaded for the current
 * country, has the worksheet object fill a data table, and binds it to the grid, which then fires
 * grid_InitializeLayout to build the grouped headers and formats. Language and colour-scheme
 * events from the event distributor re-translate labels and restyle the grid while the control is
 * subscribed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using static PRILANIX.Managers;
using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Infragistics.Win;
using Infragistics.Excel;

namespace PRILANIX
{
    public partial class ucTP4A_HWP : UserControl, IWorksheetUC, IWasteWorksheetUC, IFormWorksheetUC, IWindowOperation
    {
        #region Fields

        /// <summary>
        /// Backing store for Data4UC; it stays null until the host assigns it, and every getText
        /// call reads through it.
        /// </summary>
        IData4WorksheetUC data4UC;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the SharedItems singleton; its Country, Worksheet and IpccCategory values choose
        /// which parameters and worksheet are loaded and where the user is sent.
        /// </summary>
        SharedItems ShrItems { get; set; }
        MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Header texts come from the dictionary on each read, so a caption built after a language
        /// change uses the new language.
        /// </summary>
        string LegendYear { get { return this.getText(259); } }
        /// <summary>
        /// The format puts the dictionary text first, then a line break, then "[Gg]"; for a text T
        /// the result is T, newline, "[Gg]", so the unit sits on a second header line.
        /// </summary>
        string LegendFood { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(976)); } }
        string LegendGarden { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(952)); } }
        string LegendPaper { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(948)); } }
        string LegendWood { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(977)); } }
        string LegendTextile { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(978)); } }
        string LegendNappies { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(979)); } }
        string LegendMSW { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1007)); } }
        string LegendSludge { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(983)); } }
        string LegendCIndustry { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1008)); } }
        string LegendPaperIndustry { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1009)); } }
        string LegendWoodIndustry { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1010)); } }
        /// <summary>
        /// These four headers carry no unit line because they label the top-level groups rather
        /// than single columns.
        /// </summary>
        string LegendLongTermC { get { return this.getText(1011); } }
        string LegendLongTermCAcc { get { return this.getText(1012); } }
        string LegendCH4Generated { get { return this.getText(993); } }
        string LegendCH4Emitted { get { return this.getText(1013); } }
        string LegendGardenC { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1014)); } }
        string LegendPaperC { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1015)); } }
        string LegendWoodC { get { return String.Format("{1}{0}[Gg]", Environment.NewLine, this.getText(1016)); } }

        #endregion

        #region Construction

        /// <summary>
        /// The constructor only wires things up; Data4UC is still unset here, so no dictionary text
        /// can be read until the host assigns it.
        /// </summary>
        public ucTP4A_HWP(MimeVex.Common.Events.IEventDistributor eventDistributor)
        {
            InitializeComponent();

            //set common items 
            ShrItems = SharedItems.Instance;
            // Starts false so the control does not count as initializing before the first
            // activation.
            Initialization = false;

            this.EventDistributor = eventDistributor;
            // These subscriptions let the control react to app-wide preference changes;
            // OnUCDeactivate removes them.
            this.EventDistributor.ColorSchemeChanged += new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged += new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        /// <summary>
        /// Static labels and grid headers are redone separately because the grid headers exist only
        /// once a data source has been bound.
        /// </summary>
        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
            changeDynamicTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            // Grid is null only if the designer field was never created, so the check guards
            // restyling before InitializeComponent finishes.
            if (this.Grid != null)
            {
                UltraUtilities.ApplyStyle2Grid(this.Grid, e);
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when waste parameters for the current country are loaded. Otherwise it
        /// asks whether to go to the parameter input window; either answer returns false, so
        /// activation stops and the grid stays empty.
        /// </summary>
        private Boolean AbleToContinue()
        {
            WasteParameters wp = Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code);
            if (!wp.Loaded)
            {
                // "No" only shows an information message; "Yes" switches to the "waste_parameters"
                // window of the current IPCC category, when a window manager has been assigned.
                if (MessageBox.Show(getText(1017), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    MessageBox.Show(getText(1018), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    //switch to input parameters
                    if (UCWindowMng != null)
                        UCWindowMng.SwitchToUCWindow(ShrItems.IpccCategory.IpccCode, "waste_parameters");
                }

                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Initialization stays true while data is loaded and bound, so other members can tell a
        /// real edit from population.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;
            
            // Clearing the data source first means that a failed parameter check leaves an empty
            // grid instead of a previous worksheet's rows.
            this.Grid.DataSource = null;
                        
            if (!AbleToContinue())
                return;

            // The "as" cast yields null when the current worksheet is of another type; the grid
            // then stays unbound, but the status bar and FillData(this) still run.
            ws4A_HWP wsheet = Data4UC.GetWorksheet(ShrItems.Worksheet) as ws4A_HWP;

            if (wsheet != null)
            {
                //populate datatable
                IpccDataTable dt = Utilities.Instance.DataTable;
                // The same waste parameters that passed AbleToContinue are fetched again and
                // handed to the worksheet, which writes its computed rows into the shared data
                // table.
                wsheet.FillWorksheetData(dt, Data4WasteUC.WasteParameterProvider.GetWasteParameters(ShrItems.Country.Code));

                //bind datasource                
                this.Grid.DataSource = dt;

                //show step results, errors etc.
                Data4UC.FillData(wsheet);
            }

            //refresh status bar context
            raiseSelectedGasChanged(SelectedGas);

            // FillData is called again with the control itself, after the worksheet results, so
            // the host can refresh control-level details.
            this.Data4UC.FillData(this);

            Initialization = false;
        }

        /// <summary>
        /// C# delegate removal compares target and method, so new handlers built from the same
        /// methods detach the ones added in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            this.EventDistributor.ColorSchemeChanged -= new EventHandler<AppPreferencesChangedEventArgs>(OnColorSchemeChanged);
            this.EventDistributor.LanguageChanged -= new EventHandler<LanguageArgs>(OnLanguageChanged);
        }

        #region IWorksheetUC Members

        #region Properties

        /// <summary>
        /// Set true at the start of OnUCActivate and back to false at its end.
        /// </summary>
        public bool Initialization { get; set; }

        /// <summary>
        /// Exposes the designer grid through the worksheet interface so shared helpers can style
        /// and fill it.
        /// </summary>
        public UltraGrid Grid { get { return this.grid4A_HWP; } }

        /// <summary>
        /// This worksheet has no row-save, delete or uncertainty buttons, so these members return
        /// null and callers must allow for that.
        /// </summary>
        public Button BtnRowSave { get { return null; } }

        public Button BtnDelRows { get { return null; } }

        public Button BtnUncertainties { get { return null; } }

        public IData4WorksheetUC Data4UC
        {
            get { return this.data4UC; }
            set { this.data4UC = value; }
        }

        /// <summary>
        /// Sector and Sheet read the label text, so after changeStaticTexts they return whatever
        /// the labels now show.
        /// </summary>
        public string Sector { get { return this.lblSector.Text; } }

        public string Category
        {
            get { return this.lblCategory.Text; }
            // The value is trimmed before display; a null value throws on Trim.
            set { this.lblCategory.Text = value.Trim(); }
        }

        public string Sheet { get { return this.lblSheet.Text; } }

        public string SubCategory
        {
            get { return this.lblSubCategory.Text; }
            set { this.lblSubCategory.Text = value.Trim(); }
        }

        #endregion

        #region Public

        #region from dictionary

        /// <summary>
        /// The dictionary texts below are read through getText on each access, so they follow the
        /// current language.
        /// </summary>
        string Remark { get { return this.getText(144); } }
        string NK { get { return this.getText(202); } }
        string MissingValue { get { return this.getText(166); } }
        string NotEstimated { get { return this.getText(214); } }
        string Uncertainties { get { return this.getText(174); } }
        string IncludedElsewhere { get { return this.getText(237); } }
        string Confidential { get { return this.getText(238); } }
        string NotOccuring { get { return this.getText(239); } }
        string Equation { get { return this.getText(652); } }
        
        string RiceEcosystem { get { return this.getText(873); } }
        /// <summary>
        /// Built like the legends: the dictionary text, a line break, then a unit in parentheses,
        /// for example T, newline, "(ha/yr)".
        /// </summary>
        string Area { get { return String.Format("{1}{0}(ha/yr)", Environment.NewLine, this.getText(878)); } }
        string AvailableArea { get { return String.Format("{1}{0}(ha)", Environment.NewLine, this.getText(816)); } }
        /// <summary>
        /// Two dictionary texts are combined: the first is the caption and the second fills the
        /// unit inside the parentheses.
        /// </summary>
        string CultivationPeriod { get { return String.Format("{1}{0}({2})", Environment.NewLine, this.getText(879), this.getText(695)); } }
        string EmissionFactor { get { return String.Format("{1}{0}(kg CH4 /(ha {2}))", Environment.NewLine, this.getText(880), this.getText(695)); } }
        string Sfw { get { return this.getText(881); } }
        string Sfp { get { return this.getText(882); } }
        string ROA { get { return String.Format("{1}{0}({2} / ha)", Environment.NewLine, this.getText(883), this.getText(261)); } }
        string CFOA { get { return this.getText(884); } }
        string Sfo { get { return this.getText(885); } }
        string Sfsr { get { return this.getText(886); } }
        string EFi { get { return String.Format("{1}{0}(kg CH4 /(ha {2}))", Environment.NewLine, this.getText(887), this.getText(695)); } }
        string Emissions { get { return String.Format("{1}{0}(Gg CH4/yr)", Environment.NewLine, this.getText(888)); } }
        string SubcategoriesForReportingYear { get { return this.getText(666); } }
        /// <summary>
        /// Each table caption joins one dictionary word with a fixed table number, for example W
        /// followed by " 5.11".
        /// </summary>
        string Table511 { get { return String.Format("{0} 5.11", this.getText(762)); } }
        string Table512 { get { return String.Format("{0} 5.12", this.getText(762)); } }
        string Table513 { get { return String.Format("{0} 5.13", this.getText(762)); } }
        string Table514 { get { return String.Format("{0} 5.14", this.getText(762)); } }

        #endregion

        #endregion

        #region Event Handlers
                

        /// <summary>
        /// Runs when a data source is bound. It builds a two-level group header: grp1A to grp1E on
        /// top and grp2A to grp2M beneath, then places each data column under one second-level
        /// group, so the bound table must contain every column named here or the indexer throws.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            // Every numeric column is shown with two decimals, so 1.234 displays as 1.23.
            string format = "0.00";

            // Both colours are white; the light-gray cell colour set after each SetColumnFormat
            // call is what sets the computed columns apart.
            Color nonInputsBackColor = Color.White;
            Color outputBackColor = Color.White;

            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Adding new rows is allowed but deleting is not, so existing worksheet rows cannot be
            // removed from the grid.
            e.Layout.Override.AllowAddNew = AllowAddNew.Yes;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Right;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;

            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;

            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden; the second-level group captions act as the column headers
            // instead.
            e.Layout.Bands[0].ColHeadersVisible = false;

            // grp1A has an empty caption and only sits above the year group, so the year caption
            // lines up under the other top-level captions.
            e.Layout.Bands[0].Groups.Add("grp1A", "");
            e.Layout.Bands[0].Groups.Add("grp1B", this.LegendLongTermC);
            e.Layout.Bands[0].Groups.Add("grp1C", LegendLongTermCAcc);
            e.Layout.Bands[0].Groups.Add("grp1D", this.LegendCH4Generated);
            e.Layout.Bands[0].Groups.Add("grp1E", this.LegendCH4Emitted);

            e.Layout.Bands[0].Groups.Add("grp2A", this.LegendYear);
            e.Layout.Bands[0].Groups["grp2A"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1A"];

            // The carbon and accumulated carbon groups reuse the same three captions, so garden,
            // paper and wood each appear twice under different parents.
            e.Layout.Bands[0].Groups.Add("grp2B", LegendGardenC);
            e.Layout.Bands[0].Groups["grp2B"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1B"];
            e.Layout.Bands[0].Groups.Add("grp2C", LegendPaperC);
            e.Layout.Bands[0].Groups["grp2C"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1B"];
            e.Layout.Bands[0].Groups.Add("grp2D", LegendWoodC);
            e.Layout.Bands[0].Groups["grp2D"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1B"];

            e.Layout.Bands[0].Groups.Add("grp2E", LegendGardenC);
            e.Layout.Bands[0].Groups["grp2E"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1C"];
            e.Layout.Bands[0].Groups.Add("grp2F", LegendPaperC);
            e.Layout.Bands[0].Groups["grp2F"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1C"];
            e.Layout.Bands[0].Groups.Add("grp2G", LegendWoodC);
            e.Layout.Bands[0].Groups["grp2G"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1C"];

            // The CH4 generated and emitted groups reuse the garden, paper and wood legends that
            // carry the "[Gg]" unit line.
            e.Layout.Bands[0].Groups.Add("grp2H", this.LegendGarden);
            e.Layout.Bands[0].Groups["grp2H"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1D"];
            e.Layout.Bands[0].Groups.Add("grp2I", this.LegendPaper);
            e.Layout.Bands[0].Groups["grp2I"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1D"];
            e.Layout.Bands[0].Groups.Add("grp2J", this.LegendWood);
            e.Layout.Bands[0].Groups["grp2J"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1D"];

            e.Layout.Bands[0].Groups.Add("grp2K", this.LegendGarden);
            e.Layout.Bands[0].Groups["grp2K"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1E"];
            e.Layout.Bands[0].Groups.Add("grp2L", this.LegendPaper);
            e.Layout.Bands[0].Groups["grp2L"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1E"];
            e.Layout.Bands[0].Groups.Add("grp2M", this.LegendWood);
            e.Layout.Bands[0].Groups["grp2M"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grp1E"];

            // The record id and year are kept in the table but hidden; the row label column shows
            // the year to the user.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            e.Layout.Bands[0].Columns["year"].Hidden = true;

            e.Layout.Bands[0].Columns["row_label"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2A"];
            e.Layout.Bands[0].Columns["row_label"].CellAppearance.FontData.Bold = DefaultableBoolean.True;

            // The row label gets the additional-info colour from settings, a width of 140 and left
            // alignment, unlike the right-aligned numbers.
            UltraUtilities.SetColumnFormat(
                e.Layout.Bands[0].Columns["row_label"],
                PRILANIX.Properties.Settings.Default.ColumnColorAdditionalInfo,
                140, HAlign.Left);

            e.Layout.Bands[0].Columns["garden_c"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2B"];
            e.Layout.Bands[0].Columns["garden_c"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["garden_c"], nonInputsBackColor, HAlign.Right);
            // The light-gray colour is set after SetColumnFormat, so it is the last background set
            // here for this column.
            e.Layout.Bands[0].Columns["garden_c"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["paper_c"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2C"];
            e.Layout.Bands[0].Columns["paper_c"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["paper_c"], nonInputsBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["paper_c"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["wood_c"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2D"];
            e.Layout.Bands[0].Columns["wood_c"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["wood_c"], nonInputsBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["wood_c"].CellAppearance.BackColor = Color.LightGray;

            // Accumulated carbon columns follow the same pattern as the yearly carbon columns,
            // each under the matching second-level group of grp1C.
            e.Layout.Bands[0].Columns["garden_c_acc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2E"];
            e.Layout.Bands[0].Columns["garden_c_acc"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["garden_c_acc"], nonInputsBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["garden_c_acc"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["paper_c_acc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2F"];
            e.Layout.Bands[0].Columns["paper_c_acc"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["paper_c_acc"], nonInputsBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["paper_c_acc"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["wood_c_acc"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2G"];
            e.Layout.Bands[0].Columns["wood_c_acc"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["wood_c_acc"], nonInputsBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["wood_c_acc"].CellAppearance.BackColor = Color.LightGray;

            // CH4 generated columns are also given light gray cells, while the three emitted
            // columns below keep the colour from SetColumnFormat.
            e.Layout.Bands[0].Columns["garden_ch4_gen"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2H"];
            e.Layout.Bands[0].Columns["garden_ch4_gen"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["garden_ch4_gen"], outputBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["garden_ch4_gen"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["paper_ch4_gen"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2I"];
            e.Layout.Bands[0].Columns["paper_ch4_gen"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["paper_ch4_gen"], outputBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["paper_ch4_gen"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["wood_ch4_gen"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2J"];
            e.Layout.Bands[0].Columns["wood_ch4_gen"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["wood_ch4_gen"], outputBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["wood_ch4_gen"].CellAppearance.BackColor = Color.LightGray;

            e.Layout.Bands[0].Columns["garden_ch4_emi"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2K"];
            e.Layout.Bands[0].Columns["garden_ch4_emi"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["garden_ch4_emi"], outputBackColor, HAlign.Right);
            // Only the three CH4 emitted columns get the total tag, which the shared grid helpers
            // can look for.
            e.Layout.Bands[0].Columns["garden_ch4_emi"].Tag = UltraUtilities.ColumnTag.total;

            e.Layout.Bands[0].Columns["paper_ch4_emi"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2L"];
            e.Layout.Bands[0].Columns["paper_ch4_emi"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["paper_ch4_emi"], outputBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["paper_ch4_emi"].Tag = UltraUtilities.ColumnTag.total;

            e.Layout.Bands[0].Columns["wood_ch4_emi"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["grp2M"];
            e.Layout.Bands[0].Columns["wood_ch4_emi"].Format = format;
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["wood_ch4_emi"], outputBackColor, HAlign.Right);
            e.Layout.Bands[0].Columns["wood_ch4_emi"].Tag = UltraUtilities.ColumnTag.total;

            // The style is applied with null arguments after all columns are set, so it uses no
            // colour-scheme event data.
            UltraUtilities.ApplyStyle2Grid(sender, null);

            // Label heights are fixed: 30 for the empty top group and 60 for the year group,
            // leaving room for two-line captions.
            e.Layout.Bands[0].Groups["grp1A"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 30);
            e.Layout.Bands[0].Groups["grp2A"].RowLayoutGroupInfo.ActualLabelSize = new Size(0, 60);
        }

        #endregion

        #region Help-функции

        /// <summary>
        /// текст по id
        /// </summary>
        private String getText(Int32 id) { return this.Data4UC.getText(id); }
        /// <summary>
        /// текст контрола по ссылке
        /// </summary>
        private String getText(Control ctrl) { return this.Data4UC.getText(ctrl); }

        /// <summary>
        /// свойство установки и свойства интерфейса
        /// </summary>
        public void SetControls(Boolean enabled)
        {
        }   

        /// <summary>
        /// выполняет перевод статич. контролов
        /// </summary>
        void changeStaticTexts()
        {
            // Each control's text is looked up through the control itself, so the dictionary key
            // is tied to the control rather than a number.
            this.gbxWorksheet.Text = getText(this.gbxWorksheet);

            // Legend labels get ": " appended after the translated text, for example T becomes "T:
            // ".
            this.lblLegendSector.Text = String.Format("{0}: ", getText(this.lblLegendSector));
            this.lblLegendCategory.Text = String.Format("{0}: ", getText(this.lblLegendCategory));
            this.lblLegendSubcategory.Text = String.Format("{0}: ", getText(this.lblLegendSubcategory));
            this.lblLegendSheet.Text = String.Format("{0}: ", getText(this.lblLegendSheet));

            this.gbxData.Text = getText(this.gbxData);
        }

        /// <summary>
        /// выполняет перевод динамич. контролов
        /// </summary>
        void changeDynamicTexts()
        {
            // Each guard avoids touching bands, groups or rows before a data source has built
            // them.
            if (this.Grid != null)
            {
                if (this.Grid.DisplayLayout != null &&
                    this.Grid.DisplayLayout.Bands != null &&
                    this.Grid.DisplayLayout.Bands.Count > 0 &&
                    this.Grid.DisplayLayout.Bands[0].Groups != null &&
                    this.Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    // Captions are reset only when at least one group exists in the first band.
                    setGridHeaderTexts(this.Grid.DisplayLayout.Bands[0].Groups);
                }

                if (this.Grid.Rows != null &&
                    this.Grid.Rows.Count > 0)
                {
                    // Refreshing with FireInitializeRow raises InitializeRow for each row, so
                    // row-level text handling reruns in the new language.
                    this.Grid.Rows.Refresh(RefreshRow.FireInitializeRow);
                }
            }
        }

        /// <summary>
        /// Sets a caption only for a group whose key is present; keys not in the collection are
        /// skipped without error.
        /// </summary>
        void setGridHeaderTexts(GroupsCollection gc)
        {
            if (gc.Exists("grpA"))
                gc["grpA"].Header.Caption = LegendYear;
            
            if (gc.Exists("grpB"))
                gc["grpB"].Header.Caption = LegendMSW;
            
            if (gc.Exists("grpC"))
                gc["grpC"].Header.Caption = LegendFood;

            if (gc.Exists("grpD"))
                gc["grpD"].Header.Caption = LegendGarden;

            if (gc.Exists("grpE"))
                gc["grpE"].Header.Caption = LegendPaper;

            if (gc.Exists("grpF"))
                gc["grpF"].Header.Caption = LegendWood;

            if (gc.Exists("grpG"))
                gc["grpG"].Header.Caption = LegendTextile;

            if (gc.Exists("grpH"))
                gc["grpH"].Header.Caption = LegendNappies;

            if (gc.Exists("grpI"))
                gc["grpI"].Header.Caption = LegendSludge;

            if (gc.Exists("grpJ"))
                gc["grpJ"].Header.Caption = LegendCIndustry;

            if (gc.Exists("grpK"))
                gc["grpK"].Header.Caption = LegendPaperIndustry;

            if (gc.Exists("grpL"))
                gc["grpL"].Header.Caption = LegendWoodIndustry;

            // grpM and grpN take the long-term carbon captions used for the top-level groups in
            // the layout.
            if (gc.Exists("grpM"))
                gc["grpM"].Header.Caption = LegendLongTermC;

            if (gc.Exists("grpN"))
                gc["grpN"].Header.Caption = LegendLongTermCAcc;
        }

        /// <summary>
        /// Renames the "DefaultValue" column header from the dictionary when that column is present
        /// in the collection.
        /// </summary>
        void setDefaulValueColumnTexts(ColumnsCollection cc)
        {
            if (cc.Exists("DefaultValue"))
                cc["DefaultValue"].Header.Caption = this.getText(452);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Static texts are translated at load time, which requires Data4UC to be set before the
        /// control is shown.
        /// </summary>
        void uc_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        #endregion

        #endregion IWorkSheetUC members

        #region IWasteWorksheetUC Members

        /// <summary>
        /// Supplies the waste parameter provider used both in AbleToContinue and when filling the
        /// worksheet.
        /// </summary>
        public IData4WasteUC Data4WasteUC { get; set; }

        #endregion

        #region IFormWorksheetUC Members

        public event EventHandler<GasArgs> SelectedGasChanged;

        /// <summary>
        /// The selected gas is always the CH4 item from the gas manager, looked up on each read.
        /// </summary>
        public Gas SelectedGas { get { return MngGas.GetItem("Formulae", "CH4"); } }

        private void raiseSelectedGasChanged(Gas gas)
        {
            // The null check skips raising the event when nobody has subscribed.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, new GasArgs { SelectedGas = gas });
            }
        }

        #endregion

        #region IWindowOperation Members

        /// <summary>
        /// Optional window manager; AbleToContinue switches windows only when it is set.
        /// </summary>
        public IUCWindowManager UCWindowMng { get; set; }

        #endregion
    }
}
