/*
 * Keeps one area record per pairing of initial and final custom land types in table
 * worksheet_3B6_3, and turns those areas into CO2 figures by multiplying each area by the final
 * land type's annual emission factor. FillWorksheetData first makes sure a row exists for every
 * valid pairing across all existing inventories, removes pairings that no longer qualify, then
 * loads the rows joined with maximum areas from afolu_area_entry into the grid built by
 * InitializeIpccDataTable. ModifyRow writes grid edits back, and XML export and import move the
 * same records, with import remapping ids through LandType.LandTypeImportIds. Uncertainty limits
 * are read and upserted in shared ext tables under the worksheet name 'worksheet_3B6_1'.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Managers = PRILANIX.Managers;

namespace PRILANIX
{
    /// <summary>
    /// Acts as a worksheet and as an ICarbonStockChange source: GetCarbonStockData feeds both
    /// ComputeEmissions and outside callers.
    /// </summary>
    internal class ws3B6_3 : AWorksheetExt, ICarbonStockChange
    {
        public ws3B6_3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //nothing to do
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            //nothing to do
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            //nothing to do
        }

        /// <summary>
        /// Duplicates every row of the source inventory into the target inventory with one INSERT
        /// ... SELECT, keeping area and documentation. record_id is not in the column list, so its
        /// value is left to the database.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(
            Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "INSERT INTO worksheet_3B6_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "area, documentation) ";
            strSQL += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "area, documentation ";
            strSQL += "FROM worksheet_3B6_3 WHERE ";
            strSQL += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. Land type conversion data must be loaded before
        /// LandTypeIdInitial is read for the initial-type subquery below, which is why the fill
        /// check comes first.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            //clear previous contents
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;

            //row identifier
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();
            // A fresh row identifier and an emptied Parameters list keep repeated calls from
            // piling up duplicate parameters.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();
            
            //record id
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // Add initial land type having custom name
            col = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // custom land type
            col = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // The label comes from a custom_name subquery whose table depends on the category's
            // initial land type, so the same code serves every initial type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName, "cltInit", this.SubcategoriesForReportingYear, "clt_id_Init")
            {
                Expression =
                    "(SELECT clt.custom_name FROM " +
                        LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                        " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_Init)"
            });

            // Add final land type having custom name
            col = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // custom land type
            col = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // The final type's name is always looked up in custom_other_land_type, which matches
            // FillWorksheetData keeping only other-land final types.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName, "cltFinal", this.SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_other_land_type clt " +
                             "WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            //area
            col = new DataColumn("area", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // Only area is registered as a timeseries activity-data parameter. area_max and
            // ef_value are display columns filled by FillWorksheetData and are never saved.
            this.Parameters.Add(new TimeseriesParameter<Double?, int>(
                col, this.Area, ParameterType.ActivityData));
            
            // Max area in Land converted to *.
            col = new DataColumn("area_max", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            
            //ef value
            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            //documentation
            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Seeds missing rows first, then reads them back. The reads therefore always see a row for
        /// every valid pairing in the current inventory.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = "";

            ipccDataTable.Clear();
            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);
                // Walks every initial × final custom type pairing. For example, 3 initial and 4
                // final types give 12 checks, and each one ends in exactly one of three outcomes:
                // skip, delete or ensure the row exists.
                foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltF in ltFinal.ListCustomLandType)
                    {
                        // Unmanaged final types are skipped without deleting anything, so their
                        // stored rows stay in the table.
                        if (! cltF.LandTypeCommonData.Managed)
                            continue;
                        // A final type whose soil type id is not 7 has its stored transition rows
                        // removed rather than shown.
                        if (cltF.LandTypeCommonData.SoilTypeId != 7)
                        {
                            LandTypeCommonData.DeleteTransition("worksheet_3B6_3", cltI, cltF);
                            continue;
                        }
                        // Pairings that IsTransissionValid rejects are deleted the same way as the
                        // soil type case.
                        if (! LandTypeCommonData.IsTransissionValid(cltI, cltF))
                        {
                            LandTypeCommonData.DeleteTransition("worksheet_3B6_3", cltI, cltF);
                            continue;
                        }
                        // Inserts empty rows for this pairing in every existing inventory that
                        // lacks one, not only the current inventory.
                        InitializeData(ShrItems.Country.Code, 
                            ShrItems.IpccCategory.IpccCode, cltI, cltF);
                    }
                }
                // The LEFT JOIN keeps worksheet rows that have no matching area entry, and
                // area_max is then NULL. The match requires the same year, country, both land type
                // ids and both custom ids.
                strSQL = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area, ";
                strSQL += "a.documentation, b.area as area_max ";
                strSQL += "FROM worksheet_3B6_3 a LEFT JOIN afolu_area_entry b ON (";
                strSQL += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                strSQL += "b.country_code = a.country_code AND ";
                strSQL += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                strSQL += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                strSQL += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                strSQL += "b.land_type_custom_id_final = a.clt_id_final) ";
                strSQL += "WHERE ";
                strSQL += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                strSQL += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSQL += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = strSQL;
                // Runs once per result row. A row whose final custom type does not resolve to
                // CustomLandTypeOtherLand is left out of the grid, but it stays in the table.
                CmdExecutor.executeReader(cmd, (IDataRecord rd) =>
                {
                    // Real final land must be other land.
                    CustomLandTypeOtherLand finalLand = 
                        ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeOtherLand;
                    if (finalLand == null)
                        return;

                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    
                    // Add land types having custom name
                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;
                    // The initial custom type is resolved by id within the category's initial land
                    // type.
                    row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    row["CustomLandTypeFinal"] = finalLand;
                    
                    row["area"] = rd["area"];
                    // A missing maximum shows as 0 instead of DBNull.
                    row["area_max"] = rd["area_max"] == System.DBNull.Value ? 0 : rd["area_max"];
                    // The emission factor is not stored per record. It is read from the final
                    // custom type on each load, so changing that type's factor changes the value
                    // shown here.
                    row["ef_value"] = finalLand.AnnualEmissionFactor;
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
        /// Grid additions are not saved. Rows reach the table only through InitializeData, the
        /// inventory copy and SaveXmlRecord.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            //nothing to do
        }

        /// <summary>
        /// Only area and documentation can change. The update is keyed by record_id alone, since
        /// the land type columns are read-only in the grid.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string strSQL = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strSQL = "UPDATE worksheet_3B6_3 SET ";
            strSQL += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            strSQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strSQL += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            //nothing to do
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Passes an empty 1996 code, so the 5B/5E short-circuit in GetCarbonStockData never
        /// applies on this path.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        private Emission ComputeEmissions(
            short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Only gas id 1 gets a computed value. Any other gas returns a zero emission in Gg.
            if (gasId != 1)
                return new Emission(gasId, 0, "Gg");
            Emission em = new Emission((short)1, 0, "Gg");

            int invId = 0;
            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // and the result is then the zero emission rather than an error.
                invId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return em;
            }

            IList<CarbonStockData> carbonStockData;
            // Adds up the carbon stock results of every listed code. An empty list leaves the
            // emission at 0.
            foreach (string ipccCode in ipccCodeList)
            {
                carbonStockData = GetCarbonStockData(invId, ShrItems.Country.Code, ipccCode, ipccCode96);
                em += CarbonStockData.ComputeEmissions(carbonStockData);
            }

            return em;
        }

        /// <summary>
        /// Returns null. Callers get no activity list from this worksheet.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            //not used to estimate KP emissions
            return null;
        }

        /// <summary>
        /// Reads limits stored under 'worksheet_3B6_1'. If no row matches, adLimits keeps its
        /// previous values, and if several match, the last one read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B6_1'";

            cmd.CommandText = strSQL;
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                adLimits.LowerLimit = (Double)data["ad_u_lower"];
                adLimits.UpperLimit = (Double)data["ad_u_upper"];
            });
        }

        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B6_1' AND ";
            strSQL += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = strSQL;
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                efLimits.LowerLimit = (Double)data["ef_u_lower"];
                efLimits.UpperLimit = (Double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Works as an upsert: it tries UPDATE first and only INSERTs when no row was affected.
        /// Both statements use the current inventory id and format numbers culture-invariantly, so
        /// a decimal comma never reaches the SQL.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ad_ext SET ";
            strSQL += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            strSQL += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            strSQL += "WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B6_1'";

            cmd.CommandText = strSQL;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                strSQL = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                strSQL += "'" + ShrItems.Country.Code + "', ";
                strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                strSQL += "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B6_1', ";
                strSQL += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                strSQL += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same upsert as the activity-data version, with gas_id added to both the match and the
        /// inserted columns, so each gas keeps its own limits.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ef_ext SET ";
            strSQL += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            strSQL += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            strSQL += "WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B6_1' AND ";
            strSQL += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = strSQL;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                strSQL = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                strSQL += "'" + ShrItems.Country.Code + "', ";
                strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                strSQL += "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B6_1', ";
                strSQL += param.Gas.Id.ToString() + ", ";
                strSQL += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                strSQL += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record/worksheet3B63 element pair per table row. The country code comes from
        /// ShrItems rather than the row itself.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string strSQL = "SELECT clt_id_init, clt_id_final, area, documentation ";
            strSQL += "FROM worksheet_3B6_3 WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strSQL;
            CmdExecutor.executeReader(cmd, (IDataRecord rd) =>
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B63");
                XmlElement xmlDataElement;

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("area");
                // A NULL area is written as an xsi:nil="true" attribute in the XMLSchema-instance
                // namespace, which SaveXmlRecord checks for on import. Non-null values are
                // culture-invariant so they parse back with InvariantCulture.
                if (rd["area"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// The reader only moves forward, so the fields must be read in the same order
        /// FillXmlWorksheetData writes them. Records whose IPCC code is not in ipccList are dropped
        /// before handleIpccCode is called.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, 
            Action<string> handleIpccCode)
        {
            string strSQL;
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            string ipccCode;
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);

            string cltIdInit;
            string cltIdFinal;
            string valArea;
            string valDoc;

            IpccCategory ipccNode = Managers.MngIpccCategory.GetItem(ipccCode);
            // Conversion data is loaded for the imported category itself, which may differ from
            // the current ShrItems category.
            if (ipccNode.LandTypeConversionDataEmpty)
                ipccNode.FillLandTypeConversionData();
            int typeId = ipccNode.LandTypeIdInitial;
            xmlRecord.ReadToFollowing("cltIdInit");
            cltIdInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal");
            cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("area");
            // Checks for the prefixed nil attribute written on export. Otherwise the text is
            // parsed and re-emitted invariantly, so only a numeric literal reaches the SQL, and
            // bad text throws FormatException.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                valArea = "NULL";
            else
                valArea = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                valDoc = "NULL";
            else
                valDoc = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // A record is imported only when both ids have mappings: the initial id in the map for
            // the category's initial land type, and the final id in the map for land type id 6.
            // For example, if file id 12 maps to 34, the row is stored with clt_id_init 34.
            if (LandType.LandTypeImportIds[typeId].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[6].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                strSQL = "INSERT INTO worksheet_3B6_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                strSQL += "area, documentation) VALUES (";
                strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode + "', ";
                strSQL += LandType.LandTypeImportIds[typeId][Convert.ToInt32(cltIdInit)] + ", ";
                strSQL += LandType.LandTypeImportIds[6][Convert.ToInt32(cltIdFinal)] + ", ";
                strSQL += valArea + ", ";
                strSQL += valDoc + ")";

                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);
                // Fills the other inventories for the new pairing. The row just inserted makes
                // DataInitialized true for the current inventory, so it is not inserted twice.
                InitializeData(countryCode, ipccCode, 
                    Managers.MngLandType.GetItem(typeId).GetCustomLandType(
                        LandType.LandTypeImportIds[typeId][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem(6).GetCustomLandType(
                        LandType.LandTypeImportIds[6][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes by LandType.LandTypeImportCountryCode, not by the current country, which clears
        /// rows ahead of an import for that country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "DELETE FROM worksheet_3B6_3 WHERE ";
            strSQL += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            strSQL += "inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds to whatever em_co2 already holds. For example, 2.5 plus a computed 0.3 Gg gives
            // 2.8. IpccCode96 is passed on, so for 5B or 5E this adds 0.
            row["em_co2"] = (Double)row["em_co2"] + 
                this.ComputeEmissions(year, ipccAggList.IpccCodeList, 
                (short)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            //not used to estimate KP emissions
        }

        /// <summary>
        /// True when at least one row exists for the inventory, country, code and both custom type
        /// ids.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId,
            string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT COUNT(*) FROM worksheet_3B6_3 WHERE ";
            strSQL += "inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + EscapeLiteral(countryCode) + "' AND ";
            strSQL += "ipcc_code = '" + EscapeLiteral(ipccCode) + "' AND ";
            strSQL += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            strSQL += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = strSQL;
            return ((int)CmdExecutor.executeScalar(cmd) == 0) ? false : true;
        }

        /// <summary>
        /// Can be called repeatedly without creating duplicates: each existing inventory gets one
        /// row with NULL area and documentation only if it has none for this pairing.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, 
            ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            foreach (KeyValuePair<int, short> pair in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, pair.Key, ipccCode, cltI, cltF))
                {
                    strSQL = "INSERT INTO worksheet_3B6_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    strSQL += "area, documentation) VALUES (";
                    strSQL += pair.Key + ", '" + EscapeLiteral(countryCode) + "', '" + EscapeLiteral(ipccCode) + "', ";
                    strSQL += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL)";

                    cmd.CommandText = strSQL;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Turns null into an empty string and doubles single quotes. For example, a'b becomes
        /// a''b.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }


        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Collapses all rows for one inventory, country and code into a single SoilsOrganic entry
        /// in "t". The list therefore always has one element, with stock 0 when no rows match.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(
            int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // For the 1996 codes 5B and 5E, returns an empty list, so ComputeEmissions adds
            // nothing for them.
            if (ipccCode96 == "5B" || ipccCode96 == "5E")
                return new List<CarbonStockData>();

            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ws.area, ws.clt_id_final ";
            strSQL += "FROM worksheet_3B6_3 ws ";
            strSQL += "WHERE ";
            strSQL += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL += "ws.country_code = '" + countryCode + "' AND ";
            strSQL += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strSQL;


            double carbonStock = 0;
            CmdExecutor.executeReader(cmd, (IDataRecord rd) =>
            {
                CustomLandTypeOtherLand clt =
                    Managers.MngLandType.GetItem(6).GetCustomLandType(
                        (int)rd["clt_id_final"]) as CustomLandTypeOtherLand;
                if (clt == null)
                    return;
                // Adds up area × factor, counting a NULL area as 0. For example, 100 ha × 0.5 plus
                // 40 ha × 1.2 gives 98. Rows whose final type is not other land were already
                // skipped above.
                carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0d) * clt.AnnualEmissionFactor;
            });
            return new List<CarbonStockData> { new CarbonStockData(
                CarbonStockType.SoilsOrganic, carbonStock, "t") };
        }

        private string SubcategoriesForReportingYear
        {
            // Localized label used for the two row-identifier parameters.
            get { return this.getText(666); }
        }

        private string Area
        {
            // Localized label with " (ha)" appended, used for the area timeseries parameter.
            get { return string.Format("{0} (ha)", this.getText(753)); }
        }

        private string EmissionFactor
        {
            // Joins two localized texts with a single space.
            get { return string.Format("{0} {1}", this.getText(707), this.getText(708)); }
        }
    }
}
