/*
 * Keeps an in-memory store of users, user groups and rights. It answers visibility, usability,
 * modifiability and page-access questions for the currently logged-in user, and it reads and
 * writes the store as XML. Membership is stored by ID: each group lists the IDs of its users and
 * the IDs of its rights, and a right may point at a page through its PageID. Every authorization
 * check returns true at once while full access is on, either on the manager or in the passed
 * RightsConfiguration. Otherwise the check collects the logged-in user's group and right IDs and
 * looks for them in the configuration. The login variants ask the attached login reply object for
 * credentials, then swap the logged-in user. Import and the built-in defaults depend on Initialize
 * having created the administrator, controller and guest users and their three groups first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Interfaces;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.Serialization;
using Sydefen.Utils.General;
using Sydefen.Resources;
using Sydefen.Definitions.Info;
using Sydefen.Utils.Settings;

namespace Sydefen.Utils.UserManagement
{
    /// <summary>
    /// The XML shape is written by hand: a FullAccess attribute followed by the user list, the
    /// right list and the group list, always in that order on both read and write. Dispose only
    /// drops the login reply reference.
    /// </summary>
    [Serializable]
    public class EiSUserManager : IXmlSerializable, IPersistenceEquality<EiSUserManager>, IDisposable
    {
        /// <summary>
        /// Null means nobody is logged in. With null, every rights check returns false unless full
        /// access applies.
        /// </summary>
        private EiSUser _LoggedInUser = null;
        /// <summary>
        /// The three lists start empty, so Uninitialize and GetUserManagerInfo work even before
        /// Initialize. ReadXml replaces them with new instances.
        /// </summary>
        private EiSUserList _Users = new EiSUserList();
        private EiSUserRightList _UserRights = new EiSUserRightList();
        private EiSUserGroupList _UserGroups = new EiSUserGroupList();
        /// <summary>
        /// Starts as true, so a fresh manager grants every authorization check. While it is true,
        /// FindUserByNameAndPWD also matches users by name without checking the password, unless it
        /// is told to ignore full trust.
        /// </summary>
        private bool _FullAccess = true;
        /// <summary>
        /// Source of interactive credentials. While null, AskForUser returns null without
        /// prompting, so login attempts leave the current user in place.
        /// </summary>
        private ILoadSolutionUserReply _Login = null;

        public EiSUserManager()
        {
        }

        /// <summary>
        /// Write-only property. It accepts null, which logs the current user out. SetLoggedInUser
        /// sets it with whatever FindUserByNameAndPWD returns.
        /// </summary>
        public EiSUser LoggedInUser
        {
            set { _LoggedInUser = value; }
        }

        /// <summary>
        /// Private, yet Import and AreSerializedFieldsEqual read it on another instance, which C#
        /// allows inside the same class.
        /// </summary>
        private EiSUserList Users
        {
            get { return _Users; }
            set { _Users = value; }
        }

        /// <summary>
        /// Throws ArgumentException when the list's Contains already reports the user; the
        /// exception text is only the parameter name.
        /// </summary>
        private void AddUser(EiSUser eu)
        {
            if (_Users.Contains(eu))
            {
                throw new ArgumentException("eu");
            }
            _Users.Add(eu);
        }

        /// <summary>
        /// Removing a user that is not in the list does nothing. The user's ID is not removed from
        /// any group's member list.
        /// </summary>
        private void RemoveUser(EiSUser eu)
        {
            if (_Users.Contains(eu))
            {
                _Users.Remove(eu);
            }
        }

        /// <summary>
        /// Looks the user up by GuidID equality, not by name.
        /// </summary>
        private EiSUser GetUser(GuidID userid)
        {
            EiSUser euret = _Users.Find(delegate(EiSUser eisu) { return eisu.ID == userid; });
            return euret;
        }

        private void AddUserGroup(EiSUserGroup eu)
        {
            if (_UserGroups.Contains(eu))
            {
                throw new ArgumentException("eu");
            }
            _UserGroups.Add(eu);
        }

        /// <summary>
        /// An unknown group ID only writes a trace warning. The right ID is not checked against the
        /// right list, so a group can hold an ID with no matching right.
        /// </summary>
        private void AddRightToGroup(GuidID UserGroupID, GuidID RightID)
        {
            // Search the correct group
            EiSUserGroup eug = _UserGroups.Find(delegate(EiSUserGroup eugTmp) { return eugTmp.ID == UserGroupID; });
            if (eug != null)
            {
                eug.AddRight(RightID);
            }
            else
            {
                SimpleTrace.Warning("User group not found: " + UserGroupID.ToString());
            }
        }

        private void RemoveUserGroup(EiSUserGroup eu)
        {
            if (_UserGroups.Contains(eu))
            {
                _UserGroups.Remove(eu);
            }
        }

        /// <summary>
        /// Lookup by group ID, matched the same way as in GetUser.
        /// </summary>
        private EiSUserGroup GetUserGroup(GuidID usergroupid)
        {
            EiSUserGroup eug = _UserGroups.Find(delegate(EiSUserGroup eisu) { return eisu.ID == usergroupid; });
            return eug;
        }

        /// <summary>
        /// Public entry for adding a right; a right the list already contains causes an
        /// ArgumentException.
        /// </summary>
        public void AddRight(EiSUserRight eu)
        {
            if (_UserRights.Contains(eu))
            {
                throw new ArgumentException("eu");
            }
            _UserRights.Add(eu);
        }
        /// <summary>
        /// Removes the right from the list and then strips its ID from every group that holds it,
        /// so no group keeps pointing at it. If the right is not in the list, the groups are left
        /// untouched.
        /// </summary>
        private void RemoveRight(EiSUserRight eur)
        {
            if (_UserRights.Contains(eur))
            {
                _UserRights.Remove(eur);
                //remove from all userrights
                foreach(EiSUserGroup eug in _UserGroups)
                {
                    if (eug.ContainsRight(eur.ID) == true)
                    {
                        eug.RemoveRight(eur.ID);
                    }
                }
            }
        }
        /// <summary>
        /// Only the first right whose PageID matches is removed, even if several rights point at
        /// the same page. Finding none writes a warning. Because indexToRight stays -1 in that
        /// case, the last element left in golbalRightToRemove is not removed.
        /// </summary>
        public void RemoveRightByPageID(PPCID PageID)
        {
            int indexToRight = -1;
            EiSUserRight golbalRightToRemove = null;
            for(int index = 0; index < _UserRights.Count; index++)
            {
                golbalRightToRemove = _UserRights[index];
                if(golbalRightToRemove.PageID == PageID)
                {
                    indexToRight = index;
                    break;
                }
            }
            if (indexToRight != -1)
            {
                RemoveRight(golbalRightToRemove);
            }
            else
            {
                SimpleTrace.Warning("User right with page id not found: " + PageID.ToString());
            }
        }
        /// <summary>
        /// Renames only the first right bound to the page. It does nothing, and writes no warning,
        /// when no right matches.
        /// </summary>
        public void ChangePageRightName(PPCID PageID, string sName)
        {
            foreach (EiSUserRight eur in _UserRights)
            {
                if (eur.PageID == PageID)
                {
                    eur.Name = sName;
                    break;
                }
            }
        }

        private EiSUserRight GetRight(GuidID userrightid)
        {
            EiSUserRight eug = _UserRights.Find(delegate(EiSUserRight eisu) { return eisu.ID == userrightid; });
            return eug;
        }

        private EiSUserRightList UserRights
        {
            get { return _UserRights; }
            set { _UserRights = value; }
        }
        private EiSUserGroupList UserGroups
        {
            get { return _UserGroups; }
            set { _UserGroups = value; }
        }

        /// <summary>
        /// Seeds the fixed defaults from UserManagerDef: one user-management right, three groups
        /// (administrators, users, guests) and three users, each placed in one group by ID. The
        /// items go straight into the lists, bypassing the duplicate checks of AddUser and
        /// AddUserGroup. The user-management right is not assigned to any group here.
        /// </summary>
        public void Initialize()
        {
            // rights
            //ok, user management rights
            EiSUserRight eur = new EiSUserRight();
            eur.Name = UserManagerDef.UM_USER_RIGHT_USER_MANAGEMENT;
            eur.ID = new GuidID(UserManagerDef.UserManagementRightID);
            UserRights.Add(eur);

            // groups
            //ok, group
            EiSUserGroup eug = new EiSUserGroup();
            eug.Name = UserManagerDef.UM_USER_GROUP_ADMIN;
            eug.ID = new GuidID(UserManagerDef.AdministratorsGroupID);
            UserGroups.Add(eug);
            //ok, group
            EiSUserGroup eug2 = new EiSUserGroup();
            eug2.Name = UserManagerDef.UM_USER_GROUP_USERS;
            eug2.ID = new GuidID(UserManagerDef.UsersGroupID);
            UserGroups.Add(eug2);
            //ok, group
            EiSUserGroup eug3 = new EiSUserGroup();
            eug3.Name = UserManagerDef.UM_USER_GROUP_GUEST;
            eug3.ID = new GuidID(UserManagerDef.GuestsGroupID);
            UserGroups.Add(eug3);

            //ok, user manager
            EiSUser eu = new EiSUser();
            eu.Name = UserManagerDef.UM_USER_ADMIN;
            eu.ID = new GuidID(UserManagerDef.AdministratorID);
            // Membership is recorded on the group, as the user's ID, not on the user object. This
            // is why the rights lookups scan the groups.
            eug.AddUser(eu.ID);
            Users.Add(eu);

            //ok, controller
            EiSUser eu2 = new EiSUser();
            eu2.Name = UserManagerDef.UM_USER_CONTROLLER;
            eu2.ID = new GuidID(UserManagerDef.UserID);
            eug2.AddUser(eu2.ID);
            Users.Add(eu2);

            //ok, guest        
            EiSUser eu3 = new EiSUser();
            eu3.Name = UserManagerDef.UM_USER_GUEST;
            eu3.ID = new GuidID(UserManagerDef.GuestID);
            eug3.AddUser(eu3.ID);
            Users.Add(eu3);

        }

        /// <summary>
        /// Empties the three lists. _FullAccess and _LoggedInUser keep their values, so a user that
        /// is still logged in is no longer found in any group and fails every non-full-access check
        /// unless it is the special user.
        /// </summary>
        public void Uninitialize()
        {
            if (_Users != null)
            {
                _Users.Clear();
            }
            if (_UserRights != null)
            {
                _UserRights.Clear();
            }
            if (_UserGroups != null)
            {
                _UserGroups.Clear();
            }
        }

        /// <summary>
        /// The order of tests matters: manager full access, then configuration full access, then
        /// the special user, then any group or right ID of the logged-in user found in
        /// RightsVisible. For example, a user in the Users group whose ID appears in RightsVisible
        /// passes even if none of its rights are listed. The loop does not stop at the first match,
        /// but the result is the same.
        /// </summary>
        public bool VisibleAuthorization(RightsConfiguration rc)
        {
            bool bRet = false;

            if (_FullAccess)
            {
                bRet = true;
            }
            else if (rc.FullAccess)
            {
                bRet = true;
            }
            else
            {
                if (_LoggedInUser != null)
                {
                    bRet = IsSUser(_LoggedInUser);
                    if (bRet == false)
                    {
                        GuidIDList groupandrights = GetUserGroupAndRightsIDs(_LoggedInUser);
                        foreach (GuidID gid in groupandrights)
                        {
                            if (rc.RightsVisible.Contains(gid))
                            {
                                bRet = true;
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Calls to this method are removed from builds without the DEBUG symbol. Every bit of Flag
        /// must be set: with ActivationFlags 0x05, Flag 0x04 passes because 0x05 &amp; 0x04 is
        /// 0x04, while Flag 0x02 throws because 0x05 &amp; 0x02 is 0.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void CheckActivationFlags(byte ActivationFlags, byte Flag)
        {
            if ((ActivationFlags & Flag) != Flag)
            {
                throw new ArgumentException(string.Format("The rights are not configured for {0} authorization check.", Flag));
            }
        }

        /// <summary>
        /// Same as VisibleAuthorization, but matched against RightsUsable, and it never prompts for
        /// a login.
        /// </summary>
        public bool UsableAuthorization(RightsConfiguration rc)
        {
            bool bRet = false;

            if (_FullAccess)
            {
                bRet = true;
            }
            else if (rc.FullAccess)
            {
                bRet = true;
            }
            else
            {
                bRet = CheckUsableRights(_LoggedInUser, rc);
            }
            return bRet;
        }

        /// <summary>
        /// PageID is both in and out. On entry it names the current page; it is then reset to
        /// default, and it only carries a different page when a login happens and UserLogin returns
        /// one. If the first check fails, the user is prompted and the rights are checked again for
        /// whoever is logged in afterwards. Even a failed or cancelled prompt leads to that second
        /// check.
        /// </summary>
        public bool UsableAuthorizationWithLogin(RightsConfiguration rc, ref PPCID PageID, ref bool UserChanged)
        {
            bool bRet = false;

            UserChanged = false;
            PPCID startpage = PageID;
            PageID = default(PPCID);
            if (_FullAccess)
            {
                bRet = true;
            }
            else if (rc.FullAccess)
            {
                bRet = true;
            }
            else
            {
                bRet = CheckUsableRights(_LoggedInUser, rc);
                if (bRet == false)
                {
                    PageID = UserLogin(startpage, ref UserChanged);
                    bRet = CheckUsableRights(_LoggedInUser, rc);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Returns false for a null user and true at once for the special user. Otherwise it needs
        /// one group or right ID of the user in RightsUsable.
        /// </summary>
        private bool CheckUsableRights(EiSUser euLoggedIn, RightsConfiguration rc)
        {
            bool bRet = false;

            if (euLoggedIn != null)
            {
                bRet = IsSUser(euLoggedIn);
                if (bRet == false)
                {
                    GuidIDList groupandrights = GetUserGroupAndRightsIDs(euLoggedIn);
                    foreach (GuidID gid in groupandrights)
                    {
                        if (rc.RightsUsable.Contains(gid))
                        {
                            bRet = true;
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Adds the ID of each group that lists the user, followed by that group's right IDs.
        /// Duplicates are kept: for a user in Admins {R1} and Users {R1, R2}, the result is Admins,
        /// R1, Users, R1, R2. An entry is added again if the user's ID appears twice in one group.
        /// </summary>
        private GuidIDList GetUserGroupAndRightsIDs(EiSUser user)
        {
            GuidIDList rights = new GuidIDList();

            foreach (EiSUserGroup eug in _UserGroups)
            {
                foreach (GuidID gid in eug.Users)
                {
                    if (user.ID == gid)
                    {
                        rights.Add(eug.ID);
                        foreach (GuidID gidright in eug.UserRights)
                        {
                            rights.Add(gidright);
                        }
                    }
                }
            }

            return rights;
        }

        /// <summary>
        /// Same walk as GetUserGroupAndRightsIDs, but leaves out the group IDs. The page lookups
        /// use it, since only rights carry a PageID.
        /// </summary>
        private GuidIDList GetUserRightsIDs(EiSUser user)
        {
            GuidIDList rights = new GuidIDList();

            foreach (EiSUserGroup eug in _UserGroups)
            {
                foreach (GuidID gid in eug.Users)
                {
                    if (user.ID == gid)
                    {
                        foreach (GuidID gidright in eug.UserRights)
                        {
                            rights.Add(gidright);
                        }
                    }
                }
            }

            return rights;
        }

        /// <summary>
        /// Modifiable counterpart of UsableAuthorization, checked against RightsModifiable, with no
        /// prompt.
        /// </summary>
        public bool ModifiableAuthorization(RightsConfiguration rc)
        {
            bool bRet = false;

            if (_FullAccess)
            {
                bRet = true;
            }
            else if (rc.FullAccess)
            {
                bRet = true;
            }
            else
            {
                bRet = CheckModifiableRights(_LoggedInUser, rc);
            }
            return bRet;
        }

        /// <summary>
        /// Works like UsableAuthorizationWithLogin, including the reset of PageID to default before
        /// any test, but checks RightsModifiable.
        /// </summary>
        public bool ModifiableAuthorizationWithLogin(RightsConfiguration rc, ref PPCID PageID, ref bool UserChanged)
        {
            bool bRet = false;

            UserChanged = false;
            PPCID startpage = PageID;
            PageID = default(PPCID);
            if (_FullAccess)
            {
                bRet = true;
            }
            else if (rc.FullAccess)
            {
                bRet = true;
            }
            else
            {
                bRet = CheckModifiableRights(_LoggedInUser, rc);
                if (bRet == false)
                {
                    PageID = UserLogin(startpage, ref UserChanged);
                    bRet = CheckModifiableRights(_LoggedInUser, rc);
                }
            }
            return bRet;
        }

        /// <summary>
        /// A null user fails; the special user passes. Otherwise one group or right ID of the user
        /// must appear in RightsModifiable.
        /// </summary>
        private bool CheckModifiableRights(EiSUser euLoggedIn, RightsConfiguration rc)
        {
            bool bRet = false;

            if (euLoggedIn != null)
            {
                bRet = IsSUser(euLoggedIn);
                if (bRet == false)
                {
                    GuidIDList groupandrights = GetUserGroupAndRightsIDs(euLoggedIn);
                    foreach (GuidID gid in groupandrights)
                    {
                        if (rc.RightsModifiable.Contains(gid))
                        {
                            bRet = true;
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Allows up to three attempts. Any answer other than Ok, such as a cancel, ends the loop
        /// and returns the last result, which is null. The same sUser and sPwd variables are passed
        /// by ref on every try, so the login reply sees what was entered before. For example, two
        /// wrong entries followed by a correct one return that user, while three wrong entries
        /// return null.
        /// </summary>
        private EiSUser AskForUser()
        {
            EiSUser euRet = null;

            if (_Login != null)
            {
                int tries = 3;
                string sUser = string.Empty;
                string sPwd = string.Empty;
                UserAnswer result;
                for (; tries > 0; tries--)
                {
                    result = _Login.Login(ref sUser, ref sPwd);
                    if (result != UserAnswer.Ok)
                    {
                        break;
                    }
                    else
                    {
                        byte[] byPwd = null;
                        if (string.IsNullOrEmpty(sPwd) == false)
                        {
                            // The reply delivers the password as Base64 text. An empty password
                            // becomes a null byte array, which ComparePasswords treats specially.
                            // Text that is not Base64 makes FromBase64String throw a
                            // FormatException.
                            byPwd = Convert.FromBase64String(sPwd);
                        }
                        euRet = FindUserByNameAndPWD(sUser, byPwd);
                        if (euRet != null)
                        {
                            break;
                        }
                    }
                }
            }

            return euRet;
        }

        /// <summary>
        /// Switches to the named user, using the password stored under "Startup/DATA2" in the
        /// client configuration after Base64 decoding. UserChanged is set only when the found
        /// object differs from the current one. The found user's StartPage is returned even if it
        /// is empty or the user is unchanged. If no user matches, default is returned and the
        /// logged-in user stays the same.
        /// </summary>
        public PPCID Logoff(PPCID ActualPageID, string User, ref bool UserChanged)
        {
            EiSUser euuntilnow;
            EiSUser eu;
            string sPwd;
            PPCID NextPageID;

            UserChanged = false;
            NextPageID = default(PPCID);

            euuntilnow = _LoggedInUser;

            sPwd = ClientConfigSettingsManager.Singleton.GetConfigValue("Startup/DATA2") as string;
            byte[] byCheck = null;
            if (string.IsNullOrEmpty(sPwd) == false)
            {
                byCheck = Convert.FromBase64String(sPwd);
            }

            eu = FindUserByNameAndPWD(User, byCheck);
            if (eu != null)
            {
                if (euuntilnow != eu)
                {
                    UserChanged = true;
                    _LoggedInUser = eu;
                }
                NextPageID = eu.StartPage;
            }

            return NextPageID;
        }

        /// <summary>
        /// The plain password is turned into Base64 text by UMUtils.ToDataExPackage, then decoded
        /// to bytes for the comparison. On a match, UserChanged is always true, even when the same
        /// user logs in again. The result stays default when the user may stay on ActualPageID;
        /// otherwise it is the first page the user has rights on.
        /// </summary>
        public PPCID ChangeUser(PPCID ActualPageID, string User, string Password, ref bool UserChanged)
        {
            EiSUser eu;
            string sPwd;
            PPCID NextPageID;

            UserChanged = false;
            NextPageID = default(PPCID);

            sPwd = UMUtils.ToDataExPackage(Password);
            byte[] byCheck = null;
            if (string.IsNullOrEmpty(sPwd) == false)
            {
                byCheck = Convert.FromBase64String(sPwd);
            }
            
            eu = FindUserByNameAndPWD(User, byCheck);
            if (eu != null)
            {
                UserChanged = true;
                _LoggedInUser = eu;
                if (HasPageRights(eu, ActualPageID) == false)
                {
                    NextPageID = GetFirstPageOnWhichTheUserHasRights(eu);
                }
            }

            return NextPageID;
        }

        /// <summary>
        /// Interactive version of ChangeUser: credentials come from AskForUser. If the prompt
        /// yields nobody, the logged-in user and the default result stay unchanged.
        /// </summary>
        public PPCID UserLogin(PPCID ActualPageID, ref bool UserChanged)
        {
            PPCID NextPageID;

            UserChanged = false;
            NextPageID = default(PPCID);
            
            EiSUser eu = AskForUser();
            if (eu != null)
            {
                UserChanged = true;
                _LoggedInUser = eu;
                if (HasPageRights(eu, ActualPageID) == false)
                {
                    NextPageID = GetFirstPageOnWhichTheUserHasRights(eu);
                }
            }

            return NextPageID;
        }

        /// <summary>
        /// Compares names without regard to case. "guest" and "gast" are treated as the same name:
        /// asking for either returns the last user named either way, because that branch does not
        /// break. For example, "Gast" finds a user named "Guest". Any other name returns the first
        /// case-insensitive match.
        /// </summary>
        private EiSUser FindUserByName(string UserName)
        {
            EiSUser euret = null;

            foreach (EiSUser eu in _Users)
            {
                if ((UserName.ToLower().Equals("guest")) ||
                    (UserName.ToLower().Equals("gast")))
                {
                    if ((eu.Name.ToLower().Equals("guest")) ||
                        (eu.Name.ToLower().Equals("gast")))
                    {
                        euret = eu;
                    }
                }
                else
                {
                    if (eu.Name.ToLower().Equals(UserName.ToLower()))
                    {
                        euret = eu;
                        break;
                    }
                }
            }
            return euret;
        }

        /// <summary>
        /// Tests for the special user first; that user is built fresh from the given name and bytes
        /// and is never taken from _Users. Otherwise names must match exactly, including case.
        /// While full access is on and IgnoreFullTrust is false, the password is skipped and the
        /// last user with that name wins. In every other case, the first user with that name and
        /// matching password bytes is returned.
        /// </summary>
        private EiSUser FindUserByNameAndPWD(string sName, byte[] byCheck, bool IgnoreFullTrust = false)
        {
            EiSUser euRet = null;

            if (IsSUser(sName, byCheck))
            {
                euRet = new EiSUser();
                euRet.Name = sName;
                euRet.SetUserHash(byCheck);
            }
            else
            {
                foreach (EiSUser eu in _Users)
                {
                    if (eu.Name == sName)
                    {
                        if (_FullAccess && !IgnoreFullTrust)
                        {
                            euRet = eu;
                        }
                        else
                        {
                            if (ComparePasswords(eu.GetUserHash(), byCheck) == true)
                            {
                                euRet = eu;
                                break;
                            }
                        }
                    }
                }
            }
            return euRet;
        }
        /// <summary>
        /// Two null arrays match, and a stored value compared with a null input fails. When no hash
        /// is stored, the input is compared with UMUtils.ComputeHash of the empty string, so such
        /// an account accepts the hash of an empty password. Non-null arrays must be equal byte for
        /// byte and of the same length.
        /// </summary>
        private bool ComparePasswords(byte[] byPwd1, byte[] byPwd2)
        {
            bool bRet = false;

            if (byPwd1 != null)
            {
                if (byPwd2 != null)
                {
                    bRet = Enumerable.SequenceEqual<byte>(byPwd1, byPwd2);
                }
            }
            else
            {
                if (byPwd2 == null)
                {
                    bRet = true;
                }
                else
                {
                    byte[] byHashedPwd = UMUtils.ComputeHash(string.Empty);
                    bRet = Enumerable.SequenceEqual<byte>(byHashedPwd, byPwd2);
                }
            }
            return bRet;
        }

        /// <summary>
        /// Fills the caller's object with clones, so edits made on umi never reach the manager's
        /// lists. Existing contents of umi are cleared first.
        /// </summary>
        public void GetUserManagerInfo(UserManagerInfo umi)
        {
            umi.Groups.Clear();
            umi.Rights.Clear();
            umi.Users.Clear();
            foreach (EiSUser eu in Users)
            {
                umi.Users.Add((EiSUser)eu.Clone());
            }
            foreach (EiSUserRight eur in UserRights)
            {
                umi.Rights.Add((EiSUserRight)eur.Clone());
            }
            foreach (EiSUserGroup eug in UserGroups)
            {
                umi.Groups.Add((EiSUserGroup)eug.Clone());
            }
            umi.FullAccess = FullAccess;
        }

        /// <summary>
        /// Returns default(UserInfo) when nobody is logged in. The group name is that of the first
        /// group listing the user.
        /// </summary>
        public UserInfo GetLoggedInUserInfo()
        {
            if (_LoggedInUser != null)
            {
                return new UserInfo()
                {
                    Name = _LoggedInUser.Name,
                    GroupName = GetGroupName(_LoggedInUser.ID)
                };
            }
            return default(UserInfo);
        }

        /// <summary>
        /// Returns an empty string when no group contains the user ID. For a user listed in several
        /// groups, the group order decides the name.
        /// </summary>
        private string GetGroupName(GuidID idUser)
        {
            string sRet = string.Empty;

            foreach (EiSUserGroup eug in _UserGroups)
            {
                if (eug.Users.Contains(idUser))
                {
                    sRet = eug.Name;
                    break;
                }
            }

            return sRet;
        }

        /// <summary>
        /// Replaces all three lists with clones and takes over umi.FullAccess. _LoggedInUser is not
        /// looked up again, so it still refers to the earlier user object.
        /// </summary>
        public void SetUserManagerInfo(UserManagerInfo umi)
        {
            _Users.Clear();
            foreach (EiSUser eu in umi.Users)
            {
                _Users.Add((EiSUser)eu.Clone());
            }
            _UserRights.Clear();
            foreach (EiSUserRight eur in umi.Rights)
            {
                _UserRights.Add((EiSUserRight)eur.Clone());
            }
            _UserGroups.Clear();
            foreach (EiSUserGroup eug in umi.Groups)
            {
                _UserGroups.Add((EiSUserGroup)eug.Clone());
            }
            _FullAccess = umi.FullAccess;
        }

        /// <summary>
        /// Setting this to true makes every authorization check pass and turns off password
        /// checking in FindUserByNameAndPWD for callers that do not ignore full trust.
        /// </summary>
        public bool FullAccess
        {
            get { return _FullAccess; }
            set { _FullAccess = value; }
        }

        #region IXmlSerialize members

        /// <summary>
        /// Returning null is the usual answer from an IXmlSerializable implementation.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// FullAccess is read only when the element has attributes; without them, _FullAccess keeps
        /// its current value. An empty element leaves all three lists as they were. Otherwise the
        /// lists are deserialized in the same order that WriteXml writes them, and ReadEndElement
        /// consumes the closing tag.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.MoveToContent();
            if (reader.HasAttributes == true)
            {
                _FullAccess = XMLRWTools.ReadBooleanAttribute(reader, "FullAccess");
            }

            bool bEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();

            if (bEmptyElement == false)
            {
                XmlSerializer xsObjectSerializerUsers = XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserList));
                _Users = (EiSUserList)xsObjectSerializerUsers.Deserialize(reader);

                XmlSerializer xsObjectSerializerUserRight = XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserRightList));
                _UserRights = (EiSUserRightList)xsObjectSerializerUserRight.Deserialize(reader);

                XmlSerializer xsObjectSerializerUserGroup = XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserGroupList));
                _UserGroups = (EiSUserGroupList)xsObjectSerializerUserGroup.Deserialize(reader);

                reader.ReadEndElement();
            }

        }

        /// <summary>
        /// Gives a fresh ID to each right that points at a page but has an empty ID. Rights without
        /// a page are left as they are.
        /// </summary>
        private void PatchUserRights(EiSUserRightList urgsl)
        {
            foreach (EiSUserRight eur in urgsl)
            {
                if (!eur.PageID.IsEmpty())
                {
                    if (eur.ID.IsEmpty())
                    {
                        eur.ID = GuidID.Create();
                    }
                }
            }
        }
        /// <summary>
        /// Walks each group's right IDs backwards, so RemoveAt does not shift entries that have not
        /// been visited yet. For [A, empty, empty], index 2 is removed, then index 1, leaving [A].
        /// </summary>
        private void PatchUserGroups(EiSUserGroupList usgl)
        {
            foreach (EiSUserGroup eug in usgl)
            {
                for (int i = eug.UserRights.Count - 1; i >= 0; i--)
                {
                    if (eug.UserRights[i].IsEmpty() == true)
                    {
                        eug.UserRights.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// The attribute has to be written before any child element is serialized. The list order
        /// must match ReadXml, which reads users, then rights, then groups.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XMLRWTools.WriteBooleanAttribute(writer, "FullAccess", _FullAccess);

            XmlSerializer xsObjectSerializerUsers = XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserList));
            xsObjectSerializerUsers.Serialize(writer, _Users);

            XmlSerializer xsObjectSerializerUserRight = XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserRightList));
            xsObjectSerializerUserRight.Serialize(writer, _UserRights);

            XmlSerializer xsObjectSerializerUserGroup = XmlSerializerProvider.Singleton.GetSerializer(typeof(EiSUserGroupList));
            xsObjectSerializerUserGroup.Serialize(writer, _UserGroups);
        }
        #endregion

        /// <summary>
        /// Merges another manager into this one. Built-in users and groups are updated in place,
        /// other entries are appended, and FullAccess is overwritten. The built-in entries created
        /// by Initialize must already exist here, because they are looked up by ID and written to.
        /// </summary>
        public void Import(EiSUserManager eum)
        {
            ImportUsers(eum.Users);
            ImportUserRights(eum.UserRights);
            ImportUserGroups(eum.UserGroups);
            this._FullAccess = eum.FullAccess;
        }

        /// <summary>
        /// For the administrator, controller and guest, only StartPage and the password hash are
        /// taken over; this instance's names are kept. Every other user is cloned and appended
        /// without any duplicate check.
        /// </summary>
        private void ImportUsers(EiSUserList eul)
        {
            foreach (EiSUser eu in eul)
            {
                if (UserManagerDef.IsUserTheAdmin(eu))
                {
                    EiSUser eu2 = _Users.Find(delegate(EiSUser eisu) { return eu.ID == eisu.ID; });
                    eu2.StartPage = eu.StartPage;
                    eu2.SetUserHash(eu.GetUserHash());
                }
                else if (UserManagerDef.IsUserTheController(eu))
                {
                    EiSUser eu2 = _Users.Find(delegate(EiSUser eisu) { return eu.ID == eisu.ID; });
                    eu2.StartPage = eu.StartPage;
                    eu2.SetUserHash(eu.GetUserHash());
                }
                else if (UserManagerDef.IsUserTheGuest(eu))
                {
                    EiSUser eu2 = _Users.Find(delegate(EiSUser eisu) { return eu.ID == eisu.ID; });
                    eu2.StartPage = eu.StartPage;
                    eu2.SetUserHash(eu.GetUserHash());
                }
                else
                {
                    _Users.Add((EiSUser)eu.Clone());
                }
            }
        }
        /// <summary>
        /// Skips the built-in user-management right, which this instance already holds from
        /// Initialize. A right with an empty GUID gets a new ID, written onto the source object.
        /// The same object, not a clone, is then added, so both managers share that right.
        /// </summary>
        private void ImportUserRights(EiSUserRightList UserRights)
        {
            foreach (EiSUserRight eur in UserRights)
            {
                if (!UserManagerDef.IsRightTheUserManagement(eur))
                {
                    if (eur.ID.ID.ToString() == Guid.Empty.ToString())
                    {
                        eur.ID = GuidID.Create();
                    }
                    _UserRights.Add(eur);
                }
            }
        }
        /// <summary>
        /// For the three built-in groups, the member and right lists are replaced completely with
        /// those of the imported group; the names stay. Other groups are cloned and appended.
        /// </summary>
        private void ImportUserGroups(EiSUserGroupList UserGroups)
        {
            foreach (EiSUserGroup ur in UserGroups)
            {
                if (UserManagerDef.IsGroupTheAdministrators(ur))
                {
                    EiSUserGroup eu2 = _UserGroups.Find(delegate(EiSUserGroup eisu) { return eisu.ID == ur.ID; });
                    eu2.Users.Clear();
                    eu2.Users.AddRange(ur.Users);
                    eu2.UserRights.Clear();
                    eu2.UserRights.AddRange(ur.UserRights);
                }
                else if (UserManagerDef.IsGroupTheUsers(ur))
                {
                    EiSUserGroup eu2 = _UserGroups.Find(delegate(EiSUserGroup eisu) { return eisu.ID == ur.ID; });
                    eu2.Users.Clear();
                    eu2.Users.AddRange(ur.Users);
                    eu2.UserRights.Clear();
                    eu2.UserRights.AddRange(ur.UserRights);
                }
                else if(UserManagerDef.IsGroupTheGuests(ur))
                {
                    EiSUserGroup eu2 = _UserGroups.Find(delegate(EiSUserGroup eisu) { return eisu.ID == ur.ID; });
                    eu2.Users.Clear();
                    eu2.Users.AddRange(ur.Users);
                    eu2.UserRights.Clear();
                    eu2.UserRights.AddRange(ur.UserRights);
                }
                else
                {
                    _UserGroups.Add((EiSUserGroup)ur.Clone());
                }
            }
        }

        /// <summary>
        /// Compares the counts first as a cheap filter, then the XML text of each list. Same items
        /// in a different order therefore count as different. FullAccess is not compared.
        /// </summary>
        public bool AreSerializedFieldsEqual(EiSUserManager param)
        {
            bool bRet = (this._UserGroups.Count == param.UserGroups.Count);
            if (bRet == true)
            {
                bRet = (this._UserRights.Count == param.UserRights.Count);
                if (bRet == true)
                {
                    bRet = (this._Users.Count == param.Users.Count);
                }
            }
            if (bRet == true)
            {
                bRet = XMLRWTools.SerializeToString(this._Users, false) == XMLRWTools.SerializeToString(param.Users, false)
                    && XMLRWTools.SerializeToString(this._UserRights, false) == XMLRWTools.SerializeToString(param.UserRights, false)
                    && XMLRWTools.SerializeToString(this._UserGroups, false) == XMLRWTools.SerializeToString(param.UserGroups, false);
            }
            return bRet;
        }

        /// <summary>
        /// The package is split into a name and Base64 password text by UMUtils.FromUserPackage.
        /// The method then accepts the special user or any user whose IsMe confirms the name and
        /// bytes. _FullAccess is not consulted here.
        /// </summary>
        public bool ExistUser(string sPackage)
        {
            bool bRet = false;
            string user = string.Empty;
            string pwd = string.Empty;
            UMUtils.FromUserPackage(sPackage, ref user, ref pwd);
            byte[] byPwd = Convert.FromBase64String(pwd);
            if (IsSUser(user, byPwd) == true)
            {
                bRet = true;
            }
            else
            {
                foreach (EiSUser u in _Users)
                {
                    if (u.IsMe(user, byPwd) == true)
                    {
                        bRet = true;
                        break;
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Goes through FindUserByNameAndPWD, so while full access is on, an existing name is
        /// enough and the password is not checked.
        /// </summary>
        public bool CheckIfUserAccountExists(string sPackage)
        {
            bool userExists = false;
            string user = string.Empty;
            string pwd = string.Empty;
            UMUtils.FromUserPackage(sPackage, ref user, ref pwd);
            byte[] byPwd = null;
            if (string.IsNullOrEmpty(pwd) == false)
            {
                byPwd = Convert.FromBase64String(pwd);
            }
            
            EiSUser currentUser = FindUserByNameAndPWD(user, byPwd);
            if (currentUser != null)
            {
                userExists = true;
            }
            return userExists;

        }

        /// <summary>
        /// With full access, and when full trust is not ignored, it returns true without even
        /// unpacking the package. The special user always passes. For a regular user, the AdminOnly
        /// case stops with false for a non-admin, and returns true for an admin only when
        /// IgnoreFullTrust and full access are both set. Otherwise the user passes when a StartPage
        /// is set or when some right maps to a page. For example, an admin with AdminOnly and
        /// IgnoreFullTrust set but full access off goes on to the page test.
        /// </summary>
        public bool ExistUserAndHasPageRights(string sPackage, bool IsHttp = false, bool IgnoreFullTrust = false, bool AdminOnly = false)
        {
            bool bRet = false;
            if (_FullAccess && !IgnoreFullTrust)
            {
                bRet = true;
            }
            else
            {
                string user = string.Empty;
                string pwd = string.Empty;
                UMUtils.FromUserPackage(sPackage, ref user, ref pwd);
                byte[] byPwd = null;
                if (string.IsNullOrEmpty(pwd) == false)
                {
                    byPwd = Convert.FromBase64String(pwd);
                }

                EiSUser euser = FindUserByNameAndPWD(user, byPwd, IgnoreFullTrust);
                if (euser != null)
                {
                    if (IsSUser(euser) == true)
                    {
                        bRet = true;
                    }
                    else
                    {
                        string group;
                        foreach (EiSUser u in _Users)
                        {
                            if (u.IsMe(user, byPwd) == true)
                            {
                                if (AdminOnly)
                                {
                                    if (IsAdmin(u) == false)
                                    {
                                        group = GetGroupName(u.ID);
                                        break;
                                    }
                                    // also allow full trust, if we requested it
                                    else if (IgnoreFullTrust)
                                    {
                                        if (_FullAccess)
                                        {
                                            bRet = true;
                                            break;
                                        }
                                    }
                                }
                                PPCID startPage = u.StartPage;
                                if (startPage.IsEmpty())
                                {
                                    PPCID nPage = GetFirstPageOnWhichTheUserHasRights(u);
                                    if (!nPage.IsEmpty())
                                    {
                                        bRet = true;
                                        break;
                                    }
                                }
                                else
                                {
                                    bRet = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// A null byte array never matches. The name must equal the resource name exactly, and the
        /// bytes must match those parsed by GetValue, with the same length and each byte in order.
        /// </summary>
        private bool IsSUser(string sName, byte[] byCheck)
        {
            bool bRet = false;

            if (byCheck != null)
            {
                if (sName == Sydefen.Resources.InvisibleRes.SU_NAME)
                {
                    byte[] byVal = GetValue(InvisibleRes.SU_CHECK);
                    if (byVal.GetLength(0) == byCheck.GetLength(0))
                    {
                        bRet = true;
                        for (int i = 0; i < byVal.GetLength(0); i++)
                        {
                            if (byVal[i] != byCheck[i])
                            {
                                bRet = false;
                                break;
                            }
                        }
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// A null user is not an admin. Otherwise the user must be a member of the group with the
        /// fixed administrators ID, or be the special user.
        /// </summary>
        public bool IsAdmin(EiSUser eu)
        {
            bool bRet = false;

            if(eu != null)
            {
                EiSUserGroup ausr = _UserGroups.Find(delegate(EiSUserGroup eisu) { return eisu.ID.ID == UserManagerDef.AdministratorsGroupID; });
                if (ausr != null)
                {
                    bRet = ausr.Users.Contains(eu.ID);
                }
                if (bRet == false)
                {
                    bRet = IsSUser(eu.Name, eu.GetUserHash());
                }
            }

            return bRet;
        }

        /// <summary>
        /// The user must not be null here; callers check for null before they call this overload.
        /// </summary>
        private bool IsSUser(EiSUser eu)
        {
            return IsSUser(eu.Name, eu.GetUserHash());
        }
        /// <summary>
        /// Splits on commas and parses each piece as a base-16 byte, so "0A,FF" gives {10, 255}. A
        /// piece that is not hex, or is above FF, makes Convert.ToByte throw.
        /// </summary>
        private byte[] GetValue(string sValue)
        {
            string[] sTmp = sValue.Split(new char[] { ',' });
            byte[] byRet = new byte[sTmp.Length];
            for (int i = 0; i < sTmp.Length; i++)
            {
                byRet[i] = Convert.ToByte(sTmp[i], 16);
            }
            return byRet;
        }

        /// <summary>
        /// Sets the logged-in user to null when no account matches, which logs out whoever was
        /// logged in before.
        /// </summary>
        public void SetLoggedInUser(string sPackage)
        {
            string user = string.Empty;
            string pwd = string.Empty;
            UMUtils.FromUserPackage(sPackage, ref user, ref pwd);
            byte[] byPwd = null;
            if (string.IsNullOrEmpty(pwd) == false)
            {
                byPwd = Convert.FromBase64String(pwd);
            }
            LoggedInUser = FindUserByNameAndPWD(user, byPwd);
        }

        public void SetLogin(ILoadSolutionUserReply lsur)
        {
            _Login = lsur;
        }

        /// <summary>
        /// Only releases the login reply reference. The manager stays usable, but later prompts
        /// return null until SetLogin is called again.
        /// </summary>
        public void Dispose()
        {
            if (_Login != null)
            {
                _Login = null;
            }
        }

        /// <summary>
        /// A failed check prompts once (with up to three tries) when WithLogin is true. The
        /// logged-in user is replaced only if the prompt yields someone, and the page is then
        /// checked again for the current user. Unlike the other login variants, it does not report
        /// whether the user changed.
        /// </summary>
        public bool PageAuthorization(PPCID idPage, bool WithLogin = true)
        {
            bool bRet = false;

            if (_FullAccess)
            {
                bRet = true;
            }
            else
            {
                bRet = HasPageRights(_LoggedInUser, idPage);
                if (bRet == false)
                {
                    if (WithLogin == true)
                    {
                        EiSUser eu = AskForUser();
                        if (eu != null)
                        {
                            _LoggedInUser = eu;
                        }
                    }
                    bRet = HasPageRights(_LoggedInUser, idPage);
                }
            }

            return bRet;
        }

        /// <summary>
        /// The special user has every page. When the page equals the user's StartPage, the result
        /// is true only if that StartPage is not empty: asking for an empty page with an empty
        /// StartPage returns false without looking at rights. Otherwise a right of the user must be
        /// bound to exactly this page.
        /// </summary>
        private bool HasPageRights(EiSUser CurrentUser, PPCID PageID)
        {
            bool bRet = false;

            if (CurrentUser != null)
            {
                bRet = IsSUser(CurrentUser);
                if (bRet == false)
                {
                    if (CurrentUser.StartPage == PageID)
                    {
                        bRet = CurrentUser.StartPage.IsEmpty() == false;
                    }
                    else
                    {
                        GuidIDList tmp = GetUserRightsIDs(CurrentUser);
                        foreach (GuidID gid in tmp)
                        {
                            bRet = IsPageRight(gid, PageID);
                            if (bRet)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return bRet;
        }
        /// <summary>
        /// A right ID with no matching right in the list gives false.
        /// </summary>
        private bool IsPageRight(GuidID gid, PPCID PageID)
        {
            bool bRet = false;

            EiSUserRight eur = GetRight(gid);
            if (eur != null)
            {
                bRet = eur.PageID == PageID;
            }

            return bRet;
        }
        /// <summary>
        /// Overload picked by ref: it writes the right's page into PageID only when that page is
        /// not empty. The first right the caller passes that has a page therefore wins.
        /// </summary>
        private bool IsPageRight(GuidID gid, ref PPCID PageID)
        {
            bool bRet = false;

            EiSUserRight eur = GetRight(gid);
            if (eur != null)
            {
                if (eur.PageID.IsEmpty() == false)
                {
                    PageID = eur.PageID;
                    bRet = true;
                }
            }

            return bRet;
        }

        /// <summary>
        /// With full access, the logged-in user's first page is tried, then the first page-bound
        /// right in the whole collection; with nobody logged in, only the collection is used.
        /// Without full access and nobody logged in, the result is default. A StartPage set on the
        /// user always wins; a special user without one gets the first page in the collection.
        /// </summary>
        public PPCID GetStartPage()
        {
            PPCID RetPageID = default(PPCID);

            if (FullAccess)
            {
                if (_LoggedInUser != null)
                {
                    RetPageID = GetFirstPageOnWhichTheUserHasRights(_LoggedInUser);
                    if (RetPageID.IsEmpty())
                    {
                        RetPageID = GetFirstPageIDFromRightsCollection();
                    }
                }
                else
                {
                    RetPageID = GetFirstPageIDFromRightsCollection();
                }
            }
            else if (_LoggedInUser != null)
            {
                RetPageID = _LoggedInUser.StartPage;
                if (RetPageID.IsEmpty())
                {
                    if (IsSUser(_LoggedInUser))
                    {
                        RetPageID = GetFirstPageIDFromRightsCollection();
                    }
                    else
                    {
                        RetPageID = GetFirstPageOnWhichTheUserHasRights(_LoggedInUser);
                    }
                }
            }

            return RetPageID;
        }

        /// <summary>
        /// Takes the first right, in list order, that has a non-empty page. The result is default
        /// when no right has one.
        /// </summary>
        private PPCID GetFirstPageIDFromRightsCollection()
        {
            PPCID ret = default(PPCID);

            foreach (EiSUserRight eur in _UserRights)
            {
                if (eur.PageID.IsEmpty() == false)
                {
                    ret = eur.PageID;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// An explicit StartPage takes precedence. Otherwise the first right, in group order, that
        /// carries a page decides; a null user or a user with no page-bound rights gets default.
        /// </summary>
        private PPCID GetFirstPageOnWhichTheUserHasRights(EiSUser CurrentUser)
        {
            PPCID nRetPageID = default(PPCID);
            if (CurrentUser != null)
            {
                if (CurrentUser.StartPage.IsEmpty())
                {
                    GuidIDList tmp = GetUserRightsIDs(CurrentUser);
                    foreach (GuidID gid in tmp)
                    {
                        if (IsPageRight(gid, ref nRetPageID))
                        {
                            break;
                        }
                    }
                }
                else
                {
                    nRetPageID = CurrentUser.StartPage;
                }
            }
            return nRetPageID;
        }
    }
}
