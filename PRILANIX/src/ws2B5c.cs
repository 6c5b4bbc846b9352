/*
 * Shows a one-row summary that combines results from other worksheets for the current inventory.
 * Silicon and Calcium come from worksheet_2B5a joined with worksheet_2B5_data, Acetylen comes from
 * worksheet_2B5b, each is scaled by a unit_convert factor, and all three are added into Total. It
 * stores no data of its own, so the initialize, copy, edit, uncertainty and XML overrides do
 * nothing and edits are never written back. ComputeEmissions returns an Emission built only from
 * the gas id and "Gg".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;

namespace PRILANIX
{
	class ws2B5c : AWorksheet
	{
		public ws2B5c(string worksheetName, string xmlElementName)
			: base(worksheetName, xmlElementName)
		{ }

		protected override void InitializeInventoryWorksheetData(Inventory inventory)
		{

		}

		protected override void InitializeInventoryUncertaintyActivityData(Inventory inventory)
		{
		}

		protected override void InitializeInventoryUncertaintyEFData(Inventory inventory)
		{
		}

		protected override void CopyInventoryWorksheetActivityAndEmissionData(Inventory sourceInventory, Inventory targetInventory)
		{
        }

		protected override void CopyInventoryUncertaintyActivityData(Inventory sourceInventory, Inventory targetInventory)
		{
		}

		protected override void CopyInventoryUncertaintyEFData(Inventory sourceInventory, Inventory targetInventory)
		{
		}

		/// <summary>
		/// Four double columns and no parameters. None of them forbids null, so unset cells hold
		/// DBNull, which the Total sum checks for.
		/// </summary>
		public override void InitializeIpccDataTable(IpccDataTable ipccDataTable)
		{
			ipccDataTable.Clear();
			ipccDataTable.Columns.Clear();

			// The DataColumns in the Ipccdatatable are bound to Controls.
			DataColumn curDataColumn = null;

			curDataColumn = new DataColumn("Silicon", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(curDataColumn);
			curDataColumn = new DataColumn("Calcium", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(curDataColumn);
			curDataColumn = new DataColumn("Acetylen", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(curDataColumn);
			curDataColumn = new DataColumn("Total", System.Type.GetType("System.Double"));
			ipccDataTable.Columns.Add(curDataColumn);
		}

		/// <summary>
		/// Builds the single summary row and fills it from two queries. Both are limited to gas_id
		/// 1 and to unit_convert rows with unit_id_to 40.
		/// </summary>
		protected override void FillWorksheetData(IpccDataTable ipccDataTable)
		{
			string comm = string.Empty;

			comm = string.Format(@"SELECT w.carbide, IIF(IsNull(w.activity), 0, w.activity) * IIF(IsNull(wd.ef_value), 0, wd.ef_value) * uc.factor AS RESULT
                                         FROM ((worksheet_2B5a w INNER JOIN worksheet_2B5_data wd ON w.record_id = wd.record_id) 
                                                 INNER JOIN
                                               (unit_convert uc INNER JOIN ipcc_gas_ass ua ON uc.unit_id_from = ua.em_unit_id) 
                                                    ON w.ipcc_code = ua.ipcc_code AND wd.gas_id = ua.gas_id)
                                         WHERE (wd.gas_id = 1) AND (w.inventory_id = {0}) AND (uc.unit_id_to = 40)", 
			                                   ShrItems.CurrentInventory.InventoryId);

			DbCommand command = CmdFactory.getDbCommand();
			command.CommandText = comm;

			ipccDataTable.Clear();
			
			// The row is added before the reader runs so that the callback can write into Rows[0].
			DataRow row = ipccDataTable.NewRow();
			ipccDataTable.Rows.Add(row);
			CmdExecutor.executeReader(command, delegate(IDataRecord data)
			{
				// The first word of the carbide label picks the column. For example, "Silicon
				// carbide" goes to Silicon, and any other first word is ignored. If several rows
				// share a first word, the last one read overwrites the earlier ones.
				string carbide = ((string)data[0]).Split(' ')[0];
				switch (carbide)
				{
					case "Silicon":
						ipccDataTable.Rows[0]["Silicon"] = (double)data[1];
						break;
					case "Calcium":
						ipccDataTable.Rows[0]["Calcium"] = (double)data[1];
						break;
					default:
						break;
				}
			});
			comm = string.Format(@"SELECT IIF(IsNull(w.activity), 0, w.activity) * IIF(IsNull(w.ef_value), 0, w.ef_value) * uc.factor AS RESULT
                                             FROM ((worksheet_2B5b w) 
                                                     INNER JOIN
                                                   (unit_convert uc INNER JOIN ipcc_gas_ass ua ON uc.unit_id_from = ua.em_unit_id) 
                                                        ON w.ipcc_code = ua.ipcc_code)
                                             WHERE (ua.gas_id = 1) AND (w.inventory_id = {0}) AND (uc.unit_id_to = 40)", 
			                                 ShrItems.CurrentInventory.InventoryId);
			command.CommandText = comm;
			var eMdata = CmdExecutor.executeScalar(command);

			// A null or DBNull result counts as 0, so Acetylen is always a number and needs no
			// check in Total. Example: Silicon 2.0, Calcium unset and Acetylen 0.5 give a Total of
			// 2.5.
			ipccDataTable.Rows[0]["Acetylen"] = eMdata == DBNull.Value || eMdata == null ? 0 : (double)eMdata;
			
			// Silicon and Calcium get a value only when the first query returned them. A missing
			// one counts as 0 in the total.
			ipccDataTable.Rows[0]["Total"] = 
				(ipccDataTable.Rows[0]["Silicon"] == DBNull.Value ? 0 : (double)ipccDataTable.Rows[0]["Silicon"]) 
				+ (ipccDataTable.Rows[0]["Calcium"] == DBNull.Value ? 0 : (double)ipccDataTable.Rows[0]["Calcium"])
			    + (double)ipccDataTable.Rows[0]["Acetylen"];
		}
		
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
		/// One summary row, matching the single row that FillWorksheetData builds.
		/// </summary>
		public override int GetRowCount()
		{
			return 1;
		}

		public override void InitializeEFTable(IpccEfTable efTable)
		{
		}

		public override void fillEFTable(IpccEfTable efTable, CrateEFParams param)
		{
		}

        public override Emission ComputeEmissions(short inventoryYear, ArrayList ipccCodeList, short gasId)
		{
            return new Emission(gasId, "Gg");
		}

        public override void AddEmissions(DataRow row, short year, IpccAggList ipccAggList)
		{
		}

        public override IList<Activity> GetActivityList(short inventoryYear, string ipccCode)
		{
            return new List<Activity>();
		}

		public override void FillUncertaintyAnalysisDataTable(UncertaintyAnalysisDataTable uaDataTable, short yearBase, short yearT)
		{
		}

		public override void FillAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
		}

		public override void FillEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
		}

		public override void SaveAdUncertainties(AdLimits adLimits, CrateUncertaintyParams param)
		{
		}

		public override void SaveEfUncertainties(EfLimits efLimits, CrateUncertaintyParams param)
		{
		}

		protected override void FillXmlWorksheetData(XmlElement xmlRootElement, string ipccCode)
		{
		}

		public override void SaveXmlRecord(XmlReader xmlRecord, ArrayList ipccList, Action<string> handleIpccCode)
		{			
		}

		public override void ClearDatabaseTables(int inventoryId, string ipccCode)
		{
		}
	}
}
