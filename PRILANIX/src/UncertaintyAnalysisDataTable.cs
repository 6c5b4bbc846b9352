/*
 * Builds a table of IPCC-category rows for greenhouse-gas uncertainty analysis, then computes
 * per-row and national uncertainty figures from them. Initialize defines the visible and hidden
 * columns. FillData clears the rows and appends a "header" row for each section, followed by that
 * section's category rows. Category rows are written either by a worksheet object's own fill
 * method or by uncertaintyAnalyze4IpccCategory, which queries the database for gases and
 * worksheets and sums emissions for the base year and year t. Once every row exists, FillData
 * fetches uncertainty limits per row, fills any zero uncertainty, and sets the derived columns
 * plus UncertaintyTotal and UncertaintyTrend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data;

namespace PRILANIX
{
    /// <summary>
    /// The table is both the store and the result: worksheets and the analysis methods write rows
    /// into this instance, and the two national figures end up in UncertaintyTotal and
    /// UncertaintyTrend.
    /// </summary>
    public class UncertaintyAnalysisDataTable:DataTable
    {
        /// <summary>
        /// Shared settings singleton; only its GwpType is read here, to skip gases that have no GWP
        /// value.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Used in the uncertainty pass to turn a row's gas_id into the Gas passed for
        /// emission-factor limits; the per-category method resolves gases through Managers.MngGas
        /// instead.
        /// </summary>
        public ICodeListManager<Gas, short> MngGas { get; set; }

        /// <summary>
        /// Caches the shared-items singleton and builds the columns at once, so a new instance has
        /// its full schema but no rows until FillData runs.
        /// </summary>
        public UncertaintyAnalysisDataTable(  ICodeListManager<Gas, short> mngGas)
        {
            ShrItems = SharedItems.Instance;
            MngGas = mngGas;
            Initialize();
        }


        /// <summary>
        /// Null until assigned, and FillData and uncertaintyAnalyze4IpccCategory read BaseYear.Year
        /// without a check, so it must be set before filling.
        /// </summary>
        private Inventory baseYear = null;
        /// <summary>
        /// Base Year để lấy dữ liệu các hoạt động
        /// </summary>
        public Inventory BaseYear
        {
            get { return baseYear; }
            set { baseYear = value; }
        }

        /// <summary>
        /// Null until assigned; FillData reads both YearT.Year and YearT.InventoryId, the latter
        /// scoping every uncertainty-limit lookup to year t's inventory.
        /// </summary>
        private Inventory yearT = null;
        /// <summary>
        /// Year t để lấy dữ liệu các hoạt động
        /// </summary>
        public Inventory YearT
        {
            get { return yearT; }
            set { yearT = value; }
        }

        #region COMMON VARIABLES

        /// <summary>
        /// Square root of the summed cont_variance column; written only by FillData, and left at
        /// its previous value when that sum is NaN.
        /// </summary>
        private double uTotal;
        public double UncertaintyTotal
        {
            get { return uTotal; }
            set { uTotal = value; }
        }

        /// <summary>
        /// Square root of the summed u_trend_total column, under the same NaN rule as uTotal.
        /// </summary>
        private double uTrend;
        public double UncertaintyTrend
        {
            get { return uTrend; }
            set { uTrend = value; }
        }

        #endregion

        /// <summary>
        /// Rebuilds the schema from scratch: rows are emptied first, then every column is dropped
        /// and re-added in display order, so calling this on a filled table discards all data.
        /// Numeric columns default to 0, so rows made by NewRow start at zero rather than DBNull;
        /// gas, ipcc_code and worksheet have no default and stay DBNull until set.
        /// </summary>
        public void Initialize()
        {
            this.Clear();
            this.Columns.Clear();
            DataColumn col = null;
            // Type.GetType with a full system type name yields the same runtime type as
            // typeof(int); every other column is created the same way.
            col = new DataColumn("record_id", Type.GetType("System.Int32"));
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("category", Type.GetType("System.String"));
            col.Caption = "IPCC Category";
            col.DefaultValue = "";
            Columns.Add(col);
            col = new DataColumn("gas", Type.GetType("System.String"));
            col.Caption = "Gas";
            Columns.Add(col);
            col = new DataColumn("em_base_year", Type.GetType("System.Double"));
            // Captions use "\n\r" pairs to spread the header text over several lines.
            col.Caption = "Base Year\n\remissions\n\ror removals\n\r(Gg CO2 equivalent)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("em_year_t", Type.GetType("System.Double"));
            col.Caption = "Year t\n\remissions or\n\rremovals\n\r(Gg CO2 equivalent)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("adu", Type.GetType("System.Double"));
            col.Caption = "Activity\n\rData\n\rUncertainty\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("efu", Type.GetType("System.Double"));
            col.Caption = "Emission\n\rFactor\n\rUncertainty\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("u_combined", Type.GetType("System.Double"));
            col.Caption = "Combined\n\rUncertainty\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            // Holds (u_combined × year-t emission)² / (total year-t emission)²; the
            // post-processing pass fills it.
            col = new DataColumn("cont_variance", Type.GetType("System.Double"));
            col.Caption = "Contribution\n\rto Variance\n\rby Category\n\rin Year t";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("type_a_sensitivity", Type.GetType("System.Double"));
            col.Caption = "Type A\n\rsensitivity\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("type_b_sensitivity", Type.GetType("System.Double"));
            col.Caption = "Type B\n\rsensitivity\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("u_trend_ef", Type.GetType("System.Double"));
            col.Caption = "Uncertainty in trend\n\rin national emissions\n\rintroduced by\n\remission factor\n\runcertainty\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("u_trend_ad", Type.GetType("System.Double"));
            col.Caption = "Uncertainty in trend\n\rin national emissions\n\rintroduced by activity\n\rdata uncertainty\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);
            // Holds u_trend_ef² + u_trend_ad², not its square root; the root is taken only once,
            // over the column total, into UncertaintyTrend.
            col = new DataColumn("u_trend_total", Type.GetType("System.Double"));
            col.Caption = "Uncertainty\n\rintroduced into\n\rthe trend in total\n\rnational\n\remissions\n\r(%)";
            col.DefaultValue = 0;
            Columns.Add(col);

            // Cac cot an
            col = new DataColumn("ipcc_code", Type.GetType("System.String"));
            // Read back in the uncertainty pass to resolve the row's IPCC category for limit
            // lookups.
            Columns.Add(col);
            col = new DataColumn("fuel_type_id", Type.GetType("System.Int16"));
            col.DefaultValue = 0;
            Columns.Add(col);
            col = new DataColumn("gas_id", Type.GetType("System.Int16"));
            col.DefaultValue = 0;
            Columns.Add(col);
            // Holds either the literal "header" for section title rows or the worksheet name later
            // used to fetch the row's uncertainty limits; the totals skip rows marked "header".
            col = new DataColumn("worksheet", Type.GetType("System.String"));
            Columns.Add(col);
            // Defaults to an empty string; nothing in this class reads it.
            col = new DataColumn("ipcc_ef_source", Type.GetType("System.String"));
            col.DefaultValue = "";
            Columns.Add(col);
        }

        /// <summary>
        /// Phân tích uncertainty và nạp vào table--Không được sửa bất kỳ thuật toán gì
        /// </summary>
        public void FillData()
        {
            // FillData works in three stages over the same Rows collection: append section header
            // and category rows in display order, fill missing activity-data and emission-factor
            // uncertainties for each row, then compute the derived columns and the two totals.
            // BaseYear and YearT must be set beforehand.
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;
            DataRow resRow = null;
            IWorksheet WS = null;

            // Only the rows are cleared and the schema from Initialize is kept, so a repeated call
            // rebuilds the result instead of appending to it.
            Rows.Clear();
            // Thứ tự phải giống form dữ liệu thì trên lưới mới hiện theo thứ tự giống trên form dữ liệu
            try
            {
                // A section header row carries only a category title and worksheet = "header";
                // every other column keeps its default, and the totals exclude these rows later.
                resRow = NewRow(); resRow["category"] = "1.A - Fuel Combustion Activities"; resRow["worksheet"] = "header";  Rows.Add(resRow);
                // Some sections are filled by the worksheet itself:
                // FillUncertaintyAnalysisDataTable receives this table and both years and adds its
                // rows directly. A null worksheet simply contributes no rows.
                WS = WSManager.CreateWSByName("worksheet_1A");
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);                
                // Declared here but assigned fresh for each row in the uncertainty loop further
                // down.
                AdLimits adLimits; EfLimits efLimits;
                ArrayList ipccCodes = new ArrayList();
                // Each call passes a one-element list; uncertaintyAnalyze4IpccCategory adds at
                // most one row per gas for that code and tags it with the worksheet name given as
                // the second argument.
                ipccCodes.Add("1.A.3.b.vi");
                uncertaintyAnalyze4IpccCategory(ipccCodes, "worksheet_1A3bvi");

                resRow = NewRow(); resRow["category"] = "1.B.1 - Fugitive Emissions from Fuels - Solid Fuels"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes1 = new ArrayList();
                ipccCodes1.Add("1.B.1.a.i.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes1, "worksheet_1B1_1");
                ArrayList ipccCodes2 = new ArrayList();
                ipccCodes2.Add("1.B.1.a.i.2");
                // Several codes share one worksheet name. That name only sets the row's worksheet
                // column; the worksheets used to compute emissions come from the database query
                // inside the called method.
                uncertaintyAnalyze4IpccCategory(ipccCodes2, "worksheet_1B1_1");
                ArrayList ipccCodes3 = new ArrayList();
                ipccCodes3.Add("1.B.1.a.i.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes3, "worksheet_1B1_3");
                ArrayList ipccCodes4 = new ArrayList();
                ipccCodes4.Add("1.B.1.a.i.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes4, "worksheet_1B1_2");
                ArrayList ipccCodes5 = new ArrayList();
                ipccCodes5.Add("1.B.1.a.ii.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes5, "worksheet_1B1_1");
                ArrayList ipccCodes6 = new ArrayList();
                ipccCodes6.Add("1.B.1.a.ii.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes6, "worksheet_1B1_1");
                ArrayList ipccCodes7 = new ArrayList();
                ipccCodes7.Add("1.B.1.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes7, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "1.B.2 - Fugitive Emissions from Fuels - Oil and Natural Gas"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                WS = WSManager.CreateWSByName("worksheet_1B2");
                // The 1.B.2 category rows come from this worksheet's own fill method, placed
                // between the 1.B.1 rows and the 1.B.3 row.
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);
                ArrayList ipccCodes8 = new ArrayList();
                ipccCodes8.Add("1.B.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes8, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "1.C - CO2 Transport Injection and Storage"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                WS = WSManager.CreateWSByName("worksheet_1C");
                // The 1.C section is filled only by its worksheet's fill method; no per-category
                // call follows it.
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);

                resRow = NewRow(); resRow["category"] = "2.A - Mineral Industry"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes9 = new ArrayList();
                ipccCodes9.Add("2.A.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes9, "worksheet_2A1");
                ArrayList ipccCodes10 = new ArrayList();
                ipccCodes10.Add("2.A.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes10, "worksheet_2A2");
                ArrayList ipccCodes11 = new ArrayList();
                ipccCodes11.Add("2.A.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes11, "worksheet_2A3");
                ArrayList ipccCodes12 = new ArrayList();
                ipccCodes12.Add("2.A.4.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes12, "worksheet_2A4");
                ArrayList ipccCodes13 = new ArrayList();
                ipccCodes13.Add("2.A.4.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes13, "worksheet_2A4");
                ArrayList ipccCodes14 = new ArrayList();
                ipccCodes14.Add("2.A.4.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes14, "worksheet_2A4");
                ArrayList ipccCodes15 = new ArrayList();
                ipccCodes15.Add("2.A.4.d");
                uncertaintyAnalyze4IpccCategory(ipccCodes15, "worksheet_2A4");
                ArrayList ipccCodes16 = new ArrayList();
                ipccCodes16.Add("2.A.5");
                uncertaintyAnalyze4IpccCategory(ipccCodes16, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "2.B - Chemical Industry"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes17 = new ArrayList();
                ipccCodes17.Add("2.B.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes17, "worksheet_2B1");
                ArrayList ipccCodes18 = new ArrayList();
                ipccCodes18.Add("2.B.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes18, "worksheet_2B2");
                ArrayList ipccCodes19 = new ArrayList();
                ipccCodes19.Add("2.B.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes19, "worksheet_2B3");
                ArrayList ipccCodes20 = new ArrayList();
                ipccCodes20.Add("2.B.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes20, "worksheet_2B4");
                ArrayList ipccCodes21 = new ArrayList();
                ipccCodes21.Add("2.B.5");
                uncertaintyAnalyze4IpccCategory(ipccCodes21, "worksheet_2B5a");
                ArrayList ipccCodes22 = new ArrayList();
                ipccCodes22.Add("2.B.6");
                uncertaintyAnalyze4IpccCategory(ipccCodes22, "worksheet_2B6");
                ArrayList ipccCodes23 = new ArrayList();
                ipccCodes23.Add("2.B.7");
                uncertaintyAnalyze4IpccCategory(ipccCodes23, "worksheet_2B7");
                ArrayList ipccCodes24 = new ArrayList();
                ipccCodes24.Add("2.B.8.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes24, "worksheet_2B8a");
                ArrayList ipccCodes25 = new ArrayList();
                ipccCodes25.Add("2.B.8.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes25, "worksheet_2B8b");
                ArrayList ipccCodes26 = new ArrayList();
                ipccCodes26.Add("2.B.8.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes26, "worksheet_2B8c");
                ArrayList ipccCodes27 = new ArrayList();
                ipccCodes27.Add("2.B.8.d");
                uncertaintyAnalyze4IpccCategory(ipccCodes27, "worksheet_2B8d");
                ArrayList ipccCodes28 = new ArrayList();
                ipccCodes28.Add("2.B.8.e");
                uncertaintyAnalyze4IpccCategory(ipccCodes28, "worksheet_2B8e");
                WS = WSManager.CreateWSByName("worksheet_2B8f");
                ArrayList ipccCodesx29 = new ArrayList();
                ipccCodesx29.Add("2.B.8.f");
                uncertaintyAnalyze4IpccCategory(ipccCodesx29, "worksheet_2B8f");
                ArrayList ipccCodes30 = new ArrayList();
                ipccCodes30.Add("2.B.9.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes30, "worksheet_2B9ab");
                ArrayList ipccCodes31 = new ArrayList();
                ipccCodes31.Add("2.B.9.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes31, "worksheet_2B9ab");
                ArrayList ipccCodes32 = new ArrayList();
                ipccCodes32.Add("2.B.10");
                uncertaintyAnalyze4IpccCategory(ipccCodes32, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "2.C - Metal Industry"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes33 = new ArrayList();
                ipccCodes33.Add("2.C.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes33, "worksheet_2C");
                ArrayList ipccCodes34 = new ArrayList();
                ipccCodes34.Add("2.C.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes34, "worksheet_2C");
                ArrayList ipccCodes35 = new ArrayList();
                ipccCodes35.Add("2.C.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes35, "worksheet_2C");
                ArrayList ipccCodes36 = new ArrayList();
                ipccCodes36.Add("2.C.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes36, "worksheet_2C");
                ArrayList ipccCodes37 = new ArrayList();
                ipccCodes37.Add("2.C.5");
                uncertaintyAnalyze4IpccCategory(ipccCodes37, "worksheet_2C");
                ArrayList ipccCodes38 = new ArrayList();
                ipccCodes38.Add("2.C.6");
                uncertaintyAnalyze4IpccCategory(ipccCodes38, "worksheet_2C");
                ArrayList ipccCodes39 = new ArrayList();
                ipccCodes39.Add("2.C.7");
                uncertaintyAnalyze4IpccCategory(ipccCodes39, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "2.D - Non-Energy Products from Fuels and Solvent Use"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes40 = new ArrayList();
                ipccCodes40.Add("2.D.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes40, "worksheet_2D");
                ArrayList ipccCodes41 = new ArrayList();
                ipccCodes41.Add("2.D.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes41, "worksheet_2D");
                ArrayList ipccCodes42 = new ArrayList();
                ipccCodes42.Add("2.D.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes42, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "2.E - Electronics Industry"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes43 = new ArrayList();
                ipccCodes43.Add("2.E.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes43, "worksheet_2E");
                ArrayList ipccCodes44 = new ArrayList();
                ipccCodes44.Add("2.E.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes44, "worksheet_2E");
                ArrayList ipccCodes45 = new ArrayList();
                ipccCodes45.Add("2.E.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes45, "worksheet_2E");
                ArrayList ipccCodes46 = new ArrayList();
                ipccCodes46.Add("2.E.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes46, "worksheet_2E");
                ArrayList ipccCodes47 = new ArrayList();
                ipccCodes47.Add("2.E.5");
                uncertaintyAnalyze4IpccCategory(ipccCodes47, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "2.F - Product Uses as Substitutes for Ozone Depleting Substances"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                // IPCC 2.F.1, 2.F.2, 2.F.3, 2.F.4, 2.F.5, 2.F.6
                WS = WSManager.CreateWSByName("worksheet_2F1");
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);
                WS = WSManager.CreateWSByName("worksheet_2F2");
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);
                WS = WSManager.CreateWSByName("worksheet_2F3");
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);
                // 2.F.4 to 2.F.6 go through the per-category analysis under one shared worksheet
                // name, whereas 2.F.1 to 2.F.3 were added by their worksheets' fill methods just
                // above.
                ArrayList ipccCodes48 = new ArrayList();
                ipccCodes48.Add("2.F.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes48, "worksheet_2F456");
                ArrayList ipccCodes49 = new ArrayList();
                ipccCodes49.Add("2.F.5");
                uncertaintyAnalyze4IpccCategory(ipccCodes49, "worksheet_2F456");
                ArrayList ipccCodes50 = new ArrayList();
                ipccCodes50.Add("2.F.6");
                uncertaintyAnalyze4IpccCategory(ipccCodes50, "worksheet_2F456");
                resRow = NewRow(); resRow["category"] = "2.G - Electrical Equipment"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes51 = new ArrayList();
                ipccCodes51.Add("2.G.1.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes51, "worksheet_2G1");
                ArrayList ipccCodes52 = new ArrayList();
                ipccCodes52.Add("2.G.1.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes52, "worksheet_2G1");
                ArrayList ipccCodes53 = new ArrayList();
                ipccCodes53.Add("2.G.1.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes53, "worksheet_2G1");
                ArrayList ipccCodes54 = new ArrayList();
                ipccCodes54.Add("2.G.2.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes54, "worksheet_2G2a");
                ArrayList ipccCodes55 = new ArrayList();
                ipccCodes55.Add("2.G.2.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes55, "worksheet_2G2b");
                ArrayList ipccCodes56 = new ArrayList();
                ipccCodes56.Add("2.G.2.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes56, "worksheet_2G2c1");
                ArrayList ipccCodes57 = new ArrayList();
                ipccCodes57.Add("2.G.3.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes57, "worksheet_2G3");
                ArrayList ipccCodes58 = new ArrayList();
                ipccCodes58.Add("2.G.3.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes58, "worksheet_2G3");
                ArrayList ipccCodes59 = new ArrayList();
                ipccCodes59.Add("2.G.3.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes59, "worksheet_2G3");
                ArrayList ipccCodes60 = new ArrayList();
                ipccCodes60.Add("2.G.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes60, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "2.H - Other"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes61 = new ArrayList();
                ipccCodes61.Add("2.H.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes61, "worksheet_other");
                ArrayList ipccCodes62 = new ArrayList();
                ipccCodes62.Add("2.H.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes62, "worksheet_other");
                ArrayList ipccCodes63 = new ArrayList();
                ipccCodes63.Add("2.H.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes63, "worksheet_other");

                resRow = NewRow(); resRow["category"] = "3.A - Livestock"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                // IPCC 3.A.1, 3.A.2
                WS = WSManager.CreateWSByName("worksheet_3A1");
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);
                WS = WSManager.CreateWSByName("worksheet_3A2"); // Nạp uncertainties dữ liệu hoạt động
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);
                WS = WSManager.CreateWSByName("worksheet_3A2_CH4"); // Nạp uncertainties EF
                if (WS != null) WS.FillUncertaintyAnalysisDataTable(this, BaseYear.Year, YearT.Year);

                resRow = NewRow(); resRow["category"] = "3.B - Land"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes64 = new ArrayList();
                ipccCodes64.Add("3.B.1.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes64, "worksheet_3B1_1");
                ArrayList ipccCodes65 = new ArrayList();
                ipccCodes65.Add("3.B.1.b.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes65, "worksheet_3B1_1");
                ArrayList ipccCodes66 = new ArrayList();
                ipccCodes66.Add("3.B.1.b.ii");
                uncertaintyAnalyze4IpccCategory(ipccCodes66, "worksheet_3B1_1");
                ArrayList ipccCodes67 = new ArrayList();
                ipccCodes67.Add("3.B.1.b.iii");
                uncertaintyAnalyze4IpccCategory(ipccCodes67, "worksheet_3B1_1");
                ArrayList ipccCodes68 = new ArrayList();
                ipccCodes68.Add("3.B.1.b.iv");
                uncertaintyAnalyze4IpccCategory(ipccCodes68, "worksheet_3B1_1");
                ArrayList ipccCodes69 = new ArrayList();
                ipccCodes69.Add("3.B.1.b.v");
                uncertaintyAnalyze4IpccCategory(ipccCodes69, "worksheet_3B1_1");
                ArrayList ipccCodes70 = new ArrayList();
                ipccCodes70.Add("3.B.2.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes70, "worksheet_3B2_1");
                ArrayList ipccCodes71 = new ArrayList();
                ipccCodes71.Add("3.B.2.b.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes71, "worksheet_3B2_1");
                ArrayList ipccCodes72 = new ArrayList();
                ipccCodes72.Add("3.B.2.b.ii");
                uncertaintyAnalyze4IpccCategory(ipccCodes72, "worksheet_3B2_1");
                ArrayList ipccCodes73 = new ArrayList();
                ipccCodes73.Add("3.B.2.b.iii");
                uncertaintyAnalyze4IpccCategory(ipccCodes73, "worksheet_3B2_1");
                ArrayList ipccCodes74 = new ArrayList();
                ipccCodes74.Add("3.B.2.b.iv");
                uncertaintyAnalyze4IpccCategory(ipccCodes74, "worksheet_3B2_1");
                ArrayList ipccCodes75 = new ArrayList();
                ipccCodes75.Add("3.B.2.b.v");
                uncertaintyAnalyze4IpccCategory(ipccCodes75, "worksheet_3B2_1");
                ArrayList ipccCodes76 = new ArrayList();
                ipccCodes76.Add("3.B.3.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes76, "worksheet_3B3_1");
                ArrayList ipccCodes77 = new ArrayList();
                ipccCodes77.Add("3.B.3.b.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes77, "worksheet_3B3_1");
                ArrayList ipccCodes78 = new ArrayList();
                ipccCodes78.Add("3.B.3.b.ii");
                uncertaintyAnalyze4IpccCategory(ipccCodes78, "worksheet_3B3_1");
                ArrayList ipccCodes79 = new ArrayList();
                ipccCodes79.Add("3.B.3.b.iii");
                uncertaintyAnalyze4IpccCategory(ipccCodes79, "worksheet_3B3_1");
                ArrayList ipccCodes80 = new ArrayList();
                ipccCodes80.Add("3.B.3.b.iv");
                uncertaintyAnalyze4IpccCategory(ipccCodes80, "worksheet_3B3_1");
                ArrayList ipccCodes81 = new ArrayList();
                ipccCodes81.Add("3.B.3.b.v");
                uncertaintyAnalyze4IpccCategory(ipccCodes81, "worksheet_3B3_1");
                ArrayList ipccCodes82 = new ArrayList();
                ipccCodes82.Add("3.B.4.a.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes82, "worksheet_3B4_1");
                ArrayList ipccCodes83 = new ArrayList();
                ipccCodes83.Add("3.B.4.b.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes83, "worksheet_3B4_1");
                ArrayList ipccCodes84 = new ArrayList();
                ipccCodes84.Add("3.B.4.b.ii");
                uncertaintyAnalyze4IpccCategory(ipccCodes84, "worksheet_3B4_1");
                ArrayList ipccCodes85 = new ArrayList();
                ipccCodes85.Add("3.B.5.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes85, "worksheet_3B5_1");
                ArrayList ipccCodes86 = new ArrayList();
                ipccCodes86.Add("3.B.5.b.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes86, "worksheet_3B5_1");
                ArrayList ipccCodes87 = new ArrayList();
                ipccCodes87.Add("3.B.5.b.ii");
                uncertaintyAnalyze4IpccCategory(ipccCodes87, "worksheet_3B5_1");
                ArrayList ipccCodes88 = new ArrayList();
                ipccCodes88.Add("3.B.5.b.iii");
                uncertaintyAnalyze4IpccCategory(ipccCodes88, "worksheet_3B5_1");
                ArrayList ipccCodes89 = new ArrayList();
                ipccCodes89.Add("3.B.5.b.iv");
                uncertaintyAnalyze4IpccCategory(ipccCodes89, "worksheet_3B5_1");
                ArrayList ipccCodes90 = new ArrayList();
                ipccCodes90.Add("3.B.5.b.v");
                uncertaintyAnalyze4IpccCategory(ipccCodes90, "worksheet_3B5_1");
                ArrayList ipccCodes91 = new ArrayList();
                ipccCodes91.Add("3.B.6.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes91, "worksheet_3B6_1");
                ArrayList ipccCodes92 = new ArrayList();
                ipccCodes92.Add("3.B.6.b.i");
                uncertaintyAnalyze4IpccCategory(ipccCodes92, "worksheet_3B6_1");
                ArrayList ipccCodes93 = new ArrayList();
                ipccCodes93.Add("3.B.6.b.ii");
                uncertaintyAnalyze4IpccCategory(ipccCodes93, "worksheet_3B6_1");
                ArrayList ipccCodes94 = new ArrayList();
                ipccCodes94.Add("3.B.6.b.iii");
                uncertaintyAnalyze4IpccCategory(ipccCodes94, "worksheet_3B6_1");
                ArrayList ipccCodes95 = new ArrayList();
                ipccCodes95.Add("3.B.6.b.iv");
                uncertaintyAnalyze4IpccCategory(ipccCodes95, "worksheet_3B6_1");
                ArrayList ipccCodes96 = new ArrayList();
                ipccCodes96.Add("3.B.6.b.v");
                uncertaintyAnalyze4IpccCategory(ipccCodes96, "worksheet_3B6_1");
                resRow = NewRow(); resRow["category"] = "3.C - Aggregate sources and non-CO2 emissions sources on land"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes97 = new ArrayList();
                ipccCodes97.Add("3.C.1.a");
                uncertaintyAnalyze4IpccCategory(ipccCodes97, "worksheet_3C1_1");
                ArrayList ipccCodes98 = new ArrayList();
                ipccCodes98.Add("3.C.1.b");
                uncertaintyAnalyze4IpccCategory(ipccCodes98, "worksheet_3C1_1");
                ArrayList ipccCodes99 = new ArrayList();
                ipccCodes99.Add("3.C.1.c");
                uncertaintyAnalyze4IpccCategory(ipccCodes99, "worksheet_3C1_1");
                ArrayList ipccCodes100 = new ArrayList();
                ipccCodes100.Add("3.C.1.d");
                uncertaintyAnalyze4IpccCategory(ipccCodes100, "worksheet_3C1_1");
                ArrayList ipccCodes101 = new ArrayList();
                ipccCodes101.Add("3.C.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes101, "worksheet_3C2");
                ArrayList ipccCodes102 = new ArrayList();
                ipccCodes102.Add("3.C.3");
                uncertaintyAnalyze4IpccCategory(ipccCodes102, "worksheet_3C3");
                ArrayList ipccCodes103 = new ArrayList();
                ipccCodes103.Add("3.C.4");
                uncertaintyAnalyze4IpccCategory(ipccCodes103, "worksheet_3C4_1");
                ArrayList ipccCodes104 = new ArrayList();
                ipccCodes104.Add("3.C.5");
                uncertaintyAnalyze4IpccCategory(ipccCodes104, "worksheet_3C5_1");
                ArrayList ipccCodes105 = new ArrayList();
                ipccCodes105.Add("3.C.6");
                uncertaintyAnalyze4IpccCategory(ipccCodes105, "worksheet_3C6_1");
                ArrayList ipccCodes106 = new ArrayList();
                ipccCodes106.Add("3.C.7");
                uncertaintyAnalyze4IpccCategory(ipccCodes106, "worksheet_3C7");
                ArrayList ipccCodes107 = new ArrayList();
                ipccCodes107.Add("3.C.8");
                uncertaintyAnalyze4IpccCategory(ipccCodes107, "worksheet_other");
                resRow = NewRow(); resRow["category"] = "3.D - Other"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes108 = new ArrayList();
                ipccCodes108.Add("3.D.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes108, "worksheet_3D1");
                ArrayList ipccCodes109 = new ArrayList();
                ipccCodes109.Add("3.D.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes109, "worksheet_other");

                resRow = NewRow(); resRow["category"] = "4.A - Solid Waste Disposal"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes110 = new ArrayList();
                ipccCodes110.Add("4.A");
                // 4.A is tagged with "waste_parameters" as its worksheet name, so the limit lookup
                // later asks that worksheet for this row's uncertainties.
                uncertaintyAnalyze4IpccCategory(ipccCodes110, "waste_parameters");
                resRow = NewRow(); resRow["category"] = "4.B - Biological Treatment of Solid Waste"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes111 = new ArrayList();
                ipccCodes111.Add("4.B");
                uncertaintyAnalyze4IpccCategory(ipccCodes111, "worksheet_4B");
                resRow = NewRow(); resRow["category"] = "4.C - Incineration and Open Burning of Waste"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes112 = new ArrayList();
                ipccCodes112.Add("4.C.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes112, "worksheet_4C1_1");
                ArrayList ipccCodes113 = new ArrayList();
                ipccCodes113.Add("4.C.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes113, "worksheet_4C2_1");
                resRow = NewRow(); resRow["category"] = "4.D - Wastewater Treatment and Discharge"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes114 = new ArrayList();
                ipccCodes114.Add("4.D.1");
                uncertaintyAnalyze4IpccCategory(ipccCodes114, "worksheet_4D1_Emissions");
                ArrayList ipccCodes115 = new ArrayList();
                ipccCodes115.Add("4.D.2");
                uncertaintyAnalyze4IpccCategory(ipccCodes115, "worksheet_4D2_3");
                resRow = NewRow(); resRow["category"] = "4.E - Other (please specify)"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes116 = new ArrayList();
                ipccCodes116.Add("4.E");
                uncertaintyAnalyze4IpccCategory(ipccCodes116, "worksheet_other");

                resRow = NewRow(); resRow["category"] = "5.A - Indirect N2O emissions from the atmospheric deposition of nitrogen in NOx and NH3"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes117 = new ArrayList();
                ipccCodes117.Add("5.A");
                uncertaintyAnalyze4IpccCategory(ipccCodes117, "worksheet_other");

                resRow = NewRow(); resRow["category"] = "5.B - Other (please specify)"; resRow["worksheet"] = "header"; Rows.Add(resRow);
                ArrayList ipccCodes118 = new ArrayList();
                ipccCodes118.Add("5.B");
                uncertaintyAnalyze4IpccCategory(ipccCodes118, "worksheet_other");

                #region ADD_UNCERT
                // Nạp độ lệch chuẩn theo kiểu -30 +12
                foreach (DataRow row in Rows)
                {
                    // Fresh limit objects for each row keep one row's limits from carrying into
                    // the next. The loop visits every row, including rows added by worksheet fill
                    // methods, and each row's worksheet column decides which worksheet supplies
                    // its limits.
                    adLimits = new AdLimits(); efLimits = new EfLimits();
                    WS = WSManager.CreateWSByName((string)row["worksheet"]);
                    if (WS != null)
                    {
                        // Activity-data limits are looked up by year t's inventory, the row's IPCC
                        // category, its fuel type and its record id; fuel_type_id and record_id
                        // fall back to -1 when not convertible.
                        WS.FillAdUncertainties(adLimits,  new CrateUncertaintyParams
                        {
                         InventoryId = YearT.InventoryId,
                             IpccCategory = Managers.MngIpccCategory.GetItem((string)row["ipcc_code"]),
                             FuelTypeId =  Utilities.Convert2Int16OrDefault(row["fuel_type_id"],-1),
                             RecordId = Utilities.Convert2Int32OrDefault(row["record_id"],-1)
                        } );
                        // Emission-factor limits use the same keys plus the row's gas, resolved
                        // from gas_id through MngGas.
                        WS.FillEfUncertainties(efLimits, new CrateUncertaintyParams
                        {
                            InventoryId = YearT.InventoryId,
                           IpccCategory = Managers.MngIpccCategory.GetItem((string)row["ipcc_code"]), 
                           Gas = MngGas.GetItem(Convert.ToInt16(row["gas_id"])),
                            FuelTypeId =  Utilities.Convert2Int16OrDefault(row["fuel_type_id"],-1),
                             RecordId = Utilities.Convert2Int32OrDefault(row["record_id"],-1)
                        });
                        // Only an adu that reads as zero is replaced, so an activity-data
                        // uncertainty already written by a worksheet fill method is kept. The
                        // replacement comes from ComputeUncertainty, given the lower and upper
                        // limits as percentages and the asymmetric method.
                        if (Utilities.Convert2DoubleOrDefault(row["adu"], 0) == 0)
                            row["adu"] = Program.ComputeUncertainty(0, adLimits.LowerLimit, adLimits.UpperLimit, UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC);
                        // Same rule for the emission-factor uncertainty: a nonzero efu is left as
                        // it is.
                        if (Utilities.Convert2DoubleOrDefault(row["efu"], 0) == 0)
                            row["efu"] = Program.ComputeUncertainty(0, efLimits.LowerLimit, efLimits.UpperLimit, UncertaintyLimitType.PERCENT, UncertaintyComputeMethod.ASYMMETRIC);
                    }
                }
                #endregion

                #region POST_PROCESS
                // Post-process -->The code below should not be changed, because it copied from the old uncertainty analysis sheet
                double TEM = 0; double BEM = 0; double TEF = 0; double BEF = 0; double CCOV = 0; double CTOV = 0;
                // Set Year's total emission
                foreach (DataRow row in Rows)
                {
                    if ((string)row["worksheet"] != "header") // Không tính tổng cho presentation dòng header
                    {
                        // BEM and TEM are the national totals for the base year and year t; both
                        // must be complete before the second pass, which divides by them.
                        BEM += row["em_base_year"] != System.DBNull.Value ? (double)row["em_base_year"] : 0;
                        TEM += row["em_year_t"] != System.DBNull.Value ? (double)row["em_year_t"] : 0;
                    }
                }

                // aDU, eFU, EYT and EBY take the current row's activity-data uncertainty,
                // emission-factor uncertainty, year-t emission and base-year emission; CCOV and
                // CTOV accumulate the variance and trend sums across rows.
                double aDU = 0; double eFU = 0; double uCOMBINED = 0; double EYT = 0; double EBY = 0; double cONTYTOT = 0;
                double eFSYTOT = 0; double aDYTOT = 0; double uTOTAL = 0;
                foreach (DataRow row in Rows)
                {
                    if ((string)row["worksheet"] != "header") // Không tính tổng cho presentation dòng header
                    {
                        if (row["adu"] != null && row["adu"] != System.DBNull.Value) aDU = (double)row["adu"];
                        if (row["efu"] != null && row["efu"] != System.DBNull.Value) eFU = (double)row["efu"];
                        if (row["em_year_t"] != null && row["em_year_t"] != System.DBNull.Value) EYT = (double)row["em_year_t"];
                        if (row["em_base_year"] != null && row["em_base_year"] != System.DBNull.Value) EBY = (double)row["em_base_year"];

                        // Combined uncertainty is the root-sum-square of the two percentages: adu
                        // 3 and efu 4 give 5.
                        row["u_combined"] = Math.Sqrt(Math.Pow(aDU, 2) + Math.Pow(eFU, 2));
                        uCOMBINED = Utilities.Convert2DoubleOrDefault(row["u_combined"], 0);
                        // Share of the national variance: with u_combined 5, EYT 20 and TEM 100,
                        // (5 × 20)² / 100² = 1. When TEM is 0 the division yields NaN or infinity,
                        // which then flows into CCOV.
                        row["cont_variance"] = Math.Pow((uCOMBINED * EYT), 2) / Math.Pow(TEM, 2);
                        CCOV += (double)row["cont_variance"];

                        // Type A sensitivity is the change in the percentage trend of the national
                        // total when this row's emissions in both years rise by 1%. Example: EYT
                        // 20, EBY 10, TEM 100 and BEM 80 give (100.2 − 80.1) / 80.1 × 100 ≈
                        // 25.0936. Subtracting (100 − 80) / 80 × 100 = 25 leaves about 0.0936.
                        row["type_a_sensitivity"] = Math.Abs((0.01 * EYT + TEM - (0.01 * EBY + BEM)) / (0.01 * EBY + BEM) * 100 - (TEM - BEM) / BEM * 100);
                        // Type B sensitivity is the row's year-t emission relative to the
                        // base-year national total: with EYT 20 and BEM 80 it is 0.25. A zero BEM
                        // makes it infinite or NaN.
                        row["type_b_sensitivity"] = Math.Abs((EYT / BEM));
                        // The emission-factor uncertainty is scaled by type A sensitivity: 0.0936
                        // × efu 4 ≈ 0.374.
                        row["u_trend_ef"] = (double)row["type_a_sensitivity"] * eFU;
                        // The activity-data uncertainty is scaled by type B sensitivity and √2:
                        // 0.25 × adu 3 × 1.414 ≈ 1.061.
                        row["u_trend_ad"] = (double)row["type_b_sensitivity"] * aDU * Math.Sqrt(2);

                        // Stored as a variance term, the sum of the two squares: with the figures
                        // above, about 0.140 + 1.125 = 1.265.
                        row["u_trend_total"] = (double)Math.Pow((double)row["u_trend_ef"], 2) + Math.Pow((double)row["u_trend_ad"], 2);

                        CTOV += (double)row["u_trend_total"];
                    }
                }
                // A NaN sum leaves the previous UncertaintyTotal in place; an infinite sum is not
                // caught and gives an infinite root.
                if (!double.IsNaN(CCOV)) uTotal = Math.Sqrt(CCOV);

                // Same guard for UncertaintyTrend, the root of the summed trend terms: a single
                // row with 1.265 would give about 1.125.
                if (!double.IsNaN(CTOV)) uTrend = Math.Sqrt(CTOV);

                // Marks every row as Unchanged, so the table reports no pending edits after a
                // fill.
                AcceptChanges();
                #endregion
            }

            catch (Exception ex)
            {
                if (rd != null && !rd.IsClosed) rd.Close();
                // Any failure stops the fill partway; rows added so far remain in the table, and
                // the exception goes back to the caller.
                throw ex;
            }
        }

        #region ADD_UNCER_CODE

        /// <summary>
        /// Adds one row per gas that has a GWP value, is used by at least one associated worksheet
        /// in either year, and has an entry in convert_query. Only ipccCodes[0] drives the gas and
        /// worksheet lookup and the used-gas checks, while the whole list goes to ComputeEmissions
        /// and the convert_query filter. associatedWorksheet is written only to the new row's
        /// worksheet column.
        /// </summary>
        private void uncertaintyAnalyze4IpccCategory(ArrayList ipccCodes, string associatedWorksheet)
        {
            ArrayList arrIpccCodes = ipccCodes;
            string sqlString = string.Empty;
            IWorksheet WS = null;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
            OleDbDataReader rd = null;

            // Lấy danh sách bảng tính và mã khí lược đồ tính & output
            List<short> years = new List<short>();
            // Years to compute: the base year, plus year t when it differs; when the two are
            // equal, both emission columns read the same dictionary entry.
            years.Add(BaseYear.Year);
            if (YearT.Year != BaseYear.Year) years.Add(YearT.Year);

            // Câu SQL này chú ý với tier và IPCC code. Chức năng lấy danh sách khí liên quan đến
            // một mã category cụ thể ở bảng tính cụ thể
            sqlString = "SELECT g_ass.worksheet, g_ass.gas_id\r\n" +
                                      "FROM ipcc_gas_ass g_ass, ipcc_worksheet_ass b, prilanix c \r\n" +
                                      "WHERE \r\n" +
                                      "b.ipcc_code = g_ass.ipcc_code AND\r\n" +
                                      "b.worksheet = g_ass.worksheet AND\r\n" +
                                      "c.ipcc_code = b.ipcc_code AND\r\n" +
                                      "(b.tier_id = 0 OR b.tier_id = c.tier_id) AND \r\n" +
                                      "g_ass.ipcc_code = ?";
            // Returns every worksheet and gas associated with the code, keeping only worksheet
            // associations whose tier_id is 0 or equals the tier recorded for that code in the
            // prilanix table.
            cmd.CommandText = sqlString;
            // OleDb binds "?" placeholders by position, so the parameter name carries no meaning;
            // only the first code in the list is bound.
            cmd.Parameters.AddWithValue("?", Convert.ToString(ipccCodes[0]));
            rd = cmd.ExecuteReader();
            IList<short> gasIds = new List<short>();
            IList<string> worksheets = new List<string>();
            string worksheet;
            short gasId;
            while (rd.Read())
            {
                // Lấy bảng tính tương ứng, và gas_id tương ứng
                worksheet = Convert.ToString(rd["worksheet"]);
                gasId = Convert.ToInt16(rd["gas_id"]);
                // Both lists keep first-seen order and drop duplicates, since one gas can appear
                // under several worksheets and one worksheet under several gases.
                if (!worksheets.Contains(worksheet)) worksheets.Add(worksheet);
                if (!gasIds.Contains(gasId)) gasIds.Add(gasId);
            }
            // The reader is closed before cmd runs again below, because the connection cannot run
            // another command while a reader is open on it.
            if (rd != null && !rd.IsClosed) rd.Close();
            // Parameters are cleared because cmd is reused below for a query built with
            // string.Format that has no placeholders.
            cmd.Parameters.Clear();

            // Tính total emission của từng gas trong từng năm.
            // Tính này dành cho cả trường hợp IPCC tổng hợp
            // và trường hợp IPCC riêng lẻ
            IDictionary<short, Emission> emissionData = new Dictionary<short, Emission>();

            // Lặp qua từng gas
            bool addRow;
            IList<Gas> usedGasesForBase, usedGasesForT;
            foreach (short gas_id in gasIds)
            {
                // Gases without a GWP value in the current GWP set are skipped entirely, so no row
                // is produced for them.
                if (ShrItems.GwpType.HasGwpValue(gas_id))// GWP Value for this gas, zero is default
                {
                    // Reset for each gas; maps a year to that gas's emission summed over all
                    // qualifying worksheets.
                    emissionData.Clear();
                    addRow = false;
                    // Lặp qua từng sheet
                    foreach (string associateWorksheet in worksheets)
                    {
                        WS = WSManager.CreateWSByName(associateWorksheet);
                        if (WS != null)
                        {
                            // A worksheet that can list its used gases is skipped for this gas
                            // when neither the base-year list nor the year-t list for the category
                            // contains it; worksheets without that ability are always included.
                            if (WS is IListUsedGases)
                            {
                                usedGasesForBase = ((IListUsedGases)WS).GetUsedGasesList(BaseYear, Managers.MngIpccCategory.GetItem(ipccCodes[0].ToString()));
                                usedGasesForT = ((IListUsedGases)WS).GetUsedGasesList(YearT, Managers.MngIpccCategory.GetItem(ipccCodes[0].ToString()));
                                if (!usedGasesForBase.Contains(Managers.MngGas.GetItem(gas_id)) && !usedGasesForT.Contains(Managers.MngGas.GetItem(gas_id)))
                                {
                                    continue; // Transition to the next worksheet
                                }
                            }
                            // Set as soon as any worksheet contributes, so a gas found only in
                            // skipped worksheets produces no row.
                            addRow = true;
                            // Lặp qua từng năm
                            foreach (short year in years)
                            {
                                // The first contributing worksheet stores its result for each
                                // year; later worksheets add theirs through Emission's + operator,
                                // so several worksheets feeding one gas end up as a single sum.
                                if (!emissionData.ContainsKey(year)) emissionData.Add(year, null);
                                if (emissionData[year] == null)
                                {
                                    // Not computed yet, get it
                                    emissionData[year] = WS.ComputeEmissions(year, arrIpccCodes, gas_id);
                                }
                                else
                                {
                                    emissionData[year] += WS.ComputeEmissions(year, arrIpccCodes, gas_id);
                                }
                            }
                        }
                    }
                    if (addRow)
                    {
                        // The code list is expanded into the IN clause by
                        // IpccAggList.GetQueryFromIpccList, and gas_id is inserted as a number.
                        sqlString = string.Format(
                                        "SELECT DISTINCT cq.ipcc_code, cq.ipcc_name, cq.ipcc_ord, cq.gas_id, cq.formulae, cq.unit_factor, cq.gwp_value\r\n" +
                                        "FROM convert_query cq\r\n" +
                                        "WHERE (cq.ipcc_code IN ({0})) AND (cq.gas_id = {1})",
                                        IpccAggList.GetQueryFromIpccList(arrIpccCodes), gas_id);
                        cmd.CommandText = sqlString;
                        rd = cmd.ExecuteReader();
                        DataRow row = null;
                        // Only the first result row is read, even if DISTINCT returns several.
                        if (rd.Read())
                        {
                            row = NewRow();
                            row["category"] = rd["ipcc_code"] + " - " + rd["ipcc_name"];
                            row["gas_id"] = rd["gas_id"];
                            row["gas"] = rd["formulae"];
                            row["ipcc_code"] = rd["ipcc_code"];
                            row["worksheet"] = associatedWorksheet;
                        }
                        // Closed before the next gas's loop, which may run cmd again on the same
                        // connection.
                        if (!rd.IsClosed) rd.Close();
                        // Without a convert_query entry the gas is skipped and no row is added,
                        // even though its emissions were computed.
                        if (row == null) continue;

                        // Lấy CO2EQ của năm cuối cùng
                        row["em_year_t"] = emissionData[YearT.Year].ToGgCO2Equivalent(gas_id).Value;
                        // Lấy CO2EQ năm đầu tiên trong năm cơ sở - vì giá trị tính toán là y chang như nhau
                        row["em_base_year"] = emissionData[BaseYear.Year].ToGgCO2Equivalent(gas_id).Value;

                        // Both emission cells were set just above by converting the dictionary
                        // entries with ToGgCO2Equivalent for this gas; both year keys exist
                        // because every contributing worksheet looped over all years. Rows land in
                        // gas order from the first query, below the section header FillData added.
                        Rows.Add(row);
                    }
                }
            }

        }
        #endregion

    }
}
