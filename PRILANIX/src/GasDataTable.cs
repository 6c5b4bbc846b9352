/*
 * Turns Gas objects into a read-only, five-column table that a grid can bind to. The constructor
 * calls Initialize to build the columns, and FillFromBindingSource then adds one row for each Gas
 * in the binding source's list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PRILANIX
{
    /// <summary>
    /// A custom DataTable for binding Gas data to DataGridView controls
    /// </summary>
    internal class GasDataTable : DataTable
    {
        public GasDataTable()
        {
            Initialize();
        }
        /// <summary>
        /// Initializes table columns
        /// </summary>
        public void Initialize()
        {
            // Rows and columns are both cleared, so calling Initialize again rebuilds the schema
            // instead of adding columns with names that already exist, which DataColumnCollection
            // would reject.
            Clear();
            Columns.Clear();

            DataColumn dc = null;

            dc = new DataColumn("gas_group", System.Type.GetType("System.String"));
            dc.Caption = "Gas Group";
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_name", System.Type.GetType("System.String"));
            dc.Caption = "Gas Name";
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_formulae", System.Type.GetType("System.String"));
            dc.Caption = "Gas Formulae";
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_id", System.Type.GetType("System.Int16"));
            dc.ReadOnly = true;
            this.Columns.Add(dc);

            dc = new DataColumn("gas_full_name", System.Type.GetType("System.String"));
            dc.ReadOnly = true;
            this.Columns.Add(dc);
        }
        /// <summary>
        /// Fills tables rows according to the items in the provided BindingSource.
        /// </summary>
        public void FillFromBindingSource(BindingSource bs)
        {
            DataRow dr;

            // Each list item is cast to Gas, so a list holding any other type throws here. Rows
            // are appended without clearing, so filling twice gives duplicate rows.
            foreach (Gas g in bs.List)
            {
                dr = this.NewRow();

                dr["gas_group"] = g.GroupName;
                dr["gas_name"] = g.Name;
                dr["gas_formulae"] = g.Formulae;
                dr["gas_id"] = g.Id;
                // The parentheses are always added, so a gas named "Methane" with an empty formula
                // gives "Methane ()", while Gas.ToString would give "Methane".
                dr["gas_full_name"] = g.Name + " (" + g.Formulae + ")";

                this.Rows.Add(dr);
            }
        }
    }
}
