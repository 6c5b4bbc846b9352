/*
 * Keeps the worksheet_3B1_4 table, which holds one row per inventory, country, IPCC code and pair
 * of initial and final custom land types, each with a disturbance area, an fd value and
 * documentation, and turns those rows into a CO2 biomass-decrease figure. FillWorksheetData first
 * checks every pairing of the category's initial custom land types with managed final ones. It
 * deletes invalid pairings and creates empty rows for valid ones through InitializeData, then
 * loads the current inventory's rows into the grid table that InitializeIpccDataTable laid out.
 * ModifyRow writes grid edits back, while GetCarbonStockData and ComputeEmissions sum disturbance
 * × biomass × (1 + ratio) × carbon fraction × fd per row. XML export and import carry the rows
 * over, remapping custom land type ids through LandType.LandTypeImportIds. Most methods read the
 * current country, inventory and IPCC category from ShrItems, so those must be set before they
 * run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Rows are created here by CopyInventoryWorksheetActivityAndEmissionData, InitializeData and
    /// SaveXmlRecord rather than through grid additions, so several base hooks below are left
    /// empty.
    /// </summary>
    internal class ws3B1_4 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        public ws3B1_4(string worksheetName, string xmlElementName)
        :
            base(worksheetName, xmlElementName)
        {

        }

        /// <summary>
        /// No defaults are written per inventory here; the empty rows for each inventory come from
        /// InitializeData instead.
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
        /// Copies every row of the source inventory into the target inventory in one INSERT …
        /// SELECT, replacing only the inventory id and keeping country, codes, custom land type ids
        /// and values. record_id is not in the column list, so its value is left to the database.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO worksheet_3B1_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "disturbance, fd, documentation) ";
            // The target id is spliced in as a constant column. For example, source 3 and target 7
            // give "SELECT 7, country_code, … FROM worksheet_3B1_4 WHERE inventory_id = 3".
            query += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            query += "disturbance, fd, documentation ";
            query += "FROM worksheet_3B1_4 WHERE ";
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Lays out the grid columns and registers the editable timeseries parameters and
        /// row-identifier parameters. Rows and columns are cleared first so that a repeated call
        /// starts from an empty schema.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // The land type conversion data supplies LandTypeIdInitial, which the cltInit subquery
            // below uses to pick its lookup table.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // The row identifier and Parameters are rebuilt on every call, so parameters from an
            // earlier layout do not pile up.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // column: record_id
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // column: land_type_init
            column = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // column: clt_id_init
            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            // The column is added before the parameter is built because column.Table is only set
            // once the column belongs to ipccDataTable. The cltInit parameter then reads
            // custom_name from the table chosen by the initial land type id, matched on this
            // table's clt_id_init.
            ipccDataTable.Columns.Add(column);

            // custom_name 1:
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    column.Table.TableName,
                    "cltInit",
                    SubcategoriesForReportingYear,
                    "clt_id_init"
                ) 
                    { 
                        Expression = "(SELECT clt.custom_name FROM "
                                   + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial)
                                   + " clt WHERE clt.ID = "
                                   + ipccDataTable.TableName
                                   + ".clt_id_init)" 
                    }
                );

            // column: land_type_final
            column = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // column: clt_id_final
            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            // As with the initial column, this Add must come first so that column.Table resolves.
            // The cltFinal subquery reads custom_name from custom_forest_land_type whatever the
            // final land type is.
            ipccDataTable.Columns.Add(column);

            // custom_name 2:
            RowIdentifier.Parameters.Add(
                new RowIdentifierParameter<string, int>(
                    column.Table.TableName,
                    "cltFinal",
                    SubcategoriesForReportingYear,
                    "clt_id_final"
                ) 
                    { 
                        Expression = "(SELECT clt.custom_name FROM custom_forest_land_type clt WHERE clt.ID = "
                                   + ipccDataTable.TableName
                                   + ".clt_id_final)" 
                    }
                );

            // column: disturbance (activity data)
            column = new DataColumn("disturbance", Type.GetType("System.Double"));
            // Disturbance is left writable and is registered below as the activity-data parameter
            // under the Disturbance label; ModifyRow writes it back.
            ipccDataTable.Columns.Add(column);

            Parameters.Add(
                new TimeseriesParameter<double?, int>(column, Disturbance, ParameterType.ActivityData)
                );

            // column: area_max
            column = new DataColumn("area_max", Type.GetType("System.Double"));
            // area_max, above_ground_biomass, ratio and carbon_fraction are filled in by
            // FillWorksheetData from afolu_area_entry and the final custom land type. ModifyRow
            // never saves them.
            ipccDataTable.Columns.Add(column);

            // column: above_ground_biomass
            column = new DataColumn("above_ground_biomass", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // column: ratio bg2ag
            column = new DataColumn("ratio", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // column: carbon_fraction
            column = new DataColumn("carbon_fraction", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // column: fd (fraction lost - other?)
            column = new DataColumn("fd", Type.GetType("System.Double"));
            // fd is writable and is registered below as a parameter of type Other under the
            // FractionLost label; ModifyRow writes it back.
            ipccDataTable.Columns.Add(column);

            Parameters.Add(
                new TimeseriesParameter<double?, int>(column, FractionLost, ParameterType.Other)
                );

            // column: sum_lwr_lfw
            column = new DataColumn("sum_lwr_lfw", Type.GetType("System.Double"));
            // This column holds the carbon loss summed from the worksheet_3B1_2 and
            // worksheet_3B1_3 sheets for the same pair of land types.
            ipccDataTable.Columns.Add(column);

            // column: documentation
            column = new DataColumn("documentation", Type.GetType("System.String"));
            // Documentation accepts DBNull, because rows created by InitializeData start with NULL
            // documentation.
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Runs in two phases: first it syncs the stored transitions with the current land type
        /// configuration, then it reads the current inventory's rows into the grid.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            // The "as" casts give null if the created sheet is not of the expected type. The loss
            // sum below checks for null and adds nothing in that case.
            ws3B1_2 wsLwr = WSManager.CreateWSByName("worksheet_3B1_2") as ws3B1_2;
            ws3B1_3 wsLfw = WSManager.CreateWSByName("worksheet_3B1_3") as ws3B1_3;

            ipccDataTable.Clear();

            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Every initial custom land type is paired with every final one. For example, 2
                // initial and 3 final types, 2 of them managed, give 4 pairs to check. Pairs with
                // an unmanaged final type are neither created nor deleted.
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        if (cltFinal.LandTypeCommonData.Managed)
                        {
                            if (!LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
                            {
                                // Deleting the rows of a transition that is no longer valid keeps
                                // them from reappearing in the read below.
                                LandTypeCommonData.DeleteTransition("worksheet_3B1_4", cltInitial, cltFinal);
                            }
                            else
                            {
                                // Initialize data:
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                            }
                        }
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no matching area entry; their
                // area_max comes back as NULL. The join matches on the current inventory year,
                // country, both land type ids and both custom land type ids.
                query = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.disturbance, ";
                query += "a.fd, a.documentation, ";
                query += "d.area as area_max ";
                query += "FROM (worksheet_3B1_4 a LEFT JOIN afolu_area_entry d ON (";
                query += "d.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                query += "d.country_code = a.country_code AND ";
                query += "d.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                query += "d.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                query += "d.land_type_custom_id_initial = a.clt_id_init AND ";
                query += "d.land_type_custom_id_final = a.clt_id_final)) ";
                query += "WHERE ";
                query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        // The id columns are cast straight to int. A row whose initial custom type
                        // no longer exists, or whose final type is not a CustomLandTypeForest, is
                        // skipped without an error.
                        ICustomLandType cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);

                        CustomLandTypeForest cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;

                        if (cltInitial == null || cltFinal == null)
                        {
                            return;
                        }

                        DataRow dr = ipccDataTable.NewRow();

                        dr["record_id"] = rd["record_id"];

                        dr["LandTypeInit"] = ltInitial;
                        dr["LandTypeFinal"] = ltFinal;

                        dr["CustomLandTypeInit"] = cltInitial;
                        dr["CustomLandTypeFinal"] = cltFinal;

                        dr["disturbance"] = rd["disturbance"];

                        // A missing area entry shows as 0 rather than DBNull.
                        dr["area_max"] = rd["area_max"] == DBNull.Value ? 0 : rd["area_max"];

                        // Biomass, ratio and carbon fraction come from the final forest custom
                        // type, not from the database row, so they follow the land type's current
                        // settings.
                        dr["above_ground_biomass"] = cltFinal.AboveGroundBiomass;
                        dr["ratio"] = cltFinal.Ratio;
                        dr["carbon_fraction"] = cltFinal.CarbonFraction;
                        dr["fd"] = rd["fd"];

                        dr["documentation"] = rd["documentation"];


                        // Losses from both sheets are added together. For example, 1.5 from
                        // worksheet_3B1_2 and 0.25 from worksheet_3B1_3 give 1.75. A sheet that
                        // could not be created adds 0.
                        double sum_lwr_lfw = 0;

                        if (wsLwr != null)
                        {
                            sum_lwr_lfw += wsLwr.GetCarbonLoss(cltInitial, cltFinal);
                        }

                        if (wsLfw != null)
                        {
                            sum_lwr_lfw += wsLfw.GetCarbonLoss(cltInitial, cltFinal);
                        }

                        dr["sum_lwr_lfw"] = sum_lwr_lfw;

                        ipccDataTable.Rows.Add(dr);

                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Grid additions are not stored; rows exist only once a pairing has been set up by
        /// InitializeData or an import.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes back only the three editable values, disturbance, fd and documentation, keyed by
        /// record_id. Empty documentation is given "NULL" as its fallback query value.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            query = "UPDATE worksheet_3B1_4 SET ";
            query += "disturbance = " + Utilities.FormatNumberToQueryValue(row["disturbance"]) + ", ";
            query += "fd = " + Utilities.FormatNumberToQueryValue(row["fd"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            query += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Grid deletions are not stored; rows disappear through DeleteTransition,
        /// ClearDatabaseTables or ResetData.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// The public entry passes an empty ipccCode96, so none of the 5A, 5C or 5D filtering in
        /// GetCarbonStockData applies.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        private Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Currently only CO2 gas is defined for this sheet:
            if (gasId != (short)GasesEnum.Gas_CO2)
            {
                // Any gas other than CO2 gets a zero emission in Gg, so callers can loop over all
                // gases.
                return new Emission(gasId, 0.0, "Gg");
            }

            Emission emission = new Emission((short)GasesEnum.Gas_CO2, 0, "Gg");

            int inventoryId = 0;

            try
            {
                // If the year lookup throws ArgumentOutOfRangeException, the zero CO2 emission
                // built above is returned.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return emission;
            }

            // Each listed IPCC code adds its carbon stock change, converted by
            // CarbonStockData.ComputeEmissions, to the running emission.
            foreach (string ipccCode in ipccCodeList)
            {
                IList<CarbonStockData> carbonStockData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);

                emission += CarbonStockData.ComputeEmissions(carbonStockData);
            }

            return emission;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Callers get null here, not an empty list.
            return null;
        }

        /// <summary>
        /// Reads activity-data uncertainty limits for the given inventory and category. If several
        /// rows match, the last one read wins; if none match, adLimits is left as it was. The
        /// double casts need both columns to be non-null.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1'";

            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)(data["ad_u_lower"]);
                adLimits.UpperLimit = (double)(data["ad_u_upper"]);
            });
        }

        /// <summary>
        /// Works like FillAdUncertainties but also filters by gas id. efLimits is unchanged when no
        /// row matches.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)(data["ef_u_lower"]);
                efLimits.UpperLimit = (double)(data["ef_u_upper"]);
            });
        }

        /// <summary>
        /// Upserts the limits: the UPDATE runs first, and only if it changes zero rows is a new row
        /// inserted with the same key values. Limits are written with invariant culture so that the
        /// decimal separator is always a point.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "UPDATE uncertainty_ad_ext SET ";
            query += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            query += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            query += "worksheet = 'worksheet_3B1_1'";

            cmd.CommandText = query;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B1_1', ";
                query += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to both the
        /// key and the inserted row.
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
            query += "worksheet = 'worksheet_3B1_1' AND ";
            query += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = query;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                query = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + param.IpccCategory.IpccCode + "', ";
                query += "'worksheet_3B1_1', ";
                query += param.Gas.Id.ToString() + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                query += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = query;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record element per stored row under xmlRootElement, each wrapping a
        /// worksheet3B14 element. Children are written in a fixed order that SaveXmlRecord reads
        /// back in the same sequence.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            // Null values are marked with a nil attribute in the standard XML Schema instance
            // namespace, which SaveXmlRecord checks for as xsi:nil.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            query = "SELECT clt_id_init, clt_id_final, disturbance, fd, documentation ";
            query += "FROM worksheet_3B1_4 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement;
                XmlElement xmlElement;
                XmlElement xmlDataElement;

                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B14");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("disturbance");
                if (rd["disturbance"] != DBNull.Value)
                {
                    // Numbers are written in invariant culture so that SaveXmlRecord can parse
                    // them back with CultureInfo.InvariantCulture.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["disturbance"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("fd");
                if (rd["fd"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["fd"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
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
        /// Reads one exported record. ReadToFollowing moves forward only, so the elements must
        /// appear in the order FillXmlWorksheetData writes them. A record whose IPCC code is not in
        /// ipccList is skipped before anything is stored; accepted codes are passed to
        /// handleIpccCode first.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query;

            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the country code is placed inside a quoted SQL
            // literal.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            else
            {
                handleIpccCode(ipccCode);
            }


            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            // Conversion data is loaded so that LandTypeIdInitial can select the import id map for
            // the initial custom land type.
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }

            int ltIdInit = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            double numberValue;
            string disturbance;

            xmlRecord.ReadToFollowing("disturbance");
            // A nil element becomes SQL NULL. Otherwise the text must parse in invariant culture:
            // "12.5" is stored as 12.5, while "12,5" fails the parse and is also stored as NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                disturbance = "NULL";
            }
            else
            {
                disturbance = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out numberValue)
                    ? Utilities.ToCultureInvariantString(numberValue) : "NULL";
            }

            string fd;

            xmlRecord.ReadToFollowing("fd");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                fd = "NULL";
            }
            else
            {
                fd = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out numberValue)
                    ? Utilities.ToCultureInvariantString(numberValue) : "NULL";
            }

            string documentation;

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation is wrapped in quotes with any inner single quotes doubled, so that
                // it forms one SQL string literal.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Save to database:
            if (LandType.LandTypeImportIds[ltIdInit].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[1].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                // This is reached only when both exported ids appear in
                // LandType.LandTypeImportIds: the initial id under the category's initial land
                // type id and the final id under key 1. The mapped ids are stored, not the ones
                // from the XML. Convert.ToInt32 throws on an id that is not numeric.
                query = "INSERT INTO worksheet_3B1_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, disturbance, fd, documentation) VALUES (";
                query += "" + ShrItems.CurrentInventory.InventoryId + ", '" + countryCode + "', '" + ipccCode + "', ";
                query += LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)] + ", ";
                query += LandType.LandTypeImportIds[1][Convert.ToInt32(cltIdFinal)] + ", ";
                query += disturbance + ", " + fd + ", ";
                query += documentation + ")";


                cmd.CommandText = query;

                // The insert must come first. Once it exists, DataInitialized is true for the
                // current inventory, so InitializeData adds empty rows only to the other
                // inventories instead of adding a second row here.
                CmdExecutor.executeNonQuery(cmd);

                // Init data will not overwrite previously imported data, therefore:
                InitializeData(
                    countryCode, ipccCode, 
                    Managers.MngLandType.GetItem(ltIdInit).GetCustomLandType(LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem(1).GetCustomLandType(LandType.LandTypeImportIds[1][Convert.ToInt32(cltIdFinal)])
                    );
            }
        }

        /// <summary>
        /// Removes the rows of one inventory and IPCC code for the country held in
        /// LandType.LandTypeImportCountryCode, not for ShrItems.Country.Code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "DELETE FROM worksheet_3B1_4 WHERE ";
            query += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this sheet's CO2 in Gg to the existing em_co2 value, which must already hold a
            // double. Passing IpccCode96 applies the 5A, 5C and 5D filtering in
            // GetCarbonStockData.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)GasesEnum.Gas_CO2, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Counts the rows stored for one inventory, country, category and custom land type pair.
        /// Any count above zero, duplicates included, counts as initialized.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM worksheet_3B1_4 WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '" + ipccCode + "' AND ";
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
        /// Makes sure every existing inventory has a row for this pair of land types, inserting one
        /// with NULL disturbance, fd and documentation where none exists. Inventories that already
        /// have a row are left alone, so calling this again changes nothing. The same command
        /// object is reused for every insert.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            foreach (KeyValuePair<int, short> inventory in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, inventory.Key, ipccCode, cltI, cltF))
                {
                    query = "INSERT INTO worksheet_3B1_4 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    query += "disturbance, fd, documentation) VALUES (";
                    query += "" + inventory.Key + ", '" + countryCode + "', '" + ipccCode + "', ";
                    query += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL, NULL)";

                    cmd.CommandText = query;

                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            // The public overload passes an empty ipccCode96, so every row with a forest final
            // type is counted.
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // For the code "5D" an empty list is returned, so ComputeEmissions adds nothing for
            // it.
            if (ipccCode96 == "5D")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            // Loading conversion data gives LandTypeIdInitial, which picks the filtering branch
            // below.
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }

            query = "SELECT ws.disturbance, ws.fd, ws.clt_id_final ";
            query += "FROM worksheet_3B1_4 ws ";
            query += "WHERE ";
            query += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            query += "ws.country_code = '" + countryCode + "' AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            double carbonChange = 0;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // The final id is always looked up among the forest land type's custom types.
                    // Rows whose type there is missing, or is not a CustomLandTypeForest, add
                    // nothing.
                    CustomLandTypeForest cltFinal = Managers.MngLandType.GetItem((short)LandTypeEnum.Land_Forest).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;

                    if (cltFinal == null)
                    {
                        return;
                    }

                    // For a category whose initial land type is forest, the abandoned flag is
                    // ignored and only "5C" drops the row. For other categories, "5A" drops
                    // abandoned final types and "5C" drops non-abandoned ones; any other code
                    // keeps every row.
                    if (ipcc.LandTypeIdInitial == (int)LandTypeEnum.Land_Forest)
                    {
                        // Both final categories (abandoned and non abandoned) are grouped to 3B1_4:
                        if (ipccCode96 == "5C")
                        {
                            return;
                        }
                    }
                    else
                    {
                        // 5A only includes non abandoned land:
                        if (ipccCode96 == "5A" && cltFinal.Abandoned)
                        {
                            return;
                        }

                        // 5C only includes abandoned land:
                        if (ipccCode96 == "5C" && !cltFinal.Abandoned)
                        {
                            return;
                        }
                    }

                    // A NULL disturbance or fd counts as 0, so that row adds nothing. For example,
                    // disturbance 10, biomass 100, ratio 0.2, carbon fraction 0.47 and fd 0.5 give
                    // 10 × 100 × 1.2 × 0.47 × 0.5 = 282.
                    carbonChange += Utilities.Convert2DoubleOrDefault(rd["disturbance"], 0) * cltFinal.AboveGroundBiomass *
                                   (1 + cltFinal.Ratio) * cltFinal.CarbonFraction * Utilities.Convert2DoubleOrDefault(rd["fd"], 0);
                });

            // A single BiomassDecrease entry in "t" is always returned, with 0 when no row
            // qualified.
            return new List<CarbonStockData>
            {
                new CarbonStockData(CarbonStockType.BiomassDecrease, carbonChange, "t")
            };
        }

        #region Properties

        /// <summary>
        /// Label text for the two row-identifier parameters for custom land type names.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get
            {
                return getText(666);
            }
        }

        private string Disturbance
        {
            get
            {
                // Label for the disturbance parameter, with the unit "(ha / yr)" appended to the
                // looked-up text.
                return String.Format("{0} (ha / yr)", getText(697));
            }
        }

        private string AboveGroundBiomassGrowth
        {
            get
            {
                // Two looked-up texts joined by one space.
                return String.Format("{0} {1}", getText(702), getText(703));
            }
        }

        private string RatioBG2AG
        {
            get
            {
                return String.Format("{0} {1}", getText(657), getText(658));
            }
        }

        private string CarbonFraction
        {
            get
            {
                return String.Format("{0} {1}", getText(660), getText(661));
            }
        }

        private string FractionLost
        {
			get
			{
                // Label used when fd is registered as a parameter.
                return getText(701);
            }
        }

        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The three values bind to the ? placeholders in order: the given inventory's id, then
            // the current country code, then the current category code.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B1_4 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
