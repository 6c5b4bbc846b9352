/*
 * Maintains a land-use worksheet stored in table worksheet_3B2_1. Each row pairs an initial custom
 * land type with a final cropland custom type and holds a growth rate, a carbon stock removed
 * value and documentation, per inventory, country and IPCC category. FillWorksheetData first
 * reconciles the stored transitions: it deletes rows that no longer apply and inserts blank rows
 * through InitializeData. It then loads the rows, joined to the year's area entries, into the
 * grid, and ModifyRow writes edits back by record_id. CO2 emissions come from per-category sums
 * built by GetCarbonStockData. XML export and SaveXmlRecord exchange the same seven fields in a
 * fixed order, and uncertainty limits are kept in shared tables keyed by the worksheet name.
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
    /// Implements ICarbonStockChange so transition rows can be created, checked and summed as
    /// carbon stock data, and IDataResetable so an inventory's rows for the current country and
    /// category can be wiped.
    /// </summary>
    class ws3B2_1 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        public ws3B2_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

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
        /// Duplicates every row of the source inventory, across all its countries and categories,
        /// under the target inventory id in a single INSERT ... SELECT; record_id is left out of
        /// both column lists.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "INSERT INTO worksheet_3B2_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            q += "growth_rate, cs_removed, documentation) ";
            // The target id is written as a literal in the SELECT list, so every copied row
            // receives it while the remaining columns come from the source rows.
            q += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            q += "growth_rate, cs_removed, documentation ";
            q += "FROM worksheet_3B2_1 WHERE ";
            q += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = q;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid schema from scratch: rows and columns are cleared and RowIdentifier
        /// and Parameters are reset, so a second call does not duplicate columns or parameters.
        /// Land type, custom type and area columns are read-only; only growth_rate and cs_removed
        /// are registered as parameters, and documentation is a free nullable column.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn dataColumn = null;

            // A new TimeseriesRowIdentifier bound to this table replaces the previous one, so
            // parameters from an earlier layout are dropped with it.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // record_id
            dataColumn = new DataColumn("record_id", Type.GetType("System.Int32"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);

            // land_type_id_initial
            dataColumn = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // cropland_type_id_init
            dataColumn = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);
            // dataColumn.Table is only set once the column has been added to the table, so the Add
            // above must come first. The Expression is a SQL subquery that resolves clt_id_init to
            // the custom type's custom_name, looked up in the table chosen by the category's
            // initial land type id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dataColumn.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            // land_type_id_final
            dataColumn = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // cropland_type_id_final
            dataColumn = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);
            // Same as for the initial type, except that the final type's name is always looked up
            // in custom_cropland_type, matching the cropland cast in FillWorksheetData.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dataColumn.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_cropland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            // area
            dataColumn = new DataColumn("area", Type.GetType("System.Double"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // growth_rate
            dataColumn = new DataColumn("growth_rate", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            // growth_rate becomes an editable timeseries parameter labelled by GrowthRate;
            // ModifyRow persists its changes.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, GrowthRate, ParameterType.Other));

            // cs_removed
            dataColumn = new DataColumn("cs_removed", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            // cs_removed is the second and last editable parameter, labelled by
            // CarbonStockRemoved.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, CarbonStockRemoved, ParameterType.Other));

            // documentation
            dataColumn = new DataColumn("documentation", Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
        }

        /// <summary>
        /// Reconciles the stored transitions with the current custom land types before reading, so
        /// the query below sees rows for the transitions that apply now. The reconciliation writes
        /// to the database across inventories, not just to the grid.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = "";

            ipccDataTable.Clear();

            try
            {
                // Both land types come from the current IPCC category; they drive the transition
                // loop and the area join below.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Clear invalid records and initialize the valid transitions
                foreach (ICustomLandType cltInit in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {
                        // Only managed final custom types are reconciled; pairs with an unmanaged
                        // final type get neither deletions nor new rows here.
                        if (cltFinal.LandTypeCommonData.Managed)
                        {
                            // The cast expects every managed final custom type to be a
                            // CustomLandTypeCropland; any other type throws InvalidCastException
                            // here.
                            if (!((CustomLandTypeCropland)(cltFinal)).PerennialCrops)
                            {
                                // DeleteInvalidRecords filters only by country, category and final
                                // type, so this removes that final type's rows in every inventory;
                                // continue skips the validity check and initialization for the
                                // pair.
                                DeleteInvalidRecords(cltFinal);
                                continue;
                            }

                            // A pair that the land type data no longer allows has its rows removed
                            // from this worksheet's table.
                            if (!LandTypeCommonData.IsTransissionValid(cltInit, cltFinal))
                            {
                                LandTypeCommonData.DeleteTransition("worksheet_3B2_1", cltInit, cltFinal);
                            }
                            else
                            {
                                // A valid pair gets an all-NULL row in each existing inventory
                                // that lacks one, so new custom types appear in the grid without
                                // manual row creation; repeating this on every fill adds nothing
                                // because DataInitialized is checked first.
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInit, cltFinal);
                            }
                        }
                    }
                }

                // record_id is selected so that ModifyRow can address the row later; area comes
                // from the joined entry, not from this table.
                q = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.growth_rate, a.cs_removed, ";
                q += "a.documentation, b.area ";
                q += "FROM worksheet_3B2_1 a ";
                // The LEFT JOIN keeps worksheet rows that have no matching area entry; their area
                // comes back as DBNull. The area is matched on the current inventory year, both
                // land type ids and both custom type ids.
                q += "LEFT JOIN afolu_area_entry b ON (";
                q += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                q += "b.country_code = a.country_code AND ";
                q += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                q += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                q += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                q += "b.land_type_custom_id_final = a.clt_id_final) ";
                q += "WHERE ";
                q += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                q += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                q += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = q;
                // The delegate runs once per result row. The two land type objects are shared by
                // all rows, while the custom types are resolved from their ids; values and
                // documentation are copied as read, DBNull included.
                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        DataRow row = ipccDataTable.NewRow();
                        row["record_id"] = rd["record_id"];
                        row["LandTypeInit"] = ltInitial;
                        row["LandTypeFinal"] = ltFinal;
                        row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                        row["CustomLandTypeFinal"] = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);
                        row["area"] = rd["area"];
                        row["growth_rate"] = rd["growth_rate"];
                        row["cs_removed"] = rd["cs_removed"];
                        row["documentation"] = rd["documentation"];
                        ipccDataTable.Rows.Add(row);
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region Ipcc Worksheet Canonical CRUD

        /// <summary>
        /// Does nothing: rows of this table are created by InitializeData, SaveXmlRecord and the
        /// inventory copy, not by adding grid rows.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes back only growth_rate, cs_removed and documentation, matched by record_id; land
        /// types, area and scope columns stay untouched. Documentation passes "NULL" as the
        /// fallback text to FormatStringToQueryValue.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string q = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            q = "UPDATE worksheet_3B2_1 SET ";
            q += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            q += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            q += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            q += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = q;
            CmdExecutor.executeNonQuery(cmd);
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        #endregion

        #region Worksheet Emission CRUD

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        #endregion

        #region Worksheet Computation Methods

        /// <summary>
        /// Compute the emissions caused for the given inventory year for an IPCC category.
        /// </summary>
        /// <param name="inventoryYear">The inventory year considered for the emission calculations</param>
        /// <param name="ipccCodeList">The list of IPCC codes for which the emission calculations are made</param>
        /// <param name="gasId">The ID of the gas for which the emissions are calculated</param>
        /// <returns>An Emission object that holds the emission level for the given inventory year</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Adds up the carbon stock emissions of each listed category for the inventory of the
        /// given year, always as CO2 in Gg. ipccCode96 is forwarded to GetCarbonStockData, where
        /// "5D" yields an empty list. Example: codes A and B give emRes = ComputeEmissions(data of
        /// A) + ComputeEmissions(data of B).
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Any gas other than CO2 gets a zero emission in Gg without touching the database.
            if (gasId != (short)Gas.CO2)
                return new Emission(gasId, (double)0, "Gg");

            Emission emRes = new Emission((short)Gas.CO2, (double)0, "Gg");

            int inventoryId = 0;
            try
            {
                // GetIdByYear throws ArgumentOutOfRangeException when the year has no inventory;
                // that case returns the zero CO2 emission instead of failing the caller.
                inventoryId = PRILANIX.Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return emRes;
            }

            IList<CarbonStockData> csData;

            // Loop over the categories in the reporting table
            foreach (string ipccCode in ipccCodeList)
            {
                // Each category is queried separately and always with the current country, so the
                // total covers only ShrItems.Country.
                csData = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                emRes += CarbonStockData.ComputeEmissions(csData);
            }

            return emRes;
        }        

        #endregion

        #region Worksheet XML Methods

        /// <summary>
        /// No activity list exists for this worksheet; callers receive null, not an empty list.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        #endregion

        #region Worksheet Uncertainty Methods

        /// <summary>
        /// Reads the activity data limits stored for this worksheet, country, inventory and
        /// category. Each row read overwrites both limits, so with no stored row the caller's
        /// values remain and with several the last one wins. The double casts expect both columns
        /// to be non-null.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            q += "country_code = '" + ShrItems.Country.Code + "' AND ";
            q += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            q += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            q += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = q;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
                });
        }

        /// <summary>
        /// Same as FillAdUncertainties for emission factor limits, with the gas id as an extra key.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            q += "country_code = '" + ShrItems.Country.Code + "' AND ";
            q += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            q += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            q += "worksheet = 'worksheet_3B2_1' AND ";
            q += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = q;
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    efLimits.LowerLimit = (double)data["ef_u_lower"];
                    efLimits.UpperLimit = (double)data["ef_u_upper"];
                });
        }

        /// <summary>
        /// Update-then-insert: the UPDATE runs first, and only when it reports zero affected rows
        /// does an INSERT create the record, so repeated saves update one row rather than adding
        /// one per save.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "UPDATE uncertainty_ad_ext SET ";
            q += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            q += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            q += "WHERE ";
            q += "country_code = '" + ShrItems.Country.Code + "' AND ";
            q += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            q += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            q += "worksheet = 'worksheet_3B2_1'";

            cmd.CommandText = q;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                q = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                q += "'" + ShrItems.Country.Code + "', ";
                q += param.InventoryId.ToString() + ", ";
                q += "'" + param.IpccCategory.IpccCode + "', ";
                q += "'worksheet_3B2_1', ";
                q += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                q += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = q;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Same update-then-insert as SaveAdUncertainties, with the gas id added both to the key
        /// and to the inserted row.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "UPDATE uncertainty_ef_ext SET ";
            q += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            q += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            q += "WHERE ";
            q += "country_code = '" + ShrItems.Country.Code + "' AND ";
            q += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            q += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            q += "worksheet = 'worksheet_3B2_1' AND ";
            q += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = q;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                q = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                q += "'" + ShrItems.Country.Code + "', ";
                q += param.InventoryId.ToString() + ", ";
                q += "'" + param.IpccCategory.IpccCode + "', ";
                q += "'worksheet_3B2_1', ";
                q += param.Gas.Id.ToString() + ", ";
                q += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                q += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = q;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        #endregion

        #region extra Worksheet Import and Export methods

        /// <summary>
        /// Exports each row of the current inventory, country and given category as a record
        /// element wrapping one worksheet3B21 element. Custom types are written by their local ids,
        /// which SaveXmlRecord maps back through the import id tables. NULL numbers and
        /// documentation become empty elements marked nil.
        /// </summary>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            // Namespace of the nil attribute; SaveXmlRecord looks the attribute up by the
            // qualified name xsi:nil.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string q = "SELECT clt_id_init, clt_id_final, growth_rate, cs_removed, documentation ";
            q += "FROM worksheet_3B2_1 WHERE ";
            q += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            q += "country_code = '" + ShrItems.Country.Code + "' AND ";
            q += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = q;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B21");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                    // The country code comes from the current country, which equals the query
                    // filter, not from the row itself.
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

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
                    // Non-null numbers go through ToCultureInvariantString; on import,
                    // ToQueryNumber parses them with the invariant culture.
                    if (rd["growth_rate"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("csRemoved");
                    if (rd["cs_removed"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cs_removed"]);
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
                    // Each record is attached only after all seven fields are built, in the same
                    // order in which SaveXmlRecord reads them.
                    xmlRootElement.AppendChild(xmlRecordElement);
                });
        }

        /// <summary>
        /// Imports one exported record into the current inventory. ReadToFollowing only moves
        /// forward, so the elements must come in export order: countryCode, ipccCode, cltIdInit,
        /// cltIdFinal, growthRate, csRemoved, documentation. The row is inserted only when both
        /// custom type ids are present in the import id tables, and it stores the mapped local ids.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q;

            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the code goes inside a quoted SQL literal.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");

            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records of categories outside ipccList are dropped before anything else is read, and
            // handleIpccCode is called only for accepted codes.
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);

            IpccCategory ipccCat = Managers.MngIpccCategory.GetItem(ipccCode);
            // Fills the category's land type conversion data when it is still empty, before
            // LandTypeIdInitial is read.
            if (ipccCat.LandTypeConversionDataEmpty)
                ipccCat.FillLandTypeConversionData();
            // The initial land type id is the index into LandType.LandTypeImportIds for cltIdInit;
            // cltIdFinal is always mapped through the Cropland table.
            int categoryIndex = ipccCat.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("growthRate");
            string growthRate;
            // After ReadToFollowing the reader sits on the element's start tag, so GetAttribute
            // sees its attributes; a nil element becomes SQL NULL and its text is not read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                growthRate = "NULL";
            }
            else
            {
                // ToQueryNumber also yields NULL for text that is not a plain invariant number.
                growthRate = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("csRemoved");
            string csRemoved;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                csRemoved = "NULL";
            }
            else
            {
                csRemoved = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Documentation becomes a quoted SQL string with inner quotes doubled; for
                // example, it's becomes 'it''s'.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // Make sure that the imported records are correct
            if (LandType.LandTypeImportIds[categoryIndex].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[(int)LandTypeId.Cropland].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                // Copy the record into the local database
                q = "INSERT INTO worksheet_3B2_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                q += "growth_rate, cs_removed, documentation) VALUES (";
                // The row always goes into the current inventory, whatever inventory the file came
                // from, and uses the country code read from the record.
                q += ShrItems.CurrentInventory.InventoryId + ", '" + countryCode + "', '" + ipccCode + "', ";
                // Both ids are replaced by the local ids found in the import tables; a non-numeric
                // id makes Convert.ToInt32 throw FormatException.
                q += LandType.LandTypeImportIds[categoryIndex][Convert.ToInt32(cltIdInit)] + ", ";
                q += LandType.LandTypeImportIds[(int)LandTypeId.Cropland][Convert.ToInt32(cltIdFinal)] + ", ";
                q += growthRate + ", " + csRemoved + ", ";
                q += documentation + ")";
                cmd.CommandText = q;
                // After this insert, InitializeData adds blank rows for the same transition in the
                // other inventories; the current inventory already holds the imported row, so
                // DataInitialized keeps it from receiving a blank duplicate.
                CmdExecutor.executeNonQuery(cmd);

                // Initialize data
                InitializeData(countryCode, ipccCode,
                    Managers.MngLandType.GetItem(categoryIndex).GetCustomLandType(LandType.LandTypeImportIds[categoryIndex][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem((int)LandTypeId.Cropland).GetCustomLandType(LandType.LandTypeImportIds[(int)LandTypeId.Cropland][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Normalizes imported number text for SQL. Only NumberStyles.Float in the invariant
        /// culture is accepted (sign, decimal point, exponent, surrounding spaces, no thousands
        /// separators), and the value is rewritten in round-trip form. Example: "1.5e3" becomes
        /// "1500" and " -0.25 " becomes "-0.25", while "1,5" fails to parse and becomes "NULL".
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        /// <summary>
        /// Deletes the category's rows for the given inventory, matching
        /// LandType.LandTypeImportCountryCode rather than the current country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "DELETE FROM worksheet_3B2_1 WHERE ";
            q += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            q += "inventory_id = " + inventoryId.ToString() + " AND ";
            q += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = q;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds this worksheet's CO2 in Gg to the em_co2 value already in the row; ipccCode96 is
        /// forwarded, so a "5D" aggregate contributes no carbon stock data. The cast expects em_co2
        /// to hold a double, not DBNull.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Calculate the emission for ipccAggList.IpccCode96
            row["em_co2"] = (double)row["em_co2"] + 
                ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.CO2, ipccAggList.IpccCode96).ToGg().Value;
        }

        #endregion

        #region extra Worksheet Methods

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion

        #region ICarbonStockChange Members

        /// <summary>
        /// Reports whether at least one row exists for this inventory, country, category and
        /// transition; InitializeData relies on it to avoid inserting duplicates.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "SELECT COUNT(*) FROM worksheet_3B2_1 WHERE ";
            q += "inventory_id = " + inventoryId.ToString() + " AND ";
            q += "country_code = '" + countryCode + "' AND ";
            q += "ipcc_code = '" + ipccCode + "' AND ";
            q += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            q += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = q;
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Ensures every existing inventory has a row for the given transition, using the keys of
        /// GetExistingInventoryYears as inventory ids. Missing rows get NULL growth rate, removal
        /// and documentation, while existing rows keep their values. Example: with inventories 3, 4
        /// and 5 where only 4 has the row, two INSERTs run, for 3 and 5.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            foreach (KeyValuePair<int, short> kvp in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, kvp.Key, ipccCode, cltI, cltF))
                {
                    q = "INSERT INTO worksheet_3B2_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    q += "growth_rate, cs_removed, documentation) VALUES (";
                    q += kvp.Key.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                    q += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL, NULL)";

                    cmd.CommandText = q;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Removes rows with this final custom type for the current country and category; there is
        /// no inventory filter, so every inventory is affected.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;

            q = "DELETE FROM worksheet_3B2_1 WHERE ";
            q += "country_code = '" + ShrItems.Country.Code + "' AND ";
            q += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            q += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = q;
            CmdExecutor.executeNonQuery(cmd);
        }

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        /// <summary>
        /// Sums growth_rate into a BiomassIncrease entry and cs_removed into a BiomassDecrease
        /// entry over all rows of the inventory, country and category, skipping NULLs. Example:
        /// rows (2.0, NULL) and (1.5, 0.5) give an increase of 3.5 and a decrease of 0.5, both in
        /// t. With no rows, both entries are 0.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // The "5D" aggregate gets an empty list instead of the two entries returned otherwise.
            if (ipccCode96 == "5D")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string q = string.Empty;
            q = "SELECT ";
            q += "ws.growth_rate as increase, ws.cs_removed as decrease ";
            q += "FROM worksheet_3B2_1 ws ";
            q += "WHERE ";
            q += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            q += "ws.country_code = '" + countryCode + "' AND ";
            q += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = q;

            double csIncrease = 0;
            double csDecrease = 0;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    if (rd["increase"] != DBNull.Value)
                    {
                        csIncrease += (double)rd["increase"];
                    }
                    if (rd["decrease"] != DBNull.Value)
                    {
                        csDecrease += (double)rd["decrease"];
                    }
                });

            return new List<CarbonStockData>() { 
                new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"),
                new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t")};
        }

        #endregion

        #region Localized Property

        /// <summary>
        /// Label for the row identifier parameters built from the custom type names.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        /// <summary>
        /// Parameter label built from two localized texts joined by a space; CarbonStockRemoved
        /// builds its label the same way.
        /// </summary>
        private string GrowthRate
        {
            get { return string.Format("{0} {1}", getText(740), getText(663)); }
        }

        private string CarbonStockRemoved
        {
            get { return string.Format("{0} {1}", getText(741), getText(663)); }
        }

        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The three values fill the ? markers in order. Only the current country and category
            // are cleared, so the inventory's other categories keep their rows.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B2_1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
