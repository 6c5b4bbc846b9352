using System;

namespace PRILANIX
{
    /// <summary>
    /// 导出产生错误触发事件 的 参数类
    /// </summary>
    public class ExcelWorkbookExportErrorEventArgs : EventArgs
    {
        /// <summary>
        /// 错误描述
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="description">错误描述</param>
        public ExcelWorkbookExportErrorEventArgs(string description)
            : base()
        {
            // Description is assigned once here and has a private setter, so handlers cannot alter
            // the error text they receive.
            Description = description;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelWorkbookExportErrorEventArgs()
            : this("")
        {
        }
    }

    /// <summary>
    /// 导出进度触发事件 的 参数类
    /// </summary>
    public class ExcelWorkbookExportProgressEventArgs : EventArgs
    {
        /// <summary>
        /// 导出进度
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// 当前项 的 信息
        /// </summary>
        public string CurrentItemInfo { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="progressVal">导出进度</param>
        /// <param name="itemInfo">当前项 的 信息</param>
        public ExcelWorkbookExportProgressEventArgs(int progressVal, string itemInfo)
            : base()
        {
            // Progress is stored as given with no range check; the constructors that take no
            // progress value pass 0, so a zero here may simply mean no progress was supplied.
            Progress = progressVal;
            // CurrentItemInfo is never null when built through the shorter constructors, which
            // pass an empty string, but the two-argument constructor stores whatever it is given,
            // null included.
            CurrentItemInfo = itemInfo;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="progressVal">导出进度</param>
        public ExcelWorkbookExportProgressEventArgs(int progressVal)
            : this(progressVal, "")
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="itemInfo">当前项 的 信息</param>
        public ExcelWorkbookExportProgressEventArgs(string itemInfo)
            : this(0, itemInfo)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelWorkbookExportProgressEventArgs()
            : this(0, "")
        {
        }
    }

    /// <summary>
    /// 导出 之前 触发事件 的 参数类
    /// </summary>
    public class ExcelWorkbookExportBeforeBeginEventArgs : EventArgs
    {
        /// <summary>
        /// 导出 之前 的 提示信息
        /// </summary>
        public string Prompt { get; private set; }

        /// <summary>
        /// 取消导出操作
        /// </summary>
        public bool CancelImport { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="prompt">开始导出操作之前的提示</param>
        public ExcelWorkbookExportBeforeBeginEventArgs(string prompt)
            : base()
        {
            // Prompt is read-only to handlers; only the cancel flag can be changed by them.
            Prompt = prompt;
            // CancelImport starts false on every new instance, so the export goes ahead unless a
            // handler sets it to true; with several handlers, the value left by the last one to
            // write it is what the raiser reads.
            CancelImport = false;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelWorkbookExportBeforeBeginEventArgs()
            : this("")
        {
        }
    }

    /// <summary>
    /// 开始导出 触发事件 的 参数类
    /// </summary>
    public class ExcelWorkbookExportBeginEventArgs : EventArgs
    {
        /// <summary>
        /// 项数
        /// </summary>
        public int ItemCount { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="itemCount">项数</param>
        public ExcelWorkbookExportBeginEventArgs(int itemCount)
            : base()
        {
            // ItemCount is not validated, so zero or a negative count passes through unchanged;
            // the parameterless constructor supplies 0.
            ItemCount = itemCount;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelWorkbookExportBeginEventArgs()
            : this(0)
        {
        }
    }
}
