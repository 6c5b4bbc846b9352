/*
 * Keeps, for each pair of an initial custom land type and a final cropland custom type, one
 * database row per inventory holding a growth rate, the carbon stock removed and documentation,
 * and turns those rows into CO2 results. FillWorksheetData first makes sure a row exists for every
 * valid managed pair in every inventory (through InitializeData and DataInitialized), deletes
 * pairs whose transition is no longer valid, then loads the rows joined with annual area change
 * into the grid table whose columns InitializeIpccDataTable builds, so that method must run first.
 * ModifyRow writes only the three user columns back, by record_id. GetCarbonStockData sums a
 * biomass increase and decrease over the rows, which ComputeEmissions and AddEmissions turn into
 * an Emission for gas 1 only. The rest moves the same rows to and from XML and stores activity and
 * emission factor uncertainty limits, all keyed by the country, inventory and IPCC category held
 * in ShrItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

using Infragistics.Win;

namespace PRILANIX
{
    /// <summary>
    /// Rows live in worksheet_3B2_4 and are keyed by inventory id, country code, IPCC code and the
    /// pair clt_id_init and clt_id_final. Only growth_rate, cs_removed and documentation hold user
    /// input; area, stocks before conversion and carbon fraction are derived again on every load.
    /// </summary>
    class ws3B2_4 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        #region Constructors
      
        public ws3B2_4(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            //empty
        }

        #endregion Constructors

        #region To be implemented
        /// <summary>
        /// Initializes the data of a new inventory.
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            
        }

        /// <summary>
        /// Initializes the uncertainty activity data of a new inventory
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            
        }

        /// <summary>
        /// Initializes the uncertainty emission factor data of a new inventory
        /// </summary>
        /// <param name="inventory"></param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            
        }

        /// <summary>
        /// Copies the Activity and Emission data of an inventory
        /// from the source Inventory.
        /// </summary>
        /// <param name="targetInventory"></param>
        /// <param name="sourceInventory"></param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // A single INSERT ... SELECT copies every row of the source inventory and swaps only
            // inventory_id. The filter is on inventory_id alone, so rows for all countries and
            // IPCC codes are copied. record_id is not in the column list, so each copy gets
            // whatever value the table supplies for it.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "INSERT INTO worksheet_3B2_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            commandText += "growth_rate, cs_removed, documentation) ";
            commandText += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            commandText += "growth_rate, cs_removed, documentation ";
            commandText += "FROM worksheet_3B2_4 WHERE ";
            commandText += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = commandText;
            
            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion To be implemented

                /// <summary>
        /// Overrides the virtual method from class AWorksheet.
        /// Initializes a new empty IPCC data table for use with this panel.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            DataColumn column;

            // Rows are cleared before the columns so the schema is rebuilt on an empty table, and
            // a repeated call starts from nothing.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            // make sure the data about the conversion of land types is
            // available in the IpccCategory object
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                // The conversion data must be filled before LandTypeIdInitial is read below for
                // the identifier expression.
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // RowIdentifier is replaced and Parameters emptied so that calling this method again
            // does not pile up duplicate parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();


            //Record ID
            column = new DataColumn("record_id", typeof(System.Int32));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            //Custom Land Type Initial ID
            column = new DataColumn("LandTypeInit", typeof(PRILANIX.LandType));
            // The land type and custom land type columns hold the objects themselves rather than
            // ids, and they are read-only because they identify the row. FillWorksheetData sets
            // them from the land type manager.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeInit", typeof(PRILANIX.ICustomLandType));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The initial identifier is keyed on clt_id_init, and its Expression is a SQL subquery
            // that looks up custom_name in the table belonging to the category's initial land
            // type, so the label shows the custom name instead of the number.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
                (column.Table.TableName, "cltInit",
                SubcategoriesForReportingYear,
                "clt_id_init")
            { Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = "
                + ipccDataTable.TableName + ".clt_id_init)" });

            //Custom land Type Final ID
            column = new DataColumn("LandTypeFinal", typeof(PRILANIX.LandType));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeFinal", typeof(PRILANIX.ICustomLandType));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The final identifier always looks up names in custom_cropland_type. This matches
            // FillWorksheetData, which keeps only final custom types that cast to
            // CustomLandTypeCropland.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
                (column.Table.TableName, "cltFinal",
                SubcategoriesForReportingYear,
                "clt_id_final")
            { Expression = "(SELECT clt.custom_name FROM custom_cropland_type clt WHERE clt.ID = "
                + ipccDataTable.TableName + ".clt_id_final)" });

            // Area
            column = new DataColumn("area", typeof(System.Double));
            // Area is read-only because it comes from area_change in afolu_annual_area through the
            // join in FillWorksheetData. It stays DBNull when no area record matches.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            
            // Stocks before Conversion (from Table 6.4/3A.1.7 and 6.9/3A.1.12)
            column = new DataColumn("stocks_before_conv", typeof(System.Double));
            // This column is not read-only, but ModifyRow never writes it. Its value always comes
            // from GetBiomassStock on each fill.
            ipccDataTable.Columns.Add(column);
           
            //Carbon Fraction (from Table 4.3/3A.1.13)
            column = new DataColumn("carbon_fraction", typeof(System.Double));
            // Filled from the final custom type's CarbonFraction at load time and never stored in
            // worksheet_3B2_4.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            //Growth Rate
            column = new DataColumn("growth_rate", typeof(System.Double));
            ipccDataTable.Columns.Add(column);
            // Only the two user-entered numeric columns are registered as timeseries parameters,
            // each labelled by a localized string property defined further down.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, GrowthRate, ParameterType.Other));

            //CS Removed in Harvest/Clearing/Pruning
            column = new DataColumn("cs_removed", typeof(System.Double));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, CarbonStockRemoved, ParameterType.Other));

            //Documentation
            column = new DataColumn("documentation", typeof(System.String));
            // ModifyRow passes "NULL" as the fallback when it formats this value, so an empty cell
            // can be stored as SQL NULL.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

        }

        /// <summary>
        /// Overrides the virtual method from class AWorksheet.
        /// Fills the IpccDataTable object with records based on worksheet data saved in the database.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = "";

            // Loading runs in two phases. First it makes sure the database holds a row for every
            // valid pair, and then it reads those rows, so newly defined custom types appear with
            // empty values.
            ipccDataTable.Clear();
            
            try
            {

                // Both land types come from the current IPCC category, so the pairs and the area
                // join below match that category's conversion.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Every initial custom type is paired with every final one; for example, 3 initial
                // and 2 final custom types give 6 pairs. Pairs whose final type is not managed are
                // skipped entirely, so their existing rows are neither deleted nor created.
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        if (cltFinal.LandTypeCommonData.Managed)
                        {
                            // An invalid transition has its rows removed through DeleteTransition.
                            // A valid one gets a row in every existing inventory through
                            // InitializeData, which inserts only where the pair is missing.
                            if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
                            {
                                //clean
                                LandTypeCommonData.DeleteTransition("worksheet_3B2_4", cltInitial, cltFinal);
                            }
                            else
                            {
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                            }
                        }
                    }
                }


                // Load only the necessary data from the database
                commandText = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                commandText += "a.growth_rate, a.cs_removed, ";
                commandText += "a.documentation, b.area_change AS area ";
                commandText += "FROM worksheet_3B2_4 a ";
                // The LEFT JOIN keeps worksheet rows that have no matching annual area record;
                // their area column comes back as DBNull.
                commandText += "LEFT JOIN afolu_annual_area b ON (";
                commandText += "b.inventory_id = a.inventory_id AND ";
                commandText += "b.country_code = a.country_code AND ";
                // The area record must match both the category's land type ids and the row's two
                // custom type ids, so each worksheet row meets at most the area of its own pair.
                commandText += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                commandText += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                commandText += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                commandText += "b.land_type_custom_id_final = a.clt_id_final) ";
                commandText += "WHERE ";
                // Rows are limited to the current inventory, country and IPCC category in
                // ShrItems.
                commandText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                commandText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                commandText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = commandText;
                // The callback runs once per record read and adds one grid row per record that
                // passes the check below.
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {

                    // get custom land types and check if they are available
                    ICustomLandType cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    // The as cast yields null for a final custom type that is not a cropland
                    // custom type. A custom id no longer found yields null too. In both cases the
                    // record is left out of the grid without an error.
                    CustomLandTypeCropland cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeCropland;
                    if (null == cltInitial || null == cltFinal)
                    {
                        return;
                    }

                    DataRow row = ipccDataTable.NewRow();

                    // record_id is kept in the row because ModifyRow uses it as the only key in
                    // its UPDATE.
                    row["record_id"] = rd["record_id"];

                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;
                    row["CustomLandTypeInit"] = cltInitial;
                    row["CustomLandTypeFinal"] = cltFinal;
                    // A DBNull area from the LEFT JOIN is copied into the row unchanged.
                    row["area"] = rd["area"];
                    //CS Stocks before Conversion are based of the data in the Land_Type table.
                    row["stocks_before_conv"] = LandTypeCommonData.GetBiomassStock(cltInitial, cltFinal);
                    row["carbon_fraction"] = cltFinal.CarbonFraction;
                    row["growth_rate"] = rd["growth_rate"];
                    row["cs_removed"] = rd["cs_removed"];
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns without writing, so rows are created only by InitializeData and by the XML
        /// import, never from the grid.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            //should not happen
            return;
        }

        protected override void ModifyRow(DataRow row)
        {
            string commandText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Only the three user columns are updated, matched by record_id alone. The derived
            // grid columns are never written back.
            commandText = "UPDATE worksheet_3B2_4 SET ";
            // FormatNumberToQueryValue turns each cell into SQL literal text for the statement.
            commandText += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            commandText += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            commandText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            commandText += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Returns without deleting. Rows disappear only through DeleteTransition,
        /// ClearDatabaseTables or ResetData.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            //should not happen
            return;
        }

        /// <summary>
        /// Overrides the virtual method from class AWorksheet.
        /// Initializes a new empty EF data table for use with this panel.
        /// </summary>
        /// <param name="efTable"></param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            //for now, not required
        }

        /// <summary>
        /// Overrides the virtual method from class AWorksheet.
        /// Fills the EF data table with emission factor data.
        /// </summary>
        /// <param name="efTable"></param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            //for now, not required
        }

        /// <summary>
        /// Computes the emission or removal of the given IPCC categories, year and gas.
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCodeList"></param>
        /// <param name="gasId"></param>
        /// <returns></returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            // The empty category-96 code means neither the "5D" early return nor the "5B"/"5E"
            // filtering in GetCarbonStockData applies.
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Only gas id 1 is computed. Any other gas gets a zero Emission in Gg carrying that
            // gas id.
            if (1 != gasId)
            {
                return new Emission(gasId, 0.0, "Gg");
            }

            Emission result = new Emission(1, 0.0, "Gg");

            int inventoryId = 0;
            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // and the zero result is returned instead.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return result;
            }

            // Each IPCC code adds its own increase and decrease list, converted by
            // CarbonStockData.ComputeEmissions, to the running Emission. An empty list of codes
            // leaves the result at zero.
            foreach (string ipccCode in ipccCodeList)
            {
                IList<CarbonStockData> cStockData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                result += CarbonStockData.ComputeEmissions(cStockData);
            }

            return result;
        }

        /// <summary>
        /// Gets the activity list.
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCode"></param>
        /// <returns></returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Reads the activity data limits stored under the worksheet key 'worksheet_3B2_1' for
            // the country, the inventory in param and its category. If several records match, the
            // last one read wins; if none match, adLimits keeps its earlier values.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            commandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            commandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            commandText += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = commandText;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // The direct casts need the limit columns to hold non-null doubles.
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });

        }

        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Same lookup as FillAdUncertainties, with the gas id from param added to the key.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            commandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            commandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            commandText += "worksheet = 'worksheet_3B2_1' AND ";
            commandText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = commandText;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Works as an upsert. The UPDATE tries the existing row first, and the INSERT runs
            // only when no row was changed. The key uses the current inventory from ShrItems, not
            // an inventory id from param.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "UPDATE uncertainty_ad_ext SET ";
            // Invariant formatting keeps '.' as the decimal separator whatever the UI culture, so
            // 0.25 is written as 0.25 and not as 0,25, which would split the SQL value list.
            commandText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            commandText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            commandText += "WHERE ";
            commandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            commandText += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = commandText;

            // An affected count of zero means no row exists yet for this key, so one is inserted
            // with the same values. An existing row is only updated.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                commandText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                commandText += "'" + ShrItems.Country.Code + "', ";
                commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                commandText += "'" + param.IpccCategory.IpccCode + "', ";
                commandText += "'worksheet_3B2_1', ";
                commandText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                commandText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = commandText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Same update-then-insert scheme as SaveAdUncertainties, with gas_id added both to the
            // key and to the inserted columns.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "UPDATE uncertainty_ef_ext SET ";
            commandText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            commandText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            commandText += "WHERE ";
            commandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            commandText += "worksheet = 'worksheet_3B2_1' AND ";
            commandText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = commandText;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                commandText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                commandText += "'" + ShrItems.Country.Code + "', ";
                commandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                commandText += "'" + param.IpccCategory.IpccCode + "', ";
                commandText += "'worksheet_3B2_1', ";
                commandText += param.Gas.Id.ToString() + ", ";
                commandText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                commandText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = commandText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }
             

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            // Writes one record/worksheet3B24 element per stored row of the current inventory,
            // country and given IPCC code. record_id and inventory_id are not exported; the import
            // assigns the current inventory instead.
            DbCommand cmd = CmdFactory.getDbCommand();
            // This is the XML Schema instance namespace, used for the nil attribute that marks
            // NULL values.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string commandText = "SELECT clt_id_init, clt_id_final, growth_rate, cs_removed, documentation ";
            commandText += "FROM worksheet_3B2_4 WHERE ";
            commandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            commandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            commandText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = commandText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // All elements are created through the root's owner document so they can be
                // appended into that document.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B24");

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

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
                // Numbers are written in the invariant culture so that SaveXmlRecord can parse
                // them back with CultureInfo.InvariantCulture; for example, 1.5 stays "1.5".
                if (rd["growth_rate"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
                }
                else
                {
                    // A NULL value becomes an empty element carrying nil="true", so the import can
                    // tell it apart from an empty string.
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

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText;
            string countryCode, cltInit, cltFinal, gr, cs, doc, ipccCode;

            // ReadToFollowing only moves forward, so the elements must be read in the order
            // FillXmlWorksheetData writes them: countryCode, ipccCode, cltIdInit, cltIdFinal,
            // growthRate, csRemoved, documentation.
            xmlRecord.ReadToFollowing("countryCode");
            countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            // Records for IPCC codes not in ipccList are skipped before handleIpccCode runs, so
            // the callback sees only codes that are imported.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);

            // get the identifiers without interval
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
            {
                // The conversion data must be filled before LandTypeIdInitial is read on the next
                // line.
                ipcc.FillLandTypeConversionData();
            }

            int initialLandTypeId = ipcc.LandTypeIdInitial;
            // The final land type is fixed at id 2, the same id GetCarbonStockData joins and looks
            // up.
            int finalLandTypeId = 2;        // cropland

            xmlRecord.ReadToFollowing("cltIdInit");
            cltInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal");
            cltFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("growthRate");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                gr = "NULL";
            }
            else
            {
                gr = Utilities.ToCultureInvariantString(Convert.ToDouble(xmlRecord.ReadString(), CultureInfo.InvariantCulture));
            }

            xmlRecord.ReadToFollowing("csRemoved");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cs = "NULL";
            }
            else
            {
                cs = Utilities.ToCultureInvariantString(Convert.ToDouble(xmlRecord.ReadString(), CultureInfo.InvariantCulture));
            }
                        
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                doc = "NULL";
            }
            else
            {
                // Single quotes are doubled for the SQL literal, so a text such as it's becomes
                // 'it''s'.
                doc = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // LandTypeImportIds maps, per land type id, the exported custom ids to the custom ids
            // in this database. A record whose initial or final id has no mapping is dropped
            // without notice.
            if (LandType.LandTypeImportIds[initialLandTypeId].ContainsKey(Convert.ToInt32(cltInit)) &&
                LandType.LandTypeImportIds[finalLandTypeId].ContainsKey(Convert.ToInt32(cltFinal)))
            {
                // The country and IPCC code come from the XML, but the inventory is always the
                // current one.
                commandText = "INSERT INTO worksheet_3B2_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                commandText += "growth_rate, cs_removed, documentation) VALUES (";
                commandText += ShrItems.CurrentInventory.InventoryId + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
                commandText += LandType.LandTypeImportIds[initialLandTypeId][Convert.ToInt32(cltInit)] + ", " + LandType.LandTypeImportIds[finalLandTypeId][Convert.ToInt32(cltFinal)] + ", ";
                commandText += gr + ", " + cs + ", ";
                commandText += doc + ")";

                cmd.CommandText = commandText;
                // The row just inserted already covers the current inventory, so the
                // InitializeData call below adds empty rows only for other inventories that lack
                // the mapped pair.
                CmdExecutor.executeNonQuery(cmd);

                // make sure there is data inserted for all inventories at this time
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(initialLandTypeId).GetCustomLandType(LandType.LandTypeImportIds[initialLandTypeId][Convert.ToInt32(cltInit)]), Managers.MngLandType.GetItem(finalLandTypeId).GetCustomLandType(LandType.LandTypeImportIds[finalLandTypeId][Convert.ToInt32(cltFinal)]));
            }
        }


        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            // Deletes the rows of one inventory and IPCC code. The country comes from
            // LandType.LandTypeImportCountryCode rather than ShrItems.Country.Code.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "DELETE FROM worksheet_3B2_4 WHERE ";
            commandText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            commandText += "inventory_id = " + inventoryId.ToString() + " AND ";
            commandText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = commandText;
            CmdExecutor.executeNonQuery(cmd);        
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's gas-1 result in Gg to the row's CO2 total, passing the
            // category-96 code so the "5B"/"5E"/"5D" handling applies. row["em_co2"] must already
            // hold a double, because a DBNull value makes the cast throw.
            row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
        }
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            //do nothing
        }
       

        #region Other methods

        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            // Returns true when at least one row exists for the exact five-part key, so duplicate
            // rows also count as initialized.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            commandText = "SELECT COUNT(*) FROM worksheet_3B2_4 WHERE ";
            commandText += "inventory_id = " + inventoryId.ToString() + " AND ";
            commandText += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            commandText += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            commandText += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            commandText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = commandText;
            // The scalar is cast straight to int, so the provider must return COUNT(*) as an
            // Int32.
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            // For each existing inventory (the key is its id), runs one COUNT query and inserts a
            // row with NULL growth rate, cs removed and documentation only where the pair is
            // missing. For example, with 3 inventories and the pair present in one, two rows are
            // inserted. Calling it again adds nothing.
            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            foreach(KeyValuePair<int, short> inventory in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, inventory.Key, ipccCode, cltI, cltF))
                {
                    commandText = "INSERT INTO worksheet_3B2_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    commandText += "growth_rate, cs_removed, documentation) VALUES (";
                    commandText += inventory.Key + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
                    commandText += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    //growth rate, cs removed and documentation
                    commandText += "NULL, NULL, NULL)";

                    cmd.CommandText = commandText;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            // The empty category-96 code returns totals over all matching rows, without the FL/GL
            // split.
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // For 3B2 CS change in living biomass is only for particular categories. For example,
            // for deforestation is different than for afforestation but for the emission aggregation 
            // they are under the same category.
            // For this reason the special 96 code is used in ipccAggList to avoid the general compute emissions routine.
            // The general routine sends only the ipcc code. So when the following line is commented the emissions 
            // will have the combined values of both 3B2 and 3B1 instead of the specific for 96 category e.g 3B2 or 3B5
      
            if (ipccCode96 == "5D")
            {
                // The "5D" code yields an empty list, so ComputeEmissions adds nothing for this
                // worksheet under that code.
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string commandText = string.Empty;

            // Both sums are captured by the reader callback and accumulate over every record that
            // passes the filters.
            double csIncrease = 0.0;
            double csDecrease = 0.0;
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
            {
                // The conversion data must be loaded before LandTypeIdInitial is used in the join
                // and in the lookups below.
                ipcc.FillLandTypeConversionData();
            }

            commandText = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ";
            commandText += "ws.growth_rate, ws.cs_removed ";
            // The join fixes the final land type at id 2, and a missing area record leaves area as
            // DBNull, which is treated as zero below.
            commandText += "FROM (worksheet_3B2_4 ws ";
            commandText += "LEFT JOIN afolu_annual_area m ON (";
            commandText += "m.inventory_id = ws.inventory_id AND ";
            commandText += "m.country_code = ws.country_code AND ";
            commandText += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            commandText += "m.land_type_id_final = 2 AND ";
            commandText += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            commandText += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            commandText += "WHERE ";
            commandText += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            commandText += "ws.country_code = '" + countryCode + "' AND ";
            commandText += "ws.ipcc_code = '" + ipccCode + "'";


            cmd.CommandText = commandText;

            // Each record is checked and then added to the two running sums; records that fail a
            // check add nothing.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // get custom land types and check if they are available
                ICustomLandType cltInitial = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                // A final custom type that is missing or not a cropland custom type makes the
                // record be skipped, as in FillWorksheetData.
                CustomLandTypeCropland cltFinal = Managers.MngLandType.GetItem(2).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeCropland;
                if (cltInitial == null || cltFinal == null)
                {
                    return;
                }

                // check to make sure the data corresponds to the IPCC code given
                // lands remaining lands and land converted to other land uses
                // are 3.B.1
                // lands converted to lands remaining lands are 3.B.2
                if (((cltInitial.LandTypeCommonData.LandType.Abbr == "FL" || cltInitial.LandTypeCommonData.LandType.Abbr == "GL") && ipccCode96 == "5E") ||
                    (!(cltInitial.LandTypeCommonData.LandType.Abbr == "FL" || cltInitial.LandTypeCommonData.LandType.Abbr == "GL") && ipccCode96 == "5B"))
                {
                    // With "5E", rows whose initial land type is FL or GL are skipped; with "5B",
                    // all other initial land types are skipped; with "" or any other code, every
                    // row counts. For example, a FL-to-cropland row counts toward "5B" but not
                    // toward "5E".
                    return;
                }

                // NULL values read as zero, so a row still holding only the initial NULLs and
                // having no area record adds 0 to both sums.
                double area = rd["area"] == DBNull.Value ? 0.0 : (double)rd["area"];
                double growthRate = rd["growth_rate"] == DBNull.Value ? 0.0 : (double)rd["growth_rate"];
                double stocksBeforeConversion = LandTypeCommonData.GetBiomassStock(cltInitial, cltFinal);
                double carbonFraction = cltFinal.CarbonFraction;
                // Each row adds growthRate − stocksBeforeConversion × area × carbonFraction to the
                // increase. For example, growth rate 2, stocks 10, area 3 and fraction 0.5 give 2
                // − 15 = −13, so the increase can be negative. cs_removed is added to the decrease
                // unchanged.
                double csRemoved = rd["cs_removed"] == DBNull.Value ? 0.0 : (double)rd["cs_removed"];
                // avoid lost of precission
                csIncrease += growthRate + ((0.0 - stocksBeforeConversion) * area * carbonFraction);

                csDecrease += csRemoved;
            });

            // The list always holds exactly two entries in tonnes, an increase and a decrease,
            // even when no record matched and both are zero.
            return new List<CarbonStockData>() {
                new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"),
                new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t")};
        }

        #endregion Other methods

        #region Strings for localization

        /// <summary>
        /// Labels both row identifier parameters in InitializeIpccDataTable.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }    // Subcategories for Reporting Year
        }

        private string StocksBeforeConv
        {
            // Each label joins two localized texts with a single space.
            get { return string.Format("{0} {1}", getText(757), getText(703)); }    // Stocks Before Conv and In t
        }

        private string GrowthRate
        {
            // Label of the growth_rate timeseries parameter.
            get { return string.Format("{0} {1}", getText(758), getText(663)); }    // Growth Rate And In t dm ha-1
        }

        private string CarbonStockRemoved
        {
            // Label of the cs_removed timeseries parameter.
            get { return string.Format("{0} {1}", getText(759), getText(663)); }    // Carbon Stock Removed And In t dm ha-1
        }

        #endregion Strings for localization

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The placeholders are bound in order: inventory id, country code, IPCC code. Only the
            // current country and category in ShrItems are cleared for the given inventory.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B2_4 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
