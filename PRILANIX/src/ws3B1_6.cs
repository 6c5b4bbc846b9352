/*
 * Keeps the rows of worksheet_3B1_6 (one per inventory, initial and final custom land type pair,
 * and vegetation kind 'Deadwood' or 'Litter') and turns them into a CO2 figure. FillWorksheetData
 * first seeds or deletes rows for each land type pair through InitializeData and DeleteTransition.
 * It then loads the rows, joined to their afolu_area_entry area, into the grid table whose columns
 * InitializeIpccDataTable defines, and ModifyRow writes edits back. GetCarbonStockData sums area ×
 * (new − old) / time_period into one DOM stock figure, which ComputeEmissions and AddEmissions
 * turn into CO2. For Litter rows the new value comes from the final custom land type's Litter
 * property, not from the stored column, whether rows are loaded, shown as cells or computed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Grid rows are never inserted or deleted through AddRow and DeleteRow. Rows come into being
    /// only through InitializeData, CopyInventoryWorksheetActivityAndEmissionData and
    /// SaveXmlRecord.
    /// </summary>
    internal class ws3B1_6 : AWorksheetExt, ICarbonStockChange
    {
        public ws3B1_6(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Empty because rows for an inventory are created per land type pair by InitializeData,
        /// which FillWorksheetData and SaveXmlRecord call, not when the inventory is set up.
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

        /// <summary>
        /// Copies every row of the source inventory into the target inventory with all stored
        /// columns unchanged except inventory_id. record_id is not in the column list, and area is
        /// not stored here, so it comes from the join at load time.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "INSERT INTO worksheet_3B1_6 (";
            query += "inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) ";
            query += "SELECT "; 
            // The target id is written as a literal in the SELECT list, so every copied row is
            // stamped with the new inventory while the WHERE clause still filters on the source
            // id.
            query += targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
            query += "FROM worksheet_3B1_6 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rows are cleared before columns so the table can be rebuilt on every call. RowIdentifier
        /// parameters (initial type, final type, vegetation) label a timeseries row, and Parameters
        /// (dead_wood_new, dead_wood_old, time_period) are the per-year values a user can edit.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // Conversion data must be loaded before LandTypeIdInitial is read below, because it
            // picks the lookup table for the initial custom land type.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // A new RowIdentifier and cleared Parameters stop a repeated call from registering the
            // same parameters twice.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The initial side's table depends on the category's initial land type. The expression
            // is a SQL subquery that turns clt_id_init into the custom_name used as the row label.
            string tableName = LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial);
            string expression = "(SELECT clt.custom_name FROM " + tableName + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)";
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init") { Expression = expression });

            column = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Unlike the initial side, the final side always looks up names in
            // custom_forest_land_type.
            expression = "(SELECT clt.custom_name FROM custom_forest_land_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)";
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final") { Expression = expression });

            column = new DataColumn("vegetation", Type.GetType("System.String"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, VegetationType));

            // Read-only because it is filled from the afolu_area_entry join. ModifyRow never
            // writes it.
            column = new DataColumn("area", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("dead_wood_new", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, DeadWoodNew, ParameterType.ActivityData));

            column = new DataColumn("dead_wood_old", Type.GetType("System.Double"));
            // The defaults 0.0 and 20 match the values InitializeData inserts for new rows.
            column.DefaultValue = 0.0;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, DeadWoodOld, ParameterType.ActivityData));

            column = new DataColumn("time_period", Type.GetType("System.Int16"));
            column.DefaultValue = (short)20;
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<short?, int>(column, TimePeriod, ParameterType.Other));

            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Exceptions are rethrown to the caller, so a failure while seeding rows leaves the table
        /// empty, because it was cleared first.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();
            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Checks every initial × final custom land type pair, but only where the final
                // type is managed. For example, 3 initial and 2 managed final types give 6 pairs.
                // Invalid transitions have their rows deleted; valid ones get rows for every
                // inventory year if they lack them.
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                        if (cltFinal.LandTypeCommonData.Managed == true)
                        {
                            if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
                                LandTypeCommonData.DeleteTransition("worksheet_3B1_6", cltInitial, cltFinal);
                            else
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                        }

                // The LEFT JOIN keeps worksheet rows that have no area entry for the current
                // inventory year. For those rows area is DBNull.
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, a.dead_wood_new, ";
                query += "a.dead_wood_old, a.time_period, a.documentation, b.area ";
                query += "FROM worksheet_3B1_6 a ";
                query += "LEFT JOIN afolu_area_entry b ON (";
                query += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                query += "b.country_code = a.country_code AND ";
                query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                query += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                query += "b.land_type_custom_id_final = a.clt_id_final) ";
                query += "WHERE ";
                query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                // Sorting by both ids and then vegetation keeps the rows of each land type pair
                // together in the grid.
                query += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, (IDataRecord rd) =>
                {
                    // Rows whose final id does not resolve to a CustomLandTypeForest under ltFinal
                    // are skipped, not shown.
                    CustomLandTypeForest cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
                    if (cltFinal == null) return;
                    DataRow newRow = ipccDataTable.NewRow();
                    newRow["record_id"] = rd["record_id"];
                    newRow["LandTypeInit"] = ltInitial;
                    newRow["LandTypeFinal"] = ltFinal;
                    newRow["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    newRow["CustomLandTypeFinal"] = cltFinal;
                    newRow["vegetation"] = rd["vegetation"];
                    newRow["area"] = rd["area"];
                    // This comparison is case-sensitive, while OnNewTimeseriesCell lowercases
                    // before comparing. Rows seeded by InitializeData use exactly 'Litter'.
                    if (Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty) == "Litter")
                        newRow["dead_wood_new"] = cltFinal.Litter;
                    else
                        newRow["dead_wood_new"] = rd["dead_wood_new"];
                    newRow["dead_wood_old"] = rd["dead_wood_old"];
                    newRow["time_period"] = rd["time_period"];
                    newRow["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(newRow);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes only the editable columns, keyed by record_id. Vegetation, the land type ids and
        /// area are never updated. A Litter row's dead_wood_new in the table holds cltFinal.Litter,
        /// so saving such a row stores that value in the column.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_3B1_6 SET ";
            query += "dead_wood_new = " + Utilities.FormatNumberToQueryValue(row["dead_wood_new"]) + ", ";
            query += "dead_wood_old = " + Utilities.FormatNumberToQueryValue(row["dead_wood_old"]) + ", ";
            query += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
            // "NULL" is passed as the fallback that FormatStringToQueryValue receives for
            // documentation.
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// The empty ipccCode96 matches none of "5A", "5C" or "5D", so GetCarbonStockData applies
        /// no 1996 category filter.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Only gas id 1 can give a nonzero result. Any other gas, or a year with no inventory
        /// (GetIdByYear throwing ArgumentOutOfRangeException), returns zero in Gg. Otherwise the
        /// stock data of each code in the list is converted and added up with Emission's +
        /// operator.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            if (gasId != 1) return new Emission(gasId,0,"Gg");
            Emission co2 = new Emission(1,0,"Gg");
            IList<CarbonStockData> stockData;
            int inventoryId = 0;
            try { inventoryId = Inventory.GetIdByYear(inventoryYear); }
            catch (ArgumentOutOfRangeException) { return co2; }
            foreach (string ipccCode in ipccCodeList)
            {
                stockData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                co2 += CarbonStockData.ComputeEmissions(stockData);
            }
            return co2;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Limits are keyed by country, inventory, category and the worksheet key
        /// 'worksheet_3B1_1', the same key the save methods write. If no row matches, adLimits is
        /// left as it was. If several match, the last row read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, also narrowed by gas id.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Upsert: an UPDATE is tried first, and only if it affects zero rows is an INSERT with the
        /// same key issued. Values are formatted culture-invariantly, so the decimal separator in
        /// the SQL text does not depend on the user's locale. This keys on the current inventory,
        /// not on param.InventoryId as the fill methods do.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "UPDATE uncertainty_ad_ext SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1'";
            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B1_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same UPDATE-then-INSERT pattern as SaveAdUncertainties, with gas id added to the key and
        /// to the inserted columns.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B1_1', ";
                query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record/worksheet3B16 element per stored row of the current inventory for the
        /// given category. The child order (countryCode, ipccCode, cltIdInit, cltIdFinal,
        /// vegetation, deadWoodNew, deadWoodOld, timePeriod, documentation) must stay as it is,
        /// because SaveXmlRecord reads the fields back in that order. record_id and area are not
        /// exported.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT clt_id_init, clt_id_final, vegetation, dead_wood_new, dead_wood_old, time_period, documentation "; query +=
                "FROM worksheet_3B1_6 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, (IDataRecord rd) =>
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B16");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // The country code comes from ShrItems, not from the row.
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
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("vegetation");
                xmlDataElement.InnerText = rd["vegetation"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("deadWoodNew");
                // A null column becomes an empty element carrying a nil attribute in the XML
                // Schema instance namespace, so it can be told apart from an empty value.
                if (rd["dead_wood_new"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_new"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("deadWoodOld");
                if (rd["dead_wood_old"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_old"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
                if (rd["time_period"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);
                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record strictly in order with ReadToFollowing, so a reordered or
        /// missing element makes later reads skip ahead. A record whose category is not in ipccList
        /// is dropped before handleIpccCode is called. String values have their single quotes
        /// doubled before they go into the SQL text.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string countryCode; xmlRecord.ReadToFollowing("countryCode"); countryCode = xmlRecord.ReadString().Replace("'", "''");
            string ipccCode; xmlRecord.ReadToFollowing("ipccCode"); ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            string cltIdInit, cltIdFinal, vegetation, deadWoodNew, deadWoodOld, timePeriod, documentation;
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty) ipcc.FillLandTypeConversionData();
            // The initial land type id of the category selects which import id map translates
            // cltIdInit. The final id is always translated through map 1.
            int cltDataIndex = ipcc.LandTypeIdInitial;
            xmlRecord.ReadToFollowing("cltIdInit"); cltIdInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal"); cltIdFinal = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("vegetation"); vegetation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            // A nil flag read under the qualified name xsi:nil gives SQL NULL. Otherwise the text
            // goes through ToSqlNumber, which also gives NULL for text it cannot parse.
            xmlRecord.ReadToFollowing("deadWoodNew"); if (xmlRecord.GetAttribute("xsi:nil") == "true") deadWoodNew = "NULL"; else deadWoodNew = ToSqlNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("deadWoodOld"); if (xmlRecord.GetAttribute("xsi:nil") == "true") deadWoodOld = "NULL"; else deadWoodOld = ToSqlNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("timePeriod"); if (xmlRecord.GetAttribute("xsi:nil") == "true") timePeriod = "NULL"; else timePeriod = ToSqlNumber(xmlRecord.ReadString());
            xmlRecord.ReadToFollowing("documentation"); if (xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL"; else documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            // The record is skipped unless both exported ids have a mapping. Convert.ToInt32
            // throws a FormatException if the id text is not an integer.
            if (LandType.LandTypeImportIds[cltDataIndex].ContainsKey(Convert.ToInt32(cltIdInit)) && LandType.LandTypeImportIds[1].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                string query = "INSERT INTO worksheet_3B1_6 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId + ", '" + countryCode + "', '" + ipccCode + "', ";
                query += LandType.LandTypeImportIds[cltDataIndex][Convert.ToInt32(cltIdInit)].ToString() + ", ";
                query += LandType.LandTypeImportIds[1][Convert.ToInt32(cltIdFinal)].ToString() + ", ";
                query += vegetation + ", " + deadWoodNew + ", " + deadWoodOld + ", " + timePeriod + ", ";
                query += documentation + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
                // Runs after the insert, so DataInitialized already counts the imported row for
                // the current inventory and does not seed it again. For the other inventory years
                // that lack the pair, Deadwood and Litter rows are seeded. The Deadwood and Litter
                // records of one pair arrive separately, and each is inserted here.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(cltDataIndex).GetCustomLandType(LandType.LandTypeImportIds[cltDataIndex][Convert.ToInt32(cltIdInit)]), Managers.MngLandType.GetItem(1).GetCustomLandType(LandType.LandTypeImportIds[1][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float, which allows a sign, a decimal
        /// point and an exponent but no thousands separator. It writes the result in round-trip "R"
        /// form. For example, "2e3" becomes "2000", while "1,5" fails and becomes "NULL".
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number.ToString("R", CultureInfo.InvariantCulture) : "NULL";
        }

        /// <summary>
        /// Deletes by LandType.LandTypeImportCountryCode rather than the current country from
        /// ShrItems.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "DELETE FROM worksheet_3B1_6 WHERE ";
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this worksheet's CO2 in Gg to the row's running em_co2 total, passing the
        /// aggregate's 1996 code so the 5A/5C/5D filters apply. em_co2 must already hold a double,
        /// or the cast throws.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase,
            short yearT) { }

        /// <summary>
        /// True if the pair has any row at all in that inventory, whatever its vegetation. The cast
        /// needs the scalar to be a boxed Int32.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand(); string query = string.Empty;
            query = "SELECT COUNT(*) FROM worksheet_3B1_6 WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            query += "clt_id_final = " + cltF.Id.ToString();
            cmd.CommandText = query;
            if ((int)CmdExecutor.executeScalar(cmd) == 0) return false; else return true;
        }

        /// <summary>
        /// For each existing inventory year with no rows for the pair, inserts a Deadwood row and a
        /// Litter row, each with dead_wood_new NULL, dead_wood_old 0 and time_period 20.
        /// INSERT…SELECT from custom_forest_land_type inserts nothing unless that table holds
        /// cltF.Id for the given country, and it takes country_code from that row. For example,
        /// with 3 inventories of which 1 already has the pair, 4 rows are inserted.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand(); string query = string.Empty;
            foreach (KeyValuePair<int, short> year in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, year.Key, ipccCode, cltI, cltF))
                {
                    query = "INSERT INTO worksheet_3B1_6 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) ";
                    query += "SELECT " + year.Key + ", a.country_code, ";
                    query += "'" + ipccCode + "', " + cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    query += "'Deadwood', NULL, 0, 20, NULL ";
                    query += "FROM custom_forest_land_type a WHERE ";
                    query += "a.country_code = '" + countryCode + "' AND ";
                    query += "a.ID = " + cltF.Id.ToString();
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);

                    query = "INSERT INTO worksheet_3B1_6 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) ";
                    query += "SELECT " + year.Key + ", a.country_code, ";
                    query += "'" + ipccCode + "', " + cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    query += "'Litter', NULL, 0, 20, NULL ";
                    query += "FROM custom_forest_land_type a WHERE ";
                    query += "a.country_code = '" + countryCode + "' AND ";
                    query += "a.ID = " + cltF.Id.ToString();
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// For Litter rows the dead_wood_new cell is always locked. It shows cltFinal.Litter when
        /// the final id resolves to a CustomLandTypeForest under land type 1, and otherwise keeps
        /// its loaded value. Unlike FillWorksheetData, the vegetation check here ignores case.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if (tsCell.Parameter.DbColumnName == "dead_wood_new" && Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter")
            {
                CustomLandTypeForest cltFinal = Managers.MngLandType.GetItem(1).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
                if (cltFinal != null) tsCell.Value = cltFinal.Litter;
                tsCell.IsEditable = false;
            }
        }



        /// <summary>
        /// Same as the private overload with no 1996 category filter.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        { return GetCarbonStockData(inventoryId, countryCode, ipccCode, ""); }

        /// <summary>
        /// Builds a single DOM stock entry in tonnes. "5D" gives an empty list, and so a zero
        /// emission. When the initial land type is 1, rows are left out for "5C". Otherwise rows
        /// whose final type is abandoned are left out of "5A", and rows whose final type is not
        /// abandoned are left out of "5C".
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode,
            string ipccCode96)
        {
            if (ipccCode96 == "5D") return new List<CarbonStockData>();
            
            DbCommand cmd = CmdFactory.getDbCommand(); string query = string.Empty;
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            // Conversion data must be loaded before LandTypeIdInitial is used in the join and in
            // the filter below.
            if (ipcc.LandTypeConversionDataEmpty) ipcc.FillLandTypeConversionData();
            query = "SELECT m.area, ws.dead_wood_new, ws.dead_wood_old, ws.time_period, ws.clt_id_final, ws.vegetation ";
            query += "FROM (worksheet_3B1_6 ws ";
            query += "LEFT JOIN afolu_area_entry m ON (";
            // Areas are matched on the year of the requested inventory, not of the current one.
            // The final land type is fixed to 1 in the join.
            query += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            query += "m.country_code = ws.country_code AND ";
            query += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            query += "m.land_type_id_final = 1 AND ";
            query += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            query += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            query += "WHERE ";
            query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ws.country_code = '" + countryCode + "' AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;

            double carbonStock = 0.0;

            CmdExecutor.executeReader(cmd, rd =>
                {
                    CustomLandTypeForest cltFinal = 
                        Managers.MngLandType.GetItem(1).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
                    if (cltFinal == null) return;

                    if (ipcc.LandTypeIdInitial == 1)
                    {
                        if (ipccCode96 == "5C") return;
                    }
                    else
                    {
                        if (ipccCode96 == "5A" && cltFinal.Abandoned) return;
                        if (ipccCode96 == "5C" && !cltFinal.Abandoned) return;
                    }

                    double delta = 0.0;
                    // A NULL or zero time_period gives delta 0, which avoids division by zero. The
                    // unboxing cast to short at the division needs the reader to return an Int16.
                    if (Utilities.Convert2Int16OrDefault(rd["time_period"], (short)0) != 0)
                    {
                        // For example, a Litter row with cltFinal.Litter 10, dead_wood_old 4,
                        // time_period 20 and area 100 gives delta (10 − 4) / 20 = 0.3 and adds 30
                        // t. A NULL area counts as 0, so that row adds nothing.
                        double finalAmount = Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty) == "Litter" ? cltFinal.Litter : 
                            Utilities.Convert2DoubleOrDefault(rd["dead_wood_new"], 0.0);
                        delta = (finalAmount - Utilities.Convert2DoubleOrDefault(rd["dead_wood_old"], 0.0)) / (short)rd["time_period"];
                    }
                    carbonStock = carbonStock + Utilities.Convert2DoubleOrDefault(rd["area"], 0.0)*delta;
                });

            return new List<CarbonStockData> { new CarbonStockData(CarbonStockType.DOM, carbonStock, "t")};
        }

        /// <summary>
        /// Grid captions built from translated text. DeadWoodNew and DeadWoodOld share the same
        /// suffix text.
        /// </summary>
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        private string DeadWoodNew { get { return string.Format("{0} {1}", getText(710), getText(711)); } }
        private string DeadWoodOld { get { return string.Format("{0} {1}", getText(712), getText(711)); } }
        private string TimePeriod { get { return string.Format("{0} (yr)", getText(713)); } }
        private string VegetationType { get { return getText(636); } }
    }
}
