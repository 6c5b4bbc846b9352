/*
 * Stores and edits land-area transition records in the afolu_area_entry table, where each record
 * is the area that moved from one initial land type and custom subtype to a final one, for a
 * country and year. FillWorksheetData builds a grid with one row per allowed pair of custom
 * subtypes, filtered by the current IPCC category. It reads each pair's area from the areaTable
 * cache, which fillAreaTable reloads from the database for every pair of main land types. Grid
 * edits reach the database through ModifyRow, and XmlExport and XmlImport move the current year's
 * records to and from XML; both writers update first and insert when nothing matched. The
 * emission, emission-factor and uncertainty overrides return empty or zero results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;


namespace PRILANIX
{
    /// <summary>
    /// Grid rows are keyed by four objects (initial and final land type and custom subtype) and
    /// carry one numeric area column for the current inventory year.
    /// </summary>
    class ws3BAET : AWorksheetExt
    {
        /// <summary>
        /// Cache of area records keyed by year and the four ids, shared by FillWorksheetData and
        /// GetAreaTable; each fillAreaTable call replaces its whole content.
        /// </summary>
        private DataTable areaTable;

        public ws3BAET(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // The cache schema must exist before any fill, because fillAreaTable only clears rows
            // and never adds columns.
            this.initializeAreaTable();
        }

        /// <summary>
        /// No per-inventory setup is done here; in this class, records are created by ModifyRow and
        /// XmlImport when an update touches no row.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) {}
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {}
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {}

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // LandType.CopyAETProcessed is a static flag shared beyond this instance, so while it
            // stays true every later call returns without copying.
            if (LandType.CopyAETProcessed == true) return;

            // first delete all records
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            // The delete has no country filter, so the target year is emptied for every country;
            // the insert that follows then copies every country's source-year rows, replacing only
            // tyear. Example: source 2015 and target 2016 remove all 2016 rows, then reinsert each
            // 2015 row with tyear 2016.
            query = "DELETE FROM afolu_area_entry WHERE tyear = " + targetInventory.Year.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            query = "INSERT INTO afolu_area_entry (country_code, tyear, land_type_id_initial, land_type_custom_id_initial, ";
            query += "land_type_id_final, land_type_custom_id_final, area) ";
            query += "SELECT country_code, " + targetInventory.Year.ToString() + ", land_type_id_initial, land_type_custom_id_initial, ";
            query += "land_type_id_final, land_type_custom_id_final, area ";
            query += "FROM afolu_area_entry WHERE ";
            query += "tyear = " + sourceInventory.Year.ToString();
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            // The flag is set only after both statements ran; if either throws, it stays false and
            // the next call starts again from the delete.
            LandType.CopyAETProcessed = true;
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both dropped, so every call rebuilds the schema from nothing.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn clnCol = null;
            // The four read-only columns hold the LandType and ICustomLandType objects themselves;
            // ModifyRow casts them back to read their ids.
            clnCol = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            clnCol.ReadOnly = true;
            clnCol.Caption = "";
            ipccDataTable.Columns.Add(clnCol);
            clnCol = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            clnCol.ReadOnly = true;
            clnCol.Caption = "";
            ipccDataTable.Columns.Add(clnCol);
            clnCol = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            clnCol.ReadOnly = true;
            clnCol.Caption = "";
            ipccDataTable.Columns.Add(clnCol);
            clnCol = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            clnCol.ReadOnly = true;
            clnCol.Caption = "";
            ipccDataTable.Columns.Add(clnCol);

            // The "year" extended property marks this as an area column; FillWorksheetData and
            // ModifyRow find area columns only through it. It holds the Year value itself, which
            // the unboxing cast to short in FillWorksheetData needs to be a short.
            clnCol = new DataColumn(ShrItems.CurrentInventory.Year.ToString(), System.Type.GetType("System.Double"));
            clnCol.Caption = ShrItems.CurrentInventory.Year.ToString();
            clnCol.ExtendedProperties.Add("year", ShrItems.CurrentInventory.Year);
            ipccDataTable.Columns.Add(clnCol);
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // Columns are reset before any row is made, so rows always match the current year
            // column.
            this.InitializeIpccDataTable(ipccDataTable);

            try
            {
                // Conversion data for the category is loaded only while it is flagged empty.
                if (ShrItems.IpccCategory.LandTypeConversionDataEmpty == true) ShrItems.IpccCategory.FillLandTypeConversionData();

                // Every main land type is tried as the initial type; a LandTypeIdInitial of -1
                // keeps all of them, any other value keeps only the type with that id.
                Managers.MngLandType.LoopAndExecute(delegate(LandType ltInit)
                {
                    if (ShrItems.IpccCategory.LandTypeIdInitial != -1 && ShrItems.IpccCategory.LandTypeIdInitial != ltInit.Id) return;

                    foreach (ICustomLandType cltInit in ltInit.ListCustomLandType)
                    {
                        // Category rules on the initial subtype: 3.B.4.a.ii keeps only
                        // flooded-land wetlands, and 3.B.4.b.iii keeps managed subtypes that are
                        // either not wetlands or OtherLand wetlands.
                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.ii" && !(cltInit is CustomLandTypeWetland && ((CustomLandTypeWetland)cltInit).CustomWetlandType == CustomLandTypeWetland.WetlandType.FloodedLand)) continue;
                        if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.iii" && !(cltInit.LandTypeCommonData.Managed == true && (!(cltInit is CustomLandTypeWetland) || ((CustomLandTypeWetland)cltInit).CustomWetlandType == CustomLandTypeWetland.WetlandType.OtherLand))) continue;

                        
                        Managers.MngLandType.LoopAndExecute(delegate (LandType ltFinal)
                        {
                            // The final type uses the same -1 rule. Past it, the cache is reloaded
                            // for this initial and final pair; the reload sits inside the
                            // initial-subtype loop, so it runs once per initial subtype and final
                            // type.
                            if (ShrItems.IpccCategory.LandTypeIdFinal != -1 && ShrItems.IpccCategory.LandTypeIdFinal != ltFinal.Id) return;
                            
                            // fill the area table
                            this.fillAreaTable(ShrItems.Country.Code, ltInit.Id, ltFinal.Id);

                            foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                            {
                                // An unmanaged initial subtype may only pair with an unmanaged
                                // subtype of the same main land type.
                                if (cltInit.LandTypeCommonData.Managed == false && (cltInit.LandTypeCommonData.LandType.Id != cltFinal.LandTypeCommonData.LandType.Id || cltFinal.LandTypeCommonData.Managed == true)) continue;
                                // A managed initial subtype needs the same climate region, and
                                // either equal soil ids or soil id 8 on either side. Example: soil
                                // 3 to soil 8 is kept, soil 3 to soil 5 is skipped.
                                if (cltInit.LandTypeCommonData.Managed == true && !(cltInit.LandTypeCommonData.ClimateRegionId == cltFinal.LandTypeCommonData.ClimateRegionId && (cltInit.LandTypeCommonData.SoilTypeId == 8 || cltFinal.LandTypeCommonData.SoilTypeId == 8 || cltInit.LandTypeCommonData.SoilTypeId == cltFinal.LandTypeCommonData.SoilTypeId))) continue;
                                // Because && binds tighter than ||, this keeps a final subtype
                                // that is not a wetland, or a peatland wetland whose initial soil
                                // id is 7; 3.B.4.b.i uses the same test.
                                if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.i" && !(!(cltFinal is CustomLandTypeWetland) || ((CustomLandTypeWetland)cltFinal).CustomWetlandType == CustomLandTypeWetland.WetlandType.Peatland && cltInit.LandTypeCommonData.SoilTypeId == 7)) continue;
                                // For 3.B.4.a.ii the final subtype must also be a flooded-land
                                // wetland, matching the initial rule.
                                if (ShrItems.IpccCategory.IpccCode == "3.B.4.a.ii" && !(cltFinal is CustomLandTypeWetland && ((CustomLandTypeWetland)cltFinal).CustomWetlandType == CustomLandTypeWetland.WetlandType.FloodedLand)) continue;
                                if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.i" && !(!(cltFinal is CustomLandTypeWetland) || ((CustomLandTypeWetland)cltFinal).CustomWetlandType == CustomLandTypeWetland.WetlandType.Peatland && cltInit.LandTypeCommonData.SoilTypeId == 7)) continue;
                                // For 3.B.4.b.ii the final subtype must be either not a wetland or
                                // a flooded-land wetland.
                                if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.ii" && !(!(cltFinal is CustomLandTypeWetland) || ((CustomLandTypeWetland)cltFinal).CustomWetlandType == CustomLandTypeWetland.WetlandType.FloodedLand)) continue;
                                // For 3.B.4.b.iii the final subtype must be a managed OtherLand
                                // wetland.
                                if (ShrItems.IpccCategory.IpccCode == "3.B.4.b.iii" && !(cltFinal.LandTypeCommonData.Managed == true && cltFinal is CustomLandTypeWetland && ((CustomLandTypeWetland)cltFinal).CustomWetlandType == CustomLandTypeWetland.WetlandType.OtherLand)) continue;
                                
                                // Every pair that passes all filters gets a row, even when the
                                // database holds no area for it.
                                DataRow row = ipccDataTable.NewRow();
                                row["LandTypeInit"] = ltInit;
                                row["CustomLandTypeInit"] = cltInit;
                                row["LandTypeFinal"] = ltFinal;
                                row["CustomLandTypeFinal"] = cltFinal;

                                foreach (DataColumn col in ipccDataTable.Columns)
                                {
                                    // Only year columns get area values; the four object columns
                                    // are skipped.
                                    if (col.ExtendedProperties.ContainsKey("year") == false) continue;

                                    // The key order must match the areaTable primary key: year,
                                    // initial type, final type, initial subtype, final subtype.
                                    // Example: year 2020, types 1 to 2, subtypes 5 to 9 find the
                                    // record with exactly those values.
                                    DataRow areaRow = areaTable.Rows.Find(new object[] { (short)col.ExtendedProperties["year"], ltInit.Id, ltFinal.Id, cltInit.Id, cltFinal.Id });
                                    // The column name is the year as text, as
                                    // InitializeIpccDataTable named it; with no record, the cell
                                    // stays DBNull.
                                    if (areaRow != null) row[col.ExtendedProperties["year"].ToString()] = areaRow["area"];
                                }

                                ipccDataTable.Rows.Add(row);
                            }
                    });

                }

                });
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return;
        }

        /// <summary>
        /// New grid rows are not written to the database here; records only appear through
        /// ModifyRow or XmlImport.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        protected override void ModifyRow(DataRow row)
        {
            string query = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            // Each year column is handled on its own, with one update and at most one insert per
            // changed cell.
            foreach (DataColumn col in row.Table.Columns)
            {
                if (col.ExtendedProperties.ContainsKey("year") == false) continue;
                if (row[col.ExtendedProperties["year"].ToString(), DataRowVersion.Current] == row[col.ExtendedProperties["year"].ToString(), DataRowVersion.Original]) continue;

                // The update matches country, year and all four ids, so it touches at most the one
                // transition cell of this row and column.
                query = "UPDATE afolu_area_entry SET area = " + Utilities.FormatNumberToQueryValue(row[col.ExtendedProperties["year"].ToString()]) + " ";
                query += "WHERE ";
                query += "country_code = '" + escapeSqlString(ShrItems.Country.Code) + "' AND ";
                query += "tyear = " + Utilities.FormatNumberToQueryValue(col.ExtendedProperties["year"]) + " AND ";
                query += "land_type_id_initial = " + ((LandType)row["LandTypeInit"]).Id.ToString() + " AND ";
                query += "land_type_id_final = " + ((LandType)row["LandTypeFinal"]).Id.ToString() + " AND ";
                query += "land_type_custom_id_initial = " + ((ICustomLandType)row["CustomLandTypeInit"]).Id.ToString() + " AND ";
                query += "land_type_custom_id_final = " + ((ICustomLandType)row["CustomLandTypeFinal"]).Id.ToString();
                cmd.CommandText = query;

                // A result of 0 means no record existed for this key, so one is inserted with the
                // same values. Example: editing a cell that loaded as DBNull inserts a new record.
                if (CmdExecutor.executeNonQuery(cmd) == 0)
                {
                    query = "INSERT INTO afolu_area_entry (country_code, tyear, land_type_id_initial, land_type_id_final, ";
                    query += "land_type_custom_id_initial, land_type_custom_id_final, area) VALUES (";
                    query += "'" + escapeSqlString(ShrItems.Country.Code) + "', ";
                    query += Utilities.FormatNumberToQueryValue(col.ExtendedProperties["year"]) + ", ";
                    query += ((LandType)row["LandTypeInit"]).Id.ToString() + ", ";
                    query += ((LandType)row["LandTypeFinal"]).Id.ToString() + ", ";
                    query += ((ICustomLandType)row["CustomLandTypeInit"]).Id.ToString() + ", ";
                    query += ((ICustomLandType)row["CustomLandTypeFinal"]).Id.ToString() + ", ";
                    query += Utilities.FormatNumberToQueryValue(row[col.ExtendedProperties["year"].ToString()]) + ")";
                    cmd.CommandText = query;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }

            return;
        }

        /// <summary>
        /// Deleting a grid row writes nothing here; DeleteTransition removes records directly by
        /// subtype pair.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Emission factors, emissions, activities and XML record handling through the base hooks
        /// are left empty; area data goes to XML only through XmlExport and XmlImport.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            return;
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            return;
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // A zero emission in Gg is returned for any year, code list and gas.
            Emission summedEmission = new Emission(gasId, 0.0, "Gg");
            return summedEmission;
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
        }

        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            return;
        }

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            return;
        }

        public void XmlExport(XmlElement xmlRootElement)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            XmlElement xmlElement = null;
            XmlElement aetRecordElement = null;

            // The export is one areaEntryTable element: a countryCode child, then one
            // areaEntryTableRecord per stored record.
            XmlElement aetElement = xmlRootElement.OwnerDocument.CreateElement("areaEntryTable");
            xmlElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
            xmlElement.InnerText = ShrItems.Country.Code;
            aetElement.AppendChild(xmlElement);

            // The year is not written; XmlImport files each record under the current inventory
            // year instead.
            query = "SELECT land_type_id_initial, land_type_custom_id_initial, land_type_id_final, land_type_custom_id_final, area ";
            query += "FROM afolu_area_entry WHERE ";
            query += "country_code = '" + escapeSqlString(ShrItems.Country.Code) + "' AND ";
            query += "tyear = " + ShrItems.CurrentInventory.Year.ToString();
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                aetRecordElement = xmlRootElement.OwnerDocument.CreateElement("areaEntryTableRecord");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("ltIdInit");
                xmlElement.InnerText = rd["land_type_id_initial"].ToString();
                aetRecordElement.AppendChild(xmlElement);
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlElement.InnerText = rd["land_type_custom_id_initial"].ToString();
                aetRecordElement.AppendChild(xmlElement);
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("ltIdFinal");
                xmlElement.InnerText = rd["land_type_id_final"].ToString();
                aetRecordElement.AppendChild(xmlElement);
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlElement.InnerText = rd["land_type_custom_id_final"].ToString();
                aetRecordElement.AppendChild(xmlElement);

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("area");
                // A null area is written as an empty element whose nil attribute is in the XML
                // Schema instance namespace; XmlImport reads that back as NULL.
                if (rd["area"] != DBNull.Value)
                {
                    // The culture-invariant text keeps the decimal point fixed, which toSqlNumber
                    // needs when it parses with the invariant culture.
                    xmlElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
                }
                else
                {
                    xmlElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                aetRecordElement.AppendChild(xmlElement);

                aetElement.AppendChild(aetRecordElement);
            });

            // The whole block is appended only after the reader has produced every record.
            xmlRootElement.AppendChild(aetElement);
        }

        public void XmlImport(XmlReader xmlReader)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            // The first countryCode after the reader's position sets the country for every
            // imported record, not ShrItems.Country.
            xmlReader.ReadToFollowing("countryCode");
            string countryCode = xmlReader.ReadString();
            string ltIdInit = "";
            string cltIdInit = "";
            string ltIdFinal = "";
            string cltIdFinal = "";
            string area = "";

            // The outer reader scans all following nodes, so every areaEntryTableRecord after the
            // country code is imported.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "areaEntryTableRecord")
                {
                    // ReadSubtree limits the inner loop to one record, leaving the outer reader at
                    // that record's end.
                    XmlReader localXmlReader = xmlReader.ReadSubtree();
                    while (localXmlReader.Read())
                    {
                        if (localXmlReader.NodeType == XmlNodeType.Element)
                        {
                            switch (localXmlReader.LocalName)
                            {
                                case "ltIdInit":
                                    ltIdInit = localXmlReader.ReadString();
                                    break;
                                case "cltIdInit":
                                    // Custom ids are mapped through LandType.LandTypeImportIds by
                                    // main land type id and exported subtype id, so ltIdInit must
                                    // come before cltIdInit in the record, as XmlExport writes
                                    // them. The fields persist across records, so a record that
                                    // lacks a child reuses the value from the one before it.
                                    int id = LandType.LandTypeImportIds[Convert.ToInt32(ltIdInit)][Convert.ToInt32(localXmlReader.ReadString())];
                                    cltIdInit = id.ToString();
                                    break;
                                case "ltIdFinal":
                                    ltIdFinal = localXmlReader.ReadString();
                                    break;
                                case "cltIdFinal":
                                    cltIdFinal = LandType.LandTypeImportIds[Convert.ToInt32(ltIdFinal)][Convert.ToInt32(localXmlReader.ReadString())].ToString();
                                    break;
                                case "area":
                                    // The nil marker gives the text NULL; toSqlNumber cannot parse
                                    // it and so writes SQL NULL.
                                    if (localXmlReader.GetAttribute("xsi:nil") == "true")
                                    {
                                        area = "NULL";
                                    }
                                    else
                                    {
                                        area = localXmlReader.ReadString();
                                    }
                                    break;
                            }
                        }
                    }

                    // Land type ids and the area go through toSqlNumber, so text that is not a
                    // number becomes NULL. Example: "12.5" becomes 12.5, and an empty area becomes
                    // NULL. The write then follows ModifyRow's update-then-insert order.
                    query = "UPDATE afolu_area_entry SET area = " + toSqlNumber(area) + " WHERE ";
                    query += "country_code = '" + escapeSqlString(countryCode) + "' AND ";
                    query += "tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";
                    query += "land_type_id_initial = " + toSqlNumber(ltIdInit) + " AND ";
                    query += "land_type_custom_id_initial = " + cltIdInit + " AND ";
                    query += "land_type_id_final = " + toSqlNumber(ltIdFinal) + " AND ";
                    query += "land_type_custom_id_final = " + cltIdFinal;

                    cmd.CommandText = query;
                    if (CmdExecutor.executeNonQuery(cmd) == 0)
                    {
                        query = "INSERT INTO afolu_area_entry (country_code, tyear, land_type_id_initial, land_type_custom_id_initial, ";
                        query += "land_type_id_final, land_type_custom_id_final, area) VALUES (";
                        query += "'" + escapeSqlString(countryCode) + "', ";
                        query += ShrItems.CurrentInventory.Year.ToString() + ", ";
                        query += toSqlNumber(ltIdInit) + ", ";
                        query += cltIdInit + ", ";
                        query += toSqlNumber(ltIdFinal) + ", ";
                        query += cltIdFinal + ", ";
                        query += toSqlNumber(area) + ")";

                        cmd.CommandText = query;
                        CmdExecutor.executeNonQuery(cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Area entries add no emissions and no uncertainty rows.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            return;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {   return; }

        private void initializeAreaTable()
        {
            // The cache is built once per instance, and fillAreaTable clears it and refills it.
            this.areaTable = new DataTable();

            // The year column is Int16, so keys passed to Rows.Find must hold a short in the first
            // place.
            DataColumn col = new DataColumn("year", System.Type.GetType("System.Int16"));
            areaTable.Columns.Add(col);

            col = new DataColumn("lt_id_init", System.Type.GetType("System.Int32"));
            areaTable.Columns.Add(col);

            col = new DataColumn("lt_id_final", System.Type.GetType("System.Int32"));
            areaTable.Columns.Add(col);

            col = new DataColumn("clt_id_init", System.Type.GetType("System.Int32"));
            areaTable.Columns.Add(col);

            col = new DataColumn("clt_id_final", System.Type.GetType("System.Int32"));
            areaTable.Columns.Add(col);

            col = new DataColumn("area", System.Type.GetType("System.Double"));
            areaTable.Columns.Add(col);

            // The five-column key enables Rows.Find, and adding a second row with an existing key
            // throws a ConstraintException.
            areaTable.PrimaryKey = new DataColumn[] { 
                areaTable.Columns["year"], 
                areaTable.Columns["lt_id_init"], 
                areaTable.Columns["lt_id_final"], 
                areaTable.Columns["clt_id_init"], 
                areaTable.Columns["clt_id_final"] 
            };
        }

        private void fillAreaTable(string countryCode, int landTypeIdInitial, int landTypeIdFinal)
        {
            // The query loads every year for the country, so one fill serves all year columns.
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            areaTable.Clear();

            query = "SELECT tyear, land_type_id_initial, land_type_custom_id_initial, land_type_id_final, land_type_custom_id_final, area ";
            query += "FROM afolu_area_entry WHERE ";
            query += "country_code = '" + escapeSqlString(countryCode) + "'";
            // An id of -1 drops that land type filter; GetAreaTable callers can pass -1 to load
            // all transitions.
            if (landTypeIdInitial != -1)
            {
                query += " AND land_type_id_initial = " + landTypeIdInitial.ToString();
            }
            if (landTypeIdFinal != -1)
            {
                query += " AND land_type_id_final = " + landTypeIdFinal.ToString();
            }
            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                DataRow row = this.areaTable.NewRow();
                // Values are assigned by column name, so the query's column order does not matter;
                // database values are converted to the column types.
                row["year"] = rd["tyear"];
                row["lt_id_init"] = rd["land_type_id_initial"];
                row["clt_id_init"] = rd["land_type_custom_id_initial"];
                row["lt_id_final"] = rd["land_type_id_final"];
                row["clt_id_final"] = rd["land_type_custom_id_final"];
                row["area"] = rd["area"];
                this.areaTable.Rows.Add(row);
            });

            // AcceptChanges marks the loaded rows as unchanged.
            this.areaTable.AcceptChanges();
        }

        public DataTable GetAreaTable(string countryCode, int landTypeIdInitial, int landTypeIdFinal)
        {
            // The caller receives the shared cache itself, so a later fill, including one from
            // FillWorksheetData, replaces its rows under the caller.
            fillAreaTable(countryCode, landTypeIdInitial, landTypeIdFinal);
            return this.areaTable;
        }

        public void DeleteTransition(ICustomLandType sourceCLT, ICustomLandType targetCLT)
        {
            // If either subtype is null, nothing is deleted.
            if (sourceCLT == null || targetCLT == null) return;

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = string.Empty;
            // No year filter is used, so the pair's records for every year are removed; the
            // country comes from the target subtype.
            query = "DELETE FROM afolu_area_entry WHERE ";
            query += "country_code = '" + escapeSqlString(targetCLT.LandTypeCommonData.Country.Code) + "' AND ";
            query += "land_type_id_initial = " + sourceCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query += "land_type_custom_id_initial = " + sourceCLT.Id.ToString() + " AND ";
            query += "land_type_id_final = " + targetCLT.LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query += "land_type_custom_id_final = " + targetCLT.Id.ToString();
            cmd.CommandText = query;
            
            CmdExecutor.executeNonQuery(cmd);
        }

        private static string escapeSqlString(string value)
        {
            // Doubling each single quote keeps a value whole inside a quoted SQL literal; null is
            // returned as null.
            if (value == null) return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Text that parses with the Float style and the invariant culture is written back in
        /// round-trip form; anything else, including null or empty text, becomes NULL. Example:
        /// "1.5e3" gives 1500, while "1,5" gives NULL because Float does not allow a comma.
        /// </summary>
        private static string toSqlNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }
    }
}
