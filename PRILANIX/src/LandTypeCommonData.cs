/*
 * Holds the settings that custom land types share: country, land type, custom name, managed flag,
 * climate region and soil type. It tracks edits to them through a StateCrate snapshot taken at
 * construction. Climate region and soil type are kept both as objects and as ids. The setters
 * accept them only while the managed flag is true and keep the id in step, while comparison and
 * SQL work on the ids. Helpers build SQL text for the shared database executor to read and upsert
 * the reference soil carbon for a climate/soil pair and to delete stored land-use transitions that
 * IsTransissionValid rejects.
 */
#region References
using System;
using System.ComponentModel;
#endregion

namespace PRILANIX
{
    /// <summary>
    /// Change notification, snapshot tracking, copying and content comparison each list the same
    /// fields, so a new field has to be added to the copy constructor, RestoreValues and
    /// EqualContent together.
    /// </summary>
    public class LandTypeCommonData : INotifyPropertyChanged, IVersionControl<LandTypeCommonData>, IReproduceable<LandTypeCommonData>,
                                        IContentComparator<LandTypeCommonData>
    {
        #region Attributes 

        /// <summary>
        /// Backing field that constructors and RestoreValues write directly, so no event fires and
        /// the flag is in place before the ClimateRegion and SoilType setters run.
        /// </summary>
        private bool managed;
        /// <summary>
        /// Taken from the DatabaseManager singleton in the main constructor and shared by reference
        /// with copies.
        /// </summary>
        private ICommandFactory CmdFactory;
        private CommandExecutor CmdExecutor;
        /// <summary>
        /// May be filled lazily by the getter from ClimateRegionId, so a null here does not mean
        /// the region is unset.
        /// </summary>
        private ClimateRegion climateRegion;
        private SoilType soilType;

        #endregion

        #region Constructors
        /// <summary>
        /// With null objects the ClimateRegion setter sees no change, and the SoilType setter sets
        /// SoilTypeId to -1. The lines after the setters then write the given ids, and the getter
        /// later resolves the region from its id.
        /// </summary>
        public LandTypeCommonData(Country country, LandType landType, string customName, bool managed, int climateRegionId, int soilTypeId)
           : this(country, landType, customName, managed, null, climateRegionId, null, soilTypeId)
        {

        }
        /// <summary>
        /// Passing -1 for both ids makes the constructor keep the ids that the setters derived from
        /// the objects' Id.
        /// </summary>
        public LandTypeCommonData(Country country, LandType landType, string customName, bool managed, ClimateRegion climateRegion, SoilType soilType)
            : this(country, landType, customName, managed, climateRegion, -1, soilType, -1)
        {
            
        }

        /// <summary>
        /// managed is assigned before ClimateRegion and SoilType because both setters drop the
        /// value when Managed is false. The ids are written after the objects, so an explicit id
        /// (other than -1) replaces the id the setter derived.
        /// </summary>
        public LandTypeCommonData(Country country, LandType landType, string customName, bool managed, ClimateRegion climateRegion, int climateRegionId, SoilType soilType, int soilTypeId) 
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;

            Country = country;
            LandType = landType;            
            CustomName = customName;
            this.managed = managed;
            ClimateRegion = climateRegion;
            // Example: managed true, a region with Id 3 and id -1 gives 3 from the setter, which
            // is kept. Managed false, a null region and id 5 leaves the object unset and writes 5.
            ClimateRegionId = climateRegionId != -1 ? climateRegionId : ClimateRegionId;
            SoilType = soilType;
            SoilTypeId = soilTypeId != -1 ? soilTypeId : SoilTypeId;

            // The snapshot is taken only after every field is set, so IsDirty compares later edits
            // against the fully built state.
            OriginalValue = new StateCrate<LandTypeCommonData>(this);
        }

        /// <summary>
        /// The copy shares the Country, LandType, region and soil objects by reference and starts
        /// with no PropertyChanged subscribers.
        /// </summary>
        public LandTypeCommonData(LandTypeCommonData original)
        {
            Country = original.Country;
            LandType = original.LandType;            
            CustomName = String.Copy(original.CustomName);
            // Assigned before the region and soil setters, because those setters would otherwise
            // ignore the values whenever the default false were still in place.
            managed = original.managed;
            ClimateRegion = original.ClimateRegion;
            ClimateRegionId = original.ClimateRegionId;
            SoilType = original.soilType;            
            SoilTypeId = original.SoilTypeId;

            CmdExecutor = original.CmdExecutor;
            CmdFactory = original.CmdFactory;
            // A copy carries no snapshot of its own, so the IsDirty, Reset and CreateSnapshot
            // members rely on a snapshot being supplied later.
            OriginalValue = null;
        }
        #endregion

        #region IVersionControl Interface
        public Country Country { get; set; }
        public LandType LandType { get; set; }        
        public string CustomName { get; set; }        
        /// <summary>
        /// Turning the flag off does not clear a region or soil type already stored; it only blocks
        /// later assignments.
        /// </summary>
        public bool Managed
        {
            get { return managed; }
            set
            {                
                bool old = managed;
                managed = value;
                if (managed != old)
                {
                    raisePropertyChanged(new PropertyChangedEventArgs("Managed"));
                }
            }
        }
     
        
        public int ClimateRegionId { get; set; }
        /// <summary>
        /// The getter resolves the region by ClimateRegionId only while the field is null and the
        /// climate region manager exists. Otherwise it returns the stored object, which may be
        /// null.
        /// </summary>
        public ClimateRegion ClimateRegion
        {         
            get
            {
                if (climateRegion == null && ManagersAfolu.MngClimateRegion != null)
                {
                    climateRegion = ManagersAfolu.MngClimateRegion.GetItem(ClimateRegionId);
                }
                return climateRegion;
            }
            set
            {
                if (!Managed)
                {
                    return;
                }
                // Compared by reference, so only a different object raises the event. Assigning
                // null sets ClimateRegionId to -1.
                if (climateRegion != value)
                {
                    climateRegion = value;
                    ClimateRegionId = climateRegion != null ? climateRegion.Id : -1;
                    raisePropertyChanged(new PropertyChangedEventArgs("ClimateRegion"));
                }
                
            }
        }

        public int SoilTypeId { get; set; }
        public SoilType SoilType
        {        
            get
            {
                return soilType;
            }
            // Unlike ClimateRegion, this raises the event on every accepted assignment, even when
            // the same object is assigned again.
            set
            {
                if (!Managed)
                {
                    return;
                }
                soilType = value;
                SoilTypeId = soilType != null ? soilType.Id : -1;
                raisePropertyChanged(new PropertyChangedEventArgs("SoilType"));
            }
        }
        
        #endregion // IVersionControl Interface

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void raisePropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #endregion

        #region IReproduceable Interface
        /// <summary>
        /// Goes through the copy constructor, so the result shares referenced objects and has a
        /// null OriginalValue.
        /// </summary>
        public LandTypeCommonData Reproduce()
        {
            LandTypeCommonData obj = new LandTypeCommonData(this);
            return obj;
        }

        // Restores all changeable field's values with that of the argument.
        public void RestoreValues(LandTypeCommonData source)
        {
            Country = source.Country;
            LandType = source.LandType;
            CustomName = String.Copy(source.CustomName);
            // Written directly so the source's flag is in effect before the region and soil
            // setters run, and no Managed change event is raised.
            managed = source.managed;
            ClimateRegion = source.ClimateRegion;
            // Copied explicitly after the object, so the source id wins even when the setter
            // ignored the object or the object is null.
            ClimateRegionId = source.ClimateRegionId;
            SoilType = source.soilType;
            SoilTypeId = source.SoilTypeId;
        }
        #endregion // IReproduceable Interface

        #region IContentComparator Interface
        /// <summary>
        /// Country and LandType are compared with ==, the name as a string, and region and soil by
        /// id only, so a lazily loaded region object does not affect the result.
        /// </summary>
        public bool EqualContent(LandTypeCommonData item2Compare)
        {
            return ((Country == item2Compare.Country)
                    && (LandType == item2Compare.LandType)
                    && (CustomName == item2Compare.CustomName)
                    && (Managed == item2Compare.Managed)
                    && (ClimateRegionId == item2Compare.ClimateRegionId)
                    && (SoilTypeId == item2Compare.SoilTypeId));
        }
        #endregion // IContentComparator Interface

        #region IVersionControl Interface
        /// <summary>
        /// Set by the main constructor and null for instances made by the copy constructor or
        /// Reproduce.
        /// </summary>
        public StateCrate<LandTypeCommonData> OriginalValue { get; private set; }

        public bool IsDirty
        {
            get
            {
                return OriginalValue.IsDirty(this);
            }
        }

        public void Reset()
        {
            OriginalValue.RestoreFromOriginal(this);
        }

        public void CreateSnapshot()
        {
            OriginalValue.CreateSnapshot(this);
        }
        #endregion //IVersionControl Interface

        #region Static methods
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the text can sit inside a quoted SQL literal: a'b
            // becomes a''b. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Both sides must be managed and share a climate region id. Their soil type ids must match
        /// unless either one is 8. A final wetland of kind ReservoirsRivers also requires an
        /// initial soil type id of 7. The checks run in that order, and the first failure returns
        /// false.
        /// </summary>
        public static bool IsTransissionValid(ICustomLandType cltI, ICustomLandType cltF)
        {

            if (!cltI.LandTypeCommonData.Managed)
            {
                return false;
            }
            if (!cltF.LandTypeCommonData.Managed)
            {
                return false;
            }
            if (cltI.LandTypeCommonData.ClimateRegionId != cltF.LandTypeCommonData.ClimateRegionId)
            {
                return false;
            }
            // Example: initial soil 3 and final soil 8 pass this check, while 3 and 5 fail it.
            if ( cltI.LandTypeCommonData.SoilTypeId != 8 && cltF.LandTypeCommonData.SoilTypeId != 8 
                && cltI.LandTypeCommonData.SoilTypeId != cltF.LandTypeCommonData.SoilTypeId)
            {
                return false;
            }
            if (cltF is CustomLandTypeWetland && (((CustomLandTypeWetland)cltF).CustomWetlandType == EnumWetland.ReservoirsRivers) && cltI.LandTypeCommonData.SoilTypeId != 7)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Builds text such as: DELETE FROM t WHERE country_code = 'c' AND ipcc_code = 'i' AND
        /// clt_id_init = 4 AND clt_id_final = 9. The country comes from the target side and the
        /// IPCC code from the shared current category. Returns without touching the database when
        /// either side is null.
        /// </summary>
        public static void DeleteTransition(string tableName, ICustomLandType sourceCLT, ICustomLandType targetCLT)
        {
            if (sourceCLT == null || targetCLT == null)
            {
                return;
            }

            ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
            CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;

            System.Data.Common.DbCommand cmd = cmdFactory.getDbCommand();

            string query = string.Empty;

            query = "DELETE FROM " + tableName + " WHERE ";
            query += "country_code = '" + EscapeSqlText(targetCLT.LandTypeCommonData.Country.Code) + "' AND ";
            query += "ipcc_code = '" + EscapeSqlText(SharedItems.Instance.IpccCategory.IpccCode) + "'";
            // Only these worksheet tables also filter on the initial land type id.
            if (tableName == "worksheet_3B4_1" || tableName == "worksheet_3B4_2" || tableName == "worksheet_3B4_5" || tableName == "worksheet_3B4_6" || tableName == "worksheet_3B4_3")
            {
                query += " AND land_type_id_initial = " + sourceCLT.LandTypeCommonData.LandType.Id.ToString();
            }
            if (sourceCLT != null)
            {
                query += " AND clt_id_init = " + sourceCLT.Id.ToString();
            }
            if (targetCLT != null)
            {
                query += " AND clt_id_final = " + targetCLT.Id.ToString();
            }
            cmd.CommandText = query;
            cmdExecutor.executeNonQuery(cmd);
        }
        /// <summary>
        /// Queries two area tables, afolu_area_entry and afolu_annual_area. For each it makes two
        /// passes, one over rows where thisCLT is the final side and one over rows where it is the
        /// initial side. The counterpart of each row is resolved through the land type manager and
        /// the row is removed when the pair fails IsTransissionValid. Each worksheet's tables are
        /// checked only if WSManager returns a worksheet of the expected type.
        /// </summary>
        public void DeleteInvalidTransitions(ICustomLandType thisCLT)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            string query = string.Empty;

            ws3BAET wsAET = WSManager.CreateWSByName("worksheet_3B_AET") as ws3BAET;
            ws3BAAT wsAAT = WSManager.CreateWSByName("worksheet_3B_AAT") as ws3BAAT;


            if (wsAET != null)
            {
                // First pass: thisCLT is the final side, so each row names an initial custom land
                // type.
                query = "SELECT land_type_id_initial, land_type_custom_id_initial FROM afolu_area_entry WHERE ";
                query += "country_code = '" + EscapeSqlText(thisCLT.LandTypeCommonData.Country.Code) + "' AND ";
                query += "land_type_id_final = " + thisCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
                query += "land_type_custom_id_final = " + thisCLT.Id.ToString();
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, rd =>
                    {                        
                       ICustomLandType clt = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]).GetCustomLandType((int)rd["land_type_custom_id_initial"]);
                        if (clt == null)
                        {
                            wsAET.DeleteTransition(clt, thisCLT);
                            return;
                        }
                        // Rows whose initial side is unmanaged are left in place in this pass.
                        if (!clt.LandTypeCommonData.Managed)
                        {
                            return;
                        }

                        if (!IsTransissionValid(clt, thisCLT))
                        {
                            wsAET.DeleteTransition(clt, thisCLT);
                        }
                    }
                );

                // Second pass reuses the same command object with new text. Here there is no
                // managed check on the counterpart, so an unmanaged final side fails
                // IsTransissionValid and its row is deleted.
                query = "SELECT land_type_id_final, land_type_custom_id_final FROM afolu_area_entry WHERE ";
                query += "country_code = '" + EscapeSqlText(thisCLT.LandTypeCommonData.Country.Code) + "' AND ";
                query += "land_type_id_initial = " + thisCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
                query += "land_type_custom_id_initial = " + thisCLT.Id.ToString();
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, rd =>
                {                    
                    ICustomLandType clt = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).GetCustomLandType((int)rd["land_type_custom_id_final"]);
                    if (clt == null)
                    {
                        wsAET.DeleteTransition(clt, thisCLT);
                        return;
                    }

                    // thisCLT is the initial side and the resolved type is the final side.
                    if (!IsTransissionValid(thisCLT, clt))
                    {
                        wsAET.DeleteTransition(thisCLT, clt);
                    }
                }
                );
            }

            if (wsAAT != null)
            {
                // Same two passes as above, against the annual area table and the AAT worksheet.
                query = "SELECT land_type_id_initial, land_type_custom_id_initial FROM afolu_annual_area WHERE ";
                query += "country_code = '" + EscapeSqlText(thisCLT.LandTypeCommonData.Country.Code) + "' AND ";
                query += "land_type_id_final = " + thisCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
                query += "land_type_custom_id_final = " + thisCLT.Id.ToString();
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, rd =>
                {                    
                    ICustomLandType clt = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]).GetCustomLandType((int)rd["land_type_custom_id_initial"]);
                    if (clt == null)
                    {
                        wsAAT.DeleteTransition(clt, thisCLT);
                        return;
                    }
                    if (!clt.LandTypeCommonData.Managed)
                    {
                        return;
                    }

                    if (!IsTransissionValid(clt, thisCLT))
                    {
                        wsAAT.DeleteTransition(clt, thisCLT);
                    }
                }
                );

                query = "SELECT land_type_id_final, land_type_custom_id_final FROM afolu_annual_area WHERE ";
                query += "country_code = '" + EscapeSqlText(thisCLT.LandTypeCommonData.Country.Code) + "' AND ";
                query += "land_type_id_initial = " + thisCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
                query += "land_type_custom_id_initial = " + thisCLT.Id.ToString();
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, rd =>
                {                    
                    ICustomLandType clt = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).GetCustomLandType((int)rd["land_type_custom_id_final"]);
                    if (clt == null)
                    {
                        wsAAT.DeleteTransition(clt, thisCLT);
                        return;
                    }

                    if (!IsTransissionValid(thisCLT, clt))
                    {
                        wsAAT.DeleteTransition(thisCLT, clt);
                    }
                }
                );
            }
        }     
        /// <summary>
        /// Looks up the reference soil carbon for this country, climate region id and soil type id.
        /// If several rows match, the last one read wins. It returns 0 when nothing matches or the
        /// value cannot be converted.
        /// </summary>
        public double GetSocRefForClimateSoilCombination()
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            string query = string.Empty;
            query = "SELECT soc_ref FROM afolu_soc_ref WHERE ";
            query += "country_code = '" + EscapeSqlText(Country.Code) + "' AND ";
            query += "climate_region_id = " + ClimateRegionId.ToString() + " AND ";
            query += "soil_type_id = " + SoilTypeId.ToString();
            cmd.CommandText = query;

            double soc_ref = 0;

            CmdExecutor.executeReader(cmd, rd => 
                {
                soc_ref = Utilities.Convert2DoubleOrDefault(rd["soc_ref"], 0);
                }
                
                );
            return soc_ref;
        }
        /// <summary>
        /// Acts as an upsert: it first updates the row for the country, climate and soil triple,
        /// and inserts one when no row was affected. It then pushes the value into the in-memory
        /// custom land types.
        /// </summary>
        public void SaveSocRefForClimateSoilCombination(double soc_ref)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            string query = string.Empty;
            query = "UPDATE afolu_soc_ref SET soc_ref = " + Utilities.FormatNumberToQueryValue(soc_ref) + " WHERE ";
            query += "country_code = '" + EscapeSqlText(Country.Code) + "' AND ";
            query += "climate_region_id = " + ClimateRegionId.ToString() + " AND ";
            query += "soil_type_id = " + SoilTypeId.ToString();
            cmd.CommandText = query;

            int affectedRows = CmdExecutor.executeNonQuery(cmd);

            if (affectedRows == 0)
            {
                query = "INSERT INTO afolu_soc_ref (country_code, climate_region_id, soil_type_id, soc_ref) VALUES (";
                query += "'" + EscapeSqlText(Country.Code) + "', " + ClimateRegionId.ToString() + ", " + SoilTypeId.ToString() + ", ";
                query += Utilities.FormatNumberToQueryValue(soc_ref) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
            // Every custom land type of every land type with the same climate and soil ids gets
            // the new value, whatever its country.
            Managers.MngLandType.LoopAndExecute(
                lt =>
                {
                    foreach (ICustomLandType clt in lt.ListCustomLandType)
                    {
                        if (clt.LandTypeCommonData.ClimateRegionId == ClimateRegionId && clt.LandTypeCommonData.SoilTypeId == SoilTypeId)
                        {
                            clt.ReferenceCarbonStock = soc_ref;
                        }
                    }
                });
        }
        /// <summary>
        /// Maps land type ids 1 to 6 to their custom-type table names; any other id gives null.
        /// </summary>
        public static string GetTableNameByLandTypeId(int landTypeId)
        {
            switch (landTypeId)
            {
                case 1:
                    return "custom_forest_land_type";

                case 2:
                    return "custom_cropland_type";

                case 3:
                    return "custom_grassland_type";

                case 4:
                    return "custom_wetland_type";

                case 5:
                    return "custom_settlement_type";

                case 6:
                    return "custom_other_land_type";

                default:
                    return null;
            }
        }

        /// <summary>
        /// The stock is taken from the initial side. The final side matters only when grassland
        /// turns into cropland. An unknown initial type gives 0.
        /// </summary>
        public static double GetBiomassStock(ICustomLandType cltInit, ICustomLandType cltFinal)
        {
            if (cltInit is CustomLandTypeGrassland)
            {
                if (cltFinal is CustomLandTypeCropland)
                {
                    // Grassland going to non-perennial cropland uses the herbaceous stock, and to
                    // perennial cropland the woody stock.
                    return ((CustomLandTypeCropland)cltFinal).PerennialCrops == false 
						? ((CustomLandTypeGrassland)cltInit).BiomassStockHerb 
						: ((CustomLandTypeGrassland)cltInit).BiomassStockWoody;
                }
                return ((CustomLandTypeGrassland)cltInit).BiomassStockWoody;
            }
            if (cltInit is CustomLandTypeForest)
            {
                return ((CustomLandTypeForest)cltInit).AboveGroundBiomass;
            }
            if (cltInit is CustomLandTypeCropland)
            {
                return ((CustomLandTypeCropland)cltInit).BiomassCarbonStock;
            }
            if (cltInit is CustomLandTypeWetland)
            {
                return ((CustomLandTypeWetland)cltInit).DefaultBiomassStockBefore;
            }
            if (cltInit is CustomLandTypeSettlement)
            {
                return ((CustomLandTypeSettlement)cltInit).BiomassStock;
            }
            if (cltInit is CustomLandTypeOtherLand)
            {
                return ((CustomLandTypeOtherLand)cltInit).BiomassStock;
            }
            return 0;
        }
        #endregion Static methods
    }  // class LandTypeCommonData
}
