/*
 * Keeps a worksheet of soil carbon change for land converted from one land type to another, with
 * one row per pair of initial and final custom land types in each inventory, and turns it into CO2
 * emissions. Filling the grid first adds default rows (time period 20, no documentation) in every
 * existing inventory for each valid managed transition and deletes rows for excluded pairs, then
 * reads the current inventory's rows joined with that year's area. Only time period and
 * documentation are stored; reference stock and factors are read from the custom land types each
 * time. GetCarbonStockData turns stored rows into a soil change that ComputeEmissions sums over
 * IPCC codes, and the XML methods export and import the stored columns, mapping land type ids on
 * import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
	internal class ws3B6_2 : AWorksheetExt, ICarbonStockChange, IDataResetable
	{
		#region Constructors

		public ws3B6_2(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{

		}

		#endregion

		#region IWorkspiralExt Members

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Copies every row of the source inventory into the target inventory in a single
			// INSERT ... SELECT. Only the target id is swapped in. record_id is not in the column
			// list, so the copied rows don't carry the source ids.
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "INSERT INTO worksheet_3B6_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "time_period, documentation) ";
			query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
			query += "time_period, documentation ";
			query += "FROM worksheet_3B6_2 WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString();

			dbCmd.CommandText = query;
			CmdExecutor.executeNonQuery(dbCmd);
		}

		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			// Both rows and columns are dropped, so calling this again rebuilds the schema from
			// scratch rather than adding duplicate columns.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			DataColumn dc = null;

			// The row identifier expression below needs LandTypeIdInitial, which comes from the
			// conversion data, so that data is loaded first when it is empty.
			if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
			{
				ShrItems.IpccCategory.FillLandTypeConversionData();
			}

			// The identifier and the parameter list are rebuilt on each call, so they always match
			// the columns defined below.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			Parameters.Clear();

			// record_id is the key that ModifyRow uses in its WHERE clause, so every row read from
			// the database must carry it.
			dc = new DataColumn("record_id", Type.GetType("System.Int32"));
			dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);
			
			dc = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			// Identifies rows by the custom name of the initial land type, using a subquery
			// against that land type's own table, which is resolved from the category's initial
			// land type id.
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dc.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
			{
				Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
			});

			dc = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dc.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
			{
				Expression = "(SELECT clt.custom_name FROM custom_other_land_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
			});

			// area and the columns marked ReadOnly come from the area entries and land type
			// objects and are not written back by ModifyRow.
			dc = new DataColumn("area", Type.GetType("System.Double"));
			dc.ReadOnly = true;
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("soc_ref", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			// The default of 20 matches the value that InitializeData writes into new database
			// rows.
			dc = new DataColumn("time_period", Type.GetType("System.Int16"));
			dc.DefaultValue = 20;
			ipccDataTable.Columns.Add(dc);
			// Registers time_period as the only timeseries parameter of this worksheet, labeled by
			// the TimePeriod text.
			Parameters.Add(new TimeseriesParameter<Int16?, int>(dc, TimePeriod, ParameterType.Other));

			// The three current factors come from the final custom land type and the three _prev
			// factors from the initial one, as FillWorksheetData assigns them.
			dc = new DataColumn("factor_lu", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("factor_mr", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("factor_i", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("factor_lu_prev", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("factor_mr_prev", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("factor_i_prev", Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dc);

			dc = new DataColumn("documentation", Type.GetType("System.String"));
			dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);
		}

		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = "";

			ipccDataTable.Clear();

			try
			{
				// Both land types come from the selected IPCC category, and the nested loops below
				// visit every initial and final custom land type pair.
				LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

				foreach (ICustomLandType cltInit in ltInitial.ListCustomLandType)
				{
					foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
					{
						// Pairs whose final land type is not managed are skipped entirely: no rows
						// are added for them and none are deleted.
						if (cltFinal.LandTypeCommonData.Managed)
						{
							// A managed final land type with SoilTypeId 7 has its transition
							// deleted from this worksheet, whatever the initial land type is.
							if (cltFinal.LandTypeCommonData.SoilTypeId == 7)
							{
								LandTypeCommonData.DeleteTransition("worksheet_3B6_2", cltInit, cltFinal);
							}
							else
							{
								if (!LandTypeCommonData.IsTransissionValid(cltInit, cltFinal)) // invalid transition
								{
									LandTypeCommonData.DeleteTransition("worksheet_3B6_2", cltInit, cltFinal);
								}
								else
								{
									// Adds the default rows for this pair in every existing
									// inventory that lacks them; rows that already exist keep
									// their values.
									InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInit, cltFinal);
								}
							}
						}
					}
				}

				query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
				query += "a.time_period, a.documentation, b.area ";
				query += "FROM (worksheet_3B6_2 a ";
				// A LEFT JOIN keeps rows that have no area entry for the current year, and their
				// area becomes DBNull.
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

				dbcmd.CommandText = query;

				CmdExecutor.executeReader(
					dbcmd,
					delegate(IDataRecord rd)
					{
						ICustomLandType cltInit = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
						// The `as` cast yields null when the final custom land type is not a
						// CustomLandTypeOtherLand, and such rows are then left out of the table
						// along with rows whose ids no longer resolve.
						CustomLandTypeOtherLand cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeOtherLand;

						if (cltInit != null && cltFinal != null)
						{
							DataRow dr = ipccDataTable.NewRow();

							dr["record_id"] = rd["record_id"];
							dr["LandTypeInit"] = ltInitial;
							dr["LandTypeFinal"] = ltFinal;
							dr["CustomLandTypeInit"] = cltInit;
							dr["CustomLandTypeFinal"] = cltFinal;
							dr["area"] = rd["area"];
							// The reference stock always comes from the final land type.
							// GetCarbonStockData uses it on both sides of the difference too.
							dr["soc_ref"] = cltFinal.ReferenceCarbonStock;
							dr["time_period"] = rd["time_period"];
							dr["factor_lu"] = cltFinal.RelativeStockChangeFactorLandUse;
							dr["factor_mr"] = cltFinal.RelativeStockChangeFactorTillage;
							dr["factor_i"] = cltFinal.RelativeStockChangeFactorInput;
							dr["factor_lu_prev"] = cltInit.RelativeStockChangeFactorLandUse;
							dr["factor_mr_prev"] = cltInit.RelativeStockChangeFactorTillage;
							dr["factor_i_prev"] = cltInit.RelativeStockChangeFactorInput;
							dr["documentation"] = rd["documentation"];

							ipccDataTable.Rows.Add(dr);
						}
					}
					);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Rows are not added or deleted through the grid. They are created by InitializeData and
		/// removed by DeleteTransition or ResetData.
		/// </summary>
		protected override void AddRow(DataRow row)
		{ }
		/// <summary>
		/// Only time_period and documentation are written, since every other column is derived. A
		/// null documentation value is stored as NULL, and the row is found by its record_id.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string query = "";
			DbCommand dbcmd = CmdFactory.getDbCommand();

			query = "UPDATE worksheet_3B6_2 SET ";
			query += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
			query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			query += "WHERE record_id = " + row["record_id"].ToString();

			dbcmd.CommandText = query;
			CmdExecutor.executeNonQuery(dbcmd);
		}
		protected override void DeleteRow(DataRow row)
		{ }
		public override void InitializeEFTable(IpccEfTable efTable)
		{ }
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{ }
		/// <summary>
		/// Public entry point with no 1996 code, so GetCarbonStockData is never short-circuited by
		/// the 5B/5E rule on this path.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			return ComputeEmissions(inventoryYear, ipccCodeList, gasId, string.Empty);
		}
		private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
		{
			// Only gas id 1 is computed; any other gas returns a zero emission in Gg.
			if (gasId != 1) { return new Emission(gasId, 0, "Gg"); }

			Emission result = new Emission(1, 0, "Gg");
			int invId = 0;

			try
			{
				// An inventory year with no inventory throws ArgumentOutOfRangeException, and the
				// zero result is returned instead.
				invId = Inventory.GetIdByYear(inventoryYear);
			}
			catch (ArgumentOutOfRangeException)
			{
				return result;
			}

			IList<CarbonStockData> csdList;

			// Each IPCC code is computed separately and added to the total. An empty list leaves
			// the result at 0 Gg.
			foreach (string ipccCode in ipccCodeList)
			{
				csdList = GetCarbonStockData(invId, ShrItems.Country.Code, ipccCode, ipccCode96);
				result += CarbonStockData.ComputeEmissions(csdList);
			}

			return result;
		}
		/// <summary>
		/// No activity list is provided for this worksheet, so callers receive null.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{ return null; }
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Reads activity data limits for the given inventory and category. If no row matches,
			// adLimits keeps its previous values; if several match, the last one read wins.
			query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B6_1'";

			dbcmd.CommandText = query;
			CmdExecutor.executeReader(
			  dbcmd,
			  delegate(IDataRecord data)
			  {
				  // The casts require non-null double columns; a DBNull value would throw
				  // InvalidCastException.
				  adLimits.LowerLimit = (double)data["ad_u_lower"];
				  adLimits.UpperLimit = (double)data["ad_u_upper"];
			  }
			);
		}
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Same lookup as FillAdUncertainties, narrowed further by the gas id in the
			// parameters.
			query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B6_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();

			dbcmd.CommandText = query;
			CmdExecutor.executeReader(
			  dbcmd,
			  delegate(IDataRecord data)
			  {
				  efLimits.LowerLimit = (double)data["ef_u_lower"];
				  efLimits.UpperLimit = (double)data["ef_u_upper"];
			  }
			);
		}
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Saves by updating first. When no row is affected, the INSERT below creates the row,
			// so repeated saves never duplicate it.
			query = "UPDATE uncertainty_ad_ext SET ";
			// Limits are written in invariant culture so a comma decimal separator cannot break
			// the SQL number literal.
			query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			// Saving uses the current inventory rather than param.InventoryId, unlike the fill
			// methods.
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B6_1'";

			dbcmd.CommandText = query;
			if (CmdExecutor.executeNonQuery(dbcmd) == 0)
			{
				query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B6_1', ";
				query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

				dbcmd.CommandText = query;
				CmdExecutor.executeNonQuery(dbcmd);
			}
		}

		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Update-then-insert like SaveAdUncertainties, with gas_id as an extra key and
			// inserted column.
			query = "UPDATE uncertainty_ef_ext SET ";
			query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			query += "WHERE ";
			query += "country_code = '" + ShrItems.Country.Code + "' AND ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			query += "worksheet = 'worksheet_3B6_1' AND ";
			query += "gas_id = " + param.Gas.Id.ToString();

			dbcmd.CommandText = query;
			if (CmdExecutor.executeNonQuery(dbcmd) == 0)
			{
				query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				query += "'" + ShrItems.Country.Code + "', ";
				query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				query += "'" + param.IpccCategory.IpccCode + "', ";
				query += "'worksheet_3B6_1', ";
				query += param.Gas.Id.ToString() + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

				dbcmd.CommandText = query;
				CmdExecutor.executeNonQuery(dbcmd);
			}
		}

		#endregion

		#region ISaveXmlExt Members

		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
			// Exports only the stored columns. Area, stock and factors are not written because
			// they are rebuilt from other tables on fill.
			string query = "SELECT clt_id_init, clt_id_final, time_period, documentation ";

			query += "FROM worksheet_3B6_2 WHERE ";
			query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			query += "country_code = '" + (ShrItems.Country.Code ?? string.Empty).Replace("'", "''") + "' AND ";
			query += "ipcc_code = '" + (ipccCode ?? string.Empty).Replace("'", "''") + "'";

			dbcmd.CommandText = query;
			CmdExecutor.executeReader(
				dbcmd,
				delegate(IDataRecord rd)
				{
					// Each database row becomes a record element wrapping a worksheet3B62 element.
					// SaveXmlRecord reads the child elements back in this order: countryCode,
					// ipccCode, cltIdInit, cltIdFinal, timePeriod, documentation.
					XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
					XmlElement xmlLocalRootElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B62");
					XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");

					xmlDataElement.InnerText = ShrItems.Country.Code;
					xmlLocalRootElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
					xmlDataElement.InnerText = ipccCode;
					xmlLocalRootElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
					xmlDataElement.InnerText = rd["clt_id_init"].ToString();
					xmlLocalRootElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
					xmlDataElement.InnerText = rd["clt_id_final"].ToString();
					xmlLocalRootElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
					if (rd["time_period"] != DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
					}
					else
					{
						// A null column is written as an empty element with the XML Schema
						// instance nil attribute set to true, which SaveXmlRecord checks to
						// restore NULL.
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlLocalRootElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
					if (rd["documentation"] != DBNull.Value)
					{
						xmlDataElement.InnerText = (string)rd["documentation"];
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlLocalRootElement.AppendChild(xmlDataElement);

					xmlRecordElement.AppendChild(xmlLocalRootElement);
					xmlRootElement.AppendChild(xmlRecordElement);
				}
			);
		}
		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = "";
			string countryCode = "", ipccCode = "", cltIdInitTMP = "", cltIdFinalTMP = "";
			string timePeriodTMP = "", documentationTMP = "" ;

			// ReadToFollowing only moves forward, so the elements must be read in the same order
			// FillXmlWorksheetData writes them.
			xmlRecord.ReadToFollowing("countryCode");
			countryCode = xmlRecord.ReadString();
			xmlRecord.ReadToFollowing("ipccCode");
			ipccCode = xmlRecord.ReadString();

			// Records of categories not in ipccList are ignored. The rest of the record is then
			// left unread, and nothing is inserted.
			if (ipccList.Contains(ipccCode))
			{
				handleIpccCode(ipccCode);

				IpccCategory ipccCat = Managers.MngIpccCategory.GetItem(ipccCode);

				// LandTypeIdInitial of the imported category depends on the conversion data, so it
				// is loaded before use.
				if (ipccCat.LandTypeConversionDataEmpty)
				{
					ipccCat.FillLandTypeConversionData();
				}

				int initialLandType = ipccCat.LandTypeIdInitial;

				xmlRecord.ReadToFollowing("cltIdInit");
				cltIdInitTMP = xmlRecord.ReadString();
				xmlRecord.ReadToFollowing("cltIdFinal");
				cltIdFinalTMP = xmlRecord.ReadString();

				xmlRecord.ReadToFollowing("timePeriod");
				if (xmlRecord.GetAttribute("xsi:nil") == "true")
				{
					timePeriodTMP = "NULL";
				}
				else
				{
					short timePeriod;
					// A time period that does not parse as a 16-bit integer in invariant culture
					// is stored as NULL. For example, "20" becomes 20, but "20.5" or "abc" becomes
					// NULL.
					timePeriodTMP = short.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out timePeriod)
						? timePeriod.ToString(CultureInfo.InvariantCulture)
						: "NULL";
				}

				xmlRecord.ReadToFollowing("documentation");
				if (xmlRecord.GetAttribute("xsi:nil") == "true")
				{
					documentationTMP = "NULL";
				}
				else
				{
					// Single quotes are doubled so that the text stays one SQL string literal;
					// "it's" becomes 'it''s'.
					documentationTMP = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
				}

				// LandTypeImportIds maps ids from the imported file to local custom land type ids,
				// per land type. The row is inserted only when both the initial and the final
				// (land type 6) ids have a mapping; otherwise the record is dropped silently.
				// Convert.ToInt32 throws FormatException on a non-numeric id.
				if (LandType.LandTypeImportIds[initialLandType].ContainsKey(Convert.ToInt32(cltIdInitTMP)) &&
					LandType.LandTypeImportIds[6].ContainsKey(Convert.ToInt32(cltIdFinalTMP)))
				{
					query = "INSERT INTO worksheet_3B6_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					query += "time_period, documentation) VALUES (";
					query += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
					query += LandType.LandTypeImportIds[initialLandType][Convert.ToInt32(cltIdInitTMP)] + ", ";
					query += LandType.LandTypeImportIds[6][Convert.ToInt32(cltIdFinalTMP)] + ", ";
					query += timePeriodTMP + ", ";
					query += documentationTMP + ")";

					dbcmd.CommandText = query;
					CmdExecutor.executeNonQuery(dbcmd);

					// After the imported row is inserted for the current inventory, default rows
					// are added for the same pair in every other inventory that lacks one. The
					// current inventory already has its row, so it is skipped.
					InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(initialLandType).GetCustomLandType(LandType.LandTypeImportIds[initialLandType][Convert.ToInt32(cltIdInitTMP)]),
									Managers.MngLandType.GetItem(6).GetCustomLandType(LandType.LandTypeImportIds[6][Convert.ToInt32(cltIdFinalTMP)]));
				}
			}
		}

		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "DELETE FROM worksheet_3B6_2 WHERE ";
			// Rows are matched on the import country code rather than the currently selected
			// country, together with the given inventory and category.
			query += "country_code = '" + (LandType.LandTypeImportCountryCode ?? string.Empty).Replace("'", "''") + "' AND ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ipcc_code = '" + (ipccCode ?? string.Empty).Replace("'", "''") + "'";

			dbcmd.CommandText = query;
			CmdExecutor.executeNonQuery(dbcmd);
		}
		#endregion

		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// Adds this worksheet's CO2 in Gg to the running em_co2 total of the row. The column
			// must already hold a double, because DBNull would fail the cast. The 1996 code is
			// passed on so that 5B and 5E aggregates contribute nothing.
			row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg().Value;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
			// actualmente no estan soportadas las incertidumbres en esta categoria
		}
		/// <summary>
		/// Returns true when at least one row exists for this inventory, country, category and land
		/// type pair. COUNT(*) is cast to int, so the provider must return an Int32.
		/// </summary>
		public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT COUNT(*) FROM worksheet_3B6_2 WHERE ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "country_code = '" + (countryCode ?? string.Empty).Replace("'", "''") + "' AND ";
			query += "ipcc_code = '" + (ipccCode ?? string.Empty).Replace("'", "''") + "' AND ";
			query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
			query += "clt_id_final = " + cltF.Id.ToString();

			dbcmd.CommandText = query;
			if ((int)CmdExecutor.executeScalar(dbcmd) == 0) { return false; }
			return true;
		}

		public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			// Keys of the existing inventory years are inventory ids, and each inventory that
			// lacks a row for the pair gets one with time period 20 and NULL documentation.
			// Calling this twice adds no duplicates, because DataInitialized is checked first.
			foreach (var existingInvYear in Inventory.GetExistingInventoryYears())
			{
				if (!this.DataInitialized(countryCode, existingInvYear.Key, ipccCode, cltI, cltF))
				{
					query = "INSERT INTO worksheet_3B6_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
					query += "time_period, documentation) VALUES (";
					query += existingInvYear.Key + ", '" + (countryCode ?? string.Empty).Replace("'", "''") + "', '" + (ipccCode ?? string.Empty).Replace("'", "''") + "', ";
					query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", 20, NULL)";
					dbcmd.CommandText = query;
					CmdExecutor.executeNonQuery(dbcmd);
				}
			}			
		}

		#region ICarbonStockChange Members

		public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
		{
			return GetCarbonStockData(inventoryId, countryCode, ipccCode, string.Empty);
		}
		private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
		{
			// For the 1996 codes 5B and 5E, an empty list is returned without touching the
			// database, so those aggregates add zero.
			if (ipccCode96 == "5B" || ipccCode96 == "5E") return new List<CarbonStockData>();
			DbCommand dbcmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
			if (ipcc.LandTypeConversionDataEmpty) { ipcc.FillLandTypeConversionData(); }

			query = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
			query += "FROM (worksheet_3B6_2 ws ";
			query += "LEFT JOIN afolu_area_entry m ON (";
			// The area is taken from the year of the given inventory, and the final land type is
			// fixed at 6 in both the join and the lookups below.
			query += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
			query += "m.country_code = ws.country_code AND ";
			query += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
			query += "m.land_type_id_final = 6 AND ";
			query += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
			query += "m.land_type_custom_id_final = ws.clt_id_final)) ";
			query += "WHERE ";
			query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
			query += "ws.country_code = '" + (countryCode ?? string.Empty).Replace("'", "''") + "' AND ";
			query += "ws.ipcc_code = '" + (ipccCode ?? string.Empty).Replace("'", "''") + "'";

			dbcmd.CommandText = query;

			double soilMineralChange = 0;

			CmdExecutor.executeReader(
			  dbcmd,
			  delegate(IDataRecord rd)
			  {
				  ICustomLandType ltInitial = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
				  ICustomLandType ltFinal = Managers.MngLandType.GetItem(6).GetCustomLandType((int)rd["clt_id_final"]);

				  if (ltInitial != null && ltFinal != null)
				  {
					// Rows with a null or zero time period are skipped, which also avoids dividing
					// by zero.
					if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) != 0)
					{
						// Change = area × (SOCref × final factors − SOCref × initial factors) /
						// time period, where a null area counts as 0. Example: area 100, SOCref
						// 50, final factors 1×1×1, initial factors 0.8×1×1 gives 100 × (50 − 40) /
						// 20 = 50, in tonnes.
						soilMineralChange += Utilities.Convert2DoubleOrDefault(rd["area"], 0) *
							  (
							  (ltFinal.ReferenceCarbonStock * ltFinal.RelativeStockChangeFactorLandUse * ltFinal.RelativeStockChangeFactorTillage * ltFinal.RelativeStockChangeFactorInput) -
							  (ltFinal.ReferenceCarbonStock * ltInitial.RelativeStockChangeFactorLandUse * ltInitial.RelativeStockChangeFactorTillage * ltInitial.RelativeStockChangeFactorInput)
							  ) / Utilities.Convert2DoubleOrDefault(rd["time_period"], 0);
					}
				  }
			  }
			);

			// The list always holds exactly one SoilsMineral entry, which is 0 when no row
			// contributed.
			List<CarbonStockData> result = new List<CarbonStockData>();
			result.Add(new CarbonStockData(CarbonStockType.SoilsMineral, soilMineralChange, "t"));
			return result;
		}

		#endregion

		#region private

		/// <summary>
		/// The localized text used as the label of both row identifier parameters in
		/// InitializeIpccDataTable.
		/// </summary>
		private string SubcategoriesForReportingYear
		{
			get
			{
				return this.getText(666);
			}
		}
		private string SOCRef
		{
			get
			{
				return string.Format("{0} {1}", this.getText(723), this.getText(711));
			}
		}
		/// <summary>
		/// Label of the time_period timeseries parameter: localized text followed by the unit
		/// "(yr)".
		/// </summary>
		private string TimePeriod
		{
			get
			{
				return string.Format("{0} (yr)", this.getText(724));
			}
		}
		/// <summary>
		/// Factor labels are localized text followed by "(-)", since the stock change factors have
		/// no unit.
		/// </summary>
		private string FactorLUCur
		{
			get
			{
				return string.Format("{0} (-)", this.getText(725));
			}
		}
		private string FactorMRCur
		{
			get
			{
				return string.Format("{0} (-)", this.getText(726));
			}
		}
		private string FactorICur
		{
			get
			{
				return string.Format("{0} (-)", this.getText(727));
			}
		}
		private string FactorLUPrev
		{
			get
			{
				return string.Format("{0} (-)", this.getText(728));
			}
		}
		private string FactorMRPrev
		{
			get
			{
				return string.Format("{0} (-)", this.getText(729));
			}
		}
		private string FactorIPrev
		{
			get
			{
				return string.Format("{0} (-)", this.getText(730));
			}
		}
		#endregion

		/// <summary>
		/// Deletes the rows of the inventory; the next fill creates the valid transitions again.
		/// </summary>
		public void ResetData(Inventory inventory)
		{
			// The three values bind to the ? placeholders in order: inventory id, then the current
			// country code, then the current category code.
			CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
				"DELETE FROM worksheet_3B6_2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
				inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
		}
	}
}
