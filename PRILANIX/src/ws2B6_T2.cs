/*
 * Keeps a plant-by-product carbon worksheet for IPCC code 2.B.6, where each row holds an amount, a
 * carbon content, a carbon oxidation factor, two notation keys and documentation, and is stored in
 * a database table named after the worksheet. InitializeIpccDataTable must run before
 * FillWorksheetData, because it builds the columns, the row identifier and the parameter list that
 * the fill and the edit methods expect. FillWorksheetData loads the current inventory's rows, and
 * AddRow, ModifyRow and DeleteRow then write grid edits back, linked by the record_id that AddRow
 * reads back after each insert. ComputeEmissions, GetActivityList and AddEmissions read totals
 * across inventories by year. FillXmlWorksheetData and SaveXmlRecord export rows to XML and import
 * them again, and they depend on the same element order. The current inventory, IPCC category and
 * gas come from the shared ShrItems state rather than from the rows.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Overrides the AWorksheet hooks for a worksheet whose SQL table name is WorksheetName, so
    /// every query below builds its table name from that property.
    /// </summary>
    class ws2B6_T2 : AWorksheet
    {
        #region Constructors

        /// <summary>
        /// Both names go to the base class, and WorksheetName is later used as a table name and as
        /// a quoted worksheet value in the association tables, so it must match both.
        /// </summary>
        public ws2B6_T2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// A new inventory gets no seeded worksheet rows; the method returns at once.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //Explanation: N/A
            return;
        }

        /// <summary>
        /// Adds exactly one default activity-data uncertainty row for the new inventory, fixed to
        /// code 2.B.6, with bounds -5 and 5; calling it twice for one inventory inserts two rows.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strCmd = string.Empty;

            //insert default activity uncertainties
            strCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            // The inventory id is a number and goes in unquoted, while the worksheet name is
            // wrapped in single quotes as a string literal.
            strCmd += inventory.InventoryId.ToString() + ", '2.B.6', '" + this.WorksheetName + "', -5, 5)";
            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// No default emission-factor uncertainties are created for this worksheet.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            //Explanation: N/A
            return;
        }

        /// <summary>
        /// Copies every row of the source inventory into the target in a single INSERT ... SELECT,
        /// changing only inventory_id; record_id is left out of the column list so the copies get
        /// new ids from the database, which AddRow also relies on, and existing target rows are
        /// kept, so a second copy duplicates them.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strCmd = string.Empty;

            strCmd = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, product, amount, ";
            strCmd += "carbon_content, carbon_oxidation, documentation, a_nk, e_nk) ";
            strCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, plant, product, amount, ";
            strCmd += "carbon_content, carbon_oxidation, documentation, a_nk, e_nk ";
            strCmd += "FROM " + this.WorksheetName + " WHERE ";
            strCmd += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        //initializes the data table object before any fill operation
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Clearing rows and columns lets repeated calls rebuild the same schema, since
            // DataColumnCollection.Add throws on a duplicate column name.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dataColumn = null;

            // RowIdentifier is replaced and Parameters emptied, so afterwards they describe only
            // the columns added below, and the first entry in Parameters is the amount parameter.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // record_id may be null so that a new grid row can exist before AddRow writes the
            // database identity back into it.
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("plant", typeof(string));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            // Plant is the first part of the row identifier shown with LegendPlant.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, LegendPlant, false));

            dataColumn = new DataColumn("product", typeof(string));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
            // Product is the second identifier part; unlike plant it disables cell merging, so
            // equal product values in adjacent rows are not joined.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, LegendProduct, false) { AllowCellMerging = false });

            dataColumn = new DataColumn("amount", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Amount is the activity-data parameter, and its notation key is kept in the a_nk
            // column.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, LegendAmount, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("carbon_content", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, LegendCarbonContent, ParameterType.EmissionFactor, "e_nk"));
            // Parameters[0] is the amount parameter here because it was the first one added after
            // the clear, so carbon content becomes its child; adding a parameter before amount
            // would change this link.
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            dataColumn = new DataColumn("carbon_oxidation", System.Type.GetType("System.Double"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Carbon oxidation shares the e_nk notation key with carbon content and gets the same
            // parent, the amount parameter.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, LegendCarbonOxidation, ParameterType.EmissionFactor, "e_nk"));
            this.Parameters[this.Parameters.Count - 1].ParentParameter = this.Parameters[0];

            dataColumn = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // The notation key columns default to an empty string rather than DBNull, so new rows
            // always carry text for a_nk and e_nk.
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", System.Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            // Documentation is the only text column that also allows DBNull, matching the "NULL"
            // fallback passed for it in AddRow and ModifyRow.
            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Replaces the table's rows with the current inventory's rows, sorted by plant and then
        /// product; only inventory_id is filtered, so rows of every IPCC code and gas in this table
        /// are loaded.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strCmd = "";

            ipccDataTable.Clear();

            try
            {
                strCmd = "SELECT record_id, plant, product, amount, carbon_content, carbon_oxidation, a_nk, e_nk, documentation ";
                strCmd += "FROM " + this.WorksheetName + " WHERE ";
                // ShrItems.CurrentInventory must be set before this runs, because its id selects
                // the rows.
                strCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                strCmd += "ORDER BY plant, product";

                cmd.CommandText = strCmd;

                // The callback adds one DataRow for each record it receives, so the table order
                // follows the ORDER BY clause.
                this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow dr = ipccDataTable.NewRow();

                    // Reader values, including DBNull, are copied unchanged; plant and product are
                    // AllowDBNull false, so a null there makes Rows.Add throw
                    // NoNullAllowedException.
                    dr["record_id"] = rd["record_id"];
                    dr["plant"] = rd["plant"];
                    dr["product"] = rd["product"];
                    dr["amount"] = rd["amount"];
                    dr["carbon_content"] = rd["carbon_content"];
                    dr["carbon_oxidation"] = rd["carbon_oxidation"];
                    dr["a_nk"] = rd["a_nk"];
                    dr["e_nk"] = rd["e_nk"];
                    dr["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(dr);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Inserts a new grid row tagged with the shared inventory, IPCC code and gas, then reads
        /// the new identity into record_id, which ModifyRow and DeleteRow use to find the row
        /// later.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            string strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, product, ";
            strCmd += "amount, carbon_content, carbon_oxidation, a_nk, e_nk, documentation) VALUES (";
            strCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            // The IPCC code and gas id come from ShrItems, not from the row, because the grid
            // table has no columns for them.
            strCmd += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            strCmd += ShrItems.Gas.Id.ToString() + ", ";
            strCmd += Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
            strCmd += Utilities.FormatStringToQueryValue(row["product"], string.Empty) + ", ";
            // Numbers go through FormatNumberToQueryValue and text through
            // FormatStringToQueryValue; documentation passes "NULL" as its second argument, while
            // the other text columns pass an empty string.
            strCmd += Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            strCmd += Utilities.FormatNumberToQueryValue(row["carbon_content"]) + ", ";
            strCmd += Utilities.FormatNumberToQueryValue(row["carbon_oxidation"]) + ", ";
            strCmd += Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            strCmd += Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            strCmd += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

            cmd.CommandText = strCmd;
            this.CmdExecutor.executeNonQuery(cmd);

            // This runs after the INSERT on the same command object, and its scalar is cast to int
            // before being stored in record_id.
            strCmd = "SELECT @@Identity";
            cmd.CommandText = strCmd;
            row["record_id"] = (int)this.CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Rewrites every editable column of the row with the matching record_id; inventory_id,
        /// ipcc_code and gas_id are never changed here.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "UPDATE " + this.WorksheetName + " SET ";
            strCmd += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
            strCmd += "product = " + Utilities.FormatStringToQueryValue(row["product"], string.Empty) + ", ";
            strCmd += "amount = " + Utilities.FormatNumberToQueryValue(row["amount"]) + ", ";
            strCmd += "carbon_content = " + Utilities.FormatNumberToQueryValue(row["carbon_content"]) + ", ";
            strCmd += "carbon_oxidation = " + Utilities.FormatNumberToQueryValue(row["carbon_oxidation"]) + ", ";
            strCmd += "a_nk = " + Utilities.FormatStringToQueryValue(row["a_nk"], string.Empty) + ", ";
            strCmd += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], string.Empty) + ", ";
            strCmd += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strCmd += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes the database row for a grid row that was deleted from the table.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            string strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "DELETE FROM " + this.WorksheetName + " WHERE ";
            // The Original version is read because a row in the Deleted state throws
            // DeletedRowInaccessibleException when its current values are read.
            strCmd += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// This worksheet has no emission-factor table, so nothing is built or filled here.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            //Explanation: N/A
            return;
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            //Explanation: N/A
            return;
        }

        /// <summary>
        /// Returns the emission total for one year, a list of IPCC codes and one gas, using only
        /// rows of this worksheet that also have a matching ipcc_gas_ass association for the same
        /// worksheet.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strCmd = "";

            try
            {
                var cgParams = new { gasId };
                // Each row adds amount × carbon content × oxidation × (44/12); a row with amount
                // 2, content 3 and oxidation 0.5 adds 3 × (44/12), and a row with any NULL factor
                // yields NULL, which SUM skips.
                strCmd = "SELECT SUM(a.amount * a.carbon_content * a.carbon_oxidation * (44/12)) as emissions, c.em_unit_id, a.e_nk ";
                strCmd += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                strCmd += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                strCmd += "c.worksheet = '" + this.WorksheetName + "' AND ";
                strCmd += "b.[year] = " + inventoryYear.ToString() + " AND ";
                strCmd += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                strCmd += "a.gas_id = " + cgParams.gasId.ToString() + " ";
                // Grouping by unit and emission notation key gives one reader record per pair; for
                // example, rows with e_nk "" and "NE" in the same unit produce two records.
                strCmd += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = strCmd;
                Emission em = null;
                // em starts as null, and each group record is added onto it with Emission's +
                // operator; when the query returns no groups, em stays null and a zero emission in
                // Gg is returned instead.
                CmdExecutor.executeReader(cmd, rd => em += new Emission(cgParams.gasId, rd));
                return em ?? new Emission(cgParams.gasId, 0.0, "Gg");
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Lists one Activity per worksheet row in inventories of the given year and IPCC code,
        /// using product as the description, amount as the activity and the unit from
        /// ipcc_worksheet_ass; rows of every gas are included.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            var actList = new List<Activity>();
            string strCmd = "SELECT ws.product AS description, ws.amount AS activity, ";
            strCmd += "ipccws.activity_unit_id, ws.a_nk ";
            // The comma-separated tables are joined by the equality conditions in the WHERE
            // clause, so a row without a matching inventory or worksheet association is left out.
            strCmd += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            strCmd += "WHERE ";
            strCmd += "ws.inventory_id = i.inventory_id AND ";
            strCmd += "i.year = " + inventoryYear.ToString() + " AND ";
            strCmd += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            strCmd += "ipccws.ipcc_code = ws.ipcc_code AND ";
            strCmd += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;
            CmdExecutor.executeReader(cmd, data => actList.Add(new Activity(data)));

            return actList;
        }

        /// <summary>
        /// Appends one record/worksheet2B6T2 element under the root for each row of the current
        /// inventory and the given IPCC code; SaveXmlRecord reads the children strictly in this
        /// order, so the element order here must not change.
        /// </summary>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            System.Xml.XmlElement xmlRecordElement = null;
            System.Xml.XmlElement xmlDetailElement = null;
            System.Xml.XmlElement xmlDataElement = null;
            DbCommand cmd = CmdFactory.getDbCommand();
            // This is the XML Schema instance namespace, used to mark null values with a nil
            // attribute rather than empty text.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string strCmd = "SELECT gas_id, plant, product, amount, carbon_content, carbon_oxidation, a_nk, e_nk, documentation ";
            strCmd += "FROM " + this.WorksheetName + " WHERE ";
            strCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strCmd += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;
            this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                //Detail element
                xmlDetailElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2B6T2");
                //ipccCode
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // The IPCC code is written from the argument, not read from the record.
                xmlDataElement.InnerText = ipccCode;
                xmlDetailElement.AppendChild(xmlDataElement);
                //gasId
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlDetailElement.AppendChild(xmlDataElement);
                //plant
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("plant");
                xmlDataElement.InnerText = (string)rd["plant"];
                xmlDetailElement.AppendChild(xmlDataElement);
                //product
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("product");
                xmlDataElement.InnerText = (string)rd["product"];
                xmlDetailElement.AppendChild(xmlDataElement);
                //amount
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("amount");
                if (rd["amount"] != DBNull.Value)
                {
                    // Numbers are written in invariant culture, so an amount of 1.5 becomes "1.5"
                    // on any machine locale and can be parsed back by ParseInvariantNumber.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["amount"]);
                }
                else
                {
                    // A null amount produces an empty element with nil set to true, which the
                    // importer turns back into DBNull.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlDetailElement.AppendChild(xmlDataElement);
                //carbonContent
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonContent");
                if (rd["carbon_content"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["carbon_content"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlDetailElement.AppendChild(xmlDataElement);
                //carbonOxidation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("carbonOxidation");
                if (rd["carbon_oxidation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["carbon_oxidation"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlDetailElement.AppendChild(xmlDataElement);
                //adNotationKey
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // The notation keys use ToString, so a DBNull key is written as an empty string
                // and never marked nil.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlDetailElement.AppendChild(xmlDataElement);
                //emNotationKey
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlDetailElement.AppendChild(xmlDataElement);
                //documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                // Documentation is the only text field exported with a nil marker, matching its
                // nullable column.
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlDetailElement.AppendChild(xmlDataElement);
                //Append worksheet subelement
                xmlRecordElement.AppendChild(xmlDetailElement);
                //Append record element to the root element and fill it with data
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record and inserts it into the current inventory; records whose IPCC
        /// code is not in ipccList are skipped before handleIpccCode runs and before anything is
        /// written.
        /// </summary>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            //Read childs nodes
            xmlRecord.ReadToFollowing("ipccCode");
            // ReadToFollowing only moves forward, so each field must be read in the order
            // FillXmlWorksheetData writes it; reading a later field first would skip the earlier
            // ones.
            string ipccCode = xmlRecord.ReadString();

            //Process only ipcc codes comming fromt the workbook source
            if (!ipccList.Contains(ipccCode)) return;

            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            // The gas id is parsed in invariant culture; text that is not a number throws
            // FormatException, and a value outside the short range throws OverflowException.
            short gasId = short.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("plant");
            string plant = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("product");
            string product = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("amount");
            // The nil attribute is checked before ReadString moves the reader; for example, an
            // amount marked nil becomes DBNull and "12.5" becomes the double 12.5.
            object amout = (xmlRecord.GetAttribute("xsi:nil") == "true") ? DBNull.Value : ParseInvariantNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("carbonContent");
            object carbonContent = (xmlRecord.GetAttribute("xsi:nil") == "true") ? DBNull.Value : ParseInvariantNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("carbonOxidation");
            object carbonOxidation = (xmlRecord.GetAttribute("xsi:nil") == "true") ? DBNull.Value : ParseInvariantNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("documentation");
            // Documentation that is not nil is kept as a string, which may be empty.
            object documentation = (xmlRecord.GetAttribute("xsi:nil") == "true") ? DBNull.Value : (object)xmlRecord.ReadString();
        
            string strCmd = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, product, amount, ";
            strCmd += "carbon_content, carbon_oxidation, a_nk, e_nk, documentation) VALUES (";
            // Only the inventory id is placed directly in the SQL text; every value from the XML
            // is bound as a parameter and added in the same order it appears in the text.
            strCmd += ShrItems.CurrentInventory.InventoryId + ", ";
            strCmd += "@ipccCode, @gasId, @plant, @product, @amount, ";
            strCmd += "@carbonContent, @carbonOxidation, @adNotationKey, @emNotationKey, @documentation)";

            cmd.CommandText = strCmd;
            AddParameter(cmd, "@ipccCode", ipccCode);
            AddParameter(cmd, "@gasId", gasId);
            AddParameter(cmd, "@plant", plant);
            AddParameter(cmd, "@product", product);
            AddParameter(cmd, "@amount", amout);
            AddParameter(cmd, "@carbonContent", carbonContent);
            AddParameter(cmd, "@carbonOxidation", carbonOxidation);
            AddParameter(cmd, "@adNotationKey", adNotationKey);
            AddParameter(cmd, "@emNotationKey", emNotationKey);
            AddParameter(cmd, "@documentation", documentation);
            this.CmdExecutor.executeNonQuery(cmd);
        }

        #endregion



        #region Public methods

        /// <summary>
        /// Adds this worksheet's CO2 emissions, converted to Gg, for the year and the aggregate's
        /// code list onto the row's em_co2; em_co2 must already hold a double, because casting
        /// DBNull to double throws.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)IWorksheet.GasId.CO2).ToGg().Value;
        }

        /// <summary>
        /// This worksheet adds nothing to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion


        #region Private methods

        /// <summary>
        /// NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding white
        /// space but no thousands separators, so "1.5E3" gives 1500 and an empty string throws
        /// FormatException; the result is boxed so it can share an object variable with DBNull.
        /// </summary>
        private static object ParseInvariantNumber(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a provider-specific parameter and turns a null value into DBNull, which
        /// DbParameter needs to send SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        #endregion


        #region Legend properties

        /// <summary>
        /// Column captions are localized texts looked up with getText.
        /// </summary>
        private string LegendPlant
        {
            get { return this.getText(1764); }
        }

        private string LegendProduct
        {
            get { return this.getText(1781); }
        }

        /// <summary>
        /// The amount caption adds the unit GJ after the looked-up text.
        /// </summary>
        private string LegendAmount
        {
            get { return string.Format("{0} (GJ)", getText(1782)); }
        }

        /// <summary>
        /// The carbon content caption adds the unit kg C/GJ.
        /// </summary>
        private string LegendCarbonContent
        {
            get { return string.Format("{0} (kg C/GJ)", getText(1783)); }
        }

        /// <summary>
        /// The carbon oxidation caption puts a second looked-up text in parentheses after the
        /// first, in place of a fixed unit.
        /// </summary>
        private string LegendCarbonOxidation
        {
            get { return string.Format("{0} ({1})", getText(1784), getText(162)); }
        }


        #endregion
    }
}
