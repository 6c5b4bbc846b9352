using System;
using System.Drawing;
using System.Windows.Forms;

using MimeVex.Common.Events;
using MimeVex.Common.Events.Args;
using Spirit.TranslationManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace PRILANIX.Forms.ReferenceApproach
{
    /// <summary>
    /// Common panel of the reference approach steps, as ucKCA1Level: a grid bound to the step's
    /// data table (a direct child, so the form finds the panel from the grid) and a button that
    /// saves the active row. A step lays out its columns in LayoutBand.
    /// </summary>
    public class ucRefAppBase : UserControl, IUCReferenceApproach
    {
        private UltraGrid grid;
        private Button btnSaveRow;

        private SharedItems ShrItems { get; set; }
        private IEventDistributor EventDistributor { get; set; }

        /// <summary>
        /// Designer support.
        /// </summary>
        public ucRefAppBase()
        {
            InitializeComponent();
        }

        public ucRefAppBase(IDataReferenceApproach data, IEventDistributor eventDistributor, ITranslator translator)
        {
            InitializeComponent();
            ShrItems = SharedItems.Instance;
            Translator = translator;
            Data = data;

            EventDistributor = eventDistributor;
            EventDistributor.ColorSchemeChanged += OnColorSchemeChanged;
            EventDistributor.LanguageChanged += OnLanguageChanged;
        }

        private void InitializeComponent()
        {
            btnSaveRow = new Button { Name = "btnSaveRow", Text = "Save", Dock = DockStyle.Top, Height = 25 };
            grid = new UltraGrid { Name = "grid", Dock = DockStyle.Fill };
            grid.InitializeLayout += grid_InitializeLayout;
            btnSaveRow.Click += btnSaveRow_Click;
            Controls.Add(grid);
            Controls.Add(btnSaveRow);
            Name = GetType().Name;
            Size = new Size(846, 392);
        }

        #region IUCReferenceApproach

        public virtual string Caption { get { return Name; } }

        public IDataReferenceApproach Data { get; private set; }

        public UltraGrid Grid { get { return grid; } }

        public Button ButtonSaveRow { get { return btnSaveRow; } }

        public ITranslator Translator { get; private set; }

        /// <summary>
        /// Fills the step for the current inventory and shows it.
        /// </summary>
        public void OnUCActivate()
        {
            Cursor.Current = Cursors.WaitCursor;
            Data.FillData(ShrItems.CurrentInventory, ShrItems.Country);
            Grid.DataSource = null;
            Grid.DataSource = Data.DataTable;
            Cursor.Current = Cursors.Default;
        }

        public void OnUCDeactivate()
        {
            EventDistributor.ColorSchemeChanged -= OnColorSchemeChanged;
            EventDistributor.LanguageChanged -= OnLanguageChanged;
        }

        #endregion

        /// <summary>
        /// Whether the user edits the rows of the step.
        /// </summary>
        protected virtual bool Editable { get { return true; } }

        /// <summary>
        /// Lays out the columns of the first band.
        /// </summary>
        protected virtual void LayoutBand(UltraGridBand band)
        {
        }

        protected string getText(int id)
        {
            return Translator.getTextByID(id);
        }

        private void grid_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Override.AllowAddNew = AllowAddNew.No;
            e.Layout.Override.AllowDelete = DefaultableBoolean.False;
            e.Layout.Override.WrapHeaderText = DefaultableBoolean.True;
            e.Layout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            UltraGridBand band = e.Layout.Bands[0];
            foreach (UltraGridColumn column in band.Columns)
            {
                if (column.Key == "record_id" || column.Key == "documentation" || column.Key.EndsWith("_id"))
                    column.Hidden = true;
                // As in energy background table 1.5: the fuel type under "Fuel types", the fuel
                // level without a header of its own, the auxiliary column under "Excluded carbon".
                if (column.Key == "fuel_type")
                    column.Header.Caption = getText(1212);
                if (column.Key == "excluded")
                    column.Header.Caption = getText(1208);
                if (column.Key == "fuel_level")
                    column.Header.Caption = string.Empty;
                // The fuel of a row is fixed; only its figures are typed.
                if (!Editable || column.Key == "fuel_type" || column.Key == "fuel_level" || column.Key == "fuel")
                    column.CellActivation = Activation.NoEdit;
            }
            LayoutBand(band);
            UltraUtilities.ApplyStyle2Grid(grid, null);
        }

        /// <summary>
        /// Commits the active row; the form saves the step after the row update.
        /// </summary>
        private void btnSaveRow_Click(object sender, EventArgs e)
        {
            if (Grid.ActiveRow != null)
                Grid.ActiveRow.Update();
        }

        private void OnLanguageChanged(object sender, LanguageArgs e)
        {
            if (Grid.DataSource != null)
                Grid.DataSource = Data.DataTable;
        }

        private void OnColorSchemeChanged(object sender, AppPreferencesChangedEventArgs e)
        {
            UltraUtilities.ApplyStyle2Grid(Grid, e);
        }
    }
}
