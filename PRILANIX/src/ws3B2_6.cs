/*
 * Maintains a soil carbon worksheet stored in table worksheet_3B2_6, where each row pairs an
 * initial and a final custom land type for one inventory, country and IPCC code, and keeps only a
 * time period and documentation text. FillWorksheetData first reconciles the table against the
 * current custom land types and then loads the rows for display, joined with the current year's
 * area and with stock factors read from the land type objects. GetCarbonStockData turns the same
 * rows into one mineral-soil carbon stock change, which ComputeEmissions and AddEmissions report
 * as CO2. Other methods save edits, copy rows between inventories, export and import rows as XML,
 * and read or upsert uncertainty limits. Most SQL is built by string concatenation from ShrItems
 * state, which must already name the active country, category and inventory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet whose persisted data is limited to time_period and documentation per land type
    /// transition; area comes from afolu_area_entry, and SOC reference and stock change factors
    /// come from the custom land type objects.
    /// </summary>
    class ws3B2_6 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        public ws3B2_6(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Left empty: rows are created lazily by InitializeData during fill and import, not when
        /// an inventory is set up.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            ;
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            ;
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            ;
        }


        /// <summary>
        /// Copies every row of the source inventory, for all countries and IPCC codes, into the
        /// target inventory, keeping the land type pair, time period and documentation; record_id
        /// is not in the column list.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
            Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            //Copy land use and management system data from last inventory year
            sql = "INSERT INTO worksheet_3B2_6 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "time_period, documentation) ";
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "time_period, documentation ";
            sql += "FROM worksheet_3B2_6 WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the column layout from scratch, so any earlier columns and rows are dropped;
        /// FillWorksheetData fills rows by these column names.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;

            // Land type conversion data is loaded on first use, because LandTypeIdInitial below
            // depends on it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // The row identifier is recreated on each call, so the two parameters added below are
            // the only ones it holds.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            col = new DataColumn("record_id", Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // The expression is an SQL sub-select that resolves the stored clt_id_init to its
            // custom name, reading from the table that belongs to the category's initial land
            // type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
            (col.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM " +
                    LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                    " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            col = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // Unlike the initial side, the final custom name is always looked up in
            // custom_cropland_type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>
            (col.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_cropland_type clt " +
                    "WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            col = new DataColumn("area", Type.GetType("System.Double"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("soc_ref", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Default 20 matches the value InitializeData writes into new database rows; the
            // column is also registered as a time series parameter captioned by TimePeriod.
            col = new DataColumn("time_period", Type.GetType("System.Int16"));
            col.DefaultValue = 20;
            ipccDataTable.Columns.Add(col);
            Parameters.Add(new TimeseriesParameter<Int16?, Int32>(col, TimePeriod, ParameterType.Other));

            // The three current factors come from the final custom land type and the three _prev
            // factors from the initial one; none of them is written back by ModifyRow.
            col = new DataColumn("factor_lu", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("factor_mr", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("factor_i", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("factor_lu_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("factor_mr_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("factor_i_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("documentation", Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
        }

        /// <summary>
        /// Reconciles the stored transitions with the current custom land types, then reads the
        /// rows of the current inventory, country and category into the table.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = "";

            ipccDataTable.Clear();

            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Every initial and final custom type pair is checked: unmanaged final types are
                // skipped, organic-soil final types lose all their rows, invalid transitions are
                // deleted, and each remaining pair gets a row for each inventory year if it lacks
                // one.
                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        if (cltFinal.LandTypeCommonData.Managed == false)
                            continue;

                        if (cltFinal.LandTypeCommonData.SoilTypeId == (short)SoilType.OrganicSoils)
                        {
                            // Removes rows for this final type across all inventories, not just
                            // the current one.
                            DeleteInvalidRecords(cltFinal);
                            continue;
                        }

                        if (LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal) == false)
                        {
                            LandTypeCommonData.DeleteTransition("worksheet_3B2_6", cltInitial, cltFinal);
                            continue;
                        }

                        InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                    }
                }

                // LEFT JOIN keeps worksheet rows that have no area entry for the current year;
                // their area is then DBNull.
                sql = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                sql += "a.time_period, a.documentation, b.area ";
                sql += "FROM (worksheet_3B2_6 a ";
                sql += "LEFT JOIN afolu_area_entry b ON (";
                sql += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                sql += "b.country_code = a.country_code AND ";
                sql += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                sql += "b.land_type_custom_id_final = a.clt_id_final AND ";
                sql += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                sql += "b.land_type_id_final = " + ltFinal.Id.ToString() + ")) ";
                sql += "WHERE ";
                sql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sql += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = sql;
                // Each reader row becomes one table row; soc_ref and factors are taken from the
                // in-memory custom land types, not from the database.
                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row = ipccDataTable.NewRow();
                    ICustomLandType clti = ltInitial.GetCustomLandType(Convert.ToInt32(rd["clt_id_init"]));
                    // The final custom type is cast to CustomLandTypeCropland to read
                    // ReferenceCarbonStock and the factors it exposes.
                    CustomLandTypeCropland cltf =
                        ltFinal.GetCustomLandType(Convert.ToInt32(rd["clt_id_final"])) as CustomLandTypeCropland;

                    row["record_id"] = rd["record_id"];
                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;
                    row["CustomLandTypeInit"] = clti;
                    row["CustomLandTypeFinal"] = cltf;
                    row["area"] = rd["area"];
                    row["soc_ref"] = cltf.ReferenceCarbonStock;
                    row["time_period"] = rd["time_period"];
                    row["factor_lu"] = cltf.RelativeStockChangeFactorLandUse;
                    row["factor_mr"] = cltf.RelativeStockChangeFactorTillage;
                    row["factor_i"] = cltf.RelativeStockChangeFactorInput;
                    row["factor_lu_prev"] = clti.RelativeStockChangeFactorLandUse;
                    row["factor_mr_prev"] = clti.RelativeStockChangeFactorTillage;
                    row["factor_i_prev"] = clti.RelativeStockChangeFactorInput;
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Left empty: rows are only added by the reconciliation in FillWorksheetData.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            ;
        }

        /// <summary>
        /// Writes back only the two editable columns, matching the row by record_id; a null
        /// time_period is passed through FormatNumberToQueryValue and a null documentation becomes
        /// SQL NULL.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "UPDATE worksheet_3B2_6 SET ";
            sql += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
            sql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sql += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Left empty: rows are removed only through DeleteInvalidRecords, DeleteTransition,
        /// ClearDatabaseTables or ResetData.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            ;
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            ;
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            ;
        }

        /// <summary>
        /// Public entry point with no IPCC 1996 code, so the 5B/5E short cut in GetCarbonStockData
        /// never applies here.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Only CO2 is produced; every other gas gets a zero emission in Gg.
            if (gasId != (short)Gas.CO2)
            {
                return new Emission(gasId, 0.0, "Gg");
            }

            Emission em = new Emission((short)Gas.CO2, 0.0, "Gg");
            int inventoryId = 0;

            try
            {
                // A year with no inventory throws ArgumentOutOfRangeException, which yields the
                // zero CO2 emission instead of an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return em;
            }

            // Each IPCC code adds its own carbon stock list; an empty list from the 5B/5E case
            // adds whatever CarbonStockData.ComputeEmissions returns for no data.
            foreach (string cpCode in ipccCodeList)
            {
                var dataList = GetCarbonStockData(inventoryId, ShrItems.Country.Code, cpCode, ipccCode96);

                em += CarbonStockData.ComputeEmissions(dataList);
            }

            return em;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads limits for param.InventoryId; if no row matches, the limits keep their values, and
        /// if several match, the last one read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties with the gas id added to the key.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Upsert: the UPDATE runs first and the INSERT only when it affected no row; the key uses
        /// the current inventory rather than param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "UPDATE uncertainty_ad_ext SET ";
            // Culture-invariant formatting keeps the decimal point a dot, so a value such as 0.25
            // is not written as 0,25 on comma-decimal systems.
            sql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B2_1', ";
                sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same upsert as SaveAdUncertainties, with gas_id part of both the match and the inserted
        /// row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "UPDATE uncertainty_ef_ext SET ";
            sql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B2_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B2_1', ";
                sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record element per stored row of the current inventory, each wrapping a
        /// worksheet3B26 element whose children SaveXmlRecord reads back in the same order.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            String sql = "SELECT clt_id_init, clt_id_final, time_period, documentation ";
            sql += "FROM worksheet_3B2_6 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                XmlElement xmlDataRecord = xmlRootElement.OwnerDocument.CreateElement("worksheet3B26");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");

                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlDataRecord.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlDataRecord.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlDataRecord.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlDataRecord.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
                // A database NULL is exported as an empty element marked nil in the XML Schema
                // instance namespace, so the import can tell it apart from an empty value.
                if (rd["time_period"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.
                        ToCultureInvariantString(rd["time_period"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlDataRecord.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlDataRecord.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlDataRecord);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads one exported record; ReadToFollowing moves forward only, so the child elements
        /// must come in the order written by FillXmlWorksheetData.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;
            string countryCode;
            string ipccCode;

            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the country code is spliced into SQL text below.
            countryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            // Records for IPCC codes outside the requested list are skipped before anything is
            // written, and handleIpccCode is called only for accepted codes.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);

            string cltIdInit, cltIdFinal, timePeriod, documentation;
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            int ltInit = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("timePeriod");
            // The nil test matches the literal attribute name xsi:nil, so the export's nil marker
            // must carry that prefix.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                timePeriod = "NULL";
            }
            else
            {
                short timePeriodValue;
                // A time period that fails to parse as a 16-bit integer, for example "20.5" or
                // "abc", is stored as NULL rather than rejected.
                timePeriod = Int16.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out timePeriodValue)
                    ? timePeriodValue.ToString(CultureInfo.InvariantCulture) : "NULL";
            }

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // LandTypeImportIds maps ids from the imported file to local ids per land type; a
            // record is stored only when both ids are mapped, the final side using land type id 2.
            // Non-numeric id text makes Convert.ToInt32 throw.
            if (LandType.LandTypeImportIds[ltInit].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[2].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                sql = "INSERT INTO worksheet_3B2_6 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                sql += "time_period, documentation) VALUES (";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                sql += LandType.LandTypeImportIds[ltInit][Convert.ToInt32(cltIdInit)] + ", ";
                sql += LandType.LandTypeImportIds[2][Convert.ToInt32(cltIdFinal)] + ", ";
                sql += timePeriod + ", ";
                sql += documentation + ")";

                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);

                // After the insert, InitializeData adds default rows for the other inventory
                // years; the current inventory already has its row, so DataInitialized skips it.
                InitializeData(countryCode, ipccCode,
                    Managers.MngLandType.GetItem(ltInit).GetCustomLandType(LandType.LandTypeImportIds[ltInit][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem(2).GetCustomLandType(LandType.LandTypeImportIds[2][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes rows of one inventory and IPCC code for the country code held by
        /// LandTypeImportCountryCode, not the active ShrItems country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "DELETE FROM worksheet_3B2_6 WHERE ";
            sql += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this worksheet's CO2 in Gg to the em_co2 column, which must already hold a double
        /// because it is unboxed directly.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] +
                ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.CO2, ipccAggList.IpccCode96)
                .ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, Int16 yearBase, Int16 yearT)
        {
        }

        /// <summary>
        /// Returns true when at least one row exists for the exact inventory, country, category and
        /// initial/final pair; the COUNT(*) result is unboxed as Int32.
        /// </summary>
        public Boolean DataInitialized(String countryCode, Int32 inventoryId, String ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "SELECT COUNT(*) FROM worksheet_3B2_6 WHERE ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "country_code = '" + countryCode + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "' AND ";
            sql += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sql;

            if ((Int32)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Ensures a row exists for the pair in every existing inventory, with time_period 20 and
        /// NULL documentation; calling it again adds nothing for pairs already present.
        /// </summary>
        public void InitializeData(String countryCode, String ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            foreach (KeyValuePair<Int32, Int16> pair in Inventory.GetExistingInventoryYears())
            {
                if (DataInitialized(countryCode, pair.Key, ipccCode, cltI, cltF) == false)
                {
                    sql = "INSERT INTO worksheet_3B2_6 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sql += "time_period, documentation) VALUES (";
                    sql += pair.Key + ", '";
                    sql += countryCode + "', '";
                    sql += ipccCode + "', ";
                    sql += cltI.Id.ToString() + ", ";
                    sql += cltF.Id.ToString() + ", ";
                    sql += "20, NULL)";

                    cmd.CommandText = sql;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Deletes by final type, country and category only, so rows in every inventory and with
        /// every initial type are removed.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            sql = "DELETE FROM worksheet_3B2_6 WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Returns one SoilsMineral entry in tonnes whose value sums, over the rows, area times the
        /// change in stock between final and initial factors divided by the time period.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // For 1996 codes 5B and 5E an empty list is returned, so these codes add no carbon
            // stock change.
            if (ipccCode96 == "5B" || ipccCode96 == "5E")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            double carbonStock = 0.0;

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);

            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            sql = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
            sql += "FROM (worksheet_3B2_6 ws ";
            sql += "LEFT JOIN afolu_area_entry m ON (";
            // The area is taken for the calendar year of the inventory, and the final land type id
            // is fixed at 2 in the join.
            sql += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            sql += "m.country_code = ws.country_code AND ";
            sql += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            sql += "m.land_type_id_final = " + "2" + " AND ";
            sql += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            sql += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            sql += "WHERE ";
            sql += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ws.country_code = '" + countryCode + "' AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                ICustomLandType cltI = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((Int32)rd["clt_id_init"]);
                ICustomLandType cltF = Managers.MngLandType.GetItem(2).GetCustomLandType((Int32)rd["clt_id_final"]);

                // Rows whose stored ids no longer match a custom land type are skipped.
                if (cltI == null || cltF == null)
                {
                    return;
                }

                // A NULL or zero time period skips the row, which also keeps the division below
                // from dividing by zero.
                if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) == 0)
                {
                    return;
                }

                // Both terms use the final type's ReferenceCarbonStock. Example: area 100,
                // reference 50, final factors 1.0·0.9·1.0 = 0.9, initial factors 1.0·1.0·1.0 =
                // 1.0, period 20 gives 100·(45−50)/20 = −25. A NULL area counts as 0.
                carbonStock +=
                    Utilities.Convert2DoubleOrDefault(rd["area"], 0) *
                    ((cltF.ReferenceCarbonStock * cltF.RelativeStockChangeFactorLandUse * cltF.RelativeStockChangeFactorTillage * cltF.RelativeStockChangeFactorInput -
                      cltF.ReferenceCarbonStock * cltI.RelativeStockChangeFactorLandUse * cltI.RelativeStockChangeFactorTillage * cltI.RelativeStockChangeFactorInput) /
                     Utilities.Convert2DoubleOrDefault(rd["time_period"], 0));
            });

            return new List<CarbonStockData>() { new CarbonStockData(CarbonStockType.SoilsMineral, carbonStock, "t") };
        }

        /// <summary>
        /// Caption used for the two row identifier parameters built in InitializeIpccDataTable.
        /// </summary>
        private String SubcategoriesForReportingYear
        {
            get
            {
                return getText(666);
            }
        }

        /// <summary>
        /// Column caption text combining two getText entries.
        /// </summary>
        private String SOCRef
        {
            get
            {
                return String.Format("{0} {1}", getText(723), getText(711));
            }
        }

        /// <summary>
        /// Caption of the time_period parameter, with the year unit appended.
        /// </summary>
        private String TimePeriod
        {
            get
            {
                return String.Format("{0} (yr)", getText(724));
            }
        }

        /// <summary>
        /// Caption for a unitless factor column; the entries below follow the same pattern with
        /// other getText ids.
        /// </summary>
        private string FactorLUCur
        {
            get
            {
                return String.Format("{0} (-)", getText(725));
            }
        }

        private string FactorMRCur
        {
            get
            {
                return String.Format("{0} (-)", getText(726));
            }
        }

        private string FactorICur
        {
            get
            {
                return String.Format("{0} (-)", getText(727));
            }
        }

        private string FactorLUPrev
        {
            get
            {
                return String.Format("{0} (-)", getText(728));
            }
        }

        private string FactorMRPrev
        {
            get
            {
                return String.Format("{0} (-)", getText(729));
            }
        }

        private string FactorIPrev
        {
            get
            {
                return String.Format("{0} (-)", getText(730));
            }
        }

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The three values bind in order to the ? placeholders; only the active country and
            // IPCC category are cleared, so other categories of the same inventory keep their
            // rows.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B2_6 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
