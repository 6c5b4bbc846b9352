using Infragistics.Excel;
using Infragistics.Win;
using Infragistics.Win.FormattedLinkLabel;
using Infragistics.Win.UltraWinGrid;
using PRILANIX.Properties;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

namespace PRILANIX
{
    /// <summary>
    /// This class should be used as the base class for each report handler (sectoral background data)
    /// that handles a grid for viewing and modifying a report
    /// </summary>
    public abstract class AbstractCrateReportHandler : ICrateReportHandler
    {
        #region Fields

        /// <summary>  
        /// The data source containing the data for this grid/sheet
        /// </summary>
        protected System.Data.DataTable dataSource;

        #endregion

        #region Properties        
        /// <summary>
        /// The tab key of the handler / report as it is displayed on screen
        /// </summary>
        public abstract string TabText { get; }

        protected Action LoopMethod
        {
            get;
            set;
        }

        protected string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        #region I18n strings

        /// <summary>
        /// Gets the 'Confidential' string from ipcc_app.xml so it can be used in result tables
        /// </summary>
        protected string Confidential
        {
            get { return getText(238); }
        }

        /// <summary>
        /// Gets the 'Not occuring' string from ipcc_app.xml so it can be used in result tables
        /// </summary>
        protected string NotOccuring
        {
            get { return getText(239); }
        }

        /// <summary>
        /// Gets the 'Included elsewhere' string from ipcc_app.xml so it can be used in result tables
        /// </summary>
        protected string IncludedElsewhere
        {
            get { return getText(237); }
        }

        /// <summary>
        /// Gets the 'Not estimated' string from ipcc_app.xml so it can be used in result tables
        /// </summary>
        protected string NotEstimated
        {
            get { return getText(214); }
        }
        
        #endregion

        public CommandExecutor CmdExecutor { get; set; }
	    public ICommandFactory CmdFactory { get; set; }

        protected SharedItems shrItems { get; set; }
        protected string ReportName { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AbstractCrateReportHandler(int headerRowsCount , string reportName, Action loopMethod)
        {
            // Database access and shared items are taken from the process-wide singletons once,
            // when the handler is constructed.
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            HeaderRowsCount = headerRowsCount;
            shrItems = SharedItems.Instance;
            ReportName = reportName;
            LoopMethod = loopMethod;


        }


        #region ICrateReportHandler Members

        /// <summary> 
        /// The unique identifier of the handler / report ( used for accessing the handler from the CrateReportsHandlerFactory.
        /// </summary>
        public string TabKey { get; set; }

        /// <summary>
		/// The data source for the handler / report 
		/// </summary>
		public System.Data.DataTable DataSource
		{
			get {   return this.dataSource; }
			protected set 
			{
				// if the datasource is the same, do not change values
				if (dataSource == value)
					return;

				this.dataSource = value;
                                
			    // InitializeDataSource runs after the field is set, so an implementation can read
			    // the new table through DataSource.
			    InitializeDataSource();
            }
		}

        /// <summary>  
        /// Any controls (textboxes, checkboxes, etc) that need to be bound to the data source can be handeled by
        /// implementing this method </summary>
        /// <param name="controls"></param>
        public virtual void BindControls(System.Collections.Generic.IDictionary<string, System.Windows.Forms.Control> controls)
        {
        }
        /// <summary>
        /// Set up the data source based on the abstract class this method is implemented in
        /// Should be called in the DataSource set only 
        /// </summary>
        public abstract void InitializeDataSource();
        /// <summary>
        /// Any room between the headers and the data should be saved in the handler.
        /// ie first column = bound to row 4 in excel then the headerrowcount =3
        /// </summary>
        public int HeaderRowsCount { get; protected set; }

        /// <summary>
        /// Called after the workbook object has been constructed. It is used to set various formatting options etc
        /// </summary>
        /// <param name="ws">The worksheet object of the current workbook object</param>
        /// <param name="headerBackColor">The default header color that should be used</param>
        /// <param name="headerForeColor">The default header font color that should be used</param>
        public abstract void CreateHeader(Worksheet ws, Color headerBackColor, Color headerForeColor);

        /// <summary>
        /// A single grid can have multiple layouts depending on the horizontal space (ie new cells for 1 page ) and vertical space available
        /// </summary>
        /// <param name="e">The InitializeLayout event argument.</param>
        public abstract void InitializeLayout(InitializeLayoutEventArgs e, string initializationType);

        /// <summary>
        /// These methods may be used if any colouring needs to be done to the cells/columns 
        /// or any other initalization needs to be done prior to the row being put 
        /// into view.        /// </summary>
        public abstract void InitializeRow(InitializeRowEventArgs e);

        /// <summary>
        /// Hides certain columns based on user selection defined in reports editor.
        /// </summary>
        /// <param name="e">The InitializeLayout event argument.</param>
        /// Keep virtual to maintain backward compatibility
        protected virtual void hideUnusedColumns(InitializeLayoutEventArgs e, string initializationType)
        {
        }

        /// <summary>
        /// When called it should save all the changes made to the datasource to the database
        /// </summary>
        public abstract void SaveChanges();

        /// <summary>
        /// A method used for setting the column styles based on the DataField type  (DataField.DataType) - excel.NumberFormat
        /// </summary>
        public abstract void SetColumnFormat(Infragistics.Win.UltraWinGrid.ColumnsCollection columnsCollection, string format);

        /// <summary>
        /// Reload a report and it's data 
        /// </summary>
        public virtual void Reload()
        {
            if (DataSource == null)
                return;

            DataSource.Clear();
            // Order matters: category labels are extended after the rows exist, aggregates are
            // computed after AfterDataReloading so they see its changes, and AcceptChanges comes
            // last so the reloaded rows count as unchanged rather than added.
            BeforeDataReloading();
            // LoopMethod is the row-filling delegate supplied by the constructor. It is called
            // with no null check, so a handler that can reach Reload must pass a non-null
            // delegate.
            LoopMethod();
            // ExtendCategoryLabel returns early when no row has an ipcc_code, so a report without
            // codes keeps its plain category text.
            ExtendCategoryLabel();
            AfterDataReloading();
            ComputeAggregatedValues();
            DataSource.AcceptChanges();
        }

        /// <summary>
        /// Overridable method called between after the data has been added, aggregated and data acceptced changes
        /// 
        /// </summary>
        protected virtual void AfterDataReloading()
        {
        }

        /// <summary>
        /// Overridable method called between after datasource.clear and loop method
        /// </summary>
        protected virtual void BeforeDataReloading()
        {
        }

        /// <summary>
        /// Populate the legend label for the given report (handler). By default it will try to read the legend from the database.
        /// </summary>
        /// <param name="legend">The legend that needs to be editted/updated</param>
        public virtual void FillLegends(UltraFormattedLinkLabel legend)
        {  
            // The label is emptied first so a report with no stored legend does not keep the
            // previous report's text.
            legend.Text = String.Empty;


            DbCommand getLegendByReport = CmdFactory.getDbCommand();
            string sqlCommand = String.Empty;

            sqlCommand = "SELECT legend_row FROM report_legend WHERE report_name = @reportName";

            getLegendByReport.CommandText = sqlCommand;
            addParameter(getLegendByReport, "@reportName", ReportName);
            object result = CmdExecutor.executeScalar(getLegendByReport);
            // The legend is set only when a row exists with a non-null legend_row; otherwise the
            // label stays empty.
            if (result != System.DBNull.Value && result != null)
            {
                legend.Value = result.ToString();
            }
        }

        /// <summary>
        /// Load the report documentation from the database
        /// </summary>
        public virtual string LoadDocumentation()
        {

            DbCommand getReportDocumentation = CmdFactory.getDbCommand();
            string sqlCommand = String.Empty;

            // The inventory id is written into the SQL text while the report name is passed as a
            // parameter; both together select the remark for the current inventory.
            sqlCommand = string.Format("SELECT remark FROM report_remark WHERE report_name = @reportName AND inventory_id = {0}", shrItems.CurrentInventory.InventoryId);

            getReportDocumentation.CommandText = sqlCommand;
            addParameter(getReportDocumentation, "@reportName", ReportName);

            object result = CmdExecutor.executeScalar(getReportDocumentation);
            // The lookup returns an empty string when no remark row exists or when the stored
            // remark is null.
            if (result != System.DBNull.Value && result != null)
                return (string)result;

            return string.Empty;
        }

        /// <summary>
        /// Save the documentation to the database
        /// </summary>
        /// <param name="remark">The report remark</param>
        public virtual void SaveDocumentation(string remark)
        {
            DbCommand updateReportDocumentation = CmdFactory.getDbCommand();
            string sqlCommand = String.Empty;

            sqlCommand = "UPDATE report_remark ";
            sqlCommand += "SET remark = @remark ";
            sqlCommand += "WHERE report_name = @reportName AND inventory_id = " + shrItems.CurrentInventory.InventoryId;

            updateReportDocumentation.CommandText = sqlCommand;
            // A null remark is stored as an empty string rather than a database null.
            addParameter(updateReportDocumentation, "@remark", remark ?? String.Empty);
            addParameter(updateReportDocumentation, "@reportName", ReportName);
            // The UPDATE affecting zero rows means no remark exists yet for this report and
            // inventory, so one is inserted instead; this keeps a single row per report name and
            // inventory.
            if (CmdExecutor.executeNonQuery(updateReportDocumentation) == 0)
            {
                sqlCommand = "INSERT INTO report_remark (report_name, inventory_id, remark) VALUES ( ";
                sqlCommand += "@reportName, " + shrItems.CurrentInventory.InventoryId + ", @remark)";

                updateReportDocumentation.CommandText = sqlCommand;
                // Parameters are cleared before the command is reused, so the INSERT does not
                // carry the UPDATE's parameters a second time.
                updateReportDocumentation.Parameters.Clear();
                addParameter(updateReportDocumentation, "@reportName", ReportName);
                addParameter(updateReportDocumentation, "@remark", remark ?? String.Empty);
                CmdExecutor.executeNonQuery(updateReportDocumentation);
            }

        }

        #endregion

        #region "Helper functions" 

        /// <summary>
        /// Adds a parameter with the given name and value to the command
        /// </summary>
        private void addParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is sent as DBNull.Value, because ADO.NET parameters do not accept a C#
            // null as a database null.
            parameter.Value = value ?? System.DBNull.Value;
            command.Parameters.Add(parameter);
        }

        /// <summary>
        /// This methods applies the following styling on cells
        /// </summary>
        /// <param name="cell">The cell to be styled.</param>
        protected virtual void EnableCell(UltraGridCell cell)
        {
            // Cells holding DBNull keep their current background; only cells that have a value
            // turn white.
            if (cell.Value != System.DBNull.Value)
                cell.Appearance.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// This method set a default value 0 in the datarow when the column value is null
        /// </summary>
        protected virtual void setDefaultValue(System.Data.DataRow row, string columnName)
        {
            // Only DBNull is replaced with 0.0, so values that are already set, including zero,
            // stay as they are.
            if (row[columnName] == System.DBNull.Value)
                row[columnName] = 0.0;
        }

        /// <summary>
        /// This methods applies the styling defined for "Computed Cell" to sumrow's cells.
        /// </summary>
        /// <param name="cell">The cell to be styled.</param>
        protected virtual void ApplyComputedStyleToCell(UltraGridCell cell)
        {

            cell.Appearance.ForeColor = Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Settings.Default.GridComputedCellGradientStyle;
        }

        /// <summary>
        /// This methods applies the following styling on cells:
        ///     - foreground color, background color & tooltip text for not applicable cells
        ///      
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="dataColumnKey">The key of the data column.</param>
        /// <param name="nkColumnKey">The key of the notation key column.</param>
        protected virtual object ApplyNKToolTip(UltraGridRow row, String dataColumnKey, String nkColumnKey)
        {
            // A non-empty notation key takes priority over the numeric value. The data cell is
            // shown red on light gray, and the key itself is returned so callers can display it in
            // place of the number.
            if (row.Cells[nkColumnKey].Value != System.DBNull.Value && (String)row.Cells[nkColumnKey].Value != "")
            {
                row.Cells[dataColumnKey].Appearance.ForeColor = System.Drawing.Color.Red;
                row.Cells[dataColumnKey].Appearance.BackColor = System.Drawing.Color.LightGray;
                // A tooltip is set only for IE, C, NE and NO. Any other key still gets the colours
                // and is still returned, but its cell has no tooltip.
                switch ((String)row.Cells[nkColumnKey].Value)
                {
                    case "IE":
                        row.Cells[dataColumnKey].ToolTipText = IncludedElsewhere;
                        break;

                    case "C":
                        row.Cells[dataColumnKey].ToolTipText = Confidential;
                        break;

                    case "NE":
                        row.Cells[dataColumnKey].ToolTipText = NotEstimated;
                        break;

                    case "NO":
                        row.Cells[dataColumnKey].ToolTipText = NotOccuring;
                        break;
                }
                return row.Cells[nkColumnKey].Value;
            }

            // With no notation key, the cell's own value is returned unchanged, and that value may
            // be DBNull.
            return row.Cells[dataColumnKey].Value;
        }


        /// <summary>
        /// When extend the catgory
        /// </summary>
        protected virtual void ExtendCategoryLabel()
        {

            DbCommand getExtendedLabel = CmdFactory.getDbCommand();
            string sqlCommand = String.Empty;

            //Extend the category name
            sqlCommand = "SELECT ipcc_code, extended_text FROM report_row_extend WHERE report_name = @reportName";

            getExtendedLabel.CommandText = sqlCommand;
            addParameter(getExtendedLabel, "@reportName", ReportName);

            Dictionary<String, DataRow> indexIpcc = createTempIndex(DataSource);
            if (indexIpcc.Count == 0)      // if index is empty
                return;

            String ipccCode = String.Empty;
            DataRow row = null;


            CmdExecutor.executeReader(getExtendedLabel, data =>
                        {
                            // The cast assumes ipcc_code in report_row_extend is never null; a
                            // null value would make the cast throw.
                            ipccCode = (string)data["ipcc_code"];
                            if (indexIpcc.ContainsKey(ipccCode))
                            {
                                row = indexIpcc[ipccCode];
                                // Each match appends the extended text after a space, for example
                                // "1.A Fuel" with "(energy)" becomes "1.A Fuel (energy)". Running
                                // this twice on the same rows would append the text again; Reload
                                // avoids that because the table is cleared and refilled before
                                // each call.
                                row["category"] = String.Format("{0} {1}", (string)row["category"], (string)data["extended_text"]);
                            }
                        });

           
        }

        /// <summary>
        /// From the given DataTable create a temp index to use for linking
        /// the IPCCCode to a Crate Table row
        /// </summary>
        /// <returns>The temp index.</returns>
        protected Dictionary<String, DataRow> createTempIndex(DataTable table)
        {
            // Rows whose ipcc_code is null are left out of the index. Two rows with the same code
            // make Dictionary.Add throw an ArgumentException, so codes must be unique within a
            // report table.
            Dictionary<String, DataRow> indexDic = new Dictionary<string, DataRow>(table.Rows.Count);

            foreach (DataRow readRow in table.Rows)
            {
                if (readRow["ipcc_code"] != System.DBNull.Value)
                    indexDic.Add((String)readRow["ipcc_code"], readRow);
            }

            return indexDic;
        }
        #endregion

        #region Abstract functions
        public abstract void ApplyStyleToGrid(object sender, AppPreferencesChangedEventArgs args);
        protected abstract void ComputeAggregatedValues();
        #endregion
    }
}
