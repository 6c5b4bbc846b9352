/*
 * Gives the Neutral_Text ids that the code names fixed int constants, grouped by region into
 * common texts, land use texts and texts of single IPCC categories. Because they are const, C#
 * copies each value into every place that names it, either directly or through a container such as
 * LocRes, whose Area is this Area, 5002. Changing a value here therefore changes which text all
 * those places show.
 */
namespace PRILANIX
{
    /// <summary>
    /// Ids of the texts of the Neutral_Text table that the code names through constants; the
    /// text-id containers of the worksheets refer to these values. Ids below 5000 are texts the
    /// code also reads by number; the others were added for these constants.
    /// </summary>
    public static class NeutralTextId
    {
        #region Common

        /// <summary>
        /// Each constant in this class has a value of its own, so no two names point at the same
        /// text, and the low ids need not be in order within a region.
        /// </summary>
        public const int Warning = 122;
        public const int Remark = 144;
        public const int MissingValue = 166;
        public const int Uncertainties = 174;
        public const int NotationKey = 202;
        public const int NotEstimated = 214;
        public const int ConversionFactor = 218;
        public const int EmissionFactor = 220;
        public const int IncludedElsewhere = 237;
        public const int Confidential = 238;
        public const int NotOccurring = 239;
        public const int Gas = 247;
        public const int Value = 347;
        public const int Uncertainty = 485;
        public const int Equation = 652;
        public const int Table = 762;
        public const int TimeSeriesDataEntry = 1242;
        public const int NotationKeyBelongingEmissions = 1632;
        public const int Plant = 1764;
        /// <summary>
        /// The added ids begin here at 5001 and run on one after another through the regions below
        /// up to 5064. KgHfc23Emitted, at 5065, is the one added id placed out of sequence.
        /// </summary>
        public const int Code = 5001;
        public const int Area = 5002;
        public const int Description = 5003;

        #endregion

        #region Land use

        /// <summary>
        /// Land use mixes ids the code also reads by number, from 636 to 802, with added ids 5004
        /// to 5008, so a region says nothing about the range of its ids.
        /// </summary>
        public const int VegetationType = 636;
        public const int BeforeConversion = 663;
        public const int InitialLandUse = 664;
        public const int FinalLandUse = 665;
        public const int SubcategoriesForReportingYear = 666;
        public const int Rate = 703;
        public const int Growth = 757;
        public const int Stocks = 758;
        public const int Carbon = 759;
        public const int CarbonFraction = 802;
        public const int LandType = 5004;
        public const int StocksBeforeConversion = 5005;
        public const int StocksAfterConversion = 5006;
        public const int StocksUnit = 5007;
        public const int CarbonFractionUnit = 5008;

        #endregion

        #region 1.B.1 Coal mining

        public const int MethaneCombusted = 5009;
        public const int CombustionEfficiencyFactor = 5010;
        public const int MassFactorCH4ToCO2 = 5011;
        public const int EmissionsCO2 = 5012;

        #endregion

        #region 2.B.9 Fluorochemical production

        public const int KgProduced = 5013;
        public const int GasEmitted = 5014;
        public const int ProductionTypeHcfc22 = 5015;
        public const int TotalHcfc22Produced = 5016;
        public const int ProductionType = 5017;
        public const int TotalProduced = 5018;
        public const int KgEmitted = 5019;
        /// <summary>
        /// 5065 is the highest id in the class even though it stands in the 2.B.9 region. The next
        /// added id is therefore 5066, not 5020, which Technology already holds.
        /// </summary>
        public const int KgHfc23Emitted = 5065;

        #endregion

        #region 2.C.3 Aluminium production

        public const int Technology = 5020;
        public const int Produced = 5021;
        public const int SourceCF4Emissions = 5022;
        public const int SlopeCoefficient = 5023;
        public const int AnodeEffectDuration = 5024;
        public const int OvervoltageCoefficient = 5025;
        public const int AnodeEffectOvervoltage = 5026;
        public const int CurrentEfficiency = 5027;
        public const int KgCF4 = 5028;
        public const int MinutesPerCellDay = 5029;
        public const int Percent = 5030;
        public const int Tonnes = 5031;

        #endregion

        #region 2.D Non-energy products

        public const int LubricantsConsumed = 5032;
        public const int CarbonContentOfLubricants = 5033;
        public const int OduFactorLubricants = 5034;
        public const int ParaffinWaxesConsumed = 5035;
        public const int CarbonContentOfParaffinWaxes = 5036;
        public const int OduFactorParaffinWaxes = 5037;
        public const int CarbonDioxide = 5038;
        public const int Fraction = 5039;

        #endregion

        #region 2.E Electronics industry

        public const int Consumption = 5040;
        public const int Cvd = 5041;
        public const int Etching = 5042;
        public const int Emissions = 5043;
        public const int Decomposition = 5044;
        public const int Heel = 5045;

        #endregion

        #region 3.B.3 Grassland

        /// <summary>
        /// LocRes refers to all three of these ids, the third under the name tCDMNContent, and also
        /// to Area. Renaming a constant here means renaming its use in LocRes as well.
        /// </summary>
        public const int AnnualEmissionFactor = 5046;
        public const int CarbonDmNContent = 5047;
        public const int Table6Name2006 = 5048;

        #endregion

        #region 3.C Aggregate sources

        /// <summary>
        /// The 3.C region holds the sixteen ids from 5049 to 5064, the last ones in the unbroken
        /// run that starts at 5001.
        /// </summary>
        public const int AmountBiomassBurnt = 5049;
        public const int BurningType = 5050;
        public const int LimeType = 5051;
        public const int UnitTonnesCPerTonne = 5052;
        public const int UnitTonnesLime = 5053;
        public const int Fsn = 5054;
        public const int Fon = 5055;
        public const int Fprp = 5056;
        public const int Fcr = 5057;
        public const int Fsom = 5058;
        public const int FracLeach = 5059;
        public const int RowMayNotBeValid = 5060;
        public const int PressOkToUndo = 5061;
        public const int LandTypeRepeated = 5062;
        public const int TotalLandTypeAlreadyCreated = 5063;
        public const int TotalLandTypeWithOtherRows = 5064;

        #endregion
    }
}
