using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace PRILANIX
{
    /// <summary>
    /// Análogo a ws3B1A1, pero específico para la conversión de Grassland a Other Land
    /// </summary>
    class ws3B6_1_GL : AWorksheetExt, ICarbonStockChange, IDataResetable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="worksheetName">Nombre de la hoja</param>
        /// <param name="xmlElementName">Nombre del elemento XML padre</param>
        public ws3B6_1_GL(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName) { }

        #region MÉTODOS DE LA HOJA

        /// <summary>
        /// No per-inventory preparation is needed, because worksheet rows are created on demand by
        /// InitializeData.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory) { }
        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory) { }

        /// <summary>
        /// Copiar datos de actividad y emisión de la tabla worksheet_* del inventario origen al destino
        /// </summary>
        /// <param name="sourceInventory">Inventario origen</param>
        /// <param name="targetInventory">Inventario destino</param>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            strSql = "INSERT INTO worksheet_3B6_1_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
            strSql += "growth_rate, cs_removed, documentation) ";

            // Every row of the source inventory is copied, for all countries and categories, with
            // the target id substituted. record_id is left out of the column list.
            strSql += "SELECT " + targetInventory.InventoryId + ", country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
            strSql += "growth_rate, cs_removed, documentation ";
            strSql += "FROM worksheet_3B6_1_GL WHERE ";
            strSql += "inventory_id = " + sourceInventory.InventoryId;


            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);

        }

        /// <summary>
        /// Inicializa el IpccDataTable con los campos (columns) necesarios, información de tipo de datos, valores por defecto, campos requeridos, longitudes máximas, etc.
        /// </summary>
        /// <param name="ipccDataTable"></param>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Rows are cleared before the columns. The schema is rebuilt from scratch on each
            // call, together with RowIdentifier and Parameters.
            ipccDataTable.Clear();
            ipccDataTable.Columns.Clear();

            // Crear la clase que tendrá la columna y añadirla a la colección de columnas de la class
            DataColumn dataColumn = null;

            //verificar si la lista de tipo de conversione esta cargada en memoria
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                ShrItems.IpccCategory.FillLandTypeConversionData();

            // Initialize RowIdentifier
           
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);

            // Initialize Timeseriesparameters collection
            Parameters.Clear();

            // Identifier column
            dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
            // Allows nulls so that subtotal rows, which have no stored record, can be added.
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
            // No need of adding to either RowIdentifier or Parameters

            // LandTypeInit
            dataColumn = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // CustomLandTypeInit
            dataColumn = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // The conversion data loaded above must be present before LandTypeIdInitial is read
            // here. The initial custom name is looked up in the table of the category's initial
            // land type, while the final one always uses custom_other_land_type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dataColumn.Table.TableName, "cltInit", SubcategoriesForReportingYear, "clt_id_init") {
                Expression = "(SELECT clt.custom_name FROM " + LandTypeCommonData.GetTableNameByLandTypeId(ShrItems.IpccCategory.LandTypeIdInitial)
                        + " clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_init)"
            });

            // LandTypeFinal
            dataColumn = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // CustomLandTypeFinal
            dataColumn = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(dataColumn.Table.TableName, "cltFinal", SubcategoriesForReportingYear, "clt_id_final") {
                Expression = "(SELECT clt.custom_name FROM custom_other_land_type clt WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

            //vegetation
            dataColumn = new DataColumn("vegetation", System.Type.GetType("System.String"));
            // The default "" keeps vegetation non-null for new rows, so the string casts on it do
            // not fail.
            dataColumn.DefaultValue = "";
            ipccDataTable.Columns.Add(dataColumn);

            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(dataColumn, VegetationType));

            // Area
            dataColumn = new DataColumn("area", System.Type.GetType("System.Double"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            //stocks_before_conv
            dataColumn = new DataColumn("stocks_before_conv", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            //carbon_fraction
            dataColumn = new DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            //growth_rate
            dataColumn = new DataColumn("growth_rate", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            // growth_rate and cs_removed are the only time-series parameters, matching the only
            // numeric fields ModifyRow writes back.
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, GrowthRate, ParameterType.Other));

            //cs_removed
            dataColumn = new DataColumn("cs_removed", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(dataColumn, CarbonStockRemoved, ParameterType.Other));

            //carbon change
            dataColumn = new DataColumn("carbon_change", System.Type.GetType("System.Double"));
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
            dataColumn.AllowDBNull = true;
            ipccDataTable.Columns.Add(dataColumn);
        }
        /// <summary>
        /// Obtiene los datos requeridos para el llenado de la hoja de trabajo para el IPCCDataTable
        /// </summary>
        /// <param name="ipccDataTable">IpccDataTable sobre el que ejecutar la consulta</param>
        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = "";

            ipccDataTable.Clear();

            try
            {
                // Obtener las LandTypes antes, fuera del bucle
                LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
                LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

                // inicializar
                foreach (ICustomLandType cltInit in ltInitial.ListCustomLandType)
                {
                    foreach (ICustomLandType cltFinal in ltFinal.ListCustomLandType)
                    {

                        //validar si es gestionado o no gestionado
                        if (cltFinal.LandTypeCommonData.Managed == true)
                        {
                            //validar que sea una nueva transisión válida
                            if (!LandTypeCommonData.IsTransissionValid(cltInit, cltFinal))
                            {
                                //eliminar las transisiones no validas
                                LandTypeCommonData.DeleteTransition("worksheet_3B6_1_GL", cltInit, cltFinal);
                            }
                            else
                            {
                                //inicializar
                                InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltInit, cltFinal);
                            }
                        }     
                    }
                }

                // Obtener los datos y llenar la tabla
                strSql = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, ";
                strSql += "a.growth_rate, a.cs_removed, ";
                strSql += "a.documentation, b.area_change AS area ";
                strSql += "FROM worksheet_3B6_1_GL a LEFT JOIN afolu_annual_area b ON(";
                strSql += "b.inventory_id = a.inventory_id AND ";
                strSql += "b.country_code = a.country_code AND ";
                strSql += "b.land_type_id_initial = " + ltInitial.Id + " AND ";
                strSql += "b.land_type_id_final = " + ltFinal.Id + " AND ";
                strSql += "b.land_type_custom_id_initial = a.clt_id_init AND ";
                strSql += "b.land_type_custom_id_final = a.clt_id_final) ";
                strSql += "WHERE ";
                strSql += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
                strSql += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                strSql += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
                // The subtotal logic below relies on this ordering. All rows of one initial/final
                // pair must arrive together, with Herbaceous before Woody.
                strSql += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";
                cmd.CommandText = strSql;
                // -1 means no row has been read yet. The first row adopts its own ids, so no
                // subtotal is emitted ahead of it. This assumes no custom land type has id -1.
                int prevCltIdFinal = -1;
                int prevCltIdInit = -1;
                DataRow row = null;
                CmdExecutor.executeReader(cmd, rd =>
                {
                    // En caso de que al menos uno de los dos valores sea nuevo, crear una fila de subtotal
                    if (prevCltIdInit == -1)
                        prevCltIdInit = (int)rd["clt_id_init"];
                    if (prevCltIdFinal == -1)
                        prevCltIdFinal = (int)rd["clt_id_final"];

                    // A change of either id closes the previous pair with a subtotal row, placed
                    // before the first data row of the new pair. This check runs before the type
                    // check below, so a skipped row still moves the group boundary.
                    if (prevCltIdInit != (int)rd["clt_id_init"] || prevCltIdFinal != (int)rd["clt_id_final"])
                    {
                        // Crear fila de subtotal
                        row = ipccDataTable.NewRow();
                        // "Subtotal" is a reserved vegetation value. ModifyRow uses it to tell
                        // these rows apart from stored ones.
                        row["vegetation"] = "Subtotal";
                        ipccDataTable.Rows.Add(row);

                        prevCltIdInit = (int)rd["clt_id_init"];
                        prevCltIdFinal = (int)rd["clt_id_final"];
                    }

                    // Crear fila de datos
                    CustomLandTypeGrassland cltInit = ltInitial.GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeGrassland;
                    CustomLandTypeOtherLand cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeOtherLand;
                    if (cltInit == null || cltFinal == null)
                        return;

                    row = ipccDataTable.NewRow();

                    row["record_id"] = rd["record_id"];
                    row["LandTypeInit"] = ltInitial;
                    row["LandTypeFinal"] = ltFinal;
                    row["CustomLandTypeInit"] = cltInit;
                    row["CustomLandTypeFinal"] = cltFinal;
                    row["vegetation"] = rd["vegetation"];
                    // DBNull when afolu_annual_area has no row for this pair, because of the LEFT
                    // JOIN.
                    row["area"] = rd["area"];
                    // This is the same choice as in GetCarbonStockData, so the displayed stock
                    // matches the one used in the emission totals.
                    if((string)rd["vegetation"] == "Herbaceous")
                        row["stocks_before_conv"] = cltInit.BiomassStockHerb;
                    else
                        row["stocks_before_conv"] = cltInit.BiomassStockWoody;
                    // Stock and carbon fraction are read from the custom land types, not from the
                    // worksheet table, and ModifyRow never writes them back.
                    row["carbon_fraction"] = cltFinal.CarbonFraction;
                    row["growth_rate"] = rd["growth_rate"];
                    row["cs_removed"] = rd["cs_removed"];
                    row["documentation"] = rd["documentation"];

                    ipccDataTable.Rows.Add(row);

                });

                // Añadir fila de subtotal final
                if (ipccDataTable.Rows.Count > 1)
                {
                    row = ipccDataTable.NewRow();
                    row["vegetation"] = "Subtotal";
                    ipccDataTable.Rows.Add(row);
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Insertar una nueva fila con clave principal añadida (dataRow)
        /// </summary>
        /// <param name="row">Datarow que contiene la nueva fila</param>
        protected override void AddRow(DataRow row)
        {
            //No se puede insertar registros aqui
        }

        /// <summary>
        /// Editar una fila con clave principal añadida
        /// </summary>
        /// <param name="row">Datarow que contiene la fila a modificar</param>
        protected override void ModifyRow(DataRow row)
        {
            // Subtotal rows exist only in memory and have no record_id, so they must never reach
            // the UPDATE.
            if ((string)row["vegetation"] == "Subtotal") // Ignorar subtotales
                return;

            string strSql = "";
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();

            // Modificar growth_rate, cs_removed, documentation
            strSql = "UPDATE worksheet_3B6_1_GL SET ";
            // Only the user-entered columns are written. Area, stock and fraction are read from
            // elsewhere and are not stored in this table.
            strSql += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
            strSql += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
            strSql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
            strSql += "WHERE record_id = " + row["record_id"];
            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Eliminar una fila con clave principal añadida
        /// </summary>
        /// <param name="row">Datarow que contiene la fila a eliminar</param>
        protected override void DeleteRow(DataRow row)
        {
            //No se deben eliminar ningún registo de aqui
        }

        /// <summary>
        /// Inicializa el IpccDataTable con los datos necesarios para el calculo de emisión
        /// </summary>
        /// <param name="efTable">IpccEFTable sobre el que ejecutar la consulta</param>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // No emite nada por sí misma
        }

        /// <summary>
        ///  Asignación de los factores de emisión necesarios para los cálculos
        /// </summary>
        /// <param name="efTable">IpccEFTable sobre el que ejecutar la consulta</param>
        /// <param name="param">parametros para calculo de emision</param>
        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // No emite nada por sí misma
        }
        /// <summary>
        /// Calcula las emisiones derivadas de ls datos de la hoja de trabajo
        /// </summary>
        /// <param name="inventoryYear">Año del inventario</param>
        /// <param name="ipccCodeList">Lista de códigos ipcc</param>
        /// <param name="gasId">Gas que se está calculando</param>
        /// <returns>Emision calculada</returns>
        public override Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId)
        {
            // The empty grouping code matches neither "5D" nor "5B", so all rows count.
            return this.ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }

        /// <summary>
        /// Calcula las emisiones derivadas de ls datos de la hoja de trabajo
        /// </summary>
        /// <param name="inventoryYear">Año del inventario</param>
        /// <param name="ipccCodeList">Lista de códigos ipcc</param>
        /// <param name="gasId">Gas que se está calculando</param>
        /// <param name="ipccCode96">Código ipcc por el que se está agrupando :CRF</param>
        /// <returns>Emision calculada</returns>
        private Emission ComputeEmissions(short inventoryYear, System.Collections.ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // This sheet only yields CO2. Any other gas gets a zero emission in Gg.
            if (gasId != (short)Gas.GasId.CO2)
            {
                // solo emite co2
                return new Emission(gasId, 0, "Gg");
            }

            Emission ret = new Emission((short)Gas.GasId.CO2, 0, "Gg");

            int inventoryId = 0;
            // A year with no inventory yields zero CO2 rather than an error.
            try { inventoryId = Inventory.GetIdByYear(inventoryYear); }
            catch (ArgumentOutOfRangeException) { return ret; }

            IList<CarbonStockData> csList;
            // The contributions of every code in the list are added together, and an empty list
            // gives zero.
            foreach (string ipccCode in ipccCodeList)
            {
                csList = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);
                ret += CarbonStockData.ComputeEmissions(csList);
            }
            return ret;
        }

        /// <summary>
        /// Obtiene la lista de actividades
        /// </summary>
        /// <param name="inventoryYear">Año del inventario</param>
        /// <param name="ipccCode">Código ipcc</param>
        /// <returns>Lista de actividades</returns>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Always null, so callers get no activity list from this sheet.
            return null;
        }

        /// <summary>
        /// Obtiene los datos de incertidumbre requeridos para el llenado de la hoja de trabajo 
        /// </summary>
        /// <param name="adLimits">Objeto para almacenar las cotas de incertidumbre</param>        
        /// <param name="param">parámetros para calcular las incertidumbres</param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            //ad uncertainties
            strSql = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
            strSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSql += "inventory_id = " + param.InventoryId + " AND ";
            strSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            // The worksheet key is 'worksheet_3B6_1', without the _GL suffix. The Save methods
            // write the same literal, and reads and writes must stay in step.
            strSql += "worksheet = 'worksheet_3B6_1'";

            cmd.CommandText = strSql;
            // If no row matches, the limits keep their previous values. If several rows match, the
            // last one read wins. A NULL bound would fail the cast.
            CmdExecutor.executeReader(cmd, data =>
            {
                adLimits.LowerLimit = (double)data["ad_u_lower"];
                adLimits.UpperLimit = (double)data["ad_u_upper"];
            });

        }
        /// <summary>
        /// Obtiene los datos de incertidumbre requeridos para el llenado de la hoja de trabajo 
        /// </summary>
        /// <param name="efLimits">Objeto para almacenar las cotas de incertidumbre</param>
        /// <param name="param">parámetros para calcular las incertidumbres</param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            //ef uncertainties
            strSql = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
            strSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSql += "inventory_id = " + param.InventoryId + " AND ";
            strSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSql += "worksheet = 'worksheet_3B6_1' AND ";
            strSql += "gas_id = " + param.Gas.Id;

            cmd.CommandText = strSql;
            // Same as above: no match leaves the limits as they were, and the last matching row
            // wins.
            CmdExecutor.executeReader(cmd, data =>
            {
                efLimits.LowerLimit = (double)data["ef_u_lower"];
                efLimits.UpperLimit = (double)data["ef_u_upper"];
            });
        }
        /// <summary>
        /// Guarda en la base de datos las cotas inferior y superior de la Incertidumbre de la Actividad
        /// </summary>
        /// <param name="adLimits">Objeto con las cotas de incertidumbre</param>
        /// <param name="param">parámetros para calcular las incertidumbres</param>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // update or insert method
            strSql = "UPDATE uncertainty_ad_ext SET ";
            // Bounds are written in invariant culture, so the decimal separator in the SQL does
            // not depend on the user's locale.
            strSql += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
            strSql += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
            strSql += "WHERE ";
            strSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSql += "worksheet = 'worksheet_3B6_1'";
            cmd.CommandText = strSql;

            // Updates first and inserts only when no row was affected. Repeated saves therefore
            // keep one row per country, inventory, category and worksheet.
            if (CmdExecutor.executeNonQuery(cmd) == 0) //it did not update, then is new
            {
                strSql = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
                strSql += "'" + ShrItems.Country.Code + "', ";
                strSql += ShrItems.CurrentInventory.InventoryId + ", ";
                strSql += "'" + param.IpccCategory.IpccCode + "', ";
                strSql += "'worksheet_3B6_1', ";
                strSql += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
                strSql += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";
                cmd.CommandText = strSql;
                CmdExecutor.executeNonQuery(cmd);
            }
        }
        /// <summary>
        /// Guarda en la base de datos las cotas inferior y superior de la Incertidumbre del Factor de Emisión
        /// </summary>
        /// <param name="efLimits">Objeto con las cotas de incertidumbre</param>
        /// <param name="param">parámetros para calcular las incertidumbres</param>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // update or insert method
            strSql = "UPDATE uncertainty_ef_ext SET ";
            strSql += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
            strSql += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
            strSql += "WHERE ";
            strSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strSql += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
            strSql += "worksheet = 'worksheet_3B6_1' AND ";
            strSql += "gas_id = " + param.Gas.Id;
            cmd.CommandText = strSql;

            // Same update-then-insert pattern, with gas_id as part of the key.
            if (CmdExecutor.executeNonQuery(cmd) == 0) //it did not update, then is new
            {

                strSql = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
                strSql += "'" + ShrItems.Country.Code + "', ";
                strSql += ShrItems.CurrentInventory.InventoryId + ", ";
                strSql += "'" + param.IpccCategory.IpccCode + "', ";
                strSql += "'worksheet_3B6_1', ";
                strSql += param.Gas.Id + ", ";
                strSql += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
                strSql += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";
                cmd.CommandText = strSql;
                CmdExecutor.executeNonQuery(cmd);

            }
        }
        /// <summary>
        /// Llena el elemento xml con los datos de la hoja para esta categoria ipcc
        /// </summary>
        /// <param name="xmlRootElement">Elemento xml raíz</param>
        /// <param name="ipccCode">código ipcc</param>
        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            // NULL columns are written as empty elements with xsi:nil="true" in this namespace.
            // SaveXmlRecord reads them back by the "xsi:nil" name.
            const string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";
            string strSql = "SELECT clt_id_init, clt_id_final, vegetation, growth_rate, cs_removed, documentation ";
            strSql += "FROM worksheet_3B6_1_GL WHERE ";
            strSql += "inventory_id = " + ShrItems.CurrentInventory.InventoryId + " AND ";
            strSql += "country_code = '" + ShrItems.Country.Code + "' AND ";
            strSql += "ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSql;

            CmdExecutor.executeReader(cmd, rd =>
            {
                System.Xml.XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                System.Xml.XmlElement xmlWS3B61GLElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B61GL");
                System.Xml.XmlElement xmlDataElement;

                // SaveXmlRecord reads these elements with forward-only ReadToFollowing in this
                // same order. If they are reordered here, the import skips values.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                xmlDataElement.InnerText = ShrItems.Country.Code;
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                xmlDataElement.InnerText = ipccCode;
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
                xmlDataElement.InnerText = rd["clt_id_init"].ToString();
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
                xmlDataElement.InnerText = rd["clt_id_final"].ToString();
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("vegetation");
                xmlDataElement.InnerText = rd["vegetation"].ToString();
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
                if (rd["growth_rate"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("csRemoved");
                if (rd["cs_removed"] != DBNull.Value)
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cs_removed"]);
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
                if (rd["documentation"] != DBNull.Value)
                    xmlDataElement.InnerText = (string)rd["documentation"];
                else
                    xmlDataElement.SetAttribute("nil", schemaInstanceURI, "true");
                xmlWS3B61GLElement.AppendChild(xmlDataElement);

                // Adjuntar worksheet3B61GL a record, y record a root element
                xmlRecordElement.AppendChild(xmlWS3B61GLElement);
                xmlRootElement.AppendChild(xmlRecordElement);
            });
        }

        /// <summary>
        /// Guarda los datos del record en la base de datos
        /// </summary>
        /// <param name="xmlRecord"></param>
        /// <param name="ipccList"></param>
        /// <param name="handleIpccCode"></param>
        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            xmlRecord.ReadToFollowing("countryCode");
            // Single quotes are doubled because the value is placed inside a quoted SQL literal.
            string countryCode = xmlRecord.ReadString().Replace("'", "''");
            xmlRecord.ReadToFollowing("ipccCode");
            string ipccCode = xmlRecord.ReadString();

            // Comprobar si la categoría asociada a este sheet está dentro del alcance del inventario actual
            if (!ipccList.Contains(ipccCode))
                return;
            handleIpccCode(ipccCode);

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            // Conversion data must be loaded before LandTypeIdInitial is read.
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            int ltInit = ipcc.LandTypeIdInitial;
           
            string strSql;
            
            // Obtener el resto de los datos

            xmlRecord.ReadToFollowing("cltIdInit");
            // Convert.ToInt32 below throws if this text is not an integer.
            string cltIdInit = xmlRecord.ReadString();
            
            xmlRecord.ReadToFollowing("cltIdFinal");
            string cltIdFinal = xmlRecord.ReadString();

            xmlRecord.ReadToFollowing("vegetation");
            string vegetation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";
 
            string growthRate, csRemoved, documentation;

            xmlRecord.ReadToFollowing("growthRate");
            // The attribute is checked on the element start tag. For nil elements ReadString is
            // not called, and the next ReadToFollowing moves past them.
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                growthRate = "NULL";
            else
                growthRate = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("csRemoved");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                csRemoved = "NULL";
            else
                csRemoved = ToQueryNumber(xmlRecord.ReadString());

            xmlRecord.ReadToFollowing("documentation");
            if (xmlRecord.GetAttribute("xsi:nil") == "true")
                documentation = "NULL";
            else
                documentation = "'" + xmlRecord.ReadString().Replace("'", "''") + "'";

            //solo si las transisiones son válidos, adicionar
            if (LandType.LandTypeImportIds[ltInit].ContainsKey(Convert.ToInt32(cltIdInit))
                && LandType.LandTypeImportIds[6].ContainsKey(Convert.ToInt32(cltIdFinal)))
            {

                // Inserts using the local ids mapped from the imported ones. Records whose ids are
                // missing from either map never reach this point and are dropped without notice.
                strSql = "INSERT INTO worksheet_3B6_1_GL (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
                strSql += "vegetation, growth_rate, cs_removed, documentation) VALUES (";
                strSql += ShrItems.CurrentInventory.InventoryId + ", '";
                strSql += countryCode + "', '";
                strSql += ipccCode + "', ";
                strSql += LandType.LandTypeImportIds[ltInit][Convert.ToInt32(cltIdInit)] + ", ";
                strSql += LandType.LandTypeImportIds[6][Convert.ToInt32(cltIdFinal)] + ", ";
                strSql += vegetation + ", " + growthRate + ", " + csRemoved + ", ";
                strSql += documentation + ")";
                cmd.CommandText = strSql;
                // After this insert, InitializeData finds the pair already present for the current
                // inventory. It only adds default Herbaceous and Woody rows to other inventories
                // that lack the pair.
                CmdExecutor.executeNonQuery(cmd);

                //inicializar
                InitializeData(countryCode, ipccCode, Managers.MngLandType.GetItem(ltInit).GetCustomLandType(LandType.LandTypeImportIds[ltInit][Convert.ToInt32(cltIdInit)]), Managers.MngLandType.GetItem(6).GetCustomLandType(LandType.LandTypeImportIds[6][Convert.ToInt32(cltIdFinal)]));

            }//fin if
            
        }

        /// <summary>
        /// Convierte un número leído del xml en un valor numérico para la consulta
        /// </summary>
        /// <param name="value">Texto leído</param>
        /// <returns>Número en formato invariante o NULL</returns>
        private static string ToQueryNumber(string value)
        {
            double number;
            // Parsing uses the invariant culture. "1.5" gives 1.5, while "1,5" or empty text gives
            // NULL, so a bad number becomes a missing value rather than an error.
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return Utilities.ToCultureInvariantString(number);
            return "NULL";
        }

        /// <summary>
        /// Borra los datos de la tabla propios de esta hoja en la BDD para que se puedan reemplazar los datos en el proceso de importación
        /// </summary>
        /// <param name="inventoryId">Inventario actual</param>
        /// <param name="ipccCode">Código ipcc actual</param>
        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            strSql = "DELETE FROM worksheet_3B6_1_GL WHERE ";
            // Filters on the import country code, not the current country, so only rows of the
            // country being imported are cleared.
            strSql += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
            strSql += "inventory_id = " + inventoryId + " AND ";
            strSql += "ipcc_code = '" + ipccCode + "'";

            cmd.CommandText = strSql;
            CmdExecutor.executeNonQuery(cmd);
        }

        /// <summary>
        /// Inserta en la memoria temporal emision de co2 para las categorias Convertidoras de este AggregationSheet para
        /// que luego sea añadida al gas co2 agregado y corregido de overlap
        /// </summary>
        /// <param name="row">dataRow que contiene la informacion del gas para el calculo</param>
        /// <param name="year">Año del inventario</param>
        /// <param name="ipccAggList">Lista de codigos ipcc de esta categoria</param>
        public override void AddEmissions(System.Data.DataRow row, short year, IpccAggList ipccAggList)
        {
            // Adds onto the value already in em_co2, so that column must hold a number, not
            // DBNull, before this call.
            row["em_co2"] = (double)row["em_co2"] + ComputeEmissions(year, ipccAggList.IpccCodeList, (short)Gas.GasId.CO2, ipccAggList.IpccCode96).ToGg().Value;
        }

        /// <summary>
        /// Llena la tabla de datos para el cálculo de incertidumbres de ad en tier2
        /// </summary>
        /// <param name="uaDataTable">Tabla de datos para el cálculo de incertidumbres de ad en tier2</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // No requerido
        }

        #endregion
        #region DATOS DE LA HOJA
        /// <summary>  
        /// Indica si existen ya datos para el país, inventario, categoria IPCC y las CLT inicial y final
        /// </summary>
        /// <param name="countryCode">Country Code</param>
        /// <param name="inventoryId">Inventory Id</param>
        /// <param name="ipccCode">IPCC Code</param>
        /// <param name="cltI">Custom Land Type</param>
        /// <param name="cltF">Custom Land Type</param>
        /// <returns>indica si los datos se han inicializado</returns> 
        public bool DataInitialized(string countryCode, int inventoryId, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            strSql = "SELECT COUNT(*) FROM worksheet_3B6_1_GL WHERE ";
            strSql += "inventory_id = " + inventoryId + " AND ";
            strSql += "country_code = '" + countryCode + "' AND ";
            strSql += "ipcc_code = '" + ipccCode + "' AND ";
            strSql += "clt_id_init = " + cltI.Id + " AND ";
            strSql += "clt_id_final = " + cltF.Id;

            cmd.CommandText = strSql;
            // Any existing row for the pair counts, whatever its vegetation. A pair that has only
            // one of its two rows is therefore not topped up.
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;
            return true;
        }
        /// <summary>
        /// Inicializa los datos: Inserta filas para el País, Inventario, Categoria para CLT Inicial y Final
        /// </summary>
        /// <param name="countryCode">Country Code</param>
        /// <param name="ipccCode">IPCC Code</param>
        /// <param name="cltI">Custom Land Type Inicial</param>
        /// <param name="cltF">Custom Land Type Final</param>
        public void InitializeData(string countryCode, string ipccCode, ICustomLandType cltI, ICustomLandType cltF)
        {
            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            // Runs for every existing inventory, not only the current one. A pair added once
            // therefore appears in all inventories, with NULL values.
            foreach (System.Collections.Generic.KeyValuePair<int, short> kv in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, kv.Key, ipccCode, cltI, cltF))
                {
                    strSql = "INSERT INTO worksheet_3B6_1_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
                    strSql += "growth_rate, cs_removed, documentation) VALUES (";
                    strSql += kv.Key + ", '";
                    strSql += countryCode + "', '";
                    strSql += ipccCode + "', ";
                    // Each new pair gets exactly two rows, Herbaceous and Woody, the two
                    // vegetation values that the stock lookups distinguish.
                    strSql += "'Herbaceous', ";
                    strSql += cltI.Id + ", ";
                    strSql += cltF.Id + ", ";
                    strSql += "NULL, NULL, NULL)";
                    cmd.CommandText = strSql;
                    CmdExecutor.executeNonQuery(cmd);

                    strSql = "INSERT INTO worksheet_3B6_1_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
                    strSql += "growth_rate, cs_removed, documentation) VALUES (";
                    strSql += kv.Key + ", '";
                    strSql += countryCode + "', '";
                    strSql += ipccCode + "', ";
                    strSql += "'Woody', ";
                    strSql += cltI.Id + ", ";
                    strSql += cltF.Id + ", ";
                    strSql += "NULL, NULL, NULL)";
                    cmd.CommandText = strSql;
                    CmdExecutor.executeNonQuery(cmd);

                }
            }
        }
        /// <summary>
        /// Obtiene los datos de esta hoja
        /// </summary>
        /// <param name="inventoryId">Id del inventario</param>
        /// <param name="countryCode">Código del país</param>
        /// <param name="ipccCode">Código ipcc</param>
        /// <returns>Lista con datos de stock de carbono</returns>
        public IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }
        /// <summary>
        /// Obtiene los datos de esta hoja
        /// </summary>
        /// <param name="inventoryId">Id del inventario</param>
        /// <param name="countryCode">Código del país</param>
        /// <param name="ipccCode">Código ipcc</param>
        /// <param name="ipccCode96">Código ipcc para el overlap</param>
        /// <returns>Lista con datos de stock de carbono</returns>
        private IList<CarbonStockData> GetCarbonStockData(int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // Under the "5D" and "5B" groupings this sheet contributes nothing. The empty list
            // gives zero emissions through ComputeEmissions and AddEmissions.
            if (ipccCode96 == "5D" || ipccCode96 == "5B")
                return new List<CarbonStockData>();

            System.Data.Common.DbCommand cmd = CmdFactory.getDbCommand();
            string strSql = string.Empty;

            IpccCategory ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
                ipcc.FillLandTypeConversionData();

            strSql = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ws.vegetation, ";
            strSql += "ws.growth_rate, ws.cs_removed ";
            strSql += "FROM (worksheet_3B6_1_GL ws ";
            strSql += "LEFT JOIN afolu_annual_area m ON (";
            strSql += "m.inventory_id = ws.inventory_id AND ";
            strSql += "m.country_code = ws.country_code AND ";
            strSql += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial + " AND ";
            // The final land type id is the literal 6 here and in SaveXmlRecord. FillWorksheetData
            // joins on the category's final type instead, so both must denote the same type for
            // the worksheet and the emission totals to use the same areas.
            strSql += "m.land_type_id_final = 6 AND ";
            strSql += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            strSql += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            strSql += "WHERE ";
            strSql += "ws.inventory_id = " + inventoryId + " AND ";
            strSql += "ws.country_code = '" + countryCode + "' AND ";
            strSql += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = strSql;

            double csIncrease = 0;
            double csDecrease = 0;
            CmdExecutor.executeReader(cmd, rd =>
            {
                // Rows are skipped without error unless the initial type is a grassland custom
                // type and the final type is an other-land custom type.
                CustomLandTypeGrassland clti = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeGrassland;
                CustomLandTypeOtherLand cltf = Managers.MngLandType.GetItem(6).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeOtherLand;
                if (clti == null || cltf == null)
                    return;

                // A missing area, growth rate or removed stock counts as 0, so the row adds
                // nothing for that term instead of failing the cast. The area is missing when
                // afolu_annual_area has no row, under the LEFT JOIN.
                double area = rd["area"] == DBNull.Value ? 0 : (double)rd["area"];
                double growthRate = rd["growth_rate"] == DBNull.Value ? 0 : (double)rd["growth_rate"];
                double stocksBeforeConv = 0;
                // Only the exact text "Herbaceous" selects the herbaceous stock. Any other value,
                // including "Woody", uses the woody stock. A NULL vegetation would fail this cast.
                if ((string)rd["vegetation"] == "Herbaceous")
                {
                    stocksBeforeConv = clti.BiomassStockHerb;
                }
                else
                {
                    stocksBeforeConv = clti.BiomassStockWoody;
                }

                double carbonFraction = cltf.CarbonFraction;
                double csRemoved = rd["cs_removed"] == DBNull.Value ? 0 : (double)rd["cs_removed"];
                // Each row adds its growth rate plus minus the pre-conversion stock times area
                // times carbon fraction. Example: growth 2, stock 10, area 5 and fraction 0.5 give
                // 2 + (-10 × 5 × 0.5) = -23. The results of all rows are summed into one increase
                // total.
                csIncrease += growthRate + (0 - stocksBeforeConv) * area * carbonFraction;
                csDecrease += csRemoved;
            });

            // Both totals are in tonnes. Rows skipped by the type check leave the totals
            // unchanged, so an empty result still gives two zero entries.
            return new List<CarbonStockData>()
            {
                new CarbonStockData(CarbonStockType.BiomassIncrease, csIncrease, "t"),
                new CarbonStockData(CarbonStockType.BiomassDecrease, csDecrease, "t")
            };
        }
        #endregion

        #region PROPIEDADES

        private string SubcategoriesForReportingYear { get { return getText(666); } }

        private string StocksBeforeConv { get { return string.Format("{0} {1}", getText(757), getText(703)); } }

        private string GrowthRate { get { return string.Format("{0} {1}", getText(758), getText(663)); } }

        private string CarbonStockRemoved { get { return string.Format("{0} {1}", getText(759), getText(663)); } }
        private string VegetationType { get { return getText(636); } }


        #endregion

        /// <summary>
        /// Deletes the rows of the inventory; the next fill creates the valid transitions again.
        /// </summary>
        public void ResetData(Inventory inventory)
        {
            // Limited to the current country and category within the given inventory. Rows of
            // other inventories stay.
            CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
                "DELETE FROM worksheet_3B6_1_GL WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
                inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
        }
    }
}
