/*
 * Gives the 2.D worksheet text ids as aliases of NeutralTextId values, three per material (amount
 * consumed, carbon content, Odu factor) for lubricants and paraffin waxes, plus two more.
 */
namespace PRILANIX
{
    /// <summary>
    /// Text ids of the 2.D worksheet; values of NeutralTextId.
    /// </summary>
    public static class TextRes
    {
        public const int LubricantsConsumed = NeutralTextId.LubricantsConsumed;
        public const int CarbonContentOfLubricants = NeutralTextId.CarbonContentOfLubricants;
        public const int OduFactorLubricants = NeutralTextId.OduFactorLubricants;
        public const int ParaffinWaxesConsumed = NeutralTextId.ParaffinWaxesConsumed;
        public const int CarbonContentOfParaffinWaxes = NeutralTextId.CarbonContentOfParaffinWaxes;
        public const int OduFactorParaffinWaxes = NeutralTextId.OduFactorParaffinWaxes;
        /// <summary>
        /// These two are not tied to either material.
        /// </summary>
        public const int CarbonDioxide = NeutralTextId.CarbonDioxide;
        public const int Fraction = NeutralTextId.Fraction;
    }
}
