/*
 * Keeps one row per pair of initial and final custom land types for each inventory, country and
 * IPCC code, and turns those rows into a CO2 figure from the change in mineral soil carbon.
 * FillWorksheetData first brings the stored pairs in line with the current land types, adding
 * missing rows through InitializeData and deleting invalid ones. It then loads them into the table
 * laid out by InitializeIpccDataTable, joined with areas from afolu_area_entry and with factors
 * read from the custom land type objects. Only time_period and documentation are written back,
 * through ModifyRow. Emissions come from GetCarbonStockData via ComputeEmissions, and the XML
 * export and import carry the same fields in a fixed element order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Linq;

namespace PRILANIX
{
    /// <summary>
    /// Several of the base-class hooks it overrides have empty bodies: AddRow, DeleteRow, the
    /// emission factor table methods and the uncertainty analysis fill. Rows are created only by
    /// InitializeData, which runs during a fill or an XML import, and are removed by the fill sync,
    /// DeleteInvalidRecords, ClearDatabaseTables and ResetData.
    /// </summary>
    internal class ws3B3_5 : AWorksheetExt, ICarbonStockChange, IDataResetable
    {

        #region Constructors

        /// <summary>
        /// Passes both names unchanged to the base worksheet and sets up nothing of its own.
        /// </summary>
        public ws3B3_5(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        { }

        #endregion

        #region Inhereted Initialization methods
        /// <summary>
        /// Creates no rows for a new inventory here; InitializeData adds them later, because it
        /// loops over every existing inventory year whenever a valid pair is found.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        { }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        { }

        /// <summary>
        /// The INSERT ... SELECT copies every row of the source inventory and puts the target
        /// inventory id as a literal in the select list. Pairs, time period and documentation carry
        /// over; record_id is left out, so the database supplies it. Area is not copied, because it
        /// comes from afolu_area_entry at load time.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "INSERT INTO worksheet_3B3_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "time_period, documentation) ";
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sql += "time_period, documentation ";
            sql += "FROM worksheet_3B3_5 WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Clears both rows and columns, so calling this again rebuilds the layout from scratch
        /// rather than adding duplicate columns.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn col = null;
            // P5-43 - Copied this here (just to make sure) from ws3B1_5 initialization method
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            { ShrItems.IpccCategory.FillLandTypeConversionData(); }
            // End of P5-43

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            // Cleared before the time_period parameter is added below, so repeated initializations
            // do not pile up parameters.
            Parameters.Clear();

            // Adding columns

            // RecordId
            col = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // Nullable because rows built here are always filled from stored records, which carry
            // their own id.
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);

            // Land type initial
            col = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // Custom Land type initial
            col = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // The identifier shows the custom name of the initial type through a subquery. It
            // reads the table that matches the category's initial land type id, which is why the
            // conversion data must be loaded first.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "cltInit", this.SubcategoriesForReportingYear, "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM " +
                    LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) +
                    " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            // Land type final
            col = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // Custom Land Type Final
            col = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);
            // Unlike the initial side, the final name is always looked up in
            // custom_grassland_type, whatever category is active.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(col.Table.TableName, "cltFinal", this.SubcategoriesForReportingYear, "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_grassland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            // Area
            col = new DataColumn("area", System.Type.GetType("System.Double"));
            // Read-only because the value comes from the afolu_area_entry join, and ModifyRow does
            // not write it.
            col.ReadOnly = true;
            ipccDataTable.Columns.Add(col);

            // SOC ref (t/ha)
            col = new DataColumn("soc_ref", System.Type.GetType("System.Double"));
            // This column and the six factor columns below are refilled from the custom land types
            // on each fill, and ModifyRow does not write them back.
            ipccDataTable.Columns.Add(col);

            // Time Period
            col = new DataColumn("time_period", System.Type.GetType("System.Int16"));
            // Matches the value of 20 that InitializeData writes into new rows.
            col.DefaultValue = 20;
            ipccDataTable.Columns.Add(col);
            // Registers time_period as a time-series parameter, using the localized TimePeriod
            // text as its label.
            this.Parameters.Add(new TimeseriesParameter<System.Int16?, int>(col, TimePeriod, ParameterType.Other));

            // Factor LU
            col = new DataColumn("factor_lu", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Factor MR 
            col = new DataColumn("factor_mr", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Factor I 
            col = new DataColumn("factor_i", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Factor LU initial
            col = new DataColumn("factor_lu_prev", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Factor MR initial
            col = new DataColumn("factor_mr_prev", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);

            // Factor I initial
            col = new DataColumn("factor_i_prev", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(col);
            
            // Documentation
            col = new DataColumn("documentation", System.Type.GetType("System.String"));
            col.AllowDBNull = true;
            ipccDataTable.Columns.Add(col);
        }
        #endregion

        #region Inherited data operations
        /// <summary>
        /// Syncs the database with the current custom land types before reading, so rows added or
        /// removed here show up in the same load.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "";
            
            // Empties the rows only; the column layout from InitializeIpccDataTable is kept.
            ipccDataTable.Clear();

            try
            {
                // Both land types come from the active category. Every custom type of the initial
                // type is paired with every custom type of the final type.
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);
                // Initializing data
                foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltF in ltFinal.ListCustomLandType)
                    {
                        // Final types that are not managed are skipped entirely, so their rows are
                        // neither created nor deleted here.
                        if (cltF.LandTypeCommonData.Managed)
                        {
                            // Soil type id 7 leads to deleting every row with this final type for
                            // the country and IPCC code. This happens whatever the initial type,
                            // and across all inventories. Because of the outer loop it runs once
                            // per initial type; the repeats delete nothing further.
                            if (cltF.LandTypeCommonData.SoilTypeId == 7)
                            {
                                // Removes the rows for this final type no matter which initial
                                // type or inventory they belong to.
                                DeleteInvalidRecords(cltF);
                            }
                            else if (!LandTypeCommonData.IsTransissionValid(cltI, cltF))
                            {
                                // An invalid pair has its stored rows removed; a valid pair has
                                // them ensured in every existing inventory through InitializeData.
                                LandTypeCommonData.DeleteTransition("worksheet_3B3_5", cltI, cltF);
                            }
                            else
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltI, cltF);
                        }
                    }
                }

                // LEFT JOIN keeps worksheet rows that have no matching area entry; their area
                // comes back as DBNull.
                sql = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                sql += "a.time_period, a.documentation, b.area ";
                sql += "FROM (worksheet_3B3_5 a ";
                sql += "LEFT JOIN afolu_area_entry b ON (";
                // Areas are matched on the current inventory's year and on both the generic and
                // the custom land type ids.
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
                
                // Runs the lambda once per result row.
                CmdExecutor.executeReader(cmd, rd =>
                {
                    DataRow dr;
                    ICustomLandType cltInit;
                    ICustomLandType cltFinal;

                    // The casts need the id columns to come back as Int32. A row whose custom type
                    // is no longer in the land type's list is skipped.
                    cltInit = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);
                    if (cltInit == null || cltFinal == null)
                        return;

                    dr = ipccDataTable.NewRow();
                    dr["record_id"] = rd["record_id"];
                    dr["LandTypeInit"] = ltInitial;
                    dr["LandTypeFinal"] = ltFinal;
                    dr["CustomLandTypeInit"] = cltInit;
                    dr["CustomLandTypeFinal"] = cltFinal;
                    dr["area"] = rd["area"];
                    // The SOC reference and the current factors come from the final type; the
                    // _prev factors come from the initial type. This matches the two terms used in
                    // GetCarbonStockData.
                    dr["soc_ref"] = cltFinal.ReferenceCarbonStock;
                    dr["time_period"] = rd["time_period"];
                    dr["factor_lu"] = cltFinal.RelativeStockChangeFactorLandUse;
                    dr["factor_mr"] = cltFinal.RelativeStockChangeFactorTillage;
                    dr["factor_i"] = cltFinal.RelativeStockChangeFactorInput;
                    dr["factor_lu_prev"] = cltInit.RelativeStockChangeFactorLandUse;
                    dr["factor_mr_prev"] = cltInit.RelativeStockChangeFactorTillage;
                    dr["factor_i_prev"] = cltInit.RelativeStockChangeFactorInput;
                    dr["documentation"] = rd["documentation"];
                    ipccDataTable.Rows.Add(dr);
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Does nothing because rows are created only by InitializeData, never from the grid.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Writes back only time_period and documentation, keyed by record_id. The other columns
        /// are derived on load, so there is nothing else to save.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string sql = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            sql = "UPDATE worksheet_3B3_5 SET ";
            sql += "time_period = " + row["time_period"].FormatNumberToQueryValue() + ", ";
            // Passes "NULL" to the helper as the value to use when documentation is missing.
            sql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sql += "WHERE record_id = " + row["record_id"].ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Does nothing; the grid cannot remove pairs, which are removed only by the sync in
        /// FillWorksheetData.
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
        /// Uses an empty IPCC 1996 code, so the 5B and 5E exclusion in GetCarbonStockData never
        /// applies on this path.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, string.Empty);
        }

        /// <summary>
        /// Any gas other than CO2 gets a zero result in Gg without touching the database.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            int invYear;

            if (gasId != (short)GasId.Co2)
                return new Emission(gasId, 0.0, EmissionUnits.Gg);

            Emission em = new Emission((short)GasId.Co2, 0.0, EmissionUnits.Gg);

            invYear = 0;
            try
            {
                // A year with no inventory throws ArgumentOutOfRangeException; it is caught below
                // and gives a zero CO2 result instead of an error.
                invYear = Inventory.GetIdByYear(inventoryYear);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return em;
            }

            // Adds the carbon stock result for each IPCC code in the list. With two codes, the
            // returned emission is the sum of both conversions.
            foreach (string ipccCode in ipccCodeList)
            {
                var carbonStockData = this.GetCarbonStockData(invYear, ShrItems.Country.Code, ipccCode, ipccCode96);
                em += CarbonStockData.ComputeEmissions(carbonStockData);
            }

            return em;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns null rather than an empty list, so callers must check for null.
            return null;
        }

        /// <summary>
        /// Reads the uncertainty stored under the worksheet tag 'worksheet_3B3_1'. If no row
        /// matches, adLimits keeps its previous values; if several match, the last one read wins.
        /// The (double) casts need both columns to be non-null.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B3_1'";
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, data =>
           {
               adLimits.LowerLimit = (double)data["ad_u_lower"];
               adLimits.UpperLimit = (double)data["ad_u_upper"];
           });
        }



        /// <summary>
        /// Same lookup as FillAdUncertainties, also narrowed by gas id.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = "";

            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B3_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, data =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }



        /// <summary>
        /// Works as an upsert: it tries an UPDATE first and INSERTs only when no row was affected.
        /// The key uses ShrItems.CurrentInventory rather than param.InventoryId, under the tag
        /// 'worksheet_3B3_1'.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "UPDATE uncertainty_ad_ext SET ";
            sql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B3_1'";
            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B3_1', ";
                sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }



        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added to both the
        /// key and the inserted values.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "UPDATE uncertainty_ef_ext SET ";
            sql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sql += "worksheet = 'worksheet_3B3_1' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + ShrItems.Country.Code + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + param.IpccCategory.IpccCode + "', ";
                sql += "'worksheet_3B3_1', ";
                sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Writes one record element per stored row, wrapped in worksheet3B35. Only the pair ids,
        /// time period and documentation are exported; area and factors are rebuilt after import.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;
            // This is the XML Schema instance namespace, used to mark missing values with a nil
            // attribute instead of an empty element.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            sql = "SELECT clt_id_init, clt_id_final, time_period, documentation ";
            sql += "FROM worksheet_3B3_5 WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, rd =>
            {
                // The child order below (countryCode, ipccCode, cltIdInit, cltIdFinal, timePeriod,
                // documentation) is the order SaveXmlRecord reads. ReadToFollowing only moves
                // forward, so reordering these elements would break import.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B35");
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
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
                if (rd["time_period"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlElement.AppendChild(xmlDataElement);
                xmlRecordElement.AppendChild(xmlElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads a single record strictly forward with ReadToFollowing, so the element order
        /// written by FillXmlWorksheetData is required. A record whose IPCC code is not in ipccList
        /// is dropped before any land type data is loaded.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql;
            string countryCode;
            string ipccCode;
            string cltIdInit;
            string cltIdFinal;
            string timePeriod;
            string documentation;
            short timePeriodValue;

            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the value goes straight into an SQL string
            // literal.
            countryCode = xmlRecord.ReadString().Replace("'", "''");
            xmlRecord.ReadToFollowing("ipccCode");
            ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
                return;

            // Called before the insert, for every accepted record.
            handleIpccCode(ipccCode);

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            // The initial land type comes from the record's own category; the final side below is
            // always land type 3.
            int ltIdInit = ipcc.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            cltIdInit = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("cltIdFinal");
            cltIdFinal = xmlRecord.ReadString();
            xmlRecord.ReadToFollowing("timePeriod");
            // A nil attribute or an unparseable value both become SQL NULL. For example, "20"
            // gives 20, while "abc" or a value outside the short range gives NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                timePeriod = "NULL";
            else if (short.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out timePeriodValue))
                timePeriod = timePeriodValue.ToString(CultureInfo.InvariantCulture);
            else
                timePeriod = "NULL";
            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            // Inserts only when both imported ids appear in the import map: the initial id under
            // the category's initial land type, and the final id under land type 3. The stored ids
            // are the mapped values, not the ones in the file. Convert.ToInt32 throws on
            // non-numeric id text.
            if (LandType.LandTypeImportIds[ltIdInit].ContainsKey(Convert.ToInt32(cltIdInit))
                && LandType.LandTypeImportIds[3].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                sql = "INSERT INTO worksheet_3B3_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                sql += "time_period, documentation) VALUES (";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                sql += LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)] + ", ";
                sql += LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)] + ", ";
                sql += timePeriod + ", ";
                sql += documentation + ")";
                cmd.CommandText = sql;
                // InitializeData then adds the same pair to every other existing inventory. The
                // row just inserted makes DataInitialized true for the current inventory, so it is
                // not inserted twice.
                CmdExecutor.executeNonQuery(cmd);
                // Refactoring to avoid errors trying to import invalid records.
                InitializeData(countryCode, ipccCode,
                    Managers.MngLandType.GetItem(ltIdInit).GetCustomLandType(LandType.LandTypeImportIds[ltIdInit][Convert.ToInt32(cltIdInit)]),
                    Managers.MngLandType.GetItem(3).GetCustomLandType(LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Filters by LandType.LandTypeImportCountryCode rather than the active country, removing
        /// only rows for that code, inventory and IPCC code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "DELETE FROM worksheet_3B3_5 WHERE ";
            sql += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds to the row's existing em_co2, which must already hold a double for the cast. The
        /// IPCC 1996 code is passed through, so 5B and 5E add zero.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            row["em_co2"] = (double)row["em_co2"] + 
                this.ComputeEmissions(year, ipccAggList.IpccCodeList, (short)GasId.Co2, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        #endregion

        //
        // ICarbonStockChange Members
        //

        #region Public Methods
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            // Returns true when at least one row exists for this exact inventory, country, IPCC
            // code and pair; a count of 0 means the pair still needs a row.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "SELECT COUNT(*) FROM worksheet_3B3_5 WHERE ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "country_code = '" + countryCode + "' AND ";
            sql += "ipcc_code = '" + ipccCode + "' AND ";
            sql += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();
            cmd.CommandText = sql;
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Adds a row with time period 20 and NULL documentation to each existing inventory that
        /// lacks this pair. It runs one count query per inventory and reuses one command object for
        /// the inserts.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            foreach(KeyValuePair<int, short> inventory in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, inventory.Key, ipccCode, cltI, cltF))
                {
                    sql = "INSERT INTO worksheet_3B3_5 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sql += "time_period, documentation) VALUES (";
                    sql += inventory.Key.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                    sql += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", 20, NULL)";
                    cmd.CommandText = sql;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// There is no inventory filter, so matching rows are removed from every inventory of the
        /// active country and IPCC code.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            sql = "DELETE FROM worksheet_3B3_5 WHERE ";
            sql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sql += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sql += "clt_id_final = " + cltF.Id.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }
        #endregion

        //
        // ICarbonStockChange Members
        //

        #region ICarbonStockChange Members

        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            // Uses an empty IPCC 1996 code, so no category is excluded.
            return this.GetCarbonStockData(inventoryId, countryCode, ipccCode, string.Empty);
        }

        /// <summary>
        /// Gets carbon stock data for a specific inventory, country code, IPCC and IPCC96 code.
        /// NOTE: The IPCC96 code added to the signature exclusively for WS6.2.
        /// </summary>
        /// <param name="inventoryId"></param>
        /// <param name="countryCode"></param>
        /// <param name="ipccCode"></param>
        /// <param name="ipccCode96"></param>
        /// <returns></returns>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // For these two 1996 codes an empty list is returned and no query runs.
            if (ipccCode96 == "5B" ||
                ipccCode96 == "5E"
            )
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            // The category's initial land type id feeds both the join and the custom type lookup,
            // so the conversion data is loaded first if it is empty.
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();
            sql = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
            sql += "FROM (worksheet_3B3_5 ws ";
            sql += "LEFT JOIN afolu_area_entry m ON (";
            // The inventory id is turned into its year, because area entries are keyed by year.
            sql += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            sql += "m.country_code = ws.country_code AND ";
            sql += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            // The final land type is fixed at 3 here, unlike FillWorksheetData, which uses the
            // category's final land type.
            sql += "m.land_type_id_final = 3 AND ";
            sql += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            sql += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            sql += "WHERE ";
            sql += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "ws.country_code = '" + countryCode + "' AND ";
            sql += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = sql;
            double carbonStock = 0.0;
            CmdExecutor.executeReader(cmd, rd =>
            {
                ICustomLandType cltInit;
                ICustomLandType cltFinal;

                cltInit = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                cltFinal = Managers.MngLandType.GetItem(3).GetCustomLandType((int)rd["clt_id_final"]);
                // Rows whose custom types are no longer found contribute nothing.
                if (cltInit == null || cltFinal == null)
                    return;

                // A null or zero time period is skipped, which avoids dividing by zero below.
                if (rd["time_period"].Convert2Int16OrDefault(0) == 0)
                    return;

                carbonStock += rd["area"].Convert2DoubleOrDefault(0.0) * (
                    (cltFinal.ReferenceCarbonStock * cltFinal.RelativeStockChangeFactorLandUse *
                    cltFinal.RelativeStockChangeFactorTillage * cltFinal.RelativeStockChangeFactorInput -
                    cltFinal.ReferenceCarbonStock * cltInit.RelativeStockChangeFactorLandUse *
                    cltInit.RelativeStockChangeFactorTillage * cltInit.RelativeStockChangeFactorInput) /
                    rd["time_period"].Convert2DoubleOrDefault(0.0)
                );
            });
            // All rows are summed into a single mineral soil entry in tonnes, so a query with no
            // usable rows yields one entry of 0.
            return new List<CarbonStockData>() { new CarbonStockData(CarbonStockType.SoilsMineral, carbonStock, EmissionUnits.t) };
        }

        #endregion
        
        #region Properties
        /// <summary>
        /// Localized labels looked up by text id. Some add a unit suffix, so TimePeriod gives the
        /// text followed by " (yr)".
        /// </summary>
        private string SubcategoriesForReportingYear { get { return getText(666); } }
        private string SOCRef { get { return string.Format("{0} {1}", getText(723), getText(711)); } }
        private string TimePeriod { get { return string.Format("{0} (yr)", getText(724)); } }
        private string FactorLUCur { get { return string.Format("{0} (-)", getText(725)); } }
        private string FactorMRCur { get { return string.Format("{0} (-)", getText(726)); } }
        private string FactorICur { get { return string.Format("{0} (-)", getText(727)); } }
        private string FactorLUPrev { get { return string.Format("{0} (-)", getText(728)); } }
        private string FactorMRPrev { get { return string.Format("{0} (-)", getText(729)); } }
        private string FactorIPrev { get { return string.Format("{0} (-)", getText(730)); } }
        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The three values fill the ? placeholders in order. Only rows for the active country
            // and IPCC category of the given inventory are deleted.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B3_5 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
