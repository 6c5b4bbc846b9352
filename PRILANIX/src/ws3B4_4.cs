/*
 * Keeps a worksheet of peatland-to-peatland transitions within one land type. Each row of the
 * worksheet_3B4_4 table holds an area, documentation and two notation keys for one pair of initial
 * and final custom wetland types, in one inventory, country and IPCC category.
 * InitializeIpccDataTable defines the grid columns. FillWorksheetData deletes transitions whose
 * types or pairing are not valid, inserts blank rows for valid managed pairs in every inventory,
 * and then loads the current rows together with the available area from afolu_area_entry.
 * ModifyRow writes grid edits back by record_id, and ComputeEmissions turns stored areas into N2O
 * emissions using each final type's default factor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using System.Data;

using Infragistics.Win.UltraWinGrid;


namespace PRILANIX
{
    /// <summary>
    /// Worksheet stored in the worksheet_3B4_4 table, where rows are matched by inventory_id,
    /// country_code, ipcc_code and the clt_id_init/clt_id_final pair. Most queries name that table
    /// directly; ComputeEmissions uses WorksheetName instead.
    /// </summary>
    class ws3B4_4 : AWorksheetExt, IDataResetable
    {
		public ws3B4_4(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

		#region STUBS

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }
		#endregion


		/// <summary>
		/// Copies every row of the source inventory into the target with one INSERT ... SELECT that
		/// puts the target id in place of the source id. record_id is not among the copied columns.
		/// The filter is inventory_id only, so rows of all countries and categories are copied.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;
			query = "INSERT INTO worksheet_3B4_4 (inventory_id, country_code, ipcc_code, gas_id, clt_id_init, clt_id_final, ";
			query += "area_rich, documentation, a_nk, e_nk) ";
			query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, gas_id, clt_id_init, clt_id_final, ";
			query += "area_rich, documentation, a_nk, e_nk ";
			query += "FROM worksheet_3B4_4 WHERE ";
			query += "inventory_id = " + sourceInventory.InventoryId.ToString();
			cmd.CommandText = query;
			CmdExecutor.executeNonQuery(cmd);
		}

        /// <summary>
        /// Rebuilds the grid schema from scratch. Rows and columns are cleared, and a new
        /// RowIdentifier and an emptied Parameters list are set up, so calling it again does not
        /// stack columns or parameters. Columns appear in the order they are added here.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn column = null;

            // RowIdentifier must exist before the two custom-land-type parameters below are added
            // to it.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Initial Land Type
            column = new DataColumn("LandTypeInit", System.Type.GetType("System.String"));
            column.ReadOnly = true;
            // Both land type text columns are read-only and default to the same text, because the
            // initial and final types of this worksheet come from one land type.
            column.DefaultValue = "Peatland";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Identifies a row by its initial custom type. The Expression is a correlated subquery
            // that resolves clt_id_init to the type's custom_name; the table name is spliced in so
            // that it refers to the outer row.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init") 
                    { Expression = "(SELECT clt.custom_name FROM custom_wetland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });


            // Final Land Type
            column = new DataColumn("LandTypeFinal", System.Type.GetType("System.String"));
            column.ReadOnly = true;
            column.DefaultValue = "Peatland";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Same lookup for the final type through clt_id_final. Together the two parameters
            // tell the rows of one inventory apart.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
                    { Expression = "(SELECT clt.custom_name FROM custom_wetland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });


            // Activity Data area
            column = new DataColumn("area_rich", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // area_rich is the only time-series parameter, and it is paired with the a_nk column,
            // so the activity-data notation key belongs to this value.
            Parameters.Add(new TimeseriesParameter<double?, int>(
                column, AreaRich, ParameterType.ActivityData, "a_nk"));

            // Emission factor
            column = new DataColumn("ef_value_rich", System.Type.GetType("System.Double"));
            // Holds the final type's default N2O factor. It is set on load and is not written back
            // by ModifyRow.
            ipccDataTable.Columns.Add(column);

            // Sources for area estimate documentation
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // Max area available.
            column = new DataColumn("area_max", System.Type.GetType("System.Double"));
            // Set from afolu_area_entry on load, and 0 when no area entry matches. It is not
            // stored in worksheet_3B4_4.
            ipccDataTable.Columns.Add(column);

            // Notation keys for activity data and emission factor
            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            // The empty-string defaults match the '' that InitializeData inserts for new rows.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        #region FILLINGS & UPDATINGS

        /// <summary>
        /// Runs in two phases. The loops first delete stored transitions whose types or pairing are
        /// not valid and create blank rows for valid ones; the query then loads the current
        /// inventory's rows into the grid table. The cleanup runs on every fill, so changes to the
        /// custom types take effect here.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();
            try
            {
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);
                // Initial and final types come from the same land type. Both loops therefore walk
                // the same custom-type list, and every pair is checked, including a type paired
                // with itself.
                LandType ltInitial = ltFinal;

                // Clean incorrect transissions
                foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
                {
                    // A non-peatland initial type has its transitions removed through a null final
                    // type, and the inner loop is skipped for it.
                    if (((CustomLandTypeWetland)cltI).CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland)
                    {
                        // This kind of Land is not valid for this activity.
                        LandTypeCommonData.DeleteTransition("worksheet_3B4_4", cltI, null);
                        continue;
                    }

                    // Insert data for valid transitions.
                    foreach (ICustomLandType cltF in ltFinal.ListCustomLandType)
                    {
						// Final types not marked managed get neither a delete nor an insert. Rows
						// already stored for them stay in the table and are still loaded below if
						// the final type is peatland.
						if (cltF.LandTypeCommonData.Managed)
						{
							// The type is checked first and then IsTransissionValid. Only a pair
							// that passes both reaches InitializeData.
							if (((CustomLandTypeWetland)cltF).CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland)
							{
								// This kind of Land is not valid for this activity.
								LandTypeCommonData.DeleteTransition("worksheet_3B4_4", cltI, cltF);
							}
							else if (!LandTypeCommonData.IsTransissionValid(cltI, cltF))
							{
								// This kind of Transition is not valid for this activity.
								LandTypeCommonData.DeleteTransition("worksheet_3B4_4", cltI, cltF);
							}
							else
							{
								// Adds a blank row for the pair to every existing inventory that
								// lacks one, not only the current inventory.
								InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltI, cltF);
							}
						}
                    }
                }


                // Fill Database
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area_rich, ";
                query += "a.documentation, a.a_nk, a.e_nk, b.area as area_max ";
                // The LEFT JOIN keeps rows with no area entry for the current inventory year;
                // area_max is then NULL and becomes 0 below. The area entry must match both land
                // type ids and both custom type ids.
                query += "FROM (worksheet_3B4_4 a LEFT JOIN afolu_area_entry b ON (";
                query += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                query += "b.country_code = a.country_code AND ";
                query += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                query += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                query += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                query += "b.land_type_custom_id_final = a.clt_id_final)) ";
                // The INNER JOIN with c.wetland_type = 'P' drops rows whose final custom type is
                // not peatland in this country, even though they remain in worksheet_3B4_4.
                query += "INNER JOIN custom_wetland_type c ON (";
                query += "c.country_code = a.country_code AND ";
				query += "a.clt_id_final = c.ID) ";
				query += "WHERE ";
				query += "c.wetland_type = 'P' AND ";
				query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";
                // Ordering by initial id and then final id fixes the grid order, for example pairs
                // (1,2), (1,5), (2,1).
                query += "ORDER BY a.clt_id_init, a.clt_id_final";
                cmd.CommandText = query;
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                    // Rows whose final id is not a custom type of this land type, or is not a
                    // wetland type, are skipped and not shown.
                    CustomLandTypeWetland cltf = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;
                    if (cltf == null)
                    {
                        return;
                    }

                    DataRow row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    row["CustomLandTypeFinal"] = cltf;
                    row["area_rich"] = rd["area_rich"];
                    // The factor comes from the type object, not the table. Changing a type's
                    // default therefore changes this column on the next fill and also changes the
                    // result of ComputeEmissions.
                    row["ef_value_rich"] = cltf.DefaultEFValueN2O;
                    // Casting 0 to object lets the conditional yield either the int or the
                    // database value. For example, a row with no area entry gets area_max 0.
                    row["area_max"] = (rd["area_max"] == DBNull.Value) ? (object)0 : rd["area_max"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];
                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes nothing. Rows are inserted by InitializeData, SaveXmlRecord and the inventory
        /// copy, so a row added in the grid is not stored by this method.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes back only the four editable values; type ids, gas and keys stay as inserted. The
        /// row is found by record_id, which the fill copied from the table.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_3B4_4 SET ";
            query += "area_rich = " + Utilities.FormatNumberToQueryValue(row["area_rich"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";

            // Notation keys are always written as quoted strings with their quotes doubled. A
            // DBNull key turns into '' because DBNull's text is empty.
            query += "a_nk = '" + EscapeQuotes(row["a_nk"].ToString()) + "', ";
            query += "e_nk = '" + EscapeQuotes(row["e_nk"].ToString()) + "' ";
            query += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
        }
        #endregion

        #region ACTIVITY DATA & EMISSIONS(Implementation IWorksheet)

        /// <summary>
        /// Obtains and loads emission factor list related to worksheet.
        /// Description: This worksheet uses default. Nothing obtain.
        /// </summary>
        /// <param name="efTable">IpccEfTable is used to obtain emission factor list related to this worksheet.</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        /// <summary>
        /// This method must be implemented to fill emission factor list.
        /// Description: This worksheet uses default. Nothing to do.
        /// </summary>
        /// <param name="efTable">The table where the rows are added.</param>
        /// <param name="param">Additional parameter used to filter the result.</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Method that compute the emission for a specific inventory(year) and list of categories(ipccCodeList) from this worksheet.
        /// </summary>
        /// <param name="inventoryYear">Year of the inventory the data is included in</param>
        /// <param name="ipccCodeList"><code>ArrayList</code> with numbers(<code>IpccCodes</code>) of categories </param>
        /// <param name="gasId">Gas id of the emissions to be calculated</param>
        /// <returns>An <code>Emission</code> structure</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // The public overload passes an empty category code, so the "5A" shortcut below never
            // applies on this path.
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }
        /// <summary>
        /// Sums area times factor over all matching rows for the given year, country, categories
        /// and gas. The ipccCode96 argument is used only to choose the zero result for "5A".
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // For the category code "5A" this worksheet contributes nothing: a zero Gg emission is
            // returned without running any query.
            if (ipccCode96 == "5A")
            {
                return new Emission(gasId, 0.00, "Gg");
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";
            try
            {
                // Starts as null, and the first += combines it with a new Emission through
                // Emission's + operator. If no row passes, the null is replaced by a zero Gg
                // emission at the end.
                Emission em = null;
                query = "SELECT a.area_rich, a.clt_id_final, ";
                query += "c.em_unit_id, a.e_nk AS e_nk ";
                // Joining inventory maps the year to inventory_id. ipcc_gas_ass supplies the
                // emission unit and keeps only category/gas pairs registered for this worksheet.
                // custom_wetland_type keeps only final types that are peatland.
                query += "FROM (((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                query += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
				query += " INNER JOIN custom_wetland_type d ON (";
				query += "d.wetland_type = 'P' AND ";
				query += "d.country_code = a.country_code AND ";
				query += "a.clt_id_final = d.ID)) ";
                query += "WHERE ";
                query += "c.worksheet = '" + WorksheetName + "' AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                // The category list is turned into an IN clause, so several categories are summed
                // into one emission.
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                    // Final types are looked up in land type 4, the same id that SaveXmlRecord
                    // uses. Ids not found there, or not wetland types, add nothing.
                    CustomLandTypeWetland cltf = Managers.MngLandType.GetItem(4).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeWetland;
                    if (cltf == null)
                    {
                        return;
                    }

                    // Uses 0.0 as the default for a missing area, and 44/28 is the ratio of the
                    // molar masses of N2O and N2. Example: area 100 ha with factor 0.5 gives 100 ×
                    // 0.5 × 44/28 ≈ 78.57, in the unit named by em_unit_id.
                    double val = (double)Utilities.Convert2DoubleOrDefault(rd["area_rich"], 0.0d) * cltf.DefaultEFValueN2O * (44.0 / 28.0); // EF upscaled to N2O basis.
                    // Each row adds its own part with its own unit id and e_nk notation key.
                    em += new Emission(gasId, val, Convert.ToInt32(rd["em_unit_id"]), (String)rd["e_nk"]);				
				}
                );

                return em ?? new Emission(gasId, 0.00, "Gg");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Obsolete.
        /// </summary>
        /// <param name="inventoryYear">The year of inventory.</param>
        /// <param name="ipccCode">The categry for which the data is filtered.</param>
        /// <returns>An empty list.</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            List<Activity> lstA = new List<Activity>();
            return lstA;
        }

        #region UNCERTAINTIES

        /// <summary>
        /// Reads the activity-data limits for the inventory in param. If several rows match, the
        /// last one read wins; if none matches, adLimits keeps its values. The worksheet key is the
        /// same literal the save methods write, so limits saved there are read back here.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B4_1'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Works like FillAdUncertainties, but is also filtered by the gas in param.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B4_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Works as an upsert: the UPDATE runs first, and if it touches no row the INSERT adds one.
        /// This keeps one row per country, inventory, category and worksheet key as long as every
        /// write goes through here. The inventory comes from ShrItems.CurrentInventory, not from
        /// param.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            // Limits are written with ToCultureInvariantString so that the SQL text does not
            // depend on the user's number format.
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B4_1'";
            cmd.CommandText = query;
            // A zero count of affected rows means no limits row exists yet for this key.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B4_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same upsert as SaveAdUncertainties, with the gas id from param added to the key and to
        /// the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ef_ext SET ";
            query += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            query += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B4_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = query;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B4_1', ";
                query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = query;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        #endregion
        #endregion

        #region XML

        /// <summary>
        /// Writes one record/worksheet3B44 element for each stored row of the current inventory,
        /// country and given category. The children come in a fixed order that SaveXmlRecord reads
        /// back in the same order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // A null area or documentation is exported as an element with nil="true" in this
            // namespace rather than as empty text, so the import can tell NULL apart from ''.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string query = "SELECT gas_id, clt_id_init, clt_id_final, area_rich, documentation, a_nk, e_nk ";
            query += "FROM worksheet_3B4_4 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlRowElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B44");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlRowElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlRowElement.AppendChild(xmlDataElement);

                // gasId
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                // Initial CLT
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                // Custom type ids are exported as stored; SaveXmlRecord maps them to local ids
                // through LandType.LandTypeImportIds.
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                // Final CLT
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                // area
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("areaRich");
                if (rd["area_rich"] != DBNull.Value)
                {
                    // Written in invariant form so the import's invariant parse reads it back.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area_rich"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlRowElement.AppendChild(xmlDataElement);

                // a_nk
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                // e_nk
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
                xmlRowElement.AppendChild(xmlDataElement);

                // documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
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
        /// Reads one record forward-only with ReadToFollowing, so the element order must match
        /// FillXmlWorksheetData; an element that is out of order or missing makes the later reads
        /// skip ahead.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query;            
            
            xmlRecord.ReadToFollowing("countryCode");
			string countryCode = xmlRecord.ReadString();
			
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for categories outside ipccList are dropped before the rest is read, and
            // handleIpccCode is called only for accepted ones.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);

            xmlRecord.ReadToFollowing("gasId");
            // Parsing the gas id and printing it again invariantly lets only an integer reach the
            // SQL, for example "03" becomes "3".
            string gasId = Convert.ToInt32(xmlRecord.ReadString()).ToString(CultureInfo.InvariantCulture);

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();


            xmlRecord.ReadToFollowing("areaRich");
            string area_rich;
            // A nil area is stored as NULL. Otherwise the text is parsed invariantly and printed
            // again with "R", the round-trip format, so for example 1.5E3 becomes 1500 and no
            // digits are lost.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                area_rich = "NULL";
            }
            else
            {
                area_rich = double.Parse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture)
                    .ToString("R", CultureInfo.InvariantCulture);
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys become quoted SQL literals with their quotes doubled.
            string a_nk = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string e_nk = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // Same nil handling as the area: a nil documentation is stored as NULL, while empty
            // text becomes ''.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + EscapeQuotes(xmlRecord.ReadString()) + "'";
            }

			// Both exported ids must have an entry in the import map for land type 4, or the
			// record is dropped. The mapped values are the ids the row is stored under.
			if (LandType.LandTypeImportIds[4].ContainsKey(Convert.ToInt32(cltIdInit)) 
				&& LandType.LandTypeImportIds[4].ContainsKey(Convert.ToInt32(cltIdFinal)))
			{
				query = "INSERT INTO worksheet_3B4_4 (inventory_id, country_code, ipcc_code, gas_id, clt_id_init, clt_id_final, area_rich, ";
				query += "a_nk, e_nk, documentation) VALUES (";
				query += ShrItems.CurrentInventory.InventoryId.ToString() 
					+ ", '" + EscapeQuotes(countryCode) + "', '" + EscapeQuotes(ipccCode) + "', " + gasId + ", ";
				query += LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdInit)] + ", ";
				query += LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdFinal)] + ", ";
				query += area_rich + ", " + a_nk + ", " + e_nk + ", ";
				query += documentation + ")";

				cmd.CommandText = query;
				CmdExecutor.executeNonQuery(cmd);

				// InitializeData runs after the INSERT, so DataInitialized already finds the
				// imported row for the current inventory and only other inventories get blank
				// rows. Calling it first would leave a blank row next to the imported one.
				InitializeData(countryCode, ipccCode, 
					Managers.MngLandType.GetItem(4).GetCustomLandType(LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdInit)]),
					Managers.MngLandType.GetItem(4).GetCustomLandType(LandType.LandTypeImportIds[4][Convert.ToInt32(cltIdFinal)]));
			}            
        }

        /// <summary>
        /// Deletes the category's rows for the given inventory under
        /// LandType.LandTypeImportCountryCode, which is not necessarily ShrItems.Country.Code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            query = "DELETE FROM worksheet_3B4_4 WHERE ";
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }
        #endregion

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
			// Adds this worksheet's emissions, converted to Gg, to the row's em_n2o value, using
			// gas id 3, the id InitializeData stores for every row. em_n2o must already hold a
			// double, because the cast fails on DBNull. Passing IpccCode96 makes "5A" add 0.
			row["em_n2o"] = (double)row["em_n2o"] + 
				ComputeEmissions(year, ipccAggList.IpccCodeList, 3, ipccAggList.IpccCode96).ToGg().Value;
			return;
		}
		
		#region UncertaintyAnalysis
		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

		#endregion

		#region INITIALIZE

		/// <summary>
		/// Returns true when at least one row exists for this inventory, country, category and
		/// pair. InitializeData uses it so that it does not add a second row.
		/// </summary>
		public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			query = "SELECT COUNT(*) FROM worksheet_3B4_4 WHERE ";
			query += "inventory_id = " + inventoryId.ToString() + " AND ";
			query += "country_code = '" + EscapeQuotes(countryCode) + "' AND ";
			query += "ipcc_code = '" + EscapeQuotes(ipccCode) + "' AND ";
			query += "clt_id_init = " + cltI.Id.ToString() + " AND ";
			query += "clt_id_final = " + cltF.Id.ToString();
			cmd.CommandText = query;

			if ((int)CmdExecutor.executeScalar(cmd) == 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Makes sure the pair has a row in each inventory from
		/// Inventory.GetExistingInventoryYears, whose key is the inventory id. New rows get gas 3,
		/// NULL area and documentation, and empty notation keys. Each inventory costs one COUNT
		/// query, plus an INSERT when the row is missing.
		/// </summary>
		public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string query = string.Empty;

			foreach (KeyValuePair<int, short> keyValue in Inventory.GetExistingInventoryYears())
			{
				if (!DataInitialized(countryCode, keyValue.Key, ipccCode, cltI, cltF))
				{
					query = "INSERT INTO worksheet_3B4_4 (inventory_id, country_code, ipcc_code, gas_id, clt_id_init, clt_id_final, ";
					query += "area_rich, documentation, a_nk, e_nk) VALUES (";
					query += keyValue.Key.ToString() + ", '" + EscapeQuotes(countryCode) + "', '" + EscapeQuotes(ipccCode) + "', ";
					query += "3, ";
					query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL, '', '')";
					cmd.CommandText = query;
					CmdExecutor.executeNonQuery(cmd);
				}
			}
		}

		/// <summary>
		/// Doubles single quotes for SQL string literals, for example it's becomes it''s. A null
		/// value stays null, which concatenates as empty text.
		/// </summary>
		private static string EscapeQuotes(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}
		#endregion


		#region LANG
		/// <summary>
		/// Caption given to both row-identifier parameters in InitializeIpccDataTable.
		/// </summary>
		string SubcategoriesForReportingYear
		{
			get
			{
				return getText(666); 
			}
		}

		string AreaRich
		{
			get
			{
				// Caption for the area parameter: the localized text followed by " (ha)".
				return String.Format("{0} (ha)", getText(807)); 
			}
		}
		string EmissionFactorRich
		{
			get
			{
				return String.Format("{0} (kg N2O / (ha yr))", getText(808));
			}
		}
		#endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Parameters bind to the ? placeholders by position: inventory id, then country, then
            // category. Only that inventory's rows for the current country and category are
            // removed.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B4_4 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
	}
}
