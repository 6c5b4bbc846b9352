/*
 * Event data with no values; it only signals that the event occurred.
 */
using System;

namespace MimeVex.Common.Events.Args
{
    public class CustomLandTypeArgs : EventArgs
    {
        public CustomLandTypeArgs()
        {
        }
    }
}
