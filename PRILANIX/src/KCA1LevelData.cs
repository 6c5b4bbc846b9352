using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Resources;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// This class gets data for Key Category Analysis. It stores all the category names and
    /// emissions in the data table DataTable. It performs the computations as well.
    /// All other classes can use this class to manipulate the data of the Key Category Analysis.
    /// </summary>
    public class KCA1LevelData : IDataKeyCategoryAnalysis
    {
        #region Initialize

        /// <summary>
        /// Constructor of the class. It initializes the DataTable. 
        /// </summary>
        public KCA1LevelData()
        {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            this.Inventory = ShrItems.CurrentInventory;
            this.Country = ShrItems.Country;
            InitializeDatatable();
        }

        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }
        private SharedItems ShrItems = SharedItems.Instance;

        /// <summary>
        /// Inintializes the DataTable DataTable
        /// Columns: Ipcc name, gas and emission
        /// </summary>
        private void InitializeDatatable()
        {
            DataTable = new DataTable();
            DataColumn column = new DataColumn("ipcc_code", System.Type.GetType("System.String"));
            DataTable.Columns.Add(column);
            column = new DataColumn("ipcc_name", System.Type.GetType("System.String"));
            DataTable.Columns.Add(column);
            column = new DataColumn("gas", System.Type.GetType("System.String"));
            DataTable.Columns.Add(column);
            // Emission columns default to 0 so rows not written by the level pass still sum and
            // sort as 0.
            column = new DataColumn("emission", System.Type.GetType("System.Double"));
            column.DefaultValue = 0;
            DataTable.Columns.Add(column);
            column = new DataColumn("emission_abs", System.Type.GetType("System.Double"));
            column.DefaultValue = 0;
            DataTable.Columns.Add(column);
            column = new DataColumn("lxt", System.Type.GetType("System.Double"));
            column.DefaultValue = 0;
            DataTable.Columns.Add(column);
            column = new DataColumn("lxt_cum", System.Type.GetType("System.Double"));
            column.DefaultValue = 0;
            DataTable.Columns.Add(column);
        }
        #endregion Initialize
        #region Properties

        /// <summary>
        /// Returns the DataTable DataTable that holds all the information.
        /// </summary>
        public System.Data.DataTable DataTable { get; private set; }

        public Inventory BaseInventory { get; private set; }
        /// <summary>
        /// Inventory  of the data.
        /// </summary>
        public Inventory Inventory { get; private set; }
        /// <summary>
        /// Country of the data.
        /// </summary>
        public Country Country { get; private set; }

        #endregion Properties 
        #region Public Methods
        /// <summary>
        /// It stores the data of the parameters as properties and fills the DataTable DataTable
        /// with gas name, IPCC reporting category etc.
        /// </summary>
        /// <param name = "inventory">Inventory of the data.</param>
        /// <param name = "country">Country of the data.</param>
        public void FillData(Inventory inventory, Country country)
        {
            this.Inventory = inventory;
            this.Country = country;

            // gets the manager for getting the category name or so
            CodeListInitializer cllInit = new CodeListInitializer();
            CodeListManager<FuelType, short> MngFuelType = new CodeListManager<FuelType, short>(cllInit.FuelTypeInitializer);

            DbCommand cmd = CmdFactory.getDbCommand();
            string sqltxt = string.Empty;

            // Clearing first lets FillData run repeatedly without duplicating rows.
            DataTable.Clear();

            // These are the categories that need to be disaggregated in the outputted datatable -
            // since the 1.A categories have to be emission abounts per type of fuel burned,
            // as opposed to the rest that just reports total emissions in a final sink category.
            List<string> fuelDisagg = new List<string>() { "1.A.1", "1.A.2", "1.A.3.d", "1.A.4", "1.A.5" };

            // Joint gases; for the categories listed below the emissions of greenhouse gases
            // are summed to one joint gas. For example, joint gas 'PFCs' = CF4 + C2F6 + C3F8.
            Gas gasPFC = new Gas() { Id = -5, GroupId = 5, Formulae = "PFCs", GroupName = "PFCs", Name = "PFCs" };
            Gas gasHFC = new Gas() { Id = -3, GroupId = 3, Formulae = "HFCs", GroupName = "HFCs", Name = "HFCs" };
            Gas gasOHG = new Gas() { Id = 0, GroupId = 0, Formulae = "OHGs", GroupName = "Other Halogenated Gases", Name = "Other Halogenated Gases" };
            // The joint gases use ids that are not shared with each other, and only serve as
            // dictionary keys and row labels.
            Gas gasAll = new Gas() { Id = -7530, GroupId = 0, Formulae = "", Name = "SF6, PFCs, HFCs and other halogenated gases" };
            Gas gasHfcPfc = new Gas() { Id = -35, GroupId = 0, Formulae = "", Name = "HFCs, PFCs" };
            Gas gasSF6Pfc = new Gas() { Id = -75, GroupId = 0, Formulae = "", Name = "SF6, PFCs" };
            
            // Categories whose gases other than ids 1, 2 and 3 are merged into a joint gas before
            // summing.
            List<string> jointGases = new List<string>() { "2.B.9", "2.C.3", "2.E", "2.F.1", "2.F.2", "2.F.3", "2.F.4", "2.F.5", "2.F.6", "2.G" };
            IList<Gas> usedGasesList = new List<Gas>();
            Dictionary<Gas, double> catEmissions = new Dictionary<Gas, double>();

            sqltxt = "SELECT ipcc_code FROM kca_category";
            cmd.CommandText = sqltxt;
            CmdExecutor.executeReader(cmd,
                rd =>
                {
                    IpccCategory ipcc = Managers.MngIpccCategory.GetItem(((string)rd["ipcc_code"]));
                    // Unknown codes and level-0 categories produce no rows.
                    if (ipcc == null || ipcc.IpccLevel == 0)
                        return;
                    // Both the gas totals and the used-gases list are reset per category so one
                    // category's sums never leak into the next row set.
                    catEmissions.Clear();
                    usedGasesList = new List<Gas>();
                    // Only exact matches of the listed codes are split by fuel; their child codes
                    // are summed into the parent row per fuel.
                    if (fuelDisagg.Contains(ipcc.IpccCode))
                    {
                        ws1A iWS = WSManager.CreateWSByName("worksheet_1A") as ws1A;
                        // Fuel type ids 1 to 6 are fixed here; a fuel type outside this list never
                        // gets a row for a 1.A category.
                        foreach (short fuelTypeId in new List<short> { 1, 2, 3, 4, 5, 6 })
                        {
                            FuelType fuelType = MngFuelType.GetItem(fuelTypeId);
                            // Cleared per fuel type so each fuel's rows carry only that fuel's
                            // emissions; without it the totals would accumulate across fuels.
                            catEmissions.Clear();
                            foreach (KeyValuePair<string, IList<string>> item in ipcc.getChildIpccCodesAWorksheets(true))
                            {
                                // These sub-categories are excluded from both the fuel and
                                // non-fuel sums, so their emissions never enter the analysis.
                                if (item.Key == "1.A.3.a.i" || item.Key == "1.A.3.d.i" || item.Key == "1.A.5.c")//navwt and navt
                                    continue;
                                Managers.MngGas.LoopAndExecute(
                                    "IpccCodeWS",
                                    (Gas gas) =>
                                    {

                                        // Fuel rows are keyed by the real gas, with no joint-gas
                                        // merging; each gas gets its own row per fuel type.
                                        if (!catEmissions.ContainsKey(gas))
                                            catEmissions.Add(gas, 0.0);

                // see if the gas columns are in the WSs and get emissions for each column based on set of ipccCodes
                                        ArrayList ipccCodes = new ArrayList() { item.Key };
                                        double temp;
                                        temp = iWS.ComputeEmissions(Inventory.Year, ipccCodes, gas.Id, fuelTypeId)
                                            .ToGgCO2Equivalent(gas.Id)
                                            .Value;

                                        catEmissions[gas] += temp;
                                    },
                                    new IpccWsIndex(item.Key, "worksheet_1A"));
                            }
                            foreach (KeyValuePair<Gas, double> catEmission in catEmissions)
                            {
                                DataRow row = DataTable.NewRow();
                                row["ipcc_code"] = ipcc.IpccCode;
                                row["ipcc_name"] = ipcc.IpccName + " - " + fuelType.FuelTypeName;
                                row["gas"] = catEmission.Key.FullName;
                                row["emission"] = catEmission.Value;
                                row["emission_abs"] = Math.Abs(catEmission.Value);
                                DataTable.Rows.Add(row);
                            }
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<string, IList<string>> item in ipcc.getChildIpccCodesAWorksheets(true))
                        {
                            if (item.Key == "1.A.3.a.i" || item.Key == "1.A.3.d.i" || item.Key == "1.A.5.c")//navwt and navt
                                continue;
                            foreach (string ws in item.Value)
                            {
                                IWorksheet iWS = WSManager.CreateWSByName(ws);
                                if (iWS != null)
                                {
                                    if (iWS is IListUsedGases)
                                        usedGasesList = ((IListUsedGases)iWS).GetUsedGasesList(inventory, Managers.MngIpccCategory.GetItem(item.Key));

                                    Managers.MngGas.LoopAndExecute(
                                        "IpccCodeWS",
                                        (Gas gas) =>
                                        {
                                            // dont continue if currently retrieved gas is not reported as a GWP Value in the DB or does not belong to the used gases
                                            if (!ShrItems.GwpType.HasGwpValue(gas.Id) || (iWS is IListUsedGases && !usedGasesList.Contains(gas)))
                                                return;

                                            Gas gasAux = gas;

                                            // Search the category in the Joint gases list, if found and the current gas id is not 1, 2 or 3,
                                            // convert it to the corresponding Joint gas;
                                            // for example, current gas is CF4, replace it by PFCs,
                                            // current gas is C2F6, replace it by PFCs, ...
                                            bool flagJointGases = jointGases.Contains(ipcc.IpccCode) && gas.Id != GasId.CO2 && gas.Id != GasId.CH4 && gas.Id != GasId.N2O;
                                            if (flagJointGases)
                                            {
                                                // handling of specific conversions, i.e. 2.F.x
                                                switch (ipcc.IpccCode)
                                                {
                                                    case "2.B.9":
                                                        gasAux = gasAll;
                                                        break;
                                                    case "2.E":
                                                        gasAux = gasAll;
                                                        break;
                                                    case "2.F.1":
                                                    case "2.F.3":
                                                    case "2.F.4":
                                                    case "2.F.5":
                                                    case "2.F.6":
                                                        gasAux = gasHfcPfc;
                                                        break;
                                                    case "2.G":
                                                        gasAux = gasSF6Pfc;
                                                        break;
                                                    default:
                                                        // handling of the rest of categories
                                                        switch (gas.GroupId)
                                                        {
                                                            case 2: case 8: case 9: case 10:
                                                                // for HFCs, PFCs, HFCs and PFCs, and Other Halogenated Gases->Other Halogenated Gases
                                                                gasAux = gasOHG;
                                                                break;
                                                            case 3:
                                                                gasAux = gasHFC;
                                                                break;
                                                            case 5:
                                                                gasAux = gasPFC;
                                                                break;
                                                            // Gases in other groups keep their own identity even
                                                            // inside a joint-gas category.
                                                            default:
                                                                gasAux = gas;
                                                                break;
                                                        }
                                                        break;
                                                }
                                            }

                                            // Keys are Gas instances; the joint gases are single
                                            // instances per fill, so all merged gases of a
                                            // category add into one entry.
                                            if (!catEmissions.ContainsKey(gasAux))
                                                catEmissions.Add(gasAux, 0.0);

                                            double temp;

                                            // see if the gas columns are in the WSs and get emissions for each column based on set of ipccCodes
                                            ArrayList ipccCodes = new ArrayList() { item.Key };

                                            // Emission is computed with the original gas id, not
                                            // the joint gas, so each member gas is converted with
                                            // its own GWP before being added to the joint total.
                                            temp = iWS.ComputeEmissions(Inventory.Year, ipccCodes, gas.Id)
                                                .ToGgCO2Equivalent(gas.Id)
                                                .Value;

                                            catEmissions[gasAux] += temp;
                                        },
                                        new IpccWsIndex(item.Key, ws));
                                }
                            }
                        }
                        // One row per gas or joint gas, summed over all child codes and worksheets
                        // of the category.
                        foreach (KeyValuePair<Gas, double> catEmission in catEmissions)
                        {
                            DataRow row = DataTable.NewRow();
                            row["ipcc_code"] = ipcc.IpccCode;
                            row["ipcc_name"] = ipcc.IpccName;
                            row["gas"] = catEmission.Key.FullName;
                            row["emission"] = catEmission.Value;
                            row["emission_abs"] = Math.Abs(catEmission.Value);
                            DataTable.Rows.Add(row);
                        }
                    }
           
           });
            // Level assessment runs only after every category row exists: lxt is each row's share
            // of the summed absolute emissions, so a row added later would leave the shares not
            // adding to 1.
            DataView dv = DataTable.DefaultView;

            // calculates lxt
            double sum = 0;
            for (int i = 0; i < dv.Count; i++)
            {
                sum += (double)dv[i]["emission_abs"];
            }
            for (int i = 0; i < dv.Count; i++)
            {
                // With no rows or all emissions zero, sum is 0 and lxt keeps its column default of
                // 0, so no division by zero occurs and lxt_cum stays 0 throughout.
                if (sum != 0)
                {
                    // Example: absolute emissions 60, 30 and 10 give a sum of 100 and lxt values
                    // of 0.6, 0.3 and 0.1.
                    dv[i]["lxt"] = ((double)dv[i]["emission_abs"]) / sum;
                }
            }

            // The cumulative share depends on this order, so sorting must come before the running
            // total. With the example above, lxt_cum becomes 0.6, 0.9 and 1.0 in view order.
            dv.Sort = "[lxt] DESC";

            double sum_lxt = 0;
            for (int i = 0; i < dv.Count; i++)
            {
                sum_lxt += (double)dv[i]["lxt"];
                // Writing through the sorted view updates the underlying table rows; changing lxt
                // here would re-sort the view mid-loop, which is why only lxt_cum is written in
                // this pass.
                dv[i]["lxt_cum"] = sum_lxt;
            }

            // Marks all added and edited rows as unchanged, so consumers of DataTable see a
            // committed state after each fill.
            DataTable.AcceptChanges();
        }
        
        /// <summary>
        /// Gets all inventories ordered by year. It also returns the IDs and the status.
        /// </summary>
		public List<Inventory> GetAvailableYears()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            List<Inventory> years = new List<Inventory>();
            // Ordered by year so callers receive inventories in chronological order.
            string sqltxt = "SELECT inventory_id, year, closed FROM inventory ORDER BY year";
            cmd.CommandText = sqltxt;
            CmdExecutor.executeReader(cmd, rd =>
            {
                Inventory inv = new Inventory();
                inv.InventoryId = (int)rd["inventory_id"];
                // The casts require the year column to be read as a short and closed as a string;
                // other column types throw an invalid cast here.
                inv.Year = (short)rd["year"];
                inv.Closed = ((string)rd["closed"]);
                years.Add(inv);
            });
            return years;
        }
        /// <summary>
        /// It stores the data of the parameters as properties and fills the DataTable DataTable
        /// with gas name, IPCC reporting category etc.
        /// </summary>
        /// <param name = "baseInventory">Inventory to compare to (for trends).</param>
        /// <param name = "inventory">Inventory of the data.</param>
        /// <param name = "country">Country of the data.</param>
        public void FillData(Inventory baseInventory, Inventory inventory, Country country)
        {
            // The base inventory is ignored: the level assessment depends only on the current
            // inventory, and BaseInventory is not set.
            this.FillData(inventory, country);
        }
        #endregion Public Methods
    }
}
