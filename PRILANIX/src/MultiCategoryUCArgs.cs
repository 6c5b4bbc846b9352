/*
 * Event arguments carrying one IPCC code string, null until a sender assigns it.
 */
using System;

namespace PRILANIX
{
    public class MultiCategoryUCArgs : EventArgs
    {
        private string ipccCode;
        public string IpccCode
        {
            get { return ipccCode; }
            set { ipccCode = value; }
        }
    }
}
