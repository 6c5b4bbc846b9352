/*
 * Keeps the rice cultivation rows of an inventory in the worksheet_3C7 table and turns them into
 * emission totals and activity figures for reporting. InitializeIpccDataTable builds the in-memory
 * table and its timeseries parameters. FillWorksheetData loads that table, joining each row with
 * the year's recorded cropland area as area_max, and AddRow, ModifyRow and DeleteRow write edits
 * back, keyed by record_id. ComputeEmissions and GetActivityList aggregate stored rows by year,
 * while FillXmlWorksheetData and SaveXmlRecord move rows to and from XML in one fixed element
 * order. Most queries take the current inventory, country and IPCC category from ShrItems.
 */
namespace PRILANIX
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Collections.Generic;
    using System.Collections;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Implements the behaviours for Worksheet 3C7 - Rice Cultivation
    /// </summary>
    internal class ws3C7 : AWorksheetExt
    {
        /// <summary>
        /// Captions for the grid columns come from getText lookups, and some get a unit suffix
        /// through String.Format. InitializeIpccDataTable passes them to the row identifier
        /// parameters and timeseries parameters it builds.
        /// </summary>
        private string RiceEcosystem { get { return getText(873); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }

        /// <summary>
        /// Produces the looked-up text followed by " (ha/yr)"; CultivationPeriod and EmissionFactor
        /// below insert a second looked-up text into their unit part the same way.
        /// </summary>
        private string Area { get { return String.Format("{0} (ha/yr)", getText(878)); } }
        private string CultivationPeriod { get { return String.Format("{0} ({1})", getText(879), getText(695)); } }
        private string EmissionFactor { get { return String.Format("{0} (kg CH4 /(ha {1}))", getText(880), getText(695)); } }
        private string Sfw { get { return getText(881); } }
        private string Sfp { get { return getText(882); } }
        private string ROA { get { return String.Format("{0} ({1} / ha)", getText(883), getText(261)); } }
        private string CFOA { get { return getText(884); } }
        private string Sfsr { get { return getText(886); } }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="worksheetName">Worksheet name</param>
        /// <param name="xmlElementName">Xml element name</param>
        public ws3C7(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }
        /// <summary>
        /// Initializes the database of the worksheet with the new inventory data.
        /// </summary>
        /// <param name="inventory">New inventory data to be initialized to the worksheet.</param>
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
        /// Copies every row of the source inventory into the target inventory with a single INSERT
        /// ... SELECT. Ecosystem, land type, factors, notation keys and documentation are kept, but
        /// area is written as NULL, so the target starts with blank areas. The IPCC code and
        /// country are carried over from the source rows, and record_id is left out of the column
        /// list, so it is left to the database.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbObj = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;

            sqlQuery = "INSERT INTO worksheet_3C7 (inventory_id, ipcc_code, gas_id, country_code, rice_ecosys_id, ";
            sqlQuery += "land_type_id_final, land_type_custom_id, ";
            sqlQuery += "area, cult_period, ef_c, sfw, sfp, roa, cfoa, sfsr, ";
            sqlQuery += "documentation, a_nk, e_nk) ";
            sqlQuery += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, country_code, rice_ecosys_id, ";
            // The NULL here falls in the position of the area column in the insert list; moving it
            // would blank a different column.
            sqlQuery += "land_type_id_final, land_type_custom_id, NULL, ";
            sqlQuery += "cult_period, ef_c, sfw, sfp, roa, cfoa, sfsr, ";
            sqlQuery += "documentation, a_nk, e_nk ";
            sqlQuery += "FROM worksheet_3C7 WHERE ";
            sqlQuery += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(dbObj);
        }

        /// <summary>
        /// Initializes the provided ipcc data table for worksheet data.
        /// </summary>
        /// <param name="ipccDataTable">IPCC datatable to be initialized with worksheet data table schema.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Both rows and columns are cleared first so the method can be called again on a table
            // that already has a schema.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dtrColumn = null;

            // A fresh row identifier and an emptied Parameters list mean repeated initialisation
            // does not leave duplicate parameters behind.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();

            // record_id may be null because a row added in the grid has no key until AddRow stores
            // the database identity in it.
            dtrColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            dtrColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dtrColumn);

            dtrColumn = new DataColumn("rice_ecosys_id", Type.GetType("System.Int32"));
            dtrColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dtrColumn);
            // The Expression is a subquery that looks up the ecosystem text in cl_rice_ecosystem
            // for this table's rice_ecosys_id, so the identifier can show a name instead of the
            // raw id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                    dtrColumn.Table.TableName,
                    "rice_ecosys", RiceEcosystem, "rice_ecosys_id")
                    {
                        Expression = "(SELECT cl.ecosystem FROM cl_rice_ecosystem cl WHERE cl.ID = " + ipccDataTable.TableName + ".rice_ecosys_id)"
                    });

            // This column holds the custom land type object itself rather than its id; AddRow
            // later reads the land type id and custom id from it.
            dtrColumn = new DataColumn("CustomLandType", Type.GetType("PRILANIX.ICustomLandType"));
            dtrColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dtrColumn);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                    dtrColumn.Table.TableName,
                    "clt", SubcategoriesForReportingYear, "land_type_custom_id")
                    {
                        Expression = "(SELECT cl.custom_name FROM custom_cropland_type cl WHERE cl.ID = " + ipccDataTable.TableName + ".land_type_custom_id)"
                    });

            // area_max has no timeseries parameter; FillWorksheetData fills it with the summed
            // cropland area for the year, so it is only a reference value next to area.
            dtrColumn = new DataColumn("area_max", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);

            dtrColumn = new DataColumn("area", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);
            // Activity data parameters are tied to the a_nk notation key column, and the emission
            // factor parameter below is tied to e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, Area, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("cult_period", Type.GetType("System.Int16"));
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<short?, int>(dtrColumn, CultivationPeriod, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("ef_c", Type.GetType("System.Double"));
            // New rows start with an ef_c of 1.3 until the user changes it.
            dtrColumn.DefaultValue = 1.3;
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));

            // At this point Parameters holds area, cult_period and ef_c at indexes 0, 1 and 2, so
            // this makes the ef_c parameter a child of the area parameter. Adding a parameter
            // before these three would shift the indexes and change which parameters are linked.
            Parameters[2].ParentParameter = Parameters[0];

            dtrColumn = new DataColumn("sfw", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, Sfw, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("sfp", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, Sfp, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("roa", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, ROA, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("cfoa", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, CFOA, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("sfsr", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtrColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dtrColumn, Sfsr, ParameterType.ActivityData, "a_nk"));

            dtrColumn = new DataColumn("documentation", Type.GetType("System.String"));
            dtrColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dtrColumn);

            dtrColumn = new DataColumn("a_nk", Type.GetType("System.String"));
            // The empty-string default means a new row always has a notation key string when
            // AddRow or ModifyRow writes it with ToString.
            dtrColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dtrColumn);

            dtrColumn = new DataColumn("e_nk", Type.GetType("System.String"));
            dtrColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dtrColumn);
        }
        /// <summary>
        /// Fills the provided data table with the worksheet 
        /// data from the database with uncertainty parameters.
        /// </summary>
        /// <param name="ipccDataTable">IPCC data table to be filled with worksheet data from the database</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbObj;
            string sqlQuery;
            dbObj = CmdFactory.getDbCommand();
            sqlQuery = "";

            ipccDataTable.Clear();
            try
            {
                // Selects every stored column of the worksheet row plus a summed area from
                // afolu_area_entry, which becomes area_max.
                sqlQuery = "SELECT a.record_id, a.rice_ecosys_id, a.land_type_id_final, a.land_type_custom_id, ";
                sqlQuery += "a.area, a.cult_period, a.ef_c, a.sfw, a.sfp, a.roa, a.cfoa, ";
                sqlQuery += "a.sfsr, a.documentation, a.a_nk, a.e_nk, ";
                // The LEFT JOIN keeps worksheet rows with no matching area entries, and the IIF
                // turns their missing area into 0. So such a row gets area_max 0 instead of being
                // dropped. Two area entries of 40 and 60 for the same land type give area_max 100.
                sqlQuery += "SUM(IIF(ISNULL(b.area), 0, b.area)) as area_max ";
                sqlQuery += "FROM ((worksheet_3C7 a ";
                sqlQuery += "LEFT JOIN afolu_area_entry b ON ( ";
                // Area entries are matched on the current inventory year, the country, the final
                // land type and the custom land type of the worksheet row.
                sqlQuery += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                sqlQuery += "b.country_code = a.country_code AND ";
                sqlQuery += "b.land_type_id_final = a.land_type_id_final AND ";
                sqlQuery += "b.land_type_custom_id_final = a.land_type_custom_id)) ";
                // The inner join with custom_cropland_type, together with the rice_ecosystem =
                // True condition, drops any worksheet row whose custom cropland type is not
                // flagged for rice.
                sqlQuery += "INNER JOIN custom_cropland_type c ON (c.ID = a.land_type_custom_id)) ";
                sqlQuery += "WHERE ";
                sqlQuery += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sqlQuery += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                sqlQuery += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlQuery += "c.rice_ecosystem = True ";
                // Grouping by all worksheet columns collapses the joined area entries so that each
                // worksheet row appears once with its summed area.
                sqlQuery += "GROUP BY a.record_id, a.rice_ecosys_id, a.land_type_id_final, a.land_type_custom_id, ";
                sqlQuery += "a.area, a.cult_period, a.ef_c, a.sfw, a.sfp, a.roa, a.cfoa, ";
                sqlQuery += "a.sfsr, a.documentation, a.a_nk, a.e_nk ";
                sqlQuery += "ORDER BY a.rice_ecosys_id, a.land_type_custom_id";

                dbObj.CommandText = sqlQuery;
                CmdExecutor.executeReader(dbObj, (rd) =>
                {
                    DataRow dtrRow = ipccDataTable.NewRow();
                    // Each record's land type and custom land type ids are turned into the custom
                    // land type object through the land type manager, and that object is put into
                    // the CustomLandType column.
                    LandType landType = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]);
                    ICustomLandType customLandTypeCrop = landType.GetCustomLandType((int)rd["land_type_custom_id"]);

                    dtrRow["record_id"] = rd["record_id"];
                    dtrRow["rice_ecosys_id"] = rd["rice_ecosys_id"];
                    dtrRow["CustomLandType"] = customLandTypeCrop;
                    dtrRow["area"] = rd["area"];
                    dtrRow["area_max"] = rd["area_max"];
                    dtrRow["cult_period"] = rd["cult_period"];
                    dtrRow["ef_c"] = rd["ef_c"];
                    dtrRow["sfw"] = rd["sfw"];
                    dtrRow["sfp"] = rd["sfp"];
                    dtrRow["roa"] = rd["roa"];
                    dtrRow["cfoa"] = rd["cfoa"];
                    dtrRow["sfsr"] = rd["sfsr"];
                    dtrRow["documentation"] = rd["documentation"];
                    dtrRow["a_nk"] = rd["a_nk"];
                    dtrRow["e_nk"] = rd["e_nk"];
                    ipccDataTable.Rows.Add(dtrRow);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Adds new worksheet data row.
        /// </summary>
        /// <param name="row">Data row to be added to the worksheet</param>
        protected override void AddRow(DataRow row)
        {
            // Rows whose CustomLandType is not a CustomLandTypeCropland flagged as a rice
            // ecosystem are not written, and their record_id stays null.
            DbCommand dbObj = CmdFactory.getDbCommand();
            string sqlQuery = "";
            CustomLandTypeCropland ncld = row["CustomLandType"] as CustomLandTypeCropland;

            if (ncld == null || !ncld.RiceEcosystem)
                return;

            sqlQuery = "INSERT INTO worksheet_3C7 (inventory_id, ipcc_code, gas_id, country_code, rice_ecosys_id, ";
            sqlQuery += "land_type_id_final, land_type_custom_id, area, cult_period, ef_c, sfw, sfp, roa, cfoa, ";
            sqlQuery += "sfsr, documentation, a_nk, e_nk) VALUES (";
            sqlQuery += ShrItems.CurrentInventory.InventoryId + ", '";
            // The gas id is written as the literal 2, the same id that AddEmissions passes to
            // ComputeEmissions.
            sqlQuery += ShrItems.IpccCategory.IpccCode + "', 2, ";
            sqlQuery += "'" + ShrItems.Country.Code + "', " + row["rice_ecosys_id"].ToString() + ", ";
            // The land type id and custom land type id come from the cropland object held in the
            // row, not from columns of the data table.
            sqlQuery += ncld.LandTypeCommonData.LandType.Id + ", " + ncld.Id + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["area"]) + ", " + Utilities.FormatNumberToQueryValue(row["cult_period"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["ef_c"]) + ", " + Utilities.FormatNumberToQueryValue(row["sfw"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["sfp"]) + ", " + Utilities.FormatNumberToQueryValue(row["roa"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["cfoa"]) + ", " + Utilities.FormatNumberToQueryValue(row["sfsr"]) + ", ";
            sqlQuery += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", '" + row["a_nk"].ToString() + "', '" + row["e_nk"].ToString() + "')";

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(dbObj);

            // The identity query runs right after the insert on the same command object, and the
            // new key is stored in record_id so ModifyRow and DeleteRow can later address the row.
            sqlQuery = "SELECT @@Identity";
            dbObj.CommandText = sqlQuery;
            row["record_id"] = (int)CmdExecutor.executeScalar(dbObj);
        }
        /// <summary>
        /// Modifies a worksheet data row.
        /// </summary>
        /// <param name="row">Data row to be edited/modified to the worksheet</param>
        protected override void ModifyRow(DataRow row)
        {
            // Updates only the value columns, documentation and notation keys. Ecosystem, land
            // type, IPCC code and country of an existing row are never changed here, and the row
            // is found by its current record_id.
            string sqlQuery = "";
            DbCommand dbObj = CmdFactory.getDbCommand();

            sqlQuery = "UPDATE worksheet_3C7 SET ";
            sqlQuery += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            sqlQuery += "cult_period = " + Utilities.FormatNumberToQueryValue(row["cult_period"]) + ", ";
            sqlQuery += "ef_c = " + Utilities.FormatNumberToQueryValue(row["ef_c"]) + ", ";
            sqlQuery += "sfw = " + Utilities.FormatNumberToQueryValue(row["sfw"]) + ", ";
            sqlQuery += "sfp = " + Utilities.FormatNumberToQueryValue(row["sfp"]) + ", ";
            sqlQuery += "roa = " + Utilities.FormatNumberToQueryValue(row["roa"]) + ", ";
            sqlQuery += "cfoa = " + Utilities.FormatNumberToQueryValue(row["cfoa"]) + ", ";
            sqlQuery += "sfsr = " + Utilities.FormatNumberToQueryValue(row["sfsr"]) + ", ";
            sqlQuery += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            sqlQuery += "a_nk = '" + row["a_nk"].ToString() + "', ";
            sqlQuery += "e_nk = '" + row["e_nk"].ToString() + "' ";
            sqlQuery += "WHERE record_id = " + row["record_id"].ToString();

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(dbObj);
        }
        /// <summary>
        /// Deletes a worksheet data row.
        /// </summary>
        /// <param name="row">Data row to be deleted from the worksheet</param>
        protected override void DeleteRow(DataRow row)
        {
            // A deleted DataRow's current values cannot be read, so the key is taken from the
            // Original version. A row that was never saved has no original record_id, so nothing
            // is sent to the database.
            if (row["record_id", DataRowVersion.Original] == DBNull.Value)
                return;

            string sqlQuery = string.Empty;
            DbCommand dbObj = CmdFactory.getDbCommand();

            sqlQuery = "DELETE FROM worksheet_3C7 ";
            sqlQuery += "WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(dbObj);
        }

        /// <summary>
        /// Lays out the read-only default emission factor table. Its columns match the names that
        /// fillEFTable writes.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn dtrColumn = null;

            dtrColumn = new DataColumn("ecosystem_id", Type.GetType("System.Int32"));
            dtrColumn.ReadOnly = true;
            efTable.Columns.Add(dtrColumn);
            dtrColumn = new DataColumn("ecosystem", Type.GetType("System.String"));
            dtrColumn.ReadOnly = true;
            efTable.Columns.Add(dtrColumn);
            dtrColumn = new DataColumn("water_regime", Type.GetType("System.String"));
            dtrColumn.ReadOnly = true;
            efTable.Columns.Add(dtrColumn);
            dtrColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            dtrColumn.Caption = "Emission Factor";
            dtrColumn.ReadOnly = true;
            efTable.Columns.Add(dtrColumn);
            dtrColumn = new DataColumn("uncertainty", Type.GetType("System.String"));
            dtrColumn.Caption = "Uncertainty";
            dtrColumn.ReadOnly = true;
            efTable.Columns.Add(dtrColumn);
        }
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbObj;
            string sqlQuery;

            dbObj = CmdFactory.getDbCommand();

            try
            {
                efTable.Clear();
                // Pairs each default factor from default_ef_3C7_12 with its ecosystem name through
                // the ecosystem id, keeping the table's id order.
                sqlQuery = "SELECT a.ecosystem_id, r.ecosystem, a.water_regime, a.value, a.uncertainty ";
                sqlQuery += "FROM default_ef_3C7_12 a, cl_rice_ecosystem r WHERE ";
                sqlQuery += "r.ID = a.ecosystem_id ";
                sqlQuery += "ORDER BY a.id";

                dbObj.CommandText = sqlQuery;
                CmdExecutor.executeReader(dbObj, (rd) =>
                {
                    DataRow dtrRow = efTable.NewRow();
                    dtrRow["ecosystem_id"] = rd["ecosystem_id"];
                    dtrRow["ecosystem"] = rd["ecosystem"];
                    dtrRow["water_regime"] = rd["water_regime"];
                    // The database column value is stored under ef_value to match the column
                    // created in InitializeEFTable.
                    dtrRow["ef_value"] = rd["value"];
                    dtrRow["uncertainty"] = rd["uncertainty"];
                    efTable.Rows.Add(dtrRow);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Builds a standalone table of water regime factors from default_ef_3C7_13 in ID order,
        /// renaming value to ef_value. It is filled fresh on each call and is not linked to the
        /// worksheet table.
        /// </summary>
        public DataTable GetSfpFactorTable()
        {
            DataTable datatable = new DataTable();
            DataColumn column = null;

            column = new DataColumn("water_regime", Type.GetType("System.String"));
            datatable.Columns.Add(column);
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            datatable.Columns.Add(column);
            column = new DataColumn("uncertainty", Type.GetType("System.String"));
            datatable.Columns.Add(column);

            DbCommand dbObj = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            sqlQuery = "SELECT water_regime, value, uncertainty FROM default_ef_3C7_13 ";
            sqlQuery += "ORDER BY ID";

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbObj, (rd) =>
            {
                DataRow row = datatable.NewRow();
                row["water_regime"] = rd["water_regime"];
                row["ef_value"] = rd["value"];
                row["uncertainty"] = rd["uncertainty"];
                datatable.Rows.Add(row);
            });

            return datatable;
        }
        /// <summary>
        /// Same pattern as GetSfpFactorTable, but reads the organic amendment factors from
        /// default_ef_3C7_14.
        /// </summary>
        public DataTable GetCFOATable()
        {
            DataTable datatable = new DataTable();
            DataColumn column = null;

            column = new DataColumn("organic_amendment", Type.GetType("System.String"));
            datatable.Columns.Add(column);
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            datatable.Columns.Add(column);
            column = new DataColumn("uncertainty", Type.GetType("System.String"));
            datatable.Columns.Add(column);

            DbCommand dbObj = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            sqlQuery = "SELECT organic_amendment, value, uncertainty FROM default_ef_3C7_14 ";
            sqlQuery += "ORDER BY ID";

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbObj, (rd) =>
            {
                DataRow row = datatable.NewRow();
                row["organic_amendment"] = rd["organic_amendment"];
                row["ef_value"] = rd["value"];
                row["uncertainty"] = rd["uncertainty"];
                datatable.Rows.Add(row);
            });

            return datatable;
        }

        /// <summary>
        /// Lists the rice-flagged custom cropland types of the current country with the summed area
        /// recorded for them in the current inventory year. It uses the same IIF sum as
        /// FillWorksheetData, so a type with no area entries gets 0.
        /// </summary>
        public DataTable GetLandTypeTable()
        {
            DataTable datatable = new DataTable();
            DataColumn column = null;

            column = new DataColumn("CustomLandType", Type.GetType("PRILANIX.ICustomLandType"));
            datatable.Columns.Add(column);
            column = new DataColumn("area_max", Type.GetType("System.Double"));
            datatable.Columns.Add(column);

            DbCommand dbObj = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;

            sqlQuery = "SELECT a.id, SUM(IIF(ISNULL(b.area), 0, b.area)) as area_max ";
            sqlQuery += "FROM custom_cropland_type a ";
            sqlQuery += "LEFT JOIN afolu_area_entry b ON ( ";
            sqlQuery += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
            sqlQuery += "b.country_code = a.country_code AND ";
            // The land type id is fixed at 2 in the join, and the same id is used below to fetch
            // the land type whose custom types are looked up.
            sqlQuery += "b.land_type_id_final = 2 AND ";
            sqlQuery += "b.land_type_custom_id_final = a.id) ";
            sqlQuery += "WHERE ";
            sqlQuery += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlQuery += "a.rice_ecosystem = True ";
            sqlQuery += "GROUP BY a.id" ;
            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbObj, (rd) =>
            {
                DataRow row;
                ICustomLandType customLandTypeCrop;
                LandType lt = Managers.MngLandType.GetItem(2);

                customLandTypeCrop = lt.GetCustomLandType((int)rd["id"]);
                // Ids that the land type cannot resolve to a custom land type are skipped, so the
                // table can have fewer rows than the query returned.
                if (customLandTypeCrop == null)
                    return;

                row = datatable.NewRow();
                row["CustomLandType"] = customLandTypeCrop;
                // A null sum becomes 0.0 instead of DBNull.
                row["area_max"] = Utilities.Convert2DoubleOrDefault(rd["area_max"], 0.0);
                datatable.Rows.Add(row);
            });
            // AcceptChanges marks the rows as unchanged, so the table does not report them as
            // newly added rows.
            datatable.AcceptChanges();
            
            return datatable;
        }
        /// <summary>
        /// Computes emissions for the specified parameters
        /// </summary>
        /// <param name="inventoryYear">Inventory Year. Ex. 2006</param>
        /// <param name="ipccCodeList">List of IPCC Codes Ex. Agriculture: "3C1", Or Land Use Change and Forestry: "3B1|3B2"</param>
        /// <param name="gasId">Gas Id. Ex. CO2 = 1, CH4 = 2</param>
        /// <returns>Emissions</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand dbObj;
            string sqlQuery;

            dbObj = CmdFactory.getDbCommand();
            sqlQuery = "";

            try
            {
                // sum starts as null, and each reader row is combined into it through the +
                // operator of Emission.
                Emission sum = null;

                sqlQuery = "SELECT ";
                // Each row contributes area × cult_period × ef_c × sfw × sfp × (1 + roa ×
                // cfoa)^0.59 × sfsr. With area 100, cult_period 120, ef_c 1.3 and sfw, sfp and
                // sfsr all 1, roa 0 gives 100 × 120 × 1.3 = 15600. With roa 2 and cfoa 0.5, the
                // bracket becomes 2^0.59 ≈ 1.505, giving about 23478. A NULL in any factor makes
                // the whole product NULL, and SUM ignores NULLs, so that row adds nothing.
                sqlQuery += "SUM(a.area * a.cult_period * a.ef_c * a.sfw * a.sfp * ((1+a.roa*a.cfoa)^0.59) * a.sfsr) as emissions, ";
                sqlQuery += "c.em_unit_id, a.e_nk AS e_nk ";
                // Rows are matched to inventories by year, not by a single inventory id. The
                // emission unit comes from ipcc_gas_ass for this worksheet's name, gas and IPCC
                // code.
                sqlQuery += "FROM worksheet_3C7 a, inventory b, ipcc_gas_ass c ";
                sqlQuery += "WHERE ";
                sqlQuery += "a.inventory_id = b.inventory_id AND ";
                sqlQuery += "b.[year] = " + inventoryYear.ToString() + " AND ";
                sqlQuery += "a.ipcc_code = c.ipcc_code AND ";
                sqlQuery += "c.gas_id = a.gas_id AND ";
                sqlQuery += "c.worksheet = '" + WorksheetName + "' AND ";
                sqlQuery += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sqlQuery += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlQuery += "a.gas_id = " + gasId.ToString() + " ";
                // Grouping by unit and emission notation key yields one reader row per pair, and
                // each of those rows becomes one Emission added into sum.
                sqlQuery += "GROUP BY c.em_unit_id, a.e_nk";

                dbObj.CommandText = sqlQuery;
                sum = null;
                CmdExecutor.executeReader(dbObj, (rd) =>
                {
                    sum += new Emission(gasId, rd);
                });
                // When no row matches, a zero emission in Gg is returned instead of null.
                return sum ?? new Emission(gasId, 0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Gets Activity List for this worksheet for specified year and IPCC Code. 
        /// One worksheet can have multiple instances of activity and not recommended to use when querying activities for database.
        /// </summary>
        /// <param name="inventoryYear">Inventory year</param>
        /// <param name="ipccCode">IPCC Code</param>
        /// <returns>List of activity</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand dbObj = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            List<Activity> actList = new List<Activity>();

            // Sums area per activity notation key and activity unit for the year and country,
            // counting a NULL area as 0. WorksheetName is used both as the table name in FROM and
            // as the filter value on ipcc_worksheet_ass, so it must name the worksheet table.
            sqlQuery = string.Format(@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.area), 0, w.area)) AS activity, 
	                                       ipcc_ws_ass.activity_unit_id
                                    FROM (({1} w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
	                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.country_code = '{2}' 
                                      AND ipcc_ws_ass.worksheet = '{1}'
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id",
                                             inventoryYear, WorksheetName, ShrItems.Country.Code);

            dbObj.CommandText = sqlQuery;

            Activity actvt = null;

            CmdExecutor.executeReader(dbObj, (data) =>
            {
                // Each grouped reader row becomes one Activity, so the list has one entry per
                // notation key and unit pair.
                actvt = new Activity(data);
                actList.Add(actvt);
            });

            return actList;
        }
        /// <summary>
        /// Fills xml element object with worksheet data.
        /// </summary>
        /// <param name="xmlRootElement">Xml element object to be filled with worksheet data</param>
        /// <param name="ipccCode">IPCC Code used as filter</param>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbObj = CmdFactory.getDbCommand();
            // Empty values are marked with a nil attribute in the XML Schema instance namespace
            // instead of being written as empty text.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string sqlQuery = "SELECT gas_id, land_type_id_final, land_type_custom_id, rice_ecosys_id, ";
            sqlQuery += "area, cult_period, ef_c, sfw, sfp, roa, cfoa, sfsr, ";
            sqlQuery += "a_nk, e_nk, documentation ";
            sqlQuery += "FROM worksheet_3C7 WHERE ";
            sqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlQuery += "ipcc_code = '" + ipccCode + "'";

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbObj, (rd) =>
            {
                System.Xml.XmlElement xmlRecordElement;
                System.Xml.XmlElement xmlElement;
                System.Xml.XmlElement xmlDataElement;

                // Each database row becomes one record element with a single worksheet3C7 child.
                // The child elements are appended in the same order that SaveXmlRecord reads them.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C7");
                
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // Country and IPCC code are written from the current country and the ipccCode
                // argument, not read from the row.
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltId");
                xmlDataElement.InnerText = rd["land_type_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltId");
                xmlDataElement.InnerText = rd["land_type_custom_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("riceEcosysId");
                xmlDataElement.InnerText = rd["rice_ecosys_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("area");
                // Numbers are written culture-invariant, so a value such as 1.3 always uses a dot
                // and ParseXmlNumber can read it back.
                if (rd["area"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["area"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cultPeriod");
                if (rd["cult_period"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["cult_period"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efc");
                if (rd["ef_c"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["ef_c"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("sfw");
                if (rd["sfw"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["sfw"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("sfp");
                if (rd["sfp"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["sfp"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("roa");
                if (rd["roa"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["roa"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfoa");
                if (rd["cfoa"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["cfoa"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("sfsr");
                if (rd["sfsr"] != DBNull.Value)
                    xmlDataElement.InnerText = rd["sfsr"].ToCultureInvariantString();
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string) rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }
        /// <summary>
        /// Saves xml record to the database.
        /// </summary>
        /// <param name="xmlRecord">Xml record to save to the database</param>
        /// <param name="ipccList">List of IPCC Codes to be used to filter the xml record</param>
        /// <param name="handleIpccCode">Action delegate to handle ipcc code found in the xml record passed</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbObj = CmdFactory.getDbCommand();

            // ReadToFollowing only moves forward, so the elements must be read in the order
            // FillXmlWorksheetData writes them; an element missing from that order would make
            // later reads land on the wrong data.
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // Records whose IPCC code is not in the requested list are skipped before the handler
            // is called, so handleIpccCode only sees codes that are imported.
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ltId");
            string ltId = String.Empty;
            // The land type id is read as a number, while the custom land type id is mapped
            // through LandType.LandTypeImportIds. That table gives the custom id to store for this
            // land type and imported id.
            int nLandTypeId = Convert.ToInt32(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("cltId");
            ltId = xmlRecord.ReadString();
            int nCustomLtId = -1;
            // If the land type id is -1 or the imported custom id has no entry in the map, the row
            // is stored with custom id -1.
            if (nLandTypeId != -1 && LandType.LandTypeImportIds[nLandTypeId].ContainsKey(Convert.ToInt32(ltId)))
                nCustomLtId = LandType.LandTypeImportIds[nLandTypeId][Convert.ToInt32(ltId)];


            xmlRecord.ReadToFollowing("riceEcosysId");
            string riceEcosysId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("area");
            string area = null;
            // GetAttribute is called while the reader is on the element. When xsi:nil is "true"
            // the text is not read and the value stays null, which becomes SQL NULL through
            // ParseXmlNumber or AddQueryParameter.
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                area = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cultPeriod");
            string cultPeriod = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                cultPeriod = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("efc");
            string efc = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                efc = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("sfw");
            string sfw = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                sfw = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("sfp");
            string sfp = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                sfp = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("roa");
            string roa = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                roa = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cfoa");
            string cfoa = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                cfoa = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("sfsr");
            string sfsr = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                sfsr = xmlRecord.ReadString();
            
            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("documentation");
            string documentation = null;
            if (xmlRecord.GetAttribute("xsi:nil") != "true")
                documentation = xmlRecord.ReadString();

            string sqlQuery = string.Empty;

            sqlQuery = "INSERT INTO worksheet_3C7 (inventory_id, country_code, ipcc_code, gas_id, rice_ecosys_id, land_type_id_final, land_type_custom_id, ";
            sqlQuery += "area, cult_period, ef_c, sfw, sfp, roa, cfoa, sfsr, a_nk, e_nk, ";
            sqlQuery += "documentation) VALUES (";
            // The inventory id and the two land type ids are placed into the SQL text directly,
            // while every other value uses a positional ? placeholder.
            sqlQuery += ShrItems.CurrentInventory.InventoryId + ", ?, ?, ?, ?, ";
            sqlQuery += nLandTypeId + ", ";
            sqlQuery += nCustomLtId + ", ";
            sqlQuery += "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

            dbObj.CommandText = sqlQuery;
            // Positional placeholders are filled in the order parameters are added. These calls
            // must follow the column list: country, IPCC code, gas, ecosystem, then area through
            // sfsr, the two notation keys and documentation.
            AddQueryParameter(dbObj, countryCode);
            AddQueryParameter(dbObj, ipccCode);
            // The gas id is parsed with the invariant culture; text that is not an integer throws
            // a FormatException and nothing is inserted.
            AddQueryParameter(dbObj, int.Parse(gasId, CultureInfo.InvariantCulture));
            AddQueryParameter(dbObj, riceEcosysId);
            AddQueryParameter(dbObj, ParseXmlNumber(area));
            AddQueryParameter(dbObj, ParseXmlNumber(cultPeriod));
            AddQueryParameter(dbObj, ParseXmlNumber(efc));
            AddQueryParameter(dbObj, ParseXmlNumber(sfw));
            AddQueryParameter(dbObj, ParseXmlNumber(sfp));
            AddQueryParameter(dbObj, ParseXmlNumber(roa));
            AddQueryParameter(dbObj, ParseXmlNumber(cfoa));
            AddQueryParameter(dbObj, ParseXmlNumber(sfsr));
            AddQueryParameter(dbObj, adNotationKey);
            AddQueryParameter(dbObj, emNotationKey);
            AddQueryParameter(dbObj, documentation);
            CmdExecutor.executeNonQuery(dbObj);
        }

        /// <summary>
        /// Turns a C# null into DBNull.Value so that the placeholder receives SQL NULL; other
        /// values are passed as they are.
        /// </summary>
        private static void AddQueryParameter(DbCommand command, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// Null, the result of a nil element, becomes DBNull. Any other text is parsed as a double
        /// with the invariant culture, so "1.3" gives 1.3 under every locale, and text that is not
        /// a number throws a FormatException.
        /// </summary>
        private static object ParseXmlNumber(string value)
        {
            if (value == null)
                return DBNull.Value;
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Clears database tables only for specified inventory ID and IPCC Code.
        /// </summary>
        /// <param name="inventoryId">Inventory ID to be used as condition of what gets deleted</param>
        /// <param name="ipccCode">IPCC Code to be used as condition of what gets deleted</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbObj = CmdFactory.getDbCommand();

            string sqlQuery = string.Empty;

            // Deletes rows by inventory and IPCC code, with the country taken from
            // LandType.LandTypeImportCountryCode rather than from ShrItems.Country.
            sqlQuery = "DELETE FROM worksheet_3C7 WHERE ";
            sqlQuery += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sqlQuery += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlQuery += "ipcc_code = '" + ipccCode + "'";

            dbObj.CommandText = sqlQuery;
            CmdExecutor.executeNonQuery(dbObj);
        }
        /// <summary>
        /// Adds emissions to the specified row during "All Inventory" reporting data calculations
        /// </summary>
        /// <param name="row">Data row containing emission data to be added</param>
        /// <param name="year">Inventory year</param>
        /// <param name="ipccAggList">List of IPCC codes grouped in an aggregate list</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds the total for gas id 2, converted to Gg, to the value already in em_ch4. The
            // column must already hold a double, because the cast fails on DBNull.
            row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)2).ToGg().Value;
        }
        /// <summary>
        /// Fills data table for uncertainty analysis datatable.
        /// </summary>
        /// <param name="uaDataTable">Uncertainty analysis data table object to be filled</param>
        /// <param name="yearBase">Base year to filter uncertainty analysis data</param>
        /// <param name="yearT">Year added to the base year to filter uncertainty analysis data</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            // Only rows with rice ecosystem id 2 are changed; a missing or non-numeric id becomes
            // -1, and those cells keep their default editability.
            if (Utilities.Convert2Int32OrDefault(rd["rice_ecosys_id"], -1) != 2)
                return;

            // For those rows, the sfw, sfp, roa, cfoa and sfsr cells are made read-only, while
            // area, cultivation period and ef_c stay editable.
            switch (tsCell.Parameter.DbColumnName)
            {
                case "sfw":
                case "sfp":
                case "roa":
                case "cfoa":
                case "sfsr":
                    tsCell.IsEditable = false;
                    return;
            }
        }
    }
}
