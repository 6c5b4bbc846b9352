/*
 * Keeps the 2.B.8.b worksheet rows (feedstock, ethylene produced, emission factor, geography
 * factor, notation keys and documentation) in the worksheet_2B8b table by overriding AWorksheet
 * hooks. The timeseries hooks set up the IpccDataTable layout and fill it for the current
 * inventory and gas held in ShrItems. They then write each added, changed or deleted row back
 * through SQL text run by CmdExecutor. Emissions are summed in SQL as produced amount times factor
 * times geography percentage over 100, and AddEmissions adds the gas 1 and gas 2 totals to a
 * yearly row. XML export writes one record per table row in a fixed element order that
 * SaveXmlRecord reads back forward-only, and for gas 2 the geography factor is pinned to 100 and
 * its cell locked.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace PRILANIX
{
	/// <summary>
	/// Worksheet for IPCC code 2.B.8.b, whose rows are keyed by inventory, gas and feedstock text.
	/// </summary>
	internal class ws2B8b : AWorksheet
	{
		#region Public Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public ws2B8b(string worksheetName, string xmlElementName) : 
			base(worksheetName, xmlElementName)
		{}

		#endregion // Public Constructors

		#region Private Methods

		#region Inventory Methods

		/// <summary>
		/// For initializing data from a base year or a specific inventory year.
		/// </summary>
		/// <param name="inventory">The inventory object</param>
		protected override void InitializeInventoryWorksheetData(
			Inventory inventory)
		{}

		/// <summary>
		/// Seeds one uncertainty_ad row for this inventory and worksheet with a lower bound of -10
		/// and an upper bound of 10 for the activity data.
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(
			Inventory inventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlStr = String.Empty;
			sqlStr = @"INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, "; 
			sqlStr += "ad_u_lower, ad_u_upper) VALUES (";	
			sqlStr += inventory.InventoryId.ToString() + ", ";
			sqlStr += "'2.B.8.b', '" + WorksheetName + "', ";			
			sqlStr += "-10" + ", ";
			sqlStr += "10" + ")";
			cmd.CommandText = sqlStr;
			CmdExecutor.executeNonQuery(cmd);
		}

		protected override void InitializeInventoryUncertaintyEFData(
			Inventory inventory)
		{}

		/// <summary>
		/// Duplicates every worksheet_2B8b row of the source inventory, of all gases and IPCC
		/// codes, under the target inventory id. All other columns are copied unchanged in a single
		/// INSERT ... SELECT, so an empty source inserts nothing.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(
			Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlStr = String.Empty;
			// Emission and activity data of the source inventory is
			// copied into the target inventory
			sqlStr = @"INSERT INTO worksheet_2B8b (inventory_id, ipcc_code, gas_id, feedstock, eth_produced, ";
			sqlStr += "ef_value, geo_factor, a_nk, e_nk, documentation) ";
			sqlStr += @"SELECT " + targetInventory.InventoryId.ToString() + ",ipcc_code, ";
			sqlStr += "gas_id, feedstock, eth_produced, ef_value, geo_factor, a_nk, e_nk, documentation ";
			sqlStr += "FROM worksheet_2B8b WHERE ";
			sqlStr += @"inventory_id = " + sourceInventory.InventoryId.ToString();
			cmd.CommandText = sqlStr;
			CmdExecutor.executeNonQuery(cmd);
		}

		#endregion // Inventory Methods

		#region Timeseries Methods

		/// <summary>
		/// Rebuilds the table schema and the timeseries metadata from scratch; it clears rows
		/// before columns because existing rows depend on the old columns.
		/// </summary>
		public override void InitializeIpccDataTable(
			IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn col = null;

            // Timeseries rows are identified by gas and feedstock; the feedstock parameter gets an
            // extra false argument that the gas parameter does not.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>
                ("worksheet_2B8b", "gas_id", "Gas", "gas_id"));
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>
                ("worksheet_2B8b", "feedstock", this.Feedstock, "feedstock", false));

            // Parameter order matters: the factor and geography parameters are linked to index 0
            // (produced amount), so eth_produced must stay first. Both factor parameters share the
            // e_nk notation column, while the amount uses a_nk.
            Parameters.Clear();
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8b", "eth_produced",
                this.EthyleneProduced, ParameterType.ActivityData, "a_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8b", "ef_value",
                this.EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            Parameters[1].ParentParameter = Parameters[0];

            Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2B8b", "geo_factor",
                this.GeoFactor, ParameterType.Other, "e_nk"));
            Parameters[2].ParentParameter = Parameters[0];

			// record_id may be null because a new row gets its id only after AddRow has inserted
			// it and read it back.
			col = new DataColumn("record_id", System.Type.GetType("System.Int32"));			
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			col = new DataColumn("feedstock", System.Type.GetType("System.String"));
			col.AllowDBNull = false;
			ipccDataTable.Columns.Add(col);
			
			col = new DataColumn("eth_produced", System.Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);
			
			col = new DataColumn("emission_factor", System.Type.GetType("System.Double"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

            // New rows start with a geography factor of 100, which leaves the emission computed as
            // amount times factor unchanged.
            col = new DataColumn("geo_factor", Type.GetType("System.Double"));
            col.AllowDBNull = true;
            col.DefaultValue = 100;
            ipccDataTable.Columns.Add(col);

			col = new DataColumn("documentation", 
				System.Type.GetType("System.String"));
			col.AllowDBNull = true;
			ipccDataTable.Columns.Add(col);

			// Notation key columns are non-null with an empty default, so AddRow and ModifyRow can
			// always quote them without a DBNull check.
			col = new DataColumn("a_nk", System.Type.GetType("System.String"));
			col.AllowDBNull = false;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);

			col = new DataColumn("e_nk", System.Type.GetType("System.String"));
			col.AllowDBNull = false;
			col.DefaultValue = "";
			ipccDataTable.Columns.Add(col);
		}

		/// <summary>
		/// Reloads the table with the rows of the current inventory and the current gas from
		/// ShrItems; the database column ef_value lands in the table column emission_factor.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{			
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlStr = "";
			
			ipccDataTable.Clear();

			try 
			{
				sqlStr  = "SELECT record_id, feedstock, eth_produced, ef_value, geo_factor, a_nk, e_nk, documentation ";
				sqlStr += "FROM worksheet_2B8b WHERE ";
				sqlStr += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				sqlStr += @"gas_id = " + ShrItems.Gas.Id;

				cmd.CommandText = sqlStr;

				// The delegate runs once per returned record, so zero records leaves the table
				// empty.
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
					DataRow dataRow = ipccDataTable.NewRow();
					dataRow["record_id"] = rd["record_id"];
					dataRow["feedstock"] = rd["feedstock"];
					dataRow["eth_produced"] = rd["eth_produced"];
					dataRow["emission_factor"] = rd["ef_value"];				
					dataRow["geo_factor"] = rd["geo_factor"];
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
		/// Inserts the row under the current inventory, IPCC category and gas, then stores the new
		/// record id back into the row so later ModifyRow and DeleteRow calls can address it.
		/// </summary>
		protected override void AddRow(DataRow row)
		{
			string sqlStr = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sqlStr  = "INSERT INTO worksheet_2B8b (inventory_id, ipcc_code, gas_id, feedstock, ";
			sqlStr += @"eth_produced, ef_value, geo_factor, a_nk, e_nk, documentation) VALUES (";
			sqlStr += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
			sqlStr += @"'" + ShrItems.IpccCategory.IpccCode + @"', ";
			sqlStr +=  ShrItems.Gas.Id + ", ";

			// Each nullable value becomes an SQL NULL or a literal. In text values, single quotes
			// are replaced by backticks, so a feedstock of O'Brien is stored as O`Brien.
			if (row["feedstock"] == DBNull.Value)
			{
				sqlStr += @"NULL, ";
			}
			else
			{
				sqlStr += @"'" + row["feedstock"].ToString().Replace("'", "`") + @"', ";
			}

			if (row["eth_produced"] == DBNull.Value)
			{
				sqlStr += @"NULL, ";
			}
			else
			{
				// Numbers are written culture-invariant so a value such as 12.5 keeps its dot on
				// systems whose culture uses a decimal comma.
				sqlStr += Utilities.ToCultureInvariantString(row["eth_produced"]) + ", ";
			}
					
			if (row["emission_factor"] == DBNull.Value)
			{
				sqlStr += @"NULL, ";
			}
			else
			{
				sqlStr += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
			}

            // For gas id 2 the stored geography factor is always 100, whatever the row holds, so
            // its emission reduces to amount times factor.
            if (ShrItems.Gas.Id == 2)
            {
                sqlStr += "100, ";
            }
            else
            {
                if (row["geo_factor"] == DBNull.Value)
                {
                    sqlStr += "NULL, ";
                }
                else
                {
                    sqlStr += Utilities.ToCultureInvariantString(row["geo_factor"]) + ", ";
                }
            }

			sqlStr += @"'" + row["a_nk"].ToString().Replace("'", "`") + @"', ";
			sqlStr += @"'" + row["e_nk"].ToString().Replace("'", "`") + @"', ";

			if (row["documentation"] == DBNull.Value)
			{
				sqlStr += @"NULL)";
			}
			else
			{
				sqlStr += @"'" + row["documentation"].ToString().Replace("'", "`") + @"')";
			}

			cmd.CommandText = sqlStr;
			CmdExecutor.executeNonQuery(cmd);

			// Return record id
			sqlStr = "SELECT MAX(record_id) FROM " + WorksheetName;
			cmd.CommandText = sqlStr;
			row["record_id"] = (Int32)CmdExecutor.executeScalar(cmd);					
		}

		/// <summary>
		/// Rewrites every editable column of the record matching row["record_id"], using the same
		/// NULL, quoting and gas id 2 rules as AddRow.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			string sqlStr = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sqlStr  = "UPDATE worksheet_2B8b SET ";

			if (row["feedstock"] == DBNull.Value)
			{
				sqlStr += "feedstock = NULL, ";
			}
			else
			{
				sqlStr += "feedstock = '" + row["feedstock"].ToString().Replace("'", "`") + "', ";
			}

			if (row["eth_produced"] == DBNull.Value)
			{
				sqlStr += "eth_produced = NULL, ";
			}
			else
			{
				sqlStr += "eth_produced = " + Utilities.ToCultureInvariantString(row["eth_produced"]) + ", ";
			}

			if (row["emission_factor"] == DBNull.Value)
			{
				sqlStr += "ef_value = NULL, ";
			}
			else
			{
				sqlStr += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
			}

            if (ShrItems.Gas.Id == 2)
            {
                sqlStr += "geo_factor = 100, ";
            }
            else
            {
                if (row["geo_factor"] == DBNull.Value)
                {
                    sqlStr += "geo_factor = NULL, ";
                }
                else
                {
                    sqlStr += "geo_factor = " + Utilities.ToCultureInvariantString(row["geo_factor"]) + ", ";
                }
            }

			sqlStr += "a_nk = '" + row["a_nk"].ToString().Replace("'", "`") + "', ";
			sqlStr += "e_nk = '" + row["e_nk"].ToString().Replace("'", "`") + "', ";

			if (row["documentation"] == DBNull.Value)
			{
				sqlStr += "documentation = NULL ";
			}
			else
			{
				sqlStr += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
			}

			sqlStr += "WHERE record_id = " + row["record_id"].ToString();
			cmd.CommandText = sqlStr;
			CmdExecutor.executeNonQuery(cmd);
		}
 
		/// <summary>
		/// Deleted DataRows throw on access to their current values, so the id is read from the
		/// Original version.
		/// </summary>
		protected override void DeleteRow(DataRow row)
		{
			string sqlStr = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			sqlStr  = "DELETE FROM " + WorksheetName + " WHERE ";
			sqlStr += "record_id = " + row["record_id", System.Data.DataRowVersion.Original].ToString();
			cmd.CommandText = sqlStr;
			CmdExecutor.executeNonQuery(cmd);
		}

		#endregion // Timeseries Methods

		#region Ef Crate Methods

		/// <summary>
		/// Defines the read-only default emission factor table with a feedstock column and a factor
		/// column; the factor caption spans two lines.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
			efTable.Clear();
			efTable.Columns.Clear();

			DataColumn col = null;

			col = new DataColumn("feedstock", System.Type.GetType("System.String"));
			col.Caption = "Feedstock";
			col.ReadOnly = true;
			efTable.Columns.Add(col);

			col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
			col.Caption = "Emission Factor\n\rtonnes CO2/tonne ethylene produced";
			col.ReadOnly = true;
			efTable.Columns.Add(col);
		}
  
		/// <summary>
		/// Lists the default factors from default_ef_2B8b for the gas in param, in ef_id order,
		/// replacing any rows already in efTable.
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, 
			CrateEFParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlStr = @"";
			
			try 
			{
				efTable.Clear();
	
				sqlStr  = "SELECT feedstock, ef_value ";
				sqlStr += "FROM default_ef_2B8b ";
				sqlStr += @"WHERE gas_id = " + param.GasId.ToString() + " ";
				sqlStr += @"ORDER BY ef_id";
			
                cmd.CommandText = sqlStr;
				
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow dataRow = efTable.NewRow();
                    dataRow["feedstock"] = rd["feedstock"];
                    dataRow["ef_value"] = rd["ef_value"];
                    efTable.Rows.Add(dataRow);
                });
			}
			catch (Exception ex)
			{
				throw ex;
			}
        }

        #endregion // Ef Crate Methods

        #endregion // Private Methods

        #region Public Methods


        #region IIpccWorksheet Members

        /// <summary>
        /// Calculate the emissions for IPCC Codes using
        /// the emission factors of a selected IPCC Code.
        /// </summary>
        /// <param name="inventoryYear"></param>
        /// <returns></returns>
        public override Emission ComputeEmissions(Int16 inventoryYear,
            ArrayList ipccCodeList, short gasId)
        {
            // Sums emissions over all inventories of the given year for the listed IPCC codes and
            // one gas, joined to ipcc_gas_ass for the emission unit.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlStr = "";
            Emission sumEmission = null;
            try
            {
                string sqlIpccList = IpccAggList.GetQueryFromIpccList(ipccCodeList);

                // Geography factor is a percentage: 1000 produced × 1.73 factor × 80 / 100 gives
                // 1384 in the unit of em_unit_id. A NULL in any of the three makes that row's
                // product NULL, which SQL SUM skips. Results are grouped by unit and emission
                // notation key, so one record is returned per combination.
                sqlStr = "SELECT SUM(a.eth_produced * a.ef_value * a.geo_factor/100) as emissions, c.em_unit_id, a.e_nk AS e_nk "
                    + "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) "
                    + " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE "
                    + "c.worksheet = '" + this.WorksheetName + "' AND "
                    + "b.[year] = " + inventoryYear.ToString() + " AND "
                    + "a.ipcc_code IN (" + sqlIpccList + ") AND "
                    + "a.gas_id = " + gasId.ToString() + " "
                    + "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = sqlStr;

                sumEmission = null;
                // Each group's record becomes an Emission that is added to the running total,
                // which starts as null.
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    sumEmission += new Emission(gasId, rd);
                });

                // When no rows match, a zero emission in Gg is returned instead of null.
                return sumEmission ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns one Activity per worksheet row of any inventory in the given year for the given
        /// IPCC code. The feedstock serves as the description and eth_produced as the amount, with
        /// the unit taken from ipcc_worksheet_ass; rows of every gas are included.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();
            string sqlStr = "SELECT ws.feedstock AS description, ws.eth_produced AS activity, " +
                "ipccws.activity_unit_id, ws.a_nk "
                + "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i "
                + "WHERE "
                + "ws.inventory_id = i.inventory_id AND "
                + "i.year = " + inventoryYear.ToString() + " AND "
                + "ipccws.worksheet = '" + this.WorksheetName + "' AND "
                + "ipccws.ipcc_code = ws.ipcc_code AND "
                + "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sqlStr;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        #endregion // IIpccWorksheet Members



        #region Xml Receipt Methods

        /// <summary>
        /// Appends one record element per worksheet row of the current inventory and given IPCC
        /// code. Null columns are written as empty elements carrying an XML Schema instance nil
        /// attribute.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string sqlStr = "SELECT gas_id, feedstock, eth_produced, ef_value, geo_factor, a_nk, e_nk, documentation ";
            sqlStr += "FROM worksheet_2B8b WHERE ";
            sqlStr += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlStr += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sqlStr;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Element order here (ipccCode, gasId, feedstock, ethProduced, emissionFactor,
                // geoFactor, adNotationKey, emNotationKey, documentation) must match the order
                // SaveXmlRecord reads, because it only moves forward.
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B8b");

                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("feedstock");
                if (rd["feedstock"] != System.DBNull.Value)
                {
                    // Feedstock apostrophes are exported as backticks, while documentation below
                    // is written as stored.
                    xmlDataElement.InnerText = rd["feedstock"].ToString().Replace("'", "`");
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ethProduced");
                if (rd["eth_produced"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["eth_produced"]);
                }
                else
                {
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

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("geoFactor");
                if (rd["geo_factor"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["geo_factor"]);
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
        /// Reads one exported record and inserts it under the current inventory, but only when its
        /// IPCC code is in ipccList. In that case handleIpccCode is called with the code before any
        /// further reading; otherwise the method returns without inserting.
        /// </summary>
        public override void SaveXmlRecord(
            XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            // Get ipcc code
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!(ipccList.Contains(ipccCode))) { return; }
            handleIpccCode(ipccCode);
            ipccCode = @"'" + ipccCode + @"'";

            // Get gas_id
            xmlRecord.ReadToFollowing("gasId");
            // Numeric fields go through ToSqlNumber, so text that does not parse becomes SQL NULL
            // rather than failing the insert.
            string gasId = ToSqlNumber(xmlRecord.ReadString());

            // Get feedstock
            xmlRecord.ReadToFollowing("feedstock");
            string feedstock = "";
            // The nil check compares the attribute by its prefixed name, so it matches only when
            // the reader sees the prefix xsi.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                feedstock = "NULL";
            }
            else
            {
                feedstock = @"'" + xmlRecord.ReadString().Replace("'", "`") + @"'";
            }

            // Get eth_produced
            xmlRecord.ReadToFollowing("ethProduced");
            string ethProduced = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                ethProduced = "NULL";
            }
            else
            {
                ethProduced = ToSqlNumber(xmlRecord.ReadString());
            }

            // Get emission factor
            xmlRecord.ReadToFollowing("emissionFactor");
            string efValue = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue = "NULL";
            }
            else
            {
                efValue = ToSqlNumber(xmlRecord.ReadString());
            }

            // Get geo factor
            xmlRecord.ReadToFollowing("geoFactor");
            string geoFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                geoFactor = "NULL";
            }
            else
            {
                geoFactor = ToSqlNumber(xmlRecord.ReadString());
            }

            // Get ad-notation key
            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are never NULL; an empty element becomes an empty quoted string.
            string adNotation = @"'" + xmlRecord.ReadString().Replace("'", "`") + @"'";

            // Get emission notation key
            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotation = @"'" + xmlRecord.ReadString().Replace("'", "`") + @"'";

            // Get documentation
            xmlRecord.ReadToFollowing("documentation");
            string documentation = "";
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = @"'" + xmlRecord.ReadString().Replace("'", "`") + @"'";
            }

            string sqlStr = "INSERT INTO worksheet_2B8b (inventory_id, ipcc_code, gas_id, ";
            sqlStr += "feedstock, eth_produced, ef_value, geo_factor, a_nk, e_nk, documentation) VALUES (";
            sqlStr += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlStr += ipccCode + ", " + gasId + ", " + feedstock + ", " + ethProduced + ", ";
            sqlStr += efValue + ", " + geoFactor + ", " + adNotation + ", " + emNotation + ", ";
            sqlStr += documentation + ")";

            cmd.CommandText = sqlStr;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Converts invariant-culture text to a round-trip SQL literal, or NULL if it does not
        /// parse: "1.5e3" becomes 1500, while "1,5" gives NULL because thousands separators are not
        /// allowed.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        #endregion // Xml Receipt Methods

        #region Yearscale Methods

        /// <summary>
        /// Adds this worksheet's gas 1 total to em_co2 and its gas 2 total to em_ch4, both
        /// converted to Gg. Both columns must already hold doubles, since they are cast directly.
        /// </summary>
        public override void AddEmissions(DataRow row, Int16 year,
            IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
            row["em_ch4"] = (double)row["em_ch4"] +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
        }

        #endregion // Yearscale Methods

        #region Uncertainty Analysis Methods

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {
        }

        #endregion // Uncertainty Analysis Methods

        #endregion // Public Methods

        #region OnEvents

        /// <summary>
        /// Locks the geography factor cell for gas id 2, matching the fixed 100 that AddRow and
        /// ModifyRow store for that gas.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if ((short)rd["gas_id"] == 2 && tsCell.Parameter.DbColumnName == "geo_factor")
            {
                tsCell.IsEditable = false;
            }
        }

        #endregion // OnEvents

        #region Private Properties

        /// <summary>
        /// Column captions are built from getText entries, with units appended in parentheses.
        /// </summary>
        private string Feedstock
        {
            //Feedstock
            get
            {
                return String.Format("{0}", this.getText(280));
            }
        }

        private string EthyleneProduced
        {
            //Ethylene Produced (tonnes)
            get
            {
                return String.Format("{0} ({1})", this.getText(281), this.getText(158));
            }
        }

        private string EmissionFactor
        {
            get
            {
                // The emission factor caption joins three getText entries, with the second and
                // third placed as alternative units.
                return String.Format("{0} ({1} or kg CH4/{2})", this.getText(220), this.getText(160), this.getText(282));
            }
        }

        private string GeoFactor
        {
            //Geography-Specific CO2 Emission Factor (%)
            get
            {
                return String.Format("{0} (%)", this.getText(283));
            }
        }

        #endregion // Private Properties
    }
}
