/*
 * Reads and writes a parameter row keyed by inventory id and country code in the
 * worksheet_3A_params table, and moves those rows to and from XML. Each method builds its SQL as
 * text, gets a fresh command from the shared command factory and runs it through the shared
 * executor. SaveChanges and GetParams take inventory and country from their arguments. Export and
 * import use the current inventory and country held in the shared items, and clearing pairs an
 * argument inventory with the shared country. Export writes seven value elements in a fixed order,
 * and import reads them forward-only in that same order.
 */
using System;

using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Keeps no data of its own beyond references to shared singletons, so every public method goes
    /// straight to the database.
    /// </summary>
    internal class Ws3AParametersProvider
    {
        private SharedItems ShrItems { get; set; }
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        /// <summary>
        /// Captures the singleton instances once, so the database manager's factory and executor
        /// must exist before this provider is created, and later replacements of them are not seen
        /// by it.
        /// </summary>
        public Ws3AParametersProvider()
        {
            ShrItems = SharedItems.Instance;
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;
        }

        /// <summary>
        /// Works as an upsert for the given inventory and country: an UPDATE runs first, and only
        /// when it touches zero rows is an INSERT with the same seven values issued. If several
        /// rows match, all of them are updated and no insert happens.
        /// </summary>
        public void SaveChanges(int inventoryId, string countryCode, ws3AParams ws3AParams)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string strSqlSelect = string.Empty;

            strSqlSelect = @"UPDATE worksheet_3A_params SET ";
            strSqlSelect += @"compost_applied = " + Utilities.FormatNumberToQueryValue(ws3AParams.CompostApplied) + ", ";
            strSqlSelect += @"sewage_sludge_applied = " + Utilities.FormatNumberToQueryValue(ws3AParams.SewageSludgeApplied) + ", ";
            strSqlSelect += @"other_organic = " + Utilities.FormatNumberToQueryValue(ws3AParams.OtherOrganicAmendments) + ", ";
            strSqlSelect += @"manure_feed = " + Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfManureUsedForFeed) + ", ";
            strSqlSelect += @"manure_fuel = " + Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfManureUsedForFuel) + ", ";
            strSqlSelect += @"manure_construction = " + Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfManureUsedForConstruction) + ", ";
            strSqlSelect += @"n_to_flooded_rice = " + Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfNAppliedToFloodedRice) + " ";
            strSqlSelect += @"WHERE country_code = " + Utilities.FormatStringToQueryValue(countryCode) + " AND ";
            strSqlSelect += @"inventory_id = " + Utilities.FormatNumberToQueryValue(inventoryId);

            cmd.CommandText = strSqlSelect;

            // The affected-row count decides between update and insert; a count of 0 is taken to
            // mean no row exists yet for this inventory and country.
            int rowsAffected = CmdExecutor.executeNonQuery(cmd);

            if (rowsAffected == 0)
            {
                // The same command object is reused with new text, and the column order listed
                // here must match the order of the values appended below.
                strSqlSelect = string.Format(@"INSERT INTO worksheet_3A_params (inventory_id, country_code, compost_applied, sewage_sludge_applied, 
                                                                        other_organic, manure_feed, manure_fuel, manure_construction, n_to_flooded_rice) 
                                          VALUES ("
                                                    );
                strSqlSelect += Utilities.FormatNumberToQueryValue(inventoryId) + @", ";
                strSqlSelect += Utilities.FormatStringToQueryValue(countryCode) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.CompostApplied) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.SewageSludgeApplied) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.OtherOrganicAmendments) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfManureUsedForFeed) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfManureUsedForFuel) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfManureUsedForConstruction) + @", ";
                strSqlSelect += Utilities.FormatNumberToQueryValue(ws3AParams.FractionOfNAppliedToFloodedRice) + @") ";
                cmd.CommandText = strSqlSelect;

                CmdExecutor.executeNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns a new object filled from the first matching row; if no row matches, all seven
        /// properties keep the double default 0.0. Each column is converted with 0.0 passed as the
        /// fallback value.
        /// </summary>
        public ws3AParams GetParams(int inventoryID, string countryCode)
        {
            ws3AParams ws3AParams = new ws3AParams();

            DbCommand cmd = CmdFactory.getDbCommand();
            string strSqlSelect = string.Empty;

            // TOP 1 limits the result to one row, so the delegate runs at most once; the inventory
            // id is formatted straight into the text, while the country code goes through
            // FormatStringToQueryValue.
            strSqlSelect = string.Format(@"SELECT TOP 1 compost_applied, sewage_sludge_applied, other_organic, manure_feed, manure_fuel, manure_construction, n_to_flooded_rice
                  FROM worksheet_3A_params
                  WHERE inventory_id = {0}
                    AND country_code = {1}",
                    inventoryID, Utilities.FormatStringToQueryValue(countryCode));
            cmd.CommandText = strSqlSelect;

            // The executor calls this delegate for each returned row, and it writes into the
            // captured object that is returned below.
            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord data)
                {
                    ws3AParams.CompostApplied = Utilities.Convert2DoubleOrDefault(data["compost_applied"], 0.0);
                    ws3AParams.FractionOfManureUsedForConstruction = Utilities.Convert2DoubleOrDefault(data["manure_construction"], 0.0);
                    ws3AParams.FractionOfManureUsedForFeed = Utilities.Convert2DoubleOrDefault(data["manure_feed"], 0.0);
                    ws3AParams.FractionOfManureUsedForFuel = Utilities.Convert2DoubleOrDefault(data["manure_fuel"], 0.0);
                    ws3AParams.FractionOfNAppliedToFloodedRice = Utilities.Convert2DoubleOrDefault(data["n_to_flooded_rice"], 0.0);
                    ws3AParams.OtherOrganicAmendments = Utilities.Convert2DoubleOrDefault(data["other_organic"], 0.0);
                    ws3AParams.SewageSludgeApplied = Utilities.Convert2DoubleOrDefault(data["sewage_sludge_applied"], 0.0);
                }
            );

            return ws3AParams;
        }

        /// <summary>
        /// Appends one record element per matching row under the given root, each holding a
        /// worksheet3AParams element with seven value children, and zero rows append nothing. Rows
        /// are selected by the current inventory and country from the shared items; with no TOP 1
        /// here, several matching rows give several records.
        /// </summary>
        public void ExportCalculationParams2Xml(XmlElement xmlRootElement)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            // Namespace of the nil attribute used to mark database NULLs as XML Schema nil values.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string strSqlSelect = @"SELECT compost_applied, sewage_sludge_applied, other_organic, manure_feed, ";
            strSqlSelect += @"manure_fuel, manure_construction, n_to_flooded_rice ";
            strSqlSelect += @"FROM worksheet_3A_params WHERE ";
            strSqlSelect += @"inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + @" AND ";
            strSqlSelect += @"country_code = " + Utilities.FormatStringToQueryValue(ShrItems.Country.Code);

            cmd.CommandText = strSqlSelect;

            CmdExecutor.executeReader(cmd,
                delegate(IDataRecord rd)
                {
                    // Elements are created from the root's owner document so they can be appended
                    // under it, so the root must belong to a document.
                    XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                    XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3AParams");

                    XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("compostApplied");
                    // A database NULL becomes an empty element with nil set to true; any other
                    // value is written as culture-invariant text, which the import side parses
                    // with the invariant culture.
                    if (rd["compost_applied"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["compost_applied"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("sewageSludgeApplied");
                    if (rd["sewage_sludge_applied"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["sewage_sludge_applied"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("otherOrganic");
                    if (rd["other_organic"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["other_organic"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("manureFeed");
                    if (rd["manure_feed"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["manure_feed"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("manureFuel");
                    if (rd["manure_fuel"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["manure_fuel"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("manureConstruction");
                    if (rd["manure_construction"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["manure_construction"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("nToFloodedRice");
                    if (rd["n_to_flooded_rice"] != DBNull.Value)
                    {
                        xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["n_to_flooded_rice"]);
                    }
                    else
                    {
                        xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                    }
                    xmlElement.AppendChild(xmlDataElement);


                    // The record is attached to the root only after all seven children have been
                    // built.
                    xmlRecordElement.AppendChild(xmlElement);
                    xmlRootElement.AppendChild(xmlRecordElement);

                });
        }

        /// <summary>
        /// Reads seven values by moving forward from the reader's current position to each named
        /// element in export order; if any element is not found, the method returns and nothing is
        /// inserted. The search is not limited to the current record, and the reader cannot move
        /// back, so elements must appear in the order the export writes them. When all seven are
        /// found, a new row is inserted without checking for an existing one, using the current
        /// inventory and country from the shared items.
        /// </summary>
        public void ImportCalculationParamsFromXml(XmlReader xmlRecord)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            if (!xmlRecord.ReadToFollowing("compostApplied")) return;
            string compostApplied;
            // The nil marker is matched by the qualified name xsi:nil, so it is recognized only
            // under that prefix; a nil value becomes the literal NULL, which FormatImportedNumber
            // lets through.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                compostApplied = "NULL";
            }
            else
            {
                // ReadString returns the element's text content and moves past it, ready for the
                // next forward search; an empty element gives an empty string.
                compostApplied = xmlRecord.ReadString();
            }

            if (!xmlRecord.ReadToFollowing("sewageSludgeApplied")) return;
            string sewageSludgeApplied;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                sewageSludgeApplied = "NULL";
            }
            else
            {
                sewageSludgeApplied = xmlRecord.ReadString();
            }

            if (!xmlRecord.ReadToFollowing("otherOrganic")) return;
            string otherOrganic;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                otherOrganic = "NULL";
            }
            else
            {
                otherOrganic = xmlRecord.ReadString();
            }

            if (!xmlRecord.ReadToFollowing("manureFeed")) return;
            string manureFeed;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                manureFeed = "NULL";
            }
            else
            {
                manureFeed = xmlRecord.ReadString();
            }

            if (!xmlRecord.ReadToFollowing("manureFuel")) return;
            string manureFuel;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                manureFuel = "NULL";
            }
            else
            {
                manureFuel = xmlRecord.ReadString();
            }

            if (!xmlRecord.ReadToFollowing("manureConstruction")) return;
            string manureConstruction;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                manureConstruction = "NULL";
            }
            else
            {
                manureConstruction = xmlRecord.ReadString();
            }

            if (!xmlRecord.ReadToFollowing("nToFloodedRice")) return;
            string nToFloodedRice;
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
            {
                nToFloodedRice = "NULL";
            }
            else
            {
                nToFloodedRice = xmlRecord.ReadString();
            }

            // Every value passes through FormatImportedNumber before it reaches the SQL text, so
            // one non-numeric entry throws before the command runs.
            string strSqlSelect = string.Format(@"INSERT INTO worksheet_3A_params (inventory_id, country_code, compost_applied, sewage_sludge_applied, 
                                                                     other_organic, manure_feed, manure_fuel, manure_construction, 
                                                                     n_to_flooded_rice)
                                    VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                    ShrItems.CurrentInventory.InventoryId, Utilities.FormatStringToQueryValue(ShrItems.Country.Code), FormatImportedNumber(compostApplied),
                    FormatImportedNumber(sewageSludgeApplied), FormatImportedNumber(otherOrganic),
                    FormatImportedNumber(manureFeed), FormatImportedNumber(manureFuel),
                    FormatImportedNumber(manureConstruction), FormatImportedNumber(nToFloodedRice));
            cmd.CommandText = strSqlSelect;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Turns an imported string into SQL number text. It first tries an invariant-culture float
        /// parse, which accepts a sign, a decimal point and an exponent but no thousands
        /// separators: "1.5e-3" parses to 0.0015 and is formatted as a double. "NULL", empty or
        /// whitespace-only text fails the parse and is passed on as a string to the same formatter.
        /// Anything else, such as "1,5" or "abc", raises FormatException.
        /// </summary>
        private static string FormatImportedNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                return Utilities.FormatNumberToQueryValue(number);
            }
            if (string.IsNullOrWhiteSpace(value) || value == "NULL")
            {
                return Utilities.FormatNumberToQueryValue(value);
            }
            throw new FormatException("Invalid numeric value in imported XML data.");
        }

        /// <summary>
        /// Deletes every row for the given inventory under the current country from the shared
        /// items, not a country passed in, so rows for that inventory under other countries stay.
        /// </summary>
        public void ClearCalculationParamsDatabaseTable(int inventoryId)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string strSqlSelect = string.Format("DELETE FROM worksheet_3A_params WHERE inventory_id = {0} AND country_code = {1}", inventoryId, Utilities.FormatStringToQueryValue(ShrItems.Country.Code));
            cmd.CommandText = strSqlSelect;

            CmdExecutor.executeNonQuery(cmd);
        }
    }
}
