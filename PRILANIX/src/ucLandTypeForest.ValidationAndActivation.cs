/*
 * Handles the forest land-type control's pop-up value selection, validation and activation. When a
 * row is picked in the data-list grid, one column is copied into the numeric editor held in
 * activeUne, and focus returns to that editor. validateAllControls runs the validator over the
 * combos and editors. It checks the plantation-only fields just when rbtnPlantation is checked,
 * and the ValidationError handler clears valid on any failure. OnActivate rebuilds the binding
 * lists from their managers and resets activeUne, OnDeactivate unhooks the property-change
 * handler, and hiding the control drops Data.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;
using ValidationErrorEventArgs = Infragistics.Win.Misc.ValidationErrorEventArgs;

namespace PRILANIX
{
    public partial class ucLandTypeForest : UserControl,IUCLandTypeCustom, IBusinessData<CustomLandTypeForest>, IValidator
    {
        /// <summary>
        /// Called after the user has selected a certain value from the pop-up grid
        /// of data values for a value-edit. It applies the selected value to
        /// the parent edit-field and moves the focus back to it.
        /// </summary>
        private void uddDataList_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            // Only row selections are handled; selecting cells or columns returns at once.
            if (e.Type != typeof(UltraGridRow))
                return;
            // While changeGridDataSource is set, selection changes are ignored, so nothing is
            // written into an editor during that time.
            if (changeGridDataSource)
                return;
            if (!(sender is UltraGrid))
                return;
            UltraGrid grid = (UltraGrid)sender;
            if (grid.ActiveRow == null)
                return;
            if (sender is UltraGrid)
            {
                // Each editor reads its own column of the active row: Fraction, Ratio,
                // EmissionFactor or LitterValue, or Value for BCEF, reference carbon stock and
                // both biomass editors. If activeUne matches none of them, nothing is copied, but
                // the row is still deselected.
                if (activeUne == uneCarbonFraction)
                {
                    uneCarbonFraction.Value = grid.ActiveRow.Cells["Fraction"].Value;
                    uneCarbonFraction.Focus();
                }
                else if (activeUne == uneRatio)
                {
                    uneRatio.Value = grid.ActiveRow.Cells["Ratio"].Value;
                    uneRatio.Focus();
                }
                else if (activeUne == uneBCEF)
                {
                    uneBCEF.Value = grid.ActiveRow.Cells["Value"].Value;
                    uneBCEF.Focus();
                }
                else if (activeUne == uneReferenceCarbonStock)
                {
                    uneReferenceCarbonStock.Value = grid.ActiveRow.Cells["Value"].Value;
                    uneReferenceCarbonStock.Focus();
                }
                else if (activeUne == uneEF)
                {
                    uneEF.Value = grid.ActiveRow.Cells["EmissionFactor"].Value;
                    uneEF.Focus();
                }
                else if (activeUne == uneAboveGroundBiomass)
                {
                    uneAboveGroundBiomass.Value = grid.ActiveRow.Cells["Value"].Value;
                    uneAboveGroundBiomass.Focus();
                }
                else if (activeUne == uneAboveGroundGrowthBiomass)
                {
                    uneAboveGroundGrowthBiomass.Value = grid.ActiveRow.Cells["Value"].Value;
                    uneAboveGroundGrowthBiomass.Focus();
                }
                else if (activeUne == uneLitter)
                {
                    uneLitter.Value = grid.ActiveRow.Cells["LitterValue"].Value;
                    uneLitter.Focus();
                }
                // Clearing the selection lets the same row be picked again as a new selection
                // change.
                grid.ActiveRow.Selected = false;
            }
        }

        private void validateAllControls()
        {
            // Error marks from the previous pass are cleared first. This method never sets valid
            // to true; it can only clear it, either through the error handler or through the name
            // check.
            uvForest.ResetErrorAppearance();
            uvForest.Validate(uCbxEcosystemType);
            uvForest.Validate(uCbxForestType);
            uvForest.Validate(uCbxContinentType);
            uvForest.Validate(uCbxAgeClass);
            uvForest.Validate(uCbxGrowingStockLevel);
            uvForest.Validate(uneCarbonFraction);
            uvForest.Validate(uneBCEF);
            // Biomass, growth biomass, EF and ratio are validated only for plantations, so for
            // other forests they may be empty without failing.
            if (rbtnPlantation.Checked)
            {
                uvForest.Validate(uneAboveGroundBiomass);
                uvForest.Validate(uneAboveGroundGrowthBiomass);
                uvForest.Validate(uneEF);
                uvForest.Validate(uneRatio);
            }
            if (Data != null)
            {
                // A duplicate name fails validation and shows a message, even if every field
                // passed.
                if (Data.NameExists())
                {
                    MessageBox.Show(getText(1714), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    valid = false;
                }
            }
        }

        private void uvForestland_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Any single failing control marks the whole form invalid, and later passing controls
            // do not restore it.
            valid = false;
        }

        private void ucLandTypeForest_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the control releases its bound data object, so the next display must assign
            // Data again.
            if (!Visible && Data != null)
            {
                Data = null;
            }
        }

        public void OnActivate()
        {
            // Each manager's items are copied into a new List, so adding to or removing from the
            // binding list does not change the collection returned by GetItems.
            BindingListEcosystemType = new BindingList<EcosystemType>(new List<EcosystemType>(MngEcosystemType.GetItems()));
            uCbxEcosystemType.DataSource = BindingListEcosystemType;
            SetUltraCombo(uCbxEcosystemType, "EcoZone", "Instance", uCbxEcosystemType_ValueChanged);

            BindingListForestType = new BindingList<ForestSpiece>(new List<ForestSpiece>(MngForestType.GetItems()));
            uCbxForestType.DataSource = BindingListForestType;
            SetUltraCombo(uCbxForestType, "Spiece", "Instance", uCbxForestType_ValueChanged);

            BindingListPlantationSpieceType = new BindingList<ForestSpieceExtended>(new List<ForestSpieceExtended>(MngPlantationSpieceType.GetItems()));
            uCbxForestType.DataSource = BindingListPlantationSpieceType;
            SetUltraCombo(uCbxForestType, "PlantationTypeValue", "Instance", uCbxForestType_ValueChanged);
            
            BindingListContinentType = new BindingList<ContinentType>(new List<ContinentType>(MngContinentType.GetItems()));
            uCbxContinentType.DataSource = BindingListContinentType;
            SetUltraCombo(uCbxContinentType, "ContinentTypeValue", "Instance", uCbxContinentType_ValueChanged);

            BindingListAgeClass = new BindingList<AgeClass>(new List<AgeClass>(MngAgeClass.GetItems()));
            uCbxAgeClass.DataSource = BindingListAgeClass;
            SetUltraCombo(uCbxAgeClass, "AgeClassValue", "Instance", uCbxAgeClass_ValueChanged);
            
            BindingListGSL = new BindingList<GrowingStockLevel>(new List<GrowingStockLevel>(MngGSL.GetItems()));
            uCbxGrowingStockLevel.DataSource = BindingListGSL;
            SetUltraCombo(uCbxGrowingStockLevel, "GrowingStockLevelValue", "Instance", uCbxGSL_ValueChanged);
            
            // The lists from here on are built but not attached to any control in this method.
            BindingListCarbonFraction = new BindingList<CarbonFraction>(new List<CarbonFraction>(MngCarbonFraction.GetItems()));

            BindingListRatio = new BindingList<BGB2AGBRatio>(new List<BGB2AGBRatio>(MngRatio.GetItems()));

            BindingListBCEF = new BindingList<BCEF>(new List<BCEF>(MngBCEF.GetItems()));

            BindingListReferenceCarbonStock = new BindingList<ReferenceCarbonStock>(new List<ReferenceCarbonStock>(MngReferenceCarbonStock.GetItems()));

            BindingListAboveGroundBiomass = new BindingList<AboveGroundBiomass>(new List<AboveGroundBiomass>(MngAboveGroundBiomass.GetItems()));

            BindingListAboveGroundGrowthBiomass = new BindingList<AboveGroundBiomass>(new List<AboveGroundBiomass>(MngAboveGroundGrowthBiomass.GetItems()));

            BindingListDOSEmissionFactor = new BindingList<DOSEmissionFactor>(new List<DOSEmissionFactor>(MngDOSEmissionFactor.GetItems()));

            BindingListLitter = new BindingList<Litter>(new List<Litter>(MngLitter.GetItems()));

            // Resetting activeUne means a grid selection made before an editor is chosen copies no
            // value.
            activeUne = null;
        }

        public void OnDeactivate()
        {
            if (Data != null && Data.LandTypeCommonData != null)
            {
                // Unsubscribing stops the deactivated control from reacting to property changes on
                // the common data. It is skipped when either Data or its common data is null.
                Data.LandTypeCommonData.PropertyChanged -= ehPropertyChanged;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are disposed only on an explicit Dispose call, not during
            // finalization. The base class still runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
