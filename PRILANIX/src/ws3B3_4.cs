using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX {

	/// <summary>
	/// Worksheet3B3_4 class - Worksheet for Category 3B3&#32;-&#32;Grassland
	/// </summary>
	internal class ws3B3_4 : AWorksheetExt, ICarbonStockChange {

		/// <constructor>
		/// ws3B3_4 constructor
		/// </constructor>
		public ws3B3_4(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) {}

		/// <summary>
		/// Method for initializing ws3B3_4 specific data
		/// </summary>
		/// <param name="inventory">current inventory</param>
		protected override void InitializeInventoryWorksheetData(Inventory inventory) {}

		/// <summary>
		/// Method for initializing ws3B3_4 specific uncertainty data
		/// </summary>
		/// <param name="inventory">current inventory</param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {}

		/// <summary>
		/// Method for initializing ws3B3_4 specific uncertainty data
		/// </summary>
		/// <param name="inventory">current inventory</param>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {}

		/// <summary>
		/// Method for copying the worksheet data between inventories
		/// </summary>
		/// <param name="sourceInventory">source inventory</param>
		/// <param name="targetInventory">target inventory</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			//Copy the worksheet data
			cmdText = "INSERT INTO worksheet_3B3_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			cmdText += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) ";
			// The target id is placed in the SELECT list, so each source row is copied under the
			// target inventory. record_id is not in the column list, so it is not copied.
			cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			cmdText += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
			cmdText += "FROM worksheet_3B3_4 WHERE ";
			// Every row of the source inventory is copied, for all country and IPCC codes.
			cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
			dbCmd.CommandText = cmdText;
			CmdExecutor.executeNonQuery(dbCmd);
		}

		/// <summary>
		/// Initializes the ipccDataTable
		/// </summary>
		/// <param name="ipccDataTable">IPCC data table</param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn col = null;

			// Conversion data must be loaded before LandTypeIdInitial chooses the lookup table in
			// the cltInit expression.
			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty) {
				ShrItems.IpccCategory.FillLandTypeConversionData();
			}
			// The row identifier and Parameters are rebuilt on each call, so initializing again
			// does not add duplicate parameters.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			Parameters.Clear();

			//Add worksheet record id
			col = new DataColumn("record_id", typeof(int));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			//Add "LandTypeInit" column
			col = new DataColumn("LandTypeInit", typeof(LandType));
			col.ReadOnly = true;
			ipccDataTable.Columns.Add(col);

			//Add "CustomLandTypeInit" column
			col = new DataColumn("CustomLandTypeInit", typeof(ICustomLandType));
			col.ReadOnly = true;
			ipccDataTable.Columns.Add(col);

			//Add "cltInit" column
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
				col.Table.TableName,
				"cltInit",
				SubcategoriesForReportingYear,
				"clt_id_init"
				){
					Expression = "(SELECT "
						+ "clt.custom_name "
						+ "FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt "
						+ "WHERE clt.ID = " 
						+ ipccDataTable.TableName + ".clt_id_init)"
				}
			);

			//Add "LandTypeFinal" column
			col = new DataColumn("LandTypeFinal", typeof(LandType));
			col.ReadOnly = true;
			ipccDataTable.Columns.Add(col);

			//Add "CustomLandTypeFinal" column
			col = new DataColumn("CustomLandTypeFinal", typeof(ICustomLandType));
			col.ReadOnly = true;
			ipccDataTable.Columns.Add(col);

			//Add "cltFinal" column
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
				col.Table.TableName,
				"cltFinal",
				SubcategoriesForReportingYear,
				"clt_id_final"
				) {
					Expression = "(SELECT "
						+ "clt.custom_name "
						+ "FROM custom_grassland_type clt "
						+ "WHERE clt.ID = "
						+ ipccDataTable.TableName + ".clt_id_final)"
				}
			);

			//Add "vegetation" column
			col = new DataColumn("vegetation", typeof(string));
			col.ReadOnly = true;
			ipccDataTable.Columns.Add(col);
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(col, VegetationType));

			//Add "area" column
			col = new DataColumn("area", typeof(double));
			col.ReadOnly = true;
			ipccDataTable.Columns.Add(col);

			//Add "dead_wood_old" column
			col = new DataColumn("dead_wood_old", typeof(double));
			// dead_wood_old defaults to 0. dead_wood_new below has no default, so a new row leaves
			// it empty.
			col.DefaultValue = (double)0;
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?, int>(col, DeadWoodOld, ParameterType.ActivityData));

			//Add "dead_wood_new" column
			col = new DataColumn("dead_wood_new", typeof(double));
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<double?, int>(col, DeadWoodNew, ParameterType.ActivityData));

			//Add "time_period" column		
			col = new DataColumn("time_period", typeof(Int16));
			// The default time period is 20 years, while rows created by InitializeData start at
			// 1.
			col.DefaultValue = (Int16)20;
			ipccDataTable.Columns.Add(col);
			Parameters.Add(new TimeseriesParameter<Int16?, int>(col, TimePeriod, ParameterType.Other));

			//Add "documentation" column
			col = new DataColumn("documentation", typeof(string));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);
		}

		/// <summary>
		/// Populate the ipccDataTable with the appropriate data
		/// </summary>
		/// <param name="ipccDataTable">IPCC data table</param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = "";

			ipccDataTable.Clear();

			try {

				LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

				//Initialize row data for each possible transition combination
				foreach (ICustomLandType cltI in ltInitial.ListCustomLandType) {
					foreach (ICustomLandType cltF in ltFinal.ListCustomLandType) {
						if (cltF.LandTypeCommonData.Managed) {
							if (!LandTypeCommonData.IsTransissionValid(cltI, cltF)) {
								LandTypeCommonData.DeleteTransition(
									"worksheet_3B3_4",
									cltI,
									cltF
								);
							} else {
								this.InitializeData(
									ShrItems.Country.Code,
									ShrItems.IpccCategory.IpccCode,
									cltI,
									cltF
								);
							}
						}
					}
				} 

				//Get the list of worksheets
				cmdText = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, a.dead_wood_new, ";
				cmdText += "a.dead_wood_old, a.time_period, a.documentation, b.area_change AS area ";	
				// The LEFT JOIN keeps worksheet rows that have no matching annual area row; their
				// area comes back as DBNull.
				cmdText += "FROM worksheet_3B3_4 a LEFT JOIN afolu_annual_area b ON (";
				cmdText += "b.inventory_id = a.inventory_id AND ";
				cmdText += "b.country_code = a.country_code AND ";
				cmdText += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
				cmdText += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
				cmdText += "b.land_type_custom_id_initial = a.clt_id_init AND ";
				cmdText += "b.land_type_custom_id_final = a.clt_id_final) ";
				cmdText += "WHERE ";
				cmdText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				cmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				cmdText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
				cmdText += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";
				dbCmd.CommandText = cmdText;
				CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd) {
					CustomLandTypeForest cltForest = null;
					// Only land type id 1 is looked up as CustomLandTypeForest. For any other
					// initial type, cltForest stays null and dead_wood_old comes from the
					// database.
					if (ltInitial.Id == 1) {
						cltForest = ltInitial.GetCustomLandType(((int)rd["clt_id_init"])) as CustomLandTypeForest;
					}
					DataRow row = ipccDataTable.NewRow();
					row["record_id"] = rd["record_id"];
					row["LandTypeInit"] = ltInitial;
					row["LandTypeFinal"] = ltFinal;
					row["CustomLandTypeInit"] = ltInitial.GetCustomLandType(((int)rd["clt_id_init"]));
					row["CustomLandTypeFinal"] = ltFinal.GetCustomLandType(((int)rd["clt_id_final"]));
					row["vegetation"] = rd["vegetation"];
					row["area"] = rd["area"];
					row["dead_wood_new"] = rd["dead_wood_new"];
					// Lower-casing makes the match independent of case, so the 'Litter' rows
					// inserted by InitializeData are found.
					if (Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter" &&
							cltForest != null) {
						//The value for 'Litter' is taken from CustomLandType
						row["dead_wood_old"] = cltForest.Litter;
					} else {
						row["dead_wood_old"] = rd["dead_wood_old"];
					}
					row["time_period"] = rd["time_period"];
					row["documentation"] = rd["documentation"];
					ipccDataTable.Rows.Add(row);
				});

			} catch (Exception exc) {
				throw exc;
			}
		}

		/// <summary>
		/// Add a record for the datatable in the database
		/// </summary>
		/// <param name="row">Datatable row to be added</param>
		protected override void AddRow(DataRow row) {}

		/// <summary>
		/// Update a record for the datatable in the database
		/// </summary>
		/// <param name="row">Datatable row to be modified</param>
		protected override void ModifyRow(DataRow row) {
			string cmdText = "";
			DbCommand dbCmd = CmdFactory.getDbCommand();

			// Only the editable columns are written, and the row is found by record_id alone.
			cmdText = "UPDATE worksheet_3B3_4 SET ";
			cmdText += "dead_wood_new = " + Utilities.FormatNumberToQueryValue(row["dead_wood_new"]) + ", ";
			cmdText += "dead_wood_old = " + Utilities.FormatNumberToQueryValue(row["dead_wood_old"]) + ", ";
			cmdText += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
			cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			cmdText += "WHERE record_id = " + row["record_id"].ToString();

			dbCmd.CommandText = cmdText;
			CmdExecutor.executeNonQuery(dbCmd);
		}

		/// <summary>
		/// Delete a record for the datatable in the database
		/// </summary>
		/// <param name="row">Datatable row to be deleted</param>
		protected override void DeleteRow(DataRow row) {}

		/// <summary>
		/// Initializes the efTable
		/// </summary>
		/// <param name="efTable">Emission Factor data table</param>
		public override void InitializeEFTable(IpccEfTable efTable) {}

		/// <summary>
		/// Populate the efTable with the appropriate data
		/// </summary>
		/// <param name="efTable">Emission Factor data table</param>
		/// <param name="country">Country parameter</param>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) {}

		/// <summary>
		/// Methos that gets the balance emissions
		/// </summary>
		/// <param name="inventoryYear">year of the inventory</param>
		/// <param name="ipccCodeList">IPCC code list of the ipcc category that should be associated with the emissions</param>
		/// <param name="gasId">Gas Id</param>
		/// <returns>Emissions for the specified year calculated from data in this worksheet</returns>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
			// Passing an empty 1996 code applies none of the 5B, 5D or 5E exclusions.
			return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
		}

		/// <summary>
		/// Methos that gets the non-balance emissions
		/// </summary>
		/// <param name="inventoryYear">year of the inventory</param>
		/// <param name="ipccCodeList">IPCC code list of the ipcc category that should be associated with the emissions</param>
		/// <param name="gasId">Gas id for which the emissions should be calculated</param>
		/// <param name="ipccCode96">IPCC code for 1996 Guidelines</param>
		/// <returns>Emissions for the specified year calculated from data in this worksheet</returns>
		private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96) {
			// Only gas id 1 is computed. Any other gas gets a zero emission under its own gas id.
			if (gasId != 1) {
				//Works only for CO2
				return new Emission(gasId, (double)0, "Gg");
			}
			Emission em = (new Emission((short)1, 0, "Gg"));
			int inventoryId = 0;
			try {
				// A year with no inventory raises ArgumentOutOfRangeException, and the zero
				// emission is returned instead.
				inventoryId = Inventory.GetIdByYear(inventoryYear);
			} catch (ArgumentOutOfRangeException) {
				return em;
			}
			IList<CarbonStockData> outputData;
			foreach (string ipccCode in ipccCodeList) {
				outputData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
				em += CarbonStockData.ComputeEmissions(outputData);
			}
			return em;
		}

		/// <summary>
		/// Methos that gets the reported activity data
		/// </summary>
		/// <param name="inventoryYear">year of the inventory</param>
		/// <param name="ipccCode">IPCC code</param>
		/// <returns>List of Activity objects calculated from data in this worksheet</returns>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode) {
			return null;
		}

		/// <summary>
		/// Fills AdUncertaintyLimits object with values from the db
		/// </summary>
		/// <param name="adLimits">AdUncertaintyLimits object</param>
		/// <param name="country">CrateUncertaintyParamsd object</param>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;
			cmdText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B3_1'";
			dbCmd.CommandText = cmdText;
			// If no row matches, the limits keep their incoming values. If several rows match, the
			// last one read wins. A DBNull in either column makes the cast throw.
			CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data) {
				adLimits.LowerLimit = (double)data["ad_u_lower"];
				adLimits.UpperLimit = (double)data["ad_u_upper"];
			});
		}

		/// <summary>
		/// Fills AdUncertaintyLimits object with values from the db
		/// </summary>
		/// <param name="adLimits">AdUncertaintyLimits object</param>
		/// <param name="country">CrateUncertaintyParamsd object</param>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;
			cmdText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B3_1' AND ";
			cmdText += "gas_id = " + param.Gas.Id.ToString();
			dbCmd.CommandText = cmdText;
			// Same rules as the activity data limits: no match leaves the limits unchanged, and
			// the last matching row wins.
			CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data) {
				efLimits.LowerLimit = (double)data["ef_u_lower"];
				efLimits.UpperLimit = (double)data["ef_u_upper"];
			});
		}

		/// <summary>
		/// Saves AdUncertaintyLimits object value to the database
		/// </summary>
		/// <param name="adLimits">AdUncertaintyLimits object</param>
		/// <param name="country">CrateUncertaintyParamsd object</param>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			//UPDATE the the values of the ReportUncertaintyAdExt
			cmdText = "UPDATE uncertainty_ad_ext SET ";
			cmdText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			cmdText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			cmdText += "WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B3_1'";
			dbCmd.CommandText = cmdText;

			//If UPDATE query was unsuccessful ExecuteNunQuery will return 0 rows affected, then INSERT
			if (CmdExecutor.executeNonQuery(dbCmd) == 0) {
				cmdText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				cmdText += "'" + ShrItems.Country.Code + "', ";
				cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				cmdText += "'" + param.IpccCategory.IpccCode + "', ";
				cmdText += "'worksheet_3B3_1', ";
				cmdText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				cmdText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				dbCmd.CommandText = cmdText;
				CmdExecutor.executeNonQuery(dbCmd);
			}
		}

		/// <summary>
		/// Saves AdUncertaintyLimits object value to the database
		/// </summary>
		/// <param name="adLimits">AdUncertaintyLimits object</param>
		/// <param name="country">CrateUncertaintyParamsd object</param>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			//UPDATE the the values of the ReportUncertaintyAdExt
			cmdText = "UPDATE uncertainty_ef_ext SET ";
			cmdText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			cmdText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			cmdText += "WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B3_1' AND ";
			cmdText += "gas_id = " + param.Gas.Id.ToString();
			dbCmd.CommandText = cmdText;

			//If UPDATE query was unsuccessful ExecuteNunQuery will return 0 rows affected, then INSERT
			if (CmdExecutor.executeNonQuery(dbCmd) == 0) {
				cmdText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				cmdText += "'" + ShrItems.Country.Code + "', ";
				cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				cmdText += "'" + param.IpccCategory.IpccCode + "', ";
				cmdText += "'worksheet_3B3_1', ";
				cmdText += param.Gas.Id.ToString() + ", ";
				cmdText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				cmdText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				dbCmd.CommandText = cmdText;
				CmdExecutor.executeNonQuery(dbCmd);
			}
		}

		/// <summary>
		/// Fill an debug xml node with worksheet specific data
		/// </summary>
		/// <param name="xmlRootElement">xml record element</param>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string cmdText = "SELECT clt_id_init, clt_id_final, vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
			cmdText += "FROM worksheet_3B3_4 WHERE ";
			cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "ipcc_code = '" + ipccCode + "'";
			dbCmd.CommandText = cmdText;
			CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd) {
				XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B34");
				XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
				// The country code is taken from the current country, which the query already
				// filters on, not from the stored row.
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
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("deadWoodNew");
				// A DBNull value is written as an empty element with nil="true" in the
				// XMLSchema-instance namespace. This marks null as distinct from an empty string.
				if (rd["dead_wood_new"] != DBNull.Value) {
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_new"]);
				} else {
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("deadWoodOld");
				if (rd["dead_wood_old"] != DBNull.Value) {
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_old"]);
				} else {
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
				if (rd["time_period"] != DBNull.Value) {
					xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
				} else {
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != DBNull.Value) {
					xmlDataElement.InnerText = (string)rd["documentation"];
				} else {
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);
				xmlRecordElement.AppendChild(xmlElement);
				xmlRootElement.AppendChild(xmlRecordElement);
			});
		}

		/// <summary>
		/// Save an XML record 
		/// </summary>
		/// <param name="xmlRecord">an XML reader for the worksheet data</param>
		/// <param name="ipccList">list with the codes for which the inccormation should be saved</param>
		/// <param name="handleIpccCode">method that is executed when an ipcc code is detected</param>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
			DbCommand dbCmd = CmdFactory.getDbCommand();

			// Elements are read with ReadToFollowing in the order FillXmlWorksheetData writes
			// them. If either side is reordered, later reads skip past or miss elements.
			xmlRecord.ReadToFollowing("countryCode");
			string cmdText;
			// Single quotes are doubled so the value can sit inside an SQL string literal.
			string countryCode = xmlRecord.ReadString().Replace("'", "''");
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
			// Records for codes outside ipccList are dropped before handleIpccCode runs.
			if (!ipccList.Contains(ipccCode)) {
				return;
			}

			handleIpccCode(ipccCode);

			IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
			// Conversion data must be loaded before LandTypeIdInitial is read below.
			if (ipccCategory.LandTypeConversionDataEmpty) {
				ipccCategory.FillLandTypeConversionData();
			}
			int landTypeId = ipccCategory.LandTypeIdInitial;
			xmlRecord.ReadToFollowing("cltIdInit");
			string cltIdInit = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("cltIdFinal");
			string cltIdFinal = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("vegetation");
			string vegetation = @"'" + xmlRecord.ReadString().Replace("'", "''") + @"'";
			xmlRecord.ReadToFollowing("deadWoodNew");
			string deadWoodNew;
			// An element marked nil is stored as NULL rather than parsed.
			if (xmlRecord.GetAttribute("xsi:nil") == "true") {
				deadWoodNew = "NULL";
			} else {
				// A value that does not parse becomes NULL instead of failing the import.
				deadWoodNew = ToQueryNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("deadWoodOld");
			string deadWoodOld;
			if (xmlRecord.GetAttribute("xsi:nil") == "true") {
				deadWoodOld = "NULL";
			} else {
				deadWoodOld = ToQueryNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("timePeriod");
			string timePeriod;
			if (xmlRecord.GetAttribute("xsi:nil") == "true") {
				timePeriod = "NULL";
			} else {
				timePeriod = ToQueryNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("documentation");
			string documenation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true") {
				documenation = "NULL";
			} else {
				documenation = @"'" + xmlRecord.ReadString().Replace("'", "''") + @"'";
			}
			// Imported custom ids are mapped to local ids through LandTypeImportIds. The initial
			// id is mapped under the category's initial land type and the final id under land type
			// 3. If either has no mapping, the record is skipped with no error. Convert.ToInt32
			// throws on a non-numeric id.
			if (LandType.LandTypeImportIds[landTypeId].ContainsKey(Convert.ToInt32(cltIdInit)) &&
					LandType.LandTypeImportIds[3].ContainsKey(Convert.ToInt32(cltIdFinal))) {
				cmdText = "INSERT INTO worksheet_3B3_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
				cmdText += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
				cmdText += "" + ShrItems.CurrentInventory.InventoryId.ToString() + ", '";
				cmdText += countryCode + "', '";
				cmdText += ipccCode + "', ";
				cmdText += LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(cltIdInit)] + ", ";
				cmdText += LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)] + ", ";
				cmdText += vegetation + ", "+ deadWoodNew + ", " + deadWoodOld + ", " + timePeriod + ", ";
				cmdText += documenation + ")";
				dbCmd.CommandText = cmdText;
				CmdExecutor.executeNonQuery(dbCmd);
				//check if initial and final scenarios are matching
				this.InitializeData(
					countryCode,
					ipccCode,
					Managers.MngLandType.GetItem(landTypeId).GetCustomLandType(LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(cltIdInit)]),
					Managers.MngLandType.GetItem(3).GetCustomLandType(LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)])
				);
			}
		}

		/// <summary>
		/// Formats an imported number as a culture invariant query value
		/// </summary>
		/// <param name="value">imported value</param>
		/// <returns>query value, NULL if the value is not a number</returns>
		private static string ToQueryNumber(string value) {
			double number;
			// The value is parsed with the invariant culture and written with "R" so it
			// round-trips exactly. For example, "0.25" gives "0.25". "1,5" fails to parse, because
			// NumberStyles.Float does not allow thousands separators, and gives NULL.
			if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
				return "NULL";
			}
			return number.ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Clears the worksheet database table for the given inventory,
		/// country and ipcc Code parameters.
		/// </summary>
		/// <param name="inventoryId">Inventory Id</param>
		/// <param name="ipccCode">IPCC Code</param>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			cmdText = "DELETE FROM worksheet_3B3_4 WHERE ";
			// Only rows with the import country code are deleted; rows of other countries stay.
			cmdText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
			cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + ipccCode + "'";
			dbCmd.CommandText = cmdText;
			CmdExecutor.executeNonQuery(dbCmd);
		}

		/// <summary>
		/// Adds emissions to the row
		/// </summary>
		/// <param name="row">Data row to be modified</param>
		/// <param name="year">Inventory reporting year</param>
		/// <param name="ipccAggList">List of aggregated IPCC Codes</param>
		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
			// This adds to the value already in em_co2, so the column must hold a double before
			// the call. A DBNull there makes the cast throw.
			row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
		}

		/// <summary>
		/// Fills a UncertaintyAnalysisDataTable with the data needed for the Analysis Report
		/// </summary>
		/// <param name="uaDataTable">uaDataTable</param>
		/// <param name="yearBase">Base year</param>
		/// <param name="yearT">Year T</param>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {}

		/// <summary>
		/// Method that checkes if the worksheet data is initialized
		/// </summary>
		/// <param name="inventoryId">Current inventory's Id</param>
		/// <param name="ipccCode">IPCC Code</param>
		/// <param name="cltI">Init custom land type</param>
		/// <param name="cltF">Final custom land type</param>
		/// <returns>wether data is initialized</returns>
		public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF) {
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			// The count ignores vegetation; a count above zero means the pair is initialized.
			cmdText = "SELECT COUNT(*) FROM worksheet_3B3_4 WHERE ";
			cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
			cmdText += "country_code = '" + countryCode + "' AND ";
			cmdText += "ipcc_code = '" + ipccCode + "' AND ";
			cmdText += "clt_id_init = " + cltI.Id.ToString() + " AND ";
			cmdText += "clt_id_final = " + cltF.Id.ToString();
			dbCmd.CommandText = cmdText;
			if ((int)CmdExecutor.executeScalar(dbCmd) == 0) {
				return false;
			} else {
				return true;
			}
		}

		/// <summary>
		/// Method that initializes the worksheet xml data
		/// </summary>
		/// <param name="ipccCode">IPCC Code</param>
		/// <param name="cltI">Init custom land type</param>
		/// <param name="cltF">Final custom land type</param>
		public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF) {
			// For each existing inventory year that has no row for this pair, two rows are
			// inserted: Deadwood and Litter. Each starts with dead_wood_new 0, dead_wood_old NULL
			// and time_period 1.
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			foreach (KeyValuePair<int, short> yearKeyValue in Inventory.GetExistingInventoryYears()) {
				// Any existing row for the pair counts as initialized, whatever its vegetation. If
				// only one of the two rows exists, the missing one is not added again.
				if (!this.DataInitialized(countryCode, yearKeyValue.Key, ipccCode, cltI, cltF)) {
					//Initialize 'Deadwood'
					cmdText = "INSERT INTO worksheet_3B3_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					cmdText += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
					cmdText += "" + yearKeyValue.Key.ToString() + ", '";
					cmdText += countryCode + "', '";
					cmdText += ipccCode + "', ";
					cmdText += cltI.Id.ToString() + ", ";
					cmdText += cltF.Id.ToString() + ", ";
					// New rows get a time period of 1, not the 20 that the grid column uses as its
					// default.
					cmdText += "'Deadwood', 0, NULL, 1, NULL)";
					dbCmd.CommandText = cmdText;
					CmdExecutor.executeNonQuery(dbCmd);
					//Initialize 'Litter'
					cmdText = "INSERT INTO worksheet_3B3_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					cmdText += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
					cmdText += "" + yearKeyValue.Key.ToString() + ", '";
					cmdText += countryCode + "', '";
					cmdText += ipccCode + "', ";
					cmdText += cltI.Id.ToString() + ", ";
					cmdText += cltF.Id.ToString() + ", ";
					cmdText += "'Litter', 0, NULL, 1, NULL)";
					dbCmd.CommandText = cmdText;
					CmdExecutor.executeNonQuery(dbCmd);
				}
			}
		}

		/// <summary>
		/// When the initial land type is 1, the Litter dead_wood_old cell takes the Litter value of
		/// the custom land type and is made read-only. It is made read-only even when the custom
		/// type is not a CustomLandTypeForest, and then it keeps the stored value.
		/// </summary>
		protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd) {
			//Set dead wood old from the custom land type for Forest land
			if (ShrItems.IpccCategory.LandTypeIdInitial == 1 &&
					tsCell.Parameter.DbColumnName == "dead_wood_old" &&
					Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter") {
				CustomLandTypeForest cltForest = Managers.MngLandType.GetItem(1).GetCustomLandType(((int)rd["clt_id_init"])) as CustomLandTypeForest;
				if (cltForest != null) {
					tsCell.Value = cltForest.Litter;
				}
				tsCell.IsEditable = false;
			}
		}

		/// <summary>
		/// Method that returns the carbon stock data for a specific category
		/// </summary>
		/// <param name="inventoryId">Current inventory's Id</param>
		/// <param name="countryCode">Country code</param>
		/// <param name="ipccCode">IPCC Code</param>
		/// <returns>Carbon Stock data</returns>
		public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode) {
			return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
		}

		/// <summary>
		/// Method that returns the carbon stock data for a specific category
		/// </summary>
		/// <param name="inventoryId">Current inventory's Id</param>
		/// <param name="countryCode">Country code</param>
		/// <param name="ipccCode">IPCC Code</param>
		/// <param name="ipccCode96">IPCC Code in the 1996 Guidelines</param>
		/// <returns>Carbon Stock data</returns>
		private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96) {
			//4/CP.15 decision related to new/alternative categories that are approved
			//to be reported in CRF, but are currently not defined in 2006 IPCC GL.
			//"5D"	Other (please specify)	5.D	Recommended under 5.La for current activities
			//under the 1998 GPG-LULUCF, we report currently decision as U (not occurring) since no activities occurring in CRF tables
			if (ipccCode96 == "5D") {
				return new System.Collections.Generic.List<CarbonStockData>();
			}

			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
			if (ipcc.LandTypeConversionDataEmpty) {
				ipcc.FillLandTypeConversionData();
			}

			cmdText = "SELECT m.area_change as area, ws.dead_wood_new, ws.dead_wood_old, ws.time_period, ws.clt_id_init, ws.vegetation ";
			cmdText += "FROM (worksheet_3B3_4 ws ";
			cmdText += "LEFT JOIN afolu_annual_area m ON (";
			cmdText += "m.inventory_id = ws.inventory_id AND ";
			cmdText += "m.country_code = ws.country_code AND ";
			cmdText += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
			// The final land type is fixed to 3 here, the same id SaveXmlRecord uses to map final
			// custom types.
			cmdText += "m.land_type_id_final = 3 AND ";
			cmdText += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
			cmdText += "m.land_type_custom_id_final = ws.clt_id_final)) ";
			cmdText += "WHERE ";
			cmdText += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
			cmdText += "ws.country_code = '" + countryCode + "' AND ";
			cmdText += "ws.ipcc_code = '" + ipccCode + "'";
			dbCmd.CommandText = cmdText;

			double carbonStock = 0;
			CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd) {
				ICustomLandType cltI = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
				CustomLandTypeForest cltiF = cltI as CustomLandTypeForest;
				// With a 1996 code, rows whose initial type is FL are dropped for 5E, and all
				// other rows are dropped for 5B. An empty code filters nothing.
				if (cltI.LandTypeCommonData.LandType.Abbr == "FL") {
					switch (ipccCode96) {
						//Exclude Forest Remaining Forest
						case "5E":
							return;
					}
				} else {
					switch (ipccCode96) {
						//Exclude categories that not involve Forest Land
						case "5B":
							return;
					}
				}
				double DOM = 0;
				// A zero or missing time period leaves DOM at 0. Such rows add nothing, and the
				// division below never sees a zero divisor.
				if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) != 0) {
					// For Litter rows whose initial type is a CustomLandTypeForest, the stored
					// dead_wood_old is ignored and the custom land type's Litter value is used
					// instead. The grid shows the same value.
					double deadWoodOld = Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter" && cltiF != null ?
						cltiF.Litter : Utilities.Convert2DoubleOrDefault(rd["dead_wood_old"], 0);
					// DOM is the yearly change in dead organic matter per unit area: (new − old) /
					// time period. For example, new 10, old 4 and period 20 give 0.3. With an area
					// of 50, this row adds 15 to carbonStock.
					DOM = (Utilities.Convert2DoubleOrDefault(rd["dead_wood_new"], 0) - deadWoodOld)
						 / ((Int16)rd["time_period"]);
				}
				//Get the carbon stock for DOM
				carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0) * DOM;
			});
			// The result always holds exactly one DOM entry. It is 0 when no row matched or every
			// row was skipped.
			return new System.Collections.Generic.List<CarbonStockData>() {
				new CarbonStockData(
					 CarbonStockType.DOM,
					 carbonStock,
					 "t"
				)
			};
		}

		private string SubcategoriesForReportingYear {
			get { return this.getText(666); }
		}

		private string VegetationType {
			get { return this.getText(636); }
		}

		private string DeadWoodNew {
			get { return string.Format("{0} {1}", this.getText(710), this.getText(711)); }
		}

		private string DeadWoodOld {
			get { return string.Format("{0} {1}", this.getText(712), this.getText(711)); }
		}

		/// <summary>
		/// The "(yr)" suffix gives the unit of time_period, the divisor used in GetCarbonStockData.
		/// </summary>
		private string TimePeriod {
			get { return string.Format("{0} (yr)", this.getText(713)); }
		}
	}
}
