/*
 * Keeps one land-conversion worksheet in the table worksheet_3B3_3, where each valid pair of
 * initial and final custom land types gets a Herbaceous and a Woody row per inventory, holding
 * growth rate, carbon stock removed and documentation. FillWorksheetData first creates the missing
 * rows for valid transitions and deletes invalid ones, then loads the rows joined with annual area
 * into an IpccDataTable with derived stock values and subtotal rows; ModifyRow writes user edits
 * back. GetCarbonStockData applies the same stock rules straight from the database to sum biomass
 * increase and decrease, which ComputeEmissions and AddEmissions turn into emissions. XML export
 * and import, uncertainty limits, inventory copy and clearing work on the same tables through SQL
 * strings built inline. Much of it reads the current country, category and inventory from
 * ShrItems, and it calls FillLandTypeConversionData before LandTypeIdInitial is used.
 */
using System;
using System.Data;
using System.Collections;
using System.Data.Common;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for one IPCC category whose final custom land types are read as
    /// CustomLandTypeGrassland; the initial land type comes from the category's conversion data.
    /// </summary>
    internal class ws3B3_3 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        #region constructor
        public ws3B3_3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }
        #endregion
        #region AWorksheet implementation (worksheet and uncertainty data)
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
        /// Copies every row of the source inventory into the target inventory with one INSERT ...
        /// SELECT; record_id is left out of the column list, and area and stock values are not
        /// stored here, so only the editable columns and keys travel.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            // create and assign new query strings
            strSQL = "INSERT INTO worksheet_3B3_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "vegetation, growth_rate, cs_removed, documentation) ";
            // The target id is written as a literal in the SELECT list, so every copied row gets
            // the target inventory while keeping country, category, land type pair and vegetation.
            strSQL += "SELECT " + targetInventory.InventoryId + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "vegetation, growth_rate, cs_removed, documentation ";
            strSQL += "FROM worksheet_3B3_3 WHERE ";
            strSQL += "inventory_id = " + sourceInventory.InventoryId;
            cmd.CommandText = strSQL;
            // run it
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the table schema from scratch and registers the row identifiers and editable
        /// time series parameters; it must run before FillWorksheetData, which writes into these
        /// columns by name.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            // LandTypeIdInitial is only usable once the category's conversion data is loaded, so
            // it is filled on demand here.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // A new identifier replaces the old one, and Parameters is cleared so repeated calls
            // do not pile up parameter entries.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id may be null because subtotal rows carry no database record.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // initial
            column = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // initial custom land type
            column = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Identifies rows by initial custom land type; the Expression is an SQL subquery that
            // looks up the custom name in the table chosen for the initial land type id,
            // correlated on clt_id_init of the worksheet table.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
            { Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });

            // final
            column = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // final custom land type
            column = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Same identifier for the final custom land type, but the name is always looked up in
            // custom_grassland_type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
            { Expression = "(SELECT clt.custom_name FROM custom_grassland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });

            // Area
		 	column = new DataColumn("area", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Vegetation
            column = new DataColumn("vegetation", System.Type.GetType("System.String"));
            // An empty default keeps new rows from holding DBNull, which ModifyRow compares
            // against "Subtotal".
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            // Vegetation acts as a third identifier, so a row is keyed by initial type, final type
            // and vegetation.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, this.VegetationType));

            // carbon stocks after
            column = new DataColumn("stocks_after_conv", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // carbon stocks before
            column = new DataColumn("stocks_before_conv", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // carbon fraction
            column = new DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // Growth Rate
            column = new DataColumn("growth_rate", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // Growth rate and carbon stock removed are the only numeric values registered as time
            // series parameters, matching the two numbers ModifyRow saves.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, GrowthRate, ParameterType.Other));
            // Carbon stock removed due to biomass harvest
            column = new DataColumn("cs_removed", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, CarbonStockRemoved, ParameterType.Other));

            // Carbon Change
            column = new DataColumn("carbon_change", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // Documentation is free text and may be null; ModifyRow stores NULL when it is empty.
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the current inventory's rows into the table in two stages: it first makes sure the
        /// database holds rows for each valid managed transition, then reads them back sorted by
        /// land type pair and vegetation, filling derived stocks and inserting subtotal rows
        /// between pairs.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strSQL = "";

            ipccDataTable.Clear();
            try
            {
                // Both land types come from the current category; every combination of their
                // custom types is checked below.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // inititalize worksheet 3.3 records
                foreach (ICustomLandType clInitial in ltInitial.ListCustomLandType)
                {
                    // Transitions into a final custom type that is not managed are neither created
                    // nor deleted here.
                    foreach (ICustomLandType clFinal in ltFinal.ListCustomLandType)
                    {
                        // we consider the land use change to grassland only from the managed categories
                        if (clFinal.LandTypeCommonData.Managed)
                        {
                            // initialize worksheet3.3 only if the IPCC Reference Land Use Map has this combination
                            if (LandTypeCommonData.IsTransissionValid(clInitial, clFinal))
                            {
                                // Adds Herbaceous and Woody rows for this pair in every inventory
                                // that lacks them, so new custom types appear without user action.
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, clInitial, clFinal);
                            }
                            else
                            {
                                // delete any data that may exist
                                LandTypeCommonData.DeleteTransition("worksheet_3B3_3", clInitial, clFinal);
                            }
                        }
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no annual area record; their area
                // stays DBNull.
                strSQL = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, ";
                strSQL += "a.growth_rate, a.cs_removed, ";
                strSQL += "a.documentation, b.area_change AS area ";
                strSQL += "FROM worksheet_3B3_3 a LEFT JOIN afolu_annual_area b ON (";
                strSQL += "b.inventory_id = a.inventory_id AND ";
                strSQL += "b.country_code = a.country_code AND ";
                // Land type ids are fixed from the category, while the custom ids are matched per
                // row against the worksheet's own pair.
                strSQL += "b.land_type_id_initial = " + ltInitial.Id + " AND ";
                strSQL += "b.land_type_id_final = " + ltFinal.Id + " AND ";
                strSQL += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                strSQL += "b.land_type_custom_id_final = a.clt_id_final) ";
                strSQL += "WHERE ";
                strSQL += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                strSQL += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSQL += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                // This ordering groups rows of the same land type pair together, which the
                // subtotal logic in the reader callback relies on.
                strSQL += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";

                cmd.CommandText = strSQL;

                // -1 marks "no row read yet"; the first row sets both values so no subtotal
                // appears before the first group.
                int prevCltIdFinal = -1;
                int prevCltIdInit = -1;

                DataRow dr = null;
                CmdExecutor.executeReader(cmd, rd => {
                    // subtotal row
                    if (prevCltIdInit == -1)
                        prevCltIdInit = (int)rd["clt_id_init"];
                    if (prevCltIdFinal == -1)
                        prevCltIdFinal = (int)rd["clt_id_final"];
                    // When the pair changes, a subtotal row closes the previous group before the
                    // new row is added; for rows (1,2,Herbaceous), (1,2,Woody), (1,4,Herbaceous)
                    // the table becomes Herbaceous, Woody, Subtotal, Herbaceous, then the final
                    // Subtotal below.
                    if (prevCltIdInit != (int)rd["clt_id_init"] || prevCltIdFinal != (int)rd["clt_id_final"])
                    {
                        dr = ipccDataTable.NewRow();
                        dr["vegetation"] = "Subtotal";
                        ipccDataTable.Rows.Add(dr);
                        prevCltIdInit = (int)rd["clt_id_init"];
                        prevCltIdFinal = (int)rd["clt_id_final"];
                    }
                    ICustomLandType cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    CustomLandTypeGrassland cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeGrassland;
                    // A row whose final custom type is not a CustomLandTypeGrassland is skipped,
                    // but a subtotal may already have been added for its pair above.
                    if (cltFinal == null)
                        return;

                    dr = ipccDataTable.NewRow();

                    dr["record_id"] = rd["record_id"];
                    dr["LandTypeInit"] = ltInitial;
                    dr["LandTypeFinal"] = ltFinal;
                    dr["CustomLandTypeInit"] = cltInitial;
                    dr["CustomLandTypeFinal"] = cltFinal;
                    dr["area"] = rd["area"];
                    dr["vegetation"] = rd["vegetation"];

                    // Stocks before start at zero and only the branches below set them; vegetation
                    // other than herbaceous or woody leaves stocks after and carbon fraction as
                    // DBNull.
                    dr["stocks_before_conv"] = 0.0;
                    // when original land use was Cropland
                    if (Utilities.Convert2StringOrDefault(rd["vegetation"], String.Empty).ToLower() == "herbaceous")
                    {
                        // For herbaceous rows only a non-perennial cropland origin contributes its
                        // biomass carbon stock; any other origin keeps zero.
                        if (cltInitial is CustomLandTypeCropland && !((CustomLandTypeCropland)cltInitial).PerennialCrops)
                            dr["stocks_before_conv"] = ((CustomLandTypeCropland)cltInitial).BiomassCarbonStock;
                        dr["stocks_after_conv"] = cltFinal.BiomassStockHerbAfter;
                        dr["carbon_fraction"] = cltFinal.CarbonFractionHerb;
                    }
                    else if (Utilities.Convert2StringOrDefault(rd["vegetation"], String.Empty).ToLower() == "woody")
                    {
                        // For woody rows a perennial cropland origin gives its biomass carbon
                        // stock, a non-perennial cropland origin stays zero, and any non-cropland
                        // origin uses GetBiomassStock for the pair.
                        if (cltInitial is CustomLandTypeCropland)
                        {
                            if (((CustomLandTypeCropland)cltInitial).PerennialCrops)
                                dr["stocks_before_conv"] = ((CustomLandTypeCropland)cltInitial).BiomassCarbonStock;
                        }
                        else
                            dr["stocks_before_conv"] = LandTypeCommonData.GetBiomassStock(cltInitial, cltFinal);
                        dr["stocks_after_conv"] = cltFinal.BiomassStockWoodyAfter;
                        dr["carbon_fraction"] = cltFinal.CarbonFractionWoody;
                    }

                    dr["growth_rate"] = rd["growth_rate"];
                    dr["cs_removed"] = rd["cs_removed"];
                    dr["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(dr);
                });
                // subtotal in last row (if at least 1 row exists)
                if (ipccDataTable.Rows.Count > 1)
                {
                    dr = ipccDataTable.NewRow();
                    dr["vegetation"] = "Subtotal";
                    ipccDataTable.Rows.Add(dr);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Saves the three editable columns of one row by record_id; subtotal rows have no record
        /// and are ignored.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            if ((row["vegetation"] as string) == "Subtotal")
                return;
            
            string strSQL = "";
            DbCommand cmd = CmdFactory.getDbCommand();


            strSQL = "UPDATE worksheet_3B3_3 SET ";
            // Numbers go through FormatNumberToQueryValue and documentation falls back to the NULL
            // literal, so cleared cells are written as NULL.
            strSQL += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            strSQL += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            strSQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strSQL += "WHERE record_id = " + row["record_id"].ToString();
            
            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        { }

        public override void InitializeEFTable(IpccEfTable efTable)
        { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        { }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Only gas id 1 is computed; any other gas gets a zero emission in Gg. The ipccCode96
        /// value is passed through to GetCarbonStockData, where it filters rows.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            if (gasId != 1)
                return new Emission(gasId, 0.0, "Gg");

            Emission em = new Emission((short)1, 0.0, "Gg");
            int inventoryId = 0;

            // get inventory ID (throws an exception when invalid year is given)
            try
            {
                // A year with no inventory ends in a zero result instead of an exception.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return em;
            }

            IList<CarbonStockData> csd;
            // Each code's biomass increase and decrease are turned into an emission and added to
            // the running total with the Emission + operator.
            foreach (string s in ipccCodeList)
            {
                csd = GetCarbonStockData(inventoryId, ShrItems.Country.Code, s, ipccCode96);
                em += CarbonStockData.ComputeEmissions(csd);
            }

            return em;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the activity data limits for the current country, the given inventory and category
        /// under the fixed worksheet key; if several rows match, the last one read wins, and with
        /// no match the limits stay as they were.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // create and assign new query strings
            strSQL = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + param.InventoryId + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B3_1'";
            cmd.CommandText = strSQL;
            // run it
            CmdExecutor.executeReader(cmd, data => {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same as the activity data read, with gas_id as an extra key so each gas has its own
        /// limits.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // create and assign new query strings
            strSQL = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + param.InventoryId + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B3_1' AND ";
            strSQL += "gas_id = " + param.Gas.Id;
            cmd.CommandText = strSQL;
            // run it
            CmdExecutor.executeReader(cmd, data => {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Update-then-insert: the UPDATE is keyed on the current inventory from ShrItems, and only
        /// when it touches zero rows is a new record inserted with the same keys.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ad_ext SET ";
            // ToCultureInvariantString keeps the decimal point independent of the user's culture
            // in the SQL text.
            strSQL += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            strSQL += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            strSQL += "WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B3_1'";
            cmd.CommandText = strSQL;

            // make sure that something was updated
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            { // create the record
                strSQL = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                strSQL += "'" + ShrItems.Country.Code + "', ";
                strSQL += ShrItems.CurrentInventory.InventoryId + ", ";
                strSQL += "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B3_1', ";
                strSQL += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                strSQL += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as for activity data, with gas_id included in both the
        /// WHERE clause and the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // create and execute the command to update the records
            strSQL = "UPDATE uncertainty_ef_ext SET ";
            strSQL += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            strSQL += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            strSQL += "WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B3_1' AND ";
            strSQL += "gas_id = " + param.Gas.Id;
            cmd.CommandText = strSQL;

            // make sure that something was updated
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            { // create the record
                strSQL = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                strSQL += "'" + ShrItems.Country.Code + "', ";
                strSQL += ShrItems.CurrentInventory.InventoryId + ", ";
                strSQL += "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B3_1', ";
                strSQL += param.Gas.Id + ", ";
                strSQL += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                strSQL += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record element per database row of the current inventory, country and given
        /// category, each wrapping an element with country, category, custom land type ids,
        /// vegetation and the three editable values.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string strSQL = "SELECT clt_id_init, clt_id_final, vegetation, growth_rate, cs_removed, documentation ";
            strSQL += "FROM worksheet_3B3_3 WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSQL;

            CmdExecutor.executeReader(cmd, rd => {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B33");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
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

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("vegetation");
                xmlDataElement.InnerText = rd["vegetation"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
                // Null values become empty elements with an xsi nil attribute set to true, which
                // SaveXmlRecord checks for on import.
                if (rd["growth_rate"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("csRemoved");
                if (rd["cs_removed"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cs_removed"]);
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
        /// Imports one record written by FillXmlWorksheetData; the reader only moves forward, so
        /// the elements must be read in exactly the order they were written.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the value is placed inside a quoted SQL literal.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for categories outside the requested list are dropped before anything is
            // written, and the callback only hears of accepted codes.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();
            int ltIdInitial = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInitial = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("vegetation");
            string vegetation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("growthRate");
            string growthRate;
            // The nil check is done before ReadString, because reading the content moves the
            // reader past the element's attributes.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                growthRate = "NULL";
            else
                growthRate = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("csRemoved");
            string csRemoved;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                csRemoved = "NULL";
            else
                csRemoved = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Both custom ids from the file must have an entry in the import id maps, keyed by the
            // initial land type id and by land type 3; otherwise the record is skipped without
            // error.
            if (LandType.LandTypeImportIds[ltIdInitial].ContainsKey(Convert.ToInt32(cltIdInitial)) &&
                LandType.LandTypeImportIds[3].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                string strSQL = "INSERT INTO worksheet_3B3_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                strSQL += "vegetation, growth_rate, cs_removed, documentation) VALUES (";
                strSQL += ShrItems.CurrentInventory.InventoryId + ", '" + countryCode + "', '" + ipccCode + "', ";
                // The ids from the file are replaced by their mapped values, so the stored row
                // points to custom types as they exist in this database.
                strSQL += LandType.LandTypeImportIds[ltIdInitial][Convert.ToInt32(cltIdInitial)] + ", ";
                strSQL += LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)] + ", ";
                strSQL += vegetation + ", " + growthRate + ", " + csRemoved + ", ";
                strSQL += documentation + ")";
                cmd.CommandText = strSQL;
                CmdExecutor.executeNonQuery(cmd);

                // The imported row already counts for the current inventory, so DataInitialized
                // prevents duplicates there, while other inventories get blank Herbaceous and
                // Woody rows for the pair.
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(ltIdInitial).GetCustomLandType(LandType.LandTypeImportIds[ltIdInitial][Convert.ToInt32(cltIdInitial)]), Managers.MngLandType.GetItem(3).GetCustomLandType(LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes all rows of one inventory and category, using the country code kept by LandType
        /// for imports rather than the current country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "DELETE FROM worksheet_3B3_3 WHERE ";
            strSQL += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            strSQL += "inventory_id = " + inventoryId + " AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSQL;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds the gas id 1 result to the existing em_co2 value, so em_co2 must already hold a
        /// number; the aggregate's ipccCode96 is passed on and filters rows.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] +
                this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        #endregion

        /// <summary>
        /// True when at least one row exists for the land type pair in that inventory, country and
        /// category, whatever its vegetation.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT COUNT(*) FROM worksheet_3B3_3 WHERE ";
            strSQL += "inventory_id = " + inventoryId + " AND ";
            strSQL += "country_code = '" + countryCode + "' AND ";
            strSQL += "ipcc_code = '" + ipccCode + "' AND ";
            strSQL += "clt_id_init = " + cltI.Id + " AND ";
            strSQL += "clt_id_final = " + cltF.Id;
            cmd.CommandText = strSQL;

            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// For each existing inventory that has no row for the pair, inserts one Herbaceous and one
        /// Woody row with empty values; inventories that already have any row for the pair are left
        /// untouched.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // Only the key of each pair is used and it is written as inventory_id.
            foreach (KeyValuePair<int, short> pair in Inventory.GetExistingInventoryYears())
            {
                if (!this.DataInitialized(countryCode, pair.Key, ipccCode, cltI, cltF))
                {
                    // herbaceous vegetation
                    strSQL = "INSERT INTO worksheet_3B3_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    strSQL += "vegetation, growth_rate, cs_removed, documentation) VALUES (";
                    strSQL += pair.Key + ", '" + countryCode + "', '" + ipccCode + "', ";
                    strSQL += cltI.Id + ", " + cltF.Id + ", 'Herbaceous', NULL, NULL, NULL)";
                    cmd.CommandText = strSQL;
                    CmdExecutor.executeNonQuery(cmd);

                    // woody vegetation
                    strSQL = "INSERT INTO worksheet_3B3_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    strSQL += "vegetation, growth_rate, cs_removed, documentation) VALUES (";
                    strSQL += pair.Key + ", '" + countryCode + "', '" + ipccCode + "', ";
                    strSQL += cltI.Id + ", " + cltF.Id + ", 'Woody', NULL, NULL, NULL)";
                    cmd.CommandText = strSQL;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Sums the biomass changes of all rows of one inventory, country and category into two
        /// entries, increase and decrease, both in t.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // For ipccCode96 "5D" nothing is read and an empty list is returned.
            if (ipccCode96 == "5D")
                return new List<CarbonStockData>();

            DbCommand cmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            strSQL = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ws.vegetation, ";
            strSQL += "ws.growth_rate, ws.cs_removed ";
            strSQL += "FROM (worksheet_3B3_3 ws ";
            strSQL += "LEFT JOIN afolu_annual_area m ON (";
            strSQL += "m.inventory_id = ws.inventory_id AND ";
            strSQL += "m.country_code = ws.country_code AND ";
            strSQL += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial + " AND ";
            // The final land type id is fixed to 3 here, matching the type used to look up cltF
            // below.
            strSQL += "m.land_type_id_final = 3 AND ";
            strSQL += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            strSQL += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            strSQL += "WHERE ";
            strSQL += "ws.inventory_id = " + inventoryId + " AND ";
            strSQL += "ws.country_code = '" + countryCode + "' AND ";
            strSQL += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSQL;

            double csIncrease = 0;
            double csDecrease = 0;

            CmdExecutor.executeReader(cmd, rd => {
                ICustomLandType cltI = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                CustomLandTypeGrassland cltF = Managers.MngLandType.GetItem(3).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeGrassland;
                // Rows whose custom types cannot be found, or whose final type is not a
                // CustomLandTypeGrassland, add nothing.
                if (cltI == null || cltF == null)
                    return;

                // reject transmission (works with the stated IF because no other transission is possible)
                if (cltI.LandTypeCommonData.LandType.Abbr == "FL")
                { // process only 5B
                    if (ipccCode96 == "5E")
                        return;
                }
                else
                { // process only 5A
                    if (ipccCode96 == "5B")
                        return;
                }

                // non-NULL data
                double area = rd["area"] == DBNull.Value ? 0.0 : (double)rd["area"];
                double gr = rd["growth_rate"] == DBNull.Value ? 0.0 : (double)rd["growth_rate"];
                double stocksBefore = 0.0;
                double stocksAfter = 0.0;
                double carbonFraction = 0.0;
                // when original land use was Cropland
                if (Utilities.Convert2StringOrDefault(rd["vegetation"], String.Empty).ToLower() == "herbaceous")
                {
                    if (cltI is CustomLandTypeCropland && !((CustomLandTypeCropland)cltI).PerennialCrops)
                        stocksBefore = ((CustomLandTypeCropland)cltI).BiomassCarbonStock;
                    stocksAfter = cltF.BiomassStockHerbAfter;
                    carbonFraction = cltF.CarbonFractionHerb;
                }
                else if (Utilities.Convert2StringOrDefault(rd["vegetation"], String.Empty).ToLower() == "woody")
                {
                    if (cltI is CustomLandTypeCropland)
                    {
                        if (((CustomLandTypeCropland)cltI).PerennialCrops)
                            stocksBefore = ((CustomLandTypeCropland)cltI).BiomassCarbonStock;
                    }
                    else
                        stocksBefore = LandTypeCommonData.GetBiomassStock(cltI, cltF);
                    stocksAfter = cltF.BiomassStockWoodyAfter;
                    carbonFraction = cltF.CarbonFractionWoody;
                }
                double csRemoved = rd["cs_removed"] == DBNull.Value ? 0.0 : (double)rd["cs_removed"];

                // calculations
                csIncrease += gr + (stocksAfter - stocksBefore) * area * carbonFraction;
                // Removed carbon stock is only summed; it goes into the decrease entry, never the
                // increase.
                csDecrease += csRemoved;
            });

            List<CarbonStockData> csdList = new List<CarbonStockData>();

            csdList.Add(new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"));
            csdList.Add(new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t"));

            return csdList;
        }

        #region helper methods
        /// <summary>
        /// Parses with invariant culture and returns the round-trip text, so "1.5" stays "1.5";
        /// text that does not parse, such as "1,5" or "abc", becomes the SQL literal NULL.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        #region text and messages
        /// <summary>
        /// Localized labels from getText; the composite ones join two text pieces with a single
        /// space.
        /// </summary>
        private string SubcategoriesForReportingYear { get { return this.getText(666); } }
        private string VegetationType { get { return this.getText(636); } }
        private string StocksAfterConv { get { return string.Format("{0} {1}", this.getText(770), this.getText(703)); } }
        private string StocksBeforeConv { get { return string.Format("{0} {1}", this.getText(757), this.getText(703)); } }
        private string CarbonFraction { get { return string.Format("{0} {1}", this.getText(660), this.getText(661)); } }
        private string GrowthRate { get { return string.Format("{0} {1}", this.getText(758), this.getText(663)); } }
        private string CarbonStockRemoved { get { return string.Format("{0} {1}", this.getText(759), this.getText(663)); } }
        #endregion
        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The delete is parameterized and uses the current country and IPCC category from
            // ShrItems, so only that category's rows of the given inventory are removed.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B3_3 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
