/*
 * Shows land types as parent rows in an UltraGrid, with the initial areas of their custom land
 * types as child rows, and lets the user edit and save those areas. On Load the adapter shapes
 * both DataTables and fills the land-type table. A relation on abbr/table_abbr then links the two
 * tables, and OnActivate fills the child table and binds the DataSet to the grid. Saving sends
 * each modified child row to the host through UpdateInitialArea and writes the outcome into the
 * hidden update_state column, which the grid turns into a status image and tooltip. Undo discards
 * pending edits and Close raises CloseWindow for the host.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Spirit.TranslationManager;
using MimeVex.Common.Comparers;

using PRILANIX.Properties;

namespace PRILANIX
{
    /// <summary>
    /// User control that exposes IValidator through Valid. The host supplies the
    /// CustomLandTypeInitialAreaAdapter used for all data access and subscribes to
    /// UpdateInitialArea and CloseWindow.
    /// </summary>
    public class ucLandTypeInitialArea : UserControl, IValidator
    {
        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox gbxLandTypeData;
        private Infragistics.Win.UltraWinGrid.UltraGrid uGrid;
        private Infragistics.Win.Misc.UltraValidator uvCropland;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnUndo;
        private System.Windows.Forms.Button btnClose;
        /// <summary>
        /// Holds tbl_land_type and tbl_clt_initial_area and is created in the constructor, not the
        /// designer. The grid binds to the whole DataSet, so the relation between the tables shows
        /// up as a child band.
        /// </summary>
        private System.Data.DataSet dsCustomLandTypes;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Misc.ValidationGroup validationGroup1 = new Infragistics.Win.Misc.ValidationGroup("vgCropland");
            this.uGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.gbxLandTypeData = new System.Windows.Forms.GroupBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnUndo = new System.Windows.Forms.Button();
            this.uvCropland = new Infragistics.Win.Misc.UltraValidator(this.components);
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.uGrid)).BeginInit();
            this.gbxLandTypeData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uvCropland)).BeginInit();
            this.SuspendLayout();
            // 
            // uGrid
            // 
            this.uGrid.CausesValidation = false;
            appearance1.BackColor = System.Drawing.Color.White;
            this.uGrid.DisplayLayout.Appearance = appearance1;
            this.uGrid.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ResizeAllColumns;
            appearance2.BackColor = System.Drawing.SystemColors.InactiveCaption;
            appearance2.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            this.uGrid.DisplayLayout.CaptionAppearance = appearance2;
            this.uGrid.DisplayLayout.ColumnChooserEnabled = Infragistics.Win.DefaultableBoolean.False;
            this.uGrid.DisplayLayout.GroupByBox.Hidden = true;
            this.uGrid.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.uGrid.DisplayLayout.Override.AllowColMoving = Infragistics.Win.UltraWinGrid.AllowColMoving.NotAllowed;
            this.uGrid.DisplayLayout.Override.AllowColSwapping = Infragistics.Win.UltraWinGrid.AllowColSwapping.NotAllowed;
            this.uGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.uGrid.DisplayLayout.Override.AllowGroupBy = Infragistics.Win.DefaultableBoolean.False;
            this.uGrid.DisplayLayout.Override.AllowGroupMoving = Infragistics.Win.UltraWinGrid.AllowGroupMoving.NotAllowed;
            this.uGrid.DisplayLayout.Override.AllowGroupSwapping = Infragistics.Win.UltraWinGrid.AllowGroupSwapping.NotAllowed;
            this.uGrid.DisplayLayout.Override.AllowMultiCellOperations = Infragistics.Win.UltraWinGrid.AllowMultiCellOperation.None;
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.uGrid.DisplayLayout.Override.CardAreaAppearance = appearance3;
            this.uGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.Edit;
            this.uGrid.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance4.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.FontData.BoldAsString = "True";
            appearance4.FontData.Name = "Arial";
            appearance4.FontData.SizeInPoints = 10F;
            appearance4.ForeColor = System.Drawing.Color.White;
            appearance4.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.uGrid.DisplayLayout.Override.HeaderAppearance = appearance4;
            appearance5.BackColor = System.Drawing.Color.FromArgb(168, 167, 191);
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(112, 111, 145);
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.uGrid.DisplayLayout.Override.RowSelectorAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackColor2 = System.Drawing.SystemColors.InactiveCaptionText;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.None;
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.uGrid.DisplayLayout.Override.SelectedRowAppearance = appearance6;
            this.uGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.uGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uGrid.Location = new System.Drawing.Point(3, 16);
            this.uGrid.Name = "uGrid";
            this.uGrid.Size = new System.Drawing.Size(643, 194);
            this.uGrid.TabIndex = 62;
            this.uGrid.UpdateMode = Infragistics.Win.UltraWinGrid.UpdateMode.OnRowChangeOrLostFocus;
            this.uGrid.AfterCellUpdate += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.uGrid_AfterCellUpdate);
            this.uGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.uGrid_InitializeLayout);
            this.uGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.uGrid_InitializeRow);
            // 
            // gbxLandTypeData
            // 
            this.gbxLandTypeData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxLandTypeData.Controls.Add(this.uGrid);
            this.gbxLandTypeData.Location = new System.Drawing.Point(0, 0);
            this.gbxLandTypeData.Name = "gbxLandTypeData";
            this.gbxLandTypeData.Size = new System.Drawing.Size(649, 213);
            this.gbxLandTypeData.TabIndex = 37;
            this.gbxLandTypeData.TabStop = false;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(394, 219);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(80, 28);
            this.btnSave.TabIndex = 63;
            this.btnSave.Text = "&Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnUndo
            // 
            this.btnUndo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUndo.Location = new System.Drawing.Point(480, 219);
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.Size = new System.Drawing.Size(80, 28);
            this.btnUndo.TabIndex = 64;
            this.btnUndo.Text = "&Undo";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Click += new System.EventHandler(this.btnDiscard_Click);
            // 
            // uvCropland
            // 
            this.uvCropland.ErrorImagePadding = 3;
            this.uvCropland.ErrorImageSize = new System.Drawing.Size(15, 15);
            validationGroup1.Key = "vgCropland";
            this.uvCropland.ValidationGroups.Add(validationGroup1);
            this.uvCropland.ValidationTrigger = Infragistics.Win.Misc.ValidationTrigger.Programmatic;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(566, 219);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 28);
            this.btnClose.TabIndex = 65;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ucLandTypeInitialArea
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.gbxLandTypeData);
            this.Controls.Add(this.btnUndo);
            this.Name = "ucLandTypeInitialArea";
            this.Size = new System.Drawing.Size(649, 250);
            this.Load += new System.EventHandler(this.ucLandTypeInitialArea_Load);
            ((System.ComponentModel.ISupportInitialize)(this.uGrid)).EndInit();
            this.gbxLandTypeData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uvCropland)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private bool initData { get; set; }

        private bool valid = true;
        /// <summary>
        /// Each read resets the flag to true, runs validateAllControls and returns the flag. The
        /// flag turns false only if uvCropland raises ValidationError in between, which
        /// uvCropland_ValidationError handles.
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

        /// <summary>
        /// Checks only the initial-area table for pending changes; land-type rows cannot be edited
        /// in the grid.
        /// </summary>
        public bool DirtyData
        {
            get { return TableUtilities.HasDirtyData(dsCustomLandTypes.Tables[TBL_CLT_INITIAL_AREA]); }
        }

        private CustomLandTypeInitialAreaAdapter Adapter { get; set; }

        /// <summary>
        /// The table names also serve as band keys in the grid. The child band takes the relation
        /// name as its key, so the layout and row handlers test REL_LT_CLT rather than
        /// TBL_CLT_INITIAL_AREA.
        /// </summary>
        private const string TBL_LAND_TYPE = "tbl_land_type";
        private const string TBL_CLT_INITIAL_AREA = "tbl_clt_initial_area";
        private const string REL_LT_CLT = "relLandTypeInitialArea";

        /// <summary>
        /// Raised by executeUpdate once for each modified row on save. The UpdateInitialAreaResult
        /// it yields decides whether the row is accepted or marked as failed.
        /// </summary>
        public event Func<UpdateInitialAreaResult, UpdateArgs> UpdateInitialArea;

        public event Action CloseWindow;

        /// <summary>
        /// Fixed captions that do not go through the translator, unlike the Legend properties
        /// further down.
        /// </summary>
        private string CroplandTypeName
        {
            get { return "Cropland Type"; }
        }

        private string Description
        {
            get { return "Description"; }
        }

        private string AgricultureSystemName
        {
            get { return "Agricultural System"; }
        }

        private string FactorTypeName
        {
            get { return "Factor Type"; }
        }

        private string RegionName
        {
            get { return "Region Name"; }
        }

        private string EcoRegion
        {
            get { return "Eco Region"; }
        }

        private string AGBiomass
        {
            get { return "Above-Ground Biomass"; }
        }

        private string Range
        {
            get { return "Range"; }
        }

        private string References
        {
            get { return "References"; }
        }

        private string Level
        {
            get { return "Level"; }
        }

        private string TemperatureRegime
        {
            get { return "Temperature Regime"; }
        }

        private string MoistureRegime
        {
            get { return "Moisture Regime"; }
        }

        private string Default
        {
            get { return "Default"; }
        }

        private string Error
        {
            get { return "Error"; }
        }

        /// <summary>
        /// Header captions are looked up by text id on every read. On a TranslationException,
        /// getText returns the exception message instead.
        /// </summary>
        private string LegendLandTypeName
        {
            get { return getText(794); }
        }

        private string LegendCustomLandTypeName
        {
            get { return getText(1537); }
        }

        private string LegendInitialArea
        {
            get { return getText(1538); }
        }

        private string LegendUpdatePicture
        {
            get { return getText(1539); }
        }

        /// <summary>
        /// Order matters here. InitializeComponent must create the buttons before
        /// setLabelByTheLanguage sets their text. The two empty tables are added by name so the
        /// Load handler can hand them to the adapter.
        /// </summary>
        public ucLandTypeInitialArea(CustomLandTypeInitialAreaAdapter adapter)
        {
            InitializeComponent();

            setLabelByTheLanguage();

            Adapter = adapter;
            uvCropland.ValidationError += new ValidationErrorHandler(uvCropland_ValidationError);

            dsCustomLandTypes = new DataSet();
            dsCustomLandTypes.Tables.Add(new DataTable(TBL_LAND_TYPE));
            dsCustomLandTypes.Tables.Add(new DataTable(TBL_CLT_INITIAL_AREA));

            initData = false;
        }

        /// <summary>
        /// Refills the child table and rebinds the grid. It relies on the tables and the relation
        /// that the Load handler sets up before calling it; because it is public, it can be called
        /// again to refresh the data.
        /// </summary>
        public void OnActivate()
        {
            //fill data
            Adapter.FillCustomLandTypeData(dsCustomLandTypes.Tables[TBL_CLT_INITIAL_AREA]);

            //Initialize grid
            uGrid.DataSource = dsCustomLandTypes;
        }

        /// <summary>
        /// Falls back to the exception text, so a missing translation shows up as a label instead
        /// of throwing.
        /// </summary>
        public string getText(int id)
        {
            try
            {
                return Program.Translator.getTextByID(id);
            }
            catch (TranslationException e)
            {
                return e.Message;
            }
        }

        /// <summary>
        /// Looks up the text by the control's full path, as built by UltraUtilities.getFullPath.
        /// </summary>
        public string getText(Control ctrl)
        {
            try
            {
                return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException e)
            {
                return e.Message;
            }
        }

        private void setLabelByTheLanguage()
        {
            btnSave.Text = getText(571);
            btnUndo.Text = getText(832);
            btnClose.Text = getText(398);
        }

        /// <summary>
        /// Sets the display and value members, and attaches the change handler only when one is
        /// given.
        /// </summary>
        private void SetUltraCombo(UltraCombo uCbx, string displayMember, string valueMember, System.EventHandler eventHandler)
        {
            uCbx.DisplayMember = displayMember;
            uCbx.ValueMember = valueMember;

            if (eventHandler != null)
            {
                uCbx.ValueChanged += eventHandler;
            }
        }

        #region Events Section


        /// <summary>
        /// Each band is checked with Exists first, so a missing band is skipped rather than failing
        /// on lookup. The shared style is applied after the per-band settings.
        /// </summary>
        private void uGrid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            if (e.Layout.Bands.Exists(TBL_LAND_TYPE))
            {
                landType_InitializeLayout(e.Layout.Bands[TBL_LAND_TYPE]);
            }

            if (e.Layout.Bands.Exists(REL_LT_CLT))
            {
                customLandType_InitializeLayout(e.Layout.Bands[REL_LT_CLT]);
            }

            UltraUtilities.ApplyStyle2Grid(sender, null);
        }

        /// <summary>
        /// Parent band: only type_name is shown, and it is read-only. abbr is hidden but stays in
        /// the data because the relation and ExpandLandType match on it.
        /// </summary>
        private void landType_InitializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            band.Override.AllowAddNew = AllowAddNew.No;
            band.Override.AllowDelete = DefaultableBoolean.False;
            band.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;

            band.Columns["id"].Hidden = true;
            band.Columns["ipcc_code"].Hidden = true;
            band.Columns["abbr"].Hidden = true;
            band.Columns["enabled_custom_types"].Hidden = true;

            band.Columns["type_name"].CellActivation = Activation.NoEdit;

            setLandTypeColumnTexts(band.Columns);
        }

        private void setLandTypeColumnTexts(ColumnsCollection cc)
        {
            cc["type_name"].Header.Caption = LegendLandTypeName;
        }

        /// <summary>
        /// Child band: initial_area is the only visible column left editable. update_picture is an
        /// unbound column added here to carry the status image, and the hidden update_state column
        /// drives that image.
        /// </summary>
        private void customLandType_InitializeLayout(UltraGridBand band)
        {
            band.Override.SupportDataErrorInfo = Infragistics.Win.UltraWinGrid.SupportDataErrorInfo.RowsAndCells;
            band.Override.AllowAddNew = AllowAddNew.No;
            band.Override.AllowDelete = DefaultableBoolean.False;
            band.Override.RowSizing = Infragistics.Win.UltraWinGrid.RowSizing.AutoFixed;
            band.Override.WrapHeaderText = DefaultableBoolean.True;
            band.RowLayoutStyle = RowLayoutStyle.ColumnLayout;

            band.Columns["id"].Hidden = true;
            band.Columns["table_abbr"].Hidden = true;
            band.Columns["country_code"].Hidden = true;
            band.Columns["managed"].Hidden = true;
            band.Columns["update_state"].Hidden = true;

            //Add new columns to tbl_clt_initial_area    
            band.Columns.Add("update_picture");

            band.Columns["update_picture"].CellActivation = Activation.NoEdit;
            band.Columns["update_picture"].CellAppearance.ImageHAlign = HAlign.Center;
            band.Columns["update_picture"].CellAppearance.ImageVAlign = VAlign.Middle;

            band.Columns["custom_name"].CellActivation = Activation.NoEdit;
            band.Columns["custom_name"].CellAppearance.BackColor = Color.LightGray;

            setCustomLandTypeColumnTexts(band.Columns);

            // Sorts child rows by custom_name through CustomLandTypeRowComparer and shows an
            // ascending sort indicator.
            band.Columns["custom_name"].SortComparer = new CustomLandTypeRowComparer();
            band.Columns["custom_name"].SortIndicator = SortIndicator.Ascending;
        }

        private void setCustomLandTypeColumnTexts(ColumnsCollection cc)
        {
            cc["custom_name"].Header.Caption = LegendCustomLandTypeName;
            cc["initial_area"].Header.Caption = LegendInitialArea;
            cc["update_picture"].Header.Caption = LegendUpdatePicture;
        }


        #endregion

        private void validateAllControls()
        {
            // Only clears error images left from earlier runs. With a Programmatic trigger,
            // uvCropland reports errors only when validation is started in code.
            uvCropland.ResetErrorAppearance();
        }

        /// <summary>
        /// Clears the flag that Valid returns.
        /// </summary>
        private void uvCropland_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            valid = false;
        }

        /// <summary>
        /// Order matters here. Both tables need their columns before the relation can refer to abbr
        /// and table_abbr, and the relation must exist before OnActivate binds the grid, so that
        /// the child band is built under the REL_LT_CLT key.
        /// </summary>
        private void ucLandTypeInitialArea_Load(object sender, EventArgs e)
        {
            //Initialize tables to hold data
            Adapter.InitializeCustomLandTypeDataTable(dsCustomLandTypes.Tables[TBL_CLT_INITIAL_AREA]);
            Adapter.InitializeLandTypeDataTable(dsCustomLandTypes.Tables[TBL_LAND_TYPE]);

            //Load land types data
            Adapter.FillLandTypeData(dsCustomLandTypes.Tables[TBL_LAND_TYPE]);

            // With default constraints, abbr must be unique among land types and every table_abbr
            // must match a parent abbr; otherwise adding the relation or filling the child table
            // later throws.
            dsCustomLandTypes.Relations.Add(REL_LT_CLT,
                dsCustomLandTypes.Tables[TBL_LAND_TYPE].Columns["abbr"],
                dsCustomLandTypes.Tables[TBL_CLT_INITIAL_AREA].Columns["table_abbr"]);

            OnActivate();
        }

        /// <summary>
        /// Only rows in the Modified state are sent; Added and Deleted rows are passed over. A row
        /// that succeeds gets update_state = updated and AcceptChanges, so it no longer counts
        /// toward DirtyData. A row that fails keeps its pending changes and records the failure
        /// code.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            UpdateInitialAreaResult result;
            bool hasError = false;

            try
            {
                foreach (DataRow row in dsCustomLandTypes.Tables[TBL_CLT_INITIAL_AREA].Rows)
                {
                    DataRowState rowState = row.RowState;

                    switch (rowState)
                    {
                        case DataRowState.Modified:

                            // Example: a row with table_abbr "F", id 12 and initial_area 350.5 is
                            // sent as LandTypeAbbr "F", CustomLandTypeId 12 and
                            // CustomLandTypeInitialArea 350.5. Convert throws on a DBNull value,
                            // which jumps to the catch below.
                            result = executeUpdate(new UpdateArgs
                            {
                                LandTypeAbbr = Convert.ToString(row["table_abbr"]),
                                CustomLandTypeId = Convert.ToInt32(row["id"]),
                                CustomLandTypeInitialArea = Convert.ToDouble(row["initial_area"])
                            });

                            #region Check information after update

                            // Any result other than updated sets hasError. One failed row is
                            // therefore enough to turn the final message into the warning, even if
                            // other rows succeeded.
                            if (result != UpdateInitialAreaResult.updated)
                            {
                                #region Nonupdated condition

                                hasError = true;

                                switch (result)
                                {
                                    case UpdateInitialAreaResult.updated:

                                        //Nothing to do

                                        break;
                                    case UpdateInitialAreaResult.violatesConsistencyInBaseYear:

                                        // Stores the failure code on the row, and
                                        // setPictureByTheUpdateState derives the error image and
                                        // tooltip from it.
                                        row["update_state"] = UpdateInitialAreaResult.violatesConsistencyInBaseYear;

                                        break;
                                    case UpdateInitialAreaResult.violatesConsistencyInNextYears:

                                        row["update_state"] = UpdateInitialAreaResult.violatesConsistencyInNextYears;

                                        break;
                                    case UpdateInitialAreaResult.unupdated:

                                        row["update_state"] = UpdateInitialAreaResult.unupdated;

                                        break;
                                    default:
                                        break;
                                }

                                #endregion
                            }
                            else
                            {
                                #region Updated condition

                                //Mark as a row updated
                                row["update_state"] = UpdateInitialAreaResult.updated;

                                //Accept changes
                                row.AcceptChanges();

                                #endregion
                            }

                            #endregion

                            break;
                        default:
                            break;
                    }
                }

                // Reported once after all rows are processed, not per row.
                if (hasError)
                {
                    MessageBox.Show(getText(1532),
                                    getText(122),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(getText(1533),
                                    getText(122),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the rest of the loop, and rows accepted before it stay
                // accepted.
                MessageBox.Show(ex.Message, getText(122),
                    MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Maps update_state to an image and a tooltip, both shown in update_picture. An unlisted
        /// code falls to default and leaves the cell as it was. The tooltips are fixed English
        /// text, unlike the translated headers.
        /// </summary>
        private void setPictureByTheUpdateState(UltraGridRow row)
        {
            UpdateInitialAreaResult result = (UpdateInitialAreaResult)row.Cells["update_state"].Value;
            UltraGridCell cell = row.Cells["update_picture"];
            string cltName = Convert.ToString(row.Cells["custom_name"].Value);

            switch (result)
            {
                case UpdateInitialAreaResult.updated:

                    cell.Appearance.ImageBackground = global::PRILANIX.Properties.Resources.result_ok;
                    cell.ToolTipText = "Successfully updated";

                    break;
                case UpdateInitialAreaResult.violatesConsistencyInBaseYear:

                    cell.Appearance.ImageBackground = global::PRILANIX.Properties.Resources.result_error;
                    cell.ToolTipText = @"Unable to change area because it will break the consistency "
                                    + "in base inventory year! Custom land type: " + cltName;
                    break;
                case UpdateInitialAreaResult.violatesConsistencyInNextYears:

                    cell.Appearance.ImageBackground = global::PRILANIX.Properties.Resources.result_error;
                    cell.ToolTipText = @"Unable to change area because it will break the consistency "
                                    + "in next inventory years! Custom land type: " + cltName;
                    break;
                case UpdateInitialAreaResult.unupdated:

                    cell.Appearance.ImageBackground = global::PRILANIX.Properties.Resources.result_error;
                    cell.ToolTipText = "Unable to update record";

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With no subscriber the row is reported as unupdated, so save marks every modified row as
        /// failed rather than accepting it.
        /// </summary>
        private UpdateInitialAreaResult executeUpdate(UpdateArgs e)
        {
            if (UpdateInitialArea != null)
            {
                return UpdateInitialArea(e);
            }
            else
            {
                return UpdateInitialAreaResult.unupdated;
            }
        }

        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private bool confirmDiscardChanges()
        {
            if (MessageBox.Show(getText(573), getText(122),
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Nothing is discarded if the user declines the confirmation.
        /// </summary>
        private void btnDiscard_Click(object sender, EventArgs e)
        {
            if (confirmDiscardChanges())
            {
                TableUtilities.DiscardChanges(dsCustomLandTypes.Tables[TBL_CLT_INITIAL_AREA]);

                MessageBox.Show(getText(1534), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Parent rows have no status image. Child rows, under the band keyed by the relation name,
        /// get theirs each time the grid initializes the row.
        /// </summary>
        private void uGrid_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            if (e.Row.ParentCollection.Band.Key == TBL_LAND_TYPE)
            {
                return;
            }

            if (e.Row.ParentCollection.Band.Key == REL_LT_CLT)
            {
                setPictureByTheUpdateState(e.Row);
            }
        }

        /// <summary>
        /// Expands the land type whose abbr matches exactly and collapses every other top-level
        /// row. An abbr with no match therefore collapses all of them, and the Band check limits
        /// the walk to parent rows.
        /// </summary>
        public void ExpandLandType(string landTypeAbbr)
        {
            foreach (UltraGridRow row in uGrid.Rows)
            {
                if (row.Band == uGrid.DisplayLayout.Bands[TBL_LAND_TYPE])
                {
                    if (Convert.ToString(row.Cells["abbr"].Value) == landTypeAbbr)
                    {
                        row.ExpandAll();
                    }
                    else
                    {
                        row.CollapseAll();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the image in step when update_state changes through the grid.
        /// </summary>
        private void uGrid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (e.Cell.Column.Key == "update_state")
            {
                setPictureByTheUpdateState(e.Cell.Row);
            }
        }

        /// <summary>
        /// Does nothing when the host has not subscribed to CloseWindow.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            if (CloseWindow != null)
            {
                CloseWindow();
            }
        }
    }
}
