/*
 * Defines the kinds of biomass burning and an internal lookup of burning data by inventory,
 * country and IPCC code.
 */
using System.Collections.Generic;

namespace PRILANIX
{
    public enum BiomassBurningType { Unknown, ControlledBiomass, ControlledDOM, WildfireBiomass, WildfireDOM }

    internal interface IBiomassBurning
    {
        IList<BiomassBurningData> GetBiomassBurningData(int inventoryId, string countryCode, string ipccCode);
    }
}
