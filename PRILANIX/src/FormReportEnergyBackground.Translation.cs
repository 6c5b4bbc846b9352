/*
 * Re-applies translated captions to this report form whenever the language changes: the window
 * title, five tab headers, a few buttons, labels and dock panes, and the group and column headers
 * of six grids. OnChangeLanguage is the single entry point and calls translateTexts and then one
 * routine per grid. Each grid routine writes headers only when the grid has a data source and a
 * first band, so a grid that is not yet bound is skipped and keeps its old captions until the next
 * language change. All text comes from the class's Legend properties and getText lookups.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinDock;
using Spirit.TranslationManager;

namespace PRILANIX
{
    public partial class FormReportEnergyBackground : Form, ITranslatable
    {
        /// <summary>
        /// Sets the captions of the first band of grid11, whose headers combine IPCC categories,
        /// activity data per fuel and emissions per fuel.
        /// </summary>
        private void translateGrid11()
        {
            // Headers are written only once a data source is attached and band 0 is present,
            // because the groups and columns below are looked up by key on that band.
            if ((grid11 != null)
                        && (grid11.DataSource != null)
                        && (grid11.DisplayLayout.Bands[0] != null))
            {
                UltraGridBand band0 = grid11.DisplayLayout.Bands[0];
                band0.Groups["category"].Header.Caption = LegendIPCCCategories;
                band0.Groups["activity"].Header.Caption = LegendActivityTj;
                // Each emissions group header is two lines: LegendEmissions, a line break, then
                // the fuel legend with " (Gg)" appended. For example, the solid group reads the
                // emissions legend on top and "<solid legend> (Gg)" beneath it.
                band0.Groups["e_solid"].Header.Caption = LegendEmissions + Environment.NewLine + LegendSolid + " (Gg)";
                band0.Groups["e_liquid"].Header.Caption = LegendEmissions + Environment.NewLine + LegendLiquid + " (Gg)";
                band0.Groups["e_gas"].Header.Caption = LegendEmissions + Environment.NewLine + LegendGas + " (Gg)";
                band0.Groups["e_fossil"].Header.Caption = LegendEmissions + Environment.NewLine + LegendOtherFossilFuels + " (Gg)";
                band0.Groups["e_peat"].Header.Caption = LegendEmissions + Environment.NewLine + LegendPeat + " (Gg)";
                band0.Groups["e_biomass"].Header.Caption = LegendEmissions + Environment.NewLine + LegendBiomass + " (Gg)";
                band0.Groups["e_total"].Header.Caption = LegendEmissions + Environment.NewLine + LegendTotal + " (Gg)";

                // Only grid11 has this information-items group and the two info_co2 columns below
                // it; the other band layouts in this file do not set these keys.
                band0.Groups["i_item"].Header.Caption = LegendInformationItems + " (Gg)";
                // The activity columns get the bare fuel legend, with no unit suffix and no line
                // break, unlike the emissions groups above.
                band0.Columns["a_solid"].Header.Caption = LegendSolid;
                band0.Columns["a_liquid"].Header.Caption = LegendLiquid;
                band0.Columns["a_gas"].Header.Caption = LegendGas;
                band0.Columns["a_fossil"].Header.Caption = LegendOtherFossilFuels;
                band0.Columns["a_peat"].Header.Caption = LegendPeat;
                band0.Columns["a_biomass"].Header.Caption = LegendBiomass;
                band0.Columns["info_co2_captured"].Header.Caption = LegendCO2AmountCaptured;
                band0.Columns["info_co2_biomass"].Header.Caption = LegendBiomassCO2Emitted;
            }
        }
        /// <summary>
        /// Same header scheme as translateGrid11 for grid12, but without the information-items
        /// group or its CO2 columns.
        /// </summary>
        private void translateGrid12()
        {
            if ((grid12 != null)
                        && (grid12.DataSource != null)
                        && (grid12.DisplayLayout.Bands[0] != null))
            {
                UltraGridBand band0 = grid12.DisplayLayout.Bands[0];
                band0.Groups["category"].Header.Caption = LegendIPCCCategories;
                band0.Groups["activity"].Header.Caption = LegendActivityTj;
                band0.Groups["e_solid"].Header.Caption = LegendEmissions + Environment.NewLine + LegendSolid + " (Gg)";
                band0.Groups["e_liquid"].Header.Caption = LegendEmissions + Environment.NewLine + LegendLiquid + " (Gg)";
                band0.Groups["e_gas"].Header.Caption = LegendEmissions + Environment.NewLine + LegendGas + " (Gg)";
                band0.Groups["e_fossil"].Header.Caption = LegendEmissions + Environment.NewLine + LegendOtherFossilFuels + " (Gg)";
                band0.Groups["e_peat"].Header.Caption = LegendEmissions + Environment.NewLine + LegendPeat + " (Gg)";
                band0.Groups["e_biomass"].Header.Caption = LegendEmissions + Environment.NewLine + LegendBiomass + " (Gg)";
                band0.Groups["e_total"].Header.Caption = LegendEmissions + Environment.NewLine + LegendTotal + " (Gg)";

                band0.Columns["a_solid"].Header.Caption = LegendSolid;
                band0.Columns["a_liquid"].Header.Caption = LegendLiquid;
                band0.Columns["a_gas"].Header.Caption = LegendGas;
                band0.Columns["a_fossil"].Header.Caption = LegendOtherFossilFuels;
                band0.Columns["a_peat"].Header.Caption = LegendPeat;
                band0.Columns["a_biomass"].Header.Caption = LegendBiomass;
            }
        }
        /// <summary>
        /// Sets captions for grid12Memo, which uses the same group and column keys as grid12.
        /// </summary>
        private void translateGrid12Memo()
        {
            // The grid's own caption is assigned before the data-source check, so it is written
            // even when nothing is bound. The " (4)" suffix is appended after the memo-items
            // legend.
            grid12Memo.Text = LegendMemoItems + " (4)";

            if ((grid12Memo != null)
                        && (grid12Memo.DataSource != null)
                        && (grid12Memo.DisplayLayout.Bands[0] != null))
            {
                UltraGridBand band0 = grid12Memo.DisplayLayout.Bands[0];
                band0.Groups["category"].Header.Caption = LegendIPCCCategories;
                band0.Groups["activity"].Header.Caption = LegendActivityTj;
                band0.Groups["e_solid"].Header.Caption = LegendEmissions + Environment.NewLine + LegendSolid + " (Gg)";
                band0.Groups["e_liquid"].Header.Caption = LegendEmissions + Environment.NewLine + LegendLiquid + " (Gg)";
                band0.Groups["e_gas"].Header.Caption = LegendEmissions + Environment.NewLine + LegendGas + " (Gg)";
                band0.Groups["e_fossil"].Header.Caption = LegendEmissions + Environment.NewLine + LegendOtherFossilFuels + " (Gg)";
                band0.Groups["e_peat"].Header.Caption = LegendEmissions + Environment.NewLine + LegendPeat + " (Gg)";
                band0.Groups["e_biomass"].Header.Caption = LegendEmissions + Environment.NewLine + LegendBiomass + " (Gg)";
                band0.Groups["e_total"].Header.Caption = LegendEmissions + Environment.NewLine + LegendTotal + " (Gg)";

                band0.Columns["a_solid"].Header.Caption = LegendSolid;
                band0.Columns["a_liquid"].Header.Caption = LegendLiquid;
                band0.Columns["a_gas"].Header.Caption = LegendGas;
                band0.Columns["a_fossil"].Header.Caption = LegendOtherFossilFuels;
                band0.Columns["a_peat"].Header.Caption = LegendPeat;
                band0.Columns["a_biomass"].Header.Caption = LegendBiomass;
            }
        }
        /// <summary>
        /// grid13 uses a different layout: a single emissions group instead of one per fuel, and
        /// activity split into description, unit and value columns.
        /// </summary>
        private void translateGrid13()
        {
            if ((grid13 != null)
                        && (grid13.DataSource != null)
                        && (grid13.DisplayLayout.Bands[0] != null))
            {
                UltraGridBand band0 = grid13.DisplayLayout.Bands[0];
                band0.Groups["category"].Header.Caption = LegendIPCCCategories;
                band0.Groups["activity"].Header.Caption = LegendActivityData;
                band0.Groups["emissions"].Header.Caption = LegendEmissions + Environment.NewLine + "(Gg)";
                // This header spans three lines: "<information item legend>:", then "<amount
                // captured legend> (2)", then "(Gg)".
                band0.Groups["i_item"].Header.Caption = LegendInformationItem + ":" + Environment.NewLine + LegendAmountCaptured + " (2)" + Environment.NewLine + "(Gg)";

                band0.Columns["activity_description"].Header.Caption = LegendDescription;
                // The " (1)" suffix is appended to the unit column caption, in the same way the "
                // (2)" suffix is added to the information-item group above.
                band0.Columns["activity_unit"].Header.Caption = LegendUnit + " (1)";
                band0.Columns["activity_value"].Header.Caption = LegendValue;
            }
        }
        /// <summary>
        /// grid14 has only its category column relabelled, with a " (1)" suffix; none of its other
        /// headers are touched here.
        /// </summary>
        private void translateGrid14()
        {
            if ((grid14 != null)
                        && (grid14.DataSource != null)
                        && (grid14.DisplayLayout.Bands[0] != null))
            {
                UltraGridBand band0 = grid14.DisplayLayout.Bands[0];
                band0.Columns["category"].Header.Caption = LegendCategory + " (1)";
            }
        }
        /// <summary>
        /// For grid15, only group headers are set; column captions are left as they are.
        /// </summary>
        private void translateGrid15()
        {
            if ((grid15 != null)
                        && (grid15.DataSource != null)
                        && (grid15.DisplayLayout.Bands[0] != null))
            {
                // The groups collection is held in a local variable so that each of the seventeen
                // keyed assignments below reads from the same band.
                GroupsCollection g = grid15.DisplayLayout.Bands[0].Groups;
                g["grpFT2"].Header.Caption = LegendFuelTypes;
                g["grpU2"].Header.Caption = LegendUnit;
                g["grpA1"].Header.Caption = LegendProduction;
                g["grpB1"].Header.Caption = LegendImports;
                g["grpC1"].Header.Caption = LegendExports;
                g["grpD1"].Header.Caption = LegendInternationalBunkers;
                g["grpE1"].Header.Caption = LegendStockChange;
                g["grpF1"].Header.Caption = LegendApparentConsumption;
                g["grpG1"].Header.Caption = LegendConversionFactorWithUnit;
                g["grpH1"].Header.Caption = LegendApparentConsumptionTJWithUnit;
                g["grpI1"].Header.Caption = LegendCarbonContentWithUnit;
                g["grpJ1"].Header.Caption = LegendTotalCarbonWithUnit;
                g["grpK1"].Header.Caption = LegendExcludedCarbonWithUnit;
                g["grpL1"].Header.Caption = LegendNetCarbonEmissionsWithUnit;
                g["grpM1"].Header.Caption = LegendFractionOfCarbonOxidised;
                g["grpN1"].Header.Caption = LegendActualCEmissionsWithUnit;
                g["grpO1"].Header.Caption = LegendActualCO2EmissionsWithUnit;
            }
        }

        /// <summary>
        /// Translates the non-grid controls. The tab indexes 0 to 4 and the dock pane indexes 0 and
        /// 1 must exist in the designer layout, or these assignments fail.
        /// </summary>
        private void translateTexts()
        {
            this.Text = getText(1349);

            // Each tab caption follows the pattern "<table legend> <table number> <background
            // table legend>: <category range>". The table numbers 1.1 to 1.5 and the category
            // ranges are fixed text and are not translated.
            tab.Tabs[0].Text = LegendTable + " 1.1 " + LegendEnergyBackgroundTable + ": 1.A.1 - 1.A.2";
            tab.Tabs[1].Text = LegendTable + " 1.2 " + LegendEnergyBackgroundTable + ": 1.A.3 - 1.A.5";
            tab.Tabs[2].Text = LegendTable + " 1.3 " + LegendEnergyBackgroundTable + ": 1.B";
            // This tab carries table number "1.4b" and ends with the overview legend rather than a
            // second category code.
            tab.Tabs[3].Text = LegendTable + " 1.4b " + LegendEnergyBackgroundTable + ": 1.C - " + LegendOverview;
            tab.Tabs[4].Text = LegendTable + " 1.5 " + LegendEnergyBackgroundTable + ": " + LegendreferenceApprocah;

            lblNumDecimal1.Text = getText(1337);
            chkDecimalStrict.Text = getText(1273);
            btnExcel.Text = getText(1239);
            // The dock manager panes are reached by position, so reordering the panes in the
            // designer would swap their captions.
            this.ultraDockManager1.ControlPanes[0].Text = getText(1338);
            this.ultraDockManager1.ControlPanes[1].Text = getText(1333);
            btnSaveDoc.Text = getText(571);
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit dispose; during finalization
            // only the base class cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ITranslatable Members
        /// <summary>
        /// Refreshes every caption on the form. Plain control texts go first, then each grid in
        /// turn. The grid routines do not depend on each other, and each one quietly skips a grid
        /// that has no data bound yet.
        /// </summary>
        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
            translateGrid11();
            translateGrid12();
            translateGrid12Memo();
            translateGrid13();
            translateGrid14();
            translateGrid15();
        }
        #endregion
    }
}
