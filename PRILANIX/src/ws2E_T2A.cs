/*
 * Loads, edits and totals emissions for a worksheet whose rows come from the shared
 * worksheet_2E_manager table, which holds per-plant consumption, heel, emission control and
 * destruction values. This worksheet's own table adds only a use rate, a notation key and
 * documentation for each record, keyed by the manager's record_id. InitializeIpccDataTable builds
 * the grid columns, and FillWorksheetData then fills them for the inventory, IPCC category and gas
 * currently held in ShrItems. ModifyRow writes edits back, inserting the row if it does not exist
 * yet. ComputeEmissions and AddEmissions evaluate the same emission formula in SQL, and static
 * helpers export, import and delete this table's rows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;


using Infragistics.Excel;
using Infragistics.Win.UltraWinGrid;




namespace PRILANIX
{
    /// <summary>
    /// Rows of this worksheet exist in worksheet_2E_manager, and this class stores only the columns
    /// edited here in the table named by WorksheetName, sharing the manager's record_id.
    /// </summary>
    class ws2E_T2A : AWorksheet
    {
        public ws2E_T2A(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #region - Initialization -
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
        }

        /// <summary>
        /// Clears both rows and columns first, so calling this again rebuilds the schema instead of
        /// adding a second column with the same name, which DataColumnCollection rejects. The row
        /// identifier is replaced and Parameters is emptied, so use_rate is the only timeseries
        /// parameter registered below.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            DataColumn column = null;

            //-----------------------------------------------
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            //=====================
            // Rows identification
            //=====================
            this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            this.Parameters.Clear();

            // Row (record_id) for update/delete
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // Always add row identifier event if not there is no format parameter (for plant)

            column = new DataColumn("plant", typeof(string));
            // Plant names come from the manager table and are never written back by ModifyRow, so
            // the column is read-only.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Display parameter
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string,string>(
                                        column,
                                        this.LegendPlant)
                                        {Expression="(SELECT plant FROM worksheet_2E_manager WHERE record_id = "+ipccDataTable.TableName+".record_id)"}
                                        );
            // The gas is read from the gas_id column of the table itself; cell merging is turned
            // off so each row shows its own gas cell.
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas,short>(
                                                ipccDataTable.TableName,
                                                "gas_id",
                                                this.LegendGas,
                                                "gas_id",
                                                false)
                                                {AllowCellMerging=false}
                                                );

            //========
            //Columns
            //========
            
            // Activities consumption
            column = new DataColumn("consumption", Type.GetType("System.Double"));
            // Consumption, heel, ec and dec are manager values shown for context and used by the
            // emission formula; only use_rate, e_nk and documentation are editable and saved.
            column.ReadOnly = true; 
            ipccDataTable.Columns.Add(column);

            // Use rate
            column = new DataColumn("use_rate", Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            // use_rate is registered as the emission factor parameter, and the last argument names
            // the e_nk column, which holds its notation key.
            this.Parameters.Add(new TimeseriesParameter<double?, int >(column, this.LegendUseRate, ParameterType.EmissionFactor, "e_nk"));

            // Heel
            column = new DataColumn("heel", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
                        

            // Emission control
            column = new DataColumn("ec", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Destruction and Removal control
            column = new DataColumn("dec", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // e_nk
            column = new DataColumn("e_nk", Type.GetType("System.String"));
            // The empty-string default matches FillWorksheetData, which also turns a null e_nk
            // into an empty string, so the column never mixes null and empty.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            //........
            // Footer
            //........

            // DocType
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }
        #endregion

        #region - Filling routines -
        /// <summary>
        /// Uses a LEFT JOIN so every manager record for the current inventory, category and gas
        /// appears, even when this worksheet's table has no row for it yet; for such records
        /// use_rate and documentation read as null. Rows are ordered by plant.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String query = "";

            ipccDataTable.Clear();
            try
            {
                query = "SELECT a.record_id, a.plant, a.cons_total as consumption, ";
                query += "b.use_rate, a.heel, a.ec_total as ec, ";
                query += "a.dec_total as [dec], b.e_nk, b.documentation ";
                query += "FROM (worksheet_2E_manager a ";
                query += "LEFT JOIN " + this.WorksheetName + " b ON b.record_id = a.record_id) ";
                query += "WHERE ";
                query += "a.inventory_id = " + this.ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.ipcc_code = '" + this.ShrItems.IpccCategory.IpccCode + "' AND ";
                query += "a.gas_id = " + this.ShrItems.Gas.Id.ToString() + " ";
                query += "ORDER BY plant";

                cmd.CommandText = query;
                this.CmdExecutor.executeReader(cmd, (rd) =>
                {
                    DataRow dr = ipccDataTable.NewRow();

                    dr["record_id"] = rd["record_id"];
                    dr["plant"] = rd["plant"];
                    dr["consumption"] = rd["consumption"];
                    dr["use_rate"] = rd["use_rate"];
                    dr["heel"] = rd["heel"];
                    dr["ec"] = rd["ec"];
                    dr["dec"] = rd["dec"];
                    // A missing or null notation key becomes an empty string, the same as the
                    // column default.
                    dr["e_nk"] = Utilities.Convert2StringOrDefault(rd["e_nk"], string.Empty);
                    dr["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(dr);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Tries an UPDATE keyed by record_id first. If it changes no rows, the record was shown
        /// only through the LEFT JOIN in FillWorksheetData, so a new row is inserted with the
        /// current inventory, category and gas. For example, a plant shown for the first time has a
        /// null use_rate. Entering 0.2 makes the UPDATE affect 0 rows, so the INSERT creates the
        /// row, and later edits of that plant take the UPDATE path.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            String query = "";
            DbCommand cmd = this.CmdFactory.getDbCommand();

            query = "UPDATE " + this.WorksheetName + " SET ";
            query += "use_rate = " + Utilities.FormatNumberToQueryValue(row["use_rate"]) + ", ";
            // The fallback passed for an empty value differs by column: e_nk falls back to '' and
            // documentation falls back to NULL.
            query += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;

            if (this.CmdExecutor.executeNonQuery(cmd) == 0)
            {
                 // The INSERT reuses the manager's record_id instead of generating a new key, so
                 // the two tables stay joined one to one on it.
                 query = "INSERT INTO " + this.WorksheetName + " (record_id, inventory_id, ipcc_code, gas_id, use_rate, e_nk, documentation) VALUES (";
                 query += row["record_id"].ToString() + ", ";
                 query += this.ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                 query += "'" + this.ShrItems.IpccCategory.IpccCode + "', " + this.ShrItems.Gas.Id.ToString() + ", ";
                 query += Utilities.FormatNumberToQueryValue(row["use_rate"]) + ", ";
                 query += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
                 query += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
                 cmd.CommandText = query;
                 this.CmdExecutor.executeNonQuery(cmd);
            }
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// The default factor table holds one read-only value per gas, keyed by gas_id.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            DataColumn column = null;

            efTable.Clear();
            efTable.Columns.Clear();

            // gas_id
            column = new DataColumn("gas_id", typeof(short));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // ef_value
            column = new DataColumn("ef_value", typeof(double));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Reads default_ef_2E_t2 for the requested IPCC code, keeping only entries whose ef_type
        /// is 'ui_total'. The table is cleared first, so it holds only this query's rows, one per
        /// gas found.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String query = "";

            efTable.Clear();
            try
            {
                query = "SELECT gas_id, ef_value FROM default_ef_2E_t2 WHERE ";
                query += "ipcc_code = '" + param.IpccCode + "' AND ";
                query += "ef_type = 'ui_total'";
                cmd.CommandText = query;
                this.CmdExecutor.executeReader(cmd, (rd) =>
                {
                    DataRow dr = efTable.NewRow();

                    dr["gas_id"] = rd["gas_id"];
                    dr["ef_value"] = rd["ef_value"];
                    efTable.Rows.Add(dr);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Emissions per manager record are cons_total × (1 − use_rate) × (1 − heel) × (1 −
        /// ec_total × dec_total), with a missing use rate counted as 0. For example, with
        /// consumption 100, use rate 0.1, heel 0.05, ec 0.5 and dec 0.9: 100 × 0.9 × 0.95 × (1 −
        /// 0.45) = 47.025. Records are selected by inventory year rather than inventory id, by the
        /// given IPCC codes and by the gas.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String query = "";
            
            try
            {
                Emission aEmission = null;
                query = "SELECT SUM( m.cons_total * (1-IIF(ISNULL(a.use_rate), 0, a.use_rate)) * (1-m.heel) * ";
                query += "(1-(m.ec_total * m.dec_total)) ) as emissions, ";
                // A null notation key is mapped to '' before grouping, so null and empty keys fall
                // into one group.
                query += "c.em_unit_id, IIF(ISNULL(a.e_nk), '', a.e_nk) as e_nk ";
                query += "FROM (((worksheet_2E_manager m ";
                query += " LEFT JOIN " + this.WorksheetName + " a ON a.record_id = m.record_id) ";
                query += " INNER JOIN inventory b ON m.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON m.ipcc_code = c.ipcc_code AND m.gas_id = c.gas_id) WHERE ";
                query += "c.worksheet = '" + this.WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "m.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "m.gas_id = " + gasId + " ";
                // Grouping by unit and notation key can return several rows, and each one is
                // folded into aEmission.
                query += "GROUP BY c.em_unit_id, e_nk";
                cmd.CommandText = query;

                this.CmdExecutor.executeReader(cmd, (rd) =>
                {
                    aEmission += new Emission(gasId, rd);
                });
                // If the query returns no rows, aEmission is still null, and a zero emission in Gg
                // is returned instead.
                return aEmission ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region - Activity data -
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        #endregion

        #region - XML serialization -
        /// <summary>
        /// Reads the row for recordId from worksheet_2E_t2a and appends a worksheet2ET2A element
        /// holding useRate, emNotationKey and documentation. If no row exists, nothing is appended.
        /// Null values are written as empty elements carrying nil="true" in the XML Schema instance
        /// namespace, which SaveXmlRecord checks for.
        /// </summary>
        public static void FillXmlWorksheetData(XmlElement xmlRootElement, int recordId)
        {
            XmlElement xmlElement, xmlDataElement;
            DatabaseManager dbm = DatabaseManager.Instance;
            DbCommand cmd = dbm.CommandFactory.getDbCommand();

            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string query = "SELECT use_rate, e_nk, documentation FROM worksheet_2E_t2a WHERE record_id = " + recordId.ToString();
            cmd.CommandText = query;
            dbm.CommandExecutor.executeReader(cmd, (rd) =>
            {
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2ET2A");
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("useRate");
                if (rd["use_rate"] != System.DBNull.Value)
                {
                    // The value is written in invariant culture, matching the invariant parse in
                    // SaveXmlRecord, so the decimal separator survives the round trip on any
                    // machine.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["use_rate"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                // No nil attribute is set here, and a null notation key is written as empty text,
                // since DBNull converts to an empty string.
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
                xmlRootElement.AppendChild(xmlElement);
            });
        }

        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            // doesn't apply
        }

        /// <summary>
        /// Reads the elements written by FillXmlWorksheetData and inserts them as a new row.
        /// ReadToFollowing only moves forward, so useRate, emNotationKey and documentation must
        /// appear in that order. The inventory comes from SharedItems.Instance rather than from the
        /// XML, and the row is always inserted, never updated.
        /// </summary>
        public static void SaveXmlRecord(XmlReader xmlRecord, int recordId, string ipccCode, short gasId)
        {
            DatabaseManager dbm = DatabaseManager.Instance;
            DbCommand cmd = dbm.CommandFactory.getDbCommand();
            String query = "", useRate, emNotationKey, documentation;

            xmlRecord.ReadToFollowing("useRate");
            // GetAttribute matches the qualified name, so the nil flag is seen only when it uses
            // the xsi prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                useRate = "NULL";
            }
            else
            {
                double useRateValue;
                // Text that does not parse as a number is stored as NULL, the same as an explicit
                // nil.
                if (double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out useRateValue))
                {
                    // The "R" format keeps the parsed double exact; for example "0.15" is read as
                    // 0.15 and written back as 0.15.
                    useRate = useRateValue.ToString("R", CultureInfo.InvariantCulture);
                }
                else
                {
                    useRate = "NULL";
                }
            }

            xmlRecord.ReadToFollowing("emNotationKey");
            // Single quotes are doubled to escape them inside the SQL literal; an empty element
            // gives ''.
            emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            query = "INSERT INTO worksheet_2E_t2a (record_id, inventory_id, ipcc_code, gas_id, ";
            query += "use_rate, e_nk, documentation) VALUES (";
            query += recordId + ", ";
            query += SharedItems.Instance.CurrentInventory.InventoryId.ToString()+ ", ";
            // A null ipccCode is written as an empty string literal.
            query += "'" + (ipccCode ?? "").Replace("'", "''") + "', " + gasId + ", " + useRate + ", " + emNotationKey + ", " + documentation + ")";
            cmd.CommandText = query;
            dbm.CommandExecutor.executeNonQuery(cmd);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // doesn't apply
        }
        #endregion

        #region - Emission data -
        /// <summary>
        /// Evaluates the same formula as ComputeEmissions, but for every gas at once, for the given
        /// year and aggregated IPCC list. Results are grouped by gas, gas group and unit, and each
        /// group is added into the summary row column chosen for it. The targeted summary columns
        /// must already hold doubles, because their current value is cast to Double before adding.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String query = "SELECT SUM( m.cons_total * (1-IIF(ISNULL(a.use_rate), 0, a.use_rate)) * (1-m.heel) * ";
            query += "(1-(m.ec_total * m.dec_total)) ) as emissions, ";
            query += "e.gas_id, e.gas_group_id, d.em_unit_id ";
            query += "FROM ((((worksheet_2E_manager m ";
            query += "INNER JOIN inventory b ON m.inventory_id=b.inventory_id) ";
            query += "INNER JOIN ipcc_gas_ass d ON m.ipcc_code=d.ipcc_code AND m.gas_id=d.gas_id) ";
            query += "INNER JOIN gas e ON m.gas_id=e.gas_id) ";
            query += "LEFT JOIN " + this.WorksheetName + " a ON m.record_id=a.record_id) ";
            query += "WHERE ";
            query += "d.worksheet = '" + this.WorksheetName + "' AND ";
            query += "b.[year] = " + year.ToString() + " AND ";
            query += "m.ipcc_code IN (" + ipccAggList.Query + ") ";
            query += "GROUP BY e.gas_id, e.gas_group_id, d.em_unit_id";
            cmd.CommandText = query;
            string rowKey = "";

            CmdExecutor.executeReader(cmd, (rd) =>
            {
                // A group whose sum is null adds nothing, so it is skipped.
                if (rd["emissions"] == DBNull.Value)
                {
                    return;
                }
                bool addEmissionToConvertSummary = true;
                // rowKey is declared outside the callback, so it is reset for each record to stop
                // the previous record's column from leaking into this one.
                rowKey = "";
                switch ((short)rd["gas_group_id"])
                {
                    case (short)Enumerators.GasGroup.HFCs:
                        // Under the 96 mapping, HFC-23 and HFC-134a get their own columns in Gg,
                        // while other HFCs go to em_hfc_other and are converted to CO2 equivalent.
                        // Otherwise all HFCs share em_hfc.
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case (short)Enumerators.Gas.HFC23:
                                    rowKey = "em_hfc_23";
                                    addEmissionToConvertSummary = false;
                                    break;
                                case (short)Enumerators.Gas.HFC134a:
                                    rowKey = "em_hfc_134";
                                    addEmissionToConvertSummary = false;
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
                    case (short)Enumerators.GasGroup.PFCs:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((short)rd["gas_id"])
                            {
                                case (short)Enumerators.Gas.CF4:
                                    rowKey = "em_pfc_cf4";
                                    addEmissionToConvertSummary = false;
                                    break;
                                case (short)Enumerators.Gas.C2F6:
                                    rowKey = "em_pfc_c2f6";
                                    addEmissionToConvertSummary = false;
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
                    case (short)Enumerators.GasGroup.SF6:
                        rowKey = "em_sf6";
                        // SF6 is kept in Gg under the 96 mapping and converted to CO2 equivalent
                        // otherwise.
                        addEmissionToConvertSummary = !ipccAggList.Is96Mapping;
                        break;
                    case (short)Enumerators.GasGroup.CriteriaPollutants:
                        // Criteria pollutants are always added in Gg; a gas in this group without
                        // a case here leaves rowKey empty.
                        addEmissionToConvertSummary = false;
                        switch ((short)rd["gas_id"])
                        {
                            case (short)Enumerators.Gas.SO2:
                                rowKey = "em_so2";
                                break;
                            case (short)Enumerators.Gas.NOx:
                                rowKey = "em_nox";
                                break;
                            case (short)Enumerators.Gas.NMVOC:
                                rowKey = "em_nmvoc";
                                break;
                            case (short)Enumerators.Gas.CO:
                                rowKey = "em_co";
                                break;
                        }
                        break;
                    case (short)Enumerators.GasGroup.Direct:
                    case (short)Enumerators.GasGroup.OtherFCs:
                        rowKey = "em_ohg1";
                        break;
                }
                // Values whose key has no column in the summary row are dropped.
                if (row.Table.Columns.Contains(rowKey))
                {
                    // em_unit_id is read as a short and widened to int for the Emission
                    // constructor.
                    Emission aEmission = new Emission((short)rd["gas_id"], (Double)rd["emissions"], (int)(short)rd["em_unit_id"]);
                    if (addEmissionToConvertSummary)
                    {
                        // Gases with a GWP are added as Gg CO2 equivalent. Without one, outside
                        // the 96 mapping, the Gg value goes to em_ohg2 instead of the chosen
                        // column; under the 96 mapping it is dropped.
                        if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                        {
                            row[rowKey] = (Double)row[rowKey] + aEmission.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                        }
                        else if (!ipccAggList.Is96Mapping)
                        {
                            row["em_ohg2"] = (Double)row["em_ohg2"] + aEmission.ToGg().Value;
                        }
                    }
                    else
                    {
                        row[rowKey] = (Double)row[rowKey] + aEmission.ToGg().Value;
                    }
                }
            });
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        #endregion

        #region - Properties -
        public override string UncertaintiesWorksheetName
        {
            // Uncertainty data is looked up under the manager table's name rather than this
            // worksheet's own table.
            get { return "worksheet_2E"; }
        }
        #endregion

        #region - Clear Rows -
        /// <summary>
        /// Deletes every row of worksheet_2E_t2a for the inventory and IPCC code, across all gases.
        /// Being static, it can run without a worksheet instance; the instance ClearDatabaseTables
        /// override does nothing.
        /// </summary>
        public static void ClearDatabaseTablesExt(Int32 inventoryId, String ipccCode)
        {
            DatabaseManager dbm = DatabaseManager.Instance;
            DbCommand cmd = dbm.CommandFactory.getDbCommand();
            String query = "";

            query = "DELETE FROM worksheet_2E_t2a WHERE ";
            query += "inventory_id = " + inventoryId + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            dbm.CommandExecutor.executeNonQuery(cmd);
        }

        public override void ClearDatabaseTables(Int32 inventoryId, String ipccCode)  
        {
        }
        #endregion

        #region - Legends -

        private string LegendPlant
        {
            get
            {
                return getText(1809);//Type of equipment
            }
        }

        private string LegendGas
        {
            get
            {
                // A format with a single placeholder returns just the looked-up text.
                return String.Format("{0}", getText(1819));//Gas Type
            }
        }

        private string LegendUseRate
        {
            get
            {
                // Builds the header as "<text>, Ui (<text>)" from two looked-up strings.
                return String.Format("{0}, Ui ({1})", getText(1827), getText(162));//Use rate units %
            }
        }
        #endregion
   }
}
