/*
 * Keeps the clinker-production worksheet rows for each inventory in a database table whose name is
 * WorksheetName: rows are loaded into an IpccDataTable for editing, and edits are written back by
 * building SQL text for each added, changed or deleted row. InitializeIpccDataTable must run
 * before FillWorksheetData, because the fill writes into the columns it creates. Only cf_ckd is a
 * plain column; the other correction-factor values travel in a CFckdData object in cf_ckd_obj,
 * which AddRow and ModifyRow read. Emissions are the sum of produced times ef_value times cf_ckd.
 * FillXmlWorksheetData and SaveXmlRecord carry rows to and from XML, and the reader expects
 * elements in the order the writer emits them.
 */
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
  // ************************************************************************
  // Worksheet 2.A.1 (Table 2): CO2 Emissions from Clinker Production
  // ************************************************************************
  class ws2A1_T2 : AWorksheet
  {
    /// <summary>
    /// Both names go to the base class; WorksheetName is later used directly as the table name in
    /// every SQL statement here.
    /// </summary>
    public ws2A1_T2(string worksheetName, string xmlElementName) :
      base(worksheetName, xmlElementName) { }

    /// <summary>
    /// This worksheet sets up no worksheet rows when an inventory is initialized.
    /// </summary>
    protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

    /// <summary>
    /// Each call inserts one uncertainty_ad row for the given inventory under IPCC code 2.A.1, with
    /// a lower bound of -35 and an upper bound of 35.
    /// </summary>
    protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      string cmdText = String.Empty;
      cmdText = "INSERT INTO uncertainty_ad (inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
      cmdText += inventory.InventoryId.ToString() + ", '2.A.1', '" + WorksheetName + "', -35, 35)";
      cmd.CommandText = cmdText;
      CmdExecutor.executeNonQuery(cmd);
    }

    /// <summary>
    /// No emission-factor uncertainty rows are created for this worksheet.
    /// </summary>
    protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

    /// <summary>
    /// Copies every row of the source inventory in one INSERT ... SELECT, replacing only
    /// inventory_id with the target's id; record_id is in neither column list, so copied rows do
    /// not keep the source ids.
    /// </summary>
    protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      string cmdText = string.Empty;

      cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, clinker_type, ";
      cmdText += "produced, ef_value, cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl, cf_ckd, ";
			cmdText += "documentation, a_nk, e_nk) ";
      cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", ipcc_code, gas_id, ";
      cmdText += "clinker_type, produced, ef_value, ";
      cmdText += "cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl, cf_ckd, ";
			cmdText += "documentation, a_nk, e_nk ";
      cmdText += "FROM " + WorksheetName + " WHERE ";
      cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
      cmd.CommandText = cmdText;
      CmdExecutor.executeNonQuery(cmd);
    }

    /// <summary>
    /// These captions are built from getText entries and become the parameter labels in
    /// InitializeIpccDataTable.
    /// </summary>
    private string TypeOfClinker { get { return getText(1752); } }
    private string ClinkerProduced { get { return String.Format("{0} ({1})", getText(1753), getText(261)); } }
    private string EmissionFactor { get { return String.Format("{0} ({1}/{2})", getText(220), getText(160), getText(189)); } }
    private string CorrectionFactor { get { return String.Format("{0} ({1})", getText(1754), getText(1755)); } }
    
    /// <summary>
    /// Rebuilds the table schema and the parameter lists from scratch, so calling it twice does not
    /// leave columns or parameters from the earlier call behind.
    /// </summary>
    public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
    {
      ipccDataTable.Clear();
      ipccDataTable.Columns.Clear();
      DataColumn col = null;

			// A new row identifier replaces the old one, and Parameters is cleared, so the indexes
			// used further down count only the parameters added in this method.
			RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
			Parameters.Clear();
      
			col = new DataColumn("record_id", Type.GetType("System.Int32"));
      ipccDataTable.Columns.Add(col);

      col = new DataColumn("clinker_type", Type.GetType("System.String"));
      col.AllowDBNull = false;
      ipccDataTable.Columns.Add(col);
			// clinker_type is the field that tells one timeseries row from another; it is the only
			// column registered with the row identifier.
			RowIdentifier.Parameters.Add(
				new RowIdentifierParameter<string, string>(col, TypeOfClinker, false));

      col = new DataColumn("produced", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
			// The last argument names the column that holds the notation key paired with this
			// value: a_nk for activity data, e_nk for the emission-factor parameters below.
			Parameters.Add(
				new TimeseriesParameter<double?, int>(col, ClinkerProduced, ParameterType.ActivityData, "a_nk"));
      
      col = new DataColumn("ef_value", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
			Parameters.Add(
				new TimeseriesParameter<double?, int>(col, EmissionFactor, ParameterType.EmissionFactor, "e_nk"));
			// Parameters.Count - 1 is the parameter just added, and Parameters[0] is the produced
			// parameter, because Parameters was cleared above and produced was added first.
			Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

      col = new DataColumn("cf_ckd", Type.GetType("System.Double"));
      ipccDataTable.Columns.Add(col);
			Parameters.Add(
				new TimeseriesParameter<double?, int>(col, CorrectionFactor, ParameterType.EmissionFactor, "e_nk"));
			// The correction factor is linked to produced in the same way as the emission factor.
			Parameters[Parameters.Count - 1].ParentParameter = Parameters[0];

      // Holds the CFckdData object for the row. Type.GetType with this non-qualified name resolves
      // only when the type is in the calling assembly.
      col = new DataColumn("cf_ckd_obj", Type.GetType("PRILANIX.CFckdData"));
      ipccDataTable.Columns.Add(col);

      col = new DataColumn("documentation", Type.GetType("System.String"));
      // An empty-string default means new rows start with "" here rather than DBNull.
      col.DefaultValue = "";
      ipccDataTable.Columns.Add(col);

      col = new DataColumn("a_nk", Type.GetType("System.String"));
      col.DefaultValue = "";
      ipccDataTable.Columns.Add(col);

      col = new DataColumn("e_nk", Type.GetType("System.String"));
      col.DefaultValue = "";
      ipccDataTable.Columns.Add(col);
    }

    /// <summary>
    /// Loads the current inventory's rows ordered by record_id. cf_md to cf_efcl are selected but
    /// copied into no column; they reach the row only through the object built from the record.
    /// </summary>
    protected override void FillWorksheetData(IpccDataTable ipccDataTable)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      string cmdText = "";

      ipccDataTable.Clear();
      try
      {
        cmdText = "SELECT record_id, clinker_type, produced, ef_value, ";
        cmdText += "cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl, cf_ckd, ";
        cmdText += "documentation, a_nk, e_nk ";
        cmdText += "FROM " + WorksheetName + " WHERE ";
        cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " ";
        cmdText += "ORDER BY record_id";
        cmd.CommandText = cmdText;

        CmdExecutor.executeReader(cmd, (IDataRecord rd) =>
          {
            // The object is made from the same record before the row is filled, and the row keeps
            // a reference to it in cf_ckd_obj.
            CFckdData cf = CFckdData.FromDataRecord(rd);
            DataRow newRow = ipccDataTable.NewRow();
            newRow["record_id"] = rd["record_id"];
            newRow["clinker_type"] = rd["clinker_type"];
            newRow["produced"] = rd["produced"];
            newRow["ef_value"] = rd["ef_value"];
            newRow["cf_ckd"] = rd["cf_ckd"];
            newRow["cf_ckd_obj"] = cf;
            newRow["documentation"] = rd["documentation"];
            newRow["a_nk"] = rd["a_nk"];
            newRow["e_nk"] = rd["e_nk"];
            ipccDataTable.Rows.Add(newRow);
        });
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    protected override void AddRow(DataRow row)
    {
      string cmdText = "";
      DbCommand cmd = CmdFactory.getDbCommand();
      // A row whose cf_ckd_obj is DBNull makes this cast throw, so the object must be set before
      // the row is saved.
      CFckdData cf = (CFckdData)row["cf_ckd_obj"];
      cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, ";
      cmdText += "clinker_type, produced, ef_value, ";
      cmdText += "cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl, cf_ckd, ";
			cmdText += "documentation, a_nk, e_nk) VALUES (";
      cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
      cmdText += "'" + ShrItems.IpccCategory.IpccCode + "', ";
      cmdText += ShrItems.Gas.Id.ToString() + ", ";
      cmdText += Utilities.FormatStringToQueryValue(row["clinker_type"], "''") + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(cf.Md) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(cf.Mcl) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(cf.Cd) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(cf.Fd) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(cf.EFc) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(cf.EFcl) + ", ";
      cmdText += Utilities.FormatNumberToQueryValue(row["cf_ckd"]) + ", ";
			cmdText += Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
      // Notation keys are quoted directly with single quotes doubled, so an empty key is stored as
      // an empty string, never as NULL.
      cmdText += "'" + row["a_nk"].ToString().Replace("'", "''") + "', ";
      cmdText += "'" + row["e_nk"].ToString().Replace("'", "''") + "')";
      cmd.CommandText = cmdText;
      CmdExecutor.executeNonQuery(cmd);

      cmdText = "SELECT @@Identity";
      cmd.CommandText = cmdText;

      row["record_id"] = (int)CmdExecutor.executeScalar(cmd);
      // Reads the id back from the row so the object and the row hold the same value.
      cf.RecordId = (int)row["record_id"];
    }

    /// <summary>
    /// Rewrites every editable column of the record matched by record_id, taking the derived
    /// correction-factor parts from the row's CFckdData object.
    /// </summary>
    protected override void ModifyRow(DataRow row)
    {
      string cmdText = "";
      DbCommand cmd = CmdFactory.getDbCommand();
      CFckdData cf = (CFckdData)row["cf_ckd_obj"];
      cmdText = "UPDATE " + WorksheetName + " SET ";
      cmdText += "clinker_type = " + Utilities.FormatStringToQueryValue(row["clinker_type"], "''") + ", ";
      cmdText += "produced = " + Utilities.FormatNumberToQueryValue(row["produced"]) + ", ";
      cmdText += "ef_value = " + Utilities.FormatNumberToQueryValue(row["ef_value"]) + ", ";
      cmdText += "cf_md = " + Utilities.FormatNumberToQueryValue(cf.Md) + ", ";
      cmdText += "cf_mcl = " + Utilities.FormatNumberToQueryValue(cf.Mcl) + ", ";
      cmdText += "cf_cd = " + Utilities.FormatNumberToQueryValue(cf.Cd) + ", ";
      cmdText += "cf_fd = " + Utilities.FormatNumberToQueryValue(cf.Fd) + ", ";
      cmdText += "cf_efc = " + Utilities.FormatNumberToQueryValue(cf.EFc) + ", ";
      cmdText += "cf_efcl = " + Utilities.FormatNumberToQueryValue(cf.EFcl) + ", ";
      cmdText += "cf_ckd = " + Utilities.FormatNumberToQueryValue(row["cf_ckd"]) + ", ";
			cmdText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + ", ";
      cmdText += "a_nk = '" + row["a_nk"].ToString().Replace("'", "''") + "', ";
      cmdText += "e_nk = '" + row["e_nk"].ToString().Replace("'", "''") + "' ";
      cmdText += "WHERE record_id = " + row["record_id"].ToString();
      cmd.CommandText = cmdText;
      CmdExecutor.executeNonQuery(cmd);
    }

    /// <summary>
    /// Deletes by record_id alone.
    /// </summary>
    protected override void DeleteRow(DataRow row)
    {
      string cmdText = "";
      DbCommand cmd = CmdFactory.getDbCommand();
      cmdText = "DELETE FROM " + WorksheetName + " WHERE ";
      // Uses the Original version because a row marked deleted no longer exposes its current
      // values; reading those would throw.
      cmdText += "record_id = " + row["record_id", DataRowVersion.Original].ToString();
      cmd.CommandText = cmdText;
      CmdExecutor.executeNonQuery(cmd);
    }

    /// <summary>
    /// This worksheet has no emission-factor table, so both EF-table hooks do nothing.
    /// </summary>
    public override void InitializeEFTable(IpccEfTable efTable) { }
    
    public override void fillEFTable(IpccEfTable efTable, CrateEFParams param) { }

    /// <summary>
    /// Sums produced * ef_value * cf_ckd over all rows for the year, IPCC codes and gas, giving one
    /// result record per pair of emission unit and emission notation key. Example: rows (100, 0.5,
    /// 1.02) and (50, 0.5, 1) with the same unit and key give 51 + 25 = 76. A row where any of the
    /// three is NULL yields a NULL product, which SUM skips.
    /// </summary>
    public override Emission ComputeEmissions(
      short inventoryYear, ArrayList ipccCodeList, short gasId)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      string cmdText = "";

      try
      {
				// em starts as null, and each result record is added to it through the Emission +
				// operator.
				Emission em = null;

        cmdText = "SELECT SUM(a.produced * a.ef_value * a.cf_ckd) as emissions, ";
        cmdText += "c.em_unit_id, a.e_nk AS e_nk ";
        cmdText += "FROM ((" + WorksheetName + " a INNER JOIN inventory b ON a.inventory_id = b.inventory_id) ";
        // The join on ipcc_gas_ass supplies em_unit_id; the worksheet condition below limits it to
        // this worksheet's associations.
        cmdText += "INNER JOIN ipcc_gas_ass c ON a.ipcc_code = c.ipcc_code AND a.gas_id = c.gas_id) ";
        cmdText += "WHERE ";
				cmdText += "c.worksheet = '" + WorksheetName + "' AND ";
        cmdText += "a.ipcc_code IN (" + IpccAggList.GetQueryFromIpccList(ipccCodeList) + ") AND ";
        // year is bracketed in the query text, as the column name is written here.
        cmdText += "b.[year] = " + inventoryYear.ToString() + " AND ";
        cmdText += "a.gas_id = " + gasId.ToString() + " ";
        cmdText += "GROUP BY c.em_unit_id, a.e_nk";

        cmd.CommandText = cmdText;

        CmdExecutor.executeReader(cmd, rd => {
					em += new Emission(gasId, rd); });

				// When no record is read, em is still null and the result is a zero emission in
				// Gg.
				return em ?? new Emission(gasId, 0d, "Gg");
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Returns one Activity for each worksheet row whose inventory has the given year and whose
    /// code matches, across all inventories of that year, without summing. The description text is
    /// a fixed literal, not taken from the row.
    /// </summary>
    public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      List<Activity> actList = new List<Activity>();
      string cmdText = "SELECT 'Clinker produced' AS description, ws.produced AS activity, ";
      cmdText += "ipccws.activity_unit_id, ws.a_nk ";
      cmdText += "FROM " + WorksheetName + " ws, ipcc_worksheet_ass ipccws, inventory i ";
      cmdText += "WHERE ";
      cmdText += "ws.inventory_id = i.inventory_id AND ";
      cmdText += "i.year = " + inventoryYear + " AND ";
      cmdText += "ipccws.worksheet = '" + WorksheetName + "' AND ";
      cmdText += "ipccws.ipcc_code = ws.ipcc_code AND ";
      cmdText += "ws.ipcc_code = '" + ipccCode + "'";

      cmd.CommandText = cmdText;
      CmdExecutor.executeReader(cmd, data => actList.Add(new Activity(data)));
      return actList;
    }

    /// <summary>
    /// Appends one record/worksheet2A1T2 element to the root for each row of the current inventory
    /// with the given code. Numbers are written in invariant culture so SaveXmlRecord's invariant
    /// parse reads them back; a NULL value gets a nil attribute in the XML Schema instance
    /// namespace instead of text.
    /// </summary>
    protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      XmlElement xmlRecordElement = null;
      XmlElement xmlWorksheetElement = null;
      XmlElement xmlDataElement;
      string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
      string cmdText = "SELECT gas_id, clinker_type, produced, ef_value, ";
      cmdText += "cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl, cf_ckd, ";
      cmdText += "documentation, a_nk, e_nk ";
      cmdText += "FROM " + WorksheetName + " WHERE ";
      cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
      cmdText += "ipcc_code = '" + ipccCode + "'";
      cmd.CommandText = cmdText;
      CmdExecutor.executeReader(cmd, (IDataRecord rd) => {
        xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
        xmlWorksheetElement  = xmlRootElement.OwnerDocument.CreateElement("worksheet2A1T2");
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
        xmlDataElement.InnerText = ipccCode;
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("gasId");
        xmlDataElement.InnerText = rd["gas_id"].ToString();
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("clinkerType");
        // This cast throws if clinker_type is NULL in the database.
        xmlDataElement.InnerText = (string)rd["clinker_type"];
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("produced");
        // The same NULL test repeats for each numeric field below; only the element name and
        // column differ.
        if (rd["produced"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["produced"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("efValue");
        if (rd["ef_value"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ef_value"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement); 
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfMd");
        if (rd["cf_md"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_md"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfMcl");
        if (rd["cf_mcl"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_mcl"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfCd");
        if (rd["cf_cd"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_cd"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfFd");
        if (rd["cf_fd"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_fd"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfEfc");
        if (rd["cf_efc"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_efc"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfEfcl");
        if (rd["cf_efcl"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_efcl"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cfCkd");
        if (rd["cf_ckd"] != DBNull.Value)
        {
          xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_ckd"]);
        }
        else
        {
          xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
        }
        xmlWorksheetElement.AppendChild(xmlDataElement);
        // documentation follows the same nil rule as the numeric fields but is written as plain
        // text, without number formatting.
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
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("adNotationKey");
        // Notation keys go through ToString, so a NULL key becomes empty text rather than a nil
        // element.
        xmlDataElement.InnerText = rd["a_nk"].ToString();
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("emNotationKey");
        xmlDataElement.InnerText = rd["e_nk"].ToString();
        xmlWorksheetElement.AppendChild(xmlDataElement);
        xmlRecordElement.AppendChild(xmlWorksheetElement);
        xmlRootElement.AppendChild(xmlRecordElement);
      });
    }

    /// <summary>
    /// Parses with invariant culture and the Float style (sign, decimal point, exponent,
    /// surrounding spaces; no thousands separators) and prints it back in round-trip form. For
    /// example "1.5e3" gives "1500", while "1,5", "" or "abc" give NULL.
    /// </summary>
    private static string ToSqlNumber(string value)
    {
      double number;
      if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
      {
        return number.ToString("R", CultureInfo.InvariantCulture);
      }
      return "NULL";
    }

    /// <summary>
    /// Reads one record element, always moving forward with ReadToFollowing, so elements must
    /// appear in the order FillXmlWorksheetData writes them. A record whose code is not in ipccList
    /// is skipped with nothing inserted; otherwise handleIpccCode is called before the row is
    /// inserted into the current inventory.
    /// </summary>
    public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
    {
      DbCommand cmd = CmdFactory.getDbCommand();
      string cmdText;
      xmlRecord.ReadToFollowing("ipccCode");
      string ipccCode = xmlRecord.ReadString();
      if (!ipccList.Contains(ipccCode)) { return; }
      handleIpccCode(ipccCode);
      // The code is quoted only after it has been checked and passed to the handler, which
      // therefore receive it unquoted.
      ipccCode = "'" + ipccCode.Replace("'", "''") + "'";
      xmlRecord.ReadToFollowing("gasId");
      // A gas id that does not parse as a number becomes NULL.
      string gasId = ToSqlNumber(xmlRecord.ReadString());
      xmlRecord.ReadToFollowing("clinkerType");
      string clinkerType = "'" + xmlRecord.ReadString().Replace("'", "''") + "'"; // Need to surround value with quotes otherwise error occurs if clinker type is empty string
      xmlRecord.ReadToFollowing("produced");
      string produced;
      // GetAttribute is given a prefixed name, so it matches only when the document binds the
      // schema-instance namespace to the prefix xsi. The same test repeats for each field below.
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        produced = "NULL";
      }
      else
      {
        // ReadString returns the element's text content.
        produced = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("efValue");
      string efValue;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        efValue = "NULL";
      }
      else
      {
        efValue = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfMd");
      string cfMd;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfMd = "NULL";
      }
      else
      {
        cfMd = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfMcl");
      string cfMcl;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfMcl = "NULL";
      }
      else
      {
        cfMcl = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfCd");
      string cfCd;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfCd = "NULL";
      }
      else
      {
        cfCd = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfFd");
      string cfFd;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfFd = "NULL";
      }
      else
      {
        cfFd = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfEfc");
      string cfEfc;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfEfc = "NULL";
      }
      else
      {
        cfEfc = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfEfcl");
      string cfEfcl;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfEfcl = "NULL";
      }
      else
      {
        cfEfcl = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("cfCkd");
      string cfCkd;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        cfCkd = "NULL";
      }
      else
      {
        cfCkd = ToSqlNumber(xmlRecord.ReadString());
      }
      xmlRecord.ReadToFollowing("documentation");
      string documentation;
      if (xmlRecord.GetAttribute("xsi:nil") == "true")
      {
        documentation = "NULL";
      }
      else
      {
        // documentation is quoted as text rather than parsed as a number.
        documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
      }
      xmlRecord.ReadToFollowing("adNotationKey");
      // Notation keys are always quoted and never NULL, matching how AddRow and ModifyRow store
      // them.
      string adNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
      xmlRecord.ReadToFollowing("emNotationKey");
      string emNotationKey = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

      // record_id is not supplied, so the database assigns it as it does for AddRow.
      cmdText = "INSERT INTO " + WorksheetName + " (inventory_id, ipcc_code, gas_id, clinker_type, ";
      cmdText += "produced, ef_value, ";
      cmdText += "cf_md, cf_mcl, cf_cd, cf_fd, cf_efc, cf_efcl, cf_ckd, ";
      cmdText += "documentation, a_nk, e_nk) VALUES (";
      cmdText += ShrItems.CurrentInventory.InventoryId + ", ";
      cmdText += ipccCode + ", ";
      cmdText += gasId + ", ";
      cmdText += clinkerType + ", ";
      cmdText += produced + ", ";
      cmdText += efValue + ", ";
      cmdText += cfMd + ", ";
      cmdText += cfMcl + ", ";
      cmdText += cfCd + ", ";
      cmdText += cfFd + ", ";
      cmdText += cfEfc + ", ";
      cmdText += cfEfcl + ", ";
      cmdText += cfCkd + ", ";
      cmdText += documentation + ", ";
      cmdText += adNotationKey + ", ";
      cmdText += emNotationKey + ")";

      cmd.CommandText = cmdText;
      CmdExecutor.executeNonQuery(cmd);
    }

    /// <summary>
    /// Adds this worksheet's CO2 emissions for the year and codes, converted to Gg, to the row's
    /// em_co2. em_co2 must already hold a double, because a DBNull there makes the cast throw.
    /// </summary>
    public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
    {
      row["em_co2"] = (double)row["em_co2"] + 
        ComputeEmissions(year, ipccAggList.IpccCodeList, (short)GAS_ID.CO2).ToGg().Value;
    }

    /// <summary>
    /// This worksheet adds no rows to the uncertainty analysis table.
    /// </summary>
    public override void FillUncertaintyAnalysisDataTable(
      UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT) { }
  }
}
