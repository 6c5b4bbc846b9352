using System.Collections;
using System.Data;
using Xunit;

namespace PRILANIX.Tests.Worksheets
{
    /// <summary>
    /// IPPU worksheets 2.A to 2.D: two rows saved and loaded through the worksheet's own save path,
    /// and the emissions it computes from them.
    /// </summary>
    public class Ippu2A2DTests
    {
        [Fact]
        public void GlassProduction2A3()
        {
            IpccDataTable table;
            IWorksheet ws = TestDatabase.OpenWorksheet("worksheet_2A3", "2.A.3", GasId.CO2, out table);

            DataRow row = table.NewRow();
            row["glass_produced"] = 1000.0;
            row["ef_value"] = 0.2;
            row["cullet_ratio"] = 0.25;
            table.Rows.Add(row);
            row = table.NewRow();
            row["glass_produced"] = 500.0;
            row["ef_value"] = 0.2;
            table.Rows.Add(row);
            ws.SaveIpccDataTable(table);

            Assert.Equal(2, TestDatabase.Reload(ws, "worksheet_2A3").Rows.Count);
            // 1000 * 0.2 * (1 - 0.25) + 500 * 0.2 = 250 tonnes = 0.25 Gg
            Emission emission = ws.ComputeEmissions(2020, new ArrayList { "2.A.3" }, GasId.CO2);
            Assert.Equal(0.25, emission.ToGg().Value, 9);
        }
    }
}
