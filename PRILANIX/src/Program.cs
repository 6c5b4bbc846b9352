using System;
using System.Data.OleDb;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using Spirit.TranslationManager;

namespace PRILANIX
{
    /// <summary>
    /// Entry point of the application and the objects the whole program shares: the translator,
    /// the language manager, the main window, the preferences dialog and the logged in user.
    /// </summary>
    internal static class Program
    {
        #region Constants

        /// <summary>
        /// Translations database kept beside the executable; it is created from the SQL file of the
        /// same name when it is missing.
        /// </summary>
        private const string TRANSLATIONS_DB = "translations.db";
        private const string TRANSLATIONS_SQL = "translations.sql";
        private const string CONNECTION_STRING = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}";

        /// <summary>
        /// Version written to and expected in the exported XML files.
        /// </summary>
        public const string exportVersion = "2.54";

        /// <summary>
        /// Key of the enveloped signature of exported files (HMAC-SHA256).
        /// </summary>
        private static readonly byte[] signatureKey =
        {
            0x5a, 0x13, 0xc7, 0x8e, 0x2f, 0x61, 0xb4, 0x09, 0xd2, 0x7c, 0x45, 0xe8, 0x93, 0x1f, 0xa6, 0x3b,
            0x70, 0xce, 0x28, 0x95, 0x4d, 0xf1, 0x0a, 0x66, 0xbb, 0x37, 0x82, 0xde, 0x19, 0x54, 0xe3, 0xaf
        };

        #endregion

        #region Shared objects

        /// <summary>
        /// Texts of the user interface, from the translations database.
        /// </summary>
        public static ITranslator Translator { get; private set; }

        /// <summary>
        /// Available languages and the selected one.
        /// </summary>
        public static LanguageMng LanguageManager { get; private set; }

        /// <summary>
        /// The application window with the main menu.
        /// </summary>
        public static FormMain MainForm { get; private set; }

        /// <summary>
        /// One preferences dialog for the whole session; reports open it on their grid colours tab.
        /// </summary>
        public static FormPreferences frmPreferences { get; private set; }

        /// <summary>
        /// The user of the session; UserId is -1 while nobody is logged in.
        /// </summary>
        public static User currentUser { get; private set; }

        #endregion

        /// <summary>
        /// Starts the application: single instance, translator and languages, preferences, main
        /// window. The main window opens the database, logs in and chooses the inventory once shown.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            SingleInstance singleInstance = new SingleInstance();
            if (!singleInstance.IsFirstInstance)
            {
                return;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            OpenTranslator();

            currentUser = new User();

            // On the first run the dialog stores the default preferences itself.
            frmPreferences = new FormPreferences();
            if (Properties.Settings.Default.AppFirstRun)
            {
                Properties.Settings.Default.AppFirstRun = false;
                Properties.Settings.Default.Save();
            }

            MainForm = new FormMain();
            Application.Run(MainForm);

            GC.KeepAlive(singleInstance.Mutex);
        }

        /// <summary>
        /// The translator over the translations database and the language manager, in the neutral
        /// language.
        /// </summary>
        internal static void OpenTranslator()
        {
            Translator = new DAL(OpenTranslationsDatabase());
            LanguageManager = new LanguageMng(Translator.getLanguages());
            Translator.ChangeLanguage(LanguageManager.NeutralLanguage);
            LanguageManager.SelectedLanguage = LanguageManager.NeutralLanguage;
        }

        /// <summary>
        /// Connection to the translations database beside the executable, created from its SQL file
        /// when the database is missing.
        /// </summary>
        private static OleDbConnection OpenTranslationsDatabase()
        {
            string dbFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TRANSLATIONS_DB);
            if (!File.Exists(dbFile))
            {
                DatabaseManager.RunScripts(dbFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TRANSLATIONS_SQL));
            }

            return new OleDbConnection(string.Format(CONNECTION_STRING, dbFile));
        }

        #region Uncertainty

        /// <summary>
        /// Combined uncertainty in percent from a lower and an upper limit of the 95 % interval.
        /// </summary>
        /// <param name="value">The estimate; needed only when the limits are values.</param>
        /// <param name="lowerLimit">Lower limit: a percentage (e.g. -12.5) or the lower value.</param>
        /// <param name="upperLimit">Upper limit: a percentage (e.g. 30) or the upper value.</param>
        /// <param name="limitType">Whether the limits are percentages or values.</param>
        /// <param name="computeMethod">ASYMMETRIC gives half the width of the interval, SYMMETRIC
        ///   the larger of the two distances from the estimate.</param>
        /// <returns>Uncertainty in percent; 0 when value limits come with a zero estimate.</returns>
        public static double ComputeUncertainty(double value, double lowerLimit, double upperLimit, UncertaintyLimitType limitType, UncertaintyComputeMethod computeMethod)
        {
            double lower = lowerLimit;
            double upper = upperLimit;
            if (limitType == UncertaintyLimitType.VALUE)
            {
                if (value == 0)
                {
                    return 0;
                }

                lower = (lowerLimit - value) / value * 100;
                upper = (upperLimit - value) / value * 100;
            }

            if (computeMethod == UncertaintyComputeMethod.SYMMETRIC)
            {
                return Math.Max(Math.Abs(lower), Math.Abs(upper));
            }

            return (Math.Abs(lower) + Math.Abs(upper)) / 2;
        }

        #endregion

        #region Signature of exported files

        /// <summary>
        /// Appends an enveloped XML signature over the whole document to its root element.
        /// </summary>
        public static void SignXml(XmlDocument doc)
        {
            SignedXml signedXml = new SignedXml(doc);
            Reference reference = new Reference(string.Empty);
            reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.DigestMethod = SignedXml.XmlDsigSHA256Url;
            signedXml.AddReference(reference);
            using (HMACSHA256 key = new HMACSHA256(signatureKey))
            {
                signedXml.ComputeSignature(key);
            }

            doc.DocumentElement.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
        }

        /// <summary>
        /// Checks the signature SignXml wrote and removes it, so that the document can then be
        /// validated against the export schema.
        /// </summary>
        /// <returns>False when the document has no signature or the data was changed.</returns>
        public static bool VerifyXml(XmlDocument doc)
        {
            XmlNodeList signatures = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (signatures.Count != 1)
            {
                return false;
            }

            XmlElement signature = (XmlElement)signatures[0];
            SignedXml signedXml = new SignedXml(doc);
            signedXml.LoadXml(signature);
            bool valid;
            using (HMACSHA256 key = new HMACSHA256(signatureKey))
            {
                valid = signedXml.CheckSignature(key);
            }

            if (valid)
            {
                signature.ParentNode.RemoveChild(signature);
            }

            return valid;
        }

        #endregion
    }
}
