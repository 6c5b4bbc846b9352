/*
 * Loads, edits and saves the lower and upper uncertainty limits of one record's activity data and,
 * gas by gas, of its emission factors. The caller sets Worksheet, IpccCategory, FuelType, RecordId
 * and optionally SelectedGas before the form loads. Load builds the worksheet object from the
 * Worksheet name and fills the activity limits; for most worksheets it also lists the gases, and
 * picking a gas loads that gas's emission-factor limits. ValueChanged handlers mark each set
 * dirty, a gas switch saves pending emission-factor edits under the previous gas, and OK saves
 * whichever sets are still dirty. The constructor subscribes to connection-close and
 * language-change events, and FormClosed unsubscribes them.
 */
using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;

using System.Drawing.Printing;

namespace PRILANIX
{
    public partial class FormUncertainty : Form, ITranslatable
    {
        /// <summary>
        /// Set to a new FuelType in the constructor, so the fill and save methods can read
        /// FuelTypeId even if the caller never sets FuelType.
        /// </summary>
        private FuelType fuelType;
        /// <summary>
        /// Dirty flags for the two limit pairs, set by the editors' ValueChanged handlers and
        /// cleared after each fill.
        /// </summary>
        private bool adValuesChanged;
        private bool efValuesChanged;
        private IpccCategory ipccCategory;
        private AdLimits adLimits;
        private EfLimits efLimits;
        private string worksheet;
        private int record_id;
        /// <summary>
        /// The gas whose emission-factor limits are shown, and the gas passed to every load and
        /// save. It stays null until a gas is picked, so it is null when the activity limits load.
        /// </summary>
        private Gas gas;
        /// <summary>
        /// The caller's preselected gas, read only by FillGases to choose the starting list
        /// position.
        /// </summary>
        private Gas selectedGas;
        private BindingSource bsGas;
        /// <summary>
        /// Every fill and save method skips the worksheet call while this is null.
        /// </summary>
        private IWorksheet iWorksheet;

        #region DI properties

        /// <summary>
        /// Gets or sets the gas manager.
        /// </summary>
        /// <value>The gas manager.</value>
        public ICodeListManager<Gas, short> MngGas { get; set; }

        #endregion

        public FormUncertainty()
        {
            fuelType = new FuelType();
            worksheet = "";
            record_id = -1;
            bsGas = new BindingSource();

            // Reset to the default cursor in the Shown handler.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            
            // Closes the dialog when the database connection closes.
            DatabaseManager.Instance.OnConnectionClosed += DatabaseManager_OnConnectionClosed;

            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
            //call translate texts method
            translateTexts();
        }

        /// <summary>
        /// Fired when database connection is closed
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            Close();
        }

        private void FormUncertainty_Load(object sender, EventArgs e)
        {
            // Reads the Worksheet property, so Worksheet must be set before the form loads.
            iWorksheet = WSManager.CreateWSByName(Worksheet);
            FillAdLimits();

            // These two worksheets get no gas list, so gas stays null and SaveEfValues never
            // writes emission-factor limits for them.
            if (worksheet == "worksheet_1B1_2" ||
                worksheet == "worksheet_1C")
            {
                gbxEFU.Enabled = false;
            }
            else
            {
                // IpccCategory must be set before Load when this branch runs.
                FillGases(IpccCategory.IpccCode);
            }

            // Cleared again after both branches, so only edits made after loading count as
            // changes.
            adValuesChanged = false;
            efValuesChanged = false;
        }

        private void FormUncertainty_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void FormUncertainty_FormClosed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            // A fresh delegate removes the handler because delegates compare equal when their
            // target and method match.
            Program.LanguageManager.AfterLanguageChange -= new Action<Spirit.TranslationManager.Language>(OnChangeLanguage);
        }

        #region Properties

        public IpccCategory IpccCategory
        {
            get
            {
                return ipccCategory;
            }

            set
            {
                ipccCategory = value;
                // Writes to the text box, which works only because InitializeComponent has already
                // run in the constructor; a null value throws here.
                txtIpccCategory.Text = ipccCategory.FullName;
            }
        }

        public FuelType FuelType
        {
            get
            {
                return fuelType;
            }

            set
            {
                fuelType = value;
                // A later language change runs translateTexts, which sets the title and header
                // back to text 174.
                this.Text = getText(1518);
                lblWelcome.Text = fuelType.FuelTypeName;
            }
        }

        /// <summary>
        /// Gets or sets the worksheet.
        /// </summary>
        /// <value>The worksheet.</value>
        public string Worksheet
        {
            get
            {
                return worksheet;
            }

            set
            {
                worksheet = value;
            }
        }

        /// <summary>
        /// Gets or sets the record id.
        /// </summary>
        /// <value>The record id.</value>
        public int RecordId
        {
            get
            {
                return record_id;
            }

            set
            {
                record_id = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected gas.
        /// </summary>
        /// <value>The selected gas.</value>
        public Gas SelectedGas
        {
            get
            {
                return selectedGas;
            }

            set
            {
                selectedGas = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs when input fails the editor's validation, such as the range set in
        /// InitializeComponent: -1000 to 0 for lower editors and 0 to 1000 for upper ones.
        /// </summary>
        private void ad_u_lower_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
        {
            MessageBox.Show(getText(1519), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void ad_u_upper_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
        {
            MessageBox.Show(getText(1520), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void ef_u_lower_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
        {
            MessageBox.Show(getText(1521), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        private void ef_u_upper_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
        {
            MessageBox.Show(getText(1522), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Also raised when the fill methods assign Value, which is why they clear the flag
        /// afterwards.
        /// </summary>
        private void ad_u_lower_ValueChanged(object sender, EventArgs e)
        {
            adValuesChanged = true;
        }

        private void ad_u_upper_ValueChanged(object sender, EventArgs e)
        {
            adValuesChanged = true;
        }

        private void ef_u_lower_ValueChanged(object sender, EventArgs e)
        {
            efValuesChanged = true;
        }

        private void ef_u_upper_ValueChanged(object sender, EventArgs e)
        {
            efValuesChanged = true;
        }

        #endregion

        #region Help methods

        /// <summary>
        /// This method gets the values from the database and fills in uncertainty data.
        /// </summary>
        private void FillAdLimits()
        {            
            adLimits = new AdLimits();
           
            if (iWorksheet !=null)
            {
                // The five key values come from the current fields, so the result depends on which
                // gas is current when this runs.
                iWorksheet.FillAdUncertainties(adLimits, new CrateUncertaintyParams
                {
                    InventoryId = SharedItems.Instance.CurrentInventory.InventoryId,
                    IpccCategory = ipccCategory,
                    Gas = gas,
                    RecordId = record_id,
                    FuelTypeId = fuelType.FuelTypeId
                });
                ad_u_lower.Value = adLimits.LowerLimit;
                ad_u_upper.Value = adLimits.UpperLimit;
                // Cleared because the two assignments above raise ValueChanged and set the flag.
                adValuesChanged = false;
            }
        }

        /// <summary>
        /// This method gets the values from the database and fills in uncertainty data.
        /// </summary>
        private void FillEfLimits()
        {
            efLimits = new EfLimits();
            
            if (iWorksheet != null)
            {
                iWorksheet.FillEfUncertainties(efLimits, new CrateUncertaintyParams
                {
                    InventoryId = SharedItems.Instance.CurrentInventory.InventoryId,
                    IpccCategory = ipccCategory,
                    Gas = gas,
                    RecordId = record_id,
                    FuelTypeId = fuelType.FuelTypeId
                });
                ef_u_lower.Value = efLimits.LowerLimit;
                ef_u_upper.Value = efLimits.UpperLimit;
                efValuesChanged = false;
            }
        }

        /// <summary>
        /// Order matters: pending edits are saved under the old gas before it is replaced. For
        /// example, after editing the CO2 lower limit to -5 and picking CH4, -5 is stored for CO2,
        /// and only then are the CH4 limits loaded into the editors.
        /// </summary>
        private void comGas_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selection is null while the list is empty.
            if (comGas.SelectedItem == null)
            {
                return;
            }
            if (efValuesChanged)
            {
                SaveEfValues();
            }

            gas = (Gas)comGas.SelectedItem;
            FillEfLimits();
        }

        /// <summary>
        /// Only dirty sets are written. Cancel closes without saving, but edits saved earlier by a
        /// gas switch stay saved.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (adValuesChanged)
            {
                SaveAdValues();
            }

            if (efValuesChanged)
            {
                SaveEfValues();
            }

            Close();
        }

        /// <summary>
        /// method for filling gases
        /// </summary>
        /// <param name="ipccCode"></param>
        private void FillGases(string ipccCode)
        {
            // Cleared first so the list holds only gases for this category code.
            bsGas.Clear();
            MngGas.LoopAndExecute("IpccCodeWS",
                                  gas => bsGas.Add(gas),
                                  new IpccWsIndex(ipccCode, SharedItems.Instance.Worksheet));
            // Bound once the gases are in: a list bound while still empty shows no current gas.
            comGas.DataSource = bsGas;

            // If the preselected gas is already at the current position, changing Position would
            // not raise SelectedIndexChanged. The handler is called directly so that gas's limits
            // still load.
            if (SelectedGas != null)
            {
                if (bsGas.IndexOf(SelectedGas) != bsGas.Position)
                {
                    bsGas.Position = bsGas.IndexOf(SelectedGas);
                }
                else
                {
                    comGas_SelectedIndexChanged(comGas, new EventArgs());
                }
            }
            else
            {
                // With no preselection and at least one gas, the handler loads the limits for the
                // current gas, which is normally the first one.
                if (bsGas.Count > 0)
                {
                    comGas_SelectedIndexChanged(comGas, new EventArgs());
                }
            }
        }
        
        private void SaveAdValues()
        {
            // These unboxing casts require each editor's Value to hold a double.
            adLimits.LowerLimit = (double)ad_u_lower.Value;
            adLimits.UpperLimit = (double)ad_u_upper.Value;
            if (iWorksheet != null)
            {
                iWorksheet.SaveAdUncertainties(adLimits, new CrateUncertaintyParams
                {
                    InventoryId = SharedItems.Instance.CurrentInventory.InventoryId,
                    IpccCategory = ipccCategory,
                    Gas = gas,
                    RecordId = record_id,
                    FuelTypeId = fuelType.FuelTypeId
                });
            }
        }

        private void SaveEfValues()
        {
            // The editor values are copied into efLimits before the gas check. With no current
            // gas, nothing is written to the worksheet.
            efLimits.LowerLimit = (double)ef_u_lower.Value;
            efLimits.UpperLimit = (double)ef_u_upper.Value;

            if (gas == null)
            { return; }
            if (iWorksheet != null)
            {
                iWorksheet.SaveEfUncertainties(efLimits, new CrateUncertaintyParams
                {
                    InventoryId = SharedItems.Instance.CurrentInventory.InventoryId,
                    IpccCategory = ipccCategory,
                    Gas = gas,
                    RecordId = record_id,
                    FuelTypeId = fuelType.FuelTypeId
                });
            }
        }

        /// <summary>
        /// This method is used to get text by id
        /// </summary>
        /// <param name="id">ID of text</param>
        /// <returns>Returns requested text</returns>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }

        /// <summary>
        /// Method which returns the text for a control
        /// </summary>
        /// <param name="ctrl">Control</param>
        /// <returns>Returns the text</returns>
        private string getText(System.Windows.Forms.Control ctrl)
        {
            // Builds the control's full path and looks its text up by that name rather than by a
            // numeric id.
            string ctrlName = UltraUtilities.getFullPath(ctrl);
            return Program.Translator.getTextByCtrlName(ctrlName);
        }       

        #endregion

        #region Translation

        /// <summary>
        /// This method translates texts in main forms according to selected language
        /// </summary>
        private void translateTexts()
        {
            // Runs from the constructor and on every language change; the OK button keeps the text
            // set in the designer.
            this.Text = getText(174);
            lblWelcome.Text =getText(174);
            lblCategory.Text = getText(168);
            gbxADU.Text = getText(1514);
            gbxEFU.Text = getText(1515);
            lblLowerAd.Text = getText(1516);
            // Both groups' lower labels share one text, and the upper labels below do the same.
            lblLowerEf.Text = lblLowerAd.Text ;
            lblUpperAd.Text = getText(1517);
            lblUpperEf.Text = lblUpperAd.Text;
            lblGas.Text = getText(247);
            btnCancel.Text = getText(113);
        }

        /// <summary>
        /// This method runs when language of form has been changed
        /// </summary>
        /// <param name="toLng">Active language</param>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            translateTexts();
        }

        #endregion
    }

}
