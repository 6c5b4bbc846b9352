/*
 * Builds an editable land-use change matrix as a DataTable, with one Double column per initial
 * land type or custom subtype and one row per final land type. The data comes from either the
 * annual area change table or the inventory year's area entries for the current country. FillData
 * rebuilds the schema and rows from scratch on each call, appends two tagged summary rows, then
 * calls ComputeSummaries. Its three steps must run in order: row totals into sum_final, column
 * totals into the "sumInitial" row, then final minus initial into the "netChange" row. The tag
 * column separates matrix rows (empty tag) from summary rows in every summing loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;
using System.Data.Common;
using MimeVex.Common.Comparers;

namespace PRILANIX
{
    /// <summary>
    /// Land-use change matrix: areas moved from initial to final land types,
    /// with initial area, final area and net change summaries.
    /// </summary>
    public class AFOLUMatrixDataTable : DataTable
    {
        // Database command global objects
        private ICommandFactory CmdFactory;
        private CommandExecutor CmdExecutor;
        private SharedItems ShrItems;

        public AFOLUMatrixDataTable()
            : base()
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            ShrItems = SharedItems.Instance;
        }

        /// <summary>
        /// Builds the matrix schema and loads the area data.
        /// </summary>
        /// <param name="annual">true to load annual area changes, false to load area entries of the inventory year</param>
        /// <returns>this table</returns>
        public AFOLUMatrixDataTable FillData(bool annual)
        {
            // The command comes from the factory, so its provider type is whatever DatabaseManager
            // is configured with; its single unnamed parameter is added after the text is built.
            DbCommand command = CmdFactory.getDbCommand();  // Create command (whatever type is set)

            // Both rows and columns are dropped, so the schema, which depends on the current land
            // type list, is rebuilt on every call.
            this.Clear();
            this.Columns.Clear();

            DataColumn col = null;

            // Create table schema
            string colKey = "";

            // The four identifying columns are read-only and hold the final land type of each row;
            // land_type_custom_id stays DBNull for a land type without subtypes, which the reader
            // callback and ComputeNetChange rely on.
            col = new DataColumn("land_type_id", System.Type.GetType("System.Int32"));
            col.ReadOnly = true;
            this.Columns.Add(col);

            col = new DataColumn("land_type_custom_id", System.Type.GetType("System.Int32"));
            col.ReadOnly = true;
            col.AllowDBNull = true;
            col.DefaultValue = DBNull.Value;
            this.Columns.Add(col);

            col = new DataColumn("land_type", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            this.Columns.Add(col);

            col = new DataColumn("land_type_custom", System.Type.GetType("System.String"));
            col.ReadOnly = true;
            this.Columns.Add(col);

            // Create columns for each unique combination + and ext. prop
            Managers.MngLandType.LoopAndExecute(delegate(LandType lt)
            {
                // Sorting a copy leaves lt.ListCustomLandType in its own order; each column key is
                // landTypeId_customId, e.g. land type 3 with subtype 7 gives "3_7", the same
                // format the reader callback builds from the initial ids.
                List<ICustomLandType> lcc = new List<ICustomLandType>(lt.ListCustomLandType);
                lcc.Sort(new MimeVex.Common.Comparers.CustomLandTypeComparer());
                foreach (ICustomLandType ct in lcc)
                {
                    colKey = lt.Id.ToString() + "_" + ct.Id.ToString();
                    col = new DataColumn(colKey, System.Type.GetType("System.Double"));
                    col.Caption = ct.LandTypeCommonData.CustomName;
                    // Every matrix column carries the CustomLandType extended property (null for
                    // the N/A column), and the presence of that key is how the summary methods
                    // tell matrix columns from the others.
                    col.ExtendedProperties.Add("LandType", lt);
                    col.ExtendedProperties.Add("CustomLandType", ct);
                    Columns.Add(col);
                }

                // If no subclassifications were added then add value as N/A
                if (lt.ListCustomLandType.Count == 0)
                {
                    // A land type without subtypes gets one column keyed with a literal "null",
                    // e.g. "4_null", matching the key built when land_type_custom_id_initial is
                    // DBNull.
                    colKey = lt.Id.ToString() + "_null";
                    col = new DataColumn(colKey, System.Type.GetType("System.Double"));
                    col.Caption = "N/A";
                    col.ExtendedProperties.Add("LandType", lt);
                    col.ExtendedProperties.Add("CustomLandType", null);
                    Columns.Add(col);
                }
            });

            // Row total of the matrix cells, filled by ComputeFinalAreaSummary; in the
            // "sumInitial" row it ends up holding the total of all final areas.
            col = new DataColumn("sum_final", System.Type.GetType("System.Double"));
            col.DefaultValue = 0;
            col.Caption = "Final Area";
            Columns.Add(col);
            
            // Empty for matrix rows; the two summary rows get "sumInitial" and "netChange", and
            // every summary loop keys off this value.
            col = new DataColumn("tag", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            Columns.Add(col);
            
            
            // Extended properiets
            col = new DataColumn("LandType", System.Type.GetType("PRILANIX.LandType"));
            // These object columns keep the LandType and ICustomLandType of each row; they carry
            // no extended properties, so the summary loops skip them.
            col.DefaultValue = null;
            Columns.Add(col);

            col = new DataColumn("CustomLandType", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.DefaultValue = null;
            Columns.Add(col);

            DataRow row = null;
            // Create rows for each distinct non-custom landtype
            Managers.MngLandType.LoopAndExecute(delegate(LandType lt)
            {
                var lcc = new List<ICustomLandType>(lt.ListCustomLandType);

                // Rows follow the same scheme as the columns: one N/A row for a land type without
                // subtypes, otherwise one row per subtype in comparer order.
                if (lt.ListCustomLandType.Count == 0)
                {
                    row = NewRow();
                    row["land_type_id"] = lt.Id;
                    row["land_type_custom_id"] = DBNull.Value;
                    row["land_type"] = lt.Type;
                    row["land_type_custom"] = "N/A";
                    row["LandType"] = lt;
                    row["CustomLandType"] = null;
                    Rows.Add(row);
                }

                lcc.Sort(new MimeVex.Common.Comparers.CustomLandTypeComparer());
                foreach (ICustomLandType ct in lcc)
                {
                    row = NewRow();
                    row["land_type_id"] = lt.Id;
                    row["land_type_custom_id"] = ct.Id;
                    row["land_type"] = lt.Type;
                    row["land_type_custom"] = ct.LandTypeCommonData.CustomName;
                    row["LandType"] = lt;
                    row["CustomLandType"] = ct;
                    Rows.Add(row);
                }
            });

            string cmdTxt;
            // The flag chooses the source: afolu_annual_area for the current inventory with
            // area_change aliased to area, or afolu_area_entry filtered by the inventory year;
            // both give the callback the same five result columns.
            if (annual)
            {
                cmdTxt = "SELECT land_type_id_initial, land_type_custom_id_initial, ";
                cmdTxt += "land_type_id_final, land_type_custom_id_final, area_change as area ";
                cmdTxt += "FROM afolu_annual_area WHERE ";
                cmdTxt += "inventory_id = " + SharedItems.Instance.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdTxt += "country_code = ?";
            }
            else
            {
                cmdTxt = "SELECT land_type_id_initial, land_type_custom_id_initial, ";
                cmdTxt += "land_type_id_final, land_type_custom_id_final, area ";
                cmdTxt += "FROM afolu_area_entry WHERE ";
                cmdTxt += "tyear = " + SharedItems.Instance.CurrentInventory.Year.ToString() + " AND ";
                cmdTxt += "country_code = ?";
            }

            command.CommandText = cmdTxt;
            DbParameter countryParam = command.CreateParameter();
            // The one ? placeholder is bound to the country code by position; a null code is sent
            // as an empty string.
            countryParam.Value = SharedItems.Instance.Country.Code ?? "";
            command.Parameters.Add(countryParam);
            CmdExecutor.executeReader(command, delegate(IDataRecord rd)
            {
                // Records with a null area leave their cell DBNull, which the summary methods
                // treat as no value.
                if (rd["area"] == DBNull.Value)
                    return;

                // Columns are indexed by the initial land type and rows by the final one; e.g.
                // initial 3 with no subtype and final 5 with subtype 2 writes the area into column
                // "3_null" of the row with ids 5 and 2.
                colKey = rd["land_type_id_initial"].ToString() + "_" + (rd["land_type_custom_id_initial"] == DBNull.Value ? "null" : rd["land_type_custom_id_initial"].ToString());

                foreach (DataRow dr in this.Rows)
                {
                    // object.Equals lets DBNull match DBNull, so an N/A row matches a record whose
                    // final subtype is null; a record whose column key is not in the schema is
                    // dropped, and a later record for the same cell replaces an earlier one rather
                    // than adding to it.
                    if ((int)dr["land_type_id"] == (int)rd["land_type_id_final"] &&
                        object.Equals(dr["land_type_custom_id"], rd["land_type_custom_id_final"]) &&
                        Columns.Contains(colKey))
                    {
                        dr[colKey] = rd["area"];
                    }
                }
            });

            // Add summation row for each column (initial)
            row = NewRow();
            // The Initial Area row must come directly before the Net Change row:
            // ComputeInitialAreaSummary stops at it, and ComputeNetChange reads the two as the
            // last rows.
            row["land_type_id"] = DBNull.Value;
            row["land_type_custom_id"] = DBNull.Value;
            row["land_type"] = "";
            row["land_type_custom"] = "Initial Area";
            row["tag"] = "sumInitial";
            Rows.Add(row);

            row = NewRow();
            row["land_type_id"] = DBNull.Value;
            row["land_type_custom_id"] = DBNull.Value;
            row["land_type"] = "";
            row["land_type_custom"] = "Net Change";
            row["tag"] = "netChange";
            Rows.Add(row);

            // Calculate sumamries for horizontal and vertical
            ComputeSummaries();

            // Marks all loaded and computed values as unchanged, so later edits can be told apart
            // by row state.
            this.AcceptChanges();
            return this;
        }


        /// <summary>
        /// Computes a summary of total area by row
        /// </summary>
        private void ComputeFinalAreaSummary()
        {
            double sum;

            //loop by rows
            foreach (DataRow dr in Rows)
            {
                // Summary rows are skipped, so only matrix rows get a total. The sum covers every
                // column with the CustomLandType property, N/A columns included, and ignores
                // DBNull cells; e.g. cells 10 and 5 with one empty cell give sum_final 15.
                if ((String)dr["tag"] != "")
                    continue;

                sum = 0;

                //loop by columns
                foreach (DataColumn dc in Columns)
                {
                    if (dc.ExtendedProperties.ContainsKey("CustomLandType") && dr[dc.ColumnName] != DBNull.Value)
                        sum += (double)dr[dc.ColumnName];
                }

                dr["sum_final"] = sum;
            }
        }

        /// <summary>
        /// Computes a summary of total area by column
        /// </summary>
        private void ComputeInitialAreaSummary()
        {
            double sum;

            //loop by columns - for each column add all the rows before the tag
            foreach (DataColumn dc in Columns)
            {
                // Only matrix columns and sum_final are summed; summing sum_final puts the grand
                // total of final areas into the Initial Area row, which needs
                // ComputeFinalAreaSummary to have run first.
                if (!dc.ExtendedProperties.ContainsKey("CustomLandType") && dc.ColumnName != "sum_final")
                    continue;

                sum = 0;

                //loop by rows
                foreach (DataRow dr in Rows)
                {
                    // Matrix rows all precede the sumInitial row, so each column is totalled over
                    // them, the total is written into that row, and the loop stops before the Net
                    // Change row; e.g. column "2_4" holding 7 and 5 gets 12.
                    if ((String)dr["tag"] == "sumInitial")
                    {
                        dr[dc.ColumnName] = sum;
                        //start new calculation
                        break;
                    }
                    else if (dr[dc.ColumnName] != DBNull.Value)
                        sum += (double)dr[dc.ColumnName];
                }
            }
        }

        /// <summary>
        /// Fills the Net Change row with final minus initial area for each land type, pairing a row
        /// with the column of the same key; it depends on both other summaries and on the two
        /// summary rows being last.
        /// </summary>
        private void ComputeNetChange()
        {
            if (Rows.Count == 0)
                return;
            // With FillData's layout, the last row is Net Change and the one before it is Initial
            // Area.
            DataRow drTo = Rows[Rows.Count - 1];
            DataRow drFrom = Rows[Rows.Count - 2];
            String colKey = "";

            //loop by rows
            foreach (DataRow dr in Rows)
            {
                // Stops at the first summary row, since all matrix rows come before the summary
                // rows.
                if ((String)dr["tag"] != "")
                    break;

                // A land type without subtypes always gets a net change of 0 here, whatever its
                // areas.
                if (dr["land_type_custom_id"] == DBNull.Value)
                {
                    colKey = dr["land_type_id"].ToString() + "_null";
                    drTo[colKey] = 0;
                    continue;
                }

                colKey = dr["land_type_id"].ToString() + "_" + dr["land_type_custom_id"].ToString();

                // E.g. the row for land type 2, subtype 4, with sum_final 15 and an Initial Area
                // of 12 in column "2_4" gets a net change of 3.
                if(Columns.Contains(colKey))
                    drTo[colKey] = (double)dr["sum_final"] - (double)drFrom[colKey];
            }
        }


        /// <summary>
        /// Calculates summaries for the datatable.
        /// </summary>
        private void ComputeSummaries()
        {
            //summaries for final area (all final areas sum)
            ComputeFinalAreaSummary();
            // Order matters: the initial summary also totals sum_final, and the net change reads
            // both results.
            ComputeInitialAreaSummary();
            ComputeNetChange();
        }
    }
}
