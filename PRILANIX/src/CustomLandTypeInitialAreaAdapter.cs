/*
 * Defines the column layout of two in-memory DataTables and loads them from the database. One
 * table holds the current country's custom land types, gathered from six tables and tagged with a
 * table abbreviation; the other holds every row of the base land-type table. Each Initialize
 * method creates the named columns that the matching Fill method and its row-copy helper write to,
 * so the table must be initialized before it is filled. Both Fill methods take a new command from
 * the factory and hand it to the executor, which calls back once per record.
 */
using System;
using System.Data;
using System.Data.Common;

namespace PRILANIX
{
    public class CustomLandTypeInitialAreaAdapter
    {
        /// <summary>
        /// Column names for the custom land-type table; they must match the aliases selected in
        /// FillCustomLandTypeData, because dbData2Row reads the record by these names.
        /// </summary>
        private const string COL_TABLE_ABBR = "table_abbr";
        private const string COL_ID = "id";
        private const string COL_COUNTRY_CODE = "country_code";
        private const string COL_CUSTOM_NAME = "custom_name";
        private const string COL_MANAGED = "managed";
        private const string COL_INIT_AREA = "initial_area";
        private const string COL_UPDATE_STATE = "update_state";

        /// <summary>
        /// Column names for the base land-type table. COL_LAND_TYPE_ID reuses "id" like COL_ID,
        /// which works because the two sets of names are only used on separate tables.
        /// </summary>
        private const string COL_LAND_TYPE_ID = "id";
        private const string COL_IPCC_CODE = "ipcc_code";
        private const string COL_LAND_TYPE_NAME = "type_name";
        private const string COL_LAND_TYPE_ABBR = "abbr";
        private const string COL_ENABLED_CUSTOM_TYPES = "enabled_custom_types";

        /// <summary>
        /// Shared by both Fill methods: each query gets a fresh command from the factory and runs
        /// through the executor.
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        public CustomLandTypeInitialAreaAdapter(ICommandFactory cmdFactory, CommandExecutor cmdExecutor)
        {
            this.CmdFactory = cmdFactory;
            this.CmdExecutor = cmdExecutor;
        }

        # region   Update Initial Area Event Definition

        public event Func<bool, UpdateArgs> UpdateInitialArea;

        private bool executeUpdate(UpdateArgs e)
        {
            return (this.UpdateInitialArea != null) ? this.UpdateInitialArea(e) : false;
        }

        # endregion

        /// <summary>
        /// Rebuilds the schema from scratch by removing all rows and then all columns, so it can be
        /// called on a table that is already in use. Only table_abbr and country_code reject
        /// DBNull.
        /// </summary>
        public virtual void InitializeCustomLandTypeDataTable(DataTable dataTable)
        {
            dataTable.Clear();
            dataTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_TABLE_ABBR, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_COUNTRY_CODE, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_CUSTOM_NAME, System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_MANAGED, System.Type.GetType("System.Boolean"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_INIT_AREA, System.Type.GetType("System.Double"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);

            // The type is looked up by its namespace-qualified name, so this string must follow
            // any rename or move of the UpdateInitialAreaResult enum.
            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_UPDATE_STATE, System.Type.GetType("PRILANIX.UpdateInitialAreaResult"));
            column.AllowDBNull = true;
            // The database never supplies this column, so every row added to the table starts as
            // updated.
            column.DefaultValue = UpdateInitialAreaResult.updated;
            dataTable.Columns.Add(column);

        }

        public virtual void FillCustomLandTypeData(DataTable dataTable)
        {
            string dbCmdText = String.Empty;

            // Single quotes are doubled so the code can sit inside the quoted SQL literal below;
            // for example, O'X becomes O''X.
            string countryCode = String.Format("{0}", SharedItems.Instance.Country.Code).Replace("'", "''");

            // One SELECT per custom land-type table, each tagged with its own two-letter
            // abbreviation in table_abbr so rows with the same id from different tables stay
            // distinct. UNION also drops fully identical rows, but identical rows can only come
            // from the same table because the tag differs between branches.
            dbCmdText = String.Format(@"SELECT 'FL' AS table_abbr, flt.id, flt.country_code, flt.custom_name, flt.managed, flt.initial_area
                                    FROM custom_forest_land_type flt
                                    WHERE flt.country_code = '{0}'
                                    UNION
                                    SELECT 'CL' AS table_abbr, clt.id, clt.country_code, clt.custom_name, clt.managed, clt.initial_area
                                    FROM custom_cropland_type clt
                                    WHERE clt.country_code = '{0}'
                                    UNION
                                    SELECT 'GL' AS table_abbr, glt.id, glt.country_code, glt.custom_name, glt.managed, glt.initial_area
                                    FROM custom_grassland_type glt
                                    WHERE glt.country_code = '{0}'
                                    UNION
                                    SELECT 'OL' AS table_abbr, olt.id, olt.country_code, olt.custom_name, olt.managed, olt.initial_area
                                    FROM custom_other_land_type olt
                                    WHERE olt.country_code = '{0}'
                                    UNION
                                    SELECT 'SM' AS table_abbr, slt.id, slt.country_code, slt.custom_name, slt.managed, slt.initial_area
                                    FROM custom_settlement_type slt
                                    WHERE slt.country_code = '{0}'
                                    UNION
                                    SELECT 'WL' AS table_abbr, wlt.id, wlt.country_code, wlt.custom_name, wlt.managed, wlt.initial_area
                                    FROM custom_wetland_type wlt
                                    WHERE wlt.country_code = '{0}'", countryCode);

            DbCommand customLandTypeCmd = this.CmdFactory.getDbCommand();
            customLandTypeCmd.CommandText = dbCmdText;

            // Existing rows are removed first so repeated fills replace the data instead of
            // appending to it.
            dataTable.Clear();

            // Called once per record: creates a row with this table's schema, copies the record
            // into it and adds the row.
            CmdExecutor.executeReader(customLandTypeCmd, delegate(IDataRecord data)
            {
                DataRow row = dataTable.NewRow();
                this.dbData2Row(data, row);
                dataTable.Rows.Add(row);
            });

            // Marks the loaded rows as Unchanged, so afterwards only user edits show up as
            // changes.
            dataTable.AcceptChanges();
        }

        /// <summary>
        /// Copies six columns by name, leaving update_state at its default. DBNull values are
        /// copied unchanged, so a null table_abbr or country_code is blocked by the AllowDBNull
        /// setting when the row is added.
        /// </summary>
        private void dbData2Row(IDataRecord source, DataRow target)
        {
            target[CustomLandTypeInitialAreaAdapter.COL_TABLE_ABBR] = source[CustomLandTypeInitialAreaAdapter.COL_TABLE_ABBR];
            target[CustomLandTypeInitialAreaAdapter.COL_ID] = source[CustomLandTypeInitialAreaAdapter.COL_ID];
            target[CustomLandTypeInitialAreaAdapter.COL_CUSTOM_NAME] = source[CustomLandTypeInitialAreaAdapter.COL_CUSTOM_NAME];
            target[CustomLandTypeInitialAreaAdapter.COL_COUNTRY_CODE] = source[CustomLandTypeInitialAreaAdapter.COL_COUNTRY_CODE];
            target[CustomLandTypeInitialAreaAdapter.COL_MANAGED] = source[CustomLandTypeInitialAreaAdapter.COL_MANAGED];
            target[CustomLandTypeInitialAreaAdapter.COL_INIT_AREA] = source[CustomLandTypeInitialAreaAdapter.COL_INIT_AREA];
        }

        /// <summary>
        /// Same rebuild pattern as the custom table. Here id and type_name are the non-nullable
        /// columns.
        /// </summary>
        public virtual void InitializeLandTypeDataTable(DataTable dataTable)
        {
            dataTable.Clear();
            dataTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_ID, System.Type.GetType("System.Int32"));
            column.AllowDBNull = false;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_IPCC_CODE, System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_NAME, System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_ABBR, System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);

            column = new DataColumn(CustomLandTypeInitialAreaAdapter.COL_ENABLED_CUSTOM_TYPES, System.Type.GetType("System.Boolean"));
            column.AllowDBNull = true;
            dataTable.Columns.Add(column);
        }

        /// <summary>
        /// Reads every row of cl_land_type without filtering by country, after clearing the table.
        /// </summary>
        public virtual void FillLandTypeData(DataTable dataTable)
        {
            string dbCmdText = String.Empty;

            dbCmdText = String.Format(@"SELECT id, ipcc_code, type_name, abbr, enabled_custom_types
                                    FROM cl_land_type");

            DbCommand customLandTypeCmd = this.CmdFactory.getDbCommand();
            customLandTypeCmd.CommandText = dbCmdText;

            dataTable.Clear();

            // Unlike FillCustomLandTypeData, no AcceptChanges follows this read, so the loaded
            // rows keep the Added row state.
            CmdExecutor.executeReader(customLandTypeCmd, delegate(IDataRecord data)
            {
                DataRow row = dataTable.NewRow();
                this.dbDataLandType2Row(data, row);
                dataTable.Rows.Add(row);
            });
        }

        /// <summary>
        /// Copies the five columns of the land-type query into the row by name.
        /// </summary>
        private void dbDataLandType2Row(IDataRecord source, DataRow target)
        {
            target[CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_ID] = source[CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_ID];
            target[CustomLandTypeInitialAreaAdapter.COL_IPCC_CODE] = source[CustomLandTypeInitialAreaAdapter.COL_IPCC_CODE];
            target[CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_NAME] = source[CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_NAME];
            target[CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_ABBR] = source[CustomLandTypeInitialAreaAdapter.COL_LAND_TYPE_ABBR];
            target[CustomLandTypeInitialAreaAdapter.COL_ENABLED_CUSTOM_TYPES] = source[CustomLandTypeInitialAreaAdapter.COL_ENABLED_CUSTOM_TYPES];
        }
    }

    /// <summary>
    /// Values stored in the update_state column. updated is the column default that every newly
    /// loaded row receives.
    /// </summary>
    public enum UpdateInitialAreaResult
    {
        updated, violatesConsistencyInBaseYear, violatesConsistencyInNextYears, unupdated
    }
}
