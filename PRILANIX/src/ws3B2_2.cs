/*
 * Keeps one row per inventory for each pairing of a custom land type of the category's initial
 * land type with a custom land type of its final land type, and turns those rows into a soil
 * carbon stock change. The fill path first brings the stored pairs in line with the current land
 * type lists, then reads them back joined to the areas in afolu_area_entry, taking the reference
 * stock and the stock change factors from the custom land type objects rather than from the
 * database. Emissions come from GetCarbonStockData, which sums area times the difference between
 * final and initial stock divided by the time period. XML export and import, inventory copy, reset
 * and clear, and the uncertainty limit upserts all work on the same worksheet_3B2_2 rows. ShrItems
 * supplies the current country, category and inventory to most of these steps, so they act on
 * whatever is current when they are called.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Collections;
using System.Data;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Holds no instance fields of its own beyond what the base supplies; every method reads or
    /// writes the database directly, so the grid table is only a view rebuilt on each fill.
    /// </summary>
    internal class ws3B2_2 : AWorksheetExt, ICarbonStockChange, IDataResetable 
    {

        /// <summary>
        /// Creates a new instance of the <see cref="ws3B2_2"/> class.
        /// </summary>
        /// <param name="worksheetName">The worksheet name.</param>
        /// <param name="xmlElementName">Name of the XML element.</param>
        public ws3B2_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        { }

        #region Overrides

        #region Worksheet Data Initialization

        /// <summary>
        /// Nothing is prepared per inventory here; rows for a new pairing are created on demand by
        /// InitializeData, which FillWorksheetData and SaveXmlRecord call.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        { }

        /// <summary>
        /// Duplicates every worksheet_3B2_2 row of the source inventory under the target inventory
        /// id, keeping country, category, both custom land type ids, time period and documentation.
        /// The filter is only on inventory_id, so rows of all countries and categories are copied.
        /// record_id is not in the column list, so it is not carried over to the copies.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            #region Copy worksheet_3B2_2 data

            sql = "INSERT INTO worksheet_3B2_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "time_period, documentation) ";

            // The target id is written as a literal in the SELECT list, so each copied row takes
            // the target inventory while the other columns come from the source row.
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "time_period, documentation ";

            sql += "FROM worksheet_3B2_2 WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);

            #endregion
        }

        #endregion

        #region Ipcc Worksheet / Table Data Initialization / Access

        /// <summary>
        /// Rebuilds the grid schema from scratch: rows and columns are cleared, and RowIdentifier
        /// and Parameters are reset so they describe only this table. FillWorksheetData writes
        /// columns by these exact names, so this must run before it, and adding, renaming or
        /// removing a column here needs the matching change there.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id carries the worksheet_3B2_2 key that ModifyRow puts in its WHERE clause;
            // without it an edited row cannot be saved.
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            #region Subcategory (Initial)

            // The land type and custom land type columns hold objects rather than ids and are
            // read-only, because a pairing is fixed by the sync in FillWorksheetData and cannot be
            // changed from the grid.
            column = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Identifies a row by its initial custom land type: the parameter is tied to
            // clt_id_init, and its Expression is a subquery that looks up custom_name in the table
            // LandTypeCommonData gives for the category's initial land type id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit",
                SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            #endregion

            #region Subcategory (Final)

            column = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The final side uses the same pattern, but its name lookup subquery reads the fixed
            // table custom_cropland_type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal",
                SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_cropland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            #endregion

            // area is read-only because it is not stored in this worksheet; it comes from
            // afolu_area_entry through the LEFT JOIN in FillWorksheetData.
            column = new DataColumn("area", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // ModifyRow stores only time_period and documentation, so soc_ref and the six factor
            // columns are refilled from the custom land types on every fill and edits to them do
            // not persist.
            column = new DataColumn("soc_ref", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            #region Time dependence

            // The default of 20 matches the time_period that InitializeData inserts for a new row,
            // so fresh grid rows and fresh database rows agree.
            column = new DataColumn("time_period", Type.GetType("System.Int16"));
            column.DefaultValue = 20;
            ipccDataTable.Columns.Add(column);

            // Registers time_period as a timeseries parameter under the localized TimePeriod
            // label, the only editable numeric value that is kept per inventory.
            Parameters.Add(new TimeseriesParameter<short?, int>(column, TimePeriod, ParameterType.Other));

            #endregion

            // factor_lu, factor_mr and factor_i are taken from the final custom land type; the
            // _prev columns below come from the initial custom land type, mirroring the two terms
            // of the stock difference in GetCarbonStockData.
            column = new DataColumn("factor_lu", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("factor_mr", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("factor_i", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("factor_lu_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("factor_mr_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("factor_i_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Works in two phases against the current inventory, country and category. First it walks
        /// every initial custom land type against every final one, deleting rows that no longer
        /// apply and inserting rows for pairs that are missing. Then it reads the stored rows and
        /// builds one grid row for each.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "";

            ipccDataTable.Clear();

            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Each pass of the outer loop over initial custom land types needs a fresh
                // enumerator for the final list, because a finished enumerator cannot be started
                // again.
                IEnumerator<ICustomLandType> initialEnumerator = ltInitial.ListCustomLandType.GetEnumerator();

                while (initialEnumerator.MoveNext())
                {
                    IEnumerator<ICustomLandType> finalEnumerator = ltFinal.ListCustomLandType.GetEnumerator();

                    while (finalEnumerator.MoveNext())
                    {
                        // Final types that are not managed are skipped entirely: their existing
                        // rows are neither created nor deleted here.
                        if (!finalEnumerator.Current.LandTypeCommonData.Managed)
                        {
                            continue;
                        }
                        // A final type with SoilTypeId 7 has all its rows removed for the current
                        // country and category in every inventory, whatever the initial type. This
                        // repeats once for each initial type, and the later deletes find nothing
                        // left to remove.
                        if(finalEnumerator.Current.LandTypeCommonData.SoilTypeId == 7) 
                        {
                            DeleteInvalidRecords(finalEnumerator.Current);
                            continue;
                        }

                        // When the pair is not a valid transition, its rows are removed through
                        // LandTypeCommonData.DeleteTransition and no row is created for it.
                        if (!LandTypeCommonData.IsTransissionValid(initialEnumerator.Current, finalEnumerator.Current))
                        {
                            LandTypeCommonData.DeleteTransition("worksheet_3B2_2", initialEnumerator.Current, finalEnumerator.Current);
                            continue;
                        }

                        // InitializeData inserts the pair into every existing inventory that lacks
                        // it, not only the current one, so other years gain the same rows with
                        // default values.
                        InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, initialEnumerator.Current, finalEnumerator.Current);
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no area entry for the inventory
                // year; their area comes back as DBNull. The area must match the year, country,
                // both custom ids and both land type ids of this category.
                sql = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                sql += "a.time_period, a.documentation, b.area ";
                sql += "FROM (worksheet_3B2_2 a ";
                sql += "LEFT JOIN afolu_area_entry b ON (";
                sql += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                sql += "b.country_code = a.country_code AND ";
                sql += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                sql += "b.land_type_custom_id_final = a.clt_id_final AND ";
                sql += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                sql += "b.land_type_id_final = " + ltFinal.Id.ToString() + ")) ";
                sql += "WHERE ";
                sql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sql += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = sql;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();

                    // Custom land types are resolved from the ids stored in the row; the reference
                    // stock and all six factors are read from these objects, not from the query.
                    ICustomLandType cltI = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    ICustomLandType cltF = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);

                    row["record_id"] = rd["record_id"];

                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;

                    row["CustomLandTypeInit"] = cltI;
                    row["CustomLandTypeFinal"] = cltF;

                    // area may be DBNull when no afolu_area_entry row matched the join.
                    row["area"] = rd["area"];

                    // soc_ref shows the final type's reference stock, the same value
                    // GetCarbonStockData uses for both the final and the initial term.
                    row["soc_ref"] = cltF.ReferenceCarbonStock;
                    row["time_period"] = rd["time_period"];
                    row["factor_lu"] = cltF.RelativeStockChangeFactorLandUse;
                    row["factor_mr"] = cltF.RelativeStockChangeFactorTillage;
                    row["factor_i"] = cltF.RelativeStockChangeFactorInput;

                    row["factor_lu_prev"] = cltI.RelativeStockChangeFactorLandUse;
                    row["factor_mr_prev"] = cltI.RelativeStockChangeFactorTillage;
                    row["factor_i_prev"] = cltI.RelativeStockChangeFactorInput;

                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The grid never inserts rows; rows exist only through InitializeData, an inventory copy
        /// or an XML import.
        /// </summary>
        protected override void AddRow(DataRow row)
        { }

        /// <summary>
        /// Persists the two editable values of a row, time_period and documentation, keyed by
        /// record_id; every other column is derived data and is rebuilt on the next fill.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "UPDATE worksheet_3B2_2 SET ";
            sql += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
            sql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sql += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rows disappear only through the sync in FillWorksheetData, DeleteInvalidRecords,
        /// ClearDatabaseTables or ResetData.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // This overriden method is intentionally left empty.
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // This overriden method is intentionally left empty.  
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // This overriden method is intentionally left empty.
        }

        /// <summary>
        /// Passes an empty ipccCode96, so the "5A" early return in GetCarbonStockData never applies
        /// on this path.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Any gas id other than 1 gets a zero emission in Gg. For gas 1 it resolves the inventory
        /// by year, then adds up the emission that CarbonStockData.ComputeEmissions derives from
        /// the stock data of each listed code.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            if (gasId != 1)
            {   // Gas not CO2
                return new Emission(gasId, 0.0, "Gg");
            }

            Emission e = new Emission(1, 0.0, "Gg");

            int inventoryId = 0;

            try
            {
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                // A year with no inventory yields the zero emission rather than an exception.
                return e; // inventory not found
            }

            IList<CarbonStockData> data;

            // Each ArrayList element is cast to string by the foreach, so a non-string entry
            // throws InvalidCastException.
            foreach (string ipccCode in ipccCodeList)
            {
                data = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                e += CarbonStockData.ComputeEmissions(data);
            }

            return e;
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must handle null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        #endregion

        #region Uncertainty Analysis Worksheet Access

        /// <summary>
        /// Reads the activity data limits for the current country, the given inventory and
        /// category, matched by the worksheet key 'worksheet_3B2_1', the same key
        /// SaveAdUncertainties writes. With no row the limits keep their current values; with
        /// several rows the last one read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same as FillAdUncertainties but from uncertainty_ef_ext, with gas_id added to the match
        /// so each gas keeps its own limits.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Upsert: it first updates the matching row and inserts one only when the update touched
        /// zero rows. The row is keyed on the current inventory from ShrItems, not on
        /// param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "UPDATE uncertainty_ad_ext SET ";
            sql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B2_1', ";
                sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id included in both the
        /// match and the inserted values.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "UPDATE uncertainty_ef_ext SET ";
            sql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B2_1', ";
                sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        #endregion

        #region Worksheet Data Import / Export

        /// <summary>
        /// Writes one record/worksheet3B22 element for each row of the current inventory, country
        /// and given category. Only the stored fields are exported; area and the factors are
        /// rebuilt on import from the land types and afolu_area_entry.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string sql = "SELECT clt_id_init, clt_id_final, time_period, documentation ";
            sql += "FROM worksheet_3B2_2 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, rd =>
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B22");
                XmlElement xmlDataElement;

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // countryCode is written from ShrItems rather than read from the row; it is the
                // same value, because the query filters on it.
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
                // A null time_period or documentation becomes an empty element with a nil
                // attribute of value "true" in the XMLSchema-instance namespace, which
                // SaveXmlRecord reads back as SQL NULL.
                if (rd["time_period"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory. ReadToFollowing
        /// only moves forward, so the elements must appear in the order FillXmlWorksheetData writes
        /// them: countryCode, ipccCode, cltIdInit, cltIdFinal, timePeriod, documentation.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes in countryCode are doubled so the value can sit inside a quoted SQL
            // literal.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // A record whose category is not in ipccList is dropped before handleIpccCode runs, so
            // the callback sees only accepted categories.
            if(!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode.Invoke(ipccCode);

            // Conversion data is loaded before LandTypeIdInitial is read, so the initial land type
            // id is available for the id mapping below.
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }
            int ltIdInitial = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltILdFinal = xmlRecord.ReadString();

            string timePeriod;
            xmlRecord.ReadToFollowing("timePeriod");
            // GetAttribute with a qualified name matches only when the attribute's prefix is xsi.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                timePeriod = "NULL";
            }
            else
            {
                short parsedTimePeriod;
                // Text that does not parse as a short becomes NULL: "20" stays 20, while "abc" or
                // "70000", which overflows a short, both store NULL.
                timePeriod = short.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedTimePeriod)
                    ? parsedTimePeriod.ToString(CultureInfo.InvariantCulture) : "NULL";
            }

            string documentation;
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation is wrapped in quotes with inner quotes doubled, so "it's" becomes
                // 'it''s'.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // LandType.LandTypeImportIds maps, for each land type id, a custom id from the import
            // file to the local custom id. The record is inserted only when both ids are known;
            // otherwise it is silently dropped. For example, if an imported initial id 5 maps to
            // 12, the row is stored with clt_id_init 12. Convert.ToInt32 throws on text that is
            // not numeric.
            if (LandType.LandTypeImportIds[ltIdInitial].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[2].ContainsKey(Convert.ToInt32(cltILdFinal)))
            {
                string sql = "INSERT INTO worksheet_3B2_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                sql += "time_period, documentation) VALUES (";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                sql += LandType.LandTypeImportIds[ltIdInitial][Convert.ToInt32(cltIdInit)] + ", ";
                sql += LandType.LandTypeImportIds[2][Convert.ToInt32(cltILdFinal)] + ", ";
                sql += timePeriod + ", ";
                sql += documentation + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);

                // After the insert, InitializeData adds the same pair with default values to every
                // other inventory that lacks it. It skips the current inventory, because the row
                // just inserted makes DataInitialized true there.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(ltIdInitial).GetCustomLandType
                    (LandType.LandTypeImportIds[ltIdInitial][Convert.ToInt32(cltIdInit)]), Managers.MngLandType.GetItem(2).GetCustomLandType
                    (LandType.LandTypeImportIds[2][Convert.ToInt32(cltILdFinal)]));
            }
        }

        #endregion

        /// <summary>
        /// Removes the rows of one inventory and category for the country given by
        /// LandType.LandTypeImportCountryCode, not ShrItems.Country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "DELETE FROM worksheet_3B2_2 WHERE ";
            sql += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        #region Aggregation

        /// <summary>
        /// Adds this worksheet's emission, converted to Gg, onto the value already in
        /// row["em_co2"], which must hold a double, or the cast throws. Passing IpccCode96 makes a
        /// "5A" aggregation contribute nothing.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Only CO2
            row["em_co2"] = (double)row["em_co2"] +
                this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        #endregion

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion

        #region Class Specific

        #region Data Access

        /// <summary>
        /// Returns true when at least one row exists for the given inventory, country, category and
        /// custom land type pair, so duplicates also count as initialized.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT COUNT(*) FROM worksheet_3B2_2 WHERE ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "country_code = '" + countryCode + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "' AND ";
            sql += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sql;
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Idempotent seeding: for each existing inventory without the pair it inserts a row with
        /// time_period 20 and NULL documentation. With three inventories and the row present in one
        /// of them, two rows are inserted, and a second call inserts none.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            IEnumerator<KeyValuePair<int, short>> inventoryEnumerator = Inventory.GetExistingInventoryYears().GetEnumerator();

            while (inventoryEnumerator.MoveNext())
            {
                if (!DataInitialized(countryCode, inventoryEnumerator.Current.Key, ipccCode, cltI, cltF))
                {
                    sql = "INSERT INTO worksheet_3B2_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sql += "time_period, documentation) VALUES (";
                    sql += inventoryEnumerator.Current.Key + ", '" + countryCode + "', '" + ipccCode + "', ";
                    sql += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", 20, NULL)";

                    cmd.CommandText = sql;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Deletes, across all inventories, the rows of the current country and category whose
        /// final custom land type is cltF, whatever their initial type.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "DELETE FROM worksheet_3B2_2 WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Public overload without the aggregation code; the empty ipccCode96 never takes the "5A"
        /// branch.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Returns a single SoilsMineral entry in tonnes that holds the summed stock change of all
        /// rows for the inventory, country and category, or an empty list when ipccCode96 is "5A".
        /// Areas are joined for the year of the inventory, with the final land type id fixed at 2.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            if (ipccCode96 == "5A")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }

            sql = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
            sql += "FROM (worksheet_3B2_2 ws ";
            sql += "LEFT JOIN afolu_area_entry m ON (";
            sql += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            sql += "m.country_code = ws.country_code AND ";
            sql += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            sql += "m.land_type_id_final = 2 AND ";
            sql += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            sql += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            sql += "WHERE ";
            sql += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ws.country_code = '" + countryCode + "' AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;

            double carbonStock = 0.0;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Rows whose custom land type ids no longer resolve to a custom land type are
                // skipped.
                ICustomLandType cltI = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                ICustomLandType cltF = Managers.MngLandType.GetItem(2).GetCustomLandType((int)rd["clt_id_final"]);

                if (cltI == null || cltF == null)
                {
                    return;
                }

                double period = Utilities.Convert2DoubleOrDefault(rd["time_period"], 0.0);
                // A period that yields 0 is skipped, so the division below never divides by zero.
                if (period == 0.0)
                {
                    return;
                }

                // Per row: area × (SOC_ref × FLU_f × FMG_f × FI_f − SOC_ref × FLU_i × FMG_i ×
                // FI_i) / period, using the final type's SOC_ref in both terms. Example: area 100,
                // SOC_ref 50, final factors 1.0 × 1.1 × 1.0 and initial factors 0.8 × 1.0 × 1.0,
                // period 20 give 100 × (55 − 40) / 20 = 75. An area that converts to 0 adds
                // nothing.
                carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0.0) *
                    ((cltF.ReferenceCarbonStock * cltF.RelativeStockChangeFactorLandUse * cltF.RelativeStockChangeFactorTillage
                    * cltF.RelativeStockChangeFactorInput - cltF.ReferenceCarbonStock * cltI.RelativeStockChangeFactorLandUse
                    * cltI.RelativeStockChangeFactorTillage * cltI.RelativeStockChangeFactorInput)
                    / period);

            });

            return new List<CarbonStockData> { new CarbonStockData(CarbonStockType.SoilsMineral, carbonStock, "t") };
        }

        #endregion

        #region MultipleUsedStrings

        /// <summary>
        /// Localized labels built from getText; "(yr)" marks the time period and "(-)" marks the
        /// dimensionless factors.
        /// </summary>
        string SubcategoriesForReportingYear                { get {return getText(666); } }
        string SOCRef                                       { get { return String.Format("{0} {1}", getText(723), getText(711)); } }
        string TimePeriod                                   { get { return String.Format("{0} (yr)", getText(724)); } }
        string FactorLUCur                                  { get { return String.Format("{0} (-)", getText(725)); } }
        string FactorMRCur                                  { get { return String.Format("{0} (-)", getText(726)); } }
        string FactorICur                                   { get { return String.Format("{0} (-)", getText(727)); } }
        string FactorLUPrev                                 { get { return String.Format("{0} (-)", getText(728)); } }
        string FactorMRPrev                                 { get { return String.Format("{0} (-)", getText(729)); } }
        string FactorIPrev                                  { get { return String.Format("{0} (-)", getText(730)); } }

        #endregion

        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The ? placeholders are positional and bound in the order given: inventory id,
            // country code, category code. Only the current country and category are cleared for
            // that inventory.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B2_2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
