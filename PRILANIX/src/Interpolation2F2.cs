using System;


namespace PRILANIX
{
    /// <summary>
    /// One node in a doubly linked chain of yearly points. Points without a known value take the
    /// mean of their neighbours.
    /// </summary>
    public class Interpolation2F2
    {
        public Interpolation2F2()
        {
            ValueKnown = false;
            this.value = 0.0;
            Next = null;
            Previous = null;
            // A new point starts dirty so that it is calculated at least once.
            IsDirty = true;
            NotationKey = "";
            Documentation = "";
            RecordId = 0;
        }

        /// <summary>
        /// The IPPU inventory year of this interpolation point
        /// </summary>
        public short Year
        {
            get;
            set;
        }
        /// <summary>
        /// True if the value is defined (i.e. not interpolated), otherwise false
        /// </summary>
        public bool ValueKnown
        {
            get;
            set;
        }
        /// <summary>
        /// Points to the next item in the chain (on the right side)
        /// </summary>
        public Interpolation2F2 Next
        {
            get;
            set;
        }
        /// <summary>
        /// Points to the previous item in the chain (on the left side)
        /// </summary>
        public Interpolation2F2 Previous
        {
            get;
            set;
        }
        /// <summary>
        /// True if the value has to be recalculated
        /// </summary>
        public bool IsDirty
        {
            get;
            set;
        }
        public string NotationKey
        {
            get;
            set;
        }
        public string Documentation
        {
            get;
            set;
        }
        /// <summary>
        /// SQLserver ID on the record
        /// </summary>
        public int RecordId
        {
            get;
            set;
        }

        /// <summary>
        /// The consumed amount of gas in Kg
        /// </summary>
        public double Value
        {
            get
            {
                return value;
            }
            set
            {
                // value has been change..
                double temp = this.value;
                // round to three digits after the point
                this.value = Math.Round(value, 3);
                if (this.value != temp)
                {
                    // ..mark the next and the previous as dirty
                    if (Next != null && !Next.ValueKnown) Next.IsDirty = true;
                    if (Previous != null && !Previous.ValueKnown) Previous.IsDirty = true;
                }
                // Any assignment clears this point's dirty flag, even when the value did not
                // change.
                IsDirty = false;                
            }
        }
        private double value = 0.0;

        public void Recalculate()
        {
            if (ValueKnown)
            {
                return;
            }
            // A missing neighbour counts as 0, so an end point gets half of its single neighbour,
            // e.g. only Next = 10 gives 5.
            double n = (Next == null ? 0.0 : Next.Value);
            double p = (Previous == null ? 0.0 : Previous.Value);
            Value = (n + p) / 2.0;
        }
    }
}
