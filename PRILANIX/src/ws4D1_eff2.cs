/*
 * Shows and edits wastewater effluent records read from the worksheet_4D1_eff1 table for the
 * current inventory and country, and computes their N2O emissions and uncertainty limits.
 * InitializeIpccDataTable must run first, because it defines the columns and parameters that
 * FillWorksheetData fills and ModifyRow reads back. Effluent nitrogen is not stored: it is derived
 * in SQL from population, protein and several factors, less sludge nitrogen, both for display and
 * again inside ComputeEmissions. Uncertainty limits live in separate tables under the fixed
 * worksheet tag 'worksheet_4D1_Emissions', written by update-then-insert. Many of the base class
 * hooks are overridden with empty bodies, so this worksheet only edits existing records.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet extension whose data rows are keyed by record_id, and whose emissions are summed
    /// per emission unit and notation key.
    /// </summary>
    class ws4D1_eff2 : AWorksheetExt
	{
		//-------------------------------------------------------
		// CONSTRUCTOR
		//-------------------------------------------------------
		public ws4D1_eff2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
		}


        /// <summary>
        /// The inventory initialization hooks have empty bodies, so opening an inventory creates no
        /// rows here; FillWorksheetData shows only records that already exist in the database.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }


        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
        }


        /// <summary>
        /// Reports the data as ready for every inventory and country, so callers skip any
        /// initialization step for this worksheet.
        /// </summary>
        public override bool InventoryDataInitialized(Inventory inventory, Country country)
        {
            return true;
        }


        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }


        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }


        /// <summary>
        /// Copying between inventories has an empty body, so a copied inventory gets no effluent
        /// records from this worksheet.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
        }


        //----------------------------------------------------------
        // INITIALIZEIPCCDATATABLE
        //----------------------------------------------------------
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared before columns, and columns are removed so that a repeated call
            // rebuilds the schema instead of adding a second column with the same name, which
            // DataColumnCollection rejects.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            System.Data.DataColumn colTemp = new System.Data.DataColumn();

            ipccDataTable.TableName = "worksheet_4D1_eff1";
            // Builds the row identifier from the table name, so it is keyed to worksheet_4D1_eff1
            // whatever name the constructor received.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.RowIndexer);
            // Parameters is emptied so that indexes restart at zero; the ParentParameter
            // assignment below depends on ef_value being added first.
            Parameters.Clear();

            colTemp = new System.Data.DataColumn("record_id", Type.GetType("System.Int32"));
            // record_id allows null, so a row in the grid can exist before it carries a database
            // id.
            colTemp.AllowDBNull = true;
            ipccDataTable.Columns.Add(colTemp);

            // effluent N
            colTemp = new System.Data.DataColumn("effluent", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colTemp);

            colTemp = new System.Data.DataColumn("ef_value", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(colTemp);
            // Binds the ef_value column as an emission-factor parameter, captioned by
            // EmissionFactor, with its notation key held in the e_nk column.
            this.Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["ef_value"],
                        EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Parameters[0] is the ef_value parameter just added; its parent is the population
            // activity data of the same table, with the notation key column a_nk.
            this.Parameters[0].ParentParameter = new TimeseriesParameter<int, int>(ipccDataTable.TableName,
                "population", "", ParameterType.ActivityData, "a_nk");

            colTemp = new System.Data.DataColumn("ww_plants", Type.GetType("System.Double"));
            // New rows start with zero plants emissions rather than DBNull; ComputeEmissions also
            // treats a stored null as 0.
            colTemp.DefaultValue = 0;
            ipccDataTable.Columns.Add(colTemp);
            this.Parameters.Add(new TimeseriesParameter<double?, int>(
                ipccDataTable.Columns["ww_plants"], WastewaterPlants, ParameterType.Other, "a_nk"));

            // The text columns default to empty strings, so new rows hold "" instead of DBNull.
            colTemp = new System.Data.DataColumn("documentation", Type.GetType("System.String"));
            colTemp.DefaultValue = "";
            ipccDataTable.Columns.Add(colTemp);

            colTemp = new System.Data.DataColumn("a_nk", Type.GetType("System.String"));
            colTemp.DefaultValue = "";
            ipccDataTable.Columns.Add(colTemp);

            colTemp = new System.Data.DataColumn("e_nk", Type.GetType("System.String"));
            colTemp.DefaultValue = "";
            ipccDataTable.Columns.Add(colTemp);
        }


        /// <summary>
        /// Replaces the table contents with the records of the current inventory and country, in
        /// record_id order.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = "";

            ipccDataTable.Clear();

            try
            {
                cSql = "SELECT record_id, ";
                // Effluent N is population × protein × f_npr × f_noncon × f_indcom, less n_sludge,
                // with a null n_sludge counted as 0. Example: 1000 × 30 × 0.16 × 1.1 × 1.25 =
                // 6600, and a null n_sludge leaves 6600. A null in any of the factors makes
                // effluent null.
                cSql += "((population * protein * f_npr * f_noncon * f_indcom) - IIf(IsNull(n_sludge), 0, n_sludge)) as effluent, ";
                cSql += "ef_value, ww_plants, documentation, a_nk, e_nk ";
                cSql += "FROM worksheet_4D1_eff1 WHERE ";
                cSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                cSql += "country_code = '" + ShrItems.Country.Code + "' ";
                cSql += "ORDER BY record_id";
                cmd.CommandText = cSql;

                // The delegate runs once per returned record and copies each field into a new
                // DataRow under the same column name.
                CmdExecutor.executeReader(
                    cmd,
                    delegate(System.Data.IDataRecord rd)
                    {
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["effluent"] = rd["effluent"];
                        row["ef_value"] = rd["ef_value"];
                        row["ww_plants"] = rd["ww_plants"];
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];
                        ipccDataTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception ex)
            {
                // Any failure is rethrown to the caller; rows added before the failure stay in the
                // table, because it was cleared before the read.
                throw ex;
            }
        }


        //----------------------------------------------------------
        // ADDROW
        //----------------------------------------------------------
        protected override void AddRow(DataRow row)
        {
        }


        //----------------------------------------------------------
        // MODIFYROW
        //----------------------------------------------------------
        protected override void ModifyRow(DataRow row)
        {
            // Writes back only the editable columns ef_value, ww_plants, documentation and e_nk;
            // the record is matched by record_id alone.
            string cSql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            cSql = "UPDATE worksheet_4D1_eff1 SET ";
            cSql += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
            cSql += "ww_plants = " + Utilities.FormatNumberToQueryValue(row["ww_plants"]) + ", ";
            cSql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            // Single quotes in the notation key are doubled so the value stays one SQL string
            // literal; an empty key is stored as ''.
            cSql += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            // record_id is inserted as text, so the row must already carry a database id for the
            // update to match anything.
            cSql += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = cSql;
            CmdExecutor.executeNonQuery(cmd);
        }


        //----------------------------------------------------------
        // DELETEROW
        //----------------------------------------------------------        
        protected override void DeleteRow(DataRow row)
        {
        }


        //----------------------------------------------------------
        // INITIALIZEEFTABLE
        //----------------------------------------------------------        
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Defines the five-column layout that fillEFTable fills from the default_effluent_4D1
            // table.
            efTable.Clear();
            efTable.Columns.Clear();
            System.Data.DataColumn columnTemp = new System.Data.DataColumn();

            columnTemp = new System.Data.DataColumn("id", Type.GetType("System.Int32"));
            efTable.Columns.Add(columnTemp);

            columnTemp = new System.Data.DataColumn("name", Type.GetType("System.String"));
            efTable.Columns.Add(columnTemp);

            columnTemp = new System.Data.DataColumn("definition", Type.GetType("System.String"));
            efTable.Columns.Add(columnTemp);

            columnTemp = new System.Data.DataColumn("value", Type.GetType("System.Double"));
            efTable.Columns.Add(columnTemp);

            columnTemp = new System.Data.DataColumn("range", Type.GetType("System.String"));
            efTable.Columns.Add(columnTemp);
        }


        //----------------------------------------------------------
        // FILLEFTABLE
        //----------------------------------------------------------        
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = string.Empty;

            // get the EF values for this IPCC category
            cSql = "SELECT id, name, definition, value, range FROM default_effluent_4D1 WHERE id=1";

            cmd.CommandText = cSql;

            CmdExecutor.executeReader(
                cmd,
                delegate(System.Data.IDataRecord rd)
                {
                    DataRow row = efTable.NewRow();
                    row["id"] = rd["id"];
                    row["name"] = rd["name"];
                    row["definition"] = rd["definition"];
                    row["value"] = rd["value"];
                    row["range"] = rd["range"];
                    efTable.Rows.Add(row);
                }
            );
        }




        //----------------------------------------------------------
        // COMPUTEEMISSIONS
        //----------------------------------------------------------
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList,
                                               short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = "";

            try
            {
                Emission em = null;

                // Per record the value is effluent N × ef_value × 44/28 − ww_plants, with null
                // sludge and plant values taken as 0. Example: effluent 6600, ef_value 0.005,
                // ww_plants 2 gives 6600 × 0.005 = 33, then 33 × 44/28 ≈ 51.86, then 51.86 − 2 ≈
                // 49.86. The 44/28 ratio converts N2O-N mass to N2O mass.
                cSql = "SELECT SUM( ((a.population * a.protein * a.f_npr * a.f_noncon * a.f_indcom) - IIf(IsNull(a.n_sludge), 0, a.n_sludge)) * a.ef_value * 44/28 - IIf(IsNull(a.ww_plants), 0, a.ww_plants) ) as emissions, ";
                cSql += "c.em_unit_id, a.e_nk AS e_nk ";
                // The join to inventory supplies the year filter, and the join to ipcc_gas_ass
                // supplies em_unit_id and limits the rows to those assigned to this worksheet's
                // name.
                cSql += "FROM ((worksheet_4D1_eff1 a ";
                cSql += "INNER JOIN inventory b ON (a.inventory_id = b.inventory_id)) ";
                cSql += "INNER JOIN ipcc_gas_ass c ON (a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id)) ";
                cSql += "WHERE ";
                cSql += "c.worksheet = '" + this.WorksheetName + "' AND ";
                cSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                // The IPCC codes come from the aggregation list as an IN clause, so one call sums
                // all the listed categories together.
                cSql += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                cSql += "b.[year] = " + inventoryYear.ToString() + " AND ";
                cSql += "a.gas_id = " + gasId.ToString() + " ";
                // Grouping by unit and notation key returns one summed record for each
                // combination, and every one is folded into the result.
                cSql += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = cSql;

                em = null;
                // Each grouped record becomes an Emission for the requested gas and is combined
                // into em through the Emission + operator.
                this.CmdExecutor.executeReader(
                    cmd,
                    delegate(System.Data.IDataRecord rd)
                    {
                        em += new Emission(gasId, rd);
                    }
                );

                // When no record matches, the result is zero in Gg instead of null, so callers
                // such as AddEmissions can call ToGg without a null check.
                return em ?? new Emission(gasId, 0, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        //----------------------------------------------------------
        // GETACTIVITYLIST
        //----------------------------------------------------------   
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns a new empty list every time; this worksheet reports no activities.
            List<Activity> activities = new List<Activity>();
            return activities;
        }


        //----------------------------------------------------------
        // FILLUNCERTAINTIES
        //----------------------------------------------------------        
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Reads the activity-data limits stored for this country, inventory, IPCC code and
            // worksheet tag. With no matching row, adLimits keeps its previous values. With
            // several rows, the last one read wins.
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = string.Empty;

            cSql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            cSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cSql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cSql += "worksheet = 'worksheet_4D1_Emissions'";

            cmd.CommandText = cSql;

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    // The direct double casts require non-null stored values; a DBNull in either
                    // column throws InvalidCastException.
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
                }
            );
        }


        /// <summary>
        /// Same lookup as FillAdUncertainties, narrowed by the gas of param, so each gas keeps its
        /// own emission-factor limits.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = string.Empty;

            cSql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            cSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cSql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            cSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cSql += "worksheet = 'worksheet_4D1_Emissions' AND ";
            cSql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = cSql;

            CmdExecutor.executeReader(
                cmd,
                delegate(IDataRecord data)
                {
                    efLimits.LowerLimit = (double)data["ef_u_lower"];
                    efLimits.UpperLimit = (double)data["ef_u_upper"];
                }
            );
        }


        /// <summary>
        /// Tries an UPDATE first, and inserts a new row only when no row was affected. A second
        /// save for the same keys therefore overwrites the limits instead of adding a duplicate.
        /// The keys use the current inventory from ShrItems rather than param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = string.Empty;

            cSql = "UPDATE uncertainty_ad_ext SET ";
            // The limits pass through Utilities.ToCultureInvariantString before being embedded in
            // the SQL text.
            cSql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            cSql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            cSql += "WHERE ";
            cSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cSql += "worksheet = 'worksheet_4D1_Emissions'";

            cmd.CommandText = cSql;
            // A zero affected-row count is the only signal that no uncertainty row exists yet for
            // these keys.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                cSql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                cSql += "'" + ShrItems.Country.Code + "', ";
                cSql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cSql += "'" + param.IpccCategory.IpccCode + "', ";
                cSql += "'worksheet_4D1_Emissions', ";
                cSql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                cSql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = cSql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }


        /// <summary>
        /// The emission-factor counterpart of SaveAdUncertainties, with gas_id added both to the
        /// match and to the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cSql = string.Empty;

            cSql = "UPDATE uncertainty_ef_ext SET ";
            cSql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            cSql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            cSql += "WHERE ";
            cSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            cSql += "worksheet = 'worksheet_4D1_Emissions' AND ";
            cSql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = cSql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                cSql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                cSql += "'" + ShrItems.Country.Code + "', ";
                cSql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                cSql += "'" + param.IpccCategory.IpccCode + "', ";
                cSql += "'worksheet_4D1_Emissions', ";
                cSql += param.Gas.Id.ToString() + ", ";
                cSql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                cSql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = cSql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }




        //----------------------------------------------------------
        // FILLXMLWORKSHEETDATA
        //----------------------------------------------------------
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) 
        {
        }


        //----------------------------------------------------------
        // SAVEXMLRECORD
        //
        // Data passed into this method include the following:
        //      XmlReader xmlRecord -   contains the data of one record 
        //                              to be saved into the database
        //      ArrayList ipccCodeList - contains a list of IPCC codes 
        //                               relative to this worksheet
        //      Action<string> handleIpccCode - specifies which IPCC code
        //                                      is to be processed.
        //
        //----------------------------------------------------------
        public override void SaveXmlRecord(XmlReader xmlRecord,
            ArrayList ipccList,
            Action<string> handleIpccCode)
        {
        }


        //----------------------------------------------------------
        // CLEARDATABASETABLES
        //----------------------------------------------------------
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) { }


        //----------------------------------------------------------
        // ADDEMISSIONS
        //----------------------------------------------------------
        public override void AddEmissions(DataRow row, short year, 
                                                IpccAggList ipccAggList)
        {
            // Adds this worksheet's Gg total for gas id 3 to the running value in the row's em_n2o
            // column. The cast requires em_n2o to already hold a double, not DBNull.
            row["em_n2o"] = (double)row["em_n2o"]
                + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)3).ToGg().Value;
        }


        //----------------------------------------------------------
        // FILLUNCERTAINTYANALYSISDATATABLE
        //----------------------------------------------------------
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }






        #region Convenience

        /// <summary>
        /// Caption for the ef_value parameter: the localized text getText(220) followed by the
        /// fixed unit kg N2O-N/kg N.
        /// </summary>
        private string EmissionFactor
        {
            get { return string.Format("{0} ({1})", getText(220), "kg N2O-N/kg N"); }
        }


        /// <summary>
        /// Caption for the ww_plants parameter, built from two localized texts and the unit kg
        /// N2O/yr.
        /// </summary>
        private string WastewaterPlants
        {
            get { return string.Format("{0} ({1}) ({2})", getText(1103), getText(716), "kg N2O/yr"); }
        }

        #endregion

    }
}
