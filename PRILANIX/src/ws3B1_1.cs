/*
 * Manages the worksheet_3B1_1 table, which holds one row per inventory, country, IPCC code and
 * pair of initial and final custom land types, with only a documentation text of its own. The area
 * for each pair comes from afolu_area_entry, and the biomass growth, root ratio and carbon
 * fraction come from the final custom land type. The class keeps that table in step with the valid
 * land type transitions, builds the grid shown to the user, and turns the same data into CO2
 * emissions. It also stores uncertainty limits in the shared uncertainty tables and moves rows to
 * and from XML. Most methods read the current country, IPCC category and inventory from ShrItems.
 * The category's land type conversion data is filled before LandTypeIdInitial is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Only record_id, the two custom type ids and documentation are stored in this worksheet's
    /// table. Every numeric value shown or summed is joined in from other tables each time it is
    /// read.
    /// </summary>
    internal class ws3B1_1 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        public ws3B1_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {

        }

        /// <summary>
        /// Nothing is prepared per inventory here, because rows are created on demand by
        /// InitializeData when the worksheet is filled or a record is imported.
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
        /// A single INSERT ... SELECT duplicates each source row's land type pair and documentation
        /// into the target inventory. record_id is not listed, so the new rows get whatever id the
        /// table assigns. Rows already present in the target are not checked.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // Copy activity and emission data for the target inventory
            strSQL = "INSERT INTO worksheet_3B1_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "documentation) ";
            // The target id is written into the select list as a constant, so every copied row is
            // re-keyed to the target inventory while keeping the other columns unchanged.
            strSQL = strSQL + "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "documentation ";
            strSQL += "FROM worksheet_3B1_1 WHERE ";
            strSQL = strSQL + "inventory_id = " + sourceInventory.InventoryId.ToString();

            myCommand.CommandText = strSQL;
            CmdExecutor.executeNonQuery(myCommand);
        }

        /// <summary>
        /// Rebuilds the grid schema from nothing on each call by clearing rows and columns.
        /// FillWorksheetData writes into these column names, so this has to run first.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn myDataColumn = null;

            // LandTypeIdInitial is read further down to choose the custom name table, so the
            // conversion data must be loaded before that point.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                // Assign the land type and custom land type initial and final data
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // A fresh identifier and an emptied parameter list keep repeated calls from stacking
            // up row identifier parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // Look at pages 4.30-4.31 of the GHG Inventory Software documentation 
            myDataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);

            // The land type columns hold the objects themselves, not ids, so FillWorksheetData can
            // put LandType and ICustomLandType instances straight into the row.
            myDataColumn = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            myDataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            myDataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(myDataColumn);
            // The identifier shows the initial custom land type by name. The subquery looks up the
            // name table for the category's initial land type and qualifies clt_id_init with the
            // data table's name, so it only resolves inside a query that uses that table name.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(myDataColumn.Table.TableName, "clt_init",
                SubcategoriesForReportingYear, "clt_id_init") { Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                    " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });

            myDataColumn = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            myDataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            myDataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(myDataColumn);
            // The final side always looks its name up in custom_forest_land_type. This matches
            // FillWorksheetData, which keeps only rows whose final custom type is a
            // CustomLandTypeForest.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(myDataColumn.Table.TableName, "clt_final",
                SubcategoriesForReportingYear, "clt_id_final") { Expression = "(SELECT clt.custom_name FROM custom_forest_land_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });

            // area is read-only because it comes from afolu_area_entry. The three parameter
            // columns are left editable in the grid, but ModifyRow writes back only documentation,
            // so their values are taken again from the custom type on the next fill.
            myDataColumn = new DataColumn("area", Type.GetType("System.Double"));
            myDataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("above_ground_biomass", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("ratio", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("carbon_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(myDataColumn);
            myDataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            myDataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(myDataColumn);
        }

        /// <summary>
        /// Works in two stages. It first syncs the pair rows with the land type definitions, then
        /// reads the current inventory's pairs joined to their area for the inventory year.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Retrieve carbon stock data
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = "";

            ipccDataTable.Clear();

            try {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // The sync costs one pass per initial-by-final pair, and each InitializeData call
                // runs one COUNT query per existing inventory year. For example, 3 initial types ×
                // 4 managed final types × 5 years gives 60 queries.
                foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltF in ltFinal.ListCustomLandType) {
                        // Unmanaged final types are skipped entirely, so their existing rows are
                        // neither deleted nor created here.
                        if (cltF.LandTypeCommonData.Managed)
                        {
                            // A pair that is no longer a valid transition has its rows removed.
                            // Valid pairs are made sure to exist in every inventory year.
                            if (!LandTypeCommonData.IsTransissionValid(cltI, cltF))
                            {
                                LandTypeCommonData.DeleteTransition("worksheet_3B1_1", cltI, cltF);
                            }
                            else
                            {
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltI, cltF);
                            }
                        }
                    }
                }

                // The join matches on both custom ids, the country, the inventory year and both
                // land type ids. The final `b.area IS NOT NULL` test drops pairs with no area
                // entry for that year, so the LEFT JOIN keeps only matched rows.
                strSQL = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                strSQL += "a.documentation, b.area ";
                strSQL += "FROM worksheet_3B1_1 a ";
                strSQL += "LEFT JOIN afolu_area_entry b ON (";
                strSQL += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                strSQL += "b.land_type_custom_id_final = a.clt_id_final AND ";
                strSQL += "b.country_code = a.country_code AND ";
                strSQL = strSQL + "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                strSQL = strSQL + "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                strSQL = strSQL + "b.land_type_id_final = " + ltFinal.Id.ToString() + ") ";
                strSQL += "WHERE ";
                strSQL = strSQL + "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                strSQL = strSQL + "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSQL = strSQL + "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                strSQL += "b.area IS NOT NULL";

                myCommand.CommandText = strSQL;
                // Each row gets its parameters from the final custom type object, not from the
                // database row. A record whose final id does not resolve to a CustomLandTypeForest
                // is skipped without notice.
                CmdExecutor.executeReader(myCommand, delegate(System.Data.IDataRecord rd) 
                {
                    CustomLandTypeForest cltF = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
                    if (cltF == null) { return;}
                    
                    DataRow myDataRow = ipccDataTable.NewRow();
                    myDataRow["record_id"] = rd["record_id"];
                    myDataRow["LandTypeInit"] = ltInitial;
                    myDataRow["LandTypeFinal"] = ltFinal;
                    myDataRow["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    myDataRow["CustomLandTypeFinal"] = cltF;
                    myDataRow["area"] = rd["area"];
                    myDataRow["above_ground_biomass"] = cltF.AboveGroundGrowthBiomass;
                    myDataRow["ratio"] = cltF.Ratio;
                    myDataRow["carbon_fraction"] = cltF.CarbonFraction;
                    myDataRow["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(myDataRow);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Rows are never added or removed from the grid. They appear and disappear only through
        /// the transition sync in FillWorksheetData.
        /// </summary>
        protected override void AddRow(DataRow row)
        {

        }

        /// <summary>
        /// documentation is the only value persisted, and the row is found by record_id. The helper
        /// is given "NULL" as its fallback text for the value.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string strSQL = "";

            DbCommand myCommand = CmdFactory.getDbCommand();
            strSQL = "UPDATE worksheet_3B1_1 SET ";
            strSQL = strSQL + "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strSQL = strSQL + "WHERE record_id = " + row["record_id"].ToString();
            myCommand.CommandText = strSQL;

            CmdExecutor.executeNonQuery(myCommand);
        }

        protected override void DeleteRow(DataRow row)
        {

        }

        /// <summary>
        /// This worksheet has no emission factor table, so both EF table hooks leave the table
        /// untouched.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {

        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Passing an empty ipccCode96 means none of the 5A, 5C or 5D filters in GetCarbonStockData
        /// apply, so every pair with an area counts.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Returns zero for any gas other than 1. For gas 1 it adds the carbon stock emissions of
        /// each listed code into one Emission measured in Gg.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Compute worksheet CO2 emissions (in Gg) from worksheet 3B1-1,
            // given the countryCode and the inventory year by calling 
            // GetCarbonStockData() and CarbonStockData.GetEmissions(). Repeat process for each ipccCode in ipccCodeList.
            // No emissions from other gases

            if (gasId != 1){
                    // The zero result keeps the requested gas id, so callers still get an Emission
                    // tagged with their own gas.
                    return new Emission(gasId, 0, "Gg");
            }

            // Note that emissions should be reported as a positive value
            // for CO2 emissions and negative for CO2 removals. To convert to this reporting convention
            // change signs in GetCarbonStockData
            Emission carbonEmissions = new Emission((short)1, 0, "Gg");
            int inventoryId = 0;

            // Get the inventory id.
            try
            {
                // A year without an inventory throws ArgumentOutOfRangeException, and that case is
                // reported as zero emissions rather than an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (System.ArgumentOutOfRangeException)  // Then we don't have emissions for this year
            {
                return carbonEmissions;
            }

            IList<CarbonStockData> dummyCarbonStockData;

            // Use the ipccCodeList to get the Carbon stock data and compute the emissions
            foreach (String ipccCode in ipccCodeList)
            {
                // Each code is queried on its own, and the results are added up with Emission's +
                // operator. An empty code list returns the zero CO2 Emission built above.
                dummyCarbonStockData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                carbonEmissions += CarbonStockData.ComputeEmissions(dummyCarbonStockData);
            }

            return carbonEmissions;
        }

        /// <summary>
        /// Returns null, not an empty list, so callers receive no activity list for this worksheet.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the activity data limits for param's inventory. If no row matches, adLimits keeps
        /// its previous values. If several rows match, the last one read wins. A NULL in either
        /// column fails the cast to double.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            strSQL = strSQL + "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL = strSQL + "inventory_id = " + param.InventoryId.ToString() + " AND ";
            strSQL = strSQL + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1'";
            myCommand.CommandText = strSQL;

            CmdExecutor.executeReader(myCommand, delegate(System.Data.IDataRecord data)
            {
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as the activity data limits, except the row is also keyed by gas, so each
        /// gas of this worksheet has its own limits.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            strSQL = strSQL + "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL = strSQL + "inventory_id = " + param.InventoryId.ToString() + " AND ";
            strSQL = strSQL + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1' AND ";
            strSQL = strSQL + "gas_id = " + param.Gas.Id.ToString();
            myCommand.CommandText = strSQL;

            CmdExecutor.executeReader(myCommand, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Works as an update-or-insert keyed by the current inventory from ShrItems, not by
        /// param.InventoryId. When the UPDATE touches zero rows, the record is inserted with the
        /// same key and values.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ad_ext SET ";
            // Culture-invariant formatting always writes the decimal point as a dot. For example,
            // 0.25 is written as 0.25, whereas a comma locale would give "0,25", which SQL would
            // read as two separate values.
            strSQL = strSQL + "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            strSQL = strSQL + "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            strSQL = strSQL + "WHERE ";
            strSQL = strSQL + "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL = strSQL + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL = strSQL + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1'";
            myCommand.CommandText = strSQL;

            // If there was no record, insert it into table
            if (CmdExecutor.executeNonQuery(myCommand) == 0)
            {
                strSQL = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                strSQL = strSQL + "'" + ShrItems.Country.Code + "', ";
                strSQL = strSQL + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                strSQL = strSQL + "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B1_1', ";
                strSQL = strSQL + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                strSQL = strSQL + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                myCommand.CommandText = strSQL;

                CmdExecutor.executeNonQuery(myCommand);
            }
        }

        /// <summary>
        /// Mirrors SaveAdUncertainties, with gas_id added both to the key of the UPDATE and to the
        /// inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ef_ext SET ";
            strSQL = strSQL + "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            strSQL = strSQL + "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            strSQL = strSQL + "WHERE ";
            strSQL = strSQL + "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL = strSQL + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL = strSQL + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1' AND ";
            strSQL = strSQL + "gas_id = " + param.Gas.Id.ToString();
            myCommand.CommandText = strSQL;

            // If there was no record, insert it into table
            if (CmdExecutor.executeNonQuery(myCommand) == 0)
            {
                strSQL = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                strSQL = strSQL + "'" + ShrItems.Country.Code + "', ";
                strSQL = strSQL + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                strSQL = strSQL + "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B1_1', ";
                strSQL = strSQL + param.Gas.Id.ToString() + ", ";
                strSQL = strSQL + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                strSQL = strSQL + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                myCommand.CommandText = strSQL;

                CmdExecutor.executeNonQuery(myCommand);
            }
        }

        /// <summary>
        /// Writes one record/worksheet3B11 element per stored pair of the current inventory. Only
        /// the raw custom type ids and the documentation are exported, not the area or the
        /// parameters, which are rebuilt from other tables on import.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlWorksheetElement;		
            XmlElement xmlDataElement;
            DbCommand myCommand = CmdFactory.getDbCommand();
            string schemaInstanceURI;
            string strSQL = "SELECT clt_id_init, clt_id_final, documentation ";
            strSQL += "FROM worksheet_3B1_1 WHERE ";
            strSQL = strSQL + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL = strSQL + "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL = strSQL + "ipcc_code = '" + ipccCode + "'";

            schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            myCommand.CommandText = strSQL;
            CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
            {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B11");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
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

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    // A NULL documentation value is written as an empty element carrying
                    // nil="true" in the XML Schema instance namespace. SaveXmlRecord reads this
                    // marker to restore NULL.
                    if (rd["documentation"] != System.DBNull.Value)
                    {
                            xmlDataElement.InnerText = (string)rd["documentation"];
                    } else {
                            xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlWorksheetElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlWorksheetElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
            });
        }
        
        /// <summary>
        /// Reads the fields with ReadToFollowing in a fixed order: country, IPCC code, initial id,
        /// final id, documentation. A file with these elements in another order would have fields
        /// skipped. Records whose code is not in ipccList return before handleIpccCode is called.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            string strSQL, strCountryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            string strIpccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(strIpccCode))
            {
                // If we don't have this category for this country, skip the record
                return;
            }
            handleIpccCode(strIpccCode);
            
            // Determine current domain range, if it was not initialized
            IpccCategory ipccCat = Managers.MngIpccCategory.GetItem(strIpccCode);
            // Import can run for a category other than the one in ShrItems, so this category's own
            // conversion data is loaded before its LandTypeIdInitial is read.
            if (ipccCat.LandTypeConversionDataEmpty) 
            { 
                ipccCat.FillLandTypeConversionData(); 
            }
            int intLandTypeIdInitial = ipccCat.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string intCltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string intCltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("documentation");
            string strDocumentation;
            // NULL is recognised only by the qualified name xsi:nil with value "true". Any other
            // documentation is quoted with its single quotes doubled, so it's becomes 'it''s'.
            if (xmlRecord.GetAttribute("xsi:nil") == "true"){
                    // We have a null value in our database
                    strDocumentation = "NULL";
            } else {
                    strDocumentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Check everything with the available land type set and recent land type set,
            // except the land type as we dont ask for it in the import file
            if (LandType.LandTypeImportIds[intLandTypeIdInitial].ContainsKey(Convert.ToInt32(intCltIdInit))
                && LandType.LandTypeImportIds[1].ContainsKey(Convert.ToInt32(intCltIdFinal)))
            {

                strSQL = "INSERT INTO worksheet_3B1_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, documentation) VALUES (";
                strSQL = strSQL + ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + strCountryCode + "', '" + strIpccCode + "', ";
                strSQL = strSQL + LandType.LandTypeImportIds[intLandTypeIdInitial][Convert.ToInt32(intCltIdInit)] + ", ";
                strSQL = strSQL + LandType.LandTypeImportIds[1][Convert.ToInt32(intCltIdFinal)] + ", ";
                strSQL = strSQL + strDocumentation + ")";

                myCommand.CommandText = strSQL;
                CmdExecutor.executeNonQuery(myCommand);

                // Initialize ipcc / land-land conversion combinations for all available years
                InitializeData(strCountryCode, strIpccCode,
                    Managers.MngLandType.GetItem(intLandTypeIdInitial).GetCustomLandType(LandType.LandTypeImportIds[intLandTypeIdInitial][Convert.ToInt32(intCltIdInit)]),
                    Managers.MngLandType.GetItem(1).GetCustomLandType(LandType.LandTypeImportIds[1][Convert.ToInt32(intCltIdFinal)]));
            }
        }

        /// <summary>
        /// The delete is scoped by LandType.LandTypeImportCountryCode rather than the ShrItems
        /// country. It removes every pair for that inventory and code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "DELETE FROM worksheet_3B1_1 WHERE ";
            strSQL = strSQL + "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            strSQL = strSQL + "inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL = strSQL + "ipcc_code = '" + ipccCode + "'";

            myCommand.CommandText = strSQL;
            CmdExecutor.executeNonQuery(myCommand);
        }

        /// <summary>
        /// Passing IpccCode96 turns on the 5A, 5C and 5D filters, so one 1996 row receives only its
        /// share. The Gg value is added to the existing em_co2, which must already hold a double or
        /// the cast throws.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // In our 1996-based total completely aggregated data table, compute CO2 emissions/removals
            // from this worksheet and add them to the row values.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        /// <summary>
        /// No rows are added for this worksheet in the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            return;
        }

        /// <summary>
        /// Checks whether any row exists for the exact pair. Any count of one or more returns true,
        /// so duplicate rows are treated the same as a single row.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT COUNT(*) FROM worksheet_3B1_1 WHERE ";
            strSQL = strSQL + "inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL = strSQL + "country_code = '" + countryCode + "' AND ";
            strSQL = strSQL + "ipcc_code = '" + ipccCode + "' AND ";
            strSQL = strSQL + "clt_id_init = " + cltI.Id.ToString() + " AND ";
            strSQL = strSQL + "clt_id_final = " + cltF.Id.ToString();
            myCommand.CommandText = strSQL;

            if ((int)CmdExecutor.executeScalar(myCommand) == 0) { return false; }
            return true;
        }

        /// <summary>
        /// Inserts the pair, with NULL documentation, into every existing inventory that lacks it.
        /// This makes the pair appear in all years once it becomes valid. One command object is
        /// reused for both the count query and the insert.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // The key is used as inventory_id, and the value of each pair is not used here.
            foreach (KeyValuePair<int, short> kvp in Inventory.GetExistingInventoryYears())
            {
                // Create the data for worksheet 3B1-1, which depends only on country, inventory and ipcc_code
                if (!DataInitialized(countryCode, kvp.Key, ipccCode, cltI, cltF))
                {
                    strSQL = "INSERT INTO worksheet_3B1_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    strSQL += "documentation) VALUES (";
                    strSQL = strSQL + kvp.Key + ", '" + countryCode + "', ";
                    strSQL = strSQL + "'" + ipccCode + "', " + cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL)";

                    myCommand.CommandText = strSQL;
                    CmdExecutor.executeNonQuery(myCommand);
                }
            }
        }

        /// <summary>
        /// The public form applies no 1996 code filter, so it matches ComputeEmissions' use with an
        /// empty ipccCode96.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Returns a list holding a single BiomassIncrease entry in tonnes, or an empty list for
        /// 5D, which adds nothing to the emissions. The area join always uses land_type_id_final =
        /// 1 and the category's initial land type.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // Retrieve carbon stock data.
            if (ipccCode96 == "5D") { return new List<CarbonStockData>(); }

            DbCommand myCommand = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty) { ipcc.FillLandTypeConversionData(); }

            strSQL = "SELECT m.area, ws.clt_id_final ";
            strSQL += "FROM (worksheet_3B1_1 ws ";
            strSQL += "LEFT JOIN afolu_area_entry m ON (";
            strSQL += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            strSQL += "m.country_code = ws.country_code AND ";
            strSQL = strSQL + "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            strSQL += "m.land_type_id_final = 1 AND ";
            strSQL += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            strSQL += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            strSQL += "WHERE ";
            strSQL = strSQL + "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL = strSQL + "ws.country_code = '" + countryCode + "' AND ";
            strSQL = strSQL + "ws.ipcc_code = '" + ipccCode + "'";

            myCommand.CommandText = strSQL;

            // Initialize
            double dblSumCarbonStock = 0;
            CmdExecutor.executeReader(myCommand, delegate(IDataRecord rd)
            {
                // A NULL final id becomes 0 instead of throwing. Rows with no area, or whose final
                // custom type is not a CustomLandTypeForest, are left out of the sum.
                CustomLandTypeForest cltF = Managers.MngLandType.GetItem(1).GetCustomLandType(Utilities.Convert2Int32OrDefault(rd["clt_id_final"], 0)) as CustomLandTypeForest;
                if (cltF == null || rd["area"] == System.DBNull.Value) { return; }
                // When the initial land type is 1, rows are dropped only for 5C. For other initial
                // types, 5A keeps only non-abandoned final types and 5C keeps only abandoned ones.
                // Any other code keeps every row.
                if (ipcc.LandTypeIdInitial == 1)
                {
                    if (ipccCode96 == "5C") { return; } // Because we don't count transitions between the same land types
                }
                else
                {
                    if (ipccCode96 == "5A" && cltF.Abandoned) { return; } // 3B1a (5A) shouldn't count abandoned cropland growing trees
                    if (ipccCode96 == "5C" && !cltF.Abandoned) { return; } // ...and 3B1b (5C) shouldn't count non-abandoned cropland growing trees.
                }

                // Add to sum of carbon stock
                dblSumCarbonStock += (double)rd["area"] * cltF.AboveGroundGrowthBiomass *
                    (1 + cltF.Ratio) * cltF.CarbonFraction;
            });

            return new List<CarbonStockData> {
            { new CarbonStockData(CarbonStockType.BiomassIncrease, dblSumCarbonStock, "t")}};
        }
        /// <summary>
        /// Used as the label of the two row identifier parameters built in InitializeIpccDataTable.
        /// </summary>
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        /// <summary>
        /// Each of these labels joins two getText results with a single space.
        /// </summary>
        private string AboveGroundBiomassGrowth
        {
            get { return string.Format("{0} {1}", getText(655), getText(656)); }
        }

        private string RatioBG2AG
        {
            get { return string.Format("{0} {1}", getText(657), getText(658)); }
        }
        private string CarbonFraction
        {
            get { return string.Format("{0} {1}", getText(660), getText(661)); }
        }

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The ? placeholders are bound in order to inventory id, country code and IPCC code.
            // Country and category come from ShrItems, not from the inventory argument.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B1_1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
