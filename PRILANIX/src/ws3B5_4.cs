using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Data.Common;


namespace PRILANIX
{
	/// <summary>
	/// This class implements the AWorksheetExt abstract class for IPCC worksheet 3B5_4: Carbon stock change in mineral soils from land-use conversion.
	/// </summary>
	[LanguageFileName("worksheet_3b5_4")]
	internal class ws3B5_4 : AWorksheetExt, ICarbonStockChange, IDataResetable
	{
		/// <summary>
		/// Constructor 
		/// </summary>
		/// <param name="worksheetName">Worksheet name</param>
		/// <param name="xmlElementName">Xml element name </param>
		/// <remarks></remarks>
		public ws3B5_4(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{
			// Just calls the base class constructor with the two parameters worksheetName and xmlElementName
		}

		/// <summary>
		/// Initializes the worksheet inventory window elements: 
		/// default Activity and Emission window labels, column names and tooltips 
		/// data row identification paramteres and 
		/// EF and Activity Data default window 
		/// </summary>
		/// <param name="inventory">inventory </param>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{ }

		/// <summary>
		/// Initializes activity data uncertainty window default labels and column names;
		/// and co-uncertainties
		/// </summary>
		/// <param name="inventory">Inventory</param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{ }

		/// <summary>
		/// Initializes emission factor uncertainty window default labels and column names;
		/// and co-uncertainties
		/// </summary>
		/// <param name="inventory">Inventory</param>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{ }

		/// <summary>
		/// Initializes the Worksheet data in the database (for a new worksheet inventory)
		/// by copying the data from another worksheet inventory 
		/// </summary>
		/// <param name="sourceInventory">Source inventory</param>
		/// <param name="targetInventory">Target inventory</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			//create a DbCommand object
			DbCommand dbCmd = CmdFactory.getDbCommand();

			//create the sql expression for inserting data
			string sqlCmd = string.Empty;
			sqlCmd = "INSERT INTO worksheet_3B5_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sqlCmd += "time_period, documentation) ";
			sqlCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			sqlCmd += "time_period, documentation ";
            sqlCmd += "FROM worksheet_3B5_4 WHERE ";
			sqlCmd += "inventory_id = " + sourceInventory.InventoryId.ToString();

			//execute the sql command
			dbCmd.CommandText = sqlCmd;
			CmdExecutor.executeNonQuery(dbCmd);
		}

		/// <summary>
		/// Initializes the ipccDataTable object - defines the columns with columnNames and types
		/// </summary>
		/// <param name="ipccDataTable">ipccDataTable object</param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn dc = null;

			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
				ShrItems.IpccCategory.FillLandTypeConversionData();

			this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			this.Parameters.Clear();

			dc = new System.Data.DataColumn("record_id", System.Type.GetType("System.Int32"));
			dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);

			dc = new System.Data.DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			dc = new System.Data.DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);
            
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
				(dc.Table.TableName
				, "cltInit"
				, this.SubcategoriesForReportingYear
				, "clt_id_init")
            { Expression = "(SELECT clt.custom_name FROM " +
			      LandTypeCommonData.GetTableNameByLandTypeId
				  (ShrItems.IpccCategory.LandTypeIdInitial) + 
				  " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });
			
			dc = new System.Data.DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);
            
            dc = new System.Data.DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
				(dc.Table.TableName
				, "cltFinal"
				, this.SubcategoriesForReportingYear
				, "clt_id_final")
			{ Expression = "(SELECT clt.custom_name FROM " +
			      "custom_settlement_type clt" + 
				  " WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });
            
            dc = new System.Data.DataColumn("area", System.Type.GetType("System.Double"));
            dc.ReadOnly = true;
            ipccDataTable.Columns.Add(dc);
			
            dc = new System.Data.DataColumn("soc_ref", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);
			
            dc = new System.Data.DataColumn("time_period", System.Type.GetType("System.Int16"));
			dc.DefaultValue = 20;
            ipccDataTable.Columns.Add(dc);
			this.Parameters.Add(new TimeseriesParameter<short?, int>(
				dc, this.TimePeriod, ParameterType.Other));

            dc = new System.Data.DataColumn("factor_lu", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dc);
            
            dc = new System.Data.DataColumn("factor_mr", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dc);

            dc = new System.Data.DataColumn("factor_i", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dc);
            
            dc = new System.Data.DataColumn("factor_lu_prev", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dc);
			
            dc = new System.Data.DataColumn("factor_mr_prev", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dc);
			
            dc = new System.Data.DataColumn("factor_i_prev", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dc);
			
			dc = new System.Data.DataColumn("documentation", System.Type.GetType("System.String"));
			dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
		}
		
		/// <summary>
		/// Fills the DataTable with the Worksheet data
		/// </summary>
		/// <param name="ipccDataTable">ipccDataTable object</param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmd = "";

			ipccDataTable.Clear();
			try
			{
				var mng = Managers.MngLandType;
				LandType ltInitial = mng.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = mng.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);
				foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
				{
					foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
					{
						if (cltFinal.LandTypeCommonData.Managed)
						{
							if (cltFinal.LandTypeCommonData.SoilTypeId == 7)
							{
								// by definition, organic settlements do not change carbon stock;
								// remove from the worksheet table
                                LandTypeCommonData.DeleteTransition(
									"worksheet_3B5_4", cltInitial, cltFinal);
							}
							// remove from the worksheet table if it is excluded from the matrix,
							// e.g. forest => cropland
							else if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
							{
                                LandTypeCommonData.DeleteTransition(
									"worksheet_3B5_4", cltInitial, cltFinal);
							}
							// finally, process valid land use transitions
							else
							{
								this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
							}
						}
					}
				}

				// get the worksheet data from the database
				cmd = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                cmd += "a.time_period, a.documentation, b.area ";
				cmd += "FROM (worksheet_3B5_4 a ";
				cmd += "LEFT JOIN afolu_area_entry b ON (";
				cmd += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
				cmd += "b.country_code = a.country_code AND ";
				cmd += "b.land_type_custom_id_initial = a.clt_id_init AND ";
				cmd += "b.land_type_custom_id_final = a.clt_id_final AND ";
				cmd += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
				cmd += "b.land_type_id_final = " + ltFinal.Id.ToString() + ")) ";
				cmd += "WHERE ";
				cmd += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				cmd += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				cmd += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
				dbCmd.CommandText = cmd;

				CmdExecutor.executeReader
					(dbCmd, rd =>
					{
						// Custom land type 
						ICustomLandType cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
						CustomLandTypeSettlement cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeSettlement;
						if (cltInitial == null || cltFinal == null)
							return;

						DataRow dr = ipccDataTable.NewRow();
						dr["record_id"] = rd["record_id"];
						dr["LandTypeInit"] = ltInitial;
						dr["LandTypeFinal"] = ltFinal;
						dr["CustomLandTypeInit"] = cltInitial;
						dr["CustomLandTypeFinal"] = cltFinal;
						dr["area"] = rd["area"];
						dr["soc_ref"] = cltFinal.ReferenceCarbonStock;
						dr["time_period"] = rd["time_period"];
						dr["factor_lu"] = cltFinal.RelativeStockChangeFactorLandUse;
						dr["factor_mr"] = cltFinal.RelativeStockChangeFactorTillage;
						dr["factor_i"] = cltFinal.RelativeStockChangeFactorInput;
						dr["factor_lu_prev"] = cltInitial.RelativeStockChangeFactorLandUse;
						dr["factor_mr_prev"] = cltInitial.RelativeStockChangeFactorTillage;
						dr["factor_i_prev"] = cltInitial.RelativeStockChangeFactorInput;
						dr["documentation"] = rd["documentation"];
						ipccDataTable.Rows.Add(dr);
					});
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Add row to the database
		/// </summary>
		/// <param name="row">Row to be added</param>
		protected override void AddRow(DataRow row)
		{
            // The logic for adding the data to the database is defined in InitializeData method.
		}

		/// <summary>
		/// Modifies the database record for the specific data row
		/// </summary>
        /// <param name="row">Datarow</param>
		protected override void ModifyRow(DataRow row)
		{
			//create a DbCommand object
			string cmd = "";
			DbCommand dbCmd = CmdFactory.getDbCommand();

			cmd = "UPDATE worksheet_3B5_4 SET ";
			cmd += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
			cmd += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			cmd += "WHERE record_id = " + row["record_id"].ToString();
            dbCmd.CommandText = cmd;

			//execute the update command
			CmdExecutor.executeNonQuery(dbCmd);
		}

		/// <summary>
		/// Delete the specified row from the database
		/// </summary>
        /// <param name="row">Row to be deleted</param>
		protected override void DeleteRow(DataRow row)
		{
		}

		/// <summary>
		/// Initializes the EF table object - defines the columns with columnNames and types
		/// </summary>
		/// <param name="efTable">efTable table object</param>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			// not applicable
		}

		/// <summary>
		/// Fill the EFTable with the correct CRT-style data from the EF database 
		/// </summary>
		/// <param name="efTable">efTable table object</param>
        /// <param name="param"></param>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			// not applicable
		}

		/// <summary>
		/// Compute emissions for the worksheet.
		/// </summary>
		/// <param name="inventoryYear">Inventory year</param>
		/// <param name="ipccCodeList">List of of IPCC codes</param>
		/// <param name="gasId">Gas id (1 = CO2; 2 = CH4, etc.)</param>
		/// <returns></returns>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			// Support method for ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
			return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
		}

		/// <summary>
		/// Compute the CO2 emissions from the carbon stock changes for the given IPCC codes.
		/// Other gases give zero emissions.
		/// </summary>
		/// <param name="inventoryYear">Inventory year</param>
		/// <param name="ipccCodeList">List of of IPCC codes</param>
		/// <param name="gasId">Gas id (1 = CO2; 2 = CH4, etc.)</param>
		/// <param name="ipccCode96">The 1996 IPCC code</param>
		/// <returns></returns>
		private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
		{
			if (gasId != 1)
				return new Emission(gasId, 0d, "Gg");

			Emission emission = new Emission((short)1, 0d, "Gg");
			int inventoryId = 0;
			try
			{
				inventoryId = Inventory.GetIdByYear(inventoryYear);
			}
			catch (ArgumentOutOfRangeException)
			{
				return emission;
			}

			IList<CarbonStockData> carbonStockList;
			foreach (string ipccCode in ipccCodeList)
			{
				carbonStockList = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
				emission += CarbonStockData.ComputeEmissions(carbonStockList);
			}
			return emission;
		}

		#region TimeseriesComputer Member
        /// <summary>
        /// NOT USED -- retained for inheritance
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <param name="ipccCode"></param>
        /// <returns></returns>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			return null;
		}

        #endregion

        #region IUncertaintyAnalysis Member
        /// <summary>
        /// Fills activity data uncertainty limits with data for a given GHG source category/CRF reporting category
        /// </summary>
        /// <param name="adLimits">limits</param>
        /// <param name="param">uncertainty parameters</param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
			sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B5_1'";
			cmd.CommandText = sql;
            CmdExecutor.executeReader
                (cmd, data =>
				{
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
                });
		}

        /// <summary>
        /// Fills emission factor/multiple parameter uncertainty limits with data for a given emission factor/reflection factor/key parameter/scaling factor number
        /// </summary>
        /// <param name="efLimits">limits</param>
        /// <param name="param">uncertainty parameters</param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
			sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B5_1' AND ";
			sql += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = sql;
            CmdExecutor.executeReader
                (cmd, data =>
                {
                    efLimits.LowerLimit = (double)data["ef_u_lower"];
                    efLimits.UpperLimit = (double)data["ef_u_upper"];
                });
		}

        /// <summary>
        /// Saves activity data uncertainty limits for a given GHG source category/CRF reporting category to the database
        /// </summary>
        /// <param name="adLimits">limits</param>
        /// <param name="param">uncertainty parameters</param>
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
            sql += "worksheet = 'worksheet_3B5_1'";
			cmd.CommandText = sql;
			if(CmdExecutor.executeNonQuery(cmd) == 0)
			{
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
				sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B5_1', ";
				sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				cmd.CommandText = sql;
				CmdExecutor.executeNonQuery(cmd);
			}
		}

        /// <summary>
        /// Saves emission factor/multiple parameter uncertainty limits for a given emission factor/reflection factor/key parameter/scaling factor number to the database
        /// </summary>
        /// <param name="efLimits">limits</param>
        /// <param name="param">uncertainty parameters</param>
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
            sql += "worksheet = 'worksheet_3B5_1' AND ";
			sql += "gas_id = " + param.Gas.Id.ToString();
			cmd.CommandText = sql;
			if(CmdExecutor.executeNonQuery(cmd) == 0)
			{
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
				sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B5_1', ";
				sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				cmd.CommandText = sql;
				CmdExecutor.executeNonQuery(cmd);
			}
		}
        #endregion

        #region IWorksheetXml Member

        /// <summary>
        /// Fills XmlElement with worksheet's xlm data for the current inventory and given ipcc code
        /// </summary>
        /// <param name="xmlRootElement">The xml element</param>
        /// <param name="ipccCode">The ipcc code</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement;
			XmlElement xmlWorksheetElement;
			XmlElement xmlDataElement;
			DbCommand cmd = CmdFactory.getDbCommand();
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			string sql = "SELECT clt_id_init, clt_id_final, time_period, documentation ";
			sql += "FROM worksheet_3B5_4 WHERE ";
			sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
			sql += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = sql;

			CmdExecutor.executeReader
				(cmd, rd =>
				{
					xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
					xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B54");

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

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
					if(rd["time_period"] != System.DBNull.Value)
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
					else
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
					if(rd["documentation"] != System.DBNull.Value)
						xmlDataElement.InnerText = (string)rd["documentation"];
					else
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlRecordElement.AppendChild(xmlWorksheetElement);
					xmlRootElement.AppendChild(xmlRecordElement);
				});

		}

        /// <summary>
        /// Saves an xml record to the database for the given list of ipcccodes 
        /// a full list of ipccCodes is given to have some information about which 
        /// ipccCodes still exist in the current ipccTree. If an ipccCode
        /// does not exists in the IPCC Tree then no action is performed.
        /// </summary>
        /// <param name="xmlRecord">The xmlRecord</param>
        /// <param name="ipccList">The ipccList</param>
        /// <param name="handleIpccCode">The controlling delegate</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string ipccCode;
			string sql;
			string countryCode;
			xmlRecord.ReadToFollowing("countryCode");
			countryCode = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("ipccCode");
			ipccCode = xmlRecord.ReadString();
			//Look at only the ipccCodes that still exist in the current IPCC tree
			if (ipccList.Contains(ipccCode)) 
			{
				handleIpccCode(ipccCode);
                IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
                if (ipcc.LandTypeConversionDataEmpty)
					ipcc.FillLandTypeConversionData();
				int ltIdInit = ipcc.LandTypeIdInitial;
				string cltIdInit;
				string cltIdFinal;
				xmlRecord.ReadToFollowing("cltIdInit");
				cltIdInit = xmlRecord.ReadString();
				xmlRecord.ReadToFollowing("cltIdFinal");
				cltIdFinal = xmlRecord.ReadString();

				//get the land type manager
				var mng = Managers.MngLandType;

				string timePeriod;
				xmlRecord.ReadToFollowing("timePeriod");
				// check nil-attribute to find out if value is null (== "true" or DBNull.value) 
				if(xmlRecord.GetAttribute("xsi:nil") == "true")
					timePeriod = "NULL";
				else
				{
					short timePeriodValue;
					timePeriod = short.TryParse(xmlRecord.ReadString(), out timePeriodValue) ? timePeriodValue.ToString() : "NULL";
				}
				string documentation;
				xmlRecord.ReadToFollowing("documentation");
				if(xmlRecord.GetAttribute("xsi:nil") == "true")
					documentation = "NULL";
				else
					documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

				if (LandType.LandTypeImportIds[ltIdInit].ContainsKey(Convert.ToInt32(cltIdInit)) && LandType.LandTypeImportIds[5].ContainsKey(Convert.ToInt32(cltIdFinal)))
				{
					string sqlStr;
					sqlStr = "INSERT INTO worksheet_3B5_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sqlStr += "time_period, documentation) VALUES (";
                    sqlStr += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode + "', ";
                    sqlStr += LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)] + ", ";
                    sqlStr += LandType.LandTypeImportIds[5][Convert.ToInt32(cltIdFinal)] + ", ";
                    sqlStr += timePeriod + ", ";
                    sqlStr += documentation + ")";
					cmd.CommandText = sqlStr;
					CmdExecutor.executeNonQuery(cmd);
					this.InitializeData(countryCode, ipccCode, mng.GetItem(ltIdInit).GetCustomLandType((int)LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)]), mng.GetItem(5).GetCustomLandType((int)LandType.LandTypeImportIds[5][Convert.ToInt32(cltIdFinal)]));
				}
			}
		}

        /// <summary>
        /// Delete all records from the database for all land-use conversions for the iven inventory and ipccCode
        /// </summary>
        /// <param name="inventoryId">inventory id</param>
        /// <param name="ipccCode">ipccCode</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) 
		{
            DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			sql = "DELETE FROM worksheet_3B5_4 WHERE ";
			sql += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
			sql += "inventory_id = " + inventoryId.ToString() + " AND ";
			sql += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}
        #endregion 

        /// <summary>
        /// Adds the emission calculation to the analysis data table row
        /// </summary>
        /// <param name="year">year</param>
        /// <param name="row">row</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
        }

        /// <summary>
        /// Fills the uncertainty analysis data table with the correct worksheet data and
        /// calculations
        /// </summary>
        /// <param name="uaDataTable">uaDataTable</param>
        /// <param name="yearBase">Year current time series</param>
        /// <param name="yearT">Year T</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Not in use ...
        }

		#region ICarbonStockChange Member
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            //create a DbCommand object
            DbCommand dbCmd = CmdFactory.getDbCommand();

            //create sql command
            string sqlCmd = string.Empty;
            sqlCmd = "SELECT COUNT(*) FROM worksheet_3B5_4 WHERE ";
            sqlCmd += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlCmd += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            sqlCmd += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            sqlCmd += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sqlCmd += "clt_id_final = " + cltF.Id.ToString();
            dbCmd.CommandText = sqlCmd;

            //execute command
            int rowCount = (int)CmdExecutor.executeScalar(dbCmd);
            if (rowCount == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Adds any missing rows for a given land use transient to the database
        /// </summary>
        /// <param name="countryCode">The country code</param>
        /// <param name="ipccCode">The ipcccode</param>
        /// <param name="cltI">The LULUCF type for the inital year</param>
        /// <param name="cltF">The LULUCF type for the final year</param>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            //create a DbCommand object
            DbCommand dbCmd = CmdFactory.getDbCommand();

            //create sql Command
            string sqlCmd = string.Empty;

            //go through all inventories and intialize data if nessesary
            foreach (KeyValuePair<int, short> entry in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, entry.Key, ipccCode, cltI, cltF))
                {
                    sqlCmd = "INSERT INTO worksheet_3B5_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sqlCmd += "time_period, documentation) VALUES (";
                    sqlCmd += entry.Key + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
                    sqlCmd += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", 20, NULL)";
                    //execute command
                    dbCmd.CommandText = sqlCmd;
                    CmdExecutor.executeNonQuery(dbCmd);
                }
            }
        }

        /// <summary>
        /// Retrieves a list of carbonstock data that the worksheet for a given inventory, country code and ipccCode
        /// </summary>
        /// <param name="inventoryId">The inventory id</param>
        /// <param name="countryCode">The country code</param>
        /// <param name="ipccCode">The country code</param>
        /// <returns></returns>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Retrieves a list of carbonstock data that the worksheet for a given inventory, country code and ipccCode
        /// </summary>
        /// <param name="inventoryId">The inventory id</param>
        /// <param name="countryCode">The country code</param>
        /// <param name="ipccCode">The ipccCode 3.2.1.1 - 3.2.1.5</param>
        /// <param name="ipccCode96">The ipccCode 3.2.2.1 - 3.2.2.2</param>
        /// <returns></returns>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96) 
		{
			if (ipccCode96 == "5B" || ipccCode96 == "5E")
				return new List<CarbonStockData>();
			
			DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
			if (ipcc.LandTypeConversionDataEmpty)
				ipcc.FillLandTypeConversionData();

			sql = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
			sql += "FROM (worksheet_3B5_4 ws ";
			sql += "LEFT JOIN afolu_area_entry m ON (";
			sql += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
			sql += "m.country_code = ws.country_code AND ";
			sql += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
			sql += "m.land_type_id_final = 5 AND ";
			sql += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
			sql += "m.land_type_custom_id_final = ws.clt_id_final)) ";
			sql += "WHERE ";
			sql += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
			sql += "ws.country_code = '" + countryCode + "' AND ";
			sql += "ws.ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = sql;

			double carbonStock = 0;
			CmdExecutor.executeReader
				(cmd, rd =>
				{
					// Custom land type 
					ICustomLandType cltInitial = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
					ICustomLandType cltFinal = Managers.MngLandType.GetItem(5).GetCustomLandType((int)rd["clt_id_final"]);
					if (cltInitial == null || cltFinal == null)
						return;

					if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) == 0)
						return;

					carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0d) * (cltFinal.ReferenceCarbonStock * cltFinal.RelativeStockChangeFactorLandUse * cltFinal.RelativeStockChangeFactorTillage * cltFinal.RelativeStockChangeFactorInput - cltFinal.ReferenceCarbonStock * cltInitial.RelativeStockChangeFactorLandUse * cltInitial.RelativeStockChangeFactorTillage * cltInitial.RelativeStockChangeFactorInput) / Utilities.Convert2DoubleOrDefault(rd["time_period"], 0d);
				});

			return new List<CarbonStockData>() { new CarbonStockData(CarbonStockType.SoilsMineral, carbonStock, "t") };
        }

        #endregion

		#region Texts

		private string SubcategoriesForReportingYear
		{
			get { return getText(666); }
		}

		private string SOCRef
		{
			get { return string.Format("{0} {1}", getText(723), getText(711)); }
		}

		private string TimePeriod
		{
			get { return string.Format("{0} (yr)", getText(724)); }
		}

		private string FactorLUCur
		{
			get { return string.Format("{0} (-)", getText(725)); }
		}

		private string FactorMRCur
		{
			get { return string.Format("{0} (-)", getText(726)); }
		}

		private string FactorICur
		{
			get { return string.Format("{0} (-)", getText(727)); }
		}

		private string FactorLUPrev
		{
			get { return string.Format("{0} (-)", getText(728)); }
		}

		private string FactorMRPrev
		{
			get { return string.Format("{0} (-)", getText(729)); }
		}

		private string FactorIPrev
		{
			get { return string.Format("{0} (-)", getText(730)); }
		}

		#endregion

		/// <summary>
		/// Deletes the rows of the inventory; the next fill creates the valid transitions again.
		/// </summary>
		public void ResetData(Inventory inventory)
		{
			CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
				"DELETE FROM worksheet_3B5_4 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
				inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
		}
	}
}
