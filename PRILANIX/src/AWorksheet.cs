/*
 * Shared base for a worksheet whose data sits in a database table named after it, with remarks per
 * IPCC category and activity-data and emission-factor uncertainty limits stored in separate tables
 * under the worksheet's name. Subclasses supply the worksheet-specific loading, row saving,
 * emission computation and XML import; the base builds the SQL for remarks and uncertainties,
 * copies them between inventories, and saves them by trying an UPDATE first and inserting only
 * when no row was affected. A second part loads one selected parameter as a time series into
 * DataTable, with identifier columns first and one column per inventory year. That table feeds
 * charting, Excel export and Excel import. The hidden "parameters" sheet written by
 * ExportExcelWorkbook is what ValidateExcelWorkbook checks and ImportExcelWorkbook reads to find
 * rows and columns, so those three methods must keep the same cell layout. Current inventory,
 * category and country come from SharedItems.
 */
namespace PRILANIX
{
   using System;
   using System.Collections.Generic;
   using System.Collections;
   using System.Data;
   using System.Data.Common;
   using System.Drawing;
   using System.Xml;
   using System.Windows.Forms;

   using Spirit.TranslationManager;
   using Infragistics.Excel;

   /// <summary>
   /// One instance acts as inventory data manager, emission source, time-series editor, Excel
   /// importer and Excel exporter at the same time. Every path reads the current inventory,
   /// category and country from ShrItems, so results depend on what is selected when a method is
   /// called rather than on values passed in.
   /// </summary>
   internal abstract class AWorksheet : IWorksheet, IInventoryDataManager, IExcelWorkbookImporter, IDataTimeseries, IExcelWorkbookExporter
   {
      /// <summary>
      /// Read from Program.Translator once, when the instance is built; getText goes through this
      /// field, while ImportExcelWorkbook calls Program.Translator directly.
      /// </summary>
      private ITranslator Translator = Program.Translator;

      /// <summary>
      /// Database helpers and shared state are read from the singletons once, here. DataTable, the
      /// chart data, an identifier built from an empty string and an empty parameter list are
      /// created. SelectedParameter stays null until a caller sets it, and the export, validation
      /// and table-building paths check for that.
      /// </summary>
      public AWorksheet(string worksheetName, string xmlElementName)
      {
         ShrItems = SharedItems.Instance;
         WorksheetRemark = string.Empty;

         CmdFactory = DatabaseManager.Instance.CommandFactory;
         CmdExecutor = DatabaseManager.Instance.CommandExecutor;

         WorksheetName = worksheetName;
         WorksheetXmlElementName = xmlElementName;

         DataTable = new DataTable();
         TimeseriesChartData = new TimeseriesChartData();
         RowIdentifier = new TimeseriesRowIdentifier(string.Empty);
         Parameters = new List<ITimeseriesParameter>();
      }

      protected ICommandFactory CmdFactory { get; set; }
      protected CommandExecutor CmdExecutor { get; set; }
      protected SharedItems ShrItems { get; set; }

      /// <summary>
      /// One object reused by every GetChartData call: its table is cleared and refilled each time,
      /// so a caller that kept an earlier result sees it overwritten.
      /// </summary>
      private TimeseriesChartData TimeseriesChartData { get; set; }

      /// <summary>
      /// Holds the text SaveWorksheetRemark writes; FillWorksheetRemark puts the loaded remark on
      /// the IpccDataTable, not here.
      /// </summary>
      public string WorksheetRemark { get; set; }

      /// <summary>
      /// Serves as a table name in GetRowCount and ClearDatabaseTables, as the worksheet key for
      /// remarks, and as the key for copying uncertainty rows.
      /// </summary>
      public string WorksheetName { get; private set; }
      public string WorksheetXmlElementName { get; private set; }

      /// <summary>
      /// The Fill and Save uncertainty methods key their rows by this name, whereas the three Copy
      /// methods use WorksheetName; an override that returns another name changes only the former.
      /// </summary>
      public virtual string UncertaintiesWorksheetName { get { return WorksheetName; } }

      /// <summary>
      /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
      /// "Land's" becomes "Land''s". Null comes back as null, and C# string concatenation turns it
      /// into nothing, giving an empty literal ''.
      /// </summary>
      private static string EscapeSqlString(string value)
      {
         return value == null ? null : value.Replace("'", "''");
      }

      /// <summary>
      /// Runs the three initialization steps in a fixed order: worksheet data, then activity-data
      /// uncertainties, then emission-factor uncertainties. The overload taking a country (below)
      /// keeps the same order but routes the first step through the country-aware hook.
      /// </summary>
      public virtual void InitializeInventoryData(Inventory inventory)
      {
         InitializeInventoryWorksheetData(inventory);
         InitializeInventoryUncertaintyActivityData(inventory);
         InitializeInventoryUncertaintyEFData(inventory);
      }

      /// <summary>
      /// The base ignores the country and falls back to the one-argument form; only subclasses
      /// whose data depends on the country need to override this.
      /// </summary>
      protected virtual void InitializeInventoryWorksheetData(Inventory inventory, Country country)
      {
         InitializeInventoryWorksheetData(inventory);
      }

      protected abstract void InitializeInventoryWorksheetData(Inventory inventory);

      protected abstract void InitializeInventoryUncertaintyActivityData(Inventory inventory);

      protected abstract void InitializeInventoryUncertaintyEFData(Inventory inventory);

      /// <summary>
      /// Copies in this order: worksheet activity and emission data, remarks, activity-data
      /// uncertainties, then emission-factor uncertainties. Every step reads rows of the source
      /// inventory and inserts them under the target inventory id.
      /// </summary>
      public virtual void CopyInventoryData(Inventory sourceInventory, Inventory targetInventory)
      {
         CopyInventoryWorksheetData(sourceInventory, targetInventory);
         CopyInventoryUncertaintyActivityData(sourceInventory, targetInventory);
         CopyInventoryUncertaintyEFData(sourceInventory, targetInventory);
      }

      protected virtual void CopyInventoryWorksheetData(Inventory sourceInventory, Inventory targetInventory)
      {
         CopyInventoryWorksheetActivityAndEmissionData(sourceInventory, targetInventory);
         CopyInventoryWorksheetDocumentation(sourceInventory, targetInventory);
      }

      protected abstract void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory);

      /// <summary>
      /// A single INSERT ... SELECT that duplicates every remark row of this worksheet from the
      /// source inventory, for all IPCC codes, with the target id written in as a literal. An empty
      /// source inserts nothing, and existing target rows are not deleted first.
      /// </summary>
      protected virtual void CopyInventoryWorksheetDocumentation(Inventory sourceInventory, Inventory targetInventory)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string SqlCmd = string.Empty;

         SqlCmd = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) ";
         SqlCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", worksheet, ";
         SqlCmd += "ipcc_code, remark ";
         SqlCmd += "FROM worksheet_remark WHERE ";
         SqlCmd += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
         SqlCmd += "worksheet = '" + EscapeSqlString(WorksheetName) + "'";

         cmd.CommandText = SqlCmd;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// Same pattern as the remark copy: all activity-data uncertainty rows of this worksheet move
      /// from the source inventory to the target inventory id, keeping each IPCC code with its
      /// lower and upper limit.
      /// </summary>
      protected virtual void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string SqlCmd = string.Empty;

         SqlCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
         SqlCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, ad_u_lower, ad_u_upper ";
         SqlCmd += "FROM uncertainty_ad WHERE ";
         SqlCmd += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
         SqlCmd += "worksheet = '" + EscapeSqlString(WorksheetName) + "'";

         cmd.CommandText = SqlCmd;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// Same pattern again for emission-factor uncertainties, which also carry gas_id, so each gas
      /// keeps its own lower and upper limit in the target inventory.
      /// </summary>
      protected virtual void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string SqlCmd = string.Empty;

         SqlCmd = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
         SqlCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, gas_id, ";
         SqlCmd += "ef_u_lower, ef_u_upper ";
         SqlCmd += "FROM uncertainty_ef WHERE ";
         SqlCmd += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
         SqlCmd += "worksheet = '" + EscapeSqlString(WorksheetName) + "'";

         cmd.CommandText = SqlCmd;
         CmdExecutor.executeNonQuery(cmd);
      }

      public abstract void InitializeIpccDataTable(IpccDataTable ipccDataTable);

      protected abstract void FillWorksheetData(IpccDataTable ipccDataTable);

      /// <summary>
      /// Initializes lazily: only when InventoryDataInitialized reports false are the current
      /// inventory's data set up before filling. The base check always answers true, so here it
      /// never triggers. Worksheet rows are filled before the remark.
      /// </summary>
      public virtual void FillIpccDataTable(IpccDataTable ipccDataTable)
      {
         if (!InventoryDataInitialized(ShrItems.CurrentInventory, ShrItems.Country))
            InitializeInventoryData(ShrItems.CurrentInventory, ShrItems.Country);

         FillWorksheetData(ipccDataTable);
         FillWorksheetRemark(ipccDataTable);
      }

      /// <summary>
      /// Loads the remark stored for the current inventory, this worksheet and the currently
      /// selected IPCC code.
      /// </summary>
      protected virtual void FillWorksheetRemark(IpccDataTable ipccDataTable)
      {
         string sqlCmd = string.Empty;
         DbCommand cmd = CmdFactory.getDbCommand();
         // Cleared first so that when no remark row exists the table shows an empty remark instead
         // of one left from an earlier category.
         ipccDataTable.WorksheetRemark = string.Empty;

         sqlCmd = "SELECT remark FROM worksheet_remark WHERE ";
         sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         sqlCmd += "worksheet = '" + EscapeSqlString(WorksheetName) + "' AND ";
         sqlCmd += "ipcc_code = '" + EscapeSqlString(ShrItems.IpccCategory.IpccCode) + "'";

         cmd.CommandText = sqlCmd;
         // executeScalar returns the first column of the first row; a missing row (null) and a
         // NULL remark (DBNull) both leave the empty string set above.
         Object queryResult = CmdExecutor.executeScalar(cmd);
         if (queryResult != System.DBNull.Value && queryResult != null)
            ipccDataTable.WorksheetRemark = Convert.ToString(queryResult);
      }

      protected abstract void AddRow(DataRow row);
      protected abstract void ModifyRow(DataRow row);
      protected abstract void DeleteRow(DataRow row);

      /// <summary>
      /// Each row is dispatched on its RowState to the subclass's AddRow, DeleteRow or ModifyRow;
      /// Unchanged and Detached rows are skipped. A Deleted row's current values cannot be read, so
      /// a DeleteRow override has to use DataRowVersion.Original to find its keys.
      /// </summary>
      public virtual void SaveIpccDataTable(IpccDataTable ipccDataTable, bool acceptChanges)
      {
         string SqlCmd = string.Empty;
         DbCommand cmd = CmdFactory.getDbCommand();

         foreach (DataRow ipccRow in ipccDataTable.Rows)
            switch (ipccRow.RowState)
            {
               case DataRowState.Added:
                  AddRow(ipccRow);
                  break;
               case DataRowState.Deleted:
                  DeleteRow(ipccRow);
                  break;
               case DataRowState.Modified:
                  ModifyRow(ipccRow);
                  break;
            }

         // AcceptChanges drops the Deleted rows and marks the rest Unchanged, so a second save
         // would write nothing; passing false keeps the pending states for the caller.
         if (acceptChanges)
            ipccDataTable.AcceptChanges();
      }

      /// <summary>
      /// Convenience form that always accepts changes after saving.
      /// </summary>
      public virtual void SaveIpccDataTable(IpccDataTable ipccDataTable)
      {
         this.SaveIpccDataTable(ipccDataTable, true);
      }

      /// <summary>
      /// Gets total number of rows of the worksheet
      /// </summary>
      /// <returns>Number of rows</returns>
      public virtual int GetRowCount()
      {
         string SqlCmd = string.Empty;
         // Counts rows in the table named WorksheetName for the current inventory and category.
         SqlCmd = "SELECT count(*) FROM " + WorksheetName + " WHERE ";
         SqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         SqlCmd += "ipcc_code = '" + EscapeSqlString(ShrItems.IpccCategory.IpccCode) + "'";
         DbCommand cmd = CmdFactory.getDbCommand();
         cmd.CommandText = SqlCmd;
         Object queryResult = CmdExecutor.executeScalar(cmd);
         // A null or DBNull scalar counts as 0; otherwise the value is converted, e.g. a count of
         // 12 returns 12.
         if (queryResult == System.DBNull.Value || queryResult == null)
            return 0;
         else
            return Convert.ToInt32(queryResult);
      }

      /// <summary>
      /// Saves the worksheet remark
      /// </summary>
      public virtual void SaveWorksheetRemark()
      {
         string SqlCmd = string.Empty;
         // Save in two steps: first try to update the remark row for inventory, worksheet and
         // category.
         SqlCmd = "UPDATE worksheet_remark SET ";
         SqlCmd += "remark = '" + EscapeSqlString(WorksheetRemark) + "' WHERE ";
         SqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         SqlCmd += "worksheet = '" + EscapeSqlString(WorksheetName) + "' AND ";
         SqlCmd += "ipcc_code = '" + EscapeSqlString(ShrItems.IpccCategory.IpccCode) + "'";
         DbCommand cmd = CmdFactory.getDbCommand();
         cmd.CommandText = SqlCmd;
         // executeNonQuery returns the number of affected rows; 0 means no remark row existed yet,
         // so the same command object is reused for an INSERT. With one existing row the UPDATE
         // returns 1 and no insert happens.
         if (CmdExecutor.executeNonQuery(cmd) == 0)
         {
            SqlCmd = "INSERT INTO worksheet_remark (inventory_id, worksheet, ipcc_code, remark) VALUES (";
            SqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            SqlCmd += "'" + EscapeSqlString(WorksheetName) + "', ";
            SqlCmd += "'" + EscapeSqlString(ShrItems.IpccCategory.IpccCode) + "', ";
            SqlCmd += "'" + EscapeSqlString(WorksheetRemark) + "')";
            cmd.CommandText = SqlCmd;
            CmdExecutor.executeNonQuery(cmd);
         }
      }

      public abstract void InitializeEFTable(IpccEfTable efTable);
      public abstract void fillEFTable(IpccEfTable efTable, CrateEFParams param);

      /// <summary>
      /// Computes the emissions for a given year or for all years (0) for the selected ipccCodeList
      /// </summary>
      /// <param name="inventoryYear">Inventory year or 0 for all years</param>
      /// <param name="ipccCodeList">The list of ipcc codes used for computation</param>
      /// <param name="gasId">The gas id to compute for</param>
      /// <returns>Emission data</returns>
      public abstract Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId);

      /// <summary>
      /// Computes the emissions for a given year or for all years (0) for the selected ipccCodeList
      /// and, if required, adds worksheet related emissions
      /// this can be used for example to add the AFOLU related emissions to the total for validation reasons
      /// </summary>
      /// <param name="inventoryYear">Inventory year or 0 for all years</param>
      /// <param name="ipccCodeList">The list of ipcc codes used for computation</param>
      /// <param name="gasId">The gas id to compute for</param>
      /// <param name="includeRelated">true to include worksheet related emissions</param>
      /// <returns>Emission data</returns>
      public virtual Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, bool includeRelated)
      {
         // The subclass computes its own emissions first; related worksheets are added afterwards
         // only when includeRelated is true.
         Emission emissions = this.ComputeEmissions(inventoryYear, ipccCodeList, gasId);
         if (includeRelated)
         {
            foreach (IWorksheetRelated relatedWorksheet in WSManager.RelatedWorksheets)
            {
               bool doCompute = false;
               // A related worksheet takes part when any one of its target IPCC codes is in the
               // selected list; the loop keeps scanning after a hit, but one match is enough.
               foreach (string targetIpccCode in relatedWorksheet.IpccCodeTargetList)
                  if (ipccCodeList.Contains(targetIpccCode))
                     doCompute = true;

               // if the parent ipcc category is currently selected, the related worksheets must
               // be computed as well
               if (doCompute)
               {
                  Emission relatedEmissions = relatedWorksheet.ComputeRelatedEmissions(inventoryYear, ipccCodeList, gasId);
                  // Results whose Tag is set are left out of the sum; only untagged results are
                  // added with the Emission + operator.
                  if (relatedEmissions.Tag == null)
                     emissions += relatedEmissions;
               }
            }
         }

         return emissions;
      }

      public abstract void AddEmissions(DataRow row, short year, IpccAggList ipccAggList);

      /// <summary>
      /// Adds emission data to an ipcc aggregation list row
      /// and, if required, adds worksheet related emissions
      /// this can be used for example to add the AFOLU related emissions to the total for validation reasons
      /// </summary>
      /// <param name="year">Inventory year or 0 for all years</param>
      /// <param name="ipccAggList">Ipcc aggregation list</param>
      /// <param name="includeRelated">true to include worksheet related emissions</param>
      public virtual void AddEmissions(DataRow row, short year, IpccAggList ipccAggList, bool includeRelated)
      {
         // The subclass writes its own emissions into the row first; each related worksheet whose
         // target codes overlap ipccAggList.IpccCodeList then adds its share into the same row.
         AddEmissions(row, year, ipccAggList);
         if (includeRelated)
         {
            foreach (IWorksheetRelated relatedWorksheet in WSManager.RelatedWorksheets)
            {
               bool doAdd = false;
               foreach (string targetIpccCode in relatedWorksheet.IpccCodeTargetList)
                  if (ipccAggList.IpccCodeList.Contains(targetIpccCode))
                     doAdd = true;

               // if the parent ipcc category is currently selected, the related worksheets must
               // be computed as well
               if (doAdd)
               {
                  relatedWorksheet.AddRelatedEmissions(row, year, ipccAggList);
               }
            }
         }
      }

      public abstract IList<Activity> GetActivityList(short inventoryYear, string ipccCode);

      public abstract void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT);

      /// <summary>
      /// Reads the lower and upper activity-data limits for the inventory and category given in
      /// param. The worksheet key is UncertaintiesWorksheetName.
      /// </summary>
      public virtual void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string sqlCmd = string.Empty;

         sqlCmd = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad WHERE ";
         sqlCmd += "inventory_id = " + param.InventoryId.ToString() + " AND ";
         sqlCmd += "ipcc_code = '" + EscapeSqlString(param.IpccCategory.IpccCode) + "' AND ";
         sqlCmd += "worksheet = '" + EscapeSqlString(UncertaintiesWorksheetName) + "'";

         cmd.CommandText = sqlCmd;
         // The delegate runs once per returned row, so with several rows the last one wins. When
         // no row exists, adLimits keeps whatever values the caller put in. A NULL column would
         // make the cast to double throw.
         CmdExecutor.executeReader(cmd, delegate (IDataRecord data)
         {
            adLimits.LowerLimit = (double)data["ad_u_lower"];
            adLimits.UpperLimit = (double)data["ad_u_upper"];
         });
      }

      /// <summary>
      /// Same lookup as the activity-data version, narrowed further by gas_id, with a fallback to
      /// computed defaults when nothing is stored.
      /// </summary>
      public virtual void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string sqlCmd = string.Empty;

         sqlCmd = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef WHERE ";
         sqlCmd += "inventory_id = " + param.InventoryId.ToString() + " AND ";
         sqlCmd += "ipcc_code = '" + EscapeSqlString(param.IpccCategory.IpccCode) + "' AND ";
         sqlCmd += "worksheet = '" + EscapeSqlString(UncertaintiesWorksheetName) + "' AND ";
         sqlCmd += "gas_id = " + param.Gas.Id.ToString();

         cmd.CommandText = sqlCmd;

         // Set inside the delegate, so it becomes true only when at least one row was read.
         bool exist = false;
         CmdExecutor.executeReader(cmd, delegate (IDataRecord data)
         {
            exist = true;
            efLimits.LowerLimit = (double)data["ef_u_lower"];
            efLimits.UpperLimit = (double)data["ef_u_upper"];
         });

         // The defaults are copied into the caller's object.
         if (!exist)
         {
            EfLimits defaults = ComputeDefaultEFUncertainties(param);
            efLimits.LowerLimit = defaults.LowerLimit;
            efLimits.UpperLimit = defaults.UpperLimit;
         }
      }

      /// <summary>
      /// Save in two steps for activity-data limits. The row is keyed by ShrItems.CurrentInventory,
      /// while only the category comes from param; numbers go through
      /// Utilities.ToCultureInvariantString rather than ToString.
      /// </summary>
      public virtual void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string sqlCmd = string.Empty;

         sqlCmd = "UPDATE uncertainty_ad SET ";
         sqlCmd += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
         sqlCmd += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
         sqlCmd += "WHERE ";
         sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         sqlCmd += "ipcc_code = '" + EscapeSqlString(param.IpccCategory.IpccCode) + "' AND ";
         sqlCmd += "worksheet = '" + EscapeSqlString(UncertaintiesWorksheetName) + "'";

         cmd.CommandText = sqlCmd;
         // Zero affected rows means nothing was stored for this inventory, category and worksheet,
         // so the same command is reused to insert a new row with both limits.
         if (CmdExecutor.executeNonQuery(cmd) == 0)
         {
            sqlCmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlCmd += "'" + EscapeSqlString(param.IpccCategory.IpccCode) + "', ";
            sqlCmd += "'" + EscapeSqlString(UncertaintiesWorksheetName) + "', ";
            sqlCmd += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sqlCmd += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

            cmd.CommandText = sqlCmd;
            CmdExecutor.executeNonQuery(cmd);
         }
      }

      /// <summary>
      /// Same two-step save for emission-factor limits, with gas_id as part of the key in both the
      /// UPDATE and the INSERT.
      /// </summary>
      public virtual void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
      {
         DbCommand cmd = CmdFactory.getDbCommand();
         string sqlCmd = string.Empty;

         sqlCmd = "UPDATE uncertainty_ef SET ";
         sqlCmd += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
         sqlCmd += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
         sqlCmd += "WHERE ";
         sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         sqlCmd += "ipcc_code = '" + EscapeSqlString(param.IpccCategory.IpccCode) + "' AND ";
         sqlCmd += "worksheet = '" + EscapeSqlString(UncertaintiesWorksheetName) + "' AND ";
         sqlCmd += "gas_id = " + param.Gas.Id.ToString();

         cmd.CommandText = sqlCmd;
         if (CmdExecutor.executeNonQuery(cmd) == 0)
         {
            sqlCmd = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
            sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            sqlCmd += "'" + EscapeSqlString(param.IpccCategory.IpccCode) + "', ";
            sqlCmd += "'" + EscapeSqlString(UncertaintiesWorksheetName) + "', ";
            sqlCmd += param.Gas.Id.ToString() + ", ";
            sqlCmd += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sqlCmd += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

            cmd.CommandText = sqlCmd;
            CmdExecutor.executeNonQuery(cmd);
         }
      }

      /// <summary>
      /// Base defaults are 0 for both limits; FillEfUncertainties copies these into the caller's
      /// object whenever no stored row matches, so subclasses override this to supply other values.
      /// </summary>
      public virtual EfLimits ComputeDefaultEFUncertainties(CrateUncertaintyParams param)
      {
         EfLimits limits = new EfLimits();

         limits.LowerLimit = 0;
         limits.UpperLimit = 0;

         return limits;
      }

      /// <summary>
      /// Converts the worksheet data and documentation to an xml representation and fills the root element
      /// </summary>
      /// <param name="xmlRootElement">The root element to fill the data into</param>
      /// <param name="ipccCode">The ipccCode which should be exported</param>
      public virtual void FillXmlRootElement(XmlElement xmlRootElement, string ipccCode)
      {
         // Data records are appended to the root before the remark records, so remarks always
         // follow the data in the export.
         FillXmlWorksheetData(xmlRootElement, ipccCode);
         FillXmlWorksheetRemark(xmlRootElement, ipccCode);
      }

      /// <summary>
      /// Method to fill the worksheet data into the xml root element
      /// </summary>
      /// <param name="xmlRootElement">The root element to fill the data into</param>
      /// <param name="ipccCode">The ipccCode which should be exported</param>
      protected abstract void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode);

      /// <summary>
      /// Method to fill the worksheet remark into the xml root element
      /// </summary>
      /// <param name="xmlRootElement">The root element to fill the data into</param>
      /// <param name="ipccCode">The ipccCode which should be exported</param>
      protected virtual void FillXmlWorksheetRemark(XmlElement xmlRootElement, string ipccCode)
      {
         // Each matching remark row becomes one record element appended to the root, built with
         // the root's own document so the new nodes can be inserted.
         DbCommand cmd = CmdFactory.getDbCommand();
         const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
         string sqlCmd = "SELECT ipcc_code, remark FROM worksheet_remark WHERE ";
         sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
         sqlCmd += "worksheet = '" + EscapeSqlString(WorksheetName) + "' AND ";
         // Besides the requested code, remarks stored with an empty or NULL ipcc_code are exported
         // too, so a worksheet-wide remark travels with every category's export.
         sqlCmd += "(ipcc_code = '" + EscapeSqlString(ipccCode) + "' OR ipcc_code = '' OR ipcc_code IS NULL)";
         cmd.CommandText = sqlCmd;

         this.CmdExecutor.executeReader(cmd, delegate (IDataRecord rd)
         {
            // Resulting shape per row: record/worksheetRemark with child elements worksheet,
            // ipccCode and remark; the worksheet element holds this instance's name, not a column
            // value.
            XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
            XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheetRemark");
            XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("worksheet");
            xmlDataElement.InnerText = this.WorksheetName;
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            xmlDataElement.InnerText = rd["ipcc_code"].ToString();
            xmlElement.AppendChild(xmlDataElement);

            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("remark");
            // A NULL remark is written as an empty element carrying nil="true" in the XML Schema
            // instance namespace, so it can be told apart from an empty string.
            if (rd["remark"] != System.DBNull.Value)
               xmlDataElement.InnerText = (string)rd["remark"];
            else
               xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
            xmlElement.AppendChild(xmlDataElement);

            xmlRecordElement.AppendChild(xmlElement);
            xmlRootElement.AppendChild(xmlRecordElement);
         });
      }

      /// <summary>
      /// Saves an xml data-record to the worksheet in the database
      /// </summary>
      /// <param name="xmlRecord">The xml data-record to save to the database</param>
      /// <param name="ipccList">An ArrayList with the ipcc codes of the exported data</param>
      public abstract void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, System.Action<string> handleIpccCode);

      /// <summary>
      /// Deletes only rows of the table named WorksheetName for one inventory and category; remark
      /// and uncertainty rows are left in place.
      /// </summary>
      public virtual void ClearDatabaseTables(int inventoryId, string ipccCode)
      {
         string SqlCmd = string.Empty;
         SqlCmd = "DELETE FROM " + WorksheetName + " WHERE ";
         SqlCmd += "inventory_id = " + inventoryId.ToString() + " AND ";
         SqlCmd += "ipcc_code = '" + EscapeSqlString(ipccCode) + "'";
         DbCommand cmd = CmdFactory.getDbCommand();
         cmd.CommandText = SqlCmd;
         CmdExecutor.executeNonQuery(cmd);
      }

      /// <summary>
      /// Event method which is fired before the Tier of the current IPCC Category is changed;
      /// </summary>
      /// <param name="ipccCode">The ipcc code of the current category</param>
      /// <param name="oldTierId">The old Tier Id</param>
      /// <param name="newTierId">The new Tier Id</param>
      /// <returns>true - if Tier change is okay, false - if Tier change is not allowed</returns>
      public virtual bool OnBeforeTierChanged(string ipccCode, int oldTierId, int newTierId)
      {
         // The base permits every tier change; overrides return false to block one.
         return true;
      }

      public virtual bool InventoryDataInitialized(Inventory inventory, Country country)
      {
         // The base reports every inventory as initialized, which makes FillIpccDataTable skip
         // lazy initialization unless a subclass overrides this.
         return true;
      }

      /// <summary>
      /// Same order as the one-argument version, but the worksheet-data step goes to the
      /// country-aware overload; the uncertainty steps do not get the country.
      /// </summary>
      public virtual void InitializeInventoryData(Inventory inventory, Country country)
      {
         InitializeInventoryWorksheetData(inventory, country);
         InitializeInventoryUncertaintyActivityData(inventory);
         InitializeInventoryUncertaintyEFData(inventory);
      }

      /// <summary>
      /// The country is dropped here and the copy proceeds exactly as the two-inventory form.
      /// </summary>
      public virtual void CopyInventoryData(Inventory sourceInventory, Inventory targetInventory, Country country)
      {
         CopyInventoryData(sourceInventory, targetInventory);
      }

		#region IExcelWorkbookImporter Members
		/// <summary>
		/// Flow: a before-begin event that can cancel, a begin event with the record count, one
		/// progress event per spreadsheet row while matching rows and copying values into
		/// DataTable, then one SaveTimeseriesData call and a finish event. Any failure ends in an
		/// error event instead of an exception.
		/// </summary>
		public virtual void ImportExcelWorkbook(Workbook workbook)
		{
			string _ImportBeforeBeginText = Program.Translator.getTextByID(1217);
			ExcelWorkbookImportBeforeBeginEventArgs _ImportBeforeBeginEvent = new ExcelWorkbookImportBeforeBeginEventArgs(_ImportBeforeBeginText);
			// Handlers receive the args object and may set CancelImport; when they do, a cancel
			// event is raised and nothing is read from the workbook.
			this.OnImportBeforeBegin(_ImportBeforeBeginEvent);
			if (_ImportBeforeBeginEvent.CancelImport)
			{
				this.OnImportCancel(new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)));
				return;
			}

			try
			{
				#region worksheets and ranges
				// Both sheets are looked up by name; the data sheet carries the selected
				// parameter's table name, as ExportExcelWorkbook creates it.
				Worksheet _workbookDataSheet	= workbook.Worksheets[this.SelectedParameter.DbTableName];
				Worksheet _parametersSheet		= workbook.Worksheets["parameters"];

				#region string parameters
				// ws [parameters] -> F4-parameter
				int _r_VStart						= int.Parse(_parametersSheet.GetCell("A5").Value.ToString());
				// A5 holds the 0-based index of the first data row and the header row sits
				// directly above it. With the layout written by the export, A5 = 9, so column
				// names are read from row 8.
				int _rowStartIndex					= _r_VStart-1;
				int _r_VEnd							= int.Parse(_parametersSheet.GetCell("A6").Value.ToString()); // r_VEnd
				// Identifier columns come first in DataTable and are never imported, so value
				// columns start right after them; with two identifier parameters the first
				// imported column is 2. A7 gives the last column index, inclusive.
				int _c_VStart						= RowIdentifier.Parameters.Count;
				int _c_VEnd							= int.Parse(_parametersSheet.GetCell("A7").Value.ToString()); // c_VEnd
				#endregion

				#endregion

				// Both ends are inclusive: A5 = 9 and A6 = 13 give 5 records.
				int _numberOfRecords				= _r_VEnd - _r_VStart + 1;

				this.OnImportBegin(new ExcelWorkbookImportBeginEventArgs(_numberOfRecords));

				DataRow	_dRow						= null;
				int		_recordCounter				= 0;
				int		_recordsSavedCounter		= 0;

				for (int __r_curr = _r_VStart; __r_curr <= _r_VEnd; __r_curr++)
				{
					_recordCounter++;
					OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(_recordCounter, "Row " + _recordCounter));

					_dRow = null;

					// With a row indexer, the nth spreadsheet row maps to the nth DataTable row,
					// and extra spreadsheet rows are skipped. Otherwise the row is found by
					// comparing its identifier cells with those in DataTable.
					if (this.RowIdentifier.Type == TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer)
					{
						if (this.DataTable.Rows.Count >= _recordCounter)
							_dRow = this.DataTable.Rows[_recordCounter - 1];
					}
					else
						_dRow = this.FindDataRowByIdentifier(this.DataTable.Rows, _workbookDataSheet.Rows[__r_curr]);

					if (_dRow != null)
					{
						_recordsSavedCounter++;
						for (int __c_curr = _c_VStart; __c_curr <= _c_VEnd; __c_curr++)
						{
							// The column name comes from the header row, not from the position, so
							// a value lands in the DataTable column whose name matches that
							// header; headers with no such column are ignored.
							string _colName = _workbookDataSheet.Rows[_rowStartIndex].Cells[__c_curr].Value.ToString();
							if (this.DataTable.Columns.Contains(_colName)) 
							{
								// Cells with no loaded value in DataTable, and cells that are
								// locked in the sheet, are skipped; the export locks empty and
								// non-editable cells, so those are never read back.
								if (_dRow[_colName] != null && _dRow[_colName] != System.DBNull.Value
									&& _workbookDataSheet.Rows[__r_curr].Cells[__c_curr].CellFormat.Locked != ExcelDefaultableBoolean.True)
								{
									if (_dRow[_colName] is ITimeseriesCell)
									{
										ITimeseriesCell tsCell = (ITimeseriesCell)_dRow[_colName];

										// Identifier cells are left unchanged even when their
										// sheet cell is unlocked.
										if (tsCell.Parameter.ParameterType != ParameterType.RowIdentifier)
										{
											// A copy is filled and assigned back because assigning
											// a new object marks the DataRow Modified, which is
											// the state SaveTimeseriesData looks for; changing the
											// existing cell in place would not change the row
											// state.
											ITimeseriesCell tsCellClone = tsCell.CreateCopy();

											try
											{
												tsCellClone.FromExcelValue(_workbookDataSheet.Rows[__r_curr].Cells[__c_curr].Value);
												_dRow[_colName] = tsCellClone;
											}
											catch (Exception ex)
											{
												// Row and column are shown 1-based to match what the
												// user sees in the spreadsheet. Returning here skips
												// SaveTimeseriesData, so no imported value is
												// written to the database.
												_ImportBeforeBeginText = "Error at row " + (__r_curr + 1).ToString() + ", column " + (__c_curr + 1).ToString() + ". ";
												_ImportBeforeBeginText += ex.Message;

												OnImportError(new ExcelWorkbookImportErrorEventArgs(_ImportBeforeBeginText));
												return;
											}
										}
									}
								}
							}
						}
					}
				}

				// All matched rows are written in one pass after the loop, and only after every
				// cell converted without error.
				this.SaveTimeseriesData();

				// Zero matched rows ends with a warning-icon message; otherwise the message shows
				// saved against total, e.g. 3/5.
				if (_recordsSavedCounter == 0)
					OnImportFinish(new ExcelWorkbookImportFinishEventArgs(this.getText(1225), MessageBoxIcon.Exclamation));
				else
					OnImportFinish(new ExcelWorkbookImportFinishEventArgs(String.Format("{0} {1}/{2}", this.getText(1226), _recordsSavedCounter, _numberOfRecords)));
			}
			catch (Exception ex)
			{
				// Failures outside the per-cell conversion, such as a missing sheet or a
				// non-numeric A5, end up here and are reported through the error event.
				_ImportBeforeBeginText = Program.Translator.getTextByID(1171) + " " + ex.Message;
				OnImportError(new ExcelWorkbookImportErrorEventArgs(_ImportBeforeBeginText));
			}
		}

		/// <summary>
		/// Checks the workbook against the current selection in order, and the first failing check
		/// raises WorkbookValidate with false and stops. The cells checked are the ones
		/// ExportExcelWorkbook writes: A1 category, A2 table, A3/B3 column and caption, A4 country,
		/// A5–A7 bounds.
		/// </summary>
		public virtual void ValidateExcelWorkbook(Workbook workbook)
		{
			try
			{
				if (this.SelectedParameter == null)
				{
					OnValidation(new ExcelWorkbookValidateEventArgs(this.getText(1227), false));
					return;
				}

				if (!workbook.Worksheets.Exists("parameters"))
				{
					OnValidation(new ExcelWorkbookValidateEventArgs(this.getText(1228), false));
					return;
				}

				// Multi-category containers skip the category check because their tables span
				// several IPCC codes. A null cell value makes ToString throw, and that is reported
				// by the catch below as a failed validation.
				string _ipccCodeStored = workbook.Worksheets["parameters"].GetCell("A1").Value.ToString();
				if (!(this.Container.ParentUC is IMultiCategoryUC) &&
					_ipccCodeStored != ShrItems.IpccCategory.IpccCode)
				{
					OnValidation(new ExcelWorkbookValidateEventArgs(String.Format("{0} {1}", this.getText(1229), _ipccCodeStored), false));
					return;
				}

				// The stored table name must equal the selected parameter's table, since the
				// import reads the data sheet under that name.
				string _selParamDbTableName = workbook.Worksheets["parameters"].GetCell("A2").Value.ToString();
				if (_selParamDbTableName != this.SelectedParameter.DbTableName)
				{
					OnValidation(new ExcelWorkbookValidateEventArgs(String.Format("{0} {1}", this.getText(1230), _selParamDbTableName), false));
					return;
				}

				// The column name is compared, and the caption from B3 is only used in the message
				// shown to the user.
				string _selParamColName = workbook.Worksheets["parameters"].GetCell("A3").Value.ToString();
				string _selParamCaption = workbook.Worksheets["parameters"].GetCell("B3").Value.ToString();
				if (_selParamColName != this.SelectedParameter.DbColumnName)
				{
					OnValidation(new ExcelWorkbookValidateEventArgs(String.Format("{0} {1}", this.getText(1231), _selParamCaption), false));
					return;
				}

				// only countries worksheets #############
				if (this is AWorksheetExt)
				{
					// Only country-specific worksheets compare the stored country code with the
					// current country.
					string _countryCode = workbook.Worksheets["parameters"].GetCell("A4").Value.ToString();
					if (_countryCode != ShrItems.Country.Code)
					{
						OnValidation(new ExcelWorkbookValidateEventArgs(String.Format("{0} {1}", this.getText(1232), _countryCode), false));
						return;
					}
				}
				// end------------

				int _r_VStart = 0;
				// A5, A6 and A7 must each be present and parse as an int, because the import
				// parses them with int.Parse without further checks.
				if (workbook.Worksheets["parameters"].GetCell("A5").Value == null ||
					!int.TryParse(workbook.Worksheets["parameters"].GetCell("A5").Value.ToString(), out _r_VStart))

				{
					OnValidation(new ExcelWorkbookValidateEventArgs(this.getText(1233), false));
					return;
				}

				int _r_VEnd = 0;
				if (workbook.Worksheets["parameters"].GetCell("A6").Value == null ||
					!int.TryParse(workbook.Worksheets["parameters"].GetCell("A6").Value.ToString(), out _r_VEnd))

				{
					OnValidation(new ExcelWorkbookValidateEventArgs(this.getText(1234), false));
					return;
				}

				int _c_VEnd = 0;
				if (workbook.Worksheets["parameters"].GetCell("A7").Value == null ||
					!int.TryParse(workbook.Worksheets["parameters"].GetCell("A7").Value.ToString(), out _c_VEnd))

				{
					OnValidation(new ExcelWorkbookValidateEventArgs(this.getText(1235), false));
					return;
				}

				// Checked last, after the parameter cells, so a workbook lacking the data sheet
				// reports that sheet's name.
				if (!workbook.Worksheets.Exists(this.SelectedParameter.DbTableName))
				{
					OnValidation(new ExcelWorkbookValidateEventArgs(String.Format("{0} {1}", this.getText(1236), this.SelectedParameter.DbTableName), false));
					return;
				}


				// Default args signal a successful validation.
				OnValidation(new ExcelWorkbookValidateEventArgs());
			}
			catch (Exception ex)
			{
				// Any exception, including a null cell value, counts as a failed validation with
				// the exception message as text.
				OnValidation(new ExcelWorkbookValidateEventArgs(ex.Message, false));
			}
		}

		#region IExcelWorkbookImporter Events
		public event EventHandler<ExcelWorkbookImportErrorEventArgs> ImportError;

		public event EventHandler<ExcelWorkbookImportProgressEventArgs> ImportProgressUpdate;

		public event EventHandler<ExcelWorkbookImportBeginEventArgs> ImportBegin;

		public event EventHandler<ExcelWorkbookImportBeforeBeginEventArgs> ImportBeforeBegin;

		public event EventHandler<ExcelWorkbookImportFinishEventArgs> ImportFinish;

		public event EventHandler<ExcelWorkbookImportCancelEventArgs> ImportCancel;

		public event EventHandler<ExcelWorkbookValidateEventArgs> WorkbookValidate;

		/// <summary>
		/// Each raiser calls its event only when a handler is attached; handlers run synchronously
		/// on the importing thread.
		/// </summary>
		protected virtual void OnImportError(ExcelWorkbookImportErrorEventArgs args)
		{
			if (ImportError != null)
				ImportError(this, args);
		}

		protected virtual void OnImportProgressUpdate(ExcelWorkbookImportProgressEventArgs args)
		{
			if (ImportProgressUpdate != null)
				ImportProgressUpdate(this, args);
		}

		protected virtual void OnImportBegin(ExcelWorkbookImportBeginEventArgs args)
		{
			if (ImportBegin != null)
				ImportBegin(this, args);
		}

		protected virtual void OnImportBeforeBegin(ExcelWorkbookImportBeforeBeginEventArgs args)
		{
			if (ImportBeforeBegin != null)
				ImportBeforeBegin(this, args);
		}

		protected virtual void OnImportFinish(ExcelWorkbookImportFinishEventArgs args)
		{
			if (ImportFinish != null)
				ImportFinish(this, args);
		}

		protected virtual void OnImportCancel(ExcelWorkbookImportCancelEventArgs args)
		{
			if (ImportCancel != null)
				ImportCancel(this, args);
		}

		protected virtual void OnValidation(ExcelWorkbookValidateEventArgs args)
		{
			if (WorkbookValidate != null)
				WorkbookValidate(this, args);
		}
		#endregion
		#endregion

		#region IExcelWorkbookExporter Members
		/// <summary>
		/// Builds a new workbook with a protected data sheet and a hidden "parameters" sheet that
		/// records the selection and the bounds of the data block. Returns null without raising any
		/// event when no parameter is selected or DataTable has no rows, and returns null after an
		/// error event when something throws.
		/// </summary>
		public virtual Workbook ExportExcelWorkbook()
		{
			if (this.SelectedParameter == null || this.DataTable.Rows.Count == 0)
				return null;

			try
			{
				#region workbook and worksheets
				Workbook _workbook				= new Workbook();
				Worksheet _workbookDataSheet	= _workbook.Worksheets.Add(this.SelectedParameter.DbTableName);
				// In a protected sheet only cells explicitly unlocked can be edited, so the later
				// Locked settings decide which values a user may change before re-import.
				_workbookDataSheet.Protected	= true;
				#endregion

				#region header definition
				int _rowIndex					= 0;
				int _exportProgressCounter		= 1;

				// The total equals the progress events raised: Parameters, Header and Columns,
				// plus one per data row; 10 rows give 13.
				OnExportBegin(new ExcelWorkbookExportBeginEventArgs(this.DataTable.Rows.Count + 3));

				#region row parameters sheet
				Worksheet _parameterSheet			= _workbook.Worksheets.Add("parameters");
				// Strongly hidden so the sheet does not appear in the normal sheet list.
				_parameterSheet.DisplayOptions.Visibility		= WorksheetVisibility.StrongHidden;
				// These four cells plus A5–A7, written later, are exactly what
				// ValidateExcelWorkbook compares with the current selection.
				_parameterSheet.GetCell("A1").Value = ShrItems.IpccCategory.IpccCode;
				_parameterSheet.GetCell("A2").Value = this.SelectedParameter.DbTableName;
				_parameterSheet.GetCell("A3").Value = this.SelectedParameter.DbColumnName;
				_parameterSheet.GetCell("B3").Value = this.SelectedParameter.Caption;
				_parameterSheet.GetCell("A4").Value = ShrItems.Country.Code;

				OnExportProgressUpdate(new ExcelWorkbookExportProgressEventArgs(_exportProgressCounter++, "Parameters"));
				#endregion

				_workbookDataSheet.Columns[0].Width = 3500;

				// Seven label rows fill rows 0 to 6; the last one does not advance _rowIndex, so
				// it stays 6 after the Parameter row.
				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Generated:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = DateTime.Now.ToString();
				_rowIndex++;

				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Country:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = ShrItems.Country.Name;
				_rowIndex++;

				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Sector:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = Container.ParentUC.Sector;
				_rowIndex++;

				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Category:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = Container.ParentUC.Category;
				_rowIndex++;

				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Subcategory:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = Container.ParentUC.SubCategory;
				_rowIndex++;

				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Sheet:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = Container.ParentUC.Sheet;
				_rowIndex++;

				_workbookDataSheet.Rows[_rowIndex].Cells[0].Value = "Parameter:";
				_workbookDataSheet.Rows[_rowIndex].Cells[0].CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
				_workbookDataSheet.Rows[_rowIndex].Cells[1].Value = SelectedParameter.Caption;

				OnExportProgressUpdate(new ExcelWorkbookExportProgressEventArgs(_exportProgressCounter++, "Header"));
				#endregion

				#region column headers
				int _cIndex						= 0;
				// Skips one blank row: the column headers go to row 8 and data starts at row 9.
				_rowIndex += 2;
				foreach (DataColumn _dc in DataTable.Columns)
				{
					WorksheetCell _wCell		= _workbookDataSheet.Rows[_rowIndex].Cells[_cIndex];
					_wCell.CellFormat.FillPattern = FillPatternStyle.Solid;
					_wCell.CellFormat.FillPatternForegroundColor = Color.LightGray;
					_wCell.Value				= _dc.Caption;
					_wCell.CellFormat.Font.Bold	= ExcelDefaultableBoolean.True;
					if (_wCell.Value != null)
					{
						// Widths are counted as 256 units per character, and an unset width (-1)
						// is replaced by the sheet default. A 9-character caption needs 2304; if
						// the column is narrower it becomes (9 + 3) * 256 = 3072.
						int _colWidthTest		= _workbookDataSheet.Columns[_cIndex].Width == -1 ? _workbookDataSheet.DefaultColumnWidth : _workbookDataSheet.Columns[_cIndex].Width;

						if (_wCell.Value.ToString().Length * 256 > _colWidthTest)
							_workbookDataSheet.Columns[_cIndex].Width = (_wCell.Value.ToString().Length + 3) * 256;
					}

					_cIndex++;
				}

				OnExportProgressUpdate(new ExcelWorkbookExportProgressEventArgs(_exportProgressCounter++, "Columns"));
				#endregion

				#region rows values
				// Written before the data loop: the header is at 8, so A5 = 9, the first data row,
				// which the import also treats as 0-based.
				_parameterSheet.GetCell("A5").Value	= _rowIndex + 1;

				foreach (DataRow _dRow in DataTable.Rows)
				{
					_rowIndex++;
					for (_cIndex = 0; _cIndex < DataTable.Columns.Count; _cIndex++)
					{
						// parameter
						ITimeseriesParameter _tsParam	= null;
						// Key 1 of a column's extended properties holds its parameter, set in
						// InitializeTimeseriesDataTable; columns without one stay locked.
						if (DataTable.Columns[_cIndex].ExtendedProperties.Contains(1) &&
							DataTable.Columns[_cIndex].ExtendedProperties[1] is ITimeseriesParameter)
						{
							_tsParam = (ITimeseriesParameter)DataTable.Columns[_cIndex].ExtendedProperties[1];
						}

						// create worksheet cell
						WorksheetCell _wCell		= _workbookDataSheet.Rows[_rowIndex].Cells[_cIndex];
						// Non-identifier parameter cells are unlocked first; the checks below can
						// lock them again for empty or non-editable values, and the last
						// assignment wins.
						if (_tsParam != null && _tsParam.ParameterType != ParameterType.RowIdentifier)
						{
							_wCell.CellFormat.Locked = ExcelDefaultableBoolean.False;
						}
						
						// initialize not editable cells
						if (_dRow[_cIndex] == null || _dRow[_cIndex] == System.DBNull.Value)
						{
							_wCell.CellFormat.FillPattern = FillPatternStyle.Solid;
							_wCell.CellFormat.FillPatternForegroundColor = Color.LightGray;
							_wCell.CellFormat.Locked = ExcelDefaultableBoolean.True;
						}
						else if (_dRow[_cIndex] is ITimeseriesCell)
						{
							ITimeseriesCell __tsCell = (ITimeseriesCell)_dRow[_cIndex];
							// ToExcelValue produces what the import later parses with
							// FromExcelValue and what FindDataRowByIdentifier compares with
							// identifier cells, so the round trip depends on these matching.
							_wCell.Value = __tsCell.ToExcelValue();

							if (!__tsCell.IsEditable)
							{
								_wCell.CellFormat.FillPattern = FillPatternStyle.Solid;
								_wCell.CellFormat.FillPatternForegroundColor = Color.LightGray;
								_wCell.CellFormat.Locked = ExcelDefaultableBoolean.True;
							}
						}
						else
						{
							_wCell.Value = _dRow[_cIndex];
						}

						if (_wCell.Value != null)
						{
							int _colWidthTest		= _workbookDataSheet.Columns[_cIndex].Width == -1 ? _workbookDataSheet.DefaultColumnWidth : _workbookDataSheet.Columns[_cIndex].Width;

							if (_wCell.Value.ToString().Length * 256 > _colWidthTest)
								_workbookDataSheet.Columns[_cIndex].Width = (_wCell.Value.ToString().Length + 3) * 256;
						}
					}

					OnExportProgressUpdate(new ExcelWorkbookExportProgressEventArgs(_exportProgressCounter++, "Data"));
				}

				// After the loop _rowIndex is the last data row, so 10 rows give A6 = 18 and the
				// import counts 18 - 9 + 1 = 10 records. A7 is the last column index.
				_parameterSheet.GetCell("A6").Value = _rowIndex;
				_parameterSheet.GetCell("A7").Value = DataTable.Columns.Count-1;
				#endregion

				OnExportFinish(new ExcelWorkbookExportFinishEventArgs(this.getText(1237)));

				return _workbook;
			}
			catch (Exception ex)
			{
				// Any failure raises ExportError with a prefix text and the exception message, and
				// the partial workbook is discarded.
				OnExportError(new ExcelWorkbookExportErrorEventArgs(String.Format("{0} {1}", this.getText(1238), ex.Message)));
				return null;
			}
		}

		#region IExcelWorkbookExporter Events
		public event EventHandler<ExcelWorkbookExportErrorEventArgs> ExportError;

		public event EventHandler<ExcelWorkbookExportProgressEventArgs> ExportProgressUpdate;

		public event EventHandler<ExcelWorkbookExportBeginEventArgs> ExportBegin;

		public event EventHandler<ExcelWorkbookExportBeforeBeginEventArgs> ExportBeforeBegin;

		public event EventHandler<ExcelWorkbookExportFinishEventArgs> ExportFinish;

		public event EventHandler<ExcelWorkbookExportCancelEventArgs> ExportCancel;

		/// <summary>
		/// Same pattern as the import raisers: each event fires only when a handler is attached.
		/// </summary>
		protected virtual void OnExportError(ExcelWorkbookExportErrorEventArgs args)
		{
			if (ExportError != null)
				ExportError(this, args);
		}

		protected virtual void OnExportProgressUpdate(ExcelWorkbookExportProgressEventArgs args)
		{
			if (ExportProgressUpdate != null)
				ExportProgressUpdate(this, args);
		}

		protected virtual void OnExportBegin(ExcelWorkbookExportBeginEventArgs args)
		{
			if (ExportBegin != null)
				ExportBegin(this, args);
		}

		protected virtual void OnExportBeforeBegin(ExcelWorkbookExportBeforeBeginEventArgs args)
		{
			if (ExportBeforeBegin != null)
				ExportBeforeBegin(this, args);
		}

		protected virtual void OnExportFinish(ExcelWorkbookExportFinishEventArgs args)
		{
			if (ExportFinish != null)
				ExportFinish(this, args);
		}

		protected virtual void OnExportCancel(ExcelWorkbookExportCancelEventArgs args)
		{
			if (ExportCancel != null)
				ExportCancel(this, args);
		}
		#endregion
		#endregion

		#region IDataTimeseries Members
		/// <summary>
		/// Event which will be trigger if data of the timeseries has been updated
		/// </summary>
		public EventHandler<EventArgs> DataUpdated { get; set; }

		/// <summary>
		/// reference to the ParentUC the timeseries is contained within
		/// </summary>
		public IUCTimeseriesDataEntry Container { get; set; }

		/// <summary>
		/// DataTable containing all timeseries data
		/// </summary>
		public DataTable DataTable { get; private set; }

		/// <summary>
		/// TimeseriesParameter List
		/// </summary>
		public IList<ITimeseriesParameter> Parameters { get; set; }

		/// <summary>
		/// Identifier for rows of the DataTable
		/// </summary>
		public TimeseriesRowIdentifier RowIdentifier { get; set; }

		/// <summary>
		/// timeseries parameter selected for data entry
		/// </summary>
		public ITimeseriesParameter SelectedParameter { get; set; }

		/// <summary>
		/// Method to prepare and initialize the DataTable
		/// </summary>
		public virtual void FillTimeseriesData()
		{
			// Columns must be built before filling, because the fill writes cells by column name.
			InitializeTimeseriesDataTable();
			FillSelectedParameterData();
		}
		#endregion

		#region IDataTimeseries methods
		/// <summary>
		/// Method to initialize the database of the timeseries
		/// </summary>
		protected virtual void InitializeTimeseriesDataTable()
		{				
			// Rows are cleared before the columns. Without a selected parameter the table is left
			// with no columns at all.
			DataTable.Clear();
			DataTable.Columns.Clear();
			DataColumn _dCol	= null;

			if (SelectedParameter == null)
				return;

			// row identifier
			foreach(ITimeseriesParameter _param in this.RowIdentifier.Parameters)
			{
				// One column per identifier parameter, added first and in RowIdentifier.Parameters
				// order; the Excel lookup by worksheet row relies on that order.
				_dCol			= new DataColumn(_param.DbColumnName, typeof(ITimeseriesCell));
				_dCol.Caption	= _param.Caption;
				_dCol.ExtendedProperties.Add(1, _param);
				DataTable.Columns.Add(_dCol);
			}

			// for year param
			foreach (KeyValuePair<int, short> _year in Inventory.GetExistingInventoryYears())
			{
				// Year columns are named by the year as text, for example "2005";
				// FillSelectedParameterValues finds them again with rd["year"].ToString(). Key 1
				// holds the selected parameter and key 2 the key from GetExistingInventoryYears.
				short _yr		= _year.Value;
				_dCol			= new DataColumn(_yr.ToString(), typeof(ITimeseriesCell));
				_dCol.Caption	= _year.Value.ToString();
				_dCol.ExtendedProperties.Add(1, SelectedParameter);
				_dCol.ExtendedProperties.Add(2, _year.Key);
				DataTable.Columns.Add(_dCol);
			}
		}

		/// <summary>
		/// Loads and Fills data into the DataTable for the selected parameter
		/// </summary>
		protected virtual void FillSelectedParameterData()
		{
			// Clear DataTable
			DataTable.Clear();

			// Fill identifier
			this.FillRowIdentifiers();

			// Fill ExET or EF data
			this.FillSelectedParameterValues();

			// accept changes
			this.DataTable.AcceptChanges();
		}

		/// <summary>
		/// Multi-category containers drop the category filter and country-specific worksheets add a
		/// country filter; the row-identifier type then decides whether rows are created blank or
		/// from distinct identifier values.
		/// </summary>
		protected virtual void FillRowIdentifiers()
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string SqlCmd = string.Empty;

			IpccCategory row_ipcc	= this.ShrItems.IpccCategory;
			Country row_country		= null;

			if (this.Container.ParentUC is IMultiCategoryUC)
				row_ipcc			= null;

			if (this is AWorksheetExt)
				row_country			= this.ShrItems.Country;

			if (this.RowIdentifier.Type == TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer)
				this.FillRowIdentifiersRowIndexer(row_ipcc, row_country);
			else
				this.FillRowIdentifiersDataIndexer(row_ipcc, row_country);
		}

		protected virtual void FillRowIdentifiersRowIndexer(IpccCategory ipcc, Country country)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd = string.Empty;

			// Groups the identifier table by inventory_id and orders the counts descending so the
			// inner TOP 1 yields the largest count; a null category or country leaves out that
			// filter.
			sqlCmd = "SELECT TOP 1 MAX(SELECT TOP 1 COUNT(*) FROM " + this.RowIdentifier.DbTableName + " WHERE 1 = 1";

			if (ipcc != null) sqlCmd += " AND ipcc_code = '" + EscapeSqlString(ipcc.IpccCode) + "'";
			if (country != null) sqlCmd += " AND country_code = '" + EscapeSqlString(country.Code) + "'";

			sqlCmd += " GROUP BY inventory_id ORDER BY COUNT(*) DESC, inventory_id) FROM " + this.RowIdentifier.DbTableName;

			cmd.CommandText = sqlCmd;

			// With no result the table stays empty, so the value fill finds no rows to index.
			object loadedData = this.CmdExecutor.executeScalar(cmd);
			if (loadedData == null || loadedData == System.DBNull.Value)
				return;

			// max-count of rows of all years
			int rowCount = (int)loadedData;
			
			// fill datatable
			for (int i = 0; i < rowCount; i++)
			{
				// Rows are created blank; FillSelectedParameterValues later puts the kth record of
				// each year into row k.
				DataRow drNew = this.DataTable.NewRow();
				this.DataTable.Rows.Add(drNew);
			}
		}

		protected virtual void FillRowIdentifiersDataIndexer(IpccCategory ipcc, Country country)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd = string.Empty;

			// The identifier object builds the query for its distinct values with the same
			// optional category and country filters.
			sqlCmd = this.RowIdentifier.GetDistinctListQuery(ipcc, country);

			cmd.CommandText = sqlCmd;

			this.CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				// OnBeforeNewRowIdentifierRow can reject a record, and then no row is added for
				// it.
				if (!this.OnBeforeNewRowIdentifierRow(rd))
					return;

				DataRow dr = this.DataTable.NewRow();

				// Only active parameters are filled here; passive identifier cells are written
				// while the values are loaded.
				foreach (ITimeseriesParameter activeParam in this.RowIdentifier.ActiveParameters)
				{
					ITimeseriesCell cell = activeParam.NewCell(rd);
					dr[activeParam.DbColumnName] = cell;

					this.OnNewRowIdentifierCell(cell, rd);
				}

				this.DataTable.Rows.Add(dr);
			});
		}

		/// <summary>
		/// Hook with a base that accepts every record.
		/// </summary>
		protected virtual bool OnBeforeNewRowIdentifierRow(IDataRecord rd)
		{
			return true;
		}

		/// <summary>
		/// Hook called after each identifier cell is stored in the new row but before the row is
		/// added; the base does nothing.
		/// </summary>
		protected virtual void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
		{
		}

		protected virtual void FillSelectedParameterValues()
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd = string.Empty;


			// Selects the year, the identifier and extra fields, the selected parameter's key
			// fields and its value column, so each record can be matched to a row and turned into
			// cells; nk and nkp are added only when the column names are set.
			sqlCmd = "SELECT i.[year], ";

			if (RowIdentifier.Parameters.Count > 0)
				sqlCmd += RowIdentifier.GetCommaSeparatedFieldList() + ", ";

			if (RowIdentifier.Extras.Count > 0)
				sqlCmd += RowIdentifier.GetCommaSeparatedExtrasFieldList() + ", ";

			sqlCmd += SelectedParameter.PrimaryKeyDefinitionList.GetCommaSeparatedFieldList(SelectedParameter.DbTableName) + ", ";
			sqlCmd += this.SelectedParameter.DbTableName + "." + this.SelectedParameter.DbColumnName;
			if (this.SelectedParameter.NkColumnName != null)
				sqlCmd += ", " + this.SelectedParameter.DbTableName + "." + this.SelectedParameter.NkColumnName + " as nk";

			if (this.SelectedParameter.ParentParameter != null && this.SelectedParameter.ParentParameter.NkColumnName != null)
				sqlCmd += ", " + this.SelectedParameter.ParentParameter.DbTableName + "." + this.SelectedParameter.ParentParameter.NkColumnName + " as nkp";
		
			// Joins the inventory table on inventory_id to get the year of each record.
			sqlCmd += " FROM " + this.SelectedParameter.DbTableName + ", inventory i";

			// When the parent parameter lives in another table, that table is joined on
			// inventory_id and on every parent key field; otherwise only the inventory join is
			// used.
			if (this.SelectedParameter.ParentParameter != null && this.SelectedParameter.DbTableName != this.SelectedParameter.ParentParameter.DbTableName)
			{
				sqlCmd += ", " + this.SelectedParameter.ParentParameter.DbTableName + " ";
				sqlCmd += "WHERE ";
				sqlCmd += this.SelectedParameter.ParentParameter.DbTableName + ".inventory_id = i.inventory_id";

				foreach (KeyValuePair<string, IPrimaryKeyDefinition> pkItem in this.SelectedParameter.ParentParameter.PrimaryKeyDefinitionList.Items)
					sqlCmd += " AND " + this.SelectedParameter.DbTableName + "." + pkItem.Key + " = " + this.SelectedParameter.ParentParameter.DbTableName + "." + pkItem.Key;
			}
			else
				sqlCmd += " WHERE " + this.SelectedParameter.DbTableName + ".inventory_id = i.inventory_id";

			// Category and country filters go on the parent table when there is one, otherwise on
			// the parameter's own table.
			if (!(this.Container.ParentUC is IMultiCategoryUC))
				sqlCmd += " AND " + (this.SelectedParameter.ParentParameter == null ? this.SelectedParameter.DbTableName : this.SelectedParameter.ParentParameter.DbTableName) + ".ipcc_code = '" + EscapeSqlString(this.ShrItems.IpccCategory.IpccCode) + "'";
			if (this is AWorksheetExt)
				sqlCmd += " AND " + (this.SelectedParameter.ParentParameter == null ? this.SelectedParameter.DbTableName : this.SelectedParameter.ParentParameter.DbTableName) + ".country_code = '" + EscapeSqlString(this.ShrItems.Country.Code) + "'";

			// restrictions
			foreach (KeyValuePair<string, IPrimaryKeyDefinition> pkItem in this.SelectedParameter.PrimaryKeyDefinitionList.GetPrimaryKeyDefinitionListWithRestrictions())
			{
				// Key fields that have a restriction value are fixed to that value, formatted by
				// Utilities.FormatPrimaryKeyValueToString.
				IPrimaryKeyValue pkValue = pkItem.Value.NewPrimaryKeyValue(pkItem.Value.RestrictionValue);
				sqlCmd += " AND " + this.SelectedParameter.DbTableName + "." + pkItem.Key + " = " + Utilities.FormatPrimaryKeyValueToString(pkValue);
			}

			// Ordering by year and then by key fields makes each year's records come in the same
			// order, which the per-year row index below relies on.
			sqlCmd += " ORDER BY i.[year], ";
			sqlCmd += SelectedParameter.PrimaryKeyDefinitionList.GetCommaSeparatedFieldList(SelectedParameter.DbTableName);

			cmd.CommandText = sqlCmd;

			// year and counter for each year (for rowIndex)
			short oldYear = -1;
			
			int rowIndex = 0;
			CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
			{
				#region fill datatable

				// The index restarts at 0 whenever the year changes: 2005 with three records fills
				// rows 0, 1, 2, then 2006 with two fills rows 0 and 1.
				if (oldYear != (short)rd["year"])
				{	// row-indexer im jahr zurücksetzen
					rowIndex = 0;
					oldYear = (short)rd["year"];
				}
			
				DataRow dr = null;
				if (RowIdentifier.Type == TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer)
				{
					// Relies on the blank rows from FillRowIdentifiersRowIndexer, whose count is
					// the largest number of records in any one inventory.
					dr = this.DataTable.Rows[rowIndex++];
				}
				else
				{
					// Records that match no identifier row give null and are dropped.
					dr = FindDataRowByIdentifier(this.DataTable.Rows, rd);
				}

				if (dr != null)
				{
					// Passive identifier cells are overwritten by every matching record, so after
					// the year-ordered query the last year's values remain.
					foreach (ITimeseriesParameter _param in RowIdentifier.PassiveParameters)
					{
						ITimeseriesCell _tsCell	= _param.NewCell(rd);
						dr[_param.DbColumnName]	= _tsCell;
					}

					// The hook may adjust the cell before it is stored in the column named after
					// the record's year.
					ITimeseriesCell tsCell		= SelectedParameter.NewCell(rd);
					OnNewTimeseriesCell(tsCell, rd);
					dr[rd["year"].ToString()]	= tsCell;
				}
				#endregion				
			});
		}

		/// <summary>
		/// With no active parameters every record maps to the first row. Otherwise a row matches
		/// when every key field of every active parameter's cell equals the field of the same name
		/// in the record; the first match is returned, or null.
		/// </summary>
		protected virtual DataRow FindDataRowByIdentifier(DataRowCollection rows, IDataRecord rd)
		{
			if (this.RowIdentifier.ActiveParameters.Count == 0)
				return rows[0];

			bool _valueEqu = true;
			foreach(DataRow dRow in rows)
			{
				// Reset per row so that a mismatch found on one row does not carry over to the
				// next.
				_valueEqu = true;

				foreach (ITimeseriesParameter param in this.RowIdentifier.ActiveParameters)
				{
					ITimeseriesCell parCell = dRow[param.DbColumnName] as ITimeseriesCell;
					// Equals is used on the boxed values, so a key stored as Int16 does not match
					// the same number read as Int32.
					foreach (KeyValuePair<string, IPrimaryKeyDefinition> pkItem in param.PrimaryKeyDefinitionList.Items)
						_valueEqu &= parCell.PrimaryKeys.Items[pkItem.Key].Equals(rd[pkItem.Key]);
				}

				if (_valueEqu)
				{
					return dRow;
				}
			}

			return null;
		}

		/// <summary>
		/// Spreadsheet version of the match: identifier values are compared as the export wrote
		/// them, through ToExcelValue.
		/// </summary>
		protected virtual DataRow FindDataRowByIdentifier(DataRowCollection rows, WorksheetRow wsRow)
		{
			if (this.RowIdentifier.ActiveParameters.Count == 0)
				return rows[0];

			bool _valueEqu = true;
			foreach (DataRow dRow in rows)
			{
				_valueEqu = true;

				foreach (ITimeseriesParameter param in this.RowIdentifier.ActiveParameters)
				{
					// The parameter's position in RowIdentifier.Parameters is also its spreadsheet
					// column, because identifier columns are exported first in that order.
					int _colIndex = this.RowIdentifier.Parameters.IndexOf(param);
					ITimeseriesCell parCell = dRow[param.DbColumnName] as ITimeseriesCell;

					// An empty identifier cell in the sheet can never match, so that DataTable row
					// is not chosen.
					if (wsRow.Cells[_colIndex].Value == null)
						_valueEqu = false;
					else
						_valueEqu &= parCell.ToExcelValue().Equals(wsRow.Cells[_colIndex].Value);
				}


				if (_valueEqu)
				{
					return dRow;
				}
			}

			return null;
		}

		protected virtual void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
		{
		}

		/// <summary>
		/// Only rows marked Modified are written, and for each such row every editable,
		/// non-identifier cell is updated, not only the changed ones. Each UPDATE targets the
		/// cell's own parameter table and the WHERE clause the cell builds for itself.
		/// </summary>
		public virtual void SaveTimeseriesData()
		{			
			DbCommand cmd = CmdFactory.getDbCommand();
			string sqlCmd = string.Empty;

			foreach (DataRow _dRow in DataTable.Rows)
			{
				if (_dRow.RowState == DataRowState.Modified)
				{
					foreach (DataColumn _dCol in DataTable.Columns)
					{
						ITimeseriesCell _tsCell = _dRow[_dCol.ColumnName] as ITimeseriesCell;
						if (_tsCell != null && _tsCell.Parameter.ParameterType != ParameterType.RowIdentifier && _tsCell.IsEditable)
						{
							sqlCmd = "UPDATE " + _tsCell.Parameter.DbTableName + " SET ";
							sqlCmd += _tsCell.Parameter.DbColumnName + " = " + Utilities.FormatTimeseriesCellToQueryValue(_tsCell) + " ";
							sqlCmd += "WHERE ";
							sqlCmd += _tsCell.GetQueryWhereClause();
							cmd.CommandText = sqlCmd;
							CmdExecutor.executeNonQuery(cmd);
						}
					}
				}
			}

            // Resets all rows to Unchanged so the next save or import starts from a clean state.
            DataTable.AcceptChanges();

			// Raised once per save, even when no row was modified.
			if (DataUpdated != null)
				DataUpdated(this, new EventArgs());
		}

		/// <summary>
		/// Builds chart input from one grid row: identifier cells are joined into the legend and
		/// every other column becomes one year-value point.
		/// </summary>
		public virtual TimeseriesChartData GetChartData(DataRowView dataRowView)
		{
			this.TimeseriesChartData.DataTable.Clear();
			this.TimeseriesChartData.ActiveRowLegend = String.Empty;

			string _identifierSeperator = "";
			foreach (DataColumn dataColumn in dataRowView.Row.Table.Columns)
			{
				ITimeseriesCell dataRowCellObject = dataRowView.Row[dataColumn.ColumnName] as ITimeseriesCell;
				if (dataRowCellObject != null && dataRowCellObject.Parameter.ParameterType == ParameterType.RowIdentifier)
				{
					// Identifier values are joined in column order with ", ", e.g. "Coal" and
					// "Boiler" give "Coal, Boiler".
					this.TimeseriesChartData.ActiveRowLegend += _identifierSeperator + dataRowCellObject.Value;
					_identifierSeperator = ", ";
				}
				else
				{
					DataRow dataRow = this.TimeseriesChartData.DataTable.NewRow();
					// The year comes from the column caption, which InitializeTimeseriesDataTable
					// set to the year as text.
					dataRow["year"]		= dataColumn.Caption;
					// A column without a timeseries cell is charted as zero, a cell without a value as no point.
					dataRow["value"]	= dataRowCellObject == null ? 0d : dataRowCellObject.Value ?? DBNull.Value;

					this.TimeseriesChartData.DataTable.Rows.Add(dataRow);
				}
			}

			// Accepted so the chart table holds only Unchanged rows.
			this.TimeseriesChartData.DataTable.AcceptChanges();

			return this.TimeseriesChartData;
		}
		#endregion

		/// <summary>
		/// Looks up a translated text by id through the instance's translator.
		/// </summary>
		protected string getText(int id)
		{
			return this.Translator.getTextByID(id);
		}
	}
}
