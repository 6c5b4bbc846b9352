using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// Background report 2.1 (carbon dioxide consumption). Its table has the columns of report 2.3
    /// (description, quantity, unit, emissions, information items and other reduction per
    /// gas), so the rows are filled as in ReportVisitorBackground23.
    /// </summary>
    public class ReportVisitorBackground21 : ReportVisitorBackground23
    {
        public ReportVisitorBackground21(DataTable dataTable)
            : base(dataTable)
        {
        }
    }
}
