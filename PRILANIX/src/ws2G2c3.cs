/*
 * Stores, reads and sums the rows of the worksheet_2G2c3 table. Each row holds a gas, an
 * application type, an activity, a previous activity, a_nk and documentation, stored under an
 * inventory and an IPCC code. InitializeIpccDataTable builds the in-memory layout,
 * FillWorksheetData loads it, and AddRow, ModifyRow and DeleteRow write single rows back, all
 * keyed by the inventory and category held in ShrItems. Emissions are computed in SQL as half of
 * the activity plus the previous activity. In the start year the previous activity comes from the
 * row's own prev_activity column; in later years it comes from last year's row with the same gas
 * and application type. XML export and import walk the same element sequence, so the order of
 * elements in FillXmlWorksheetData and SaveXmlRecord must stay aligned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System;
namespace PRILANIX {
	/// <summary>
	/// Worksheet without emission-factor or uncertainty data: those overrides are empty, and
	/// InitializeEFTable only clears the table it is given.
	/// </summary>
	internal class ws2G2c3 : AWorksheet {
		private Spirit.TranslationManager.ITranslator Translator = Program.Translator;

		public ws2G2c3(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) {
		}

		protected override void InitializeInventoryWorksheetData (Inventory inventory) {
		}
		
		protected override void InitializeInventoryUncertaintyActivityData (Inventory inventory) {
		}
		
		protected override void InitializeInventoryUncertaintyEFData (Inventory inventory) {
		}
		
		/// <summary>
		/// Duplicates every row of the source inventory under the target inventory's id, including
		/// the stored prev_activity. record_id is not in the column list, so the copies get fresh
		/// identifiers, as inserts in AddRow do.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData (Inventory sourceInventory, Inventory targetInventory) {
			DbCommand dbCommand;

			dbCommand = CmdFactory.getDbCommand();
			
			String queryText = String.Empty;
			
			queryText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, activity, a_nk,documentation, prev_activity) ";
			queryText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
			queryText += "application_type, activity, a_nk, documentation, prev_activity ";
			queryText += "FROM " + WorksheetName + " WHERE ";
			queryText += "inventory_id = " + sourceInventory.InventoryId.ToString();
			dbCommand.CommandText = queryText;
			
			CmdExecutor.executeNonQuery(dbCommand);
		}
		
		/// <summary>
		/// Rebuilds the table from scratch. gas_id and app_type become the row identifier, and
		/// activity becomes the one time-series parameter. prev_activity, a_nk and documentation
		/// are plain columns.
		/// </summary>
		public override void InitializeIpccDataTable (IpccDataTable ipccDataTable) {
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			DataColumn column = null;
			
			// A new identifier is created and Parameters is cleared first, so calling this again
			// does not stack duplicate entries.
			this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			this.Parameters.Clear();
			
			column = new DataColumn("record_id", Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			
			column = new DataColumn("gas_id", Type.GetType("System.Int32"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(column, "Gas"));
			
			column = new DataColumn("app_type", Type.GetType("System.String"));
			column.AllowDBNull = true;
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);
			// The second key is read from the application_type column of this table and labelled
			// with Legend. Together with gas_id it identifies a row, the same pair the
			// previous-year joins match on.
			RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column.Table.TableName, "application_type", this.Legend, "application_type"));

			column = new DataColumn("activity", Type.GetType("System.Double"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			// a_nk is named as the companion column that holds the notation for activity.
			Parameters.Add(new TimeseriesParameter<double?, int>(column, this.Activity, ParameterType.ActivityData, "a_nk"));
			
			column = new DataColumn("prev_activity", Type.GetType("System.Double"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
			
			// The empty default keeps a_nk non-null for new rows, matching the '' fallback used
			// when AddRow and ModifyRow write it.
			column = new DataColumn("a_nk", Type.GetType("System.String"));
			column.AllowDBNull = true;
			column.DefaultValue = "";
			ipccDataTable.Columns.Add(column);
			
			column = new DataColumn("documentation", Type.GetType("System.String"));
			column.AllowDBNull = true;
			ipccDataTable.Columns.Add(column);
		}

		protected override void FillWorksheetData (IpccDataTable ipccDataTable) {
			string selectStatement = string.Empty;

			// In the start year there is no earlier inventory to join, so the stored prev_activity
			// is shown as is.
			if (ShrItems.CurrentInventory.Year == ShrItems.YearStart) 	{
				selectStatement = string.Format (@"SELECT w.record_id, w.gas_id, w.application_type, w.activity, w.prev_activity, w.a_nk, w.documentation 
                                      FROM worksheet_2G2c3 w
                                      WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
				                                 ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode);
			}
			else {
				// For later years, prev_activity is last year's activity for the same gas and
				// application type. The LEFT OUTER JOIN keeps current rows with no match, giving
				// them a null prev_activity. For example, a row for gas 3 and type "A" with no
				// previous-year row for gas 3 and "A" still appears.
				selectStatement = string.Format (@"SELECT w.record_id, w.gas_id, w.application_type, w.activity, prev_w.activity AS prev_activity, w.a_nk, w.documentation 
                                      FROM worksheet_2G2c3 w LEFT OUTER JOIN 
                                           (
                                                SELECT pw.gas_id, pw.application_type, pw.activity
                                                FROM worksheet_2G2c3 pw
                                                WHERE pw.inventory_id = {2}
                                                  AND pw.ipcc_code = '{1}'
                                           ) prev_w ON prev_w.gas_id = w.gas_id AND prev_w.application_type = w.application_type
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'",
				                                 ShrItems.CurrentInventory.InventoryId.ToString(),
				                                 ShrItems.IpccCategory.IpccCode,
				                                 Inventory.GetInventoryIdOfPreviousYear(ShrItems.CurrentInventory.Year));
			}
			
			DbCommand dbCommandData = CmdFactory.getDbCommand ();
			dbCommandData.CommandText = selectStatement;

			// Clearing first makes the table hold only what this query returns.
			ipccDataTable.Clear ();
			CmdExecutor.executeReader (dbCommandData, data => 
			             {
					DataRow row = ipccDataTable.NewRow();
					row["record_id"] = data["record_id"];
					row["gas_id"] = data["gas_id"];
					// The database column application_type maps to the table column app_type;
					// AddRow and ModifyRow map it back.
					row["app_type"] = data["application_type"];
					row["activity"] = data["activity"];
					row["prev_activity"] = data["prev_activity"];
					row["a_nk"] = data["a_nk"];
					row["documentation"] = data["documentation"];
					ipccDataTable.Rows.Add(row);
			});
		}
		
		/// <summary>
		/// Inserts the row for the current inventory and category, then copies the generated key
		/// back into the row.
		/// </summary>
		protected override void AddRow (DataRow row) {
			string queryText = string.Empty;

			DbCommand dbcommand = CmdFactory.getDbCommand ();
			queryText =	@"INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, activity, " +
                        "a_nk, documentation, prev_activity) VALUES (";
            queryText += ShrItems.CurrentInventory.InventoryId + ", ";
            queryText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            queryText += row["gas_id"] + ", ";
            queryText += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["app_type"], "NULL"));
            queryText += string.Format("{0}, ", Utilities.FormatNumberToQueryValue(row["activity"]));
            // a_nk gets '' where the other text columns get NULL, in line with its empty default
            // in the table.
            queryText += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["a_nk"], "''"));
            queryText += string.Format("{0}, ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
			// prev_activity is stored only for the start year. Later years write NULL because
			// FillWorksheetData derives the value from the previous inventory instead.
			if (ShrItems.CurrentInventory.Year == ShrItems.YearStart) {
				queryText += Utilities.FormatNumberToQueryValue(row["prev_activity"]) + ")";
			}
			else {
				queryText += "NULL)";
			}

			dbcommand.CommandText = queryText;
            CmdExecutor.executeNonQuery (dbcommand);
			
			// The key of the insert is read back on the same command and written into record_id,
			// so that ModifyRow and DeleteRow can find the record later.
			queryText = "SELECT @@Identity";
			dbcommand.CommandText = queryText;
			row["record_id"] = (int)CmdExecutor.executeScalar(dbcommand);
		}

		/// <summary>
		/// Rewrites every editable column of the record found by its current record_id, with the
		/// same start-year rule for prev_activity as AddRow.
		/// </summary>
		protected override void ModifyRow (DataRow row) {
			string queryText = string.Empty;

			DbCommand dbcommand = CmdFactory.getDbCommand ();

			queryText =	@"UPDATE " + WorksheetName + " SET ";
			queryText += "gas_id = " + row["gas_id"].ToString() + ", ";
            queryText += string.Format("application_type = {0}, ",Utilities.FormatStringToQueryValue(row["app_type"],"NULL"));
            queryText += string.Format("activity = {0}, ", Utilities.FormatNumberToQueryValue(row["activity"]));
            queryText += string.Format("a_nk = {0}, ", Utilities.FormatStringToQueryValue(row["a_nk"], "''"));
            queryText += string.Format("documentation = {0}, ", Utilities.FormatStringToQueryValue(row["documentation"], "NULL"));
			if (ShrItems.CurrentInventory.Year == ShrItems.YearStart) {
				queryText += "prev_activity = " + Utilities.FormatNumberToQueryValue(row["prev_activity"]) + " ";
			}
			else {
				queryText += "prev_activity = NULL ";
			}
            queryText += "WHERE record_id = " + row["record_id"].ToString();

			dbcommand.CommandText = queryText;			

			CmdExecutor.executeNonQuery (dbcommand);
		}

		protected override void DeleteRow (DataRow row) {
			string queryText = string.Empty;

			DbCommand dbcommand = CmdFactory.getDbCommand ();

			// A deleted DataRow only exposes its Original version; reading the current value would
			// throw, so the key is taken from Original.
			queryText =	@"DELETE FROM " + WorksheetName + " WHERE record_id = " + 
			                 row["record_id", DataRowVersion.Original].ToString();

			dbcommand.CommandText = queryText;			

			CmdExecutor.executeNonQuery (dbcommand);
		}
		
		public override void InitializeEFTable (IpccEfTable efTable) {
			efTable.Clear();
			efTable.Columns.Clear();
		}
		
		public override void fillEFTable (IpccEfTable efTable, CrateEFParams param) {
		}
		
		/// <summary>
		/// Sums the emission of one gas over the given IPCC codes for a year, as 0.5 times
		/// (activity + previous activity), with nulls counted as 0. For example, activity 10 and
		/// previous activity 6 give 8. Grouping by em_unit_id yields one result row per unit.
		/// </summary>
		public override Emission ComputeEmissions (short inventoryYear, ArrayList ipccCodeList, short gasId) {
			DbCommand dbCommand;
			Emission em = null;
			dbCommand = CmdFactory.getDbCommand();			
			string queryText = string.Empty;
			
			if (inventoryYear == ShrItems.YearStart) {
				// Start year: the previous value is the row's own prev_activity column.
				queryText = string.Format("SELECT SUM(0.5 * (IIF(IsNull(ws.activity), 0, ws.activity) + IIF(IsNull(ws.prev_activity), 0, ws.prev_activity))) AS emissions, \r\n                                    g_ass.em_unit_id, '' AS e_nk\r\n                                    FROM ((worksheet_2G2c3 ws \r\n\t\t                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n                                            INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n                                    WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND g_ass.worksheet = '{3}'\r\n                                    GROUP BY g_ass.em_unit_id",
				                           inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
			}
			else {
				// Later years: previous values come from the same codes and gas in year
				// inventoryYear - 1, matched on gas and application type. The LEFT OUTER JOIN
				// counts a missing match as 0.
				queryText = string.Format("SELECT SUM(0.5 * (IIF(IsNull(ws.activity), 0, ws.activity) + IIF(IsNull(prev_ws.activity), 0, prev_ws.activity))) AS emissions, \r\n                                    g_ass.em_unit_id, '' AS e_nk\r\n                                    FROM ((worksheet_2G2c3 ws \r\n\t\t                                    LEFT OUTER JOIN           \r\n\t\t\t                                    (\r\n\t\t\t\t                                    SELECT pw.gas_id, pw.application_type, pw.activity               \r\n\t\t\t\t                                    FROM (worksheet_2G2c3 pw INNER JOIN inventory inner_i ON pw.inventory_id = inner_i.inventory_id)\r\n\t\t\t\t                                    WHERE inner_i.year = {1} AND pw.ipcc_code IN ({2}) AND pw.gas_id = {3}\r\n\t\t\t                                    ) prev_ws ON prev_ws.gas_id = ws.gas_id AND prev_ws.application_type = ws.application_type ) \r\n\t\t                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n                                            INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id \r\n                                    WHERE i.year = {0} AND ws.ipcc_code IN ({2}) AND ws.gas_id = {3} AND g_ass.worksheet = '{4}'\r\n                                    GROUP BY g_ass.em_unit_id",
				                           inventoryYear, inventoryYear - 1, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName);
			}
			
			dbCommand.CommandText = queryText;
			
			// Each result row (one per unit) is combined into em with the Emission + operator.
			CmdExecutor.executeReader(dbCommand, data => em += new Emission(gasId, data));
			
			// If the reader returns no rows, em stays null, and a zero emission in Gg is returned
			// instead.
			return em ?? new Emission(gasId, 0d, "Gg");
			
		}
		
		/// <summary>
		/// Adds this worksheet's emissions for a year into summary fields of the given row. The
		/// result is grouped per gas, gas group and unit, and the target field depends on the gas
		/// group and on Is96Mapping.
		/// </summary>
		public override void AddEmissions (DataRow row, short year, IpccAggList ipccAggList) {
			DbCommand dbCommand;
			
			dbCommand = CmdFactory.getDbCommand();
			
			string queryText = string.Empty;
			
			if (year == ShrItems.YearStart) {
				queryText = string.Format("SELECT SUM(0.5 * (IIF(IsNull(ws.activity), 0, ws.activity) + IIF(IsNull(ws.prev_activity), 0, ws.prev_activity))) AS sum_gas_em, g.gas_id, g.gas_group_id, g_ass.em_unit_id\r\n                                    FROM (((worksheet_2G2c3 ws \r\n\t\t                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n\t\t                                    INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n\t\t                                    INNER JOIN gas g ON g.gas_id = ws.gas_id)\r\n                                    WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND g_ass.worksheet = '{2}'\r\n                                GROUP BY g.gas_id, g.gas_group_id, g_ass.em_unit_id",
				                           year, IpccAggList.GetQueryFromIpccList(ipccAggList.IpccCodeList), WorksheetName);
			}
			else {
				// Unlike ComputeEmissions, the previous-year subquery covers all gases. It is
				// limited to this worksheet through its own join on ipcc_gas_ass.
				queryText = string.Format("SELECT SUM(0.5 * (IIF(IsNull(ws.activity), 0, ws.activity) + IIF(IsNull(prev_ws.activity), 0, prev_ws.activity))) AS sum_gas_em, g.gas_id, g.gas_group_id, g_ass.em_unit_id\r\n                                    FROM (((worksheet_2G2c3 ws \r\n\t\t                                    LEFT OUTER JOIN           \r\n\t\t\t                                    (\r\n\t\t\t\t                                    SELECT pw.gas_id, pw.application_type, pw.activity               \r\n\t\t\t\t                                    FROM (worksheet_2G2c3 pw INNER JOIN inventory inner_i ON pw.inventory_id = inner_i.inventory_id)\r\n\t\t\t\t\t                                    INNER JOIN ipcc_gas_ass inner_g_ass ON inner_g_ass.ipcc_code = pw.ipcc_code AND inner_g_ass.gas_id = pw.gas_id \r\n\t\t\t\t                                    WHERE inner_i.year = {1} AND pw.ipcc_code IN ({2}) AND inner_g_ass.worksheet = '{3}'\r\n\t\t\t                                    ) prev_ws ON prev_ws.gas_id = ws.gas_id AND prev_ws.application_type = ws.application_type ) \r\n\t\t                                    INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)\r\n\t\t                                    INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)\r\n\t\t                                    INNER JOIN gas g ON g.gas_id = ws.gas_id\r\n                                    WHERE i.year = {0} AND ws.ipcc_code IN ({2}) AND g_ass.worksheet = '{3}'\r\n                                GROUP BY g.gas_id, g.gas_group_id, g_ass.em_unit_id",
				                           year, year - 1, IpccAggList.GetQueryFromIpccList(ipccAggList.IpccCodeList), WorksheetName);
			}
			
			
			dbCommand.CommandText = queryText;
			
			CmdExecutor.executeReader(dbCommand,rd => {
				// A group with a null sum adds nothing.
				if (rd["sum_gas_em"] == System.DBNull.Value) return ;
				string fieldName = "";
				var multiply_with_GWP = true;
				// Only gas groups 5 and 7 pick a field. For any other group, fieldName stays empty
				// and the column check below handles it.
				switch ((short)rd["gas_group_id"]) {
					case 5:
						// Under Is96Mapping, gas ids 61 and 62 go to their own fields in plain Gg,
						// and other gases of the group go to em_pfc_other with GWP. Without it,
						// the whole group goes to em_pfc with GWP.
						if (ipccAggList.Is96Mapping) {
							switch((short)rd["gas_id"]) {
								case 61:
									fieldName = "em_pfc_cf4";
									multiply_with_GWP = false;
									break;
								case 62:
									fieldName = "em_pfc_c2f6";
									multiply_with_GWP = false;
									break;
								default:
									fieldName = "em_pfc_other";
									break;
							}
						}
						else {
							fieldName = "em_pfc";
						}
						break;
					case 7:
						fieldName = "em_sf6";
						// SF6 is converted with GWP only when Is96Mapping is off.
						multiply_with_GWP = !ipccAggList.Is96Mapping;
						break;
				}
				
				// If the target column is not in the row's table, the result is dropped.
				if (!row.Table.Columns.Contains(fieldName)) return;
				// The unit id is read as a short and widened to the int the constructor takes.
				var em = new Emission((short)rd["gas_id"], (double)rd["sum_gas_em"], (int)(short)rd["em_unit_id"]);
				if (multiply_with_GWP) {
					// Gases with a GWP value add their CO2 equivalent to the chosen field. Gases
					// without one add plain Gg to em_ohg2 only when Is96Mapping is off, and are
					// otherwise left out.
					if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"])) {
						// Values accumulate onto the field, so it must already hold a double; the
						// cast fails on DBNull.
						row[fieldName] = (double)row[fieldName] + em.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
					} else if (!ipccAggList.Is96Mapping) {
						row["em_ohg2"] = (double)row["em_ohg2"] + em.ToGg().Value;
					}
				}
				else {
					row[fieldName] = (double)row[fieldName] + em.ToGg().Value;
				}
			});
		}

		/// <summary>
		/// Returns one Activity per worksheet row of the year and IPCC code. The description is the
		/// application type, and the activity unit comes from ipcc_worksheet_ass for this
		/// worksheet.
		/// </summary>
		public override IList<Activity> GetActivityList (short inventoryYear, string ipccCode) {
			DbCommand dbCommand;

			dbCommand = CmdFactory.getDbCommand();
			var actList = new List<Activity>();
			
			string queryText = "SELECT ws.application_type AS description, ws.activity AS activity, ";
			queryText += "ipccws.activity_unit_id, ws.a_nk ";
			queryText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
			queryText += "WHERE ";
			queryText += "ws.inventory_id = i.inventory_id AND ";
			queryText += "i.year = " + inventoryYear.ToString() + " AND ";
			queryText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
			queryText += "ipccws.ipcc_code = ws.ipcc_code AND ";
			queryText += "ws.ipcc_code = '" + ipccCode + "'";
			dbCommand.CommandText = queryText;
			CmdExecutor.executeReader(dbCommand, data => actList.Add(new Activity(data)));
			
			return actList;
		}
		
		public override void FillUncertaintyAnalysisDataTable (UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {
		}
		
		/// <summary>
		/// Writes one record/worksheet2G2c3 element per row of the current inventory and code.
		/// Child elements appear in the order SaveXmlRecord reads them.
		/// </summary>
		protected override void FillXmlWorksheetData (XmlElement xmlRootElement, string ipccCode) {
			DbCommand dbCommand;
			string queryText;
			
			dbCommand = CmdFactory.getDbCommand();

            // XML Schema instance namespace, used for the nil attribute on null values.
            string schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";
			queryText = "SELECT gas_id, application_type, activity, a_nk, documentation, prev_activity ";
			queryText += "FROM worksheet_2G2c3 WHERE ";
			queryText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			queryText += "ipcc_code = '" + ipccCode + "'";
			dbCommand.CommandText = queryText;
			
			CmdExecutor.executeReader(dbCommand, 
					rd => {
		                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
		                XmlElement xmlRecordContentElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2c3");
		                
		                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode"); 
		                xmlElement.InnerText = ipccCode;
		                xmlRecordContentElement.AppendChild(xmlElement);
		                
                        xmlElement = xmlRootElement.OwnerDocument.CreateElement("gasId"); 
		                xmlElement.InnerText = rd["gas_id"].ToString();
		                xmlRecordContentElement.AppendChild(xmlElement);
		                
                        xmlElement = xmlRootElement.OwnerDocument.CreateElement("applicationType");
                        xmlElement.InnerText = rd["application_type"].ToString();
                        xmlRecordContentElement.AppendChild(xmlElement);
                        
                        xmlElement = xmlRootElement.OwnerDocument.CreateElement("activity");
                        if (rd["activity"] != System.DBNull.Value) {
                            // Invariant formatting keeps the decimal separator independent of the
                            // user's locale, so ToQueryNumber can parse it back.
                            xmlElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
                        }
                        else {
                            // Null is marked with a nil attribute rather than empty text, and
                            // SaveXmlRecord turns it back into NULL by checking the xsi:nil
                            // attribute.
                            xmlElement.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlRecordContentElement.AppendChild(xmlElement);
				              	               
                        xmlElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                        xmlElement.InnerText = rd["a_nk"].ToString();
                        xmlRecordContentElement.AppendChild(xmlElement);
                        
                        xmlElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                        if (rd["documentation"] != System.DBNull.Value) {
                            xmlElement.InnerText = (string)rd["documentation"];
                        }
                        else {
                            xmlElement.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlRecordContentElement.AppendChild(xmlElement);
                        
                        xmlElement = xmlRootElement.OwnerDocument.CreateElement("prevActivity");
                        if (rd["prev_activity"] != System.DBNull.Value) {
                            xmlElement.InnerText = Utilities.ToCultureInvariantString(rd["prev_activity"]);
                        }
                        else {
                            xmlElement.SetAttribute("nil", schemaInstanceURI, "true");
                        }
                        xmlRecordContentElement.AppendChild(xmlElement);
                        
                        xmlRecordElement.AppendChild(xmlRecordContentElement);                        
                        xmlRootElement.AppendChild(xmlRecordElement);
                    }
				);
		}
		
		/// <summary>
		/// Reads one exported record and inserts it for the current inventory. A record whose
		/// ipccCode is not in ipccList is skipped before handleIpccCode runs or anything is
		/// written.
		/// </summary>
		public override void SaveXmlRecord (XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
			DbCommand dbCommand;
			string queryText;
			
			dbCommand = CmdFactory.getDbCommand ();
			
			// ReadToFollowing only moves forward, so the elements must be read in the same order
			// FillXmlWorksheetData writes them.
			xmlRecord.ReadToFollowing("ipccCode");
			string ipccCode = xmlRecord.ReadString();
			if (!ipccList.Contains(ipccCode)) return;

			handleIpccCode(ipccCode);
			ipccCode = "'" + EscapeQuotes(ipccCode) + "'";

			xmlRecord.ReadToFollowing("gasId");
			// Parsing and reformatting the gas id turns it into a plain invariant integer.
			// Non-numeric text throws here, before any insert.
			string gasID = int.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			
			xmlRecord.ReadToFollowing("applicationType");
			string applicationType = EscapeQuotes(xmlRecord.ReadString());
			
			xmlRecord.ReadToFollowing("activity");
			string activity;
			// The nil attribute is checked while the reader is still on the element, before
			// ReadString moves past it.
			if (xmlRecord.GetAttribute("xsi:nil") == "true") {
				activity = "NULL";
			}
			else {
				activity = ToQueryNumber(xmlRecord.ReadString());
			}

			xmlRecord.ReadToFollowing("adNotationKey");
			// a_nk is always quoted, so a missing notation is stored as an empty string, never
			// NULL.
			string a_nk = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";
			
			xmlRecord.ReadToFollowing("documentation");
			string documentation;
			if (xmlRecord.GetAttribute("xsi:nil") == "true") {
			    documentation = "NULL";
			}
			else {
			    documentation = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";
			}
			
			xmlRecord.ReadToFollowing("prevActivity");
			string prev_activity;
			// As in AddRow, prev_activity is kept only when the current inventory is not past the
			// start year; otherwise NULL is stored.
			if (xmlRecord.GetAttribute("xsi:nil") == "true" || ShrItems.CurrentInventory.Year > ShrItems.YearStart) {
			    prev_activity = "NULL";
			}
			else {
				prev_activity = ToQueryNumber(xmlRecord.ReadString());
			}

			queryText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, application_type, activity, a_nk, documentation, prev_activity) VALUES (";
			queryText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			queryText += ipccCode + ", " + gasID + ", '" + applicationType + "', " + activity + ", " +
                        a_nk + ", " + documentation + ", " + prev_activity + ")";
			dbCommand.CommandText = queryText; 
			CmdExecutor.executeNonQuery (dbCommand);
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a SQL string literal; for example it's
		/// becomes it''s. Null is returned unchanged.
		/// </summary>
		private static string EscapeQuotes (string value) {
			return value == null ? value : value.Replace("'", "''");
		}

		/// <summary>
		/// Parses with invariant culture and writes back in round-trip form, so the number keeps
		/// its value in the SQL. For example, "1.5E3" becomes 1500.
		/// </summary>
		private static string ToQueryNumber (string value) {
			return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads the activity of a single record. app_type is inserted into the SQL exactly as
		/// passed, without added quotes, so the caller must supply it as a ready-made literal.
		/// </summary>
		public object getActivity (int inventoryId, string ipccCode, short gasId, string app_type) {
			var queryText = string.Format (@"SELECT activity FROM {4}
                                             WHERE inventory_id = {0} AND ipcc_code = '{1}' AND gas_id = {2}
                                                AND application_type = {3}", inventoryId, ipccCode, gasId, app_type, WorksheetName);
			
			DbCommand dbCommandData;
			dbCommandData = CmdFactory.getDbCommand ();
			dbCommandData.CommandText = queryText;   
			
			var obj = CmdExecutor.executeScalar (dbCommandData);
			
			// Both "no matching row" and "null activity" come back as DBNull; any other value is
			// converted to double.
			if (obj == null || obj == System.DBNull.Value) return System.DBNull.Value;
			return Convert.ToDouble(obj);
		}
		
		/// <summary>
		/// Caption of the application-type key, built as "first (second)" from two getText lookups.
		/// </summary>
		private string Legend {
			get { return string.Format("{0} ({1})", this.getText (463), this.getText (464)); }
		}
		
		/// <summary>
		/// Caption of the activity parameter, built the same way from two other getText lookups.
		/// </summary>
		private string Activity {
			get { return string.Format("{0} ({1})", this.getText(476), this.getText(158)); }
		}
	}
}
