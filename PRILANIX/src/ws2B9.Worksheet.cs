/*
 * Keeps the rows of one emission worksheet in the worksheet_2B9 table, one set per inventory,
 * where each row holds a produced quantity, an emission factor, two notation keys and a
 * documentation text. InitializeIpccDataTable builds the in-memory grid and its parameters,
 * FillWorksheetData loads the current inventory's rows into it, and AddRow, ModifyRow and
 * DeleteRow write each grid change back as SQL text built by string concatenation.
 * ComputeEmissions sums produced times factor per emission unit and notation key, and AddEmissions
 * adds that total to a summary row. FillXmlWorksheetData and SaveXmlRecord export and import the
 * same fields as XML elements in one fixed order. Several methods read ShrItems (current
 * inventory, category, gas), so it must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
	class ws2B9 : AWorksheet
	{
		public ws2B9(String worksheetName, String xmlElementName)
			: base(worksheetName, xmlElementName)
		{
		}

		/// <summary>
		/// Adds no worksheet rows when an inventory is created, so a new inventory starts with an
		/// empty grid.
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
		}

		/// <summary>
		/// Writes one activity-data uncertainty row for category 2.B.9.a, with fixed lower and
		/// upper bounds of -10 and 10, tagged with this worksheet's name.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			String sqlText = String.Empty;

			sqlText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
			sqlText += inventory.InventoryId.ToString() + ", '2.B.9.a', '" + base.WorksheetName + "', -10, 10)";

			dbCommand.CommandText = sqlText;
			CmdExecutor.executeNonQuery(dbCommand);
		}

		/// <summary>
		/// Writes no emission-factor uncertainty rows for this worksheet.
		/// </summary>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Copies every row of the source inventory in one INSERT ... SELECT, keeping category,
		/// gas, values, keys and documentation. record_id is not in the column list, so the copies
		/// get whatever value the database supplies for that column.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			String sqlText = String.Empty;

			sqlText = "INSERT INTO worksheet_2B9 (inventory_id, ipcc_code, gas_id, produced, ";
			sqlText += "ef_value, a_nk, e_nk, documentation) ";
			sqlText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
			sqlText += "produced, ef_value, a_nk, e_nk, documentation ";
			sqlText += "FROM worksheet_2B9 WHERE ";
			sqlText += "inventory_id = " + sourceInventory.InventoryId.ToString();
			
			dbCommand.CommandText = sqlText;
			CmdExecutor.executeNonQuery(dbCommand);
		}

		/// <summary>
		/// Rebuilds the grid from scratch, so any rows or columns from an earlier call are dropped.
		/// The order of the two Parameters.Add calls matters, because the emission-factor parameter
		/// is linked to its parent by index.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			System.Data.DataColumn dataColumn = null;

			// Rows are identified by their position in the table rather than by a key column.
			base.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, 
				TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
			base.Parameters.Clear();

			// Nullable because a new grid row has no id until AddRow stores the one read back from
			// the database.
			dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn("produced", Type.GetType("System.Double"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);
			// Registers produced as activity data, with a caption from Produced and a_nk as the
			// column holding its notation key.
			base.Parameters.Add(new TimeseriesParameter<Nullable<Double>, int>(dataColumn,
				this.Produced, ParameterType.ActivityData, "a_nk"));

			dataColumn = new DataColumn("emission_factor", Type.GetType("System.Double"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);
			// Registered by table name and the database column ef_value rather than by the grid
			// column. Since Parameters was cleared above, produced is index 0 and this is index 1;
			// the cast that follows makes produced its parent, so reordering these Add calls would
			// link the wrong parameters.
			base.Parameters.Add(new TimeseriesParameter<Nullable<Double>, int>(dataColumn.Table.TableName,
				"ef_value", this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			((ITimeseriesParameter)base.Parameters[1]).ParentParameter = (ITimeseriesParameter)base.Parameters[0];

			dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);

			// Non-null with an empty default, so AddRow and ModifyRow can call ToString on both
			// notation-key columns of a new row without checking for DBNull.
			dataColumn = new DataColumn("a_nk", Type.GetType("System.String"));
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
			dataColumn.AllowDBNull = false;
			dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);
		}

		/// <summary>
		/// Loads every row of ShrItems.CurrentInventory, whatever its category or gas, and renames
		/// the database column ef_value to the grid column emission_factor.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			String sqlText = "";

			ipccDataTable.Clear();
			try
			{
				sqlText = "SELECT record_id, produced, ef_value, a_nk, e_nk, documentation ";
				sqlText += "FROM worksheet_2B9 WHERE ";
				sqlText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();

				dbCommand.CommandText = sqlText;
				// The delegate runs once per returned record and adds one grid row for each.
				CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
					{
						System.Data.DataRow dataRow = ipccDataTable.NewRow();
						dataRow["record_id"] = rd["record_id"];
						dataRow["produced"] = rd["produced"];
						dataRow["emission_factor"] = rd["ef_value"];
						dataRow["a_nk"] = rd["a_nk"];
						dataRow["e_nk"] = rd["e_nk"];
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
		/// Inserts one row under the current inventory, category and gas from ShrItems, then writes
		/// the new id back into the grid row.
		/// </summary>
		protected override void AddRow(System.Data.DataRow row)
		{
			String sqlText = "";
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();

			sqlText = "INSERT INTO worksheet_2B9 (inventory_id, ipcc_code, gas_id, ";
			sqlText += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
			sqlText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			sqlText += "'" + ShrItems.IpccCategory.IpccCode.Replace("'", "''") + "', ";
			sqlText += ShrItems.Gas.Id.ToString() + ", ";
			if (row["produced"] == System.DBNull.Value)
			{
				sqlText += "NULL, ";
			}
			else
			{
				// Numbers are written in invariant form, so a value shown as 1234,5 in a
				// comma-decimal culture is sent as 1234.5.
				sqlText += Utilities.ToCultureInvariantString(row["produced"]) + ", ";
			}
			if (row["emission_factor"] == System.DBNull.Value)
			{
				sqlText += "NULL, ";
			}
			else
			{
				sqlText += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
			}
			// Apostrophes are doubled so the text stays inside its SQL quotes, and the stored
			// value matches what was typed.
			sqlText += "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			sqlText += "'" + row["e_nk"].ToString().Replace("'", "''") + "', ";
			if (row["documentation"] == System.DBNull.Value)
			{
				sqlText += "NULL)";
			}
			else
			{
				// Apostrophes in documentation are replaced by backticks rather than doubled, so
				// "it's" is stored as "it`s".
				sqlText += "'" + row["documentation"].ToString().Replace("'", "`") + "')";
			}
			dbCommand.CommandText = sqlText;
			CmdExecutor.executeNonQuery(dbCommand);
			// The id is taken as the largest record_id in the table named by WorksheetName.
			// ModifyRow and DeleteRow later target the row by this id. The cast needs
			// executeScalar to return a boxed Int32.
			sqlText = "SELECT MAX(record_id) FROM " + base.WorksheetName;
			dbCommand.CommandText = sqlText;
			row["record_id"] = (Int32)CmdExecutor.executeScalar(dbCommand);
		}

		/// <summary>
		/// Updates the values, keys and documentation of the row with this record_id; ipcc_code and
		/// gas_id are left unchanged. The same null, number and quoting rules as AddRow apply.
		/// </summary>
		protected override void ModifyRow(System.Data.DataRow row)
		{
			String sqlText = "";
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();

			sqlText = "UPDATE worksheet_2B9 SET ";
			if (row["produced"] == System.DBNull.Value)
			{
				sqlText += "produced = NULL, ";
			}
			else
			{
				sqlText += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";
			}
			if (row["emission_factor"] == System.DBNull.Value)
			{
				sqlText += "ef_value = NULL, ";
			}
			else
			{
				sqlText += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
			}
			sqlText += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
			sqlText += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";
			if (row["documentation"] == System.DBNull.Value)
			{
				sqlText += "documentation = NULL ";
			}
			else
			{
				sqlText += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
			}
			sqlText += "WHERE record_id = " + row["record_id"].ToString();

			dbCommand.CommandText = sqlText;
			CmdExecutor.executeNonQuery(dbCommand);
		}

		/// <summary>
		/// Reads the id from the Original version because a row marked Deleted has no readable
		/// Current values in ADO.NET.
		/// </summary>
		protected override void DeleteRow(System.Data.DataRow row)
		{
			String sqlText = "";
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();

			sqlText = "DELETE FROM " + base.WorksheetName + " WHERE ";
			sqlText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

			dbCommand.CommandText = sqlText;
			CmdExecutor.executeNonQuery(dbCommand);
		}

		/// <summary>
		/// Defines the two read-only columns of the default emission-factor list; the caption gives
		/// the factor unit as kg HFC-23 per kg HCFC-22 produced.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();

			System.Data.DataColumn dataColumn = null;

			dataColumn = new DataColumn("technology", Type.GetType("System.String"));
			dataColumn.Caption = "Technology";
			dataColumn.ReadOnly = true;
			efTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
			dataColumn.Caption = "Emission Factor\n\r(kg HFC-23/kg HCFC-22 produced)";
			dataColumn.ReadOnly = true;
			efTable.Columns.Add(dataColumn);
		}

		/// <summary>
		/// Fills that list with the default factors stored for param.IpccCode, in ef_id order.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			String sqlText = "";

			try
			{
				efTable.Clear();
				sqlText = "SELECT technology, ef_value ";
				sqlText += "FROM default_ef_2B9 WHERE ";
				sqlText += "ipcc_code = '" + Convert.ToString(param.IpccCode).Replace("'", "''") + "' ";
				sqlText += "ORDER BY ef_id";

				dbCommand.CommandText = sqlText;
				CmdExecutor.executeReader(dbCommand, delegate(IDataRecord rd)
					{
						System.Data.DataRow dataRow = efTable.NewRow();
						dataRow["technology"] = rd["technology"];
						dataRow["ef_value"] = rd["ef_value"];
						efTable.Rows.Add(dataRow);
					});
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns the emissions of one gas for the given year and category codes, joining
		/// worksheet rows to their inventory by year and to ipcc_gas_ass by code and gas.
		/// </summary>
		public override Emission ComputeEmissions(Int16 inventoryYear, System.Collections.ArrayList ipccCodeList, Int16 gasId)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			String sqlText = "";
			Emission em = null;

			try
			{
				// Each group of emission unit and notation key gives one record. Rows with a null
				// produced or factor give a null product, which SUM ignores. Two rows of 100 ×
				// 0.03 and 50 × 0.04 in the same group sum to 3 + 2 = 5.
				sqlText = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
				sqlText += "FROM ((" + base.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
				sqlText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
				sqlText += "c.worksheet = '" + base.WorksheetName + "' AND ";
				sqlText += "b.[year] = " + inventoryYear.ToString() + " AND ";
				sqlText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
				sqlText += "a.gas_id = " + gasId.ToString() + " ";
				sqlText += "GROUP BY c.em_unit_id, a.e_nk";

				dbCommand.CommandText = sqlText;
				CmdExecutor.executeReader(dbCommand, 
					delegate(IDataRecord rd)
					{
						// em starts as null and each group's Emission is combined into it through
						// the + operator defined for Emission.
						em += new Emission(gasId, rd);
					});
				// With no matching rows the reader never calls the delegate, so a zero emission in
				// Gg is returned instead of null.
				if (em == null)
				{
					em = new Emission(gasId, 0.0, "Gg");
				}
				return em;
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Returns one Activity per worksheet row for the year and category, each with the fixed
		/// description 'HCFC-22 produced', its produced value, the activity unit from
		/// ipcc_worksheet_ass and its notation key.
		/// </summary>
		public override System.Collections.Generic.IList<Activity> GetActivityList(Int16 inventoryYear, String ipccCode)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			List<Activity> actList = new List<Activity>();

			string sqlText = "SELECT 'HCFC-22 produced' AS description, ws.produced AS activity, ";
			sqlText += "ipccws.activity_unit_id, ws.a_nk ";
			sqlText += "FROM " + base.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
			sqlText += "WHERE ";
			sqlText += "ws.inventory_id = i.inventory_id AND ";
			sqlText += "i.year = " + inventoryYear.ToString() + " AND ";
			sqlText += "ipccws.worksheet = '" + base.WorksheetName + "' AND ";
			sqlText += "ipccws.ipcc_code = ws.ipcc_code AND ";
			sqlText += "ws.ipcc_code = '" + Convert.ToString(ipccCode).Replace("'", "''") + "'";

			dbCommand.CommandText = sqlText;
			CmdExecutor.executeReader(dbCommand, 
				delegate(System.Data.IDataRecord data)
				{
					actList.Add(new Activity(data));
				});
			return actList;
		}

		/// <summary>
		/// Appends one record element per row of the current inventory and category. The child
		/// order written here is the order SaveXmlRecord reads back with ReadToFollowing, so the
		/// two must change together.
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			XmlElement xmlRecordElement;
			XmlElement xmlElement;
			XmlElement xmlDataElement;
			String schemaInstanceURI = @"http://www.w3.org/2001/XMLSchema-instance";
			String sqlText = "SELECT gas_id, produced, ef_value, a_nk, e_nk, documentation ";
			sqlText += "FROM worksheet_2B9 WHERE ";
			sqlText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			sqlText += "ipcc_code = '" + Convert.ToString(ipccCode).Replace("'", "''") + "'";

			dbCommand.CommandText = sqlText;
			CmdExecutor.executeReader(dbCommand,
				delegate(IDataRecord rd)
				{
					xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
					xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B9");

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
					xmlDataElement.InnerText = ipccCode;
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
					xmlDataElement.InnerText = rd["gas_id"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
					if (rd["produced"] != System.DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
					}
					else
					{
						// A null value is written as an empty element with a nil attribute in the
						// XML Schema instance namespace.
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
					if (rd["ef_value"] != System.DBNull.Value)
					{
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
					}
					else
					{
						xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
					}
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
					xmlDataElement.InnerText = rd["a_nk"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
					xmlDataElement.InnerText = rd["e_nk"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
					if (rd["documentation"] != System.DBNull.Value)
					{
						xmlDataElement.InnerText = (String)rd["documentation"];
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
		/// Reads one record written by FillXmlWorksheetData and inserts it under the current
		/// inventory. A record whose category is not in ipccList is skipped before its other fields
		/// are read, and handleIpccCode is called only for records that are kept.
		/// </summary>
		public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<String> handleIpccCode)
		{
			System.Data.Common.DbCommand dbCommand = CmdFactory.getDbCommand();
			String sqlText;
			String sqlValues;
			String ipccCode;
			String gasId;
			String produced;
			String emissionFactor;
			String adNotationKey;
			String emNotationKey;
			String documentation;

			xmlRecord.ReadToFollowing("ipccCode"); 
			ipccCode = xmlRecord.ReadString();
			if (!ipccList.Contains(ipccCode))
			{
				return;
			}
			handleIpccCode.Invoke(ipccCode);
			ipccCode = "'" + ipccCode.Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("gasId");
			// Parsing to Int16 and formatting back means only integer text reaches the SQL;
			// non-numeric text throws FormatException.
			gasId = Int16.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			xmlRecord.ReadToFollowing("produced");
			// The nil attribute is matched by its prefixed name xsi:nil.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				produced = "NULL";
			}
			else
			{
				// The round-trip "R" format keeps every digit of the parsed double in the SQL
				// text.
				produced = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
			}
			xmlRecord.ReadToFollowing("emissionFactor");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				emissionFactor = "NULL";
			}
			else
			{
				emissionFactor = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
			}
			xmlRecord.ReadToFollowing("adNotationKey");
			adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("emNotationKey");
			emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
			xmlRecord.ReadToFollowing("documentation");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				documentation = "'" + xmlRecord.ReadString().Replace("'", "`") + "'";
			}
			sqlText = "INSERT INTO worksheet_2B9 (inventory_id, ipcc_code, gas_id, ";
			sqlText += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
			sqlText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			sqlValues = ipccCode + ", " + gasId + ", " + produced + ", ";
			sqlValues += emissionFactor + ", " + adNotationKey + ", " + emNotationKey + ", ";
			sqlValues += documentation + ")";

			dbCommand.CommandText = sqlText + sqlValues;
			CmdExecutor.executeNonQuery(dbCommand);
		}

		/// <summary>
		/// Adds the emissions of gas 36 for these categories to one of three summary columns. If
		/// the row has an em_hfc_23 column, Gg are added there; otherwise, if the GWP set has a
		/// value for gas 36, CO2 equivalents go to em_hfc, and if not, Gg go to em_ohg2. Each
		/// unboxing cast needs the target cell to already hold a Double.
		/// </summary>
		public override void AddEmissions(System.Data.DataRow row, Int16 year, IpccAggList ipccAggList)
		{
			if (row.Table.Columns.Contains("em_hfc_23"))
			{
				row["em_hfc_23"] = (Double)row["em_hfc_23"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 36).ToGg().Value;
			}
			else
			{
				if (ShrItems.GwpType.HasGwpValue(36))
				{
					row["em_hfc"] = (Double)row["em_hfc"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 36).ToGgCO2Equivalent(36).Value;
				}
				else
				{
					row["em_ohg2"] = (Double)row["em_ohg2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 36).ToGg().Value;
				}
			}
		}

		/// <summary>
		/// Leaves the uncertainty analysis table unchanged for this worksheet.
		/// </summary>
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
		{
		}

		/// <summary>
		/// Caption for the produced column: text 300 from getText followed by the unit kg.
		/// </summary>
		private String Produced
		{
			get
			{
				return String.Format("{0} (kg)", getText(300));
			}
		}

		/// <summary>
		/// Caption for the emission-factor column, combining getText texts 220 and 301 with the
		/// unit kg HFC-23.
		/// </summary>
		private String EmissionFactor
		{
			get
			{
				return String.Format("{0} (kg HFC-23/{1})", getText(220), getText(301));
			}
		}
	}
}
