/*
 * Keeps the worksheet_3B4_2 rows, one for each pairing of a managed initial custom land type with
 * soil type id 7 and a managed final custom type whose CustomWetlandType is 0, and derives a
 * carbon figure for each pairing. FillWorksheetData first removes and seeds rows through
 * DeleteInvalidRecords and InitializeData. It then reads them into the table laid out by
 * InitializeIpccDataTable, computing area, stocks and peat soil values as it reads, through
 * GetArea, LandTypeCommonData and the worksheet_3B4_1 worksheet. GetPeatBEmissions sums the same
 * area and stock terms, and AddEmissions adds that total to the CO2 column of the 5A aggregate.
 * Uncertainty limits are stored under the worksheet_3B4_1 key, and XML export and import carry the
 * stored row keys.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;

namespace PRILANIX
{
    #region class ws3B4_2

    /// <summary>
    /// Stored rows hold only keys, documentation and the two notation keys; every numeric column of
    /// the table is recomputed from land type data each time the table is filled.
    /// </summary>
    internal class ws3B4_2 : AWorksheetExt, IDataResetable
    {
        
        #region constructors
        public ws3B4_2(string worksheetName, string xmlElementName) :  base(worksheetName, xmlElementName) { }
        #endregion

        #region Initialize methods
        /// <summary>
        /// No rows are seeded here; rows for this worksheet are created per transition by
        /// InitializeData, called from FillWorksheetData and SaveXmlRecord.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every source row to the target inventory in one INSERT ... SELECT, keeping the
        /// transition keys, gas, documentation and notation keys; numeric values are not stored, so
        /// nothing else needs copying.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();

            string sSql = string.Empty;

            // record_id is not in the column list, so the copied rows do not carry the source
            // rows' ids.
            sSql = "INSERT INTO worksheet_3B4_2 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
            sSql += "documentation, a_nk, e_nk) ";
            sSql += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
            sSql += "documentation, a_nk, e_nk ";
            sSql += "FROM worksheet_3B4_2 WHERE ";
            sSql += "inventory_id = " + sourceInventory.InventoryId.ToString();


            cmdResult.CommandText = sSql;
            CmdExecutor.executeNonQuery(cmdResult);
        }
       #endregion


        #region Fill methods
        /// <summary>
        /// Rebuilds the table layout and the RowIdentifier whose parameters describe each row by
        /// its initial land type, initial custom type and final custom type.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Columns are cleared along with rows so a repeated call starts from an empty layout;
            // adding a column whose name is already present would throw.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn dtCol = null;
            
            // The identifier is bound to the table name, which the SQL expressions below also use
            // to qualify worksheet columns.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            base.Parameters.Clear();

            dtCol = new DataColumn("record_id", Type.GetType("System.Int32"));
            dtCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("LandTypeInit", Type.GetType("System.String"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);

            // The land type name is resolved from cl_land_type through the row's
            // land_type_id_initial.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string,int>(dtCol.Table.TableName, "ilt", this.InitLandUse, "land_type_id_initial") 
            { Expression = "(SELECT type_name FROM cl_land_type WHERE ID = " + ipccDataTable.TableName + ".land_type_id_initial)"});

            dtCol = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);
            // The initial custom name is matched on both land type and custom id, because a custom
            // id is only meaningful together with its lt_id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string,int>(dtCol.Table.TableName, "cltInit", this.SubcategoriesForReportingYear, "clt_id_init")
            { Expression = "(SELECT clt.custom_name FROM qCustomLandTypes clt WHERE clt.lt_id = " + ipccDataTable.TableName + ".land_type_id_initial AND clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });


            dtCol = new DataColumn("LandTypeFinal", Type.GetType("System.String"));
            dtCol.ReadOnly = true;
            // The final land type is a fixed caption for every row, and unlike the other
            // descriptive columns it gets no RowIdentifier parameter.
            dtCol.DefaultValue = "Peatland";
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);
            // The final custom name is resolved from custom_wetland_type by clt_id_final alone.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string,int>(dtCol.Table.TableName, "cltFinal", this.SubcategoriesForReportingYear, "clt_id_final")
            { Expression = "(SELECT clt.custom_name FROM custom_wetland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });

            // Area is filled from GetArea on load and is read-only in the grid.
            dtCol = new DataColumn("area", Type.GetType("System.Double"));
            dtCol.ReadOnly = true;
            ipccDataTable.Columns.Add(dtCol);

            // This column and the next three are set on each load from the custom land types and
            // the peat soil figure; ModifyRow never writes them back.
            dtCol = new DataColumn("stocks_after_conv", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("stocks_before_conv", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("carbon_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("em_peat_soil", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("documentation", Type.GetType("System.String"));
            dtCol.AllowDBNull = true;
            ipccDataTable.Columns.Add(dtCol);

            // Empty string is the same value InitializeData inserts for a new row, so fresh table
            // rows and fresh database rows agree.
            dtCol = new DataColumn("a_nk", Type.GetType("System.String"));
            dtCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dtCol);

            dtCol = new DataColumn("e_nk", Type.GetType("System.String"));
            dtCol.DefaultValue = "";
            ipccDataTable.Columns.Add(dtCol);
        }

        /// <summary>
        /// Prunes invalid rows, seeds missing ones for every inventory, then loads the current
        /// inventory's rows with computed values into the table.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = "";

            ipccDataTable.Clear();

            try
            {
                // All final custom types are taken from the land type the current IPCC category
                // names as its final type.
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                foreach (LandType lt in Managers.MngLandType.GetItems())
                {
                    foreach (ICustomLandType clt in lt.ListCustomLandType)
                    {
                        // Unmanaged initial types are skipped without deleting anything, so their
                        // existing rows remain in the database but are not re-seeded.
                        if (clt.LandTypeCommonData.Managed == false)
                            continue;

                        // Any managed initial type without soil type 7 loses all its rows for this
                        // country and category, in every inventory, before the next type is
                        // examined.
                        if (clt.LandTypeCommonData.SoilTypeId != 7)
                        {
                            DeleteInvalidRecords(lt, clt);
                            continue;
                        }

                        foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                        {
                            if (cltFinal.LandTypeCommonData.Managed == false)
                                continue;

                            // The cast requires every custom type under the final land type to be
                            // a CustomLandTypeWetland; another type would throw here.
                            if (((CustomLandTypeWetland)cltFinal).CustomWetlandType != 0)
                            {
                                // Rows with this final id are deleted for every initial type; the
                                // delete repeats once for each qualifying initial type.
                                DeleteInvalidRecords(cltFinal);
                                continue;
                            }
                            // A pairing rejected by IsTransissionValid has its rows removed
                            // through LandTypeCommonData rather than through this class.
                            if (!LandTypeCommonData.IsTransissionValid(clt, cltFinal))
                            {
                                LandTypeCommonData.DeleteTransition("worksheet_3B4_2", clt, cltFinal);
                                continue;
                            }
                            // Ensures a row for this pairing exists in every inventory year, not
                            // only the current one.
                            this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, clt, cltFinal);
                        }
                    }
                }

                // Reads only the keys and text fields; ordering by initial land type, initial
                // custom id and final custom id gives the grid a stable row order.
                sSql = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                sSql += "a.documentation, a.a_nk, a.e_nk, a.land_type_id_initial ";
                sSql += "FROM worksheet_3B4_2 a WHERE ";
                sSql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sSql += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                sSql += "ORDER BY a.land_type_id_initial, a.clt_id_init, a.clt_id_final";

                cmdResult.CommandText = sSql;
                CmdExecutor.executeReader(cmdResult, (IDataRecord rd) =>
                {
                    DataRow dtRow;
                    LandType landTypeInitial = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
                    ICustomLandType cltInitial = landTypeInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    // as yields null when the final custom type is not a CustomLandTypeWetland,
                    // and such a row is skipped below together with unresolved initial types.
                    CustomLandTypeWetland cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                    if ((cltInitial == null) || (cltFinal == null))
                        return;

                    dtRow = ipccDataTable.NewRow();
                    dtRow["record_id"] = rd["record_id"];
                    dtRow["LandTypeInit"] = landTypeInitial;
                    dtRow["CustomLandTypeInit"] = cltInitial;
                    dtRow["CustomLandTypeFinal"] = cltFinal;
                    // Area comes from afolu_annual_area for the current inventory and this exact
                    // transition.
                    dtRow["area"] = GetArea(ShrItems.CurrentInventory.InventoryId, landTypeInitial.Id, cltInitial.Id, cltFinal.Id);
                    dtRow["stocks_after_conv"] = cltFinal.DefaultBiomassStockAfter;
                    // The before-conversion stock depends on both ends of the transition, so it
                    // comes from LandTypeCommonData rather than from either type alone.
                    dtRow["stocks_before_conv"] = LandTypeCommonData.GetBiomassStock(cltInitial, cltFinal);
                    dtRow["carbon_fraction"] = cltFinal.DefaultCarbonFractionDryMatter;
                    dtRow["documentation"] = rd["documentation"];
                    dtRow["a_nk"] = rd["a_nk"];
                    dtRow["e_nk"] = rd["e_nk"];
                    // Peat soil emissions are taken from the worksheet_3B4_1 worksheet for the
                    // current inventory year.
                    dtRow["em_peat_soil"] = GetPeatSoilEmissions(ShrItems.CurrentInventory.Year, ShrItems.IpccCategory.IpccCode, landTypeInitial.Id, cltInitial.Id, cltFinal.Id);
                    ipccDataTable.Rows.Add(dtRow);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Delegates to the worksheet created under the name worksheet_3B4_1; if that name does not
        /// yield a ws3B4_1, the result is 0.
        /// </summary>
        private double GetPeatSoilEmissions(short year, string ipccCode, int landTypeIdInitial, int landTypeCustomIdInit, int landTypeCustomIdFinal)
        {
            ws3B4_1 wsA = WSManager.CreateWSByName("worksheet_3B4_1") as ws3B4_1;

            if (wsA == null)
                return 0;

            return wsA.GetPeatSoilEmissions(year, ipccCode, landTypeIdInitial, landTypeCustomIdInit, landTypeCustomIdFinal);
        }

        protected override void AddRow(DataRow row)
        {

        }
        /// <summary>
        /// Persists only documentation and the two notation keys. Single quotes are doubled, so a
        /// key typed as O'K is written as 'O''K'; documentation goes through
        /// FormatStringToQueryValue with NULL as its fallback.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            String sSql = "";
            DbCommand cmdResult = CmdFactory.getDbCommand();


            sSql = "UPDATE worksheet_3B4_2 SET ";
            sSql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            sSql += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            sSql += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            sSql += "WHERE record_id = " + row["record_id"].ToString();

            cmdResult.CommandText = sSql;
            CmdExecutor.executeNonQuery(cmdResult);
        }

        protected override void DeleteRow(DataRow row)
        {

        }
        #endregion

        #region Calc methods methods



        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }



        /// <summary>
        /// Reports zero Gg for any gas and year; the figure from GetPeatBEmissions is added to
        /// output by AddEmissions rather than here.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return new Emission(gasId, 0.0D, "Gg");
        }

        /// <summary>
        /// Sums area times the stock change times the carbon fraction, divided by 1000, over the
        /// matching rows of the inventory for the given year. Passing -1 removes a filter, so all
        /// -1 covers every row of the category.
        /// </summary>
        public double GetPeatBEmissions(short inventoryYear, string ipccCode, int landTypeIdInitial, int landTypeCustomIdInit, int landTypeCustomIdFinal)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = "";

            int iInventoryId = 0;
            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // which is turned into a zero result.
                iInventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return 0.0D;
            }
            

            sSql = "SELECT a.land_type_id_initial, a.clt_id_init, a.clt_id_final ";
            sSql += "FROM " + this.WorksheetName + " a ";
            sSql += "WHERE ";
            sSql += "a.inventory_id = " + iInventoryId.ToString() + " AND ";
            sSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "a.ipcc_code = '" + ipccCode + "'";
            // The initial land type and initial custom id are filtered together, both controlled
            // by landTypeIdInitial; landTypeCustomIdInit alone never filters.
            if (landTypeIdInitial != -1)
            {
                sSql += " AND a.land_type_id_initial = " + landTypeIdInitial.ToString() + " AND ";
                sSql += "a.clt_id_init = " + landTypeCustomIdInit.ToString();
            }
            if (landTypeCustomIdFinal != -1)
            {
                sSql += " AND a.clt_id_final = " + landTypeCustomIdFinal.ToString();
            }

            cmdResult.CommandText = sSql;
            double dblValue = 0.0D;
            CmdExecutor.executeReader(cmdResult, (IDataRecord rd) =>
            {
                ICustomLandType cltInitial = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]).GetCustomLandType((int)rd["clt_id_init"]);
                // The final custom type is always looked up under land type id 4, whatever the
                // category's own final land type is.
                CustomLandTypeWetland cltFinal = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                if ((cltInitial == null) || (cltFinal == null))
                    return;

                // An initial type that is itself a CustomLandTypeWetland with CustomWetlandType 0
                // contributes nothing.
                if ((cltInitial is CustomLandTypeWetland) && (((CustomLandTypeWetland)cltInitial).CustomWetlandType == 0))
                    return;

                // Example: area 10, stock after 5, stock before 2, carbon fraction 0.5 gives 10 *
                // ((5 - 2) * 0.5) / 1000 = 0.015; a stock that falls gives a negative term.
                dblValue += this.GetArea(iInventoryId, (int)rd["land_type_id_initial"], (int)rd["clt_id_init"], (int)rd["clt_id_final"]) *
                            ((cltFinal.DefaultBiomassStockAfter - LandTypeCommonData.GetBiomassStock(cltInitial, cltFinal)) * cltFinal.DefaultCarbonFractionDryMatter) / 1000;
            });

            return dblValue;
        }

        /// <summary>
        /// Sums area_change over afolu_annual_area rows of the given inventory and country for one
        /// transition into land type 4, so several matching rows add together.
        /// </summary>
        private double GetArea(int inventoryId, int landTypeIdInitial, int landTypeCustomIdInit, int landTypeCustomIdFinal)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            String sSql = String.Empty;

            double dblAreaChange = 0.0;
            sSql = "SELECT land_type_id_initial, land_type_custom_id_initial, area_change as area FROM afolu_annual_area WHERE ";
            sSql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "land_type_id_initial = " + landTypeIdInitial.ToString() + " AND ";
            sSql += "land_type_id_final = 4 AND ";
            sSql += "land_type_custom_id_initial = " + landTypeCustomIdInit.ToString() + " AND ";
            sSql += "land_type_custom_id_final = " + landTypeCustomIdFinal.ToString();

            cmdResult.CommandText = sSql;
            CmdExecutor.executeReader(cmdResult, (IDataRecord rd) =>
            {
                // A row whose initial land type is also 4 counts only when its initial custom type
                // resolves to a CustomLandTypeWetland with a nonzero CustomWetlandType.
                if ((int)rd["land_type_id_initial"] == 4)
                {
                    CustomLandTypeWetland cltW = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["land_type_custom_id_initial"]) as CustomLandTypeWetland;
                    if ((cltW == null) || (cltW.CustomWetlandType == 0))
                        return;
                }
                // A missing area value adds 0, because 0 is passed as the default.
                dblAreaChange += Utilities.Convert2DoubleOrDefault(rd["area"], 0);
            });

            return dblAreaChange;

        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            List<Activity> activityList = new List<Activity>();
            return activityList;
        }

        /// <summary>
        /// Reads the activity data limits stored under worksheet_3B4_1. With no row the limits are
        /// left as they were; with several rows the last one read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sSql += "worksheet = 'worksheet_3B4_1'";

            cmdResult.CommandText = sSql;


            CmdExecutor.executeReader(cmdResult, (data) =>
            {
                // The double casts throw if a stored limit is NULL.
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];

            });
        }
        /// <summary>
        /// Same lookup as FillAdUncertainties, narrowed to the gas in param.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sSql += "worksheet = 'worksheet_3B4_1' AND ";
            sSql += "gas_id = " + param.Gas.Id.ToString();

            cmdResult.CommandText = sSql;

            CmdExecutor.executeReader(cmdResult, (data) =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Updates the limits row, then inserts it if the update touched nothing. Saving uses the
        /// current inventory, while FillAdUncertainties reads param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "UPDATE uncertainty_ad_ext SET ";
            sSql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sSql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sSql += "WHERE ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sSql += "worksheet = 'worksheet_3B4_1'";

            cmdResult.CommandText = sSql;

            int iCont = CmdExecutor.executeNonQuery(cmdResult);

            // Zero affected rows means no row existed yet for this country, inventory, category
            // and worksheet key.
            if (iCont == 0)
            {
                sSql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sSql += "'" + ShrItems.Country.Code + "', ";
                sSql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sSql += "'" + param.IpccCategory.IpccCode + "', ";
                sSql += "'worksheet_3B4_1', ";
                sSql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sSql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmdResult.CommandText = sSql;
                CmdExecutor.executeNonQuery(cmdResult);
            }
        }

        /// <summary>
        /// Same update-then-insert as SaveAdUncertainties, with gas_id added to both the match and
        /// the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "UPDATE uncertainty_ef_ext SET ";
            sSql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sSql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sSql += "WHERE ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sSql += "worksheet = 'worksheet_3B4_1' AND ";
            sSql += "gas_id = " + param.Gas.Id.ToString();

            cmdResult.CommandText = sSql;

            int iCont = CmdExecutor.executeNonQuery(cmdResult);

            if (iCont == 0)
            {
                sSql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sSql += "'" + ShrItems.Country.Code + "', ";
                sSql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sSql += "'" + param.IpccCategory.IpccCode + "', ";
                sSql += "'worksheet_3B4_1', ";
                sSql += param.Gas.Id.ToString() + ", ";
                sSql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sSql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmdResult.CommandText = sSql;
                CmdExecutor.executeNonQuery(cmdResult);
            }

        }

        #endregion Calc methods methods

        #region Common Methods

        #region Common methods XML
        /// <summary>
        /// Writes one record/worksheet3B42 element per stored row of the current inventory, holding
        /// raw database ids and text fields; SaveXmlRecord reads the children back in this same
        /// order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            String sSqlQuery = String.Empty;
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            sSqlQuery = "SELECT gas_id, land_type_id_initial, clt_id_init, clt_id_final, documentation, a_nk, e_nk ";
            sSqlQuery += "FROM worksheet_3B4_2 WHERE ";
            sSqlQuery += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sSqlQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSqlQuery += "ipcc_code = '" + ipccCode + "'";

            cmdResult.CommandText = sSqlQuery;
            CmdExecutor.executeReader(cmdResult, (IDataRecord rd) =>
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlRowElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B42");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
                xmlDataElement.InnerText = rd["land_type_id_initial"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                // A NULL documentation is written as an empty element carrying nil="true" in the
                // XML Schema instance namespace, so it can be told apart from an empty string.
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRowElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlRowElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record, maps its custom type ids through LandType.LandTypeImportIds,
        /// inserts it into the current inventory, and then seeds the same transition in every other
        /// inventory.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();

            // ReadToFollowing only moves forward, so these reads must follow the element order
            // written by FillXmlWorksheetData.
            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for categories outside ipccList are dropped before handleIpccCode is called,
            // so the callback sees only accepted codes.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ltIdInit");
            string ltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are quoted with single quotes doubled, ready to be placed directly in
            // the INSERT.
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // The nil marker is checked by the qualified name xsi:nil, so NULL is restored only
            // when the incoming document uses that prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // A record is inserted only when both the initial custom id and the final custom id
            // under land type 4 have entries in the import map; otherwise it is skipped silently.
            if (LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[4].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                string sSqlQuery = "INSERT INTO worksheet_3B4_2 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
                sSqlQuery += "a_nk, e_nk, documentation) VALUES (";
                sSqlQuery += ShrItems.CurrentInventory.InventoryId.ToString() + ", '";
                sSqlQuery += countryCode.Replace("'", "''") + "', '";
                sSqlQuery += ipccCode + "', ";
                sSqlQuery += Convert.ToInt32(gasId).ToString() + ", ";
                sSqlQuery += Convert.ToInt32(ltIdInit).ToString() + ", ";
                // The exported custom ids are replaced by their mapped ids, while the initial land
                // type id is written unchanged.
                sSqlQuery += LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)][Convert.ToInt32(cltIdInit)] + ", ";
                sSqlQuery += LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdFinal)] + ", ";
                sSqlQuery += adNotationKey + ", " + emNotationKey + ", ";
                sSqlQuery += documentation + ")";

                cmdResult.CommandText = sSqlQuery;
                CmdExecutor.executeNonQuery(cmdResult);

                // Passes the mapped custom types so that InitializeData adds default rows for this
                // transition in every other inventory.
                this.InitializeData(countryCode, ipccCode, 
                    Managers.MngLandType.GetItem(Convert.ToInt32(ltIdInit)).GetCustomLandType(LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)][Convert.ToInt32(cltIdInit)]), 
                    Managers.MngLandType.GetItem(4).GetCustomLandType(LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdFinal)]));
            }
        }
        #endregion
        /// <summary>
        /// Deletes all rows of one inventory and category for the country code held in
        /// LandType.LandTypeImportCountryCode, not the current country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "DELETE FROM worksheet_3B4_2 WHERE ";
            sSql += "country_code = @countryCode AND ";
            sSql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sSql += "ipcc_code = @ipccCode";

            cmdResult.CommandText = sSql;
            AddParameter(cmdResult, "@countryCode", LandType.LandTypeImportCountryCode);
            AddParameter(cmdResult, "@ipccCode", ipccCode);
            CmdExecutor.executeNonQuery(cmdResult);
        }

        /// <summary>
        /// Adds a named parameter to cmd; a null value is sent as DBNull.Value.
        /// </summary>
        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value ?? (object)DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Only the 5A aggregate is affected. Example: a total of 0.015 from GetPeatBEmissions over
        /// its codes adds 0.015 * 44 / 12 = 0.055 to em_co2.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            if (ipccAggList.IpccCode96 == "5A")
            {
                double dblTotEm = 0;
                foreach (String ipccCode in ipccAggList.IpccCodeList)
                    dblTotEm += this.GetPeatBEmissions(year, ipccCode, -1, -1, -1);

                row["em_co2"] = (double)row["em_co2"] + dblTotEm * (44.0 / 12);
            }
        }
        #endregion

        #region UncertaintyAnalysis methods

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) { }

        #endregion


        #region Population Methods
        /// <summary>
        /// Returns true when at least one row exists for this inventory, country, category and
        /// transition, which InitializeData uses to avoid inserting duplicates.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "SELECT COUNT(*) FROM worksheet_3B4_2 WHERE ";
            sSql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sSql += "country_code = @countryCode AND ";
            sSql += "ipcc_code = @ipccCode AND ";
            sSql += "land_type_id_initial = " + cltI.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            sSql += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sSql += "clt_id_final = " + cltF.Id.ToString();

            cmdResult.CommandText = sSql;
            AddParameter(cmdResult, "@countryCode", countryCode);
            AddParameter(cmdResult, "@ipccCode", ipccCode);
            
            if ((int)CmdExecutor.executeScalar(cmdResult) == 0)
                return false;
            
            return true;
        }

        /// <summary>
        /// Inserts a default row (gas 1, NULL documentation, empty notation keys) for this
        /// transition into each existing inventory that lacks one. With three inventories of which
        /// one already has the row, two rows are inserted.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();

            string sSql = string.Empty;
            
            // Iteration runs over a copy of the dictionary returned by GetExistingInventoryYears.
            Dictionary<int, short> existingInventoryYears = new Dictionary<int, short>(Inventory.GetExistingInventoryYears());

            foreach (KeyValuePair<int,short> pair in existingInventoryYears)
            {
                if (!this.DataInitialized(countryCode, pair.Key, ipccCode, cltI, cltF))
                {
                    sSql = "INSERT INTO worksheet_3B4_2 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
                    sSql += "documentation, a_nk, e_nk) VALUES (";
                    // The key of each pair is used as the inventory id, both in the existence
                    // check and in the insert.
                    sSql += pair.Key + ", ";
                    sSql += "@countryCode, ";
                    sSql += "@ipccCode, 1, ";
                    sSql += cltI.LandTypeCommonData.LandType.Id.ToString() + ", " + cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    sSql += "NULL, '', '')";

                    cmdResult.CommandText = sSql;
                    // One command object is reused for every inventory, so its parameters are
                    // cleared before the two are added again.
                    cmdResult.Parameters.Clear();
                    AddParameter(cmdResult, "@countryCode", countryCode);
                    AddParameter(cmdResult, "@ipccCode", ipccCode);
                    CmdExecutor.executeNonQuery(cmdResult);
                }                
            }
        }

        /// <summary>
        /// Removes rows with this final custom id for the current country and category in every
        /// inventory, whatever their initial type.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "DELETE FROM worksheet_3B4_2 WHERE ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sSql += "clt_id_final = " + cltF.Id.ToString();

            cmdResult.CommandText = sSql;
            CmdExecutor.executeNonQuery(cmdResult);

        }

        /// <summary>
        /// Removes rows with this initial land type and initial custom id for the current country
        /// and category in every inventory.
        /// </summary>
        public void DeleteInvalidRecords(LandType ltInitial, ICustomLandType cltI)
        {
            DbCommand cmdResult = CmdFactory.getDbCommand();
            string sSql = string.Empty;

            sSql = "DELETE FROM worksheet_3B4_2 WHERE ";
            sSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sSql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sSql += "land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
            sSql += "clt_id_init = " + cltI.Id.ToString();

            cmdResult.CommandText = sSql;
            CmdExecutor.executeNonQuery(cmdResult);
        }
        #endregion


        #region text
        /// <summary>
        /// Display texts looked up with getText; SubcategoriesForReportingYear and InitLandUse
        /// serve as captions for the RowIdentifier parameters.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        /// <summary>
        /// This caption and the next two join two getText texts with a single space.
        /// </summary>
        private string StocksAfterConv
        {
            get { return getText(770) + " " + getText(703); }
        }
        private string StocksBeforeConv
        {
            get { return getText(757) + " " + getText(703); }
        }
        private string CarbonFraction
        {
            get { return getText(660) + " " +getText(661); }
        }
        private string InitLandUse
        {
            get { return getText(664); }
        }

        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Scoped by the current country and IPCC category, whereas ClearDatabaseTables uses
            // the import country code.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B4_2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
    #endregion
}
