/*
 * Builds report rows for the biomass-burning categories 3.C.1.a to 3.C.1.d in a DataTable supplied
 * by the caller, and sums burning data into them. Each Visit first appends a row for the category.
 * For those four codes it then appends a fixed layout of "Area burned" and "Amount burned" header
 * rows, plus pairs of Controlled Burning and Wildfires rows. Each row of a pair is registered in a
 * dictionary under keys built from initial land type, final land type, unit and burning type.
 * Visit then loads biomass-burning data from each listed worksheet that implements IBiomassBurning
 * and maps its land type ids to the same keys. Activity values and emissions, converted through
 * em2emGg, are added into the matching rows. The dictionary is reset at each Visit, so one
 * instance can visit several categories in turn, and rows are always in the table before any data
 * is summed into them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Infragistics.Excel;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Visitor that will accumulate IPCC categories information into the dataset.
    /// </summary>
    internal class ReportVisitorBackground34 : IVisitor
    {
        #region Constants

        /// <summary>
        /// Column names of the target DataTable. The table passed to the constructor must define
        /// these columns, as well as aggregated, ipcc_level and ipcc_code, because DataRow's string
        /// indexer throws when a column is missing.
        /// </summary>
        private const string CATEGORY = "category";
        private const string DESCRIPTION = "description";
        private const string UNIT = "unit";
        private const string VALUE = "value";
        /// <summary>
        /// Emission columns. CH4 and CO are split into _bio and _dom columns by burning type, while
        /// CO2, N2O and NOx each have one column summed over all burning types.
        /// </summary>
        private const string EM_CO2 = "em_co2";
        private const string EM_CH4_BIO = "em_ch4_bio";
        private const string EM_CH4_DOM = "em_ch4_dom";
        private const string EM_N2O = "em_n2o";
        private const string EM_CO_BIO = "em_co_bio";
        private const string EM_CO_DOM = "em_co_dom";
        private const string EM_NOX = "em_nox";
        /// <summary>
        /// Carbon columns receive the CH4 and CO emissions of the matching burning type multiplied
        /// by the conversion factors below, so each holds the carbon of both gases added together.
        /// </summary>
        private const string CARBON_BIO = "carbon_bio";
        private const string CARBON_DOM = "carbon_dom";
        // Carbon fraction of the gas.
        private const double CONVERSION_FACTOR_CH4 = 0.75d;
        /// <summary>
        /// Applied to CO emissions (gas id 71). For example, 7 Gg of CO adds 7 * 0.428571... = 3.0
        /// to carbon_bio or carbon_dom.
        /// </summary>
        private const double CONVERSION_FACTOR_CO2 = 0.42857142857142855d;

        #endregion

        #region Properties

        /// <summary>
        /// The dataset being synchonously build.
        /// </summary>
        public DataTable DataTable { get; private set; }

        /// <summary>
        /// Shared application items (current inventory, country).
        /// </summary>
        private SharedItems shrItems = SharedItems.Instance;

        /// <summary>
        /// A dictionary is used to match the biomass burning data with the rows they are cumulated into.
        /// </summary>
        private Dictionary<string, DataRow> dictRows;

        /// <summary>
        /// The initialized ipcc categories.
        /// </summary>
        public IList<string> listInitializedIpccCategories;
        #endregion

        #region Constructors

        /// <summary>
        /// </summary>
        /// <param name="dataTable">The dataset being SYNCHRONOUSLY build.</param>
        public ReportVisitorBackground34(DataTable dataTable)
        {
            // Rows are appended to and summed in this table directly, so the caller's table holds
            // the result as soon as Visit returns.
            this.DataTable = dataTable;

            listInitializedIpccCategories = new List<string>();
            // Created once and cleared at the start of every Visit. It maps a key from getKey to
            // the row that data with that key is summed into.
            dictRows = new Dictionary<string, DataRow>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// </summary>
        /// <param name="ipccCategory"></param>
        public void Visit(IpccCategory ipccCategory)
        {
            DataRow dr = null;

            // Create new row for ipcc category.
            dr = DataTable.NewRow();

            dr[CATEGORY] = ipccCategory.GetFullNameWithPadding(1,true);

            // The four biomass-burning codes are always marked aggregated because Visit adds
            // sub-rows for them. Any other category is aggregated only when it is not final.
            switch (ipccCategory.IpccCode)
            {
                case "3.C.1.a":
                case "3.C.1.b":
                case "3.C.1.c":
                case "3.C.1.d":
                    dr["aggregated"] = true;
                    break;
                default:
                    dr["aggregated"] = !ipccCategory.IsFinal;
                    break;
            }

            // ipcc_level and ipcc_code let the report nest rows. Sub-rows added below use this
            // level plus one, two or three.
            dr["ipcc_level"] = ipccCategory.IpccLevel;
            dr["ipcc_code"] = ipccCategory.IpccCode;

            // Add new row to data table.
            DataTable.Rows.Add(dr);

            IWorksheet iWS = null;

            // The spaces at the begining are used to identify the codes.
            int padding = 10;
            // Counts the leading spaces of the code plus one for the first other character.
            // "3.C.1.a" gives 11, "  3.C" gives 13, and an empty code leaves 10.
            for (int i = 0; i < ipccCategory.IpccCode.Length; i++)
            {
                padding++;
                if (ipccCategory.IpccCode[i] != ' ')
                    break;
            }

            // Cleaning dictionary of row.
            dictRows.Clear();

            // Sub-sections are indented ten places more than top headers. With padding 11, top
            // headers get 11+5 = 16 leading spaces, land-conversion headers 21+5 = 26, and
            // burning-type rows 21+10 = 31.
            int padding1 = padding + 10;
            // Levels end up as the category level + 1 for the area and amount headers, + 2 for
            // land-conversion headers and + 3 for burning-type rows. This is because
            // createHeaderRow adds one and createRows adds two to the level they receive.
            int ipccLevel2 = ipccCategory.IpccLevel + 1;

            // The order of calls is the order the rows appear in the table. Each createRows call
            // registers keys with dictRows.Add, which throws on a duplicate key, so each
            // combination of initial land type, final land type and unit may be used only once per
            // case; the ha and kg calls differ by unit.
            switch (ipccCategory.IpccCode)
            {
                case "3.C.1.a":
                    // For 3.C.1.a every row uses NotAssign for both land types. This matches
                    // landType2enumLandType, which returns NotAssign for this code whatever the
                    // ids are.
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.NotAssign, "Area burned", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.NotAssign, enumLandType.NotAssign, "ha");
                    
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.NotAssign, "Amount burned", "kg");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.NotAssign, enumLandType.NotAssign, "kg");

                    break;
                case "3.C.1.b":
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.NotAssign, "Area burned", "ha");
                    
                    // The header takes the initial land type of its section, and createRows
                    // receives the same type as initial with Cropland as final. So data whose
                    // initial id maps to Forestland and whose final id maps to Cropland is summed
                    // into the Forestland section.
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Cropland, "Biomass Burning in Cropland Remaining Cropland", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Cropland, enumLandType.Cropland, "ha");
                    
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Forestland,  "Biomass burning in Forest Land Converted to Cropland", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Forestland, enumLandType.Cropland, "ha");
                    
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Nonforestland, "Biomass Burning in Non Forest Land Converted to Cropland", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Nonforestland, enumLandType.Cropland, "ha");
                    
                    // Amounts in kg get only one section, keyed Cropland to Cropland. Kg data for
                    // converted land has no row and is skipped below.
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.Cropland, "Amount burned", "kg");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Cropland, enumLandType.Cropland, "kg");
                    
                    break;
                case "3.C.1.c":
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.NotAssign, "Area burned", "ha");

                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Grassland, "Burning in Grassland Remaining Grassland", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Grassland, enumLandType.Grassland, "ha");

                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Forestland, "Burning in Forest Land Converted to Grassland", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Forestland, enumLandType.Grassland, "ha");

                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Nonforestland , "Burning in Non Forest Land Converted to Grassland", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Nonforestland, enumLandType.Grassland, "ha");

                    // As in 3.C.1.b, only the remaining-land section gets a kg row, here keyed
                    // Grassland to Grassland.
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.Grassland, "Amount burned", "kg");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Grassland, enumLandType.Grassland, "kg");
                    
                    break;
                case "3.C.1.d":
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.NotAssign, "Area burned", "ha");
                    // For 3.C.1.d, initial ids 4, 5 and 6 all map to AllOtherLands. Data from any
                    // of them with a final id mapping to AllOtherLands is summed into this
                    // section.
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.AllOtherLands, "Biomass Burning in Other Land Remaining All Other Land", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.AllOtherLands, enumLandType.AllOtherLands, "ha");
                    
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Forestland, "Biomass Burning in Forest Land Converted to All Other Land", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Forestland, enumLandType.AllOtherLands, "ha");
                    
                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Nonforestland, "Biomass Burning in Non Forest Land Converted to All Other Land", "ha");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.Nonforestland, enumLandType.AllOtherLands, "ha");

                    createHeaderRow(DataTable, ipccCategory.IpccCode, padding, ipccCategory.IpccLevel, enumLandType.AllOtherLands, "Amount burned", "kg");
                    createRows(DataTable, ipccCategory.IpccCode, padding1, ipccLevel2, enumLandType.AllOtherLands, enumLandType.AllOtherLands, "kg");
                    
                    break;
                // Other categories get only their own row, and no keys are registered for them. If
                // one of them has an IBiomassBurning worksheet that returns data,
                // landType2enumLandType throws ArgumentException out of Visit.
                default:
                    break;
            }

            // Get list of worksheets for corresponding ipcc category, and then retrieve only the implemented one.
            //
            IBiomassBurning iBiomassBurning = null;
            string key = string.Empty;


            // Worksheet or IPCC Category.
            foreach (string ws in ipccCategory.Worksheets)
            {
                // Gets the worksheet instance.
                iWS = WSManager.CreateWSByName(ws);
                // Worksheets that are null or do not implement IBiomassBurning are skipped.
                // Several worksheets can feed the same rows, since values are added rather than
                // replaced.
                if (iWS != null && iWS is IBiomassBurning)
                {
                    // Gets the biomass burning.
                    iBiomassBurning = (IBiomassBurning)iWS;

                    // biomass burning data from database, depending on the implementation of current worksheet.
                    List<BiomassBurningData> l = new List<BiomassBurningData>(iBiomassBurning.GetBiomassBurningData(shrItems.CurrentInventory.InventoryId, shrItems.Country.Code, ipccCategory.IpccCode));

                    // Each entry is summed into at most one row. Entries whose key createRows did
                    // not register, for example those with a unit other than ha or kg, are dropped
                    // without error.
                    foreach (BiomassBurningData bbData in l)
                    {
                        // Looking first fot the section.
                        enumLandType initialLandType = landType2enumLandType(ipccCategory.IpccCode, bbData.LandTypeInitial.Id);
                        enumLandType finalLandType = landType2enumLandType(ipccCategory.IpccCode, bbData.LandTypeFinal.Id);
                        // The key uses the same land types, burning type and unit abbreviation
                        // that createRows registered. For example, Forestland, Cropland,
                        // WildfireDOM and "ha" give "Forestland.Cropland.ha.WildfireDOM", the
                        // Wildfires row under the forest-to-cropland header of 3.C.1.b. The
                        // entry's ActivityData and its Unit are dereferenced here, so they must be
                        // set.
                        key = this.getKey(initialLandType, finalLandType, bbData.BurningType, bbData.ActivityData.Unit.Abbreviation);

                        if (dictRows.ContainsKey(key))
                        {
                            cumulateBBData(dictRows[key], bbData);
                        }
                    }
                }
            }                       
        }

        /// <summary>
        /// </summary>
        /// <param name="bbData"></param>
        /// <param name="row"></param>
        private void cumulateBBData(DataRow row, BiomassBurningData bbData)
        {
            // A null entry leaves the row unchanged.
            if (bbData == null)
                return;

            // Description and unit are overwritten by each entry, so the row shows the last
            // entry's text, while the value is summed: entries of 5 ha and 3 ha give 8. The VALUE
            // cell is cast to double, so the column must hold doubles.
            if (bbData.ActivityData != null)
            {
                // Adding activity data Leyent.
                row[DESCRIPTION] = bbData.ActivityData.Description;

                // Adding activity data unit.
                row[UNIT] = bbData.ActivityData.Unit.Abbreviation;

                // Adding activity data value.
                row[VALUE] = ((row[VALUE] != DBNull.Value) ? (double)row[VALUE] : 0.0d ) + bbData.ActivityData.Value;
            }

            // fill-in emissions.
            foreach (Emission em in bbData.Emissions)
            {
                // Gas ids are matched as the case comments name them. Ids not listed, including
                // NMVOC, add nothing.
                switch (em.Gas.Id)
                {
                    // CO2 is summed into one column for every burning type. Controlled and
                    // wildfire, biomass and DOM data all add up in the row the key points to.
                    case 1:// CO2
                        //#MARK, having instead of replacing is now needed, because I dont know
                        //what is the natural order of the emissions. Some worksheets there are
                        //other emission like biomass CO2, which cannot override emissions.
                        row[EM_CO2] = cumulateEmissionValue(row[EM_CO2], em);
                        break;
                    case 2:// CH4
                        // The burning type decides the column pair: biomass types feed em_ch4_bio
                        // and carbon_bio, and DOM types feed em_ch4_dom and carbon_dom. For
                        // example, 2 Gg of CH4 from controlled biomass adds 2 to em_ch4_bio and 2
                        // * 0.75 = 1.5 to carbon_bio. Other burning types add nothing.
                        switch (bbData.BurningType)
                        {
                            case BiomassBurningType.ControlledBiomass:
                            case BiomassBurningType.WildfireBiomass:
                                row[EM_CH4_BIO] = cumulateEmissionValue(row[EM_CH4_BIO], em);
                                row[CARBON_BIO] = cumulateEmissionValue(row[CARBON_BIO], em, CONVERSION_FACTOR_CH4);
                                break;
                            case BiomassBurningType.ControlledDOM:
                            case BiomassBurningType.WildfireDOM:
                                row[EM_CH4_DOM] = cumulateEmissionValue(row[EM_CH4_DOM], em);
                                row[CARBON_DOM] = cumulateEmissionValue(row[CARBON_DOM], em, CONVERSION_FACTOR_CH4);
                                break;
                            default:
                                break;
                        }
                        break;
                    case 3:// N2O
                        row[EM_N2O] = cumulateEmissionValue(row[EM_N2O], em);
                        break;
                    case 71: // CO 
                        // Same split as for CH4, but the carbon share uses the 0.428571... factor.
                        switch (bbData.BurningType)
                        {
                            case BiomassBurningType.ControlledBiomass:
                            case BiomassBurningType.WildfireBiomass:
                                row[EM_CO_BIO] = cumulateEmissionValue(row[EM_CO_BIO], em);
                                row[CARBON_BIO] = cumulateEmissionValue(row[CARBON_BIO], em, CONVERSION_FACTOR_CO2);
                                break;
                            case BiomassBurningType.ControlledDOM:
                            case BiomassBurningType.WildfireDOM:
                                row[EM_CO_DOM] = cumulateEmissionValue(row[EM_CO_DOM], em);
                                row[CARBON_DOM] = cumulateEmissionValue(row[CARBON_DOM], em, CONVERSION_FACTOR_CO2);
                                break;
                            default:
                                break;
                        }
                        break;
                    // NOx is summed regardless of burning type, like CO2 and N2O.
                    case 69: // NOX
                        row[EM_NOX] = cumulateEmissionValue(row[EM_NOX], em);
                        break;
                    case 70: // NMVOC
                        //#MARK, as requested in v53.9, removed NMVOC gas reporting in Annex 3.5.
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="emission"></param>
        /// <returns></returns>
        private double cumulateEmissionValue(object cell, Emission emission)
        {
            // An empty cell, whether null or DBNull, counts as 0. The emission is first converted
            // by em2emGg, so every addition is in the unit em2emGg targets, whatever unit each
            // source emission had.
            return ((cell != null && cell != DBNull.Value) ? Convert.ToDouble(cell) : 0.0) + (em2emGg(emission)).Value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="emission"></param>
        /// <returns></returns>
        private double cumulateEmissionValue(object cell, Emission emission, double conversionFactor)
        {
            // Same as the two-argument form, but only the converted emission is scaled, not the
            // running total. A cell of 1.5 plus 2 Gg of CH4 at 0.75 gives 3.0.
            return ((cell != null && cell != DBNull.Value) ? Convert.ToDouble(cell) : 0.0) + (em2emGg(emission)).Value * conversionFactor;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ipccCode"></param>
        /// <param name="initialId"></param>
        /// <returns></returns>
        private enumLandType landType2enumLandType(string ipccCode, int initialId)
        {
            // Maps land type ids from the data to the section enum for each category, and Visit
            // applies the same mapping to both initial and final ids. Ids not listed fall through
            // to Nonforestland; for example, under 3.C.1.c id 2 gives Nonforestland. Only 3.C.1.a
            // ignores the id.
            switch (ipccCode)
            {
                case "3.C.1.a":
                    return enumLandType.NotAssign;
                case "3.C.1.b":
                    switch (initialId)
                    {
                        case 1:
                            return enumLandType.Forestland;
                        case 2:
                            return enumLandType.Cropland;
                        default:
                            return enumLandType.Nonforestland;
                    }
                case "3.C.1.c":
                    switch (initialId)
                    {
                        case 1:
                            return enumLandType.Forestland;
                        case 3:
                            return enumLandType.Grassland;
                        default:
                            return enumLandType.Nonforestland;
                    }
                case "3.C.1.d":
                    switch (initialId)
                    {
                        case 1:
                            return enumLandType.Forestland;
                        case 4:
                            return enumLandType.AllOtherLands;
                        case 5:
                            return enumLandType.AllOtherLands;
                        case 6:
                            return enumLandType.AllOtherLands;
                        default:
                            return enumLandType.Nonforestland;
                    }
                default:
                    // Thrown for any code except the four above. Visit calls this method only for
                    // entries a worksheet actually returned.
                    throw new ArgumentException("Unknown ipcc code");
            }
        }

        /// <summary>
        /// Builds the dictionary key for a given combination initial &amp; final landtype &amp; burning type &amp; unit.
        /// </summary>
        /// <param name="initialLandType">Initial Land Type</param>
        /// <param name="finalLandType">final Land Type</param>
        /// <param name="burningType">burning Type</param>
        /// <param name="unitAbbr">Unit Abbreviation</param>
        /// <returns>a dictionary key</returns>
        private string getKey(enumLandType initialLandType, enumLandType finalLandType, BiomassBurningType burningType, string unitAbbr)
        {
            // Enum values are formatted by name, so renaming an enumLandType or BiomassBurningType
            // member changes the keys. The unit comes before the burning type, unlike the
            // parameter order. Both createRows and Visit build their keys here, so the two always
            // have the same form.
            return string.Format("{0}.{1}.{2}.{3}", initialLandType, finalLandType, unitAbbr, burningType);
        }

        /// <summary>
        /// createHeaderRow
        /// </summary>
        /// <param name="table"></param>
        /// <param name="ipccCode"></param>
        /// <param name="padding"></param>
        /// <param name="ipccLevel"></param>
        /// <param name="s"></param>
        private void createHeaderRow(DataTable table, string ipccCode, int padding, int ipccLevel, enumLandType finalLandType, string legend, string unitAbbr)
        {
            DataRow dr = null;

            // Create new row.
            dr = table.NewRow();

            // Fills the legend describing the section.
            dr[CATEGORY] = legend.PadLeft(legend.Length + padding + 5);
            // Header rows are always aggregated and sit one level below the level passed in.
            dr["aggregated"] = true;
            dr["ipcc_level"] = ipccLevel + 1;
            // The header code combines the category code, the land type passed as finalLandType
            // and the unit, for example "3.C.1.b.Cropland.kg".
            dr["ipcc_code"] = this.getIpccCode4AreaOrAmount(ipccCode, finalLandType, unitAbbr);

            // Add new row to data table.
            table.Rows.Add(dr);
        }

        private string getIpccCode4AreaOrAmount(string ipccCode, enumLandType initialLandType, string unitAbbr)
        {
            // The parameter named initialLandType receives whatever land type createHeaderRow was
            // given.
            return string.Format("{0}.{1}.{2}", ipccCode, initialLandType, unitAbbr);
        }

        /// <summary>
        /// getIpccCode
        /// </summary>
        /// <param name="ipccCode"></param>
        /// <param name="padding1"></param>
        /// <param name="unitAbbr"></param>
        /// <param name="p"></param>
        private string getIpccCode4BurningType(string ipccCode, enumLandType initialLandType, string unitAbbr, char biomassBurningType)
        {
            // For example "3.C.1.b.Forestland.ha.W". Only the initial land type is part of it,
            // which keeps codes distinct within a category because every section of one unit uses
            // a different initial land type.
            return string.Format("{0}.{1}.{2}.{3}", ipccCode, initialLandType, unitAbbr, biomassBurningType);
        }

        /// <summary>
        /// createRows
        /// </summary>
        /// <param name="table"></param>
        /// <param name="ipccCode"></param>
        /// <param name="padding"></param>
        /// <param name="ipccLevel"></param>
        /// <param name="initialLandType"></param>
        private void createRows(DataTable table, string ipccCode, int padding, int ipccLevel, enumLandType initialLandType, enumLandType finalLandType, string unitAbbr)
        {
            // Adds two leaf rows, Controlled Burning then Wildfires, each indented padding+10 and
            // placed at ipccLevel + 2, and registers each under two keys.
            DataRow dr = null;
            string str = string.Empty;

            // Create new row.
            dr = table.NewRow();

            // Fills legend describing the section group item.
            str = "Controlled Burning";
            dr["category"] = str.PadLeft(str.Length + padding + 10);
            dr["aggregated"] = false;
            dr["ipcc_level"] = ipccLevel + 2;
            dr["ipcc_code"] = this.getIpccCode4BurningType(ipccCode, initialLandType, unitAbbr, 'C');

            // Add new row to data table.
            table.Rows.Add(dr);

            // Adding C to the dictionary.
            dictRows.Add(this.getKey(initialLandType, finalLandType, BiomassBurningType.ControlledBiomass, unitAbbr), dr);
            // Both controlled burning types map to this one row. Their activity values are
            // therefore summed together, while their CH4 and CO emissions still go to separate
            // _bio and _dom columns.
            dictRows.Add(this.getKey(initialLandType, finalLandType, BiomassBurningType.ControlledDOM, unitAbbr), dr);

            // Create new row.
            dr = table.NewRow();

            str = "Wildfires";
            dr["category"] = str.PadLeft(str.Length + padding + 10);
            dr["aggregated"] = false;
            dr["ipcc_level"] = ipccLevel + 2;
            dr["ipcc_code"] = this.getIpccCode4BurningType(ipccCode, initialLandType, unitAbbr, 'W');

            // Add new row to data table.
            table.Rows.Add(dr);

            // Adding W to the dictionary.
            dictRows.Add(this.getKey(initialLandType, finalLandType, BiomassBurningType.WildfireBiomass, unitAbbr), dr);
            // As with the controlled row, Add throws if these keys already exist, which is why
            // Visit clears dictRows before creating rows.
            dictRows.Add(this.getKey(initialLandType, finalLandType, BiomassBurningType.WildfireDOM, unitAbbr), dr);
        }

        /// <summary>
        /// Takes an emission and converst it from whatever the current Measurement is (Mass) to Gigagrams (from gas value & emissiion unit)
        /// </summary>
        /// <param name="emission">Emission Object, which has both a gas and a unit</param>
        /// <returns>Emission, where the value is converted to Gigagrams taking into account the current unit</returns>
        private Emission em2emGg(Emission emission)
        {
            // Builds a separate Emission with the same gas and notation key, value 0.0, and a
            // target unit fetched from UnitManager by a fixed id. ValueUnitConvertor.Convert then
            // fills its value from the source emission.
            Emission emGG = new Emission(emission.Gas, 0.0, UnitManager.Instance.getUnitInstance(40), emission.NotationKey);
            // The Tag is carried over so the returned emission keeps it.
            emGG.Tag = emission.Tag;
            ValueUnitConvertor.Convert(emission, emGG);

            return emGG;
        }

        /// <summary>
        /// Takes an carbonstock and converst it from whatever the current Measurement is (Mass) to Gigagrams (from carbonstock value & carbonstock unit)
        /// </summary>
        /// <param name="csd">CarbonStockData Object, which has both a carbonstock and a unit</param>
        /// <returns>Decimal, representing the CarbonStockData transformed to Gigagrams</returns>
        private double csd2csdGg(CarbonStockData csd)
        {
            //Carbonstock default unit is Gigagrams
            CarbonStockData csdGG = new CarbonStockData(csd.CarbonStockType, 0.0, "Gg");
            ValueUnitConvertor.Convert(csd, csdGG);

            return csdGG.Value;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="input"></param>
        /// <param name="leftPadding"></param>
        /// <returns></returns>
        private string string2leftPaddedString(string input, int leftPadding)
        {
            return "".PadLeft(leftPadding) + input;
        }

        /// <summary>
        /// Members are used only through their names in keys and codes; their numeric values never
        /// appear in any key.
        /// </summary>
        private enum enumLandType
        {
            NotAssign = 0,
            Forestland = 1,
            Cropland = 2,
            Nonforestland = 3,
            Grassland = 4,
            AllOtherLands = 5
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="emValue"></param>
        /// <param name="dr"></param>
        private void categorize(Emission emValue, DataRow dr)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkBlank = Managers.MngNK.GetItem("Abbr", string.Empty);

            switch (emValue.Gas.Id)
            {
                case 2: // CH4
                    dr["em_CH4"] = ((dr["em_CH4"] == DBNull.Value) ? 0.0 : (double)dr["em_CH4"]) + emValue.ToGg().Value;
                    this.setNK(emValue, dr, "e_nk_CH4");
                    break;
                case 3: // N2O
                    dr["em_N2O"] = ((dr["em_N2O"] == DBNull.Value) ? 0.0 : (double)dr["em_N2O"]) + emValue.ToGg().Value;
                    this.setNK(emValue, dr, "e_nk_N2O");
                    break;

                default:
                    break;
            }
        }

        private void setNK(Emission em, DataRow dr, string nkColumn)
        {
            NotationKey nkNE = Managers.MngNK.GetItem("Abbr", "NE");
            NotationKey nkBlank = Managers.MngNK.GetItem("Abbr", string.Empty);

            if (dr[nkColumn] == DBNull.Value)
            {
                dr[nkColumn] = em.NotationKey.NotationKeyAbbreviation;
            }
            else if (em.NotationKey == nkNE && (string)dr[nkColumn] == nkNE.NotationKeyAbbreviation)
            {
                dr[nkColumn] = nkNE.NotationKeyAbbreviation;
            }
            else
            {
                dr[nkColumn] = nkBlank.NotationKeyAbbreviation;
            }
        }

        #endregion
    }
}
