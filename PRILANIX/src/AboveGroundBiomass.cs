/*
 * Holds one above-ground biomass row and turns its optional ids into display text by querying the
 * ManagersAfolu managers each time a name property is read. Every name property returns a string
 * rather than null. It returns String.Empty when an id is missing or not found, except
 * PlantationName, which falls back to "Other". Rows are keyed by Id and expose no secondary index.
 */
using System;

namespace PRILANIX
{
    public class AboveGroundBiomass : IIndexedItem<int>
    {
        public int Id { get; set; }
        public int EcoRegionId { get; set; }
        public int ClimateRegionId { get; set; }
        public int RegionId { get; set; }
        public int? ContinentTypeId { get; set; }
        public int? AgeClassId { get; set; }
        public bool Plantation { get; set; }
        public int? PlantationTypeId { get; set; }
        public double? Value { get; set; }
        public string Interval { get; set; }
        public string References { get; set; }

        public string ContinentType
        {
            get
            {
                // A null id skips the lookup entirely, and a lookup that yields null also ends in
                // String.Empty.
                if (ContinentTypeId != null)
                {
                    var objContinentType = ManagersAfolu.MngContinentType.GetItem((int)ContinentTypeId);
                    if (objContinentType != null)
                        return objContinentType.ContinentTypeValue;
                }

                return String.Empty;
            }
        }

        public string EcoZoneName
        {
            get
            {
                // The eco zone is looked up by EcoRegionId; when no item comes back, the result is
                // String.Empty.
                EcoZone objEcoZone = ManagersAfolu.MngEcoZone.GetItem(EcoRegionId);
                if (objEcoZone != null)
                    return objEcoZone.EcoZoneValue;
            
                return String.Empty;
            }
        }

        public string AgeClassName
        {
            get
            {
                if (AgeClassId != null)
                {
                    AgeClass objAgeClass = ManagersAfolu.MngAgeClass.GetItem((int)AgeClassId);
                    if (objAgeClass != null)
                        return objAgeClass.AgeClassValue;
                }
                return String.Empty;
            }
        }

        public string PlantationName
        {
            get
            {
                // Rows not marked as plantation get an empty name, whatever PlantationTypeId
                // holds.
                if (!Plantation)
                    return String.Empty;

                if (PlantationTypeId != null)
                {
                    // Id 9 returns "Other" without consulting MngForestType. Other ids go to the
                    // lookup, and a null id or a missed lookup also yields "Other". For example,
                    // Plantation true with PlantationTypeId null gives "Other".
                    if (PlantationTypeId == 9)
                        return "Other";

                    ForestSpiece objForestSpiece = ManagersAfolu.MngForestType.GetItem((int)PlantationTypeId);
                    if (objForestSpiece != null)
                        return objForestSpiece.Spiece;
                }

                return "Other";
            }
        }

        #region IIndexedItem<int> Members

        public AboveGroundBiomass Instance
        {
            get { return this; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public int PrimaryIndex
        {
            get { return this.Id; }
        }

        #endregion

        #region IIndexedItem<int> Members

        public object getSecondaryIndexIdentifier(string secondaryIndexName)
        {
            // Null or empty names throw here, and all other names throw below, because no
            // secondary index is defined.
            if (String.IsNullOrEmpty(secondaryIndexName))
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");

            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }

        #endregion
    }
}
