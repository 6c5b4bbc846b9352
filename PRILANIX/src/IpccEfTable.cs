/*
 * A DataTable of emission factors whose columns and rows come from a worksheet handler that
 * WSManager creates by name. The name constructor and the Worksheet setter both build the handler
 * and call Initialize, which empties the table and lets the handler define its columns.
 * FillEmissionFactors then asks the handler to fill the table using the given parameters.
 */
using System;
using System.Data;
using System.Data.OleDb;


namespace PRILANIX
{
    public class IpccEfTable:DataTable
    {

        private string worksheet;

        private SharedItems ShrItems { get; set; }
        private IWorksheet iWorksheet
        {
            get;
            set;
        }

        /// <summary>
        /// Has no handler, so the table has no columns and FillEmissionFactors returns null until
        /// Worksheet is set.
        /// </summary>
        public IpccEfTable()
        {
            ShrItems = SharedItems.Instance;
            this.worksheet = "";
            iWorksheet = null;

        }
        /// <summary>
        /// The name is not trimmed, and an empty name is still passed to CreateWSByName.
        /// </summary>
        public IpccEfTable(string worksheet)
        {
            ShrItems = SharedItems.Instance;

            this.worksheet = worksheet;
            this.TableName = worksheet;
            iWorksheet = WSManager.CreateWSByName(this.worksheet);
            this.Initialize();

        }

        //*********** WORKSHEET
        public string Worksheet
        {
            get { return worksheet; }
            set
            {
                worksheet = value.Trim();
                this.TableName = worksheet;

                if (!String.IsNullOrEmpty(worksheet))
                {
                    iWorksheet = WSManager.CreateWSByName(worksheet);
                }
                else
                {
                    iWorksheet = null;
                }
                
                Initialize();
            }
        }

        private void Initialize()
        {

            // Rows are cleared before columns so the handler defines the schema on an empty table.
            this.Clear();
            this.Columns.Clear();

            if (iWorksheet != null)
            {
                iWorksheet.InitializeEFTable(this);
            }

        }

        /// <summary>
        /// Returns null rather than this when no handler is set, so callers must check the result.
        /// </summary>
        public IpccEfTable FillEmissionFactors(CrateEFParams param)
        {
            if (iWorksheet != null)
            {
                iWorksheet.fillEFTable(this, param);
                return this;
            }
            else
            {
                return null;
            }
        }

                
        
    }
}
