/*
 * Edits a CFckdData working copy through six numeric editors and shows the read-only CFckd result,
 * recomputed after every edit. The constructor clones the passed data, builds the controls,
 * subscribes to the database-close and language-change events, translates texts and attaches an
 * emission-factor drop-down grid to the EFc editor. Load pushes Data into the editors, and each
 * editor's ValueChanged writes its value back into Data. Closing removes both subscriptions, and
 * the caller reads the edited values from Data.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

#region usings
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Spirit.TranslationManager;
#endregion

namespace PRILANIX
{
	public partial class FormCFckd : Form, ITranslatable
	{
		/// <summary>
		/// Drop-down grid of carbonate emission factors; choosing a row fills uneEFc.
		/// </summary>
		UltraDropDown mUddEf;

		public CFckdData Data { get; private set; }

		#region ctor & form & control events
		public FormCFckd()
			: this(new CFckdData())
		{ }

		public FormCFckd(CFckdData data)
		{
			// Edits go to the object returned by Clone, not to the argument, so callers must read
			// the outcome from Data.
			Data = data.Clone();

			// The wait cursor stays until Form_Shown restores the default one.
			Cursor.Current = Cursors.WaitCursor;
					
			this.InitializeComponent();

			// Both subscriptions are removed in Form_Closed; otherwise the long-lived managers
			// would keep this form alive and call into it after it closed.
			DatabaseManager.Instance.OnConnectionClosed += new Action(DatabaseManager_OnConnectionClosed);
			Program.LanguageManager.AfterLanguageChange += new Action<Language>(this.OnChangeLanguage);

			this.translateTexts();
			this.initUddEf();
		}
	
		private void From_Load(object sender, EventArgs e)
		{
			data2Controls();
		}

		private void Form_Shown(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.Default;
		}

		private void Form_Closed(object sender, FormClosedEventArgs e)
		{
			DatabaseManager.Instance.OnConnectionClosed -= DatabaseManager_OnConnectionClosed;
			Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
		}
		#endregion

		#region initials
		/// <summary>
		/// Losing the database connection closes the dialog.
		/// </summary>
		private void DatabaseManager_OnConnectionClosed()
		{
			this.Close();
		}

		private void initUddEf()
		{
			mUddEf = new UltraDropDown();
			mUddEf.Size = new Size(700, 300);
			mUddEf.InitializeLayout += new InitializeLayoutEventHandler(mUddEf_InitializeLayout);
			mUddEf.RowSelected += new RowSelectedEventHandler(mUddEf_RowSelected);
			// The data source must provide the carbonate, mineral_name, formula_weight, ef_value
			// and remark columns, because mUddEf_InitializeLayout indexes them by name.
			mUddEf.DataSource = CFckdData.GetEfDataTable();

			var dropDownEditorButton = new Infragistics.Win.UltraWinEditors.DropDownEditorButton();
			dropDownEditorButton.Control = mUddEf;
			// The grid opens from a right-side button on the EFc editor only.
			this.uneEFc.ButtonsRight.Add(dropDownEditorButton);
		}

		private void mUddEf_InitializeLayout(object sender, InitializeLayoutEventArgs e)
		{
			e.Layout.Override.RowSizing = RowSizing.AutoFixed;
			e.Layout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
			e.Layout.Override.CellAppearance.TextVAlign = VAlign.Middle;
			e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
			e.Layout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
			e.Layout.Scrollbars = Scrollbars.Horizontal;
			e.Layout.ScrollStyle = ScrollStyle.Immediate;

			// translate column header and set back color
			e.Layout.Bands[0].Columns["carbonate"].Header.Caption = Program.Translator.getTextByID(496);
			e.Layout.Bands[0].Columns["carbonate"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["mineral_name"].Header.Caption = Program.Translator.getTextByID(497);
			e.Layout.Bands[0].Columns["mineral_name"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["formula_weight"].Header.Caption = Program.Translator.getTextByID(498);
			e.Layout.Bands[0].Columns["formula_weight"].CellAppearance.BackColor = System.Drawing.Color.LightGray;
			e.Layout.Bands[0].Columns["formula_weight"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["ef_value"].Header.Caption = Program.Translator.getTextByID(220);
			e.Layout.Bands[0].Columns["ef_value"].CellAppearance.TextHAlign = HAlign.Right;
			e.Layout.Bands[0].Columns["remark"].Header.Caption = Program.Translator.getTextByID(144);
			e.Layout.Bands[0].Columns["remark"].CellMultiLine = DefaultableBoolean.True;
			e.Layout.Bands[0].Columns["remark"].CellAppearance.BackColor = System.Drawing.Color.LightGray;

			UltraUtilities.ApplyStyle2Grid(sender, null);
		}

		private void mUddEf_RowSelected(object sender, RowSelectedEventArgs e)
		{
			// Setting Value raises une_ValueChanged, which stores the chosen factor in Data.EFc
			// and refreshes the result.
			this.uneEFc.Value = e.Row.Cells["ef_value"].Value;
			this.uneEFc.Focus();
		}
		

		public void OnChangeLanguage(Language toLng)
		{
			this.translateTexts();
		}

		private string getText(int id)
		{
			return Program.Translator.getTextByID(id);
		}

		private void translateTexts()
		{
			// The window caption and the header label share one translated text.
			this.Text = this.lblWelcome.Text = this.getText(1745); //CFckd(Cement Kiln Dust) 调整系数
			this.lblMd.Text = this.getText(1746); //每年卖到水泥企业外部的 CKD 重量, 公吨
			this.lblMcl.Text = this.getText(1747); //每年制成熟料的重量, 公吨
			this.lblCd.Text = this.getText(1748); //CKD 中附带的原始碳酸盐的重量比例(实数)
			this.lblFd.Text = this.getText(1749); //Fraction calcination of the original CKD carbonate
			this.lblEFc.Text = this.getText(1750); //Emission factor for the carbonate
			this.lblEFcl.Text = this.getText(1751); //Emission factor for clinker uncorrected for CKD

			this.btnSave.Text = this.getText(1882);
			this.btnCancel.Text = this.getText(113);
			this.btnCopyLast.Text = this.getText(1756); //复制上次的数值
		}

		private void data2Controls()
		{
			// Setting each Value raises une_ValueChanged, so Data is written back and uneCFckd
			// recomputed after every line.
			this.uneMd.Value = this.toDbValue(this.Data.Md);
			this.uneMcl.Value = this.toDbValue(this.Data.Mcl);
			this.uneCd.Value =  this.toDbValue(this.Data.Cd);
			this.uneFd.Value =  this.toDbValue(this.Data.Fd);
			this.uneEFc.Value =  this.toDbValue(this.Data.EFc);
			this.uneEFcl.Value =  this.toDbValue(this.Data.EFcl);

			// The result comes from CFckdDbValue directly, without toDbValue.
			this.uneCFckd.Value =  this.Data.CFckdDbValue;
		}

		/// <summary>
		/// Maps a missing value to DBNull so the nullable editors show empty; for example, null
		/// gives DBNull.Value and 2.5 gives 2.5 boxed.
		/// </summary>
		private object  toDbValue(double? value)
		{
			if (value == null)
			{
				return DBNull.Value;
			}
			else
			{
				return value;
			}
		}
		#endregion

		#region Save button or ok button
		/// <summary>
		/// Shared by the six input editors; sender selects which Data field to update. uneCFckd is
		/// read-only and has no handler, so it never arrives here. The result is refreshed on every
		/// call, whichever field changed.
		/// </summary>
		private void une_ValueChanged(object sender, EventArgs e)
		{
			if (sender == this.uneMd)
			{
				this.Data.Md = Utilities.Convert2DoubleOrNull(this.uneMd.Value);
			}
			else if (sender == this.uneMcl)
			{
				this.Data.Mcl = Utilities.Convert2DoubleOrNull(this.uneMcl.Value);
			}
			else if (sender == this.uneCd)
			{
				this.Data.Cd = Utilities.Convert2DoubleOrNull(this.uneCd.Value);
			}
			else if (sender == this.uneFd)
			{
				this.Data.Fd = Utilities.Convert2DoubleOrNull(this.uneFd.Value);
			}
			else if (sender == this.uneEFc)
			{
				this.Data.EFc = Utilities.Convert2DoubleOrNull(this.uneEFc.Value);
			}
			else if (sender == this.uneEFcl)
			{
				this.Data.EFcl = Utilities.Convert2DoubleOrNull(this.uneEFcl.Value);
			}

			this.uneCFckd.Value = this.Data.CFckdDbValue;
		}
	
		/// <summary>
		/// btnSave carries DialogResult OK, so closing reports OK to the caller, which then reads
		/// Data.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnCopyLast_Click(object sender, EventArgs e)
		{
			// After CopyLast changes Data, data2Controls pushes the new values back into the
			// editors.
			this.Data.CopyLast();
			this.data2Controls();
		}
		#endregion
	}
}
