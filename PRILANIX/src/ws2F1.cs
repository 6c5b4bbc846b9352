/*
 * Keeps yearly production, import and export figures per IPCC category and gas in a table named by
 * WorksheetName, and works out yearly emissions from them with the nested DataStore model.
 * FillWorksheetData builds a DataStore whose InterpolationDictionary objects give a value for
 * every year in the range. SaveIpccDataTable writes grid edits back through AddRow, ModifyRow and
 * DeleteRow, then rebuilds the grid from a fresh store. ComputeEmissions, AddEmissions and
 * FillUncertaintyAnalysisDataTable read emissions from a second DataStore, which is cached and
 * rebuilt whenever the country, category or gas changes. Records also move in and out as XML,
 * where FillXmlWorksheetData and SaveXmlRecord must share one element order, and come in from an
 * Excel workbook import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

using System.Xml;

using Infragistics.Excel;

using Spirit.TranslationManager;

namespace PRILANIX {
    /// <summary>
    /// Worksheet whose activity data is production, import and export, with no emission factor
    /// table of its own. It relies on the base class for WorksheetName, ShrItems, CmdFactory,
    /// CmdExecutor and the validation and import events it raises.
    /// </summary>
    class ws2F1 : AWorksheet {
        /// <summary>
        /// Store behind the editable grid, built for the country, category and gas in ShrItems by
        /// FillWorksheetData. SaveIpccDataTable uses it to refresh, so FillWorksheetData must have
        /// run before a save.
        /// </summary>
        private DataStore dataStore;
        /// <summary>
        /// Cache used only by ComputeEmissions, keyed on country code, IPCC code and gas id.
        /// FillWorksheetData sets it to null so that emissions are recomputed from reloaded data.
        /// </summary>
        private DataStore ceDataStore;
        private ITranslator Translator = Program.Translator;
        
        public ws2F1(string worksheetName, string xmlElementName) :
                base(worksheetName, xmlElementName)
        {
        }

        #region Interface Implementation

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            
        }

        /// <summary>
        /// Seeds the activity-data uncertainty of a new inventory with two rows, one for 2.F.1.a
        /// and one for 2.F.1.b, each with bounds of -5 and 5. The inventory id and worksheet name
        /// are written into the SQL text.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = string.Empty;

            strCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            strCmd += inventory.InventoryId + ", '2.F.1.a', '" + WorksheetName + "', -5, 5)";

            cmd.CommandText = strCmd;

            // One DbCommand object serves both inserts: CommandText is replaced before the second
            // call, so the two statements run one after the other.
            CmdExecutor.executeNonQuery(cmd);

            strCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            strCmd += inventory.InventoryId + ", '2.F.1.b', '" + WorksheetName + "', -5, 5)";

            cmd.CommandText = strCmd;

            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {

        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
                    Inventory targetInventory)
        {
        }

        /// <summary>
        /// Copies the activity-data uncertainty rows of the two worksheet categories from the
        /// source inventory to the target with a single INSERT ... SELECT. Only inventory_id is
        /// replaced; ipcc_code, worksheet and both bounds are carried over unchanged. If the source
        /// has no such rows, nothing is inserted.
        /// </summary>
        protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory,
                    Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = string.Empty;

            strCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
            strCmd += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, ";
            strCmd += "ad_u_lower, ad_u_upper ";
            strCmd += "FROM uncertainty_ad WHERE ";
            strCmd += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            strCmd += "ipcc_code IN ('2.F.1.a', '2.F.1.b')";

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Same INSERT ... SELECT pattern as the activity copy, applied to uncertainty_ef. gas_id
        /// is carried along, so the target gets one row per source row for each gas under 2.F.1.a
        /// and 2.F.1.b.
        /// </summary>
        protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = string.Empty;

            strCmd = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
            strCmd += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, gas_id, ";
            strCmd += "ef_u_lower, ef_u_upper ";
            strCmd += "FROM uncertainty_ef WHERE ";
            strCmd += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            strCmd += "ipcc_code IN ('2.F.1.a', '2.F.1.b')";

            cmd.CommandText = strCmd;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. The grid rows are later filled by
        /// FillWorksheetData, and its columns are read back by AddRow and ModifyRow, so the column
        /// names here must match the names those methods use.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are removed before the columns, because the column collection is rebuilt and
            // old rows would not fit the new schema.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn columnRecordId = null;
            DataColumn columnYear = null;
            DataColumn columnProduction = null;
            DataColumn columnImport = null;
            DataColumn columnExport = null;
            DataColumn columnRetiredAgent = null;
            DataColumn columnBank = null;
            DataColumn columnDoc = null;
            DataColumn columnANK = null;
            DataColumn columnENK = null;

            // record_id accepts null because a row typed into the grid has no database id until
            // AddRow writes one back.
            columnRecordId = new DataColumn("record_id", Type.GetType("System.Int32"));
            columnRecordId.AllowDBNull = true;
            ipccDataTable.Columns.Add(columnRecordId);

            columnYear = new DataColumn("year", Type.GetType("System.Int16"));
            columnYear.AllowDBNull = false;
            ipccDataTable.Columns.Add(columnYear);

            // The numeric columns default to 0, so a freshly created row holds zeros, not DBNull,
            // until the user clears a cell. The all-DBNull checks in AddRow and ModifyRow see only
            // cleared cells.
            columnProduction = new DataColumn("production", Type.GetType("System.Double"));
            columnProduction.AllowDBNull = true;
            columnProduction.DefaultValue = 0;
            ipccDataTable.Columns.Add(columnProduction);

            columnImport = new DataColumn("import", Type.GetType("System.Double"));
            columnImport.AllowDBNull = true;
            columnImport.DefaultValue = 0;
            ipccDataTable.Columns.Add(columnImport);

            columnExport = new DataColumn("export", Type.GetType("System.Double"));
            columnExport.AllowDBNull = true;
            columnExport.DefaultValue = 0;
            ipccDataTable.Columns.Add(columnExport);

            columnRetiredAgent = new DataColumn("retired_agent", Type.GetType("System.Double"));
            columnRetiredAgent.AllowDBNull = true;
            columnRetiredAgent.DefaultValue = 0;
            ipccDataTable.Columns.Add(columnRetiredAgent);

            columnBank = new DataColumn("bank", Type.GetType("System.Double"));
            columnBank.AllowDBNull = true;
            columnBank.DefaultValue = 0;
            ipccDataTable.Columns.Add(columnBank);

            columnDoc = new DataColumn("documentation", Type.GetType("System.String"));
            columnDoc.AllowDBNull = true;
            ipccDataTable.Columns.Add(columnDoc);

            // The notation key columns reject null and default to an empty string. AddRow and
            // ModifyRow put their text between quotes without a null check, so they rely on this.
            columnANK = new DataColumn("a_nk", Type.GetType("System.String"));
            columnANK.AllowDBNull = false;
            columnANK.DefaultValue = "";
            ipccDataTable.Columns.Add(columnANK);

            columnENK = new DataColumn("e_nk", Type.GetType("System.String"));
            columnENK.AllowDBNull = false;
            columnENK.DefaultValue = "";
            ipccDataTable.Columns.Add(columnENK);

        }

        /// <summary>
        /// Loads a new DataStore for the current country, category and gas, then adds one grid row
        /// per year from StartYear to EndYear. Production, import and export come from the
        /// interpolated dictionaries, so years without a stored record still show derived values.
        /// Retired and bank amounts are computed columns and are never written back.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Dropping the emission cache here makes the next ComputeEmissions call rebuild it
            // against the data that is reloaded below.
            ceDataStore = null;
            ipccDataTable.Clear();
            dataStore = new DataStore(ShrItems.Country, ShrItems.IpccCategory, ShrItems.Gas);
            dataStore.FillData();

            // don't add lines if intro year does not exists
            if (dataStore.GasData.IntroYear == null)
            {
                // With no introduction year, DataStore.FillData computes nothing, so the grid is
                // left empty after the Clear above.
                return;
            }

            try
            {
                DataRow newRow = null;
                // Example: with StartYear 1985 and EndYear 2010 this adds 26 rows, one for each
                // year, including years whose values are only interpolated.
                for (Int16 currentYear = dataStore.StartYear; currentYear <= dataStore.EndYear; currentYear++)
                {
                    newRow = ipccDataTable.NewRow();
                    // The row id comes from the production dictionary.
                    // InterpolationDictionary.Compute sets RecordId only for years that have a
                    // stored record, which is why ModifyRow falls back to an insert when its
                    // update matches no row.
                    newRow["record_id"] = dataStore.IpdProd[currentYear].RecordId;
                    newRow["year"] = currentYear;
                    
                    newRow["production"] = dataStore.IpdProd[currentYear].Value;
                    newRow["import"] = dataStore.IpdImport[currentYear].Value;
                    newRow["export"] = dataStore.IpdExport[currentYear].Value;

                    newRow["a_nk"] = dataStore.IpdProd[currentYear].NotationKey;
                    newRow["documentation"] = dataStore.IpdProd[currentYear].Documentation;
                    
                    // FillData adds a Retired and a Bank entry for every year of its loop, so both
                    // keys are present for each year between StartYear and EndYear.
                    if(dataStore.Retired.ContainsKey(currentYear)){
                        newRow["retired_agent"] = dataStore.Retired[currentYear];
                    }
                    
                    if (dataStore.Bank.ContainsKey(currentYear))
                    {
                        newRow["bank"] = dataStore.Bank[currentYear];
                    }

                    ipccDataTable.Rows.Add(newRow);
                }

                // Marks every loaded row as Unchanged, so SaveIpccDataTable acts only on edits
                // made after this point.
                ipccDataTable.AcceptChanges();
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Inserts a grid row for the current category and gas, then writes the new record_id back
        /// into the row so that later edits can update it. Rows whose production, import and export
        /// are all DBNull are skipped and stay without an id.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            if (row["production"] == DBNull.Value &&
                row["import"] == DBNull.Value &&
                row["export"] == DBNull.Value)
            {
                return;
            }

            String strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "INSERT INTO " + WorksheetName + " ([year], ipcc_code, gas_id, production, ";
            strCmd += "import, export, a_nk, e_nk, documentation) VALUES (";

            // The year comes from the row, while ipcc_code and gas_id come from ShrItems. A row is
            // therefore always saved under the category and gas selected at the time of the save.
            strCmd += row["year"] + ", '" + ShrItems.IpccCategory.IpccCode + "', ";
            strCmd += ShrItems.Gas.Id + ", ";
            strCmd += Utilities.FormatNumberToQueryValue(row["production"]) + ", ";
            strCmd += Utilities.FormatNumberToQueryValue(row["import"]) + ", ";
            strCmd += Utilities.FormatNumberToQueryValue(row["export"]) + ", ";
            strCmd += "'" + row["a_nk"].ToString() + "', '" + row["e_nk"].ToString() + "', ";
            strCmd += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ")";
            
            cmd.CommandText = strCmd;

            CmdExecutor.executeNonQuery(cmd);

            // The id written back is the largest record_id in the whole table at the moment this
            // runs, read with the same command object.
            strCmd = "SELECT MAX(record_id) FROM " + WorksheetName;
            cmd.CommandText = strCmd;
            row["record_id"] = (Int32)CmdExecutor.executeScalar(cmd);
        }

        /// <summary>
        /// Writes an edited grid row back. When all three amounts have been cleared, the stored
        /// record is deleted instead. When the update matches no record, as happens for a year that
        /// showed only interpolated values, the row is inserted through AddRow.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            // if all the row's values are null
            // the existing row should be deleted
            if (row["production"] == DBNull.Value &&
                row["import"] == DBNull.Value &&
                row["export"] == DBNull.Value)
            {
                DeleteRow(row);
                return;
            }

            String strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "UPDATE " + WorksheetName + " SET ";

            if (row["production"] == DBNull.Value)
            {
                strCmd += "production = NULL, ";
            }
            else
            {
                // The invariant culture keeps a dot as the decimal separator whatever the user's
                // locale is, so for example 12.5 does not turn into 12,5 inside the SQL.
                strCmd += "production = " + Utilities.ToCultureInvariantString(row["production"]) + ", ";
            }

            if (row["import"] == DBNull.Value)
            {
                strCmd += "import = NULL, ";
            }
            else
            {
                strCmd += "import = " + Utilities.ToCultureInvariantString(row["import"]) + ", ";
            }

            if (row["export"] == DBNull.Value)
            {
                strCmd += "export = NULL, ";
            }
            else
            {
                strCmd += "export = " + Utilities.ToCultureInvariantString(row["export"]) + ", ";
            }

            strCmd += "a_nk = '" + row["a_nk"].ToString() + "', ";
            strCmd += "e_nk = '" + row["e_nk"].ToString() + "', ";
            if (row["documentation"] == DBNull.Value)
            {
                strCmd += "documentation = NULL ";
            }
            else
            {
                // Apostrophes in the documentation are replaced with backticks, so text such as
                // "can't" does not end the SQL string literal. The stored text then keeps the
                // backtick.
                strCmd += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            }

            strCmd += "WHERE record_id = " + row["record_id"];

            cmd.CommandText = strCmd;

            // executeNonQuery returns the number of affected rows. Zero means no record has this
            // record_id, so the row is inserted and given a fresh id.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                AddRow(row);
            }
        }

        /// <summary>
        /// Deletes the stored record of a grid row by its id. It is called both for rows deleted in
        /// the grid and from ModifyRow for rows whose amounts were all cleared.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            String strCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            strCmd = "DELETE FROM " + WorksheetName + " WHERE ";
            // The Original version is read because the current values of a row in the Deleted
            // state cannot be accessed. It also works for the Modified rows that ModifyRow passes
            // in.
            strCmd += "record_id = " + row["record_id", DataRowVersion.Original];

            cmd.CommandText = strCmd;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Sends each changed grid row to AddRow, DeleteRow or ModifyRow according to its RowState,
        /// then reloads the grid when anything was written. Detached and Unchanged rows are left
        /// alone.
        /// </summary>
        public override void SaveIpccDataTable(IpccDataTable ipccDataTable)
        {
            String strCmd = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();
            bool refreshStore = false;

            foreach (DataRow item in ipccDataTable.Rows)
            {
                switch (item.RowState)
                {
                    case DataRowState.Added:
                        AddRow(item);
                        refreshStore = true;
                        break;
                    case DataRowState.Deleted:
                        DeleteRow(item);
                        refreshStore = true;
                        break;
                    case DataRowState.Modified:
                        ModifyRow(item);
                        refreshStore = true;
                        break;
                    case DataRowState.Detached:
                    case DataRowState.Unchanged:
                    default:
                        break;
                }
            }

            // Deleted rows are removed from the table and the others become Unchanged, so the same
            // edits are not applied twice if the refill below is skipped.
            ipccDataTable.AcceptChanges();

            // A forced FillData recomputes the existing store, and FillWorksheetData then builds a
            // new store and repopulates the rows. Interpolated years and the retired and bank
            // columns thus reflect the saved values.
            if (refreshStore)
            {
                dataStore.FillData(refreshStore);
                FillWorksheetData(ipccDataTable);
            }
        }

        /// <summary>
        /// This worksheet has no emission factor table, so both emission factor hooks return at
        /// once.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            return;
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            return;
        }

        /// <summary>
        /// Adds this worksheet's emissions for one year into an aggregate row. Each gas linked to
        /// the worksheet and to one of the requested codes goes into a column chosen from its gas
        /// group and from the mapping flag. Amounts are added to what the column already holds, so
        /// the row must be set up with Double values beforehand.
        /// </summary>
        public override void AddEmissions(DataRow row, Int16 year, IpccAggList ipccAggList)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            String strCmd = "SELECT a.gas_id, b.gas_group_id, a.ipcc_code ";
            strCmd += "FROM ipcc_gas_ass a, gas b WHERE ";
            strCmd += "b.gas_id = a.gas_id AND ";
            strCmd += "a.worksheet = '" + WorksheetName + "' AND ";
            // ipccAggList.Query is put into the IN list as it stands, so it must already be a
            // comma-separated list of quoted codes.
            strCmd += "a.ipcc_code IN (" + ipccAggList.Query + ")";
            String colKey = "";
            
            cmd.CommandText = strCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                short gasGrpId = (Int16)rd["gas_group_id"];
                short rd_gasId = (Int16)rd["gas_id"];
                String ipccCode = (String)rd["ipcc_code"];
                bool convertToGwp = true;
                // colKey lives outside the delegate and is reset for each record, so one gas's
                // column never carries over to the next.
                colKey = "";

                // Group 3 goes into the HFC columns and group 5 into the PFC columns. Under the 96
                // mapping, the two gases named in each inner switch get their own columns in Gg,
                // and any other gas goes to an "other" column that is converted to CO2 equivalent
                // when its GWP is known.
                switch (gasGrpId)
                {
                    case 3:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((int)rd_gasId)
                            {
                                case 36://hfc 23
                                    colKey = "em_hfc_23";
                                    convertToGwp = false;
                                    break;
                                case 41://hfc 134
                                    colKey = "em_hfc_134";
                                    convertToGwp = false;
                                    break;
                                default:
                                    colKey = "em_hfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            // Without the 96 mapping, all gases of the group share one column and
                            // are always converted through GWP when a GWP value exists.
                            colKey = "em_hfc";
                        }
                        break;
                    case 5:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch ((int)rd_gasId)
                            {
                                case 61://Cf4
                                    colKey = "em_pfc_cf4";
                                    convertToGwp = false;
                                    break;
                                case 62://C2f6
                                    colKey = "em_pfc_c2f6";
                                    convertToGwp = false;
                                    break;
                                default:
                                    colKey = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                        {
                            colKey = "em_pfc";
                        }
                        break;

                    // Group 4 and any other group get an empty key, which matches no column, so
                    // the check below skips that gas.
                    case 4:
                    default:
                        colKey = "";
                        break;
                }

                // avoid adding new columns
                if (!row.Table.Columns.Contains(colKey))
                {
                    return;
                }

                if (convertToGwp)
                {
                    // Gases with a GWP are added in Gg CO2 equivalent. Without a GWP they go to
                    // em_ohg2 in plain Gg, but only outside the 96 mapping. Under the 96 mapping
                    // such a gas adds nothing.
                    if (ShrItems.GwpType.HasGwpValue(rd_gasId))
                    {
                        row[colKey] = (Double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, rd_gasId).ToGgCO2Equivalent(rd_gasId).Value;
                    }
                    else if (!ipccAggList.Is96Mapping)
                    {
                        // ComputeEmissions returns tonnes, so ToGg scales the value down before it
                        // is added.
                        row["em_ohg2"] = (Double)row["em_ohg2"] +
                                ComputeEmissions(year, new ArrayList() { ipccCode }, rd_gasId).ToGg().Value;
                    }
                }
                else
                {
                    // These are the gases given their own 96-mapping columns, which are reported
                    // in Gg of the gas itself.
                    row[colKey] = (Double)row[colKey] + ComputeEmissions(year, new ArrayList() { ipccCode }, rd_gasId).ToGg().Value;
                }
            });
        }

        /// <summary>
        /// Sums the emission of one gas in one year over several IPCC codes, using the cached
        /// ceDataStore. Codes whose gas data has no introduction year, and years outside the
        /// computed range, add nothing. The result is an Emission in tonnes.
        /// </summary>
        public override Emission ComputeEmissions(Int16 inventoryYear, ArrayList ipccCodeList, Int16 gasId)
        {
            Double itemEmission = 0;
            
            try
            {
                foreach (String ipccCode in ipccCodeList)
                {
                    // The store is reused only when country code, IPCC code and gas id all match
                    // the cached one. Alternating calls for 2.F.1.a and 2.F.1.b with the same gas
                    // therefore rebuild the store each time.
                    if (ceDataStore == null ||
                            (ceDataStore.Country.Code != ShrItems.Country.Code ||
                            ceDataStore.IpccCategory.IpccCode != ipccCode ||
                            ceDataStore.Gas.Id != gasId))
                    {
                        ceDataStore = new DataStore(
                            ShrItems.Country,
                            Managers.MngIpccCategory.GetItem(ipccCode),
                            Managers.MngGas.GetItem(gasId));
                    }

                    // don't add to total if intro year does not exists
                    if (ceDataStore.GasData.IntroYear != null)
                    {
                        // The non-forced FillData returns at once once the store has been
                        // computed, so repeated calls for the same key and different years run the
                        // model only once.
                        ceDataStore.FillData();

                        if (ceDataStore.Emission.ContainsKey(inventoryYear))
                        {
                            itemEmission += ceDataStore.Emission[inventoryYear];
                        }
                    }
                }
                // The sum is labelled in tonnes. Callers such as AddEmissions and
                // FillUncertaintyAnalysisDataTable convert it to Gg or Gg CO2 equivalent.
                return new Emission(gasId, itemEmission, "t");
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Returns one Activity per stored record of the given year and code, with the gas name
        /// followed by " production" as description and the production amount as activity. Only
        /// stored records appear; interpolated years give no entries.
        /// </summary>
        public override IList<Activity> GetActivityList(Int16 inventoryYear, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            List<Activity> actList = new List<Activity>();
            string strCmd = "SELECT (g.name + ' production') AS description, ws.production AS activity, ";
            strCmd += "ipccws.activity_unit_id, ws.a_nk ";
            strCmd += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, gas g ";
            strCmd += "WHERE ";
            strCmd += "g.gas_id = ws.gas_id AND ";
            strCmd += "ws.[year] = " + inventoryYear + " AND ";
            strCmd += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            strCmd += "ipccws.ipcc_code = ws.ipcc_code AND ";
            strCmd += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }

        /// <summary>
        /// Exports every stored record of one IPCC code as a record element under the given root.
        /// SaveXmlRecord reads the child elements with sequential ReadToFollowing calls, so the
        /// order written here must stay the same as the order it reads.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            XmlElement xmlRecordElement = null;
            XmlElement xmlElement = null;
            XmlElement xmlDataElement = null;

            DbCommand cmd = CmdFactory.getDbCommand();
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            String strCmd = "SELECT [year], gas_id, production, import, export, a_nk, e_nk, documentation ";
            strCmd += "FROM " + WorksheetName + " WHERE ";
            strCmd += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Records whose three amounts are all null are left out, matching the rule that
                // AddRow and ModifyRow use for empty rows.
                if (rd["production"] == DBNull.Value &&
                    rd["import"] == DBNull.Value &&
                    rd["export"] == DBNull.Value)
                {
                    return;
                }

                // Each record is wrapped as record, then worksheet2F1, then the fields in the
                // fixed order ipccCode, year, gasId, production, import, export, adNotationKey,
                // emNotationKey, documentation.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2F1");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("year");
                xmlDataElement.InnerText = rd["year"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("production");
                if (rd["production"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["production"]);
                }
                else
                {
                    // A null amount is written as an empty element carrying the nil attribute in
                    // the XML Schema instance namespace. SaveXmlRecord tests for it by the
                    // qualified name xsi:nil.
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("import");
                if (rd["import"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["import"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("export");
                if (rd["export"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["export"]);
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
        /// Reads one record written by FillXmlWorksheetData and inserts it as a new row. Records
        /// whose code is not in ipccList are skipped. Parsing uses the invariant culture, so
        /// numbers must use a dot as the decimal separator.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            
            // ReadToFollowing only moves forward, so each field must come after the previous one
            // in the record. A field out of order would be read from the wrong element or not
            // found.
            xmlRecord.ReadToFollowing("ipccCode");
            String ipccCode = xmlRecord.ReadString();
            // On an unwanted code the method returns with the reader left just after ipccCode. The
            // rest of the record is not consumed here.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode); // keep track of processed ipcc codes

            xmlRecord.ReadToFollowing("year");
            Int16 year = Int16.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("gasId");
            Int16 gasId = Int16.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("production");
            Object production;
            // The nil attribute is checked while the reader is still on the element's start tag,
            // before ReadString moves past its content.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                production = DBNull.Value;
            }
            else
            {
                production = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
            }
            
            xmlRecord.ReadToFollowing("import");
            Object import;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                import = DBNull.Value;
            }
            else
            {
                import = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
            }


            xmlRecord.ReadToFollowing("export");
            Object export;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                export = DBNull.Value;
            }
            else
            {
                export = Double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            String adNotationKey = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("emNotationKey");
            String emNotationKey = xmlRecord.ReadString();
            
            // Documentation keeps its text as read. A nil element becomes DBNull, which is stored
            // as NULL.
            xmlRecord.ReadToFollowing("documentation");
            Object documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = DBNull.Value;
            }
            else
            {
                documentation = xmlRecord.ReadString();
            }


            // The record is always inserted, never updated, using gas_id from the XML rather than
            // the selected gas. An existing row for the same year, code and gas is left in place.
            String strCmd = "INSERT INTO " + WorksheetName + " ([year], ipcc_code, gas_id, production, ";
            strCmd += "import, export, a_nk, e_nk, documentation) VALUES (";

            strCmd += "@year, ";
            strCmd += "@ipcc_code, @gas_id, @production, @import, ";
            strCmd += "@export, @a_nk, @e_nk, ";
            strCmd += "@documentation)";

            AddParameter(cmd, "@year", year);
            AddParameter(cmd, "@ipcc_code", ipccCode);
            AddParameter(cmd, "@gas_id", gasId);
            AddParameter(cmd, "@production", production);
            AddParameter(cmd, "@import", import);
            AddParameter(cmd, "@export", export);
            AddParameter(cmd, "@a_nk", adNotationKey);
            AddParameter(cmd, "@e_nk", emNotationKey);
            AddParameter(cmd, "@documentation", documentation);
            
            cmd.CommandText = strCmd;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds a named parameter to the command, turning a C# null into DBNull.Value so that the
        /// provider sends SQL NULL.
        /// </summary>
        private static void AddParameter(DbCommand cmd, String name, Object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Removes every record of the given IPCC code from this worksheet's table, whatever its
        /// gas or year.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            String strCmd = "DELETE FROM " + WorksheetName + " WHERE ";
            strCmd += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strCmd;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Fills one uncertainty-analysis row per IPCC code and gas that has stored records in the
        /// base year or in year T, holding both years' emissions in Gg CO2 equivalent. Rows are
        /// read ordered by category order and gas id, and a new output row starts each time the
        /// code or gas changes.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
                Int16 yearBase, Int16 yearT)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String strCmd = string.Empty;

            strCmd = "SELECT a.[year], a.record_id, a.ipcc_code, a.gas_id, ";
            strCmd += "b.ipcc_name, b.ipcc_ord, ";
            strCmd += "c.formulae ";
            strCmd += "FROM " + WorksheetName + " a, prilanix b, gas c WHERE ";
            // Only the two requested years are read. If yearBase equals yearT, every record is
            // counted in the base-year column by the test below.
            strCmd += "a.[year] IN ("+ yearBase +", " + yearT + ") AND ";
            strCmd += "b.ipcc_code = a.ipcc_code AND ";
            strCmd += "c.gas_id = a.gas_id ";
            strCmd += "ORDER BY b.ipcc_ord, a.gas_id";
            cmd.CommandText = strCmd;


            String category = "";
            String old_ipcc_code = "";
            short old_gas_id = -1;
            String gas = "";
            Double em_base_year = 0;
            Double em_year_t = 0;
            DataRow row = null;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Control-break grouping: a change of gas or code closes the group held so far.
                // Example: records for (2.F.1.a, gas 36) in both years, then (2.F.1.a, gas 41),
                // give one row with both years for gas 36 before the gas 41 group starts.
                if (((old_gas_id != (Int16)rd["gas_id"]) || (old_ipcc_code != (String)rd["ipcc_code"])))
                {
                    // An empty category means no group has been opened yet, so nothing is written
                    // on the first record.
                    if (category != "")
                    {
                        row = uaDataTable.NewRow();
                        row["category"] = category;
                        row["gas"] = gas;
                        row["em_base_year"] = em_base_year;
                        row["em_year_t"] = em_year_t;
                        row["ipcc_code"] = old_ipcc_code;
                        row["gas_id"] = old_gas_id;
                        row["worksheet"] = WorksheetName;
                        uaDataTable.Rows.Add(row);
                    }

                    category = (String)rd["ipcc_code"] + " - " + (String)rd["ipcc_name"];
                    gas = (String)rd["formulae"];
                    em_base_year = 0;
                    em_year_t = 0;

                    old_ipcc_code = (String)rd["ipcc_code"];
                    old_gas_id = (Int16)rd["gas_id"];
                }

                // old_ipcc_code and old_gas_id were just set to this record's values, so each
                // stored record adds its own year's emission once.
                if ((Int16)rd["year"] == yearBase)
                {
                    em_base_year += ComputeEmissions(yearBase, 
                            new ArrayList() { old_ipcc_code }, old_gas_id)
                            .ToGgCO2Equivalent(old_gas_id).Value;
                }
                else
                {
                    em_year_t += ComputeEmissions(yearT, 
                            new ArrayList() { old_ipcc_code }, old_gas_id)
                            .ToGgCO2Equivalent(old_gas_id).Value;
                }
            });

            // The last group is never closed inside the reader loop, so it is written here. When
            // no records were read, category stays empty and no row is added.
            if (category != "")
            {
                row = uaDataTable.NewRow();
                row["category"] = category;
                row["gas"] = gas;
                row["em_base_year"] = em_base_year;
                row["em_year_t"] = em_year_t;
                row["ipcc_code"] = old_ipcc_code;
                row["gas_id"] = old_gas_id;
                row["worksheet"] = WorksheetName;
                uaDataTable.Rows.Add(row);
            }
        }
        #endregion

        #region Excel Import/Export

        /// <summary>
        /// Checks an Excel workbook before import and stops at the first failure, raising
        /// OnValidation with a translated message and a failed result. The checks run in order:
        /// workbook present, a Data sheet, a Calc sheet, a method cell, then the country name. Only
        /// when all pass is the default, successful event raised.
        /// </summary>
        public override void ValidateExcelWorkbook(Workbook workbook)
        {
            if (workbook == null)
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(getText(1166), false));
                return;
            }

            if (!workbook.Worksheets.Exists("Data"))
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(getText(1596), false));
                return;
            }

            if (!workbook.Worksheets.Exists("Calc"))
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(getText(1600), false));
                return;
            }

            // check calc worksheet for method
            if (workbook.Worksheets["Calc"].Rows[0].Cells[1].Value == null ||
                    !workbook.Worksheets["Calc"].Rows[0].Cells[1].Value.ToString().ToLower().Contains("refrigeration"))
            {
                // Cell B1 of Calc must contain "refrigeration" in any letter case. The message
                // lists the value found, formatted by FormatStringToQueryValue with NULL standing
                // in for an empty cell, next to the expected word.
                String message = String.Format("{1}{0}{2}: {3}{0}{4}: {5}",
                        Environment.NewLine,
                        getText(1601), getText(1602),
                        Utilities.FormatStringToQueryValue(workbook.Worksheets["Calc"].Rows[0].Cells[1].Value, "NULL"),
                        getText(1603), "refrigeration");
                this.OnValidation(new ExcelWorkbookValidateEventArgs(message, false));
                return;
            }

            // check country name
            if (workbook.Worksheets["Data"].Rows[1].Cells[2].Value == null)
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(
                        String.Format("{0}: C2", getText(1599)), false));
                return;
            }
            // Cell C2 of Data must match the current country name exactly, including letter case
            // and spacing.
            if (workbook.Worksheets["Data"].Rows[1].Cells[2].Value.ToString() != ShrItems.Country.Name)
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(
                        String.Format("{0}: {1}", getText(1598), 
                                workbook.Worksheets["Data"].Rows[1].Cells[2].Value.ToString()), false));
                return;
            }

            // The parameterless event arguments report success. Callers rely on this event rather
            // than on a return value.
            this.OnValidation(new ExcelWorkbookValidateEventArgs());
        }

        /// <summary>
        /// Imports gas settings and production, import and export history from the Data sheet.
        /// Listeners may cancel before anything is written. For each gas named in row 6 the method
        /// saves its parameters, writes the current year's amounts, and then writes the yearly
        /// history found under that gas's columns lower down. Any exception is reported through
        /// OnImportError, not thrown.
        /// </summary>
        public override void ImportExcelWorkbook(Workbook workbook)
        {

            string message = Program.Translator.getTextByID(1597);
            ExcelWorkbookImportBeforeBeginEventArgs beginEventArgs = new ExcelWorkbookImportBeforeBeginEventArgs(message);
            // Listeners set CancelImport on the arguments. A cancel raises OnImportCancel and
            // returns before any database command runs.
            OnImportBeforeBegin(beginEventArgs);
            if (beginEventArgs.CancelImport)
            {
                OnImportCancel(new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)));
                return;
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string strCmd = string.Empty;

            try
            {
                // Formula recalculation is suspended while cells are read; values are taken
                // through GetExcelCellFormulaValue.
                workbook.SuspendCalculations();

                Worksheet wsElecData = workbook.Worksheets["Data"];
                WorksheetRow colIds = null;
                Int32 colCount = 0;

                // Row index 5 (sheet row 6) holds gas names from column C onward. The loop stops
                // at the first empty cell, so the gas columns must be contiguous.
                colIds = wsElecData.Rows[5];
                Int32 startCol = 2,
                    endCol = 1;
                for (Int32 colIdx = startCol; colIds.Cells[colIdx].Value != null && colIds.Cells[colIdx].Value.ToString().Trim() != ""; colIdx++)
                {
                    endCol++;
                }
                // endCol starts one left of startCol, so no names gives 0 columns. Example: names
                // in C6 to E6 make endCol 4 and colCount 3.
                colCount = endCol - startCol + 1;

                if (colCount == 0)
                {
                    message = Program.Translator.getTextByID(1189);
                    OnImportError(new ExcelWorkbookImportErrorEventArgs(message));
                    return;
                }

                OnImportBegin(new ExcelWorkbookImportBeginEventArgs(colCount));
                // The current inventory year is read from cell C3 and used for the top block of
                // amounts.
                short year = Convert.ToInt16(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[2].Cells[2]));

                for (int col = startCol; col <= endCol; col++)
                {
                    OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(col - 1, (string)colIds.Cells[col].Value));

                    // The gas is looked up by its name in the header. Columns whose name matches
                    // no gas are skipped, though they still count toward progress.
                    Gas item = Managers.MngGas.GetItem("Name", colIds.Cells[col].Value);

                    if (item != null)
                    {
                        Gas2F1Data item2F1 = new Gas2F1Data(
                            ShrItems.Country,
                            ShrItems.IpccCategory,
                            item);

                        // An empty introduction year cell clears the gas's introduction year.
                        // DataStore then computes nothing for that gas.
                        object objIntroYear = UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[11].Cells[col]);
                        if (objIntroYear == null || objIntroYear.ToString().Trim() == "")
                        {
                            item2F1.IntroYear = null;
                        }
                        else
                        {
                            item2F1.IntroYear = Convert.ToInt16(objIntroYear);
                        }

                        // Growth rate, emission factor and destroyed share are multiplied by 100,
                        // so a cell holding 0.15 is saved as 15. Empty or unreadable cells become
                        // 0.
                        item2F1.GrowthRate = Utilities.Convert2DoubleOrDefault(
                            UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[12].Cells[col]), 0) * 100;
                        item2F1.Lifetime = Utilities.Convert2Int16OrDefault(
                            UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[14].Cells[col]), 0);
                        item2F1.EmissionFactor = Utilities.Convert2DoubleOrDefault(
                            UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[15].Cells[col]), 0) * 100;
                        item2F1.Destroyed = Utilities.Convert2DoubleOrDefault(
                            UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[16].Cells[col]), 0) * 100;
                        // Parameters are saved before the amounts, so the Gas2F1Data read later by
                        // DataStore sees the imported introduction year and lifetime.
                        item2F1.Save();

                        // update the history of production, import and export
                        strCmd = "UPDATE worksheet_2F1 SET ";
                        // Upsert of the current year's amounts from sheet rows 8, 9 and 10: an
                        // update keyed on year, category and gas, with an insert when it matches
                        // nothing.
                        strCmd += "production = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[7].Cells[col])) + ", ";
                        strCmd += "import = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[8].Cells[col])) + ", ";
                        strCmd += "export = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[9].Cells[col])) + " ";
                        strCmd += "WHERE ";
                        strCmd += "[year] = " + year.ToString() + " AND ";
                        strCmd += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                        strCmd += "gas_id = " + item.Id;

                        cmd.CommandText = strCmd;

                        // insert to the table if update returns 0 affected rows
                        if (CmdExecutor.executeNonQuery(cmd) == 0)
                        {
                            // Inserted rows get empty notation keys and NULL documentation, as the
                            // import carries neither.
                            strCmd = "INSERT INTO worksheet_2F1 ([year], ipcc_code, gas_id, production, import, export, a_nk, e_nk, documentation) VALUES (";
                            strCmd += year.ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', " + item.Id.ToString() + ", ";
                            strCmd += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[7].Cells[col])) + ", ";
                            strCmd += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[8].Cells[col])) + ", ";
                            strCmd += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[9].Cells[col])) + ", ";
                            strCmd += "'', '', NULL)";
                            cmd.CommandText = strCmd;
                            CmdExecutor.executeNonQuery(cmd);
                        }

                        // get the correct column_ids
                        Int32 prodCol,
                            importCol,
                            exportCol;
                        String gasName;

                        prodCol = -1;
                        importCol = -1;
                        exportCol = -1;
                        gasName = "";

                        // Scans row index 21 (sheet row 22), columns C through index 255, for this
                        // gas's name. The name may sit in a merged region over several columns,
                        // and row index 22 below it labels each column as production, import or
                        // export.
                        for (Int32 colA = 2; colA <= 255; colA++)
                        {
                            if (UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[21].Cells[colA]) != null ||
                                    (wsElecData.Rows[21].Cells[colA].AssociatedMergedCellsRegion != null &&
                                        UltraUtilities.GetExcelRegionFormulaValue(wsElecData.Rows[21].Cells[colA].AssociatedMergedCellsRegion) != null))
                            {
                                // Inside a merged region only one cell holds the value, so the
                                // region's value is used when the cell itself is empty.
                                if (UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[21].Cells[colA]) == null)
                                {
                                    gasName = UltraUtilities.GetExcelRegionFormulaValue(wsElecData.Rows[21].Cells[colA].AssociatedMergedCellsRegion).ToString().Trim().ToLower();
                                }
                                else
                                {
                                    gasName = UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[21].Cells[colA]).ToString().Trim().ToLower();
                                }

                                // Gas names are compared after trimming and lower-casing both
                                // sides, so " R-134A" in the sheet matches a gas named "R-134a".
                                if (gasName == item.Name.ToLower())
                                {
                                    switch (
                                            UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[22].Cells[colA]).ToString().Trim().ToLower()
                                            )
                                    {
                                        case "production":
                                            prodCol = colA;
                                            break;
                                        case "import":
                                            importCol = colA;
                                            break;
                                        case "export":
                                            exportCol = colA;
                                            break;
                                    }

                                    // The scan ends as soon as all three columns are found.
                                    // Otherwise it runs to column index 255 and the missing
                                    // indexes stay -1.
                                    if (prodCol != -1 &&
                                            importCol != -1 &&
                                            exportCol != -1)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        // History rows run from index 23 to 100 (sheet rows 24 to 101), with the
                        // year in column B. Rows whose column B is empty or not a whole number are
                        // skipped.
                        for (Int32 rowB = 23; rowB <= 100; rowB++)
                        {
                            if (wsElecData.Rows[rowB].Cells[1].Value != null)
                            {
                                Int16 year2;
                                if (Int16.TryParse(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[1]).ToString(), out year2))
                                {
                                    // The inventory year was already written from the top block,
                                    // so a history row for the same year does not overwrite it.
                                    if (year2 != year)
                                    {
                                        // update the history of production, import and export
                                        strCmd = "UPDATE worksheet_2F1 SET ";
                                        strCmd += "production = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[prodCol])) + ", ";
                                        strCmd += "import = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[importCol])) + ", ";
                                        strCmd += "export = " + Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[exportCol])) + " ";
                                        strCmd += "WHERE ";
                                        strCmd += "[year] = " + year2.ToString() + " AND ";
                                        strCmd += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                                        strCmd += "gas_id = " + item.Id.ToString();

                                        cmd.CommandText = strCmd;

                                        // insert to the table if update returns 0 affected rows
                                        if (CmdExecutor.executeNonQuery(cmd) == 0)
                                        {
                                            strCmd = "INSERT INTO worksheet_2F1 ([year], ipcc_code, gas_id, production, import, export, a_nk, e_nk, documentation) VALUES (";
                                            strCmd += year2.ToString() + ", '" + ShrItems.IpccCategory.IpccCode + "', " + item.Id.ToString() + ", ";
                                            strCmd += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[prodCol])) + ", ";
                                            strCmd += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[importCol])) + ", ";
                                            strCmd += Utilities.FormatNumberToQueryValue(UltraUtilities.GetExcelCellFormulaValue(wsElecData.Rows[rowB].Cells[exportCol])) + ", ";
                                            strCmd += "'', '', NULL)";
                                            
                                            cmd.CommandText = strCmd;
                                            CmdExecutor.executeNonQuery(cmd);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                // remove rows that were updated but contains no data
                strCmd = "DELETE FROM " + WorksheetName + " WHERE production IS NULL AND import IS NULL AND export IS NULL";
                // After all gases, records left with all three amounts null are deleted across the
                // whole worksheet table, for every category and gas.
                cmd.CommandText = strCmd;
                CmdExecutor.executeNonQuery(cmd);
                
                OnImportFinish(new ExcelWorkbookImportFinishEventArgs(Program.Translator.getTextByID(1170)));

            }
            catch (Exception err)
            {
                // The failure message joins a translated prefix with the exception text.
                // Statements already executed before the exception are not undone here.
                message = Program.Translator.getTextByID(1171) + " " + err.Message;
                OnImportError(new ExcelWorkbookImportErrorEventArgs(message));
            }
        }

        /// <summary>
        /// Label text of the form "name (unit)", built from two translated strings. Imports and
        /// Exports below follow the same pattern.
        /// </summary>
        private string Production
        {
            get { return String.Format("{0} ({1})", getText(377), getText(261)); }
        }

        private string Imports
        {
            get { return String.Format("{0} ({1})", getText(378), getText(261)); }
        }

        private string Exports
        {
            get { return String.Format("{0} ({1})", getText(379), getText(261)); }
        }
        #endregion

        #region DataStore classes
        /// <summary>
        /// Maps each year of a range to an Interpolation2F1 item for one column of worksheet_2F1,
        /// either production, import or export. Items are chained through Previous and Next, stored
        /// values are loaded into them, and Interpolation2F1 fills in the rest.
        /// </summary>
        private class InterpolationDictionary : Dictionary<short, Interpolation2F1>
        {
            private ICommandFactory CmdFactory
            {
                get;
                set;
            }
            private CommandExecutor CmdExecutor
            {
                get;
                set;
            }

            public IpccCategory IpccCategory
            {
                get;
                set;
            }

            public Gas Gas
            {
                get;
                set;
            }

            public String Column
            {
                get;
                set;
            }

            /// <summary>
            /// The column name is later put straight into the SELECT, so it must be one of the
            /// column names of worksheet_2F1.
            /// </summary>
            public InterpolationDictionary(IpccCategory ipccCategory, Gas gas, String column)
            {
                CmdFactory = DatabaseManager.Instance.CommandFactory;
                CmdExecutor = DatabaseManager.Instance.CommandExecutor;

                IpccCategory = ipccCategory;
                Gas = gas;
                Column = column;
            }

            /// <summary>
            /// Gets the value of the given inventory year. If the inventory year is not expected, a 0 is returned.
            /// </summary>
            /// <param name="inventoryYear">The inventory year.</param>
            public Double GetValue(Int16 inventoryYear)
            {
                if (ContainsKey(inventoryYear))
                {
                    return this[inventoryYear].Value;
                }

                return 0;
            }

            /// <summary>
            /// Builds one linked item per year from startYear to endYear, loads the stored values
            /// of the column, then recalculates items until none is dirty. Gas data is read for
            /// SharedItems.Instance.Country rather than for a country that is passed in.
            /// </summary>
            public void Compute(Int16 startYear, Int16 endYear)
            {
                DbCommand cmd = CmdFactory.getDbCommand();
                string strCmd;

                Gas2F1Data itemGas2F1 = new Gas2F1Data(
                        SharedItems.Instance.Country,
                        IpccCategory,
                        Gas);

                // don't fill if there are no introyear
                if (itemGas2F1.IntroYear == null)
                {
                    // The return comes before Clear, so earlier contents stay. DataStore.FillData
                    // clears the dictionaries itself before calling this.
                    return;
                }

                Clear();

                // build dictionary
                for (Int16 year = startYear; year <= endYear; year++)
                {
                    Interpolation2F1 item = new Interpolation2F1();
                    item.GasData = itemGas2F1;
                    item.Year = year;

                    // Years are added in rising order, so once the dictionary is not empty the
                    // previous year's item is always present to link to.
                    if (Count > 0)
                    {
                        item.Previous = this[(Int16)(item.Year - 1)];
                        this[(Int16)(item.Year - 1)].Next = item;
                    }

                    Add(item.Year, item);
                }

                // get values for production, import, and export for known years
                strCmd = "SELECT a.record_id, a.[year], a." + Column + ", a.a_nk, a.documentation ";
                strCmd += "FROM worksheet_2F1 a WHERE ";
                strCmd += "a.ipcc_code = '" + IpccCategory.IpccCode + "' AND ";
                strCmd += "a.gas_id = " + Gas.Id + " ";
                strCmd += "ORDER BY a.[year]";
                // Rows come ordered by year for the selected category and gas, covering every
                // stored year, including years outside the range.
                cmd.CommandText = strCmd;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    Int16 rd_year = (Int16)rd["year"];

                    // Stored years outside startYear..endYear are ignored, since they have no
                    // item.
                    if (!ContainsKey(rd_year))
                    {
                        return;
                    }

                    // RecordId is set even when the column value is null, so a year with a stored
                    // record keeps its id whichever amounts are empty.
                    this[rd_year].RecordId = (Int32)rd["record_id"];

                    // Only non-null values are marked known. A null cell leaves the item for
                    // Recalculate to derive from its neighbours.
                    if (rd[Column] != DBNull.Value)
                    {
                        this[rd_year].ValueKnown = true;
                        this[rd_year].Value = (Double)rd[Column];
                    }

                    this[rd_year].NotationKey = rd["a_nk"].ToString();
                    this[rd_year].Documentation = Utilities.Convert2StringOrDefault(rd["documentation"], "");
                });                

                // initialize interpolation calculations for all records
                Boolean dirtyItems = true;
                // Runs full passes over all items until a pass finds none with IsDirty set.
                // Recalculating one item may mark its neighbours dirty, which is why one pass may
                // not be enough.
                while (dirtyItems)
                {
                    dirtyItems = false;
                    foreach (Interpolation2F1 item in Values)
                    {
                        if (item.IsDirty)
                        {
                            // recalculate dirty object
                            item.Recalculate();
                            dirtyItems = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the yearly stock model for one country, category and gas. It works out total
        /// agent, retired agent, destruction, release, bank, emission, servicing and new equipment
        /// from interpolated production, import and export. Each year's values depend on earlier
        /// years, so FillData computes the years in order.
        /// </summary>
        private class DataStore
        {
            /// <summary>
            /// The three interpolation dictionaries, one each for production, import and export,
            /// are the model's only inputs besides GasData. All the other dictionaries are results
            /// keyed by year.
            /// </summary>
            public InterpolationDictionary IpdProd;
            public InterpolationDictionary IpdImport;
            public InterpolationDictionary IpdExport;
            public Dictionary<Int16, Double> TotalAgent;
            public Dictionary<Int16, Double> Retired;
            public Dictionary<Int16, Double> NewEquipment;
            public Dictionary<Int16, Double> Bank;
            public Dictionary<Int16, Double> Destruction;
            public Dictionary<Int16, Double> Release;
            public Dictionary<Int16, Double> Emission;
            public Dictionary<Int16, Double> Servicing;

            public Country Country
            {
                get;
                set;
            }

            public IpccCategory IpccCategory
            {
                get;
                set;
            }

            public Gas Gas
            {
                get;
                set;
            }

            public Gas2F1Data GasData
            {
                get;
                set;
            }

            public Int16 StartYear
            {
                get;
                set;
            }

            public Int16 EndYear
            {
                get;
                set;
            }

            /// <summary>
            /// GasData is loaded from the same country, category and gas, and supplies the
            /// introduction year, lifetime and fractions the model uses.
            /// </summary>
            public DataStore(Country country, IpccCategory ipccCategory, Gas gas)
            {
                Country = country;
                IpccCategory = ipccCategory;
                Gas = gas;
                GasData = new Gas2F1Data(Country, IpccCategory, gas);
                TotalAgent = new Dictionary<Int16, Double>();
                Retired = new Dictionary<Int16, Double>();
                NewEquipment = new Dictionary<Int16, Double>();
                Bank = new Dictionary<Int16, Double>();
                Destruction = new Dictionary<Int16, Double>();
                Release = new Dictionary<Int16, Double>();
                Emission = new Dictionary<Int16, Double>();
                Servicing = new Dictionary<Int16, Double>();

                IpdProd = new InterpolationDictionary(IpccCategory, Gas, "production");
                IpdImport = new InterpolationDictionary(IpccCategory, Gas, "import");
                IpdExport = new InterpolationDictionary(IpccCategory, Gas, "export");
            }

            /// <summary>
            /// Resolves the gas id through the gas manager and then delegates to the main
            /// constructor.
            /// </summary>
            public DataStore(Country country, IpccCategory ipccCategory, short gasId)
                : this(country, ipccCategory, Managers.MngGas.GetItem(gasId))
            {
            }

            /// <summary>
            /// Set only at the end of a full computation. An early return for a missing
            /// introduction year leaves it false, so later calls start over.
            /// </summary>
            private Boolean dataFilled;

            /// <summary>
            /// Recomputes all yearly dictionaries unless they are already filled and no refresh is
            /// forced. Everything is cleared first, so a gas without an introduction year ends with
            /// empty dictionaries.
            /// </summary>
            public void FillData(Boolean forceRefresh) {
                if (forceRefresh)
                {
                    dataFilled = false;
                }
                else if (dataFilled)
                {
                    // no refresh forced and data are already filled
                    return;
                }

                // reinitialize objects
                TotalAgent.Clear();
                Retired.Clear();
                NewEquipment.Clear();
                Bank.Clear();
                Destruction.Clear();
                Release.Clear();
                Emission.Clear();
                Servicing.Clear();

                // create variables to store sums
                Double sTotalAgentSum = 0;
                Double sEmissionSum = 0;
                Double sRetiredSum = 0;
                Double sBankSum = 0;
                Double sReleaseSum = 0;

                // reinitialize interpolation objects
                IpdProd.Clear();
                IpdImport.Clear();
                IpdExport.Clear();

                // don't fill if there are no introyear
                if (GasData.IntroYear == null)
                {
                    // No StartYear or EndYear is set on this path, so they keep their earlier
                    // values, or 0 on a new store.
                    return;
                }

                DbCommand cmd = DatabaseManager.Instance.CommandFactory.getDbCommand();
                string strCmd = string.Empty;

                // get minimum and maximum years from the data
                strCmd = "SELECT MIN([year]) as miny, MAX([year]) as maxy FROM worksheet_2F1 WHERE ";
                strCmd += "ipcc_code = '" + IpccCategory.IpccCode + "' AND ";
                strCmd += "gas_id = " + Gas.Id;

                cmd.CommandText = strCmd;
                // MIN and MAX give one row, with nulls when there are no records. The nulls become
                // 0 through Convert2Int16OrDefault.
                DatabaseManager.Instance.CommandExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    Int16 saveMinY = Utilities.Convert2Int16OrDefault(rd["miny"], (Int16)0);
                    Int16 saveMaxY = Utilities.Convert2Int16OrDefault(rd["maxy"], (Int16)0);

                    // The range covers both the stored years and the shared reporting years.
                    // Example: stored 1985..2005 with reporting 1990..2010 gives 1985..2010; no
                    // records give 1990..2010.
                    StartYear = ((saveMinY == 0) || (saveMinY > SharedItems.Instance.YearStart)) ?
                            SharedItems.Instance.YearStart : saveMinY;
                    EndYear = ((saveMaxY == 0) || (saveMaxY < SharedItems.Instance.YearEnd)) ?
                            SharedItems.Instance.YearEnd : saveMaxY;
                });

                // All three inputs are computed over the same range, so GetValue returns a value
                // for every year of the loop below.
                IpdProd.Compute(StartYear, EndYear);
                IpdImport.Compute(StartYear, EndYear);
                IpdExport.Compute(StartYear, EndYear);

                // 2F1 computation loop
                for (Int16 y = StartYear; y <= EndYear; y++)
                {
                    // compute for the total agent required for new equipments
                    TotalAgent.Add(y, IpdProd.GetValue(y) -
                            IpdExport.GetValue(y) + IpdImport.GetValue(y));
                    // TotalAgent is production minus export plus import. For example 100 - 20 + 10
                    // = 90, which is added to the running total.
                    sTotalAgentSum += TotalAgent[y];

                    // use the lifetime as switch for retiring equipment
                    if ((GasData.Lifetime > 0) && ((y - GasData.IntroYear) >= GasData.Lifetime))
                    {
                        // lifetime available
                        Double retiredNew = NewEquipment.ContainsKey((Int16)(y - GasData.Lifetime)) ?
                                NewEquipment[(Int16)(y - GasData.Lifetime)] * (1 - GasData.EmissionFactorFrac) : 0;
                        // Once the gas is older than its lifetime, equipment installed one
                        // lifetime ago retires, minus the share already emitted. It is capped at
                        // last year's bank after the same reduction. Example: NewEquipment 80 with
                        // fraction 0.1 gives 72, but a bank of 60 caps it at 54.
                        if (Bank.ContainsKey((Int16)(y - 1)) &&
                                retiredNew > Bank[(Int16)(y - 1)] * (1 - GasData.EmissionFactorFrac))
                        {
                            Retired[y] = Bank[(Int16)(y - 1)] * (1 - GasData.EmissionFactorFrac);
                        }
                        else
                        {
                            Retired[y] = retiredNew;
                        }
                        // The running sum of retired agent is used in the bank formula below.
                        sRetiredSum += Retired[y];
                    }
                    else
                    {
                        // Before the lifetime is reached, or with no lifetime, nothing retires.
                        // The year still gets a 0 entry, so Retired[y] can be read below.
                        Retired.Add(y, 0);
                    }                    

                    // process destruction and release
                    Destruction.Add(y, Retired[y] * GasData.DestroyedFrac);
                    // The destroyed share of retired agent is kept back and the rest is released.
                    // Example: retired 72 with a destroyed fraction of 0.25 gives 18 destroyed and
                    // 54 released.
                    Release.Add(y, Retired[y] - Destruction[y]);

                    // count the bank from the cumulated agent, retired, emitted and released amounts
                    Bank.Add(y, sTotalAgentSum - sRetiredSum - (sEmissionSum - sReleaseSum));
                    // The bank is cumulative agent minus cumulative retired agent minus the net
                    // emissions of earlier years. Emission and release sums are updated after this
                    // line, so they do not include the current year. A negative result is set to
                    // 0.
                    if (Bank[y] < 0)
                    {
                        Bank[y] = 0;
                    }

                    sBankSum += Bank[y];
                    sReleaseSum += Release[y];
                    // Emission is the bank times the emission fraction plus this year's release.
                    // Example: bank 500 at 0.1 with release 54 gives 104.
                    Emission.Add(y, Bank[y] * GasData.EmissionFactorFrac + Release[y]);
                    sEmissionSum += Emission[y];

                    // compute for servicing
                    if ((y - GasData.IntroYear) > 2)
                    {
                        // Servicing starts in the third year after introduction. age30new sums the
                        // new equipment of earlier years and scales it by the emission fraction.
                        Double age30new = 0;
                        if ((GasData.Lifetime > 0) &&
                                ((y - GasData.IntroYear) >= GasData.Lifetime))
                        {
                            // yp_0 works out to y - 3, so the sum covers years y - Lifetime + 1 to
                            // y - 3. Example: lifetime 15 and year 2010 sum 1996 to 2007.
                            for (Int16 yp = (Int16)(y - (GasData.Lifetime - 1)),
                                yp_0 = (Int16)(yp + (GasData.Lifetime - 4));
                                    yp <= yp_0; yp++)
                            {
                                age30new = age30new + (NewEquipment.ContainsKey(yp) ? NewEquipment[yp] : 0);
                            }
                            age30new = age30new * GasData.EmissionFactorFrac;
                        }
                        else
                        {
                            // Before the lifetime is reached, the sum runs from the introduction
                            // year to y - 4.
                            for (Int16 j = GasData.IntroYear.Value;
                                j <= (y - 4); j++)
                            {
                                age30new = age30new + (NewEquipment.ContainsKey(j) ? NewEquipment[j] : 0);
                            }
                            age30new = age30new * GasData.EmissionFactorFrac;
                        }

                        // compute for servicing
                        Double age3new = (NewEquipment.ContainsKey((Int16)(y - 3)) ? NewEquipment[(Int16)(y - 3)] : 0);

                        // Equipment installed three years ago adds the loss of three years of
                        // emission. Example: with fraction 0.1 that is 1 - 0.9³ = 0.271 of its
                        // amount, on top of age30new.
                        Servicing.Add(y, age3new * (1 - Math.Pow(1 - GasData.EmissionFactorFrac, 3)) + age30new);
                    }
                    else
                    {
                        Servicing.Add(y, 0);
                    }

                    // compute for new equipment added in the current year
                    if (TotalAgent[y] - Servicing[y] < 0 || Servicing[y] < 0)
                    {
                        // New equipment is the agent left after servicing, set to 0 when servicing
                        // exceeds the total agent or is itself negative. Example: 90 - 30 = 60. It
                        // is set last, so the formulas above read only earlier years.
                        NewEquipment[y] = 0;
                    }
                    else
                    {
                        NewEquipment[y] = TotalAgent[y] - Servicing[y];
                    }
                } // 2F1 computation loop

                // Marks the store as computed, so non-forced FillData calls, such as those from
                // ComputeEmissions, reuse these results.
                dataFilled = true;
            }

            /// <summary>
            /// Shortcut for a non-forced fill, which computes only once per store until a refresh
            /// is forced.
            /// </summary>
            public void FillData()
            {
                FillData(false);
            }                       
        }
        #endregion
    }
}
