/*
 * Holds one forest entry of the custom_forest_land_type table and moves it between memory, the
 * database and XML. An object with Id -1 has never been saved: Save inserts it and reads back the
 * generated key, and later calls update the row with that Id. The reference-type properties
 * (ecosystem, forest, plantation, continent, age class, growing stock) are guarded setters that
 * also refresh a matching integer Id property, and they only act while LandTypeCommonData is set
 * and managed. A StateCrate held in OriginalValue records a snapshot of the object, which IsDirty,
 * Reset and CreateSnapshot use. All SQL is built by string concatenation, with text passed through
 * EscapeSql and imported values through ToSqlValue.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace PRILANIX
{
  /// <summary>
  /// Domain class for Forest Land.
  /// </summary>
  public class CustomLandTypeForest : ICustomLandType, IReproduceable<ICustomLandType>, IContentComparator<ICustomLandType>, IVersionControl<ICustomLandType>
  {
    #region Fields

    /// <summary>
    /// Backing fields for the six guarded reference properties; each is written only through its
    /// property setter, which keeps the paired Id property in step.
    /// </summary>
    private EcosystemType ecosystemType;
    private ForestSpieceExtended forestType;
    /// <summary>
    /// Backing field of PlantationTypeId, which unlike the other Id properties has an explicit
    /// getter and setter with no extra logic.
    /// </summary>
    private Int32 plantationTypeId;
    private ForestSpieceExtended plantationType;
    private ContinentType continentType;
    private AgeClass ageClass;
    private GrowingStockLevel growingStockLevel;

    #endregion

    #region Properties

    /// <summary>
    /// Command factory taken from the DatabaseManager singleton in the main constructor and shared
    /// by reference with copies; Save, Delete and NameExists ask it for a fresh DbCommand on each
    /// call.
    /// </summary>
    private ICommandFactory CmdFactory
    {
      get;
      set;
    }

    /// <summary>
    /// Executor that runs the commands built by this object; like CmdFactory it is set at
    /// construction, shared with copies, and not touched by RestoreValues.
    /// </summary>
    private CommandExecutor CmdExecutor
    {
      get;
      set;
    }

    #endregion

    #region ICustomLandType Members

    // ======================================================================
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomLandTypeForest"/> class.
    /// </summary>
    // ----------------------------------------------------------------------
    public CustomLandTypeForest(int id, LandTypeCommonData landTypeCommonData)
      : this (id, landTypeCommonData,
              -1, false, -1, null, -1, null, -1, null, -1, null, -1, null)
    {
    }

    // ======================================================================
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomLandTypeForest"/> class.
    /// </summary>
    // ----------------------------------------------------------------------
    public CustomLandTypeForest(int id, LandTypeCommonData landTypeCommonData,
        int ecosystemTypeId, Boolean plantation, int forestTypeId, int plantationTypeId,
        int continentTypeId, int ageClassId, int growingStockLevelId)
      : this(id, landTypeCommonData, ecosystemTypeId, plantation, forestTypeId,
          null, plantationTypeId, null, continentTypeId, null, ageClassId, null,
          growingStockLevelId, null)
    {
    }

    // ======================================================================
    /// <summary>
    /// Initializes a new instance of the <see cref="CustomLandTypeForest"/> class.
    /// </summary>
    // ----------------------------------------------------------------------
    public CustomLandTypeForest(int id, LandTypeCommonData landTypeCommonData,
        int ecosystemTypeId, Boolean plantation, int forestTypeId,
        ForestSpieceExtended forestType, int plantationTypeId,
        ForestSpieceExtended plantationType, int continentTypeId,
        ContinentType continentType, int ageClassId, AgeClass ageClass,
        int growingStockLevelId, GrowingStockLevel growingStockLevel)
    {
      // Set properties
      this.CmdFactory = DatabaseManager.Instance.CommandFactory;
      // The two shorter constructors chain into this one, the first passing -1 for every id and
      // false for plantation, the second passing null for every reference object.
      this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;

      // Main data
      this.Id = id;
      // LandTypeCommonData must be assigned before the guarded setters below, since each of them
      // returns at once when it is null or unmanaged. Each Id is assigned after its object, so the
      // explicit id always wins: with a managed type, forestType null and forestTypeId 7, the
      // ForestType setter first sets ForestTypeId to -1 and the next line sets it to 7; with an
      // unmanaged type the setter returns and ForestTypeId still ends as 7.
      this.LandTypeCommonData = landTypeCommonData;
      this.EcosystemType = ecosystemType;
      this.EcosystemTypeId = ecosystemTypeId;
      this.Plantation = plantation;
      this.ForestType = forestType;
      this.ForestTypeId = forestTypeId;
      this.PlantationType = plantationType;
      this.PlantationTypeId = plantationTypeId;
      this.ContinentType = continentType;
      this.ContinentTypeId = continentTypeId;
      this.AgeClass = ageClass;
      this.AgeClassId = ageClassId;
      this.GrowingStockLevel = growingStockLevel;
      this.GrowingStockLevelId = growingStockLevelId;
      // Default carbon fraction of 0.5; the numeric factors and stocks start at 0.0 and the three
      // relative stock change factors at 1.0.
      this.CarbonFraction = 0.5d;
      this.Ratio = 0.0d;
      this.BCEF = 0.0d;
      this.EmissionFactor = 0.0d;
      this.AboveGroundBiomass = 0.0d;
      this.ReferenceCarbonStock = 0.0d;
      // The relative stock change factors default to 1.0, not 0.0, so a fresh object carries
      // neutral multipliers.
      this.RelativeStockChangeFactorInput = 1.0d;
      this.RelativeStockChangeFactorLandUse = 1.0d;
      this.RelativeStockChangeFactorTillage = 1.0d;
      this.Litter = 0.0d;
      this.Abandoned = false;

      // The snapshot is taken last so that it holds every value set above; IsDirty later compares
      // against it.
      this.OriginalValue = new StateCrate<ICustomLandType>(this);
    }

    // ======================================================================
    /// <summary>
    /// Copy constructor
    /// </summary>
    // ----------------------------------------------------------------------
    private CustomLandTypeForest(CustomLandTypeForest original)
    {
      // The copy method writes into this instance, so passing this as both target and receiver
      // fills the new object from original.
      this.copy(original, this);
      // Original value should never be copied
      this.OriginalValue = null;
    }

    // ======================================================================
    /// <summary>
    /// Copy the values
    /// </summary>
    // ----------------------------------------------------------------------
    private void copy(CustomLandTypeForest original, CustomLandTypeForest copy)
    {
      // Set properties
      copy.CmdExecutor = original.CmdExecutor;
      // The command objects are shared by reference, not recreated, so a copy talks to the same
      // database objects as the original.
      copy.CmdFactory = original.CmdFactory;

      // Main data
      this.Id = original.Id;
      // LandTypeCommonData is the only member rebuilt through its own copy constructor; the
      // reference objects assigned below are shared with the original.
      this.LandTypeCommonData = new LandTypeCommonData(original.LandTypeCommonData);
      // Goes through the guarded setter, so it only takes effect when the freshly copied
      // LandTypeCommonData is managed; the following Id line then copies the stored id either way.
      this.EcosystemType = original.EcosystemType;
      this.EcosystemTypeId = original.EcosystemTypeId;
      this.Plantation = original.Plantation;
      this.ForestType = original.ForestType;
      this.ForestTypeId = original.ForestTypeId;
      this.PlantationType = original.PlantationType;
      this.PlantationTypeId = original.PlantationTypeId;
      this.ContinentType = original.ContinentType;
      this.ContinentTypeId = original.ContinentTypeId;
      this.AgeClass = original.AgeClass;
      this.AgeClassId = original.AgeClassId;
      this.GrowingStockLevel = original.GrowingStockLevel;
      this.GrowingStockLevelId = original.GrowingStockLevelId;
      this.CarbonFraction = original.CarbonFraction;
      this.Ratio = original.Ratio;
      this.BCEF = original.BCEF;
      this.EmissionFactor = original.EmissionFactor;
      this.AboveGroundBiomass = original.AboveGroundBiomass;
      // AboveGroundGrowthBiomass is not set by the main constructor, so on a new object it keeps
      // the default 0.0 of a double until assigned.
      this.AboveGroundGrowthBiomass = original.AboveGroundGrowthBiomass;
      this.ReferenceCarbonStock = original.ReferenceCarbonStock;
      this.RelativeStockChangeFactorLandUse = original.RelativeStockChangeFactorLandUse;
      this.RelativeStockChangeFactorTillage = original.RelativeStockChangeFactorTillage;
      this.RelativeStockChangeFactorInput = original.RelativeStockChangeFactorInput;
      this.Litter = original.Litter;
      this.Abandoned = original.Abandoned;
    }

    #endregion

    #region IReproduceable<ICustomLandType> Members

    // ======================================================================
    /// <summary>
    /// Id property
    /// </summary>
    // ----------------------------------------------------------------------
    public int Id
    {
      // -1 marks an object that has no database row yet; Save switches between INSERT and UPDATE
      // on this value and replaces it with the generated key after an insert.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// LandTypeCommonData property
    /// </summary>
    // ----------------------------------------------------------------------
    public LandTypeCommonData LandTypeCommonData
    {
      // Holds country, name, managed flag, climate region and soil type; Save, Delete, XmlExport,
      // NameExists, EqualContent and ToString all dereference it, so it must not be null when
      // those run.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// Creates a copy of the current object.
    /// </summary>
    /// <returns></returns>
    // ----------------------------------------------------------------------
    public ICustomLandType CreateCopy()
    {
      // The private copy constructor leaves OriginalValue null, so a crate is attached right
      // after.
      CustomLandTypeForest copy = new CustomLandTypeForest(this);

      // Assign new original value as this is a create operation
      copy.OriginalValue = new StateCrate<ICustomLandType>(this);

      // The copy's crate is built from this source object, not from the copy; an example: with the
      // source's values unchanged, copy.IsDirty compares the copy against those source values.
      return copy;
    }

    // ======================================================================
    /// <summary>
    /// Saves the data.
    /// </summary>
    // ----------------------------------------------------------------------
    public void Save()
    {
      // One DbCommand is reused for the write and, on insert, for the identity query that follows.
      DbCommand dbCommand = this.CmdFactory.getDbCommand();
      String commandText = String.Empty;

      // Decide if we need to Insert or Update the record.
      if (this.Id == -1)
      {
        // Add
        commandText = "INSERT INTO custom_forest_land_type ";
        // The column list and the VALUES list appended below must stay in the same order; adding a
        // column means adding its value at the same position.
        commandText += "(country_code, custom_name, managed, climate_region_id, soil_type_id, eco_zone_id, ";
        commandText += "plantation, forest_type_id, plantation_type_id, continent_type_id, age_class_id, growing_stock_level_id, ";
        commandText += "carbon_fraction, ratio, bcef, emission_factor, above_ground_biomass, above_ground_growth_biomass, reference_carbon_stock, ";
        commandText += "rschf_land_use, rschf_tillage, rschf_input, litter, abandoned) VALUES (";
        // Text values are wrapped in single quotes after EscapeSql doubles any quote inside them,
        // e.g. a name it's becomes 'it''s'.
        commandText += "'" + EscapeSql(this.LandTypeCommonData.Country.Code) + "', ";
        commandText += "'" + EscapeSql(this.LandTypeCommonData.CustomName) + "', ";
        // Concatenating a Boolean into a string writes its ToString result, True or False, into
        // the SQL text; Plantation and Abandoned below are written the same way.
        commandText += this.LandTypeCommonData.Managed + ", ";
        commandText += this.LandTypeCommonData.ClimateRegion.Id + ", ";
        commandText += this.LandTypeCommonData.SoilType.Id + ", ";
        // These ids are read from the Id properties, as in the update.
        commandText += this.EcosystemTypeId + ", ";
        commandText += this.Plantation + ", ";
        commandText += this.ForestTypeId + ", ";
        commandText += this.PlantationTypeId + ",";
        commandText += this.ContinentTypeId + ", ";
        commandText += this.AgeClassId + ", ";
        commandText += this.GrowingStockLevelId + ", ";
        // The seven biomass and carbon doubles are formatted with ToCultureInvariantString, while
        // the four factors and litter further down use FormatNumberToQueryValue.
        commandText += this.CarbonFraction.ToCultureInvariantString() + ", ";
        commandText += this.Ratio.ToCultureInvariantString() + ", ";
        commandText += this.BCEF.ToCultureInvariantString() + ", ";
        commandText += this.EmissionFactor.ToCultureInvariantString() + ", ";
        commandText += this.AboveGroundBiomass.ToCultureInvariantString() + ", ";
        commandText += this.AboveGroundGrowthBiomass.ToCultureInvariantString() + ", ";
        commandText += this.ReferenceCarbonStock.ToCultureInvariantString() + ", ";
        commandText += this.RelativeStockChangeFactorLandUse.FormatNumberToQueryValue() + ", ";
        commandText += this.RelativeStockChangeFactorTillage.FormatNumberToQueryValue() + ", ";
        commandText += this.RelativeStockChangeFactorInput.FormatNumberToQueryValue() + ", ";
        commandText += this.Litter.FormatNumberToQueryValue() + ", ";
        commandText += this.Abandoned + ")";
      }
      else
      {
        // Update
        commandText = "UPDATE custom_forest_land_type SET ";
        // The update writes every column except id, so a save overwrites the whole row with the
        // current in-memory state.
        commandText += "country_code = '" + EscapeSql(this.LandTypeCommonData.Country.Code) + "', ";
        commandText += "custom_name = '" + EscapeSql(this.LandTypeCommonData.CustomName) + "', ";
        commandText += "managed = " + this.LandTypeCommonData.Managed + ", ";
        commandText += "climate_region_id = " + this.LandTypeCommonData.ClimateRegionId + ", ";
        commandText += "soil_type_id = " + this.LandTypeCommonData.SoilTypeId + ", ";
        commandText += "eco_zone_id = " + this.EcosystemTypeId + ", ";
        commandText += "plantation = " + this.Plantation + ", ";
        commandText += "forest_type_id = " + this.ForestTypeId + ", ";
        commandText += "plantation_type_id = " + this.PlantationTypeId + ", ";
        commandText += "continent_type_id = " + this.ContinentTypeId + ", ";
        commandText += "age_class_id = " + this.AgeClassId + ", ";
        commandText += "growing_stock_level_id = " + this.GrowingStockLevelId + ", ";
        commandText += "carbon_fraction = " + this.CarbonFraction.ToCultureInvariantString() + ", ";
        commandText += "ratio = " + this.Ratio.ToCultureInvariantString() + ", ";
        commandText += "bcef = " + this.BCEF.ToCultureInvariantString() + ", ";
        commandText += "emission_factor = " + this.EmissionFactor.ToCultureInvariantString() + ", ";
        commandText += "above_ground_biomass = " + this.AboveGroundBiomass.ToCultureInvariantString() + ", ";
        commandText += "above_ground_growth_biomass = " + this.AboveGroundGrowthBiomass.ToCultureInvariantString() + ", ";
        commandText += "reference_carbon_stock = " + this.ReferenceCarbonStock.ToCultureInvariantString() + ", ";
        commandText += "rschf_land_use = " + this.RelativeStockChangeFactorLandUse.FormatNumberToQueryValue() + ", ";
        commandText += "rschf_tillage = " + this.RelativeStockChangeFactorTillage.FormatNumberToQueryValue() + ", ";
        commandText += "rschf_input = " + this.RelativeStockChangeFactorInput.FormatNumberToQueryValue() + ", ";
        commandText += "litter = " + this.Litter.FormatNumberToQueryValue() + ", ";
        commandText += "abandoned = " + this.Abandoned + " ";
        // The row is matched by its own id only; country code is one of the columns written, not a
        // filter.
        commandText += "WHERE id = " + this.Id;
      }

      // Execute insert/update
      dbCommand.CommandText = commandText;
      // After this write, an insert reads back its key, while an update asks LandTypeCommonData to
      // remove transitions that no longer fit this object; both paths then hand
      // ReferenceCarbonStock to LandTypeCommonData.SaveSocRefForClimateSoilCombination, so Save
      // writes more than this one row.
      this.CmdExecutor.executeNonQuery(dbCommand);

      // Get last inserted row's Id
      if (this.Id == -1)
      {
        // Id is still -1 here because only this block changes it, so the second check matches the
        // first one. For example, an insert that the database gives key 42 leaves Id at 42, and
        // the next Save builds an UPDATE ... WHERE id = 42.
        commandText = "SELECT @@Identity";
        dbCommand.CommandText = commandText;
        Object oneId = this.CmdExecutor.executeScalar(dbCommand);
        // When the identity query yields null or DBNull the Id stays -1, and the next Save will
        // insert again.
        if ((oneId != DBNull.Value) && (oneId != null))
        {
          // Convert.ToInt32 accepts whatever numeric type the provider returns for the identity
          // value.
          this.Id = System.Convert.ToInt32(oneId);
        }
      }
      else
      {
        // Updating -> fix transitions
        this.LandTypeCommonData.DeleteInvalidTransitions(this); // Nothing will be deleted, if everything is correct
      }

      // Save \continue saving by telling the land type common data object to do so
      this.LandTypeCommonData.SaveSocRefForClimateSoilCombination(this.ReferenceCarbonStock);
    }

    // ======================================================================
    /// <summary>
    /// Generates an Xml representation of the object.
    /// </summary>
    /// <param name="xmlRootElement">The Xml element the forest land data
    /// will be appended to.</param>
    // ----------------------------------------------------------------------
    public void XmlExport(XmlElement xmlRootElement)
    {
      // All child elements are created from the owner document of the given root, because an
      // XmlElement can only be appended inside the document that created it.
      XmlElement xmlCLTForest = xmlRootElement.OwnerDocument.CreateElement("cltForestLand");

      // One variable is reused for every child element; each is appended before the variable is
      // reassigned.
      XmlElement elem = null;

      elem = xmlRootElement.OwnerDocument.CreateElement("id");
      // The exported id is the local database key; XmlImport uses it only to pair it with the key
      // the target database ends up using.
      elem.InnerText = this.Id.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("countryCode");
      elem.InnerText = this.LandTypeCommonData.Country.Code;
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("customName");
      elem.InnerText = this.LandTypeCommonData.CustomName;
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("managed");
      // Booleans are written in lower case, true or false; XmlImport accepts them through
      // Boolean.TryParse, which ignores case.
      elem.InnerText = this.LandTypeCommonData.Managed.ToString().ToLower();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
      // The Id properties are exported, not the referenced objects, so an import needs matching
      // ids in the target database.
      elem.InnerText = this.LandTypeCommonData.ClimateRegionId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
      elem.InnerText = this.LandTypeCommonData.SoilTypeId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("ecoZoneId");
      elem.InnerText = this.EcosystemTypeId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("plantation");
      elem.InnerText = this.Plantation.ToString().ToLower();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("forestTypeId");
      elem.InnerText = this.ForestTypeId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("plantationTypeId");
      elem.InnerText = this.PlantationTypeId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("continentTypeId");
      elem.InnerText = this.ContinentTypeId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("ageClassId");
      elem.InnerText = this.AgeClassId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("growingStockLevelId");
      elem.InnerText = this.GrowingStockLevelId.ToString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("carbonFraction");
      // Doubles are written with ToCultureInvariantString so that XmlImport, which parses with the
      // invariant culture, can read them back.
      elem.InnerText = this.CarbonFraction.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("ratio");
      elem.InnerText = this.Ratio.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("bcef");
      elem.InnerText = this.BCEF.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("emissionFactor");
      elem.InnerText = this.EmissionFactor.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("aboveGroundBiomass");
      elem.InnerText = this.AboveGroundBiomass.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      // The element name aboveGroundBiomassGrowth differs from the property and column names;
      // XmlImport matches this exact name, so both must be renamed together.
      elem = xmlRootElement.OwnerDocument.CreateElement("aboveGroundBiomassGrowth");
      elem.InnerText = this.AboveGroundGrowthBiomass.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      // The three relative stock change factors are exported under the names mfLandUse, mfTillage
      // and mfInput, which XmlImport maps back to the rschf columns.
      elem = xmlRootElement.OwnerDocument.CreateElement("mfLandUse");
      elem.InnerText = this.RelativeStockChangeFactorLandUse.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("mfTillage");
      elem.InnerText = this.RelativeStockChangeFactorTillage.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("mfInput");
      elem.InnerText = this.RelativeStockChangeFactorInput.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("litter");
      elem.InnerText = this.Litter.ToCultureInvariantString();
      xmlCLTForest.AppendChild(elem);

      elem = xmlRootElement.OwnerDocument.CreateElement("abandoned");
      elem.InnerText = this.Abandoned.ToString().ToLower();
      xmlCLTForest.AppendChild(elem);

      // The forest element is attached only after all children are built, as a single child of the
      // given root.
      xmlRootElement.AppendChild(xmlCLTForest);
    }

    // ======================================================================
    /// <summary>
    /// Imports forest land data from xml
    /// </summary>
    /// <param name="xmlReader">An xml reader from which the
    /// forest land will be read.</param>
    // ----------------------------------------------------------------------
    public static void XmlImport(XmlReader xmlReader)
    {
      // Static, so it gets its database objects directly from the DatabaseManager singleton
      // instead of from an instance.
      ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
      CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
      DbCommand dbCommand = cmdFactory.getDbCommand();
      String commandText = "";

      // Each local holds a value already shaped for SQL: text quoted and escaped, other values
      // passed through ToSqlValue; id alone is kept raw for Convert.ToInt32.
      String id = "";
      String countryCode = "";
      String customName = "";
      String managed = "";
      String climateRegionId = "";
      String soilTypeId = "";
      String ecoZoneId = "";
      String plantation = "";
      String forestTypeId = "";
      String plantationTypeId = "";
      String continentTypeId = "";
      String ageClassId = "";
      String growingStockLevelId = "";
      String carbonFraction = "";
      String ratio = "";
      String bcef = "";
      String emissionFactor = "";
      String aboveGroundBiomass = "";
      String aboveGroundBiomassGrowth = "";
      String rschfLandUse = "";
      String rschfTillage = "";
      String rschfInput = "";
      String litter = "";
      String abandoned = "";
      String commandWhere = String.Empty;

      // Scans the whole reader, so several cltForestLand elements anywhere in the input are each
      // imported in document order.
      while (xmlReader.Read())
      {
        // LocalName is compared, so a namespace prefix on the element does not stop the match.
        if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.LocalName == "cltForestLand"))
        {
          // ReadSubtree limits the inner loop to the children of this one element; when that
          // reader ends, the outer reader continues after the element.
          XmlReader xmlSubReader = xmlReader.ReadSubtree();
          while (xmlSubReader.Read())
          {
            if (xmlSubReader.NodeType == XmlNodeType.Element)
            {
              // Child elements with any other name fall through the switch and are ignored.
              switch (xmlSubReader.LocalName)
              {
                // Kept as raw text because it is only parsed with Convert.ToInt32 when recording
                // the id pair; text that is not an integer makes that call throw.
                case "id": { id = xmlSubReader.ReadString(); break; }
                // Country code and name are the only quoted values, and they are the ones used to
                // find an existing row.
                case "countryCode": { countryCode = "'" + EscapeSql(xmlSubReader.ReadString()) + "'"; break; }
                case "customName": { customName = "'" + EscapeSql(xmlSubReader.ReadString()) + "'"; break; }
                // ToSqlValue passes numbers and booleans through trimmed and turns anything else
                // into NULL; for example, " 0.47 " becomes 0.47 and "abc" becomes NULL.
                case "managed": { managed = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "climateRegionId": { climateRegionId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "soilTypeId": { soilTypeId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "ecoZoneId": { ecoZoneId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "plantation": { plantation = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "forestTypeId": { forestTypeId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "plantationTypeId": { plantationTypeId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "continentTypeId": { continentTypeId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "ageClassId": { ageClassId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "growingStockLevelId": { growingStockLevelId = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "carbonFraction": { carbonFraction = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "ratio": { ratio = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "bcef": { bcef = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "emissionFactor": { emissionFactor = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "aboveGroundBiomass": { aboveGroundBiomass = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "aboveGroundBiomassGrowth": { aboveGroundBiomassGrowth = ToSqlValue(xmlSubReader.ReadString()); break; }
                // The mf element names map onto the rschf column variables, mirroring the names
                // XmlExport writes.
                case "mfLandUse": { rschfLandUse = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "mfTillage": { rschfTillage = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "mfInput": { rschfInput = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "litter": { litter = ToSqlValue(xmlSubReader.ReadString()); break; }
                case "abandoned": { abandoned = ToSqlValue(xmlSubReader.ReadString()); break; }
              }
            }    // switch
          }      // while


          // Check wether we already have the forest land type to be imported
          commandText = "SELECT id FROM custom_forest_land_type WHERE ";
          // An existing row is recognised by country code plus custom name, not by the exported
          // id, which belongs to the exporting database.
          commandText += "country_code = " + countryCode + " AND ";
          commandText += "custom_name = " + customName;
          dbCommand.CommandText = commandText;
          // executeScalar gives the first id found, or null or DBNull when nothing matches; that
          // result decides between update and insert.
          object oneCLTId = cmdExecutor.executeScalar(dbCommand);

          // If we already have one, update it
          if (oneCLTId != null && oneCLTId != DBNull.Value)
          {
            // For example, if the file carries id 3 and the match found here is row 17, the update
            // targets 17 and the pair of 3 and 17 is recorded.
            Int32 cltId = Convert.ToInt32(oneCLTId);
            // Country code and name are left out of the SET list because they are the values the
            // row was found by.
            commandText = "UPDATE custom_forest_land_type SET ";
            commandText += "managed = " + managed + ", ";
            commandText += "climate_region_id = " + climateRegionId + ", ";
            commandText += "soil_type_id = " + soilTypeId + ", ";
            commandText += "eco_zone_id = " + ecoZoneId + ", ";
            commandText += "plantation = " + plantation + ", ";
            commandText += "forest_type_id = " + forestTypeId + ", ";
            commandText += "plantation_type_id = " + plantationTypeId + ", ";
            commandText += "continent_type_id = " + continentTypeId + ", ";
            commandText += "age_class_id = " + ageClassId + ", ";
            commandText += "growing_stock_level_id = " + growingStockLevelId + ", ";
            commandText += "carbon_fraction = " + carbonFraction + ", ";
            commandText += "ratio = " + ratio + ", ";
            commandText += "bcef = " + bcef + ", ";
            commandText += "emission_factor = " + emissionFactor + ", ";
            commandText += "above_ground_biomass = " + aboveGroundBiomass + ", ";
            commandText += "above_ground_growth_biomass = " + aboveGroundBiomassGrowth + ", ";
            commandText += "rschf_land_use = " + rschfLandUse + ", ";
            commandText += "rschf_tillage = " + rschfTillage + ", ";
            commandText += "rschf_input = " + rschfInput + ", ";
            commandText += "litter = " + litter + ", ";
            commandText += "abandoned = " + abandoned + " ";
            commandText += "WHERE id = " + cltId;

            dbCommand.CommandText = commandText;
            // After the update the exported id and the local key are added as a pair to the
            // collection at index 1 of LandType.LandTypeImportIds, so other imported data can be
            // mapped onto local keys.
            cmdExecutor.executeNonQuery(dbCommand);

            // Save the import ids pair for later use
            LandType.LandTypeImportIds[1].Add(Convert.ToInt32(id), cltId);
          }
          // If we do not have one, insert it
          else
          {
            // The insert lists the same columns as the update plus country code and name, with
            // values appended in the same order as the columns.
            commandText = "INSERT INTO custom_forest_land_type ";
            commandText += "(country_code, custom_name, managed, climate_region_id, soil_type_id, eco_zone_id, ";
            commandText += "plantation, forest_type_id, plantation_type_id, continent_type_id, age_class_id, growing_stock_level_id, ";
            commandText += "carbon_fraction, ratio, bcef, emission_factor, above_ground_biomass, above_ground_growth_biomass, ";
            commandText += "rschf_land_use, rschf_tillage, rschf_input, litter, abandoned) VALUES (";
            // Values are concatenated without further quoting because they were quoted or
            // converted when read, and a NULL from ToSqlValue is written as the keyword.
            commandText += countryCode + ", " + customName + ", " + managed + ", " + climateRegionId + ", " + soilTypeId + ", ";
            commandText += ecoZoneId + ", " + plantation + ", " + forestTypeId + ", " + plantationTypeId + ", " + continentTypeId + ", ";
            commandText += ageClassId + ", " + growingStockLevelId + ", " + carbonFraction + ", ";
            commandText += ratio + ", " + bcef + ", " + emissionFactor + ", " + aboveGroundBiomass + ", " + aboveGroundBiomassGrowth + ", ";
            commandText += rschfLandUse + ", " + rschfTillage + ", " + rschfInput + ", " + litter + ", " + abandoned + ")";

            dbCommand.CommandText = commandText;
            // The same DbCommand is reused for the insert and for the identity query after it.
            cmdExecutor.executeNonQuery(dbCommand);

            // The key read by this query is cast straight to int when recording the import pair,
            // so the provider must return it boxed as an Int32 for the cast to succeed.
            commandText = "SELECT @@IDENTITY FROM custom_forest_land_type";
            dbCommand.CommandText = commandText;

            // Save the import ids pair for later use
            LandType.LandTypeImportIds[1].Add(Convert.ToInt32(id), (int)cmdExecutor.executeScalar(dbCommand));
          }
        }   // if
      }     // while
    }

    // ======================================================================
    /// <summary>
    /// Deletes the record.
    /// </summary>
    // ----------------------------------------------------------------------
    public void Delete(string countryCode)
    {
      // Removes this object's row and then rows in area and worksheet tables that refer to it, as
      // separate statements run one after another through the executor.
      DbCommand dbCommand = this.CmdFactory.getDbCommand();
      String commandText = String.Empty;
      // The parameter is escaped once here and then reused in every statement that filters by
      // country.
      countryCode = EscapeSql(countryCode);

      // The main row is removed by id only; the country parameter is used by the dependent deletes
      // further down.
      commandText = "DELETE FROM custom_forest_land_type WHERE id = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // Area entries are removed when this land type and custom id appear as either the initial or
      // the final side of a transition.
      commandText = "DELETE FROM afolu_area_entry WHERE ";
      commandText += "country_code = '" + countryCode + "' AND (";
      commandText += "(land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + this.Id + ") OR ";
      commandText += "(land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + this.Id + ")";
      commandText += ")";
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // Annual areas use the same initial-or-final condition as the area entries above.
      commandText = "DELETE FROM afolu_annual_area WHERE ";
      commandText += "country_code = '" + countryCode + "' AND (";
      commandText += "(land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + this.Id + ") OR ";
      commandText += "(land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + this.Id + ")";
      commandText += ")";
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // These statements take no country filter: they remove rows whose initial custom id matches
      // under the literal ipcc code, and any row whose final custom id matches whatever its code.
      commandText = "DELETE FROM worksheet_3B1_1 WHERE ";
      commandText += "(ipcc_code = '3.B.1.a' AND clt_id_init = " + this.Id + ") OR clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B1_2 WHERE ";
      commandText += "(ipcc_code = '3.B.1.a' AND clt_id_init = " + this.Id + ") OR clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B1_3 WHERE ";
      commandText += "(ipcc_code = '3.B.1.a' AND clt_id_init = " + this.Id + ") OR clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B1_4 WHERE ";
      commandText += "(ipcc_code = '3.B.1.a' AND clt_id_init = " + this.Id + ") OR clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B1_5 WHERE ";
      commandText += "(ipcc_code = '3.B.1.a' AND clt_id_init = " + this.Id + ") OR clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // Worksheets 3B1_6 and 3B1_7 are matched on the final custom id alone.
      commandText = "DELETE FROM worksheet_3B1_6 WHERE clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B1_7 WHERE clt_id_final = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // From here on, each worksheet delete is limited to the given country, and the 3B2 to 3B6
      // groups each filter on their own literal ipcc code and on the initial custom id.
      commandText = "DELETE FROM worksheet_3B2_3 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.2.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B2_4 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.2.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B2_5 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.2.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B2_6 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.2.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // The 3B3 group also covers 3B3_2, which is deleted last.
      commandText = "DELETE FROM worksheet_3B3_3 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.3.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B3_4 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.3.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B3_5 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.3.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B3_2 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.3.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // The 3B4 worksheets are matched by the land type id of the initial side plus the custom id
      // instead of by an ipcc code.
      commandText = "DELETE FROM worksheet_3B4_1 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B4_2 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B4_3 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B4_5 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B4_6 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // The 3B5 group includes 3B5_1, which is deleted after the others.
      commandText = "DELETE FROM worksheet_3B5_2 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.5.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B5_3 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.5.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B5_4 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.5.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B5_1 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.5.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B6_1 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.6.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B6_2 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.6.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3B6_3 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "ipcc_code = '3.B.6.b.i' AND clt_id_init = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // The 3C worksheets match on the land type id and the custom land type id; the column names
      // differ between tables, as seen in 3C2 and 3C3 below.
      commandText = "DELETE FROM worksheet_3C1 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
      commandText += "land_type_custom_id  = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // This table uses land_type_id and custom_land_type_id instead of the final-side column
      // names used by 3C1.
      commandText = "DELETE FROM worksheet_3C2 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id = " + this.LandTypeCommonData.LandType.Id + " AND ";
      commandText += "custom_land_type_id  = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3C3 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id = " + this.LandTypeCommonData.LandType.Id + " AND ";
      commandText += "custom_land_type_id  = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      // Worksheets 3C4_2, 3C5 and 3C7 repeat the 3C1 column names.
      commandText = "DELETE FROM worksheet_3C4_2 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
      commandText += "land_type_custom_id  = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3C5 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
      commandText += "land_type_custom_id  = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);

      commandText = "DELETE FROM worksheet_3C7 WHERE country_code = '" + countryCode + "' AND ";
      commandText += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
      commandText += "land_type_custom_id  = " + this.Id;
      dbCommand.CommandText = commandText;
      this.CmdExecutor.executeNonQuery(dbCommand);
    }

    #endregion

    #region IData Members

    // ======================================================================
    /// <summary>
    /// Name check
    /// </summary>
    // ----------------------------------------------------------------------
    public Boolean NameExists()
    {
      // Returns true when another row in the same country already has this custom name.
      Boolean exists = false;

      DbCommand dbCommand = this.CmdFactory.getDbCommand();
      String commandText = String.Empty;

      commandText = "SELECT COUNT(*) FROM custom_forest_land_type WHERE ";
      commandText += "country_code = '" + EscapeSql(this.LandTypeCommonData.Country.Code) + "' AND ";
      commandText += "custom_name = '" + EscapeSql(this.LandTypeCommonData.CustomName) + "' AND ";
      // Excluding the own id lets a saved object keep its name; a new object with Id -1 is
      // compared against every row of the country.
      commandText += "id <> " + this.Id;

      dbCommand.CommandText = commandText;
      // The direct cast unboxes the scalar, so the provider must return the count as an Int32.
      exists = ((Int32)this.CmdExecutor.executeScalar(dbCommand) > 0);

      return exists;
    }

    #endregion

    #region Data Properties

    // ======================================================================
    /// <summary>
    /// EcosystemTypeId property
    /// </summary>
    // ----------------------------------------------------------------------
    public Int32 EcosystemTypeId
    {
      // Plain storage; assigning it directly does not change EcosystemType, so the two can differ
      // after such an assignment.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// EcosystemType property
    /// </summary>
    // ----------------------------------------------------------------------
    public EcosystemType EcosystemType
    {
      get
      {
        return this.ecosystemType;
      }
      set
      {
        // The assignment is skipped while the common data is missing or unmanaged, leaving both
        // the object and its id as they were; for example, with Managed false, setting
        // EcosystemType to any value keeps the old one.
        if ((this.LandTypeCommonData == null)
            || (!this.LandTypeCommonData.Managed))
          return;
        this.ecosystemType = value;
        // Null maps to the id -1, the same value the shorter constructors pass for an unset
        // reference.
        this.EcosystemTypeId = (this.ecosystemType == null) ? -1 : this.ecosystemType.Id;
      }
    }

    // ======================================================================
    /// <summary>
    /// Plantation property
    /// </summary>
    // ----------------------------------------------------------------------
    public Boolean Plantation
    {
      // Stored on its own; nothing in this class ties it to PlantationType or PlantationTypeId.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// ForestTypeId property
    /// </summary>
    // ----------------------------------------------------------------------
    public Int32 ForestTypeId
    {
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// ForestType property
    /// </summary>
    // ----------------------------------------------------------------------
    public ForestSpieceExtended ForestType
    {
      get
      {
        return this.forestType;
      }
      set
      {
        // Same guard as the ecosystem setter: the value is ignored unless the common data is
        // present and managed.
        if ((this.LandTypeCommonData == null)
            || (!this.LandTypeCommonData.Managed))
          return;
        this.forestType = value;
        // A null forest type resets ForestTypeId to -1; otherwise it takes the Id of the object.
        this.ForestTypeId = (this.forestType == null) ? -1 : this.forestType.Id;
      }
    }

    // ======================================================================
    /// <summary>
    /// PlantationTypeId property
    /// </summary>
    // ----------------------------------------------------------------------
    public Int32 PlantationTypeId
    {
      get
      {
        // Exposes the backing field; direct assignment does not change PlantationType.
        return this.plantationTypeId;
      }
      set
      {
        this.plantationTypeId = value;
      }
    }

    // ======================================================================
    /// <summary>
    /// PlantationType property
    /// </summary>
    // ----------------------------------------------------------------------
    public ForestSpieceExtended PlantationType
    {
      get
      {
        return this.plantationType;
      }
      set
      {
        if ((this.LandTypeCommonData == null)
          || (!this.LandTypeCommonData.Managed))
          return;
        this.plantationType = value;
        // Takes PlantationSpieceTypeId rather than Id from the object, unlike ForestType, which
        // uses Id even though both properties have the same type.
        this.PlantationTypeId = (this.plantationType == null) ? -1 : this.plantationType.PlantationSpieceTypeId;
      }
    }

    // ======================================================================
    /// <summary>
    /// ContinentTypeId property
    /// </summary>
    // ----------------------------------------------------------------------
    public Int32 ContinentTypeId
    {
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// ContinentType property
    /// </summary>
    // ----------------------------------------------------------------------
    public ContinentType ContinentType
    {
      get
      {
        return this.continentType;
      }
      set
      {
        if ((this.LandTypeCommonData == null)
          || (!this.LandTypeCommonData.Managed))
          return;
        this.continentType = value;
        // Null maps to -1; otherwise the Id of the continent type is copied.
        this.ContinentTypeId = (this.continentType == null) ? -1 : this.continentType.Id;
      }
    }

    // ======================================================================
    /// <summary>
    /// AgeClassId property
    /// </summary>
    // ----------------------------------------------------------------------
    public Int32 AgeClassId
    {
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// AgeClass property
    /// </summary>
    // ----------------------------------------------------------------------
    public AgeClass AgeClass
    {
      get
      {
        return this.ageClass;
      }
      set
      {
        if ((this.LandTypeCommonData == null)
          || (!this.LandTypeCommonData.Managed))
          return;
        this.ageClass = value;
        // Null maps to -1; otherwise the Id of the age class is copied.
        this.AgeClassId = (this.ageClass == null) ? -1 : this.ageClass.Id;
      }
    }

    // ======================================================================
    /// <summary>
    /// GrowingStockLevelId property
    /// </summary>
    // ----------------------------------------------------------------------
    public Int32 GrowingStockLevelId
    {
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// GrowingStockLevel property
    /// </summary>
    // ----------------------------------------------------------------------
    public GrowingStockLevel GrowingStockLevel
    {
      get
      {
        return this.growingStockLevel;
      }
      set
      {
        if ((this.LandTypeCommonData == null)
          || (!this.LandTypeCommonData.Managed))
          return;
        this.growingStockLevel = value;
        // Null maps to -1; otherwise the Id of the growing stock level is copied.
        this.GrowingStockLevelId = (this.growingStockLevel == null) ? -1 : this.growingStockLevel.Id;
      }
    }

    // ======================================================================
    /// <summary>
    /// CarbonFraction property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double CarbonFraction
    {
      // Starts at 0.5 in the main constructor and is written with ToCultureInvariantString in Save
      // and XmlExport.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// Ratio property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double Ratio
    {
      // Starts at 0.0; saved to the ratio column and exported as ratio.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// BCEF
    /// </summary>
    // ----------------------------------------------------------------------
    public Double BCEF
    {
      // Starts at 0.0; saved to the bcef column and exported as bcef.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// EmissionFactor
    /// </summary>
    // ----------------------------------------------------------------------
    public Double EmissionFactor
    {
      // Starts at 0.0; saved to the emission_factor column.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// AboveGroundBiomass property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double AboveGroundBiomass
    {
      // Starts at 0.0; saved to the above_ground_biomass column.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// AboveGroundGrowthBiomass property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double AboveGroundGrowthBiomass
    {
      // Not initialised in the main constructor, so it is 0.0 until set; copied by the copy method
      // and RestoreValues and compared by EqualContent.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// ReferenceCarbonStock property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double ReferenceCarbonStock
    {
      // Besides being written to the row, Save passes this value to
      // LandTypeCommonData.SaveSocRefForClimateSoilCombination after the row is written.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// RelativeStockChangeFactorLandUse property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double RelativeStockChangeFactorLandUse
    {
      // The three relative stock change factors start at 1.0 and are formatted in Save with
      // FormatNumberToQueryValue instead of ToCultureInvariantString.
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// RelativeStockChangeFactorTillage property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double RelativeStockChangeFactorTillage
    {
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// RelativeStockChangeFactorInput property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double RelativeStockChangeFactorInput
    {
      get;
      set;
    }

    // ======================================================================
    /// <summary>
    /// Litter property
    /// </summary>
    // ----------------------------------------------------------------------
    public Double Litter
    {
      // Starts at 0.0 and is formatted in Save with FormatNumberToQueryValue like the factors.
      get;
      set;
    }

    
    // ======================================================================
    /// <summary>
    /// Abandoned property
    /// </summary>
    // ----------------------------------------------------------------------
    public Boolean Abandoned
    {
      // Starts as false; exported in lower case and saved by concatenating its Boolean text.
      get;
      set;
    }

    #endregion

    #region IReproduceable<ICustomLandType> Members

    // ======================================================================
    /// <summary>
    /// Copy all the values from the object passed in.
    /// </summary>
    // ----------------------------------------------------------------------
    public ICustomLandType Reproduce()
    {
      // Unlike CreateCopy, this leaves OriginalValue null, so the result has no snapshot of its
      // own.
      CustomLandTypeForest reproduction = new CustomLandTypeForest(this);

      return reproduction;
    }

    /// <summary>
    /// Overwrites the values of this object with those of another forest land type, without
    /// touching the command objects or OriginalValue.
    /// </summary>
    public void RestoreValues(ICustomLandType source)
    {
      if (!(source is CustomLandTypeForest))
      {
        // Any source that is not a CustomLandTypeForest, including null, raises
        // ArgumentOutOfRangeException before anything is changed.
        throw new System.ArgumentOutOfRangeException("Unable to restore values from another type");
      }
      CustomLandTypeForest original = (CustomLandTypeForest)source;

      // Main data
      this.Id = original.Id;
      // Unlike the copy method, the common data is shared by reference with the source, not
      // rebuilt.
      this.LandTypeCommonData = original.LandTypeCommonData;
      // The guarded setters read the common data just assigned, so the source's managed flag
      // decides whether the objects are taken over; each Id line after them copies the stored id
      // either way.
      this.EcosystemType = original.EcosystemType;
      this.EcosystemTypeId = original.EcosystemTypeId;
      this.Plantation = original.Plantation;
      this.ForestType = original.ForestType;
      this.ForestTypeId = original.ForestTypeId;
      this.PlantationType = original.PlantationType;
      this.PlantationTypeId = original.PlantationTypeId;
      this.ContinentType = original.ContinentType;
      this.ContinentTypeId = original.ContinentTypeId;
      this.AgeClass = original.AgeClass;
      this.AgeClassId = original.AgeClassId;
      this.GrowingStockLevel = original.GrowingStockLevel;
      this.GrowingStockLevelId = original.GrowingStockLevelId;
      this.CarbonFraction = original.CarbonFraction;
      this.Ratio = original.Ratio;
      this.BCEF = original.BCEF;
      this.EmissionFactor = original.EmissionFactor;
      this.AboveGroundBiomass = original.AboveGroundBiomass;
      this.AboveGroundGrowthBiomass = original.AboveGroundGrowthBiomass;
      this.ReferenceCarbonStock = original.ReferenceCarbonStock;
      this.RelativeStockChangeFactorLandUse = original.RelativeStockChangeFactorLandUse;
      this.RelativeStockChangeFactorTillage = original.RelativeStockChangeFactorTillage;
      this.RelativeStockChangeFactorInput = original.RelativeStockChangeFactorInput;
      this.Litter = original.Litter;
      this.Abandoned = original.Abandoned;
    }

    #endregion

    #region IContentComparator<ICustomLandType> Members

    // ======================================================================
    /// <summary>
    /// Implements IContentComparator&lt;ICustomLandType&gt;.EqualContent()
    /// </summary>
    // ----------------------------------------------------------------------
    public bool EqualContent(ICustomLandType item2Compare)
    {
      // Only another CustomLandTypeForest can be equal; any other type, including null, gives
      // false.
      if (!(item2Compare is CustomLandTypeForest))
        return false;

      CustomLandTypeForest temp = (CustomLandTypeForest)item2Compare;

      // Compares the common data through its own EqualContent, then the ids rather than the
      // referenced objects, then the doubles with exact equality; Id and OriginalValue are not
      // part of the comparison, so a saved object and an unsaved one with the same values compare
      // equal.
      return (this.LandTypeCommonData.EqualContent(temp.LandTypeCommonData) &&
        (this.EcosystemTypeId == temp.EcosystemTypeId) &&
        (this.Plantation == temp.Plantation) &&
        (this.ForestTypeId == temp.ForestTypeId) &&
        (this.PlantationTypeId == temp.PlantationTypeId) &&
        (this.ContinentTypeId == temp.ContinentTypeId) &&
        (this.AgeClassId == temp.AgeClassId) &&
        (this.GrowingStockLevelId == temp.GrowingStockLevelId) &&
        (this.CarbonFraction == temp.CarbonFraction) &&
        (this.Ratio == temp.Ratio) &&
        (this.BCEF == temp.BCEF) &&
        (this.EmissionFactor == temp.EmissionFactor) &&
        (this.AboveGroundBiomass == temp.AboveGroundBiomass) &&
        (this.AboveGroundGrowthBiomass == temp.AboveGroundGrowthBiomass) &&
        (this.ReferenceCarbonStock == temp.ReferenceCarbonStock) &&
        (this.RelativeStockChangeFactorLandUse == temp.RelativeStockChangeFactorLandUse) &&
        (this.RelativeStockChangeFactorTillage == temp.RelativeStockChangeFactorTillage) &&
        (this.RelativeStockChangeFactorInput == temp.RelativeStockChangeFactorInput) &&
        (this.Litter == temp.Litter) &&
        (this.Abandoned == temp.Abandoned));
    }

    #endregion

    #region IVersionControl<ICustomLandType> Members

    // ======================================================================
    /// <summary>
    /// Property that provides access to the internal state crate implementation.
    /// The setter is private since we don't want others to mess with this directly.
    /// </summary>
    // ----------------------------------------------------------------------
    public StateCrate<ICustomLandType> OriginalValue
    {
      // Set by the main constructor and by CreateCopy; the copy constructor sets it to null, so
      // only those two paths provide a snapshot.
      get;
      private set;
    }

    // ======================================================================
    /// <summary>
    /// Returns a value indicating whether the current state of the data object
    /// is different from the last copy of the original data.
    /// </summary>
    // ----------------------------------------------------------------------
    public Boolean IsDirty
    {
      get
      {
        // Needs a non-null OriginalValue; the crate compares its stored state with this object.
        return this.OriginalValue.IsDirty(this);
      }
    }

    // ======================================================================
    /// <summary>
    /// Resets the current data object back to the original values (values at
    /// the time it was created, last loaded or last saved.
    /// </summary>
    // ----------------------------------------------------------------------
    public void Reset()
    {
      // Hands this object to the crate, which puts the stored state back into it.
      this.OriginalValue.RestoreFromOriginal(this);
    }

    // ======================================================================
    /// <summary>
    /// Called by the UOW after the object has been successfully persisted.
    /// Resets any saved versions to the current data.
    /// </summary>
    // ----------------------------------------------------------------------
    public void CreateSnapshot()
    {
      // Replaces the crate's stored state with the current values, so IsDirty then reports no
      // changes until the object is modified again.
      this.OriginalValue.CreateSnapshot(this);
    }

    #endregion

    // ======================================================================
    /// <summary>
    /// Ensures Default data exists on the database. The default data is an unmanaged Forest Land.
    /// </summary>
    // ----------------------------------------------------------------------
    public static void InitializeDefaultData()
    {
      // Nothing is done when there is no current country or its code equals the literal "000".
      if ((SharedItems.Instance.Country == null)
          || (SharedItems.Instance.Country.Code == "000"))
        return;

      // Static, so the database objects come from the DatabaseManager singleton.
      ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
      CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
      DbCommand dbCommand = cmdFactory.getDbCommand();
      String commandText = String.Empty;

      // Make sure there is no previously existing default Forest Land
      commandText = "SELECT count(*) FROM custom_forest_land_type WHERE ";
      commandText += "country_code = '" + EscapeSql(SharedItems.Instance.Country.Code) + "'";
      dbCommand.CommandText = commandText;
      // Any existing forest row for the country, not only one named Unmanaged, makes the method
      // return without inserting, so repeated calls add at most one row.
      Int32 result = (Int32)cmdExecutor.executeScalar(dbCommand);
      if (result > 0)
        return;

      // Only country code, name and managed are given; the other columns take whatever defaults
      // the table defines.
      commandText = "INSERT INTO custom_forest_land_type (country_code, custom_name, managed) VALUES (";
      commandText += "'" + EscapeSql(SharedItems.Instance.Country.Code) + "', 'Unmanaged', 0)";
      dbCommand.CommandText = commandText;
      dbCommand.ExecuteNonQuery();
    }

    // ======================================================================
    /// <summary>
    /// Returns the name of this custom land type. Will be used when displaying it in a control.
    /// </summary>
    // ----------------------------------------------------------------------
    public override String ToString()
    {
      // Returns the custom name, so a list control shows the name; it throws if LandTypeCommonData
      // is null.
      return this.LandTypeCommonData.CustomName;
    }

    // ======================================================================
    /// <summary>
    /// Doubles single quotes so that the value can be used inside a quoted SQL string.
    /// </summary>
    // ----------------------------------------------------------------------
    private static String EscapeSql(String value)
    {
      // Doubling each single quote keeps a quoted SQL literal closed only at its real end; a null
      // input returns null, which string concatenation treats as empty, giving ''.
      return (value == null) ? null : value.Replace("'", "''");
    }

    // ======================================================================
    /// <summary>
    /// Returns the value if it is a number or a boolean, otherwise NULL, so that
    /// imported values can safely be used in SQL statements.
    /// </summary>
    // ----------------------------------------------------------------------
    private static String ToSqlValue(String value)
    {
      // Both out values are discarded; the parses serve only as a test of the text's form.
      Double number;
      Boolean flag;
      // Double.TryParse with NumberStyles.Float and the invariant culture accepts surrounding
      // spaces, a sign, a decimal point and an exponent but no thousands separator, and
      // Boolean.TryParse accepts true or false in any case; for example, "1e3" and "True" pass
      // through trimmed.
      if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
          || Boolean.TryParse(value, out flag))
        return value.Trim();
      // Empty text and anything that fails both parses become the SQL keyword NULL, so the column
      // is stored as null.
      return "NULL";
    }
  }
}
