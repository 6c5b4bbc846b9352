/*
 * Keeps tier 2 CH4 rows for domestic wastewater in worksheet_4D1_t2, one per income group and
 * treatment type. Each row stores its own Ui, Tij, emission factor, TOW, sludge and recovery, with
 * no link to other worksheets. COLUMNS lists the shared value columns once for the copy, load,
 * insert and export statements, while ModifyRow names them one by one. Grid edits are written back
 * by record_id, ComputeEmissions sums the formula per unit and notation key for one year and gas,
 * and AddEmissions adds that sum in Gg to a summary row. The EF table offers only treatment names;
 * the factor itself is entered in ef_value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.1 - methane emissions from domestic wastewater, tier 2: one row per income
    /// group and treatment or discharge pathway with the country's own values:
    /// CH4 = Ui * Tij * EFj * (TOW - S) - R (kg CH4/yr).
    /// </summary>
    class ws4D1_T2 : AWorksheetExt
    {
        /// <summary>
        /// AddRow and SaveXmlRecord bind values to these names by position, so the eleven names
        /// must stay in the order their arguments are passed. With the four key columns in front,
        /// that makes fifteen placeholders.
        /// </summary>
        private const string COLUMNS = "income_group, treatment_type, Ui, Tij, ef_value, tow, sludge, recovery, documentation, a_nk, e_nk";

        public ws4D1_T2(string worksheetName, string xmlElementName)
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
            // Copies every row of the source inventory, gas and values included, under the target
            // inventory id; record_id is not copied.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_t2 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ") " +
                "SELECT ?, country_code, ipcc_code, gas_id, " + COLUMNS + " FROM worksheet_4D1_t2 WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // inventory_id, ipcc_code and gas_id are loaded into the grid but never written back
            // by AddRow or ModifyRow.
            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "inventory_id", typeof(int), "ipcc_code", typeof(string),
                "gas_id", typeof(int), "income_group", typeof(string), "treatment_type", typeof(string),
                "Ui", typeof(double), "Tij", typeof(double), "ef_value", typeof(double), "tow", typeof(double),
                "sludge", typeof(double), "recovery", typeof(double), "documentation", typeof(string),
                "a_nk", typeof(string), "e_nk", typeof(string));
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            ipccDataTable.Columns["e_nk"].DefaultValue = "";
            // A row is identified by its income group and treatment type together.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["income_group"], getText(1085)));
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["treatment_type"], getText(1086)));
            // Ui, Tij and TOW are activity data under a_nk, ef_value is the emission factor under
            // e_nk, and sludge and recovery are of type Other under e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["Ui"], getText(1087), ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["Tij"], getText(1088), ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["ef_value"], getText(NeutralTextId.EmissionFactor), ParameterType.EmissionFactor, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["tow"], getText(1063), ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["sludge"], getText(1585), ParameterType.Other, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["recovery"], getText(1586), ParameterType.Other, "e_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Rows come back sorted by income group and treatment type, so a row added at the end
            // moves to its sorted place on the next load.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, inventory_id, ipcc_code, gas_id, " + COLUMNS + " FROM worksheet_4D1_t2 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY income_group, treatment_type",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            // Every new row is stored as CH4, and the values bind in the order of COLUMNS.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_t2 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ") " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, (int)Gas.GasCode.CH4,
                row["income_group"], row["treatment_type"], row["Ui"], row["Tij"], row["ef_value"], row["tow"], row["sludge"],
                row["recovery"], row["documentation"], Convert.ToString(row["a_nk"]), Convert.ToString(row["e_nk"]));
            // Reading back the identity lets later edits and deletes find the row by record_id.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D1_t2");
        }

        protected override void ModifyRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D1_t2 SET income_group = ?, treatment_type = ?, Ui = ?, Tij = ?, ef_value = ?, tow = ?, sludge = ?, " +
                "recovery = ?, documentation = ?, a_nk = ?, e_nk = ? WHERE record_id = ?",
                row["income_group"], row["treatment_type"], row["Ui"], row["Tij"], row["ef_value"], row["tow"], row["sludge"],
                row["recovery"], row["documentation"], Convert.ToString(row["a_nk"]), Convert.ToString(row["e_nk"]), row["record_id"]);
        }

        protected override void DeleteRow(DataRow row)
        {
            // The Original version is read because the row is already marked deleted.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D1_t2 WHERE record_id = ?",
                row["record_id", DataRowVersion.Original]);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            SqlParams.AddColumns(efTable, "system_type", typeof(string), "custom_name", typeof(string), "custom_comment", typeof(string));
        }

        /// <summary>
        /// The treatment and discharge systems offered for the rows (default_4D_treatment).
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            efTable.Clear();
            // Gives the names and comments of the systems but no MCF, unlike the EF table of
            // ws4D1_EF.
            SqlParams.Fill(CmdExecutor, CmdFactory, efTable,
                "SELECT treatment_group AS system_type, treatment_type AS custom_name, comment AS custom_comment FROM default_4D_treatment ORDER BY id");
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            Emission em = null;
            // Unlike ws4D1_Emissions, every input is wrapped in IIf, so an empty factor counts as
            // 0 and that row then adds only minus its recovery. For example, Ui = 0.2, Tij = 0.4,
            // ef_value = 0.3, TOW = 500,000, sludge = 50,000 and recovery = 1,000 give 0.024 *
            // 450,000 - 1,000 = 9,800. Rows are chosen by their inventory's year, the worksheet
            // name in ipcc_gas_ass and the gas, and are grouped per em_unit_id and e_nk.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT SUM(IIf(IsNull(a.Ui), 0, a.Ui) * IIf(IsNull(a.Tij), 0, a.Tij) * IIf(IsNull(a.ef_value), 0, a.ef_value) * " +
                "(IIf(IsNull(a.tow), 0, a.tow) - IIf(IsNull(a.sludge), 0, a.sludge)) - IIf(IsNull(a.recovery), 0, a.recovery)) AS emissions, " +
                "c.em_unit_id, a.e_nk AS e_nk " +
                "FROM ((worksheet_4D1_t2 a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) " +
                "INNER JOIN ipcc_gas_ass c ON (a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id)) " +
                "WHERE c.worksheet = ? AND a.country_code = ? AND a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") " +
                "AND b.[year] = ? AND a.gas_id = ? GROUP BY c.em_unit_id, a.e_nk",
                rd => { em += new Emission(gasId, rd); },
                WorksheetName, ShrItems.Country.Code, inventoryYear, gasId);
            // With no matching rows, em stays null and zero Gg is returned.
            return em ?? new Emission(gasId, 0.0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // row["em_ch4"] must already hold a double, since the cast fails on DBNull; the tier 2
            // CH4 in Gg is added to it.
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
            // record_id is not exported, so the import creates new rows. There is no ORDER BY, so
            // records come out in whatever order the database returns.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT gas_id, " + COLUMNS + " FROM worksheet_4D1_t2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Codes outside ipccList are skipped before handleIpccCode runs. Accepted records are
            // appended, never merged with existing rows. A null gas_id text becomes 0, and a
            // non-numeric one throws.
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_t2 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ") " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, Convert.ToInt32(WorksheetXml.Text(data, "gas_id")),
                WorksheetXml.Text(data, "income_group"), WorksheetXml.Text(data, "treatment_type"), WorksheetXml.Number(data, "Ui"),
                WorksheetXml.Number(data, "Tij"), WorksheetXml.Number(data, "ef_value"), WorksheetXml.Number(data, "tow"),
                WorksheetXml.Number(data, "sludge"), WorksheetXml.Number(data, "recovery"), WorksheetXml.Text(data, "documentation"),
                WorksheetXml.Text(data, "a_nk") ?? "", WorksheetXml.Text(data, "e_nk") ?? "");
        }
    }
}
