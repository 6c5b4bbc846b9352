/*
 * Keeps one database row of wood-removal data per pair of initial and final custom land types, and
 * turns those rows into a grid, XML export and import records, uncertainty limits and a CO2 total.
 * FillWorksheetData first makes sure rows exist for every valid pair where the final custom land
 * type is managed, with InitializeData adding missing rows for every existing inventory. It then
 * loads the current inventory's rows into the columns built by InitializeIpccDataTable. ModifyRow
 * writes grid edits back to the table. GetCarbonLoss and GetCarbonStockData apply (whole removals
 * × BCEF × (1 + Ratio) + parts removals × density) × carbon fraction, and ComputeEmissions and
 * AddEmissions total those stock decreases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// Most queries scope rows by inventory id, country code and IPCC code, and rows are keyed
    /// inside that scope by the pair clt_id_init and clt_id_final. Rows are only created by
    /// InitializeData, import or inventory copy, never from the grid, which is why AddRow and
    /// DeleteRow are empty.
    /// </summary>
    internal class ws3B1_3 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {

        public ws3B1_3(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) 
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
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies every row of the source inventory into the target inventory in one INSERT ...
            // SELECT. The WHERE clause filters only on inventory_id, so rows of all countries and
            // IPCC codes are copied, with the target id written as a literal into the select list.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            query =  "INSERT INTO worksheet_3B1_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "fw_removal_whole, fw_removal_parts, density, documentation) ";            
            query +=   "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "fw_removal_whole, fw_removal_parts, density, documentation ";
            query +=   "FROM worksheet_3B1_3 WHERE ";
            query +=   "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }
        override public void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Both rows and columns are cleared, so calling this again rebuilds the schema from
            // scratch rather than adding duplicate columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dataColumn = null;

            //land types are initialized in ws3B1_1, this call is actually redundant
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                // This makes sure LandTypeIdInitial holds a value before it is used to pick the
                // initial custom land type table in the row identifier expression below.
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // A fresh row identifier and an empty parameter list are needed because both are
            // filled again further down for this table.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            //record ID
            dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            // record_id is the database key that ModifyRow uses in its WHERE clause, so it must
            // stay in the table even though it is not a timeseries parameter.
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            //initial land type
            dataColumn = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            // The land type columns hold objects rather than ids and are read-only: the land type
            // pair of a row is fixed when FillWorksheetData creates it.
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);
            //inital custom land type
            dataColumn = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);
            // The SQL subquery in Expression turns the stored clt_id_init into the custom land
            // type's name. It reads from whichever table GetTableNameByLandTypeId returns for the
            // category's initial land type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
                (dataColumn.Table.TableName,
                "cltInit",
                SubcategoriesForReportingYear,
                "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name " +
                    "FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt " +
                    "WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            //final land type
            dataColumn = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);
            //final custom land type - disturbed forest
            dataColumn = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);
            // The final side always reads names from custom_forest_land_type, matching
            // FillWorksheetData, which only keeps rows whose final custom land type is a
            // CustomLandTypeForest.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
                (dataColumn.Table.TableName,
                "cltFinal",
                SubcategoriesForReportingYear,
                "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name " +
                    "FROM custom_forest_land_type clt " +
                    "WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            //parameters in timeseries
            //removal of whole trees
            dataColumn = new DataColumn("fw_removal_whole", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            // Whole-tree removals are the only column registered as activity data, while parts
            // removals and density below are registered as ParameterType.Other.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, FwRemovalWhole, ParameterType.ActivityData));
            //bcef
            dataColumn = new DataColumn("bcef", Type.GetType("System.Double"));
            // bcef, ratio and carbon_fraction have no timeseries parameter and are not stored in
            // worksheet_3B1_3. FillWorksheetData copies them from the final custom land type, and
            // ModifyRow never writes them back.
            ipccDataTable.Columns.Add(dataColumn);
            //ratio root shoot
            dataColumn = new DataColumn("ratio", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            //removal parts of harvested trees
            dataColumn = new DataColumn("fw_removal_parts", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, FwRemovalParts, ParameterType.Other));
            //density
            dataColumn = new DataColumn("density", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, Density, ParameterType.Other));
            //carbon fraction
            dataColumn = new DataColumn("carbon_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            //documentation of parameters
            dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
            // documentation allows DB nulls, and ModifyRow writes an empty value back as NULL
            // through FormatStringToQueryValue.
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
        }
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = "";
            ipccDataTable.Clear();
            try
            {
                // Initial and final land types come from the current IPCC category, so the grid
                // always shows one category's transitions.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                //initialize all combinations of init/final land type
                foreach (ICustomLandType cltInit in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        // Only pairs whose final custom land type is managed are considered. Pairs
                        // with an unmanaged final type are neither created nor deleted here.
                        if (cltFinal.LandTypeCommonData.Managed)
                        {
                            // Invalid transitions have their stored rows removed, and valid ones
                            // get a row in every existing inventory through InitializeData. For
                            // example, 3 initial and 2 managed final custom land types give 6
                            // pairs, each either deleted or ensured.
                            if (!LandTypeCommonData.IsTransissionValid(cltInit, cltFinal))
                            {
                                LandTypeCommonData.DeleteTransition("worksheet_3B1_3", cltInit, cltFinal);
                            }
                            else
                            {
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInit, cltFinal);
                            }
                        }
                    }
                }
                // After the sync above, this select returns exactly the rows of the current
                // inventory, country and category. Their order is whatever the database returns,
                // since there is no ORDER BY.
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.fw_removal_whole, ";
                query += "a.fw_removal_parts, a.density, a.documentation ";
                query += "FROM worksheet_3B1_3 a WHERE ";
                query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                dbCommand.CommandText = query;
                CmdExecutor.executeReader(dbCommand, (IDataRecord rd) =>
                {
                    // A final id that is not found in the final land type, or that is not a
                    // CustomLandTypeForest, makes the cast yield null, and that row is left out of
                    // the grid.
                    CustomLandTypeForest cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
                    if (cltFinal == null)
                    {
                        return;
                    }
                    DataRow dataRow = ipccDataTable.NewRow();
                    dataRow["record_id"] = rd["record_id"];
                    dataRow["LandTypeInit"] = ltInitial;
                    dataRow["LandTypeFinal"] = ltFinal;
                    // The initial custom land type is looked up without a null check, so an
                    // unknown clt_id_init puts a null into the cell.
                    dataRow["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    dataRow["CustomLandTypeFinal"] = cltFinal;
                    dataRow["fw_removal_whole"] = rd["fw_removal_whole"];
                    // The derived factors are read from the final custom land type at fill time,
                    // so they follow that land type's current values rather than anything saved
                    // with the row.
                    dataRow["bcef"] = cltFinal.BCEF;
                    dataRow["ratio"] = cltFinal.Ratio;
                    dataRow["fw_removal_parts"] = rd["fw_removal_parts"];
                    dataRow["density"] = rd["density"];
                    dataRow["carbon_fraction"] = cltFinal.CarbonFraction;
                    dataRow["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(dataRow);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        protected override void AddRow(DataRow row)
        {
            //empty because all rows are fully initialized when worksheet is filled
        }
        protected override void ModifyRow(DataRow row)
        {
            // Only the three editable numbers and the documentation are written, matched by
            // record_id. The land type pair and the derived factor columns are never changed here.
            string query = "";
            DbCommand dbCommand = CmdFactory.getDbCommand();
            query = "UPDATE worksheet_3B1_3 SET ";
            query += "fw_removal_whole = " + Utilities.FormatNumberToQueryValue(row["fw_removal_whole"]) + ", ";
            query += "fw_removal_parts = " + Utilities.FormatNumberToQueryValue(row["fw_removal_parts"]) + ", ";
            query += "density = " + Utilities.FormatNumberToQueryValue(row["density"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }
        protected override void DeleteRow(DataRow row)
        {
            //no deletion provided
        }
        override public void InitializeEFTable(IpccEfTable efTable)
        {
        }
        override public void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }
        /// <summary>
        /// The public overload passes an empty ipccCode96, so GetCarbonStockData applies none of
        /// its 5A/5C/5D filtering.
        /// </summary>
        override public Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Only CO2 is produced by this worksheet. Any other gas gets a zero emission in Gg.
            if (gasId != (short)EmissionFactor.GasId.CO2)
            {
                return new Emission(gasId, 0, "Gg");
            }
            Emission ems = new Emission((short)EmissionFactor.GasId.CO2, 0, "Gg");
            int inventoryId = 0;
            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // which is turned into a zero CO2 result instead of an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch(ArgumentOutOfRangeException)
            {
                return ems;
            }
            // Each code in the list adds its own carbon stock change. For example, two codes whose
            // stock decreases yield emissions a and b give a + b in the returned Emission.
            foreach (string ipccCode in ipccCodeList)
            {
                IList<CarbonStockData> emData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                ems += CarbonStockData.ComputeEmissions(emData);
            }

            return ems;
        }
        override public IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Callers get null rather than an empty list from this worksheet.
            return null;
        }
        
        override public void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Activity data uncertainty is stored under worksheet name 'worksheet_3B1_1', so this
            // reads the same row that SaveAdUncertainties writes.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdString = string.Empty;

            cmdString = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            cmdString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdString += "worksheet = 'worksheet_3B1_1'";           

            cmd.CommandText = cmdString;

            // The limits are only assigned inside the row callback, so when no row matches,
            // adLimits keeps the values it came with.
            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }
        
        override public void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Emission factor limits are additionally keyed by gas id, and like the activity data
            // limits they use the 'worksheet_3B1_1' name.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdString = string.Empty;

            cmdString = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            cmdString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdString += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdString += "worksheet = 'worksheet_3B1_1' AND ";
            cmdString += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = cmdString;

            CmdExecutor.executeReader(cmd, (IDataRecord data) =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }
        
        override public void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdString = string.Empty;

            // An upsert in two steps: UPDATE the row for the current inventory first, and INSERT
            // only when no row was affected. Numbers go through ToCultureInvariantString so that a
            // decimal comma from the user's culture cannot end up in the SQL.
            cmdString = "UPDATE uncertainty_ad_ext SET ";
            cmdString += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            cmdString += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            cmdString += "WHERE ";
            cmdString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdString += "worksheet = 'worksheet_3B1_1'";

            cmd.CommandText = cmdString;

            // executeNonQuery's affected-row count decides the branch, so a second save for the
            // same key updates the row instead of creating a duplicate.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                cmdString = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                cmdString += "'" + ShrItems.Country.Code + "', ";
                cmdString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdString += "'" + param.IpccCategory.IpccCode + "', ";
                cmdString += "'worksheet_3B1_1', ";
                cmdString += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                cmdString += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = cmdString;
                CmdExecutor.executeNonQuery(cmd);
            }
        }
        
        override public void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdString = string.Empty;

            cmdString = "UPDATE uncertainty_ef_ext SET ";
            cmdString += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            cmdString += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            cmdString += "WHERE ";
            cmdString += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdString += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdString += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdString += "worksheet = 'worksheet_3B1_1' AND ";            
            cmdString += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = cmdString;

            // Same upsert as for activity data, with gas_id included in both the UPDATE key and
            // the inserted columns.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                cmdString = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdString += "'" + ShrItems.Country.Code + "', ";
                cmdString += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdString += "'" + param.IpccCategory.IpccCode + "', ";
                cmdString += "'worksheet_3B1_1', ";
                cmdString += param.Gas.Id.ToString() + ", ";
                cmdString += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                cmdString += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = cmdString;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            // Empty values are exported as xsi:nil="true" in the XML Schema instance namespace,
            // which SaveXmlRecord reads back as SQL NULL.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string query = "SELECT clt_id_init, clt_id_final, fw_removal_whole, fw_removal_parts, density, documentation ";
            query += "FROM worksheet_3B1_3 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'"; 
            
            dbCommand.CommandText = query;
            // Each row becomes record/worksheet3B13 with its children in a fixed order:
            // countryCode, ipccCode, cltIdInit, cltIdFinal, fwRemovalWhole, fwRemovalParts,
            // density, documentation. SaveXmlRecord reads them forward in that same order.
            CmdExecutor.executeReader(dbCommand, (IDataRecord rd) =>
            {
                XmlElement recordRoot = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement recordData = xmlRootElement.OwnerDocument.CreateElement("worksheet3B13");

                XmlElement xmlData = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlData.InnerText = ShrItems.Country.Code;
                recordData.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlData.InnerText = ipccCode;
                recordData.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlData.InnerText = rd["clt_id_init"].ToString();
                recordData.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlData.InnerText = rd["clt_id_final"].ToString();
                recordData.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("fwRemovalWhole");
                // Numbers are written culture-invariant so that the import can parse them with
                // InvariantCulture regardless of the machine's locale.
                if (rd["fw_removal_whole"] != DBNull.Value)
                {
                    xmlData.InnerText = Utilities.ToCultureInvariantString(rd["fw_removal_whole"]);
                }
                else
                {
                    xmlData.SetAttribute("nil", schemaInstanceURI, "true");
                }
                recordData.AppendChild(xmlData); 
                
                xmlData = xmlRootElement.OwnerDocument.CreateElement("fwRemovalParts");
                if (rd["fw_removal_parts"] != DBNull.Value)
                {
                    xmlData.InnerText = Utilities.ToCultureInvariantString(rd["fw_removal_parts"]);
                }
                else
                {
                    xmlData.SetAttribute("nil", schemaInstanceURI, "true");
                }
                recordData.AppendChild(xmlData); 
                
                xmlData = xmlRootElement.OwnerDocument.CreateElement("density");
                if (rd["density"] != DBNull.Value)
                {
                    xmlData.InnerText = Utilities.ToCultureInvariantString(rd["density"]);
                }
                else
                {
                    xmlData.SetAttribute("nil", schemaInstanceURI, "true");
                }
                recordData.AppendChild(xmlData);

                xmlData = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlData.InnerText = (string) rd["documentation"];
                }
                else
                {
                    xmlData.SetAttribute("nil", schemaInstanceURI, "true");
                }
                recordData.AppendChild(xmlData);

                recordRoot.AppendChild(recordData);
                xmlRootElement.AppendChild(recordRoot);
            });            
        }
        /// <summary>
        /// Reads one exported record strictly forward with ReadToFollowing. If the elements are out
        /// of order, a later lookup runs past the record or picks up the wrong element.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            //read country code
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            //read ipcc code
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // Records for IPCC codes outside the requested list are skipped before handleIpccCode
            // is called, so the callback only sees codes that are being imported.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);

            //read clt id init
            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            //read clt id final
            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            //read fw removal whole
            xmlRecord.ReadToFollowing("fwRemovalWhole");
            string fwRemovalWhole;
            // The nil test uses the prefixed attribute name "xsi:nil", so it matches the prefix
            // the XML carries, and an explicit nil becomes the SQL literal NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                fwRemovalWhole = "NULL";
            }
            else
            {
                // ToQueryNumber re-formats the text so that only a parsed number reaches the
                // INSERT. Text that does not parse as a number throws FormatException and ends the
                // import of this record.
                fwRemovalWhole = ToQueryNumber(xmlRecord.ReadString());
            }

            //read fw removal parts
            xmlRecord.ReadToFollowing("fwRemovalParts");
            string fwRemovalParts;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                fwRemovalParts = "NULL";
            }
            else
            {
                fwRemovalParts = ToQueryNumber(xmlRecord.ReadString());
            }

            //read density
            xmlRecord.ReadToFollowing("density");
            string density;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                density = "NULL";
            }
            else
            {
                density = ToQueryNumber(xmlRecord.ReadString());
            }

            //read documentation
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Single quotes are doubled so the documentation text stays one SQL string
                // literal. For example, O'Brien's becomes 'O''Brien''s'.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            IpccCategory ipccCat = Managers.MngIpccCategory.GetItem(ipccCode);
            // Land type conversion data is filled on demand here because the category may not have
            // been initialised yet during import, as the comment further down explains.
            if (ipccCat.LandTypeConversionDataEmpty)
            {
                ipccCat.FillLandTypeConversionData();
            }
            int ltInitId = ipccCat.LandTypeIdInitial;

            // The exported ids are mapped to local ids through LandTypeImportIds, using the
            // category's initial land type for clt_id_init and land type 1 for clt_id_final. A
            // record whose ids have no mapping is silently dropped. Convert.ToInt32 throws if an
            // id is not numeric.
            if (LandType.LandTypeImportIds[ltInitId].ContainsKey(Convert.ToInt32(cltIdInit)) && LandType.LandTypeImportIds[1].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                string query = "INSERT INTO worksheet_3B1_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                query += "fw_removal_whole, fw_removal_parts, density, documentation) VALUES (";
                // The record is inserted into the current inventory with the mapped local ids,
                // whatever inventory it was exported from.
                query += ShrItems.CurrentInventory.InventoryId + ", '";
                query += countryCode.Replace("'", "''") + "', '";
                query += ipccCode + "', ";
                query += LandType.LandTypeImportIds[ltInitId][Convert.ToInt32(cltIdInit)] + ", ";
                query += LandType.LandTypeImportIds[1][Convert.ToInt32(cltIdFinal)] + ", ";
                query += fwRemovalWhole + ", " + fwRemovalParts + ", " + density + ", ";
                query += documentation + ")";
                dbCommand.CommandText = query;
                CmdExecutor.executeNonQuery(dbCommand);

                //initialize (in WorksheetManger) has not been run at this point, because Country.Initialisation/IpccCategory.Intialisation 
                //are run afterwards in ImportCrt

                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(ltInitId).GetCustomLandType(LandType.LandTypeImportIds[ltInitId][Convert.ToInt32(cltIdInit)]), Managers.MngLandType.GetItem(1).GetCustomLandType(LandType.LandTypeImportIds[1][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Parses with InvariantCulture and formats with the round-trip "R" specifier, so the SQL
        /// literal uses a dot and holds the same double. For example, "1.5E3" becomes "1500".
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            return number.ToString("R", CultureInfo.InvariantCulture);
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            query =  "DELETE FROM worksheet_3B1_3 WHERE ";
            // Deletion is scoped by the import country code held on LandType rather than the
            // current country, so this clears the rows that an import for that country writes.
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's CO2 in Gg to the row's running em_co2 total. The cast requires
            // em_co2 to already hold a double rather than DBNull.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)EmissionFactor.GasId.CO2, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
         
        }

        /// <summary>
        /// Returns true when at least one row exists for this inventory, country, category and land
        /// type pair. Any count above zero counts as initialised.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_3B1_3 WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            query += "clt_id_final = " + cltF.Id.ToString();

            dbCommand.CommandText = query;

            if ((int)CmdExecutor.executeScalar(dbCommand) == 0)
            {
                return false;
            }
            return true;
        }

        //Functions that initialize worksheets.
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            // Ensures each existing inventory has a row for the pair, inserting one with all
            // values NULL where none exists. Because of the DataInitialized check, repeated calls,
            // such as on every FillWorksheetData, add no duplicates.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // The loop covers every existing inventory, not only the current one, so a pair added
            // while one inventory is open also appears in the others.
            foreach (KeyValuePair<int, short> keyValue in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, keyValue.Key, ipccCode, cltI, cltF))
                {
                    query = "INSERT INTO worksheet_3B1_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    query += "fw_removal_whole, fw_removal_parts, density, documentation) VALUES (";
                    query += keyValue.Key + ", '";
                    query += countryCode.Replace("'", "''") + "', '";
                    query += ipccCode + "', ";
                    query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL, NULL, NULL)";

                    dbCommand.CommandText = query;
                    CmdExecutor.executeNonQuery(dbCommand);
                }
            }
        }
        /// <summary>
        /// Returns the carbon loss for one land type pair in the current inventory, country and
        /// category. A null argument gives 0.0 without querying.
        /// </summary>
        public double GetCarbonLoss(ICustomLandType cltInit, CustomLandTypeForest cltFinal)
        {
        	if (cltInit == null || cltFinal == null)
        		return 0.0;
        	
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;
            
            query = "SELECT ws.fw_removal_whole, ws.fw_removal_parts, ws.density ";
            query += "FROM worksheet_3B1_3 ws ";
            query += "WHERE ";
            query += "ws.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ws.country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ws.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            query += "ws.clt_id_init = " + cltInit.Id.ToString() + " AND ";
            query += "ws.clt_id_final = " + cltFinal.Id.ToString() + "";

            dbCommand.CommandText = query;

            double carbonLoss = 0;

            CmdExecutor.executeReader(dbCommand, (IDataRecord rd) =>
            {
                // NULL values count as 0. For example, whole 10, BCEF 0.5, Ratio 0.2, parts 4,
                // density 0.5 and carbon fraction 0.47 give (10 × 0.5 × 1.2 + 4 × 0.5) × 0.47 = 8
                // × 0.47 = 3.76. The sum adds up over all matching rows.
                carbonLoss += (Utilities.Convert2DoubleOrDefault(rd["fw_removal_whole"], 0.0) * cltFinal.BCEF * (1.0 + cltFinal.Ratio) + Utilities.Convert2DoubleOrDefault(rd["fw_removal_parts"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["density"], 0.0)) * cltFinal.CarbonFraction;
            });

            return carbonLoss;
        }
		
		public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
		{
			return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
		}
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
        	// When ipccCode96 is "5D", an empty list is returned and nothing is queried, so that
        	// grouping receives no contribution from this worksheet.
        	if (ipccCode96 == "5D")	//deforestation doesn't count in under LULUCF bubbles
        		return new List<CarbonStockData>();	
        	
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;
            
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            // Conversion data is filled so that LandTypeIdInitial is set before the 5A/5C decision
            // inside the row callback uses it.
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }
            
            query = "SELECT ws.fw_removal_whole, ws.fw_removal_parts, ws.density, ws.clt_id_final ";
            query += "FROM worksheet_3B1_3 ws ";
            query += "WHERE ";
            query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ws.country_code = '" + countryCode + "' AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";

            dbCommand.CommandText = query;

            double carbonStock = 0;

            CmdExecutor.executeReader(dbCommand, (IDataRecord rd) =>
            {
            	//custom land types/managed are the same for initial and final land type
            	//departure to final land type defines final land type of this cell 
            	//(initial is deforested, final is managed)
            	CustomLandTypeForest clt = Managers.MngLandType.GetItem(1)
					.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;
            	// Rows whose final id does not resolve to a CustomLandTypeForest under land type 1
            	// are left out of the sum.
            	if (clt == null)
            	{
            		return;
            	}
            	// When the initial land type id is 1, rows are counted for every grouping except
            	// "5C". Otherwise the final type's Abandoned flag splits rows: abandoned ones
            	// count only for "5C" and the rest only for "5A". With any other value, including
            	// "", no row is excluded here.
            	if (ipcc.LandTypeIdInitial == 1)
            	{
            		if (ipccCode96 == "5C")
            		{
            			return;
            		}
            	}
            	else 
            	{
            		if (ipccCode96 == "5A" && clt.Abandoned)
            		{
            			return;	//belongs to 5C
            		}
            		if (ipccCode96 == "5C" && !clt.Abandoned)
            		{
            			return;	//belongs to 5A
            		}
            	}
                // Same formula as GetCarbonLoss, summed over the category's remaining rows for the
                // given inventory and country, with NULL values read as 0.
                carbonStock += (Utilities.Convert2DoubleOrDefault(rd["fw_removal_whole"], 0.0) * clt.BCEF * (1.0 + clt.Ratio) + Utilities.Convert2DoubleOrDefault(rd["fw_removal_parts"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["density"], 0.0)) * clt.CarbonFraction;
            });
			// Always returns exactly one BiomassDecrease entry in tonnes, even when no row matched
			// and the total is 0.
			return new List<CarbonStockData> { new CarbonStockData(CarbonStockType.BiomassDecrease, carbonStock, "t") };
        }
        #region Texts
        private string SubcategoriesForReportingYear
        {
        	get { return getText(666);
            }
        }
        private string FwRemovalWhole
        {
			// Labels are built from localized texts through getText, with fixed unit suffixes
			// added where the format string has them.
			get { return string.Format("{0} (m3/yr)", getText(679)); }
        }
        private string BCEF
        {
        	get { return string.Format("{0} {1}", getText(673), getText(674)); }
        }
        private string RatioBG2AG
        {
			get { return string.Format("{0} {1}", getText(657), getText(658)); }
        }
        private string FwRemovalParts
        {
        	get { return string.Format("{0} (m3/yr)", getText(680)); }
        }
        private string Density
        {
        	get { return string.Format("{0} {1}", getText(681), getText(682)); }
        }
        private string CarbonFraction
        {
        	get { return string.Format("{0} {1}", getText(660), getText(661)); }
        }
        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Removes the inventory's rows only for the current country and IPCC category, passing
            // the values as command parameters rather than building them into the SQL text.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B1_3 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
