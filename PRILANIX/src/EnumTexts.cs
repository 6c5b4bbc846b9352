/*
 * Each member copies a NeutralTextId constant under the name the view code uses, so both names
 * give the same id. Because these are const, every caller compiles the number into its own code. A
 * changed NeutralTextId value reaches callers only when they are rebuilt.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 3.C.5 worksheet view; values of NeutralTextId.
    /// </summary>
    public static class EnumTexts
    {
        public const int Code = NeutralTextId.Code;
        public const int Confidential = NeutralTextId.Confidential;
        /// <summary>
        /// EF and EFValue copy two different ids, EmissionFactor and Value, so they can show
        /// different texts.
        /// </summary>
        public const int EF = NeutralTextId.EmissionFactor;
        public const int EFValue = NeutralTextId.Value;
        public const int Equation = NeutralTextId.Equation;
        /// <summary>
        /// The F names copy ids of the same abbreviation. FRAC is the exception: it copies
        /// FracLeach.
        /// </summary>
        public const int FCR = NeutralTextId.Fcr;
        public const int FON = NeutralTextId.Fon;
        public const int FPRP = NeutralTextId.Fprp;
        public const int FRAC = NeutralTextId.FracLeach;
        public const int FSN = NeutralTextId.Fsn;
        public const int FSOM = NeutralTextId.Fsom;
        public const int FinalLandUse = NeutralTextId.FinalLandUse;
        public const int Gas = NeutralTextId.Gas;
        public const int IncludedElsewhere = NeutralTextId.IncludedElsewhere;
        public const int MissingValue = NeutralTextId.MissingValue;
        /// <summary>
        /// NK copies NotationKey. NotEstimated, NotOccuring and IncludedElsewhere each copy a
        /// separate id.
        /// </summary>
        public const int NK = NeutralTextId.NotationKey;
        public const int NotEstimated = NeutralTextId.NotEstimated;
        /// <summary>
        /// The member is spelled NotOccuring, while the id it copies is NotOccurring. Callers must
        /// use the member's spelling.
        /// </summary>
        public const int NotOccuring = NeutralTextId.NotOccurring;
        public const int Remark = NeutralTextId.Remark;
        public const int SubcategoriesForReportingYear = NeutralTextId.SubcategoriesForReportingYear;
        public const int Table = NeutralTextId.Table;
        public const int Timeseriesdataentry = NeutralTextId.TimeSeriesDataEntry;
        public const int Uncertainties = NeutralTextId.Uncertainties;
        public const int Uncertainty = NeutralTextId.Uncertainty;
        public const int Warning = NeutralTextId.Warning;
    }
}
