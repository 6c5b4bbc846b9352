/*
 * Keeps the user's preferences as typed properties over ApplicationSettingsBase. Each getter and
 * setter goes through the base indexer under the property's own name. When a setting has nothing
 * stored, the provider turns the string in DefaultSettingValue into the property's type on first
 * read. One synchronized instance is shared through Default. Program.Main creates FormPreferences,
 * then sets AppFirstRun to false and calls Save, and a changed value is kept for later sessions
 * only once Save has run.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace PRILANIX.Properties
{
    /// <summary>
    /// The user's preferences, kept per user by the .NET settings provider (user.config) and
    /// written by Save(). The defaults are those of FormPreferences' controls.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized gives thread-synchronized access to the settings and is declared to return
        /// SettingsBase, hence the cast back to Settings. The field is set once, when the type is
        /// initialized, and nothing in this class replaces it.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller, such as Program.Main, goes through this one instance, so a value assigned
        /// anywhere is seen everywhere in the process, whether or not it has been saved yet.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Writes every setting. Mono's provider writes a setting that was never assigned as an
        /// empty value, so each one is assigned its own value first.
        /// </summary>
        public override void Save()
        {
            // Properties here is the base class's collection of settings, one per attributed
            // property below. Reading through the indexer yields the stored value or, failing
            // that, the converted default, so the write stores that value. For example,
            // GridLookPreset with nothing stored is read as "Default" and written back as
            // "Default".
            foreach (SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            // The base Save hands the values to the settings provider; it must follow the loop so
            // that every setting, assigned earlier or not, is among the values written.
            base.Save();
        }

        #region application

        /// <summary>
        /// True until the first start has stored the default preferences.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool AppFirstRun
        {
            // Each indexer key must equal the property's name, because the base class registers
            // the setting under that name; a misspelt key throws SettingsPropertyNotFoundException
            // when used. The cast unboxes a bool that the provider made from the default "True" or
            // from the stored string.
            get { return (bool)this["AppFirstRun"]; }
            set { this["AppFirstRun"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ExitAskUser
        {
            get { return (bool)this["ExitAskUser"]; }
            set { this["ExitAskUser"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowLoginDialogAfterLogout
        {
            get { return (bool)this["ShowLoginDialogAfterLogout"]; }
            set { this["ShowLoginDialogAfterLogout"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool InventoryDialogAtStartup
        {
            get { return (bool)this["InventoryDialogAtStartup"]; }
            set { this["InventoryDialogAtStartup"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowChosenYearMessageBox
        {
            get { return (bool)this["ShowChosenYearMessageBox"]; }
            set { this["ShowChosenYearMessageBox"] = value; }
        }

        /// <summary>
        /// The default "Normal" is converted by name into FormWindowState.Normal. The GradientStyle
        /// defaults further down, "Vertical" and "None", are converted the same way, so each
        /// default must name a member of its enum.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Normal")]
        public FormWindowState StartupWindowState
        {
            get { return (FormWindowState)this["StartupWindowState"]; }
            set { this["StartupWindowState"] = value; }
        }

        /// <summary>
        /// Folder last used by the export file dialogs; empty until the first export.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string InitialSaveFileDialogDirectory
        {
            get { return (string)this["InitialSaveFileDialogDirectory"]; }
            set { this["InitialSaveFileDialogDirectory"] = value; }
        }

        #endregion

        #region database

        /// <summary>
        /// The database opened at the start is the one in LastUsedDatabase, whose default is empty
        /// until a database has been opened.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool OpenDbAtStartup
        {
            get { return (bool)this["OpenDbAtStartup"]; }
            set { this["OpenDbAtStartup"] = value; }
        }

        /// <summary>
        /// The database opened last, which OpenDbAtStartup opens again at the start.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastUsedDatabase
        {
            get { return (string)this["LastUsedDatabase"]; }
            set { this["LastUsedDatabase"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowLoginDialogAfterDbOpen
        {
            get { return (bool)this["ShowLoginDialogAfterDbOpen"]; }
            set { this["ShowLoginDialogAfterDbOpen"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowDbPropertiesAfterDbOpen
        {
            get { return (bool)this["ShowDbPropertiesAfterDbOpen"]; }
            set { this["ShowDbPropertiesAfterDbOpen"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowOpenDbAfterCloseDb
        {
            get { return (bool)this["ShowOpenDbAfterCloseDb"]; }
            set { this["ShowOpenDbAfterCloseDb"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool PromptBeforeDbClose
        {
            get { return (bool)this["PromptBeforeDbClose"]; }
            set { this["PromptBeforeDbClose"] = value; }
        }

        #endregion

        #region worksheets

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool OpenWorksheetsAfterLogin
        {
            get { return (bool)this["OpenWorksheetsAfterLogin"]; }
            set { this["OpenWorksheetsAfterLogin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool OpenWorksheetsMaximized
        {
            get { return (bool)this["OpenWorksheetsMaximized"]; }
            set { this["OpenWorksheetsMaximized"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ExpandWorksheetsTree
        {
            get { return (bool)this["ExpandWorksheetsTree"]; }
            set { this["ExpandWorksheetsTree"] = value; }
        }

        /// <summary>
        /// Works with LastVisitedIpccCategory, whose default key is empty, so a first start has no
        /// stored category to go back to.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool AutoNavigateToLastVisitedIpccCategory
        {
            get { return (bool)this["AutoNavigateToLastVisitedIpccCategory"]; }
            set { this["AutoNavigateToLastVisitedIpccCategory"] = value; }
        }

        /// <summary>
        /// Key of the category last activated in the worksheets tree.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastVisitedIpccCategory
        {
            get { return (string)this["LastVisitedIpccCategory"]; }
            set { this["LastVisitedIpccCategory"] = value; }
        }

        /// <summary>
        /// The getter unboxes to decimal, so the value must be stored as a decimal. The typed
        /// setter guarantees that, but an int written straight through the indexer, such as 5
        /// instead of 5m, would make this cast throw InvalidCastException.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public decimal WorksheetMaxDecimalPlaces
        {
            get { return (decimal)this["WorksheetMaxDecimalPlaces"]; }
            set { this["WorksheetMaxDecimalPlaces"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool WorksheetDecimalPlacesZeroPadding
        {
            get { return (bool)this["WorksheetDecimalPlacesZeroPadding"]; }
            set { this["WorksheetDecimalPlacesZeroPadding"] = value; }
        }

        #endregion

        #region reports

        /// <summary>
        /// Report decimal places default to 3, against the 5 allowed in worksheets. Like
        /// WorksheetMaxDecimalPlaces, the value is a decimal and passes through the same unboxing
        /// cast.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("3")]
        public decimal ReportDecimalPlaces
        {
            get { return (decimal)this["ReportDecimalPlaces"]; }
            set { this["ReportDecimalPlaces"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ReportDecimalPlacesStrict
        {
            get { return (bool)this["ReportDecimalPlacesStrict"]; }
            set { this["ReportDecimalPlacesStrict"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool OpenReportsMaximized
        {
            get { return (bool)this["OpenReportsMaximized"]; }
            set { this["OpenReportsMaximized"] = value; }
        }

        #endregion

        #region grid colors

        /// <summary>
        /// Name (without ".xml") of the grid look file in the presets folder.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Default")]
        public string GridLookPreset
        {
            // With the default "Default", the file meant is Default.xml in the presets folder.
            get { return (string)this["GridLookPreset"]; }
            set { this["GridLookPreset"] = value; }
        }

        /// <summary>
        /// Colour defaults given as names are converted to the Color of that name, so
        /// "LightSteelBlue" becomes Color.LightSteelBlue; the header alone pairs two different back
        /// colours with a gradient style other than None.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Black")]
        public Color GridHeaderTextColor
        {
            get { return (Color)this["GridHeaderTextColor"]; }
            set { this["GridHeaderTextColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("White")]
        public Color GridHeaderBackColor1
        {
            get { return (Color)this["GridHeaderBackColor1"]; }
            set { this["GridHeaderBackColor1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("LightSteelBlue")]
        public Color GridHeaderBackColor2
        {
            get { return (Color)this["GridHeaderBackColor2"]; }
            set { this["GridHeaderBackColor2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Vertical")]
        public GradientStyle GridHeaderGradientStyle
        {
            get { return (GradientStyle)this["GridHeaderGradientStyle"]; }
            set { this["GridHeaderGradientStyle"] = value; }
        }

        /// <summary>
        /// SerializeAs.Xml makes the provider read both the default and any stored value into a
        /// FontData with XmlSerializer. Members that have no element keep the values of a newly
        /// created FontData; in the default, that is every member except Bold and SizeInPoints.
        /// </summary>
        [UserScopedSetting]
        [SettingsSerializeAs(SettingsSerializeAs.Xml)]
        [DefaultSettingValue("<FontData><Bold>False</Bold><SizeInPoints>8</SizeInPoints></FontData>")]
        public FontData GridHeaderTextFont
        {
            get { return (FontData)this["GridHeaderTextFont"]; }
            set { this["GridHeaderTextFont"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Black")]
        public Color GridSelectedRowTextColor
        {
            get { return (Color)this["GridSelectedRowTextColor"]; }
            set { this["GridSelectedRowTextColor"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("LightSkyBlue")]
        public Color GridSelectedRowBackColor1
        {
            get { return (Color)this["GridSelectedRowBackColor1"]; }
            set { this["GridSelectedRowBackColor1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("LightSkyBlue")]
        public Color GridSelectedRowBackColor2
        {
            get { return (Color)this["GridSelectedRowBackColor2"]; }
            set { this["GridSelectedRowBackColor2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public GradientStyle GridSelectedRowGradientStyle
        {
            get { return (GradientStyle)this["GridSelectedRowGradientStyle"]; }
            set { this["GridSelectedRowGradientStyle"] = value; }
        }

        /// <summary>
        /// Colours of the cells the program computes (read-only results).
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Black")]
        public Color GridComputedCellTextColor
        {
            get { return (Color)this["GridComputedCellTextColor"]; }
            set { this["GridComputedCellTextColor"] = value; }
        }

        /// <summary>
        /// "255, 255, 192" is converted as the red, green and blue parts of the colour with full
        /// opacity. Both back colours of computed cells share this value, and their gradient style
        /// defaults to None.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("255, 255, 192")]
        public Color GridComputedCellBackColor1
        {
            get { return (Color)this["GridComputedCellBackColor1"]; }
            set { this["GridComputedCellBackColor1"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("255, 255, 192")]
        public Color GridComputedCellBackColor2
        {
            get { return (Color)this["GridComputedCellBackColor2"]; }
            set { this["GridComputedCellBackColor2"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("None")]
        public GradientStyle GridComputedCellGradientStyle
        {
            get { return (GradientStyle)this["GridComputedCellGradientStyle"]; }
            set { this["GridComputedCellGradientStyle"] = value; }
        }

        /// <summary>
        /// Back colour of the information rows of the background reports.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("224, 224, 224")]
        public Color GridInfoCellBackColor
        {
            get { return (Color)this["GridInfoCellBackColor"]; }
            set { this["GridInfoCellBackColor"] = value; }
        }

        /// <summary>
        /// Colour of the grid columns that only show additional information.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("240, 240, 240")]
        public Color ColumnColorAdditionalInfo
        {
            get { return (Color)this["ColumnColorAdditionalInfo"]; }
            set { this["ColumnColorAdditionalInfo"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool GridUseThousandSeparator
        {
            get { return (bool)this["GridUseThousandSeparator"]; }
            set { this["GridUseThousandSeparator"] = value; }
        }

        #endregion

        #region backup

        /// <summary>
        /// Days between backups (1 to 365).
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("7")]
        public decimal BackupInterval
        {
            // The setter stores whatever decimal it is given; keeping the value between 1 and 365
            // is up to the code that assigns it.
            get { return (decimal)this["BackupInterval"]; }
            set { this["BackupInterval"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool BackupPromptAtStartup
        {
            get { return (bool)this["BackupPromptAtStartup"]; }
            set { this["BackupPromptAtStartup"] = value; }
        }

        #endregion
    }
}
