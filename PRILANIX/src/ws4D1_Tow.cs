/*
 * Keeps the per-region rows of domestic wastewater organics for the current inventory, country and
 * category in worksheet_4D1_Tow. It loads them into a grid table and writes each added, changed or
 * deleted grid row back with its own SQL statement. It also copies the rows to another inventory
 * and exports and imports them as XML. FillWorksheetData fills the columns that
 * InitializeIpccDataTable declares. The worksheet reports 0 Gg, no activity and no emission
 * factors; its rows are inputs that 4.D.1 emission rows refer to through tow_id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.1 - regions (or income groups) of the population and their total organics in
    /// domestic wastewater: TOW = P * BOD * 0.001 * I * 365 (kg BOD/yr), with BOD in g per person
    /// and day and I the correction factor for industrial BOD discharged in sewers. The emission
    /// rows of ws4D1_Emissions point at these rows.
    /// </summary>
    class ws4D1_Tow : AWorksheetExt
    {
        /// <summary>
        /// TOW of a row of worksheet_4D1_Tow aliased t.
        /// </summary>
        internal const string SQL_TOW = "(t.population * t.bod * 0.001 * t.i_factor * 365)";

        public ws4D1_Tow(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Nothing is set up for a new inventory; rows arrive through AddRow, the inventory copy
        /// and the XML import.
        /// </summary>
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
        /// Copies the regions; ws4D1_Emissions finds them in the target inventory by name.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // The first ? is the target id, selected as a constant into inventory_id, and the
            // second picks the source rows. Rows of every country and category are copied with
            // their codes kept. record_id is left out, so each copy gets a new id that old tow_id
            // values don't match.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_Tow (inventory_id, country_code, ipcc_code, region, population, bod, i_factor, documentation, a_nk) " +
                "SELECT ?, country_code, ipcc_code, region, population, bod, i_factor, documentation, a_nk FROM worksheet_4D1_Tow WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are dropped and the identifier and parameter lists rebuilt, so a
            // repeated call yields the same layout instead of duplicates.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "region", typeof(string),
                "population", typeof(double), "bod", typeof(double), "i_factor", typeof(double),
                "documentation", typeof(string), "a_nk", typeof(string));
            // An empty default keeps a_nk from being DBNull on new grid rows; AddRow and ModifyRow
            // still pass it through Convert.ToString, which turns DBNull into an empty string.
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            ipccDataTable.Columns["i_factor"].DefaultValue = 1.0;
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["region"], getText(1085)));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["population"], "Population (P)", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["bod"], "BOD (g/person/day)", ParameterType.Other, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["i_factor"], "I", ParameterType.Other, "a_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Only rows of the current inventory, country and selected category are loaded, in
            // record_id order.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, region, population, bod, i_factor, documentation, a_nk FROM worksheet_4D1_Tow " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_Tow (inventory_id, country_code, ipcc_code, region, population, bod, i_factor, documentation, a_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, row["region"],
                row["population"], row["bod"], row["i_factor"], row["documentation"], Convert.ToString(row["a_nk"]));
            // The identity is read after the insert and written into the row, so later ModifyRow
            // and DeleteRow calls can address the stored record.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D1_Tow");
        }

        protected override void ModifyRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D1_Tow SET region = ?, population = ?, bod = ?, i_factor = ?, documentation = ?, a_nk = ? WHERE record_id = ?",
                row["region"], row["population"], row["bod"], row["i_factor"], row["documentation"],
                Convert.ToString(row["a_nk"]), row["record_id"]);
        }

        /// <summary>
        /// Deletes the region with its emission rows.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // A deleted DataRow throws when its current values are read, so the id comes from the
            // Original version.
            object recordId = row["record_id", DataRowVersion.Original];
            // Emission rows go first, so no row of worksheet_4D1_Emissions is left with a tow_id
            // that no longer exists.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D1_Emissions WHERE tow_id = ?", recordId);
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D1_Tow WHERE record_id = ?", recordId);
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
        /// The emissions are computed in ws4D1_Emissions.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // 0 Gg in the requested gas, whatever the rows hold.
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
            // record_id isn't exported and no order is set; SaveXmlRecord gives each imported row
            // a new id.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT region, population, bod, i_factor, documentation, a_nk FROM worksheet_4D1_Tow " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            // Records of categories outside ipccList are skipped before handleIpccCode runs, so
            // the callback sees only imported codes.
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // The record goes into the current inventory and country, whatever they were in the
            // exported file; a missing a_nk is stored as an empty string.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_Tow (inventory_id, country_code, ipcc_code, region, population, bod, i_factor, documentation, a_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, WorksheetXml.Text(data, "region"),
                WorksheetXml.Number(data, "population"), WorksheetXml.Number(data, "bod"), WorksheetXml.Number(data, "i_factor"),
                WorksheetXml.Text(data, "documentation"), WorksheetXml.Text(data, "a_nk") ?? "");
        }
    }
}
