/*
 * Holds one user-defined region type derived from the default "other land" type, and moves it
 * between memory, the database and XML. An instance keeps its own coefficients plus a
 * LandTypeCommonData object, and writes them to custom_other_land_type with SQL text built by
 * string concatenation. It uses the command factory and executor taken from
 * DatabaseManager.Instance. The static XmlImport upserts rows by country code and custom name, and
 * records how exported ids map to database ids. A StateCrate in OriginalValue backs dirty
 * tracking, reset and snapshots; copies made by CreateCopy get a crate built from their source.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
	/// <summary>
	/// This class represents custom region type instances which are based on the default type: Other Land.
	/// </summary>
	public class CustomLandTypeOtherLand : ICustomLandType
	{
		/// <summary>
		/// Gets or sets the command factory.
		/// </summary>
		/// <value>The command factory.</value>
		private ICommandFactory CmdFactory { get; set; }
		/// <summary>
		/// Gets or sets the command executor.
		/// </summary>
		/// <value>The command executor.</value>
		private CommandExecutor CmdExecutor { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public CustomLandTypeOtherLand(int id, LandTypeCommonData landTypeCommonData)
		{
			// Every instance method that touches the database (Save, Delete, NameExists) uses
			// these two objects, so they must be set before any of those calls.
			CmdFactory = DatabaseManager.Instance.CommandFactory;
			CmdExecutor = DatabaseManager.Instance.CommandExecutor;
			
			// Save treats an Id of -1 as "not stored yet" and issues an INSERT. Any other value
			// leads to an UPDATE of that row.
			Id = id;

			LandTypeCommonData = landTypeCommonData;

			// A new instance starts with all three stock change factors at 1 and a carbon fraction
			// of 0.50. The other coefficients keep the double default of 0.
			RelativeStockChangeFactorInput = 1d;
			RelativeStockChangeFactorLandUse = 1d;
			RelativeStockChangeFactorTillage = 1d;
			CarbonFraction = 0.50d;

			// The crate is built around the freshly initialised instance, so IsDirty, Reset and
			// CreateSnapshot work on it right away.
			OriginalValue = new StateCrate<ICustomLandType>(this);
		}

		/// <summary>
		/// Private copy constructor.
		/// </summary>
		/// <param name="original"></param>
		private CustomLandTypeOtherLand(CustomLandTypeOtherLand original)
		{
			// copy fills every data property. The copy constructor then leaves OriginalValue null,
			// and each caller decides whether the new object gets a crate.
			copy(original, this);
			OriginalValue = null;
		}

		/// <summary>
		/// Copy method.
		/// </summary>
		/// <param name="original"></param>
		/// <param name="copy"></param>
		private void copy(CustomLandTypeOtherLand original, CustomLandTypeOtherLand copy)
		{
			// The factory and executor are shared by reference, while LandTypeCommonData is
			// rebuilt through its copy constructor. Changing the copy's common data therefore does
			// not alter the source object.
			copy.CmdExecutor = original.CmdExecutor;
			copy.CmdFactory = original.CmdFactory;

			// OriginalValue is never touched here. RestoreValues can therefore overwrite the data
			// while keeping the current snapshot.
			copy.Id = original.Id;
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

		/// <summary>
		/// Gets or sets the custom land type id.
		/// </summary>
		/// <value>The id.</value>
		public int Id { get; set; }

		/// <summary>
		/// Encapsulates common custom land type data (id, climate region etc.)
		/// </summary>
		/// <value>The land type common data.</value>
		public LandTypeCommonData LandTypeCommonData { get; set; }

		#region ICustomLandType Members

		/// <summary>
		/// Produces an editable copy whose OriginalValue is built from this instance. The copy can
		/// then be compared against, or reset to, the state it was copied from.
		/// </summary>
		public ICustomLandType CreateCopy()
		{
			CustomLandTypeOtherLand copy = new CustomLandTypeOtherLand(this);
			copy.OriginalValue = new StateCrate<ICustomLandType>(this);
			return copy;
		}

		/// <summary>
		/// Returns false when there is no common data. Otherwise it returns true for every soil
		/// type id except the one cast from SoilType.Organic.
		/// </summary>
		private bool isMineralSoil
		{
			get
			{
				if (LandTypeCommonData == null)
				{
					return false;
				}
				return (LandTypeCommonData.SoilTypeId != (int)SoilType.Organic); 
			}
		}
		/// <summary>
		/// Saves this instance.
		/// </summary>
		public void Save()
		{
			// One command object is reused for the write and, after an insert, for the identity
			// query as well.
			DbCommand cmd = CmdFactory.getDbCommand();

			string sql = string.Empty;

			// The branch depends only on the -1 marker. A record with any other Id is updated by
			// primary key, even if that row no longer exists.
			if (Id == -1)
			{
				sql = "INSERT INTO custom_other_land_type ";
				sql += "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
				sql += "rschf_land_use, rschf_tillage, rschf_input, annual_ef, reference_carbon_stock, ";
				sql += "biomass_carbon_loss, biomass_accumulation_rate, biomass_carbon_stock, biomass_stock, carbon_fraction)";
				sql += " VALUES (";
				// Text columns are wrapped in single quotes. Only the custom name goes through
				// escapeSql, which doubles embedded quotes. Doubles go through
				// Utilities.FormatNumberToQueryValue so the SQL gets a number literal.
				sql += "'" + LandTypeCommonData.Country.Code + "', '";			
				sql += escapeSql(LandTypeCommonData.CustomName) + "', ";
				// The INSERT reads ClimateRegion.Id and SoilType.Id from the related objects,
				// while the UPDATE below uses the ClimateRegionId and SoilTypeId properties.
				sql += LandTypeCommonData.Managed + ", ";
				sql += LandTypeCommonData.ClimateRegion.Id + ", ";
				sql += LandTypeCommonData.SoilType.Id + ", ";

				sql += Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorLandUse) + ", ";
				sql += Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorTillage) + ", ";
				sql += Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorInput) + ", ";
				sql += Utilities.FormatNumberToQueryValue(AnnualEmissionFactor) + ", ";
				sql += Utilities.FormatNumberToQueryValue(ReferenceCarbonStock) + ", ";
				sql += Utilities.FormatNumberToQueryValue(BiomassCarbonLoss) + ", ";
				sql += Utilities.FormatNumberToQueryValue(BiomassAccumulationRate) + ", ";
				sql += Utilities.FormatNumberToQueryValue(BiomassCarbonStock) + ", ";
				sql += Utilities.FormatNumberToQueryValue(BiomassStock) + ", ";
				sql += Utilities.FormatNumberToQueryValue(CarbonFraction) + ")";
			}
			else
			{
				sql = "UPDATE custom_other_land_type SET ";
				sql += "country_code = '" + LandTypeCommonData.Country.Code + "', ";
				sql += "custom_name = '" + escapeSql(LandTypeCommonData.CustomName) + "', ";
				sql += "managed = " + LandTypeCommonData.Managed + ", ";
				sql += "climate_region_id = " + LandTypeCommonData.ClimateRegionId + ", ";
				sql += "soil_type_id = " + LandTypeCommonData.SoilTypeId + ", ";
				sql += "rschf_land_use = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorLandUse) + ", ";
				sql += "rschf_tillage = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorTillage) + ", ";
				sql += "rschf_input = " + Utilities.FormatNumberToQueryValue(RelativeStockChangeFactorInput) + ", ";
				sql += "annual_ef = " + Utilities.FormatNumberToQueryValue(AnnualEmissionFactor) + ", ";
				sql += "reference_carbon_stock = " + Utilities.FormatNumberToQueryValue(ReferenceCarbonStock) + ", ";
				sql += "biomass_carbon_loss = " + Utilities.FormatNumberToQueryValue(BiomassCarbonLoss) + ", ";
				sql += "biomass_accumulation_rate = " + Utilities.FormatNumberToQueryValue(BiomassAccumulationRate) + ", ";
				sql += "biomass_carbon_stock = " + Utilities.FormatNumberToQueryValue(BiomassCarbonStock) + ", ";
				sql += "biomass_stock = " + Utilities.FormatNumberToQueryValue(BiomassStock) + ", ";
				sql += "carbon_fraction = " + Utilities.FormatNumberToQueryValue(CarbonFraction) + " ";
				// The WHERE clause limits the update to this record's own row.
				sql += "WHERE id = " + Id;
			}
			cmd.CommandText = sql;

			CmdExecutor.executeNonQuery(cmd);

			// The identity is read on the same command right after the INSERT and written back to
			// Id, so the next Save becomes an UPDATE. If the query returns null or DBNull, Id
			// stays -1 and a later Save inserts another row.
			if (Id == -1)
			{
				sql = "SELECT @@Identity";

				cmd.CommandText = sql;
				Object result = CmdExecutor.executeScalar(cmd);
				if (result != DBNull.Value && result != null)
				{
					Id = Convert.ToInt32(result);
				}
			}
			else
			{
				// Only updates call DeleteInvalidTransitions, passing this instance. A freshly
				// inserted type goes straight to the reference carbon stock step.
				LandTypeCommonData.DeleteInvalidTransitions(this);
			}
			// Both paths end by handing ReferenceCarbonStock to the common data for the current
			// climate and soil combination.
			LandTypeCommonData.SaveSocRefForClimateSoilCombination(ReferenceCarbonStock);
		}

		/// <summary>
		/// Exports content to XML.
		/// </summary>
		/// <param name="xmlRootElement">Xml root element.</param>
		public void XmlExport(XmlElement xmlRootElement)
		{
			XmlElement clt = xmlRootElement.OwnerDocument.CreateElement("cltOtherland"); //Must not use the same name as type (CustomLandTypeOtherland), otherwise XmlReader.ReadSubtree() fails(mysteriously) !!!
			XmlElement child = null;
			// One child element is written per value, each holding plain text. The reference
			// carbon stock is not exported, and XmlImport reads no such element.
			child = xmlRootElement.OwnerDocument.CreateElement("id");
			child.InnerText = Id.ToString();
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("countryCode");
			child.InnerText = LandTypeCommonData.Country.Code;
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("customName");
			child.InnerText = LandTypeCommonData.CustomName;
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("managed");
			// Managed is written in lower case. On import, sqlValue accepts it because
			// bool.TryParse parses "true" and "false".
			child.InnerText = LandTypeCommonData.Managed.ToString().ToLower();
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("climateRegionId");
			child.InnerText = LandTypeCommonData.ClimateRegionId.ToString();
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("soilTypeId");
			child.InnerText = LandTypeCommonData.SoilTypeId.ToString();
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("mfLandUse");
			// Numbers use culture-invariant formatting, so 0.5 is written as "0.5" in any locale.
			// XmlImport parses these values with CultureInfo.InvariantCulture.
			child.InnerText = Utilities.ToCultureInvariantString(RelativeStockChangeFactorLandUse);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("mfTillage");
			child.InnerText = Utilities.ToCultureInvariantString(RelativeStockChangeFactorTillage);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("mfInput");
			child.InnerText = Utilities.ToCultureInvariantString(RelativeStockChangeFactorInput);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("annualEf");
			child.InnerText = Utilities.ToCultureInvariantString(AnnualEmissionFactor);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("biomassCarbonLoss");
			child.InnerText = Utilities.ToCultureInvariantString(BiomassCarbonLoss);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("biomassAccumulationRate");
			child.InnerText = Utilities.ToCultureInvariantString(BiomassAccumulationRate);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("biomassCarbonStock");
			child.InnerText = Utilities.ToCultureInvariantString(BiomassCarbonStock);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("biomassStock");
			child.InnerText = Utilities.ToCultureInvariantString(BiomassStock);
			clt.AppendChild(child);
			child = xmlRootElement.OwnerDocument.CreateElement("carbonFraction");
			child.InnerText = Utilities.ToCultureInvariantString(CarbonFraction);
			clt.AppendChild(child);

			// The finished element is added to the caller's root, so repeated calls place several
			// cltOtherland siblings under one parent.
			xmlRootElement.AppendChild(clt);
		}

		/// <summary>
		/// XMLs the import.
		/// Habdles only the clt instances listed in the sample 
		/// document (no "others") identifies if the clt is already contained, if not adds it, otherwise updates
		/// </summary>
		/// <param name="xmlReader">Xml reader.</param>
		public static void XmlImport(XmlReader xmlReader)
		{
			// The whole reader is scanned for cltOtherland elements. Each one becomes an UPDATE
			// when a row with the same country code and custom name exists, and an INSERT
			// otherwise. Both paths add an entry to LandType.LandTypeImportIds.
			ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
			CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;

			DbCommand cmd = cmdFactory.getDbCommand();
			string sql = "";

			// These strings hold ready-made SQL fragments. They are declared once, outside the
			// loop, so an element that lacks a field keeps the value read from the previous
			// element.
			string id = "";
			string countryCode = "";
			string customName = "";
			string managed = "";
			string climateRegionId = "";
			string soilTypeId = "";
			string mfLandUse = "";
			string mfTillage = "";
			string mfInput = "";
			string annualEf = "";
			string biomassCarbonLoss = "";
			string biomassAccumulationRate = "";
			string biomassCarbonStock = "";
			string biomassStock = "";
			string carbonFraction = "";

			string entryExists = string.Empty;

			while (xmlReader.Read())
			{
				// Elements are matched by local name only, so a cltOtherland element anywhere in
				// the document is imported.
				if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.LocalName == "cltOtherland")
				{
					// The subtree reader is read to its end, so each inner switch sees only this
					// element's children.
					XmlReader subtree = xmlReader.ReadSubtree(); //not moving the original cursor

					while (subtree.Read())
					{
						if (subtree.NodeType == XmlNodeType.Element)
						{
							switch (subtree.LocalName)
							{
								case "id":
									// The exported id is kept as raw text and never put into SQL.
									// It is only converted to an int as the key of the import id
									// map.
									id = subtree.ReadString();
									break;
								case "countryCode":
									// Country code and name are escaped and wrapped in quotes
									// here, so they can be placed straight into the lookup, UPDATE
									// and INSERT text.
									countryCode = "'" + escapeSql(subtree.ReadString()) + "'";
									break;
								case "customName":
									customName = "'" + escapeSql(subtree.ReadString()) + "'";
									break;
								case "managed":
									// Numeric and boolean fields pass through sqlValue. Any text
									// that is neither becomes the literal NULL in the statement.
									managed = sqlValue(subtree.ReadString());
									break;
								case "climateRegionId":
									climateRegionId = sqlValue(subtree.ReadString());
									break;
								case "soilTypeId":
									soilTypeId = sqlValue(subtree.ReadString());
									break;
								case "mfLandUse":
									mfLandUse = sqlValue(subtree.ReadString());
									break;
								case "mfTillage":
									mfTillage = sqlValue(subtree.ReadString());
									break;
								case "mfInput":
									mfInput = sqlValue(subtree.ReadString());
									break;
								case "annualEf":
									annualEf = sqlValue(subtree.ReadString());
									break;
								case "biomassCarbonLoss":
									biomassCarbonLoss = sqlValue(subtree.ReadString());
									break;
								case "biomassAccumulationRate":
									biomassAccumulationRate = sqlValue(subtree.ReadString());
									break;
								case "biomassCarbonStock":
									biomassCarbonStock = sqlValue(subtree.ReadString());
									break;
								case "biomassStock":
									biomassStock = sqlValue(subtree.ReadString());
									break;
								case "carbonFraction":
									carbonFraction = sqlValue(subtree.ReadString());
									break;
							}
						}
					}

					// An existing row is found by country code plus custom name, not by the
					// exported id. Ids from another database may refer to different rows.
					entryExists = "SELECT id FROM custom_other_land_type WHERE ";
					entryExists += "country_code = " + countryCode + " AND ";
					entryExists += "custom_name = " + customName;
					cmd.CommandText = entryExists;
					Object result = cmdExecutor.executeScalar(cmd);

					// The SELECT returns the first matching id, or null when nothing matches. Both
					// null and DBNull lead to the INSERT branch.
					if (result != null && result != DBNull.Value)
					{
						int clt_id = Convert.ToInt32(result);
						// The UPDATE leaves country_code and custom_name alone, because those two
						// values are the lookup key that found the row.
						entryExists = "UPDATE custom_other_land_type SET ";
						entryExists += "managed = " + managed + ", ";
						entryExists += "climate_region_id = " + climateRegionId + ", ";
						entryExists += "soil_type_id = " + soilTypeId + ", ";
						entryExists += "rschf_land_use = " + mfLandUse + ", ";
						entryExists += "rschf_tillage = " + mfTillage + ", ";
						entryExists += "rschf_input = " + mfInput + ", ";
						entryExists += "annual_ef = " + annualEf + ", ";
						entryExists += "biomass_carbon_loss = " + biomassCarbonLoss + ", ";
						entryExists += "biomass_accumulation_rate = " + biomassAccumulationRate + ", ";
						entryExists += "biomass_carbon_stock = " + biomassCarbonStock + ", ";
						entryExists += "biomass_stock = " + biomassStock + ", ";
						entryExists += "carbon_fraction = " + carbonFraction + " ";
						entryExists += "WHERE id = " + clt_id;
						cmd.CommandText = entryExists;
						cmdExecutor.executeNonQuery(cmd);
						// Each map entry goes from the id in the XML to the id in this database.
						// This lets other imported records rewrite their references to this land
						// type.
						LandType.LandTypeImportIds[(int)LandTypeEnum.CustomOtherLand].Add(Convert.ToInt32(id), clt_id);
					}
					else
					{
						// The INSERT has no reference_carbon_stock column, because the XML carries
						// no such value.
						entryExists = "INSERT INTO custom_other_land_type ";
						entryExists += "(country_code, custom_name, managed, climate_region_id, soil_type_id, ";
						entryExists += "rschf_land_use, rschf_tillage, rschf_input, annual_ef, ";
						entryExists += "biomass_carbon_loss, biomass_accumulation_rate, biomass_carbon_stock, biomass_stock, carbon_fraction)";
						entryExists += " VALUES (";
						entryExists += countryCode + ", ";
						entryExists += customName + ", ";
						entryExists += managed + ", ";
						entryExists += climateRegionId + ", ";
						entryExists += soilTypeId + ", ";
						entryExists += mfLandUse + ", ";
						entryExists += mfTillage + ", ";
						entryExists += mfInput + ", ";
						entryExists += annualEf + ", ";
						entryExists += biomassCarbonLoss + ", ";
						entryExists += biomassAccumulationRate + ", ";
						entryExists += biomassCarbonStock + ", ";
						entryExists += biomassStock + ", ";
						entryExists += carbonFraction + ")";
						cmd.CommandText = entryExists;
						cmdExecutor.executeNonQuery(cmd);
						// The identity result is cast straight to int, so the executor must return
						// a boxed Int32 for this line to succeed.
						entryExists = "SELECT @@IDENTITY FROM custom_other_land_type";
						cmd.CommandText = entryExists;
						LandType.LandTypeImportIds[(int)LandTypeEnum.CustomOtherLand].Add(Convert.ToInt32(id), (int)cmdExecutor.executeScalar(cmd));
					}
				}
			}
		}

		/// <summary>
		/// Deletes this instance from the database.
		/// </summary>
		public void Delete(string countryCode)
		{
			// Removes the type's row first, then every area, transition and worksheet row that
			// refers to this Id. All statements share one command and run in sequence.
			DbCommand cmd = CmdFactory.getDbCommand();

			string sql = string.Empty;

			// The country code is escaped once, and every quoted use below reuses this escaped
			// value.
			countryCode = escapeSql(countryCode);

			//delete from DB
			sql = "DELETE FROM custom_other_land_type WHERE id = " + Id;
			// The main row is deleted by Id alone, without a country filter.
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			//delete land use transitions
			sql = "DELETE FROM afolu_area_entry WHERE ";
			// An area entry is deleted when this type is either the initial or the final side of a
			// transition. In both cases the base land type id must match as well as the custom id.
			sql += "country_code = '" + countryCode + "' AND (";
			sql += "(land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + Id + ") OR ";
			sql += "(land_type_id_final = " + LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + Id + ")";
			sql += ")";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			//delete entries into annual land use time series
			sql = "DELETE FROM afolu_annual_area WHERE ";
			// The same initial-or-final test is applied to the annual area time series.
			sql += "country_code = '" + countryCode + "' AND (";
			sql += "(land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND land_type_custom_id_initial = " + Id + ") OR ";
			sql += "(land_type_id_final = " + LandTypeCommonData.LandType.Id + " AND land_type_custom_id_final = " + Id + ")";
			sql += ")";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			
			// 3B6
			sql = "DELETE FROM worksheet_3B6_1 WHERE ";
			// These three 3B6 tables are filtered without a country code. Rows whose initial id
			// matches are deleted only under ipcc_code 3.B.6.a, while rows whose final id matches
			// are deleted under any code.
			sql += "(ipcc_code = '3.B.6.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B6_2 WHERE ";
			sql += "(ipcc_code = '3.B.6.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B6_3 WHERE ";
			sql += "(ipcc_code = '3.B.6.a' AND clt_id_init = " + Id + ") OR clt_id_final = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3B1
			sql = "DELETE FROM worksheet_3B1_1 WHERE country_code = '" + countryCode + "' AND ";
			// The 3B1 tables are cleared only for rows of this country, under ipcc_code 3.B.1.b.v,
			// whose initial custom id is this type.
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B1_2 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B1_3 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B1_4 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B1_5 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			
			sql = "DELETE FROM worksheet_3B1_6 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B1_7 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.1.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			
			// 3B2
			sql = "DELETE FROM worksheet_3B2_3 WHERE country_code = '" + countryCode + "' AND ";
			// The 3B2 tables use the same pattern with ipcc_code 3.B.2.b.v.
			sql += "ipcc_code = '3.B.2.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B2_4 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.2.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B2_5 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.2.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B2_6 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.2.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3B3
			sql = "DELETE FROM worksheet_3B3_3 WHERE country_code = '" + countryCode + "' AND ";
			// The 3B3 tables use the same pattern with ipcc_code 3.B.3.b.v.
			sql += "ipcc_code = '3.B.3.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B3_4 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.3.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B3_5 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.3.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B3_2 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.3.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3B4
			sql = "DELETE FROM worksheet_3B4_1 WHERE country_code = '" + countryCode + "' AND ";
			// The 3B4 tables match on the initial base land type id together with the custom id,
			// instead of on an ipcc code.
			sql += "land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B4_2 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B4_3 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B4_5 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B4_6 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_initial = " + LandTypeCommonData.LandType.Id + " AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3B5
			sql = "DELETE FROM worksheet_3B5_1 WHERE country_code = '" + countryCode + "' AND ";
			// The 3B5 tables use the same pattern with ipcc_code 3.B.5.b.v.
			sql += "ipcc_code = '3.B.5.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B5_2 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.5.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B5_3 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.5.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
			sql = "DELETE FROM worksheet_3B5_4 WHERE country_code = '" + countryCode + "' AND ";
			sql += "ipcc_code = '3.B.5.b.v' AND clt_id_init = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3C1
			sql = "DELETE FROM worksheet_3C1 WHERE country_code = '" + countryCode + "' AND ";
			// The 3C tables hold no initial/final custom id pair. They are matched by country,
			// base land type id and a single custom type id column.
			sql += "land_type_id_final = " + LandTypeCommonData.LandType.Id + " AND ";
			sql += "land_type_custom_id  = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3C2
			sql = "DELETE FROM worksheet_3C2 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id = " + LandTypeCommonData.LandType.Id + " AND ";
			sql += "custom_land_type_id  = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3C3
			sql = "DELETE FROM worksheet_3C3 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id = " + LandTypeCommonData.LandType.Id + " AND ";
			sql += "custom_land_type_id  = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3C4
			sql = "DELETE FROM worksheet_3C4_2 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_final = " + LandTypeCommonData.LandType.Id + " AND ";
			sql += "land_type_custom_id  = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3C5
			sql = "DELETE FROM worksheet_3C5 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_final = " + LandTypeCommonData.LandType.Id + " AND ";
			sql += "land_type_custom_id  = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			// 3C7
			sql = "DELETE FROM worksheet_3C7 WHERE country_code = '" + countryCode + "' AND ";
			sql += "land_type_id_final = " + LandTypeCommonData.LandType.Id + " AND ";
			sql += "land_type_custom_id  = " + Id;
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Determines whether a custom land type with the same name already exists in the database for the same country.
		/// 
		/// - true if custom land type exists
		/// - else false
		/// </summary>
		public bool NameExists()
		{
			// Counts other rows of this country that have the same custom name. Excluding its own
			// Id lets a stored record be saved again without matching itself.
			DbCommand cmd = CmdFactory.getDbCommand();

			string sql = string.Empty;

			sql = "SELECT COUNT(*) FROM custom_other_land_type WHERE ";
			sql += "country_code = '" + LandTypeCommonData.Country.Code + "' AND ";
			sql += "custom_name = '" + escapeSql(LandTypeCommonData.CustomName) + "' AND ";
			// For an unsaved instance the condition becomes id <> -1, so every row with that name
			// in the country counts. For example, two existing "Unmanaged" rows give a count of 2
			// and a result of true.
			sql += "id <> " + Id;

			cmd.CommandText = sql;

			// The count is cast straight to int, so the executor must return a boxed Int32.
			return ((int)CmdExecutor.executeScalar(cmd) > 0);
		}

		#endregion

		/// <summary>
		/// Gets or sets the land use factor.
		/// </summary>
		/// <value>The land use factor.</value>
		public double RelativeStockChangeFactorLandUse { get; set; }
		/// <summary>
		/// Gets or sets the tillage factor.
		/// </summary>
		/// <value>The tillage factor.</value>
		public double RelativeStockChangeFactorTillage { get; set; }
		/// <summary>
		/// Gets or sets the input factor.
		/// </summary>
		/// <value>The input factor.</value>
		public double RelativeStockChangeFactorInput { get; set; }
		/// <summary>
		/// Gets or sets the default annual emission factor.
		/// </summary>
		/// <value>The default annual emission fator.</value>
		public double AnnualEmissionFactor { get; set; }
		/// <summary>
		/// Gets or sets the reference carbon stock.
		/// </summary>
		/// <value>The reference carbon stock.</value>
		public double ReferenceCarbonStock { get; set; }
		/// <summary>
		/// Gets or sets the biomass carbon loss.
		/// </summary>
		/// <value>The biomass carbon loss.</value>
		public double BiomassCarbonLoss { get; set; }
		/// <summary>
		/// Gets or sets the biomass accumulation rate.
		/// </summary>
		/// <value>The biomass accumulation rate.</value>
		public double BiomassAccumulationRate { get; set; }
		/// <summary>
		/// Gets or sets the biomass carbon stock.
		/// </summary>
		/// <value>The biomass carbon stock.</value>
		public double BiomassCarbonStock { get; set; }
		/// <summary>
		/// Gets or sets the biomass stock.
		/// </summary>
		/// <value>The biomass stock.</value>
		public double BiomassStock { get; set; }
		/// <summary>
		/// Gets or sets the carbon fraction.
		/// </summary>
		/// <value>The carbon fraction.</value>
		public double CarbonFraction { get; set; }

		#region IReproduceable<ICustomLandType> Members

		/// <summary>
		/// The result has no OriginalValue, unlike the result of CreateCopy. IsDirty, Reset and
		/// CreateSnapshot must not be called on it until a crate is assigned.
		/// </summary>
		public ICustomLandType Reproduce()
		{
			CustomLandTypeOtherLand myCopy = new CustomLandTypeOtherLand(this);
			return myCopy;
		}

		#endregion

		#region IContentComparator<ICustomLandType> Members

		/// <summary>
		/// The is-check also rejects null, so a null source raises the same
		/// ArgumentOutOfRangeException as a source of another type.
		/// </summary>
		public void RestoreValues(ICustomLandType source)
		{
			//cast guard
			if (!(source is CustomLandTypeOtherLand))
			{
				throw new ArgumentOutOfRangeException("Unable to restore values from another type");
			}
			CustomLandTypeOtherLand sourceAsThisType = (CustomLandTypeOtherLand)source;
			// Only the data properties are overwritten. OriginalValue keeps pointing at the
			// existing crate.
			copy(sourceAsThisType, this);
		}

		/// <summary>
		/// Any argument that is not a CustomLandTypeOtherLand, including null, returns false
		/// instead of throwing.
		/// </summary>
		public bool EqualContent(ICustomLandType item2Compare)
		{
			//cast guard
			if (!(item2Compare is CustomLandTypeOtherLand))
			{
				return false;
			}
			CustomLandTypeOtherLand cltOtherland = (CustomLandTypeOtherLand)item2Compare;
			// Id is not compared, so two records with different ids but identical data count as
			// equal. Doubles are compared exactly: 0.5 and 0.50000001 count as different.
			return (LandTypeCommonData.EqualContent(cltOtherland.LandTypeCommonData) &&
				this.RelativeStockChangeFactorLandUse == cltOtherland.RelativeStockChangeFactorLandUse &&
				this.RelativeStockChangeFactorTillage == cltOtherland.RelativeStockChangeFactorTillage &&
				this.RelativeStockChangeFactorInput  == cltOtherland.RelativeStockChangeFactorInput &&
				this.AnnualEmissionFactor == cltOtherland.AnnualEmissionFactor &&
				this.BiomassCarbonStock == cltOtherland.BiomassCarbonStock &&
				this.BiomassCarbonLoss == cltOtherland.BiomassCarbonLoss &&
				this.BiomassAccumulationRate == cltOtherland.BiomassAccumulationRate &&
				this.ReferenceCarbonStock == cltOtherland.ReferenceCarbonStock &&
				this.BiomassStock == cltOtherland.BiomassStock &&
				this.CarbonFraction == cltOtherland.CarbonFraction);
		}

		#endregion

		#region IVersionControl<ICustomLandType> Members

		/// <summary>
		/// This is null on instances made by the copy constructor until a crate is assigned.
		/// Instances from the public constructor and from CreateCopy always have one.
		/// </summary>
		public StateCrate<ICustomLandType> OriginalValue { get; private set; }

		/// <summary>
		/// The crate compares this instance's current data with the state it keeps.
		/// </summary>
		public bool IsDirty
		{
			get { return OriginalValue.IsDirty(this); }
		}

		/// <summary>
		/// Values are restored through the crate, which can call back into RestoreValues on this
		/// instance.
		/// </summary>
		public void Reset()
		{
			OriginalValue.RestoreFromOriginal(this);
		}

		/// <summary>
		/// After this call, IsDirty measures changes from the current values instead of the earlier
		/// baseline.
		/// </summary>
		public void CreateSnapshot()
		{
			OriginalValue.CreateSnapshot(this);
		}

		#endregion

		/// <summary>
		/// Initializes the "default" custom land types for the current country.
		/// We need at least one object per land type to enable a complete land use matrix.
		/// </summary>
		public static void InitializeDefaultData()
		{
			// Nothing is seeded when no country is selected or when the country code is "000".
			if (SharedItems.Instance.Country == null || SharedItems.Instance.Country.Code == "000")
			{
				return;
			}

			ICommandFactory cmdFactory = DatabaseManager.Instance.CommandFactory;
			CommandExecutor cmdExecutor = DatabaseManager.Instance.CommandExecutor;

			DbCommand cmd = cmdFactory.getDbCommand();

			string sql = string.Empty;

			//first check wethe there are clt's present already
			sql = "SELECT count(*) FROM custom_other_land_type WHERE ";
			sql += "country_code = '" + SharedItems.Instance.Country.Code + "'";
			cmd.CommandText = sql;

			// Seeding runs only when the country has no rows yet, so repeated calls do not add
			// more default rows.
			if ((int)cmdExecutor.executeScalar(cmd) > 0)
			{
				return;
			}

			// The default row fills only country, name and managed. Managed is set to 0 and all
			// coefficient columns take whatever defaults the table defines.
			sql = "INSERT INTO custom_other_land_type (country_code, custom_name, managed) VALUES (";
			sql += "'" + SharedItems.Instance.Country.Code + "', 'Unmanaged', 0)";
			cmd.CommandText = sql;

			// This call runs the command directly on the DbCommand, not through the shared
			// CommandExecutor used elsewhere in the class.
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Return custom land name as string
		/// </summary>
		public override string ToString()
		{
			// This reads straight from LandTypeCommonData, so the common data must be set before
			// an instance is shown as text.
			return LandTypeCommonData.CustomName;
		}

		/// <summary>
		/// Doubles single quotes so a text can be placed inside a quoted SQL literal.
		/// </summary>
		private static string escapeSql(string value)
		{
			// Each single quote is doubled: "Farmer's plot" becomes "Farmer''s plot". A null input
			// stays null, and string concatenation then adds nothing between the quotes.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the value if it is a number or a boolean, otherwise NULL.
		/// </summary>
		private static string sqlValue(string value)
		{
			double number;
			bool flag;
			// NumberStyles.Float allows surrounding spaces, a sign, a decimal point and an
			// exponent. For example, " 0.8 " parses and is returned as "0.8", "True" passes
			// bool.TryParse and is returned unchanged, and "" or "abc" becomes NULL.
			if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) || bool.TryParse(value, out flag))
			{
				return value.Trim();
			}
			return "NULL";
		}
	}
}
