/*
 * Builds an editable grid of by-product gas rows for the 2E manager records, keeps per-row CVD and
 * etching emission factors in its own table, and turns them into emissions.
 * InitializeIpccDataTable must run first, because FillWorksheetData fills the columns it creates.
 * FillWorksheetData pairs each manager record with a fixed set of gas ids, left-joins any saved
 * factors, and adds DEC values from ws2E_Manager_BP.GetDecValues. ModifyRow writes edits back with
 * an update, and inserts when the update touches no row. ComputeEmissions and AddEmissions use the
 * same formula, and the static XML and clearing methods work on worksheet_2E_t2b_bpg directly. The
 * grid, both emission paths and OnBeforeNewRowIdentifierRow all drop rows whose by-product gas
 * equals the record's own gas.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose rows are keyed by a manager record_id plus a by-product gas id. Plant,
    /// consumption, heel and control values belong to worksheet_2E_manager and are shown read-only;
    /// only the two factors, the notation key and the documentation are stored here.
    /// </summary>
    class ws2E_T2B_BPG : AWorksheet
    {
        public ws2E_T2B_BPG(String worksheetName, String xmlElementName) :
          base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory) {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch: it clears rows and columns, then adds columns,
        /// row identifiers and timeseries parameters in display order. Each Parameters.Add is
        /// followed at once by an edit of Parameters[Count - 1], so that pairing must stay
        /// together.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            #region timeseries identifier

            // A fresh identifier is created on every call and Parameters is emptied, so repeated
            // initialisation never stacks duplicate identifiers or parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();
    
            #endregion

            // Record Id
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));           
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
          
            // Plant
            column = new DataColumn("plant", typeof(string));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The plant identifier is resolved through a subquery that looks up the plant name in
            // worksheet_2E_manager by this table's record_id, because the plant is not stored in
            // this worksheet's own table.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, LegendPlant)
            {
                Expression = "(SELECT plant FROM worksheet_2E_manager WHERE record_id = " +
                              ipccDataTable.TableName + ".record_id)"
            });
          
            // Gas
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, Int16>(ipccDataTable.TableName, "gas_id",
                LegendGas, "gas_id", false)
            {
                AllowCellMerging = false
            });

            // BP-Gas
            column = new DataColumn("bp_gas", typeof(Gas));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The by-product gas identifier is read from bp_gas_id. Cell merging is switched off
            // here and for the gas identifier above, so each by-product row keeps its own cells.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, Int16>(ipccDataTable.TableName, "bp_gas_id", 
                                                                                      LegendBpGas, "bp_gas_id")
            {
                AllowCellMerging = false
            });
           
            
            // Heel
            column = new DataColumn("heel", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
    
            // N-CF4 Consumed - Etching
            column = new DataColumn("cons_etching", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
        
            // Emission Factor 
            column = new DataColumn("ef_value_etching", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Registers the editable etching factor as a timeseries parameter of type
            // EmissionFactor, tied by name to the e_nk notation-key column.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendEmissionFactorEtching,
                            ParameterType.EmissionFactor, "e_nk"));
            // Adds bp_gas_id to the key of the parameter just added, so the etching factor is
            // tracked per by-product gas and not only per record. The CVD factor below gets the
            // same key.
            Parameters[Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add("bp_gas_id", new PrimaryKeyDefinition<Int16>("bp_gas_id"));

            // Emission Control Efficiency
            column = new DataColumn("ec_etching", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // (1-DEC)s
            column = new DataColumn("dec_etching", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // N-CF4 Consumed - Chemical Vapor Deposition (CVD)
            column = new DataColumn("cons_cvd", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // Emission Factor
            column = new DataColumn("ef_value_cvd", System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendEmissionFactorCvd,
                            ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].PrimaryKeyDefinitionList.Items.Add("bp_gas_id", new PrimaryKeyDefinition<Int16>("bp_gas_id"));

            // Emission Control Efficiency
            column = new DataColumn("ec_cvd", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // (1-DEC)s
            column = new DataColumn("dec_cvd", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            
            // Notation Key
            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            // The empty-string default matches ModifyRow, which falls back to '' for e_nk, and
            // FillWorksheetData, which turns a null key into an empty string.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
          
            // Documentation
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the grid for the current inventory, category and gas, giving one row per plant and
        /// listed by-product gas, ordered by plant and then by by-product gas id.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string SQL = "";
            // DEC values are fetched once for the whole fill, before the table is cleared. They
            // come as a dictionary keyed "plant_bpgasid", where index 0 holds the CVD value and
            // index 1 the etching value.
            var decValues = ws2E_Manager_BP.GetDecValues(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode);

            ipccDataTable.Clear();

            try
            {
                SQL = "SELECT m.record_id, m.plant, m.bp_gas_id, m.heel, m.cons_cvd, m.cons_etching, ";
                SQL += "m.ec_cvd, m.ec_etching, ";
                SQL += "ws.ef_value_cvd, ws.ef_value_etching, ws.e_nk, ws.documentation FROM (";
                    SQL += " (SELECT a.record_id, a.plant, g.gas_id as bp_gas_id, a.heel, a.cons_cvd, a.cons_etching, ";
                    SQL += " a.ec_cvd, a.ec_etching, a.dec_cvd, a.dec_etching ";
                    SQL += " FROM worksheet_2E_manager a, gas g ";
                    SQL += " WHERE a.inventory_id=" + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                    SQL += " a.ipcc_code='" + ShrItems.IpccCategory.IpccCode + "' AND ";
                    SQL += " a.gas_id=" + ShrItems.Gas.Id.ToString() + " AND ";
                    // The comma join with gas and no join condition pairs every manager row with
                    // each of the four listed gas ids. So one manager record yields up to four
                    // candidate by-product rows before the own-gas row is dropped.
                    SQL += " g.gas_id IN (61,62,63,36)) as m ";
                    SQL += "LEFT JOIN ";
                    // The LEFT JOIN keeps candidate rows that were never saved; their factor,
                    // notation-key and documentation columns come back null until ModifyRow stores
                    // them.
                    SQL += WorksheetName + " ws ON ws.record_id = m.record_id AND ws.bp_gas_id = m.bp_gas_id) ";
                SQL += "ORDER BY m.plant, m.bp_gas_id";

                cmd.CommandText = SQL;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    // Skips the pairing whose by-product gas is the record's own gas. Example: for
                    // a record of gas 61, only the rows for 62, 63 and 36 reach the grid.
                    if ((Int16)rd["bp_gas_id"] == ShrItems.Gas.Id)
                    {
                        return;
                    }

                    // Builds the lookup key into decValues. Example: plant "A" with bp_gas_id 62
                    // gives "A_62".
                    string key = string.Format("{0}_{1}", rd["plant"].ToString(), rd["bp_gas_id"].ToString());

                    DataRow row = ipccDataTable.NewRow();

                    row["record_id"] = rd["record_id"];
                    row["plant"] = rd["plant"];
                    // The bp_gas column holds a Gas object instead of an id; ModifyRow reads it
                    // back with "as Gas" to get the id for its WHERE clause.
                    row["bp_gas"] = Managers.MngGas.GetItem((short)rd["bp_gas_id"]);                   
                    row["cons_cvd"] = rd["cons_cvd"];
                    row["cons_etching"] = rd["cons_etching"];
                    row["ef_value_cvd"] = rd["ef_value_cvd"];
                    row["ef_value_etching"] = rd["ef_value_etching"];
                    row["heel"] = rd["heel"];
                  
                    row["ec_cvd"] = rd["ec_cvd"];
                    row["ec_etching"] = rd["ec_etching"];
                    
                    // Uses the CVD DEC value only when the key exists and its slot is non-null;
                    // otherwise the cell is set to DBNull. The next line does the same with slot 1
                    // for etching.
                    row["dec_cvd"] = decValues.ContainsKey(key) && decValues[key][0].HasValue ? (object)(double)decValues[key][0].Value : DBNull.Value;
                    row["dec_etching"] = decValues.ContainsKey(key) && decValues[key][1].HasValue ? (object)(double)decValues[key][1].Value : DBNull.Value;

                    // Turns a null notation key from the LEFT JOIN into an empty string, matching
                    // the column default.
                    row["e_nk"] = Utilities.Convert2StringOrDefault(rd["e_nk"], string.Empty);
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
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
        /// Saves one grid row as an upsert keyed on record_id and bp_gas_id. It updates first, and
        /// an update that touches no row means the row came from the LEFT JOIN without a stored
        /// record.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string SQL = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Takes the by-product gas id from the Gas object in the row, not from a raw id
            // column.
            Gas bpGas = row["bp_gas"] as Gas;

            SQL = "UPDATE " + WorksheetName + " SET ";
            SQL += "ef_value_cvd = " + Utilities.FormatNumberToQueryValue(row["ef_value_cvd"]) + ", ";
            SQL += "ef_value_etching = " + Utilities.FormatNumberToQueryValue(row["ef_value_etching"]) + ", ";
            SQL += "e_nk = " + Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
            SQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            SQL += "WHERE ";
            SQL += "record_id = " + row["record_id"].ToString() + " AND ";
            SQL += "bp_gas_id = " + bpGas.Id.ToString();   

            cmd.CommandText = SQL;

            // A zero count from executeNonQuery means no stored row matched, so a new one is
            // inserted. Inventory, category and gas come from the shared current selection, which
            // is the same context FillWorksheetData used.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                SQL = "INSERT INTO " + WorksheetName + " (record_id, inventory_id, ipcc_code, gas_id, bp_gas_id, ";
                SQL += "ef_value_cvd, ef_value_etching, e_nk, documentation) VALUES (";
                SQL += row["record_id"].ToString() + ", ";
                SQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                SQL += "'" + ShrItems.IpccCategory.IpccCode + "', " + ShrItems.Gas.Id.ToString() + ", " + bpGas.Id.ToString() + ", ";
                SQL += Utilities.FormatNumberToQueryValue(row["ef_value_cvd"]) + ", ";
                SQL += Utilities.FormatNumberToQueryValue(row["ef_value_etching"]) + ", ";
                SQL += Utilities.FormatStringToQueryValue(row["e_nk"], "''") + ", ";
                SQL += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";

                cmd.CommandText = SQL;

                CmdExecutor.executeNonQuery(cmd);
            }     
        }

        protected override void DeleteRow(DataRow row)
        {           
        }

        /// <summary>
        /// Defines the four read-only columns that fillEFTable fills, named the same as the columns
        /// in its SELECT.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        { 
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;

            // Gas ID
            column = new DataColumn("gas_id", typeof(Int16));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // BP-Gas ID
            column = new DataColumn("bp_gas_id", typeof(Int16));
            column.ReadOnly = true;
            efTable.Columns.Add(column);
            
            // EF Type
            column = new DataColumn("ef_type", typeof(string));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            // EF Value
            column = new DataColumn("ef_value", typeof(double));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

        }

        /// <summary>
        /// Loads default factors for the requested category from default_ef_2E_t2, limited to the
        /// two factor types for by-product CVD and etching.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            efTable.Clear();

            try
            {
               
                string SQL = "SELECT gas_id, bp_gas_id, ef_type, ef_value FROM default_ef_2E_t2 WHERE ";
                SQL += "ipcc_code = '" + param.IpccCode + "' AND ";
                SQL += "ef_type IN ('bpg_cvd', 'bpg_etch')";

                cmd.CommandText = SQL;

                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow row = efTable.NewRow();

                    row["gas_id"] = rd["gas_id"];
                    row["bp_gas_id"] = rd["bp_gas_id"];
                    row["ef_type"] = rd["ef_type"];
                    row["ef_value"] = rd["ef_value"];

                    efTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Totals emissions of one by-product gas over the given categories for one year. If the
        /// year has no inventory, or no row matches, it returns a zero emission in Gg, so callers
        /// still get an entry for that gas.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string SQL = "";
            string oldIpccCode = "";

            int inventoryId;

            try
            {
                // Inventory.GetIdByYear reports an unknown year with ArgumentOutOfRangeException,
                // which is turned into the zero result below.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }

            catch (ArgumentOutOfRangeException)
            {
                return new Emission(gasId, 0.0, "Gg");
            }

            try
            {
               
                
                SQL = "SELECT m.ipcc_code, m.plant, m.cons_cvd, m.cons_etching, m.heel, m.ec_cvd, m.ec_etching, ";
                SQL += "ws.ef_value_cvd, ws.ef_value_etching, ";
                SQL += "c.em_unit_id, IIF(ISNULL(ws.e_nk), '', ws.e_nk) as e_nk FROM ";
                SQL += "((" + WorksheetName + " ws ";
                SQL += "INNER JOIN ipcc_gas_ass c ON ws.ipcc_code = c.ipcc_code AND ws.bp_gas_id = c.gas_id) ";
                SQL += "INNER JOIN worksheet_2E_manager m ON ws.record_id = m.record_id) ";
                SQL += "WHERE c.worksheet = '" + WorksheetName + "' AND ";
                SQL += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
                SQL += "ws.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                SQL += "ws.bp_gas_id = " + gasId.ToString() + " AND ";
                // Filters to the requested gas as a by-product and leaves out rows where it is
                // also the record's own gas. Ordering by category groups the rows for the DEC
                // reload below.
                SQL += "ws.gas_id <> ws.bp_gas_id "; // BPG only
                SQL += "ORDER BY m.ipcc_code";


                cmd.CommandText = SQL;

                Emission em = null;
                IDictionary<string, double?[]> decValues = null;
                CmdExecutor.executeReader(cmd, rd =>
                {
                    // DEC values are loaded per category. Because the rows are sorted by category,
                    // the reload happens when a new category begins instead of on every row.
                    if (oldIpccCode != (string)rd["ipcc_code"])                   
                    {
                        oldIpccCode = (string)rd["ipcc_code"];
                        decValues = ws2E_Manager_BP.GetDecValues(inventoryId, oldIpccCode);                    
                    }

                    // The key uses gasId directly; the query has already forced bp_gas_id to equal
                    // gasId.
                    string key = string.Format("{0}_{1}", rd["plant"].ToString(), gasId);
                    double dec_cvd = decValues.ContainsKey(key) ? Utilities.Convert2DoubleOrDefault(decValues[key][0], 0.0) : 0.0;
                    double dec_etching = decValues.ContainsKey(key) ? Utilities.Convert2DoubleOrDefault(decValues[key][1], 0.0) : 0.0;

                    // Formula: (1 - heel) * (etching consumption * etching factor * (1 - etching
                    // control * etching DEC) + the same for CVD), with any missing value read as
                    // 0. Example: heel 0.1, etching 100 * 0.5 * (1 - 0.9 * 0.8) = 14, CVD 50 * 0.2
                    // * (1 - 0) = 10, giving 0.9 * 24 = 21.6.
                    double emissions = (1 - Utilities.Convert2DoubleOrDefault(rd["heel"], 0.0)) *
                            (Utilities.Convert2DoubleOrDefault(rd["cons_etching"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["ef_value_etching"], 0.0) * (1 - Utilities.Convert2DoubleOrDefault(rd["ec_etching"], 0.0) * dec_etching) +
                            Utilities.Convert2DoubleOrDefault(rd["cons_cvd"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["ef_value_cvd"], 0.0) * (1 - Utilities.Convert2DoubleOrDefault(rd["ec_cvd"], 0.0) * dec_cvd));

                    // Adds up the row results with Emission's + operator, starting from null. Each
                    // row brings its own unit and notation key.
                    em += new Emission(gasId, emissions, (int)(Int16)rd["em_unit_id"], (string)rd["e_nk"]);
                });

                // if there are no data pieces in the database, return 
                // but still return the gas so that the upper level info isn't blank
                return em ?? new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

  

        /// <summary>
        /// Reports no activity data for this worksheet: an empty list for any year or category.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }
        #region XML METHODS

        /// <summary>
        /// Writes every stored by-product row of one manager record as a worksheet2ET2BBPG element
        /// under the given root. The child order written here is the order SaveXmlRecord reads
        /// back.
        /// </summary>
        public static void FillXmlWorksheetData(XmlElement xmlRootElement, int recordId)
        {
           
            XmlElement xmlDataElement;
            DatabaseManager dbMgr = DatabaseManager.Instance;
            DbCommand cmd = dbMgr.CommandFactory.getDbCommand();

            // Null database values are written as an xsi:nil="true" attribute in the XML Schema
            // instance namespace, instead of empty text, so an empty value stays distinct from a
            // missing one.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
                
            string SQL = "SELECT bp_gas_id, ef_value_cvd, ef_value_etching, e_nk, documentation ";
            SQL += "FROM worksheet_2E_t2b_bpg WHERE record_id = " + recordId.ToString();
            
            cmd.CommandText = SQL;

            dbMgr.CommandExecutor.executeReader(cmd, rd =>
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2ET2BBPG");

                // BpGasId
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bpGasId");
                xmlDataElement.InnerText = rd["bp_gas_id"].ToString();
                xmlRecordElement.AppendChild(xmlDataElement);
             
                // EmissionFactorCvd
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactorCvd");
                // Factors are written culture-invariant, so the decimal separator does not depend
                // on the machine locale when the file is read back.
                if (rd["ef_value_cvd"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value_cvd"]); 
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRecordElement.AppendChild(xmlDataElement);

                // EmissionFactorEtching
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactorEtching");
                if (rd["ef_value_etching"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value_etching"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRecordElement.AppendChild(xmlDataElement);

                // EmissionNotationKey
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                // The notation key is always written as text and never as nil; a null becomes an
                // empty element.
                xmlDataElement.InnerText = rd["e_nk"].ToString();                
                xmlRecordElement.AppendChild(xmlDataElement);

                // Documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (String)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRecordElement.AppendChild(xmlDataElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode) {
        }

        /// <summary>
        /// Reads one exported by-product record and inserts it for the given record, category and
        /// gas under the current inventory. ReadToFollowing only moves forward, so the elements
        /// must come in the order FillXmlWorksheetData writes them.
        /// </summary>
        public static void SaveXmlRecord(XmlReader xmlRecord, Int32 recordId, String ipccCode, Int16 gasId)
        {
            DatabaseManager dbMgr = DatabaseManager.Instance;
            DbCommand cmd = dbMgr.CommandFactory.getDbCommand();

            // BpGasId
            xmlRecord.ReadToFollowing("bpGasId");
            // The id is parsed as Int16 and formatted again, so only a valid short integer reaches
            // the SQL text.
            String bpGasId = Int16.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);

            // EmissionFactorCvd
            xmlRecord.ReadToFollowing("emissionFactorCvd");
            String efvalue_cvd;
            // A nil attribute becomes the SQL literal NULL. Otherwise the value is parsed
            // invariantly and written back with the "R" round-trip format, so the stored double
            // matches the text.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efvalue_cvd = "NULL";
            }
            else
            {
                efvalue_cvd = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }

            // EmissionFactorEtching
            xmlRecord.ReadToFollowing("emissionFactorEtching");
            String efvalue_etching;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efvalue_etching = "NULL";
            }
            else
            {
                efvalue_etching = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }


            // EmissionNotationKey
            xmlRecord.ReadToFollowing("emNotationKey");
            // The notation key is always quoted, with single quotes doubled so it stays a valid
            // string literal. Documentation below does the same unless it is nil.
            String emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Documentation
            xmlRecord.ReadToFollowing("documentation");
            String documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }
            
            // Insert the new record
            String SQL = "INSERT INTO worksheet_2E_t2b_bpg (record_id, inventory_id, ipcc_code, gas_id, ";
            SQL += "bp_gas_id, ef_value_cvd, ef_value_etching, e_nk, documentation) VALUES (";
            // This path only inserts and never updates, and the inventory id comes from
            // SharedItems.Instance rather than a parameter.
            SQL += recordId +  ", ";
            SQL += SharedItems.Instance.CurrentInventory.InventoryId  + ", ";
            SQL += "'" + ipccCode.Replace("'", "''") + "', " + gasId + ", " + bpGasId + ", ";            
            SQL += efvalue_cvd + ", " + efvalue_etching + ", ";
            SQL += emNotationKey + ", " + documentation + ")";

            cmd.CommandText = SQL;
            
            dbMgr.CommandExecutor.executeNonQuery(cmd);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {            
        }


        #endregion 

        /// <summary>
        /// Adds this worksheet's by-product emissions for one year into the matching columns of an
        /// aggregate row. Columns are chosen by gas group, by-product gas id and the mapping mode.
        /// An unknown year leaves the row unchanged.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            int inventoryId;

            try
            {
                inventoryId = Inventory.GetIdByYear(year);
            }

            catch (ArgumentOutOfRangeException)
            {
                return;
            }

            DbCommand cmd = CmdFactory.getDbCommand();

            string oldIpccCode = "";
            string SQL = "SELECT m.ipcc_code, m.plant, m.cons_cvd, m.cons_etching, m.heel, m.ec_cvd, m.ec_etching, ";
            SQL += "g.gas_group_id, ws.bp_gas_id, ws.ef_value_cvd, ws.ef_value_etching, ";
            SQL += "c.em_unit_id, IIF(ISNULL(ws.e_nk), '', ws.e_nk) as e_nk FROM ";
            // Also joins the gas table to get gas_group_id, which drives the column choice below.
            // Unlike ComputeEmissions, this query covers every by-product gas.
            SQL += "(((" + WorksheetName + " ws ";
            SQL += "INNER JOIN ipcc_gas_ass c ON ws.ipcc_code = c.ipcc_code AND ws.bp_gas_id = c.gas_id) ";
            SQL += "INNER JOIN gas g ON ws.bp_gas_id = g.gas_id) ";
            SQL += "INNER JOIN worksheet_2E_manager m ON ws.record_id = m.record_id) ";
            SQL += "WHERE c.worksheet = '" + WorksheetName + "' AND ";
            SQL += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            SQL += "ws.ipcc_code IN (" + ipccAggList.Query + ") AND ";
            // Leaves out rows where the by-product gas equals the record's own gas, as in
            // ComputeEmissions; ordering by category keeps the per-category DEC reload below
            // effective.
            SQL += "ws.gas_id <> ws.bp_gas_id "; // BPG only
            SQL += "ORDER BY m.ipcc_code";

            cmd.CommandText = SQL;

            string rowKey = "";          
            IDictionary<string, double?[]> decValues = null;

            CmdExecutor.executeReader(cmd, rd =>
            {
                if (oldIpccCode != (string)rd["ipcc_code"])
                {
                    oldIpccCode = (string)rd["ipcc_code"];
                    decValues = ws2E_Manager_BP.GetDecValues(inventoryId, oldIpccCode);
                }

                // The key uses each row's own bp_gas_id, because this query is not limited to one
                // gas.
                string key = string.Format("{0}_{1}", rd["plant"].ToString(), (Int16)rd["bp_gas_id"]);
                double dec_cvd = decValues.ContainsKey(key) ? Utilities.Convert2DoubleOrDefault(decValues[key][0], 0.0) : 0.0;
                double dec_etching = decValues.ContainsKey(key) ? Utilities.Convert2DoubleOrDefault(decValues[key][1], 0.0) : 0.0;

                // Same formula and zero defaults as ComputeEmissions.
                double emissions =(1 - Utilities.Convert2DoubleOrDefault(rd["heel"], 0.0)) * 
                        (Utilities.Convert2DoubleOrDefault(rd["cons_etching"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["ef_value_etching"], 0.0) * (1 - Utilities.Convert2DoubleOrDefault(rd["ec_etching"], 0.0) * dec_etching) +
                        Utilities.Convert2DoubleOrDefault(rd["cons_cvd"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["ef_value_cvd"], 0.0) * (1 - Utilities.Convert2DoubleOrDefault(rd["ec_cvd"], 0.0) * dec_cvd));

                // isNotAggregable decides the unit added. When it stays true, the value goes in as
                // CO2 equivalent, or in Gg to em_ohg2; when it is cleared, plain Gg goes into
                // rowKey.
                bool isNotAggregable = true;
                rowKey = "";
                // Group 3 under the 96 mapping: ids 36 and 41 get their own columns in Gg, and
                // other ids go to em_hfc_other as CO2 equivalent. Without that mapping, all go to
                // em_hfc as CO2 equivalent.
                switch ((Int16)rd["gas_group_id"])
                {
                    case 3:                        
                            if (ipccAggList.Is96Mapping)
                            {
                                switch ((Int16)rd["bp_gas_id"])
                                {
                                    case 36:
                                        rowKey = "em_hfc_23";
                                        isNotAggregable = false;
                                        break;
                                    case 41:
                                        rowKey = "em_hfc_134";
                                        isNotAggregable = false;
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
                        
                    // Group 5 follows the same pattern: ids 61 and 62 get dedicated columns in Gg
                    // under the 96 mapping, others go to em_pfc_other, and without that mapping
                    // all go to em_pfc as CO2 equivalent.
                    case 5:
                        // When a special mapping for CRT/96 is used ...
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((Int16)rd["bp_gas_id"])
                            {
                                case 61:
                                    rowKey = "em_pfc_cf4";
                                    isNotAggregable = false;
                                    break;
                                case 62:
                                    rowKey = "em_pfc_c2f6";
                                    isNotAggregable = false;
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
                    // Group 7 goes to em_sf6 as Gg under the 96 mapping and as CO2 equivalent
                    // otherwise.
                    case 7:                        
                        rowKey = "em_sf6";
                        isNotAggregable = !ipccAggList.Is96Mapping;
                        break;

                    // Group 6 is always added in Gg. An id other than 68 to 71 leaves rowKey
                    // empty, as does any group not listed in this switch.
                    case 6:
                        isNotAggregable = false;

                        switch ((Int16)rd["bp_gas_id"])
                        {
                            case 68:
                                rowKey = "em_so2";

                                break;
                            case 69:
                                rowKey = "em_nox";

                                break;
                            case 70:
                                rowKey = "em_nmvoc";

                                break;
                            case 71:
                                rowKey = "em_co";

                                break;
                        }
                        break;
                    // Group 8 goes to em_ohg1 with isNotAggregable still true, so it is added as
                    // CO2 equivalent when the gas has a GWP value.
                    case 8:                        
                        rowKey = "em_ohg1";
                        break;

                }

               

                // check if the item exists before trying to do anything
                if (!row.Table.Columns.Contains(rowKey)) return;

                // Built after the column check, so rows without a target column cost no Emission
                // object.
                Emission em = new Emission((Int16)rd["bp_gas_id"], emissions, (int)(Int16)rd["em_unit_id"]);

                if (isNotAggregable)
                {
                    // Gases with a GWP value in the current GWP type add their CO2 equivalent to
                    // rowKey. Without one, the mass in Gg goes to em_ohg2, and only outside the 96
                    // mapping; under it, the value is dropped.
                    if (ShrItems.GwpType.HasGwpValue((Int16)rd["bp_gas_id"]))
                    {
                        // The (double) cast assumes the target cell already holds a numeric value;
                        // the row must be seeded with zeros before this runs.
                        row[rowKey] = (double)row[rowKey] +
                            em.ToGgCO2Equivalent((Int16)rd["bp_gas_id"]).Value;

                    }
                    else
                    {
                        if (!ipccAggList.Is96Mapping)
                            row["em_ohg2"] = (double)row["em_ohg2"] + em.ToGg().Value;
                    }
                }
                else
                {
                    // Aggregable gases keep their own columns, so the mass is added in Gg without
                    // GWP weighting.
                    row[rowKey] = (double)row[rowKey] + em.ToGg().Value;
                }
            });
        }

       

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {
        }

        

        #region TRACKING
        /// <summary>
        /// Uncertainty data for this worksheet is looked up under worksheet_2E instead of this
        /// worksheet's own name.
        /// </summary>
        public override string UncertaintiesWorksheetName
        {
            get { return "worksheet_2E"; }
        }

        /// <summary>
        /// Deletes every stored by-product row for one inventory and category, across all gases and
        /// records. It is static and hides any base static of the same name, so it is reached
        /// through this class.
        /// </summary>
        public static new void ClearDatabaseTablesExt(Int32 inventoryId, String ipccCode)
        {
            DatabaseManager dbMgr = DatabaseManager.Instance;
            DbCommand cmd = dbMgr.CommandFactory.getDbCommand();
            
            String SQL = "DELETE FROM worksheet_2E_t2b_bpg WHERE ";          
            SQL += "inventory_id = " + inventoryId + " AND ";
            SQL += "ipcc_code = '" + ipccCode.Replace("'", "''") + "'";

            cmd.CommandText = SQL;
           
            dbMgr.CommandExecutor.executeNonQuery(cmd);
        }

        public override void ClearDatabaseTables(Int32 inventoryId, String ipccCode)
        {
        }
        #endregion

        /// <summary>
        /// Stops a row identifier from being built for a record whose own gas equals its by-product
        /// gas, matching the filter in FillWorksheetData.
        /// </summary>
        protected override bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
        {
            if ((Int16)rd["gas_id"] == (Int16)rd["bp_gas_id"])
            {
                return false;
            }

            return base.OnBeforeNewRowIdentifierRow(rd);
        }

        #region Private Methods

        /// <summary>
        /// Column headers come from localized texts through getText, so they follow the interface
        /// language.
        /// </summary>
        private string LegendPlant
        {
            get { return getText(1809); } // Plant
        }

        private string LegendGas
        {
            get { return String.Format("{0}", getText(1819)); } // Source/Sink Category/Gas
        }

        private string LegendBpGas
        {
            get { return String.Format("{0}", getText(1828)); } // BP-Gas
        }      
        

        /// <summary>
        /// Builds the factor header from four localized texts in the pattern "{0}, B, {1}
        /// ({2}/{3})"; the CVD header below differs only in its second text.
        /// </summary>
        private string LegendEmissionFactorEtching
        {
            get { return String.Format("{0}, B, {1} ({2}/{3})", 
                getText(220), // Emission Factor
                getText(1822), // Etching
                getText(1829), // Not
                getText(1830) // Optimised
                ); }
        }
        
        private string LegendEmissionFactorCvd
        {
            get { return String.Format("{0}, B, {1} ({2}/{3})",
                 getText(220), // Emission Factor
                 getText(1821), // CVD
                 getText(1829), // Not
                 getText(1830) // Optimised
                 ); }
        }          
        #endregion
    }    
}
