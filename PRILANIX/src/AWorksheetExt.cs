/*
 * Stores and reads a worksheet's remark and its activity-data (AD) and emission-factor (EF)
 * uncertainty limits in the worksheet_remark_ext, uncertainty_ad_ext and uncertainty_ef_ext
 * tables, and also counts and deletes the worksheet's own rows. Every statement is built as SQL
 * text, run through a command from CmdFactory and executed by CmdExecutor. Rows are keyed by
 * country code, inventory id, worksheet name and IPCC code, plus gas id for EF limits. The country
 * and, in most methods, the inventory and category come from the shared ShrItems state, so that
 * state must be set before any call. Saves update first and insert only when no row was changed.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Xml;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;
using Excel = Infragistics.Excel;
using Infragistics.Win.UltraWinCalcManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinCalcManager.Excel;
using Infragistics.Shared;
using System.Xml.Xsl;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinTree;

namespace PRILANIX
{
    /// <summary>
    /// Abstract worksheet base whose remarks and uncertainties are kept in the shared _ext tables,
    /// with the worksheet name stored as a key column.
    /// </summary>
    internal abstract class AWorksheetExt : AWorksheet
    {
        #region Constructor

        /// <summary>
        /// Both names are passed unchanged to AWorksheet.
        /// </summary>
        public AWorksheetExt(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Copies the inventory worksheet documentation.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryWorksheetDocumentation(Inventory sourceInventory, Inventory targetInventory)
        {
            //---remark
            DbCommand cmd = CmdFactory.getDbCommand();
            // Copies every remark row of this worksheet from the source inventory into the target
            // one, in a single INSERT ... SELECT statement.
            string sql = string.Empty;
            sql = "INSERT INTO worksheet_remark_ext (inventory_id, country_code, worksheet, ipcc_code, remark) ";
            // The target inventory id and the current country code are written as literals into
            // the selected columns, so each copied row is re-keyed while its worksheet, IPCC code
            // and remark text are kept.
            sql += "SELECT " + targetInventory.InventoryId.ToString() + ", '" + EscapeLiteral(ShrItems.Country.Code) + "', worksheet, ";
            sql += "ipcc_code, remark ";
            sql += "FROM worksheet_remark_ext WHERE ";
            // Source rows are matched by inventory id and worksheet name only, with no country
            // filter.
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            sql += "worksheet = '" + EscapeLiteral(WorksheetName) + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Copies the inventory uncertainty activity data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
        {
            //---AD
            DbCommand cmd = CmdFactory.getDbCommand();
            // Duplicates the AD uncertainty rows of this worksheet from the source inventory under
            // the target inventory id and the current country, keeping the stored worksheet value
            // and limits.
            string sql = string.Empty;
            sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) ";
            sql += "SELECT '" + EscapeLiteral(ShrItems.Country.Code) + "', " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, ad_u_lower, ad_u_upper ";
            sql += "FROM uncertainty_ad_ext WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            sql += "worksheet = '" + EscapeLiteral(WorksheetName) + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Copies the inventory uncertainty EF data.
        /// </summary>
        /// <param name="sourceInventory">The source inventory.</param>
        /// <param name="targetInventory">The target inventory.</param>
        protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
        {
            //---EF
            DbCommand cmd = CmdFactory.getDbCommand();
            // Same INSERT ... SELECT pattern as the AD copy, with gas_id carried over so each gas
            // keeps its own EF limits in the target inventory.
            string sql = string.Empty;
            sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) ";
            sql += "SELECT '" + EscapeLiteral(ShrItems.Country.Code) + "', " + targetInventory.InventoryId.ToString() + ", ipcc_code, worksheet, gas_id, ";
            sql += "ef_u_lower, ef_u_upper ";
            sql += "FROM uncertainty_ef_ext WHERE ";
            sql += "inventory_id = " + sourceInventory.InventoryId.ToString() + " AND ";
            sql += "worksheet = '" + EscapeLiteral(WorksheetName) + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Fills the worksheet remark.
        /// </summary>
        /// <param name="ipccDataTable">The ipcc data table.</param>
        protected override void FillWorksheetRemark(IpccDataTable ipccDataTable)
        {
            string query = string.Empty;
            DbCommand command = CmdFactory.getDbCommand();

            // The remark is cleared first, so a remark from an earlier category or inventory does
            // not remain when no row matches.
            ipccDataTable.WorksheetRemark = string.Empty;
            query = "SELECT remark FROM worksheet_remark_ext WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            query += "worksheet = '" + EscapeLiteral(WorksheetName) + "'";

            // With no category selected, the IPCC filter is left out and any remark row of this
            // worksheet for the inventory and country can match.
            if (ShrItems.IpccCategory != null)
            {
                query += " AND ipcc_code = '" + EscapeLiteral(ShrItems.IpccCategory.IpccCode) + "'";
            }
            command.CommandText = query;
            // ExecuteScalar yields the first column of the first row, so only one remark is read
            // even if several rows match.
            Object obj = CmdExecutor.executeScalar(command);
            // Both a missing row (null) and a NULL column (DBNull) leave the remark as the empty
            // string set above.
            if (obj != DBNull.Value && obj != null) ipccDataTable.WorksheetRemark = Convert.ToString(obj);
        }

        /// <summary>
        /// Gets the number of rows of the worksheet.
        /// </summary>
        /// <returns>The number of rows.</returns>
        public override int GetRowCount()
        {
            string query = string.Empty;
            // The table queried is the one named after the worksheet, and ShrItems.IpccCategory is
            // dereferenced below, so a category must be selected before calling.
            query = "SELECT count(*) FROM " + WorksheetName + " WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            query += "ipcc_code = '" + EscapeLiteral(ShrItems.IpccCategory.IpccCode) + "'";
            DbCommand command = CmdFactory.getDbCommand();
            command.CommandText = query;
            Object obj = CmdExecutor.executeScalar(command);
            // A null or DBNull result is reported as zero rows. Otherwise the count is converted
            // to int.
            if (obj == DBNull.Value || obj == null) return 0;
            return Convert.ToInt32(obj);
        }

        /// <summary>
        /// Saves the remark.
        /// </summary>
        public override void SaveWorksheetRemark()
        {
            // A null remark is stored as an empty string. Single quotes are doubled in the same
            // way as EscapeLiteral, so a remark of it's becomes 'it''s' inside the statement.
            string remark = (WorksheetRemark ?? string.Empty).Replace("'", "''");
            string query = string.Empty;
            query = "UPDATE worksheet_remark_ext SET ";
            query += "remark = '" + remark + "' WHERE ";
            query += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            query += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            query += "worksheet = '" + EscapeLiteral(WorksheetName) + "' AND ";
            query += "ipcc_code = '" + EscapeLiteral(ShrItems.IpccCategory.IpccCode) + "'";
            DbCommand command = CmdFactory.getDbCommand();
            command.CommandText = query;
            // The zero test relies on executeNonQuery returning the number of affected rows. A
            // matching row is updated in place, and only when nothing was updated is a new row
            // inserted with the same key values.
            if (CmdExecutor.executeNonQuery(command) == 0)
            {
                //---Record does not exist in the database, so it has to be created.
                query = "INSERT INTO worksheet_remark_ext (inventory_id, country_code, worksheet, ipcc_code, remark) VALUES (";
                query += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                query += "'" + EscapeLiteral(ShrItems.Country.Code) + "', ";
                query += "'" + EscapeLiteral(WorksheetName) + "', ";
                query += "'" + EscapeLiteral(ShrItems.IpccCategory.IpccCode) + "', ";
                query += "'" + remark + "')";
                // The same command object is reused for the insert, with only its text replaced.
                command.CommandText = query;
                CmdExecutor.executeNonQuery(command);
            }
        }

        /// <summary>
        /// Fills the AD uncertainties.
        /// </summary>
        /// <param name="adLimits">The upper and lower AD limits.</param>
        /// <param name="param">The parameters to identify the record of interest.</param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Reads the AD limits for one category. Unlike the save method, the inventory comes
            // from param.InventoryId rather than the current inventory.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            sql += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + EscapeLiteral(param.IpccCategory.IpccCode) + "' AND ";
            // The key uses UncertaintiesWorksheetName instead of WorksheetName, so the uncertainty
            // rows can be filed under a different worksheet name than the remark rows.
            sql += "worksheet = '" + EscapeLiteral(UncertaintiesWorksheetName) + "'";
            cmd.CommandText = sql;
            // The limits are written only inside the callback, so the caller's existing values
            // stay in place unless a row is passed to it.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                // The unboxing casts need the column values to be boxed doubles. A NULL (DBNull)
                // or another numeric type would throw InvalidCastException.
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            }
            );
        }

        /// <summary>
        /// Fills the EF uncertainties.
        /// </summary>
        /// <param name="efLimits">The upper and lower EF limits.</param>
        /// <param name="param">The parameters to identify the record of interest.</param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Same lookup as the AD limits, narrowed by gas, because EF limits are stored once per
            // gas for each category.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            sql += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            sql += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + EscapeLiteral(param.IpccCategory.IpccCode) + "' AND ";
            sql += "worksheet = '" + EscapeLiteral(UncertaintiesWorksheetName) + "' AND ";
            // The gas id is numeric, so it is written without quotes.
            sql += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            }
            );

        }

        /// <summary>
        /// Saves the AD uncertainties.
        /// </summary>
        /// <param name="adLimits">The upper and lower AD limits.</param>
        /// <param name="param">The parameters to identify the record of interest.</param>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Update-or-insert of the AD limits. The key takes the inventory from
            // ShrItems.CurrentInventory, while param supplies only the IPCC category.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "UPDATE uncertainty_ad_ext SET ";
            // Limits go through Utilities.ToCultureInvariantString. A culture that writes 0.5 as
            // 0,5 would add an extra comma to the SET list and the VALUES list.
            sql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            sql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + EscapeLiteral(param.IpccCategory.IpccCode) + "' AND ";
            sql += "worksheet = '" + EscapeLiteral(UncertaintiesWorksheetName) + "'";
            cmd.CommandText = sql;
            // When the UPDATE changes no row, the INSERT below creates one with the same key and
            // limits. When a row already exists it is overwritten and no second row is added.
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                //---Record does not exist in the database, so it has to be created.
                sql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                sql += "'" + EscapeLiteral(ShrItems.Country.Code) + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + EscapeLiteral(param.IpccCategory.IpccCode) + "', ";
                sql += "'" + EscapeLiteral(UncertaintiesWorksheetName) + "', ";
                sql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Saves the EF uncertainties.
        /// </summary>
        /// <param name="efLimits">Theupper and lower limits for EF.</param>
        /// <param name="param">The parameters to identify the record of interest.</param>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Same update-or-insert flow as the AD save, with gas_id added to both the WHERE
            // clause and the inserted columns, so each gas of a category gets its own row.
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;
            sql = "UPDATE uncertainty_ef_ext SET ";
            sql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            sql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            sql += "WHERE ";
            sql += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "ipcc_code = '" + EscapeLiteral(param.IpccCategory.IpccCode) + "' AND ";
            sql += "worksheet = '" + EscapeLiteral(UncertaintiesWorksheetName) + "' AND ";
            sql += "gas_id = " + param.Gas.Id.ToString();
            cmd.CommandText = sql;
            if (CmdExecutor.executeNonQuery(cmd) == 0)
            {
                //---Record does not exist in the database, so it has to be created.
                sql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                sql += "'" + EscapeLiteral(ShrItems.Country.Code) + "', ";
                sql += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                sql += "'" + EscapeLiteral(param.IpccCategory.IpccCode) + "', ";
                sql += "'" + EscapeLiteral(UncertaintiesWorksheetName) + "', ";
                sql += param.Gas.Id.ToString() + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                sql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = sql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Fills the XML worksheet remark.
        /// </summary>
        /// <param name="xmlRootElement">The root element.</param>
        /// <param name="ipccCode">The ipcc code.</param>
        protected override void FillXmlWorksheetRemark(XmlElement xmlRootElement, string ipccCode)
        {
            // These element variables live outside the callback and are reassigned for each row,
            // so every record gets fresh elements.
            XmlElement xmlRecordElement;
            XmlElement xmlElement;
            XmlElement xmlDataElement;
            DbCommand cmd = CmdFactory.getDbCommand();
            // Namespace used for the nil attribute that marks a NULL remark.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string sql = "SELECT ipcc_code, remark FROM worksheet_remark_ext WHERE ";
            sql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            sql += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            sql += "worksheet = '" + EscapeLiteral(WorksheetName) + "' AND ";
            // Besides the requested category, rows with an empty IPCC code are included, so
            // remarks stored without a category are exported as well.
            sql += "(ipcc_code = '" + EscapeLiteral(ipccCode) + "' OR ipcc_code = '')";
            cmd.CommandText = sql;
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // Elements are created through the root's OwnerDocument, because
                // XmlNode.AppendChild throws ArgumentException for a node that belongs to a
                // different document.
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheetRemark");
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("worksheet");
                // The worksheet element takes the current WorksheetName rather than a column
                // value.
                xmlDataElement.InnerText = WorksheetName;
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                // ToString turns a NULL IPCC code into an empty string, so the element is always
                // present.
                xmlDataElement.InnerText = rd["ipcc_code"].ToString();
                xmlElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("remark");
                // A NULL remark does not become empty text. Instead the element gets a
                // namespace-qualified nil="true" attribute, which lets a reader tell a missing
                // remark from an empty one.
                if (rd["remark"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = (string)rd["remark"];
                }
                else
                {
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                }
                xmlElement.AppendChild(xmlDataElement);
                xmlRecordElement.AppendChild(xmlElement);
                // Each row adds its own record element under the root, in the order the reader
                // returns the rows.
                xmlRootElement.AppendChild(xmlRecordElement);
            }
            );
        }

        /// <summary>
        /// Clears the database tables.
        /// </summary>
        /// <param name="inventoryId">The inventory id.</param>
        /// <param name="ipccCode">The ipcc code.</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // Deletes this worksheet's rows for the given inventory and category in the current
            // country. The remark and uncertainty tables are not touched by this method.
            string sql = "DELETE FROM " + WorksheetName + " WHERE ";
            sql += "inventory_id = " + inventoryId.ToString() + " AND ";
            sql += "country_code = '" + EscapeLiteral(ShrItems.Country.Code) + "' AND ";
            sql += "ipcc_code = '" + EscapeLiteral(ipccCode) + "'";
            cmd.CommandText = sql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Doubles the single quotes of a value used inside an SQL string literal.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The value with doubled single quotes.</returns>
        private static string EscapeLiteral(string value)
        {
            // Null is treated as an empty value, and each single quote is doubled, so a'b becomes
            // a''b and stays one SQL string literal when it is placed between quotes.
            return (value ?? string.Empty).Replace("'", "''");
        }
        #endregion
    }
}
