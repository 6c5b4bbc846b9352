/*
 * Reads the waste-sector code lists (subregions, climate zones, SWDS types, waste composition
 * types with their components, and biological treatment types) from database tables into lists of
 * model objects. Each public loader gets a command from the shared command factory, sets its
 * SELECT text, and passes the command and a per-row callback to the shared command executor. The
 * callback maps one row to an object and appends it to a local list, which is returned once the
 * executor returns. Each composition type also triggers a second query that fills its Components.
 * Subregions and climate zones map NULLs through the private convert helpers; the other loaders
 * cast columns directly or test for DBNull inline.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace PRILANIX.Code_Lists.Common
{
    public class CodeListInitializerWaste
    {
        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        /// <summary>
        /// Takes the command factory and executor from the DatabaseManager singleton as they are at
        /// construction time, and captures SharedItems.Instance alongside them.
        /// </summary>
        public CodeListInitializerWaste()
        {
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        /// <summary>
        /// This function loads the subregions from the database
        /// </summary>
        public IEnumerable<Subregion> getSubregions()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT id, region_id, subregion ";
            query += "FROM wass_region_subregion";
            cmd.CommandText = query;

            Subregion region = null;

            IList<Subregion> retList = new List<Subregion>();

            // The executor calls this callback once per result row, so an empty table yields an
            // empty list; a NULL id becomes -1 and a NULL name becomes an empty string through the
            // helpers below.
            CmdExecutor.executeReader(cmd, data =>
            {
                region = new Subregion()
                {
                    Id = convertInt32OrDefault(data["ID"]),
                    RegionId = convertInt32OrDefault(data["region_id"]),
                    SubregionName = convertStringOrDefault(data["subregion"])
                };
                retList.Add(region);
            });
            
            return retList;
        }

        public IEnumerable<ClimateZone> getClimateZones()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT id, climate_zone ";
            query += "FROM wcl_climate_zone";
            cmd.CommandText = query;

            ClimateZone climateZone = null;
            
            IList<ClimateZone> retList = new List<ClimateZone>();

            // Same mapping as the subregions: a NULL id becomes -1 and a NULL climate_zone becomes
            // an empty string.
            CmdExecutor.executeReader(cmd, data =>
            {
                climateZone = new ClimateZone()
                {
                    Id = convertInt32OrDefault(data["ID"]),
                    ClimateZoneName = convertStringOrDefault(data["climate_zone"])
                };
                retList.Add(climateZone);
            });

            return retList;
        }

        public IEnumerable<SWDSType> SWDSTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ID, swds_type, mcf, distrib_msw, distrib_industrial, remark FROM wcl_swds_type ORDER BY ID";
            cmd.CommandText = query;

            IList<SWDSType> retList = new List<SWDSType>();

            // Every column is cast directly, so each must be non-NULL and hold exactly an int,
            // string or double; for example, a NULL remark would make the cast from DBNull to
            // string throw.
            CmdExecutor.executeReader(cmd, rd =>
            {
                retList.Add(new SWDSType()
                {
                    Id = (int)rd["ID"],
                    Name = (string)rd["swds_type"],
                    MCF = (double)rd["mcf"],
                    DistributionMSW = (double)rd["distrib_msw"],
                    DistributionIndustrial = (double)rd["distrib_industrial"],
                    Remark = (string)rd["remark"],
                });
            });

            return retList;
        }

        public IEnumerable<WasteCompositionType> WasteCompositionTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ID, composition_type, description FROM wcl_waste_composition_type ORDER BY ID";
            cmd.CommandText = query;

            IList<WasteCompositionType> retList = new List<WasteCompositionType>();

            // Name and description fall back to an empty string on NULL, but ID must be present;
            // each type's components are loaded before the type is appended, so callers get
            // populated objects.
            CmdExecutor.executeReader(cmd, rd =>
            {
                WasteCompositionType wct = new WasteCompositionType()
                {
                    Id = (int)rd["ID"],
                    Name = rd["composition_type"] == DBNull.Value ? "" : (string)rd["composition_type"],
                    Description = rd["description"] == DBNull.Value ? "" : (string)rd["description"],
                };
                LoadWasteCompositionComponents(wct);
                retList.Add(wct);
            });

            return retList;
        }

        public IEnumerable<WasteBiologicalTreatmentType> WasteBiologicalTreatmentTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ID, treatment_type FROM wcl_biological_treatment_type ORDER BY ID";
            cmd.CommandText = query;

            IList<WasteBiologicalTreatmentType> retList = new List<WasteBiologicalTreatmentType>();

            CmdExecutor.executeReader(cmd, rd =>
            {
                WasteBiologicalTreatmentType wbtt = new WasteBiologicalTreatmentType()
                {
                    Id = (int)rd["ID"],
                    TreatmentTypeName = Utilities.Convert2StringOrDefault(rd["treatment_type"], ""),
                };
                retList.Add(wbtt);
            });

            return retList;
        }

        /// <summary>
        /// Replaces the type's Components with the rows of wcl_msw_components whose
        /// waste_composition_type_id equals its Id; clearing first keeps a repeated call from
        /// duplicating entries, and each component keeps a back reference to its owning type.
        /// </summary>
        private void LoadWasteCompositionComponents(WasteCompositionType wct)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "SELECT ID, visible, component, description ";
            query += "FROM wcl_msw_components WHERE ";
            query += "waste_composition_type_id = " + wct.Id.ToString();
            cmd.CommandText = query;

            wct.Components.Clear();

            CmdExecutor.executeReader(cmd, rd =>
            {
                // visible is cast straight to bool, so it must not be NULL, while component and
                // description fall back to an empty string.
                wct.Components.Add(new WasteCompositionComponent()
                {
                    Id = (int)rd["ID"],
                    Visible = (bool)rd["visible"],
                    Name = rd["component"] == DBNull.Value ? "" : (string)rd["component"],
                    Description = rd["description"] == DBNull.Value ? "" : (string)rd["description"],
                    WasteCompositionType = wct
                });
            });
        }

        /// <summary>
        /// Returns the name alone when the type is null or empty; otherwise ("North", "coastal")
        /// gives "North (coastal)".
        /// </summary>
        private string formatRegion(string region_name, string region_type)
        {
            if (string.IsNullOrEmpty(region_type))
            {
                return region_name;
            }
            return string.Format("{0} ({1})", region_name, region_type);
        }

        private double convertDoubleOrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return 0d;
            }
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// NULL maps to -1, a value that a real id is not expected to take; any other value goes
        /// through Convert.ToInt32.
        /// </summary>
        private Int32 convertInt32OrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return -1;
            }
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// NULL maps to true rather than false.
        /// </summary>
        private Boolean convertBoolOrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return true;
            }
            return Convert.ToBoolean(value);
        }

        /// <summary>
        /// NULL maps to an empty string; any other value goes through Convert.ToString.
        /// </summary>
        private String convertStringOrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return string.Empty;
            }
            return Convert.ToString(value);
        }
    }
}
