/*
 * Stores and evaluates one worksheet of grassland-to-settlement conversions. Each pair of initial
 * and final custom land types gets two rows per inventory, one "Herbaceous" and one "Woody",
 * holding growth rate, carbon stock removed and documentation. FillWorksheetData first deletes
 * rows for invalid transitions and creates missing rows through InitializeData. It then reads the
 * rows joined with annual area into the UI table, inserting "Subtotal" marker rows between pairs,
 * and ModifyRow writes edits back by record id. GetCarbonStockData sums the same rows into biomass
 * increase and decrease, which ComputeEmissions and AddEmissions turn into CO2 in Gg. Copy, XML
 * export and import, import cleanup and reset move these rows around, and uncertainty limits live
 * in separate tables. Most methods take the current country, inventory and category from the
 * shared ShrItems state.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
	/// <summary>
	/// Summary description for worksheet_3B5_2_GL.
	/// </summary>
	internal class ws3B5_2_GL : AWorksheetExt, ICarbonStockChange, IDataResetable
	{
	    #region Properties
	        /// <summary>
	        /// Localized caption shared by both custom-land-type row identifier parameters (cltInit
	        /// and cltFinal).
	        /// </summary>
	        private string SubcategoriesForReportingYear
	        {
	            get
	            {
	                return getText(666);
	            }
	        }
	        private string StocksBeforeConv
	        {
	            get
	            {
	                return string.Format("{0} {1}",
	                    getText(757),
	                    getText(703));
	            }
	        }
	        /// <summary>
	        /// Caption for the growth_rate timeseries parameter, built from two localized texts
	        /// joined by a space.
	        /// </summary>
	        private string GrowthRate
	        {
	            get
	            {
	                return string.Format("{0} {1}",
	                    getText(758),
	                    getText(663));
	            }
	        }
	        /// <summary>
	        /// Caption for the cs_removed timeseries parameter, built the same way as GrowthRate.
	        /// </summary>
	        private string CarbonStockRemoved
	        {
	            get
	            {
	                return string.Format("{0} {1}",
	                    getText(759),
	                    getText(663));
	            }
	        }
	        /// <summary>
	        /// Caption for the vegetation row identifier parameter.
	        /// </summary>
	        private string VegetationType
	        {
	            get
	            {
	                return getText(636);
	            }
	        }
	    #endregion

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		public ws3B5_2_GL(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
		{ }

		#endregion

		#region Inventory & uncertainty activity and EF data handling

		/// <summary>
		/// Inherited method.
		/// Initializes all inventory worksheet data tables.
		/// </summary>
		/// <param name="inventory">Inventory object</param>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			//nothing to do
		}

		/// <summary>
		/// Inherited method.
		/// Initializes uncertainty activity data limits.
		/// </summary>
		/// <param name="inventory">Inventory object</param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			//nothing to do
		}

		/// <summary>
		/// Inherited method.
		/// Initializes uncertainty emission factor data limits.
		/// </summary>
		/// <param name="inventory">Inventory object</param>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			//nothing to do
		}

		/// <summary>
		/// Inherited method.
		/// Copies activity data, emission factors and uncertainties from one inventory to another.
		/// </summary>
		/// <param name="sourceInventory">Source inventory</param>
		/// <param name="targetInventory">Target inventory</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Copies every worksheet row of the source inventory into the target inventory in one
			// INSERT ... SELECT statement.
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

            // record_id is left out of both column lists, so it is not carried over; rows are not
            // filtered by country or category, so all of the source inventory's rows are copied.
            query = "INSERT INTO worksheet_3B5_2_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
            query += "growth_rate, cs_removed, documentation) ";
            // The target inventory id is written as a literal in the select list, so each selected
            // row is inserted under the target inventory instead of the source.
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
            query += "growth_rate, cs_removed, documentation ";
            query += "FROM worksheet_3B5_2_GL WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString();
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}
		#endregion

		#region Ipcc data table (UI) handling
		/// <summary>
		/// Inherited method.
		/// Initializes UI data table including appropriate table columns for one IPCC category.
		/// </summary>
		/// <param name="ipccDataTable">Reference to ipccDataTable object</param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			// Rows and columns are both cleared, so calling this again on a reused table rebuilds
			// the schema from nothing.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn column = null;

            // The initial and final land type ids come from the category's conversion data, which
            // is loaded on demand; the initial id is needed below to pick the custom-type table
            // name.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // The row identifier and the parameter list are rebuilt for each initialization, so
            // nothing from a previously shown category carries over.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id holds the database key that ModifyRow uses in its WHERE clause; it allows
            // null because "Subtotal" rows have no stored record.
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // The land type columns are read-only: FillWorksheetData sets them to identify a row,
            // and the user never edits them.
            column = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The initial custom type identifier resolves its display name through a subquery on
            // the table belonging to the category's initial land type, matched on the row's
            // clt_id_init.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    column.Table.TableName,
                    "cltInit",
                    SubcategoriesForReportingYear,
                    "clt_id_init")
                {
                    Expression = "(SELECT clt.custom_name " +
                        "FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                        " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)",
                });

            column = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The final side always reads custom_settlement_type, matching the settlement final
            // land type that GetCarbonStockData and the import also assume.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    column.Table.TableName,
                    "cltFinal",
                    SubcategoriesForReportingYear,
                    "clt_id_final")
                {
                    Expression = "(SELECT clt.custom_name " +
                        "FROM custom_settlement_type clt" +
                        " WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)",
                });

            // Vegetation holds "Herbaceous", "Woody" or "Subtotal"; the empty default gives a
            // freshly created row a string value before anything is assigned.
            column = new DataColumn("vegetation", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
            // Vegetation is the third identifier part, so the two rows of one conversion pair stay
            // distinct from each other.
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(
                    column,
                    VegetationType));

            // Area comes from the annual area join and is only displayed here; it is not written
            // back.
            column = new DataColumn("area", typeof(double));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // stocks_before_conv and carbon_fraction are not stored in the worksheet table; they
            // are filled from the custom land types each time and ModifyRow ignores them.
            column = new DataColumn("stocks_before_conv", typeof(double));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("growth_rate", typeof(double));
            ipccDataTable.Columns.Add(column);

            // Only growth_rate and cs_removed become timeseries parameters, and they are the two
            // numeric columns ModifyRow persists.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, GrowthRate, ParameterType.Other));

            column = new DataColumn("cs_removed", typeof(double));
            ipccDataTable.Columns.Add(column);

            Parameters.Add(new TimeseriesParameter<double?, int>(column, CarbonStockRemoved, ParameterType.Other));

            column = new DataColumn("carbon_change", typeof(double));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
		}

		/// <summary>
		/// Inherited method.
		/// Fills UI data table including appropriate table columns for one IPCC category.
		/// </summary>
		/// <param name="ipccDataTable">Reference to ipccDataTable object</param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			// Builds the UI rows for the current category. Valid transitions are first ensured to
			// exist in the database; the stored rows are then read back in pair order.
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = "";
			ipccDataTable.Clear();

			try
			{
                // This method does not load the conversion data itself, so it relies on the
                // initial and final ids having been loaded, as InitializeIpccDataTable does.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Every initial custom type is paired with every final custom type, but only pairs
                // whose final type is managed are handled. For example, 3 initial types and 2
                // managed final types give 6 pairs.
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        if (cltFinal.LandTypeCommonData.Managed)
                        {
                            // Stored rows of an invalid transition are deleted and the pair is
                            // skipped, so rows left from an earlier land configuration disappear
                            // before the read below.
                            if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
                            {
                                LandTypeCommonData.DeleteTransition("worksheet_3B5_2_GL", cltInitial, cltFinal);
                                continue;
                            }

                            // A valid pair gets its Herbaceous and Woody rows in every inventory
                            // that has no row for it yet.
                            InitializeData(
                                ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode,
                                cltInitial, cltFinal);
                        }
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no matching annual area row; their
                // area is then DBNull.
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, ";
                query += "a.growth_rate, a.cs_removed, ";
                query += "a.documentation, b.area_change AS area ";
                query += "FROM worksheet_3B5_2_GL a LEFT JOIN afolu_annual_area b ON (";
                query += "b.inventory_id = a.inventory_id AND ";
                query += "b.country_code = a.country_code AND ";
                // Land type ids are matched against literal values from the category, while custom
                // ids are matched against the worksheet row's own columns.
                query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                query += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                query += "b.land_type_custom_id_final = a.clt_id_final) ";

				query += "WHERE ";
				query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
				// Ordering by initial id, then final id, then vegetation keeps each pair's rows
				// together, with "Herbaceous" before "Woody"; the subtotal logic below depends on
				// this order.
				query += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";
				cmd.CommandText = query;
                // A value of -1 means no record has been read yet.
                int prevCltIdFinal = -1;
                int prevCltIdInit = -1;
                DataRow row = null;

				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
                    // The first record seeds both previous ids, so no "Subtotal" row is placed
                    // before the first group.
                    if (prevCltIdInit == -1)
                        prevCltIdInit = (int)rd["clt_id_init"];
                    if (prevCltIdFinal == -1)
                        prevCltIdFinal = (int)rd["clt_id_final"];
                    // When either id changes, a "Subtotal" row closes the previous group before
                    // the new group's first row. For example, records (1,7,H), (1,7,W), (2,7,H)
                    // give H, W, Subtotal, H.
                    if (prevCltIdInit != (int)rd["clt_id_init"]
                        || prevCltIdFinal != (int)rd["clt_id_final"])
                    {
                        row = ipccDataTable.NewRow();
                        row["vegetation"] = "Subtotal";
                        ipccDataTable.Rows.Add(row);
                        prevCltIdInit = (int)rd["clt_id_init"];
                        prevCltIdFinal = (int)rd["clt_id_final"];
                    }

                    // A record whose custom types do not come back as grassland and settlement
                    // types is skipped. The previous ids are already updated, so subtotal
                    // placement still follows that record.
                    CustomLandTypeGrassland cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeGrassland;
                    CustomLandTypeSettlement cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeSettlement;
                    if (cltInitial == null || cltFinal == null)
                        return;

                    row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;
                    row["CustomLandTypeInit"] = cltInitial;
                    row["CustomLandTypeFinal"] = cltFinal;
                    row["vegetation"] = rd["vegetation"];
                    row["area"] = rd["area"];

                    // Herbaceous rows take the initial type's herbaceous biomass stock; any other
                    // vegetation value takes the woody stock.
                    if ((string)rd["vegetation"] == "Herbaceous")
                        row["stocks_before_conv"] = cltInitial.BiomassStockHerb;
                    else
                        row["stocks_before_conv"] = cltInitial.BiomassStockWoody;

                    // The carbon fraction comes from the final (settlement) custom type rather
                    // than from the worksheet row.
                    row["carbon_fraction"] = cltFinal.CarbonFraction;
                    row["growth_rate"] = rd["growth_rate"];
                    row["cs_removed"] = rd["cs_removed"];
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
                });

                // subtotal row
                if (ipccDataTable.Rows.Count > 1)
                {
                    row = ipccDataTable.NewRow();
                    row["vegetation"] = "Subtotal";
                    ipccDataTable.Rows.Add(row);
                }
            }
			catch (Exception e)
			{
				// Any failure in creating, deleting or reading rows is passed on to the caller.
				throw e;
			}
		}
		/// <summary>
		/// Inherited method.
		/// Adds a data row to UI data table.
		/// </summary>
		/// <param name="row">Data row</param>
		protected override void AddRow(DataRow row)
		{
			//nothing to do here (no rows can be added)
        }
		/// <summary>
		/// Inherited method.
		/// Modifies a data row in UI data table.
		/// </summary>
		/// <param name="row">Data row</param>
		protected override void ModifyRow(DataRow row)
		{
            // "Subtotal" rows have no database record, so edits to them are ignored.
            if ((string)row["vegetation"] == "Subtotal")
                // nothing to do here
                return;

			string query = "";
			DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_3B5_2_GL SET ";
            // Only growth_rate, cs_removed and documentation are written; the identifiers and the
            // derived display columns stay as stored.
            query += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            query += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			// record_id, which FillWorksheetData copied from the database, selects exactly the one
			// stored row being edited.
			query += "WHERE record_id = " + row["record_id"].ToString();
			
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}
		/// <summary>
		/// Inherited method.
		/// Deletes a data row in UI data table.
		/// </summary>
		/// <param name="row">Data row</param>
		protected override void DeleteRow(DataRow row)
		{
			//nothing to do here (no rows can be deleted)
		}
		#endregion

		#region Ipcc EF table (UI) handling
		/// <summary>
		/// Inherited method.
		/// Initializes UI data table including appropriate table columns for emission factors for one IPCC category.
		/// </summary>
		/// <param name="efTable">Reference to efTable object</param>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			//nothing to do (no EFs for Worksheet3B5_2_GL)
		}

		/// <summary>
		/// Inherited method.
		/// Fills UI data table including appropriate table columns for emission factors for one IPCC category.
		/// </summary>
		/// <param name="efTable">Reference to efTable object</param>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			//nothing to do (no EFs for Worksheet3B5_2_GL)
		}
		#endregion

		#region Uncertainty handling

		/// <summary>
		/// Inherited method.
		/// Retrieves uncertainty lower and upper limits for activity data.
		/// </summary>
		/// <param name="adLimits">Reference to adLimit object containing (input and output) values of the uncertainty</param>
		/// <param name="param">Crate uncertainty params object containing relevant parameters</param>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Reads from rows tagged 'worksheet_3B5_1', the same tag SaveAdUncertainties writes.
			// If several rows match, the last one read wins; if none match, adLimits keeps its
			// incoming values.
			query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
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
		/// Inherited method.
		/// Retrieves uncertainty lower and upper limits for emission factor.
		/// </summary>
		/// <param name="efLimits">Reference to efLimit object containing (input and output) values of the uncertainty</param>
		/// <param name="param">Crate uncertainty params object containing relevant parameters</param>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Same lookup as for activity data, but also keyed on the gas id.
			query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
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
		/// Inherited method.
		/// Saves uncertainty limits for activity data to the database.
		/// </summary>
		/// <param name="adLimits">Reference to adLimit object containing values of the uncertainty</param>
		/// <param name="param">Crate uncertainty params object containing relevant parameters</param>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Update first; if no row was affected, no row existed yet, so the limits are inserted
			// under the same keys instead.
			query = "UPDATE uncertainty_ad_ext SET ";
			query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) +" ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			// The save is keyed on the current inventory from ShrItems, while FillAdUncertainties
			// reads the inventory from param.
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B5_1'";
			cmd.CommandText = query;

			// executeNonQuery's return value is used as the affected-row count to choose between
			// update and insert.
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{				
				query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B5_1', ";
				query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
			}
		}
		/// <summary>
		/// Inherited method.
		/// Saves uncertainty limits for emission factor.
		/// </summary>
		/// <param name="efLimits">Reference to efLimit object containing values of the uncertainty</param>
		/// <param name="param">Crate uncertainty params object containing relevant parameters</param>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Same update-or-insert pattern as SaveAdUncertainties, with gas_id added to both the
			// key and the inserted columns.
			query = "UPDATE uncertainty_ef_ext SET ";
			query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B5_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = query;
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B5_1', ";
				query += param.Gas.Id.ToString() + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);
			}
		}
		#endregion		

		#region XML import/export handling
		/// <summary>
		/// Inherited method.
		/// Fills a XML node with all worksheet data.
		/// </summary>
		/// <param name="xmlRootElement">Reference to XML root element node</param>
		/// <param name="ipccCode">IPCC category code</param>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();

            // XML Schema instance namespace, used for the nil attribute that marks NULL values.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            // Exports the stored columns of every row for the current inventory and country and
            // the given category; area and the derived values are not exported.
            string query = "SELECT clt_id_init, clt_id_final, vegetation, growth_rate, cs_removed, documentation ";
            query += "FROM worksheet_3B5_2_GL WHERE ";

            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";

			cmd.CommandText = query;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				// Each row becomes a record element wrapping a worksheet3B52GL element.
				// SaveXmlRecord reads the child elements back by these names in this order.
				XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

				XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B52GL");
				
				XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
				// The country code comes from ShrItems rather than from the row; the query already
				// limits rows to that country.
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
				// A NULL value is written as an empty element with nil="true", which SaveXmlRecord
				// turns back into SQL NULL.
				if (rd["growth_rate"] != System.DBNull.Value)
				{
					// Numbers are written in invariant culture, so ToQueryNumber's invariant parse
					// reads them back regardless of locale.
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);
				
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("csRemoved");
				if (rd["cs_removed"] != System.DBNull.Value)
				{
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cs_removed"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != System.DBNull.Value)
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
		/// Inherited method.
		/// Executes insert query for one data table record using record type node of the XML structure and using an IPCC category list.
		/// </summary>
		/// <param name="xmlRecord">Xml Reader object positioned on the record Xml node</param>
		/// <param name="ipccList">IPCC category list</param>
        /// <param name="handleIpccCode">Function to be invoked if the IPCC code is in the list. IPCC code is passed as a parameter.</param>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
            // Imports one exported record for the current inventory, with its custom land type ids
            // translated into this database's ids.
            DbCommand cmd = CmdFactory.getDbCommand();

            // ReadToFollowing only moves forward, so fields must be read in the same order
            // FillXmlWorksheetData writes them.
            xmlRecord.ReadToFollowing("countryCode");
            string query, countryCode;
            string ipccCode;
            // Single quotes are doubled so the value can be placed inside a quoted SQL literal.
            countryCode = xmlRecord.ReadString().Replace("'", "''");
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();
            // Records for categories not in the list are dropped before the handler is called, so
            // handleIpccCode runs only for accepted codes.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);
            string cltIdInit;
            string cltIdFinal;
            string vegetation;
            string growthRate;
            string csRemoved;
            string documentation;

            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
            // The conversion data is loaded only to learn the category's initial land type id,
            // which selects the id map used below.
            if (ipccCategory.LandTypeConversionDataEmpty)
            {
                ipccCategory.FillLandTypeConversionData();
            }
            int initialLtId = ipccCategory.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("vegetation");
            // Vegetation is quoted here with quotes doubled; growth rate and carbon stock removed
            // go through ToQueryNumber instead.
            vegetation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("growthRate");
            // A nil attribute means the exported value was NULL; otherwise the text is parsed, and
            // text that does not parse also becomes NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") growthRate = "NULL";
            else growthRate = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("csRemoved");
            if (xmlRecord.GetAttribute("xsi:nil") == "true") csRemoved = "NULL";
            else csRemoved = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL";
            else documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            
            // land type id 5 = Settlement
            if (LandType.LandTypeImportIds[initialLtId].ContainsKey(Convert.ToInt32(cltIdInit))
                && LandType.LandTypeImportIds[5].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                query = "INSERT INTO worksheet_3B5_2_GL (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                query += "vegetation, growth_rate, cs_removed, documentation) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId + ", '";
                query += countryCode + "', '";
                query += ipccCode + "', ";
                query += LandType.LandTypeImportIds[initialLtId][Convert.ToInt32(cltIdInit)] + ", ";
                query += LandType.LandTypeImportIds[5][Convert.ToInt32(cltIdFinal)] + ", ";
                query += vegetation + ", " + growthRate + ", " + csRemoved + ", ";
                query += documentation + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                // After the insert, missing Herbaceous and Woody rows are created for the other
                // inventories. The current inventory now has a row for the pair, so
                // DataInitialized counts it and no rows are added there.
                InitializeData(countryCode, ipccCode,
                    Managers.MngLandType.GetItem(initialLtId).GetCustomLandType(LandType.LandTypeImportIds[initialLtId][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem(5).GetCustomLandType(LandType.LandTypeImportIds[5][Convert.ToInt32(cltIdFinal)]));
            }
		}

        /// <summary>
        /// Parses with the Float style in invariant culture, which accepts a sign, a decimal point
        /// and an exponent. For example, "1.5e3" returns 1500 in invariant form, while "abc" or ""
        /// returns NULL.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return Utilities.ToCultureInvariantString(number);
            return "NULL";
        }

		/// <summary>
		/// Inherited method.
		/// Clears database tables in case of a transaction error during import.
		/// </summary>
		/// <param name="ipccCode">IPCC category code</param>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

            // Deletes by the import's country code from LandType rather than the ShrItems country,
            // so the rows removed are the ones an import of that country wrote.
            query = "DELETE FROM worksheet_3B5_2_GL WHERE ";
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
		}
		#endregion
		#region Summary table handling
		/// <summary>
		/// Inherited method.
		/// Adds emissions to the row in the emissions table.
		/// </summary>
		/// <param name="row">DataRow object</param>
		/// <param name="year">Inventory year</param>
		/// <param name="ipccAggList">List object containing IPCC codes</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
            // Adds this worksheet's CO2 (gas id 1) in Gg to the row's running em_co2 total, which
            // must already hold a double. Passing IpccCode96 makes aggregations "5D" and "5B"
            // contribute an empty carbon stock list.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
		}
		#endregion

		#region Uncertainty analysis table (UI) handling
		/// <summary>
		/// Inherited method.
		/// Fills uncertainty analysis data table including appropriate table columns for all IPCC categories.
		/// </summary>
		/// <param name="uaDataTable">Reference to UncertaintyAnalysisDataTable object</param>
        /// <param name="yearBase">Base year</param>
		/// <param name="yearT">Inventory year</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
			// sources of uncertainties are handled on the supersector level
		}
		#endregion
        #region CO2 emission/removal computation
        /// <summary>
        /// computes CO2 emissions | removals for worksheet 3B5_2_GL
        /// </summary>
        /// <param name="inventoryYear">year</param>
        /// <param name="ipccCodeList">list of IPCC codes for the worksheet</param>
        /// <param name="gasId">CO2</param>
        /// <returns>emissions/removal quantity in Gg</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // The public overload passes an empty 1996 code, so the "5D"/"5B" exclusion never
            // applies on this path.
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }//end of ComputeEmissions method

        private Emission ComputeEmissions(
            short inventoryYear,
            ArrayList ipccCodeList,
            short gasId,
            string ipccCode96)
        {
            // gas id 1 = CO2
            if (gasId != 1)
            {
                // Any gas other than CO2 gets a zero emission carrying that gas's id.
                return new Emission(gasId, 0.0d, "Gg");
            }

            Emission returnEmission = new Emission((short)1, 0.0d, "Gg");
            int inventoryId = 0;
            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // and the result is then a zero CO2 emission.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return returnEmission;
            }

            IList<CarbonStockData> carbonStockDataList;
            // Each category's carbon stock list is converted separately, and the emissions are
            // summed across categories.
            foreach (string ipccCode in ipccCodeList)
            {
                carbonStockDataList = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                returnEmission += CarbonStockData.ComputeEmissions(carbonStockDataList);
            }

            return returnEmission;
        }//end of ComputeEmissions
        #endregion

        #region sector specific functionality

        /// <summary>
        /// Get a list of Actovities/Init and Finak Land Representation for a specific Category and year
        /// </summary>
        /// <param name="inventoryYear">year</param>
        /// <param name="ipccCode">IPCC Code</param>
        /// <returns> IList<Activity> </returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns null for every year and category, so callers get no activity list from this
            // worksheet.
            return null;
        }
        #endregion

        #region CSR helper methods
        /// <summary>
        /// Reports whether any row exists for the pair in the given inventory. The count ignores
        /// vegetation, so a single Herbaceous or Woody row is enough to return true.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_3B5_2_GL WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";

            query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            query += "clt_id_final = " + cltF.Id.ToString();
            cmd.CommandText = query;

            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;
            return true;
        }

        /// <summary>
        /// For each existing inventory (the dictionary key is used as the inventory id), a pair
        /// with no rows gets one Herbaceous and one Woody row with NULL values. For example, with
        /// three inventories, one already holding the pair, four rows are inserted; a second call
        /// inserts none.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            foreach (KeyValuePair<int, short> kvp in Inventory.GetExistingInventoryYears())
            {
                if (DataInitialized(countryCode, kvp.Key, ipccCode, cltI, cltF))
                    continue;

                // initialize both vegetation types
                query = "INSERT INTO worksheet_3B5_2_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
                query += "growth_rate, cs_removed, documentation) VALUES (";
                query += kvp.Key + ", '";
                query += countryCode + "', '";
                query += ipccCode + "', ";
                query += "'Herbaceous', ";
                query += cltI.Id.ToString() + ", ";
                query += cltF.Id.ToString() + ", ";
                query += "NULL, NULL, NULL)";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);

                query = "INSERT INTO worksheet_3B5_2_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
                query += "growth_rate, cs_removed, documentation) VALUES (";
                query += kvp.Key + ", '";
                query += countryCode + "', '";
                query += ipccCode + "', ";
                query += "'Woody', " + cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL, NULL)";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Public overload without a 1996 code, so the "5D"/"5B" exclusion does not apply.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        private IList<CarbonStockData> GetCarbonStockData(
            int inventoryId,
            string countryCode,
            string ipccCode,
            string ipccCode96
            )
        {
            // Both aggregations receive an empty list rather than zero-valued entries.
            if ((ipccCode96 == "5D") || (ipccCode96 == "5B"))   //avoid duplicated emissions for biomass, to be counted in 5D
                return new List<CarbonStockData>();

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // The category's initial land type id selects both the annual area rows and the custom
            // grassland types read below.
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            // Same join as in FillWorksheetData, but the final land type id is fixed to the
            // settlement type 5 instead of being read from the category.
            query = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ws.vegetation, ";
            query += "ws.growth_rate, ws.cs_removed ";
            query += "FROM (worksheet_3B5_2_GL ws ";
            query += "LEFT JOIN afolu_annual_area m ON (";
            query += "m.inventory_id = ws.inventory_id AND ";
            query += "m.country_code = ws.country_code AND ";
            query += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            query += "m.land_type_id_final = 5 AND "; //Settlement
            query += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            query += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            query += "WHERE ";
            query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ws.country_code = '" + countryCode + "' AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;

            // Get carbon stock data and calculate increase and decrease sums from the table
            double csIncrease = 0.0d;
            double csDecrease = 0.0d;
            // Accumulates over all rows of the inventory, country and category, for both
            // vegetation types together.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                CustomLandTypeGrassland cltInitial = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeGrassland;
                CustomLandTypeSettlement cltFinal = Managers.MngLandType.GetItem(5).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeSettlement;
                // Rows whose custom types do not resolve to grassland and settlement types add
                // nothing to either sum.
                if (cltInitial == null || cltFinal == null)
                    return;

                // A NULL area, growth rate or carbon stock removed counts as 0.
                double area = rd["area"] == System.DBNull.Value ? 0.0d : (double)rd["area"];
                double growthRate = rd["growth_rate"] == System.DBNull.Value ? 0.0d : (double)rd["growth_rate"];

                double stocksBeforeConv = 0.0d;
                if ((string)rd["vegetation"] == "Herbaceous")
                    stocksBeforeConv = cltInitial.BiomassStockHerb;
                else
                    stocksBeforeConv = cltInitial.BiomassStockWoody;

                double carbonFraction = cltFinal.CarbonFraction;
                double csRemoved = rd["cs_removed"] == System.DBNull.Value ? 0.0d : (double)rd["cs_removed"];

                // calculate carbon change as in the worksheet
                csIncrease += growthRate                            // the increase from growth rate
                            + 0.0d - stocksBeforeConv * area * carbonFraction; // minus the stocks lost by conversion
                // removal (decrease) are counted as in the worksheet
                csDecrease += csRemoved;
            });

            // Returns two entries in tonnes, BiomassIncrease then BiomassDecrease; the increase
            // sum can be negative.
            return new List<CarbonStockData>()                  // return List
            {
                new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"), // CS increase
                new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t")  // CS decrease
            };
        }
        #endregion

		/// <summary>
		/// Deletes the rows of the inventory; the next fill creates the valid transitions again.
		/// </summary>
		public void ResetData(Inventory inventory)
		{
			// Limited to the ShrItems country and category, so other categories' rows in the same
			// inventory stay. The three values bind to the ? placeholders in order.
			CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
				"DELETE FROM worksheet_3B5_2_GL WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
				inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
		}
	}
}
