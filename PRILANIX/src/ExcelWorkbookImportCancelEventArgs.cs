/*
 * Event data carrying one message that is set only by its constructors and read-only afterwards.
 */
using System;

namespace PRILANIX
{
    public class ExcelWorkbookImportCancelEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public ExcelWorkbookImportCancelEventArgs(string message)
        {
            Message = message;
        }

        /// <summary>
        /// Chains with an empty string, so Message is empty rather than null here.
        /// </summary>
        public ExcelWorkbookImportCancelEventArgs() : this("") { }

    }
}
