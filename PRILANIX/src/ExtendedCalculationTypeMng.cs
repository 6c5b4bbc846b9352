/*
 * Loads and caches the calculation types linked to an IPCC code, worksheet and gas. It also reads
 * the type chosen for an inventory or a year, and rewrites that choice in
 * selected_calculation_type. FillCalculationType runs loadCalculationType against
 * calculation_types_ass only when the three keys differ from the last remembered ones, then passes
 * each cached entry to the caller's action. The other queries are built by string formatting with
 * quotes doubled, and they match either the current country from SharedItems or the '000' code.
 * Database errors are shown in a message box and turned into null, -1 or an empty cache.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Forms;

namespace PRILANIX
{
    public class ExtendedCalculationTypeMng:
        IExtendedCalculationTypeMng
    {
        // Last acknowledged parameters
        private string selectedIpccCode;
        private string selectedWorksheet;
        private int selectedGasId;

        /// <summary>
        /// Keyed by calculation type ID and filled only by loadCalculationType for the keys held in
        /// the three fields above.
        /// </summary>
        private Dictionary<int, CalculationType> dictCalcTypes;

        #region Command Executor Video Proxy 

        // Help VIDEO proxy to inject the Mock object for testing and isolation
        private CommandExecutor cmdExec;
        private CommandExecutor CmdExec
        {
            get { return cmdExec; }
            set { cmdExec = value; }
        }

        private ICommandFactory cmdFactory;
        private ICommandFactory CmdFactory
        {
            get { return cmdFactory; }
            set { cmdFactory = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtendedCalculationTypeMng()
        {
            selectedIpccCode = string.Empty;
            selectedWorksheet = string.Empty;
            // With these start values, a first FillCalculationType call with two empty strings and
            // gas -1 skips loading and yields nothing.
            selectedGasId = -1;
            dictCalcTypes = new Dictionary<int, CalculationType>();
            // The executor and factory are fetched from the DatabaseManager singleton once, at
            // construction, and reused by every query.
            CmdExec = DatabaseManager.Instance.CommandExecutor;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
        }

        /// <summary>
        /// Fill a list calculation type
        /// </summary>
        public void FillCalculationType(Action<CalculationType> action, string ipccCode, string worksheet, int gasId)
        {
            // Load and replace dictionary only if different parameters
            if (ipccCode != selectedIpccCode || worksheet != selectedWorksheet || gasId != selectedGasId) 
            {
                // loadCalculationType handles its own errors, so the keys below are recorded even
                // after a failed load. A repeat call with the same keys then reuses whatever the
                // dictionary holds.
                loadCalculationType(ipccCode, worksheet, gasId);

                // Save last applied parameters
                selectedIpccCode = ipccCode;
                selectedWorksheet = worksheet;
                selectedGasId = gasId;
            }

            // Fill collection
            foreach (CalculationType ct in dictCalcTypes.Values)
                action(ct);
        }

        /// <summary>
        /// Get calculation type stored locally in selected_calculation_type for inventory 
        /// </summary>
        public CalculationType getStoredCalculationType(int inventoryID, string ipccCode, string worksheet, int gasId)
        {
            try
            {
                // Text values go through EscapeSql and numbers are inserted unquoted. For example,
                // a worksheet a'b appears in the query as 'a''b'.
                string strSql = String.Format(
                    @"SELECT ct.id, ct.description, ct.abbreviation
                                             FROM selected_calculation_type sct INNER JOIN calculation_type ct
                                               ON sct.calculation_type_id = ct.ID
                                             WHERE sct.inventory_id = {0}
                                               AND (sct.country_code = '{3}' OR sct.country_code='000')
                                               AND sct.ipcc_code = '{1}'
                                               AND sct.worksheet = '{2}'
                                               AND sct.gas_id = {4}",
                    inventoryID, EscapeSql(ipccCode), EscapeSql(worksheet), EscapeSql(SharedItems.Instance.Country.Code), gasId);

                DbCommand cmd = cmdFactory.getDbCommand();
                cmd.CommandText = strSql;

                CalculationType ct = null;
                // The delegate runs once per row and overwrites ct, so when several rows match
                // (for example a country row and a '000' row) the last one read wins. With no
                // rows, ct stays null.
                CmdExec.executeReader(cmd, delegate(object[] data)
                	{
                		ct = new CalculationType(
                			Convert.ToInt32(data[0]), Convert.ToString(data[1]), Convert.ToString(data[2]));
                	});

                return ct;
            }
            catch (Exception e)
            {
                // A failure returns null, which the caller cannot tell apart from finding no
                // stored type.
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Get CalculationType object stored in local DB for specified year 
        /// </summary>
        public CalculationType getStoredCalculationType(short year, string ipccCode, string worksheet, int gasId)
        {
            try
            {
                // Same lookup as the inventory-ID overload, but it joins inventory so the row is
                // selected by its year instead.
                string strSql = String.Format(
                    @"SELECT ct.id, ct.description, ct.abbreviation
                                             FROM ((selected_calculation_type sct INNER JOIN calculation_type ct ON sct.calculation_type_id = ct.ID)
                                                    INNER JOIN inventory i ON sct.inventory_id = i.inventory_id)
                                             WHERE i.[year] = {0}
                                               AND (sct.country_code = '{3}' OR sct.country_code='000')
                                               AND sct.ipcc_code = '{1}'
                                               AND sct.worksheet = '{2}'
                                               AND sct.gas_id = {4}",
                	year, EscapeSql(ipccCode), EscapeSql(worksheet), EscapeSql(SharedItems.Instance.Country.Code), gasId);

                DbCommand cmd = cmdFactory.getDbCommand();
                cmd.CommandText = strSql;

                CalculationType ct = null;
                // As in the other overload, the last matching row read determines the result, and
                // no match gives null.
                CmdExec.executeReader(cmd, delegate(object[] data)
                	{
                		ct = new CalculationType(
                			Convert.ToInt32(data[0]), Convert.ToString(data[1]), Convert.ToString(data[2]));
                	});

                return ct;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return null;
            }
        }

        /// <summary>
        /// Update stored calculation type (ID)
        /// </summary>
        public int UpdateSelectedCalculationType(int inventoryID, string ipccCode, string worksheet, int gasId, CalculationType ct)
        {
            const string SQL_UPDATE =
                @"UPDATE selected_calculation_type
                                             SET calculation_type_id = {3}
                                             WHERE inventory_id = {0}
                                               AND (country_code = '{4}' OR country_code='000')
                                               AND ipcc_code = '{1}'
                                               AND worksheet = '{2}'
                                               AND gas_id = {5}";
            // The placeholders are not in argument order: {3} is the new type's ID and {4} is the
            // country code.
            string strSql = String.Format(
            	SQL_UPDATE, inventoryID, EscapeSql(ipccCode), EscapeSql(worksheet), ct.ID, EscapeSql(SharedItems.Instance.Country.Code), gasId); 

            // Only the IPCC code is compared with the last FillCalculationType call; worksheet and
            // gas are not. This check sits outside the try, so the exception reaches the caller
            // instead of a message box.
            if (ipccCode != selectedIpccCode)
            {
                throw new ArgumentOutOfRangeException(string.Format("Wrong ipccCode! Used {0}, Requested {1}",
                                                                    selectedIpccCode, ipccCode));
            }

            try
            {
                DbCommand cmd = CmdFactory.getDbCommand();
                cmd.CommandText = strSql;
                // Returns whatever the executor's executeNonQuery reports for the update.
                return CmdExec.executeNonQuery(cmd);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // -1 marks a failure that has already been shown to the user.
                return -1;
            }
        }

        /// <summary>
        /// Load local dictionary using external DB
        /// </summary>
        private void loadCalculationType(string ipccCode, string worksheet, int gasId)
        {
            const string SQL_SELECT =
                @"SELECT ct.id, ct.description, ct.abbreviation
                                             FROM calculation_types_ass ct_ass INNER JOIN calculation_type ct
                                               ON ct_ass.calc_type_ID = ct.ID
                                             WHERE ct_ass.ipcc_code = '{0}'
                                               AND ct_ass.worksheet = '{1}'
                                               AND ct_ass.gas_id = {2}";
            // Gas ID is numeric and inserted as is, while the two text keys are escaped.
            string strSql = string.Format(SQL_SELECT, EscapeSql(ipccCode), EscapeSql(worksheet), gasId);

            try
            {
                // Cleared before querying, so a failed query leaves the cache empty or holding
                // only the rows read before the error.
                dictCalcTypes.Clear();

                DbCommand cmd = cmdFactory.getDbCommand();
                cmd.CommandText = strSql;

                // Append data to dictionary
                CmdExec.executeReader(cmd, delegate(object[] data)
                	{
                		const int COL_COUNT = 3; // Number of expected data columns
                		// A row with fewer than three columns raises an error, which is handled by
                		// the catch below if it propagates out of executeReader.
                		if (data.Length < COL_COUNT)
                		{
                		    throw new ArgumentOutOfRangeException(
                				string.Format("Input data params must have {0} items", COL_COUNT));
                		}

                		CalculationType ct = new CalculationType(
                			Convert.ToInt32(data[0]), Convert.ToString(data[1]), Convert.ToString(data[2]));
                		// Add throws when two rows share an ID, so a duplicate stops filling the
                		// cache partway through.
                		dictCalcTypes.Add(ct.ID, ct);
                });
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL literal
        /// </summary>
        private static string EscapeSql(object value)
        {
            // Doubles each single quote so the value stays inside its quoted literal: a'b becomes
            // a''b. A null value converts to an empty string.
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
