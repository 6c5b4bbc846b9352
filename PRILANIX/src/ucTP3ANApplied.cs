/*
 * A user control for entering the organic nitrogen applied to managed soils. On activation it
 * loads the saved parameters for the current inventory and country into the numeric editors, and
 * it reads three manure nitrogen sums from the worksheet. Every editor change flows through
 * une4Params_ValueChanged, which writes the value back into wsParams, recomputes the derived
 * labels and saves through the provider. The derived values form a chain: U = 1 - R - S - T, then
 * V*U + X + Y + Z. Each step reads the previous step's result back from label text.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using MimeVex.Common.Events.Args;
using MimeVex.Common.Events;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class ucTP3ANApplied : UserControl, IWorksheetUC, IFormWorksheetUC
    {
        #region Fields

        private ITranslator trans;
        private IData4WorksheetUC data4UC;
        /// <summary>
        /// While true, edits are applied to wsParams and the labels but not saved. This covers
        /// values that OnUCActivate pushes into the editors.
        /// </summary>
        private bool initialization;
        private Utilities util;
        private ws3ANApplied wsNApplied;
        private ws3AParams wsParams;
        /// <summary>
        /// The last accepted value of whichever manure fraction editor (feed, fuel or construction)
        /// was touched last. A rejected edit is reverted to this value, so all three editors share
        /// one slot.
        /// </summary>
        private double previousValue;

        #endregion

        /// <summary>
        /// The event handlers subscribed here are removed only in OnUCDeactivate.
        /// </summary>
        public ucTP3ANApplied(IEventDistributor eventDistributor)
        {
            InitializeComponent();
            util = Utilities.Instance;
            Initialization = false;
            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
            ShrItems = SharedItems.Instance;

            // The value labels are read-only results, so they get the computed-cell colour from
            // the settings rather than an editor look.
            lblFractionAppliedToSoilValue.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
            lblNAppliedToSoilsValue.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;

            lblSumAllValue.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
            lblSumSOValue.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
            lblSumCPPValue.BackColor = PRILANIX.Properties.Settings.Default.GridComputedCellBackColor1;
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            changeStaticTexts();
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
        }

        #region Properties

        public bool Initialization
        {
            get { return initialization; }
            set { initialization = value; }
        }

        private SharedItems ShrItems { get; set; }

        #region IWorkSheetUC Members

        public IData4WorksheetUC Data4UC
        {
            get { return data4UC; }
            set { this.data4UC = value; }
        }

        public ITranslator Translator
        {
            get { return trans; }
            set { this.trans = value; }
        }

        /// <summary>
        /// This control has no emission factor list, row save button, delete button or
        /// uncertainties button to expose, so these members return null.
        /// </summary>
        public UltraDropDown EmissionFactors
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// This grid is hidden in the designer, and all data entry goes through the numeric
        /// editors.
        /// </summary>
        public UltraGrid Grid
        {
            get { return grid3ANApplied; }
        }

        public Button BtnRowSave
        {
            get { return null; }
        }

        public Button BtnDelRows
        {
            get { return null; }
        }

        public Button BtnUncertainties
        {
            get { return null; }
        }

        public string Sector
        {
            get { return lblSector.Text; }
        }

        public string Category
        {
            get { return lblCategory.Text; }
            // Trim is called on the value, so a null value throws here.
            set
            {
                lblCategory.Text = value.Trim();
            }
        }

        public string Sheet
        {
            get { return lblSheet.Text; }
        }

        public string SubCategory
        {
            get { return lblSubCategory.Text; }
            set
            {
                lblSubCategory.Text = value.Trim();
            }
        }

        #endregion

        private IEventDistributor EventDistributor { get; set; }
        private Ws3AParametersProvider ParamsProvider { get; set; }

        #endregion

        #region Event handlers

        private void ucTP3ACalculations_Load(object sender, EventArgs e)
        {
            changeStaticTexts();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Data4UC must be set before activation, or nothing loads. The worksheet is looked up once
        /// and cached. Parameters are fetched again on every activation, so switching inventory or
        /// country is picked up. Initialization stays true until the end, so filling the editors
        /// triggers no saves.
        /// </summary>
        public void OnUCActivate()
        {
            Initialization = true;

            if (Data4UC != null)
            {
                if (wsNApplied == null)
                {
                    wsNApplied = Data4UC.GetWorksheet("worksheet_3A_napplied") as ws3ANApplied;
                }

                if (wsNApplied != null)
                {
                    ParamsProvider = wsNApplied.ParamsProvider;
                    wsParams = ParamsProvider.GetParams(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code);

                    ws3AParams2Controls(wsParams);

                    // refresh lblSumAllValue, lblSumSOValue, lblSumCPPValue
                    ResetManureApplied(wsNApplied);
                }
                else
                {
                    ParamsProvider = null;
                }
            }

            Initialization = false;
        }

        /// <summary>
        /// This detaches the two handlers attached in the constructor.
        /// </summary>
        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        #region Overriden methods

        public void SetControls(bool enabled)
        {
            btnRowSave.Enabled = enabled;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both overloads cast Data4UC, so it must be set before Load or any language change.
        /// </summary>
        private string getText(int id)
        {
            return ((IData4UC)this.Data4UC).getText(id);
        }
        private string getText(Control ctrl)
        {
            return ((IData4UC)this.Data4UC).getText(ctrl);
        }
        /// <summary>
        /// Labels get their translated text followed by the letter that the N formula label uses.
        /// This keeps R, S, T, U, V, X, Y and Z consistent between the inputs and the formula
        /// V*U+X+Y+Z.
        /// </summary>
        private void changeStaticTexts()
        {
            gbxWorksheet.Text = getText(gbxWorksheet);
            lblLegendSector.Text = string.Format("{0}: ", getText(lblLegendSector));
            lblLegendCategory.Text = string.Format("{0}: ", getText(lblLegendCategory));
            lblLegendSubcategory.Text = string.Format("{0}: ", getText(lblLegendSubcategory));
            lblLegendSheet.Text = string.Format("{0}: ", getText(lblLegendSheet));

            gbxData.Text = getText(gbxData);
            btnLivestock.Text = getText(820);

            lblFractionAppliedToSoil.Text = string.Format("{0} (1-R-S-T) = U", getText(1173));
            lblManureFeed.Text = string.Format("{0} = R", getText(1174));
            lblManureFuel.Text = string.Format("{0} = S", getText(1175));
            lblManureConstruction.Text = string.Format("{0} = T", getText(1176));

            lblSumAll.Text = string.Format("{0} = V", getText(1177));
            lblSumSO.Text = getText(1178);
            lblSumCPP.Text = getText(1179);
            lblCompostApplied.Text = string.Format("{0} [{1}] = X", getText(1180), getText(1183));
            lblSewageSludgeApplied.Text = string.Format("{0} [{1}] = Y", getText(1181), getText(1183));
            lblOtherOrganicAmendments.Text = string.Format("{0} [{1}] = Z", getText(1182), getText(1183));

            lblNAppliedToSoils.Text = string.Format("{0} [{1}] V*U+X+Y+Z", getText(1184), getText(1183));
            lblFractionOfN.Text = getText(1185);
        }

        private void btnLivestock_Click(object sender, EventArgs e)
        {
            Program.MainForm.OpenLivestockManager();
        }

        /// <summary>
        /// Before each manure fraction is assigned, previousValue is set to that same fraction. If
        /// the assignment raises une4Params_ValueChanged and the sum check fails, the editor
        /// reverts to its stored value rather than to a neighbour's.
        /// </summary>
        private void ws3AParams2Controls(ws3AParams ws3AParams)
        {
            if (ws3AParams == null)
                return;

            previousValue = wsParams.FractionOfManureUsedForFuel;
            uneManureFuel.Value = ws3AParams.FractionOfManureUsedForFuel;

            previousValue = wsParams.FractionOfManureUsedForFeed;
            uneManureFeed.Value = ws3AParams.FractionOfManureUsedForFeed;

            previousValue = wsParams.FractionOfManureUsedForConstruction;
            uneManureConstruction.Value = ws3AParams.FractionOfManureUsedForConstruction;

            uneCompostApplied.Value = ws3AParams.CompostApplied;

            uneSewageSludgeApplied.Value = ws3AParams.SewageSludgeApplied;

            uneOtherOrganicAmendments.Value = ws3AParams.OtherOrganicAmendments;

            uneFractionOfN.Value = ws3AParams.FractionOfNAppliedToFloodedRice;

            // This is called explicitly, so U and the N total are refreshed even if no assignment
            // changed a value.
            recalculateFractionAppliedToSoils();
        }
        /// <summary>
        /// The inputs are V and U, parsed from label text, plus X, Y and Z from the editors. V and
        /// U must therefore already be shown, and the labels start at "0". Example: V=100, U=0.70,
        /// X=5, Y=0, Z=2 gives 100*0.70+5+0+2 = 77. The result is rounded to 3 places, but "F"
        /// prints the culture's default number of decimals.
        /// </summary>
        private void recalculateNAppliedToSoils()
        {
            int rounding = 3;

            double value = Math.Round(
                Convert.ToDouble(lblSumAllValue.Text) * Convert.ToDouble(lblFractionAppliedToSoilValue.Text) +
                Convert.ToDouble(uneCompostApplied.Value) +
                Convert.ToDouble(uneSewageSludgeApplied.Value) +
                Convert.ToDouble(uneOtherOrganicAmendments.Value), rounding);
            lblNAppliedToSoilsValue.Text = value.ToString("F");
        }

        /// <summary>
        /// U = 1 - S - R - T, rounded to 2 places. Example: R=0.2, S=0.1, T=0 gives 0.70. The sum
        /// check keeps U at 0 or above. The N total is then recomputed because it depends on U.
        /// </summary>
        private void recalculateFractionAppliedToSoils()
        {
            int rounding = 2;

            double value = Math.Round(1 - Convert.ToDouble(uneManureFuel.Value) - Convert.ToDouble(uneManureFeed.Value) - Convert.ToDouble(uneManureConstruction.Value), rounding);
            lblFractionAppliedToSoilValue.Text = value.ToString("F");
            recalculateNAppliedToSoils();
        }
        private void une4Params_ValueChanged(object sender, EventArgs e)
        {
            // Only the three manure fractions go through the sum check. On success, previousValue
            // takes the new value, so it becomes the revert point for the next edit.
            if (sender == uneManureFuel)
            {
                if (uneManure_checkSum(uneManureFuel, previousValue))
                {
                    if (wsParams != null) wsParams.FractionOfManureUsedForFuel = Convert.ToDouble(uneManureFuel.Value);
                    previousValue = Convert.ToDouble(uneManureFuel.Value);

                    recalculateFractionAppliedToSoils();
                }
                else
                {
                    // The editor is reverted through Editor.Value after the check has already set
                    // Value back.
                    uneManureFuel.Editor.Value = previousValue;
                }
            }
            else if (sender == uneManureFeed)
            {
                if (uneManure_checkSum(uneManureFeed, previousValue))
                {
                    if (wsParams != null) wsParams.FractionOfManureUsedForFeed = Convert.ToDouble(uneManureFeed.Value);
                    previousValue = Convert.ToDouble(uneManureFeed.Value);

                    recalculateFractionAppliedToSoils();
                }
                else
                {
                    uneManureFeed.Editor.Value = previousValue;
                }
            }
            else if (sender == uneManureConstruction)
            {
                if (uneManure_checkSum(uneManureConstruction, previousValue))
                {
                    if (wsParams != null) wsParams.FractionOfManureUsedForConstruction = Convert.ToDouble(uneManureConstruction.Value);
                    previousValue = Convert.ToDouble(uneManureConstruction.Value);

                    recalculateFractionAppliedToSoils();
                }
                else
                {
                    uneManureConstruction.Editor.Value = previousValue;
                }
            }
            else if (sender == uneCompostApplied)
            {
                if (wsParams != null) wsParams.CompostApplied = Convert.ToDouble(uneCompostApplied.Value);
                recalculateNAppliedToSoils();
            }
            else if (sender == uneSewageSludgeApplied)
            {
                if (wsParams != null) wsParams.SewageSludgeApplied = Convert.ToDouble(uneSewageSludgeApplied.Value);
                recalculateNAppliedToSoils();
            }
            else if (sender == uneOtherOrganicAmendments)
            {
                if (wsParams != null) wsParams.OtherOrganicAmendments = Convert.ToDouble(uneOtherOrganicAmendments.Value);
                recalculateNAppliedToSoils();
            }
            else if (sender == uneFractionOfN)
            {
                if (wsParams != null) wsParams.FractionOfNAppliedToFloodedRice = Convert.ToDouble(uneFractionOfN.Value);
            }

            // Saving runs after every change outside initialization, including a rejected manure
            // edit, in which case wsParams holds its old values. wsParams is passed even if it is
            // null.
            if (ParamsProvider != null && !Initialization)
                ParamsProvider.SaveChanges(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code, wsParams);
        }

        /// <summary>
        /// Captures the editor's value before editing starts, so that a rejected edit can be
        /// undone.
        /// </summary>
        private void uneManure_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!(sender is UltraNumericEditor))
                return;

            previousValue = Convert.ToDouble(((UltraNumericEditor)sender).Value);
        }

        /// <summary>
        /// The check uses the current values of all three editors, including the one just changed.
        /// Example: 0.5 + 0.4 + 0.2 = 1.1 is rejected, while a total of exactly 1.0 passes and
        /// gives U = 0. The parameter shadows the field of the same name.
        /// </summary>
        private bool uneManure_checkSum(UltraNumericEditor une, double previousValue)
        {
            if (Convert.ToDouble(uneManureFuel.Value) + Convert.ToDouble(uneManureFeed.Value) + Convert.ToDouble(uneManureConstruction.Value) > 1)
            {
                MessageBox.Show(getText(1531), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                une.Value = previousValue;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The three sums come from the worksheet for the current inventory and country and are
        /// rounded to 3 places. Of these, only V (lblSumAllValue) enters the N total, which is
        /// recomputed right after.
        /// </summary>
        private void ResetManureApplied(ws3ANApplied wsNApplied)
        {
            int rounding = 3;
            lblSumAllValue.Text = Math.Round(wsNApplied.GetManagedManureNforAllMMSExceptPRP(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code), rounding).ToString("F");
            lblSumSOValue.Text = Math.Round(wsNApplied.GetManagedManureNforPRP_SO(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code), rounding).ToString("F");
            lblSumCPPValue.Text = Math.Round(wsNApplied.GetManagedManureNforPRP_CPP(ShrItems.CurrentInventory.InventoryId, ShrItems.Country.Code), rounding).ToString("F");

            recalculateNAppliedToSoils();
        }
        #endregion
    }
}
