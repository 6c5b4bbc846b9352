/*
 * Keeps the list of wastewater treatment types, each with its B0 and MCF, in worksheet_4D2_2 for
 * the current inventory, country and IPCC category. Every grid edit goes straight into that table
 * through AddRow, ModifyRow and DeleteRow. The worksheet adds no emissions of its own:
 * ComputeEmissions reports zero and AddEmissions does nothing. Two paths reach the ws4D2_3 object
 * that WSManager returns. Deleting a type first calls its DeleteTreatmentType, and importing a
 * type from XML stores the old and new record ids in its TreatmentTypeIdMapper. The defaults table
 * comes from default_4D_treatment, which supplies a name and an MCF but no B0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Worksheet 4.D.2 - treatment types of industrial wastewater and their methane emission
    /// factor EF = B0 * MCF (kg CH4/kg COD). ws4D2_3 offers these rows in its drop down and reads
    /// B0 and MCF from this table.
    /// </summary>
    class ws4D2_2 : AWorksheetExt
    {
        public ws4D2_2(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// This and the two uncertainty initializers below create nothing for a new inventory. In
        /// this class, treatment types enter through the grid,
        /// CopyInventoryWorksheetActivityAndEmissionData or SaveXmlRecord.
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
        /// Copies the treatment types; ws4D2_3 finds them in the target inventory by name.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // record_id is absent from both column lists, so every copy gets a new id. The first ?
            // sets the inventory_id of each copied row to the target. The second picks the source
            // rows for all countries and IPCC codes alike.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_2 (inventory_id, country_code, ipcc_code, treatment_type, b0, mcf, documentation, e_nk) " +
                "SELECT ?, country_code, ipcc_code, treatment_type, b0, mcf, documentation, e_nk FROM worksheet_4D2_2 WHERE inventory_id = ?",
                targetInventory.InventoryId, sourceInventory.InventoryId);
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared before columns, and RowIdentifier and Parameters are rebuilt from
            // scratch. Calling this again therefore yields one set of columns instead of adding
            // the B0 and MCF parameters a second time.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

            // These names are the ones FillWorksheetData selects and AddRow, ModifyRow and
            // DeleteRow read from the row. Renaming one means changing the SQL too.
            SqlParams.AddColumns(ipccDataTable, "record_id", typeof(int), "treatment_type", typeof(string),
                "b0", typeof(double), "mcf", typeof(double), "documentation", typeof(string), "e_nk", typeof(string));
            // A new grid row starts with an empty notation key and B0 = 0.25. MCF has no default,
            // so it stays DBNull until a value is entered.
            ipccDataTable.Columns["e_nk"].DefaultValue = "";
            ipccDataTable.Columns["b0"].DefaultValue = 0.25;
            // The treatment type name alone identifies a row. Text 1066 is also the caption
            // ws4D2_T2 uses for its treatment_type column.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(ipccDataTable.Columns["treatment_type"], getText(1066)));
            // B0 and MCF are both emission factors and share e_nk as their notation key. Their
            // product is not formed here: for example, the default B0 of 0.25 with an MCF of 0.8
            // stands for 0.2 kg CH4/kg COD.
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["b0"], "B0 (kg CH4/kg COD)", ParameterType.EmissionFactor, "e_nk"));
            Parameters.Add(new TimeseriesParameter<double?, int>(ipccDataTable.Columns["mcf"], "MCF", ParameterType.EmissionFactor, "e_nk"));
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Clearing first makes a reload replace the rows rather than append to them. The three
            // ? take inventory, country and category in that order, and rows come back in
            // record_id order.
            ipccDataTable.Clear();
            SqlParams.Fill(CmdExecutor, CmdFactory, ipccDataTable,
                "SELECT record_id, treatment_type, b0, mcf, documentation, e_nk FROM worksheet_4D2_2 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ? ORDER BY record_id",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode);
        }

        protected override void AddRow(DataRow row)
        {
            // Convert.ToString turns a DBNull notation key into an empty string, so e_nk is always
            // written as text. The other values go to the statement exactly as the row holds them,
            // DBNull included.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_2 (inventory_id, country_code, ipcc_code, treatment_type, b0, mcf, documentation, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode,
                row["treatment_type"], row["b0"], row["mcf"], row["documentation"], Convert.ToString(row["e_nk"]));
            // The id read after the INSERT becomes the row's record_id, which ModifyRow and
            // DeleteRow use in their WHERE clause.
            row["record_id"] = SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D2_2");
        }

        protected override void ModifyRow(DataRow row)
        {
            // Only the five editable columns change; the inventory, country and category of the
            // row stay as written.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "UPDATE worksheet_4D2_2 SET treatment_type = ?, b0 = ?, mcf = ?, documentation = ?, e_nk = ? WHERE record_id = ?",
                row["treatment_type"], row["b0"], row["mcf"], row["documentation"], Convert.ToString(row["e_nk"]), row["record_id"]);
        }

        /// <summary>
        /// Deletes the treatment type; the emission rows that used it lose their choice.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
            // The Original version is read because a deleted DataRow throws
            // DeletedRowInaccessibleException when asked for its current values.
            int recordId = Convert.ToInt32(row["record_id", DataRowVersion.Original]);
            // The emission worksheet is told before the row itself is removed. If the lookup gives
            // null or another type, only the treatment type row is deleted.
            ws4D2_3 emissions = WSManager.CreateWSByName("worksheet_4D2_3") as ws4D2_3;
            if (emissions != null)
                emissions.DeleteTreatmentType(recordId);
            SqlParams.Execute(CmdExecutor, CmdFactory, "DELETE FROM worksheet_4D2_2 WHERE record_id = ?", recordId);
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // The defaults table holds only a name and an MCF; B0 is not among the default values.
            efTable.Clear();
            efTable.Columns.Clear();
            SqlParams.AddColumns(efTable, "treatment_type", typeof(string), "mcf", typeof(double));
        }

        /// <summary>
        /// The treatment and discharge systems with their default MCF (default_4D_treatment).
        /// </summary>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            efTable.Clear();
            // param is not used, so every call fills the full list in the id order of
            // default_4D_treatment.
            SqlParams.Fill(CmdExecutor, CmdFactory, efTable, "SELECT treatment_type, mcf FROM default_4D_treatment ORDER BY id");
        }

        /// <summary>
        /// The emissions are computed in ws4D2_3.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            // A zero in Gg for the requested gas leaves any total that adds this result unchanged.
            return new Emission(gasId, 0.0, "Gg");
        }

        /// <summary>
        /// Nothing is added to the aggregate row here. The next two methods give no activities and
        /// no uncertainty rows.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            // The ipccCode argument selects the rows, not the current category. record_id is
            // exported for the id mapping in SaveXmlRecord. With no ORDER BY, rows come in
            // whatever order the database returns them.
            SqlParams.Read(CmdExecutor, CmdFactory,
                "SELECT record_id, treatment_type, b0, mcf, documentation, e_nk FROM worksheet_4D2_2 " +
                "WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                rd => WorksheetXml.AppendRecord(xmlRootElement, WorksheetXmlElementName, ipccCode, rd),
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode);
        }

        /// <summary>
        /// Adds the treatment type of the record and remembers its new id for the emission records.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            XmlElement data = WorksheetXml.ReadRecord(xmlRecord);
            string ipccCode = WorksheetXml.Text(data, "ipcc_code");
            // Records of IPCC codes outside ipccList are skipped before handleIpccCode runs. The
            // callback therefore runs once per accepted record and may see the same code many
            // times.
            if (!ipccList.Contains(ipccCode)) return;
            handleIpccCode(ipccCode);
            // The exported record_id is not written, so the row gets a new id. A null e_nk becomes
            // an empty string, as in AddRow.
            SqlParams.Execute(CmdExecutor, CmdFactory,
                "INSERT INTO worksheet_4D2_2 (inventory_id, country_code, ipcc_code, treatment_type, b0, mcf, documentation, e_nk) " +
                "VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, ipccCode, WorksheetXml.Text(data, "treatment_type"),
                WorksheetXml.Number(data, "b0"), WorksheetXml.Number(data, "mcf"), WorksheetXml.Text(data, "documentation"),
                WorksheetXml.Text(data, "e_nk") ?? "");
            // Identity is called after the INSERT, as in AddRow, and only when the emission
            // worksheet was found. For example, a record exported as 7 and stored as 42 leaves
            // TreatmentTypeIdMapper[7] = 42. A null record_id text converts to 0, a non-numeric
            // one throws FormatException, and a repeated old id overwrites the earlier entry.
            ws4D2_3 emissions = WSManager.CreateWSByName("worksheet_4D2_3") as ws4D2_3;
            if (emissions != null)
                emissions.TreatmentTypeIdMapper[Convert.ToInt32(WorksheetXml.Text(data, "record_id"))] =
                    SqlParams.Identity(CmdExecutor, CmdFactory, "worksheet_4D2_2");
        }
    }
}
