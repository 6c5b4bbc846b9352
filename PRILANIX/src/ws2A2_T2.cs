/*
 * Keeps a worksheet of per-plant, per-lime-type rows in a database table named by WorksheetName,
 * each row holding a production amount, two emission factors, two correction factors and the
 * components behind those factors, keyed by inventory. InitializeIpccDataTable must run first: it
 * defines the in-memory columns and registers the row identifiers and timeseries parameters that
 * FillWorksheetData, AddRow, ModifyRow and DeleteRow then rely on. Edits go back to the table by
 * record_id, and new rows take the current inventory, IPCC category and gas from ShrItems.
 * ComputeEmissions multiplies the five stored factors per row and sums them, and AddEmissions
 * folds that total into a summary row. FillXmlWorksheetData and SaveXmlRecord export and import
 * the same columns as XML, in the same element order.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Globalization;
using System.Xml;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using System.Linq;

namespace PRILANIX
{
    /// <summary>
    /// Overrides the AWorksheet hooks for this table; RowIdentifier and Parameters are rebuilt from
    /// scratch by each call to InitializeIpccDataTable.
    /// </summary>
    class ws2A2_T2 : AWorksheet
    {
        #region Legend Properties

        /// <summary>
        /// Column captions come from localized text looked up by number; the composite ones are
        /// formatted as "text (unit)" or "text (unit/unit)", so the unit always ends up in the
        /// parentheses.
        /// </summary>
        private String LegendPlantName { get { return getText(1764); } }
        private String LegendLimeType { get { return getText(177); } }
        private String LegendLimeProduced { get { return String.Format("{0} ({1})", getText(178), getText(261)); } }
        private String LegendEmissionFactor1 { get { return String.Format("{0} ({1}/{2})", getText(1765), getText(160), getText(1766)); } }
        private String LegendEmissionFactor2 { get { return String.Format("{0} ({1}/{2})", getText(1767), getText(1766), getText(180)); } }
        private String LegendCorrectionFactor1 { get { return String.Format("{0} ({1})", getText(1768), getText(1755)); } }
        private String LegendCorrectionFactor2 { get { return String.Format("{0} ({1})", getText(1769), getText(1755)); } }

        #endregion

        #region Constructors

        /// <summary>
        /// Both names go to the base class; WorksheetName serves here both as the SQL table name
        /// and as the literal value matched in worksheet columns of other tables.
        /// </summary>
        public ws2A2_T2( String worksheetName, String xmlElementName ) : base( worksheetName, xmlElementName ) { }

        #endregion

        #region Public methods

        /// <summary>
        /// Does nothing, so a new inventory starts with no rows in this table.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

        /// <summary>
        /// Seeds one activity-data uncertainty row for code 2.A.2 with bounds -15 and 15. No
        /// existing row is checked, so each call adds another one.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmd = string.Empty;
            cmd = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            cmd += inventory.InventoryId.ToString() + ", '2.A.2', '" + this.WorksheetName + "', -15, 15)";
            dbCmd.CommandText = cmd;
            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Does nothing, so no emission-factor uncertainty rows are seeded.
        /// </summary>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copies every source-inventory row in one INSERT ... SELECT, swapping in the target
        /// inventory id as a constant; record_id is not listed, so the copies get new identities,
        /// as AddRow's identity read relies on.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {

            DbCommand dbCmd = CmdFactory.getDbCommand();
            string cmd = string.Empty;

            cmd = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, plant, lime_type_id, ";
            cmd += "produced, ef_value1, ef_value2, cf_md, cf_ml, cf_cd, cf_fd, cf_x, cf_y, cf_lkd, c_h, ";
            cmd += "documentation, a_nk, e_nk) ";
            cmd += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
            cmd += "plant, lime_type_id, produced, ef_value1, ef_value2, ";
            cmd += "cf_md, cf_ml, cf_cd, cf_fd, cf_x, cf_y, cf_lkd, c_h, ";
            cmd += "documentation, a_nk, e_nk ";
            cmd += "FROM " + this.WorksheetName + " WHERE ";
            cmd += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCmd.CommandText = cmd;

            CmdExecutor.executeNonQuery(dbCmd);

        }

        /// <summary>
        /// Rows are cleared before columns because a table cannot drop columns while rows still use
        /// them. Resetting RowIdentifier and Parameters lets repeated calls avoid piling up
        /// duplicate parameters.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName, TimeseriesRowIdentifier.TimeseriesRowIdentifierType.DataIndexer);
            Parameters.Clear();

            // INITIALIZE: Columns

            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("plant", System.Type.GetType("System.String"));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            // plant identifies a row rather than being a timeseries value, so it goes to
            // RowIdentifier and not to Parameters.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, LegendPlantName, false));

            // The column holds LimeType objects, while the identifier parameter maps them to
            // lime_type_id in the table; AddRow and ModifyRow store limeType.Id.
            column = new DataColumn("lime_type", typeof(LimeType));
            column.AllowDBNull = false;
            ipccDataTable.Columns.Add(column);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<LimeType, int>(column.Table.TableName, "lime_type_id", LegendLimeType, "lime_type_id", false));

            column = new DataColumn("produced", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // produced is the first entry in Parameters, so it sits at index 0 and becomes the
            // parent of every factor added after it; inserting a parameter before it would change
            // that parent. Its notation key lives in a_nk.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendLimeProduced, ParameterType.ActivityData, "a_nk"));

            column = new DataColumn("ef_value1", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendEmissionFactor1, ParameterType.EmissionFactor, "e_nk"));
            // Count - 1 is the parameter added on the line before, so each factor is linked to the
            // production amount just after it is added.
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("ef_value2", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendEmissionFactor2, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("cf_lkd", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            // cf_lkd and c_h are treated as emission factors too and share the e_nk notation key
            // with ef_value1 and ef_value2.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendCorrectionFactor1, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            column = new DataColumn("c_h", typeof(double));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, LegendCorrectionFactor2, ParameterType.EmissionFactor, "e_nk"));
            Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

            // These two object columns carry the cf_md, cf_ml, cf_cd, cf_fd, cf_x and cf_y
            // components, which have no columns of their own here; they get no parameter, so they
            // are not shown as timeseries values, but AddRow and ModifyRow read the components
            // from them.
            column = new DataColumn("cf_lkd_obj", System.Type.GetType("PRILANIX.CFlkdData"));
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("c_h_obj", typeof(ChData));
            ipccDataTable.Columns.Add(column);

            // Empty-string defaults mean new rows hold "" rather than DBNull, so AddRow and
            // ModifyRow can call ToString on these fields and quote the result.
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("a_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            column = new DataColumn("e_nk", System.Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Loads the current inventory's rows, sorted by plant and then lime_type_id, into a table
        /// whose columns InitializeIpccDataTable has already defined. Only rows are cleared here,
        /// not columns.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {

            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            ipccDataTable.Clear();

            try
            {
                query = "SELECT record_id, plant, lime_type_id, produced, ef_value1, ef_value2, ";
                query += "cf_md, cf_ml, cf_cd, cf_fd, cf_x, cf_y, cf_lkd, c_h, ";
                query += "documentation, a_nk, e_nk ";
                query += "FROM " + this.WorksheetName + " WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
                query += "ORDER BY plant, lime_type_id";

                cmd.CommandText = query;

                // The callback builds one DataRow per record; a null lime_type_id would fail the
                // (int) cast, and the lime type is resolved to its object through the lime type
                // manager.
                CmdExecutor.executeReader(cmd,
                    delegate( IDataRecord rd )
                    {
                        // Both component objects are built from the same record, so each row's
                        // object columns match its stored cf_* values.
                        CFlkdData cflkdData = CFlkdData.FromDataRecord( rd );
                        ChData chData = ChData.FromDataRecord( rd );

                        DataRow row = ipccDataTable.NewRow();

                        row["record_id"] = rd["record_id"];
                        row["plant"] = rd["plant"];
                        row["lime_type"] = Managers.MngLimeType.GetItem((int)rd["lime_type_id"]);
                        row["produced"] = rd["produced"];
                        row["ef_value1"] = rd["ef_value1"];
                        row["ef_value2"] = rd["ef_value2"];
                        row["cf_lkd"] = rd["cf_lkd"];
                        row["c_h"] = rd["c_h"];
                        row["cf_lkd_obj"] = cflkdData;
                        row["c_h_obj"] = chData;
                        row["documentation"] = rd["documentation"];
                        row["a_nk"] = rd["a_nk"];
                        row["e_nk"] = rd["e_nk"];

                        ipccDataTable.Rows.Add(row);
                    });

            }
            catch( Exception ex )
            {
                throw ex;
            }

        }

        /// <summary>
        /// Inserts one row, taking inventory, IPCC code and gas from ShrItems and the factor
        /// components from the two object columns. Then it reads the new identity with the same
        /// command. The object columns must hold CFlkdData and ChData instances, or the casts fail
        /// before any SQL runs.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
            String cmd = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();
            var cf = (CFlkdData)row["cf_lkd_obj"];
            var ch = (ChData)row["c_h_obj"];
            var limeType = (LimeType)row["lime_type"];

            cmd = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            cmd += "plant, lime_type_id, produced, ef_value1, ef_value2, ";
            cmd += "cf_md, cf_ml, cf_cd, cf_fd, cf_x, cf_y, cf_lkd, c_h, ";
            cmd += "documentation, a_nk, e_nk) VALUES (";

            cmd += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            cmd += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            cmd += ShrItems.Gas.Id.ToString() + ", ";
            // plant and documentation pass different second arguments to FormatStringToQueryValue,
            // "''" and "NULL"; ModifyRow uses the same pairing, so an edit keeps what an insert
            // stored.
            cmd += Utilities.FormatStringToQueryValue(row["plant"], "''") + ", ";
            cmd += limeType.Id.ToString() + ", ";
            cmd += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(row["ef_value1"]) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(row["ef_value2"]) + ", ";
            // The six component columns are filled from the objects rather than from row columns,
            // which only hold the combined cf_lkd and c_h.
            cmd += Utilities.FormatNumberToQueryValue(cf.Md) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(cf.Ml) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(cf.Cd) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(cf.Fd) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(ch.X) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(ch.Y) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(row["cf_lkd"]) + ", ";
            cmd += Utilities.FormatNumberToQueryValue(row["c_h"]) + ", ";
            cmd += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            // The notation keys are placed between single quotes exactly as held in the row; the
            // empty-string defaults become ''.
            cmd += "'" + row["a_nk"].ToString() + "', ";
            cmd += "'" + row["e_nk"].ToString() + "')";

            dbCmd.CommandText = cmd;

            CmdExecutor.executeNonQuery(dbCmd);

            // @@Identity returns the last identity generated on the connection, so this must run
            // straight after the insert and before any other insert.
            cmd = "SELECT @@Identity";

            dbCmd.CommandText = cmd;

            row["record_id"] = (int)CmdExecutor.executeScalar(dbCmd);

            // The chained assignment gives both component objects the same new id as the row, so
            // later saves of either object refer to the right record.
            cf.RecordId = ch.RecordId = (int)row["record_id"];
        }

        /// <summary>
        /// Rewrites every editable column of the record, including the six components from the
        /// objects; inventory_id, ipcc_code and gas_id are left as inserted.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            String cmd = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();
            var cf = (CFlkdData)row["cf_lkd_obj"];
            var ch = (ChData)row["c_h_obj"];
            var limeType = (LimeType)row["lime_type"];

            cmd = "UPDATE " + this.WorksheetName + " SET ";
            cmd += "plant = " + Utilities.FormatStringToQueryValue(row["plant"], "''") + ", ";
            cmd += "lime_type_id = " + limeType.Id.ToString() + ", ";
            cmd += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
            cmd += "ef_value1 = " + Utilities.FormatNumberToQueryValue(row["ef_value1"]) + ", ";
            cmd += "ef_value2 = " + Utilities.FormatNumberToQueryValue(row["ef_value2"]) + ", ";
            cmd += "cf_md = " + Utilities.FormatNumberToQueryValue(cf.Md) + ", ";
            cmd += "cf_ml = " + Utilities.FormatNumberToQueryValue(cf.Ml) + ", ";
            cmd += "cf_cd = " + Utilities.FormatNumberToQueryValue(cf.Cd) + ", ";
            cmd += "cf_fd = " + Utilities.FormatNumberToQueryValue(cf.Fd) + ", ";
            cmd += "cf_x = " + Utilities.FormatNumberToQueryValue(ch.X) + ", ";
            cmd += "cf_y = " + Utilities.FormatNumberToQueryValue(ch.Y) + ", ";
            cmd += "cf_lkd = " + Utilities.FormatNumberToQueryValue(row["cf_lkd"]) + ", ";
            cmd += "c_h = " + Utilities.FormatNumberToQueryValue(row["c_h"]) + ", ";
            cmd += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            cmd += "a_nk = '" + row["a_nk"].ToString() + "', ";
            cmd += "e_nk = '" + row["e_nk"].ToString() + "' ";
            cmd += "WHERE record_id = " + row["record_id"].ToString();

            dbCmd.CommandText = cmd;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Reads record_id from the Original version because a deleted DataRow throws when its
        /// current values are accessed.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            String cmd = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            cmd = "DELETE FROM " + this.WorksheetName + " WHERE ";
            cmd += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            dbCmd.CommandText = cmd;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        //EF Table
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            efTable.Clear();
            efTable.Columns.Clear();

            DataColumn column = null;

            column = new DataColumn("lime_type", System.Type.GetType("System.String"));
            column.Caption = "Lime Type";
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("s_ratio", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("def_content", System.Type.GetType("System.Double"));
            column.ReadOnly = true;
            efTable.Columns.Add(column);

            column = new DataColumn("remark", System.Type.GetType("System.String"));
            column.Caption = "Remark";
            column.ReadOnly = true;
            column.AllowDBNull = true;
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the default-factor table from default_ef_2A2 in ef_id order, one DataRow per
        /// record; the table must already have the columns from InitializeEFTable.
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            try
            {
                efTable.Clear();

                string commandQuery = string.Empty;
                commandQuery = "SELECT lime_type, s_ratio, def_content, remark ";
                commandQuery += "FROM default_ef_2A2 ";
                commandQuery += "ORDER BY ef_id";
                cmd.CommandText = commandQuery;

                CmdExecutor.executeReader(cmd,
                    delegate(IDataRecord rd)
                    {
                        var dataRow = efTable.NewRow();

                        dataRow["lime_type"] = rd["lime_type"];
                        dataRow["s_ratio"] = rd["s_ratio"];
                        dataRow["def_content"] = rd["def_content"];
                        dataRow["remark"] = rd["remark"];

                        efTable.Rows.Add(dataRow);
                    });
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Sums, per emission unit and emission notation key, the product of the five stored
        /// factors for rows of the given year, codes and gas. For example, produced 100, ef_value1
        /// 0.75, ef_value2 1, cf_lkd 1.02 and c_h 0.97 give 100 × 0.75 × 1 × 1.02 × 0.97 = 74.205.
        /// A row with any NULL factor has a NULL product, which SQL SUM skips.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string query = "";

            try
            {
                Emission emissions = null;

                query = "SELECT SUM(a.produced * a.ef_value1 * a.ef_value2 * a.cf_lkd * a.c_h) as emissions, ";
                query += "c.em_unit_id, a.e_nk AS e_nk ";
                query += "FROM ((" + this.WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                // The join to ipcc_gas_ass supplies em_unit_id and, with the worksheet filter,
                // keeps only associations made for this worksheet.
                query += "INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
                query += "WHERE ";
                query += "c.worksheet = '" + this.WorksheetName + "' AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.gas_id = " + gasId.ToString() + " ";
                query += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = query;

                emissions = null;

                // Each group (unit, e_nk) yields one record, and the Emission built from it is
                // accumulated with Emission's + operator.
                CmdExecutor.executeReader(cmd,
                    delegate( IDataRecord rd ) {
                        emissions += new Emission( gasId, rd );
                    });

                // With no matching records the result is a zero Emission in Gg rather than null.
                return emissions != null ? emissions : new Emission( gasId, 0d, "Gg" );
            }
            catch( Exception ex )
            {
                throw ex;
            }

        }

        /// <summary>
        /// Returns one Activity per worksheet row, not a sum, for every inventory whose year
        /// matches and for the one IPCC code; the description is the fixed text in the query, and
        /// the unit comes from ipcc_worksheet_ass.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();

            List<Activity> actList = new List<Activity>();

            string query = "SELECT 'Lime produced' AS description, ws.produced AS activity, ";
            query += "ipccws.activity_unit_id, ws.a_nk ";
            query += "FROM " + this.WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            query += "WHERE ";
            query += "ws.inventory_id = i.inventory_id AND ";
            query += "i.year = " + inventoryYear.ToString() + " AND ";
            query += "ipccws.worksheet = '" + this.WorksheetName + "' AND ";
            query += "ipccws.ipcc_code = ws.ipcc_code AND ";
            query += "ws.ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = query;

            CmdExecutor.executeReader(dbCmd,
                delegate( IDataRecord data ) {
                    actList.Add( new Activity( data ) );
                });

            return actList;
        }
        #endregion

        #region XML Methods

        /// <summary>
        /// Writes each current-inventory row of the given code as a record element wrapping a
        /// worksheet2A2T2 element. The children appear in the exact order SaveXmlRecord reads them,
        /// because its forward-only reader cannot go back for an element it has passed.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            XmlElement xmlDataElement;
            DbCommand dbCmd = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement = null;
            XmlElement xmlElement = null;
            // Namespace for the nil attribute that marks a null value; SaveXmlRecord checks for it
            // by the qualified name xsi:nil.
            String schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            String cmd = "SELECT gas_id, plant, lime_type_id, produced, ef_value1, ef_value2, ";
            cmd += "cf_md, cf_ml, cf_cd, cf_fd, cf_x, cf_y, cf_lkd, c_h, ";
            cmd += "documentation, a_nk, e_nk ";
            cmd += "FROM " + this.WorksheetName + " WHERE ";
            cmd += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmd += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = cmd;

            CmdExecutor.executeReader(dbCmd,
                delegate( IDataRecord rd ) {

                    // Each record is built fully and then appended once, so the root gets children
                    // only for rows that were read without error.
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2A2T2");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("plant");
                    // plant is cast to String, so a NULL plant would throw here instead of being
                    // written as nil.
                    xmlDataElement.InnerText = (String)rd["plant"];
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("limeTypeId");
                    xmlDataElement.InnerText = rd["lime_type_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                    // Numbers are written in invariant culture, so the decimal separator does not
                    // depend on the machine's locale; a NULL gets the nil attribute and no text.
                    // Each numeric element below follows this pattern.
                    if (rd["produced"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue1");
                    if (rd["ef_value1"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value1"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue2");
                    if (rd["ef_value2"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value2"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfMd");
                    if (rd["cf_md"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_md"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfMl");
                    if (rd["cf_ml"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_ml"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfCd");
                    if (rd["cf_cd"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_cd"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfFd");
                    if (rd["cf_fd"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_fd"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfX");
                    if (rd["cf_x"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_x"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfY");
                    if (rd["cf_y"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_y"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfLkd");
                    if (rd["cf_lkd"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_lkd"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cH");
                    if (rd["c_h"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["c_h"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                    if (rd["documentation"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = (String)rd["documentation"];
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // DBNull.ToString returns an empty string, so a NULL notation key is exported
                    // as an empty element rather than marked nil.
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);
                });

        }

        /// <summary>
        /// Reads one exported record strictly in export order, since ReadToFollowing only moves
        /// forward, and inserts it into the current inventory. A code not in ipccList ends the call
        /// before handleIpccCode runs or anything is inserted.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            var dbCmd = CmdFactory.getDbCommand();
            xmlRecord.ReadToFollowing("ipccCode");
            var ipccCode = xmlRecord.ReadString();
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            // The handler gets the bare code; the quotes are added afterwards, only for the SQL
            // text.
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            string gasId = ToQueryInteger(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("plant");
            // Text values are quoted with embedded quotes doubled, so a plant named Lake's becomes
            // 'Lake''s'.
            string plant = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("limeTypeId");
            string limeTypeId = ToQueryInteger(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("produced");
            string produced;
            // The attribute is checked while the reader is still on the element's start tag;
            // ReadString moves past it. A nil element becomes SQL NULL without its text being
            // read.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                produced = "NULL";
            }
            else
            {
                produced = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("efValue1");
            string efValue1;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue1 = "NULL";
            }
            else
            {
                efValue1 = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("efValue2");
            string efValue2;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                efValue2 = "NULL";
            }
            else
            {
                efValue2 = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfMd");
            string cfMd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfMd = "NULL";
            }
            else
            {
                cfMd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfMl");
            string cfMl;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfMl = "NULL";
            }
            else
            {
                cfMl = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfCd");
            string cfCd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfCd = "NULL";
            }
            else
            {
                cfCd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfFd");
            string cfFd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfFd = "NULL";
            }
            else
            {
                cfFd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfX");
            string cfX;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfX = "NULL";
            }
            else
            {
                cfX = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfY");
            string cfY;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfY = "NULL";
            }
            else
            {
                cfY = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cfLkd");
            string cfLkd;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cfLkd = "NULL";
            }
            else
            {
                cfLkd = ToQueryNumber(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("cH");
            string cH;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                cH = "NULL";
            }
            else
            {
                cH = ToQueryNumber(xmlRecord.ReadString());
            }

            // documentation follows the same nil rule as the numbers but is quoted and has its
            // quotes doubled instead of being parsed.
            xmlRecord.ReadToFollowing("documentation");
            string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                documentation = "NULL";
            }
            else
            {
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            // Notation keys are always quoted, so an empty element becomes '' and never NULL.
            string aNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            string cmdstr;

            cmdstr = "INSERT INTO " + this.WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
            cmdstr += "plant, lime_type_id, produced, ef_value1, ef_value2, ";
            cmdstr += "cf_md, cf_ml, cf_cd, cf_fd, cf_x, cf_y, cf_lkd, c_h, ";
            cmdstr += "documentation, a_nk, e_nk) VALUES (";
            // Rows go into the current inventory whatever inventory they were exported from.
            cmdstr += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            cmdstr += ipccCode + ", " + gasId + ", " + plant + ", " + limeTypeId + ", " + produced + ", " + efValue1 + ", ";
            cmdstr += efValue2 + ", " + cfMd + ", " + cfMl + ", " + cfCd + ", " + cfFd + ", " + cfX + ", " + cfY + ", ";
            cmdstr += cfLkd + ", " + cH + ", ";
            cmdstr += documentation + ", " + aNotationKey + ", " + emNotationKey + ")";

            dbCmd.CommandText = cmdstr;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Parses and reprints the value so only a plain integer reaches the SQL; " 12 " becomes
        /// "12". Non-numeric text throws FormatException and an out-of-range value throws
        /// OverflowException, ending the import of that record before the insert.
        /// </summary>
        private static string ToQueryInteger(string value)
        {
            return int.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses in invariant culture and reprints with the round-trip format; " 2.50 " becomes
        /// "2.5" and "1e3" becomes "1000". NumberStyles.Float permits no group separators, so "1,5"
        /// throws FormatException.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            return double.Parse(value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds this worksheet's gas-1 total, converted to Gg, to the row's em_co2; that field must
        /// already hold a double, as a DBNull there fails the cast.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adding CO2 Emissions
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, 1).ToGg().Value;
        }

        #endregion

        #region Uncertainty Analysis methods

        /// <summary>
        /// Does nothing, so this worksheet adds no rows to the uncertainty table.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        #endregion

    }
}
