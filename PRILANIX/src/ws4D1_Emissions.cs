/*
 * Stores the CH4 emission rows of domestic wastewater in worksheet_4D1_Emissions. Each row points
 * at a region of worksheet_4D1_Tow through tow_id and at a treatment system of worksheet_4D1_EF
 * through ef_id. SQL_FROM joins the three tables, so every load, export, copy and sum reads the
 * region's TOW and the system's B0 * MCF at query time instead of storing them. ComputeEmissions
 * sums the formula per unit and notation key for one year and gas, and AddEmissions adds the
 * result in Gg to a summary row. Copy and XML import find regions and systems again by name, so
 * they depend on ws4D1_Tow and ws4D1_EF having run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.1 - methane emissions from domestic wastewater. Each row joins a region of
    /// ws4D1_Tow with a treatment system of ws4D1_EF: CH4 = Ui * Tij * EFj * (TOW - S) - R (kg
    /// CH4/yr), where Ui is the fraction of the population in the region, Tij the degree of use
    /// of the system, S the organics removed as sludge and R the methane recovered.
    /// </summary>
    class ws4D1_Emissions : AWorksheetExt
    {
        /// <summary>
        /// The INNER JOIN drops any emission row whose tow_id matches no region. The LEFT JOIN
        /// keeps rows without a system, with NULL in every f column.
        /// </summary>
        private const string SQL_FROM =
            "((worksheet_4D1_Emissions a INNER JOIN worksheet_4D1_Tow t ON a.tow_id = t.record_id) " +
            "LEFT JOIN worksheet_4D1_EF f ON a.ef_id = f.record_id)";

        public ws4D1_Emissions(string worksheetName, string xmlElementName)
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
        /// Copies the rows onto the regions and systems of the target inventory of the same names
        /// (copied by ws4D1_Tow and ws4D1_EF).
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // For each source row, the target tow_id is the lowest record_id of a target-inventory
            // region with the same country and region name, and ef_id is found the same way by
            // custom_name. With no match the subquery yields NULL, and a source row without a
            // system stays without one, since f.custom_name is NULL. The four arguments fill the
            // new inventory id, the two subquery inventories and the source filter, in that order.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_Emissions (inventory_id, country_code, ipcc_code, gas_id, tow_id, ef_id, Ui, Tij, sludge, recovery, documentation, a_nk, e_nk) " +
                "SELECT ?, a.country_code, a.ipcc_code, a.gas_id, " +
                "(SELECT MIN(t2.record_id) FROM worksheet_4D1_Tow t2 WHERE t2.inventory_id = ? AND t2.country_code = a.country_code AND t2.region = t.region), " +
                "(SELECT MIN(f2.record_id) FROM worksheet_4D1_EF f2 WHERE f2.inventory_id = ? AND f2.country_code = a.country_code AND f2.custom_name = f.custom_name), " +
                "a.Ui, a.Tij, a.sludge, a.recovery, a.documentation, a.a_nk, a.e_nk FROM " + SQL_FROM + " WHERE a.inventory_id = ?",
                targetInventory.InventoryId, targetInventory.InventoryId, targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // tow and ef are computed by FillWorksheetData and are not columns of
            // worksheet_4D1_Emissions. They are read-only and never written by AddRow or
            // ModifyRow.
            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "tow_id", typeof(int), "tow", typeof(double),
                "ef_id", typeof(int), "ef", typeof(double), "Ui", typeof(double), "Tij", typeof(double),
                "sludge", typeof(double), "recovery", typeof(double), "documentation", typeof(string),
                "a_nk", typeof(string), "e_nk", typeof(string));
            ipccDataTable.Columns["tow"].ReadOnly = true;
            ipccDataTable.Columns["ef"].ReadOnly = true;
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            ipccDataTable.Columns["e_nk"].DefaultValue = "";
            // The region is keyed by tow_id but shown by name, through a subquery that looks up
            // each row's region in worksheet_4D1_Tow.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(ipccDataTable.TableName, "tow_id", getText(1085), "tow_id")
            {
                Expression = "(SELECT cl.region FROM worksheet_4D1_Tow cl WHERE cl.record_id = " + ipccDataTable.TableName + ".tow_id)",
            });
            // The system is keyed by ef_id and shown by custom_name; a row without a system has no
            // name here.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(ipccDataTable.TableName, "ef_id", getText(1076), "ef_id")
            {
                Expression = "(SELECT cl.custom_name FROM worksheet_4D1_EF cl WHERE cl.record_id = " + ipccDataTable.TableName + ".ef_id)",
            });
            // Ui and Tij are activity data under a_nk, while sludge and recovery are of type Other
            // under e_nk. gas_id is not in the grid; AddRow sets it.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["Ui"], "Ui", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["Tij"], "Tij", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["sludge"], getText(1585), ParameterType.Other, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["recovery"], getText(1586), ParameterType.Other, "e_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // ws4D1_Tow.SQL_TOW is placed where worksheet_4D1_Tow carries the alias t. ef is NULL
            // when the row has no system, and ordering by region keeps each region's rows
            // together.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT a.record_id, a.tow_id, " + ws4D1_Tow.SQL_TOW + " AS tow, a.ef_id, (f.b0 * f.mcf) AS ef, a.Ui, a.Tij, " +
                "a.sludge, a.recovery, a.documentation, a.a_nk, a.e_nk FROM " + SQL_FROM + " " +
                "WHERE a.inventory_id = ? AND a.country_code = ? AND a.ipcc_code = ? ORDER BY t.region, a.record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            // Every new row is stored as CH4, which ComputeEmissions then filters on through
            // gas_id.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_Emissions (inventory_id, country_code, ipcc_code, gas_id, tow_id, ef_id, Ui, Tij, sludge, recovery, documentation, a_nk, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, (int)Gas.GasCode.CH4,
                row["tow_id"], row["ef_id"], row["Ui"], row["Tij"], row["sludge"], row["recovery"], row["documentation"],
                Convert.ToString(row["a_nk"]), Convert.ToString(row["e_nk"]));
            // Reading back the identity lets later edits and deletes find the row by record_id.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D1_Emissions");
        }

        protected override void ModifyRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D1_Emissions SET tow_id = ?, ef_id = ?, Ui = ?, Tij = ?, sludge = ?, recovery = ?, documentation = ?, a_nk = ?, e_nk = ? WHERE record_id = ?",
                row["tow_id"], row["ef_id"], row["Ui"], row["Tij"], row["sludge"], row["recovery"], row["documentation"],
                Convert.ToString(row["a_nk"]), Convert.ToString(row["e_nk"]), row["record_id"]);
        }

        protected override void DeleteRow(DataRow row)
        {
            // The Original version is needed because the row is already marked deleted.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D1_Emissions WHERE record_id = ?",
                row["record_id", DataRowVersion.Original]);
        }

        /// <summary>
        /// The regions of the inventory with their TOW, for the region drop down.
        /// </summary>
        public DataTable GetTowTable()
        {
            // Lists every region of the current inventory and country, whatever its IPCC code, in
            // record_id order. TOW is computed by the same SQL_TOW expression the grid uses.
            DataTable table = new DataTable("worksheet_4D1_Tow");
            SqlParams.AddColumns(table, "record_id", typeof(int), "region", typeof(string), "tow", typeof(double));
            SqlParams.Fill(CmdExecutor, CmdFactory, table,
                "SELECT t.record_id, t.region, " + ws4D1_Tow.SQL_TOW + " AS tow FROM worksheet_4D1_Tow t " +
                "WHERE t.inventory_id = ? AND t.country_code = ? ORDER BY t.record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
            return table;
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            // record_id is the value an emission row stores as ef_id, and ef is B0 * MCF.
            SqlParams.AddColumns(efTable, "record_id", typeof(int), "custom_name", typeof(string), "ef", typeof(double));
        }

        /// <summary>
        /// The treatment systems of the inventory (ws4D1_EF) with their EF.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            efTable.Clear();
            // Systems of the current inventory and country are listed for all IPCC codes; a system
            // with an empty B0 or MCF gets an empty ef.
            SqlParams.Fill(CmdExecutor, CmdFactory, efTable,
                "SELECT record_id, custom_name, (b0 * mcf) AS ef FROM worksheet_4D1_EF WHERE inventory_id = ? AND country_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            Emission em = null;
            // Each row contributes Ui * Tij * (B0 * MCF) * (TOW - sludge) - recovery, with an
            // empty Ui, Tij, sludge or recovery counted as 0. An empty B0 or MCF makes the term
            // NULL, which SUM skips, recovery included. For example, Ui = 0.3, Tij = 0.5, B0 =
            // 0.6, MCF = 0.8, TOW = 1,000,000 and sludge = 100,000 give 0.15 * 0.48 * 900,000 =
            // 64,800; less a recovery of 4,800 that is 60,000. Rows are chosen by their
            // inventory's year, not its id, and summed per em_unit_id and e_nk.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT SUM(IIf(IsNull(a.Ui), 0, a.Ui) * IIf(IsNull(a.Tij), 0, a.Tij) * (f.b0 * f.mcf) * (" + ws4D1_Tow.SQL_TOW +
                " - IIf(IsNull(a.sludge), 0, a.sludge)) - IIf(IsNull(a.recovery), 0, a.recovery)) AS emissions, c.em_unit_id, a.e_nk AS e_nk " +
                "FROM ((" + SQL_FROM + " INNER JOIN inventory b ON a.inventory_id = b.inventory_id) " +
                "INNER JOIN ipcc_gas_ass c ON (a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id)) " +
                "WHERE c.worksheet = ? AND a.country_code = ? AND a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") " +
                "AND b.[year] = ? AND a.gas_id = ? GROUP BY c.em_unit_id, a.e_nk",
                rd => { em += new Emission(gasId, rd); },
                WorksheetName, ShrItems.Country.Code, inventoryYear, gasId);
            // With no matching rows, em stays null and zero Gg is returned instead.
            return em ?? new Emission(gasId, 0.0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // The CH4 total is converted to Gg and added to row["em_ch4"], which must already hold
            // a double; a DBNull there fails the cast.
            row["em_ch4"] = (double)row["em_ch4"]
                + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.GasCode.CH4).ToGg().Value;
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
            // Regions and systems are exported by name instead of by id, so SaveXmlRecord can link
            // the record in another inventory. Rows without a region are not exported because of
            // the INNER JOIN.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT a.gas_id, t.region, f.custom_name, a.Ui, a.Tij, a.sludge, a.recovery, a.documentation, a.a_nk, a.e_nk FROM " + SQL_FROM +
                " WHERE a.inventory_id = ? AND a.country_code = ? AND a.ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        /// <summary>
        /// Adds the row of the record onto the region and the system of the same names.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Codes outside ipccList are skipped before handleIpccCode runs.
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            int inventoryId = ShrItems.CurrentInventory.InventoryId;
            // The INSERT ... SELECT adds one row for each region of the current inventory and
            // country with a matching name, so a record naming no existing region adds nothing.
            // ef_id is the lowest matching system id, or NULL. The seventeen arguments follow the
            // placeholders: four for keys and gas, three for the system lookup, seven values, then
            // three for the region filter. A null gas_id text becomes 0 through Convert.ToInt32,
            // and a non-numeric one throws.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_Emissions (inventory_id, country_code, ipcc_code, gas_id, tow_id, ef_id, Ui, Tij, sludge, recovery, documentation, a_nk, e_nk) " +
                "SELECT ?, ?, ?, ?, t.record_id, (SELECT MIN(f.record_id) FROM worksheet_4D1_EF f WHERE f.inventory_id = ? AND f.country_code = ? AND f.custom_name = ?), " +
                "?, ?, ?, ?, ?, ?, ? FROM worksheet_4D1_Tow t WHERE t.inventory_id = ? AND t.country_code = ? AND t.region = ?",
                inventoryId, ShrItems.Country.Code, ipccCode, Convert.ToInt32(WorksheetXml.Text(data, "gas_id")),
                inventoryId, ShrItems.Country.Code, WorksheetXml.Text(data, "custom_name"),
                WorksheetXml.Number(data, "Ui"), WorksheetXml.Number(data, "Tij"), WorksheetXml.Number(data, "sludge"),
                WorksheetXml.Number(data, "recovery"), WorksheetXml.Text(data, "documentation"),
                WorksheetXml.Text(data, "a_nk") ?? "", WorksheetXml.Text(data, "e_nk") ?? "",
                inventoryId, ShrItems.Country.Code, WorksheetXml.Text(data, "region"));
        }
    }
}
