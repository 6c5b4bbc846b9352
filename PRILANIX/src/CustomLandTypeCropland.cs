/*
 * Holds one user-defined cropland category and moves it between memory, rows of
 * custom_cropland_type and XML. Cropland-specific fields sit beside a shared LandTypeCommonData.
 * Save builds an INSERT when Id is -1, or an UPDATE otherwise, and after an insert reads the new
 * identity back into Id. XmlExport writes one cltCropland element whose child names are exactly
 * those the static XmlImport switch reads. XmlImport then updates the row with the same country
 * code and name, or inserts a new one, and records each old-to-new id pair. Delete removes the row
 * and the area and worksheet rows that point at it, while copies and restores share one private
 * field-by-field copy routine and change tracking goes through the StateCrate held in
 * OriginalValue.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using PRILANIX;

namespace PRILANIX
{
    /// <summary>
    /// The setters for CroplandType, FactorType and RiceEcosystem drop the value unless
    /// LandTypeCommonData is present and Managed. Any code that fills an instance must therefore
    /// assign LandTypeCommonData first, or those three assignments are lost without an error. The
    /// plain CroplandTypeId and FactorTypeId properties have no such gate and can drift from their
    /// objects.
    /// </summary>
    public class CustomLandTypeCropland : ICustomLandType, IReproduceable<ICustomLandType>, IContentComparator<ICustomLandType>, IVersionControl<ICustomLandType>
    {
        //Controls of the database
        private ICommandFactory CmdFactory { get; set; }
        /// <summary>
        /// Both command members are taken from the DatabaseManager singleton in the public
        /// constructor and handed on by reference in copy. Every copy made from an instance
        /// therefore issues its SQL through the same factory and executor.
        /// </summary>
        private CommandExecutor CmdExecutor { get; set; }
		
        /// <summary>
        /// Callers pass -1 as id for an item not yet stored, which Save later turns into an INSERT.
        /// The three relative stock change factors start at 1.0, and all defaults are in place
        /// before OriginalValue is created at the end.
        /// </summary>
        public CustomLandTypeCropland(int id, LandTypeCommonData landTypeCommonData)
        {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;            
            this.Id = id;
            this.LandTypeCommonData = landTypeCommonData;
            RelativeStockChangeFactorInput = 1.0;
            RelativeStockChangeFactorLandUse = 1.0;
            RelativeStockChangeFactorTillage = 1.0;
           
            if (PerennialCrops)
            {
                CarbonFraction = 0.47;
            }
            else
            {
                CarbonFraction = 0.5;
            }
            
            this.OriginalValue = new StateCrate<ICustomLandType>(this);
        }

        /// <summary>
        /// Used by CreateCopy and Reproduce. It fills the fields through copy and leaves
        /// OriginalValue null, so each caller decides whether the new object gets a StateCrate of
        /// its own.
        /// </summary>
        private CustomLandTypeCropland(CustomLandTypeCropland original)
        {
            copy(original, this);
            this.OriginalValue = null;
        }

        /// <summary>
        /// Copies field by field from original into copy. LandTypeCommonData gets a new instance
        /// from its copy constructor, while the CroplandType and FactorType objects are shared by
        /// reference between both objects. RestoreValues also calls this, with this as the target.
        /// </summary>
        private void copy(CustomLandTypeCropland original, CustomLandTypeCropland copy)
        {
            copy.CmdExecutor = original.CmdExecutor;
            copy.CmdFactory = original.CmdFactory;
            copy.Id = original.Id;
            // This must come before the CroplandType, FactorType and RiceEcosystem lines below,
            // because their setters read copy.LandTypeCommonData.Managed. Moved after them, the
            // setters would test the target's old or null common data instead of the copied one.
            copy.LandTypeCommonData = new LandTypeCommonData(original.LandTypeCommonData);
            copy.AnnualCropland = original.AnnualCropland;
            // CroplandTypeId is copied first and then overwritten by the CroplandType setter when
            // the copied data is managed. A managed original with CroplandType null and
            // CroplandTypeId 5 thus yields a copy with CroplandTypeId -1. With unmanaged data the
            // setter does nothing, so the copied id stays and the target keeps its previous
            // croplandType, null for a new copy.
            copy.CroplandTypeId = original.CroplandTypeId;
            copy.CroplandType = original.CroplandType;
            // Same order and effect as the cropland pair: FactorTypeId is copied, then replaced by
            // the FactorType setter's result when the copied data is managed.
            copy.FactorTypeId = original.FactorTypeId;
            copy.FactorType = original.FactorType;
            // When the copied data is not managed, the setter drops this assignment and the target
            // keeps its current riceEcosystem, which is false for a new copy.
            copy.RiceEcosystem = original.RiceEcosystem;
            copy.PerennialCrops = original.PerennialCrops;
            copy.BiomassCarbonStock = original.BiomassCarbonStock;
            copy.RelativeStockChangeFactorLandUse = original.RelativeStockChangeFactorLandUse;
            copy.RelativeStockChangeFactorTillage = original.RelativeStockChangeFactorTillage;
            copy.RelativeStockChangeFactorInput = original.RelativeStockChangeFactorInput;
            copy.AnnualEmissionFactor = original.AnnualEmissionFactor;
            copy.ReferenceCarbonStock = original.ReferenceCarbonStock;
            copy.HarvestCycle = original.HarvestCycle;
            copy.BiomassCarbonLoss = original.BiomassCarbonLoss;
            copy.BiomassAccumulationRate = original.BiomassAccumulationRate;
            copy.CarbonFraction = original.CarbonFraction;
        }
            
        #region "Properties area"
        /// <summary>
        /// -1 marks an item that has not been inserted. Save, Delete and NameExists all put this
        /// value straight into their SQL text.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Holds the country, custom name, managed flag, climate region, soil type and land type.
        /// Save, Delete, NameExists, XmlExport, EqualContent and ToString dereference it without a
        /// null check. Only isMineralSoil and the three gated setters tolerate null.
        /// </summary>
        public LandTypeCommonData LandTypeCommonData { get; set; }
        #endregion


        /// <summary>
        /// Returns a separate copy whose OriginalValue is built from this source object rather than
        /// from the copy itself. Reproduce, by contrast, leaves OriginalValue unset.
        /// </summary>
        public ICustomLandType CreateCopy()
        {
            var ctlc = new CustomLandTypeCropland(this);
            ctlc.OriginalValue = new StateCrate<ICustomLandType>(this);
            return ctlc;
        }

        #region Persistency

        /// <summary>
        /// Decides whether Save keeps factor_type_id or writes NULL. With no common data it returns
        /// false, so the column is stored as NULL.
        /// </summary>
        private bool isMineralSoil
        {
            get
            {
                if (LandTypeCommonData == null)
                    return false;
                else
                    return LandTypeCommonData.SoilTypeId != 7; // not organic soil
            }
        }

        /// <summary>
        /// Doubles every single quote so the text can sit inside a quoted SQL literal, for example
        /// it's becomes it''s. Null is returned as is, and C# string concatenation then places
        /// nothing between the surrounding quotes.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks imported text as a boolean and normalises it. bool.Parse accepts true or false in
        /// any letter case, with surrounding white space, so " TRUE " becomes "True". Any other
        /// text, including an empty string, throws FormatException and ends the import at that
        /// point.
        /// </summary>
        private static string ToQueryBoolean(string value)
        {
            return bool.Parse(value).ToString();
        }

        /// <summary>
        /// Parses with the invariant culture, allowing surrounding white space and a leading sign,
        /// then formats the number back, so " +12 " becomes "12". Empty text, a decimal point or a
        /// value beyond the Int32 range throws, so only integer text reaches the query.
        /// </summary>
        private static string ToQueryInteger(string value)
        {
            return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NumberStyles.Float accepts a sign, a decimal point and an exponent but no thousands
        /// separator. The round-trip "R" format writes the value back with a dot, so "1.50" becomes
        /// "1.5" and "2E3" becomes "2000", while "1,5" throws.
        /// </summary>
        private static string ToQueryDouble(string value)
        {
            return double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds one SQL statement by concatenation and runs it. It then either reads back the
        /// identity (insert) or clears invalid transitions (update). In both cases it ends by
        /// storing the reference carbon stock for the climate and soil pair. Numbers and strings go
        /// through the Utilities formatters or EscapeQuotes before they are spliced in.
        /// </summary>
        public void Save()
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;
            object result;

            // The same Id test is repeated after execution. That is valid because nothing between
            // the two tests changes Id.
            if (this.Id == -1)
            {
                // This is a new item. We need to insert

                query = "INSERT INTO custom_cropland_type ";
                query += "(country_code, custom_name, managed, climate_region_id, soil_type_id, perennial_crops, ";
                query += "annual_cropland, cropland_type_id, factor_type_id, rice_ecosystem, ";
                query += "rschf_land_use, rschf_tillage, rschf_input, annual_ef, reference_carbon_stock, harvest_cycle, ";
                query += "biomass_carbon_loss, biomass_accumulation_rate, biomass_carbon_stock, carbon_fraction) ";
                query += "VALUES (";
                // Text columns are quoted and escaped. Managed, PerennialCrops and RiceEcosystem
                // are appended as C# bools, which become the words True or False in the SQL text.
                query = query + "'" + EscapeQuotes(LandTypeCommonData.Country.Code) + "', '";
                query = query + EscapeQuotes(LandTypeCommonData.CustomName) + "', ";
                query = query + LandTypeCommonData.Managed + ", ";
                // The INSERT takes the ids from the ClimateRegion and SoilType objects, so both
                // must be non-null here. The UPDATE below reads ClimateRegionId and SoilTypeId
                // instead.
                query = query + LandTypeCommonData.ClimateRegion.Id + ", ";
                query = query + LandTypeCommonData.SoilType.Id + ", ";
                query = query + PerennialCrops + ", ";
                // The crop columns depend on each other. A perennial item writes annual_cropland
                // as NULL and keeps cropland_type_id, and an annual item does the reverse.
                // factor_type_id is kept only on mineral soil. Example: PerennialCrops false on a
                // mineral soil writes AnnualCropland, NULL, FactorTypeId.
                query = query + (PerennialCrops ? "NULL" : Utilities.FormatStringToQueryValue(AnnualCropland, "NULL")) + ", ";
                query = query + (PerennialCrops ? Utilities.FormatNumberToQueryValue(CroplandTypeId) : "NULL") + ",";
                query = query + (isMineralSoil ? Utilities.FormatNumberToQueryValue(FactorTypeId) : "NULL") + ",";
                query = query + RiceEcosystem + ", ";
                query = query + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorLandUse) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorTillage) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorInput) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(AnnualEmissionFactor) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(ReferenceCarbonStock) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(HarvestCycle) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(BiomassCarbonLoss) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(BiomassAccumulationRate) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(BiomassCarbonStock) + ", ";
                query = query + Utilities.FormatNumberToQueryValue(CarbonFraction) + ")";
            }
            else
            {
                // Writes the same columns as the INSERT, country and name included, keyed on the
                // stored Id. If no row has that Id, the statement changes nothing and no error is
                // raised here.
                query = "UPDATE custom_cropland_type SET ";
                query = query + "country_code = '" + EscapeQuotes(LandTypeCommonData.Country.Code) + "', ";
                query = query + "custom_name = '" + EscapeQuotes(LandTypeCommonData.CustomName) + "', ";
                query = query + "managed = " + LandTypeCommonData.Managed + ", ";
                query = query + "climate_region_id = " + LandTypeCommonData.ClimateRegionId + ", ";
                query = query + "soil_type_id = " + LandTypeCommonData.SoilTypeId + ", ";
                query = query + "perennial_crops = " + PerennialCrops + ", ";
                // The same three conditional rules as in the INSERT apply, so switching an item
                // from annual to perennial clears annual_cropland in the row.
                query = query + "annual_cropland = " + (PerennialCrops ? "NULL" : Utilities.FormatStringToQueryValue(AnnualCropland, "NULL")) + ", ";
                query = query + "cropland_type_id = " + (PerennialCrops ? Utilities.FormatNumberToQueryValue(CroplandTypeId) : "NULL") + ", ";
                query = query + "factor_type_id = " + (isMineralSoil ? Utilities.FormatNumberToQueryValue(FactorTypeId) : "NULL") + ", ";                
                query = query + "rice_ecosystem = " + RiceEcosystem + ", ";
                query = query + "biomass_carbon_stock = " + Utilities.FormatNumberToQueryValue(BiomassCarbonStock) + ", ";
                query = query + "rschf_land_use = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorLandUse) + ", ";
                query = query + "rschf_tillage = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorTillage) + ", ";
                query = query + "rschf_input = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorInput) + ", ";
                query = query + "annual_ef = " + Utilities.FormatNumberToQueryValue(AnnualEmissionFactor) + ", ";
                query = query + "reference_carbon_stock = " + Utilities.FormatNumberToQueryValue(ReferenceCarbonStock) + ", ";
                query = query + "harvest_cycle = " + Utilities.FormatNumberToQueryValue(HarvestCycle) + ", ";
                query = query + "biomass_carbon_loss = " + Utilities.FormatNumberToQueryValue(BiomassCarbonLoss) + ", ";
                query = query + "biomass_accumulation_rate = " + Utilities.FormatNumberToQueryValue(BiomassAccumulationRate) + ", ";
                query = query + "carbon_fraction = " + Utilities.FormatNumberToQueryValue(CarbonFraction) + " ";
                query = query + "WHERE id = " + Id;
            }

            // One DbCommand object serves the main statement and the follow-up query; each use
            // just replaces CommandText.
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);


            if (this.Id == -1)
            {
                // retrieve identity value (the id assigned to this new row)
                query = "SELECT @@Identity";
                dbCommand.CommandText = query;
                // @@Identity is read on the same command right after the INSERT. A null or DBNull
                // result leaves Id at -1, so a later Save on this object would insert another row.
                result = CmdExecutor.executeScalar(dbCommand);
                if (result != DBNull.Value && result != null)
                {
                    this.Id = Convert.ToInt32(result);
                }
            }
            else
            {
                // Runs only on the update path, after the row has been rewritten, and passes this
                // item so the common data can check transitions against the new values.
                this.LandTypeCommonData.DeleteInvalidTransitions(this);
            }

            //Save the Soc Ref of climate / soil region in case the CLT has changed something 
            LandTypeCommonData.SaveSocRefForClimateSoilCombination(ReferenceCarbonStock);
        }

        /// <summary>
        /// Builds a cltCropland element in the root's owner document, because a node created by
        /// another XmlDocument cannot be appended to this tree. The element is attached to the root
        /// only after all its children are filled. AnnualCropland, FactorTypeId and
        /// ReferenceCarbonStock have no element here, and XmlImport has no case for them.
        /// </summary>
        public void XmlExport(XmlElement xmlRootElement)
        {
            XmlElement xmlElement = xmlRootElement.OwnerDocument.CreateElement("cltCropland");
            XmlElement xmlSubElement = null;

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("id");
            // This is the local key. XmlImport uses it only as the key of its old-to-new id
            // mapping and never as a row id.
            xmlSubElement.InnerText = Id.ToString();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
            xmlSubElement.InnerText = LandTypeCommonData.Country.Code;
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("customName");
            xmlSubElement.InnerText = LandTypeCommonData.CustomName;
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("managed");
            // Booleans are lower-cased to true or false, which ToQueryBoolean in XmlImport parses
            // back.
            xmlSubElement.InnerText = LandTypeCommonData.Managed.ToString().ToLower();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
            xmlSubElement.InnerText = LandTypeCommonData.ClimateRegionId.ToString();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
            xmlSubElement.InnerText = LandTypeCommonData.SoilTypeId.ToString();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("perennialCrops");
            xmlSubElement.InnerText = PerennialCrops.ToString().ToLower();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("croplandTypeId");
            xmlSubElement.InnerText = CroplandTypeId.ToString();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("riceEcosystem");
            xmlSubElement.InnerText = RiceEcosystem.ToString().ToLower();
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("mfLandUse");
            // Doubles are written through the culture-invariant helper so that ToQueryDouble,
            // which parses with the invariant culture, can read them on import.
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(RelativeStockChangeFactorLandUse);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("mfTillage");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(RelativeStockChangeFactorTillage);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("mfInput");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(RelativeStockChangeFactorInput);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("annualEf");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(AnnualEmissionFactor);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("harvestCycle");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(HarvestCycle);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("biomassCarbonLoss");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(BiomassCarbonLoss);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("biomassAccumulationRate");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(BiomassAccumulationRate);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("biomassCarbonStock");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(BiomassCarbonStock);
            xmlElement.AppendChild(xmlSubElement);

            xmlSubElement = xmlRootElement.OwnerDocument.CreateElement("carbonFraction");
            xmlSubElement.InnerText = Utilities.ToCultureInvariantString(CarbonFraction);
            xmlElement.AppendChild(xmlSubElement);

            xmlRootElement.AppendChild(xmlElement);
        }

        /// <summary>
        /// Static because it creates no instance. It reads the stream to its end, takes its
        /// commands directly from DatabaseManager, and treats each cltCropland element as one
        /// record. Each child's text is turned into a ready SQL fragment as it is read, so the
        /// queries below only concatenate.
        /// </summary>
        public static void XmlImport(XmlReader xmlReader)
        {
            ICommandFactory CmdFactory = DatabaseManager.Instance.CommandFactory;
            CommandExecutor CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            DbCommand dbCommand = CmdFactory.getDbCommand();

            string id = "";
            string countryCode = "";
            string customName = "";
            string managed = "";
            string climateRegionId = "";
            string soilTypeId = "";
            string perennialCrops = "";
            string croplandTypeId = "";
            string riceEcosystem = "";
            string mfLandUse = "";
            string mfTillage = "";
            string mfInput = "";
            string annualEf = "";
            string harvestCycle = "";
            string biomassCarbonLoss = "";
            string biomassAccumulationRate = "";
            string biomassCarbonStock = "";
            string carbonFraction = "";
            string query = string.Empty;

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "cltCropland")
                {
                    // ReadSubtree limits the inner loop to this element and its descendants, so
                    // the child names are matched only inside one cltCropland.
                    XmlReader customLandTypeReader = xmlReader.ReadSubtree();

                    while (customLandTypeReader.Read())
                    {
                        // Only element nodes are matched. ReadString returns the element's text
                        // content, and element names outside the switch are passed over.
                        if (customLandTypeReader.NodeType == XmlNodeType.Element)
                        {
                            switch (customLandTypeReader.LocalName)
                            {
                                case "id":
                                    // The id is kept as raw text because it never enters SQL. It
                                    // is converted with Convert.ToInt32 only when the mapping is
                                    // recorded.
                                    id = customLandTypeReader.ReadString();
                                    break;
                                case "countryCode":
                                    // Country code and name are stored already wrapped in quotes
                                    // and escaped, so the queries below concatenate them without
                                    // adding quotes.
                                    countryCode = "'" + EscapeQuotes(customLandTypeReader.ReadString()) + "'";
                                    break;
                                case "customName":
                                    customName = "'" + EscapeQuotes(customLandTypeReader.ReadString()) + "'";
                                    break;
                                case "managed":
                                    // Booleans, integers and doubles are validated and normalised
                                    // here, so a malformed value throws before any SQL for this
                                    // record is run.
                                    managed = ToQueryBoolean(customLandTypeReader.ReadString());
                                    break;
                                case "climateRegionId":
                                    climateRegionId = ToQueryInteger(customLandTypeReader.ReadString());
                                    break;
                                case "soilTypeId":
                                    soilTypeId = ToQueryInteger(customLandTypeReader.ReadString());
                                    break;
                                case "perennialCrops":
                                    perennialCrops = ToQueryBoolean(customLandTypeReader.ReadString());
                                    break;
                                case "croplandTypeId":
                                    croplandTypeId = ToQueryInteger(customLandTypeReader.ReadString());
                                    break;
                                case "riceEcosystem":
                                    riceEcosystem = ToQueryBoolean(customLandTypeReader.ReadString());
                                    break;
                                case "mfLandUse":
                                    mfLandUse = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "mfTillage":
                                    mfTillage = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "mfInput":
                                    mfInput = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "annualEf":
                                    annualEf = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "harvestCycle":
                                    harvestCycle = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "biomassCarbonLoss":
                                    biomassCarbonLoss = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "biomassAccumulationRate":
                                    biomassAccumulationRate = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "biomassCarbonStock":
                                    biomassCarbonStock = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                                case "carbonFraction":
                                    carbonFraction = ToQueryDouble(customLandTypeReader.ReadString());
                                    break;
                            }
                        }
                    }
                    
                    // An existing row is found by country code plus custom name, not by id, since
                    // the file's id serves only as a mapping key.
                    query = "SELECT id FROM custom_cropland_type WHERE ";
                    query = query + "country_code = " + countryCode + " AND ";
                    query = query + "custom_name = " + customName;
                    
                    dbCommand.CommandText = query;
                    object existingRecord = CmdExecutor.executeScalar(dbCommand);
                    if (existingRecord != null && existingRecord != DBNull.Value)
                    {
                        // custom land type already in the db
                        int existingId = Convert.ToInt32(existingRecord);

                        // country_code and custom_name are left untouched because they are the
                        // match key; every other imported column is overwritten.
                        query = "UPDATE custom_cropland_type SET ";
                        query = query + "managed = " + managed + ", ";
                        query = query + "climate_region_id = " + climateRegionId + ", ";
                        query = query + "soil_type_id = " + soilTypeId + ", ";
                        query = query + "perennial_crops = " + perennialCrops + ", ";
                        query = query + "cropland_type_id = " + croplandTypeId + ", ";
                        query = query + "rice_ecosystem = " + riceEcosystem + ", ";
                        query = query + "rschf_land_use = " + mfLandUse + ", ";
                        query = query + "rschf_tillage = " + mfTillage + ", ";
                        query = query + "rschf_input = " + mfInput + ", ";
                        query = query + "annual_ef = " + annualEf + ", ";
                        query = query + "harvest_cycle = " + harvestCycle + ", ";
                        query = query + "biomass_carbon_loss = " + biomassCarbonLoss + ", ";
                        query = query + "biomass_accumulation_rate = " + biomassAccumulationRate + ", ";
                        query = query + "biomass_carbon_stock = " + biomassCarbonStock + ", ";
                        query = query + "carbon_fraction = " + carbonFraction + " ";
                        query = query + "WHERE id = " + existingId.ToString();
                        
                        dbCommand.CommandText = query;
                        CmdExecutor.executeNonQuery(dbCommand);
                        
                        // Records the pair file id to existing id in entry 2 of
                        // LandType.LandTypeImportIds. Convert.ToInt32 throws on an empty or
                        // non-numeric id, and by then the row has already been updated.
                        LandType.LandTypeImportIds[2].Add(Convert.ToInt32(id), existingId);
                    }
                    else
                    {
                        // The insert lists only the columns the XML carries. annual_cropland,
                        // factor_type_id and reference_carbon_stock are left out and get whatever
                        // the table supplies for unlisted columns.
                        query = "INSERT INTO custom_cropland_type ";
                        query += "(country_code, custom_name, managed, climate_region_id, soil_type_id, perennial_crops, ";
                        query += "cropland_type_id, rice_ecosystem, ";
                        query += "rschf_land_use, rschf_tillage, rschf_input, annual_ef, harvest_cycle, ";
                        query += "biomass_carbon_loss, biomass_accumulation_rate, biomass_carbon_stock, carbon_fraction) ";
                        query += "VALUES (";
                        query = query + countryCode + ", " + customName + ", " + managed + ", " + climateRegionId + ", " + soilTypeId + ", ";
                        query = query + perennialCrops + ", " + croplandTypeId + ", " + riceEcosystem + ", ";
                        query = query + mfLandUse + ", " + mfTillage + ", " + mfInput + ", " + annualEf + ", " + harvestCycle + ", ";
                        query = query + biomassCarbonLoss + ", " + biomassAccumulationRate + ", " + biomassCarbonStock + ", " + carbonFraction + ")";

                        dbCommand.CommandText = query;
                        CmdExecutor.executeNonQuery(dbCommand);

                        query = "SELECT @@IDENTITY FROM custom_cropland_type";
                        dbCommand.CommandText = query;
                        // The direct (int) cast needs the scalar to be a boxed Int32, unlike the
                        // Convert.ToInt32 used in Save. The pair file id to new id goes into the
                        // same mapping entry as on the update path.
                        LandType.LandTypeImportIds[2].Add(Convert.ToInt32(id), (int)CmdExecutor.executeScalar(dbCommand));
                    }
                }
            }
        }

        // This method delete the Current custom land type and all the related information in the other tables.
        public void Delete(string countryCode)
        {
            // Removes this item's row first, then dependent rows keyed on its Id in the area
            // tables and the 3B and 3C worksheet tables. Each statement runs on its own through
            // the shared executor. countryCode is escaped once here and reused in every filter
            // that has a country.
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;
            countryCode = EscapeQuotes(countryCode);

            query = "DELETE FROM custom_cropland_type WHERE id = " + Id.ToString();
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);

            // Area rows go when this item is either the initial or the final side of a transition.
            // The match needs both the land type id and this custom id, so rows of other land
            // types that reuse the same custom id number are kept.
            query = "DELETE FROM afolu_area_entry WHERE ";
            query = query + "country_code = '" + countryCode + "' AND (";
            query  = query + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() + " AND land_type_custom_id_initial = " + Id.ToString() + ") OR ";
            query = query + "(land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND land_type_custom_id_final = " + Id.ToString() + ")";
            query = query + ")";
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // Same initial-or-final rule as for afolu_area_entry, applied to the annual area
            // table.
            query = "DELETE FROM afolu_annual_area WHERE ";
            query = query + "country_code = '" + countryCode + "' AND (";
            query  = query + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() + " AND land_type_custom_id_initial = " + Id.ToString() + ") OR ";
            query = query + "(land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND land_type_custom_id_final = " + Id.ToString() + ")";
            query = query + ")";
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // The 3B2 worksheets have no land type or country filter. The initial id is matched
            // only for 3.B.2.a, where it refers to a cropland category.
            query = "DELETE FROM worksheet_3B2_1 WHERE ";
            // Example: a row with ipcc_code 3.B.2.b and clt_id_init equal to Id survives, unless
            // its clt_id_final also equals Id.
            query = query + "(ipcc_code = '3.B.2.a' AND clt_id_init = " + Id.ToString() + ") OR ";
            query = query + "clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B2_2 WHERE ";
            query = query + "(ipcc_code = '3.B.2.a' AND clt_id_init = " + Id.ToString() + ") OR ";
            query = query + "clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B2_3 WHERE ";
            query = query + "(ipcc_code = '3.B.2.a' AND clt_id_init = " + Id.ToString() + ") OR ";
            query = query + "clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // 3B2_4, 3B2_5, 3B2_6 and 3B2_4_GL are matched on clt_id_final alone, with no code,
            // country or land type filter.
            query = "DELETE FROM worksheet_3B2_4 WHERE clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B2_5 WHERE clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B2_6 WHERE clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B2_4_GL WHERE clt_id_final = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // The 3B1 tables are filtered by country and remove rows only under code 3.B.1.b.i
            // whose clt_id_init equals Id. Rows with this id under other codes stay.
            query = "DELETE FROM worksheet_3B1_1 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B1_2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B1_3 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B1_4 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B1_5 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B1_6 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B1_7 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.1.b.i' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // The 3B3 tables follow the 3B1 pattern with code 3.B.3.b.ii.
            query = "DELETE FROM worksheet_3B3_3 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.3.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B3_4 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.3.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B3_5 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.3.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B3_2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.3.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // The 3B4 tables have no ipcc_code filter. They use land_type_id_initial together with
            // clt_id_init, like the initial side of the area tables.
            query = "DELETE FROM worksheet_3B4_1 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString();
            query = query + " AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B4_2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString();
            query = query + " AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B4_3 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString();
            query = query + " AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B4_5 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString();
            query = query + " AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B4_6 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString();
            query = query + " AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            // The 3B5 tables use code 3.B.5.b.ii, and the 3B6 tables further down use 3.B.6.b.ii,
            // both with the country filter and clt_id_init.
            query = "DELETE FROM worksheet_3B5_2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.5.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B5_3 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.5.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B5_4 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.5.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B5_1 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.5.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B6_1 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.6.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B6_2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.6.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3B6_3 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "ipcc_code = '3.B.6.b.ii' AND clt_id_init = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);

            // 3C1, 3C4_2, 3C5 and 3C7 filter on land_type_id_final with land_type_custom_id. 3C2
            // and 3C3 name their columns land_type_id and custom_land_type_id. Any added table
            // needs the column pair its own schema uses.
            query = "DELETE FROM worksheet_3C1 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query = query + "land_type_custom_id  = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3C2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query = query + "custom_land_type_id  = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3C3 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query = query + "custom_land_type_id  = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3C4_2 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query = query + "land_type_custom_id  = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3C5 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query = query + "land_type_custom_id  = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);
            
            query = "DELETE FROM worksheet_3C7 WHERE country_code = '" + countryCode + "' AND ";
            query = query + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
            query = query + "land_type_custom_id  = " + Id.ToString();
            
            dbCommand.CommandText = query;
            CmdExecutor.executeNonQuery(dbCommand);

        }
        /// <summary>
        /// Counts rows of the same country with the same name, excluding this row, so an existing
        /// item may keep its own name. For an unsaved item with Id -1, every same-named row of the
        /// country counts, as long as no stored row has id -1. A count of one or more returns true.
        /// </summary>
        public bool NameExists()
        {
            DbCommand dbCommand = CmdFactory.getDbCommand();
            string query = string.Empty;

            query = "SELECT COUNT(*) FROM custom_cropland_type WHERE ";
            query = query + "country_code = '" + EscapeQuotes(LandTypeCommonData.Country.Code) + "' AND ";
            query = query + "custom_name = '" + EscapeQuotes(LandTypeCommonData.CustomName) + "' AND ";
            query = query + "id <> " + Id.ToString();
            dbCommand.CommandText = query;

            return (Convert.ToInt32(CmdExecutor.executeScalar(dbCommand)) > 0);
        }
        #endregion


        #region specific data
        /// <summary>
        /// Written by Save only when PerennialCrops is true. It can be set directly, and the
        /// CroplandType setter overwrites it when the common data is managed.
        /// </summary>
        public int CroplandTypeId { get; set; }
        private CroplandType croplandType;
        public CroplandType CroplandType 
        { 
            get
            {
                return croplandType;
            } 
            set
            {
                // On missing or unmanaged common data the assignment is dropped, leaving both the
                // object and its id as they were. On managed data a null value sets the id to -1.
                if (this.LandTypeCommonData != null && this.LandTypeCommonData.Managed)
                {
                    this.croplandType = value;
                    CroplandTypeId = (this.croplandType != null ? this.croplandType.Id : -1);
                }
            }
        }

        /// <summary>
        /// Written by Save only when isMineralSoil is true. Like CroplandTypeId, it is overwritten
        /// by the FactorType setter on managed data.
        /// </summary>
        public int FactorTypeId { get; set; }

        private FactorType factorType;
        public FactorType FactorType { 
            get
            {
                return factorType;
            } 
            set
            {
                // Same gate as CroplandType. When the value is accepted, FactorTypeId follows it,
                // with -1 for null.
                if (this.LandTypeCommonData != null && this.LandTypeCommonData.Managed)
                {
                    this.factorType = value;
                    FactorTypeId = (this.factorType != null ? this.factorType.Id : -1);
                }
            } 
        }

        /// <summary>
        /// Stored only for items that are not perennial; Save writes NULL for perennial ones
        /// whatever this holds. EqualContent compares it with string ==, which is ordinal and
        /// treats two nulls as equal.
        /// </summary>
        public string AnnualCropland { get; set; }
        /// <summary>
        /// Decides whether Save keeps annual_cropland or cropland_type_id.
        /// </summary>
        public bool PerennialCrops { get; set; }

        private bool riceEcosystem;
        public bool RiceEcosystem { 
            get
            {
                return riceEcosystem;
            } 
            set
            {
                // Like the two setters above, an item with unmanaged or missing common data keeps
                // its previous value, false by default, and Save writes that value.
                if (this.LandTypeCommonData != null && this.LandTypeCommonData.Managed)
                {
                    riceEcosystem = value;
                }
            }
        }
        /// <summary>
        /// Plain numeric inputs with no range checks. Save formats them for SQL, XmlExport writes
        /// them culture-invariant, and EqualContent compares them with exact ==.
        /// </summary>
        public double BiomassCarbonStock { get; set; }
        public double RelativeStockChangeFactorLandUse { get; set; }
        public double RelativeStockChangeFactorTillage { get; set; }
        public double RelativeStockChangeFactorInput { get; set; }
        public double AnnualEmissionFactor { get; set; }
        public double ReferenceCarbonStock { get; set; }
        public double HarvestCycle { get; set; }
        public double BiomassCarbonLoss { get; set; }
        public double BiomassAccumulationRate { get; set; }
        public double CarbonFraction { get; set; }
        #endregion

        #region IReproduceable<ICustomLandType> Members

        /// <summary>
        /// Creates a new custom land type which is a copy of this one
        /// </summary>
        /// <returns>the cloned instance</returns>
        public ICustomLandType Reproduce()
        {
            // Unlike CreateCopy, the copy's OriginalValue stays null, as the private constructor
            // left it.
            var ctlc = new CustomLandTypeCropland(this);
            return ctlc;
        }

        #endregion

        #region IVersionControl<ICustomLandType> Members

        /// <summary>
        /// Overwrites this object's fields from source through copy, which gives it a new
        /// LandTypeCommonData instance rather than sharing the source's. If the source's data is
        /// unmanaged, CroplandType, FactorType and RiceEcosystem keep this object's current values
        /// while the two ids are still copied. A source of another ICustomLandType class throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void RestoreValues(ICustomLandType source)
        {
            if (source is CustomLandTypeCropland)
            {
                var ctlc = (CustomLandTypeCropland)source;
                copy(ctlc, this);                        
            }
            else
                throw new ArgumentOutOfRangeException("Unable to restore values from another type");
        
        }

        /// <summary>
        /// Compares content only. Id and the CroplandType and FactorType objects are left out, and
        /// their ids are compared instead. Common data is compared through its own EqualContent.
        /// Doubles use exact ==, so 0.1 + 0.2 and 0.3 differ, and a NaN field never matches. An
        /// argument of any other class returns false.
        /// </summary>
        public bool EqualContent(ICustomLandType item2Compare)
        {
            if (item2Compare is CustomLandTypeCropland)
            {
                var ctlc = (CustomLandTypeCropland)item2Compare;
                return (
                    LandTypeCommonData.EqualContent(ctlc.LandTypeCommonData) &&
                    this.PerennialCrops == ctlc.PerennialCrops &&
                    this.AnnualCropland == ctlc.AnnualCropland &&
                    this.CroplandTypeId == ctlc.CroplandTypeId &&
                    this.FactorTypeId == ctlc.FactorTypeId &&
                    this.RiceEcosystem == ctlc.RiceEcosystem &&
                    this.BiomassCarbonStock == ctlc.BiomassCarbonStock &&
                    this.RelativeStockChangeFactorLandUse == ctlc.RelativeStockChangeFactorLandUse &&
                    this.RelativeStockChangeFactorTillage == ctlc.RelativeStockChangeFactorTillage &&
                    this.RelativeStockChangeFactorInput == ctlc.RelativeStockChangeFactorInput &&
                    this.AnnualEmissionFactor == ctlc.AnnualEmissionFactor &&
                    this.HarvestCycle == ctlc.HarvestCycle &&
                    this.BiomassCarbonLoss == ctlc.BiomassCarbonLoss &&
                    this.BiomassAccumulationRate == ctlc.BiomassAccumulationRate &&
                    this.ReferenceCarbonStock == ctlc.ReferenceCarbonStock &&
                    this.CarbonFraction == ctlc.CarbonFraction
                    );

            }
            else
                return false;
        }

        #endregion
	

        #region IVersionControl<ICustomLandType> Members


        /// <summary>
        /// Set by the public constructor and by CreateCopy; the private constructor leaves it null.
        /// IsDirty, Reset and CreateSnapshot all call through it, so one of those two paths must
        /// have run.
        /// </summary>
        public StateCrate<ICustomLandType> OriginalValue { get; private set; }
        public bool IsDirty { get
        {
            // Delegates to OriginalValue with this object as the current state to compare.
            return OriginalValue.IsDirty(this);
        } }

        public void Reset()
        {
            // Delegates restoring to OriginalValue, passing this object as the target whose fields
            // are replaced.
            OriginalValue.RestoreFromOriginal(this);
        }

        public void CreateSnapshot()
        {
            // Delegates to OriginalValue, passing this object so its present state becomes the new
            // reference.
            OriginalValue.CreateSnapshot(this);
        }

        #endregion
        public static void InitializeDefaultData()
        {
            

        }

        public override string ToString() 
        {
            // Returns the custom name. It throws NullReferenceException when LandTypeCommonData is
            // null.
            return this.LandTypeCommonData.CustomName;
        }
    }
}
