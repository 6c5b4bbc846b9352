/*
 * Manages the worksheet_4D2_3 table, which links each industry sector record in worksheet_4D2_1 to
 * an optional treatment type record in worksheet_4D2_2, together with sludge removed and recovered
 * amounts, and turns those links into emissions. The grid is filled for the current inventory,
 * country and gas, with TOW and EF worked out in SQL from the linked sector and treatment rows.
 * AddRow and DeleteRow do nothing, so grid edits reach the database only through ModifyRow; rows
 * are created and removed by AddIndustrySector, DeleteIndustrySector and DeleteTreatmentType.
 * ComputeEmissions and AddEmissions total emissions by year, and GetCH4FlaredRecovered reports the
 * recovered amount in Gg. Rows are copied between inventories by matching sector and treatment
 * names, and written to and read back from XML, where the two ID maps turn record IDs from the
 * file into IDs in this database.
 */
using Infragistics.Win.UltraWinGrid;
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
    /// Worksheet 4.D.2 - MWT for Industry
    /// </summary>
    class ws4D2_3 : AWorksheetExt, IGasFlaredRecovered
    {
        /// <summary> Mapping component from legacy O/IData IDs to Access database IDs </summary>
        public Dictionary<int, int> IndustrySectorIdMapper { get; private set; }

        /// <summary> Mapping component from legacy O/IData IDs to Access database IDs </summary>
        public Dictionary<int, int> TreatmentTypeIdMapper { get; private set; }

        #region ws4D2_3 Class Constructor

        /// <summary>
        /// ws4D2_3 Class Constructor
        /// </summary>
        /// <param name="worksheetName">Worksheet Name</param>
        /// <param name="xmlElementName">XML Element Name</param>
        public ws4D2_3(string worksheetName, string xmlElementName)
          : base(worksheetName, xmlElementName)
        {
            // Both maps are keyed by a record ID read from an XML file and give the ID of the
            // matching record in this database. SaveXmlRecord looks IDs up in them and
            // ClearDatabaseTables empties them, so they must be filled after clearing and before
            // any record is saved.
            IndustrySectorIdMapper = new Dictionary<int, int>();
            TreatmentTypeIdMapper = new Dictionary<int, int>();
        }
        #endregion

        #region Wkst Generated Methods
        /// <summary>
        /// Left empty: this worksheet sets up no per-inventory data here, and its rows are inserted
        /// one sector at a time by AddIndustrySector.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
        }

        /// <summary>
        /// No uncertainty data is set up for this worksheet, which matches
        /// FillUncertaintyAnalysisDataTable also doing nothing.
        /// </summary>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Two commands are used: currentData streams the source rows, and innerCmd is reused
            // for every lookup and insert made for each of those rows.
            var currentData = CmdFactory.getDbCommand();
            var innerCmd = CmdFactory.getDbCommand();
            var query = string.Empty;

            // Reads every row of the source inventory, whatever its country or gas. The sector
            // name comes through an inner join and the treatment type name through a left join, so
            // a row without a treatment type still comes back, with treatment_type set to DBNull.
            query = "SELECT w3.country_code, w3.ipcc_code, w3.gas_id, ";
            query += "w3.sludge_removed, w3.recovered, w3.documentation, w3.a_nk, w3.e_nk, w1.sector, w2.treatment_type ";
            query += "FROM (worksheet_4D2_3 w3 INNER JOIN worksheet_4D2_1 w1  ON w1.record_id = w3.sector_id) ";
            query += "LEFT JOIN worksheet_4D2_2 w2 ON w2.record_id = w3.treatment_type_id ";
            query += "WHERE ";
            query += "w3.inventory_id = " + sourceInventory.InventoryId.ToString();

            currentData.CommandText = query;

            // Each source row is matched to the target inventory by name, because sector and
            // treatment record IDs differ between inventories. The target's worksheet_4D2_1 and
            // worksheet_4D2_2 rows must therefore already exist before this copy runs.
            CmdExecutor.executeReader(currentData, (data) =>
            {
                //lookup record ID of the IndustrySector record
                query = "SELECT TOP 1 record_id FROM worksheet_4D2_1 ";
                query += "WHERE inventory_id = " + targetInventory.InventoryId + " ";
                // The TOP 1 lookup takes the first sector with the same country and name, so
                // duplicate names in the target resolve to a single record.
                query += "AND country_code = '" + data["country_code"] + "' ";
                query += "AND ipcc_code = '4.D.2' ";
                // Single quotes are doubled so the name fits inside the SQL string literal; for
                // example, Pulp 'n' paper becomes Pulp ''n'' paper.
                query += "AND sector = '" + data["sector"].ToString().Replace("'", "''") + "' ";

                innerCmd.CommandText = query;

                var industrySectorId = CmdExecutor.executeScalar(innerCmd);

                // A sector the target inventory lacks stops the copy with
                // ArgumentOutOfRangeException at that row.
                if (industrySectorId == null || industrySectorId == DBNull.Value)
                {
                    throw new ArgumentOutOfRangeException("Unable to find record ID");
                }

                //lookup record ID of the TreatmentType record
                object treatmentTypeId = DBNull.Value;
                // A null treatment type is carried over as DBNull without any lookup. A named
                // treatment type that the target lacks throws in the same way as a missing sector.
                if (data["treatment_type"] != DBNull.Value)
                {
                    query = "SELECT TOP 1 record_id FROM worksheet_4D2_2 ";
                    query += "WHERE inventory_id = " + targetInventory.InventoryId + " ";
                    query += "AND country_code = '" + data["country_code"] + "' ";
                    query += "AND ipcc_code = '4.D.2' ";
                    query += "AND treatment_type = '" + data["treatment_type"].ToString().Replace("'", "''") + "' ";

                    innerCmd.CommandText = query;

                    treatmentTypeId = CmdExecutor.executeScalar(innerCmd);

                    if (treatmentTypeId == null || treatmentTypeId == DBNull.Value)
                    {
                        throw new ArgumentOutOfRangeException("Unable to find record ID");
                    }
                }

                // The new row keeps gas, IPCC code, measures and notation keys unchanged. Only
                // inventory_id and the two foreign IDs are replaced by values from the target
                // inventory.
                query = "INSERT INTO worksheet_4D2_3 (inventory_id, country_code, ipcc_code, gas_id, sector_id, treatment_type_id, ";
                query += "sludge_removed, recovered, documentation, a_nk, e_nk) ";
                query += "VALUES ( ";
                query += targetInventory.InventoryId + ", ";
                query += "'" + data["country_code"] + "', ";
                query += "'" + data["ipcc_code"] + "', ";
                query += data["gas_id"] + ", ";
                query += Convert.ToInt32(industrySectorId) + ", ";
                // treatmentTypeId is still DBNull here when the source row had no treatment type,
                // and it goes through the same number formatter as the measures.
                query += Utilities.FormatNumberToQueryValue(treatmentTypeId) + ", ";
                query += Utilities.FormatNumberToQueryValue(data["sludge_removed"]) + ", ";
                query += Utilities.FormatNumberToQueryValue(data["recovered"]) + ", ";
                query += Utilities.FormatStringToQueryValue(data["documentation"], "NULL") + ", ";
                query += Utilities.FormatStringToQueryValue(data["a_nk"], "NULL") + ", ";
                query += Utilities.FormatStringToQueryValue(data["e_nk"], "NULL") + ")";

                innerCmd.CommandText = query;
                CmdExecutor.executeNonQuery(innerCmd);
            });
        }

        /// <summary>
        /// Initializes an IPCC data table
        /// </summary>
        /// <param name="ipccDataTable">the ipcc data table to be filled with data</param>
        /// <remarks> columns that will not be visible in the UI are disregarded</remarks>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both cleared so the layout is rebuilt from scratch.
            // RowIdentifier is recreated and Parameters is cleared for the same reason, so entries
            // from an earlier call do not pile up.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            var column = default(DataColumn);

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            this.Parameters.Clear();

            // primary key
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);

            // industry sector
            column = new DataColumn("sector", Type.GetType("System.String"));
            // The sector is read-only because ModifyRow never writes sector_id; a row's sector is
            // fixed when AddIndustrySector creates it.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The grid holds only the sector name, so the Expression looks that name up in
            // worksheet_4D2_1 through the row's sector_id.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column, this.IndustrySectors)
            {
                Expression = "(SELECT cl.sector FROM worksheet_4D2_1 cl WHERE cl.record_id = " + ipccDataTable.TableName + ".sector_id)",
            });

            // treatment types
            column = new DataColumn("treatment_type_id", Type.GetType("System.Int32"));
            // The treatment type is stored by ID. The identifier parameter below resolves the
            // shown name from worksheet_4D2_2, and cell merging is turned off for it.
            ipccDataTable.Columns.Add(column);

            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(column.Table.TableName, "treatment_type", this.TreatmentType, "treatment_type", true)
            {
                Expression = "(SELECT cl.treatment_type FROM worksheet_4D2_2 cl WHERE cl.record_id = " + ipccDataTable.TableName + ".treatment_type_id)",
                AllowCellMerging = false,
            });

            // tow
            column = new DataColumn("tow", Type.GetType("System.Double"));
            // tow is read-only because FillWorksheetData computes it as product × ww_generated ×
            // cod from the linked sector row.
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // sludge remove
            column = new DataColumn("sludge_removed", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // Sludge removed and recovered are registered as timeseries parameters, captioned by
            // the SludgeRemoved and Recovered properties, and each is tied to the "e_nk" column.
            Parameters.Add(new TimeseriesParameter<double?,int>(column, this.SludgeRemoved, ParameterType.Other,"e_nk"));

            // ef
            column = new DataColumn("ef", Type.GetType("System.Double"));
            // ef is filled from the treatment type as b0 × mcf. ModifyRow does not write it back.
            ipccDataTable.Columns.Add(column);

            // recovered
            column = new DataColumn("recovered", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            Parameters.Add(new TimeseriesParameter<double?, int>(column, this.Recovered, ParameterType.Other, "e_nk"));

            // documentation
            column = new DataColumn("documentation", Type.GetType("System.String"));
            ipccDataTable.Columns.Add(column);

            // activity C and A notation key
            column = new DataColumn("a_nk", Type.GetType("System.String"));
            // a_nk and e_nk default to an empty string rather than DBNull. ModifyRow writes both
            // columns as quoted strings.
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);

            // Emission notation key
            column = new DataColumn("e_nk", Type.GetType("System.String"));
            column.DefaultValue = "";
            ipccDataTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the database with data coming from Ipcc data table
        /// </summary>
        /// <param name="ipccDataTable">the data table containing the user typed data</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = "";

            // The rows are cleared first, so a reload replaces the grid contents instead of
            // appending to them.
            ipccDataTable.Clear();

            try
            {
                // TOW and EF are computed in the query itself. For example, product 100,
                // ww_generated 20 and cod 2 give tow 4000, and b0 0.25 with mcf 0.8 gives ef 0.2.
                // Because of the left join, a row with no treatment type gets a null ef.
                query = "SELECT a.record_id, s.sector, a.treatment_type_id, ";
                query += "(s.product * s.ww_generated * s.cod) as tow, ";
                query += "a.sludge_removed, (t.b0 * t.mcf) as ef, ";
                query += "a.recovered, a.documentation, a.a_nk, a.e_nk ";
                query += "FROM ((worksheet_4D2_3 a ";
                query += "INNER JOIN worksheet_4D2_1 s ON (a.sector_id = s.record_id)) ";
                query += "LEFT JOIN worksheet_4D2_2 t ON (a.treatment_type_id = t.record_id)) ";
                query += "WHERE ";
                // Rows are filtered by the current inventory, country and gas held in ShrItems;
                // the IPCC code is not part of the filter.
                query += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.gas_id = " + ShrItems.Gas.Id.ToString() + " ";
                // Ordering by record_id keeps the rows in a stable order from one reload to the
                // next.
                query += "ORDER BY a.record_id";

                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, (rd) =>
                {
                    var row = ipccDataTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["sector"] = rd["sector"];
                    row["treatment_type_id"] = rd["treatment_type_id"];
                    row["tow"] = rd["tow"];
                    row["sludge_removed"] = rd["sludge_removed"];
                    row["ef"] = rd["ef"];
                    row["recovered"] = rd["recovered"];
                    row["documentation"] = rd["documentation"];
                    row["a_nk"] = rd["a_nk"];
                    row["e_nk"] = rd["e_nk"];

                    ipccDataTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Adds the data table row to the database
        /// </summary>
        /// <param name="row">the new row to save into the database</param>
        /// <remarks>this method is automatically called by saveDialog(), after the new row is added to the
        /// the data table (not the dialog), so AddRow() takes care only about adding the data to the database</remarks>
        protected override void AddRow(DataRow row)
        {
            //cannot add new records
        }

        /// <summary>
        /// Updates the database with a new value
        /// </summary>
        /// <param name="row">the updated row</param>
        protected override void ModifyRow(DataRow row)
        {
            var query = "";
            var cmd = CmdFactory.getDbCommand();

            // Only the editable columns are updated; sector_id, gas, inventory and IPCC code stay
            // as they were. The row must carry the record_id of an existing record.
            query = "UPDATE worksheet_4D2_3 SET ";
            query += "treatment_type_id = " + Utilities.FormatNumberToQueryValue(row["treatment_type_id"]) + ", ";
            query += "sludge_removed = " + Utilities.FormatNumberToQueryValue(row["sludge_removed"]) + ", ";
            query += "recovered = " + Utilities.FormatNumberToQueryValue(row["recovered"]) + ", ";
            query += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
            // The notation keys are quoted directly. A DBNull value turns into an empty string
            // through ToString, so a missing key is stored as '' rather than NULL, unlike
            // documentation.
            query += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            query += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
            query += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Deletes the row from the database
        /// </summary>
        /// <param name="row">the row to be deleted</param>
        /// <remarks>this method is automatically called by deleteButton_Click() after checking the grid
        /// for selected rows. it has just to take care the elimination of the database record.
        /// </remarks>
        protected override void DeleteRow(DataRow row)
        {
            //cannot delete records
        }

        /// <summary>
        /// Initializes an emission factor table
        /// </summary>
        /// <param name="efTable">the emission factors table</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // The columns match the fields read by fillEFTable, one row per treatment type.
            efTable.Clear();
            efTable.Columns.Clear();

            var column = default(DataColumn);

            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            efTable.Columns.Add(column);

            column = new DataColumn("treatment_type", Type.GetType("System.String"));
            efTable.Columns.Add(column);

            column = new DataColumn("ef", Type.GetType("System.Double"));
            efTable.Columns.Add(column);
        }

        /// <summary>
        /// Fills the emission factor table with respect to current database
        /// </summary>
        /// <param name="efTable">the emission factors table</param>
        /// <param name="param">crate emission factor parameters</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = "";

            try
            {
                efTable.Clear();

                // Lists the treatment types of the current inventory and country, with their EF
                // computed as b0 × mcf, in the same way as the ef column of the main grid.
                query = "SELECT record_id, treatment_type, (b0 * mcf) as ef ";
                query += "FROM worksheet_4D2_2 WHERE ";
                query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                query += "country_code = '" + ShrItems.Country.Code + "' ";
                query += "ORDER BY record_id";

                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, (rd) =>
                {
                    var row = efTable.NewRow();
                    row["record_id"] = rd["record_id"];
                    row["treatment_type"] = rd["treatment_type"];
                    row["ef"] = rd["ef"];

                    efTable.Rows.Add(row);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Computes the emissions for a certain year and a given IPCC list
        /// </summary>
        /// <param name="inventoryYear">the inventory year</param>
        /// <param name="ipccCodeList">the desired IPCC codes</param>
        /// <param name="gasId">the target gas ID</param>
        /// <returns>the computed emissions</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = "";

            try
            {
                var em = default(Emission);

                // Per row, emissions = ((tow − sludge removed) × ef) − recovered, with a null
                // sludge removed or recovered counted as 0. For example, tow 1000, sludge 200, b0
                // 0.25 and mcf 0.8 give (800 × 0.2) − 10 recovered = 150. With no treatment type,
                // t.b0 is null, the whole expression is null and SUM skips the row.
                query = "SELECT SUM((((s.product * s.ww_generated * s.cod) - IIf(IsNull(a.sludge_removed), 0, a.sludge_removed)) * (t.b0 * t.mcf)) - IIf(IsNull(a.recovered), 0, a.recovered)) as emissions, ";
                query += "c.em_unit_id, a.e_nk AS e_nk ";
                query += "FROM ((((worksheet_4D2_3 a ";
                // The inventory join filters by year instead of by inventory ID. The ipcc_gas_ass
                // join supplies the emission unit and limits rows to entries listed for this
                // worksheet's name.
                query += "INNER JOIN inventory b ON (a.inventory_id = b.inventory_id)) ";
                query += "INNER JOIN ipcc_gas_ass c ON (a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id)) ";
                query += "INNER JOIN worksheet_4D2_1 s ON (a.sector_id = s.record_id)) ";
                query += "LEFT JOIN worksheet_4D2_2 t ON (a.treatment_type_id = t.record_id)) ";
                query += "WHERE ";
                query += "c.worksheet = '" + this.WorksheetName + "' AND ";
                query += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                query += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                query += "b.[year] = " + inventoryYear.ToString() + " AND ";
                query += "a.gas_id = " + gasId + " ";
                // Grouping by unit and notation key yields one row per combination, and each row
                // becomes its own Emission.
                query += "GROUP BY c.em_unit_id, a.e_nk";

                cmd.CommandText = query;

                CmdExecutor.executeReader(cmd, (rd) =>
                    {
                        // Each grouped row is turned into an Emission and added to the running
                        // total with the Emission + operator.
                        em += new Emission(gasId,rd);
                    });

                // When no rows match, em stays null and a zero emission in Gg is returned instead.
                return (em ?? new Emission(gasId, 0.0, "Gg"));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Provides a list of every activity for a given year and IPCC code
        /// </summary>
        /// <param name="inventoryYear">the inventory year</param>
        /// <param name="ipccCode">the desired IPCC code</param>
        /// <returns>the list of activities</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // This worksheet reports no activities, so the list is always empty.
            return new List<Activity>();
        }

        /// <summary>
        /// Fills the XML file with current worksheet data
        /// </summary>
        /// <param name="xmlRootElement">the xml root node</param>
        /// <param name="ipccCode">IPCC code for current worksheet and row</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement, xmlElement, xmlDataElement;
            var cmd = CmdFactory.getDbCommand();
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            // Exports the rows of the current inventory and country for the given IPCC code,
            // covering every gas.
            var query = "SELECT gas_id, sector_id, treatment_type_id, sludge_removed, recovered, documentation, a_nk, e_nk ";
            query += "FROM worksheet_4D2_3 WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;

            CmdExecutor.executeReader(cmd, (rd) =>
                {
                    // Each database row becomes a record element holding a worksheet4D23 element.
                    // The child elements must stay in the order that SaveXmlRecord reads them,
                    // because it moves forward only.
                    xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet4D23");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                    xmlDataElement.InnerText = rd["gas_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("industrySectorId");
                    // The sector and treatment IDs are written as they stand in this database. On
                    // reload, SaveXmlRecord translates them through the ID maps.
                    xmlDataElement.InnerText = rd["sector_id"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("treatmentTypeId");
                    // Null values are marked with a nil attribute in the XML Schema instance
                    // namespace instead of empty text, so SaveXmlRecord can tell them apart and
                    // write NULL.
                    if (rd["treatment_type_id"] != DBNull.Value)
                        xmlDataElement.InnerText = rd["treatment_type_id"].ToString();
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("sludgeRemoved");
                    if (rd["sludge_removed"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sludge_removed"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("recovered");
                    if (rd["recovered"] != DBNull.Value)
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["recovered"]);
                    else
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                    // The notation keys are always written as text, and a null key becomes an
                    // empty element with no nil attribute.
                    xmlDataElement.InnerText = rd["a_nk"].ToString();
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                    xmlDataElement.InnerText = rd["e_nk"].ToString();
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
        /// Saves a single XML row to database
        /// </summary>
        /// <param name="xmlRecord">the XML element containing the record data</param>
        /// <param name="ipccList">Valid ipcc codes from selected category</param>
        /// <param name="handleIpccCode">Adds items to list of user selected IPCC rows</param>
        /// <remarks>this method is called just once from IPCCInventory.loadXmlWorksheetData(),
        /// which takes care of initializing the XML file and of iterating through all worksheets</remarks>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            // Every ReadToFollowing call moves forward past earlier content. The fields must
            // therefore arrive in the same order that FillXmlWorksheetData writes them: ipccCode,
            // gasId, industrySectorId, treatmentTypeId, sludgeRemoved, recovered, adNotationKey,
            // emNotationKey, documentation.
            xmlRecord.ReadToFollowing("ipccCode");
            var ipccCode = xmlRecord.ReadString();
            // A record whose IPCC code is not in ipccList is skipped before anything else is read.
            // handleIpccCode is called only for records that are accepted.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);
            ipccCode = "'" + ipccCode + "'";
            xmlRecord.ReadToFollowing("gasId");
            // The value is parsed and then reprinted, so only numeric text reaches the query.
            // Non-numeric text throws FormatException.
            var gasId = int.Parse(xmlRecord.ReadString()).ToString();
            xmlRecord.ReadToFollowing("industrySectorId");
            // The file's sector ID is replaced by the mapped database ID. An ID missing from the
            // map throws KeyNotFoundException, and no row is inserted.
            var sectorId = IndustrySectorIdMapper[int.Parse(xmlRecord.ReadString())].ToString();
            xmlRecord.ReadToFollowing("treatmentTypeId");
            string treatmentTypeId;
            // The nil marker is looked up by the qualified name xsi:nil and becomes SQL NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                treatmentTypeId = "NULL";
            }
            else
            {
                var originalTreatmentTypeId = int.Parse(xmlRecord.ReadString());
                var remappedTreatmentTypeId = TreatmentTypeIdMapper[originalTreatmentTypeId];
                treatmentTypeId = remappedTreatmentTypeId.ToString();
            }
            xmlRecord.ReadToFollowing("sludgeRemoved");
            string sludgeRemoved;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                sludgeRemoved = "NULL";
            }
            else
            {
                // The value is parsed and printed with the invariant culture and the round-trip
                // "R" format. For example, "1500.25" is read as 1500.25 and written as 1500.25
                // under any locale.
                sludgeRemoved = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("recovered");
            string recovered;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                recovered = "NULL";
            }
            else
            {
                recovered = double.Parse(xmlRecord.ReadString(), CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
            }
            xmlRecord.ReadToFollowing("adNotationKey");
            // The notation keys are always inserted as quoted strings, with single quotes doubled,
            // and an empty element becomes ''.
            var adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
            xmlRecord.ReadToFollowing("emNotationKey");
            var emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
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
            // The new row is attached to the current inventory and country from ShrItems, not to
            // the ones the file was exported from.
            var query = "INSERT INTO worksheet_4D2_3 (inventory_id, country_code, ipcc_code, gas_id, ";
            query += "sector_id, treatment_type_id, sludge_removed, recovered, documentation, a_nk, e_nk) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
            query += "'" + ShrItems.Country.Code + "', " + ipccCode + ", " + gasId + ", ";
            query += sectorId + ", " + treatmentTypeId + ", " + sludgeRemoved + ", " + recovered + ", ";
            query += documentation + ", " + adNotationKey + ", " + emNotationKey + ")";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Clears the database tables of any rows related to current inventory and gas
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = "";

            // The ID maps are emptied together with the rows, so entries from an earlier load are
            // not reused.
            IndustrySectorIdMapper.Clear();
            TreatmentTypeIdMapper.Clear();

            // Removes every gas's rows for the given inventory, current country and IPCC code.
            query = "DELETE FROM worksheet_4D2_3 WHERE ";
            query += "inventory_id = " + inventoryId.ToString() + " AND ";
            query += "country_code = '" + ShrItems.Country.Code + "' AND ";
            query += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Adds in row emissions for gases regarding the range of ipccs passed
        /// </summary>
        /// <param name="row">A DataRow from a grid (ultragrid) of IPCC aggregation results</param>
        /// <param name="year">Given year for IPCC aggregation results</param>
        /// <param name="ipccAggList">Object containing the rows currently added in ipcc grid</param>
        /// <remarks> This methods considers that the data row have columns Ch4 with data type double</remarks>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds the emissions for gas ID 2, converted to Gg, to em_ch4. The cell must already
            // hold a double, because the cast fails on DBNull.
            row["em_ch4"] = (double)row["em_ch4"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 2).ToGg().Value;
        }

        /// <summary>
        /// Fills the Uncertainty Analysis Setup Data Table to be ready for edit
        /// </summary>
        /// <param name="uaDataTable">Data Table to be filled</param>
        /// <param name="yearBase">Base year</param>
        /// <param name="yearT">Target year</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            //do nothing
        }
        #endregion
        /// <summary>
        /// Add new industry sector
        /// </summary>
        /// <param name="sector_id">the industry sector record ID</param>
        public void AddIndustrySector(int sector_id)
        {
            var innerCmd = CmdFactory.getDbCommand();

            string query = string.Empty;

            // Creates one row for the new sector in the current inventory, country, IPCC category
            // and gas, with every measure NULL. a_nk and e_nk are not listed, so they take the
            // table's column defaults.
            query = "INSERT INTO worksheet_4D2_3 (inventory_id, country_code, ipcc_code, gas_id, sector_id, ";
            query += "treatment_type_id, sludge_removed, recovered, documentation) VALUES (";
            query += ShrItems.CurrentInventory.InventoryId + ", ";
            query += "'" + ShrItems.Country.Code + "', ";
            query += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            query += ShrItems.Gas.Id + ", ";
            query += sector_id + ", ";
            query += "NULL, NULL, NULL, NULL)";

            innerCmd.CommandText = query;

            CmdExecutor.executeNonQuery(innerCmd);
        }

        /// <summary>
        /// Delete industry sector
        /// </summary>
        /// <param name="sector_id">the industry sector record ID</param>
        public void DeleteIndustrySector(int sector_id)
        {
            var innerCmd = CmdFactory.getDbCommand();

            string query = string.Empty;

            // Only sector_id is used as the filter, so every row that points to that sector is
            // removed, whatever its inventory or gas.
            query = "DELETE FROM worksheet_4D2_3 WHERE sector_id = " + sector_id;

            innerCmd.CommandText = query;

            CmdExecutor.executeNonQuery(innerCmd);
        }

        /// <summary>
        /// Delete treatment type
        /// </summary>
        /// <param name="treatment_type_id">the treatment type record ID</param>
        public void DeleteTreatmentType(int treatment_type_id)
        {
            var innerCmd = CmdFactory.getDbCommand();

            string query = string.Empty;

            // The rows are kept and their treatment type is set to NULL. They then show a null ef
            // in the grid and are left out of ComputeEmissions totals.
            query = "UPDATE worksheet_4D2_3 SET treatment_type_id = NULL WHERE treatment_type_id = " + treatment_type_id;

            innerCmd.CommandText = query;

            CmdExecutor.executeNonQuery(innerCmd);
        }

        public IList<GasConsumed> GetCH4FlaredRecovered(short inventoryYear, string ipccCode)
        {
            var cmd = CmdFactory.getDbCommand();
            var query = string.Empty;
            var actList = new List<GasConsumed>();
            // Sums the recovered amounts for the year, country, code 4.D.2 and CH4, counting null
            // values as 0. As an aggregate without GROUP BY, the query returns exactly one row
            // even when nothing matches.
            query = string.Format(@"SELECT SUM (IIF(ISNULL(w.recovered), 0, w.recovered)) AS amount
                                    FROM (worksheet_4D2_3 w INNER JOIN inventory i ON w.inventory_id = i.inventory_id)
                                    WHERE i.year = {0} 
                                      AND w.country_code = '{2}' 
                                      AND w.ipcc_code = '{1}'
                                      AND w.gas_id = {3}", inventoryYear, "4.D.2", ShrItems.Country.Code,(short)Gas.CH4);
            cmd.CommandText = query;

            GasConsumed gasConsumed = null;

            CmdExecutor.executeReader(cmd, (data) =>
            {
                // Recovered amounts are in kg, so dividing by 1,000,000 gives Gg; for example,
                // 2,500,000 kg becomes 2.5 Gg. A null sum gives 0.
                gasConsumed = new GasConsumed((short)Gas.CH4, data["amount"] == DBNull.Value ? 0 : Convert.ToDouble(data["amount"]) / 1000000, "Gg");
                actList.Add(gasConsumed);
            });

            return actList;
        }

        #region Private Properties

        private string IndustrySectors
        {
            get
            {
                // Returns the localized caption text that is used for the sector row identifier.
                return this.getText(1069);
            }
        }

        private string TreatmentType
        {
            get
            {
                // Returns the localized caption text that is used for the treatment type row
                // identifier.
                return this.getText(1066);
            }
        }

        private string SludgeRemoved
        {
            get
            {
                // Adds the symbol Si and the unit kg COD/yr to the localized caption of the sludge
                // removed parameter.
                return string.Format("{0} (Si) (kg COD/yr)", this.getText(1081)); //Sludge Removed
            }
        }

        private string Recovered
        {
            get
            {
                // Adds the symbol Ri and the unit kg CH4/yr to the localized caption of the
                // recovered parameter. This unit is the reason GetCH4FlaredRecovered divides by
                // 1,000,000.
                return string.Format("{0} (Ri) (kg CH4/yr)", this.getText(1083)); //Recovered
            }
        }
        #endregion
    }
}
