/*
 * Supplies a waste user control with parameter providers and two code lists, SWDSType and
 * WasteCompositionType, created in the constructor, plus a selected IPCC category and gas list
 * that other code assigns. The constructor also reads the command factory and executor from
 * DatabaseManager.Instance, so that singleton must be usable before this object is built. Text
 * lookups and tab-title updates go to handler delegates that must be set first, since each method
 * throws ArgumentNullException when its handler is null.
 */
using System;
using System.Windows.Forms;
namespace PRILANIX
{
    public class Data4WasteUC : IData4WasteUC, IData4UC
    {
        private SharedItems ShrItems { get; set; }

        /// <summary>
        /// Both are captured once at construction; later changes to DatabaseManager.Instance's
        /// properties are not seen here.
        /// </summary>
        private ICommandFactory CmdFactory { get; set; }
        private CommandExecutor CmdExecutor { get; set; }

        #region UITranslation
        public System.Func<Control, string> HandlerGetTextByCtrl { get; set; }
        public System.Func<int, string> HandlerGetTextById { get; set; }
        public Action<Control, string> HandlerSetText4ActiveTab { get; set; }
        #endregion

        public Data4WasteUC()
        {
            CmdFactory = DatabaseManager.Instance.CommandFactory;
            CmdExecutor = DatabaseManager.Instance.CommandExecutor;

            this.WasteDefaultParameterProvider = new WasteDefaultParameterProvider();
            this.WasteParameterProvider = new WasteParameterProvider();

            Code_Lists.Common.CodeListInitializerWaste c = new Code_Lists.Common.CodeListInitializerWaste();
            SWDSTypes = new CodeListManager<SWDSType, int>(c.SWDSTypeInitializer);
            WasteCompositionTypes = new CodeListManager<WasteCompositionType, int>(c.WasteCompositionTypeInitializer);
        }

        public IWasteDefaultParameterProvider WasteDefaultParameterProvider
        {
            get; private set;
        }

        public IWasteParameterProvider WasteParameterProvider
        {
            get; private set;
        }

        public ICodeListManager<SWDSType, int> SWDSTypes { get; private set; }
        public ICodeListManager<WasteCompositionType, int> WasteCompositionTypes { get; private set; }

        /// <summary>
        /// Left null by the constructor and set by the caller.
        /// </summary>
        public IpccCategory SelectedIPCCCategory { get; set; }
        public ICodeListManager<Gas, short> MngGas { get; set; }

        /// <summary>
        /// Returns whatever the id handler yields for the given id, without checking the result.
        /// </summary>
        public string getText(int id)
        {
            if (HandlerGetTextById == null)
            {
                throw new ArgumentNullException("Handler is null");
            }

            return HandlerGetTextById(id);
        }

        public string getText(Control ctrl)
        {
            if (HandlerGetTextByCtrl == null)
            {
                throw new ArgumentNullException("Handler is null");
            }

            return HandlerGetTextByCtrl(ctrl);
        }

        public void SetActiveTabText(Control sender, string text)
        {
            if (HandlerSetText4ActiveTab == null)
            {
                throw new ArgumentNullException("Handler is null");
            }

            HandlerSetText4ActiveTab(sender, text);
        }
    }
}
