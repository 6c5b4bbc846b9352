/*
 * Holds the event data for an Excel workbook import: a validation result, an error, progress, a
 * prompt before the import starts, the item count at the start, and a closing message with its
 * icon. Each class sets its values in its fullest constructor, and the shorter constructors chain
 * to it with defaults. Only CancelImport can be set from outside; every other value is fixed once
 * the object is built.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PRILANIX
{
    #region 输入异常信息处理

    public class ExcelWorkbookValidateEventArgs : EventArgs
    {
        public string Description { get; private set; }
        public bool IsValid { get; private set; }
        public ExcelWorkbookValidateEventArgs(string description, bool isValid)
        {
            Description = description;
            IsValid = isValid;
        }
        /// <summary>
        /// The defaults describe a passing check: an empty description with IsValid true.
        /// </summary>
        public ExcelWorkbookValidateEventArgs()
            : this("", true)
        {
        }
    }




    public class ExcelWorkbookImportErrorEventArgs : EventArgs
    {
        public string Description { get; private set; }
        public ExcelWorkbookImportErrorEventArgs(string description)
        {
            Description = description;
        }
        public ExcelWorkbookImportErrorEventArgs()
            : this("")
        {
        }
    }

    public class ExcelWorkbookImportProgressEventArgs : EventArgs
    {
        public int Progress { get; private set; }
        public string CurrentItemInfo { get; private set; }
        public ExcelWorkbookImportProgressEventArgs(int progressVal, string itemInfo)
        {
            this.Progress = progressVal;
            this.CurrentItemInfo = itemInfo;
        }
        /// <summary>
        /// Passes only a progress value and leaves CurrentItemInfo empty.
        /// </summary>
        public ExcelWorkbookImportProgressEventArgs(int progressVal)
            : this(progressVal, "")
        {
        }
        /// <summary>
        /// Passes only item text and sets Progress to 0.
        /// </summary>
        public ExcelWorkbookImportProgressEventArgs(string itemInfo)
            : this(0, itemInfo)
        {
        }
        public ExcelWorkbookImportProgressEventArgs()
            : this(0, "")
        {
        }
    }

    public class ExcelWorkbookImportBeforeBeginEventArgs : EventArgs
    {
        public string Prompt { get; private set; }
        /// <summary>
        /// This is the only public setter, so a handler can set it to true to ask for the import to
        /// stop. The constructor always starts it at false.
        /// </summary>
        public bool CancelImport { get; set; }
        public ExcelWorkbookImportBeforeBeginEventArgs(string prompt)
        {
            Prompt = prompt;
            CancelImport = false;
        }
        public ExcelWorkbookImportBeforeBeginEventArgs()
            : this("")
        {
        }
    }

    /// <summary>
    /// 导入工作簿之前调用该事件
    /// </summary>
    public class ExcelWorkbookImportBeginEventArgs : EventArgs
    {

        public int ItemCount { get; private set; }

        public ExcelWorkbookImportBeginEventArgs(int itemCount)
        {
            ItemCount = itemCount;
        }

        /// <summary>
        /// Defaults ItemCount to 0.
        /// </summary>
        public ExcelWorkbookImportBeginEventArgs()
            : this(0)
        {
        }
    }

    /// <summary>
    /// 导入工作簿之后调用该事件
    /// </summary>
    public class ExcelWorkbookImportFinishEventArgs : EventArgs
    {

        public string Message { get; private set; }

        public MessageBoxIcon MessageIcon { get; private set; }


        public ExcelWorkbookImportFinishEventArgs(string message, MessageBoxIcon messageIcon)
        {
            Message = message;
            MessageIcon = messageIcon;
        }

        /// <summary>
        /// Leaves out the icon, which then becomes MessageBoxIcon.Asterisk.
        /// </summary>
        public ExcelWorkbookImportFinishEventArgs(string message)
            : this(message, MessageBoxIcon.Asterisk)
        {
        }

        /// <summary>
        /// Chains through the one-argument constructor, so the result is an empty message with the
        /// Asterisk icon.
        /// </summary>
        public ExcelWorkbookImportFinishEventArgs()
            : this("")
        {
        }
    }
    #endregion
}
