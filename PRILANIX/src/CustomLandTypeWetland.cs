/*
 * Stores one user-defined wetland land type for a country in the custom_wetland_type table and
 * moves it between the database and XML. The public constructor takes a command factory and
 * executor from the DatabaseManager singleton. Save, Delete and NameExists build SQL text by
 * string concatenation and run it through that executor. Save inserts when Id is -1 and reads the
 * new identity back; otherwise it updates the row. XmlExport writes a cltWetland element, and the
 * static XmlImport reads such elements back, matching rows by country code and custom name.
 * Copying, content comparison and a StateCrate snapshot support editing with undo.
 */
#region

using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;

#endregion

namespace PRILANIX
{
  public partial class CustomLandTypeWetland : ICustomLandType, IReproduceable<ICustomLandType>, IContentComparator<ICustomLandType>, IVersionControl<ICustomLandType>
  {
    #region Properties

    /// <summary>
    /// Supplies a new DbCommand for each instance method. copy assigns it by reference, so a copy
    /// uses the same factory object as its source.
    /// </summary>
    private ICommandFactory CmdFactory { get; set; }

    /// <summary>
    /// Runs every statement built by the instance methods. Like CmdFactory, it is shared by
    /// reference with copies made through copy.
    /// </summary>
    private CommandExecutor CmdExecutor { get; set; }

    #endregion


    #region Constructor

    /// <summary>
    /// Builds a live instance. It sets a 0.5 dry-matter carbon fraction and stock change factors of
    /// 1.0. The other doubles stay at 0, and CustomWetlandType stays at Peatland, the first enum
    /// member. The StateCrate is created last, after every field is set, so it is handed the fully
    /// initialised object.
    /// </summary>
    public CustomLandTypeWetland(int id, LandTypeCommonData landTypeCommonData)
    {
      CmdFactory = DatabaseManager.Instance.CommandFactory;
      CmdExecutor = DatabaseManager.Instance.CommandExecutor;

      Id = id;
      LandTypeCommonData = landTypeCommonData;

      DefaultCarbonFractionDryMatter = 0.5;

      RelativeStockChangeFactorLandUse = 1.0;
      RelativeStockChangeFactorTillage = 1.0;
      RelativeStockChangeFactorInput = 1.0;

      OriginalValue = new StateCrate<ICustomLandType>(this);
    }

    /// <summary>
    /// Used by Reproduce and by CreateCopy. Fields come from copy and OriginalValue is left null.
    /// IsDirty, Reset and CreateSnapshot all go through OriginalValue, so they need a StateCrate
    /// assigned afterwards, as CreateCopy does.
    /// </summary>
    private CustomLandTypeWetland(CustomLandTypeWetland original)
    {
      copy(original, this);
      OriginalValue = null;
    }

    /// <summary>
    /// Copies the persisted state from original into copy. LandTypeCommonData becomes a new object
    /// built from the original's, not the same reference; the command services stay shared.
    /// ReferenceCarbonStock, the three RelativeStockChangeFactor properties and OriginalValue are
    /// not assigned here. RestoreValues therefore keeps the current snapshot, and the private
    /// constructor leaves those doubles at 0.
    /// </summary>
    private void copy(CustomLandTypeWetland original, CustomLandTypeWetland copy)
    {
      copy.CmdExecutor = original.CmdExecutor;
      copy.CmdFactory = original.CmdFactory;

      // Id is copied, so the copy still addresses the same database row when saved or deleted.
      copy.Id = original.Id;
      copy.LandTypeCommonData = new LandTypeCommonData(original.LandTypeCommonData);
      copy.CustomWetlandType = original.CustomWetlandType;
      copy.DefaultEFValuePoorNutrient = original.DefaultEFValuePoorNutrient;
      copy.DefaultEFValueRichNutrient = original.DefaultEFValueRichNutrient;
      copy.DefaultEFValueN2O = original.DefaultEFValueN2O;
      copy.DefaultBiomassStockAfter = original.DefaultBiomassStockAfter;
      copy.DefaultBiomassStockBefore = original.DefaultBiomassStockBefore;
      copy.DefaultCarbonFractionAirDryPeatWeight = original.DefaultCarbonFractionAirDryPeatWeight;
      copy.DefaultCarbonFractionAirDryPeatVolume = original.DefaultCarbonFractionAirDryPeatVolume;
      copy.DefaultCarbonFractionDryMatter = original.DefaultCarbonFractionDryMatter;
    }

    #endregion

    #region Public Properties

    public int Id { get; set; }

    public LandTypeCommonData LandTypeCommonData { get; set; }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns an editable copy whose OriginalValue is a new StateCrate built from this object. The
    /// object initializer runs after the private constructor has set OriginalValue to null, so the
    /// copy ends up with a crate. Reproduce, by contrast, leaves it null.
    /// </summary>
    public ICustomLandType CreateCopy()
    {
      return new CustomLandTypeWetland(this) { OriginalValue = new StateCrate<ICustomLandType>(this) };
    }

    /// <summary>
    /// Maps the enum to the one-letter code stored in the wetland_type column and written to XML;
    /// for example, FloodedLand gives "F". Any value outside the four members, such as an integer
    /// cast to WetlandType, throws ArgumentOutOfRangeException. In Save this happens while the SQL
    /// is being built, before anything is executed.
    /// </summary>
    private string customWetlandType2dbValue(WetlandType customWetlandType)
    {
      switch (customWetlandType)
      {
        case WetlandType.Peatland:
          return "P";
        case WetlandType.FloodedLand:
          return "F";
        case WetlandType.OtherLand:
          return "O";
        case WetlandType.Unset:
          return "U";
        default:
          throw new ArgumentOutOfRangeException(
            "Unknown type of Wetland type");
      }
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal: Bird's Marsh
    /// becomes Bird''s Marsh. Null passes through as null, and string concatenation then adds
    /// nothing between the quotes.
    /// </summary>
    private static string escapeSqlString(string value)
    {
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Parses exported number text with the invariant culture, so a dot is the decimal separator
    /// and exponents are accepted. It then reformats the value with FormatNumberToQueryValue, so
    /// only text that parses as a double reaches the SQL. Empty or malformed text throws
    /// FormatException out of XmlImport, and rows from earlier cltWetland elements are already
    /// written by then.
    /// </summary>
    private static string toQueryNumber(string value)
    {
      return Utilities.FormatNumberToQueryValue(double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Round-trips the text through int.Parse so the SQL receives invariant digits: " 7" becomes
    /// "7" and "+3" becomes "3". Non-integer text, or a value outside the Int32 range, throws.
    /// </summary>
    private static string toQueryInteger(string value)
    {
      return int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Accepts bool text or an integer. bool.TryParse ignores case, so "true" and "TRUE" both
    /// become "True". Text that is not a bool falls through to toQueryInteger, so "1" stays "1",
    /// and anything else throws there.
    /// </summary>
    private static string toQueryBoolean(string value)
    {
      bool parsed;
      if (bool.TryParse(value, out parsed))
      {
        return parsed.ToString();
      }
      return toQueryInteger(value);
    }


    /// <summary>
    /// Persists this object. Id -1 marks an object never saved and produces an INSERT; any other Id
    /// produces an UPDATE of that row. Both statements set the same fourteen columns. Text values
    /// are quoted and escaped, and doubles go through Utilities.FormatNumberToQueryValue.
    /// </summary>
    public void Save()
    {
      DbCommand DbCmd = CmdFactory.getDbCommand();

      string sqlExpression = string.Empty;
      object result;

      if (Id == -1)
      {
        #region Execute Insert

        sqlExpression = "INSERT INTO custom_wetland_type ";
        sqlExpression = sqlExpression + "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
        sqlExpression = sqlExpression +
                        "wetland_type, default_co2_ef_value_poor, default_co2_ef_value_rich, default_biomass_stock, ";
        sqlExpression = sqlExpression +
                        "default_cf_dry_matter, default_cf_air_dry_weight, default_cf_air_dry_volume, default_n2o_ef_value, biomass_stock_before) ";
        sqlExpression = sqlExpression + "VALUES (";

        // Country code and custom name are the only quoted text columns. Managed and the two ids
        // after them are appended as their plain ToString text, without quotes.
        sqlExpression = sqlExpression + "'" + escapeSqlString(LandTypeCommonData.Country.Code) + "', '" +
                        escapeSqlString(LandTypeCommonData.CustomName) + "', ";
        
        sqlExpression = sqlExpression + LandTypeCommonData.Managed + ", ";
        sqlExpression = sqlExpression + LandTypeCommonData.ClimateRegionId + ", ";
        sqlExpression = sqlExpression + LandTypeCommonData.SoilTypeId + ", ";

        // The wetland type is stored as its quoted one-letter code, e.g. 'P' for Peatland.
        sqlExpression = sqlExpression + string.Format("'{0}'", customWetlandType2dbValue(CustomWetlandType)) + ", ";

        // These values must follow the column list order above. DefaultBiomassStockAfter goes into
        // default_biomass_stock, and DefaultEFValueN2O and DefaultBiomassStockBefore come last,
        // matching the last two columns.
        sqlExpression = sqlExpression + Utilities.FormatNumberToQueryValue(DefaultEFValuePoorNutrient) + ", ";
        sqlExpression = sqlExpression + Utilities.FormatNumberToQueryValue(DefaultEFValueRichNutrient) + ", ";
        sqlExpression = sqlExpression + Utilities.FormatNumberToQueryValue(DefaultBiomassStockAfter) + ", ";
        sqlExpression = sqlExpression + Utilities.FormatNumberToQueryValue(DefaultCarbonFractionDryMatter) + ", ";

        sqlExpression = sqlExpression +
                        Utilities.FormatNumberToQueryValue(DefaultCarbonFractionAirDryPeatWeight) + ", ";
        sqlExpression = sqlExpression +
                        Utilities.FormatNumberToQueryValue(DefaultCarbonFractionAirDryPeatVolume) + ", ";

        sqlExpression = sqlExpression + Utilities.FormatNumberToQueryValue(DefaultEFValueN2O) + ", ";
        sqlExpression = sqlExpression + Utilities.FormatNumberToQueryValue(DefaultBiomassStockBefore) + ")";
        #endregion
      }
      else
      {
        #region Execute Update

        // The update rewrites every persisted column, including country_code and custom_name, so
        // renaming a wetland goes through this path.
        sqlExpression = "UPDATE custom_wetland_type SET ";
        sqlExpression = sqlExpression + "country_code = '" + escapeSqlString(LandTypeCommonData.Country.Code) + "', ";
        sqlExpression = sqlExpression + "custom_name = '" + escapeSqlString(LandTypeCommonData.CustomName) + "', ";
        sqlExpression = sqlExpression + "managed = " + LandTypeCommonData.Managed + ", ";
        sqlExpression = sqlExpression + "climate_region_id = " + LandTypeCommonData.ClimateRegionId + ", ";
        sqlExpression = sqlExpression + "soil_type_id = " + LandTypeCommonData.SoilTypeId + ", ";
        sqlExpression = sqlExpression + "wetland_type = '" + customWetlandType2dbValue(CustomWetlandType) + "', ";

        sqlExpression = sqlExpression + "default_co2_ef_value_poor = " +
                        Utilities.FormatNumberToQueryValue(DefaultEFValuePoorNutrient) + ", ";
        sqlExpression = sqlExpression + "default_co2_ef_value_rich = " +
                        Utilities.FormatNumberToQueryValue(DefaultEFValueRichNutrient) + ", ";
        sqlExpression = sqlExpression + "default_biomass_stock = " +
                        Utilities.FormatNumberToQueryValue(DefaultBiomassStockAfter) + ", ";
        sqlExpression = sqlExpression + "default_cf_dry_matter = " +
                        Utilities.FormatNumberToQueryValue(DefaultCarbonFractionDryMatter) + ", ";
        sqlExpression = sqlExpression + "default_cf_air_dry_weight = " +
                        Utilities.FormatNumberToQueryValue(DefaultCarbonFractionAirDryPeatWeight) + ", ";
        sqlExpression = sqlExpression + "default_cf_air_dry_volume = " +
                        Utilities.FormatNumberToQueryValue(DefaultCarbonFractionAirDryPeatVolume) + ", ";
        sqlExpression = sqlExpression + "default_n2o_ef_value = " +
                        Utilities.FormatNumberToQueryValue(DefaultEFValueN2O) + ", ";
        sqlExpression = sqlExpression + "biomass_stock_before = " +
                        Utilities.FormatNumberToQueryValue(DefaultBiomassStockBefore) + " ";

        // The row is found by Id alone, not by country and name.
        sqlExpression = sqlExpression + "WHERE id = " + Id;

        #endregion
      }

      // The same DbCommand is reused for the identity query after an insert. After an update, the
      // method goes on to call LandTypeCommonData.DeleteInvalidTransitions with this object; that
      // call is made only on the update path.
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Read back the auto increment value if this was an insert
      if (Id == -1)
      {
        // Asks for the identity value generated by the insert just executed, so that later calls
        // such as Save and Delete address the new row.
        sqlExpression = "SELECT @@Identity";
        DbCmd.CommandText = sqlExpression;
        result = CmdExecutor.executeScalar(DbCmd);

        // If the scalar is null or DBNull, Id stays -1, and a later Save would insert another row
        // instead of updating this one.
        if ((result != DBNull.Value) && (result != null))
        {
          // Convert.ToInt32 accepts whatever numeric type the provider returns for the identity,
          // such as a decimal or a long, as long as it fits in Int32.
          Id = Convert.ToInt32(result);
        }
      }
      else
        LandTypeCommonData.DeleteInvalidTransitions(this);
    }

    /// <summary>
    /// Appends one cltWetland child to xmlRootElement, with one sub-element per persisted field.
    /// These sub-element names are exactly the cases XmlImport's switch matches. Doubles are
    /// written with ToCultureInvariantString, and XmlImport parses them back with the invariant
    /// culture.
    /// </summary>
    public void XmlExport(XmlElement xmlRootElement)
    {
      XmlElement newElement = xmlRootElement.OwnerDocument.CreateElement("cltWetland");
      XmlElement subElement = null;
      subElement = xmlRootElement.OwnerDocument.CreateElement("id");
      // The database id is exported so XmlImport can map it to whatever id the row gets in the
      // target database.
      subElement.InnerText = Id.ToString();
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
      // Country code and name are written raw; XmlImport escapes them again when it builds SQL.
      subElement.InnerText = LandTypeCommonData.Country.Code;
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("customName");
      subElement.InnerText = LandTypeCommonData.CustomName;
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("managed");
      // Managed is written as lower-cased ToString text. When that text is "true" or "false",
      // toQueryBoolean on import turns it into "True" or "False".
      subElement.InnerText = LandTypeCommonData.Managed.ToString().ToLower();
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
      subElement.InnerText = LandTypeCommonData.ClimateRegionId.ToString();
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
      subElement.InnerText = LandTypeCommonData.SoilTypeId.ToString();
      newElement.AppendChild(subElement);

      subElement = xmlRootElement.OwnerDocument.CreateElement("wetlandType");
      // Written as the same letter code Save stores. XmlImport copies it into SQL as text without
      // mapping it back through the enum.
      subElement.InnerText = customWetlandType2dbValue(CustomWetlandType);
      newElement.AppendChild(subElement);

      subElement = xmlRootElement.OwnerDocument.CreateElement("co2efValuePoor");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultEFValuePoorNutrient);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("co2efValueRich");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultEFValueRichNutrient);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("biomassStock");
      // The biomassStock element carries DefaultBiomassStockAfter, which matches the
      // default_biomass_stock column it is imported into.
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultBiomassStockAfter);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("biomassStockBefore");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultBiomassStockBefore);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("cfDryMatter");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultCarbonFractionDryMatter);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("cfAirDryWeight");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultCarbonFractionAirDryPeatWeight);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("cfAirDryVolume");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultCarbonFractionAirDryPeatVolume);
      newElement.AppendChild(subElement);
      subElement = xmlRootElement.OwnerDocument.CreateElement("n2oefValue");
      subElement.InnerText = Utilities.ToCultureInvariantString(DefaultEFValueN2O);
      newElement.AppendChild(subElement);

      // The new element joins the tree only after every field has been formatted. An exception
      // from customWetlandType2dbValue therefore leaves xmlRootElement unchanged.
      xmlRootElement.AppendChild(newElement);
    }


    /// <summary>
    /// Reads each cltWetland element from xmlReader and writes it to custom_wetland_type. An
    /// existing row with the same country code and custom name is updated; otherwise a new row is
    /// inserted. Each field is turned into SQL-ready text as soon as it is read. For each element,
    /// the exported id is then recorded against the database id in LandType.LandTypeImportIds[4].
    /// Because the method is static, it fetches the command services from DatabaseManager itself.
    /// </summary>
    public static void XmlImport(XmlReader xmlReader)
    {
      ICommandFactory commandFactory = DatabaseManager.Instance.CommandFactory;
      CommandExecutor commandExecutor = DatabaseManager.Instance.CommandExecutor;
      DbCommand dbCommand = commandFactory.getDbCommand();

      // The field variables are declared outside the loop and never reset. A field missing from
      // one cltWetland element therefore keeps the text taken from the previous element, or stays
      // empty for the first one.
      string id = "";
      string countryCode = "";
      string customName = "";
      string managed = "";
      string climateRegionId = "";
      string soilTypeId = "";
      string wetlandType = "";
      string co2efValuePoor = "";
      string co2efValueRich = "";
      string biomassStock = "";
      string biomassStockBefore = "";

      string cfDryMatter = "";
      string cfAirDryWeight = "";
      string cfAirDryVolume = "";
      string n2oefValue = "";

      string sqlExpression = string.Empty;

      while (xmlReader.Read())
      {
        // Only element nodes named cltWetland start a record; the outer Read loop passes over
        // every other node.
        if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "cltWetland")
        {
          // ReadSubtree confines the inner loop to this element and its descendants, so fields
          // belonging to the next cltWetland are not consumed here.
          XmlReader subReader = xmlReader.ReadSubtree();
          while (subReader.Read())
          {
            if (subReader.NodeType == XmlNodeType.Element)
            {
              // Element names not listed in the switch are ignored. ReadString returns the
              // element's text content.
              switch (subReader.LocalName)
              {
                case "id":
                  // id is kept as raw text and parsed with Convert.ToInt32 only when the mapping
                  // is recorded. If it is empty or not numeric, the parse throws after this
                  // element's row has already been written.
                  id = subReader.ReadString();
                  break;
                case "countryCode":
                  // String fields get their quotes here, so the SELECT, UPDATE and INSERT below
                  // concatenate them without adding quotes.
                  countryCode = "'" + escapeSqlString(subReader.ReadString()) + "'";
                  break;
                case "customName":
                  customName = "'" + escapeSqlString(subReader.ReadString()) + "'";
                  break;
                case "managed":
                  // Managed may arrive as true/false text or as an integer; toQueryBoolean
                  // normalises both forms.
                  managed = toQueryBoolean(subReader.ReadString());
                  break;
                case "climateRegionId":
                  climateRegionId = toQueryInteger(subReader.ReadString());
                  break;
                case "soilTypeId":
                  soilTypeId = toQueryInteger(subReader.ReadString());
                  break;

                case "wetlandType":
                  // The exported letter code is copied through as escaped, quoted text rather than
                  // being checked against the enum's four codes.
                  wetlandType = "'" + escapeSqlString(subReader.ReadString()) + "'";
                  break;
                case "co2efValuePoor":
                  // Every numeric field is reparsed and reformatted by toQueryNumber, so malformed
                  // text stops the import at this element.
                  co2efValuePoor = toQueryNumber(subReader.ReadString());
                  break;
                case "co2efValueRich":
                  co2efValueRich = toQueryNumber(subReader.ReadString());
                  break;
                case "biomassStock":
                  biomassStock = toQueryNumber(subReader.ReadString());
                  break;

                case "biomassStockBefore":
                  biomassStockBefore = toQueryNumber(subReader.ReadString());
                  break;

                case "cfDryMatter":
                  cfDryMatter = toQueryNumber(subReader.ReadString());
                  break;
                case "cfAirDryWeight":
                  cfAirDryWeight = toQueryNumber(subReader.ReadString());
                  break;
                case "cfAirDryVolume":
                  cfAirDryVolume = toQueryNumber(subReader.ReadString());
                  break;
                case "n2oefValue":
                  n2oefValue = toQueryNumber(subReader.ReadString());
                  break;
              }
            }
          }

          // Looks for an existing row with the same country and name. countryCode and customName
          // already carry their quotes.
          sqlExpression = "SELECT id FROM custom_wetland_type WHERE ";
          sqlExpression = sqlExpression + "country_code = " + countryCode + " AND ";
          sqlExpression = sqlExpression + "custom_name = " + customName;
          dbCommand.CommandText = sqlExpression;
          object sqlResult = commandExecutor.executeScalar(dbCommand);

          // Entry exists, update it
          if ((sqlResult != null) && (sqlResult != DBNull.Value))
          {
            // intResult is the id of the matching row. The update leaves country_code and
            // custom_name unchanged because they are the match key.
            int intResult = Convert.ToInt32(sqlResult);
            sqlExpression = "UPDATE custom_wetland_type SET ";
            sqlExpression = sqlExpression + "managed = " + managed + ", ";
            sqlExpression = sqlExpression + "climate_region_id = " + climateRegionId + ", ";
            sqlExpression = sqlExpression + "soil_type_id = " + soilTypeId + ", ";
            sqlExpression = sqlExpression + "wetland_type = " + wetlandType + ", ";

            sqlExpression = sqlExpression + "default_co2_ef_value_poor = " + co2efValuePoor + ", ";
            sqlExpression = sqlExpression + "default_co2_ef_value_rich = " + co2efValueRich + ", ";
            sqlExpression = sqlExpression + "default_biomass_stock = " + biomassStock + ", ";
            sqlExpression = sqlExpression + "default_cf_dry_matter = " + cfDryMatter + ", ";
            sqlExpression = sqlExpression + "default_cf_air_dry_weight = " + cfAirDryWeight + ", ";
            sqlExpression = sqlExpression + "default_cf_air_dry_volume = " + cfAirDryVolume + ", ";
            sqlExpression = sqlExpression + "default_n2o_ef_value = " + n2oefValue + ", ";
            sqlExpression = sqlExpression + "biomass_stock_before = " + biomassStockBefore + " ";

            sqlExpression = sqlExpression + "WHERE id = " + intResult.ToString();
            dbCommand.CommandText = sqlExpression;
            commandExecutor.executeNonQuery(dbCommand);
            // Maps the exported id to the existing row's id; the insert branch records its mapping
            // with the same Add on the same slot.
            LandType.LandTypeImportIds[4].Add(Convert.ToInt32(id), intResult);
          }
          else
          {
            // Entry doesn't exist, insert new one
            sqlExpression = "INSERT INTO custom_wetland_type ";
            // Uses the same column order as Save's insert. The values below must stay in that
            // order.
            sqlExpression = sqlExpression + "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
            sqlExpression = sqlExpression +
                            "wetland_type, default_co2_ef_value_poor, default_co2_ef_value_rich, default_biomass_stock, ";
            sqlExpression = sqlExpression +
                            "default_cf_dry_matter, default_cf_air_dry_weight, default_cf_air_dry_volume, default_n2o_ef_value, biomass_stock_before) ";
            sqlExpression = sqlExpression + "VALUES (";
            sqlExpression = sqlExpression + countryCode + ", " + customName + ", " + managed + ", " + climateRegionId + ", " +
                            soilTypeId + ", ";
            sqlExpression = sqlExpression + wetlandType + ", " + co2efValuePoor + ", " + co2efValueRich + ", " + biomassStock + ", " +
                            cfDryMatter + ", ";
            sqlExpression = sqlExpression + cfAirDryWeight + ", " + cfAirDryVolume + ", " + n2oefValue + ", " + biomassStockBefore + ")";
            dbCommand.CommandText = sqlExpression;
            commandExecutor.executeNonQuery(dbCommand);
            // Fetches the generated id. The (int) cast below needs the scalar to be a boxed Int32,
            // whereas Save converts with Convert.ToInt32.
            sqlExpression = "SELECT @@IDENTITY FROM custom_wetland_type";
            dbCommand.CommandText = sqlExpression;
            LandType.LandTypeImportIds[4].Add(Convert.ToInt32(id), (int)commandExecutor.executeScalar(dbCommand));
          }
        }
      }
    }

    /// <summary>
    /// Deletes this wetland's row from custom_wetland_type, then deletes rows that refer to it in
    /// the area and worksheet tables, limited to the given country code. The wetland row itself is
    /// deleted by Id alone. The other tables are matched on LandTypeCommonData.LandType.Id together
    /// with this object's Id, or on the clt_id columns. The statements run one after another
    /// through CmdExecutor on a single reused command.
    /// </summary>
    public void Delete(string countryCode)
    {
      DbCommand DbCmd = CmdFactory.getDbCommand();
      string sqlExpression = string.Empty;
      // The country code is escaped once here and reused in every statement below.
      countryCode = escapeSqlString(countryCode);

      sqlExpression = "DELETE FROM custom_wetland_type WHERE id = " + Id;
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in afolu_area_entry
      sqlExpression = "DELETE FROM afolu_area_entry WHERE ";
      // Removes transitions in which this wetland is either the initial or the final type. On each
      // side, both the land type id and the custom id must match.
      sqlExpression = sqlExpression + "country_code = '" + countryCode + "' AND (";
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND land_type_custom_id_initial = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "(land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND land_type_custom_id_final = " + Id.ToString() + ")";
      sqlExpression = sqlExpression + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in afolu_annual_area
      sqlExpression = "DELETE FROM afolu_annual_area WHERE ";
      sqlExpression = sqlExpression + "country_code = '" + countryCode + "' AND (";
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND land_type_custom_id_initial = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "(land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND land_type_custom_id_final = " + Id.ToString() + ")";
      sqlExpression = sqlExpression + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B4_1
      sqlExpression = "DELETE FROM worksheet_3B4_1 WHERE country_code = '" + countryCode + "' AND (";
      // For worksheet_3B4_1, worksheet_3B4_2, worksheet_3B4_3, worksheet_3B4_5 and
      // worksheet_3B4_6, the initial side matches on land type id plus clt_id_init. The final side
      // matches on clt_id_final alone.
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND clt_id_init = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "clt_id_final = " + Id.ToString() + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B4_2
      sqlExpression = "DELETE FROM worksheet_3B4_2 WHERE country_code = '" + countryCode + "' AND (";
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND clt_id_init = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "clt_id_final = " + Id.ToString() + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B4_3
      sqlExpression = "DELETE FROM worksheet_3B4_3 WHERE country_code = '" + countryCode + "' AND (";
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND clt_id_init = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "clt_id_final = " + Id.ToString() + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B4_4
      sqlExpression = "DELETE FROM worksheet_3B4_4 WHERE country_code = '" + countryCode + "' AND (";
      // worksheet_3B4_4 matches on clt_id_init or clt_id_final without any land type id.
      sqlExpression = sqlExpression + "clt_id_init = " + Id.ToString() + " OR ";
      sqlExpression = sqlExpression + "clt_id_final = " + Id.ToString() + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B4_5
      sqlExpression = "DELETE FROM worksheet_3B4_5 WHERE country_code = '" + countryCode + "' AND (";
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND clt_id_init = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "clt_id_final = " + Id.ToString() + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B4_6
      sqlExpression = "DELETE FROM worksheet_3B4_6 WHERE country_code = '" + countryCode + "' AND (";
      sqlExpression = sqlExpression + "(land_type_id_initial = " + LandTypeCommonData.LandType.Id.ToString() +
                      " AND clt_id_init = " + Id.ToString() + ") OR ";
      sqlExpression = sqlExpression + "clt_id_final = " + Id.ToString() + ")";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_1
      sqlExpression = "DELETE FROM worksheet_3B1_1 WHERE country_code = '" + countryCode + "' AND ";
      // The 3B1 worksheets are filtered by this fixed ipcc_code value and by clt_id_init only;
      // clt_id_final is not checked.
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_2
      sqlExpression = "DELETE FROM worksheet_3B1_2 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_3     
      sqlExpression = "DELETE FROM worksheet_3B1_3 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_4
      sqlExpression = "DELETE FROM worksheet_3B1_4 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_5
      sqlExpression = "DELETE FROM worksheet_3B1_5 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_6
      sqlExpression = "DELETE FROM worksheet_3B1_6 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B1_7
      sqlExpression = "DELETE FROM worksheet_3B1_7 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.1.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B2_4_GL      
      sqlExpression = "DELETE FROM worksheet_3B2_4_GL WHERE country_code = '" + countryCode + "' AND ";
      // The 3B2, 3B3, 3B5 and 3B6 worksheet groups use the same pattern as the 3B1 tables: one
      // fixed ipcc_code value per group, plus clt_id_init.
      sqlExpression = sqlExpression + "ipcc_code = '3.B.2.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B2_5      
      sqlExpression = "DELETE FROM worksheet_3B2_5 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.2.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B2_6      
      sqlExpression = "DELETE FROM worksheet_3B2_6 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.2.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B2_3
      sqlExpression = "DELETE FROM worksheet_3B2_3 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.2.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B3_3
      sqlExpression = "DELETE FROM worksheet_3B3_3 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.3.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B3_4
      sqlExpression = "DELETE FROM worksheet_3B3_4 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.3.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B3_5      
      sqlExpression = "DELETE FROM worksheet_3B3_5 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.3.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B3_2      
      sqlExpression = "DELETE FROM worksheet_3B3_2 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.3.b.iii' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B5_2_GL      
      sqlExpression = "DELETE FROM worksheet_3B5_2_GL WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.5.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B5_3      
      sqlExpression = "DELETE FROM worksheet_3B5_3 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.5.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B5_4      
      sqlExpression = "DELETE FROM worksheet_3B5_4 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.5.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B5_1      
      sqlExpression = "DELETE FROM worksheet_3B5_1 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.5.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B6_1_GL      
      sqlExpression = "DELETE FROM worksheet_3B6_1_GL WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.6.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B6_2     
      sqlExpression = "DELETE FROM worksheet_3B6_2 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.6.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3B6_3      
      sqlExpression = "DELETE FROM worksheet_3B6_3 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "ipcc_code = '3.B.6.b.iv' AND clt_id_init = " + Id.ToString();
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3C1      
      sqlExpression = "DELETE FROM worksheet_3C1 WHERE country_code = '" + countryCode + "' AND ";
      // The 3C tables match on a land type id together with a custom id column. worksheet_3C1,
      // 3C4_2, 3C5 and 3C7 use land_type_id_final with land_type_custom_id. worksheet_3C2 and 3C3
      // use land_type_id with custom_land_type_id.
      sqlExpression = sqlExpression + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
      sqlExpression = sqlExpression + "land_type_custom_id  = " + Id.ToString() + "";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3C2      
      sqlExpression = "DELETE FROM worksheet_3C2 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "land_type_id = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
      sqlExpression = sqlExpression + "custom_land_type_id  = " + Id.ToString() + "";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3C3      
      sqlExpression = "DELETE FROM worksheet_3C3 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "land_type_id = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
      sqlExpression = sqlExpression + "custom_land_type_id  = " + Id.ToString() + "";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3C4_2      
      sqlExpression = "DELETE FROM worksheet_3C4_2 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
      sqlExpression = sqlExpression + "land_type_custom_id  = " + Id.ToString() + "";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3C5      
      sqlExpression = "DELETE FROM worksheet_3C5 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
      sqlExpression = sqlExpression + "land_type_custom_id  = " + Id.ToString() + "";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

      // Delete related entries in worksheet_3C7      
      sqlExpression = "DELETE FROM worksheet_3C7 WHERE country_code = '" + countryCode + "' AND ";
      sqlExpression = sqlExpression + "land_type_id_final = " + LandTypeCommonData.LandType.Id.ToString() + " AND ";
      sqlExpression = sqlExpression + "land_type_custom_id  = " + Id.ToString() + "";
      DbCmd.CommandText = sqlExpression;
      CmdExecutor.executeNonQuery(DbCmd);

    }

    /// <summary>
    /// Counts rows with the same country and name, excluding this row by id, and returns true when
    /// at least one exists. For an object never saved, Id is -1, so every matching row counts. The
    /// scalar is cast straight to int, so COUNT(*) must come back as a boxed Int32.
    /// </summary>
    public Boolean NameExists()
    {
      DbCommand DbCmd = CmdFactory.getDbCommand();
      string sqlExpression = string.Empty;

      // First check if the new name already exists
      sqlExpression = "SELECT COUNT(*) FROM custom_wetland_type WHERE ";
      sqlExpression = sqlExpression + "country_code = '" + escapeSqlString(LandTypeCommonData.Country.Code) + "' AND ";
      sqlExpression = sqlExpression + "custom_name = '" + escapeSqlString(LandTypeCommonData.CustomName) + "' AND ";
      sqlExpression = sqlExpression + "id <> " + Id.ToString();

      DbCmd.CommandText = sqlExpression;
      return (((int)CmdExecutor.executeScalar(DbCmd)) > 0);
    }

    #endregion

    #region Public Values

    /// <summary>
    /// Stored and exported as the letter code from customWetlandType2dbValue. Unless set, it is
    /// Peatland, the enum's zero value.
    /// </summary>
    public WetlandType CustomWetlandType { get; set; }

    public double DefaultEFValuePoorNutrient { get; set; }

    public double DefaultEFValueRichNutrient { get; set; }

    public double DefaultEFValueN2O { get; set; }

    /// <summary>
    /// Saved to default_biomass_stock and exported as biomassStock, while DefaultBiomassStockBefore
    /// uses biomass_stock_before.
    /// </summary>
    public double DefaultBiomassStockAfter { get; set; }

    public double DefaultBiomassStockBefore { get; set; }

    public double DefaultCarbonFractionDryMatter { get; set; }

    public double DefaultCarbonFractionAirDryPeatWeight { get; set; }

    public double DefaultCarbonFractionAirDryPeatVolume { get; set; }

    /// <summary>
    /// ReferenceCarbonStock and the three RelativeStockChangeFactor properties are not saved,
    /// exported, imported, copied or compared in this class. Only the public constructor gives the
    /// factors a value, which is 1.0.
    /// </summary>
    public double ReferenceCarbonStock { get; set; }

    public double RelativeStockChangeFactorInput { get; set; }

    public double RelativeStockChangeFactorLandUse { get; set; }

    public double RelativeStockChangeFactorTillage { get; set; }

    #endregion

    #region IReproduceable Members

    /// <summary>
    /// Returns a field copy whose OriginalValue is null. Use CreateCopy when the result must
    /// support IsDirty, Reset or CreateSnapshot.
    /// </summary>
    public ICustomLandType Reproduce()
    {
      return new CustomLandTypeWetland(this);
    }

    #endregion

    #region IContentComparator<CustomLandType> Members

    /// <summary>
    /// Overwrites this object's persisted fields from source through copy, including Id and a new
    /// LandTypeCommonData; OriginalValue is left as it is. A source that is not a
    /// CustomLandTypeWetland throws ArgumentOutOfRangeException, and so does null, because the is
    /// test is false for null.
    /// </summary>
    public void RestoreValues(ICustomLandType source)
    {
      if (!(source is CustomLandTypeWetland))
      {
        throw new ArgumentOutOfRangeException(
            "Unable to restore values from another type");
      }

      CustomLandTypeWetland item = (CustomLandTypeWetland)source;

      copy(item, this);
    }

    /// <summary>
    /// Compares content only, so Id is ignored: a saved wetland and one never saved with the same
    /// values are equal. Doubles are compared with ==, so a NaN field never matches. A null
    /// argument, or one of another type, returns false.
    /// </summary>
    public bool EqualContent(ICustomLandType item2Compare)
    {
      if (!(item2Compare is CustomLandTypeWetland))
      {
        return false;
      }

      CustomLandTypeWetland objCustomWetland = (CustomLandTypeWetland)item2Compare;

      return (
        LandTypeCommonData.EqualContent(objCustomWetland.LandTypeCommonData)
        && this.CustomWetlandType == objCustomWetland.CustomWetlandType
        && this.DefaultEFValuePoorNutrient == objCustomWetland.DefaultEFValuePoorNutrient
        && this.DefaultEFValueRichNutrient == objCustomWetland.DefaultEFValueRichNutrient
        && this.DefaultEFValueN2O == objCustomWetland.DefaultEFValueN2O
        && this.DefaultBiomassStockAfter == objCustomWetland.DefaultBiomassStockAfter
        && this.DefaultCarbonFractionDryMatter == objCustomWetland.DefaultCarbonFractionDryMatter
        && this.DefaultCarbonFractionAirDryPeatWeight == objCustomWetland.DefaultCarbonFractionAirDryPeatWeight
        && this.DefaultCarbonFractionAirDryPeatVolume == objCustomWetland.DefaultCarbonFractionAirDryPeatVolume
        && this.DefaultBiomassStockBefore == objCustomWetland.DefaultBiomassStockBefore

      );
    }

    #endregion

    #region IVersionControl<ICustomLandType> Members

    /// <summary>
    /// Holds the snapshot used for change tracking. It is set by the public constructor and by
    /// CreateCopy, and it is null after Reproduce.
    /// </summary>
    public StateCrate<ICustomLandType> OriginalValue { get; private set; }

    /// <summary>
    /// Delegates to the StateCrate, passing this object to compare against its stored state.
    /// </summary>
    public bool IsDirty { get { return OriginalValue.IsDirty(this); } }

    /// <summary>
    /// Hands this object to the StateCrate to be restored from its stored original state.
    /// </summary>
    public void Reset()
    {
      OriginalValue.RestoreFromOriginal(this);
    }

    /// <summary>
    /// Asks the StateCrate to record this object's current state.
    /// </summary>
    public void CreateSnapshot()
    {
      OriginalValue.CreateSnapshot(this);
    }


    #endregion

    /// <summary>
    /// Makes sure the selected country has at least one wetland row. It does nothing when no
    /// country is set, when the code is "000", or when a row for that country already exists.
    /// Otherwise it inserts one row named Unmanaged, with managed 0 and wetland_type 'U', the code
    /// for WetlandType.Unset. Columns not listed in the INSERT get whatever the table supplies when
    /// a column is omitted.
    /// </summary>
    public static void InitializeDefaultData()
    {
      if (SharedItems.Instance.Country == null || SharedItems.Instance.Country.Code == "000")
      {
        return;
      }

      ICommandFactory CommandFactory = DatabaseManager.Instance.CommandFactory;
      CommandExecutor CommandExecutor = DatabaseManager.Instance.CommandExecutor;

      DbCommand DbCmd = CommandFactory.getDbCommand();
      string sqlExpression = string.Empty;

      // Check if default data already exits
      sqlExpression = "SELECT count(*) FROM custom_wetland_type WHERE ";
      sqlExpression = sqlExpression + "country_code = '" + escapeSqlString(SharedItems.Instance.Country.Code) + "'";
      DbCmd.CommandText = sqlExpression;

      // The count is cast straight to int, the same way as in NameExists.
      if ((int)CommandExecutor.executeScalar(DbCmd) > 0)
      {
        return;
      }

      // Insert a default entry

      sqlExpression = "INSERT INTO custom_wetland_type (country_code, custom_name, managed, wetland_type) VALUES (";
      sqlExpression = sqlExpression + "'" + escapeSqlString(SharedItems.Instance.Country.Code) + "', 'Unmanaged', 0, 'U')";
      DbCmd.CommandText = sqlExpression;

      DbCmd.ExecuteNonQuery();
    }

    /// <summary>
    /// Returns only the custom name; the country is not part of the text.
    /// </summary>
    public override string ToString()
    {
      return LandTypeCommonData.CustomName;
    }

    /// <summary>
    /// Persisted as P, F, O and U by customWetlandType2dbValue. Reordering the members changes
    /// which one a new object starts with, but not the stored letters.
    /// </summary>
    public enum WetlandType
    {
      Peatland,
      FloodedLand,
      OtherLand,
      Unset
    }
  }
}
