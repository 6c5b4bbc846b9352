/*
 * Keeps one row per transition from an initial custom land type to a managed custom land type on
 * organic soil, stored in worksheet_3B5_1 per inventory, country and IPCC category, and turns them
 * into CO2 emissions. InitializeIpccDataTable sets up the grid's columns and row labels.
 * FillWorksheetData then creates or deletes rows so they match the current custom land types,
 * using InitializeData, and loads the rows with the mapped area from afolu_area_entry. ModifyRow
 * writes edits back. ComputeEmissions and AddEmissions use GetCarbonStockData, which sums area
 * times each final type's AnnualEmissionFactor. Most methods read the current country, inventory
 * and category from ShrItems, so these must be set before the calls.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Collections;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet for CO2 emissions from organic soils in settlements IPCC 3B5_1
    /// </summary>
    internal class ws3B5_1 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        /// <summary>
        /// Passes both names unchanged to the base worksheet; the class adds no state of its own.
        /// </summary>
        public ws3B5_1(string worksheetName, string xmlElementName) :
            base(worksheetName, xmlElementName) { }

        #region IWorkSheet methods

        /// <summary>
        /// Nothing is prepared per inventory here. Worksheet rows are created by InitializeData
        /// when the worksheet is filled or imported, and uncertainty rows are inserted the first
        /// time they are saved.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copies every row of the source inventory into the target with one INSERT ... SELECT. It
        /// keeps the country, category, transition ids, area and documentation but uses the target
        /// inventory id. record_id is not in the column list, so it is not copied. Rows already in
        /// the target are not checked.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string sqlCmd = string.Empty;

            // copy worksheet
            sqlCmd = "INSERT INTO worksheet_3B5_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";

            sqlCmd += "area, documentation) ";
            sqlCmd += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sqlCmd += "area, documentation ";
            sqlCmd += "FROM worksheet_3B5_1 WHERE ";
            sqlCmd += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeNonQuery(cmd);
        }
        /// <summary>
        /// Rebuilds the grid layout from scratch. Rows and columns are cleared first, and
        /// RowIdentifier and Parameters are replaced or emptied, so repeated calls do not stack up
        /// duplicate columns or parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn col = null;

            // LandTypeIdInitial is read further down to choose the table in the row-label SQL, so
            // the conversion data must be loaded before the columns are built.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            //do not change column order
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            col = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // Labels each row by the initial custom type's custom_name, fetched with a correlated
            // subquery on clt_id_init. The table is looked up from the category's initial land
            // type, so it changes with the category.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName, "cltInit", this.SubcategoriesForReportingYear, "clt_id_init"
                ) { Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                    " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
                });

            col = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);


            col = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // Unlike the initial side, the table for clt_id_final is fixed to
            // custom_settlement_type. This matches the BasicSettlement land type that the import
            // and GetCarbonStockData use to resolve clt_id_final.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                col.Table.TableName, "cltFinal", this.SubcategoriesForReportingYear, "clt_id_final"
                )
            {
                Expression = "(SELECT clt.custom_name FROM custom_settlement_type" +
                    " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            col = new DataColumn("area", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            // Area is the only column registered in Parameters, as activity data. area_max,
            // ef_value and documentation are not time-series parameters.
            Parameters.Add(new TimeseriesParameter<double?, int>(col, this.Area, ParameterType.ActivityData));

            // Filled in FillWorksheetData from the matching afolu_area_entry row, or 0 when there
            // is none.
            col = new DataColumn("area_max", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            //Not a timeseries parameter, because one cannot directly change the area_max values in this worksheet (for now).

            col = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            // Not stored in worksheet_3B5_1. It is copied from the final custom type's
            // AnnualEmissionFactor each time the table is loaded.
            ipccDataTable.Columns.Add(col);
            //EF is not editable in the ws, for now at least.

            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
            //Not a timeseries parameter.
        }
        /// <summary>
        /// Works in two phases. First it brings the database rows in line with the current custom
        /// land types. Then it reads the rows back into the grid. Exceptions from either phase are
        /// rethrown to the caller.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            String sqlCmd = "";

            ipccDataTable.Clear();

            try
            {  
                // Both land types come from the current IPCC category, so the transitions listed
                // depend on which category is active.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                //Initialize all rows that need data

                foreach (ICustomLandType cltInitial in ltInitial.ListCustomLandType)
                {//For each custom land type CLT we start from...
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {//For each CLT we end up at...
                        // A final type that is not managed is skipped altogether: no row is
                        // created for it, and any existing row is not deleted here.
                        if (cltFinal.LandTypeCommonData.Managed)
                        {//For all managed CLTs, insert a row for this transition if...
                            // A final type on organic soil gets its row, if the transition is
                            // valid, for every inventory year. On any other soil, or for an
                            // invalid transition, its rows are removed. For example, a managed
                            // final type on mineral soil is deleted even when the transition
                            // itself is valid.
                            if (cltFinal.LandTypeCommonData.SoilTypeId == (short)SoilType.Organic)
                            {//...the final CLT refers to an organic soil...
                                if (LandTypeCommonData.IsTransissionValid(cltInitial, cltFinal))
                                {//...and if the transition is valid.
                                    // InitializeData inserts only where DataInitialized finds no
                                    // row. Repeated fills therefore do not duplicate rows, and
                                    // every existing inventory year gets the transition, not only
                                    // the current one.
                                    this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInitial, cltFinal);
                                }
                                else
                                {//if not a valid transition, then delete the transition
                                    LandTypeCommonData.DeleteTransition("worksheet_3B5_1", cltInitial, cltFinal);
                                }
                            }
                            else
                            {//...otherwise...
                                LandTypeCommonData.DeleteTransition("worksheet_3B5_1", cltInitial, cltFinal);//delete it if it still exists.
                            }
                            
                        }
                    }
                } 
                // Load data    
                sqlCmd = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area, ";
                sqlCmd += "a.documentation, b.area as area_max ";
                // The LEFT JOIN keeps worksheet rows that have no area entry; their area_max comes
                // back as DBNull. An entry matches on the current inventory's year, the country,
                // both land type ids and both custom type ids.
                sqlCmd += "FROM worksheet_3B5_1 a LEFT JOIN afolu_area_entry b ON (";
                sqlCmd += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                sqlCmd += "b.country_code = a.country_code AND ";
                sqlCmd += "b.land_type_id_initial = " + ltInitial.Id + " AND ";
                sqlCmd += "b.land_type_id_final = " + ltFinal.Id + " AND ";
                sqlCmd += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                sqlCmd += "b.land_type_custom_id_final = a.clt_id_final) ";
                sqlCmd += "WHERE ";
                // Only rows for the current inventory, country and category are read. This can
                // include rows whose custom types have since been removed; the reader below
                // handles those.
                sqlCmd += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sqlCmd += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlCmd += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = sqlCmd;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    DataRow row;
                    // The as cast gives null when the result is not a CustomLandTypeSettlement.
                    // Such rows are left out of the grid but stay in the database. Only the final
                    // type is checked this way; the initial type is stored as returned.
                    CustomLandTypeSettlement cltFinal = 
                        ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeSettlement;
                    if (cltFinal == null)
                    {//the custom land type no longer exists
                        return;
                    }

                    row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;
                    row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    row["CustomLandTypeFinal"] = cltFinal;
                    row["area"] = rd["area"];
                    // A missing area entry shows as 0 rather than empty. For example, a transition
                    // with no afolu_area_entry row gets area_max 0.
                    row["area_max"] = rd["area_max"] == DBNull.Value ? 0 : rd["area_max"];
                    row["ef_value"] = cltFinal.AnnualEmissionFactor;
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
        /// Adding and deleting grid rows do nothing here. Rows come and go only through the fill
        /// reconciliation, InitializeData, the XML import, ClearDatabaseTables and ResetData.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }
        /// <summary>
        /// Writes back only area and documentation, matched by record_id. The other columns are
        /// read-only or derived when the table is loaded. Documentation is formatted with "NULL"
        /// passed as the fallback text.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sqlCmd = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sqlCmd = "UPDATE worksheet_3B5_1 SET ";
            sqlCmd += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            sqlCmd += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sqlCmd += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeNonQuery(cmd);
        }
        protected override void DeleteRow(DataRow row)
        {
        }
        /// <summary>
        /// There is no separate EF table for this worksheet; emission factors come from the custom
        /// settlement types.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }
        /// <summary>
        /// The public overload passes an empty 1996 code, so the 5B/5E exclusion in
        /// GetCarbonStockData never applies through it.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // Any gas other than CO2 gets a zero emission in Gg, labelled with the requested gas
            // id.
            if (gasId != GasId.CO2)
            {//this worksheet produces no emissions that are not in the form of CO2.
                return new Emission(gasId, 0, "Gg");
            }
            Emission retValue = new Emission(GasId.CO2, 0, "Gg");
            int index = 0;
            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException.
                // That is caught, and a zero CO2 emission is returned instead.
                index = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                return retValue;
            }
            IList<CarbonStockData> csdl;
            // Each IPCC code is handled on its own: its carbon stock list is turned into an
            // emission, and the results are added to the running total.
            foreach (string ipcc in ipccCodeList)
            {
                csdl = this.GetCarbonStockData(index, ShrItems.Country.Code, ipcc, ipccCode96);
                retValue += CarbonStockData.ComputeEmissions(csdl);
            }
            return retValue;
        }
        /// <summary>
        /// Returns null rather than an empty list, so callers must handle null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the activity-data limits for the inventory in param, not the current inventory. If
        /// no row matches, adLimits keeps its values. If several rows match, the last one read
        /// wins. A NULL column makes the double cast throw InvalidCastException.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            sqlCmd = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sqlCmd += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlCmd += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlCmd += "worksheet = 'worksheet_3B5_1'";

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }
        /// <summary>
        /// Same as FillAdUncertainties, with gas_id added to the key. The EF limits are stored
        /// separately for each gas.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            sqlCmd = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sqlCmd += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlCmd += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlCmd += "worksheet = 'worksheet_3B5_1' AND ";
            sqlCmd += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Works as an upsert. It first tries UPDATE, and inserts only when no row was changed. The
        /// key uses ShrItems.CurrentInventory, whereas FillAdUncertainties uses param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            sqlCmd = "UPDATE uncertainty_ad_ext SET ";
            sqlCmd += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sqlCmd += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sqlCmd += "WHERE ";
            sqlCmd += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlCmd += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlCmd += "worksheet = 'worksheet_3B5_1'";

            cmd.CommandText = sqlCmd;

            // executeNonQuery returns the number of rows affected. For example, 0 means no limits
            // row existed yet for this country, inventory and category, so one is inserted with
            // the same key.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sqlCmd = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sqlCmd += "'" + ShrItems.Country.Code + "', ";
                sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlCmd += "'" + param.IpccCategory.IpccCode + "', ";
                sqlCmd += "'worksheet_3B5_1', ";
                sqlCmd += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sqlCmd += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                cmd.CommandText = sqlCmd;

                CmdExecutor.executeNonQuery(cmd);
            }
        }
        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id in both the WHERE
        /// clause and the inserted key.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            sqlCmd = "UPDATE uncertainty_ef_ext SET ";
            sqlCmd += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sqlCmd += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sqlCmd += "WHERE ";
            sqlCmd += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlCmd += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlCmd += "worksheet = 'worksheet_3B5_1' AND ";
            sqlCmd += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = sqlCmd;

            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sqlCmd = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sqlCmd += "'" + ShrItems.Country.Code + "', ";
                sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlCmd += "'" + param.IpccCategory.IpccCode + "', ";
                sqlCmd += "'worksheet_3B5_1', ";
                sqlCmd += param.Gas.Id.ToString() + ", ";
                sqlCmd += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sqlCmd += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                cmd.CommandText = sqlCmd;

                CmdExecutor.executeNonQuery(cmd);
            }
        }
        #endregion

        #region IXmlSerialization methods

        /// <summary>
        /// Writes one record/worksheet3B51 element for each stored row of the given category.
        /// Country and IPCC code come from the current context and the parameter, not from the row.
        /// A NULL area or documentation becomes an empty element with a nil="true" attribute in the
        /// XML Schema instance namespace, which SaveXmlRecord checks for as xsi:nil. The custom
        /// type ids are written as stored, and the import maps them back through LandTypeImportIds.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement, xmlWorksheetElement, xmlDataElement;

            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string sqlCmd = "SELECT clt_id_init, clt_id_final, area, documentation ";

            sqlCmd += "FROM worksheet_3B5_1 WHERE ";
            sqlCmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlCmd += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlCmd += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B51");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("area");
                if (rd["area"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }
        /// <summary>
        /// Reads fields one after another with ReadToFollowing, so the element order must be
        /// countryCode, ipccCode, cltIdInit, cltIdFinal, area, documentation, as
        /// FillXmlWorksheetData writes them. A record whose ipccCode is not in ipccList is dropped
        /// before the rest is read. handleIpccCode is called only for accepted codes.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd, countryCode, ipccCode, cltInit, cltFinal, area, documentation;

            xmlRecord.ReadToFollowing("countryCode");
            countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            // LandTypeIdInitial is only valid after the category's conversion data is loaded. It
            // chooses which import map translates cltIdInit.
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }
            int ltInitialId = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            cltInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            cltFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("area");
            // A nil area or a value that cannot be parsed is stored as SQL NULL. A parsed value is
            // written back in invariant round-trip form. For example, "12.5" becomes 12.5, while
            // "abc" or a nil element becomes NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                area = "NULL";
            }
            else
            {
                double areaValue;
                area = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out areaValue)
                    ? areaValue.ToString("R", CultureInfo.InvariantCulture) : "NULL";
            }

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                // Single quotes are doubled so the text can sit inside a SQL string literal. For
                // example, O'Hara becomes 'O''Hara'.
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The ids in the file belong to the exporting database. LandTypeImportIds maps them to
            // local ids for each land type: the category's initial land type for cltIdInit, and
            // BasicSettlement for cltIdFinal. If either id has no mapping, the record is skipped.
            // Non-numeric ids make Convert.ToInt32 throw.
            if (LandType.LandTypeImportIds[ltInitialId].ContainsKey(Convert.ToInt32(cltInit)) &&
                LandType.LandTypeImportIds[(int)LandTypeType.BasicSettlement].ContainsKey(Convert.ToInt32(cltFinal)))
            {
                sqlCmd = "INSERT INTO worksheet_3B5_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";

                sqlCmd += "area, documentation) VALUES (";
                sqlCmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode + "', ";
                sqlCmd += LandType.LandTypeImportIds[ltInitialId][Convert.ToInt32(cltInit)] + ", ";
                sqlCmd += LandType.LandTypeImportIds[(int)LandTypeType.BasicSettlement][Convert.ToInt32(cltFinal)] + ", ";
                sqlCmd += area + ", ";
                sqlCmd += documentation + ")";

                cmd.CommandText = sqlCmd;
                CmdExecutor.executeNonQuery(cmd);
                // After the row for the current inventory is inserted, InitializeData adds empty
                // rows for the same transition in every other inventory year. DataInitialized
                // already finds the current inventory's row, so that row is not inserted twice.
                this.InitializeData(countryCode, ipccCode, 
                    Managers.MngLandType.GetItem(ltInitialId).GetCustomLandType(
                    LandType.LandTypeImportIds[ltInitialId][Convert.ToInt32(cltInit)]),
                    Managers.MngLandType.GetItem((int)LandTypeType.BasicSettlement).GetCustomLandType(
                    LandType.LandTypeImportIds[(int)LandTypeType.BasicSettlement][Convert.ToInt32(cltFinal)]));
            }
        }
        /// <summary>
        /// Deletes the rows for the given inventory and category under
        /// LandType.LandTypeImportCountryCode, not under ShrItems.Country.Code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            sqlCmd = "DELETE FROM worksheet_3B5_1 WHERE ";
            sqlCmd += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sqlCmd += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlCmd += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeNonQuery(cmd);
        }

        #endregion

        #region IAllSectorsSummary methods

        /// <summary>
        /// Adds this worksheet's CO2 in Gg to the row's existing em_co2, which must already hold a
        /// double because it is cast. The 1996 code is passed on so that 5B and 5E get an empty
        /// carbon stock list.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + 
                this.ComputeEmissions(year, ipccAggList.IpccCodeList, GasId.CO2, ipccAggList.IpccCode96).ToGg().Value;
        }

        #endregion

        #region IAnalyzable methods
        /// <summary>
        /// Adds no rows to the uncertainty analysis table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {

        }
        #endregion

        #region ICarbonStockChange

        /// <summary>
        /// Returns true when at least one row exists with exactly this inventory, country, category
        /// and pair of custom type ids, judged by COUNT(*). It is used to avoid inserting
        /// duplicates.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            sqlCmd = "SELECT COUNT(*) FROM worksheet_3B5_1 WHERE ";
            sqlCmd += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlCmd += "country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            sqlCmd += "ipcc_code = '" + ipccCode.Replace("'", "''") + "' AND ";
            sqlCmd += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sqlCmd += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = sqlCmd;

            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Idempotent. For each existing inventory year, it inserts a row with NULL area and
        /// documentation only if the transition is missing. Each year costs one COUNT query plus an
        /// insert where needed, all through the same command object.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;

            foreach (KeyValuePair<int, short> pair in Inventory.GetExistingInventoryYears())
            {
                if (this.DataInitialized(countryCode, pair.Key, ipccCode, cltI, cltF) == false)
                {
                    sqlCmd = "INSERT INTO worksheet_3B5_1 (inventory_id, country_code, ipcc_code, " +
                        "clt_id_init, clt_id_final, area, documentation) VALUES (" +
                        pair.Key + ", '" + countryCode.Replace("'", "''") + "', '" + ipccCode.Replace("'", "''") + "', " +
                        cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL)";

                    cmd.CommandText = sqlCmd;

                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return this.GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }
        /// <summary>
        /// For the 1996 codes 5B and 5E, returns an empty list with no database access. Otherwise
        /// it sums area times the final type's AnnualEmissionFactor over the category's rows,
        /// resolving clt_id_final under BasicSettlement. Rows whose final type does not resolve to
        /// a settlement type are skipped, and a NULL area is treated as 0 through the default
        /// passed in. For example, rows with 10 ha at 2.5 and a NULL area give 25.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            if (ipccCode96 == "5B" || ipccCode96 == "5E")
            {
                return new List<CarbonStockData>();
            }
            DbCommand cmd = CmdFactory.getDbCommand();
            string sqlCmd = string.Empty;
            double carbonStock = 0;

            sqlCmd = "SELECT ws.area, ws.clt_id_final ";
            sqlCmd += "FROM worksheet_3B5_1 ws ";
            sqlCmd += "WHERE ";
            sqlCmd += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sqlCmd += "ws.country_code = '" + countryCode.Replace("'", "''") + "' AND ";
            sqlCmd += "ws.ipcc_code = '" + ipccCode.Replace("'", "''") + "'";

            cmd.CommandText = sqlCmd;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                CustomLandTypeSettlement cltFinal = Managers.MngLandType.GetItem(
                    (int)LandTypeType.BasicSettlement).GetCustomLandType((int)rd["clt_id_final"]) 
                    as CustomLandTypeSettlement;
                if (cltFinal == null)
                {//the custom land type no longer exists
                    return;
                }
                carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0) * cltFinal.AnnualEmissionFactor;
            });

            // Always returns exactly one SoilsOrganic entry in tonnes, holding 0 when no rows
            // matched.
            return new List<CarbonStockData>(1){
                new CarbonStockData(CarbonStockType.SoilsOrganic, carbonStock, "t")
            };
        }
        #endregion

        #region properties

        /// <summary>
        /// These labels come from the text table through getText by numeric id. The first labels
        /// the row identifier parameters, and Area labels the area parameter with a hectare suffix.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return this.getText(666); }
        }
        private string Area
        {
            get
            { return this.getText(753) + " (ha)"; }
        }
        private string EmissionFactor
        {
            get
            { return this.getText(707) + " " + this.getText(708); }
        }
        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Parameterized delete: the three values fill the placeholders in order. The inventory
            // comes from the argument, while the country and category come from ShrItems.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B5_1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
