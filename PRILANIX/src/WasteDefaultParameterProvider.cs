/*
 * Loads waste-calculation reference data from database tables into lists of model objects and into
 * a single WasteDefaults. Each public getter builds its SQL text, hands it to the shared command
 * executor, and maps every record it receives into an object that is appended to a local list. The
 * private converters turn DBNull into fixed fallbacks: -1 for integers, 0 for doubles and an empty
 * string for text. The only state is the command factory and executor captured by the constructor,
 * so the getters can be called in any order.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using Spirit.TranslationManager;
using System.Windows.Forms;

namespace PRILANIX
{
    public class WasteDefaultParameterProvider : IWasteDefaultParameterProvider
    {
        #region Constants
        /// <summary>
        /// Column names and aliases read through the IDataRecord name indexer; each must match a
        /// name or alias in the SELECT text of the method that uses it, otherwise the lookup throws
        /// IndexOutOfRangeException.
        /// </summary>
        private const string ID = "id";
        private const string REGION_ID = "region_id";
        private const string REGION_NAME = "region_name";
        private const string SUBREGION = "subregion";
        private const string CLIMATE_ZONE_ID = "climate_zone_id";
        private const string CLIMATE_ZONE = "climate_zone";
        private const string DOC_ID = "doc_id";
        private const string COMP_ID = "comp_id";
        private const string COMPONENT = "component";        
        private const string DEFAULT_VALUE = "default_value";
        private const string VALUES_RANGE = "values_range";
        private const string KEY = "key";
        private const string TYPE_OF_SITE = "type_of_site";
        private const string REMARK = "remark";
        //Default Values Keys
        private const string DOCF = "DOCf";
        private const string DEL_TIME = "DEL_TIME";
        private const string CH4_FRACT = "CH4_FRACT";
        private const string PAPER_IW = "PAPER_IW";
        private const string WOOD_IW = "WOOD_IW";
        private const string START_YEAR = "START_YEAR";
        private const string CONVERTION_FACTOR = "CONV_FACT";
        private const string BULK_MSW = "BULK_MSW";
        private const string ACT_DATA = "ACT_DATA";
        #endregion
        #region Properties
        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }
        #endregion
        #region Constructors
        /// <summary>
        /// The factory and executor are read from DatabaseManager.Instance once, so an instance
        /// keeps whichever objects were current when it was constructed.
        /// </summary>
        public WasteDefaultParameterProvider()
        {
            this.ShrItems = SharedItems.Instance;
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns one Subregion per joined row; the INNER JOIN drops subregions whose region_id
        /// has no matching row in region.
        /// </summary>
        public IEnumerable<Subregion> GetSubregions()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT sub.id, sub.region_id, sub.subregion, r.region_name ";
            commandText += "FROM wass_region_subregion sub INNER JOIN region r ON sub.region_id = r.region_id";

            cmd.CommandText = commandText;
            Subregion subregion = null;
            IList<Subregion> list = new List<Subregion>();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    subregion = new Subregion()
                                {
                                    Id = convertInt32OrDefault(data[ID]),                                    
                                    RegionId = convertInt32OrDefault(data[REGION_ID]),
                                    SubregionName = string.Format("{0} - {1}", convertStringOrDefault(data[REGION_NAME]), convertStringOrDefault(data[SUBREGION]))
                                };

                    list.Add(subregion);
                }
                );

            return list;
        }

        /// <summary>
        /// Reads every climate zone with no ORDER BY, so the list follows whatever order the
        /// database returns.
        /// </summary>
        public IEnumerable<ClimateZone> GetClimateZones()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT id, climate_zone ";
            commandText += "FROM wcl_climate_zone";

            cmd.CommandText = commandText;
            ClimateZone climateZone = null;
            IList<ClimateZone> list = new List<ClimateZone>();
            
            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    climateZone = new ClimateZone()
                                  {
                                      Id = convertInt32OrDefault(data[ID]),
                                      ClimateZoneName = convertStringOrDefault(data[CLIMATE_ZONE])
                                  };

                    list.Add(climateZone);
                }
                );

            return list;
        }

        /// <summary>
        /// Only components flagged visible are returned; the AS aliases separate the two id columns
        /// so DOC_ID and COMP_ID can read them by name.
        /// </summary>
        public IEnumerable<Doc> GetDocs()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = string.Format(@"SELECT doc.id AS doc_id, doc.default_value, doc.values_range, c.id AS comp_id, c.component
                                    FROM wcl_doc_fraction doc INNER JOIN wcl_msw_components c ON doc.component_id = c.id 
                                    WHERE c.visible = true");

            cmd.CommandText = commandText;
            Doc doc = null;
            IList<Doc> list = new List<Doc>();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    doc = new Doc()
                    {
                        Id = convertInt32OrDefault(data[DOC_ID]),
                        Component = Id2WasteComponent(convertInt32OrDefault(data[COMP_ID])),
                        ComponentName = convertStringOrDefault(data[COMPONENT]),
                        DefaultValue = convertDoubleOrDefault(data[DEFAULT_VALUE]),
                        Range = convertStringOrDefault(data[VALUES_RANGE])
                    };

                    list.Add(doc);
                }
                );

            return list;
        }

        /// <summary>
        /// component_id is aliased to comp_id so the shared COMP_ID constant can read it; with no
        /// join to the components table, rows for all components are returned, unlike GetDocs.
        /// </summary>
        public IEnumerable<Mgr> GetMgrs()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT mgr.id , mgr.climate_zone_id, mgr.component_id AS comp_id, mgr.default_value, mgr.values_range ";
            commandText += "FROM wcl_methane_generation_rate mgr ";
                           
            cmd.CommandText = commandText;
            Mgr mgr = null;
            IList<Mgr> list = new List<Mgr>();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    mgr = new Mgr()
                          {
                              Id = convertInt32OrDefault(data[ID]),
                              ClimateZoneId = convertInt32OrDefault(data[CLIMATE_ZONE_ID]),
                              Component = Id2WasteComponent(convertInt32OrDefault(data[COMP_ID])),
                              DefaultValue = convertDoubleOrDefault(data[DEFAULT_VALUE]),
                              Range = convertStringOrDefault(data[VALUES_RANGE])
                          };

                    list.Add(mgr);
                }
                );

            return list;
        }

        /// <summary>
        /// Fills one WasteDefaults key by key: a field with no matching row keeps its initial
        /// value, and when a key appears twice the later row overwrites the earlier one.
        /// </summary>
        public WasteDefaults GetDefaultWasteParameters()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            // key is bracket-quoted because it is a reserved word in SQL.
            commandText = "SELECT [key], default_value ";
            commandText += "FROM waste_defaults ";

            cmd.CommandText = commandText;
            var wd = new WasteDefaults();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    // Convert.ToString turns DBNull into an empty string, which matches no case,
                    // so such rows are skipped.
                    switch (Convert.ToString(data[KEY]))
                    {
                        case DOCF:
                            wd.DOCf = convertDoubleOrDefault(data[DEFAULT_VALUE]);
                            break;
                        case DEL_TIME:
                            wd.DelayTime = convertDoubleOrDefault(data[DEFAULT_VALUE]);
                            break;
                        case CH4_FRACT:
                            wd.CH4Fraction = convertDoubleOrDefault(data[DEFAULT_VALUE]);
                            break;
                        case PAPER_IW:
                            wd.PaperInIndustrialWaste = convertDoubleOrDefault(data[DEFAULT_VALUE]);
                            break;
                        case WOOD_IW:
                            wd.WoodInIndustrialWaste = convertDoubleOrDefault(data[DEFAULT_VALUE]);
                            break;
                        // The last three keys go through convertInt32OrDefault, so a NULL value
                        // yields -1 here rather than the 0 used for the double keys.
                        case START_YEAR:
                            wd.StartingYear = convertInt32OrDefault(data[DEFAULT_VALUE]);
                            break;
                        case BULK_MSW:
                            wd.BulkMSW = convertInt32OrDefault(data[DEFAULT_VALUE]);
                            break;
                        case ACT_DATA:
                            wd.ActivityData = convertInt32OrDefault(data[DEFAULT_VALUE]);
                            break;                        
                    }
                }
                );

            return wd;
        }

        /// <summary>
        /// Returns every oxidation-factor row; a NULL remark or site type becomes an empty string.
        /// </summary>
        public IEnumerable<OxidationFactor> GetOxidationFactors()
        {
            var cmd = CmdFactory.getDbCommand();
            var commandText = string.Empty;

            commandText = "SELECT id, type_of_site, default_value, remark ";
            commandText += "FROM wcl_oxidation_factors ";

            cmd.CommandText = commandText;
            OxidationFactor of = null;
            IList<OxidationFactor> list = new List<OxidationFactor>();

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    of = new OxidationFactor()
                         {
                             Id = convertInt32OrDefault(data[ID]),
                             TypeOfSite = convertStringOrDefault(data[TYPE_OF_SITE]),
                             DefaultValue = convertDoubleOrDefault(data[DEFAULT_VALUE]),
                             Remark = convertStringOrDefault(data[REMARK])
                         };

                    list.Add(of);
                }
                );

            return list;
        }

        /// <summary>
        /// A plain cast, with no check that the number is a defined member; WasteComponent2Id below
        /// reverses it exactly.
        /// </summary>
        public static WasteComponents Id2WasteComponent(int id)
        {
            return (WasteComponents)id;
        }

        public static int WasteComponent2Id(WasteComponents wasteComponent)
        {
            return (int)wasteComponent;
        }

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
                return 0;
            }

            return Convert.ToDouble(value);
        }

        /// <summary>
        /// NULL maps to -1; a double value is rounded to the nearest integer with ties to even,
        /// e.g. 2.5 gives 2 and 3.5 gives 4.
        /// </summary>
        private int convertInt32OrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return -1;
            }

            return Convert.ToInt32(value);
        }

        private bool convertBoolOrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return true;
            }

            return Convert.ToBoolean(value);
        }

        /// <summary>
        /// NULL maps to an empty string, so callers never receive null from this helper.
        /// </summary>
        private string convertStringOrDefault(object value)
        {
            if (value == DBNull.Value)
            {
                return string.Empty ;
            }

            return Convert.ToString(value);
        }
        #endregion
    }
}
