/*
 * Stores, loads, seeds, copies, totals and exchanges the rows of the worksheet_2G1 table for the
 * categories 2.G.1.a, 2.G.1.b and 2.G.1.c, as an AWorksheet subclass. The Initialize and Copy
 * overrides seed a new inventory with blank rows and default uncertainty bounds, or duplicate
 * another inventory's rows with INSERT ... SELECT. InitializeIpccDataTable defines the grid
 * columns and timeseries parameters; FillWorksheetData loads them for the current inventory and
 * category held in ShrItems, and AddRow, ModifyRow and DeleteRow write edits back by record_id.
 * ComputeEmissions, AddEmissions, GetActivityList and fillRow total activity times emission factor
 * for reports. FillXmlWorksheetData writes records in the element order that SaveXmlRecord reads
 * them back in.
 */
using System;
using System.Data;
using System.Data.Common;
using Info = Infragistics.Win.UltraWinGrid;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;




/// <summary>
/// 
/// </summary>
namespace PRILANIX
{
    /// <summary>
    /// 
    /// </summary>
    internal class ws2G1: AWorksheet
    {
        /// <summary>
        /// 
        /// </summary>
        private Spirit.TranslationManager.ITranslator Translator = Program.Translator;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="worksheetName">
        /// 
        /// </param>
        /// <param name="xmlElementName">
        /// 
        /// </param>
        public ws2G1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="inventory">
        /// 
        /// </param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            //insert data for the specified inventory
            DbCommand cmd = CmdFactory.getDbCommand();
            // A second command carries the inserts, so the command whose reader is still open in
            // the callback below keeps its SELECT text while its rows are read.
            DbCommand innerCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            // Each legend row of this worksheet supplies the ipcc_code and, through its id, the
            // data_type of the rows seeded below; FillWorksheetData later joins data_type back to
            // row_legend_4_ws.ID to show the description.
            cmdText = "Select id, ipcc_code FROM row_legend_4_ws WHERE worksheet = '" + this.WorksheetName + "'";
            cmd.CommandText = cmdText;
            // For every legend row the callback inserts one row per gas in the list, so a
            // worksheet with 3 legend rows gets 3 × 9 = 27 blank rows for the inventory.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // The list is rebuilt for each legend row; the same nine gases are seeded in
                // InitializeInventoryUncertaintyEFData, so worksheet rows and EF uncertainty rows
                // cover the same gases.
                List<short> glist = new List<short>();
                glist.Add(Convert.ToInt16(Gas.gas_ALLGASESGROUP));//72
                glist.Add(Convert.ToInt16(Gas.gas_hfc)); //21
                glist.Add(Convert.ToInt16(Gas.gas_CF4));//61
                glist.Add(Convert.ToInt16(Gas.gas_C2F6));//62
                glist.Add(Convert.ToInt16(Gas.gas_C3F8));//63
                glist.Add(Convert.ToInt16(Gas.gas_C4F10));//64
                glist.Add(Convert.ToInt16(Gas.gas_c_c4F8));//65
                glist.Add(Convert.ToInt16(Gas.gas_C5F12));//66
                glist.Add(Convert.ToInt16(Gas.gas_C6F14));//67
                // The short values widen to int here; only their text form goes into the SQL.
                foreach (int i in glist)
                {
                    cmdText = "INSERT INTO worksheet_2G1 (inventory_id, ipcc_code, gas_id, data_type, ";
                    cmdText += "activity, activity_nk, activity_ef_value, activity_e_nk, ";
                    cmdText += "sec_activity, sec_activity_nk, sec_activity_ef_value, sec_activity_e_nk, ";
                    cmdText += "documentation) ";
                    // The legend id lands in data_type, tying the seeded row to its legend label;
                    // gas_id is the loop value.
                    cmdText += "VALUES (" + inventory.InventoryId.ToString() + ", '" + data["ipcc_code"] + "', " + i.ToString() + ", " + data["id"] + ", ";
                    // Numbers start as NULL and notation keys as empty strings, the same empty
                    // default the grid's key columns get in InitializeIpccDataTable.
                    cmdText += "NULL, '', NULL, '', ";
                    cmdText += "NULL, '', NULL, '', ";
                    cmdText += "NULL) ";

                    innerCmd.CommandText = cmdText;
                    // One statement per gas per legend row, all through the same innerCmd, whose
                    // text is replaced on each pass.
                    CmdExecutor.executeNonQuery(innerCmd);          
                }
            });
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="inventory">
        /// 
        /// </param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            //initialize uncertainty_ad
            DbCommand cmd = CmdFactory.getDbCommand();
            // Seeds one activity-data uncertainty row for each of the three sub-codes of this
            // inventory and worksheet.
            string cmdText = string.Empty;
            // The last two numbers are the lower and upper bounds; 2.G.1.a and 2.G.1.b both get
            // -30 and 30.
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            cmdText += inventory.InventoryId + ", '2.G.1.a', '" + WorksheetName + "', -30, 30)";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);//insert

            //initialize uncertainty_ad
            cmdText = string.Empty;
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            cmdText += inventory.InventoryId + ", '2.G.1.b', '" + WorksheetName + "', -30, 30)";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);//insert

            //initialize uncertainty_ad
            cmdText = string.Empty;
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            // 2.G.1.c gets an asymmetric range, -10 below and 40 above.
            cmdText += inventory.InventoryId + ", '2.G.1.c', '" + WorksheetName + "', -10, 40)";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);//insert
 
        
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="inventory">
        /// 
        /// </param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // Seeds emission-factor uncertainty for every gas and sub-code: 9 gases × 3 codes = 27
            // rows per inventory.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // Same gas set as the seeded worksheet rows, so each seeded gas has matching EF
            // uncertainty rows.
            List<short> glist = new List<short>();
            glist.Add(Convert.ToInt16(Gas.gas_ALLGASESGROUP));
            glist.Add(Convert.ToInt16(Gas.gas_hfc));
            glist.Add(Convert.ToInt16(Gas.gas_CF4));
            glist.Add(Convert.ToInt16(Gas.gas_C2F6));
            glist.Add(Convert.ToInt16(Gas.gas_C3F8));
            glist.Add(Convert.ToInt16(Gas.gas_C4F10));
            glist.Add(Convert.ToInt16(Gas.gas_c_c4F8));
            glist.Add(Convert.ToInt16(Gas.gas_C5F12));
            glist.Add(Convert.ToInt16(Gas.gas_C6F14));

            foreach (int i in glist)
            {
                // For each gas the three sub-codes are written in turn, reusing one command object
                // whose text is replaced before each run.
                cmdText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdText += inventory.InventoryId + ", '2.G.1.a', '" + WorksheetName + "', ";
                cmdText += i.ToString() + ", -30, 30)";
                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);
                
                cmdText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdText += inventory.InventoryId + ", '2.G.1.b', '" + WorksheetName + "', ";
                cmdText += i.ToString() + ", -30, 30)";
                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);

                cmdText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdText += inventory.InventoryId + ", '2.G.1.c', '" + WorksheetName + "', ";
                // As with the activity data, 2.G.1.c uses -10 and 40 while the other two codes use
                // -30 and 30.
                cmdText += i.ToString() + ", -10, 40)";
                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);

            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sourceInventory">
        /// 
        /// </param>
        /// <param name="targetInventory">
        /// 
        /// </param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            //worksheet (no fk to default table columns)
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            // Copies every worksheet_2G1 row of the source inventory under the target's id,
            // keeping ipcc_code, gas_id and data_type; record_id is left out so the database gives
            // the copies new keys, the same column AddRow reads back through @@Identity.
            cmdText = "INSERT INTO worksheet_2G1 (inventory_id, ipcc_code, gas_id, data_type, ";
            cmdText += "activity, activity_nk, activity_ef_value, activity_e_nk, ";
            cmdText += "sec_activity, sec_activity_nk, sec_activity_ef_value, sec_activity_e_nk, ";
            cmdText += "documentation) ";
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, data_type, ";
            cmdText += "activity, activity_nk, activity_ef_value, activity_e_nk, ";
            cmdText += "sec_activity, sec_activity_nk, sec_activity_ef_value, sec_activity_e_nk, ";
            cmdText += "documentation ";
            cmdText += "FROM worksheet_2G1 WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
                        
            //worksheet_remark
            cmdText = string.Empty;
            // Remarks are copied only for this worksheet and the three 2.G.1 sub-codes, so other
            // worksheets' remarks stay with their own copy routines.
            cmdText = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) ";
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", worksheet, ";
            cmdText += "ipcc_code, remark ";
            cmdText += "FROM worksheet_remark WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            cmdText += "worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipcc_code IN ('2.G.1.a', '2.G.1.b', '2.G.1.c')";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sourceInventory">
        /// 
        /// </param>
        /// <param name="targetInventory">
        /// 
        /// </param>
        protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            //uncertainty_ad
            cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
            // Filters by inventory and the three sub-codes only; the worksheet column is copied as
            // stored rather than used as a filter.
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, ";
            cmdText += "ad_u_lower, ad_u_upper ";
            cmdText += "FROM uncertainty_ad WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code IN ('2.G.1.a', '2.G.1.b', '2.G.1.c')";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
   
            
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sourceInventory">
        /// 
        /// </param>
        /// <param name="targetInventory">
        /// 
        /// </param>
        protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            //uncertainty_ef
            cmdText = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
            // Copies EF uncertainty for all gases of the three sub-codes in one statement,
            // whatever gases the source holds.
            cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, gas_id, ";
            cmdText += "ef_u_lower, ef_u_upper ";
            cmdText += "FROM uncertainty_ef WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code IN ('2.G.1.a', '2.G.1.b', '2.G.1.c')";
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
            
     
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipccDataTable">
        /// 
        /// </param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // remove all datarows of the datatable
            ipccDataTable.Clear();
            // remove all columns of the datatable
            ipccDataTable.Columns.Clear();

            // create the columns
            DataColumn dc = null;

            // A fresh row identifier and an emptied Parameters list keep repeated calls from
            // stacking entries; later code addresses Parameters by position, so the order of the
            // Add calls below matters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            //record_id
            dc = new DataColumn("record_id", Type.GetType("System.Int32"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            //gas_id
            dc = new DataColumn("gas_id", Type.GetType("System.Int16"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);

            // gas_id is part of the row identity and is labelled "Gas".
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>(dc, "Gas"));

            //data_type
            dc = new DataColumn("data_type", Type.GetType("System.Int32"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);

            // data_type, the legend id, is the second identity part, labelled with the EqType
            // text.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<RowLegend, int>(dc, EqType));

            
            // Filled from the row_legend join in FillWorksheetData; AddRow and ModifyRow never
            // write it back.
            dc = new DataColumn("description", Type.GetType("System.String"));
            dc.AllowDBNull = false;
            ipccDataTable.Columns.Add(dc);
            
            //activity
            dc = new DataColumn("activity", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // Parameters[0]: the activity column, paired with its notation-key column activity_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.ActivityLegend,
                ParameterType.ActivityData, "activity_nk"));

            //activity_nk
            dc = new DataColumn("activity_nk", Type.GetType("System.String"));
            dc.AllowDBNull = true;
            // New rows start with an empty string rather than DBNull, so AddRow and ModifyRow
            // write '' for an untouched key.
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);

            //activity_ef_value
            dc = new DataColumn("activity_ef_value", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // Parameters[1]: the emission factor for the activity, paired with activity_e_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.EmissionFactorLegend,
                ParameterType.EmissionFactor, "activity_e_nk"));

            // Works only because activity was added first and its factor second; moving either Add
            // call breaks this index link.
            Parameters[1].ParentParameter = Parameters[0];

            //activity_e_nk
            dc = new DataColumn("activity_e_nk", Type.GetType("System.String"));
            dc.AllowDBNull = true;
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);

            //sec_activity
            dc = new DataColumn("sec_activity", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            // Only 2.G.1.a gets the secondary pair as parameters, so Parameters holds four entries
            // for it and two for 2.G.1.b and 2.G.1.c; the columns exist for all three codes.
            if (ShrItems.IpccCategory.IpccCode == "2.G.1.a" )
            {
                Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.SecActivityLegend,
                ParameterType.ActivityData, "sec_activity_nk"));
            }


            //sec_activity_nk
            dc = new DataColumn("sec_activity_nk", Type.GetType("System.String"));
            dc.AllowDBNull = true;
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);

            //sec_activity_ef_value
            dc = new DataColumn("sec_activity_ef_value", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

            if (ShrItems.IpccCategory.IpccCode == "2.G.1.a")
            {
                Parameters.Add(new TimeseriesParameter<double?, int>(dc, this.SecEmissionFactorLegend,
                    ParameterType.EmissionFactor, "sec_activity_e_nk"));
                // Indices 2 and 3 exist only inside this branch, which is why the parent link for
                // the secondary factor is set here and not after the block.
                Parameters[3].ParentParameter = Parameters[2];

            }
            
            //sec_activity_e_nk
            dc = new DataColumn("sec_activity_e_nk", Type.GetType("System.String"));
            dc.AllowDBNull = true;
            dc.DefaultValue = "";
            ipccDataTable.Columns.Add(dc);
            
            //Documentation
            dc = new DataColumn("documentation", Type.GetType("System.String"));
            // Documentation is free text and may stay DBNull; AddRow and ModifyRow then write SQL
            // NULL.
            dc.AllowDBNull = true;
            ipccDataTable.Columns.Add(dc);

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipccDataTable">
        /// 
        /// </param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            string cmdText = string.Empty;
            // Reads the rows of the current inventory and category from ShrItems; the inner joins
            // drop any row whose data_type has no legend entry, and they supply the description
            // column shown in the grid.
            cmdText = string.Format(@"SELECT w.record_id, w.gas_id, w.data_type, rl.description,
                                           w.activity, w.activity_nk, w.activity_ef_value, w.activity_e_nk,
                                           w.sec_activity, w.sec_activity_nk, w.sec_activity_ef_value, w.sec_activity_e_nk,
                                           w.documentation 
                                      FROM (worksheet_2G1 w INNER JOIN row_legend_4_ws wsl ON w.data_type = wsl.ID) 
                                           INNER JOIN row_legend rl ON rl.ID = wsl.row_legend_id
                                     WHERE w.inventory_id = {0}
                                       AND w.ipcc_code = '{1}'", ShrItems.CurrentInventory.InventoryId.ToString(), ShrItems.IpccCategory.IpccCode);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;                    
            
            // Clearing first makes a reload replace the table's rows rather than add to them.
            ipccDataTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // Values are copied column by column, so DBNull from the reader stays DBNull in
                // the table.
                DataRow newRow = ipccDataTable.NewRow();

                newRow["record_id"] = data["record_id"];
                newRow["gas_id"] = data["gas_id"];
                newRow["data_type"] = data["data_type"];
                newRow["description"] = data["description"];
                newRow["activity"] = data["activity"];
                newRow["activity_nk"] = data["activity_nk"];
                newRow["activity_ef_value"] = data["activity_ef_value"];
                newRow["activity_e_nk"] = data["activity_e_nk"];
                newRow["sec_activity"] = data["sec_activity"];
                newRow["sec_activity_nk"] = data["sec_activity_nk"];
                newRow["sec_activity_ef_value"] = data["sec_activity_ef_value"];
                newRow["sec_activity_e_nk"] = data["sec_activity_e_nk"];
                newRow["documentation"] = data["documentation"];

                ipccDataTable.Rows.Add(newRow);
            });

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row">
        /// 
        /// </param>
        protected override void AddRow(DataRow row)
        {      
            string cmdText = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            // The column list fixes the order in which the values below must be appended.
            cmdText = "INSERT INTO worksheet_2G1 (inventory_id, ipcc_code, gas_id, data_type, ";
            cmdText += "activity, activity_nk, activity_ef_value, activity_e_nk, ";
            cmdText += "sec_activity, sec_activity_nk, sec_activity_ef_value, sec_activity_e_nk, documentation) VALUES (";
            // The inventory and category come from ShrItems, not from the row, which has no such
            // columns.
            cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
            cmdText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            cmdText += row["gas_id"] + ", " + row["data_type"] + ", ";

            // DBNull becomes the SQL literal NULL; other numbers are formatted culture-invariantly
            // so a locale with a comma decimal separator still yields a period.
            if (row["activity"] == DBNull.Value)
                cmdText += "NULL, ";
            else
                cmdText += Utilities.ToCultureInvariantString(row["activity"]) + ", ";

            // Key text is quoted with embedded apostrophes doubled by SqlText.
            cmdText += "'" + SqlText(row["activity_nk"]) + "', ";

            if (row["activity_ef_value"] == DBNull.Value)
                cmdText += "NULL, ";
            else
                cmdText += Utilities.ToCultureInvariantString(row["activity_ef_value"]) + ", ";

            cmdText += "'" + SqlText(row["activity_e_nk"]) + "', ";

            if (row["sec_activity"] == DBNull.Value)
                cmdText += "NULL, ";
            else
                cmdText += Utilities.ToCultureInvariantString(row["sec_activity"]) + ", ";


            cmdText += "'" + SqlText(row["sec_activity_nk"]) + "', ";



            if (row["sec_activity_ef_value"] == DBNull.Value)
                cmdText += "NULL, ";
            else
                cmdText += Utilities.ToCultureInvariantString(row["sec_activity_ef_value"]) + ", ";


            cmdText += "'" + SqlText(row["sec_activity_e_nk"]) + "', ";


            // Documentation has apostrophes swapped for backticks instead of doubled, so "it's" is
            // saved as "it`s".
            if (row["documentation"] == DBNull.Value)
                cmdText += "NULL)";
            else
                cmdText += "'" + row["documentation"].ToString().Replace("'", "`") + "')";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);

            //get identity value of the inserted row
            cmdText = "SELECT @@Identity";
            cmd.CommandText = cmdText;
            row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row">
        /// 
        /// </param>
        protected override void ModifyRow(DataRow row)
        {
            string cmdText = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            // Rewrites every editable column of the row; inventory_id and ipcc_code are left as
            // stored.
            cmdText = "UPDATE worksheet_2G1 SET ";
            cmdText += "gas_id = " +  row["gas_id"].ToString() + ", ";
            cmdText += "data_type = " +  row["data_type"].ToString() + ", ";

            // Same NULL-or-invariant-number rule as AddRow for each numeric column.
            if (row["activity"] == DBNull.Value)
                cmdText += "activity = NULL, ";
            else
                cmdText += "activity = " + Utilities.ToCultureInvariantString(row["activity"]) + ", ";

            cmdText += "activity_nk = '" + SqlText(row["activity_nk"]) + "', ";

            if (row["activity_ef_value"] == DBNull.Value)
                cmdText += "activity_ef_value = NULL, ";
            else
                cmdText += "activity_ef_value = " + Utilities.ToCultureInvariantString(row["activity_ef_value"]) + ", ";

            cmdText += "activity_e_nk = '" + SqlText(row["activity_e_nk"]) + "', ";
            
            if (row["sec_activity"] == DBNull.Value)
                cmdText += "sec_activity = NULL, ";
            else
                cmdText += "sec_activity = " + Utilities.ToCultureInvariantString(row["sec_activity"]) + ", ";

            cmdText += "sec_activity_nk = '" + SqlText(row["sec_activity_nk"]) + "', ";
            
            if (row["sec_activity_ef_value"] == DBNull.Value)
                cmdText += "sec_activity_ef_value = NULL, ";
            else
                cmdText += "sec_activity_ef_value = " + Utilities.ToCultureInvariantString(row["sec_activity_ef_value"]) + ", ";

            cmdText += "sec_activity_e_nk = '" + SqlText(row["sec_activity_e_nk"]) + "', ";
            
            // As in AddRow, apostrophes in documentation become backticks.
            if (row["documentation"] == DBNull.Value)
                cmdText += "documentation = NULL ";
            else
                cmdText += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";

            // The row is matched by its current record_id, set when AddRow inserted it or when
            // FillWorksheetData loaded it.
            cmdText += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = cmdText;

            CmdExecutor.executeNonQuery(cmd);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row">
        /// 
        /// </param>
        protected override void DeleteRow(DataRow row)
        {
            string cmdText = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();

            // A deleted DataRow throws when its current values are read, so the key is taken from
            // the Original version.
            cmdText = "DELETE FROM worksheet_2G1 WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);        
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="efTable">
        /// 
        /// </param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // remove all datarows of the datatable
            efTable.Clear();
            // remove all columns of the datatable
            efTable.Columns.Clear();

            // create the columns
            DataColumn dc = null;

            // Six columns matching the SELECT in fillEFTable, so that method can copy each reader
            // column by name.
            dc = new DataColumn("ipcc_code", Type.GetType("System.String"));
            dc.AllowDBNull = false;
            efTable.Columns.Add(dc);

            dc = new DataColumn("gas_id", Type.GetType("System.Int16"));
            dc.AllowDBNull = false;
            efTable.Columns.Add(dc);

            //this field isn't visible on datagrid
            dc = new DataColumn("data_type", Type.GetType("System.Int16"));
            dc.AllowDBNull = false;
            efTable.Columns.Add(dc);

            dc = new DataColumn("region", Type.GetType("System.String"));
            dc.AllowDBNull = false;
            efTable.Columns.Add(dc);

            // May be DBNull when the default table has no value for a row.
            dc = new DataColumn("ef_value", Type.GetType("System.Double"));
            dc.AllowDBNull = true;
            efTable.Columns.Add(dc);

            dc = new DataColumn("remark", Type.GetType("System.String"));
            dc.AllowDBNull = true;
            efTable.Columns.Add(dc);

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="efTable">
        /// 
        /// </param>
        /// <param name="param">
        /// 
        /// </param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            string cmdText = string.Empty;
            // Picks the default factors for one category and one gas from the parameters passed
            // in.
            cmdText = string.Format(@"SELECT ipcc_code, gas_id, data_type, region, ef_value, remark
                                      FROM default_ef_2G1
                                     WHERE ipcc_code = '{0}'
                                       AND gas_id = {1}", param.IpccCode, param.GasId);

            DbCommand cmd = CmdFactory.getDbCommand();
            cmd.CommandText = cmdText;

            // Cleared first so each call shows only the factors for the requested category and
            // gas.
            efTable.Clear();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                DataRow newRow = efTable.NewRow();

                newRow["ipcc_code"] = data["ipcc_code"];
                newRow["gas_id"] = data["gas_id"];
                newRow["data_type"] = data["data_type"];
                newRow["region"] = data["region"];
                newRow["ef_value"] = data["ef_value"];
                newRow["remark"] = data["remark"];

                efTable.Rows.Add(newRow);
            });
        }
        /// <returns>
        /// 
        /// </returns>
        /// <param name="inventoryYear">
        /// 
        /// </param>
        /// <param name="ipccCodeList">
        /// 
        /// </param>
        /// <param name="gasId">
        /// 
        /// </param>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            //compute emissions
            string cmdText = string.Empty;
            DbCommand cmd = CmdFactory.getDbCommand();
            
            
            
            cmdText = string.Empty;

            // Per row, emissions = activity × factor + secondary activity × secondary factor, with
            // NULL read as 0; for example 10 × 0.5 + 4 × 0.25 = 6. Rows of every inventory of the
            // given year are summed, grouped by code, both emission keys and unit, so one reader
            // row appears per distinct key combination.
            cmdText = string.Format(
                        @" SELECT SUM(IIF(IsNull(ws.activity), 0, ws.activity) * IIF(IsNull(ws.activity_ef_value), 0, ws.activity_ef_value) + 
                                                IIF(IsNull(ws.sec_activity), 0, ws.sec_activity) * IIF(IsNull(ws.sec_activity_ef_value), 0, ws.sec_activity_ef_value)) AS emissions,
                                            ws.ipcc_code, ws.activity_e_nk, ws.sec_activity_e_nk, '' AS e_nk, c.em_unit_id
                                       FROM ((worksheet_2G1 ws INNER JOIN inventory i ON ws.inventory_id = i.inventory_id) INNER JOIN ipcc_gas_ass c ON c.ipcc_code = ws.ipcc_code AND c.gas_id = ws.gas_id)
                                       WHERE i.year = {0} AND ws.ipcc_code IN ({1}) AND ws.gas_id = {2} AND c.worksheet = 'worksheet_2G1'
                                       GROUP BY ws.ipcc_code, ws.activity_e_nk, ws.sec_activity_e_nk, '', c.em_unit_id"
                            , inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId);

            // The ipcc_gas_ass join supplies em_unit_id and limits results to gases assigned to
            // this worksheet for the code.
            cmd.CommandText = cmdText;

            Emission em = null;
            string nk = string.Empty;
            double value = 0;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // A reader row without a code is skipped and adds nothing.
                if (rd["ipcc_code"] == DBNull.Value)
                    return;

                //special distinct for 2.G.1.a cos activity NK and sec_activity NK
                if ((string)rd["ipcc_code"] == "2.G.1.a")
                {   
                    string activity_nk = (rd["activity_e_nk"] == DBNull.Value) ? string.Empty : (string)rd["activity_e_nk"];
                    string sec_activity_nk = (rd["sec_activity_e_nk"] == DBNull.Value) ? string.Empty : (string)rd["sec_activity_e_nk"];
                    nk = (activity_nk == NotationKeyType.NE && sec_activity_nk == NotationKeyType.NE? NotationKeyType.NE : string.Empty);
                }
                else
                { //for other ipcc codes
                    // Other codes use the primary emission key alone.
                    nk = (rd["activity_e_nk"] == DBNull.Value) ? string.Empty : (string)rd["activity_e_nk"];
                }
                // A NULL sum counts as 0 so the row still contributes its key and unit.
                value = (rd["emissions"] == DBNull.Value) ? 0 : Convert.ToDouble(rd["emissions"]);
                // Each reader row is added into em through Emission's + operator, carrying that
                // row's unit id and key.
                em = em + new Emission(gasId, value, (int)(short)rd["em_unit_id"], nk);
            });

            // With no matching rows the result is a zero emission in Gg for the requested gas.
            return em == null ? new Emission(gasId, 0, "Gg") : em;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="row">
        /// 
        /// </param>
        /// <param name="year">
        /// 
        /// </param>
        /// <param name="ipccAggList">
        /// 
        /// </param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            string fieldName;
            bool showCO2Equivalent;
            Gas gas;

            // This list leaves out gas_hfc, which the seeding lists include, so no HFC amount is
            // added by this method.
            List<short> glist = new List<short>();
            glist.Add(Convert.ToInt16(Gas.gas_ALLGASESGROUP));
            glist.Add(Convert.ToInt16(Gas.gas_CF4));
            glist.Add(Convert.ToInt16(Gas.gas_C2F6));
            glist.Add(Convert.ToInt16(Gas.gas_C3F8));
            glist.Add(Convert.ToInt16(Gas.gas_C4F10));
            glist.Add(Convert.ToInt16(Gas.gas_c_c4F8));
            glist.Add(Convert.ToInt16(Gas.gas_C5F12));
            glist.Add(Convert.ToInt16(Gas.gas_C6F14));
            
            foreach (short i in glist)
            {
                // Both values are reset per gas, so a choice made for one gas never carries into
                // the next.
                fieldName = "";
                showCO2Equivalent = true;
                gas = Managers.MngGas.GetItem(i);
                // The gas group picks the report column: under the 1996 mapping CF4 and C2F6 get
                // their own columns in Gg and other PFCs go to em_pfc_other, otherwise all PFCs go
                // to em_pfc; SF6 goes to em_sf6, in CO2 equivalent only outside the 1996 mapping.
                // Any other group leaves the name empty.
                switch (gas.GroupId)
                {
                    case Gas.groupPFC:
                        if (ipccAggList.Is96Mapping)
                        {
                            switch (gas.Id)
                            {
                                case Gas.gas_CF4:
                                    fieldName = "em_pfc_cf4";
                                    showCO2Equivalent = false;
                                    break;
                                case Gas.gas_C2F6:
                                    fieldName = "em_pfc_c2f6";
                                    showCO2Equivalent = false;
                                    break;
                                default:
                                    fieldName = "em_pfc_other";
                                    break;
                            }
                        }
                        else
                            fieldName = "em_pfc";
                        break;
                    case Gas.groupSF6:
                        fieldName = "em_sf6";
                        showCO2Equivalent = !ipccAggList.Is96Mapping;
                        break;
                    default:
                        fieldName = "";
                        break;
                }
                // A table's columns always have non-empty names, so an empty fieldName fails this
                // check and the gas is skipped; so is any column the report table lacks.
                if (row.Table.Columns.Contains(fieldName))
                {
                    if (showCO2Equivalent)
                    {
                        // A gas with a GWP under the current type is added in Gg CO2 equivalent;
                        // without one, its Gg amount goes to em_ohg2 outside the 1996 mapping and
                        // is dropped under it.
                        if (ShrItems.GwpType.HasGwpValue(gas.Id))
                            row[fieldName] = (double)row[fieldName] + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGgCO2Equivalent(gas.Id).Value;
                        else
                        {
                            if (!ipccAggList.Is96Mapping)
                                row["em_ohg2"] = (double)row["em_ohg2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                        }
                    }
                    else
                        row[fieldName] = (double)row[fieldName] + ComputeEmissions(year, ipccAggList.IpccCodeList, gas.Id).ToGg().Value;
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="inventoryYear">
        /// 
        /// </param>
        /// <param name="ipccCode">
        /// 
        /// </param>
        /// <returns>
        /// 
        /// </returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            //prepare and execute sql command
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            // The first query lists primary activities, labelled with a fixed English prefix plus
            // the legend description; rows from all inventories of the given year for the code are
            // included.
            string cmdText = "SELECT ('Total SF6 Consumption by Equipment Manufacturers - ' + dt.description) AS description, ";
            cmdText += "ws.activity AS activity, ";
            // The aliases give both queries the same column names, so one Activity constructor
            // reads rows from either.
            cmdText += "ipccws.activity_unit_id, ws.activity_nk AS a_nk ";
            cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i, ";
            cmdText += "row_legend_4_ws wsl, row_legend dt ";
            cmdText += "WHERE ";
            cmdText += "wsl.ID = ws.data_type AND dt.ID = wsl.row_legend_id AND ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            // Primary rows are appended first; the secondary rows from the next query follow them
            // in the same list.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });
            // The secondary query uses the same activity unit from ipcc_worksheet_ass and runs for
            // every code, not only 2.G.1.a.
            cmdText = "SELECT ('Total Nameplate Capacity of New Equipment Filled on Site - ' + dt.description) AS description, ";
            cmdText += "ws.sec_activity AS activity, ";
            cmdText += "ipccws.activity_unit_id, ws.sec_activity_nk AS a_nk ";
            cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i, ";
            cmdText += "row_legend_4_ws wsl, row_legend dt ";
            cmdText += "WHERE ";
            cmdText += "wsl.ID = ws.data_type AND dt.ID = wsl.row_legend_id AND ";
            cmdText += "ws.inventory_id = i.inventory_id AND ";
            cmdText += "i.year = " + inventoryYear.ToString() + " AND ";
            cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                actList.Add(new Activity(data));
            });

            return actList;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="rows">
        /// 
        /// </param>
        /// <param name="yearBase">
        /// 
        /// </param>
        /// <param name="yearT">
        /// 
        /// </param>
        /// <param name="ipccCode">
        /// 
        /// </param>
        /// <param name="newRow">
        /// 
        /// </param>
        private void fillRow(DataRowCollection rows, short yearBase, short yearT, string ipccCode, dlgNewRow newRow)
        {
            //prepare and execute sql command
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            // Totals CO2-equivalent emissions per code, gas and year, both activity pairs summed
            // as in ComputeEmissions and scaled by unit_factor and gwp_value. Only the base year
            // and year T are read, and the ORDER BY makes all years of one gas arrive together.
            cmdText = string.Format(@"SELECT i.[year], cq.ipcc_code, cq.ipcc_name, cq.ipcc_ord, cq.gas_id, cq.formulae, cq.unit_factor, cq.gwp_value, 
                                           SUM(IIF(IsNull(ws.activity), 0, ws.activity) * IIF(IsNull(ws.activity_ef_value), 0, ws.activity_ef_value) 
                                               + IIF(IsNull(ws.sec_activity), 0, ws.sec_activity) * IIF(IsNull(ws.sec_activity_ef_value), 0, ws.sec_activity_ef_value)) 
                                           * cq.unit_factor * cq.gwp_value AS CO2EqEm
                                    FROM ((worksheet_2G1 ws 
                                               INNER JOIN convert_query cq ON ws.ipcc_code = cq.ipcc_code AND ws.gas_id = cq.gas_id) 
                                               INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
                                    WHERE (cq.ipcc_code = '{0}') AND (cq.gwp_type_id = {1}) AND (i.[year] IN ({2}))
                                    GROUP BY cq.ipcc_code, cq.ipcc_name, cq.ipcc_ord, cq.gas_id, cq.formulae, cq.unit_factor, cq.gwp_value, i.[year]
                                    ORDER BY cq.ipcc_code, cq.gas_id, i.[year]", ipccCode, ShrItems.GwpType.GwpTypeId,
                                                                                 string.Format("{0}, {1}", yearT, yearBase));
            cmd.CommandText = cmdText;

            // dr holds the output row of the gas being read; gasId starts at -1, which no gas_id
            // read here is expected to match, so the first reader row always opens a row.
            DataRow dr = null;
            short gasId = -1;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // A change of gas opens a new row from the caller's factory, so gas 61 with both
                // years fills one row with em_base_year and em_year_t.
                if (gasId != Convert.ToInt16(data["gas_id"]))
                {
                    gasId = Convert.ToInt16(data["gas_id"]);
                    dr = newRow();
                    rows.Add(dr);
                    dr["category"] = data["ipcc_code"] + " - " + data["ipcc_name"];
                    dr["gas_id"] = data["gas_id"];
                    dr["gas"] = data["formulae"];
                    dr["ipcc_code"] = data["ipcc_code"];
                    dr["worksheet"] = WorksheetName;
                }
                // If the base year equals year T, the value is stored as the base-year figure
                // only.
                if (Convert.ToInt16(data["year"]) == yearBase)
                    dr["em_base_year"] = data["CO2EqEm"];
                else
                    dr["em_year_t"] = data["CO2EqEm"];
            });
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="uaDataTable">
        /// 
        /// </param>
        /// <param name="yearBase">
        /// 
        /// </param>
        /// <param name="yearT">
        /// 
        /// </param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlRootElement">
        /// 
        /// </param>
        /// <param name="ipccCode">
        /// 
        /// </param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            // The XML Schema instance namespace, used for the nil attribute that marks missing
            // values.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            // Exports the rows of the current inventory for one code; documentation and the four
            // key columns come out alongside the numbers.
            string cmdText = "SELECT gas_id, data_type, activity, activity_ef_value, activity_nk, activity_e_nk, ";
            cmdText += "sec_activity, sec_activity_ef_value, sec_activity_nk, sec_activity_e_nk, documentation ";
            cmdText += "FROM worksheet_2G1 WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = cmdText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Each database row becomes a record element wrapping one worksheet2G1 element,
                // appended to the root in reader order.
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2G1");

                // The code comes from the argument rather than the reader, matching the WHERE
                // filter.
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("dataType");
                xmlDataElement.InnerText = rd["data_type"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                // A NULL number is written as an empty element with nil="true" in the
                // schema-instance namespace, which SaveXmlRecord turns back into SQL NULL.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activity");
                if (rd["activity"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adEmissionFactor");
                if (rd["activity_ef_value"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["activity_ef_value"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                // Key columns are written with ToString, so a DBNull key becomes an empty element
                // rather than a nil one.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["activity_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["activity_e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                // The child order written here is the order SaveXmlRecord reads with forward-only
                // ReadToFollowing calls; reordering elements on either side breaks the import.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("secActivity");
                if (rd["sec_activity"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sec_activity"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("secAdEmissionFactor");
                if (rd["sec_activity_ef_value"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sec_activity_ef_value"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("secAdNotationKey");
                xmlDataElement.InnerText = rd["sec_activity_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("secEmNotationKey");
                xmlDataElement.InnerText = rd["sec_activity_e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                // Documentation is cast to string, so a non-null value must be text.
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="xmlRecord">
        /// 
        /// </param>
        /// <param name="ipccList">
        /// 
        /// </param>
        /// <param name="handleIpccCode">
        /// 
        /// </param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            //prepare and execute sql command
            DbCommand cmd = CmdFactory.getDbCommand();

            // The reader moves forward only, so each field below is found by advancing to the next
            // element of that name.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for codes outside the requested list are skipped before anything is written;
            // the callback is told of each accepted code before its insert.
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // The code is quoted with apostrophes doubled for use in the VALUES list.
            ipccCode = "'" + SqlText(ipccCode) + "'";

            xmlRecord.ReadToFollowing("gasId");
            // SqlNumber turns unparseable text into the literal NULL, so a gas id of "abc" becomes
            // NULL in the statement.
            string gasId = SqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("dataType");
            string dataType = SqlNumber(xmlRecord.ReadString());

            //activity
            xmlRecord.ReadToFollowing("activity");
            string activity;
            // The nil attribute is read while positioned on the element, before its text; a nil
            // element becomes NULL without its content being read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") activity = "NULL";
            else activity = SqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adEmissionFactor");
            string adEmissionFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") adEmissionFactor = "NULL";
            else adEmissionFactor = SqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("adNotationKey");
            // Key text is quoted with apostrophes doubled; an empty element gives ''.
            string adNotationKey = "'" + SqlText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + SqlText(xmlRecord.ReadString()) + "'";

            //sec_activity
            xmlRecord.ReadToFollowing("secActivity");
            string secActivity;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") secActivity = "NULL";
            else secActivity = SqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("secAdEmissionFactor");
            string secAdEmissionFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") secAdEmissionFactor = "NULL";
            else secAdEmissionFactor = SqlNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("secAdNotationKey");
            string secAdNotationKey = "'" + SqlText(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("secEmNotationKey");
            string secEmNotationKey = "'" + SqlText(xmlRecord.ReadString()) + "'";

            
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // Unlike AddRow, imported documentation keeps its apostrophes, doubled for SQL rather
            // than turned into backticks.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") documentation = "NULL";
            else documentation = "'" + SqlText(xmlRecord.ReadString()) + "'";

            string cmdText;
            // This column order puts each factor before its key, unlike AddRow; the values
            // appended below follow this list.
            cmdText = "INSERT INTO worksheet_2G1 (inventory_id, ipcc_code, gas_id, data_type, activity, activity_ef_value, activity_nk, activity_e_nk, ";
            cmdText += "sec_activity, sec_activity_ef_value, sec_activity_nk, sec_activity_e_nk, documentation) VALUES (";
            // Imported rows go under the current inventory, whatever inventory the file came from.
            cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
            cmdText += ipccCode + ", " +
                       gasId + ", " +
                       dataType + ", " +
                       activity + ", " +
                       adEmissionFactor + ", " +
                       adNotationKey + ", " +
                       emNotationKey + ", ";

            cmdText +=  secActivity + ", " +
                        secAdEmissionFactor + ", " +
                        secAdNotationKey + ", " +
                        secEmNotationKey + ", ";

            cmdText += documentation + ")";

            cmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        private static string SqlText(object value)
        {
            // Formats with the invariant culture and doubles apostrophes, so "it's" becomes
            // "it''s"; null and DBNull both give an empty string, so the key columns receive ''
            // rather than NULL.
            return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''");
        }

        private static string SqlNumber(string value)
        {
            double number;
            // NumberStyles.Float accepts a sign, decimal point, exponent and surrounding spaces
            // but no thousands separator: "1e3" gives "1000", while "1,5" and an empty string give
            // NULL. The "R" format keeps the parsed double exact when written back.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }


        #region localization

        // Worksheet 2 - 2G.1 

        // MISC_no. 71
        // Reference Gas Data

        // MISC_no. 157 (header) ==> translated at where it's used
        // Category 

        // MISC_no. 158
        // General Data
         
        // MISC_no. 159
        // Notation Key
         
        // MISC_no. 160
        // Emission Unit
         
        // MISC_no. 161
        // Activity Unit

        // MISC_no. 162
        // Emission Factor

        // MISC_no. 422
        // Equipment Types

        // MISC_no. 423
        // Si Semiconductor Manufacturing. Total SF6 Consumption

        // MISC_no. 424
        // LCD panel. Total SF6 Consumption

        // MISC_no. 425
        // Power Transmission and Distribution Equipment. Total SF6 Consumption

        // MISC_no. 426 
        // Si Semiconductor Manufacturing. Mean Use Factor
        
        // MISC_no. 427 
        // LCD panel. Mean Use Factor
        
        // MISC_no. 428 
        // Power Transmission and Distribution Equipment. Mean Use Factor
        
        // MISC_no. 429
        // Total Nameplate Capacity of New Equipment Filled on Site
        
        // MISC_no. 430
        // Mean Use Factor

        private string EqType// equipment type
        {
            get
            {
                // Label for the data_type identity column, taken from the text table by getText.
                return getText(422);
            }
        }

        private string ActivityLegend
        {
            get
            {
                // The default label shares the 2.G.1.a section, so an unknown category still gets
                // the semiconductor wording; the label follows whichever category is current when
                // InitializeIpccDataTable runs.
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    default:
                    case "2.G.1.a": // Si Semiconductor Manufacturing
                        return string.Format("{0} ({1})", getText(423), getText(158));
                    case "2.G.1.b": // LCD panel
                        return string.Format("{0} ({1})", getText(424), getText(158));
                    case "2.G.1.c": // Power Transmission and Distribution Equipment
                        return string.Format("{0} ({1})", getText(425), getText(158));


                }

            }
        }


        private string SecActivityLegend
        {
            get
            {
                // One label for all categories, since only 2.G.1.a builds a parameter from it.
                return string.Format("{0} ({1})", getText(429), getText(158));

            }
        }

        private string EmissionFactorLegend
        {
            get
            {
                // Unlike ActivityLegend this switch has no default, so an unknown category falls
                // through to the fraction label below.
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    case "2.G.1.a": // Si Semiconductor Manufacturing
                        return string.Format("{0} ({1})", getText(426), getText(162));
                    case "2.G.1.b": // LCD panel
                        return string.Format("{0} ({1})", getText(427), getText(162));
                    case "2.G.1.c": // Power Transmission and Distribution Equipment
                        return string.Format("{0} ({1})", getText(428), getText(162));
                }

                return getText(426) + " (fraction)";
            }
        }

        private string SecEmissionFactorLegend
        {
            get
            {
                // Used only in the 2.G.1.a branch of InitializeIpccDataTable, for the secondary
                // factor.
                return getText(430) + " (fraction)";

            }
        }


        #endregion

        /// <summary>
        /// Factory that fillRow calls to create each output row, so the caller decides which table
        /// the rows belong to.
        /// </summary>
        private delegate DataRow dlgNewRow();

    }
}
