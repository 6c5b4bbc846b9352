/*
 * Builds a read-only grid report and an Excel header for land-area activity data and CO2, CH4 and
 * N2O emissions per IPCC category, backed by a DataTable that the handler gives its own schema.
 * InitializeDataSource must run before the grid binds, because the layout and row code look up
 * columns by the names CreateColumns4DataSource creates. Rows flagged as aggregated get their four
 * value cells from ComputeAggregatedValues. That method adds up every non-aggregated row that
 * isChild places below the row's IPCC code in the category tree. The grid layout and the Excel
 * header share the same two-level structure: Categories, then Activity data (area), then Emissions
 * split into CO2, CH4 and N2O.
 */
using System;
using System.Drawing;
using System.Data;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Excel;

using static PRILANIX.Managers;
using System.Windows.Forms;

namespace PRILANIX
{
    public class BackgroundAFOLUCrateReportHandler33 : AbstractCrateReportHandler
    {
        /// <summary>
        /// Only stores the table here; its columns are not created until InitializeDataSource runs.
        /// </summary>
        public BackgroundAFOLUCrateReportHandler33( string reportName, DataTable dataSource, Action loopMethod )
            : base( 3, reportName, loopMethod )
        {
            this.DataSource = dataSource;
        }

        //
        // public properties
        //

        public override string TabText
        {
            get
            {
                return getText( 1378 );
            }
        }

        //
        // private properties
        //

        private string Categories
        {
            get
            {
                return getText( 481 );
            }
        }

        private string MissingValue
        {
            get
            {
                return getText( 166 );
            }
        }

        private string ActivityData
        {
            get
            {
                return getText( 551 );
            }
        }

        private string Emissions
        {
            get
            {
                return getText( 311 );
            }
        }

        private string EmissionsWithAddLabel
        {
            get
            {
                return string.Format( "{0} (3)", this.Emissions );
            }
        }

        private string LegendArea
        {
            get
            {
                return string.Format( "{0} (ha)", getText( 895 ) );
            }
        }




        /// <summary>
        /// A null table is left alone. Otherwise the table is cleared and rebuilt with this
        /// report's columns, and AcceptChanges then marks it unchanged.
        /// </summary>
        public override void InitializeDataSource()
        {
            if ( null == this.DataSource )
                return;

            CreateColumns4DataSource();

            this.DataSource.AcceptChanges();
        } //- InitializeDataSource


        /// <summary>
        /// Merged region arguments are zero-based first row, first column, last row, last column.
        /// So the header takes Excel rows 2 and 3 under the year line in A1. Categories spans
        /// A2:A3, activity data is B2 with the area unit in B3, and Emissions spans C2:E2 over the
        /// gas labels in C3:E3. Single-cell regions are used only so each header cell gets the same
        /// back and fore colors.
        /// </summary>
        public override void CreateHeader( Infragistics.Excel.Worksheet ws, Color headerBackColor, Color headerForeColor )
        {
            WorksheetMergedCellsRegion region = null;

            ws.GetCell( "A1" ).Value = getText( 91 ) + ": " + SharedItems.Instance.CurrentInventory.Year;

            region = ws.MergedCellsRegions.Add( 1, 0, 2, 0 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = this.Categories;

            region = ws.MergedCellsRegions.Add( 1, 1, 1, 1 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = this.ActivityData;


            region = ws.MergedCellsRegions.Add( 1, 2, 1, 4 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = this.Emissions;



            region = ws.MergedCellsRegions.Add( 2, 1, 2, 1 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = this.LegendArea;


            region = ws.MergedCellsRegions.Add( 2, 2, 2, 2 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = @"CO2 (Gg)";

            region = ws.MergedCellsRegions.Add( 2, 3, 2, 3 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = @"CH4 (Gg)";

            region = ws.MergedCellsRegions.Add( 2, 4, 2, 4 );
            UltraUtilities.SetCellFormat( region.CellFormat, headerBackColor, headerForeColor );
            region.Value = @"N2O (Gg)";

        } //- CreateHeader



        /// <summary>
        /// Any value other than "export" builds the on-screen group layout. In export, groups are
        /// skipped and only widths, colors and alignment are set.
        /// </summary>
        public override void InitializeLayout( InitializeLayoutEventArgs e, string initializationType )
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.RowSizing = RowSizing.AutoFree;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;


            // Column headers are hidden and replaced by a two-level group tree. The top groups
            // grp0, grp1 and grp2 carry the first header row, and their child groups carry the
            // unit labels. This mirrors the rows that CreateHeader writes to Excel.
            if ( "export" != initializationType )
            {
                e.Layout.Bands[0].RowLayoutStyle = RowLayoutStyle.GroupLayout;
                e.Layout.Bands[0].ColHeadersVisible = false;

                e.Layout.Bands[0].Groups.Add( "grp0", "" );
                e.Layout.Bands[0].Groups.Add( "grp1", this.ActivityData );
                e.Layout.Bands[0].Groups.Add( "grp2", this.Emissions );

                UltraGridGroup group = null;

                group = e.Layout.Bands[0].Groups.Add( "grpCategories", this.Categories );
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups[ "grp0" ];

                group = e.Layout.Bands[0].Groups.Add( "grpArea", this.LegendArea );
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups[ "grp1" ];

                group = e.Layout.Bands[0].Groups.Add( "grpCO2", "CO2 (Gg)" );
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups[ "grp2" ];

                group = e.Layout.Bands[0].Groups.Add( "grpCH4", "CH4 (Gg)" );
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups[ "grp2" ];

                group = e.Layout.Bands[0].Groups.Add( "grpN2O", "N2O (Gg)" );
                group.RowLayoutGroupInfo.ParentGroup = e.Layout.Bands[0].Groups[ "grp2" ];
            }


            //
            // hide
            //
            e.Layout.Bands[0].Columns[ "ipcc_code" ].Hidden = true;
            // Internal and note-key columns stay in the table because the row logic reads
            // ipcc_level and aggregated, and aggregation reads ipcc_code. They are just not shown.
            e.Layout.Bands[0].Columns[ "ipcc_level" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "aggregated" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "e_nk_co2" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "e_nk_ch4" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "e_nk_n2o" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "a_nk_co2" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "a_nk_ch4" ].Hidden = true;
            e.Layout.Bands[0].Columns[ "a_nk_n2o" ].Hidden = true;

            if ( "export" != initializationType )
            {
                // A column is placed in the group layout by setting its parent group. The target
                // group must already exist, which the block above guarantees for the non-export
                // case.
                e.Layout.Bands[0].Columns[ "category" ].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[ 0 ].Groups[ "grpCategories" ];

                UltraUtilities.SetColumnFormat( e.Layout.Bands[ 0 ].Columns[ "category" ], Color.LightGray );
            }
            else
            {
                UltraUtilities.SetColumnFormat( e.Layout.Bands[ 0 ].Columns[ "category" ], Color.LightGray, 300, 300 );
            }


            if ( "export" != initializationType )
            {
                e.Layout.Bands[ 0 ].Columns[ "area" ].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[ 0 ].Groups[ "grpArea" ];
            }

            UltraUtilities.SetColumnFormat( e.Layout.Bands[ 0 ].Columns[ "area" ], Color.Silver, 70, HAlign.Right );


            if ( "export" != initializationType )
            {
                e.Layout.Bands[ 0 ].Columns[ "em_co2" ].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[ 0 ].Groups[ "grpCO2" ];
            }

            UltraUtilities.SetColumnFormat( e.Layout.Bands[ 0 ].Columns[ "em_co2" ], Color.Silver, 70, HAlign.Right );


            if ( "export" != initializationType )
            {
                e.Layout.Bands[ 0 ].Columns[ "em_ch4" ].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[ 0 ].Groups[ "grpCH4" ];
            }

            UltraUtilities.SetColumnFormat( e.Layout.Bands[ 0 ].Columns[ "em_ch4" ], Color.Silver, 70, HAlign.Right );


            if ( "export" != initializationType )
            {
                e.Layout.Bands[ 0 ].Columns[ "em_n2o" ].RowLayoutColumnInfo.ParentGroup = e.Layout.Bands[ 0 ].Groups[ "grpN2O" ];
            }

            UltraUtilities.SetColumnFormat( e.Layout.Bands[ 0 ].Columns[ "em_n2o" ], Color.Silver, 70, HAlign.Right );





            // The style pass runs here, after every column is placed, so that aggregated rows are
            // restyled on top of the grid-wide style.
            if ( "export" != initializationType )
            {
                ApplyStyleToGrid( e.Layout.Grid, null );

                e.Layout.Bands[ 0 ].Groups[ "grp0" ].RowLayoutGroupInfo.ActualLabelSize = new Size( 0, 30 );
                e.Layout.Bands[ 0 ].Groups[ "grpCategories" ].RowLayoutGroupInfo.ActualLabelSize = new Size( 0, 50 );
            }
        } //- InitializeLayout


        /// <summary>
        /// Reads ipcc_level and aggregated with direct casts, so every row must carry non-null
        /// values in both columns, or the cast throws.
        /// </summary>
        public override void InitializeRow( InitializeRowEventArgs e )
        {
            DataRowView drv = (DataRowView)e.Row.ListObject;

            // Categories at level 1 or below are drawn in bold as section headings.
            if ( (int)e.Row.Cells[ "ipcc_level" ].Value <= 1 )
            {
                e.Row.Cells[ "category" ].Appearance.FontData.Bold = DefaultableBoolean.True;
            }

            // Aggregated rows hold computed totals, so their value cells get the computed-cell
            // style and are disabled. Other rows are switched back on, which matters when a row is
            // initialized again after its flag changes.
            if ( (bool)e.Row.Cells[ "aggregated" ].Value )
            {
                ApplyStyleToCell( e.Row.Cells[ "area" ] );
                e.Row.Cells[ "area" ].Activation = Activation.Disabled;

                ApplyStyleToCell( e.Row.Cells[ "em_co2" ] );
                e.Row.Cells[ "em_co2" ].Activation = Activation.Disabled;

                ApplyStyleToCell( e.Row.Cells[ "em_ch4" ] );
                e.Row.Cells[ "em_ch4" ].Activation = Activation.Disabled;

                ApplyStyleToCell( e.Row.Cells[ "em_n2o" ] );
                e.Row.Cells[ "em_n2o" ].Activation = Activation.Disabled;
            }
            else
            {
                EnableCell( e.Row.Cells[ "area" ] );
                EnableCell( e.Row.Cells[ "em_co2" ] );
                EnableCell( e.Row.Cells[ "em_ch4" ] );
                EnableCell( e.Row.Cells[ "em_n2o" ] );
            }

            // The area column is typed as object, so a row may hold text there instead of a
            // number. Such text is shown in red bold, and sum skips it when totals are built.
            if ( null != e.Row.Cells[ "area" ].Value &&
                e.Row.Cells[ "area" ].Value is string )
            {
                e.Row.Cells[ "area" ].Appearance.ForeColor = Color.Red;
                e.Row.Cells[ "area" ].Appearance.FontData.Bold = DefaultableBoolean.True;
            }
        } //- InitializeRow


        public override void SaveChanges()
        {
        } //- SaveChanges


        /// <summary>
        /// The same display format is applied to the area column and all three emission columns.
        /// The category column is not affected.
        /// </summary>
        public override void SetColumnFormat( ColumnsCollection columnsCollection, string format )
        {
            columnsCollection[ "area" ].Format = format;
            columnsCollection[ "em_co2" ].Format = format;
            columnsCollection[ "em_ch4" ].Format = format;
            columnsCollection[ "em_n2o" ].Format = format;
        } //- SetColumnFormat


        /// <summary>
        /// The generic grid style is applied first. Then, for a bound UltraGrid, each top-level row
        /// flagged as aggregated gets the computed-cell style again so totals stay visually
        /// distinct. Any other sender only receives the generic style.
        /// </summary>
        public override void ApplyStyleToGrid( object sender, AppPreferencesChangedEventArgs args )
        {
            UltraUtilities.ApplyStyle2Grid( sender, args );

            if ( sender is UltraGrid )
            {
                UltraGrid grid = (UltraGrid)sender;

                if ( null != grid.DataSource )
                {
                    foreach ( UltraGridRow row in grid.Rows )
                    {
                        if ( (bool)row.Cells[ "aggregated" ].Value )
                        {
                            ApplyStyleToCell( row.Cells[ "area" ] );
                            ApplyStyleToCell( row.Cells[ "em_co2" ] );
                            ApplyStyleToCell( row.Cells[ "em_ch4" ] );
                            ApplyStyleToCell( row.Cells[ "em_n2o" ] );
                        }
                    }
                }
            }
        } //- ApplyStyleToGrid

        /// <summary>
        /// Each aggregated row is reset with setDefaultValue and then filled from its descendants.
        /// Only non-aggregated rows ever contribute, so the result does not depend on the order of
        /// aggregated rows in the table. A nested total is rebuilt from the leaf rows rather than
        /// from another total.
        /// </summary>
        protected override void ComputeAggregatedValues()
        {
            for ( int i = 0; i < DataSource.Rows.Count; i++ )
            {
                if ( (bool)DataSource.Rows[ i ][ "aggregated" ] )
                {
                    setDefaultValue( DataSource.Rows[ i ], "area" );
                    setDefaultValue( DataSource.Rows[ i ], "em_co2" );
                    setDefaultValue( DataSource.Rows[ i ], "em_ch4" );
                    setDefaultValue( DataSource.Rows[ i ], "em_n2o" );
                    ComputeAggregatedValue4Row( (string)DataSource.Rows[ i ][ "ipcc_code" ], DataSource.Rows[ i ] );
                }
            }
        } //- ComputeAggregatedValues


        //
        // helpers
        //

        private void CreateColumns4DataSource()
        {
            if ( null == this.DataSource )
                return;

            // Rows are cleared before columns, and the rebuilt schema replaces whatever columns
            // the caller's table had. The order of the Add calls below sets the column order the
            // grid shows.
            this.DataSource.Clear();
            this.DataSource.Columns.Clear();

            DataColumn column = null;

            //
            // activity data
            //
            column = new DataColumn( "category", Type.GetType( "System.String" ) );
            column.Caption = "Categories";
            column.AllowDBNull = false;
            this.DataSource.Columns.Add( column );


            // Typed as object rather than double so that an area cell can hold text as well as a
            // number. InitializeRow and sum both test for that case.
            column = new DataColumn( "area", Type.GetType( "System.Object" ) );
            column.Caption = "Area";
            DataSource.Columns.Add( column );

            //
            // emissions
            //
            column = new DataColumn( "em_co2", Type.GetType( "System.Double" ) );
            column.Caption = "Emissions CO2";
            DataSource.Columns.Add( column );

            column = new DataColumn( "em_ch4", Type.GetType( "System.Double" ) );
            column.Caption = "Emissions CH4";
            DataSource.Columns.Add( column );

            column = new DataColumn( "em_n2o", Type.GetType( "System.Double" ) );
            column.Caption = "Emissions N2O";
            DataSource.Columns.Add( column );

            //
            // note keys
            //
            column = new DataColumn( "e_nk_co2", Type.GetType( "System.String" ) );  // Emissions
            // Note-key columns default to an empty string rather than DBNull, so a new row has
            // empty text in them.
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add( column );

            column = new DataColumn( "e_nk_ch4", Type.GetType( "System.String" ) );
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add( column );

            column = new DataColumn( "e_nk_n2o", Type.GetType( "System.String" ) );
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add( column );

            column = new DataColumn( "a_nk_co2", Type.GetType( "System.String" ) );  // Activity data
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add( column );

            column = new DataColumn( "a_nk_ch4", Type.GetType( "System.String" ) );
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add( column );

            column = new DataColumn( "a_nk_n2o", Type.GetType( "System.String" ) );
            column.DefaultValue = string.Empty;
            DataSource.Columns.Add( column );

            //
            // internals
            //
            column = new DataColumn( "ipcc_code", Type.GetType( "System.String" ) );
            DataSource.Columns.Add( column );

            column = new DataColumn( "ipcc_level", Type.GetType( "System.Int32" ) );
            DataSource.Columns.Add( column );

            // AllowDBNull stays at its default here. Callers filling rows must still set this
            // flag, because InitializeRow, ApplyStyleToGrid and the aggregation code all cast it
            // straight to bool.
            column = new DataColumn( "aggregated", Type.GetType( "System.Boolean" ) );
            DataSource.Columns.Add( column );
        } //- CreateColumns4DataSource


        /// <summary>
        /// Colors and gradient come from the application settings, so a change to those settings
        /// shows up the next time the style pass runs.
        /// </summary>
        private void ApplyStyleToCell( UltraGridCell cell )
        {
            cell.Appearance.ForeColor = Properties.Settings.Default.GridComputedCellTextColor;
            cell.Appearance.BackColor = Properties.Settings.Default.GridComputedCellBackColor1;
            cell.Appearance.BackColor2 = Properties.Settings.Default.GridComputedCellBackColor2;
            cell.Appearance.BackGradientStyle = Properties.Settings.Default.GridComputedCellGradientStyle;
        } //- ApplyStyleToCell


        /// <summary>
        /// Scans the whole table for each aggregated row, so the cost grows with the square of the
        /// row count. It also does a category tree walk for each non-aggregated row.
        /// </summary>
        public void ComputeAggregatedValue4Row( string aggIpccCode, DataRow aggRow )
        {
            DataRow row = null;
            for ( int i = 0; i < DataSource.Rows.Count; i++ )
            {
                row = DataSource.Rows[ i ];
                // The aggregated test comes first, so isChild and its tree lookups run only for
                // rows that can contribute.
                if ( ( false == (bool)row[ "aggregated" ] ) &&
                    isChild( aggIpccCode, (string)row[ "ipcc_code" ] ) )
                {
                    sum( aggRow, row, "area" );
                    sum( aggRow, row, "em_co2" );
                    sum( aggRow, row, "em_ch4" );
                    sum( aggRow, row, "em_n2o" );
                }
            }
        } //- ComputeAggregatedValue4Row


        /// <summary>
        /// A child value is used only when it is neither DBNull nor text. So a text area value or
        /// an empty cell in a child row leaves the aggregate cell unchanged. When it is used, both
        /// sides are converted to double before being stored.
        /// </summary>
        private void sum( DataRow aggRow, DataRow addRow, string columnName )
        {
            if ( DBNull.Value != addRow[ columnName ] &&
                false == ( addRow[ columnName ] is string ) )
            {
                aggRow[ columnName ] =
                    ( DBNull.Value == aggRow[ columnName ] ?
                        0.0 :
                        Convert.ToDouble( aggRow[ columnName ] ) + Convert.ToDouble( addRow[ columnName ] ) );
            }
        } //- sum


        /// <summary>
        /// Walks down the category tree starting at the parent code. For each item listed under the
        /// parent, it checks whether the child code contains that item's code. An exact match
        /// returns true; otherwise the search continues below that item. Only the first item whose
        /// code is contained in the child code is followed. The result is false when no listed item
        /// matches, including when the parent has no items.
        /// </summary>
        private bool isChild( string ipccParentCode, string ipccChildCode )
        {
            foreach ( IpccCategory item in MngIpccCategory.GetItems( "TreeIndex", ipccParentCode ) )
            {
                if ( ipccChildCode.Contains( item.IpccCode ) )
                {
                    // Recursion stops either at an exact match or when a level has no item
                    // contained in the child code.
                    return ( ipccChildCode.Equals( item.IpccCode ) ? true : isChild( item.IpccCode, ipccChildCode ) );
                }
            }
            return false;
        } //- isChild
    }
}
