/*
 * Wraps one typed primary-key value so that keys read from a record can be stored untyped in a
 * PrimaryKeyValueList and compared by value.
 */
using System;

namespace PRILANIX
{
	/// <summary>
	/// Summary description for PrimaryKey.
	/// </summary>
    public class PrimaryKeyValue<T> : IPrimaryKeyValue
	{
        #region Data members

        private T value;

        #endregion  


		#region Constructor
        
        public PrimaryKeyValue(T value)
		{
            this.value = value;
		}
		#endregion

        #region IPrimaryKeyValue interface

        public object Value
        {
            get { return value; }
            set { this.value = (T)value; }
        }

        public Type ValueType
        {
            get { return typeof(T); }
        }

        #endregion
		
		#region Operator overloading

        /// <summary>
        /// Compares with another PrimaryKeyValue&lt;T&gt; by wrapped value, or with a raw T
        /// directly; an object of another type fails the cast and gives false. A
        /// PrimaryKeyValue&lt;int&gt; holding 5 equals both another wrapper holding 5 and a boxed
        /// 5.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (obj is PrimaryKeyValue<T>)
                {
                    PrimaryKeyValue<T> other = (PrimaryKeyValue<T>)obj;
                    return value.Equals(other.value);
                }
                
                T otv = (T)obj;
                return value.Equals(otv);
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        /// <summary>
        /// Hashes the wrapped value, so wrappers that are equal by value hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.value.GetHashCode();
        }

        #endregion
    }
}
