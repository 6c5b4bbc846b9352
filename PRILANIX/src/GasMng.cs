/*
 * Loads every gas, with its group name, into a dictionary keyed by formula when the manager is
 * constructed. Later calls read only that cache, except the IPCC overload of FillGases, which
 * queries the association table on each call and then resolves formulas against the cache. The
 * FillGases overloads copy a filtered subset either into a BindingSource or to a caller's
 * callback. Load and query errors are shown in a message box and swallowed, so callers continue
 * with whatever was cached.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;

namespace PRILANIX
{
    public class GasMng : IGasMng
    {
        /// <summary>
        /// Connection with standard building.
        /// </summary>
        private OleDbConnection dbConn;
        /// <summary>
        /// Dictionary that stores a Gas object associated to its
        /// KEY which is the formulae of the gas (CO2, CH4, etc)
        /// </summary>
        private Dictionary<string, Gas> dictGas;

        #region properties
        private OleDbConnection Connection
        {
            get { return dbConn; }
            set { dbConn = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Constructor of the gas manager.
        /// </summary>
        /// <param name="dbConn">The DB connection that will be used.
        /// Usially the needed connection will be the default standar
        /// building connection.</param>
        /// <exception cref="ArgumentNullException">The connection
        ///  passed is null.</exception>
        public GasMng(OleDbConnection dbConn)
        {
            // Rejects a null connection before anything else; the exception message is translated
            // text 291.
            if (dbConn == null)
            {
                throw new System.ArgumentNullException("dbConn", getText(291));
            }
            Connection = dbConn;
            dictGas = new Dictionary<string, Gas>();
            // Runs only after Connection is assigned, because the load query uses it.
            initializeDictGas();
        }

        /// <summary>
        /// Initialize dictGas dictionary.
        /// </summary>
        private void initializeDictGas()
        {
            OleDbCommand cmd = new OleDbCommand("", Connection);
            OleDbDataReader rd = null;
            try
            {
                String sql = "SELECT a.gas_id, a.gas_group_id, a.name, a.formulae, ";
                sql += "b.name as group_name ";
                sql += "FROM gas a, gas_group b WHERE ";
                sql += "a.gas_group_id = b.gas_group_id ";
                sql += "ORDER BY gas_id";
                cmd.CommandText = sql;
                rd = cmd.ExecuteReader();
                // Clearing first means the dictionary holds only rows from this read.
                dictGas.Clear();
                while (rd.Read())
                {
                    Gas g = new Gas();
                    // The casts require a smallint id and non-null text columns; any other type or
                    // a NULL throws, is caught below, and ends the load early.
                    g.Id = (Int16)rd["gas_id"];
                    g.GroupId = (Int16)rd["gas_group_id"];
                    g.Name = (String)rd["name"];
                    g.Formulae = (String)rd["formulae"];
                    g.GroupName = (String)rd["group_name"];
                    // A formula that appears twice makes Add throw; the rows already added stay
                    // cached, and later rows are not loaded.
                    dictGas.Add(g.Formulae, g);
                }
                rd.Close();
            }
            catch (Exception e)
            {
                // The error is reported, not rethrown, so the constructor still completes.
                MessageBox.Show(getText(148) + " " + getText(90) + " " + e.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                // Closes the reader when an exception skipped the Close inside the try.
                if ((rd != null) && (!rd.IsClosed))
                    rd.Close();
            }

        }
        #endregion

        #region public methods

        public void FillGases(System.Windows.Forms.BindingSource bs)
        {
            // Each overload clears the binding source first, so an empty cache leaves it empty.
            bs.Clear();
            if (dictGas.Values.Count == 0) return;
            foreach (Gas g in dictGas.Values)
                bs.Add(g);                     
        }

        public void FillGases(System.Windows.Forms.BindingSource bs, IList<string> listFormulae)
        {
            bs.Clear();
            if (dictGas.Values.Count == 0) return;
            // Output follows listFormulae order; unknown formulas are skipped, and a formula
            // repeated in the list is added twice.
            foreach (String formulae in listFormulae)
            {
                if (dictGas.ContainsKey(formulae))
                    bs.Add(dictGas[formulae]);
            } 
        }

        public void FillGases(System.Windows.Forms.BindingSource bs, IList<Int16> listGasGroup)
        {
            bs.Clear();
            if (dictGas.Values.Count == 0) return;
            // Gases come out grouped in listGasGroup order; a repeated group id adds its gases
            // again.
            foreach (Int16 groupId in listGasGroup)
            {
                foreach (Gas g in dictGas.Values)
                {
                    if (g.GroupId == groupId)
                        bs.Add(g);
                }
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one reads the database on every call and passes each
        /// matching cached gas to addGas.
        /// </summary>
        public void FillGases(String ipccCode, Action<Gas> addGas)
        {
            OleDbCommand cmd = new OleDbCommand("", Connection);
            OleDbDataReader rd = null;
            try
            {
                String sql = "SELECT g.formulae ";
                sql += "FROM ipcc_gas_ass g_ass INNER JOIN gas g ON g_ass.gas_id = g.gas_id ";
                sql += "WHERE g_ass.ipcc_code = ?";
                cmd.CommandText = sql;
                // OleDb binds "?" placeholders by position, so the parameter name has no effect; a
                // null code is sent as an empty string.
                cmd.Parameters.AddWithValue("@ipcc_code", (object)ipccCode ?? String.Empty);
                rd = cmd.ExecuteReader();
                String formulae = String.Empty;
                while (rd.Read())
                {
                    formulae = (String)rd["formulae"];
                    // Formulas missing from the cache are skipped rather than reported.
                    if (dictGas.ContainsKey(formulae))
                        addGas(dictGas[(String)rd["formulae"]]);
                }
                rd.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(getText(148) + " " + getText(90) + " " + e.Message, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            finally
            {
                if ((rd != null) && (!rd.IsClosed))
                    rd.Close();
            }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an unknown formula, and a null formula makes the
        /// dictionary lookup throw; the Int16 overload returns null instead.
        /// </summary>
        public Gas getGas(String formulae)
        {
            if (dictGas.ContainsKey(formulae))
                return dictGas[formulae];
            throw new System.ArgumentOutOfRangeException(String.Format("{0} {1}", getText(292), formulae));
        }

        public Gas getGas(Int16 gasId)
        {
            // Scans the cache linearly and returns the first gas with that id.
            foreach (Gas g in dictGas.Values)
            {
                if (g.Id == gasId)
                    return g;
            }
            return null;
        }
        #endregion

        #region private methods
        private String getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        #endregion
    }
}
