/*
 * Holds the tier 2 rows for methane from industrial wastewater in worksheet_4D2_t2. Each row
 * covers one sector and treatment type and carries the country's TOW, sludge removed, recovered
 * methane and emission factor; grid rows are stored with gas_id CH4. Grid edits, inventory copy,
 * XML export and import all go straight to that table and name the data columns through the shared
 * COLUMNS text. ComputeEmissions sums the emissions in SQL for a year, country, gas and list of
 * IPCC codes. AddEmissions adds that result in Gg to the em_ch4 field of an aggregate row.
 * fillEFTable and GetTreatmentTypeTable supply the lists for the sector and treatment type
 * columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.2 - methane emissions from industrial wastewater, tier 2: one row per industry
    /// sector and treatment type with the country's own values:
    /// CH4 = (TOW - S) * EF - R (kg CH4/yr).
    /// </summary>
    class ws4D2_T2 : AWorksheetExt
    {
        /// <summary>
        /// The INSERTs and SELECTs here name these nine columns in this order, after record_id or
        /// after the four key columns. The values in AddRow and SaveXmlRecord must follow that
        /// order, 4 + 9 = 13 placeholders in all. A column added here needs a new ? and value in
        /// both. The UPDATE in ModifyRow spells out its columns and must be changed by hand.
        /// </summary>
        private const string COLUMNS = "sector, treatment_type, ef_value, tow, sludge_removed, recovered, documentation, a_nk, e_nk";

        public ws4D2_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// No rows or uncertainty data are created here or in the next two methods for a new
        /// inventory.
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

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // gas_id is copied with the rest, but record_id is not, so copies get new ids. The
            // first ? is the target inventory, the second the source.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_t2 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ") " +
                "SELECT ?, country_code, ipcc_code, gas_id, " + COLUMNS + " FROM worksheet_4D2_t2 WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Clearing rows, columns, the identifier and the parameter list first lets this run
            // again without doubling any column or parameter.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "sector", typeof(string),
                "treatment_type", typeof(string), "ef_value", typeof(double), "tow", typeof(double),
                "sludge_removed", typeof(double), "recovered", typeof(double), "documentation", typeof(string),
                "a_nk", typeof(string), "e_nk", typeof(string));
            // Both notation keys default to an empty string, which AddRow stores as is. The
            // numeric columns start as DBNull.
            ipccDataTable.Columns["a_nk"].DefaultValue = "";
            ipccDataTable.Columns["e_nk"].DefaultValue = "";
            // Sector and treatment type together identify a row. Text 1066 is the same caption
            // ws4D2_2 gives its treatment type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["sector"], getText(1069)));
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["treatment_type"], getText(1066)));
            // Only ef_value counts as the emission factor and only tow as activity data.
            // sludge_removed and recovered are marked Other. The factor, sludge and recovery take
            // their notation key from e_nk, while tow takes it from a_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["ef_value"], getText(NeutralTextId.EmissionFactor), ParameterType.EmissionFactor, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["tow"], getText(1073), ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["sludge_removed"], getText(1081), ParameterType.Other, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["recovered"], getText(1083), ParameterType.Other, "e_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Rows come sorted by sector and then treatment type, not by record_id.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, " + COLUMNS + " FROM worksheet_4D2_t2 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY sector, treatment_type",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            // Grid rows always get gas_id CH4. ComputeEmissions filters on gas_id, so only rows
            // with the requested gas are summed.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_t2 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ") " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, (int)Gas.GasCode.CH4,
                row["sector"], row["treatment_type"], row["ef_value"], row["tow"], row["sludge_removed"],
                row["recovered"], row["documentation"], Convert.ToString(row["a_nk"]), Convert.ToString(row["e_nk"]));
            // The id read after the INSERT becomes record_id, which ModifyRow and DeleteRow need
            // in their WHERE clause.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D2_t2");
        }

        protected override void ModifyRow(DataRow row)
        {
            // An edit leaves gas_id, category and inventory as they were.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D2_t2 SET sector = ?, treatment_type = ?, ef_value = ?, tow = ?, sludge_removed = ?, " +
                "recovered = ?, documentation = ?, a_nk = ?, e_nk = ? WHERE record_id = ?",
                row["sector"], row["treatment_type"], row["ef_value"], row["tow"], row["sludge_removed"],
                row["recovered"], row["documentation"], Convert.ToString(row["a_nk"]), Convert.ToString(row["e_nk"]), row["record_id"]);
        }

        protected override void DeleteRow(DataRow row)
        {
            // The Original version is needed because a deleted row's current values cannot be
            // read.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D2_t2 WHERE record_id = ?",
                row["record_id", DataRowVersion.Original]);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            SqlParams.AddColumns(efTable, "industry_type", typeof(string));
        }

        /// <summary>
        /// The industry types offered for the sector (default_4D2_industry).
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            efTable.Clear();
            // param is not used, so every call gives the whole list in id order.
            SqlParams.Fill(CmdExecutor, CmdFactory, efTable, "SELECT industry_type FROM default_4D2_industry ORDER BY id");
        }

        /// <summary>
        /// The treatment types offered for the rows, with their group and comment (default_4D_treatment).
        /// </summary>
        public DataTable GetTreatmentTypeTable()
        {
            // A new table is built and filled on every call, so the caller owns it and sees
            // default_4D_treatment as it is at that moment.
            DataTable table = new DataTable("default_4D_treatment");
            SqlParams.AddColumns(table, "group", typeof(string), "treatment_type", typeof(string), "comment", typeof(string));
            // group is bracketed because GROUP is an SQL keyword. The alias gives the column the
            // name the table was set up with.
            SqlParams.Fill(CmdExecutor, CmdFactory, table,
                "SELECT treatment_group AS [group], treatment_type, comment FROM default_4D_treatment ORDER BY id");
            return table;
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Stays null unless at least one result row comes back.
            Emission em = null;
            // IIf(IsNull(...)) makes each missing value count as zero, and the sum runs over every
            // matching row. For example, TOW 1000, sludge 100, EF 0.2 and recovered 50 give (1000
            // - 100) * 0.2 - 50 = 130. A row with no factor contributes only minus its recovery,
            // so a sum can be negative. The IPCC codes are built into the SQL text, not passed as
            // a parameter. One result row comes back per unit and notation key, and each is added
            // onto em.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT SUM((IIf(IsNull(a.tow), 0, a.tow) - IIf(IsNull(a.sludge_removed), 0, a.sludge_removed)) * IIf(IsNull(a.ef_value), 0, a.ef_value) " +
                "- IIf(IsNull(a.recovered), 0, a.recovered)) AS emissions, " +
                "c.em_unit_id, a.e_nk AS e_nk " +
                "FROM ((worksheet_4D2_t2 a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) " +
                "INNER JOIN ipcc_gas_ass c ON (a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id)) " +
                "WHERE c.worksheet = ? AND a.country_code = ? AND a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") " +
                "AND b.[year] = ? AND a.gas_id = ? GROUP BY c.em_unit_id, a.e_nk",
                rd => { em += new Emission(gasId, rd); },
                WorksheetName, ShrItems.Country.Code, inventoryYear, gasId);
            // With no matching row, the GROUP BY returns no result rows and the callback never
            // runs. em stays null, and a zero in Gg is returned instead.
            return em ?? new Emission(gasId, 0.0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // em_ch4 must already hold a double; DBNull there makes the cast throw
            // InvalidCastException. The CH4 total for this year's IPCC codes is added to it in Gg.
            row["em_ch4"] = (double)row["em_ch4"]
                + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.GasCode.CH4).ToGg().Value;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // No activities are listed and, below, no uncertainty rows are filled.
            return new List<Activity>();
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Unlike the grid query, the export carries gas_id and no record_id, and it has no
            // ORDER BY.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT gas_id, " + COLUMNS + " FROM worksheet_4D2_t2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // gas_id comes from the record. A null text converts to 0 and is stored as gas_id 0; a
            // non-numeric one throws FormatException. Null notation keys become empty strings, as
            // in AddRow.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_t2 (inventory_id, country_code, ipcc_code, gas_id, " + COLUMNS + ") " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, Convert.ToInt32(WorksheetXml.Text(data, "gas_id")),
                WorksheetXml.Text(data, "sector"), WorksheetXml.Text(data, "treatment_type"), WorksheetXml.Number(data, "ef_value"),
                WorksheetXml.Number(data, "tow"), WorksheetXml.Number(data, "sludge_removed"), WorksheetXml.Number(data, "recovered"),
                WorksheetXml.Text(data, "documentation"),
                WorksheetXml.Text(data, "a_nk") ?? "", WorksheetXml.Text(data, "e_nk") ?? "");
        }
    }
}
