using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// Background report 3.3: one row per category with the aggregated activity of its worksheets
    /// in "area" and their CO2, CH4 and N2O emissions in Gg, as in ReportVisitorBackground31.
    /// </summary>
    public class ReportVisitorBackground33 : ReportVisitorBackground31
    {
        public ReportVisitorBackground33(DataTable dataTable)
            : base(dataTable, "area")
        {
        }
    }
}
