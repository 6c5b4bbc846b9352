/*
 * Lets the user edit the custom land types of the current country. The left tree holds one node
 * per land type, and each custom land type sits under it as a child node. Selecting a child fills
 * a shared common-data control and a land-type-specific control, which is chosen by the parent's
 * IPCC code. Code-list managers are created on first need and then shared by every control, and
 * each control gets them through a bindCodeLists overload before it is activated. Custom land
 * types that implement IVersionControl are snapshotted, so leaving a dirty or unsaved one prompts
 * a discard, and saving retakes the snapshot. Initialize must be called after construction to fill
 * the tree.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using MimeVex.Common.Comparers;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.SupportDialogs;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;


namespace PRILANIX
{
    public partial class FormLandType : Form, ITranslatable
    {
        /// <summary>
        /// Points at the SharedItems singleton. Its Country gives the region compared in
        /// reloadCountryBasedCodeList and the country code passed to Delete.
        /// </summary>
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Set to true when a dirty item is saved or an item is deleted. It is reset to false in
        /// the constructor and again in Shown, so it only reflects changes made while the form was
        /// visible.
        /// </summary>
        public bool ChangedData { get; private set; }
        /// <summary>
        /// True only while a node is being removed in code. CancelProcess returns false at once
        /// while it is set, so the selection move caused by the removal is not blocked by a discard
        /// prompt for the node that is going away.
        /// </summary>
        private bool deletingAddUnsavedCLT;
        /// <summary>
        /// Key of the single common-data control in stcCommonLandType. It is also the key
        /// SaveChanges and btnDiscard_Click use to fetch that control.
        /// </summary>
        private const string UC_COMMON_NAME = "uc_common";
        /// <summary>
        /// Key that stcContent maps to the designer panel. It is also the name of the button group
        /// that holds Add, Copy and Delete.
        /// </summary>
        private const string PNL_CUSTOM_LAND_TYPE = "pnl_custom_land_type";
        /// <summary>
        /// Key of the placeholder panel shown when no custom land type is selected. Its button
        /// group is empty.
        /// </summary>
        private const string PNL_NO_ITEM = "pnl_no_item";
        /// <summary>
        /// Key of the panel shown for unmanaged items or for land types without custom types. Its
        /// group holds only the Add button.
        /// </summary>
        private const string PNL_UNMANAGED = "pnl_unmanaged";
        /// <summary>
        /// Each of the code-list managers below starts null and is built from clInit the first time
        /// a bindCodeLists or UpdateBOData overload needs it. After that the same instance is
        /// reused, so every land-type control shares it.
        /// </summary>
        public ICodeListManager<FactorType, int> MngFactorType { get; set; }
        public ICodeListManager<ReferenceCarbonStock, int> MngReferenceCarbonStock { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAnnualEFValue { get; set; }
        private ICodeListManager<LandType, int> MngLandType { get; set; }
        private ICodeListManager<ClimateRegion, int> MngClimateRegion { get; set; }
        private ICodeListManager<SoilType, int> MngSoilType { get; set; }
        private ICodeListManager<EcosystemType, int> MngEcosystemType { get; set; }
        private ICodeListManager<ForestSpiece, int> MngForestType { get; set; }
        private ICodeListManager<ContinentType, int> MngContinentType { get; set; }
        private ICodeListManager<AgeClass, int> MngAgeClass { get; set; }
        private ICodeListManager<GrowingStockLevel, int> MngGSL { get; set; }
        private ICodeListManager<CarbonFraction, int> MngCarbonFraction { get; set; }
        private ICodeListManager<BGB2AGBRatio, int> MngRatio { get; set; }
        private ICodeListManager<BCEF, int> MngBCEF { get; set; }
        private ICodeListManager<ForestSpieceExtended, int> MngPlantationSpieceType { get; set; }
        private ICodeListManager<AboveGroundBiomass, int> MngAboveGroundBiomass { get; set; }
        private ICodeListManager<AboveGroundBiomass, int> MngAboveGroundNetBiomass { get; set; }
        private ICodeListManager<DOSEmissionFactor, int> MngDOSEmissionFactor { get; set; }
        private ICodeListManager<Litter, int> MngLitter { get; set; }
        public ICodeListManager<AgriculturalSystem, int> MngAgriculturalSystem { get; set; }
        public ICodeListManager<CroplandType, int> MngCroplandType { get; set; }
        public ICodeListManager<RiceEcosystem, int> MngRiceEcosystem { get; set; }
        public ICodeListManager<AGBiomass4Cropland, int> MngAGBiomass4Cropland { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngAGBiomassAnnualCrops { get; set; }
        public ICodeListManager<RelativeStockChangeFactor4Cropland, int> MngRelativeStockChangeFactor4Cropland { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngHarvestCysle { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassCLoss { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassAccRate { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassCStockCropland { get; set; }
        public ICodeListManager<VegetationType, int> MngVegetationType { get; set; }
        public ICodeListManager<ExpansionFactor4Grassland, int> MngExpansionFactor { get; set; }
        public ICodeListManager<RelativeStockChangeFactor4Grassland, int> MngRelativeStockChangeFactor4Grassland { get; set; }
        public ICodeListManager<DefaultValueWithErrorRange, int> MngBiomassStockGrassland { get; set; }
        public ICodeListManager<NutrientType, int> MngNutrientType { get; set; }
        public ICodeListManager<DefaultEFValue, int> MngCO2DefaultEFValue { get; set; }
        public ICodeListManager<DefaultEFValue, int> MngN2ODefaultEFValue { get; set; }
        public ICodeListManager<DefaultCFAirDryPeat, int> MngAirDryPeatDefaultCFValue { get; set; }
        public ICodeListManager<DefaultCFDryMatter, int> MngDryMatterDefaultCFValue { get; set; }
        public ICodeListManager<AGBiomass, int> MngAGBiomass { get; set; }
        /// <summary>
        /// Supplies the initializer delegate that every CodeListManager in this form is constructed
        /// from.
        /// </summary>
        private CodeListInitializerAfolu clInit;
        /// <summary>
        /// Land-type-specific editors, keyed by IPCC code and produced by factoryUCCustomLandType
        /// inside pnlCustomLandTypeDetail.
        /// </summary>
        private SimpleTabControl<UserControl> stcCustomLandType;
        /// <summary>
        /// Holds the common-data editor produced by factoryUCCommon inside pnlCommon.
        /// </summary>
        private SimpleTabControl<UserControl> stcCommonLandType;
        /// <summary>
        /// Switches pnlContent between the editing panel, the no-item panel and the unmanaged
        /// panel, using the factory lambda in the constructor.
        /// </summary>
        private SimpleTabControl<Control> stcContent;
        /// <summary>
        /// The most recent control built by factoryUCCommon. The wetland paths use it to filter
        /// soil types by wetland type.
        /// </summary>
        private ucLandTypeCommon ucLandTypeCommon { get; set; }
        /// <summary>
        /// Maps each group name to the buttons that activateGroup makes visible.
        /// </summary>
        private GroupManager<string, Control> groupManager;
        /// <summary>
        /// Country region captured at construction. reloadCountryBasedCodeList rebuilds the climate
        /// list only when the current region differs from it.
        /// </summary>
        private Region previousRegion;

        /// <summary>
        /// InitializeComponent must run first, because the tab controls, the groups and the
        /// translated texts all refer to designer controls. The three event subscriptions made here
        /// are removed again in FormLandType_FormClosed. The wait cursor set here is restored in
        /// FormLandType_Shown.
        /// </summary>
        public FormLandType(CrateLandType crate)
        {
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            this.ChangedData = false;
            DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
            this.ShrItems = SharedItems.Instance;
            // The region is captured only when a country is set. Otherwise previousRegion stays
            // null and any region later counts as a change.
            if (this.ShrItems.Country != null) this.previousRegion = this.ShrItems.Country.Region;
            this.ShrItems.PropertyChanged += new PropertyChangedEventHandler(ShrItems_PropertyChanged);
            Program.LanguageManager.AfterLanguageChange += new Action<Spirit.TranslationManager.Language>(this.OnChangeLanguage);
            this.clInit = new CodeListInitializerAfolu();
            this.MngLandType = Managers.MngLandType;
            // The factories are handed over as delegates, so an editor is only built and bound
            // when its key is first activated.
            this.stcCustomLandType = new SimpleTabControl<UserControl>(pnlCustomLandTypeDetail, this.factoryUCCustomLandType);
            this.stcCommonLandType = new SimpleTabControl<UserControl>(pnlCommon, this.factoryUCCommon);
            // Maps a content key to its control: the designer panel for editing, new code-built
            // panels for the two message views, and null for any other key.
            this.stcContent = new SimpleTabControl<Control>(pnlContent, (string ucName) =>
            {
                switch (ucName)
                {
                    case PNL_CUSTOM_LAND_TYPE: return this.pnlCustomLandType;
                    case PNL_NO_ITEM: return this.createPanelNoItem();
                    case PNL_UNMANAGED: return this.createPanelUnmanaged();
                    default: return null;
                }
            });
            // Runs after InitializeComponent so the designer texts are replaced by the current
            // language's texts.
            this.translateTexts();

            this.groupManager = new GroupManager<string, System.Windows.Forms.Control>();
            this.createGroups4Form();

            // Starts with the editing panel hidden and the no-item view active. Because the
            // no-item group is empty, activateGroup leaves all three tree buttons hidden.
            this.pnlCustomLandType.Visible = false;
            this.stcContent.Activate(PNL_NO_ITEM);
            this.activateGroup(PNL_NO_ITEM);
        }

        /// <summary>
        /// Closes the form when the database connection goes away. Close still raises FormClosing,
        /// so a dirty item can still prompt.
        /// </summary>
        private void DatabaseManager_OnConnectionClosed()
        {
            this.Close();
        }

        /// <summary>
        /// Reacts only to the "Country" property. Every other SharedItems change is ignored.
        /// </summary>
        private void ShrItems_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Country": this.reloadCountryBasedCodeList(); break;
            }
        }
        /// <summary>
        /// Returns early when there is no country or region, or when the region equals
        /// previousRegion. Otherwise it replaces the climate region manager only if one already
        /// exists; a null manager is built later on first use anyway.
        /// </summary>
        private void reloadCountryBasedCodeList()
        {
            if (ShrItems.Country == null || ShrItems.Country.Region == null) return;
            if (this.previousRegion == ShrItems.Country.Region) return;
            if (MngClimateRegion != null) MngClimateRegion = new CodeListManager<ClimateRegion, int>(clInit.ClimateRegionInitializer);
        }
        /// <summary>
        /// Goes through btnClose_Click so previousRegion is cleared before Close, the same as when
        /// the Close button is pressed.
        /// </summary>
        private void uc_CloseWindow()
        {
		    this.btnClose_Click(this.btnClose, new EventArgs());
	    }

        /// <summary>
        /// The custom-land-type group holds all three buttons, the unmanaged group holds only Add,
        /// and the no-item group is empty. uBtnAdd is a member of two groups, which is why
        /// activateGroup hides everything before it shows anything.
        /// </summary>
        private void createGroups4Form()
        {
            this.groupManager.AddGroup(PNL_CUSTOM_LAND_TYPE, false);
            this.groupManager.AddItem2Group(PNL_CUSTOM_LAND_TYPE, this.uBtnAdd);
            this.groupManager.AddItem2Group(PNL_CUSTOM_LAND_TYPE, this.uBtnCopy);
            this.groupManager.AddItem2Group(PNL_CUSTOM_LAND_TYPE, this.uBtnDel);

            this.groupManager.AddGroup(PNL_UNMANAGED, false);
            this.groupManager.AddItem2Group(PNL_UNMANAGED, this.uBtnAdd);

            this.groupManager.AddGroup(PNL_NO_ITEM, false);
        }

        /// <summary>
        /// Hides every grouped control first, then shows only the named group's members. For
        /// example, activateGroup(PNL_UNMANAGED) leaves Add visible and Copy and Delete hidden,
        /// whatever was shown before.
        /// </summary>
        private void activateGroup(string groupName)
        {
            this.groupManager.ExecuteAction((System.Windows.Forms.Control ctrl) => { ctrl.Visible = false; });
            this.groupManager.ExecuteAction(groupName, (System.Windows.Forms.Control ctrl) => { ctrl.Visible = true; });
        }


        /// <summary>
        /// Public entry point that fills the tree. The constructor does not load any land types
        /// itself.
        /// </summary>
        public void Initialize()
        {
            this.setBindingLists();
        }

        /// <summary>
        /// Clears the tree and adds one top-level node per land type, in the order MngLandType
        /// yields them.
        /// </summary>
        private void setBindingLists()
        {
            this.uTreeLandTypes.Nodes.Clear();
            this.MngLandType.LoopAndExecute(landType =>
            {
                this.uTreeLandTypes.Nodes.Add(this.createAndSetNodeLandType(landType));
            });
        }
        /// <summary>
        /// The parent node key is the land type's Abbr and its text is Type. Each child key is
        /// "Abbr.Id", so abbreviation X with custom Id 7 gives "X.7". Unmanaged children are drawn
        /// in silver. A snapshot is taken for each versioned child, so IsDirty later measures edits
        /// made since loading.
        /// </summary>
        private UltraTreeNode createAndSetNodeLandType(LandType landType)
        {
            UltraTreeNode nodeParent = new UltraTreeNode(landType.Abbr, landType.Type) { Tag = landType };
            // The comparer is set before any children are added. Sorting is switched on only after
            // they are added, and only when there is at least one child.
            nodeParent.Nodes.Override.SortComparer = new CustomLandTypeNodeComparer();
            UltraTreeNode nodeChild = null;
            foreach (ICustomLandType clt in landType.ListCustomLandType)
            {
                nodeChild = new UltraTreeNode(string.Format("{0}.{1}", landType.Abbr, clt.Id), clt.LandTypeCommonData.CustomName) { Tag = clt };
                if (!clt.LandTypeCommonData.Managed) nodeChild.Override.NodeAppearance.ForeColor = Color.Silver;
                if (clt is IVersionControl<ICustomLandType>)
                {
                    IVersionControl<ICustomLandType> take_snapshot = (IVersionControl<ICustomLandType>)clt;
                    take_snapshot.CreateSnapshot();
                }
                nodeParent.Nodes.Add(nodeChild);
            }
            //If clt's list is not empty, then sort the nodes
            if (nodeParent.Nodes.Count > 0) nodeParent.Nodes.Override.Sort = SortType.Ascending;
            return nodeParent;
        }

        /// <summary>
        /// Restores the cursor that the constructor set to wait. It also clears ChangedData, so
        /// anything set while loading does not count as a user change.
        /// </summary>
        private void FormLandType_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
            this.ChangedData = false;
        }

        /// <summary>
        /// Returns true to cancel a pending selection change or close. It never cancels while a
        /// removal is in progress, when nothing is selected, for land type nodes, or for custom
        /// types without version control. For a dirty or unsaved item (Id -1) it defers to
        /// processDirtyNode, which returns true when the user refuses to discard.
        /// </summary>
        private bool CancelProcess()
        {
            if (this.deletingAddUnsavedCLT) return false;
            if (this.uTreeLandTypes.SelectedNodes.Count == 0) return false;
            UltraTreeNode selectedNode = this.uTreeLandTypes.SelectedNodes[0];
            if (selectedNode.Tag is ICustomLandType)
            {
                ICustomLandType clt = (ICustomLandType)selectedNode.Tag;
                IVersionControl<ICustomLandType> verCtrlClt = selectedNode.Tag as IVersionControl<ICustomLandType>;
                if (verCtrlClt == null) return false;
                if ( (verCtrlClt.IsDirty) || (clt.Id == -1) )
                {
                    if (processDirtyNode(verCtrlClt, clt.Id == -1, selectedNode)) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The dock layout is saved before the cancel decision, so it is stored even when the close
        /// is cancelled by the discard prompt.
        /// </summary>
        private void FormLandType_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.udmAFOLU.SaveComponentSettings();
            e.Cancel = this.CancelProcess();
        }

        /// <summary>
        /// Removes the three subscriptions made in the constructor, so the singletons no longer
        /// reference the closed form. Then it calls OnDeactivate on every land-type editor that
        /// stcCustomLandType holds.
        /// </summary>
        private void FormLandType_FormClosed(object sender, FormClosedEventArgs e)
        {
            DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
            Program.LanguageManager.AfterLanguageChange -= this.OnChangeLanguage;
            this.ShrItems.PropertyChanged -= ShrItems_PropertyChanged;
            foreach (Control uc in stcCustomLandType)
                if (uc is IUCLandTypeCustom) ( (IUCLandTypeCustom)uc ).OnDeactivate();
        }

        /// <summary>
        /// Asks the user with text 399 and saves the selected item only when the answer is Yes.
        /// </summary>
        private void PromptToSave()
        {
            string message = getText(399) + "...";
            DialogResult res = MessageBox.Show(message, getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes) { this.SaveChanges(); }
        }
        /// <summary>
        /// Saves the selected custom land type. It needs a selected node, returns silently when
        /// that node is not a custom type, and needs both the common editor and the parent's
        /// IPCC-code editor to report Valid. On success it updates the node and shows a message.
        /// Any exception from Save is reported in a message box instead of being rethrown.
        /// </summary>
        private void SaveChanges()
        {
            string message = "";
            if (this.uTreeLandTypes.SelectedNodes.Count <= 0) 
            { 
                MessageBox.Show(string.Format("{1}", Environment.NewLine, getText(926)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return; 
            }

            UltraTreeNode node = this.uTreeLandTypes.SelectedNodes[0];
            ICustomLandType clt = node.Tag as ICustomLandType;
            IVersionControl<ICustomLandType> verCtrlClt = node.Tag as IVersionControl<ICustomLandType>;
            if (clt == null) return;

            // The editors are looked up by the same keys that AfterSelect activated:
            // UC_COMMON_NAME and the IPCC code of the item's land type.
            IValidator vldCommon = this.stcCommonLandType[UC_COMMON_NAME] as IValidator;
            IValidator vldCustomLandType = this.stcCustomLandType[clt.LandTypeCommonData.LandType.IpccCode] as IValidator;
            if (!vldCommon.Valid || !vldCustomLandType.Valid) 
            { 
                MessageBox.Show(string.Format("{1}{0}{2}", Environment.NewLine, getText(592), getText(593)), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return; 
            }

            try
            {
                // Read before Save, because the branch below has to know that the item was new
                // before saving, while the key it builds uses clt.Id as it stands after Save.
                bool isNewLandType = (clt.Id == -1);
                // ChangedData is set only when the snapshot reports edits.
                if (verCtrlClt.IsDirty) ChangedData = true;
                clt.Save();
                if (isNewLandType) 
                {
                    // Keeps the key prefix before the first dot and appends the saved Id. For
                    // example, "5.-1" with Id 12 becomes "5.12".
                    node.Key = string.Format("{0}.{1}", node.Key.Split('.')[0], clt.Id);
                    // New items are added to their land type's ListCustomLandType, which is
                    // fetched through the global Managers.MngLandType by land type Id. Existing
                    // items are already in that list.
                    Managers.MngLandType.GetItem(clt.LandTypeCommonData.LandType.Id).ListCustomLandType.Add(clt);
                }
                node.Text = clt.LandTypeCommonData.CustomName;
                // A fresh snapshot makes later dirty checks compare against the saved state, so
                // leaving the node afterwards does not prompt.
                verCtrlClt.CreateSnapshot();

                message = Program.Translator.getTextByID(407);
                MessageBox.Show(message, Program.Translator.getTextByID(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                // IDxxx exception id + " " + exception msg
                message = Program.Translator.getTextByID(400) + " " + ex.Message;
                MessageBox.Show(message, Program.Translator.getTextByID(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Save button handler; also the form's AcceptButton.
        /// </summary>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            this.SaveChanges();
        }
     
        /// <summary>
        /// Wired to the Undo button. It needs a versioned selection that is actually dirty
        /// (otherwise it shows message 594) and a Yes to confirmation 596. It then resets the
        /// object and rebinds both editors, so the reverted values are shown.
        /// </summary>
        private void btnDiscard_Click(object sender, System.EventArgs e)
        {
            if (this.uTreeLandTypes.SelectedNodes.Count == 0) return;
            UltraTreeNode selectedNode = this.uTreeLandTypes.SelectedNodes[0];
            if (selectedNode == null) return;
            LandType parnetLandType = null;
            IVersionControl<ICustomLandType> verCtrlClt = selectedNode.Tag as IVersionControl<ICustomLandType>;
            if (verCtrlClt == null) return;
            if (!verCtrlClt.IsDirty) 
            {
                MessageBox.Show(getText(594), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information); 
                return; 
            }
            if (!(selectedNode.Tag is ICustomLandType))
            { 
                MessageBox.Show(getText(595), getText(122), MessageBoxButtons.OK); 
                return; 
            }
            if (MessageBox.Show(getText(596), getText(122), MessageBoxButtons.YesNo) == DialogResult.No)  return; 

            // Custom land type nodes are always children of land type nodes in this tree, so the
            // parent's Tag is cast directly.
            parnetLandType = (LandType)selectedNode.Parent.Tag;
            ICustomLandType selectedLandType = (ICustomLandType)selectedNode.Tag;
            verCtrlClt.Reset();

            // Ids restored by Reset are resolved to objects again by UpdateBOData before the
            // common editor is given the data.
            IBusinessData<LandTypeCommonData> ltcData = this.stcCommonLandType[UC_COMMON_NAME] as IBusinessData<LandTypeCommonData>;
            if (ltcData != null)
            {
                this.UpdateBOData(selectedLandType.LandTypeCommonData);
                ltcData.Data = selectedLandType.LandTypeCommonData;
            }
            data2UC(this.stcCustomLandType[parnetLandType.IpccCode], selectedLandType);
        }

        /// <summary>
        /// Blocks the selection change when CancelProcess reports that the user kept unsaved edits.
        /// </summary>
        private void uTreeLandTypes_BeforeSelect(object sender, BeforeSelectEventArgs e)
        {
            e.Cancel = this.CancelProcess();
        }

        /// <summary>
        /// Chooses the view for the new selection. A managed custom type under a land type with
        /// custom types enabled gets both editors and all three buttons. An unmanaged custom type
        /// gets the unmanaged panel with Add only. A custom type under a land type without custom
        /// types gets the editors hidden and the unmanaged panel. A land type node gets the no-item
        /// view.
        /// </summary>
        private void uTreeLandTypes_AfterSelect(object sender, SelectEventArgs e)
        {
            if (e.NewSelections.Count <= 0) return;

            if (e.NewSelections[0].Tag is ICustomLandType)
            {
                this.stcContent.Activate(PNL_CUSTOM_LAND_TYPE);

                ICustomLandType clt = (ICustomLandType)e.NewSelections[0].Tag;
                LandType parentLandType = e.NewSelections[0].Parent.Tag as LandType;
                // Uses the parent node's LandType, so whether editing is allowed depends on the
                // parent land type and not on the custom item.
                if (parentLandType.EnabledCustomTypes)
                {
                    if (clt.LandTypeCommonData.Managed) 
                    {
                        this.stcCommonLandType.Activate(UC_COMMON_NAME);
                        this.stcCustomLandType.Activate(parentLandType.IpccCode);
                        this.activateGroup(PNL_CUSTOM_LAND_TYPE);
                        IBusinessData<LandTypeCommonData> ltcData = this.stcCommonLandType[UC_COMMON_NAME] as IBusinessData<LandTypeCommonData>;
                        if (ltcData != null)
                        {
                            this.UpdateBOData(clt.LandTypeCommonData);
                            IVersionControl<ICustomLandType> verCtrlClt = null;
                            // The snapshot is taken after UpdateBOData, so the reference fields it
                            // fills in are not counted as user edits.
                            if ((verCtrlClt = clt as IVersionControl<ICustomLandType>) != null) verCtrlClt.CreateSnapshot();
                            ltcData.Data = clt.LandTypeCommonData;
                        }
                        // The land-type editor is picked by the parent's IPCC code, the same key
                        // that was activated a few lines above.
                        data2UC(this.stcCustomLandType[parentLandType.IpccCode], clt);
                    }
                    else 
                    { 
                        this.stcContent.Activate(PNL_UNMANAGED) ;
                        this.activateGroup(PNL_UNMANAGED);
                    }
                }
                else
                {
                    this.stcCommonLandType.HideAll();
                    this.stcCustomLandType.HideAll();
                    this.stcContent.Activate(PNL_UNMANAGED);
                    this.activateGroup(PNL_UNMANAGED);
                }
            }
            else if (e.NewSelections[0].Tag is LandType)
            {
                // Both editors are hidden here, so no stale item stays on screen behind the
                // placeholder.
                this.stcCommonLandType.HideAll();
                this.stcCustomLandType.HideAll();
                this.stcContent.Activate(PNL_NO_ITEM);
                this.activateGroup(PNL_NO_ITEM);
                //Add button must be shown
                this.uBtnAdd.Visible = true;
            }
        }
        /// <summary>
        /// Returns true only when the user answers Yes to discarding (text 596).
        /// </summary>
        private bool confirmDiscardChanges() { return MessageBox.Show(getText(596), getText(122), MessageBoxButtons.YesNo) == DialogResult.Yes; }
        /// <summary>
        /// Returns true when the user declines to discard, and the caller then cancels its action.
        /// On Yes, an unsaved new item is removed from the tree and its parent is selected, with
        /// deletingAddUnsavedCLT guarding that selection. An existing item is reverted with Reset.
        /// Either way the method returns false so the caller can continue.
        /// </summary>
        private bool processDirtyNode(IVersionControl<ICustomLandType> verCtrlClt, bool newClt, UltraTreeNode selectedNode)
        {
            if (!confirmDiscardChanges()) return true;
            
            if (newClt)
            {
                this.deletingAddUnsavedCLT = true;
                UltraTreeNode parentNode = selectedNode.Parent;
                selectedNode.Parent.Nodes.Remove(selectedNode);
                parentNode.Selected = true;
                this.deletingAddUnsavedCLT = false;
            }
            else verCtrlClt.Reset();
            return false;
        }
        /// <summary>
        /// True only for a saved item (Id other than -1) with no pending edits.
        /// </summary>
        private bool canAddNode(ICustomLandType clt, IVersionControl<ICustomLandType> verCtrlClt) { return ((clt.Id != -1) && !verCtrlClt.IsDirty); }

        /// <summary>
        /// Add a custom land type under the selected land type, or beside the selected custom land type.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uBtnAdd_Click(object sender, EventArgs e)
        {
            // With a custom type selected, it needs version control and a saved item, resolves any
            // pending edits, then adds a sibling under the parent. With a land type selected,
            // custom types must be enabled (otherwise message 597) and the new node goes under it.
            // Selecting the new node raises the usual select events. Because the new item has Id
            // -1, leaving it later prompts.
            UltraTreeNode selectedNode = this.uTreeLandTypes.SelectedNodes[0];
            UltraTreeNode newActiveNode = null;
            if (selectedNode == null) { return; }
            if (selectedNode.Tag is ICustomLandType)
            {
                ICustomLandType clt = (ICustomLandType)selectedNode.Tag;
                IVersionControl<ICustomLandType> verCtrlClt = selectedNode.Tag as IVersionControl<ICustomLandType>;
                if (verCtrlClt == null) return;
                if (clt.Id == -1) return;
                if (verCtrlClt.IsDirty) if (processDirtyNode(verCtrlClt, false, selectedNode)) return;
                if (!clt.LandTypeCommonData.Managed)
                {
                    newActiveNode = this.AddCustomLandType(selectedNode.Parent);
                    if (newActiveNode != null) {
                        newActiveNode.Selected = true;
                        this.uTreeLandTypes.ActiveNode = newActiveNode;
                    }
                    return;
                }
                else if (!(selectedNode.Parent.Tag is LandType)) return;
                else
                {
                    newActiveNode = this.AddCustomLandType(selectedNode.Parent);
                    if (newActiveNode != null) { 
                        newActiveNode.Selected = true;
                        this.uTreeLandTypes.ActiveNode = newActiveNode;
                    }
                }
                return;
            }                
            if (selectedNode.Tag is LandType)
            {
                if (!((LandType)selectedNode.Tag).EnabledCustomTypes) { MessageBox.Show(getText(597), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
                
                newActiveNode = this.AddCustomLandType(selectedNode);
                if (newActiveNode != null) { 
                    newActiveNode.Selected = true;
                    this.uTreeLandTypes.ActiveNode = newActiveNode;
                }
            }
        }

        /// <summary>
        /// Copy the selected custom land type
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uBtnCopy_Click(object sender, EventArgs e)
        {
            // Copies only a saved, managed custom type. Pending edits are resolved first, and
            // declining the discard aborts. The copy is added under the same parent and selected.
            UltraTreeNode selectedNode = this.uTreeLandTypes.SelectedNodes[0];
            UltraTreeNode newActiveNode = null;
            if (selectedNode == null) { return; }
            if (!(selectedNode.Tag is ICustomLandType))
            { 
                MessageBox.Show(getText(595), getText(122), MessageBoxButtons.OK); 
                return; 
            }
            ICustomLandType clt = (ICustomLandType)selectedNode.Tag;
            IVersionControl<ICustomLandType> verCtrlClt = selectedNode.Tag as IVersionControl<ICustomLandType>;
            if ( clt.Id == -1 ) return; 
            if ( verCtrlClt.IsDirty ) if (processDirtyNode(verCtrlClt, false, selectedNode)) return;
            if (!clt.LandTypeCommonData.Managed) return;

            if (selectedNode.Parent.Tag is LandType)
            {
                newActiveNode = CopyCustomLandType(selectedNode.Parent, clt);
                if (newActiveNode != null)
                {
                    newActiveNode.Selected = true;
                    this.uTreeLandTypes.ActiveNode = newActiveNode;
                }
            }                
        }

        /// <summary>
        /// Delete the custom land type if the selected node is a clt node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void uBtnDel_Click(object sender, EventArgs e)
        { 
            // Deletes a managed custom type after a Yes to warning 1580. The item is deleted with
            // the current country code and removed from its land type's list before the tree
            // changes. The parent is selected while deletingAddUnsavedCLT is set, so CancelProcess
            // does not prompt for the node being removed. Then the node itself is removed.
            UltraTreeNode selectedNode = this.uTreeLandTypes.SelectedNodes[0];
            if (selectedNode == null) { return; }
            if (!(selectedNode.Tag is ICustomLandType))
            { 
                MessageBox.Show(getText(595), getText(122), MessageBoxButtons.OK); 
                return; 
            }
            ICustomLandType clt = (ICustomLandType)selectedNode.Tag;
            if (!clt.LandTypeCommonData.Managed) return;

            DialogResult res = MessageBox.Show(getText(1580), getText(122), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if ( res != DialogResult.Yes) return;
            clt.Delete(ShrItems.Country.Code);
            clt.LandTypeCommonData.LandType.ListCustomLandType.Remove(clt);
            deletingAddUnsavedCLT = true;
            selectedNode.Parent.Selected = true;
            this.uTreeLandTypes.ActiveNode = selectedNode.Parent;
            selectedNode.Remove();
            deletingAddUnsavedCLT = false;
            ChangedData = true;
        }

        /// <summary>
        /// Returns null unless the parent node holds a LandType. The new node key is
        /// "PrimaryIndex.-1", for example "3.-1" for PrimaryIndex 3, and SaveChanges rewrites the
        /// part after the dot once the item has an Id. The caller selects the node.
        /// </summary>
        private UltraTreeNode AddCustomLandType(UltraTreeNode parentNode)
        {
            if ((parentNode == null) || (parentNode.Tag == null)) return null;
            if (!(parentNode.Tag is LandType)) return null;
            LandType parentLandType = (LandType)parentNode.Tag;
            ICustomLandType newclt = this.factoryCustomLandType(parentLandType);
            UltraTreeNode newCLTTreeNode = new UltraTreeNode(string.Format("{0}.-1", parentLandType.PrimaryIndex), newclt.LandTypeCommonData.CustomName) { Tag = newclt };
            parentNode.Nodes.Add(newCLTTreeNode);
            return newCLTTreeNode;
        }
        /// <summary>
        /// Copies copyFrom with CreateCopy and sets the copy's Id to -1, so SaveChanges treats it
        /// as new. The name gets a prefix, so "Pine" becomes "Copy of Pine". Returns null when the
        /// parent node is not a LandType or has no child nodes.
        /// </summary>
        private UltraTreeNode CopyCustomLandType(UltraTreeNode parentNode, ICustomLandType copyFrom)
        {
            if ((parentNode == null) || (parentNode.Tag == null)) return null;
            if (!(parentNode.Tag is LandType)) return null;
            LandType parentLandType = (LandType)parentNode.Tag;
            ICustomLandType newclt = copyFrom.CreateCopy();
            newclt.Id = -1;
            newclt.LandTypeCommonData.CustomName = string.Format("Copy of {0}", newclt.LandTypeCommonData.CustomName);
            UltraTreeNode newCLTTreeNode = new UltraTreeNode(string.Format("{0}.-1", parentLandType.PrimaryIndex), newclt.LandTypeCommonData.CustomName) { Tag = newclt };
            if (parentNode.Nodes.Count == 0) return null;
            parentNode.Nodes.Add(newCLTTreeNode);
            return newCLTTreeNode;
        }

        /// <summary>
        /// The parent's IPCC code picks the concrete custom type, from forest through other land.
        /// Each is created with Id -1, the current country and a default name, which makes it count
        /// as unsaved. Any other code returns null.
        /// </summary>
        private ICustomLandType factoryCustomLandType(LandType parentLandType)
        { 
            switch(parentLandType.IpccCode)
            {
                case "3.B.1":
                    //CustomForest
                    return new CustomLandTypeForest(-1,
                                                    new LandTypeCommonData(ShrItems.Country, parentLandType, "new forest custom type", true, -1, -1),
                                                    -1, false, -1, -1, -1, -1, -1);
                case "3.B.2":
                    //CustomCropland
                    return new CustomLandTypeCropland(-1,
                                                      new LandTypeCommonData(ShrItems.Country, parentLandType, "new cropland custom type", true, -1, -1));
                case "3.B.3":
                    //CustomGrassland
                    return new CustomLandTypeGrassland(-1,
                                                       new LandTypeCommonData(ShrItems.Country, parentLandType, "new grassland custom type", true, -1, -1));
                case "3.B.4":
                    //CustomWetland
                    return new CustomLandTypeWetland(-1,
                                                     new LandTypeCommonData(ShrItems.Country, parentLandType, "new wetland custom type", true, -1, -1));
                case "3.B.5":
                    //CustomSettlements
                    return new CustomLandTypeSettlement(-1,
                                                        new LandTypeCommonData(ShrItems.Country, parentLandType, "new settlements custom type", true, -1, -1));
                case "3.B.6":
                    //CustomOtherland
                    return new CustomLandTypeOtherLand(-1,
                                                       new LandTypeCommonData(ShrItems.Country, parentLandType, "new other land custom type", true, -1, -1));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Fills a land-type editor only when the control type and the land type match. Otherwise
        /// nothing happens. Forest, cropland, grassland and wetland first resolve their reference
        /// fields; settlements and other land do not. A snapshot is then taken before the data is
        /// assigned, so the resolved references are not seen as edits.
        /// </summary>
        private void data2UC(UserControl uc, ICustomLandType clt)
        {
            IVersionControl<ICustomLandType> verCtrlClt = clt as IVersionControl<ICustomLandType>;
            if (uc is ucLandTypeForest && clt is CustomLandTypeForest)
            {
                CustomLandTypeForest cltForest = (CustomLandTypeForest)clt;
                this.UpdateBOData(cltForest);
                if (verCtrlClt != null) verCtrlClt.CreateSnapshot();
                ( (IBusinessData<CustomLandTypeForest>)uc ).Data = cltForest;
            }
            else if (uc is ucLandTypeCropland && clt is CustomLandTypeCropland )
            { 
                CustomLandTypeCropland cltCropland = (CustomLandTypeCropland)clt;
                UpdateBOData(cltCropland);
                if (verCtrlClt != null) verCtrlClt.CreateSnapshot();
                ( (IBusinessData<CustomLandTypeCropland>)uc ).Data = cltCropland;
            }
            else if (uc is ucLandTypeGrassland && clt is CustomLandTypeGrassland)
            { 
                CustomLandTypeGrassland cltGrassland = (CustomLandTypeGrassland)clt;
                UpdateBOData(cltGrassland);
                if (verCtrlClt != null) verCtrlClt.CreateSnapshot();
                ( (IBusinessData<CustomLandTypeGrassland>)uc ).Data = cltGrassland;
            }
            else if (uc is ucLandTypeWetland && clt is CustomLandTypeWetland)
            { 
                CustomLandTypeWetland cltWetland = (CustomLandTypeWetland)clt;
                UpdateBOData(cltWetland);
                if (verCtrlClt != null) verCtrlClt.CreateSnapshot();
                ( (IBusinessData<CustomLandTypeWetland>)uc ).Data = cltWetland;
                // Narrows the common editor's soil types to the wetland's type.
                // ucWetland_PropertyChanged repeats this when the wetland type changes.
                this.ucLandTypeCommon.FilterSoilByWetlandType(cltWetland.CustomWetlandType);
            }
            else if (uc is ucLandTypeSettlements && clt is CustomLandTypeSettlement)
            { 
                CustomLandTypeSettlement cltSettlements = (CustomLandTypeSettlement)clt;
                if (verCtrlClt != null) verCtrlClt.CreateSnapshot();
                ( (IBusinessData<CustomLandTypeSettlement>)uc ).Data = cltSettlements;
            }
            else if (uc is ucLandTypeOtherland && clt is CustomLandTypeOtherLand)
            { 
                CustomLandTypeOtherLand cltOtherland = (CustomLandTypeOtherLand)clt;
                if (verCtrlClt != null) verCtrlClt.CreateSnapshot();
                ((IBusinessData<CustomLandTypeOtherLand>)uc).Data = cltOtherland;
            }
        }
        #region bindCodeList
        /// <summary>
        /// Clears and refills both binding lists, so calling it again does not duplicate entries.
        /// It creates the soil and climate managers if they are still null.
        /// </summary>
        private void bindCodeLists(ucLandTypeCommon uc)
        { 
            if (MngSoilType == null) MngSoilType = new CodeListManager<SoilType, int>(clInit.SoilTypeInitializer);
            uc.BindingListSoilType.Clear();
            MngSoilType.LoopAndExecute(uc.BindingListSoilType.Add);
            if (this.MngClimateRegion == null) this.MngClimateRegion = new CodeListManager<ClimateRegion, int>(this.clInit.ClimateRegionInitializer);
            uc.BindingListClimateRegion.Clear();
            this.MngClimateRegion.LoopAndExecute(uc.BindingListClimateRegion.Add);
        }
        /// <summary>
        /// Creates any missing manager and hands each one to the forest editor. Secondary indexes
        /// are created only when Exist reports them absent, so repeated binding does not recreate
        /// them. The net-biomass manager is assigned to the editor's growth-biomass property.
        /// </summary>
        private void bindCodeLists(ucLandTypeForest uc)
        {
            if (MngEcosystemType == null) MngEcosystemType = new CodeListManager<EcosystemType, int>(clInit.EcosystemTypeInitializer);
            if (!MngEcosystemType.Exist("RegionId")) MngEcosystemType.CreateSecondaryIndex("RegionId", true, new string[] { "RegionId" });
            uc.MngEcosystemType = MngEcosystemType;

            if (MngForestType == null) MngForestType = new CodeListManager<ForestSpiece, int>(clInit.ForestTypeInitializer);
            uc.MngForestType = MngForestType;

            if (MngContinentType == null) MngContinentType = new CodeListManager<ContinentType, int>(clInit.ContinentTypeInitializer);
            uc.MngContinentType = MngContinentType;

            if (MngAgeClass == null) MngAgeClass = new CodeListManager<AgeClass, int>(clInit.AgeClassInitializer);
            uc.MngAgeClass = MngAgeClass;

            if (MngGSL == null) MngGSL = new CodeListManager<GrowingStockLevel, int>(clInit.GrowingStockLevelInitializer);
            if (!MngGSL.Exist("DomainId")) MngGSL.CreateSecondaryIndex("DomainId", true, new string[] { "DomainId" });
            uc.MngGSL = MngGSL;

            if (MngCarbonFraction == null) MngCarbonFraction = new CodeListManager<CarbonFraction, int>(clInit.CarbonFractionInitializer);
            uc.MngCarbonFraction = MngCarbonFraction;

            if (MngRatio == null) MngRatio = new CodeListManager<BGB2AGBRatio, int>(clInit.BGB2AGBRatioInitializer);
            uc.MngRatio = MngRatio;

            if (MngBCEF == null) MngBCEF = new CodeListManager<BCEF, int>(clInit.BCEFInitializer);
            uc.MngBCEF = MngBCEF;

            if (MngPlantationSpieceType == null) MngPlantationSpieceType = new CodeListManager<ForestSpieceExtended, int>(clInit.PlantationSpieceInitializer);
            uc.MngPlantationSpieceType = MngPlantationSpieceType;

            if (MngReferenceCarbonStock == null) MngReferenceCarbonStock = new CodeListManager<ReferenceCarbonStock, int>(clInit.ReferenceCarbonStockInitializer);
            uc.MngReferenceCarbonStock = MngReferenceCarbonStock;

            if (MngAboveGroundBiomass == null) MngAboveGroundBiomass = new CodeListManager<AboveGroundBiomass, int>(clInit.AboveGroundBiomassInitializer);
            uc.MngAboveGroundBiomass = MngAboveGroundBiomass;
            
            if (this.MngAboveGroundNetBiomass == null) this.MngAboveGroundNetBiomass = new CodeListManager<AboveGroundBiomass, int>(this.clInit.AboveGroundNetBiomassInitializer);
            uc.MngAboveGroundGrowthBiomass = this.MngAboveGroundNetBiomass;

            if (MngDOSEmissionFactor == null) MngDOSEmissionFactor = new CodeListManager<DOSEmissionFactor, int>(clInit.DOSEmissionFactorInitializer);
            uc.MngDOSEmissionFactor = MngDOSEmissionFactor;

            if (MngLitter == null) MngLitter = new CodeListManager<Litter, int>(clInit.LitterInitializer);
            uc.MngLitter = MngLitter;
        }
        /// <summary>
        /// Binds the cropland editor. The annual EF manager gets its "IpccCode" index here when it
        /// does not exist yet. That manager and the reference carbon stock and carbon fraction
        /// managers are the same instances used by the other editors.
        /// </summary>
        private void bindCodeLists(ucLandTypeCropland uc)
        {
            if (MngCroplandType == null) MngCroplandType = new CodeListManager<CroplandType, int>(clInit.CroplandTypeInitializer);
            uc.MngCroplandType = MngCroplandType;

            if (MngFactorType == null) MngFactorType = new CodeListManager<FactorType, int>(clInit.FactorTypeInitializer);
            uc.MngFactorType = MngFactorType;

            if (MngAGBiomass4Cropland == null) MngAGBiomass4Cropland = new CodeListManager<AGBiomass4Cropland, int>(clInit.AGBiomass4CroplandInitializer);
            uc.MngAGBiomass4Cropland = MngAGBiomass4Cropland;

            if (this.MngAGBiomassAnnualCrops == null) this.MngAGBiomassAnnualCrops = new CodeListManager<DefaultValueWithErrorRange, int>(this.clInit.AGBiomassAnnualCrops);
            uc.MngAGBiomassAnnualCrops = this.MngAGBiomassAnnualCrops;

            if (MngRelativeStockChangeFactor4Cropland == null) MngRelativeStockChangeFactor4Cropland = new CodeListManager<RelativeStockChangeFactor4Cropland, int>(clInit.RelativeStockChangeFactor4CroplandInitializer);
            uc.MngRelativeStockChangeFactor = MngRelativeStockChangeFactor4Cropland;

            if (MngReferenceCarbonStock == null) MngReferenceCarbonStock = new CodeListManager<ReferenceCarbonStock, int>(clInit.ReferenceCarbonStockInitializer);
            uc.MngReferenceCarbonStock = MngReferenceCarbonStock;

            if (MngAnnualEFValue == null) MngAnnualEFValue = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.AnnualEFInitializer);
            if (!MngAnnualEFValue.Exist("IpccCode")) MngAnnualEFValue.CreateSecondaryIndex("IpccCode", true, new string[] { "IpccCode" });
            uc.MngAnnualEFValue = MngAnnualEFValue;

            if (MngHarvestCysle == null) MngHarvestCysle = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.HarvestCycleInitializer);
            uc.MngHarvestCycle = MngHarvestCysle;

            if (MngBiomassCLoss == null) MngBiomassCLoss = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.BiomassCarbonLossInitializer);
            uc.MngBiomassCLoss = MngBiomassCLoss;

            if (MngBiomassAccRate == null) MngBiomassAccRate = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.BiomassAccumulationRateInitializer);
            uc.MngBiomassAccRate = MngBiomassAccRate;

            if (MngBiomassCStockCropland == null) MngBiomassCStockCropland = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.BiomassCarbonStockInitializer);
            uc.MngBiomassCStock = MngBiomassCStockCropland;

            if (MngCarbonFraction == null) MngCarbonFraction = new CodeListManager<CarbonFraction, int>(clInit.CarbonFractionInitializer);
            uc.MngCarbonFraction = MngCarbonFraction;
        }
        /// <summary>
        /// Binds the grassland editor. Its relative-stock-change and biomass-stock managers are
        /// grassland-specific, while the reference stock, annual EF and carbon fraction managers
        /// are shared.
        /// </summary>
        private void bindCodeLists(ucLandTypeGrassland uc)
        {
            if (MngExpansionFactor == null) MngExpansionFactor = new CodeListManager<ExpansionFactor4Grassland, int>(clInit.ExpansionFactor4GrasslandTypeInitializer);
            uc.MngExpansionFactor = MngExpansionFactor;

            if (MngRelativeStockChangeFactor4Grassland == null) MngRelativeStockChangeFactor4Grassland = new CodeListManager<RelativeStockChangeFactor4Grassland, int>(clInit.RelativeStockChangeFactor4GrasslandInitializer);
            uc.MngRelativeStockChangeFactor = MngRelativeStockChangeFactor4Grassland;

            if (MngVegetationType == null) MngVegetationType = new CodeListManager<VegetationType, int>(clInit.VegetationTypeInitializer);
            uc.MngVegetationType = MngVegetationType;

            if (MngReferenceCarbonStock == null) MngReferenceCarbonStock = new CodeListManager<ReferenceCarbonStock, int>(clInit.ReferenceCarbonStockInitializer);
            uc.MngReferenceCarbonStock = MngReferenceCarbonStock;

            if (MngAnnualEFValue == null) MngAnnualEFValue = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.AnnualEFInitializer);
            if (!MngAnnualEFValue.Exist("IpccCode")) MngAnnualEFValue.CreateSecondaryIndex("IpccCode", true, new string[] { "IpccCode" });
            uc.MngAnnualEFValue = MngAnnualEFValue;

            if (MngBiomassStockGrassland == null) MngBiomassStockGrassland = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.GrasslandBiomassStockInitializer);
            uc.MngBiomassStock = MngBiomassStockGrassland;

            if (MngCarbonFraction == null) MngCarbonFraction = new CodeListManager<CarbonFraction, int>(clInit.CarbonFractionInitializer);
            uc.MngCarbonFraction = MngCarbonFraction;
        }
        /// <summary>
        /// Binds the wetland editor with its nutrient type, CO2 and N2O default EF, peat and
        /// dry-matter carbon fraction, and above-ground biomass managers.
        /// </summary>
        private void bindCodeLists(ucLandTypeWetland uc)
        {
            if (MngNutrientType == null) MngNutrientType = new CodeListManager<NutrientType, int>(clInit.NutrientTypeInitializer);
            uc.MngNutrientType = MngNutrientType;
            if (MngCO2DefaultEFValue == null) MngCO2DefaultEFValue = new CodeListManager<DefaultEFValue, int>(clInit.DefaultCO2EF4WetlandTypeInitializer);
            uc.MngCO2DefaultEFValue = MngCO2DefaultEFValue;
            if (MngN2ODefaultEFValue == null) MngN2ODefaultEFValue = new CodeListManager<DefaultEFValue, int>(clInit.DefaultN2OEF4WetlandTypeInitializer);
            uc.MngN2ODefaultEFValue = MngN2ODefaultEFValue;
            if (MngAirDryPeatDefaultCFValue == null) MngAirDryPeatDefaultCFValue = new CodeListManager<DefaultCFAirDryPeat, int>(clInit.DefaultAirDryPeatCF4WetlandTypeInitializer);
            uc.MngAirDryPeatDefaultCFValue = MngAirDryPeatDefaultCFValue;
            if (MngDryMatterDefaultCFValue == null) MngDryMatterDefaultCFValue = new CodeListManager<DefaultCFDryMatter, int>(clInit.DefaultDryMatterCF4WetlandInitializer);
            uc.MngDryMatterDefaultCFValue = MngDryMatterDefaultCFValue;
            if (MngAGBiomass == null) MngAGBiomass = new CodeListManager<AGBiomass, int>(clInit.AGBiomass4WetlandInitializer);
            uc.MngAGBiomass = MngAGBiomass;
        }
        /// <summary>
        /// Settlements reuse the cropland biomass carbon stock manager and the AGBiomass manager
        /// built from the wetland initializer, so all these editors share those instances.
        /// </summary>
        private void bindCodeLists(ucLandTypeSettlements uc)
        {
            if (MngReferenceCarbonStock == null) MngReferenceCarbonStock = new CodeListManager<ReferenceCarbonStock, int>(clInit.ReferenceCarbonStockInitializer);
            uc.MngReferenceCarbonStock = MngReferenceCarbonStock;

            if (MngAnnualEFValue == null) MngAnnualEFValue = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.AnnualEFInitializer);
            if (!MngAnnualEFValue.Exist("IpccCode")) MngAnnualEFValue.CreateSecondaryIndex("IpccCode", true, new string[] { "IpccCode" });
            uc.MngAnnualEFValue = MngAnnualEFValue;

            if (MngBiomassCStockCropland == null) MngBiomassCStockCropland = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.BiomassCarbonStockInitializer);
            uc.MngBiomassCStock = MngBiomassCStockCropland;

            if (MngAGBiomass == null) MngAGBiomass = new CodeListManager<AGBiomass, int>(clInit.AGBiomass4WetlandInitializer);
            uc.MngAGBiomass = MngAGBiomass;
        }
        /// <summary>
        /// Binds other land with the same four managers as settlements.
        /// </summary>
        private void bindCodeLists(ucLandTypeOtherland uc)
        {
            if (MngReferenceCarbonStock == null) MngReferenceCarbonStock = new CodeListManager<ReferenceCarbonStock, int>(clInit.ReferenceCarbonStockInitializer);
            uc.MngReferenceCarbonStock = MngReferenceCarbonStock;

            if (MngAnnualEFValue == null) MngAnnualEFValue = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.AnnualEFInitializer);
            if (!MngAnnualEFValue.Exist("IpccCode")) MngAnnualEFValue.CreateSecondaryIndex("IpccCode", true, new string[] { "IpccCode" });
            uc.MngAnnualEFValue = MngAnnualEFValue;

            if (MngBiomassCStockCropland == null) MngBiomassCStockCropland = new CodeListManager<DefaultValueWithErrorRange, int>(clInit.BiomassCarbonStockInitializer);
            uc.MngBiomassCStock = MngBiomassCStockCropland;

            if (MngAGBiomass == null) MngAGBiomass = new CodeListManager<AGBiomass, int>(clInit.AGBiomass4WetlandInitializer);
            uc.MngAGBiomass = MngAGBiomass;
        }
        #endregion
        /// <summary>
        /// Builds the editor for an IPCC code. Code lists are bound before OnActivate, and the
        /// wetland editor is also subscribed so soil filtering follows its type. Unknown codes give
        /// null.
        /// </summary>
        private UserControl factoryUCCustomLandType(string customLandType)
        {
            switch (customLandType)
            { 
                case "3.B.1":
                    ucLandTypeForest ucForest = new ucLandTypeForest();
                    this.bindCodeLists(ucForest);
                    ucForest.OnActivate();
                    return ucForest;
                case "3.B.2":
                    ucLandTypeCropland ucCropland = new ucLandTypeCropland();
                    this.bindCodeLists(ucCropland);
                    ucCropland.OnActivate();
                    return ucCropland;
                case "3.B.3":
                    ucLandTypeGrassland ucGrassland = new ucLandTypeGrassland();
                    this.bindCodeLists(ucGrassland);
                    ucGrassland.OnActivate();
                    return ucGrassland;
                case "3.B.4":
                    ucLandTypeWetland ucWetLand = new ucLandTypeWetland();
                    this.bindCodeLists(ucWetLand);
                    ucWetLand.OnActivate();
                    ucWetLand.PropertyChanged += new PropertyChangedEventHandler(this.ucWetland_PropertyChanged);
                    return ucWetLand;
                case "3.B.5":
                    ucLandTypeSettlements ucSettlement = new ucLandTypeSettlements();
                    this.bindCodeLists(ucSettlement);
                    ucSettlement.OnActivate();
                    return ucSettlement;
                case "3.B.6":
                    ucLandTypeOtherland ucOtherland = new ucLandTypeOtherland();
                    this.bindCodeLists(ucOtherland);
                    ucOtherland.OnActivate();
                    return ucOtherland;
                default: return null;
            }
        }
        /// <summary>
        /// Ignores senders that are not wetland editors or that have no data. Otherwise it keeps
        /// the common editor's soil list in step with the wetland type.
        /// </summary>
        private void ucWetland_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ucLandTypeWetland ucWetland = sender as ucLandTypeWetland;
            if (ucWetland == null) return;
            if (ucWetland.Data == null) return;
            this.ucLandTypeCommon.FilterSoilByWetlandType(ucWetland.Data.CustomWetlandType);
        }
        /// <summary>
        /// The name is ignored, and every call builds a fresh common editor. The new editor also
        /// replaces ucLandTypeCommon, so the wetland filtering targets it.
        /// </summary>
        private UserControl factoryUCCommon(string ucName)
        {
            ucLandTypeCommon result = new ucLandTypeCommon();
            this.bindCodeLists(result);
            this.ucLandTypeCommon = result;
            return result;
        }

        /// <summary>
        /// Resolves SoilTypeId and ClimateRegionId to objects through the code-list managers. Each
        /// property is written only when the looked-up object differs from the current reference.
        /// </summary>
        private void UpdateBOData(LandTypeCommonData ltcData)
        {
            if (MngSoilType == null) MngSoilType = new CodeListManager<SoilType, int>(clInit.SoilTypeInitializer);
            SoilType st = MngSoilType.GetItem(ltcData.SoilTypeId);
            if (ltcData.SoilType != st) ltcData.SoilType = st;

            if (MngClimateRegion == null) MngClimateRegion = new CodeListManager<ClimateRegion, int>(clInit.ClimateRegionInitializer);
            ClimateRegion cr = MngClimateRegion.GetItem(ltcData.ClimateRegionId);
            if (ltcData.ClimateRegion != cr) ltcData.ClimateRegion = cr;
        }
        /// <summary>
        /// ForestType is looked up by primary key in the plantation species manager. PlantationType
        /// is looked up in the same manager through the "PlantationTypeIdx" secondary index on
        /// PlantationSpieceTypeId, which is created just before it is needed.
        /// </summary>
        private void UpdateBOData(CustomLandTypeForest cltForest)
        {
            if (MngEcosystemType == null) MngEcosystemType = new CodeListManager<EcosystemType, int>(clInit.EcosystemTypeInitializer);
            if (!MngEcosystemType.Exist("RegionId")) MngEcosystemType.CreateSecondaryIndex("RegionId", true, new string[] { "RegionId" });
            cltForest.EcosystemType = MngEcosystemType.GetItem(cltForest.EcosystemTypeId);

            if (MngPlantationSpieceType == null) MngPlantationSpieceType = new CodeListManager<ForestSpieceExtended, int>(clInit.PlantationSpieceInitializer);
            if (!MngPlantationSpieceType.Exist("PlantationTypeIdx")) MngPlantationSpieceType.CreateSecondaryIndex("PlantationTypeIdx", true, new string[] { "PlantationSpieceTypeId" });
            cltForest.ForestType = MngPlantationSpieceType.GetItem(cltForest.ForestTypeId);
            cltForest.PlantationType = MngPlantationSpieceType.GetItem("PlantationTypeIdx", new object[] { cltForest.PlantationTypeId });

            if (MngContinentType == null) MngContinentType = new CodeListManager<ContinentType, int>(clInit.ContinentTypeInitializer);
            cltForest.ContinentType = MngContinentType.GetItem(cltForest.ContinentTypeId);
            
            if (MngAgeClass == null) MngAgeClass = new CodeListManager<AgeClass, int>(clInit.AgeClassInitializer);
            cltForest.AgeClass = MngAgeClass.GetItem(cltForest.AgeClassId);
            
            if (MngGSL == null) MngGSL = new CodeListManager<GrowingStockLevel, int>(clInit.GrowingStockLevelInitializer);
            if (!MngGSL.Exist("DomainId")) MngGSL.CreateSecondaryIndex("DomainId", true, new string[] { "DomainId" });
            cltForest.GrowingStockLevel = MngGSL.GetItem(cltForest.GrowingStockLevelId);
        }
        /// <summary>
        /// Resolves the cropland type and factor type from their Ids.
        /// </summary>
        private void UpdateBOData(CustomLandTypeCropland cltCropland)
        {
            if (MngCroplandType == null) MngCroplandType = new CodeListManager<CroplandType, int>(clInit.CroplandTypeInitializer);
            cltCropland.CroplandType = MngCroplandType.GetItem(cltCropland.CroplandTypeId);

            if (MngFactorType == null) MngFactorType = new CodeListManager<FactorType, int>(clInit.FactorTypeInitializer);
            cltCropland.FactorType = MngFactorType.GetItem(cltCropland.FactorTypeId);
        }
        /// <summary>
        /// Resolves the vegetation type and factor type. The factor type manager is the same one
        /// used for cropland.
        /// </summary>
        private void UpdateBOData(CustomLandTypeGrassland cltGrassland)
        {
            if (MngVegetationType == null) MngVegetationType = new CodeListManager<VegetationType, int>(clInit.VegetationTypeInitializer);
            cltGrassland.VegetationType = MngVegetationType.GetItem(cltGrassland.VegetationTypeId);

            if (MngFactorType == null) MngFactorType = new CodeListManager<FactorType, int>(clInit.FactorTypeInitializer);
            cltGrassland.FactorType = MngFactorType.GetItem(cltGrassland.FactorTypeId);
        }
        /// <summary>
        /// Wetland has no references to resolve here. The overload lets data2UC follow the same
        /// pattern for every land type.
        /// </summary>
        private void UpdateBOData(CustomLandTypeWetland cltWetland) { }

        /// <summary>
        /// Builds the placeholder panel in code each time stcContent asks for it, using translated
        /// text 602.
        /// </summary>
        private Control createPanelNoItem()
        {
            Panel pnl = new Panel();
            pnl.SuspendLayout();
            UltraLabel uLblNoItem = new UltraLabel();
            uLblNoItem.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
            uLblNoItem.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            uLblNoItem.Location = new System.Drawing.Point(36, 41);
            uLblNoItem.Name = "uLblNoItem";
            uLblNoItem.Size = new System.Drawing.Size(181, 23);
            uLblNoItem.Text = getText(602);
            uLblNoItem.Visible = true;
            uLblNoItem.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            uLblNoItem.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            // 
            // pnlNoItem
            // 
            pnl.Controls.Add(uLblNoItem);
            pnl.Location = new System.Drawing.Point(380, 17);
            pnl.Name = "pnlNoItem";
            pnl.Size = new System.Drawing.Size(242, 100);
            pnl.ResumeLayout(false);
            return pnl;
        }

        /// <summary>
        /// Same layout as the no-item panel, but with text 601 and a wider label.
        /// </summary>
        private Control createPanelUnmanaged()
        {
            Panel pnl = new Panel();
            pnl.SuspendLayout();
            UltraLabel uLblUnmanaged = new UltraLabel();
            uLblUnmanaged.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			            | System.Windows.Forms.AnchorStyles.Left) 
			            | System.Windows.Forms.AnchorStyles.Right)));
            uLblUnmanaged.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            uLblUnmanaged.Location = new System.Drawing.Point(42, 32);
            uLblUnmanaged.Name = "uLblUnmodified";
            uLblUnmanaged.Size = new System.Drawing.Size(467, 33);
            uLblUnmanaged.Text = getText(601);
            uLblUnmanaged.Visible = true;
            uLblUnmanaged.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
            uLblUnmanaged.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
            // 
            // pnlUnmanaged
            // 
            pnl.Controls.Add(uLblUnmanaged);
            pnl.Location = new System.Drawing.Point(76, 20);
            pnl.Name = "pnlUnmanaged";
            pnl.Size = new System.Drawing.Size(549, 100);
            pnl.ResumeLayout(false);
            return pnl;
        }

        /// <summary>
        /// Hides every content view and shows the no-item one again, whatever was activated before
        /// Load.
        /// </summary>
        private void FormLandType_Load(object sender, EventArgs e)
        {
            this.stcContent.HideAll();
            this.stcContent.Activate(PNL_NO_ITEM);
        }

        /// <summary>
        /// Clears previousRegion before closing. Close raises FormClosing, so unsaved edits can
        /// still stop the close.
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.previousRegion = null;
            this.Close();
        }
        #region "Translation methods"
        /// <summary>
        /// Looks up translated text by numeric id.
        /// </summary>
        private string getText(int id)
        {
            return Program.Translator.getTextByID(id);
        }
        /// <summary>
        /// Looks up translated text by the control's full path, as getFullPath builds it.
        /// </summary>
        private string getText(Control ctrl)
        {
            return Program.Translator.getTextByCtrlName(ctrl.getFullPath());
        }

        /// <summary>
        /// Looks up the dock pane by the key "landTypeTreePane" assigned in InitializeComponent, so
        /// that key and this lookup must stay the same.
        /// </summary>
        private void translateTexts()
        {
            this.Text = this.getText(this);
            this.udmAFOLU.ControlPanes["landTypeTreePane"].Text = this.getText(598);//"Land Types";
            this.btnSave.Text = getText(571);//"Save";
            this.btnUndo.Text = this.getText(832);//"Discard changes";
            this.btnClose.Text = this.getText(833);//"Close";
            this.uBtnAdd.Text = this.getText(599);//"Add";
            this.uBtnCopy.Text = this.getText(600);//"Copy";
        }

        /// <summary>
        /// Re-applies all translated texts when the language changes. It is subscribed in the
        /// constructor and unsubscribed in FormClosed.
        /// </summary>
        public void OnChangeLanguage(Spirit.TranslationManager.Language toLng)
        {
            this.translateTexts();
        }

        #endregion
    }
}
