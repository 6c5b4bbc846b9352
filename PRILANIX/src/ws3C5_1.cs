/*
 * Handles one emissions worksheet whose rows sit in the worksheet_3C5 table, one per final land
 * type and custom land type, plus a total row with land type -1. It loads those rows into an
 * IpccDataTable for editing, writes inserts, updates and deletes back with SQL built as text, and
 * copies, exports and imports them as XML. Emissions are computed as (f_sn × frac_gasf + (f_on +
 * f_prp) × frac_gasm) × ef_value4 × 44/28. For the total row, the nitrogen amounts are not taken
 * from the row but are pulled from the 3C4_1 and N-applied worksheets fetched in the constructor.
 * Uncertainty limits live in shared tables keyed by the worksheet tag 'worksheet_3C5_1'.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// This class (3C5.1) defines attributes and functions specific for indirect N2O emissions from atmospheric deposition of N volatilised from managed soils.
    /// </summary>
    internal class ws3C5_1 : AWorksheetExt, ILandTypeActivities, ILandTypeEmissions
    {
        #region Mis Constantes
        /// <summary>
        /// The d suffix makes this a double division, giving about 3.667; with two ints it would
        /// truncate to 3. It is only used when ComputeEmissions4LandType is called with gas 1.
        /// </summary>
        private const double C_TO_CO2_CONST = 44 / 12d;
        /// <summary>
        /// Factor of about 1.5714 that turns the nitrogen mass into the mass of the gas. Every
        /// emission path in this class applies it for the gas it computes.
        /// </summary>
        private const double N_TO_N2O_CONST = 44 / 28d;
        #endregion

        #region Campos
        /// <summary>
        /// Provides the synthetic fertilizer nitrogen total (GetFsnAmount) that replaces f_sn for
        /// the total row.
        /// </summary>
        private ws3C4_1 ws3C41;
        /// <summary>
        /// Provides the organic and pasture nitrogen totals (FON, PRP_CPP, PRP_SO) that replace
        /// f_on and f_prp for the total row.
        /// </summary>
        private ws3ANApplied wsNapplied;
        #endregion

        #region Constructores
        /// <summary>
        /// This constructor defines worksheet 3C5.1 instance.
        /// </summary>
        /// <param name="worksheetName">A worksheet name.</param>
        /// <param name="xmlElementName">An XML element name.</param>
        public ws3C5_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // The as cast leaves the field null when the manager returns a different type. That is
            // why the emission code checks each field before calling it.
            ws3C41 = WSManager.CreateWSByName("worksheet_3C4_1") as ws3C4_1;
            wsNapplied = WSManager.CreateWSByName("worksheet_3A_napplied") as ws3ANApplied;
        }
        #endregion

        #region Base abstract class members
        /// <summary>
        /// Nothing is seeded when an inventory is created. Rows only come from user edits, copies
        /// or XML import.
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
        /// Copies every worksheet_3C5 row of the source inventory to the target inventory in one
        /// INSERT … SELECT, keeping ipcc_code, gas_id and country_code as they are. The database
        /// assigns new record_id values.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            
            // copy inventory data
            cmdText = "INSERT INTO worksheet_3C5 (inventory_id, ipcc_code, gas_id, country_code, ";
            cmdText += "land_type_id_final, land_type_custom_id, ";
            cmdText += "f_sn, f_on, f_prp, f_cr, f_som, frac_gasf, frac_gasm, frac_leach, ef_value4, ef_value5, ";
            cmdText += "documentation, a_nk, e_nk1, e_nk2) ";
            // The target id is placed as a literal in the SELECT list, so each copied row is
            // stamped with the target inventory.
            cmdText +=  "SELECT "+targetInventory.InventoryId.ToString()+", ipcc_code, gas_id, country_code, ";
            cmdText += "land_type_id_final, land_type_custom_id, ";
            cmdText += "f_sn, f_on, f_prp, f_cr, f_som, frac_gasf, frac_gasm, frac_leach, ef_value4, ef_value5, ";
            cmdText += "documentation, a_nk, e_nk1, e_nk2 ";
            cmdText += "FROM worksheet_3C5 WHERE ";
            cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch. It also resets the row identifier and the
        /// Parameters list, so the order of the Add calls below fixes the parameter indexes.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();            
            DataColumn dataColumn = null;

            ipccDataTable.TableName = "worksheet_3C5";
            // The two row identifier parameters label each timeseries row by final land use ("lt")
            // and custom land type ("clt"). OnNewRowIdentifierCell fills those labels in.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);            
            Parameters.Clear();
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C5", "lt", FinalLandUse, "land_type_id_final"){Expression = "''"});
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>("worksheet_3C5", "clt", SubcategoriesForReportingYear, "land_type_custom_id"){Expression = "''", AllowCellMerging = false});

            dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            
            dataColumn = new DataColumn("land_type_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
           
            dataColumn = new DataColumn("land_type_name", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            
            // The only key column that rejects nulls, because fillLandTypeNameById and the SQL
            // writers always need a custom land type id.
            dataColumn = new DataColumn("custom_land_type_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(dataColumn);
           
            dataColumn = new DataColumn("custom_land_type_name", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
          
            dataColumn = new DataColumn("f_sn", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            // Parameters was cleared above, so this f_sn parameter is Parameters[0], which the
            // emission factor parameter below links to as its parent.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, Fsn, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("frac_gasf", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, FracGasf, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("f_on", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, Fon, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("f_prp", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, Fprp, ParameterType.ActivityData, "a_nk"));

            dataColumn = new DataColumn("frac_gasm", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, FracGasm, ParameterType.ActivityData, "a_nk"));

            // The grid column is named ef_value, but it maps to the database column ef_value4.
            // FillWorksheetData, AddRow and ModifyRow translate between the two names.
            dataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn.Table.TableName, "ef_value4", EmissionFactor, ParameterType.EmissionFactor, "e_nk1"));
            // Links the emission factor to the first activity parameter (f_sn). Reordering the Add
            // calls above would change which parameter becomes the parent.
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // An empty default keeps the notation key from being null, because AddRow and
            // ModifyRow call ToString on it.
            dataColumn = new DataColumn("a_nk", Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("e_nk", Type.GetType("System.String"));
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);            
        }
        
        /// <summary>
        /// Resolves the display names for a grid row from its land type id and custom land type id.
        /// If either lookup fails, the name cells stay empty instead of raising an error.
        /// </summary>
        private void fillLandTypeNameById(DataRow row)
        {
            // get land type
            int ltId = Convert.ToInt32(row["land_type_id"]);
            int cltId = Convert.ToInt32(row["custom_land_type_id"]);
            // A null result means an unknown land type id, and the method returns before touching
            // the row.
            LandType lt = Managers.MngLandType.GetItem(ltId);
            if (lt == null) return;
            // search for custom land type.
            ICustomLandType cLT = null;
            // Linear search through the land type's custom subtypes, stopping at the first one
            // whose id matches.
            foreach (ICustomLandType tmpLT in lt.ListCustomLandType)
                if (tmpLT.Id == cltId)
                {
                    cLT = tmpLT;
                    break;
                }
            if (cLT == null) return;
            // fill cells.
            row["land_type_name"] = lt.ToString();
            row["custom_land_type_name"] = cLT.LandTypeCommonData.CustomName;
        }

        /// <summary>
        /// Loads the rows for the current inventory, IPCC category and country, renaming database
        /// columns to grid columns. Land type names are resolved before each row is added.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = "";

            // Clears existing rows first, so calling this twice does not duplicate the grid.
            ipccDataTable.Clear();
            try
            {
                cmdText = "SELECT a.record_id, a.land_type_id_final, a.land_type_custom_id, ";
                cmdText += "a.f_sn, a.frac_gasf, a.f_on, a.f_prp, a.frac_gasm, a.ef_value4, ";
                cmdText += "a.documentation, a.a_nk, a.e_nk1 ";
                cmdText += "FROM worksheet_3C5 a WHERE ";
                cmdText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cmdText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                cmdText += "a.country_code = '" + ShrItems.Country.Code + "'";
                
                dbCmd.CommandText = cmdText;

                CmdExecutor.executeReader(dbCmd, rd =>
                {
                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["land_type_id"] = rd["land_type_id_final"];
                    row["custom_land_type_id"] = rd["land_type_custom_id"];
                    row["f_sn"] = rd["f_sn"];
                    row["frac_gasf"] = rd["frac_gasf"];
                    row["f_on"] = rd["f_on"];
                    row["f_prp"] = rd["f_prp"];
                    row["frac_gasm"] = rd["frac_gasm"];
                    // The ef_value4 database column feeds the grid's ef_value column.
                    row["ef_value"] = rd["ef_value4"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    // Only e_nk1 is shown in the grid. The e_nk2 column is kept in the database
                    // and in XML but is not edited here.
                    row["e_nk"] = rd["e_nk1"];
                    fillLandTypeNameById(row);
                    ipccDataTable.Rows.Add(row);
                });                
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }        	
        }

        /// <summary>
        /// Inserts a new grid row for the current inventory, category and country with gas_id 3,
        /// the gas id that AddEmissions adds into em_n2o. The new record_id is then written back
        /// into the row.
        /// </summary>
        protected override void AddRow(System.Data.DataRow row)
        {
            string cmdText = string.Empty;
            DbCommand dbCmd = CmdFactory.getDbCommand();

            cmdText = "INSERT INTO worksheet_3C5 (inventory_id, ipcc_code, gas_id, country_code, land_type_id_final, ";
            cmdText += "land_type_custom_id, f_sn, f_on, f_prp, f_cr, f_som, frac_gasf, frac_gasm, frac_leach, ef_value4, ";
            cmdText += "ef_value5, documentation, a_nk, e_nk1, e_nk2) VALUES (";
            cmdText += ShrItems.CurrentInventory.InventoryId + ", '" + ShrItems.IpccCategory.IpccCode +  "', ";
            cmdText += "3, '" + ShrItems.Country.Code + "', " + Utilities.FormatNumberToQueryValue(row["land_type_id"]) + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["custom_land_type_id"]) + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["f_sn"]) + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["f_on"]) + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["f_prp"]) + ", ";
            // The f_cr and f_som columns exist in the table but have no grid column, so new rows
            // get NULL for them. frac_leach and ef_value5 below are handled the same way.
            cmdText += "NULL, NULL, ";
            cmdText += Utilities.FormatNumberToQueryValue(row["frac_gasf"]) + ", ";
            cmdText += Utilities.FormatNumberToQueryValue(row["frac_gasm"]) + ", ";
            cmdText += "NULL, " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", NULL, ";
            cmdText += Utilities.FormatStringToQueryValue(row["documentation"], "''") + ", ";
            // e_nk2 is inserted as an empty string, not NULL.
            cmdText += ToSqlString(row["a_nk"].ToString()) + ", " + ToSqlString(row["e_nk"].ToString()) + ", '')";
            dbCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(dbCmd);
            // Uses the same command object right after the insert, so the identity value read back
            // belongs to the row just inserted.
            cmdText = "SELECT @@Identity";
            dbCmd.CommandText = cmdText;
            // Storing the id lets later ModifyRow and DeleteRow calls find this record by
            // record_id.
            row["record_id"] = (int)CmdExecutor.executeScalar(dbCmd);

        }

        /// <summary>
        /// Rewrites every editable column of the record by its record_id. Land type, category,
        /// country and gas are not part of the WHERE clause.
        /// </summary>
        protected override void ModifyRow(System.Data.DataRow row)
        {
            string cmdText = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();
            
            cmdText = "UPDATE worksheet_3C5 SET ";
            cmdText += "land_type_id_final = " + Utilities.FormatNumberToQueryValue(row["land_type_id"]) + ", ";
            cmdText += "land_type_custom_id = " + Utilities.FormatNumberToQueryValue(row["custom_land_type_id"]) + ", ";
            cmdText += "f_sn = " + Utilities.FormatNumberToQueryValue(row["f_sn"]) + ", ";
            cmdText += "frac_gasf = " + Utilities.FormatNumberToQueryValue(row["frac_gasf"]) + ", ";
            cmdText += "f_on = " + Utilities.FormatNumberToQueryValue(row["f_on"]) + ", ";
            cmdText += "f_prp = " + Utilities.FormatNumberToQueryValue(row["f_prp"]) + ", ";
            cmdText += "frac_gasm = " + Utilities.FormatNumberToQueryValue(row["frac_gasm"]) + ", ";
            cmdText += "ef_value4 = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            // ModifyRow passes "NULL" as the second argument here, where AddRow passes "''".
            cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            cmdText += "a_nk = " + ToSqlString(row["a_nk"].ToString()) + ", ";
            cmdText += "e_nk1 = " + ToSqlString(row["e_nk"].ToString()) + " ";
            cmdText += "WHERE record_id = " + row["record_id"].ToString();

            dbCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Reads record_id from the Original version because a deleted DataRow no longer exposes
        /// its Current values.
        /// </summary>
        protected override void DeleteRow(System.Data.DataRow row)
        {
            // the row might have been added after the last save, so being deleted 
            // from datatable before saving to database.
            if (row["record_id", DataRowVersion.Original] == DBNull.Value)
                return;                

            string cmdText = string.Empty;
            DbCommand dbCmd = CmdFactory.getDbCommand();            
           
            // Deletes exactly one record, since record_id identifies it.
            cmdText = "DELETE FROM worksheet_3C5 ";
            cmdText += "WHERE record_id = " + row["record_id", DataRowVersion.Original].ToString();
            dbCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Defines a four-column, read-only table for browsing default emission factors;
        /// fillEFTable fills it.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn dataColumn = null;

            dataColumn = new DataColumn("ef_abbr", Type.GetType("System.String"));
            dataColumn.Caption = "Type";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("ef_value", Type.GetType("System.Double"));
            dataColumn.Caption = "Emission Factor";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("uncertainty", Type.GetType("System.String"));
            dataColumn.Caption = "Uncertainty";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("remark", Type.GetType("System.String"));
            dataColumn.Caption = "Remark";
            dataColumn.ReadOnly = true;
            efTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Lists all rows of default_ef_3C5 in id order. The param argument is not used, so every
        /// call returns the same list.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdString = "";

            try
            {
                efTable.Clear();
                cmdString = "SELECT a.emission_factor_abbr, a.value, a.uncertainty, a.remark ";
                cmdString += "FROM default_ef_3C5 a ";
                cmdString += "ORDER BY a.id";
                dbCmd.CommandText = cmdString;

                CmdExecutor.executeReader(dbCmd, rd =>
                {
                    DataRow dataRow = efTable.NewRow();
                    dataRow["ef_abbr"] = rd["emission_factor_abbr"];
                    dataRow["ef_value"] = rd["value"];
                    dataRow["uncertainty"] = rd["uncertainty"];
                    dataRow["remark"] = rd["remark"];
                    efTable.Rows.Add(dataRow);
                });                
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }

        /// <summary>
        /// Public entry point with an empty category code, so the filter on land types 2 and 3 in
        /// the private overload never skips a row.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Sums emissions over every matching worksheet_3C5 row for the inventory year. ipccCode96
        /// can restrict the rows to land types 2 and 3 ("4"/"4D") or exclude them ("5"/"5E").
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = "";
            double fsn;
            double fon;
            double prp_cpp;
            double prp_so;

            // A year with no inventory yields a zero emission in Gg without querying anything.
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
                return new Emission(gasId, 0.0, "Gg");
            fsn = 0.0;
            fon = 0.0;
            prp_cpp = 0.0;
            prp_so = 0.0;
            try
            {
                // define externalparameters data.                
                // get sum of N synthetized fertilizer inputs to managed or unmaneged fields.
                int inventoryId = Inventory.GetIdByYear(inventoryYear);
                // These external totals are fetched once per call and reused for every total row
                // that the reader returns.
                if (ws3C41 != null)
                    fsn = ws3C41.GetFsnAmount(inventoryId, ShrItems.Country.Code);
                // get External inputs of N from managed manure to managed or unmanaged fields. 
                // get External inputs of N from residues and biological N fixation to managed and unmanaged fields.                                                                                                                
                if (wsNapplied != null)
                {
                    fon = wsNapplied.GetTotalFON(inventoryId, ShrItems.Country.Code);
                    prp_cpp = wsNapplied.GetManagedManureNforPRP_CPP(inventoryId, ShrItems.Country.Code);
                    prp_so = wsNapplied.GetManagedManureNforPRP_SO(inventoryId, ShrItems.Country.Code);
                }

                // get the data given by the emission key
                cmdText = "SELECT a.land_type_id_final, a.f_sn, a.frac_gasf, a.f_on, a.f_prp, a.frac_gasm, a.ef_value4, ";
                // Joins ipcc_gas_ass to get the emission unit per category and gas, limited to the
                // association rows for this worksheet name.
                cmdText += "c.em_unit_id, a.e_nk1 AS e_nk ";
                cmdText += "FROM worksheet_3C5 a, inventory b, ipcc_gas_ass c ";
                cmdText += "WHERE ";
                cmdText += "a.inventory_id = b.inventory_id AND ";
                cmdText += "b.[year] = " + inventoryYear.ToString() + " AND ";
                cmdText += "a.ipcc_code = c.ipcc_code AND ";
                cmdText += "c.gas_id = a.gas_id AND ";
                cmdText += "c.worksheet = '" + WorksheetName + "' AND ";
                // Only rows whose category is in the given aggregation list and whose gas matches
                // gasId are summed.
                cmdText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                cmdText += "a.gas_id = " + gasId.ToString() + " ";		
                dbCmd.CommandText = cmdText;

                Emission em = null;
                // Runs once per returned row. Rows skipped by the category filter return early and
                // add nothing to em.
                CmdExecutor.executeReader(dbCmd, rd =>
                {
                    double val = 0.0;
                    // 2.54.20120105 for 4D & 5E subcategories: 
                    //   63: "4D1.1 Inorganic N fertilizers", 64: "4D1.2 Organic fertilizers (Used in PRILANIX only)",
                    //   50: "5E1.1 Synthetic Fertilizer, 51", "5E1.2 Animal Waste Applied to Soil", 52: "5E1.3 Other Organic Fertilizers Applied to Soils",
                    //   and dbm has no data.
                    bool isLTFC = (int)rd["land_type_id_final"] == 2 || (int)rd["land_type_id_final"] == 3;
                    // Rows of land types 2 or 3 are kept only for "4"/"4D". The total row (-1) is
                    // neither, so with "4"/"4D" it is dropped.
                    if (ipccCode96 == "4" || ipccCode96 == "4D")
                        if (!isLTFC) return;
                    // "5"/"5E" is the reverse and excludes land types 2 and 3, but keeps the total
                    // row.
                    if (ipccCode96 == "5" || ipccCode96 == "5E")
                        if (isLTFC) return;

                    // For the total row, the stored f_sn, f_on and f_prp are ignored. Only its
                    // fractions are used, applied to the totals fetched from the other worksheets.
                    if ((int)rd["land_type_id_final"] == -1)
                    {
                        // 2.54.20120820 FracGASF * (Fsn) + FracGASM * (Fon + FPRP + FCR + Fsom)
                        if (ws3C41 != null)
                            val += fsn * Utilities.Convert2DoubleOrDefault(rd["frac_gasf"], 0.0);
                        // If wsNapplied is null, the organic part contributes nothing and only the
                        // fertilizer part remains.
                        if (wsNapplied != null)
                            val += (fon + prp_cpp + prp_so) * Utilities.Convert2DoubleOrDefault(rd["frac_gasm"], 0.0);
                    }
                    else
                        val = Utilities.Convert2DoubleOrDefault(rd["f_sn"], 0.0) * Utilities.Convert2DoubleOrDefault(rd["frac_gasf"], 0.0) +
                            (Utilities.Convert2DoubleOrDefault(rd["f_on"], 0.0) + Utilities.Convert2DoubleOrDefault(rd["f_prp"], 0.0)) * Utilities.Convert2DoubleOrDefault(rd["frac_gasm"], 0.0);

                    // Worked example: f_sn=100, frac_gasf=0.1, f_on=50, f_prp=30, frac_gasm=0.2,
                    // ef=0.01 gives (10 + 16) × 0.01 = 0.26, and 0.26 × 44/28 ≈ 0.409. Missing
                    // values count as 0.
                    val = val * Utilities.Convert2DoubleOrDefault(rd["ef_value4"], 0.0) * N_TO_N2O_CONST;
                    // Each row becomes an Emission carrying its own unit id and notation key,
                    // combined into em with Emission's + operator.
                    em = em + new Emission(gasId, val, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                });

                // When no row matched or every row was filtered out, em is still null and a zero
                // emission in Gg is returned.
                return em == null ? new Emission(gasId, 0, "Gg") : em;
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Activities for this worksheet are served by GetActivityList4LandType instead.
            return null;
        }

        /// <summary>
        /// Reads the activity data uncertainty limits for this country, inventory and category. If
        /// no row exists, adLimits keeps its current values; if several exist, the last one read
        /// wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            // This literal tag, not WorksheetName, keys the shared uncertainty table. The Save
            // methods must use the same tag.
            cmdText += "worksheet = 'worksheet_3C5_1'";
            dbCmd.CommandText = cmdText;

            CmdExecutor.executeReader(dbCmd, data =>
            {
                // The direct cast requires the column to hold a non-null double.
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });            
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, with the gas id added to the key for emission factor
        /// limits.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3C5_1' AND ";
            cmdText += "gas_id = " + param.Gas.Id.ToString();
            dbCmd.CommandText = cmdText;

            CmdExecutor.executeReader(dbCmd, data =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });            
        }

        /// <summary>
        /// Tries an UPDATE first and inserts only when no row was affected, so repeated saves keep
        /// one row per key. The key uses the current inventory rather than param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "UPDATE uncertainty_ad_ext SET ";
            // Formats the values in invariant culture so a comma decimal separator cannot break
            // the SQL number.
            cmdText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            cmdText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            cmdText += "WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3C5_1'";
            dbCmd.CommandText = cmdText;

            // A return of 0 means no existing row matched the key, so the limits must be inserted.
            if (CmdExecutor.executeNonQuery(dbCmd) == 0)
            {
                cmdText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                cmdText += "'" + ShrItems.Country.Code + "', ";
                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + param.IpccCategory.IpccCode + "', ";
                cmdText += "'worksheet_3C5_1', ";
                cmdText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                cmdText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                dbCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// Same update-or-insert pattern as SaveAdUncertainties, with gas id as part of the key.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "UPDATE uncertainty_ef_ext SET ";
            cmdText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            cmdText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            cmdText += "WHERE ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cmdText += "worksheet = 'worksheet_3C5_1' AND ";
            cmdText += "gas_id = " + param.Gas.Id.ToString();
            dbCmd.CommandText = cmdText;

            if (CmdExecutor.executeNonQuery(dbCmd) == 0)
            {
                cmdText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cmdText += "'" + ShrItems.Country.Code + "', ";
                cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cmdText += "'" + param.IpccCategory.IpccCode + "', ";
                cmdText += "'worksheet_3C5_1', ";
                cmdText += param.Gas.Id + ", ";
                cmdText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                cmdText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                dbCmd.CommandText = cmdText;
                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// Writes one record element per worksheet_3C5 row of the current inventory, country and
        /// the given category. Every stored column is included, even those the grid hides.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlHeaderElement, xmlDataElement;

            DbCommand dbCmd = CmdFactory.getDbCommand();
            // Null values are written as an xsi:nil="true" attribute in this namespace, and
            // SaveXmlRecord checks for that attribute when reading.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string cmdText = "SELECT gas_id, land_type_id_final, land_type_custom_id, ";
            cmdText += "f_sn, f_on, f_prp, f_cr, f_som, frac_gasf, frac_gasm, frac_leach, ";
            cmdText += "ef_value4, ef_value5, a_nk, e_nk1, e_nk2, documentation ";
            cmdText += "FROM worksheet_3C5 WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";
            dbCmd.CommandText = cmdText;

            CmdExecutor.executeReader(dbCmd, rd =>
            {
                // record
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                // header
                xmlHeaderElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3C51");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // The country code comes from the current session, not from the row, since the
                // query already filters on it.
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlHeaderElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlHeaderElement.AppendChild(xmlDataElement);
                // gas_id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlHeaderElement.AppendChild(xmlDataElement);
                // land_type_id_final
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ltId");
                xmlDataElement.InnerText = rd["land_type_id_final"].ToString();
                xmlHeaderElement.AppendChild(xmlDataElement);
                // land_type_custom_id
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltId");
                xmlDataElement.InnerText = rd["land_type_custom_id"].ToString();
                xmlHeaderElement.AppendChild(xmlDataElement);
                // f_sn
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fsn");
                // Numbers use invariant culture so the file reads back the same on any system
                // locale, and ToSqlNumber parses them that way.
                if (rd["f_sn"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_sn"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // f_on
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fon");
                if (rd["f_on"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_on"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // f_prp
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fprp");
                if (rd["f_prp"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_prp"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // f_cr
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fcr");
                if (rd["f_cr"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_cr"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // f_som
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fsom");
                if (rd["f_som"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["f_som"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // frac_gasf
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fracGasf");
                if (rd["frac_gasf"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["frac_gasf"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // frac_gasm
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fracGasm");
                if (rd["frac_gasm"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["frac_gasm"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // frac_leach
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fracLeach");
                if (rd["frac_leach"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["frac_leach"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // ef_value4
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue4");
                if (rd["ef_value4"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value4"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // ef_value5
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue5");
                if (rd["ef_value5"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value5"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                // a_nk
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                // Notation keys are written as plain text with no nil marker, so a null becomes an
                // empty element.
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlHeaderElement.AppendChild(xmlDataElement);
                // e_nk1
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey1");
                xmlDataElement.InnerText = rd["e_nk1"].ToString();
                xmlHeaderElement.AppendChild(xmlDataElement);
                // e_nk2
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey2");
                xmlDataElement.InnerText = rd["e_nk2"].ToString();
                xmlHeaderElement.AppendChild(xmlDataElement);
                // documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlHeaderElement.AppendChild(xmlDataElement);
                
                // compose tree
                xmlRecordElement.AppendChild(xmlHeaderElement);
                
                // add record to the root element
                xmlRootElement.AppendChild(xmlRecordElement);
            });            
        }

        /// <summary>
        /// Imports one record element written by FillXmlWorksheetData into the current inventory.
        /// Records whose category is not in ipccList are skipped before anything is inserted.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText;

            // read country code
            xmlRecord.ReadToFollowing("countryCode");
            // ReadToFollowing only moves forward, so the elements must be read in the order they
            // were written; a reordered file would skip fields.
            string countryCode = xmlRecord.ReadString();

            // read IPCC code
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Exits before handleIpccCode is called, so the caller is only notified about
            // categories that are actually imported.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);

            // read gas_id            
            xmlRecord.ReadToFollowing("gasId");
            // ToSqlNumber throws FormatException on non-numeric text, which stops the whole record
            // before the INSERT.
            string gasId = ToSqlNumber(xmlRecord.ReadString());

            // read land_type_id_final
            xmlRecord.ReadToFollowing("ltId");
            int ltId = Convert.ToInt32(xmlRecord.ReadString());

            // read land_type_custom_id
            xmlRecord.ReadToFollowing("cltId");
            string cltId = xmlRecord.ReadString();
            int cltIdForImport = -1;
            // Custom land type ids are translated through the import map for the record's land
            // type. The total row, or an id missing from the map, is stored as -1.
            if (ltId != -1 && LandType.LandTypeImportIds[ltId].ContainsKey(Convert.ToInt32(cltId)))
            {
                cltIdForImport = LandType.LandTypeImportIds[ltId][Convert.ToInt32(cltId)];
            }

            // read f_sn        
            xmlRecord.ReadToFollowing("fsn");
            string fsn;
            // A nil attribute becomes the SQL literal NULL. Otherwise the text is checked as a
            // number and inserted as written.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fsn = "NULL";
            else
                fsn = ToSqlNumber(xmlRecord.ReadString());

            // read f_on
            xmlRecord.ReadToFollowing("fon");
            string fon;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fon = "NULL";
            else
                fon = ToSqlNumber(xmlRecord.ReadString());

            // read f_prp
            xmlRecord.ReadToFollowing("fprp");
            string fprp;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fprp = "NULL";
            else
                fprp = ToSqlNumber(xmlRecord.ReadString());

            // read f_cr
            xmlRecord.ReadToFollowing("fcr");
            string fcr;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fcr = "NULL";
            else
                fcr = ToSqlNumber(xmlRecord.ReadString());

            // read f_som
            xmlRecord.ReadToFollowing("fsom");
            string fsom;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fsom = "NULL";
            else
                fsom = ToSqlNumber(xmlRecord.ReadString());

            // read frac_gasf
            xmlRecord.ReadToFollowing("fracGasf");
            string fracGasf;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fracGasf = "NULL";
            else
                fracGasf = ToSqlNumber(xmlRecord.ReadString());

            // read frac_gasm
            xmlRecord.ReadToFollowing("fracGasm");
            string fracGasm;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fracGasm = "NULL";
            else
                fracGasm = ToSqlNumber(xmlRecord.ReadString());

            // read frac_leach
            xmlRecord.ReadToFollowing("fracLeach");
            string fraLeach;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                fraLeach = "NULL";
            else
                fraLeach = ToSqlNumber(xmlRecord.ReadString());

            // read ef_value4
            xmlRecord.ReadToFollowing("efValue4");
            string efValue4;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue4 = "NULL";
            else
                efValue4 = ToSqlNumber(xmlRecord.ReadString());

            // read ef_value5
            xmlRecord.ReadToFollowing("efValue5");
            string efValue5;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                efValue5 = "NULL";
            else
                efValue5 = ToSqlNumber(xmlRecord.ReadString());

            // read a_nk
            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always quoted strings; an empty element imports as ''.
            string anKey = ToSqlString(xmlRecord.ReadString());

            // read e_nk1
            xmlRecord.ReadToFollowing("emNotationKey1");
            string enKey1 = ToSqlString(xmlRecord.ReadString());

            // read e_nk2
            xmlRecord.ReadToFollowing("emNotationKey2");
            string enKey2 = ToSqlString(xmlRecord.ReadString());

            // read documentation
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // Documentation keeps the NULL/text distinction, unlike the notation keys.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = ToSqlString(xmlRecord.ReadString());

            // construct cmdText
            cmdText = "INSERT INTO worksheet_3C5 (inventory_id, country_code, ipcc_code, gas_id, land_type_id_final, land_type_custom_id, ";
            cmdText += "f_sn, f_on, f_prp, f_cr, f_som, frac_gasf, frac_gasm, frac_leach, ef_value4, ef_value5, a_nk, e_nk1, e_nk2, ";
            cmdText += "documentation) VALUES (";
            // The record's own country code is inserted, while the inventory id always comes from
            // the current inventory, not from the file.
            cmdText += "" + ShrItems.CurrentInventory.InventoryId + ", " + ToSqlString(countryCode) + ", " + ToSqlString(ipccCode) + ", ";
            cmdText += "" + gasId + ", " + ltId + ", " + cltIdForImport + ", ";
            cmdText += fsn + ", " + fon + ", " + fprp + ", " + fcr + ", " + fsom + ", ";
            cmdText += fracGasf + ", " + fracGasm + ", " + fraLeach + ", " + efValue4 + ", " + efValue5 + ", ";
            cmdText += anKey + ", " + enKey1 + ", " + enKey2 + ", ";
            cmdText += documentation + ")";

            dbCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(dbCmd);

        }

        /// <summary>
        /// Deletes this category's rows for the given inventory under the land type import country
        /// code, not under the session's country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            cmdText = "DELETE FROM worksheet_3C5 WHERE ";
            cmdText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = cmdText;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        // 2.54.1 Added for PRILANIX_Rev
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's emissions for gas 3 to the row's em_n2o running total, in Gg.
            // The aggregation's IpccCode96 is passed on, which enables the land type filter of the
            // private ComputeEmissions.
            row["em_n2o"] = (double)row["em_n2o"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 3, ipccAggList.IpccCode96).ToGg().Value;
        }

        /// <summary>
        /// No uncertainty analysis rows are contributed by this worksheet.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        protected override void OnNewRowIdentifierCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            // Land type id -1 marks the total row and is shown as "(Total)" instead of being
            // looked up.
            if (tsCell.Parameter.DbColumnName == "lt")
            {
                if ((int)rd["land_type_id_final"] == -1)
                    tsCell.Value = "(Total)";
                else
                    tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).Type;
            }
            if (tsCell.Parameter.DbColumnName == "clt")
            {
                // The custom land type column also shows "(Total)" when only the custom id is -1.
                // Returning early avoids looking up a custom type that does not exist.
                if ((int)rd["land_type_id_final"] == -1 || (int)rd["land_type_custom_id"] == -1)
                {
                    tsCell.Value = "(Total)";
                    return;
                }
                // Assumes both ids resolve; an unknown id would make one of the chained calls
                // fail.
                tsCell.Value = Managers.MngLandType.GetItem((int)rd["land_type_id_final"]).GetCustomLandType((int)rd["land_type_custom_id"]).LandTypeCommonData.CustomName;
            }
        }

        protected override void OnNewTimeseriesCell(ITimeseriesCell tsCell, IDataRecord rd)
        {
            // activity data of the total row comes from other worksheets.
            if (tsCell.Parameter.DbColumnName == "f_sn" || tsCell.Parameter.DbColumnName == "f_on" || tsCell.Parameter.DbColumnName == "f_prp")
            {
                // Stored values in these cells would be ignored anyway, because ComputeEmissions
                // replaces them for the total row.
                if ((int)rd["land_type_id_final"] == -1)
                    tsCell.IsEditable = false;
            }
        }

        /// <summary>
        /// 2.54.20130510: for 5E worksheets. ws3C5_1 only. Return 5E part 4D part(only dbm) has landTypeId -1
        /// </summary>
        public Emission ComputeEmissions4LandType(short inventoryYear, ArrayList ipccCodeList, short gasId, int landTypeId)
        {
            // Returns the emission of one land type. For -1 it rebuilds the total row from the
            // external nitrogen totals. For any other id it lets the database sum the rows, then
            // scales the sum by the conversion factor of the gas.
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            Emission em = null;
            // The year check only guards this branch. The SQL branch simply returns no rows for a
            // missing year.
            if (landTypeId == -1)
            {
                if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
                    return new Emission(gasId, 0.0, "Gg");
                // get the data given by the emission key
                int inventryId = Inventory.GetIdByYear(inventoryYear);
                cmdText = "SELECT a.frac_gasf, a.frac_gasm, a.ef_value4, ";
                cmdText += "c.em_unit_id, a.e_nk1 AS e_nk ";
                cmdText += "FROM worksheet_3C5 a, inventory b, ipcc_gas_ass c ";
                cmdText += "WHERE ";
                cmdText += "a.inventory_id = b.inventory_id AND ";
                cmdText += "b.[year] = " + inventoryYear.ToString() + " AND ";
                cmdText += "a.ipcc_code = c.ipcc_code AND ";
                cmdText += "c.gas_id = a.gas_id AND ";
                cmdText += "c.worksheet = '" + WorksheetName + "' AND ";
                cmdText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                cmdText += "a.gas_id = " + gasId.ToString() + " AND ";
                // Restricts the query to total rows, whose fractions and emission factor are
                // applied to the external totals as in ComputeEmissions.
                cmdText += "a.land_type_id_final = -1";
                dbCmd.CommandText = cmdText;
                CmdExecutor.executeReader(dbCmd, rd =>
                {
                    // The external totals are fetched again for each row read, not cached as in
                    // ComputeEmissions.
                    double val = 0.0;
                    // 2.54.20120820 FracGASF * (Fsn) + FracGASM * (Fon + FPRP + FCR + Fsom)
                    if (ws3C41 != null)
                        val += ws3C41.GetFsnAmount(inventryId, ShrItems.Country.Code) * Utilities.Convert2DoubleOrDefault(rd["frac_gasf"], 0.0);
                    if (wsNapplied != null)
                        val += (wsNapplied.GetTotalFON(inventryId, ShrItems.Country.Code) + wsNapplied.GetManagedManureNforPRP_CPP(inventryId, ShrItems.Country.Code) + wsNapplied.GetManagedManureNforPRP_SO(inventryId, ShrItems.Country.Code)) * Utilities.Convert2DoubleOrDefault(rd["frac_gasm"], 0.0);

                    // Same formula as the total row in ComputeEmissions: nitrogen × ef_value4 ×
                    // 44/28.
                    val = val * Utilities.Convert2DoubleOrDefault(rd["ef_value4"], 0.0) * N_TO_N2O_CONST;
                    em = new Emission(gasId, val, Convert.ToInt32(rd["em_unit_id"]), (string)rd["e_nk"]);
                });
            }
            else
            {
                // Jet-style IIF(IsNull()) turns missing inputs into 0 before summing. GROUP BY
                // yields one summed row per unit and notation key pair. The sum is not scaled by
                // any conversion factor; the code below does that per gas.
                cmdText = string.Format(@"SELECT SUM(((IIF(IsNull(ws.f_sn), 0, ws.f_sn) * IIF(IsNull(ws.frac_gasf), 0, ws.frac_gasf)) +
                                                (IIF(IsNull(ws.f_on), 0, ws.f_on) + IIF(IsNull(ws.f_prp), 0, ws.f_prp)) * IIF(IsNull(ws.frac_gasm), 0, ws.frac_gasm)) * IIF(IsNull(ws.ef_value4), 0, ws.ef_value4)) AS emissions, 
                                    g_ass.em_unit_id, ws.e_nk1 AS e_nk
                                    FROM ((worksheet_3C5 ws 
	                                       INNER JOIN inventory i ON ws.inventory_id = i.inventory_id)
	                                       INNER JOIN ipcc_gas_ass g_ass ON g_ass.ipcc_code = ws.ipcc_code AND g_ass.gas_id = ws.gas_id)
                                    WHERE i.year = {0} 
                                      AND ws.ipcc_code IN ({1}) 
                                      AND ws.gas_id = {2} 
                                      AND ws.country_code = '{4}'
                                      AND g_ass.worksheet = '{3}'
                                      AND ws.land_type_id_final = {5}
                                    GROUP BY g_ass.em_unit_id, ws.e_nk1", inventoryYear, IpccAggList.GetQueryFromIpccList(ipccCodeList), gasId, WorksheetName, ShrItems.Country.Code, landTypeId);
                dbCmd.CommandText = cmdText;

                Emission tmpE = null;
                CmdExecutor.executeReader(dbCmd, data =>
                {
                    // The Emission is built from the result row's emissions, unit and key columns.
                    // Only gases 1 and 3 are rescaled.
                    tmpE = new Emission(gasId, data);
                    if (gasId == 1)
                    {
                        // Gas 1 is scaled by 44/12. For example, a summed 3.0 becomes 11.0.
                        tmpE.Value = tmpE.Value * C_TO_CO2_CONST;
                        em += tmpE;
                    }
                    else if (gasId == 3)
                    {
                        // Gas 3 is scaled by 44/28. For example, a summed 0.26 becomes about
                        // 0.409.
                        tmpE.Value = tmpE.Value * N_TO_N2O_CONST;
                        em += tmpE;
                    }
                    else
                        em += new Emission(gasId, data);
                });
            }
            // Null em means no row matched, giving a zero emission in Gg.
            return em == null ? new Emission(gasId, 0, "Gg") : em;
        }

        /// <summary>
        /// Returns one Activity per notation key and unit for a land type. For the total row (-1),
        /// the stored amounts are replaced by the sum of the external nitrogen totals.
        /// </summary>
        public IList<Activity> GetActivityList4LandType(short inventoryYear, string ipccCode, int landTypeId)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            List<Activity> actList = new List<Activity>();
            // An unknown year gives an empty list, not null.
            if (!Inventory.GetExistingInventoryYears().Values.Contains(inventoryYear))
                return actList;

            int inventryId = Inventory.GetIdByYear(inventoryYear);

            // For an ordinary land type, activity is the sum of f_sn + f_on + f_prp over matching
            // rows, with nulls counted as 0. For example, 100 + 50 + 30 gives 180.
            cmdText = string.Format(@"SELECT NULL AS description, w.a_nk, SUM (IIF(ISNULL(w.f_sn), 0, w.f_sn) + IIF(ISNULL(w.f_on), 0, w.f_on) + IIF(ISNULL(w.f_prp), 0, w.f_prp)) AS activity, 
	                                       ipcc_ws_ass.activity_unit_id
                                    FROM ((worksheet_3C5 w INNER JOIN ipcc_worksheet_ass ipcc_ws_ass ON ipcc_ws_ass.ipcc_code = w.ipcc_code)
	                                      INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.ipcc_code = '{1}' 
                                      AND w.country_code = '{4}' 
                                      AND w.land_type_id_final = {3}
                                      AND ipcc_ws_ass.worksheet = '{2}'
                                    GROUP BY NULL, w.a_nk, ipcc_ws_ass.activity_unit_id", inventoryYear, ipccCode, WorksheetName, landTypeId, ShrItems.Country.Code);
            dbCmd.CommandText = cmdText;
            CmdExecutor.executeReader(dbCmd, data =>
            {
                double val = 0;
                // For -1, the activity is GetFsnAmount + GetTotalFON + PRP_CPP + PRP_SO. The SQL
                // sum is not used, and both worksheet fields are called without the null checks
                // that the emission code uses.
                if (landTypeId == -1)
                    val = ws3C41.GetFsnAmount(inventryId, ShrItems.Country.Code) + wsNapplied.GetTotalFON(inventryId, ShrItems.Country.Code) + wsNapplied.GetManagedManureNforPRP_CPP(inventryId, ShrItems.Country.Code) + wsNapplied.GetManagedManureNforPRP_SO(inventryId, ShrItems.Country.Code);
                else
                    val = Utilities.Convert2DoubleOrDefault(data["activity"], 0.0);
                // The description is always empty, while the unit comes from the worksheet's
                // category association.
                actList.Add(new Activity("", val,
                    Convert.ToInt32(data["activity_unit_id"]), (string)data["a_nk"]));
            });
            return actList;
        }
        #endregion

        #region Query helpers
        /// <summary>
        /// Wraps the value in single quotes and doubles any embedded quote. Null becomes ''.
        /// </summary>
        private static string ToSqlString(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Parses with invariant culture only as a check. On success the original text is returned
        /// unchanged, so "1.5" stays "1.5", while "1,5" or "" throws.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            double number;
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new FormatException("Invalid numeric value in XML record: " + value);
            return value;
        }
        #endregion

        #region Singleton worksheets cells name map
        /// <summary>
        /// These labels combine localized text from getText with a unit suffix.
        /// InitializeIpccDataTable uses them as parameter captions.
        /// </summary>
        private string Fsn { get { return string.Format("{0} (kg N / yr)", getText(856)); } }
        private string FracGasf { get { return string.Format("{0} [(kg NH3-N+NOx-N) / (kg N)]", getText(857)); } }
        private string Fon { get { return string.Format("{0} (kg N / yr)", getText(858)); } }
        private string Fprp { get { return string.Format("{0} (kg N / yr)", getText(859)); } }
        private string FracGasm { get { return string.Format("{0} [(kg NH3-N+NOx-N) / (kg N)]", getText(860)); } }
        private string EmissionFactor { get { return string.Format("{0} [kg N2O-N/(kg NH3-N+NOx-N)]", getText(861)); } }
        /// <summary>
        /// Caption of the "lt" row identifier column.
        /// </summary>
        private string FinalLandUse { get { return getText(665); } }
        /// <summary>
        /// Caption of the "clt" row identifier column.
        /// </summary>
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        #endregion
    }
}
