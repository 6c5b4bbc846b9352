/*
 * Edits the per-gas input values of one F-gas IPCC category for the current country. The
 * constructor picks a data object from the category's IpccCode and shows the matching group box.
 * On load the gas list is filled, and each gas selection first offers to save pending edits, then
 * loads the new gas's record into the editors. The dirty check and the save step compare or copy
 * editor values against the data object, branching on its concrete type. Connection-closed and
 * language-change handlers are subscribed in the constructor and removed in FormClosed.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormGas2FData : Form, ITranslatable
    {
        /// <summary>
        /// Backing field for SelectedGas. comGas_SelectedIndexChanged overwrites it before loading,
        /// and PromptToSaveIfDataDirty uses it to decide whether there is anything to check.
        /// </summary>
        private Gas selectedGas;
        /// <summary>
        /// One data object serves the whole session: each selection change reassigns its Gas and
        /// calls Load again.
        /// </summary>
        private IGas2FData gasData;
        public IpccCategory IpccCategory { get; set; }

        #region constructor
        public FormGas2FData(IpccCategory ipccCategory)
        {
            // The wait cursor stays on through construction and Load; the Shown handler sets it
            // back to default.
            Cursor.Current = Cursors.WaitCursor;

            InitializeComponent();

            IpccCategory = ipccCategory;
            // 2.F.1.a and 2.F.1.b share Gas2F1Data, while 2.F.3 has its own class but the same
            // four fields, so it reuses the gbx2F1 editors. Both group boxes sit at the same spot
            // and start hidden, so a matched case shows only one of them.
            switch (IpccCategory.IpccCode)
            {
                case "2.F.1.a":
                case "2.F.1.b":
                    gasData = new Gas2F1Data(SharedItems.Instance.Country, IpccCategory, null);
                    gbx2F1.Visible = true;
                    break;
                case "2.F.2":
                    gasData = new Gas2F2Data(SharedItems.Instance.Country, IpccCategory, null);
                    gbx2F2.Visible = true;
                    break;
                case "2.F.3":
                    gasData = new Gas2F3Data(SharedItems.Instance.Country, IpccCategory, null);
                    gbx2F1.Visible = true;
                    break;
            }

            // These subscriptions are removed in FormClosed, so the shared managers do not keep
            // calling into a closed form.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
            translateTexts();
        }
        #endregion constructor

        private void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        #region properties

        public Gas SelectedGas
        {
            get { return selectedGas; }
            set { selectedGas = value; }
        }

        #endregion properties

        /// <summary>
        /// With the title-bar box hidden, the form closes only through the buttons or a closed
        /// connection.
        /// </summary>
        private void FormGas2FData_Load(object sender, EventArgs e)
        {
            ControlBox = false;

            txtCountry.Text = SharedItems.Instance.Country.Name;
            txtCategory.Text = IpccCategory.FullName;

            FillGases();
        }

        private void FormGas2FData_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void FormGas2FData_FormClosed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;

        }

        #region private methods

        private void FillGases()
        {
            comGas.Items.Clear();
            // Adds each gas that the manager hands back for the GroupId values HFC and PFC, one
            // parameter array per group.
            Managers.MngGas.LoopAndExecute("GroupId", gas =>
                    comGas.Items.Add(gas), new object[][]{ new object[]{GasGroupId.HFC}, new object[]{GasGroupId.PFC} });
            
            // A preset gas is selected explicitly. If it already is the selected item, no
            // SelectedIndexChanged would fire, so the handler is called directly to load the
            // editors.
            if (SelectedGas!=null)
            {
                if (comGas.SelectedItem != SelectedGas)
                    comGas.SelectedItem = SelectedGas;
                else
                    comGas_SelectedIndexChanged(comGas, new EventArgs());
                
            }
            else if (comGas.Items.Count > 0)
                comGas.SelectedIndex = 0; //this will fire the selectedIndexChanged again           
        }

        /// <summary>
        /// The prompt must run before selectedGas and gasData move to the new gas, because it
        /// compares the editors with the record of the previous gas. On the first selection
        /// selectedGas is still null, so nothing is asked.
        /// </summary>
        private void comGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            PromptToSaveIfDataDirty();

            selectedGas = (Gas)comGas.SelectedItem;
            gasData.Gas = selectedGas;

            // IntroYear is written before the other editors because its ValueChanged handler
            // zeroes every editor when the year is empty. The type-specific values are written
            // afterwards, so they are not overwritten.
            gasData.Load();

            //Common
            uneIntroYear.Value = gasData.IntroYear;
            //GroupBox 1
            if (gasData is Gas2F1Data)
            {
                Gas2F1Data data = (Gas2F1Data)gasData;
                uneGrowthRate.Value = data.GrowthRate;
                uneLifetime.Value = data.Lifetime;
                uneEF.Value = data.EmissionFactor;
                uneDestroyed.Value = data.Destroyed;
            }
            else if (gasData is Gas2F2Data)
            {
                Gas2F2Data data = (Gas2F2Data)gasData;
                uneEfFirstYear.Value = data.EmissionFactorFirstYear;
                uneEfOtherYear.Value = data.EmissionFactorOtherYear;
            }
            else if (gasData is Gas2F3Data)
            {
                Gas2F3Data data = (Gas2F3Data)gasData;
                uneGrowthRate.Value = data.GrowthRate;
                uneLifetime.Value = data.Lifetime;
                uneEF.Value = data.EmissionFactor;
                uneDestroyed.Value = data.Destroyed;
            }
        }

        /// <summary>
        /// IntroYear counts as changed in three cases: the editor is empty but a stored value
        /// exists; the editor has a value but none is stored; or both exist and differ after
        /// Convert.ToInt16. For example, editor 2005 with stored null is dirty. The other fields
        /// use exact equality.
        /// </summary>
        private bool IsDataDirty()
        {
            if (((uneIntroYear.Value == null || uneIntroYear.Value == DBNull.Value) &&
                    gasData.IntroYear != null) ||
                (uneIntroYear.Value != null && uneIntroYear.Value != DBNull.Value &&
                    gasData.IntroYear == null) ||
                    (uneIntroYear.Value != null && uneIntroYear.Value != DBNull.Value &&
                        gasData.IntroYear != null && Convert.ToInt16(uneIntroYear.Value) != gasData.IntroYear))
                return true;

            if (gasData is Gas2F1Data)
            {
                Gas2F1Data data = (Gas2F1Data)gasData;

                if (((double)uneGrowthRate.Value != data.GrowthRate) ||
                    (Convert.ToInt16(uneLifetime.Value) != data.Lifetime) ||
                    ((double)uneEF.Value != data.EmissionFactor) ||
                    ((double)uneDestroyed.Value != data.Destroyed))
                {
                    return true;
                }
            }
            else if (gasData is Gas2F2Data)
            {
                Gas2F2Data data = (Gas2F2Data)gasData;

                if (((double)uneEfFirstYear.Value != data.EmissionFactorFirstYear) ||
                    ((double)uneEfOtherYear.Value != data.EmissionFactorOtherYear))
                {
                    return true;
                }
            }
            else if (gasData is Gas2F3Data)
            {
                Gas2F3Data data = (Gas2F3Data)gasData;

                if (((double)uneGrowthRate.Value != data.GrowthRate) ||
                    (Convert.ToInt16(uneLifetime.Value) != data.Lifetime) ||
                    ((double)uneEF.Value != data.EmissionFactor) ||
                    ((double)uneDestroyed.Value != data.Destroyed))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A Yes answer saves. A No answer discards the edits, since the next Load overwrites the
        /// editors.
        /// </summary>
        private void PromptToSaveIfDataDirty()
        {
            if (selectedGas == null || gasData.Gas == null)
                return;

                if (IsDataDirty())
                {
                    string message = getText(399) + " " + selectedGas.ToString() + " ?";
                    DialogResult reply = MessageBox.Show(message, getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (reply == DialogResult.Yes)
                        SaveChanges();
                }
        }

        /// <summary>
        /// An empty year editor is stored as a null IntroYear.
        /// </summary>
        private bool SaveChanges()
        {
            string message = "";

            if (uneIntroYear.Value == null || uneIntroYear.Value == DBNull.Value)
                gasData.IntroYear = null;
            else
                gasData.IntroYear = Convert.ToInt16(uneIntroYear.Value);

            if (gasData is Gas2F1Data)
            {
                Gas2F1Data data = (Gas2F1Data)gasData;

                data.GrowthRate = (double)uneGrowthRate.Value;
                data.Lifetime = Convert.ToInt16(uneLifetime.Value);
                data.EmissionFactor = (double)uneEF.Value;
                data.Destroyed = (double)uneDestroyed.Value;
            }
            else if (gasData is Gas2F2Data)
            {
                Gas2F2Data data = (Gas2F2Data)gasData;

                data.EmissionFactorFirstYear = (double)uneEfFirstYear.Value;
                data.EmissionFactorOtherYear = (double)uneEfOtherYear.Value;
            }
            else if (gasData is Gas2F3Data)
            {
                Gas2F3Data data = (Gas2F3Data)gasData;

                data.GrowthRate = (double)uneGrowthRate.Value;
                data.Lifetime = Convert.ToInt16(uneLifetime.Value);
                data.EmissionFactor = (double)uneEF.Value;
                data.Destroyed = (double)uneDestroyed.Value;
            }

            // The editor values are already copied into gasData, so they stay there even if Save
            // throws. The method returns true with text 407, or false with text 400 plus the
            // exception message.
            try
            {
                gasData.Save();
                message = Program.Translator.getTextByID(407);
                MessageBox.Show(message, Program.Translator.getTextByID(122),
                                       MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return true;
            }
            catch (Exception ex)
            {
                message = Program.Translator.getTextByID(400) + " " + ex.Message;
                MessageBox.Show(message, Program.Translator.getTextByID(122), 
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        #endregion private methods

        /// <summary>
        /// The form closes only after a successful save; after a failure it stays open.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (SaveChanges())
                this.Close();
        }

        /// <summary>
        /// btnClose carries DialogResult.OK, so the form closes after this handler returns. The
        /// handler only offers to save first.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            PromptToSaveIfDataDirty();
        }

        /// <summary>
        /// Clearing the year disables both data group boxes and zeroes their editors; entering a
        /// year enables them again.
        /// </summary>
        private void uneIntroYear_ValueChanged(object sender, EventArgs e)
        {
            EnableGroupBoxes(uneIntroYear.Value != null && uneIntroYear.Value != DBNull.Value);
        }

        /// <summary>
        /// Both group boxes and all six editors are set, including those of the hidden box, so
        /// whichever box is visible is covered.
        /// </summary>
        private void EnableGroupBoxes(bool enable)
        {
            gbx2F1.Enabled = enable;
            gbx2F2.Enabled = enable;
            if (!enable)
            {
                uneGrowthRate.Value = 0;
                uneLifetime.Value = 0;
                uneEF.Value = 0;
                uneDestroyed.Value = 0;

                uneEfFirstYear.Value = 0;
                uneEfOtherYear.Value = 0;
            }
        }
        #region Translation
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        /// <summary>
        /// Looks up the text by the path that getFullPath builds for the control.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }

        /// <summary>
        /// The country and category labels use the fixed text ids 403 and 168. Every other text is
        /// looked up by control path.
        /// </summary>
        private void translateTexts()
        {
            //window title
            this.Text = getText(this);

            lblWelcome.Text = getText(lblWelcome);

            //labels
            lblCountry.Text = getText(403);
            lblCategory.Text = getText(168);

            gbxData.Text = getText(gbxData);
            lblGas.Text = getText(lblGas);
            lblIntroYear.Text = getText(lblIntroYear);
            lblGrowthRate.Text = getText(lblGrowthRate);
            lblLifetime.Text = getText(lblLifetime);
            lblEF.Text = getText(lblEF);
            lblDestroyed.Text = getText(lblDestroyed);
            lblEfFirstYear.Text = getText(lblEfFirstYear);
            lblEfOtherYear.Text = getText(lblEfOtherYear);

            //buttons
            btnSave.Text = getText(btnSave);
            btnClose.Text = getText(btnClose);
        }

        //translates the texts again if the user changes the language
        // while this form is open
        public void OnChangeLanguage(Language toLng)
        {
            // The language argument is not used; the texts are fetched again from
            // Program.Translator.
            translateTexts();
        }
        #endregion Translation
    }
}
