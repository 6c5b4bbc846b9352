/*
 * Keeps one area record per pairing of a custom initial land type with a custom forest type,
 * stored in worksheet_3B1_5 under an inventory, country and IPCC code. FillWorksheetData first
 * brings the stored rows in line with the managed final custom types: it deletes rows for
 * non-organic soils and for invalid transitions, and seeds empty rows in every existing inventory
 * for valid ones. It then loads the rows into the columns that InitializeIpccDataTable defines,
 * and ModifyRow writes user edits back. XML export and import carry the same fields, with custom
 * type ids remapped on import. CO2 emissions come from summing area times the forest type's
 * emission factor into one soil organic carbon stock per IPCC code. Most methods read the current
 * country, category and inventory from ShrItems, so that shared state must be set before they are
 * called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose rows are never added or deleted from the grid directly: they are created and
    /// removed by the transition checks in FillWorksheetData, and only area and documentation are
    /// editable.
    /// </summary>
    class ws3B1_5 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        #region Protected Methods

        public ws3B1_5(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        { }

        /// <summary>
        /// Nothing is prepared per inventory here, because InitializeData creates rows on demand
        /// when the worksheet is filled or when records are imported.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {}

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {}

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {}

        /// <summary>
        /// Copies every stored row of the source inventory, with the target inventory id written in
        /// as a literal. record_id appears in neither column list, so the copies do not reuse the
        /// source record ids. area_max and ef_value are not columns of this table; they are derived
        /// again each time the worksheet is filled.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            //Copy activity data
            sqlString = "INSERT INTO worksheet_3B1_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sqlString += "area, documentation) ";
            sqlString += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sqlString += "area, documentation ";
            sqlString += "FROM worksheet_3B1_5 WHERE ";
            sqlString += "inventory_id = " + sourceInventory.InventoryId.ToString();
            dbCmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Rebuilds the in-memory schema from scratch. Rows are cleared before columns so the table
        /// is empty when its schema is replaced, and any calling code that reads columns by name
        /// depends on the names defined here.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;

            // Conversion data is loaded lazily because LandTypeIdInitial is needed below to choose
            // the table that the initial row identifier's SQL expression reads from.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // Row Identifier TimeseriesParameter
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            // Timeseries parameters are cleared so that initializing the table again does not
            // register the area parameter twice.
            Parameters.Clear();

            // record_id holds the database key that ModifyRow uses in its WHERE clause, so it must
            // be carried through from the SELECT in FillWorksheetData.
            col = new DataColumn("record_id", Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            
            // The land type columns hold LandType and ICustomLandType objects rather than ids, and
            // they are read-only because only FillWorksheetData sets them.
            col = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // This column is followed by a row identifier whose SQL expression looks up the custom
            // name in the table for the category's initial land type. Time-series rows are
            // therefore labelled by name instead of by clt_id_init.
            col = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // Row Identifier
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init") 
            { 
                Expression = "(SELECT clt.custom_name FROM " +
                LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial)+ " clt WHERE clt.ID = "+ ipccDataTable.TableName +".clt_id_init)"
            });

            col = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // The row identifier that follows this column reads the final custom name from
            // custom_forest_land_type by clt_id_final.
            col = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // Row Identifier
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_forest_land_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            // Area is the only column registered as a timeseries activity-data parameter,
            // captioned with the Area label and its hectare unit.
            col = new DataColumn("area", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Parameters
            this.Parameters.Add(new TimeseriesParameter<double?, int>(col, Area, ParameterType.ActivityData));

            // area_max comes from the afolu_area_entry join and is 0 when no entry matches;
            // ModifyRow never writes it back.
            col = new DataColumn("area_max", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // ef_value is the final forest type's EmissionFactor, copied in at fill time for
            // display; it is not stored in worksheet_3B1_5.
            col = new DataColumn("ef_value", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // documentation may be null, and ModifyRow saves it together with area.
            col = new DataColumn("documentation", Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Works in two phases: it first adds and deletes database rows so they match the current
        /// custom land types, and only then reads the rows for the current inventory into the
        /// table.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = "";

            ipccDataTable.Clear();

            try
            {
                // Both land types come from the current IPCC category: the initial one provides
                // the source custom types, and the final one provides the custom types checked for
                // management and soil.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                //Ensure all the transitions exists to be reported for this years and delete old data
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {
                    // Visits every initial/final custom type pair. In the non-organic branch the
                    // work depends only on the final type, so DeleteInvalidRecords runs once for
                    // each initial type paired with that final type.
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        // Only managed final types are examined; rows for unmanaged final types
                        // are neither deleted nor seeded here.
                        if (cltFinal.LandTypeCommonData.Managed)
                        {
                            // Delete inconsitences
                            if (cltFinal.LandTypeCommonData.SoilTypeId != (int)SoilType.Organic)
                            {
                                // For a non-organic soil type, every row ending in this final type
                                // is deleted for the current country and category across all
                                // inventories, because DeleteInvalidRecords has no inventory
                                // filter.
                                DeleteInvalidRecords(cltFinal);
                            }
                            else
                            {
                                // Delete all dynamic records not belonging to any allowed transition
                                if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
                                {
                                    // For organic soils, a pair that fails IsTransissionValid has
                                    // its rows removed through the shared DeleteTransition helper.
                                    LandTypeCommonData.DeleteTransition("worksheet_3B1_5", cltInitial, cltFinal);
                                }
                                else
                                {
                                    // A valid organic pair gets a NULL-area row in each existing
                                    // inventory that lacks one. For example, with three
                                    // inventories and one new pair, three rows are inserted.
                                    InitializeData(ShrItems.Country.Code,  ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                                }
                            }
                        }
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no matching afolu_area_entry. The
                // area entry is matched by the current inventory year, the category's two land
                // type ids, and the row's own pair of custom ids.
                sqlString = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area, ";
                sqlString += "a.documentation, b.area as area_max ";
                sqlString += "FROM worksheet_3B1_5 a ";
                sqlString += "LEFT JOIN afolu_area_entry b ON (";
                sqlString += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                sqlString += "b.country_code = a.country_code AND ";
                sqlString += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                sqlString += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                sqlString += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                sqlString += "b.land_type_custom_id_final = a.clt_id_final) ";
                sqlString += "WHERE ";
                sqlString += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sqlString += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlString += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
                dbCmd.CommandText = sqlString;

                CmdExecutor.executeReader(dbCmd, (rd) =>
                {
                    // Rows whose final id does not resolve to a CustomLandTypeForest are skipped,
                    // so they stay in the database but never appear in the grid.
                    CustomLandTypeForest finalCustomLandTypeForest = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
                    if (finalCustomLandTypeForest == null)
                        return;

                    DataRow dr = ipccDataTable.NewRow();
                    dr["record_id"] = rd["record_id"];
                    dr["LandTypeInit"] = ltInitial;
                    dr["LandTypeFinal"] = ltFinal;
                    dr["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    dr["CustomLandTypeFinal"] = finalCustomLandTypeForest;
                    dr["area"] = rd["area"];
                    // A missing area entry is shown as a maximum of 0 rather than DBNull, so
                    // area_max always holds a double.
                    dr["area_max"] = rd["area_max"] == DBNull.Value ? (double)0 : rd["area_max"];
                    dr["ef_value"] = finalCustomLandTypeForest.EmissionFactor;
                    dr["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(dr);
                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Rows are not inserted from the grid, because InitializeData creates every row this
        /// worksheet shows.
        /// </summary>
        protected override void AddRow(DataRow row)
        {}

        /// <summary>
        /// Writes only area and documentation, matched by record_id; the land type columns,
        /// area_max and ef_value are derived and are never saved.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sqlString = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();
            
            sqlString = "UPDATE worksheet_3B1_5 SET ";
            sqlString += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            sqlString += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sqlString += "WHERE record_id = " + row["record_id"].ToString();
            dbCmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Rows are not deleted from the grid; they are removed by the transition checks in
        /// FillWorksheetData or by ResetData.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        { }
        
        #endregion

        #region Public Methods

        /// <summary>
        /// No emission factor table is built here, because each row's factor comes from its final
        /// custom forest type.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {}

        /// <summary>
        /// Passes an empty ipccCode96, so the 5A/5C exclusion in GetCarbonStockData never applies
        /// through this overload.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {           
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, string.Empty);
        }

        private Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Only CO2 is computed; any other gas gets a zero emission in Gg.
            if (gasId != (short)Gas.CO2)
                return new Emission(gasId, 0, UnitsMag.Gg);

            Emission sumEmissionGg = new Emission((short)Gas.CO2, 0, UnitsMag.Gg);
            int inventoryId = 0;

            try
            {
                // If the year lookup throws ArgumentOutOfRangeException, zero CO2 is returned
                // instead of the exception propagating.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return sumEmissionGg;
            }

            // Each IPCC code adds its own carbon stock list. For example, codes whose stocks give
            // 3 Gg and 2 Gg sum to 5 Gg.
            foreach (string ipccCode in ipccCodeList)
            {

                IList<CarbonStockData> selectedSoilsOrganicCarbonStocks= GetCarbonStockData(inventoryId,
                                                                           ShrItems.Country.Code, ipccCode, ipccCode96);

                sumEmissionGg += CarbonStockData.ComputeEmissions(selectedSoilsOrganicCarbonStocks);                    

            }

            return sumEmissionGg;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the activity-data limits. Every returned row overwrites both limits, so the last
        /// row wins, and with no rows adLimits keeps its incoming values. The worksheet key is the
        /// same literal that SaveAdUncertainties writes.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3B1_1'";
            dbCmd.CommandText = sqlString;

            CmdExecutor.executeReader(dbCmd, (data) =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Works like FillAdUncertainties, but the emission factor limits are also keyed by gas id.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3B1_1' AND ";
            sqlString += "gas_id = " + param.Gas.Id.ToString();
            dbCmd.CommandText = sqlString;

            CmdExecutor.executeReader(dbCmd, (data) =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Upserts the activity-data limits for the current inventory by trying an UPDATE first and
        /// inserting only when no row was affected.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "UPDATE uncertainty_ad_ext SET ";
            // Limits are formatted through the invariant-culture helper, so the SQL text does not
            // depend on the user's number format.
            sqlString += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sqlString += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sqlString += "WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3B1_1'";
            dbCmd.CommandText = sqlString;
            
            // For example, on the first save for a category the UPDATE matches 0 rows and the
            // INSERT creates the row; later saves match 1 row and skip the INSERT.
            if (CmdExecutor.executeNonQuery(dbCmd) == 0)
            {
                sqlString = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sqlString += "'" + ShrItems.Country.Code + "', ";
                sqlString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlString += "'" + param.IpccCategory.IpccCode + "', ";
                sqlString += "'worksheet_3B1_1', ";
                sqlString += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sqlString += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                dbCmd.CommandText = sqlString;
                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas id added to both the
        /// match and the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            sqlString = "UPDATE uncertainty_ef_ext SET ";
            sqlString += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sqlString += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sqlString += "WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlString += "worksheet = 'worksheet_3B1_1' AND ";
            sqlString += "gas_id = " + param.Gas.Id.ToString();
            dbCmd.CommandText = sqlString;

            if (CmdExecutor.executeNonQuery(dbCmd) == 0)
            {
                sqlString = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sqlString += "'" + ShrItems.Country.Code + "', ";
                sqlString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlString += "'" + param.IpccCategory.IpccCode + "', ";
                sqlString += "'worksheet_3B1_1', ";
                sqlString += param.Gas.Id.ToString() + ", ";
                sqlString += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sqlString += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                dbCmd.CommandText = sqlString;
                CmdExecutor.executeNonQuery(dbCmd);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Writes one record element per stored row of the current inventory, each wrapping a
        /// worksheet3B15 element. The country code comes from shared state rather than from the
        /// row.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement, xmlWorksheetElement, xmlFieldElement;
            DbCommand dbCmd = CmdFactory.getDbCommand();
            // This is the standard XML Schema instance namespace, used for the nil attributes
            // below.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sqlString = "SELECT clt_id_init, clt_id_final, area, documentation ";
            sqlString += "FROM worksheet_3B1_5 WHERE ";
            sqlString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "ipcc_code = '" + ipccCode + "'";
            dbCmd.CommandText = sqlString;

            CmdExecutor.executeReader(dbCmd, (rd) =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B15");

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlFieldElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlFieldElement);
                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlFieldElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlFieldElement);
                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                // Stored custom ids are exported as they are; SaveXmlRecord translates them
                // through LandTypeImportIds when importing.
                xmlFieldElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlFieldElement);
                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlFieldElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlFieldElement);



                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("area");
                // A null area is written as an empty element marked nil, which SaveXmlRecord turns
                // back into SQL NULL.
                if (rd["area"] != DBNull.Value)
                {
                    // The invariant formatting matches the InvariantCulture parse in
                    // SaveXmlRecord.
                    xmlFieldElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
                }
                else
                {
                    xmlFieldElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlFieldElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                // Documentation follows the same nil convention as area, so an empty string and
                // NULL stay distinct.
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlFieldElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlFieldElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlFieldElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }
        /// <summary>
        /// Reads one exported record and inserts it into the current inventory. Because
        /// ReadToFollowing only moves forward, the fields must appear in the order
        /// FillXmlWorksheetData writes them. Records for IPCC codes not in ipccList are skipped
        /// before handleIpccCode is called.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);
            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);

            // Conversion data is loaded so that LandTypeIdInitial is set before it is used as a
            // key into LandTypeImportIds.
            if (ipccCategory.LandTypeConversionDataEmpty)
                ipccCategory.FillLandTypeConversionData();

            int initialLandTypeId = ipccCategory.LandTypeIdInitial;
            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("area");
            string area;
            // A nil area becomes the literal NULL, which is placed into the INSERT without quotes.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                area = "NULL";
            }
            else
            {
                // The text is parsed and then reformatted with the invariant culture, so "12.5" is
                // stored as 12.5 and non-numeric text throws a FormatException.
                area = Utilities.ToCultureInvariantString(Convert.ToDouble(xmlRecord.ReadString(), CultureInfo.InvariantCulture));
            }
            xmlRecord.ReadToFollowing("documentation");
            string sqlString, cut;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cut = "NULL";
            }
            else
            {
                // Single quotes are doubled for the SQL literal, so it's becomes 'it''s'.
                cut = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The record is imported only when the initial id is mapped under the category's
            // initial land type and the final id is mapped under Forest; otherwise it is dropped
            // without an error.
            if (LandType.LandTypeImportIds[initialLandTypeId].ContainsKey(Convert.ToInt32(cltIdInit)) && LandType.LandTypeImportIds[(int)LandType.CommonProperties.Forest].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                sqlString = "INSERT INTO worksheet_3B1_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, area, documentation) VALUES (";
                sqlString += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
                // Imported ids are replaced by their mapped local ids before insertion.
                sqlString += (LandType.LandTypeImportIds[initialLandTypeId][Convert.ToInt32(cltIdInit)]) + ", ";
                sqlString += (LandType.LandTypeImportIds[(int)LandType.CommonProperties.Forest][Convert.ToInt32(cltIdFinal)]) + ", ";
                sqlString += area + ", ";
                sqlString += cut + ")";
                dbCmd.CommandText = sqlString;
                CmdExecutor.executeNonQuery(dbCmd);

                // Seeds the pair in every other inventory. The current inventory already has the
                // row just inserted, so DataInitialized stops a duplicate there.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(initialLandTypeId).GetCustomLandType(LandType.LandTypeImportIds[initialLandTypeId][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem((int)LandType.CommonProperties.Forest).GetCustomLandType(LandType.LandTypeImportIds[(int)LandType.CommonProperties.Forest][Convert.ToInt32(cltIdFinal)]));
                
            }
        }
        /// <summary>
        /// Deletes the rows for the given inventory and IPCC code under the country code held by
        /// LandType.LandTypeImportCountryCode, not the current country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            sqlString = "DELETE FROM worksheet_3B1_5 WHERE ";
            sqlString += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sqlString += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "ipcc_code = '" + ipccCode + "'";
            dbCmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCmd);
        }
        /// <summary>
        /// Adds this worksheet's CO2, converted to Gg, to the row's existing em_co2 value, which
        /// must already hold a double for the cast to succeed.
        /// </summary>
        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.CO2, ipccAggList.IpccCode96).ToGg().Value;
        }
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {            
            
        }
        #endregion
        #region Public Methodos
        /// <summary>
        /// Returns true when at least one row exists for the given inventory, country, category and
        /// custom type pair.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            sqlString = "SELECT COUNT(*) FROM worksheet_3B1_5 WHERE ";
            sqlString += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            sqlString += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            sqlString += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sqlString += "clt_id_final = " + cltF.Id.ToString();
            dbCmd.CommandText = sqlString;

            if ((int)CmdExecutor.executeScalar(dbCmd) == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Ensures that each existing inventory has a row for the pair, inserting one with NULL
        /// area and documentation where DataInitialized finds none. Calling it again inserts
        /// nothing.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;

            // Initialize this worksheet for all the inventories
            foreach (KeyValuePair<int, short> kvp in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, kvp.Key, ipccCode, cltI, cltF))
                {
                    sqlString = "INSERT INTO worksheet_3B1_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sqlString += "area, documentation) VALUES (";
                    sqlString += "" + kvp.Key.ToString() + ", '";
                    sqlString += countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
                    sqlString += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    sqlString += "NULL, NULL)";
                    dbCmd.CommandText = sqlString;
                    CmdExecutor.executeNonQuery(dbCmd);
                }
            }
        }

        /// <summary>
        /// Deletes every row ending in the given final type for the current country and category,
        /// across all inventories.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlString = string.Empty;
            sqlString = "DELETE FROM worksheet_3B1_5 WHERE ";
            sqlString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlString += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sqlString += "clt_id_final = " + cltF.Id.ToString();
            dbCmd.CommandText = sqlString;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// The public overload passes an empty ipccCode96, so the 5A/5C exclusion never applies
        /// through it.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return this.GetCarbonStockData(inventoryId, countryCode, ipccCode, string.Empty);
        }

        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            DbCommand dbCmd;
            string sqlString;

            // For the 1996 codes 5A and 5C an empty list is returned, so no carbon stock entries
            // are passed on for those codes.
            if (ipccCode96 == "5A" || ipccCode96 == "5C")
                return new List<CarbonStockData>();

            // The total accumulates inside the reader callback across every returned row.
            double carbonStock = 0;

            dbCmd = CmdFactory.getDbCommand();
            sqlString = string.Empty;
            sqlString = "SELECT ws.area, ws.clt_id_final ";
            sqlString += "FROM worksheet_3B1_5 ws ";
            sqlString += "WHERE ";
            sqlString += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sqlString += "ws.country_code = '" + countryCode + "' AND ";
            sqlString += "ws.ipcc_code = '" + ipccCode + "'";
            dbCmd.CommandText = sqlString;
            CmdExecutor.executeReader(dbCmd, (rd) =>
            {
                // The final id is resolved against the Forest land type; rows that do not resolve
                // to a CustomLandTypeForest add nothing.
                CustomLandTypeForest clt = Managers.MngLandType.GetItem((int)LandType.CommonProperties.Forest).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;

                if (clt == null)
                    return;

                // A null area counts as 0. For example, rows of 100 ha and 40 ha with a factor of
                // 2.5 give 250 + 100 = 350.
                carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0) * clt.EmissionFactor;
            });

            // A single soil organic entry in "t" is returned even when no rows matched, in which
            // case its value is 0.
            List<CarbonStockData> soilsOrganicCarbonStocks = new List<CarbonStockData>(){
                new CarbonStockData(CarbonStockType.SoilsOrganic, carbonStock, "t")};

            return soilsOrganicCarbonStocks;            
        }
        #endregion
        #region Private Properties
        /// <summary>
        /// Caption text passed to the row identifiers built in InitializeIpccDataTable.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return getText(666);
            }
        }

        /// <summary>
        /// Caption of the area timeseries parameter, with the hectare unit appended to the
        /// localized text.
        /// </summary>
        private string Area
        {
            get
            {
                return string.Format("{0} (ha)", getText(704));
            }
        }
        private string EmissionFactor
        {
            get
            {
                return string.Format("{0} {1}", getText(707),getText(708));
            }
        }
        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Only the current country and category are deleted, so other categories' rows in the
            // same inventory stay. The positional placeholders take the inventory id, country and
            // IPCC code in that order.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B1_5 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
