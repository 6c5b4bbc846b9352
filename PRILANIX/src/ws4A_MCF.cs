/*
 * Stores, for each country, a base record per waste composition type holding MCF values and a
 * fixed distribution over five swds columns, plus one row per year and composition type holding a
 * yearly distribution. Yearly rows are seeded from the base record by InitializeYears, and the
 * year range runs from the starting year in waste_parameters to ShrItems.YearEnd.
 * FillWorksheetData first makes sure the base rows and years exist, then builds a display table,
 * and ModifyRow writes edited rows back by row type. FillXmlWorksheetData and SaveXmlRecord move
 * both tables to and from XML, and GetWastePercentageDistribution sums the columns into managed,
 * unmanaged and uncategorized fractions. Most writes to either table reset the cached table of
 * ws4A_Results.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace PRILANIX {
    /// <summary>
    /// Class des Worksheets Zusammensetzung Abfall - Methanbildungsfaktor und Aufteilung der Abfallentsorgung
    /// </summary>
    class ws4A_MCF : AWorksheetExt {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="worksheetName">Worksheet name</param>
        /// <param name="xmlElementName">XML element name</param>
        public ws4A_MCF(String worksheetName, String xmlElementName)
            : base(worksheetName, xmlElementName) {
        }

        /// <summary>
        /// Method to initialize Activity data on inventory level
        /// </summary>
        /// <param name="inventory">Contains all records for the inventory</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) {
        }

        /// <summary>
        /// Method to initialize uncertainty values for Activity data on inventory level
        /// </summary>
        /// <param name="inventory">Contains all records for the inventory</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
        }

        /// <summary>
        /// Method to initialize uncertainty values for Activity emission factors on inventory level
        /// </summary>
        /// <param name="inventory">Contains all records for the inventory</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
        }

        /// <summary>
        /// Method to copy Activity and Emission data on inventory level
        /// </summary>
        /// <param name="sourceInventory">Source inventory</param>
        /// <param name="targetInventory">Target inventory</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory) {
            // This override does not read either inventory passed in. It uses the shared current
            // country, so copying an inventory only brings that country's yearly rows in line with
            // its starting year and ShrItems.YearEnd.
            InitializeYears(ShrItems.Country);
        }

        /// <summary>
        /// Method to initialize activity data on country level
        /// </summary>
        /// <param name="inventory">Contains all records for the inventory</param>
        /// <param name="country">Contains all records for the country</param>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country) {
            // Builds or trims the yearly distribution rows for the country given here, not for
            // ShrItems.Country. The inventory argument is not read.
            InitializeYears(country);
        }

        /// <summary>
        /// Method to initialize an IpccDataTable
        /// </summary>
        /// <param name="ipccDataTable">The IpccDataTable to initialize</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable) {
            // The rows are cleared before the columns are removed, so the schema is rebuilt from
            // nothing on each call. A table passed in again ends with exactly these twelve
            // columns.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            DataColumn newColumn = null; // temporary helper object

            // FillWorksheetData sets this on every row, headers included, because it ties each
            // display row to one waste composition type.
            newColumn = new DataColumn("composition_type_id", System.Type.GetType("System.Int32"));
            newColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(newColumn);

            // Header rows leave this null because they have no database record. BaseMCF and
            // BaseDistrib rows carry the same base record id, YearDistrib rows carry the yearly
            // row's id, and ModifyRow uses the value in its WHERE clause.
            newColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(newColumn);

            // Holds a RowType value. ModifyRow casts it back to choose the target table and
            // columns.
            newColumn = new DataColumn("row_type", System.Type.GetType("System.Enum"));
            newColumn.AllowDBNull = false;
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("row_label", System.Type.GetType("System.String"));
            newColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(newColumn);

            // The five swds columns are typed Object because the same column holds numbers in data
            // rows and the text "%" in the year header row. They are added in the order 4, 3, 1,
            // 2, 5, so code that reads them by position sees that order, not the numeric one.
            newColumn = new DataColumn("swds4", System.Type.GetType("System.Object"));
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("swds3", System.Type.GetType("System.Object"));
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("swds1", System.Type.GetType("System.Object"));
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("swds2", System.Type.GetType("System.Object"));
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("swds5", System.Type.GetType("System.Object"));
            ipccDataTable.Columns.Add(newColumn);

            // Only the year header row writes text here ("Total"). No data row in this file fills
            // it.
            newColumn = new DataColumn("swds_total", System.Type.GetType("System.Object"));
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("mcf_weighted", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(newColumn);

            newColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            ipccDataTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// Method to fill an IpccDataTable
        /// </summary>
        /// <param name="ipccDataTable">The IpccDataTable to fill</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable) {
            // One command object serves both queries below; only CommandText changes between them.
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = "";
            ipccDataTable.Clear();

            // A country without base rows first gets its two empty base rows. The base block below
            // then has rows to show even for a country seen for the first time.
            if (!DataInitialized(ShrItems.Country)) {
                InitializeData(ShrItems.Country);
            }

            // The yearly rows are synced before reading so the listed years match the current
            // starting year and ShrItems.YearEnd. A newly added year starts as a copy of the base
            // distribution.
            InitializeYears(ShrItems.Country);

            // ---------------------------------------
            // fill MCF / swds with base data
            // ---------------------------------------
            strQuery = "SELECT record_id, w_composition_type_id, swds1_mcf, swds2_mcf, swds3_mcf, swds4_mcf, swds5_mcf, ";
            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, doc_mcf, doc_dist ";
            strQuery += "FROM worksheet_4A_mcf_base WHERE ";
            strQuery += "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strQuery;

            // Each base record becomes four display rows in this order: the MCF values, an empty
            // header, the fixed distribution, and the "Year distribution" header with "%"
            // captions. With the two composition types created by InitializeData, that gives eight
            // rows before any year row.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                DataRow newRow = ipccDataTable.NewRow();
                newRow["composition_type_id"] = rd["w_composition_type_id"];
                newRow["record_id"] = rd["record_id"];
                newRow["row_type"] = RowType.BaseMCF;
                newRow["row_label"] = "MCF";
                newRow["swds1"] = rd["swds1_mcf"];
                newRow["swds2"] = rd["swds2_mcf"];
                newRow["swds3"] = rd["swds3_mcf"];
                newRow["swds4"] = rd["swds4_mcf"];
                newRow["swds5"] = rd["swds5_mcf"];
                newRow["documentation"] = rd["doc_mcf"];
                ipccDataTable.Rows.Add(newRow);

                // add table header
                newRow = ipccDataTable.NewRow();
                newRow["composition_type_id"] = rd["w_composition_type_id"];
                newRow["row_type"] = RowType.Header;
                ipccDataTable.Rows.Add(newRow);

                // add base row distribution
                newRow = ipccDataTable.NewRow();
                newRow["composition_type_id"] = rd["w_composition_type_id"];
                newRow["record_id"] = rd["record_id"];
                newRow["row_type"] = RowType.BaseDistrib;
                newRow["row_label"] = "Fixed distribution";
                newRow["swds1"] = rd["swds1_dist"];
                newRow["swds2"] = rd["swds2_dist"];
                newRow["swds3"] = rd["swds3_dist"];
                newRow["swds4"] = rd["swds4_dist"];
                newRow["swds5"] = rd["swds5_dist"];
                newRow["documentation"] = rd["doc_dist"];
                ipccDataTable.Rows.Add(newRow);

                // add year header
                newRow = ipccDataTable.NewRow();
                newRow["composition_type_id"] = rd["w_composition_type_id"];
                newRow["row_type"] = RowType.Header;
                newRow["row_label"] = "Year distribution";
                // The column captions go into the data cells of this row, which is why the swds
                // columns must accept text as well as numbers.
                newRow["swds1"] = "%";
                newRow["swds2"] = "%";
                newRow["swds3"] = "%";
                newRow["swds4"] = "%";
                newRow["swds5"] = "%";
                newRow["swds_total"] = "Total";
                ipccDataTable.Rows.Add(newRow);
            });

            // ---------------------------------------
            // fill swds with year data
            // ---------------------------------------
            strQuery = "SELECT record_id, w_composition_type_id, w_year, ";
            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, documentation ";
            strQuery += "FROM worksheet_4A_mcf WHERE ";
            strQuery += "country_code = '" + ShrItems.Country.Code + "' ";
            strQuery += "ORDER BY w_year";
            cmd.CommandText = strQuery;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                DataRow newRow = ipccDataTable.NewRow();
                newRow["composition_type_id"] = rd["w_composition_type_id"];
                newRow["record_id"] = rd["record_id"];
                newRow["row_type"] = RowType.YearDistrib;
                // The year number itself becomes the row label; a row for 1995 shows 1995 as its
                // label.
                newRow["row_label"] = rd["w_year"];
                newRow["swds1"] = rd["swds1_dist"];
                newRow["swds2"] = rd["swds2_dist"];
                newRow["swds3"] = rd["swds3_dist"];
                newRow["swds4"] = rd["swds4_dist"];
                newRow["swds5"] = rd["swds5_dist"];
                newRow["documentation"] = rd["documentation"];
                ipccDataTable.Rows.Add(newRow);
            });
        }

        /// <summary>
        /// Method to save all records contained in an IpccDataTable to the Interface database
        /// </summary>
        /// <param name="ipccDataTable">The IpccDataTable containing the records</param>
        public override void SaveIpccDataTable(IpccDataTable ipccDataTable) {
            base.SaveIpccDataTable(ipccDataTable, false);
        }

        /// <summary>
        /// Method to add a row in the database
        /// </summary>
        /// <param name="row">The DataRow to add</param>
        protected override void AddRow(DataRow row) {
            //not needed
        }

        /// <summary>
        /// Method to modify a row in the database
        /// </summary>
        /// <param name="row">The DataRow to modify</param>
        protected override void ModifyRow(DataRow row) {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = String.Empty;

            // Only the three data row kinds have branches. Header rows match none of them, so they
            // are never written and never get AcceptChanges.
            if ((RowType)row["row_type"] == RowType.BaseMCF) {
                strQuery = "UPDATE worksheet_4A_mcf_base SET ";
                // The display columns swds1 to swds5 map to the *_mcf columns here and to the
                // *_dist columns in the other two branches. The documentation cell goes to
                // doc_mcf, doc_dist or documentation, with "NULL" passed as the fallback text.
                strQuery += "swds1_mcf = " + Utilities.FormatNumberToQueryValue(row["swds1"]) + ", ";
                strQuery += "swds2_mcf = " + Utilities.FormatNumberToQueryValue(row["swds2"]) + ", ";
                strQuery += "swds3_mcf = " + Utilities.FormatNumberToQueryValue(row["swds3"]) + ", ";
                strQuery += "swds4_mcf = " + Utilities.FormatNumberToQueryValue(row["swds4"]) + ", ";
                strQuery += "swds5_mcf = " + Utilities.FormatNumberToQueryValue(row["swds5"]) + ", ";
                strQuery += "doc_mcf = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                strQuery += "WHERE ";
                // Only one base record is updated. The MCF row and the fixed distribution row
                // share this id but write disjoint columns, so saving both does not overwrite
                // either.
                strQuery += "record_id = " + row["record_id"].ToString();
                cmd.CommandText = strQuery;
                CmdExecutor.executeNonQuery(cmd);
                // AcceptChanges after the write marks the row unchanged, so a later save does not
                // send the same update again.
                row.AcceptChanges();
                // The cached table of ws4A_Results is dropped after the write so the results
                // window rebuilds it from the changed data next time.
                ws4A_Results.ResetInternalDataTable();
            }
            else if ((RowType)row["row_type"] == RowType.BaseDistrib) {
                // This edits only the fixed distribution in the base table. Years already present
                // keep their own values; UpdateAllYears is the method here that writes one value
                // into every year.
                strQuery = "UPDATE worksheet_4A_mcf_base SET ";
                strQuery += "swds1_dist = " + Utilities.FormatNumberToQueryValue(row["swds1"]) + ", ";
                strQuery += "swds2_dist = " + Utilities.FormatNumberToQueryValue(row["swds2"]) + ", ";
                strQuery += "swds3_dist = " + Utilities.FormatNumberToQueryValue(row["swds3"]) + ", ";
                strQuery += "swds4_dist = " + Utilities.FormatNumberToQueryValue(row["swds4"]) + ", ";
                strQuery += "swds5_dist = " + Utilities.FormatNumberToQueryValue(row["swds5"]) + ", ";
                strQuery += "doc_dist = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                strQuery += "WHERE ";
                strQuery += "record_id = " + row["record_id"].ToString();
                cmd.CommandText = strQuery;
                CmdExecutor.executeNonQuery(cmd);
                row.AcceptChanges();
                ws4A_Results.ResetInternalDataTable();
            }
            else if ((RowType)row["row_type"] == RowType.YearDistrib) {
                // Year rows live in worksheet_4A_mcf. An edit changes only the one year and
                // composition type addressed by record_id.
                strQuery = "UPDATE worksheet_4A_mcf SET ";
                strQuery += "swds1_dist = " + Utilities.FormatNumberToQueryValue(row["swds1"]) + ", ";
                strQuery += "swds2_dist = " + Utilities.FormatNumberToQueryValue(row["swds2"]) + ", ";
                strQuery += "swds3_dist = " + Utilities.FormatNumberToQueryValue(row["swds3"]) + ", ";
                strQuery += "swds4_dist = " + Utilities.FormatNumberToQueryValue(row["swds4"]) + ", ";
                strQuery += "swds5_dist = " + Utilities.FormatNumberToQueryValue(row["swds5"]) + ", ";
                strQuery += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
                strQuery += "WHERE ";
                strQuery += "record_id = " + row["record_id"].ToString();
                cmd.CommandText = strQuery;
                CmdExecutor.executeNonQuery(cmd);
                row.AcceptChanges();
                ws4A_Results.ResetInternalDataTable();
            }
        }

        /// <summary>
        /// Method to delete a row in the database
        /// </summary>
        /// <param name="row">The DataRow to delete</param>
        protected override void DeleteRow(DataRow row) {
            // not needed
        }

        /// <summary>
        /// Method to initialize a IpccEfTable for this worksheet
        /// </summary>
        /// <param name="efTable">The IpccEfTable to initialize</param>
        public override void InitializeEFTable(IpccEfTable efTable) {
            // As in InitializeIpccDataTable, the rows and columns are removed first, so repeated
            // calls give the same six columns.
            efTable.Clear();
            efTable.Columns.Clear();
            DataColumn newColumn = null; // temporary helper object

            newColumn = new DataColumn("id", System.Type.GetType("System.Int32"));
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("swds_type", System.Type.GetType("System.String"));
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("mcf", System.Type.GetType("System.Double"));
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("distrib_msw", System.Type.GetType("System.Double"));
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("distrib_industrial", System.Type.GetType("System.Double"));
            efTable.Columns.Add(newColumn);

            newColumn = new DataColumn("remark", System.Type.GetType("System.String"));
            efTable.Columns.Add(newColumn);
        }

        /// <summary>
        /// Method to fill a IpccEfTable for this worksheet
        /// </summary>
        /// <param name="efTable">The IpccEfTable to fill</param>
        /// <param name="param">Object of type CrateEFParams containing the parameters</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) {
            // If the parameter object is not an ICodeListManager<SWDSType, int>, the method
            // returns without adding any rows.
            ICodeListManager<SWDSType, int> mgr = param.DataObject as ICodeListManager<SWDSType, int>;
            if (mgr == null) return;

            // Adds one row per SWDS type, in the order LoopAndExecute visits them. The return only
            // ends the delegate for the current item.
            mgr.LoopAndExecute(delegate(SWDSType st) {
                System.Data.DataRow ndrRow = efTable.NewRow();
                ndrRow["id"] = st.Id;
                ndrRow["swds_type"] = st.Name;
                ndrRow["mcf"] = st.MCF;
                ndrRow["distrib_msw"] = st.DistributionMSW;
                ndrRow["distrib_industrial"] = st.DistributionIndustrial;
                ndrRow["remark"] = st.Remark;
                efTable.Rows.Add(ndrRow);
                return;
            });
        }

        /// <summary>
        /// Method to compute all Emissions for all gases for this worksheet
        /// </summary>
        /// <param name="inventoryYear">The Inventory year</param>
        /// <param name="ipccCodeList">Current IpccCodeList to calculate</param>
        /// <param name="gasId">Gas Id to get emission for</param>
        /// <returns>Total Emission</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
            // No emissions are computed here. Every year, code list and gas gets an Emission of 0
            // in "Gg" for the requested gas id.
            return new Emission(gasId, 0, "Gg");  // not needed
        }

        /// <summary>
        /// Method that returns a list of all Activity objects of a specific year
        /// </summary>
        /// <param name="inventoryYear">Year</param>
        /// <returns>List of all Activity objects</returns>
        public override System.Collections.Generic.IList<Activity> GetActivityList(short inventoryYear, string ipccCode) {
            // Returns null rather than an empty list, so callers must check before iterating.
            return null; // not needed
        }

        /// <summary>
        /// Method to fill an XmlRecord for this worksheet
        /// </summary>
        /// <param name="xmlRootElement">The parent element node</param>
        /// <param name="ipccCode">Ipcc Code that should be selected</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode) {
            // The output is one record element holding a worksheet4AMCF element. That element
            // holds ipccCode, then one worksheet4AMCFBase per base row and one worksheet4AMCFYear
            // per year row, which is the shape SaveXmlRecord reads back.
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            XmlElement xmlRecord;
            XmlElement xmlWorksheet;
            XmlElement xmlBase;
            XmlElement xmlYear;
            XmlElement xmlDataElement;
            // This is the namespace of the nil attribute. A NULL database value is written as an
            // empty element marked nil="true", so import can tell it apart from zero or empty
            // text.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string strQuery = "";

            // add Record Element
            xmlRecord = xmlRootElement.OwnerDocument.CreateElement("record");

            // add XML element of this Worksheet
            xmlWorksheet = xmlRootElement.OwnerDocument.CreateElement("worksheet4AMCF");

            // add IPCC Code
            xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
            // The element is always "4.A", whatever ipccCode was passed in.
            xmlDataElement.InnerText = "4.A";
            xmlWorksheet.AppendChild(xmlDataElement);

            // add base records
            strQuery = "SELECT country_code, w_composition_type_id, swds1_mcf, swds2_mcf, swds3_mcf, swds4_mcf, swds5_mcf, ";
            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, doc_mcf, doc_dist ";
            strQuery += "FROM worksheet_4A_mcf_base WHERE ";
            strQuery += "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strQuery;

            // Each base row becomes one element. Numbers go through ToCultureInvariantString, so a
            // value such as 0.5 is written the same way under any user culture, which matches the
            // invariant parse in ToNumberQueryValue.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                xmlBase = xmlRootElement.OwnerDocument.CreateElement("worksheet4AMCFBase");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // The country code is exported, but SaveXmlRecord skips it and inserts under the
                // current country.
                xmlDataElement.InnerText = rd["country_code"].ToString();
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("compositionTypeId");
                xmlDataElement.InnerText = rd["w_composition_type_id"].ToString();
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds1Mcf");
                if (rd["swds1_mcf"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds1_mcf"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds2Mcf");
                if (rd["swds2_mcf"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds2_mcf"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds3Mcf");
                if (rd["swds3_mcf"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds3_mcf"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds4Mcf");
                if (rd["swds4_mcf"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds4_mcf"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds5Mcf");
                if (rd["swds5_mcf"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds5_mcf"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds1Dist");
                if (rd["swds1_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds1_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds2Dist");
                if (rd["swds2_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds2_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds3Dist");
                if (rd["swds3_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds3_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds4Dist");
                if (rd["swds4_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds4_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds5Dist");
                if (rd["swds5_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds5_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docMcf");
                // Documentation is text, so it is written as-is without invariant formatting.
                if (rd["doc_mcf"] != DBNull.Value) xmlDataElement.InnerText = (string)rd["doc_mcf"];
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docDist");
                if (rd["doc_dist"] != DBNull.Value) xmlDataElement.InnerText = (string)rd["doc_dist"];
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlBase.AppendChild(xmlDataElement);

                xmlWorksheet.AppendChild(xmlBase);
            });

            // add year records
            strQuery = "SELECT country_code, w_composition_type_id, w_year, swds1_dist, swds2_dist, ";
            strQuery += "swds3_dist, swds4_dist, swds5_dist, documentation ";
            strQuery += "FROM worksheet_4A_mcf WHERE ";
            strQuery += "country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strQuery;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet4AMCFYear");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = rd["country_code"].ToString();
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("compositionTypeId");
                xmlDataElement.InnerText = rd["w_composition_type_id"].ToString();
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("year");
                xmlDataElement.InnerText = rd["w_year"].ToString();
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds1Dist");
                if (rd["swds1_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds1_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds2Dist");
                if (rd["swds2_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds2_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds3Dist");
                if (rd["swds3_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds3_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds4Dist");
                if (rd["swds4_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds4_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("swds5Dist");
                if (rd["swds5_dist"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swds5_dist"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlYear.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value) xmlDataElement.InnerText = (string)rd["documentation"];
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlYear.AppendChild(xmlDataElement);

                xmlWorksheet.AppendChild(xmlYear);
            });

            // The record is appended only after both readers have finished. The root therefore
            // receives one record even when neither table has rows for the country, and then the
            // record holds just the ipccCode.
            xmlRecord.AppendChild(xmlWorksheet);
            xmlRootElement.AppendChild(xmlRecord);
        }

        /// <summary>
        /// Method to save an XmlRecord for this worksheet
        /// </summary>
        /// <param name="xmlRecord">The XmlReader that reads the record data</param>
        /// <param name="ipccList">List of ipcc categories to be checked for NE and IE</param>
        /// <param name="handleIpccCode">Delegate to handle the ipcc code</param>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode) {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;
            // These holders are declared once for the whole reader and are not reset between
            // records. A record that omits an element reuses the value read for the previous
            // record of either kind.
            string compositionTypeId = "";
            string swds1Mcf_db = "";
            string swds2Mcf_db = "";
            string swds3Mcf_db = "";
            string swds4Mcf_db = "";
            string swds5Mcf_db = "";
            string year_db = "";
            string swds1Dist_db = "";
            string swds2Dist_db = "";
            string swds3Dist_db = "";
            string swds4Dist_db = "";
            string swds5Dist_db = "";
            string docMcf_db = "";
            string docDist_db = "";
            string documentation_db = "";

            // Reads forward through the whole record. Each worksheet4AMCFBase or
            // worksheet4AMCFYear element ends in exactly one INSERT, and other elements such as
            // ipccCode match no case and are passed over.
            while (xmlRecord.Read()) {
                if (xmlRecord.NodeType == System.Xml.XmlNodeType.Element) {
                    switch (xmlRecord.LocalName) {
                        case "worksheet4AMCFBase":
                            // ReadSubtree gives a reader bounded by this element, so the inner
                            // loop stops at its closing tag.
                            XmlReader baseReader = xmlRecord.ReadSubtree();
                            while (baseReader.Read()) {
                                if (baseReader.NodeType == System.Xml.XmlNodeType.Element) {
                                    switch (baseReader.LocalName) {
                                        case "countryCode":
                                            // omit Country here
                                            baseReader.ReadString();
                                            break;
                                        case "compositionTypeId":
                                            // The id goes through the same number parsing as the
                                            // values, so unparseable text becomes NULL in the
                                            // statement.
                                            compositionTypeId = ToNumberQueryValue(baseReader.ReadString());
                                            break;
                                        case "swds1Mcf":
                                            // A nil attribute of "true" stores NULL; any other
                                            // element text is parsed with the invariant culture.
                                            // For example, "0.8" gives 0.8, while "0,8" fails to
                                            // parse and also gives NULL.
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds1Mcf_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds1Mcf_db = "NULL";
                                            break;
                                        case "swds2Mcf":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds2Mcf_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds2Mcf_db = "NULL";
                                            break;
                                        case "swds3Mcf":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds3Mcf_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds3Mcf_db = "NULL";
                                            break;
                                        case "swds4Mcf":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds4Mcf_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds4Mcf_db = "NULL";
                                            break;
                                        case "swds5Mcf":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds5Mcf_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds5Mcf_db = "NULL";
                                            break;
                                        case "swds1Dist":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds1Dist_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds1Dist_db = "NULL";
                                            break;
                                        case "swds2Dist":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds2Dist_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds2Dist_db = "NULL";
                                            break;
                                        case "swds3Dist":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds3Dist_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds3Dist_db = "NULL";
                                            break;
                                        case "swds4Dist":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds4Dist_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds4Dist_db = "NULL";
                                            break;
                                        case "swds5Dist":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") swds5Dist_db = ToNumberQueryValue(baseReader.ReadString());
                                            else swds5Dist_db = "NULL";
                                            break;
                                        case "docMcf":
                                            // The text is quoted by ToTextQueryValue, which
                                            // doubles any apostrophe inside it.
                                            if (baseReader.GetAttribute("xsi:nil") != "true") docMcf_db = ToTextQueryValue(baseReader.ReadString());
                                            else docMcf_db = "NULL";
                                            break;
                                        case "docDist":
                                            if (baseReader.GetAttribute("xsi:nil") != "true") docDist_db = ToTextQueryValue(baseReader.ReadString());
                                            else docDist_db = "NULL";
                                            break;
                                    }
                                }
                            }
                            // This inserts a new base row and never updates one, so rows already
                            // in the table stay. ClearDatabaseTables is the method that removes
                            // the country's rows from both tables.
                            strQuery = "INSERT INTO worksheet_4A_mcf_base (country_code, w_composition_type_id, swds1_mcf, ";
                            strQuery += "swds2_mcf, swds3_mcf, swds4_mcf, swds5_mcf, ";
                            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, doc_mcf, doc_dist) VALUES (";
                            strQuery += "'" + ShrItems.Country.Code + "', " + compositionTypeId + ", " + swds1Mcf_db + ", " + swds2Mcf_db + ", ";
                            strQuery += swds3Mcf_db + ", " + swds4Mcf_db + ", " + swds5Mcf_db + ", " + swds1Dist_db + ", " + swds2Dist_db + ", ";
                            strQuery += swds3Dist_db + ", " + swds4Dist_db + ", " + swds5Dist_db + ", " + docMcf_db + ", " + docDist_db + ")";
                            cmd.CommandText = strQuery;
                            CmdExecutor.executeNonQuery(cmd);
                            break;

                        case "worksheet4AMCFYear":
                            XmlReader yearReader = xmlRecord.ReadSubtree();
                            while (yearReader.Read()) {
                                if (yearReader.NodeType == System.Xml.XmlNodeType.Element) {
                                    switch (yearReader.LocalName) {
                                        case "countryCode":
                                            // omit Country here
                                            yearReader.ReadString();
                                            break;
                                        case "compositionTypeId":
                                            compositionTypeId = ToNumberQueryValue(yearReader.ReadString());
                                            break;
                                        case "year":
                                            // The year is parsed as a double and formatted with
                                            // "R", so "1995" goes into the statement as 1995.
                                            year_db = ToNumberQueryValue(yearReader.ReadString());
                                            break;
                                        case "swds1Dist":
                                            if (yearReader.GetAttribute("xsi:nil") != "true") swds1Dist_db = ToNumberQueryValue(yearReader.ReadString());
                                            else swds1Dist_db = "NULL";
                                            break;
                                        case "swds2Dist":
                                            if (yearReader.GetAttribute("xsi:nil") != "true") swds2Dist_db = ToNumberQueryValue(yearReader.ReadString());
                                            else swds2Dist_db = "NULL";
                                            break;
                                        case "swds3Dist":
                                            if (yearReader.GetAttribute("xsi:nil") != "true") swds3Dist_db = ToNumberQueryValue(yearReader.ReadString());
                                            else swds3Dist_db = "NULL";
                                            break;
                                        case "swds4Dist":
                                            if (yearReader.GetAttribute("xsi:nil") != "true") swds4Dist_db = ToNumberQueryValue(yearReader.ReadString());
                                            else swds4Dist_db = "NULL";
                                            break;
                                        case "swds5Dist":
                                            if (yearReader.GetAttribute("xsi:nil") != "true") swds5Dist_db = ToNumberQueryValue(yearReader.ReadString());
                                            else swds5Dist_db = "NULL";
                                            break;
                                        case "documentation":
                                            if (yearReader.GetAttribute("xsi:nil") != "true") documentation_db = ToTextQueryValue(yearReader.ReadString());
                                            else documentation_db = "NULL";
                                            break;
                                    }
                                }
                            }
                            // Inserts a yearly row without checking for an existing row of the
                            // same year and type. InitializeYears later counts a year as present
                            // if any row for it exists.
                            strQuery = "INSERT INTO worksheet_4A_mcf (country_code, w_composition_type_id, w_year, ";
                            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, documentation) VALUES (";
                            strQuery += "'" + ShrItems.Country.Code + "', " + compositionTypeId + ", " + year_db + ", ";
                            strQuery += swds1Dist_db + ", " + swds2Dist_db + ", " + swds3Dist_db + ", " + swds4Dist_db + ", ";
                            strQuery += swds5Dist_db + ", " + documentation_db + ")";
                            cmd.CommandText = strQuery;
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                    }
                }
            }
            // reset results so changes will be displayed next time we open the results window
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Method to convert an imported number into a query value
        /// </summary>
        /// <param name="value">Imported text</param>
        /// <returns>Culture invariant number or NULL</returns>
        private static string ToNumberQueryValue(string value) {
            // Example: "12.5" gives "12.5" and "1e-3" gives "0.001". Null, empty or non-numeric
            // text fails TryParse and gives the unquoted word NULL, which the caller places
            // straight into the statement.
            double number;
            if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
                // "R" round-trip formatting keeps enough digits that the stored value equals the
                // parsed double.
                return number.ToString("R", CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        /// <summary>
        /// Method to convert an imported text into a quoted query value
        /// </summary>
        /// <param name="value">Imported text</param>
        /// <returns>Quoted text</returns>
        private static string ToTextQueryValue(string value) {
            // Doubling each apostrophe keeps it inside the SQL string literal. For example, it's
            // becomes 'it''s', and null becomes two quotes with nothing between them.
            return "'" + (value ?? "").Replace("'", "''") + "'";
        }

        /// <summary>
        /// Method to clear table contents that match the given inventoryId and ipccCode
        /// </summary>
        /// <param name="inventoryId">Inventory ID</param>
        /// <param name="ipccCode">Ipcc Code that should be selected</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode) {
            // Neither inventoryId nor ipccCode is read. Both tables lose every row of
            // ShrItems.Country.
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            // Base rows are deleted first, then yearly rows, as two separate statements. If the
            // second fails, the base rows are already gone and the yearly rows remain.
            strQuery = "DELETE FROM worksheet_4A_mcf_base WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);

            strQuery = "DELETE FROM worksheet_4A_mcf WHERE country_code = '" + ShrItems.Country.Code + "'";
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Method to add a column value to a UncertaintyAnalysis row
        /// </summary>
        /// <param name="row">The DataRow to add the value</param>
        /// <param name="year">Year to do the selection</param>
        /// <param name="ipccAggList">Current Ipcc Aggregation List</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList) {
            // not needed
        }

        /// <summary>
        /// Method to fill an UncertaintyAnalysisDatTable for the worksheet
        /// </summary>
        /// <param name="uaDataTable">The UncertaintyAnalysisDataTable to fill</param>
        /// <param name="yearBase">Base year</param>
        /// <param name="yearT">Target year</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) {
            // not needed
        }

        /// <summary>
        /// Method to check if the base table of this worksheet already
        /// contains data for the given country.
        /// </summary>
        /// <returns>True if initialized, false otherwise</returns>
        public bool DataInitialized(Country country) {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            strQuery = "SELECT COUNT(*) FROM worksheet_4A_mcf_base WHERE ";
            strQuery += "country_code = '" + country.Code + "'";
            cmd.CommandText = strQuery;
            // The COUNT(*) result is cast to int. Zero base rows means the country is not
            // initialized; any other count, even one row for a single composition type, counts as
            // initialized.
            if ((int)CmdExecutor.executeScalar(cmd) == 0) return false;

            return true;
        }

        /// <summary>
        /// These are the row kinds of the display table built by FillWorksheetData. ModifyRow saves
        /// BaseMCF, BaseDistrib and YearDistrib; Header rows only shape the layout.
        /// </summary>
        public enum RowType { BaseMCF, BaseDistrib, YearDistrib, Header };
        #region Initialisation

        /// <summary>
        /// Method to initialize the base table of this worksheet.
        /// Empty base rows are added for both waste composition types.
        /// </summary>
        public void InitializeData(Country country) {
            // Creates one base row each for composition types 1 and 2, with every value NULL. Each
            // call adds another pair, and FillWorksheetData calls it only when DataInitialized
            // returns false.
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            // insert base data rows
            // ---------------------
            strQuery = "INSERT INTO worksheet_4A_mcf_base (country_code, w_composition_type_id, ";
            strQuery += "swds1_mcf, swds2_mcf, swds3_mcf, swds4_mcf, swds5_mcf, ";
            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, doc_mcf, doc_dist) VALUES (";
            // Composition type 1; the second statement below uses 2. Year rows copied from these
            // bases also start with NULL distributions until values are entered.
            strQuery += "'" + country.Code + "', 1, NULL, NULL, NULL, NULL, NULL, ";
            strQuery += "NULL, NULL, NULL, NULL, NULL, NULL, NULL)";
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);

            strQuery = "INSERT INTO worksheet_4A_mcf_base (country_code, w_composition_type_id, ";
            strQuery += "swds1_mcf, swds2_mcf, swds3_mcf, swds4_mcf, swds5_mcf, ";
            strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, doc_mcf, doc_dist) VALUES (";
            strQuery += "'" + country.Code + "', 2, NULL, NULL, NULL, NULL, NULL, ";
            strQuery += "NULL, NULL, NULL, NULL, NULL, NULL, NULL)";
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Method to initialize the table of this worksheet containing the yearly distribution.
        /// Existing entries are checked for matching country and year settings.
        /// Invalid entries are removed and new entries are added if needed.
        /// </summary>
        public void InitializeYears(Country country) {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            //get first year of waste computing from parameters

            strQuery = "SELECT starting_year FROM waste_parameters WHERE country_code = '" + country.Code + "'";
            cmd.CommandText = strQuery;
            Object startingYearDb = CmdExecutor.executeScalar(cmd);
            // Without a starting year in waste_parameters the method returns at once. No yearly
            // row is deleted or added, and the results cache is not reset.
            if (startingYearDb == DBNull.Value || startingYearDb == null) return;
            // The unboxing cast needs the scalar to come back as a short; any other numeric type
            // throws InvalidCastException.
            short startingYear = (short)startingYearDb;

            // delete old yearly dataset rows which are not within the current year range
            // ---------------------------------------------------------------------------
            strQuery = "DELETE FROM worksheet_4A_mcf WHERE ";
            strQuery += "country_code = '" + country.Code + "' AND ";
            strQuery += "(w_year < " + startingYear.ToString() + " OR ";
            strQuery += "w_year > " + ShrItems.YearEnd.ToString() + ")";
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);

            // add new yearly dataset rows for current year selection as copy of base data
            // ---------------------------------------------------------------------------
            // get all existing years
            strQuery = "SELECT DISTINCT w_year FROM worksheet_4A_mcf WHERE country_code = '" + country.Code + "'";
            cmd.CommandText = strQuery;
            List<Int16> existingYears = new List<Int16>();
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                existingYears.Add((short)rd["w_year"]);
            });

            // insert missing years
            for (short i = startingYear; i <= ShrItems.YearEnd; i++) {
                // The predicate captures i, but Exists runs it immediately, so each check sees the
                // current year of the loop.
                if (!existingYears.Exists(delegate(short match) { return (match == i); })) {
                    strQuery = "INSERT INTO worksheet_4A_mcf (country_code, w_composition_type_id, w_year, ";
                    strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, documentation) ";
                    strQuery += "SELECT country_code, w_composition_type_id, " + i.ToString() + ", ";
                    strQuery += "swds1_dist, swds2_dist, swds3_dist, swds4_dist, swds5_dist, NULL ";
                    strQuery += "FROM worksheet_4A_mcf_base WHERE ";
                    strQuery += "country_code = '" + country.Code + "'";
                    cmd.CommandText = strQuery;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
            // reset cache in results window object to show updated results
            ws4A_Results.ResetInternalDataTable(); // update results
        }

        #endregion // Initialisation
        #region Accessing Distribution Data
        /// <summary>
        /// Method to set a parameter in all years
        /// </summary>
        /// <param name="country">Country</param>
        /// <param name="compositionTypeId">Waste composition id</param>
        /// <param name="colName">column name to update</param>
        /// <param name="value">value to set to</param>
        public void UpdateAllYears(Country country, int compositionTypeId, string colName, object value) {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = string.Empty;

            // update database table
            strQuery = "UPDATE worksheet_4A_mcf SET " + colName + " = " + Utilities.FormatNumberToQueryValue(value) + " ";
            strQuery += "WHERE ";
            strQuery += "country_code = '" + country.Code + "' AND ";
            strQuery += "w_composition_type_id = " + compositionTypeId.ToString();
            cmd.CommandText = strQuery;
            CmdExecutor.executeNonQuery(cmd);
            ws4A_Results.ResetInternalDataTable(); // update results
        }

        /// <summary>
        /// Method to get managed and unmanaged waste percentages
        /// </summary>
        /// <param name="year">Year to do the selection</param>
        /// <returns>Dictionary of waste percentages.</returns>
        public System.Collections.Generic.IDictionary<int, System.Collections.Generic.IDictionary<string, double>> GetWastePercentageDistribution(short year) {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strQuery = "";
            System.Collections.Generic.IDictionary<int, System.Collections.Generic.IDictionary<string, double>> retDict = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.IDictionary<string, double>>();
            // get swds values
            strQuery = "SELECT w_composition_type_id, ";
            strQuery += "IIF(ISNULL(swds1_dist), 0, swds1_dist) + ";
            strQuery += "IIF(ISNULL(swds2_dist), 0, swds2_dist)  AS managed, ";
            strQuery += "IIF(ISNULL(swds3_dist), 0, swds3_dist) + ";
            strQuery += "IIF(ISNULL(swds4_dist), 0, swds4_dist) AS unmanaged, ";
            strQuery += "IIF(ISNULL(swds5_dist), 0, swds5_dist) AS uncategorized ";
            strQuery += "FROM worksheet_4A_mcf WHERE ";
            // This uses ShrItems.Country, not a country argument, so the result always belongs to
            // the current country.
            strQuery += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strQuery += "w_year = " + year;
            cmd.CommandText = strQuery;

            System.Collections.Generic.IDictionary<string, double> items = null;
            // Each row gets a fresh inner dictionary keyed by the outer composition type id, or -1
            // when the id cannot be converted. Two rows with the same id in one year make Add
            // throw ArgumentException, and a year with no rows returns an empty dictionary.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd) {
                items = new System.Collections.Generic.Dictionary<string, double>();
                // The table stores percentages, so each sum is multiplied by 0.01; in the example
                // above this returns 0.1, 0.6 and 0.3.
                items.Add("unmanaged", Utilities.Convert2DoubleOrDefault(rd["unmanaged"], 0) * 0.01);
                items.Add("managed", Utilities.Convert2DoubleOrDefault(rd["managed"], 0) * 0.01);
                items.Add("uncategorized", Utilities.Convert2DoubleOrDefault(rd["uncategorized"], 0) * 0.01);
                retDict.Add(Utilities.Convert2Int32OrDefault(rd["w_composition_type_id"], -1), items);
            });
            return retDict;
        }
        #endregion // Accessing Distribution Data
    }
}
