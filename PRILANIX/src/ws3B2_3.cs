/*
 * Keeps one row per inventory for each pair of custom land types (an initial one and a final one),
 * holding an area and documentation, and turns those areas into a CO2 figure. FillWorksheetData
 * checks every initial and final pair against the shared category in ShrItems. It deletes rows for
 * pairs that fail the checks and adds empty rows for valid pairs in every existing inventory
 * through InitializeData. It then loads the rows, each joined with its matching area entry as an
 * upper bound. Grid edits write back only area and documentation. Emissions are the sum of each
 * row's area times its final custom land type's annual emission factor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Infragistics.Excel;

namespace PRILANIX
{
	/// <summary>
	/// Worksheet handler for the worksheet_3B2_3 table. It also reports carbon stock data through
	/// GetCarbonStockData.
	/// </summary>
	internal class ws3B2_3 : AWorksheetExt, ICarbonStockChange
	{

		public ws3B2_3(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{ }

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// No rows are created here; rows with empty area and documentation come from
			// InitializeData when the worksheet is filled or a record is imported.
			return;
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			return;
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			return;
		}

		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Duplicates every source inventory row into the target inventory with INSERT ...
			// SELECT. Only the inventory id is replaced. record_id is left out of the column list.
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;
			query = "INSERT INTO worksheet_3B2_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "area, documentation) ";
			query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "area, documentation ";
			query += "FROM worksheet_3B2_3 WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString();

			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);
		}

		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{

			// Rows and columns are both cleared, so each call rebuilds the schema from nothing
			// instead of adding to an earlier one.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn column = null;

			// Loads the land type conversion data before LandTypeIdInitial is read further down.
			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				ShrItems.IpccCategory.FillLandTypeConversionData();
			}

			// The row identifier and the parameter list are replaced on each call, so repeated
			// initialization does not pile up duplicate parameters.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			Parameters.Clear();

			// Id
			column = new DataColumn("record_id", typeof(Int32));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

			// Initial type 
			column = new DataColumn("LandTypeInit", typeof(LandType));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);
			column = new DataColumn("CustomLandTypeInit", typeof(ICustomLandType));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			// Identifies a row by the custom name of its initial type. The correlated subquery
			// looks the name up in the table of the category's initial land type, matched on
			// clt_id_init.
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
			{
				Expression = "(SELECT clt.custom_name" +
				" FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt" +
				" WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
			});

			// Final type
			column = new DataColumn("LandTypeFinal", typeof(LandType));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);
			column = new DataColumn("CustomLandTypeFinal", typeof(ICustomLandType));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			// The final type's name always comes from custom_cropland_type, which fits the
			// CustomLandTypeCropland casts used when rows are read.
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
			{
				Expression = "(SELECT clt.custom_name" +
				" FROM custom_cropland_type clt" +
				" WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
			});

			// Area
			column = new DataColumn("area", typeof(double));
			ipccDataTable.Columns.Add(column);
			// Only area is registered as an activity data time series. area_max and ef_value are
			// display values computed in FillWorksheetData and are never written back.
			Parameters.Add(new TimeseriesParameter<double?, int>(column, Area, ParameterType.ActivityData));

			// Area max
			column = new DataColumn("area_max", typeof(double));
			// Holds the matching area entry for the inventory year, or 0 when there is none.
			ipccDataTable.Columns.Add(column);
			// EF
			column = new DataColumn("ef_value", typeof(double));
			ipccDataTable.Columns.Add(column);

			// documentation
			column = new DataColumn("documentation", typeof(string));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

		}


		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = "";


			ipccDataTable.Clear();
			try
			{

				LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

				// Checks every initial × final custom type pair. For example, 3 initial and 2
				// managed final types give 6 checks. Unmanaged final types are left untouched.
				foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
				{
					foreach (ICustomLandType cltF in ltFinal.ListCustomLandType)
					{
						if (cltF.LandTypeCommonData.Managed)
						{
							// For a final type whose soil type id is not 7, DeleteInvalidRecords
							// removes all of its rows for the current country and category, in
							// every inventory. The pair is not checked further.
							if (cltF.LandTypeCommonData.SoilTypeId != 7)
							{
								DeleteInvalidRecords(cltF);
							}
							else if (!LandTypeCommonData.IsTransissionValid(cltI, cltF))
							{
								// Delete records if they exist since it's not a valid transition
								LandTypeCommonData.DeleteTransition("worksheet_3B2_3", cltI, cltF);
							}
							else
							{
								// A valid pair gets an empty row in each existing inventory that
								// lacks one. Existing rows are kept.
								InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltI, cltF);
							}
						}
					}
				}



				// The LEFT JOIN keeps worksheet rows that have no area entry; their null area_max
				// is turned into 0 below. The join also matches the year, the country and both
				// land type ids.
				query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area, ";
				query += "a.documentation, b.area as area_max ";
				query += "FROM worksheet_3B2_3 a ";
				query += "LEFT JOIN afolu_area_entry b ON (";
				query += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
				query += "b.country_code = a.country_code AND ";
				query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
				query += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
				query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
				query += "b.land_type_custom_id_final = a.clt_id_final) ";
				query += "WHERE ";
				query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

				command.CommandText = query;

				CmdExecutor.executeReader(command, delegate(IDataRecord rd)
				{
					// Rows whose final type does not resolve to a cropland custom type are skipped
					// and never shown.
					CustomLandTypeCropland cltF = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeCropland;

					if (cltF == null)
					{
						return;
					}

					DataRow dataRow = ipccDataTable.NewRow();

					dataRow["record_id"] = rd["record_id"];
					dataRow["LandTypeInit"] = ltInitial;
					dataRow["LandTypeFinal"] = ltFinal;
					dataRow["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
					dataRow["CustomLandTypeFinal"] = cltF;
					dataRow["area"] = rd["area"];
					dataRow["area_max"] = rd["area_max"] == DBNull.Value ? 0 : rd["area_max"];
					// The emission factor is read live from the final custom type, not from the
					// worksheet table.
					dataRow["ef_value"] = cltF.AnnualEmissionFactor;
					dataRow["documentation"] = rd["documentation"];

					ipccDataTable.Rows.Add(dataRow);

				});
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		protected override void AddRow(DataRow row)
		{
			// Rows are never added from the grid; they only appear through InitializeData or
			// import.
			return;
		}

		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand command = CmdFactory.getDbCommand();

			// Update Data
			query = "UPDATE worksheet_3B2_3 SET ";
			// Only area and documentation are updated, matched by record_id. A null documentation
			// is written as SQL NULL through the "NULL" default.
			query += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
			query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			query += "WHERE record_id = " + row["record_id"].ToString();
			command.CommandText = query;
			CmdExecutor.executeNonQuery(command);
		}

		protected override void DeleteRow(DataRow row)
		{
			// Rows are not deleted from the grid; removal happens only through the pair checks in
			// FillWorksheetData or ClearDatabaseTables.
			return;
		}

		public override void InitializeEFTable(IpccEfTable efTable)
		{
			return;
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}


		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			// Passes an empty ipccCode96, so the category exclusion in GetCarbonStockData never
			// applies on this path.
			return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
		}



		private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
		{
			// Any other gas yields a zero emission in Gg.
			if (gasId != 1) //CO2
			{
				return new Emission(gasId, 0, "Gg");
			}

			Emission totalEmissionCO2 = new Emission(1, 0, "Gg");

			int inventoryId = 0;

			try
			{
				// A year with no inventory gives a zero CO2 emission instead of an error.
				inventoryId = Inventory.GetIdByYear(inventoryYear);
			}
			catch (ArgumentOutOfRangeException)
			{
				return totalEmissionCO2;
			}

			foreach (string ipccCode in ipccCodeList)
			{
				var carbonStockData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
				// Adds up the emissions from the carbon stock data of each code in the list.
				totalEmissionCO2 += CarbonStockData.ComputeEmissions(carbonStockData);
			}

			return totalEmissionCO2;

		}


		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			return null;
		}

		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Reads limits stored under the worksheet name 'worksheet_3B2_1'. With no matching
			// row, adLimits is left unchanged; with several rows, the last one read wins.
			query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B2_1'";

			command.CommandText = query;

			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				adLimits.LowerLimit = (double)data["ad_u_lower"];
				adLimits.UpperLimit = (double)data["ad_u_upper"];
			});

		}

		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Same lookup as for activity data, with the gas id added to the key.
			query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B2_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			command.CommandText = query;

			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				efLimits.LowerLimit = (double)data["ef_u_lower"];
				efLimits.UpperLimit = (double)data["ef_u_upper"];
			});

		}

		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE uncertainty_ad_ext SET ";
            // Invariant culture keeps the decimal point in the SQL, whatever the user's locale.
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B2_1'";
			command.CommandText = query;

			// Works as an upsert: it tries an UPDATE, and inserts a new row only when no row was
			// affected. Both statements use ShrItems.CurrentInventory, not param.InventoryId.
			if (CmdExecutor.executeNonQuery(command) == 0)
			{
				query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B2_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

				command.CommandText = query;
				CmdExecutor.executeNonQuery(command);
			}

		}

		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B2_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();
			command.CommandText = query;

			// Same update-then-insert pattern, keyed also by gas id.
			if (CmdExecutor.executeNonQuery(command) == 0)
			{
				query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B2_1', ";
				query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

				command.CommandText = query;
				CmdExecutor.executeNonQuery(command);
			}
		}

		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{

			DbCommand command = CmdFactory.getDbCommand();

			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;

			// The nil attribute below is placed in the XML Schema instance namespace.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			string query = "SELECT clt_id_init, clt_id_final, area, documentation ";
			query += "FROM worksheet_3B2_3 WHERE ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "ipcc_code = '" + ipccCode + "'";
			command.CommandText = query;

			// Each table row becomes one record element with a worksheet3B23 child, appended to
			// the root in reader order.
			CmdExecutor.executeReader(command, delegate(IDataRecord rd)
			{
				xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
				xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B23");

				// Country code
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
				xmlDataElement.InnerText = ShrItems.Country.Code;
				xmlElement.AppendChild(xmlDataElement);

				// IPCC code
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlDataElement.InnerText = ipccCode;
				xmlElement.AppendChild(xmlDataElement);

				// CroplandInitId
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
				xmlDataElement.InnerText = rd["clt_id_init"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				// CroplandFinalId
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
				xmlDataElement.InnerText = rd["clt_id_final"].ToString();
				xmlElement.AppendChild(xmlDataElement);

				// Area
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("area");
				// A null area is written as an empty element with nil="true", so import can tell
				// null apart from a value.
				if (rd["area"] != DBNull.Value)
				{
                    // Written with invariant culture so the exported number parses the same on any
                    // locale.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
				}
				else
				{
					xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement.AppendChild(xmlDataElement);

				// Documentation
				xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
				// A null documentation is likewise marked nil rather than written as empty text.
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
		///  Save record element with all subelements
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand command = CmdFactory.getDbCommand();

			string query;
			// ReadToFollowing only moves forward, so the fields must be read in the order the
			// export writes them: country, IPCC code, the two type ids, area, documentation.
			xmlRecord.ReadToFollowing("countryCode");
			string countryCode = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();

			// Return if ipcc code does not exist on target location
			if (!ipccList.Contains(ipccCode))
			{
				return;
			}

			handleIpccCode(ipccCode);

			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

			// Loads the conversion data before LandTypeIdInitial is read.
			if (ipcc.LandTypeConversionDataEmpty)
			{
				ipcc.FillLandTypeConversionData();
			}

			int ltIdInit = ipcc.LandTypeIdInitial;

			xmlRecord.ReadToFollowing("cltIdInit");
			string cltIdInit = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("cltIdFinal");
			string cltIdFinal = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("area");
			string area;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				area = "NULL";
			}
			else
			{
				double areaValue;
				// Area text that does not parse is stored as NULL. For example, "12.5" becomes
				// 12.5 and "abc" becomes NULL.
				area = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out areaValue)
					? Utilities.ToCultureInvariantString(areaValue)
					: "NULL";
			}


			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				// Single quotes are doubled to form a valid SQL string literal.
				documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			}

			// The exported ids are mapped to local ids: the initial id through the table of the
			// category's initial land type, the final id through land type 2. If either id has no
			// mapping, the record is dropped without notice.
			if (LandType.LandTypeImportIds[ltIdInit].ContainsKey(Convert.ToInt32(cltIdInit)) &&
			LandType.LandTypeImportIds[2].ContainsKey(Convert.ToInt32(cltIdFinal)))
			{

				query = "INSERT INTO worksheet_3B2_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
				query += "area, documentation) VALUES (";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
				query += LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)] + ", ";
				query += LandType.LandTypeImportIds[2][Convert.ToInt32(cltIdFinal)] + ", ";
				query += area + ", ";
				query += documentation + ")";
				command.CommandText = query;
				CmdExecutor.executeNonQuery(command);
				// Adds empty rows for the same pair in the other inventories. The row just
				// inserted counts as existing, so the current inventory gets no duplicate.
				InitializeData(countryCode, ipccCode,
				Managers.MngLandType.GetItem(ltIdInit).GetCustomLandType(LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)]),
				Managers.MngLandType.GetItem(2).GetCustomLandType(LandType.LandTypeImportIds[2][Convert.ToInt32(cltIdFinal)]));
			}
		}

		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "DELETE FROM worksheet_3B2_3 WHERE ";
			// Deletes by the import country code in LandType, not by the current country.
			query += "country_code = '" + LandType.LandTypeImportCountryCode.Replace("'", "''") + "' AND ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + ipccCode.Replace("'", "''") + "'";
			command.CommandText = query;

			CmdExecutor.executeNonQuery(command);
		}

		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// Adds this worksheet's CO2 in Gg to the value already in em_co2, which must hold a
			// double. Passing IpccCode96 lets excluded categories add nothing.
			row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Counts rows for the exact inventory, country, category and pair key. Any count above
			// zero means the pair is already present.
			query = "SELECT COUNT(*) FROM worksheet_3B2_3 WHERE ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
			query += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
			query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
			query += "clt_id_final = " + cltF.Id.ToString();
			command.CommandText = query;

			int cnt = (int)CmdExecutor.executeScalar(command);

			if (cnt == 0)
			{
				return false;
			}

			return true;
		}

		public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Runs for every existing inventory, so calling it again adds nothing new. Missing
			// rows are inserted with NULL area and documentation.
			foreach (var inventoryCodeAndYear in Inventory.GetExistingInventoryYears())
			{
				if (!this.DataInitialized(countryCode, inventoryCodeAndYear.Key, ipccCode, cltI, cltF))
				{
					query = "INSERT INTO worksheet_3B2_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					query += "area, documentation) VALUES (";
					query += inventoryCodeAndYear.Key.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
					query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
					query += "NULL, ";
					query += "NULL)";
					command.CommandText = query;
					CmdExecutor.executeNonQuery(command);
				}
			}
		}

		public void DeleteInvalidRecords(ICustomLandType cltF)
		{
			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			// No inventory filter is applied, so all inventories lose their rows for this final
			// type under the current country and category.
			query = "DELETE FROM worksheet_3B2_3 WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
			query += "clt_id_final = " + cltF.Id.ToString();
			command.CommandText = query;

			CmdExecutor.executeNonQuery(command);
		}

		public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
		{
			return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
		}

		private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
		{
			// For the 1996 codes 5A, 5B and 5E, an empty list is returned and nothing is read.
			if (ipccCode96 == "5A" || ipccCode96 == "5B" || ipccCode96 == "5E")
			{
				return new List<CarbonStockData>();
			}

			DbCommand command = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT ws.area, ws.clt_id_final ";
			query += "FROM worksheet_3B2_3 ws ";
			query += "WHERE ";
			query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ws.country_code = '" + countryCode.Replace("'", "''") + "' AND ";
			query += "ws.ipcc_code = '" + ipccCode.Replace("'", "''") + "'";
			command.CommandText = query;

			double carbonStock = 0.0;

			CmdExecutor.executeReader(command, delegate(IDataRecord rd)
			{
				// Final ids are resolved under land type 2. Ids that do not resolve to a cropland
				// custom type add nothing.
				CustomLandTypeCropland cltF = Managers.MngLandType
										.GetItem(2)
										.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeCropland;

				if (cltF == null)
				{
					return;
				}

				// A null area counts as 0. For example, 100 ha at factor 2.5 plus 40 ha at 1.0
				// gives 290.
				carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0.0) * cltF.AnnualEmissionFactor;
			});

			// The whole total is returned as one SoilsOrganic entry in "t".
			var retList = new List<CarbonStockData>() { 
					new CarbonStockData(CarbonStockType.SoilsOrganic, carbonStock, "t")
				};

			return retList;
		}

		private string SubcategoriesForReportingYear
		{
			get
			{
				// Label text used as the row identifier's caption.
				return getText(666);
			}
		}
		private string Area
		{
			get
			{
				// Area label with " (ha)" appended, used as the caption of the area time series
				// parameter.
				return string.Format("{0} (ha)", getText(753));
			}
		}

		private string EmissionFactor
		{
			get
			{
				// Joins two label texts with a space.
				return string.Format("{0} {1}", getText(707), getText(708));
			}
		}
	}
}
