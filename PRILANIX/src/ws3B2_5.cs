/*
 * Keeps a worksheet of dead wood and litter stock values in the worksheet_3B2_5 table and turns it
 * into a carbon stock change. Each pair of initial and final custom land types gets two rows,
 * 'Deadwood' and 'Litter', for every existing inventory. Each row holds a new stock, an old stock,
 * a time period and documentation. FillWorksheetData builds these rows on demand and loads them
 * for editing, joined with area changes from afolu_annual_area. GetCarbonStockData and
 * ComputeEmissions turn the same rows into an emission total. FillXmlWorksheetData and
 * SaveXmlRecord export and import rows, and the uncertainty methods read and upsert limits in the
 * shared uncertainty tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
namespace PRILANIX
{
	/// <summary>
	/// Worksheet class that also exposes its stock data through ICarbonStockChange. The three
	/// Initialize overrides below do nothing, so this worksheet seeds nothing when an inventory is
	/// created; its rows come from InitializeData.
	/// </summary>
	internal class ws3B2_5 : AWorksheetExt, ICarbonStockChange
	{
		public ws3B2_5(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}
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
		/// SELECT. The target id is written in as a literal, and record_id is not in the column
		/// list, so the copies do not reuse the source record ids.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "INSERT INTO worksheet_3B2_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			text += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) ";
			text = text + "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			text += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
			text += "FROM worksheet_3B2_5 WHERE ";
			text = text + "inventory_id = " + sourceInventory.InventoryId.ToString();
			dbCommand.CommandText = text;
			CmdExecutor.executeNonQuery(dbCommand);
		}
		/// <summary>
		/// Rebuilds the grid schema from scratch, so rows and columns from an earlier call never
		/// survive. The row identifier (initial type, final type, vegetation) tells timeseries rows
		/// apart. The editable parameters are the two stock columns and the time period.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
			DataColumn dataColumn = null;
			// LandTypeIdInitial is read below for the initial-type expression, so the conversion
			// data must be loaded before that.
			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				ShrItems.IpccCategory.FillLandTypeConversionData();
			}
			// A new row identifier and an empty parameter list are created here, so parameters
			// added on earlier calls are not added twice.
			this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			this.Parameters.Clear();
			dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
			// dataColumn.Table is set only once the column has been added to ipccDataTable, so the
			// Add above must come before this constructor. The Expression is a subselect that
			// looks up the custom name by clt_id_init in the table chosen for the initial land
			// type.
			ITimeseriesParameter item = new RowIdentifierParameter<string, int>(dataColumn.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
			{
				Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
			};
			this.RowIdentifier.Parameters.Add(item);
			dataColumn = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
			dataColumn = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
			// Unlike the initial side, the final-type name lookup always reads
			// custom_cropland_type.
			this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dataColumn.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
			{
				Expression = "(SELECT clt.custom_name FROM custom_cropland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
			});
			dataColumn = new DataColumn("vegetation", Type.GetType("System.String"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
			// Vegetation is part of the row identifier, so the Deadwood and Litter rows of one
			// land-type pair show as separate timeseries rows.
			this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, VegetationType));
			dataColumn = new DataColumn("area", Type.GetType("System.Double"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
			// dead_wood_old defaults to 0.0 for new grid rows. For litter rows it may be
			// overwritten by the forest custom type's Litter value (see FillWorksheetData and
			// OnNewTimeseriesCell).
			dataColumn = new DataColumn("dead_wood_old", Type.GetType("System.Double"));
			dataColumn.DefaultValue =0.0;
			ipccDataTable.Columns.Add(dataColumn);
			base.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, DeadWoodOld, ParameterType.ActivityData));
			dataColumn = new DataColumn("dead_wood_new", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
			base.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, DeadWoodNew, ParameterType.ActivityData));
			// The grid default here is 20. Rows seeded by InitializeData store 1 instead, and
			// GetCarbonStockData divides by this value.
			dataColumn = new DataColumn("time_period", Type.GetType("System.Int16"));
			dataColumn.DefaultValue =(short)20;
			ipccDataTable.Columns.Add(dataColumn);
			base.Parameters.Add(new TimeseriesParameter<short?, int>(dataColumn, TimePeriod, ParameterType.Other));
			dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);
		}
		/// <summary>
		/// Before reading, makes sure each valid pair of initial and final custom types, with a
		/// managed final type, has rows for every inventory. Pairs whose transition is no longer
		/// valid are deleted instead. Then loads the current inventory's rows into the grid. Any
		/// exception is rethrown unchanged.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = "";
			ipccDataTable.Clear();
			try
			{
				LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);
				foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
				{
					foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
					{
						// Pairs whose final custom type is not managed are neither seeded nor
						// deleted here.
						if (cltFinal.LandTypeCommonData.Managed)
						{
							// An invalid transition has its stored rows removed through
							// DeleteTransition, so they drop out of the SELECT below.
							if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
							{
								LandTypeCommonData.DeleteTransition("worksheet_3B2_5", cltInitial, cltFinal);
							}
							else
							{
								// InitializeData inserts only where the pair has no rows yet for
								// an inventory, so repeated loads do not create duplicates.
								InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
							}
						}
					}
				}
				// The LEFT JOIN keeps worksheet rows that have no matching area record; their area
				// comes back as DBNull. The rows are ordered by initial type, final type, then
				// vegetation, so 'Deadwood' comes before 'Litter' within a pair.
				text = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, a.dead_wood_new, ";
				text += "a.dead_wood_old, a.time_period, a.documentation, b.area_change AS area ";
				text += "FROM worksheet_3B2_5 a ";
				text += "LEFT JOIN afolu_annual_area b ON (";
				text += "b.inventory_id = a.inventory_id AND ";
				text += "b.country_code = a.country_code AND ";
				text = text + "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
				text = text + "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
				text += "b.land_type_custom_id_initial = a.clt_id_init AND ";
				text += "b.land_type_custom_id_final = a.clt_id_final) ";
				text += "WHERE ";
				text = text + "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				text = text + "a.country_code = '" + ShrItems.Country.Code + "' AND ";
				text = text + "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
				text += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";
				dbCommand.CommandText = text;
				CmdExecutor.executeReader(dbCommand, delegate(System.Data.IDataRecord rd)
				{
					CustomLandTypeForest customLandTypeForest = null;
					// The cast to CustomLandTypeForest is tried only when the initial land type id
					// is 1. For any other id the litter override below never applies.
					if (ltInitial.Id == 1)
					{
						customLandTypeForest = (ltInitial.GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeForest);
					}
					System.Data.DataRow dataRow = ipccDataTable.NewRow();
					dataRow["record_id"] = rd["record_id"];
					dataRow["LandTypeInit"] = ltInitial;
					dataRow["LandTypeFinal"] = ltFinal;
					dataRow["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
					dataRow["CustomLandTypeFinal"] = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);
					dataRow["vegetation"] = rd["vegetation"];
					dataRow["area"] = rd["area"];
					dataRow["dead_wood_new"] = rd["dead_wood_new"];
					// For litter rows with a forest custom type, the grid shows the custom type's
					// Litter value instead of the stored dead_wood_old. GetCarbonStockData and
					// OnNewTimeseriesCell make the same substitution, so all three must change
					// together. The vegetation match ignores case.
					if (Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter" && customLandTypeForest != null)
					{
						dataRow["dead_wood_old"] = customLandTypeForest.Litter;
					}
					else
					{
						dataRow["dead_wood_old"] = rd["dead_wood_old"];
					}
					dataRow["time_period"] = rd["time_period"];
					dataRow["documentation"] = rd["documentation"];
					ipccDataTable.Rows.Add(dataRow);
				});
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Grid inserts are not written to the database. Rows are created only by InitializeData
		/// and SaveXmlRecord.
		/// </summary>
		protected override void AddRow(System.Data.DataRow row)
		{
		}
		/// <summary>
		/// Writes back only the editable fields, keyed by record_id. The land-type and vegetation
		/// columns are read-only in the grid, so they are not updated.
		/// </summary>
		protected override void ModifyRow(System.Data.DataRow row)
		{
			string text = "";
			DbCommand dbCommand = CmdFactory.getDbCommand();
			text = "UPDATE worksheet_3B2_5 SET ";
			text = text + "dead_wood_new = " + Utilities.FormatNumberToQueryValue(row["dead_wood_new"]) + ", ";
			text = text + "dead_wood_old = " + Utilities.FormatNumberToQueryValue(row["dead_wood_old"]) + ", ";
			text = text + "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
			// A missing documentation value is written as SQL NULL through the "NULL" default.
			text = text + "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			text = text + "WHERE record_id = " + row["record_id"].ToString();
			dbCommand.CommandText = text;
			CmdExecutor.executeNonQuery(dbCommand);
		}
		/// <summary>
		/// Grid deletes have no database effect. Rows leave the table through DeleteTransition or
		/// ClearDatabaseTables.
		/// </summary>
		protected override void DeleteRow(System.Data.DataRow row)
		{
		}
		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}
		/// <summary>
		/// The public form passes an empty ipccCode96, so GetCarbonStockData applies no 5B, 5D or
		/// 5E filtering.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
		{
			return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
		}
		private Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, string ipccCode96)
		{
			// Only gas id 1 yields a value. Any other gas gets a zero emission in Gg without
			// touching the database.
			if (gasId != 1)
			{
				return new Emission(gasId, 0.0, "Gg");
			}
			Emission result = new Emission(1, 0.0, "Gg");
			int year_base = 0;
			try
			{
				// A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
				// and the result then stays 0 Gg.
				year_base = Inventory.GetIdByYear(inventoryYear);
			}
			catch (System.ArgumentOutOfRangeException)
			{
				return result;
			}
			// Sums the emissions of each IPCC code in the list. Each code adds one DOM entry, or
			// nothing for 5D.
			foreach (string text in ipccCodeList)
			{
				IList<CarbonStockData> carbonStockData = GetCarbonStockData(year_base, ShrItems.Country.Code, text, ipccCode96);
				result += CarbonStockData.ComputeEmissions(carbonStockData);
			}
			return result;
		}
		/// <summary>
		/// This worksheet returns no activity list.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			return null;
		}
		/// <summary>
		/// Reads the activity-data uncertainty limits for the category and inventory under the
		/// worksheet key 'worksheet_3B2_1'. If no row matches, adLimits keeps its previous values.
		/// If several rows match, the last one read wins.
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			text = text + "country_code = '" + ShrItems.Country.Code + "' AND ";
			text = text + "inventory_id = " + param.InventoryId.ToString() + " AND ";
			text = text + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			text += "worksheet = 'worksheet_3B2_1'";
			dbCommand.CommandText = text;
			// The casts to double assume both columns are non-null.
			CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
			{
				adLimits.LowerLimit = (double)data["ad_u_lower"];
				adLimits.UpperLimit = (double)data["ad_u_upper"];
			});
		}
		/// <summary>
		/// Same lookup as FillAdUncertainties, but also filtered by gas id.
		/// </summary>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			text = text + "country_code = '" + ShrItems.Country.Code + "' AND ";
			text = text + "inventory_id = " + param.InventoryId.ToString() + " AND ";
			text = text + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			text += "worksheet = 'worksheet_3B2_1' AND ";
			text = text + "gas_id = " + param.Gas.Id.ToString();
			dbCommand.CommandText = text;
			CmdExecutor.executeReader(dbCommand, delegate(IDataRecord data)
			{
				efLimits.LowerLimit = (double)data["ef_u_lower"];
				efLimits.UpperLimit = (double)data["ef_u_upper"];
			});
		}
		/// <summary>
		/// Upserts the limits. It tries an UPDATE first and falls back to an INSERT only when no
		/// row was affected. The inventory id comes from ShrItems.CurrentInventory, not from param.
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "UPDATE uncertainty_ad_ext SET ";
			text = text + "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			text = text + "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			text += "WHERE ";
			text = text + "country_code = '" + ShrItems.Country.Code + "' AND ";
			text = text + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			text = text + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			text += "worksheet = 'worksheet_3B2_1'";
			dbCommand.CommandText = text;
			// A zero row count means no limits are stored yet for this key, so a new row is
			// inserted with the same values.
			if (CmdExecutor.executeNonQuery(dbCommand) == 0)
			{
				text = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				text = text + "'" + ShrItems.Country.Code + "', ";
				text = text + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				text = text + "'" + param.IpccCategory.IpccCode + "', ";
				text += "'worksheet_3B2_1', ";
				text = text + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				text = text + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
				dbCommand.CommandText = text;
				CmdExecutor.executeNonQuery(dbCommand);
			}
		}

		/// <summary>
		/// Same update-then-insert upsert as SaveAdUncertainties, with the gas id added to both the
		/// key and the inserted row.
		/// </summary>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "UPDATE uncertainty_ef_ext SET ";
			text = text + "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			text = text + "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			text += "WHERE ";
			text = text + "country_code = '" + ShrItems.Country.Code + "' AND ";
			text = text + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			text = text + "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			text += "worksheet = 'worksheet_3B2_1' AND ";
			text = text + "gas_id = " + param.Gas.Id.ToString();
			dbCommand.CommandText = text;
			if (CmdExecutor.executeNonQuery(dbCommand) == 0)
			{
				text = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				text = text + "'" + ShrItems.Country.Code + "', ";
				text = text + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				text = text + "'" + param.IpccCategory.IpccCode + "', ";
				text += "'worksheet_3B2_1', ";
				text = text + param.Gas.Id.ToString() + ", ";
				text = text + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				text = text + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
				dbCommand.CommandText = text;
				CmdExecutor.executeNonQuery(dbCommand);
			}
		}
		/// <summary>
		/// Appends one record/worksheet3B25 element to xmlRootElement for each stored row of the
		/// current inventory and the given category. The child element order here is the order
		/// SaveXmlRecord reads them back, so the two must change together.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			// Namespace URI for the nil attribute that marks null fields.
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			string text = "SELECT clt_id_init, clt_id_final, vegetation, dead_wood_new, dead_wood_old, time_period, documentation ";
			text += "FROM worksheet_3B2_5 WHERE ";
			text = text + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			text = text + "country_code = '" + EscapeSqlString(ShrItems.Country.Code) + "' AND ";
			text = text + "ipcc_code = '" + EscapeSqlString(ipccCode) + "'";
			dbCommand.CommandText = text;
			CmdExecutor.executeReader(dbCommand, delegate(System.Data.IDataRecord rd)
			{
				XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("record");
				XmlElement xmlElement2 = xmlRootElement.OwnerDocument.CreateElement("worksheet3B25");
				XmlElement xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("countryCode");
				xmlElement3.InnerText = ShrItems.Country.Code;
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
				xmlElement3.InnerText = ipccCode;
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
				xmlElement3.InnerText = rd["clt_id_init"].ToString();
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
				xmlElement3.InnerText = rd["clt_id_final"].ToString();
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("vegetation");
				xmlElement3.InnerText = rd["vegetation"].ToString();
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("deadWoodNew");
				// A null value is exported as an empty element flagged nil="true" rather than an
				// empty string, so import can restore it as SQL NULL. Numbers are written in
				// invariant culture for the same round trip.
				if (rd["dead_wood_new"] != System.DBNull.Value)
				{
					xmlElement3.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_new"]);
				}
				else
				{
					xmlElement3.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("deadWoodOld");
				if (rd["dead_wood_old"] != System.DBNull.Value)
				{
					xmlElement3.InnerText = Utilities.ToCultureInvariantString(rd["dead_wood_old"]);
				}
				else
				{
					xmlElement3.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
				if (rd["time_period"] != System.DBNull.Value)
				{
					xmlElement3.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
				}
				else
				{
					xmlElement3.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement2.AppendChild(xmlElement3);
				xmlElement3 = xmlRootElement.OwnerDocument.CreateElement("documentation");
				if (rd["documentation"] != System.DBNull.Value)
				{
					xmlElement3.InnerText = (string)rd["documentation"];
				}
				else
				{
					xmlElement3.SetAttribute("nil", schemaInstanceURI, "true");
				}
				xmlElement2.AppendChild(xmlElement3);
				xmlElement.AppendChild(xmlElement2);
				xmlRootElement.AppendChild(xmlElement);
			});
		}
		/// <summary>
		/// Imports one exported record. The reader only moves forward, so fields are read in the
		/// same order FillXmlWorksheetData writes them. A record is dropped if its IPCC code is not
		/// in ipccList, or if either custom type id has no mapping in LandType.LandTypeImportIds.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			xmlRecord.ReadToFollowing("countryCode");
			string countryCode = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
			// Records for unlisted categories are skipped before handleIpccCode is called.
			if (!ipccList.Contains(ipccCode))
			{
				return;
			}
			// handleIpccCode runs before the land-type mapping check, so it is also called for
			// records that are dropped further down.
			handleIpccCode(ipccCode);
			IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);
			if (ipccCategory.LandTypeConversionDataEmpty)
			{
				ipccCategory.FillLandTypeConversionData();
			}
			// The imported initial id is mapped through the table for the category's initial land
			// type. The final id always goes through the table at key 2.
			int id = ipccCategory.LandTypeIdInitial;
			xmlRecord.ReadToFollowing("cltIdInit");
			string cltIdInit = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("cltIdFinal");
			string cltIdFinal = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("vegetation");
			string vegetation = "'" + EscapeSqlString(xmlRecord.ReadString()) + "'";
			xmlRecord.ReadToFollowing("deadWoodNew");
			string deadWoodNew;
			// A nil element becomes the literal NULL. Otherwise ToSqlNumber turns any value that
			// does not parse into NULL too.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				deadWoodNew = "NULL";
			}
			else
			{
				deadWoodNew = ToSqlNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("deadWoodOld");
			string deadWoodOld;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				deadWoodOld = "NULL";
			}
			else
			{
				deadWoodOld = ToSqlNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("timePeriod");
			string timePeriod;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				timePeriod = "NULL";
			}
			else
			{
				timePeriod = ToSqlNumber(xmlRecord.ReadString());
			}
			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				documentation = "'" + EscapeSqlString(xmlRecord.ReadString()) + "'";
			}
			// Every field has already been read, so returning here still leaves the reader past
			// this record.
			if (!LandType.LandTypeImportIds[id].ContainsKey(System.Convert.ToInt32(cltIdInit)) || !LandType.LandTypeImportIds[2].ContainsKey(System.Convert.ToInt32(cltIdFinal)))
			{
				return;
			}
			string text = "INSERT INTO worksheet_3B2_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			text += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
			// The inserted row uses the current inventory with the country code from the XML, and
			// local ids looked up from the import maps.
			text = text + ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + EscapeSqlString(countryCode) + "', '" + EscapeSqlString(ipccCode) + "', ";
			text = text + LandType.LandTypeImportIds[id][System.Convert.ToInt32(cltIdInit)] + ", ";
			text = text + LandType.LandTypeImportIds[2][System.Convert.ToInt32(cltIdFinal)] + ", ";
			text = text + vegetation + ", " + deadWoodNew + ", " + deadWoodOld + ", " + timePeriod + ", ";
			text = text + documentation + ")";
			dbCommand.CommandText = text;
			CmdExecutor.executeNonQuery(dbCommand);
			// Seeds default rows for this pair in every existing inventory that has none. The row
			// just inserted makes the current inventory count as initialized, so it receives no
			// extra default rows. Other inventories get the Deadwood and Litter pair.
			InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(id).GetCustomLandType(LandType.LandTypeImportIds[id][System.Convert.ToInt32(cltIdInit)]), Managers.MngLandType.GetItem(2).GetCustomLandType(LandType.LandTypeImportIds[2][System.Convert.ToInt32(cltIdFinal)]));
		}
		/// <summary>
		/// Deletes one inventory's rows for one category. The country code comes from
		/// LandType.LandTypeImportCountryCode, not from ShrItems.Country.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "DELETE FROM worksheet_3B2_5 WHERE ";
			text = text + "country_code = '" + EscapeSqlString(LandType.LandTypeImportCountryCode) + "' AND ";
			text = text + "inventory_id = " + inventoryId.ToString() + " AND ";
			text = text + "ipcc_code = '" + EscapeSqlString(ipccCode) + "'";
			dbCommand.CommandText = text;
			CmdExecutor.executeNonQuery(dbCommand);
		}
		/// <summary>
		/// Adds this worksheet's CO2 (gas id 1) in Gg to the row's em_co2. The aggregate's
		/// IpccCode96 is passed on, so the 5B, 5D and 5E filters in GetCarbonStockData apply here.
		/// </summary>
		public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
		{
			row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
		}
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}
		/// <summary>
		/// Reports whether any row exists for this inventory, country, category and custom-type
		/// pair. Either the Deadwood or the Litter row alone is enough to return true.
		/// </summary>
		public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			text = "SELECT COUNT(*) FROM worksheet_3B2_5 WHERE ";
			text = text + "inventory_id = " + inventoryId.ToString() + " AND ";
			text = text + "country_code = '" + EscapeSqlString(countryCode) + "' AND ";
			text = text + "ipcc_code = '" + EscapeSqlString(ipccCode) + "' AND ";
			text = text + "clt_id_init = " + cltI.Id.ToString() + " AND ";
			text = text + "clt_id_final = " + cltF.Id.ToString();
			dbCommand.CommandText = text;
			if ((int)CmdExecutor.executeScalar(dbCommand) == 0)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// For every existing inventory where the pair has no rows, inserts one 'Deadwood' and one
		/// 'Litter' row. Each has dead_wood_new 0, dead_wood_old NULL, time_period 1 and no
		/// documentation. Inventories that already have rows for the pair are left as they are.
		/// </summary>
		public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			// A single DbCommand is reused. Its CommandText is replaced before each execution.
			foreach (System.Collections.Generic.KeyValuePair<int, short> current in Inventory.GetExistingInventoryYears())
			{
				if (!DataInitialized(countryCode, current.Key, ipccCode, cltI, cltF))
				{
					text = "INSERT INTO worksheet_3B2_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					text += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
					text = text + current.Key.ToString() + ", '";
					text = text + EscapeSqlString(countryCode) + "', '";
					text = text + EscapeSqlString(ipccCode) + "', ";
					text = text + cltI.Id.ToString() + ", ";
					text = text + cltF.Id.ToString() + ", 'Deadwood', 0, NULL, 1, NULL)";
					dbCommand.CommandText = text;
					CmdExecutor.executeNonQuery(dbCommand);
					text = "INSERT INTO worksheet_3B2_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					text += "vegetation, dead_wood_new, dead_wood_old, time_period, documentation) VALUES (";
					text = text + current.Key.ToString() + ", '";
					text = text + EscapeSqlString(countryCode) + "', '";
					text = text + EscapeSqlString(ipccCode) + "', ";
					text = text + cltI.Id.ToString() + ", ";
					// Same values as the Deadwood row except for the vegetation label.
					text = text + cltF.Id.ToString() + ", 'Litter', 0, NULL, 1, NULL)";
					dbCommand.CommandText = text;
					CmdExecutor.executeNonQuery(dbCommand);
				}
			}
		}
		/// <summary>
		/// Runs for each timeseries cell as it is created. For litter rows whose initial type is
		/// the land type with id 1, the dead_wood_old cell shows the forest custom type's Litter
		/// value and is locked against editing.
		/// </summary>
		protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, System.Data.IDataRecord rd)
		{
			if (ShrItems.IpccCategory.LandTypeIdInitial != 1)
			{
				return;
			}
			// Only the dead_wood_old parameter is affected. Every other cell keeps its stored
			// value and editability.
			if (!(tsCell.Parameter.DbColumnName != "dead_wood_old"))
			{
				string text = Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty);
				if (!(text.ToLower() != "litter"))
				{
					// If the custom type is not a CustomLandTypeForest, the stored value stays in
					// place, but the cell is still made read-only below.
					CustomLandTypeForest customLandTypeForest = Managers.MngLandType.GetItem(1).GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeForest;
					if (customLandTypeForest != null)
					{
						tsCell.Value = customLandTypeForest.Litter;
					}
					tsCell.IsEditable = false;
				}
			}
		}
		public System.Collections.Generic.IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
		{
			return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
		}
		/// <summary>
		/// Returns one DOM entry in "t" holding the sum of area × annual stock change over the
		/// category's rows for one inventory. ipccCode96 works as a filter: "5D" returns an empty
		/// list, "5E" skips rows whose initial custom type's land type has abbreviation FL or GL,
		/// and "5B" skips all other rows.
		/// </summary>
		private System.Collections.Generic.IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
		{
			if (ipccCode96 == "5D")
			{
				return new System.Collections.Generic.List<CarbonStockData>();
			}
			DbCommand dbCommand = CmdFactory.getDbCommand();
			string text = string.Empty;
			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
			// LandTypeIdInitial is read below, so the conversion data must be loaded first.
			if (ipcc.LandTypeConversionDataEmpty)
			{
				ipcc.FillLandTypeConversionData();
			}
			// The area join pins the final land type id to 2 while taking the initial id from the
			// category. Rows without a matching area record get a null area, which counts as 0.
			text = "SELECT m.area_change as area, ws.dead_wood_new, ws.dead_wood_old, ws.time_period, ws.clt_id_init, ws.vegetation ";
			text += "FROM (worksheet_3B2_5 ws ";
			text += "LEFT JOIN afolu_annual_area m ON (";
			text += "m.inventory_id = ws.inventory_id AND ";
			text += "m.country_code = ws.country_code AND ";
			text = text + "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
			text += "m.land_type_id_final = 2 AND ";
			text += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
			text += "m.land_type_custom_id_final = ws.clt_id_final)) ";
			text += "WHERE ";
			text = text + "ws.inventory_id = " + inventoryId.ToString() + " AND ";
			text = text + "ws.country_code = '" + EscapeSqlString(countryCode) + "' AND ";
			text = text + "ws.ipcc_code = '" + EscapeSqlString(ipccCode) + "'";
			dbCommand.CommandText = text;
			double carbonStock = 0.0;
			CmdExecutor.executeReader(dbCommand, delegate(System.Data.IDataRecord rd)
			{
				ICustomLandType customLandType = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
				CustomLandTypeForest customLandTypeForest = customLandType as CustomLandTypeForest;
				// A row is dropped by the 5E or 5B filter before it adds anything. An empty
				// ipccCode96 matches neither, so every row counts.
				if (customLandType.LandTypeCommonData.LandType.Abbr == "FL" || customLandType.LandTypeCommonData.LandType.Abbr == "GL")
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
				double annualChange = 0.0;
				// A null or zero time period gives an annual change of 0, which also avoids
				// dividing by zero.
				if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) != 0)
				{
					double oldStock;
					// Litter rows with a forest custom type use its Litter value as the old stock,
					// matching the grid. Otherwise a null dead_wood_old counts as 0.
					if (Utilities.Convert2StringOrDefault(rd["vegetation"], string.Empty).ToLower() == "litter" && customLandTypeForest != null)
					{
						oldStock = customLandTypeForest.Litter;
					}
					else
					{
						oldStock = Utilities.Convert2DoubleOrDefault(rd["dead_wood_old"], 0.0);
					}
					// Example: new 5, old 3, time_period 20 gives (5 − 3) / 20 = 0.1 per year.
					// With an area of 10 that adds 1.0 to carbonStock.
					annualChange = (Utilities.Convert2DoubleOrDefault(rd["dead_wood_new"], 0.0) - oldStock) / (short)rd["time_period"];
				}
				carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0.0) * annualChange;
			});
			// Even with no rows, this returns one DOM entry with value 0.
			return new System.Collections.Generic.List<CarbonStockData>
			{
				new CarbonStockData(CarbonStockType.DOM, carbonStock, "t")
			};
		}
		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
		/// a'b becomes a''b. Null stays null.
		/// </summary>
		private static string EscapeSqlString(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
		/// <summary>
		/// Returns the trimmed input when it parses as a floating-point number in invariant
		/// culture, and NULL otherwise. So " 2.5 " becomes "2.5", while "1,5" and "" become NULL,
		/// because thousands separators are not allowed.
		/// </summary>
		private static string ToSqlNumber(string value)
		{
			double number;
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return value.Trim();
			}
			return "NULL";
		}
		/// <summary>
		/// Column captions for the grid, read from the localized text table.
		/// </summary>
		private string SubcategoriesForReportingYear
		{
			get
			{
				return getText(666);
			}
		}
		private string DeadWoodNew
		{
			get
			{
				return string.Format("{0} {1}", getText(710), getText(711));
			}
		}
		private string DeadWoodOld
		{
			get
			{
				return string.Format("{0} {1}", getText(712), getText(711));
			}
		}
		private string TimePeriod
		{
			get
			{
				return string.Format("{0} (yr)", getText(713));
			}
		}
		private string VegetationType
		{
			get
			{
				return getText(636);
			}
		}
	}
}
