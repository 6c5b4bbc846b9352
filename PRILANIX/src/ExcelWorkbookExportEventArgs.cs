/*
 * Event argument types for the finish and cancel notifications of an Excel workbook export, each
 * carrying a message; the parameterless constructors pass an empty string to the message
 * constructor.
 */
using System;

namespace PRILANIX
{
	public class ExcelWorkbookExportFinishEventArgs : EventArgs
	{
		public string Message { get; private set; }
		public ExcelWorkbookExportFinishEventArgs( string message )
		{
			this.Message = message;
		}

		public ExcelWorkbookExportFinishEventArgs()
			: this( "" )
		{
		}
	}

	public class ExcelWorkbookExportCancelEventArgs : EventArgs
	{
		public string Message { get; private set; }
		public ExcelWorkbookExportCancelEventArgs(string message)
		{
			this.Message = message;
		}

		public ExcelWorkbookExportCancelEventArgs()
			: this("")
		{
		}
	}



}
