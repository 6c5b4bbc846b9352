/*
 * Keeps a worksheet of annual wood removal records in table worksheet_3B1_2, one per inventory,
 * country, IPCC code and pair of initial and final custom land types. Filling the grid first walks
 * every pairing of the category's initial and final custom land types, calling DeleteTransition
 * for invalid pairs and InitializeData for valid ones. It then reads the rows back and adds the
 * final type's BCEF, ratio and carbon fraction. Carbon loss per row is removal × BCEF × (1 +
 * ratio) × carbon fraction, summed into CarbonStockData and then into emissions for gas id 1.
 * Inventory copy, XML export and import, uncertainty limits and reset round out the persistence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Declares no fields of its own; all state lives in the database or comes from the base class
    /// (ShrItems, Parameters, RowIdentifier, CmdFactory, CmdExecutor), so each method re-reads what
    /// it needs.
    /// </summary>
    class ws3B1_2:AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        /// <summary>
        /// Constructora que crea también el gestor de perturbaciones
        /// </summary>
        /// <param name="worksheetName">Nombre de tabla hija</param>
        /// <param name="xmlElementName">Nombre del elemento en XML</param>
        public ws3B1_2(string worksheetName, string xmlElementName):base(worksheetName, xmlElementName) {
        }

        /// <summary>
        /// Does nothing because rows are created by InitializeData, which FillWorksheetData and
        /// SaveXmlRecord call, not when an inventory is set up.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) {
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) {
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) {
        }

        /// <summary>
        /// Copies every row of the source inventory into the target with a single INSERT ... SELECT
        /// that replaces only inventory_id. record_id is not in the column list, and bcef, ratio
        /// and carbon_fraction are not stored, so only the land type pair, removal and
        /// documentation carry over.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            #region Worksheet Hija

            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = String.Empty;

            strSQL = "INSERT INTO worksheet_3B1_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "annual_wood_removal, documentation) ";
            // The target id is written as a literal in the SELECT list, so every copied row gets
            // it while the other columns come from the source row.
            strSQL += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, clt_id_init, clt_id_final, ";
            strSQL += "annual_wood_removal, documentation ";
            strSQL += "FROM worksheet_3B1_2 WHERE ";
            strSQL += "inventory_id = " + sourceInventory.InventoryId.ToString();

            dbCmd.CommandText = strSQL;

            CmdExecutor.executeNonQuery(dbCmd);

            #endregion
        }

        #region Agricultural Sources worksheet data methods

        /// <summary>
        /// Sobrecarga de la fachada que rellena la tabla con la estructura de datos
        /// </summary>
        /// <param name="ipccDataTable">Tabla.</param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows and columns are both cleared so the schema is rebuilt from nothing on each
            // call. Parameters and RowIdentifier are also reset below, so nothing from an earlier
            // category survives.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            DataColumn column = null;

            // Conversion data are filled on demand before LandTypeIdInitial is read for the
            // custom-name subquery further down.
            if(ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            Parameters.Clear();

            #region Parameters

            #region RecordId

            // Nullable key that ModifyRow later uses as the only condition of its UPDATE.
            column = new DataColumn("record_id", Type.GetType("System.Int32"));
            column.AllowDBNull = true;

            ipccDataTable.Columns.Add(column);

            #endregion

            #region LandTypeInit (LandType object)

            // Holds LandType objects rather than ids, read-only because the grid only displays
            // them. FillWorksheetData sets every row to the category's initial land type.
            column = new DataColumn("LandTypeInit", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;

            ipccDataTable.Columns.Add(column);

            #endregion

            #region CustomLandTypeInit (ICustomLandType Object)

            column = new DataColumn("CustomLandTypeInit", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;

            ipccDataTable.Columns.Add(column);

            // Identifies a row by clt_id_init. Expression is a correlated SQL subquery that turns
            // the id into its custom name, using the table that GetTableNameByLandTypeId returns
            // for the category's initial land type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                column.Table.TableName,
                "clt_init",
                SubcategoriesForReportingYear,
                "clt_id_init")
            {
                Expression = String.Format("(SELECT clt.custom_name FROM {0} clt WHERE clt.ID = {1}.clt_id_init)",
                    LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial),
                    ipccDataTable.TableName)
            });

            #endregion

            #region LandTypeFinal (Prilanix.LandType)

            column = new DataColumn("LandTypeFinal", Type.GetType("PRILANIX.LandType"));
            column.ReadOnly = true;

            ipccDataTable.Columns.Add(column);

            #endregion

            #region CustomLandTypeFinal (Prilanix.ICustomLandType)

            column = new DataColumn("CustomLandTypeFinal", Type.GetType("PRILANIX.ICustomLandType"));
            column.ReadOnly = true;

            ipccDataTable.Columns.Add(column);

            // On the final side the lookup table is fixed to custom_forest_land_type instead of
            // being derived from the land type, which matches the CustomLandTypeForest cast that
            // FillWorksheetData applies to the final type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                column.Table.TableName,
                "clt_final",
                SubcategoriesForReportingYear,
                "clt_id_final")
            {
                Expression = String.Format("(SELECT clt.custom_name FROM custom_forest_land_type clt WHERE clt.ID = {0}.clt_id_final)",
                    ipccDataTable.TableName)
            });

            #endregion

            #region AnnualWoodRemoval

            // The only column this method registers in Parameters, marked as activity data, so
            // annual_wood_removal is the single timeseries input of the grid.
            column = new DataColumn("annual_wood_removal", Type.GetType("System.Double"));

            ipccDataTable.Columns.Add(column);

            Parameters.Add(new TimeseriesParameter<double?, int>(
                column,
                AnnualWoodRemoval,
                ParameterType.ActivityData)
            );

            #endregion

            #region BCEF

            // bcef, ratio and carbon_fraction have no column in worksheet_3B1_2. FillWorksheetData
            // copies them from the final custom land type for display, and ModifyRow never writes
            // them back.
            column = new DataColumn("bcef", Type.GetType("System.Double"));

            ipccDataTable.Columns.Add(column);

            #endregion

            #region Ratio

            column = new DataColumn("ratio", Type.GetType("System.Double"));

            ipccDataTable.Columns.Add(column);

            #endregion

            #region CarbonFraction

            column = new DataColumn("carbon_fraction", Type.GetType("System.Double"));

            ipccDataTable.Columns.Add(column);

            #endregion

            #region Documentation

            // Nullable free text. ModifyRow stores it as NULL when empty or missing, and XML
            // export marks it nil.
            column = new DataColumn("documentation", Type.GetType("System.String"));
            column.AllowDBNull = true;

            ipccDataTable.Columns.Add(column);

            #endregion

            #endregion
        }

        /// <summary>
        /// Rellena la tabla con los datos de actividad
        /// </summary>
        /// <param name="ipccDataTable">Tabla</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = "";

            // Only rows are cleared here; the column layout from InitializeIpccDataTable must
            // already exist for NewRow below to work.
            ipccDataTable.Clear();

            try
            {
                // La inicializamos si está vacía por si al guardar se han añadido nuevas tierras
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial), 
                    ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // Nested loop over every initial × final custom type pair, looked at only when the
                // final type is managed. For example, 3 initial and 2 managed final types give 6
                // pairs, each either deleted as a transition or passed to InitializeData. Pairs
                // with an unmanaged final type are neither deleted nor initialized, so any rows
                // they already have remain and are read by the SELECT below.
                foreach(ICustomLandType cltInital in ltInitial.ListCustomLandType) {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType) {
                        // Sólo nos interesan inicializaciones si la final está gestionada
                        if (cltFinal.LandTypeCommonData.Managed) {
                            if (!LandTypeCommonData.IsTransissionValid(cltInital, cltFinal))
                                LandTypeCommonData.DeleteTransition("worksheet_3B1_2",
                                    cltInital,
                                    cltFinal);

                            else
                                this.InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode,
                                    cltInital, cltFinal);
                        }
                    }
                }

                // Reads every row of the current inventory for this country and category. After
                // the loop above, each valid pair with a managed final type has at least one row.
                strSQL = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.annual_wood_removal, ";
                strSQL += "a.documentation ";
                strSQL += "FROM worksheet_3B1_2 a WHERE ";
                strSQL += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
                strSQL += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSQL += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "'";

                dbCmd.CommandText = strSQL;

                CmdExecutor.executeReader(dbCmd,
                    delegate(IDataRecord rd)
                    {

                        // The final id is resolved under the category's final land type and cast
                        // to CustomLandTypeForest, since BCEF, Ratio and CarbonFraction are read
                        // from it. Ids that fail the lookup or the cast leave the row out of the
                        // grid, but it stays in the database.
                        CustomLandTypeForest clt = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeForest;

                        // Ignoramos si está a null
                        if (clt == null)
                            return;

                        DataRow row = ipccDataTable.NewRow();

                        row["record_id"] = rd["record_id"];
                        // Both land type columns hold the same pair of objects on every row,
                        // because the category has a single initial and a single final land type.
                        row["LandTypeInit"] = ltInitial;
                        row["LandTypeFinal"] = ltFinal;
                        row["CustomLandTypeInit"] = ltInitial.GetCustomLandType((int)rd["clt_id_init"]);
                        row["CustomLandTypeFinal"] = clt;
                        row["annual_wood_removal"] = rd["annual_wood_removal"];
                        // The derived factors are copied from the current custom type at fill
                        // time. A change to the land type is seen only after the next fill.
                        row["bcef"] = clt.BCEF;
                        row["ratio"] = clt.Ratio;
                        row["carbon_fraction"] = clt.CarbonFraction;
                        row["documentation"] = rd["documentation"];

                        ipccDataTable.Rows.Add(row);
                    }
                );
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// No hace nada; las filas se inicializan al rellenar la hoja
        /// </summary>
        /// <param name="row">Fila de la tabla con los valores</param>        
        protected override void AddRow(DataRow row){
        }

        /// <summary>
        /// Actualiza una fila
        /// </summary>
        /// <param name="row">Fila de la tabla con los valores</param>
        protected override void ModifyRow(DataRow row)
        {
            // Writes back only annual_wood_removal and documentation, the two values the grid lets
            // the user change; the land type pair and the derived factors are fixed per row.
            string strSQL = "";
            DbCommand dbCmd = CmdFactory.getDbCommand();

            strSQL = "UPDATE worksheet_3B1_2 SET ";

            strSQL += "annual_wood_removal = " + Utilities.FormatNumberToQueryValue(row["annual_wood_removal"]) + ", ";
            // "NULL" is passed to FormatStringToQueryValue as the fallback text for documentation.
            strSQL += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";

            // The row is found by record_id alone, so the record_id column must carry the value
            // read in FillWorksheetData.
            strSQL += "WHERE record_id = " + row["record_id"].ToString();

            dbCmd.CommandText = strSQL;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        /// <summary>
        /// Borra una fila.
        /// </summary>
        /// <param name="row"> Fila de la tabla con los valores</param>
        protected override void DeleteRow(DataRow row)
        {
            // Ignorar; la hoja es fija
            return;
        }

        /// <summary>
        /// Rellena la tabla de factores de emisión
        /// </summary>
        /// <param name="efTable">Tabla que se va a rellenar con los datos</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // Ignoramos; no procede
        }

        /// <summary>
        /// Cálculo de los EFs por defecto para un país y un GEI determinado
        /// </summary>
        /// <param name="efTable">Fila de la parte superior en las de factores de emisión (GEI determinado)</param>
        /// <param name="param">Datos de cálculo</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
        }

        /// <summary>
        /// Sobrecarga de la fachada que computa las emisiones a ibutir al usuario a partir de la lista dada de
        /// códigos IPCC.
        ///
        /// Solo computamos un cambios de carbono por año de inventario
        /// </summary>
        /// <param name="inventoryYear">Año del inventario</param>
        /// <param name="ipccCodeList">La lista de códigos IPCC a computar</param>
        /// <param name="gasId">El identificador del gas de la emisión</param>
        /// <returns>Un objeto emisión con las toneladas del gas del parámetro en las unidades de origen indicadas</returns>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId) {
            // Sólo hay CO2
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Computa las emisiones
        /// </summary>
        /// <param name="inventoryYear">Año del inventario</param>
        /// <param name="ipccCodeList">La lista de códigos IPCC a computar</param>
        /// <param name="gasId">El identificador del gas de la emisión</param>
        /// <param name="ipccCode96">Código de agregación de las 1996</param>
        /// <returns>Un objeto emisión con las toneladas del gas del parámetro en las unidades de origen indicadas</returns>
        private Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96) {
            // Sólo el CO2 tiene emisiones
            if (gasId != 1)
                return new Emission(gasId, 0.0, "Gg");

            // Zero accumulator in Gg for gas id 1. Every other gas has already returned zero
            // above, whatever the IPCC codes are.
            Emission cStockChange = new Emission((short)1, 0.0, "Gg");

            int invId = 0;

            // GetIdByYear throws ArgumentOutOfRangeException for a year that has no inventory. It
            // is caught here so that such a year yields zero emissions instead of an error.
            try {
                invId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (ArgumentOutOfRangeException) {
                return cStockChange;
            }

            IList<CarbonStockData> cData;

            // Each IPCC code gives one CarbonStockData list. CarbonStockData.ComputeEmissions
            // turns it into an Emission, and the + operator adds it to the total. ipccCode96
            // passes through so GetCarbonStockData can drop rows by 1996 aggregation code.
            foreach (string ipccCode in ipccCodeList) {
                cData = GetCarbonStockData(invId, ShrItems.Country.Code, ipccCode, ipccCode96);
                cStockChange += CarbonStockData.ComputeEmissions(cData);
            }

            return cStockChange;
        }

        /// <summary>
        /// No activity list is built for this worksheet. The result is null, not an empty list, so
        /// callers must test for null.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return null;
        }

        /// <summary>
        /// Reads AD limits from uncertainty_ad_ext by country, the inventory and category in param,
        /// and worksheet name 'worksheet_3B1_1'. When several rows match, the last one read wins;
        /// with none, adLimits is left as it was. Both values are cast straight to double, so they
        /// must be non-null in the row.
        /// </summary>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param) {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1'";

            dbCmd.CommandText = strSQL;

            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });
        }

        /// <summary>
        /// Same lookup as FillAdUncertainties against uncertainty_ef_ext, with the extra gas_id
        /// condition taken from param.Gas.
        /// </summary>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param) {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + param.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1' AND ";
            strSQL += "gas_id = " + param.Gas.Id.ToString();

            dbCmd.CommandText = strSQL;

            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord data)
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }

        /// <summary>
        /// Upsert: the UPDATE runs first and the INSERT only when it affected zero rows. The
        /// inventory comes from ShrItems.CurrentInventory, and the category from param.
        /// </summary>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ad_ext SET ";
            // Limits go through ToCultureInvariantString so the numeric literal in the SQL does
            // not depend on the current culture's decimal separator.
            strSQL += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            strSQL += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            strSQL += "WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1'";

            dbCmd.CommandText = strSQL;

            if (CmdExecutor.executeNonQuery(dbCmd) == 0)
            {
                strSQL = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                strSQL += "'" + ShrItems.Country.Code + "', ";
                strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                strSQL += "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B1_1', ";
                strSQL += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                strSQL += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

                dbCmd.CommandText = strSQL;

                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// Same update-then-insert pattern as SaveAdUncertainties, keyed in addition by gas_id so
        /// that each gas keeps its own EF limits.
        /// </summary>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "UPDATE uncertainty_ef_ext SET ";
            strSQL += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            strSQL += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            strSQL += "WHERE ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSQL += "worksheet = 'worksheet_3B1_1' AND ";
            strSQL += "gas_id = " + param.Gas.Id.ToString();

            dbCmd.CommandText = strSQL;

            if (CmdExecutor.executeNonQuery(dbCmd) == 0)
            {
                strSQL = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                strSQL += "'" + ShrItems.Country.Code + "', ";
                strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
                strSQL += "'" + param.IpccCategory.IpccCode + "', ";
                strSQL += "'worksheet_3B1_1', ";
                strSQL += param.Gas.Id.ToString() + ", ";
                strSQL += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                strSQL += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

                dbCmd.CommandText = strSQL;

                CmdExecutor.executeNonQuery(dbCmd);
            }
        }

        /// <summary>
        /// Llena un elemento XML con todos los datos guardados en la BD para una celda determinada.
        /// </summary>
        /// <param name="xmlRootElement">Elemento XML a rellenar</param>
        /// <param name="ipccCode">El código IPCC de la celda</param>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
        {
            XmlElement xmlRecordElement, xmlElement, xmlDataElement;
            // Namespace of the nil attribute put on null fields, so an empty text is not confused
            // with a missing value.
            string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = "SELECT clt_id_init, clt_id_final, annual_wood_removal, documentation ";
            strSQL += "FROM worksheet_3B1_2 WHERE ";
            strSQL += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = strSQL;

            // Each database row becomes record/worksheet3B12 with six children appended to the
            // root. Their order must match the order in which SaveXmlRecord reads them with
            // ReadToFollowing.
            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd) {
                xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

                xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B12");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                // Land type ids are exported as raw database ids. On import they are mapped
                // through LandType.LandTypeImportIds before insertion.
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();

                xmlElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("annualWoodRemoval");
                // A null removal gets nil="true" instead of empty text, and SaveXmlRecord turns
                // such an element back into SQL NULL.
                if (rd["annual_wood_removal"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["annual_wood_removal"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");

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
        /// Guarda en la base de datos los parámetros de la celda actual según vienen del fichero de importación XML
        /// </summary>
        /// <param name="xmlRecord">El XML con los datos a importar</param>
        /// <param name="ipccList">La lista de códigos IPCC a tener en cuenta</param>
        /// <param name="handleIpccCode">Callback invocado con el código IPCC actual antes de acceder a la base
        /// de datos, que luego el UI puede usar para mostrar información</param>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
        {
            // Reads one record forward-only with ReadToFollowing, so the elements must appear as
            // countryCode, ipccCode, cltIdInit, cltIdFinal, annualWoodRemoval, documentation. An
            // element missing from the record would be searched for further on in the reader.
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strIpccCode;
            string strSQL, strClcIdInit, strCltIdFinal;
            string annualWoodRemoval, documentation;

            // Se sabe que el recordType es 'worksheet3B12'

            xmlRecord.ReadToFollowing("countryCode");
            // The country code comes from the XML rather than ShrItems, so imported rows and the
            // rows InitializeData adds for them keep the file's country.
            string strCountryCode = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("ipccCode");
            strIpccCode = xmlRecord.ReadString();

            // Comprobamos que el ipcc code se haya pedido; si no se continúa con el siguiente registro
            if (!ipccList.Contains(strIpccCode))
                // Pasamos al siguiente registro
                return;

            // Para el back end con progress bar
            handleIpccCode(strIpccCode);

            // The category is looked up by the record's code, not taken from ShrItems. Its
            // conversion data are filled on demand because LandTypeIdInitial picks the import id
            // map for clt_id_init.
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(strIpccCode);
            if(ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            int landTypeId = ipcc.LandTypeIdInitial;

            #region <CltIdInit>

            xmlRecord.ReadToFollowing("cltIdInit");
            strClcIdInit = xmlRecord.ReadString();

            #endregion

            #region <CltIdFinal>

            xmlRecord.ReadToFollowing("cltIdFinal");
            strCltIdFinal = xmlRecord.ReadString();

            #endregion

            #region <AnnualWoodRemoval>
            xmlRecord.ReadToFollowing("annualWoodRemoval");

            // Both a nil element and text that does not parse become SQL NULL. For example, "12.5"
            // parses in invariant culture to 12.5, while "12,5" fails because NumberStyles.Float
            // allows no group separator, so it is stored as NULL.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                annualWoodRemoval = "NULL";
            else
            {
                double annualWoodRemovalValue;
                if (double.TryParse(xmlRecord.ReadString(), NumberStyles.Float, CultureInfo.InvariantCulture, out annualWoodRemovalValue))
                    annualWoodRemoval = Utilities.ToCultureInvariantString(annualWoodRemovalValue);
                else
                    annualWoodRemoval = "NULL";
            }
            #endregion

            #region <Documentation>

            xmlRecord.ReadToFollowing("documentation");

            // Non-nil documentation is wrapped in single quotes with inner quotes doubled, so it's
            // becomes 'it''s' in the SQL literal.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            #endregion

            #region insert

            // Both ids must be keys of the import maps: the initial one under the category's
            // initial land type and the final one under land type 1. Otherwise the record is
            // skipped without any message. Convert.ToInt32 throws FormatException on non-numeric
            // id text.
            if (LandType.LandTypeImportIds[landTypeId].ContainsKey(Convert.ToInt32(strClcIdInit)) &&
                LandType.LandTypeImportIds[1].ContainsKey(Convert.ToInt32(strCltIdFinal)))
            {
                strSQL = "INSERT INTO worksheet_3B1_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, annual_wood_removal, documentation) VALUES (";

                strSQL += ShrItems.CurrentInventory.InventoryId.ToString() + ", '" + strCountryCode.Replace("'", "''") + "', '" + strIpccCode.Replace("'", "''") + "', ";
                // The mapped ids, not the ids in the file, are stored, so rows point at the land
                // types in this database.
                strSQL += LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(strClcIdInit)] + ", ";
                strSQL += LandType.LandTypeImportIds[1][Convert.ToInt32(strCltIdFinal)] + ", ";
                strSQL += annualWoodRemoval + ", ";
                strSQL += documentation + ")";

                dbCmd.CommandText = strSQL;

                // InitializeData then inserts empty rows for the same pair in every other existing
                // inventory that lacks one. The current inventory already has the row just
                // inserted, so DataInitialized skips it.
                CmdExecutor.executeNonQuery(dbCmd);

                // Si la land type a INSERTAR no está en los datos de transición, inicializamos (no tiene sentido apuntar algo que no aparecerá
                // en las puestas al día
                this.InitializeData(strCountryCode, strIpccCode,
                    Managers.MngLandType.GetItem(landTypeId).GetCustomLandType(LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(strClcIdInit)]),
                    Managers.MngLandType.GetItem(1).GetCustomLandType(LandType.LandTypeImportIds[1][Convert.ToInt32(strCltIdFinal)]));
            }

            #endregion
        }

        /// <summary>
        /// Deletes rows for the import country code in LandType.LandTypeImportCountryCode, not
        /// ShrItems.Country, limited to the given inventory and IPCC code.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            string strSQL = string.Empty;

            strSQL = "DELETE FROM worksheet_3B1_2 WHERE ";
            strSQL += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            strSQL += "inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL += "ipcc_code = '" + ipccCode + "'";

            DbCommand dbCmd = CmdFactory.getDbCommand();
            dbCmd.CommandText = strSQL;

            CmdExecutor.executeNonQuery(dbCmd);
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds this worksheet's gas-1 result in Gg to the row's current em_co2, which must
            // already hold a double since it is cast directly. The aggregation's ipccCode96
            // reaches GetCarbonStockData and may exclude rows.
            row["em_co2"] = (double)row["em_co2"] + this.ComputeEmissions(year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96).ToGg().Value;
        }
        #endregion

        #region uncertainty worksheet data methods
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Returns true when at least one row exists for the exact inventory, country, category and
        /// land type pair. InitializeData relies on this to avoid inserting duplicates.
        /// </summary>
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI,
            ICustomLandType cltF)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT COUNT(*) FROM worksheet_3B1_2 WHERE ";
            strSQL += "inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL += "country_code = @country_code AND ";
            strSQL += "ipcc_code = @ipcc_code AND ";
            strSQL += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            strSQL += "clt_id_final = " + cltF.Id.ToString();

            dbCmd.CommandText = strSQL;
            // Country and category are bound as parameters through AddParameter, while the numeric
            // ids are concatenated into the text.
            AddParameter(dbCmd, "@country_code", countryCode);
            AddParameter(dbCmd, "@ipcc_code", ipccCode);

            if ((int)CmdExecutor.executeScalar(dbCmd) == 0)
                return false;

            return true;
        }

        /// <summary>
        /// For each existing inventory, whose id is the pair's key, inserts a row with NULL removal
        /// and documentation unless one already exists. For example, with inventories 4 and 7 and a
        /// row only in 4, a single INSERT runs for 7, and calling again inserts nothing.
        /// </summary>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            foreach (KeyValuePair<int, short> t in Inventory.GetExistingInventoryYears()) {
                if (!DataInitialized(countryCode, t.Key, ipccCode, cltI, cltF)){
                    strSQL = "INSERT INTO worksheet_3B1_2 (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                    strSQL += "annual_wood_removal, documentation) VALUES (";
                    strSQL += t.Key + ", @country_code, @ipcc_code, ";

                    strSQL += cltI.Id.ToString() + ", ";
                    strSQL += cltF.Id.ToString() + ", NULL, NULL)";

                    dbCmd.CommandText = strSQL;
                    // One command object is reused across loop iterations. Its parameters are
                    // cleared first, or the second insert would carry duplicate @country_code and
                    // @ipcc_code entries.
                    dbCmd.Parameters.Clear();
                    AddParameter(dbCmd, "@country_code", countryCode);
                    AddParameter(dbCmd, "@ipcc_code", ipccCode);

                    CmdExecutor.executeNonQuery(dbCmd);
                }
            }
        }
        #endregion

        private static void AddParameter(DbCommand dbCmd, string name, object value)
        {
            DbParameter parameter = dbCmd.CreateParameter();
            parameter.ParameterName = name;
            // A C# null is replaced by DBNull.Value, because ADO.NET parameters need DBNull to
            // send SQL NULL.
            parameter.Value = value ?? (object)DBNull.Value;
            dbCmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Caption shared by both row-identifier parameters, for the initial and the final custom
        /// land type.
        /// </summary>
        private string SubcategoriesForReportingYear
        {
            get { return getText(666); }
        }

        /// <summary>
        /// m3/yr
        /// </summary>
        private string AnnualWoodRemoval
        {
            // Caption of the annual_wood_removal timeseries parameter, with its unit appended to
            // the text entry.
            get { return String.Format("{0} (m3/yr)", getText(672)); }
        }

        /// <summary>
        /// Caption made of two text entries joined by a space; RatioBG2AG and CarbonFraction below
        /// are built the same way.
        /// </summary>
        private string BCEF
        {
            get { return String.Format("{0} {1}", getText(673), getText(674)); }
        }

        private string RatioBG2AG
        {
            get { return String.Format("{0} {1}", getText(657), getText(658)); }
        }

        private string CarbonFraction
        {
            get { return String.Format("{0} {1}", getText(660), getText(661)); }
        }

        /// <summary>
        /// Returns 0 when either type is null. Otherwise it sums, over the current inventory's rows
        /// for this pair, removal × BCEF × (1 + Ratio) × CarbonFraction of the final type, counting
        /// a null removal as 0. For example, 100 × 1.2 × (1 + 0.25) × 0.5 = 75.
        /// </summary>
        public double GetCarbonLoss(ICustomLandType cltInit, CustomLandTypeForest cltFinal) {
            if (cltInit == null || cltFinal == null)
                return 0.0;

            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            strSQL = "SELECT ws.annual_wood_removal ";

            strSQL += "FROM worksheet_3B1_2 ws ";

            strSQL += "WHERE ";
            strSQL += "ws.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            strSQL += "ws.country_code = '" + ShrItems.Country.Code + "' AND ";
            strSQL += "ws.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' AND ";
            strSQL += "ws.clt_id_init = " + cltInit.Id.ToString() + " AND ";
            strSQL += "ws.clt_id_final = " + cltFinal.Id.ToString();

            dbCmd.CommandText = strSQL;

            double carbonLoss = 0.0;

            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd) {
                    carbonLoss += (Utilities.Convert2DoubleOrDefault(rd["annual_wood_removal"], 0.0) *
                        cltFinal.BCEF * (1.0 + cltFinal.Ratio) * cltFinal.CarbonFraction);
                });

            return carbonLoss;
        }

        /// <summary>
        /// Public entry with no 1996 aggregation code, so no row is filtered out by the code
        /// checks.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }

        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // The "5D" aggregation counts nothing from this worksheet and gets an empty list
            // instead of a zero entry.
            if (ipccCode96 == "5D")
                return new List<CarbonStockData>();

            DbCommand dbCmd = CmdFactory.getDbCommand();
            string strSQL = string.Empty;

            // Conversion data of the requested category are filled on demand because
            // LandTypeIdInitial drives the filtering below.
            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            strSQL = "SELECT ws.annual_wood_removal, ws.clt_id_final ";

            strSQL += "FROM worksheet_3B1_2 ws ";

            strSQL += "WHERE ";
            strSQL += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            strSQL += "ws.country_code = '" + countryCode + "' AND ";
            strSQL += "ws.ipcc_code = '" + ipccCode + "'";

            dbCmd.CommandText = strSQL;

            double carbonStock = 0.0;

            CmdExecutor.executeReader(dbCmd, delegate(IDataRecord rd) {
                // Rows with NULL removal are skipped, and so are rows whose final id does not
                // resolve to a CustomLandTypeForest under land type 1; a null id becomes 0 before
                // the lookup.
                if (rd["annual_wood_removal"] == DBNull.Value)
                    return;
                
                CustomLandTypeForest clt = Managers.MngLandType
                    .GetItem(1)
                    .GetCustomLandType(Utilities.Convert2Int32OrDefault(rd["clt_id_final"], 0)) as CustomLandTypeForest;
                
                // Ignoramos si está a null
                if(clt == null)
                    return;

                // Filtering by 1996 code: when the initial land type id is 1, "5C" drops every
                // row. Otherwise "5A" keeps only non-abandoned final types and "5C" only abandoned
                // ones. Any other code keeps every row.
                if (ipcc.LandTypeIdInitial == 1)
                {
                    if(ipccCode96 == "5C")
                        return;
                }
                else
                {
                    // De (OtherLand, ForestLand), from (ForestLand) si final land es abandonada
                    if (ipccCode96 == "5A" && clt.Abandoned)
                        return;

                    // De (OtherLand, ForestLand), from (ForestLand) si final land es no abandonada
                    if (ipccCode96 == "5C" && !clt.Abandoned)
                        return;
                }

                // Same per-row formula as GetCarbonLoss, but summed over all land type pairs of
                // the inventory, country and category.
                carbonStock += (Utilities.Convert2DoubleOrDefault(rd["annual_wood_removal"], 0.0) *
                    clt.BCEF * (1.0 + clt.Ratio) * clt.CarbonFraction);
            });

            // Returns exactly one BiomassDecrease entry in tonnes, even when the sum is 0. Only
            // the "5D" early return gives an empty list.
            return new List<CarbonStockData>()
            {
                new CarbonStockData(CarbonStockType.BiomassDecrease, carbonStock, "t")
            };
        }

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Parameterized delete. The inventory comes from the argument, while the country and
            // category come from ShrItems, so it only clears the category that is currently
            // selected.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B1_2 WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
