/*
 * Keeps dead-wood and litter carbon rows in the worksheet_3B5_3 table for conversions from a
 * category's initial land type into the final land type with id 5, one pair of rows per pair of
 * custom land types and inventory. Filling the grid first seeds missing 'Deadwood' and 'Litter'
 * rows for every existing inventory year, then reads them joined with annual area change from
 * afolu_annual_area. Edits, XML export/import and uncertainty limits write back through plain SQL
 * commands. Emissions come from GetCarbonStockData as area × (new − old dead wood) / time period,
 * summed per IPCC code, for gas id 1 only.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{

	/// <summary>
	/// Land Converted to Settlements worksheet class.
	/// </summary>
	class ws3B5_3 : AWorksheetExt, ICarbonStockChange
	{
		public ws3B5_3(String worksheetName, String xmlElementName)
		: base(worksheetName, xmlElementName)
		{ }

		/// <summary>
		/// No per-inventory setup is done here; worksheet rows are created by InitializeData when
		/// the grid is filled or a record is imported.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// nothing to do here
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			// nothing to do here
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			// nothing to do here
		}

		/// <summary>
		/// Duplicates every row of the source inventory into the target with one INSERT ... SELECT
		/// that replaces only inventory_id. record_id is left out of the column list, and area is
		/// not copied because it is read from afolu_annual_area at display time.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			string query = String.Empty;
			query = "INSERT INTO worksheet_3B5_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) ";
			query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
			query += "FROM worksheet_3B5_3 WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString();

			dbCommand.CommandText = query;

			CmdExecutor.executeNonQuery(dbCommand);
		}

		string SubcategoriesForReportingYear
		{
			get { return getText(666); }
		}

		/// <summary>
		/// Column captions are built from localized texts; the new and old dead-wood captions share
		/// the second text 711.
		/// </summary>
		string DeadWoodNew
		{
			get { return string.Format("{0} {1}", getText(710), getText(711)); }
		}
		string DeadWoodOld
		{
			get { return string.Format("{0} {1}", getText(712), getText(711)); }
		}
		string TimePeriod
		{
			get { return string.Format("{0} (yr)", getText(713)); }
		}
		string VegetationType
		{
			get { return getText(636); }
		}

		/// <summary>
		/// Rebuilds the grid schema from scratch. Init and final custom land types and vegetation
		/// become row identifiers. dead_wood_old, dead_wood_new and time_period become editable
		/// timeseries parameters, and area is display-only.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			DataColumn column = null;

			// The conversion data must be loaded before LandTypeIdInitial is read for the
			// identifier expression below.
			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				ShrItems.IpccCategory.FillLandTypeConversionData();
			}

			// A new identifier and a cleared parameter list keep repeated calls from stacking
			// duplicate definitions.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			this.Parameters.Clear();

			column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);

			// setting init land type fields
			column = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, int>
			(
				column.Table.TableName,
				"cltInit",
				this.SubcategoriesForReportingYear,
				"clt_id_Init"
			)
			{
				// The subquery resolves the custom name from the table that belongs to the
				// category's initial land type, so the identifier shows names rather than numeric
				// ids.
				Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_Init)"
			});

			// setting final land type fields
			column = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			// 5 = to "Settlement"
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, int>
			(
				column.Table.TableName,
				"cltFinal",
				this.SubcategoriesForReportingYear,
				"clt_id_final"
			)
			{
				// The final side always reads names from custom_settlement_type, whatever the
				// category.
				Expression = "(SELECT clt.custom_name FROM custom_settlement_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
			});

			column = new DataColumn("vegetation", System.Type.GetType("System.String"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<String, String>(column, this.VegetationType));

			// area is filled from the LEFT JOIN in FillWorksheetData and is never written by
			// ModifyRow.
			column = new DataColumn("area", System.Type.GetType("System.Double"));
			column.ReadOnly = true;
			ipccDataTable.Columns.Add(column);

			column = new DataColumn("dead_wood_old", System.Type.GetType("System.Double"));
			// The DataTable defaults (0 here, 20 for time_period) apply only to rows created in
			// the grid. Rows seeded by InitializeData get NULL and 1 in the database instead, and
			// dead_wood_new has no default here.
			column.DefaultValue = 0d;
			ipccDataTable.Columns.Add(column);
			this.Parameters.Add(new TimeseriesParameter<Double?, Int32>(column, this.DeadWoodOld, ParameterType.Other));

			column = new DataColumn("dead_wood_new", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(column);
			this.Parameters.Add(new TimeseriesParameter<Double?, Int32>(column, this.DeadWoodNew, ParameterType.Other));

			column = new DataColumn("time_period", System.Type.GetType("System.Int16"));
			column.DefaultValue = (Int16)20;
			ipccDataTable.Columns.Add(column);
			this.Parameters.Add(new TimeseriesParameter<Int16?, Int32>(column, this.TimePeriod, ParameterType.Other));

			column = new DataColumn("documentation", System.Type.GetType("System.String"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
		}

		/// <summary>
		/// Order matters: stale or invalid transitions are removed and missing rows seeded before
		/// the SELECT, so the grid reflects the current set of custom land types.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			string query = "";
			ipccDataTable.Clear();

			try
			{
				LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

				foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
				{
					foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
					{
						// Pairs whose final custom type is not managed are neither deleted nor
						// seeded, so any rows they already have still appear in the SELECT below.
						if (cltFinal.LandTypeCommonData.Managed)
						{
							if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
							{
								LandTypeCommonData.DeleteTransition("worksheet_3B5_3", cltInitial, cltFinal);
							}
							else
							{
								InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
							}
						}
					}
				}

				query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, a.dead_wood_new, ";
				query += "a.dead_wood_old, a.time_period, a.documentation, b.area_change AS area ";
				// The LEFT JOIN keeps worksheet rows that have no area entry; their area is then
				// DBNull.
				query += "FROM worksheet_3B5_3 a LEFT JOIN afolu_annual_area b ON (";
				query += "b.inventory_id = a.inventory_id AND ";
				query += "b.country_code = a.country_code AND ";
				query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
				query += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
				query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
				query += "b.land_type_custom_id_final = a.clt_id_final) ";
				query += "WHERE ";
				query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
				// Sorting by pair and then vegetation keeps each pair's rows together, with
				// 'Deadwood' before 'Litter'.
				query += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";

				dbCommand.CommandText = query;

				CmdExecutor.executeReader
				(
					dbCommand,
					(rd) =>
					{
						CustomLandTypeForest clt = null;

						// Only when the initial land type id is 1 is the custom type cast to
						// CustomLandTypeForest; otherwise clt stays null and the stored
						// dead_wood_old is shown.
						if (ltInitial.Id == 1)
						{
							clt = ltInitial.GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeForest;
						}

						DataRow row = ipccDataTable.NewRow();
						row["record_id"] = rd["record_id"];

						row["LandTypeInit"] = ltInitial;
						row["LandTypeFinal"] = ltFinal;

						row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
						row["CustomLandTypeFinal"] = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);
						row["vegetation"] = rd["vegetation"];
						row["area"] = rd["area"];
						row["dead_wood_new"] = rd["dead_wood_new"];

						// Litter rows of such a custom type show the custom type's Litter value
						// instead of the stored column. The comparison is lowercased, so 'Litter'
						// and 'litter' both match.
						if ((Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter") && clt != null)
						{
							row["dead_wood_old"] = clt.Litter;
						}
						else
						{
							row["dead_wood_old"] = rd["dead_wood_old"];
						}
                        
						row["time_period"] = rd["time_period"];
						row["documentation"] = rd["documentation"];

						ipccDataTable.Rows.Add(row);
					}
				);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		protected override void AddRow(DataRow row)
		{
			// nothing to do here
		}

		/// <summary>
		/// Writes back only the four editable columns, keyed by record_id; identifiers, vegetation
		/// and area are left untouched. AddRow and DeleteRow do nothing, so rows exist only through
		/// seeding and import.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand dbCommand = CmdFactory.getDbCommand();

			query = "UPDATE worksheet_3B5_3 SET ";
			query += "dead_wood_new = " + Utilities.FormatNumberToQueryValue(row["dead_wood_new"]) + ", ";
			query += "dead_wood_old = " + Utilities.FormatNumberToQueryValue(row["dead_wood_old"]) + ", ";
			query += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
			query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			query += "WHERE record_id = " + row["record_id"].ToString();

			dbCommand.CommandText = query;

			CmdExecutor.executeNonQuery(dbCommand);
		}

		protected override void DeleteRow(DataRow row)
		{
			// nothing to do here
		}

		public override void InitializeEFTable(IpccEfTable efTable)
		{
			// nothing to do here
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			// nothing to do here
		}

		/// <summary>
		/// The public overload passes an empty ipccCode96, so GetCarbonStockData keeps rows of
		/// every land type.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
		}

		private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
		{
			if (gasId != 1)
			{
				return new Emission(gasId, 0, "Gg"); // no emissions for gas different than CO2 (gasId != 1)
			}

			Emission emission = new Emission(1, 0, "Gg");

			int currentInventoryId = 0;

			try
			{
				// A year with no inventory raises ArgumentOutOfRangeException, which yields a zero
				// CO2 emission instead of an error.
				currentInventoryId = Inventory.GetIdByYear(inventoryYear);
			}
			catch (ArgumentOutOfRangeException)
			{
				return emission;
			}

			IList<CarbonStockData> csd;

			// Each code's carbon stock list is converted by CarbonStockData.ComputeEmissions and
			// added to the running total.
			foreach (string ipccCode in ipccCodeList)
			{
				csd = GetCarbonStockData(currentInventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
				emission += CarbonStockData.ComputeEmissions(csd);
			}

			return emission;
		}

		/// <summary>
		/// Returns null rather than an empty list.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			return null;
		}

		/// <summary>
		/// Reads the activity-data limits stored under the worksheet tag 'worksheet_3B5_1'. With no
		/// matching row the limits are left unchanged; with several, the last one read wins.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			string query = string.Empty;
			query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B5_1'";

			dbCommand.CommandText = query;

			CmdExecutor.executeReader
			(
				dbCommand,
				(data) =>
				{
					adLimits.LowerLimit = (double)data["ad_u_lower"];
					adLimits.UpperLimit = (double)data["ad_u_upper"];
				}
			);
		}

		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			string query = string.Empty;
			query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B5_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();

			dbCommand.CommandText = query;

			CmdExecutor.executeReader
			(
				dbCommand,
				(data) =>
				{
					efLimits.LowerLimit = (double)data["ef_u_lower"];
					efLimits.UpperLimit = (double)data["ef_u_upper"];
				}
			);
		}

		/// <summary>
		/// Upsert: the UPDATE runs first, and an INSERT follows only when it affected zero rows.
		/// Both are keyed by the current inventory, not by param.InventoryId.
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE uncertainty_ad_ext SET ";
			query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B5_1'";

			dbCommand.CommandText = query;

			if (CmdExecutor.executeNonQuery(dbCommand) == 0)
			{
				query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B5_1', ";
				query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

				dbCommand.CommandText = query;
				CmdExecutor.executeNonQuery(dbCommand);
			}
		}

		/// <summary>
		/// Same update-then-insert pattern as SaveAdUncertainties, with gas_id as an extra key.
		/// </summary>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "UPDATE uncertainty_ef_ext SET ";
			query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B5_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();

			dbCommand.CommandText = query;

			if (CmdExecutor.executeNonQuery(dbCommand) == 0)
			{
				query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B5_1', ";
				query += param.Gas.Id.ToString() + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

				dbCommand.CommandText = query;
				CmdExecutor.executeNonQuery(dbCommand);
			}
		}

		/// <summary>
		/// Emits one record/worksheet3B53 element per stored row for the current inventory and
		/// given code. record_id and area are not exported, and NULL columns become empty elements
		/// flagged with xsi:nil.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			string query = "SELECT clt_id_init, clt_id_final, vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
			query += "FROM worksheet_3B5_3 WHERE ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "ipcc_code = '" + ipccCode + "'";
			dbCommand.CommandText = query;

			CmdExecutor.executeReader
			(
				dbCommand,
				(rd) =>
				{
					XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

					XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B53");

					XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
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

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("vegetation");
					xmlDataElement.InnerText = rd["vegetation"].ToString();
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("deadWoodNew");
					if (rd["dead_wood_new"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_new"]);
					}
					else
					{
						// The attribute is created in the XMLSchema-instance namespace.
						// SaveXmlRecord looks it up by the qualified name "xsi:nil", so import
						// depends on that prefix.
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("deadWoodOld");
					if (rd["dead_wood_old"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_old"]);
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
					if (rd["time_period"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
					if (rd["documentation"] != DBNull.Value)
					{
						xmlDataElement.InnerText = (string)rd["documentation"];
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlWorksheetElement.AppendChild(xmlDataElement);

					xmlRecordElement.AppendChild(xmlWorksheetElement);

					xmlRootElement.AppendChild(xmlRecordElement);
				}
			);
		}

		/// <summary>
		/// A null value is replaced with DBNull.Value, because providers send SQL NULL only for
		/// DBNull and treat a null Value as a missing parameter.
		/// </summary>
		private static void AddParameter(DbCommand command, string name, object value)
		{
			DbParameter parameter = command.CreateParameter();
			parameter.ParameterName = name;
			parameter.Value = value ?? (object)DBNull.Value;
			command.Parameters.Add(parameter);
		}

		/// <summary>
		/// Parses with the invariant culture and reformats with the round-trip "R" format, so the
		/// text is a plain numeric SQL literal. For example, "1.5E2" becomes "150"; non-numeric or
		/// empty text throws FormatException.
		/// </summary>
		private static string ToNumericQueryValue(string value)
		{
			return Double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads elements in the fixed order the export writes them, because each ReadToFollowing
		/// only moves forward and would skip an element that came earlier. Imported custom land
		/// type ids are mapped to local ids through LandType.LandTypeImportIds. A record is
		/// silently dropped when its code is not in ipccList or either id has no mapping.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();

			xmlRecord.ReadToFollowing("countryCode");
			String query, code, ipccCode;

			code = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("ipccCode");
			ipccCode = xmlRecord.ReadString();

			if (!ipccList.Contains(ipccCode))
			{
				return;
			}

			// The callback runs before the id mapping is checked, so it fires even for records
			// that are later dropped.
			handleIpccCode(ipccCode);

			String cIi, cIf, v, dWN, dWO, tP, dl;
			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

			// The conversion data must be loaded before LandTypeIdInitial is read.
			if (ipcc.LandTypeConversionDataEmpty)
			{
				ipcc.FillLandTypeConversionData();
			}

			int cltIId = ipcc.LandTypeIdInitial;

			xmlRecord.ReadToFollowing("cltIdInit");
			cIi = xmlRecord.ReadString();

			// 5 => land type "Settlement"
			xmlRecord.ReadToFollowing("cltIdFinal");
			cIf = xmlRecord.ReadString();

			xmlRecord.ReadToFollowing("vegetation");
			// Single quotes are doubled to form an SQL string literal; for example, a'b becomes
			// 'a''b'.
			v = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

			xmlRecord.ReadToFollowing("deadWoodNew");
			// The nil attribute is checked while the reader sits on the element start, before
			// ReadString moves past it.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				dWN = "NULL";
			}
			else
			{
				dWN = ToNumericQueryValue(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("deadWoodOld");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				dWO = "NULL";
			}
			else
			{
				dWO = ToNumericQueryValue(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("timePeriod");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				tP = "NULL";
			}
			else
			{
				tP = ToNumericQueryValue(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("documentation");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				dl = "NULL";
			}
			else
			{
				dl = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			}

			// validate the import records
			if (LandType.LandTypeImportIds[cltIId].ContainsKey(Convert.ToInt32(cIi)) && LandType.LandTypeImportIds[5].ContainsKey(Convert.ToInt32(cIf)))
			{
				query = "INSERT INTO worksheet_3B5_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
				query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
				query = query + ShrItems.CurrentInventory.InventoryId + ", '" + code.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
				query = query + LandType.LandTypeImportIds[cltIId][Convert.ToInt32(cIi)] + ", ";
				// 5 => land type "Settlement"
				query = query + LandType.LandTypeImportIds[5][Convert.ToInt32(cIf)] + ", ";
				query = query + v + ", " + dWN + ", " + dWO + ", " + tP + ", ";
				query = query + dl + ")";

				dbCommand.CommandText = query;
				CmdExecutor.executeNonQuery(dbCommand);

				// Seeds default rows for the same pair in the other inventory years. The current
				// inventory already has the row just inserted, so DataInitialized returns true for
				// it and nothing is duplicated there.
				InitializeData(code, ipccCode, Managers.MngLandType.GetItem(cltIId).GetCustomLandType(LandType.LandTypeImportIds[cltIId][Convert.ToInt32(cIi)]), Managers.MngLandType.GetItem(5).GetCustomLandType(LandType.LandTypeImportIds[5][Convert.ToInt32(cIf)]));
			}
		}

		/// <summary>
		/// Deletes by LandType.LandTypeImportCountryCode rather than ShrItems.Country.Code, for the
		/// given inventory and code.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "DELETE FROM worksheet_3B5_3 WHERE ";
			query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + ipccCode + "'";
			dbCommand.CommandText = query;
			CmdExecutor.executeNonQuery(dbCommand);
		}

		/// <summary>
		/// Adds this worksheet's CO2 in Gg to the row's existing em_co2, which must already hold a
		/// double for the cast to succeed. IpccCode96 is passed on so that land types can be
		/// filtered by aggregate.
		/// </summary>
		public override void AddEmissions(System.Data.DataRow row, Int16 year, IpccAggList ipccAggList)
		{
			row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (Int16)1, ipccAggList.IpccCode96).ToGg().Value;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
			// nothing to do here
		}

		/// <summary>
		/// Country and IPCC codes are bound as parameters, while the numeric ids are concatenated.
		/// Any matching row counts as initialized, even if only one of the two vegetation rows
		/// exists.
		/// </summary>
		public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT COUNT(*) FROM worksheet_3B5_3 WHERE ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "country_code = @country_code AND ";
			query += "ipcc_code = @ipcc_code AND ";
			query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
			query += "clt_id_final = " + cltF.Id.ToString();

			dbCommand.CommandText = query;
			AddParameter(dbCommand, "@country_code", countryCode);
			AddParameter(dbCommand, "@ipcc_code", ipccCode);

			if ((int)CmdExecutor.executeScalar(dbCommand) == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// For each existing inventory year (its Key is used as the inventory id) that has no rows
		/// for this pair, inserts a 'Deadwood' and a 'Litter' row with dead_wood_new 0,
		/// dead_wood_old NULL and time_period 1.
		/// </summary>
		public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = string.Empty;

			foreach (var year in Inventory.GetExistingInventoryYears())
			{
				if ((!DataInitialized(countryCode, year.Key, ipccCode, cltI, cltF)))
				{
					// The same command is reused across years, so its parameters are cleared first
					// to avoid adding @country_code and @ipcc_code twice.
					dbCommand.Parameters.Clear();
					AddParameter(dbCommand, "@country_code", countryCode);
					AddParameter(dbCommand, "@ipcc_code", ipccCode);

					query = "INSERT INTO worksheet_3B5_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
					query += year.Key + ", @country_code, @ipcc_code, " + cltI.Id + ", " + cltF.Id + ", 'Deadwood', 0, NULL, 1, NULL)";

					dbCommand.CommandText = query;
					CmdExecutor.executeNonQuery(dbCommand);

					query = "INSERT INTO worksheet_3B5_3 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					query += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
					query += year.Key + ", @country_code, @ipcc_code, " + cltI.Id + ", " + cltF.Id + ", 'Litter', 0, NULL, 1, NULL)";

					dbCommand.CommandText = query;
					CmdExecutor.executeNonQuery(dbCommand);
				}
			}
		}

		/// <summary>
		/// Mirrors the display rule in FillWorksheetData for timeseries cells: a litter row's old
		/// dead-wood cell takes the forest custom type's Litter value when the initial land type id
		/// is 1. The cell is locked even when the cast yields null and no value is set.
		/// </summary>
		protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
		{
			if ((ShrItems.IpccCategory.LandTypeIdInitial == 1) && (tsCell.Parameter.DbColumnName == "dead_wood_old" && (Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter")))
			{
				CustomLandTypeForest clt = Managers.MngLandType.GetItem(1).GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeForest;

				if (clt != null)
				{
					tsCell.Value = clt.Litter;
				}

				tsCell.IsEditable = false;
			}
		}

		public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
		{
			return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
		}

		private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
		{
			// An ipccCode96 of "5D" returns an empty list, so that aggregate gets nothing from
			// this worksheet.
			if (ipccCode96 == "5D")
			{
				return new List<CarbonStockData>();
			}

			DbCommand dbCommand = CmdFactory.getDbCommand();
			string query = string.Empty;

			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

			if (ipcc.LandTypeConversionDataEmpty)
			{
				ipcc.FillLandTypeConversionData();
			}

			query = "SELECT m.area_change as area, ws.dead_wood_new, ws.dead_wood_old, ws.time_period, ws.clt_id_init, ws.vegetation ";
			query += "FROM (worksheet_3B5_3 ws ";
			query += "LEFT JOIN afolu_annual_area m ON (";
			query += "m.inventory_id = ws.inventory_id AND ";
			query += "m.country_code = ws.country_code AND ";
			// Same join as FillWorksheetData, except that the initial land type comes from the
			// category looked up by ipccCode rather than from the current category.
			query += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
			// 5 = Settlement
			query += "m.land_type_id_final = 5 AND ";
			query += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
			query += "m.land_type_custom_id_final = ws.clt_id_final)) ";
			query += "WHERE ";
			query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ws.country_code = '" + countryCode + "' AND ";
			query += "ws.ipcc_code = '" + ipccCode + "'";

			dbCommand.CommandText = query;

			double carbonStock = 0;

			CmdExecutor.executeReader
			(
				dbCommand,
				(rd) =>
				{
					ICustomLandType clt = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
					CustomLandTypeForest cltForest = clt as CustomLandTypeForest;

					// Filters by aggregate: custom types whose land type abbreviation is "FL" are
					// skipped under "5E", and all others under "5B". An empty code keeps every
					// row.
					if (clt.LandTypeCommonData.LandType.Abbr == "FL")
					{
						if (ipccCode96 == "5E")
						{
							return;
						}
					}
					else
					{
						if (ipccCode96 == "5B")
						{
							return;
						}
					}

					double cs = 0;

					// A zero or NULL time period leaves cs at 0, which avoids dividing by zero.
					if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) != 0)
					{
						// Same litter override as the grid, so emissions use the value the user
						// sees.
						double deadWoodOld = ((Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter") && (cltForest != null)) ? cltForest.Litter : Utilities.Convert2DoubleOrDefault(rd["dead_wood_old"], 0);
						// Example: new 10, old 4 and period 20 give cs = 0.3; with an area of 100,
						// 30 is added to carbonStock. A NULL area counts as 0.
						cs = (Utilities.Convert2DoubleOrDefault(rd["dead_wood_new"], 0) - deadWoodOld) / (Int16)rd["time_period"];
					}

					carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0) * cs;
				}
			);

			// All rows collapse into a single DOM entry in tonnes, even when no row was read.
			return new List<CarbonStockData>() { new CarbonStockData(CarbonStockType.DOM, carbonStock, "t") };
		}
	}
}
