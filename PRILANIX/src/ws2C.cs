/*
 * Keeps the rows of the IPCC 2.C worksheet in the worksheet_2C table, where each row is one
 * activity with a produced amount, an emission factor, notation keys and documentation.
 * InitializeIpccDataTable builds the columns and timeseries parameters, and FillWorksheetData then
 * loads the rows for the inventory, IPCC code and gas currently held in ShrItems. AddRow,
 * ModifyRow and DeleteRow write single rows back, and each then calls handleCommonActivities,
 * which for 2.C.2 mirrors produced and a_nk onto a paired row of the other gas. The remaining
 * methods copy data between inventories, seed uncertainty defaults, export and re-import rows as
 * XML in one fixed element order, and sum produced × ef_value into emission totals.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Some statements name the table through WorksheetName and others name worksheet_2C directly,
    /// so both refer to the same table only when the worksheet name passed to the constructor is
    /// worksheet_2C.
    /// </summary>
    internal class ws2C : AWorksheet
    {
        /// <summary>
        /// Pairs activity names of gas id 1 and gas id 2 by list position, so the name at index i
        /// under one key goes with index i under the other. Example: a gas 1 row named
        /// "Ferrosillicon 75% Si" sits at index 2, so its partner is the gas 2 row named "FeSi 75".
        /// Matching is an exact string comparison, so a name typed with different spacing or case
        /// has no partner. Both lists hold four names, which keeps index lookups across keys in
        /// range.
        /// </summary>
        private Dictionary<Int16, List<string>> commonActivitiesMap;
        /// <summary>
        /// Supplies translated texts by numeric id for the column captions built in ActivityType,
        /// Produced and EmissionFactor.
        /// </summary>
        private ITranslator Translator { get; set; }

        public ws2C(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
            // The reference is taken once here, so a later reassignment of Program.Translator does
            // not reach this instance.
            Translator = Program.Translator;
            commonActivitiesMap = new Dictionary<short, List<string>>();
            commonActivitiesMap.Add(1, new List<string> { "Silicon metal", "Ferrosillicon 90% Si", "Ferrosillicon 75% Si", "Ferrosilicon 65 % Si" });
            commonActivitiesMap.Add(2, new List<string> { "Si-metal", "FeSi 90", "FeSi 75", "FeSi 65" });
        }

        #region Protected methods

        /// <summary>
        /// Initializes the inventory worksheet data.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        /// <remarks>
        /// For now I can think of two situations where this method is used:
        /// 1) Filling relationship table that connects inventory with its worksheets data, 
        /// when new inventory is created; 
        /// 2) When art.3.3 and art.3.4 inventory item is saved, it fills in its basic and/or 
        /// details worksheets
        /// 
        /// If there are some inventory records that need to be filled helper data this is the right place
        /// </remarks>
        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // there is no worksheet specific data
        }

        /// <summary>
        /// Initializes the inventory uncertainty activity data.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // One command object serves all six inserts, and only CommandText changes between
            // executions.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string sqlCommand = string.Empty;

            // Seeds one row for each sub-code 2.C.1 to 2.C.6 in the new inventory, with symmetric
            // default bounds: ±10 for 2.C.1, 2.C.5 and 2.C.6, ±5 for 2.C.2 and 2.C.4, and ±2 for
            // 2.C.3. The worksheet column gets WorksheetName, and that is the filter
            // CopyInventoryUncertaintyActivityData later uses to find these rows again.
            sqlCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCommand += inventory.InventoryId + ", '2.C.1', '" + WorksheetName + "', -10, 10)";
            dbCommand.CommandText = sqlCommand;
            CmdExecutor.executeNonQuery(dbCommand);

            sqlCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCommand += inventory.InventoryId + ", '2.C.2', '" + WorksheetName + "', -5, 5)";
            dbCommand.CommandText = sqlCommand;
            CmdExecutor.executeNonQuery(dbCommand);

            sqlCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCommand += inventory.InventoryId + ", '2.C.3', '" + WorksheetName + "', -2, 2)";
            dbCommand.CommandText = sqlCommand;
            CmdExecutor.executeNonQuery(dbCommand);

            sqlCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCommand += inventory.InventoryId + ", '2.C.4', '" + WorksheetName + "', -5, 5)";
            dbCommand.CommandText = sqlCommand;
            CmdExecutor.executeNonQuery(dbCommand);

            sqlCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCommand += inventory.InventoryId + ", '2.C.5', '" + WorksheetName + "', -10, 10)";
            dbCommand.CommandText = sqlCommand;
            CmdExecutor.executeNonQuery(dbCommand);

            sqlCommand = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
            sqlCommand += inventory.InventoryId + ", '2.C.6', '" + WorksheetName + "', -10, 10)";
            dbCommand.CommandText = sqlCommand;
            CmdExecutor.executeNonQuery(dbCommand);
        }

        /// <summary>
        /// Initializes the inventory uncertainty EF data.
        /// </summary>
        /// <param name="inventory">The inventory.</param>
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // there's not UA data is transferred from previous inventory
        }

        /// <summary>
        /// Copies the inventory worksheet general activity and emission data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        /// <remarks>
        /// For now I can think of two situations where this method is used:
        /// 1) Filling relationship table that connects inventory with its worksheets data, 
        /// when new inventory is created; 
        /// 2) When art.3.3 and art.3.4 inventory item is saved, it fills in its basic and/or 
        /// details worksheets
        /// 
        /// If there are some inventory records that need to be filled helper data this is the right place.
        /// 
        /// </remarks>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Copies every worksheet_2C row of the source inventory, across all codes and gases,
            // into the target by putting the target id in the SELECT list. record_id is not in the
            // column list, so the copies do not carry the source record ids.
            DbCommand c = CmdFactory.getDbCommand();
            string s = string.Empty;

            s = "INSERT INTO worksheet_2C (inventory_id, ipcc_code, gas_id, activity_type, produced, ";
            s += "ef_value, a_nk, e_nk, documentation) ";
            s += "SELECT " + targetInventory.InventoryId + ",ipcc_code, gas_id, activity_type, ";
            s += "produced, ef_value, a_nk, e_nk, documentation ";
            s += "FROM worksheet_2C WHERE ";
            s += "inventory_id = " + sourceInventory.InventoryId;

            c.CommandText = s;

            CmdExecutor.executeNonQuery(c);
        }

        /// <summary>
        /// Copies the inventory uncertainty activity data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand c = CmdFactory.getDbCommand();
            string s = string.Empty;

            // Copies the stored bounds instead of reseeding defaults, so bounds edited in the
            // source inventory carry over to the target.
            s = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
            s += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, ";
            s += "ad_u_lower, ad_u_upper ";
            s += "FROM uncertainty_ad WHERE ";
            // The source inventory id is spliced in as a number, and the code and worksheet
            // conditions that follow narrow the copy further.
            s += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            // Only this worksheet's 2.C rows: the other 2.C worksheets copy their own.
            s += "ipcc_code LIKE '2.C%' AND worksheet = '" + WorksheetName + "'";

            c.CommandText = s;

            CmdExecutor.executeNonQuery(c);
        }

        /// <summary>
        /// Copies the inventory uncertainty EF data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand c = CmdFactory.getDbCommand();
            string s = string.Empty;

            // Same filter as the activity-data copy. InitializeInventoryUncertaintyEFData seeds
            // nothing, so only EF uncertainty rows that already exist in the source are carried
            // over.
            s = "INSERT INTO uncertainty_ef (inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
            s += "SELECT " + targetInventory.InventoryId + ", ipcc_code, worksheet, gas_id, ";
            s += "ef_u_lower, ef_u_upper ";
            s += "FROM uncertainty_ef WHERE ";
            s += "inventory_id = " + sourceInventory.InventoryId + " AND ";
            s += "ipcc_code LIKE '2.C%' AND worksheet = '" + WorksheetName + "'";

            c.CommandText = s;

            CmdExecutor.executeNonQuery(c);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the activity type.
        /// </summary>
        /// <value>The activity type.</value>
        private string ActivityType
        {
            get
            {
                // Chooses translated texts by the IPCC code current in ShrItems. For 2.C.1 and
                // 2.C.4 two texts are joined with a slash, and any other code gives an empty
                // caption.
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    case "2.C.1":
                        return string.Format("{0}/{1}", Translator.getTextByID(251), Translator.getTextByID(317));
                    case "2.C.2":
                        return string.Format("{0}", Translator.getTextByID(318));
                    case "2.C.3":
                        return string.Format("{0}", Translator.getTextByID(319));
                    case "2.C.4":
                        return string.Format("{0}/{1}", Translator.getTextByID(320), Translator.getTextByID(321));
                    case "2.C.5":
                        return string.Format("{0}", Translator.getTextByID(322));
                    case "2.C.6":
                        return string.Format("{0}", Translator.getTextByID(273));
                }
                return "";
            }
        }

        /// <summary>
        /// Gets the produced.
        /// </summary>
        /// <value>The produced.</value>
        private string Produced
        {
            get
            {
                // Selects texts by code in the same way as ActivityType, and text 158 is appended
                // in parentheses for every code. For 2.C.4 the format places argument 2 before
                // argument 1, so with A = text 326, B = text 158 and C = text 327 the result reads
                // "A/C (B)".
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    case "2.C.1":
                        return string.Format("{0} ({1})", Translator.getTextByID(252), Translator.getTextByID(158));
                    case "2.C.2":
                        return string.Format("{0} ({1})", Translator.getTextByID(324), Translator.getTextByID(158));
                    case "2.C.3":
                        return string.Format("{0} ({1})", Translator.getTextByID(325), Translator.getTextByID(158));
                    case "2.C.4":
                        return string.Format("{0}/{2} ({1})", Translator.getTextByID(326), Translator.getTextByID(158), Translator.getTextByID(327));
                    case "2.C.5":
                        return string.Format("{0} ({1})", Translator.getTextByID(328), Translator.getTextByID(158));
                    case "2.C.6":
                        return string.Format("{0} ({1})", Translator.getTextByID(329), Translator.getTextByID(158));
                }
                return "";
            }
        }

        /// <summary>
        /// Caption for the EF column, chosen by the current IPCC code like the two properties
        /// above. The gas names and the tonne/kg units are literal English inside the format
        /// strings and do not come from the translator. 2.C.4 divides by text 158 while the other
        /// codes use text 253, 2.C.5 and 2.C.6 pass "tonne CO2" in as a format argument, and
        /// unlisted codes give an empty string.
        /// </summary>
        private string EmissionFactor
        {
            get
            {
                switch (ShrItems.IpccCategory.IpccCode)
                {
                    case "2.C.1":
                        return string.Format("{0} (tonne CO2 or kg CH4/{1})", Translator.getTextByID(252), Translator.getTextByID(253));
                    case "2.C.2":
                        return string.Format("{0} (tonne CO2 or kg CH4/{1})", Translator.getTextByID(220), Translator.getTextByID(253));
                    case "2.C.3":
                        return string.Format("{0} (tonne CO2 or kg CF4 or C2F6/{1})", Translator.getTextByID(220), Translator.getTextByID(253));
                    case "2.C.4":
                        return string.Format("{0} (tonne CO2 or kg SF6/{1})", Translator.getTextByID(220), Translator.getTextByID(158));
                    case "2.C.5":
                        return string.Format("{0} ({1}/{2})", Translator.getTextByID(220), "tonne CO2", Translator.getTextByID(253));
                    case "2.C.6":
                        return string.Format("{0} ({1}/{2})", Translator.getTextByID(220), "tonne CO2", Translator.getTextByID(253));
                }
                return "";
            }
        }


        #endregion

        #region Public methods

        /// <summary>
        /// This method initializes worksheet tab in mainForm.
        /// </summary>
        /// <param name="IpccDataTable">Reference to the IpccDataTable that will bind form with worksheet data</param>
        /// <returns>Throws exception</returns>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Both rows and columns are cleared, so calling this again after the code or gas
            // changes rebuilds the table from scratch.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn iDC = null;

            // The row identifier and parameters are rebuilt here because their captions come from
            // ActivityType, Produced and EmissionFactor, which read the IPCC code current at this
            // call. A later change of code does not update the captions until this method runs
            // again.
            this.RowIdentifier = new TimeseriesRowIdentifier("worksheet_2C");
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<Gas, short>("worksheet_2C", "gas_id", "Gas", "gas_id"));
            this.RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>("worksheet_2C", "activity_type", ActivityType, "activity_type", false));

            // Each parameter names the notation-key column that goes with it, a_nk for produced
            // and e_nk for the EF. The add order makes produced index 0 and the EF index 1.
            this.Parameters.Clear();
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2C", "produced", Produced, ParameterType.ActivityData, "a_nk"));
            this.Parameters.Add(new TimeseriesParameter<double?, int>("worksheet_2C", "ef_value", EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
            // Links the parameters by index, making produced the parent of the EF parameter.
            // Adding another parameter before these two would shift the indexes and link the wrong
            // pair.
            this.Parameters[1].ParentParameter = this.Parameters[0];

            // record_id allows null because a new row has no id until AddRow reads it back after
            // the insert.
            iDC = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            iDC.AllowDBNull = true;
            ipccDataTable.Columns.Add(iDC);

            iDC = new DataColumn("activity_type", System.Type.GetType("System.String"));
            iDC.AllowDBNull = false;
            ipccDataTable.Columns.Add(iDC);

            // produced and emission_factor allow null, so a row can hold only one of the two
            // numbers. The table column is named emission_factor while the database column is
            // ef_value, and FillWorksheetData, AddRow and ModifyRow translate between the two
            // names.
            iDC = new DataColumn("produced", System.Type.GetType("System.Double"));
            iDC.AllowDBNull = true;
            ipccDataTable.Columns.Add(iDC);

            iDC = new DataColumn("emission_factor", System.Type.GetType("System.Double"));
            iDC.AllowDBNull = true;
            ipccDataTable.Columns.Add(iDC);

            iDC = new DataColumn("documentation", System.Type.GetType("System.String"));
            iDC.AllowDBNull = true;
            ipccDataTable.Columns.Add(iDC);

            // Notation keys are non-null with an empty default, so a new row always holds a string
            // here. This lets AddRow and ModifyRow call ToString on them without a DBNull check.
            iDC = new DataColumn("a_nk", System.Type.GetType("System.String"));
            iDC.AllowDBNull = false;
            iDC.DefaultValue = "";
            ipccDataTable.Columns.Add(iDC);

            iDC = new DataColumn("e_nk", System.Type.GetType("System.String"));
            iDC.AllowDBNull = false;
            iDC.DefaultValue = "";
            ipccDataTable.Columns.Add(iDC);
        }

        /// <summary>
        /// This method is called by InitializeIpccDataTable() and it initializes IpccDataTable data content.
        /// </summary>
        /// <param name="IpccDataTable">Reference to the IpccDataTable that will bind form with worksheet data</param>
        /// <returns>Throws exception</returns>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand c;
            string s;

            c = CmdFactory.getDbCommand();
            s = "";

            // Rows are cleared but columns are kept, so InitializeIpccDataTable must already have
            // built every column named in the delegate below.
            ipccDataTable.Clear();
            try
            {
                s = "SELECT record_id, activity_type, produced, ef_value, a_nk, e_nk, documentation ";
                s += "FROM worksheet_2C WHERE ";
                // Filters on the current inventory, IPCC code and gas from ShrItems, so the table
                // holds one gas of one sub-code at a time.
                s += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                s += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
                s += "gas_id = " + ShrItems.Gas.Id;

                c.CommandText = s;
                // The delegate runs once for each returned record, copying ef_value into the
                // emission_factor column and the other fields under their own names.
                CmdExecutor.executeReader(c, delegate(System.Data.IDataRecord rd)
                {
                    DataRow iRow = ipccDataTable.NewRow();
                    iRow["record_id"] = rd["record_id"];
                    iRow["activity_type"] = rd["activity_type"];
                    iRow["produced"] = rd["produced"];
                    iRow["emission_factor"] = rd["ef_value"];
                    iRow["a_nk"] = rd["a_nk"];
                    iRow["e_nk"] = rd["e_nk"];
                    iRow["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(iRow);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This method adds new row into worksheet's table.
        /// </summary>
        /// <param name="row">Reference to the new row that will be added into the table</param>
        /// <returns>Throws exception</returns>
        protected override void AddRow(DataRow row)
        {
            string s = "";
            DbCommand c = CmdFactory.getDbCommand();

            // Builds one INSERT for the current inventory, code and gas from ShrItems. Single
            // quotes in activity_type and documentation are replaced by a backtick, but in the
            // notation keys they are doubled, so stored notation keys keep the quote character and
            // the two text fields do not.
            s = "INSERT INTO worksheet_2C (inventory_id, ipcc_code, gas_id, activity_type, ";
            s += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            s += ShrItems.CurrentInventory.InventoryId + ", ";
            s += "'" + ShrItems.IpccCategory.IpccCode + "', ";
            s += ShrItems.Gas.Id + ", ";
            s += "'" + row["activity_type"].ToString().Replace("'", "`") + "', ";

            // A non-null number is rendered through Utilities.ToCultureInvariantString, and DBNull
            // becomes the literal NULL, so an empty cell is stored as NULL rather than zero.
            if (row["produced"] == DBNull.Value)
            {
                s += "NULL, ";
            }
            else
            {
                s += Utilities.ToCultureInvariantString(row["produced"]) + ", ";
            }

            if (row["emission_factor"] == DBNull.Value)
            {
                s += "NULL, ";
            }
            else
            {
                s += Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
            }

            s += "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            s += "'" + row["e_nk"].ToString().Replace("'", "''") + "', ";

            if (row["documentation"] == DBNull.Value)
            {
                s += "NULL)";
            }
            else
            {
                s += "'" + row["documentation"].ToString().Replace("'", "`") + "')";
            }

            c.CommandText = s;
            CmdExecutor.executeNonQuery(c);

            // The new row's id is read back as the largest record_id in the table and written into
            // the DataRow, so later ModifyRow and DeleteRow calls can address the row. The (int)
            // unboxing requires the provider to return an Int32.
            s = "SELECT MAX(record_id) FROM " + WorksheetName;
            c.CommandText = s;

            row["record_id"] = (int)CmdExecutor.executeScalar(c);

            // Runs after the insert and mirrors the new row's produced value and a_nk onto the
            // partner row of the other gas when the code is 2.C.2.
            handleCommonActivities(row);
        }

        /// <summary>
        /// For a 2.C.2 row whose activity name is in commonActivitiesMap, keeps the partner row of
        /// the other gas in step: it deletes the partner when this row is deleted, inserts one when
        /// none exists yet, and otherwise updates it. Only produced and a_nk are mirrored. Other
        /// codes return without touching the database.
        /// </summary>
        private void handleCommonActivities(DataRow row)
        {
            string s = string.Empty;
            DbCommand c = CmdFactory.getDbCommand();

            // special case for 2.C.2:
            // PFC and SF6 takes the same activity data, so if user modifies one of these
            // gases the other should be updated too
            if (ShrItems.IpccCategory.IpccCode == "2.C.2")
            {
                // A deleted DataRow throws when its current values are read, so in that case the
                // name comes from the Original version. Quotes become backticks here, as AddRow
                // and ModifyRow store them, so the name compared below matches the stored text.
                string activity = row.RowState == DataRowState.Deleted ? row["activity_type", DataRowVersion.Original].ToString().Replace("'", "`") : row["activity_type"].ToString().Replace("'", "`");
                // The partner gas is the other key: 1 maps to 2 and anything else maps to 1. The
                // map lookup that follows uses the current gas id directly, so a gas id other than
                // 1 or 2 is not a key and the indexer throws KeyNotFoundException.
                Int16 gasId = ShrItems.Gas.Id == 1 ? (short)2 : (short)1;
                if (commonActivitiesMap[ShrItems.Gas.Id].Contains(activity))
                {
                    // Example: a gas 2 row named "FeSi 90" has index 1, so the partner looked up
                    // is the gas 1 row named "Ferrosillicon 90% Si".
                    int i = commonActivitiesMap[ShrItems.Gas.Id].IndexOf(activity);
                    int commonRecordId = getCommonActivityRecordId("2.C.2", gasId, commonActivitiesMap[gasId][i]);
                    // The deleted case is tested before the others because reading produced or
                    // a_nk of a deleted row would throw. When no partner was found, commonRecordId
                    // is -1 and the DELETE is issued with that value.
                    if (row.RowState == DataRowState.Deleted)
                    {
                        s = "DELETE FROM worksheet_2C WHERE record_id = " + commonRecordId;
                        c.CommandText = s;
                    }
                    else if (commonRecordId == -1)
                    {
                        // No partner exists yet, so one is inserted for the other gas under the
                        // mapped name, copying produced and a_nk. ef_value and documentation start
                        // as NULL and e_nk as an empty string.
                        s = "INSERT INTO worksheet_2C (inventory_id, ipcc_code, gas_id, activity_type, ";
                        s += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
                        s += ShrItems.CurrentInventory.InventoryId + ", ";
                        s += "'" + ShrItems.IpccCategory.IpccCode + "', ";
                        s += gasId + ", '" + commonActivitiesMap[gasId][i] + "', ";

                        if (row["produced"] == DBNull.Value)
                        {
                            s += "NULL, ";
                        }
                        else
                        {
                            s += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
                        }

                        s += "NULL, '" + row["a_nk"].ToString().Replace("'", "''") + "', '', NULL)";
                    }
                    else
                    {
                        // A partner exists, so only its produced and a_nk are overwritten, and an
                        // EF, e_nk or documentation entered on the partner row is kept.
                        s = "UPDATE worksheet_2C SET ";

                        if (row["produced"] == DBNull.Value)
                        {
                            s += "produced = NULL, ";
                        }
                        else
                        {
                            s += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
                        }

                        s += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "' ";

                        s += "WHERE record_id = " + commonRecordId;
                    }
                    c.CommandText = s;
                    CmdExecutor.executeNonQuery(c);
                }
            }
        }

        /// <summary>
        /// Returns the record_id of the row that matches inventory, code, gas and the exact
        /// activity name, or -1 when the scalar result is null or DBNull.
        /// </summary>
        private int getCommonActivityRecordId(string ipccCode, Int16 gasId, string activity)
        {
            int recordId = -1;
            DbCommand c = CmdFactory.getDbCommand();
            string s = "SELECT record_id FROM " + WorksheetName + " WHERE ";
            s += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            s += "ipcc_code = '" + ipccCode + "' AND ";
            s += "gas_id = " + gasId + " AND ";
            s += "activity_type = '" + activity + "'";
            c.CommandText = s;
            object res = CmdExecutor.executeScalar(c);
            if (res != null && res != DBNull.Value)
            {
                // Unboxing to int requires the provider to return record_id as an Int32.
                recordId = (int)res;
            }
            return recordId;
        }

        /// <summary>
        /// This method modifies one row's data in the worksheet's table.
        /// </summary>
        /// <param name="row">Reference to the row that will be modified</param>
        /// <returns>Throws exception</returns>
        protected override void ModifyRow(DataRow row)
        {
            string s = "";
            DbCommand c = CmdFactory.getDbCommand();

            // Rewrites every stored field of the row by its record_id, including gas_id taken from
            // the current ShrItems gas. Quoting and NULL handling follow the same rules as AddRow.
            s = "UPDATE worksheet_2C SET ";
            s += "gas_id = " + ShrItems.Gas.Id + ", ";
            s += "activity_type = '" + row["activity_type"].ToString().Replace("'", "`") + "', ";

            if (row["produced"] == DBNull.Value)
            {
                s += "produced = NULL, ";
            }
            else
            {
                s += "produced = " + Utilities.ToCultureInvariantString(row["produced"]) + ", ";
            }

            if (row["emission_factor"] == DBNull.Value)
            {
                s += "ef_value = NULL, ";
            }
            else
            {
                s += "ef_value = " + Utilities.ToCultureInvariantString(row["emission_factor"]) + ", ";
            }

            s += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
            s += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "', ";

            if (row["documentation"] == DBNull.Value)
            {
                s += "documentation = NULL ";
            }
            else
            {
                s += "documentation = '" + row["documentation"].ToString().Replace("'", "`") + "' ";
            }

            // record_id must already be set, which AddRow does after its insert. A DBNull id turns
            // into an empty string, leaving nothing after the equals sign, and the statement
            // fails.
            s += "WHERE record_id = " + row["record_id"].ToString();

            c.CommandText = s;
            CmdExecutor.executeNonQuery(c);

            // The partner is found by the row's current activity name. After a rename to an
            // unmapped name no partner is touched, and after a rename from one mapped name to
            // another, the partner of the new name is updated or created.
            handleCommonActivities(row);
        }

        /// <summary>
        /// This method deletes one row in the worksheet's table.
        /// </summary>
        /// <param name="row">Reference to the row that will be deleted</param>
        /// <returns>Throws exception</returns>
        protected override void DeleteRow(DataRow row)
        {
            string s = "";
            DbCommand c = CmdFactory.getDbCommand();
            // The id is read from the Original version because a row already marked Deleted throws
            // when its current values are read.
            s = "DELETE FROM " + WorksheetName + " WHERE ";
            s += "record_id = " + row["record_id", DataRowVersion.Original].ToString();

            c.CommandText = s;
            CmdExecutor.executeNonQuery(c);

            // handleCommonActivities sees the Deleted state and deletes the 2.C.2 partner too, so
            // removing one gas's row removes the paired row of the other gas.
            handleCommonActivities(row);
        }

        /// <summary>
        /// This method initializes worksheet's EF table (tab) in the mainForm
        /// This tab shows EF values that are available to user to choose while editing worksheet tab
        /// </summary>
        /// <param name="efTable">Reference to the IpccEfTable that will bind form with worksheet EF data</param>
        /// <returns></returns>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // clears table's data and columns to create new ones
            efTable.Clear();
            // Every column is read-only, so the EF tab shows the default factors for choosing
            // without letting them be edited in this table.
            efTable.Columns.Clear();

            DataColumn iDC = null;

            iDC = new DataColumn("ef_type", System.Type.GetType("System.String"));
            iDC.Caption = "Type";
            iDC.ReadOnly = true;
            efTable.Columns.Add(iDC);

            iDC = new DataColumn("ef_desc", System.Type.GetType("System.String"));
            iDC.Caption = "Description";
            iDC.ReadOnly = true;
            efTable.Columns.Add(iDC);

            iDC = new DataColumn("ef_value", System.Type.GetType("System.Double"));
            iDC.Caption = "Emission Factor";
            iDC.ReadOnly = true;
            efTable.Columns.Add(iDC);

            iDC = new DataColumn("ef_unit", System.Type.GetType("System.String"));
            iDC.Caption = "Unit";
            iDC.ReadOnly = true;
            efTable.Columns.Add(iDC);

            iDC = new DataColumn("remark", System.Type.GetType("System.String"));
            iDC.Caption = "Remark";
            iDC.ReadOnly = true;
            efTable.Columns.Add(iDC);
        }

        /// <summary>
        /// This method is called by InitializeEFTable() method and it fills the worksheet's EF table with data
        /// </summary>
        /// <param name="efTable">Reference to the IpccEfTable that will bind form with worksheet EF data</param>
        /// <returns></returns>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            DbCommand c;
            string s;

            c = CmdFactory.getDbCommand();
            try
            {
                efTable.Clear();

                // Default factors come from default_ef_2C joined to unit for the unit name. They
                // are filtered by the code and gas in param rather than ShrItems and ordered by
                // ef_id.
                s = "SELECT a.ef_type, a.ef_desc, a.ef_value, b.name as unit_name, a.remark ";
                s += "FROM default_ef_2C a, unit b WHERE ";
                s += "b.unit_id = a.ef_unit_id AND ";
                s += "a.ipcc_code = '" + param.IpccCode + "' AND ";
                s += "a.gas_id = " + param.GasId + " ";
                s += "ORDER BY a.ef_id";

                c.CommandText = s;
                CmdExecutor.executeReader(c, delegate(System.Data.IDataRecord rd)
                {
                    DataRow iRow = efTable.NewRow();
                    iRow["ef_type"] = rd["ef_type"];
                    iRow["ef_desc"] = rd["ef_desc"];
                    iRow["ef_value"] = rd["ef_value"];
                    iRow["ef_unit"] = rd["unit_name"];
                    iRow["remark"] = rd["remark"];
                    efTable.Rows.Add(iRow);
                });
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// This method computes and calculates the total amount of sum for choosen worksheet
        /// </summary>
        /// <param name="inventoryYear">Year for which is emission computed</param>
        /// <param name="ipccCodeList">List that contains all ipcc categories that need to be included in this worksheet's calculation</param>
        /// <param name="gasId">Id for gas type that is needed to be included while calculating worksheet's emission</param>
        /// <returns>Total worksheet's emissions</returns>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            DbCommand c;
            string s;

            short gasIdParam = gasId;

            c = CmdFactory.getDbCommand();
            s = "";
            try
            {
                Emission em = null;

                // Multiplies produced by ef_value for each row and sums per emission unit and
                // emission notation key, so rows with different e_nk values form separate groups.
                // A row where either factor is NULL gives a NULL product, which SUM ignores. Rows
                // are selected by inventory year through the join, not by inventory id, and only
                // for the codes in ipccCodeList and the given gas.
                s = "SELECT SUM(a.produced * a.ef_value) as emissions, c.em_unit_id, a.e_nk AS e_nk ";
                s += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
                s += " INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) WHERE ";
                s += "c.worksheet = '" + WorksheetName + "' AND ";
                s += "b.[year] = " + inventoryYear + " AND ";
                s += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
                s += "a.gas_id = " + gasIdParam + " ";
                s += "GROUP BY c.em_unit_id, a.e_nk";

                c.CommandText = s;

                // Each group becomes an Emission, which is accumulated through Emission's +
                // operator onto em, which starts as null.
                CmdExecutor.executeReader(c, delegate(System.Data.IDataRecord rd)
                {
                    em += new Emission(gasIdParam, rd);
                });

                // When the query returns no group, em stays null and a zero emission in "Gg" is
                // returned in its place.
                return (em == null ? new Emission(gasIdParam, 0, "Gg") : em);
            }
            catch (Exception e)
            {
                throw e;
            }
        }



        /// <summary>
        /// This method gets the list of activities.
        /// </summary>
        /// <param name="inventoryYear">The inventory year.</param>
        /// <param name="ipccCode">The IPCC code.</param>
        /// <returns>List of activities</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            DbCommand c = CmdFactory.getDbCommand();
            List<Activity> actList = new List<Activity>();

            // Returns each stored row for the given year and code as an Activity, with
            // activity_type as the description, produced as the amount and the unit from
            // ipcc_worksheet_ass. Rows of every gas are included, so both rows of a 2.C.2 pair
            // appear.
            string s = "SELECT ws.activity_type AS description, ws.produced AS activity, ";
            s += "ipccws.activity_unit_id, ws.a_nk ";
            s += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
            s += "WHERE ";
            s += "ws.inventory_id = i.inventory_id AND ";
            s += "i.year = " + inventoryYear + " AND ";
            s += "ipccws.worksheet = '" + WorksheetName + "' AND ";
            s += "ipccws.ipcc_code = ws.ipcc_code AND ";
            s += "ws.ipcc_code = '" + ipccCode + "'";

            c.CommandText = s;
            CmdExecutor.executeReader(c,
                delegate(IDataRecord data)
                {
                    actList.Add(new Activity(data));
                });

            return actList;
        }

        #endregion

        #region Seven Methods (MethodEE related private methods)

        /// <summary>
        /// Fills the XML worksheet data.
        /// </summary>
        /// <param name="xmlRootElement">The XML root element.</param>
        /// <param name="ipccCode">The ipcc code.</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand c = CmdFactory.getDbCommand();
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            // A null number or null documentation is written as an element carrying the nil
            // attribute in this namespace, which SaveXmlRecord checks to restore NULL.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            // Exports every gas of one code for the current inventory. record_id is not exported,
            // and SaveXmlRecord inserts new rows on import.
            string s = "SELECT gas_id, activity_type, produced, ef_value, a_nk, e_nk, documentation ";
            s += "FROM worksheet_2C WHERE ";
            s += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            s += "ipcc_code = '" + ipccCode + "'";

            c.CommandText = s;
            CmdExecutor.executeReader(c, delegate(IDataRecord rd)
            {
                // Each record becomes record/worksheet2C with children in this fixed order:
                // ipccCode, gasId, activityType, produced, emissionFactor, adNotationKey,
                // emNotationKey and documentation. SaveXmlRecord reads them forward-only with
                // ReadToFollowing in the same order, so reordering here would make the import skip
                // past elements.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet2C");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
                xmlDataElement.InnerText = rd["gas_id"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activityType");
                xmlDataElement.InnerText = rd["activity_type"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
                if (rd["produced"] != DBNull.Value)
                {
                    // Numbers are written with the invariant culture, which matches
                    // ToNumberQueryValue parsing them back with the invariant culture on import.
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
                if (rd["ef_value"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
                xmlDataElement.InnerText = rd["a_nk"].ToString();
                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
                xmlDataElement.InnerText = rd["e_nk"].ToString();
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
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Saves the XML record.
        /// </summary>
        /// <param name="xmlRecord">The XML record.</param>
        /// <param name="ipccList">The ipcc list.</param>
        /// <param name="handleIpccCode">The handle ipcc code.</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand c = CmdFactory.getDbCommand();
            string s;


            // The reader must be positioned before this record's ipccCode. Each ReadToFollowing
            // only moves forward, so the elements are read in export order.
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();
            // Records for codes outside ipccList are skipped before any database work.
            // handleIpccCode is called before the tier check below, so it also runs for a record
            // that the check then drops.
            if (!ipccList.Contains(ipccCode))
            {
                return;
            }
            handleIpccCode(ipccCode);
            // From here on ipccCode holds the quoted SQL literal, which is why the 2.C.3 test
            // compares it with "'2.C.3'" including the quotes.
            ipccCode = "'" + ipccCode + "'";

            xmlRecord.ReadToFollowing("gasId");
            string gasId = xmlRecord.ReadString();

            // if IPCC Code is 2.C.3 and gas id is 61 (CF4) or 62 (C2F6) then tier 2 is not allowed
            // because it has the same activities for both gases, so if both gases exist the CRT cannot be imported.
            if (ipccCode == "'2.C.3'")
            {
                // gasId is compared as raw text. With tier 2 current for 2.C.3, records of gases
                // 61 and 62 are not inserted, matching OnBeforeTierChanged, which deletes those
                // rows when the tier is switched to 2.
                if (gasId == "61" || gasId == "62")
                {
                    IpccCategory category = Managers.MngIpccCategory.GetItem("2.C.3");
                    if (category.CurrentTier.Id == 2)
                    {
                        return;
                    }
                }
            }


            xmlRecord.ReadToFollowing("activityType");
            // Text values are quoted with their single quotes doubled. Unlike AddRow, no backtick
            // replacement is done, so imported names keep their quote characters.
            string activityType = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("produced");
            string produced;
            // The nil flag is looked up by the prefixed name xsi:nil, so it is recognized only
            // when the file uses the xsi prefix for that namespace.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                produced = "NULL";
            }
            else
            {
                produced = ToNumberQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("emissionFactor");
            string emissionFactor;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                emissionFactor = "NULL";
            }
            else
            {
                emissionFactor = ToNumberQueryValue(xmlRecord.ReadString());
            }

            xmlRecord.ReadToFollowing("adNotationKey");
            string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            xmlRecord.ReadToFollowing("emNotationKey");
            string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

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

            s = "INSERT INTO worksheet_2C (inventory_id, ipcc_code, gas_id, activity_type, ";
            s += "produced, ef_value, a_nk, e_nk, documentation) VALUES (";
            s += ShrItems.CurrentInventory.InventoryId + ", ";
            // short.Parse throws on a non-numeric gasId before the statement runs, so no row is
            // inserted for that record.
            s += ipccCode + ", " + short.Parse(gasId, CultureInfo.InvariantCulture) + ", " + activityType + ", ";
            s += produced + ", " + emissionFactor + ", " + adNotationKey + ", ";
            s += emNotationKey + ", ";
            s += documentation + ")";

            c.CommandText = s;
            CmdExecutor.executeNonQuery(c);
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Float and writes back with the
        /// round-trip "R" format, so the SQL text always uses a dot as decimal separator. Example:
        /// "1.5E3" becomes 1500. "1,500" or an empty string throws FormatException, because Float
        /// does not allow thousands separators.
        /// </summary>
        private static string ToNumberQueryValue(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds the emissions.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="year">The year.</param>
        /// <param name="ipccAggList">The ipcc agg list.</param>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            DbCommand c = CmdFactory.getDbCommand();


            // Sums produced × ef_value per emission unit, gas and gas group across all inventories
            // of the given year and the codes in ipccAggList.Query. A group whose products are all
            // NULL returns NULL emissions and is skipped below.
            string s = "SELECT SUM(a.produced * a.ef_value) as emissions, a.gas_id, c.em_unit_id, g.gas_group_id ";
            s += "FROM worksheet_2C a, inventory b, ipcc_gas_ass c, gas g WHERE ";
            s += "a.inventory_id = b.inventory_id AND ";
            s += "c.ipcc_code = a.ipcc_code AND ";
            s += "c.gas_id = a.gas_id AND ";
            s += "g.gas_id = a.gas_id AND ";
            s += "c.worksheet = '" + WorksheetName + "' AND ";
            s += "b.[year] = " + year + " AND ";
            s += "a.ipcc_code IN (" + ipccAggList.Query + ") ";
            s += "GROUP BY c.em_unit_id, a.gas_id, g.gas_group_id";

            c.CommandText = s;

            // rowKey is shared by all calls of the delegate but is reset to empty at the start of
            // each record.
            String rowKey = "";
            CmdExecutor.executeReader(c, delegate(System.Data.IDataRecord rd)
            {
                if (rd["emissions"] != DBNull.Value)
                {
                    // The flag picks the unit added to the row: true converts to Gg CO2
                    // equivalent, and false keeps plain Gg. Through the switch, CO2/CH4/N2O and
                    // the indirect group stay in Gg. With Is96Mapping, HFC-23, HFC-134, CF4, C2F6
                    // and SF6 stay in Gg, while other HFCs and PFCs go to em_hfc_other or
                    // em_pfc_other as CO2 equivalent. Without it, em_hfc, em_pfc and em_sf6 are
                    // all CO2 equivalent, and any other group lands in em_ohg1 as CO2 equivalent.
                    bool isGas96oOrGas96 = true;
                    rowKey = "";

                    // gas_group_id and gas_id are unboxed as Int16, so the query must return them
                    // as 16-bit integers or the casts throw.
                    switch ((Int16)rd["gas_group_id"])
                    {
                        // A gas of this group other than the three listed leaves rowKey empty, and
                        // the column check below then skips the record.
                        case (short)CRTGasGroupsIds.CO2_CH4_N2O:
                            isGas96oOrGas96 = false;
                            switch ((short)rd["gas_id"])
                            {
                                case (short)GasesIds.CO2:
                                    rowKey = "em_co2";
                                    break;
                                case (short)GasesIds.CH4:
                                    rowKey = "em_ch4";
                                    break;
                                case (short)GasesIds.N2O:
                                    rowKey = "em_n2o";
                                    break;
                            }
                            break;
                        case (short)CRTGasGroupsIds.HFCs:
                            // With the 96 mapping, HFCs are split into separate HFC-23, HFC-134
                            // and other columns; otherwise all of them add into em_hfc.
                            if (ipccAggList.Is96Mapping)
                            {
                                switch ((short)rd["gas_id"])
                                {
                                    case (short)GasesIds.HFC_23:
                                        rowKey = "em_hfc_23";
                                        isGas96oOrGas96 = false;
                                        break;
                                    case (short)GasesIds.HFC_134:
                                        rowKey = "em_hfc_134";
                                        isGas96oOrGas96 = false;
                                        break;
                                    default:
                                        rowKey = "em_hfc_other";
                                        break;
                                }
                            }
                            else
                            {
                                rowKey = "em_hfc";
                            }
                            break;

                        case (short)CRTGasGroupsIds.PFCs:
                            if (ipccAggList.Is96Mapping)
                            {
                                switch ((short)rd["gas_id"])
                                {
                                    case (short)GasesIds.CF4:
                                        rowKey = "em_pfc_cf4";
                                        isGas96oOrGas96 = false;
                                        break;
                                    case (short)GasesIds.C2F6:
                                        rowKey = "em_pfc_c2f6";
                                        isGas96oOrGas96 = false;
                                        break;
                                    default:
                                        rowKey = "em_pfc_other";
                                        break;
                                }
                            }
                            else
                            {
                                rowKey = "em_pfc";
                            }
                            break;

                        case (short)CRTGasGroupsIds.SF6:
                            rowKey = "em_sf6";
                            // SF6 always goes to em_sf6, but it is added in plain Gg under the 96
                            // mapping and as CO2 equivalent otherwise.
                            isGas96oOrGas96 = !ipccAggList.Is96Mapping;
                            break;


                        case (short)CRTGasGroupsIds.OtherIndirectGwp:
                            isGas96oOrGas96 = false;
                            switch ((short)rd["gas_id"])
                            {
                                case (short)GasesIds.SO2:
                                    rowKey = "em_so2";
                                    break;
                                case (short)GasesIds.NOx:
                                    rowKey = "em_nox";
                                    break;
                                case (short)GasesIds.NMVOCs:
                                    rowKey = "em_nmvoc";
                                    break;
                                case (short)GasesIds.CO:
                                    rowKey = "em_co";
                                    break;
                            }
                            break;
                        default:
                            rowKey = "em_ohg1";
                            break;

                    }

                    // A record whose key has no column in the target row is dropped, so the
                    // caller's row decides which totals are collected.
                    if (!row.Table.Columns.Contains(rowKey))
                    {
                        return;
                    }

                    // Unboxes em_unit_id as Int16 before widening it to int, and emissions as
                    // double.
                    Emission em = new Emission((Int16)rd["gas_id"], (double)rd["emissions"], (int)(Int16)rd["em_unit_id"]);

                    //update row item  
                    if (isGas96oOrGas96)
                    {
                        // Only a gas with a GWP value in the selected GwpType can be converted.
                        // Without one, the Gg amount goes to em_ohg2 when Is96Mapping is off and
                        // is dropped when it is on.
                        if (ShrItems.GwpType.HasGwpValue((short)rd["gas_id"]))
                        {
                            // row[rowKey] is read back as double, so the caller must have set
                            // these columns to numbers beforehand, since a DBNull would throw on
                            // the cast.
                            row[rowKey] = (double)row[rowKey] + em.ToGgCO2Equivalent((short)rd["gas_id"]).Value;
                        }
                        else
                        {
                            if (!ipccAggList.Is96Mapping) // ohg2 another indirect gwp gases (not present in IPCC 96)
                            {
                                row["em_ohg2"] = (double)row["em_ohg2"] + em.ToGg().Value;
                            }
                        }
                    }
                    else
                    {
                        row[rowKey] = (double)row[rowKey] + em.ToGg().Value;
                    }
                }
            });

        }

        /// <summary>
        /// Fills the uncertainty analysis data.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }



        /// <summary>
        /// Called when before tier changed.
        /// </summary>
        /// <param name="ipccCode">The ipcc code.</param>
        /// <param name="oldTierId">The old tier id.</param>
        /// <param name="newTierId">The new tier id.</param>
        /// <returns>true if new tier can be saved, false otherwise</returns>
        public override bool OnBeforeTierChanged(string ipccCode, int oldTierId, int newTierId)
        {
            // Only a change of 2.C.3 from tier 1 to tier 2 asks for confirmation; any other code
            // or tier change returns true without a prompt.
            if (ipccCode == "2.C.3" && oldTierId == 1 && newTierId == 2)
            {
                DialogResult drResult = MessageBox.Show(
                ipccCode + ": " + getText(1808),
                getText(122),
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation);

                // Any answer other than Yes returns false, so the new tier is not saved.
                if (drResult != System.Windows.Forms.DialogResult.Yes)
                {
                    return false;
                }

                // delete the 2.C.3 CF4 and C2F6 records from worksheet 2.C
                DbCommand c = CmdFactory.getDbCommand();
                // After confirmation the 2.C.3 rows of gases 61 and 62 are deleted. The statement
                // has no inventory_id condition, so it removes those rows for every inventory in
                // the table.
                string s = "DELETE FROM " + WorksheetName + " WHERE ";
                s += "ipcc_code='" + ipccCode + "' AND ";
                s += "gas_id IN (61, 62)"; // because only cf4 and c2f6 has tiers
                c.CommandText = s;
                CmdExecutor.executeNonQuery(c);
            }
            return true;
        }


        #endregion

        #region worksheet save methods

        /// <summary>
        /// Saves the timeseries data.
        /// </summary>
        public override void SaveTimeseriesData()
        {
            // if it's not 2.C.2 produced data save method is usualy executed
            if (ShrItems.IpccCategory.IpccCode != "2.C.2" || this.SelectedParameter.DbColumnName != "produced")
            {
                // Every case except 2.C.2 with the produced parameter selected uses the base save
                // unchanged.
                base.SaveTimeseriesData();
                return;
            }

            // For 2.C.2 production data, each modified row is saved cell by cell, and every saved
            // value is copied onto the partner row of the other gas, so paired activities keep the
            // same produced time series.
            DbCommand c = CmdFactory.getDbCommand();
            string s = String.Empty;
            foreach (DataRow row in this.DataTable.Rows)
            {
                if (row.RowState == DataRowState.Modified)
                {
                    // Column 0 is cast to a timeseries cell holding a Gas and column 1 to one
                    // holding the activity name, and the casts throw if the table is laid out
                    // differently. The gas id must be 1 or 2 to be a key of commonActivitiesMap.
                    Int16 gasId = ((Gas)((ITimeseriesCell)row[0]).Value).Id;
                    Int16 commonActivityGasId = gasId == 1 ? (short)2 : (short)1;
                    DataRow commonActivityRow = null;
                    if (commonActivitiesMap[gasId].Contains(((ITimeseriesCell)row[1]).Value.ToString()))
                    {
                        // Example: a gas 1 row named "Silicon metal" has index 0, so the partner
                        // searched for is the row named "Si-metal".
                        int i = commonActivitiesMap[gasId].IndexOf(((ITimeseriesCell)row[1]).Value.ToString());
                        string activity = commonActivitiesMap[commonActivityGasId][i];
                        commonActivityRow = findCommonMapRow(DataTable.Rows.IndexOf(row), activity);
                    }
                    foreach (DataColumn col in this.DataTable.Columns)
                    {
                        ITimeseriesCell itc = row[col.ColumnName] as ITimeseriesCell;
                        if (itc != null)
                        {
                            // Row identifier cells and non-editable cells are not written.
                            if (itc.Parameter.ParameterType != ParameterType.RowIdentifier && itc.IsEditable)
                            {
                                s = "UPDATE " + itc.Parameter.DbTableName + " SET ";
                                s += itc.Parameter.DbColumnName + " = " + Utilities.FormatTimeseriesCellToQueryValue(itc) + " ";
                                s += "WHERE ";
                                s += itc.GetQueryWhereClause();

                                c.CommandText = s;
                                CmdExecutor.executeNonQuery(c);

                                if (commonActivityRow != null)
                                {
                                    ITimeseriesCell itcCA = commonActivityRow[col.ColumnName] as ITimeseriesCell;
                                    if (itcCA != null)
                                    {
                                        // The partner cell takes the value in memory first,
                                        // because FormatTimeseriesCellToQueryValue builds the SQL
                                        // value from the cell. The partner's own WHERE clause then
                                        // addresses its database row.
                                        itcCA.Value = itc.Value;

                                        s = "UPDATE " + itcCA.Parameter.DbTableName + " SET ";
                                        s = s + itcCA.Parameter.DbColumnName + " = " + Utilities.FormatTimeseriesCellToQueryValue(itcCA) + " ";
                                        s += "WHERE ";
                                        s += itcCA.GetQueryWhereClause();

                                        c.CommandText = s;
                                        CmdExecutor.executeNonQuery(c);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // AcceptChanges runs after all rows are written and resets every row to Unchanged, so
            // the next save picks up only new edits. DataUpdated subscribers are notified
            // afterwards.
            this.DataTable.AcceptChanges();
            if (this.DataUpdated != null)
            {
                this.DataUpdated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns the first row other than skipIndex whose activity cell text equals activity, or
        /// null. Gas is not compared, which still finds the other gas's row because the two name
        /// lists in commonActivitiesMap share no names.
        /// </summary>
        private DataRow findCommonMapRow(int skipIndex, string activity)
        {
            for (int i = 0; i < DataTable.Rows.Count; i++)
            {
                if (i != skipIndex && ((ITimeseriesCell)DataTable.Rows[i][1]).Value.ToString() == activity)
                {
                    return DataTable.Rows[i];
                }
            }
            return null;
        }

        #endregion
    }
}
