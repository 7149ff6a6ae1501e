/*
 * Holds the profile and permission flags of one user in static fields that every caller in the
 * process shares, so readers always see whichever user was loaded last. MakeUserSettings reads one
 * row from tbl_users by id, clears and refills the profile fields, then passes the row's
 * user_groups text to SetPermissionsForThisUser. That method clears every permission flag,
 * collects the numeric group ids from the comma-separated list, loads each matching group's
 * permission string from tbl_groups and turns on a flag for each position holding 1. The
 * properties read and write the same public fields, so a change made through either path shows up
 * in the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyrifen.DataLayer;
using System.Data.SqlClient;
using System.Data;
namespace BrivaLin.BusinessLogicLayer
{
     /// <summary>
     /// A static class has no instances, so loading a second user overwrites the first user's data
     /// in place, and the values live until the process ends.
     /// </summary>
     public static class Users
    {
        #region "Globals"          
        #region "User Data"
        /// <summary>
        /// Filled from the user_id column only when that value is non-zero; MakeUserSettings does
        /// not clear it beforehand.
        /// </summary>
        public static int userId;
        /// <summary>
        /// Filled from the username column only when that text is non-empty; like userId, it is not
        /// part of the reset in MakeUserSettings.
        /// </summary>
        public static string userName;
        /// <summary>
        /// Null after a load whenever user_firstname is NULL or empty, because the reset sets it to
        /// null and the copy is skipped.
        /// </summary>
        public static string firstName;
        public static string lastName;
        /// <summary>
        /// Read from its own user_fullname column rather than built from firstName and lastName, so
        /// the three can disagree.
        /// </summary>
        public static string fullName;
        public static string userPhone;
        public static string userFax;
        public static string userEmail;
        /// <summary>
        /// True only when user_status is exactly 1.
        /// </summary>
        public static bool accountDisable;
        /// <summary>
        /// Kept as text, not DateTime: it holds the string form of the query's dateToShow column,
        /// or null when that column is empty.
        /// </summary>
        public static String lastlogin;
        /// <summary>
        /// Left at the default DateTime (DateTime.MinValue) when user_disable_date is NULL or
        /// empty.
        /// </summary>
        public static DateTime accountDisableDate;
        #endregion

        #region "Permissions"
        /// <summary>
        /// Each flag starts false and, after a load, is true only if at least one of the user's
        /// groups has the character 1 at that flag's position in its permission string.
        /// </summary>
        public static bool canViewPOI=false;
        public static bool canAddPOI=false;
        public static bool canEditPOI=false;
        public static bool canBlockUnblockPOI=false;
        public static bool canDeletePOI=false;
        public static bool canViewCategories=false;
        public static bool canEditCategories=false;
        public static bool canBlockUnblockCategories=false;
        public static bool canDeleteCategories=false;
        public static bool canViewSelections=false;
        public static bool canAddSelections=false;
        public static bool canEditSelections=false;
        public static bool canBlockUnblockSelections=false;
        public static bool canDeleteSelections=false;
        public static bool canViewGroups=false;
        public static bool canAddGroups=false;
        public static bool canEditGroups=false;
        public static bool canBlockUnblockGroups=false;
        public static bool canDeleteGroups=false;
        public static bool canViewUsers=false;
        public static bool canAddUsers=false;
        public static bool canEditUsers=false;
        public static bool canBlockUnblockUsers=false;
        public static bool canDeleteUsers=false;
        public static bool canViewLanguages=false;
        public static bool canAddLanguages=false;
        public static bool canEditLanguages=false;
        public static bool canBlockUnblockLanguages=false;
        public static bool canDeleteLanguages=false;
        public static bool canViewPhotos=false;
        public static bool canAddPhotos=false;
        public static bool canEditPhotos=false;
        public static bool canBlockUnblockPhotos=false;
        public static bool canDeletePhotos=false;
        public static bool canViewExports=false;
        public static bool canAddExports=false;
        public static bool canEditExports=false;
        public static bool canBlockUnblockExports=false;
        public static bool canDeleteExports=false;
        public static bool canViewTemplates=false;
        public static bool canAddTemplates=false;
        public static bool canEditTemplates=false;
        public static bool canBlockUnblockTemplates=false;
        public static bool canDeleteTemplates=false;
        public static bool canSendEmails=false;
        public static bool canGeneratePDFs=false;
        public static bool canMakeGlobalSettings = false;
        /// <summary>
        /// Starts as an empty string; neither MakeUserSettings nor SetPermissionsForThisUser
        /// assigns it, so it keeps whatever value other code gives it.
        /// </summary>
        public static String mainGroupName = "";
        #endregion

        
        #endregion

         #region "Properites"
        //User properties
        public static int UserId
        {
            // Each profile property forwards straight to the public field of the same name, with
            // no checks, so assigning the field or the property stores into the same place.
            get { return userId; }
            set { userId = value; }
        }

        public static string Username
        {
            get { return userName; }
            set { userName = value; }
        }

        public static string Firstname
        {
            get { return firstName; }
            set { firstName = value; }
        }

        public static string Lastname
        {
            get { return lastName; }
            set { lastName = value; }
        }

        public static string Fullname
        {
            get { return fullName; }
            set { fullName = value; }
        }

        public static string UserPhone
        {
            get { return userPhone; }
            set { userPhone = value; }
        }
        public static string UserFax
        {
            get { return userFax; }
            set { userFax = value; }
        }

        public static string UserEmail
        {
            get { return userEmail; }
            set { userEmail = value; }
        }

        public static bool AccountDisable
        {
            get { return accountDisable; }
            set { accountDisable = value; }
        }


        public static DateTime AccountDisableDate
        {
            get { return accountDisableDate; }
            set { accountDisableDate = value; }
        }

        public static String LastLogin
        {
            get { return lastlogin; }
            set { lastlogin = value; }
        }

        //Permissions Properties

        public static bool CanViewPOI
        {
            // The permission properties work the same way; SetPermissionsForThisUser clears flags
            // through the fields and grants them through these setters, and both paths change the
            // same storage.
            get { return canViewPOI; }
            set { canViewPOI = value; }
        }

        public static bool CanAddPOI
        {
            get { return canAddPOI; }
            set { canAddPOI = value; }
        }

        public static bool CanEditPOI
        {
            get { return canEditPOI; }
            set { canEditPOI = value; }
        }

        public static bool CanBlockUnblockPOI
        {
            get { return canBlockUnblockPOI; }
            set { canBlockUnblockPOI = value; }
        }

        public static bool CanDeletePOI
        {
            get { return canDeletePOI; }
            set { canDeletePOI = value; }
        }

        public static bool CanViewUsers
        {
            get { return canViewUsers; }
            set { canViewUsers = value; }
        }

        public static bool CanAddUsers
        {
            get { return canAddUsers; }
            set { canAddUsers = value; }
        }

        public static bool CanEditUsers
        {
            get { return canEditUsers; }
            set { canEditUsers = value; }
        }

        public static bool CanBlockUnblockUsers
        {
            get { return canBlockUnblockUsers; }
            set { canBlockUnblockUsers = value; }
        }

        public static bool CanDeleteUsers
        {
            get { return canDeleteUsers; }
            set { canDeleteUsers = value; }
        }

        public static bool CanViewCategories
        {
            get { return canViewCategories; }
            set { canViewCategories = value; }
        }

        public static bool CanEditCategories
        {
            get { return canEditCategories; }
            set { canEditCategories = value; }
        }

        public static bool CanBlockUnblockCategories
        {
            get { return canBlockUnblockCategories; }
            set { canBlockUnblockCategories = value; }
        }

        public static bool CanDeleteCategories
        {
            get { return canDeleteCategories; }
            set { canDeleteCategories = value; }
        }

        public static bool CanViewSelections
        {
            get { return canViewSelections; }
            set { canViewSelections = value; }
        }

        public static bool CanAddSelections
        {
            get { return canAddSelections; }
            set { canAddSelections = value; }
        }

        public static bool CanEditSelections
        {
            get { return canEditSelections; }
            set { canEditSelections = value; }
        }

        public static bool CanBlockUnblockSelections
        {
            get { return canBlockUnblockSelections; }
            set { canBlockUnblockSelections = value; }
        }

        public static bool CanDeleteSelections
        {
            get { return canDeleteSelections; }
            set { canDeleteSelections = value; }
        }

        public static bool CanViewLanguages
        {
            get { return canViewLanguages; }
            set { canViewLanguages = value; }
        }

        public static bool CanAddLanguages
        {
            get { return canAddLanguages; }
            set { canAddLanguages = value; }
        }

        public static bool CanEditLanguages
        {
            get { return canEditLanguages; }
            set { canEditLanguages = value; }
        }

        public static bool CanBlockUnblockLanguages
        {
            get { return canBlockUnblockLanguages; }
            set { canBlockUnblockLanguages = value; }
        }

        public static bool CanDeleteLanguages
        {
            get { return canDeleteLanguages; }
            set { canDeleteLanguages = value; }
        }

        public static bool CanViewGroups
        {
            get { return canViewGroups; }
            set { canViewGroups = value; }
        }

        public static bool CanAddGroups
        {
            get { return canAddGroups; }
            set { canAddGroups = value; }
        }

        public static bool CanEditGroups
        {
            get { return canEditGroups; }
            set { canEditGroups = value; }
        }

        public static bool CanBlockUnblockGroups
        {
            get { return canBlockUnblockGroups; }
            set { canBlockUnblockGroups = value; }
        }

        public static bool CanDeleteGroups
        {
            get { return canDeleteGroups; }
            set { canDeleteGroups = value; }
        }

        public static bool CanViewPhotos
        {
            get { return canViewPhotos; }
            set { canViewPhotos = value; }
        }

        public static bool CanAddPhotos
        {
            get { return canAddPhotos; }
            set { canAddPhotos = value; }
        }

        public static bool CanEditPhotos
        {
            get { return canEditPhotos; }
            set { canEditPhotos = value; }
        }

        public static bool CanBlockUnblockPhotos
        {
            get { return canBlockUnblockPhotos; }
            set { canBlockUnblockPhotos = value; }
        }

        public static bool CanDeletePhotos
        {
            get { return canDeletePhotos; }
            set { canDeletePhotos = value; }
        }

        public static bool CanViewExports
        {
            get { return canViewExports; }
            set { canViewExports = value; }
        }

        public static bool CanAddExports
        {
            get { return canAddExports; }
            set { canAddExports = value; }
        }

        public static bool CanEditExports
        {
            get { return canEditExports; }
            set { canEditExports = value; }
        }

        public static bool CanBlockUnblockExports
        {
            get { return canBlockUnblockExports; }
            set { canBlockUnblockExports = value; }
        }

        public static bool CanDeleteExports
        {
            get { return canDeleteExports; }
            set { canDeleteExports = value; }
        }

        public static bool CanViewTemplates
        {
            get { return canViewTemplates; }
            set { canViewTemplates = value; }
        }

        public static bool CanAddTemplates
        {
            get { return canAddTemplates; }
            set { canAddTemplates = value; }
        }

        public static bool CanEditTemplates
        {
            get { return canEditTemplates; }
            set { canEditTemplates = value; }
        }

        public static bool CanBlockUnblockTemplates
        {
            get { return canBlockUnblockTemplates; }
            set { canBlockUnblockTemplates = value; }
        }

        public static bool CanDeleteTemplates
        {
            get { return canDeleteTemplates; }
            set { canDeleteTemplates = value; }
        }

        public static bool CanSendEmails
        {
            get { return canSendEmails; }
            set { canSendEmails = value; }
        }

        public static bool CanGeneratePDFs
        {
            get { return canGeneratePDFs; }
            set { canGeneratePDFs = value; }
        }

        public static bool CanMakeGlobalSettings
        {
            get { return canMakeGlobalSettings; }
            set { canMakeGlobalSettings = value; }
        }

        public static String MainGroupName
        {
            get { return mainGroupName; }
            set { mainGroupName = value; }
        }
        #endregion

         #region "Methods"
        /// <summary>
        /// A single handler, created when the class is first used, is shared by both loading
        /// methods.
        /// </summary>
        private static SqlHandler DatabaseHandler = new SqlHandler();
        /// <summary>
        /// Loads the user whose user_id equals id and reads only the first returned row. When no
        /// row matches, nothing changes: the profile fields and every permission flag keep the
        /// values from the previous load.
        /// </summary>
        public static void MakeUserSettings(int id)
        {
            // Adds dateToShow beside all table columns, the SQL Server convert of
            // account_last_login to datetime with style 109; the code reads Tables[0], so Fill
            // must return at least one table.
            DataSet ds = DatabaseHandler.Fill("select *,convert(datetime,account_last_login,109) as dateToShow from tbl_users where user_id="+id);
            if (ds.Tables[0].Rows.Count > 0)
            {
                // The fields are static, so what this user leaves empty must not show the last user's.
                Fullname = Firstname = Lastname = UserPhone = UserFax = UserEmail = LastLogin = null;
                // Reset together with the string fields so a user without a disable date does not
                // inherit the previous user's.
                AccountDisableDate = new DateTime();
                // Only a status of 1 disables the account; 0, 2 or any other number leaves it
                // enabled. A NULL status cannot be converted to Int16 and throws
                // InvalidCastException before any other field is set.
                if (Convert.ToInt16(ds.Tables[0].Rows[0]["user_status"]) == 1)
                    AccountDisable = true;
                else 
                    AccountDisable = false;
                // UserId and Username are not in the reset above, so a zero id or an empty
                // username leaves the values of the previously loaded user.
                if (Convert.ToInt32(ds.Tables[0].Rows[0]["user_id"]) != 0)
                    UserId = Convert.ToInt32(ds.Tables[0].Rows[0]["user_id"]);
                // Convert.ToString turns a NULL column (DBNull) into an empty string, so each of
                // these checks skips both NULL and empty values, and the field then stays null
                // from the reset.
                if (Convert.ToString(ds.Tables[0].Rows[0]["username"]) != "")
                    Username = Convert.ToString(ds.Tables[0].Rows[0]["username"]);
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_fullname"]) != "")
                    Fullname = Convert.ToString(ds.Tables[0].Rows[0]["user_fullname"]);
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_firstname"]) != "")
                    Firstname = Convert.ToString(ds.Tables[0].Rows[0]["user_firstname"]);
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_lastname"]) != "")
                    Lastname = Convert.ToString(ds.Tables[0].Rows[0]["user_lastname"]);
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_phone"]) != "")
                    UserPhone = Convert.ToString(ds.Tables[0].Rows[0]["user_phone"]);
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_fax"]) != "")
                    UserFax = Convert.ToString(ds.Tables[0].Rows[0]["user_fax"]);
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_email"]) != "")
                    UserEmail = Convert.ToString(ds.Tables[0].Rows[0]["user_email"]);
                // The column is converted straight to DateTime, so a non-empty value that is not a
                // date throws here after the earlier fields were already updated.
                if (Convert.ToString(ds.Tables[0].Rows[0]["user_disable_date"]) != "")
                    AccountDisableDate = Convert.ToDateTime(ds.Tables[0].Rows[0]["user_disable_date"]);
                // The datetime value is turned into text with the current culture, so the format
                // stored in LastLogin follows the culture settings of the running thread.
                if (Convert.ToString(ds.Tables[0].Rows[0]["dateToShow"]) != "")
                    LastLogin = Convert.ToString(ds.Tables[0].Rows[0]["dateToShow"]);

                // The group list is copied out before the DataSet is disposed, and permissions are
                // recomputed only on this path, after a row was found.
                string UserGroups = Convert.ToString(ds.Tables[0].Rows[0]["user_groups"]);
                ds.Dispose();
                SetPermissionsForThisUser(UserGroups);
            }
        }

        /// <summary>
        /// Recomputes every permission flag from a comma-separated list of group ids. Flags combine
        /// by OR across groups: a flag ends true if any group grants it, and no group can take back
        /// what another granted.
        /// </summary>
        public static void SetPermissionsForThisUser(string UserGroups)
        {
            // The flags are static, so the last user's grants are cleared before this user's are set.
            canViewPOI = canAddPOI = canEditPOI = canBlockUnblockPOI = canDeletePOI = canViewCategories =
                canEditCategories = canBlockUnblockCategories = canDeleteCategories = canViewSelections =
                canAddSelections = canEditSelections = canBlockUnblockSelections = canDeleteSelections =
                canViewGroups = canAddGroups = canEditGroups = canBlockUnblockGroups = canDeleteGroups =
                canViewUsers = canAddUsers = canEditUsers = canBlockUnblockUsers = canDeleteUsers =
                canViewLanguages = canAddLanguages = canEditLanguages = canBlockUnblockLanguages =
                canDeleteLanguages = canViewPhotos = canAddPhotos = canEditPhotos = canBlockUnblockPhotos =
                canDeletePhotos = canViewExports = canAddExports = canEditExports = canBlockUnblockExports =
                canDeleteExports = canViewTemplates = canAddTemplates = canEditTemplates =
                canBlockUnblockTemplates = canDeleteTemplates = canSendEmails = canGeneratePDFs =
                canMakeGlobalSettings = false;
            // Holds the ids re-formatted by int.ToString, so only digits and an optional minus
            // sign can reach the IN list below.
            List<string> groupIds = new List<string>();
            // A null list becomes empty; splitting an empty string yields one empty entry, which
            // fails to parse and adds no id.
            foreach (string group in (UserGroups ?? "").Split(','))
            {
                int groupId;
                // Each entry is trimmed of spaces, then of single quotes. For example " '3', 7 ,x"
                // gives 3 and 7 while x is dropped; a repeated id is kept, and IN still matches
                // that group once.
                if (int.TryParse(group.Trim().Trim('\''), out groupId))
                    groupIds.Add(groupId.ToString());
            }
            // With no usable ids every flag stays false from the reset and no query runs.
            if (groupIds.Count == 0)
                return;
            // The ids are joined with commas, so ids 3 and 7 produce IN (3,7); one row comes back
            // per matching group.
            DataSet ds = DatabaseHandler.Fill("select group_permissions from tbl_groups where group_id IN (" + string.Join(",", groupIds) + ")");
            if (ds.Tables[0].Rows.Count > 0)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    // Rows with a NULL or empty permission string grant nothing. A non-empty
                    // string is read one character per flag up to index 47, so it needs at least
                    // 48 characters: a shorter one makes Substring throw
                    // ArgumentOutOfRangeException, and a non-digit at a read position makes
                    // Convert.ToInt16 throw FormatException, leaving the flags granted so far in
                    // place.
                    if (Convert.ToString(ds.Tables[0].Rows[i]["group_permissions"]) != "")
                    {
                        string Perm = Convert.ToString(ds.Tables[0].Rows[i]["group_permissions"]);
                        // y is the index of the character being read and advances by one after
                        // each flag. A character of 1 turns the flag on; 0 or any other digit
                        // leaves it unchanged, so a later row can never turn off a flag an earlier
                        // row set.
                        int y=0;
                        // Index 0 to 4 hold the POI view, add, edit, block/unblock and delete
                        // flags, in that order. With two groups where one has 1 at index 0 and the
                        // other has 1 at index 1, the user gets both CanViewPOI and CanAddPOI.
                        String value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewPOI = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddPOI = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditPOI = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockPOI = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeletePOI = true;
                        y++;
                        // Index 5 is the Categories view flag.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewCategories = true;
                        y++;
                        // The second increment passes over index 6, so the Categories edit,
                        // block/unblock and delete flags come from index 7, 8 and 9, and the
                        // character at index 6 is never read.
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditCategories = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockCategories = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteCategories = true;
                        y++;
                        // Index 10 to 14 hold the Selections view, add, edit, block/unblock and
                        // delete flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewSelections = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddSelections = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditSelections = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockSelections = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteSelections = true;
                        y++;
                        // Index 15 to 19 hold the Groups view, add, edit, block/unblock and delete
                        // flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewGroups = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddGroups = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditGroups = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockGroups = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteGroups = true;
                        y++;
                        // Index 20 to 24 hold the Users view, add, edit, block/unblock and delete
                        // flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewUsers = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddUsers = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditUsers = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockUsers = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteUsers = true;
                        y++;
                        // Index 25 to 29 hold the Languages view, add, edit, block/unblock and
                        // delete flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewLanguages = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddLanguages = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditLanguages = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockLanguages = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteLanguages = true;
                        y++;
                        // Index 30 to 34 hold the Photos view, add, edit, block/unblock and delete
                        // flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewPhotos = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddPhotos = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditPhotos = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockPhotos = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeletePhotos = true;
                        y++;
                        // Index 35 to 39 hold the Exports view, add, edit, block/unblock and
                        // delete flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewExports = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddExports = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditExports = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockExports = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteExports = true;
                        y++;
                        // Index 40 to 44 hold the Templates view, add, edit, block/unblock and
                        // delete flags.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanViewTemplates = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanAddTemplates = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanEditTemplates = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanBlockUnblockTemplates = true;
                        y++;
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanDeleteTemplates = true;
                        y++;
                        // Index 45 is the send-emails flag.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanSendEmails = true;
                        y++;
                        // Index 46 is the PDF generation flag.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanGeneratePDFs = true;
                        y++;
                        // Index 47 is the last position read, so any characters after it have no
                        // effect.
                        value = Perm.Substring(y, 1);
                        if (Convert.ToInt16(value) == 1)
                            CanMakeGlobalSettings = true;
                    }
                }
            }
            // Reached only after the query ran; the early return for an empty id list never
            // creates a DataSet.
            ds.Dispose();

        }
        #endregion
    }
}
