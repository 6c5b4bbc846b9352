/*
 * Edits CO2-equivalent values per GWP type in a two-level grid: gas groups as parent rows, with
 * one value row per gas beneath them. The combo box holds the types, and selecting one reloads
 * gwpTable for that type, sets whether values may be edited and hides groups left without gases.
 * Each committed row edit is saved at once for the selected type. Buttons add a type, delete an
 * editable type that is not the shared current one, or make the selection the default, and they
 * rebuild the list when the set of types changes. The form closes itself when the database
 * connection closes.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;


namespace PRILANIX
{
    public partial class FormGwp : Form, ITranslatable
    {
        private GwpDataTable gwpTable;
        private GasGroupDataTable gasGroupTable;
        private DataSet gridDataSet;

        private SharedItems ShrItems { get; set; }
        private Utilities Utils { get; set; }

        public FormGwp()
        {
            // The wait cursor set here is reset in FormGwp_Shown, so it covers building the data
            // set and loading the type list.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Utils = Utilities.Instance;

            // Both subscriptions are removed in FormGwp_FormClosed. A closed connection closes the
            // form, since the grid and buttons all depend on it.
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
            translateTexts();
            InitializeDataSet();
        }

        #region Event handlers

        void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        #endregion

        /// <summary>
        /// The gas group table is added as the parent in the GasGroupGwp relation on gas_group_id.
        /// The grid therefore builds band 0 for gas groups and band 1 for their gwp rows, and the
        /// layout, selection and translation code all index Bands[0] and Bands[1] on that basis.
        /// </summary>
        private void InitializeDataSet()
        {
            gwpTable = new GwpDataTable();
            gasGroupTable = new GasGroupDataTable();

            gridDataSet = new DataSet();
            gridDataSet.Tables.Add(gasGroupTable);
            gridDataSet.Tables.Add(gwpTable);
            gridDataSet.Relations.Add(
            new DataRelation("GasGroupGwp", gasGroupTable.Columns["gas_group_id"], gwpTable.Columns["gas_group_id"]));

            this.grid.DataSource = gridDataSet;
        }

        #region Form handlers

        private void FormGwp_Load(object sender, EventArgs e)
        {
            // With the title-bar buttons gone, the dialog is normally closed through OK (which is
            // the accept button) or by a closed connection.
            ControlBox = false;
            fillGwpTypes("");
        }

        private void FormGwp_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void FormGwp_FormClosed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= new Action(DatabaseManager_OnConnectionClosed);
            Program.LanguageManager.AfterLanguageChange -= new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
        }

        #endregion


        #region Selection handlers

        /// <summary>
        /// Rebuilds the type list and picks the selection. An empty name selects the type stored in
        /// ShrItems.GwpType by id. Any other name is looked up through the GwpTypeName secondary
        /// index, as after adding a type. Because Clear leaves no selection, setting SelectedItem
        /// fires comGwpType_SelectedIndexChanged and loads the grid. If the lookup gives no item in
        /// the list, nothing is selected and the grid keeps its old rows. Errors are only reported.
        /// </summary>
        private void fillGwpTypes(string name)
        {
            try
            {
                CodeListInitializer init = new CodeListInitializer();
                ICodeListManager<GwpType, int> listManager =
                    new CodeListManager<GwpType, int>(new CodeListManager<GwpType, int>.dlgDataLoader(init.GwpTypeInitializer));
                listManager.CreateSecondaryIndex("GwpTypeName", false, new string[] { "GwpTypeName" });
                comGwpType.Items.Clear();
                listManager.LoopAndExecute(gt => comGwpType.Items.Add(gt));
                if (comGwpType.Items.Count > 0)
                {
                    if (String.IsNullOrEmpty(name))
                    {
                        comGwpType.SelectedItem = listManager.GetItem(ShrItems.GwpType.GwpTypeId);
                    }
                    else
                    {
                        comGwpType.SelectedItem = listManager.GetItem("GwpTypeName", name);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", getText(1485), ex.Message), getText(122),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region Button and grid events

        private void comGwpType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection is empty right after the list is cleared or when no matching type was
            // found.
            if (comGwpType.SelectedItem == null)
            {
                return;
            }
            GwpType gwpType = (GwpType)comGwpType.SelectedItem;
            btnDeleteType.Enabled = gwpType.AllowEdit;

            // Reloads only the gwp rows; the gas group rows stay, and their visibility is
            // recomputed below.
            gwpTable.FillData(gwpType.GwpTypeId);

            // Types with AllowEdit false are shown read-only and cannot be deleted.
            if (!gwpType.AllowEdit)
            {
                grid.DisplayLayout.Bands[1].Columns["gwp_value"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            }
            else
            {
                grid.DisplayLayout.Bands[1].Columns["gwp_value"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.AllowEdit;
            }

            // Rows hidden for an earlier type must be shown again. For example, if group X had no
            // gases under type A but has two under type B, switching to B sets X back to visible.
            foreach (Infragistics.Win.UltraWinGrid.UltraGridRow row in grid.DisplayLayout.Bands[0].GetRowEnumerator(Infragistics.Win.UltraWinGrid.GridRowType.DataRow))
            {
                if (row.ChildBands.Count > 0 && row.ChildBands[0].Rows.Count == 0)
                {
                    row.Hidden = true;
                }
                else
                {
                    row.Hidden = false;
                }
            }
        }

        private void grid_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Rows come only from the database, so adding and deleting rows in the grid is blocked
            // and only gwp_value can be edited.
            e.Layout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            e.Layout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;

            e.Layout.Bands[0].Columns["gas_group_id"].Hidden = true;
            e.Layout.Bands[0].Columns["gas_group_name"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[0].Columns["gas_group_name"].CellAppearance.BackColor = Color.LightGray;
            // These captions are set again by translateGrid when the language changes, since this
            // handler only runs when the layout is built.
            e.Layout.Bands[0].Columns["gas_group_name"].Header.Caption = getText(1496); //Emission source

            e.Layout.Bands[1].Columns["gas_id"].Hidden = true;
            e.Layout.Bands[1].Columns["gas_group_id"].Hidden = true;
            e.Layout.Bands[1].Columns["gas"].CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
            e.Layout.Bands[1].Columns["gas"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[1].Columns["gas"].Width = 200;
            e.Layout.Bands[1].Columns["gas"].Header.Caption = getText(247); //Gas
            e.Layout.Bands[1].Columns["gwp_value"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[1].Columns["gwp_value"].Header.Caption = getText(1497); //CO2 equivalent

            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        /// <summary>
        /// Runs when a row edit is committed, and saves the whole gwpTable under the selected
        /// type's id. On failure the error is shown and nothing is retried here.
        /// </summary>
        private void grid_AfterRowUpdate(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
        {
            if (comGwpType.SelectedItem == null)
            {
                return;
            }
            try
            {
                GwpType gwpType = (GwpType)comGwpType.SelectedItem;
                gwpTable.SaveChanges(gwpType.GwpTypeId);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", getText(1486), ex.Message), getText(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnAddType_Click(object sender, EventArgs e)
        {
            FormInputBox frm = new FormInputBox();
            frm.Text = getText(1487); //Add GWP type
            frm.ShowDialog(this);
            if (frm.DialogResult != DialogResult.OK)
            {
                return;
            }
            // Only this emptiness check trims. Exists, Insert and the reselection in fillGwpTypes
            // all receive frm.Value as typed, so the new type is found by the same string it was
            // stored under.
            if (frm.Value.Trim() == "")
            {
                MessageBox.Show(getText(1488), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning); //Empty type name
                return;
            }
            try
            {
                if (GwpType.Exists(frm.Value))
                {
                    MessageBox.Show(getText(1489), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning); //Type already exists
                    return;
                }
                GwpType.Insert(frm.Value);
                // Reloads the list and selects the new type by name, which in turn loads its gwp
                // rows.
                fillGwpTypes(frm.Value);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", getText(1490), ex.Message), getText(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnDeleteType_Click(object sender, EventArgs e)
        {
            if (comGwpType.SelectedItem == null)
            {
                return;
            }
            try
            {
                GwpType gwpType = (GwpType)comGwpType.SelectedItem;
                // The button is already disabled for such types; this check also covers a call
                // made while it is enabled for a stale selection.
                if (!gwpType.AllowEdit)
                {
                    return;
                }
                // The type held in ShrItems.GwpType counts as in use and cannot be deleted.
                if (gwpType.GwpTypeId == ShrItems.GwpType.GwpTypeId)
                {
                    MessageBox.Show(getText(1491), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning); //Cannot delete used type
                    return;
                }
                DialogResult res = MessageBox.Show(getText(1492), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question); //Delete...?
                if (res != DialogResult.Yes)
                {
                    return;
                }
                gwpType.Delete();
                // After deletion the list is rebuilt and the shared type is selected again.
                fillGwpTypes("");
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", getText(1493), ex.Message), getText(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSetDefault_Click(object sender, EventArgs e)
        {
            if (comGwpType.SelectedItem == null)
            {
                return;
            }
            try
            {
                GwpType gwpType = (GwpType)comGwpType.SelectedItem;
                gwpTable.SetDefaultGwp(gwpType);
                // The name is read from ShrItems.GwpType, not from gwpType, so the message reports
                // the shared type as it stands after SetDefaultGwp returns.
                MessageBox.Show(String.Format("{0} {1}", getText(1494),
                    ShrItems.GwpType.GwpTypeName), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(String.Format("{0} {1}", getText(1495), ex.Message), getText(122),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Form initialization

        /// <summary>
        /// Looks up the translated text for an id in the current language.
        /// </summary>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }

        private void translateTexts()
        {
            this.Text = getText(62); //CO2 Equivalents
            this.lblWelcome.Text = getText(62); //CO2 Equivalents
            this.lblType.Text=getText(541); //Type:
            this.btnSetDefault.Text = getText(1482); //Set as default
            this.btnAddType.Text = getText(1483); //Add type...
            this.btnDeleteType.Text = getText(1484); //Delete type...
        }

        private void translateGrid()
        {
            // The grid may not be bound or laid out yet when the language changes. The band count
            // check also guards the Bands[1] access below.
            if (grid.DataSource == null || grid.DisplayLayout.Bands.Count < 2 || grid.DisplayLayout.Bands[0] == null || grid.DisplayLayout.Bands[0].Columns.Count == 0)
            {
                return;
            }
            Infragistics.Win.UltraWinGrid.UltraGridBand band = grid.DisplayLayout.Bands[0];
            Infragistics.Win.UltraWinGrid.UltraGridBand childBand = grid.DisplayLayout.Bands[1];
            band.Columns["gas_group_name"].Header.Caption = getText(1496); //Emission source
            childBand.Columns["gas"].Header.Caption = getText(247); //Gas
            childBand.Columns["gwp_value"].Header.Caption = getText(1497); //CO2 equivalent
        }

        /// <summary>
        /// Refreshes both the form captions and the grid headers, because the grid headers are not
        /// covered by translateTexts.
        /// </summary>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            this.translateTexts();
            this.translateGrid();
        }


        #endregion

    }
}
