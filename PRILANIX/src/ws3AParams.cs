/*
 * Carries the seven double values of a worksheet_3A_params row between the provider and its
 * callers; any property not set stays 0.0.
 */
namespace PRILANIX
{
    internal class ws3AParams
    {
        public double FractionOfManureUsedForFeed { get; set; }
        public double FractionOfManureUsedForFuel { get; set; }
        public double FractionOfManureUsedForConstruction { get; set; }
        public double CompostApplied { get; set; }
        public double SewageSludgeApplied { get; set; }
        public double OtherOrganicAmendments { get; set; }
        public double FractionOfNAppliedToFloodedRice { get; set; }
    }
}
