/*
 * Builds a one-column report of CO2 amounts that are captured, imported, exported, injected and
 * leaked for the current inventory, and writes user edits back to the database. FillData first
 * reads the report's documentation text. It then loads A, B and C from the ebt_1C record and D and
 * E1–E3 from worksheet_1C, and derives E4, F, G and the discrepancy F – G from those values.
 * Initialize must run first so the columns exist. SaveChanges writes an edited A, B or C row back
 * to ebt_1C by row index, and SaveDocumentation updates or inserts the documentation text. The
 * report id and the shared current inventory select every row read or written.
 */
using System;
using System.Data;
using System.Data.OleDb;

namespace PRILANIX
{
    /// <summary>
    /// DataTable whose rows are the report lines, each with a category label and one CO2 value;
    /// only A, B and C also carry the ebt_1C record_id they were read from.
    /// </summary>
    class EnergyBackgroundTable3 : System.Data.DataTable
    {
        /// <summary>
        /// Report key used with the current inventory id to find and store the documentation text;
        /// it is -1 from the parameterless constructor until ReportId is set.
        /// </summary>
        private short report_id;
        /// <summary>
        /// Text loaded by FillData and written by SaveDocumentation.
        /// </summary>
        private string documentation;

        /// <summary>
        /// Shared singleton whose current inventory id scopes every query and update here.
        /// </summary>
        private SharedItems ShrItems { get; set; }

        public EnergyBackgroundTable3()
        {
            ShrItems = SharedItems.Instance;
            report_id = -1;
            documentation = "";
        }

        public EnergyBackgroundTable3(short report_id)
        {
            ShrItems = SharedItems.Instance;
            this.report_id = report_id;
            documentation = "";
        }

        public short ReportId
        {
            get { return report_id; }
            set { report_id = value; }
        }

        public string Documentation
        {
            get { return documentation; }
            // Single quotes are swapped for backticks on every assignment, and a null assignment
            // throws on the Replace call.
            set { this.documentation = value.Replace("'", "`"); }
        }

        /// <summary>
        /// Resets rows and columns and defines the three columns that FillData fills; it must run
        /// before FillData or SaveChanges touch those column names.
        /// </summary>
        public void Initialize()
        {
            Clear();
            Columns.Clear();

            DataColumn workCol = null;

            //Adding columns 

            workCol = new System.Data.DataColumn("record_id", System.Type.GetType("System.Int32"));
            // record_id allows null because the rows from D onwards are not tied to an ebt_1C
            // record.
            workCol.AllowDBNull = true;
            workCol.ReadOnly = true;
            Columns.Add(workCol);

            workCol = new System.Data.DataColumn("category", System.Type.GetType("System.String"));
            workCol.AllowDBNull = false;
            workCol.ReadOnly = true;
            workCol.Caption = "Category (1)";
            Columns.Add(workCol);

            // co2_emissions is the only column left writable and nullable; a DBNull cell means the
            // value, or one of the inputs it is derived from, is missing.
            workCol = new System.Data.DataColumn("co2_emissions", System.Type.GetType("System.Double"));
            workCol.AllowDBNull = true;
            workCol.Caption = "CO2 (Gg)";
            Columns.Add(workCol);

        }

        /// <summary>
        /// Rebuilds all rows in a fixed order: A, B and C only when ebt_1C has a record for the
        /// inventory, then D, E1, E2, E3, E4, F, G and the discrepancy. Each source value is also
        /// kept in a local so that the derived rows can be computed from it.
        /// </summary>
        public void FillData()
        {
            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader aReader = null;
            string sCommand;

            // Each input starts as DBNull so that a missing source can be told apart from a zero
            // when the totals below are built.
            object captured_ene = System.DBNull.Value;
            object import_ene = System.DBNull.Value;
            object export = System.DBNull.Value;
            object injected_ene = System.DBNull.Value;
            object leakage_1c1 = System.DBNull.Value;
            object leakage_1c2a = System.DBNull.Value;
            object leakage_1c2b = System.DBNull.Value;
            object leakage = System.DBNull.Value;
            object capture_import = System.DBNull.Value;
            object injection_leakage = System.DBNull.Value;

            // The energy worksheet supplies part of A; when the cast yields null, A comes from
            // getIppuCO2Captured alone.
            ws1A workSheetEnergy = WSManager.CreateWSByName("worksheet_1A") as ws1A;

            try
            {
                //Reading documentation from DB
                sCommand = "SELECT documentation FROM ebt_documentation WHERE ";
                sCommand = sCommand + "report_id = " + report_id.ToString() + " AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                object val = aCommand.ExecuteScalar();
                // ExecuteScalar gives null when no documentation row exists and DBNull when the
                // column is empty; both cases leave the text empty.
                if (val != null && val != System.DBNull.Value)
                {
                    documentation = (string)val;
                }
                else
                {
                    documentation = "";
                }
                //We need to compute total amount of captured
                //, totat amount of impot, total amount of export 

                sCommand = "SELECT record_id, captured, import, export FROM ebt_1C WHERE ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;

                aReader = aCommand.ExecuteReader();
                Rows.Clear();
                DataRow workRow = null;
                // Only the first ebt_1C record for the inventory is read. When there is none, A to
                // C are absent and the rows shift, so D becomes row 0.
                if (aReader.Read())
                {
                    //Total amount of captured
                    workRow = this.NewRow();
                    workRow["record_id"] = aReader["record_id"];
                    workRow["category"] = "Total amount captured for storage (A)";
                    if (workSheetEnergy != null)
                        captured_ene = workSheetEnergy.GetTotalCO2Captured(ShrItems.CurrentInventory);

                    // A is the worksheet total plus getIppuCO2Captured; for example 8 from the
                    // worksheet and 2 from the helper give 10. Because the helper returns a
                    // double, A is never DBNull once this branch runs.
                    if (captured_ene == System.DBNull.Value)
                        captured_ene = getIppuCO2Captured();
                    else
                        captured_ene = (double)captured_ene + this.getIppuCO2Captured();
                    workRow["co2_emissions"] = captured_ene;
                    Rows.Add(workRow);

                    //Totat amount of import
                    workRow = this.NewRow();
                    workRow["record_id"] = aReader["record_id"];
                    workRow["category"] = "Total amount of import for storage (B)";
                    workRow["co2_emissions"] = aReader["import"];
                    // B and C are shown as stored and are also kept in locals for F and G.
                    import_ene = aReader["import"];
                    Rows.Add(workRow);

                    //Total amount of export
                    workRow = this.NewRow();
                    workRow["record_id"] = aReader["record_id"];
                    workRow["category"] = "Total amount of export for storage (C)";
                    workRow["co2_emissions"] = aReader["export"];
                    export = aReader["export"];
                    Rows.Add(workRow);
                }
                aReader.Close();

                //Total amount of CO2 injected at storage sites
                workRow = this.NewRow();
                // D is the injected column of the 1.C.2.a row in worksheet_1C.
                workRow["category"] = "Total amount of CO2 injected at storage sites (D)";
                sCommand = "SELECT injected FROM worksheet_1C WHERE ";
                sCommand = sCommand + "ipcc_code = '1.C.2.a' AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                workRow["co2_emissions"] = aCommand.ExecuteScalar();
                // The value is read back from the row, so the later checks test the cell as it is
                // stored.
                injected_ene = workRow["co2_emissions"];
                Rows.Add(workRow);

                //Total amount of leakage during transport
                workRow = this.NewRow();
                workRow["category"] = "   Total amount of leakage during transport (E1) category 1C1";
                // E1 sums fugitive amounts over the three 1.C.1 codes; an SQL SUM over no rows
                // returns NULL.
                sCommand = "SELECT SUM(fugitive) FROM worksheet_1C WHERE ";
                sCommand = sCommand + "ipcc_code IN ('1.C.1.a', '1.C.1.b', '1.C.1.c') AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                workRow["co2_emissions"] = aCommand.ExecuteScalar();
                leakage_1c1 = workRow["co2_emissions"];
                Rows.Add(workRow);

                //Total amount of leakage during injection
                workRow = this.NewRow();
                workRow["category"] = "   Total amount of leakage during injection (E2) category 1C2a";
                sCommand = "SELECT fugitive FROM worksheet_1C WHERE ";
                sCommand = sCommand + "ipcc_code = '1.C.2.a' AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                workRow["co2_emissions"] = aCommand.ExecuteScalar();
                leakage_1c2a = workRow["co2_emissions"];
                Rows.Add(workRow);

                //Total amount of leakage from storage sites
                workRow = this.NewRow();
                workRow["category"] = "   Total amount of leakage from storage sites (E3) category 1C2b";
                sCommand = "SELECT fugitive FROM worksheet_1C WHERE ";
                sCommand = sCommand + "ipcc_code = '1.C.2.b' AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                workRow["co2_emissions"] = aCommand.ExecuteScalar();
                leakage_1c2b = workRow["co2_emissions"];
                Rows.Add(workRow);

                //Total leakage
                workRow = this.NewRow();
                workRow["category"] = "Total leakage (E4 = E1 + E2 + E3)";
                // E4 needs all three parts. For example 2 + 0.5 + 0.25 gives 2.75, while one
                // missing part leaves the cell DBNull and so also empties G and the discrepancy.
                if (leakage_1c1 != System.DBNull.Value && leakage_1c2a != System.DBNull.Value && leakage_1c2b != System.DBNull.Value)
                {
                    leakage = (double)leakage_1c1 + (double)leakage_1c2a + (double)leakage_1c2b;
                    workRow["co2_emissions"] = leakage;
                }
                Rows.Add(workRow);

                //Capture + imports
                workRow = this.NewRow();
                workRow["category"] = "Capture + imports (F = A + B)";
                // F = A + B, for example 10 + 3 = 13. Without an ebt_1C record both inputs are
                // still DBNull, so F stays empty.
                if (captured_ene != System.DBNull.Value && import_ene != System.DBNull.Value)
                {
                    capture_import = (double)captured_ene + (double)import_ene;
                    workRow["co2_emissions"] = capture_import;
                }
                Rows.Add(workRow);

                //Injection + leakage + exports
                workRow = this.NewRow();
                workRow["category"] = "Injection + leakage + exports (G = D + E4 + C)";
                // G = D + E4 + C, for example 9 + 2.75 + 1 = 12.75.
                if (injected_ene != System.DBNull.Value && leakage != System.DBNull.Value && export != System.DBNull.Value)
                {
                    injection_leakage = (double)injected_ene + (double)leakage + (double)export;
                    workRow["co2_emissions"] = injection_leakage;
                }
                Rows.Add(workRow);

                //Discrepancy
                workRow = this.NewRow();
                workRow["category"] = "Discrepancy (F – G)";
                // With F = 13 and G = 12.75 the discrepancy is 0.25; if either side is missing it
                // stays DBNull.
                if (capture_import != System.DBNull.Value && injection_leakage != System.DBNull.Value)
                {
                    workRow["co2_emissions"] = (double)capture_import - (double)injection_leakage;
                }
                Rows.Add(workRow);

                // Marks the freshly built rows as unchanged, so that later edits are the only
                // pending changes.
                this.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Closes a reader left open by a failing query before the error is rethrown.
                if (aReader != null && !aReader.IsClosed)
                    aReader.Close();

                throw ex;
            }
        }

        /// <summary>
        /// Sums captured amounts from worksheet_reduction for the current inventory with gas_id 1,
        /// and passes 0 as the default to Convert2DoubleOrDefault.
        /// </summary>
        private double getIppuCO2Captured()
        {
            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);

            string sCommand = string.Empty;
            sCommand = "SELECT SUM(captured) FROM worksheet_reduction WHERE ";
            sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sCommand = sCommand + "gas_id = 1";

            aCommand.CommandText = sCommand;
            return Utilities.Convert2DoubleOrDefault(aCommand.ExecuteScalar(),0);
        }

        /// <summary>
        /// Stores the documentation text for this report and inventory: it tries an UPDATE first
        /// and inserts a new row when no row was affected.
        /// </summary>
        public void SaveDocumentation()
        {
            string sCommand;

            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                sCommand = "UPDATE ebt_documentation ";
                sCommand = sCommand + "SET documentation = ? ";
                sCommand = sCommand + "WHERE ";
                sCommand = sCommand + "report_id = " + report_id.ToString() + " AND ";
                sCommand = sCommand + "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                aCommand.CommandText = sCommand;
                // OleDb binds parameters by position, so this value fills the single ?
                // placeholder; it stays on the command and is reused by the INSERT below.
                aCommand.Parameters.AddWithValue("documentation", documentation);
                if (aCommand.ExecuteNonQuery() == 0)
                {
                    sCommand = "INSERT INTO ebt_documentation (report_id, inventory_id, documentation) VALUES (";
                    sCommand = sCommand + report_id.ToString() + ", " + ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                    sCommand = sCommand + "?)";
                    aCommand.CommandText = sCommand;
                    aCommand.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes one edited A, B or C value back to ebt_1C. Row index 0, 1 and 2 map to captured,
        /// import and export, and any other index returns without writing.
        /// </summary>
        public void SaveChanges(int rowIndex)
        {
            OleDbCommand aCommand = new OleDbCommand("", DatabaseManager.Instance.Connection);
            string sCommand, sc_column;

            int iColumIndex = rowIndex;

            switch (iColumIndex)
            {
                case 0:
                    sc_column = "captured";
                    break;
                case 1:
                    sc_column = "import";
                    break;
                case 2:
                    sc_column = "export";
                    break;
                default:
                    return;
            }

            // Rows without an ebt_1C record id are not A, B or C and are ignored.
            if (Rows[rowIndex]["record_id"] == System.DBNull.Value)
                return;

            try
            {
                sCommand = "UPDATE ebt_1C SET ";
                // A cleared cell is stored as NULL; otherwise the number goes through
                // ToCultureInvariantString. For row A, the whole shown total goes to captured,
                // including the part from getIppuCO2Captured.
                if (Rows[rowIndex]["co2_emissions"] == System.DBNull.Value)
                {
                    sCommand = sCommand + sc_column + " = NULL ";
                }
                else
                {
                    sCommand = sCommand + sc_column + " = " + Utilities.ToCultureInvariantString(Rows[rowIndex]["co2_emissions"]) + " ";
                }
                sCommand = sCommand + "WHERE record_id = " + Rows[rowIndex]["record_id"].ToString();

                aCommand.CommandText = sCommand;
                aCommand.ExecuteNonQuery();
                // Accepts all pending changes in the table, not only those of the saved row.
                this.AcceptChanges();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
