/*
 * Sets up the Infragistics grids behind the forest land type editor: the layouts of several lookup
 * drop-downs, and the shared data-list drop-down that shows a different reference table depending
 * on which numeric editor is active. The editors' BeforeEnterEditMode handlers (the litter one is
 * here) set activeUne, rebind uddDataList and filter it by the current Data. Rebinding fires
 * uddDataList_InitializeLayout, which makes every column read-only and then calls the
 * initializeLayout_* method that matches activeUne. Each layout method hides key and bookkeeping
 * columns, sets captions, widths, alignment and display order, then calls
 * UltraUtilities.ApplyStyle2Grid last.
 */
using Infragistics.Win.UltraWinGrid;
using PRILANIX.Properties;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Infragistics.Excel;
using Infragistics.Win;
namespace PRILANIX
{
    /// <summary>
    /// 实现 地类 森林 具体数据 维护
    /// </summary>
    public partial class ucLandTypeForest : UserControl, IUCLandTypeCustom, IBusinessData<CustomLandTypeForest>, IValidator
    {
        #region Litter 库

        /// <summary>
        /// Prepares the shared drop-down for the litter editor just before it opens. It rebinds the
        /// list, drops old filters, filters by climate region and leaf type, and relaxes the leaf
        /// type filter if that leaves no rows.
        /// </summary>
        private void uneLitter_BeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This flag is true only while this handler swaps the data source and filters. It is
            // reset at the end of the method.
            changeGridDataSource = true;

            // activeUne has to be set before the DataSource assignment below. The rebinding raises
            // uddDataList_InitializeLayout, which reads activeUne to choose
            // initializeLayout_Litter.
            activeUne = uneLitter;

            ((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DataSource = BindingListLitter;


            ((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();

            // -1 stands for "no climate region known". It is used when Data or its
            // LandTypeCommonData is null, and the climate filter is then skipped.
            int cmId = (this.Data != null && this.Data.LandTypeCommonData != null) ? this.Data.LandTypeCommonData.ClimateRegionId : -1;

            // Shows only litter rows from the same climate region as the land type being edited.
            if (cmId != -1)
                UltraUtilities.ApplyGenericFilter(((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DisplayLayout.Bands[0],
                    "ClimateRegionId",
                    cmId,
                    true);

            // Leaf type comes from the plantation type if one is set, otherwise from the forest
            // type. If both are null, no leaf type filter is added and only the climate filter
            // applies.
            if (this.Data != null)
            {
                if (this.Data.PlantationType != null)
                {
                    UltraUtilities.ApplyGenericFilter(((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DisplayLayout.Bands[0],
                    "LeafType",
                    this.Data.PlantationType.LeafType,
                    true);
                }
                else if (this.Data.ForestType != null)
                {
                    // Reached only when PlantationType is null, so the plantation type always wins
                    // when both are present.
                    UltraUtilities.ApplyGenericFilter(((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DisplayLayout.Bands[0],
                    "LeafType",
                    this.Data.ForestType.LeafType,
                    true);
                }
            }


            // Fallback when no row passes both filters: only the LeafType conditions are cleared,
            // so the climate region filter stays in force. For example, with ClimateRegionId 3 and
            // a leaf type that no region-3 row has, the list shows all region-3 rows. The Exists
            // check guards the case where no leaf type filter was added.
            if ((((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).Rows.FilteredInRowCount == 0)
                && (((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DisplayLayout.Bands[0].ColumnFilters.Exists("LeafType")))
                ((Infragistics.Win.UltraWinGrid.UltraGrid)uddDataList).DisplayLayout.Bands[0].ColumnFilters["LeafType"].ClearFilterConditions();

            // Cleared only at the end, after the data source and every filter change have been
            // made.
            changeGridDataSource = false;
        }

        #endregion

        #region 气候带  初始化

        /// <summary>
        /// Layout of the ecosystem type combo. It shows climate region, eco zone, code and
        /// criteria, with repeated climate regions merged into one cell.
        /// </summary>
        private void uCbxEcosystemType_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            //EcoZone
            //Climate

            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            // With a single band and vertical style, the list appears as a flat table with no
            // child bands.
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;


            //根据内容调整
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;
            // Column widths are measured over all rows in the band and then stretched to fill the
            // width of the grid. Together with AutoFixed row sizing, each row is sized to fit its
            // content.
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;


            // These key and bookkeeping columns stay bound but hidden. They are indexed without an
            // existence check, so the bound list must have all of them.
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["EcoZoneId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;


            // Width 150, left aligned, with the trailing True passed to the helper. The
            // additional-info colour marks this column as descriptive rather than a selectable
            // value.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["ClimateRegion"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            // Adjacent rows with the same climate region are drawn as one merged cell, with the
            // text centred both ways. This groups the eco zones under their region.
            e.Layout.Bands[0].Columns["ClimateRegion"].MergedCellStyle = MergedCellStyle.Always;
            e.Layout.Bands[0].Columns["ClimateRegion"].MergedCellAppearance.TextHAlign = HAlign.Center;
            e.Layout.Bands[0].Columns["ClimateRegion"].MergedCellAppearance.TextVAlign = VAlign.Middle;


            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EcoZone"],
                150,
                HAlign.Left,
                DefaultableBoolean.True);



            // This overload is given no width, so the explicit Width of 40 on the next line sets
            // the narrow code column.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Code"],
                Settings.Default.ColumnColorAdditionalInfo,
                HAlign.Center);
            e.Layout.Bands[0].Columns["Code"].Width = 40;

            // Criteria gets the widest column in this combo, 200, because its text is usually the
            // longest.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Criteria"],
                Settings.Default.ColumnColorAdditionalInfo,
                200,
                HAlign.Left,
                DefaultableBoolean.True);



            // Called after all per-column settings in this handler; every other layout method in
            // this file does the same.
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        #endregion

        #region 树种  初始化

        /// <summary>
        /// Layout of the tree species combo. It shows species first and leaf type second, with
        /// localized captions.
        /// </summary>
        private void uCbxForestType_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;

            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
            //自定义属性设置
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            // Id, Instance and PrimaryIndex are indexed directly and must exist. The four ID
            // columns below are hidden only when present, so the same handler works with bound
            // lists that lack some of them.
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("PlantationSpieceTypeId"))
                e.Layout.Bands[0].Columns["PlantationSpieceTypeId"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("RegionId"))
                e.Layout.Bands[0].Columns["RegionId"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("ClimateDomainId"))
                e.Layout.Bands[0].Columns["ClimateDomainId"].Hidden = true;
            if (e.Layout.Bands[0].Columns.Exists("EcoZoneId"))
                e.Layout.Bands[0].Columns["EcoZoneId"].Hidden = true;

            // The species column keeps the default colour, unlike LeafType below, which uses the
            // additional-info colour, so the species reads as the value being chosen.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Spiece"],
                150,
                HAlign.Left,
                DefaultableBoolean.True);
            // Captions come from the control's localized legend properties. Setting
            // VisiblePosition 0 and 1 fixes the display order whatever the order of the bound
            // properties.
            e.Layout.Bands[0].Columns["Spiece"].Header.Caption = this.LegendPlantSpieceType;
            e.Layout.Bands[0].Columns["Spiece"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["LeafType"],
                Settings.Default.ColumnColorAdditionalInfo,
                200,
                HAlign.Left,
                DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["LeafType"].Header.Caption = this.LegendLeafType;
            e.Layout.Bands[0].Columns["LeafType"].Header.VisiblePosition = 1;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region 洲 初始化

        /// <summary>
        /// Layout of the continent combo. It shows the continent value with a localized caption and
        /// a wide remark column.
        /// </summary>
        private void uCbxContinentType_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            //Remark
            //ContinentTypeValue
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
            //设置自定义属性
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            // ContinentTypeValue gets only a caption and keeps default formatting. Only the Remark
            // column gets the additional-info colour and a width of 200.
            e.Layout.Bands[0].Columns["ContinentTypeValue"].Header.Caption = this.LegendContinentType;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"],
                Settings.Default.ColumnColorAdditionalInfo,
                200,
                HAlign.Left,
                DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = this.LegendRemark;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region 龄级别初始化

        /// <summary>
        /// Layout of the age class combo. It follows the same pattern as the continent combo, with
        /// a 150-wide remark column.
        /// </summary>
        private void uCbxAgeClass_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            // AgeClassValue is the visible value column. Its caption comes from LegendAgeClass.
            e.Layout.Bands[0].Columns["AgeClassValue"].Header.Caption = this.LegendAgeClass;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = this.LegendRemark;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region 蓄积量级别 初始化

        /// <summary>
        /// Layout of the growing stock level combo. Unlike the continent and age class combos, it
        /// also hides a DomainId column.
        /// </summary>
        private void uCbxGrowingStockLevel_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            //Remark
            //GrowingStockLevelValue

            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;
            //设置属性
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            // DomainId is indexed without a check, so the growing stock level list bound to this
            // combo must have that column.
            e.Layout.Bands[0].Columns["DomainId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
            e.Layout.Bands[0].Columns["GrowingStockLevelValue"].Header.Caption = this.LegendGrowingStockLevel;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Remark"].Header.Caption = this.LegendRemark;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        /// <summary>
        /// 林种数据信息维护 初始化 
        /// </summary>
        private void uddDataList_InitializeLayout(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Any sender that is not an UltraGrid is ignored, and then none of the settings below
            // are applied.
            if (!(sender is Infragistics.Win.UltraWinGrid.UltraGrid))
                return;

            ((Infragistics.Win.UltraWinGrid.UltraGrid)sender).DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.ExtendedAutoDrag;

            // Every column is made NoEdit before the specific layout runs, so the drop-down list
            // can only be used for picking rows, never for editing values.
            foreach (UltraGridColumn column in ((Infragistics.Win.UltraWinGrid.UltraGrid)sender).DisplayLayout.Bands[0].Columns)
            {
                column.CellActivation = Activation.NoEdit;
            }

            // Picks the layout from the editor stored in activeUne, so activeUne must be assigned
            // before the grid is rebound. If it matches none of these editors, only the read-only
            // and selection settings above apply.
            if (activeUne == uneCarbonFraction)
                initializeLayout_CarbonFraction(sender, e);
            else if (activeUne == uneRatio)
                initializeLayout_BGB2AGBRatio(sender, e);
            else if (activeUne == uneBCEF)
                initializeLayout_BCEF(sender, e);
            else if (activeUne == uneEF)
                initializeLayout_DOSEMissionFactor(sender, e);
            else if (activeUne == uneAboveGroundBiomass)
                initializeLayout_AboveGroundBiomass(sender, e);
            else if (activeUne == uneAboveGroundGrowthBiomass)
                initializeLayout_AboveGroundGrowthBiomass(sender, e);
            else if (activeUne == uneReferenceCarbonStock)
                initializeLayout_ReferenceCarbonStock(sender, e);
            else if (activeUne == uneLitter)
                initializeLayout_Litter(sender, e);

        }

        #region ***********************   碳固定/影响因子
        /// <summary>
        /// 碳固定/影响因子
        /// </summary>
        private void initializeLayout_CarbonFraction(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            //PartOfTree
            //Fraction

            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;

            // Layout for carbon fraction rows, in the order part of tree, fraction, interval,
            // reference.
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;

            //行、单元格
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;


            // Column headers get two lines so that longer localized captions can wrap instead of
            // widening the columns.
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["DomainId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["PartOfTree"],
                 Settings.Default.ColumnColorAdditionalInfo,
                 150,
                HAlign.Left,
                DefaultableBoolean.True);
            // Explicit VisiblePosition values 0 to 3 set the display order: part of tree,
            // fraction, interval, reference.
            e.Layout.Bands[0].Columns["PartOfTree"].Header.Caption = LegendPartOfTree;
            e.Layout.Bands[0].Columns["PartOfTree"].Header.VisiblePosition = 0;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Fraction"]
                , HAlign.Right
                );

            // Fraction is right aligned with a fixed width of 120. CellMultiLine lets longer
            // values wrap inside the cell.
            e.Layout.Bands[0].Columns["Fraction"].Width = 120;
            e.Layout.Bands[0].Columns["Fraction"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Fraction"].Header.Caption = LegendFraction;
            e.Layout.Bands[0].Columns["Fraction"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"],
                Settings.Default.ColumnColorAdditionalInfo,
                HAlign.Center);

            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 2;
            e.Layout.Bands[0].Columns["Interval"].Width = 100;

            // Reference text is left aligned, 150 wide, and uses the additional-info colour like
            // the other descriptive columns.
            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Reference"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Reference"].Header.Caption = this.LegendReferences;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 3;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region ***********************   地上生物质/BGB/AGB 类型的比例系数
        /// <summary>
        /// 地上生物质/BGB/AGB 类型的比例系数
        /// </summary>
        private void initializeLayout_BGB2AGBRatio(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Layout for below- to above-ground biomass ratio rows, in the order eco zone,
            // species, above-ground biomass, ratio, interval, reference.
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;

            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;

            //行、单元格
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            // The header has two lines, as in the other data-list layouts, so captions can wrap.
            e.Layout.Bands[0].ColHeaderLines = 2;

            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["EcozoneId"].Hidden = true;
            e.Layout.Bands[0].Columns["PlantationTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["EcoZoneName"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            // The eco zone caption comes from getText with a fixed text id, not from a Legend
            // property.
            e.Layout.Bands[0].Columns["EcoZoneName"].Header.Caption = getText(621);
            e.Layout.Bands[0].Columns["EcoZoneName"].Header.VisiblePosition = 0;
            // Consecutive rows of the same eco zone merge into one cell, so the species and ratio
            // rows appear grouped under their zone.
            e.Layout.Bands[0].Columns["EcoZoneName"].MergedCellStyle = MergedCellStyle.Always;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Spiece"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Spiece"].Header.Caption = this.LegendSpiece;
            e.Layout.Bands[0].Columns["Spiece"].Header.VisiblePosition = 1;


            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["AboveGroundBiomass"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["AboveGroundBiomass"].Header.Caption = this.LegendAGBiomass;
            e.Layout.Bands[0].Columns["AboveGroundBiomass"].Header.VisiblePosition = 2;


            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Ratio"]
                , HAlign.Right);

            // Ratio is the value column: right aligned, 140 wide and multi-line, at position 3
            // after the three descriptive columns.
            e.Layout.Bands[0].Columns["Ratio"].Width = 140;
            e.Layout.Bands[0].Columns["Ratio"].CellMultiLine = DefaultableBoolean.True;
            e.Layout.Bands[0].Columns["Ratio"].Header.Caption = this.LegendRatio;
            e.Layout.Bands[0].Columns["Ratio"].Header.VisiblePosition = 3;


            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"],
                Settings.Default.ColumnColorAdditionalInfo,
                HAlign.Center);

            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 4;
            e.Layout.Bands[0].Columns["Interval"].Width = 100;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Reference"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);
            e.Layout.Bands[0].Columns["Reference"].Header.Caption = this.LegendReferences;
            e.Layout.Bands[0].Columns["Reference"].Header.VisiblePosition = 5;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region ***********************   生物量扩展因子
        /// <summary>
        /// 生物量扩展因子
        /// </summary>
        private void initializeLayout_BCEF(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Layout for biomass conversion and expansion factor (BCEF) rows, in the order
            // species, BCEF type, growing stock level, value, interval.
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;

            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;

            //行、单元格
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            e.Layout.Bands[0].ColHeaderLines = 2;

            // Hidden columns here are the climate region, forest type, BCEF type and level IDs,
            // plus Id and PrimaryIndex. Each is indexed directly, so the bound list must have all
            // six.
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["ForestTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["BCEFTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["LevelId"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;


            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Spiece"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Spiece"].Header.Caption = this.LegendSpiece;
            e.Layout.Bands[0].Columns["Spiece"].Header.VisiblePosition = 0;
            // Species and BCEF type both merge cells. Rows for one species and type then form one
            // block, and each growing stock level and its value appear on separate lines.
            e.Layout.Bands[0].Columns["Spiece"].MergedCellStyle = MergedCellStyle.Always;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["BCEFTypeLegend"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["BCEFTypeLegend"].Header.Caption = this.LegendBCEFType;
            e.Layout.Bands[0].Columns["BCEFTypeLegend"].Header.VisiblePosition = 1;
            // BCEFTypeLegend has the display text of the BCEF type. Its numeric BCEFTypeId is
            // hidden above.
            e.Layout.Bands[0].Columns["BCEFTypeLegend"].MergedCellStyle = MergedCellStyle.Always;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["GrowingStockLevelValue"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["GrowingStockLevelValue"].Header.Caption = this.LegendGrowingStockLevel;
            e.Layout.Bands[0].Columns["GrowingStockLevelValue"].Header.VisiblePosition = 2;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"]
                , HAlign.Right);
            e.Layout.Bands[0].Columns["Value"].Width = 120;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;
            // Format argument {1} is the localized label and {0} is the newline, so the unit goes
            // on a second header line that fits the two header lines set above. For example, the
            // label "Value" gives "Value" over "(t / m3 wood volume)".
            e.Layout.Bands[0].Columns["Value"].Header.Caption = string.Format("{1}{0} (t / m3 wood volume)", Environment.NewLine, LegendValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 3;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Interval"],
                Settings.Default.ColumnColorAdditionalInfo,
                HAlign.Center);
            e.Layout.Bands[0].Columns["Interval"].Header.Caption = LegendInterval;
            e.Layout.Bands[0].Columns["Interval"].Header.VisiblePosition = 4;

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion

        #region ***********************   参考碳固定量值 碳固定影响因子参考值
        /// <summary>
        /// 参考碳固定量值 碳固定影响因子参考值
        /// </summary>
        private void initializeLayout_ReferenceCarbonStock(object sender, Infragistics.Win.UltraWinGrid.InitializeLayoutEventArgs e)
        {
            // Layout for reference soil carbon stock rows: soil type, value in t C per hectare,
            // then remark.
            e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
            e.Layout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;

            e.Layout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.Vertical;

            //行、单元格
            e.Layout.Override.RowSizing = RowSizing.AutoFixed;

            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;

            e.Layout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;

            e.Layout.Bands[0].ColHeaderLines = 2;

            // The climate region and soil type keys stay bound but hidden. Filtering or matching
            // can still use them while the readable SoilTypeName is shown.
            e.Layout.Bands[0].Columns["Id"].Hidden = true;
            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["SoilTypeId"].Hidden = true;
            e.Layout.Bands[0].Columns["Instance"].Hidden = true;
            e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

            e.Layout.Bands[0].Columns["ClimateRegionId"].Hidden = true;
            e.Layout.Bands[0].Columns["SoilTypeId"].Hidden = true;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["SoilTypeName"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["SoilTypeName"].Header.Caption = this.getText(797);
            e.Layout.Bands[0].Columns["SoilTypeName"].Header.VisiblePosition = 0;
            // Merging groups consecutive rows of the same soil type into one cell.
            e.Layout.Bands[0].Columns["SoilTypeName"].MergedCellStyle = MergedCellStyle.Always;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Value"]
                , HAlign.Right);
            e.Layout.Bands[0].Columns["Value"].Width = 100;
            e.Layout.Bands[0].Columns["Value"].CellMultiLine = DefaultableBoolean.True;
            // As in the BCEF layout, the unit goes on a second header line below the localized
            // label, here "(t C / ha)".
            e.Layout.Bands[0].Columns["Value"].Header.Caption = string.Format("{1}{0}(t C / ha)", Environment.NewLine, LegendValue);
            e.Layout.Bands[0].Columns["Value"].Header.VisiblePosition = 1;

            UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"],
                Settings.Default.ColumnColorAdditionalInfo,
                150,
                HAlign.Left,
                DefaultableBoolean.True);

            e.Layout.Bands[0].Columns["Remark"].Header.Caption = this.LegendRemark;
            e.Layout.Bands[0].Columns["Remark"].Header.VisiblePosition = 2;

            // ApplyStyle2Grid is applied last here too.
            UltraUtilities.ApplyStyle2Grid(sender, null);
        }
        #endregion
    }
}
