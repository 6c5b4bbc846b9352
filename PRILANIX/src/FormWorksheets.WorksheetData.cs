/*
 * Supplies data to worksheet UCs through IData4WorksheetUC and the related interfaces. The
 * FillData overloads bind a UC's grid to freshly loaded data from the shared util tables and load
 * the worksheet remark. They also refresh the time-series chart for the gas chosen in comGasWTS.
 * Other members fill fuel-type and fuel lists with category-specific filters, and hand out
 * emission-factor and subcategory tables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    ///
    /// Elements specific to the data source interfaces of the worksheet UCs
    ///
    public partial class FormWorksheets : System.Windows.Forms.Form, ITranslatable, IData4WorksheetUC, IData4ChartUC, IData43BMatrixUC, IData4UC, IUCWindowManager
    {
        #region IData4WorksheetUC implementation

        public delegate void dlgAppendData(params object[] data);

        public IpccCategory SelectedIPCCCategory
        {
            get { return ShrItems.IpccCategory; }
        }

        public string ConversionFactorType
        {
            get { return util.DataTable.ConversionFactorType; }
        }

        public Gas SelectedGas
        {
            get { return ShrItems.Gas; }
        }

        public ICodeListManager<Gas, short> MngGas { get; set; }

        public void ApplyStyle2Grid(object sender, AppPreferencesChangedEventArgs args)
        {
            UltraUtilities.ApplyStyle2Grid(sender, args);
        }

        public void SetFuelType(FuelType fuelType)
        {
            util.DataTable.FuelTypeId = fuelType.FuelTypeId;
        }

        public void FillData(IWorksheetUC uc)
        {
            try
            {
                if (uc == null || uc.Grid == null) return;

                // Clearing DataSource first makes the grid bind again to the newly filled data.
                // util.DataTable is the table InitializeDataTable_New set up for the selected tab.
                uc.Grid.DataSource = null;
                uc.Grid.DataSource = util.DataTable.FillData();
                txtWorksheetRemark.Text = util.DataTable.WorksheetRemark;

                // With no gas chosen yet, selecting the first one raises
                // comGasWTS_SelectedIndexChanged, which fills the series. Otherwise the series is
                // refilled here for the chosen gas. The chart is then bound again the same way as
                // the grid.
                if (comGasWTS.SelectedItem == null)
                    comGasWTS.SelectedIndex = 0;
                else
                    util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, (Gas)comGasWTS.SelectedItem);

                chartWorksheet.DataSource = null;
                chartWorksheet.DataSource = util.TimeSeriesTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(getText(143) + " " + getText(90) + " " + ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// For worksheets read through IWorksheet, the grid is left to the UC; only the remark and
        /// the chart are refreshed.
        /// </summary>
        public void FillData(IWorksheet iWS)
        {
            try
            {
                txtWorksheetRemark.Text = iWS.WorksheetRemark;

                if (comGasWTS.SelectedItem == null)
                    comGasWTS.SelectedIndex = 0;
                else
                    util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, (Gas)comGasWTS.SelectedItem);

                chartWorksheet.DataSource = null;
                chartWorksheet.DataSource = util.TimeSeriesTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(getText(143) + " " + getText(90) + " " + ex.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void FillData(I3BMatrixUC uc)
        {
            try
            {
                if (uc == null || uc.Grid == null) return;

                // The matrix table is created on first use and reused after that; Annual is passed
                // to its FillData.
                if (util.AFOLUMatrixDataTable == null)
                    util.AFOLUMatrixDataTable = new AFOLUMatrixDataTable();

                uc.Grid.DataSource = null;
                uc.Grid.DataSource = util.AFOLUMatrixDataTable.FillData(Annual);

                if (comGasWTS.SelectedItem == null)
                    comGasWTS.SelectedIndex = 0;
                else
                    util.TimeSeriesTable.FillData(ShrItems.IpccCategory.IpccCode, (Gas)comGasWTS.SelectedItem);

                chartWorksheet.DataSource = null;
                chartWorksheet.DataSource = util.TimeSeriesTable;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0} {1}", getText(1323), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void FillFuelTypes2BS(BindingSource bsFuelTypes)
        {
            // Rebuilds the list and keeps the previous selection when possible. Category 1.B.1.b
            // lists only the fuel type with id 2 and no ALL entry. Every other category lists all
            // types, plus FuelType.ALL at the end. If nothing is current after that, the last
            // entry is selected.
            FuelType current = bsFuelTypes.Current as FuelType;
            IList<FuelType> listFuelTypes = new List<FuelType>();
            bsFuelTypes.DataSource = null;

            Managers.MngFuelType.LoopAndExecute((FuelType ft) =>
            {
                if (ShrItems.IpccCategory.IpccCode == "1.B.1.b" && ft.FuelTypeId != 2) return;
                listFuelTypes.Add(ft);
            });

            if (ShrItems.IpccCategory.IpccCode != "1.B.1.b")
                listFuelTypes.Add(FuelType.ALL);

            bsFuelTypes.DataSource = listFuelTypes;
            if (listFuelTypes.Count > 0)
            {
                // keep previously selected fuel type, otherwise select the last one
                if (current != null)
                    bsFuelTypes.Position = bsFuelTypes.IndexOf(current);
                if (bsFuelTypes.Current == null)
                    bsFuelTypes.Position = bsFuelTypes.Count - 1;
            }
        }

        /// <summary>
        /// Recreates the Fuels value list from scratch and renames the grpFuel group after the fuel
        /// type. A FuelTypeId above zero keeps only fuels of that type; zero or less keeps all
        /// fuels. For 1.A.3.a.i and 1.A.3.a.ii at a tier id above 1, the fuels with ids 6 and 7 are
        /// left out.
        /// </summary>
        public void FillGridFuelList_MCa(FuelType fuelType, UltraGrid uGrid)
        {
            FuelType ft = fuelType;
            if (uGrid.DisplayLayout.Bands[0].Groups.Exists("grpFuel"))
                uGrid.DisplayLayout.Bands[0].Groups["grpFuel"].Header.Caption = ft.FuelTypeName;

            if (uGrid.DisplayLayout.ValueLists.Exists("Fuels"))
                uGrid.DisplayLayout.ValueLists.Remove("Fuels");

            uGrid.DisplayLayout.ValueLists.Add("Fuels");
            ValueList fuelList = uGrid.DisplayLayout.ValueLists["Fuels"];
            fuelList.DisplayStyle = ValueListDisplayStyle.DisplayTextAndPicture;
            fuelList.ValueListItems.Clear();

            Managers.MngFuel.LoopAndExecute((Fuel fuel) =>
            {
                if (ft.FuelTypeId > 0 && ft.FuelTypeId != fuel.FuelTypeId) return;

                if (ShrItems.IpccCategory.IpccCode == "1.A.3.a.i" || ShrItems.IpccCategory.IpccCode == "1.A.3.a.ii")
                {
                    if (ShrItems.IpccCategory.CurrentTier.Id > 1)
                    {
                        if (fuel.FuelId == 6 || fuel.FuelId == 7) return;
                    }
                }
                fuelList.ValueListItems.Add(fuel, fuel.FuelName);
            });
        }

        public IpccEfTable GetEFTable(CrateEFParams param)
        {
            return util.EFTable.FillEmissionFactors(param);
        }

        public IpccSubcategoryTable GetSubcategoryTable(string ipccCode)
        {
            // Builds a new subcategory table, stores it in scTable and returns its filled data.
            scTable = new IpccSubcategoryTable();
            scTable.Initialize();
            return scTable.FillData();
        }

        #endregion IData4WorksheetUC implementation
    }
}
