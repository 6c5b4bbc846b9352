namespace PRILANIX
{
    public class IpccWsIndex
    {
        #region constructors
        
        public IpccWsIndex(string ipccCode, string worksheet)
        {
            IpccCode = ipccCode;
            Worksheet= worksheet;
        }

        #endregion
        
        #region accessors

        public string IpccCode { get; set; }
        public string Worksheet { get; set; }
        
        #endregion
        
        #region equals implementation

        /// <summary>
        /// Checks if supplied obj is equal to itself - by code and ws
        /// required by Dictionary<IpccWsIndex, List<T>> lookups
        /// </summary>
        public override bool Equals(object obj)
        {
            // Two keys are equal only when both the code and the worksheet match exactly, using
            // ordinal string comparison with case taken into account.
            if (!(obj is IpccWsIndex)) { return false; }

            return ((IpccWsIndex) obj).IpccCode == IpccCode &&
                   ((IpccWsIndex) obj).Worksheet == Worksheet;
        }

        /// <summary>
        /// Returns Hash of == of the concat of members
        /// required by Dictionary<IpccWsIndex, List<T>> lookups
        /// </summary>
        public override int GetHashCode()
        {
            // Equal keys always give the same hash. Different pairs may share one, for example
            // ("1A", "B") and ("1", "AB"), which Equals then tells apart.
            return (IpccCode + Worksheet).GetHashCode();
        }
        #endregion
    }
}
