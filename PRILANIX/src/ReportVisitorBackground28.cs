using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// Background report 2.8 (solvent use). Its table has one column per gas like report 2.2,
    /// plus categoryExt, whose default (' ') marks the category's own rows; each category gets a
    /// mass row and a CO2-equivalent row as in ReportVisitorBackground22.
    /// </summary>
    public class ReportVisitorBackground28 : ReportVisitorBackground22
    {
        public ReportVisitorBackground28(DataTable dataTable)
            : base(dataTable)
        {
        }
    }
}
