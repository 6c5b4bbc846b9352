/*
 * Shows one child control at a time inside a parent control, with each child picked by a string
 * key. The children are held by a UCManager built around the supplied factory. Activate gets or
 * creates the child for a key, and the first time it docks that child to fill and adds it to the
 * parent. It then hides every stored child and shows the chosen one. Enumeration yields the
 * manager's Values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PRILANIX
{
    public class SimpleTabControl<T> : System.Collections.Generic.IEnumerable<T> where T : Control
    {
        private UCManager<T> MngTabs;
        private Control ParentControl { get; set; }
        public SimpleTabControl(Control parentControl, CreateInstance<T> factoryUC)
        {
            ParentControl = parentControl;
            MngTabs = new UCManager<T>();
            MngTabs.UCSimpleFactory = factoryUC;
        }

        /// <summary>
        /// This only looks up a key: unlike Activate it never creates a child, so the result is
        /// whatever findUCByKey returns.
        /// </summary>
        public T this[string key]
        {
            get
            {
                return MngTabs.findUCByKey(key);
            }
        }

        public void Activate(String key)
        {
            T uc = null;
            if ((uc = MngTabs.findUCByKey(key)) == null)
            {
                uc = MngTabs.findOrCreateUCByKey(key);
                setItem(uc);
                ParentControl.Controls.Add(uc);
            }
            
            // Every stored child is hidden before uc is shown, so no child shown earlier stays
            // visible next to it.
            setVisible(false);
            uc.Visible = true;
        }

        public void HideAll()
        {
            setVisible(false);
        }

        private void setItem(T item)
        {
            // A new child starts hidden and fills the parent, so it only appears once Activate
            // sets it visible.
            item.Dock = DockStyle.Fill;
            item.Visible = false;
        }
        private void setVisible(bool visible)
        {
            foreach (T item in MngTabs.Values)
            {
                item.Visible = visible;
            }
        }

        #region IEnumerable<T> Members

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            return MngTabs.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return MngTabs.Values.GetEnumerator();
        }

        #endregion
    }
}
