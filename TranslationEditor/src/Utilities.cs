using System.Windows.Forms;

namespace TranslationEditor
{
    public static class Utilities
    {
        /// <summary>
        /// Generic Method to get Fullname of a object.this
        /// </summary>
        /// <param name="uc">uc is the root user control</param>
        /// <returns></returns>
        /// <example>
        /// if you want the fully qualified path of root me object then
        /// call getFullPath( this )
        /// </example>
        public static string getFullPath(Control uc)
        {
            // Recurses up the Parent chain, so the path starts with the top-most control's name.
            if (uc.Parent != null)
            {
                return formatRetValue(getFullPath(uc.Parent), uc.Name);
            }
            else
            {
                return uc.Name;
            }

        }
        public static string getFullPath(ToolStripItem tsi)
        {
            // GetCurrentParent returns a ToolStrip; a drop-down menu goes through its own overload
            // to follow the owner item, any other ToolStrip follows its Parent.
            if (tsi.GetCurrentParent() != null)
            {
                return formatRetValue(tsi.GetCurrentParent() is ToolStripDropDownMenu
                    ? getFullPath((ToolStripDropDownMenu)tsi.GetCurrentParent())
                    : getFullPath(tsi.GetCurrentParent()), tsi.Name);
            }
            else
            {
                return tsi.Name;
            }
        }
        public static string getFullPath(ToolStripDropDownMenu tsm)
        {
            // A drop-down menu has no control parent, so its path goes through the item that
            // opened it.
            if (tsm.OwnerItem != null)
            {
                return formatRetValue(getFullPath(tsm.OwnerItem), tsm.Name);
            }
            else
            {
                return tsm.Name;
            }
        }
        public static string getFullPath(ToolStrip ts)
        {
            if (ts.Parent != null)
            {
                return formatRetValue(getFullPath(ts.Parent), ts.Name);
            }
            else
            {
                return ts.Name;
            }

        }

        /// <summary>
        /// Empty parts are dropped so unnamed levels add no stray dots, e.g. ("", "btnOk") gives
        /// "btnOk", ("MainForm", "") gives "MainForm" and ("MainForm", "btnOk") gives
        /// "MainForm.btnOk".
        /// </summary>
        public static string formatRetValue(string parent, string child)
        {
            if (string.IsNullOrEmpty(parent))
            {
                return child;
            }
            else if (string.IsNullOrEmpty(child))
            {
                return parent;
            }
            return (parent + '.' + child);
        }
    }
}
