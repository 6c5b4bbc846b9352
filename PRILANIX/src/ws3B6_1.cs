/*
 * Keeps one database row per pair of initial and final custom land type in worksheet_3B6_1, per
 * inventory, country and IPCC code, and turns those rows into carbon stock changes.
 * FillWorksheetData first makes sure every valid pair has a row in every existing inventory
 * through InitializeData. It then loads the rows, joined with annual area, into the grid table
 * whose columns InitializeIpccDataTable defined, so InitializeIpccDataTable must run first.
 * ModifyRow writes back only growth rate, carbon stock removed and documentation; stock before
 * conversion and carbon fraction are recomputed from the land types on each load.
 * GetCarbonStockData sums the rows into a biomass increase and decrease, which ComputeEmissions
 * and AddEmissions turn into CO2, while the XML, copy and uncertainty methods move the same rows
 * and limits between inventories and files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose rows are keyed by a pair of custom land types. The base-class hooks for
    /// emission factors, activity lists, per-inventory initialisation and row add or delete are
    /// left empty here.
    /// </summary>
    internal class ws3B6_1 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        #region Constructors
        public ws3B6_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Nothing is prepared per new inventory here; rows appear through InitializeData when the
        /// worksheet is filled or imported.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // do nothing
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // do nothing
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // do nothing
        }

        /// <summary>
        /// Duplicates every row of the source inventory under the target inventory id in one INSERT
        /// ... SELECT. record_id is not in the column list, so the database assigns it. Area is not
        /// copied because it is read from afolu_annual_area by join.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "INSERT INTO worksheet_3B6_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "growth_rate, cs_removed, documentation) ";
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "growth_rate, cs_removed, documentation ";
            sql += "FROM worksheet_3B6_1 WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch: it clears rows and columns, resets the row
        /// identifier and the timeseries parameter list, then adds columns in display order. The
        /// read-only columns hold values derived from land types or from the area table.
        /// growth_rate and cs_removed are registered as timeseries parameters. The two custom land
        /// type columns each get a row-identifier parameter whose SQL subquery resolves the stored
        /// id to its custom name.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            //create LandTypeCommonData datatables, if they do not exist
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // A new identifier bound to this table's name is created on every call, and the
            // parameter list is cleared, so no parameters from an earlier schema remain.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            //----------------------- create table definition -----------------------

            column = new System.Data.DataColumn("record_id", System.Type.GetType("System.Int32"));
            // record_id is the key ModifyRow uses in its WHERE clause, so it is copied from the
            // database row on every fill.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            column = new System.Data.DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new System.Data.DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The expression resolves clt_id_init through the custom-name table of the current
            // category's initial land type, so the lookup follows whatever initial land type the
            // category names.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                                            column.Table.TableName,
                                            "cltInit",
                                            SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM " +
                                LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                                " clt WHERE clt.ID = " +
                                ipccDataTable.TableName + ".clt_id_init)"
            });

            column = new System.Data.DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new System.Data.DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Unlike the initial side, the final custom name is always looked up in
            // custom_other_land_type. This matches FillWorksheetData, which drops rows whose final
            // custom land type is not a CustomLandTypeOtherLand.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                                            column.Table.TableName,
                                            "cltFinal",
                                            SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_other_land_type clt WHERE clt.ID = " +
                                ipccDataTable.TableName + ".clt_id_final)"
            });

            // area is read-only because it comes from afolu_annual_area through the join in
            // FillWorksheetData and is not written by this worksheet.
            column = new System.Data.DataColumn("area", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // stocks_before_conv and carbon_fraction are recomputed on every fill and ModifyRow
            // does not write them, so edits to these two columns are not stored.
            column = new System.Data.DataColumn("stocks_before_conv", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new System.Data.DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new System.Data.DataColumn("growth_rate", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // growth_rate is registered under the GrowthRate label and is one of the three columns
            // ModifyRow saves.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column, GrowthRate, ParameterType.Other));

            column = new System.Data.DataColumn("cs_removed", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // cs_removed is registered under the CarbonStockRemoved label; GetCarbonStockData sums
            // it into the biomass decrease.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(column, CarbonStockRemoved, ParameterType.Other));

            column = new System.Data.DataColumn("documentation", System.Type.GetType("System.String"));
            // A null documentation is carried through as SQL NULL by ModifyRow and as a nil
            // element by the XML export.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the grid in two passes. First, for every pair of initial and final custom land
        /// type whose final side is managed, it either calls DeleteTransition for pairs that
        /// IsTransissionValid rejects or ensures valid pairs have a row in every inventory. It then
        /// selects this inventory's rows for the current country and IPCC code, left-joined to the
        /// annual area table, so a pair with no area record still appears with a null area.
        /// Exceptions are rethrown to the caller.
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
                foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
	            {
                    foreach (ICustomLandType cltF in ltFinal.ListCustomLandType)
		            {
                        // Pairs whose final custom land type is not managed are neither deleted
                        // nor created here, so any rows they already have are left as they are and
                        // still load below.
                        if(cltF.LandTypeCommonData.Managed)
                        {
                            if (!LandTypeCommonData.IsTransissionValid(cltI, cltF))
                                LandTypeCommonData.DeleteTransition("worksheet_3B6_1", cltI, cltF);
                            else
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltI, cltF);
                        }
		            }
	            }

                // The join pins both land type ids to the category's initial and final types and
                // matches the custom ids to the row's pair; area_change is renamed to area to fit
                // the grid column.
                sql = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                sql += "a.growth_rate, a.cs_removed, ";
                sql += "a.documentation, b.area_change AS area ";
                sql += "FROM worksheet_3B6_1 a LEFT JOIN afolu_annual_area b ON(";
                sql += "b.inventory_id = a.inventory_id AND ";
                sql += "b.country_code = a.country_code AND ";
                sql += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                sql += "b.land_type_id_final = " + ltFinal.Id.ToString() +  " AND ";
                sql += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                sql += "b.land_type_custom_id_final = a.clt_id_final) ";
                sql += "WHERE ";
                sql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sql += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = sql;
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        // Rows whose stored custom ids no longer resolve, or whose final custom
                        // land type is not a CustomLandTypeOtherLand, are skipped instead of being
                        // shown with empty land types.
                        ICustomLandType customLandTypeInit = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                        CustomLandTypeOtherLand clocFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeOtherLand;
                        if (customLandTypeInit == null || clocFinal == null)
                            return;
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["LandTypeInit"] = ltInitial;
                        row["LandTypeFinal"] = ltFinal;
                        row["CustomLandTypeInit"] = customLandTypeInit;
                        row["CustomLandTypeFinal"] = clocFinal;
                        row["area"] = rd["area"];
                        // Stock before conversion comes from the pair through LandTypeCommonData,
                        // and carbon fraction comes from the final custom land type, so both
                        // reflect the current land type settings rather than stored values.
                        row["stocks_before_conv"] = LandTypeCommonData.GetBiomassStock(customLandTypeInit, clocFinal);
                        row["carbon_fraction"] = clocFinal.CarbonFraction;
                        row["growth_rate"] = rd["growth_rate"];
                        row["cs_removed"] = rd["cs_removed"];
                        row["documentation"] = rd["documentation"];
                        ipccDataTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Rows are not inserted from the grid; the database rows come from InitializeData, the XML
        /// import and the inventory copy.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            // do nothing
        }

        /// <summary>
        /// Persists an edited grid row by record_id, writing only growth_rate, cs_removed and
        /// documentation. The documentation value is formatted with "NULL" passed as the second
        /// argument.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            sql = "UPDATE worksheet_3B6_1 SET ";
            sql += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            sql += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            sql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sql += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Grid deletions are not applied to the database; rows of rejected transitions are handled
        /// during FillWorksheetData through DeleteTransition.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // do nothing
        }

        /// <summary>
        /// This worksheet keeps no emission factor table, so both EF table hooks are empty.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            //do nothing
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            //do nothing
        }

        /// <summary>
        /// Public entry point with an empty ipccCode96. That value matches none of the codes
        /// GetCarbonStockData filters on, so every row is counted.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Only gas id 1 produces a value; any other gas gets a zero emission in Gg carrying that
        /// gas id. When the year has no inventory, GetIdByYear throws ArgumentOutOfRangeException,
        /// which is caught so the method returns zero instead of failing. Otherwise the carbon
        /// stock data of each IPCC code in the list is converted by
        /// CarbonStockData.ComputeEmissions and the results are added together.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            if (gasId != 1)
                return new Emission(gasId, 0, "Gg");

            Emission emissions = new Emission(1, 0, "Gg");
            int inventoryId = 0;

            try
            {
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return emissions;
            }
            foreach (string ipccCode in ipccCodeList)
            {
                // Each code gets its own query; for example, two codes give two increase and
                // decrease pairs whose emissions are summed into one result.
                IList<CarbonStockData> csDataList = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                emissions += CarbonStockData.ComputeEmissions(csDataList);
            }
            return emissions;
        }

        /// <summary>
        /// Returns null, not an empty list, so callers must handle null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }
		/// <summary>
		/// Reads the stored activity-data limits for this worksheet, country, inventory and IPCC
		/// code. The callback runs once per matching row, so with several rows the last one wins,
		/// and with none the limits object keeps the values it already had.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B6_1'";
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, data =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, with gas id added to the key because emission-factor
        /// limits are stored per gas.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B6_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, data =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Update-or-insert: the UPDATE runs first, and only when it reports zero affected rows are
        /// the same values inserted, so a repeated save updates the row the first save created.
        /// Limits are formatted with Utilities.ToCultureInvariantString. The inventory id is taken
        /// from ShrItems.CurrentInventory, not from param.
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
            sql += "worksheet = 'worksheet_3B6_1'";
            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B6_1', ";
                sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to both the
        /// WHERE clause and the inserted values.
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
            sql += "worksheet = 'worksheet_3B6_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B6_1', ";
                sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Exports this inventory's rows for the given IPCC code, one record element per row, each
        /// wrapping a worksheet3B61 element. Children are written in a fixed order (countryCode,
        /// ipccCode, cltIdInit, cltIdFinal, growthRate, csRemoved, documentation) that
        /// SaveXmlRecord reads back forward with ReadToFollowing, so the two methods must change
        /// together. A database null becomes an empty element with the XML Schema instance nil
        /// attribute set to true.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sql = "SELECT clt_id_init, clt_id_final, growth_rate, cs_removed, documentation ";
            sql += "FROM worksheet_3B6_1 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B61");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // The country code is the current one from ShrItems, not a column of the selected
                // rows.
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                // Custom land type ids are exported as stored; the import maps them back through
                // LandType.LandTypeImportIds.
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
                if (rd["growth_rate"] != DBNull.Value)
                {
                    // Numbers are written with Utilities.ToCultureInvariantString, and the import
                    // reads them back with the invariant culture in FormatImportedNumber.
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
        /// Imports one exported record, reading fields forward in the order FillXmlWorksheetData
        /// writes them. A record whose IPCC code is not in ipccList is skipped before
        /// handleIpccCode is called. The exported custom land type ids are translated through
        /// LandType.LandTypeImportIds, using the category's initial land type for cltIdInit and
        /// OtherLand for cltIdFinal. The row is inserted only when both ids have a mapping, and
        /// InitializeData then adds empty rows for the pair in any inventory that lacks one.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);
            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            // The category's conversion data is filled on demand before LandTypeIdInitial is read
            // from it.
            if (ipccCategory.LandTypeConversionDataEmpty)
                ipccCategory.FillLandTypeConversionData();
            int lti = ipccCategory.LandTypeIdInitial;
            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("growthRate");
            string growthRate;
            // A nil value is recognised by an attribute with the qualified name xsi:nil and
            // becomes SQL NULL; other text is normalised by FormatImportedNumber.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                growthRate = "NULL";
            }
            else
            {
                growthRate = FormatImportedNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("csRemoved");
            string csRemoved;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                csRemoved = "NULL";
            }
            else
            {
                csRemoved = FormatImportedNumber(xmlRecord.ReadString());
            }
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation text is quoted, with embedded single quotes doubled by EscapeSql.
                documentation = "'" + EscapeSql(xmlRecord.ReadString()) + "'";
            }
            // Convert.ToInt32 throws on ids that are not numeric; ids without a mapping silently
            // drop the record.
            if (LandType.LandTypeImportIds[lti].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[(int)LandTypeEnum.OtherLand].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                sql = "INSERT INTO worksheet_3B6_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                sql += "growth_rate, cs_removed, documentation) VALUES (";
                // The country code inserted here is the one read from the XML, not
                // ShrItems.Country.Code.
                sql += ShrItems.CurrentInventory.InventoryId + ", '" + EscapeSql(countryCode) + "', '" + ipccCode + "', ";
                sql += LandType.LandTypeImportIds[lti][Convert.ToInt32(cltIdInit)] + ", ";
                sql += LandType.LandTypeImportIds[(int)LandTypeEnum.OtherLand][Convert.ToInt32(cltIdFinal)] + ", ";
                sql += growthRate + ", " + csRemoved + ", ";
                sql += documentation + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);

                InitializeData(countryCode, ipccCode,
                    Managers.MngLandType.GetItem(lti).GetCustomLandType(LandType.LandTypeImportIds[lti][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem((int)LandTypeEnum.OtherLand).GetCustomLandType(LandType.LandTypeImportIds[(int)LandTypeEnum.OtherLand][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes the rows of one inventory and IPCC code for the country in
        /// LandType.LandTypeImportCountryCode, not for ShrItems.Country.Code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "DELETE FROM worksheet_3B6_1 WHERE ";
            sql += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's CO2 for the year to the em_co2 value already in the row. It
            // passes the aggregation's ipccCode96 so GetCarbonStockData can drop rows or return
            // nothing for particular codes. em_co2 must already hold a double, because the cast
            // fails on DBNull.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
        }
        #endregion


        #region Public methods

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion


        #region Data management methods

        /// <summary>
        /// Returns true when at least one row exists for the inventory, country, IPCC code and pair
        /// of custom land type ids; InitializeData calls it to avoid inserting a duplicate row for
        /// the pair.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT COUNT(*) FROM worksheet_3B6_1 WHERE ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "country_code = '" + EscapeSql(countryCode) + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "' AND ";
            sql += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();
            cmd.CommandText = sql;
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;

            return true;
        }

        // initilize data for both empty (ExportImportDB) and inited (ExportImportXml) inventories
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            // Inserts a row with NULL growth rate, carbon stock removed and documentation into
            // every existing inventory that has no row yet for this pair. A second call with the
            // same arguments therefore inserts nothing.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            /////// init data for new inventory
            foreach (KeyValuePair<int, short> item in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, item.Key, ipccCode, cltI, cltF))
                {
                    sql = "INSERT INTO worksheet_3B6_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sql += "growth_rate, cs_removed, documentation) VALUES (";
                    sql += item.Key + ", '" + EscapeSql(countryCode) + "', '" + ipccCode + "', ";
                    sql += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    sql += "NULL, NULL, NULL)";
                    cmd.CommandText = sql;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so the text can sit inside a SQL string literal, for example a'b
        /// becomes a''b; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string FormatImportedNumber(string value)
        {
            // Parses with the invariant culture and float style, then writes back with the
            // round-trip format, so "1.50" becomes 1.5 and "1e3" becomes 1000. Text that is not a
            // number throws FormatException.
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

#endregion


        #region ICarbonStockChange Members

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            // Interface entry point with an empty ipccCode96, which keeps every row and never
            // returns the empty list.
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Returns two entries in tonnes, a biomass increase and a biomass decrease, summed over
        /// this worksheet's rows for one inventory, country and IPCC code. When ipccCode96 is "5D",
        /// an empty list is returned instead, so the caller adds nothing.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            if (ipccCode96 == "5D")
                return new List<CarbonStockData>();

            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            //create LandTypeCommonData datatables, if they do not exist
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            // The category's conversion data is filled on demand before its LandTypeIdInitial is
            // used in the join and in the row callback.
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            sql = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ";
            sql += "ws.growth_rate, ws.cs_removed ";
            sql += "FROM (worksheet_3B6_1 ws ";
            sql += "LEFT JOIN afolu_annual_area m ON (";
            sql += "m.inventory_id = ws.inventory_id AND ";
            sql += "m.country_code = ws.country_code AND ";
            sql += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            sql += "m.land_type_id_final = 6 AND ";
            sql += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            sql += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            sql += "WHERE ";
            sql += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ws.country_code = '" + countryCode + "' AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;

            double csIncrease = 0;
            double csDecrease = 0;
            
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Rows whose custom ids no longer resolve, or whose final custom land type is not
                // a CustomLandTypeOtherLand, contribute nothing.
                ICustomLandType cltI = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                CustomLandTypeOtherLand clocF = Managers.MngLandType.GetItem((int)LandTypeEnum.OtherLand).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeOtherLand;
                if (cltI == null || clocF == null)
                    return;

                // Rows whose initial land type abbreviation is FL are dropped when ipccCode96 is
                // "5E", and all other rows are dropped when it is "5B". Any other code, including
                // the empty string, keeps every row.
                if (cltI.LandTypeCommonData.LandType.Abbr == "FL")
                {
                    if (ipccCode96 == "5E")
                        return;
                }
                else if (ipccCode96 == "5B")
                    return;

                // A NULL area, growth rate or removal counts as zero, so a row still holding NULL
                // in all three adds zero to both sums.
                double area = rd["area"] == DBNull.Value ? 0 : (double)rd["area"];
                double growthRate = rd["growth_rate"] == DBNull.Value ? 0 : (double)rd["growth_rate"];
                double biomassStock = LandTypeCommonData.GetBiomassStock(cltI, clocF);
                double carbonFraction = clocF.CarbonFraction;
                double csRemoved = rd["cs_removed"] == DBNull.Value ? 0 : (double)rd["cs_removed"];

                // The increase is the growth rate plus the negated pre-conversion stock times area
                // times carbon fraction. For growth 2, stock 10, area 3 and fraction 0.5, it adds
                // 2 + (−10 × 3 × 0.5) = −13. The decrease is the plain sum of removals.
                csIncrease += growthRate + (0 - biomassStock) * area * carbonFraction;
                csDecrease += csRemoved;
            });

            List<CarbonStockData> csDataList = new List<CarbonStockData>();
            // The increase entry always comes first and the decrease second, and both are present
            // even when no row matched, with values of zero.
            csDataList.Add(new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"));
            csDataList.Add(new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t"));

            return csDataList;
        }

        #endregion

        #region Properties

        private string SubcategoriesForReportingYear
        {
            // Caption for the two custom land type row-identifier parameters, taken from getText.
            get { return getText(666); } // Subcategories for reporting year
        }

        private string StocksBeforeConv
        {
            get { return string.Format("{0} {1}", getText(757), getText(703)); }
        }

        /// <summary>
        /// Labels for the two timeseries parameters, each joining two getText entries with a space.
        /// </summary>
        private string GrowthRate
        {
            get { return string.Format("{0} {1}", getText(758), getText(663)); }
        }

        private string CarbonStockRemoved
        {
            get { return string.Format("{0} {1}", getText(759), getText(663)); }
        }

        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Uses parameter placeholders; the country and IPCC code come from ShrItems, and only
            // the inventory id comes from the argument.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B6_1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
