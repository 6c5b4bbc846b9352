/*
 * Keeps the 4.D.2 industry sectors of the current inventory, country and category in
 * worksheet_4D2_1 and keeps the 4.D.2 emission worksheet in step with them. After a sector is
 * inserted, its new record_id goes to ws4D2_3 so an emission row is added. Deleting a sector asks
 * ws4D2_3 to drop that sector's rows before the sector row goes. An XML import records old-to-new
 * id pairs in IndustrySectorIdMapper. The EF table offers default wastewater and COD per industry
 * type from default_4D2_industry. The worksheet itself reports 0 Gg and no activity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.2 - industry sectors and their total organically degradable material in
    /// wastewater: TOW = P * W * COD (t product/yr * m3/t * kg COD/m3 = kg COD/yr). Each sector
    /// added here gets its emission row in ws4D2_3, which reads P, W and COD from this table.
    /// </summary>
    class ws4D2_1 : AWorksheetExt
    {
        public ws4D2_1(string worksheetName, string xmlElementName)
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
        /// Copies the sectors; ws4D2_3 finds them in the target inventory by name.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // record_id isn't copied, so target sectors get new ids. The first ? is the target
            // inventory id; the second picks the source rows, across all countries and categories.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_1 (inventory_id, country_code, ipcc_code, sector, product, ww_generated, cod, documentation, a_nk) " +
                "SELECT ?, country_code, ipcc_code, sector, product, ww_generated, cod, documentation, a_nk FROM worksheet_4D2_1 WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            // RowIdentifier is rebuilt on every call, like Parameters below, so a repeated call
            // doesn't stack duplicate parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "sector", typeof(string),
                "product", typeof(double), "ww_generated", typeof(double), "cod", typeof(double),
                "documentation", typeof(string), "a_nk", typeof(string));
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            // Sectors are told apart by their sector text.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["sector"], getText(1069)));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["product"], "Total industry product (P) (t/yr)", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["ww_generated"], "Wastewater generated (W) (m3/t)", ParameterType.Other, "a_nk"));
            // The three values multiply to TOW: P = 10,000 t/yr, W = 20 m3/t and COD = 3 kg COD/m3
            // give 10,000 * 20 * 3 = 600,000 kg COD/yr. Only P counts as activity data.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["cod"], "Chemical oxygen demand (COD) (kg COD/m3)", ParameterType.Other, "a_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Only the current inventory, country and category are loaded, in record_id order.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, sector, product, ww_generated, cod, documentation, a_nk FROM worksheet_4D2_1 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        /// <summary>
        /// Stores the sector and adds its emission row to 4.D.2.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_1 (inventory_id, country_code, ipcc_code, sector, product, ww_generated, cod, documentation, a_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, row["sector"],
                row["product"], row["ww_generated"], row["cod"], row["documentation"], Convert.ToString(row["a_nk"]));
            // The id must be in the row before the next step, which passes it on. The column is
            // typed int, so the (int) unboxing below works.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D2_1");
            // If no worksheet of that name is created, or it isn't a ws4D2_3, the sector is stored
            // without an emission row.
            ws4D2_3 emissions = WSManager.CreateWSByName("worksheet_4D2_3") as ws4D2_3;
            if (emissions != null)
                emissions.AddIndustrySector((int)row["record_id"]);
        }

        protected override void ModifyRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D2_1 SET sector = ?, product = ?, ww_generated = ?, cod = ?, documentation = ?, a_nk = ? WHERE record_id = ?",
                row["sector"], row["product"], row["ww_generated"], row["cod"], row["documentation"],
                Convert.ToString(row["a_nk"]), row["record_id"]);
        }

        /// <summary>
        /// Deletes the sector with its emission rows.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // The Original version is read because a deleted row's current values can't be.
            int recordId = Convert.ToInt32(row["record_id", DataRowVersion.Original]);
            // The emission side is handled before the sector row is deleted, so nothing there is
            // left pointing at a removed record_id. If the cast gives null, only the sector row is
            // deleted.
            ws4D2_3 emissions = WSManager.CreateWSByName("worksheet_4D2_3") as ws4D2_3;
            if (emissions != null)
                emissions.DeleteIndustrySector(recordId);
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D2_1 WHERE record_id = ?", recordId);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            // These columns hold default values per industry type to pick from, not per-sector
            // data.
            SqlParams.AddColumns(efTable, "industry_type", typeof(string), "ww_generated", typeof(double), "cod", typeof(double));
        }

        /// <summary>
        /// The industry types with their default wastewater generated and COD (default_4D2_industry).
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            efTable.Clear();
            // param isn't used: the same list of industry types is loaded in id order for every
            // request.
            SqlParams.Fill(CmdExecutor, CmdFactory, efTable, "SELECT industry_type, ww_generated, cod FROM default_4D2_industry ORDER BY id");
        }

        /// <summary>
        /// The emissions of the sectors are computed in ws4D2_3.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // 0 Gg, whatever the sectors hold.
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
            // record_id is exported so the import can pair each sector's old id with the id it
            // gets on insert.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT record_id, sector, product, ww_generated, cod, documentation, a_nk FROM worksheet_4D2_1 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        /// <summary>
        /// Adds the sector of the record and remembers its new id for the emission records.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // The sector goes into the current inventory and country; a missing a_nk becomes an
            // empty string.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_1 (inventory_id, country_code, ipcc_code, sector, product, ww_generated, cod, documentation, a_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, WorksheetXml.Text(data, "sector"),
                WorksheetXml.Number(data, "product"), WorksheetXml.Number(data, "ww_generated"), WorksheetXml.Number(data, "cod"),
                WorksheetXml.Text(data, "documentation"), WorksheetXml.Text(data, "a_nk") ?? "");
            // Identity is read only after the insert and only when ws4D2_3 is available. For
            // example, a record exported as 7 and stored as 42 sets IndustrySectorIdMapper[7] =
            // 42. A missing record_id text converts to key 0. If the cast gives null, no pair is
            // kept.
            ws4D2_3 emissions = WSManager.CreateWSByName("worksheet_4D2_3") as ws4D2_3;
            if (emissions != null)
                emissions.IndustrySectorIdMapper[Convert.ToInt32(WorksheetXml.Text(data, "record_id"))] =
                    SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D2_1");
        }
    }
}
