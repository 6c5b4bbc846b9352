/*
 * Shows and stores per-plant, per-gas dec values for one IPCC code of the current inventory.
 * FillWorksheetData builds each grid row by taking the plants listed in worksheet_2E_manager and
 * pairing each with four gas ids. Values come from the matching worksheet_2E_manager row when one
 * exists, and otherwise from worksheet_2E_manager_BP. ModifyRow writes back only rows with no
 * manager record, so only the fallback values are ever edited here. When the current tier's Id is
 * 3 the grid has a single dec_total column; otherwise it has dec_cvd and dec_etching, and the
 * column setup, load and save code each repeat that same tier test. XML export and import carry
 * all three value columns whatever the tier, and the emission, EF and uncertainty overrides return
 * empty or zero results.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.Data;
using System.Xml;
using System.Linq;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// Summary description for ws2E_Manager_BP.
    /// </summary>
    internal class ws2E_Manager_BP : AWorksheet
    {
        public ws2E_Manager_BP(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Initializes worksheet data.
        /// </summary>
        /// <param name="inventory">the inventory object</param>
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
        /// Duplicates every row of the source inventory in this worksheet's table into the target
        /// inventory in one INSERT ... SELECT. Only inventory_id changes; record_id is not in the
        /// column list, so the copies get new ids from the database. All three dec columns are
        /// copied whatever the tier, so values entered under either tier survive the copy.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
            Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sCmd = string.Empty;

            sCmd = "INSERT INTO " + this.WorksheetName;
            sCmd += " (inventory_id, ipcc_code, plant, gas_id, ";
            sCmd += "dec_cvd, dec_etching, dec_total, documentation) ";
            sCmd += "SELECT " + targetInventory.InventoryId;
            sCmd += ", ipcc_code, plant, gas_id, ";
            sCmd += "dec_cvd, dec_etching, dec_total, documentation ";
            sCmd += "FROM " + this.WorksheetName;
            sCmd += " WHERE inventory_id = " + sourceInventory.InventoryId;

            cmd.CommandText = sCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Initializes Ipcc data table.
        /// </summary>
        /// <param name="ipccDataTable">ipcc data table</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared and then columns, so the table is rebuilt from nothing on each
            // call; this matters because the tier decides which value columns exist.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;

            // The row identifier and parameter list are rebuilt alongside the columns. Plant and
            // gas label and identify each row, while Parameters holds only the editable dec
            // columns.
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.DataIndexer);
            this.Parameters.Clear();

            // create output columns
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            // Holds the record_id of the matching worksheet_2E_manager row. A non-null value means
            // the row's values came from that table, and ModifyRow then skips saving it.
            col = new DataColumn("m_record_id", typeof(int));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            col = new DataColumn("plant", typeof(string));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(col, this.LegendPlant));
            // Holds the Gas object looked up from gas_id when the table is filled; it is read-only
            // because the gas is fixed by the query and is not chosen by the user.
            col = new DataColumn("bp_gas", typeof(Gas));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // The gas identifier is keyed on gas_id rather than on the bp_gas column, and cell
            // merging is turned off so each gas shows in its own cell even when neighbouring rows
            // repeat it.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(ipccDataTable.TableName, "gas_id", this.LegendBpGas, "gas_id"){AllowCellMerging = false});

            // Columns not added here do not exist in the table, so FillWorksheetData and ModifyRow
            // must make the same tier test; writing to row["dec_total"] on a non-tier-3 table
            // would throw because the column is missing.
            if (ShrItems.IpccCategory.CurrentTier.Id == 3)
            {
                col = new DataColumn("dec_total", typeof(double));
                col.AllowDBNull = true;
                ipccDataTable.Columns.Add(col);
                this.Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendDec, ParameterType.Other));
            }
            else
            {
                col = new DataColumn("dec_cvd", typeof(double));
                col.AllowDBNull = true;
                ipccDataTable.Columns.Add(col);
                this.Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendDecCVD, ParameterType.Other));

                col = new DataColumn("dec_etching", typeof(double));
                col.AllowDBNull = true;
                ipccDataTable.Columns.Add(col);
                this.Parameters.Add(new TimeseriesParameter<double?, int>(col, LegendDecEtching, ParameterType.Other));
            }

            // The empty-string default gives new rows a blank documentation cell instead of
            // DBNull.
            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

        }

        /// <summary>
        /// Fills worksheet data.
        /// </summary>
        /// <param name="ipccDataTable">the datatable where query is executed</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string s = "";

            ipccDataTable.Clear();
            try
            {
                // The derived table m takes the distinct plants that worksheet_2E_manager holds
                // for this inventory and code, and cross joins them with the gas rows whose id is
                // 61, 62, 63 or 36. Two plants therefore give up to eight rows, ordered by plant
                // and then by gas id. The manager row (m2) and the BP row (mbp) are then
                // left-joined on inventory, code, plant and gas, and either one may be absent.
                s = "SELECT mbp.record_id, m.plant, m.gas_id, m2.record_id as m_record_id, ";
                s += "m2.dec_cvd, m2.dec_etching, m2.dec_total, m2.documentation, ";
                s += "mbp.dec_cvd as mbp_dec_cvd, mbp.dec_etching as mbp_dec_etching, mbp.dec_total as mbp_dec_total, ";
                s += "mbp.documentation as mbp_documentation FROM ";
                s += "((SELECT DISTINCT m1.inventory_id, m1.ipcc_code, m1.plant, g1.gas_id FROM worksheet_2E_manager m1, gas g1 WHERE ";
                s += "m1.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                s += "m1.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                s += "g1.gas_id IN (61,62,63,36)) m ";
                s += "LEFT JOIN worksheet_2E_manager m2 ON (m2.inventory_id = m.inventory_id AND m2.ipcc_code = m.ipcc_code AND m2.plant = m.plant AND m2.gas_id = m.gas_id)) ";
                s += "LEFT JOIN worksheet_2E_manager_BP mbp ON (mbp.inventory_id = m.inventory_id AND mbp.ipcc_code = m.ipcc_code AND mbp.plant = m.plant AND mbp.gas_id = m.gas_id) ";
                s += "ORDER BY m.plant, m.gas_id";
                cmd.CommandText = s;
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["m_record_id"] = rd["m_record_id"];
                        row["plant"] = rd["plant"];
                        // The cast to short needs the reader to return gas_id as a 16-bit integer;
                        // any other boxed type throws InvalidCastException.
                        row["bp_gas"] = Managers.MngGas.GetItem((short)rd["gas_id"]);
                        if (ShrItems.IpccCategory.CurrentTier.Id == 3)
                        {
                            // The presence of a manager row decides the source. If m2 exists, its
                            // values are used even when they are null, and the BP values are read
                            // only when no manager row matched.
                            if (rd["m_record_id"] != DBNull.Value)
                            {
                                row["dec_total"] = rd["dec_total"];
                            }
                            else
                            {
                                row["dec_total"] = rd["mbp_dec_total"];
                            }
                        }
                        else
                        {
                            if (rd["m_record_id"] != DBNull.Value)
                            {
                                row["dec_cvd"] = rd["dec_cvd"];
                                row["dec_etching"] = rd["dec_etching"];
                            }
                            else
                            {
                                row["dec_cvd"] = rd["mbp_dec_cvd"];
                                row["dec_etching"] = rd["mbp_dec_etching"];
                            }
                        }
                        // Documentation follows the same rule as the numbers, so a row never mixes
                        // manager and BP sources.
                        if (rd["m_record_id"] != DBNull.Value)
                        {
                            row["documentation"] = rd["documentation"];
                        }
                        else
                        {
                            row["documentation"] = rd["mbp_documentation"];
                        }

                        ipccDataTable.Rows.Add(row);

                    });
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Runs the same joined query as FillWorksheetData for an explicit inventory and code, and
        /// returns a map from "plant_gasid" to an array of [cvd, etching, total]. For plant "North"
        /// and gas 62 with only a BP row holding total 0.5, the entry is "North_62" → [null, null,
        /// 0.5]. The method is static, so it reaches the database through DatabaseManager.Instance
        /// instead of the instance command factory.
        /// </summary>
        public static IDictionary<string, double?[]> GetDecValues(int inventoryId, string ipccCode)
        {
            DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
            string s = "";
            IDictionary<string, double?[]> result = new Dictionary<string, double?[]>();
            s = "SELECT m.plant, m.gas_id, m2.record_id, m2.dec_cvd, m2.dec_etching, m2.dec_total, ";
            s += "mbp.dec_cvd as mbp_dec_cvd, mbp.dec_etching as mbp_dec_etching, mbp.dec_total as mbp_dec_total ";
            s += "FROM ";
            s += "((SELECT DISTINCT m1.inventory_id, m1.ipcc_code, m1.plant, g1.gas_id FROM worksheet_2E_manager m1, gas g1 WHERE ";
            s += "m1.inventory_id = " + inventoryId + " AND ";
            s += "m1.ipcc_code = '" + ipccCode + "' AND ";
            s += "g1.gas_id IN (61,62,63,36)) m ";
            s += "LEFT JOIN worksheet_2E_manager m2 ON (m2.inventory_id = m.inventory_id AND m2.ipcc_code = m.ipcc_code AND m2.plant = m.plant AND m2.gas_id = m.gas_id)) ";
            s += "LEFT JOIN worksheet_2E_manager_BP mbp ON (mbp.inventory_id = m.inventory_id AND mbp.ipcc_code = m.ipcc_code AND mbp.plant = m.plant AND mbp.gas_id = m.gas_id) ";
            s += "ORDER BY m.plant, m.gas_id";
            cmd.CommandText = s;
            DatabaseManager.Instance.CommandExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Each slot starts null, and a DBNull column leaves its slot null, so callers
                    // can tell a missing value from zero.
                    double?[] values = new double?[3];
                    string key = string.Format("{0}_{1}", rd["plant"].ToString(), rd["gas_id"].ToString());
                    // This record_id belongs to the manager table (m2), not the BP table, so a
                    // non-null value selects the manager's values exactly as m_record_id does in
                    // FillWorksheetData.
                    if (rd["record_id"] != DBNull.Value)
                    {
                        values[0] = rd["dec_cvd"] != DBNull.Value ? (double?)rd["dec_cvd"] : null;
                        values[1] = rd["dec_etching"] != DBNull.Value ? (double?)rd["dec_etching"] : null;
                        values[2] = rd["dec_total"] != DBNull.Value ? (double?)rd["dec_total"] : null;
                    }
                    else
                    {
                        values[0] = rd["mbp_dec_cvd"] != DBNull.Value ? (double?)rd["mbp_dec_cvd"] : null;
                        values[1] = rd["mbp_dec_etching"] != DBNull.Value ? (double?)rd["mbp_dec_etching"] : null;
                        values[2] = rd["mbp_dec_total"] != DBNull.Value ? (double?)rd["mbp_dec_total"] : null;
                    }

                    // Dictionary.Add throws ArgumentException if a key repeats, for example when
                    // the joined tables hold more than one row for the same plant and gas.
                    result.Add(key, values);
                });
            return result;
        }

        /// <summary>
        /// Does nothing; new grid rows reach the database through ModifyRow, which inserts when
        /// record_id is still empty.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        protected override void ModifyRow(DataRow row)
        {
            // Rows backed by a manager record show that table's values, so saving them into this
            // worksheet's table is skipped.
            if (row["m_record_id"] != DBNull.Value) return;

            string s = "";
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            Gas bpGas = row["bp_gas"] as Gas;
            // An empty record_id means no BP row exists yet for this plant and gas, so the row is
            // inserted; otherwise the existing row is updated by its id.
            if (row["record_id"] == DBNull.Value)
            {
                // row is new
                if (ShrItems.IpccCategory.CurrentTier.Id == 3)
                {
                    // Under tier 3 only dec_total is written, so dec_cvd and dec_etching in the
                    // new row take whatever the table gives them by default.
                    s = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, ";
                    s += "dec_total, documentation) VALUES (";
                    s += ShrItems.CurrentInventory.InventoryId + ", ";
                    s += "'" + ShrItems.IpccCategory.IpccCode + "', ";
                    s += bpGas.Id + ", ";
                    s += Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                    s += Utilities.FormatNumberToQueryValue(row["dec_total"]) + ", ";
                    s += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

                }
                else
                {
                    s = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, ";
                    s += "dec_cvd, dec_etching, documentation) VALUES (";
                    s += ShrItems.CurrentInventory.InventoryId + ", ";
                    s += "'" + ShrItems.IpccCategory.IpccCode + "', ";
                    s += bpGas.Id + ", ";
                    s += Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                    s += Utilities.FormatNumberToQueryValue(row["dec_cvd"]) + ", ";
                    s += Utilities.FormatNumberToQueryValue(row["dec_etching"]) + ", ";
                    s += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
                }
                cmd.CommandText = s;
                this.CmdExecutor.executeNonQuery(cmd);

                // The identity is read right after the INSERT so that it belongs to the new row.
                // Storing it in record_id sends later edits of the same row down the UPDATE branch
                // instead of inserting a duplicate. The int cast needs the scalar to come back as
                // a boxed Int32.
                s = "SELECT @@Identity";
                cmd.CommandText = s;
                row["record_id"] = (int)this.CmdExecutor.executeScalar(cmd);
            }
            else
            {
                if (ShrItems.IpccCategory.CurrentTier.Id == 3)
                {
                    // Only the current tier's columns are set, so the other tier's stored values
                    // stay unchanged in the row.
                    s = "UPDATE " + this.WorksheetName + " SET ";
                    s += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                    s += "gas_id = " + bpGas.Id + ", ";
                    s += "dec_total = " + Utilities.FormatNumberToQueryValue(row["dec_total"]) + ", ";
                    s += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                    s += "WHERE record_id = " + row["record_id"];
                }
                else
                {
                    s = "UPDATE " + this.WorksheetName + " SET ";
                    s += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], string.Empty) + ", ";
                    s += "gas_id = " + bpGas.Id + ", ";
                    s += "dec_cvd = " + Utilities.FormatNumberToQueryValue(row["dec_cvd"]) + ", ";
                    s += "dec_etching = " + Utilities.FormatNumberToQueryValue(row["dec_etching"]) + ", ";
                    s += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                    s += "WHERE record_id = " + row["record_id"];
                }

                cmd.CommandText = s;
                this.CmdExecutor.executeNonQuery(cmd);

            }
        }

        /// <summary>
        /// Does nothing, so removing a row from the grid writes nothing to the database here.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Always returns a zero emission in Gg for the requested gas, whatever the year or codes.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList,
            short gasId)
        {
            return new Emission(gasId, 0.0, "Gg");
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Exports every row of this worksheet's table for the current inventory and the given
        /// code, with all three dec columns whatever the tier. Each row becomes record &gt;
        /// worksheet2EManagerBp with child elements in a fixed order. SaveXmlRecord reads them back
        /// in that same order, so the two methods must keep the order identical.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string s = "SELECT record_id, gas_id, plant, dec_cvd, dec_etching, dec_total, documentation ";
            s += "FROM " + this.WorksheetName + " WHERE ";
            s += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            s += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = s;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {

                    /* record element */
                    XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    /* worksheet2E_Manager_BP */
                    XmlElement xmlWorksheet2EManagerBpElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2EManagerBp");

                    /* ipccCode */
                    XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    /* gasId */
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    /* plant */
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("plant");
                    // The string cast expects plant never to be DBNull; a null plant would throw
                    // InvalidCastException.
                    xmlDataElement.InnerText = (string)rd["plant"];
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    /* dec */
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("dec");
                    // The "dec" element carries dec_total. A null value becomes a nil="true"
                    // attribute in the XML Schema instance namespace instead of empty text, so the
                    // importer can tell null from an empty value.
                    if (rd["dec_total"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dec_total"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    /* decCvd */
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("decCvd");
                    if (rd["dec_cvd"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dec_cvd"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    /* decEtching */
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("decEtching");
                    if (rd["dec_etching"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["dec_etching"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    /* documentation */
                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                        xmlDataElement.InnerText = (string)rd["documentation"];
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlWorksheet2EManagerBpElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlWorksheet2EManagerBpElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                });
        }

        /// <summary>
        /// Reads one exported record forward with ReadToFollowing, so the elements must appear in
        /// the order FillXmlWorksheetData writes them. A code not found in ipccList makes the
        /// method return before anything is inserted. Otherwise handleIpccCode is called with the
        /// code and the record is always inserted as a new row, never merged with an existing one.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadSubtree();
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode.Invoke(ipccCode);


            xmlRecord.ReadToFollowing("gasId");
            // Parsing to short and formatting again puts only a plain integer into the SQL. For
            // example "+061" becomes "61", while non-numeric text throws FormatException and
            // values beyond the short range throw OverflowException.
            string gasId = short.Parse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            xmlRecord.ReadToFollowing("plant");
            // Single quotes are doubled to form a SQL string literal, so North's becomes
            // 'North''s'.
            string plant = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("dec");
            string dec;
            // A nil attribute of "true" maps to SQL NULL; any other element content is parsed as a
            // number, so empty text without the attribute throws FormatException.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                dec = "NULL";
            }
            else
            {
                dec = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("decCvd");
            string decCvd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                decCvd = "NULL";
            }
            else
            {
                decCvd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("decEtching");
            string decEtching;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                decEtching = "NULL";
            }
            else
            {
                decEtching = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Values are appended in column order, so "dec" goes into dec_total after decCvd and
            // decEtching, even though the XML lists dec first.
            string s = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, dec_cvd, dec_etching, dec_total, documentation) VALUES (";
            s += ShrItems.CurrentInventory.InventoryId + ", ";
            s += "'" + ipccCode + "', ";
            s += gasId + ", ";
            s += plant + ", ";
            s += decCvd + ", ";
            s += decEtching + ", ";
            s += dec + ", ";
            s += documentation + ")";

            cmd.CommandText = s;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Turns invariant-culture text into a SQL numeric literal. NumberStyles.Float accepts
        /// exponents but not group separators, so "1.5e3" gives "1500" and "1,5" throws
        /// FormatException. NaN and infinity are rejected because they would format as words rather
        /// than numbers. The "R" format round-trips, so the database receives exactly the parsed
        /// double.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number = double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (double.IsNaN(number) || double.IsInfinity(number))
                throw new FormatException();
            return number.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds nothing to the aggregation list, consistent with ComputeEmissions always reporting
        /// zero.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {

        }

        /// <summary>
        /// Legends are looked up from the localized text table by numeric id, so they follow the
        /// current language.
        /// </summary>
        private string LegendPlant
        {
            get
            {
                return this.getText(1764);
            }
        }

        private string LegendBpGas
        {
            get
            {
                return string.Format("{0}", getText(1828));
            }
        }

        private string LegendDec
        {
            get
            {
                // Builds a header in the form "A, di, (B)" from two looked-up texts; the CVD and
                // etching variants below put a third text between "di," and the bracketed one.
                return string.Format("{0}, di, ({1})", getText(1831), getText(162));
            }
        }

        private string LegendDecCVD
        {
            get
            {
                return string.Format("{0}, di, {1} ({2})", getText(1831), getText(1821), getText(162));
            }
        }

        private string LegendDecEtching
        {
            get
            {
                return string.Format("{0}, di, {1} ({2})", getText(1831), getText(1822), getText(162));
            }
        }
    }
}
