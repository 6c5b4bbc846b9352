using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace PRILANIX {
    /// <summary>
    /// Worksheet whose records are keyed by inventory id, country code, IPCC code and the pair of
    /// initial and final custom land type ids. Every SQL statement here targets worksheet_3B3_1 or
    /// the uncertainty tables filtered by that worksheet name.
    /// </summary>
    class ws3B3_1 : AWorksheetExt, ICarbonStockChange, IDataResetable {

        #region Constructor

        public ws3B3_1(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }

        #endregion

        #region Protected methods

        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }
        
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }
        
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copies every row of the source inventory into the target inventory with one INSERT ...
        /// SELECT, so no rows pass through the client.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {

            // create command for selecting data
            DbCommand dbCmdCopyData = CmdFactory.getDbCommand();
            string sqlCopyData = String.Empty;

            // build query for selecting data
            sqlCopyData = "INSERT INTO worksheet_3B3_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sqlCopyData += "time_period, documentation) ";
            // The target inventory id is written into the SELECT list as a literal, so each copied
            // row gets the target id while country, IPCC code, land type ids, time period and
            // documentation are carried over unchanged.
            sqlCopyData += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            sqlCopyData += "time_period, documentation ";
            sqlCopyData += "FROM worksheet_3B3_1 WHERE ";
            sqlCopyData += "inventory_id = " + sourceInventory.InventoryId.ToString();

            // set command text
            dbCmdCopyData.CommandText = sqlCopyData;

            // execute command
            CmdExecutor.executeNonQuery(dbCmdCopyData);

        }
        
        #endregion

        #region Public methods

        /// <summary>
        /// Rebuilds the grid table's schema from scratch. Columns, the row identifier and the time
        /// series parameters are all reset, so calling it again does not leave duplicate columns or
        /// parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {

            // clear DataTable
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // A fresh identifier is created on every call, and Parameters is cleared just below,
            // so earlier registrations do not accumulate.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();

            // database identifier
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // land types
            column = new System.Data.DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new System.Data.DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // The identifier parameter is registered only after the column has been added, because
            // column.Table is null until then and its TableName is needed here. The Expression
            // subquery resolves the initial custom land type's custom_name from the table that
            // LandTypeCommonData picks for the category's initial land type id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit",
                                         SubcategoriesForReportingYear, "clt_id_init") {
                Expression = String.Format(
                    "(SELECT clt.custom_name FROM {0} clt WHERE clt.ID = {1}.clt_id_init)",
                    LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial), ipccDataTable.TableName)
            });
            column = new System.Data.DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            column = new System.Data.DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            // Unlike the initial side, the final custom name is looked up in the fixed
            // custom_grassland_type table, matched on clt_id_final.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal",
                                         SubcategoriesForReportingYear, "clt_id_final") {
                Expression = String.Format(
                    "(SELECT clt.custom_name FROM custom_grassland_type clt WHERE clt.ID = {0}.clt_id_final)",
                    ipccDataTable.TableName)
            });

            // area
            column = new System.Data.DataColumn("area", Type.GetType("System.Double"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // soc_ref
            column = new System.Data.DataColumn("soc_ref", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            

            // time_period
            column = new System.Data.DataColumn("time_period", Type.GetType("System.Int16"));
            // The default of 20 is the same value InitializeData writes into new database rows, so
            // grid rows and stored defaults agree.
            column.DefaultValue = 20;
            ipccDataTable.Columns.Add(column);
            // Time period is the only column registered as a time series parameter. The other
            // value columns are filled from land type objects rather than edited as series.
            Parameters.Add(new TimeseriesParameter<Int16?, int>(column, TimePeriod, ParameterType.Other));

            // current factors
            // factor_lu
            column = new System.Data.DataColumn("factor_lu", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // factor_mr
            column = new System.Data.DataColumn("factor_mr", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // factor_i
            column = new System.Data.DataColumn("factor_i", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // previous factors
            // factor_lu_prev
            column = new System.Data.DataColumn("factor_lu_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // factor_mr_prev
            column = new System.Data.DataColumn("factor_mr_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // factor_i_prev
            column = new System.Data.DataColumn("factor_i_prev", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // documentation
            column = new System.Data.DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

        }

        /// <summary>
        /// Synchronises the database rows with the current land type pairs first and only then
        /// reads them. Without this order, newly valid pairs would not appear in the grid and rows
        /// for invalid pairs would still be listed.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable) {

            // create command for identifing record
            DbCommand dbCmdDataRecord = CmdFactory.getDbCommand();
            string sqlDataRecord = "";

            // clear DataTable
            ipccDataTable.Clear();

            IpccCategory ipccCategory = ShrItems.IpccCategory;

            try {

                // get initial LandType
                LandType ltInitial = Managers.MngLandType.GetItem(ipccCategory.LandTypeIdInitial);

                // get final LandType
                LandType ltFinal = Managers.MngLandType.GetItem(ipccCategory.LandTypeIdFinal);

                // initialize data
                foreach(ICustomLandType cltI in ltInitial.ListCustomLandType) {
                    foreach(ICustomLandType cltF in ltFinal.ListCustomLandType) {

                        // Pairs whose final custom type is unmanaged are neither initialized nor
                        // deleted here.
                        if(cltF.LandTypeCommonData.Managed) {

                            // When the final custom type has this soil type id, every record
                            // ending in that type is deleted for the current country and category,
                            // across all inventories, and no default row is created.
                            if(cltF.LandTypeCommonData.SoilTypeId == 7) { // keine Berücksichtigung der Unterkategorien
                                DeleteInvalidRecords(cltF);
                            }
                            else {
                                // A pair that fails the transition check has its rows removed from
                                // worksheet_3B3_1. A valid pair gets default rows in every
                                // inventory where it is still missing.
                                if(!LandTypeCommonData.IsTransissionValid(cltI, cltF)) {
                                    LandTypeCommonData.DeleteTransition("worksheet_3B3_1", cltI, cltF);
                                }
                                else {
                                    InitializeData(ShrItems.Country.Code, ipccCategory.IpccCode, cltI, cltF);
                                }
                            }
                        }

                    }
                }

                // build query for identifing record
                sqlDataRecord = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, ";
                sqlDataRecord += "a.time_period, a.documentation, b.area ";
                sqlDataRecord += "FROM (worksheet_3B3_1 a ";
                // The LEFT JOIN keeps worksheet rows that have no matching area entry, and their
                // area is then DBNull in the grid.
                sqlDataRecord += "LEFT JOIN afolu_area_entry b ON (";
                // Area entries must match the current inventory year, the country, both custom
                // land type ids and both land type ids of the category, so one worksheet row picks
                // up at most the areas recorded for exactly that transition.
                sqlDataRecord += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                sqlDataRecord += "b.country_code = a.country_code AND ";
                sqlDataRecord += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                sqlDataRecord += "b.land_type_custom_id_final = a.clt_id_final AND ";
                sqlDataRecord += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                sqlDataRecord += "b.land_type_id_final = " + ltFinal.Id.ToString() + ")) ";
                sqlDataRecord += "WHERE ";
                sqlDataRecord += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                sqlDataRecord += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                sqlDataRecord += "a.ipcc_code = '" + ipccCategory.IpccCode + "'";

                // set command text
                dbCmdDataRecord.CommandText = sqlDataRecord;

                // execute command
                CmdExecutor.executeReader(dbCmdDataRecord, delegate(IDataRecord rd)
                {
                    // The stored ids are resolved against the land types loaded above. A row whose
                    // custom type is no longer found is skipped, so it does not reach the grid.
                    ICustomLandType cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                    ICustomLandType cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);

                    if((cltInitial == null) || (cltFinal == null)) {
                        return;
                    }

                    // new row
                    DataRow dr = ipccDataTable.NewRow();

                    // database identifier
                    dr["record_id"] = rd["record_id"];

                    dr["LandTypeInit"] = ltInitial;
                    dr["LandTypeFinal"] = ltFinal;

                    dr["CustomLandTypeInit"] = cltInitial;
                    dr["CustomLandTypeFinal"] = cltFinal;
                    
                    // area
                    dr["area"] = rd["area"];

                    // soc_ref
                    dr["soc_ref"] = cltFinal.ReferenceCarbonStock;

                    // time_period
                    dr["time_period"] = rd["time_period"];

                    // update factors
                    dr["factor_lu"] = cltFinal.RelativeStockChangeFactorLandUse;
                    dr["factor_mr"] = cltFinal.RelativeStockChangeFactorTillage;
                    dr["factor_i"] = cltFinal.RelativeStockChangeFactorInput;

                    dr["factor_lu_prev"] = cltInitial.RelativeStockChangeFactorLandUse;
                    dr["factor_mr_prev"] = cltInitial.RelativeStockChangeFactorTillage;
                    dr["factor_i_prev"] = cltInitial.RelativeStockChangeFactorInput;
                    
                    // documentation
                    dr["documentation"] = rd["documentation"];

                    // add new row
                    ipccDataTable.Rows.Add(dr);
                });
            }
            catch(Exception ex) {
                throw ex;
            }
        }

        protected override void AddRow(DataRow row) { }

        /// <summary>
        /// Writes back only time_period and documentation, identified by record_id. The land types,
        /// area, reference stock and factors shown in the grid are not stored in this table and are
        /// recomputed on the next fill.
        /// </summary>
        protected override void ModifyRow(DataRow row) {

            // create command for modifying data
            DbCommand dbCmdModifyData = CmdFactory.getDbCommand();
            string sqlModifyData = "";

            // build query for modifying data
            sqlModifyData = "UPDATE worksheet_3B3_1 SET ";
            // The formatting helpers turn the cell values into SQL literals; documentation is
            // passed with "NULL" as the text to use for an empty value.
            sqlModifyData += "time_period = " + Utilities.FormatNumberToQueryValue(row["time_period"]) + ", ";
            sqlModifyData += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            sqlModifyData += "WHERE record_id = " + row["record_id"].ToString();

            // set command text
            dbCmdModifyData.CommandText = sqlModifyData;

            // execute command
            CmdExecutor.executeNonQuery(dbCmdModifyData);
        }

        protected override void DeleteRow(DataRow row) { }

        public override void InitializeEFTable(IpccEfTable efTable) { }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

        /// <summary>
        /// The public overload passes an empty IPCC 1996 code, so the special case in
        /// GetCarbonStockData is never taken from here.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Only gas id 1 produces a value; any other gas returns a zero emission in Gg right away.
        /// </summary>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96) {

            // gasId has to be 1 (CO2)
            if (gasId != 1) {
                return new Emission(gasId, 0, "Gg");
            }

            // emissions var
            Emission oEmission = new Emission(1, 0, "Gg");

            int inventoryId = 0;

            try { 
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // which is turned into the zero CO2 emission created above instead of an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear); 
            }
            catch (ArgumentOutOfRangeException err) {
                // returned year not found
                return oEmission;
            }

            // retrieve all carbon stock changes matching
            // country code, ipccCode, year
            IList<CarbonStockData> stockChanges;

            // Each IPCC code in the list is evaluated separately, and its carbon stock data is
            // converted and added to the running total. For example, two codes yielding 1.5 and
            // 0.5 after conversion give a total of 2.0 in the Emission's unit.
            foreach(string ipccCode in ipccCodeList) {
                
                stockChanges = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                oEmission += CarbonStockData.ComputeEmissions(stockChanges);
            }
            
            // return Emission
            return oEmission;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode) { return null; }

        /// <summary>
        /// Reads the activity data limits for the parameter's inventory and category. If no row
        /// matches, adLimits keeps its previous values; if several match, the last row read wins.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {

            // create command for selecting data
            DbCommand dbCmdUncertainties = CmdFactory.getDbCommand();
            string sqlUncertainties = String.Empty;

            // build query for selecting data
            sqlUncertainties = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sqlUncertainties += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlUncertainties += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlUncertainties += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlUncertainties += "worksheet = 'worksheet_3B3_1'";

            // set command text
            dbCmdUncertainties.CommandText = sqlUncertainties;

            // execute command/read data
            CmdExecutor.executeReader(dbCmdUncertainties, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];

            });

        }

        /// <summary>
        /// Same lookup as for activity data, but emission factor limits are also filtered by the
        /// parameter's gas id.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) {

            // create command for selecting data
            DbCommand dbCmdUncertainties = CmdFactory.getDbCommand();
            string sqlUncertainties = String.Empty;

            // build query for selecting data
            sqlUncertainties = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sqlUncertainties += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlUncertainties += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sqlUncertainties += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlUncertainties += "worksheet = 'worksheet_3B3_1' AND ";
            sqlUncertainties += "gas_id = " + param.Gas.Id.ToString();

            // set command text
            dbCmdUncertainties.CommandText = sqlUncertainties;

            // execute command/read data
            CmdExecutor.executeReader(dbCmdUncertainties, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Upserts the limits. The UPDATE runs first, and only when it affects zero rows is the
        /// INSERT issued. Both statements are keyed by the current inventory from ShrItems, not by
        /// param.InventoryId.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {

            // create command for selecting data
            DbCommand dbCmdUncertainties = CmdFactory.getDbCommand();
            string sqlUncertainties = String.Empty;

            // build UPDATE query
            sqlUncertainties = "UPDATE uncertainty_ad_ext SET ";
            // Limits are written in culture-invariant form so a decimal comma from the UI culture
            // cannot end up in the SQL text.
            sqlUncertainties += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sqlUncertainties += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sqlUncertainties += "WHERE ";
            sqlUncertainties += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlUncertainties += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlUncertainties += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlUncertainties += "worksheet = 'worksheet_3B3_1'";

            // set command text
            dbCmdUncertainties.CommandText = sqlUncertainties;

            // execute command
            if (CmdExecutor.executeNonQuery(dbCmdUncertainties) == 0) {

                // build INSERT query
                sqlUncertainties = "INSERT INTO uncertainty_ad_ext (" +
                                   "country_code, inventory_id, ipcc_code, worksheet, " +
                                   "ad_u_lower, ad_u_upper) VALUES (";
                sqlUncertainties += "'" + ShrItems.Country.Code + "', ";
                sqlUncertainties += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlUncertainties += "'" + param.IpccCategory.IpccCode + "', ";
                sqlUncertainties += "'" + "worksheet_3B3_1" + "', ";
                sqlUncertainties += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sqlUncertainties += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                // set command text
                dbCmdUncertainties.CommandText = sqlUncertainties;

                // execute command
                CmdExecutor.executeNonQuery(dbCmdUncertainties);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, with gas_id added both to the
        /// key and to the inserted columns.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) {

            // create command for selecting data
            DbCommand dbCmdUncertainties = CmdFactory.getDbCommand();
            string sqlUncertainties = String.Empty;

            // build UPDATE query
            sqlUncertainties = "UPDATE uncertainty_ef_ext SET ";
            sqlUncertainties += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sqlUncertainties += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sqlUncertainties += "WHERE ";
            sqlUncertainties += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlUncertainties += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlUncertainties += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            sqlUncertainties += "worksheet = 'worksheet_3B3_1' AND ";
            sqlUncertainties += "gas_id = " + param.Gas.Id.ToString();

            // set command text
            dbCmdUncertainties.CommandText = sqlUncertainties;

            // execute command
            if (CmdExecutor.executeNonQuery(dbCmdUncertainties) == 0) {

                // build INSERT query
                sqlUncertainties = "INSERT INTO uncertainty_ef_ext (" +
                                   "country_code, inventory_id, ipcc_code, worksheet, gas_id, " +
                                   "ef_u_lower, ef_u_upper) VALUES (";
                sqlUncertainties += "'" + ShrItems.Country.Code + "', ";
                sqlUncertainties += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sqlUncertainties += "'" + param.IpccCategory.IpccCode + "', ";
                sqlUncertainties += "'" + "worksheet_3B3_1" + "', ";
                sqlUncertainties += param.Gas.Id.ToString() + ", ";
                sqlUncertainties += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sqlUncertainties += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                // set command text
                dbCmdUncertainties.CommandText = sqlUncertainties;

                // execute command
                CmdExecutor.executeNonQuery(dbCmdUncertainties);
            }
        }

        /// <summary>
        /// Exports each stored row of the current inventory, country and given IPCC code as a
        /// record element appended to xmlRootElement. The element names and their order are what
        /// SaveXmlRecord reads back.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
            
            // create commands for selecting data
            DbCommand dbCmdXmlData = CmdFactory.getDbCommand();
            string sqlXmlData = "";

            // Null database values are exported as an empty element carrying nil="true" in this
            // XML Schema instance namespace, not as empty text.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // build query for selecting data
            sqlXmlData = "SELECT clt_id_init, clt_id_final, time_period, documentation ";
            sqlXmlData += "FROM worksheet_3B3_1 WHERE ";
            sqlXmlData += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sqlXmlData += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlXmlData += "ipcc_code = '" + ipccCode + "'";
            
            // set command text
            dbCmdXmlData.CommandText = sqlXmlData;

            // execute command/read data
            CmdExecutor.executeReader(dbCmdXmlData,delegate(IDataRecord rd) {

                // Each row gets its own record element wrapping a worksheet3B31 element that holds
                // the field elements.
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                // create root element for 3B3_1
                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B31");

                // countryCode
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // ipccCode
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // cltIdInit
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // cltIdFinal
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // timePeriod
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("timePeriod");
                // time_period is written in culture-invariant form so the importer can parse it
                // with the invariant culture.
                if (rd["time_period"] != DBNull.Value) {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["time_period"]);
                }
                else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // documentation
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value) {
                    xmlDataElement.InnerText = (string)rd["documentation"];
                }
                else {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlWorksheetElement.AppendChild(xmlDataElement);

                // add data element to record element
                xmlRecordElement.AppendChild(xmlWorksheetElement);

                // add root element to root element
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Imports one exported record. The fields are read with forward-only ReadToFollowing
        /// calls, so they must be requested in the same order FillXmlWorksheetData writes them.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
            
            // create command for modifying data
            DbCommand dbCmdSaveData = CmdFactory.getDbCommand();
            string sqlSaveData;

            // country code
            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the value is placed inside a quoted SQL literal in
            // the INSERT below.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");

            // ipccCode
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // Records for IPCC codes outside ipccList are dropped before handleIpccCode is called,
            // so the callback only sees accepted codes.
            if (!ipccList.Contains(ipccCode)) { return; }

            handleIpccCode(ipccCode);

            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);

            // The category's land type conversion data is loaded on demand before
            // LandTypeIdInitial is read.
            if (ipccCategory.LandTypeConversionDataEmpty) {
                ipccCategory.FillLandTypeConversionData();
            }

            int landTypeId = ipccCategory.LandTypeIdInitial;

            // cltIdInit
            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            // cltIdFinal
            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            // timePeriod
            xmlRecord.ReadToFollowing("timePeriod");
            string timePeriod;
            short parsedTimePeriod;
            // The nil attribute is checked before ReadString because reading the content moves the
            // reader past the start tag. Thanks to short-circuiting, a nil element is never read,
            // and text that does not parse as an Int16 also becomes NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true" ||
                !Int16.TryParse(xmlRecord.ReadString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedTimePeriod)) {
                timePeriod = "NULL";
            }
            else {
                timePeriod = parsedTimePeriod.ToString(CultureInfo.InvariantCulture);
            }

            // documentation
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            // A nil documentation element becomes SQL NULL; otherwise the text is quoted with its
            // apostrophes doubled.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") {
                documentation = "NULL";
            }
            else {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            // The ids in the file are translated through the import id maps: the initial id by the
            // category's initial land type id, the final id by the map under key 3. A record is
            // inserted only when both ids are found; otherwise it is skipped silently. Non-numeric
            // ids make Convert.ToInt32 throw.
            if (LandType.LandTypeImportIds[landTypeId].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[3].ContainsKey(Convert.ToInt32(cltIdFinal))) {

                // build query for saving data
                sqlSaveData = "INSERT INTO worksheet_3B3_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                sqlSaveData += "time_period, documentation) VALUES (";
                sqlSaveData += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + countryCode + "', '" + ipccCode + "', ";
                // The translated local ids are what get stored, not the ids read from the file.
                sqlSaveData += LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(cltIdInit)] + ", ";
                sqlSaveData += LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)] + ", ";
                sqlSaveData += timePeriod + ", ";
                // After this insert, the InitializeData call below skips the current inventory,
                // because DataInitialized now finds the row, and adds default rows only to other
                // inventories that lack this pair.
                sqlSaveData += documentation + ")";

                // set command text
                dbCmdSaveData.CommandText = sqlSaveData;

                // execute command
                CmdExecutor.executeNonQuery(dbCmdSaveData);

                // initialize record with default values
                InitializeData(countryCode, ipccCode, 
                               Managers.MngLandType.GetItem(landTypeId).GetCustomLandType(LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(cltIdInit)]),
                               Managers.MngLandType.GetItem(3).GetCustomLandType(LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes the rows of one inventory and IPCC code for the country held in
        /// LandType.LandTypeImportCountryCode, not for ShrItems.Country.Code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
            // create command for deleting data
            DbCommand dbCmdDeleteData = CmdFactory.getDbCommand();
            string sqlDeleteData = string.Empty;

            // build query for deleting data
            sqlDeleteData = "DELETE FROM worksheet_3B3_1 WHERE ";
            sqlDeleteData += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            sqlDeleteData += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlDeleteData += "ipcc_code = '" + ipccCode + "'";

            // set command text
            dbCmdDeleteData.CommandText = sqlDeleteData;

            // execute command
            CmdExecutor.executeNonQuery(dbCmdDeleteData);
        }

        /// <summary>
        /// Adds this worksheet's CO2 in Gg to the existing em_co2 value. It passes the aggregate's
        /// IPCC 1996 code, so the special case in GetCarbonStockData can exclude it; em_co2 must
        /// already hold a double for the cast to work.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
            row["em_co2"] = (double)row["em_co2"] + (
                this.ComputeEmissions(
                inventoryYear : year,
                ipccCodeList : ipccAggList.IpccCodeList,
                gasId : 1,
                ipccCode96 : ipccAggList.IpccCode96).ToGg().Value);
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) { }

        #endregion

        #region Public methods

        #region DataInitialized method
        /// <summary>
        /// Checks if record with CLT init and CLT final is initialized with default values.
        /// </summary>
        /// <param name="countryCode"></param>
        /// <param name="inventoryId"></param>
        /// <param name="ipccCode"></param>
        /// <param name="cltI"></param>
        /// <param name="cltF"></param>
        /// <returns></returns>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF) {
            DbCommand dbCmdCheckData = CmdFactory.getDbCommand();
            string sqlCheckData = string.Empty;

            // build query for checking if data exists
            sqlCheckData = "SELECT COUNT(*) FROM worksheet_3B3_1 WHERE ";
            sqlCheckData += "inventory_id = " + inventoryId.ToString() + " AND ";
            sqlCheckData += "country_code = '" + countryCode + "' AND ";
            sqlCheckData += "ipcc_code = '" + ipccCode + "' AND ";
            sqlCheckData += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            sqlCheckData += "clt_id_final = " + cltF.Id.ToString();
            
            // set command text
            dbCmdCheckData.CommandText = sqlCheckData;

            // Any count above zero, including duplicate rows for the same pair, counts as
            // initialized.
            int count = (int)CmdExecutor.executeScalar(dbCmdCheckData);

            // if count is zero there is no data for this country code, inventory id and ipcc code
            if (count == 0) {
                return false;
            }

            // otherwise there is data for this country code, inventory id and ipcc code
            return true;
        }
        #endregion

        #region InitializeData method
        /// <summary>
        /// Initializes dataset for a specified country, inventory and ipccCode with default values.
        /// </summary>
        /// <param name="countryCode"></param>
        /// <param name="ipccCode"></param>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF) {
            // create command object
            DbCommand dbCmdInitializeData = CmdFactory.getDbCommand();
            // One command object is reused for every insert by overwriting CommandText.
            string sqlInitializeData = string.Empty;

            // initializes data for each country code/ipcc code pair and each reporting year
            foreach (KeyValuePair<int, short> pair in Inventory.GetExistingInventoryYears()) {
                // check if dataset was already initialized
                if (DataInitialized(countryCode, pair.Key, ipccCode, cltI, cltF) == false) {
                    // build query for initializing data
                    sqlInitializeData = "INSERT INTO worksheet_3B3_1 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    sqlInitializeData += "time_period, documentation) VALUES (";
                    // The key of each pair from GetExistingInventoryYears is the inventory id, the
                    // same value passed to DataInitialized; the short value is not used. Because
                    // each insert is preceded by that check, calling the method twice does not
                    // create duplicates.
                    sqlInitializeData += pair.Key + ", '" + countryCode + "', '" + ipccCode + "', ";
                    sqlInitializeData += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", ";
                    // New rows get a time period of 20 and no documentation, the same default as
                    // the grid column.
                    sqlInitializeData += "20, ";
                    sqlInitializeData += "NULL)";

                    // set command text
                    dbCmdInitializeData.CommandText = sqlInitializeData;

                    // execute command
                    CmdExecutor.executeNonQuery(dbCmdInitializeData);
                }
            }
        }
        #endregion

        #region DeleteInvalidRecords method
        /// <summary>
        /// Deletes records from worksheet_3B3_1 that are invalid because they are unmanaged and therefore don't match the current ipcc code.
        /// </summary>
        /// <param name="cltF"></param>
        public void DeleteInvalidRecords(ICustomLandType cltF) {
            // create command object
            DbCommand dbCmdDeleteData = CmdFactory.getDbCommand();
            string sqlDeleteData = string.Empty;

            // build query for deleting
            sqlDeleteData = "DELETE FROM worksheet_3B3_1 WHERE ";
            sqlDeleteData += "country_code = '" + ShrItems.Country.Code + "' AND ";
            sqlDeleteData += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            sqlDeleteData += "clt_id_final = " + cltF.Id.ToString();

            // set command text
            dbCmdDeleteData.CommandText = sqlDeleteData;

            // execute command
            CmdExecutor.executeNonQuery(dbCmdDeleteData);
        }
        #endregion

        #region GetCarbonStockData method
        /// <summary>
        /// Returns a collection of CarbonStockData objects.
        /// </summary>
        /// <param name="inventoryId"></param>
        /// <param name="countryCode"></param>
        /// <param name="ipccCode"></param>
        /// <returns></returns>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode) {
            // Passes an empty IPCC 1996 code, so callers of this overload never hit the special
            // case that returns an empty list.
            return this.GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }
        /// <summary>
        /// Returns a list with a single SoilsMineral entry in "t" that sums the contribution of
        /// every usable row, or an empty list for the IPCC 1996 code handled first.
        /// </summary>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96) {

            // IPCC code 96 special cases
            if (ipccCode96 == "5A") {
                // 3B3 is already considered
                return new List<CarbonStockData>();
            }

            // create command for retrieving matching record
            DbCommand dbCmdDataRecord = CmdFactory.getDbCommand();
            string sqlDataRecord = string.Empty;

            // vars that need to get captured
            double carbonStock = 0;

            // Conversion data is loaded if needed before LandTypeIdInitial is used in the join and
            // in the row lookups.
            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipccCode);

            if (ipccCategory.LandTypeConversionDataEmpty) {
                ipccCategory.FillLandTypeConversionData();
            }

            // build query for retrieving record
            sqlDataRecord = "SELECT m.area, ws.time_period, ws.clt_id_init, ws.clt_id_final ";
            sqlDataRecord += "FROM (worksheet_3B3_1 ws ";
            sqlDataRecord += "LEFT JOIN afolu_area_entry m ON (";
            // Area entries are stored per year, so the inventory id is translated to its year for
            // the join. The final land type id in the join and in the lookup below is fixed at 3,
            // and the initial one comes from the category.
            sqlDataRecord += "m.tyear = " + Inventory.GetYearById(inventoryId) + " AND ";
            sqlDataRecord += "m.country_code = ws.country_code AND ";
            sqlDataRecord += "m.land_type_id_initial = " + ipccCategory.LandTypeIdInitial.ToString() + " AND ";
            sqlDataRecord += "m.land_type_id_final = 3 AND ";
            sqlDataRecord += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            sqlDataRecord += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            sqlDataRecord += "WHERE ";
            sqlDataRecord += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            sqlDataRecord += "ws.country_code = '" + countryCode + "' AND ";
            sqlDataRecord += "ws.ipcc_code = '" + ipccCode + "'";

            // set command text
            dbCmdDataRecord.CommandText = sqlDataRecord;

            // execute command
            CmdExecutor.executeReader(dbCmdDataRecord, delegate(IDataRecord rd) {

                // get init stock change factor
                ICustomLandType cltInit = Managers.MngLandType.GetItem(
                                            ipccCategory.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]);
                // get final stock change factor
                ICustomLandType cltFinal = Managers.MngLandType.GetItem(
                                            3).GetCustomLandType((int)rd["clt_id_final"]);
                // Rows whose custom land types cannot be resolved add nothing to the sum.
                if ((cltInit == null) || (cltFinal == null)) {
                    return;
                }
                // Rows whose time period converts to 0, the default passed to the helper, are
                // skipped before the division below. Every other row adds area ×
                // (SOCref·FLU·FMG·FI of the final type − SOCref·FLU·FMG·FI of the initial type) /
                // time period, with SOCref taken from the final type in both terms. For example,
                // area 100, SOCref 50, final factors 1, 1, 1, initial factors 0.8, 1, 1 and a
                // period of 20 add 100 × (50 − 40) / 20 = 50.
                if (Utilities.Convert2Int16OrDefault(rd["time_period"], 0) == 0) {
                    return;
                }

                // carbon stock in mineral soils
                // 2006 IPCC Guidelines, ch. 2.3.3.1, Eq. 2.24, p. 2.35
                carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0) * (
                               (cltFinal.ReferenceCarbonStock * cltFinal.RelativeStockChangeFactorLandUse * cltFinal.RelativeStockChangeFactorTillage * cltFinal.RelativeStockChangeFactorInput) -
                               (cltFinal.ReferenceCarbonStock * cltInit.RelativeStockChangeFactorLandUse * cltInit.RelativeStockChangeFactorTillage * cltInit.RelativeStockChangeFactorInput)) / 
                               Utilities.Convert2DoubleOrDefault(rd["time_period"], 0);

            });
            
            // return carbon stock data
            return new List<CarbonStockData> 
            { 
                new CarbonStockData(CarbonStockType.SoilsMineral, carbonStock, "t")
            };
        }
        #endregion

        #endregion

        #region Private properties

        // column names
        private string SubcategoriesForReportingYear { get { return this.getText(666); } }
        /// <summary>
        /// Captions are built from localized texts by numeric id, with a unit suffix appended
        /// through the format string; for example, TimePeriod gives "&lt;text&gt; (yr)". TimePeriod
        /// labels the time series parameter, and SubcategoriesForReportingYear labels both row
        /// identifier parameters.
        /// </summary>
        private string SOCRef { get { return String.Format("{0} {1}", this.getText(723), this.getText(711)); } }
        private string TimePeriod { get { return String.Format("{0} (yr)", this.getText(724)); } }
        private string FactorLUCur { get { return String.Format("{0} (-)", this.getText(725)); } }
        private string FactorMRCur { get { return String.Format("{0} (-)", this.getText(726)); } }
        private string FactorICur { get { return String.Format("{0} (-)", this.getText(727)); } }
        private string FactorLUPrev { get { return String.Format("{0} (-)", this.getText(728)); } }
        private string FactorMRPrev { get { return String.Format("{0} (-)", this.getText(729)); } }
        private string FactorIPrev { get { return String.Format("{0} (-)", this.getText(730)); } }


        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // The three placeholders are bound in order to the inventory id, the current country
            // code and the current IPCC code. Rows of other categories or countries in the same
            // inventory are left untouched.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B3_1 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
