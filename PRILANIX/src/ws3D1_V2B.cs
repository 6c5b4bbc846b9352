/*
 * Produces a stock and stock change for each year from ShrItems.YearBaseKP to ShrItems.YearEnd. It
 * does this by scaling the accumulated wood carbon from the worksheet_4A_hwp table by a percentage
 * taken from production and flow data. FillWorksheetData builds three helper tables:
 * worksheet_4A_hwp filled with the country's WasteParameters, worksheet_3D1_data, and
 * worksheet_3D1_v3 filled with the same HWPParameters. It keys each of them by year and combines
 * their rows year by year. The result has no primary key; the combining worksheets set one on year
 * before looking rows up. InitializeIpccDataTable must be called first to create the columns the
 * fill writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    class ws3D1_V2B : AWorksheetExt
    {
        public ws3D1_V2B(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared before columns, so the schema can be rebuilt on a populated table
            // without duplicate column names.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn idColumn = null;
            idColumn = new DataColumn("year", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(idColumn);
            // percentage defaults to 1.0, and c_release defaults to 0.0. The fill never writes
            // c_release, so it always keeps that default.
            idColumn = new DataColumn("percentage", Type.GetType("System.Double"));
            idColumn.DefaultValue = 1.0;
            ipccDataTable.Columns.Add(idColumn);
            idColumn = new DataColumn("inflow", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            idColumn = new DataColumn("stock", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            idColumn = new DataColumn("stock_change", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
            idColumn = new DataColumn("c_release", Type.GetType("System.Double"));
            idColumn.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(idColumn);
        }

        /// <summary>
        /// This override is empty. Rows come only from the overload that takes HWPParameters.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
        }

        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        {
            // The table is cleared first, so a helper worksheet that cannot be created leaves it
            // empty rather than holding old rows.
            ipccDataTable.Clear();
            ws4A_HWP ws4A = WSManager.CreateWSByName("worksheet_4A_hwp") as ws4A_HWP;
            if (ws4A == null) return;
            ws3D1_Data ws3d1Data = WSManager.CreateWSByName("worksheet_3D1_data") as ws3D1_Data;
            if (ws3d1Data == null) return;
            ws3D1_V3 ws3D1V3 = WSManager.CreateWSByName("worksheet_3D1_v3") as ws3D1_V3;
            if (ws3D1V3 == null) return;

            WasteParameterProvider wpp = new WasteParameterProvider();
            WasteParameters wp = wpp.GetWasteParameters(ShrItems.Country.Code);

            IpccDataTable dataTable4A = new IpccDataTable(ws4A.WorksheetName);
            ws4A.InitializeIpccDataTable(dataTable4A);
            // An ArgumentOutOfRangeException from the 4A fill is swallowed. Whatever rows the
            // table holds at that point are used, and any other year is treated as having no 4A
            // row.
            try
            {
                ws4A.FillWorksheetData(dataTable4A, wp);
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            finally
            {
                // The key is set in finally, so year lookups on the 4A table still work after the
                // exception.
                dataTable4A.PrimaryKey = new DataColumn[] { dataTable4A.Columns["year"] };
            }
            IpccDataTable tableData = new IpccDataTable(ws3d1Data.WorksheetName);
            ws3d1Data.InitializeIpccDataTable(tableData);
            ws3d1Data.FillIpccDataTable(tableData);
            
            // The data and V3 tables are both keyed on hwp_year, and the loop year is matched
            // against that key.
            tableData.PrimaryKey = new DataColumn[] { tableData.Columns["hwp_year"] };
            IpccDataTable tableV3 = new IpccDataTable(ws3D1V3.WorksheetName);
            ws3D1V3.InitializeIpccDataTable(tableV3);
            ws3D1V3.FillWorksheetData(tableV3, hwpParams);
            tableV3.PrimaryKey = new DataColumn[] { tableV3.Columns["hwp_year"] };

            for (short year = ShrItems.YearBaseKP; year <= ShrItems.YearEnd; year++)
            {
                DataRow row = ipccDataTable.NewRow();
                row["year"] = year;
                DataRow tableV3Row = tableV3.Rows.Find(year);
                // A year missing from either the V3 table or the data table is skipped and gets no
                // row at all.
                if (tableV3Row == null)
                    continue;
                DataRow tableDataRow = tableData.Rows.Find(year);
                if (tableDataRow == null)
                    continue;
                // normSum adds the converted ir production and imports to the six V3 flows.
                double indRWSum = (hwpParams.CFSawnwood*hwpParams.CFBark/1000000.0)*(Utilities.Convert2DoubleOrDefault(tableDataRow["ir_prod"], 0.0) + Utilities.Convert2DoubleOrDefault(tableDataRow["ir_imp"], 0.0));
                    
                double normSum = indRWSum + Utilities.Convert2DoubleOrDefault(tableV3Row["chips_flow"], 0.0) + Utilities.Convert2DoubleOrDefault(tableV3Row["res_flow"], 0.0) +
                                    Utilities.Convert2DoubleOrDefault(tableV3Row["sw_flow"], 0.0) + Utilities.Convert2DoubleOrDefault(tableV3Row["wbp_flow"], 0.0) +
                                    Utilities.Convert2DoubleOrDefault(tableV3Row["pp_flow"], 0.0)+Utilities.Convert2DoubleOrDefault(tableV3Row["wp_flow"], 0.0);
                if (normSum != 0)
                {
                    // Subtracting imports and flows from normSum leaves only the ir_prod term, so
                    // percentage equals (CFSawnwood × CFBark / 1,000,000 × ir_prod) / normSum. For
                    // example, a converted ir_prod of 6, ir_imp of 1 and flows of 3 give 1 − 4/10
                    // = 0.6. A zero normSum keeps the 1.0 default.
                    row["percentage"] = 1.0 - (hwpParams.CFSawnwood * hwpParams.CFBark / 1000000.0 * Utilities.Convert2DoubleOrDefault(tableDataRow["ir_imp"], 0.0) + Utilities.Convert2DoubleOrDefault(tableV3Row["chips_flow"], 0.0) + 
                        Utilities.Convert2DoubleOrDefault(tableV3Row["res_flow"], 0.0) + 
                        Utilities.Convert2DoubleOrDefault(tableV3Row["sw_flow"], 0.0) + 
                        Utilities.Convert2DoubleOrDefault(tableV3Row["wbp_flow"], 0.0)+
                        Utilities.Convert2DoubleOrDefault(tableV3Row["pp_flow"], 0.0)+
                        Utilities.Convert2DoubleOrDefault(tableV3Row["wp_flow"], 0.0)) / normSum;
                }   
                

                DataRow table4ArowPrevious = dataTable4A.Rows.Find(year);
                // Without a 4A row, the year is still added, with only year, percentage and
                // c_release set.
                if (table4ArowPrevious == null)
                {
                    ipccDataTable.Rows.Add(row);
                    continue;
                }
                DataRow table4ArowNext = dataTable4A.Rows.Find(year + 1);
                // Stock is percentage × wood_c_acc / 1000. Stock change uses the next year's
                // wood_c_acc: values of 5000 and 5200 with a percentage of 0.6 give a stock of 3.0
                // and a change of 0.12.
                row["stock"] = (double)row["percentage"] * Utilities.Convert2DoubleOrDefault(table4ArowPrevious["wood_c_acc"], 0.0) / 1000.0;
                if (table4ArowNext != null)
                {
                    row["stock_change"] = (double)row["percentage"] * (Utilities.Convert2DoubleOrDefault(table4ArowNext["wood_c_acc"], 0.0) / 1000.0 - Utilities.Convert2DoubleOrDefault(table4ArowPrevious["wood_c_acc"], 0.0) / 1000.0);
                }
                // inflow copies stock change, so it stays DBNull when there is no next-year 4A
                // row.
                row["inflow"] = row["stock_change"];
                ipccDataTable.Rows.Add(row);
            }

            // Remarks are added before AcceptChanges, so all added rows and any edits from
            // FillWorksheetRemark are committed together.
            FillWorksheetRemark(ipccDataTable);
            ipccDataTable.AcceptChanges();
        }

        protected override void AddRow(DataRow row)
        {
        }

        protected override void ModifyRow(DataRow row)
        {
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Returns a zero emission in Gg for the requested gas, whatever the year or codes.
            return new Emission(gasId, 0, "Gg");
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Callers receive null rather than an empty list.
            return null;
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
    }
}
