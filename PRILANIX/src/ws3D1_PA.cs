/*
 * Builds a per-year table of total carbon stock and stock change by combining the outputs of two
 * other worksheets. FillWorksheetData gets ws3D1_V2A and ws3D1_V2B from WSManager and has each one
 * set up and fill its own table from the same HWPParameters. It then walks the V2A rows in order,
 * copying row type, time span and year, and adds V2B's stock and stock_change for the same year to
 * V2A's total_stock and total_sc. InitializeIpccDataTable must run first, because the fill writes
 * to the five columns it creates. Every other override is either empty or returns a fixed value.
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
    class ws3D1_PA : AWorksheetExt
    {
        public ws3D1_PA(string worksheetName, string xmlElementName)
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
            // Rows are cleared before columns, so the schema can be rebuilt on a table that
            // already holds data. Adding a column whose name already exists would throw instead.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn idColumn = null;

            // row_type receives RowType values copied from the V2A rows, so the column is declared
            // as System.Enum rather than as a concrete enum.
            idColumn = new DataColumn("row_type", Type.GetType("System.Enum"));
            ipccDataTable.Columns.Add(idColumn);

            idColumn = new DataColumn("tspan", Type.GetType("System.String"));
            ipccDataTable.Columns.Add(idColumn);

            idColumn = new DataColumn("year", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(idColumn);

            idColumn = new DataColumn("stock", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);

            idColumn = new DataColumn("stock_change", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(idColumn);
        }

        /// <summary>
        /// This override does nothing. The table is filled only through the overload that takes
        /// HWPParameters.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
        }

        public enum RowType { HistoryApprox, FAOSTAT }
        /// <summary>
        /// Both source tables are rebuilt on every call, so the result follows the current
        /// hwpParams and the shared ShrItems year range.
        /// </summary>
        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        {
            ipccDataTable.Clear();
            ws3D1_V2A wsv2a = WSManager.CreateWSByName("worksheet_3D1_v2a") as ws3D1_V2A;
            ws3D1_V2B wsv2b = WSManager.CreateWSByName("worksheet_3D1_v2b") as ws3D1_V2B;
            // If either worksheet cannot be created as the expected type, the method returns with
            // the target table cleared and empty.
            if (wsv2a == null || wsv2b == null) return;

            IpccDataTable dataV2A = new IpccDataTable(wsv2a.WorksheetName);
            IpccDataTable dataV2B = new IpccDataTable(wsv2b.WorksheetName);

            wsv2a.InitializeIpccDataTable(dataV2A);
            wsv2a.FillWorksheetData(dataV2A, hwpParams);

            wsv2b.InitializeIpccDataTable(dataV2B);
            wsv2b.FillWorksheetData(dataV2B, hwpParams);

            // Keying V2B on year turns Rows.Find below into a direct lookup. V2B has rows only for
            // the years it produced, so some V2A years find no match.
            dataV2B.PrimaryKey = new DataColumn[] { dataV2B.Columns["year"] };

            DataRow rowNew, rowV2b;

            foreach (DataRow rowV2a in dataV2A.Rows)
            {
                rowNew = ipccDataTable.NewRow();

                rowNew["row_type"] = rowV2a["row_type"];
                rowNew["tspan"] = rowV2a["tspan"];
                rowNew["year"] = rowV2a["year"];

                // V2A rows run in ascending year up to ShrItems.YearEnd + 1, so this break drops
                // only that last row. V2A computes no totals for that row, because it has no
                // following year.
                if ((short)rowNew["year"] > ShrItems.YearEnd)
                {
                    break;
                }

                // The values start from V2A's totals, with 0.0 passed as the fallback to
                // Convert2DoubleOrDefault.
                rowNew["stock"] = Utilities.Convert2DoubleOrDefault(rowV2a["total_stock"], 0.0);
                rowNew["stock_change"] = Utilities.Convert2DoubleOrDefault(rowV2a["total_sc"], 0.0);

                rowV2b = dataV2B.Rows.Find(rowNew["year"]);
                // When V2B has the same year, its values are added: for example, total_stock 120
                // plus a V2B stock of 3 gives 123. Years with no V2B row keep the V2A figures
                // alone.
                if (rowV2b != null)
                {
                    rowNew["stock"] = (double)rowNew["stock"] + Utilities.Convert2DoubleOrDefault(rowV2b["stock"], 0.0);
                    rowNew["stock_change"] = (double)rowNew["stock_change"] + Utilities.Convert2DoubleOrDefault(rowV2b["stock_change"], 0.0);
                }

                ipccDataTable.Rows.Add(rowNew);
            }

            // Remarks are added before AcceptChanges, so the new rows and any edits
            // FillWorksheetRemark makes are committed together.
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
            // Reports a zero emission in Gg for the requested gas, whatever the year or code list.
            return new Emission(gasId, 0, "Gg");
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Callers receive null here, not an empty list.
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
