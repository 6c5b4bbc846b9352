/*
 * Binds a CustomLandTypeForest object to the forest land-type controls in both directions. Setting
 * Data unsubscribes from the old object's LandTypeCommonData.PropertyChanged and subscribes to the
 * new one. It then raises initData and fills the controls through updateControls, or clears them
 * through resetControls, and finally enables and validates according to Managed. Each ValueChanged
 * handler writes a control's value back into Data only when dataCondition holds, so values pushed
 * in while loading are not echoed back. The InitializeLayout handlers set column visibility,
 * captions, order and formatting for four grids, and Valid reruns validation on every read.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;


namespace PRILANIX
{
	public partial class ucLandTypeForest : UserControl, IUCLandTypeCustom, IBusinessData<CustomLandTypeForest>, IValidator
	{
		#region Eventhandler

		#region ultraGridForestLayout

		/// <summary>
		/// Lays out the emission-factor grid as one band with no column chooser. Rows use
		/// auto-fixed sizing, columns auto-size over all rows in the band, and the last column
		/// stretches to fill the width. Column keys must match the bound row properties.
		/// </summary>
		private void initializeLayout_DOSEMissionFactor(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
			e.Layout.ViewStyle = ViewStyle.SingleBand;
			e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
			e.Layout.Override.RowSizing = RowSizing.AutoFixed;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

			e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
			// Two header lines leave room for the captions below that are built as legend text
			// plus Environment.NewLine plus a unit.
			e.Layout.Bands[0].ColHeaderLines = 2;

			// Hide unnecessary columns
			e.Layout.Bands[0].Columns["Id"].Hidden = true;
			e.Layout.Bands[0].Columns["DomainId"].Hidden = true;
			e.Layout.Bands[0].Columns["Instance"].Hidden = true;
			e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

			// Domain comes first, and MergedCellStyle.Always shows adjacent rows with the same
			// domain as one merged cell, so the grid reads as groups per domain.
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Domain"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["Domain"].Header.Caption = getText(1673);
			e.Layout.Bands[0].Columns["Domain"].Header.VisiblePosition = 0;
			e.Layout.Bands[0].Columns["Domain"].MergedCellStyle = MergedCellStyle.Always;
			
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EmissionFactor"], HAlign.Right);
			e.Layout.Bands[0].Columns["EmissionFactor"].Width = 70;
			e.Layout.Bands[0].Columns["EmissionFactor"].CellMultiLine = DefaultableBoolean.True;
			// Produces a two-line header, for example LegendValue on the first line and "(t C
			// /ha/yr)" on the second.
			e.Layout.Bands[0].Columns["EmissionFactor"].Header.Caption = (LegendValue + Environment.NewLine + @" (t C /ha/yr)");
			e.Layout.Bands[0].Columns["EmissionFactor"].Header.VisiblePosition = 1;

			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Center, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
			e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 2;
			
			// apply general style for grid
			UltraUtilities.ApplyStyle2Grid(sender, null);
		}

        /// <summary>
        /// Lays out the above-ground biomass grid with the same base settings as the
        /// emission-factor grid. Visible columns are ordered EcoZoneName, ContinentType,
        /// PlantationName, AgeClassName, Value, Interval, References, from position 0 to 6. The id,
        /// Plantation, Instance and PrimaryIndex columns are hidden.
        /// </summary>
        private void initializeLayout_AboveGroundBiomass(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            e.Layout.Bands[0].ColHeaderLines = 2;			

			// Hide Id-Columns
			e.Layout.Bands[0].Columns["Id"].Hidden = true;
			e.Layout.Bands[0].Columns["EcoRegionId"].Hidden = true;
			e.Layout.Bands[0].Columns["RegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["ContinentTypeId"].Hidden = true;
			e.Layout.Bands[0].Columns["AgeClassId"].Hidden = true;
			e.Layout.Bands[0].Columns["Plantation"].Hidden = true;
			e.Layout.Bands[0].Columns["Instance"].Hidden = true;
			e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EcoZoneName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["EcoZoneName"].Header.Caption = getText(621);
			e.Layout.Bands[0].Columns["EcoZoneName"].Header.VisiblePosition = 0;
			e.Layout.Bands[0].Columns["EcoZoneName"].MergedCellStyle = MergedCellStyle.Always;

            // Reads Data during layout, so Data.LandTypeCommonData.Country.Region must already be
            // set when this grid binds. The continent column is shown and merged only when the
            // region id equals 1; for any other region it is hidden.
            if (Data.LandTypeCommonData.Country.Region.Id == 1)
            {
			    UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ContinentType"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Left, DefaultableBoolean.True);
			    e.Layout.Bands[0].Columns["ContinentType"].Header.Caption = LegendContinentType;
			    e.Layout.Bands[0].Columns["ContinentType"].Header.VisiblePosition = 1;
                e.Layout.Bands[0].Columns["ContinentType"].MergedCellStyle = MergedCellStyle.Always;
            }
            else
            {
                e.Layout.Bands[0].Columns["ContinentType"].Hidden = true;         
            }

			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["PlantationName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Left, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["PlantationName"].Header.Caption = LegendSpiece;
			e.Layout.Bands[0].Columns["PlantationName"].Header.VisiblePosition = 2;
			e.Layout.Bands[0].Columns["PlantationName"].MergedCellStyle = MergedCellStyle.Always;

			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["AgeClassName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 80, HAlign.Left, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["AgeClassName"].Header.Caption = LegendAgeClass;
			e.Layout.Bands[0].Columns["AgeClassName"].Header.VisiblePosition = 3;

			// Value is the editable number column: right aligned, 70 pixels wide, with a two-line
			// caption in t d.m. per ha.
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"], HAlign.Right);
			e.Layout.Bands[0].Columns["Value"].Width = 70;
			e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["Value"].Header.Caption =(LegendValue + Environment.NewLine + @" (t d.m. / ha)");
			e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 4;

			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Center, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
			e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 5;

			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["References"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["References"].Header.Caption = LegendReferences;
			e.Layout.Bands[0].Columns["References"].Header.VisiblePosition = 6;

            // apply general style for grid
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Lays out the biomass growth grid like the above-ground biomass grid, with the same
        /// region-dependent continent column. The differences are that PlantationTypeId is also
        /// hidden, the Value column is 100 pixels wide, and its unit is per hectare and year.
        /// </summary>
        private void initializeLayout_AboveGroundGrowthBiomass(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            e.Layout.Bands[0].ColHeaderLines = 2;

            // Hide Id-Columns
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["EcoRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["RegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["ContinentTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["AgeClassId"].Hidden = true;
            e.Layout.Bands[0].Columns["Plantation"].Hidden = true;
            e.Layout.Bands[0].Columns["PlantationTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EcoZoneName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["EcoZoneName"].Header.Caption = getText(621);
            e.Layout.Bands[0].Columns["EcoZoneName"].Header.VisiblePosition = 0;
            e.Layout.Bands[0].Columns["EcoZoneName"].MergedCellStyle = MergedCellStyle.Always;

            if (Data.LandTypeCommonData.Country.Region.Id == 1)
            {
                UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ContinentType"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Left, DefaultableBoolean.True);
                e.Layout.Bands[0].Columns["ContinentType"].Header.Caption = LegendContinentType;
                e.Layout.Bands[0].Columns["ContinentType"].Header.VisiblePosition = 1;
                e.Layout.Bands[0].Columns["ContinentType"].MergedCellStyle = MergedCellStyle.Always;
            }
            else
            {
                e.Layout.Bands[0].Columns["ContinentType"].Hidden = true;
            }

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["PlantationName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 100, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["PlantationName"].Header.Caption = LegendSpiece;
            e.Layout.Bands[0].Columns["PlantationName"].Header.VisiblePosition = 2;
            e.Layout.Bands[0].Columns["PlantationName"].MergedCellStyle = MergedCellStyle.Always;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["AgeClassName"], Properties.Settings.Default.ColumnColorAdditionalInfo, 80, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["AgeClassName"].Header.Caption = LegendAgeClass;
            e.Layout.Bands[0].Columns["AgeClassName"].Header.VisiblePosition = 3;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"], HAlign.Right);
            // Wider than the 70-pixel Value column of the biomass grid so the longer per-year unit
            // caption fits.
            e.Layout.Bands[0].Columns["Value"].Width = 100;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Value"].Header.Caption = (LegendValue + Environment.NewLine + @" (t d.m. / ha * yr)");
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 4;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Center, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 5;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["References"], Properties.Settings.Default.ColumnColorAdditionalInfo, 150, HAlign.Left, DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["References"].Header.Caption = LegendReferences;
            e.Layout.Bands[0].Columns["References"].Header.VisiblePosition = 6;

            // apply general style for grid
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Lays out the litter grid with direct CellAppearance settings instead of
        /// UltraUtilities.SetColumnFormat. ClimateRegion, LeafType and Range get a light-gray
        /// background, while LitterValue keeps the default background and is right aligned.
        /// </summary>
        private void initializeLayout_Litter(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            e.Layout.Bands[0].ColHeaderLines = 2;

            // Hide Id-Columns
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["LeafTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            e.Layout.Bands[0].Columns["ClimateRegion"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["ClimateRegion"].Header.Caption = getText(796);
            e.Layout.Bands[0].Columns["CLimateRegion"].Header.VisiblePosition = 0;

            e.Layout.Bands[0].Columns["LeafType"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["LeafType"].Header.Caption = LegendLeafType;
            e.Layout.Bands[0].Columns["LeafType"].Header.VisiblePosition = 1;

            // Caption is text 452 plus the unit t C / ha on a second line.
            e.Layout.Bands[0].Columns["LitterValue"].Header.Caption = (getText(452) + Environment.NewLine + @"(t C / ha)");
            e.Layout.Bands[0].Columns["LitterValue"].CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
            e.Layout.Bands[0].Columns["LitterValue"].Header.VisiblePosition = 2;

            e.Layout.Bands[0].Columns["Range"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Range"].CellAppearance.BackColor = Color.LightGray;
            e.Layout.Bands[0].Columns["Range"].Header.VisiblePosition = 3;

            // apply general style for grid
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        #endregion

		#endregion

		#region Private methods

		/// <summary>
		/// Rebinds the forest type combo: SetUltraCombo is given the "Spiece" and "Instance" column
		/// names, the combo is bound to BindingListPlantationSpieceType, and
		/// setFilterForPlantationSpieceTypes then clears its filters and preselects the first row.
		/// Both the plantation and the natural-forest case bind the same list.
		/// </summary>
		private void changeBindigList(bool plantation)
		{
			SetUltraCombo(uCbxForestType, "Spiece", "Instance", null);
	
            uCbxForestType.DataSource = this.BindingListPlantationSpieceType;

			setFilterForPlantationSpieceTypes(plantation);			
		}

		/// <summary>
		/// Pushes Data into the controls. The Data setter calls this with initData set, so the
		/// ValueChanged handlers it triggers do not write back. When Data is null, each control
		/// falls back to the same defaults resetControls uses.
		/// </summary>
		private void updateControls()
		{
		    // ecosystem type and organic soil
            if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null )
		        UltraUtilities.ApplyGenericFilter(uCbxEcosystemType.DisplayLayout.Bands[0], "ClimateRegionId", Data.LandTypeCommonData.ClimateRegion.Id, true);
		    else
				UltraUtilities.ApplyGenericFilter(uCbxEcosystemType.DisplayLayout.Bands[0], "ClimateRegionId", -1, true); // keine Ergebnisse

			// The soil controls are toggled only when a soil type is known. With organicSoil set,
			// the emission factor editor replaces the reference carbon stock and the three
			// relative stock change factors; otherwise visibility is left as it was.
			if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.SoilType != null )
			{
				uneReferenceCarbonStock.Visible = lblReferenceCarbonStock.Visible = !organicSoil;
				uneEF.Visible = lblEF.Visible = organicSoil;

				lblRelativeStockChangeFactor.Visible = lblLandUse.Visible = lblManagement.Visible = lblInput.Visible = !organicSoil;
				uneLandUse.Visible = uneTillage.Visible = uneInput.Visible = !organicSoil;
			}			
			updateEcosystemType(Data != null ? Data.EcosystemType : null);
		
			rbtnPlantation.Checked = Data != null ? Data.Plantation : false;
			rbtnNaturalForest.Checked = Data != null ? !Data.Plantation : false;

			// Rebinding preselects the first species, so the stored plantation or forest type must
			// be assigned after this call, or the first row would remain selected.
			changeBindigList(rbtnPlantation.Checked);

			if (rbtnPlantation.Checked)
				uCbxForestType.Value = Data != null ? Data.PlantationType : null;
			else
				uCbxForestType.Value = Data != null ? Data.ForestType : null;
            
            uCbxContinentType.Value = Data != null ? Data.ContinentType : null;
			uCbxAgeClass.Value = Data != null ? Data.AgeClass : null;      
			
			// GSL
		    if (Data != null && Data.LandTypeCommonData != null && Data.LandTypeCommonData.ClimateRegion != null)
				UltraUtilities.ApplyGenericFilter(uCbxGrowingStockLevel.DisplayLayout.Bands[0], "DomainId", Data.LandTypeCommonData.ClimateRegion.DomainId, true);
		    else
				UltraUtilities.ApplyGenericFilter(uCbxGrowingStockLevel.DisplayLayout.Bands[0], "DomainId", -1, true); // keine Ergebnisse

		    // Selects the stored growing stock level only after the combo has been filtered to the
		    // climate region's DomainId.
		    updateGSL(Data != null ? Data.GrowingStockLevel : null);
            
		    // Null-Data defaults: carbon fraction 0.5, the ratio, BCEF, emission factor, biomass
		    // and reference stock values 0.0.
		    uneCarbonFraction.Value = Data != null ? Data.CarbonFraction : 0.5;
			uneRatio.Value = Data != null ? Data.Ratio : 0.0;
            uneBCEF.Value = Data != null ? Data.BCEF : 0.0;
            uneEF.Value = Data != null ? Data.EmissionFactor : 0.0;
            uneAboveGroundBiomass.Value = Data != null ? Data.AboveGroundBiomass : 0.0;
            uneAboveGroundGrowthBiomass.Value = Data != null ? Data.AboveGroundGrowthBiomass : 0.0;
            // The reference carbon stock editor is filled from GetSocRefForClimateSoilCombination,
            // not from a stored value on Data.
            uneReferenceCarbonStock.Value = Data != null ? Data.LandTypeCommonData.GetSocRefForClimateSoilCombination() : 0.0;

            // The Data setter calls updateControls only when data and LandTypeCommonData are
            // non-null; this block relies on that and on Country.Region being set. For any region
            // id other than 1, the combo is locked to MngContinentType.GetItem(3). That item is
            // written to Data.ContinentType directly because uCbxContinentType_ValueChanged is
            // suppressed while initData is true.
            if (Data.LandTypeCommonData.Country.Region.Id == 1)
            {
                uCbxContinentType.Enabled = true;
            }
            else
            {
                uCbxContinentType.Enabled = false;
                uCbxContinentType.Value = MngContinentType.GetItem(3);
                Data.ContinentType = uCbxContinentType.Value as ContinentType;
            }

			// Relative stock change factors default to 1.00 when there is no Data, matching
			// resetControls.
			uneLandUse.Value = Data != null ? Data.RelativeStockChangeFactorLandUse : 1.00;
			uneTillage.Value = Data != null ? Data.RelativeStockChangeFactorTillage : 1.00;
			uneInput.Value = Data != null ? Data.RelativeStockChangeFactorInput :1.00;
            uneLitter.Value = Data != null ? Data.Litter : 0.0;

			cbxAbandoned.Checked = Data != null ? Data.Abandoned : false;
		}

		/// <summary>
		/// Clears the controls to the same defaults updateControls uses for null Data. The
		/// ecosystem filter on ClimateRegionId -1 leaves the combo with no rows. cbxAbandoned and
		/// control visibility are left unchanged.
		/// </summary>
		private void resetControls()
		{
            // ecosystem type and organic soil
            UltraUtilities.ApplyGenericFilter(uCbxEcosystemType.DisplayLayout.Bands[0], "ClimateRegionId", -1, true);			
			uCbxEcosystemType.Value = null;
			
			rbtnPlantation.Checked = false;
			uCbxForestType.Value = null;
            uCbxContinentType.Value = null;
			uCbxAgeClass.Value = null;
			
			// GSL
			uCbxGrowingStockLevel.Value = null;
			
			uneCarbonFraction.Value = 0.5;
			uneRatio.Value = 0.0;
            uneBCEF.Value = 0.0;
            uneEF.Value = 0.0;
            uneReferenceCarbonStock.Value = 0.0;
            uneAboveGroundBiomass.Value = 0.0;
            uneAboveGroundGrowthBiomass.Value = 0.0;
			uneLandUse.Value = 1.00;
			uneTillage.Value = 1.00;
			uneInput.Value = 1.00;
            uneLitter.Value = 0.0;
		}

		/// <summary>
		/// returns wether Data != null and not initData
		/// </summary>
		private bool dataCondition
		{
			get
			{
				// Gates the ValueChanged handlers so values set while the Data setter loads a new
				// object (initData true) are not written into that object.
				return Data!= null && !initData;
			}
		}	
		
		#endregion
		
		#region Private utilities

		/// <summary>
		/// Clears every column filter on the forest type combo. With Data null it stops there.
		/// Otherwise it selects the first row's Instance, or null when the list is empty, and
		/// validates the combo. Setting Value raises uCbxForestType_ValueChanged, so outside a load
		/// the first species is stored into Data.
		/// </summary>
		private void setFilterForPlantationSpieceTypes(bool plantation)
		{	
			uCbxForestType.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

			if (Data == null)
				return; // nothing to do

			ForestSpieceExtended spiece = null;
			
            if (uCbxForestType.DisplayLayout.Rows.Count > 0)
			{
				spiece = uCbxForestType.Rows[0].Cells["Instance"].Value as ForestSpieceExtended;
			}

			uCbxForestType.Value = spiece;
			uvForest.Validate(uCbxForestType);
		}

		#endregion

		#region Eventhandler CustomLandTypeForest

		/// <summary>
		/// Stores the chosen ecosystem type, then resets the species selection. Through
		/// uCbxForestType_ValueChanged this replaces Data's plantation or forest type with the
		/// first listed species.
		/// </summary>
		private void uCbxEcosystemType_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition)
            {
				Data.EcosystemType = uCbxEcosystemType.Value as EcosystemType;

                setFilterForPlantationSpieceTypes(Data.Plantation);
			}
		}

		/// <summary>
		/// The species list is rebound on every toggle, even during a load, but Data.Plantation is
		/// updated only outside one.
		/// </summary>
		private void rbtn_CheckedChanged(object sender, EventArgs e)
		{
			changeBindigList(rbtnPlantation.Checked);
            if (dataCondition)
            {			
            	Data.Plantation = rbtnPlantation.Checked;
            }
		}
		/// <summary>
		/// Stores the selection into exactly one of PlantationType or ForestType, chosen by
		/// Data.Plantation, and clears the other. Switching between plantation and natural forest
		/// never leaves both set by this handler.
		/// </summary>
		private void uCbxForestType_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition)
            {
				if (Data.Plantation)
				{
					Data.PlantationType = uCbxForestType.Value as ForestSpieceExtended;
					Data.ForestType = null;
				}
				else
				{
					Data.PlantationType = null;
					Data.ForestType = uCbxForestType.Value as ForestSpieceExtended;
				}
			}
		}

        /// <summary>
        /// Only reached with an enabled combo or during a load, because updateControls disables the
        /// combo for regions other than 1.
        /// </summary>
        private void uCbxContinentType_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition)
            {
                Data.ContinentType = uCbxContinentType.Value as ContinentType;
            }
        }

		private void uCbxAgeClass_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition)
            {
				Data.AgeClass = uCbxAgeClass.Value as AgeClass;
			}
		}

		private void uCbxGSL_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition)
            {
				Data.GrowingStockLevel = uCbxGrowingStockLevel.Value as GrowingStockLevel;
			}
		}

		private void uneCarbonFraction_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition && uneCarbonFraction.Value != null)
            {
				Data.CarbonFraction = Convert.ToDouble(uneCarbonFraction.Value);
			}
		}

		private void uneRatio_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition && uneRatio.Value != null)
            {
				Data.Ratio = Convert.ToDouble(uneRatio.Value);
			}
		}

        private void uneBCEF_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneBCEF.Value != null)
            {
                Data.BCEF = Convert.ToDouble(uneBCEF.Value);
            }
        }

		private void uneEF_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition && uneEF.Value != null)
            {
				Data.EmissionFactor = Convert.ToDouble(uneEF.Value);
			}
		}

        private void uneAboveGroundBiomass_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneAboveGroundBiomass.Value != null)
            {
                Data.AboveGroundBiomass = Convert.ToDouble(uneAboveGroundBiomass.Value);
            }
        }

        private void uneAboveGroundGrowthBiomass_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneAboveGroundGrowthBiomass.Value != null)
            {
                Data.AboveGroundGrowthBiomass = Convert.ToDouble(uneAboveGroundGrowthBiomass.Value);
            }
        }

        /// <summary>
        /// The editor is filled from GetSocRefForClimateSoilCombination, but user edits are stored
        /// in Data.ReferenceCarbonStock.
        /// </summary>
        private void uneReferenceCarbonStock_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneReferenceCarbonStock.Value != null)
            {
                Data.ReferenceCarbonStock = Convert.ToDouble(uneReferenceCarbonStock.Value);
            }
        }

		private void uneLandUse_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition && uneLandUse.Value != null)
            {
				Data.RelativeStockChangeFactorLandUse = Convert.ToDouble(uneLandUse.Value);
			}
		}

		private void uneTillage_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition && uneTillage.Value != null)
            {
				Data.RelativeStockChangeFactorTillage = Convert.ToDouble(uneTillage.Value);
			}
		}

		private void uneInput_ValueChanged(object sender, EventArgs e)
		{
			if (dataCondition && uneInput.Value != null)
            {
				Data.RelativeStockChangeFactorInput = Convert.ToDouble(uneInput.Value);
			}
		}

        private void uneLitter_ValueChanged(object sender, EventArgs e)
        {
            if (dataCondition && uneLitter.Value != null)
            {
                Data.Litter = Convert.ToDouble(uneLitter.Value);
            }
        }

		/// <summary>
		/// Checkbox state is copied as is; resetControls does not clear it.
		/// </summary>
		private void cbxAbandoned_CheckedChanged(object sender, EventArgs e)
		{
			if (dataCondition)
			{
				Data.Abandoned = cbxAbandoned.Checked;
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Assigning Data is how the control loads an object, and each assignment reruns the whole
		/// load and validation sequence.
		/// </summary>
		public CustomLandTypeForest Data
		{
			get { return data; }
			set
			{				
                // The old object is unsubscribed before it is replaced, so its LandTypeCommonData
                // stops notifying this control.
                if (data != null && data.LandTypeCommonData != null) 
                    data.LandTypeCommonData.PropertyChanged -= this.ehPropertyChanged;

                data = value;

                if (data != null && data.LandTypeCommonData != null) 
                    data.LandTypeCommonData.PropertyChanged += this.ehPropertyChanged;

			    // Raised before any control is touched, so each ValueChanged handler sees
			    // dataCondition false during the load.
			    initData = true;

			    if (data != null && data.LandTypeCommonData != null)
			    {
			        updateControls();
			        // Enabled is assigned from Managed and then tested. Managed data is validated
			        // at once, while unmanaged data leaves the control disabled with its error
			        // marks cleared.
			        if (this.Enabled = data.LandTypeCommonData.Managed)
			        {
			            validateAllControls();
			        }
			        else
			        {
			            uvForest.ResetErrorAppearance();
			        }
			    }
			    else
			    {
			        // Without data or common data, the controls are cleared and the control is
			        // disabled, so it can take no input.
			        resetControls();
			        uvForest.ResetErrorAppearance();
			        this.Enabled = false;
                }

				// Cleared only after all controls hold the new values, so later user edits flow
				// into Data again.
				initData = false;
			}
		}
		#endregion



		#region IValidator Members

		/// <summary>
		/// Each read sets valid to true, reruns validateAllControls and returns the field as that
		/// run leaves it, so the result reflects the current control values.
		/// </summary>
		public bool Valid
		{
			get
			{
				valid = true;

				validateAllControls();
				return valid;
			}
		}
		#endregion
	}
}
