/*
 * A DataTable whose columns, rows and storage are handed to a worksheet handler that WSManager
 * creates from the worksheet name. Setting Worksheet renames the table, builds the handler (or
 * drops it for a blank name) and calls Initialize, which empties the table and lets the handler
 * define its columns. FillData then has the handler load rows and marks them unchanged, and
 * SaveChanges hands the table back to the handler to store. Every handler call is skipped while no
 * handler is set. GetEmissionFactorLimits scans EmissionFactors for entries matching a given
 * factor, and SetConversionFactorType writes the conversion factor type for the current inventory
 * straight to the database.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Collections;

namespace PRILANIX
{
    public class IpccDataTable : DataTable
    {
        /// <summary>
        /// Worksheet name, which is also used as the table's TableName and as the key for creating
        /// the handler.
        /// </summary>
        private string worksheet;
        private OleDbCommand command;
        private OleDbDataReader rd;
        private Int16 fuel_type_id;
        private string worksheet_remark;
        private string conversion_factor_type;

        /// <summary>
        /// Handler that does the real work; while it is null, Initialize, FillData, SaveChanges,
        /// GetRowCount and SaveWorksheetRemark do nothing.
        /// </summary>
        private IWorksheet iWorksheet;

        /// <summary>
        /// GetEmissionFactorLimits casts every element to the runtime type of its argument, so all
        /// elements must be of that one type or the foreach cast throws InvalidCastException.
        /// </summary>
        public ArrayList EmissionFactors { get; private set; }

        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Starts with no worksheet and no handler, so the table has no columns until Worksheet is
        /// assigned.
        /// </summary>
        public IpccDataTable()
            : base()
        {
            this.ShrItems = SharedItems.Instance;

            this.worksheet = "" ;
            this.command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            this.rd = null;
            this.fuel_type_id = -1;
            this.EmissionFactors = new ArrayList();
            this.worksheet_remark = "";
            this.conversion_factor_type = "NCV";

            iWorksheet = null;

        }

        /// <summary>
        /// Unlike the Worksheet setter, this constructor neither trims the name nor skips the
        /// handler lookup for an empty name, and it does not call Initialize, so columns appear
        /// only after Initialize is called.
        /// </summary>
        public IpccDataTable(string worksheet)
            : base()
        {
            this.ShrItems = SharedItems.Instance;

            this.worksheet = worksheet;
            this.TableName = worksheet;
            this.command = new OleDbCommand("", DatabaseManager.Instance.Connection);
            this.rd = null;
            this.fuel_type_id = -1;
            this.EmissionFactors = new ArrayList();
            this.worksheet_remark = "";
            this.conversion_factor_type = "NCV";

            iWorksheet = WSManager.CreateWSByName(worksheet);

        }

        //*********** WORKSHEET
        public string Worksheet
        {
            get { return worksheet; }
            set
            {
                // A null value throws here; the trimmed name is used both as TableName and for the
                // handler lookup.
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
                
                // Runs on every assignment, even when the name is unchanged, so all existing rows
                // and columns are discarded.
                Initialize();
            }
        }

        //*********** FUEL TYPE
        public Int16 FuelTypeId
        {
            get { return fuel_type_id; }
            set { fuel_type_id = value; }
        }

        //*********** WORKSHEET REMARK
        public string WorksheetRemark
        {
            get { return worksheet_remark; }
            set 
            { 
                // Single quotes become backquotes, so neither the stored remark nor the one passed
                // to the handler contains an apostrophe; a null value throws.
                worksheet_remark = value.Replace("'","`"); 
                // The handler keeps its own copy of the remark, which SaveWorksheetRemark later
                // stores, so this setter must run before that call.
                if(iWorksheet!=null){
                    iWorksheet.WorksheetRemark = worksheet_remark;
                }  
            }
        }

        //*********** CONVERSION FACTOR TYPE
        public string ConversionFactorType
        {
            get { return conversion_factor_type; }
            // Changes only the in-memory value; SetConversionFactorType is the path that also
            // writes it to the database.
            set { conversion_factor_type = value; }
        }

        //*********** FUNCTIONS
        public void Initialize()
        {
            // Rows are removed before columns so the handler rebuilds the schema on an empty
            // table.
            this.Clear();
            this.Columns.Clear();

            if (iWorksheet != null)
            {
                iWorksheet.InitializeIpccDataTable(this);
            }
        }

        /// <summary>
        /// Only forwards to DataTable.AcceptChanges, which marks every row Unchanged.
        /// </summary>
        public void AcceptChanges()
        {
            base.AcceptChanges();
        }

        public void SaveChanges()
        {
            try
            {
                if (iWorksheet != null)
                {
                    // The handler stores the table's current contents; any exception reaches the
                    // caller.
                    iWorksheet.SaveIpccDataTable(this);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Restores the defaults of a fresh table ("NCV", no rows, empty factor list, empty remark)
        /// but keeps the columns; the remark goes through the property, so the handler's copy is
        /// emptied too.
        /// </summary>
        private void ClearData()
        {
            this.ConversionFactorType = "NCV";
            this.Clear();
            this.EmissionFactors.Clear();
            this.WorksheetRemark = String.Empty;
        }

        public IpccDataTable FillData()
        {

            try
            {
                // The wait cursor is restored in the finally block whether loading succeeds or
                // throws.
                Cursor.Current = Cursors.WaitCursor;

                //------------ FILL
                if (iWorksheet!=null)
                {
                    iWorksheet.FillIpccDataTable(this);
                }

                
                // Marks the loaded rows Unchanged, so later RowState values show only edits made
                // after loading.
                this.AcceptChanges();

                return this;
            }
            catch (Exception e)
            {
                if (rd != null && !rd.IsClosed)
                {
                    rd.Close();
                }
                // On failure the rows loaded so far are removed, so the table is left empty rather
                // than half filled before the exception is rethrown.
                this.Clear();
                throw e;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        //************ RETRIEVE EMISSION FACTOR LIMITS
        public EfLimits GetEmissionFactorLimits(object emissionFactor)
        {

            // Chooses the comparison by the argument's full runtime type name, and a null argument
            // throws here. Each case keeps the smallest lower limit and the largest upper limit
            // among matching entries, treating -1 as "not set". Example: matches with lower limits
            // -1, 5, 3 and upper limits 10, -1, 12 give LowerLimit 3 and UpperLimit 12.
            string type = emissionFactor.GetType().FullName;

            // Both stay -1 when no entry matches or every match has -1.
            double lower_limit = -1;
            double upper_limit = -1;

            switch (type)
            {
                case "PRILANIX.DefaultEf1A":
                    DefaultEf1A ef1a = (DefaultEf1A)emissionFactor;
                    foreach (DefaultEf1A ef in this.EmissionFactors)
                    {
                        // A 1A factor matches on IPCC code, fuel and gas.
                        if ((ef1a.IpccCode == ef.IpccCode)
                            && (ef1a.FuelId == ef.FuelId)
                            && (ef1a.GasId == ef.GasId)
                            )
                        {

                            if (ef.LowerLimit != -1)
                            {
                                if (lower_limit == -1)
                                {
                                    lower_limit = ef.LowerLimit;
                                }
                                else
                                {
                                    if (lower_limit > ef.LowerLimit)
                                    {
                                        lower_limit = ef.LowerLimit;
                                    }
                                }
                            }

                            if (ef.UpperLimit != -1)
                            {
                                if (upper_limit == -1)
                                {
                                    upper_limit = ef.UpperLimit;
                                }
                                else
                                {
                                    if (upper_limit < ef.UpperLimit)
                                    {
                                        upper_limit = ef.UpperLimit;
                                    }
                                }
                            }

                        }
                    }

                    return new EfLimits
                    {
                        LowerLimit = lower_limit,
                        UpperLimit = upper_limit
                    };

                case "PRILANIX.DefaultEf1B":
                    DefaultEf1B ef1b = (DefaultEf1B)emissionFactor;
                    foreach (DefaultEf1B ef in this.EmissionFactors)
                    {
                        // A 1B factor matches on IPCC code and gas only.
                        if ((ef1b.IpccCode == ef.IpccCode)
                            && (ef1b.GasId == ef.GasId)
                            )
                        {

                            if (ef.LowerLimit != -1)
                            {
                                if (lower_limit == -1)
                                {
                                    lower_limit = ef.LowerLimit;
                                }
                                else
                                {
                                    if (lower_limit > ef.LowerLimit)
                                    {
                                        lower_limit = ef.LowerLimit;
                                    }
                                }
                            }

                            if (ef.UpperLimit != -1)
                            {
                                if (upper_limit == -1)
                                {
                                    upper_limit = ef.UpperLimit;
                                }
                                else
                                {
                                    if (upper_limit < ef.UpperLimit)
                                    {
                                        upper_limit = ef.UpperLimit;
                                    }
                                }
                            }

                        }
                    }

                    return new EfLimits
                    {
                        LowerLimit = lower_limit,
                        UpperLimit = upper_limit
                    };

                case "PRILANIX.DefaultEf1B2":
                    DefaultEf1B2 ef1b2 = (DefaultEf1B2)emissionFactor;
                    foreach (DefaultEf1B2 ef in this.EmissionFactors)
                    {
                        // A 1B2 factor matches on IPCC code, gas, category and subcategory.
                        if ((ef1b2.IpccCode == ef.IpccCode)
                            && (ef1b2.GasId == ef.GasId)
                            && (ef1b2.Category == ef.Category)
                            && (ef1b2.Subcategory == ef.Subcategory)
                            )
                        {

                            if (ef.LowerLimit != -1)
                            {
                                if (lower_limit == -1)
                                {
                                    lower_limit = ef.LowerLimit;
                                }
                                else
                                {
                                    if (lower_limit > ef.LowerLimit)
                                    {
                                        lower_limit = ef.LowerLimit;
                                    }
                                }
                            }

                            if (ef.UpperLimit != -1)
                            {
                                if (upper_limit == -1)
                                {
                                    upper_limit = ef.UpperLimit;
                                }
                                else
                                {
                                    if (upper_limit < ef.UpperLimit)
                                    {
                                        upper_limit = ef.UpperLimit;
                                    }
                                }
                            }

                        }
                    }

                    return new EfLimits
                    {
                        LowerLimit = lower_limit,
                        UpperLimit = upper_limit
                    };
                

                default:
                    // Any other type returns a new EfLimits with no limits assigned, without
                    // scanning the list.
                    return new EfLimits();
            }
        }       

        public int GetRowCount(string ipcc_code)
        {
            
            int count = 0;

            try
            {
                if (iWorksheet != null)
                {
                    // The count comes from the handler alone, and it stays 0 when no handler is
                    // set.
                    count = iWorksheet.GetRowCount();
                }

                return count;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //************* SAVE WORKSHEET REMARK
        public void SaveWorksheetRemark()
        {
            try
            {
                if (iWorksheet != null)
                {
                    // Stores the remark last given to the handler through the WorksheetRemark
                    // setter.
                    iWorksheet.SaveWorksheetRemark();
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }


        //*************** UPDATE CONVERSION FACTOR TYPE
        public void SetConversionFactorType(string value)
        {
            
            OleDbCommand command = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {

                //--------------- UPDATE
                string sqlCmd = "UPDATE worksheet_1A_data SET ";
                // Works as an upsert: it first updates the row for the current inventory and
                // inserts one only if none exists.
                sqlCmd += "conversion_factor_type = ? WHERE ";
                sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
                command.CommandText = sqlCmd;
                // A null value is stored as an empty string, while the field assigned at the end
                // receives the raw value.
                command.Parameters.AddWithValue("@conversion_factor_type", value ?? String.Empty);
                  
                // ExecuteNonQuery returns the number of rows affected, so 0 means this inventory
                // has no row yet.
                if(command.ExecuteNonQuery() == 0)
                {
                    sqlCmd = "INSERT INTO worksheet_1A_data (inventory_id, conversion_factor_type) VALUES (";
                    sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                    sqlCmd += "?)";

                    // OleDb binds parameters by position, so the one added for the UPDATE also
                    // fills the single ? in the INSERT.
                    command.CommandText = sqlCmd;
                    command.ExecuteNonQuery();
                }

                // The in-memory value changes only after the database write succeeds; if it
                // throws, the old value is kept.
                this.conversion_factor_type = value;

            }
            catch (Exception e)
            {
                throw e;
            }
        }

 
        

    }
}
