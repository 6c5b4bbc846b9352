/*
 * Keeps one worksheet row per manure management system row of the current inventory and country,
 * and computes indirect N2O from the nitrogen that volatilises in those systems. Before each fill
 * and each imported record, CheckAndUpdateWorksheetData inserts rows for new system rows and
 * deletes rows whose system row is gone. The fill joins each row to its system, animal, region and
 * livestock and computes the excreted nitrogen in SQL. Only the fraction, EF4, notation keys and
 * documentation are stored per row; ComputeEmissions multiplies them with the excretion for the
 * requested year. XML export and import carry these values keyed by the system id, which import
 * maps through w3A_mms_import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Indirect N2O emissions from manure management, volatilisation (3.C.6). One row per manure
    /// management system of an animal of the 3.A calculations (worksheet_3A_mms); the user picks
    /// the fraction of nitrogen that volatilises (Frac_GasMS) and the emission factor (EF4). The
    /// rows of worksheet_3C6_1 point at their system row through actvt_data_id.
    /// </summary>
    internal class ws3C6_1 : AWorksheetExt
    {
        /// <summary>
        /// Nitrogen excreted per system and year in kg N: animals * mass / 1000 * rate * 365 * fraction of manure.
        /// </summary>
        internal const string SQL_NITROGEN_EXCRETION =
            "IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * IIF(ISNULL(l.mass), 0, l.mass) / 1000 * " +
            "IIF(ISNULL(l.excretion_rate), 0, l.excretion_rate) * 365 * IIF(ISNULL(w_m.fract_manure), 0, w_m.fract_manure)";

        /// <summary>
        /// The joins from a worksheet row over its system, animal and region to the livestock.
        /// </summary>
        internal const string SQL_JOINS =
            "((((((({0} w INNER JOIN worksheet_3A_mms w_m ON w.actvt_data_id = w_m.record_id) " +
            "INNER JOIN custom_mms cmms ON cmms.id = w_m.custom_mms_id) " +
            "INNER JOIN worksheet_3A_animals w_a ON w_m.animal_id = w_a.record_id) " +
            "INNER JOIN worksheet_3A_regions w_r ON w_a.ws3A_region_id = w_r.record_id) " +
            "INNER JOIN custom_regions c_r ON c_r.id = w_r.custom_region_id) " +
            "INNER JOIN livestock l ON l.id = w_a.livestock_id) " +
            "INNER JOIN livestock_type lt ON lt.id = l.livestock_type_id)";

        /// <summary>
        /// Passes both names to the base worksheet unchanged.
        /// </summary>
        public ws3C6_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #region Inventory

        /// <summary>
        /// No rows are prepared here; worksheet rows come into being in CheckAndUpdateWorksheetData
        /// when the sheet is filled.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// No uncertainty activity data is set up for this sheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        /// <summary>
        /// No uncertainty EF data is set up for this sheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// The system rows of the target inventory are created when the livestock is copied; the
        /// worksheet rows are created for them on the next fill.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }

        #endregion

        #region Worksheet data

        /// <summary>
        /// Rebuilds the schema from nothing on each call. FillWorksheetData copies values by column
        /// name, so every column except emission_factor_abbr must appear under the same name in its
        /// SELECT list.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            ipccDataTable.TableName = WorksheetName;
            // Created after TableName is set because the identifier takes the table name.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            // Cleared so that a repeated initialisation does not register the two parameters
            // twice.
            Parameters.Clear();

            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "gas_id", typeof(int), "ipcc_code", typeof(string),
                "country_code", typeof(string), "region_name", typeof(string), "custom_mms_id", typeof(int),
                "default_id", typeof(int), "custom_mms_name", typeof(string), "livestock_id", typeof(int),
                "livestock_category_id", typeof(int), "livestock_category_name", typeof(string),
                "livestock_name", typeof(string), "nitrogen_excretion", typeof(double),
                "nitrogen_fraction", typeof(double), "ef_value", typeof(double), "emission_factor_abbr", typeof(string));
            // The notation keys default to "" rather than DBNull, matching the '' written by the
            // insert in CheckAndUpdateWorksheetData.
            SqlParams.AddColumns(ipccDataTable, "q_nk", typeof(string), "e_nk", typeof(string), "documentation", typeof(string));
            ipccDataTable.Columns["q_nk"].DefaultValue = "";
            ipccDataTable.Columns["e_nk"].DefaultValue = "";

            // The user-edited fraction is paired with the q_nk notation key column.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["nitrogen_fraction"],
                "Frac GasMS", ParameterType.Other, "q_nk"));
            // EF4 is paired with the e_nk notation key column and typed as an emission factor.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["ef_value"],
                "EF4", ParameterType.EmissionFactor, "e_nk"));
        }

        /// <summary>
        /// Adds a row for each system row of the inventory that has none and removes the rows
        /// whose system row is gone.
        /// </summary>
        public void CheckAndUpdateWorksheetData(int inventoryId, string countryCode, string ipccCode, int gasId)
        {
            // Ids of all system rows of the inventory and country, reached over regions and
            // animals; no IPCC code is involved, so every code's rows follow the same systems.
            string systems = "SELECT w_m.record_id FROM ((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id) " +
                             "INNER JOIN worksheet_3A_mms w_m ON w_a.record_id = w_m.animal_id) WHERE w_r.inventory_id = ? AND w_r.country_code = ?";
            // Placeholders are bound by position: four values for the inserted columns, two for
            // the systems subquery, three for the NOT IN subquery. New rows get null fraction and
            // EF and empty notation keys. Example: with system rows 10, 11 and 12 and worksheet
            // rows for 10 and 12, one row for 11 is inserted.
            SqlParams.Execute(CmdExecutor, CmdFactory, "INSERT INTO " + WorksheetName + " (inventory_id, country_code, ipcc_code, gas_id, actvt_data_id, q_nk, e_nk) " +
                    "SELECT ?, ?, ?, ?, s.record_id, '', '' FROM (" + systems + ") s WHERE s.record_id NOT IN " +
                    "(SELECT actvt_data_id FROM " + WorksheetName + " WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?)",
                inventoryId, countryCode, ipccCode, gasId, inventoryId, countryCode, inventoryId, countryCode, ipccCode);
            // Filters on inventory and country only, so rows of any IPCC code whose system row has
            // been removed are deleted; two values for the outer filter, two for the subquery.
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM " + WorksheetName + " WHERE inventory_id = ? AND country_code = ? AND actvt_data_id NOT IN (" + systems + ")",
                inventoryId, countryCode, inventoryId, countryCode);
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Syncs first so that every current system row has a worksheet row before it is read.
            CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code,
                ShrItems.IpccCategory.IpccCode, (int)Gas.GasCode.N2O);
            ipccDataTable.Clear();
            // SQL_JOINS opens seven brackets and the "(" passed in makes eight; the join to
            // cl_livestock_category closes the last one. Example excretion: 100 animals of 600 kg
            // at rate 0.5 with fract_manure 0.4 give 100 * 600 / 1000 * 0.5 * 365 * 0.4 = 4380 kg
            // N; any null factor makes it 0.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT w.record_id, w.gas_id, w.ipcc_code, w.country_code, c_r.custom_region AS region_name, " +
                 "w_m.custom_mms_id, cmms.default_id, cmms.system AS custom_mms_name, w_a.livestock_id, l.livestock_category_id, " +
                 "lc.category_name AS livestock_category_name, lt.livestock_type AS livestock_name, " +
                 SQL_NITROGEN_EXCRETION + " AS nitrogen_excretion, w.nitrogen_fraction, w.ef_value, w.q_nk, w.e_nk, w.documentation " +
                 "FROM " + string.Format(SQL_JOINS, "(" + WorksheetName) + " INNER JOIN cl_livestock_category lc ON lc.id = l.livestock_category_id) " +
                 "WHERE w.inventory_id = ? AND w.country_code = ? AND w.ipcc_code = ? ORDER BY c_r.custom_region, lt.livestock_type, cmms.system",
                rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    // emission_factor_abbr is skipped because the reader has no such column.
                    foreach (DataColumn column in ipccDataTable.Columns)
                        if (column.ColumnName != "emission_factor_abbr")
                            row[column] = rd[column.ColumnName];
                    // Every row carries the same label.
                    row["emission_factor_abbr"] = "EF4";
                    ipccDataTable.Rows.Add(row);
                },
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        /// <summary>
        /// Rows are only inserted by CheckAndUpdateWorksheetData, so nothing is written here.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Only the user-editable columns are written; nitrogen_excretion is not stored and is
        /// recomputed on each fill.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            // Convert.ToString turns a DBNull notation key into "", keeping the keys non-null in
            // the table.
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE " + WorksheetName + " SET nitrogen_fraction = ?, ef_value = ?, q_nk = ?, e_nk = ?, documentation = ? WHERE record_id = ?",
                row["nitrogen_fraction"], row["ef_value"], Convert.ToString(row["q_nk"]), Convert.ToString(row["e_nk"]),
                row["documentation"], row["record_id"]);
        }

        /// <summary>
        /// Rows are only removed by the DELETE in CheckAndUpdateWorksheetData once their system row
        /// is gone.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        #endregion

        #region Default values

        /// <summary>
        /// Column order must match the positional values added by fillNitrogenFractionTable.
        /// </summary>
        public virtual void InitializeNitrogenFractionTable(DataTable table)
        {
            table.Clear();
            table.Columns.Clear();
            SqlParams.AddColumns(table, "gas_id", typeof(int), "custom_mms_id", typeof(int), "livestock_category_id", typeof(int),
                "custom_mms", typeof(string), "value", typeof(double), "range", typeof(string), "remark", typeof(string));
        }

        /// <summary>
        /// Fills the default fractions of volatilised nitrogen per livestock category and default
        /// system (custom_mms_id holds the default system id the view filters on).
        /// </summary>
        public virtual void fillNitrogenFractionTable(DataTable table)
        {
            // f.mms_id is added in the position of custom_mms_id; rows are ordered by livestock
            // category, then system.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT f.gas_id, f.mms_id, f.livestock_category_id, m.system, f.value, f.range, f.remark " +
                 "FROM default_frac_gas_ms f INNER JOIN cl_mms m ON m.id = f.mms_id ORDER BY f.livestock_category_id, f.mms_id",
                rd => table.Rows.Add(rd["gas_id"], rd["mms_id"], rd["livestock_category_id"], rd["system"], rd["value"], rd["range"], rd["remark"]));
        }

        /// <summary>
        /// Columns must match the positional values added by fillEFTable, gas first.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            SqlParams.AddColumns(efTable, "gas_id", typeof(int), "emission_factor_abbr", typeof(string), "value", typeof(double),
                "uncertainty", typeof(string), "remark", typeof(string));
        }

        /// <summary>
        /// The default EF4 of the indirect emissions (default_ef_3C5).
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // The gas is fixed to N2O; the pattern matches every abbreviation starting with EF4.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT a.emission_factor_abbr, a.value, a.uncertainty, a.remark FROM default_ef_3C5 a WHERE a.emission_factor_abbr LIKE ?",
                rd => efTable.Rows.Add((int)Gas.GasCode.N2O, rd["emission_factor_abbr"], rd["value"], rd["uncertainty"], rd["remark"]),
                "EF4%");
        }

        #endregion

        #region Emissions

        /// <summary>
        /// N2O = nitrogen excreted * Frac_GasMS * EF4 * 44/28, in the unit of the category.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Stays null when no row matches, in which case the fallback below returns zero Gg.
            Emission em = null;
            // One reader row per emission unit and emission notation key; each adds its sum to em.
            // 44/28 turns N2O-N into N2O. Example: 4380 kg N * 0.2 * 0.01 * 44 / 28 ≈ 13.77. Rows
            // are chosen by inventory year, not by inventory id, and ipcc_gas_ass must list this
            // worksheet.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT SUM(" + SQL_NITROGEN_EXCRETION + " * IIF(ISNULL(w.nitrogen_fraction), 0, w.nitrogen_fraction) * " +
                 "IIF(ISNULL(w.ef_value), 0, w.ef_value) * 44 / 28) AS emissions, g_ass.em_unit_id, w.e_nk AS e_nk " +
                 "FROM " + string.Format(SQL_JOINS, "((" + WorksheetName) +
                 " INNER JOIN inventory i ON w.inventory_id = i.inventory_id) " +
                 "INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = w.ipcc_code AND g_ass.gas_id = w.gas_id) " +
                 "WHERE i.[year] = ? AND w.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") " +
                 "AND w.gas_id = ? AND w.country_code = ? AND g_ass.worksheet = ? GROUP BY g_ass.em_unit_id, w.e_nk",
                rd => { em += new Emission(gasId, rd); },
                inventoryYear, gasId, ShrItems.Country.Code, WorksheetName);
            // A year with no matching rows contributes zero.
            return em ?? new Emission(gasId, 0.0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds to the value already in em_n2o after converting to Gg; the cast needs em_n2o to
            // hold a double.
            row["em_n2o"] = (double)row["em_n2o"]
                + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.GasCode.N2O).ToGg().Value;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // The sheet supplies no activity entries.
            return new List<Activity>();
        }

        /// <summary>
        /// No uncertainty rows are added for this sheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion

        #region XML

        /// <summary>
        /// The rows follow the 3.A calculation records, which the export writes for 3.C.6; the
        /// values of the user are written here per row.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // Exports the stored user values and the system id only; derived values such as the
            // excretion are rebuilt after import.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT actvt_data_id, gas_id, nitrogen_fraction, ef_value, q_nk, e_nk, documentation FROM " + WorksheetName +
                 " WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd =>
                {
                    // Each row becomes a record element wrapping one element named by
                    // WorksheetXmlElementName.
                    XmlElement record = xmlRootElement.OwnerDocument.CreateElement("record");
                    XmlElement data = xmlRootElement.OwnerDocument.CreateElement(WorksheetXmlElementName);
                    // ipccCode is written inside the data element because SaveXmlRecord finds that
                    // element as the parent of the first ipccCode.
                    appendValue(data, "ipccCode", ipccCode);
                    appendValue(data, "actvtDataId", rd["actvt_data_id"]);
                    appendValue(data, "gasId", rd["gas_id"]);
                    appendValue(data, "nitrogenFraction", rd["nitrogen_fraction"]);
                    appendValue(data, "efValue", rd["ef_value"]);
                    appendValue(data, "adNotationKey", rd["q_nk"]);
                    appendValue(data, "emNotationKey", rd["e_nk"]);
                    appendValue(data, "documentation", rd["documentation"]);
                    record.AppendChild(data);
                    xmlRootElement.AppendChild(record);
                },
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        /// <summary>
        /// Writes the values of a record onto the row of the imported system (w3A_mms_import maps
        /// the exported system ids to the new ones).
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Loads one record so its child elements can be read by name.
            XmlDocument document = new XmlDocument();
            document.Load(xmlRecord);
            XmlElement data = (XmlElement)document.GetElementsByTagName("ipccCode")[0].ParentNode;
            string ipccCode = data["ipccCode"].InnerText;
            // Records of codes outside the chosen list are skipped before handleIpccCode is
            // called.
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);

            object localId = null;
            // Maps the exported system id to the local one; if several mapping rows match, the
            // last one read is kept.
            SqlParams.Read(CmdExecutor, CmdFactory, "SELECT local_id FROM w3A_mms_import WHERE xml_id = ?", rd => localId = rd["local_id"],
                Convert.ToInt32(data["actvtDataId"].InnerText));
            // A record whose system has no mapping is dropped.
            if (localId == null) return;

            // Syncs first so the row for the mapped system exists; the UPDATE only changes
            // existing rows.
            CheckAndUpdateWorksheetData(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, (int)Gas.GasCode.N2O);
            // Nil fraction or EF is stored as null, while nil notation keys become "".
            SqlParams.Execute(CmdExecutor, CmdFactory, "UPDATE " + WorksheetName + " SET nitrogen_fraction = ?, ef_value = ?, q_nk = ?, e_nk = ?, documentation = ? " +
                    "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? AND actvt_data_id = ?",
                number(data, "nitrogenFraction"), number(data, "efValue"), text(data, "adNotationKey") ?? "",
                text(data, "emNotationKey") ?? "", text(data, "documentation"),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, localId);
        }

        #endregion

        #region Helpers




        /// <summary>
        /// Null and DBNull become an empty element marked xsi:nil="true"; other values are written
        /// culture-invariant, so number can read them back with InvariantCulture.
        /// </summary>
        internal static void appendValue(XmlElement parent, string name, object value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            if (value == null || value == DBNull.Value)
                element.SetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance", "true");
            else
                element.InnerText = Utilities.ToCultureInvariantString(value);
            parent.AppendChild(element);
        }

        /// <summary>
        /// A missing element and an element marked nil both give null.
        /// </summary>
        internal static string text(XmlElement parent, string name)
        {
            XmlElement element = parent[name];
            if (element == null || element.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true")
                return null;
            return element.InnerText;
        }

        /// <summary>
        /// Null passes through as null; text that is not a number makes double.Parse throw a
        /// FormatException.
        /// </summary>
        internal static object number(XmlElement parent, string name)
        {
            string value = text(parent, name);
            return value == null ? null : (object)double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
