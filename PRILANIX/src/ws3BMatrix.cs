/*
 * Gives land-use-change matrix data a worksheet type whose only working operation is a land-area
 * lookup. The table, emission factor, uncertainty and XML overrides do nothing, and the emissions
 * and activity queries return zero or empty results. GetLandUseArea builds a SQL query over
 * afolu_area_entry and runs it through CmdExecutor. A callback then sorts each summed area into an
 * organic or mineral total by the soil type of its custom land type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Data.Common;

namespace PRILANIX
{
    class ws3BMatrix : AWorksheetExt, ILandUseArea
    {
        public ws3BMatrix(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(
            Inventory sourceInventory, Inventory targetInventory) {
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) { }
        protected override void FillWorksheetData(IpccDataTable ipccDataTable) { }
        protected override void AddRow(DataRow row) { }
        protected override void ModifyRow(DataRow row) { }
        protected override void DeleteRow(DataRow row) { }
        /// <summary>
        /// The base class sees zero rows, matching the empty fill and edit overrides above.
        /// </summary>
        public override int GetRowCount() { return 0; }

        public override void InitializeEFTable(IpccEfTable efTable) { }
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // The result is a zero emission in Gg for the requested gas, whatever the year or code
            // list.
            return new Emission(gasId, 0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) { }

        public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
        {
            // Each call gets a new empty list, so callers may add to it without touching shared
            // state.
            return new List<Activity>();
        }

        public override void FillUncertaintyAnalysisDataTable(
            UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {
        }

        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) { }
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) { }

        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) { }
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) { }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode) { }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) { }

        public override void ClearDatabaseTables(int inventoryId, String ipccCode) { }

        /// <summary>
        /// Sums the area moved from the initial to the final land type in the inventory's year and
        /// country. Only managed land types are counted, split into organic and mineral soil
        /// totals.
        /// </summary>
        public LandUseArea GetLandUseArea( int inventoryId, String countryCode,
            int landTypeIdInitial, int landTypeIdFinal)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "SELECT land_type_id_final, land_type_custom_id_final, SUM(area) as sumarea ";
            sql += "FROM afolu_area_entry WHERE ";
            sql += "tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            // A null country code becomes an empty literal, and each single quote is doubled, so
            // O'X is written as 'O''X'.
            sql += "country_code = '" + (countryCode ?? String.Empty).Replace("'", "''") + "' AND ";
            sql += "land_type_id_initial = " + landTypeIdInitial.ToString() + " AND ";
            sql += "land_type_id_final = " + landTypeIdFinal.ToString() + " ";
            // The query returns one row per final type and custom variant pair, so one final type
            // can give several rows, each classified on its own.
            sql += "GROUP BY land_type_id_final, land_type_custom_id_final";

            cmd.CommandText = sql;

            double organicArea = 0.0;
            double mineralArea = 0.0;

            Action<IDataRecord> actReadTableData = (rd =>
            {
                // A group whose summed area is NULL adds nothing to either total.
                if (rd["sumarea"] == DBNull.Value) { return; }

                ICustomLandType customLandType = Managers.MngLandType
                    .GetItem((int)rd["land_type_id_final"])
                    .GetCustomLandType((int)rd["land_type_custom_id_final"]);

                // Areas of unmanaged custom land types are dropped, not counted as mineral.
                if (!customLandType.LandTypeCommonData.Managed) { return; }

                if (customLandType.LandTypeCommonData.SoilTypeId == 7) // organic soil
                {
                    organicArea += (double)rd["sumarea"];
                }
                else // mineral soil
                {
                    mineralArea += (double)rd["sumarea"];
                }
            });

            // The callback adds into the captured locals, so the totals are read only after this
            // call returns.
            CmdExecutor.executeReader(cmd, actReadTableData);

            // For example, an organic group of 12.5 and mineral groups of 3.0 and 4.0 give
            // LandUseArea(12.5, 7.0).
            return new LandUseArea(organicArea, mineralArea);
        }
    }
}
