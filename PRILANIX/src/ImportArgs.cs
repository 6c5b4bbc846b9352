using System;
using System.Collections.Generic;

namespace PRILANIX
{
    /// <summary>
    /// Data of a successful import of worksheet data: the IPCC categories imported.
    /// </summary>
    public class ImportArgs : EventArgs
    {
        public ImportArgs(IList<string> ipccCodes)
        {
            this.IpccCodes = ipccCodes;
        }

        public IList<string> IpccCodes { get; private set; }
    }
}
