/*
 * Loads the program's code lists from the database into model objects. Every loader takes a fresh
 * command from the shared command factory and sets its SQL text. It then gives
 * CommandExecutor.executeReader a callback that runs once per result row while the reader is open
 * and builds one object, or attaches one index entry, from that row. Collection loaders fill a new
 * list and return it after the reader closes. If the connection isn't open, no rows are read and
 * the list comes back empty. The two void loaders instead feed each row into a secondary-index
 * delegate supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data;

namespace PRILANIX
{
    public class CodeListInitializer
    {
        /// <summary>
        /// Callback used by IpccCategoryInitializer(string, ...) to register an item under a
        /// secondary index. It receives the index name, the item's short primary key, whether one
        /// key may map to several items, the key property names and the key values.
        /// </summary>
        public delegate void dlgAtachToTheSecondaryIndex(string secondaryIndexName,
            short pi_item, bool allowMultipleValues, string[] secondaryIndexKeyNames, params object[] secondaryIndexKeyValues);

        /// <summary>
        /// Same shape as dlgAtachToTheSecondaryIndex but for items whose primary key is a string;
        /// BR_IPPU_21_Initializer uses it.
        /// </summary>
        public delegate void dlgAttachStringPK(string secondaryIndexName,
            string pi_item, bool allowMultipleValues, string[] secondaryIndexKeyNames, params object[] secondaryIndexKeyValues);

        private SharedItems ShrItems
        {
            get;
            set;
        }

        // creates database commands
        private ICommandFactory CmdFactory
        {
            get;
            set;
        }

        // executes queries
        private CommandExecutor CmdExecutor
        {
            get;
            set;
        }

        /// <summary>
        /// The factory and executor are read from DatabaseManager.Instance once, here, and every
        /// loader then reuses them for its query.
        /// </summary>
        public CodeListInitializer()
        {
            this.ShrItems = SharedItems.Instance;
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        /// <summary>
        /// Returns every country ordered by name; the outer join keeps countries that have no
        /// matching region.
        /// </summary>
        public IEnumerable<Country> LoadCountries()
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            string cmdText = string.Format(@"SELECT c.country_code, c.country_name, r.region_id, r.region_name
                                           FROM country c LEFT OUTER JOIN region r ON c.region_id = r.region_id
                                           ORDER BY c.country_name ASC");
            cmd.CommandText = cmdText;

            IList<Country> listCountries = new List<Country>();
            Country country = null;
            // A country with no region still gets a Region object, with a default id and an
            // empty name when the outer join yields NULL region columns.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // The code and name casts need non-NULL text columns; a NULL there makes the
                // unboxing cast throw InvalidCastException.
                country = new Country(
                                (string)data["country_code"],
                                (string)data["country_name"],
                                new Region
                                    {
                                        Id = data["region_id"] == DBNull.Value ? default(short) : Convert.ToInt16(data["region_id"]),
                                        Name = data["region_name"] == DBNull.Value ? string.Empty : (string)data["region_name"]
                                    }
                                );

                listCountries.Add(country);
            });

            return listCountries;
        }

        /// <summary>
        /// Returns gases ordered by group id and then gas id, each carrying its group's name. The
        /// WHERE join is an inner join, so a gas whose gas_group_id has no gas_group row is left
        /// out.
        /// </summary>
        public IEnumerable<Gas> LoadGases()
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT a.gas_id, a.gas_group_id, a.name, a.formulae, ";
            cmdText += "b.name as group_name ";
            cmdText += "FROM gas a, gas_group b WHERE ";
            cmdText += "a.gas_group_id = b.gas_group_id ";
            cmdText += "ORDER BY a.gas_group_id, a.gas_id";
            cmd.CommandText = cmdText;

            IList<Gas> listGases = new List<Gas>();
            Gas gas = null;
            CmdExecutor.executeReader(cmd, delegate (IDataRecord data)
            {
                gas = new Gas();
                // The (short) casts unbox, so gas_id and gas_group_id must come back as non-NULL
                // 16-bit integers; any other type throws InvalidCastException, unlike the
                // Convert.ToInt16 calls used in other loaders.
                gas.Id = (short)data["gas_id"];
                gas.GroupId = (short)data["gas_group_id"];
                gas.Name = (string)data["name"];
                gas.Formulae = (string)data["formulae"];
                gas.GroupName = (string)data["group_name"];

                listGases.Add(gas);
            });

            return listGases;
        }

        // IPCC Categories by Worksheet and Gases - sorted by IpccCode ASC, Worksheet ASC and gas group and order by gas and id
        // Initialising Ipcc Gas Ass Dictionary
        public void IpccCategoryInitializer(string secondaryIndexName, dlgAtachToTheSecondaryIndex AttachToTheSecondaryIndex)
        {
            // Each gas association row is attached to the caller's index under the
            // IpccCode/Worksheet pair it belongs to. The sort on code, worksheet, gas group and
            // gas decides the order in which attachments arrive.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT a.id, a.ipcc_code, a.worksheet, a.gas_id ";
            cmdText += "FROM ipcc_gas_ass a INNER JOIN gas g ON g.gas_id = a.gas_id ";
            cmdText += "ORDER BY a.ipcc_code, a.worksheet, g.gas_group_id, a.gas_id";
            cmd.CommandText = cmdText;

            // Maps a hash of the code text followed by the worksheet text to the IpccWsIndex built
            // for it. It lives only for this call, so that all rows with the same pair pass the
            // same IpccWsIndex instance.
            Dictionary<int, IpccWsIndex> dict = new Dictionary<int, IpccWsIndex>();

            string ipccCode = string.Empty;
            string ws = string.Empty;
            IpccWsIndex iWsIdx = null;
            int key = -1;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
                                                {
                                                    ipccCode = Convert.ToString(data["ipcc_code"]);
                                                    ws = Convert.ToString(data["worksheet"]);

                                                    // Example: rows (1A1, WS1, gas 1) and (1A1, WS1, gas
                                                    // 2) give the same key. The first row creates the
                                                    // IpccWsIndex, the second finds it, and both attach
                                                    // their gas id to that one object.
                                                    key = (ipccCode + ws).GetHashCode();
                                                    if(!dict.ContainsKey(key))
                                                        dict.Add(key, new IpccWsIndex(ipccCode, ws)); 

                                                    iWsIdx = dict[key];
                                                    // The gas id becomes the item key, and true lets one
                                                    // IpccCode/Worksheet value hold many gases.
                                                    // Convert.ToInt16 throws InvalidCastException if
                                                    // gas_id is NULL.
                                                    AttachToTheSecondaryIndex(secondaryIndexName, 
                                                                              Convert.ToInt16(data["gas_id"]), 
                                                                              true, 
                                                                              new string[] { "IpccCode", "Worksheet" }, 
                                                                              iWsIdx
                                                                             );
                                                });
        }

        // BR_IPPU_21
        public void BR_IPPU_21_Initializer(string secondaryIndexName, dlgAttachStringPK AttachToTheSecondaryIndex)
        {
            // Attaches each ipcc_code in report_category_ass to the caller's index, allowing many
            // codes per report. With no ORDER BY, attachments follow whatever order the provider
            // returns.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT id, report_name, ipcc_code ";
            cmdText += "FROM report_category_ass ";
            cmd.CommandText = cmdText;

            // Convert.ToString turns a NULL column into an empty string, so a row with a NULL code
            // or report name is attached under "" and does not fail.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
                                                {
                                                    // attached to the secondary index - index stores report name
                                                    AttachToTheSecondaryIndex(secondaryIndexName,
                                                                              Convert.ToString(data["ipcc_code"]),
                                                                              true,
                                                                              new string[] { "report_name" },
                                                                              Convert.ToString(data["report_name"])
                                                                             );
                                                });
        }

        // GwpType - sorted by Id ASC and initialize their GwpValues
        public IEnumerable<GwpType> GwpTypeInitializer()
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT gwp_type_id, gwp_type_name, allow_edit ";
            cmdText += "FROM gwp_type ORDER BY gwp_type_id";
            cmd.CommandText = cmdText;

            IList<GwpType> retList = new List<GwpType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // FillGwpValues runs inside the row callback, while this reader is still open on
                // the shared connection, and each type is added only after it returns. gwp_type_id
                // must unbox as a 32-bit int and allow_edit as a bool, and neither may be NULL.
                GwpType t = new GwpType();
                t.GwpTypeId = (int)rd["gwp_type_id"];
                t.GwpTypeName = (string)rd["gwp_type_name"];
                t.AllowEdit = (bool)rd["allow_edit"];
                t.FillGwpValues();

                retList.Add(t);
            });

            return retList;
        }

        // GasGroup - sorted by Order ASC
        public IEnumerable<GasGroup> GasGroupInitializer()
        {
            // Groups come back in ord sequence; id and ord are unboxed as shorts, so both must be
            // non-NULL 16-bit integers.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT gas_group_id, name, ord ";
            cmdText += "FROM gas_group ORDER BY ord";
            cmd.CommandText = cmdText;

            IList<GasGroup> retList = new List<GasGroup>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                retList.Add(new GasGroup
                {
                    Id = (short)rd["gas_group_id"],
                    Name = (string)rd["name"],
                    Order = (short)rd["ord"]
                });
            }
            );

            return retList;
        }

        // IpccCategory - sorted by IpccOrder and Order in corresponding worksheet table
        public IEnumerable<IpccCategory> IpccCategoryInitializer()
        {
            // Builds one IpccCategory per code from a left join with its worksheet associations.
            // The join yields one row per worksheet, or a single row with NULL worksheet columns
            // for a category without any. The loop then folds consecutive rows that share a code
            // into one object.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT ipcc.ipcc_code, ipcc.ipcc_parent, ipcc.ipcc_name, ipcc.ipcc_level, ";
            cmdText += "ipcc.ipcc_ord, ipcc.ipcc_other, ipcc.final, ipcc.ef_source, ipcc.group, ipcc.tier_id AS current_tier_id, ";
            cmdText += "ws.worksheet, ws.ord AS ws_ord, ws.tier_id AS ws_tier_id ";
            cmdText += "FROM (prilanix ipcc LEFT OUTER JOIN ipcc_worksheet_ass ws ON ipcc.ipcc_code = ws.ipcc_code)";
            cmdText += "ORDER BY ipcc.ipcc_ord, ws.ord";
            cmd.CommandText = cmdText;

            IList<IpccCategory> retList = new List<IpccCategory>();
            IpccCategory ipccCat = null;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Grouping needs all rows of a code to be consecutive, which the sort on ipcc_ord
                // provides when no two codes share an ipcc_ord value. Example: rows (1A, WS1),
                // (1A, WS2), (1B, NULL) yield 1A with WS1 and WS2, and 1B with no worksheet.
                if (ipccCat == null || ipccCat.IpccCode != (string)rd["ipcc_code"])
                {
                    // data2IpccCategory handles a category's first row completely, including its
                    // worksheet, so the else branch sees only later rows.
                    ipccCat = data2IpccCategory(rd);
                    retList.Add(ipccCat);
                }
                else if (rd["worksheet"] != DBNull.Value)
                {
                    // AddWorksheet ignores a worksheet name the category already holds, so a
                    // repeated association row adds nothing.
                    ipccCat.AddWorksheet((short) rd["ws_tier_id"], (string) rd["worksheet"]);
                }
            });

            return retList;
        }

        /// <summary>
        /// Copies the category columns of one joined row into a new IpccCategory. NULL ipcc_parent,
        /// ef_source and group become empty strings. ipcc_name, ipcc_other, final, ipcc_level,
        /// ipcc_ord and the category tier id are cast directly and must be non-NULL with matching
        /// types. The tier id is resolved through Managers.MngTier.GetItem.
        /// </summary>
        private IpccCategory data2IpccCategory(IDataRecord data)
        {
            IpccCategory retIpccCat = new IpccCategory((string)data["ipcc_code"]);
            retIpccCat.IpccParent = data["ipcc_parent"] == DBNull.Value ? string.Empty : (string)data["ipcc_parent"];
            retIpccCat.IpccName = (string)data["ipcc_name"];
            retIpccCat.IpccLevel = (short)data["ipcc_level"];
            retIpccCat.IpccOrder = (short)data["ipcc_ord"];
            retIpccCat.IpccOther = (string)data["ipcc_other"];
            retIpccCat.Final = (string)data["final"];
            retIpccCat.EmissionFactorSource = data["ef_source"] == DBNull.Value ? string.Empty : (string)data["ef_source"];
            retIpccCat.Group = data["group"] == DBNull.Value ? string.Empty : (string)data["group"];
            retIpccCat.CurrentTier = Managers.MngTier.GetItem((short)data["current_tier_id"]);

            // A category without worksheets arrives with NULL worksheet columns. When a worksheet
            // is present, ws_tier_id must be a non-NULL short.
            if (data["worksheet"] != DBNull.Value)
                retIpccCat.AddWorksheet((short)data["ws_tier_id"], (string)data["worksheet"]);

            return retIpccCat;
        }

        // NotationKey - sorted by NotationKeyId ASC
        public IEnumerable<NotationKey> nkInitializer()
        {
            // Convert.ToInt16 accepts any numeric id type, but the three text columns are cast
            // directly and must not be NULL.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT notation_key_id, notation_key, definition, explanation ";
            cmdText += "FROM notation_keys ORDER BY notation_key_id ";
            cmd.CommandText = cmdText;

            IList<NotationKey> retList = new List<NotationKey>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                retList.Add(new NotationKey
                {
                    NotationKeyId = Convert.ToInt16(rd["notation_key_id"]),
                    NotationKeyAbbreviation = (string)rd["notation_key"],
                    Definition = (string)rd["definition"],
                    Explanation = (string)rd["explanation"]
                }
                );
            });

            return retList;
        }

        // Fuel - sorted by FuelId ASC
        public IEnumerable<Fuel> FuelInitializer()
        {
            // The left joins keep every fuel, even one with no reference-approach or
            // carbon-content row. One Fuel is built per result row, so a fuel with several rows in
            // either joined table appears more than once.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT a.fuel_id, a.fuel_type_id, a.name, a.default_ncv, a.ncv_lower, a.ncv_upper, a.note, ";
            cmdText += "b.refapp_primary, b.refapp_excluded, b.refapp_unit, b.refapp_bunkers, ";
            cmdText += "c.cc_default, c.cc_lower, c.cc_upper ";
            cmdText += "FROM ((fuel a ";
            cmdText += "LEFT JOIN fuel_refapp b ON (a.fuel_id = b.fuel_id)) ";
            cmdText += "LEFT JOIN fuel_carbon_content c ON (a.fuel_id = c.fuel_id)) ";
            cmdText += "ORDER BY a.fuel_id";
            cmd.CommandText = cmdText;

            IList<Fuel> retList = new List<Fuel>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // The ids go through Convert.ToInt16 and the name through a direct cast, so a NULL
                // in any of them throws. Every other column passes through a Utilities helper with
                // the second argument shown beside it.
                retList.Add(new Fuel
                {
                    FuelId = Convert.ToInt16(rd["fuel_id"]),
                    FuelTypeId = Convert.ToInt16(rd["fuel_type_id"]),
                    FuelName = (string)rd["name"],
                    DefaultNcv = Utilities.Convert2DoubleOrDefault(rd["default_ncv"], 0.0),
                    NcvLower = Utilities.Convert2DoubleOrDefault(rd["ncv_lower"], 0.0),
                    NcvUpper = Utilities.Convert2DoubleOrDefault(rd["ncv_upper"], 0.0),
                    Note = Utilities.Convert2StringOrDefault(rd["note"], ""),
                    RefAppPrimary = Utilities.Convert2BoolOrDefault(rd["refapp_primary"], false),
                    RefAppExcluded = Utilities.Convert2BoolOrDefault(rd["refapp_excluded"], false),
                    RefAppUnit = Utilities.Convert2StringOrDefault(rd["refapp_unit"], "N/A"),
                    RefAppBunkers = Utilities.Convert2BoolOrDefault(rd["refapp_bunkers"], false),
                    CCDefault = Utilities.Convert2DoubleOrDefault(rd["cc_default"], 0.0),
                    CCLower = Utilities.Convert2DoubleOrDefault(rd["cc_lower"], 0.0),
                    CCUpper = Utilities.Convert2DoubleOrDefault(rd["cc_upper"], 0.0)
                }
                );
            });

            return retList;
        }

        // FuelType - sorted by FuelTypeId ASC
        public IEnumerable<FuelType> FuelTypeInitializer()
        {
            // Fuel types come back ordered by id, and the name column must be non-NULL.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT fuel_type_id, name FROM fuel_type ORDER BY fuel_type_id";
            cmd.CommandText = cmdText;

            IList<FuelType> retList = new List<FuelType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                retList.Add(new FuelType
                {
                    FuelTypeId = Convert.ToInt16(rd["fuel_type_id"]),
                    FuelTypeName = (string)rd["name"]
                }
                );
            });

            return retList;
        }

        // RowLegend - sorted by ID ASC
        public IEnumerable<RowLegend> RowLegendInitializer()
        {
            // Pairs each worksheet row legend with its description. ID is taken from
            // row_legend_4_ws, not row_legend, and a row whose row_legend_id has no match is
            // dropped.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT a.ID, b.description FROM row_legend_4_ws a, row_legend b ";
            cmdText += "WHERE a.row_legend_id = b.ID ";
            cmdText += "ORDER BY a.ID";
            cmd.CommandText = cmdText;

            IList<RowLegend> retList = new List<RowLegend>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    retList.Add(new RowLegend
                    {
                        ID = Convert.ToInt32(rd["ID"]),
                        Description = (string)rd["description"]
                    }
                    );
                });

            return retList;
        }

        public IEnumerable<Tier> TierInitializer()
        {
            // Tiers come back ordered by ID, converted to short; name must be non-NULL.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT ID, name FROM tier ORDER BY ID";
            cmd.CommandText = cmdText;

            IList<Tier> retList = new List<Tier>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                retList.Add(new Tier()
                {
                    Id = Convert.ToInt16(rd["ID"]),
                    Name = (string)rd["name"]
                }
                );
            });

            return retList;
        }

        public IEnumerable<LimeType> LimeTypeInitializer()
        {
            // Lime types come back ordered by ID, which, unlike Tier, is converted to a 32-bit
            // int.
            DbCommand cmd = CmdFactory.getDbCommand();

            string cmdText = string.Empty;
            cmdText = "SELECT ID, name FROM cl_lime_type ORDER BY ID";
            cmd.CommandText = cmdText;

            IList<LimeType> retList = new List<LimeType>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                retList.Add(new LimeType()
                {
                    Id = Convert.ToInt32(rd["ID"]),
                    Name = (string)rd["name"]
                });
            });

            return retList;
        }

    }
}
