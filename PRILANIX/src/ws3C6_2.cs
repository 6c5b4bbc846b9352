/*
 * Shows managed manure nitrogen per manure management system, reusing the row sync, joins,
 * excretion expression and XML helpers of ws3C6_1. The nitrogen loss, manure fraction, bedding and
 * animal count are read from the 3.A system rows on each fill and are not stored here; only
 * notation keys and documentation are saved per row. No emissions come from this sheet:
 * ComputeEmissions returns zero, AddEmissions changes nothing and the EF table has no columns. The
 * defaults offered are nitrogen losses per livestock category and system. Export and import carry
 * the keys and documentation, mapped through w3A_mms_import like the base sheet.
 */
using System;
using System.Collections;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Managed manure nitrogen available per manure management system (3.C.6): the nitrogen
    /// excreted in the system less the share lost in it, plus the nitrogen of the bedding. The
    /// values come from the 3.A calculations; the user keeps notation keys and documentation per
    /// row. The rows are kept like those of ws3C6_1 (worksheet_3C6_2.actvt_data_id).
    /// </summary>
    internal class ws3C6_2 : ws3C6_1
    {
        /// <summary>
        /// Passes both names to ws3C6_1 unchanged.
        /// </summary>
        public ws3C6_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Unlike the base, no parameters are added after clearing, so no column of this table is
        /// registered as a timeseries parameter.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            ipccDataTable.TableName = WorksheetName;
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // emission_factor_abbr is never filled by FillWorksheetData and has no default, so it
            // stays null; the default system id is named mms_default_id here.
            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "gas_id", typeof(int), "ipcc_code", typeof(string),
                "country_code", typeof(string), "region_name", typeof(string), "custom_mms_id", typeof(int),
                "mms_default_id", typeof(int), "custom_mms_name", typeof(string), "livestock_id", typeof(int),
                "livestock_category_id", typeof(int), "livestock_category_name", typeof(string),
                "livestock_name", typeof(string), "nitrogen_excretion", typeof(double),
                "nitrogen_lost_in_mms", typeof(double), "livestock_amount", typeof(int),
                "nitrogen_fraction", typeof(double), "nitrogen_bedding", typeof(double),
                "emission_factor_abbr", typeof(string), "q_nk", typeof(string), "e_nk", typeof(string),
                "documentation", typeof(string));
            ipccDataTable.Columns["q_nk"].DefaultValue = "";
            ipccDataTable.Columns["e_nk"].DefaultValue = "";
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Uses the base sync against this sheet's own table, so its rows follow the same
            // system rows.
            CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code,
                ShrItems.IpccCategory.IpccCode, (int)Gas.GasCode.N2O);
            ipccDataTable.Clear();
            // nitrogen_fraction here is the system's fract_manure, not a stored user value;
            // fract_loss and n_bedding_ms are read without IIF, so they stay null when unset.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT w.record_id, w.gas_id, w.ipcc_code, w.country_code, c_r.custom_region AS region_name, " +
                 "w_m.custom_mms_id, cmms.default_id AS mms_default_id, cmms.system AS custom_mms_name, w_a.livestock_id, " +
                 "l.livestock_category_id, lc.category_name AS livestock_category_name, lt.livestock_type AS livestock_name, " +
                 SQL_NITROGEN_EXCRETION + " AS nitrogen_excretion, w_m.fract_loss AS nitrogen_lost_in_mms, " +
                 "w_a.livestock_amount, w_m.fract_manure AS nitrogen_fraction, w_m.n_bedding_ms AS nitrogen_bedding, " +
                 "w.q_nk, w.e_nk, w.documentation " +
                 "FROM " + string.Format(SQL_JOINS, "(" + WorksheetName) + " INNER JOIN cl_livestock_category lc ON lc.id = l.livestock_category_id) " +
                 "WHERE w.inventory_id = ? AND w.country_code = ? AND w.ipcc_code = ? ORDER BY c_r.custom_region, lt.livestock_type, cmms.system",
                rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    // Only columns named in the SELECT list are copied; emission_factor_abbr is
                    // left unset.
                    foreach (DataColumn column in ipccDataTable.Columns)
                        if (column.ColumnName != "emission_factor_abbr")
                            row[column] = rd[column.ColumnName];
                    ipccDataTable.Rows.Add(row);
                },
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        /// <summary>
        /// Only the notation keys and documentation belong to this sheet; the nitrogen values stay
        /// in the 3.A tables.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            // Convert.ToString turns a DBNull key into "".
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE " + WorksheetName + " SET q_nk = ?, e_nk = ?, documentation = ? WHERE record_id = ?",
                Convert.ToString(row["q_nk"]), Convert.ToString(row["e_nk"]), row["documentation"], row["record_id"]);
        }

        /// <summary>
        /// Column order must match the positional values added by fillNitrogenFractionTable below.
        /// </summary>
        public override void InitializeNitrogenFractionTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();
            SqlParams.AddColumns(table, "gas_id", typeof(int), "mms_default_id", typeof(int), "livestock_category_id", typeof(int),
                "custom_mms", typeof(string), "value", typeof(double), "range", typeof(string), "remark", typeof(string));
        }

        /// <summary>
        /// Fills the default nitrogen losses per livestock category and default system
        /// (cl_mms_nitrogen_loss), in percent.
        /// </summary>
        public override void fillNitrogenFractionTable(DataTable table)
        {
            // The gas is fixed to N2O, the loss goes into the value column and the remark is
            // always "".
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT n.mms_id, n.livestock_category_id, m.system, n.loss, n.range " +
                 "FROM cl_mms_nitrogen_loss n INNER JOIN cl_mms m ON m.id = n.mms_id ORDER BY n.livestock_category_id, n.mms_id",
                rd => table.Rows.Add((int)Gas.GasCode.N2O, rd["mms_id"], rd["livestock_category_id"], rd["system"], rd["loss"], rd["range"], ""));
        }

        /// <summary>
        /// The columns are removed and not re-added, leaving an empty EF table.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
        }

        /// <summary>
        /// No default factors are read for this sheet.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// The sheet gives nitrogen amounts, not emissions.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Always zero, whatever the year and codes.
            return new Emission(gasId, 0.0, "Gg");
        }

        /// <summary>
        /// Leaves em_n2o unchanged.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Exports only the system id, notation keys and documentation, in the same record
            // layout as the base.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT actvt_data_id, gas_id, q_nk, e_nk, documentation FROM " + WorksheetName +
                 " WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd =>
                {
                    XmlElement record = xmlRootElement.OwnerDocument.CreateElement("record");
                    XmlElement data = xmlRootElement.OwnerDocument.CreateElement(WorksheetXmlElementName);
                    appendValue(data, "ipccCode", ipccCode);
                    appendValue(data, "actvtDataId", rd["actvt_data_id"]);
                    appendValue(data, "gasId", rd["gas_id"]);
                    appendValue(data, "adNotationKey", rd["q_nk"]);
                    appendValue(data, "emNotationKey", rd["e_nk"]);
                    appendValue(data, "documentation", rd["documentation"]);
                    record.AppendChild(data);
                    xmlRootElement.AppendChild(record);
                },
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        /// <summary>
        /// Finds and filters the record the same way as the base import.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            XmlDocument document = new XmlDocument();
            document.Load(xmlRecord);
            XmlElement data = (XmlElement)document.GetElementsByTagName("ipccCode")[0].ParentNode;
            string ipccCode = data["ipccCode"].InnerText;
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);

            object localId = null;
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT local_id FROM w3A_mms_import WHERE xml_id = ?", rd => localId = rd["local_id"],
                Convert.ToInt32(data["actvtDataId"].InnerText));
            // Records whose system was not imported are dropped.
            if (localId == null) return;

            // Syncs first so that the row for the mapped system exists before the UPDATE.
            CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, (int)Gas.GasCode.N2O);
            // Nil notation keys become ""; nil documentation is stored as null.
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE " + WorksheetName + " SET q_nk = ?, e_nk = ?, documentation = ? " +
                    "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? AND actvt_data_id = ?",
                text(data, "adNotationKey") ?? "", text(data, "emNotationKey") ?? "", text(data, "documentation"),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, localId);
        }
    }
}
