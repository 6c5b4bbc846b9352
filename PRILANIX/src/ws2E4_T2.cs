/*
 * Keeps one database table, named by WorksheetName, of records per inventory and IPCC code: a
 * plant, a gas id, a density, six amounts, two notation-key strings and documentation. Emissions
 * come from these records as density × (inv_end_prev + purchase − charge_installed + charge_sold −
 * inv_end − recovered). InitializeIpccDataTable defines the editable grid and its parameters,
 * FillWorksheetData loads it, and AddRow, ModifyRow and DeleteRow write each edited row back.
 * FillXmlWorksheetData and SaveXmlRecord move the same records to and from XML, element by
 * element, in one fixed order. ComputeEmissions and AddEmissions sum the formula in SQL over a
 * year and a set of IPCC codes, and ShrItems' current inventory and IPCC category pick the rows
 * most queries touch.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Xml;
using Spirit.TranslationManager;
using System.Linq;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose SQL is built as text and run through CmdFactory and CmdExecutor from
    /// AWorksheet; WorksheetName is both the table name and the value matched against
    /// ipcc_gas_ass.worksheet.
    /// </summary>
    class ws2E4_T2 : AWorksheet
    {
        private ITranslator Translator { get; set; }
        public ws2E4_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // The translator is taken from Program.Translator once, when the worksheet is created.
            Translator = Program.Translator;
        }

        #region  Inventory data copy methods

        /// <summary>
        /// No per-inventory setup is done for this worksheet, so this and the next two initialize
        /// overrides have empty bodies.
        /// </summary>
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
        /// Copies every record of the source inventory into the target with a single INSERT ...
        /// SELECT; record_id is left out of both column lists, so it is not copied.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, plant, gas_id, ";
            query += "density, inv_end_prev, purchase, charge_installed, charge_sold, inv_end, recovered, ";
            query += "a_nk, e_nk, documentation) ";
            // The target id is written as a literal into the SELECT list, so each copied row gets
            // it while every other column comes unchanged from the source row.
            query += "SELECT " + targetInventory.InventoryId.ToString() + ",ipcc_code, plant, gas_id, ";
            query += "density, inv_end_prev, purchase, charge_installed, charge_sold, inv_end, recovered, ";
            query += "a_nk, e_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = query;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region Worksheet data methods

        /// <summary>
        /// Rebuilds the grid schema from scratch. Clearing rows, columns, RowIdentifier and
        /// Parameters first means a second call leaves no duplicate columns or parameters, and the
        /// index-based parent links below depend on Parameters starting empty.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;
            // plant and gas_id go into RowIdentifier, so together they label a row, while the
            // value columns go into Parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id may be null because a row added in the grid has no id until AddRow reads
            // it back from the database.
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("plant", typeof(string));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, String>(col, LegendPlant));
            
            col = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(col, LegendFluorinatedCompound));

            col = new DataColumn("density", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Density becomes Parameters[0] and is tied to the a_nk column; every amount parameter
            // below is made its child.
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendDensity, 
                ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("inv_end_prev", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // inv_end_prev is tied to e_nk, and its parent is set by fixed index 1, which holds
            // only because Parameters was cleared above and density is at index 0.
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendInventoryPrev,
                ParameterType.EmissionFactor, "e_nk"));
            Parameters[1].ParentParameter = Parameters[0];

            col = new DataColumn("purchase", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendPurchase, ParameterType.Other));
            // Count - 1 picks the parameter just added, so each of these lines links the newest
            // amount to density wherever it lands in the list.
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            col = new DataColumn("charge_installed", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendChargeInstalled, ParameterType.Other));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            col = new DataColumn("charge_sold", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendChargeSold, ParameterType.Other));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            col = new DataColumn("inv_end", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendInventoryEnd, ParameterType.Other));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            col = new DataColumn("recovered", System.Type.GetType("System.Double"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<Double?, Int32>(col, LegendRecovered, ParameterType.Other));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // Hidden columns
            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // a_nk and e_nk get no parameter and default to an empty string, so every new row
            // holds a non-null value that AddRow and ModifyRow can place between quotes.
            col.AllowDBNull = false;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", System.Type.GetType("System.String"));
            col.AllowDBNull = false;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Loads the records of the current inventory and IPCC category into the grid, one DataRow
        /// per reader row. The table is cleared first, so a reload replaces rows rather than
        /// appending them, and database nulls arrive as DBNull.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            ipccDataTable.Clear();

            try
            {
                query = "SELECT record_id, plant, gas_id, ";
                query += "density, inv_end_prev, purchase, charge_installed, charge_sold, inv_end, recovered, a_nk, e_nk, documentation ";
                query += "FROM " + WorksheetName + " WHERE ";
                // ShrItems must have a current inventory and IPCC category set before this runs,
                // since both are read to build the filter.
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
                cmd.CommandText = query;
                // The callback runs once per result row and copies each field by name into a new
                // grid row.
                this.CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["plant"] = rd["plant"];
                    row["gas_id"] = rd["gas_id"];
                    row["density"] = rd["density"];
                    row["inv_end_prev"] = rd["inv_end_prev"];
                    row["purchase"] = rd["purchase"];
                    row["charge_installed"] = rd["charge_installed"];
                    row["charge_sold"] = rd["charge_sold"];
                    row["inv_end"] = rd["inv_end"];
                    row["recovered"] = rd["recovered"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    row["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex2)
            {
              throw(ex2);
            }
        }

        /// <summary>
        /// Inserts a new grid row under the current inventory and category, then stores the new
        /// identity in record_id, which ModifyRow and DeleteRow later use as the key.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, plant, gas_id, ";
            query += "density, inv_end_prev, purchase, charge_installed, charge_sold, inv_end, recovered, a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += row["plant"].FormatStringToQueryValue(string.Empty) + ", ";
            // gas_id goes in unquoted through ToString; the grid column disallows nulls, so a
            // number is expected here.
            query += row["gas_id"].ToString() + ", ";
            query += row["density"].FormatNumberToQueryValue() + ", ";
            query += row["inv_end_prev"].FormatNumberToQueryValue() + ", ";
            query += row["purchase"].FormatNumberToQueryValue() + ", ";
            query += row["charge_installed"].FormatNumberToQueryValue() + ", ";
            query += row["charge_sold"].FormatNumberToQueryValue() + ", ";
            query += row["inv_end"].FormatNumberToQueryValue() + ", ";
            query += row["recovered"].FormatNumberToQueryValue() + ", ";
            // The two key strings are quoted by hand with single quotes doubled, so a value it's
            // is written as 'it''s'.
            query += "'" + EscapeSqlText(row["a_nk"].ToString()) + "', ";
            query += "'" + EscapeSqlText(row["e_nk"].ToString()) + "', ";
            query += row["documentation"].FormatStringToQueryValue("NULL") + ")";
            
            cmd.CommandText = query;
            this.CmdExecutor.executeNonQuery(cmd);

            // Runs on the same command right after the insert so the identity read belongs to that
            // insert; the (int) unbox expects the scalar to be a boxed Int32.
            query = "SELECT @@Identity";
            cmd.CommandText = query;
            row["record_id"] = (int)this.CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Overwrites every editable column of the record matched by record_id; inventory_id and
        /// ipcc_code are left alone, so a row cannot move to another inventory or category here.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE " + WorksheetName + " SET ";
            query += "plant = " + row["plant"].FormatStringToQueryValue(string.Empty) + ", ";
            query += "gas_id = " + row["gas_id"].ToString() + ", ";
            query += "density = " + row["density"].FormatNumberToQueryValue() + ", ";
            query += "inv_end_prev = " + row["inv_end_prev"].FormatNumberToQueryValue() + ", ";
            query += "purchase = " + row["purchase"].FormatNumberToQueryValue() + ", ";
            query += "charge_installed = " + row["charge_installed"].FormatNumberToQueryValue() + ", ";
            query += "charge_sold = " + row["charge_sold"].FormatNumberToQueryValue() + ", ";
            query += "inv_end = " + row["inv_end"].FormatNumberToQueryValue() + ", ";
            query += "recovered = " + row["recovered"].FormatNumberToQueryValue() + ", ";
            query += "a_nk = '" + EscapeSqlText(row["a_nk"].ToString()) + "', ";
            query += "e_nk = '" + EscapeSqlText(row["e_nk"].ToString()) + "', ";
            query += "documentation = " + row["documentation"].FormatStringToQueryValue("NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            
            cmd.CommandText = query;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "DELETE FROM " + WorksheetName + " WHERE ";
            // Reads the Original version of record_id because a row in Deleted state throws when
            // its current values are read.
            query += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
            
            cmd.CommandText = query;
            this.CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region CRATE methods

        /// <summary>
        /// Gas list schema: all three columns are read-only; the group and gas names get captions,
        /// gas_id does not.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("gas_id", typeof(Int16));
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("gas_group_name", typeof(String));
            col.Caption = "Gas group";
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("gas_name", typeof(String));
            col.Caption = "Gas";
            col.ReadOnly = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Lists the gases linked to param.IpccCode for this worksheet in ipcc_gas_ass, ordered by
        /// gas group id and then by name.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            efTable.Clear();
            try
            {
                query = "SELECT a.gas_id, a.name, a.formulae, b.name as gas_group_name ";
                query += "FROM gas a, gas_group b, ipcc_gas_ass c WHERE ";
                query += "c.gas_id = a.gas_id AND ";
                query += "b.gas_group_id = a.gas_group_id AND ";
                query += "c.ipcc_code = '" + param.IpccCode + "' AND ";
                query += "c.worksheet = '" + WorksheetName + "' ";
                query += "ORDER BY a.gas_group_id, a.name";

                cmd.CommandText = query;
                this.CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = efTable.NewRow();
                    row["gas_id"] = rd["gas_id"];
                    row["gas_group_name"] = rd["gas_group_name"];
                    // Name and formula are joined, so name N with formula F shows as "N (F)".
                    row["gas_name"] = string.Format("{0} ({1})", rd["name"], rd["formulae"]);
                    efTable.Rows.Add(row);
                });
            }
            catch (Exception ex2)
            {
                throw (ex2);
            }
        }

        /// <summary>
        /// Sums the emission formula over all records for the given year, IPCC codes and gas,
        /// grouping by emission unit and e_nk so each group yields its own Emission. Example:
        /// density 1.2 with inv_end_prev 100, purchase 50, charge_installed 30, charge_sold 10,
        /// inv_end 80 and recovered 5 gives 1.2 × 45 = 54 for that record. A null in any factor
        /// makes that record's term null, and SUM skips null terms.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            Emission em = null;
            try
            {
                query = "SELECT SUM(a.density * (a.inv_end_prev+a.purchase-a.charge_installed+a.charge_sold-a.inv_end-a.recovered)) as emissions, ";
                query += "c.em_unit_id, a.e_nk AS e_nk ";
                query += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                // The year is taken from the joined inventory table, so records of every inventory
                // with that year are included.
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                // GetQueryFromIpccList turns ipccCodeList into the text of the IN list.
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                query += "GROUP BY c.em_unit_id, a.e_nk";
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, rd =>
                {
                    // em starts null, and each group is combined into it with the + operator
                    // defined on Emission.
                    em += new Emission(gasId, rd);
                });

                // When the query returns no groups, em is still null and a zero emission in Gg is
                // returned instead.
                return em ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex2)
            {
                throw (ex2);
            }
        }

        /// <summary>
        /// This worksheet reports no activity records; the list returned is always empty.
        /// </summary>
        public override IList<Activity> GetActivityList
            (short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        #endregion

        #region Xml methods
        
        /// <summary>
        /// Writes one record element per stored row of the current inventory and given IPCC code,
        /// each wrapping a worksheet2E4T2 element. Its children follow a fixed order that
        /// SaveXmlRecord reads back in the same order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlWorksheetElement;
            XmlElement xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = string.Empty;

            query = "SELECT plant, gas_id, density, inv_end_prev, purchase, charge_installed, charge_sold, inv_end, recovered, a_nk, e_nk, documentation ";
            query += "FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, rd =>
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2E4T2");
                
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("plant");
                xmlDataElement.InnerText = (string)rd["plant"];
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("density");
                // A null number becomes an empty element with nil set to true in the XML Schema
                // instance namespace; a present value is written culture-invariant so it parses
                // back through ToSqlNumber.
                if (rd["density"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["density"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("invEndPrev");
                if (rd["inv_end_prev"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["inv_end_prev"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("purchase");
                if (rd["purchase"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["purchase"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chargeInstalled");
                if (rd["charge_installed"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["charge_installed"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("chargeSold");
                if (rd["charge_sold"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["charge_sold"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("invEnd");
                if (rd["inv_end"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["inv_end"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recovered");
                if (rd["recovered"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = rd["recovered"].ToCultureInvariantString();
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are always written as text, and ToString turns a database null
                // into an empty string, so they never carry nil.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                // Documentation is the only text field that may be written as nil.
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
                // The record is attached to the root only after all of its children are built.
                xmlRootElement.AppendChild(xmlRecordElement);

            });
        }

        /// <summary>
        /// Reads one record in the FillXmlWorksheetData layout and inserts it under the current
        /// inventory. ReadToFollowing only moves forward, so the elements must come in the written
        /// order. A record whose IPCC code is not in ipccList is skipped before handleIpccCode is
        /// called and before anything is inserted.
        /// </summary>
        public override void SaveXmlRecord
            (XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode;
            ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode)) return;
            
            // for progress
            handleIpccCode(ipccCode);
            // From here the code is held as a ready SQL literal with its quotes doubled.
            ipccCode = "'" + EscapeSqlText(ipccCode) + "'";

            string query;
            string plant;
            string gasId;
            string density;
            string invEndPrev;
            string purchase;
            string chargeInstalled;
            string chargeSold;
            string invEnd;
            string recovered;
            string adNotationKey;
            string emNotationKey;
            string documentation;

            xmlRecord.ReadToFollowing("plant");
            plant = "'" + EscapeSqlText(xmlRecord.ReadString()) + "'";
            
            xmlRecord.ReadToFollowing("gasId");
            // gasId goes through ToSqlNumber, so text that is not a number becomes NULL for
            // gas_id.
            gasId = ToSqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("density");
            // The nil check finds the attribute by its qualified name xsi:nil; when it is true the
            // column gets an unquoted NULL and the element text is not read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                density = "NULL";
            }
            else
            {
                density = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("invEndPrev");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                invEndPrev = "NULL";
            }
            else
            {
                invEndPrev = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("purchase");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                purchase = "NULL";
            }
            else
            {
                purchase = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("chargeInstalled");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                chargeInstalled = "NULL";
            }
            else
            {
                chargeInstalled = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("chargeSold");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                chargeSold = "NULL";
            }
            else
            {
                chargeSold = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("invEnd");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                invEnd = "NULL";
            }
            else
            {
                invEnd = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("recovered");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                recovered = "NULL";
            }
            else
            {
                recovered = ToSqlNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always inserted as quoted text, even when empty.
            adNotationKey = "'" + EscapeSqlText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            emNotationKey = "'" + EscapeSqlText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation text is quoted, while a nil element gives an unquoted NULL.
                documentation = "'" + EscapeSqlText(xmlRecord.ReadString()) + "'";
            }

            // The column order of this INSERT matches the order in which the values were read
            // above.
            query = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, plant, gas_id, ";
            query += "density, inv_end_prev, purchase, charge_installed, charge_sold, inv_end, recovered, ";
            query += "a_nk, e_nk, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += ipccCode + ", ";
            query += plant + ", ";
            query += gasId + ", ";
            query += density + ", ";
            query += invEndPrev + ", ";
            query += purchase + ", ";
            query += chargeInstalled + ", ";
            query += chargeSold + ", ";
            query += invEnd + ", ";
            query += recovered + ", ";
            query += adNotationKey + ", ";
            query += emNotationKey + ", ";
            query += documentation + ")";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Doubles every single quote so the text can sit between quotes in a SQL literal; null
        /// stays null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the input text itself, not a reformatted number, when it parses as a double
        /// under invariant culture and NumberStyles.Float; otherwise it returns the literal NULL.
        /// So "1.5" and "2E3" pass through, while "1,5" gives NULL because Float allows no group
        /// separators.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value;
            return "NULL";
        }

        #endregion

        #region Emissions methods

        /// <summary>
        /// Adds this worksheet's emissions for one year and aggregate IPCC list into a report row,
        /// using the same formula as ComputeEmissions but grouped by gas, gas group and emission
        /// unit. Each result is routed to a column by gas group, and under the 96 mapping also by
        /// gas. It is added to the value already there, so the target columns must already hold
        /// doubles.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT SUM(a.density * (a.inv_end_prev+a.purchase-a.charge_installed+a.charge_sold-a.inv_end-a.recovered)) as emissions, ";
            query += "e.gas_id, e.gas_group_id, d.em_unit_id ";
            query += "FROM " + WorksheetName + " a, inventory b, ipcc_gas_ass d, gas e WHERE ";
            query += "a.inventory_id = b.inventory_id AND ";
            query += "d.ipcc_code = a.ipcc_code AND ";
            query += "d.gas_id = a.gas_id AND ";
            query += "d.worksheet = '" + WorksheetName + "' AND ";
            query += "e.gas_id = a.gas_id AND ";
            query += "b.[year] = " + year.ToString() + " AND ";
            // ipccAggList.Query supplies the text of the IN list.
            query += "a.ipcc_code IN (" + ipccAggList.Query + ") ";
            query += "GROUP BY e.gas_id, e.gas_group_id, d.em_unit_id";

            cmd.CommandText = query;

            string rowKey = "";
            CmdExecutor.executeReader(cmd, rd =>
            {
                // A group whose terms are all null sums to null and is skipped.
                if (rd["emissions"] == DBNull.Value)
                    return;

                // isGwp and rowKey are reset for every group so one group's choice does not carry
                // into the next.
                bool isGwp = true;
                rowKey = "";
                switch ((short)rd["gas_group_id"])
                {
                    case (short)GasGroup.GROUP_HFC:
                        // Under the 96 mapping, HFC-23 and HFC-134 get their own columns in Gg and
                        // other HFCs share em_hfc_other as CO2 equivalent; otherwise every HFC
                        // goes to em_hfc as CO2 equivalent.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case (short)Gas.GAS_HFC_23:
                                    rowKey = "em_hfc_23";
                                    isGwp = false;
                                    break;
                                case (short)Gas.GAS_HFC_134:
                                    rowKey = "em_hfc_134";
                                    isGwp = false;
                                    break;
                                default:
                                    rowKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_hfc";
                        }
                        break;
                    case (short)GasGroup.GROUP_PFC:
                        // PFCs follow the same pattern: CF4 and C2F6 get their own columns in Gg
                        // under the 96 mapping, other PFCs share em_pfc_other, and without the
                        // mapping all go to em_pfc.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case (short)Gas.GAS_PFC_CF4:
                                    rowKey = "em_pfc_cf4";
                                    isGwp = false;
                                    break;
                                case (short)Gas.GAS_PFC_C2F6:
                                    rowKey = "em_pfc_c2f6";
                                    isGwp = false;
                                    break;
                                default:
                                    rowKey = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            rowKey = "em_pfc";
                        }
                        break;
                    case (short)GasGroup.GROUP_SF6:
                        rowKey = "em_sf6";
                        // SF6 is added in Gg under the 96 mapping and as CO2 equivalent otherwise.
                        isGwp = !ipccAggList.Is96Mapping;
                        break;
                    case (short)GasGroup.GROUP_INDIRECT:
                        // Indirect gases are always added in Gg; a gas other than the four listed
                        // leaves rowKey empty.
                        isGwp = false;
                        switch ((short)rd["gas_id"])
                        {
                            case (short)Gas.GAS_SO2:
                                rowKey = "em_so2";
                                break;
                            case (short)Gas.GAS_NOX:
                                rowKey = "em_nox";
                                break;
                            case (short)Gas.GAS_NMVOC:
                                rowKey = "em_nmvoc";
                                break;
                            case (short)Gas.GAS_CO:
                                rowKey = "em_co";
                                break;
                        }
                        break;
                    case (short)GasGroup.GROUP_OTHER_FC:
                        // Other fluorinated compounds go to em_ohg1 as CO2 equivalent.
                        rowKey = "em_ohg1";
                        break;
                }

                // Results whose key names no column of the report table are ignored, so the same
                // code serves tables with different column sets.
                if (!row.Table.Columns.Contains(rowKey)) 
                    return;

                // em_unit_id is unboxed as Int16 first and then widened, because unboxing a boxed
                // short directly to int throws InvalidCastException.
                Emission em = new Emission((short)rd["gas_id"], (double)rd["emissions"], (int)(Int16)rd["em_unit_id"]);
                if (isGwp)
                {
                    // CO2 equivalent needs a GWP for the gas in the selected GwpType. A gas
                    // without one is added in Gg to em_ohg2 instead, and only when the 96 mapping
                    // is off; under that mapping it is not added anywhere.
                    if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                    {
                        row[rowKey] = (double)row[rowKey] + em.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                    }
                    else
                    {
                        if (!ipccAggList.Is96Mapping)
                            row["em_ohg2"] = (double)row["em_ohg2"] + em.ToGg().Value;
                    }
                }
                else
                {
                    row[rowKey] = (double)row[rowKey] + em.ToGg().Value;
                }
            });
        }
        #endregion

        #region Uncertainties methods

        /// <summary>
        /// This worksheet adds no rows to the uncertainty table; the body is empty.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(
            UncertaintyAnalysisDataTable uaDataTable,
            Int16 yearBase, Int16 yearT)
        {
        }

        /// <summary>
        /// Uncertainty data is looked up under the fixed name worksheet_2E, not under
        /// WorksheetName.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get
            {
                return "worksheet_2E";
            }
        }

        #endregion

        #region Legends

        /// <summary>
        /// The legends below are grid headers built from translated texts fetched by getText with
        /// numeric ids, fetched anew each time a property is read.
        /// </summary>
        private string LegendPlant
        {
            get
            {
                String legend = getText(1764);

                return legend;
            }

        }

        private string LegendFluorinatedCompound
        {
            get
            {

                // A format of just {0} returns the fetched text unchanged.
                String legend =
                    string.Format("{0}", getText(1819));

                return legend;
            }
        }

        private string LegendDensity
        {
            get
            {
                // Density shows its first text, then kg/ and the second text in parentheses; the
                // amount legends below reuse that same second text inside their parentheses.
                String legend =
                    string.Format("{0} (kg/{1})", getText(1833), getText(1834));

                return legend;
            }
        }

        private string LegendInventoryPrev
        {
            get
            {
                String legend =
                    string.Format("{0} ({1})", getText(1835), getText(1834));

                return legend;
            }
        }

        private string LegendPurchase
        {
            get
            {
                String legend =
                    string.Format("{0} ({1})", getText(1837), getText(1834));

                return legend;
            }

        }

        private string LegendChargeInstalled
        {
            get
            {
                String legend =
                    string.Format("{0} ({1})", getText(1838), getText(1834));

                return legend;
            }

        }

        private string LegendChargeSold
        {
            get
            {
                String legend =
                    string.Format("{0} ({1})", getText(1839), getText(1834));

                return legend;
            }
        }

        private string LegendInventoryEnd
        {
            get
            {
                String legend =
                    string.Format("{0} ({1})", getText(1840), getText(1834));

                return legend;
            }
        }

        private string LegendRecovered
        {
            get
            {
                String legend =
                    string.Format("{0} ({1})", getText(1841), getText(1834));

                return legend;
            }
        }           

        #endregion
    }
}
