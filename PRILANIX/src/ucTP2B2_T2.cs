/*
 * A worksheet user control for one emission table: a single-band grid where each row takes
 * produced (A), ef_value (B), destruction (C) and utilisation (D), and an added em_gg column
 * computes E = A*B*(1-C*D)/10^6. The host must assign Data4UC before the control loads, because
 * every caption, legend and translation goes through Data4UC.getText, and activation calls
 * Data4UC.FillData to load the rows. The constructor subscribes to the event distributor's
 * colour-scheme and language events, and OnUCDeactivate removes them. NK buttons on columns A and
 * E, and leaving a cell, pass the hidden a_nk/e_nk flag values to UltraUtilities, which marks rows
 * and cells.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Microsoft.Win32;
using MimeVex.Common.Events;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class ucTP2B2_T2 : UserControl, IWorksheetUC, IFormWorksheetUC, IGasControl
    {
        /// <summary>
        /// Assigned once in the constructor and then dereferenced there, so the argument must not
        /// be null.
        /// </summary>
        private MimeVex.Common.Events.IEventDistributor EventDistributor { get; set; }

        #region Поля

            private ITranslator trans;
            private IData4WorksheetUC data4UC;

            /// <summary>
            /// Backing field for Initialization; this control sets it to true only while raising
            /// SelectedGasChanged from OnUCActivate.
            /// </summary>
            private bool initialization;

        #endregion Поля

        #region Конструирование

            /// <summary>
            /// InitializeComponent runs first so grid2B2 and the labels exist before any handler
            /// can touch them. Data4UC is not set here, so it must be assigned before Load fires,
            /// because the Load handler calls getText through it.
            /// </summary>
            public ucTP2B2_T2(MimeVex.Common.Events.IEventDistributor eventDistributor)
            {
                InitializeComponent();

                // Goes through the property; it starts as false so a new control is not reported
                // as initialising.
                Initialization = false;

                // Связываем события.
                EventDistributor = eventDistributor;
                EventDistributor.ColorSchemeChanged += this.OnColorSchemeChanged;
                EventDistributor.LanguageChanged += this.OnLanguageChanged;
            }

            /// <summary>
            /// Labels and buttons are translated first, then the grid's group headers and rows.
            /// </summary>
            private void OnLanguageChanged(object sender, MimeVex.Common.Events.Args.LanguageArgs e)
            {
                changeStaticTexts();
                changeDynamicTexts();
            }

            private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
            {
                // Grid always returns grid2B2, so this branch runs whenever the designer controls
                // exist.
                if (Grid != null)
                {
                    UltraUtilities.ApplyStyle2Grid(Grid, e);
                }
                // EmissionFactors returns null in this control, so only the grid gets the new
                // style.
                if (EmissionFactors != null)
                {
                    UltraUtilities.ApplyStyle2Grid(EmissionFactors, e);
                }
            }
        
            /// <summary>Выполняет действие после активации пользовательского контрола.</summary>
            public void OnUCActivate()
            {
                // The flag stays true only for the synchronous SelectedGasChanged call, so
                // handlers can tell this gas change comes from activation; it is reset before the
                // data load.
                Initialization = true;
                raiseSelectedGasChanged(new GasArgs() { SelectedGas = SelectedGas });
                Initialization = false;
                // Loads the rows last, after listeners have seen the selected gas.
                this.Data4UC.FillData(this);
            }

            /// <summary>Выполняет действия при деактивации пользовательского контрола.</summary>
            public void OnUCDeactivate()
            {
                // Handlers are attached only in the constructor, so after this call the control
                // stops reacting to colour and language changes.
                EventDistributor.ColorSchemeChanged -= this.OnColorSchemeChanged;
                EventDistributor.LanguageChanged -= this.OnLanguageChanged;
            }

            /// <summary>
            /// Инициализация ядра в процессе переключения рабочих листов.
            /// </summary>
            public bool Initialization
            {
                get
                {
                    return this.initialization;
                }
                set
                {
                    this.initialization = value;
                }
            }

            /// <summary>Прослойка для доступа к функциям ядра.</summary>
            public IData4WorksheetUC Data4UC
            {
                get
                {
                    return this.data4UC;
                }
                set
                {
                    this.data4UC = value;
                }
            }

            /// <summary>Транслятор.</summary>
            public ITranslator Translator
            {
                get
                {
                    return this.trans;
                }
                set
                {
                    this.trans = value;
                }
            }

            /// <summary>Выпадающий список с факторами выбросов.</summary>
            public UltraDropDown EmissionFactors
            {
                get
                {
                    // This worksheet has no emission-factor drop-down; callers of the interface
                    // get null.
                    return null;
                }
            }

            /// <summary>Таблица с данными рабочего листа.</summary>
            public UltraGrid Grid
            {
                get
                {
                    return this.grid2B2;
                }
            }

            public ComboBox FuelTypes
            {
                get
                {
                    // No fuel-type combo on this sheet, so the interface member returns null.
                    return null;
                }
            }

            public ComboBox GasWTS
            {
                get
                {
                    // No gas combo on this sheet, so the interface member returns null.
                    return null;
                }
            }
        
            /// <summary>Кнопка сохранения текущей троки.</summary>
            public Button BtnRowSave
            {
                get
                {
                    return this.btnRowSave;
                }
            }

            /// <summary>Кнопка удаления отмеченных строк.</summary>
            public Button BtnDelRows
            {
                get
                {
                    return this.btnDelSelRows;
                }
            }

            /// <summary>Кнопка ввода неопределённости.</summary>
            public Button BtnUncertainties
            {
                get
                {
                    return this.btnUncertainties;
                }
            }

            /// <summary>Сектор.</summary>
            public string Sector
            {
                get
                {
                    return this.lblSector.Text;
                }
            }

            /// <summary>Категория.</summary>
            public string Category
            {
                get
                {
                    return this.lblCategory.Text;
                }
                set
                {
                    // The value is trimmed before display; a null value throws
                    // NullReferenceException at Trim.
                    this.lblCategory.Text = value.Trim();
                }
            }

            /// <summary>Подкатегория.</summary>
            public string SubCategory
            {
                get
                {
                    return this.lblSubCategory.Text;
                }
                set
                {
                    // Same trimming as Category; a null value throws NullReferenceException.
                    this.lblSubCategory.Text = value.Trim();
                }
            }

            /// <summary>Рабочий лист.</summary>
            public string Sheet
            {
                get
                {
                    return this.lblSheet.Text;
                }
            }
        #endregion Свойства

        #region Функции и процедуры работы с легендой для колонок грида

        /// <summary>
        /// Produces a two-line header "caption\n(unit)": text id 1772 on the first line and text id
        /// 261 in parentheses on the second.
        /// </summary>
        private string LegendProduced
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(1772), getText(261)); }
        }

        private string LegendEmissionFactor
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(1773), getText(242)); }
        }

        private string LegendDestruction
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(1774), getText(162)); }
        }
        private string LegendUtilisation
        {
            get { return string.Format("{1}{0}({2})", System.Environment.NewLine, getText(1775), getText(162)); }
        }

        /// <summary>
        /// Only the caption is translated; the unit "Gg" is a fixed literal.
        /// </summary>
        private string LegendN2OEmissionsGg
        {
            get { return string.Format("{1}{0}(Gg)", System.Environment.NewLine, getText(205)); }
        }

        #endregion

        /// <summary>
        /// Builds a nested group layout in place of plain column headers: top groups grpA..grpE and
        /// grpDoc show the letters, colX groups under them show the translated legends, and fX
        /// groups under those hold the real columns, so each column gets stacked letter, legend and
        /// formula rows. The bound data must supply record_id, produced, ef_value, destruction,
        /// utilisation, documentation, a_nk and e_nk, because they are looked up by name.
        /// </summary>
        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.SupportDataErrorInfo = SupportDataErrorInfo.RowsAndCells;
            // Gives the user a template row at the bottom for entering new records.
            e.Layout.Override.AllowAddNew = AllowAddNew.TemplateOnBottom;
            e.Layout.Override.AllowDelete = DefaultableBoolean.True;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.SummaryValueAppearance.TextHAlign = HAlign.Center;
            e.Layout.Override.SummaryValueAppearance.BackColor = Color.LightGreen;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            // Отрисовка грида как документ.
            e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
            // Column headers are hidden because the group headers above each cell carry the
            // captions.
            e.Layout.Bands[0].ColHeadersVisible = false;

            #region Группировка

            e.Layout.Bands[0].Groups.Add("grpA", "A");
            e.Layout.Bands[0].Groups.Add("grpB", "B");
            e.Layout.Bands[0].Groups.Add("grpC", "C");
            e.Layout.Bands[0].Groups.Add("grpD", "D");
            e.Layout.Bands[0].Groups.Add("grpE", "E");
            e.Layout.Bands[0].Groups.Add("grpDoc", "");

            // Создаём заголовок для колонки A
            e.Layout.Bands[0].Groups.Add("colA", LegendProduced);
            // Each legend group is nested under its letter group, so the letter appears above the
            // legend.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpA"];

            // Создаём заголовок для колонки B
            e.Layout.Bands[0].Groups.Add("colB", LegendEmissionFactor);
            e.Layout.Bands[0].Groups["colB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpB"];

            // Создаём заголовок для колонки C
            e.Layout.Bands[0].Groups.Add("colC", LegendDestruction);
            e.Layout.Bands[0].Groups["colC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpC"];

            // Создаём заголовок для колонки D
            e.Layout.Bands[0].Groups.Add("colD", LegendUtilisation);
            e.Layout.Bands[0].Groups["colD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpD"];

            // Создаём заголовок для колонки E
            e.Layout.Bands[0].Groups.Add("colE", LegendN2OEmissionsGg);
            e.Layout.Bands[0].Groups["colE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpE"];

            // Заголовок для колонки документирвания
            e.Layout.Bands[0].Groups.Add("colDoc", "");
            e.Layout.Bands[0].Groups["colDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["grpDoc"];

            // Пустая ячейка для данных
            e.Layout.Bands[0].Groups.Add("fA", "");
            // The empty fX groups are the innermost level, and each data column is attached to one
            // of them below.
            e.Layout.Bands[0].Groups["fA"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colA"];

            // Пустая ячейка для данных
            e.Layout.Bands[0].Groups.Add("fB", "");
            e.Layout.Bands[0].Groups["fB"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colB"];

            // Пустая ячейка для данных
            e.Layout.Bands[0].Groups.Add("fC", "");
            e.Layout.Bands[0].Groups["fC"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colC"];

            // Пустая ячейка для данных
            e.Layout.Bands[0].Groups.Add("fD", "");
            e.Layout.Bands[0].Groups["fD"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colD"];

            // Ячейка для формулы выбрасов
            e.Layout.Bands[0].Groups.Add("fE", "E = A*B*(1-C*D)/10^6");
            // This caption shows the formula as text; it must stay in step with the em_gg formula
            // set further down.
            e.Layout.Bands[0].Groups["fE"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colE"];

            // Ячейка для кнопок документирования.
            e.Layout.Bands[0].Groups.Add("fDoc", "");
            e.Layout.Bands[0].Groups["fDoc"].RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups["colDoc"];

            #endregion Группировка

            #region Колонки

            // The key column stays bound but is not shown.
            e.Layout.Bands[0].Columns["record_id"].Hidden = true;
            
            #region Column A

            e.Layout.Bands[0].Columns["produced"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fA"];
            e.Layout.Bands[0].Columns["produced"].CellAppearance.TextHAlign = HAlign.Center;
            // The tag marks this column as activity data for UltraUtilities' NK and error
            // handling.
            e.Layout.Bands[0].Columns["produced"].Tag = UltraUtilities.ColumnTag.actvt_data;
            // Produced amounts below zero are rejected by the column.
            e.Layout.Bands[0].Columns["produced"].MinValue = 0;
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["produced"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Activity_NK_Click));

            #endregion Column A

            #region Column B

            e.Layout.Bands[0].Columns["ef_value"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fB"];
            e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ef_value"].MinValue = 0;
            e.Layout.Bands[0].Columns["ef_value"].Tag = UltraUtilities.ColumnTag.ef_value;

            #endregion Column B

            #region Column C

            e.Layout.Bands[0].Columns["destruction"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fC"];
            e.Layout.Bands[0].Columns["destruction"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["destruction"].MinValue = 0;
            // Destruction and utilisation are fractions from 0 to 1. Example: A=1000, B=5, C=0.8,
            // D=0.5 gives 1000*5*(1-0.4)/10^6 = 0.003 Gg; with C=D=1 the emission is 0.
            e.Layout.Bands[0].Columns["destruction"].MaxValue = 1;
            e.Layout.Bands[0].Columns["destruction"].Tag = UltraUtilities.ColumnTag.ef_value;

            #endregion Column C

            #region Column D

            e.Layout.Bands[0].Columns["utilisation"].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fD"];
            e.Layout.Bands[0].Columns["utilisation"].CellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["utilisation"].MinValue = 0;
            e.Layout.Bands[0].Columns["utilisation"].MaxValue = 1;
            e.Layout.Bands[0].Columns["utilisation"].Tag = UltraUtilities.ColumnTag.ef_value;

            #endregion Column D

            #region Column E

            // Column em_gg
            UltraGridColumn c = e.Layout.Bands[0].Columns.Add("em_gg");
            c.RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[0].Groups["fE"];
            c.CellAppearance.BackColor = Color.LightGreen;
            c.CellAppearance.TextHAlign = HAlign.Center;
            // The division by 1000000 is the 10^6 shown in the fE caption.
            c.Formula = "([produced] * [ef_value] * (1 - [destruction] * [utilisation])) / 1000000";
            // The tag marks this as the total-emission column for UltraUtilities.
            c.Tag = UltraUtilities.ColumnTag.total_gg;

            #region NK для E
            // The emission NK button sits on the computed column and is handled by
            // grid_Emissions_NK_Click.
            UltraUtilities.AddNKButtonControl2Column(e.Layout.Bands[0].Columns["em_gg"], new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(grid_Emissions_NK_Click));

            #endregion NK для E

            #endregion Column E

            #endregion Колонки

            #region Создаём колонки документирования

            // The documentation action buttons are added as columns inside the fDoc group.
            UltraUtilities.CreateActionButtons(e.Layout.Bands[0].Columns, e.Layout.Bands[0].Groups["fDoc"]);

            #endregion Создаём колонки документирования

            // These columns are hidden but stay in the band, so grid_InitializeRow and the NK
            // handlers can still read a_nk and e_nk.
            e.Layout.Bands[0].Columns["documentation"].Hidden = true;
            e.Layout.Bands[0].Columns["a_nk"].Hidden = true;
            e.Layout.Bands[0].Columns["e_nk"].Hidden = true;

            #region Рассчитываем сумму по таблице

            // Footer sums for produced and em_gg; the "{0}" format shows the raw sum without extra
            // text.
            e.Layout.Bands[0].Summaries.Add("sum_produced", SummaryType.Sum, e.Layout.Bands[0].Columns["produced"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_produced"].DisplayFormat = "{0}";

            e.Layout.Bands[0].Summaries.Add("sum_em_gg", SummaryType.Sum, e.Layout.Bands[0].Columns["em_gg"], SummaryPosition.UseSummaryPositionColumn);
            e.Layout.Bands[0].Summaries["sum_em_gg"].DisplayFormat = "{0}";

            #endregion Рассчитываем сумму по таблице

            // Applies the base style with no change arguments; later scheme changes restyle it
            // through OnColorSchemeChanged.
            UltraUtilities.ApplyStyle2Grid(Grid, null);

            // Задаём высоту заголовка.
            e.Layout.Bands[0].Groups["colA"].RowLayoutGroupInfo.ActualLabelSize = new Size(0,100);
        }

        private void grid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Expects rows bound through DataRowView, so the grid must be bound to a DataTable or
            // DataView. The casts need a_nk and e_nk to hold strings; a DBNull value throws
            // InvalidCastException.
            UltraUtilities.SetNKAndErrorToRow(e.Row.Cells, ((DataRowView)e.Row.ListObject).Row, (string)e.Row.Cells["a_nk"].Value, (string)e.Row.Cells["e_nk"].Value);
        }

        private void grid_Activity_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // The activity handler gets both flag column names; the emission handler below gets
            // only e_nk.
            UltraUtilities.OnActivityNKClick(Grid.ActiveRow, "a_nk", "e_nk");
                        
            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
                // костыль для нормальной перерисовки ячейки, если не утй код то ячейка выглядит криво-косо
            }
        }
        private void grid_Emissions_NK_Click(object sender, EditorButtonEventArgs e)
        {
            // Only the emission flag column is passed for the E button.
            UltraUtilities.OnEmissionNKClick(Grid.ActiveRow, "e_nk");

            if (Grid.ActiveCell != null && Grid.ActiveCell.Activated)
            {
                Grid.ActiveCell.Activated = false;
                // костыль для нормальной перерисовки ячейки, если не утй код то ячейка выглядит криво-косо
            }
           
        }

        /// <summary>
        /// Runs whenever a cell loses focus and passes the current flag strings as text. ActiveRow
        /// must be set, or the Cells lookup throws.
        /// </summary>
        private void grid2B2_BeforeCellDeactivate(object sender, CancelEventArgs e)
        {
            // при выходе из редактирования строки, выставляем NK ~ A-NK == true && E-NK == false, E-NK == false ~ A-NK == false
            UltraUtilities.OnChangeCell(this.Grid.ActiveCell, Grid.ActiveRow.Cells["a_nk"].Value.ToString(), Grid.ActiveRow.Cells["e_nk"].Value.ToString());    
        }

        /// <summary>Устанавливает доступность полей и кнопок.</summary>
        /// <param name="enabled">Устанавливаемое состояние.</param>
        public void SetControls(bool enabled)
        {
            // Only the row-save button is affected; it is also hidden in the designer.
            btnRowSave.Enabled = enabled;
        }

        /// <summary>Перевод объекта через транслятор.</summary>
        private string getText(int id)
        {
            // Both overloads delegate to Data4UC, so they throw NullReferenceException until the
            // host assigns it.
            return Data4UC.getText(id);
        }

        /// <summary>Перевод имени контрола.</summary>
        private string getText(Control ctrl)
        {
            return Data4UC.getText(ctrl);
        }

        /// <summary>Обновление статических надписей.</summary>
        private void changeStaticTexts()
        {
            // Captions are looked up by control; legends get ": " appended and the delete button
            // gets "...".
            gbxWorksheet.Text = getText(gbxWorksheet);

            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            btnUncertainties.Text = getText(btnUncertainties);
            btnDelSelRows.Text = string.Format("{0}...", getText(btnDelSelRows));
            btnRowSave.Text = getText(btnRowSave);
            // The time-series button is translated by text id rather than by control.
            btnTSEntry.Text = getText(1242);
        }

        /// <summary>Обновление "динамических" надписей.</summary>
        private void changeDynamicTexts()
        {
            // The checks let this run before the grid has a layout or rows, for example on a
            // language change before data is loaded.
            if (Grid != null)
            {
                if (Grid.DisplayLayout != null && Grid.DisplayLayout.Bands != null && Grid.DisplayLayout.Bands.Count > 0
                    && Grid.DisplayLayout.Bands[0].Groups != null
                    && Grid.DisplayLayout.Bands[0].Groups.Count > 0)
                {
                    setGridHeaderTexts(Grid.DisplayLayout.Bands[0].Groups);
                }
                if (Grid.Rows != null && Grid.Rows.Count > 0)
                {
                    // Обновляем переведённое значение ячеек форматированного текста
                    Grid.Rows.Refresh(RefreshRow.ReloadData);
                }
            }
        }
        /// <summary>
        /// Sets the same legends as grid_InitializeLayout so both paths stay the same; the letter
        /// groups and the fE formula caption are not retranslated.
        /// </summary>
        private void setGridHeaderTexts(GroupsCollection gc)
        {
            gc["colA"].Header.Caption = LegendProduced; 
            gc["colB"].Header.Caption = LegendEmissionFactor; 
            gc["colC"].Header.Caption = LegendDestruction; 
            gc["colD"].Header.Caption = LegendUtilisation; 
            gc["colE"].Header.Caption = LegendN2OEmissionsGg;
        }

        /// <summary>
        /// Raised only from OnUCActivate in this control.
        /// </summary>
        public event EventHandler<GasArgs> SelectedGasChanged;

        private void raiseSelectedGasChanged(GasArgs e)
        {
            // The null check lets activation run when nothing is subscribed.
            if (SelectedGasChanged != null)
            {
                SelectedGasChanged(this, e);
            }
        }

        //Определяет Газ в этом рабочем листе как обьект
        public Gas SelectedGas
        {
            get
            {
                // A fresh lookup on each access, keyed by the "Formulae" field and the "N2O"
                // value; Data4UC and its MngGas must be set.
                return Data4UC.MngGas.GetItem("Formulae", "N2O");
            }
        }

        private void ucTP2B2_Load(object sender, EventArgs e)
        {
            // Only static texts are set here; grid legends are set in grid_InitializeLayout when
            // the grid builds its layout.
            changeStaticTexts();
        }

        private void btnTSEntry_Click(object sender, EventArgs e)
        {
            // Opens a modal dialog for this control and the shared current worksheet; ShowDialog
            // blocks until it closes.
            FormTimeseriesDataEntry form = new FormTimeseriesDataEntry(this, SharedItems.Instance.Worksheet);
            form.ShowDialog(this);
            // Reactivating re-raises SelectedGasChanged and refills the grid, so edits made in the
            // dialog appear.
            OnUCActivate();
        }
    }
}
