/*
 * Builds a per-year table of harvested wood product carbon by borrowing the accumulated wood
 * carbon series from the worksheet created under the name "worksheet_4A_hwp". The two-argument
 * FillWorksheetData fills a temporary table from that worksheet using the current country's waste
 * parameters, keys it by year, and copies each year's values into this worksheet's table.
 * InitializeIpccDataTable must run first, because the fill writes the columns it defines. All
 * other overrides do nothing or return empty results, so this worksheet stores, saves and computes
 * no emissions of its own.
 */
namespace PRILANIX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Xml;

    internal class ws3D1_V1B : AWorksheetExt
    {
        public ws3D1_V1B(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// The inventory initialization and copy hooks do nothing, so inventories carry no data for
        /// this worksheet.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            return;
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            return;
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            return;
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            return;
        }

        /// <summary>
        /// Rows are cleared before the columns are replaced. Every column except c_release is left
        /// DBNull unless the fill sets it, and c_release defaults to 0.0.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn("year", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("inflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("stock", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("stock_change", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("c_release", Type.GetType("System.Double"));
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// This overload does nothing. Rows come only from the overload that takes HWPParameters.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            return;
        }

        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        {
            ipccDataTable.Clear();

            ws4A_HWP ws4ahwp = WSManager.CreateWSByName("worksheet_4A_hwp") as ws4A_HWP;

            // If the worksheet name does not resolve to a ws4A_HWP, the table stays empty after
            // the Clear above.
            if (ws4ahwp == null) return;

            WasteParameterProvider wastePP = new WasteParameterProvider();
            WasteParameters wasteParams = wastePP.GetWasteParameters(ShrItems.Country.Code);

            IpccDataTable tempTable = new IpccDataTable(ws4ahwp.WorksheetName);
            ws4ahwp.InitializeIpccDataTable(tempTable);
            // An ArgumentOutOfRangeException from the fill is swallowed, so whatever rows were
            // written before it are still used.
            try
            {
                ws4ahwp.FillWorksheetData(tempTable, wasteParams);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            finally
            {
                // Setting year as the primary key in finally lets Rows.Find work below, even after
                // a swallowed exception.
                tempTable.PrimaryKey = new DataColumn[] { tempTable.Columns["year"] };
            }

            // 3.D.1 Harvested Wood Products must be filled and can be linked to the 4.A Forest Land worksheet.
            //       Only Carbon is relevant. Note units.
            for (short year = ShrItems.YearBaseKP; year <= ShrItems.YearEnd; year++)
            {
                DataRow row = ipccDataTable.NewRow();
                row["year"] = year;

                DataRow hwpRow = tempTable.Rows.Find(year);

                // A year with no source row gets only its year, plus the default c_release of 0.0.
                if (hwpRow == null)
                {
                    ipccDataTable.Rows.Add(row);
                }
                else
                {
                    // Example: wood_c_acc of 5000 kg this year and 5600 kg next year gives stock
                    // 5.0 Gg and stock_change 0.6 Gg. When no next-year row exists, stock_change
                    // and inflow stay DBNull.
                    DataRow nextHwpRow = tempTable.Rows.Find(year + 1);
                    row["stock"] = Utilities.Convert2DoubleOrDefault(hwpRow["wood_c_acc"], 0) / 1000.0; // Convert from kg to Gg
                    if (nextHwpRow != null)
                    {
                        row["stock_change"] = (Utilities.Convert2DoubleOrDefault(nextHwpRow["wood_c_acc"], 0) / 1000.0) - (double)row["stock"];
                    }
                    // inflow is copied from stock_change, so it is DBNull whenever stock_change
                    // was not set.
                    row["inflow"] = row["stock_change"];
                    ipccDataTable.Rows.Add(row);
                }
            }
            FillWorksheetRemark(ipccDataTable);
            // AcceptChanges leaves every added row in the Unchanged state.
            ipccDataTable.AcceptChanges();
        }

        protected override void AddRow(DataRow row)
        {
            return;
        }

        protected override void ModifyRow(DataRow row)
        {
            return;
        }

        protected override void DeleteRow(DataRow row)
        {
            return;
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            return;
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            return;
        }

        /// <summary>
        /// Always returns a zero emission in Gg for the given gas, whatever the year or codes.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            Emission totalEmission = new Emission(gasId, 0, "Gg");
            return totalEmission;
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must check for null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            return;
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            return;
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            return;
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            return;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            return;
        }
    }
}
