/*
 * Keeps at most one handler per control and, on request, runs the active control's handler through
 * Control.Invoke; a control with no registered handler is silently skipped.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TranslationEditor
{
    public class EHManager<TEventArgs> where TEventArgs : EventArgs
    {
        Dictionary<Control, EventHandler<TEventArgs>> dict = new Dictionary<Control, EventHandler<TEventArgs>>();

        public void RaiseEvent(object sender, EventArgs e, Control activeControl)
        {
            if (dict.ContainsKey(activeControl))
            {
                EventHandler<TEventArgs> eventHandler = dict[activeControl];
                // Invoke runs the handler on the thread that owns the control and blocks the
                // caller until it returns.
                activeControl.Invoke(eventHandler, new object[2] { sender, e });
            }
        }

        public void AddHandler(Control uc, EventHandler<TEventArgs> handler)
        {
            if (dict.ContainsKey(uc))
            {
                // A second registration for the same control throws instead of replacing the
                // existing handler.
                throw new ArgumentException(string.Format("EHManager already contains handler for UC {0}", uc.Name));
            }
            dict.Add(uc, handler);
        }

        public bool RemoveHandler(Control uc)
        {
            return dict.Remove(uc);
        }
    }
}
