/*
 * A modal dialog that edits application settings and grid appearance, persists them through
 * Properties.Settings.Default, and notifies subscribers. InitPreferences copies settings and
 * SharedItems years into the controls, and every edit enables Apply. Apply and OK run
 * ValidatePreferences and then ApplyPreferences, which writes the controls back, saves, writes the
 * inventory years to the database when the connection is open, and raises AppPreferencesChanged. A
 * hidden grid holds the look preset loaded from an XML file, and its header and selected-row
 * appearance feed the colour pickers. Texts come from the shared translator and are refreshed on
 * load and on every language change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace PRILANIX
{
    public partial class FormPreferences : Form
    {
        /// <summary>
        /// Singleton holder read by InitPreferences for the start, end and base years, and by
        /// ValidatePreferences for the first and last inventory year ids.
        /// </summary>
        SharedItems sharedItems;

        /// <summary>
        /// Captured once from Program when the form is built; every getText overload resolves
        /// through it.
        /// </summary>
        private Spirit.TranslationManager.ITranslator Translator = Program.Translator;

        public FormPreferences()
        {
            // The wait cursor set here stays until FormPreferences_Shown restores the default,
            // covering the slow preset scan and the preset XML load in InitPreferences.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            // The subscription keeps texts current while the dialog is open;
            // FormPreferences_FormClosed removes it so the language manager no longer holds or
            // calls this form.
            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(LanguageManager_AfterLanguageChange);

            sharedItems = SharedItems.Instance;

            // Setting control values here fires their change handlers; InitPreferences therefore
            // ends by disabling Apply again.
            InitPreferences();
        }

        void LanguageManager_AfterLanguageChange(Spirit.TranslationManager.Language obj)
        {
            translateTexts();
        }

        private void FormPreferences_Load(object sender, EventArgs e)
        {
            // Translation runs before repositioning because the auto-sized labels change width
            // with their new text.
            translateTexts();
            //redistribute controls positions
            numBackupInterval.Left = lblBackupDays1.Left + lblBackupDays1.Width + 5;
            lblBackupDays2.Left = numBackupInterval.Left + numBackupInterval.Width + 5;

            numDecimal.Left = lblDefNumPlaces.Left + lblDefNumPlaces.Width + 5;
            numStartYear.Left = lblInvYearStart.Left + lblInvYearStart.Width + 5;
            // The three year boxes share one left edge, taken from the start-year label, so they
            // stay in a column.
            numEndYear.Left = numStartYear.Left;
            numBaseYear.Left = numStartYear.Left;

        }

        private void FormPreferences_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            // Preferences are reloaded on every show, so values are refreshed again after the
            // constructor's first load, including the preset selection and the year range.
            InitPreferences();
            // The Inventory Year tab is enabled only when the database connection is open.
            // ValidatePreferences uses this enabled flag as its condition for checking years.
            if (DatabaseManager.Instance.Connection.State != ConnectionState.Open)
            {
                tab.Tabs["invYear"].Enabled = false;
            }
            else
            {
                tab.Tabs["invYear"].Enabled = true;
            }
        }

        /// <summary>
        /// Backing delegate for the event below. ApplyPreferences checks it for null and raises it
        /// only when there is at least one subscriber.
        /// </summary>
        private AppPreferencesChangedEventHandler appPreferencesChanged;
        public event AppPreferencesChangedEventHandler AppPreferencesChanged
        {
            add
            {
                // Delegate.Combine appends the handler to the invocation list; adding the same
                // handler twice makes it run twice per raise.
                appPreferencesChanged = (AppPreferencesChangedEventHandler)Delegate.Combine(appPreferencesChanged, value);
            }
            remove
            {
                // Delegate.Remove drops the last matching occurrence and leaves the field null
                // once the list is empty.
                appPreferencesChanged = (AppPreferencesChangedEventHandler)Delegate.Remove(appPreferencesChanged, value);
            }
        }
        public delegate void AppPreferencesChangedEventHandler(object sender, AppPreferencesChangedEventArgs args);

        private void FormPreferences_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A new delegate instance is enough to unsubscribe, because delegates compare equal by
            // target and method.
            Program.LanguageManager.AfterLanguageChange -= new Action<Spirit.TranslationManager.Language>(LanguageManager_AfterLanguageChange);
        }

        public void ActivateTab(string tabKey)
        {
            // Keys come from the designer: general, database, worksheets, reports, invYear and
            // gridColors.
            tab.SelectedTab = tab.Tabs[tabKey];
        }

        #region preferences
        private void InitPreferences()
        {
            // Each checkbox assignment can fire CheckedChanged and enable Apply; the final line of
            // this method resets that.
            chkAskUser.Checked = Properties.Settings.Default.ExitAskUser;
            chkShowLoginDialog.Checked = Properties.Settings.Default.ShowLoginDialogAfterLogout;
            chkShowInventoryDialog.Checked = Properties.Settings.Default.InventoryDialogAtStartup;
            chkShowChosenYearMsgBox.Checked = Properties.Settings.Default.ShowChosenYearMessageBox;
            // Only the Maximized state sets the box; for any other stored state the checkbox keeps
            // whatever checked state it already had.
            if (Properties.Settings.Default.StartupWindowState == FormWindowState.Maximized)
            {
                chkStartupWindowState.Checked = true;
            }

            chkOpenDbAtStartup.Checked = Properties.Settings.Default.OpenDbAtStartup;
            chkLoginAfterDbOpen.Checked = Properties.Settings.Default.ShowLoginDialogAfterDbOpen;
            chkShowDbProperties.Checked = Properties.Settings.Default.ShowDbPropertiesAfterDbOpen;
            chkShowOpenDbAfterClose.Checked = Properties.Settings.Default.ShowOpenDbAfterCloseDb;
            chkPromptCloseDb.Checked = Properties.Settings.Default.PromptBeforeDbClose;

            chkOpenWorksheets.Checked = Properties.Settings.Default.OpenWorksheetsAfterLogin;
            chkOpenWorksheetsMaximized.Checked = Properties.Settings.Default.OpenWorksheetsMaximized;
            chkWorksheetsExpandTree.Checked = Properties.Settings.Default.ExpandWorksheetsTree;
            chkAutoNavigateIpccCategory.Checked = Properties.Settings.Default.AutoNavigateToLastVisitedIpccCategory;

            // NumericUpDown throws when given a value outside its Minimum and Maximum, so stored
            // values must fall within the designer ranges. These are 0 to 8 for both decimal-place
            // boxes, 1 to 365 for the backup interval, and 0 to 9999 for the years.
            numWorksheetMaxDecimalPlaces.Value = Properties.Settings.Default.WorksheetMaxDecimalPlaces;
            chkWorksheetZeroPadding.Checked = Properties.Settings.Default.WorksheetDecimalPlacesZeroPadding;

            numDecimal.Value = Properties.Settings.Default.ReportDecimalPlaces;
            chkDecimalStrict.Checked = Properties.Settings.Default.ReportDecimalPlacesStrict;
            chkOpenReportMaximized.Checked = Properties.Settings.Default.OpenReportsMaximized;

            // Order matters because each assignment triggers the clamping handlers. With designer
            // values end 1900 and base 1900 and a stored start of 2000, the start handler first
            // pulls end and base up to 2000. The next two lines then set the real end and base
            // values, which are clamped again into the range.
            numStartYear.Value = sharedItems.YearStart;
            numEndYear.Value = sharedItems.YearEnd;
            numBaseYear.Value = sharedItems.YearBaseUA;

            // The lists are cleared before refilling because this method runs from both the
            // constructor and Shown; otherwise each call would duplicate the entries.
            comGradientStyle.Items.Clear();
            comSelRowGradientStyle.Items.Clear();
            comComuptedCellGradientStyle.Items.Clear();
            foreach (var gs in Enum.GetValues(typeof(Infragistics.Win.GradientStyle)))
            {
                // Items are the enum values themselves, not strings, so assigning a stored
                // GradientStyle to SelectedItem finds the matching entry by equality.
                comGradientStyle.Items.Add((Infragistics.Win.GradientStyle)gs);
                comSelRowGradientStyle.Items.Add((Infragistics.Win.GradientStyle)gs);
                comComuptedCellGradientStyle.Items.Add((Infragistics.Win.GradientStyle)gs);
            }

            try
            {
                // Every file in the presets folder under the startup path becomes an entry named
                // by its file name without extension. ApplyPreferences and the preset handler
                // later rebuild the path with an .xml extension.
                DirectoryInfo diPresets = new DirectoryInfo(Application.StartupPath + "\\presets");
                FileInfo[] Files = diPresets.GetFiles();
                comGridPreset.Items.Clear();
                int selectedIndex = 0;
                string fileName = "";
                foreach (FileInfo FI in Files)
                {
                    fileName = Path.GetFileNameWithoutExtension(FI.FullName);
                    comGridPreset.Items.Add(fileName);
                    // If several files match the stored preset name, the last one wins. If none
                    // matches, selectedIndex stays 0 and the first file is selected.
                    if (Properties.Settings.Default.GridLookPreset == fileName)
                    {
                        selectedIndex = comGridPreset.Items.Count - 1;
                    }
                }
                if (comGridPreset.Items.Count > 0)
                {
                    // Selecting an entry fires comGridPreset_SelectedIndexChanged. That handler
                    // loads the preset into the hidden grid and overwrites the header and
                    // selected-row pickers, so the settings-based values assigned below must come
                    // after this line.
                    comGridPreset.SelectedIndex = selectedIndex;
                }
            }
            catch (Exception ex)
            {
                // A missing presets folder or unreadable directory lands here. The error is shown
                // with the exception text and the rest of the preferences still load.
                MessageBox.Show(string.Format("{0} {1}", getText(1243), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Computed-cell colours are always taken from settings; the preset handler does not
            // touch them.
            cpComputedCellText.Color = Properties.Settings.Default.GridComputedCellTextColor;
            cpComputedCellBack1.Color = Properties.Settings.Default.GridComputedCellBackColor1;
            cpComputedCellBack2.Color = Properties.Settings.Default.GridComputedCellBackColor2;
            comComuptedCellGradientStyle.SelectedItem = Properties.Settings.Default.GridComputedCellGradientStyle;

            // After the first run, the header and selected-row values stored in settings override
            // whatever the selected preset just put into the pickers.
            if (!Properties.Settings.Default.AppFirstRun)
            {
                cpHeaderText.Color = Properties.Settings.Default.GridHeaderTextColor;
                cpHeaderBack1.Color = Properties.Settings.Default.GridHeaderBackColor1;
                cpHeaderBack2.Color = Properties.Settings.Default.GridHeaderBackColor2;
                comGradientStyle.SelectedItem = Properties.Settings.Default.GridHeaderGradientStyle;

                Infragistics.Win.FontData f = Properties.Settings.Default.GridHeaderTextFont;
                txtHeaderFont.Appearance.FontData.Bold = f.Bold;
                txtHeaderFont.Appearance.FontData.Italic = f.Italic;
                txtHeaderFont.Appearance.FontData.Name = f.Name;
                txtHeaderFont.Appearance.FontData.Strikeout = f.Strikeout;
                txtHeaderFont.Appearance.FontData.Underline = f.Underline;
                // Only flags equal to DefaultableBoolean.True become style bits; False and Default
                // both leave the style regular.
                FontStyle fs = FontStyle.Regular;
                if (f.Bold == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Bold;
                if (f.Italic == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Italic;
                if (f.Strikeout == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Strikeout;
                if (f.Underline == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Underline;
                // A null name falls back to MS Sans Serif and a zero size to 8.5 points. For
                // example, FontData with Name Tahoma, Bold True and size 0 gives a bold Tahoma 8.5
                // font and the text "Tahoma, 8.5pt", with the decimal separator following the
                // current culture.
                string fntName = "MS Sans Serif";
                if (f.Name != null) fntName = f.Name;
                float fhSize = f.SizeInPoints;
                if (fhSize == 0) fhSize = 8.5F;
                fdGridHeaderText.Font = new System.Drawing.Font(fntName, fhSize, fs);
                txtHeaderFont.Text = fntName + ", " + fhSize + "pt";

                cpSelRowText.Color = Properties.Settings.Default.GridSelectedRowTextColor;
                cpSelRowBack1.Color = Properties.Settings.Default.GridSelectedRowBackColor1;
                cpSelRowBack2.Color = Properties.Settings.Default.GridSelectedRowBackColor2;
                comSelRowGradientStyle.SelectedItem = Properties.Settings.Default.GridSelectedRowGradientStyle;
            }
            else
            {
                //default header font size to 8pt.
                Properties.Settings.Default.GridHeaderTextFont = new Infragistics.Win.FontData();
                Properties.Settings.Default.GridHeaderTextFont.SizeInPoints = 8;
                Properties.Settings.Default.GridHeaderTextFont.Bold = Infragistics.Win.DefaultableBoolean.False;
                ApplyPreferences();
            }
            chkGridThousandSeparator.Checked = Properties.Settings.Default.GridUseThousandSeparator;

            numBackupInterval.Value = Properties.Settings.Default.BackupInterval;
            chkPromptBackup.Checked = Properties.Settings.Default.BackupPromptAtStartup;

            // Clears the Apply enablement caused by the assignments above, so Apply is enabled
            // only by edits the user makes after loading.
            btnApply.Enabled = false;
        }

        private bool ApplyPreferences()
        {
            // Every control value is written into the settings object first, and Save persists
            // them together near the end.
            Cursor.Current = Cursors.WaitCursor;
            #region application
            Properties.Settings.Default.ExitAskUser = chkAskUser.Checked;
            Properties.Settings.Default.ShowLoginDialogAfterLogout = chkShowLoginDialog.Checked;
            Properties.Settings.Default.InventoryDialogAtStartup = chkShowInventoryDialog.Checked;
            Properties.Settings.Default.ShowChosenYearMessageBox = chkShowChosenYearMsgBox.Checked;
            if (chkStartupWindowState.Checked)
            {
                Properties.Settings.Default.StartupWindowState = FormWindowState.Maximized;
            }
            else
            {
                Properties.Settings.Default.StartupWindowState = FormWindowState.Normal;
            }
            #endregion
            #region database
            Properties.Settings.Default.OpenDbAtStartup = chkOpenDbAtStartup.Checked;
            Properties.Settings.Default.ShowLoginDialogAfterDbOpen = chkLoginAfterDbOpen.Checked;
            Properties.Settings.Default.ShowDbPropertiesAfterDbOpen = chkShowDbProperties.Checked;
            Properties.Settings.Default.ShowOpenDbAfterCloseDb = chkShowOpenDbAfterClose.Checked;
            Properties.Settings.Default.PromptBeforeDbClose = chkPromptCloseDb.Checked;
            #endregion
            #region worksheets
            Properties.Settings.Default.OpenWorksheetsAfterLogin = chkOpenWorksheets.Checked;
            Properties.Settings.Default.OpenWorksheetsMaximized = chkOpenWorksheetsMaximized.Checked;
            Properties.Settings.Default.ExpandWorksheetsTree = chkWorksheetsExpandTree.Checked;
            Properties.Settings.Default.AutoNavigateToLastVisitedIpccCategory = chkAutoNavigateIpccCategory.Checked;
            // The worksheet and report decimal-place settings receive the NumericUpDown decimal
            // value directly.
            Properties.Settings.Default.WorksheetMaxDecimalPlaces = numWorksheetMaxDecimalPlaces.Value;
            Properties.Settings.Default.WorksheetDecimalPlacesZeroPadding = chkWorksheetZeroPadding.Checked;
            #endregion
            #region reports
            Properties.Settings.Default.ReportDecimalPlaces = numDecimal.Value;
            Properties.Settings.Default.ReportDecimalPlacesStrict = chkDecimalStrict.Checked;
            Properties.Settings.Default.OpenReportsMaximized = chkOpenReportMaximized.Checked;
            #endregion
            #region inventory year
            // Years are written to the database only when the connection is open. The casts to
            // short are safe because the boxes cap at 9999.
            if (DatabaseManager.Instance.Connection.State == ConnectionState.Open)
            {
                Inventory.SetStartYear((short)numStartYear.Value);
                Inventory.SetEndYear((short)numEndYear.Value);
                Inventory.SetBaseYear((short)numBaseYear.Value);
            }
            #endregion
            #region grid colors
            // This is null when the presets folder yielded no entries, and the event's preset path
            // is then built from that null value.
            Properties.Settings.Default.GridLookPreset = (string)comGridPreset.SelectedItem;
            Properties.Settings.Default.GridHeaderTextColor = cpHeaderText.Color;
            Properties.Settings.Default.GridHeaderBackColor1 = cpHeaderBack1.Color;
            Properties.Settings.Default.GridHeaderBackColor2 = cpHeaderBack2.Color;
            // The header and selected-row gradient styles are stored only when a style is
            // selected, leaving the previous setting otherwise.
            if (comGradientStyle.SelectedItem != null)
                Properties.Settings.Default.GridHeaderGradientStyle = (Infragistics.Win.GradientStyle)comGradientStyle.SelectedItem;
            if (!Properties.Settings.Default.AppFirstRun)
            {
                // A fresh FontData starts with default flags, and only the styles present on the
                // dialog font are set to True, mirroring the conversion in InitPreferences.
                Infragistics.Win.FontData f = new Infragistics.Win.FontData();
                f.Name = fdGridHeaderText.Font.Name;
                if (fdGridHeaderText.Font.Bold) f.Bold = Infragistics.Win.DefaultableBoolean.True;
                if (fdGridHeaderText.Font.Italic) f.Italic = Infragistics.Win.DefaultableBoolean.True;
                f.SizeInPoints = fdGridHeaderText.Font.SizeInPoints;
                if (fdGridHeaderText.Font.Strikeout) f.Strikeout = Infragistics.Win.DefaultableBoolean.True;
                if (fdGridHeaderText.Font.Underline) f.Underline = Infragistics.Win.DefaultableBoolean.True;
                Properties.Settings.Default.GridHeaderTextFont = f;
            }
            else
            {
                // On the first run, the header font is taken from the preset loaded into the
                // hidden grid instead of the font dialog.
                Properties.Settings.Default.GridHeaderTextFont = grid.DisplayLayout.Override.HeaderAppearance.FontData;
            }
            Properties.Settings.Default.GridSelectedRowTextColor = cpSelRowText.Color;
            Properties.Settings.Default.GridSelectedRowBackColor1 = cpSelRowBack1.Color;
            Properties.Settings.Default.GridSelectedRowBackColor2 = cpSelRowBack2.Color;
            if (comSelRowGradientStyle.SelectedItem != null)
                Properties.Settings.Default.GridSelectedRowGradientStyle = (Infragistics.Win.GradientStyle)comSelRowGradientStyle.SelectedItem;
            Properties.Settings.Default.GridComputedCellTextColor = cpComputedCellText.Color;
            Properties.Settings.Default.GridComputedCellBackColor1 = cpComputedCellBack1.Color;
            Properties.Settings.Default.GridComputedCellBackColor2 = cpComputedCellBack2.Color;
            Properties.Settings.Default.GridComputedCellGradientStyle = (Infragistics.Win.GradientStyle)comComuptedCellGradientStyle.SelectedItem;
            Properties.Settings.Default.GridUseThousandSeparator = chkGridThousandSeparator.Checked;
            #endregion
            #region backup
            Properties.Settings.Default.BackupInterval = numBackupInterval.Value;
            Properties.Settings.Default.BackupPromptAtStartup = chkPromptBackup.Checked;
            #endregion
            // Persisted before the event is raised, so subscribers reading
            // Properties.Settings.Default see the new values.
            Properties.Settings.Default.Save();

            if (appPreferencesChanged != null)
            {
                AppPreferencesChangedEventArgs args = new AppPreferencesChangedEventArgs();
                // The arguments are filled from the just-saved settings, not from the controls.
                // The preset is passed as a full path of the form startup path, presets folder,
                // name and .xml.
                args.GridPresetFileName = Application.StartupPath + "\\presets\\" + Properties.Settings.Default.GridLookPreset + ".xml";
                args.GridHeaderTextColor = Properties.Settings.Default.GridHeaderTextColor;
                args.GridHeaderBackColor1 = Properties.Settings.Default.GridHeaderBackColor1;
                args.GridHeaderBackColor2 = Properties.Settings.Default.GridHeaderBackColor2;
                args.GridHeaderGradientStyle = Properties.Settings.Default.GridHeaderGradientStyle;
                args.GridHeaderTextFont = Properties.Settings.Default.GridHeaderTextFont;
                args.GridSelectedRowTextColor = Properties.Settings.Default.GridSelectedRowTextColor;
                args.GridSelectedRowBackColor1 = Properties.Settings.Default.GridSelectedRowBackColor1;
                args.GridSelectedRowBackColor2 = Properties.Settings.Default.GridSelectedRowBackColor2;
                args.GridSelectedRowGradientStyle = Properties.Settings.Default.GridSelectedRowGradientStyle;
                args.GridComputedCellTextColor = Properties.Settings.Default.GridComputedCellTextColor;
                args.GridComputedCellBackColor1 = Properties.Settings.Default.GridComputedCellBackColor1;
                args.GridComputedCellBackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
                args.GridComputedCellGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
                appPreferencesChanged(this, args);
            }                        

            btnApply.Enabled = false;
            Cursor.Current = Cursors.Default;
            // Every path that completes returns true, so OK closes after any apply that does not
            // throw.
            return true;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Invalid year ranges stop the apply and leave Apply enabled so the user can correct
            // them.
            if (!ValidatePreferences())
            {
                return;
            }            
            ApplyPreferences();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!ValidatePreferences())
            {
                return;
            }

            // Validation and apply mirror the Apply button, after which the dialog closes.
            if (ApplyPreferences())
            {
                Close();
            }
        }

        /// <summary>
        /// Shared handler wired in the designer to the CheckedChanged, ValueChanged,
        /// SelectedIndexChanged and ColorChanged events of most controls.
        /// </summary>
        private void preference_Changed(object sender, EventArgs e)
        {
            btnApply.Enabled = true;
        }

        private void numStartYear_ValueChanged(object sender, EventArgs e)
        {
            // Raising the start year drags end and base up with it. For example, with start 1990,
            // end 1995 and base 1992, setting start to 2000 moves end and base to 2000. Each
            // assignment fires its own handler, which then finds the values consistent.
            if (numEndYear.Value < numStartYear.Value)
            {
                numEndYear.Value = numStartYear.Value;
            }
            if (numBaseYear.Value < numStartYear.Value)
            {
                numBaseYear.Value = numStartYear.Value;
            }
            btnApply.Enabled = true;
        }

        private void numEndYear_ValueChanged(object sender, EventArgs e)
        {
            // Lowering the end year drags start and base down to it, keeping start ≤ base ≤ end.
            if (numStartYear.Value > numEndYear.Value)
            {
                numStartYear.Value = numEndYear.Value;
            }
            if (numBaseYear.Value > numEndYear.Value)
            {
                numBaseYear.Value = numEndYear.Value;
            }
            btnApply.Enabled = true;
        }

        private void numBaseYear_ValueChanged(object sender, EventArgs e)
        {
            // The base year is clamped into the range from start to end. With start 1990 and end
            // 2010, entering 2015 becomes 2010. The assignment re-enters this handler once, finds
            // the value in range, and stops.
            if (numBaseYear.Value > numEndYear.Value)
            {
                numBaseYear.Value = numEndYear.Value;
            }
            if (numBaseYear.Value < numStartYear.Value)
            {
                numBaseYear.Value = numStartYear.Value;
            }
            btnApply.Enabled = true;
        }

        #endregion

        #region grid colours
        private void comGridPreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The preset file is applied to the invisible grid, which serves only as a container
            // whose appearance is read back into the pickers. The computed-cell pickers are left
            // unchanged.
            btnApply.Enabled = true;
            // SelectedItem must not be null here, and the preset name plus .xml must exist under
            // the presets folder.
            grid.ApplyPresetFromXml(Application.StartupPath + "\\presets\\" + comGridPreset.SelectedItem.ToString() + ".xml", true);
            cpHeaderText.Color = grid.DisplayLayout.Override.HeaderAppearance.ForeColor;
            cpHeaderBack1.Color = grid.DisplayLayout.Override.HeaderAppearance.BackColor;
            cpHeaderBack2.Color = grid.DisplayLayout.Override.HeaderAppearance.BackColor2;
            comGradientStyle.SelectedItem = grid.DisplayLayout.Override.HeaderAppearance.BackGradientStyle;

            // The font is converted the same way as in InitPreferences: True flags become styles,
            // a null name becomes MS Sans Serif, and size 0 becomes 8.5 points.
            Infragistics.Win.FontData f = grid.DisplayLayout.Override.HeaderAppearance.FontData;
            txtHeaderFont.Appearance.FontData.Bold = f.Bold;
            txtHeaderFont.Appearance.FontData.Italic = f.Italic;
            txtHeaderFont.Appearance.FontData.Name = f.Name;
            txtHeaderFont.Appearance.FontData.Strikeout = f.Strikeout;
            txtHeaderFont.Appearance.FontData.Underline = f.Underline;
            FontStyle fs = FontStyle.Regular;
            if (f.Bold == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Bold;
            if (f.Italic == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Italic;
            if (f.Strikeout == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Strikeout;
            if (f.Underline == Infragistics.Win.DefaultableBoolean.True) fs = fs | FontStyle.Underline;
            string fntName = "MS Sans Serif";
            if (f.Name != null) fntName = f.Name;
            float fhSize = f.SizeInPoints;
            if (fhSize == 0) fhSize = 8.5F;
            fdGridHeaderText.Font = new System.Drawing.Font(fntName, fhSize, fs);
            txtHeaderFont.Text = fntName + ", " + fhSize + "pt";

            cpSelRowText.Color = grid.DisplayLayout.Override.SelectedRowAppearance.ForeColor;
            cpSelRowBack1.Color = grid.DisplayLayout.Override.SelectedRowAppearance.BackColor;
            cpSelRowBack2.Color = grid.DisplayLayout.Override.SelectedRowAppearance.BackColor2;
            comSelRowGradientStyle.SelectedItem = grid.DisplayLayout.Override.SelectedRowAppearance.BackGradientStyle;
        }

        private void btnHeaderFont_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts from the font last stored in fdGridHeaderText, which
                // InitPreferences or the preset handler set. Cancelling leaves everything
                // unchanged.
                DialogResult result = fdGridHeaderText.ShowDialog(this);
                if (result != DialogResult.OK)
                {
                    return;
                }
            }
            catch (Exception ex)
            {                
                // If the font dialog throws, the exception text is shown as a warning and the
                // previous font stays in place.
                MessageBox.Show(string.Format("{0} {1}", getText(1244), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The chosen font remains in fdGridHeaderText.Font, which ApplyPreferences reads when
            // saving after the first run.
            txtHeaderFont.Text = fdGridHeaderText.Font.Name + ", " + fdGridHeaderText.Font.SizeInPoints + "pt";
            FontStyle fs = FontStyle.Regular;
            if (fdGridHeaderText.Font.Bold) fs = fs | FontStyle.Bold;
            if (fdGridHeaderText.Font.Italic) fs = fs | FontStyle.Italic;
            if (fdGridHeaderText.Font.Strikeout) fs = fs | FontStyle.Strikeout;
            if (fdGridHeaderText.Font.Underline) fs = fs | FontStyle.Underline;
            //use appearance for changes control -> no changes control on SelectFont, also makes apply the changes straight on the control
            txtHeaderFont.Appearance.FontData.Name = fdGridHeaderText.Font.Name;
            // Unlike the load path, every flag is written explicitly as True or False, so a flag
            // removed in the dialog is cleared on the editor's appearance.
            if (fdGridHeaderText.Font.Bold) txtHeaderFont.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
            else txtHeaderFont.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.False;
            if (fdGridHeaderText.Font.Italic) txtHeaderFont.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
            else txtHeaderFont.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.False;
            if (fdGridHeaderText.Font.Strikeout) txtHeaderFont.Appearance.FontData.Strikeout = Infragistics.Win.DefaultableBoolean.True;
            else txtHeaderFont.Appearance.FontData.Strikeout = Infragistics.Win.DefaultableBoolean.False;
            if (fdGridHeaderText.Font.Underline) txtHeaderFont.Appearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;
            else txtHeaderFont.Appearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.False;

            btnApply.Enabled = true;
        }

        #endregion

        #region validation

        private bool ValidatePreferences()
        {                        
            // The check applies only when the Inventory Year tab is enabled, which
            // FormPreferences_Shown ties to an open connection.
            if (tab.Tabs["invYear"].Enabled)
            {
                // The configured range must cover the years already recorded. For example, if the
                // first stored inventory year is 1995, a start of 2000 is rejected while 1990
                // passes. Likewise the end year may not be below the last stored year.
                if ((short)numStartYear.Value > Inventory.GetYearById(sharedItems.FirstInventoryYearId))
                {
                    MessageBox.Show(getText(1245), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if ((short)numEndYear.Value < Inventory.GetYearById(sharedItems.LastInventoryYearId))
                {
                    MessageBox.Show(getText(1246), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region localization
        public string getText(int id)
        {
            try
            {
                // A failed lookup returns the exception's message as the text instead of throwing,
                // so a missing id shows its error message in the UI.
                return Translator.getTextByID(id);
            }
            catch (Spirit.TranslationManager.TranslationException ex)
            {
                return ex.Message;
            }
        }

        public string getText(Control ctrl)
        {
            try
            {
                // The lookup key is the control's full path from UltraUtilities. A failure is
                // handled the same way as the id overload.
                return Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (Spirit.TranslationManager.TranslationException ex)
            {
                return ex.Message;
            }
        }

        private void translateTexts()
        {
            //Form.Text
            this.Text = getText(1247);
            //labels texts
            lblWelcome.Text = getText(1247);
            // Tabs are addressed by position, so this mapping depends on the designer order:
            // general, database, worksheets, reports, invYear, gridColors.
            tab.Tabs[0].Text = getText(1248); //general
            tab.Tabs[1].Text = getText(1249); //database
            tab.Tabs[2].Text = getText(1250); //worksheets
            tab.Tabs[3].Text = getText(1251); //reports
            tab.Tabs[4].Text = getText(91); //inv year
            tab.Tabs[5].Text = getText(1252); //grid

            //button texts
            btnCancel.Text = getText(113);
            btnApply.Text = getText(1253);

            //general
            chkStartupWindowState.Text = getText(1254);
            chkAskUser.Text = getText(1255);
            chkShowLoginDialog.Text = getText(1256);
            chkShowInventoryDialog.Text = getText(1257);
            chkShowChosenYearMsgBox.Text = getText(1258);

            //database
            chkOpenDbAtStartup.Text = getText(1259);
            chkLoginAfterDbOpen.Text = getText(1260);
            chkShowDbProperties.Text = getText(1261);
            chkShowOpenDbAfterClose.Text = getText(1262);
            chkPromptCloseDb.Text = getText(1263);
            gbxBackup.Text = getText(1264);
            lblBackupDays1.Text = getText(1265);
            lblBackupDays2.Text = getText(1266);
            chkPromptBackup.Text = getText(1267);

            //worksheets
            chkOpenWorksheets.Text = getText(1268);
            chkOpenWorksheetsMaximized.Text = getText(1269);
            chkWorksheetsExpandTree.Text = getText(1270);
            chkAutoNavigateIpccCategory.Text = getText(1584);

            //reports
            gbxDecimalPlaces.Text = getText(1271);
            lblDefNumPlaces.Text = getText(1272);
            chkDecimalStrict.Text = getText(1273);
            chkOpenReportMaximized.Text = getText(1274);

            //inventory year
            lblInvYearStart.Text = getText(1275);
            lblInvYearEnd.Text = getText(1276);
            lblBaseYear.Text = getText(61);// base year

            //grid colours
            lblLookPreset.Text = getText(1277);
            gbxHeader.Text = getText(1278);
            lblHeaderTextColor.Text = getText(1279);
            lblSelectedRowTextColor.Text = getText(1279);
            lblComputedCellsTextColor.Text = getText(1279);
            btnHeaderFont.Text = getText(1280);
            // Both back-colour labels of each group share one text id, told apart by the appended
            // " 1" or " 2".
            lblHeaderBackColor1.Text = getText(1281) + " 1";
            lblHeaderBackColor2.Text = getText(1281) + " 2";
            lblSelectedRowBackColor1.Text = getText(1281) + " 1";
            lblSelectedRowBackColor2.Text = getText(1281) + " 2";
            lblComputedCellsBackColor1.Text = getText(1281) + " 1";
            lblComputedCellsBackColor2.Text = getText(1281) + " 2";
            lblHeaderGradientStyle.Text = getText(1282);
            lblSelectedRowGradientStyle.Text = getText(1282);
            lblComputedCellsGradientStyle.Text = getText(1282);
            gbxSelectedRow.Text = getText(1283);
            gbxComputedCells.Text = getText(1284);
            chkGridThousandSeparator.Text = getText(1592);

            lblWorksheetMaxDecimalPlaces.Text = getText(1593);
            // Reuses the same text id as chkDecimalStrict, so both checkboxes show the same
            // translated text.
            chkWorksheetZeroPadding.Text = getText(1273);
        }
        #endregion
    }
}
