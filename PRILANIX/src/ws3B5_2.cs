/*
 * Keeps the worksheet_3B5_2 rows, one for each inventory, country, IPCC code and pair of initial
 * and settlement custom land types, and turns them into grid rows, XML records and CO2 emissions.
 * Before the grid is filled, each valid pair whose final type is managed gets a blank row in every
 * existing inventory through InitializeData, and invalid pairs are deleted. The grid then reads
 * those rows joined with afolu_annual_area. Edits write back only growth_rate, cs_removed and
 * documentation, matched by record_id. Emissions come from GetCarbonStockData, which sums a
 * biomass increase and decrease over the rows of an IPCC code, and ComputeEmissions adds these up
 * for CO2 only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data.Common;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose final custom land types are handled as CustomLandTypeSettlement; rows that
    /// do not resolve that way are skipped when filling and computing. It reports carbon stock
    /// change through GetCarbonStockData and clears one inventory's rows through ResetData.
    /// </summary>
    class ws3B5_2 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        public ws3B5_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }


        /// <summary>
        /// Copies every row of the source inventory into the target inventory with one INSERT ...
        /// SELECT, across all its country and IPCC codes. Only inventory_id is replaced, and
        /// record_id is not in the column list, so it is not copied.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_3B5_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "growth_rate, cs_removed, documentation) ";
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "growth_rate, cs_removed, documentation ";
            query += "FROM worksheet_3B5_2 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }


        /// <summary>
        /// Rebuilds the grid schema from scratch: rows and columns are cleared, and RowIdentifier
        /// and Parameters are recreated, so a second call does not add duplicate columns or
        /// parameters. Land type conversion data is loaded first when empty, because
        /// LandTypeIdInitial is read below to pick the table behind the initial name expression.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            if (this.ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                this.ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            //Row Identifier
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            //record_id
            column = new System.Data.DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            //clt_id_init
            column = new System.Data.DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new System.Data.DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The row identifier names the initial custom type with a correlated subquery. It runs
            // on the table returned for LandTypeIdInitial and is matched on this table's
            // clt_id_init. column.Table is the grid table because the column was just added to it.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init") { Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(this.ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });


            //clt_id_final
            column = new System.Data.DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new System.Data.DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The final custom type name always comes from custom_settlement_type, in line with
            // the settlement cast used when rows are filled.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final") { Expression = "(SELECT clt.custom_name FROM custom_settlement_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });


            //area
            column = new System.Data.DataColumn("area", System.Type.GetType("System.Double"));
            // area is read-only because it comes from afolu_annual_area through the fill query,
            // not from this worksheet's own table.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            //stocks_before_conv
            column = new System.Data.DataColumn("stocks_before_conv", System.Type.GetType("System.Double"));
            // stocks_before_conv and carbon_fraction are computed in FillWorksheetData from the
            // land types, and ModifyRow does not write them.
            ipccDataTable.Columns.Add(column);
            
            //carbon_fraction
            column = new System.Data.DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            //growth_rate
            column = new System.Data.DataColumn("growth_rate", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // growth_rate and cs_removed are the editable inputs. Each gets a TimeseriesParameter
            // of type double? labelled by the GrowthRate or CarbonStockRemoved text, so empty
            // cells stay null.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column, this.GrowthRate, ParameterType.Other));

            //cs_removed
            column = new System.Data.DataColumn("cs_removed", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column, this.CarbonStockRemoved, ParameterType.Other));

            //documentation
            column = new System.Data.DataColumn("documentation", System.Type.GetType("System.String"));
            // documentation may be null; ModifyRow passes NULL as the fallback value for it.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        // Fill the "Worksheet Data" grid with proper data from database
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            // Rows are cleared first so that a refill does not add to the previous contents.
            ipccDataTable.Clear();

            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(this.ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(this.ShrItems.IpccCategory.LandTypeIdFinal);

                // Seeding runs before the SELECT, so each valid pair with a managed final type has
                // a row in each existing inventory by the time it is read. Pairs that are no
                // longer valid are removed from worksheet_3B5_2 instead. Pairs whose final type is
                // not managed are neither seeded nor deleted.
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        if (cltFinal.LandTypeCommonData.Managed == true)
                        {
                            if (LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal) == false)
                            {
                                LandTypeCommonData.DeleteTransition("worksheet_3B5_2", cltInitial, cltFinal);
                            }
                            else
                            {
                                this.InitializeData(this.ShrItems.Country.Code, this.ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                            }
                        }
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no matching annual area and gives
                // them a null area. The land type ids are fixed from the category, while the
                // custom ids come from each row. Example: a row with clt_id_init 3 and
                // clt_id_final 7 picks up the area_change of the afolu_annual_area row for the
                // same inventory and country with custom ids 3 and 7.
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                query += "a.growth_rate, a.cs_removed, ";
                query += "a.documentation, b.area_change AS area ";
                query += "FROM worksheet_3B5_2 a LEFT JOIN afolu_annual_area b ON (";
                query += "b.inventory_id = a.inventory_id AND ";
                query += "b.country_code = a.country_code AND ";
                query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                query += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                query += "b.land_type_custom_id_final = a.clt_id_final) ";
                query += "WHERE ";
                query += "a.inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + this.ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    // A row is skipped, not shown, when its custom ids no longer resolve or when
                    // its final type is not a CustomLandTypeSettlement, since the as cast then
                    // gives null.
                    ICustomLandType cltI = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    CustomLandTypeSettlement cltF = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeSettlement;

                    if ((cltI == null) || (cltF == null))
                    {
                        return;
                    }

                    DataRow newRow = ipccDataTable.NewRow();
                    newRow["record_id"] = rd["record_id"];
                    newRow["LandTypeInit"] = ltInitial;
                    newRow["LandTypeFinal"] = ltFinal;
                    newRow["CustomLandTypeInit"] = cltI;
                    newRow["CustomLandTypeFinal"] = cltF;
                    newRow["area"] = rd["area"];
                    // stocks_before_conv is not stored in the table; it is worked out from the
                    // pair each time. The carbon fraction is read from the final settlement type.
                    newRow["stocks_before_conv"] = LandTypeCommonData.GetBiomassStock(cltI, cltF);
                    newRow["carbon_fraction"] = cltF.CarbonFraction;
                    newRow["growth_rate"] = rd["growth_rate"];
                    newRow["cs_removed"] = rd["cs_removed"];
                    newRow["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(newRow);
                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Grid rows are neither added nor deleted here. Rows come from InitializeData seeding,
        /// inventory copying and XML import, and leave through DeleteTransition, ResetData and
        /// ClearDatabaseTables.
        /// </summary>
        protected override void AddRow(DataRow row) { }

        // Update row for database s using row data
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Only the three user inputs are written, matched by record_id. Numbers go through
            // FormatNumberToQueryValue, and documentation falls back to NULL through
            // FormatStringToQueryValue.
            query = "UPDATE worksheet_3B5_2 SET ";
            query += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            query += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row) { }

        #region Emission factors

        public override void InitializeEFTable(IpccEfTable efTable) { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

        #endregion

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // An empty 1996 code means none of the 5B, 5D or 5E filters in GetCarbonStockData
            // apply, so every row counts.
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Only gas id 1 is computed; any other gas gets a zero emission in Gg. For a year with no
        /// inventory, GetIdByYear throws ArgumentOutOfRangeException, which becomes a zero total.
        /// Otherwise the carbon stock data of each IPCC code in the list is turned into emissions
        /// by CarbonStockData.ComputeEmissions, and the results are summed.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            if (gasId != 1)
            {
                return new Emission(gasId, 0, "Gg");
            }

            Emission totalEm = new Emission(1, 0, "Gg");
            int inventoryId = 0;
            try { inventoryId = Inventory.GetIdByYear(inventoryYear); }
            catch (ArgumentOutOfRangeException) { return totalEm; }

            IList<CarbonStockData> csData;
            foreach (string ipccCode in ipccCodeList)
            {
                csData = GetCarbonStockData(inventoryId, this.ShrItems.Country.Code, ipccCode, ipccCode96);
                totalEm += CarbonStockData.ComputeEmissions(csData);
            }

            return totalEm;
        }


        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the activity data uncertainty limits for the inventory in param. If no row
        /// matches, adLimits keeps its values; if several match, the last one read wins. Both
        /// columns must be non-null for the double casts.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + this.ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B5_1'";

            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, narrowed further by the gas id in param.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + this.ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B5_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();


            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Works as an upsert: the UPDATE runs first, and only when it touches no row does an
        /// INSERT create the row. The inventory key is the current inventory. Limits are formatted
        /// culture-invariant so that a locale with a decimal comma does not put a comma inside the
        /// SQL.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + this.ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B5_1'";

            cmd.CommandText = query;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + this.ShrItems.Country.Code + "', ";
                query += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B5_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with the gas id of param as an
        /// extra key and column.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + this.ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B5_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = query;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + this.ShrItems.Country.Code + "', ";
                query += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B5_1', ";
                query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Exports each row for the current inventory, the country and the given IPCC code as a
        /// record element that holds a worksheet3B52 element. Child order matters because
        /// SaveXmlRecord reads the fields forward in that same order. A null value becomes an empty
        /// element with a nil attribute in the XML Schema instance namespace, and numbers are
        /// written culture-invariant.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string query;

            // set the query string with parameters
            query = "SELECT clt_id_init, clt_id_final, growth_rate, cs_removed, documentation ";
            query += "FROM worksheet_3B5_2 WHERE ";
            query += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + this.ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            // get the records data grabbing whataver it can
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Elements are created through OwnerDocument because an element must belong to the
                // document it is appended to.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B52");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = this.ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                // Custom land type ids are exported as raw ids; the importer maps them back
                // through LandType.LandTypeImportIds.
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
                if (rd["growth_rate"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("csRemoved");

                if (rd["cs_removed"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cs_removed"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");

                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }

                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Imports one exported record. Elements are found with ReadToFollowing, which only moves
        /// forward, so they must appear in the exported order. A record whose IPCC code is not in
        /// ipccList is dropped before handleIpccCode is called. The row is inserted only when both
        /// exported custom ids have a mapping in LandTypeImportIds: the initial one under the
        /// category's initial land type and the final one under Settlement. Unmapped pairs are
        /// ignored.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            string query, prevIpccCode, countryCode, ipccCode, cltCodeInit, cltCodeFinal;
            string growthRate, csRemoved, documentation;
            double parsedValue;

            countryCode = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            // import only records that belong to "subcategory for reporting year" in our session
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);

            IpccCategory ipccItem = Managers.MngIpccCategory.GetItem(ipccCode);
            // Conversion data must be present before LandTypeIdInitial is read.
            if (ipccItem.LandTypeConversionDataEmpty)
            {
                ipccItem.FillLandTypeConversionData();
            }
            int ltIdInit = ipccItem.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            cltCodeInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal");
            cltCodeFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("growthRate");

            // The nil marker is looked up by its qualified name xsi:nil, so it is recognized only
            // under that prefix. A nil value becomes the SQL literal NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                growthRate = "NULL";
            }
            else
            {
                // Text is parsed culture-invariant and written back with the round-trip format, so
                // the SQL gets a dot decimal; text that does not parse becomes NULL. Example:
                // "1.5E2" parses under NumberStyles.Float to 150 and is written as 150, while
                // "abc" becomes NULL.
                growthRate = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue)
                    ? parsedValue.ToString("R", CultureInfo.InvariantCulture) : "NULL";
            }

            xmlRecord.ReadToFollowing("csRemoved");

            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                csRemoved = "NULL";
            }
            else
            {
                csRemoved = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue)
                    ? parsedValue.ToString("R", CultureInfo.InvariantCulture) : "NULL";
            }

            xmlRecord.ReadToFollowing("documentation");

            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation is quoted as a SQL string with single quotes doubled, so a value
                // of it's becomes 'it''s'.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Convert.ToInt32 throws on a non-numeric id, which ends the import of this record
            // with an exception.
            if (LandType.LandTypeImportIds[ltIdInit].ContainsKey(Convert.ToInt32(cltCodeInit)) &&
                LandType.LandTypeImportIds[(int)LandType.LandTypeId.Settlement].ContainsKey(Convert.ToInt32(cltCodeFinal)))
            {
                query = "INSERT INTO worksheet_3B5_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                query += "growth_rate, cs_removed, documentation) VALUES (";
                query += this.ShrItems.CurrentInventory.InventoryId + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode + "', ";
                query += LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltCodeInit)] + ", ";
                query += LandType.LandTypeImportIds[(int)LandType.LandTypeId.Settlement][Convert.ToInt32(cltCodeFinal)] + ", ";
                query += growthRate + ", " + csRemoved + ", ";
                query += documentation + ")";

                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                // Seeds the same pair in every other existing inventory. The current inventory
                // already holds the row just inserted, so DataInitialized prevents a second row
                // there.
                InitializeData(countryCode, ipccCode,
                                Managers.MngLandType.GetItem(ltIdInit).GetCustomLandType(LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltCodeInit)]),
                                Managers.MngLandType.GetItem((int)LandType.LandTypeId.Settlement).GetCustomLandType(LandType.LandTypeImportIds[(int)LandType.LandTypeId.Settlement][Convert.ToInt32(cltCodeFinal)]));
            }
        }

        /// <summary>
        /// Deletes all rows of one inventory and IPCC code. The country value is
        /// LandType.LandTypeImportCountryCode, not the session country, and both string values are
        /// bound as parameters.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "DELETE FROM worksheet_3B5_2 WHERE ";
            query += "country_code = @country_code AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = @ipcc_code";

            cmd.CommandText = query;
            AddParameter(cmd, "@country_code", LandType.LandTypeImportCountryCode);
            AddParameter(cmd, "@ipcc_code", ipccCode);
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's CO2, converted to Gg, to the running em_co2 value of the
            // aggregation row; the cast needs em_co2 to already hold a double. The 1996 code is
            // passed through so that GetCarbonStockData can apply its 5B, 5D and 5E filters.
            row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        { }

        #region public methods

        /// <summary>
        /// Uses COUNT(*) to report whether a row exists for the given inventory, country, IPCC code
        /// and custom land type pair. Any count above zero gives true, so duplicate rows also count
        /// as initialized.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode,
                                                        ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_3B5_2 WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = @country_code AND ";
            query += "ipcc_code = @ipcc_code AND ";
            query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            query += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = query;
            AddParameter(cmd, "@country_code", countryCode);
            AddParameter(cmd, "@ipcc_code", ipccCode);

            if (((int)CmdExecutor.executeScalar(cmd)) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes sure the pair has a row in every existing inventory, using each key of
        /// GetExistingInventoryYears as an inventory id. A row with null inputs is inserted only
        /// where DataInitialized finds none, so calling it again adds nothing for pairs already
        /// present.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            foreach (KeyValuePair<int, short> invRow in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, invRow.Key, ipccCode, cltI, cltF))
                {
                    query = "INSERT INTO worksheet_3B5_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    query += "growth_rate, cs_removed, documentation) VALUES (";
                    query += "" + invRow.Key + ", @country_code, @ipcc_code, ";
                    query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    query += "NULL, NULL, NULL)";

                    cmd.CommandText = query;
                    // The command is reused across loop passes, so its parameters are cleared
                    // before the two are added again. Without this, the second insert would carry
                    // duplicate parameters.
                    cmd.Parameters.Clear();
                    AddParameter(cmd, "@country_code", countryCode);
                    AddParameter(cmd, "@ipcc_code", ipccCode);
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// A null value is sent as DBNull.Value, which is how ADO.NET parameters carry SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? (object)DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, String countryCode, String ipccCode)
        {
            // Passes an empty 1996 code, so no row is filtered out by its initial land type.
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Sums two totals over all rows of one inventory, country and IPCC code, and returns them
        /// in t as a BiomassIncrease entry and a BiomassDecrease entry. For the 1996 code 5D it
        /// returns an empty list without querying.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, String countryCode, String ipccCode, string ipccCode96)
        {
            if (ipccCode96 == "5D")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }
            query = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ";
            query += "ws.growth_rate, ws.cs_removed ";
            query += "FROM (worksheet_3B5_2 ws ";
            query += "LEFT JOIN afolu_annual_area m ON (";
            query += "m.inventory_id = ws.inventory_id AND ";
            query += "m.country_code = ws.country_code AND ";
            query += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            // The area join fixes the final land type to Settlement, so only conversions into
            // settlements contribute area.
            query += "m.land_type_id_final = " + ((int)LandType.LandTypeId.Settlement).ToString() + " AND ";
            query += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            query += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            query += "WHERE ";
            query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ws.country_code = '" + countryCode + "' AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";

            double csIncrease = 0;
            double csDecrease = 0;

            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                ICustomLandType cltInitial = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                CustomLandTypeSettlement cltFinal = Managers.MngLandType.GetItem((int)LandType.LandTypeId.Settlement).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeSettlement;

                // A row is skipped when its custom ids cannot be resolved or when its final type
                // is not a settlement custom type.
                if ((cltInitial == null) || (cltFinal == null))
                {
                    return;
                }

                // Rows are split between 1996 codes by initial land type. A row whose initial type
                // is FL is left out for 5E, and a row with any other initial type is left out for
                // 5B; an empty code keeps both.
                if (cltInitial.LandTypeCommonData.LandType.Abbr == "FL")
                {
                    if (ipccCode96 == "5E") { return; }
                }
                else
                {
                    if (ipccCode96 == "5B") { return; }
                }

                // A null area, growth rate or removed stock counts as 0, so a seeded row with no
                // inputs and no area adds nothing to either total.
                double area = rd["area"] == DBNull.Value ? 0 : (double)rd["area"];
                double growthRate = rd["growth_rate"] == DBNull.Value ? 0 : (double)rd["growth_rate"];
                double biomassBefore = LandTypeCommonData.GetBiomassStock(cltInitial, cltFinal);
                double cf = cltFinal.CarbonFraction;

                double cs_removed = (rd["cs_removed"] == DBNull.Value) ? 0.0 : (double)rd["cs_removed"];

                // The increase is the growth rate minus the biomass lost at conversion, which is
                // biomass before times area times carbon fraction. Example: growth 10, biomass 20,
                // area 2 and fraction 0.5 give 10 + (-20 x 2 x 0.5) = -10. cs_removed is summed
                // separately as the decrease.
                csIncrease += growthRate + ((0.0 - biomassBefore) * area * cf);
                csDecrease += cs_removed;
            });

            IList<CarbonStockData> ret = new List<CarbonStockData> {
                new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"),
                new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t")
            };

            return ret;
        }

        #endregion

        /// <summary>
        /// Label given to the row identifier parameters of both custom land type columns.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        private string StocksBeforeConv
        {
            get { return String.Format("{0} {1}", getText(757), getText(703)); }
        }

        /// <summary>
        /// Label of the growth_rate timeseries parameter: two localized texts joined by a space.
        /// </summary>
        private string GrowthRate
        {
            get { return String.Format("{0} {1}", getText(758), getText(663)); }
        }

        /// <summary>
        /// Label of the cs_removed timeseries parameter, built the same way as GrowthRate.
        /// </summary>
        private string CarbonStockRemoved
        {
            get { return String.Format("{0} {1}", getText(759), getText(663)); }
        }

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The three values bind to the ? placeholders in order, so the delete is limited to
            // the current country and IPCC category as well as the inventory.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B5_2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
