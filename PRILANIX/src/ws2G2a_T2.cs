/*
 * Maps one worksheet table in the database to an in-memory IpccDataTable and back, building each
 * SQL statement as text from WorksheetName plus values taken from rows, XML or the shared ShrItems
 * state. InitializeIpccDataTable must run first, since it defines the columns that
 * FillWorksheetData, AddRow, ModifyRow and DeleteRow read and write by name. Loading and AddRow
 * use the current inventory and gas from ShrItems, while AddRow also takes the selected IPCC
 * category from there. ComputeEmissions sums a per-row mass balance for a year and gas, and
 * AddEmissions adds that total into a summary row. FillXmlWorksheetData and SaveXmlRecord write
 * and read records with the same field order, and several overrides are left empty.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Collections.Generic;

namespace PRILANIX
{
	/// <summary>
	/// Class for 2G2a Worksheet
	/// </summary>
	internal class ws2G2a_T2 : AWorksheet
	{
		#region Construction
		/// <summary>
		/// Passes both names to the base class; the worksheet name is also the database table name
		/// that every query below is built on.
		/// </summary>
		public ws2G2a_T2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}
		#endregion Construction

		#region Overridable functions
        ///<summary>
        ///initialize worksheet
        ///</summary>
        ///<param name="inventory">a clean inventory</param>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        ///<summary>
        ///initialize worksheet uncertainty activity data
        ///</summary>
        ///<param name="inventory">a clean inventory</param>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        ///<summary>
        ///initialize worksheet uncertainty emission factor data
        ///</summary>
        ///<param name="inventory">a clean inventory</param>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        ///<summary>
        ///copy activity and emission data
        ///</summary>
		///<param name="sourceInventory">source inventory</param>
		///<param name="targetInventory">target inventory</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Copies every row of the source inventory into the target inventory in one INSERT ...
			// SELECT, so no rows pass through memory.
			DbCommand dbCmd = CmdFactory.getDbCommand();

			string cmdTxt = string.Empty;
			cmdTxt += "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            cmdTxt += "system, stored_start, stored_end, purchased_prod, purchased_awacs, returned_site, transferred, ";
            cmdTxt += "returned_suppl, recycled, destroyed, charge_system, charge_new, charge_retiring, ";
            cmdTxt += "documentation, a_nk, e_nk) ";
            // The target inventory id is written into the select list as a literal, so every
            // copied row is re-keyed to the target; record_id appears in neither column list, so
            // the copies get new ids from the table, the same ids AddRow reads back through
            // @@Identity.
            cmdTxt += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            cmdTxt += "system, stored_start, stored_end, purchased_prod, purchased_awacs, returned_site, transferred, ";
            cmdTxt += "returned_suppl, recycled, destroyed, charge_system, charge_new, charge_retiring, ";
            cmdTxt += "documentation, a_nk, e_nk ";
			cmdTxt += "FROM " + WorksheetName + " WHERE ";
			// Only inventory_id filters the source, so rows of every IPCC code and gas are copied;
			// for source 3 and target 7 the text ends "SELECT 7, ipcc_code, ... WHERE inventory_id
			// = 3".
			cmdTxt += "inventory_id = " + sourceInventory.InventoryId.ToString();

			dbCmd.CommandText = cmdTxt;
			CmdExecutor.executeNonQuery(dbCmd);
		}

        ///<summary>
        ///initialize ipccDataTable structure
        ///</summary>
        ///<param name="ipccDataTable">table to initialize</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Clears rows before columns, so a table that held another layout is rebuilt from
            // scratch; the row identifier and the parameter list are reset next, so they describe
            // only the columns added below.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dc = null;

            // The row identifier gets a single parameter, the system column, so rows are told
            // apart by that text alone.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // record_id accepts null because a new row has no id until AddRow stores the value
            // returned by @@Identity.
            dc = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dc.AllowDBNull = true;
			ipccDataTable.Columns.Add(dc);				

			// system is the only column that disallows null, which matches its role as the row
			// identifier.
			dc = new DataColumn("system", typeof(string));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);
            this.RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, string>(dc, this.LegendSystem));

            // This block and the eleven like it register each numeric column as an activity-data
            // timeseries parameter linked to the a_nk notation key column, and the order of
            // Parameters follows the order of the blocks.
            dc = new DataColumn("stored_start", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendStoredStart, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("stored_end", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendStoredEnd, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("purchased_prod", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendPurchasedProd, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("purchased_awacs", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendPurchasedAwacs, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("returned_site", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendReturnedSite, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("transferred", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendTransferred, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("returned_suppl", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendReturnedSuppl, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("recycled", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendRecycled, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("destroyed", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendDestroyed, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("charge_system", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendChargeSystem, ParameterType.ActivityData, "a_nk"));

            // The charge_new and charge_retiring legends use a different text in parentheses than
            // the columns above; see LegendChargeNew.
            dc = new DataColumn("charge_new", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendChargeNew, ParameterType.ActivityData, "a_nk"));

            dc = new DataColumn("charge_retiring", System.Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);
            this.Parameters.Add(
                new TimeseriesParameter<double?, int>(
                    dc, this.LegendChargeRetiring, ParameterType.ActivityData, "a_nk"));

			// The notation key columns default to an empty string, which AddRow and ModifyRow then
			// send with '' as their second formatting argument.
			dc = new DataColumn("a_nk", System.Type.GetType("System.String"));
            dc.DefaultValue = "";
			ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dc.DefaultValue = "";
			ipccDataTable.Columns.Add(dc);

			// documentation also defaults to an empty string but stays nullable, and the writers
			// pass "NULL" rather than '' as its second formatting argument.
			dc = new DataColumn("documentation", System.Type.GetType("System.String"));
			dc.AllowDBNull = true;
			dc.DefaultValue = "";
			ipccDataTable.Columns.Add(dc);
		}

        ///<summary>
        ///fill worksheet activity and emission data in ipccDataTable
        ///</summary>
		///<param name="ipccDataTable">table to fill</param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			// Fills the table with the rows stored for the current inventory and gas.
			DbCommand dbCmd = CmdFactory.getDbCommand();
			string cmdTxt = "";

			// Clearing first makes each fill replace the table contents rather than append to
			// them.
			ipccDataTable.Clear();

			try
			{
				// Only inventory and gas filter the rows, not ipcc_code, so rows of every category
				// stored for that gas are loaded; ORDER BY record_id keeps the order the same
				// across reloads.
				cmdTxt = "SELECT record_id, ";
				cmdTxt += "system, stored_start, stored_end, purchased_prod, purchased_awacs, returned_site, transferred, ";
				cmdTxt += "returned_suppl, recycled, destroyed, charge_system, charge_new, charge_retiring, ";
				cmdTxt += "a_nk, e_nk, documentation ";
				cmdTxt += "FROM " + WorksheetName + " WHERE ";
				cmdTxt += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				cmdTxt += "gas_id = " + ShrItems.Gas.Id.ToString() + " ";
				cmdTxt += "ORDER BY record_id";

				dbCmd.CommandText = cmdTxt;

				// The callback runs once per result row and copies each field by name into a new
				// DataRow; DBNull values pass through unchanged, which the nullable columns
				// accept, while a null system would fail when the row is added.
				CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd)
					{
						DataRow dr = ipccDataTable.NewRow();

						dr["record_id"] = rd["record_id"];
                        dr["system"] = rd["system"];
                        dr["stored_start"] = rd["stored_start"];
                        dr["stored_end"] = rd["stored_end"];
                        dr["purchased_prod"] = rd["purchased_prod"];
                        dr["purchased_awacs"] = rd["purchased_awacs"];
                        dr["returned_site"] = rd["returned_site"];
                        dr["transferred"] = rd["transferred"];
                        dr["returned_suppl"] = rd["returned_suppl"];
                        dr["recycled"] = rd["recycled"];
                        dr["destroyed"] = rd["destroyed"];
                        dr["charge_system"] = rd["charge_system"];
                        dr["charge_new"] = rd["charge_new"];
                        dr["charge_retiring"] = rd["charge_retiring"];
						dr["a_nk"] = rd["a_nk"];
                        dr["e_nk"] = rd["e_nk"];
						dr["documentation"] = rd["documentation"];

						ipccDataTable.Rows.Add(dr);
					}
				);
			}
			catch (Exception e)
			{
				// The exception reaches the caller, and the table may still hold the rows that
				// were added before the failure.
				throw e;
			}
		}

        ///<summary>
        ///add new row to ipccDataTable
        ///</summary>
		///<param name="row">data row to add</param>
		protected override void AddRow(DataRow row)
		{
			string cmdTxt = "";
			DbCommand dbCmd = CmdFactory.getDbCommand();

			// ipcc_code comes from the selected category and gas_id from the current gas in
			// ShrItems, not from the row, so each new row is stored under whatever category and
			// gas are selected when it is added.
			cmdTxt = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            cmdTxt += "system, stored_start, stored_end, purchased_prod, purchased_awacs, returned_site, transferred, ";
            cmdTxt += "returned_suppl, recycled, destroyed, charge_system, charge_new, charge_retiring, ";
            cmdTxt += "a_nk, e_nk, documentation) VALUES (";
            cmdTxt += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            // The code goes into quotes as it is, with no doubling of single quotes, unlike the
            // quoting in SaveXmlRecord.
            cmdTxt += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            cmdTxt += ShrItems.Gas.Id.ToString() + ", ";
            // Each cell becomes SQL literal text through the Utilities formatters, and the values
            // must keep the same order as the column list above.
            cmdTxt += Utilities.FormatStringToQueryValue(row["system"], "''") + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["stored_start"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["stored_end"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["purchased_prod"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["purchased_awacs"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["returned_site"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["transferred"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["returned_suppl"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["recycled"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["destroyed"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["charge_system"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["charge_new"]) + ", ";
            cmdTxt += Utilities.FormatNumberToQueryValue(row["charge_retiring"]) + ", ";
            cmdTxt += Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
            cmdTxt += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            cmdTxt += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
			
			dbCmd.CommandText = cmdTxt;
			CmdExecutor.executeNonQuery(dbCmd);							

			// Runs on the same command right after the INSERT to read the id generated for the new
			// row; storing it in record_id is what lets ModifyRow and DeleteRow find this database
			// row later.
			cmdTxt = "SELECT @@Identity";
			dbCmd.CommandText = cmdTxt;
			// The cast to int requires the scalar to come back as a boxed Int32; any other boxed
			// type throws.
			row["record_id"] = (int)CmdExecutor.executeScalar(dbCmd);
		}

        ///<summary>
        ///update a row in ipccDataTable
        ///</summary>
        ///<param name="row">data row to update</param>
		protected override void ModifyRow(DataRow row)
		{
			// Writes the edited values of one DataRow back to its database row.
			string cmdTxt = "";
			DbCommand dbCmd = CmdFactory.getDbCommand();

			// Rewrites all editable columns in one UPDATE; inventory_id, ipcc_code and gas_id keep
			// their stored values.
			cmdTxt = "UPDATE " + WorksheetName + " SET ";
			cmdTxt += "system = " + Utilities.FormatStringToQueryValue(row["system"], "''") + ", ";
			cmdTxt += "stored_start = " + Utilities.FormatNumberToQueryValue(row["stored_start"]) + ", ";
			cmdTxt += "stored_end = " + Utilities.FormatNumberToQueryValue(row["stored_end"]) + ", ";
			cmdTxt += "purchased_prod = " + Utilities.FormatNumberToQueryValue(row["purchased_prod"]) + ", ";
			cmdTxt += "purchased_awacs = " + Utilities.FormatNumberToQueryValue(row["purchased_awacs"]) + ", ";
			cmdTxt += "returned_site = " + Utilities.FormatNumberToQueryValue(row["returned_site"]) + ", ";
			cmdTxt += "transferred = " + Utilities.FormatNumberToQueryValue(row["transferred"]) + ", ";
			cmdTxt += "returned_suppl = " + Utilities.FormatNumberToQueryValue(row["returned_suppl"]) + ", ";
			cmdTxt += "recycled = " + Utilities.FormatNumberToQueryValue(row["recycled"]) + ", ";
			cmdTxt += "destroyed = " + Utilities.FormatNumberToQueryValue(row["destroyed"]) + ", ";
			cmdTxt += "charge_system = " + Utilities.FormatNumberToQueryValue(row["charge_system"]) + ", ";
			cmdTxt += "charge_new = " + Utilities.FormatNumberToQueryValue(row["charge_new"]) + ", ";
			cmdTxt += "charge_retiring = " + Utilities.FormatNumberToQueryValue(row["charge_retiring"]) + ", ";
			cmdTxt += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], "''") + ", ";
			cmdTxt += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
			cmdTxt += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            // The database row is found by record_id alone, so the DataRow must have been loaded
            // by FillWorksheetData or stored by AddRow to carry a valid id.
            cmdTxt += "WHERE record_id = " + row["record_id"].ToString();
			dbCmd.CommandText = cmdTxt;
			CmdExecutor.executeNonQuery(dbCmd);
		}

        ///<summary>
        ///delete a row in ipccDataTable
        ///</summary>
		///<param name="row">data row to delete</param>
		protected override void DeleteRow(DataRow row)
		{
			// Removes the database row behind a DataRow that was deleted in the table.
			string cmdTxt = "";
			DbCommand dbCmd = CmdFactory.getDbCommand();

			cmdTxt = "DELETE FROM " + WorksheetName + " WHERE ";
            // Reads the Original version because a deleted DataRow's current values cannot be
            // read; a row that never had an original version has no id to delete by.
            cmdTxt += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
			dbCmd.CommandText = cmdTxt;
			CmdExecutor.executeNonQuery(dbCmd);
		}                

		/// <summary>
		/// No emission-factor table is built for this worksheet, and fillEFTable below is empty
		/// too.
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}
				
        ///<summary>
        ///retrieve emission for given inventory year, ipcc code list and gas
        ///</summary>
        ///<param name="inventoryYear">inventory year</param>
        ///<param name="ipccCodeList">list of IPCC codes</param>
        ///<param name="gasId">gas type</param>
        ///<returns>Emission object</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // Sums emissions for one year, a list of IPCC codes and one gas across this
            // worksheet's rows.
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdTxt = "";

            try
            {
                Emission em = null;

                // Each row contributes (stored_start − stored_end) + (purchased_prod +
                // purchased_awacs + returned_site) − (transferred + returned_suppl + recycled +
                // destroyed) − charge_system × (charge_new − charge_retiring); for stock 10 to 4,
                // inflows 5+0+1, outflows 2+1+0+3 and charge 1×(2−1), that is 6 + 6 − 6 − 1 = 5.
                cmdTxt = "SELECT SUM(";
                // In SQL, a NULL in any operand makes the whole row expression NULL and SUM skips
                // it, so a row with any empty numeric cell adds nothing.
                cmdTxt += "(a.stored_start-a.stored_end)+";
                cmdTxt += "(a.purchased_prod+a.purchased_awacs+a.returned_site)-";
                cmdTxt += "(a.transferred+a.returned_suppl+a.recycled+a.destroyed)-";
                cmdTxt += "(a.charge_system*(a.charge_new-a.charge_retiring))";
                cmdTxt += ") as emissions, ";
                cmdTxt += "c.em_unit_id, a.e_nk ";
                // Joining inventory filters by year rather than inventory id, so rows of every
                // inventory for that year count; ipcc_gas_ass supplies em_unit_id and must hold an
                // entry whose worksheet column names this table.
                cmdTxt += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                cmdTxt += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                cmdTxt += "c.worksheet = '" + this.WorksheetName + "' AND ";
                cmdTxt += "b.[year] = " + inventoryYear.ToString() + " AND ";
                // The code list is turned into the text inside IN (...) by
                // IpccAggList.GetQueryFromIpccList.
                cmdTxt += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdTxt += "a.gas_id = " + gasId.ToString() + " ";
                // Grouping yields one result row for each distinct pair of emission unit and
                // emission notation key.
                cmdTxt += "GROUP BY c.em_unit_id, a.e_nk";
                dbCmd.CommandText = cmdTxt;

                // Each result row becomes an Emission added onto em; em starts as null, so the
                // first += has a null left operand.
                CmdExecutor.executeReader(dbCmd, rd =>
                { em += new Emission(gasId, rd); }
                );

                // With no matching rows em stays null, and a zero emission in Gg is returned
                // instead.
                return em ?? new Emission(gasId, 0, "Gg");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns a new empty list on every call, so this worksheet supplies no activities.
            return new List<Activity>();
        }

        /// <summary>
        /// Appends one record element under the root for each row of the current inventory with the
        /// given IPCC code.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            DbCommand dbCmd = CmdFactory.getDbCommand();
            // Namespace of the XML Schema instance nil attribute, used to mark empty cells so that
            // SaveXmlRecord can read them back as NULL.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // Unlike FillWorksheetData this query does not filter by gas, so rows of every gas are
            // exported and each record carries its own gasId.
            string cmdTxt = "SELECT gas_id, ";
            cmdTxt += "system, stored_start, stored_end, purchased_prod, purchased_awacs, returned_site, transferred, ";
            cmdTxt += "returned_suppl, recycled, destroyed, charge_system, charge_new, charge_retiring, ";
            cmdTxt += "a_nk, e_nk, documentation ";
            cmdTxt += "FROM " + this.WorksheetName + " WHERE ";
            cmdTxt += "inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdTxt += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = cmdTxt;
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd)
            {
                // Each row becomes record > worksheet2G2aT2 > one child per field, and the child
                // order here is the order SaveXmlRecord reads them in.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G2aT2");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // The code comes from the parameter rather than the row, since the query already
                // restricts rows to it.
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("system");
                xmlDataElement.InnerText = (string)rd["system"];
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("storedStart");
                // A value is written as invariant-culture text, so the decimal separator does not
                // depend on the machine's culture; a null cell instead gets an empty element with
                // nil set to true.
                if (rd["stored_start"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["stored_start"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("storedEnd");
                if (rd["stored_end"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["stored_end"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("purchasedProd");
                if (rd["purchased_prod"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["purchased_prod"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("purchasedAwacs");
                if (rd["purchased_awacs"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["purchased_awacs"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("returnedSite");
                if (rd["returned_site"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["returned_site"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("transferred");
                if (rd["transferred"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["transferred"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("returnedSuppl");
                if (rd["returned_suppl"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["returned_suppl"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recycled");
                if (rd["recycled"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["recycled"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("destroyed");
                if (rd["destroyed"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["destroyed"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chargeSystem");
                if (rd["charge_system"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["charge_system"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chargeNew");
                if (rd["charge_new"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["charge_new"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chargeRetiring");
                if (rd["charge_retiring"] != DBNull.Value)
                {
                    xmlDataElement.InnerText =
                        Utilities.ToCultureInvariantString(rd["charge_retiring"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written with ToString, and DBNull.ToString() is empty, so a
                // null key becomes an empty element rather than a nil one.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                // documentation follows the numeric pattern, so a null value is marked nil and
                // only a stored string is written as text.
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
                // The record joins the root only after all its children are built.
                xmlRootElement.AppendChild(xmlRecordElement);
            }
            );
        }

        /// <summary>
        /// Saves the XML record.
        /// </summary>
        /// <param name="xmlRecord">The XML record.</param>
        /// <param name="ipccList">The ipcc list.</param>
        /// <param name="handleIpccCode">The handle ipcc code.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList,
            Action<string> handleIpccCode)
        {
            // Reads one record written by FillXmlWorksheetData and inserts it into the current
            // inventory.
            string cmdTxt;
            DbCommand dbCmd = CmdFactory.getDbCommand();

            // The reader only moves forward with ReadToFollowing, so the fields must come in the
            // same order FillXmlWorksheetData writes them; a field placed before the one being
            // sought is passed over.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // A record whose category is not in ipccList is dropped before anything is written,
            // and handleIpccCode is called only for accepted codes, before the insert.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);
            // Doubling single quotes makes a SQL string literal, so ab'c becomes 'ab''c'.
            ipccCode = "'" + ipccCode.Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("gasId");
            // A gas id that is not a number becomes NULL through ToQueryNumber.
            string gasId = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("system");
            string system = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("storedStart");
            string storedStart;
            // ReadToFollowing leaves the reader on the start tag, so the nil flag is checked on
            // this element before ReadString consumes its text.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                storedStart = "NULL";
            }
            else
            {
                storedStart = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("storedEnd");
            string storedEnd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                storedEnd = "NULL";
            }
            else
            {
                storedEnd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("purchasedProd");
            string purchasedProd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                purchasedProd = "NULL";
            }
            else
            {
                purchasedProd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("purchasedAwacs");
            string purchasedAwacs;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                purchasedAwacs = "NULL";
            }
            else
            {
                purchasedAwacs = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("returnedSite");
            string returnedSite;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                returnedSite = "NULL";
            }
            else
            {
                returnedSite = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("transferred");
            string transferred;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                transferred = "NULL";
            }
            else
            {
                transferred = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("returnedSuppl");
            string returnedSuppl;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                returnedSuppl = "NULL";
            }
            else
            {
                returnedSuppl = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("recycled");
            string recycled;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                recycled = "NULL";
            }
            else
            {
                recycled = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("destroyed");
            string destroyed;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                destroyed = "NULL";
            }
            else
            {
                destroyed = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("chargeSystem");
            string chargeSystem;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                chargeSystem = "NULL";
            }
            else
            {
                chargeSystem = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("chargeNew");
            string chargeNew;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                chargeNew = "NULL";
            }
            else
            {
                chargeNew = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("chargeRetiring");
            string chargeRetiring;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                chargeRetiring = "NULL";
            }
            else
            {
                chargeRetiring = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // The notation keys are always quoted, so an empty element is stored as '' and never
            // as NULL.
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // documentation keeps the NULL and text split that FillXmlWorksheetData wrote, while
            // an empty but non-nil element is stored as ''.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The row is stored under the current inventory whatever inventory the XML came from,
            // and no record_id is read back here.
            cmdTxt = "INSERT INTO " + WorksheetName +
                " (inventory_id, ipcc_code, gas_id, ";
            cmdTxt += "system, stored_start, stored_end, purchased_prod, purchased_awacs, returned_site, transferred, ";
            cmdTxt += "returned_suppl, recycled, destroyed, charge_system, charge_new, charge_retiring, ";
            cmdTxt += "a_nk, e_nk, documentation) VALUES (";
            cmdTxt += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            cmdTxt += ipccCode + ", ";
            cmdTxt += gasId + ", ";
            cmdTxt += system + ", ";
            cmdTxt += storedStart + ", ";
            cmdTxt += storedEnd + ", ";
            cmdTxt += purchasedProd + ", ";
            cmdTxt += purchasedAwacs + ", ";
            cmdTxt += returnedSite + ", ";
            cmdTxt += transferred + ", ";
            cmdTxt += returnedSuppl + ", ";
            cmdTxt += recycled + ", ";
            cmdTxt += destroyed + ", ";
            cmdTxt += chargeSystem + ", ";
            cmdTxt += chargeNew + ", ";
            cmdTxt += chargeRetiring + ", ";
            cmdTxt += adNotationKey + ", ";
            cmdTxt += emNotationKey + ", ";
            cmdTxt += documentation + ")";
			
			dbCmd.CommandText = cmdTxt;
			CmdExecutor.executeNonQuery(dbCmd);							
        }

        /// <summary>
        /// Turns XML number text into SQL literal text, or NULL.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            // Parses with the invariant culture and writes back in round-trip format, so the SQL
            // text uses a dot and keeps full precision: "1e3" gives "1000" and "0.1" stays "0.1",
            // while "2,5" fails because NumberStyles.Float does not allow group separators and
            // gives NULL, as does an empty string.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            // The one gas id used both for the emission query and for the GWP lookup below.
            short sf6 = 72;

            Emission emission = ComputeEmissions(
                year, ipccAggList.IpccCodeList, sf6);

            // Under the 96 mapping the Gg total goes into em_sf6 only if the row has that column;
            // otherwise nothing is added. In the other case it is converted to Gg CO2 equivalent
            // when the GWP type has a value for this gas, or else added in Gg to em_ohg2.
            if (ipccAggList.Is96Mapping)
            {
                if (row.Table.Columns.Contains("em_sf6"))
                {
                    // The target cell must already hold a double, since it is cast before the
                    // addition; 1.5 plus an emission of 0.2 Gg leaves 1.7.
                    row["em_sf6"] = (double)row["em_sf6"] + emission.ToGg().Value;
                }
            }
            else
            {
                if (ShrItems.GwpType.HasGwpValue(sf6))
                {
                    row["em_sf6"] = (double)row["em_sf6"] + emission.ToGgCO2Equivalent(sf6).Value;
                }
                else
                {
                    row["em_ohg2"] = (double)row["em_ohg2"] + emission.ToGg().Value;
                }
            }
        }
		#endregion Overridable functions

		#region Uncertainty functions
        /// <summary>
        /// No uncertainty rows are produced for this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
            short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Gets the name of the uncertainties worksheet.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get
            {
                // Returns a fixed table name rather than WorksheetName.
                return "worksheet_2G2a";
            }
        }
		#endregion Uncertainty functions

		#region Worksheet string resource functions
        private string LegendSystem
        {
            get
            {
                // Legends are read with getText using numeric resource ids, and each numeric
                // legend below joins two texts as "first (second)".
                return getText(1846);
            }
        }

        private string LegendStoredStart
        {
            get
            {
                return String.Format("{0} ({1})", getText(1847), getText(261));
            }
        }

        private string LegendStoredEnd
        {
            get
            {
                return String.Format("{0} ({1})", getText(1848), getText(261));
            }
        }

        private string LegendPurchasedProd
        {
            get
            {
                return String.Format("{0} ({1})", getText(1849), getText(261));
            }
        }

        private string LegendPurchasedAwacs
        {
            get
            {
                return String.Format("{0} ({1})", getText(1850), getText(261));
            }
        }

        private string LegendReturnedSite
        {
            get
            {
                return String.Format("{0} ({1})", getText(1851), getText(261));
            }
        }

        private string LegendTransferred
        {
            get
            {
                return String.Format("{0} ({1})", getText(1852), getText(261));
            }
        }

        private string LegendReturnedSuppl
        {
            get
            {
                return String.Format("{0} ({1})", getText(1853), getText(261));
            }
        }

        private string LegendRecycled
        {
            get
            {
                return String.Format("{0} ({1})", getText(1854), getText(261));
            }
        }

        private string LegendDestroyed
        {
            get
            {
                return String.Format("{0} ({1})", getText(1855), getText(261));
            }
        }

        private string LegendChargeSystem
        {
            get
            {
                return String.Format("{0} ({1})", getText(1856), getText(261));
            }
        }

        private string LegendChargeNew
        {
            get
            {
                // This legend and LegendChargeRetiring use a different text in parentheses than
                // the other numeric legends.
                return String.Format("{0} ({1})", getText(1857), getText(1887));
            }
        }

        private string LegendChargeRetiring
        {
            get
            {
                return String.Format("{0} ({1})", getText(1858), getText(1887));
            }
        }
		#endregion Worksheet string resource functions
    }
}
