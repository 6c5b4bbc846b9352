/*
 * Represents one row of the [user] table together with the user's allowed IPCC category codes from
 * user_ipcc_ass, with methods that insert, update, delete and load them over DatabaseManager's
 * shared OleDb connection. A user_id of -1 marks an object that is not loaded, saved or logged in,
 * and Save, Delete, SetPassword, SetInventory and DoLogout return early in that state. Passwords
 * are written and compared as MD5 hex strings produced by Encrypt, while login values go through
 * OleDb positional parameters. DoLogin and DoLogout raise events around the session, and CanEdit
 * decides per IPCC category from the superuser flag and the loaded category codes.
 */
using System;
using System.Resources;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Text;

namespace PRILANIX
{
	/// <summary>
	/// This class encapsulates the user object defined in the database. It allows 
	/// for creating, reading, updating and deleting users from the database
	/// </summary>
	internal class User {
		
		/// <summary>
		/// Codes from user_ipcc_ass for this user; Fill and DoLogin fill the list, Insert and Save
		/// write it back as a whole set, and CanEdit matches against it.
		/// </summary>
		public System.Collections.Generic.IList<String> AllowedIpccCategories { get; set; }
			

		// Properties
		private int			user_id;
		private string		login;
		/// <summary>
		/// Holds clear text when set through Password before Insert, but the stored MD5 hex string
		/// after Fill or DoLogin has read the row.
		/// </summary>
		private string		password;
		/// <summary>
		/// Kept as the database text flag "Y" or "N"; the Superuser property maps it to and from a
		/// bool.
		/// </summary>
		private	string		superuser; // Y|N
		/// <summary>
		/// Same Y/N text form as superuser, exposed through SetPasswordAtLogon.
		/// </summary>
		private	string		set_passwd; // Y|N
		/// <summary>
		/// Stays -1 until it is set or loaded; Save and SetInventory write it to the database.
		/// </summary>
		private int			inventory_id;
		private string		hint;
		

		#region Member variables and methods for handling events

		public delegate void UserLoginEventHandler	(object sender, UserEventArgs args);
		public delegate void UserLogoutEventHandler	(object sender, UserEventArgs args);
		public delegate void BeforeUserLogoutEventHandler	(object sender, UserEventArgs args);
		#endregion


		/// <summary>
		/// Starts in the same empty state that Reset restores, with user_id -1 marking an unsaved,
		/// logged-out user.
		/// </summary>
		public User()
		{
			user_id				= -1;
			login				= "";
			password			= "";
			superuser			= "N";
			set_passwd			= "N";
			inventory_id		= -1;
			hint				= "";

            AllowedIpccCategories = new System.Collections.Generic.List<string>();
		}

		// User has logged in
		// For other software modules that need to inform user has logout
		// eg. CompletenessInfo
		public event UserLoginEventHandler UserLoggedIn;
		/// <summary>
		/// Raised by DoLogout after Reset, so handlers see the object already emptied.
		/// </summary>
		public event UserLogoutEventHandler UserLoggedOut;
		/// <summary>
		/// Raised by DoLogout before anything is cleared; a handler can set CancelLogout on the
		/// shared arguments to keep the user logged in.
		/// </summary>
		public event BeforeUserLogoutEventHandler BeforeUserLogout;

		#region Properties
        public int UserId
        {
            set { user_id = value; }
            get { return user_id; }
        }

        public string Login
        {
            // Trims the value, so assigning null throws because Trim is called on it.
            set { login = value.Trim(); }
            get { return login; }
        }

        public string Password
        {
            set { password = value.Trim(); }
            get { return password; }
        }

        public Boolean Superuser
        {
            set
            {
                if (value)
                {
                    superuser = "Y";
                }
                else
                {
                    superuser = "N";
                }
            }
            get
            {
                // Only the exact text "Y" counts as true; any other stored value, including a
                // lower-case one, reads as false.
                if (superuser == "Y")
                    return true;

                return false;
            }
        }

        public Boolean SetPasswordAtLogon
        {
            set
            {
                if (value)
                {
                    set_passwd = "Y";
                }
                else
                {
                    set_passwd = "N";
                }
            }
            get
            {
                if (set_passwd == "Y")
                    return true;

                return false;
            }
        }

        public int InventoryId
        {
            set { inventory_id = value; }
            get { return inventory_id; }
        }

        public string PasswordHint
        {
            set { hint = value; }
            get { return hint; }
        }
		#endregion


		/// <summary>
		/// Hashes the UTF-8 bytes of the text with MD5 and writes each of the 16 digest bytes as
		/// two lowercase hex digits, so a non-blank input gives 32 characters.
		/// </summary>
		private string Encrypt(string cleanString)
		{
			// Blank or whitespace-only input returns an empty string instead of a hash, so an
			// empty password is stored and matched as ''; the check trims but the hash below uses
			// the untrimmed text.
			if (cleanString.Trim() == "")
				return "";

			string hashString = "";

			System.Text.Encoding enc = System.Text.Encoding.GetEncoding("utf-8");
			Byte[] byteArray = enc.GetBytes(cleanString);

			
			byte[] hash = ((HashAlgorithm)System.Security.Cryptography.CryptoConfig.CreateFromName("MD5")).ComputeHash(byteArray);

			//Loop through each byte of the hashed data and format each one as a hexadecimal string.
			foreach(byte b in hash)
				hashString += b.ToString("x02");

			return hashString;
		}

		/// <summary>
		/// Adds this user as a new row, then takes MAX(user_id) as this object's id and writes the
		/// category list under that id.
		/// </summary>
		public void Insert()
		{
			try 
			{
				string sqlString;
				string query;
				sqlString =	"INSERT INTO [user] ([login], [password], superuser, ";
				sqlString +=	"set_passwd, inventory_id, hint) VALUES (";

				query = sqlString;
				// The password column gets the hash of the current password field, so the field
				// must hold clear text here; the single ? is filled by the @login parameter added
				// next, since OleDb binds by position.
				query += "?, " + "'" + Encrypt(password) + "', " + "'" + superuser + "', ";
				query += "'" + set_passwd + "', " + inventory_id + ", " ;
				query += Utilities.FormatStringToQueryValue(hint, "''" ) +")";
				
				OleDbCommand cmd	= new OleDbCommand(query, DatabaseManager.Instance.Connection);
				cmd.Parameters.AddWithValue("@login", login);
				cmd.ExecuteNonQuery();
				
				cmd.Parameters.Clear();
				// Reuses the command after clearing its parameters; the new id is read as the
				// largest user_id in the table.
				cmd.CommandText = "SELECT MAX(user_id) FROM [user]";
				this.user_id = (int)cmd.ExecuteScalar();

                // Has to follow the id assignment, because SaveAllowedIpccCategories keys every
                // row it inserts on UserId.
                SaveAllowedIpccCategories();
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Writes login, flags, inventory and hint for an existing user and replaces its category
		/// rows; the password column is not touched here, SetPassword handles it.
		/// </summary>
		public void Save()
		{
			if (user_id == -1)
				return;

			try 
			{
				string query;
				query =	"UPDATE [user] SET ";
				query += "[login] = ?, ";
				query += "[superuser] = '" + superuser + "', ";
				query += "set_passwd = '" + set_passwd + "', ";
				query += "inventory_id = " + inventory_id + ", ";
				query += "hint = " + Utilities.FormatStringToQueryValue(hint, "''" ) + " ";
				query += "WHERE user_id = " + this.user_id;
				
				OleDbCommand cmd	= new OleDbCommand(query, DatabaseManager.Instance.Connection);
				cmd.Parameters.AddWithValue("@login", login);
				cmd.ExecuteNonQuery();

                SaveAllowedIpccCategories();
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Removes the user row, then its category rows, and returns the object to the empty state.
		/// </summary>
		public void Delete()
		{
			if (user_id == -1)
				return;

			try 
			{
				string query = "DELETE FROM [user] WHERE user_id = " + user_id;

				OleDbCommand cmd	= new OleDbCommand(query, DatabaseManager.Instance.Connection);
				cmd.ExecuteNonQuery();

                // Must run before Reset, which sets user_id to -1 and would make this delete match
                // no rows.
                this.DeleteAllowedIpccCategories();

				Reset();
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		public static bool LoginExists(string login)
		{
			string query = "SELECT count(*) FROM [user] WHERE login=?";	
			return mLoginExists(query, login);
		}

		/// <summary>
		/// Checks for the login among every user except userIdException; for example, when user 5
		/// is renamed, its own row must not count as a clash.
		/// </summary>
		public static bool LoginExists(string login, int userIdException)
		{
			string query = "SELECT count(*) FROM [user] WHERE ";
			query += "login=? AND ";
			query += "user_id <> " + userIdException + "";	
			return mLoginExists(query, login);
		}

		/// <summary>
		/// Runs a count query whose only ? is bound to the login and reports true for any count
		/// above zero.
		/// </summary>
		private static bool mLoginExists(string query, string login)
		{
			try 
			{
				OleDbCommand cmd	= new OleDbCommand(query, DatabaseManager.Instance.Connection);
				cmd.Parameters.AddWithValue("@login", login);
				int count			= (int)cmd.ExecuteScalar();
				if (count > 0)
					return true;
				else
					return false;
			}

			catch(Exception e)
			{
				throw e;
			}

		}


		/// <summary>
		/// Loads one user by id into this object, then its categories; returns false, with the
		/// object left empty, when no row has that id.
		/// </summary>
		public bool Fill(int user_id)
		{
			// Clearing first leaves user_id at -1 if the reader finds no row, which the check
			// after Close relies on.
			Reset();

			string queryStr ;			
			OleDbCommand cmd;
			OleDbDataReader reader = null; 

			try 
			{
				queryStr =	"SELECT user_id, [login], [password],  [superuser], ";
				queryStr += "set_passwd, inventory_id, hint ";
				queryStr += "FROM [user] WHERE ";
				queryStr += "user_id = " + user_id;
				
				cmd	= new OleDbCommand(queryStr, DatabaseManager.Instance.Connection);
				reader = cmd.ExecuteReader();

				if (reader.Read()) 
				{
					// Direct casts expect these columns to be non-null; only hint is read through
					// a default of "".
					this.user_id		= (int)reader["user_id"];
					this.login			= (string)reader["login"];
					this.password		= (string)reader["password"];
					this.superuser		= (string)reader["superuser"];
					this.set_passwd		= (string)reader["set_passwd"];
					this.inventory_id	= (int)reader["inventory_id"];
					this.hint			= Utilities.Convert2StringOrDefault(reader["hint"], "");
				}
					
				reader.Close();

				if (this.user_id == -1)
					return false;

                LoadAllowedIpccCategories();
				
				return true;
			}
			catch(Exception e)
			{
				// Closes the reader if the failure came before the normal Close, then rethrows.
				if (reader != null && !reader.IsClosed)
				{
					reader.Close();
				}

				throw e;
			}

		}

        /// <summary>
        /// Replaces the in-memory category list with the ipcc_code rows stored for the current
        /// UserId.
        /// </summary>
        public void LoadAllowedIpccCategories()
        {
            string queryStr;
            OleDbCommand cmd;
            OleDbDataReader reader = null; 

            AllowedIpccCategories.Clear();
            
            try 
            {
                queryStr = "SELECT ipcc_code FROM user_ipcc_ass WHERE user_id = " + UserId.ToString();
                
                cmd = new OleDbCommand(queryStr, DatabaseManager.Instance.Connection);
                reader = cmd.ExecuteReader();

                while (reader.Read()) 
                {
                    AllowedIpccCategories.Add((string)reader["ipcc_code"]);
                }
    					
                reader.Close();
            }
            catch(Exception e)
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

                throw e;
            }
        }

        /// <summary>
        /// Makes the stored categories match the list: every row for UserId is deleted, then one
        /// insert is sent per list entry, so an empty list leaves no rows and a repeated code is
        /// sent as two inserts.
        /// </summary>
        public void SaveAllowedIpccCategories()
        {
            string queryStr;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                DeleteAllowedIpccCategories();

                foreach (string ipccCode in AllowedIpccCategories)
                {
                    queryStr = "INSERT INTO user_ipcc_ass (user_id, ipcc_code) VALUES (";

                    queryStr += UserId.ToString() + ", ";
                    queryStr += "?)";

                    cmd.CommandText = queryStr;
                    // One command is reused across the loop, so its parameters are cleared before
                    // each code is bound to the single ?.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@ipcc_code", ipccCode);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void DeleteAllowedIpccCategories()
        {
            string queryStr;
            OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);

            try
            {
                queryStr = "DELETE FROM user_ipcc_ass WHERE user_id = " + UserId.ToString();

                cmd = new OleDbCommand(queryStr, DatabaseManager.Instance.Connection);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        
        /// <summary>
        /// Looks up the row whose login matches and whose stored hash equals Encrypt(password); on
        /// a match it loads the user and its categories and raises UserLoggedIn.
        /// </summary>
        public bool DoLogin(string login, string password)
        {
            // Reset runs before the query, so a failed attempt also clears any user this object
            // held, without raising UserLoggedOut.
            Reset();

            string queryStr;
            OleDbCommand cmd;
            OleDbDataReader reader = null; 

            try 
            {
                queryStr = "SELECT user_id, [login], [password], [superuser], ";
                queryStr += "set_passwd, inventory_id, hint ";
                queryStr += "FROM [user] WHERE ";
                queryStr += "login = ? AND ";
                queryStr += "password = '" + Encrypt(password) + "'";
				
                cmd = new OleDbCommand(queryStr, DatabaseManager.Instance.Connection);
                cmd.Parameters.AddWithValue("@login", login);
                reader = cmd.ExecuteReader();

                if (reader.Read()) 
                {
                    this.user_id		= (int)reader["user_id"];
                    this.login			= (string)reader["login"];
                    this.password		= (string)reader["password"];
                    this.superuser		= (string)reader["superuser"];
                    this.set_passwd		= (string)reader["set_passwd"];
                    this.inventory_id	= (int)reader["inventory_id"];
                    this.hint			= Utilities.Convert2StringOrDefault(reader["hint"], "");
                }
					
                reader.Close();

                // user_id is still -1 only when no row matched both the login and the hash.
                if (this.user_id == -1)
                    return false;

                LoadAllowedIpccCategories();
				
                // Raised only after the categories are loaded, so handlers can already call
                // CanEdit.
                if (UserLoggedIn != null)
                    UserLoggedIn(this, new UserEventArgs());

				return true;
            }
            catch(Exception e)
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }

                throw e;
            }
        }
       
        /// <summary>
        /// Does nothing when no user is loaded, lets BeforeUserLogout handlers veto, then clears
        /// the object and raises UserLoggedOut.
        /// </summary>
        public void DoLogout()
        {
            if (user_id == -1)
                return;
			
            if (BeforeUserLogout != null) 
            {
                UserEventArgs args = new UserEventArgs();
                BeforeUserLogout(this, args);
                // Every BeforeUserLogout handler receives this one args object, so the value left
                // by the last handler that sets CancelLogout decides.
                if (args.CancelLogout)
                    return;
            }

            Reset();

            if (UserLoggedOut != null)
                UserLoggedOut(this, new UserEventArgs());
        }

		public override string ToString ()
		{
			return this.login;
		}

		/// <summary>
		/// Stores the hash of newPassword and the new hint for the current user.
		/// </summary>
		public void SetPassword(string newPassword, string newHint)
		{
			if (user_id == -1)
				return;

			try 
			{
				string query;
				query =	"UPDATE [user] SET [password] = '" + Encrypt(newPassword) + "', ";
				query += "hint = " + Utilities.FormatStringToQueryValue(newHint, "''" ) + " ";
				query += "WHERE user_id = " + this.user_id;
				
				OleDbCommand cmd	= new OleDbCommand(query, DatabaseManager.Instance.Connection);
				cmd.ExecuteNonQuery();
				
				// Only the hint is copied into the object; the password field keeps its earlier
				// value until the row is read again.
				hint = newHint;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		public void SetInventory(int InventoryId)
		{
			if (user_id == -1)
				return;

			try 
			{
				string query;
				query =	"UPDATE [user] SET inventory_id = " + InventoryId + " ";
				query += "WHERE user_id = " + this.user_id;
				
				OleDbCommand cmd	= new OleDbCommand(query, DatabaseManager.Instance.Connection);
				cmd.ExecuteNonQuery();
				
				// The field changes only after the statement succeeds, so a failure leaves the
				// object as it was.
				inventory_id = InventoryId;
			}
			catch(Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Returns every field to the constructor defaults and empties the category list; user_id
		/// -1 then makes the methods that need an existing user return early.
		/// </summary>
		public void Reset()
		{
			user_id				= -1;
			login				= "";
			password			= "";
			superuser			= "N";
			set_passwd			= "N";
			inventory_id		= -1;
			hint				= "";

            AllowedIpccCategories.Clear();
		}

        /// <summary>
        /// Grants editing to a superuser, to a category whose exact code is in the list, or, above
        /// level 1, when the list holds the first two dot-separated parts of the code.
        /// </summary>
        public bool CanEdit(IpccCategory ipccCategory)
        {
            // Superuser can edit everything.
            if (Superuser)
                return true;

            if (AllowedIpccCategories.Contains(ipccCategory.IpccCode))
                return true;

            // AFOLU matrix has higher level IPCC categories higher than 3rd level, 
            // and we still allow them are editable if the user is allowed to edit 2nd level 
            if (ipccCategory.IpccLevel > 1)
            {
                // For example, a category coded "1.A.2" is editable when "1.A" is in the list.
                string[] ss = ipccCategory.IpccCode.Split('.');

                // A code with fewer than two parts falls through to false.
                if (ss.Length >= 2)
                    return (AllowedIpccCategories.Contains(
                        string.Format("{0}.{1}", ss[0], ss[1])
                    ));
            }

            return false;
        }

		/// <summary>
		/// Returns the hint for a login, or an empty string when the hint is NULL or no row
		/// matches, since ExecuteScalar then gives null.
		/// </summary>
		public static string GetPasswordHint(string loginName)
		{
			string queryStr;
			OleDbCommand cmd = new OleDbCommand("", DatabaseManager.Instance.Connection);
			try
			{
				queryStr = "SELECT hint FROM [user] WHERE login=?";
				cmd.CommandText = queryStr;
				cmd.Parameters.AddWithValue("@login", loginName);
				object obj = cmd.ExecuteScalar();
				return Utilities.Convert2StringOrDefault(obj, "");
			}
			catch(Exception e)
			{
                throw e;
			}
		}			
	}

	/// <summary>
	/// Carries the cancel flag that BeforeUserLogout handlers set; the other events pass it without
	/// reading the flag.
	/// </summary>
	internal class UserEventArgs:System.EventArgs 
	{
		protected bool cancel_logout;

		public UserEventArgs():base()
		{
			cancel_logout =	false;
		}

		public bool CancelLogout
		{
			set {cancel_logout = value;}
			get {return cancel_logout;}
		}
	}

}
