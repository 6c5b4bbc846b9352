/*
 * Keeps the rows of worksheet 4.C.2 step 1 in worksheet_4C2_1, keyed by inventory, country and
 * IPCC code. Each row holds a population, the fraction P_frac, the per-person waste MSW_P, the
 * burned fraction B_frac and a day count. InitializeIpccDataTable builds the grid columns and
 * parameters, and FillWorksheetData loads the rows of the current inventory, country and category.
 * AddRow, ModifyRow and DeleteRow write each grid change back by record_id, while the copy and XML
 * members carry the same columns to another inventory or file. The emission, activity and
 * uncertainty members give zero, empty or nothing, so the worksheet adds nothing to totals by
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.C.2 - amount of municipal solid waste open-burned:
    /// MSW_B = P * P_frac * MSW_P * B_frac * 365 * 10^-6 (Gg/yr), with MSW_P in kg per person and
    /// day. ws4C2_2 takes the sum of the rows as the activity of its AMW calculation type and
    /// computes the emissions.
    /// </summary>
    class ws4C2_1 : AWorksheetExt
    {
        public ws4C2_1(string worksheetName, string xmlElementName)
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

        /// <summary>
        /// Copies the rows.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies every row of the source inventory, for all countries and categories, under
            // the target inventory id. record_id is not in the column list, so the copies get new
            // ids from the table.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4C2_1 (inventory_id, country_code, ipcc_code, population, p_fract, msw_p, b_fract, [day], documentation, a_nk) " +
                "SELECT ?, country_code, ipcc_code, population, p_fract, msw_p, b_fract, [day], documentation, a_nk FROM worksheet_4C2_1 WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Clearing rows, columns, row identifier and parameters first lets the same table
            // object be set up again with nothing left over from an earlier setup. The columns
            // must exist before FillWorksheetData loads rows into them by name.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "population", typeof(double),
                "p_fract", typeof(double), "msw_p", typeof(double), "b_fract", typeof(double), "day", typeof(double),
                "documentation", typeof(string), "a_nk", typeof(string));
            // The empty default matches what AddRow and ModifyRow store: Convert.ToString turns a
            // DBNull notation key into an empty string, so a_nk is not written as NULL.
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            // New rows start at 365 days, the yearly factor of the formula. For example, P =
            // 1,000,000, P_frac = 0.5, MSW_P = 0.8, B_frac = 0.6 and 365 days give 87,600,000 kg,
            // which the 10^-6 factor turns into 87.6 Gg/yr.
            ipccDataTable.Columns["day"].DefaultValue = 365.0;
            // Only population is registered as activity data. The fractions and the per-person
            // rate are of type Other, all share the a_nk notation key, and day has no parameter
            // entry.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["population"], "Population (P)", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["p_fract"], "P frac", ParameterType.Other, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["msw_p"], "MSW P (kg/person/day)", ParameterType.Other, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["b_fract"], "B frac", ParameterType.Other, "a_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // The grid sees only the current inventory, country and category, in record_id order.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, population, p_fract, msw_p, b_fract, [day], documentation, a_nk FROM worksheet_4C2_1 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            // Inventory, country and category come from ShrItems because the grid row has no such
            // columns.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4C2_1 (inventory_id, country_code, ipcc_code, population, p_fract, msw_p, b_fract, [day], documentation, a_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, row["population"],
                row["p_fract"], row["msw_p"], row["b_fract"], row["day"], row["documentation"], Convert.ToString(row["a_nk"]));
            // Reading the new identity back into the row lets later ModifyRow and DeleteRow calls
            // find the record by record_id.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4C2_1");
        }

        protected override void ModifyRow(DataRow row)
        {
            // Only the value columns change; the row keeps its inventory, country and category.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4C2_1 SET population = ?, p_fract = ?, msw_p = ?, b_fract = ?, [day] = ?, documentation = ?, a_nk = ? WHERE record_id = ?",
                row["population"], row["p_fract"], row["msw_p"], row["b_fract"], row["day"], row["documentation"],
                Convert.ToString(row["a_nk"]), row["record_id"]);
        }

        protected override void DeleteRow(DataRow row)
        {
            // The Original version is read because a deleted DataRow throws on access to its
            // current values.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4C2_1 WHERE record_id = ?",
                row["record_id", DataRowVersion.Original]);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// The emissions of the burned waste are computed in ws4C2_2.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Zero Gg for any year, category list and gas.
            return new Emission(gasId, 0.0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Exports the rows of the given ipccCode, not those of the current category. record_id
            // goes into each record too, but SaveXmlRecord does not read it and inserts a new row
            // instead.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT record_id, population, p_fract, msw_p, b_fract, [day], documentation, a_nk FROM worksheet_4C2_1 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Records whose code is not in ipccList are skipped before handleIpccCode runs, so the
            // callback only sees accepted codes. Each accepted record is appended under the
            // current inventory and country, and a null a_nk is stored as an empty string.
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4C2_1 (inventory_id, country_code, ipcc_code, population, p_fract, msw_p, b_fract, [day], documentation, a_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, WorksheetXml.Number(data, "population"),
                WorksheetXml.Number(data, "p_fract"), WorksheetXml.Number(data, "msw_p"), WorksheetXml.Number(data, "b_fract"),
                WorksheetXml.Number(data, "day"), WorksheetXml.Text(data, "documentation"), WorksheetXml.Text(data, "a_nk") ?? "");
        }
    }
}
