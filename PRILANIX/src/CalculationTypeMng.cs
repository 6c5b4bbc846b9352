/*
 * Fetches the calculation types allowed for an IPCC code and worksheet pair, and reads or writes
 * the type stored for an inventory. The allowed list is cached in a dictionary, together with the
 * last pair requested. Both fill methods reload it only when that pair changes, then hand out
 * every cached entry. The stored-selection queries also match rows for the current country or for
 * the '000' code. Update needs the same IPCC code as the last fill, so a fill must come before it.
 */
using System;
using System.Data.Common;


using System.Windows.Forms;
using System.Collections.Generic;

namespace PRILANIX {
	/// <summary>
	/// Caches the calculation types of the last requested IPCC code and worksheet, so repeated fills
	/// for the same pair skip the database.
	/// </summary>
	public class CalculationTypeMng : ICalculationTypeMng
	{
		private string selectedIpccCode;
		/// <summary>
		/// Starts null while the code starts empty, so a first fill with an empty IPCC code still
		/// loads unless the worksheet is also null.
		/// </summary>
		private string selectedWorksheet;
		/// <summary>
		/// Keyed by ID, so a query that returns the same ID twice makes Add throw partway through
		/// the load.
		/// </summary>
		private Dictionary<int, CalculationType> dictCalcTypes;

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

		public CalculationTypeMng()
		{
			selectedIpccCode = string.Empty;
			dictCalcTypes = new Dictionary<int, CalculationType>();

			// Captured once from the singleton when the object is built, then reused for every
			// query.
			CmdExec = DatabaseManager.Instance.CommandExecutor;
			CmdFactory = DatabaseManager.Instance.CommandFactory;
		}

		private static string escapeSql(string value)
		{
			// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b
			// becomes a''b.
			return value == null ? null : value.Replace("'", "''");
		}

		public void FillCalculationType(BindingSource bs, string ipccCode, string worksheet)
		{
			// The cache is keyed on the IPCC code and the worksheet.
			if (ipccCode != selectedIpccCode || worksheet != selectedWorksheet)
			{
				// loadCalculationType catches its own errors, so the key is saved even after a
				// failed load. The same pair is then not retried until a different pair is
				// requested.
				loadCalculationType(ipccCode, worksheet);
				selectedIpccCode = ipccCode;
				selectedWorksheet = worksheet;
			}
			
			// Cleared first so the binding source shows exactly the cached list, in dictionary
			// enumeration order.
			bs.Clear();
			foreach (CalculationType ct in dictCalcTypes.Values)
			{
				bs.Add(ct);
			}
		}

		/// <summary>
		/// Follows the same cache path as the BindingSource overload but passes each type to the
		/// callback and clears nothing.
		/// </summary>
		public void FillCalculationType(Action<CalculationType> action, string ipccCode, string worksheet)
		{
			if (ipccCode != selectedIpccCode || worksheet != selectedWorksheet)
			{
				loadCalculationType(ipccCode, worksheet);
				selectedIpccCode = ipccCode;
				selectedWorksheet = worksheet;
			}

			foreach (CalculationType ct in dictCalcTypes.Values)
			{
                action(ct);
			}
		}

		public CalculationType getStoredCalculationType(int inventoryID, string ipccCode, string worksheet)
		{
			string strSQL;

			try
			{
				strSQL = string.Format(@"SELECT ct.id, ct.description, ct.abbreviation
                                             FROM worksheet_calculation_type ctw INNER JOIN calculation_type ct
                                               ON ctw.calculation_type_id = ct.ID
                                             WHERE ctw.inventory_id = {0}
                                               AND (ctw.country_code = '{3}' OR ctw.country_code='000')
                                               AND ctw.ipcc_code = '{1}'
                                               AND ctw.worksheet = '{2}'",
					inventoryID,
					escapeSql(ipccCode),
					escapeSql(worksheet),
					escapeSql(SharedItems.Instance.Country.Code));

				DbCommand cmd = cmdFactory.getDbCommand();
				cmd.CommandText = strSQL;

				CalculationType ct = null;

				// If several rows match, for example both a country row and a '000' row, each row
				// overwrites ct and the last row read wins. With no rows the method returns null.
				CmdExec.executeReader(cmd, delegate(object[] data)
					{
						ct = new CalculationType( Convert.ToInt32(data[0]),
						                          Convert.ToString(data[1]),
						                          Convert.ToString(data[2]));
					});

				return ct;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Updates the stored type, or inserts it when no row exists. It returns the number of
		/// affected rows, or -1 after showing a database error.
		/// </summary>
		public int UpdateSelectedCalculationType(int inventoryID, string ipccCode, string worksheet, CalculationType ct)
		{
			string strSQL = string.Format(@"UPDATE worksheet_calculation_type
                                             SET calculation_type_id = {3}
                                             WHERE inventory_id = {0}
                                               AND (country_code = '{4}' OR country_code='000')
                                               AND ipcc_code = '{1}'
                                               AND worksheet = '{2}'",
					inventoryID,
					escapeSql(ipccCode),
					escapeSql(worksheet),
					ct.ID,
					escapeSql(SharedItems.Instance.Country.Code));

			// Compares only the IPCC code with the last fill, not the worksheet. The throw sits
			// outside the try, so it reaches the caller.
			if (ipccCode != selectedIpccCode)
			{
				throw new ArgumentOutOfRangeException(
					string.Format("Wrong ipccCode! Used {0}, Requested {1}", selectedIpccCode, ipccCode));
			}

			try
			{
				DbCommand cmd = CmdFactory.getDbCommand();
				cmd.CommandText = strSQL;

				int rec = CmdExec.executeNonQuery(cmd);

				// Zero updated rows means no row exists yet. The insert always writes the current
				// country code, never '000'.
				if (rec == 0)
				{
					strSQL = "INSERT INTO worksheet_calculation_type (inventory_id, country_code, ipcc_code, worksheet, calculation_type_id) VALUES (";
					strSQL += inventoryID.ToString() + ", '" + escapeSql(SharedItems.Instance.Country.Code) + "', '" +  escapeSql(ipccCode) + "', ";
					strSQL += "'" + escapeSql(worksheet) + "', " + ct.ID.ToString() + ")";

					cmd.CommandText = strSQL;
					rec = CmdExec.executeNonQuery(cmd);
				}

				return rec;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return -1;
			}
		}

		private void loadCalculationType(string ipccCode, string worksheet)
		{
			string strSQL;

            strSQL = string.Format(@"SELECT ct.id, ct.description, ct.abbreviation
                                             FROM calculation_types_for_worksheet ctw INNER JOIN calculation_type ct
                                               ON ctw.calc_type_ID = ct.ID
                                             WHERE ctw.ipcc_code = '{0}'
                                               AND ctw.worksheet = '{1}'", 
					escapeSql(ipccCode), escapeSql(worksheet));

			try
			{
				// Cleared before the query, so a failing query leaves an empty or partial cache.
				dictCalcTypes.Clear();

				DbCommand cmd = cmdFactory.getDbCommand();
				cmd.CommandText = strSQL;
				CmdExec.executeReader(cmd, delegate(object[] data)
					{
						const int COLS = 3;

						// A row with fewer than three columns stops the read with an exception,
						// which is caught below.
						if (data.Length < COLS)
							throw new ArgumentOutOfRangeException(
								string.Format("Input data params must have {0} items", COLS));

						CalculationType ct = new CalculationType(
							Convert.ToInt32(data[0]),
							Convert.ToString(data[1]),
							Convert.ToString(data[2]));

						dictCalcTypes.Add(ct.ID, ct);
					});
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
