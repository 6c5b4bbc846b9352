/*
 * Implements the members that worksheet UCs call to manage the window. These give the current
 * inventory and worksheet objects by name, rename the active tab, prepare land-type conversion
 * data, and switch the form to another category and worksheet. Switching finds the tree node by
 * walking the IPCC code one segment at a time, activates that node, which rebuilds the tabs, and
 * then selects the requested tab.
 */
using System;
using System.Data.Common;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;

namespace PRILANIX
{
    ///
    /// Window management members used by the worksheet UCs
    ///

    public partial class FormWorksheets : System.Windows.Forms.Form, ITranslatable, IData4WorksheetUC, IData4ChartUC, IData43BMatrixUC, IData4UC, IUCWindowManager
    {
        /// <summary>
        /// Creates a command object used to execute commands and perform queries
        /// </summary>
        private DbCommand dbCommandFactory()
        {
            return new System.Data.OleDb.OleDbCommand();
        }
        #region IUCWindowManager interface implementation

        /// <summary>
        /// Get inventory
        /// </summary>
        public Inventory CurrentInventory
        {
            get { return ShrItems.CurrentInventory; }
        }

        public IWorksheet GetWorksheet(string worksheetName)
        {
            return WSManager.CreateWSByName(worksheetName);
        }

        /// <summary>
        /// Only the UC hosted on the active tab may rename it; a sender on another page is ignored.
        /// </summary>
        public void SetActiveTabText(Control sender, string text)
        {
            if (tab.ActiveTab == null) return;

            if (!tab.ActiveTab.TabPage.Controls.Contains(sender)) return;
            tab.ActiveTab.Text = text;
        }
        #endregion IUCWindowManager interface implementation

        #region ICategoryWindow interface members

        /// <summary>
        /// Alternative IpccCategory.LandTypeCollection
        /// </summary>
        public ICodeListManager<LandType, int> MngLandType
        {
            get { return Managers.MngLandType; }
        }

        public bool Annual { get; set; }


        /// <summary>
        /// Fills the category's land-type conversion data only while it is still empty. A failure
        /// is shown and not rethrown.
        /// </summary>
        public void InitializeLandTypeConversionData()
        {
            // Create the land-use conversion data for the selected category if not yet done
            try
            {
                if (ShrItems.IpccCategory.LandTypeConversionDataEmpty)
                    ShrItems.IpccCategory.FillLandTypeConversionData();
            }
            catch (Exception ex)
            {
                string msgFmt = string.Format("{0} {1}", getText(447), ex.Message);
                MessageBox.Show(msgFmt, getText(122), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns without change when the code has no node. When the node exists but the worksheet
        /// tab does not, the category is still activated.
        /// </summary>
        public void SwitchToUCWindow(string ipccCode, string worksheet)
        {
            UltraTreeNode uTreeNode = null;
            // find node; id may be cut off IMPORTANT the separator must equal to the separator while initializing tree nodes
            if ((uTreeNode = findNodeByIpccCode(treeCategories.Nodes, ipccCode, 1, '.')) == null) return;
            // activate
            treeCategories.ActiveNode = uTreeNode;
            // set focus
            if (!tab.Tabs.Exists(worksheet)) return;
            UltraTab ultraTab = tab.Tabs[worksheet];
            tab.SelectedTab = ultraTab;
        }

        /// <summary>
        /// Descends the tree one code prefix per level, because node keys are nested prefixes. For
        /// 1.A.3.a split on '.', depth 1 looks for 1 at the top, depth 2 for 1.A under it and depth
        /// 3 for 1.A.3. At depth 4 the full code 1.A.3.a is looked up among the children of 1.A.3,
        /// and a missing prefix ends with null. buff holds depth segments joined by depth-1
        /// separators, hence 2*depth-1 slots.
        /// </summary>
        private UltraTreeNode findNodeByIpccCode(Infragistics.Win.UltraWinTree.TreeNodesCollection nodes, string ipccCode, int depth, char separator)
        {
            string[] codeSegments = ipccCode.Split(separator);
            int codeLen = codeSegments.Length;
            if (depth < codeLen)
            {
                // make sub code
                string[] buff = new string[2 * depth - 1];
                int bi = 0;
                for (int i = 0; i < depth; i++)
                {
                    buff[bi] = codeSegments[i];
                    if (i < depth - 1) buff[++bi] = Convert.ToString(separator);
                    bi++;
                }
                string subCode = string.Concat(buff);

                if (nodes.Exists(subCode))
                    return findNodeByIpccCode(nodes[subCode].Nodes, ipccCode, depth + 1, separator);
                else
                    return null;
            }
            else
            {
                if (nodes.Exists(ipccCode))
                    return nodes[ipccCode];

                return null;
            }
        }


        /// <summary>
        /// Updates the year label that setAndAdd2Tab placed in the UC's gbxWorksheet; UCs without
        /// that group box or label are left alone.
        /// </summary>
        private void refreshInventoryYearLabel(Control ctrl)
        {
            if (ctrl == null) return;
            GroupBox gbx = ctrl.Controls["gbxWorksheet"] as GroupBox;
            if (gbx == null) return;
            Label lbl = gbx.Controls["lblYear"] as Label;
            if (lbl == null) return;
            lbl.Text = ShrItems.CurrentInventory.Year.ToString();
        }
        #endregion ICategoryWindow interface members
    }
}
