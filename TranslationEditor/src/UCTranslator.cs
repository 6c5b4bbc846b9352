/*
 * Lets the user pick a non-neutral language, shows that language's translation table in a grid,
 * and saves or rolls back grid edits through an ICommonDAL. UsrDataDAL has to be set first,
 * otherwise loadLanguages does nothing. loadLanguages fills the combo from the DAL with the
 * neutral language taken out, and a change of selection loads the matching table. Before
 * switching, the user is asked whether pending row changes may be discarded; if they refuse, the
 * combo is set back to the remembered selection in selLang.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Globalization;
using Spirit.TranslationManager;


namespace TranslationEditor
{
    public partial class UCTranslator : UserControl, ITransEditorUC
    {
        private ITranslator trans;
        private ICommonDAL usrDataDAL;
        private IList<Language> listLng;
        private Language neutralLanguage;
        /// <summary>
        /// Last combo value that was accepted and loaded. Because the combo has a DataSource but no
        /// ValueMember, SelectedValue is the Language object itself, so this is compared by
        /// reference.
        /// </summary>
        private Object selLang;

        public UCTranslator()
        {
            InitializeComponent();
            // Runs before any DAL is assigned, so listLng starts as an empty list rather than
            // null.
            Initialization();
            cbxLang.DataSourceChanged += new EventHandler(cbxLang_DataSourceChanged);
        }

        void cbxLang_DataSourceChanged(object sender, EventArgs e)
        {
            
        }

        private void Initialization()
        {
            trans = null;
            listLng = new List<Language>();
            selLang = null;
        }

        private void loadLanguages()
        {
            if (usrDataDAL == null)
                return;
            listLng = usrDataDAL.getLanguages();
            // remove neutral language from set of possible languages
            neutralLanguage = removeNeutralLanguage(ref listLng);

            cbxLang.DataSource = listLng;

        }

        /// <summary>
        /// Only the first entry flagged Neutral is taken out and returned; any later neutral
        /// entries stay in the list.
        /// </summary>
        private Language removeNeutralLanguage(ref IList<Language> listLng)
        {
            Language neutralLng = null;
            foreach (var lng in listLng)
            {
                if (lng.Neutral)
                {
                    neutralLng = lng;
                    break;
                }
            }
            listLng.Remove(neutralLng);
            return neutralLng;

            
        }

        public ITranslator Translator
        {
            get { return trans; }
            set { trans = value; }
        }

        public ICommonDAL UsrDataDAL
        {
            get { return usrDataDAL; }
            set { usrDataDAL = value; }
        }

        private void uBtnAddLang_Click(object sender, EventArgs e)
        {
            FrmNewLanguage frmNewLng = new FrmNewLanguage();
            Language newLng =null;
            if (frmNewLng.ShowDialog(this) == DialogResult.OK)
            {
                CultureInfo ci = frmNewLng.NewCI;
                newLng = new Language(ci.TwoLetterISOLanguageName, ci.EnglishName, false);
                // The duplicate check runs before the DAL write, so a language already in the list
                // is never sent to AddNewLanguage.
                if (listLng != null && listLng.Contains(newLng))
                {
                    MessageBox.Show("Language already exists");
                    return;
                }
                usrDataDAL.AddNewLanguage(newLng);
                cbxLang.BeginUpdate();

                listLng.Add(newLng);
                // Clearing and reassigning DataSource makes the combo read the list again, because
                // a plain list raises no notification when an item is added.
                cbxLang.DataSource=null;
                cbxLang.DataSource=listLng;
                cbxLang.Update();

                cbxLang.EndUpdate();
                
            }
            frmNewLng.Hide();

        }           

        public void OnChangeLanguage(Language newLng)
        {
        }

        private void fillTranslationTable()
        {
            // SelectedItem is null while the combo is empty, for example when the DAL returned
            // only the neutral language.
            Language currentLng = cbxLang.SelectedItem as Language;
            // No language chosen yet (e.g. only the neutral one exists): no table to show.
            if (currentLng == null)
                return;
            TranslationTable tbl = usrDataDAL.getTranslationTable(currentLng);
            ugTranslations.DataSource = tbl;
        }

        public void OpenTranslation(object sender, EventArgs e)
        {
            // Languages must be loaded first so the combo has a current item for
            // fillTranslationTable to use.
            loadLanguages();
            fillTranslationTable();
        }        

        public void Initialize_Layout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Allow wrap column headers
            e.Layout.Override.WrapHeaderText = Infragistics.Win.DefaultableBoolean.True;
            // Set vertical alignment for column headers to middle
            e.Layout.Override.HeaderAppearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            // Allow error icon appears in cells with invalid data
            e.Layout.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.CellsOnly;
            // Don't allow auto-resize
            e.Layout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.None;
            // Allow resize
            e.Layout.Override.AllowColSizing = Infragistics.Win.UltraWinGrid.AllowColSizing.Synchronized;
            //// Make a shortcut to band 0
            Infragistics.Win.UltraWinGrid.UltraGridBand band = e.Layout.Bands[0];
            // Don't allow column and group moving
            band.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            band.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            // These fixed indexes rely on the column order of the table the DAL returns: columns 0
            // and 1 are hidden, 3 to 6 are shown, and column 2 keeps its default.
            band.Columns[0].Hidden = true;
            band.Columns[1].Hidden = true;
            band.Columns[3].Hidden = false;
            band.Columns[4].Hidden = false;
            band.Columns[5].Hidden = false;
            band.Columns[6].Hidden = false;            
            band.Columns[3].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.VisibleRows;
        }
                
        private void uBtnSave_Click(object sender, EventArgs e)
        {
            // The whole grid table is handed to the DAL, and the message appears only after that
            // call returns.
            usrDataDAL.UpdateTranslationTable(ugTranslations.DataSource as TranslationTable);
            
            
            MessageBox.Show("Changes saved.");
        }

        private void uBtnStorno_Click(object sender, EventArgs e)
        {
            TranslationTable tbl = ugTranslations.DataSource as TranslationTable;
            if (tbl != null)
                tbl.RejectChanges();
        }

        /// <summary>
        /// Returns true when there is no table, when no row is added, modified or deleted, or when
        /// the user answers Yes. It returns false only on No.
        /// </summary>
        private bool discardChanges()
        {
            TranslationTable tbl = ugTranslations.DataSource as TranslationTable;
            if(tbl==null)
                return true;
            bool bModified = false;
            // Modified, added or deleted rows trigger the prompt.
            foreach (DataRow dr in tbl.Rows)
            {
                if (dr.RowState != DataRowState.Unchanged)
                {
                    bModified = true;
                    break;
                }
            }
            if (bModified)
                if (MessageBox.Show("Data in rows were changed. Do you want discard changes ?", "Discard changes dialog", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.No)
                    return false;
            return true;
        }

        private void cbxLang_SelectedValueChanged(object sender, EventArgs e)
        {
            // This check stops the handler when the combo is set back to selLang below, which
            // raises this event again. Without it the prompt would repeat.
            if (cbxLang.SelectedValue == selLang)
                return;
            if (!discardChanges())
            {
                // Restoring the previous item fires SelectedValueChanged once more, but that call
                // leaves at the first check.
                cbxLang.SelectedItem = selLang;
                return;
            }
            if (cbxLang.SelectedValue == null)
                return;
            Language l = cbxLang.SelectedValue as Language;
            if (usrDataDAL != null)
                ugTranslations.DataSource = usrDataDAL.getTranslationTable(l);
            // Updated only after the prompt has been accepted, so a refused switch keeps the old
            // selection.
            selLang = cbxLang.SelectedValue; 
        }

        private void cbxLang_SelectionChangeCommitted(object sender, EventArgs e)
        {
            
        }

        public void OnOpenDB(EventArgs e)
        {
            // Only the language list is reloaded here; the table follows from the selection change
            // that the new data source causes.
            loadLanguages();
        }

        public void OnCloseDB(EventArgs e)
        {
        }

        public void OnChangeDAL(DALChangeArgs e)
        {
            // Reloads the grid for the current combo language from whatever DAL is assigned now,
            // without reloading the language list.
            fillTranslationTable();
        }
    }
}
