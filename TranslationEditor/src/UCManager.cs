/*
 * Hosts user controls as children of one parent control and shows one at a time. ParentControl
 * must be set first: addUC, RemoveUCByKey and show check it, while both indexers read its Controls
 * directly. show hides the current child, shows the requested one and records it, and Visibility
 * and ActiveUC then act on that recorded child.
 */
using System;
using System.Windows.Forms;

namespace TranslationEditor
{
    public sealed class UCManager
    {
        private static volatile UCManager instance = null;
        private static object syncRoot = new Object();
        private Control parentCtrl = null;
        /// <summary>
        /// The child currently shown; null until show runs or ActiveUC is set.
        /// </summary>
        private Control visibleCtrl = null;

        private UCManager()
        {
            parentCtrl = null;
            visibleCtrl = null;
        }
        public static UCManager Instance
        {
            get
            {
                // Built on first access and reused afterwards.
                if (null == instance)
                {
                    lock (syncRoot)
                    {
                        instance = new UCManager();
                    }

                }
                return instance;
            }
        }
        public Control ParentControl
        {
            get
            {
                return parentCtrl;
            }
            set
            {
                parentCtrl = value;
            }
        }
        public UserControl this[string key]
        {
            get
            {
                if (parentCtrl.Controls.ContainsKey(key))
                {
                    // A child with this name that is not a UserControl yields null through the as
                    // cast.
                    return parentCtrl.Controls[key] as UserControl;
                }
                else
                    return null;
            }
        }
        public UserControl this[int index]
        {
            get
            {
                // An index at or past Count gives null instead of throwing, e.g. with 3 children,
                // index 3 returns null.
                if (parentCtrl.Controls.Count > index)
                {
                    return parentCtrl.Controls[index] as UserControl;
                }
                else
                    return null;
            }
        }
        public Control ActiveUC
        {
            get
            {
                return visibleCtrl;
            }
            // Only records the control; no Visible flag is changed here.
            set
            {
                visibleCtrl = value;
            }
        }
        private void checkParentControl()
        {
            if (parentCtrl == null)
            {
                throw new ArgumentNullException("ParentControl is not set");
            }
        }
        public void addUC(System.Windows.Forms.UserControl uc)
        {
            checkParentControl();
            // A control whose Name matches an existing child is ignored, so the first one added
            // under a name stays.
            if (!ParentControl.Controls.ContainsKey(uc.Name))
            {
                ParentControl.Controls.Add(uc);
                // Added controls start hidden so only the one chosen by show appears.
                uc.Visible = false;
            }
        }
        public void RemoveUCByKey(string key)
        {
            checkParentControl();
            if (ParentControl.Controls.ContainsKey(key))
            {
                ParentControl.Controls.RemoveByKey(key);
            }
        }
        public void show(string key)
        {
            checkParentControl();
            // The collection's string indexer returns null for an unknown key, which leaves the
            // current child visible.
            Control targetCtrl = ParentControl.Controls[key];
            if (targetCtrl != null)
            {
                if (visibleCtrl!= null)
                    visibleCtrl.Visible = false;

                visibleCtrl = targetCtrl;
                targetCtrl.Visible = true;
            }
        }
        public void Visibility(bool visible)
        {
            // Does nothing until some child has been shown or set as active.
            if (visibleCtrl != null)
                visibleCtrl.Visible = visible;
        }
    }
}
