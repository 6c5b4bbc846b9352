/*
 * Shows a modal dialog that loads every inventory row from the database into a drop-down, sorted
 * by year, and lets the user pick one as the shared current inventory. The constructor sets up
 * translated texts and subscribes to language changes, and closing the form unsubscribes. Loading
 * fills the list and preselects an entry. OK copies the chosen row into the shared object and
 * closes with an OK result. "Create new" opens another dialog and then reloads the list.
 */
using System;
using System.ComponentModel;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Spirit.TranslationManager;

namespace PRILANIX
{
	public class FormInventoryChoose: Form, ITranslatable
	{
		private ITranslator Translator;
		private IContainer components;
		private UltraLabel lblWelcome;
		private Label lblLegend;
		private ComboBox comYear;
		private Button btnOK;
		private Button btnNewInventory;
		private SharedItems ShrItems { get; set; }
		
		public FormInventoryChoose()
		{
			Translator = Program.Translator;
			InitializeComponent();

			ShrItems = SharedItems.Instance;

            // The language manager holds this handler until FormClosed removes it again.
            Program.LanguageManager.AfterLanguageChange += OnChangeLanguage;
			translateTexts();
		}

        private void frmYear_Load(object sender, EventArgs e)
        {
			ControlBox = false;

        	FillInventoryList();
        }


        private void FormInventoryChoose_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.LanguageManager.AfterLanguageChange -= OnChangeLanguage;
        }

		//---------
		// methods
		//---------

		private void FillInventoryList()
		{
			var myCommand = new OleDbCommand(String.Empty, DatabaseManager.Instance.Connection);
			OleDbDataReader rdr = null;
			String strSQL;
			try
			{
				strSQL = "SELECT inventory_id, year, closed ";
				strSQL += "FROM inventory ";
				strSQL += "ORDER BY year";
				myCommand.CommandText = strSQL;
				rdr = myCommand.ExecuteReader();
				comYear.Items.Clear();
				while (rdr.Read())
				{
					// The casts expect exactly int, Int16 and string columns; any other type or a
					// null value throws, which the catch below turns into an aborted dialog.
					var curInventoryInfo = new Inventory { InventoryId = (int) rdr["inventory_id"], Year = (Int16) rdr["year"], Closed = (string) rdr["closed"] };
					comYear.Items.Add(curInventoryInfo);
				}

                rdr.Close(); 

                // Contains relies on Inventory's equality. Without a match, the last item is the
                // latest year because the query orders by year: for 2021, 2022 and 2023, 2023 is
                // selected.
                if (comYear.Items.Contains(ShrItems.CurrentInventory))
				{
                    comYear.SelectedItem = ShrItems.CurrentInventory;
                    // btnOK starts disabled, so with an empty table it stays disabled and
                    // btnOK_Click never casts a null selection.
                    btnOK.Enabled = true;
				}
				else if (comYear.Items.Count > 0) 
				{
					comYear.SelectedItem = comYear.Items[comYear.Items.Count - 1];
					btnOK.Enabled = true;
				}
			}
			catch (Exception ex)
			{
                if (rdr != null && !rdr.IsClosed) { rdr.Close(); }
				MessageBox.Show(String.Format("{0} {1}", getText(1309), ex.Message), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Abort tells the caller that the list could not be loaded.
				DialogResult = DialogResult.Abort;
                Close();
			}
		}


		private void btnOK_Click(object sender, EventArgs e)
		{
			// The fields are copied into the existing shared object instead of replacing it, so
			// any code holding that same object sees the new year.
			ShrItems.CurrentInventory.InventoryId = ((Inventory) comYear.SelectedItem).InventoryId;
            ShrItems.CurrentInventory.Closed = ((Inventory) comYear.SelectedItem).Closed;
            ShrItems.CurrentInventory.Year = ((Inventory)comYear.SelectedItem).Year;

            DialogResult = DialogResult.OK;
            Close();

            if (Properties.Settings.Default.ShowChosenYearMessageBox)
                MessageBox.Show(String.Format("{0} {1}.", getText(1308), ShrItems.CurrentInventory.Year.ToString()), getText(122), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

        private void btnNewInventory_Click(object sender, EventArgs e)
        {
            var curForm = new FormInventoryNew { FromMenu = false };
            curForm.ShowDialog(this);
        	// Reloading shows a year just created and reapplies the preselection.
        	FillInventoryList();
        }

       
        #region TRANSLATION METHODS

        /// <summary>
        /// If translation fails, the exception message is shown as the text instead of failing the
        /// UI.
        /// </summary>
        public String getText(Int32 id)
        {
            try
            {
                return Translator.getTextByID(id);
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        public String getText(Control ctrl)
        {
            try
            {
                return Translator.getTextByCtrlName(PRILANIX.UltraUtilities.getFullPath(ctrl));
            }
            catch (TranslationException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Runs from the constructor after InitializeComponent and again on each language change,
        /// overwriting the designer texts.
        /// </summary>
        void translateTexts()
        {
            Text = getText(122);
            //------------------------------- FormYear
            lblWelcome.Text = getText(91);
            lblLegend.Text = getText(1306);
            btnNewInventory.Text = getText(1307);
            
        }

        public void OnChangeLanguage(Language toLng)
        {
            translateTexts();
        }
        #endregion TRANSLATION METHODS

        #region DESIGNER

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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.lblWelcome = new UltraLabel();
            this.lblLegend = new Label();
            this.comYear = new ComboBox();
            this.btnOK = new Button();
            this.btnNewInventory = new Button();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            appearance1.BackColor = SystemColors.InactiveCaption;
            appearance1.BackColor2 = SystemColors.InactiveCaptionText;
            appearance1.BackGradientStyle = GradientStyle.Horizontal;
            appearance1.TextHAlignAsString = "Center";
            appearance1.TextVAlignAsString = "Middle";
            this.lblWelcome.Appearance = appearance1;
            this.lblWelcome.Dock = DockStyle.Top;
            this.lblWelcome.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
            this.lblWelcome.Location = new Point(0, 0);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new Size(272, 33);
            this.lblWelcome.TabIndex = 3;
            this.lblWelcome.Text = "Inventory Year";
            this.lblWelcome.WrapText = false;
            // 
            // lblLegend
            // 
            this.lblLegend.Location = new Point(9, 35);
            this.lblLegend.Name = "lblLegend";
            this.lblLegend.Size = new Size(251, 51);
            this.lblLegend.TabIndex = 4;
            this.lblLegend.Text = "Choose the inventory year from the drop-down box below and press OK or press \"Create new\" to create new Inventory year.";
            this.lblLegend.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // comYear
            // 
            this.comYear.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.comYear.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comYear.FormattingEnabled = true;
            this.comYear.Location = new Point(15, 89);
            this.comYear.Name = "comYear";
            this.comYear.Size = new Size(245, 21);
            this.comYear.TabIndex = 5;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new Point(12, 122);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(61, 28);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnNewInventory
            // 
            this.btnNewInventory.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnNewInventory.Location = new Point(158, 122);
            this.btnNewInventory.Name = "btnNewInventory";
            this.btnNewInventory.Size = new Size(102, 28);
            this.btnNewInventory.TabIndex = 7;
            this.btnNewInventory.Text = "Create new...";
            this.btnNewInventory.UseVisualStyleBackColor = true;
            this.btnNewInventory.Click += new EventHandler(this.btnNewInventory_Click);
            // 
            // FormInventoryChoose
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(272, 159);
            this.Controls.Add(this.btnNewInventory);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.comYear);
            this.Controls.Add(this.lblLegend);
            this.Controls.Add(this.lblWelcome);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormInventoryChoose";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DRABEBEX Inventory Software";
            this.FormClosed += new FormClosedEventHandler(this.FormInventoryChoose_FormClosed);
            this.Load += new EventHandler(this.frmYear_Load);
            this.ResumeLayout(false);
        }

        #endregion DESIGNER
	}
}
