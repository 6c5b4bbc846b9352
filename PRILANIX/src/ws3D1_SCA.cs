/*
 * Builds a per-year table of total carbon stock and stock change by adding the outputs of the
 * ws3D1_V1A and ws3D1_V1B worksheets. FillWorksheetData obtains both from WSManager and has each
 * initialize and fill its own table with the given HWPParameters. It then copies row type, time
 * span and year from each V1A row, and sums V1A's total_stock and total_sc with V1B's stock and
 * stock_change for the matching year. InitializeIpccDataTable must be called before the fill,
 * since the fill writes by column name into the columns it creates. All remaining overrides are
 * empty or return constant results.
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
    class ws3D1_SCA : AWorksheetExt
    {
        public ws3D1_SCA(string worksheetName, string xmlElementName)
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
            // Clearing the rows and then the columns lets the schema be rebuilt on a populated
            // table without duplicate-name errors.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn idColumn = null;

            // row_type holds whatever enum value the V1A row carries, so the column type is
            // System.Enum.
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
        /// This override is empty. Data arrives only through the overload that takes HWPParameters.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
        }

        public enum RowType { HistoryApprox, FAOSTAT }

        /// <summary>
        /// Both source worksheets are recomputed on each call, so results always reflect the
        /// hwpParams passed in and the current ShrItems years.
        /// </summary>
        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams)
        {
            ipccDataTable.Clear();
            ws3D1_V1A wsv1a = WSManager.CreateWSByName("worksheet_3D1_v1a") as ws3D1_V1A;
            ws3D1_V1B wsv1b = WSManager.CreateWSByName("worksheet_3D1_v1b") as ws3D1_V1B;
            // A worksheet that cannot be created as the expected type leaves this table cleared,
            // with no rows.
            if (wsv1a == null || wsv1b == null) return;

            IpccDataTable dataV1A = new IpccDataTable(wsv1a.WorksheetName);
            IpccDataTable dataV1B = new IpccDataTable(wsv1b.WorksheetName);

            wsv1a.InitializeIpccDataTable(dataV1A);
            wsv1a.FillWorksheetData(dataV1A, hwpParams);

            wsv1b.InitializeIpccDataTable(dataV1B);
            wsv1b.FillWorksheetData(dataV1B, hwpParams);

            // The year key makes Rows.Find a lookup by year. V1A years with no V1B row get no
            // addition.
            dataV1B.PrimaryKey = new DataColumn[] { dataV1B.Columns["year"] };

            DataRow rowNew, rowV1b;

            foreach (DataRow rowV1a in dataV1A.Rows)
            {
                rowNew = ipccDataTable.NewRow();

                rowNew["row_type"] = rowV1a["row_type"];
                rowNew["tspan"] = rowV1a["tspan"];
                rowNew["year"] = rowV1a["year"];

                // The loop ends at the first V1A row past ShrItems.YearEnd, and no rows after it
                // are read. This relies on V1A rows being in ascending year order.
                if ((short)rowNew["year"] > ShrItems.YearEnd)
                {
                    break;
                }

                // Starting values come from V1A's total_stock and total_sc, with 0.0 given as the
                // fallback to Convert2DoubleOrDefault.
                rowNew["stock"] = Utilities.Convert2DoubleOrDefault(rowV1a["total_stock"], 0.0);
                rowNew["stock_change"] = Utilities.Convert2DoubleOrDefault(rowV1a["total_sc"], 0.0);

                rowV1b = dataV1B.Rows.Find(rowNew["year"]);
                // A matching V1B row adds its stock and stock_change: for example, total_sc 4.5
                // plus a V1B stock_change of 0.5 gives 5.0.
                if (rowV1b != null)
                {
                    rowNew["stock"] = (double)rowNew["stock"] + Utilities.Convert2DoubleOrDefault(rowV1b["stock"], 0.0);
                    rowNew["stock_change"] = (double)rowNew["stock_change"] + Utilities.Convert2DoubleOrDefault(rowV1b["stock_change"], 0.0);
                }

                ipccDataTable.Rows.Add(rowNew);
            }

            // Remarks are written before AcceptChanges, so the added rows and the remark edits are
            // committed in one step.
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
            // Always returns a zero emission in Gg for the requested gas, whatever the year or
            // codes.
            return new Emission(gasId, 0, "Gg");
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Gives null rather than an empty list.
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
