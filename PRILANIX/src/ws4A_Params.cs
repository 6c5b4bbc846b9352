/*
 * Keeps one set of waste parameters per country in the waste_parameters table, and moves that set
 * between the table and XML. When an inventory is set up for a country or copied,
 * InitializeDefaultParameters asks WasteParameterProvider for the country's set. Only if that set
 * is not loaded does it fill the set from the default provider and save it. FillXmlWorksheetData
 * writes each stored row for the current country as a wasteParameter element and marks null
 * columns with an xsi nil attribute. SaveXmlRecord reads those elements back and inserts one row
 * per element, and AddParameter turns the "NULL" marker into a database null. Every SQL statement
 * here is keyed on ShrItems.Country.Code, and the other worksheet overrides are empty or return
 * zero or empty results.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Xml;

namespace PRILANIX
{
    internal class ws4A_Params : AWorksheetExt
    {
        /// <summary>
        /// Passes both names straight to the base class; the class declares no fields, so no state
        /// of its own is set up.
        /// </summary>
        public ws4A_Params(String worksheetName, String xmlElementName)
            : base(worksheetName, xmlElementName)
        {
        }

        /// <summary>
        /// Does nothing for a bare inventory. Parameters are seeded only by the overload that takes
        /// a Country and by the copy override, because the defaults are looked up through a
        /// country.
        /// </summary>
        public override void InitializeInventoryData(Inventory inventory)
        {
        }

        /// <summary>
        /// Empty, like the two uncertainty initializers below: this class keeps no worksheet rows
        /// (GetRowCount returns 0), so there is nothing here to prepare.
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
        /// Neither inventory is read. Copying only makes sure that the country currently open in
        /// ShrItems has a parameter set, because the lookup is by country code, not by inventory.
        /// </summary>
        protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
        {
            InitializeDefaultParameters(ShrItems.Country);
        }

        /// <summary>
        /// The inventory argument is not used; the lookup is by country.Code alone, so every
        /// inventory for the same country reaches the same stored parameter set.
        /// </summary>
        protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
        {
            InitializeDefaultParameters(country);
        }

        /// <summary>
        /// Ensure that the parameters that are visible in the Overview tab have
        /// been retrieved from the default parameter sets
        /// </summary>
        /// <param name="country"></param>
        private void InitializeDefaultParameters(Country country)
        {
            // The provider returns the set stored for this country code. All the work below runs
            // only when that set reports Loaded as false; a loaded set is neither changed nor
            // saved again.
            WasteParameterProvider provider = new WasteParameterProvider();
            WasteParameters waste = provider.GetWasteParameters(country.Code);
            Mgr mgr;
            WasteDefaults wasteDefault;

            if (waste.Loaded == false)
            {
                // Defaults come from a separate provider in four calls: the scalar values, the
                // subregions, the per-component DOC values and the per-climate-zone MGR values.
                WasteDefaultParameterProvider defProvider = new WasteDefaultParameterProvider();
                wasteDefault = defProvider.GetDefaultWasteParameters();
                List<Subregion> subregions = new List<Subregion>(defProvider.GetSubregions());

                // Takes the first subregion whose RegionId equals the country's region id. If none
                // matches, SubregionId keeps whatever value the returned set already held.
                foreach (Subregion sub in subregions)
                {
                    if (sub.RegionId == country.Region.Id)
                    {
                        waste.SubregionId = sub.Id;
                        break;
                    }
                }

                waste.ClimateZoneId = 1; // Stick to guidelines' worksheet example as default. Implies caution if modifying this value.

                // Scalar defaults are copied one field at a time, so any new default field needs
                // its own assignment here to reach the saved set.
                waste.ConversionFactor = wasteDefault.ConversionFactor;
                waste.DelayTime = wasteDefault.DelayTime;
                waste.DOCf = wasteDefault.DOCf;
                waste.CH4Fraction = wasteDefault.CH4Fraction;
                waste.PaperInIndustrialWaste = wasteDefault.PaperInIndustrialWaste;
                waste.StartingYear = wasteDefault.StartingYear;
                waste.WoodInIndustrialWaste = wasteDefault.WoodInIndustrialWaste;
                // The oxidation factor is the one scalar set to a literal 0.0 instead of being
                // copied from wasteDefault.
                waste.OxidationFactor = 0.0;
                waste.BulkMSW = wasteDefault.BulkMSW;
                waste.ActivityData = wasteDefault.ActivityData;

                // Each Doc entry carries one component and its default value. If two entries name
                // the same component, the later one overwrites the earlier; a component outside
                // the nine cases is skipped because the switch has no default branch.
                foreach (Doc document in defProvider.GetDocs())
                {
                    switch (document.Component)
                    {
                        case WasteComponents.FoodWaste:
                            waste.DocFoodWaste = document.DefaultValue;
                            break;

                        case WasteComponents.GardenWaste:
                            waste.DocGardenWaste = document.DefaultValue;
                            break;

                        case WasteComponents.IndustrialWaste:
                            waste.DocIndustrialWaste = document.DefaultValue;
                            break;

                        case WasteComponents.Nappies:
                            waste.DocNappiesWaste = document.DefaultValue;
                            break;

                        case WasteComponents.Paper:
                            waste.DocPaperWaste = document.DefaultValue;
                            break;

                        case WasteComponents.SewageSludge:
                            waste.DocSludgeWaste = document.DefaultValue;
                            break;

                        case WasteComponents.Textiles:
                            waste.DocTextilesWaste = document.DefaultValue;
                            break;

                        case WasteComponents.Wood:
                            waste.DocWoodWaste = document.DefaultValue;
                            break;

                        case WasteComponents.BulkMSW:
                            waste.DocBulkMSW = document.DefaultValue;
                            break;
                    }
                }

                // MGR defaults exist per climate zone, so the whole list is scanned and only
                // entries whose zone equals waste.ClimateZoneId are applied. That is why
                // ClimateZoneId must be set before this loop.
                List<Mgr> mgrs = new List<Mgr>(defProvider.GetMgrs());
                for (int ctr = 0; ctr < mgrs.Count; ctr++)
                {
                    mgr = mgrs[ctr];
                    // With the zone fixed at 1, an entry for FoodWaste in zone 2 is skipped and
                    // only the zone-1 FoodWaste value lands in MgrFoodWaste. If one zone has two
                    // entries for the same component, the later one wins.
                    if (mgr.ClimateZoneId == waste.ClimateZoneId)
                    {
                        switch (mgr.Component)
                        {
                            case WasteComponents.FoodWaste:
                                waste.MgrFoodWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.GardenWaste:
                                waste.MgrGardenWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.IndustrialWaste:
                                waste.MgrIndustrialWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.Nappies:
                                waste.MgrNappiesWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.Paper:
                                waste.MgrPaperWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.SewageSludge:
                                waste.MgrSludgeWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.Textiles:
                                waste.MgrTextilesWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.Wood:
                                waste.MgrWoodWaste = mgr.DefaultValue;
                                break;

                            case WasteComponents.BulkMSW:
                                waste.MgrBulkMSW = mgr.DefaultValue;
                                break;
                        }
                    }
                }

                // Save Changes
                provider.SaveChanges(waste);
            }
        }

        /// <summary>
        /// Produces no IPCC table content; this method and FillWorksheetData both leave the table
        /// as it was passed in.
        /// </summary>
        public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
        {
        }

        protected override void FillWorksheetData(IpccDataTable ipccDataTable)
        {
        }

        /// <summary>
        /// Row hooks do nothing: AddRow, ModifyRow and DeleteRow ignore the row, so edits to a data
        /// table are not written anywhere through them.
        /// </summary>
        protected override void AddRow(DataRow row)
        {
        }

        protected override void ModifyRow(DataRow row)
        {
        }

        protected override void DeleteRow(DataRow row)
        {
        }

        /// <summary>
        /// Reports no rows, so any caller that loops over this worksheet's rows finds nothing.
        /// </summary>
        public override int GetRowCount()
        {
            return 0;
        }

        /// <summary>
        /// EF tables are left untouched, and fillEFTable below also ignores both its table and its
        /// parameters.
        /// </summary>
        public override void InitializeEFTable(IpccEfTable efTable)
        {
        }

        public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
        {

        }

        /// <summary>
        /// Returns a zero emission in "Gg" for whatever gas is asked for; the year and the IPCC
        /// code list are not read.
        /// </summary>
        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
        {
            return new Emission(gasId, 0.0, "Gg");
        }

        /// <summary>
        /// Adds nothing to the aggregate list, whatever the row or year.
        /// </summary>
        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
        {
        }

        /// <summary>
        /// Returns a new empty list on every call, never null, so callers can enumerate the result
        /// without a null check.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, String ipccCode)
        {
            return new List<Activity>();
        }

        /// <summary>
        /// Contributes nothing to the uncertainty analysis table for either year.
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        private static String AddParameter(DbCommand cmd, String name, Object value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = "NULL".Equals(value) ? (Object)DBNull.Value : value;
            cmd.Parameters.Add(parameter);
            return name;
        }

        /// <summary>
        /// Builds record, then wasteParameters, then one wasteParameter element per stored row for
        /// the current country under xmlRootElement. ipccCode is not used, and when no row matches,
        /// an empty wasteParameters element is still appended.
        /// </summary>
        protected override void FillXmlWorksheetData(XmlElement xmlRootElement, String ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            // Namespace for the nil attribute on null columns. SaveXmlRecord looks the attribute
            // up by the qualified name xsi:nil, so both methods must agree on how it is written.
            String xsiURI = "http://www.w3.org/2001/XMLSchema-instance";
            XmlElement xmlDataElement;
            XmlElement xmlBase;

            String sql;

            // Both wrappers are created before the query runs and attached only after the reader
            // finishes, so all rows end up inside a single wasteParameters element.
            XmlElement xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");

            XmlElement xmlWasteParameters = xmlRootElement.OwnerDocument.CreateElement("wasteParameters");

            // This column list is read back element by element in SaveXmlRecord. The element names
            // written below are what tie the two methods together, and any rename must be made on
            // both sides.
            sql = "SELECT country_code, subregion_id, starting_year, doc_fraction, delay_time, ch4_fraction, ";
            sql = sql + "conversion_factor, oxidation_factor, paper_iw, wood_iw, ";
            sql = sql + "doc_food, doc_garden, doc_paper, doc_wood, doc_textiles, doc_nappies, ";
            sql = sql + "doc_sewage_sludge, doc_industrial_waste, doc_bulk_msw, ";
            sql = sql + "mgr_food, mgr_garden, mgr_paper, mgr_wood, mgr_textiles, mgr_nappies, ";
            sql = sql + "mgr_sewage_sludge, mgr_industrial_waste, mgr_bulk_msw, climate_zone_id, bulk_msw, act_data ";
            sql = sql + "FROM waste_parameters WHERE ";
            // The country code is bound as a parameter rather than pasted into the text;
            // AddParameter returns the placeholder name that ends the WHERE clause.
            sql = sql + "country_code = " + AddParameter(cmd, "@country_code", ShrItems.Country.Code);

            cmd.CommandText = sql;

            // The delegate runs once for each returned row and reuses the captured xmlBase and
            // xmlDataElement variables; each call starts a fresh wasteParameter element, so rows
            // do not share children.
            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                xmlBase = xmlRootElement.OwnerDocument.CreateElement("wasteParameter");

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                // countryCode is written with plain ToString and without a nil check, unlike the
                // numeric columns that follow.
                xmlDataElement.InnerText = rd["country_code"].ToString();
                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("subregionId");

                // Pattern repeated for each nullable column down to mgr_bulk_msw: a non-null value
                // becomes element text through Utilities.ToCultureInvariantString, while DBNull
                // leaves the element empty with nil set to "true" in the XML Schema instance
                // namespace.
                if (rd["subregion_id"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["subregion_id"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                // climateZoneId is written third, although it is near the end of the SELECT list.
                // Order does not matter on import, because SaveXmlRecord switches on element
                // names.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("climateZoneId");

                if (rd["climate_zone_id"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["climate_zone_id"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("startingYear");

                if (rd["starting_year"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["starting_year"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docFraction");

                if (rd["doc_fraction"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_fraction"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("delayTime");

                if (rd["delay_time"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["delay_time"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ch4Fraction");

                if (rd["ch4_fraction"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["ch4_fraction"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("conversionFactor");

                if (rd["conversion_factor"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["conversion_factor"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("oxidationFactor");

                if (rd["oxidation_factor"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["oxidation_factor"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("paperIW");

                if (rd["paper_iw"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["paper_iw"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("woodIW");

                if (rd["wood_iw"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["wood_iw"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docFood");

                if (rd["doc_food"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_food"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docGarden");

                if (rd["doc_garden"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_garden"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docPaper");

                if (rd["doc_paper"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_paper"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docWood");

                if (rd["doc_wood"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_wood"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                // The element name is singular, docTextile, while the column is doc_textiles;
                // SaveXmlRecord matches the same singular name.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docTextile");

                if (rd["doc_textiles"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_textiles"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docNappies");

                if (rd["doc_nappies"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_nappies"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docSewageSludge");

                if (rd["doc_sewage_sludge"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_sewage_sludge"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docIndustrialWaste");

                if (rd["doc_industrial_waste"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_industrial_waste"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("docBulkMsw");

                if (rd["doc_bulk_msw"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["doc_bulk_msw"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrFood");

                if (rd["mgr_food"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_food"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrGarden");

                if (rd["mgr_garden"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_garden"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrPaper");

                if (rd["mgr_paper"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_paper"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrWood");

                if (rd["mgr_wood"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_wood"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                // Singular mgrTextile for the mgr_textiles column, matched by the same name on
                // import.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrTextile");

                if (rd["mgr_textiles"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_textiles"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrNappies");

                if (rd["mgr_nappies"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_nappies"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrSewageSludge");

                if (rd["mgr_sewage_sludge"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_sewage_sludge"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrIndustrialWaste");

                if (rd["mgr_industrial_waste"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_industrial_waste"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("mgrBulkMsw");

                if (rd["mgr_bulk_msw"] != DBNull.Value)
                {
                    xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["mgr_bulk_msw"]);
                }
                else
                    xmlDataElement.SetAttribute("nil", xsiURI, "true");

                xmlBase.AppendChild(xmlDataElement);

                // bulk_msw and act_data get no nil check, unlike the columns above. Their values
                // always go through ToCultureInvariantString, and SaveXmlRecord reads both
                // elements as plain text.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("bulkMsw");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["bulk_msw"]);
                xmlBase.AppendChild(xmlDataElement);

                // The column act_data is exported under the longer element name activityData,
                // which the importer expects.
                xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("activityData");
                xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["act_data"]);
                xmlBase.AppendChild(xmlDataElement);

                // Each finished row joins the shared wrapper, so the element order follows the
                // order in which the reader returns rows.
                xmlWasteParameters.AppendChild(xmlBase);
            });

            // Attached only after executeReader returns, so the record is added to the root
            // exactly once, whatever the row count.
            xmlRecordElement.AppendChild(xmlWasteParameters);

            xmlRootElement.AppendChild(xmlRecordElement);
        }

        /// <summary>
        /// Reads one exported record and inserts a waste_parameters row for each wasteParameter
        /// element it finds. ipccList and handleIpccCode are not referenced, and the row is always
        /// keyed on the current country.
        /// </summary>
        public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<String> handleIpccCode)
        {
            // One command object serves every insert in this record; its parameter list is cleared
            // before each INSERT is built.
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;
            String countryCode;
            String subregionId, startingYear, docFraction, delayTime,
                ch4Fraction, conversionFactor, oxidationFactor, paperIW, woodIW, docFood, 
                docGarden, docPaper, docWood, docTextiles, docNappies, docSewageSludge, docIW, 
                docBulkMSW, mgrFood, mgrGarden, mgrPaper,
                mgrWood, mgrTextiles, mgrNappies, mgrSewageSludge, mgrIW,
                mgrBulkMSW, bulkMSW, actData, climateZoneId;
            XmlReader xmlSubtree = null;

            // Only used as the shared starting value assigned to all the fields below.
            String actDataUnit = String.Empty;

            // Every field starts as an empty string, so an element missing from the XML is bound
            // as that empty string, not as a database null. The fields are set only here, before
            // the loop, so a second wasteParameter element that lacks a field reuses the value
            // read for the first.
            climateZoneId = docFraction = docGarden = docIW = docNappies =
                docPaper = docSewageSludge = docTextiles = docWood =
                mgrFood = mgrGarden = mgrIW = mgrNappies = mgrPaper =
                mgrSewageSludge = mgrTextiles = mgrWood =
                paperIW = woodIW = docFood = docBulkMSW = mgrBulkMSW = 
                oxidationFactor = conversionFactor = ch4Fraction =
                delayTime = startingYear = subregionId = docFraction =
                bulkMSW = actData = actDataUnit;

            // Scans the whole record. Elements other than wasteParameter, such as the record and
            // wasteParameters wrappers, fall through the switch, and the next Read steps into
            // their children.
            while (xmlRecord.Read())
                if (xmlRecord.NodeType == XmlNodeType.Element)
                {
                    string tk;

                    switch (tk = xmlRecord.LocalName)
                    {
                        case "wasteParameter":
                            // ReadSubtree limits the inner loop to this element and its
                            // descendants, so fields belonging to one wasteParameter are gathered
                            // before its INSERT runs.
                            xmlSubtree = xmlRecord.ReadSubtree();
                            while (xmlSubtree.Read())
                                if (xmlSubtree.NodeType == XmlNodeType.Element)
                                    switch (xmlSubtree.LocalName)
                                    {
                                        case "countryCode":
                                            // Read into a quoted string, but the INSERT below
                                            // binds ShrItems.Country.Code instead, so imported
                                            // rows are stored under the country currently open.
                                            countryCode = "'" + xmlSubtree.ReadString() + "'";
                                            break;
                                        case "subregionId":
                                            // Nil pattern for the nullable fields. An xsi:nil of
                                            // "true" yields the "NULL" marker, which AddParameter
                                            // turns into DBNull.Value; otherwise the text comes
                                            // from ReadString. GetAttribute returns null when the
                                            // attribute is absent, so the comparison is false and
                                            // the text is read.
                                            subregionId = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "climateZoneId":
                                            climateZoneId = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "startingYear":
                                            startingYear = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docFraction":
                                            docFraction = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "delayTime":
                                            delayTime = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "ch4Fraction":
                                            ch4Fraction = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "conversionFactor":
                                            conversionFactor = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "oxidationFactor":
                                            oxidationFactor = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "paperIW":
                                            paperIW = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "woodIW":
                                            woodIW = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docFood":
                                            docFood = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docGarden":
                                            docGarden = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docPaper":
                                            docPaper = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docWood":
                                            docWood = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        // Singular element names docTextile and, further down,
                                        // mgrTextile feed the plural variables, matching what
                                        // FillXmlWorksheetData writes.
                                        case "docTextile":
                                            docTextiles = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docNappies":
                                            docNappies = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docSewageSludge":
                                            docSewageSludge = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docIndustrialWaste":
                                            docIW = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "docBulkMsw":
                                            docBulkMSW = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrFood":
                                            mgrFood = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrGarden":
                                            mgrGarden = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrPaper":
                                            mgrPaper = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrWood":
                                            mgrWood = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrTextile":
                                            mgrTextiles = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrNappies":
                                            mgrNappies = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrSewageSludge":
                                            mgrSewageSludge = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrIndustrialWaste":
                                            mgrIW = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        case "mgrBulkMsw":
                                            mgrBulkMSW = xmlSubtree.GetAttribute("xsi:nil") == "true" ?
                                                "NULL" : xmlSubtree.ReadString();
                                            break;
                                        // bulkMsw and activityData are read as plain text with no
                                        // nil check, which matches the export side, where these
                                        // two never carry a nil attribute.
                                        case "bulkMsw":
                                            bulkMSW = xmlSubtree.ReadString();
                                            break;
                                        case "activityData":
                                            actData = xmlSubtree.ReadString();
                                            break;
                                    }

                            // Drops the parameters added for the previous wasteParameter element.
                            // Without this, the reused command would collect duplicate names, such
                            // as a second @country_code.
                            cmd.Parameters.Clear();

                            // String.Format gets no arguments here and only returns the literal.
                            // The column order in this list must match the order of the
                            // placeholders appended below, which ends with climate_zone_id.
                            sql = String.Format(@"INSERT INTO waste_parameters (country_code, subregion_id, starting_year, doc_fraction, delay_time, ch4_fraction, 
                                                                        conversion_factor, oxidation_factor, paper_iw, wood_iw,
                                                                        doc_food, doc_garden, doc_paper, doc_wood, doc_textiles, doc_nappies, 
                                                                        doc_sewage_sludge, doc_industrial_waste, doc_bulk_msw,
                                                                        mgr_food, mgr_garden, mgr_paper, mgr_wood, mgr_textiles, mgr_nappies,
                                                                        mgr_sewage_sludge, mgr_industrial_waste, mgr_bulk_msw, bulk_msw, act_data, climate_zone_id) VALUES (");

                            // Each AddParameter call registers one value and returns its name, so
                            // the VALUES list and cmd.Parameters are built in step. Apart from the
                            // country code, every value bound is one of the strings read from the
                            // XML.
                            sql = sql + AddParameter(cmd, "@country_code", ShrItems.Country.Code) + ", ";
                            sql = sql + AddParameter(cmd, "@subregion_id", subregionId) + ", ";
                            sql = sql + AddParameter(cmd, "@starting_year", startingYear) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_fraction", docFraction) + ", ";
                            sql = sql + AddParameter(cmd, "@delay_time", delayTime) + ", ";
                            sql = sql + AddParameter(cmd, "@ch4_fraction", ch4Fraction) + ", ";
                            sql = sql + AddParameter(cmd, "@conversion_factor", conversionFactor) + ", ";
                            sql = sql + AddParameter(cmd, "@oxidation_factor", oxidationFactor) + ", ";
                            sql = sql + AddParameter(cmd, "@paper_iw", paperIW) + ", ";
                            sql = sql + AddParameter(cmd, "@wood_iw", woodIW) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_food", docFood) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_garden", docGarden) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_paper", docPaper) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_wood", docWood) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_textiles", docTextiles) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_nappies", docNappies) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_sewage_sludge", docSewageSludge) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_industrial_waste", docIW) + ", ";
                            sql = sql + AddParameter(cmd, "@doc_bulk_msw", docBulkMSW) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_food", mgrFood) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_garden", mgrGarden) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_paper", mgrPaper) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_wood", mgrWood) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_textiles", mgrTextiles) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_nappies", mgrNappies) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_sewage_sludge", mgrSewageSludge) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_industrial_waste", mgrIW) + ", ";
                            sql = sql + AddParameter(cmd, "@mgr_bulk_msw", mgrBulkMSW) + ", ";
                            sql = sql + AddParameter(cmd, "@bulk_msw", bulkMSW) + ", ";
                            sql = sql + AddParameter(cmd, "@act_data", actData) + ", ";
                            // The last placeholder closes the VALUES list. climate_zone_id comes
                            // last here, matching its place in the column list above.
                            sql = sql + AddParameter(cmd, "@climate_zone_id", climateZoneId) + ") ";

                            cmd.CommandText = sql;

                            // Runs one INSERT per wasteParameter element, so a record holding two
                            // such elements adds two rows for the current country; this method
                            // deletes nothing first.
                            CmdExecutor.executeNonQuery(cmd);
                            break;
                    }
                }

            // Called once after the whole record has been read, including when no wasteParameter
            // element was found.
            ws4A_Results.ResetInternalDataTable();
        }

        /// <summary>
        /// Deletes every stored parameter row for the current country; the inventory id and
        /// ipcc code play no part.
        /// </summary>
        public override void ClearDatabaseTables(int inventoryId, String ipccCode)
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            String sql = String.Empty;

            // Deletes by country code alone, bound as a parameter through AddParameter like the
            // SELECT in FillXmlWorksheetData.
            sql = "DELETE FROM waste_parameters WHERE country_code = " + AddParameter(cmd, "@country_code", ShrItems.Country.Code);

            cmd.CommandText = sql;

            CmdExecutor.executeNonQuery(cmd);
        }
    }
}
