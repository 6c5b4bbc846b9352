/*
 * Builds a yearly results table by merging the tables of five other worksheets (SCA, PA, V3, V4,
 * V5) and serves one of its columns as a CO2 emission. FillWorksheetData builds and fills each
 * source table, keys it by year, reads one value per year, multiplies it by 1000, and writes six
 * derived columns scaled by 44/12. The result is kept as a cached copy in internalDataTable.
 * ComputeEmissions builds the cache on first use and returns the column chosen by the parameters'
 * Approach. Any Country change, inventory copy or country initialisation, or a call to
 * ResetInternalDataTable clears the cache, so the next call rebuilds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX {
    internal class ws3D1_Results : AWorksheetExt {
        #region Properties
        /// <summary>
        /// Cached, year-keyed copy of the results; null means it must be rebuilt before
        /// ComputeEmissions can look up a year.
        /// </summary>
        private IpccDataTable internalDataTable { get; set; }
        #endregion

        #region Constructor
        public ws3D1_Results(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) {
            internalDataTable = null;
            // Subscribed once here so a Country change drops the cache, since results depend on
            // country-specific parameters.
            ShrItems.PropertyChanged += ShrItems_PropertyChanged;
        }
        #endregion

        #region ShrItems_PropertyChanged
        void ShrItems_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (e.PropertyName == "Country") {
                // Force reload of data
                internalDataTable = null;
            }
        }
        #endregion

        #region PublicMethods
        /// <summary>
        /// Clears the cache on the instance WSManager returns for this worksheet name, for callers
        /// that hold no reference to it.
        /// </summary>
        public static void ResetInternalDataTable() {
            ws3D1_Results ws_3D1_results = WSManager.CreateWSByName("worksheet_3D1_results") as ws3D1_Results;
            if (ws_3D1_results != null) {
                ws_3D1_results.internalDataTable = null;
            }
        }
        #endregion

        #region InitializeInventoryWorksheetData
        /// <summary>
        /// No per-inventory data are stored here; every value is derived from the other worksheets'
        /// tables.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) {
        }
        #endregion

        #region InitializeInventoryUncertaintyActivityData
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {            
        }
        #endregion

        #region InitializeInventoryUncertaintyEFData
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {            
        }
        #endregion

        #region CopyInventoryWorksheetActivityAndEmissionData
        /// <summary>
        /// Copying inventory data can change the source worksheets, so the cache is dropped and
        /// rebuilt on the next ComputeEmissions call.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
            internalDataTable = null;
        }
        #endregion

        #region InitializeInventoryWorksheetData with countryParams
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country) {
            internalDataTable = null;
        }
        #endregion

        #region InitializeIpccDataTable
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            
            DataColumn col = null;

            // Read-only still allows the value to be set on a detached row from NewRow; it only
            // blocks changes once the row is in the table.
            col = new DataColumn("year", System.Type.GetType("System.Int16"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("app_sc", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("app_af", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("app_prod", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("app_sd_h", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("app_sd_r", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("app_sd_total", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
        }
        #endregion

        #region FillWorksheetData
        /// <summary>
        /// Building rows needs HWP parameters, so the overload below is the one that fills this
        /// table.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable) {
            
        }

        /// <summary>
        /// Clears the target and stops early, leaving it empty, if any of the five source
        /// worksheets cannot be obtained. Otherwise it writes one row per year from YearBaseKP to
        /// YearEnd inclusive.
        /// </summary>
        public void FillWorksheetData(IpccDataTable ipccDataTable, HWPParameters hwpParams) {
            ipccDataTable.Clear();

            // 3D1 SCA
            ws3D1_SCA worksheet3D1_SCA = WSManager.CreateWSByName("worksheet_3D1_sca") as ws3D1_SCA;
            if (worksheet3D1_SCA == null) {
                return;
            }

            // 3D1 PA
            ws3D1_PA worksheet3D1_PA = WSManager.CreateWSByName("worksheet_3D1_pa") as ws3D1_PA;
            if (worksheet3D1_PA == null) {
                return;
            }

            // 3D1 V3, V4, V5
            ws3D1_V3 worksheet3D1_V3 = WSManager.CreateWSByName("worksheet_3D1_v3") as ws3D1_V3;
            if (worksheet3D1_V3 == null) {
                return;
            }

            ws3D1_V4 worksheet3D1_V4 = WSManager.CreateWSByName("worksheet_3D1_v4") as ws3D1_V4;
            if (worksheet3D1_V4 == null) {
                return;
            }

            ws3D1_V5 worksheet3D1_V5 = WSManager.CreateWSByName("worksheet_3D1_v5") as ws3D1_V5;
            if (worksheet3D1_V5 == null) {
                return;
            }

            // do SCA, PA ///////////////////////////////////////
            IpccDataTable dtSCA = new IpccDataTable(worksheet3D1_SCA.WorksheetName);
            worksheet3D1_SCA.InitializeIpccDataTable(dtSCA);
            worksheet3D1_SCA.FillWorksheetData(dtSCA, hwpParams);
            // The key is set after filling so Rows.Find works below; setting it fails if the
            // filled table holds duplicate years.
            dtSCA.PrimaryKey = new DataColumn[] { dtSCA.Columns["year"] };


            IpccDataTable dtPA = new IpccDataTable(worksheet3D1_PA.WorksheetName);
            worksheet3D1_PA.InitializeIpccDataTable(dtPA);
            worksheet3D1_PA.FillWorksheetData(dtPA, hwpParams);
            dtPA.PrimaryKey = new DataColumn[] { dtPA.Columns["year"] };

            // do V3 //////////////////////////////////////
            IpccDataTable dtV3 = new IpccDataTable(worksheet3D1_V3.WorksheetName);
            worksheet3D1_V3.InitializeIpccDataTable(dtV3);
            worksheet3D1_V3.FillWorksheetData(dtV3, hwpParams);
            // V3, V4 and V5 key their rows by hwp_year, but they are searched with the same loop
            // year as SCA and PA.
            dtV3.PrimaryKey = new DataColumn[] { dtV3.Columns["hwp_year"] };

            // do V4 //////////////////////////////////////
            IpccDataTable dtV4 = new IpccDataTable(worksheet3D1_V4.WorksheetName);
            worksheet3D1_V4.InitializeIpccDataTable(dtV4);
            worksheet3D1_V4.FillWorksheetData(dtV4, hwpParams);
            dtV4.PrimaryKey = new DataColumn[] { dtV4.Columns["hwp_year"] };

            // do V5 //////////////////////////////////////
            IpccDataTable dtV5 = new IpccDataTable(worksheet3D1_V5.WorksheetName);
            worksheet3D1_V5.InitializeIpccDataTable(dtV5);
            worksheet3D1_V5.FillWorksheetData(dtV5, hwpParams);
            dtV5.PrimaryKey = new DataColumn[] { dtV5.Columns["hwp_year"] };

            // If YearBaseKP is after YearEnd, no rows are added.
            for (short year = ShrItems.YearBaseKP; year <= ShrItems.YearEnd; year++) {
                DataRow newRow = ipccDataTable.NewRow();
                newRow["year"] = year;

                // A year missing from any source table leaves that source's value at 0 rather than
                // skipping the row.
                DataRow sca_datarow = dtSCA.Rows.Find(year);
                DataRow pa_datarow = dtPA.Rows.Find(year);
                DataRow v3_datarow = dtV3.Rows.Find(year);
                DataRow v4_datarow = dtV4.Rows.Find(year);
                DataRow v5_datarow = dtV5.Rows.Find(year);

                double rw_sc = 0;
                if (sca_datarow != null) {
                    // Source values are multiplied by 1000, and any value that cannot be converted
                    // becomes 0.
                    rw_sc = Utilities.Convert2DoubleOrDefault(sca_datarow["stock_change"], 0) * 1000;
                }

                double pa_sc = 0;
                if (pa_datarow != null) {
                    pa_sc = Utilities.Convert2DoubleOrDefault(pa_datarow["stock_change"], 0) * 1000;
                }

                double import_total = 0;
                if (v3_datarow != null) {
                    import_total = Utilities.Convert2DoubleOrDefault(v3_datarow["total"], 0) * 1000;
                }

                double export_total = 0;
                if (v4_datarow != null) {
                    export_total = Utilities.Convert2DoubleOrDefault(v4_datarow["total"], 0) * 1000;
                }

                double rw_flow = 0;
                if (v5_datarow != null) {
                    rw_flow = Utilities.Convert2DoubleOrDefault(v5_datarow["rw_flow"], 0) * 1000;
                }


                // s_dom_total = rw_flow + import - export - rw_sc, and s_dom_res = rw_flow -
                // pa_sc; both feed the columns below.
                double s_dom_total = (rw_flow + import_total - export_total - rw_sc);
                double s_dom_res = (rw_flow - pa_sc);


                // Example: a stock_change of 2 gives rw_sc = 2000, so app_sc = -44/12 * 2000 ≈
                // -7333.33.
                newRow["app_sc"] = (-44d / 12) * rw_sc;
                // rw_flow - s_dom_total reduces to export - import + rw_sc. For example, export
                // 3000, import 1000 and rw_sc 2000 give -44/12 * 4000 ≈ -14666.67.
                newRow["app_af"] = (-44d / 12) * (rw_flow - s_dom_total);
                newRow["app_prod"] = (-44d / 12) * pa_sc;
                newRow["app_sd_h"] = (-44d / 12) * rw_flow;
                newRow["app_sd_r"] = (44d / 12) * s_dom_res;
                // This is app_sd_h + app_sd_r. Algebraically it equals -44/12 * pa_sc, the
                // app_prod value, apart from rounding.
                newRow["app_sd_total"] = (-44d / 12) * rw_flow + (44d / 12) * s_dom_res;

                ipccDataTable.Rows.Add(newRow);
            }

            FillWorksheetRemark(ipccDataTable);
            // Marks the generated rows as Unchanged, so the table holds no pending edits.
            ipccDataTable.AcceptChanges();

            // When called from ComputeEmissions, the target already is the cache, so no copy is
            // made. Any other caller's table is copied and keyed so later lookups reuse it.
            if (ipccDataTable != internalDataTable) {
                this.internalDataTable = (IpccDataTable)ipccDataTable.Copy();
                internalDataTable.PrimaryKey = new DataColumn[] { internalDataTable.Columns["year"] };
            }
        }
        #endregion

        #region AddRow
        protected override void AddRow(DataRow row) {
            
        }
        #endregion

        #region ModifyRow
        protected override void ModifyRow(DataRow row) {
            
        }
        #endregion

        #region DeleteRow
        protected override void DeleteRow(DataRow row) {
            
        }
        #endregion

        #region Wizard
        public override void InitializeEFTable(IpccEfTable efTable) {

        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) {

        }
        #endregion

        #region ComputeEmissions
        /// <summary>
        /// Only CO2 gets a value; any other gas returns 0 Gg.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
            if (gasId != GasId.CO2) {
                return new Emission(gasId, 0, "Gg");
            }

            // Parameters are fetched for the current country on every call, so Approach always
            // reflects the current settings even when the cached table is reused.
            HWPParameterProvider param_provider = new HWPParameterProvider();
            HWPParameters hwpParams = param_provider.GetHWPParameters(ShrItems.Country.Code);

            // Builds the cache through the same FillWorksheetData path. If a source worksheet is
            // missing, the cache stays empty, and every year yields 0.
            if (internalDataTable == null) {
                internalDataTable = new IpccDataTable();
                this.InitializeIpccDataTable(internalDataTable);
                this.FillWorksheetData(internalDataTable, hwpParams);
                internalDataTable.PrimaryKey = new DataColumn[] { internalDataTable.Columns["year"] };
            }

            // Inventory years outside YearBaseKP..YearEnd have no row and return 0 Gg.
            DataRow row = internalDataTable.Rows.Find(inventoryYear);
            if (row == null) {
                return new Emission(gasId, 0, "Gg");
            }

            // Approach 1 maps to app_sc, 2 to app_af, 3 to app_prod and 4 to app_sd_total. Any
            // other value returns 0. app_sd_h and app_sd_r are only parts of the approach 4 total.
            switch (hwpParams.Approach) {
                case 1:
                    return new Emission(gasId, Utilities.Convert2DoubleOrDefault(row["app_sc"], 0), "Gg");
                case 2:
                    return new Emission(gasId, Utilities.Convert2DoubleOrDefault(row["app_af"], 0), "Gg");
                case 3:
                    return new Emission(gasId, Utilities.Convert2DoubleOrDefault(row["app_prod"], 0), "Gg");
                case 4:
                    return new Emission(gasId, Utilities.Convert2DoubleOrDefault(row["app_sd_total"], 0), "Gg");
                default:
                    return new Emission(gasId, 0, "Gg");
            }
        }
        #endregion

        #region GetActivityList
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode) {
            return null;
        }
        #endregion

        #region XML
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
            
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {            
        }
        #endregion

        #region ClearDatabaseTables
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
        }
        #endregion

        #region AddEmission
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
            // Adds this worksheet's value in Gg to the running em_co2 total. The cast requires
            // em_co2 to already hold a double, not DBNull.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1).ToGg().Value;
        }
        #endregion

        #region FillUncertaintyAnalysisDataTable
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {
            
        }
        #endregion
    }
}
