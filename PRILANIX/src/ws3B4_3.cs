/*
 * Keeps one row per pairing of a managed initial custom land type with a final custom peatland
 * type, for each inventory, country and IPCC code, and computes emissions from the extracted peat
 * stored in those rows. FillWorksheetData first syncs the table with the current land type
 * settings: it deletes rows that no longer qualify and inserts blank rows for valid transitions
 * through InitializeData. It then loads the rows into the grid, adding a carbon fraction chosen by
 * the stored calculation type and on-site values summed from worksheets 3B4_1 and 3B4_2.
 * ComputeEmissions repeats that arithmetic per row. XML export and import are written and read in
 * the same element order, and imported ids are remapped through LandType.LandTypeImportIds.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Xml.Schema;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for extracted peat; ModifyRow writes back only extracted_peat, documentation and
    /// the two notation keys, so the derived carbon fraction and on-site columns exist only in
    /// memory.
    /// </summary>
    class ws3B4_3 : AWorksheetExt, IDataResetable
    {
        #region properties
        /// <summary>
        /// Caption shared by the initial and final custom subcategory identifiers.
        /// </summary>
        private string SubcategoriesForReportingYear { get { return getText((ETextIDsExt)666); } }
        /// <summary>
        /// Caption of the extracted peat activity parameter, with its unit text appended to the
        /// localized label.
        /// </summary>
        private string ExtractedPeat { get { return string.Format("{0} {1}", getText((ETextIDsExt)799), "(tonne or m3/year)"); } }
        private string CarbonFraction { get { return string.Format("{0} tonne or m3 {1}", getText((ETextIDsExt)802), "(tonne C/ tonne or m3 peat)"); } }
        /// <summary>
        /// Caption of the initial land type identifier column.
        /// </summary>
        private string InitLandUse { get { return getText((ETextIDsExt)664); } }
        #endregion

        #region constructors

        public ws3B4_3(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        { }
        #endregion

        #region ws methods

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// Inserts only the calculation type row, with type 9 and the code fixed as 3.B.4.a.i
        /// instead of the current category's code; the worksheet rows themselves come from
        /// InitializeData.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {            
            DbCommand cmd = CmdFactory.getDbCommand();

            string sCmdText = "INSERT INTO worksheet_calculation_type (inventory_id, country_code, ipcc_code, worksheet, calculation_type_id) ";
            sCmdText += "VALUES (" + inventory.InventoryId.ToString() + ", '" + country.Code + "', ";
            sCmdText += "'3.B.4.a.i', '" + this.WorksheetName + "', 9)";

            cmd.CommandText = sCmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        /// <summary>
        /// Copies every worksheet row of the source inventory into the target and keeps country,
        /// code, gas, land ids and user values; record_id is not in the column list. The
        /// calculation type rows for this worksheet are then copied too, so FillWorksheetData in
        /// the target finds the same VOL or WET choice.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "INSERT INTO worksheet_3B4_3 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
            sCmdText += "extracted_peat, documentation, a_nk, e_nk) ";
            sCmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
            sCmdText += "extracted_peat, documentation, a_nk, e_nk ";
            sCmdText += "FROM worksheet_3B4_3 WHERE ";
            sCmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = sCmdText;
            CmdExecutor.executeNonQuery(cmd);

            // Placeholders are bound in order: target inventory id, source inventory id, worksheet
            // name.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "INSERT INTO worksheet_calculation_type (inventory_id, country_code, ipcc_code, worksheet, calculation_type_id) " +
                "SELECT ?, country_code, ipcc_code, worksheet, calculation_type_id FROM worksheet_calculation_type WHERE inventory_id = ? AND worksheet = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId, WorksheetName));
        }

        /// <summary>
        /// Rows, columns, RowIdentifier and Parameters are all cleared first, so calling this again
        /// rebuilds the schema without duplicate columns or parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn inputColumn = null;

            // A fresh identifier per call, tied to the table name used in the Expression
            // subqueries below.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            //input columns
            inputColumn = new System.Data.DataColumn("record_id", typeof(System.Int32));
            inputColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(inputColumn);

            inputColumn = new System.Data.DataColumn("LandTypeInit", typeof(String));
            inputColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(inputColumn);
            // The "ilt" identifier reads the land type name by a correlated subquery on
            // land_type_id_initial.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int /* key of condition*/ >(inputColumn.Table.TableName, "ilt", this.InitLandUse, "land_type_id_initial")
            {
                Expression = "(SELECT type_name FROM cl_land_type WHERE ID = " + ipccDataTable.TableName + ".land_type_id_initial)"
            });

            inputColumn = new System.Data.DataColumn("CustomLandTypeInit", typeof(ICustomLandType));
            inputColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(inputColumn);
            // The initial custom subcategory name is looked up in custom_wetland_type by
            // clt_id_init.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int /* key of condition*/ >(inputColumn.Table.TableName, "cltInit", this.SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM custom_wetland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            // No identifier is registered and FillWorksheetData never sets this column, so each
            // row shows the "Peatland" default from NewRow.
            inputColumn = new System.Data.DataColumn("LandTypeFinal", typeof(String));
            inputColumn.ReadOnly = true;
            inputColumn.DefaultValue = "Peatland";
            ipccDataTable.Columns.Add(inputColumn);
                           
            // Holds the final custom type object; its identifier resolves the name by
            // clt_id_final.
            inputColumn = new System.Data.DataColumn("CustomLandTypeFinal", typeof(ICustomLandType));
            inputColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(inputColumn);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int /* key of condition*/ >(inputColumn.Table.TableName, "cltFinal", this.SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_wetland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            // extracted_peat is the only timeseries parameter, registered as activity data with
            // its notation key in a_nk.
            inputColumn = new System.Data.DataColumn("extracted_peat", typeof(double));
            ipccDataTable.Columns.Add(inputColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(inputColumn, this.ExtractedPeat, ParameterType.ActivityData, "a_nk"));

            // carbon_fraction and em_peat_onsite have no parameter and are filled only by
            // FillWorksheetData.
            inputColumn = new DataColumn("carbon_fraction", typeof(double));
            ipccDataTable.Columns.Add(inputColumn);

            inputColumn = new DataColumn("em_peat_onsite", typeof(double));
            ipccDataTable.Columns.Add(inputColumn);

            //notation keys and documentation
            inputColumn = new System.Data.DataColumn("documentation", typeof(String));
            inputColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(inputColumn);

            inputColumn = new System.Data.DataColumn("a_nk", typeof(String));
            // An empty default matches the '' that InitializeData inserts for new rows.
            inputColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(inputColumn);

            inputColumn = new System.Data.DataColumn("e_nk", typeof(String));
            inputColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(inputColumn);
        }

        /// <summary>
        /// Works in two phases: it first deletes or creates database rows to match the land type
        /// setup, then reads the rows for the current inventory, country and code into the grid.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {            
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = "";
            ipccDataTable.Clear();

            try
            {
                // All final custom types are taken from the category's final land type.
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);
                foreach (LandType lt in Managers.MngLandType.GetItems())
                {
                    foreach (ICustomLandType icltI in lt.ListCustomLandType)
                    {
                        // Unmanaged initial types are skipped, so their rows are neither deleted
                        // nor created here.
                        if (icltI.LandTypeCommonData.Managed)
                        {
                            // An initial type whose soil type id is not 7 loses its rows for this
                            // country and code in every inventory, because DeleteInvalidRecords
                            // has no inventory filter.
                            if ((int)icltI.LandTypeCommonData.SoilTypeId != 7)
                            {
                                this.DeleteInvalidRecords(lt, icltI);
                            }
                            else
                            {
                                foreach (ICustomLandType icltF in ltFinal.ListCustomLandType)
                                {
                                    if (icltF.LandTypeCommonData.Managed)
                                    {
                                        // A final type with a non-zero CustomWetlandType has every
                                        // row pointing to it as final deleted. This runs again for
                                        // each qualifying initial type, and the repeats are
                                        // harmless deletes.
                                        if ((int)((CustomLandTypeWetland)icltF).CustomWetlandType != 0)
                                        {
                                            this.DeleteInvalidRecords(icltF);
                                        }
                                        else if (!LandTypeCommonData.IsTransissionValid(icltI, icltF))
                                        {
                                            LandTypeCommonData.DeleteTransition("worksheet_3B4_3", icltI, icltF);
                                        }
                                        else
                                        {
                                            // A valid pair gets a blank row in each existing
                                            // inventory that lacks one; existing rows keep their
                                            // values.
                                            this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, icltI, icltF);                                            
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                      
                // Read once for the current inventory and applied to every row loaded below.
                CalculationType ct = Managers.MngCalcType.getStoredCalculationType(ShrItems.CurrentInventory.InventoryId, ShrItems.IpccCategory.IpccCode, this.WorksheetName);

                sCmdText = "SELECT a.record_id, a.land_type_id_initial, a.clt_id_init, a.clt_id_final, a.extracted_peat, ";
                sCmdText +="a.documentation, a.a_nk, a.e_nk ";
                sCmdText += "FROM worksheet_3B4_3 a ";
                sCmdText += "WHERE ";
                sCmdText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sCmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sCmdText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                // Sorting groups the grid by initial land type, then by initial and final custom
                // ids.
                sCmdText += "ORDER BY a.land_type_id_initial, a.clt_id_init, a.clt_id_final";
               
                cmd.CommandText = sCmdText;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    LandType Lti = Managers.MngLandType.GetItem((int)rd["land_type_id_initial"]);
                    ICustomLandType icltInit = Lti.GetCustomLandType((int)rd["clt_id_init"]);
                    // The as cast gives null when the final id does not resolve to a wetland type.
                    CustomLandTypeWetland icltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;

                    // Rows whose initial or final custom type no longer resolves are skipped in
                    // the grid but stay in the table.
                    if (icltInit != null && icltFinal != null)
                    {                                    
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];

                        row["LandTypeInit"] = Lti;
                        row["CustomLandTypeInit"] = icltInit;
                        row["CustomLandTypeFinal"] = icltFinal;

                        row["extracted_peat"] = rd["extracted_peat"];
                        
                        // VOL takes the volume default and WET the weight default from the final
                        // type. Any other abbreviation, or no stored type, leaves carbon_fraction
                        // as DBNull.
                        if (ct != null)
                        {
                            if (ct.Abbreviation == "VOL")
                            {
                                row["carbon_fraction"] = icltFinal.DefaultCarbonFractionAirDryPeatVolume;
                            }
                            else if (ct.Abbreviation == "WET")
                            {
                                row["carbon_fraction"] = icltFinal.DefaultCarbonFractionAirDryPeatWeight;
                            }
                        }
                        
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
                        // Derived per row from the current inventory year, category and the three
                        // land ids through GetPeatOnSite.
                        row["em_peat_onsite"] = this.GetPeatOnSite(ShrItems.CurrentInventory.Year, ShrItems.IpccCategory.IpccCode, Lti.Id, icltInit.Id, icltFinal.Id);

                        ipccDataTable.Rows.Add(row);
                    }
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Creates worksheet 3B4_1 and 3B4_2 by name and adds their values for the same transition,
        /// for example 1.5 + 0.25 = 1.75. It returns 0 when either cannot be created as the
        /// expected type.
        /// </summary>
        private double GetPeatOnSite(short year, string ipccCode, int landTypeIdInit, int landTypeCustomIdInit, int landTypeCustomIdFinal)
        {
            ws3B4_1 ws1 = WSManager.CreateWSByName("worksheet_3B4_1") as ws3B4_1;
            ws3B4_2 ws2 = WSManager.CreateWSByName("worksheet_3B4_2") as ws3B4_2;
            if(ws1 == null || ws2 == null)
            {
                return 0;
            }

            double val1 = ws1.GetPeatSoilEmissions(year, ipccCode, landTypeIdInit, landTypeCustomIdInit, landTypeCustomIdFinal);
            double val2 = ws2.GetPeatBEmissions(year, ipccCode, landTypeIdInit, landTypeCustomIdInit, landTypeCustomIdFinal);

            return val1 + val2;
        }

        /// <summary>
        /// Does nothing; in this class rows are inserted only by InitializeData and SaveXmlRecord.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Updates by record_id only the user-editable fields, doubling single quotes in the
        /// notation keys so they stay inside the SQL literals.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sCmdText = "";
            DbCommand cmd = CmdFactory.getDbCommand();
            
            sCmdText = "UPDATE worksheet_3B4_3 SET ";
            sCmdText += "extracted_peat = " + Utilities.FormatNumberToQueryValue(row["extracted_peat"]) + ", ";
            sCmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            sCmdText += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            sCmdText += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            sCmdText += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = sCmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Does nothing; rows are removed by DeleteInvalidRecords, DeleteTransition,
        /// ClearDatabaseTables and ResetData.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        #endregion ws methods

        #region emissions methods

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Passes an empty 1996 code, so the 5A early return does not apply and on-site values are
        /// always added.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }
        /// <summary>
        /// Per matching row: extracted_peat × carbon fraction / 1000, plus on-site values unless
        /// the 1996 code is 5A or 5D, then × 44 / 12. For example, 2000 × 0.5 / 1000 = 1.0, plus
        /// 0.5 on-site = 1.5, then × 44 / 12 = 5.5.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // For 5A the result is zero without touching the database.
            if (ipccCode96 == "5A")
            {
                return new Emission(gasId, 0.0, "Gg");
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string sCmdText = "";

            try
            {                            
                sCmdText = "SELECT a.inventory_id, a.extracted_peat, a.land_type_id_initial, ";
                sCmdText += "c.em_unit_id, a.e_nk AS e_nk, a.clt_id_init, a.clt_id_final, a.ipcc_code ";
                // The inventory join supplies the year filter and ipcc_gas_ass supplies the unit
                // and limits rows to gases assigned to this worksheet. The custom_wetland_type
                // join keeps only rows whose final type has wetland_type 'P' in the same country.
                sCmdText += "FROM (((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                sCmdText += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                sCmdText += " INNER JOIN custom_wetland_type d ON (";
                sCmdText += "d.wetland_type = 'P' AND ";
                sCmdText += "d.country_code = a.country_code AND ";
                sCmdText += "a.clt_id_final = d.ID)) ";
                sCmdText += "WHERE ";
                sCmdText += "c.worksheet = '" + this.WorksheetName + "' AND ";
                sCmdText += "b.[year] = " + inventoryYear.ToString() + " AND ";
                sCmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                // The aggregation list becomes the SQL IN list, so one call sums several IPCC
                // codes.
                sCmdText += "a.ipcc_code IN (" + (IpccAggList.GetQueryFromIpccList(ipccCodeList)) + ") AND ";
                sCmdText += "a.gas_id = " + gasId.ToString() + " ";


                cmd.CommandText = sCmdText;
                Emission em = null;
                Emission tmpEm = null;
                CmdExecutor.executeReader(cmd, delegate (IDataRecord rd)
                {
                    // The final type is resolved in land type 4; rows that do not resolve to a
                    // wetland type add nothing.
                    CustomLandTypeWetland icltFinal = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;
                    if(icltFinal == null)
                    {
                        return;
                    }
                    // The calculation type is looked up per row from that row's own inventory and
                    // code, unlike FillWorksheetData, which uses the current inventory's type for
                    // all rows.
                    CalculationType ct = Managers.MngCalcType.getStoredCalculationType((int)rd["inventory_id"], (string)rd["ipcc_code"], this.WorksheetName);            
                    double defCarbonFraction = 0;
                    if (ct != null)
                    {
                        if (ct.Abbreviation == "VOL")
                        {
                            defCarbonFraction = icltFinal.DefaultCarbonFractionAirDryPeatVolume;
                        }
                        else if (ct.Abbreviation == "WET")
                        {
                            defCarbonFraction = icltFinal.DefaultCarbonFractionAirDryPeatWeight;
                        }
                    }

                    // A null extracted_peat counts as 0. With no VOL or WET type the fraction
                    // stays 0, so only the on-site part remains.
                    double value = Utilities.Convert2DoubleOrDefault(rd["extracted_peat"], 0) * defCarbonFraction / 1000;

                    // The unit comes from ipcc_gas_ass and the emission notation key from e_nk.
                    tmpEm = new Emission(gasId, value, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                    // Because 5A has already returned, only 5D skips the on-site values at this
                    // point.
                    if (ipccCode96 != "5A" && ipccCode96 != "5D")
                    {
                        tmpEm.Value += this.GetPeatOnSite(inventoryYear, (string)rd["ipcc_code"], (int)rd["land_type_id_initial"], (int)rd["clt_id_init"], (int)rd["clt_id_final"]);
                    }

                    tmpEm.Value = tmpEm.Value * 44 / 12;
                    // em starts as null and each row is combined into it with the Emission +
                    // operator.
                    em += tmpEm;
                });
                // With no matching rows the result is zero in Gg.
                return em != null ? em : new Emission(gasId, 0.0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// No activities are reported; the list is empty.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            List<Activity> activityList = new List<Activity>();
            return activityList;
        }

        #endregion emissions methods

        #region uncertainty methods

        /// <summary>
        /// Reads activity limits stored under the worksheet name 'worksheet_3B4_1', keyed by
        /// param.InventoryId, while the save methods key on the current inventory. If several rows
        /// match, the last one read wins; with none, the limits stay unchanged.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sCmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sCmdText += "worksheet = 'worksheet_3B4_1'";

            cmd.CommandText = sCmdText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

       /// <summary>
       /// Same lookup as FillAdUncertainties, in the EF table and narrowed by the gas id of param.
       /// </summary>
       public override void FillEfUncertainties( EfLimits efLimits, CrateUncertaintyParams param)
       {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sCmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sCmdText += "worksheet = 'worksheet_3B4_1' AND ";
            sCmdText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sCmdText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Update then insert: the UPDATE runs first, and only when it affects zero rows is a new
        /// row inserted with the same keys.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "UPDATE uncertainty_ad_ext SET ";
            sCmdText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sCmdText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sCmdText += "WHERE ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sCmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sCmdText += "worksheet = 'worksheet_3B4_1'";

            cmd.CommandText = sCmdText;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sCmdText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sCmdText += "'" + ShrItems.Country.Code + "', ";
                sCmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sCmdText += "'" + param.IpccCategory.IpccCode + "', ";
                sCmdText += "'worksheet_3B4_1', ";
                sCmdText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sCmdText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = sCmdText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to the keys.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "UPDATE uncertainty_ef_ext SET ";
            sCmdText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sCmdText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sCmdText += "WHERE ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sCmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sCmdText += "worksheet = 'worksheet_3B4_1' AND ";
            sCmdText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sCmdText;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sCmdText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sCmdText += "'" + ShrItems.Country.Code + "', ";
                sCmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sCmdText += "'" + param.IpccCategory.IpccCode + "', ";
                sCmdText += "'worksheet_3B4_1', ";
                sCmdText += param.Gas.Id.ToString() + ", ";
                sCmdText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sCmdText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = sCmdText;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        #endregion uncertainty methods

        #region ws export/import

        /// <summary>
        /// Writes one record/worksheet3B43 element per row of the current inventory, country and
        /// given code. The child order must match what SaveXmlRecord reads, and a null peat or
        /// documentation value becomes an empty element with nil="true".
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;

            DbCommand cmd = CmdFactory.getDbCommand();
            // XML Schema instance namespace, so the nil attribute is written in that namespace.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            String sCmdText = "SELECT gas_id, land_type_id_initial, clt_id_init, clt_id_final, extracted_peat, documentation, a_nk, e_nk ";
            sCmdText += "FROM worksheet_3B4_3 WHERE ";
            sCmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sCmdText;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B43");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
                xmlDataElement.InnerText = rd["land_type_id_initial"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("extractedPeat");
                if (rd["extracted_peat"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["extracted_peat"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);
                
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != System.DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads the elements with ReadToFollowing, which only moves forward, so they must arrive
        /// in the order FillXmlWorksheetData writes them. The values are turned into SQL literals
        /// and inserted under the current inventory.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            xmlRecord.ReadToFollowing("countryCode");
            string countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for codes outside ipccList are dropped before handleIpccCode is called.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode.Invoke(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ltIdInit");
            string ltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("extractedPeat");
            string extractedPeat;
            // GetAttribute matches the qualified name, so the nil flag is seen only when the file
            // uses the xsi prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                extractedPeat = "NULL";
            }
            else
            {
                // Parsed in the invariant culture with thousands separators allowed, for example
                // "1,234.5" gives 1234.5, then formatted back for the SQL literal.
                extractedPeat = Utilities.ToCultureInvariantString(double.Parse(xmlRecord.ReadString(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture));
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string ad_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string em_nk = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";


            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The file's custom ids are remapped through LandTypeImportIds, keyed first by land
            // type, with land type 4 on the final side. A record is inserted only when both ids
            // have a mapping; otherwise it is skipped silently.
            if (LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)].ContainsKey(Convert.ToInt32(cltIdInit))
                && LandType.LandTypeImportIds[4].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                string cmdText = "INSERT INTO worksheet_3B4_3 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, extracted_peat, ";
                cmdText += "a_nk, e_nk, documentation) VALUES (";
                cmdText += ShrItems.CurrentInventory.InventoryId + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', ";
                cmdText += Convert.ToInt32(gasId).ToString(CultureInfo.InvariantCulture) + ", " + Convert.ToInt32(ltIdInit).ToString(CultureInfo.InvariantCulture) + ", ";
                cmdText += LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)][Convert.ToInt32(cltIdInit)] + ", ";
                cmdText += LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdFinal)] + ", ";
                cmdText += extractedPeat + ", " + ad_nk + ", " + em_nk + ", ";
                cmdText += documentation + ")";

                cmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(cmd);

                // Adds blank rows for the same transition to every other inventory that lacks one;
                // the row just inserted counts as existing for the current inventory.
                this.InitializeData(countryCode, ipccCode, 
                    Managers.MngLandType.GetItem(Convert.ToInt32(ltIdInit)).GetCustomLandType(LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem(4).GetCustomLandType(LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes the rows of one inventory and code for the import country code, not the current
        /// country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "DELETE FROM worksheet_3B4_3 WHERE ";
            sCmdText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sCmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
            sCmdText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sCmdText;
            CmdExecutor.executeNonQuery(cmd);
        }
        
        #endregion

        #region 2006 96

        /// <summary>
        /// Adds this category's result in Gg to em_co2, passing gas id 1 and the 1996 code, so 5A
        /// yields zero and 5D leaves out the on-site part.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + ((ComputeEmissions(year, ipccAggList.IpccCodeList, (short)1, ipccAggList.IpccCode96).ToGg()).Value);
        }

        #endregion

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            
        }
        #region record management methods
        #endregion record management methods
 
        /// <summary>
        /// COUNT(*) check for one transition in one inventory; the initial land type id comes from
        /// cltI's common data.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "SELECT COUNT(*) FROM worksheet_3B4_3 WHERE ";
            sCmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
            sCmdText += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            sCmdText += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            sCmdText += "land_type_id_initial = " + cltI.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            sCmdText += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sCmdText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sCmdText;
            int count = (int)CmdExecutor.executeScalar(cmd);
            if (count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs one DataInitialized query per existing inventory and inserts a default row (gas 1,
        /// null peat and documentation, empty notation keys) where none exists. Calling it twice
        /// creates no duplicates.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            foreach (KeyValuePair<int, short> inv in Inventory.GetExistingInventoryYears())
            {
                if (!this.DataInitialized(countryCode, inv.Key, ipccCode, cltI, cltF))
                {
                    sCmdText = "INSERT INTO worksheet_3B4_3 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_initial, clt_id_init, clt_id_final, ";
                    sCmdText += "extracted_peat, documentation, a_nk, e_nk) VALUES (";
                    sCmdText += inv.Key.ToString() + ", '";
                    sCmdText += countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', 1, ";
                    sCmdText += cltI.LandTypeCommonData.LandType.Id.ToString() + ", " + cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    sCmdText += "NULL, NULL, '', '')";

                    cmd.CommandText = sCmdText;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }            
        }

        /// <summary>
        /// Removes every row with this final custom type for the current country and code, in all
        /// inventories.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {            
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "DELETE FROM worksheet_3B4_3 WHERE ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sCmdText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sCmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Removes every row with this initial land type and custom type for the current country
        /// and code, in all inventories.
        /// </summary>
        public void DeleteInvalidRecords(LandType ltInitial, ICustomLandType cltI)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sCmdText = String.Empty;

            sCmdText = "DELETE FROM worksheet_3B4_3 WHERE ";
            sCmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sCmdText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sCmdText += "land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
            sCmdText += "clt_id_init = " + cltI.Id.ToString();

            cmd.CommandText = sCmdText;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// A cell stays editable only when the initial land type is 4 and the initial custom type
        /// resolves to a wetland type whose CustomWetlandType is 0. For example, a row with
        /// land_type_id_initial 3 is locked.
        /// </summary>
        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            if((int)rd["land_type_id_initial"] != 4)
            {
                tsCell.IsEditable = false;
                return;
            }
            CustomLandTypeWetland ct = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeWetland;
            if(ct == null || (int)ct.CustomWetlandType != 0)
            {
                tsCell.IsEditable = false;
                return;
            }
        }

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Placeholders are bound as inventory id, current country code, current category code;
            // rows of other inventories are kept.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B4_3 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }

}
