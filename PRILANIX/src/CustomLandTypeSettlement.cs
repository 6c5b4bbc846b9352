/*
 * Keeps one user-defined settlement land type in memory and moves it to and from the
 * custom_settlement_type table and an XML document. Instances are made with Id -1 for a new row,
 * edited through the factor and biomass properties, then persisted with Save, which inserts or
 * updates and then reads back the generated key. Delete removes the row together with the area
 * entries and worksheet rows that point at it. CreateCopy, Reproduce, RestoreValues, EqualContent
 * and the StateCrate held in OriginalValue together support editing a copy, detecting changes and
 * rolling them back. XmlImport is static and writes straight to the database, mapping exported ids
 * to database ids.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Implements the custom land type contract plus copying, content comparison and snapshot-based
    /// change tracking, all of which go through the private copy routine and EqualContent.
    /// </summary>
    public class CustomLandTypeSettlement : ICustomLandType, IReproduceable<ICustomLandType>, IContentComparator<ICustomLandType>, IVersionControl<ICustomLandType>
    {
        /// <summary>
        /// Taken from the DatabaseManager singleton at construction and shared, not recreated, by
        /// every copy made through copy().
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }

        private CommandExecutor CmdExecutor { get; set; }

        /// <summary>
        /// Id is -1 for a land type not yet in the database; Save uses that value to choose INSERT
        /// over UPDATE. The three stock change factors start at 1.0 and the carbon fraction at 0.5,
        /// while every other double keeps its default of 0.
        /// </summary>
        public CustomLandTypeSettlement(int id, LandTypeCommonData landTypeCommonData)
        {
            this.CmdFactory = DatabaseManager.Instance.CommandFactory;
            this.CmdExecutor = DatabaseManager.Instance.CommandExecutor;
            this.Id = id;
            LandTypeCommonData = landTypeCommonData;
			RelativeStockChangeFactorInput = 1.0;
			RelativeStockChangeFactorLandUse = 1.0;
			RelativeStockChangeFactorTillage = 1.0;
            CarbonFraction = 0.5;
            // Built last, so the StateCrate is created only after Id, common data and the default
            // values are in place.
            this.OriginalValue = new StateCrate<ICustomLandType>(this);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        private CustomLandTypeSettlement(CustomLandTypeSettlement original)
        {
            // The copy constructor drops the change tracker, so a copy made this way has no
            // OriginalValue until a caller assigns one, as CreateCopy does.
            copy(original, this);
            OriginalValue = null;
        }

        /// <summary>
        /// Copies every stored value from original into copy, including Id and the shared command
        /// objects. LandTypeCommonData is rebuilt through its own copy constructor so that edits to
        /// one instance's common data do not reach the other. OriginalValue is not touched here,
        /// which lets RestoreValues reuse this routine without losing the tracker.
        /// </summary>
        private void copy(CustomLandTypeSettlement original, CustomLandTypeSettlement copy)
        {
            copy.CmdExecutor = original.CmdExecutor;
            copy.CmdFactory = original.CmdFactory;
            copy.Id = original.Id;
            // Throws if original has no LandTypeCommonData, because the copy constructor is called
            // on it directly.
            copy.LandTypeCommonData = new LandTypeCommonData(original.LandTypeCommonData);
			copy.RelativeStockChangeFactorLandUse = original.RelativeStockChangeFactorLandUse;
			copy.RelativeStockChangeFactorTillage = original.RelativeStockChangeFactorTillage;
			copy.RelativeStockChangeFactorInput = original.RelativeStockChangeFactorInput;
            copy.AnnualEmissionFactor = original.AnnualEmissionFactor;
            copy.ReferenceCarbonStock = original.ReferenceCarbonStock;
            copy.BiomassCarbonLoss = original.BiomassCarbonLoss;
            copy.BiomassAccumulationRate = original.BiomassAccumulationRate;
            copy.BiomassCarbonStock = original.BiomassCarbonStock;
            copy.BiomassStock = original.BiomassStock;
            copy.CarbonFraction = original.CarbonFraction;
        }

        public int Id { get; set; }

        public LandTypeCommonData LandTypeCommonData { get; set; }

        /// <summary>
        /// Returns an editable copy whose OriginalValue holds this instance, so IsDirty and Reset
        /// on the copy are measured against the object it was taken from.
        /// </summary>
        public ICustomLandType CreateCopy()
        {
            CustomLandTypeSettlement myCopy = new CustomLandTypeSettlement(this);
            myCopy.OriginalValue = new StateCrate<ICustomLandType>(this);
            return myCopy;
        }

        /// <summary>
        /// Returns false when there is no common data; otherwise true for any SoilTypeId other than
        /// 7.
        /// </summary>
        private bool isMineralSoil
        {
            get
            {
                if (LandTypeCommonData == null)
                { return false; }
                return LandTypeCommonData.SoilTypeId != 7;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL string, for example
        /// O'Brien becomes O''Brien. A null value is returned unchanged.
        /// </summary>
        private static string escapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Converts imported XML text into an unquoted SQL literal. Numbers are tried first and
        /// written back with the round-trip format, so "0.25" stays "0.25" and "1" stays "1".
        /// Otherwise "true" becomes "True". Any other text, including an empty element, becomes the
        /// keyword NULL.
        /// </summary>
        private static string toSqlLiteral(string value)
        {
            double number;
            bool flag;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            if (bool.TryParse(value, out flag))
                return flag.ToString();
            return "NULL";
        }

        /// <summary>
        /// Persists the current values. A new land type with Id -1 is inserted and then gets its
        /// generated key. An existing one is updated by Id, after which transitions that no longer
        /// fit are removed. The climate and soil reference carbon stock is stored last in both
        /// cases.
        /// </summary>
        public void Save()
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String query = String.Empty;

            // Id -1 is the marker for a row that has never been saved; after a successful insert
            // Id is replaced, so a second Save on the same object updates instead of inserting
            // again.
            if (this.Id == -1) // New custom land type
            {
                query = "INSERT INTO custom_settlement_type ";
				query += "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
				query += "rschf_land_use, rschf_tillage, rschf_input, annual_ef, reference_carbon_stock, ";
                query += "biomass_carbon_loss, biomass_accumulation_rate, biomass_carbon_stock, biomass_stock, carbon_fraction)";
				query += " VALUES (";
                // Text columns are quoted and escaped; the numeric columns go through
                // Utilities.FormatNumberToQueryValue, and Managed is written as the bool's
                // ToString text.
                query += "'" + escapeSql(LandTypeCommonData.Country.Code) + "', '";
                query += escapeSql(LandTypeCommonData.CustomName) + "', ";
                query += LandTypeCommonData.Managed + ", ";
                // The insert reads the ids from the ClimateRegion and SoilType objects, so both
                // must be set on a new land type.
                query += LandTypeCommonData.ClimateRegion.Id + ", ";
                query += LandTypeCommonData.SoilType.Id + ", ";
                query += Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorLandUse) + ", ";
				query += Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorTillage) + ", ";
				query += Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorInput) + ", ";
                query += Utilities.FormatNumberToQueryValue(AnnualEmissionFactor) + ", ";
                query += Utilities.FormatNumberToQueryValue(ReferenceCarbonStock) + ", ";
                query += Utilities.FormatNumberToQueryValue(BiomassCarbonLoss) + ", ";
                query += Utilities.FormatNumberToQueryValue(BiomassAccumulationRate) + ", ";
                query += Utilities.FormatNumberToQueryValue(BiomassCarbonStock) + ", ";
                query += Utilities.FormatNumberToQueryValue(BiomassStock) + ", ";
                query += Utilities.FormatNumberToQueryValue(CarbonFraction) + ")";
            }
            else // This custom land type already exists, so update
            {
                // Every column except id is overwritten, so the SET list has to be kept in line
                // with the INSERT column list when a field is added.
                query = "UPDATE custom_settlement_type SET ";
                query += "country_code = '" + escapeSql(LandTypeCommonData.Country.Code) + "', ";
                query += "custom_name = '" + escapeSql(LandTypeCommonData.CustomName) + "', ";
                query += "managed = " + LandTypeCommonData.Managed + ", ";
                query += "climate_region_id = " + LandTypeCommonData.ClimateRegionId + ", ";
                query += "soil_type_id = " + LandTypeCommonData.SoilTypeId + ", ";
				query += "rschf_land_use = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorLandUse) + ", ";
				query += "rschf_tillage = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorTillage) + ", ";
				query += "rschf_input = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorInput) + ", ";
                query += "annual_ef = " + Utilities.FormatNumberToQueryValue(AnnualEmissionFactor) + ", ";
                query += "reference_carbon_stock = " + Utilities.FormatNumberToQueryValue(ReferenceCarbonStock) + ", ";
                query += "biomass_carbon_loss = " + Utilities.FormatNumberToQueryValue(BiomassCarbonLoss) + ", ";
                query += "biomass_accumulation_rate = " + Utilities.FormatNumberToQueryValue(BiomassAccumulationRate) + ", ";
                query += "biomass_carbon_stock = " + Utilities.FormatNumberToQueryValue(BiomassCarbonStock) + ", ";
                query += "biomass_stock = " + Utilities.FormatNumberToQueryValue(BiomassStock) + ", ";
                query += "carbon_fraction = " + Utilities.FormatNumberToQueryValue(CarbonFraction) + " ";
                query += "WHERE id = " + Id;
            }

            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Checks Id again because it is still -1 here for a new row; the identity query must
            // run right after the insert on the same executor to return that insert's key.
            if (this.Id == -1) // New custom land type
            {
                // get the id of the land type that was just entered
                query = "SELECT @@Identity";
                cmd.CommandText = query;

				object o = CmdExecutor.executeScalar(cmd);
				// If the identity comes back null or DBNull, Id stays -1, and the next Save
				// inserts again.
				if (o != DBNull.Value && o != null)
					this.Id = Convert.ToInt32(o);
            }
            else // Custom land type already exists
            {
                //Remove all transitions that are no longer
                // valid because of the changed management status
                LandTypeCommonData.DeleteInvalidTransitions(this);
            }

            // Save Reference Carbon Stock for combination of climate-soil
            LandTypeCommonData.SaveSocRefForClimateSoilCombination(ReferenceCarbonStock);
        }

		/// <summary>
		/// Appends a single cltSettlement element under xmlRootElement with one child per exported
		/// value. Numbers are written with ToCultureInvariantString and Managed in lower case, in
		/// the form XmlImport parses back. The element names here must match the case labels in
		/// XmlImport.
		/// </summary>
		public void XmlExport(XmlElement xmlRootElement)
		{
			// Elements are created from the root's owner document so they can be appended to it.
			XmlElement cltElement = xmlRootElement.OwnerDocument.CreateElement("cltSettlement");
            XmlElement curElement = null;

            // set the row's id
            curElement = xmlRootElement.OwnerDocument.CreateElement("id");
            curElement.InnerText = this.Id.ToString();
            cltElement.AppendChild(curElement);

            // set the row's country_code
            curElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
			curElement.InnerText = LandTypeCommonData.Country.Code;
			cltElement.AppendChild(curElement);

            // set the row's custom_name
            curElement = xmlRootElement.OwnerDocument.CreateElement("customName");
			curElement.InnerText = LandTypeCommonData.CustomName;
			cltElement.AppendChild(curElement);

            // set the row's managed
            curElement = xmlRootElement.OwnerDocument.CreateElement("managed");
			curElement.InnerText = LandTypeCommonData.Managed.ToString().ToLower();
			cltElement.AppendChild(curElement);

            // set the row's climate_region_id
            curElement = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
			curElement.InnerText = LandTypeCommonData.ClimateRegionId.ToString();
			cltElement.AppendChild(curElement);

            // set the row's soil_type_id
            curElement = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
			curElement.InnerText = LandTypeCommonData.SoilTypeId.ToString();
			cltElement.AppendChild(curElement);

            // set the row's rschf_land_use
            curElement = xmlRootElement.OwnerDocument.CreateElement("mfLandUse");
			curElement.InnerText = RelativeStockChangeFactorLandUse.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's rschf_tillage
            curElement = xmlRootElement.OwnerDocument.CreateElement("mfTillage");
			curElement.InnerText = RelativeStockChangeFactorTillage.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's rschf_input
            curElement = xmlRootElement.OwnerDocument.CreateElement("mfInput");
			curElement.InnerText = RelativeStockChangeFactorInput.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

			// set the row's annual_ef
			curElement = xmlRootElement.OwnerDocument.CreateElement("annualEf");
			curElement.InnerText = AnnualEmissionFactor.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's biomass_carbon_loss
            curElement = xmlRootElement.OwnerDocument.CreateElement("biomassCarbonLoss");
			curElement.InnerText = BiomassCarbonLoss.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's biomass_accumulation_rate
            curElement = xmlRootElement.OwnerDocument.CreateElement("biomassAccumulationRate");
			curElement.InnerText = BiomassAccumulationRate.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's biomass_carbon_stock
            curElement = xmlRootElement.OwnerDocument.CreateElement("biomassCarbonStock");
			curElement.InnerText = BiomassCarbonStock.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's biomass_stock
            curElement = xmlRootElement.OwnerDocument.CreateElement("biomassStock");
			curElement.InnerText = BiomassStock.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

            // set the row's carbon_fraction
            curElement = xmlRootElement.OwnerDocument.CreateElement("carbonFraction");
			curElement.InnerText = CarbonFraction.ToCultureInvariantString();
			cltElement.AppendChild(curElement);

			xmlRootElement.AppendChild(cltElement);
		}

		/// <summary>
		/// Reads every cltSettlement element from the reader and either updates the row that has
		/// the same country code and custom name or inserts a new one. Each exported id is then
		/// mapped to the database id in LandType.LandTypeImportIds[5]. The values are stored in SQL
		/// literal form as they are read, so the queries are assembled by plain concatenation.
		/// </summary>
		public static void XmlImport(XmlReader xmlReader)
		{
			ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
			CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;
			DbCommand cmd = cmdFactory.getDbCommand();

			// variables for xml data
			string id = "";
			string countryCode = "";
			string customName = "";
			string managed = "";
			string climateRegionId = "";
			string soilTypeId = "";
			string matrixLandUse = "";
			string matrixTillage = "";
			string matrixInput = "";
			string annualEf = "";
			string biomassCarbonLoss  = "";
			string biomassAccumulationRate  = "";
			string biomassCarbonStock  = "";
			string biomassStock  = "";
			string carbonFraction = "";

			string query = string.Empty;

			while (xmlReader.Read())
			{
				// look for "cltSettlement" element
				if (xmlReader.NodeType == XmlNodeType.Element)
				{
					if (xmlReader.LocalName == "cltSettlement")
					{
						// subreader is limited to only the subtree within the "cltSettlement" element
						XmlReader xmlSubReader = xmlReader.ReadSubtree();
						while (xmlSubReader.Read())
						{
							if (xmlSubReader.NodeType == XmlNodeType.Element)
							{
								switch (xmlSubReader.LocalName)
								{
								case "id":
									// Kept as raw text because it is only used as the import map
									// key, through Convert.ToInt32, which throws if the text is
									// not a whole number.
									id = xmlSubReader.ReadString();
									break;
								case "countryCode":
									// Quotes are added here, so the lookup and insert below use
									// countryCode and customName without adding quotes of their
									// own.
									countryCode = "'" + escapeSql(xmlSubReader.ReadString()) + "'";
									break;
								case "customName":
									customName = "'" + escapeSql(xmlSubReader.ReadString()) + "'";
									break;
								case "managed":
									// Lower-case "true" or "false" from XmlExport becomes True or
									// False through bool.TryParse.
									managed = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "climateRegionId":
									climateRegionId = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "soilTypeId":
									soilTypeId = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "mfLandUse":
									matrixLandUse = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "mfTillage":
									matrixTillage = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "mfInput":
									matrixInput = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "annualEf":
									annualEf = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "biomassCarbonLoss":
									biomassCarbonLoss = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "biomassAccumulationRate":
									biomassAccumulationRate = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "biomassCarbonStock":
									biomassCarbonStock = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "biomassStock":
									biomassStock = toSqlLiteral(xmlSubReader.ReadString());
									break;
								case "carbonFraction":
									carbonFraction = toSqlLiteral(xmlSubReader.ReadString());
									break;
								}
							}
						}

						// check to see if this custom land type exists
						query = "SELECT id FROM custom_settlement_type WHERE ";
						query += "country_code = " + countryCode + " AND ";
						query += "custom_name = " + customName;

						cmd.CommandText = query;

						object queryResult = cmdExecutor.executeScalar(cmd);

						// executeScalar gives null or DBNull when no row matches, and either one
						// leads to the insert branch.
						if (queryResult != null && queryResult != DBNull.Value)
						{
							// the row already exists
							int cltId = Convert.ToInt32(queryResult);

							// Country code and custom name are left untouched because they are
							// what identified this row.
							query = "UPDATE custom_settlement_type SET ";
							query += "managed = " + managed + ", ";
							query += "climate_region_id = " + climateRegionId + ", ";
							query += "soil_type_id = " + soilTypeId + ", ";
							query += "rschf_land_use = " + matrixLandUse + ", ";
							query += "rschf_tillage = " + matrixTillage + ", ";
							query += "rschf_input = " + matrixInput + ", ";
							query += "annual_ef = " + annualEf + ", ";
							query += "biomass_carbon_loss = " + biomassCarbonLoss + ", ";
							query += "biomass_accumulation_rate = " + biomassAccumulationRate + ", ";
							query += "biomass_carbon_stock = " + biomassCarbonStock + ", ";
							query += "biomass_stock = " + biomassStock + ", ";
							query += "carbon_fraction = " + carbonFraction + " ";
							query += "WHERE id = " + cltId.ToString();

							cmd.CommandText = query;
							cmdExecutor.executeNonQuery(cmd);

							// populate a dictionary with xml id's and the new SQL id's
							LandType.LandTypeImportIds[5].Add(Convert.ToInt32(id), cltId);
						}
						else
						{
							// the row doesn't exist yet, so insert it
							query = "INSERT INTO custom_settlement_type ";
							query += "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
							query += "rschf_land_use, rschf_tillage, rschf_input, annual_ef, ";
							query += "biomass_carbon_loss, biomass_accumulation_rate, biomass_carbon_stock, biomass_stock, carbon_fraction)";
							query += " VALUES (";
							query += countryCode + ", " + customName + ", " + managed + ", " + climateRegionId + ", " + soilTypeId + ", ";
							query += matrixLandUse + ", " + matrixTillage + ", " + matrixInput + ", " + annualEf + ", " + biomassCarbonLoss  + ", ";
							query += biomassAccumulationRate  + ", " + biomassCarbonStock  + ", " + biomassStock  + ", " + carbonFraction + ")";

							cmd.CommandText = query;
							cmdExecutor.executeNonQuery(cmd);

							// get the cust land type's id
							query = "SELECT @@IDENTITY FROM custom_settlement_type";
							cmd.CommandText = query;

							// populate a dictionary with xml id's and the new SQL id's
							LandType.LandTypeImportIds[5].Add(Convert.ToInt32(id), (int)cmdExecutor.executeScalar(cmd));
						}
					}
				}
			}
		}

        /// <summary>
        /// Deletes this land type and everything tied to it: first the custom_settlement_type row,
        /// then area entries and annual areas for the country, then worksheet rows keyed by this
        /// Id. The country code is escaped once at the start and then inserted into each quoted
        /// literal.
        /// </summary>
        public void Delete(string countryCode)
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String query = String.Empty;
            countryCode = escapeSql(countryCode);

            // Delete from custom_settlement_type
            query = "DELETE FROM custom_settlement_type WHERE id = " + this.Id;
            cmd.CommandText = query;

            CmdExecutor.executeNonQuery(cmd);

            // Delete from afolu_area_entry
            query = "DELETE FROM afolu_area_entry WHERE ";
            // An area entry is removed when this land type is either the initial or the final side
            // of the transition, matched on both the base land type id and this custom id.
            query += "country_code = '" + countryCode + "' AND (";
            query += "(land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + this.Id + ") OR ";
            query += "(land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + this.Id + ")";
            query += ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete from afolu_annual_area
            query = "DELETE FROM afolu_annual_area WHERE ";
            query += "country_code = '" + countryCode + "' AND (";
            query += "(land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + this.Id + ") OR ";
            query += "(land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + this.Id + ")";
            query += ")";
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);


            #region Delete Inventory Data

            // Delete Worksheet 3.B.5.a
            query = "DELETE FROM worksheet_3B5_1 WHERE ";
            query += "(";
            query += "ipcc_code = '3.B.5.a' AND ";
            query += "clt_id_init = " + this.Id;
            query += ") OR ";
            query += "clt_id_final = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.5.a
            query = "DELETE FROM worksheet_3B5_2 WHERE ";
            query += "(";
            query += "ipcc_code = '3.B.5.a' AND ";
            query += "clt_id_init = " + this.Id;
            query += ") OR ";
            query += "clt_id_final = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.5.a
            query = "DELETE FROM worksheet_3B5_3 WHERE ";
            query += "(";
            query += "ipcc_code = '3.B.5.a' AND ";
            query += "clt_id_init = " + this.Id;
            query += ") OR ";
            query += "clt_id_final = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.5.a
            query = "DELETE FROM worksheet_3B5_4 WHERE ";
            query += "(";
            query += "ipcc_code = '3.B.5.a' AND ";
            query += "clt_id_init = " + this.Id;
            query += ") OR ";
            query += "clt_id_final = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_1 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_2 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_3 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_4 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_5 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_6 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.1.b.iv
            query = "DELETE FROM worksheet_3B1_7 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.1.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);



            // Delete Worksheet 3.B.2.b
            query = "DELETE FROM worksheet_3B2_3 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.2.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.2.b
            query = "DELETE FROM worksheet_3B2_4 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.2.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.2.b
            query = "DELETE FROM worksheet_3B2_5 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.2.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.2.b
            query = "DELETE FROM worksheet_3B2_6 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.2.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);



            // Delete Worksheet 3.B.3.b
            query = "DELETE FROM worksheet_3B3_3 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.3.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.3.b
            query = "DELETE FROM worksheet_3B3_4 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.3.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.3.b
            query = "DELETE FROM worksheet_3B3_5 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.3.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.3.b
            query = "DELETE FROM worksheet_3B3_2 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.3.b.iv' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);


            // Delete Worksheet 3.B.4
            query = "DELETE FROM worksheet_3B4_1 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.4
            query = "DELETE FROM worksheet_3B4_2 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.4
            query = "DELETE FROM worksheet_3B4_3 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.4
            query = "DELETE FROM worksheet_3B4_5 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.4
            query = "DELETE FROM worksheet_3B4_6 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_initial = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);



            // Delete Worksheet 3.B.6.b
            query = "DELETE FROM worksheet_3B6_1 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.6.b.v' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.6.b
            query = "DELETE FROM worksheet_3B6_2 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.6.b.v' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.B.6.b
            query = "DELETE FROM worksheet_3B6_3 WHERE country_code = '" + countryCode + "' AND ";
            query += "ipcc_code = '3.B.6.b.v' AND ";
            query += "clt_id_init = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);



            // Delete Worksheet 3.C.1
            query = "DELETE FROM worksheet_3C1 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "land_type_custom_id  = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.C.2
            query = "DELETE FROM worksheet_3C2 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "custom_land_type_id  = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.C.3
            query = "DELETE FROM worksheet_3C3 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "custom_land_type_id  = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.C.4_2
            query = "DELETE FROM worksheet_3C4_2 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "land_type_custom_id  = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.C.5
            query = "DELETE FROM worksheet_3C5 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "land_type_custom_id  = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);

            // Delete Worksheet 3.C.7
            query = "DELETE FROM worksheet_3C7 WHERE country_code = '" + countryCode + "' AND ";
            query += "land_type_id_final = " + this.LandTypeCommonData.LandType.Id + " AND ";
            query += "land_type_custom_id  = " + this.Id;
            cmd.CommandText = query;
            CmdExecutor.executeNonQuery(cmd);
            #endregion
        }

        /// <summary>
        /// Returns true when another row for the same country already uses this custom name;
        /// excluding the row whose id equals this Id keeps an existing land type from matching
        /// itself.
        /// </summary>
        public bool NameExists()
        {
            DbCommand cmd = this.CmdFactory.getDbCommand();
            String query = String.Empty;

            query = "SELECT COUNT(*) FROM custom_settlement_type WHERE ";
            query += "country_code = '" + escapeSql(LandTypeCommonData.Country.Code) + "' AND ";
            query += "custom_name = '" + escapeSql(LandTypeCommonData.CustomName) + "' AND ";
            query += "id <> " + this.Id.ToString();

            cmd.CommandText = query;

            // The count is unboxed directly to int, so the provider must return COUNT(*) as Int32.
            return (((int)CmdExecutor.executeScalar(cmd)) > 0);
        }

		public double RelativeStockChangeFactorLandUse { get; set; }

		public double RelativeStockChangeFactorTillage { get; set; }

		public double RelativeStockChangeFactorInput { get; set; }

        public double AnnualEmissionFactor { get; set; }

        public double ReferenceCarbonStock { get; set; }

        public double BiomassCarbonLoss { get; set; }

        public double BiomassAccumulationRate { get; set; }

        public double BiomassCarbonStock { get; set; }

        public double BiomassStock { get; set; }

        public double CarbonFraction { get; set; }

        /// <summary>
        /// Returns a plain copy with no change tracker, unlike CreateCopy; IsDirty, Reset and
        /// CreateSnapshot throw NullReferenceException on it because OriginalValue is null.
        /// </summary>
        public ICustomLandType Reproduce()
        {
            CustomLandTypeSettlement theCopy = new CustomLandTypeSettlement(this);
            return theCopy;
        }

        /// <summary>
        /// Overwrites every value, including Id, from another settlement land type through copy().
        /// Any other ICustomLandType raises ArgumentOutOfRangeException. OriginalValue is kept, so
        /// change tracking continues against the same original.
        /// </summary>
        public void RestoreValues(ICustomLandType source)
        {
            if (!(source is CustomLandTypeSettlement))
            {
                throw new System.ArgumentOutOfRangeException("Unable to restore values from another type");
            }
            CustomLandTypeSettlement otherSource = (CustomLandTypeSettlement)source;
            copy(otherSource, this);
        }

        /// <summary>
        /// Compares the common data and every double with exact equality; Id and the command
        /// objects are ignored, so a saved row and an unsaved copy with the same values count as
        /// equal. Another land type class always gives false.
        /// </summary>
        public bool EqualContent(ICustomLandType item2Compare)
        {
            if (!(item2Compare is CustomLandTypeSettlement))
            {
                return false;
            }

            CustomLandTypeSettlement item = (CustomLandTypeSettlement)item2Compare;

            return (LandTypeCommonData.EqualContent(item.LandTypeCommonData)
                && RelativeStockChangeFactorLandUse == item.RelativeStockChangeFactorLandUse
                && RelativeStockChangeFactorTillage == item.RelativeStockChangeFactorTillage
                && RelativeStockChangeFactorInput == item.RelativeStockChangeFactorInput
                && AnnualEmissionFactor == item.AnnualEmissionFactor
                && BiomassCarbonStock == item.BiomassCarbonStock
                && BiomassCarbonLoss == item.BiomassCarbonLoss
                && BiomassAccumulationRate == item.BiomassAccumulationRate
                && ReferenceCarbonStock == item.ReferenceCarbonStock
                && BiomassStock == item.BiomassStock
                && CarbonFraction == item.CarbonFraction);
        }

        /// <summary>
        /// Set by the public constructor and by CreateCopy; null after the copy constructor unless
        /// CreateCopy assigns it.
        /// </summary>
        public StateCrate<ICustomLandType> OriginalValue { get; private set; }

        public bool IsDirty
        {
            get
            {
                // How dirtiness is measured is left to the StateCrate; this property only passes
                // itself in.
                return OriginalValue.IsDirty(this);
            }
        }

        public void Reset()
        {
            // Restores values from the StateCrate; requires OriginalValue to be set.
            OriginalValue.RestoreFromOriginal(this);
        }

        public void CreateSnapshot()
        {
            // Makes the current values the new baseline for IsDirty and Reset.
            OriginalValue.CreateSnapshot(this);
        }
        public static void InitializeDefaultData()
        {
        }

        public override String ToString()
        {
            // Shows the custom name; throws if LandTypeCommonData is null.
            return this.LandTypeCommonData.CustomName;
        }

	}
}
