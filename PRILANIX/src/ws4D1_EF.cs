/*
 * Holds the domestic wastewater treatment and discharge systems of an inventory in
 * worksheet_4D1_EF. Each system has a type, a name, a comment and the two factors B0 and MCF,
 * whose product is its emission factor. Grid edits go back to SQL by record_id, and rows of
 * worksheet_4D1_Emissions refer to a system through ef_id, so DeleteRow clears those references
 * before it removes the system. The EF table lists the defaults of default_4D_treatment under the
 * worksheet's own column names. Copy and XML import add systems with new ids, and emission rows
 * are matched to them afterwards by custom_name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.1 - treatment and discharge systems of domestic wastewater and their methane
    /// emission factor EF = B0 * MCF (kg CH4/kg BOD). The emission rows of ws4D1_Emissions point
    /// at these rows.
    /// </summary>
    class ws4D1_EF : AWorksheetExt
    {
        public ws4D1_EF(string worksheetName, string xmlElementName)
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
        /// Copies the systems; ws4D1_Emissions finds them in the target inventory by name.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // ws4D1_Emissions copies its rows by looking up systems of the same custom_name in the
            // target inventory. This copy therefore has to run before that one, or the looked-up
            // ef_id comes out NULL.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_EF (inventory_id, country_code, ipcc_code, system_type, custom_name, custom_comment, b0, mcf, documentation, e_nk) " +
                "SELECT ?, country_code, ipcc_code, system_type, custom_name, custom_comment, b0, mcf, documentation, e_nk FROM worksheet_4D1_EF WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "system_type", typeof(string),
                "custom_name", typeof(string), "custom_comment", typeof(string), "b0", typeof(double),
                "mcf", typeof(double), "documentation", typeof(string), "e_nk", typeof(string));
            ipccDataTable.Columns["e_nk"].DefaultValue = "";
            // With the default B0 of 0.6, an MCF of 0.8 gives EF = 0.6 * 0.8 = 0.48 kg CH4/kg BOD.
            ipccDataTable.Columns["b0"].DefaultValue = 0.6;
            // custom_name identifies a system. Where two systems share a name, the copy and import
            // of emission rows pick the one with the lowest record_id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["custom_name"], getText(1076)));
            // Both factors are emission-factor parameters sharing the e_nk key; system_type and
            // custom_comment are plain columns.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["b0"], "B0 (kg CH4/kg BOD)", ParameterType.EmissionFactor, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["mcf"], "MCF", ParameterType.EmissionFactor, "e_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Only systems of the current inventory, country and category are loaded, in record_id
            // order.
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, system_type, custom_name, custom_comment, b0, mcf, documentation, e_nk FROM worksheet_4D1_EF " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            // Inventory, country and category come from ShrItems, and the new identity is read
            // back so the row can later be updated or deleted by record_id.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_EF (inventory_id, country_code, ipcc_code, system_type, custom_name, custom_comment, b0, mcf, documentation, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, row["system_type"],
                row["custom_name"], row["custom_comment"], row["b0"], row["mcf"], row["documentation"], Convert.ToString(row["e_nk"]));
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D1_EF");
        }

        protected override void ModifyRow(DataRow row)
        {
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D1_EF SET system_type = ?, custom_name = ?, custom_comment = ?, b0 = ?, mcf = ?, documentation = ?, e_nk = ? WHERE record_id = ?",
                row["system_type"], row["custom_name"], row["custom_comment"], row["b0"], row["mcf"], row["documentation"],
                Convert.ToString(row["e_nk"]), row["record_id"]);
        }

        /// <summary>
        /// Deletes the system; the emission rows that used it lose their choice.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // The id is read from the Original version because the row is already marked deleted.
            // Emission rows pointing at it get ef_id NULL first, so none holds an id that no
            // longer exists. Through the LEFT JOIN of ws4D1_Emissions such a row is still shown,
            // with an empty EF, and its term drops out of the emission sum.
            object recordId = row["record_id", DataRowVersion.Original];
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE worksheet_4D1_Emissions SET ef_id = NULL WHERE ef_id = ?", recordId);
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D1_EF WHERE record_id = ?", recordId);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            SqlParams.AddColumns(efTable, "system_type", typeof(string), "custom_name", typeof(string),
                "custom_comment", typeof(string), "mcf", typeof(double));
        }

        /// <summary>
        /// The default MCF of the treatment and discharge systems (default_4D_treatment).
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // The aliases rename treatment_group, treatment_type and comment to system_type,
            // custom_name and custom_comment, the columns set up by InitializeEFTable.
            SqlParams.Fill(CmdExecutor, CmdFactory, efTable,
                "SELECT treatment_group AS system_type, treatment_type AS custom_name, comment AS custom_comment, mcf " +
                "FROM default_4D_treatment ORDER BY id");
        }

        /// <summary>
        /// The emissions are computed in ws4D1_Emissions.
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
            // record_id is left out of the export, so the import makes new rows. custom_name
            // travels with each record because imported emission rows find their system by that
            // name.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT system_type, custom_name, custom_comment, b0, mcf, documentation, e_nk FROM worksheet_4D1_EF " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Codes not in ipccList are skipped before the callback. An accepted system is
            // inserted under the current inventory and country, and it must be imported before the
            // emission records that name it, since their ef_id lookup only sees systems already in
            // the table.
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D1_EF (inventory_id, country_code, ipcc_code, system_type, custom_name, custom_comment, b0, mcf, documentation, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, WorksheetXml.Text(data, "system_type"),
                WorksheetXml.Text(data, "custom_name"), WorksheetXml.Text(data, "custom_comment"), WorksheetXml.Number(data, "b0"),
                WorksheetXml.Number(data, "mcf"), WorksheetXml.Text(data, "documentation"), WorksheetXml.Text(data, "e_nk") ?? "");
        }
    }
}
