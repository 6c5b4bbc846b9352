/*
 * Builds a key-category trend assessment table. For each category listed in kca_category it sums
 * base-year and latest-year emissions per gas, in Gg CO2 equivalent, taken from the worksheets of
 * the category's child codes. It then gives each row a trend assessment value, that value's share
 * of the total, and a running cumulative share. The constructor sets up the database helpers, the
 * inventories and country from SharedItems, and the empty table schema. FillData then replaces the
 * table's contents. Fuel-combustion categories are split into rows per fuel type, and some
 * industrial categories pool their fluorinated gases into joint gas groups.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace PRILANIX
{
	public class KCA1TrendData : IDataKeyCategoryAnalysis
	{
		private ICommandFactory    CmdFactory   { get; set; }
		private CommandExecutor    CmdExecutor  { get; set; }
		/// <summary>
		/// Shared singleton that supplies the base year, the current inventory, the country and the
		/// GWP type used to filter gases.
		/// </summary>
		private SharedItems        ShrItems     = SharedItems.Instance;


		/// <summary>
		/// When no inventory exists for the base year, GetInventoryByYear throws
		/// ArgumentOutOfRangeException and an empty Inventory is used instead. FillData later
		/// overwrites all three properties.
		/// </summary>
		public KCA1TrendData()
		{
			CmdFactory = DatabaseManager.Instance.CommandFactory;
			CmdExecutor = DatabaseManager.Instance.CommandExecutor;

			try { BaseInventory = Inventory.GetInventoryByYear(ShrItems.YearBaseUA); }
			catch (ArgumentOutOfRangeException) { BaseInventory = new Inventory(); }

			this.Inventory = ShrItems.CurrentInventory;
			 
            this.Country = ShrItems.Country;
			InitializeDatatable();
		}

		/// <summary>
		/// Every numeric column defaults to 0, so rows that only set emission_0 and emission_t
		/// still hold 0 in the computed columns. This keeps the (double) casts in FillData from
		/// meeting DBNull.
		/// </summary>
		private void InitializeDatatable()
		{
			DataTable = new DataTable();
			DataColumn col = new DataColumn("ipcc_code", Type.GetType("System.String"));
			DataTable.Columns.Add(col);
			col = new DataColumn("ipcc_name", Type.GetType("System.String"));
			DataTable.Columns.Add(col);
			col = new DataColumn("gas", Type.GetType("System.String"));
			DataTable.Columns.Add(col);
			col = new DataColumn("emission_0", Type.GetType("System.Double"));
			col.DefaultValue = 0;
			DataTable.Columns.Add(col);
			col = new DataColumn("emission_t", Type.GetType("System.Double"));
			col.DefaultValue = 0;
			DataTable.Columns.Add(col);
			col = new DataColumn("txt", Type.GetType("System.Double"));
			col.DefaultValue = 0;
			DataTable.Columns.Add(col);
			col = new DataColumn("trend_contrib", Type.GetType("System.Double"));
			col.DefaultValue = 0;
			DataTable.Columns.Add(col);
			col = new DataColumn("trend_contrib_cum", Type.GetType("System.Double"));
			col.DefaultValue = 0;
			DataTable.Columns.Add(col);
		}


		public DataTable DataTable { get; private set; }

		public Inventory Inventory { get; private set; }

		public Country Country { get; private set; }

		/// <summary>
		/// Resolves the base inventory again at call time, with the same empty-inventory fallback,
		/// so a base year changed since construction is picked up.
		/// </summary>
		public void FillData(Inventory inventory, Country country)
		{
			Inventory baseInventory;
			try { baseInventory = Inventory.GetInventoryByYear(ShrItems.YearBaseUA); }
			catch (ArgumentOutOfRangeException) { baseInventory = new Inventory(); }

			FillData(baseInventory, inventory, country);
		}

        public Inventory BaseInventory { get; private set; }

		/// <summary>
		/// Returns one Inventory per row of the inventory table, in ascending year order. The casts
		/// require the columns to be int, smallint and string.
		/// </summary>
		public List<Inventory> GetAvailableYears()
		{
			DbCommand cmd = CmdFactory.getDbCommand();
			List<Inventory> years = new List<Inventory>();
			string sql = "SELECT inventory_id, year, closed FROM inventory ORDER BY year";
			cmd.CommandText = sql;

			CmdExecutor.executeReader(cmd, rd =>
			{
				Inventory inventory = new Inventory();
				inventory.InventoryId = (int)rd["inventory_id"];
				inventory.Year = (Int16)rd["year"];
				inventory.Closed = (String)rd["closed"];
				years.Add(inventory);
			});

			return years;
		}


		public void FillData(Inventory baseInventory, Inventory inventory, Country country)
		{
			BaseInventory = baseInventory;
			Inventory = inventory;
			Country = country;


			DbCommand cmd = CmdFactory.getDbCommand();
			string sql = string.Empty;

			CodeListInitializer FuelTypeCodeLst = new CodeListInitializer();
			var MngFuelType = new CodeListManager<FuelType, Int16>(new CodeListManager<FuelType, Int16>.dlgDataLoader(FuelTypeCodeLst.FuelTypeInitializer));

			// Loading mode suspends notifications, index upkeep and constraints until EndLoadData.
			// Clear removes the rows of any earlier call.
			DataTable.BeginLoadData();
			DataTable.Clear();

			// Categories whose rows are broken down by fuel type instead of summed over all fuels.
			List<string> fuelDisagg = new List<string>(new string[] { "1.A.1", "1.A.2", "1.A.3.d", "1.A.4", "1.A.5" });

			// Emission
			Gas gasPFC = new Gas { Id = (short)-5, GroupId = (short)5, Formulae = "PFCs", GroupName = "PFCs", Name = "PFCs" };
			// These gases are placeholder keys that pool several real gases into one row.
			// Emissions are still computed with each real gas's own id.
			Gas gasHFC = new Gas { Id = (short)-3, GroupId = (short)3, Formulae = "HFCs", GroupName = "HFCs", Name = "HFCs" };
			Gas gasOHG = new Gas { Id = (short)0, GroupId = (short)0, Formulae = "OHGs", GroupName = "Other Halogenated Gases", Name = "Other Halogenated Gases" };
			Gas gasAll = new Gas { Id = (short)-7530, GroupId = (short)0, Formulae = "", Name = "SF6, PFCs, HFCs and other halogenated gases" };
			Gas gasHfcPfc = new Gas { Id = (short)-35, GroupId = (short)0, Formulae = "", Name = "HFCs, PFCs" };
			Gas gasSF6Pfc = new Gas { Id = (short)-75, GroupId = (short)0, Formulae = "", Name = "SF6, PFCs" };

			// Categories in which gases other than CO2, CH4 and N2O are reported under a joint
			// gas.
			List<string> jointGases = new List<string>(new string[] { "2.B.9", "2.C.3", "2.E", "2.F.1", "2.F.2", "2.F.3", "2.F.4", "2.F.5", "2.F.6", "2.G" });

			short BaseYear   = BaseInventory.Year;
			short LatestYear = Inventory.Year;

			IList<Gas> usedGasesList = new List<Gas>();
			// Per-gas running sums for the current category, or for the current fuel type within a
			// 1.A category. They are cleared before each one.
			Dictionary<Gas, double> catEmissionsBase = new Dictionary<Gas, double>();
			Dictionary<Gas, double> catEmissionsLatest = new Dictionary<Gas, double>();


			// Loop over key categories
			sql = "SELECT ipcc_code FROM kca_category";
			cmd.CommandText = sql;
			CmdExecutor.executeReader(cmd, rd =>
			{
				IpccCategory ipcc = Managers.MngIpccCategory.GetItem((string)rd["ipcc_code"]);
				// Categories that cannot be resolved, or that sit at IPCC level 0, produce no
				// rows.
				if (ipcc == null || ipcc.IpccLevel == 0) return;

				catEmissionsBase.Clear();
				catEmissionsLatest.Clear();

				// For all 1.A
				if (fuelDisagg.Contains(ipcc.IpccCode))
				{
					ws1A iWS = WSManager.CreateWSByName("worksheet_1A") as ws1A;

					// Each fuel type id from 1 to 6 gives its own set of rows, named as the
					// category name followed by the fuel type name.
					foreach ( short fuelTypeId in new List<Int16> {1, 2, 3, 4, 5, 6})
					{
						FuelType ft = MngFuelType.GetItem(fuelTypeId);
						
						catEmissionsBase.Clear();
						catEmissionsLatest.Clear();

						foreach (var item in ipcc.getChildIpccCodesAWorksheets(true))
						{
							// These three child codes are excluded in both branches.
							if (item.Key != "1.A.3.a.i" && item.Key != "1.A.3.d.i" && item.Key != "1.A.5.c")
							{
								Managers.MngGas.LoopAndExecute("IpccCodeWS", (gas) =>
								{
									if (!catEmissionsBase.ContainsKey(gas))
									{
										catEmissionsBase.Add(gas, 0);
										catEmissionsLatest.Add(gas, 0);
									}
									// Emissions are computed for one child code, gas and fuel
									// type, then converted to Gg CO2 equivalent before being
									// added.
									catEmissionsBase[gas] += iWS.ComputeEmissions(BaseYear, new System.Collections.ArrayList { item.Key }, gas.Id, fuelTypeId).ToGgCO2Equivalent(gas.Id).Value;
									catEmissionsLatest[gas] += iWS.ComputeEmissions(LatestYear, new System.Collections.ArrayList { item.Key }, gas.Id, fuelTypeId).ToGgCO2Equivalent(gas.Id).Value;

								}, new IpccWsIndex(item.Key, "worksheet_1A"));
							}
						}

						foreach (var emission in catEmissionsBase)
						{
							DataRow dr = this.DataTable.NewRow();

							dr["ipcc_code"] = ipcc.IpccCode;
							dr["ipcc_name"] = ipcc.IpccName + " - " + ft.FuelTypeName;
							dr["gas"] = emission.Key.Formulae;
							dr["emission_0"] = emission.Value;
							dr["emission_t"] = catEmissionsLatest[emission.Key];

							this.DataTable.Rows.Add(dr);
						}

					}

				}
				else
				{
					// Reset per category, but only reassigned by worksheets that implement
					// IListUsedGases. Only those worksheets consult it.
					usedGasesList = new List<Gas>();
				
					// Loop over ws
					foreach (var item in ipcc.getChildIpccCodesAWorksheets(true))
					{
						if (item.Key != "1.A.3.a.i" && item.Key != "1.A.3.d.i" && item.Key != "1.A.5.c")
						{
							// Loop over ws:s that covers IPCC category
							foreach (string ipccWS in item.Value)
							{
								// Create class for this worksheet (so we can compute emissions) 
								IWorksheet iWS = WSManager.CreateWSByName(ipccWS);
								if (iWS != null)
								{
									if (iWS is IListUsedGases) usedGasesList = ((IListUsedGases)iWS).GetUsedGasesList(Inventory, Managers.MngIpccCategory.GetItem(item.Key));

									Managers.MngGas.LoopAndExecute("IpccCodeWS", (gas) =>
									{
										// Gases without a value in the current GWP type are
										// skipped entirely.
										if (!ShrItems.GwpType.HasGwpValue(gas.Id)) return;
										if (iWS is IListUsedGases && !usedGasesList.Contains(gas))	return;

										Gas catGas = gas; // To handle joint categories

										// Example: HFC-134a in 2.F.1 is pooled into the "HFCs,
										// PFCs" row. In 2.C.3 and 2.F.2, which have no case, the
										// mapping goes by gas group: group 3 becomes HFCs, group 5
										// becomes PFCs, and groups 2, 8, 9 and 10 become other
										// halogenated gases.
										if (jointGases.Contains(ipcc.IpccCode) && gas.Id != GasId.CO2 && gas.Id != GasId.CH4 && gas.Id != GasId.N2O)
										{
											switch (ipcc.IpccCode)
											{
												case ("2.B.9"):
													catGas = gasAll;
													break;
												case ("2.E"):
													catGas = gasAll;
													break;
												case ("2.F.1"):
												case ("2.F.3"):
												case ("2.F.4"):
												case ("2.F.5"):
												case ("2.F.6"):
													catGas = gasHfcPfc;
													break;
												case ("2.G"):
													catGas = gasSF6Pfc;
													break;
												default:
													switch (gas.GroupId)
													{
														case 2:
														case 8:
														case 9:
														case 10:
															catGas = gasOHG;
															break;
														case 3:
															catGas = gasHFC;
															break;
														case 5:
															catGas = gasPFC;
															break;
														default:
															catGas = gas;
															break;
													}
													break;
											}
										}

										if (!catEmissionsBase.ContainsKey(catGas))
										{
											catEmissionsBase.Add(catGas, 0);
											catEmissionsLatest.Add(catGas, 0);
										}
										// The real gas id is passed, so each gas is converted with
										// its own GWP before it is summed into the pooled key.
										catEmissionsBase[catGas] += iWS.ComputeEmissions(BaseYear,   new System.Collections.ArrayList { item.Key }, gas.Id).ToGgCO2Equivalent(gas.Id).Value;
										catEmissionsLatest[catGas] += iWS.ComputeEmissions(LatestYear, new System.Collections.ArrayList { item.Key }, gas.Id).ToGgCO2Equivalent(gas.Id).Value;

									}, new IpccWsIndex(item.Key, ipccWS));
								}
							}
						}
					} // foreach ws

					foreach (var emission in catEmissionsBase)
					{
						DataRow dr = this.DataTable.NewRow();

						dr["ipcc_code"] = ipcc.IpccCode;
						dr["ipcc_name"] = ipcc.IpccName;
						// This branch labels gases with FullName, while the 1.A branch uses
						// Formulae.
						dr["gas"] = emission.Key.FullName;
						dr["emission_0"] = emission.Value;
						dr["emission_t"] = catEmissionsLatest[emission.Key];

						this.DataTable.Rows.Add(dr);
					}

				} // foreach else 1.A
			});

			DataTable.AcceptChanges();

			// Set trend contrib
			DataView iDataView = this.DataTable.DefaultView;
			// emissionTotal_0 and emissionTotal_t are the signed base and latest totals. txtSum is
			// the sum of absolute base-year emissions and serves as the denominator.
			double emissionTotal_0 = 0;
			double txtSum = 0;
			double emissionTotal_t = 0;
			for (int i = 0; i < iDataView.Count; i++)
			{
				emissionTotal_0 += (double)iDataView[i]["emission_0"];
				txtSum += Math.Abs((double)iDataView[i]["emission_0"]);
				emissionTotal_t += (double)iDataView[i]["emission_t"];
			}

			double emissionResult = 0;
			for (int i = 0; i < iDataView.Count; i++)
			{
				double txtValue = 0;
				double e_0 = (double)iDataView[i]["emission_0"];
				double e_t = (double)iDataView[i]["emission_t"];

				// Example: totals of 100 and 110 give a total trend of 0.1. A row with e_0 of 20
				// and e_t of 30 gets 20/100 × |0.5 − 0.1| = 0.08. A row with no base emission uses
				// |e_t/txtSum|. A zero base total puts emissionTotal_t in place of the relative
				// total trend.
				if (txtSum == 0)
				{
					txtValue = 0;

				}
				else if (e_0 == 0)
				{
					txtValue = Math.Abs(e_t / txtSum);
				}
				else
				{
					txtValue = Math.Abs(e_0) / txtSum * (Math.Abs((e_t - e_0) / Math.Abs(e_0) - (emissionTotal_0 == 0 ? emissionTotal_t : ((emissionTotal_t - emissionTotal_0) / Math.Abs(emissionTotal_0)))));
				}

				iDataView[i]["txt"] = txtValue;
				emissionResult += txtValue;
			}

			// If the values sum to zero, trend_contrib keeps its default 0 on every row.
			if (emissionResult > 0) // Avoid division by zero
				for (int i = 0; i < iDataView.Count; i++)
				{
					iDataView[i]["trend_contrib"] = (double)iDataView[i]["txt"] / emissionResult;
				}

			DataTable.AcceptChanges();

			// With a descending sort, the cumulative share rises to 1 on the last row. For
			// example, contributions of 0.5, 0.3 and 0.2 give 0.5, 0.8 and 1.0. Writing
			// trend_contrib_cum does not reorder the view, because the sort key does not change.
			iDataView.Sort = "[trend_contrib] DESC";

			double cum = 0;
			for (int i = 0; i < iDataView.Count; i++)
			{
				cum += (double)iDataView[i]["trend_contrib"];
				iDataView[i]["trend_contrib_cum"] = cum;
			}
			DataTable.AcceptChanges();
			// Ends loading mode, restoring the notifications, indexes and constraints suspended by
			// BeginLoadData.
			DataTable.EndLoadData();

		}
	}
}
