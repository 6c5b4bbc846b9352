using System;

namespace PRILANIX
{
    /// <summary>
    /// Inherits <see cref="System.EventArgs"/> and provides 
    /// event data for InventoryYear events
    /// </summary>
    public class InventoryYearEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryYearEventArgs"/> class.
        /// </summary>
        /// <param name="old_year">Previous inventory year</param>
        public InventoryYearEventArgs(int old_year, bool is_from_user_profile)
        {
            this.old_year = old_year;
            this.is_from_user_profile = is_from_user_profile;
        }

        /// <summary>
        /// Used for changes made in code, so the flag is always false here.
        /// </summary>
        public InventoryYearEventArgs(int old_year)
        {
            this.old_year = old_year;
            this.is_from_user_profile = false;
        }
       
        /// <summary>
        ///  Initializes a new instance of the <see cref="InventoryYearEventArgs"/> class.
        /// </summary>
        /// <param name="is_from_user_profile">True if received from user profile</param>
        public InventoryYearEventArgs(bool is_from_user_profile)
        {
            // -1 here means no previous year is known.
            this.old_year = -1;
            this.is_from_user_profile = is_from_user_profile;
        }

        protected int old_year;
        protected bool is_from_user_profile;
        
        /// <summary>
        /// Gets previous inventory year
        /// </summary>
        public int OldYear
        {
            get { return old_year; }
        }

        /// <summary>
        /// Gets flag that indicates, whether ivent was receidved from userprofile 
        /// or from inventory 
        /// </summary>
        public bool IsFromUserProfile
        {
            get { return is_from_user_profile; }
        }
    }
}
