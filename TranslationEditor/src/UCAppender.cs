/*
 * Two linked grids edit a table of neutral texts and a table of controls tied to them, both read
 * from UsrDataDAL and written back through it. UCInitialization or OnOpenDB binds the grids once
 * UsrDataDAL is set, and choosing a text filters the controls grid to rows whose IDNeutralText
 * matches that text's ID. New rows in either grid get negative temporary IDs on their first cell
 * edit. Saving hands both tables to the DAL in one call, reloads them, restores the active text by
 * ID and recolours every row by its DataRow state. A checkbox applies or removes a pattern filter
 * on the text grid's NeutralText column, using the operator chosen in the combo box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinDock;

using Spirit.TranslationManager;


namespace TranslationEditor
{
	/// <summary>
	/// UsrDataDAL must be assigned before OnOpenDB or UCInitialization is called. Until then the
	/// grids have no data source and the filter helpers find no columns.
	/// </summary>
	public class UCAppender : System.Windows.Forms.UserControl, ITransEditorUC
	{
		/// <summary>
		/// Supplies both tables on load and after every save, and receives both tables when changes
		/// are saved.
		/// </summary>
		private Spirit.TranslationManager.ICommonDAL usrDataDAL;
		/// <summary>
		/// Stored and returned by the Translator property only.
		/// </summary>
		private Spirit.TranslationManager.ITranslator trans;

		/// <summary>
		/// New rows get temporary IDs counting down from -1 (-1, -2, ...), so they stay apart from
		/// the IDs loaded from the tables until the next save reloads them.
		/// </summary>
		private int lastUsedNTID;
		/// <summary>
		/// Kept apart from lastUsedNTID, so the first new text and the first new control can both
		/// get -1 in their own tables.
		/// </summary>
		private int lastUsedCtrlID;

		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.Misc.UltraGroupBox uGbxNeutralText;
		private Infragistics.Win.UltraWinGrid.UltraGrid uGrdNeutralText;
		private Infragistics.Win.Misc.UltraGroupBox uGbxControls;
		private Infragistics.Win.UltraWinDock.UltraDockManager uDMAppender;
		private Infragistics.Win.UltraWinDock.AutoHideControl _UCAppenderAutoHideControl;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UCAppenderUnpinnedTabAreaBottom;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UCAppenderUnpinnedTabAreaTop;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UCAppenderUnpinnedTabAreaRight;
		private Infragistics.Win.UltraWinDock.UnpinnedTabArea _UCAppenderUnpinnedTabAreaLeft;
		private Infragistics.Win.UltraWinGrid.UltraGrid uGrdAssocCtrls;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea2;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow2;
		private Infragistics.Win.UltraWinDock.WindowDockingArea windowDockingArea1;
		private Infragistics.Win.UltraWinDock.DockableWindow dockableWindow1;
		private Infragistics.Win.Misc.UltraButton uBtnSaveChanges;
		private Infragistics.Win.Misc.UltraButton uBtnDiscardChanges;
		private Infragistics.Win.Misc.UltraButton uBtnDeleteRow;
		private TextBox tbxFind;
		private CheckBox chbx;
		private ComboBox cbxOperator;

		public UCAppender()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			usrDataDAL = null;

			// Both counters start at -1 before any row can be added.
			initializeIDCounters();

			// These three operators are the only choices for the text filter. setFilter uses
			// Equals on its own, outside this list.
			cbxOperator.Items.AddRange(new object[] {FilterComparisionOperator.Contains,FilterComparisionOperator.Like,FilterComparisionOperator.StartsWith});
			// A preset operator in a drop-down list keeps the casts of SelectedItem in
			// chbx_CheckedChanged valid.
			cbxOperator.SelectedItem = FilterComparisionOperator.Contains;
		}

		public ICommonDAL UsrDataDAL
		{
			get
			{
				return usrDataDAL;
			}
			set
			{
				usrDataDAL = value;
			}
		}

		public Spirit.TranslationManager.ITranslator Translator
		{
			get
			{
				return trans;
			}
			set
			{
				trans = value;
			}
		}

		/// <summary>
		/// Called by the constructor and after each save. UCInitialization does not call it, so
		/// rebinding through OnOpenDB keeps counting down from where it stopped.
		/// </summary>
		private void initializeIDCounters()
		{
			lastUsedNTID = -1;
			lastUsedCtrlID = -1;
		}

		public void UCInitialization()
		{
			// Without a DAL both grids stay unbound.
			if (UsrDataDAL == null) return;

			// The controls grid is bound first, so its band already has columns when selecting the
			// first text below leads to setFilter. setFilter ignores a band that has no columns.
			this.uGrdAssocCtrls.DataSource = UsrDataDAL.GetControlTable();
			this.uGrdNeutralText.DataSource = UsrDataDAL.getNeutralTable();

		    // Selecting the first row raises AfterSelectChange, which filters the controls grid to
		    // that text.
		    if (uGrdNeutralText.Rows.Count > 0)
			{
				uGrdNeutralText.Rows[0].Selected = true;
			}
		}

		public void OpenTranslation(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Each call rebinds both grids to fresh tables from the DAL.
		/// </summary>
		public void OnOpenDB(EventArgs e)
		{
			UCInitialization();
		}

		public void OnCloseDB(EventArgs e)
		{

		}

		public void OnChangeLanguage(Spirit.TranslationManager.Language lng)
		{

		}

		/// <summary>
		/// This runs whenever a DataSource is assigned, so it is applied again after each rebind on
		/// save.
		/// </summary>
		private void uGrdNeutralText_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			// New rows are entered through a fixed row on top. The non-editable ID column is
			// filled by the AfterCellUpdate handler.
			e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
			e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			
			//1.) Set the backcolor of the cells in the ID column to LightGray.
			e.Layout.Bands[0].Columns["ID"].CellAppearance.BackColor = Color.LightGray;
			//2.) Do not allow the user to change the ID column in any way.
			e.Layout.Bands[0].Columns["ID"].CellActivation = Activation.NoEdit;
			// This band setting turns row selectors on, overriding the RowSelectors False set on
			// the layout in InitializeComponent.
			e.Layout.Bands[0].Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
		}

		/// <summary>
		/// Same layout as the text grid. The AfterCellUpdate handler of this grid fills both ID and
		/// IDNeutralText.
		/// </summary>
		private void uGrdAssocCtrls_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
		{
			e.Layout.Override.AllowAddNew = AllowAddNew.FixedAddRowOnTop;
			e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.True;
			
			//1.) Set the backcolor of the cells in the ID column to LightGray.
			e.Layout.Bands[0].Columns["ID"].CellAppearance.BackColor = Color.LightGray;
			//2.) Do not allow the user to change the ID column in any way.
			e.Layout.Bands[0].Columns["ID"].CellActivation = Activation.NoEdit;
			e.Layout.Bands[0].Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
		}

		/// <summary>
		/// Replaces any earlier condition, so the controls grid shows only rows whose IDNeutralText
		/// equals id. Nothing happens while the band has no columns yet.
		/// </summary>
		private void setFilter(UltraGridBand ugb,int id)
		{
			if (ugb.Columns.Count > 0)
			{
				ugb.ColumnFilters["IDNeutralText"].ClearFilterConditions();
		
				FilterComparisionOperator op = FilterComparisionOperator.Equals;
		
				// Example: id 5 leaves only rows with IDNeutralText 5 visible. id 0 shows rows
				// linked to 0, which includes controls added while no text was active.
				FilterCondition fc = new FilterCondition(op, id);
		
				ugb.ColumnFilters["IDNeutralText"].FilterConditions.Add(fc);
			}
		}

		/// <summary>
		/// Filters the NeutralText column of whichever band is passed. chbx_CheckedChanged passes
		/// band 0 of the text grid.
		/// </summary>
		private void setFilter4CtrlIdentifier(UltraGridBand ugb,string pattern, FilterComparisionOperator op)
		{
			if (ugb.Columns.Count == 0) return;
			// Clearing comes first, so a null or empty pattern leaves the text list unfiltered.
			ugb.ColumnFilters["NeutralText"].ClearFilterConditions();

			if (ugb.Columns.Count > 0 &&!string.IsNullOrEmpty(pattern))
			{
				FilterComparisionOperator f = op;
		
				FilterCondition fc = new FilterCondition(f, pattern);
		
				ugb.ColumnFilters["NeutralText"].FilterConditions.Add(fc);
			}
		}

		#region uGrdNeutralText_AfterSelectChange
		private void uGrdNeutralText_AfterSelectChange(object sender, Infragistics.Win.UltraWinGrid.AfterSelectChangeEventArgs e)
		{
			// The filter follows the active row, not the selected rows, through
			// getActiveNeutralTextID.
			OnChangeNeutralTextRow(getActiveNeutralTextID());
		}
		#endregion uGrdNeutralText_AfterSelectChange

		#region uGrdAssocCtrls_AfterCellUpdate
		private void uGrdAssocCtrls_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			// Example: if the active text is a new row with temporary ID -3, a new control row
			// gets IDNeutralText -3.
			UltraGridRow ugRow = e.Cell.Row;

			if (ugRow.Cells["ID"].Value is DBNull)
			{
				// The first edit of a new control row gives it the next temporary ID and links it
				// to the active text. With no active text, the link is 0.
				ugRow.Cells["ID"].Value = lastUsedCtrlID--;
				ugRow.Cells["IDNeutralText"].Value = getActiveNeutralTextID();
			}
		}
		#endregion uGrdAssocCtrls_AfterCellUpdate

		#region uBtnDeleteRow_Click
		private void uBtnDeleteRow_Click(object sender, System.EventArgs e)
		{
			// Works only on the text grid. Selected rows in the controls grid are not deleted by
			// this button.
			uGrdNeutralText.DeleteSelectedRows(true);

		}
		#endregion uBtnDeleteRow_Click

		#region uBtnSaveChanges_Click
		private void uBtnSaveChanges_Click(object sender, System.EventArgs e)
		{
			// A DataSource of any other type gives null here, and that null is passed on to the
			// DAL as is.
			NeutralTable nt = uGrdNeutralText.DataSource as NeutralTable;
			CtrlTable cnt = uGrdAssocCtrls.DataSource as CtrlTable;

			// The active row is captured before the save, because the rebind further down replaces
			// the grid's rows.
			UltraGridRow activeRow = uGrdNeutralText.ActiveRow;

			if (UsrDataDAL == null) return;

			// Both tables go to the DAL in a single call, texts first in the argument list.
			UsrDataDAL.UpdateNeutralAndControlTable(nt, cnt);

			int nID = -1;
			if (activeRow != null && activeRow.Cells["ID"].Value is int)
			{
				// The row's ID is read here because rebinding below replaces the grid's rows. With
				// no active row, nID stays -1 and no reselection happens.
				nID = (int)activeRow.Cells["ID"].Value;
			}

			// The reloaded tables hold no temporary rows, so numbering restarts at -1.
			initializeIDCounters();

			// Assigning the DataSource raises InitializeLayout again, so the ID column settings
			// and the fixed add-row are restored.
			nt = UsrDataDAL.getNeutralTable();
			uGrdNeutralText.DataSource = nt;

			cnt = UsrDataDAL.GetControlTable();
			uGrdAssocCtrls.DataSource = cnt;

			if (activeRow != null)
			{
				// Example: if the active row was new with temporary ID -2, the reloaded rows carry
				// IDs from the tables. No row matches -2, so the first row becomes active.
				setActiveRowByTheNeutralTextID(nID,uGrdNeutralText);
			}

			// Rebound rows carry no row colours, so they are coloured again from their row states.
			setRowLayout4Grid(uGrdNeutralText);
			setRowLayout4Grid(uGrdAssocCtrls);
		}
		#endregion uBtnSaveChanges_Click

		/// <summary>
		/// This always sets the active row of uGrdNeutralText, whichever grid is passed. If no ID
		/// matches, the first row becomes active. Every ID cell must hold an int for the cast.
		/// </summary>
		private void setActiveRowByTheNeutralTextID(int ntID, UltraGrid ug)
		{
			// A null or empty grid leaves the active row unchanged.
			if (ug == null || ug.Rows == null || ug.Rows.Count == 0) return;

			foreach (UltraGridRow ugr in ug.Rows)
			{
				if ((int)ugr.Cells["ID"].Value == ntID)
				{
					uGrdNeutralText.ActiveRow = ugr;
					return;
				}
			}
			uGrdNeutralText.ActiveRow = uGrdNeutralText.Rows[0];
		}

		/// <summary>
		/// после изменения данных, а именно перегрузки гридов заново,строки гридов не имеют цвета тк не определен их layout
		/// этот метод определяет их layout ...
		/// </summary>
		private void setRowLayout4Grid(UltraGrid ugrd)
		{
			foreach (UltraGridRow ugr in ugrd.Rows)
			{
				DataRowView drv = ugr.ListObject as DataRowView;
				// This stops at the first row not backed by a DataRowView, so later rows keep
				// their current colour.
				if (drv == null) return;

				// The colour comes from the state the DAL leaves each reloaded DataRow in.
				setLayout4Row(drv.Row, ugr);
			}
		}

		private void uGrdNeutralText_AfterCellUpdate(object sender, Infragistics.Win.UltraWinGrid.CellEventArgs e)
		{
			// The ID cell is taken from the edited cell's row, so an edit in any column of a new
			// row triggers numbering. Example: the first new row gets -1 and the second gets -2.
			UltraGridCell ugc = e.Cell.Row.Cells["ID"];

			if (ugc.Value is DBNull)
			{
				// Only the first edit of a new text row assigns an ID. Later edits find a value
				// and leave it.
				ugc.SetValue(lastUsedNTID--, false);
			}
		}

		/// <summary>
		/// Метод возвращает, толи ID выбранного Neutraltext.
		/// </summary>
		private int getActiveNeutralTextID()
		{
			// Returns 0 when no row is active or a new row has no ID yet. The controls filter then
			// matches on 0.
			if (uGrdNeutralText.ActiveRow == null || uGrdNeutralText.ActiveRow.Cells["ID"].Value is DBNull)
			{
			    return 0;
			}
			else return (int)uGrdNeutralText.ActiveRow.Cells["ID"].Value;
		}

		private void uGrdNeutralText_BeforeCellActivate(object sender, Infragistics.Win.UltraWinGrid.CancelableCellEventArgs e)
		{
		}

		#region OnChangeNeutralTextRow
		/// <summary>
		/// Определяет, толи Controls (нижний грид), в зависимости от выбранного текста.
		/// </summary>
		/// <param name="ntID">Заданный метод выбранный ID.</param>
		private void OnChangeNeutralTextRow(int ntID)
		{
			// Only band 0 of the controls grid is filtered.
			setFilter(uGrdAssocCtrls.DisplayLayout.Bands[0],ntID);
		}
		#endregion OnChangeNeutralTextRow

		private void chbx_CheckedChanged(object sender, EventArgs e)
		{
			// Only toggling the checkbox applies a filter. Editing tbxFind or changing the
			// operator while the box is checked does not refilter until it is toggled again.
			if (chbx.Checked)
			{
				setFilter4CtrlIdentifier(uGrdNeutralText.DisplayLayout.Bands[0],tbxFind.Text,(FilterComparisionOperator)cbxOperator.SelectedItem);
			}
			else
			{
				// Unchecking passes an empty pattern, which only removes the filter.
				setFilter4CtrlIdentifier(uGrdNeutralText.DisplayLayout.Bands[0],string.Empty, (FilterComparisionOperator)cbxOperator.SelectedItem);
			}
		}

		public void OnChangeDAL(DALChangeArgs e)
		{

		}

		#region uGridsAfterRowUpdate
		/// <summary>
		/// Both grids share this handler. It recolours a row once its edits are committed to the
		/// bound DataRow.
		/// </summary>
		private void AfterRowUpdate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			DataRowView drv = e.Row.ListObject as DataRowView;
			// A row whose list object is not a DataRowView keeps its current colour.
			if (drv == null) return;

			setLayout4Row(drv.Row, e.Row);
		}
		#endregion uGridsAfterRowUpdate

		/// <summary>
		/// Example: a loaded row that is edited turns from white to orange. A new row stays green
		/// however often it is edited, because its state remains Added.
		/// </summary>
		private void setLayout4Row(DataRow dr, UltraGridRow ugr)
		{
			Color cl = Color.Empty;
			// Added rows are green and Modified rows orange. Every other state, including Deleted
			// and Detached, is white.
			switch (dr.RowState)
			{
				case DataRowState.Added:
					cl = Color.Green;
					break;
				case DataRowState.Modified:
					cl = Color.Orange;
					break;
				case DataRowState.Unchanged:
					cl = Color.White;
					break;
				default:
					cl = Color.White;
					break;
			}
			// The colour is set on this row's own Appearance, so it overrides the grid's
			// RowAppearance from InitializeComponent.
			ugr.Appearance.BackColor = cl;
		}

		private void uGrdNeutralText_AfterRowActivate(object sender, EventArgs e)
		{
			// This repeats the AfterSelectChange path, so either event refreshes the controls
			// filter.
			setFilter(uGrdAssocCtrls.DisplayLayout.Bands[0], getActiveNeutralTextID());
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// The container holds the dock manager, which InitializeComponent created with
					// this.components.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane2 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedTop, new System.Guid("de5901f6-9d77-4b59-95fe-2c504886e155"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane1 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("d3d8de34-a2b6-4ff0-95c2-f0f0b060849d"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("de5901f6-9d77-4b59-95fe-2c504886e155"), -1);
			Infragistics.Win.UltraWinDock.DockAreaPane dockAreaPane1 = new Infragistics.Win.UltraWinDock.DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedBottom, new System.Guid("0a6027ab-7f87-431b-ae33-7532435852f6"));
			Infragistics.Win.UltraWinDock.DockableControlPane dockableControlPane2 = new Infragistics.Win.UltraWinDock.DockableControlPane(new System.Guid("f0eab238-1080-408a-8c85-72229065b655"), new System.Guid("00000000-0000-0000-0000-000000000000"), -1, new System.Guid("0a6027ab-7f87-431b-ae33-7532435852f6"), -1);
			this.uGbxNeutralText = new Infragistics.Win.Misc.UltraGroupBox();
			this.cbxOperator = new System.Windows.Forms.ComboBox();
			this.chbx = new System.Windows.Forms.CheckBox();
			this.tbxFind = new System.Windows.Forms.TextBox();
			this.uBtnDeleteRow = new Infragistics.Win.Misc.UltraButton();
			this.uBtnSaveChanges = new Infragistics.Win.Misc.UltraButton();
			this.uBtnDiscardChanges = new Infragistics.Win.Misc.UltraButton();
			this.uGrdNeutralText = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.uGbxControls = new Infragistics.Win.Misc.UltraGroupBox();
			this.uGrdAssocCtrls = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.uDMAppender = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._UCAppenderUnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._UCAppenderUnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._UCAppenderUnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._UCAppenderUnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._UCAppenderAutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			this.windowDockingArea1 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow1 = new Infragistics.Win.UltraWinDock.DockableWindow();
			this.windowDockingArea2 = new Infragistics.Win.UltraWinDock.WindowDockingArea();
			this.dockableWindow2 = new Infragistics.Win.UltraWinDock.DockableWindow();
			((System.ComponentModel.ISupportInitialize)(this.uGbxNeutralText)).BeginInit();
			this.uGbxNeutralText.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uGrdNeutralText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uGbxControls)).BeginInit();
			this.uGbxControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uGrdAssocCtrls)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.uDMAppender)).BeginInit();
			this.windowDockingArea1.SuspendLayout();
			this.dockableWindow1.SuspendLayout();
			this.windowDockingArea2.SuspendLayout();
			this.dockableWindow2.SuspendLayout();
			this.SuspendLayout();
			// 
			// uGbxNeutralText
			// 
			this.uGbxNeutralText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uGbxNeutralText.Controls.Add(this.cbxOperator);
			this.uGbxNeutralText.Controls.Add(this.chbx);
			this.uGbxNeutralText.Controls.Add(this.tbxFind);
			this.uGbxNeutralText.Controls.Add(this.uBtnDeleteRow);
			this.uGbxNeutralText.Controls.Add(this.uBtnSaveChanges);
			this.uGbxNeutralText.Controls.Add(this.uBtnDiscardChanges);
			this.uGbxNeutralText.Controls.Add(this.uGrdNeutralText);
			this.uGbxNeutralText.Location = new System.Drawing.Point(0, 20);
			this.uGbxNeutralText.Name = "uGbxNeutralText";
			this.uGbxNeutralText.Size = new System.Drawing.Size(800, 370);
			this.uGbxNeutralText.TabIndex = 0;
			// 
			// cbxOperator
			// 
			this.cbxOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cbxOperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxOperator.FormattingEnabled = true;
			this.cbxOperator.Location = new System.Drawing.Point(131, 346);
			this.cbxOperator.Name = "cbxOperator";
			this.cbxOperator.Size = new System.Drawing.Size(121, 21);
			this.cbxOperator.TabIndex = 8;
			// 
			// chbx
			// 
			this.chbx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.chbx.AutoSize = true;
			this.chbx.Location = new System.Drawing.Point(373, 348);
			this.chbx.Name = "chbx";
			this.chbx.Size = new System.Drawing.Size(70, 17);
			this.chbx.TabIndex = 7;
			this.chbx.Text = "Use Filter";
			this.chbx.UseVisualStyleBackColor = true;
			this.chbx.CheckedChanged += new System.EventHandler(this.chbx_CheckedChanged);
			// 
			// tbxFind
			// 
			this.tbxFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.tbxFind.Location = new System.Drawing.Point(258, 346);
			this.tbxFind.Name = "tbxFind";
			this.tbxFind.Size = new System.Drawing.Size(100, 20);
			this.tbxFind.TabIndex = 4;
			// 
			// uBtnDeleteRow
			// 
			this.uBtnDeleteRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.uBtnDeleteRow.Location = new System.Drawing.Point(6, 344);
			this.uBtnDeleteRow.Name = "uBtnDeleteRow";
			this.uBtnDeleteRow.Size = new System.Drawing.Size(110, 23);
			this.uBtnDeleteRow.TabIndex = 3;
			this.uBtnDeleteRow.Text = "Delete Row";
			this.uBtnDeleteRow.Click += new System.EventHandler(this.uBtnDeleteRow_Click);
			// 
			// uBtnSaveChanges
			// 
			this.uBtnSaveChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.uBtnSaveChanges.Location = new System.Drawing.Point(567, 344);
			this.uBtnSaveChanges.Name = "uBtnSaveChanges";
			this.uBtnSaveChanges.Size = new System.Drawing.Size(110, 23);
			this.uBtnSaveChanges.TabIndex = 2;
			this.uBtnSaveChanges.Text = "Save Changes";
			this.uBtnSaveChanges.Click += new System.EventHandler(this.uBtnSaveChanges_Click);
			// 
			// uBtnDiscardChanges
			// 
			this.uBtnDiscardChanges.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.uBtnDiscardChanges.Location = new System.Drawing.Point(683, 344);
			this.uBtnDiscardChanges.Name = "uBtnDiscardChanges";
			this.uBtnDiscardChanges.Size = new System.Drawing.Size(110, 23);
			this.uBtnDiscardChanges.TabIndex = 1;
			this.uBtnDiscardChanges.Text = "Discard Changes";
			// 
			// uGrdNeutralText
			// 
			this.uGrdNeutralText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.uGrdNeutralText.DisplayLayout.Appearance = appearance1;
			this.uGrdNeutralText.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.uGrdNeutralText.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.uGrdNeutralText.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
			appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance2.BorderColor = System.Drawing.SystemColors.Window;
			this.uGrdNeutralText.DisplayLayout.GroupByBox.Appearance = appearance2;
			appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uGrdNeutralText.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
			this.uGrdNeutralText.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.uGrdNeutralText.DisplayLayout.GroupByBox.Hidden = true;
			appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance4.BackColor2 = System.Drawing.SystemColors.Control;
			appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uGrdNeutralText.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
			this.uGrdNeutralText.DisplayLayout.MaxColScrollRegions = 1;
			this.uGrdNeutralText.DisplayLayout.MaxRowScrollRegions = 1;
			appearance5.BackColor = System.Drawing.SystemColors.Window;
			appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.uGrdNeutralText.DisplayLayout.Override.ActiveCellAppearance = appearance5;
			appearance6.BackColor = System.Drawing.SystemColors.Highlight;
			appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.uGrdNeutralText.DisplayLayout.Override.ActiveRowAppearance = appearance6;
			this.uGrdNeutralText.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.uGrdNeutralText.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance7.BackColor = System.Drawing.SystemColors.Window;
			this.uGrdNeutralText.DisplayLayout.Override.CardAreaAppearance = appearance7;
			appearance8.BorderColor = System.Drawing.Color.Silver;
			appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.uGrdNeutralText.DisplayLayout.Override.CellAppearance = appearance8;
			this.uGrdNeutralText.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.uGrdNeutralText.DisplayLayout.Override.CellPadding = 0;
			appearance9.BackColor = System.Drawing.SystemColors.Control;
			appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance9.BorderColor = System.Drawing.SystemColors.Window;
			this.uGrdNeutralText.DisplayLayout.Override.GroupByRowAppearance = appearance9;
			appearance10.TextHAlignAsString = "Left";
			this.uGrdNeutralText.DisplayLayout.Override.HeaderAppearance = appearance10;
			this.uGrdNeutralText.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.uGrdNeutralText.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance11.BackColor = System.Drawing.SystemColors.Window;
			appearance11.BorderColor = System.Drawing.Color.Silver;
			this.uGrdNeutralText.DisplayLayout.Override.RowAppearance = appearance11;
			this.uGrdNeutralText.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
			this.uGrdNeutralText.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
			this.uGrdNeutralText.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.uGrdNeutralText.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.uGrdNeutralText.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.uGrdNeutralText.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.uGrdNeutralText.Location = new System.Drawing.Point(3, 3);
			this.uGrdNeutralText.Name = "uGrdNeutralText";
			this.uGrdNeutralText.Size = new System.Drawing.Size(794, 340);
			this.uGrdNeutralText.TabIndex = 0;
			this.uGrdNeutralText.Text = "ultraGrid1";
			this.uGrdNeutralText.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.uGrdNeutralText_AfterCellUpdate);
			this.uGrdNeutralText.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.AfterRowUpdate);
			this.uGrdNeutralText.BeforeCellActivate += new Infragistics.Win.UltraWinGrid.CancelableCellEventHandler(this.uGrdNeutralText_BeforeCellActivate);
			this.uGrdNeutralText.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uGrdNeutralText_InitializeLayout);
			this.uGrdNeutralText.AfterRowActivate += new System.EventHandler(this.uGrdNeutralText_AfterRowActivate);
			this.uGrdNeutralText.AfterSelectChange += new Infragistics.Win.UltraWinGrid.AfterSelectChangeEventHandler(this.uGrdNeutralText_AfterSelectChange);
			// 
			// uGbxControls
			// 
			this.uGbxControls.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uGbxControls.Controls.Add(this.uGrdAssocCtrls);
			this.uGbxControls.Location = new System.Drawing.Point(0, 20);
			this.uGbxControls.Name = "uGbxControls";
			this.uGbxControls.Size = new System.Drawing.Size(800, 180);
			this.uGbxControls.TabIndex = 1;
			// 
			// uGrdAssocCtrls
			// 
			appearance13.BackColor = System.Drawing.SystemColors.Window;
			appearance13.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.uGrdAssocCtrls.DisplayLayout.Appearance = appearance13;
			this.uGrdAssocCtrls.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.uGrdAssocCtrls.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			this.uGrdAssocCtrls.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
			appearance14.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance14.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance14.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance14.BorderColor = System.Drawing.SystemColors.Window;
			this.uGrdAssocCtrls.DisplayLayout.GroupByBox.Appearance = appearance14;
			appearance15.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uGrdAssocCtrls.DisplayLayout.GroupByBox.BandLabelAppearance = appearance15;
			this.uGrdAssocCtrls.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.uGrdAssocCtrls.DisplayLayout.GroupByBox.Hidden = true;
			appearance16.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance16.BackColor2 = System.Drawing.SystemColors.Control;
			appearance16.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance16.ForeColor = System.Drawing.SystemColors.GrayText;
			this.uGrdAssocCtrls.DisplayLayout.GroupByBox.PromptAppearance = appearance16;
			this.uGrdAssocCtrls.DisplayLayout.MaxColScrollRegions = 1;
			this.uGrdAssocCtrls.DisplayLayout.MaxRowScrollRegions = 1;
			appearance17.BackColor = System.Drawing.SystemColors.Window;
			appearance17.ForeColor = System.Drawing.SystemColors.ControlText;
			this.uGrdAssocCtrls.DisplayLayout.Override.ActiveCellAppearance = appearance17;
			appearance18.BackColor = System.Drawing.SystemColors.Highlight;
			appearance18.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.uGrdAssocCtrls.DisplayLayout.Override.ActiveRowAppearance = appearance18;
			this.uGrdAssocCtrls.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.uGrdAssocCtrls.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance19.BackColor = System.Drawing.SystemColors.Window;
			this.uGrdAssocCtrls.DisplayLayout.Override.CardAreaAppearance = appearance19;
			appearance20.BorderColor = System.Drawing.Color.Silver;
			appearance20.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.uGrdAssocCtrls.DisplayLayout.Override.CellAppearance = appearance20;
			this.uGrdAssocCtrls.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.uGrdAssocCtrls.DisplayLayout.Override.CellPadding = 0;
			appearance21.BackColor = System.Drawing.SystemColors.Control;
			appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance21.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance21.BorderColor = System.Drawing.SystemColors.Window;
			this.uGrdAssocCtrls.DisplayLayout.Override.GroupByRowAppearance = appearance21;
			appearance22.TextHAlignAsString = "Left";
			this.uGrdAssocCtrls.DisplayLayout.Override.HeaderAppearance = appearance22;
			this.uGrdAssocCtrls.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.uGrdAssocCtrls.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance23.BackColor = System.Drawing.SystemColors.Window;
			appearance23.BorderColor = System.Drawing.Color.Silver;
			this.uGrdAssocCtrls.DisplayLayout.Override.RowAppearance = appearance23;
			this.uGrdAssocCtrls.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			appearance24.BackColor = System.Drawing.SystemColors.ControlLight;
			this.uGrdAssocCtrls.DisplayLayout.Override.TemplateAddRowAppearance = appearance24;
			this.uGrdAssocCtrls.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.uGrdAssocCtrls.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.uGrdAssocCtrls.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
			this.uGrdAssocCtrls.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
			this.uGrdAssocCtrls.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uGrdAssocCtrls.Location = new System.Drawing.Point(3, 0);
			this.uGrdAssocCtrls.Name = "uGrdAssocCtrls";
			this.uGrdAssocCtrls.Size = new System.Drawing.Size(794, 177);
			this.uGrdAssocCtrls.TabIndex = 0;
			this.uGrdAssocCtrls.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.uGrdAssocCtrls_AfterCellUpdate);
			this.uGrdAssocCtrls.AfterRowUpdate += new Infragistics.Win.UltraWinGrid.RowEventHandler(this.AfterRowUpdate);
			this.uGrdAssocCtrls.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uGrdAssocCtrls_InitializeLayout);
			// 
			// uDMAppender
			// 
			this.uDMAppender.BorderStyleSplitterBars = Infragistics.Win.UIElementBorderStyle.Etched;
			this.uDMAppender.BorderStyleUnpinnedTabArea = Infragistics.Win.UIElementBorderStyle.Etched;
			this.uDMAppender.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
			appearance25.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance25.BackColor2 = System.Drawing.SystemColors.ActiveCaptionText;
			this.uDMAppender.DefaultPaneSettings.ActiveCaptionAppearance = appearance25;
			this.uDMAppender.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.False;
			this.uDMAppender.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.Etched;
			appearance26.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance26.BackColor2 = System.Drawing.SystemColors.ActiveCaptionText;
			this.uDMAppender.DefaultPaneSettings.CaptionAppearance = appearance26;
			appearance27.BackColor = System.Drawing.SystemColors.InactiveCaption;
			appearance27.BackColor2 = System.Drawing.SystemColors.ActiveCaptionText;
			appearance27.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			this.uDMAppender.DefaultPaneSettings.TabAppearance = appearance27;
			dockAreaPane2.ChildPaneStyle = Infragistics.Win.UltraWinDock.ChildPaneStyle.HorizontalSplit;
			dockAreaPane2.DockedBefore = new System.Guid("0a6027ab-7f87-431b-ae33-7532435852f6");
			dockableControlPane1.Control = this.uGbxNeutralText;
			dockableControlPane1.FlyoutSize = new System.Drawing.Size(-1, 283);
			dockableControlPane1.Key = "nt";
			dockableControlPane1.OriginalControlBounds = new System.Drawing.Rectangle(0, 0, 461, 400);
			dockableControlPane1.Size = new System.Drawing.Size(100, 100);
			dockableControlPane1.Text = "Neutral Texts";
			dockAreaPane2.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane1});
			dockAreaPane2.Size = new System.Drawing.Size(800, 390);
			dockableControlPane2.Control = this.uGbxControls;
			dockableControlPane2.Key = "ac";
			dockableControlPane2.OriginalControlBounds = new System.Drawing.Rectangle(0, 401, 535, 200);
			dockableControlPane2.Size = new System.Drawing.Size(100, 100);
			dockableControlPane2.Text = "Associated Controls";
			dockAreaPane1.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] {
            dockableControlPane2});
			dockAreaPane1.Size = new System.Drawing.Size(800, 200);
			this.uDMAppender.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] {
            dockAreaPane2,
            dockAreaPane1});
			this.uDMAppender.DragWindowStyle = Infragistics.Win.UltraWinDock.DragWindowStyle.TranslucentThinFrame;
			this.uDMAppender.HostControl = this;
			this.uDMAppender.SettingsKey = "UCAppender.uDMAppender";
			this.uDMAppender.ShowCloseButton = false;
			this.uDMAppender.ShowMenuButton = Infragistics.Win.DefaultableBoolean.True;
			this.uDMAppender.WindowStyle = Infragistics.Win.UltraWinDock.WindowStyle.VisualStudio2008;
			// 
			// _UCAppenderUnpinnedTabAreaLeft
			// 
			this._UCAppenderUnpinnedTabAreaLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this._UCAppenderUnpinnedTabAreaLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UCAppenderUnpinnedTabAreaLeft.Location = new System.Drawing.Point(0, 0);
			this._UCAppenderUnpinnedTabAreaLeft.Name = "_UCAppenderUnpinnedTabAreaLeft";
			this._UCAppenderUnpinnedTabAreaLeft.Owner = this.uDMAppender;
			this._UCAppenderUnpinnedTabAreaLeft.Size = new System.Drawing.Size(0, 600);
			this._UCAppenderUnpinnedTabAreaLeft.TabIndex = 2;
			// 
			// _UCAppenderUnpinnedTabAreaRight
			// 
			this._UCAppenderUnpinnedTabAreaRight.Dock = System.Windows.Forms.DockStyle.Right;
			this._UCAppenderUnpinnedTabAreaRight.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UCAppenderUnpinnedTabAreaRight.Location = new System.Drawing.Point(800, 0);
			this._UCAppenderUnpinnedTabAreaRight.Name = "_UCAppenderUnpinnedTabAreaRight";
			this._UCAppenderUnpinnedTabAreaRight.Owner = this.uDMAppender;
			this._UCAppenderUnpinnedTabAreaRight.Size = new System.Drawing.Size(0, 600);
			this._UCAppenderUnpinnedTabAreaRight.TabIndex = 3;
			// 
			// _UCAppenderUnpinnedTabAreaTop
			// 
			this._UCAppenderUnpinnedTabAreaTop.Dock = System.Windows.Forms.DockStyle.Top;
			this._UCAppenderUnpinnedTabAreaTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UCAppenderUnpinnedTabAreaTop.Location = new System.Drawing.Point(0, 0);
			this._UCAppenderUnpinnedTabAreaTop.Name = "_UCAppenderUnpinnedTabAreaTop";
			this._UCAppenderUnpinnedTabAreaTop.Owner = this.uDMAppender;
			this._UCAppenderUnpinnedTabAreaTop.Size = new System.Drawing.Size(800, 0);
			this._UCAppenderUnpinnedTabAreaTop.TabIndex = 4;
			// 
			// _UCAppenderUnpinnedTabAreaBottom
			// 
			this._UCAppenderUnpinnedTabAreaBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._UCAppenderUnpinnedTabAreaBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UCAppenderUnpinnedTabAreaBottom.Location = new System.Drawing.Point(0, 600);
			this._UCAppenderUnpinnedTabAreaBottom.Name = "_UCAppenderUnpinnedTabAreaBottom";
			this._UCAppenderUnpinnedTabAreaBottom.Owner = this.uDMAppender;
			this._UCAppenderUnpinnedTabAreaBottom.Size = new System.Drawing.Size(800, 0);
			this._UCAppenderUnpinnedTabAreaBottom.TabIndex = 5;
			// 
			// _UCAppenderAutoHideControl
			// 
			this._UCAppenderAutoHideControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._UCAppenderAutoHideControl.Location = new System.Drawing.Point(0, 27);
			this._UCAppenderAutoHideControl.Name = "_UCAppenderAutoHideControl";
			this._UCAppenderAutoHideControl.Owner = this.uDMAppender;
			this._UCAppenderAutoHideControl.Size = new System.Drawing.Size(800, 288);
			this._UCAppenderAutoHideControl.TabIndex = 6;
			// 
			// windowDockingArea1
			// 
			this.windowDockingArea1.Controls.Add(this.dockableWindow1);
			this.windowDockingArea1.Dock = System.Windows.Forms.DockStyle.Top;
			this.windowDockingArea1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.windowDockingArea1.Location = new System.Drawing.Point(0, 0);
			this.windowDockingArea1.Name = "windowDockingArea1";
			this.windowDockingArea1.Owner = this.uDMAppender;
			this.windowDockingArea1.Size = new System.Drawing.Size(800, 395);
			this.windowDockingArea1.TabIndex = 7;
			// 
			// dockableWindow1
			// 
			this.dockableWindow1.Controls.Add(this.uGbxNeutralText);
			this.dockableWindow1.Location = new System.Drawing.Point(0, 0);
			this.dockableWindow1.Name = "dockableWindow1";
			this.dockableWindow1.Owner = this.uDMAppender;
			this.dockableWindow1.Size = new System.Drawing.Size(800, 390);
			this.dockableWindow1.TabIndex = 9;
			// 
			// windowDockingArea2
			// 
			this.windowDockingArea2.Controls.Add(this.dockableWindow2);
			this.windowDockingArea2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.windowDockingArea2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.windowDockingArea2.Location = new System.Drawing.Point(0, 395);
			this.windowDockingArea2.Name = "windowDockingArea2";
			this.windowDockingArea2.Owner = this.uDMAppender;
			this.windowDockingArea2.Size = new System.Drawing.Size(800, 205);
			this.windowDockingArea2.TabIndex = 8;
			// 
			// dockableWindow2
			// 
			this.dockableWindow2.Controls.Add(this.uGbxControls);
			this.dockableWindow2.Location = new System.Drawing.Point(0, 5);
			this.dockableWindow2.Name = "dockableWindow2";
			this.dockableWindow2.Owner = this.uDMAppender;
			this.dockableWindow2.Size = new System.Drawing.Size(800, 200);
			this.dockableWindow2.TabIndex = 10;
			// 
			// UCAppender
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._UCAppenderAutoHideControl);
			this.Controls.Add(this.windowDockingArea2);
			this.Controls.Add(this.windowDockingArea1);
			this.Controls.Add(this._UCAppenderUnpinnedTabAreaTop);
			this.Controls.Add(this._UCAppenderUnpinnedTabAreaBottom);
			this.Controls.Add(this._UCAppenderUnpinnedTabAreaLeft);
			this.Controls.Add(this._UCAppenderUnpinnedTabAreaRight);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Name = "UCAppender";
			this.Size = new System.Drawing.Size(800, 600);
			((System.ComponentModel.ISupportInitialize)(this.uGbxNeutralText)).EndInit();
			this.uGbxNeutralText.ResumeLayout(false);
			this.uGbxNeutralText.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uGrdNeutralText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uGbxControls)).EndInit();
			this.uGbxControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.uGrdAssocCtrls)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.uDMAppender)).EndInit();
			this.windowDockingArea1.ResumeLayout(false);
			this.dockableWindow1.ResumeLayout(false);
			this.windowDockingArea2.ResumeLayout(false);
			this.dockableWindow2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
	}
}
