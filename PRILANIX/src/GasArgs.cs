/*
 * Event arguments carrying one Gas value through a read-write SelectedGas property.
 */
using System;

namespace PRILANIX
{
    public class GasArgs : EventArgs
    {
        private Gas gas;

        public Gas SelectedGas
        {
            get { return this.gas; }
            set { this.gas = value; }
        }
    }
}
