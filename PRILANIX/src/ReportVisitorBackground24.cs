using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// Background report 2.4. Its table has one column per gas like report 2.2, so each category
    /// gets a mass row and a CO2-equivalent row as in ReportVisitorBackground22.
    /// </summary>
    public class ReportVisitorBackground24 : ReportVisitorBackground22
    {
        public ReportVisitorBackground24(DataTable dataTable)
            : base(dataTable)
        {
        }
    }
}
