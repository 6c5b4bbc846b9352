/*
 * Holds one IPCC code and worksheet pair with an id and an ordering value, set only in the
 * constructor. It builds an IpccWsIndex composite key from that pair. Through IIndexedItem it can
 * be looked up by Id or by the secondary index named "IpccWsIndex".
 */
using System;

namespace PRILANIX
{
    public class IpccWorksheet : IIndexedItem<int>
    {
        public const int NO_IPCC_WS = -1;

        public int Id { get; private set; }
        public string IpccCode { get; private set; }
        public string Worksheet { get; private set; }
        public IpccWsIndex IpccWsIndex { get; private set; }
        public short Ord { get; private set; }

        public IpccWorksheet(int id, string ipccCode, string worksheet, short ord)
        {
            Id = id;
            IpccCode = ipccCode;
            Worksheet = worksheet;
            Ord = ord;
            // Built after IpccCode and Worksheet are assigned, so the key reflects the
            // constructor's values.
            IpccWsIndex = new IpccWsIndex(IpccCode, Worksheet);
        }

        public override bool Equals(object obj)
        {
            // Equality is defined against an IpccWsIndex key, not another IpccWorksheet; any other
            // object type returns false.
            if (!(obj is IpccWsIndex)) return false;
            return ((IpccWsIndex)obj).IpccCode == IpccCode && ((IpccWsIndex)obj).Worksheet == Worksheet; 
        }

        public override int GetHashCode()
        {
            // Concatenation means "1A"+"2" and "1"+"A2" hash alike; that only causes collisions,
            // and Equals still tells them apart.
            return (IpccCode + Worksheet).GetHashCode();
        }


        #region IIndexedItem<int> Members

        public int PrimaryIndex { get { return this.Id; } }
        public object getSecondaryIndexIdentifier(string secondaryIndexName)

        {
            if (String.IsNullOrEmpty(secondaryIndexName))
            {
                throw new ArgumentOutOfRangeException("secondaryIndexName", "Value cannot be null or empty string");
            }
            // Only the exact, case-sensitive name "IpccWsIndex" is recognised.
            switch (secondaryIndexName)
            {
                case ("IpccWsIndex"): return IpccWsIndex;
            }
            //Everything else is an exception
            throw new ArgumentOutOfRangeException("secondaryIndexName", "Unable to find identifier");
        }
        #endregion
    }
}
