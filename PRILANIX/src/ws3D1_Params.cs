using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.Xml;
using Infragistics.Excel;

namespace PRILANIX
{
    /// <summary>
    /// Keeps one country's harvested wood products parameters in hwp_parameters. It sets defaults
    /// when none exist, imports them from an Excel "Parameters" sheet, and writes and reads them as
    /// XML. Every query is keyed on ShrItems.Country.Code, not on inventory or IPCC arguments.
    /// </summary>
    class ws3D1_Params : AWorksheetExt
    {
        /// <summary>
        /// AWorksheetExt c-tor
        /// </summary>
        /// <param name="worksheetName">Name of the Worksheet</param>
        /// <param name="xmlElementName">Name of the Xml Element</param>
        public ws3D1_Params(string worksheetName, string xmlElementName)
            : base(worksheetName, xmlElementName) { }

        // Use overloaded subroutines
        public override void InitializeInventoryData(Inventory inventory)
        {
            // Not Used: Use  InitializeInventoryWorksheetData(Inventory inventory, Country country)
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory)
        {
            // Not Used: Use  InitializeInventoryWorksheetData(Inventory inventory, Country country)
        }

        protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
        {
            // This subroutine signature left blank - worksheet has no Activity Data. Do not remove. 
        }

        protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
        {
            // No default records for this worksheet.
        }

        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            // Initialize the Parameters using the Country from the current Inventory
            // Argument country is from targetInventory and the logic flow of this
            // method calls another overload - however this overload method must
            // still be implemented in this class to satisify the function
            // signature of CopyInventoryWorksheetData thats in AWorksheetExt.
            InitializeDefaultParameters(ShrItems.Country);
        }

        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            InitializeDefaultParameters(country);
        }

        /// <summary>
        /// Writes only when no stored parameters exist for the country, so existing ones are never
        /// overwritten. Only the fields copied below receive defaults.
        /// </summary>
        private void InitializeDefaultParameters(Country country)
        {
            HWPParameterProvider hwpParamProvider = new HWPParameterProvider();

            HWPParameters destParams = hwpParamProvider.GetHWPParameters(country.Code);
            if (destParams.Loaded == false)
            {
                // hwpParams were not loaded meaning there where no parameters for this country in the database    
                // We must get the default parameters and copy only what they contain.

                HWPDefaultParameterProvider dbProvider = new HWPDefaultParameterProvider();
                HWPDefaults sourceParams = dbProvider.GetDefaultHWPParameters();

                destParams.StartingYear = sourceParams.StartingYear;
                destParams.CFBark = sourceParams.CFBark;
                destParams.CFCharcoal = sourceParams.CFCharcoal;
                destParams.CFPaperProcucts = sourceParams.CFPaperProducts;
                destParams.CFSawnwood = sourceParams.CFSawnwood;
                destParams.CFWoodBasedPanels = sourceParams.CFWoodBasedPanels;
                destParams.PaperProductsHalfLife = sourceParams.PaperProductsHalfLife;
                destParams.SolidWoodProductsHalfLife = sourceParams.SolidWoodProductsHalfLife;
                destParams.Approach = sourceParams.Approach;

                // Get defaults for the GrowthRate. Since HWPGrowthRate can be either a country or a region       
                // specified default growth rate, each entry is checked for a matching country or region.
                IList<HWPGrowthRate> hwpGrowthRateList = new List<HWPGrowthRate>(dbProvider.GetHwpGrowthRates());
                // A country entry assigns and ends the loop; otherwise the last region match in
                // list order wins. If nothing matches, the growth rate keeps
                // whatever GetHWPParameters returned. The region test uses ShrItems.Country, while
                // the country test uses the argument.
                foreach (HWPGrowthRate hwpGrowthRate in hwpGrowthRateList)
                {
                    // First see if there is a matching country in the region                                      
                    if (hwpGrowthRate.CountryCode == country.Code)
                    {
                        // This HWPGrowthRate object represents the best default.
                        destParams.EstimatedHWPGrowthRate = hwpGrowthRate.DefaultValue;
                        break;
                    }
                    else if (hwpGrowthRate.CountryCode == "" && hwpGrowthRate.RegionId == ShrItems.Country.Region.Id)
                    {
                        // This HWPGrowthRate object represents the next best default.                          
                        destParams.EstimatedHWPGrowthRate = hwpGrowthRate.DefaultValue;
                    }
                    // Else not in the correct country and not in the right region and we have the worst default possible, 
                    // (first item in this function to which all go to) this will default null in the DB to 0 which is fine.
                }

                // Saves once, after the loop, so only the final growth rate is stored.
                hwpParamProvider.SaveChanges(destParams);
            }
        }

        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
            // Not Used: Data obtained from Excel import
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
            // Not Used: Data obtained from Excel import
        }

        // Row Methods: Adds, Deletes and Modifies to YearData Records in Worksheet Database
        protected override void AddRow(DataRow row)
        {
            // No records to add
        }

        protected override void ModifyRow(DataRow row)
        {
            // No records to modify
        }

        protected override void DeleteRow(DataRow row)
        {
            // No records to delete
        }

        /// <summary>
        /// Returns Row Count
        /// </summary>
        /// <returns>int - Row Count</returns>
        public override int GetRowCount()
        {
            // Reports no rows, because parameters are not kept as year rows.
            return 0;
        }

        public override void InitializeEFTable(IpccEfTable efTable)
        {
            // do nothing
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {
            // do nothing
        }

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return new Emission(gasId, 0, "Gg");
        }

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
            // do nothing
        }

        /// <summary>
        /// Filters Generic ActivityList on IpccCode
        /// </summary>
        /// <param name="inventoryYear">Year of the Inventory</param>
        /// <param name="ipccCode">IPCC Code to filter</param>
        /// <returns>List of Activities</returns>
        public override IList<PRILANIX.Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            return new List<Activity>();
        }
       
        /// <summary>
        /// Fills in the Uncertainty Analysis Datatable with Activity and Emission Factor Data
        /// </summary>
        /// <param name="uaDataTable">UncertaintyAnalysisDataTable</param>
        /// <param name="yearBase">Base Year for the Uncertainty Analysis</param>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
            // Not Used.
        }

        /// <summary>
        /// Fills Activity Uncertainties for Parameter Worksheet
        /// </summary>
        /// <param name="adLimits">Activity Limits Object</param>
        /// <param name="param">CrateUncertainty Object</param>
        public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // No Activity.
        }

        /// <summary>
        /// Fills Activity Uncertainties for Parameter Worksheet
        /// </summary>
        /// <param name="efLimits">Emission Factor Limits Object</param>
        /// <param name="param">CrateUncertainty Object</param>
        public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // No EF Uncertainty.
        }

        /// <summary>
        /// Saves the Parameter Worksheets Activity Uncertainties to the DB
        /// </summary>
        /// <param name="adLimits">AdLimits Object</param>
        /// <param name="param">CrateUncertaintyParams Object</param>
        public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
        {
            // Do Nothing: No Uncertainty Activity
        }

        /// <summary>
        /// Saves the Parameter Worksheets Emission Factor Uncertainties to the DB
        /// </summary>
        /// <param name="efLimits">EfLimits object</param>
        /// <param name="param">CrateUncertaintyParams object</param>
        public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
        {
            // Do Nothing: No Uncertainty Emission factor
        }

        protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
        {
            XmlDocument xmlDoc = xmlRootElement.OwnerDocument;
            XmlElement xmlDataElement;

            // Instantiate Data Objects
            DbCommand cmd = CmdFactory.getDbCommand();

            // Instantiate Data Variables 
            string sql = "";

            // Create node elements
            XmlElement recordElement = xmlDoc.CreateElement("record");
            // A single hwpParameters element wraps every returned row. It is appended even when
            // the country has no row.
            XmlElement hwpParametersElement = xmlDoc.CreateElement("hwpParameters");

            // build query. Table only has one record per country we use only countryCode as the key      
            sql = "SELECT country_code, start_year, swp_half_life, pp_half_life, cf_sawnwood, ";
            sql += "cf_wbp, cf_pp, cf_charcoal, cf_bark, include_oir, hwp_growth_rate, approach ";
            sql += "FROM hwp_parameters WHERE ";
            sql += "country_code = @country_code";
            cmd.CommandText = sql;
            AddParameter(cmd, "@country_code", ShrItems.Country.Code);

            // execute query
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {                
                XmlElement hwpParameterElement = xmlDoc.CreateElement("hwpParameter");

                xmlDataElement = xmlDoc.CreateElement("countryCode");
                xmlDataElement.InnerText = rd["country_code"].ToString();
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("startingYear");
                // Numbers use the invariant culture so that ToNumber can parse them back under any
                // locale.
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["start_year"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("swpHalfLife");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["swp_half_life"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("ppHalfLife");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["pp_half_life"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("cfSawnwood");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_sawnwood"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("cfWbp");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_wbp"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("cfPp");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_pp"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("cfCharcoal");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_charcoal"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("cfBark");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cf_bark"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("includeOIR");
                // Lower-cased so the value reads "true" or "false". On import, "true" in any case
                // or "1" is accepted.
                xmlDataElement.InnerText = rd["include_oir"].ToString().ToLower(); // XML spec in their dictionary wants this value exactly as it appears here.
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("hwpGrowthRate");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["hwp_growth_rate"]);
                hwpParameterElement.AppendChild(xmlDataElement);
                xmlDataElement = xmlDoc.CreateElement("approach");
                xmlDataElement.InnerText = rd["approach"].ToString();             
                hwpParameterElement.AppendChild(xmlDataElement);
                
                hwpParametersElement.AppendChild(hwpParameterElement);
            }
            );
            recordElement.AppendChild(hwpParametersElement);
            xmlRootElement.AppendChild(recordElement);
        }

        public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, System.Collections.ArrayList ipccList, Action<string> handleIpccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

           string countryCode = string.Empty;
           string startingYear = string.Empty;
           string swpHalfLife = string.Empty;
           string ppHalfLife = string.Empty;
           string cfSawnwood = string.Empty;
           string cfWbp = string.Empty;
           string cfPp = string.Empty;
           string cfCharcoal = string.Empty;
           string cfBark = string.Empty;
           string includeOIR = string.Empty;
           string hwpGrowthRate = string.Empty;
           string approach = string.Empty;
           
            XmlReader xmlSubRecord = null;
            while (xmlRecord.Read())
            {
                if (xmlRecord.NodeType == XmlNodeType.Element)
                {
                    switch (xmlRecord.LocalName)
                    {
                        case "hwpParameter":                              
                            // ReadSubtree confines reading to this element. The variables live
                            // outside the loop, so a field missing here keeps the value from an
                            // earlier hwpParameter element, or stays empty and is stored as NULL.
                            xmlSubRecord = xmlRecord.ReadSubtree();
                            while (xmlSubRecord.Read())
                            {
                                if (xmlSubRecord.NodeType != XmlNodeType.Element)
                                {
                                    continue;
                                }
                                switch (xmlSubRecord.LocalName)
                                {
                                    case "countryCode":
                                        countryCode = "'" + xmlSubRecord.ReadString() + "'";
                                        break;
                                    case "startingYear":
                                        startingYear = xmlSubRecord.ReadString();
                                        break;
                                    case "swpHalfLife":
                                        swpHalfLife = xmlSubRecord.ReadString();
                                        break;
                                    case "ppHalfLife":
                                        ppHalfLife = xmlSubRecord.ReadString();
                                        break;
                                    case "cfSawnwood":
                                        cfSawnwood = xmlSubRecord.ReadString();
                                        break;
                                    case "cfWbp":
                                        cfWbp = xmlSubRecord.ReadString();
                                        break;
                                    case "cfPp":
                                        cfPp = xmlSubRecord.ReadString();
                                        break;
                                    case "cfCharcoal":
                                        cfCharcoal = xmlSubRecord.ReadString();
                                        break;
                                    case "cfBark":
                                        cfBark = xmlSubRecord.ReadString();
                                        break;
                                    case "includeOIR":
                                        includeOIR = xmlSubRecord.ReadString();
                                        break;
                                    case "hwpGrowthRate":
                                        hwpGrowthRate = xmlSubRecord.ReadString();
                                        break;
                                    case "approach":
                                        approach = xmlSubRecord.ReadString();
                                        break;
                                }
                            }
                            // Each hwpParameter element is inserted as a new row. Nothing here
                            // deletes the old one, so a second element gives a second row for the
                            // same country.
                            sql = "INSERT INTO hwp_parameters (country_code, start_year, swp_half_life, pp_half_life, ";
                            sql += "cf_sawnwood, cf_wbp, cf_pp, cf_charcoal, cf_bark, include_oir, hwp_growth_rate, approach) VALUES (";
                            sql += "@country_code, ";
                            sql += "@start_year, ";
                            sql += "@swp_half_life, ";
                            sql += "@pp_half_life, ";
                            sql += "@cf_sawnwood, ";
                            sql += "@cf_wbp, ";
                            sql += "@cf_pp, ";
                            sql += "@cf_charcoal, ";
                            sql += "@cf_bark, ";
                            sql += "@include_oir, ";
                            sql += "@hwp_growth_rate, ";
                            sql += "@approach)";

                            cmd.CommandText = sql;
                            // The command is reused for each element, so the parameters from the
                            // previous insert must be removed first.
                            cmd.Parameters.Clear();
                            // The row is keyed to the current country, not to the countryCode
                            // element.
                            AddParameter(cmd, "@country_code", ShrItems.Country.Code);
                            AddParameter(cmd, "@start_year", ToNumber(startingYear));
                            AddParameter(cmd, "@swp_half_life", ToNumber(swpHalfLife));
                            AddParameter(cmd, "@pp_half_life", ToNumber(ppHalfLife));
                            AddParameter(cmd, "@cf_sawnwood", ToNumber(cfSawnwood));
                            AddParameter(cmd, "@cf_wbp", ToNumber(cfWbp));
                            AddParameter(cmd, "@cf_pp", ToNumber(cfPp));
                            AddParameter(cmd, "@cf_charcoal", ToNumber(cfCharcoal));
                            AddParameter(cmd, "@cf_bark", ToNumber(cfBark));
                            // True only for "true" in any case or "1" after trimming. Anything
                            // else, including empty, stores false.
                            AddParameter(cmd, "@include_oir", includeOIR.Trim().ToLower() == "true" || includeOIR.Trim() == "1");
                            AddParameter(cmd, "@hwp_growth_rate", ToNumber(hwpGrowthRate));
                            AddParameter(cmd, "@approach", ToNumber(approach));
                            CmdExecutor.executeNonQuery(cmd);

                            break;
                    }
                }
            }

            // Runs once after the whole record, even when no hwpParameter element was found.
            ws3D1_Results.ResetInternalDataTable();
        }
        

        public override void ClearDatabaseTables(int inventoryId, string ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string sql = string.Empty;

            // Removes the current country's parameters whatever inventoryId and ipccCode are.
            sql = "DELETE FROM hwp_parameters WHERE country_code = @country_code";
            cmd.CommandText = sql;
            AddParameter(cmd, "@country_code", ShrItems.Country.Code);
            CmdExecutor.executeNonQuery(cmd);
        }

        private static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            // Null becomes DBNull.Value so that the column is written as NULL.
            parameter.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(parameter);
        }

        /// <summary>
        /// Empty or whitespace-only text gives NULL. Any other text must parse as an
        /// invariant-culture number, such as "0.5". Text that does not parse throws FormatException
        /// out of SaveXmlRecord, after any earlier elements have already been inserted.
        /// </summary>
        private static object ToNumber(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
            {
                return DBNull.Value;
            }
            return double.Parse(value.Trim(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Fails with a translated message when the workbook is null or has no sheet named
        /// "Parameters", which the import reads by name. Otherwise it raises a success event.
        /// </summary>
        public override void ValidateExcelWorkbook(Workbook workbook)
        {
            if (workbook == null)
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(Program.Translator.getTextByID(1166), false));
                return;
            }
            if (!workbook.Worksheets.Exists("Parameters"))
            {
                this.OnValidation(new ExcelWorkbookValidateEventArgs(Program.Translator.getTextByID(1167), false));
                return;
            }
            this.OnValidation(new ExcelWorkbookValidateEventArgs());
        }

        public override void ImportExcelWorkbook(Workbook workbook)
        {
            // event to cancel import before it begins
            string importDescription = Program.Translator.getTextByID(1168);
            ExcelWorkbookImportBeforeBeginEventArgs importBeforeBeginArgs = new ExcelWorkbookImportBeforeBeginEventArgs(importDescription);
            // Listeners can cancel here. A cancelled import reports the cancellation and writes
            // nothing.
            OnImportBeforeBegin(importBeforeBeginArgs);

            // exit if user cancelled the import
            if (importBeforeBeginArgs.CancelImport == true)
            {
                OnImportCancel(new ExcelWorkbookImportCancelEventArgs(Program.Translator.getTextByID(1169)));
                return;
            }

            try
            {
                // import event for beginning the work of the import - hint: processBar.Maximum = totalItems                
                OnImportBegin(new ExcelWorkbookImportBeginEventArgs(8));
                // Formulas are not recalculated while the cells are read.
                workbook.SuspendCalculations();

                // worksheet
                Worksheet importWorksheet = workbook.Worksheets["Parameters"];

                // initialize parameters
                HWPParameters param = new HWPParameters();
                param.CountryCode = ShrItems.Country.Code;
                // The starting year and approach are fixed here rather than read from the sheet.
                param.StartingYear = 1961;
                param.Approach = 1;             


                // solid wood products half life (D12)
                param.SolidWoodProductsHalfLife = System.Convert.ToDouble(importWorksheet.GetCell("D12").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(1, "Solid Wood Products Half Life"));                

                // paper products half life (D13)
                param.PaperProductsHalfLife = System.Convert.ToDouble(importWorksheet.GetCell("D13").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(2, "Paper Products HalfLife"));                

                // conversion factor for sawnwood (D16)
                param.CFSawnwood = System.Convert.ToDouble(importWorksheet.GetCell("D16").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(3, "Sawnwood conversion factor"));
                 
                // conversion factor for wood-based panels (D17)
                param.CFWoodBasedPanels = System.Convert.ToDouble(importWorksheet.GetCell("D17").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(4, "Wood-based panels conversion factor"));                

                // conversion factor for paper products (D18)
                param.CFPaperProcucts = System.Convert.ToDouble(importWorksheet.GetCell("D18").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(5, "Paper products conversion factor"));                

                // conversion factor for charcoal (D19)
                param.CFCharcoal = System.Convert.ToDouble(importWorksheet.GetCell("D19").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(6, "Charcoal conversion factor"));                
                
                // conversion factor for bark (D20)
                param.CFBark = System.Convert.ToDouble(importWorksheet.GetCell("D20").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(7, "Bark conversion factor"));

                // estimated hwp growth rate (C32)
                param.EstimatedHWPGrowthRate = System.Convert.ToDouble(importWorksheet.GetCell("C32").Value);
                OnImportProgressUpdate(new ExcelWorkbookImportProgressEventArgs(8, "Estimated HWP Growth Rate"));                

                // write records
                HWPParameterProvider hwpParamProvider = new HWPParameterProvider();
                // Saving comes after all eight reads, so a failed cell leaves the stored
                // parameters unchanged.
                hwpParamProvider.SaveChanges(param);                 

                // Finished - resets listener
                OnImportFinish(new ExcelWorkbookImportFinishEventArgs(Program.Translator.getTextByID(1170)));
            }
            catch (Exception ex)
            {
                // Any failure, including a bad cell, is reported through the error event rather
                // than thrown to the caller.
                importDescription = Program.Translator.getTextByID(1171) + " " + ex.Message;
                OnImportError(new ExcelWorkbookImportErrorEventArgs(importDescription));
            }
        }
    }
}
