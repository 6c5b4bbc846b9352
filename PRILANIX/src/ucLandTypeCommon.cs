/*
 * A user control that shows and edits one LandTypeCommonData object. Setting Data copies the
 * country, continent, name, managed flag, climate region and soil type into the controls, and the
 * change handlers write user edits back into that object. The initData flag is raised while the
 * setter fills the controls, so those handlers ignore the values the setter itself pushes in. The
 * two combos draw their rows from the public BindingLists: a Reset rebinds a combo, and an
 * ItemAdded preselects its first row. Valid runs uvCommon over the three required inputs and
 * returns false if any of them raises a ValidationError.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;
using PRILANIX.Properties;
using Infragistics.Win;
using Spirit.TranslationManager;

namespace PRILANIX
{
	public partial class ucLandTypeCommon : UserControl, IBusinessData<LandTypeCommonData>, IValidator
	{
		/// <summary>
		/// Backing field for Data. While it is null, the country and continent boxes show "Not
		/// Available" and the inputs stay disabled.
		/// </summary>
		private LandTypeCommonData data = null;

		/// <summary>
		/// Rows for the climate region combo. A Reset on this list binds it with ValueMember
		/// "Instance", so the combo's Value is the ClimateRegion object itself.
		/// </summary>
		public BindingList<ClimateRegion> BindingListClimateRegion{get;private set;}
		public BindingList<SoilType> BindingListSoilType{ get; private set; }

        /// <summary>
        /// True only inside the Data setter. Each change handler checks it, so filling the controls
        /// never writes values back into Data.
        /// </summary>
        private bool initData { get; set; }

		/// <summary>
		/// The inputs start disabled and are enabled only once Data is set with Managed true. The
		/// list handlers are attached before any caller can fill the lists, so the first Reset
		/// binds the combos.
		/// </summary>
		public ucLandTypeCommon()
		{
			InitializeComponent();
			setLabelByTheLanguage();
			EnableControls(false);
			BindingListClimateRegion = new BindingList<ClimateRegion>();
			BindingListSoilType = new BindingList<SoilType>();
			
			BindingListClimateRegion.ListChanged += new ListChangedEventHandler(BindListClimateRegion_ListChanged);
			BindingListSoilType.ListChanged += new ListChangedEventHandler(BindListSoilType_ListChanged);

			uCbxClimateRegion.ValueChanged += new EventHandler(uCbxClimateRegion_ValueChanged);
			uCbxSoilType.ValueChanged += new EventHandler(uCbxSoilType_ValueChanged);

			txtLandTypeName.TextChanged += new EventHandler(txtLandTypeName_TextChanged);

            uvCommon.ValidationError += new ValidationErrorHandler(uvCommon_ValidationError);
            initData = false;
        }

		//Public Methods
		public void OnActivate()
		{

		}

		//Validation
		private bool valid = true;
		/// <summary>
		/// Resets valid to true and then validates. The result relies on uvCommon_ValidationError
		/// clearing the flag while validateAllControls runs.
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
		/// Keeps only the rows whose Domain equals domain and whose TmpNumber equals tmpNumber,
		/// replacing any earlier conditions on those two columns. A band with no columns yet, such
		/// as before binding, is left untouched.
		/// </summary>
		private void applyFilter(UltraGridBand ugb,string domain, int tmpNumber)
		{
			if (ugb.Columns.Count > 0)
			{
				FilterCondition fc = null;
				ugb.ColumnFilters["Domain"].ClearFilterConditions();
				fc = new FilterCondition(FilterComparisionOperator.Equals, domain);
				ugb.ColumnFilters["Domain"].FilterConditions.Add(fc);
				ugb.ColumnFilters["TmpNumber"].ClearFilterConditions();
				fc = new FilterCondition(FilterComparisionOperator.Equals, tmpNumber);
				ugb.ColumnFilters["TmpNumber"].FilterConditions.Add(fc);
			}
		}

		private void setLabelByTheLanguage()
		{
			gbxCommonLandTypeData.Text = getText(798);
			lblCountry.Text = getText(403);
			lblContinent.Text = getText(441);
			
			lblLandTypeName.Text = getText(794);
			
			lblManaged.Text = getText(795);
			lblClimateRegion.Text = getText(796);
			lblSoilType.Text = getText(797);
		}

		/// <summary>
		/// If the translator throws a TranslationException, its message is returned as the text, so
		/// a missing entry appears in the UI instead of stopping the control.
		/// </summary>
		public string getText(int id)
		{
			try
			{
				return Program.Translator.getTextByID(id);
			}
			catch (TranslationException ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// Same fallback as the ID overload, but the lookup is keyed by the control's full path
		/// from UltraUtilities.getFullPath.
		/// </summary>
		public string getText(Control ctrl)
		{
			try
			{
				return Program.Translator.getTextByCtrlName(UltraUtilities.getFullPath(ctrl));
			}
			catch (TranslationException ex)
			{
				return ex.Message;
			}
		}

		/// <summary>
		/// Country and continent are not listed here because their boxes are read-only in the
		/// designer.
		/// </summary>
		private void EnableControls(bool enable)
		{
			txtLandTypeName.Enabled = enable;
			uCbxClimateRegion.Enabled = enable;
			uCbxSoilType.Enabled = enable;
		}

        /// <summary>
        /// All soil filters are cleared first, so any wetland type other than Peatland shows the
        /// full list. For Peatland the list is filtered to ID 7, Data.SoilType is set to item 7,
        /// and the first visible row is activated. This expects Data to be set and at least one row
        /// to pass the filter.
        /// </summary>
        public void FilterSoilByWetlandType(CustomLandTypeWetland.WetlandType wlType)
        {
            uCbxSoilType.DisplayLayout.Bands[0].ColumnFilters.ClearAllFilters();
            switch (wlType)
            {
                case CustomLandTypeWetland.WetlandType.Peatland:
                    UltraUtilities.ApplyGenericFilter(uCbxSoilType.DisplayLayout.Bands[0], "ID", 7,true);
                    Data.SoilType = ManagersAfolu.MngSoilType.GetItem(7);
                    uCbxSoilType.ActiveRow = uCbxSoilType.Rows.GetFilteredInNonGroupByRows()[0];
                    break;
            }
            
        }
		#region DataBinding

		/// <summary>
		/// On ItemAdded, the first row is chosen only when the combo has no value yet. On Reset,
		/// the list is bound with ValueMember "Instance" and DisplayMember "FullName".
		/// </summary>
		void BindListSoilType_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					if (uCbxSoilType.Value == null && uCbxSoilType.Rows.Count > 0)
					{
                        uCbxSoilType.SelectedRow = uCbxSoilType.Rows[0];
					}
					break;
				case ListChangedType.Reset:
					uCbxSoilType.DataSource = BindingListSoilType;
					uCbxSoilType.ValueMember = "Instance";
					uCbxSoilType.DisplayMember = "FullName";
					break;
			}
		}

		void BindListClimateRegion_ListChanged(object sender, ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					if (uCbxClimateRegion.Value == null && uCbxClimateRegion.Rows.Count > 0)
					{
                        uCbxClimateRegion.SelectedRow = uCbxClimateRegion.Rows[0];
					}
					break;
				case ListChangedType.Reset:
					uCbxClimateRegion.DataSource = BindingListClimateRegion;
					uCbxClimateRegion.ValueMember = "Instance";
					uCbxClimateRegion.DisplayMember = "Region";
					break;
			}
		}

		/// <summary>
		/// Hides the ID columns and merges Domain cells, so neighbouring regions of the same domain
		/// share one centred cell. The shared grid style is applied last.
		/// </summary>
		private void uCbxClimateRegions_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
			e.Layout.ViewStyle = ViewStyle.MultiBand;
			e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;

			e.Layout.Bands[0].Columns["Id"].Hidden = true;
			e.Layout.Bands[0].Columns["DomainId"].Hidden = true;
			e.Layout.Bands[0].Columns["GslDomainId"].Hidden = true;
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Domain"],Settings.Default.ColumnColorAdditionalInfo, 100);
			e.Layout.Bands[0].Columns["Domain"].MergedCellStyle = MergedCellStyle.Always;
			e.Layout.Bands[0].Columns["Domain"].MergedCellAppearance.TextHAlign = HAlign.Center;
			e.Layout.Bands[0].Columns["Domain"].MergedCellAppearance.TextVAlign = VAlign.Middle;
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Region"],200, HAlign.Left);
			e.Layout.Bands[0].Columns["Instance"].Hidden = true;
			e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;

			UltraUtilities.ApplyStyle2Grid(uCbxClimateRegion, null);
		}

		/// <summary>
		/// Rows size freely and columns fit their content across all rows, with the last column
		/// stretched to fill. Abbr is then fixed at 50 pixels.
		/// </summary>
		private void uCbxSoilType_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.ColumnChooserEnabled = DefaultableBoolean.False;
			e.Layout.ViewStyle = ViewStyle.MultiBand;
			e.Layout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
			e.Layout.Override.RowSizing = RowSizing.AutoFree;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

			e.Layout.Bands[0].Columns["Id"].Hidden = true;
			e.Layout.Bands[0].Columns["Instance"].Hidden = true;
			e.Layout.Bands[0].Columns["PrimaryIndex"].Hidden = true;
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["FullName"],150, HAlign.Left, DefaultableBoolean.True);
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Abbr"],Settings.Default.ColumnColorAdditionalInfo, HAlign.Center, DefaultableBoolean.True);
			e.Layout.Bands[0].Columns["Abbr"].Width = 50;
			UltraUtilities.SetColumnFormat(e.Layout.Bands[0].Columns["Remark"],Settings.Default.ColumnColorAdditionalInfo, 300, HAlign.Left, DefaultableBoolean.True);

			UltraUtilities.ApplyStyle2Grid(uCbxSoilType, null);
		}

		/// <summary>
		/// The combos get Data's climate region and soil type only when Managed is true; otherwise
		/// they are cleared, and Data's stored values are kept because initData is set. For
		/// example, Managed false with a region set leaves both combos empty.
		/// </summary>
		private void updateControls()
		{
			if (Data != null && Data.Country != null)
            {
                txtCountry.Text = Data.Country.Name;
            }
            else
            {
                txtCountry.Text = "Not Available";
            }
            
            if (Data != null && Data.Country != null)
            {
                txtContinent.Text = Data.Country.Region.Name;
            }
            else
            {
                txtContinent.Text = "Not Available";
            }
            
			txtLandTypeName.Text = Data != null ? Data.CustomName : String.Empty;
			chkManaged.Checked = Data != null ? Data.Managed : false;

			if (Data != null && Data.Managed)
			{
				uCbxClimateRegion.Value = Data != null ? Data.ClimateRegion : null;
				uCbxSoilType.Value = Data != null ? Data.SoilType : null;
				// Marks any empty required input right after loading. The Valid getter resets and
				// revalidates on its own.
				validateAllControls();
			}
			else
			{
				uCbxClimateRegion.Value = null; ;
				uCbxSoilType.Value = null;
			}
		}

		private void txtLandTypeName_TextChanged(object sender, EventArgs e)
		{
            if (Data != null && !initData)
            {
			Data.CustomName = txtLandTypeName.Text;
            }
        }

		/// <summary>
		/// Enabling follows the checkbox even while initData is set. The Data setter calls
		/// EnableControls again afterwards, so that final call decides the state.
		/// </summary>
		private void chkManaged_CheckedChanged(object sender, EventArgs e)
		{
			EnableControls(chkManaged.Checked);

            if (Data != null && !initData)
            {
			Data.Managed = chkManaged.Checked;
            }
		}

		/// <summary>
		/// The "as" cast yields null when the combo is cleared, so clearing it also clears
		/// Data.SoilType.
		/// </summary>
		private void uCbxSoilType_ValueChanged(object sender, EventArgs e)
		{
            if (Data != null && !initData)
            {
            Data.SoilType = uCbxSoilType.Value as SoilType;
            }
		}

		private void uCbxClimateRegion_ValueChanged(object sender, EventArgs e)
		{
            if (Data != null && !initData)
            {
            Data.ClimateRegion = uCbxClimateRegion.Value as ClimateRegion;
            }
		}

		#region Validation

		/// <summary>
		/// Each Validate call may raise ValidationError, which sets valid to false.
		/// </summary>
		private void validateAllControls()
		{
            uvCommon.Validate(uCbxClimateRegion);
            uvCommon.Validate(uCbxSoilType);
            uvCommon.Validate(txtLandTypeName);
        }

        #endregion

        /// <summary>
        /// This handler only ever sets valid to false; setting it back to true is done in Valid.
        /// </summary>
        void uvCommon_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            valid = false;
        }

		#endregion

        /// <summary>
        /// The setter stores the value, fills the controls with initData raised, and then enables
        /// the inputs only for a non-null, managed object.
        /// </summary>
        public LandTypeCommonData Data
        {
            get { return data; }
            set 
            {
                data = value;
                initData = true;
                updateControls();
                EnableControls((data != null) && Data.Managed);
                initData = false;
            }
        }
	}
}
