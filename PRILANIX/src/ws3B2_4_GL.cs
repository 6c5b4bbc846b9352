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
	/// Summary description for ws3B2_4_GL.
	/// </summary>
	/// This class is a subclass of the AWorksheetExt class.
	/// This class implements the data management and calculation
	/// methods for each worksheet of Artificial Subcategory "Cropland - Grassland" (3B2 - 4) 
	/// Worksheets names prefix "ws[IpccCategoryCode]_" 
	/// XML elements names prefix "worksheets[countryCode]"
	/// All overridden methods have documentation in AWorksheetExt.cs
	internal class ws3B2_4_GL : AWorksheetExt, ICarbonStockChange, IDataResetable
	{
		/// <summary>
		/// Constructor. Initializes base fields and creates TableInfos as needed
		/// </summary>
		/// <param name="worksheetName">name of the worksheet object</param>
		/// <param name="xmlElementName">stem for xml elements containing each data field</param>
		public ws3B2_4_GL(string worksheetName, string xmlElementName) : base(worksheetName, xmlElementName)
		{
		}

		/// <summary>
		/// Empty. 3B2 has no aggregate data
		/// </summary>
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			//nothing to do for this worksheet
		}

		/// <summary>
		/// Empty. 3B2 has no aggregate data
		/// </summary>
		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
			//nothing to do for this worksheet
		}

		/// <summary>
		/// Empty. 3B2 has no aggregate data
		/// </summary>
		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
			//nothing to do for this worksheet
		}

		/// <summary>
		/// Inserts records into the worksheet_3B2_4_GL table as duplicates of the source inventory's records.
		/// </summary>
		/// <param name="sourceInventory">the source inventory</param>
		/// <param name="targetInventory">the target inventory</param>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
			// Only inventory_id is filtered, so the rows of every country and IPCC code in the
			// source inventory are copied. The target id is written as a literal in the SELECT
			// list. record_id is not in the column list.
			DbCommand cmd = CmdFactory.getDbCommand();

			string cmdText = string.Empty;
			cmdText = "INSERT INTO worksheet_3B2_4_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
			cmdText += "growth_rate, cs_removed, documentation) ";
			cmdText += "SELECT " + targetInventory.InventoryId.ToString() + ", country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
			cmdText += "growth_rate, cs_removed, documentation ";
			cmdText += "FROM worksheet_3B2_4_GL WHERE ";
			cmdText += "inventory_id = " + sourceInventory.InventoryId.ToString();
			cmd.CommandText = cmdText;

			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Initializes the display data table.  Does the column initialization for the IpccDataTable.
		/// Encapsulates the comparable methode in the 2006IPCC.Worksheet implementation.
		/// </summary>
		/// <param name="ipccDataTable">the IpccDataTable that will display worksheet data</param>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();
			DataColumn dataColumn = null;

            // The conversion data is loaded only when empty. LandTypeIdInitial, used below for the
            // custom-name subquery, depends on it.
            if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
            {
                ShrItems.IpccCategory.FillLandTypeConversionData();
            }

            // RowIdentifier and Parameters are rebuilt together with the columns, so repeated
            // calls do not pile up parameters.
            RowIdentifier = new TimeseriesRowIdentifier(ipccDataTable.TableName);
            Parameters.Clear();

			dataColumn = new DataColumn("record_id", System.Type.GetType("System.Int32"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("LandTypeInit", System.Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("CustomLandTypeInit", System.Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // The Expression is a subquery tied to this table's clt_id_init. It looks up the
            // custom name in the table of the category's initial land type.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                dataColumn.Table.TableName,
                "cltInit",
                SubcategoriesForReportingYear,
                "clt_id_init")
            {
                Expression = "(SELECT clt.custom_name FROM "
                    + LandTypeCommonData.GetTableNameByLandTypeId(
                    ShrItems.IpccCategory.LandTypeIdInitial)
                + " clt WHERE clt.ID = " + ipccDataTable.TableName
                + ".clt_id_init)"
            });

            dataColumn = new DataColumn("LandTypeFinal", System.Type.GetType("PRILANIX.LandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            dataColumn = new DataColumn("CustomLandTypeFinal", System.Type.GetType("PRILANIX.ICustomLandType"));
            dataColumn.ReadOnly = true;
            ipccDataTable.Columns.Add(dataColumn);

            // The final custom name always comes from custom_cropland_type, because cropland is
            // the only final land type here.
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, int>(
                dataColumn.Table.TableName,
                "cltFinal",
                SubcategoriesForReportingYear,
                "clt_id_final")
            {
                Expression = "(SELECT clt.custom_name FROM custom_cropland_type clt"
                    + " WHERE clt.ID = " + ipccDataTable.TableName + ".clt_id_final)"
            });

			dataColumn = new DataColumn("vegetation", System.Type.GetType("System.String"));
            // The empty default keeps the (string) casts on vegetation from failing on rows where
            // it was never set.
            dataColumn.DefaultValue = "";
			ipccDataTable.Columns.Add(dataColumn);
            RowIdentifier.Parameters.Add(new RowIdentifierParameter<string, string>(
                dataColumn,
                VegetationType
            ));

			// area and carbon_fraction are read-only because they come from the annual area table
			// and the cropland custom type, not from worksheet_3B2_4_GL.
			dataColumn = new DataColumn("area", System.Type.GetType("System.Double"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);

			// stocks_before_conv can be edited, but ModifyRow never saves it. It is always
			// refilled from the initial grassland type.
			dataColumn = new DataColumn("stocks_before_conv", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn("carbon_fraction", System.Type.GetType("System.Double"));
			dataColumn.ReadOnly = true;
			ipccDataTable.Columns.Add(dataColumn);
            
			dataColumn = new DataColumn("growth_rate", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                dataColumn,
                GrowthRate,
                ParameterType.Other));

			dataColumn = new DataColumn("cs_removed", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);
            Parameters.Add(new TimeseriesParameter<double?, int>(
                dataColumn,
                CarbonStockRemoved,
                ParameterType.Other));

			dataColumn = new DataColumn("carbon_change", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(dataColumn);

			dataColumn = new DataColumn("documentation", System.Type.GetType("System.String"));
			dataColumn.AllowDBNull = true;
			ipccDataTable.Columns.Add(dataColumn);

		}

		/// <summary>
		/// See <see cref="AWorksheetExt.FillWorksheetData"/>
		/// </summary>
		/// <param name="ipccDataTable"></param>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string cmdText = "";

			// now update ipccTable with all of the data for the current inventory						
			ipccDataTable.Clear();
            		
			try
			{
				LandType ltInitial = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdInitial);
				LandType ltFinal = Managers.MngLandType.GetItem(ShrItems.IpccCategory.LandTypeIdFinal);

				//check for missing transitions
				foreach (ICustomLandType cltIinit in ltInitial.ListCustomLandType)
				{
					foreach (ICustomLandType cltIfinal in ltFinal.ListCustomLandType)
					{
						//only look at those land types that have been set as managed
						if (cltIfinal.LandTypeCommonData.Managed)
						{
							//check if transition is invalid, and then delete if it is
							if (!LandTypeCommonData.IsTransissionValid(cltIinit, cltIfinal))
							{
								LandTypeCommonData.DeleteTransition("worksheet_3B2_4_GL", cltIinit, cltIfinal);
							}
							else
							{
								InitializeData(ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode, cltIinit, cltIfinal);
							}
						}
					}
				}

				// ORDER BY keeps the records of one pair together, which the subtotal tracking
				// below depends on. The LEFT JOIN keeps worksheet rows that have no annual area
				// record, and their area is then DBNull.
				cmdText = "SELECT a.record_id, a.clt_id_init, a.clt_id_final, a.vegetation, ";
				cmdText += "a.growth_rate, a.cs_removed, ";
				cmdText += "a.documentation, b.area_change AS area ";
				cmdText += "FROM worksheet_3B2_4_GL a ";
				cmdText += "LEFT JOIN afolu_annual_area b ON (";
				cmdText += "b.inventory_id = a.inventory_id AND ";
				cmdText += "b.country_code = a.country_code AND ";
				cmdText += "b.land_type_id_initial = " + ltInitial.Id.ToString() + " AND ";
				cmdText += "b.land_type_id_final = " + ltFinal.Id.ToString() + " AND ";
				cmdText += "b.land_type_custom_id_initial = a.clt_id_init AND ";
				cmdText += "b.land_type_custom_id_final = a.clt_id_final) ";
				cmdText += "WHERE ";
				cmdText += "a.inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
				cmdText += "a.country_code = '" + ShrItems.Country.Code + "' AND ";
                cmdText += "a.ipcc_code = '" + ShrItems.IpccCategory.IpccCode + "' ";
				cmdText += "ORDER BY a.clt_id_init, a.clt_id_final, a.vegetation";

				cmd.CommandText = cmdText;

				// need to add subtotal rows to the table so we have to track change of groups
				int prevCltIdFinal = -1;
				int prevCltIdInit = -1;
				DataRow dataRow = null;

				// read the results
				CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
				{
					if (prevCltIdInit == -1)
					{
						prevCltIdInit = (int)rd["clt_id_init"];
					}

					if (prevCltIdFinal == -1)
					{
						prevCltIdFinal = (int)rd["clt_id_final"];
					}

					// this will track the subtotals, when we get to the end of the set, also do last subtotal
					if (prevCltIdInit != (int)rd["clt_id_init"] || prevCltIdFinal != (int)rd["clt_id_final"])
					{
						dataRow = ipccDataTable.NewRow();
						dataRow["vegetation"] = "Subtotal";
						ipccDataTable.Rows.Add(dataRow);
						prevCltIdInit = (int)rd["clt_id_init"];
						prevCltIdFinal = (int)rd["clt_id_final"];
					}

                    CustomLandTypeGrassland cltInitial = ltInitial.GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeGrassland;
                    CustomLandTypeCropland cltFinal = ltFinal.GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeCropland;
                    
                    // Returning from the delegate skips only this record, and the reader goes on
                    // to the next one; a record whose initial type is no grassland is left out.
                    if (cltInitial == null || cltFinal == null)
                        return;

					dataRow = ipccDataTable.NewRow();
					dataRow["record_id"] = rd["record_id"];
					
					dataRow["LandTypeInit"] = ltInitial;
					dataRow["LandTypeFinal"] = ltFinal;
                    dataRow["CustomLandTypeInit"] = cltInitial;
                    dataRow["CustomLandTypeFinal"] = cltFinal;
					dataRow["vegetation"] = rd["vegetation"];
					dataRow["area"] = rd["area"];

					// Any vegetation other than exactly "Herbaceous" takes the woody stock.
					if ((string)rd["vegetation"] == "Herbaceous")
						dataRow["stocks_before_conv"] = cltInitial.BiomassStockHerb;
					else
						dataRow["stocks_before_conv"] = cltInitial.BiomassStockWoody;
					
					dataRow["carbon_fraction"] = cltFinal.CarbonFraction;
					dataRow["growth_rate"] = rd["growth_rate"];
					dataRow["cs_removed"] = rd["cs_removed"];
					dataRow["documentation"] = rd["documentation"];

					ipccDataTable.Rows.Add(dataRow);
				});

				// the loop ended so the last subtotal has not been written
				if (ipccDataTable.Rows.Count > 1)
				{
					dataRow = ipccDataTable.NewRow();
					dataRow["vegetation"] = "Subtotal";
					ipccDataTable.Rows.Add(dataRow);
				}						
			}
			catch (Exception ex)
			{
				// this exception will be handled in the CurrentCountry and 
				// AggregateWorksheetDataTable properties in MainControl.cs
				throw ex;
			}
		}

		/// <summary>
		/// Cannot add rows in UI - null implementation 
		/// </summary>
		/// <param name="row">row to commit to the database</param>
		protected override void AddRow(DataRow row)
		{
			// this should never get called
		}

		/// <summary>
		/// Updates the <code>worksheet_3B2_4_GL</code> table by the values in the selected row.
		/// </summary>
		/// <param name="row">Data row containing current values for the selected row</param>
		protected override void ModifyRow(DataRow row)
		{
			// don't execute if this is a subtotal row
			if ((string)row["vegetation"] == "Subtotal")
				return;

			string SetClause = "";
			DbCommand cmd = CmdFactory.getDbCommand();

			SetClause = "UPDATE worksheet_3B2_4_GL SET ";
			// Only growth_rate, cs_removed and documentation are saved. All other columns are
			// derived when the table is filled.
			SetClause += "growth_rate = " + Utilities.FormatNumberToQueryValue(row["growth_rate"]) + ", ";
			SetClause += "cs_removed = " + Utilities.FormatNumberToQueryValue(row["cs_removed"]) + ", ";
			SetClause += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			SetClause += "WHERE record_id = " + row["record_id"].ToString();

			cmd.CommandText = SetClause;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Cannot delete rows in UI - null implementation
		/// </summary>
		/// <param name="row"></param>
		protected override void DeleteRow(DataRow row)
		{
			// this should never get called
		}

		/// <summary>
		/// Empty, no emission factor data for this worksheet
		/// </summary>
		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}

		/// <summary>
		/// Empty, no emission factor data for this worksheet
		/// </summary>
		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}

		/// <summary>
		/// Compute worksheet emissions/removals for given year and list of Ipcc Category Codes
		/// </summary>
		/// <param name="inventoryYear">Year (ie 1990, 2002) for computation in countries currently selected ExtInventory</param>
		/// <param name="ipccCodeList">list of Ipcc Code to compute emission for </param>
		/// <returns>an Emission object with computation results</returns>
		public override Emission ComputeEmissions(
            short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
            return ComputeEmissions(inventoryYear, ipccCodeList, gasId, "");
        }
        private Emission ComputeEmissions(
            short inventoryYear, ArrayList ipccCodeList, short gasId, string ipccCode96)
        {
            // this worksheet has no emissions -return zero
            if (gasId != 1)
                return new Emission(gasId, 0, "Gg");

            Emission totalEmissions = new Emission((short)1, 0, "Gg");
            int inventoryId = 0;

            try
            {
                // attempt to get a valid inventory id with the calendar year
                inventoryId = Inventory.GetIdByYear(inventoryYear);
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return totalEmissions;
            }

            // could change to join if this becomes very slow
            foreach (string ipccCode in ipccCodeList)
            {
                IList<CarbonStockData> csDataList    // t
                    = GetCarbonStockData(inventoryId, ShrItems.Country.Code, ipccCode, ipccCode96);

                totalEmissions += CarbonStockData.ComputeEmissions(csDataList);
            }

            return totalEmissions;
        }

        /// <summary>
        /// This worksheet along with its subsector have no emissions and therefore have no activities.
        /// </summary>
        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
        {
            // Returns null, not an empty list, so callers must check for null.
            return null;
        }

		/// <summary>
		/// Reads the activity data uncertainty limits stored for the category
		/// </summary>
		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			cmdText = "SELECT ad_u_lower, ad_u_upper FROM uncertainty_ad_ext WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			// Both the activity and the emission factor uncertainty rows are keyed by the
			// worksheet value 'worksheet_3B2_1'. The Fill and Save methods have to use the same
			// value to find each other's rows.
			cmdText += "worksheet = 'worksheet_3B2_1'";

			cmd.CommandText = cmdText;
			// If no row matches, the limits keep their previous values. If several rows match, the
			// last one read wins.
			CmdExecutor.executeReader(cmd, 
				delegate(IDataRecord data)
				{
					adLimits.LowerLimit = (double)data["ad_u_lower"];
					adLimits.UpperLimit = (double)data["ad_u_upper"];
				});
		}

		/// <summary>
		/// Reads the emission factor uncertainty limits stored for the category and gas
		/// </summary>
		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			cmdText = "SELECT ef_u_lower, ef_u_upper FROM uncertainty_ef_ext WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + param.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B2_1' AND ";
			cmdText += "gas_id = " + param.Gas.Id.ToString();

			cmd.CommandText = cmdText;
			CmdExecutor.executeReader(cmd, 
				delegate(IDataRecord data)
				{
					efLimits.LowerLimit = (double)data["ef_u_lower"];
					efLimits.UpperLimit = (double)data["ef_u_upper"];
				});
		}

		/// <summary>
		/// Updates, or inserts if missing, the activity data uncertainty limits for the category
		/// </summary>
		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			cmdText = "UPDATE uncertainty_ad_ext SET ";
			cmdText += "ad_u_lower = " + Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
			cmdText += "ad_u_upper = " + Utilities.ToCultureInvariantString(adLimits.UpperLimit) + " ";
			cmdText += "WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B2_1'";

			cmd.CommandText = cmdText;
			// This works as an upsert: the row is updated first, and a new one is inserted only
			// when no row was updated.
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				cmdText = "INSERT INTO uncertainty_ad_ext (country_code, inventory_id, ipcc_code, worksheet, ad_u_lower, ad_u_upper) VALUES (";
				cmdText += "'" + ShrItems.Country.Code + "', ";
				cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				cmdText += "'" + param.IpccCategory.IpccCode + "', ";
				cmdText += "'worksheet_3B2_1', ";
				cmdText += Utilities.ToCultureInvariantString(adLimits.LowerLimit) + ", ";
				cmdText += Utilities.ToCultureInvariantString(adLimits.UpperLimit) + ")";

				cmd.CommandText = cmdText;
				CmdExecutor.executeNonQuery(cmd);
			}

			return;
		}

		/// <summary>
		/// Updates, or inserts if missing, the emission factor uncertainty limits for the category and gas
		/// </summary>
		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			cmdText = "UPDATE uncertainty_ef_ext SET ";
			cmdText += "ef_u_lower = " + Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
			cmdText += "ef_u_upper = " + Utilities.ToCultureInvariantString(efLimits.UpperLimit) + " ";
			cmdText += "WHERE ";
			cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
			cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + param.IpccCategory.IpccCode + "' AND ";
			cmdText += "worksheet = 'worksheet_3B2_1' AND ";
			cmdText += "gas_id = " + param.Gas.Id.ToString();

			cmd.CommandText = cmdText;
			if (CmdExecutor.executeNonQuery(cmd) == 0)
			{
				cmdText = "INSERT INTO uncertainty_ef_ext (country_code, inventory_id, ipcc_code, worksheet, gas_id, ef_u_lower, ef_u_upper) VALUES (";
				cmdText += "'" + ShrItems.Country.Code + "', ";
				cmdText += ShrItems.CurrentInventory.InventoryId.ToString() + ", ";
				cmdText += "'" + param.IpccCategory.IpccCode + "', ";
				cmdText += "'worksheet_3B2_1', ";
				cmdText += param.Gas.Id.ToString() + ", ";
				cmdText += Utilities.ToCultureInvariantString(efLimits.LowerLimit) + ", ";
				cmdText += Utilities.ToCultureInvariantString(efLimits.UpperLimit) + ")";

				cmd.CommandText = cmdText;
				CmdExecutor.executeNonQuery(cmd);
			}
			return;
		}

		/// <summary>
		/// Overridden to add XML data for the worksheet records of the given category
		/// </summary>
		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
			XmlElement xmlRecordElement, xmlElement, xmlDataElement;
			DbCommand cmd = CmdFactory.getDbCommand();
			// A null database value is exported as an empty element with nil="true" in the XML
			// Schema instance namespace, and SaveXmlRecord turns it back into NULL.
			string SCHEMA_INSTANCE_URI = "http://www.w3.org/2001/XMLSchema-instance";
            string cmdText = "SELECT clt_id_init, clt_id_final, vegetation, growth_rate, cs_removed, documentation ";
            cmdText += "FROM worksheet_3B2_4_GL WHERE ";
            cmdText += "inventory_id = " + ShrItems.CurrentInventory.InventoryId.ToString() + " AND ";
            cmdText += "country_code = '" + ShrItems.Country.Code + "' AND ";
            cmdText += "ipcc_code = '" + ipccCode + "'";
			cmd.CommandText = cmdText;

			CmdExecutor.executeReader(cmd, 
				delegate(IDataRecord rd)
				{
					xmlRecordElement = xmlRootElement.OwnerDocument.CreateElement("record");
                    // The child elements are written in the same order that SaveXmlRecord reads
                    // them back. Changing the order here breaks import.
                    xmlElement = xmlRootElement.OwnerDocument.CreateElement("worksheet3B24GL");

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("countryCode");
                    xmlDataElement.InnerText = ShrItems.Country.Code;
                    xmlElement.AppendChild(xmlDataElement);

                    xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
                    xmlDataElement.InnerText = ipccCode;
                    xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdInit");
					xmlDataElement.InnerText = rd["clt_id_init"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("cltIdFinal");
					xmlDataElement.InnerText = rd["clt_id_final"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("vegetation");
					xmlDataElement.InnerText = rd["vegetation"].ToString();
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("growthRate");
					// Numbers are written in invariant culture so the import parses them the same
					// way on any locale.
					if (rd["growth_rate"] != DBNull.Value)
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["growth_rate"]);
					else
						xmlDataElement.SetAttribute("nil", SCHEMA_INSTANCE_URI, "true");
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("csRemoved");
					if (rd["cs_removed"] != DBNull.Value)
						xmlDataElement.InnerText = Utilities.ToCultureInvariantString(rd["cs_removed"]);
					else
						xmlDataElement.SetAttribute("nil", SCHEMA_INSTANCE_URI, "true");
					xmlElement.AppendChild(xmlDataElement);

					xmlDataElement = xmlRootElement.OwnerDocument.CreateElement("documentation");
					if (rd["documentation"] != DBNull.Value)
						xmlDataElement.InnerText = (string)rd["documentation"];
					else
						xmlDataElement.SetAttribute("nil", SCHEMA_INSTANCE_URI, "true");
					xmlElement.AppendChild(xmlDataElement);

					xmlRecordElement.AppendChild(xmlElement);
					xmlRootElement.AppendChild(xmlRecordElement);
				});
		}

		/// <summary>
		/// Overridden to add XML data read for saving to database
		/// </summary>
		public override void SaveXmlRecord(
            XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			string cmdText;
			DbCommand cmd = CmdFactory.getDbCommand();
            
			// country
			xmlRecord.ReadToFollowing("countryCode");
			string countryCode = xmlRecord.ReadString();
            
			// ipcc code
			xmlRecord.ReadToFollowing("ipccCode");
			string ipcc = xmlRecord.ReadString();
			// Records of categories not in ipccList are skipped before handleIpccCode, so only
			// imported categories are signalled.
			if (!ipccList.Contains(ipcc))
				return;

			// signal that we have an ipcc code in this import file
            handleIpccCode(ipcc);

			// 
			// data
			//
			string clt_id_init, clt_id_final, vegetation, growth_rate, cs_removed, documentation;

            // ws
            IpccCategory ipccCategory = Managers.MngIpccCategory.GetItem(ipcc);
            if (ipccCategory.LandTypeConversionDataEmpty)
            {
                ipccCategory.FillLandTypeConversionData();
            }
            int landTypeId = ipccCategory.LandTypeIdInitial;  // from ws3b2_5
			
			// cltIdInit
			xmlRecord.ReadToFollowing("cltIdInit");
			clt_id_init = xmlRecord.ReadString();		

			// cltIdFinal
			xmlRecord.ReadToFollowing("cltIdFinal");
			clt_id_final = xmlRecord.ReadString();		

			// vegetation
			xmlRecord.ReadToFollowing("vegetation");
			vegetation = "'" + Quote(xmlRecord.ReadString()) + "'";		
			
			// growthRate
			xmlRecord.ReadToFollowing("growthRate");
			// The nil attribute has to be read while the reader is on the element, before
			// ReadString moves past it. GetAttribute matches the qualified name, so the file must
			// use the prefix xsi for the schema-instance namespace.
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				growth_rate = "NULL";
			}
			else
			{
				// float value for double != float value
				growth_rate = ToQueryNumber(xmlRecord.ReadString());
			}

			// csRemoved
			xmlRecord.ReadToFollowing("csRemoved");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				cs_removed = "NULL";
			}
			else
			{
				cs_removed = ToQueryNumber(xmlRecord.ReadString());
			}

			// documentation
			xmlRecord.ReadToFollowing("documentation");
			if (xmlRecord.GetAttribute("xsi:nil") == "true")
			{
				documentation = "NULL";
			}
			else
			{
				documentation = "'" + Quote(xmlRecord.ReadString()) + "'";
			}	

			// only save if the IDs are available in land type import table, anything else then transitions
			// are invalid
            if (LandType.LandTypeImportIds[landTypeId].ContainsKey(Convert.ToInt32(clt_id_init))
				&& LandType.LandTypeImportIds[2].ContainsKey(Convert.ToInt32(clt_id_final)))
			{

				// create InitializeData insert statement
				cmdText = "INSERT INTO worksheet_3B2_4_GL (inventory_id, country_code, ipcc_code, clt_id_init, clt_id_final, ";
				cmdText += "vegetation, growth_rate, cs_removed, documentation) VALUES (";
				// The country code comes from the file, not from the current country.
				cmdText += ShrItems.CurrentInventory.InventoryId + ", '" + Quote(countryCode) + "', '" + ipcc + "', ";
				cmdText += LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(clt_id_init)] + ", ";
			    cmdText += LandType.LandTypeImportIds[2][Convert.ToInt32(clt_id_final)] + ", ";
				cmdText += vegetation + ", " + growth_rate + ", " + cs_removed + ", ";
				cmdText += documentation + ")";
				cmd.CommandText = cmdText;

				CmdExecutor.executeNonQuery(cmd);

				// Initialize - a call to initialize the db will attempt to insert or update a record 
				// only if there is not already a record in the DB with the same country_code, inventory_id and ipcc_code
				InitializeData(countryCode, ipcc, Managers.MngLandType.GetItem(landTypeId).GetCustomLandType(LandType.LandTypeImportIds[landTypeId][Convert.ToInt32(clt_id_init)]), Managers.MngLandType.GetItem(2).GetCustomLandType( LandType.LandTypeImportIds[2][Convert.ToInt32(clt_id_final)]));
			}							
		}

		/// <summary>
		/// Clears the db for all years by ipcc category
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string cmdText = string.Empty;

			// Rows are deleted for the import country code, not for the current country.
			cmdText = "DELETE FROM worksheet_3B2_4_GL WHERE ";
			cmdText += "country_code = '" + LandType.LandTypeImportCountryCode + "' AND ";
			cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
			cmdText += "ipcc_code = '" + ipccCode + "'";

			cmd.CommandText = cmdText;
			CmdExecutor.executeNonQuery(cmd);
		}

        public override void AddEmissions(
            DataRow row, short year, IpccAggList ipccAggList)
        {
            // The CO2 from this worksheet is added to what the row already holds, so em_co2 must
            // already contain a non-null double.
            row["em_co2"] = (double)row["em_co2"] +
                ComputeEmissions(
                    year, ipccAggList.IpccCodeList, 1, ipccAggList.IpccCode96)
                .ToGg().Value;
        }

        /// <summary>
        /// 3B2 does not have a t1 and t2 relationship
        /// </summary>
        public override void FillUncertaintyAnalysisDataTable(
            UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
        {
        }

        /// <summary>
        /// Returns true as soon as any row exists for the pair in that inventory, whatever its
        /// vegetation. If only one of the two vegetation rows exists, the other is not seeded
        /// again.
        /// </summary>
        public bool DataInitialized(
                                    string countryCode,
                                    int    inventoryId,
                                    string ipccCode,
                                    ICustomLandType cltI,
                                    ICustomLandType cltF
                                )
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // the worksheets 3B2_4 and 3B2_5 need to be initialized and therefore we need some
            // special initialization methods.  These sheets represent the same results but are
            // calculated differently so the initialization is a mess.
            cmdText = "SELECT COUNT(*) FROM worksheet_3B2_4_GL WHERE ";
            cmdText += "inventory_id = " + inventoryId.ToString() + " AND ";
            cmdText += "country_code = '" + Quote(countryCode) + "' AND ";
            cmdText += "ipcc_code = '" + ipccCode + "' AND ";
            cmdText += "clt_id_init = " + cltI.Id.ToString() + " AND ";
            cmdText += "clt_id_final = " + cltF.Id.ToString();

            cmd.CommandText = cmdText;
            if ((int)CmdExecutor.executeScalar(cmd) == 0)
                return false;

            return true;
        }

        public void InitializeData(
                                    string countryCode,
                                    string ipccCode,
                                    ICustomLandType cltI,
                                    ICustomLandType cltF
                                  )
        {
            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;

            // the worksheets 3B2_4 and 3B2_5 need to be initialized and therefore we need some
            // special initialization methods.  These sheets represent the same results but are
            // calculated differently so the initialization is a mess.

            // loop through inventory years that exist - and check if the data has been initialized 
            // for each row
            foreach (System.Collections.Generic.KeyValuePair<int, short> inventoryPair in Inventory.GetExistingInventoryYears())
            {
                if (!DataInitialized(countryCode, inventoryPair.Key, ipccCode, cltI, cltF))
                {
                    cmdText = "INSERT INTO worksheet_3B2_4_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
                    cmdText += "growth_rate, cs_removed, documentation) VALUES (";
                    cmdText += inventoryPair.Key + ", '" + Quote(countryCode) + "', '" + ipccCode + "', ";
                    cmdText += "'Herbaceous', " + cltI.Id + ", " + cltF.Id + ", NULL, NULL, NULL)";
                    cmd.CommandText = cmdText;
                    CmdExecutor.executeNonQuery(cmd);

                    cmdText = "INSERT INTO worksheet_3B2_4_GL (inventory_id, country_code, ipcc_code, vegetation, clt_id_init, clt_id_final, ";
                    cmdText += "growth_rate, cs_removed, documentation) VALUES (";
                    cmdText += inventoryPair.Key + ", '" + Quote(countryCode) + "', '" + ipccCode + "', ";
                    cmdText += "'Woody', " + cltI.Id + ", " + cltF.Id + ", NULL, NULL, NULL)";
                    cmd.CommandText = cmdText;
                    CmdExecutor.executeNonQuery(cmd);
                }
            }
        }


        /// <summary>
        /// Prepares a list of <see cref="CarbonStockData"/> for use
        /// in calculation <see cref="Emission"/> objects.
        /// </summary>
        public IList<CarbonStockData> GetCarbonStockData(
            int inventoryId, string countryCode, string ipccCode)
        {
            return GetCarbonStockData(inventoryId, countryCode, ipccCode, "");
        }
        private IList<CarbonStockData> GetCarbonStockData(
            int inventoryId, string countryCode, string ipccCode, string ipccCode96)
        {
            // Under the 1996 codes 5D and 5E this worksheet returns no carbon stock data, so it
            // adds nothing to those aggregates.
            if (ipccCode96 == "5D" || ipccCode96 == "5E")
            {
                return new List<CarbonStockData>();
            }

            DbCommand cmd = CmdFactory.getDbCommand();
            string cmdText = string.Empty;
            var ipcc = Managers.MngIpccCategory.GetItem(ipccCode);
            if (ipcc.LandTypeConversionDataEmpty)
            {
                ipcc.FillLandTypeConversionData();
            }

            cmdText = "SELECT m.area_change as area, ws.clt_id_init, ws.clt_id_final, ws.vegetation, ";
            cmdText += "ws.growth_rate, ws.cs_removed ";
            cmdText += "FROM (worksheet_3B2_4_GL ws ";
            cmdText += "LEFT JOIN afolu_annual_area m ON (";
            cmdText += "m.inventory_id = ws.inventory_id AND ";
            cmdText += "m.country_code = ws.country_code AND ";
            cmdText += "m.land_type_id_initial = " + ipcc.LandTypeIdInitial.ToString() + " AND ";
            cmdText += "m.land_type_id_final = 2 AND ";          // 2 is LandTypeCropland
            cmdText += "m.land_type_custom_id_initial = ws.clt_id_init AND ";
            cmdText += "m.land_type_custom_id_final = ws.clt_id_final)) ";
            cmdText += "WHERE ";
            cmdText += "ws.inventory_id = " + inventoryId.ToString() + " AND ";
            cmdText += "ws.country_code = '" + countryCode + "' AND ";
            cmdText += "ws.ipcc_code = '" + ipccCode + "'";
            cmd.CommandText = cmdText;

            double csIncrease = 0;
            double csDecrease = 0;

            CmdExecutor.executeReader(cmd, delegate(IDataRecord rd)
            {
                CustomLandTypeGrassland cltInit = Managers.MngLandType.GetItem(ipcc.LandTypeIdInitial).GetCustomLandType((int)rd["clt_id_init"]) as CustomLandTypeGrassland;
                CustomLandTypeCropland cltFinal = Managers.MngLandType.GetItem(2).GetCustomLandType((int)rd["clt_id_final"]) as CustomLandTypeCropland;
                // Records whose custom types are not grassland to cropland are skipped and add
                // nothing.
                if (cltInit == null || cltFinal == null)
                    return;

                // A missing area, growth rate or carbon stock removed counts as zero, so a seeded
                // row with NULL values adds nothing but the stock term, and with a missing area it
                // adds nothing at all.
                double area = (rd["area"] == DBNull.Value ? 0 : (double)rd["area"]);
                double growthRate = (rd["growth_rate"] == DBNull.Value ? 0 : (double)rd["growth_rate"]);
                double biomassStockBeforeLandUseConversion = 0;
                if ((string)rd["vegetation"] == "Herbaceous")
                    biomassStockBeforeLandUseConversion = cltInit.BiomassStockHerb;
                else
                    biomassStockBeforeLandUseConversion = cltInit.BiomassStockWoody;

                double carbonFrac = cltFinal.CarbonFraction;

                double carbonStockRemoved = rd["cs_removed"] == DBNull.Value ? 0 : (double)rd["cs_removed"];

                // Every record adds to one increase total and one decrease total. For example,
                // growth 2, stock before conversion 10, area 5 and carbon fraction 0.5 give 2 + (0
                // - 10) * 5 * 0.5 = -23 added to the increase. A removal of 3 adds 3 to the
                // decrease.
                csIncrease +=
                    (growthRate) + // growth rate
                    (0 - biomassStockBeforeLandUseConversion) * area * carbonFrac; // biomass stock gain

                csDecrease += carbonStockRemoved; // biomass loss (factored as removal)
            });

            // Both totals are returned even when zero. The unit is tonnes.
            return new List<CarbonStockData>()
            {
                new CarbonStockData(
                    CarbonStockType.BiomassIncrease, csIncrease, "t"),
                new CarbonStockData(
                    CarbonStockType.BiomassDecrease, csDecrease, "t")
            };
        }

        /// <summary>
        /// Doubles single quotes so the value can be placed inside a quoted SQL literal.
        /// </summary>
        private static string Quote(string value)
        {
            // A null value is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Turns an imported number into an invariant SQL numeric literal, or NULL if it is not a number.
        /// </summary>
        private static string ToQueryNumber(string value)
        {
            double number;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return number.ToString("R", CultureInfo.InvariantCulture);
            return "NULL";
        }

        #region subcategory built-in headers
        string SubcategoriesForReportingYear
        {
            get { return getText(TextKey.ImportExport_0666_SubcategoriesForReportingYear); }
        }

        string StocksBeforeConv
        {
            get { return string.Format(
                "{0} {1}",
                getText(TextKey.InventoryWin_0757_growth),
                getText(TextKey.InventoryWin_0703_rate)); }
        }

        string GrowthRate
        {
            get { return string.Format(
                "{0} {1}",
                getText(TextKey.InventoryWin_0758_stocks),
                getText(TextKey.InventoryWin_0663_BeforeConv)); }
        }

        string CarbonStockRemoved
        {
            get { return string.Format(
                "{0} {1}",
                getText(TextKey.InventoryWin_0759_carbon),
                getText(TextKey.InventoryWin_0663_BeforeConv)); }
        }

        string VegetationType
        {
            get { return getText(TextKey.InventoryWin_0636_VegType); }
        }
        #endregion

		/// <summary>
		/// Deletes the rows of the inventory; the next fill creates the valid transitions again.
		/// </summary>
		public void ResetData(Inventory inventory)
		{
			CmdExecutor.executeNonQuery(SqlParams.Command(CmdFactory,
				"DELETE FROM worksheet_3B2_4_GL WHERE inventory_id = ? AND country_code = ? AND ipcc_code = ?",
				inventory.InventoryId, ShrItems.Country.Code, ShrItems.IpccCategory.IpccCode));
		}
    }
}
