/*
 * Keeps one user-defined grassland land type in memory and moves it between this object, a
 * custom_grassland_type database row and an XML element. Save writes the row with an INSERT when
 * Id is -1 and an UPDATE otherwise, then reads back the new identity. Delete removes the row and
 * related area and worksheet rows. XmlExport writes the values as children of a cltGrassland
 * element, and the static XmlImport reads such elements back, matching existing rows by country
 * code and custom name and recording old and new id pairs. The private copy routine backs cloning
 * and value restore, and the StateCrate in OriginalValue serves the dirty check, reset and
 * snapshot members.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
   /// <summary>
   /// Represents user defined custom land type for grassland.
   /// </summary>
   public class CustomLandTypeGrassland : ICustomLandType, IReproduceable<ICustomLandType>, IContentComparator<ICustomLandType>, IVersionControl<ICustomLandType>
   {
      

      #region Constructors
      /// <summary>
      /// Creartes a new instance of type <see cref="CustomLandTypeGrassland"/>.
      /// </summary>
      /// <param name="id">The internal ID of the custom grassland type.</param>
      /// <param name="landTypeCommonData">The common properties of the custom grassland type.</param>
      public CustomLandTypeGrassland(int id, LandTypeCommonData landTypeCommonData)
      {
         // Both helpers come from the shared DatabaseManager instance and are kept on the object,
         // so Save, Delete and NameExists use the factory and executor that existed when this
         // object was built; copies take the same pair through copy.
         CmdFactory = DatabaseManager.Instance.CommandFactory;
         CmdExecutor = DatabaseManager.Instance.CommandExecutor;

         Id = id;
         LandTypeCommonData = landTypeCommonData;
         
         // Starting values for a new type: the three relative stock change factors are 1.0, and
         // the carbon fractions are 0.47 for herbaceous and 0.5 for woody biomass. The other
         // numbers keep the C# default of 0, VegetationTypeId included.
         RelativeStockChangeFactorInput = 1.0;
			RelativeStockChangeFactorLandUse = 1.0;
			RelativeStockChangeFactorTillage = 1.0;
			CarbonFractionHerb = 0.47;
			CarbonFractionWoody = 0.5;

			// The state crate is made last, after every property has its starting value, so it is
			// handed the object in its finished initial state; IsDirty, Reset and CreateSnapshot
			// all dereference it.
			OriginalValue = new StateCrate<ICustomLandType>( this );
      }

      /// <summary>
      /// Used by CreateCopy and Reproduce. It leaves OriginalValue null; CreateCopy then sets one
      /// through its object initializer, while Reproduce returns the copy without one, so IsDirty,
      /// Reset and CreateSnapshot need OriginalValue set before they are called.
      /// </summary>
      private CustomLandTypeGrassland(CustomLandTypeGrassland original)
      {
         copy(original, this);
         
         OriginalValue = null;
      }
      #endregion

      #region Methods

		/// <summary>
		/// Copies every persisted value from original into copy, and is shared by the copy
		/// constructor and RestoreValues. The command helpers and Id are copied as they are, so a
		/// copy saves to the same row; LandTypeCommonData is rebuilt from the original's, so the
		/// two objects do not hold the same instance.
		/// </summary>
		private void copy( CustomLandTypeGrassland original, CustomLandTypeGrassland copy )
		{
			copy.CmdExecutor = original.CmdExecutor;
			copy.CmdFactory = original.CmdFactory;
			copy.Id = original.Id;
			copy.LandTypeCommonData = new LandTypeCommonData( original.LandTypeCommonData );

			// Order matters here: LandTypeCommonData is set first because the VegetationType
			// setter does nothing unless common data exists and is managed. When that setter runs
			// it rewrites VegetationTypeId from the object, or -1 for null, so the id copied on
			// this line only survives for unmanaged types.
			copy.VegetationTypeId = original.VegetationTypeId;
			copy.VegetationType = original.VegetationType;

			copy.ImprovedGrassland = original.ImprovedGrassland;
			copy.ExpansionFactor = original.ExpansionFactor;

			copy.AnnualEmissionFactor = original.AnnualEmissionFactor;
			copy.RelativeStockChangeFactorLandUse = original.RelativeStockChangeFactorLandUse;
			copy.RelativeStockChangeFactorTillage = original.RelativeStockChangeFactorTillage;
			copy.RelativeStockChangeFactorInput = original.RelativeStockChangeFactorInput;
			copy.ReferenceCarbonStock = original.ReferenceCarbonStock;

			copy.BiomassStockWoody = original.BiomassStockWoody;
			copy.CarbonFractionHerb = original.CarbonFractionHerb;
			copy.CarbonFractionWoody = original.CarbonFractionWoody;
			copy.BiomassStockHerb = original.BiomassStockHerb;
			copy.BiomassStockHerbAfter = original.BiomassStockHerbAfter;
			copy.BiomassStockWoodyAfter = original.BiomassStockWoodyAfter;
		}      

      /// <summary>
      /// Row id in custom_grassland_type; -1 means there is no row yet, and Save replaces it with
      /// the identity it reads back.
      /// </summary>
      public int Id { get; set; }

      public LandTypeCommonData LandTypeCommonData { get; set; }

      /// <summary>
      /// True for any soil type id other than 7 and false when there is no common data. Save uses
      /// it so that improved_grassland is stored as FALSE for soil type 7, whatever
      /// ImprovedGrassland holds.
      /// </summary>
      private bool isMineralSoil
      {
         get
         {
            if (LandTypeCommonData == null)
               return false;
            return LandTypeCommonData.SoilTypeId != 7;
         }
      }

		public ICustomLandType CreateCopy()
      {
         // The initializer runs after the copy constructor has set OriginalValue to null, and this
         // here is the source object, so the copy's crate is built from the object it was copied
         // from rather than from itself.
         return new CustomLandTypeGrassland(this) { OriginalValue = new StateCrate<ICustomLandType>( this ) };
      }

      /// <summary>
      /// Saves the custom grassland type into the database.
      /// </summary>
      public void Save()
      {
         DbCommand command = CmdFactory.getDbCommand();
         string query = String.Empty;
         // Id -1 takes the INSERT path, and the identity read afterwards replaces the -1. Any
         // other Id is treated as an existing row and updated by id; an Id with no matching row
         // makes the UPDATE change nothing.
         if (Id == -1) //Add new type
         {
            query = "INSERT INTO custom_grassland_type ";
            query += "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
            query += "improved_grassland, vegetation_type_id, expansion_factor, annual_ef, ";
            query += "rschf_land_use, rschf_tillage, rschf_input, reference_carbon_stock, biomass_stock_woody, ";
            query += "carbon_fraction_herb, carbon_fraction_woody, biomass_stock_herb, biomass_stock_herb_after, biomass_stock_woody_after) ";

            query += "VALUES (";
            // Text values are quoted and have single quotes doubled; a custom name such as
            // Farmer's field is sent as 'Farmer''s field'.
            query += "'" + EscapeSqlString(LandTypeCommonData.Country.Code) + "', '" + EscapeSqlString(LandTypeCommonData.CustomName) + "', ";
            // Booleans are concatenated through ToString, so Managed is written as True or False
            // and the database has to accept those words as boolean literals.
            query += LandTypeCommonData.Managed + ", ";
            // The INSERT reads the ids from the ClimateRegion and SoilType objects, while the
            // UPDATE uses ClimateRegionId and SoilTypeId, so both objects must be set on this
            // path.
            query += LandTypeCommonData.ClimateRegion.Id + ", " + LandTypeCommonData.SoilType.Id + ", ";
            // Improved grassland is only kept for mineral soils; for soil type 7 the literal FALSE
            // is written.
            query += (isMineralSoil ? ImprovedGrassland.ToString() : "FALSE") + ", ";
            // FormatNumberToQueryValue turns each number into its query text; the values follow
            // the same order as the column list above, which includes reference_carbon_stock as
            // the UPDATE does.
            query += Utilities.FormatNumberToQueryValue( VegetationTypeId ) + ", ";
            query += Utilities.FormatNumberToQueryValue( ExpansionFactor ) + ", ";
            query += Utilities.FormatNumberToQueryValue( AnnualEmissionFactor ) + ", ";
            query += Utilities.FormatNumberToQueryValue( RelativeStockChangeFactorLandUse ) + ", ";
            query += Utilities.FormatNumberToQueryValue( RelativeStockChangeFactorTillage ) + ", ";
            query += Utilities.FormatNumberToQueryValue( RelativeStockChangeFactorInput ) + ", ";
				query += Utilities.FormatNumberToQueryValue( ReferenceCarbonStock ) + ", ";
            query += Utilities.FormatNumberToQueryValue( BiomassStockWoody ) + ", ";
            query += Utilities.FormatNumberToQueryValue( CarbonFractionHerb ) + ", ";
            query += Utilities.FormatNumberToQueryValue( CarbonFractionWoody ) + ", ";            
            query += Utilities.FormatNumberToQueryValue( BiomassStockHerb ) + ", ";
            query += Utilities.FormatNumberToQueryValue( BiomassStockHerbAfter ) + ", ";
            query += Utilities.FormatNumberToQueryValue( BiomassStockWoodyAfter ) + ")";
         }
         else
         {
            query = "UPDATE custom_grassland_type SET ";
            query += "country_code = '" + EscapeSqlString(LandTypeCommonData.Country.Code) + "', ";
            query += "custom_name = '" + EscapeSqlString(LandTypeCommonData.CustomName) + "', ";
            query += "managed = " + LandTypeCommonData.Managed + ", ";
            query += "climate_region_id = " + LandTypeCommonData.ClimateRegionId + ", ";
            query += "soil_type_id = " + LandTypeCommonData.SoilTypeId + ", ";
            query += "improved_grassland = " + (isMineralSoil ? ImprovedGrassland.ToString() : "FALSE") + ", ";
            query += "vegetation_type_id = " + Utilities.FormatNumberToQueryValue( VegetationTypeId ) + ", ";
            query += "expansion_factor = " + Utilities.FormatNumberToQueryValue( ExpansionFactor ) + ", ";
            query += "annual_ef = " + Utilities.FormatNumberToQueryValue( AnnualEmissionFactor ) + ", ";
            query += "rschf_land_use = " + Utilities.FormatNumberToQueryValue( RelativeStockChangeFactorLandUse ) + ", ";
            query += "rschf_tillage = " + Utilities.FormatNumberToQueryValue( RelativeStockChangeFactorTillage ) + ", ";
            query += "rschf_input = " + Utilities.FormatNumberToQueryValue( RelativeStockChangeFactorInput ) + ", ";
            query += "reference_carbon_stock = " + Utilities.FormatNumberToQueryValue( ReferenceCarbonStock ) + ", ";
            query += "biomass_stock_woody = " + Utilities.FormatNumberToQueryValue( BiomassStockWoody ) + ", ";
            query += "carbon_fraction_herb = " + Utilities.FormatNumberToQueryValue( CarbonFractionHerb ) + ", ";
            query += "carbon_fraction_woody = " + Utilities.FormatNumberToQueryValue( CarbonFractionWoody ) + ", ";
            query += "biomass_stock_herb = " + Utilities.FormatNumberToQueryValue( BiomassStockHerb ) + ", ";
            query += "biomass_stock_herb_after = " + Utilities.FormatNumberToQueryValue( BiomassStockHerbAfter ) + ", ";            
            query += "biomass_stock_woody_after = " + Utilities.FormatNumberToQueryValue( BiomassStockWoodyAfter ) + " ";
            // The row is chosen by Id alone; country code and name are rewritten from the common
            // data like every other column, so they can change on an existing row.
            query += "WHERE id = " + Id;
         }


         command.CommandText = query;
         // The write runs first, and the same DbCommand is then reused with new text for the
         // follow-up query.
         CmdExecutor.executeNonQuery(command);         


         // Only the update path calls DeleteInvalidTransitions, so a newly inserted type skips it.
         // Both paths then pass ReferenceCarbonStock to the common data for its climate and soil
         // combination.
         if (Id == -1)
         {
            // Asks the database for the last identity it generated, which after the INSERT above
            // is the new row's id. If the result is null or DBNull, Id stays -1 and a later Save
            // inserts again.
            query = "SELECT @@Identity";
            command.CommandText = query;
            object id = CmdExecutor.executeScalar(command);
            if ((id != DBNull.Value) && (id != null))
               Id = Convert.ToInt32(id);
         }         
         else
            this.LandTypeCommonData.DeleteInvalidTransitions( this );
         
         // FINALLY SAVE REFERENCE SOC
         this.LandTypeCommonData.SaveSocRefForClimateSoilCombination( this.ReferenceCarbonStock );         
      }

      /// <summary>
      /// Exports the custom grassland type to the XML.
      /// </summary>
      /// <param name="xmlRootElement">The root element where to save the custom grassland type.</param>
      public void XmlExport(XmlElement xmlRootElement)
      {
         // Each value goes into its own child element of one cltGrassland element, created in the
         // root's owner document. The element names are the ones XmlImport switches on.
         XmlElement outer = xmlRootElement.OwnerDocument.CreateElement("cltGrassland");
         XmlElement current = null;

         // The exported id is this database's row id; XmlImport does not use it to find a row,
         // only records it against the id the row gets on import.
         current = xmlRootElement.OwnerDocument.CreateElement("id");
         current.InnerText = Id.ToString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("countryCode");
         current.InnerText = LandTypeCommonData.Country.Code;
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("customName");
         current.InnerText = LandTypeCommonData.CustomName;
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("managed");
         // Booleans are lowered to true or false, which bool.TryParse in ToSqlLiteral accepts on
         // import.
         current.InnerText = LandTypeCommonData.Managed.ToString().ToLower();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
         current.InnerText = LandTypeCommonData.ClimateRegionId.ToString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
         current.InnerText = LandTypeCommonData.SoilTypeId.ToString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("improvedGrassland");
         // Written as stored, not masked by isMineralSoil as Save does.
         current.InnerText = ImprovedGrassland.ToString().ToLower();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("vegetationTypeId");
         current.InnerText = VegetationTypeId.ToString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("expansionFactor");
         // Doubles are written with ToCultureInvariantString, and ToSqlLiteral parses them with
         // the invariant culture on import. ReferenceCarbonStock and FactorTypeId are not among
         // the exported values.
         current.InnerText = ExpansionFactor.ToCultureInvariantString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("mfLandUse");
         current.InnerText = RelativeStockChangeFactorLandUse.ToCultureInvariantString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("mfTillage");
         current.InnerText = RelativeStockChangeFactorTillage.ToCultureInvariantString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("mfInput");
         current.InnerText = RelativeStockChangeFactorInput.ToCultureInvariantString();
         outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("annualEf");
         current.InnerText = AnnualEmissionFactor.ToCultureInvariantString();
         outer.AppendChild(current);

			current = xmlRootElement.OwnerDocument.CreateElement("biomassStockWoody");
			current.InnerText = BiomassStockWoody.ToCultureInvariantString();
			outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("biomassStockHerb");
         current.InnerText = BiomassStockHerb.ToCultureInvariantString();
         outer.AppendChild(current);

			current = xmlRootElement.OwnerDocument.CreateElement("biomassStockWoodyAfter");
			current.InnerText = BiomassStockWoodyAfter.ToCultureInvariantString();
			outer.AppendChild(current);

         current = xmlRootElement.OwnerDocument.CreateElement("biomassStockHerbAfter");
         current.InnerText = BiomassStockHerbAfter.ToCultureInvariantString();
         outer.AppendChild(current);
			
			current = xmlRootElement.OwnerDocument.CreateElement("carbonFractionWoody");
			current.InnerText = CarbonFractionWoody.ToCultureInvariantString();
			outer.AppendChild(current);

			current = xmlRootElement.OwnerDocument.CreateElement("carbonFractionHerb");
			current.InnerText = CarbonFractionHerb.ToCultureInvariantString();
			outer.AppendChild(current);
			

         // The element joins the root only here, so if a property access throws partway, for
         // example on null common data, nothing is appended.
         xmlRootElement.AppendChild(outer);
      }

      /// <summary>
      /// Imports the custom grassland type from the XML.
      /// </summary>
      /// <param name="xmlReader">The XML reader to be used to import data.</param>
      public static void XmlImport(XmlReader xmlReader)
      {
         // Static, so it works from the XML alone and takes its helpers straight from
         // DatabaseManager instead of from an instance.
         ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
         CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;

         DbCommand command = cmdFactory.getDbCommand();
         // All field values are kept as ready-made SQL fragments. They are declared outside the
         // loop, so when one cltGrassland element lacks a child, the value read for the previous
         // element is used again.
         string originalId = "";

         string countryCode = "";
         string customName = "";
         string managed = "";
         string climateRegionId = "";
         string soilTypeId = "";
         string improvedGrassland = "";
         string vegetationTypeId = "";
         string expansionFactor = "";
         string mfLandUse = "";
         string mfTillage = "";
         string mfInput = "";
         string annualEf = "";
         string biomassStockWoody = "";
			string biomassStockHerb = "";
			string biomassStockWoodyAfter = "";
			string biomassStockHerbAfter = "";
			string carbonFractionWoody = "";
			string carbonFractionHerb = "";

			string query = string.Empty;
         // Scans the whole reader. Each cltGrassland element is read through a subtree reader, so
         // the inner loop stops at that element's end and the outer loop carries on after it.
         while (xmlReader.Read())
         {
            if ((xmlReader.NodeType == XmlNodeType.Element) && (xmlReader.LocalName == "cltGrassland"))
            {
               XmlReader reader = xmlReader.ReadSubtree();
               while (reader.Read())
               {
                  if (reader.NodeType == XmlNodeType.Element)
                  {
                     switch (reader.LocalName)
                     {
                        case "id":
                           // Kept as raw text and only converted to int when the id pair is
                           // recorded, so a non-numeric id makes Convert.ToInt32 throw after the
                           // row has already been written.
                           originalId = reader.ReadString();
                           break;
                        case "countryCode":
                           // Text fields are escaped and wrapped in quotes here, so the queries
                           // below insert them unchanged.
                           countryCode = "'" + EscapeSqlString(reader.ReadString()) + "'";
                           break;
                        case "customName":
                           customName = "'" + EscapeSqlString(reader.ReadString()) + "'";
                           break;
                        case "managed":
                           // The other fields pass through ToSqlLiteral: a number such as 0.47 or
                           // a word such as true stays as written, while text such as 1,5 or an
                           // empty element becomes NULL.
                           managed = ToSqlLiteral(reader.ReadString());
                           break;
                        case "climateRegionId":
                           climateRegionId = ToSqlLiteral(reader.ReadString());
                           break;
                        case "soilTypeId":
                           soilTypeId = ToSqlLiteral(reader.ReadString());
                           break;
                        case "improvedGrassland":
                           improvedGrassland = ToSqlLiteral(reader.ReadString());
                           break;
                        case "vegetationTypeId":
                           vegetationTypeId = ToSqlLiteral(reader.ReadString());
                           break;
                        case "expansionFactor":
                           expansionFactor = ToSqlLiteral(reader.ReadString());
                           break;
                        case "mfLandUse":
                           mfLandUse = ToSqlLiteral(reader.ReadString());
                           break;
                        case "mfTillage":
                           mfTillage = ToSqlLiteral(reader.ReadString());
                           break;
                        case "mfInput":
                           mfInput = ToSqlLiteral(reader.ReadString());
                           break;
                        case "annualEf":
                           annualEf = ToSqlLiteral(reader.ReadString());
                           break;
                        case "biomassStockWoody":
                           biomassStockWoody = ToSqlLiteral(reader.ReadString());
                           break;
								case "biomassStockHerb":
                           biomassStockHerb = ToSqlLiteral(reader.ReadString());
                           break;
								case "biomassStockWoodyAfter":
                           biomassStockWoodyAfter = ToSqlLiteral(reader.ReadString());
                           break;
								case "biomassStockHerbAfter":
                           biomassStockHerbAfter = ToSqlLiteral(reader.ReadString());
                           break;
								case "carbonFractionWoody":
                           carbonFractionWoody = ToSqlLiteral(reader.ReadString());
                           break;
								case "carbonFractionHerb":
                           carbonFractionHerb = ToSqlLiteral(reader.ReadString());
                           break;
                     }
                  }
               }

               // An existing row is found by country code and custom name, the same pair
               // NameExists checks, so importing a type whose name already exists overwrites that
               // row instead of adding a second one.
               query = "SELECT id FROM custom_grassland_type WHERE ";
               query += "country_code = " + countryCode + " AND ";
               query += "custom_name = " + customName;
               command.CommandText = query;
               object result = cmdExecutor.executeScalar(command);
               if ((result != null) && (result != DBNull.Value))
               {
                  // The UPDATE leaves country_code and custom_name alone, since they are what
                  // matched the row, and does not set reference_carbon_stock.
                  int id = Convert.ToInt32(result);
                  query = "UPDATE custom_grassland_type SET ";
                  query += "managed = " + managed + ", ";
                  query += "climate_region_id = " + climateRegionId + ", ";
                  query += "soil_type_id = " + soilTypeId + ", ";
                  query += "improved_grassland = " + improvedGrassland + ", ";
                  query += "vegetation_type_id = " + vegetationTypeId + ", ";
                  query += "expansion_factor = " + expansionFactor + ", ";
                  query += "annual_ef = " + annualEf + ", ";
                  query += "rschf_land_use = " + mfLandUse + ", ";
                  query += "rschf_tillage = " + mfTillage + ", ";
                  query += "rschf_input = " + mfInput + ", ";
                  query += "biomass_stock_woody = " + biomassStockWoody + ", ";
                  query += "carbon_fraction_herb = " + carbonFractionHerb + ", ";
                  query += "carbon_fraction_woody = " + carbonFractionWoody + ", ";
                  query += "biomass_stock_herb = " + biomassStockHerb + ", ";
                  query += "biomass_stock_herb_after = " + biomassStockHerbAfter + ", ";
                  query += "biomass_stock_woody_after = " + biomassStockWoodyAfter + " ";
                  query += "WHERE id = " + id.ToString();
                  command.CommandText = query;
                  cmdExecutor.executeNonQuery(command);

                  // Records the id read from the XML against the matched row's id in the map at
                  // index 3 of LandTypeImportIds; the insert path stores the new identity the same
                  // way.
                  LandType.LandTypeImportIds[3].Add(Convert.ToInt32(originalId), id);
               }
               else
               {
                  // This column list has no reference_carbon_stock, so that column gets the
                  // table's default on import.
                  query = "INSERT INTO custom_grassland_type ";
                  query += "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
                  query += "improved_grassland, vegetation_type_id, expansion_factor, annual_ef, ";
                  query += "rschf_land_use, rschf_tillage, rschf_input, biomass_stock_woody, ";
                  query += "carbon_fraction_herb, carbon_fraction_woody, biomass_stock_herb, biomass_stock_herb_after, biomass_stock_woody_after) ";
                  query += "VALUES (";
                  query += countryCode + ", " + customName + ", " + managed  + ", " + climateRegionId + ", " + soilTypeId + ", ";
                  query += improvedGrassland + ", " + vegetationTypeId + ", " + expansionFactor + ", " + annualEf + ", ";
                  query += mfLandUse + ", " + mfTillage + ", " + mfInput + ", " + biomassStockWoody + ", ";
                  query += carbonFractionHerb + ", " + carbonFractionWoody + ", " + biomassStockHerb + ", " + biomassStockHerbAfter + ", " + biomassStockWoodyAfter + ")";
                  
                  command.CommandText = query;
                  cmdExecutor.executeNonQuery(command);

                  // Reads the identity generated by the INSERT above and stores it with the
                  // original id in the same map as the update path.
                  query = "SELECT @@IDENTITY FROM custom_grassland_type";
                  command.CommandText = query;
                  LandType.LandTypeImportIds[3].Add(Convert.ToInt32(originalId), Convert.ToInt32(cmdExecutor.executeScalar(command)));
               }
            }
         }
      }

      /// <summary>
      /// Deletes the selected grassland type from the database.
      /// </summary>
      public void Delete(string countryCode)
      {
         // Removes the type's row and then rows that refer to it in area and worksheet tables, one
         // statement at a time on the same command. countryCode is escaped once and reused; it
         // filters the dependent tables but not the first DELETE, which goes by Id alone.
         DbCommand command = CmdFactory.getDbCommand();
         string query = string.Empty;             
         countryCode = EscapeSqlString(countryCode);
         query = "DELETE FROM custom_grassland_type WHERE id = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
								
         // Area rows refer to a custom type by the pair of standard land type id and custom id, on
         // either the initial or the final side, so both sides are matched.
         query = "DELETE FROM afolu_area_entry WHERE ";
         query += "country_code = '" + countryCode + "' AND (";
         query += "(land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + Id + ") OR ";
         query += "(land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + Id + "))";
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         query = "DELETE FROM afolu_annual_area WHERE ";
         query += "country_code = '" + countryCode + "' AND (";
         query += "(land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + Id + ") OR ";
         query += "(land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + Id + "))";
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         //delete from worksheets in 3.B.3
         query = "DELETE FROM worksheet_3B3_1 WHERE ";
         // These five tables are not filtered by country. Because AND binds tighter than OR, a row
         // goes when it is 3.B.3.a with this initial id, or when its final id is this Id under any
         // ipcc_code.
         query += "(ipcc_code = '3.B.3.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B3_2 WHERE ";
         query += "(ipcc_code = '3.B.3.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B3_3 WHERE ";
         query += "(ipcc_code = '3.B.3.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B3_4 WHERE ";
         query += "(ipcc_code = '3.B.3.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B3_5 WHERE ";
         query += "(ipcc_code = '3.B.3.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         //Needed to avoid errors with other custom land types in table worksheet_3B1_*
         query = "DELETE FROM worksheet_3B1_1 WHERE country_code = '" + countryCode + "' AND ";
         // In the 3.B.1 tables only rows coded 3.B.1.b.ii with this type as the initial type are
         // removed.
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B1_2 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B1_3 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B1_4 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B1_5 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B1_6 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B1_7 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.1.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         
         // The 3.B.2 tables follow the same pattern with code 3.B.2.b.ii and this initial id.
         query = "DELETE FROM worksheet_3B2_4_GL WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.2.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B2_5 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.2.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B2_6 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.2.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B2_3 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.2.b.ii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         // For 3.B.4 the initial land type id is matched together with the custom id, with no ipcc
         // code filter.
         query = "DELETE FROM worksheet_3B4_1 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id;
         query += " AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B4_2 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id;
         query += " AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B4_3 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id;
         query += " AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B4_5 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id;
         query += " AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B4_6 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id;
         query += " AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         // The 3.B.5 and 3.B.6 tables follow the 3.B.1 pattern with codes 3.B.5.b.iii and
         // 3.B.6.b.iii.
         query = "DELETE FROM worksheet_3B5_2_GL WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.5.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B5_3 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.5.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B5_4 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.5.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B5_1 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.5.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         query = "DELETE FROM worksheet_3B6_1_GL WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.6.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B6_2 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.6.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         query = "DELETE FROM worksheet_3B6_3 WHERE country_code = '" + countryCode + "' AND ";
         query += "ipcc_code = '3.B.6.b.iii' AND clt_id_init = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         // The 3.C tables match land type id and custom id together; 3C1, 3C4_2, 3C5 and 3C7 use
         // the final land type column, while 3C2 and 3C3 use land_type_id and custom_land_type_id.
         query = "DELETE FROM worksheet_3C1 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
         query += "land_type_custom_id  = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         query = "DELETE FROM worksheet_3C2 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id = " + this.LandTypeCommonData.LandType.Id + " AND ";
         query += "custom_land_type_id  = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         query = "DELETE FROM worksheet_3C3 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id = " + this.LandTypeCommonData.LandType.Id + " AND ";
         query += "custom_land_type_id  = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
         
         query = "DELETE FROM worksheet_3C4_2 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
         query += "land_type_custom_id  = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         query = "DELETE FROM worksheet_3C5 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
         query += "land_type_custom_id  = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);

         query = "DELETE FROM worksheet_3C7 WHERE country_code = '" + countryCode + "' AND ";
         query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
         query += "land_type_custom_id  = " + Id;
         command.CommandText = query;
         CmdExecutor.executeNonQuery(command);
      }

      /// <summary>
      /// Checks, whether the custom grassland type with the same name already exists in the database.
      /// </summary>
      /// <returns>
      /// <para>True when the custom grassland type with the same name exists already, false otherwise.</para>
      /// </returns>
      public bool NameExists()
      {
         // Excluding the object's own id lets an existing type keep its name when saved again; for
         // a new type, Id -1 excludes no real row. Country and name are escaped as in Save, so a
         // name containing a quote still compares correctly.
         DbCommand command = CmdFactory.getDbCommand();
         string query = string.Empty;
         query = "SELECT COUNT(*) FROM custom_grassland_type WHERE ";
         query += "country_code = '" + EscapeSqlString(this.LandTypeCommonData.Country.Code) + "' AND ";
         query += "custom_name = '" + EscapeSqlString(this.LandTypeCommonData.CustomName) + "' AND ";
         query += "id <> " + Id;
         command.CommandText = query;

         // The cast unboxes the scalar and needs it to come back as a boxed int; any other numeric
         // type throws InvalidCastException.
         return ((int)CmdExecutor.executeScalar(command) > 0);
      }

		/// <summary>
		/// This id, not the VegetationType object, is what Save writes and EqualContent compares;
		/// the VegetationType setter keeps it in step.
		/// </summary>
		public int VegetationTypeId { get; set; }

		private VegetationType vegetationType;
		public VegetationType VegetationType
		{
			get { return vegetationType; }
			set
			{
				// Changes are ignored while there is no common data or the type is unmanaged, so
				// both the object and its id keep their old values; a null value stores -1 as the
				// id.
				if( LandTypeCommonData == null || LandTypeCommonData.Managed == false ) return;
				vegetationType = value;
				VegetationTypeId = vegetationType != null ? vegetationType.Id : -1;
			}
		}

		public int FactorTypeId { get; set; }

		private FactorType factorType;
		public FactorType FactorType
		{
			get { return factorType; }
			set
			{
				// Same rule as VegetationType: ignored for missing common data or an unmanaged
				// type, and -1 for null.
				if( LandTypeCommonData == null || LandTypeCommonData.Managed == false ) return;
				factorType = value;
				FactorTypeId = factorType != null ? factorType.Id : -1;
			}
		}

      public bool ImprovedGrassland { get; set; }

      public double AnnualEmissionFactor { get; set; }

      public double ExpansionFactor { get; set; }

		/// <summary>
		/// Saved into the type's row and, at the end of Save, passed to the common data for its
		/// climate and soil combination.
		/// </summary>
		public double ReferenceCarbonStock { get; set; }
      
		public double RelativeStockChangeFactorLandUse { get; set; }

		public double RelativeStockChangeFactorTillage { get; set; }

		public double RelativeStockChangeFactorInput { get; set; }

		public double CarbonFractionHerb { get; set; }

		public double CarbonFractionWoody { get; set; }

		public double BiomassStockWoody { get; set; }

      public double BiomassStockHerb { get; set; }

      public double BiomassStockHerbAfter { get; set; }

      public double BiomassStockWoodyAfter { get; set; }


		#region IReproduceable<ICustomLandType> Members

		/// <summary>
		/// Unlike CreateCopy, the copy's OriginalValue stays null.
		/// </summary>
		public ICustomLandType Reproduce()
		{
			CustomLandTypeGrassland clt = new CustomLandTypeGrassland( this );
			return clt;
		}

		#endregion

		#region IContentComparator<ICustomLandType> Members

		public void RestoreValues( ICustomLandType source )
		{
			// Only another grassland type can be restored from; any other ICustomLandType throws
			// before anything is changed.
			if( (source is CustomLandTypeGrassland) == false )
				throw new ArgumentOutOfRangeException( "Unable to restore values from another type" );

			CustomLandTypeGrassland clt = (CustomLandTypeGrassland) source;
			// copy overwrites every value, including Id and the command helpers, but leaves
			// OriginalValue as it is.
			copy( clt, this );
		}

		public bool EqualContent( ICustomLandType item2Compare )
		{
			// A different concrete type never counts as equal.
			if( (item2Compare is CustomLandTypeGrassland) == false )
				return false;

			CustomLandTypeGrassland clt = (CustomLandTypeGrassland) item2Compare;
			// Compares the common data through its own EqualContent and every value with exact
			// equality, so doubles must be exactly equal. Id and the command helpers are not
			// compared, and VegetationType only by its id.
			return LandTypeCommonData.EqualContent( clt.LandTypeCommonData )&&
				ImprovedGrassland == clt.ImprovedGrassland &&
				VegetationTypeId == clt.VegetationTypeId &&
				ExpansionFactor == clt.ExpansionFactor &&
				AnnualEmissionFactor == clt.AnnualEmissionFactor &&
				RelativeStockChangeFactorLandUse == clt.RelativeStockChangeFactorLandUse &&
				RelativeStockChangeFactorTillage == clt.RelativeStockChangeFactorTillage &&
				RelativeStockChangeFactorInput == clt.RelativeStockChangeFactorInput &&
				ReferenceCarbonStock == clt.ReferenceCarbonStock &&
				BiomassStockWoody == clt.BiomassStockWoody &&
				CarbonFractionHerb == clt.CarbonFractionHerb &&
				CarbonFractionWoody == clt.CarbonFractionWoody &&
				BiomassStockHerb == clt.BiomassStockHerb &&
				BiomassStockHerbAfter == clt.BiomassStockHerbAfter &&
				BiomassStockWoodyAfter == clt.BiomassStockWoodyAfter;
		}

		#endregion

		#region CltVersionManagement
		
		/// <summary>
		/// Set in the public constructor and in CreateCopy; the private copy constructor leaves it
		/// null.
		/// </summary>
		public StateCrate<ICustomLandType> OriginalValue { get; private set; }

		public bool IsDirty
		{
			get
			{
				// What counts as dirty is decided by the crate, which compares against what it
				// recorded.
				return OriginalValue.IsDirty( this );
			}
		}

		public void Reset()
		{
			// The crate writes its recorded state back into this object.
			OriginalValue.RestoreFromOriginal( this );
		}

		public void CreateSnapshot()
		{
			// Hands the current state to the crate so that later IsDirty and Reset calls work
			// against it.
			OriginalValue.CreateSnapshot( this );			
		}

		#endregion
		#endregion
		
		/// <summary>
      /// Initializes the custom grassland type for current country.
      /// </summary>
      public static void InitializeDefaultData()
      {
         //don't continue for new projects         
         if (SharedItems.Instance.Country == null || SharedItems.Instance.Country.Code == "000")
            return;
         // Adds at most one row per call: if the country already has any grassland type nothing is
         // inserted, otherwise an unmanaged type named Unmanaged is added.
         ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
         CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
         DbCommand command = cmdFactory.getDbCommand();
         string query = string.Empty;
         query = "SELECT count(*) FROM custom_grassland_type WHERE ";
         query += "country_code = '" + EscapeSqlString(SharedItems.Instance.Country.Code) + "'";
         command.CommandText = query;                   
         // The count must come back as a boxed int for this cast.
         if ((int)(cmdExecutor.executeScalar(command)) > 0)
            return;
         

         //insert default type
         query = "INSERT INTO custom_grassland_type (country_code, custom_name, managed) ";         
         // Only the three listed columns are set; every other column takes the table's default,
         // and the new row's id is not read back.
         query += "VALUES ('" + EscapeSqlString(SharedItems.Instance.Country.Code) + "', 'Unmanaged', 0)";
         command.CommandText = query;
         command.ExecuteNonQuery();         
      }

      /// <summary>
      /// Doubles single quotes so that the value can be used inside a quoted SQL literal.
      /// </summary>
      private static string EscapeSqlString(string value)
      {
         // Null passes through as null, which the callers' string concatenation treats as empty,
         // giving '' in the query.
         return value == null ? null : value.Replace("'", "''");
      }

      /// <summary>
      /// Returns the value when it is a number or a boolean, otherwise NULL.
      /// </summary>
      private static string ToSqlLiteral(string value)
      {
         double number;
         bool flag;
         // Accepts invariant-culture numbers with sign, decimal point and exponent, such as
         // -1.5E3, and true or false in any case, returning the text unchanged. Everything else,
         // empty or null text included, becomes NULL.
         if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) || bool.TryParse(value, out flag))
            return value;
         return "NULL";
      }

      public override string ToString()
      {
         // Returns the custom name for display and needs LandTypeCommonData to be set.
         return this.LandTypeCommonData.CustomName;
      }

      /// <summary>
      /// Taken from DatabaseManager in the public constructor and carried over by copy; the static
      /// methods use their own helpers instead.
      /// </summary>
      ICommandFactory CmdFactory { get; set; }

      CommandExecutor CmdExecutor { get; set; }
   }
}
