/*
 * Presents every gas group as a two-column DataTable of id and name. The constructor first calls
 * Initialize, which clears rows and columns, defines the read-only columns and builds a code-list
 * manager fed by the GasGroupInitializer loader. It then calls FillData, which appends one row per
 * gas group.
 */
using System;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// 
    /// </summary>
    class GasGroupDataTable : DataTable
    {
        /// <summary>
        /// 
        /// </summary>
        private CodeListManager<GasGroup, short> MngGasGroup { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public GasGroupDataTable()
        {
            // The order matters, because FillData needs the columns and the manager that
            // Initialize creates.
            Initialize();
            FillData();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Initialize()
        {
            /* clear clr datatable */
            this.Clear();
            this.Columns.Clear();

            // add data columns ( clr )
            DataColumn dc = null;
            dc = new DataColumn("gas_group_id", Type.GetType("System.Int16"));
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_group_name", Type.GetType("System.String"));
            dc.Caption = "Gas Group";
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            CodeListInitializer i = new CodeListInitializer();
            MngGasGroup = new CodeListManager<GasGroup, Int16>(
                new CodeListManager<GasGroup, Int16>.dlgDataLoader(i.GasGroupInitializer));
        }        

        /// <summary>
        /// 
        /// </summary>
        public void FillData()
        {
            // Appends rows without clearing, so a second call without Initialize adds each group
            // again.
            MngGasGroup.LoopAndExecute(delegate(GasGroup gasGroup)
            {
                DataRow drEf = this.NewRow();                
                drEf["gas_group_id"] = gasGroup.Id;
                drEf["gas_group_name"] = gasGroup.Name;
                this.Rows.Add(drEf);
            });
        }
    }
}
