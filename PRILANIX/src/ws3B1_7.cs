/*
 * Manages a land-conversion worksheet whose rows pair an initial custom land subtype with a final
 * one. Each row stores only a time period and documentation in worksheet_3B1_7. Areas come from
 * afolu_area_entry, and the reference stock and factors come from the custom land type objects.
 * FillWorksheetData first reconciles the stored rows with the current subtype pairs, deleting rows
 * or seeding them through InitializeData, and then loads them into the grid table whose columns
 * InitializeIpccDataTable must already have built. GetCarbonStockData turns the same rows into one
 * mineral soil carbon stock change, which ComputeEmissions and AddEmissions sum over categories.
 * XML export and import, inventory copying, clearing and uncertainty limits use SQL strings built
 * from the shared ShrItems country, category and inventory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
	/// <summary>
	/// Worksheet for the soil carbon stock change between initial and final land subtypes. Besides
	/// the base worksheet members, it exposes carbon stock data per inventory and a reset of the
	/// current inventory's rows.
	/// </summary>
	internal class ws3B1_7 : AWorksheetExt, ICarbonStockChange, IDataResetable
	{
		public ws3B1_7(string worksheetName, string xmlElementName) : 
			base(worksheetName, xmlElementName)
		{
		}

        #region Private properties
        /// <summary>
        /// Column captions used by the row identifier and the timeseries parameter. Each reads
        /// translated text through getText, and the period and factor captions append a unit suffix
        /// such as (yr) or (-).
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return getText(666);
            }
        }

        private string SOCRef
        {
            get
            {
                // Joins two translated texts with a single space.
                return string.Format("{0} {1}", getText(723), getText(711));
            }
        }

        private string TimePeriod
        {
            get
            {
                return string.Format("{0} (yr)", getText(724));
            }
        }

        private string FactorLUCur
        {
            get
            {
                return string.Format("{0} (-)", getText(725));
            }
        }

        private string FactorMRCur
        {
            get
            {
                return string.Format("{0} (-)", getText(726));
            }
        }

        private string FactorICur
        {
            get
            {
                return string.Format("{0} (-)", getText(727));
            }
        }

        private string FactorLUPrev
        {
            get
            {
                return string.Format("{0} (-)", getText(728));
            }
        }

        private string FactorMRPrev
        {
            get
            {
                return string.Format("{0} (-)", getText(729));
            }
        }

        private string FactorIPrev
        {
            get
            {
                return string.Format("{0} (-)", getText(730));
            }
        }
        #endregion

        #region ADatabaseBasedWorksheet's member implementation

        /// <summary>
        /// No per-inventory seeding happens here, because rows are created on demand by
        /// InitializeData during FillWorksheetData and XML import.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

		//-----
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		//-----
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		//-----
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Copies every source-inventory row into the target inventory with one INSERT ...
			// SELECT, replacing only inventory_id. record_id is not in the column list, so the
			// copies get their ids from the table. Area and factors are not copied because they
			// are not stored in this table.
			query = "INSERT INTO worksheet_3B1_7 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "time_period, documentation) ";
			query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "time_period, documentation ";
			query += "FROM worksheet_3B1_7 WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString();

			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

		//-----
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			IpccCategory currentIpcc = ShrItems.IpccCategory;
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			DataColumn column = null;

			// Loads the category's land type conversion data only when it is still empty, because
			// LandTypeIdInitial is used below to pick the initial subtype table.
			if(currentIpcc.LandTypeConversionDataEmpty)
				currentIpcc.FillLandTypeConversionData();

			// A new row identifier and a cleared parameter list make a repeated call start from
			// empty instead of adding duplicate identifier parameters or timeseries parameters.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			Parameters.Clear();

			// record_id allows null, and ModifyRow uses its value as the UPDATE key.
			column = new DataColumn("record_id", Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

            // The land type and subtype columns hold the objects themselves, are read-only in the
            // grid, and are filled by FillWorksheetData.
            column = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The initial subtype is identified by its custom name, read through a subquery on the
            // subtype table that LandTypeCommonData picks for the category's initial land type id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(currentIpcc.LandTypeIdInitial) + 
                    " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            column = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Unlike the initial side, the final subtype's name is always looked up in
            // custom_forest_land_type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_forest_land_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

			// area is read-only because it comes from the joined afolu_area_entry row and is never
			// written back by ModifyRow.
			column = new DataColumn("area", Type.GetType("System.Double"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			// soc_ref and the six factor columns are display values copied from the subtype
			// objects, and ModifyRow does not save them.
			column = new DataColumn("soc_ref", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			// time_period defaults to 20 years, the same value InitializeData stores for new rows,
			// and it is registered as a timeseries parameter with its translated caption.
			column = new DataColumn("time_period", Type.GetType("System.Int16"));
			column.DefaultValue = 20;
			ipccDataTable.Columns.Add(column);
			Parameters.Add(new TimeseriesParameter<Int16?, int>(column,this.TimePeriod,ParameterType.Other));

			column = new DataColumn("factor_lu", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("factor_mr", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("factor_i", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("factor_lu_prev", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("factor_mr_prev", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("factor_i_prev", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);

			// Documentation may be null; it is exported as a nil element and saved as SQL NULL.
			column = new DataColumn("documentation", Type.GetType("System.String"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
		}

		//-----
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = "";
			ipccDataTable.Clear();

			try
			{
                // Here the final land type comes from the category, while GetCarbonStockData and
                // SaveXmlRecord use land type 1 for the final side.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Reconciles the stored rows before reading, for every initial/final subtype pair
                // whose final subtype is managed. Rows whose final soil type id is 7 are deleted,
                // and pairs that fail the transition check are removed. Remaining pairs get a
                // default row in every inventory that lacks one. Pairs with an unmanaged final
                // subtype are left untouched.
                foreach (ICustomLandType icltI in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType icltF in ltFinal.ListCustomLandType)
                    {
                        if (icltF.LandTypeCommonData.Managed)
                        {
                            // DeleteInvalidRecords removes rows by final subtype across all
                            // inventories of the current country and category, whatever the
                            // initial subtype.
                            if (icltF.LandTypeCommonData.SoilTypeId == 7)
                                DeleteInvalidRecords(icltF);
                            else if (!LandTypeCommonData.IsTransissionValid(icltI, icltF))
                                LandTypeCommonData.DeleteTransition("worksheet_3B1_7", icltI, icltF);
                            else
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, icltI, icltF);
                        }
                    }
                }

                // The left join keeps worksheet rows that have no area entry for the current
                // inventory year, and their area then comes back as DBNull.
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                query += "a.time_period, a.documentation, b.area ";
                query += "FROM (worksheet_3B1_7 a ";
                query += "LEFT JOIN afolu_area_entry b ON (";
                query += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                query += "b.country_code = a.country_code AND ";
                query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                query += "b.land_type_custom_id_final = a.clt_id_final AND ";
                query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                query += "b.land_type_id_final = " + ltFinal.Id.ToString() + ")) ";
                query += "WHERE ";
                query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                dbCommand.CommandText = query;

                // Runs once per result row. The reference stock and factor columns are taken from
                // the subtype objects, so they show the current subtype definitions rather than
                // stored values.
                CmdExecutor.executeReader(dbCommand, rd =>
                {
                    ICustomLandType icltI = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    ICustomLandType icltF = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);

                    DataRow dr = ipccDataTable.NewRow();
                    dr["record_id"] = rd["record_id"];
                    dr["LandTypeInit"] = ltInitial;
                    dr["LandTypeFinal"] = ltFinal;
                    dr["CustomLandTypeInit"] = icltI;
                    dr["CustomLandTypeFinal"] = icltF;
                    dr["area"] = rd["area"];
                    // soc_ref uses the final subtype's reference stock, and the _prev factors come
                    // from the initial subtype, matching the formula in GetCarbonStockData.
                    dr["soc_ref"] = icltF.ReferenceCarbonStock;
                    dr["time_period"] = rd["time_period"];
                    dr["factor_lu"] = icltF.RelativeStockChangeFactorLandUse;
                    dr["factor_mr"] = icltF.RelativeStockChangeFactorTillage;
                    dr["factor_i"] = icltF.RelativeStockChangeFactorInput;
                    dr["factor_lu_prev"] = icltI.RelativeStockChangeFactorLandUse;
                    dr["factor_mr_prev"] = icltI.RelativeStockChangeFactorTillage;
                    dr["factor_i_prev"] = icltI.RelativeStockChangeFactorInput;
                    dr["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(dr);
                });
			}
			catch(Exception ex)
			{
				throw ex;
			}
		
		}

        //-----
        protected override void AddRow(DataRow row)
        {
        }

		//-----
		protected override void ModifyRow(DataRow row)
		{
			string cmdText = "";
			DbCommand dbCommand = CmdFactory.getDbCommand();

			// Only time_period and documentation are persisted, and every other column is derived
			// and ignored here. NULL is passed as the fallback text for documentation.
			cmdText = "UPDATE worksheet_3B1_7 SET ";
            cmdText += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
			cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			cmdText += "WHERE record_id = " + row["record_id"].ToString();

			dbCommand.CommandText = cmdText;

			CmdExecutor.executeNonQuery(dbCommand);
		}

        //-----
        protected override void DeleteRow(DataRow row)
        {
        }

		//-----
		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}

		//-----
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}

        #endregion

        #region AWorksheet's member implementation

        //-----
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            // Passes an empty 1996 code, so the 5A/5C exclusion in GetCarbonStockData never
            // applies on this path.
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        private Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId, string ipccCode96)
        {
            // Only gas id 1 produces an emission here, and any other gas gets a zero Emission in
            // Gg.
            if (gasId != 1)
                return new Emission(gasId, 0.0, "Gg");

            Emission em = new Emission((Int16)1, 0.0, "Gg");
            int inventoryId = 0;
            try
            {
                // A year without an inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // which is turned into a zero result instead of an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return em;
            }

            // Each category contributes one CarbonStockData list, which
            // CarbonStockData.ComputeEmissions turns into an Emission; the results are summed with
            // the Emission + operator. An empty category list gives zero.
            foreach (string category in ipccCodeList)
            {
                IList<CarbonStockData> csdata = GetCarbonStockData(inventoryId, ShrItems.Country.Code, category, ipccCode96);

                em += CarbonStockData.ComputeEmissions(csdata);
            }

            return em;
        }

        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            return null;
        }
        #endregion

        #region AWorksheetExt's member implementation
        //-----
        /// <summary>
        /// Get the uncertainty limit for activity data
        /// </summary>
        /// <param name="adLimits">AdLimits object that will receive the value</param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            #region uncertainty_ad_ext columns
            //country_code,
            //inventory_id,
            //ipcc_code,
            //worksheet,
            //ad_u_lower,
            //ad_u_upper                
            #endregion

            DbCommand dbCommand = CmdFactory.getDbCommand();
            String query = string.Empty;

            // Reads the limits for the current country, the inventory from param and the category.
            // If no row matches, adLimits is left unchanged. If several match, the last one read
            // wins, because the callback overwrites both limits for each row.
            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1'";

            dbCommand.CommandText = query;

            CmdExecutor.executeReader(dbCommand, data =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        //-----
        /// <summary>
        /// Get the uncertainty limit for emission factor
        /// </summary>
        /// <param name="efLimits">EFLimits object that will receive the value</param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            #region uncertainty_ef_ext columns
            //country_code,
            //inventory_id,
            //ipcc_code,
            //worksheet,
            //gas_id,
            //ef_u_lower,
            //ef_u_upper                
            #endregion

            DbCommand dbCommand = CmdFactory.getDbCommand();
            String query = string.Empty;

            // Same lookup as FillAdUncertainties with the gas id as an extra key, so each gas
            // keeps its own limits.
            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            dbCommand.CommandText = query;

            CmdExecutor.executeReader(dbCommand, data =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        //-----
        /// <summary>
        /// Save the uncertainty limit for activity data
        /// </summary>
        /// <param name="adLimits">AdLimits object that contains the value to save</param>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            #region uncertainty_ad_ext columns
            //country_code,
            //inventory_id,
            //ipcc_code,
            //worksheet,
            //ad_u_lower,
            //ad_u_upper                
            #endregion

            DbCommand dbCommand = CmdFactory.getDbCommand();
            String query = string.Empty;

            // Saves by update-then-insert: the INSERT runs only when the UPDATE affected no rows,
            // so an existing row is overwritten rather than duplicated. The key uses the current
            // ShrItems inventory, not param.InventoryId.
            query = "UPDATE uncertainty_ad_ext SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1'";

            dbCommand.CommandText = query;

            if (CmdExecutor.executeNonQuery(dbCommand) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B1_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                dbCommand.CommandText = query;
                CmdExecutor.executeNonQuery(dbCommand);
            }
        }

        //-----
        /// <summary>
        /// Save the uncertainty limit for emission factor
        /// </summary>
        /// <param name="efLimits">EFLimits object that contains the value to save</param>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            #region uncertainty_ef_ext columns
            //country_code,
            //inventory_id,
            //ipcc_code,
            //worksheet,
            //gas_id,
            //ef_u_lower,
            //ef_u_upper                
            #endregion

            DbCommand dbCommand = CmdFactory.getDbCommand();
            String query = string.Empty;

            // Same update-then-insert pattern as SaveAdUncertainties, with the gas id as an extra
            // key column in both statements.
            query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            dbCommand.CommandText = query;

            if (CmdExecutor.executeNonQuery(dbCommand) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B1_1', ";
                query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                dbCommand.CommandText = query;
                CmdExecutor.executeNonQuery(dbCommand);
            }
        }

        //-----
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();

            // The nil attribute is placed in the XML Schema instance namespace so that
            // SaveXmlRecord's xsi:nil check can recognise missing values.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            #region SQL Query
            // Exports only the stored columns; area, reference stock and factors are left out
            // because they are derived when filling.
            string query = "SELECT clt_id_init, clt_id_final, time_period, documentation ";
            query += "FROM worksheet_3B1_7 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            #endregion

            dbCommand.CommandText = query;

            CmdExecutor.executeReader(dbCommand, rd =>
            {
                // Each row becomes a record element wrapping worksheet3B17, whose children are
                // appended in a fixed order. SaveXmlRecord reads them forward with
                // ReadToFollowing, so this order must stay the same on both sides.
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B17");
                XmlElement xmlDataElement;

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                // Subtype ids are exported as local ids, and the importer maps them back through
                // LandType.LandTypeImportIds.
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
                // A null time period or documentation becomes an empty element marked nil rather
                // than being omitted, so the importer still finds the element in sequence.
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

        //-----
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query;

            // Fields are read strictly in export order because ReadToFollowing only moves forward.
            // A reordered or missing element would make the later reads land on the wrong element.
            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the value is spliced into a SQL string literal.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for categories outside ipccList are skipped before anything is written, and
            // handleIpccCode only sees accepted codes.
            if (!ipccList.Contains(ipccCode))
                return;

            handleIpccCode(ipccCode);

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            // Conversion data is loaded first so that LandTypeIdInitial is valid for the id
            // mapping below.
            if(ipcc.LandTypeConversionDataEmpty)
				ipcc.FillLandTypeConversionData();

            int ltInitialId = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string valueLtCustomInitial = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string valueLtCustomFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("timePeriod");
            string valueTimePeriod;
            short timePeriod;
            // The nil check uses the qualified name xsi:nil. A missing or unparsable period is
            // stored as NULL: for example, "abc" or 40000 (beyond the short range) fails TryParse
            // and gives NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                valueTimePeriod = "NULL";
            else if (short.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out timePeriod))
                valueTimePeriod = timePeriod.ToString(CultureInfo.InvariantCulture);
            else
                valueTimePeriod = "NULL";

            xmlRecord.ReadToFollowing("documentation");
            string valueDocumentation;
            // Documentation becomes a quoted SQL literal with doubled quotes, or NULL when it is
            // marked nil.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                valueDocumentation = "NULL";
            else
                valueDocumentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // File subtype ids are mapped through LandTypeImportIds, indexed by land type id, and
            // the record is dropped unless both ids map. For example, if file id 5 maps to 12, the
            // row stores 12. Convert.ToInt32 throws on an empty or non-numeric id.
            if (LandType.LandTypeImportIds[ltInitialId].ContainsKey(Convert.ToInt32(valueLtCustomInitial)) &&
                LandType.LandTypeImportIds[1].ContainsKey(Convert.ToInt32(valueLtCustomFinal)))
            {
                query = "INSERT INTO worksheet_3B1_7 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                query += "time_period, documentation) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                query += LandType.LandTypeImportIds[ltInitialId][Convert.ToInt32(valueLtCustomInitial)] + ", ";
                query += LandType.LandTypeImportIds[1][Convert.ToInt32(valueLtCustomFinal)] + ", ";
                query += valueTimePeriod + ", ";
                query += valueDocumentation + ")";

                dbCommand.CommandText = query;

                CmdExecutor.executeNonQuery(dbCommand);

                // After inserting for the current inventory, InitializeData adds default rows for
                // the same pair in other inventories that lack one. The current inventory is
                // skipped because the row just inserted makes DataInitialized return true.
                InitializeData(countryCode,ipccCode, Managers.MngLandType.GetItem(ltInitialId).GetCustomLandType(LandType.LandTypeImportIds[ltInitialId][Convert.ToInt32(valueLtCustomInitial)]),
                    Managers.MngLandType.GetItem(1).GetCustomLandType(LandType.LandTypeImportIds[1][Convert.ToInt32(valueLtCustomFinal)]));
            }
        }

        //-----
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Deletes by LandType.LandTypeImportCountryCode rather than the current ShrItems
            // country, limited to the given inventory and category.
            query = "DELETE FROM worksheet_3B1_7 WHERE ";
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        //-----
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's CO2 in Gg to the existing em_co2 value, which must already
            // hold a double because it is unboxed with a cast. Passing IpccCode96 lets
            // GetCarbonStockData return nothing for 5A and 5C.
            row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, (Int16)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {
        }

        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Counts the rows for one inventory, country, category and subtype pair, and any count
            // above zero means the pair is initialized.
            query = "SELECT COUNT(*) FROM worksheet_3B1_7 WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
            query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            query += "clt_id_final = " + cltF.Id.ToString();

            dbCommand.CommandText = query;

            if ((int)CmdExecutor.executeScalar(dbCommand) == 0)
                return false;

            return true;
        }

        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // GetExistingInventoryYears yields inventory ids as keys. Every inventory without a
            // row for this pair gets one with period 20 and NULL documentation, so a new pair
            // appears in all inventories at once.
            foreach(KeyValuePair<Int32,Int16> kvp in Inventory.GetExistingInventoryYears())
            {
                if(!DataInitialized(countryCode, kvp.Key, ipccCode, cltI, cltF))
                {
                    query = "INSERT INTO worksheet_3B1_7 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    query += "time_period, documentation) VALUES (";
                    query += kvp.Key + ", '" + countryCode + "', '" + ipccCode + "', ";
                    query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", 20, NULL)";

                    dbCommand.CommandText = query;

                    CmdExecutor.executeNonQuery(dbCommand);
                }
            }
        }

        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Removes every row with this final subtype for the current country and category, in
            // all inventories and for any initial subtype.
            query = "DELETE FROM worksheet_3B1_7 WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            query += "clt_id_final = " + cltF.Id.ToString();

            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            // Public overload with no 1996 code, so no category is excluded.
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // When the 1996 code is 5A or 5C, an empty list is returned, which sums to no
            // emission.
            if (ipccCode96 == "5A" || ipccCode96 == "5C") // remove this two sub-categories
                return new List<CarbonStockData>();

            DbCommand dbCommand;
            string query;
            double carbonStock;
            IpccCategory ipcc;

            dbCommand = CmdFactory.getDbCommand();
            query = string.Empty;

            ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            // Ensures LandTypeIdInitial is loaded before it is used in the join and in the subtype
            // lookups.
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            // The left join on the inventory's year keeps rows without an area entry, and the
            // final land type is fixed at 1 in both the join and the lookup below.
            query = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
            query += "FROM (worksheet_3B1_7 ws ";
            query += "LEFT JOIN afolu_area_entry m ON (";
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

            dbCommand.CommandText = query;

            carbonStock = 0.0;

            CmdExecutor.executeReader(dbCommand, rd =>
            {
                ICustomLandType icltI = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((Int32)rd["clt_id_init"]);
                ICustomLandType icltF = Managers.MngLandType.GetItem(1).GetCustomLandType((Int32)rd["clt_id_final"]);

                // Rows whose subtype ids no longer resolve are skipped. So are rows with a null or
                // zero period, which also keeps the division below from using zero.
                if (icltI == null || icltF == null)
                    return;

                if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) == 0)
                    return;

                // For each row: area × (SOCref × land use × tillage × input factors of the final
                // subtype − SOCref × the same factors of the initial subtype) / period, with a
                // null area counted as 0. Both terms use the final subtype's reference stock. For
                // example, area 100, SOCref 50, final factors 1, 1, 1, initial factors 0.8, 1, 1
                // and period 20 give 100 × (50 − 40) / 20 = 50.
                carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0.0) * ((icltF.ReferenceCarbonStock * icltF.RelativeStockChangeFactorLandUse * icltF.RelativeStockChangeFactorTillage * icltF.RelativeStockChangeFactorInput
                                                                                    - icltF.ReferenceCarbonStock * icltI.RelativeStockChangeFactorLandUse * icltI.RelativeStockChangeFactorTillage * icltI.RelativeStockChangeFactorInput)
                                                                                    / Utilities.Convert2DoubleOrDefault(rd["time_period"], 0.0));
            });

            // Returns a single SoilsMineral entry in t, which is 0 when no rows contribute.
            return new List<CarbonStockData>() { 
				new CarbonStockData(CarbonStockType.SoilsMineral, carbonStock,"t")
			};
        }
		#endregion

		/// <summary>
		/// Deletes the rows of the inventory; the next fill creates the valid transitions again.
		/// </summary>
		public void ResetData(Inventory inventory)
		{
			// Values bind to the ? placeholders in order, so the argument order must match the
			// WHERE clause.
			CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
				"DELETE FROM worksheet_3B1_7 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
				inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
		}
	}
}
