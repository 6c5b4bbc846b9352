/*
 * Supplies an HWP user control with its parameter providers and an HWPApproach code list, all
 * created in the constructor, plus a selected IPCC category and gas list that other code assigns.
 * Text lookup and tab-title updates are forwarded to handler delegates, which must be set before
 * any of the three text methods runs, since each throws ArgumentNullException when its handler is
 * unset.
 */
using System;
using System.Windows.Forms;

namespace PRILANIX
{
    public class Data4HWPUC : IData4HWPUC, IData4UC
    {
        #region UITranslation
        private SharedItems ShrItems { get; set; }
        /// <summary>
        /// Translation hooks assigned from outside; getText and SetActiveTabText call them
        /// directly.
        /// </summary>
        public System.Func<Control, string> HandlerGetTextByCtrl { get; set; }
        public System.Func<int, string> HandlerGetTextById { get; set; }
        public Action<Control, string> HandlerSetText4ActiveTab { get; set; }
        #endregion

        public Data4HWPUC()
        {
            this.HWPDefaultParameterProvider = new HWPDefaultParameterProvider();
            this.HWPParameterProvider = new HWPParameterProvider();
            CodeListInitializerAfolu c = new CodeListInitializerAfolu();
            MngHwpApproach = new CodeListManager<HWPApproach, int >(c.HWPApproachInitializer); 
        }

        public IHWPDefaultParameterProvider HWPDefaultParameterProvider
        {
            get; private set;
        }

        public IHWPParameterProvider HWPParameterProvider
        {
            get; private set;
        }

        public ICodeListManager<HWPApproach, int> MngHwpApproach
        {
            get;
            private set;
        }

        /// <summary>
        /// Both are left null by the constructor and set by the caller.
        /// </summary>
        public IpccCategory SelectedIPCCCategory { get; set; }
        public ICodeListManager<Gas, short> MngGas { get; set; }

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

        /// <summary>
        /// Forwards both arguments unchanged to the assigned handler; nothing is returned.
        /// </summary>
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
