/*
 * Keeps a table of land-use transition areas in afolu_annual_area and shows it as a worksheet.
 * Each row pairs an initial land type and custom land type with a final land type and custom land
 * type, and carries an editable area_change. FillWorksheetData builds every allowed pair for the
 * current IPCC category and reads each pair's stored area. ModifyRow writes edits back as an
 * update that falls back to an insert. XmlExport and XmlImport move the same rows for the current
 * country through an annualAreaTable element, and the import remaps custom ids through
 * LandType.LandTypeImportIds. Emission, uncertainty and emission factor hooks do nothing, so the
 * worksheet only holds areas.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Xml;
using System.Data;
using System.Data.Common;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet over afolu_annual_area that adds no emissions. Besides the AWorksheetExt
    /// overrides, it exposes public helpers: XmlExport, XmlImport, DeleteTransition and GetAATArea.
    /// </summary>
    class ws3BAAT : AWorksheetExt
    {
        /// <summary>
        /// Passes both names unchanged to the base worksheet and sets up no state of its own.
        /// </summary>
        public ws3BAAT(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
        {
            
        }

        #region Initialize worksheet data
        /// <summary>
        /// This worksheet needs no per-inventory setup, so these three Initialize hooks are left
        /// empty.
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
        /// Copies the annual area rows of the source inventory into the target inventory, guarded
        /// by a shared static flag.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // LandType.CopyAATProcessed is shared across calls. Once it is set, later calls return
            // at once, so the copy happens only once until that flag is reset.
            if (LandType.CopyAATProcessed) return;

            DbCommand command = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "INSERT INTO afolu_annual_area (country_code, inventory_id, land_type_id_initial, land_type_custom_id_initial, ";
            query += "land_type_id_final, land_type_custom_id_final, area_change) ";
            // The target inventory id is written as a literal into the SELECT list. Each copied
            // row keeps its country code, land types and area_change but belongs to the target
            // inventory.
            query += "SELECT country_code, " + targetInventory.InventoryId.ToString() + ", land_type_id_initial, land_type_custom_id_initial, ";
            query += "land_type_id_final, land_type_custom_id_final, area_change ";
            query += "FROM afolu_annual_area WHERE ";
            // Only inventory_id filters the source, so rows of every country code stored for that
            // inventory are copied.
            query += "inventory_id = " + sourceInventory.InventoryId.ToString();

            command.CommandText = query;
            CmdExecutor.executeNonQuery(command);

            // The flag is set only after the insert returns. If executeNonQuery throws, the flag
            // stays false and a later call tries again.
            LandType.CopyAATProcessed = true;
        }

        /// <summary>
        /// Rebuilds the grid's schema from scratch. The column names here must match the names read
        /// and written in FillWorksheetData and ModifyRow.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            // Columns are dropped as well as rows, so a second call rebuilds the same six columns.
            // Adding a column name that already exists would throw.
            ipccDataTable.Columns.Clear();

            DataColumn dc = null;
            // The four land type columns hold the LandType and ICustomLandType objects themselves,
            // not ids. They are read-only, so a row's transition cannot be edited in the grid.
            dc = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            dc.ReadOnly = true;
            dc.Caption = "";
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            dc.ReadOnly = true;
            dc.Caption = "";
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            dc.ReadOnly = true;
            dc.Caption = "";
            ipccDataTable.Columns.Add(dc);

            dc = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            dc.ReadOnly = true;
            dc.Caption = "";
            ipccDataTable.Columns.Add(dc);

            // area_change is the editable value. It has no default, so a row whose area is never
            // found keeps DBNull here.
            dc = new System.Data.DataColumn("area_change", System.Type.GetType("System.Double"));
            dc.Caption = "";
            ipccDataTable.Columns.Add(dc);

            // user_defined starts as false on each new row.
            dc = new DataColumn("user_defined", System.Type.GetType("System.Boolean"));
            dc.DefaultValue = false;
            ipccDataTable.Columns.Add(dc);
        }

        /// <summary>
        /// Fills one row per allowed pair of initial and final custom land types for the current
        /// IPCC category. The loops nest four deep: initial land type, its custom types, final land
        /// type, its custom types.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {

            DbCommand command = CmdFactory.getDbCommand(); 
            string query = "";
            // The AET worksheet is fetched by name. If the result is not a ws3BAET, the method
            // returns before Clear and leaves any earlier rows in the table.
            ws3BAET aetWs = WSManager.CreateWSByName("worksheet_3B_AET") as ws3BAET;
            if (aetWs == null) return;
            ipccDataTable.Clear();

            try
            {
                // Conversion data is loaded only when the category reports it empty. The loops
                // below then read LandTypeIdInitial, LandTypeIdFinal and IpccCode from the same
                // category.
                if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                {
                    ShrItems.IpccCategory.FillLandTypeConversionData();
                }

                // Load Land Types (land categories)
                Managers.MngLandType.LoopAndExecute(
                    delegate(LandType ltInit)
                    {
                        // A LandTypeIdInitial of -1 lets every initial land type through. Any
                        // other value keeps only the land type with that id.
                        if (ShrItems.IpccCategory.LandTypeIdInitial != -1
                            && ShrItems.IpccCategory.LandTypeIdInitial != ltInit.Id) return;

                        // Load custom land types
                        foreach (ICustomLandType cltInit in ltInit.ListCustomLandType)
                        {
                            // Unmanaged custom land types produce no rows, on either side of the
                            // transition.
                            if (!cltInit.LandTypeCommonData.Managed) continue;

                            // The user can't modified these land transitions
                            if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.i"
                                && cltInit is CustomLandTypeWetland
                                && (cltInit as CustomLandTypeWetland).CustomWetlandType == CustomLandTypeWetland.WetlandType.Peatland)
                                continue;
                            // Under 3.B.4.a.ii, an initial wetland custom type must be
                            // FloodedLand. Initial custom types that are not wetlands pass both of
                            // these checks.
                            if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.ii"
                                && cltInit is CustomLandTypeWetland
                                && (cltInit as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.FloodedLand)
                                continue;

                            // Load final land types (land categories)
                            Managers.MngLandType.LoopAndExecute(
                                delegate(LandType ltFinal)
                                {
                                    // The final side follows the same rule: -1 allows every final
                                    // land type.
                                    if (ShrItems.IpccCategory.LandTypeIdFinal != -1
                                        && ShrItems.IpccCategory.LandTypeIdFinal != ltFinal.Id) return;

                                    // It's necessary to be updated the database with updated records
                                    aetWs.GetAreaTable(ShrItems.Country.Code, ltInit.Id, ltFinal.Id);

                                    // Load custom final land types
                                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                                    {
                                        // Only managed final custom types are paired, and the pair
                                        // must share a climate region id.
                                        if (!cltFinal.LandTypeCommonData.Managed) continue;
                                        if (cltInit.LandTypeCommonData.ClimateRegionId != cltFinal.LandTypeCommonData.ClimateRegionId) continue;
                                        // Soil type ids must match unless either side has id 8.
                                        // For example, soil 3 to soil 8 is kept, soil 3 to soil 3
                                        // is kept, and soil 3 to soil 5 is skipped.
                                        if (cltInit.LandTypeCommonData.SoilTypeId != 8
                                            && cltFinal.LandTypeCommonData.SoilTypeId != 8
                                            && cltInit.LandTypeCommonData.SoilTypeId != cltFinal.LandTypeCommonData.SoilTypeId)
                                            continue;
                                        // The user can't modified these land transitions
                                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.i"
                                            && cltFinal is CustomLandTypeWetland
                                            && ((cltFinal as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland
                                                || cltInit.LandTypeCommonData.SoilTypeId != 7))
                                            continue;
                                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.ii"
                                            && cltFinal is CustomLandTypeWetland
                                            && (cltFinal as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.FloodedLand)
                                            continue;
                                        // Under 3.B.4.a.i (above) and 3.B.4.b.i, a final wetland
                                        // must be Peatland and the initial custom type must have
                                        // soil type id 7. Failing either condition skips the pair,
                                        // while final types that are not wetlands pass.
                                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.i"
                                            && cltFinal is CustomLandTypeWetland
                                            && ((cltFinal as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.Peatland
                                                || cltInit.LandTypeCommonData.SoilTypeId != 7))
                                            continue;
                                        // 3.B.4.a.ii and 3.B.4.b.ii require a final wetland to be
                                        // FloodedLand, and 3.B.4.b.iii requires OtherLand. Any
                                        // other IPCC code applies none of these wetland filters.
                                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.ii"
                                            && cltFinal is CustomLandTypeWetland
                                            && (cltFinal as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.FloodedLand)
                                            continue;
                                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.iii"
                                            && cltFinal is CustomLandTypeWetland
                                            && (cltFinal as CustomLandTypeWetland).CustomWetlandType != CustomLandTypeWetland.WetlandType.OtherLand)
                                            continue;

                                        // Add new row
                                        DataRow dr = ipccDataTable.NewRow();
                                        // Fill in columns
                                        dr["LandTypeInit"] = ltInit;
                                        dr["CustomLandTypeInit"] = cltInit;
                                        dr["LandTypeFinal"] = ltFinal;
                                        dr["CustomLandTypeFinal"] = cltFinal;
                                        // The area is looked up once per pair with the same
                                        // command object. The key is the current country and
                                        // inventory plus all four ids.
                                        query = "SELECT area_change FROM afolu_annual_area WHERE ";
                                        query += "country_code = '" + ShrItems.Country.Code + "' AND ";
                                        query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                                        query += "land_type_id_initial = " + ltInit.Id.ToString() + " AND ";
                                        query += "land_type_custom_id_initial = " + cltInit.Id.ToString() + " AND ";
                                        query += "land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                                        query += "land_type_custom_id_final = " + cltFinal.Id.ToString();
                                        command.CommandText = query;
                                        CmdExecutor.executeReader(
                                            command,
                                            delegate(IDataRecord rd)
                                            {
                                                // If no stored row matches, this delegate never runs
                                                // and area_change stays DBNull. If several rows
                                                // match, the last one read wins.
                                                dr["area_change"] = rd["area_change"];
                                            }
                                        );
                                        // Rows are added only after the lookup, so each row
                                        // already carries its area when it enters the table.
                                        ipccDataTable.Rows.Add(dr);
                                    }
                                }
                            );
                        }
                    }
                );
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        protected override void AddRow(DataRow row)
        {
            // It's not possible add rows
        }

        /// <summary>
        /// Saves an edited area_change for the row's transition in the current country and
        /// inventory. It runs an UPDATE first, and an INSERT only when the update touched no row.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string query = "";

            DbCommand command = CmdFactory.getDbCommand();
            query = "UPDATE afolu_annual_area SET area_change = " + Utilities.FormatNumberToQueryValue(row["area_change"]) + " ";
            query += "WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            // The four key ids come from the objects held in the read-only columns, cast back to
            // LandType and ICustomLandType.
            query += "land_type_id_initial = " + ((LandType)row["LandTypeInit"]).Id.ToString() + " AND ";
            query += "land_type_id_final = " + ((LandType)row["LandTypeFinal"]).Id.ToString() + " AND ";
            query += "land_type_custom_id_initial = " + ((ICustomLandType)row["CustomLandTypeInit"]).Id.ToString() + " AND ";
            query += "land_type_custom_id_final = " + ((ICustomLandType)row["CustomLandTypeFinal"]).Id.ToString();
            command.CommandText = query;
            // A zero row count means no stored row exists for this transition yet, so the insert
            // creates one with the same key and area.
            if (CmdExecutor.executeNonQuery(command) == 0)
            {
                // This column list names the final land type id before the two custom ids, and the
                // values below follow that order.
                query = "INSERT INTO afolu_annual_area (country_code, inventory_id, land_type_id_initial, land_type_id_final, ";
                query += "land_type_custom_id_initial, land_type_custom_id_final, area_change) VALUES (";
                query += "'" + ShrItems.Country.Code + "', ";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += ((LandType)row["LandTypeInit"]).Id.ToString() + ", ";
                query += ((LandType)row["LandTypeFinal"]).Id.ToString() + ", ";
                query += ((ICustomLandType)row["CustomLandTypeInit"]).Id.ToString() + ", ";
                query += ((ICustomLandType)row["CustomLandTypeFinal"]).Id.ToString() + ", ";
                query += Utilities.FormatNumberToQueryValue(row["area_change"]) + ")";
                command.CommandText = query;
                CmdExecutor.executeNonQuery(command);
            }
        }

        protected override void DeleteRow(DataRow row)
        {
            // It's not possible delete rows
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }
        #endregion

        #region Calculation Methods

        /// <summary>
        /// This worksheet holds only areas, so it reports a zero emission in Gg for whichever gas
        /// is asked.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        { 
            return new Emission(gasId, 0, "Gg");
        }

        #endregion


        #region Xml Import/Export
        /// <summary>
        /// Returns an empty list, because the areas are written by XmlExport rather than as
        /// activities.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
 
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        { 
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
        }

        #endregion

        /// <summary>
        /// Appends an annualAreaTable element to xmlRootElement. It holds countryCode and one
        /// annualAreaTableRecord per stored row of the current country and inventory.
        /// </summary>
        public void XmlExport(XmlElement xmlRootElement)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string query = string.Empty;
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            XmlElement dataElement = null;
            XmlElement aatRecordElement = null;

            // annual_area_table
            XmlElement aatElement = xmlRootElement.OwnerDocument.CreateElement("annualAreaTable");

            // countryCode
            dataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
            dataElement.InnerText = ShrItems.Country.Code;
            // countryCode comes first in the table element. XmlImport reads forward to it before
            // reaching any record.
            aatElement.AppendChild(dataElement);

            query = "SELECT land_type_id_initial, land_type_custom_id_initial, land_type_id_final, land_type_custom_id_final, area_change ";
            query += "FROM afolu_annual_area WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString();
            command.CommandText = query;
            // Each row creates fresh record and child elements, reusing the dataElement and
            // aatRecordElement variables declared above.
            CmdExecutor.executeReader(
                command,
                delegate(IDataRecord rd) {
                    aatRecordElement = xmlRootElement.OwnerDocument.CreateElement("annualAreaTableRecord");
                    // land_type_id_initial
                    dataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
                    // ltIdInit is written before cltIdInit, and ltIdFinal before cltIdFinal.
                    // XmlImport needs the land type id already read when it maps a custom id.
                    dataElement.InnerText = rd["land_type_id_initial"].ToString();
                    aatRecordElement.AppendChild(dataElement);
                    // land_type_custom_id_initial
                    dataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                    // Custom land type ids are exported as stored; the import maps them through
                    // LandType.LandTypeImportIds.
                    dataElement.InnerText = rd["land_type_custom_id_initial"].ToString();
                    aatRecordElement.AppendChild(dataElement);
                    // land_type_id_final
                    dataElement = xmlRootElement.OwnerDocument.CreateElement("ltIdFinal");
                    dataElement.InnerText = rd["land_type_id_final"].ToString();
                    aatRecordElement.AppendChild(dataElement);
                    // land_type_custom_id_final
                    dataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                    dataElement.InnerText = rd["land_type_custom_id_final"].ToString();
                    aatRecordElement.AppendChild(dataElement);
                    // area
                    dataElement = xmlRootElement.OwnerDocument.CreateElement("area");
                    // A NULL area becomes an empty area element marked nil="true" in the XML
                    // Schema instance namespace. Otherwise the value is written through
                    // Utilities.ToCultureInvariantString.
                    if (rd["area_change"] != DBNull.Value)
                    {
                        dataElement.InnerText = Utilities.ToCultureInvariantString(rd["area_change"]);
                    }
                    else
                    {
                        dataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    aatRecordElement.AppendChild(dataElement);

                    // annual_area_table record
                    aatElement.AppendChild(aatRecordElement);
                }
            );

            // The table element is attached only after the reader finishes. If the query throws,
            // xmlRootElement is left unchanged.
            xmlRootElement.AppendChild(aatElement);
        }

        /// <summary>
        /// Reads an annualAreaTable written by XmlExport and stores each record for the current
        /// inventory. It uses the same update-then-insert pattern as ModifyRow.
        /// </summary>
        public void XmlImport(XmlReader xmlReader)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string query = string.Empty;

            // country_code
            xmlReader.ReadToFollowing("countryCode");
            // The reader moves forward to the first countryCode element. Single quotes are doubled
            // so the code can sit inside the quoted SQL literal.
            string countryCode = xmlReader.ReadString().Replace("'", "''");

            // annual_area_table
            string landTypeIdInit = "";
            // These holders are declared outside the record loop. An element missing from a record
            // therefore keeps the value read for the previous record.
            string customLandTypeIdInit = "";
            string landTypeIdFinal = "";
            string customLandTypeIdFinal = "";
            string area = "";
            int parsedId;
            double parsedArea;
            while (xmlReader.Read())
            {
                // Only annualAreaTableRecord elements are handled, and ReadSubtree limits the
                // inner loop to one record's children.
                if (xmlReader.NodeType == System.Xml.XmlNodeType.Element && xmlReader.LocalName == "annualAreaTableRecord")
                {
                    XmlReader xmlSnapshot = xmlReader.ReadSubtree();
                    while (xmlSnapshot.Read())
                    {
                        if (xmlSnapshot.NodeType == System.Xml.XmlNodeType.Element)
                        {
                            switch (xmlSnapshot.LocalName)
                            {
                                case "ltIdInit":
                                    // An id that does not parse as an integer becomes an empty
                                    // string.
                                    landTypeIdInit = int.TryParse(xmlSnapshot.ReadString(), out parsedId) ? parsedId.ToString() : string.Empty;
                                    break;
                                case "cltIdInit":
                                    // Maps the exported custom id to a local one, indexed first by
                                    // the initial land type id and then by the exported id, so
                                    // ltIdInit must come first. If landTypeIdInit is still empty,
                                    // Convert.ToInt32 throws a FormatException.
                                    int id = LandType.LandTypeImportIds[Convert.ToInt32(landTypeIdInit)][Convert.ToInt32(xmlSnapshot.ReadString())];
                                    customLandTypeIdInit = id.ToString();
                                    break;
                                case "ltIdFinal":
                                    landTypeIdFinal = int.TryParse(xmlSnapshot.ReadString(), out parsedId) ? parsedId.ToString() : string.Empty;
                                    break;
                                case "cltIdFinal":
                                    // The same mapping is applied on the final side, keyed by
                                    // landTypeIdFinal, so ltIdFinal must come before cltIdFinal.
                                    int id2 = LandType.LandTypeImportIds[Convert.ToInt32(landTypeIdFinal)][Convert.ToInt32(xmlSnapshot.ReadString())];
                                    customLandTypeIdFinal = id2.ToString();;
                                    break;
                                case "area":
                                    // Either xsi:nil="true" or text that does not parse as an
                                    // invariant-culture float yields the SQL literal NULL.
                                    // Otherwise the value is rewritten in round-trip format. For
                                    // example, "12.5" becomes 12.5 and "abc" becomes NULL.
                                    area = xmlSnapshot.GetAttribute("xsi:nil") == "true"
                                        || !double.TryParse(xmlSnapshot.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out parsedArea)
                                        ? "NULL" : parsedArea.ToString("R", CultureInfo.InvariantCulture);
                                    break;
                            }
                        }
                    }
                    // The key uses the imported country code but the current inventory id, so
                    // records land in whichever inventory is open.
                    query = "UPDATE afolu_annual_area SET area_change = " + area + " WHERE ";
                    query += "country_code = '" + countryCode + "' AND ";
                    query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                    query += "land_type_id_initial = " + landTypeIdInit + " AND ";
                    query += "land_type_custom_id_initial = " + customLandTypeIdInit + " AND ";
                    query += "land_type_id_final = " + landTypeIdFinal + " AND ";
                    query += "land_type_custom_id_final = " + customLandTypeIdFinal;
                    command.CommandText = query;
                    // No updated row means the transition is new for this country and inventory,
                    // so it is inserted.
                    if (CmdExecutor.executeNonQuery(command) == 0)
                    {
                        query = "INSERT INTO afolu_annual_area (country_code, inventory_id, land_type_id_initial, land_type_custom_id_initial, ";
                        query += "land_type_id_final, land_type_custom_id_final, area_change) VALUES (";
                        query += "'" + countryCode + "', ";
                        query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                        query += landTypeIdInit + ", ";
                        query += customLandTypeIdInit + ", ";
                        query += landTypeIdFinal + ", ";
                        query += customLandTypeIdFinal + ", ";
                        query += area + ")";
                        command.CommandText = query;
                        CmdExecutor.executeNonQuery(command);
                    }
                }
            }
        }

        #region Unused methods (Save For Future)
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        { 
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }
        #endregion

        #region Add-In members and methods
        #region Methods (Add-in)
        /// <summary>
        /// Delete all land type transitions associated to a custom land type
        /// </summary>
        /// <param name="sourceCLT">Source custom land type</param>
        /// <param name="targetCLT">Target custom land type</param>
        public void DeleteTransition(ICustomLandType sourceCLT, ICustomLandType targetCLT)
        {
            // Either argument being null makes the call a no-op.
            if (sourceCLT == null || targetCLT == null)
                return;

            DbCommand command = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "DELETE FROM afolu_annual_area WHERE ";
            // The country comes from the target custom land type, and no inventory filter is
            // applied. The transition is therefore removed from every inventory of that country.
            query += "country_code = '" + targetCLT.LandTypeCommonData.Country.Code + "' AND ";
            query += "land_type_id_initial = " + sourceCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query += "land_type_custom_id_initial = " + sourceCLT.Id.ToString() + " AND ";
             query += "land_type_id_final = " + targetCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query += "land_type_custom_id_final = " + targetCLT.Id.ToString();

            command.CommandText = query;
            CmdExecutor.executeNonQuery(command);
        }

        /// <summary>
        /// Reads one custom land type transition's area for a given year and the current country.
        /// It reads from afolu_area_entry, not the table this worksheet edits.
        /// </summary>
        public double GetAATArea(short year, ICustomLandType cltInit, ICustomLandType cltFinal)
        {
            DbCommand command = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT area FROM afolu_area_entry WHERE ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "tyear = " + year.ToString() + " AND ";
            query += "land_type_id_initial = " + cltInit.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query += "land_type_custom_id_initial = " + cltInit.Id.ToString() + " AND ";
            query += "land_type_id_final = " + cltFinal.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query += "land_type_custom_id_final = " + cltFinal.Id.ToString();

            command.CommandText = query;

            // The scalar result goes through Convert2DoubleOrDefault, with 0.0 passed as its
            // default.
            return Utilities.Convert2DoubleOrDefault(CmdExecutor.executeScalar(command), 0.0);
        }
        #endregion
        #endregion
    }
}
