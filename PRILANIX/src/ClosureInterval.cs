/*
 * Holds one closure interval with its emission factor ID, inventory year and factor value. It also
 * reads the default factor for an interval in the current inventory year.
 */
using System;
using System.Data.OleDb;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

namespace PRILANIX {
	internal class ClosureInterval {
		private int ef_id = 0;
		private Int16 inventory_year = 0;
		private string closure_interval = "";
		private double emission_factor = 0.0;

		/// <summary>
		/// Sets -1 sentinels that replace the field initializers and mark an object whose values
		/// are not yet set.
		/// </summary>
		public ClosureInterval() {
			this.ef_id = -1;
			this.inventory_year = -1;
			this.closure_interval = "";
			this.emission_factor = -1.0;
		}
		public int EfId {
			get {
				return ef_id;
			}
			set {
				ef_id = value;
			}
		}

		public Int16 InventoryYear {
			get {
				return inventory_year;
			}
			set {
				inventory_year = value;
			}
		}

		public string Interval {
			get {
				return closure_interval;
			}
			set {
				// Stores the trimmed text; a null value throws here.
				closure_interval = value.Trim();
			}
		}
		public double EmissionFactor {
			get {
				return emission_factor;
			}
			set {
				emission_factor = value;
			}
		}

		public override string ToString() {
			return this.closure_interval;
		}

		/// <summary>
		/// The year is concatenated into the SQL, while the interval is bound to the OleDb '?'
		/// placeholder by position. A null interval is sent as an empty string.
		/// </summary>
		static public double GetEmissionFactorByInterval(string interval) {

			const string SP_NAME = "";

			OleDbCommand cmd = new OleDbCommand(SP_NAME, DatabaseManager.Instance.Connection);
			
			try {
				string sql_cmd = "SELECT [value] FROM default_ef_1B1ai3 WHERE ";
				sql_cmd += "inventory_year = " + SharedItems.Instance.CurrentInventory.Year.ToString() + " AND ";
				sql_cmd += "closure_interval = ?";

				cmd.CommandText = sql_cmd;
				cmd.Parameters.AddWithValue("@interval", interval ?? string.Empty);
				object read = cmd.ExecuteScalar();

				// No row or a database null gives 0.0.
				if (read == null || read == DBNull.Value)
					return 0.0;

				// Unboxing needs the column to come back as a double; any other numeric type
				// throws InvalidCastException.
				return (double)read;
			} catch (Exception ex) {
				throw ex;
			}
		}
	}
}
