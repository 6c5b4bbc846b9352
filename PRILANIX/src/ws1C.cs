/*
 * Keeps, per inventory, one worksheet of CO2 masses (transported, injected, fugitive) by IPCC code
 * in worksheet_1C, plus one reporting row (captured, import, export) in ebt_1C.
 * InitializeInventoryWorksheetData seeds the fixed rows, FillWorksheetData loads them into the
 * grid and fills parent rows with their children's sums, and ModifyRow writes an edited row back
 * by record_id. The fugitive column is the value read as CO2 emissions by ComputeEmissions,
 * AddEmissions and the uncertainty table. The XML methods export and re-import the same columns in
 * a fixed element order. Most queries are scoped to ShrItems.CurrentInventory, so the current
 * inventory must be set before they run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;


namespace PRILANIX
{

   internal class ws1C : AWorksheet
   {
      /// <summary>
      /// Label text for the transported column, passed as the parameter name when
      /// InitializeIpccDataTable registers the time series parameters.
      /// </summary>
      private string AnnualMassOfCO2Transported
      {
         // Text is looked up by number through getText, so the label follows that text table.
         get { return getText(276); }
      }
      private string AnnualMassOfCO2Injected
      {
         get { return getText(277); }
      }
      private string AnnualMassOfFugitiveCO2
      {
         get { return getText(278); }
      }

      /// <summary>
      /// Both names go to AWorksheet unchanged; WorksheetName is later the key for the
      /// worksheet_remark rows.
      /// </summary>
      public ws1C(string worksheetName, string xmlElementName)
         : base(worksheetName, xmlElementName)
      {
      }

      /// <summary>
      /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. O'Brien
      /// becomes O''Brien. Null comes back as null, and the callers then concatenate it as an empty
      /// string.
      /// </summary>
      private static string SqlEscape(string value)
      {
         return value == null ? null : value.Replace("'", "''");
      }

      /// <summary>
      /// Turns text into an SQL numeric literal. Parsing uses the invariant culture and the float
      /// style, which has no thousands separator: "1.5e3" gives "1500", while "1,5", empty text or
      /// null all give the SQL keyword NULL.
      /// </summary>
      private static string SqlNumber(string value)
      {
         double number;
         if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
         {
            // The round-trip "R" format keeps every digit, so re-parsing the literal gives back
            // the same double.
            return number.ToString("R", CultureInfo.InvariantCulture);
         }
         return "NULL";
      }

      /// <summary>
      /// Seeds the rows a new inventory needs: 1.C.1 and 1.C.2 flagged aggregated 'Y' as parent
      /// rows, the leaf rows 1.C.1.a–c, 1.C.2.a–b and 1.C.3, and one empty ebt_1C row. The same
      /// command object is reused for each insert.
      /// </summary>
      protected override void InitializeInventoryWorksheetData(Inventory inventory)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         // 1.C.1: aggregated
         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, aggregated, ad_u_lower, ad_u_upper) VALUES (";
         // The default activity data uncertainty bounds are -5 and 5.
         // FillUncertaintyAnalysisDataTable later passes them to ComputeUncertainty as percent
         // limits.
         strSql += inventory.InventoryId.ToString() + ", '1.C.1', NULL, NULL, NULL, NULL, 'Y', -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         // 1.C.1
         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         // Leaf rows leave the aggregated column out, so it takes whatever default the table
         // defines. The uncertainty, row identifier and parameter queries select rows by
         // aggregated = 'N'.
         strSql += "fugitive, documentation, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.1.a', NULL, NULL, NULL, NULL, -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.1.b', NULL, NULL, NULL, NULL, -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.1.c', NULL, NULL, NULL, NULL, -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         // 1.C.2
         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, aggregated, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.2', NULL, NULL, NULL, NULL, 'Y', -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.2.a', NULL, NULL, NULL, NULL, -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.2.b', NULL, NULL, NULL, NULL, -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         // 1.C.3
         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         // 1.C.3 is not marked aggregated, so FillWorksheetData never overwrites it with a sum.
         strSql += "fugitive, documentation, ad_u_lower, ad_u_upper) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", '1.C.3', NULL, NULL, NULL, NULL, -5, 5)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         // Each inventory has exactly one ebt_1C row from here. FillXmlReportingTableData reads
         // it, and SaveXmlReportingTableData replaces it.
         strSql = "INSERT INTO ebt_1C (inventory_id, captured, import, export) VALUES (";
         strSql += inventory.InventoryId.ToString() + ", NULL, NULL, NULL)";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// No per-category uncertainty rows are seeded; the uncertainty bounds sit in the
      /// worksheet_1C rows themselves.
      /// </summary>
      protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
      {
      }

      protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
      {
      }

      /// <summary>
      /// Copies every worksheet_1C and ebt_1C row of the source inventory to the target through
      /// INSERT … SELECT. The values, the aggregated flag and the uncertainty bounds carry over;
      /// record_id is not in the column list.
      /// </summary>
      protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, injected, ";
         strSql += "fugitive, documentation, aggregated, ad_u_lower, ad_u_upper) ";
         // The target id is written as a constant into the SELECT list, so every copied row takes
         // the target inventory_id.
         strSql += "SELECT " + targetInventory.InventoryId.ToString() + ", ";
         strSql += "ipcc_code, transported, injected, fugitive, documentation, aggregated, ";
         strSql += "ad_u_lower, ad_u_upper ";
         strSql += "FROM worksheet_1C WHERE ";
         strSql += "inventory_id = " + sourceInventory.InventoryId.ToString();
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);

         strSql = "INSERT INTO ebt_1C (inventory_id, captured, import, export) ";
         strSql += "SELECT " + targetInventory.InventoryId.ToString() + ", ";
         strSql += "captured, import, export ";
         strSql += "FROM ebt_1C WHERE ";
         strSql += "inventory_id = " + sourceInventory.InventoryId.ToString();
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// Rebuilds the grid schema from scratch. It clears the rows and columns, then sets up a new
      /// row identifier keyed on the category column and three activity data time series
      /// parameters. These feed FillRowIdentifiers and FillSelectedParameterValues.
      /// </summary>
      public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
      {
         ipccDataTable.Clear();
         ipccDataTable.Columns.Clear();

         DataColumn col = null;

         // RowIdentifier and Parameters are instance state shared with the time series methods, so
         // both are reset here before the columns are added.
         this.RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
         this.Parameters.Clear();

         // record_id
         col = new DataColumn("record_id", typeof(Int32));
         ipccDataTable.Columns.Add(col);

         // IPCC-Code
         col = new DataColumn("ipcc_code", typeof(string));
         ipccDataTable.Columns.Add(col);

         // Aggregated
         col = new DataColumn("aggregated", typeof(string));
         col.DefaultValue = false;
         ipccDataTable.Columns.Add(col);

         // Aggregated count
         col = new DataColumn("agg_list", typeof(ArrayList));
         // agg_list is a list-typed column whose default is a new ArrayList.
         col.DefaultValue = new ArrayList();
         ipccDataTable.Columns.Add(col);

         // IPCC-Level
         col = new DataColumn("ipcc_level", typeof(Int16));
         ipccDataTable.Columns.Add(col);

         // ID
         col = new DataColumn("category", typeof(string));
         // Category is display text built by FillWorksheetData from code and name, so the grid
         // cannot edit it.
         col.ReadOnly = true;
         col.Caption = "Category";
         ipccDataTable.Columns.Add(col);
         // The identifier maps the ipcc_code database column, labelled with text 168, onto rows.
         // FillSelectedParameterValues uses it to match query results to grid rows.
         this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<IpccCategory, string>(col.Table.TableName, "ipcc_code", this.getText(168), "ipcc_code", false));

         // Annual mass of CO2 transported
         col = new DataColumn("transported", typeof(double));
         col.Caption = "Annual mass of CO2\n\rtransported";
         ipccDataTable.Columns.Add(col);
         // Each parameter ties a grid column to a label. All three are typed as activity data,
         // including fugitive.
         this.Parameters.Add(new TimeseriesParameter<double?, int>(col, AnnualMassOfCO2Transported, ParameterType.ActivityData));

         // Annual mass of CO2 injected
         col = new DataColumn("injected", typeof(double));
         col.Caption = "Annual mass of CO2\n\rinjected, etc (1)";
         ipccDataTable.Columns.Add(col);
         this.Parameters.Add(new TimeseriesParameter<double?, int>(col, AnnualMassOfCO2Injected, ParameterType.ActivityData));

         // Annual mass of fugitive CO2 emissions to the atmosphere
         col = new DataColumn("fugitive", typeof(double));
         col.Caption = "Annual mass of fugitive CO2\n\remissions to the atmosphere\n\ror sea bed (Gg)";
         ipccDataTable.Columns.Add(col);
         this.Parameters.Add(new TimeseriesParameter<double?, int>(col, AnnualMassOfFugitiveCO2, ParameterType.ActivityData));

         // Remark/Documentation
         col = new DataColumn("documentation", typeof(string));
         col.Caption = "Remark";
         // The empty default means a new row holds "" rather than DBNull. ModifyRow then writes ''
         // instead of NULL.
         col.DefaultValue = "";
         ipccDataTable.Columns.Add(col);
      }

      /// <summary>
      /// Loads the current inventory's rows into the grid in prilanix ipcc_ord order. It then
      /// overwrites the aggregated parent rows with sums of their children from the database, not
      /// from the grid.
      /// </summary>
      protected override void FillWorksheetData(IpccDataTable ipccDataTable)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "SELECT a.record_id, a.ipcc_code, b.ipcc_name, b.ipcc_level, ";
         strSql += "a.transported, a.injected, a.fugitive, a.documentation, a.aggregated ";
         strSql += "FROM worksheet_1C a, prilanix b WHERE ";
         strSql += "a.ipcc_code = b.ipcc_code AND ";
         // The join with prilanix supplies the name, the level, the sort order and, below, the
         // parent code. A worksheet row whose code is missing from prilanix is not shown.
         strSql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
         strSql += "ORDER BY b.ipcc_ord";
         cmd.CommandText = strSql;
         ipccDataTable.Clear();
         CmdExecutor.executeReader(cmd, (rd) =>
         {
            DataRow row = ipccDataTable.NewRow();
            row["record_id"] = rd["record_id"];
            row["ipcc_code"] = rd["ipcc_code"];
            // Level 2 codes appear flush left; all other levels get three leading spaces, e.g. "
            // 1.C.1.a - name".
            if ((Int16)rd["ipcc_level"] == 2)
            {
               row["category"] = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
            }
            else
            {
               row["category"] = "   " + (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
            }
            row["ipcc_level"] = rd["ipcc_level"];
            row["transported"] = rd["transported"];
            row["injected"] = rd["injected"];
            row["fugitive"] = rd["fugitive"];
            row["documentation"] = rd["documentation"];
            // aggregated is copied as the stored text, and the loop below tests it against "Y".
            row["aggregated"] = rd["aggregated"];
            ipccDataTable.Rows.Add(row);
         });

         // Fix
         foreach (DataRow row in ipccDataTable.Rows)
         {
            // Parent rows show the sum of their children's stored values, matched through
            // prilanix.ipcc_parent. Injected is never summed. SUM skips NULLs, so children 2.5,
            // NULL and 1.0 give 3.5. If every child is NULL, the parent shows 0 instead of a
            // blank.
            if (row["aggregated"].ToString() == "Y")
            {
               // One query per parent row: it joins to prilanix and sums every worksheet_1C row
               // whose ipcc_parent is this row's code, for the current inventory only.
               strSql = "SELECT SUM(a.transported) AS transported, SUM(a.fugitive) AS fugitive ";
               strSql += "FROM worksheet_1C a, prilanix b WHERE ";
               strSql += "a.ipcc_code = b.ipcc_code AND ";
               strSql += "b.ipcc_parent = '" + row["ipcc_code"].ToString() + "' AND ";
               strSql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
               cmd.CommandText = strSql;
               CmdExecutor.executeReader(cmd, (rd) =>
               {
                  // For 1.C.2 the transported cell keeps the value loaded from its own row instead
                  // of a sum.
                  if (row["ipcc_code"].ToString() != "1.C.2")
                  {
                     if (rd["transported"] != DBNull.Value)
                     {
                        row["transported"] = rd["transported"];
                     }
                     else
                     {
                        // An all-NULL child set gives DBNull from SUM, which is replaced by 0
                        // here.
                        row["transported"] = 0;
                     }
                  }

                  if (rd["fugitive"] != DBNull.Value)
                  {
                     row["fugitive"] = rd["fugitive"];
                  }
                  else
                  {
                     row["fugitive"] = 0;
                  }
               });
            }
         }
      }

      /// <summary>
      /// Left empty: the row set comes from InitializeInventoryWorksheetData, the inventory copy
      /// and the XML import, not from the grid.
      /// </summary>
      protected override void AddRow(DataRow row)
      {
      }

      /// <summary>
      /// Writes the four editable cells of one grid row back to worksheet_1C, keyed by record_id.
      /// DBNull becomes SQL NULL, and numbers are written in invariant culture so a comma decimal
      /// separator cannot reach the SQL.
      /// </summary>
      protected override void ModifyRow(DataRow row)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "UPDATE worksheet_1C SET ";
         if (row["transported"] == DBNull.Value)
         {
            strSql += "transported = NULL, ";
         }
         else
         {
            strSql += "transported = " + Utilities.ToCultureInvariantString(row["transported"]) + ", ";
         }
         if (row["injected"] == DBNull.Value)
         {
            strSql += "injected = NULL, ";
         }
         else
         {
            strSql += "injected = " + Utilities.ToCultureInvariantString(row["injected"]) + ", ";
         }
         if (row["fugitive"] == DBNull.Value)
         {
            strSql += "fugitive = NULL, ";
         }
         else
         {
            strSql += "fugitive = " + Utilities.ToCultureInvariantString(row["fugitive"]) + ", ";
         }
         if (row["documentation"] == DBNull.Value)
         {
            strSql += "documentation = NULL ";
         }
         else
         {
            // Single quotes in the remark are replaced with a backtick rather than doubled, so
            // "it's" is stored as "it`s".
            strSql += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
         }
         strSql += "WHERE record_id = " + row["record_id"].ToString();
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// Left empty, so deleting a grid row leaves its database row in place.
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
      /// Sums the fugitive column as CO2 for the given year and IPCC codes, across every inventory
      /// with that year. For any gasId other than 1 the result stays a zero emission in Gg.
      /// </summary>
      public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;
         Emission em = new Emission(gasId, 0.0d, "Gg");

         if (gasId == 1) // CO2
         {
            strSql = "SELECT a.fugitive FROM worksheet_1C a, inventory b WHERE ";
            strSql += "a.inventory_id = b.inventory_id AND ";
            // The year is matched through the inventory table, not through
            // ShrItems.CurrentInventory.
            strSql += "b.[year] = " + inventoryYear.ToString() + " AND ";
            strSql += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ")";
            cmd.CommandText = strSql;
            double value = 0;
            CmdExecutor.executeReader(cmd, (rd) =>
            {
               // NULL fugitive values count as 0, e.g. stored values 1.2 and NULL give 1.2 Gg.
               value += Utilities.Convert2DoubleOrDefault(rd["fugitive"], 0.0d);
            });
            // The sum is added to a zero emission of the same gas and unit, so the result keeps
            // gasId and "Gg".
            em += new Emission(gasId, value, "Gg");
         }

         return em;
      }

      /// <summary>
      /// Adds the fugitive mass of every matching worksheet row for the year into the caller's
      /// em_co2 cell. The cell is accumulated, not replaced, so other worksheets can add to the
      /// same row.
      /// </summary>
      public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "SELECT fugitive FROM worksheet_1C ws, inventory i WHERE ";
         strSql += "ws.inventory_id = i.inventory_id AND ";
         strSql += "i.[year] = " + year.ToString() + " AND ";
         // Which codes count is decided by the caller's IpccAggList query text. This method does
         // not filter on the aggregated flag.
         strSql += "ws.ipcc_code IN (" + ipccAggList.Query + ")";
         cmd.CommandText = strSql;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            // A DBNull em_co2 is treated as 0, so the first match starts the running total.
            row["em_co2"] = Utilities.Convert2DoubleOrDefault(row["em_co2"], 0.0d) + Utilities.Convert2DoubleOrDefault(rd["fugitive"], 0.0d);
         });
      }

      #region Additional Implementation for Reference Approach, obsolete

      /// <summary>
      /// This function is obsolete. It's only here because of the 
      /// abstract function in <see cref="AWorksheet"/>
      /// </summary>
      public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
      {
         return new List<Activity>();
      }

      #endregion

      #region Uncertainty Analysis

      /// <summary>
      /// Builds one CO2 uncertainty row per non-aggregated IPCC code from its base-year and year-T
      /// records. It reads rows sorted by ipcc_ord and then inventory_id, and emits a row each time
      /// the code changes. This is a control-break over the sorted reader.
      /// </summary>
      public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         // Years are mapped to inventory ids first, so the query can filter with a simple IN list
         // of the two ids.
         int yearBaseId = Inventory.GetIdByYear(yearBase);
         int yearTId = Inventory.GetIdByYear(yearT);

         strSql = "SELECT a.record_id, a.inventory_id, a.ipcc_code, a.fugitive, ";
         strSql += "ad_u_lower, ad_u_upper, ";
         strSql += "b.ipcc_name, b.ipcc_ord ";
         strSql += "FROM worksheet_1C a, prilanix b WHERE ";
         strSql += "b.ipcc_code = a.ipcc_code AND ";
         strSql += "a.aggregated = 'N' AND ";
         strSql += "a.inventory_id IN (" + yearBaseId.ToString() + ", " + yearTId.ToString() + ") ";
         strSql += "ORDER BY b.ipcc_ord, a.inventory_id";
         cmd.CommandText = strSql;

         // These locals carry one code's running totals across reader callbacks; they are captured
         // by the lambda below.
         string category = "";
         string old_ipcc_code = "";
         double em_base_year = 0.0d;
         double em_year_t = 0.0d;
         double adu = 0.0d;
         DataRow row = null;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            // A changed code means the previous group is complete. Its totals are written out
            // before being reset for the new code.
            if (old_ipcc_code != (string)rd["ipcc_code"])
            {
               if (category != "") // first row
               {
                  row = uaDataTable.NewRow();
                  row["category"] = category;
                  row["gas"] = "CO2";
                  row["em_base_year"] = em_base_year;
                  row["em_year_t"] = em_year_t;
                  row["adu"] = adu;
                  row["ipcc_code"] = old_ipcc_code;
                  row["gas_id"] = 1; // CO2
                  row["worksheet"] = "worksheet_1C";
                  uaDataTable.Rows.Add(row);
               }
               // Totals are reset only when the code changes, so all records of one code add into
               // the same group.
               category = (string)rd["ipcc_code"] + " - " + (string)rd["ipcc_name"];
               em_base_year = 0.0d;
               em_year_t = 0.0d;
               adu = 0.0d;
               old_ipcc_code = (string)rd["ipcc_code"];
            }

            // If yearBase and yearT map to the same id, a record counts for both years.
            if ((int)rd["inventory_id"] == yearBaseId)
            {
               if (rd["fugitive"] != DBNull.Value)
               {
                  // Emissions are fugitive mass times the GWP the current settings give for gas 1.
                  // With GWP g, a fugitive of 2.0 adds 2.0·g.
                  em_base_year += (double)rd["fugitive"] * ShrItems.GwpType.GetGwpValue(1);
               }
            }
            if ((int)rd["inventory_id"] == yearTId)
            {
               // adu comes from the year-T record alone. Its stored lower and upper bounds are
               // read as percent limits for an asymmetric computation, with NULL bounds taken as
               // 0.
               adu = Program.ComputeUncertainty(0, Utilities.Convert2DoubleOrDefault(rd["ad_u_lower"], 0.0d), Utilities.Convert2DoubleOrDefault(rd["ad_u_upper"], 0.0d), UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC);
               if (rd["fugitive"] != DBNull.Value)
               {
                  em_year_t += (double)rd["fugitive"] * ShrItems.GwpType.GetGwpValue(1);
               }
            }
         });

         // The reader never sees a code change after the last group, so that group is flushed
         // here. An empty result leaves category "" and adds nothing.
         if (category != "") // last row
         {
            row = uaDataTable.NewRow();
            row["category"] = category;
            row["gas"] = "CO2";
            row["em_base_year"] = em_base_year;
            row["em_year_t"] = em_year_t;
            row["adu"] = adu;
            row["ipcc_code"] = old_ipcc_code;
            row["gas_id"] = 1; // CO2
            row["worksheet"] = "worksheet_1C";
            uaDataTable.Rows.Add(row);
         }
      }
      #endregion

      #region Xml Functions


      /// <summary>
      /// Writes the current inventory's record for one IPCC code as record/worksheet1C XML. The
      /// child elements come in the order SaveXmlRecord reads them back. NULL values become empty
      /// elements with an xsi nil attribute, so they differ from empty text.
      /// </summary>
      protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;
         XmlElement xmlRecordElement = null;
         XmlElement xmlElement = null;
         XmlElement xmlDataElement = null;
         // The standard XML Schema instance namespace; its nil attribute marks a value that is
         // absent.
         string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

         strSql = "SELECT transported, injected, fugitive, documentation, aggregated, ";
         strSql += "ad_u_lower, ad_u_upper ";
         strSql += "FROM worksheet_1C WHERE ";
         strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         // The code is quoted through SqlEscape, so a quote inside it does not end the literal.
         strSql += "ipcc_code = '" + SqlEscape(ipccCode) + "'";
         cmd.CommandText = strSql;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            // One record element is created for each matching row. A code with no row in this
            // inventory adds nothing to the root.
            xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
            xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet1C");

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            xmlDataElement.InnerText = ipccCode;
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("transported");
            if (rd["transported"] != DBNull.Value)
            {
               xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["transported"]);
            }
            else
            {
               xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
            }
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("injected");
            if (rd["injected"] != DBNull.Value)
            {
               xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["injected"]);
            }
            else
            {
               xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
            }
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fugitive");
            if (rd["fugitive"] != DBNull.Value)
            {
               xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fugitive"]);
            }
            else
            {
               xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
            }
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
            if (rd["documentation"] != DBNull.Value)
            {
               xmlDataElement.InnerText = (string)rd["documentation"];
            }
            else
            {
               xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
            }
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("aggregated");
            // aggregated is cast to string with no DBNull check, so the column must hold a value.
            xmlDataElement.InnerText = (string)rd["aggregated"];
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyLower");
            // The bounds are written without nil handling, unlike the value columns above.
            xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_lower"]);
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adUncertaintyUpper");
            xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ad_u_upper"]);
            xmlElement.AppendChild(xmlDataElement);

            xmlRecordElement.AppendChild(xmlElement);
            xmlRootElement.AppendChild(xmlRecordElement);
         });
      }

      /// <summary>
      /// Reads one worksheet1C record and inserts it into the current inventory. The reader is
      /// forward only, and ReadToFollowing skips ahead, so the fields must be read in the exact
      /// order FillXmlWorksheetData wrote them. Reading one out of order would skip past the
      /// others.
      /// </summary>
      public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         string ipccCode = string.Empty;
         xmlRecord.ReadToFollowing("ipccCode");
         ipccCode = xmlRecord.ReadString();

         // Codes not in the caller's list are dropped before anything else is read. The reader is
         // then left just after ipccCode.
         if (!ipccList.Contains(ipccCode))
         {
            return;
         }

         // The caller is notified of the code before the insert runs.
         handleIpccCode(ipccCode);
         // From here on ipccCode holds the quoted SQL literal, not the raw code.
         ipccCode = "'" + SqlEscape(ipccCode) + "'";

         xmlRecord.ReadToFollowing("transported");
         string transported = string.Empty;
         // The nil check looks up the attribute by the qualified name "xsi:nil", so it matches
         // only when the file uses the xsi prefix.
         if (xmlRecord.GetAttribute("xsi:nil") == "true")
         {
            transported = "NULL";
         }
         else
         {
            // Text that does not parse as a number becomes NULL through SqlNumber rather than
            // failing the insert.
            transported = SqlNumber(xmlRecord.ReadString());
         }

         xmlRecord.ReadToFollowing("injected");
         string injected = string.Empty;
         if (xmlRecord.GetAttribute("xsi:nil") == "true")
         {
            injected = "NULL";
         }
         else
         {
            injected = SqlNumber(xmlRecord.ReadString());
         }

         xmlRecord.ReadToFollowing("fugitive");
         string fugitive = string.Empty;
         if (xmlRecord.GetAttribute("xsi:nil") == "true")
         {
            fugitive = "NULL";
         }
         else
         {
            fugitive = SqlNumber(xmlRecord.ReadString());
         }

         xmlRecord.ReadToFollowing("documentation");
         string documentation = string.Empty;
         if (xmlRecord.GetAttribute("xsi:nil") == "true")
         {
            documentation = "NULL";
         }
         else
         {
            // A remark that is not nil is always stored as a quoted string, even when empty.
            documentation = "'" + SqlEscape(xmlRecord.ReadString()) + "'";
         }

         xmlRecord.ReadToFollowing("aggregated");
         // aggregated has no nil handling; an empty element is stored as ''.
         string aggregated = "'" + SqlEscape(xmlRecord.ReadString()) + "'";

         xmlRecord.ReadToFollowing("adUncertaintyLower");
         string adUncertaintyLower = SqlNumber(xmlRecord.ReadString());

         xmlRecord.ReadToFollowing("adUncertaintyUpper");
         string adUncertaintyUpper = SqlNumber(xmlRecord.ReadString());

         // Always inserts a new row. Importing the same code twice for one inventory therefore
         // adds two rows.
         strSql = "INSERT INTO worksheet_1C (inventory_id, ipcc_code, transported, ";
         strSql += "injected, fugitive, documentation, aggregated, ad_u_lower, ad_u_upper) VALUES (";
         strSql += ShrItems.CurrentInventory.InventoryId + ", ";
         strSql += ipccCode + ", ";
         strSql += transported + ", " + injected + ", " + fugitive + ", ";
         strSql += documentation + ", " + aggregated + ", " + adUncertaintyLower + ", " + adUncertaintyUpper + ")";
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);
      }

      #endregion

      /// <summary>
      /// Loads the stored bounds for one worksheet row into adLimits. A NULL column keeps the limit
      /// already in adLimits, and no matching row leaves both unchanged.
      /// </summary>
      public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "SELECT ad_u_lower, ad_u_upper ";
         strSql += "FROM worksheet_1C WHERE ";
         strSql += "record_id = " + param.RecordId.ToString();
         cmd.CommandText = strSql;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            adLimits.LowerLimit = Utilities.Convert2DoubleOrDefault(rd["ad_u_lower"], adLimits.LowerLimit);
            adLimits.UpperLimit = Utilities.Convert2DoubleOrDefault(rd["ad_u_upper"], adLimits.UpperLimit);
         });
      }

      /// <summary>
      /// Writes both bounds back to the row named by param.RecordId, in invariant culture text.
      /// </summary>
      public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "UPDATE worksheet_1C SET ";
         strSql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
         strSql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
         strSql += "WHERE ";
         strSql += "record_id = " + param.RecordId.ToString();
         cmd.CommandText = strSql;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// Loads the worksheet-wide remark of the current inventory into the table.
      /// </summary>
      protected override void FillWorksheetRemark(IpccDataTable ipccDataTable)
      {
         string strSql = string.Empty;
         DbCommand cmd = CmdFactory.getDbCommand();

         // The remark is reset first, so a missing remark row leaves it blank rather than keeping
         // an earlier value.
         ipccDataTable.WorksheetRemark = string.Empty;
         strSql = "SELECT remark FROM worksheet_remark WHERE ";
         strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         strSql += "worksheet = '" + WorksheetName + "'";

         cmd.CommandText = strSql;
         object obj = CmdExecutor.executeScalar(cmd);
         // executeScalar may yield null when no row matches or DBNull when the remark is NULL;
         // both leave the empty text.
         if (obj != DBNull.Value && obj != null)
         {
            ipccDataTable.WorksheetRemark = Convert.ToString(obj);
         }
      }

      /// <summary>
      /// Upserts the worksheet remark. It tries an UPDATE first and inserts only when no row was
      /// changed, so one remark row is kept per inventory and worksheet.
      /// </summary>
      public override void SaveWorksheetRemark()
      {
         DbCommand cmd = CmdFactory.getDbCommand();

         string strSql = string.Empty;
         strSql = "UPDATE worksheet_remark SET ";
         strSql += "remark = '" + SqlEscape(this.WorksheetRemark) + "' WHERE ";
         strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         strSql += "worksheet = '" + WorksheetName + "'";
         cmd.CommandText = strSql;

         // no update? -> insert
         if (CmdExecutor.executeNonQuery(cmd) == 0)
         {
            // The inserted remark row has an empty ipcc_code, because it belongs to the whole
            // worksheet and not to a category.
            strSql = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) VALUES (";
            strSql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            strSql += "'" + WorksheetName + "', ";
            strSql += "'', ";
            strSql += "'" + SqlEscape(this.WorksheetRemark) + "')";
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
         }
      }

      /// <summary>
      /// Adds one grid row per distinct non-aggregated IPCC code found in any inventory. Each row's
      /// identifier cells are filled by the row identifier parameters from the current reader
      /// record.
      /// </summary>
      protected override void FillRowIdentifiers()
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         // Parent rows are left out, so the time series grid shows leaf categories only.
         strSql = "SELECT DISTINCT ipcc_code FROM worksheet_1C WHERE aggregated = 'N'";
         cmd.CommandText = strSql;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            DataRow dataRow = this.DataTable.NewRow();
            foreach (ITimeseriesParameter parameter in this.RowIdentifier.Parameters)
            {
               // Each identifier parameter builds its own cell from the reader, under its
               // DbColumnName.
               dataRow[parameter.DbColumnName] = parameter.NewCell(rd);
            }

            this.DataTable.Rows.Add(dataRow);
         });
      }

      /// <summary>
      /// Fills one column per inventory year with the selected parameter's values, matching each
      /// database row to a grid row by its identifier. It also locks cells whose category does not
      /// use that parameter.
      /// </summary>
      protected override void FillSelectedParameterValues()
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         strSql = "SELECT i.[year], ws.ipcc_code, ws.record_id, ";
         strSql += "ws." + this.SelectedParameter.DbColumnName;
         // When the parameter has a companion column, it is selected under the alias nk.
         if (this.SelectedParameter.NkColumnName != null)
         {
            strSql += ", ws." + this.SelectedParameter.NkColumnName + " as nk";
         }

         // The table name comes from the selected parameter, not from a fixed worksheet_1C.
         strSql += " FROM " + this.SelectedParameter.DbTableName + " ws, inventory i";
         strSql += " WHERE ws.inventory_id = i.inventory_id AND ";
         strSql += " aggregated = 'N'";
         strSql += " ORDER BY i.[year]";
         cmd.CommandText = strSql;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            // Records whose code has no grid row from FillRowIdentifiers are skipped.
            DataRow dataRow = this.FindDataRowByIdentifier(DataTable.Rows, rd);
            if (dataRow != null)
            {
               ITimeseriesCell cell = this.SelectedParameter.NewCell(rd);
               string ipccCode = (string)rd["ipcc_code"];
               // transported is editable only for codes starting "1.C.1". For example, "1.C.2.a"
               // gives the prefix "1.C.2", so its cell is locked.
               if (this.SelectedParameter.DbColumnName == "transported" && ipccCode.Substring(0, 5) != "1.C.1")
               {
                  cell.IsEditable = false;
               }
               // injected is editable only under 1.C.2 and 1.C.3. fugitive has no rule and stays
               // editable for every code.
               if (this.SelectedParameter.DbColumnName == "injected" && ipccCode.Substring(0, 5) != "1.C.2" && ipccCode.Substring(0, 5) != "1.C.3")
               {
                  cell.IsEditable = false;
               }

               // The grid column for a value is named by its inventory year, e.g. "2015".
               dataRow[rd["year"].ToString()] = cell;
            }
         });
      }

      /// <summary>
      /// Exports the current inventory's ebt_1C row as a table14b element. NULL values are marked
      /// with the xsi nil attribute, as in FillXmlWorksheetData.
      /// </summary>
      public void FillXmlReportingTableData(XmlElement xmlRootElement)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;
         XmlElement xmlDataElement;
         XmlElement xmlElement = null;
         string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

         strSql = "SELECT captured, import, export FROM ebt_1C WHERE ";
         strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
         cmd.CommandText = strSql;

         CmdExecutor.executeReader(cmd, (rd) =>
         {
            // A new table14b element is made for each ebt_1C row; seeding leaves one per
            // inventory.
            xmlElement = xmlRootElement.OwnerDocument.CreateElement("table14b");

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("captured");
            if (rd["captured"] != DBNull.Value)
            {
               xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["captured"]);
            }
            else
            {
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

            xmlRootElement.AppendChild(xmlElement);
         });
      }

      /// <summary>
      /// Re-imports table14b data into the current inventory. Every element the outer loop lands on
      /// starts a read of captured, import and export, in that order.
      /// </summary>
      public void SaveXmlReportingTableData(XmlReader xmlRecord)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string strSql = string.Empty;

         while (xmlRecord.Read())
         {
            if (xmlRecord.NodeType == XmlNodeType.Element)
            {
               // ReadToFollowing moves forward past the current element, so captured must come
               // before import and export in the input.
               xmlRecord.ReadToFollowing("captured");
               string captured = string.Empty;
               // The nil check uses the "xsi:nil" qualified name, as in SaveXmlRecord.
               if (xmlRecord.GetAttribute("xsi:nil") == "true")
               {
                  captured = "NULL";
               }
               else
               {
                  // Unparseable or empty text is stored as NULL through SqlNumber.
                  captured = SqlNumber(xmlRecord.ReadString());
               }

               xmlRecord.ReadToFollowing("import");
               string import = string.Empty;
               if (xmlRecord.GetAttribute("xsi:nil") == "true")
               {
                  import = "NULL";
               }
               else
               {
                  import = SqlNumber(xmlRecord.ReadString());
               }

               xmlRecord.ReadToFollowing("export");
               string export = string.Empty;
               if (xmlRecord.GetAttribute("xsi:nil") == "true")
               {
                  export = "NULL";
               }
               else
               {
                  export = SqlNumber(xmlRecord.ReadString());
               }

               // The old row is deleted before the insert, so each pass leaves at most one ebt_1C
               // row for the inventory from this method.
               strSql = "DELETE FROM ebt_1C WHERE ";
               strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId;
               cmd.CommandText = strSql;
               CmdExecutor.executeNonQuery(cmd);

               // The values are already SQL literals, either a round-trip number or NULL, so they
               // are joined in without quotes.
               strSql = "INSERT INTO ebt_1C (inventory_id, captured, import, export) VALUES (";
               strSql += ShrItems.CurrentInventory.InventoryId + ", ";
               strSql += captured + ", " + import + ", " + export + ")";
               cmd.CommandText = strSql;
               CmdExecutor.executeNonQuery(cmd);
            }
         }
      }
   }
}
