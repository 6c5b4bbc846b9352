/*
 * Computes yearly solid-waste-disposal methane for the current shared country. It combines
 * per-component methane generation from the 4A calc worksheet with the recovery and documentation
 * stored per year in worksheet_4A_results. InitializeYears trims the stored years to the range
 * from the country's starting year to the shared end year and adds any missing years.
 * FillWorksheetData reads those years into a table with one column per waste component.
 * ComputeEmissions and ComputeEmissionsByWasteType build that table lazily, cache it in
 * internalDataTable, subtract recovery and apply the oxidation factor. A country change,
 * re-initialization of years, XML import or ResetInternalDataTable clears the cache.
 */
namespace PRILANIX
{
	using System;
	using System.Data;
	using System.Data.Common;
	using System.Xml;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;

	using PRILANIX.Code_Lists.Common;

	/// <summary>
	/// Worksheet whose database rows only store documentation per year; every numeric column is
	/// computed again on each fill.
	/// </summary>
	class ws4A_Results : AWorksheetExt
	{
		public enum RowType
		{
			BaseMCF = 0,
			BaseDistrib = 1,
			YearDistrib = 2,
			Header = 3
		}

		/// <summary>
		/// Gas id compared against in ComputeEmissions, ComputeEmissionsByWasteType and
		/// AddEmissions; any other gas yields zero or an empty result.
		/// </summary>
		private const short Ch4GasId = 2;

		#region Internal Data Table
		/// <summary>
		/// Datatbale permettant de calculer l'émission sur la base du worksheet
		/// </summary>
		private IpccDataTable internalDataTable { get; set; }
		#endregion
	
		#region Constructor
		public ws4A_Results(string worksheetName, string xmlElementName) :
		base(worksheetName, xmlElementName)
		{
			internalDataTable = null;
			
			// Subscribing here ties the cached table to the shared country, so a cached table for
			// one country is not reused for another.
			ShrItems.PropertyChanged += ShrItems_PropertyChanged;
		}


		/// <summary>
		/// Indique une donnnée partagée modifiée
		/// </summary>
		private void ShrItems_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only a Country change drops the cache; changes to other shared properties leave it
			// in place.
			if (e.PropertyName == "Country")
			{
				internalDataTable = null;
			}
		}

		/// <summary>
		/// In some conditions workbook data is invalid, so worksheet data must be discarded
		/// </summary>
		public static void ResetInternalDataTable()
		{
			// The worksheet is fetched by name through WSManager; if the result is null or not a
			// ws4A_Results, nothing is reset.
			ws4A_Results results = WSManager.CreateWSByName("worksheet_4A_results") as ws4A_Results;

			if (results != null)
			{
				results.internalDataTable = null;
			}
		}
		#endregion

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted SQL literal; a null input is
		/// returned as null.
		/// </summary>
		private static string EscapeSqlString(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		#region IWorksheet Members
		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{
			// Nothing to do here yet.
			// Real work is done in "InitializeInventoryWorksheetData(Inventory inventory, Country country)".
		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		/// <summary>
		/// Nothing is copied from the source inventory; the year rows are re-initialized for the
		/// current shared country instead.
		/// </summary>
		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory,
																			  Inventory targetInventory)
		{
			InitializeYears(ShrItems.Country);
		}


		protected override void InitializeInventoryWorksheetData(Inventory inventory, Country country)
		{
			InitializeYears(country);
		}
		#endregion

		#region IpccWorksheet Members
		/// <summary>
		/// Every component column and recovery default to 0.0, so a year missing from a component
		/// dictionary or from the recovery table still reads as 0.0, and the (double) casts in the
		/// compute methods do not meet DBNull.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			System.Data.DataColumn col = null;

			// Rows and columns are both cleared so a table that already has a schema can be reused
			// without duplicate-column errors.
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			col = new DataColumn("record_id", Type.GetType("System.Int32"));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("year", Type.GetType("System.Int16"));
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("food", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("garden", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("paper", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("wood", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("textile", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("nappies", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("bulk_msw", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("sludge", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("industrial", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("recovery", Type.GetType("System.Double"));
			col.DefaultValue = 0.0;
			ipccDataTable.Columns.Add(col);
			col = new DataColumn("documentation", Type.GetType("System.String"));
			ipccDataTable.Columns.Add(col);
		}

		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			// Nothing to do here yet.
			// Real work is done in "FillWorksheetData(IpccDataTable ipccDataTable, WasteParameters wasteParams)".
		}

		/// <summary>
		/// Fills the table from the database rows of the current country and the calc worksheet's
		/// per-year methane values, then refreshes the internal cache.
		/// </summary>
		public void FillWorksheetData(IpccDataTable ipccDataTable, WasteParameters wasteParams)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = String.Empty;

			// When the calc worksheet cannot be obtained, the method returns before clearing, so
			// the table keeps whatever it held before.
			ws4A_Calc worksheetCalc = WSManager.CreateWSByName("worksheet_4A_calc") as ws4A_Calc;
			
			if (worksheetCalc == null)
			{
				return;
			}

			// Each component column is taken from a component chosen by composition type id and
			// component id; this mapping is defined only here.
			CodeListInitializerWaste initializer = new CodeListInitializerWaste();
			ICodeListManager<WasteCompositionType, int> wasteMgr =
					new CodeListManager<WasteCompositionType, int>(initializer.WasteCompositionTypeInitializer);

			// Each dictionary is keyed by year; years it lacks leave the matching column at its
			// 0.0 default.
			IDictionary<short, double> food = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(1).GetComponentById(3));
			IDictionary<short, double> garden = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(1).GetComponentById(5));
			IDictionary<short, double> paper = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(1).GetComponentById(1));
			IDictionary<short, double> wood = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(1).GetComponentById(4));
			IDictionary<short, double> textile = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(1).GetComponentById(2));
			IDictionary<short, double> nappies = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(1).GetComponentById(6));
			IDictionary<short, double> sludge = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(3).GetComponentById(13));
			IDictionary<short, double> bulkMsw = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams,	wasteMgr.GetItem(1).GetComponentById(17));
			IDictionary<short, double> industrial = worksheetCalc.GetComponentMethaneGeneratedList(wasteParams, wasteMgr.GetItem(2).GetComponentById(12));

			// Met à jour les années
			InitializeYears(ShrItems.Country);

			// Clearing after InitializeYears means the rows loaded below reflect the trimmed and
			// completed year range.
			ipccDataTable.Clear();

			// On stocke la valeur de récupération du biogas dans le fichier.
			sql = "SELECT a.record_id, a.w_year, a.documentation, b.recovery ";
			// The LEFT JOIN keeps years that have no recovery row; the recovery column then comes
			// back as DBNull.
			sql += "FROM worksheet_4A_results a LEFT JOIN worksheet_4A_recovery b ON ";
			sql += "b.country_code = a.country_code AND ";
			sql += "b.w_year = a.w_year WHERE ";
			sql += "a.country_code = '" + EscapeSqlString(ShrItems.Country.Code) + "' ";
			sql += "ORDER BY a.w_year";
			cmd.CommandText = sql;

			// A year that has no worksheet_4A_recovery row keeps the recovery default of 0.0.
			CmdExecutor.executeReader(cmd, rd =>
			{
			    DataRow newRow = ipccDataTable.NewRow();
			    // The cast assumes the provider returns w_year as Int16; any other numeric type
			    // throws InvalidCastException.
			    short year = (short) rd["w_year"];
			    newRow["record_id"] = rd["record_id"];
			    newRow["year"] = year;

			    if (food.ContainsKey(year))
			    {
			        newRow["food"] = food[year];
			    }

			    if (garden.ContainsKey(year))
			    {
			        newRow["garden"] = garden[year];
			    }

			    if (paper.ContainsKey(year))
			    {
			        newRow["paper"] = paper[year];
			    }

			    if (wood.ContainsKey(year))
			    {
			        newRow["wood"] = wood[year];
			    }

			    if (textile.ContainsKey(year))
			    {
			        newRow["textile"] = textile[year];
			    }

			    if (nappies.ContainsKey(year))
			    {
			        newRow["nappies"] = nappies[year];
			    }

			    if (sludge.ContainsKey(year))
			    {
			        newRow["sludge"] = sludge[year];
			    }

			    if (industrial.ContainsKey(year))
			    {
			        newRow["industrial"] = industrial[year];
			    }

			    if (bulkMsw.ContainsKey(year))
			    {
			        newRow["bulk_msw"] = bulkMsw[year];
			    }

			    if (rd["recovery"] != DBNull.Value)
			    {
			        newRow["recovery"] = rd["recovery"];
			    }
			    // Documentation is copied as-is, so a NULL in the database stays DBNull in the
			    // table.
			    newRow["documentation"] = rd["documentation"];

			    ipccDataTable.Rows.Add(newRow);
			});

			FillWorksheetRemark(ipccDataTable);
			// Resets every row state to Unchanged, so the freshly loaded rows are not reported as
			// added.
			ipccDataTable.AcceptChanges();

			// Si la table fournie est différente de la datatable interne, dupliquer celle-ci.
			if (!ReferenceEquals(ipccDataTable, internalDataTable))
			{
				internalDataTable = (IpccDataTable) ipccDataTable.Copy();
			}
		}

		protected override void AddRow(DataRow row)
		{
			// Nothing to do here yet.
			// Real work is done in "FillWorksheetData()".
		}

		/// <summary>
		/// Only documentation is written back, keyed by record_id; the computed component and
		/// recovery columns are never stored in this table.
		/// </summary>
		protected override void ModifyRow(DataRow row)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;
	
			sql = "UPDATE worksheet_4A_results SET ";
			sql += "documentation = " + Utilities.FormatStringToQueryValue(row["documentation"], "NULL") + " ";
			sql += "WHERE ";
			sql += "record_id = " + row["record_id"].ToString();
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		/// <summary>
		/// Rows leave the database only through ClearDatabaseTables and the range trimming in
		/// InitializeYears.
		/// </summary>
		protected override void DeleteRow(DataRow row)
		{
			// Nothing to do here yet.
			// Real work is done in "ClearDatabaseTables()".
		}


		public override void InitializeEFTable(IpccEfTable efTable)
		{
			// Nothing to do here.
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
			// Nothing to do here.
		}

		/// <summary>
		/// ipccCodeList is not used. Example with BulkMSW not 1: food 2, garden 1, paper 1.5, wood
		/// 0.5, sludge 0.5, industrial 0.5, others 0 sum to 6.0. Recovery 1.0 leaves 5.0, and an
		/// oxidation factor of 0.1 gives 4.5 Gg.
		/// </summary>
		public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
			// Only methan is generated by SWD
			if (gasId != Ch4GasId)
			{
				return new Emission(gasId, 0d, "Gg");
			}

			// Create wsWasteParameterWS to call the wasteParameter worksheet
			WasteParameterProvider wsWasteParameterWS = new WasteParameterProvider();
			// Waste parameters are fetched on every call, even when the cached table is reused.
			WasteParameters wasteParams = wsWasteParameterWS.GetWasteParameters(ShrItems.Country.Code);

			// Lazy fill: FillWorksheetData also recomputes the year range and replaces
			// internalDataTable with its own copy.
			if (internalDataTable == null)
			{
				internalDataTable = new IpccDataTable();
				InitializeIpccDataTable(internalDataTable);

				// This will also invoke FillWorksheetRemark().
				FillWorksheetData(internalDataTable, wasteParams);
			}

			DataRow resultRow = null;

			// Search row
			foreach (DataRow row in internalDataTable.Rows)
			{
				if ((short) row["year"] == inventoryYear)
				{
					resultRow = row;
					break;
				}
			}

			if (resultRow == null)
			{
				return new Emission(gasId, 0d, "Gg");
			}

			double totalIn = 0;
			
			// A BulkMSW of 1 replaces the six individual municipal components with bulk_msw; any
			// other value sums the components and ignores bulk_msw.
			if (wasteParams.BulkMSW == 1)
			{
				totalIn = (double)resultRow["bulk_msw"] + (double)resultRow["sludge"] + (double)resultRow["industrial"];
			}
			else
			{
				totalIn = (double)resultRow["food"] + (double)resultRow["garden"] + (double)resultRow["paper"] +
						(double)resultRow["wood"] + (double)resultRow["textile"] + (double)resultRow["nappies"]
						+ (double)resultRow["sludge"] + (double)resultRow["industrial"];
			}
			
			// Recovery is subtracted before oxidation, so oxidation applies only to the methane
			// that was not recovered.
			totalIn -= (double) resultRow["recovery"];
			totalIn = totalIn*(1 - wasteParams.OxidationFactor);
			
			// Clamping keeps a recovery larger than generation from producing a negative emission.
			if (totalIn < 0)
			{
				totalIn = 0;
			}

			return new Emission(gasId, totalIn, "Gg");
		}

		/// <summary>
		/// Splits the CH4 emission of one year into "unmanaged", "managed" and "uncategorized" site
		/// shares. The result is empty for another gas, a missing year, a missing MCF worksheet or
		/// an empty distribution; otherwise it has exactly those three keys.
		/// </summary>
		public IDictionary<string, Emission> ComputeEmissionsByWasteType(short inventoryYear, short gasId)
		{
			IDictionary<string, Emission> ret = new Dictionary<string, Emission>();

			// Only methan is generated by SWD
			if (gasId != Ch4GasId)
			{
				return ret;
			}

			// Create wsWasteParameterWS to call the wasteParameter worksheet
			WasteParameterProvider wsWasteParameterWS = new WasteParameterProvider();
			WasteParameters wasteParams = wsWasteParameterWS.GetWasteParameters(ShrItems.Country.Code);

			if (internalDataTable == null)
			{
				internalDataTable = new IpccDataTable();
				InitializeIpccDataTable(internalDataTable);

				// This will also invoke FillWorksheetRemark().
				FillWorksheetData(internalDataTable, wasteParams);
			}

			DataRow resultRow = null;

			// Search row
			foreach (DataRow row in internalDataTable.Rows)
			{
				if ((short)row["year"] == inventoryYear)
				{
					resultRow = row;
					break;
				}
			}

			if (resultRow == null)
			{
				return ret;
			}

			// The first sum holds every component except industrial, the second holds industrial
			// alone. They are weighted by distribution entries 1 and 2 respectively.
			double managedSWDS = 0;
			double unmanagedSWDS = 0;

			if (wasteParams.BulkMSW == 1)
			{
				managedSWDS = (double)resultRow["bulk_msw"] + (double)resultRow["sludge"];
				unmanagedSWDS = (double)resultRow["industrial"];
			}
			else
			{
				managedSWDS = (double)resultRow["food"] + (double)resultRow["garden"] + (double)resultRow["paper"] +
						(double)resultRow["wood"] + (double)resultRow["textile"] + (double)resultRow["nappies"]
						+ (double)resultRow["sludge"];
				unmanagedSWDS = (double)resultRow["industrial"];
			}

			ws4A_MCF wsMCF = WSManager.CreateWSByName("worksheet_4A_MCF") as ws4A_MCF;

			if (wsMCF == null)
			{
				return ret;
			}

			// When not empty, the distribution must contain keys 1 and 2, each with the three
			// category strings, or the indexing below throws KeyNotFoundException.
			IDictionary<int, IDictionary<string, double>> percentages = wsMCF.GetWastePercentageDistribution(inventoryYear);
		
			// If no results are returned, return an empty dictionnary.
			if (percentages.Count == 0)
			{
				return ret;
			}

			// Example: sums 6 and 2, distribution 1 = 0.2/0.7/0.1 and distribution 2 = 0.5/0.5/0
			// give unmanaged 2.2, managed 5.2 and uncategorized 0.6 out of a total of 8.
			double totalUnmanaged = managedSWDS * percentages[1]["unmanaged"] + unmanagedSWDS * percentages[2]["unmanaged"];
			double totalManaged = managedSWDS * percentages[1]["managed"] + unmanagedSWDS * percentages[2]["managed"];
			double totalUncategorized = managedSWDS * percentages[1]["uncategorized"] + unmanagedSWDS * percentages[2]["uncategorized"];
			double total = managedSWDS + unmanagedSWDS;

			// With a zero total every ratio is 0, which avoids dividing by zero; recovery is then
			// not subtracted from any category.
			double ratioUnmanaged = total != 0 ? totalUnmanaged / total : 0;
			double ratioManaged = total != 0 ? totalManaged / total : 0;
			double ratioUncategorized = total != 0 ? totalUncategorized / total : 0;

			// Recovery is shared in proportion to each category's part of the total. Continuing
			// the example, recovery 0.8 removes 0.22, 0.52 and 0.06, leaving 1.98, 4.68 and 0.54.
			totalUnmanaged -= (double)resultRow["recovery"] * ratioUnmanaged;
			totalManaged -= (double)resultRow["recovery"] * ratioManaged;
			totalUncategorized -= (double)resultRow["recovery"] * ratioUncategorized;

			totalUnmanaged *= (1 - wasteParams.OxidationFactor);
			totalManaged *= (1 - wasteParams.OxidationFactor);
			totalUncategorized *= (1 - wasteParams.OxidationFactor);

			// Each category is clamped on its own, so the three values can add up to more than
			// ComputeEmissions returns when one of them would have been negative.
			if (totalUnmanaged < 0)
			{
				totalUnmanaged = 0;
			}
			if (totalManaged < 0)
			{
				totalManaged = 0;
			}
			if (totalUncategorized < 0)
			{
				totalUncategorized = 0;
			}

			Emission unmanaged = new Emission(gasId, totalUnmanaged, "Gg");
			Emission managed = new Emission(gasId, totalManaged, "Gg");
			Emission uncategorized = new Emission(gasId, totalUncategorized, "Gg");

			ret.Add("unmanaged", unmanaged);
			ret.Add("managed", managed);
			ret.Add("uncategorized", uncategorized);

			return ret;
		}

		/// <summary>
		/// Returns null rather than an empty list, so callers have to handle null.
		/// </summary>
		public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
			// Not applicable.
			return null;
		}

		/// <summary>
		/// Writes one record holding ipccCode "4.A" and one worksheet4AResultsYear element per
		/// stored year of the current country; ipccCode is not used.
		/// </summary>
		protected override void FillXmlWorksheetData(System.Xml.XmlElement xmlRootElement, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string schemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

			System.Xml.XmlElement xmlYear;
			string sql;

			XmlElement xmlRecord = xmlRootElement.OwnerDocument.CreateElement("record");
			XmlElement xmlWorksheetResults = xmlRootElement.OwnerDocument.CreateElement("worksheet4AResults");
			XmlElement xmlData = xmlRootElement.OwnerDocument.CreateElement("ipccCode");
			xmlData.InnerText = "4.A";
			xmlWorksheetResults.AppendChild(xmlData);

			sql = "SELECT country_code, w_year, documentation ";
			sql += "FROM worksheet_4A_results WHERE ";
			sql += "country_code = '" + EscapeSqlString(ShrItems.Country.Code) + "'";
			cmd.CommandText = sql;

			CmdExecutor.executeReader(cmd, rd =>
			{
			    xmlYear = xmlRootElement.OwnerDocument.CreateElement("worksheet4AResultsYear");
			    xmlData = xmlRootElement.OwnerDocument.CreateElement("countryCode");
			    xmlData.InnerText = rd["country_code"].ToString();
			    xmlYear.AppendChild(xmlData);

			    xmlData = xmlRootElement.OwnerDocument.CreateElement("year");
			    xmlData.InnerText = rd["w_year"].ToString();
			    xmlYear.AppendChild(xmlData);

			    xmlData = xmlRootElement.OwnerDocument.CreateElement("documentation");
			    if (rd["documentation"] != DBNull.Value)
			    {
			        xmlData.InnerText = (string) rd["documentation"];
			    }
			    else
			    {
			        // A NULL documentation is written as an empty element marked nil="true" in the
			        // XML Schema instance namespace.
			        xmlData.SetAttribute("nil", schemaInstanceURI, "true");
			    }
			    xmlYear.AppendChild(xmlData);

			    xmlWorksheetResults.AppendChild(xmlYear);
			});

			xmlRecord.AppendChild(xmlWorksheetResults);
			xmlRootElement.AppendChild(xmlRecord);
		}

		/// <summary>
		/// Inserts one row per worksheet4AResultsYear element for the current shared country; the
		/// countryCode in the XML is read and discarded.
		/// </summary>
		public override void SaveXmlRecord(System.Xml.XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;
			String year = "";
			string documentation = string.Empty;

			while (xmlRecord.Read())
			{
				// Read year rows
				if (xmlRecord.NodeType == System.Xml.XmlNodeType.Element && xmlRecord.LocalName == "worksheet4AResultsYear")
				{
					XmlReader rd;

					rd = xmlRecord.ReadSubtree();

					while (rd.Read())
					{
						if (rd.NodeType == System.Xml.XmlNodeType.Element)
						{
							switch (rd.LocalName)
							{
								case "countryCode":
									rd.ReadString();
									break;

								case "year":
									year = rd.ReadString();
									break;
								case "documentation":
									// Text is stored as a quoted and escaped SQL literal unless
									// the element carries xsi:nil="true", in which case SQL NULL
									// is stored.
									if (rd.GetAttribute("xsi:nil") != "true")
									{
										documentation = "'" + EscapeSqlString(rd.ReadString()) + "'";
									}
									else
									{
										documentation = "NULL";
									}
									break;
							}
						}
					}

					short parsedYear;
					// The year is parsed with the invariant culture; an element whose year is not
					// a valid short is skipped without an insert.
					if (short.TryParse(year, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedYear))
					{
						sql = "INSERT INTO worksheet_4A_results "
							  + "(country_code, w_year, documentation) "
							  + "VALUES ("
							  + "'" + EscapeSqlString(ShrItems.Country.Code) + "', "
							  + parsedYear.ToString(CultureInfo.InvariantCulture) + ", "
							  + documentation
							  + ")";
						cmd.CommandText = sql;
						CmdExecutor.executeNonQuery(cmd);
					}
				}
			}

			// Dropping the cache makes the next compute call rebuild the table from the imported
			// rows.
			internalDataTable = null;
		}

		/// <summary>
		/// Deletes every row of the current shared country; inventoryId and ipccCode do not narrow
		/// the delete.
		/// </summary>
		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			sql = "DELETE FROM worksheet_4A_results WHERE " +
				  "country_code = '" + EscapeSqlString(ShrItems.Country.Code) + "'";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);
		}

		public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{	
			// Adds this worksheet's CH4 in Gg to the running em_ch4 total, which must already hold
			// a double, not DBNull.
			row["em_ch4"] = (double)row["em_ch4"] + ComputeEmissions(year, ipccAggList.IpccCodeList, Ch4GasId).ToGg().Value;
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable,
															short yearBase, short yearT)
		{
			// N/A.
		}
		#endregion

		/// <summary>
		/// Initialise les années du formulaire en fonction des paramètres
		/// </summary>
		public void InitializeYears(Country country)
		{
			DbCommand cmd;
			string sql;
			object oStartingYear;
			short startingYear;

			// The cache is dropped first, even when the method returns early because there is no
			// starting year.
			internalDataTable = null;

			cmd = CmdFactory.getDbCommand();
			sql = String.Empty;
			sql = "SELECT starting_year FROM waste_parameters WHERE country_code = '" + EscapeSqlString(country.Code) + "'";
			cmd.CommandText = sql;
			oStartingYear = CmdExecutor.executeScalar(cmd);

			// Without a starting year for the country, the method returns before the stored years
			// are trimmed or completed.
			if (oStartingYear == DBNull.Value || oStartingYear == null)
			{
				// Pas de données
				return;
			}

			// The cast assumes starting_year comes back as Int16.
			startingYear = (short)oStartingYear;

			// On supprime les années qui sont hors de la plage
			sql = String.Empty;
			// Keeps only years from the starting year through the shared YearEnd. With 1990 and
			// 2020, rows for 1985 or 2021 are deleted and the loop below inserts any of 1990 to
			// 2020 that are missing, for 31 years.
			sql = "DELETE FROM worksheet_4A_results WHERE ";
			sql = sql + "country_code = '" + EscapeSqlString(country.Code) + "' AND ";
			sql = sql + "(w_year < " + startingYear.ToString() + " OR ";
			sql = sql + "w_year > " + this.ShrItems.YearEnd.ToString() + ")";
			cmd.CommandText = sql;
			CmdExecutor.executeNonQuery(cmd);

			sql = "SELECT DISTINCT w_year FROM worksheet_4A_results WHERE country_code = '" + EscapeSqlString(country.Code) + "'";

			cmd.CommandText = sql;

			List<short> existingYears = new List<short>();

			// Years that are still stored after the trim; the loop only inserts years that are not
			// in this list.
			CmdExecutor.executeReader(cmd, rd => existingYears.Add((short) rd["w_year"]));

			// On ajoute les années manquantes
			for (int i = startingYear; i <= this.ShrItems.YearEnd; i++)
			{
				// Missing years are inserted with NULL documentation, so a new year has no text
				// until it is edited.
				if (!existingYears.Exists(match => match == i))
				{
					sql = String.Empty;
					sql = "INSERT INTO worksheet_4A_results (country_code, w_year, documentation) VALUES (";
					sql = sql + "'" + EscapeSqlString(country.Code) + "', " + i.ToString() + ", NULL)";
					cmd.CommandText = sql;
					CmdExecutor.executeNonQuery(cmd);
				}
			}
		}
	}
}
