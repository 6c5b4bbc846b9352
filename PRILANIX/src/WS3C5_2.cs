using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Xml;
using System.Xml.XPath;
using System.Data;
using System.Windows.Forms;

#if UseInfragistics
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
#else
#endif

namespace PRILANIX
{
    class ws3C5_2 : AWorksheetExt, ILandTypeEmissions, ILandTypeActivities
    {
        #region Constants
        /// <summary>
        /// C to CO2 emission factor: 44/12
        /// </summary>
        private const double C_TO_CO2_CONST = 3.6666666666666665;

        /// <summary>
        /// N to N2O emission factor: 44/28
        /// </summary>
        private const double N_TO_N2O_CONST = 1.5714285714285714;
        #endregion

        #region Instance variables
        /// <summary>
        /// Reference to the worksheet 3C4.1.
        /// </summary>
        private ws3C4_1 ws3C41;
        /// <summary>
        /// Reference to the worksheet 3A.4N.
        /// </summary>
        private ws3ANApplied wsNapplied;
        #endregion

        #region Constructor
        public ws3C5_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            ws3C41 = WSManager.CreateWSByName("worksheet_3C4_1") as ws3C4_1;
            wsNapplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
        }
        #endregion

        #region Methods from AWorksheetExt
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }
        #endregion

        #region Methods from AWorkSheet
        /// <summary>
        /// Initialize the worksheet(s) CF columns(s) in the grid(s).
        /// </summary>
        /// <param name="ipccDataTable">DataTable to store the addicional worksheet(s) CF data.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;
            ipccDataTable.TableName = "worksheet_3C5";

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            {
                Parameters.Clear();
                RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C5", "lt", this.FinalLandUse, "land_type_id_final") { Expression = "''" });
                RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C5", "clt", this.SubcategoriesForReportingYear, "land_type_custom_id") { Expression = "''", AllowCellMerging = false });
            }
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("land_type_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("land_type_name", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("custom_land_type_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = false;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("custom_land_type_name", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("f_sn", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Fsn, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("f_on", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Fon, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("f_prp", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Fprp, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("f_cr", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Fcr, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("f_som", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, Fsom, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("frac_leach", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col, FracLeach, ParameterType.ActivityData, "a_nk"));

            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<double?, int>(col.Table.TableName, "ef_value5", EmissionFactor, ParameterType.EmissionFactor, "e_nk2"));

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("a_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("e_nk", System.Type.GetType("System.String"));
            col.DefaultValue = "";
            ipccDataTable.Columns.Add(col);
        }

        private void fillLandTypeNameById(DataRow row)
        {
            int landTypeId = Convert.ToInt32(row["land_type_id"]);
            int customLandTypeId = Convert.ToInt32(row["custom_land_type_id"]);

            LandType landType = Managers.MngLandType.GetItem(landTypeId);
            if (landType == null)
                return;
            ICustomLandType customLandType = null;
            foreach (ICustomLandType clt in landType.ListCustomLandType)
            {
                if (clt.Id == customLandTypeId)
                {
                    customLandType = clt;
                    break;
                }
            }
            if (customLandType == null)
                return;

            row["land_type_name"] = landType.ToString();
            row["custom_land_type_name"] = customLandType.LandTypeCommonData.CustomName;
        }

        /// <summary>
        /// Fill the data in the worksheet table.
        /// </summary>
        /// <param name="ipccDataTable">DataTable to store the worksheet data.</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlQuery = "";
            ipccDataTable.Clear();
            try
            {
                sqlQuery = "SELECT a.record_id, a.land_type_id_final, a.land_type_custom_id, ";
                sqlQuery += "a.f_sn, a.f_on, a.f_prp, a.f_cr, a.f_som, a.frac_leach, a.ef_value5, ";
                sqlQuery += "a.documentation, a.a_nk, a.e_nk2 ";
                sqlQuery += "FROM worksheet_3C5 a WHERE ";
                sqlQuery += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sqlQuery += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                sqlQuery += "a.country_code = '" + ShrItems.Country.Code + "'";

                dbCmd.CommandText = sqlQuery;
                this.CmdExecutor.executeReader(dbCmd,
                    delegate(IDataRecord rd)
                    {
                        DataRow row;
                        row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["land_type_id"] = rd["land_type_id_final"];
                        row["custom_land_type_id"] = rd["land_type_custom_id"];
                        row["f_sn"] = rd["f_sn"];
                        row["f_on"] = rd["f_on"];
                        row["f_prp"] = rd["f_prp"];
                        row["f_cr"] = rd["f_cr"];
                        row["f_som"] = rd["f_som"];
                        row["frac_leach"] = rd["frac_leach"];
                        row["ef_value"] = rd["ef_value5"];
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk2"];

                        fillLandTypeNameById(row);

                        ipccDataTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Escapes a text value to be placed between quotes in a query.
        /// </summary>
        /// <param name="value">Value to escape.</param>
        private static string EscapeSqlText(object value)
        {
            return value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Add a new row in the worksheet table of the database with the values contained in the DataRow.
        /// </summary>
        /// <param name="row">Row of worksheet data to introduce in the database.</param>
        protected override void AddRow(DataRow row)
        {
            string sqlQuery = string.Empty;
            DbCommand dbCmd = CmdFactory.getDbCommand();

            //Adding row in the database
            sqlQuery = "INSERT INTO worksheet_3C5 (inventory_id, ipcc_code, gas_id, country_code, land_type_id_final, ";
            sqlQuery += "land_type_custom_id, f_sn, f_on, f_prp, f_cr, f_som, frac_gasf, frac_gasm, frac_leach, ef_value4, ";
            sqlQuery += "ef_value5, documentation, a_nk, e_nk1, e_nk2) VALUES (";
            sqlQuery += ShrItems.CurrentInventory.InventoryId + ", '";
            sqlQuery += ShrItems.IpccCategory.IpccCode + "', ";
            sqlQuery += "3, '" + ShrItems.Country.Code + "', ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["land_type_id"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["custom_land_type_id"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["f_sn"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["f_on"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["f_prp"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["f_cr"]) + ", ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["f_som"]) + ", ";
            sqlQuery += "NULL, NULL, ";
            sqlQuery += Utilities.FormatNumberToQueryValue(row["frac_leach"]) + ", ";
            sqlQuery += "NULL, " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlQuery += Utilities.FormatStringToQueryValue(row["documentation"], "''") + ", ";
            sqlQuery += "'" + EscapeSqlText(row["a_nk"]) + "', '" + EscapeSqlText(row["e_nk"]) + "', '')";
            dbCmd.CommandText = sqlQuery;
            this.CmdExecutor.executeNonQuery(dbCmd);
            //Updating the row with the IDENTITY returned
            sqlQuery = "SELECT @@Identity";
            dbCmd.CommandText = sqlQuery;
            row["record_id"] = (int)this.CmdExecutor.executeScalar(dbCmd);
        }

        /// <summary>
        /// Modify a row in the worksheet table of the database with the values contained in the DataRow.
        /// </summary>
        /// <param name="row">Row of worksheet data to modify in the database.</param>
        protected override void ModifyRow(DataRow row)
        {
            string sqlQuery = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            //Updating row in the database
            sqlQuery = "UPDATE worksheet_3C5 SET ";
            sqlQuery += "land_type_id_final = " + Utilities.FormatNumberToQueryValue(row["land_type_id"]) + ", ";
            sqlQuery += "land_type_custom_id = " + Utilities.FormatNumberToQueryValue(row["custom_land_type_id"]) + ", ";
            sqlQuery += "f_sn = " + Utilities.FormatNumberToQueryValue(row["f_sn"]) + ", ";
            sqlQuery += "f_on = " + Utilities.FormatNumberToQueryValue(row["f_on"]) + ", ";
            sqlQuery += "f_prp = " + Utilities.FormatNumberToQueryValue(row["f_prp"]) + ", ";
            sqlQuery += "f_cr = " + Utilities.FormatNumberToQueryValue(row["f_cr"]) + ", ";
            sqlQuery += "f_som = " + Utilities.FormatNumberToQueryValue(row["f_som"]) + ", ";
            sqlQuery += "frac_leach = " + Utilities.FormatNumberToQueryValue(row["frac_leach"]) + ", ";
            sqlQuery += "ef_value5 = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            sqlQuery += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            sqlQuery += "a_nk = '" + EscapeSqlText(row["a_nk"]) + "', ";
            sqlQuery += "e_nk2 = '" + EscapeSqlText(row["e_nk"]) + "' ";
            sqlQuery += "WHERE record_id = " + row["record_id"].ToString();
            dbCmd.CommandText = sqlQuery;
            this.CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Delete a row in the worksheet table of the database with the CRF request id contained in the DataRow (if sent).
        /// </summary>
        /// <param name="row">Row of worksheet data with the key field to delete.</param>
        protected override void DeleteRow(DataRow row)
        {
            if (row["record_id", DataRowVersion.Original] == DBNull.Value)
                return;

            string sqlQuery = string.Empty;
            DbCommand dbCmd = CmdFactory.getDbCommand();

            //Deleting row in the database
            sqlQuery = "DELETE FROM worksheet_3C5 ";
            sqlQuery += "WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            dbCmd.CommandText = sqlQuery;
            this.CmdExecutor.executeNonQuery(dbCmd);

            return;
        }

        /// <summary>
        /// Initialize the emission factor table contained in the EmissionForm.
        /// </summary>
        /// <param name="efTable">Emission factor table from the GUI.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn col = null;

            col = new DataColumn("ef_abbr", System.Type.GetType("System.String"));
            col.Caption = "Type";
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            col.Caption = "Emission Factor";
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("uncertainty", System.Type.GetType("System.String"));
            col.Caption = "Uncertainty";
            col.ReadOnly = true;
            efTable.Columns.Add(col);

            col = new DataColumn("remark", System.Type.GetType("System.String"));
            col.Caption = "Remark";
            col.ReadOnly = true;
            efTable.Columns.Add(col);
        }

        /// <summary>
        /// Fill the emission factor table contained in the EmissionForm with the EF for the worksheet.
        /// </summary>
        /// <param name="efTable">Emission factor table from the emission GUI.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            try
            {
                efTable.Clear();

                string sqlQuery = "SELECT a.emission_factor_abbr, a.value, a.uncertainty, a.remark ";
                sqlQuery += "FROM default_ef_3C5 a ";
                sqlQuery += "ORDER BY a.id";

                dbCmd.CommandText = sqlQuery;
                this.CmdExecutor.executeReader(dbCmd,
                    delegate(IDataRecord rd)
                    {
                        DataRow row;
                        row = efTable.NewRow();
                        row["ef_abbr"] = rd["emission_factor_abbr"];
                        row["ef_value"] = rd["value"];
                        row["uncertainty"] = rd["uncertainty"];
                        row["remark"] = rd["remark"];

                        efTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Computes the worksheet emissions for a year (type of gas is used for filtering).
        /// </summary>
        /// <param name="inventoryYear">Inventory year from which to get inventory data.</param>
        /// <param name="ipccCodeList">List of ipcc codes (2 or 3 digits) for which to calculate the emissions.</param>
        /// <param name="gasId">Identifier of the gas that will be used to filter the data.</param>
        /// <returns>Emission</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            Emission em;
            double fsn;
            double fcr;
            double fsom;
            double fon;
            double prp_cpp;
            double prp_so;

            //Initialize emission values
            fsn = 0.0;
            fcr = 0.0;
            fsom = 0.0;
            fon = 0.0;
            prp_cpp = 0.0;
            prp_so = 0.0;

            //Checking Inventory Year
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
            {
                return new Emission(gasId, 0.0, "Gg");
            }

            try
            {
                int inventoryId = Inventory.GetIdByYear(inventoryYear);

                //FSN
                if (ws3C41 != null)
                {
                    fsn = ws3C41.GetFsnAmount(inventoryId, ShrItems.Country.Code);
                    //FCR
                    fcr = ws3C41.GetFcrAmount(inventoryId, ShrItems.Country.Code);
                    //FSOM
                    fsom = ws3C41.GetFsomAmount(inventoryId, ShrItems.Country.Code);
                }

                //FON
                if (wsNapplied != null)
                {
                    fon = wsNapplied.GetTotalFON(inventoryId, ShrItems.Country.Code);
                    prp_cpp = wsNapplied.GetManagedManureNforPRP_CPP(inventoryId, ShrItems.Country.Code);
                    prp_so = wsNapplied.GetManagedManureNforPRP_SO(inventoryId, ShrItems.Country.Code);
                }

                sqlQuery = "SELECT a.land_type_id_final, a.f_sn, a.f_on, a.f_prp, a.f_cr, a.f_som, a.frac_leach, a.ef_value5, ";
                sqlQuery += "c.em_unit_id, a.e_nk2 AS e_nk ";
                sqlQuery += "FROM worksheet_3C5 a, inventory b, ipcc_gas_ass c ";
                sqlQuery += "WHERE ";
                sqlQuery += "a.inventory_id = b.inventory_id AND ";
                sqlQuery += "b.[year] = " + inventoryYear.ToString() + " AND ";
                sqlQuery += "a.ipcc_code = c.ipcc_code AND ";
                sqlQuery += "c.gas_id = a.gas_id AND ";
                sqlQuery += "c.worksheet = '" + this.WorksheetName + "' AND ";
                sqlQuery += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sqlQuery += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlQuery += "a.gas_id = " + gasId.ToString() + " ";

                dbCmd.CommandText = sqlQuery;
                em = null;
                CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd)
                {
                    double val = 0.0;
                    bool isCRMOorISR = ((int)rd["land_type_id_final"] == (int)LandType.Category.CRP || (int)rd["land_type_id_final"] == (int)LandType.Category.MIS);
                    if (ipccCode96 == "4" || ipccCode96 == "4D")
                    {
                        if (!isCRMOorISR)
                            return;
                    }
                    else if (ipccCode96 == "5" || ipccCode96 == "5E")
                    {
                        if (isCRMOorISR)
                            return;
                    }

                    if ((int)rd["land_type_id_final"] == -1)
                    {
                        val += (fsn + fcr + fsom);
                        val += (fon + prp_cpp + prp_so);
                    }
                    else
                    {
                        val = Utilities.Convert2DoubleOrDefault(rd["f_sn"], 0.0) +
                                    Utilities.Convert2DoubleOrDefault(rd["f_on"], 0.0) +
                                    Utilities.Convert2DoubleOrDefault(rd["f_prp"], 0.0) +
                                    Utilities.Convert2DoubleOrDefault(rd["f_cr"], 0.0) +
                                    Utilities.Convert2DoubleOrDefault(rd["f_som"], 0.0);
                    }

                    val *= Utilities.Convert2DoubleOrDefault(rd["frac_leach"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["ef_value5"], 0.0) * N_TO_N2O_CONST;
                    em += new Emission(gasId, val, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                }
                );

                return (em ?? new Emission(gasId, 0.0, "Gg"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a list with the activities in an inventory year (up to 96 ipcc code).
        /// The list must include a row for each worksheet (each sheet or panel in the GUI).
        /// </summary>
        /// <param name="inventoryYear">Inventory year from which to get inventory data.</param>
        /// <param name="ipccCode">Code that represents the category in the IPCC ANNEX 96.</param>
        /// <returns>List with Activity</returns>
        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }
        #endregion

        #region Methods from IWorksheetExt
        /// <summary>
        /// Obtains the uncertainty analysis limits for the category and the year info passed as parameter from a external source
        /// and fills the AdLimits object with that data.
        /// </summary>
        /// <param name="adLimits">Ad limits object to fill.</param>
        /// <param name="param">Uncertainty params (used for filtering).</param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string sqlQuery = string.Empty;
            sqlQuery = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sqlQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlQuery += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlQuery += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlQuery += "worksheet = 'worksheet_3C5_1'";

            dbCmd.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            }
            );
        }

        /// <summary>
        /// Obtains the uncertainty analysis limits for the category, the gas id and the year info passed as parameter from a external source
        /// and fills the EfLimits object with that data.
        /// </summary>
        /// <param name="efLimits">Ef limits object to fill.</param>
        /// <param name="param">Uncertainty params (used for filtering).</param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string sqlQuery = string.Empty;
            sqlQuery = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sqlQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlQuery += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlQuery += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlQuery += "worksheet = 'worksheet_3C5_1' AND ";
            sqlQuery += "gas_id = " + param.Gas.Id.ToString();

            dbCmd.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            }
            );
        }

        /// <summary>
        /// Stores in the database the specific uncertainty analysis values made by the user for the activity data.
        /// </summary>
        /// <param name="adLimits">Ad limits for the inventory and ipcc ids in the inventory params.</param>
        /// <param name="param">Contains inventory id and ipcc category.</param>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string sqlQuery = string.Empty;
            sqlQuery = "UPDATE uncertainty_ad_ext SET ";
            sqlQuery += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sqlQuery += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sqlQuery += "WHERE ";
            sqlQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlQuery += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlQuery += "worksheet = 'worksheet_3C5_1'";

            dbCmd.CommandText = sqlQuery;
            int rows = CmdExecutor.executeNonQuery(dbCmd);
            if (rows == 0)
            {
                sqlQuery = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sqlQuery += "'" + ShrItems.Country.Code + "', ";
                sqlQuery += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlQuery += "'" + param.IpccCategory.IpccCode + "', ";
                sqlQuery += "'worksheet_3C5_1', ";
                sqlQuery += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sqlQuery += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                dbCmd.CommandText = sqlQuery;
                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// Stores in the database the specific uncertainty analysis values made by the user for the emission factor.
        /// </summary>
        /// <param name="efLimits">Ef limits for the inventory and ipcc ids in the inventory params.</param>
        /// <param name="param">Contains inventory id and ipcc category.</param>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            string sqlQuery = string.Empty;
            sqlQuery = "UPDATE uncertainty_ef_ext SET ";
            sqlQuery += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sqlQuery += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sqlQuery += "WHERE ";
            sqlQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlQuery += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlQuery += "worksheet = 'worksheet_3C5_1' AND ";
            sqlQuery += "gas_id = " + param.Gas.Id.ToString();

            dbCmd.CommandText = sqlQuery;
            int rows = CmdExecutor.executeNonQuery(dbCmd);
            if (rows == 0)
            {
                sqlQuery = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sqlQuery += "'" + ShrItems.Country.Code + "', ";
                sqlQuery += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlQuery += "'" + param.IpccCategory.IpccCode + "', ";
                sqlQuery += "'worksheet_3C5_1', ";
                sqlQuery += param.Gas.Id.ToString() + ", ";
                sqlQuery += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sqlQuery += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                dbCmd.CommandText = sqlQuery;
                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// This method import the worksheet xml data for the category passed as parameter.
        /// The rootelement param is the child of the root, that contains the ipcc category data imported.
        /// </summary>
        /// <param name="xmlRootElement">The root XmlElement that has the category data as a child.</param>
        /// <param name="ipccCode">The code of the ipcc category to import.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        /// <summary>
        /// This methos is used to save xml records of this specific worksheet. The ipccList can be used to handle messages
        /// to inform the user to.
        /// </summary>
        /// <param name="xmlRecord">The XmlReader that points to the record to import.</param>
        /// <param name="ipccList">Has the list of ipcc codes</param>
        /// <param name="handleIpccCode">Action used to handle the updating of the status bar text.</param>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
        }
        /// <summary>
        /// Clear the worksheet data of the specified inventory / ipcc category.
        /// </summary>
        /// <param name="inventoryId">The id for the inventory.</param>
        /// <param name="ipccCode">The id for the ipcc classification</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }
        #endregion

        #region IMetaTableExt Members

        /// <summary>
        /// Override this to add merge or alter values of the timeseries cell if the core functionality isn't enough.
        /// e.g. add ImageCell to the rowheader to show that the user can expand the row.
        /// </summary>
        /// <param name="tsCell">The timeseries cell that is created at first.</param>
        /// <param name="rd">The current data record that is read from the target data provider.</param>
        protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if (tsCell.Parameter.DbColumnName == "lt")
            {
                if ((int)rd["land_type_id_final"] == -1)
                    tsCell.Value = "(Total)";
                else
                    tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).Type;
            }
            if (tsCell.Parameter.DbColumnName == "clt")
            {
                if ((int)rd["land_type_id_final"] == -1 || (int)rd["land_type_custom_id"] == -1)
                    tsCell.Value = "(Total)";
                else
                    tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"])
                        .GetCustomLandType((int)rd["land_type_custom_id"]).LandTypeCommonData.CustomName;
            }
        }
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {

            if (tsCell.Parameter.DbColumnName == "f_sn" ||
                tsCell.Parameter.DbColumnName == "f_on" ||
                tsCell.Parameter.DbColumnName == "f_prp" ||
                tsCell.Parameter.DbColumnName == "f_cr" ||
                tsCell.Parameter.DbColumnName == "f_som")
            {
                if ((int)rd["land_type_id_final"] == -1)
                {
                    tsCell.IsEditable = false;
                }
            }
        }

        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_n2o"] = ((double)row["em_n2o"]) + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)GasId.NITROUS_OXIDE, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        #endregion


        #region ILandTypeEmissions Members

        public Emission ComputeEmissions4LandType(short inventoryYear, ArrayList ipccCodeList, short gasId, int landTypeId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            Emission em = null;

            if (landTypeId == -1)
            {
                //Checking Inventory Year
                if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
                {
                    return new Emission(gasId, 0.0, "Gg");
                }
                int inventoryId = Inventory.GetIdByYear(inventoryYear);
                sqlQuery = "SELECT a.frac_leach, a.ef_value5, ";
                sqlQuery += "c.em_unit_id, a.e_nk1 AS e_nk ";
                sqlQuery += "FROM worksheet_3C5 a, inventory b, ipcc_gas_ass c ";
                sqlQuery += "WHERE ";
                sqlQuery += "a.inventory_id = b.inventory_id AND ";
                sqlQuery += "b.[year] = " + inventoryYear.ToString() + " AND ";
                sqlQuery += "a.ipcc_code = c.ipcc_code AND ";
                sqlQuery += "c.gas_id = a.gas_id AND ";
                sqlQuery += "c.worksheet = '" + this.WorksheetName + "' AND ";
                sqlQuery += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                sqlQuery += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlQuery += "a.gas_id = " + gasId.ToString() + " AND ";
                sqlQuery += "a.land_type_id_final = -1";

                dbCmd.CommandText = sqlQuery;
                CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd)
                {
                    double val = 0.0;
                    if (ws3C41 != null)
                    {
                        //FSN
                        val += ws3C41.GetFsnAmount(inventoryId, ShrItems.Country.Code);
                        //FCR
                        val += ws3C41.GetFcrAmount(inventoryId, ShrItems.Country.Code);
                        //FSOM
                        val += ws3C41.GetFsomAmount(inventoryId, ShrItems.Country.Code);
                    }

                    if (wsNapplied != null)
                    {
                        //FON
                        val += wsNapplied.GetTotalFON(inventoryId, ShrItems.Country.Code);
                        val += wsNapplied.GetManagedManureNforPRP_CPP(inventoryId, ShrItems.Country.Code);
                        val += wsNapplied.GetManagedManureNforPRP_SO(inventoryId, ShrItems.Country.Code);
                    }

                    val *= Utilities.Convert2DoubleOrDefault(rd["frac_leach"], 0.0);
                    val *= Utilities.Convert2DoubleOrDefault(rd["ef_value5"], 0.0);
                    val *= N_TO_N2O_CONST;
                    em += new Emission(gasId, val, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                }
                );
            }
            else
            {
                sqlQuery = string.Format(@"SELECT SUM((IIF(IsNull(ws.f_sn), 0, ws.f_sn) + IIF(IsNull(ws.f_on), 0, ws.f_on) + IIF(IsNull(ws.f_prp), 0, ws.f_prp) + 
			                                     IIF(IsNull(ws.f_cr), 0, ws.f_cr) + IIF(IsNull(ws.f_som), 0, ws.f_som)) * IIF(IsNull(ws.frac_leach), 0, ws.frac_leach) * IIF(IsNull(ws.ef_value5), 0, ws.ef_value5)) AS emissions, 
                                    g_ass.em_unit_id, ws.e_nk2 AS e_nk
                                    FROM ((worksheet_3C5 ws 
	                                       INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
	                                       INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} 
                                      AND ws.ipcc_code IN ({1}) 
                                      AND ws.gas_id = {2} 
                                      AND ws.country_code = '{4}'
                                      AND g_ass.worksheet = '{3}'
                                      AND ws.land_type_id_final = {5}
                                    GROUP BY g_ass.em_unit_id, ws.e_nk2", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName, ShrItems.Country.Code, landTypeId);
 
                dbCmd.CommandText = sqlQuery;
                Emission tmpE = null;
                CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
                {
                    tmpE = new Emission(gasId, data);

                    if (gasId == GasId.CARBON_DIOXIDE)
                    {
                        tmpE.Value *= C_TO_CO2_CONST;
                        em += tmpE;
                    }
                    else if (gasId == GasId.NITROUS_OXIDE)
                    {
                        tmpE.Value *= N_TO_N2O_CONST;
                        em += tmpE;
                    }
                    else
                    {
                        em += new Emission(gasId, data);
                    }
                }
                );
            }
            
            return (em ?? new Emission(gasId, 0.0, "Gg"));
        }

        #endregion

        #region ILandTypeActivities Members

        public System.Collections.Generic.IList<Activity> GetActivityList4LandType(short inventoryYear, string ipccCode, int landTypeId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string sqlQuery = string.Empty;
            List<Activity> actList = new List<Activity>();

            //Checking Inventory Year
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
            {
                return actList;
            }

            int inventoryId = Inventory.GetIdByYear(inventoryYear);

            sqlQuery = string.Format(@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.f_sn), 0, w.f_sn) + IIF(ISNULL(w.f_on), 0, w.f_on) + 
                                                                             IIF(ISNULL(w.f_prp), 0, w.f_prp)+ IIF(ISNULL(w.f_cr), 0, w.f_cr) + 
                                                                             IIF(ISNULL(w.f_som), 0, w.f_som)) AS activity, 
	                                       ipcc_ws_ass.activity_unit_id
                                    FROM ((worksheet_3C5 w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
	                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.ipcc_code = '{1}' 
                                      AND w.country_code = '{4}' 
                                      AND w.land_type_id_final = {3}
                                      AND ipcc_ws_ass.worksheet = '{2}'
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id", inventoryYear, ipccCode, WorksheetName, landTypeId, ShrItems.Country.Code);

            dbCmd.CommandText = sqlQuery;
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                double aux = 0.0;

                if (landTypeId == -1)
                {
                    //FSN
                    aux = ws3C41.GetFsnAmount(inventoryId, ShrItems.Country.Code) +
                        wsNapplied.GetTotalFON(inventoryId, ShrItems.Country.Code) +
                        wsNapplied.GetManagedManureNforPRP_CPP(inventoryId, ShrItems.Country.Code) +
                        wsNapplied.GetManagedManureNforPRP_SO(inventoryId, ShrItems.Country.Code) +
                        //FCR
                        ws3C41.GetFcrAmount(inventoryId, ShrItems.Country.Code) +
                        //FSOM
                        ws3C41.GetFsomAmount(inventoryId, ShrItems.Country.Code);
                }
                else
                {
                    aux = Utilities.Convert2DoubleOrDefault(data["activity"], 0.0);
                }

                actList.Add(new Activity("", aux, Convert.ToInt32(data["activity_unit_id"]), (string)data["a_nk"]));
            }
            );

            return actList;
        }

        #endregion

        #region Values abstraction
        private string Fsn { get { return string.Format("{0} (kg N / yr)", getText(856)); } }
        private string Fon { get { return string.Format("{0} (kg N / yr)", getText(858)); } }
        private string Fprp { get { return string.Format("{0} (kg N / yr)", getText(859)); } }
        private string Fcr { get { return string.Format("{0} (kg N / yr)", getText(868)); } }
        private string Fsom { get { return string.Format("{0} (kg N / yr)", getText(869)); } }
        private string FracLeach { get { return string.Format("{0} [kg N / (kg of N additions)]", getText(870)); } }
        private string EmissionFactor { get { return string.Format("{0} [kg N2O-N/(kg N leaching/runoff)]", getText(871)); } }
        private string FinalLandUse { get { return getText(665); } }
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        #endregion

    }
}
