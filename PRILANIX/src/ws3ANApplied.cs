/*
 * Connects one worksheet to the database without keeping any grid rows of its own. The constructor
 * creates a Ws3AParametersProvider, and the inventory initialise, copy and XML methods send
 * calculation parameters through it. SaveWorksheetRemark and FillWorksheetRemark share one remark
 * row in worksheet_remark_ext. That row is keyed by the current inventory, the country, the
 * worksheet name and a rewritten IPCC code. The FON methods add SQL sums of managed-manure
 * nitrogen to parameter fractions and amounts. The data-table, EF, emission and uncertainty
 * overrides either clear tables or return empty or zero results.
 */
#region

using System.Data;
using System.Data.Common;
using System.Xml;

#endregion

namespace PRILANIX {
    /// <summary>
    /// Fills the AWorksheetExt hooks. The grid, EF and uncertainty hooks hold no data here, while
    /// parameters, remarks and nitrogen sums are read from or written to the database.
    /// </summary>
    internal class ws3ANApplied : AWorksheetExt {
        /// <summary>
        /// Created once in the constructor and used by the inventory initialise, copy and XML
        /// methods. The FON methods do not use it; they create their own provider instances.
        /// </summary>
        private Ws3AParametersProvider paramsProvider;

        /// <param name="worksheetName">Ýsimli worksheet, 3N, 3A, vs...</param>
        /// <param name="xmlElementName">XML dosyasındaki elementlerin ismi</param>
        public ws3ANApplied(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) {
            // This must be set before any other call, because the inventory and XML methods
            // dereference paramsProvider without a null check.
            ParamsProvider = new Ws3AParametersProvider();
        }

        #region public override methods

        #region database methods

        protected override void InitializeInventoryWorksheetData(Inventory inventory) {
            // Reads the parameters for this inventory and the current country and writes them
            // straight back under the same key, so the stored row matches whatever GetParams
            // returned.
            var currParams = paramsProvider.GetParams(inventory.InventoryId, ShrItems.Country.Code);
            paramsProvider.SaveChanges(inventory.InventoryId, ShrItems.Country.Code, currParams);
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
            Inventory targetInventory) {
            // Parameters are read from the source inventory and saved under the target inventory.
            // Both calls use the current country code, so a copy never moves data between
            // countries.
            var currParams = paramsProvider.GetParams(sourceInventory.InventoryId, ShrItems.Country.Code);
            paramsProvider.SaveChanges(targetInventory.InventoryId, ShrItems.Country.Code, currParams);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {
            // Rows and columns are both cleared, because this worksheet shows no grid columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable) {
            ipccDataTable.Clear();
        }

        protected override void AddRow(DataRow row) {
        }

        protected override void ModifyRow(DataRow row) {
        }

        protected override void DeleteRow(DataRow row) {
        }

        #endregion

        #region Worksheet Remark Methods

        /// <summary>
        /// Works as an upsert. It runs an UPDATE first and, when executeNonQuery reports zero
        /// affected rows, issues an INSERT with the same key values. The key matches the one in
        /// FillWorksheetRemark, so a saved remark reads back. Every string goes through
        /// escapeSqlLiteral, so a null remark is stored as an empty string.
        /// </summary>
        public override void SaveWorksheetRemark() {
            var dbCommand = CmdFactory.getDbCommand();

            var sqlCommand = string.Empty;
            sqlCommand = "UPDATE worksheet_remark_ext SET ";
            sqlCommand += "remark = '" + escapeSqlLiteral(WorksheetRemark) + "' WHERE ";
            sqlCommand += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            sqlCommand += "country_code = '" + escapeSqlLiteral(ShrItems.Country.Code) + "' AND ";
            sqlCommand += "worksheet = '" + escapeSqlLiteral(WorksheetName) + "' AND ";
            sqlCommand += "ipcc_code = '" + escapeSqlLiteral(changeIpccCode(ShrItems.IpccCategory.IpccCode)) + "'";

            dbCommand.CommandText = sqlCommand;

            if (CmdExecutor.executeNonQuery(dbCommand) == 0) {
                sqlCommand = "INSERT INTO worksheet_remark_ext (inventory_id, country_code, worksheet, ipcc_code, remark) VALUES (";
                sqlCommand += ShrItems.CurrentInventory.InventoryId + ", ";
                sqlCommand += "'" + escapeSqlLiteral(ShrItems.Country.Code) + "', ";
                sqlCommand += "'" + escapeSqlLiteral(WorksheetName) + "', ";
                sqlCommand += "'" + escapeSqlLiteral(changeIpccCode(ShrItems.IpccCategory.IpccCode)) + "', ";
                sqlCommand += "'" + escapeSqlLiteral(WorksheetRemark) + "')";

                dbCommand.CommandText = sqlCommand;

                CmdExecutor.executeNonQuery(dbCommand);
            }
        }

        protected override void FillWorksheetRemark(IpccDataTable ipccDataTable) {
            var dbCommand = CmdFactory.getDbCommand();

            // The remark is reset first, so a missing row or a NULL remark leaves it empty instead
            // of keeping the remark from a previously shown category.
            ipccDataTable.WorksheetRemark = string.Empty;

            var sqlCommand = string.Empty;
            sqlCommand = "SELECT remark FROM worksheet_remark_ext WHERE ";
            sqlCommand += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            sqlCommand += "worksheet = '" + escapeSqlLiteral(WorksheetName) + "' AND ";
            sqlCommand += "country_code = '" + escapeSqlLiteral(ShrItems.Country.Code) + "' AND ";
            sqlCommand += "ipcc_code = '" + escapeSqlLiteral(changeIpccCode(ShrItems.IpccCategory.IpccCode)) + "'";

            dbCommand.CommandText = sqlCommand;
            var returnedValue = CmdExecutor.executeScalar(dbCommand);
            // executeScalar gives null when no row matches and DBNull when the remark column is
            // NULL; in both cases the empty string stays.
            if (returnedValue != null && returnedValue != System.DBNull.Value) {
                ipccDataTable.WorksheetRemark = System.Convert.ToString(returnedValue);
            }
        }

        /// <summary>
        /// Replaces the fifth character with "2" and keeps the rest. For example, "3.C.4" becomes
        /// "3.C.2". The code needs at least five characters, because Substring throws on a shorter
        /// string, and a null code also throws.
        /// </summary>
        private string changeIpccCode(string original) {
            return original.Substring(0, 4) + "2" + original.Substring(5);
        }

        /// <summary>
        /// Doubles each single quote so the value fits inside a quoted SQL literal; for example,
        /// it's becomes it''s. Null becomes an empty string.
        /// </summary>
        private static string escapeSqlLiteral(string value) {
            return value == null ? string.Empty : value.Replace("'", "''");
        }
        #endregion

        #region feild total calculations

        /// <summary>
        /// Manure N from systems other than pasture/range/paddock, times the share not used for
        /// fuel, feed or construction, plus compost, sewage sludge and other amendments. Example:
        /// manure 1000 with fractions 0.1, 0.05 and 0.05 gives 1000 × 0.8 = 800, and adding 50 + 20
        /// + 10 gives 880. If the three fractions sum to more than 1, the manure term turns
        /// negative.
        /// </summary>
        public double GetTotalFON(int inventoryId, string countryCode) {
            // Uses a fresh provider with the inventory and country passed in, not the instance
            // field or the current country.
            var ws3Params = new Ws3AParametersProvider();
            var wsParams = ws3Params.GetParams(inventoryId, countryCode);

            double sumManagedManureApplied = GetManagedManureNforAllMMSExceptPRP(inventoryId, countryCode);
            double sumFractOfAvailableManureOnField = 1 - wsParams.FractionOfManureUsedForFuel -
                                                      wsParams.FractionOfManureUsedForFeed -
                                                      wsParams.FractionOfManureUsedForConstruction;

            double compostApplied = wsParams.CompostApplied;
            double sewageSludgeApplied = wsParams.SewageSludgeApplied;
            double otherOrganicAmendments = wsParams.OtherOrganicAmendments;

            return sumManagedManureApplied * sumFractOfAvailableManureOnField + compostApplied + sewageSludgeApplied +
                   otherOrganicAmendments;
        }

        /// <summary>
        /// The share of the total not applied to flooded rice. With a total of 880 and a rice
        /// fraction of 0.25, this returns 660 and GetFONRice returns 220, so the two always add up
        /// to GetTotalFON. The parameters are read here and again inside GetTotalFON.
        /// </summary>
        public double GetFONNonRice(int inventoryId, string countryCode) {
            var ws3Params = new Ws3AParametersProvider();
            var wsParams = ws3Params.GetParams(inventoryId, countryCode);

            return GetTotalFON(inventoryId, countryCode) * (1 - wsParams.FractionOfNAppliedToFloodedRice);
        }

        public double GetFONRice(int inventoryId, string countryCode) {
            var ws3Params = new Ws3AParametersProvider();
            var wsParams = ws3Params.GetParams(inventoryId, countryCode);

            return GetTotalFON(inventoryId, countryCode) * wsParams.FractionOfNAppliedToFloodedRice;
        }

        /// <summary>
        /// Each animal–MMS row adds (mass/1000 × excretion_rate × 365 × livestock_amount ×
        /// fract_manure) × (1 − fract_loss/100), plus livestock_amount × fract_manure ×
        /// n_bedding_ms, with every NULL column read as 0. Example: mass 500, rate 0.34, amount 10,
        /// fract_manure 0.5, loss 20 and bedding 7 give 310.25 × 0.8 + 35 = 283.2. fract_loss is
        /// treated as a percentage and fract_manure as a plain fraction. The inner joins drop
        /// animals that have no MMS row or no livestock match.
        /// </summary>
        public double GetManagedManureNforAllMMSExceptPRP(int inventoryId, string countryCode) {
            var sqlCommand = string.Empty;
            sqlCommand = string.Format(@"SELECT  SUM(
						(((IIF(ISNULL(l.mass), 0, l.mass) / 1000 )* 
						   IIF(ISNULL(l.excretion_rate), 0, l.excretion_rate) * 365)* 
						   IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
						   IIF(ISNULL(w_mms.fract_manure), 0, w_mms.fract_manure)) *
						(1-IIF(ISNULL(w_mms.fract_loss), 0, w_mms.fract_loss)/100) + 
						(IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
						 IIF(ISNULL(w_mms.fract_manure), 0, w_mms.fract_manure) *
						 IIF(ISNULL(w_mms.n_bedding_ms), 0, w_mms.n_bedding_ms))
						 )
				FROM ((((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id)
                         INNER JOIN livestock l ON l.id = w_a.livestock_id)
						 INNER JOIN worksheet_3A_mms w_mms ON w_a.record_id = w_mms.animal_id)
						 INNER JOIN custom_mms c_mms ON w_mms.custom_mms_id = c_mms.id) 
				WHERE w_r.inventory_id = {0}
				  AND w_r.country_code = '{1}'
				  AND c_mms.default_id <> {2}", inventoryId, escapeSqlLiteral(countryCode),
                (int) DefaultMMS.PastureRangePaddock);

            var dbCommand = CmdFactory.getDbCommand();
            dbCommand.CommandText = sqlCommand;

            object returnedValue = CmdExecutor.executeScalar(dbCommand);
            // SUM over no rows returns NULL, which arrives here as DBNull and is reported as 0.
            if (returnedValue != System.DBNull.Value && returnedValue != null) {
                return System.Convert.ToDouble(returnedValue);
            }
            //else
            return 0;
        }

        /// <summary>
        /// Uses the same per-row formula as GetManagedManureNforAllMMSExceptPRP, restricted to
        /// pasture/range/paddock systems and to livestock whose category is not cattle, buffalo,
        /// poultry or other. GetManagedManureNforPRP_CPP takes exactly those four categories, so
        /// the two methods split the PRP rows that have a category.
        /// </summary>
        public double GetManagedManureNforPRP_SO(int inventoryId, string countryCode) {
            var sqlCommand = string.Empty;

            sqlCommand = string.Format(@"SELECT  SUM(
						(((IIF(ISNULL(l.mass), 0, l.mass) / 1000 )* 
						   IIF(ISNULL(l.excretion_rate), 0, l.excretion_rate) * 365)* 
						   IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
						   IIF(ISNULL(w_mms.fract_manure), 0, w_mms.fract_manure)) *
						(1-IIF(ISNULL(w_mms.fract_loss), 0, w_mms.fract_loss)/100) + 
						(IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
						 IIF(ISNULL(w_mms.fract_manure), 0, w_mms.fract_manure) *
						 IIF(ISNULL(w_mms.n_bedding_ms), 0, w_mms.n_bedding_ms))
						 )
				FROM ((((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id)
						  INNER JOIN livestock l ON l.id = w_a.livestock_id)
						  INNER JOIN worksheet_3A_mms w_mms ON w_a.record_id = w_mms.animal_id)
						  INNER JOIN custom_mms c_mms ON w_mms.custom_mms_id = c_mms.id) 
				WHERE w_r.inventory_id = {0}
				  AND w_r.country_code = '{1}'
				  AND c_mms.default_id = {2}
				  AND l.livestock_category_id NOT IN ({3},{4},{5},{6})", inventoryId, escapeSqlLiteral(countryCode),
                (int) DefaultMMS.PastureRangePaddock,
                (int) LivestockCategory.Cattle, (int) LivestockCategory.Buffalos, (int) LivestockCategory.Poultry,
                (int) LivestockCategory.Other);

            var dbCommand = CmdFactory.getDbCommand();
            dbCommand.CommandText = sqlCommand;

            object returnedValue = CmdExecutor.executeScalar(dbCommand);
            // As in the other sums, no matching rows or a NULL result gives 0.
            if (returnedValue != System.DBNull.Value && returnedValue != null) {
                return System.Convert.ToDouble(returnedValue);
            }

            //else
            return 0;
        }

        /// <summary>
        /// The complement of GetManagedManureNforPRP_SO within pasture/range/paddock systems: only
        /// the cattle, buffalo, poultry and other categories are summed.
        /// </summary>
        public double GetManagedManureNforPRP_CPP(int inventoryId, string countryCode) {
            var sqlCommand = string.Empty;
            sqlCommand = string.Format(@"SELECT  SUM(
						(((IIF(ISNULL(l.mass), 0, l.mass) / 1000 )* 
						   IIF(ISNULL(l.excretion_rate), 0, l.excretion_rate) * 365)* 
						   IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
						   IIF(ISNULL(w_mms.fract_manure), 0, w_mms.fract_manure)) *
						(1-IIF(ISNULL(w_mms.fract_loss), 0, w_mms.fract_loss)/100) + 
						(IIF(ISNULL(w_a.livestock_amount), 0, w_a.livestock_amount) * 
						 IIF(ISNULL(w_mms.fract_manure), 0, w_mms.fract_manure) *
						 IIF(ISNULL(w_mms.n_bedding_ms), 0, w_mms.n_bedding_ms))
						 )
				FROM ((((worksheet_3A_regions w_r INNER JOIN worksheet_3A_animals w_a ON w_r.record_id = w_a.ws3A_region_id)
						  INNER JOIN livestock l ON l.id = w_a.livestock_id)
						  INNER JOIN worksheet_3A_mms w_mms ON w_a.record_id = w_mms.animal_id)
						  INNER JOIN custom_mms c_mms ON w_mms.custom_mms_id = c_mms.id) 
				WHERE w_r.inventory_id = {0}
				  AND w_r.country_code = '{1}'
				  AND c_mms.default_id = {2}
				  AND (l.livestock_category_id = {3} OR 
					   l.livestock_category_id = {4} OR
					   l.livestock_category_id = {5} OR
					   l.livestock_category_id = {6} )", inventoryId, escapeSqlLiteral(countryCode),
                (int) DefaultMMS.PastureRangePaddock,
                (int) LivestockCategory.Cattle, (int) LivestockCategory.Buffalos, (int) LivestockCategory.Poultry,
                (int) LivestockCategory.Other);

            var dbCommand = CmdFactory.getDbCommand();
            dbCommand.CommandText = sqlCommand;

            object returnedValue = CmdExecutor.executeScalar(dbCommand);
            // No matching rows gives 0 here as well.
            if (returnedValue != System.DBNull.Value && returnedValue != null) {
                return System.Convert.ToDouble(returnedValue);
            }

            //else
            return 0;
        }

        /// <summary>
        /// Read-only from outside the class; it is assigned only in the constructor.
        /// </summary>
        public Ws3AParametersProvider ParamsProvider {
            get { return paramsProvider; }
            private set { paramsProvider = value; }
        }
        #endregion

        #region EF methods

        #region database methods

        public override void InitializeEFTable(IpccEfTable efTable) {
            // Clears both rows and columns, the same way as the IPCC data table, since this
            // worksheet has no EF grid.
            efTable.Clear();
            efTable.Columns.Clear();
        }

        #endregion

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) {
        }

        #endregion

        #region Excel Related Methods

        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList,
            short gasId) {
            Emission emission = null;

            // emission is still null at this point, so the method returns a zero emission in Gg
            // for the requested gas, whatever year or codes are passed.
            return emission ?? new Emission(gasId, 0.0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
        }

        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear,
            string ipccCode) {
            return new System.Collections.Generic.List<Activity>();
        }

        #endregion

        #region Uncertainty worksheet methods

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase,
            short yearT) {
        }

        #endregion

        #region public XML file methods

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
        }

        public void ExportCalculationParams2Xml(XmlElement xmlRootElement) {
            // Writes the provider's calculation parameters under the given XML root element;
            // ImportCalculationParamsFromXml reads them back.
            paramsProvider.ExportCalculationParams2Xml(xmlRootElement);
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, System.Collections.ArrayList ipccList,
            System.Action<string> handleIpccCode) {
        }

        public void ImportCalculationParamsFromXml(XmlReader xmlRecord) {
            // Parameter rows for the current inventory are cleared before importing, so an import
            // replaces them instead of adding to them. Reversing these two calls would wipe the
            // rows that were just imported.
            paramsProvider.ClearCalculationParamsDatabaseTable(ShrItems.CurrentInventory.InventoryId);
            paramsProvider.ImportCalculationParamsFromXml(xmlRecord);
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
        }

        #endregion

        #endregion
    }
}
