/*
 * Keeps the domestic wastewater nitrogen rows of worksheet_4D1_eff1 for the current inventory and
 * country. The grid edits population, protein, the three F factors and N sludge. The same rows
 * also hold gas_id, ef_value, ww_plants and e_nk for the 4.D.1 emission-factor step. Inserts fix
 * gas_id to N2O and updates leave those four columns alone, so values set there survive edits
 * here. Copying, XML export and XML import carry every column, so one record holds both steps'
 * values. No emission, activity or emission factor is produced here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.1 - nitrogen in the effluent of domestic wastewater:
    /// N effluent = P * Protein * F_NPR * F_NON-CON * F_IND-COM - N_SLUDGE (kg N/yr). The rows
    /// are those of worksheet_4D1_eff1; ws4D1_eff2 adds the emission factor and computes the
    /// indirect N2O emissions from them.
    /// </summary>
    class ws4D1_eff1 : AWorksheetExt
    {
        /// <summary>
        /// This is a shared list of eight column names. AddRow, SaveXmlRecord and the copy put
        /// their ? markers or SELECT items in this same order, so a change here means changing
        /// those placeholders too.
        /// </summary>
        private const string COLUMNS = "population, protein, f_npr, f_noncon, f_indcom, n_sludge, documentation, a_nk";

        public ws4D1_eff1(string worksheetName, string xmlElementName)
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
        /// Copies the rows with the values that ws4D1_eff2 keeps in them.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // gas_id and the emission-factor columns are copied, but record_id isn't, so target
            // rows get new ids. The first ? is the target inventory id; the second selects the
            // source rows.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_eff1 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ", ef_value, ww_plants, e_nk) " +
                "SELECT ?, country_code, ipcc_code, gas_id, " + COLUMNS + ", ef_value, ww_plants, e_nk FROM worksheet_4D1_eff1 WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            // The name is set before the identifier is built, so the identifier on the next line
            // is always created for worksheet_4D1_eff1.
            ipccDataTable.TableName = "worksheet_4D1_eff1";
            // There is no name column, so the RowIndexer identifier type is used and no
            // row-identifier parameter is added.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "population", typeof(double),
                "protein", typeof(double), "f_npr", typeof(double), "f_noncon", typeof(double),
                "f_indcom", typeof(double), "n_sludge", typeof(double), "documentation", typeof(string), "a_nk", typeof(string));
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            // These are the defaults for a new row. P = 1,000,000 and protein 25 kg/person/yr give
            // 1,000,000 * 25 * 0.16 * 1.1 * 1.25 - 0 = 5,500,000 kg N/yr.
            ipccDataTable.Columns["f_npr"].DefaultValue = 0.16;
            ipccDataTable.Columns["f_noncon"].DefaultValue = 1.1;
            ipccDataTable.Columns["f_indcom"].DefaultValue = 1.25;
            ipccDataTable.Columns["n_sludge"].DefaultValue = 0.0;
            // Only population, protein and N sludge are time-series parameters; the three F
            // factors stay plain columns with the defaults above.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["population"], "Population (P)", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["protein"], "Protein (kg/person/yr)", ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["n_sludge"], "N sludge (kg N/yr)", ParameterType.Other, "a_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Selection is by inventory and country only, so rows of every ipcc_code of that
            // country are loaded, in record_id order.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, " + COLUMNS + " FROM worksheet_4D1_eff1 WHERE inventory_id = ? AND country_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);
        }

        /// <summary>
        /// Stores the row for N2O; its emission factor is set in ws4D1_eff2.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            // There are twelve ? markers, then the literals 0 and '' for ww_plants and e_nk.
            // ef_value isn't in the column list, so it gets whatever the table gives an omitted
            // column.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_eff1 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ", ww_plants, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, 0, '')",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, (int)Gas.GasCode.N2O,
                row["population"], row["protein"], row["f_npr"], row["f_noncon"], row["f_indcom"], row["n_sludge"],
                row["documentation"], Convert.ToString(row["a_nk"]));
            // The new id goes back into the row so ModifyRow and DeleteRow can find the record.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D1_eff1");
        }

        protected override void ModifyRow(DataRow row)
        {
            // gas_id, ef_value, ww_plants and e_nk aren't set, so the emission-factor values kept
            // in the row stay as they were.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D1_eff1 SET population = ?, protein = ?, f_npr = ?, f_noncon = ?, f_indcom = ?, n_sludge = ?, documentation = ?, a_nk = ? WHERE record_id = ?",
                row["population"], row["protein"], row["f_npr"], row["f_noncon"], row["f_indcom"], row["n_sludge"],
                row["documentation"], Convert.ToString(row["a_nk"]), row["record_id"]);
        }

        protected override void DeleteRow(DataRow row)
        {
            // The Original version is read because a deleted row's current values can't be. The
            // whole record goes, emission-factor values included.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D1_eff1 WHERE record_id = ?",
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
        /// The emissions are computed in ws4D1_eff2.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // 0 Gg, whatever the rows hold.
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
            // Unlike FillWorksheetData, this also filters by ipcc_code. It exports gas_id and the
            // emission-factor columns, so an import restores both steps.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT gas_id, " + COLUMNS + ", ef_value, ww_plants, e_nk FROM worksheet_4D1_eff1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // The fifteen values follow column order: codes, gas_id, the eight COLUMNS, then
            // ef_value, ww_plants and e_nk. Convert.ToInt32 gives 0 for a null gas_id text and
            // throws on non-numeric text. A missing a_nk or e_nk becomes an empty string.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_eff1 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ", ef_value, ww_plants, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, Convert.ToInt32(WorksheetXml.Text(data, "gas_id")),
                WorksheetXml.Number(data, "population"), WorksheetXml.Number(data, "protein"), WorksheetXml.Number(data, "f_npr"),
                WorksheetXml.Number(data, "f_noncon"), WorksheetXml.Number(data, "f_indcom"), WorksheetXml.Number(data, "n_sludge"),
                WorksheetXml.Text(data, "documentation"), WorksheetXml.Text(data, "a_nk") ?? "",
                WorksheetXml.Number(data, "ef_value"), WorksheetXml.Number(data, "ww_plants"), WorksheetXml.Text(data, "e_nk") ?? "");
        }
    }
}
