/*
 * Builds one row of a background report table for each IPCC category it visits, filling identity
 * columns first and then carbon and area figures in Gg. When the table's
 * "IncludeCarbonFromCH4andCO" extended property is true, it converts CH4 and CO emissions from
 * matching biomass-burning records into carbon from fires. It then walks the category's
 * worksheets: land-use area worksheets supply the area columns, and carbon stock worksheets add
 * their records into stock-change columns. After each stock record, computeChanges recalculates
 * the net biomass, net DOM and CO2 columns from the current totals. Inventory id and country code
 * for every worksheet query come from the shared SharedItems singleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// This is an implemntation of the visitor pattern using a data table as output.
    /// </summary>
    class ReportVisitorBackground32 : IVisitor
    {
        #region Properties
        /// <summary>
        /// Created empty in the constructor.
        /// </summary>
        public IList<string> listInitializedIpccCategories;
        /// <summary>
        /// Supplied by the caller and filled in place: it must already have every column written
        /// here, plus a bool extended property named "IncludeCarbonFromCH4andCO".
        /// </summary>
        public DataTable DataTable { get; private set; }
        /// <summary>
        /// Supplies the current inventory id and country code used in every worksheet query.
        /// </summary>
        private SharedItems shrItems = SharedItems.Instance;
        #endregion

        #region String constants
        /// <summary>
        /// Constants for the column names in the data table.
        /// </summary>
        private string AREA_TOTAL = "area_total";
        private string AREA_ORG_SOILS = "area_org_soils";
        private string BIOMASS_INCREASE = "biomass_increase";
        private string BIOMASS_DECREASE = "biomass_decrease";
        private string BIOMASS_CARBON_FROM_FIRES = "biomass_carbon_from_fires";
        private string BIOMASS_NET_CARBON_STOCK_CHANGE = "biomass_net_carbon_stock_change";
        private string DOM_CARBON_STOCK_CHANGE = "dom_carbon_stock_change";
        private string DOM_CARBON_FROM_FIRES = "dom_carbon_from_fires";
        private string DOM_NET_CARBON_STOCK_CHANGE = "dom_net_carbon_stock_change";
        private string SOILS_NET_CARBON_STOCK_CHANGE = "soils_net_carbon_stock_change";
        private string SOILS_CARBON_LOSS = "soils_carbon_loss";
        /// <summary>
        /// Derived column, written by computeCO2Emissions from the net stock and soil columns.
        /// </summary>
        private string EMISSIONS_CO2 = "em_CO2";
        #endregion

        #region Constructors
        /// <summary>
        /// The table is not copied, so rows added by Visit appear in the caller's table.
        /// </summary>
        public ReportVisitorBackground32(DataTable dataTable)
        {
            DataTable = dataTable;
            this.listInitializedIpccCategories = new List<string>();
        }
        #endregion

        #region IVisitor methods
        /// <summary>
        /// Adds exactly one row per call, even when no worksheet yields data; data columns that
        /// nothing writes stay DBNull.
        /// </summary>
        public void Visit(IpccCategory ipccCategory)
        {
            // Insert a new row into the data table.
            DataRow dr = null;
            // The row is added before its data columns are set; later writes go through the same
            // DataRow reference, so they land in the table.
            dr = DataTable.NewRow();
            dr["category"] = ipccCategory.GetFullNameWithPadding(1, true);
            dr["aggregated"] = !ipccCategory.IsFinal;
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;
            DataTable.Rows.Add(dr);
            // Get the worksheet.
            IWorksheet ws = null;
            // Starts at 10 and grows by one for each leading space plus the first non-space
            // character, e.g. code "  3.B" gives 10 + 3 = 13.
            int ipccLevel = 1 + 9;

            #region Determine the IPCC level from the IPCC Code
            for (int i = 0; i < ipccCategory.IpccCode.Length; i++)
            {
                ipccLevel++;
                char iChar = ipccCategory.IpccCode[i];
                if (iChar != ' ')
                {
                    break;
                }
            }
            #endregion

            #region Fill the land type conversion data if necessary.
            // Loaded on demand so the land type ids read below are available.
            if (ipccCategory.LandTypeConversionDataEmpty)
            {
                ipccCategory.FillLandTypeConversionData();
            }
            string landConversion = string.Empty;
            #endregion

            #region If the boolean EXTENDED PROPERTY = TRUE, add the data to prepare a comparison with IPCC 1996 Biomass burning
            // The cast unboxes the property, so a missing or non-bool value throws instead of
            // being read as false.
            if ((bool)DataTable.ExtendedProperties["IncludeCarbonFromCH4andCO"])
            {
                string ipccCodeHardcoded = null;
                IBiomassBurning biomassBurningWS = null;
                // Land types 4, 5 and 6 share one code; -1 or any unlisted id leaves the code null
                // and skips the fire calculation.
                switch (ipccCategory.LandTypeIdFinal)
                {
                    case -1: ipccCodeHardcoded = null; break;
                    case 1: ipccCodeHardcoded = "3.C.1.a"; break;
                    case 2: ipccCodeHardcoded = "3.C.1.b"; break;
                    case 3: ipccCodeHardcoded = "3.C.1.c"; break;
                    case 4:
                    case 5:
                    case 6: ipccCodeHardcoded = "3.C.1.d"; break;
                }
                if (ipccCodeHardcoded != null)
                {
                    // Equal initial and final land types read worksheet_3C1_1; differing ones read
                    // worksheet_3C1_2.
                    if (ipccCategory.LandTypeIdInitial == ipccCategory.LandTypeIdFinal)
                    {
                        biomassBurningWS = WSManager.CreateWSByName("worksheet_3C1_1") as IBiomassBurning;
                    }
                    else
                    {
                        biomassBurningWS = WSManager.CreateWSByName("worksheet_3C1_2") as IBiomassBurning;
                    }
                    IList<BiomassBurningData> bbd = biomassBurningWS.GetBiomassBurningData(
                        shrItems.CurrentInventory.InventoryId, shrItems.Country.Code, ipccCodeHardcoded);

                    // ok_Carbon collects carbon from burnt biomass and co_Carbon carbon from burnt
                    // dead organic matter, both in Gg.
                    double co_Carbon = 0, counterC_Carbon = 0;
                    double ok_Carbon = 0, counterK_Carbon = 0;
                    foreach (var bbdValue in bbd)
                    {
                        // Only records for this category's exact initial and final land type pair
                        // count.
                        if (bbdValue.LandTypeInitial.Id == ipccCategory.LandTypeIdInitial
                            && bbdValue.LandTypeFinal.Id == ipccCategory.LandTypeIdFinal)
                        {
                            foreach (Emission em in bbdValue.Emissions)
                            {
                                if (em.Gas.Id == GasId.CH4 || em.Gas.Id == GasId.CO)//CH4 or CO
                                {
                                    // Mass fraction of carbon in the gas: 12/16 = 3/4 for CH4 and
                                    // 12/28 = 3/7 for CO, so 8 Gg of CH4 gives 6 Gg of carbon.
                                    double carbonRatio = 0;
                                    switch (em.Gas.Id)
                                    {
                                        case 2: carbonRatio = 3.0 / 4.0; break;//CH4
                                        case 71: carbonRatio = 3.0 / 7.0; break;//CO
                                    }
                                    // Burning types other than these four add nothing.
                                    switch (bbdValue.BurningType)
                                    {
                                        case BiomassBurningType.ControlledBiomass:
                                        case BiomassBurningType.WildfireBiomass:
                                            ok_Carbon += em.ToGg().Value * carbonRatio;
                                            break;
                                        case BiomassBurningType.ControlledDOM:
                                        case BiomassBurningType.WildfireDOM:
                                            co_Carbon += em.ToGg().Value * carbonRatio;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    // Written even when zero, so computeBiomassNetCarbonStock and
                    // computeDOMNetCarbonStock subtract a real value rather than a DBNull default.
                    dr[BIOMASS_CARBON_FROM_FIRES] = ok_Carbon;
                    dr[DOM_CARBON_FROM_FIRES] = co_Carbon;
                }
            }
            #endregion


            #region Scan the worksheets and compute the data.
            // Worksheet names that yield no worksheet are skipped.
            foreach (var wsName in ipccCategory.Worksheets)
            {
                ws = WSManager.CreateWSByName(wsName);
                // We can't aggregate the Land Area.
                LandUseArea landUseArea = null;
                if (ws != null)
                {
                    #region Worksheet is ILandUseArea
                    if (ws is ILandUseArea)
                    {
                        // Aggregated categories skip the query, leaving their area cells
                        // untouched.
                        if (!ipccCategory.IsAggregated)
                        {
                            landUseArea = ((ILandUseArea)ws).GetLandUseArea(
                                // Inventory Years
                                shrItems.CurrentInventory.InventoryId,
                                // Country Code
                                shrItems.Country.Code,
                                // Land types
                                ipccCategory.LandTypeIdInitial,
                                ipccCategory.LandTypeIdFinal);
                        }
                        if (landUseArea != null)
                        {
                            // Plain assignment: when several worksheets report area, the last one
                            // wins.
                            dr[AREA_TOTAL] = landUseArea.TotalArea.Value;
                            dr[AREA_ORG_SOILS] = landUseArea.OrganicArea.Value;
                        }
                    }
                    #endregion

                    #region Worksheet is ICarbonStockChange
                    // Checked separately from ILandUseArea, so a worksheet implementing both
                    // interfaces feeds both column groups.
                    if (ws is ICarbonStockChange)
                    {
                        // Stays null for aggregated categories, so their stock columns are left
                        // untouched.
                        IList<CarbonStockData> carbonStockData = null;
                        if (!ipccCategory.IsAggregated)
                        {
                            carbonStockData = ((ICarbonStockChange)ws).GetCarbonStockData(
                                // Inventory Years
                                shrItems.CurrentInventory.InventoryId,
                                // Country Code
                                shrItems.Country.Code,
                                // IpccCode
                                ipccCategory.IpccCode);
                        }
                        if (carbonStockData != null)
                        {
                            foreach (var csd in carbonStockData)
                            {
                                switch (csd.CarbonStockType)
                                {
                                    case CarbonStockType.BiomassIncrease:
                                        // DBNull counts as 0, so records of one type add up across
                                        // records and worksheets: 2 Gg then 3 Gg gives 5 Gg.
                                        dr[BIOMASS_INCREASE] = (dr[BIOMASS_INCREASE] != DBNull.Value ? Convert.ToDouble(dr[BIOMASS_INCREASE]) : 0) + csd2csdGg(csd);
                                        break;
                                    case CarbonStockType.BiomassDecrease:
                                        dr[BIOMASS_DECREASE] = (dr[BIOMASS_DECREASE] != DBNull.Value ? Convert.ToDouble(dr[BIOMASS_DECREASE]) : 0) + csd2csdGg(csd);
                                        break;
                                    case CarbonStockType.DOM:
                                        dr[DOM_CARBON_STOCK_CHANGE] = (dr[DOM_CARBON_STOCK_CHANGE] != DBNull.Value ? Convert.ToDouble(dr[DOM_CARBON_STOCK_CHANGE]) : 0) + csd2csdGg(csd);
                                        break;
                                    case CarbonStockType.SoilsMineral:
                                        dr[SOILS_NET_CARBON_STOCK_CHANGE] = (dr[SOILS_NET_CARBON_STOCK_CHANGE] != DBNull.Value ? Convert.ToDouble(dr[SOILS_NET_CARBON_STOCK_CHANGE]) : 0) + csd2csdGg(csd);
                                        break;
                                    case CarbonStockType.SoilsOrganic:
                                        dr[SOILS_CARBON_LOSS] = (dr[SOILS_CARBON_LOSS] != DBNull.Value ? Convert.ToDouble(dr[SOILS_CARBON_LOSS]) : 0) + csd2csdGg(csd);
                                        break;
                                }
                                // Runs after every record so the derived columns match the running
                                // totals; with no stock records they are never computed and stay
                                // DBNull.
                                computeChanges(dr);
                            }
                        }
                    }
                    #endregion
                }
            }
            #endregion
        }
        #endregion
        #region Data for the background tables

        /// <summary>
        /// Computes the new fields which are the fields required by the background tables:<br />
        /// &bull; <code>biomass_net_carbon_stock_change</code> the net carbon stock change for above and below ground biomass<br />
        /// &bull; <code>dom_net_carbon_stock_change</code> the net carbon stock change for dead organic matter<br />
        /// &bull; <code>em_CO2</code> the CO<sub>2</sub> emissions
        /// </summary>
        /// <param name="dr">the row in the background document</param>
        private void computeChanges(DataRow dr)
        {
            // Order matters: computeCO2Emissions reads the two net columns the first two calls
            // have just written.
            computeBiomassNetCarbonStock(dr);
            computeDOMNetCarbonStock(dr);
            computeCO2Emissions(dr);
        }
        /// <summary>
        /// Computes completes the <code>biomass_net_carbon_stock_change</code> field for the given row.
        /// </summary>
        /// <param name="dr">the row in the background document</param>
        private void computeBiomassNetCarbonStock(DataRow dr)
        {
            double biomass_increase = dr[BIOMASS_INCREASE] != DBNull.Value ? Convert.ToDouble(dr[BIOMASS_INCREASE]) : 0;
            double biomass_decrease = dr[BIOMASS_DECREASE] != DBNull.Value ? Convert.ToDouble(dr[BIOMASS_DECREASE]) : 0;
            double carbon_from_fires = dr[BIOMASS_CARBON_FROM_FIRES] != DBNull.Value ? Convert.ToDouble(dr[BIOMASS_CARBON_FROM_FIRES]) : 0;
            // Fire carbon lowers the net gain, e.g. increase 10, decrease 4 and fires 1 give 5 Gg.
            dr[BIOMASS_NET_CARBON_STOCK_CHANGE] = biomass_increase - biomass_decrease - carbon_from_fires;
        }
        /// <summary>
        /// Computes completes the <code>dom_net_carbon_stock_change</code> field for the given row.
        /// </summary>
        /// <param name="dr">the row in the background document</param>
        private void computeDOMNetCarbonStock(DataRow dr)
        {
            double dom_net_carbon_stock_change = dr[DOM_CARBON_STOCK_CHANGE] != DBNull.Value ? Convert.ToDouble(dr[DOM_CARBON_STOCK_CHANGE]) : 0;
            double dom_carbon_from_fires = dr[DOM_CARBON_FROM_FIRES] != DBNull.Value ? Convert.ToDouble(dr[DOM_CARBON_FROM_FIRES]) : 0;
            // DBNull inputs count as 0, so stock change 3 and fires 1 give 2 Gg.
            dr[DOM_NET_CARBON_STOCK_CHANGE] = dom_net_carbon_stock_change - dom_carbon_from_fires;
        }
        /// <summary>
        /// Computes completes the <code>em_CO2</code> field for the given row.
        /// </summary>
        /// <param name="dr">the row in the background document</param>
        private void computeCO2Emissions(DataRow dr)
        {
            double bmNetCarbonStock = dr[BIOMASS_NET_CARBON_STOCK_CHANGE] != DBNull.Value ? Convert.ToDouble(dr[BIOMASS_NET_CARBON_STOCK_CHANGE]) : 0;
            double domNetCarbonStock = dr[DOM_NET_CARBON_STOCK_CHANGE] != DBNull.Value ? Convert.ToDouble(dr[DOM_NET_CARBON_STOCK_CHANGE]) : 0;
            double sM = dr[SOILS_NET_CARBON_STOCK_CHANGE] != DBNull.Value ? Convert.ToDouble(dr[SOILS_NET_CARBON_STOCK_CHANGE]) : 0;
            double sO = dr[SOILS_CARBON_LOSS] != DBNull.Value ? Convert.ToDouble(dr[SOILS_CARBON_LOSS]) : 0;
            // 44/12 converts carbon mass to CO2 mass and the sign turns a stock gain into negative
            // emissions: nets 2 and -1 with soils 0.5 - 0.5 sum to 1 Gg C, giving -3.667 Gg CO2.
            dr[EMISSIONS_CO2] = -((bmNetCarbonStock + domNetCarbonStock + (sM - sO)) * 44.0 / 12.0);
        }
        #endregion
        #region Utility methods
        /// <summary>
        /// Utility method to convert an emission to the target unit.
        /// </summary>
        /// <param name="emission">the emission to convert</param>
        /// <returns>an emission converted to the target unit</returns>
        private Emission em2emGg(Emission emission)
        {
            // The target keeps the source's gas and notation key but starts at zero in unit
            // instance 40; ValueUnitConvertor.Convert then sets its value from the source.
            Emission emGg = new Emission(emission.Gas, 0d, UnitManager.Instance.getUnitInstance(40), emission.NotationKey);
            emGg.Tag = emission.Tag;
            ValueUnitConvertor.Convert(emission, emGg);
            return emGg;
        }
        /// <summary>
        /// Utility method to convert a carbon stock data to the target unit (stored in the row).
        /// </summary>
        /// <param name="csd">the carbon stock data to convert</param>
        /// <returns>a carbon stock converted to the target unit</returns>
        private double csd2csdGg(CarbonStockData csd)
        {
            // Same pattern: a zero-valued record of the same stock type in "Gg" receives the
            // converted value, and only that number is returned.
            CarbonStockData csdGG = new CarbonStockData(csd.CarbonStockType, 0, "Gg");
            ValueUnitConvertor.Convert(csd, csdGG);
            return csdGG.Value;
        }
        /// <summary>
        /// Utility method to make a string left-padded.
        /// </summary>
        /// <param name="input">the string to left-padd</param>
        /// <param name="leftPadding">the amount of left-padding to apply to the given string</param>
        /// <returns>the left-padded string</returns>
        private string string2leftPaddedString(string input, int leftPadding)
        {
            // PadLeft on an empty string yields leftPadding spaces, e.g. ("a", 3) gives "   a"; a
            // negative width makes PadLeft throw.
            return "".PadLeft(leftPadding) + input;
        }
        #endregion
        #region Old stuff
        /// <summary>
        /// Adds CH4 (gas id 2) and N2O (gas id 3) emissions, in Gg, to their columns with DBNull
        /// counting as 0, and merges each gas's notation key; other gases leave the row unchanged.
        /// </summary>
        private void categorize(Emission emValue, DataRow dr)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkN_A = Managers.MngNK.GetItem("Abbr", string.Empty);
            switch (emValue.Gas.Id)
            {
                case 2://CH4
                    dr["em_CH4"] = (dr["em_CH4"] == DBNull.Value ? 0 : (double)dr["em_CH4"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_CH4");
                    break;
                case 3://N2O
                    dr["em_N2O"] = (dr["em_N2O"] == DBNull.Value ? 0 : (double)dr["em_N2O"]) + emValue.ToGg().Value;
                    setNK(emValue, dr, "e_nk_N2O");
                    break;
                default:
                    //intentionally empty
                    break;
            }
        }
        /// <summary>
        /// The first emission sets the key; afterwards "NE" is kept only if both the stored key and
        /// the new emission are NE, otherwise the cell takes the abbreviation of the key looked up
        /// with an empty abbreviation.
        /// </summary>
        private void setNK(Emission em, DataRow dr, string nkColumn)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkN_A = Managers.MngNK.GetItem("Abbr", string.Empty);
            if (dr[nkColumn] == DBNull.Value)
            {
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            }
            else
            if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
            {
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;//"NE"
            }
            else
            {
                dr[nkColumn] = nkN_A.NotationKeyAbbreviation;
            }
        }
        #endregion
    }
}
