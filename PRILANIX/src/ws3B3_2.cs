/*
 * Keeps one area record per inventory, country, IPCC code and pair of initial and final custom
 * land types, and turns those areas into a carbon stock figure. FillWorksheetData first brings the
 * stored rows into line with every pair of custom land types for the current category. It deletes
 * pairs that fail the checks and seeds empty rows through InitializeData. It then loads the rows
 * into the grid table whose columns InitializeIpccDataTable defines. ModifyRow writes edits back,
 * FillXmlWorksheetData and SaveXmlRecord move records through XML, and ComputeEmissions sums area
 * times each final type's annual emission factor. Most keys come from the shared ShrItems state:
 * the current country, IPCC category and inventory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.Collections;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using System.Collections.Generic;
using Spirit.TranslationManager;
using System.Globalization;
using Infragistics.Win;

namespace PRILANIX
{
    /// <summary>
    /// Has no emission factor table, activity list or uncertainty analysis table of its own. Grid
    /// rows are never inserted or deleted directly, because FillWorksheetData creates and removes
    /// them.
    /// </summary>
    internal class ws3B3_2 : AWorksheetExt, ICarbonStockChange
    {
        public ws3B3_2(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        /// <summary>
        /// No seeding happens here; InitializeData creates a row in every existing inventory when
        /// the worksheet is filled or a record is imported.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copies every row of the source inventory into the target inventory with one INSERT ...
        /// SELECT. The country, IPCC code, land type pair, area and documentation are kept, but
        /// record_id is not copied. Rows already present in the target are not checked first.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "INSERT INTO worksheet_3B3_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            myCommandText += "area, documentation) ";
            myCommandText += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            myCommandText += "area, documentation ";
            myCommandText += "FROM worksheet_3B3_2 WHERE ";
            myCommandText += "inventory_id = " + sourceInventory.InventoryId.ToString();

            cmd.CommandText = myCommandText;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Rebuilds the grid table schema and resets Parameters and RowIdentifier, so it must run
        /// before FillWorksheetData adds rows. Land type conversion data is loaded on demand first
        /// because LandTypeIdInitial is needed below to pick the initial custom table.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // Rows are told apart by the two RowIdentifierParameter entries added below: the names
            // of the initial and the final custom land type.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();

            #region record_id
            column = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            #endregion

            #region LandTypeInit
            column = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            #endregion

            #region CustomLandTypeInit
            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The label comes from a subquery that looks up custom_name in the table for the
            // category's initial land type, correlated on this table's clt_id_init.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init") { Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial) + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)" });
            #endregion

            #region LandTypeFinal
            column = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);
            #endregion

            #region CustomLandTypeFinal
            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;
            ipccDataTable.Columns.Add(column);

            // The final side reads custom_name from custom_grassland_type, correlated on
            // clt_id_final.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(column.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final") { Expression = "(SELECT clt.custom_name FROM custom_grassland_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)" });
            #endregion

            #region area
            column = new DataColumn("area", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);

            // Only area is registered as a timeseries parameter, as activity data. The area_max
            // and ef_value columns are shown values filled by FillWorksheetData and never saved by
            // ModifyRow.
            Parameters.Add(new TimeseriesParameter<double?, int>(column, Area, ParameterType.ActivityData));
            #endregion

            #region area_max
            // Filled with the matching area from afolu_area_entry for the inventory year, or 0
            // when there is none.
            column = new DataColumn("area_max", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            #endregion

            #region ef_value
            // Filled with the AnnualEmissionFactor of the row's final custom grassland type.
            column = new DataColumn("ef_value", Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(column);
            #endregion

            #region documentation
            column = new DataColumn("documentation", System.Type.GetType("System.String"));
            column.AllowDBNull = true;
            ipccDataTable.Columns.Add(column);
            #endregion
        }

        /// <summary>
        /// Runs in two phases. First, every initial custom type is paired with every final custom
        /// type; for example, 2 initial and 3 final types give 6 pairs. Each pair is checked and
        /// its rows are removed or seeded. Second, the rows of the current inventory are read into
        /// the grid table.
        /// </summary>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = "";

            ipccDataTable.Clear();

            try
            {
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                foreach (ICustomLandType cltI in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltF in ltFinal.ListCustomLandType)
                    {
                        // Final types that are not managed are skipped entirely, so their existing
                        // rows are neither deleted nor seeded.
                        if (cltF.LandTypeCommonData.Managed)
                        {
                            // A managed final type whose SoilTypeId is not 7 loses its rows.
                            // DeleteInvalidRecords matches on the final id alone, so rows for
                            // every initial type and every inventory go at once.
                            if (cltF.LandTypeCommonData.SoilTypeId != 7)
                            {
                                DeleteInvalidRecords(cltF);
                            }
                            else if (!LandTypeCommonData.IsTransissionValid(cltI, cltF))
                            {
                                // A pair that IsTransissionValid rejects is removed through
                                // DeleteTransition.
                                LandTypeCommonData.DeleteTransition("worksheet_3B3_2", cltI, cltF);
                            }
                            else
                            {
                                // A valid pair gets an empty row in each inventory that lacks one;
                                // existing rows are left as they are.
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltI, cltF);
                            }
                        }
                    }
                }

                // The LEFT JOIN keeps worksheet rows that have no matching area entry; area_max is
                // then DBNull and becomes 0 below. Area entries are matched on the current
                // inventory year, the category's two land type ids and both custom ids.
                myCommandText = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.area, ";
                myCommandText += "a.documentation, b.area as area_max ";
                myCommandText += "FROM worksheet_3B3_2 a ";
                myCommandText += "LEFT JOIN afolu_area_entry b ON (";
                myCommandText += "b.tyear = " + ShrItems.CurrentInventory.Year.ToString() + " AND ";                
                myCommandText += "b.country_code = a.country_code AND ";
                myCommandText += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
                myCommandText += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
                myCommandText += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                myCommandText += "b.land_type_custom_id_final = a.clt_id_final) ";                
                myCommandText += "WHERE ";
                myCommandText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                myCommandText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                myCommandText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                cmd.CommandText = myCommandText;

                CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
                {
                    // A row whose final id does not resolve to a CustomLandTypeGrassland is left
                    // out, so the grid can show fewer rows than the table holds.
                    ICustomLandType cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]);

                    if (cltFinal is CustomLandTypeGrassland)
                    {
                        DataRow row = ipccDataTable.NewRow();

                        // record_id is carried into the grid row so that ModifyRow can find the
                        // database row again.
                        row["record_id"] = rd["record_id"];
                        row["LandTypeInit"] = ltInitial;
                        row["LandTypeFinal"] = ltFinal;
                        row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                        row["CustomLandTypeFinal"] = cltFinal;
                        row["area"] = rd["area"];
                        row["area_max"] = rd["area_max"] == DBNull.Value ? 0 : rd["area_max"];
                        row["ef_value"] = ((CustomLandTypeGrassland)cltFinal).AnnualEmissionFactor;
                        row["documentation"] = rd["documentation"];

                        ipccDataTable.Rows.Add(row);
                    }
                });
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Grid inserts are not written to the database; every row already exists because
        /// FillWorksheetData seeds one per land type pair.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        /// <summary>
        /// Saves only area and documentation, matched by record_id. The land type pair and the
        /// shown columns are never changed from the grid.
        /// </summary>
        protected override void ModifyRow(DataRow row)
        {
            string myCommandText = "";
            DbCommand cmd = CmdFactory.getDbCommand();

            myCommandText = "UPDATE worksheet_3B3_2 SET ";
            myCommandText += "area = " + Utilities.FormatNumberToQueryValue(row["area"]) + ", ";
            myCommandText += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";                        
            myCommandText += "WHERE record_id = " + row["record_id"].ToString();

            cmd.CommandText = myCommandText;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Grid deletions are not written to the database; rows go only through the checks in
        /// FillWorksheetData, DeleteInvalidRecords or ClearDatabaseTables.
        /// </summary>
        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Nothing is set up here; each row's emission factor is taken from its final custom
        /// grassland type.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            return;
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            return;
        }

        /// <summary>
        /// Passes an empty ipccCode96, so GetCarbonStockData filters out no aggregate code.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, String.Empty);
        }

        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, String ipccCode96)
        {
            // The default result is gas 1 at zero Gg. It is returned as is when the year has no
            // inventory.
            Emission emission = new Emission(1, 0, Unit.UnitType.Gg.ToString());

            //Only CO₂ emission and removals are computed in this worksheet
            if (gasId != 1)
            {
                // Any other gas gets a zero emission tagged with the requested gas id.
                return new Emission(gasId, 0, Unit.UnitType.Gg.ToString());
            }

            int inventoryId = 0;

            try
            {
                // A year with no inventory makes GetIdByYear throw ArgumentOutOfRangeException,
                // which is turned into the zero result instead of an error.
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException)
            {
                //Ignorar la excepción
                return emission;
            }

            // Each code's carbon stock list is converted and added with Emission's + operator, so
            // the result is the total over all codes in the list.
            foreach (String ipccCode in ipccCodeList)
            {
                IList<CarbonStockData> carbonStockDataList = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                emission += CarbonStockData.ComputeEmissions(carbonStockDataList);
            }

            return emission;
        }

        /// <summary>
        /// Returns null rather than an empty list, so callers must handle null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads the activity data limits stored under worksheet tag 'worksheet_3B3_1' for
        /// param.InventoryId. If no row matches, adLimits keeps its previous values; if several
        /// match, the last one read wins.
        /// </summary>
        public override void FillAdUncertainties( AdLimits adLimits , CrateUncertaintyParams param )
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            myCommandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            myCommandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            myCommandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            myCommandText += "worksheet = 'worksheet_3B3_1'";

            cmd.CommandText = myCommandText;

            CmdExecutor.executeReader(cmd, delegate( IDataRecord data )
                {
                    // These are direct casts, so a NULL limit column makes them throw
                    // InvalidCastException.
                    adLimits.LowerLimit = (double)data["ad_u_lower"];
                    adLimits.UpperLimit = (double)data["ad_u_upper"];
                } );
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties, with gas_id added to the key.
        /// </summary>
        public override void FillEfUncertainties( EfLimits efLimits , CrateUncertaintyParams param )
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            myCommandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            myCommandText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            myCommandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            myCommandText += "worksheet = 'worksheet_3B3_1' AND ";
            myCommandText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = myCommandText;

            CmdExecutor.executeReader( cmd , delegate( IDataRecord data )
            {
                efLimits.LowerLimit = ( double ) data[ "ef_u_lower" ];
                efLimits.UpperLimit = ( double ) data[ "ef_u_upper" ];
            } );
        }

        /// <summary>
        /// Works as an upsert: the UPDATE runs first and the INSERT only when it touched no row. It
        /// is keyed on ShrItems.CurrentInventory, not on the inventory in param.
        /// </summary>
        public override void SaveAdUncertainties( AdLimits adLimits , CrateUncertaintyParams param )
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "UPDATE uncertainty_ad_ext SET ";
            myCommandText += "ad_u_lower = " + Utilities.ToCultureInvariantString( adLimits.LowerLimit ) + ", ";
            myCommandText += "ad_u_upper = " + Utilities.ToCultureInvariantString( adLimits.UpperLimit ) + " ";
            myCommandText += "WHERE ";
            myCommandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            myCommandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            myCommandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            myCommandText += "worksheet = 'worksheet_3B3_1'";

            cmd.CommandText = myCommandText;

            // executeNonQuery's return value is used as the affected row count to decide whether a
            // row must be created.
            if ( CmdExecutor.executeNonQuery( cmd ) == 0 )
            {
                myCommandText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                myCommandText += "'" + ShrItems.Country.Code + "', ";
                myCommandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                myCommandText += "'" + param.IpccCategory.IpccCode + "', ";
                myCommandText += "'worksheet_3B3_1', ";
                myCommandText += Utilities.ToCultureInvariantString( adLimits.LowerLimit ) + ", ";
                myCommandText += Utilities.ToCultureInvariantString( adLimits.UpperLimit ) + ")";

                cmd.CommandText = myCommandText;

                CmdExecutor.executeNonQuery( cmd );
            }
        }

        /// <summary>
        /// Same upsert as SaveAdUncertainties, with gas_id in both the WHERE clause and the
        /// inserted values.
        /// </summary>
        public override void SaveEfUncertainties( EfLimits efLimits , CrateUncertaintyParams param )
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "UPDATE uncertainty_ef_ext SET ";
            myCommandText += "ef_u_lower = " + Utilities.ToCultureInvariantString( efLimits.LowerLimit ) + ", ";
            myCommandText += "ef_u_upper = " + Utilities.ToCultureInvariantString( efLimits.UpperLimit ) + " ";
            myCommandText += "WHERE ";
            myCommandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            myCommandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            myCommandText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            myCommandText += "worksheet = 'worksheet_3B3_1' AND ";
            myCommandText += "gas_id = " + param.Gas.Id.ToString();

            cmd.CommandText = myCommandText;

            if ( CmdExecutor.executeNonQuery( cmd ) == 0 )
            {
                myCommandText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                myCommandText += "'" + ShrItems.Country.Code + "', ";
                myCommandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                myCommandText += "'" + param.IpccCategory.IpccCode + "', ";
                myCommandText += "'worksheet_3B3_1', ";
                myCommandText += param.Gas.Id.ToString() + ", ";
                myCommandText += Utilities.ToCultureInvariantString( efLimits.LowerLimit ) + ", ";
                myCommandText += Utilities.ToCultureInvariantString( efLimits.UpperLimit ) + ")";

                cmd.CommandText = myCommandText;

                CmdExecutor.executeNonQuery( cmd );
            }
        }

        /// <summary>
        /// Writes one record/worksheet3B32 element per row of the current inventory and code. Land
        /// type ids are exported as stored. The country code is taken from ShrItems, not from the
        /// row.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            // Null values are written as elements carrying a nil attribute in this namespace, not
            // left out. SaveXmlRecord looks for that attribute by the name xsi:nil and reads it
            // back as NULL.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            string myCommandText = "SELECT clt_id_init, clt_id_final, area, documentation ";
            myCommandText += "FROM worksheet_3B3_2 WHERE ";
            myCommandText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            myCommandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            myCommandText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = myCommandText;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                XmlElement xmlWorksheetElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B32");
                XmlElement xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit"); xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal"); xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("area");
                // The area is formatted with Utilities.ToCultureInvariantString, and SaveXmlRecord
                // parses it back with the invariant culture.
                if (rd["area"] != DBNull.Value) xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["area"]);
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value) xmlDataElement.InnerText = (string)rd["documentation"];
                else xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWorksheetElement.AppendChild(xmlDataElement);

                xmlRecordElement.AppendChild(xmlWorksheetElement);

                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Reads the elements forward with ReadToFollowing, so they must appear in this order:
        /// countryCode, ipccCode, cltIdInit, cltIdFinal, area, documentation. A record whose code
        /// is not in ipccList returns before handleIpccCode is called, so nothing is saved for it.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();

            string myCommandText;

            xmlRecord.ReadToFollowing("countryCode"); string countryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode"); string ipccCode = xmlRecord.ReadString();

            if (!ipccList.Contains(ipccCode))
            {
                return;
            }

            handleIpccCode(ipccCode);

            // Conversion data is loaded on demand because LandTypeIdInitial picks which import id
            // map the initial custom id is looked up in.
            IpccCategory iC = Managers.MngIpccCategory.GetItem(ipccCode);
                    
            if (iC.LandTypeConversionDataEmpty)
            {
                iC.FillLandTypeConversionData();
            }

            int ltiId = iC.LandTypeIdInitial;

            xmlRecord.ReadToFollowing("cltIdInit");
            string cltIdInit = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("area");
            string area;
            // A nil area becomes the SQL literal NULL. Text that does not parse also becomes NULL;
            // for example, "1.5e3" parses with the invariant culture to 1500, while "abc" gives
            // NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true") { area = "NULL"; }
            else
            {
                double areaValue;
                area = double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out areaValue)
                    ? Utilities.ToCultureInvariantString(areaValue)
                    : "NULL";
            }

            xmlRecord.ReadToFollowing("documentation"); string documentation;
            if (xmlRecord.GetAttribute("xsi:nil") == "true") { documentation = "NULL"; }
            else { documentation = "'" + EscapeSqlText(xmlRecord.ReadString()) + "'"; }

            // Imported custom ids are mapped through LandType.LandTypeImportIds: the initial id
            // under the category's initial land type and the final id under land type 3. If either
            // id has no mapping, the record is dropped. For example, initial "12" with a map entry
            // from 12 to 40 is inserted as clt_id_init 40.
            if (LandType.LandTypeImportIds[ltiId].ContainsKey(Convert.ToInt32(cltIdInit)) &&
                LandType.LandTypeImportIds[3].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {
                myCommandText = "INSERT INTO worksheet_3B3_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                myCommandText += "area, documentation) VALUES (";
                myCommandText += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + EscapeSqlText(countryCode) + "', '" + EscapeSqlText(ipccCode) + "', ";
                myCommandText += LandType.LandTypeImportIds[ltiId][Convert.ToInt32(cltIdInit)] + ", ";
                myCommandText += LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)] + ", ";
                myCommandText += area + ", ";
                myCommandText += documentation + ")";

                cmd.CommandText = myCommandText;

                CmdExecutor.executeNonQuery(cmd);

                // Seeds empty rows for the same mapped pair in the other inventories; the current
                // inventory is skipped because its row was just inserted.
                InitializeData(countryCode, ipccCode, 
                    Managers.MngLandType.GetItem(ltiId).GetCustomLandType(LandType.LandTypeImportIds[ltiId][Convert.ToInt32(cltIdInit)]), 
                    Managers.MngLandType.GetItem(3).GetCustomLandType(LandType.LandTypeImportIds[3][Convert.ToInt32(cltIdFinal)]));
            }
        }

        /// <summary>
        /// Deletes the rows for the given inventory and code. The country comes from
        /// LandType.LandTypeImportCountryCode rather than from ShrItems.Country.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "DELETE FROM worksheet_3B3_2 WHERE ";
            myCommandText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            myCommandText += "inventory_id = " + inventoryId.ToString() + " AND ";
            myCommandText += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = myCommandText;

            CmdExecutor.executeNonQuery(cmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's CO2 in Gg to em_co2, which must already hold a double for the
            // cast to work. IpccCode96 is passed so that the aggregates 5A, 5B and 5E add zero.
            row["em_co2"] = (double)row["em_co2"] +
                ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
        }

        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            return;
        }

        /// <summary>
        /// Returns true when at least one row exists for this exact five-part key.
        /// </summary>
        public bool DataInitialized(String countryCode, Int32 inventoryId, String ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "SELECT COUNT(*) FROM worksheet_3B3_2 WHERE ";
            myCommandText += "inventory_id = " + inventoryId.ToString() + " AND ";
            myCommandText += "country_code = '" + EscapeSqlText(countryCode) + "' AND ";
            myCommandText += "ipcc_code = '" + EscapeSqlText(ipccCode) + "' AND ";
            myCommandText += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            myCommandText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = myCommandText;

            // Unboxing with (int) only works if the provider returns COUNT(*) as Int32; any other
            // type throws InvalidCastException.
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For each existing inventory, where the key is the inventory id, inserts a row with NULL
        /// area and documentation unless DataInitialized finds one. This makes repeated calls add
        /// nothing new. For example, with 3 inventories and a row already in one, 2 rows are
        /// inserted.
        /// </summary>
        public void InitializeData(String countryCode, String ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            foreach (KeyValuePair<int, short> inventory in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, inventory.Key, ipccCode, cltI, cltF))
                {
                    myCommandText = "INSERT INTO worksheet_3B3_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    myCommandText += "area, documentation) VALUES (";
                    myCommandText += inventory.Key + ", '";
                    myCommandText += EscapeSqlText(countryCode) + "', '";
                    myCommandText += EscapeSqlText(ipccCode) + "', ";
                    myCommandText += cltI.Id.ToString() + ", " + cltF.Id.ToString() + ", NULL, NULL)";

                    cmd.CommandText = myCommandText;

                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }

        /// <summary>
        /// Removes rows by country, code and final id across all inventories and all initial types.
        /// </summary>
        public void DeleteInvalidRecords(ICustomLandType cltF)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "DELETE FROM worksheet_3B3_2 WHERE ";
            myCommandText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            myCommandText += "ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            myCommandText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = myCommandText;

            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Passes an empty ipccCode96, so no aggregate code filter applies.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, String.Empty);
        }

        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, String ipccCode96)
        {
            // The aggregate codes 5A, 5B and 5E get an empty list, so ComputeEmissions adds
            // nothing for them.
            if (ipccCode96 == "5A" || ipccCode96 == "5B" || ipccCode96 == "5E")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string myCommandText = string.Empty;

            myCommandText = "SELECT ws.area, ws.clt_id_final ";
            myCommandText += "FROM worksheet_3B3_2 ws ";
            myCommandText += "WHERE ";
            myCommandText += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            myCommandText += "ws.country_code = '" + countryCode + "' AND ";
            myCommandText += "ws.ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = myCommandText;

            // Accumulates area times AnnualEmissionFactor. For example, 100 ha at 0.5 plus 20 ha
            // at 2 gives 90.
            double carbonStock = 0;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                // The final id is looked up under land type 3; ids that do not resolve to
                // CustomLandTypeGrassland add nothing.
                CustomLandTypeGrassland cltFinal = Managers.MngLandType.GetItem(3).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeGrassland;

                if (cltFinal != null)
                {
                    // A NULL area is read through Convert2DoubleOrDefault with a default of 0.
                    carbonStock += Utilities.Convert2DoubleOrDefault(rd["area"], 0) * cltFinal.AnnualEmissionFactor;
                }
            });

            // Always returns a single SoilsOrganic entry in unit "t", even when no rows match and
            // the total is 0.
            return new List<CarbonStockData>() {
                    new CarbonStockData(CarbonStockType.SoilsOrganic,
                                        carbonStock,
                                        "t") };
        }

        /// <summary>
        /// Doubles single quotes for use inside SQL string literals; null stays null.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private String SubcategoriesForReportingYear
        {
            // Localized header passed as the label of both row identifier parameters.
            get { return getText(LocRes.Table6Name2006); }
        }

        private String Area
        {
            // Localized area label with " (ha)" appended, used as the name of the area timeseries
            // parameter.
            get { return String.Format("{0} (ha)", getText(LocRes.Area)); }
        }

        private String EmissionFactor
        {
            // Joins two localized texts, the annual emission factor label and a content label,
            // with a space between them.
            get { return String.Format("{0} {1}", getText(LocRes.AnnualEmissionFactor), getText(LocRes.tCDMNContent)); }
        }
    }
}
